using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using EvilAttributes;
using System.Runtime.Serialization;                                                     //Para usar DataContract

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Archivos adjuntos de cuentas.
    /// </summary>
    [DataContract(Name = "CRMAccountFile", Namespace = "Core")]                                   //Data que define la clase padre y el (opcional) namespace donde reside la entidad (por defecto es System). Se define el nombre para identificar a la clase padre.
    public class CrmCuentasArchivos : BusinessObject                    //extender con BusinessObject
    {
        /// <summary>
        /// Serialized under the contract name CRMAccountFile in namespace Core, with English member
        /// names. Renaming the class or a property leaves the wire format unchanged, but editing a
        /// Name value changes it. Only members marked DataMember are serialized, so Archivo,
        /// NombreArchivoCompuesto and TipoObjeto are never sent.
        /// </summary>
        private long idCuenta;
        private long idArchivo;
        private string tipo;
        private string nombre;
        private string descripcion;
        private int idTipoArchivo;
        private DateTime fechaAlta;
        private Boolean porDefecto;
        private byte[] archivo;
        private int size_kb;
        private string usuario;
        //Creación de campos compuestos para mostrar - agregado el 18/11/2010
        public string _NombreArchivoCompuesto = string.Empty;
        /// <summary>
        /// This is a plain public field with no change tracking, and Copy does not carry it over.
        /// </summary>
        public string tipoObjeto = string.Empty;                                        //apuntará a la clase CrmCuentasTiposArchivos.TipoObjeto 12/07/12
        /// <summary>
        /// Construye e inicializa una nueva instancia de la entidad CrmCuentasArchivos.
        /// </summary>
        public CrmCuentasArchivos()
        {
            // Fields are set directly, not through the properties. A new instance therefore makes
            // no ChangePersistenceState call and leaves IsKeyChanged untouched.
            idCuenta = 0;
            idArchivo = 0;
            tipo = "Otros";
            nombre = string.Empty;
            descripcion = string.Empty;
            idTipoArchivo = 0;
            fechaAlta = System.DateTime.Today;                                          //10/01/12 FechaAlta se setea en el constructor, antes daba error en el formulario al no tener el valor seteado.
            porDefecto = false;
            // Starts as an empty array, not null, so Archivo.Length is 0 until content is loaded.
            archivo = new Byte[0];
            size_kb = 0;
            usuario = string.Empty;                                                     //agregado el 02/10/2010
        }

        /// <summary>
        /// Construye e inicializa una nueva instancia de la entidad CrmCuentasArchivos con los parámetros indicados.
        /// </summary>
        public CrmCuentasArchivos(long idCuenta, long idArchivo, string tipo, string nombre, string descripcion, int idTipoArchivo, DateTime fechaAlta, Boolean porDefecto, Byte[] archivo, int size_kb, string usuario)
        {
            // Values are stored as given, without checks. Null strings are accepted, and the
            // archivo array is kept by reference, so later writes by the caller into that array
            // show up here.
            this.idCuenta = idCuenta;
            this.idArchivo = idArchivo;
            this.tipo = tipo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaAlta = fechaAlta;
            this.porDefecto = porDefecto;
            this.archivo = archivo;
            this.size_kb = size_kb;
            this.usuario = usuario;
        }
        /// <summary>
        /// IdCuenta - Código de la cuenta.
        /// </summary> 
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "AccountCode", Order = 10)]
        public long IdCuenta
        {
            get
            {
                return idCuenta;
            }
            set
            {
                // Setting the same value does nothing. Only a real change marks the object
                // Modified and flags the key as changed.
                if (idCuenta != value)
                {
                    idCuenta = value;
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuenta");
                }
            }
        }
        /// <summary>
        /// IdArchivo - Código del archivo.
        /// </summary>        
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "FileCode", Order = 20)]
        public long IdArchivo
        {
            get
            {
                return idArchivo;
            }
            set
            {
                if (idArchivo != value)
                {
                    idArchivo = value;
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdArchivo");
                }
            }
        }
        /// <summary>
        /// Tipo - Indica el tipo de archivo. 'Documento','Link','Otros'.
        /// </summary>        
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Type", Order = 30)]
        public string Tipo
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
        /// Nombre - Nombre del archivo.
        /// </summary>        
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "Name", Order = 40)]
        public string Nombre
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
        /// <summary>
        /// Descripción - Breve descripición del archivo.
        /// </summary>        
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "Description", Order = 50)]
        public string Descripcion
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
        /// IdTipoArchivo - Código del tipo de archivo adjunto para la cuenta.
        /// </summary>        
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "FileTypeCode", Order = 60)]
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
        /// <summary>
        /// Usuario - Nombre del usuario que creó el registro. NO NULLABLE.
        /// </summary>        
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "User", Order = 70)]
        public string Usuario
        {
            get
            {
                return usuario;
            }
            set
            {
                if (usuario != value)
                {
                    usuario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
                }
            }
        }
        /// <summary>
        /// FechaAlta - Fecha en que se agregó el archivo en cuestión. Leido de la BD. Datetime NOT NULL.
        /// </summary>        
        [DataMember(Name = "CreationDate", Order = 80)]
        public DateTime FechaAlta
        {
            get
            {
                return fechaAlta;
            }
            set
            {
                if (fechaAlta != value)
                {
                    fechaAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }
        /// <summary>
        /// Por defecto - alerta si es archivo destacado y es a la vez el último agregado.
        /// </summary>
        [DataMember(Name = "ByDefault", Order = 90)]
        public Boolean PorDefecto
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
        /// Archivo binario.
        /// </summary>        
        public byte[] Archivo
        {
            get
            {
                return archivo;
            }
            set
            {
                // The comparison is by reference. Assigning a different array with the same bytes
                // still counts as a change, while editing bytes inside the current array is not
                // noticed.
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }
        /// <summary>
        /// Size_KB - Tamaño en KB del archivo binario.
        /// </summary>        
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "Size_KB", Order = 10)]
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
        //Creación de campos compuestos para mostrar - agregado el 18/11/2010
        /// <summary>
        /// NombreArchivoCompuesto - Agregado para mostrar en controles que muestren varios registros.
        /// </summary>
        public string NombreArchivoCompuesto
        {
            get
            {
                // Rebuilt on every read from Nombre and Size_KB, so any value set earlier is
                // overwritten. Example: Nombre "informe.pdf" and Size_KB 120 give "informe.pdf
                // (120 KB)". A null Nombre gives " (120 KB)".
                _NombreArchivoCompuesto = Nombre + " (" + Size_KB + " KB)";
                return _NombreArchivoCompuesto;
            }
            set
            {
                _NombreArchivoCompuesto = value;
            }
        }
        /// <summary>
        /// TipoObjeto - Se usa para distinguir el tipo de objeto adjunto. 
        /// </summary>        
        public string TipoObjeto
        {
            get
            {
                return tipoObjeto;
            }
            set
            {
                // Assigns without calling ChangePersistenceState, so changing it never marks the
                // object Modified.
                tipoObjeto = value;
            }
        }
        /// <summary>
        /// Comparata las claves para saber si dos objetos son iguales.
        /// </summary>
        /// <param name="obj">Objeto a comparar.</param>
        public override bool Equals(object obj)
        {
            // Identity is the pair IdCuenta and IdArchivo only. Two instances with different names
            // or content but the same pair compare equal. Null or another type yields false.
            return (obj is CrmCuentasArchivos && this.idCuenta.Equals(((CrmCuentasArchivos)obj).idCuenta) && this.idArchivo.Equals(((CrmCuentasArchivos)obj).idArchivo));
        }
        /// <summary>
        /// Obtiene el código hash del objeto a partir de las claves.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same two keys as Equals, so equal objects hash alike. Example: keys 5 and 7
            // add the hash codes of "5" and "7". The addition wraps on overflow in an unchecked
            // context, and string hash codes may differ between processes, so the result must not
            // be stored.
            return this.idCuenta.ToString().GetHashCode() + this.idArchivo.ToString().GetHashCode();
        }
        /// <summary>
        /// Devuelve un objeto nuevo con los datos del objeto clonado.
        /// </summary>
        public CrmCuentasArchivos Clone()
        {
            // The cast throws InvalidCastException if GetClone returns an object of another type.
            return (CrmCuentasArchivos)GetClone();
        }
        /// <summary>
        /// Hace una copia MUY superficial de solo algunos miembros.
        /// </summary>
        /// <param name="objBO">Objeto a transferir.</param>
        public override void Copy(BusinessObject objBO)
        {
            // A null objBO passes the cast and then fails with NullReferenceException on the next
            // line. Any other BusinessObject type throws InvalidCastException here.
            CrmCuentasArchivos ItemOrigen = (CrmCuentasArchivos)objBO;
            // Values go through the setters, so each differing value marks this object Modified
            // and differing keys set IsKeyChanged. Copying from an equal source changes nothing.
            // The byte array is shared with the source, not duplicated.
            IdCuenta = ItemOrigen.IdCuenta;
            IdArchivo = ItemOrigen.IdArchivo;
            Tipo = ItemOrigen.Tipo;
            Nombre = ItemOrigen.Nombre;
            Descripcion = ItemOrigen.Descripcion;
            IdTipoArchivo = ItemOrigen.IdTipoArchivo;
            FechaAlta = ItemOrigen.FechaAlta;
            PorDefecto = ItemOrigen.PorDefecto;
            Archivo = ItemOrigen.Archivo;
            Size_KB = ItemOrigen.Size_KB;
            Usuario = ItemOrigen.Usuario;
        }
    }
}
