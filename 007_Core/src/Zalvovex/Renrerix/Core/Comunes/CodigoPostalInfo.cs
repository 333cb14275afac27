/*
 * Carries one entry of postal code, town, province or country data for lookup and display, and
 * Tipo says which of these the entry stands for. ToString uses Tipo to pick the single field to
 * show. The NomCod properties build name-plus-code labels that fall back to the name alone, or to
 * empty, when data is blank. Every property is a plain get/set with no persistence tracking, Copy
 * writes each field directly, and Equals compares only the postal code id.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract(Name = "PostalCodeInfo", Namespace = "Core")]
    public class CodigoPostalInfo : BusinessObject
    {
        #region Variables

        /* Constantes de tipo */
        public const string TIPO_CPOSTAL = "CodigoPostal";
        /// <summary>
        /// Together with TIPO_CPOSTAL above, these are the Tipo values ToString recognises. The
        /// switch compares them exactly, so other text, including different casing, yields an empty
        /// string.
        /// </summary>
        public const string TIPO_POBLACION = "Poblacion";
        public const string TIPO_PROVINCIA = "Provincia";
        public const string TIPO_PAIS = "Pais";

        /* Campos del modelo */
        private string tipo;
        private long codigoPostalId;
        private string codigoPostal;
        private string poblacion;
        private long codProvinciaId;
        private string codProvincia;
        private string nomProvincia;
        private string codPais;
        private string nomPais;
        private bool isNew;
        private string direccion;
        #endregion      

        #region Constructors

        /// <summary>
        /// Ids start at -1 and strings at empty, so both NomCod labels and ToString return empty
        /// until fields are filled in.
        /// </summary>
        public CodigoPostalInfo() 
        {
            tipo = string.Empty;
            codigoPostalId = -1;
            codigoPostal = string.Empty;
            poblacion = string.Empty;
            codProvinciaId = -1;
            codProvincia = string.Empty;
            nomProvincia = string.Empty;
            codPais = string.Empty;
            nomPais = string.Empty;
            isNew = false;
            direccion = string.Empty;
        }

        #endregion

        #region Public Properties

        [DataMember(Name = "Type", Order = 10)]
        public string Tipo
        {
            get { return tipo; }
            set { tipo = value; }
        }

        [DataMember(Name = "PostalCodeId", Order = 20)]
        public long CodigoPostalId
        {
            get { return codigoPostalId; }
            set { codigoPostalId = value; }
        }

        [DataMember(Name = "PostalCode", Order = 30)]
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set { codigoPostal = value;  }
        }

        [DataMember(Name = "City", Order = 40)]
        public string Poblacion
        {
            get { return poblacion; }
            set { poblacion = value;  }
        }

        [DataMember(Name = "StateId", Order = 50)]
        public long CodProvinciaId
        {
            get { return codProvinciaId; }
            set { codProvinciaId = value; }
        }

        [DataMember(Name = "StateCode", Order = 60)]
        public string CodProvincia
        {
            get { return codProvincia; }
            set { codProvincia = value; }
        }

        [DataMember(Name = "StateName", Order = 70)]
        public string NomProvincia
        {
            get { return nomProvincia; }
            set { nomProvincia = value; }
        }

        [DataMember(Name = "StateDescription", Order = 75)]
        public string NomCodProvincia
        {
            /* Nomenclatura de provincia + cod_ext */
            get
            {
                // A value counts as blank when null, empty or made only of spaces (other
                // whitespace is not stripped). Name and code both present give "Name [Code]"; a
                // name alone gives the name; a code without a name gives empty. For example,
                // "Norte" with code " " returns "Norte".
                if (!String.IsNullOrEmpty(nomProvincia) && !nomProvincia.Replace(" ", "").Equals(string.Empty)
                && !String.IsNullOrEmpty(codProvincia) && !codProvincia.Replace(" ", "").Equals(string.Empty))
                {
                    return nomProvincia + " [" + codProvincia + "]";
                }
                else if (!String.IsNullOrEmpty(nomProvincia) && !nomProvincia.Replace(" ", "").Equals(string.Empty))
                {
                    return nomProvincia;
                }
                else return string.Empty;                 
            }
            // Ignores incoming values, so a deserialized StateDescription is dropped and the label
            // is always recomputed from name and code.
            set { }
        }

        [DataMember(Name = "CountryCode", Order = 80)]
        public string CodPais
        {
            get { return codPais; }
            set { codPais = value; }
        }

        [DataMember(Name = "CountryName", Order = 90)]
        public string NomPais
        {
            get { return nomPais; }
            set { nomPais = value; }
        }

        [DataMember(Name = "CountryDescription", Order = 95)]
        public string NomCodPais
        {
            /* Nomenclatura de país + cod_ext */
            get
            {
                // Same three-way rule as the province label, applied to the country name and code.
                if (!String.IsNullOrEmpty(nomPais) && !nomPais.Replace(" ", "").Equals(string.Empty)
                && !String.IsNullOrEmpty(codPais) && !codPais.Replace(" ", "").Equals(string.Empty))
                {
                    return nomPais + " [" + codPais + "]";
                }
                else if (!String.IsNullOrEmpty(nomPais) && !nomPais.Replace(" ", "").Equals(string.Empty))
                {
                    return nomPais;
                }
                else return string.Empty;
            }
            set { }
        }

        [DataMember(Name = "IsNew", Order = 100)]
        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }

        /// <summary>
        /// It has no DataMember attribute, so data-contract serialization leaves it out, though
        /// Copy still transfers it.
        /// </summary>
        public string Direccion
        {
            get { return direccion; }
            set{direccion=value;}
        }

        #endregion
        
        #region Public Methods

        public override bool Equals(object obj)
        {
            // Two entries are equal when their postal code ids match, regardless of type, names or
            // codes.
            return obj is CodigoPostalInfo && codigoPostalId.Equals(((CodigoPostalInfo)obj).CodigoPostalId);
        }

        public override int GetHashCode()
        {
            // Sums four hashes, so codigoPostal and codPais must be non-null or this throws
            // NullReferenceException. The sum wraps on overflow in C#'s default unchecked context.
            return codigoPostalId.ToString().GetHashCode()
                 + codigoPostal.GetHashCode()
                 + codProvinciaId.ToString().GetHashCode()
                 + codPais.GetHashCode();
        }

        public CodigoPostalInfo Clone()
        {
            return (CodigoPostalInfo)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type; all eleven
            // fields are then assigned without change tracking.
            CodigoPostalInfo aux = (CodigoPostalInfo)objBO;
            tipo = aux.Tipo;
            codigoPostalId = aux.CodigoPostalId;
            codigoPostal = aux.CodigoPostal;
            poblacion = aux.Poblacion;
            codProvinciaId = aux.CodProvinciaId;
            codProvincia = aux.CodProvincia;
            nomProvincia = aux.NomProvincia;
            codPais = aux.CodPais;
            nomPais = aux.NomPais;
            isNew = aux.IsNew;
            direccion = aux.Direccion;
        }

        /// <summary>
        /// Province and country entries show the composite labels rather than raw names. For
        /// example, Tipo "Provincia" with name "Norte" and code "N1" returns "Norte [N1]", and an
        /// unknown Tipo returns empty.
        /// </summary>
        public override string ToString()
        {
            string campo = string.Empty;
            switch (tipo)
            {
                case TIPO_CPOSTAL:
                    campo = codigoPostal;
                    break;
                case TIPO_POBLACION:
                    campo = poblacion;
                    break;
                case TIPO_PROVINCIA:
                    campo = NomCodProvincia;
                    break;
                case TIPO_PAIS:
                    campo = NomCodPais;
                    break;
            }
            return campo;
        }

        #endregion
    }
}
