/*
 * Models one file attached to a warehouse article, such as an image or document, as a
 * change-tracked business object keyed by the pair of article id and file id. Scalar setters
 * update the field and call ChangePersistenceState only when the value actually changes, and both
 * key setters also raise IsKeyChanged. Equals and GetHashCode rest on that composite key. Only
 * members marked DataMember take part in data-contract serialization, so the two key strings and
 * the raw file bytes are left out of the serialized form.
 */
namespace Zalvovex.Renrerix.Core.Almacenes
{
    using System;

    using System.Runtime.Serialization;

    using Zalvovex.Renrerix.Utils;
    using EvilAttributes;

    // Entidad de negocio usada para representar los archivos de la clase AlmArticulo.
    [DataContract(Name = "WarehouseItemFile", Namespace = "Core")]
    public class AlmArticuloArchivo : BusinessObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AlmArticuloArchivo()
        {
            // Fields are set directly, so no Modified state is recorded. The byte content starts
            // as null and the creation date starts at DateUtil.MinValue, unlike AlmArticulo, which
            // stamps the current time.
            this.idArticulo          = 0;
            this.idArchivo           = 0;
            this.tipo                = string.Empty;
            this.nombre              = string.Empty;
            this.descripcion         = string.Empty;
            this.idTipoArchivo       = 0;
            this.porDefecto          = false;
            this.size_KB             = 0;
            this.url_Archivo         = string.Empty;
            this.url_Imagen_Min      = string.Empty; 
            this.key_Archivo         = string.Empty;
            this.key_Imagen_Min      = string.Empty;
            this.folderS3            = string.Empty;
            this.archivo             = null;
            this.usuario             = string.Empty;
            this.fechaAlta           = DateUtil.MinValue;
        }

        /// <summary>
        /// Stores every argument exactly as given, including a null byte array or null strings,
        /// without going through the setters, so the new instance records no change.
        /// </summary>
        public AlmArticuloArchivo(Int64 idArticulo, Int64 idArchivo, String tipo, String nombre, String descripcion, 
                                    Int32 idTipoArchivo, Boolean porDefecto, Int32 size_KB, String url_Archivo,
                                    String url_Imagen_Min, String key_Archivo, String key_Imagen_Min, String folderS3, Byte[] archivo, 
                                    String usuario, DateTime fechaAlta)
        {
            this.idArticulo         = idArticulo;
            this.idArchivo          = idArchivo;
            this.tipo               = tipo;
            this.nombre             = nombre;
            this.descripcion        = descripcion;
            this.idTipoArchivo      = idTipoArchivo;
            this.porDefecto         = porDefecto;
            this.size_KB            = size_KB;
            this.url_Archivo        = url_Archivo;
            this.url_Imagen_Min     = url_Imagen_Min;
            this.key_Archivo        = key_Archivo;
            this.key_Imagen_Min     = key_Imagen_Min;
            this.folderS3           = folderS3;
            this.archivo            = archivo;
            this.usuario            = usuario;
            this.fechaAlta          = fechaAlta;
        }

