/*
 * Stores an exchange rate between an origin currency (CodMonedaO) and a destination currency
 * (CodMonedaD) for one quotation date. Its identity is the two codes plus the date part of
 * FechaCotizacion. Valor holds the rate and Signo says how to read it: "*" means one origin unit
 * equals Valor destination units, and "/" is the inverse. The computed properties Conversion and
 * TipoConversion use Signo and Valor to return a multiplier and a readable rule. The description,
 * symbol and unit properties add display data alongside the key. Every setter records a change
 * only when the value differs.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract]
    public class TipoCambio : BusinessObject
    {
        private string codMonedaO; private string codMonedaD; private DateTime fechaCotizacion; private decimal valor; private string signo; 
        private string descripcionMonedaO=string.Empty; private string descripcionMonedaD=string.Empty; private string simboloO=string.Empty; private string simboloD=string.Empty; private int unidadesO; private int unidadesD;

        #region Constructors

        /// <summary>
        /// The default is today's date with sign "/", so Conversion returns the inverse of Valor
        /// until Signo is changed.
        /// </summary>
        public TipoCambio()
        {
            codMonedaO="";
            codMonedaD="";
            fechaCotizacion=DateTime.Today; 
            valor = 0;
            signo="/";
        }

        /// <summary>
        /// Only the five stored fields are set here. The description and symbol fields keep their
        /// empty-string initializers and the unit counts stay 0.
        /// </summary>
        public TipoCambio(string codMonedaO, string codMonedaD, DateTime fechaCotizacion, decimal valor, string signo)
        {
            this.codMonedaO = codMonedaO; 
            this.codMonedaD = codMonedaD; 
            this.fechaCotizacion = fechaCotizacion;
            this.valor = valor; 
            this.signo = signo; 
        }
        #endregion Constructors

        #region Public Members: Getters & Setters

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string CodMonedaO
        {
            get { return codMonedaO; }
            set
            {
                if (codMonedaO != value)
                {
                    codMonedaO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodMonedaO");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string CodMonedaD
        {
            get { return codMonedaD; }
            set
            {
                if (codMonedaD != value)
                {
                    codMonedaD = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodMonedaD");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateDateTimeNullValue("FechaCotizacion", "Debe ingresar una fecha de cotización válida")]
        [DataMember]
        public DateTime FechaCotizacion
        {
            get { return fechaCotizacion; }
            set
            {
                // Only the date part is compared, so setting 15:00 on the quotation day when 10:00
                // is stored changes nothing, and the earlier time is kept.
                if (fechaCotizacion.Date != value.Date)
                {
                    fechaCotizacion = value;
                    // The date is part of the key used by Equals, so changing it flags the key as
                    // changed.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCotizacion");
                }
            }
        }

        [DataMember]
        public string FechaCotizacionToString
        {
            get
            {
                // A date equal to DateUtil.MinValue is shown as an empty string; any other date
                // uses the current culture's short date format.
                if (fechaCotizacion.Equals(DateUtil.MinValue))
                {
                    return "";
                }
                else
                {
                    return fechaCotizacion.ToShortDateString();
                }
            }
            // The setter discards its value because the text is always derived from
            // FechaCotizacion.
            set { }
        }

        [ValidatePositiveNumber(true, "El Valor de Cotización no pueden ser negativo")]
        [ValidateMaxValue(9999999999d, "El Valor de Cotización está fuera del rango permitido")]
        [DataMember]
        public decimal Valor
        {
            get { return valor; }
            set
            {
                if (valor != value)
                {
                    valor = value; 
                    // An object still in the Dummy state becomes New when its first rate is
                    // entered, and in any other state it becomes Modified.
                    if (this.PersistenceState == PersistenceStateEnum.Dummy)
                        ChangePersistenceState(PersistenceStateEnum.New, "Valor");
                    else
                        ChangePersistenceState(PersistenceStateEnum.Modified, "Valor");

                    // Conversion is derived from Valor, so bound views are told to refresh it.
                    OnPropertyChanged("Conversion");
                }
            }
        }                 

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [ValidateNotBlankString("Signo no puede quedar en blanco.")]
        [DataMember]
        public string Signo
        {
            get { return signo; }
            set
            {
                if (signo != value)
                {
                    signo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Signo");
                }
            }
        }

        #endregion Public Members: Getters & Setters

       #region Public Members: Methods
        /// <summary>
        /// Compares the two currency codes and only the date part of the quotation, matching the
        /// key fields and the date-only comparison in the FechaCotizacion setter.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TipoCambio)) return false;

            return (this.codMonedaO.Equals(((TipoCambio)obj).CodMonedaO) && this.codMonedaD.Equals(((TipoCambio)obj).CodMonedaD) && this.fechaCotizacion.Date.Equals(((TipoCambio)obj).FechaCotizacion.Date));
        }

        public override int GetHashCode()
        {
            // Sums the hashes of the two codes and of the date-only text. Objects that Equals
            // treats as equal share codes and date, so they get the same hash.
            return this.codMonedaO.GetHashCode() + this.codMonedaD.GetHashCode() + this.fechaCotizacion.Date.ToString().GetHashCode();
        }

        public TipoCambio Clone()
        {
            return (TipoCambio)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            TipoCambio cast = (TipoCambio)objBO;
            this.CodMonedaO = cast.CodMonedaO;
            this.CodMonedaD = cast.CodMonedaD;
            // Copies the date with its time dropped, so the target holds midnight of the source's
            // quotation day.
            this.FechaCotizacion = cast.FechaCotizacion.Date;
            // Going through the Valor setter means a Dummy target becomes New here, just as when a
            // user enters a rate.
            this.Valor = cast.Valor;
            this.Signo = cast.Signo;
        }
        #endregion Public Members: Methods

       #region [Propiedades que no pertenecen a la tabla]
       /// <summary>
        /// Descripcion de la Moneda Origen
       /// </summary>
        [DataMember]
        public string DescripcionMonedaO
       {
           // These display fields sit outside the key. Changing them still marks the object
           // Modified, but it never raises IsKeyChanged.
           get { return this.descripcionMonedaO; }
           set
           {
               if (descripcionMonedaO != value)
               {
                   descripcionMonedaO = value;
                   ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionMonedaO");
               }
           }
       }
       /// <summary>
       /// Descripcion de la Moneda Destino
       /// </summary>
        [DataMember]
        public string DescripcionMonedaD
       {
           get { return this.descripcionMonedaD; }
           set
           {
               if (descripcionMonedaD != value)
               {
                   descripcionMonedaD = value;
                   ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionMonedaD");
               }
           }
       }
       /// <summary>
       /// Simbolo de la Moneda Origen
       /// </summary>
        [DataMember]
        public string SimboloO
       {
           get { return this.simboloO; }
           set
           {
               if (simboloO != value)
               {
                   simboloO = value;
                   ChangePersistenceState(PersistenceStateEnum.Modified, "SimboloO");
               }
           }
       }
       /// <summary>
       /// Simbolo de la Moneda Destino
       /// </summary>
        [DataMember]
        public string SimboloD
       {
           get { return this.simboloD; }
           set
           {
               if (simboloD != value)
               {
                   simboloD = value;
                   ChangePersistenceState(PersistenceStateEnum.Modified, "SimboloD");
               }
           }
       }
       /// <summary>
       /// Unidades de la Moneda Origen
       /// </summary>
        [DataMember]
        public int UnidadesO
       {
           get { return this.unidadesO; }
           set
           {
               if (unidadesO != value)
               {
                   unidadesO = value;
                   ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesO");
               }
           }
       }
       /// <summary>
       /// Unidades de la Moneda Destino
       /// </summary>
        [DataMember]
        public int UnidadesD
       {
           get { return this.unidadesD; }
           set
           {
               if (unidadesD != value)
               {
                   unidadesD = value;
                   ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesD");
               }
           }
       }
       #endregion [Propiedades que no pertenecen a la tabla]

       #region [Propiedades calculadas]
        /// <summary>
        /// With Signo "*" this reads "1 &lt;origin&gt; [&lt;code&gt;] = x &lt;destination&gt;
        /// [&lt;code&gt;]"; with "/" the two sides swap. Any other sign gives an empty string.
        /// </summary>
        public string TipoConversion
        {
            get
            {
                string tipoReturn = string.Empty;
                if (this.Signo == "*")                                 
                    tipoReturn = "1 " + this.DescripcionMonedaO + " [" + this.CodMonedaO + "] = x " + this.DescripcionMonedaD + " [" + this.CodMonedaD +"]";  
                else if (this.Signo == "/")                    
                    tipoReturn = "1 " + this.DescripcionMonedaD + " [" + this.CodMonedaD + "] = x " + this.DescripcionMonedaO + " [" + this.CodMonedaO + "]";  
                
                return tipoReturn;
            }
        }
        /// <summary>
        /// Returns the multiplier from origin to destination. With "*" it is Valor itself. With "/"
        /// and Valor 4 it is 1/4 = 0.25. With "/" and Valor 0, or any other sign, it stays 0, which
        /// also avoids dividing by zero.
        /// </summary>
        public decimal Conversion
        {
            get
            {
                decimal _retorno;
                _retorno = 0;
                if (this.Signo == "*")
                    _retorno = this.Valor;
                else if (this.Signo == "/")
                    if (this.Valor > 0)
                        _retorno = 1 / this.Valor;
                  
                return _retorno;
            }
        }
        [DataMember]
        public string DesCodigoMonedaO
        {
            // Joins the description and the code, e.g. description "Euro" and code "EUR" give
            // "Euro [EUR]". The setter ignores its value.
            get { return this.descripcionMonedaO + " [" + this.CodMonedaO + "]"; }
            set
            {
            }
        }
        [DataMember]
        public string DesCodigoMonedaD
        {
            get { return this.descripcionMonedaD + " [" + this.CodMonedaD + "]"; }
            set
            {
            }
        }
       #endregion
    }
}
