/*
 * Represents one file or image attached to a contact: its type, name, description, upload date,
 * default flag, raw bytes and size in KB. The contact id and the file id together form its key.
 * Setters follow the same pattern as the contact's: unchanged values are skipped, otherwise the
 * value is stored and Modified with the property name goes to ChangePersistenceState. The two id
 * setters also set IsKeyChanged. The full constructor fills fields directly, Copy goes through the
 * setters, and NombreArchivoCompuesto rebuilds its display text from Nombre and Size_KB on each
 * read.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using EvilAttributes;
using System.Linq.Expressions;
using System.Windows;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Define una relación entre Contactos y Archivos de cualquier índole
    /// </summary>
    [DataContract()]
    public class CrmContactosArchivos : BusinessObject
    {
        #region Declaraciones
        
        private long idContacto;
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
        /// <summary>
        /// These public fields lack DataMember, so they are left out of the data contract.
        /// _NombreArchivoCompuesto is overwritten by every read of NombreArchivoCompuesto.
        /// </summary>
        public string _NombreArchivoCompuesto = string.Empty;
        public string tipoObjeto = string.Empty;

        #endregion

        #region Campos independientes

        public CrmContactosArchivos()
        {
            idContacto = 0;
            idArchivo = 0;
            // New items start as type "Otros" with an empty, non-null byte array, and fechaAlta is
            // today's date with no time part.
            tipo = "Otros";
            nombre = string.Empty;
            descripcion = string.Empty;
            idTipoArchivo = 0;
            fechaAlta = DateTime.Today;
            porDefecto = false;
            archivo = new byte[] { };
            size_kb = 0;
            usuario = string.Empty;
        }

        /// <summary>
        /// Assigns the fields directly, so no setter runs: nothing reaches ChangePersistenceState
        /// and IsKeyChanged is not touched. Arguments are stored as given, including null strings,
        /// and the array is stored by reference.
        /// </summary>
        public CrmContactosArchivos(Int64 idContacto, Int64 idArchivo, string tipo, string nombre, string descripcion, int idTipoArchivo, DateTime fechaAlta, Boolean porDefecto, byte[] archivo, int size_kb, string usuario)
        {
            this.idContacto = idContacto;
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
        
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember()]
        public Int64 IdContacto
        {
            get { return idContacto; }
            set
            {
                if (idContacto != value)
                {
                    // IdContacto and IdArchivo together are the key used by Equals and
                    // GetHashCode, which is why both setters also set IsKeyChanged.
                    idContacto = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember()]
        public Int64 IdArchivo
        {
            get { return idArchivo; }
            set
            {
                if (idArchivo != value)
                {
                    idArchivo = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember()]
        public String Tipo
        {
            get { return tipo; }
            set
            {
                if (tipo != value)
                {
                    tipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember()]
        public String Nombre
        {
            get { return nombre; }
            set
            {
                if (nombre != value)
                {
                    nombre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember()]
        public String Descripcion
        {
            get { return descripcion; }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember()]
        public int IdTipoArchivo
        {
            get { return idTipoArchivo; }
            set
            {
                if (idTipoArchivo != value)
                {
                    idTipoArchivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }
        
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember()]
        public String Usuario
        {
            get { return usuario; }
            set
            {
                if (usuario != value)
                {
                    usuario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public DateTime FechaAlta
        {
            get { return fechaAlta; }
            set
            {
                if (fechaAlta != value)
                {
                    fechaAlta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public Boolean PorDefecto
        {
            get { return porDefecto; }
            set
            {
                if (porDefecto != value)
                {
                    porDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        /// <summary>
        /// No DataMember attribute, so the file bytes are not part of the serialized contract. The
        /// != test compares array references, not contents.
        /// </summary>
        public byte[] Archivo
        {
            get { return archivo; }
            set
            {
                if (archivo != value)
                {
                    archivo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember()]
        public int Size_KB
        {
            get { return size_kb; }
            set
            {
                if (size_kb != value)
                {
                    size_kb = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }
        #endregion

        #region Campos dependientes

        public string NombreArchivoCompuesto
        {
            get
            {
                // Composes text on every read. Example: Nombre "plano.pdf" with Size_KB 120 gives
                // "plano.pdf (120 KB)", and a new item gives " (0 KB)".
                _NombreArchivoCompuesto = Nombre + " (" + Size_KB + " KB)";
                return _NombreArchivoCompuesto;
            }
            set
            {
                // A value set here lasts only until the next read recomputes it.
                _NombreArchivoCompuesto = value;
            }
        }

        /// <summary>
        /// TipoObjeto wraps the public field tipoObjeto with no change tracking.
        /// </summary>
        public string TipoObjeto
        {
            get { return tipoObjeto; }
            set { tipoObjeto = value; }
        }

        #endregion

        #region Metodos

        public override bool Equals(Object obj)
        {
            // Equal only when both the contact id and the file id match. A null or foreign-typed
            // argument fails the is test first.
            return obj is CrmContactosArchivos && this.idContacto.Equals(((CrmContactosArchivos)obj).idContacto) && this.idArchivo.Equals(((CrmContactosArchivos)obj).idArchivo);
        }

        public override int GetHashCode()
        {
            // Summing the two string hashes keeps equal items on equal hashes. Swapped ids, such
            // as contact 5 with file 2 and contact 2 with file 5, produce the same sum, which is
            // allowed for unequal items.
            return this.idContacto.ToString().GetHashCode() + this.idArchivo.ToString().GetHashCode();
        }

        public CrmContactosArchivos Clone()
        {
            return (CrmContactosArchivos)this.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws for another BusinessObject type. Every assignment below goes through
            // a setter, so values that differ mark this item Modified and id changes set
            // IsKeyChanged.
            CrmContactosArchivos obj = (CrmContactosArchivos)objBO;
            this.IdContacto = obj.IdContacto;
            this.IdArchivo = obj.IdArchivo;
            this.Tipo = obj.Tipo;
            this.Nombre = obj.Nombre;
            this.Descripcion = obj.Descripcion;
            this.IdTipoArchivo = obj.IdTipoArchivo;
            this.FechaAlta = obj.FechaAlta;
            this.PorDefecto = obj.PorDefecto;
            // Copies the array reference, so both items share the same byte array afterwards.
            this.Archivo = obj.Archivo;
            this.Size_KB = obj.Size_KB;
            this.Usuario = obj.Usuario;
        }

        #endregion
    }
}
