/*
 * Represents a stored file keyed by CodTrabajador and CodArchivo, with its type, name,
 * description, raw bytes, type id, expiry date, default flag and size in KB, exposed as a data
 * contract named EmployeeFile. Setters assign only on change and report
 * ChangePersistenceState(Modified, name). Only the two key setters also set IsKeyChanged, and
 * those same two fields are all that Equals and GetHashCode use. Nombre and Descripcion are
 * unserialized aliases, NombreArchivoCompuesto builds a display label, Copy transfers the ten
 * stored values through the setters, and the constructors write fields directly.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
    [DataContract(Namespace = "Core", Name = "EmployeeFile")]
    public class ArchivoTrabajador : BusinessObject
    {
        /// <summary>
        /// The field initializers set the same defaults that the parameterless constructor assigns
        /// again.
        /// </summary>
        private int codTrabajador = 0;
        /// <summary>
        /// Required and max-length limits are declared here as attributes, and this class never
        /// reads them itself. The limit of 5 is phrased in digits because the property is an int.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "EmployeeId", Order = 10)]
        public int CodTrabajador
        {
            get
            {
                return codTrabajador;
            }
            set
            {
                if (codTrabajador != value)
                {
                    codTrabajador = value;
                    // Sets IsKeyChanged here and in CodArchivo, but not in any other setter, which
                    // matches the two fields Equals compares.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajador");
                }
            }
        }

        private long codArchivo = 0;
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "FileId", Order = 20)]
        public long CodArchivo
        {
            get
            {
                return codArchivo;
            }
            set
            {
                if (codArchivo != value)
                {
                    codArchivo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodArchivo");
                }
            }
        }

        private string tipoArchivo = string.Empty;
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "FileType", Order = 30)]
        public string TipoArchivo
        {
            get
            {
                return tipoArchivo;
            }
            set
            {
                if (tipoArchivo != value)
                {
                    tipoArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoArchivo");
                }
            }
        }

        /// <summary>
        /// Alias with no DataMember. It forwards to NombreArchivo, so writes through it still get
        /// that setter's change check and Modified report.
        /// </summary>
        public string Nombre
        {
            get { return NombreArchivo; }
            set { NombreArchivo = value; }
        }
        private string nombreArchivo = string.Empty;
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "FileName", Order = 50)]
        public string NombreArchivo
        {
            get
            {
                return nombreArchivo;
            }
            set
            {
                if (nombreArchivo != value)
                {
                    nombreArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreArchivo");
                }
            }
        }

        public string Descripcion
        {
            get { return DescripcionArchivo; }
            set { DescripcionArchivo = value; }
        }
        private string descripcionArchivo = string.Empty;
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "FileDescription", Order = 70)]
        public string DescripcionArchivo
        {
            get
            {
                return descripcionArchivo;
            }
            set
            {
                if (descripcionArchivo != value)
                {
                    descripcionArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionArchivo");
                }
            }
        }

        /// <summary>
        /// Has no DataMember, so under the DataContract serializer the bytes are not part of the
        /// EmployeeFile contract. The 4000 limit is declared on a byte array.
        /// </summary>
        private byte[] archivo = new byte[0];
        [EvilAttributes.ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        public byte[] Archivo
        {
            get
            {
                return archivo;
            }
            set
            {
                // Compares array references, not contents. A new array with identical bytes still
                // marks the object Modified, while changing the current array in place marks
                // nothing.
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }

        private int idTipoArchivo = 0;
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "FileTypeId", Order = 90)]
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
        /// Starts at DateTime.MinValue, both here and in the parameterless constructor.
        /// </summary>
        private DateTime fechaVencimiento = DateTime.MinValue;
        [DataMember(Name = "DueDate", Order = 100)]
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

        private bool porDefecto = false;
        [DataMember(Name = "ByDefault", Order = 110)]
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

        private int size_kb = 0;
        [EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "SizeKB", Order = 120)]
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

        #region Irrelevantes para Persistencia
        
        /// <summary>
        /// Public field without DataMember, so it is not serialized. It only holds the last value
        /// built by the getter below.
        /// </summary>
        public string _NombreArchivoCompuesto = string.Empty;
        
        public string NombreArchivoCompuesto
        {
            get
            {
                // Rebuilt on every read, so a value stored through the setter is overwritten on
                // the next get. With Nombre "plano.pdf" and Size_KB 240, it returns "plano.pdf
                // (240 KB)".
                _NombreArchivoCompuesto = Nombre + " (" + Size_KB + " KB)";
                return _NombreArchivoCompuesto;
            }
            set
            {
                _NombreArchivoCompuesto = value;
            }
        }
        
        #endregion

        #region Constructores

        public ArchivoTrabajador()
        {
            codTrabajador = 0;
            codArchivo = 0;
            tipoArchivo = string.Empty;
            nombreArchivo = string.Empty;
            descripcionArchivo = string.Empty;
            archivo = new byte[0];
            idTipoArchivo = 0;
            fechaVencimiento = DateTime.MinValue;
            porDefecto = false;
            size_kb = 0;
        }

        /// <summary>
        /// nroOrden becomes codTrabajador. All fields are written directly, bypassing the setters,
        /// so no persistence change or IsKeyChanged flag results, and a null string or array is
        /// stored as given.
        /// </summary>
        public ArchivoTrabajador(int nroOrden, long codArchivo, string tipoArchivo, string nombreArchivo, string descripcionArchivo, byte[] archivo, int idTipoArchivo, DateTime fechaVencimiento, bool porDefecto, int size_kb)
        {
            codTrabajador = nroOrden;
            this.codArchivo = codArchivo;
            this.tipoArchivo = tipoArchivo;
            this.nombreArchivo = nombreArchivo;
            this.descripcionArchivo = descripcionArchivo;
            this.archivo = archivo;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaVencimiento = fechaVencimiento;
            this.porDefecto = porDefecto;
            this.size_kb = size_kb;
        }

        #endregion

        #region Metodos Replicados
        public override bool Equals(object obj)
        {
            // Two instances are equal when both CodTrabajador and CodArchivo match. All other
            // fields, including the bytes, are ignored, and a null obj fails the is check.
            return (obj is ArchivoTrabajador && codTrabajador.Equals(((ArchivoTrabajador)obj).CodTrabajador) && codArchivo.Equals(((ArchivoTrabajador)obj).CodArchivo));
        }

        public override int GetHashCode()
        {
            // Adds the hashes of both keys' decimal strings, so equal objects hash alike. Swapped
            // keys collide: (7, 12) and (12, 7) both sum the hashes of "7" and "12".
            return codTrabajador.ToString().GetHashCode() + codArchivo.ToString().GetHashCode();
        }

        public ArchivoTrabajador Clone()
        {
            // Casts the base GetClone result, and throws InvalidCastException if that result is
            // not an ArchivoTrabajador.
            return (ArchivoTrabajador)GetClone();
        }
        
        #endregion

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type. Copying
            // through the properties means key changes set IsKeyChanged and each differing value
            // reports Modified. Archivo copies the array reference, so both objects then share one
            // byte array.
            ArchivoTrabajador objDTO = (ArchivoTrabajador)objBO;
            this.CodTrabajador = objDTO.CodTrabajador;
            this.CodArchivo = objDTO.CodArchivo;
            this.TipoArchivo = objDTO.TipoArchivo;
            this.NombreArchivo = objDTO.NombreArchivo;
            this.DescripcionArchivo = objDTO.DescripcionArchivo;
            this.Archivo = objDTO.Archivo;
            this.IdTipoArchivo = objDTO.IdTipoArchivo;
            this.FechaVencimiento = objDTO.FechaVencimiento;
            this.PorDefecto = objDTO.PorDefecto;
            this.Size_KB = objDTO.Size_KB;
        }
    }
}
