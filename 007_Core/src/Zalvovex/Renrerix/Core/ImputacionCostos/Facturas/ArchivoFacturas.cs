/*
 * Holds one file attached to a supplier invoice: the file's bytes, its name, description, type id,
 * size in KB, due date and a default flag. The invoice it belongs to is identified by the code,
 * company, document type, supplier, invoice number, date and type. Each property setter acts only
 * when the value actually changes, and then reports the change through ChangePersistenceState. The
 * setters for the identifying fields also raise IsKeyChanged. Equals and GetHashCode use the same
 * identifying fields. Clone and Copy come from the BusinessObject base, and Copy routes every
 * value through the setters, so copied differences are tracked like user edits.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Controls;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Facturas
{
    /// <summary>
    /// The data contract exposes the type under the English names in the DataMember attributes, and
    /// the Order values fix the serialized member order. Members without DataMember are left out of
    /// DataContractSerializer output: Archivo, NombreArchivoCompuesto, Imagen and the public field
    /// _NombreArchivoCompuesto.
    /// </summary>
    [DataContract(Name = "InvoicesFiles", Namespace = "Core")]
    public class ArchivoFacturas : BusinessObject
    {
        #region Campos

        private long codigo;
        private String empresa;
        private String tipoDocumento;
        private long proveedor;
        private String nroFactura;
        private DateTime fecha;
        private String tipo;
        private String nombre;
        private String descripcion;
        private byte[] archivo;
        private int idTipoArchivo;
        private DateTime fechaVencimiento;
        private bool porDefecto;
        /// <summary>
        /// Public cache behind NombreArchivoCompuesto. Its getter rewrites it on every read, so a
        /// value written here lasts only until that property is next read.
        /// </summary>
        public string _NombreArchivoCompuesto = String.Empty;
        private Image imagen;
        private int size_kb;

        #endregion

        #region Constructores

        /// <summary>
        /// Every field gets a non-null starting value, so Equals and GetHashCode can call methods
        /// on the string fields of a freshly built instance.
        /// </summary>
        public ArchivoFacturas()
        {
            codigo = 0;
            empresa = String.Empty;
            tipoDocumento = String.Empty;
            proveedor = 0;
            nroFactura = String.Empty;
            // Starts the invoice date at DateUtil.MinValue rather than today. The due date two
            // lines below does start at today.
            fecha = DateUtil.MinValue;
            // Tipo is part of the key here, so two default-built instances have equal keys and
            // compare equal under Equals.
            tipo = "Otros";
            nombre = String.Empty;
            descripcion = String.Empty;
            // An empty array rather than null, so code reading Archivo.Length or iterating the
            // bytes works before any file is loaded.
            archivo = new byte[0];
            idTipoArchivo = 0;
            fechaVencimiento = DateTime.Today;
            porDefecto = false;
            size_kb = 0;
        }

        /// <summary>
        /// Writes straight to the fields, so building an object this way records no
        /// persistence-state change and leaves IsKeyChanged untouched. The archivo array is stored
        /// as the caller's reference, not copied. Note that size_kb comes before porDefecto in the
        /// parameter list, the reverse of the field order.
        /// </summary>
        public ArchivoFacturas(long codigo, String empresa, String tipoDocumento, long proveedor,
                                               String nroFactura, DateTime fecha, String tipo,
                                               String nombre, String descripcion, byte[] archivo, int idTipoArchivo,
                                               DateTime fechaVencimiento, int size_kb, bool porDefecto)
        {
            this.codigo = codigo;
            this.empresa = empresa;
            this.tipoDocumento = tipoDocumento;
            this.proveedor = proveedor;
            this.nroFactura = nroFactura;
            this.fecha = fecha;
            this.tipo = tipo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.archivo = archivo;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaVencimiento = fechaVencimiento;
            this.porDefecto = porDefecto;
            this.size_kb = size_kb;
        }

        #endregion

        #region Atributos Persistentes

        /// <summary>
        /// Key property. Validation attributes mark it required and give a 15-digit limit message.
        /// Its setter follows the pattern used by every persisted property: compare, assign, flag a
        /// key change, then mark the object Modified under the property's name.
        /// </summary>
        [DataMember(Name = "FileId", Order = 10)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public long Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                // The guard keeps reassigning the current value from marking the object Modified.
                // For example, setting Codigo to 5 when it is already 5 does nothing.
                if (codigo != value)
                {
                    codigo = value;
                    // Only setters of fields that take part in Equals and GetHashCode raise
                    // IsKeyChanged. Descriptive fields like Nombre only change the persistence
                    // state.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [DataMember(Name = "Company", Order = 20)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public String Empresa
        {
            get
            {
                return empresa;
            }
            set
            {
                if (empresa != value)
                {
                    empresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
                }
            }
        }

        [DataMember(Name = "DocumentType", Order = 30)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public String TipoDocumento
        {
            get
            {
                return tipoDocumento;
            }
            set
            {
                if (tipoDocumento != value)
                {
                    tipoDocumento = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFactura");
                }
            }
        }

        [DataMember(Name = "Supplier", Order = 40)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public long Proveedor
        {
            get
            {
                return proveedor;
            }
            set
            {
                if (proveedor != value)
                {
                    proveedor = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Proveedor");
                }
            }
        }

        [DataMember(Name = "InvoiceNumber", Order = 50)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public String NroFactura
        {
            get
            {
                return nroFactura;
            }
            set
            {
                if (nroFactura != value)
                {
                    nroFactura = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
                }
            }
        }

        /// <summary>
        /// DateTime inequality compares the full value including the time of day. A date with a
        /// different time therefore counts as a key change.
        /// </summary>
        [DataMember(Name = "InvoiceDate", Order = 60)]
        [ValidateRequired("Campo obligatorio.")]
        public DateTime Fecha
        {
            get
            {
                return fecha;
            }
            set
            {
                if (fecha != value)
                {
                    fecha = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        /// <summary>
        /// Tipo is required and non-blank, and it is part of the key in this class, so changing it
        /// raises IsKeyChanged.
        /// </summary>
        [DataMember(Name = "Type", Order = 70)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public String Tipo
        {
            get
            {
                return tipo;
            }
            set
            {
                if (tipo != value)
                {
                    tipo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        /// <summary>
        /// Non-key property: a change marks the object Modified but does not flag a key change, and
        /// Nombre is not used by Equals or GetHashCode.
        /// </summary>
        [DataMember(Name = "Name", Order = 80)]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        public String Nombre
        {
            get
            {
                return nombre;
            }
            set
            {
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [DataMember(Name = "Description", Order = 90)]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        public String Descripcion
        {
            get
            {
                return descripcion;
            }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        /// <summary>
        /// The file bytes carry no DataMember, so they do not travel with the data contract and
        /// must be loaded or sent by other means.
        /// </summary>
        public byte[] Archivo
        {
            get
            {
                return archivo;
            }
            set
            {
                // Array inequality compares references, not contents. Assigning a new array with
                // identical bytes marks the object Modified, while editing bytes inside the
                // current array does not.
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }

        [DataMember(Name = "FileTypeId", Order = 100)]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int IdTipoArchivo
        {
            get
            {
                return idTipoArchivo;
            }
            set
            {
                if (idTipoArchivo != value)
                {
                    idTipoArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoArchivo");
                }
            }
        }

        [DataMember(Name = "DueDate", Order = 110)]
        public DateTime FechaVencimiento
        {
            get
            {
                return fechaVencimiento;
            }
            set
            {
                if (fechaVencimiento != value)
                {
                    fechaVencimiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
                }
            }
        }

        [DataMember(Name = "ByDefault", Order = 120)]
        public bool PorDefecto
        {
            get
            {
                return porDefecto;
            }
            set
            {
                if (porDefecto != value)
                {
                    porDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorDefecto");
                }
            }
        }

        /// <summary>
        /// Stored independently of Archivo: nothing here derives it from the array length, so the
        /// caller must keep it in step with the bytes.
        /// </summary>
        [DataMember(Name = "Size_KB", Order = 130)]
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public int Size_KB
        {
            get
            {
                return size_kb;
            }
            set
            {
                if (size_kb != value)
                {
                    size_kb = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Size_KB");
                }
            }
        }

        #endregion

        #region Atributos No Persistentes

        /// <summary>
        /// Display label built from Nombre and Size_KB. For example, Nombre "factura.pdf" with
        /// Size_KB 120 gives "factura.pdf (120 KB)".
        /// </summary>
        public string NombreArchivoCompuesto
        {
            get
            {
                _NombreArchivoCompuesto = Nombre + " (" + Size_KB.ToString() + " KB)";
                return _NombreArchivoCompuesto;
            }
            set
            {
                // Whatever is assigned here is replaced the next time the getter runs, since the
                // getter recomputes the label from Nombre and Size_KB.
                _NombreArchivoCompuesto = value;
            }
        }

        /// <summary>
        /// Plain transient holder for a WPF Image control. It is not serialized, not validated and
        /// raises no persistence-state change.
        /// </summary>
        public Image Imagen
        {
            get { return imagen; }
            set { imagen = value; }
        }

        #endregion

        #region Redefinición de Equals

        /// <summary>
        /// Two attachments are equal when their seven key fields match: Codigo, Empresa,
        /// TipoDocumento, Proveedor, NroFactura, Fecha and Tipo. Name, bytes, size and dates play
        /// no part, so two different files attached under the same key compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is ArchivoFacturas) &&
                   (codigo.Equals(((ArchivoFacturas)obj).Codigo)) &&
                   (empresa.Equals(((ArchivoFacturas)obj).Empresa)) &&
                   (tipoDocumento.Equals(((ArchivoFacturas)obj).TipoDocumento)) &&
                   (proveedor.Equals(((ArchivoFacturas)obj).Proveedor)) &&
                   (nroFactura.Equals(((ArchivoFacturas)obj).NroFactura)) &&
                   (fecha.Equals(((ArchivoFacturas)obj).Fecha)) &&
                   (tipo.Equals(((ArchivoFacturas)obj).Tipo));
        }

        #endregion

        #region Redefinición de GetHashCode

        public override int GetHashCode()
        {
            // Adds the hash codes of the same seven fields Equals compares, which keeps equal
            // objects on equal hashes. The long and DateTime values are hashed through their
            // string form.
            return codigo.ToString().GetHashCode() +
                   empresa.GetHashCode() +
                   tipoDocumento.GetHashCode() +
                   proveedor.ToString().GetHashCode() +
                   nroFactura.GetHashCode() +
                   fecha.ToString().GetHashCode() +
                   tipo.GetHashCode();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Typed wrapper over the base GetClone. The cast succeeds only if GetClone returns an
        /// ArchivoFacturas.
        /// </summary>
        public ArchivoFacturas Clone()
        {
            return (ArchivoFacturas)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException if objBO is not an ArchivoFacturas. Each assignment goes
        /// through a property setter, so every field that differs marks this object Modified, and
        /// any differing key field also sets IsKeyChanged. Imagen is not copied.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ArchivoFacturas facturaProveedor = (ArchivoFacturas)objBO;
            Codigo = facturaProveedor.Codigo;
            Empresa = facturaProveedor.Empresa;
            TipoDocumento = facturaProveedor.TipoDocumento;
            Proveedor = facturaProveedor.Proveedor;
            NroFactura = facturaProveedor.NroFactura;
            Fecha = facturaProveedor.Fecha;
            Tipo = facturaProveedor.Tipo;
            Nombre = facturaProveedor.Nombre;
            Descripcion = facturaProveedor.Descripcion;
            // Copies the array reference, so both objects share one byte buffer afterwards.
            Archivo = facturaProveedor.Archivo;
            IdTipoArchivo = facturaProveedor.IdTipoArchivo;
            FechaVencimiento = facturaProveedor.FechaVencimiento;
            PorDefecto = facturaProveedor.PorDefecto;
            Size_KB = facturaProveedor.Size_KB;
        }

        #endregion
    }
}
