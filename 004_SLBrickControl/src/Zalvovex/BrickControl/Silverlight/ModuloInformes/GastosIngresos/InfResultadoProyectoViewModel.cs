///*********************************************************************
/// <summary>
///     Esta nueva clase servira para para el control InfResultadoProyectoControl.cs
///		y mirar que se cargen los datos en los combos y se carga la lista de los 
///		datos al grid
/// </summary>
///*********************************************************************
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
//Presentation
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.ModuloInformes;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos
{
    /// <summary>
    /// Holds the filters, the grid layout and the two-step service load for the project result
    /// report. The view assigns GrdMgr, calls initGridResultadoProyecto, then calls
    /// loadResultadoProyecto; its count request ends in countNodosResultadoProyectoCallBack, which
    /// chains to readNodosResultadoProyectoCallBack. Errors reach the user through MsgException or
    /// through procesarMensaje.
    /// </summary>
    public class InfResultadoProyectoViewModel : ViewModelBase
    {
        #region Atributos

        /// <summary>
        /// Signature of the handler that procesarMensaje forwards to: a title, a message text, and
        /// the window type and button set taken from Constantes.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje,
                                                                       Constantes.InformMessageType ventana,
                                                                       Constantes.InformMessageButton button);

        //Delegate para acceder al mensage de error
        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// Rows last loaded for the grid. Each load empties it, and the read callback then replaces
        /// the whole object with the deserialized result rather than adding to it.
        /// </summary>
        private BusinessContainer<NodoResultadoProyecto> _containerResultadoProyecto;
        /// <summary>
        /// Assigned from outside through GrdMgr. Every grid step here uses it without a null check,
        /// so it must be set before initGridResultadoProyecto or loadResultadoProyecto runs.
        /// </summary>
        private GridManager _grdMgr;
        /// <summary>
        /// Project filter passed unchanged to both service calls; the constructor never sets it, so
        /// it is null until the view binds a value.
        /// </summary>
        private string _filtroProyecto;
        private bool _filtroProyectoEnabled;
        /// <summary>
        /// Start and end of the date range sent to the service. Both are re-tagged as UTC on each
        /// request.
        /// </summary>
        private DateTime _filtroFechaD;
        private DateTime _filtroFechaH;
        /// <summary>
        /// Code sent to the service, "TOT", "GAS" or "ING". loadResultadoProyecto overwrites it
        /// from SelectedNaturalezaIndex on every load, so a value set directly through
        /// FiltroNaturaleza is never sent.
        /// </summary>
        private string _filtroNaturaleza;
        private bool _filtroPartesTrabajo;
        private bool _filtroTraspasosMateriales;
        private bool _filtroRecepcionMaterialesNF;
        private bool _filtroAlmacenProyecto;
        private bool _filtroCertificacionProyectoNF;
        private bool _filtroAsignacionCompleta;
        /// <summary>
        /// Display texts for the nature combo. Their order is the index order that
        /// loadResultadoProyecto turns into codes.
        /// </summary>
        private List<String> _listNaturaleza;
        private int _selectedNaturalezaIndex;
        private IEnumerable _NaturalezaSource;

        #endregion

        #region Propiedades
        public string ActiveSearch { get; set; }

        public string TipoBusqueda { get; set; }

        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        public string FiltroProyecto
        {
            get { return _filtroProyecto; }
            set
            {
                _filtroProyecto = value;
                OnPropertyChanged("FiltroProyecto");
            }
        }

        public bool FiltroProyectoEnabled
        {
            get { return _filtroProyectoEnabled; }
            set
            {
                _filtroProyectoEnabled = value;
                OnPropertyChanged("FiltroProyectoEnabled");
            }
        }

        public DateTime FiltroFechaD
        {
            get { return _filtroFechaD; }
            set
            {
                _filtroFechaD = value;
                OnPropertyChanged("FiltroFechaD");
            }
        }

        public DateTime FiltroFechaH
        {
            get { return _filtroFechaH; }
            set
            {
                _filtroFechaH = value;
                OnPropertyChanged("FiltroFechaH");
            }
        }

        public string FiltroNaturaleza
        {
            get { return _filtroNaturaleza; }
            set
            {
                _filtroNaturaleza = value;
                OnPropertyChanged("FiltroNaturaleza");
            }
        }

        public bool FiltroPartesTrabajo
        {
            get { return _filtroPartesTrabajo; }
            set
            {
                _filtroPartesTrabajo = value;
                OnPropertyChanged("FiltroPartesTrabajo");
            }
        }

        public bool FiltroTraspasosMateriales
        {
            get { return _filtroTraspasosMateriales; }
            set
            {
                _filtroTraspasosMateriales = value;
                OnPropertyChanged("FiltroTraspasosMateriales");
            }
        }

        public bool FiltroRecepcionMaterialesNF
        {
            get { return _filtroRecepcionMaterialesNF; }
            set
            {
                _filtroRecepcionMaterialesNF = value;
                OnPropertyChanged("FiltroRecepcionMaterialesNF");
            }
        }

        public bool FiltroAlmacenProyecto
        {
            get { return _filtroAlmacenProyecto; }
            set
            {
                _filtroAlmacenProyecto = value;
                OnPropertyChanged("FiltroAlmacenProyecto");
            }
        }

        public bool FiltroCertificacionProyectoNF
        {
            get { return _filtroCertificacionProyectoNF; }
            set
            {
                _filtroCertificacionProyectoNF = value;
                OnPropertyChanged("FiltroCertificacionProyectoNF");
            }
        }

        public bool FiltroAsignacionCompleta
        {
            get { return _filtroAsignacionCompleta; }
            set
            {
                _filtroAsignacionCompleta = value;
                OnPropertyChanged("FiltroAsignacionCompleta");
            }
        }

        /// <summary>
        /// Item list for the nature combo, assigned once from _listNaturaleza by
        /// loadComboNaturaleza.
        /// </summary>
        public IEnumerable NaturalezaSource
        {
            get { return _NaturalezaSource; }
            set
            {
                _NaturalezaSource = value;
                OnPropertyChanged("NaturalezaSource");
            }
        }

        /// <summary>
        /// Position chosen in the nature combo, starting at 0. It is read only when a load starts,
        /// so changing it alone does not reload the grid.
        /// </summary>
        public int SelectedNaturalezaIndex
        {
            get
            {
                return _selectedNaturalezaIndex;
            }
            set
            {
                _selectedNaturalezaIndex = value;
                OnPropertyChanged("SelectedNaturalezaIndex");
            }
        }

        #endregion

        #region Constructores

        public InfResultadoProyectoViewModel()
        {
            IsBusy = false;

            // Backing fields are written directly, so none of these filters raises PropertyChanged
            // during construction. Only NaturalezaSource and SelectedNaturalezaIndex do, through
            // their setters inside loadComboNaturaleza.
            _filtroProyectoEnabled = true;
            // Default window of 365 days ending today, both at midnight because .Date drops the
            // time. For example, if today is day 500 of a day count, FiltroFechaD is day 135 and
            // FiltroFechaH is day 500.
            _filtroFechaD = DateTime.Today.Date.AddDays(-365);
            _filtroFechaH = DateTime.Today.Date;
            // Three transaction kinds start included and three excluded. The service calls take
            // these flags in their own order, with FiltroAlmacenProyecto first.
            _filtroPartesTrabajo = true;
            _filtroTraspasosMateriales = true;
            _filtroRecepcionMaterialesNF = true;
            _filtroAlmacenProyecto = false;
            _filtroCertificacionProyectoNF = false;
            _filtroAsignacionCompleta = false;
            // Must exist before loadComboNaturaleza runs, because that method adds to it.
            _listNaturaleza = new List<string>();
            loadComboNaturaleza();
            // Created last and empty until the first read replaces it.
            this._containerResultadoProyecto = new BusinessContainer<NodoResultadoProyecto>();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Método que servira para setear los campos marcados como la naturaleza, propiedad del Familia. y cargara un List<string> con los datos obtenidos.
        /// </summary>
        /// <date>17/09/2013</date>
        private void loadComboNaturaleza()
        {
            // The three translated entries are added at positions 0, 1 and 2.
            // loadResultadoProyecto maps those positions to codes, so reordering or inserting an
            // entry changes which code is sent.
            _listNaturaleza.Add(Translator.Translate("Gastos/Ingresos"));
            _listNaturaleza.Add(Translator.Translate("Gastos"));
            _listNaturaleza.Add(Translator.Translate("Ingresos"));
            // The list itself is handed to the combo. List<T> raises no collection-change notice,
            // so later Adds would not update the view by themselves.
            NaturalezaSource = _listNaturaleza;

            // Selects the first entry, so a load with no user choice sends "TOT".
            SelectedNaturalezaIndex = 0;
        }  
        /// <summary>
        /// Método que servira para luego hacer el calculo del grid en el que se cargarán los datos seleciionados de los filtros.
        /// </summary>
        /// <date>17/09/2013</date>
        public void initGridResultadoProyecto()
        {
            try
            {
                // The grid is set up for reading only, with no autosave, no add row and no delete.
                // Paging, record filter, sorting, grouping and summary are allowed. These flags
                // are set before the columns are defined, and Start runs after all of them.
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;

                // Removes existing column definitions before the list below is added.
                GrdMgr.ClearColumns();

                // The first argument of each column names a property of NodoResultadoProyecto, the
                // type the grid is bound to in readNodosResultadoProyectoCallBack. The Img*
                // columns display the paths that the setImg* methods write into those properties,
                // so renaming either side breaks the link.
                GrdMgr.addImageColumn("ImgNaturaleza", "", "", Translator.Translate("Naturaleza"), 60);
                GrdMgr.addImageColumn("ImgEsAlmacen", "", "", Translator.Translate("Tipo Centro"), 60);
                GrdMgr.addImageColumn("ImgTransaccion", "", "", Translator.Translate("Transacción"), 60);
                // Headers pass through Translator.Translate, so the text given here is the lookup
                // key and may differ from what the user sees.
                GrdMgr.addDateColumn("MovimientoFecha", "", "", Translator.Translate("Fecha"), false, true, 120);
                GrdMgr.addColumn("MovimientoNumero", "", "", Translator.Translate("Número"), false, true, 250, 150);
                GrdMgr.addNumericColumn("MovimientoNumeroLinea", "", "", Translator.Translate("Línea"), false, true, 250, 150);
                GrdMgr.addColumn("MovimientoConcepto", "", "", Translator.Translate("Concepto"), false, true, 300, 200);
                GrdMgr.addColumn("ProyectoEmpresaNombreMB", "", "", Translator.Translate("Moneda Base"), false, true, 250, 150);
                GrdMgr.addColumn("MovimientoUnidadDeMedida", "", "", Translator.Translate("Unidad de Medida"), false, true, 250, 150);
                GrdMgr.addDecimalColumn("MovimientoCantidad", "", "", Translator.Translate("Cantidad"), false, true, false, 0, 3, 140);
                GrdMgr.addDecimalColumn("MovimientoPrecioMB", "", "", Translator.Translate("Precio Moneda Base"), false, true, false, 0, 6, 150);
                GrdMgr.addDecimalColumn("MovimientoPorcentajeDescuento", "", "", Translator.Translate("Porcentaje descuento"), false, true, false, 0, 2, 150);
                GrdMgr.addDecimalColumn("MovimientoBaseImponibleMB", "", "", Translator.Translate("Base Imponible Moneda Base"), false, true, true, 0, 2, 150);
                GrdMgr.addColumn("MovimientoTipoIVANombre", "", "", Translator.Translate("Tipo de impuesto"), false, true, 250, 150);
                GrdMgr.addDecimalColumn("MovimientoTipoIVAPorcentaje", "", "", Translator.Translate("Porcentaje de impuesto"), false, true, false, 0, 2, 150);
                GrdMgr.addDecimalColumn("MovimientoTotalImpuestoMB", "", "", Translator.Translate("Total impuesto Moneda Base"), false, true, true, 0, 2, 150);
                GrdMgr.addDecimalColumn("MovimientoTotalConImpuestoMB", "", "", Translator.Translate("Total con impuesto Moneda Base"), false, true, true, 0, 2, 150);
                GrdMgr.addColumn("MovimientoNombreMO", "", "", Translator.Translate("Moneda Origen"), false, true, 250, 150);
                GrdMgr.addDecimalColumn("MovimientoPrecioMO", "", "", Translator.Translate("Precio Moneda Origen"), false, true, false, 0, 6, 150);
                GrdMgr.addDecimalColumn("MovimientoBaseImponibleMO", "", "", Translator.Translate("Base Imponible Moneda Origen"), false, true, false, 0, 2, 150);
                GrdMgr.addDecimalColumn("MovimientoTotalImpuestoMO", "", "", Translator.Translate("Total impuesto Moneda Origen"), false, true, false, 0, 2, 150);
                GrdMgr.addDecimalColumn("MovimientoTotalConImpuestoMO", "", "", Translator.Translate("Total con impuesto Moneda Origen"), false, true, false, 0, 2, 150);
                GrdMgr.addDecimalColumn("MovimientoTipoDeCambio", "", "", Translator.Translate("Tipo de cambio"), false, true, false, 0, 6, 150);
                GrdMgr.addDateColumn("MovimientoTipoCambioFecha", "", "", Translator.Translate("Fecha Tipo de cambio"), false, true, 120);
                GrdMgr.addColumn("MovimientoEmpresaNombre", "", "", Translator.Translate("Empresa movimiento"), false, true, 250, 150);
                GrdMgr.addImageColumn("ImgOrigenDestino", "", "", Translator.Translate("Tipo Origen/Destino"), 60);
                GrdMgr.addColumn("MovimientoOrigenDestinoNombre", "", "", Translator.Translate("Descripción Origen/Destino"), false, true, 250, 150);
                GrdMgr.addColumn("MovimientoCapituloNombre", "", "", Translator.Translate("Capítulo"), false, true, 250, 150);
                GrdMgr.addColumn("MovimientoUnidadObraNombre", "", "", Translator.Translate("Unidad de Obra"), false, true, 250, 150);
                GrdMgr.addNumericColumn("MovimientoContratoCodigo", "", "", Translator.Translate("Contrato"), false, true, 250, 150);
                GrdMgr.addColumn("MovimientoUnitarioNombre", "", "", Translator.Translate("Unitario"), false, true, 250, 150);
                GrdMgr.addImageColumn("ImgNaturalezaUnitario", "", "", Translator.Translate("Tipo"), 60);
                GrdMgr.addColumn("MovimientoFamiliaArticulo", "", "", Translator.Translate("Familia"), false, true, 250, 150);
                GrdMgr.addColumn("MovimientoSubFamiliaArticulo", "", "", Translator.Translate("Sub-Familia"), false, true, 250, 150);

                // Called only after every column is defined. Paging then supplies
                // GrdMgr.BeginCount and EndCount, which the read request passes to the service.
                GrdMgr.Start();
            }
            catch (Exception e)
            {
                // Any failure during grid setup goes back to the caller; unlike the load path, it
                // is not turned into MsgException.
                throw e;
            }
        }

        /// <summary>
        /// Método que servira para comprobar el selected index de los filtros y llamar a los métodos que devuelven el numero total de registros y para leer dichos registros.
        /// </summary>
        /// <date>17/09/2013</date>
        public void loadResultadoProyecto(bool isFirstLoad)
        {
            try
            {
                // Index 0 sends "TOT" and index 1 sends "GAS". Index 2, and any other value such
                // as -1 from an empty selection, falls to the last branch and sends "ING".
                if (SelectedNaturalezaIndex == 0)
                {
                    FiltroNaturaleza = "TOT";
                }
                else if (SelectedNaturalezaIndex == 1)
                {
                    FiltroNaturaleza = "GAS";
                }
                else
                {
                    FiltroNaturaleza = "ING";
                }

                // Stays true until the read callback finishes, the count comes back as zero, or an
                // error is caught.
                IsBusy = true;

                // Empties the stored rows before the request. The grid is not re-bound at this
                // point, so it keeps its previous source until a read result arrives.
                this._containerResultadoProyecto.Clear();

                // Building a DateTime from the same Ticks keeps the clock reading and only marks
                // it as UTC, with no time zone conversion; for example, 00:00 local becomes 00:00
                // UTC.
                DateTime tmpDesde = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                DateTime tmpHasta = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);

                // The first request asks only for the number of matching rows, passing -1, -1
                // where the read request passes the page bounds. It returns at once, and the
                // answer arrives in countNodosResultadoProyectoCallBack. The current user must be
                // a Usuario, or the cast throws and the catch below handles it.
                BrickControlService.Begin("CountNodosResultadoProyecto", countNodosResultadoProyectoCallBack, null,
                                            tmpDesde, tmpHasta, FiltroProyecto,
                                            FiltroNaturaleza, FiltroAlmacenProyecto, FiltroPartesTrabajo, 
                                            FiltroTraspasosMateriales, FiltroRecepcionMaterialesNF, 
                                            FiltroCertificacionProyectoNF, FiltroAsignacionCompleta,
                                            ((Usuario)UserInfo.CurrentUser).Codigo, -1, -1);
            }
            catch (Exception ex)
            {
                // Handles failures raised while starting the request: it clears the busy flag and
                // sets MsgException to the message under key B092.
                IsBusy = false;
                MsgException = Mensajes.get("B092");
            }
        }

        /// <summary>
        /// Método que servira para  mirar si el contador de los movimientos han hecho efecto y han cogido los registros o no.
        /// </summary>
        /// <date>17/09/2013</date>
        private void countNodosResultadoProyectoCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback body runs through UiThread.BeginInvoke, so grid and bound-property
            // updates happen on the UI thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Service errors arrive as an Exception object in ReturnValue instead of being
                    // thrown to this callback.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The returned count becomes the grid's total, which is in place before
                        // the page itself is requested.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        // A count of zero ends the load here: busy is cleared and no read is
                        // issued.
                        if (GrdMgr.TotalCount > 0)
                        {
                            // The filters are read again at this point rather than captured at the
                            // first call, so a filter changed while the count was pending goes
                            // into the read with its new value.
                            DateTime tmpDesde = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                            DateTime tmpHasta = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);

                            // Same arguments as the count request, except the last two are
                            // GrdMgr.BeginCount and EndCount, so only the current page window is
                            // fetched.
                            BrickControlService.Begin("ReadNodosResultadoProyecto", readNodosResultadoProyectoCallBack, null,
                                                                        tmpDesde, tmpHasta, FiltroProyecto,
                                                                        FiltroNaturaleza, FiltroAlmacenProyecto, FiltroPartesTrabajo, 
                                                                        FiltroTraspasosMateriales, FiltroRecepcionMaterialesNF, 
                                                                        FiltroCertificacionProyectoNF, FiltroAsignacionCompleta,
                                                                        ((Usuario)UserInfo.CurrentUser).Codigo, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // Rethrows into the local catch. An Exception that is not a FaultException
                        // makes the cast throw InvalidCastException, which the same catch handles,
                        // so both cases end with the B092 message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Mensajes.get("B092");
                }
            }
            );
        }

        /// <summary>
        /// Método que servira  para leer muchos registros y añadirlos al grid.
        /// </summary>
        /// <date>17/09/2013</date>
        private void readNodosResultadoProyectoCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first, so the busy flag is off whether the result succeeds or fails.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The deserialized container replaces the field instead of being merged
                        // with it, so the grid shows only the rows of this read.
                        this._containerResultadoProyecto = clientEventArgs.LoadResult<BusinessContainer<NodoResultadoProyecto>>();

                        // Rebinds the grid to the new container as NodoResultadoProyecto, so
                        // column names resolve against that type's properties, then refreshes the
                        // display.
                        GrdMgr.SetSource(typeof(NodoResultadoProyecto), _containerResultadoProyecto);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        // Same handling as the count callback: a FaultException, or an
                        // InvalidCastException for any other Exception type, ends in the catch
                        // below.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Mensajes.get("B092");
                }
            }
            );
        }

        /// <summary>
        /// Método que servira para cargar las imagenes de la columna Naturaleza del grid.
        /// </summary>
        /// <date>17/09/2013</date>
        public void setImgNaturaleza(NodoResultadoProyecto nodoResultadoProyecto)
        {
            // Null rows are ignored. Any nature code other than exactly "GAS", including null or a
            // different letter case, gets the second image.
            if (nodoResultadoProyecto != null)
            {
                if (nodoResultadoProyecto.MovimientoNaturaleza == "GAS")
                {
                    nodoResultadoProyecto.ImgNaturaleza = "/SolnoRen;component/Imagenes/Reports/Payments.png";
                }
                else
                {
                    nodoResultadoProyecto.ImgNaturaleza = "/SolnoRen;component/Imagenes/Reports/Collections.png";
                }
            }
        }

        /// <summary>
        /// Método que servira para cargar las imagenes de la columna Transaccion del grid.
        /// </summary>
        /// <date>17/09/2013</date>
        public void setImgTransaccion(NodoResultadoProyecto nodoResultadoProyecto)
        {
            if (nodoResultadoProyecto != null)
            {
                // Each known transaction code selects one image. A null or unknown code reaches
                // default and leaves ImgTransaccion unchanged.
                switch (nodoResultadoProyecto.MovimientoTransaccionTipo)
                {
                    case "FCSA":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Facturas/NoItems.png";
                        break;
                    case "FCCA":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Facturas/WithItems.png";
                        break;
                    case "RMAT":

                        // For "RMAT" the image also depends on MovimientoFacturado: true selects
                        // the invoiced reception image, and false selects the plain reception
                        // image.
                        if (nodoResultadoProyecto.MovimientoFacturado)
                        {
                            nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Almacenes/ReceptionInvoiced.png";
                        }
                        else
                        {
                            nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
                        }

                        break;
                    case "PTRA":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/ExpensesAndRevenues/Timesheets.png";
                        break;
                    case "TMAT":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Almacenes/TransferOfMaterials.png";
                        break;
                    case "FVMA":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Menu/facturas-de-venta.png";
                        break;
                    case "FCER":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Menu/facturacion-de-certificacion-de-proyecto.png";
                        break;
                    case "CERT":
                        nodoResultadoProyecto.ImgTransaccion = "/SolnoRen;component/Imagenes/Menu/certificacion-proyecto.png";
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Método que servira para cargar las imagenes de la columna EsAlmacen del grid.
        /// </summary>
        /// <date>17/09/2013</date>
        public void setImgEsAlmacen(NodoResultadoProyecto nodoResultadoProyecto)
        {
            if (nodoResultadoProyecto != null)
            {
                // Only MovimientoEsAlmacenProyecto decides the image: false selects
                // ProjectAllocation.png and true selects WarehouseAllocation.png.
                if (!nodoResultadoProyecto.MovimientoEsAlmacenProyecto)
                {
                    nodoResultadoProyecto.ImgEsAlmacen = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
                }
                else
                {
                    nodoResultadoProyecto.ImgEsAlmacen = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                }
            }
        }

        /// <summary>
        /// Método que servira para cargar las imagenes de la columna OrigenDestino del grid.
        /// </summary>
        /// <date>17/09/2013</date>
        public void setImgOrigenDestino(NodoResultadoProyecto nodoResultadoProyecto)
        {
            if (nodoResultadoProyecto != null)
            {
                // A null or unknown code leaves ImgOrigenDestino unchanged. "ALE" and "ALP" share
                // one image, so the column shows no difference between them.
                switch (nodoResultadoProyecto.MovimientoOrigenDestinoTipo)
                {
                    case "PRO":
                        nodoResultadoProyecto.ImgOrigenDestino = "/SolnoRen;component/Imagenes/Entidades/Supplier.png";
                        break;
                    case "CLI":
                        nodoResultadoProyecto.ImgOrigenDestino = "/SolnoRen;component/Imagenes/Entidades/Customer.png";
                        break;
                    case "TRA":
                        nodoResultadoProyecto.ImgOrigenDestino = "/SolnoRen;component/Imagenes/Entidades/Employee.png";
                        break;
                    case "OBR":
                        nodoResultadoProyecto.ImgOrigenDestino = "/SolnoRen;component/Imagenes/Projects/Projects.png";
                        break;
                    case "ALE":
                        nodoResultadoProyecto.ImgOrigenDestino = "/SolnoRen;component/Imagenes/Almacenes/Warehouse.png";
                        break;
                    case "ALP":
                        nodoResultadoProyecto.ImgOrigenDestino = "/SolnoRen;component/Imagenes/Almacenes/Warehouse.png";
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Método que servira para cargar las imagenes de la columna NaturalezaUnitario del grid.
        /// </summary>
        /// <date>17/09/2013</date>
        public void setImgNaturalezaUnitario(NodoResultadoProyecto nodoResultadoProyecto)
        {
            if (nodoResultadoProyecto != null)
            {
                // There is no default branch; a code outside these five, or null, leaves
                // ImgNaturalezaUnitario unchanged.
                switch (nodoResultadoProyecto.MovimientoUnitarioTipo)
                {
                    case "MAT":
                        nodoResultadoProyecto.ImgNaturalezaUnitario = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                        break;
                    case "MAO":
                        nodoResultadoProyecto.ImgNaturalezaUnitario = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                        break;
                    case "MAQ":
                        nodoResultadoProyecto.ImgNaturalezaUnitario = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                        break;
                    case "GGE":
                        nodoResultadoProyecto.ImgNaturalezaUnitario = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                        break;
                    case "PAR":
                        nodoResultadoProyecto.ImgNaturalezaUnitario = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        break;
                }
            }
        }
        #endregion

        #region Métodos
        
        /// <summary>
        /// Passes the message to the subscribers of OnMessageError; with none attached, the message
        /// is dropped without error.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje,
                                                        Constantes.InformMessageType ventana, 
                                                        Constantes.InformMessageButton button)
        {
            // Raising an event that has no subscribers would throw NullReferenceException, hence
            // the check.
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        #endregion
    }
}
