/*
 * Describes one node of a tree: level, description, tag, extra text, availability flags, a count,
 * child nodes in Hijos, four permission flags and a container of special role permissions. Only
 * the four permission setters react to change, setting IsKeyChanged and moving the object to
 * Modified; every other property just wraps its field. Hashing, and so duplicate tracking in
 * BusinessContainer, uses the tag alone. The constructor grants all four permissions, and Copy
 * takes the values but not the children or special permissions.
 */
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Seguridad;

namespace Zalvovex.Renrerix.Utils.WCF
{
    [DataContract]
    public class NodoInfoBCtl : BusinessObject
    {
        private int nivel;
        private string descripcion;
        private string tag;
        private string extra;
        private bool isDisponible;
        private bool isActivo;
        private bool isMultiple;
        private int count;
        /// <summary>
        /// Children are held in the same container type, so they get its duplicate tracking by tag
        /// when that is switched on.
        /// </summary>
        private BusinessContainer<NodoInfoBCtl> hijos;
        private bool lectura;
        private bool insercion;
        private bool modificacion;
        private bool borrado;
        private BusinessContainer<RolPermisoEspecial> permisosEspeciales;
        
        [DataMember]
        public int Nivel
        {
            get { return nivel; }
            set { nivel = value; }
        }

        [DataMember]
        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; }
        }

        [DataMember]
        public string Extra
        {
            get { return extra; }
            set { extra = value; }
        }

        [DataMember]
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        [DataMember]
        public bool IsDisponible
        {
            get { return isDisponible; }
            set { isDisponible = value; }
        }

        [DataMember]
        public bool IsActivo
        {
            get { return isActivo; }
            set { isActivo = value; }
        }

        [DataMember]
        public bool IsMultiple
        {
            get { return isMultiple; }
            set { isMultiple = value; }
        }

        [DataMember]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        [DataMember]
        public BusinessContainer<NodoInfoBCtl> Hijos
        {
            get { return hijos; }
            set { hijos = value; }
        }

        [DataMember]
        public bool Lectura
        {
            get { return lectura; }
            set
            {
                // Assigning the value already held does nothing, so re-setting a permission
                // neither marks a key change nor moves the object to Modified; the three setters
                // below work the same way.
                if (lectura != value)
                {
                    lectura = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Lectura");
                }
            }
        }
                
        [DataMember]
        public bool Insercion
        {
            get { return insercion; }
            set
            {
                if (insercion != value)
                {
                    insercion = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Insercion");
                }
            }
        }

        [DataMember]
        public bool Modificacion
        {
            get { return modificacion; }
            set
            {
                if (modificacion != value)
                {
                    modificacion = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Modificacion");
                }
            }
        }

        [DataMember]
        public bool Borrado
        {
            get { return borrado; }
            set
            {
                if (borrado != value)
                {
                    borrado = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Borrado");
                }
            }
        }

        [DataMember]
        public BusinessContainer<RolPermisoEspecial> PermisosEspeciales
        {
            get { return permisosEspeciales; }
            set { permisosEspeciales = value; }
        }

        /// <summary>
        /// New nodes start with all four permissions granted, empty texts, and empty child and
        /// special-permission containers, so none of these is null until a setter replaces it.
        /// </summary>
        public NodoInfoBCtl()
            : base()
        {
            nivel = 0;
            descripcion = string.Empty;
            tag = string.Empty;
            extra = string.Empty;
            isActivo = false;
            isDisponible = false;
            isMultiple = false;
            count = 0;
            hijos = new BusinessContainer<NodoInfoBCtl>();

            insercion = true;
            modificacion = true;
            borrado = true;
            lectura = true;
            permisosEspeciales = new BusinessContainer<RolPermisoEspecial>();
        }

        /// <summary>
        /// Throws InvalidCastException for any other BusinessObject type. Values go straight into
        /// the fields, so no setter runs and the persistence state is left alone; Hijos and
        /// PermisosEspeciales become new empty containers rather than the source's contents.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoInfoBCtl nodoInfo = (NodoInfoBCtl)objBO;
            nivel = nodoInfo.Nivel;
            descripcion = nodoInfo.Descripcion;
            tag = nodoInfo.Tag;
            extra = nodoInfo.Extra;
            isActivo = nodoInfo.IsActivo;
            isDisponible = nodoInfo.IsDisponible;
            isMultiple = nodoInfo.IsMultiple;
            count = nodoInfo.Count;
            hijos = new BusinessContainer<NodoInfoBCtl>();
            insercion = nodoInfo.Insercion;
            modificacion = nodoInfo.Modificacion;
            borrado = nodoInfo.Borrado;
            lectura = nodoInfo.Lectura;
            permisosEspeciales = new BusinessContainer<RolPermisoEspecial>();
        }

        /// <summary>
        /// Uses only the tag, so two nodes with the same tag count as duplicates in a
        /// BusinessContainer with checking on; a null tag makes this throw NullReferenceException.
        /// </summary>
        public override int GetHashCode()
        {
            return tag.GetHashCode();
        }

        /// <summary>
        /// Shows the description as the node's text.
        /// </summary>
        public override string ToString()
        {
            return descripcion;
        }
    }
}
