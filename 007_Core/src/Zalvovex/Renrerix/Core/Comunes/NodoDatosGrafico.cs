/*
 * Holds one chart data point (a type, an item label, a decimal value and a date) as a plain
 * serializable BusinessObject whose setters store values with no validation or change tracking.
 */
using System;


namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class NodoDatosGrafico: BusinessObject
    {
        // campos privados

        string _tipo;
        string _item;
        decimal _valor;
        DateTime _fecha;
        



        // constructores

        public NodoDatosGrafico()
        {
            _tipo = string.Empty;
            _item = string.Empty;
            _valor = 0;
            // new DateTime() is DateTime.MinValue, so a node that is never given a date carries
            // that minimum.
            _fecha = new DateTime();
        }

        // Campos

        [System.Runtime.Serialization.DataMember()]
        public string Tipo
        {
            get{return _tipo;}
            set { _tipo = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        public string Item
        {
            get { return _item; }
            set { _item = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        public decimal Valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }

        // Metodos
        public override void Copy(BusinessObject objBO)
        {
            NodoDatosGrafico c = (NodoDatosGrafico)objBO;
            // Copies into the backing fields directly; a source that is not a NodoDatosGrafico
            // throws at the cast above.
            _tipo = c.Tipo;
            _item = c.Item;
            _valor = c.Valor;
            _fecha = c.Fecha;
        }
    }
}
