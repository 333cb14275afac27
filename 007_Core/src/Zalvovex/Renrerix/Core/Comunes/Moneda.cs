/*
 * Models a currency with code, description, units, symbol, exchange rate, decimal count, quotation
 * interval and an inverse-rates flag, checked by validation attributes and serialized as a data
 * contract. Each setter writes only on a real change and then calls ChangePersistenceState with
 * Modified and its property name. Codigo also sets IsKeyChanged, and it is the only field that
 * Equals and GetHashCode use. The inverse-rates flag is stored as "S"/"N" text and is exposed both
 * as the raw string and as a bool view over the same field. NombreCompuesto is computed on each
 * read from Descripcion and Codigo.
 */
using System;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class Moneda: BusinessObject
    {
        // campos privados
        private string _codigo;
        private string _descripcion;
        private int _unidades;
        private string _simbolo;
        private decimal _cambio;
        private string _cambioDiario;
        private int _decimales;
        private int _intervaloCotizacion;
        private string _fraccionDecimal;
        /// <summary>
        /// Backing text for both CambiosInversos and IsCambiosInversos.
        /// </summary>
        private string _cambiosInversos;
        /// <summary>
        /// Cache for NombreCompuesto; it is overwritten on each read of that property, so its
        /// initial value is never returned.
        /// </summary>
        private string _NombreCompuesto = String.Empty; // descripcion + codigo

        // constructores

        public Moneda()
        {
            // The numeric defaults are one unit, two decimals and a 365 interval, each inside the
            // ranges the attributes below declare; inverse rates start on ("S").
            _codigo = string.Empty;
            _descripcion = string.Empty;
            _unidades = 1;
            _simbolo = string.Empty;
            _cambio = 0;
            _cambioDiario = string.Empty;
            _decimales = 2;
            _intervaloCotizacion = 365;
            _fraccionDecimal = string.Empty;
            _cambiosInversos = "S";
        }


        /// <summary>
        /// Sets every field directly, so no setter logic runs: neither IsKeyChanged nor
        /// ChangePersistenceState is touched. IsCambiosInversos later reads true only if
        /// cambiosInversos is exactly "S".
        /// </summary>
        public Moneda(string codigo, string descripcion, int unidades, string simbolo, decimal cambio, string cambioDiario, int decimales, int intervaloCotizacion, string fraccionDecimal, string cambiosInversos)
        {
            _codigo = codigo;
            _descripcion = descripcion;
            _unidades = unidades;
            _simbolo = simbolo;
            _cambio = cambio;
            _cambioDiario = cambioDiario;
            _decimales = decimales;
            _intervaloCotizacion = intervaloCotizacion;
            _fraccionDecimal = fraccionDecimal;
            _cambiosInversos = cambiosInversos;
        }

        // Campos

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember()]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // Strings compare by value, so assigning an identical code leaves the tracking
                // untouched.
                if (_codigo != value)
                {
                    _codigo = value;
                    // Codigo is the key that Equals compares, so changing it also flags a key
                    // change.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }


        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [EvilAttributes.ValidateRequired("Campo Requerido")]
        [EvilAttributes.ValidateNotBlankString("La Descripcion no puede quedar en blanco")]
        [System.Runtime.Serialization.DataMember()]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    _descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [EvilAttributes.ValidatePositiveNumber(true, "Unidades no pueden ser negativo")]
        [EvilAttributes.ValidateMinValue(0, "Las Unidades asignadas están fuera del rango permitido")]
        [System.Runtime.Serialization.DataMember()]
        public int Unidades
        {
            get { return _unidades; }
            set
            {
                if (_unidades != value)
                {
                    _unidades = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [EvilAttributes.ValidateRequired("Campo Requerido")]
        [EvilAttributes.ValidateNotBlankString("El Simbolo de Moneda no puede quedar en blanco")]
        [System.Runtime.Serialization.DataMember()]
        public string Simbolo
        {
            get { return _simbolo; }
            set
            {
                if (_simbolo != value)
                {
                    _simbolo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Simbolo");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(7, "El largo no puede superar 7 dígitos.")]
        [System.Runtime.Serialization.DataMember()]
        public decimal Cambio
        {
            get { return _cambio; }
            set
            {
                // Decimal equality ignores trailing zeros, so replacing 1.0 with 1.00 counts as no
                // change and reports nothing.
                if (_cambio != value)
                {
                    _cambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Cambio");

                }
            }
        }

        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [System.Runtime.Serialization.DataMember()]
        public string CambioDiario
        {
            get { return _cambioDiario; }
            set
            {
                if (_cambioDiario != value)
                {
                    _cambioDiario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CambioDiario");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 dígito.")]
        [EvilAttributes.ValidateMinValue(0, "El número de decimales asignado está fuera del rango permitido (0 y 3)")]
        [EvilAttributes.ValidateMaxValue(3, "El número de decimales asignado está fuera del rango permitido (0 y 3)")]
        [System.Runtime.Serialization.DataMember()]
        public int Decimales
        {
            get { return _decimales; }
            set
            {
                if (_decimales != value)
                {
                    _decimales = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Decimales");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 2 dígitos.")]
        [EvilAttributes.ValidateMinValue(1, "El Intervalo de Cotizaciones asignado está fuera del rango permitido (1 y 365)")]
        [EvilAttributes.ValidateMaxValue(365, "El Intervalo de Cotizaciones asignado está fuera del rango permitido (1 y 365)")]
        [System.Runtime.Serialization.DataMember()]
        public int IntervaloCotizacion
        {
            get { return _intervaloCotizacion; }
            set
            {
                if (_intervaloCotizacion != value)
                {
                    _intervaloCotizacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IntervaloCotizacion");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [System.Runtime.Serialization.DataMember()]
        public string FraccionDecimal
        {
            get { return _fraccionDecimal; }
            set
            {
                if (_fraccionDecimal != value)
                {
                    _fraccionDecimal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FraccionDecimal");
                }
            }
        }


        //WARNING: Los siguientes campos deberian ser BOOLEAN, pero en la base de datos se almacena como VARCHAR,
        //         por eso en todos los lugares deberan ser tratados como BOOLEAN, menos aqui.

        [System.Runtime.Serialization.DataMember()]
        public String CambiosInversos
        {
            get { return _cambiosInversos; }
            set
            {
                if (_cambiosInversos != value)
                {
                    _cambiosInversos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CambiosInversos");
                }
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public bool IsCambiosInversos
        {
            get
            {
                // Exact, case-sensitive comparison: only "S" yields true; "N", "s" or any other
                // text yields false.
                if (_cambiosInversos.Equals("S"))
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Maps true to "S" and false to "N". This writes the same field that the
                // CambiosInversos string property exposes, so the two views stay in step.
                if (value == true)
                    _cambiosInversos = "S";
                else
                    _cambiosInversos = "N";

                // Reports the modification under the bool property's name.
                ChangePersistenceState(PersistenceStateEnum.Modified, "IsCambiosInversos");
            }
        }

        /// <summary>
        /// Serialized under the name readonly_FullNameAndId; Order 25 places it after the members
        /// that carry no Order.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "readonly_FullNameAndId", Order = 25)]
        public string NombreCompuesto
        {
            get
            {
                // Rebuilt on every read; for Descripcion "Peso" and Codigo "ARS" this gives "Peso
                // [ARS]". The setter below discards its value, so only these two fields control
                // the result.
                _NombreCompuesto = Descripcion + " [" + Codigo + "]";
                return _NombreCompuesto;
            }
            set
            {
            }
        }




        public override bool Equals(object obj)
        {
            // Identity is Codigo alone; for example, two Moneda objects with code "ARS" are equal
            // even if their rates differ.
            return (obj is Moneda) && (_codigo.Equals(((Moneda)obj).Codigo));
        }

        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, which keeps the two consistent in
            // dictionaries and sets.
            return _codigo.GetHashCode();
        }

        public Moneda Clone()
        {
            return (Moneda)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // A non-Moneda argument fails at this cast with InvalidCastException.
            Moneda c = (Moneda)objBO;
            // Each assignment goes through its setter, so only differing fields are written and
            // each one reports a modification; a different Codigo also flags a key change.
            Codigo = c.Codigo;
            Descripcion = c.Descripcion;
            Unidades = c.Unidades;
            Simbolo = c.Simbolo;
            Cambio = c.Cambio;
            CambioDiario = c.CambioDiario;
            Decimales = c.Decimales;
            IntervaloCotizacion = c.IntervaloCotizacion;
            FraccionDecimal = c.FraccionDecimal;
            // Copies the raw "S"/"N" string, which also carries the IsCambiosInversos value.
            CambiosInversos = c.CambiosInversos;
        }
        

    }

}
