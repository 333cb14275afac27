/*
 * Models one inventory adjustment. Its key is seven values: company, warehouse type, warehouse,
 * date, inventory, item and adjustment. It also holds a quantity, a comment, an adjustment class
 * and who changed it and when. Each setter compares the new value with the stored one and, only
 * when they differ, stores it and calls ChangePersistenceState on the BusinessObject base with the
 * property name; the seven key setters also set IsKeyChanged. Equals and GetHashCode look only at
 * the key values, and Copy goes through the setters so the same change tracking runs.
 */
using System;
using System.Runtime.Serialization;

using Zalvovex.Renrerix.Utils;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes
{
    /// <summary>
    /// The serialized contract uses English member names, and the DataMember Order values, from 10
    /// to 120, fix the order members appear in.
    /// </summary>
    [DataContract(Name = "InventoryAdjustment")]
    public class InventarioArticuloAjuste : BusinessObject
    {
        // PRIVATE ATTRIBUTES
        private string codEmpresa;
        /// <summary>
        /// This field and the five after it, together with codEmpresa, make up the key compared in
        /// Equals and hashed in GetHashCode, so their setters also set IsKeyChanged.
        /// </summary>
        private string tipoAlmacen;
        private string idAlmacen;
        private DateTime fecha;
        private long idInventario;
        private long idArticulo;
        private long idAjuste;
        /// <summary>
        /// The remaining fields are not part of the key, so their setters report a modification
        /// without touching IsKeyChanged.
        /// </summary>
        private decimal cantidad;
        private string comentario;
        private long idAjusteClase;
        private DateTime fechaModificacion;
        private string usuarioModificacion;

        // CONSTRUCTOR
        public InventarioArticuloAjuste()
        {
            // Strings start empty rather than null because Equals calls Equals directly on
            // codEmpresa, tipoAlmacen and idAlmacen, and GetHashCode concatenates them.
            codEmpresa = string.Empty;
            tipoAlmacen = string.Empty;
            idAlmacen = string.Empty;
            fecha = DateUtil.MinValue;
            idInventario = 0;
            idArticulo = 0;
            idAjuste = 0;
            cantidad = 0;
            comentario = string.Empty;
            idAjusteClase = 0;
            fechaModificacion = DateUtil.MinValue;
            usuarioModificacion = string.Empty;
        }

        /// <summary>
        /// Assigns fields directly rather than through the properties, so building an object this
        /// way raises no Modified state and does not set IsKeyChanged; arguments are stored exactly
        /// as passed.
        /// </summary>
        public InventarioArticuloAjuste(string codEmpresa, string tipoAlmacen, string idAlmacen, DateTime fecha, long idInventario, long idArticulo, long idAjuste, decimal cantidad, string comentario, long idAjusteClase, DateTime fechaModificacion, string usuarioModificacion)
        {
            this.codEmpresa = codEmpresa;
            this.tipoAlmacen = tipoAlmacen;
            this.idAlmacen = idAlmacen;
            this.fecha = fecha;
            this.idInventario = idInventario;
            this.idArticulo = idArticulo;
            this.idAjuste = idAjuste;
            this.cantidad = cantidad;
            this.comentario = comentario;
            this.idAjusteClase = idAjusteClase;
            this.fechaModificacion = fechaModificacion;
            this.usuarioModificacion = usuarioModificacion;
        }

        // PROPERTIES

        // CompanyId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("No puede quedar en blanco.")]
        [DataMember(Name = "CompanyId", Order = 10)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            set
            {
                // Assigning the value already held is a no-op, e.g. setting "E01" over "E01"
                // leaves the persistence state untouched; the field is updated before any flag is
                // raised.
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    // CodEmpresa is part of the identity used by Equals and GetHashCode, so a
                    // change here is flagged as a key change, not just a data change.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }

        // WarehouseType
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [ValidateNotBlankString("No puede quedar en blanco.")]
        [DataMember(Name = "WarehouseType", Order = 20)]
        public string TipoAlmacen
        {
            get { return tipoAlmacen; }
            set
            {
                if (tipoAlmacen != value)
                {
                    tipoAlmacen = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoAlmacen");
                }
            }
        }

        // WarehouseId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("No puede quedar en blanco.")]
        [DataMember(Name = "WarehouseId", Order = 30)]
        public string IdAlmacen
        {
            get { return idAlmacen; }
            set
            {
                if (idAlmacen != value)
                {
                    idAlmacen = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdAlmacen");
                }
            }
        }

        // Date
        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "Date", Order = 40)]
        public DateTime Fecha
        {
            get { return fecha; }
            set
            {
                // DateTime comparison includes the time of day, so two dates on the same day but
                // at different times count as a change here and as different keys in Equals.
                if (fecha != value)
                {
                    fecha = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        // InventoryId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "InventoryId", Order = 50)]
        public long IdInventario
        {
            get { return idInventario; }
            set
            {
                if (idInventario != value)
                {
                    idInventario = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdInventario");
                }
            }
        }

        // ItemId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemId", Order = 60)]
        public long IdArticulo
        {
            get { return idArticulo; }
            set
            {
                if (idArticulo != value)
                {
                    idArticulo = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }

        // AdjustmentId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "AdjustmentId", Order = 70)]
        public long IdAjuste
        {
            get { return idAjuste; }
            set
            {
                if (idAjuste != value)
                {
                    idAjuste = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdAjuste");
                }
            }
        }

        // Quantity
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        [DataMember(Name = "Quantity", Order = 80)]
        public decimal Cantidad
        {
            get { return cantidad; }
            set
            {
                // Decimal inequality ignores scale, so assigning 1.00 over a stored 1.0 is treated
                // as equal and records no modification.
                if (cantidad != value)
                {
                    cantidad = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Cantidad");
                }
            }
        }

        // Comment
        [ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]
        [DataMember(Name = "Comment", Order = 90)]
        public string Comentario
        {
            get { return comentario; }
            set
            {
                // String inequality compares contents, so null and an empty string are different
                // values and switching between them marks the object Modified.
                if (comentario != value)
                {
                    comentario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }

        // AdjustmentTypeId
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "AdjustmentTypeId", Order = 100)]
        public long IdAjusteClase
        {
            get { return idAjusteClase; }
            set
            {
                if (idAjusteClase != value)
                {
                    idAjusteClase = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdAjusteClase");
                }
            }
        }

        // ModificationDate
        [DataMember(Name = "ModificationDate", Order = 110)]
        public DateTime FechaModificacion
        {
            get { return fechaModificacion; }
            set
            {
                // The audit fields go through the same change tracking as business data, so
                // setting them on an unchanged object still marks it Modified.
                if (fechaModificacion != value)
                {
                    fechaModificacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaModificacion");
                }
            }
        }

        // ModificationUser
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "ModificationUser", Order = 120)]
        public string UsuarioModificacion
        {
            get { return usuarioModificacion; }
            set
            {
                if (usuarioModificacion != value)
                {
                    usuarioModificacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioModificacion");
                }
            }
        }

        /// <summary>
        /// The type test runs first so the casts that follow cannot fail; only the seven key fields
        /// are compared, so two adjustments that differ only in quantity, comment, class or audit
        /// data are equal.
        /// </summary>
        public override bool Equals(System.Object obj)
        {

            return obj is InventarioArticuloAjuste &&
                (this.codEmpresa.Equals(((InventarioArticuloAjuste)obj).CodEmpresa) &&
                 this.tipoAlmacen.Equals(((InventarioArticuloAjuste)obj).TipoAlmacen) &&
                 this.idAlmacen.Equals(((InventarioArticuloAjuste)obj).IdAlmacen) &&
                 this.fecha.Equals(((InventarioArticuloAjuste)obj).Fecha) &&
                 this.idInventario.Equals(((InventarioArticuloAjuste)obj).IdInventario) &&
                 this.idArticulo.Equals(((InventarioArticuloAjuste)obj).IdArticulo) &&
                 this.idAjuste.Equals(((InventarioArticuloAjuste)obj).IdAjuste));
        }

        /// <summary>
        /// The key fields are joined into one string with no separators, passed to the base
        /// getSHA1, and that result's hash code is returned. Every field used here is also compared
        /// in Equals, so equal objects produce equal hashes. DateTime.ToString follows the current
        /// culture, so the hash of a given date can differ between cultures.
        /// </summary>
        public override int GetHashCode()
        {
            return (getSHA1(this.codEmpresa + 
                            this.tipoAlmacen + 
                            this.idAlmacen.ToString() + 
                            this.fecha.ToString() +
                            this.idInventario.ToString() +
                            this.idArticulo.ToString() +
                            this.idAjuste.ToString()).GetHashCode());
        }

        /// <summary>
        /// Hides the base Clone with new so callers get a typed InventarioArticuloAjuste from the
        /// base GetClone without casting themselves.
        /// </summary>
        public new InventarioArticuloAjuste Clone()
        {
            return (InventarioArticuloAjuste)base.GetClone();
        }

        /// <summary>
        /// The argument is cast without a check, so passing another BusinessObject type throws
        /// InvalidCastException. Values are assigned through the properties, not the fields, so
        /// only values that differ from the current ones mark the object Modified, and a differing
        /// key field also sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            InventarioArticuloAjuste obj = (InventarioArticuloAjuste)objBO;

            this.CodEmpresa = obj.CodEmpresa;
            this.TipoAlmacen = obj.TipoAlmacen;
            this.IdAlmacen = obj.IdAlmacen;
            this.Fecha = obj.Fecha;
            this.IdInventario = obj.IdInventario;
            this.IdArticulo = obj.IdArticulo;
            this.IdAjuste = obj.IdAjuste;
            this.Cantidad = obj.Cantidad;
            this.Comentario = obj.Comentario;
            this.IdAjusteClase = obj.IdAjusteClase;
            this.FechaModificacion = obj.FechaModificacion;
            this.UsuarioModificacion = obj.UsuarioModificacion;
        }
    }
}
