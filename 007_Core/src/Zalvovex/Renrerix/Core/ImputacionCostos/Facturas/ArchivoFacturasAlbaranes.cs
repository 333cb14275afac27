/*
 * Holds one file attached to an invoice or delivery-note document, with the same shape and
 * change-tracking setters as the invoice attachment object. It differs in several ways: no
 * data-contract attributes, an int supplier code, no stored size in KB, and longer name and
 * description limits. Its key is company, document type, supplier, invoice number, date and code,
 * without the type, and both Equals and GetHashCode use exactly that key. Its Copy writes fields
 * directly, so copying records no modification.
 */
using System;
using System.Windows.Controls;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Facturas
{
    /// <summary>
    /// Without DataContract or DataMember attributes, serialization of this type depends on the
    /// base class and the serializer's default rules rather than on explicit names and order.
    /// </summary>
    public class ArchivoFacturasAlbaranes : BusinessObject
    {
        #region Campos

        private String empresa;
        private String tipoDocumento;
        /// <summary>
        /// Supplier code is an int here, and the property's validation message gives a 5-digit
        /// limit.
        /// </summary>
        private int proveedor;
        private String nroFactura;
        private DateTime fecha;
        private long codigo;
        private String tipo;
        private String nombre;
        private String descripcion;
        private byte[] archivo;
        private int idTipoArchivo;
        private DateTime fechaVencimiento;
        private bool porDefecto;
        private Image imagen;

        #endregion Campos

        #region Constructores

        /// <summary>
        /// Non-null defaults for every field, so Equals and GetHashCode can call methods on the
        /// strings of a new instance. Tipo starts as "Otros", which here is not part of the key.
        /// </summary>
        public ArchivoFacturasAlbaranes()
        {
            empresa = String.Empty;
            tipoDocumento = String.Empty;
            proveedor = 0;
            nroFactura = String.Empty;
            fecha = DateUtil.MinValue;
            codigo = 0;
            tipo = "Otros";
            nombre = String.Empty;
            descripcion = String.Empty;
            archivo = new byte[0];
            idTipoArchivo = 0;
            fechaVencimiento = DateTime.Today;
            porDefecto = false;
        }

        /// <summary>
        /// Parameter order differs from the invoice attachment's constructor: company comes first
        /// and codigo follows the date, and there is no size argument. Fields are assigned
        /// directly, with no change tracking, and the archivo array is kept by reference.
        /// </summary>
        public ArchivoFacturasAlbaranes(String empresa, String tipoDocumento, int proveedor,
                                               String nroFactura, DateTime fecha,
                                               long codigo, String tipo, String nombre,
                                               String descripcion, byte[] archivo, int idTipoArchivo,
                                               DateTime fechaVencimiento, bool porDefecto)
        {
            this.empresa = empresa;
            this.tipoDocumento = tipoDocumento;
            this.proveedor = proveedor;
            this.nroFactura = nroFactura;
            this.fecha = fecha;
            this.codigo = codigo;
            this.tipo = tipo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.archivo = archivo;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaVencimiento = fechaVencimiento;
            this.porDefecto = porDefecto;
        }

        #endregion Constructores

        #region Atributos Persistentes

        /// <summary>
        /// Key property: when the value changes, the setter sets IsKeyChanged and marks the object
        /// Modified under "Empresa".
        /// </summary>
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

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int Proveedor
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
        /// Part of the key. DateTime comparison includes the time, so any change to the time
        /// portion also counts as a key change.
        /// </summary>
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
        /// Key property, with a validation message giving a 10-digit limit, unlike the 15 in the
        /// invoice attachment.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// In this class Tipo is not a key field and carries no required or non-blank rule.
        /// Changing it marks the object Modified without raising IsKeyChanged, and Equals ignores
        /// it.
        /// </summary>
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        /// <summary>
        /// Name and description here allow up to 255 characters, against 100 in the invoice
        /// attachment.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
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

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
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

        public byte[] Archivo
        {
            get
            {
                return archivo;
            }
            set
            {
                // Reference comparison: a new array with the same bytes still counts as a change,
                // and edits made inside the current array go unnoticed.
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }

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
        /// Sits in the persistent region, but it has no validation and no change tracking:
        /// assigning it never marks the object Modified.
        /// </summary>
        public Image Imagen
        {
            get { return imagen; }
            set { imagen = value; }
        }

        #endregion Atributos Persistentes

        #region Redefinición de Equals

        /// <summary>
        /// Reads the other instance's private fields directly, which C# permits within the same
        /// class, except for Proveedor, which goes through the property. Six key fields decide
        /// equality, so two attachments with different files, names or types under the same key
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is ArchivoFacturasAlbaranes) &&
                   (empresa.Equals(((ArchivoFacturasAlbaranes)obj).empresa)) &&
                   (tipoDocumento.Equals(((ArchivoFacturasAlbaranes)obj).tipoDocumento)) &&
                   (proveedor.Equals(((ArchivoFacturasAlbaranes)obj).Proveedor)) &&
                   (nroFactura.Equals(((ArchivoFacturasAlbaranes)obj).nroFactura)) &&
                   (fecha.Equals(((ArchivoFacturasAlbaranes)obj).fecha)) &&
                   (codigo.Equals(((ArchivoFacturasAlbaranes)obj).codigo));
        }

        #endregion

        #region Redefinición de GetHashCode

        public override int GetHashCode()
        {
            // Sums the hashes of the same six fields Equals uses, so equal objects share a hash
            // code. The int, long and DateTime values are hashed through their string form.
            return empresa.GetHashCode() +
                   tipoDocumento.GetHashCode() +
                   proveedor.ToString().GetHashCode() +
                   nroFactura.GetHashCode() +
                   fecha.ToString().GetHashCode() +
                   codigo.ToString().GetHashCode();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Typed wrapper over the base GetClone. The cast requires GetClone to return this type.
        /// </summary>
        public ArchivoFacturasAlbaranes Clone()
        {
            return (ArchivoFacturasAlbaranes)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException for any other BusinessObject type. Because it assigns fields
        /// rather than properties, copying neither marks this object Modified nor sets
        /// IsKeyChanged, even when key fields change. Imagen is not copied.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ArchivoFacturasAlbaranes objeto = (ArchivoFacturasAlbaranes)objBO;
            empresa = objeto.empresa;
            tipoDocumento = objeto.tipoDocumento;
            proveedor = objeto.proveedor;
            nroFactura = objeto.nroFactura;
            fecha = objeto.fecha;
            codigo = objeto.codigo;
            tipo = objeto.tipo;
            nombre = objeto.nombre;
            descripcion = objeto.descripcion;
            // Only the array reference is copied, so both objects share and see the same bytes.
            archivo = objeto.archivo;
            idTipoArchivo = objeto.idTipoArchivo;
            fechaVencimiento = objeto.fechaVencimiento;
            porDefecto = objeto.porDefecto;
        }

        #endregion Metodos
    }
}
