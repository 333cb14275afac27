/*
 * Drives a dialog that records a purchase-invoice line either as the grant of a supplier advance
 * or as a deduction against one. All edits go to a copy of the line, so the original stays
 * untouched until the entry is confirmed. The caller sets LineaSeleccionada, calls
 * CrearCopiaDeLineaDeFactura, then InicializarComboTipoMovimiento, which picks a path from the
 * sign of BaseImpOrigen and starts chained service calls whose UI-thread callbacks fill the combos
 * and toggle controls. aceptar validates the entry and raises AsignacionCorrecta.
 * devolverResultadoAsignacionDeCoste then packs the copy's advance fields into a
 * ResultadoImputacion.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Comunes;
    using Zalvovex.Renrerix.Core.ImputacionCostos;
    using Zalvovex.WCFClientCommons;
    using Utility;

    /// <summary>
    /// IsBusy is set before each service call and cleared at the start of its callback. During a
    /// chained load it therefore drops briefly between one step and the next.
    /// </summary>
    public class ImputacionAnticipoViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the result of the "deductions already applied" check for a grant. When true,
        /// aceptar skips the duplicate-code query and accepts the grant directly. It stays false on
        /// any path where that check never runs.
        /// </summary>
        private bool estadoBloqueo;
        /// <summary>
        /// Lets datosVencimientosEnDeduccion request the document types at most once per instance.
        /// Nothing in this class clears it again.
        /// </summary>
        private bool tiposDocumentosCargados;

        /// <summary>
        /// Built in the constructor with exactly two entries: key "A" at index 0 and "D" at index
        /// 1. InicializarComboTipoMovimiento and the constructor select by those positions, not by
        /// key.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> tiposMovimientos;
        private KeyValuePair<string, string> tiposMovimientosSel;

        /// <summary>
        /// Filled by the order callback with a blank entry of key 0 in front, or by
        /// DatosAnticipoRelacionadoCallBack with only the related advance's order.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> pedidosDeCompra;
        private KeyValuePair<long, string> pedidosDeCompraSel;

        /// <summary>
        /// For a deduction the list starts with a blank entry of key 0; for a grant it holds only
        /// the service's types.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> tiposDocumentosCartera;
        private KeyValuePair<long, string> tiposDocumentosCarteraSel;

        /// <summary>
        /// Keyed by advance code. In the deduction path, the selected key becomes the copy's
        /// AnticipoCodigo in ObtenerDatosAnticipoSeleccionado.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> anticiposRelacionados;
        private KeyValuePair<string, string> anticiposRelacionadosSel;

        /// <summary>
        /// The caller's line. The only write to it in this class, apart from the setter, is the tax
        /// code copied back in the deduction branch of aceptar.
        /// </summary>
        private FacturaDeCompraLinea lineaSeleccionada;
        /// <summary>
        /// Working copy that every bound edit goes to. devolverResultadoAsignacionDeCoste reads the
        /// final values from here.
        /// </summary>
        private FacturaDeCompraLinea lineaSeleccionadaCopia;

        /// <summary>
        /// Enable flags bound by the view. The two initialisation paths and the callbacks set them
        /// to lock or unlock groups of controls together.
        /// </summary>
        private bool codigoDeAnticipoIsEnabled;
        private bool relacionadoConPedidoDeCompra;
        private bool relacionadoConProyecto;
        private bool relacionPedidoIsEnabled;
        private bool comboAnticipoRelacionPedidoCompraIsEnabled;
        private bool relacionProyectoIsEnabled;
        private bool ucCodeDescriptionObraIsEnabled;

        private bool cbxFusionarVencimientoIsEnabled;
        private bool comboTipoDocumentoCarteraIsEnabled;
        private bool xamNumericDiasVencimientoIsEnabled;
        private bool cbxDarPorPagadoVencimientoIsEnabled;

        public event System.EventHandler Aceptar;
        /// <summary>
        /// Raised with a null sender once aceptar's checks pass. For a new or unlocked grant it is
        /// raised later, from the duplicate-code callback.
        /// </summary>
        public event System.EventHandler AsignacionCorrecta;

        public ObservableCollection<KeyValuePair<string, string>> TiposMovimientos
        {
            get
            {
                return this.tiposMovimientos;
            }

            set
            {
                this.tiposMovimientos = value;
                this.OnPropertyChanged("TiposMovimientos");
            }
        }

        public KeyValuePair<string, string> TiposMovimientosSel
        {
            get
            {
                return this.tiposMovimientosSel;
            }

            set
            {
                this.tiposMovimientosSel = value;
                this.OnPropertyChanged("TiposMovimientosSel");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> PedidosDeCompra
        {
            get
            {
                return this.pedidosDeCompra;
            }

            set
            {
                this.pedidosDeCompra = value;
                this.OnPropertyChanged("PedidosDeCompra");
            }
        }

        public KeyValuePair<long, string> PedidosDeCompraSel
        {
            get
            {
                return this.pedidosDeCompraSel;
            }

            set
            {
                this.pedidosDeCompraSel = value;
                this.OnPropertyChanged("PedidosDeCompraSel");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> TiposDocumentosCartera
        {
            get
            {
                return this.tiposDocumentosCartera;
            }

            set
            {
                this.tiposDocumentosCartera = value;
                this.OnPropertyChanged("TiposDocumentosCartera");
            }
        }

        public KeyValuePair<long, string> TiposDocumentosCarteraSel
        {
            get
            {
                return this.tiposDocumentosCarteraSel;
            }

            set
            {
                this.tiposDocumentosCarteraSel = value;
                this.OnPropertyChanged("TiposDocumentosCarteraSel");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> AnticiposRelacionados
        {
            get
            {
                return this.anticiposRelacionados;
            }

            set
            {
                this.anticiposRelacionados = value;
                this.OnPropertyChanged("AnticiposRelacionados");
            }
        }

        public KeyValuePair<string, string> AnticiposRelacionadosSel
        {
            get
            {
                return this.anticiposRelacionadosSel;
            }

            set
            {
                this.anticiposRelacionadosSel = value;
                this.OnPropertyChanged("AnticiposRelacionadosSel");
            }
        }

        public FacturaDeCompraLinea LineaSeleccionada
        {
            get
            {
                return this.lineaSeleccionada;
            }

            set
            {
                this.lineaSeleccionada = value;
                this.OnPropertyChanged("LineaSeleccionada");
            }
        }

        public FacturaDeCompraLinea LineaSeleccionadaCopia
        {
            get
            {
                return this.lineaSeleccionadaCopia;
            }

            set
            {
                this.lineaSeleccionadaCopia = value;
                this.OnPropertyChanged("LineaSeleccionadaCopia");
            }
        }

        /// <summary>
        /// From here to DarVencimientoPorPagado the properties read and write
        /// LineaSeleccionadaCopia. Reading any of them before CrearCopiaDeLineaDeFactura has run
        /// dereferences a null copy.
        /// </summary>
        public string CodigoDeAnticipo
        {
            get { return this.lineaSeleccionadaCopia.AnticipoCodigo; }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoCodigo = value;
                this.OnPropertyChanged("CodigoDeAnticipo");
            }
        }

        public string CodigoDeProyecto
        {
            get { return this.lineaSeleccionadaCopia.AnticipoObra; }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoObra = value;
                this.OnPropertyChanged("CodigoDeProyecto");
            }
        }

        /// <summary>
        /// A value of 0 means no order. aceptar loads it from PedidosDeCompraSel.Key, so the blank
        /// combo entry yields 0.
        /// </summary>
        public long CodigoDePedido
        {
            get { return this.lineaSeleccionadaCopia.AnticipoPCompraId; }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoPCompraId = value;
                this.OnPropertyChanged("CodigoDePedido");
            }
        }

        public bool FusionarVencimientos
        {
            get { return this.lineaSeleccionadaCopia.AnticipoFusionarVtos; }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoFusionarVtos = value;
                this.OnPropertyChanged("FusionarVencimientos");
            }
        }

        /// <summary>
        /// A value of 0 means no type. It comes from TiposDocumentosCarteraSel.Key, so the blank
        /// deduction entry yields 0.
        /// </summary>
        public long TipoDocumentoCartera
        {
            get { return this.lineaSeleccionadaCopia.AnticipoTipoDocumentoId; }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoTipoDocumentoId = value;
                this.OnPropertyChanged("TipoDocumentoCartera");
            }
        }

        /// <summary>
        /// Exposed as double for the numeric editor and stored as int. Convert.ToInt32 rounds half
        /// to even, so 2.5 stores 2 and 3.5 stores 4.
        /// </summary>
        public double DiasVencimientoAnticipo
        {
            get { return Convert.ToDouble(this.lineaSeleccionadaCopia.AnticipoDiasVencimiento); }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoDiasVencimiento = Convert.ToInt32(value);
                this.OnPropertyChanged("DiasVencimientoAnticipo");
            }
        }

        public bool DarVencimientoPorPagado
        {
            get { return this.lineaSeleccionadaCopia.AnticipoDarPorPagado; }
            set
            {
                this.lineaSeleccionadaCopia.AnticipoDarPorPagado = value;
                this.OnPropertyChanged("DarVencimientoPorPagado");
            }
        }

        public bool CodigoDeAnticipoIsEnabled
        {
            get
            {
                return this.codigoDeAnticipoIsEnabled;
            }

            set
            {
                this.codigoDeAnticipoIsEnabled = value;
                this.OnPropertyChanged("CodigoDeAnticipoIsEnabled");
            }
        }

        /// <summary>
        /// RelacionadoConPedidoDeCompra and RelacionadoConProyecto act as a radio pair: wherever
        /// this class sets one, it sets the other to the opposite. The one exception is the
        /// deduction setup, which clears both.
        /// </summary>
        public bool RelacionadoConPedidoDeCompra
        {
            get
            {
                return this.relacionadoConPedidoDeCompra;
            }

            set
            {
                this.relacionadoConPedidoDeCompra = value;
                this.OnPropertyChanged("RelacionadoConPedidoDeCompra");
            }
        }

        public bool RelacionadoConProyecto
        {
            get
            {
                return this.relacionadoConProyecto;
            }

            set
            {
                this.relacionadoConProyecto = value;
                this.OnPropertyChanged("RelacionadoConProyecto");
            }
        }

        public bool RelacionPedidoIsEnabled
        {
            get
            {
                return this.relacionPedidoIsEnabled;
            }

            set
            {
                this.relacionPedidoIsEnabled = value;
                this.OnPropertyChanged("RelacionPedidoIsEnabled");
            }
        }

        public bool ComboAnticipoRelacionPedidoCompraIsEnabled
        {
            get
            {
                return this.comboAnticipoRelacionPedidoCompraIsEnabled;
            }

            set
            {
                this.comboAnticipoRelacionPedidoCompraIsEnabled = value;
                this.OnPropertyChanged("ComboAnticipoRelacionPedidoCompraIsEnabled");
            }
        }

        public bool RelacionProyectoIsEnabled
        {
            get
            {
                return this.relacionProyectoIsEnabled;
            }

            set
            {
                this.relacionProyectoIsEnabled = value;
                this.OnPropertyChanged("RelacionProyectoIsEnabled");
            }
        }

        public bool UcCodeDescriptionObraIsEnabled
        {
            get
            {
                return this.ucCodeDescriptionObraIsEnabled;
            }

            set
            {
                this.ucCodeDescriptionObraIsEnabled = value;
                this.OnPropertyChanged("UcCodeDescriptionObraIsEnabled");
            }
        }

        public bool CbxFusionarVencimientoIsEnabled
        {
            get
            {
                return this.cbxFusionarVencimientoIsEnabled;
            }

            set
            {
                this.cbxFusionarVencimientoIsEnabled = value;
                this.OnPropertyChanged("CbxFusionarVencimientoIsEnabled");
            }
        }

        public bool ComboTipoDocumentoCarteraIsEnabled
        {
            get
            {
                return this.comboTipoDocumentoCarteraIsEnabled;
            }

            set
            {
                this.comboTipoDocumentoCarteraIsEnabled = value;
                this.OnPropertyChanged("ComboTipoDocumentoCarteraIsEnabled");
            }
        }

        public bool XamNumericDiasVencimientoIsEnabled
        {
            get
            {
                return this.xamNumericDiasVencimientoIsEnabled;
            }

            set
            {
                this.xamNumericDiasVencimientoIsEnabled = value;
                this.OnPropertyChanged("XamNumericDiasVencimientoIsEnabled");
            }
        }

        public bool CbxDarPorPagadoVencimientoIsEnabled
        {
            get
            {
                return this.cbxDarPorPagadoVencimientoIsEnabled;
            }

            set
            {
                this.cbxDarPorPagadoVencimientoIsEnabled = value;
                this.OnPropertyChanged("CbxDarPorPagadoVencimientoIsEnabled");
            }
        }
        #region INICIALIZACION
        /// <summary>
        /// Builds the fixed movement types with translated labels and preselects the grant. The
        /// data itself is only loaded later, through InicializarComboTipoMovimiento.
        /// </summary>
        public ImputacionAnticipoViewModel()
        {
            this.tiposMovimientos = new ObservableCollection<KeyValuePair<string, string>>();
            this.tiposMovimientos.Add(new KeyValuePair<string, string>("A", Translator.Translate("Concesión de anticipo") + " (+)"));
            this.tiposMovimientos.Add(new KeyValuePair<string, string>("D", Translator.Translate("Deducción de anticipo") + " (-)"));
            // Writes the field directly, so no change notification is raised during construction.
            this.tiposMovimientosSel = this.tiposMovimientos[0];
        }

        /// <summary>
        /// Must run after LineaSeleccionada is assigned and before anything reads the copy-backed
        /// properties. A fresh instance is filled by Copy from the original, so earlier edits are
        /// discarded.
        /// </summary>
        public void CrearCopiaDeLineaDeFactura()
        {
            this.LineaSeleccionadaCopia = new FacturaDeCompraLinea();
            this.LineaSeleccionadaCopia.Copy(LineaSeleccionada);
        }

        /// <summary>
        /// Chooses the path from the sign of the line's base amount. For example, BaseImpOrigen
        /// -150 selects index 1 and type "D" and sets up a deduction, while 0 or 200 selects index
        /// 0 and type "A" and sets up a grant.
        /// </summary>
        public void InicializarComboTipoMovimiento()
        {
            if (this.lineaSeleccionadaCopia.BaseImpOrigen < 0)
            {
                this.tiposMovimientosSel = this.tiposMovimientos[1];
                this.lineaSeleccionadaCopia.AnticipoTipo = "D";
                this.inicializarControlesDeduccionAnticipo();
            }
            else if (this.lineaSeleccionadaCopia.BaseImpOrigen >= 0)
            {
                this.tiposMovimientosSel = this.tiposMovimientos[0];
                this.lineaSeleccionadaCopia.AnticipoTipo = "A";
                this.inicializarControlesConcesionAnticipo();
            }
        }

        /// <summary>
        /// Sets up the grant path. Vencimiento merging does not apply, so merging is forced off and
        /// its checkbox is disabled, while the document type, days and paid controls are enabled.
        /// </summary>
        private void inicializarControlesConcesionAnticipo()
        {
            this.FusionarVencimientos = false;
            this.CbxFusionarVencimientoIsEnabled = false;
            this.ComboTipoDocumentoCarteraIsEnabled = true;
            this.XamNumericDiasVencimientoIsEnabled = true;
            this.CbxDarPorPagadoVencimientoIsEnabled = true;
            // A blank code marks a new grant. All relation controls are enabled and the order
            // combo is loaded straight away.
            if (string.IsNullOrEmpty(this.CodigoDeAnticipo) || string.IsNullOrWhiteSpace(this.CodigoDeAnticipo))
            {
                this.esAnticipoNuevo();
            }

            // Chooses the project or order radio button from whether the copy already carries a
            // project code.
            this.inicializarRelacionAnticipo();
            // An existing code first asks the service whether deductions were already applied to
            // this advance. That callback sets the lock and then loads the orders, so the order
            // combo is requested exactly once on either branch.
            if (!string.IsNullOrWhiteSpace(this.lineaSeleccionadaCopia.AnticipoCodigo) && !string.IsNullOrWhiteSpace(
                                                                                              this.lineaSeleccionadaCopia
                                                                                                  .AnticipoCodigo))
            {
                this.IsBusy = true;
                BrickControlService.Begin(
                    "AnticipoConDeduccionesYaAplicadas",
                    this.verificarAnticipoConDeduccionesYaAplicadasCostoCallback,
                    null, 
                    this.LineaSeleccionadaCopia.Empresa,
                    this.lineaSeleccionadaCopia.CodProveedor,
                    this.lineaSeleccionadaCopia.AnticipoCodigo);
            }
        }

        /// <summary>
        /// Handles the deduction check. When a grant already has deductions, the code, the relation
        /// choice, the order combo and the project control are all disabled so the advance's
        /// identity cannot change.
        /// </summary>
        private void verificarAnticipoConDeduccionesYaAplicadasCostoCallback(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var res = clientEventArgs.LoadResult<bool>();
                            // Kept for aceptar, which then skips the duplicate-code query.
                            this.estadoBloqueo = res;
                            if (this.lineaSeleccionadaCopia.AnticipoTipo == "A" && res)
                            {
                                this.CodigoDeAnticipoIsEnabled = false;
                                this.RelacionPedidoIsEnabled = false;
                                this.ComboAnticipoRelacionPedidoCompraIsEnabled = false;
                                this.RelacionProyectoIsEnabled = false;
                                this.UcCodeDescriptionObraIsEnabled = false;
                            }
                            else
                            {
                                this.CodigoDeAnticipoIsEnabled = true;
                                this.RelacionPedidoIsEnabled = true;
                                this.ComboAnticipoRelacionPedidoCompraIsEnabled = true;
                                this.RelacionProyectoIsEnabled = true;
                                this.UcCodeDescriptionObraIsEnabled = true;
                            }
                        }

                        // Runs even when the service returned an exception. The load chain goes on
                        // with the enable flags left as they were.
                        this.cargarComboPedidosDeCompra();
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Unlocks every relation control for a new grant and starts the order load. The document
        /// types then follow from the order callback.
        /// </summary>
        private void esAnticipoNuevo()
        {
            this.CodigoDeAnticipoIsEnabled = true;
            this.RelacionPedidoIsEnabled = true;
            this.ComboAnticipoRelacionPedidoCompraIsEnabled = true;
            this.RelacionProyectoIsEnabled = true;
            this.UcCodeDescriptionObraIsEnabled = true;
            this.cargarComboPedidosDeCompra();
        }

        /// <summary>
        /// Requests the orders that can be linked to an advance for the copy's company, supplier
        /// and origin currency. The current culture's name and short date pattern are sent along
        /// with them.
        /// </summary>
        private void cargarComboPedidosDeCompra()
        {
            this.IsBusy = true;
            var cultura = new CulturaInfo()
                              {
                                  CodigoCultura = Thread.CurrentThread.CurrentCulture.Name,
                                  FormatoFecha = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern
                              };
            BrickControlService.Begin(
                "PedidosCompraAVincularConAnticipo",
                this.pedidosCompraAVincularConAnticipoCallBack,
                null,
                this.lineaSeleccionadaCopia.Empresa,
                this.lineaSeleccionadaCopia.CodProveedor,
                this.lineaSeleccionadaCopia.MonedaOrigen,
                cultura);
        }

        /// <summary>
        /// Rebuilds the order combo with a blank key-0 entry first and reselects the copy's order
        /// if it is listed. For example, with service result {10:"P10", 20:"P20"} and
        /// AnticipoPCompraId 20, the list is [0," "],[10],[20], cont reaches 2 on order 20, and
        /// index 2 is selected.
        /// </summary>
        private void pedidosCompraAVincularConAnticipoCallBack(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var res = clientEventArgs.LoadResult<Dictionary<long,string>>();
                            // Stays 0 when there is no stored order or no match, which selects the
                            // blank entry.
                            int pos = 0;
                            this.PedidosDeCompra = new ObservableCollection<KeyValuePair<long, string>>();
                            this.PedidosDeCompra.Add(new KeyValuePair<long, string>(0," "));
                            if (res.Count > 0)
                            {
                            // Starts at 1 because index 0 is taken by the blank entry.
                            int cont = 1;
                                foreach (var pedidoDeCompra in res)
                                {
                                    this.PedidosDeCompra.Add(new KeyValuePair<long, string>(pedidoDeCompra.Key, pedidoDeCompra.Value));
                                    
                                    if (this.lineaSeleccionadaCopia.AnticipoPCompraId != 0 && pedidoDeCompra.Key == this.lineaSeleccionadaCopia.AnticipoPCompraId)
                                    {
                                        pos = cont;
                                    }

                                    cont++;
                                }

                                this.PedidosDeCompraSel = this.PedidosDeCompra[pos];
                            }
                            else
                            {
                                // With no orders from the service, only the blank entry exists and
                                // it is selected.
                                this.PedidosDeCompraSel = this.PedidosDeCompra[pos];
                            }
                        }
                        // Continues the chain to the document types whether or not the order
                        // result was usable.
                        this.cargarTiposDeDocumentos();
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Loads all wallet document types; the empty string and 0 are passed as the call's two
        /// arguments.
        /// </summary>
        private void cargarTiposDeDocumentos()
        {
            this.IsBusy = true;
            BrickControlService.Begin(
                "ReadTiposDocumentosCartera",
                this.readTiposDocumentosCarteraCallBack,
                null,
                string.Empty, 0);
        }

        /// <summary>
        /// Rebuilds the document type combo and reselects the copy's stored type. For a deduction,
        /// a blank entry sits at index 0 and counting starts at 1; for a grant there is no blank
        /// and counting starts at 0. So with types [5,7] and stored id 7, a deduction selects index
        /// 2 and a grant selects index 1.
        /// </summary>
        private void readTiposDocumentosCarteraCallBack(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var res = clientEventArgs.LoadResult<BusinessContainer<TiposDocumentosCartera>>();
                            int pos = 0;
                            int cont = 0;
                            this.TiposDocumentosCartera = new ObservableCollection<KeyValuePair<long, string>>();
                            // The blank entry is only offered for a deduction, where merging
                            // vencimientos can make the type optional.
                            if (this.lineaSeleccionadaCopia.AnticipoTipo == "D")
                            {
                                this.TiposDocumentosCartera.Add(new KeyValuePair<long, string>(0, " "));
                            }
                            if (res.Count > 0)
                            {
                                if (this.lineaSeleccionadaCopia.AnticipoTipo == "D")
                                {
                                cont++;
                                }
                                foreach (var tiposDocumentosCartera in res)
                                {
                                    this.TiposDocumentosCartera.Add(
                                        new KeyValuePair<long, string>(
                                            tiposDocumentosCartera.Id,
                                            tiposDocumentosCartera.Descripcion));
                                    if (this.lineaSeleccionadaCopia.AnticipoTipoDocumentoId != 0
                                        && tiposDocumentosCartera.Id
                                        == this.lineaSeleccionadaCopia.AnticipoTipoDocumentoId)
                                    {
                                        // With no stored type or no match, pos stays 0. That means
                                        // the blank entry for a deduction and the first real type
                                        // for a grant.
                                        pos = cont;
                                    }

                                    cont++;
                                }

                                this.TiposDocumentosCarteraSel = this.TiposDocumentosCartera[pos];
                            }
                            else
                            {
                                this.TiposDocumentosCarteraSel = this.TiposDocumentosCartera[pos];
                            }
                        }
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// A non-blank project code on the copy sets the project relation. Otherwise the order
        /// relation is chosen, so a grant always starts with one of the two selected.
        /// </summary>
        private void inicializarRelacionAnticipo()
        {
            if (!string.IsNullOrEmpty(this.LineaSeleccionadaCopia.AnticipoObra) && !string.IsNullOrWhiteSpace(
                                                                                      this.lineaSeleccionadaCopia
                                                                                          .AnticipoObra))
            {
                this.RelacionadoConProyecto = true;
                this.RelacionadoConPedidoDeCompra = false;
            }
            else
            {
                this.RelacionadoConProyecto = false;
                this.RelacionadoConPedidoDeCompra = true;
            }
        }

        #endregion INICIALIZACION
        #region ACEPTAR
        /// <summary>
        /// Validates the copy and raises AsignacionCorrecta if everything passes. retorno records
        /// the first failure, so at most one warning is shown per call. Only the copy's
        /// combo-backed fields and, for a deduction, the original's tax code are changed here.
        /// </summary>
        public void aceptar()
        {
            bool retorno = false;
            // Pulls the combo selections into the copy before validating. A blank selection
            // therefore reads as 0.
            this.CodigoDePedido = this.PedidosDeCompraSel.Key;
            this.TipoDocumentoCartera = this.TiposDocumentosCarteraSel.Key;

            // Grant checks run in order: project code when related to a project, a non-zero order
            // when related to an order, at least one relation, and a non-blank advance code.
            if (this.lineaSeleccionadaCopia.AnticipoTipo == "A")
            {
                if (this.RelacionadoConProyecto && (!retorno))
                {
                    // SI RELACIONADO CON PROYECTO TIENEN QUE ESTAR LOS CAMPOS CODIGO DE PROYECTO Y
                    // DESCRIPCION PROYECTO
                    if (this.CodigoDeProyecto == null || string.IsNullOrEmpty(this.CodigoDeProyecto)
                        || string.IsNullOrWhiteSpace(this.CodigoDeProyecto))
                    {
                        retorno = true;
                        new ChWinZalvovexMessageBox(
                            Translator.Translate("Información"),
                            Translator.Translate("Debe relacionar con un Proyecto"),
                            InformMessageType.Warning,
                            InformMessageButton.OK).Show();
                    }
                }
                if (this.RelacionadoConPedidoDeCompra && !retorno)
                {
                    // SI RELACIONADO CON PEDIDO DE COMPRA EN EL COMBO PEDIDO DE COMPRA DEBE HABER UNO
                    // SELECCIONADO 
                    if(this.CodigoDePedido == 0)
                    {
                        retorno = true;
                        new ChWinZalvovexMessageBox(
                            Translator.Translate("Información"),
                            Translator.Translate("Debe relacionar con un Pedido de Compra"),
                            InformMessageType.Warning,
                            InformMessageButton.OK).Show();
                    }
                }

                if (!this.RelacionadoConProyecto && !this.RelacionadoConPedidoDeCompra && !retorno)
                {
                    // SI NO ESTA RELACIONADO NI CON PROYECTO NI CON PEDIDO DE COMPRA SELECCIONADO EL
                    // RADIOBUTTON CORRESPONDIENTE
                    retorno = true;
                    new ChWinZalvovexMessageBox(
                        Translator.Translate("Información"),
                        Translator.Translate("Debe relacionar con un Proyecto o con un Pedido de Compra"),
                        InformMessageType.Warning,
                        InformMessageButton.OK).Show();
                }

                if (this.CodigoDeAnticipo == null || string.IsNullOrEmpty(this.CodigoDeAnticipo)
                    || string.IsNullOrWhiteSpace(this.CodigoDeAnticipo))
                {
                    // EL CAMPO CODIGO ANTICIPO ES OBLIGATORIO
                    if (!retorno)
                    {
                        retorno = true;
                        new ChWinZalvovexMessageBox(
                            Translator.Translate("Información"),
                            Translator.Translate("Debe indicar un Código de Anticipo"),
                            InformMessageType.Warning,
                            InformMessageButton.OK).Show();
                    }
                }

                // An unlocked grant is accepted only after the service confirms that no other
                // advance uses this code for the company, supplier and invoice. That callback
                // raises AsignacionCorrecta.
                if (!retorno && this.LineaSeleccionadaCopia.AnticipoTipo == "A" && !this.estadoBloqueo)
                {
                    this.IsBusy = true;
                    BrickControlService.Begin(
                        "ExisteAnticipoEmpresaProveedorCodigoAnticipo",
                        this.existeAnticipoEmpresaProveedorCodigoAnticipo,
                        null,
                        this.lineaSeleccionadaCopia.Empresa,
                        this.lineaSeleccionadaCopia.TipoDocumento,
                        this.lineaSeleccionadaCopia.CodProveedor,
                        this.lineaSeleccionadaCopia.NroFactura,
                        this.CodigoDeAnticipo);
                }

                // A locked grant cannot have changed its code, so it is accepted without the
                // duplicate query.
                if (!retorno && this.LineaSeleccionadaCopia.AnticipoTipo == "D"
                    || !retorno && this.LineaSeleccionadaCopia.AnticipoTipo == "A" && this.estadoBloqueo)
                {
                    if (this.AsignacionCorrecta != null)
                    {
                        this.AsignacionCorrecta(null, new EventArgs());
                    }
                }
            }

            // Deduction checks: a related advance must be chosen and the list must not be empty.
            // The document type is required unless vencimientos are merged.
            if (this.lineaSeleccionadaCopia.AnticipoTipo == "D")
            {
                if (this.CodigoDeAnticipo == null || string.IsNullOrEmpty(this.CodigoDeAnticipo)
                    || string.IsNullOrWhiteSpace(this.CodigoDeAnticipo)
                    || this.AnticiposRelacionados.Count == 0)
                {
                    // EL CAMPO CODIGO ANTICIPO ES OBLIGATORIO
                    if (!retorno)
                    {
                        retorno = true;
                        new ChWinZalvovexMessageBox(
                            Translator.Translate("Información"),
                            Translator.Translate("Debe relacionar la deducción con un Anticipo"),
                            InformMessageType.Warning,
                            InformMessageButton.OK).Show();
                    }
                }

                // Type 0 comes from the blank entry. With FusionarVencimientos true the missing
                // type is accepted.
                if (this.TipoDocumentoCartera == 0 || this.TiposDocumentosCartera.Count == 0)
                {
                    //// SI NO FUSIONAR VENCIMIENTOS ENTONCES EL CAMPO TIPO DOCUMENTO CARTERA ES OBLIGATORIO 
                    if (!this.FusionarVencimientos && !retorno)
                    {
                        retorno = true;
                        new ChWinZalvovexMessageBox(
                            Translator.Translate("Información"),
                            Translator.Translate("Debe seleccionar un Tipo de Documento"),
                            InformMessageType.Warning,
                            InformMessageButton.OK).Show();
                    }
                }

                if (!retorno)
                {
                    // Copies back a tax code that DatosAnticipoRelacionadoCallBack may have
                    // replaced on the copy, before signalling acceptance.
                    if (this.LineaSeleccionadaCopia.CodIva != this.LineaSeleccionada.CodIva)
                    {
                        this.LineaSeleccionada.CodIva = this.LineaSeleccionadaCopia.CodIva;
                    }
                    
                    if (this.AsignacionCorrecta != null)
                    {
                        this.AsignacionCorrecta(null, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Shows a warning and stops if the code already exists. Otherwise it raises
        /// AsignacionCorrecta. A service exception ends the flow with neither a message nor the
        /// event.
        /// </summary>
        private void existeAnticipoEmpresaProveedorCodigoAnticipo(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var res = clientEventArgs.LoadResult<bool>();
                            if (res)
                            {
                                //// SI EXISTE ENTONCES DA UN MENSAJE
                                new ChWinZalvovexMessageBox(
                                    Translator.Translate("Información"),
                                    Translator.Translate("Ya existe otro Anticipo con el mismo código."),
                                    InformMessageType.Warning,
                                    InformMessageButton.OK).Show();
                            }
                            else if (this.AsignacionCorrecta != null)
                            {
                                this.AsignacionCorrecta(null, new EventArgs());
                            }
                        }
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Clears whichever relation was not chosen, then calls the supplied handler with the
        /// ResultadoImputacion as sender. The handler is this method's parameter, not the class
        /// event of the same name.
        /// </summary>
        public void devolverResultadoAsignacionDeCoste(System.EventHandler Aceptar)
        {
            this.ajustarValoresAlConfirmar();
            ResultadoImputacion resultado = 
                new ResultadoImputacion(
                    this.LineaSeleccionadaCopia.AnticipoTipo, 
                    this.LineaSeleccionadaCopia.AnticipoCodigo,
                    this.lineaSeleccionadaCopia.AnticipoObra,
                    this.LineaSeleccionadaCopia.AnticipoPCompraEmp,
                    this.LineaSeleccionadaCopia.AnticipoPCompraTipo,
                    this.LineaSeleccionadaCopia.AnticipoPCompraId,
                    this.LineaSeleccionadaCopia.AnticipoFusionarVtos,
                    this.LineaSeleccionadaCopia.AnticipoTipoDocumentoId,
                    this.LineaSeleccionadaCopia.AnticipoDiasVencimiento,
                    this.LineaSeleccionadaCopia.AnticipoDarPorPagado);
            if (resultado != null)
            {
                Aceptar(resultado, new EventArgs());
            }
        }

        /// <summary>
        /// For a project relation, the order company, type and id are blanked. For an order
        /// relation, the project is blanked and the order is stamped with the copy's company and
        /// type "P". For a deduction both flags are usually false, so the fields stay as loaded.
        /// </summary>
        private void ajustarValoresAlConfirmar()
        {
            if (this.RelacionadoConProyecto)
            {
                this.LineaSeleccionadaCopia.AnticipoPCompraEmp = string.Empty;
                this.LineaSeleccionadaCopia.AnticipoPCompraTipo = string.Empty;
                this.LineaSeleccionadaCopia.AnticipoPCompraId = 0;
            }

            if (this.RelacionadoConPedidoDeCompra)
            {
                this.LineaSeleccionadaCopia.AnticipoObra = string.Empty;
                this.LineaSeleccionadaCopia.AnticipoPCompraEmp = this.LineaSeleccionadaCopia.Empresa;
                this.LineaSeleccionadaCopia.AnticipoPCompraTipo = "P";
            }
        }
        #endregion ACEPTAR

        /// <summary>
        /// Sets up the deduction path. The relation is inherited from the chosen advance, so both
        /// relation radios and their inputs are disabled and cleared; only the merge checkbox is
        /// enabled.
        /// </summary>
        private void inicializarControlesDeduccionAnticipo()
        {
            this.RelacionProyectoIsEnabled = false;
            this.RelacionPedidoIsEnabled = false;
            this.RelacionadoConPedidoDeCompra = false;
            this.RelacionadoConProyecto = false;
            this.ComboAnticipoRelacionPedidoCompraIsEnabled = false;
            this.UcCodeDescriptionObraIsEnabled = false;

            this.CbxFusionarVencimientoIsEnabled = true;
            // An existing deduction restores its vencimiento settings through the properties and
            // applies the matching enable rules. Those rules may also start the document type
            // load.
            if (!string.IsNullOrEmpty(this.lineaSeleccionadaCopia.AnticipoCodigo) && !string.IsNullOrWhiteSpace(
                                                                                         this.lineaSeleccionadaCopia
                                                                                             .AnticipoCodigo))
            {
                this.FusionarVencimientos = this.lineaSeleccionadaCopia.AnticipoFusionarVtos;
                this.DiasVencimientoAnticipo = this.lineaSeleccionadaCopia.AnticipoDiasVencimiento;
                this.DarVencimientoPorPagado = this.lineaSeleccionadaCopia.AnticipoDarPorPagado;
                this.datosVencimientosEnDeduccion();
            }
            else
            {
                // A new deduction defaults to merged vencimientos. The document types are then not
                // loaded until merging is turned off.
                this.FusionarVencimientos = true;
            }

            var cultura = new CulturaInfo()
                              {
                                  CodigoCultura = Thread.CurrentThread.CurrentCulture.Name, 
                                  FormatoFecha = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern
                              };
            // Loads the granted advances this deduction can relate to, for the copy's company,
            // supplier and origin currency.
            this.IsBusy = true;
            BrickControlService.Begin(
                "AnticiposConcedidosRelacionadosEmpresaProveedorMonedaOrigen",
                this.AnticiposConcedidosRelacionadosEmpresaProveedorMonedaOrigenCallBack,
                null,
                this.lineaSeleccionadaCopia.Empresa, 
                this.lineaSeleccionadaCopia.CodProveedor, 
                this.lineaSeleccionadaCopia.MonedaOrigen, 
                cultura);
        }

        /// <summary>
        /// Fills the advance combo and reselects the copy's stored code. With no stored code or no
        /// match the first advance is selected. An empty result leaves the list empty and the
        /// selection unchanged, which aceptar then rejects.
        /// </summary>
        private void AnticiposConcedidosRelacionadosEmpresaProveedorMonedaOrigenCallBack(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var res = clientEventArgs.LoadResult<Dictionary<string,string>>();
                            this.AnticiposRelacionados = new ObservableCollection<KeyValuePair<string, string>>();
                            if (res.Count > 0)
                            {
                                int pos = 0;
                                int cont = 0;
                                foreach (var anticipo in res)
                                {
                                    this.AnticiposRelacionados.Add(new KeyValuePair<string, string>(anticipo.Key, anticipo.Value));
                                    if (!string.IsNullOrEmpty(this.lineaSeleccionadaCopia.AnticipoCodigo) && !string.IsNullOrWhiteSpace(
                                                                                                       this.lineaSeleccionadaCopia
                                                                                                           .AnticipoCodigo))
                                    {
                                        if (anticipo.Key == this.lineaSeleccionadaCopia.AnticipoCodigo)
                                        {
                                            pos = cont;
                                        }
                                    }

                                    cont++;
                                }

                                this.AnticiposRelacionadosSel = this.AnticiposRelacionados[pos];
                            }
                        }
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Does nothing when there are no advances. Otherwise it stores the selected advance's code
        /// on the copy and asks the service for that advance's relation and tax data.
        /// </summary>
        public void ObtenerDatosAnticipoSeleccionado()
        {
            if (this.AnticiposRelacionados.Count > 0)
            {
                this.lineaSeleccionadaCopia.AnticipoCodigo = this.AnticiposRelacionadosSel.Key;
                var cultura = new CulturaInfo()
                                  {
                                      CodigoCultura = Thread.CurrentThread.CurrentCulture.Name, 
                                      FormatoFecha = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern
                                  };
                this.IsBusy = true;
                BrickControlService.Begin(
                    "DatosAnticipoRelacionado",
                    this.DatosAnticipoRelacionadoCallBack,
                    null,
                    this.lineaSeleccionadaCopia.Empresa,
                    this.lineaSeleccionadaCopia.CodProveedor,
                    this.lineaSeleccionadaCopia.MonedaOrigen,
                    this.lineaSeleccionadaCopia.AnticipoCodigo,
                    cultura);
            }
        }

        /// <summary>
        /// Reads a positional list from the service: item 0 is "PRO" or "PED", item 1 the project
        /// code, item 2 the order id, item 3 the order label, and item 4 the tax code.
        /// </summary>
        private void DatosAnticipoRelacionadoCallBack(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var res = clientEventArgs.LoadResult<List<string>>();
                            if (res.Count > 0)
                            {
                                // Project relation: the project code is taken over, all order
                                // fields are zeroed, and the order combo is emptied.
                                if (res[0] == "PRO")
                                {
                                    this.RelacionadoConProyecto = true;
                                    this.RelacionadoConPedidoDeCompra = false;
                                    this.CodigoDeProyecto = res[1];
                                    this.lineaSeleccionadaCopia.AnticipoObra = res[1];
                                    this.CodigoDePedido = 0;
                                    this.lineaSeleccionadaCopia.AnticipoPCompraEmp = string.Empty;
                                    this.lineaSeleccionadaCopia.AnticipoPCompraTipo = string.Empty;
                                    this.lineaSeleccionadaCopia.AnticipoPCompraId = 0;

                                    this.PedidosDeCompra?.Clear();
                                }

                                // Order relation: the order combo is replaced by just this order,
                                // and it is selected so aceptar reads its id back. Item 2 must
                                // parse as a long, for example "1234" becomes 1234.
                                if (res[0] == "PED")
                                {
                                    this.RelacionadoConPedidoDeCompra = true;
                                    this.RelacionadoConProyecto = false;
                                    this.CodigoDePedido = Convert.ToInt64(res[2]);
                                    this.lineaSeleccionadaCopia.AnticipoPCompraEmp = this.lineaSeleccionadaCopia.Empresa;
                                    this.lineaSeleccionadaCopia.AnticipoPCompraTipo = "P";
                                    this.lineaSeleccionadaCopia.AnticipoPCompraId = this.CodigoDePedido;
                                    this.PedidosDeCompra = new ObservableCollection<KeyValuePair<long, string>>();
                                    this.PedidosDeCompra.Add(new KeyValuePair<long, string>(this.CodigoDePedido, res[3]));
                                    this.PedidosDeCompraSel = this.PedidosDeCompra[0];
                                    this.CodigoDeProyecto = string.Empty;
                                    this.lineaSeleccionadaCopia.AnticipoObra = string.Empty;
                                }
                            }

                            // A non-blank tax code that differs from the copy's replaces it.
                            // aceptar later carries it over to the original line.
                            if ((!string.IsNullOrEmpty(res[4]) && !string.IsNullOrWhiteSpace(res[4])) && res[4] != this.lineaSeleccionadaCopia.CodIva)
                            {
                                this.lineaSeleccionadaCopia.CodIva = res[4];
                            }

                        }
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Applies the merge setting to the vencimiento controls. When merging, days and paid are
        /// reset to 0 and false, because the deduction's vencimientos are not entered separately.
        /// </summary>
        public void datosVencimientosEnDeduccion()
        {
            if (!this.FusionarVencimientos)
            {
                this.ComboTipoDocumentoCarteraIsEnabled = true;
                this.XamNumericDiasVencimientoIsEnabled = true;
                this.CbxDarPorPagadoVencimientoIsEnabled = true;
            }
            else
            {
                this.ComboTipoDocumentoCarteraIsEnabled = false;
                this.XamNumericDiasVencimientoIsEnabled = false;
                this.CbxDarPorPagadoVencimientoIsEnabled = false;
                this.DiasVencimientoAnticipo = 0;
                this.DarVencimientoPorPagado = false;
            }

            // The first time merging is off for a deduction, the document types are loaded so a
            // type can be chosen.
            if (!this.FusionarVencimientos && !this.tiposDocumentosCargados
                && this.lineaSeleccionadaCopia.AnticipoTipo == "D")
            {
                this.tiposDocumentosCargados = true;
                this.IsBusy = true;
                BrickControlService.Begin(
                    "ReadTiposDocumentosCartera",
                    this.readTiposDocumentosCarteraCallBack,
                    null,
                    string.Empty,
                    0);
            }
            else if (this.FusionarVencimientos && this.TiposDocumentosCartera != null)
            {
                // When merging with types already loaded, the selection returns to index 0, which
                // is the blank key-0 entry for a deduction. aceptar then reads type 0.
                this.tiposDocumentosCarteraSel = this.TiposDocumentosCartera[0];
            }
        }
    }
}
