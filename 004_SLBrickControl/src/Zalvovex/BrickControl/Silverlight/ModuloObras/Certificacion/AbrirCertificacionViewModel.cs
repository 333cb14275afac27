using System;
using System.ServiceModel;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// Abrir (o crear) una certificación de proyecto: proyecto, presupuesto de certificación, número y fecha.
    /// </summary>
    public class AbrirCertificacionViewModel : ViewModelBase
    {
        #region propiedades

        private string _obra = string.Empty;
        private string _obraM = string.Empty;
        private string _descObra = string.Empty;

        private string _presupuesto = string.Empty;
        private string _descPresupuesto = string.Empty;
        private string _presupuestoCosto = string.Empty;

        private string _medicionCertificacion = string.Empty;
        private DateTime? _medicionCertificacionFecha;
        private string _errorMedicionFecha = string.Empty;
        private string _errorMedicionType = string.Empty;
        private string _errorNumeroCertificacion = string.Empty;
        private string _errorNumeroMedicionType = string.Empty;
        private bool _isDateEnabled = true;

        private string _moneda = string.Empty;
        private string _descMoneda = string.Empty;

        #endregion

        #region indicadores

        public int flagLostFocus = 0;

        #endregion

        public event EventHandler Aceptar;
        public event EventHandler OnValidationComplete;
        public event EventHandler OnValidationCompleteAvanceDeProyecto;
        public event EventHandler OnPresupuestoCertificacionObtenido;

        public AbrirCertificacionViewModel()
        {
            NuevaMedicion = true;
            MedicionCertificacionBase = string.Empty;
        }

        public string Obra
        {
            get { return _obra; }
            set
            {
                if (_obra != value)
                {
                    _obra = value ?? string.Empty;
                    OnPropertyChanged("Obra");
                }
            }
        }

        public string ObraM
        {
            get { return _obraM; }
            set { _obraM = value; OnPropertyChanged("ObraM"); }
        }

        public string ObraDescripcion
        {
            get { return _descObra; }
            set { _descObra = value; OnPropertyChanged("ObraDescripcion"); }
        }

        public string Presupuesto
        {
            get { return _presupuesto; }
            set
            {
                if (_presupuesto != value)
                {
                    _presupuesto = value ?? string.Empty;
                    OnPropertyChanged("Presupuesto");
                }
            }
        }

        public string PresupuestoDescripcion
        {
            get { return _descPresupuesto; }
            set { _descPresupuesto = value; OnPropertyChanged("PresupuestoDescripcion"); }
        }

        /// <summary>
        /// Presupuesto de control de costos del proyecto (el del avance de proyecto).
        /// </summary>
        public string PresupuestoCosto
        {
            get { return _presupuestoCosto; }
            set { _presupuestoCosto = value; OnPropertyChanged("PresupuestoCosto"); }
        }

        /// <summary>
        /// El presupuesto de certificación y el de costos son el mismo: la certificación parte del avance de proyecto.
        /// </summary>
        public bool PresupuestosIguales
        {
            get { return _presupuesto != string.Empty && _presupuesto == _presupuestoCosto; }
        }

        public string MedicionCertificacion
        {
            get { return _medicionCertificacion; }
            set
            {
                _medicionCertificacion = value;
                ErrorNumeroMedicionType = string.Empty;
                ErrorNumeroCertificacion = string.Empty;
                OnPropertyChanged("MedicionCertificacion");
            }
        }

        public DateTime? MedicionCertificacionFecha
        {
            get { return _medicionCertificacionFecha; }
            set { _medicionCertificacionFecha = value; OnPropertyChanged("MedicionCertificacionFecha"); }
        }

        public string MedicionCertificacionBase { get; set; }

        public DateTime MedicionProduccionFecha { get; set; }

        public MedicionCertificacion MedicionCerti { get; set; }

        public MedicionProduccion MedicionProdu { get; set; }

        public bool ExisteMedicion { get; set; }

        public bool NuevaMedicion { get; set; }

        public bool PrimeraMedicion { get; set; }

        public bool SeleccionMedicionProduccion { get; set; }

        public bool IsFacturacion { get; set; }

        public bool IsDateEnabled
        {
            get { return _isDateEnabled; }
            set { _isDateEnabled = value; OnPropertyChanged("IsDateEnabled"); }
        }

        public string Moneda
        {
            get { return _moneda; }
            set { _moneda = value; }
        }

        public string MonedaDescripcion
        {
            get { return _descMoneda; }
            set { _descMoneda = value; }
        }

        public string ErrorMedicionFecha
        {
            get { return _errorMedicionFecha; }
            set { _errorMedicionFecha = value; OnPropertyChanged("ErrorMedicionFecha"); }
        }

        public string ErrorMedicionType
        {
            get { return _errorMedicionType; }
            set { _errorMedicionType = value; OnPropertyChanged("ErrorMedicionType"); }
        }

        public string ErrorNumeroCertificacion
        {
            get { return _errorNumeroCertificacion; }
            set { _errorNumeroCertificacion = value; OnPropertyChanged("ErrorNumeroCertificacion"); }
        }

        public string ErrorNumeroMedicionType
        {
            get { return _errorNumeroMedicionType; }
            set { _errorNumeroMedicionType = value; OnPropertyChanged("ErrorNumeroMedicionType"); }
        }

        public bool Ok
        {
            get
            {
                return Obra != string.Empty && Presupuesto != string.Empty && ErrorMedicionFecha == string.Empty && ErrorNumeroCertificacion == string.Empty;
            }
        }

        #region operaciones

        /// <summary>
        /// Lee el proyecto para conocer sus presupuestos de certificación y de costos.
        /// </summary>
        public void getCodigoPresupuestoCertificar()
        {
            IsBusy = true;
            BrickControlService.Begin("ReadObraBCtl", readObraCallback, null, _obra);
        }

        /// <summary>
        /// Lee la certificación del número dado: si existe se abre con su fecha.
        /// </summary>
        public void getFechaMedicionCertificacion(string numero)
        {
            int codigo;
            if (_obra == string.Empty || _presupuesto == string.Empty || !int.TryParse(numero, out codigo))
                return;
            BrickControlService.Begin("ReadMedicionCertificacionCabecera", readMedicionCertificacionCallback, null, _obra, _presupuesto, codigo);
        }

        /// <summary>
        /// Comprueba la fecha de la certificación y lee la moneda del presupuesto; acaba con OnValidationComplete.
        /// </summary>
        public void validarMedicionCertificacion()
        {
            ErrorMedicionType = string.Empty;
            ErrorMedicionFecha = string.Empty;
            IsBusy = true;
            if (ExisteMedicion)
                BrickControlService.Begin("ReadMonedaByObraPres", monedaCallback, null, _obra, _presupuesto);
            else
                BrickControlService.Begin("GetUltimaMedicionCertificacionCabecera", getUltimaMedicionCertificacionCabeceraCallback, null, _obra, _presupuesto);
        }

        /// <summary>
        /// La certificación ya existe: se guarda su nueva fecha y se abre.
        /// </summary>
        public void actualizarMedicion()
        {
            IsBusy = true;
            MedicionCerti.Fecha = _medicionCertificacionFecha.Value;
            BrickControlService.Begin("UpdateMedicionCertificacionCabeceraFecha", updateMedicionCertificacionCabeceraFechaCallback, null, MedicionCerti);
        }

        /// <summary>
        /// Lee el último avance de proyecto del presupuesto; acaba con OnValidationCompleteAvanceDeProyecto.
        /// </summary>
        public void getUltimaMedicionDeProduccion()
        {
            IsBusy = true;
            BrickControlService.Begin("GetUltimaMedicionProduccion", getUltimaMedicionProduccionCallback, null, _obra, _presupuesto);
        }

        public void aceptar(EventHandler Aceptar)
        {
            ResultadoAbrirCertificacion result = new ResultadoAbrirCertificacion(
                MedicionProdu,
                Obra, ObraM, ObraDescripcion,
                Presupuesto, PresupuestoDescripcion,
                MedicionCertificacion, MedicionCertificacionFecha.HasValue ? MedicionCertificacionFecha.Value.ToShortDateString() : string.Empty,
                MedicionProdu != null ? MedicionProdu.Fecha.ToShortDateString() : string.Empty,
                MedicionProduccionFecha != DateTime.MinValue ? MedicionProduccionFecha.ToShortDateString() : string.Empty,
                MedicionCertificacionBase,
                Moneda, MonedaDescripcion,
                NuevaMedicion && !ExisteMedicion, PrimeraMedicion,
                PresupuestosIguales,
                SeleccionMedicionProduccion,
                MedicionProdu != null ? MedicionProdu.Fecha.ToShortDateString() : string.Empty);
            // la certificación abierta, o la última existente si es nueva (sin ninguna: una cabecera vacía, no facturada)
            result.ObjMedicionCertificacion = MedicionCerti ?? new MedicionCertificacion();

            if (Aceptar != null)
                Aceptar(result, new EventArgs());
        }

        #endregion

        #region callbacks

        private void readObraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    ObraBCtl obra = clientEventArgs.LoadResult<ObraBCtl>();
                    if (obra != null)
                    {
                        ObraM = obra.ObrCodM;
                        PresupuestoCosto = obra.PresupuestoCosto != null ? obra.PresupuestoCosto.TPreCod : string.Empty;
                        if (obra.PresupuestoVenta != null)
                        {
                            Presupuesto = obra.PresupuestoVenta.TPreCod;
                            PresupuestoDescripcion = obra.PresupuestoVenta.TPreDes;
                        }
                        else
                        {
                            Presupuesto = string.Empty;
                            PresupuestoDescripcion = string.Empty;
                        }
                    }

                    if (OnPresupuestoCertificacionObtenido != null)
                        OnPresupuestoCertificacionObtenido(null, new EventArgs());
                }
                catch (Exception)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de Tipo de Presupuesto");
                }
            });
        }

        private void readMedicionCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    MedicionCertificacion medicion = clientEventArgs.LoadResult<MedicionCertificacion>();
                    if (medicion != null && medicion.Obra != null)
                    {
                        MedicionCerti = medicion;
                        MedicionCertificacionFecha = medicion.Fecha;
                        ExisteMedicion = true;
                    }
                    else
                    {
                        MedicionCerti = null;
                        ExisteMedicion = false;
                    }
                }
                catch (Exception)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de la Certificación de Proyecto");
                }
            });
        }

        /// <summary>
        /// La certificación es nueva: se guarda la última existente (su cabecera) y se valida la fecha.
        /// </summary>
        private void getUltimaMedicionCertificacionCabeceraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    // sin certificaciones no hay cabecera (ninguna, o una vacía)
                    MedicionCertificacion ultima = clientEventArgs.LoadResult<MedicionCertificacion>();
                    MedicionCerti = ultima != null && !string.IsNullOrEmpty(ultima.Obra) ? ultima : null;
                    BrickControlService.Begin("ValidarNuevaFechaCertificacion", validarNuevaFechaCertificacionCallback, null,
                        _obra, _presupuesto, int.Parse(_medicionCertificacion), _medicionCertificacionFecha.Value);
                }
                catch (Exception)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de la última Certificación de Proyecto");
                }
            });
        }

        private void validarNuevaFechaCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    if (clientEventArgs.LoadResult<bool>())
                    {
                        BrickControlService.Begin("ReadMonedaByObraPres", monedaCallback, null, _obra, _presupuesto);
                    }
                    else
                    {
                        IsBusy = false;
                        ErrorMedicionType = "Error";
                        ErrorMedicionFecha = Utility.Translator.Translate("La Fecha de la Certificación de Proyecto debe ser mayor a la última existente");
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error en la validación de la fecha de la Certificación de Proyecto");
                }
            });
        }

        private void monedaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    Moneda moneda = clientEventArgs.LoadResult<Moneda>();
                    if (moneda != null)
                    {
                        Moneda = moneda.Codigo;
                        MonedaDescripcion = moneda.Descripcion;
                    }

                    if (OnValidationComplete != null)
                        OnValidationComplete(null, new EventArgs());
                }
                catch (Exception)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de moneda");
                }
            });
        }

        private void updateMedicionCertificacionCabeceraFechaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    if (Aceptar != null)
                        Aceptar(null, new EventArgs());
                }
                catch (Exception)
                {
                    this.MsgException = Utility.Translator.Translate("Error al actualizar la fecha de la Certificación de Proyecto");
                }
            });
        }

        private void getUltimaMedicionProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    MedicionProdu = clientEventArgs.LoadResult<MedicionProduccion>();
                    if (MedicionProdu != null && MedicionProdu.Fecha != DateTime.MinValue)
                        MedicionProduccionFecha = MedicionProdu.Fecha;

                    if (OnValidationCompleteAvanceDeProyecto != null)
                        OnValidationCompleteAvanceDeProyecto(null, new EventArgs());
                }
                catch (Exception)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de la fecha de la Medición de Producción");
                }
            });
        }

        #endregion
    }
}
