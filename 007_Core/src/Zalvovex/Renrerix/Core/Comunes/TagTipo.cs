/*
 * Defines a tag type that belongs to an entity and is identified by the entity name plus a numeric
 * id; it also holds a display name, an editable flag and a container of TagTipoValor values. The
 * parameterized constructor forces id 1 of seven listed entity names to be named GLOBAL and
 * non-editable. Setters write only on real changes and call ChangePersistenceState, and Entidad
 * also sets IsKeyChanged. Equals and GetHashCode both use Entidad and IdTagTipo. Copy goes through
 * the setters, including Valores, whose setter has no tracking.
 */
using System;


namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class TagTipo: BusinessObject
    {
        // campos privados
        private string _entidad;
        private long _idtagtipo;
        private string _nombre;
        private bool _editable;
        private BusinessContainer<TagTipoValor> _valores;
        
        
        


        // constructores

        public TagTipo()
        {
            _entidad = string.Empty;
            _idtagtipo = 0;
            _nombre = string.Empty;
            // New tag types default to editable, and each one gets its own empty value container.
            _editable = true;
            _valores = new BusinessContainer<TagTipoValor>();
        }


        public TagTipo(string entidad, long idtagtipo, string nombre, bool editable)
        {
            _entidad = entidad;
            _idtagtipo = idtagtipo;
            _nombre = nombre;
            _editable = editable;

            // Exact, case-sensitive match on entidad; a null or unlisted entity falls through to
            // default and keeps the caller's name and flag.
            switch (entidad)
            {
                case "CRMACTIVITY":
                    // Every case applies the same rule: for example, ("PROJECT", 1, "Mine", true)
                    // ends with Nombre "GLOBAL" and Editable false, while ("PROJECT", 2, ...)
                    // keeps its arguments.
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                case "CRMACCOUNT":
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                case "CRMCONTACT":
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                case "CRMOPPORTUNITY":
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                case "ENTITYCLIENT":
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                case "ENTITYSUPPLIER":
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                case "PROJECT":
                    if (_idtagtipo == 1)
                    {
                        _nombre = "GLOBAL";
                        _editable = false;
                    }
                    break;
                default:
                    break;
                    }
            
            // The value container always starts empty, whatever the other arguments.
            _valores = new BusinessContainer<TagTipoValor>();
        }


        // campos

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 dígitos.")]
        [System.Runtime.Serialization.DataMember()]
        public string Entidad
        {
            get { return _entidad; }
            set
            {
                if (_entidad != value)
                {
                    _entidad = value;
                    // Entidad is half of the identity used by Equals, so changing it flags the
                    // key.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
                }
            }
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [System.Runtime.Serialization.DataMember()]
        public long IdTagTipo
        {
            get { return _idtagtipo; }
            set
            {
                if (_idtagtipo != value)
                {
                    _idtagtipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMember()]
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                if (_nombre != value)
                {
                    _nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public bool Editable
        {
            get { return _editable; }
            set
            {
                if (_editable != value)
                {
                    _editable = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Editable");
                }
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public BusinessContainer<TagTipoValor> Valores
        {
            get { return _valores; }
            // No change check and no ChangePersistenceState call, so replacing the container is
            // not reported as a modification.
            set { _valores = value; }
        }

        // Metodos

        public override bool Equals(object obj)
        {
            // Equal when both the entity name and the id match; Nombre, Editable and the values
            // are ignored.
            return (obj is TagTipo) &&
                (_entidad.Equals(((TagTipo)obj)._entidad) && _idtagtipo.Equals(((TagTipo)obj)._idtagtipo));
        }

        public override int GetHashCode()
        {
            // Hashes the concatenated text; for example, "PROJECT" and 1 give "PROJECT1". ("A",
            // 11) and ("A1", 1) both give "A11", which collides but stays consistent with Equals.
            return (_entidad + _idtagtipo).GetHashCode();
        }

        public TagTipo Clone()
        {
            return (TagTipo)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not a TagTipo.
            TagTipo c = (TagTipo)objBO;
            Entidad = c.Entidad;
            IdTagTipo = c.IdTagTipo;
            Nombre = c.Nombre;
            Editable = c.Editable;
            // Takes the source's Valores object as-is, without copying its items one by one and
            // without a tracking call.
            Valores = c.Valores;
        }
    }
}
