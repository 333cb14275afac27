/*
 * Backs a dialog where the user picks obras for a cost-analysis report by estado, optional
 * company, optional text filter and a date range. loadProyectos starts a chain of asynchronous
 * service calls. It reads one or all companies, and that callback calls loadComboProyectos to read
 * the obras of the selected estado, whose callback filters them by Filtro and fills the project
 * combo. Each callback does its work through UiThread and, when the service returns an exception,
 * stores it in InformException and clears IsBusy. Afterwards addProyectos turns the chosen combo
 * entries into BcProyestos, and aceptar hands those obras, the dates and the detail flag to the
 * caller inside a ResultadoAnalisisDeCosto.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.Enums;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos {
    public class AbrirAnalisisDeCostoViewModel : ViewModelBase {
        private string _filtro = string.Empty;
        private string _empresa = string.Empty;
        private bool _capituloDetalleIsChecked;

        private KeyValuePair<EstadoDeObra, string> _selectionComboEstado;
        private KeyValuePair<string, string> _selectionComboProyecto;

        private ObservableCollection<KeyValuePair<EstadoDeObra, string>> _itemsComboEstado;
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboProyectos;

        public event EventHandler<EventArgs> OnNotifyComplete;
        string _proyectoEmpty = Utility.Translator.Translate("Haga click aquí para visualizar los Proyectos seleccionados");
        public string ProyectoEmpty
        {
            get { return this._proyectoEmpty; }
            set
            {
                this._proyectoEmpty = value;
                base.OnPropertyChanged("ProyectoEmpty");
            }
        }
        public string Filtro {
            get { return this._filtro; }
            set {
                this._filtro = value;
                base.OnPropertyChanged("Filtro");
            }
        }

        public string Empresa {
            get { return this._empresa; }
            set {
                this._empresa = value;
                base.OnPropertyChanged("Empresa");
            }
        }

        /// <summary>
        /// Lower bound of the date range; it starts at the DateUtil null sentinel rather than a
        /// real date and, unlike the upper bound, nothing here replaces it, so it reaches the
        /// service and the result as is.
        /// </summary>
        private DateTime dtpFechaDesdeText = DateUtil.NullValueGenexus;
        public DateTime DtpFechaHastaText
        {
            get { return dtpFechaHastaText; }
            set
            {
                dtpFechaHastaText = value;
                base.OnPropertyChanged("DtpFechaHastaText");
            }
        }

        /// <summary>
        /// Upper bound, defaulting to now; aceptar and the ObraActiva branch of loadComboProyectos
        /// reset it to now whenever it holds the null sentinel.
        /// </summary>
        private DateTime dtpFechaHastaText = DateTime.Now;
        public DateTime DtpFechaDesdeText
        {
            get { return dtpFechaDesdeText; }
            set
            {
                dtpFechaDesdeText = value;
                base.OnPropertyChanged("DtpFechaDesdeText");
            }
        }



        public bool CapituloDetalleIsChecked {
            get { return this._capituloDetalleIsChecked; }
            set {
                this._capituloDetalleIsChecked = value;
                base.OnPropertyChanged("CapituloDetalleIsChecked");
            }
        }

        /// <summary>
        /// True once addProyectos has put at least one obra into BcProyestos; an empty selection,
        /// or codes that match no loaded obra, leave it false.
        /// </summary>
        public bool Ok
        {
            get
            {
                return BcProyestos.Count>0;
            }
        }

        /// <summary>
        /// Companies whose obras are requested: one entry when Empresa is set, otherwise everything
        /// ReadEmpresasBCtl returned.
        /// </summary>
        private BusinessContainer<EmpresaBCtl> empresas = new BusinessContainer<EmpresaBCtl>();
        private BusinessContainer<ObraBCtl> auxObras = new BusinessContainer<ObraBCtl>();
        /// <summary>
        /// Raw obra list from the last service result, before Filtro is applied.
        /// </summary>
        private BusinessContainer<ObraBCtl> bcObras = new BusinessContainer<ObraBCtl>();
        /// <summary>
        /// Filtered obras shown in the combo; addProyectos picks the report's obras only from this
        /// pool.
        /// </summary>
        private BusinessContainer<ObraBCtl> bcloadObras = new BusinessContainer<ObraBCtl>();

        /// <summary>
        /// Obras chosen for the report, rebuilt by addProyectos and passed by aceptar into the
        /// result.
        /// </summary>
        private BusinessContainer<ObraBCtl> _bcProyestos = new BusinessContainer<ObraBCtl>();
        public BusinessContainer<ObraBCtl> BcProyestos
        {
            get { return this._bcProyestos; }
            set
            {
                this._bcProyestos = value;
                OnPropertyChanged("BcProyestos");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsComboProyectos
        {
            get { return this._itemsComboProyectos; }
            set
            {
                this._itemsComboProyectos = value;
                base.OnPropertyChanged("ItemsComboProyectos");
            }
        }

        public ObservableCollection<KeyValuePair<EstadoDeObra, string>> ItemsComboEstado
        {
            get { return this._itemsComboEstado; }
        }

        public KeyValuePair<EstadoDeObra, string> SelectionComboEstado
        {
            get { return this._selectionComboEstado; }
            set
            {
                this._selectionComboEstado = value;
                OnPropertyChanged("SelectionComboEstado");
            }
        }

        public KeyValuePair<string, string> SelectionComboProyecto
        {
            get { return this._selectionComboProyecto; }
            set
            {
                this._selectionComboProyecto = value;
                OnPropertyChanged("SelectionComboProyecto");
            }
        }

        /// <summary>
        /// Offers the estados in the order Abiertas, Activas, Cerradas and preselects ObraAbierta,
        /// whose label is what loadProyectos checks for emptiness.
        /// </summary>
        public AbrirAnalisisDeCostoViewModel()
        {
            this._itemsComboProyectos = new ObservableCollection<KeyValuePair<string, string>>();
            this._itemsComboEstado = new ObservableCollection<KeyValuePair<EstadoDeObra, string>>();
            _itemsComboEstado.Add(new KeyValuePair<EstadoDeObra, string>(EstadoDeObra.ObraAbierta, Utility.Translator.Translate("Obras Abiertas")));
            _itemsComboEstado.Add(new KeyValuePair<EstadoDeObra, string>(EstadoDeObra.ObraActiva, Utility.Translator.Translate("Obras Activas")));
            _itemsComboEstado.Add(new KeyValuePair<EstadoDeObra, string>(EstadoDeObra.ObraCerrada, Utility.Translator.Translate("Obras Cerradas")));
            SelectionComboEstado = _itemsComboEstado[0];
        }
        public override void init(System.Windows.Threading.Dispatcher uiThread) {
            base.init(uiThread);
        }

        /// <summary>
        /// Builds the report parameters from current state and passes them as the sender of the
        /// given handler; with a null handler the result is built and dropped.
        /// </summary>
        public void aceptar(EventHandler Aceptar)
        {
            // The null sentinel is detected by comparing string forms; on a match the upper bound
            // becomes the current time, raising its change notification before the result is
            // built.
            string hasta = DtpFechaHastaText.ToString();
            DateTime fechaNull = DateUtil.NullValueGenexus;
            if (hasta==fechaNull.ToString())
            {
                DtpFechaHastaText=DateTime.Now;
            }
            ResultadoAnalisisDeCosto resultado = new ResultadoAnalisisDeCosto(BcProyestos,
                                                                               DtpFechaDesdeText,
                                                                               DtpFechaHastaText,
                                                                               CapituloDetalleIsChecked);
            if (Aceptar != null) {
                Aceptar(resultado, new EventArgs());
            }
        }
        /// <summary>
        /// Every element must be a KeyValuePair&lt;string, string&gt; from the project combo, or
        /// the foreach cast throws; a key seen twice makes Dictionary.Add throw, leaving
        /// BcProyestos empty since it is replaced before the loop.
        /// </summary>
        public void addProyectos(ObservableCollection<object> observableCollection)
        {
            Dictionary<string, KeyValuePair<string, string>> proyectos = new Dictionary<string, KeyValuePair<string, string>>();
            BcProyestos = new BusinessContainer<ObraBCtl>();
            foreach (KeyValuePair<string, string> p in observableCollection)
            {
                proyectos.Add(p.Key, p);
            }
            if (proyectos.ContainsKey("-1")) // agrega todo
            {
                foreach (ObraBCtl proyecto in bcloadObras)
                {
                    BcProyestos.Add(proyecto);
                }
            }
            else // agrega lo seleccionado
            {
                // Obras are matched by Codigo, the key of each combo entry; selecting codes A and
                // C from loaded obras A, B, C yields A and C in loaded order, not selection order.
                foreach (ObraBCtl proyecto in bcloadObras)
                {

                    if (proyectos.ContainsKey(proyecto.Codigo))
                    {
                        BcProyestos.Add(proyecto);
                    }
                }
            }
        }

        /// <summary>
        /// Reads obras of the selected estado for the companies already held in empresas, so the
        /// company read must have finished; all three requests share ReadObraBCtlByCallback, and an
        /// estado outside these cases sends nothing.
        /// </summary>
        public void loadComboProyectos()
        {
            try
            {
                auxObras = new BusinessContainer<ObraBCtl>();
                KeyValuePair<EstadoDeObra, string> cedo = SelectionComboEstado;
                switch (cedo.Key)
                {
                    case EstadoDeObra.ObraActiva:
                        {
                            // Only the Activa query is limited by dates; its upper bound is first
                            // moved from the null sentinel to now, as in aceptar.
                            string hasta = DtpFechaHastaText.ToString();
                            DateTime fechaNull = DateUtil.NullValueGenexus;
                            if (hasta == fechaNull.ToString())
                            {
                                DtpFechaHastaText = DateTime.Now;
                            }
                            BrickControlService.Begin("ReadObraBCtlByActivaEmpresas",
                                                      ReadObraBCtlByCallback,
                                                      null,
                                                        new object[] {
                                                                        UserData.UserName,
                                                                        empresas,
                                                                        DtpFechaDesdeText,
                                                                        DtpFechaHastaText
                                                                    });
                            break;
                        }
                    case EstadoDeObra.ObraAbierta:
                        BrickControlService.Begin("ReadObraBCtlByAbiertaEmpresas",
                                ReadObraBCtlByCallback,
                                null,
                                new object[] { UserData.UserName, empresas});
                        break;
                    case EstadoDeObra.ObraCerrada:
                        BrickControlService.Begin("ReadObraBCtlByCerradaEmpresas",
                                ReadObraBCtlByCallback,
                                null,
                                new object[] { UserData.UserName, empresas});
                        break;
                }
            } catch (Exception) {
                // Only a failure while starting the request lands here; service errors arrive
                // later as the callback's ReturnValue.
                IsBusy = false;
                InformException = new Exception(Utility.Translator.Translate("Error en llamada a lectura"));
            }
        }
        /// <summary>
        /// Start of the load chain: it clears companies, obras and combo items from any earlier
        /// load, marks the view busy, and starts the company read whose callback continues with
        /// loadComboProyectos.
        /// </summary>
        public void loadProyectos()
        {
            try
            {
                IsBusy = true;
                empresas = new BusinessContainer<EmpresaBCtl>();
                auxObras = new BusinessContainer<ObraBCtl>();
                bcObras = new BusinessContainer<ObraBCtl>();
                bcloadObras = new BusinessContainer<ObraBCtl>();
                ItemsComboProyectos = new ObservableCollection<KeyValuePair<string, string>>();
                if (!SelectionComboEstado.Value.Equals(string.Empty))
                {
                    // A blank or whitespace Empresa requests every company, sending an empty
                    // string and -1; otherwise only the named company is read.
                    if (Empresa.Trim().Equals(string.Empty))
                    {
                        BrickControlService.Begin("ReadEmpresasBCtl",
                                ReadEmpresasBCtlCallback,
                                null,
                                new object[] { string.Empty, -1 });
                    }
                    else {
                        BrickControlService.Begin("ReadEmpresaBCtl",
                                ReadEmpresaBCtlCallback,
                                null,
                                new object[] { Empresa });
                    }
                }
            } catch (Exception) {
                IsBusy = false;
                InformException = new Exception(Utility.Translator.Translate("Error en llamada a lectura"));
            }
        }

        private void ReadEmpresaBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
            // All handling is posted through UiThread, so bound properties change on that
            // dispatcher's thread.
            UiThread.BeginInvoke(delegate() {
                if (clientEventArgs.ReturnValue is Exception) {
                    Exception e = (Exception)clientEventArgs.ReturnValue;
                    InformException = e;
                    IsBusy = false;
                } else {
                    EmpresaBCtl empresa = clientEventArgs.LoadResult<EmpresaBCtl>();
                    // Adds to the container loadProyectos just emptied, so it ends holding only
                    // this company.
                    empresas.Add(empresa);
                    loadComboProyectos();

                }
            });
        }

        private void ReadEmpresasBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(delegate() {
                if (clientEventArgs.ReturnValue is Exception) {
                    Exception e = (Exception)clientEventArgs.ReturnValue;
                    InformException = e;
                    IsBusy = false;
                } else {
                    empresas = clientEventArgs.LoadResult<BusinessContainer<EmpresaBCtl>>();
                    loadComboProyectos();

                }
            });
        }
        private void ReadObraBCtlByCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(delegate() {
                if (clientEventArgs.ReturnValue is Exception) {
                    Exception e = (Exception)clientEventArgs.ReturnValue;
                    InformException = e;
                    IsBusy = false;
                } else {
                    bcObras = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();
                    bcloadObras = new BusinessContainer<ObraBCtl>();
                    if (!Filtro.Equals(string.Empty))
                    {
                        foreach (ObraBCtl item in bcObras)
                        {
                            // Matching ignores case and the accents RemoveAccentsWithRegEx strips:
                            // the filter and each obra's ObrCodM and Descripcion are uppercased,
                            // de-accented and tested by substring, so Filtro "camión" becomes
                            // "CAMION" and matches Descripcion "Camión grúa" ("CAMION GRUA").
                            string filtro = RemoveAccentsWithRegEx(Filtro.ToUpper());
                            string codigom =RemoveAccentsWithRegEx(item.ObrCodM.ToUpper());
                            string desc = RemoveAccentsWithRegEx(item.Descripcion.ToUpper());
                            if (codigom.Contains(filtro) || desc.Contains(filtro))
                            {
                                bcloadObras.Add(item);
                            }
                        }
                    }
                    else
                    {
                        bcloadObras = bcObras;
                    }
                    _itemsComboProyectos = new ObservableCollection<KeyValuePair<string, string>>();
                    if (bcloadObras.Count > 0)
                    {
                        _itemsComboProyectos.Add(new KeyValuePair<string, string>("-1", Utility.Translator.Translate("Todos")));
                        foreach (ObraBCtl obra in bcloadObras)
                        {
                            _itemsComboProyectos.Add(new KeyValuePair<string, string>(
                                                        obra.Codigo, obra.Descripcion + "  [" + obra.ObrCodM + "]"));
                        }
                        ItemsComboProyectos = _itemsComboProyectos;
                    }
                    // Listeners get the current combo items as sender when loading ends, even if
                    // the list is empty; IsBusy is cleared only after this.
                    if (OnNotifyComplete != null) {
                        OnNotifyComplete(ItemsComboProyectos, new EventArgs());
                    }
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Maps uppercase vowels with acute, grave, diaeresis or circumflex accents, and Ñ, to
        /// plain letters; lowercase accented letters pass through, so callers uppercase first. Each
        /// call builds new Regex objects.
        /// </summary>
        public static string RemoveAccentsWithRegEx(string inputString)        {
            Regex replace_a_Accents = new Regex("[Á|À|Ä|Â]", RegexOptions.Compiled);
            Regex replace_e_Accents = new Regex("[É|È|Ë|Ê]", RegexOptions.Compiled);
            Regex replace_i_Accents = new Regex("[Í|Ì|Ï|Î]", RegexOptions.Compiled);
            Regex replace_o_Accents = new Regex("[Ó|Ò|Ö|Ô]", RegexOptions.Compiled);
            Regex replace_u_Accents = new Regex("[Ú|Ù|Ü|Û]", RegexOptions.Compiled);
            Regex replace_n_Accents = new Regex("[Ñ]", RegexOptions.Compiled);

            inputString = replace_a_Accents.Replace(inputString, "A");
            inputString = replace_e_Accents.Replace(inputString, "E");
            inputString = replace_i_Accents.Replace(inputString, "I");
            inputString = replace_o_Accents.Replace(inputString, "O");
            inputString = replace_u_Accents.Replace(inputString, "U");
            inputString = replace_n_Accents.Replace(inputString, "N");

            return inputString;
        }

    }
}
