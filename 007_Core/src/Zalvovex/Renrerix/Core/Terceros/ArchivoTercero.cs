/*
 * Describes a file attached to an entity: the entity code and file id that identify it, plus type,
 * name, description, file-type id, due date, a default flag, the raw bytes, the size in kilobytes,
 * and URL and folder strings for the stored file and its thumbnail. The data contract is published
 * as EntitiesFiles in namespace Core, with explicit member names and orders. The bytes, the
 * display name and TipoObjeto carry no data member attribute, so they are not part of the
 * contract. Tracked setters report a change through ChangePersistenceState only when the value
 * differs, and only CodTercero and IdArchivo also raise IsKeyChanged, the same two fields that
 * Equals and GetHashCode use.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// This is the ArchivoTercero implementation
    /// </summary>
    [DataContract(Namespace = "Core", Name = "EntitiesFiles")] //Debe concatenar el namespace si se agrega nuevo servicio con este contrato
    public class ArchivoTercero : BusinessObject
    {
        private int codTercero;
        private long idArchivo;
        private string tipo;
        private string nombre;
        private string descripcion;
        private int idTipoArchivo;
        /// <summary>
        /// The default constructor sets this to DateTime.Today, which is midnight of the current
        /// local date.
        /// </summary>
        private DateTime fechaVencimiento;
        private bool porDefecto;
        /// <summary>
        /// Raw file content; the default constructor uses an empty array rather than null.
        /// </summary>
        private byte[] archivo;
        /// <summary>
        /// Size in kilobytes, shown in NombreArchivoCompuesto.
        /// </summary>
        private int size_kb;
        private string url_Archivo;
        private string url_Imagen_Min;
        private string folderS3 = string.Empty;

        #region Constructors

        /// <summary>
        /// This is the ArchivoTercero default constructor
        /// </summary>
        public ArchivoTercero()
        {
            this.codTercero = 0;
            this.idArchivo = 0;
            // New files start with the type "Otros" rather than an empty string.
            this.tipo = "Otros";
            this.nombre = string.Empty;
            this.descripcion = string.Empty;
            this.idTipoArchivo = 0;
            this.fechaVencimiento = DateTime.Today;
            this.porDefecto = false;
            this.archivo = new byte[0];
            this.size_kb = 0;
            this.url_Archivo = string.Empty;
            this.url_Imagen_Min = string.Empty;
            this.folderS3 = string.Empty;
        }

        /// <summary>
        /// This is the ArchivoTercero constructor
        /// </summary>
        public ArchivoTercero(int codCliente, long idArchivo, string tipo, string nombre, string descripcion, int idTipoArchivo, DateTime fechaVencimiento, bool porDefecto, byte[] archivo, int size_kb, string url_Archivo, string url_Imagen_Min, string folderS3)
        {
            // The codCliente argument becomes the entity code.
            this.codTercero = codCliente;
            this.idArchivo = idArchivo;
            this.tipo = tipo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaVencimiento = fechaVencimiento;
            this.porDefecto = porDefecto;
            this.archivo = archivo;
            this.size_kb = size_kb;
            this.url_Archivo = url_Archivo;
            this.url_Imagen_Min = url_Imagen_Min;
            this.folderS3 = folderS3;
        }


        /// <summary>
        /// Public backing fields: NombreArchivoCompuesto rewrites _NombreArchivoCompuesto on every
        /// read, while tipoObjeto is only read and written through TipoObjeto.
        /// </summary>
        public string _NombreArchivoCompuesto = string.Empty;
        public string tipoObjeto = string.Empty;

        #endregion

        #region Properties


        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "EntityCode", Order = 10)]
        public int CodTercero
        {
            get { return this.codTercero; }
            set
            {
                if (this.codTercero != value)
                {
                    this.codTercero = value;
                    // CodTercero and IdArchivo are the key compared by Equals, which is why their
                    // setters raise the key-change flag.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodTercero");
                }
            }
        }

        

        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FileId", Order = 20)]
        public long IdArchivo
        {
            get { return this.idArchivo; }
            set
            {
                if (this.idArchivo != value)
                {
                    this.idArchivo = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArchivo");
                }
            }
        }

        
        

        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Type", Order = 30)]
        public string Tipo
        {
            get { return this.tipo; }
            set
            {
                if (this.tipo != value)
                {
                    this.tipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        
        

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Name", Order = 40)]
        public string Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        
        

        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Description", Order = 50)]
        public string Descripcion
        {
            get { return this.descripcion; }
            set
            {
                if (this.descripcion != value)
                {
                    this.descripcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        
        

        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TypeFileId", Order = 60)]
        public int IdTipoArchivo
        {
            get { return this.idTipoArchivo; }
            set
            {
                if (this.idTipoArchivo != value)
                {
                    this.idTipoArchivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoArchivo");
                }
            }
        }

        
        

        
        /// <summary>
        /// The setter compares the whole DateTime, so a change in the time of day also counts as a
        /// change, not only a change of date.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "DueDate", Order = 70)]
        public DateTime FechaVencimiento
        {
            get { return this.fechaVencimiento; }
            set
            {
                if (this.fechaVencimiento != value)
                {
                    this.fechaVencimiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
                }
            }
        }

        

        
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ByDefault", Order = 80)]
        public bool PorDefecto
        {
            get { return this.porDefecto; }
            set
            {
                if (this.porDefecto != value)
                {
                    this.porDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PorDefecto");
                }
            }
        }

        
        

        
        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer does not write the bytes.
        /// </summary>
        public byte[] Archivo
        {
            get { return this.archivo; }
            set
            {
                // Compares array references, not contents, so assigning a different array with the
                // same bytes still marks the object Modified.
                if (this.archivo != value)
                {
                    this.archivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }

        /// <summary>
        /// Size_KB, Url_Archivo, Url_Imagen_Min and FolderS3 all use Order 90, so the serializer
        /// orders these four among themselves by member name.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Size_KB", Order = 90)]
        public int Size_KB
        {
            get { return this.size_kb; }
            set
            {
                if (this.size_kb != value)
                {
                    this.size_kb = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Size_KB");
                }
            }
        }

        
        

        public string NombreArchivoCompuesto
        {
            get
            {
                // Example: Nombre "contrato.pdf" and Size_KB 250 give "contrato.pdf (250 KB)"; any
                // value set through the setter is replaced on the next read.
                _NombreArchivoCompuesto = Nombre + " (" + Size_KB + " KB)";
                return _NombreArchivoCompuesto;
            }
            set
            {
                _NombreArchivoCompuesto = value;
            }
        }

        /// <summary>
        /// Plain pass-through with no change tracking, and Copy does not copy it.
        /// </summary>
        public string TipoObjeto
        {
            get
            {
                return tipoObjeto;
            }
            set
            {
                tipoObjeto = value;
            }
        }

        /// <summary>
        /// This setter and those of Url_Imagen_Min and FolderS3 do not call ChangePersistenceState,
        /// so changing only these values does not mark the object Modified.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "url_file", Order = 90)]
        public string Url_Archivo
        {
            get
            {
                return url_Archivo;
            }
            set
            {
                url_Archivo = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "url_thumbnail", Order = 90)]
        public string Url_Imagen_Min
        {
            get
            {
                return url_Imagen_Min;
            }
            set
            {
                url_Imagen_Min = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "folderS3", Order = 90)]
        public string FolderS3
        {
            get
            {
                return this.folderS3;
            }
            set
            {
                this.folderS3 = value;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Compares this object instance with another ArchivoTercero object
        /// </summary>
        /// <param name="obj">
        /// An object to compare with this instance of ArchivoTercero.</param>
        /// <returns>
        /// Retruns true if the ArchivoTercero objects are the same instance or have
        /// the same key, otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Reads the other instance's private fields directly. Only the entity code and the
            // file id count, so two records of the same file with different names are equal.
            return obj is ArchivoTercero &&
                this.codTercero.Equals(((ArchivoTercero)obj).codTercero) &&
                this.idArchivo.Equals(((ArchivoTercero)obj).idArchivo);
        }



        /// <summary>
        /// Returns the hash code for this ArchivoTercero
        /// </summary>
        /// <returns>
        /// A hash code for the current ArchivoTercero.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the decimal text of each key and adds the two results; for example,
            // codTercero 12 and idArchivo 7 hash "12" and "7". Equal objects always share a hash,
            // but string hash values are not guaranteed to stay the same across processes, so the
            // result is only meaningful within one process.
            return this.codTercero.ToString().GetHashCode() +
                 this.idArchivo.ToString().GetHashCode();
        }

        /// <summary>
        /// Makes a clone of this ArchivoTercero object.
        /// /// </summary>
        public ArchivoTercero Clone()
        {
            return (ArchivoTercero)this.GetClone();
        }

        /// <summary>
        /// Copy from another object
        /// </summary>
        /// <param name="objBO">another object</param>
        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException for other types. The byte array is copied by reference,
            // so both objects then share the same content array, and TipoObjeto is not copied.
            ArchivoTercero objC = (ArchivoTercero)objBO;

            this.CodTercero = objC.CodTercero;
            this.IdArchivo = objC.IdArchivo;
            this.Tipo = objC.Tipo;
            this.Nombre = objC.Nombre;
            this.Descripcion = objC.Descripcion;
            this.IdTipoArchivo = objC.IdTipoArchivo;
            this.FechaVencimiento = objC.FechaVencimiento;
            this.PorDefecto = objC.PorDefecto;
            this.Archivo = objC.Archivo;
            this.Size_KB = objC.Size_KB;
            this.Url_Archivo = objC.Url_Archivo;
            this.Url_Imagen_Min = objC.Url_Imagen_Min;
            this.FolderS3 = objC.FolderS3;
            
        }

        #endregion
    }
}
