/*
 * Drives a screen that edits the percentage concepts of one project estimate and applies them to
 * its prices. The concepts are read from the service, brought into a consistent Acumula/Formula
 * state and handed to GrdMgrConceptosPorc. Saving and applying both wait for the grid's Confirm to
 * finish, through its ConfirmDone event, before reloading or continuing. Applying raises
 * EmptyGrid, ConfirmProcess, ConfirmTasks or SuccessProcess, and the service work itself starts
 * only in the public aplicar... methods. Setting the tab to 1 loads the tasks shown in
 * GrdMgrInconsistencias, from which all tasks or only the ticked ones can be offered. Every
 * service reply is handled through UiThread.BeginInvoke, and failures end up in InformException.
 */
using System;
using System.Linq;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Utility;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
	public class ConceptosPorcentualesViewModel : ViewModelBase
	{
        #region Eventos internos
        /// <summary>
        /// Raised by aplicarConceptosPorcentuales1 when no concepts are loaded, so there is nothing
        /// to apply; sender and args are both null.
        /// </summary>
        public event EventHandler<EventArgs> EmptyGrid;
        /// <summary>
        /// Raised by aplicarConceptosPorcentuales1 when concepts exist. No service call precedes
        /// it; the application itself starts only when aplicarConceptosPorcentuales2 is called.
        /// </summary>
        public event EventHandler<EventArgs> ConfirmProcess;
        /// <summary>
        /// Raised after the estimate-wide application succeeds, with IsSuccess already set to true.
        /// </summary>
        public event EventHandler<EventArgs> SuccessProcess;
        /// <summary>
        /// Raised with the task container to apply as its sender (every listed task or only the
        /// ticked ones) and null args; the tasks reach the service only through
        /// aplicarConceptosPorcentualesEnTareas.
        /// </summary>
        public event EventHandler<EventArgs> ConfirmTasks;
        #endregion

        #region Campos
        /// <summary>
        /// Concepts of the current project and estimate as last read from the service. They are the
        /// grid source and the basis for new IdConcepto values and for formula candidates. The
        /// field stays null until the first successful load.
        /// </summary>
        private BusinessContainer<ConceptoPorcentual> conceptosPorcentuales = null;
        /// <summary>
        /// Candidate concepts for a formula, rebuilt from scratch on each call to
        /// obtenerConceptosPosiblesFormula.
        /// </summary>
        public BusinessContainer<ConceptoPorcentual> conceptosPosiblesFormula = null;
        public ConceptoPorcentual conceptoPorcentualActual = null;
        #endregion

        #region Propiedades
        /// <summary>
        /// Both grid managers must be assigned before the matching init method or any load runs,
        /// because every method here uses them without a null check.
        /// </summary>
        public GridManager GrdMgrConceptosPorc { get; set; }
        public GridManager GrdMgrInconsistencias { get; set; }
        #endregion

        #region Constantes
        /// <summary>
        /// Keys of the concepts grid columns; they match ConceptoPorcentual property names such as
        /// IdConcepto, Acumula and Formula.
        /// </summary>
        public const string COL1_IDCONCEPTO = "IdConcepto";
        public const string COL2_DESCRIPCION = "Descripcion";
        public const string COL3_PORCENTAJE = "Porcentaje";
        public const string COL4_ACUMULA = "Acumula";
        public const string COL5_FORMULA = "Formula";

        /// <summary>
        /// Keys of the inconsistencies grid columns; they match Descompuesto property names,
        /// including IsSelected, which DoApplyOnSelectedTasks_ClickCommand reads to find the ticked
        /// rows.
        /// </summary>
        public const string COL1_ISSELECTED = "IsSelected";
        public const string COL2_TAREA = "NombreCompuesto";
        public const string COL3_UNIDADMEDIDA = "TipoDescompuesto";
        public const string COL4_PRECIOVENTA = "PrecioVentaPartida";
        public const string COL5_PRECIOVENTACONPORC = "PrecioVentaConPorcentuales";
        public const string COL6_DIFERENCIA = "DiferenciaConPrecioPorcentual";
        public const string COL7_PRECIOCOSTE = "PrecioCostoPartida";
        public const string COL8_TOTALPORCENTUALES = "TotalPorcentuales";

        #endregion

        #region Proyecto asociado
        /// <summary>
        /// Tasks from the last inconsistencies read; both apply-on-tasks commands do nothing while
        /// this is null or empty.
        /// </summary>
        private BusinessContainer<Descompuesto> tareasConInconsistencias = null;
        /// <summary>
        /// Project and estimate codes sent with every service call and stamped on new concepts;
        /// they must be set before any load.
        /// </summary>
        public string CodProyecto { get; set; }
        public string CodPresupuesto { get; set; }
        /// <summary>
        /// Decimal places for cost and sale prices. initGrdMgrInconsistencias reads them, so they
        /// must be set before it runs.
        /// </summary>
        public int DigitosPCosto { get; set; }
        public int DigitosPVenta { get; set; }
        #endregion

        #region Commands

        private readonly DelegateCommand<string> save_ClickCommand;
        public DelegateCommand<string> Save_ClickCommand
        {
            get { return save_ClickCommand; }
        }

        private readonly DelegateCommand<string> applyOnEstimate_ClickCommand;
        public DelegateCommand<string> ApplyOnEstimate_ClickCommand
        {
            get { return applyOnEstimate_ClickCommand; }
        }

        private readonly DelegateCommand<string> applyOnAllTasks_ClickCommand;
        public DelegateCommand<string> ApplyOnAllTasks_ClickCommand
        {
            get { return applyOnAllTasks_ClickCommand; }
        }

        private readonly DelegateCommand<string> applyOnSelectedTasks_ClickCommand;
        public DelegateCommand<string> ApplyOnSelectedTasks_ClickCommand
        {
            get { return applyOnSelectedTasks_ClickCommand; }
        }
        #endregion

        #region Acciones comunes

        /// <summary>
        /// Writes the backing fields directly, so no change notifications fire and setting the tab
        /// to 0 cannot trigger the task load that SelectedTabIndex performs.
        /// </summary>
        public ConceptosPorcentualesViewModel()
            : base()
        {
            this.selectedTabIndex = 0;
            this.inconsistenciasEnabled = false;
            this.IsSuccess = false;
            #region Inicializando comandos
            this.save_ClickCommand = new DelegateCommand<string>(DoSave_ClickCommand);
            this.applyOnEstimate_ClickCommand = new DelegateCommand<string>(DoApplyOnEstimate_ClickCommand);
            this.applyOnAllTasks_ClickCommand = new DelegateCommand<string>(DoApplyOnAllTasks_ClickCommand);
            this.applyOnSelectedTasks_ClickCommand = new DelegateCommand<string>(DoApplyOnSelectedTasks_ClickCommand);
            #endregion
        }

        /// <summary>
        /// Configures the editable concepts grid. With autosave off, edits stay pending until
        /// Confirm; new rows come through the add-row feature and deletes are allowed. Start is
        /// called after all columns are declared.
        /// </summary>
        public void initGrdMgrConceptosPorc()
        {
            this.GrdMgrConceptosPorc.Autosave = false;
            this.GrdMgrConceptosPorc.AllowRecordFilter = true;
            this.GrdMgrConceptosPorc.AllowSorting = false;
            this.GrdMgrConceptosPorc.AllowGroupBy = false;
            this.GrdMgrConceptosPorc.UseAddRowFeature = true;
            this.GrdMgrConceptosPorc.AllowDelete = true;
            // IdConcepto is shown as the line number; the value for new rows is assigned in
            // setDefaultValues.
            this.GrdMgrConceptosPorc.addDecimalColumn(COL1_IDCONCEPTO, string.Empty, string.Empty, Utility.Translator.Translate("Línea"), true, true, false, 3, 0, 100);
            this.GrdMgrConceptosPorc.addColumn(COL2_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Concepto"), false, false, 200, 250);
            this.GrdMgrConceptosPorc.addDecimalColumn(COL3_PORCENTAJE, string.Empty, string.Empty, Utility.Translator.Translate("Porcentaje (%)"), false, false, false, 3, 2, 100);
            this.GrdMgrConceptosPorc.addCheckColumn(COL4_ACUMULA, string.Empty, string.Empty, Utility.Translator.Translate("Acumulado"), false, 100);
            this.GrdMgrConceptosPorc.addHyperLinkColumn(COL5_FORMULA, string.Empty, string.Empty, Utility.Translator.Translate("Fórmula"), "Text", false, true, 100, 200, false);
            this.GrdMgrConceptosPorc.Start();
        }

        /// <summary>
        /// Configures the inconsistencies grid with no adding, deleting, sorting, grouping or
        /// filtering; the leading check column is where tasks are ticked for the selected-tasks
        /// command.
        /// </summary>
        public void initGrdMgrInconsistencias()
        {
            this.GrdMgrInconsistencias.Autosave = false;
            this.GrdMgrInconsistencias.AllowRecordFilter = false;
            this.GrdMgrInconsistencias.AllowSorting = false;
            this.GrdMgrInconsistencias.AllowGroupBy = false;
            this.GrdMgrInconsistencias.UseAddRowFeature = false;
            this.GrdMgrInconsistencias.AllowDelete = false;
            this.GrdMgrInconsistencias.addCheckColumn(COL1_ISSELECTED, string.Empty, string.Empty, " ", false, 50);
            this.GrdMgrInconsistencias.addColumn(COL2_TAREA, string.Empty, string.Empty, Utility.Translator.Translate("Tarea"), false, true, 250, 250);
            this.GrdMgrInconsistencias.addColumn(COL3_UNIDADMEDIDA, string.Empty, string.Empty, Utility.Translator.Translate("U.M."), false, true, 50, 50);
            // The two numbers before the width always add up to 15, split by the configured
            // decimals. With DigitosPVenta = 2 a sale column gets (13, 2); the cost column uses
            // DigitosPCosto instead.
            this.GrdMgrInconsistencias.addDecimalColumn(COL4_PRECIOVENTA, string.Empty, string.Empty, Utility.Translator.Translate("Precio venta\nactual"), false, true, false, (15 - DigitosPVenta), DigitosPVenta, 100);
            this.GrdMgrInconsistencias.addDecimalColumn(COL5_PRECIOVENTACONPORC, string.Empty, string.Empty, Utility.Translator.Translate("Precio venta\ncon porcentuales"), false, true, false, (15 - DigitosPVenta), DigitosPVenta, 100);
            this.GrdMgrInconsistencias.addDecimalColumn(COL6_DIFERENCIA, string.Empty, string.Empty, Utility.Translator.Translate("Diferencia"), false, true, false, (15 - DigitosPVenta), DigitosPVenta , 100);
            this.GrdMgrInconsistencias.addDecimalColumn(COL7_PRECIOCOSTE, string.Empty, string.Empty, Utility.Translator.Translate("Precio coste"), false, true, false, (15 - DigitosPCosto), DigitosPCosto , 100);
            this.GrdMgrInconsistencias.addDecimalColumn(COL8_TOTALPORCENTUALES, string.Empty, string.Empty, Utility.Translator.Translate("Total\nporcentuales"), false, true, false, (15 - DigitosPVenta), DigitosPVenta , 100);
            this.GrdMgrInconsistencias.Start();
        }

        /// <summary>
        /// Set to true after a load that returns concepts, or when applying with concepts present.
        /// Set to false when applying with none.
        /// </summary>
        private bool inconsistenciasEnabled;
        public bool InconsistenciasEnabled
        {
            get { return inconsistenciasEnabled; }
            set
            {
                inconsistenciasEnabled = value;
                OnPropertyChanged("InconsistenciasEnabled");
            }
        }

        private int selectedTabIndex;
        public int SelectedTabIndex
        {
            get
            {
                return this.selectedTabIndex;
            }
            // Every assignment of 1 reloads the inconsistent tasks, even when the value was
            // already 1; other values only notify.
            set
            {
                this.selectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
                if (selectedTabIndex == 1)
                {
                    this.loadTareasConPreciosInconsistentes();
                }
            }
        }
        /// <summary>
        /// Fills a new concept row with the project and estimate codes and the next IdConcepto. The
        /// id is 1 when nothing is loaded, or else one past the highest loaded id: for loaded ids
        /// 1, 2 and 5 it is 6. Objects of any other type are left untouched.
        /// </summary>
        public void setDefaultValues(object data)
        {
            if (data is ConceptoPorcentual)
            {
                (data as ConceptoPorcentual).ObrCod = this.CodProyecto;
                (data as ConceptoPorcentual).TPrecod = this.CodPresupuesto;
                if (this.conceptosPorcentuales == null || this.conceptosPorcentuales.Count == 0)
                {
                    (data as ConceptoPorcentual).IdConcepto = 1;
                }
                else
                {
                    (data as ConceptoPorcentual).IdConcepto = this.conceptosPorcentuales.Max(cp => cp.IdConcepto) + 1;
                }
            }
        }


        #endregion

        #region Servicios para Conceptos Porcentuales
        /// <summary>
        /// Starts an asynchronous read of the concepts for CodProyecto and CodPresupuesto. The
        /// reply arrives in readConceptosPorcentualesCallback, which clears IsBusy again.
        /// </summary>
        public void loadConceptosPorcentuales()
        {
            BrickControlService.Begin("ReadConceptoPorcentualByFilter",
                new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readConceptosPorcentualesCallback),
                null, new object[] { this.CodProyecto, this.CodPresupuesto, 0, 0 });
            this.IsBusy = true;
        }

        /// <summary>
        /// The reply is handled through UiThread.BeginInvoke before the grid or bound properties
        /// are touched. An exception delivered as ReturnValue and an unsuccessful result are both
        /// turned into thrown exceptions, so a single catch reports them through InformException.
        /// </summary>
        private void readConceptosPorcentualesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<ConceptoPorcentual> resultado = clientEventArgs.LoadResult<BusinessReadResult<ConceptoPorcentual>>();
                        if (resultado.IsSuccess == true)
                        {
                            this.conceptosPorcentuales = resultado.Objects;
                            // Brings Acumula and Formula into agreement before display. An
                            // accumulating concept with a blank formula gets "+", and a
                            // non-accumulating one loses its formula.
                            foreach (ConceptoPorcentual cp in conceptosPorcentuales)
                            {
                                if (cp.Acumula && string.IsNullOrWhiteSpace(cp.Formula))
                                    cp.Formula = "+";
                                if (!cp.Acumula && !string.IsNullOrWhiteSpace(cp.Formula))
                                    cp.Formula = string.Empty;
                            }
                            this.GrdMgrConceptosPorc.SetSource(typeof(ConceptoPorcentual), this.conceptosPorcentuales);
                            this.GrdMgrConceptosPorc.Refresh();

                            // The inconsistencies tab is enabled only when the estimate has at
                            // least one concept.
                            this.InconsistenciasEnabled = resultado.Count > 0;
                        }
                        else
                        {
                            throw new Exception(resultado.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }
        #endregion

        #region Servicios para aplicación de conceptos porcentuales
        /// <summary>
        /// Saves pending grid edits. The handler is attached before Confirm so its completion is
        /// not missed, and that handler reloads the concepts afterwards.
        /// </summary>
        private void DoSave_ClickCommand(string s)
        {
            try
            {
                this.GrdMgrConceptosPorc.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone_1);
                this.GrdMgrConceptosPorc.Confirm();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Detaches itself first so the next save does not stack a second handler. The reload it
        /// then starts sets IsBusy again until the read returns.
        /// </summary>
        void GrdMgr_ConfirmDone_1(object sender, EventArgs e)
        {
            this.IsBusy = false;
            this.GrdMgrConceptosPorc.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDone_1);
            this.loadConceptosPorcentuales();
        }

        public bool IsSuccess { get; set; }

        /// <summary>
        /// Applies the concepts to the whole estimate. Unsaved grid changes are confirmed first,
        /// and the flow continues from GrdMgr_ConfirmDone_2; with no changes it continues at once.
        /// </summary>
        private void DoApplyOnEstimate_ClickCommand(string s)
        {
            try
            {
                if (this.GrdMgrConceptosPorc.HasDataChanged)
                {
                    this.GrdMgrConceptosPorc.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone_2);
                    this.GrdMgrConceptosPorc.Confirm();
                }
                else
                {
                    aplicarConceptosPorcentuales1();
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        void GrdMgr_ConfirmDone_2(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribing before continuing keeps later confirms from re-running this step.
                this.GrdMgrConceptosPorc.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDone_2);
                aplicarConceptosPorcentuales1();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Only decides which event to raise, based on the loaded concepts: EmptyGrid when there
        /// are none, otherwise ConfirmProcess. Nothing is sent to the service here.
        /// </summary>
        private void aplicarConceptosPorcentuales1()
        {
            if (this.conceptosPorcentuales == null || this.conceptosPorcentuales.Count == 0)
            {
                this.InconsistenciasEnabled = false;
                if (this.EmptyGrid != null)
                {
                    this.EmptyGrid(null, null);
                }
            }
            else
            {
                this.InconsistenciasEnabled = true;
                if (this.ConfirmProcess != null)
                {
                    this.ConfirmProcess(null, null);
                }
            }
        }

        /// <summary>
        /// Sends the estimate-wide application for CodProyecto and CodPresupuesto. This method is
        /// public and is not called anywhere within this class.
        /// </summary>
        public void aplicarConceptosPorcentuales2()
        {
            try
            {
                BrickControlService.Begin("AplicarConceptosPorcentuales",
                    new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(aplicarConceptosPorcentualesCallback),
                    null, new object[] { this.CodProyecto, this.CodPresupuesto });
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// On success it sets IsSuccess and raises SuccessProcess; any failure sets IsSuccess to
        /// false and goes to InformException.
        /// </summary>
        private void aplicarConceptosPorcentualesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult resultado = clientEventArgs.LoadResult<BusinessResult>();
                        if (resultado.IsSuccess == true)
                        {
                            this.IsSuccess = true;
                            if (this.SuccessProcess != null)
                                this.SuccessProcess(null, null);
                        }
                        else
                        {
                            throw new Exception(resultado.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.IsSuccess = false;
                    this.InformException = ex;
                }
            });
        }
        #endregion

        #region Servicios para aplicación sobre tareas seleccionadas
        /// <summary>
        /// Reads the tasks listed in the inconsistencies grid for the current estimate. It runs
        /// when the tab is set to 1 and again after a successful application on tasks.
        /// </summary>
        private void loadTareasConPreciosInconsistentes()
        {
            BrickControlService.Begin("ReadTareasConPreciosInconsistentes",
                new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readTareasConPreciosInconsistentesCallback),
                null, new object[] { this.CodProyecto, this.CodPresupuesto });
            this.IsBusy = true;
        }

        /// <summary>
        /// On success the whole task list and the grid source are replaced by the new read.
        /// </summary>
        private void readTareasConPreciosInconsistentesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Descompuesto> resultado = clientEventArgs.LoadResult<BusinessReadResult<Descompuesto>>();
                        if (resultado.IsSuccess == true)
                        {
                            this.tareasConInconsistencias = resultado.Objects;
                            this.GrdMgrInconsistencias.SetSource(typeof(Descompuesto), this.tareasConInconsistencias);
                            this.GrdMgrInconsistencias.Refresh();
                        }
                        else
                        {
                            throw new Exception(resultado.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Offers every listed task for application by raising ConfirmTasks; with no listed tasks
        /// or no subscriber nothing happens.
        /// </summary>
        private void DoApplyOnAllTasks_ClickCommand(string s)
        {
            try
            {
                if (this.tareasConInconsistencias != null
                    && this.tareasConInconsistencias.Count > 0
                    && this.ConfirmTasks != null)
                {
                    this.ConfirmTasks(this.tareasConInconsistencias, null);
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Collects only the tasks whose IsSelected is set, so 2 ticked out of 7 gives a container
        /// of 2. With none ticked, ConfirmTasks is not raised.
        /// </summary>
        private void DoApplyOnSelectedTasks_ClickCommand(string s)
        {
            try
            {
                if (this.tareasConInconsistencias != null
                &&  this.tareasConInconsistencias.Count > 0)
                {
                    BusinessContainer<Descompuesto> tareasSeleccionadas = new BusinessContainer<Descompuesto>();
                    this.tareasConInconsistencias.ToList().ForEach(tarea => { if (tarea.IsSelected) tareasSeleccionadas.Add(tarea); });
                    if (tareasSeleccionadas.Count > 0 && this.ConfirmTasks != null)
                    {
                        this.ConfirmTasks(tareasSeleccionadas, null);
                    }
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Sends the given tasks together with the project and estimate codes, as the third service
        /// argument.
        /// </summary>
        public void aplicarConceptosPorcentualesEnTareas(BusinessContainer<Descompuesto> tareas)
        {
            try
            {
                BrickControlService.Begin("AplicarConceptosPorcentualesEnTareas",
                    new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(aplicarConceptosPorcentualesEnTareasCallback),
                    null, new object[] { this.CodProyecto, this.CodPresupuesto, tareas });
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Unlike the other callbacks, this one leaves IsBusy set on success, because the reload
        /// started there keeps the screen busy until its own callback clears the flag. Only the
        /// failure path clears it here.
        /// </summary>
        private void aplicarConceptosPorcentualesEnTareasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult resultado = clientEventArgs.LoadResult<BusinessResult>();
                        if (resultado.IsSuccess == true)
                        {
                            this.IsSuccess = true;
                            this.loadTareasConPreciosInconsistentes();
                        }
                        else
                        {
                            throw new Exception(resultado.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.IsSuccess = false;
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }
        #endregion
        #region Conceptos posibles para la fórmula

        /// <summary>
        /// Builds the list a formula may refer to: first a synthetic "Total coste" entry with
        /// IdConcepto 0, then each loaded concept with a lower IdConcepto than the given one. For a
        /// current IdConcepto of 3 and loaded ids 1 to 4, the list holds 0, 1 and 2. The parameter,
        /// not the field of the same name, sets the cutoff.
        /// </summary>
        public void obtenerConceptosPosiblesFormula(ConceptoPorcentual conceptoPorcentualActual)
        {
            try
            {
                this.conceptosPosiblesFormula = new BusinessContainer<ConceptoPorcentual>();
                ConceptoPorcentual cpTotal = new ConceptoPorcentual();
                cpTotal.ObrCod = this.CodProyecto;
                cpTotal.TPrecod = this.CodPresupuesto;
                cpTotal.IdConcepto = 0;
                cpTotal.Descripcion = Translator.Translate("Total coste");
                cpTotal.Porcentaje = Decimal.Zero;
                cpTotal.Acumula = false;
                cpTotal.Formula = string.Empty;
                cpTotal.PersistenceState = PersistenceStateEnum.Unchanged;
                this.conceptosPosiblesFormula.Add(cpTotal);
                foreach (ConceptoPorcentual cp in this.conceptosPorcentuales)
                {
                    if (cp.IdConcepto < conceptoPorcentualActual.IdConcepto)
                    {
                        // Each candidate is a new object filled by Copy from the loaded row,
                        // rather than the grid row itself.
                        ConceptoPorcentual elemento = new ConceptoPorcentual();
                        elemento.Copy(cp);
                        this.conceptosPosiblesFormula.Add(elemento);
                    }
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        #endregion
	}
}
