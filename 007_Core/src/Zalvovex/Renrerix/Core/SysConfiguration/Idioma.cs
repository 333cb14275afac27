/*
 * Holds a language's code, name and description, plus the date format and the decimal and
 * thousands separators used with it. Validation attributes on the properties set limits such as a
 * one-character maximum for each separator, and PuntoMillar carries a rule tied to PuntoDecimal
 * holding ','. Each setter reports a change through ChangePersistenceState only when the value
 * differs, and only Codigo also raises IsKeyChanged. Identity is the code alone, because Equals
 * and GetHashCode both use only codigo.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.SysConfiguration
{
    /// <summary>
    /// Entity Idioma.
    /// </summary>
    [DataContract]
    public class Idioma : BusinessObject
    {
        /// <summary>
        /// Key field, read directly by Equals and GetHashCode, so it must be non-null.
        /// </summary>
        private string codigo;
        private string nombre;
        private string descripcion;
        /// <summary>
        /// Kept as a plain string; this class neither parses nor applies it.
        /// </summary>
        private string formatoFecha;
        private string puntoDecimal;
        private string puntoMillar;

        #region Constructors

        /// <summary>
        /// Idioma constructor
        /// </summary>
        public Idioma()
        {
            this.codigo = string.Empty;
            this.nombre = string.Empty;
            this.descripcion = string.Empty;
            this.formatoFecha = string.Empty;
            this.puntoDecimal = string.Empty;
            this.puntoMillar = string.Empty;
        }

        /// <summary>
        /// Idioma constructor
        /// </summary>
        public Idioma(string codigo, string nombre, string descripcion, string formatoFecha, string puntoDecimal, string puntoMillar)
        {
            // Values are stored as given; the constructor does not apply the validation
            // attributes.
            this.codigo = codigo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.formatoFecha = formatoFecha;
            this.puntoDecimal = puntoDecimal;
            this.puntoMillar = puntoMillar;
        }

        #endregion

        #region Properties

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Codigo
        {
            get { return this.codigo; }
            set
            {
                if (this.codigo != value)
                {
                    this.codigo = value;
                    // Only the code is identity, so only its change is reported as a key change.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Nombre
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

        [EvilAttributes.ValidateMaxLength(120, "El largo no puede superar 120 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("Descripción no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion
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

        [EvilAttributes.ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("Formato Fecha no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FormatoFecha
        {
            get { return this.formatoFecha; }
            set
            {
                if (this.formatoFecha != value)
                {
                    this.formatoFecha = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FormatoFecha");
                }
            }
        }

        /// <summary>
        /// Both separators allow at most one character, such as '.' or ','.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("Punto Decimal no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PuntoDecimal
        {
            get { return this.puntoDecimal; }
            set
            {
                if (this.puntoDecimal != value)
                {
                    this.puntoDecimal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PuntoDecimal");
                }
            }
        }

        /// <summary>
        /// The ValidateRequiredIfEquals attribute ties this property to PuntoDecimal having the
        /// value ','.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("Punto Millar no puede quedar en blanco.")]
        [ValidateRequiredIfEquals("PuntoDecimal", ",", "Property1 is required if Property2 equals 'D'.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PuntoMillar
        {
            get { return this.puntoMillar; }
            set
            {
                if (this.puntoMillar != value)
                {
                    this.puntoMillar = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PuntoMillar");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Idioma Equals
        /// </summary>
        /// <param name="obj">An object to compare with this instance of Idioma.</param>
        /// <returns>
        /// Retruns true if the Idioma objects are the same instance or have
        /// the same key, otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Two languages with the same Codigo are equal, whatever their other fields hold.
            return obj is Idioma &&
                this.codigo.Equals(((Idioma)obj).Codigo);
        }

        /// <summary>
        /// Idioma GetHashCode
        /// </summary>
        /// <returns>
        /// A hash code for the current Idioma.
        /// </returns>
        public override int GetHashCode()
        {
            // Consistent with Equals, which also uses only codigo.
            return this.codigo.GetHashCode();
        }

        /// <summary>
        /// Makes a clone of this Idioma object.
        /// </summary>
        public Idioma Clone()
        {
            return (Idioma)this.GetClone();
        }

        /// <summary>
        /// Copy from another object.
        /// </summary>
        /// <param name="objBO">another object</param>
        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not an Idioma. Codigo is copied first, so
            // copying from a language with a different code raises IsKeyChanged.
            Idioma obj = (Idioma)objBO;

            this.Codigo = obj.Codigo;
            this.Nombre = obj.Nombre;
            this.Descripcion = obj.Descripcion;
            this.FormatoFecha = obj.FormatoFecha;
            this.PuntoDecimal = obj.PuntoDecimal;
            this.PuntoMillar = obj.PuntoMillar;
        }

        #endregion
    }
}
