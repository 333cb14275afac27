/*
 * Carries a country code, a map type and two decimal values as a plain serializable BusinessObject
 * with no validation attributes and no change tracking; its setters store values unconditionally.
 */
namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class MapaInfo: BusinessObject
    {
        // campos privados
        private string _CodigoPais;
        private string _tipoMapa;
        private decimal _valor;
        private decimal _valorAux;

        // constructores

        public MapaInfo()
        {
            _CodigoPais = string.Empty;
            _tipoMapa = string.Empty;
            _valor = 0;
            _valorAux = 0;
        }

        // Campos

        [System.Runtime.Serialization.DataMember()]
        public string CodigoPais
        {
            get{return _CodigoPais;}
            set { _CodigoPais = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        public string TipoMapa
        {
            get { return _tipoMapa; }
            set { _tipoMapa = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        public decimal Valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        public decimal ValorAux
        {
            get { return _valorAux; }
            set { _valorAux = value; }
        }


        // Metodos
        public override void Copy(BusinessObject objBO)
        {
            // Copies straight into the backing fields; the setters have no tracking either, so
            // this gives the same result as assigning the properties. A source of another type
            // throws InvalidCastException at the cast.
            MapaInfo c = (MapaInfo)objBO;
            _CodigoPais = c.CodigoPais;
            _tipoMapa = c.TipoMapa;
            _valor = c.Valor;
            _valorAux = c.ValorAux;
        }
    }
}
