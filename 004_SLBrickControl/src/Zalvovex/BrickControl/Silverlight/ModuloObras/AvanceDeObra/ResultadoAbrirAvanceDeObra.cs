/*
 * Holds the choices made when opening a work-progress record: site and budget codes with their
 * descriptions, the currency, the selected and previous production measurement, and two flags.
 * Values come in through the constructor and can be changed through read-write properties; nothing
 * is validated or derived.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public class ResultadoAbrirAvanceDeObra
    {
        #region Atributos

        private bool _esNueva;
        private bool _esPrimera;
        private string _presupuesto = string.Empty;
        private string _presupuestoDescripcion = string.Empty;
        private string _obra = string.Empty;
        private string _obraM = string.Empty;
        private string _obraDescripcion = string.Empty;
        private string _medicionProduccion = string.Empty;
        private string _moneda = string.Empty;
        private string _monedaDescripcion = string.Empty;
        private string _medicionAnterior = string.Empty;

        #endregion

        #region Constructores

        /// <summary>
        /// Arguments are taken by position and most are strings, so callers must keep this order:
        /// obra, obraM, obraDescripcion, presupuesto, presupuestoDescripcion, medicionProduccion,
        /// moneda, monedaDescripcion, esNueva, esPrimera, medicionAnterior. A null argument
        /// replaces the empty-string default of its field.
        /// </summary>
        public ResultadoAbrirAvanceDeObra(string obra, string obraM ,string obraDescripcion, string presupuesto, string presupuestoDescripcion, string medicionProduccion, string moneda, string monedaDescripcion, bool esNueva, bool esPrimera, string medicionAnterior)
        {
            _obra = obra;
            _obraM = obraM;
            _obraDescripcion = obraDescripcion;
            _presupuesto = presupuesto;
            _presupuestoDescripcion = presupuestoDescripcion;
            _medicionProduccion = medicionProduccion;
            _moneda = moneda;
            _monedaDescripcion = monedaDescripcion;
            _esNueva = esNueva;
            _esPrimera = esPrimera;
            _medicionAnterior = medicionAnterior;
        }
        #endregion
        #region propiedades

        public string Presupuesto
        {
            get { return _presupuesto; }
            set { _presupuesto = value; }
        }

        public string PresupuestoDescripcion
        {
            get { return _presupuestoDescripcion; }
            set { _presupuestoDescripcion = value; }
        }

        public string Obra
        {
            get { return _obra; }
            set { _obra = value; }
        }

        public string ObraM
        {
            get { return _obraM; }
            set { _obraM = value; }
        }

        public string ObraDescripcion
        {
            get { return _obraDescripcion; }
            set { _obraDescripcion = value; }
        }

        public string MedicionProduccion
        {
            get { return _medicionProduccion; }
            set { _medicionProduccion = value; }
        }

        public string Moneda
        {
            get { return _moneda; }
            set { _moneda = value; }
        }

        public string MonedaDescripcion
        {
            get { return _monedaDescripcion; }
            set { _monedaDescripcion = value; }
        }

        public bool EsNueva
        {
            get { return _esNueva; }
            set { _esNueva = value; }
        }

        public bool EsPrimera
        {
            get { return _esPrimera; }
            set { _esPrimera = value; }
        }

        /// <summary>
        /// Exposes the last constructor argument, which is stored in _medicionAnterior despite the
        /// longer property name.
        /// </summary>
        public string MedicionProduccionAnterior
        {
            get { return _medicionAnterior; }
            set { _medicionAnterior = value; }
        }
        #endregion
    }
}