        /// <summary>
        /// First half of the composite key. A real change sets IsKeyChanged besides Modified,
        /// because Equals and GetHashCode depend on this value.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemId", Order = 10)]
        public Int64 IdArticulo
        {
            get { return this.idArticulo; }
            set
            {
                if (this.idArticulo != value)
                {
                    this.idArticulo = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }

        /// <summary>
        /// Second half of the key, handled the same way. Both ids must match for two file entries
        /// to be equal.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "FileId", Order = 20)]
        public Int64 IdArchivo
        {
            get { return this.idArchivo; }
            set
            {
                if (this.idArchivo != value)
                {
                    this.idArchivo = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArchivo");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "Type", Order = 30)]
        public String Tipo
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

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "Name", Order = 40)]
        public String Nombre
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

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "Description", Order = 50)]
        public String Descripcion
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

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "FileTypeId", Order = 60)]
        public Int32 IdTipoArchivo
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

        [DataMember(Name = "ByDefault", Order = 70)]
        public Boolean PorDefecto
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

        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "Size_KB", Order = 80)]
        public Int32 Size_KB
        {
            get { return this.size_KB; }
            set
            {
                if (this.size_KB != value)
                {
                    this.size_KB = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Size_KB");
                }
            }
        }

        /// <summary>
        /// The name passed to ChangePersistenceState here, and for the other URL, key and folder
        /// properties, starts in lower case to match the field rather than the property. Anything
        /// that reacts to the reported name has to use that spelling.
        /// </summary>
        [DataMember(Name = "url_file", Order = 120)]
        public String Url_Archivo
        {
            get { return this.url_Archivo; }
            set
            {
                if (this.url_Archivo != value)
                {
                    this.url_Archivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "url_Archivo");
                }
            }
        }

        [DataMember(Name = "url_thumbnail", Order = 130)]
        public String Url_Imagen_Min
        {
            get { return this.url_Imagen_Min; }
            set
            {
                if (this.url_Imagen_Min != value)
                {
                    this.url_Imagen_Min = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "url_Imagen_Min");
                }
            }
        }


        /// <summary>
        /// Has no DataMember attribute, so under this class's DataContract this value and
        /// Key_Imagen_Min are not written by data-contract serialization and are left unset after a
        /// round trip.
        /// </summary>
        public String Key_Archivo
        {
            get { return this.key_Archivo; }
            set
            {
                if (this.key_Archivo != value)
                {
                    this.key_Archivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "key_Archivo");
                }
            }
        }

        public String Key_Imagen_Min
        {
            get { return this.key_Imagen_Min; }
            set
            {
                if (this.key_Imagen_Min != value)
                {
                    this.key_Imagen_Min = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "key_Imagen_Min");
                }
            }
        }

        [DataMember(Name = "folderS3", Order=160)]
        public String FolderS3
        {
            get { return this.folderS3; }
            set
            {
                if (this.folderS3 != value)
                {
                    this.folderS3 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "folderS3");
                }
            }
        }

        /// <summary>
        /// Holds the raw bytes and is not a DataMember, so the content is not serialized. The !=
        /// test compares array references, so only assigning a different array marks Modified.
        /// </summary>
        public Byte[] Archivo
        {
            get { return this.archivo; }
            set
            {
                if (this.archivo != value)
                {
                    this.archivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "User", Order = 90)]
        public String Usuario
        {
            get { return this.usuario; }
            set
            {
                if (this.usuario != value)
                {
                    this.usuario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
                }
            }
        }

        [DataMember(Name = "CreationDate", Order = 100)]
        public DateTime FechaAlta
        {
            get { return this.fechaAlta; }
            set
            {
                if (this.fechaAlta != value)
                {
                    this.fechaAlta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }

        /// <summary>
        /// Equal only when both the article id and the file id match. A null argument or any other
        /// type fails the is test and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AlmArticuloArchivo && 
                   (idArticulo.Equals(((AlmArticuloArchivo)obj).IdArticulo) && 
                    idArchivo.Equals(((AlmArticuloArchivo)obj).IdArchivo));
        }

        /// <summary>
        /// Adds the string hashes of both ids, and the int addition wraps on overflow in the
        /// default unchecked context. Addition ignores order, so article 5 with file 7 and article
        /// 7 with file 5 hash alike. Equal pairs still always share a hash, and Equals tells the
        /// two apart.
        /// </summary>
        public override int GetHashCode()
        {
            return this.idArticulo.ToString().GetHashCode() + 
                   this.idArchivo.ToString().GetHashCode();
        }

        /// <summary>
        /// Typed wrapper that casts the result of the base GetClone to AlmArticuloArchivo. How deep
        /// the copy goes is decided by GetClone.
        /// </summary>
        public AlmArticuloArchivo Clone()
        {
            return (AlmArticuloArchivo)this.GetClone();
        }

        /// <summary>
        /// Every value goes through its setter, so each differing one is reported as Modified, and
        /// differing ids set IsKeyChanged. The byte array reference is shared with the source
        /// rather than duplicated. A non-file argument throws InvalidCastException, and null throws
        /// NullReferenceException on the first read.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            AlmArticuloArchivo objAlmArticuloArchivo = (AlmArticuloArchivo)objBO;
            this.IdArticulo = objAlmArticuloArchivo.IdArticulo;
            this.IdArchivo = objAlmArticuloArchivo.IdArchivo;
            this.Tipo = objAlmArticuloArchivo.Tipo;
            this.Nombre = objAlmArticuloArchivo.Nombre;
            this.Descripcion = objAlmArticuloArchivo.Descripcion;
            this.IdTipoArchivo = objAlmArticuloArchivo.IdTipoArchivo;
            this.PorDefecto = objAlmArticuloArchivo.PorDefecto;
            this.Size_KB = objAlmArticuloArchivo.Size_KB;
            this.Url_Archivo = objAlmArticuloArchivo.Url_Archivo;
            this.Url_Imagen_Min = objAlmArticuloArchivo.Url_Imagen_Min;
            this.Key_Archivo = objAlmArticuloArchivo.Key_Archivo;
            this.Key_Imagen_Min = objAlmArticuloArchivo.Key_Imagen_Min;
            this.FolderS3 = objAlmArticuloArchivo.FolderS3;
            this.Archivo = objAlmArticuloArchivo.Archivo;
            this.Usuario = objAlmArticuloArchivo.Usuario;
            this.FechaAlta = objAlmArticuloArchivo.FechaAlta;
        }

        #region Private Fields

        // Attributes
        private Int64 idArticulo;
        private Int64 idArchivo;
        private String tipo;
        private String nombre;
        private String descripcion;
        private Int32 idTipoArchivo;
        private Boolean porDefecto;
        private Int32 size_KB;
        private Byte[] archivo;
        private String usuario;
        private DateTime fechaAlta;
        private String url_Archivo;
        private String url_Imagen_Min;
        private String key_Archivo;
        private String key_Imagen_Min;
        private String folderS3;

		#endregion
    }
}
