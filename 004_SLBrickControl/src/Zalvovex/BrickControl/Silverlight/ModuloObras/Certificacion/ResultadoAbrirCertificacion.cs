/*
 * Carries the outcome of opening a certification as a plain mutable holder: the production
 * measurement object, work and budget codes with descriptions, certification and production
 * measurement identifiers and dates, a base certification value, currency, four flags and a
 * previous measurement value, each exposed through a get/set property over one private field. The
 * constructor fills every field except the certification measurement object, which starts null and
 * can only be supplied later through ObjMedicionCertificacion. No property validates or derives
 * anything, so readers get back exactly what was last passed in.
 */
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class ResultadoAbrirCertificacion
    {
        /// <summary>
        /// Field initializers give empty strings, null objects and false flags, but the constructor
        /// overwrites every field except _objMedicionCertificacion, so a null argument leaves a
        /// null field rather than an empty string.
        /// </summary>
        private MedicionProduccion _objMedProdu = null;
        private string _presupuesto = string.Empty;
        private string _presupuestoDescripcion = string.Empty;
        private string _obra = string.Empty;
        private string _obraM = string.Empty;
        private string _obraDescripcion = string.Empty;
        private string _medicionCertificacion = string.Empty;
        private string _medicionCertificacionFecha = string.Empty;
        private string _medicionProduccion = string.Empty;
        private string _medicionProduccionFecha = string.Empty;
        private string _medicionCertificacionBase = string.Empty;
        private string _moneda = string.Empty;
        private string _monedaDescripcion = string.Empty;
        /// <summary>
        /// The four flags default to false here and are taken as given by the constructor; nothing
        /// in this class keeps them consistent with each other.
        /// </summary>
        private bool _esNueva = false;
        private bool _esPrimera = false;
        private bool _presupuestosIguales = false;
        private bool _seleccionMedicionProduccion = false;
        private MedicionCertificacion _objMedicionCertificacion = null;
        /// <summary>
        /// Backs the MedicionProduccionAnterior property; the field and property names differ, so
        /// search by the property name when tracing uses.
        /// </summary>
        private string _medicionAnterior = string.Empty;
       

        /// <summary>
        /// Arguments are positional and many adjacent ones are strings, so swapping two still
        /// compiles; the order here (work code, extra work code and description before budget code
        /// and description) differs from the field declaration order.
        /// </summary>
        public ResultadoAbrirCertificacion(MedicionProduccion objMedProdu,
                                           string obra, string obraM, string obraDescripcion,
                                           string presupuesto, string presupuestoDescripcion,
                                           string medicionCertificacion, string medicionCertificacionFecha,
                                           string medicionProduccion, string medicionProduccionFecha,
                                           string medicionCertificacionBase,
                                           string moneda, string monedaDescripcion,
                                           bool esNueva, bool esPrimera, 
                                           bool presupuestosIguales,
                                           bool seleccionMedicionProduccion,
                                           string medicionAnterior)
        {
            this._objMedProdu = objMedProdu;
            this._obra = obra;
            this._obraM = obraM;
            this._presupuesto = presupuesto;
            this._obraDescripcion = obraDescripcion;
            this._presupuestoDescripcion = presupuestoDescripcion;
            this._medicionCertificacion = medicionCertificacion;
            this._medicionCertificacionFecha = medicionCertificacionFecha;
            this._medicionProduccion = medicionProduccion;
            this._medicionProduccionFecha = medicionProduccionFecha;
            this._medicionCertificacionBase = medicionCertificacionBase;
            this._moneda = moneda;
            this._monedaDescripcion = monedaDescripcion;
            this._esNueva = esNueva;
            this._esPrimera = esPrimera;
            this._presupuestosIguales = presupuestosIguales;
            this._seleccionMedicionProduccion = seleccionMedicionProduccion;
            this._medicionAnterior = medicionAnterior;
            // Every new result starts without a certification measurement object; callers that
            // have one attach it afterwards through ObjMedicionCertificacion, the only field the
            // constructor does not take.
            this._objMedicionCertificacion = null;

        }

        public string Presupuesto
        {
            get { return this._presupuesto; }
            set { this._presupuesto = value; }
        }

        public string PresupuestoDescripcion
        {
            get { return this._presupuestoDescripcion; }
            set { this._presupuestoDescripcion = value; }
        }

        public string Obra
        {
            get { return this._obra; }
            set { this._obra = value; }
        }

        public string ObraM
        {
            get { return this._obraM; }
            set { this._obraM = value; }
        }

        public string ObraDescripcion
        {
            get { return this._obraDescripcion; }
            set { this._obraDescripcion = value; }
        }

        public string MedicionCertificacion
        {
            get { return this._medicionCertificacion; }
            set { this._medicionCertificacion = value; }
        }

        public string MedicionCertificacionFecha
        {
            get { return this._medicionCertificacionFecha; }
            set { this._medicionCertificacionFecha = value; }
        }

        public string MedicionProduccion
        {
            get { return this._medicionProduccion; }
            set { this._medicionProduccion = value; }
        }

        public string MedicionProduccionFecha
        {
            get { return this._medicionProduccionFecha; }
            set { this._medicionProduccionFecha = value; }
        }

        public string MedicionCertificacionBase
        {
            get { return this._medicionCertificacionBase; }
            set { this._medicionCertificacionBase = value; }
        }

        public string Moneda
        {
            get { return this._moneda; }
            set { this._moneda = value; }
        }

        public string MonedaDescripcion
        {
            get { return this._monedaDescripcion; }
            set { this._monedaDescripcion = value; }
        }

        /// <summary>
        /// Exposes the object passed as the first constructor argument, under a name that differs
        /// from both the parameter and the field.
        /// </summary>
        public MedicionProduccion MedicionProdu
        {
            get { return this._objMedProdu; }
            set { this._objMedProdu = value; }
        }

        public bool EsNueva
        {
            get { return this._esNueva; }
            set { this._esNueva = value; }
        }

        public bool EsPrimera
        {
            get { return this._esPrimera; }
            set { this._esPrimera = value; }
        }

        public bool PresupuestosIguales
        {
            get { return this._presupuestosIguales; }
            set { this._presupuestosIguales = value; }
        }

        public bool SeleccionMedicionProduccion
        {
            get { return this._seleccionMedicionProduccion; }
            set { this._seleccionMedicionProduccion = value; }
        }

        /// <summary>
        /// Reads and writes _medicionAnterior, which the constructor fills from its last argument,
        /// medicionAnterior.
        /// </summary>
        public string MedicionProduccionAnterior
        {
            get { return this._medicionAnterior; }
            set { this._medicionAnterior = value; }
        }

        /// <summary>
        /// Null right after construction, so code that reads it must handle that case until
        /// something assigns it.
        /// </summary>
        public MedicionCertificacion ObjMedicionCertificacion
        {
            get { return this._objMedicionCertificacion; }
            set { this._objMedicionCertificacion = value; }
        }
    }

}
