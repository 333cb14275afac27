/*
 * Describes one file attached to an obra: the project code and file id that together form its key,
 * plus type, name, description, file type id, due date, default flag, raw bytes, size in kilobytes
 * and an external id. Setters store only a differing value and report it through
 * ChangePersistenceState, and the two key setters also set IsKeyChanged. Validation limits are
 * declared as attributes, and the data contract gives each serialized member an English name and
 * an explicit order. Archivo and NombreArchivoCompuesto carry no DataMember, so serialization
 * through this contract leaves the bytes and the composed name out.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System;
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Name = "FileProject", Namespace = "Core")]
    public class ArchivoObra : BusinessObject
    {
        private string codObra;
        private long idArchivo;
        private string tipo;
        private string nombre;
        private string descripcion;
        private int idTipoArchivo;
        private DateTime fechaVencimiento;
        private bool porDefecto;
        /// <summary>
        /// The default constructor starts this as an empty array rather than null.
        /// </summary>
        private byte[] archivo;
        private int size_kb;
        private string idExterno;
        /// <summary>
        /// Public backing value for NombreArchivoCompuesto; that property's getter overwrites it on
        /// every read.
        /// </summary>
        public string _NombreArchivoCompuesto = string.Empty;
        public ArchivoObra()
        {
            codObra = string.Empty;
            idArchivo = 0;
            // New instances default to the type "Otros" rather than an empty string.
            tipo = "Otros";
            nombre = string.Empty;
            descripcion = string.Empty;
            idTipoArchivo = 0;
            fechaVencimiento = DateTime.MinValue;
            porDefecto = false;
            archivo = new byte[0];
            size_kb = 0;
            idExterno = string.Empty;
        }

        /// <summary>
        /// Unlike the default constructor, this stores whatever the caller passes, including null
        /// strings or a null byte array. Only idExterno has no parameter and is fixed to an empty
        /// string.
        /// </summary>
        public ArchivoObra(string codObra, long idArchivo, string tipo, string nombre, string descripcion, int idTipoArchivo, DateTime fechaVencimiento, bool porDefecto, byte[] archivo, int size_kb)
        {
            this.codObra = codObra;
            this.idArchivo = idArchivo;
            this.tipo = tipo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaVencimiento = fechaVencimiento;
            this.porDefecto = porDefecto;
            this.archivo = archivo;
            this.size_kb = size_kb;
            idExterno = string.Empty;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "ProjectId", Order = 10)]
        public string CodObra
        {
            get
            {
                return codObra;
            }

            set
            {
                if (codObra != value)
                {
                    codObra = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "codObra");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        [DataMember(Name = "FileId", Order = 20)]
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
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "idArchivo");
                }
            }
        }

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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "tipo");
                }
            }
        }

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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "nombre");
                }
            }
        }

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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "descripcion");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "FileTYpeId", Order = 60)]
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

        [DataMember(Name = "DueDate", Order = 70)]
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

        [DataMember(Name = "IsDefault", Order = 80)]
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

        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "readonlySizeKB", Order = 90)]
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

        public string NombreArchivoCompuesto
        {
            get
            {
                // Rebuilt from Nombre and Size_KB on each read. For example, Nombre "plano.pdf"
                // with Size_KB 120 gives "plano.pdf (120 KB)". A value stored through the setter
                // lasts only until the next read.
                _NombreArchivoCompuesto =   this.Nombre + " (" + this.Size_KB + " KB)";
                return _NombreArchivoCompuesto;
            }

            set
            {
                _NombreArchivoCompuesto = value;
            }
        }

        [DataMember(Name = "ExternalId", Order = 100)]
        public string IdExterno
        {
            get
            {
                return idExterno;
            }

            set
            {
                if(idExterno != value)
                {
                    idExterno = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdExterno");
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
                // This is a reference comparison. Assigning a new array with identical bytes still
                // marks the object modified, while changing bytes inside the current array does
                // not.
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Equal only when both the project code and the file id match; this throws
            // NullReferenceException if this instance's codObra is null.
            return obj is ArchivoObra && this.codObra.Equals(((ArchivoObra)obj).codObra) && this.idArchivo.Equals(((ArchivoObra)obj).idArchivo);
        }

        public override int GetHashCode()
        {
            // Adds codObra's hash to the hash of idArchivo's decimal text; for example, id 42
            // contributes the hash of "42". It uses the same two fields as Equals, so equal
            // objects hash alike.
            return this.codObra.GetHashCode() + this.idArchivo.ToString().GetHashCode();
        }

        public ArchivoObra Clone()
        {
            return (ArchivoObra)this.GetClone();
        }

        /// <summary>
        /// The key fields, tipo, nombre and descripcion are written straight to their fields and
        /// raise no state change. The remaining values go through their setters, which mark this
        /// object modified whenever a value differs. Copy therefore never sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ArchivoObra c = (ArchivoObra)objBO;
            this.codObra = c.codObra;
            this.idArchivo = c.idArchivo;
            this.tipo = c.tipo;
            this.nombre = c.nombre;
            this.descripcion = c.descripcion;
            this.IdTipoArchivo = c.idTipoArchivo;
            this.FechaVencimiento = c.fechaVencimiento;
            this.PorDefecto = c.porDefecto;
            this.Archivo = c.archivo;
            this.Size_KB = c.Size_KB;
            this.IdExterno = c.idExterno;
        }
    }
}
