/*
 * Records a phrase waiting to be translated into one language, identified by the pair of Frase and
 * CodigoIdioma. Both constructors assign through the setters, so construction itself runs the
 * change tracking. Changing either field raises IsKeyChanged because both form the key. Equals and
 * GetHashCode combine the two fields.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract]
    public class TraduccionPendiente : BusinessObject
    {
        private string frase; private string codigoIdioma;

        #region Constructors
        public TraduccionPendiente()
        {
            // Going through the setters with empty strings replaces the initial nulls, so the
            // setters record a change even on a brand-new object.
            Frase = string.Empty;  CodigoIdioma = string.Empty;
        }

        public TraduccionPendiente(string frase, string codigoIdioma)
        {
            Frase = frase;  CodigoIdioma = codigoIdioma;
        }
        #endregion Constructors
        #region Public Members: Getters & Setters

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Frase
        {
            get { return frase; }
            set
            {
                if (frase != value)
                {
                    frase = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Frase");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string CodigoIdioma
        {
            get { return codigoIdioma; }
            set
            {
                if (codigoIdioma != value)
                {
                    codigoIdioma = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoIdioma");
                }
            }
        }
        #endregion Public Members: Getters & Setters

        #region Public Members: Methods
        public override bool Equals(object obj)
        {
            if (obj is TraduccionPendiente)
            {
                TraduccionPendiente otra = obj as TraduccionPendiente;
                string frase = otra.Frase;
                string codigoIdioma = otra.CodigoIdioma;
                // Both fields of this object must be non-null before anything else is compared, so
                // an object with a null field never equals another, not even itself. The strings
                // are compared with == (ordinal, case-sensitive).
                return ((this.frase != null) && (this.codigoIdioma != null) && (this.frase == frase) && (this.codigoIdioma == codigoIdioma));
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Adds the hashes of the two key fields. Equal phrase and language give equal sums,
            // which keeps this consistent with Equals.
            return this.frase.GetHashCode() + this.codigoIdioma.GetHashCode();
        }

        public TraduccionPendiente Clone()
        {
            return (TraduccionPendiente)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException for another subtype. Each assignment marks the key as
        /// changed only when the value differs.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            TraduccionPendiente cast = (TraduccionPendiente)objBO;
            this.Frase = cast.Frase;
            this.CodigoIdioma = cast.CodigoIdioma;
        }
        #endregion Public Members: Methods
    }
}
