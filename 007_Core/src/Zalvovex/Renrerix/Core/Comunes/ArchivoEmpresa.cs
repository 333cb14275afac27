/*
 * Defines an entity record for one file belonging to a company, with its descriptive data, raw
 * bytes, storage URLs and keys, and an S3 folder name. Each property setter ignores assignments of
 * an equal value and otherwise reports the change through ChangePersistenceState with a field
 * name. The two key fields, company code and file id, also raise IsKeyChanged and are the only
 * fields Equals and GetHashCode use. The full constructor writes fields directly, so it records no
 * changes, while Copy goes through the setters and records each field that differs.
 */
using System;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContractAttribute(Name = "CompanyFiles", Namespace = "Core")]
    public class ArchivoEmpresa:BusinessObject
    {
        
        /// <summary>
        /// Backing value for NombreArchivoCompuesto; its getter overwrites it on every read.
        /// </summary>
        public string _NombreArchivoCompuesto = String.Empty;

        /// <summary>
        /// Sets non-null defaults so the string comparisons in Equals and GetHashCode do not meet a
        /// null company code. The type defaults to "Otros" and the due date to midnight of the day
        /// the object is built.
        /// </summary>
        public ArchivoEmpresa()
        {
            codEmpresa = string.Empty;
            idArchivo = 0;
            tipo = "Otros";
            nombre = string.Empty;
            descripcion = string.Empty;
            idTipoArchivo = 0;
            fechaVencimiento = DateTime.Today;
            porDefecto = false;
            archivo = new byte[] { };
            size_kb = 0;
            url_Archivo = string.Empty;
            url_Imagen_Min = string.Empty;
            key_Archivo = string.Empty;
            key_Imagen_Min = string.Empty;
            folderS3 = string.Empty;

        }

        /// <summary>
        /// Assigns the backing fields rather than the properties, so building an object this way
        /// neither raises IsKeyChanged nor calls ChangePersistenceState. A null codEmpresa passed
        /// here makes later Equals and GetHashCode calls throw.
        /// </summary>
        public ArchivoEmpresa(string codEmpresa, long idArchivo, string tipo, string nombre,
                              string descripcion, int idTipoArchivo, DateTime fechaVencimiento,
                              bool porDefecto, byte[] archivo, int size_kb, string url_Archivo,
                              string url_Imagen_Min, string key_Archivo, string key_Imagen_Min, string folderS3)
        {
            this.codEmpresa = codEmpresa;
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
            this.key_Archivo = key_Archivo;
            this.key_Imagen_Min = key_Imagen_Min;
            this.folderS3 = folderS3;
            
        }

        string codEmpresa;
        [ValidateMaxLength(10,"El largo no puede superar 10 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CompanyCode", Order = 10)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            // Part of the key: a real change marks the key as changed as well as the record as
            // modified, and it changes what Equals and GetHashCode return.
            set
            {
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }

        long idArchivo;
        /// <summary>
        /// The attribute message states the limit in digits, although the value is a long.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FileId", Order = 20)]
        public long IdArchivo
        {
            get { return idArchivo; }
            // Second key field; handled the same way as CodEmpresa.
            set
            {
                if (idArchivo != value)
                {
                    idArchivo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdArchivo");
                }
            }
        }

        string tipo;
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Type", Order = 30)]
        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (tipo != value)
                {
                    tipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        string nombre;
        /// <summary>
        /// Only the name carries a required-value attribute.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Name", Order = 40)]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        string descripcion;
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Description", Order = 50)]
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        int idTipoArchivo;
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TypeFileId", Order = 60)]
        public int IdTipoArchivo
        {
            get { return idTipoArchivo; }
            set
            {
                if (idTipoArchivo != value)
                {
                    idTipoArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoArchivo");
                }
            }
        }

        DateTime fechaVencimiento;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "DueDate", Order = 70)]
        public DateTime FechaVencimiento
        {
            get { return fechaVencimiento; }
            set
            {
                if (fechaVencimiento != value)
                {
                    fechaVencimiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
                }
            }
        }

        /// <summary>
        /// Set through the setter, a change only records a modification; nothing here clears the
        /// flag on other files of the same company.
        /// </summary>
        bool porDefecto;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ByDefault", Order = 80)]
        public bool PorDefecto
        {
            get { return porDefecto; }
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
        /// Has no DataMember attribute, so under the DataContract rules the byte content is left
        /// out of serialized output.
        /// </summary>
        byte[] archivo;
        public byte[] Archivo
        {
            get { return archivo; }
            // The comparison is by array reference: assigning a different array with the same
            // bytes still counts as a change, while editing the current array in place records
            // nothing.
            set
            {
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }

            }
        }

        int size_kb;
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Size_KB", Order = 90)]
        public int Size_KB
        {
            get { return size_kb; }
            set
            {
                if (size_kb != value)
                {
                    size_kb = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Size_KB");
                }
            }
        }

        string url_Archivo;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "url_file", Order = 120)]
        public string Url_Archivo
        {
            get { return url_Archivo; }
            set
            {
                if (url_Archivo != value)
                {
                    url_Archivo = value;
                    // The name passed here, "url_Archivo", keeps the field's casing, unlike most
                    // other setters, which pass the property name.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "url_Archivo");
                }
            }

        }


        string url_Imagen_Min;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "url_thumbnail", Order = 130)]
        public string Url_Imagen_Min
        {
            get { return url_Imagen_Min; }
            set
            {
                if (url_Imagen_Min != value)
                {
                    url_Imagen_Min = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "url_Imagen_Min");
                }

            }
        }

        /// <summary>
        /// Neither storage key has a DataMember attribute, so both are left out of serialized
        /// output.
        /// </summary>
        string key_Archivo;
        public string Key_Archivo
        {
            get { return key_Archivo; }
            set
            {
                if (key_Archivo != value)
                {
                    key_Archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "key_Archivo");
                }
            }
        }
        string key_Imagen_Min;
        public string Key_Imagen_Min
        {
            get { return key_Imagen_Min; }
            set
            {
                if (key_Imagen_Min != value)
                {
                    key_Imagen_Min = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "key_Imagen_Min");
                }
            }
        }

        string folderS3;
        /// <summary>
        /// The DataMember order values run 10 to 90 and then jump to 120, 130 and 160; the gaps do
        /// not affect behavior.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "folderS3", Order = 160)]
        public string FolderS3
        {
            get { return folderS3; }
            set
            {
                if (folderS3 != value)
                {
                    folderS3 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "folderS3");
                }
            }
        }

        /// <summary>
        /// Builds a display label from the name and size on each read, for example Nombre
        /// "Contrato" with Size_KB 250 gives "Contrato (250 KB)". A value assigned through the
        /// setter is replaced on the next read. It calls no change tracking and is not serialized.
        /// </summary>
        public string NombreArchivoCompuesto
        {
            get { _NombreArchivoCompuesto = Nombre + " (" + Size_KB + " KB)";
                   return _NombreArchivoCompuesto; }
            set { _NombreArchivoCompuesto = value; }
        }
        

        

        /// <summary>
        /// Two files are equal when both the company code and the file id match; a null or
        /// non-ArchivoEmpresa argument fails the type test and returns false. A null codEmpresa on
        /// this instance throws NullReferenceException.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return (obj is ArchivoEmpresa) && (codEmpresa.Equals(((ArchivoEmpresa)obj).codEmpresa) && 
                                               idArchivo.Equals(((ArchivoEmpresa)obj).idArchivo));
        }

        /// <summary>
        /// Adds the hash codes of the company code and of the id's text form, so it agrees with
        /// Equals, since both use the same two fields. The sum wraps on overflow in the default
        /// unchecked context. The hash changes when either key property changes, so an object
        /// should not have its key changed while it sits in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return ((Object)this.codEmpresa.ToString()).GetHashCode() + ((Object)this.idArchivo.ToString()).GetHashCode();
        }

        /// <summary>
        /// Casts the result of GetClone to this type.
        /// </summary>
        public ArchivoEmpresa Clone()
        {
            return (ArchivoEmpresa)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException when objBO is not an ArchivoEmpresa. Because it assigns
        /// through the properties, only fields that differ call ChangePersistenceState, and a
        /// differing company code or id also sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ArchivoEmpresa ArchivoItem = (ArchivoEmpresa)objBO;
            this.CodEmpresa = ArchivoItem.CodEmpresa;
            this.IdArchivo = ArchivoItem.IdArchivo;
            this.Tipo = ArchivoItem.Tipo;
            this.Nombre = ArchivoItem.Nombre;
            this.Descripcion = ArchivoItem.Descripcion;
            this.IdTipoArchivo = ArchivoItem.IdTipoArchivo;
            this.FechaVencimiento = ArchivoItem.FechaVencimiento;
            this.PorDefecto = ArchivoItem.PorDefecto;
            // Copies the array reference, so both objects share one byte array afterward and an
            // in-place edit through either one shows in both.
            this.Archivo = ArchivoItem.Archivo;
            this.Size_KB = ArchivoItem.Size_KB;
            this.Url_Archivo = ArchivoItem.Url_Archivo;
            this.Url_Imagen_Min = ArchivoItem.Url_Imagen_Min;
            this.Key_Archivo = ArchivoItem.Key_Archivo;
            this.Key_Imagen_Min = ArchivoItem.Key_Imagen_Min;
            this.FolderS3 = ArchivoItem.FolderS3;

        }
    }
}
