/*
 * Describes one numbered level (NroNivel) of a project code, with a digit count and a description.
 * The project code and level number form the key used by Equals and GetHashCode. Their setters set
 * IsKeyChanged as well as marking the object modified. Every property is a data member with an
 * English name and an explicit order, and the length limits are declared as validation attributes.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Name = "LevelProject", Namespace = "Core")]
    public class NivelObra : BusinessObject
    {
        private string codObra;
        private int nroNivel;
        private int nroDigitos;
        private string descripcion;

        public NivelObra()
        {
            codObra = string.Empty;
            nroNivel = 0;
            nroDigitos = 0;
            descripcion = string.Empty;
        }

        /// <summary>
        /// Stores the arguments as given. No validation runs here, so limits such as the
        /// 40-character description apply only when the attributes are checked.
        /// </summary>
        public NivelObra(string codObra, int nroNivel, int nroDigitos, string descripcion)
        {
            this.codObra = codObra;
            this.nroNivel = nroNivel;
            this.nroDigitos = nroDigitos;
            this.descripcion = descripcion;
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
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "LevelNum", Order = 20)]
        public int NroNivel
        {
            get
            {
                return nroNivel;
            }

            set
            {
                if (nroNivel != value)
                {
                    nroNivel = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "nroNivel");
                }
            }
        }

        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "Digits", Order = 30)]
        public int NroDigitos
        {
            get
            {
                return nroDigitos;
            }

            set
            {
                if (nroDigitos != value)
                {
                    nroDigitos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "nroDigitos");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember(Name = "Description", Order = 40)]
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

        public override bool Equals(object obj)
        {
            // Two levels are equal when project code and level number match; digit count and
            // description are ignored.
            return obj is NivelObra && this.codObra.Equals(((NivelObra)obj).CodObra) && this.nroNivel.Equals(((NivelObra)obj).NroNivel);
        }

        public override int GetHashCode()
        {
            // Adds codObra's hash to the hash of the level number as text; for example, level 2
            // adds the hash of "2".
            return this.codObra.GetHashCode() + this.nroNivel.ToString().GetHashCode();
        }

        /// <summary>
        /// Copies through the fields, so no modification or key change is recorded on this object.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NivelObra c = (NivelObra)objBO;
            this.codObra = c.CodObra;
            this.nroNivel = c.NroNivel;
            this.nroDigitos = c.NroDigitos;
            this.descripcion = c.Descripcion;
        }
    }
}
