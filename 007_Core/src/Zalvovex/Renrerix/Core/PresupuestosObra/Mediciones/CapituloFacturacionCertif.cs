/*
 * Holds one node of a tree of billing chapters: code and parent code, node type, description,
 * three amounts (origin, previous and current), a percentage, a level, numeric node ids, and
 * children in the Hijos container beside the HasHijos and Loaded flags. Each property setter
 * compares the new value with the stored one. Only when the value differs does it store it and
 * call ChangePersistenceState with Modified and the property name, so assigning an equal value
 * leaves the object's state untouched. The constructors and Copy write the backing fields
 * directly, so they never mark the object modified.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CapituloFacturacionCertif : BusinessObject
    {
        private string codigo;
        private string codigoPadre;
        private string tipoNodo;
        private string descripcion;
        private decimal importeOrigen;
        private decimal importeAnterior;
        private decimal importeActual;
        private int nivel;
        private int idNodo;
        private int idNodoPadre;
        private decimal porcentaje;
        /// <summary>
        /// Changed only through the Loaded property; nothing in this class reads it, and the class
        /// never derives it from Hijos.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Child nodes. Both constructors create an empty container, so Hijos is non-null until a
        /// caller assigns null.
        /// </summary>
        private BusinessContainer<CapituloFacturacionCertif> hijos;
        private bool hasHijos;

        [DataMember]
        public string Codigo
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
                    // Of all the properties, only Codigo also sets IsKeyChanged.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [DataMember]
        public string CodigoPadre
        {
            get
            {
                return codigoPadre;
            }
            set
            {
                if (codigoPadre != value)
                {
                    codigoPadre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoPadre");
                }
            }
        }

        [DataMember]
        public string TipoNodo
        {
            get
            {
                return tipoNodo;
            }
            set
            {
                if (tipoNodo != value)
                {
                    tipoNodo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoNodo");
                }
            }
        }

        [DataMember]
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

        [DataMember]
        public decimal ImporteOrigen
        {
            get
            {
                return importeOrigen;
            }
            set
            {
                if (importeOrigen != value)
                {
                    importeOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteOrigen");
                }
            }
        }

        [DataMember]
        public decimal ImporteAnterior
        {
            get
            {
                return importeAnterior;
            }
            set
            {
                if (importeAnterior != value)
                {
                    importeAnterior = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteAnterior");
                }
            }
        }

        [DataMember]
        public decimal ImporteActual
        {
            get
            {
                return importeActual;
            }
            set
            {
                if (importeActual != value)
                {
                    importeActual = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteActual");
                }
            }
        }

        [DataMember]
        public decimal Porcentaje
        {
            get
            {
                return porcentaje;
            }
            set
            {
                if (porcentaje != value)
                {
                    porcentaje = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Porcentaje");
                }
            }
        }

        [DataMember]
        public bool HasHijos
        {
            get
            {
                return hasHijos;
            }
            set
            {
                if (hasHijos != value)
                {
                    hasHijos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HasHijos");
                }
            }
        }

        [DataMember]
        public bool Loaded
        {
            get
            {
                return loaded;
            }
            set
            {
                if (loaded != value)
                {
                    loaded = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Loaded");
                }
            }
        }

        [DataMember]
        public int Nivel
        {
            get
            {
                return nivel;
            }
            set
            {
                if (nivel != value)
                {
                    nivel = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nivel");
                }
            }
        }

        [DataMember]
        public int IdNodo
        {
            get
            {
                return idNodo;
            }
            set
            {
                if (idNodo != value)
                {
                    idNodo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdNodo");
                }
            }
        }

        [DataMember]
        public int IdNodoPadre
        {
            get
            {
                return idNodoPadre;
            }
            set
            {
                if (idNodoPadre != value)
                {
                    idNodoPadre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdNodoPadre");
                }
            }
        }

        [DataMember]
        public BusinessContainer<CapituloFacturacionCertif> Hijos
        {
            get
            {
                return hijos;
            }
            set
            {
                // This compares container references, so adding or removing children inside the
                // current container never marks the node modified; only assigning a different
                // container does.
                if (hijos != value)
                {
                    hijos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Hijos");
                }
            }
        }

        /// <summary>
        /// Builds a level-0 node with empty strings, zero amounts and ids, an empty child
        /// container, and both flags false.
        /// </summary>
        public CapituloFacturacionCertif()
        {
            codigo = string.Empty;
            codigoPadre = string.Empty;
            tipoNodo = string.Empty;
            descripcion = string.Empty;
            importeOrigen = 0;
            importeAnterior = 0;
            importeActual = 0;
            nivel = 0;
            idNodo = 0;
            idNodoPadre = 0;
            // nivel was set to 0 just above, so this branch gives every default instance a
            // Porcentaje of 100.
            if (nivel == 0)
            {
                porcentaje = 100;
            }
            else 
            {
                porcentaje = 0;
            }
            hijos = new BusinessContainer<CapituloFacturacionCertif>();
            hasHijos = false;
            loaded = false;
        }

        /// <summary>
        /// Stores every scalar argument as given, with porcent becoming Porcentaje. It still starts
        /// with an empty child container and with HasHijos and Loaded false, whatever the caller
        /// passes.
        /// </summary>
        public CapituloFacturacionCertif(string codigo, string codigoPadre, string tipoNodo, string descripcion,  decimal importeOrigen, decimal importeAnterior, decimal importeActual, int nivel, int idNodo, int idNodoPadre, decimal porcent)
        {
            this.codigo = codigo;
            this.codigoPadre = codigoPadre;
            this.tipoNodo = tipoNodo;
            this.descripcion = descripcion;
            this.importeOrigen = importeOrigen;
            this.importeAnterior = importeAnterior;
            this.importeActual = importeActual;
            this.nivel = nivel;
            this.idNodo = idNodo;
            this.idNodoPadre = idNodoPadre;
            this.porcentaje = porcent;
            hijos = new BusinessContainer<CapituloFacturacionCertif>();
            hasHijos = false;
            loaded = false;
        }

        /// <summary>
        /// Two nodes are equal when their IdNodo values match; codes, amounts and children play no
        /// part. Any other type, and null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CapituloFacturacionCertif)
            {
                return IdNodo.Equals(((CapituloFacturacionCertif)obj).IdNodo);
            }
            return false;
        }

        /// <summary>
        /// Sums the hash codes of Codigo and CodigoPadre, so it throws NullReferenceException if
        /// either is null. The default constructor sets both to empty strings.
        /// </summary>
        public override int GetHashCode()
        {
            return Codigo.GetHashCode() + CodigoPadre.GetHashCode();
        }

        public CapituloFacturacionCertif Clone()
        {
            return (CapituloFacturacionCertif)GetClone();
        }

        /// <summary>
        /// The cast throws InvalidCastException if objBO is another BusinessObject type. Only the
        /// scalar fields are copied: this node's Hijos, HasHijos and Loaded keep their values.
        /// Because fields are written directly, no persistence state change is raised.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            CapituloFacturacionCertif c = (CapituloFacturacionCertif)objBO;
            this.codigo = c.codigo;
            this.codigoPadre = c.codigoPadre;
            this.tipoNodo = c.tipoNodo;
            this.descripcion = c.descripcion;
            this.importeOrigen = c.importeOrigen;
            this.importeAnterior = c.importeAnterior;
            this.importeActual = c.importeActual;
            this.nivel = c.nivel;
            this.idNodo = c.idNodo;
            this.idNodoPadre = c.idNodoPadre;
            this.porcentaje = c.porcentaje;
        }
    }
}
