/*
 * Edits a work budget's schedule in an Infragistics XamGantt. It reads calendars and version data
 * through chained asynchronous BrickControlService calls, then builds the Gantt task tree either
 * from the server's chapter tree (first version) or from a stored PlanningVersiones. On save it
 * flattens the tree back into PlanningTareas and PlanningTareasPredecesoras rows. Each callback
 * runs on the UI thread, rethrows a returned Exception and reports failures through IsBusy,
 * MsgException and InformException. initXamGantt assigns Project and the tzt time-zone token that
 * the load and save steps share, so it runs first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Globalization;

using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Utils;

using Infragistics;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Menus;

using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.WCFClientCommons;

using Utility;
using Zalvovex.Renrerix.Core;
using Infragistics.Controls.Menus.Primitives;
using System.Linq;
using System.Windows;
using SlBrickControl.Imagenes;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public class PlanificacionEditViewModel : ViewModelBase
    {
        #region Events

        /// <summary>
        /// Raised by the synchronise and read callbacks after a version is put on screen, and only
        /// when that version is flagged Activa. The sender is the loaded PlanningVersiones and the
        /// event args are null.
        /// </summary>
        public event EventHandler<EventArgs> SavedPlanificacion;
        /// <summary>
        /// Raised with null sender and args once the server reports the version delete as
        /// successful.
        /// </summary>
        public event EventHandler<EventArgs> DeletedPlanificacion;
        /// <summary>
        /// Raised with null sender and args when a work with no versions gets an empty chapter tree
        /// back, so no first version is built.
        /// </summary>
        public event EventHandler<EventArgs> ClosedPlanificacion;

        #endregion
        #region WpfProperties

        private Project project;
        /// <summary>
        /// Notifies only when a different instance is assigned. initXamGantt writes the backing
        /// field directly, so creating the project there raises no change for Project.
        /// </summary>
        public Project Project
        {
            get { return project; }
            set
            {
                if (project != value)
                {
                    project = value;
                    OnPropertyChanged("Project");
                }
            }
        }

        private ZalvovexProjectTask selectedTask;
        /// <summary>
        /// Null assignments are ignored, so once set this can be replaced but never cleared through
        /// the setter.
        /// </summary>
        public ZalvovexProjectTask SelectedTask
        {
            get { return selectedTask; }
            set
            {
                if (value != null)
                {
                    selectedTask = value;
                    OnPropertyChanged("SelectedTask");
                }
            }
        }

        private ZalvovexProjectTask newTask;
        /// <summary>
        /// Holds the chapter task most recently created by the tree builders. The recursive
        /// builders start their parent search from it and add decomposition tasks under it. Null
        /// assignments are ignored, so it keeps the last chapter of an earlier load until a new one
        /// is made.
        /// </summary>
        public ZalvovexProjectTask NewTask
        {
            get { return newTask; }
            set
            {
                if (value != null)
                {
                    newTask = value;
                    OnPropertyChanged("NewTask");
                }
            }
        }

        /// <summary>
        /// The version being edited. It starts at 1 and is replaced by the key the server returns
        /// for a first version or by a loaded version's IdVersion. It is sent with reload, delete
        /// and every saved row.
        /// </summary>
        private long idVersion;
        public long IdVersion
        {
            get { return idVersion; }
            set
            {
                idVersion = value;
                OnPropertyChanged("IdVersion");
            }
        }

        /// <summary>
        /// The header flags Activa, Bloqueada, LineaBase, ActualizarAvance and
        /// ActualizarFechaInicio are copied into Planificacion on save and compared against
        /// PlanificacionSelected by existenCambiosEnCabezal.
        /// </summary>
        private bool activa;
        public bool Activa
        {
            get { return activa; }
            set
            {
                activa = value;
                OnPropertyChanged("Activa");
            }
        }

        private bool bloqueada;
        /// <summary>
        /// When true at load time, the Gantt project is opened read-only.
        /// </summary>
        public bool Bloqueada
        {
            get { return bloqueada; }
            set
            {
                bloqueada = value;
                OnPropertyChanged("Bloqueada");
            }
        }

        private bool lineaBase;
        public bool LineaBase
        {
            get { return lineaBase; }
            set
            {
                lineaBase = value;
                OnPropertyChanged("LineaBase");
            }
        }

        private bool actualizarAvance;
        /// <summary>
        /// The loaders read the stored flag through PlanificacionSelected to decide whether
        /// progress may take CompletadoAux. This property is the edited copy that save writes back.
        /// </summary>
        public bool ActualizarAvance
        {
            get { return actualizarAvance; }
            set
            {
                actualizarAvance = value;
                OnPropertyChanged("ActualizarAvance");
            }
        }

        private bool actualizarFechaInicio;
        /// <summary>
        /// Same split as ActualizarAvance: the loaders use the stored flag on
        /// PlanificacionSelected, and this edited copy is what gets saved.
        /// </summary>
        public bool ActualizarFechaInicio
        {
            get { return actualizarFechaInicio; }
            set
            {
                actualizarFechaInicio = value;
                OnPropertyChanged("ActualizarFechaInicio");
            }
        }

        /// <summary>
        /// Chooses the entry of projectCalendarios that shapes the working week.
        /// getCalendarioActual matches it through the Calendarios combo, so an id absent from the
        /// combo resolves to key 0.
        /// </summary>
        private long idCalendario;
        public long IdCalendario
        {
            get { return idCalendario; }
            set
            {
                idCalendario = value;
                OnPropertyChanged("IdCalendario");
            }
        }


        /// <summary>
        /// FechaInicio and FechaFin mirror the loaded version's dates for display. The dates that
        /// cargarTareasEnPlanningVersiones saves come from the root task instead.
        /// </summary>
        private DateTime fechaInicio;
        public DateTime FechaInicio
        {
            get { return fechaInicio; }
            set
            {
                fechaInicio = value;
                OnPropertyChanged("FechaInicio");
            }
        }

        private DateTime fechaFin;
        public DateTime FechaFin
        {
            get { return fechaFin; }
            set
            {
                fechaFin = value;
                OnPropertyChanged("FechaFin");
            }
        }

        /// <summary>
        /// Name of the last modifier shown on screen. It starts as the current user's name and is
        /// replaced by UsuarioModificacionNombre on load.
        /// </summary>
        private string usuarioNombre;
        public string UsuarioNombre
        {
            get { return usuarioNombre; }
            set
            {
                usuarioNombre = value;
                OnPropertyChanged("UsuarioNombre");
            }
        }

        /// <summary>
        /// objectToScreen sets this from planning.Versiones.Count, making it true only when more
        /// than one version exists.
        /// </summary>
        private bool enabledActiva;
        public bool EnabledActiva
        {
            get { return enabledActiva; }
            set
            {
                enabledActiva = value;
                OnPropertyChanged("EnabledActiva");
            }
        }

        /// <summary>
        /// Combo source keyed by IdCalendario with the calendar Nombre as text, rebuilt from
        /// projectCalendarios on each calendar read.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> calendarios;
        public ObservableCollection<KeyValuePair<long, string>> Calendarios
        {
            get { return calendarios; }
            set
            {
                calendarios = value;
                OnPropertyChanged("Calendarios");
            }
        }

        /// <summary>
        /// Set through getItemFromKey, so it is a default pair with key 0 and null text when
        /// IdCalendario is not in Calendarios.
        /// </summary>
        private KeyValuePair<long, string> selectionCalendario;
        public KeyValuePair<long, string> SelectionCalendario
        {
            get { return (this.selectionCalendario); }
            set
            {
                this.selectionCalendario = value;
                this.OnPropertyChanged("SelectionCalendario");
            }
        }

        /// <summary>
        /// Built by loadComboVersiones: one entry per stored version, plus a last entry with key 0
        /// for a new version.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> versiones;
        public ObservableCollection<KeyValuePair<long, string>> Versiones
        {
            get { return versiones; }
            set
            {
                versiones = value;
                OnPropertyChanged("Versiones");
            }
        }

        private KeyValuePair<long, string> selectionVersion;
        public KeyValuePair<long, string> SelectionVersion
        {
            get { return (this.selectionVersion); }
            set
            {
                this.selectionVersion = value;
                this.OnPropertyChanged("SelectionVersion");
            }
        }

        #endregion
        #region Properties
        /// <summary>
        /// The Gantt control supplied by the view. initXamGantt, exportarProject and setMiliStone
        /// all use it, so it has to be set before them.
        /// </summary>
        public XamGantt XamGanttProyecto { get; set; }

        public long SelectedIdVersion { get; set; }

        public string Obra { get; set; }
        public string ObraM { get; set; }
        public string ObraDesc { get; set; }
        public string Presupuesto { get; set; }
        public string PresupuestoDesc { get; set; }

        /// <summary>
        /// Reassigned to each chapter's Hijos while a new tree is built. The decomposition builders
        /// read it right afterwards, so it only holds the children of the chapter being processed.
        /// </summary>
        public List<GanttTree> ListDescompuestosInicial { get; set; }
        /// <summary>
        /// Same role as ListDescompuestosInicial for stored versions: the current chapter's Hijos
        /// rows, read by the existing-decomposition builders right after being set.
        /// </summary>
        public List<PlanningTareas> ListDescompuestosExistente { get; set; }

        /// <summary>
        /// The version object sent to WritePrimeraVersionPlanning or UpdatePlanningVersiones.
        /// cargarTareasEnPlanningVersiones replaces it on every build.
        /// </summary>
        public PlanningVersiones Planificacion { get; set; }
        /// <summary>
        /// The version last shown through objectToScreen. Its Activa, ActualizarAvance and
        /// ActualizarFechaInicio flags decide whether loaded rows take their Aux values, and the
        /// change checks compare against it. objectToScreen therefore has to run before those uses.
        /// </summary>
        public PlanningVersiones PlanificacionSelected { get; set; }

        /// <summary>
        /// Local midnight of today converted to UTC, set when a work has no versions. New
        /// decomposition tasks use it as their manual finish.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Decimal places used to format and round units in task names. A new plan takes it from
        /// the first tree node, a loaded version from CantidadDecimales.
        /// </summary>
        public int Decimales { get; set; }

        /// <summary>
        /// Row containers that cargarTareasEnPlanningVersiones recreates empty and
        /// convertProjectTaskToPlanningTareas fills. They become Planificacion.Tareas and
        /// Planificacion.TareasPredecesoras.
        /// </summary>
        private BusinessContainer<PlanningTareas> tareas;
        private BusinessContainer<PlanningTareasPredecesoras> tareasPredecesoras;
        /// <summary>
        /// Set by the flattening steps when they catch any exception. savePlanificacion clears it
        /// beforehand and skips the server call when it is true.
        /// </summary>
        private bool errorCargaTareas;
        #endregion

        /// <summary>
        /// Seven ScheduleDayInfo entries in Monday-to-Sunday order, built by setCalenadioActual.
        /// That method writes the backing field, so no change notification is raised then.
        /// cargarCalendarioActual reads positions 0 to 6.
        /// </summary>
        private ObservableCollection<ScheduleDayInfo> days;
        public ObservableCollection<ScheduleDayInfo> Days
        {
            get { return days; }
            set
            {
                if (value != null)
                {
                    days = value;
                    OnPropertyChanged("Days");
                }
            }
        }

        #region Ctor

        /// <summary>
        /// Sets header defaults for a brand new plan and empty row containers. The cast of
        /// UserInfo.CurrentUser to Usuario throws when the current user is of another type, so
        /// construction fails in that case.
        /// </summary>
        public PlanificacionEditViewModel()
            : base()
        {
            ListDescompuestosInicial = new List<GanttTree>();

            tareas = new BusinessContainer<PlanningTareas>();
            tareasPredecesoras = new BusinessContainer<PlanningTareasPredecesoras>();

            // Valores por defecto
            idVersion = 1;
            activa = true;
            enabledActiva = true;
            actualizarAvance = true;
            actualizarFechaInicio = false;
            bloqueada = false;
            lineaBase = false;
            idCalendario = 1;
            fechaInicio = DateTime.Today;
            // DateUtil.NullValueGenexus is the value the code compares dates against to mean no
            // date, so FechaFin starts with no date.
            fechaFin = DateUtil.NullValueGenexus;
            usuarioNombre = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Nombre;
        }

        #endregion

        /// <summary>
        /// Entry point for a selected work. It copies the work's codes and texts, picks the budget,
        /// then starts the load chain with the calendar read. Among budgets with ObrTPreCos set,
        /// the last one in PresupuestosBCtl wins; with none set, Presupuesto and PresupuestoDesc
        /// keep their previous values. IsBusy stays true until a later callback clears it.
        /// </summary>
        public void editProyectoSeleccionado(ObraBCtl obraSeleccionada)
        {
            IsBusy = true;
            Obra = obraSeleccionada.Codigo;
            ObraM = obraSeleccionada.ObrCodM;
            ObraDesc = obraSeleccionada.Descripcion;

            foreach (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Presupuesto presupuesto in obraSeleccionada.PresupuestosBCtl)
            {
                if (presupuesto.ObrTPreCos)
                {
                    Presupuesto = presupuesto.TPreCod;
                    PresupuestoDesc = presupuesto.TPreDes;
                }
            }
            // The chain continues in readPlanningCalendariosComboCallback. The empty string and -1
            // are passed as given to ReadPlanningCalendariosCombo.
            BrickControlService.Begin("ReadPlanningCalendariosCombo", readPlanningCalendariosComboCallback, null, string.Empty, -1);
        }

        /// <summary>
        /// Runs on the UI thread through UiThread.BeginInvoke. On success it stores the calendars,
        /// rebuilds the Calendarios combo, fires GenerateNodosCalculoRecurso and asks how many
        /// versions the work has. As in every callback here, a returned Exception is rethrown so
        /// the single catch clears IsBusy and reports it through InformException. A business
        /// failure goes to MsgException instead.
        /// </summary>
        private void readPlanningCalendariosComboCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessReadResult<PlanningCalendarios> prueba = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<PlanningCalendarios>>();
                        if (prueba.IsSuccess)
                        {
                            // Kept for getCalendarioActual, which later turns IdCalendario into
                            // the calendar the Gantt uses.
                            projectCalendarios = prueba.Objects;

                            Calendarios = new ObservableCollection<KeyValuePair<long, string>>();
                            foreach (PlanningCalendarios calendario in projectCalendarios)
                            {
                                Calendarios.Add(new KeyValuePair<long, string>(calendario.IdCalendario, calendario.Nombre));
                            }

                            // Begun with no callback, so its result and any error are not observed
                            // here. Nothing waits for it before the version count request below is
                            // sent.
                            BrickControlService.Begin("GenerateNodosCalculoRecurso", null, null, Obra, 0, Presupuesto, true);

                            BrickControlService.Begin("CountPlanningVersionesByObra", countPlanningVersionesByObraCallback, null, Obra, Presupuesto);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = prueba.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// Chooses between the two load paths. A count of zero means a first version must be
        /// generated from the budget tree. Otherwise the server is asked whether the stored plan
        /// needs synchronising, with version 0 passed.
        /// </summary>
        private void countPlanningVersionesByObraCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessReadResult<PlanningVersiones> prueba = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<PlanningVersiones>>();
                        if (prueba.IsSuccess)
                        {
                            if (prueba.Count == 0)
                            {
                                // Recorded before the tree is read, so every generated
                                // decomposition task gets the same manual finish.
                                StartTime = System.DateTime.Today.ToUniversalTime();

                                BrickControlService.Begin("ReadArbolPlanning", readArbolPlanningCallback, null, Obra, Presupuesto);
                            }
                            else
                            {
                                BrickControlService.Begin("IsSincronizarPlanning", isSincronizarPlanningCallback, null, Obra, Presupuesto, 0);
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = prueba.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// Builds a first version. The return value is cast with as, so a result that is not a
        /// List&lt;GanttTree&gt; gives null and Count() throws into the catch. With nodes, the
        /// order matters: build the task tree, apply the calendar, flatten the tree into
        /// Planificacion, then write it. An empty tree ends the busy state and raises
        /// ClosedPlanificacion.
        /// </summary>
        private void readArbolPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        List<GanttTree> arbolPlanning = clientEventArgs.ReturnValue as List<GanttTree>;
                        if (arbolPlanning.Count() > 0)
                        {
                            // Every node is formatted with the decimals of the first one.
                            Decimales = arbolPlanning[0].Decimales;

                            cargarTareasEnProjectInicial_v2(arbolPlanning);

                            cargarCalendarioActual();

                            // Reads the root task's dates and every task's durations, so it must
                            // come after the tree and calendar are in place.
                            cargarTareasEnPlanningVersiones();

                            // The confirmation lands in confirmPrimeraVersionPlanningCallback,
                            // which takes the new version key.
                            BrickControlService.Begin("WritePrimeraVersionPlanning", confirmPrimeraVersionPlanningCallback, null, Planificacion);
                        }
                        else
                        {
                            IsBusy = false;
                            if (ClosedPlanificacion != null)
                                ClosedPlanificacion(null, null);
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// The return value is unboxed to bool, so anything else throws into the catch. True runs
        /// SincronizarPlanning for version 0; false reads the active version instead. Both paths
        /// end in a callback that puts the version on screen.
        /// </summary>
        private void isSincronizarPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if ((bool)clientEventArgs.ReturnValue)
                        {
                            BrickControlService.Begin("SincronizarPlanning", sincronizarPlanningCallback, null, Obra, Presupuesto, 0);
                        }
                        else
                        {
                            BrickControlService.Begin("ReadPlanningVersionesActiva", readPlanningVersionesActivaCallback, null, Obra, Presupuesto);
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }
        /// <summary>
        /// Shared by the first-load path and loadPlanificacionById. IsBusy is cleared before the
        /// result is examined. The synchronised version arrives in prueba.Other and is cast to
        /// PlanningVersiones, so a different type throws InvalidCastException into the catch.
        /// </summary>
        private void sincronizarPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessResult prueba = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                        if (prueba.IsSuccess)
                        {
                            // The version goes on screen and into the Gantt before the event
                            // fires, so SavedPlanificacion handlers see the loaded state.
                            loadPlanificacionExistente((PlanningVersiones)prueba.Other);

                            if (((PlanningVersiones)prueba.Other).Activa)
                                if (SavedPlanificacion != null)
                                    SavedPlanificacion((PlanningVersiones)prueba.Other, null);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = prueba.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// Handles both ReadPlanningVersionesActiva and ReadPlanningVersionesById. Only the first
        /// returned object is used; an empty Objects list makes the index throw into the catch.
        /// </summary>
        private void readPlanningVersionesActivaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessReadResult<PlanningVersiones> prueba = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<PlanningVersiones>>();
                        if (prueba.IsSuccess)
                        {
                            loadPlanificacionExistente(prueba.Objects[0]);

                            if (prueba.Objects[0].Activa)
                                if (SavedPlanificacion != null)
                                    SavedPlanificacion(prueba.Objects[0], null);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = prueba.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        #region Generar planificacion Nueva
        /// <summary>
        /// Recursive builder for a new tree. The first chapter is placed relative to the project
        /// task. Each later chapter starts its parent search from NewTask, the chapter created
        /// last, and agregarTareaCapituloInicial climbs from there to a task whose code is a prefix
        /// of the new code.
        /// </summary>
        private void cargarTareasEnProjectInicial(List<GanttTree> capitulos)
        {
            try
            {
                Project.RootTask.Tasks.Clear();

                // Root label example: ObraDesc "Nave", ObraM "A1", PresupuestoDesc "Base",
                // Presupuesto "P1" and IdVersion 1 give "Nave [A1]  | Base [P1] | (v1.0)".
                string strRootTaskName = ObraDesc + " [" + ObraM + "]  | " + PresupuestoDesc + " [" + Presupuesto + "] | (v" + IdVersion.ToString() + ".0)";
                ZalvovexProjectTask tarea_root = new ZalvovexProjectTask() { TaskName = strRootTaskName, TaskType = "PRO", IsManual = false }; //Tipo Proyecto

                Project.RootTask.Tasks.Add(tarea_root);

                foreach (GanttTree capitulo in capitulos)
                {
                    string codTarea = capitulo.Codigo;
                    string descTarea = capitulo.Descripcion;
                    ListDescompuestosInicial = capitulo.Hijos;

                    ZalvovexProjectTask rootCapitulo;
                    // Only the first chapter finds the project task empty; after that the search
                    // begins at the chapter added last.
                    if (tarea_root.Tasks.Count == 0)
                    {
                        rootCapitulo = tarea_root;
                    }
                    else
                    {
                        rootCapitulo = this.NewTask;
                    }

                    agregarTareaCapituloInicial(rootCapitulo, codTarea, descTarea);
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Builds a new tree by chapter code length: lengths 3, 5, 7, 9 and 10 are levels one to
        /// five, and any other length adds nothing. Each chapter attaches to the latest chapter of
        /// the level above, so the list must arrive parents first. Example: 010, 01001 and 0100101
        /// nest in that order; a following 011 starts a new top chapter, and a later 01101 goes
        /// under it. A level-two code before any level-one code meets a null parent, and the
        /// exception goes to the catch.
        /// </summary>
        private void cargarTareasEnProjectInicial_v2(List<GanttTree> capitulos)
        {
            try
            {
                Project.RootTask.Tasks.Clear();

                string strRootTaskName = ObraDesc + " [" + ObraM + "]  | " + PresupuestoDesc + " [" + Presupuesto + "] | (v" + IdVersion.ToString() + ".0)";
                ZalvovexProjectTask tarea_root_proyecto = new ZalvovexProjectTask() { TaskName = strRootTaskName, TaskType = "PRO", IsManual = false }; //Tipo Proyecto

                // Every task insert for the whole tree happens between BeginLoadData and
                // EndLoadData.
                Project.BeginLoadData();

                Project.RootTask.Tasks.Add(tarea_root_proyecto);

                ZalvovexProjectTask rootCapituloPrimerNivel = null;
                ZalvovexProjectTask rootCapituloSegundoNivel = null;
                ZalvovexProjectTask rootCapituloTercerNivel = null;
                ZalvovexProjectTask rootCapituloCuartoNivel = null;
                ZalvovexProjectTask rootCapitulo = null;
                foreach (GanttTree capitulo in capitulos)
                {
                    string codTarea = capitulo.Codigo;
                    string descTarea = capitulo.Descripcion;
                    // Must be set before agregarTareaDescompuestoInicial_v2 runs, because that
                    // method reads it to create this chapter's decomposition tasks.
                    ListDescompuestosInicial = capitulo.Hijos;

                    if (capitulo.Codigo.Length == 3)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel01 = new ZalvovexProjectTask()
                        {
                            TaskName = descTarea + " [" + codTarea + "]",
                            CAPCode = codTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        };

                        rootCapitulo = tarea_capitulo_nivel01;

                        NewTask = rootCapitulo;

                        // Decomposition tasks are added to the chapter before the chapter is
                        // attached to its parent.
                        agregarTareaDescompuestoInicial_v2(rootCapitulo, capitulo.Codigo);

                        tarea_root_proyecto.Tasks.Add(rootCapitulo);

                        rootCapituloPrimerNivel = rootCapitulo;
                    }

                    if (capitulo.Codigo.Length == 5)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel02 = new ZalvovexProjectTask()
                        {
                            TaskName = descTarea + " [" + codTarea + "]",
                            CAPCode = codTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        };

                        rootCapitulo = tarea_capitulo_nivel02;

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoInicial_v2(rootCapitulo, capitulo.Codigo);

                        rootCapituloPrimerNivel.Tasks.Add(rootCapitulo);

                        rootCapituloSegundoNivel = rootCapitulo;
                    }

                    if (capitulo.Codigo.Length == 7)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel03 = new ZalvovexProjectTask()
                        {
                            TaskName = descTarea + " [" + codTarea + "]",
                            CAPCode = codTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        };

                        rootCapitulo = tarea_capitulo_nivel03;

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoInicial_v2(rootCapitulo, capitulo.Codigo);

                        rootCapituloSegundoNivel.Tasks.Add(rootCapitulo);

                        rootCapituloTercerNivel = rootCapitulo;
                    }

                    if (capitulo.Codigo.Length == 9)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel04 = new ZalvovexProjectTask()
                        {
                            TaskName = descTarea + " [" + codTarea + "]",
                            CAPCode = codTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        };

                        rootCapitulo = tarea_capitulo_nivel04;

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoInicial_v2(rootCapitulo, capitulo.Codigo);

                        rootCapituloTercerNivel.Tasks.Add(rootCapitulo);

                        rootCapituloCuartoNivel = rootCapitulo;
                    }

                    // Level-five chapters (length 10) are attached but not recorded as parents, so
                    // no deeper level exists.
                    if (capitulo.Codigo.Length == 10)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel05 = new ZalvovexProjectTask()
                        {
                            TaskName = descTarea + " [" + codTarea + "]",
                            CAPCode = codTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        };

                        rootCapitulo = tarea_capitulo_nivel05;

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoInicial_v2(rootCapitulo, capitulo.Codigo);

                        rootCapituloCuartoNivel.Tasks.Add(rootCapitulo);
                    }

                }

                Project.EndLoadData();
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Climbs from vTarea towards the top until it finds a task whose bracketed code is a
        /// strict prefix of vCodTarea. It adds the new chapter there, makes it NewTask and fills
        /// its decomposition tasks. The task with Id 1 is taken as the top and accepts any code.
        /// Example: from "Sub [01001]", code 01002 does not match, so the parent "Cap [010]" is
        /// tried and accepts it.
        /// </summary>
        private void agregarTareaCapituloInicial(ZalvovexProjectTask vTarea, string vCodTarea, string vDescTarea)
        {
            try
            {
                ZalvovexProjectTask rootCapitulo = null;
                if (vTarea.Id != 1)
                {
                    // Para no analizar el Root.
                    string arbolTarea = vTarea.TaskName.Split('[')[1].Replace("]", string.Empty).TrimEnd();
                    // The code is read as the text after the first '[' with ']' removed, so a
                    // description containing '[' changes what is compared.
                    if (vCodTarea.StartsWith(arbolTarea) &&
                        vCodTarea.Length > arbolTarea.Length)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel01 = new ZalvovexProjectTask()
                        {
                            TaskName = vDescTarea + " [" + vCodTarea + "]",
                            CAPCode = vCodTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        };

                        rootCapitulo = tarea_capitulo_nivel01;

                        this.NewTask = rootCapitulo;

                        vTarea.Tasks.Add(rootCapitulo);

                        agregarTareaDescompuestoInicial(vCodTarea);
                        return;
                    }
                    else
                    {
                        // A Parent that is not a ZalvovexProjectTask makes the cast throw into
                        // this method's catch.
                        agregarTareaCapituloInicial(((ZalvovexProjectTask)vTarea.Parent), vCodTarea, vDescTarea);
                    }
                }
                else
                {
                    ZalvovexProjectTask tarea_capitulo_nivel01 = new ZalvovexProjectTask()
                    {
                        TaskName = vDescTarea + " [" + vCodTarea + "]",
                        CAPCode = vCodTarea,
                        TaskType = "CAP",
                        IsManual = false,
                        IsActive = true,
                        IsMilestone = false,
                        IsEstimated = true
                    };

                    rootCapitulo = tarea_capitulo_nivel01;

                    vTarea.Tasks.Add(rootCapitulo);

                    this.NewTask = rootCapitulo;
                    agregarTareaDescompuestoInicial(vCodTarea);
                }

            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Adds one decomposition task under NewTask for each node in ListDescompuestosInicial,
        /// storing codCapitulo as CAPCode. Example with Decimales 2: units 12.5, medida m2, nombre
        /// Muro, code U01 and contrato 3 give the name "12.50 m2 | Muro [U01|3]" in a culture using
        /// '.' for decimals, Units 12.50, and a manual duration of Duracion hours.
        /// </summary>
        private void agregarTareaDescompuestoInicial(string codCapitulo)
        {
            try
            {
                ZalvovexProjectTask rootDescompuesto;
                foreach (GanttTree desComp in ListDescompuestosInicial)
                {
                    string codigo = desComp.Codigo;
                    string nombre = desComp.Descripcion;
                    decimal unidades = desComp.Unidades;
                    string medida = desComp.Medida;
                    int contrato = desComp.Contrato;
                    Int64 duracion = desComp.Duracion;
                    decimal porcCompletado = desComp.Completado;

                    // The manual start is 08:00 local time today and the manual finish is
                    // StartTime, while the task itself is created with IsManual false.
                    ZalvovexProjectTask tarea_capitulo_descomp = new ZalvovexProjectTask()
                    {
                        TaskName = unidades.ToString("N" + Decimales) + " " + medida + " | " + nombre + " [" + codigo + "|" + contrato.ToString() + "]",
                        CAPCode = codCapitulo,
                        UOBCode = codigo,
                        ContractCode = (Int64)contrato,
                        Units = Math.Round(unidades, Decimales),
                        TaskType = "UOB",
                        IsManual = false,
                        IsActive = true,
                        IsMilestone = false,
                        IsEstimated = true,
                        ManualStart = new ManualDateTime(DateTime.Today.AddHours(8)),
                        ManualFinish = new ManualDateTime(StartTime),
                        PercentComplete = porcCompletado,
                        ManualDuration = ProjectDuration.FromFormatUnits(duracion, ProjectDurationFormat.Hours)
                    };

                    rootDescompuesto = tarea_capitulo_descomp;

                    // Each GanttTree in Recursos contributes its Codigo as a resource assignment
                    // with 1 unit.
                    foreach (GanttTree recurso in desComp.Recursos)
                    {
                        ProjectTaskResource nuevoRecurso = new ProjectTaskResource(recurso.Codigo, 1);
                        rootDescompuesto.Resources.Add(nuevoRecurso);
                    }

                    // NewTask has to point at the chapter just created by
                    // agregarTareaCapituloInicial; the tasks are appended in the order of
                    // ListDescompuestosInicial.
                    NewTask.Tasks.Add(rootDescompuesto);
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Same construction as agregarTareaDescompuestoInicial, but the tasks go under vTarea. The
        /// v2 builder passes the chapter here before attaching it to the tree.
        /// </summary>
        private void agregarTareaDescompuestoInicial_v2(ZalvovexProjectTask vTarea, string codCapitulo)
        {
            try
            {
                ZalvovexProjectTask rootDescompuesto;
                foreach (GanttTree desComp in ListDescompuestosInicial)
                {
                    string codigo = desComp.Codigo;
                    string nombre = desComp.Descripcion;
                    decimal unidades = desComp.Unidades;
                    string medida = desComp.Medida;
                    int contrato = desComp.Contrato;
                    Int64 duracion = desComp.Duracion;
                    decimal porcCompletado = desComp.Completado;

                    ZalvovexProjectTask tarea_capitulo_descomp = new ZalvovexProjectTask()
                    {
                        TaskName = unidades.ToString("N" + Decimales) + " " + medida + " | " + nombre + " [" + codigo + "|" + contrato.ToString() + "]",
                        CAPCode = codCapitulo,
                        UOBCode = codigo,
                        ContractCode = (Int64)contrato,
                        Units = Math.Round(unidades, Decimales),
                        TaskType = "UOB",
                        IsManual = false,
                        IsActive = true,
                        IsMilestone = false,
                        IsEstimated = true,
                        ManualStart = new ManualDateTime(DateTime.Today.AddHours(8)),
                        ManualFinish = new ManualDateTime(StartTime),
                        PercentComplete = porcCompletado,
                        ManualDuration = ProjectDuration.FromFormatUnits(duracion, ProjectDurationFormat.Hours)
                    };

                    rootDescompuesto = tarea_capitulo_descomp;
                    foreach (GanttTree recurso in desComp.Recursos)
                    {
                        ProjectTaskResource nuevoRecurso = new ProjectTaskResource(recurso.Codigo, 1);
                        rootDescompuesto.Resources.Add(nuevoRecurso);
                    }

                    vTarea.Tasks.Add(rootDescompuesto);
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Ends the first-version path. The first primary key value becomes IdVersion, and the
        /// stored version in Other goes through objectToScreen. If Other is not a
        /// PlanningVersiones, the as cast yields null and objectToScreen throws into the catch.
        /// </summary>
        private void confirmPrimeraVersionPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessResult businessResult = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                        if (businessResult.IsSuccess)
                        {
                            // Convert.ToInt64 requires the key value to be numeric; anything else
                            // throws into the catch.
                            IdVersion = Convert.ToInt64(businessResult.PrimaryKey[0].Value);
                            objectToScreen(businessResult.Other as PlanningVersiones);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = businessResult.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// Flattens the Gantt into a new Planificacion. The first child of Project.RootTask is the
        /// project task; it becomes the first row, then convertProjectTaskToPlanningTareas appends
        /// every descendant depth first. The containers are recreated so repeated saves do not
        /// accumulate rows. Any exception sets errorCargaTareas and is reported, leaving
        /// Planificacion partly built.
        /// </summary>
        private void cargarTareasEnPlanningVersiones()
        {
            try
            {
                ZalvovexProjectTask rootTask = (ZalvovexProjectTask)Project.RootTask.Tasks[0];

                tareas = new BusinessContainer<PlanningTareas>();
                tareasPredecesoras = new BusinessContainer<PlanningTareasPredecesoras>();

                this.Planificacion = new PlanningVersiones();
                this.Planificacion.ObrCod = Obra;
                this.Planificacion.TPreCod = Presupuesto;
                this.Planificacion.IdVersion = this.IdVersion;

                this.Planificacion.IdCalendario = this.IdCalendario;
                // Dates are read in the tzt zone chosen by initXamGantt. Value throws into the
                // catch when the task has no such date.
                this.Planificacion.FechaInicio = rootTask.GetLocal(ProjectTaskDateProperty.Start, tzt).Value;
                this.Planificacion.FechaFin = rootTask.GetLocal(ProjectTaskDateProperty.Finish, tzt).Value;
                this.Planificacion.LineaBase = this.LineaBase;
                this.Planificacion.Bloqueada = this.Bloqueada;
                this.Planificacion.Activa = this.Activa;
                this.Planificacion.ActualizarAvance = this.ActualizarAvance;
                this.Planificacion.ActualizarFechaInicio = this.ActualizarFechaInicio;
                this.Planificacion.FechaAlta = System.DateTime.Now;
                // The current user code is recorded as both creator and modifier.
                this.Planificacion.UsuarioAlta = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Codigo;
                this.Planificacion.FechaModificacion = System.DateTime.Now;
                this.Planificacion.UsuarioModificacion = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Codigo;

                PlanningTareas tarea = new PlanningTareas();

                tarea.ObrCod = Obra;
                tarea.TPreCod = Presupuesto;
                tarea.IdVersion = IdVersion;
                tarea.IdTarea = rootTask.Id;
                tarea.ModoManual = false;
                tarea.TipoTarea = "PRO";
                tarea.IdCalendario = IdCalendario;
                // The project row's EDT code is just Obra and Presupuesto joined by '|', for
                // example "O1|P1".
                tarea.CodigoEdt = Obra + "|" + Presupuesto;
                tarea.FechaInicio = rootTask.GetLocal(ProjectTaskDateProperty.Start, tzt).Value;
                tarea.FechaFin = rootTask.GetLocal(ProjectTaskDateProperty.Finish, tzt).Value;
                // Without a constraint date the sentinel DateUtil.NullValueGenexus is stored,
                // which the loaders test before restoring ConstraintDate.
                tarea.FechaLimite = rootTask.ConstraintDate.HasValue ? rootTask.GetLocal(ProjectTaskDateProperty.ConstraintDate, tzt).Value : DateUtil.NullValueGenexus;
                tarea.Estimada = rootTask.IsEstimated;
                // Stored as the 0–7 code from getRestriccionTipo.
                tarea.Prioridad = getRestriccionTipo(rootTask.ConstraintType);
                tarea.Activa = rootTask.IsActive;
                tarea.Hito = rootTask.IsMilestone;
                tarea.Completado = rootTask.PercentComplete;
                // ManualDuration is a doubly wrapped nullable, and a missing value at either level
                // throws. The text before the first space of the duration's string is parsed with
                // the invariant culture, so a string starting "2.5" stores 2.5. The unit comes
                // from Format through getDuracionTipo.
                ProjectDuration projectDuration = rootTask.ManualDuration.Value.Value;
                string[] duracion = projectDuration.ToString().Split(' ');
                tarea.Duracion = decimal.Parse(duracion[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                tarea.DuracionTipo = getDuracionTipo(projectDuration.Format);

                tareas.Add(tarea);

                // Walks only the project task's descendants; the project row itself was added
                // above.
                convertProjectTaskToPlanningTareas((ZalvovexProjectTask)Project.RootTask.Tasks[0]);

                this.Planificacion.Tareas = this.tareas;
                this.Planificacion.TareasPredecesoras = this.tareasPredecesoras;
            }
            catch (Exception _e)
            {
                errorCargaTareas = true;
                InformException = _e;
            }
        }
        #endregion

        #region Cargar planificacion existente
        /// <summary>
        /// Recursive builder for a stored version, the counterpart of cargarTareasEnProjectInicial.
        /// Chapter rows from ArbolTareas are placed by the prefix climb in
        /// agregarTareaCapituloExistentes, starting from the chapter created last.
        /// </summary>
        private void cargarTareasExistentesEnProject(PlanningVersiones versionActual)
        {
            try
            {
                Project.RootTask.Tasks.Clear();

                // The project start comes from the version and is converted to UTC, as are all
                // stored dates restored below.
                Project.Start = versionActual.FechaInicio.ToUniversalTime();

                // Bloqueada has already been set by objectToScreen when loadPlanificacionExistente
                // calls this, so a locked version opens read-only.
                if (this.Bloqueada)
                {
                    Project.IsReadOnly = true;
                }
                else
                {
                    Project.IsReadOnly = false;
                }

                string strRootTaskName = ObraDesc + " [" + ObraM + "]  | " + PresupuestoDesc + " [" + Presupuesto + "] | (v" + versionActual.IdVersion.ToString() + ".0)";

                // The project task's flags, progress, units and duration come from Tareas[0]. On
                // save the project row is added first, and that is the row read here.
                ZalvovexProjectTask tarea_root = new ZalvovexProjectTask()
                {
                    TaskName = strRootTaskName,
                    TaskType = "PRO",
                    IsManual = false,
                    IsEstimated = versionActual.Tareas[0].Estimada,
                    IsActive = versionActual.Tareas[0].Activa,
                    IsMilestone = versionActual.Tareas[0].Hito,
                    PercentComplete = versionActual.Tareas[0].Completado,
                    Units = versionActual.Tareas[0].Unidades,
                    ManualDuration = ProjectDuration.FromFormatUnits((long)versionActual.Tareas[0].Duracion, getProjectDurationFormat(versionActual.Tareas[0].DuracionTipo)),
                }; //Tipo Proyecto

                // ModoManual decides whether stored dates fill the manual or the scheduled start
                // and finish. Rows saved by this class always carry ModoManual false.
                if (versionActual.Tareas[0].ModoManual)
                {
                    tarea_root.ManualStart = versionActual.Tareas[0].FechaInicio.ToUniversalTime();
                    tarea_root.ManualFinish = versionActual.Tareas[0].FechaFin.ToUniversalTime();
                }
                else
                {
                    tarea_root.Start = versionActual.Tareas[0].FechaInicio.ToUniversalTime();
                    tarea_root.Finish = versionActual.Tareas[0].FechaFin.ToUniversalTime();
                }

                Project.RootTask.Tasks.Add(tarea_root);

                foreach (PlanningTareas capitulo in versionActual.ArbolTareas)
                {
                    string codTarea = capitulo.CapCod;
                    // The chapter code is also passed as the description; the task name itself
                    // comes from NombreTarea.
                    string descTarea = capitulo.CapCod;

                    ListDescompuestosExistente = capitulo.Hijos;

                    ZalvovexProjectTask rootCapitulo;
                    if (tarea_root.Tasks.Count == 0)
                    {
                        rootCapitulo = tarea_root;
                    }
                    else
                    {
                        rootCapitulo = this.NewTask;
                    }

                    agregarTareaCapituloExistentes(rootCapitulo, capitulo, codTarea, descTarea);
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Builds the tree of a stored version with the same code-length levels as
        /// cargarTareasEnProjectInicial_v2 (3, 5, 7, 9, 10). It restores name, type, EDT code,
        /// flags, progress, units, duration, constraint and dates from each chapter row.
        /// ArbolTareas must list parents before children, and other lengths are skipped.
        /// </summary>
        private void cargarTareasExistentesEnProject_v2(PlanningVersiones versionActual)
        {
            try
            {
                Project.RootTask.Tasks.Clear();

                Project.Start = versionActual.FechaInicio.ToUniversalTime();

                if (this.Bloqueada)
                {
                    Project.IsReadOnly = true;
                }
                else
                {
                    Project.IsReadOnly = false;
                }

                string strRootTaskName = ObraDesc + " [" + ObraM + "]  | " + PresupuestoDesc + " [" + Presupuesto + "] | (v" + versionActual.IdVersion.ToString() + ".0)";

                ZalvovexProjectTask tarea_root_proyecto = new ZalvovexProjectTask()
                {
                    TaskName = strRootTaskName,
                    TaskType = "PRO",
                    IsManual = false,
                    IsEstimated = versionActual.Tareas[0].Estimada,
                    IsActive = versionActual.Tareas[0].Activa,
                    IsMilestone = versionActual.Tareas[0].Hito,
                    PercentComplete = versionActual.Tareas[0].Completado,
                    Units = versionActual.Tareas[0].Unidades,
                    ManualDuration = ProjectDuration.FromFormatUnits((long)versionActual.Tareas[0].Duracion, getProjectDurationFormat(versionActual.Tareas[0].DuracionTipo)),
                }; //Tipo Proyecto

                if (versionActual.Tareas[0].ModoManual)
                {
                    tarea_root_proyecto.ManualStart = versionActual.Tareas[0].FechaInicio.ToUniversalTime();
                    tarea_root_proyecto.ManualFinish = versionActual.Tareas[0].FechaFin.ToUniversalTime();
                }
                else
                {
                    tarea_root_proyecto.Start = versionActual.Tareas[0].FechaInicio.ToUniversalTime();
                    tarea_root_proyecto.Finish = versionActual.Tareas[0].FechaFin.ToUniversalTime();
                }

                // The project task is fully configured before the load batch begins; it and every
                // chapter are inserted inside the batch.
                Project.BeginLoadData();

                Project.RootTask.Tasks.Add(tarea_root_proyecto);

                ZalvovexProjectTask rootCapituloPrimerNivel = null;
                ZalvovexProjectTask rootCapituloSegundoNivel = null;
                ZalvovexProjectTask rootCapituloTercerNivel = null;
                ZalvovexProjectTask rootCapituloCuartoNivel = null;
                ZalvovexProjectTask rootCapitulo = null;
                foreach (PlanningTareas capitulo in versionActual.ArbolTareas)
                {
                    // Set per chapter so agregarTareaDescompuestoExistentes_v2 reads this
                    // chapter's children.
                    ListDescompuestosExistente = capitulo.Hijos;

                    if (capitulo.CapCod.Length == 3)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel01 = new ZalvovexProjectTask()
                        {
                            TaskName = capitulo.NombreTarea,
                            TaskType = capitulo.TipoTarea,
                            CAPCode = capitulo.CapCod,
                            EDTCode = capitulo.CodigoEdt,
                            IsManual = false,
                            IsEstimated = capitulo.Estimada,
                            IsActive = capitulo.Activa,
                            IsMilestone = capitulo.Hito,
                            PercentComplete = capitulo.Completado,
                            Units = capitulo.Unidades,
                            ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                        };

                        rootCapitulo = tarea_capitulo_nivel01;

                        // Prioridad holds the 0–7 constraint code; out-of-range values become
                        // AsSoonAsPossible.
                        rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                        // The sentinel date means no constraint date, so ConstraintDate is left
                        // unset.
                        if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                        {
                            rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                        }

                        if (capitulo.ModoManual)
                        {
                            rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                        }
                        else
                        {
                            rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                        }

                        NewTask = rootCapitulo;

                        // As in the new-tree builder, the chapter's decomposition tasks are added
                        // before the chapter joins its parent.
                        agregarTareaDescompuestoExistentes_v2(rootCapitulo, capitulo.CapCod);

                        tarea_root_proyecto.Tasks.Add(rootCapitulo);

                        rootCapituloPrimerNivel = rootCapitulo;
                    }

                    if (capitulo.CapCod.Length == 5)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel02 = new ZalvovexProjectTask()
                        {
                            TaskName = capitulo.NombreTarea,
                            TaskType = capitulo.TipoTarea,
                            CAPCode = capitulo.CapCod,
                            EDTCode = capitulo.CodigoEdt,
                            IsManual = false,
                            IsEstimated = capitulo.Estimada,
                            IsActive = capitulo.Activa,
                            IsMilestone = capitulo.Hito,
                            PercentComplete = capitulo.Completado,
                            Units = capitulo.Unidades,
                            ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                        };

                        rootCapitulo = tarea_capitulo_nivel02;

                        rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                        if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                        {
                            rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                        }

                        if (capitulo.ModoManual)
                        {
                            rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                        }
                        else
                        {
                            rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                        }

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoExistentes_v2(rootCapitulo, capitulo.CapCod);

                        rootCapituloPrimerNivel.Tasks.Add(rootCapitulo);

                        rootCapituloSegundoNivel = rootCapitulo;
                    }

                    if (capitulo.CapCod.Length == 7)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel03 = new ZalvovexProjectTask()
                        {
                            TaskName = capitulo.NombreTarea,
                            TaskType = capitulo.TipoTarea,
                            CAPCode = capitulo.CapCod,
                            EDTCode = capitulo.CodigoEdt,
                            IsManual = false,
                            IsEstimated = capitulo.Estimada,
                            IsActive = capitulo.Activa,
                            IsMilestone = capitulo.Hito,
                            PercentComplete = capitulo.Completado,
                            Units = capitulo.Unidades,
                            ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                        };

                        rootCapitulo = tarea_capitulo_nivel03;

                        rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                        if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                        {
                            rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                        }

                        if (capitulo.ModoManual)
                        {
                            rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                        }
                        else
                        {
                            rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                        }

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoExistentes_v2(rootCapitulo, capitulo.CapCod);

                        rootCapituloSegundoNivel.Tasks.Add(rootCapitulo);

                        rootCapituloTercerNivel = rootCapitulo;
                    }

                    if (capitulo.CapCod.Length == 9)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel04 = new ZalvovexProjectTask()
                        {
                            TaskName = capitulo.NombreTarea,
                            TaskType = capitulo.TipoTarea,
                            CAPCode = capitulo.CapCod,
                            EDTCode = capitulo.CodigoEdt,
                            IsManual = false,
                            IsEstimated = capitulo.Estimada,
                            IsActive = capitulo.Activa,
                            IsMilestone = capitulo.Hito,
                            PercentComplete = capitulo.Completado,
                            Units = capitulo.Unidades,
                            ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                        };

                        rootCapitulo = tarea_capitulo_nivel04;

                        rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                        if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                        {
                            rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                        }

                        if (capitulo.ModoManual)
                        {
                            rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                        }
                        else
                        {
                            rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                        }

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoExistentes_v2(rootCapitulo, capitulo.CapCod);

                        rootCapituloTercerNivel.Tasks.Add(rootCapitulo);

                        rootCapituloCuartoNivel = rootCapitulo;
                    }


                    // Level-five chapters are not kept as parents for any deeper level.
                    if (capitulo.CapCod.Length == 10)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel05 = new ZalvovexProjectTask()
                        {
                            TaskName = capitulo.NombreTarea,
                            TaskType = capitulo.TipoTarea,
                            CAPCode = capitulo.CapCod,
                            EDTCode = capitulo.CodigoEdt,
                            IsManual = false,
                            IsEstimated = capitulo.Estimada,
                            IsActive = capitulo.Activa,
                            IsMilestone = capitulo.Hito,
                            PercentComplete = capitulo.Completado,
                            Units = capitulo.Unidades,
                            ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                        };

                        rootCapitulo = tarea_capitulo_nivel05;

                        rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                        if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                        {
                            rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                        }

                        if (capitulo.ModoManual)
                        {
                            rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                        }
                        else
                        {
                            rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                        }

                        NewTask = rootCapitulo;

                        agregarTareaDescompuestoExistentes_v2(rootCapitulo, capitulo.CapCod);

                        rootCapituloCuartoNivel.Tasks.Add(rootCapitulo);
                    }

                }

                Project.EndLoadData();
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Prefix climb for stored chapters, the same search as agregarTareaCapituloInicial but
        /// restoring the chapter row's stored fields, constraint and dates. The chosen chapter
        /// becomes NewTask before its decomposition tasks are added.
        /// </summary>
        private void agregarTareaCapituloExistentes(ZalvovexProjectTask vTarea, PlanningTareas capitulo, string vCodTarea, string vDescTarea)
        {
            try
            {
                ZalvovexProjectTask rootCapitulo = null;
                if (vTarea.Id != 1)
                {
                    // Para no analizar el Root.
                    string arbolTarea = vTarea.TaskName.Split('[')[1].Replace("]", string.Empty).TrimEnd();
                    // The bracketed code is read from the candidate parent's name, so stored
                    // NombreTarea values must keep the "text [code]" shape for the climb to match.
                    if (vCodTarea.StartsWith(arbolTarea) &&
                        vCodTarea.Length > arbolTarea.Length)
                    {
                        ZalvovexProjectTask tarea_capitulo_nivel01 = new ZalvovexProjectTask()
                        {
                            TaskName = capitulo.NombreTarea,
                            TaskType = capitulo.TipoTarea,
                            CAPCode = capitulo.CapCod,
                            EDTCode = capitulo.CodigoEdt,
                            IsManual = false,
                            IsEstimated = capitulo.Estimada,
                            IsActive = capitulo.Activa,
                            IsMilestone = capitulo.Hito,
                            PercentComplete = capitulo.Completado,
                            Units = capitulo.Unidades,
                            ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                        };

                        rootCapitulo = tarea_capitulo_nivel01;

                        rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                        if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                        {
                            rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                        }

                        if (capitulo.ModoManual)
                        {
                            rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                        }
                        else
                        {
                            rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                            rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                        }

                        this.NewTask = rootCapitulo;

                        vTarea.Tasks.Add(rootCapitulo);

                        agregarTareaDescompuestoExistentes(vCodTarea);
                        return;
                    }
                    else
                    {
                        agregarTareaCapituloExistentes(((ZalvovexProjectTask)vTarea.Parent), capitulo, vCodTarea, vDescTarea);
                    }
                }
                else
                {
                    ZalvovexProjectTask tarea_capitulo_nivel01 = new ZalvovexProjectTask()
                    {
                        TaskName = capitulo.NombreTarea,
                        TaskType = capitulo.TipoTarea,
                        CAPCode = capitulo.CapCod,
                        EDTCode = capitulo.CodigoEdt,
                        IsManual = false,
                        IsEstimated = capitulo.Estimada,
                        IsActive = capitulo.Activa,
                        IsMilestone = capitulo.Hito,
                        PercentComplete = capitulo.Completado,
                        Units = capitulo.Unidades,
                        ManualDuration = ProjectDuration.FromFormatUnits((long)capitulo.Duracion, getProjectDurationFormat(capitulo.DuracionTipo)),
                    };

                    rootCapitulo = tarea_capitulo_nivel01;

                    rootCapitulo.ConstraintType = getProjectTaskConstraintType(capitulo.Prioridad);

                    if (capitulo.FechaLimite != DateUtil.NullValueGenexus)
                    {
                        rootCapitulo.ConstraintDate = capitulo.FechaLimite.ToUniversalTime();
                    }

                    if (capitulo.ModoManual)
                    {
                        rootCapitulo.ManualStart = capitulo.FechaInicio.ToUniversalTime();
                        rootCapitulo.ManualFinish = capitulo.FechaFin.ToUniversalTime();
                    }
                    else
                    {
                        rootCapitulo.Start = capitulo.FechaInicio.ToUniversalTime();
                        rootCapitulo.Finish = capitulo.FechaFin.ToUniversalTime();
                    }

                    vTarea.Tasks.Add(rootCapitulo);

                    this.NewTask = rootCapitulo;
                    agregarTareaDescompuestoExistentes(vCodTarea);
                }

            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Rebuilds each stored decomposition row under NewTask. The name is split at the first
        /// '|'. From the left part it keeps the unit text after the first space and reformats units
        /// with Decimales; the right part is reused as is. Example: "12.50 m2 | Muro [U01|3]" with
        /// units 12.5 and Decimales 1 becomes "12.5 m2 |  Muro [U01|3]", with the double space
        /// coming from the kept right part. A name without '|' makes valor[1] throw into the catch.
        /// </summary>
        private void agregarTareaDescompuestoExistentes(string codCapitulo)
        {
            try
            {
                string strDescompuesto = string.Empty;
                string codContrato = string.Empty;
                ZalvovexProjectTask rootDescompuesto;
                foreach (PlanningTareas desComp in ListDescompuestosExistente)
                {
                    string[] valor = desComp.NombreTarea.Split(new char[] { '|' }, 2);
                    codContrato = valor[1];

                    string[] partesMedida = valor[0].Trim().Split(' ');
                    string temporal = partesMedida.Length > 1 ? partesMedida[1] : string.Empty;

                    strDescompuesto = desComp.Unidades.ToString("N" + Decimales) + " " + temporal + " | " + codContrato;

                    ZalvovexProjectTask tarea_capitulo_descomp = new ZalvovexProjectTask()
                    {
                        TaskName = strDescompuesto,
                        TaskType = desComp.TipoTarea,
                        CAPCode = desComp.CapCod,
                        UOBCode = desComp.ParDesCod,
                        ContractCode = desComp.ParDesCon,
                        EDTCode = desComp.CodigoEdt,
                        IsManual = false,
                        IsEstimated = desComp.Estimada,
                        IsActive = desComp.Activa,
                        IsMilestone = desComp.Hito,
                        Units = desComp.Unidades,
                        ManualDuration = ProjectDuration.FromFormatUnits((long)desComp.Duracion, getProjectDurationFormat(desComp.DuracionTipo)),
                    };

                    rootDescompuesto = tarea_capitulo_descomp;

                    rootDescompuesto.ConstraintType = getProjectTaskConstraintType(desComp.Prioridad);

                    if (desComp.FechaLimite != DateUtil.NullValueGenexus)
                    {
                        rootDescompuesto.ConstraintDate = desComp.FechaLimite.ToUniversalTime();
                    }

                    // Progress takes CompletadoAux only when the shown version is active,
                    // ActualizarAvance is on, and CompletadoAux is above zero and differs from
                    // Completado; every other case keeps Completado. Example: Completado 40 with
                    // CompletadoAux 55 gives 55, and CompletadoAux 0 gives 40.
                    if (PlanificacionSelected.Activa)
                    {
                        if (PlanificacionSelected.ActualizarAvance)
                        {
                            if (desComp.CompletadoAux > 0)
                            {
                                if (desComp.Completado != desComp.CompletadoAux)
                                {
                                    rootDescompuesto.PercentComplete = desComp.CompletadoAux;
                                }
                                else
                                {
                                    rootDescompuesto.PercentComplete = desComp.Completado;
                                }
                            }
                            else
                            {
                                rootDescompuesto.PercentComplete = desComp.Completado;
                            }
                        }
                        else
                        {
                            rootDescompuesto.PercentComplete = desComp.Completado;
                        }
                    }
                    else
                    {
                        rootDescompuesto.PercentComplete = desComp.Completado;
                    }

                    // The start takes FechaInicioAux only when the shown version is active,
                    // ActualizarFechaInicio is on, and FechaInicioAux is not the sentinel and
                    // differs from FechaInicio. The finish is always FechaFin. ModoManual picks
                    // the manual or scheduled pair, and all values are converted to UTC.
                    if (desComp.ModoManual)
                    {
                        if (PlanificacionSelected.Activa)
                        {
                            if (PlanificacionSelected.ActualizarFechaInicio)
                            {
                                if (desComp.FechaInicioAux != DateUtil.NullValueGenexus)
                                {
                                    if (desComp.FechaInicio != desComp.FechaInicioAux)
                                    {
                                        rootDescompuesto.ManualStart = desComp.FechaInicioAux.ToUniversalTime();
                                        rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                                    }
                                    else
                                    {
                                        rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                                        rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                                    }
                                }
                                else
                                {
                                    rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                                    rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                                }
                            }
                            else
                            {
                                rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                                rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                            }
                        }
                        else
                        {
                            rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                            rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                        }
                    }
                    else
                    {
                        if (PlanificacionSelected.Activa)
                        {
                            if (PlanificacionSelected.ActualizarFechaInicio)
                            {
                                if (desComp.FechaInicioAux != DateUtil.NullValueGenexus)
                                {
                                    if (desComp.FechaInicio != desComp.FechaInicioAux)
                                    {
                                        rootDescompuesto.Start = desComp.FechaInicioAux.ToUniversalTime();
                                        rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                                    }
                                    else
                                    {
                                        rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                                        rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                                    }
                                }
                                else
                                {
                                    rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                                    rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                                }
                            }
                            else
                            {
                                rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                                rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                            }
                        }
                        else
                        {
                            rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                            rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                        }
                    }


                    // Resources come from desComp.Recursos, each attached with 1 unit.
                    foreach (GanttTree recurso in desComp.Recursos)
                    {
                        ProjectTaskResource nuevoRecurso = new ProjectTaskResource(recurso.Codigo, 1);
                        rootDescompuesto.Resources.Add(nuevoRecurso);
                    }

                    NewTask.Tasks.Add(rootDescompuesto);
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        /// <summary>
        /// Same rebuild as agregarTareaDescompuestoExistentes, but the tasks go under vTarea, which
        /// the v2 builder passes before the chapter joins the tree; CAPCode comes from each row.
        /// </summary>
        private void agregarTareaDescompuestoExistentes_v2(ZalvovexProjectTask vTarea, string codCapitulo)
        {
            try
            {
                string strDescompuesto = string.Empty;
                string codContrato = string.Empty;
                ZalvovexProjectTask rootDescompuesto;
                foreach (PlanningTareas desComp in ListDescompuestosExistente)
                {
                    string[] valor = desComp.NombreTarea.Split(new char[] { '|' }, 2);
                    codContrato = valor[1];

                    string[] partesMedida = valor[0].Trim().Split(' ');
                    string temporal = partesMedida.Length > 1 ? partesMedida[1] : string.Empty;

                    strDescompuesto = desComp.Unidades.ToString("N" + Decimales) + " " + temporal + " | " + codContrato;

                    ZalvovexProjectTask tarea_capitulo_descomp = new ZalvovexProjectTask()
                    {
                        TaskName = strDescompuesto,
                        TaskType = desComp.TipoTarea,
                        CAPCode = desComp.CapCod,
                        UOBCode = desComp.ParDesCod,
                        ContractCode = desComp.ParDesCon,
                        EDTCode = desComp.CodigoEdt,
                        IsManual = false,
                        IsEstimated = desComp.Estimada,
                        IsActive = desComp.Activa,
                        IsMilestone = desComp.Hito,
                        Units = desComp.Unidades,
                        ManualDuration = ProjectDuration.FromFormatUnits((long)desComp.Duracion, getProjectDurationFormat(desComp.DuracionTipo)),
                    };

                    rootDescompuesto = tarea_capitulo_descomp;

                    rootDescompuesto.ConstraintType = getProjectTaskConstraintType(desComp.Prioridad);

                    if (desComp.FechaLimite != DateUtil.NullValueGenexus)
                    {
                        rootDescompuesto.ConstraintDate = desComp.FechaLimite.ToUniversalTime();
                    }

                    // Same progress rule: CompletadoAux wins only for an active version with
                    // ActualizarAvance and a positive CompletadoAux that differs from Completado.
                    if (PlanificacionSelected.Activa)
                    {
                        if (PlanificacionSelected.ActualizarAvance)
                        {
                            if (desComp.CompletadoAux > 0)
                            {
                                if (desComp.Completado != desComp.CompletadoAux)
                                {
                                    rootDescompuesto.PercentComplete = desComp.CompletadoAux;
                                }
                                else
                                {
                                    rootDescompuesto.PercentComplete = desComp.Completado;
                                }
                            }
                            else
                            {
                                rootDescompuesto.PercentComplete = desComp.Completado;
                            }
                        }
                        else
                        {
                            rootDescompuesto.PercentComplete = desComp.Completado;
                        }
                    }
                    else
                    {
                        rootDescompuesto.PercentComplete = desComp.Completado;
                    }

                    // Same date rule: FechaInicioAux replaces the start only under an active
                    // version with ActualizarFechaInicio and a non-sentinel, different value; the
                    // finish stays FechaFin.
                    if (desComp.ModoManual)
                    {
                        if (PlanificacionSelected.Activa)
                        {
                            if (PlanificacionSelected.ActualizarFechaInicio)
                            {
                                if (desComp.FechaInicioAux != DateUtil.NullValueGenexus)
                                {
                                    if (desComp.FechaInicio != desComp.FechaInicioAux)
                                    {
                                        rootDescompuesto.ManualStart = desComp.FechaInicioAux.ToUniversalTime();
                                        rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                                    }
                                    else
                                    {
                                        rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                                        rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                                    }
                                }
                                else
                                {
                                    rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                                    rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                                }
                            }
                            else
                            {
                                rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                                rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                            }
                        }
                        else
                        {
                            rootDescompuesto.ManualStart = desComp.FechaInicio.ToUniversalTime();
                            rootDescompuesto.ManualFinish = desComp.FechaFin.ToUniversalTime();
                        }
                    }
                    else
                    {
                        if (PlanificacionSelected.Activa)
                        {
                            if (PlanificacionSelected.ActualizarFechaInicio)
                            {
                                if (desComp.FechaInicioAux != DateUtil.NullValueGenexus)
                                {
                                    if (desComp.FechaInicio != desComp.FechaInicioAux)
                                    {
                                        rootDescompuesto.Start = desComp.FechaInicioAux.ToUniversalTime();
                                        rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                                    }
                                    else
                                    {
                                        rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                                        rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                                    }
                                }
                                else
                                {
                                    rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                                    rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                                }
                            }
                            else
                            {
                                rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                                rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                            }
                        }
                        else
                        {
                            rootDescompuesto.Start = desComp.FechaInicio.ToUniversalTime();
                            rootDescompuesto.Finish = desComp.FechaFin.ToUniversalTime();
                        }
                    }


                    foreach (GanttTree recurso in desComp.Recursos)
                    {
                        ProjectTaskResource nuevoRecurso = new ProjectTaskResource(recurso.Codigo, 1);
                        rootDescompuesto.Resources.Add(nuevoRecurso);
                    }

                    vTarea.Tasks.Add(rootDescompuesto);
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }
        #endregion

        #region Cargar planificacion existente en grilla y en registro por ID
        /// <summary>
        /// Puts a stored version on screen and in the Gantt, and the order is required.
        /// objectToScreen sets PlanificacionSelected, Bloqueada, IdCalendario and Decimales, which
        /// the builders read. Predecessors need the tasks to exist, and the calendar needs
        /// IdCalendario and Project.Start. Any exception is reported and the remaining steps are
        /// skipped.
        /// </summary>
        public void loadPlanificacionExistente(PlanningVersiones versionActual)
        {
            try
            {
                objectToScreen(versionActual);
                cargarTareasExistentesEnProject_v2(versionActual);
                cargarTareasPredecesorasEnProject_v2(versionActual);

                setCalenadioActual();
                cargarCalendarioActual();
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
        }

        #region Cargar las tareas precedecoras
        /// <summary>
        /// Links each stored dependency by looking up both task ids under the project task, with
        /// the lag built from Postergar and PostergarTipo. An id that matches no task leaves tarea
        /// null, and the Add call throws to the caller.
        /// </summary>
        private void cargarTareasPredecesorasEnProject(PlanningVersiones versionActual)
        {
            foreach (PlanningTareasPredecesoras tareaPredecesora in versionActual.TareasPredecesoras)
            {
                ZalvovexProjectTask tarea = getProjectTaskById((ZalvovexProjectTask)Project.RootTask.Tasks[0], (int)tareaPredecesora.IdTarea);

                ZalvovexProjectTask tareaPred = getProjectTaskById((ZalvovexProjectTask)Project.RootTask.Tasks[0], (int)tareaPredecesora.IdTareaPredecesora);

                tarea.Predecessors.Add(tareaPred, getProjectTaskLinkType(tareaPredecesora.Tipo), ProjectDuration.FromFormatUnits((long)tareaPredecesora.Postergar, getProjectDurationFormat(tareaPredecesora.PostergarTipo)));
            }
        }

        /// <summary>
        /// Same linking as cargarTareasPredecesorasEnProject, inside a load batch. It has no catch,
        /// so a failure reaches loadPlanificacionExistente's handler, which then skips the calendar
        /// steps.
        /// </summary>
        private void cargarTareasPredecesorasEnProject_v2(PlanningVersiones versionActual)
        {
            Project.BeginLoadData();

            foreach (PlanningTareasPredecesoras tareaPredecesora in versionActual.TareasPredecesoras)
            {
                // Saved IdTarea values are matched against the Ids of the tasks just rebuilt,
                // searching depth first from the project task.
                ZalvovexProjectTask tarea = getProjectTaskById((ZalvovexProjectTask)Project.RootTask.Tasks[0], (int)tareaPredecesora.IdTarea);

                ZalvovexProjectTask tareaPred = getProjectTaskById((ZalvovexProjectTask)Project.RootTask.Tasks[0], (int)tareaPredecesora.IdTareaPredecesora);

                tarea.Predecessors.Add(tareaPred, getProjectTaskLinkType(tareaPredecesora.Tipo), ProjectDuration.FromFormatUnits((long)tareaPredecesora.Postergar, getProjectDurationFormat(tareaPredecesora.PostergarTipo)));
            }

            Project.EndLoadData();
        }
        #endregion
        #endregion

        #region Cargar planificacion desde ID WPF

        /// <summary>
        /// Reloads the version in IdVersion, first asking whether it needs synchronising. This is
        /// also the follow-up to a successful save.
        /// </summary>
        public void loadPlanificacionById()
        {
            IsBusy = true;
            BrickControlService.Begin("IsSincronizarPlanning", isSincronizarPlanningExistenteCallback, null, Obra, Presupuesto, IdVersion);
        }

        /// <summary>
        /// Like isSincronizarPlanningCallback but for IdVersion. The false branch reads by id and
        /// reuses readPlanningVersionesActivaCallback to display the result.
        /// </summary>
        private void isSincronizarPlanningExistenteCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if ((bool)clientEventArgs.ReturnValue)
                        {
                            BrickControlService.Begin("SincronizarPlanning", sincronizarPlanningCallback, null, Obra, Presupuesto, IdVersion);
                        }
                        else
                        {
                            BrickControlService.Begin("ReadPlanningVersionesById", readPlanningVersionesActivaCallback, null, Obra, Presupuesto, IdVersion);
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        #endregion

        /// <summary>
        /// Deletes the version identified by Obra, Presupuesto and IdVersion; the view learns of
        /// success through DeletedPlanificacion.
        /// </summary>
        public void deletePlanificacion()
        {
            IsBusy = true;
            BrickControlService.Begin("DeletePlanningVersiones", deletePlanningVersionesCallback, null, Obra, Presupuesto, IdVersion);
        }

        /// <summary>
        /// IsBusy is cleared as soon as a non-exception result arrives; the event fires only on
        /// business success.
        /// </summary>
        private void deletePlanningVersionesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        Zalvovex.Renrerix.Utils.BusinessResult prueba = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                        if (prueba.IsSuccess)
                        {
                            if (DeletedPlanificacion != null)
                                DeletedPlanificacion(null, null);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = prueba.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// Rebuilds Planificacion from the Gantt and sends it for update. The error flag is reset
        /// first because the flattening steps only ever set it. If any step failed, the call is
        /// abandoned with busy cleared, since the failure was already reported. Header values come
        /// from the view-model properties.
        /// </summary>
        public void savePlanificacion()
        {
            IsBusy = true;
            errorCargaTareas = false;
            cargarTareasEnPlanningVersiones();

            if (errorCargaTareas)
            {
                IsBusy = false;
                return;
            }

            BrickControlService.Begin("UpdatePlanningVersiones", updatePlanningVersionesCallback, null, Planificacion);
        }

        /// <summary>
        /// On success the version is reloaded through loadPlanificacionById, so the screen shows
        /// what the server stored; IsBusy stays true until that chain ends.
        /// </summary>
        private void updatePlanningVersionesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessResult prueba = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                        if (prueba.IsSuccess)
                        {
                            loadPlanificacionById();
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = prueba.getMessageErrors();
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception _e)
                {
                    IsBusy = false;
                    InformException = _e;
                }
            });
        }

        /// <summary>
        /// Writes the Gantt's project with SaveAsProjectXml, then closes the caller's stream. If
        /// writing throws, the close is not reached.
        /// </summary>
        public void exportarProject(FileStream fileStream)
        {
            XamGanttProyecto.Project.SaveAsProjectXml(fileStream);

            fileStream.Close();
        }

        #region Estilos XamGantt
        /// <summary>
        /// Creates the project and configures the Gantt. It must run before any load or save
        /// because it assigns the project and the tzt token. The project goes into the backing
        /// field, so no Project change is raised. Insert, delete and indentation changes are
        /// disabled, keeping the tree shaped by server data. The default context menus are trimmed,
        /// translated and given a milestone toggle.
        /// </summary>
        public void initXamGantt()
        {
            project = new Project();
            project.Settings = new ProjectSettings();

            XamGanttProyecto.DefaultColumnSettings = new ProjectColumnSettings() { AllowHide = false, AllowShow = false };
            // The visible range spans the new project's own start and finish.
            XamGanttProyecto.VisibleDateRange = new DateRange(Project.Start, Project.Finish);
            XamGanttProyecto.Project = project;

            // tzt is the first time-zone token whose UTC offset right now equals the machine's
            // local offset, and every GetLocal call in the save path reads dates in it. With no
            // match tzt is null, and reading tzt.Id throws, which nothing here catches.
            tzip = XamGanttProyecto.Project.TimeZoneInfoProviderResolved;
            tzt = tzip.TimeZoneTokens
                .Where(time => time.Provider.GetUtcOffset(time, DateTime.Now) == TimeZoneInfo.Local.GetUtcOffset(DateTime.Now))
                .FirstOrDefault();

            XamGanttProyecto.Project.TimeZoneInfoProviderResolved.LocalTimeZoneId = tzt.Id;

            XamGanttProyecto.Project.TaskSettings = new ProjectTaskSettings() { AllowDelete = false, AllowChangeIndentation = false, AllowInsert = false };
            
            XamGanttProyecto.ContextMenuProvider = new GanttContextMenuProvider();

            // Removals are by position on a shrinking list, so each index refers to a different
            // original item. With twelve default items the sequence removes original positions 1,
            // 2, 3, 5, 6, 7, 9, 10 and 11, keeping 0, 4, 8 and any beyond 11. Fewer than twelve
            // items makes a RemoveAt throw.
            XamContextMenu menuItemTareaContext = (XamContextMenu)XamGanttProyecto.ContextMenuProvider[GanttContextMenuArea.Task];
            menuItemTareaContext.Items.RemoveAt(1);
            menuItemTareaContext.Items.RemoveAt(2);

            menuItemTareaContext.Items.RemoveAt(3);
            menuItemTareaContext.Items.RemoveAt(4);
            menuItemTareaContext.Items.RemoveAt(5);
            menuItemTareaContext.Items.RemoveAt(5);
            menuItemTareaContext.Items.RemoveAt(5);

            menuItemTareaContext.Items.RemoveAt(1);
            menuItemTareaContext.Items.RemoveAt(2);

            // Remaining headers are passed through Translator by their string form; items that are
            // not XamMenuItem are left as they are.
            foreach (object item in menuItemTareaContext.Items)
            {
                if (item is XamMenuItem)
                {
                    ((XamMenuItem)item).Header = Translator.Translate(((XamMenuItem)item).Header.ToString());
                }
            }

            // A Hito entry is appended to each menu and wired to milestoneItem_Click.
            XamMenuItem mnuMilestone = new XamMenuItem() { Header = Translator.Translate("Hito"), Icon = ImageManager.Instance.crearImagen(@"Planificacion/milistone_32X32.png") };
            menuItemTareaContext.Items.Add(mnuMilestone);
            mnuMilestone.Click += new EventHandler(milestoneItem_Click);

            // The cell menu gets the same positional removals as the task menu, so the same
            // original positions go.
            XamContextMenu menuItemTareaContext2 = (XamContextMenu)XamGanttProyecto.ContextMenuProvider[GanttContextMenuArea.Cell];
            menuItemTareaContext2.Items.RemoveAt(1);
            menuItemTareaContext2.Items.RemoveAt(2);
            menuItemTareaContext2.Items.RemoveAt(3);
            menuItemTareaContext2.Items.RemoveAt(4);
            menuItemTareaContext2.Items.RemoveAt(5);
            menuItemTareaContext2.Items.RemoveAt(5);
            menuItemTareaContext2.Items.RemoveAt(5);

            menuItemTareaContext2.Items.RemoveAt(1);
            menuItemTareaContext2.Items.RemoveAt(2);
            foreach (object item in menuItemTareaContext2.Items)
            {
                if (item is XamMenuItem)
                {
                    ((XamMenuItem)item).Header = Translator.Translate(((XamMenuItem)item).Header.ToString());
                }
            }
            XamMenuItem mnuMilestone2 = new XamMenuItem() { Header = Translator.Translate("Hito"), Icon = ImageManager.Instance.crearImagen(@"Planificacion/milistone_32X32.png") };
            menuItemTareaContext2.Items.Add(mnuMilestone2);

            mnuMilestone2.Click += new EventHandler(milestoneItem_Click);

            // The column-header menu loses its first three items.
            XamContextMenu menuItemTareaContext3 = (XamContextMenu)XamGanttProyecto.ContextMenuProvider[GanttContextMenuArea.ColumnHeader];
            menuItemTareaContext3.Items.RemoveAt(0);
            menuItemTareaContext3.Items.RemoveAt(0);
            menuItemTareaContext3.Items.RemoveAt(0);
            foreach (object item in menuItemTareaContext3.Items)
            {
                if (item is XamMenuItem)
                {
                    ((XamMenuItem)item).Header = Translator.Translate(((XamMenuItem)item).Header.ToString());
                }
            }

            XamMenuItem mnuMilestone3 = new XamMenuItem() { Header = Translator.Translate("Hito"), Icon = ImageManager.Instance.crearImagen(@"Planificacion/milistone_32X32.png") };
            menuItemTareaContext3.Items.Add(mnuMilestone3);

            mnuMilestone3.Click += new EventHandler(milestoneItem_Click);

            ((XamContextMenu)XamGanttProyecto.ContextMenuProvider[GanttContextMenuArea.Row]).Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Reports whether any of the five header flags differs from PlanificacionSelected;
        /// calendar and dates are not compared. PlanificacionSelected has to be set, or the first
        /// access throws.
        /// </summary>
        public bool existenCambiosEnCabezal()
        {
            if (PlanificacionSelected.Activa != Activa)
                return true;

            if (PlanificacionSelected.Bloqueada != Bloqueada)
                return true;

            if (PlanificacionSelected.LineaBase != LineaBase)
                return true;

            if (PlanificacionSelected.ActualizarAvance != ActualizarAvance)
                return true;

            if (PlanificacionSelected.ActualizarFechaInicio != ActualizarFechaInicio)
                return true;

            return false;
        }

        /// <summary>
        /// Checks only rows of type UOB from the shown version. A change in progress, start or
        /// finish counts as a line change and stops the scan; the task's dates are converted with
        /// ToLocalTime before comparing. Unlike the save path, tzt is not used here.
        /// </summary>
        public bool existenCambiosEnLineas()
        {
            bool estado = false;
            foreach (PlanningTareas tarea in PlanificacionSelected.Tareas)
            {
                if (tarea.TipoTarea == "UOB")
                {
                    ZalvovexProjectTask currentTask = getProjectTaskById((ZalvovexProjectTask)Project.RootTask.Tasks[0], (int)tarea.IdTarea);

                    if (tarea.Completado != currentTask.PercentComplete ||
                        tarea.FechaInicio != currentTask.Start.Value.ToLocalTime() ||
                        tarea.FechaFin != currentTask.Finish.Value.ToLocalTime())
                    {
                        estado = true;
                        return estado;
                    }
                }
            }

            return estado;
        }

        /// <summary>
        /// Handler for the Hito items that initXamGantt adds to the context menus.
        /// </summary>
        public void milestoneItem_Click(object sender, EventArgs e)
        {
            setMiliStone();
        }

        /// <summary>
        /// Appends rows for every descendant of rootTask in depth-first pre-order. Leaves carry
        /// decomposition fields and an EDT of Obra|Presupuesto|CAP|UOB|Contract, for example
        /// O1|P1|010|U01|3. Each task's predecessors become dependency rows. The return value is
        /// null on every path; the output goes to tareas and tareasPredecesoras.
        /// </summary>
        public ZalvovexProjectTask convertProjectTaskToPlanningTareas(ZalvovexProjectTask rootTask)
        {
            try
            {
                foreach (ZalvovexProjectTask task in rootTask.Tasks)
                {
                    if (task.Tasks.Count == 0)
                    {
                        PlanningTareas tarea = new PlanningTareas();

                        tarea.ObrCod = Obra;
                        tarea.TPreCod = Presupuesto;
                        tarea.IdVersion = IdVersion;

                        tarea.IdTarea = task.Id;
                        tarea.ModoManual = false;
                        tarea.TipoTarea = task.TaskType;
                        tarea.CapCod = task.CAPCode;
                        tarea.ParDesCon = task.ContractCode;
                        tarea.ParDesCod = task.UOBCode;
                        tarea.IdCalendario = IdCalendario;
                        tarea.CodigoEdt = Obra + "|" + Presupuesto + "|" + task.CAPCode + "|" + task.UOBCode + "|" + task.ContractCode;
                        tarea.Unidades = task.Units;
                        tarea.FechaInicio = task.GetLocal(ProjectTaskDateProperty.Start, tzt).Value;
                        tarea.FechaFin = task.GetLocal(ProjectTaskDateProperty.Finish, tzt).Value;
                        tarea.FechaLimite = task.ConstraintDate.HasValue ? task.GetLocal(ProjectTaskDateProperty.ConstraintDate, tzt).Value : DateUtil.NullValueGenexus;
                        tarea.Prioridad = getRestriccionTipo(task.ConstraintType);
                        tarea.Estimada = task.IsEstimated;
                        tarea.Activa = task.IsActive;
                        tarea.Hito = task.IsMilestone;
                        tarea.Completado = task.PercentComplete;
                        ProjectDuration projectDuration = task.ManualDuration.Value.Value;
                        string[] duracion = projectDuration.ToString().Split(' ');
                        tarea.Duracion = decimal.Parse(duracion[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        tarea.DuracionTipo = getDuracionTipo(projectDuration.Format);

                        // Dependencies are read from the successor side: To is this task and From
                        // is its predecessor. The lag is split and parsed the same way as the
                        // duration, taking the text before the first space with the invariant
                        // culture.
                        if (task.Predecessors.Count > 0)
                        {
                            foreach (ProjectTaskDependency predecesora in task.Predecessors)
                            {
                                PlanningTareasPredecesoras tareaPredecesoras = new PlanningTareasPredecesoras();
                                tareaPredecesoras.ObrCod = Obra;
                                tareaPredecesoras.TPreCod = Presupuesto;
                                tareaPredecesoras.IdVersion = IdVersion;
                                tareaPredecesoras.IdTarea = predecesora.To.Id;
                                tareaPredecesoras.IdTareaPredecesora = predecesora.From.Id;
                                tareaPredecesoras.Tipo = getPredecesoraTipo(predecesora.Link);
                                ProjectDuration predecesoraDuration = predecesora.Lag;
                                string[] valIgualarDesde = predecesoraDuration.ToString().Split(' ');
                                tareaPredecesoras.Postergar = decimal.Parse(valIgualarDesde[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                tareaPredecesoras.PostergarTipo = getDuracionTipo(predecesoraDuration.Format);

                                tareasPredecesoras.Add(tareaPredecesoras);
                            }
                        }

                        tareas.Add(tarea);
                    }
                    else
                    {
                        // Tasks with children are saved without UOB code, contract or units, and
                        // their EDT stops at the chapter code; their children are walked
                        // afterwards.
                        PlanningTareas tarea = new PlanningTareas();

                        tarea.ObrCod = Obra;
                        tarea.TPreCod = Presupuesto;
                        tarea.IdVersion = IdVersion;

                        tarea.IdTarea = task.Id;
                        tarea.ModoManual = false;
                        tarea.TipoTarea = task.TaskType;
                        tarea.CapCod = task.CAPCode;
                        tarea.IdCalendario = IdCalendario;
                        tarea.CodigoEdt = Obra + "|" + Presupuesto + "|" + task.CAPCode;
                        tarea.FechaInicio = task.GetLocal(ProjectTaskDateProperty.Start, tzt).Value;
                        tarea.FechaFin = task.GetLocal(ProjectTaskDateProperty.Finish, tzt).Value;
                        tarea.FechaLimite = task.ConstraintDate.HasValue ? task.GetLocal(ProjectTaskDateProperty.ConstraintDate, tzt).Value : DateUtil.NullValueGenexus;
                        tarea.Prioridad = getRestriccionTipo(task.ConstraintType);
                        tarea.Estimada = task.IsEstimated;
                        tarea.Activa = task.IsActive;
                        tarea.Hito = task.IsMilestone;
                        tarea.Completado = task.PercentComplete;
                        ProjectDuration projectDuration = task.ManualDuration.Value.Value;
                        string[] duracion = projectDuration.ToString().Split(' ');
                        tarea.Duracion = decimal.Parse(duracion[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        tarea.DuracionTipo = getDuracionTipo(projectDuration.Format);

                        if (task.Predecessors.Count > 0)
                        {
                            foreach (ProjectTaskDependency predecesora in task.Predecessors)
                            {
                                PlanningTareasPredecesoras tareaPredecesoras = new PlanningTareasPredecesoras();
                                tareaPredecesoras.ObrCod = Obra;
                                tareaPredecesoras.TPreCod = Presupuesto;
                                tareaPredecesoras.IdVersion = IdVersion;
                                tareaPredecesoras.IdTarea = predecesora.To.Id;
                                tareaPredecesoras.IdTareaPredecesora = predecesora.From.Id;
                                tareaPredecesoras.Tipo = getPredecesoraTipo(predecesora.Link);
                                ProjectDuration predecesoraDuration = predecesora.Lag;
                                string[] valIgualarDesde = predecesoraDuration.ToString().Split(' ');
                                tareaPredecesoras.Postergar = decimal.Parse(valIgualarDesde[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                tareaPredecesoras.PostergarTipo = getDuracionTipo(predecesoraDuration.Format);

                                tareasPredecesoras.Add(tareaPredecesoras);
                            }
                        }

                        tareas.Add(tarea);

                        // The recursive call has its own catch, so a failure inside a subtree sets
                        // errorCargaTareas while this loop continues with the remaining siblings.
                        convertProjectTaskToPlanningTareas(task);
                    }
                }
            }
            catch (Exception _e)
            {
                // Setting the flag lets savePlanificacion abandon the update.
                errorCargaTareas = true;
                InformException = _e;
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that checks rootTask itself first and returns the first task with the
        /// given Id, or null when none matches. Callers cast stored long ids to int.
        /// </summary>
        public ZalvovexProjectTask getProjectTaskById(ZalvovexProjectTask rootTask, int projectId)
        {
            try
            {
                if (rootTask.Id == projectId)
                {
                    return rootTask;
                }

                foreach (ZalvovexProjectTask task in rootTask.Tasks)
                {
                    if (task.Id == projectId)
                    {
                        return task;
                    }

                    ZalvovexProjectTask child = getProjectTaskById(task, projectId);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            catch (Exception _e)
            {
                InformException = _e;
            }
            return null;
        }

        /// <summary>
        /// Maps a duration format to the stored unit code. Formats other than hours, days, weeks
        /// and months give an empty string, which getProjectDurationFormat reads back as days.
        /// </summary>
        private string getDuracionTipo(ProjectDurationFormat format)
        {
            string tipo = string.Empty;
            switch (format)
            {
                case ProjectDurationFormat.Hours:
                    tipo = "HOR";
                    break;
                case ProjectDurationFormat.Days:
                    tipo = "DIA";
                    break;
                case ProjectDurationFormat.Weeks:
                    tipo = "SEM";
                    break;
                case ProjectDurationFormat.Months:
                    tipo = "MES";
                    break;
            }

            return tipo;
        }

        /// <summary>
        /// Inverse of getDuracionTipo; unknown or empty codes default to days. Example: "SEM" gives
        /// Weeks.
        /// </summary>
        private ProjectDurationFormat getProjectDurationFormat(string duracionTipo)
        {
            ProjectDurationFormat format = ProjectDurationFormat.Days;
            switch (duracionTipo)
            {
                case "HOR":
                    format = ProjectDurationFormat.Hours;
                    break;
                case "DIA":
                    format = ProjectDurationFormat.Days;
                    break;
                case "SEM":
                    format = ProjectDurationFormat.Weeks;
                    break;
                case "MES":
                    format = ProjectDurationFormat.Months;
                    break;
            }

            return format;
        }

        /// <summary>
        /// Maps a link type to its stored code; getProjectTaskLinkType is the inverse, and unlisted
        /// types give an empty string.
        /// </summary>
        private string getPredecesoraTipo(ProjectTaskLinkType linkTipo)
        {
            string tipo = string.Empty;
            switch (linkTipo)
            {
                case ProjectTaskLinkType.FinishToFinish:
                    tipo = "FAF";
                    break;
                case ProjectTaskLinkType.FinishToStart:
                    tipo = "FAC";
                    break;
                case ProjectTaskLinkType.StartToFinish:
                    tipo = "CAF";
                    break;
                case ProjectTaskLinkType.StartToStart:
                    tipo = "CAC";
                    break;
            }

            return tipo;
        }

        /// <summary>
        /// Turns the stored 0–7 code back into a constraint type, the inverse of
        /// getRestriccionTipo. Any other value falls back to AsSoonAsPossible. Example: 4 gives
        /// StartNoEarlierThan.
        /// </summary>
        private ProjectTaskConstraintType getProjectTaskConstraintType(long tipo)
        {
            ProjectTaskConstraintType constraint = ProjectTaskConstraintType.AsSoonAsPossible;

            switch (tipo)
            {
                case 0:
                    constraint = ProjectTaskConstraintType.AsSoonAsPossible;
                    break;
                case 1:
                    constraint = ProjectTaskConstraintType.AsLateAsPossible;
                    break;
                case 2:
                    constraint = ProjectTaskConstraintType.MustStartOn;
                    break;
                case 3:
                    constraint = ProjectTaskConstraintType.MustFinishOn;
                    break;
                case 4:
                    constraint = ProjectTaskConstraintType.StartNoEarlierThan;
                    break;
                case 5:
                    constraint = ProjectTaskConstraintType.StartNoLaterThan;
                    break;
                case 6:
                    constraint = ProjectTaskConstraintType.FinishNoEarlierThan;
                    break;
                case 7:
                    constraint = ProjectTaskConstraintType.FinishNoLaterThan;
                    break;
            }

            return constraint;
        }

        /// <summary>
        /// Stores a constraint type as 0–7 in the same order getProjectTaskConstraintType reads;
        /// unlisted types give 0.
        /// </summary>
        private long getRestriccionTipo(ProjectTaskConstraintType restriccionTipo)
        {
            long tipo = 0;
            switch (restriccionTipo)
            {
                case ProjectTaskConstraintType.AsSoonAsPossible:
                    tipo = 0;
                    break;
                case ProjectTaskConstraintType.AsLateAsPossible:
                    tipo = 1;
                    break;
                case ProjectTaskConstraintType.MustStartOn:
                    tipo = 2;
                    break;
                case ProjectTaskConstraintType.MustFinishOn:
                    tipo = 3;
                    break;
                case ProjectTaskConstraintType.StartNoEarlierThan:
                    tipo = 4;
                    break;
                case ProjectTaskConstraintType.StartNoLaterThan:
                    tipo = 5;
                    break;
                case ProjectTaskConstraintType.FinishNoEarlierThan:
                    tipo = 6;
                    break;
                case ProjectTaskConstraintType.FinishNoLaterThan:
                    tipo = 7;
                    break;
            }

            return tipo;
        }

        /// <summary>
        /// Unknown codes default to FinishToStart, the same result as "FAC".
        /// </summary>
        private ProjectTaskLinkType getProjectTaskLinkType(string tipo)
        {
            ProjectTaskLinkType linkTipo = ProjectTaskLinkType.FinishToStart;
            switch (tipo)
            {
                case "FAF":
                    linkTipo = ProjectTaskLinkType.FinishToFinish;
                    break;
                case "FAC":
                    linkTipo = ProjectTaskLinkType.FinishToStart;
                    break;
                case "CAF":
                    linkTipo = ProjectTaskLinkType.StartToFinish;
                    break;
                case "CAC":
                    linkTipo = ProjectTaskLinkType.StartToStart;
                    break;
            }

            return linkTipo;
        }

        /// <summary>
        /// Copies the editable header values and the current user as modifier onto the given
        /// version; versions, tasks and decimals are left untouched.
        /// </summary>
        public void screenToObject(PlanningVersiones planning)
        {
            planning.IdVersion = IdVersion;
            planning.Activa = Activa;
            planning.Bloqueada = Bloqueada;
            planning.LineaBase = LineaBase;
            planning.ActualizarAvance = ActualizarAvance;
            planning.ActualizarFechaInicio = ActualizarFechaInicio;

            planning.IdCalendario = IdCalendario;

            planning.FechaInicio = FechaInicio;
            planning.FechaFin = FechaFin;

            planning.UsuarioModificacion = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Codigo;
            planning.UsuarioModificacionNombre = UsuarioNombre;
        }

        /// <summary>
        /// Puts a version's header on screen. Versiones is rebuilt first so SelectionVersion can
        /// find its entry, and Calendarios must already be loaded for SelectionCalendario.
        /// EnabledActiva is true only when more than one version exists. PlanificacionSelected
        /// becomes this object, which later loaders read.
        /// </summary>
        public void objectToScreen(PlanningVersiones planning)
        {
            loadComboVersiones(planning.Versiones);

            PlanificacionSelected = planning;

            IdVersion = planning.IdVersion;

            IdCalendario = planning.IdCalendario;

            Activa = planning.Activa;
            EnabledActiva = (planning.Versiones.Count > 1 ? true : false);
            ActualizarAvance = planning.ActualizarAvance;
            ActualizarFechaInicio = planning.ActualizarFechaInicio;
            Bloqueada = planning.Bloqueada;
            LineaBase = planning.LineaBase;
            FechaInicio = planning.FechaInicio;
            FechaFin = planning.FechaFin;
            UsuarioNombre = planning.UsuarioModificacionNombre;

            SelectionVersion = getItemFromKey(Versiones, planning.IdVersion);
            SelectionCalendario = getItemFromKey(Calendarios, planning.IdCalendario);

            Decimales = planning.CantidadDecimales;
        }

        /// <summary>
        /// Linear search by key. A null collection or a missing key gives the default pair with key
        /// 0 and null text.
        /// </summary>
        public KeyValuePair<long, string> getItemFromKey(ObservableCollection<KeyValuePair<long, string>> collection, long key)
        {
            KeyValuePair<long, string> item = new KeyValuePair<long, string>();

            if (collection != null)
            {
                foreach (KeyValuePair<long, string> kvp in collection)
                {
                    if (kvp.Key == key)
                    {
                        item = kvp;
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Each stored version is listed as "id [FechaModificacion]" in the current culture's date
        /// format. A key 0 entry labelled with the translated "Nueva Versión" in angle brackets
        /// follows last.
        /// </summary>
        public void loadComboVersiones(BusinessContainer<PlanningVersiones> planningCollecion)
        {
            Versiones = new ObservableCollection<KeyValuePair<long, string>>();

            foreach (PlanningVersiones planning in planningCollecion)
            {
                Versiones.Add(new KeyValuePair<long, string>(planning.IdVersion, planning.IdVersion.ToString() + " [" + planning.FechaModificacion.ToString() + "]"));
            }
            Versiones.Add(new KeyValuePair<long, string>(Convert.ToInt64(0), "<" + Translator.Translate("Nueva Versión") + ">"));
        }

        /// <summary>
        /// Toggles IsMilestone on the active row's task. Nothing happens without an active row or
        /// when the task is a summary.
        /// </summary>
        private void setMiliStone()
        {
            if (XamGanttProyecto.ActiveRow != null)
            {
                if (!XamGanttProyecto.ActiveRow.Value.Task.IsSummary)
                {
                    if (XamGanttProyecto.ActiveRow.Value.Task.IsMilestone)
                    {
                        XamGanttProyecto.ActiveRow.Value.Task.IsMilestone = false;
                    }
                    else
                    {
                        XamGanttProyecto.ActiveRow.Value.Task.IsMilestone = true;
                    }
                }
            }
        }
        #endregion

        private enum enum_Capitulo
        {
            codigo,
            descripcion
        };

        private enum enum_Descomp
        {
            codObra,
            codPresup,
            codCapitulo,
            codContrato,
            codDescomp,
            descDescomp,
            unidades,
            medida,
            duracionEstimada,
        }

        #region Logica Calendario

        /// <summary>
        /// Looks up IdCalendario through Calendarios and returns the first loaded calendar with
        /// that key, or null. If IdCalendario is not in Calendarios the key becomes 0, so only a
        /// calendar with id 0 would match. projectCalendarios must already be loaded.
        /// </summary>
        public PlanningCalendarios getCalendarioActual()
        {
            PlanningCalendarios actual = null;
            foreach (PlanningCalendarios calendario in projectCalendarios)
            {
                if (calendario.IdCalendario == getItemFromKey(Calendarios, IdCalendario).Key)
                {
                    return calendario;
                }
            }

            return actual;
        }

        /// <summary>
        /// Filled by the calendar read at the start of the load chain.
        /// </summary>
        private BusinessContainer<PlanningCalendarios> projectCalendarios;

        /// <summary>
        /// Refreshes Days from the current calendar, then replaces the project's first calendar, or
        /// adds one, with a calendar whose UniqueId and the project's CalendarId are both "1". Its
        /// single work week runs from two months before Project.Start to a fixed end date, using
        /// Days in Monday-to-Sunday order. If no calendar is found Days keeps its previous value,
        /// and on a first call with none found, indexing Days throws.
        /// </summary>
        private void cargarCalendarioActual()
        {
            setCalenadioActual();

            ProjectCalendar projectCalendar = new ProjectCalendar() { UniqueId = "1" };

            ScheduleDaysOfWeek daysOfWeek =
                new ScheduleDaysOfWeek
                {
                    Monday = Days[0].ScheduleDayOfWeek,
                    Tuesday = Days[1].ScheduleDayOfWeek,
                    Wednesday = Days[2].ScheduleDayOfWeek,
                    Thursday = Days[3].ScheduleDayOfWeek,
                    Friday = Days[4].ScheduleDayOfWeek,
                    Saturday = Days[5].ScheduleDayOfWeek,
                    Sunday = Days[6].ScheduleDayOfWeek
                };


            // Example: a project starting on the 15th of month five gives a work week starting on
            // the 15th of month three.
            DateTime semanaInicio = Project.Start.AddMonths(-2);
            DateTime semanaFin = new DateTime(2050, 12, 31);

            ProjectCalendarWorkWeek wwFull =
                new ProjectCalendarWorkWeek
                {
                    DateRange = new DateRange(semanaInicio, semanaFin),
                    DaysOfWeek = daysOfWeek
                };
            projectCalendar.WorkWeeks.Add(wwFull);
            if (Project.Calendars.Count > 0)
            {
                Project.Calendars[0] = projectCalendar;
            }
            else
            {
                Project.Calendars.Add(projectCalendar);
            }

            Project.CalendarId = "1";
        }

        /// <summary>
        /// Builds the seven day entries from the current calendar's per-day flags and two shifts;
        /// nothing changes when no calendar is found. A shift start that is not positive becomes
        /// zero. The first shift ends at HastaT1 only when both HastaT1 and HastaT2 are positive,
        /// and the second shift ends at HastaT2, or else at HastaT1. Example: one shift 08:00–16:00
        /// with zero second-shift times yields a first shift of 08:00–00:00 and a second of
        /// 00:00–16:00, while shifts 08–13 and 15–19 stay as given.
        /// </summary>
        private void setCalenadioActual()
        {
            PlanningCalendarios actual = getCalendarioActual();

            if (actual != null)
            {
                this.days = new ObservableCollection<ScheduleDayInfo>
                {
                    new ScheduleDayInfo(DayOfWeek.Monday.ToString()){
                        IsWorkingDay = actual.Lunes,
                        StartFirstShift = actual.LunesDesdeT1.TotalHours > 0 ? actual.LunesDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.LunesHastaT2.TotalHours > 0 && actual.LunesHastaT1.TotalHours > 0 ? actual.LunesHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.LunesDesdeT2.TotalHours > 0 ? actual.LunesDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.LunesHastaT2.TotalHours > 0 ? actual.LunesHastaT2 : actual.LunesHastaT1
                    },
                    new ScheduleDayInfo(DayOfWeek.Tuesday.ToString()){
                        IsWorkingDay = actual.Martes,
                        StartFirstShift = actual.MartesDesdeT1.TotalHours > 0 ? actual.MartesDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.MartesHastaT2.TotalHours > 0 && actual.MartesHastaT1.TotalHours > 0 ? actual.MartesHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.MartesDesdeT2.TotalHours > 0 ? actual.MartesDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.MartesHastaT2.TotalHours > 0 ? actual.MartesHastaT2 : actual.MartesHastaT1
                    },
                    new ScheduleDayInfo(DayOfWeek.Wednesday.ToString()){
                        IsWorkingDay = actual.Miercoles,
                        StartFirstShift = actual.MiercolesDesdeT1.TotalHours > 0 ? actual.MiercolesDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.MiercolesHastaT2.TotalHours > 0 && actual.MiercolesHastaT1.TotalHours > 0 ? actual.MiercolesHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.MiercolesDesdeT2.TotalHours > 0 ? actual.MiercolesDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.MiercolesHastaT2.TotalHours > 0 ? actual.MiercolesHastaT2 : actual.MiercolesHastaT1
                    },
                    new ScheduleDayInfo(DayOfWeek.Thursday.ToString()){
                        IsWorkingDay = actual.Jueves,
                        StartFirstShift = actual.JuevesDesdeT1.TotalHours > 0 ? actual.JuevesDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.JuevesHastaT2.TotalHours > 0 && actual.JuevesHastaT1.TotalHours > 0 ? actual.JuevesHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.JuevesDesdeT2.TotalHours > 0 ? actual.JuevesDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.JuevesHastaT2.TotalHours > 0 ? actual.JuevesHastaT2 : actual.JuevesHastaT1
                    },
                    new ScheduleDayInfo(DayOfWeek.Friday.ToString()){
                        IsWorkingDay = actual.Viernes,
                        StartFirstShift = actual.ViernesDesdeT1.TotalHours > 0 ? actual.ViernesDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.ViernesHastaT2.TotalHours > 0 && actual.ViernesHastaT1.TotalHours > 0 ? actual.ViernesHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.ViernesDesdeT2.TotalHours > 0 ? actual.ViernesDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.ViernesHastaT2.TotalHours > 0 ? actual.ViernesHastaT2 : actual.ViernesHastaT1
                    },
                    new ScheduleDayInfo(DayOfWeek.Saturday.ToString()){
                        IsWorkingDay = actual.Sabado,
                        StartFirstShift = actual.SabadoDesdeT1.TotalHours > 0 ? actual.SabadoDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.SabadoHastaT2.TotalHours > 0 && actual.SabadoHastaT1.TotalHours > 0 ? actual.SabadoHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.SabadoDesdeT2.TotalHours > 0 ? actual.SabadoDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.SabadoHastaT2.TotalHours > 0 ? actual.SabadoHastaT2 : actual.SabadoHastaT1
                    },
                    new ScheduleDayInfo(DayOfWeek.Sunday.ToString()){
                        IsWorkingDay = actual.Domingo,
                        StartFirstShift = actual.DomingoDesdeT1.TotalHours > 0 ? actual.DomingoDesdeT1 : new TimeSpan(0,0,0),
                        EndFirstShift = actual.DomingoHastaT2.TotalHours > 0 && actual.DomingoHastaT1.TotalHours > 0 ? actual.DomingoHastaT1 : new TimeSpan(0,0,0),
                        StartSecondShift = actual.DomingoDesdeT2.TotalHours > 0 ? actual.DomingoDesdeT2 : new TimeSpan(0,0,0),
                        EndSecondShift = actual.DomingoHastaT2.TotalHours > 0 ? actual.DomingoHastaT2 : actual.DomingoHastaT1
                    }
                };
            }
        }

        /// <summary>
        /// Provider and token set by initXamGantt; tzt is the zone in which task dates are read
        /// when saving.
        /// </summary>
        private TimeZoneInfoProvider tzip;
        private TimeZoneToken tzt;

        #endregion
    }
}
