/*
 * Represents a special permission a role has on a window, identified by role code, window code and
 * a numeric permission id, with a type, short and long descriptions and an optional list of
 * values. Each data member has an explicit serialized name and order, so the wire names differ
 * from the property names. Setters report a change through ChangePersistenceState only when the
 * value differs, and all except AceptaListaValores and ListaValores also raise IsKeyChanged.
 * Instances are held in RolPermiso.PermisosEspeciales. Equals compares all eight fields, while
 * GetHashCode uses only the role and window codes.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Seguridad
{
    /// <summary>
    /// Entity RolPermisoEspecial.
    /// </summary>
    [DataContract]
    public class RolPermisoEspecial : BusinessObject
    {
        private string rol;
        private string codVentana;
        private int idPermiso;
        private string tipoPermiso;
        private string descripcion;
        private string descripcionLarga;
        private bool aceptaListaValores;
        /// <summary>
        /// Held as a single string; nothing in this class parses or splits its contents.
        /// </summary>
        private string listaValores;

        #region Constructors

        /// <summary>
        /// RolPermisoEspecial constructor
        /// </summary>
        public RolPermisoEspecial()
        {
            this.rol = string.Empty;
            this.codVentana = string.Empty;
            // Zero is the starting id of a default-constructed instance.
            this.idPermiso = 0;
            this.tipoPermiso = string.Empty;
            this.descripcion = string.Empty;
            this.descripcionLarga = string.Empty;
            this.aceptaListaValores = false;
            this.listaValores = string.Empty;
        }

        /// <summary>
        /// RolPermisoEspecial constructor
        /// </summary>
        public RolPermisoEspecial(string rol, string codVentana, int idPermiso, string tipoPermiso, string descripcion, string descripcionLarga, bool aceptaListaValores, string listaValores)
        {
            // Arguments are stored as given, with no validation; a null string stored here is
            // later dereferenced by Equals.
            this.rol = rol;
            this.codVentana = codVentana;
            this.idPermiso = idPermiso;
            this.tipoPermiso = tipoPermiso;
            this.descripcion = descripcion;
            this.descripcionLarga = descripcionLarga;
            this.aceptaListaValores = aceptaListaValores;
            this.listaValores = listaValores;
        }

        #endregion

        #region Properties

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "roleId", Order = 1)]
        public string Rol
        {
            get { return this.rol; }
            set
            {
                if (this.rol != value)
                {
                    this.rol = value;
                    // Raises IsKeyChanged, as do the setters for CodVentana, IdPermiso,
                    // TipoPermiso, Descripcion and DescripcionLarga.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Rol");
                }
            }
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "windowId", Order = 1)]
        public string CodVentana
        {
            get { return this.codVentana; }
            set
            {
                if (this.codVentana != value)
                {
                    this.codVentana = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodVentana");
                }
            }
        }

        /// <summary>
        /// Serialized after the two codes because its Order of 10 is higher than their Order of 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "permissionId", Order = 10)]
        public int IdPermiso
        {
            get { return this.idPermiso; }
            set
            {
                if (this.idPermiso != value)
                {
                    this.idPermiso = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdPermiso");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "permissionType", Order = 20)]
        public string TipoPermiso
        {
            get { return this.tipoPermiso; }
            set
            {
                if (this.tipoPermiso != value)
                {
                    this.tipoPermiso = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoPermiso");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "description", Order = 30)]
        public string Descripcion
        {
            get { return this.descripcion; }
            set
            {
                if (this.descripcion != value)
                {
                    this.descripcion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "largeDescription", Order = 40)]
        public string DescripcionLarga
        {
            get { return this.descripcionLarga; }
            set
            {
                if (this.descripcionLarga != value)
                {
                    this.descripcionLarga = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLarga");
                }
            }
        }

        /// <summary>
        /// This property and ListaValores are the only ones that leave IsKeyChanged untouched when
        /// they change.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "readonly_acceptListValues", Order=50)]
        public bool AceptaListaValores
        {
            get { return this.aceptaListaValores; }
            set
            {
                if (this.aceptaListaValores != value)
                {
                    this.aceptaListaValores = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AceptaListaValores");
                }
            }
        }

        /// <summary>
        /// Order 60 is the highest here, so this member is serialized last.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "specialPermissionValuesList", Order=60)]
        public string ListaValores
        {
            get { return this.listaValores; }
            set
            {
                if (this.listaValores != value)
                {
                    this.listaValores = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ListaValores");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// RolPermisoEspecial Equals
        /// </summary>
        /// <param name="obj">An object to compare with this instance of RolPermisoEspecial.</param>
        /// <returns>
        /// Retruns true if the RolPermisoEspecial objects are the same instance or have
        /// the same key, otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Every field takes part, so two instances with the same role, window and id but
            // different descriptions are unequal. All string fields must be non-null for the
            // Equals calls.
            return obj is RolPermisoEspecial &&
                this.rol.Equals(((RolPermisoEspecial)obj).Rol) &&
                this.codVentana.Equals(((RolPermisoEspecial)obj).CodVentana) &&
                this.idPermiso.Equals(((RolPermisoEspecial)obj).IdPermiso) &&
                this.tipoPermiso.Equals(((RolPermisoEspecial)obj).TipoPermiso) &&
                this.descripcion.Equals(((RolPermisoEspecial)obj).Descripcion) &&
                this.descripcionLarga.Equals(((RolPermisoEspecial)obj).DescripcionLarga) &&
                this.aceptaListaValores.Equals(((RolPermisoEspecial)obj).AceptaListaValores) &&
                this.listaValores.Equals(((RolPermisoEspecial)obj).ListaValores);
        }

        /// <summary>
        /// RolPermisoEspecial GetHashCode
        /// </summary>
        /// <returns>
        /// A hash code for the current RolPermisoEspecial.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal instances share rol and codVentana, so they always get the same hash;
            // instances that differ only in IdPermiso or descriptions collide.
            return this.rol.GetHashCode() + this.codVentana.GetHashCode();
        }

        /// <summary>
        /// Makes a clone of this RolPermisoEspecial object.
        /// </summary>
        public RolPermisoEspecial Clone()
        {
            return (RolPermisoEspecial)this.GetClone();
        }

        /// <summary>
        /// Copy from another object.
        /// </summary>
        /// <param name="objBO">another object</param>
        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException for other types. Copying through the setters means only
            // the fields that differ mark the object Modified.
            RolPermisoEspecial objC = (RolPermisoEspecial)objBO;

            this.Rol = objC.Rol;
            this.CodVentana = objC.CodVentana;
            this.IdPermiso = objC.IdPermiso;
            this.TipoPermiso = objC.TipoPermiso;
            this.Descripcion = objC.Descripcion;
            this.DescripcionLarga = objC.DescripcionLarga;
            this.AceptaListaValores = objC.AceptaListaValores;
            this.ListaValores = objC.ListaValores;
        }

        #endregion
    }
}
