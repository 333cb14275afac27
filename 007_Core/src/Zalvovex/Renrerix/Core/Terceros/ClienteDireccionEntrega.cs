/*
 * Holds one delivery location of a client as a business object whose setters track changes and
 * whose data-contract members carry it across service boundaries. Codigo and CodDireccion together
 * form the identity: their setters raise IsKeyChanged, and Equals and GetHashCode compare only
 * these two. The other tracked setters report Modified to the base class only when the value
 * actually differs. CPostal, Poblacion, Provincia and Pais raise property-changed notifications
 * instead, and DescPoblacion and CodigoPostal do neither. Two computed read-only members combine
 * the country and province descriptions with their codes for display.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;
namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// The serializer writes this contract name and namespace on the wire, so renaming the class
    /// leaves the wire format as it is, but changing these values does not.
    /// </summary>
    [DataContract(Name = "ClientLocations", Namespace = "Core")]
    public class ClienteDireccionEntrega : BusinessObject
    {
        #region Variables de miembro
        private Int32 codigo;
        private string codDireccion;
        private string descripcion;
        private string direccion;
        /// <summary>
        /// Numeric postal code that is tracked and serialized, unlike the separate string field
        /// codigoPostal further down.
        /// </summary>
        private Int64 codPostal;
        /// <summary>
        /// Pairs of a code and its display text. The secondary code is a single space character
        /// rather than an empty string.
        /// </summary>
        public const string DELEGACION_PRINCIPAL = "D";
        public const string DELEGACION_PRINCIPAL_DESC = "Principal";
        public const string DELEGACION_SECUNDARIA = " ";
        public const string DELEGACION_SECUNDARIA_DESC = "Secundaria";

        // Campos de contacto postal
        private String cPostal;
        private String poblacion;
        private String provincia;
        private String pais;        
        #endregion

        #region Propiedades 

        /// <summary>
        /// First half of the identity used by Equals. On a real change the setter stores the value,
        /// flags IsKeyChanged and reports the property as Modified.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "clientId", Order = 10)] //Código
        public Int32 Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                // Skipping equal values keeps an untouched object from being reported as modified
                // when the same value is assigned again, for example by Copy.
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// Second identity field, serialized as locationId. Its setter follows the same pattern as
        /// Codigo, including raising IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio."),ValidateNotBlankString("El Código no puede quedar en blanco."), ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "locationId", Order = 20)] //Código 
        public string CodDireccion
        {
            get
            {
                return codDireccion;
            }
            set
            {
                if (codDireccion != value)
                {
                    codDireccion = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodDireccion");
                }
            }
        }

        /// <summary>
        /// Non-key field: a change reports Modified but leaves IsKeyChanged untouched.
        /// </summary>
        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember(Name = "description", Order = 30)] //Descripción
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

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "address", Order = 40)] //Dirección
        public string Direccion
        {
            get
            {
                return direccion;
            }
            set
            {
                if (direccion != value)
                {
                    direccion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
                }
            }
        }

        /// <summary>
        /// Código Postal
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "postalCodeId", Order = 50)] //Código
        public Int64 CodPostal
        {
            get
            {
                return codPostal;
            }
            set
            {
                if (codPostal != value)
                {
                    codPostal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostal");
                }
            }
        }

        /// <summary>
        /// Descripción de la Población
        /// </summary>
        string descPoblacion = string.Empty;

        /// <summary>
        /// Display-only text with no DataMember attribute, so DataContractSerializer leaves it out.
        /// A change does not alter the persistence state either.
        /// </summary>
        public string DescPoblacion
        {
            get
            {
                return descPoblacion;
            }
            set
            {
                if (descPoblacion != value)
                {
                    descPoblacion = value;
                }
            }
        }

        /// <summary>
        /// Código Postal
        /// </summary>
        string codigoPostal = string.Empty;

        /// <summary>
        /// String postal code kept apart from the numeric CodPostal. No code here keeps the two in
        /// step, and like DescPoblacion it is neither serialized nor tracked.
        /// </summary>
        public string CodigoPostal
        {
            get
            {
                return this.codigoPostal;
            }
            set
            {
                if (this.codigoPostal != value)
                {
                    this.codigoPostal = value;
                }
            }
        }

        #endregion                   

        #region Constructores

        /// <summary>
        /// Permite crear un objeto ClienteDireccionEntrega con todas sus propiedades con valores por defecto
        /// </summary>
        public ClienteDireccionEntrega()
            :
            base()
        {
            // Strings start empty rather than null, so on a freshly built object Equals and
            // GetHashCode can call methods on codDireccion.
            codigo = 0;
            codDireccion = string.Empty;
            descripcion = string.Empty;
            direccion = string.Empty;
            codPostal = 0;
        }

        /// <summary>
        /// Permite crear un objeto ClienteDireccionEntrega con sus valores por defecto y añadirle identificador unico de base de datos
        /// </summary>
        /// <param name="codigo"></param>
        /// <param name="codDireccion"></param>
        /// <param name="descripcion"></param>
        /// <param name="direccion"></param>
        /// <param name="codPostal"></param>
        public ClienteDireccionEntrega(Int32 codigo, string codDireccion, string descripcion, string direccion, Int64 codPostal)
            :
            this()
        {
            // Assigns the fields directly instead of going through the setters. A newly built
            // object therefore does not get IsKeyChanged set or a Modified state from these
            // values.
            this.codigo = codigo;
            this.codDireccion = codDireccion;
            this.descripcion = descripcion;
            this.direccion = direccion;
            this.codPostal = codPostal;
        }

        #endregion

        #region Métodos - Funciones

        /// <summary>
        /// ClienteDireccionEntrega.Equals(obj) - Permite comparar dos objetos ClienteDireccionEntrega y ver si son iguales
        /// </summary>
        /// <param name="obj">Objeto que se quiere comparar con la instancia ClienteDireccionEntrega</param>
        /// <returns>Devuelve True cuando son iguales y False cuando no lo son</returns>
        public override bool Equals(object obj)
        {
            // Two locations are equal when both Codigo and CodDireccion match, whatever their
            // descriptions or addresses. For example, (5, "A1") equals another (5, "A1") even if
            // Direccion differs. The CodDireccion comparison is ordinal and case-sensitive, so
            // "a1" does not match "A1".
            return ((obj is ClienteDireccionEntrega) && (this.codigo.Equals(((ClienteDireccionEntrega)obj).Codigo)) && (this.codDireccion.Equals(((ClienteDireccionEntrega)obj).CodDireccion)));
        }

        /// <summary>
        /// ClienteDireccionEntrega.GetHashCode() - Función que obtiene el codigo hash del ClienteDireccionEntrega
        /// </summary>
        /// <returns>Devuelve el codigo hash del ClienteDireccionEntrega</returns>
        public override int GetHashCode()
        {
            // Built from the same two fields as Equals, so equal objects hash alike. It adds the
            // hash of Codigo's decimal text to the hash of CodDireccion, and the sum wraps on
            // overflow in the default unchecked context.
            return (this.codigo.ToString().GetHashCode()) + (this.codDireccion.GetHashCode());
        }

        public ClienteDireccionEntrega Clone()
        {
            // The cast assumes GetClone returns an object of this runtime type; any other type
            // throws InvalidCastException.
            return (ClienteDireccionEntrega)this.GetClone();
        }

        /// <summary>
        /// Copiar las propiedades de un objeto ClienteDireccionEntrega a la instancia actual
        /// </summary>
        /// <param name="objBO"></param>
        public override void Copy(BusinessObject objBO)
        {
            // objBO must be a ClienteDireccionEntrega; any other type throws InvalidCastException
            // at this cast.
            ClienteDireccionEntrega _itemTemp = (ClienteDireccionEntrega)objBO;

            // Copying through the setters rather than the fields makes each differing value report
            // Modified, and a differing key sets IsKeyChanged. Only these five values are copied;
            // the contact and display properties keep their current values.
            this.Codigo = _itemTemp.Codigo;
            this.CodDireccion = _itemTemp.CodDireccion;
            this.Descripcion = _itemTemp.Descripcion;
            this.Direccion = _itemTemp.Direccion;
            this.CodPostal = _itemTemp.CodPostal;

        }

        public override bool IsValid()
        {
            // CleanExternalErrors is called before the base check, and the base result is returned
            // unchanged.
            CleanExternalErrors();

            return base.IsValid();
        }

        /// <summary>
        /// Codigo Postal del Contacto
        /// </summary>
        [DataMember(Name = "postalCode", Order = 60)]
        public String CPostal
        {
            get { return cPostal; }
            // Unlike the tracked properties, this setter raises a change notification on every
            // assignment, even for an equal value, and never touches the persistence state.
            set { cPostal = value; OnPropertyChanged("CPostal"); }
        }

        /// <summary>
        /// Poblacion del Contacto
        /// </summary>
        [DataMember(Name = "city", Order = 70)]
        public String Poblacion
        {
            get { return poblacion; }
            set { poblacion = value; OnPropertyChanged("Poblacion"); }
        }

        /// <summary>
        /// Código de la Provincia del Contacto
        /// </summary>
        [DataMember(Name = "stateCode", Order = 80)]
        public String ProvinciaCod { get; set; }

        [DataMember(Name = "stateDescription", Order = 90)]
        public String Provincia
        {
            get { return provincia; }
            set { provincia = value; OnPropertyChanged("Provincia"); }
        }

        /// <summary>
        /// Código del país del Contacto
        /// </summary>
        [DataMember(Name = "countryId", Order = 100)]
        public String PaisCod { get; set; }

        /// <summary>
        /// Pais que se muestra en la pantalla del Contacto
        /// </summary>
        [DataMember(Name = "countryDescription", Order = 110)]
        public String Pais
        {
            get { return pais; }
            set { pais = value; OnPropertyChanged("Pais"); }
        }

        /// <summary>
        /// Pais y código del pais que se mostrará en la pantalla del Contacto
        /// </summary>
        [DataMember(Name = "readonly_countryDescriptionAndId", Order = 120)]
        public String Pais_CodigoPais
        {
            // Builds "description [code]" from Pais and PaisCod. For example, Pais "Norte" with
            // PaisCod "N1" gives "Norte [N1]", PaisCod "  " gives just "Norte", and a null Pais
            // with "N1" gives " [N1]".
            get
            {
                string CodPaisAux = String.Empty;
                if (String.IsNullOrEmpty(PaisCod))
                    CodPaisAux = String.Empty;
                else
                    CodPaisAux = PaisCod.ToString();

                string DescPaisAux = String.Empty;
                if (String.IsNullOrEmpty(Pais))
                    DescPaisAux = String.Empty;
                else
                    DescPaisAux = Pais.ToString();

                string PaisAuxiliar = DescPaisAux + " [" + CodPaisAux + "]";
                // Only the trimmed code decides whether the brackets appear, but the untrimmed
                // code is what goes inside them, so "N1 " gives "Norte [N1 ]".
                if (CodPaisAux.Trim() != String.Empty)
                    PaisAuxiliar = DescPaisAux + " [" + CodPaisAux + "]";
                else
                    PaisAuxiliar = DescPaisAux;

                return PaisAuxiliar;
            }
            // The setter discards any value, so an incoming readonly_ member has no effect and the
            // getter always recomputes the text. DataContractSerializer needs a setter on
            // data-member properties.
            set
            {
            }
        }

        /// <summary>
        /// Provincia y código de provincia que se mostrará en la pantalla del Contacto
        /// </summary>
        [DataMember(Name = "readonly_stateDescriptionAndCode", Order = 130)]
        public String Provincia_CodigoProvincia
        {
            // Same rule as Pais_CodigoPais, using Provincia and ProvinciaCod: Provincia "Sur" with
            // code "S" gives "Sur [S]", and a blank or whitespace code gives just "Sur".
            get
            {
                String CodProvAux = "";
                if (String.IsNullOrEmpty(ProvinciaCod))
                    CodProvAux = "";
                else
                    CodProvAux = ProvinciaCod.ToString();

                String DescProvAux = "";
                if (String.IsNullOrEmpty(Provincia))
                    DescProvAux = "";
                else
                    DescProvAux = Provincia.ToString();

                String ProvinciaAux;
                if (CodProvAux.Trim() != "")
                    ProvinciaAux = DescProvAux + " [" + CodProvAux + "]";
                else
                    ProvinciaAux = DescProvAux;

                return ProvinciaAux;
            }
            // Ignores assigned values for the same reason as the Pais_CodigoPais setter.
            set
            {
            }
        }
        #endregion

    }
}
