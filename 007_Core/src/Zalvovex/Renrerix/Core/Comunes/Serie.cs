/*
 * Models a per-company invoice series, serialized as InvoiceSerie in namespace Core. Company code
 * and series code form the identity, and the record also holds an invoice counter, five more
 * string codes and a one-letter series type. Setters write only on a real change and call
 * ChangePersistenceState; CodEmpresa and SerieLibre also set IsKeyChanged. Only the four members
 * with DataMember attributes are part of the contract. Equals compares the key pair, while
 * Identicals compares every stored field.
 */
using System;


namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract(Name = "InvoiceSerie", Namespace = "Core")]
    public class Serie: BusinessObject
    {
        // campos privados
        private string _codigoEmpresa;
        private string _serieLibre;
        /// <summary>
        /// Counter of invoices; the constructor fills it from its contadorLibre parameter.
        /// </summary>
        private long _cantFacturas;  
        private string _promocion;  
        private string _presupuesto;  
        private string _partida;  
        private string _subpartida;  
        private string _cuentaVentas;  
        private string _tipoSerie;

        /// <summary>
        /// Three characters, within the four-character limit on SerieLibre.
        /// </summary>
        public const string SERIE_LIBRE_INICIAL = "001";

        /// <summary>
        /// Values stored in TipoSerie; TipoSerieString maps them to the descriptions below.
        /// </summary>
        public const string TIPO_SERIE_INGRESO = "I";
        public const string TIPO_SERIE_INGRESO_DESC = "Ingreso";
        public const string TIPO_SERIE_NOINGRESO = "N";
        public const string TIPO_SERIE_NOINGRESO_DESC = "No Ingreso";

        // calculados
        private String _NombreCompuesto = String.Empty;

        // constructores

        public Serie()
        {
            _codigoEmpresa = string.Empty;
            _serieLibre = string.Empty;
            _cantFacturas = 0;
            _promocion = string.Empty;
            _presupuesto = string.Empty;
            _partida = string.Empty;
            _subpartida = string.Empty;
            _cuentaVentas = string.Empty;
            _tipoSerie = string.Empty;
        }

        /// <summary>
        /// Writes fields directly, so creating a series this way sets no key-change flag and
        /// reports no modification.
        /// </summary>
        public Serie(string codEmpresa, string serieLibre, long contadorLibre, string promocion, string presupuesto,
                     string partida, string subpartida, string cuentaVentas, string tipoSerie)
        {
            _codigoEmpresa = codEmpresa;
            _serieLibre = serieLibre;
            _cantFacturas = contadorLibre;
            _promocion = promocion;
            _presupuesto = presupuesto;
            _partida = partida;
            _subpartida = subpartida;
            _cuentaVentas = cuentaVentas;
            _tipoSerie = tipoSerie;
        }

        // Campos
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember(Name = "CompanyCode", Order = 0)]
        public string CodEmpresa
        {
            get { return _codigoEmpresa; }
            set
            {
                if (_codigoEmpresa != value)
                {
                    _codigoEmpresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember(Name = "InvoiceSeriesCode", Order = 1)]
        public string SerieLibre
        {
            get { return _serieLibre; }
            set
            {
                if (_serieLibre != value)
                {
                    _serieLibre = value;
                    // SerieLibre is the second half of the identity pair, so a change here flags
                    // the key.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SerieLibre");
                }
            }
        }


        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "Counter", Order = 2)]
        public long CantFacturas
        {
            get { return _cantFacturas; }
            set
            {
                // Compared as long, so assigning the same counter value reports nothing.
                if (_cantFacturas != value)
                {
                    _cantFacturas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CantFacturas");
                }
            }
        }

        /// <summary>
        /// Promocion and the four codes after it have no DataMember attribute, so the data contract
        /// leaves them out even though their setters track changes.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string Promocion
        {
            get { return _promocion; }
            set
            {
                if (_promocion != value)
                {
                    _promocion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Promocion");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Presupuesto
        {
            get { return _presupuesto; }
            set
            {
                if (_presupuesto != value)
                {
                    _presupuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Partida
        {
            get { return _partida; }
            set
            {
                if (_partida != value)
                {
                    _partida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string Subpartida
        {
            get { return _subpartida; }
            set
            {
                if (_subpartida != value)
                {
                    _subpartida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Subpartida");
                }
            }
        }


        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CuentaVentas
        {
            get { return _cuentaVentas; }
            set
            {
                if (_cuentaVentas != value)
                {
                    _cuentaVentas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaVentas");
                }
            }
        }
        /// <summary>
        /// Has no DataMember attribute, so it is computed only locally and never serialized.
        /// </summary>
        public string TipoSerieString
        {

            get 
            { 
                // "I" maps to Ingreso; any other value, including "N" or lower-case "i", maps to
                // No Ingreso.
                if (_tipoSerie.Equals(TIPO_SERIE_INGRESO))
                {
                    return Serie.TIPO_SERIE_INGRESO_DESC;
                }
                else
                {
                    return Serie.TIPO_SERIE_NOINGRESO_DESC;
                }
            }
            // Assignments are ignored; the text always comes from TipoSerie.
            set { }
        }

        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "SerieType", Order = 3)]
        public string TipoSerie
        {
            get { return _tipoSerie; }
            set
            {
                if (_tipoSerie != value)
                {                   
                    _tipoSerie = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoSerie");
                }
            }
        }

        public string NombreCompuesto
        {
            get
            {
                // Returns SerieLibre on each read and overwrites whatever the setter stored, so
                // assigning NombreCompuesto has no visible effect.
                _NombreCompuesto = SerieLibre;
                return _NombreCompuesto;
            }
            set
            {
                _NombreCompuesto = value;
            }
        }

        public override bool Equals(object obj)
        {
            // Equality uses the key pair only; two series with company "E1" and code "A" are equal
            // even when their counters differ. Identicals is the method that also compares the
            // other fields.
            return (obj is Serie) && (_codigoEmpresa.Equals(((Serie)obj)._codigoEmpresa) && _serieLibre.Equals(((Serie)obj)._serieLibre));
        }

        public override int GetHashCode()
        {
            // Sums the two hashes, which stays consistent with Equals. The int addition wraps on
            // overflow in the default unchecked context, and swapped values such as ("A","B") and
            // ("B","A") hash alike.
            return _codigoEmpresa.GetHashCode() + _serieLibre.GetHashCode();
        }

        public Serie Clone()
        {
            return (Serie)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not a Serie.
            Serie c = (Serie)objBO;
            // Each value goes through its setter, so only differing fields are written and
            // reported, and a new company or series code flags a key change.
            CodEmpresa = c.CodEmpresa;
            SerieLibre = c.SerieLibre;
            CantFacturas = c.CantFacturas;
            Promocion = c.Promocion;
            Presupuesto = c.Presupuesto;
            Partida = c.Partida;
            Subpartida = c.Subpartida;
            CuentaVentas = c.CuentaVentas;
            TipoSerie = c.TipoSerie;
        }

        public bool Identicals(Serie serie)
        {
            // Compares the nine stored fields with string and long equality, including
            // CantFacturas and the codes that Equals ignores; the derived NombreCompuesto and
            // TipoSerieString are not compared. A null serie argument throws
            // NullReferenceException.
            return (CodEmpresa == serie.CodEmpresa &&
                    SerieLibre == serie.SerieLibre &&
                    CantFacturas == serie.CantFacturas &&
                    Promocion == serie.Promocion &&
                    Presupuesto == serie.Presupuesto &&
                    Partida == serie.Partida &&
                    Subpartida == serie.Subpartida &&
                    CuentaVentas == serie.CuentaVentas &&
                    TipoSerie == serie.TipoSerie);
        }

       
    }
}
