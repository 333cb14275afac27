/*
 * Drives the dialog that creates a new planning version for a work and budget, either by copying
 * an existing version on the server or by building a first version from the budget's chapter tree.
 * The host must set XamGanttNuevo and call initXamGantt, then loadPlanificacionSeleccionada,
 * before either creation path runs, since both rely on the project, the time-zone token and the
 * loaded parameters. The new-version path reads the tree, builds a Gantt task hierarchy and
 * working calendar in BcProject, flattens it into PlanningTareas records, and writes them. Both
 * paths end by raising EndCreateVersionAbrir or EndCreateVersion according to Abrir, and
 * IDataErrorInfo validates Fecha.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Windows.Media;
using Infragistics;
using Infragistics.Controls.Schedules;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    /// <summary>
    /// Besides bindable state, the view model implements IDataErrorInfo so that a binding on Fecha
    /// can show the required-field error produced by ValidateFecha.
    /// </summary>
    public class PlanificacionNuevaVersionViewModel : ViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        private enum enum_Capitulo
        {
            codigo,
            descripcion
        }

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
            duracionEstimada
        }

        #region Properties (Bindable)

        /// <summary>
        /// Translated once per instance and returned by ValidateFecha whenever the start date is
        /// required but missing.
        /// </summary>
        string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");

        #region Versiones

        /// <summary>
        /// Entries pair a version id with a label of the form "id [modification date]", rebuilt
        /// whole by each reload rather than edited in place.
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

        /// <summary>
        /// The Key of the selected entry is the version that crearCopiaVersionExistente asks the
        /// server to copy.
        /// </summary>
        public KeyValuePair<long, string> SelectionVersion
        {
            get { return selectionVersion; }
            set
            {
                selectionVersion = value;
                OnPropertyChanged("SelectionVersion");
            }
        }


        #endregion Versiones

        /// <summary>
        /// Brush for the date field's background, switched between white and a highlight by
        /// ValidateFecha.
        /// </summary>
        private SolidColorBrush colorError;

        public SolidColorBrush ColorError
        {
            get { return colorError; }
            set
            {
                colorError = value;
                OnPropertyChanged("ColorError");
            }
        }

        /// <summary>
        /// Stays false until Fecha really changes or isValid runs, so the required-date check does
        /// not fire on an untouched form.
        /// </summary>
        private bool fechaChanged;


        private DateTime? fecha;

        public DateTime? Fecha
        {
            get { return fecha; }
            set
            {
                // Assigning the current value returns here, so it neither raises a notification
                // nor marks the date as changed.
                if (fecha == value) return;

                if (fecha != value)
                    this.fechaChanged = true;

                fecha = value;
                OnPropertyChanged("Fecha");
            }
        }

        private Project bcProject;
        /// <summary>
        /// The setter raises a notification only on a new reference; initXamGantt writes the
        /// backing field instead, so it raises none.
        /// </summary>
        public Project BcProject
        {
            get { return bcProject; }
            set
            {
                if (bcProject != value)
                {
                    bcProject = value;
                    OnPropertyChanged("BcProject");
                }
            }
        }

        /// <summary>
        /// Selects the build-from-tree path; ValidateFecha checks the date only while this is true.
        /// </summary>
        private bool nueva;

        public bool Nueva
        {
            get { return nueva; }
            set
            {
                if (nueva != value)
                {
                    nueva = value;
                    OnPropertyChanged("Nueva");
                }
            }
        }

        private bool existente;

        /// <summary>
        /// Paired with Nueva as the alternative choice; the constructor starts with this set and
        /// Nueva cleared.
        /// </summary>
        public bool Existente
        {
            get { return existente; }
            set
            {
                if (existente != value)
                {
                    existente = value;
                    OnPropertyChanged("Existente");
                }
            }
        }


        /// <summary>
        /// Accumulator for the flattened task records, reset by cargarTareasEnPlanningVersions and
        /// appended to by each recursive call of convertProjectTaskToPlanningTareas.
        /// </summary>
        private BusinessContainer<PlanningTareas> tareas = new BusinessContainer<PlanningTareas>();
        private ObservableCollection<ScheduleDayInfo> days;
        public ObservableCollection<ScheduleDayInfo> Days
        {
            get { return days; }
            set
            {
                // A null assignment is ignored, so Days keeps its last collection;
                // setCalenadioActual replaces it through the field without a notification.
                if (value == null) return;
                days = value;
                OnPropertyChanged("Days");
            }
        }

        /// <summary>
        /// Must be assigned before initXamGantt runs, which reads and writes its VisibleDateRange
        /// and Project.
        /// </summary>
        public XamGantt XamGanttNuevo { get; set; }
        /// <summary>
        /// Holds the most recently created chapter task: descompuesto tasks are added under it, and
        /// the next chapter starts its search for a parent from it.
        /// </summary>
        private ZalvovexProjectTask NewTask { get; set; }
        private TimeZoneInfoProvider tzip;
        /// <summary>
        /// Time-zone token chosen in initXamGantt; every GetLocal call that turns task dates into
        /// the saved start and finish values uses it.
        /// </summary>
        private TimeZoneToken tzt;
        #endregion Properties (Bindable)

        #region Local

        /// <summary>
        /// Set to the current chapter's children just before that chapter is placed, so
        /// agregarTareaDescompuestoInicial adds the right rows.
        /// </summary>
        List<GanttTree> listDescompuestosInicial { get; set; }
        /// <summary>
        /// Built by cargarTareasEnPlanningVersiones and sent to WritePrimeraVersionPlanning; null
        /// after a failed build, which stops the write.
        /// </summary>
        PlanningVersiones PlanificacionInicial { get; set; }
        /// <summary>
        /// Source of the weekly working days and two shifts per day read by setCalenadioActual.
        /// </summary>
        public PlanningCalendarios CalendarioActual { get; set; }
        public long IdVersion { get; set; }
        public long IdCalendario { get; set; }
        public string Obra { get; set; }
        public string ObraM { get; set; }
        public string ObraDesc { get; set; }
        public string Presupuesto { get; set; }
        public string PresupuestoDesc { get; set; }
        /// <summary>
        /// Copied into both Activa and ActualizarAvance of each version sent to the server;
        /// loadPlanificacionSeleccionada sets it to true.
        /// </summary>
        public Boolean Activa { get; set; }
        /// <summary>
        /// Decides which completion event is raised once a version is created.
        /// </summary>
        public Boolean Abrir { get; set; }
        /// <summary>
        /// Taken from the first tree node; sets both the decimals shown in descompuesto task names
        /// and the rounding of their units.
        /// </summary>
        public int Decimales { get; set; }


        #endregion Local

        /// <summary>
        /// Raised with the PlanningVersiones returned by the server as sender, and only when Abrir
        /// is false; EndCreateVersionAbrir is the one raised when it is true.
        /// </summary>
        public event EventHandler EndCreateVersion;
        public event EventHandler EndCreateVersionAbrir;
        #region Constructor

        /// <summary>
        /// Starts with no date, so the validation stays silent until the user picks the new-version
        /// option and edits or validates the date.
        /// </summary>
        public PlanificacionNuevaVersionViewModel()
        {
            listDescompuestosInicial = new List<GanttTree>();
            colorError = new SolidColorBrush(Colors.White);
            this.fecha = null;
            this.existente = true;
            this.nueva = false;
        }
        #endregion Constructor


        #region Methods

        /// <summary>
        /// Gives the Gantt control a fresh project and picks the first time-zone token whose
        /// current UTC offset equals the machine's local offset, making it the project's local
        /// zone. It must run before any creation path, because later date conversions use that
        /// token.
        /// </summary>
        public void initXamGantt()
        {
            // Assigned to the field, so no BcProject notification is raised; the control receives
            // the project through its Project property two lines below.
            this.bcProject = new Project();
            XamGanttNuevo.VisibleDateRange = new DateRange(BcProject.Start, BcProject.Finish);
            XamGanttNuevo.Project = BcProject;
            tzip = XamGanttNuevo.Project.TimeZoneInfoProviderResolved;
            // Offsets are compared at the current moment, so two zones that differ only in
            // daylight-saving rules can both match; FirstOrDefault takes the first.
            tzt = tzip.TimeZoneTokens.Where(time =>
                                            time.Provider.GetUtcOffset(time, DateTime.Now) == TimeZoneInfo.Local
                                                                                                          .GetUtcOffset(
                                                                                                              DateTime
                                                                                                                  .Now))
                .FirstOrDefault();
            XamGanttNuevo.Project.TimeZoneInfoProviderResolved.LocalTimeZoneId = tzt.Id;
        }


        /// <summary>
        /// Rebuilds Days from CalendarioActual and installs it in BcProject as calendar "1", with
        /// one work week covering every working day. BcProject.Start must already hold the chosen
        /// date, which is why readArbolPlanningCallback calls this only after the tasks are loaded.
        /// </summary>
        private void cargarCalendarioActual()
        {
            // Days is rebuilt here in Monday-to-Sunday order, which the index mapping below
            // depends on.
            setCalenadioActual();

            var projectCalendar = new ProjectCalendar { UniqueId = "1" };

            // Days[0] to Days[6] map to Monday to Sunday; fewer than seven entries would throw
            // when indexed.
            var workingdaysWeek = new ScheduleDaysOfWeek()
            {
                Monday = Days[0].ScheduleDayOfWeek,
                Tuesday = Days[1].ScheduleDayOfWeek,
                Wednesday = Days[2].ScheduleDayOfWeek,
                Thursday = Days[3].ScheduleDayOfWeek,
                Friday = Days[4].ScheduleDayOfWeek,
                Saturday = Days[5].ScheduleDayOfWeek,
                Sunday = Days[6].ScheduleDayOfWeek
            };
            // The work week spans from two months before the project start to the end of 2050.
            // With a start of 15 March the range opens on 15 January.
            DateTime desde = BcProject.Start.AddMonths(-2);
            DateTime hasta = new DateTime(2050, 12, 31);
            var calendarWorkingWeek = new ProjectCalendarWorkWeek()
                                          {
                                              DateRange = new DateRange(desde, hasta),
                                              DaysOfWeek = workingdaysWeek
                                          };
            projectCalendar.WorkWeeks.Add(calendarWorkingWeek);

            // Replacing the first calendar keeps a single calendar whatever was there before, so
            // repeated runs do not stack calendars.
            if (BcProject.Calendars.Count > 0)
            {
                BcProject.Calendars[0] = projectCalendar;
            }
            else
            {
                BcProject.Calendars.Add(projectCalendar);
            }

            // Matches the UniqueId given to the new calendar above, so the project uses it.
            BcProject.CalendarId = "1";
        }

        /// <summary>
        /// Turns each day's two shift ranges in CalendarioActual into a ScheduleDayInfo, replacing
        /// any zero-length time with zero. When a day has no second-shift end, its first-shift end
        /// is set to zero and the first shift's end moves to the second-shift end instead.
        /// </summary>
        private void setCalenadioActual()
        {
            // The same four rules repeat for each day. Worked Monday with 08:00 to 13:00 and 15:00
            // to 18:00 gives shifts 08:00 to 13:00 and 15:00 to 18:00 unchanged.
            var lunesPrincipioT1 = CalendarioActual.LunesDesdeT1.TotalHours > 0 ? CalendarioActual.LunesDesdeT1 : new TimeSpan(0, 0, 0);
            // First-shift end is kept only when both first and second ends are set. A single 08:00
            // to 15:00 shift gives first end 00:00, second start 00:00, second end 15:00.
            var lunesFinT1 = CalendarioActual.LunesHastaT2.TotalHours > 0 && CalendarioActual.LunesHastaT1.TotalHours > 0
                                 ? CalendarioActual.LunesHastaT1 : new TimeSpan(0, 0, 0);
            var lunesPrincipioT2 = CalendarioActual.LunesDesdeT2.TotalHours > 0 ? CalendarioActual.LunesDesdeT2 : new TimeSpan(0, 0, 0);
            // Falls back to the first-shift end when the second end is zero, so a single-shift day
            // still keeps its closing hour.
            var lunesFinT2 = CalendarioActual.LunesHastaT2.TotalHours > 0 ? CalendarioActual.LunesHastaT2 : CalendarioActual.LunesHastaT1;

            var martesPrincipioT1 = CalendarioActual.MartesDesdeT1.TotalHours > 0 ? CalendarioActual.MartesDesdeT1 : new TimeSpan(0, 0, 0);
            var martesFinT1 = CalendarioActual.MartesHastaT2.TotalHours > 0 && CalendarioActual.MartesHastaT1.TotalHours > 0
                                 ? CalendarioActual.MartesHastaT1 : new TimeSpan(0, 0, 0);
            var martesPrincipioT2 = CalendarioActual.MartesDesdeT2.TotalHours > 0 ? CalendarioActual.MartesDesdeT2 : new TimeSpan(0, 0, 0);
            var martesFinT2 = CalendarioActual.MartesHastaT2.TotalHours > 0 ? CalendarioActual.MartesHastaT2 : CalendarioActual.MartesHastaT1;

            var miercolesPrincipioT1 = CalendarioActual.MiercolesDesdeT1.TotalHours > 0 ? CalendarioActual.MiercolesDesdeT1 : new TimeSpan(0, 0, 0);
            var miercolesFinT1 = CalendarioActual.MiercolesHastaT2.TotalHours > 0 && CalendarioActual.MiercolesHastaT1.TotalHours > 0
                                 ? CalendarioActual.MiercolesHastaT1 : new TimeSpan(0, 0, 0);
            var miercolesPrincipioT2 = CalendarioActual.MiercolesDesdeT2.TotalHours > 0 ? CalendarioActual.MiercolesDesdeT2 : new TimeSpan(0, 0, 0);
            var miercolesFinT2 = CalendarioActual.MiercolesHastaT2.TotalHours > 0 ? CalendarioActual.MiercolesHastaT2 : CalendarioActual.MiercolesHastaT1;

            var juevesPrincipioT1 = CalendarioActual.JuevesDesdeT1.TotalHours > 0 ? CalendarioActual.JuevesDesdeT1 : new TimeSpan(0, 0, 0);
            var juevesFinT1 = CalendarioActual.JuevesHastaT2.TotalHours > 0 && CalendarioActual.JuevesHastaT1.TotalHours > 0
                                 ? CalendarioActual.JuevesHastaT1 : new TimeSpan(0, 0, 0);
            var juevesPrincipioT2 = CalendarioActual.JuevesDesdeT2.TotalHours > 0 ? CalendarioActual.JuevesDesdeT2 : new TimeSpan(0, 0, 0);
            var juevesFinT2 = CalendarioActual.JuevesHastaT2.TotalHours > 0 ? CalendarioActual.JuevesHastaT2 : CalendarioActual.JuevesHastaT1;

            var viernesPrincipioT1 = CalendarioActual.ViernesDesdeT1.TotalHours > 0 ? CalendarioActual.ViernesDesdeT1 : new TimeSpan(0, 0, 0);
            var viernesFinT1 = CalendarioActual.ViernesHastaT2.TotalHours > 0 && CalendarioActual.ViernesHastaT1.TotalHours > 0
                                 ? CalendarioActual.ViernesHastaT1 : new TimeSpan(0, 0, 0);
            var viernesPrincipioT2 = CalendarioActual.ViernesDesdeT2.TotalHours > 0 ? CalendarioActual.ViernesDesdeT2 : new TimeSpan(0, 0, 0);
            var viernesFinT2 = CalendarioActual.ViernesHastaT2.TotalHours > 0 ? CalendarioActual.ViernesHastaT2 : CalendarioActual.ViernesHastaT1;

            var sabadoPrincipioT1 = CalendarioActual.SabadoDesdeT1.TotalHours > 0 ? CalendarioActual.SabadoDesdeT1 : new TimeSpan(0, 0, 0);
            var sabadoFinT1 = CalendarioActual.SabadoHastaT2.TotalHours > 0 && CalendarioActual.SabadoHastaT1.TotalHours > 0
                                 ? CalendarioActual.SabadoHastaT1 : new TimeSpan(0, 0, 0);
            var sabadoPrincipioT2 = CalendarioActual.SabadoDesdeT2.TotalHours > 0 ? CalendarioActual.SabadoDesdeT2 : new TimeSpan(0, 0, 0);
            var sabadoFinT2 = CalendarioActual.SabadoHastaT2.TotalHours > 0 ? CalendarioActual.SabadoHastaT2 : CalendarioActual.SabadoHastaT1;

            var domingoPrincipioT1 = CalendarioActual.DomingoDesdeT1.TotalHours > 0 ? CalendarioActual.DomingoDesdeT1 : new TimeSpan(0, 0, 0);
            var domingoFinT1 = CalendarioActual.DomingoHastaT2.TotalHours > 0 && CalendarioActual.DomingoHastaT1.TotalHours > 0
                                 ? CalendarioActual.DomingoHastaT1 : new TimeSpan(0, 0, 0);
            var domingoPrincipioT2 = CalendarioActual.DomingoDesdeT2.TotalHours > 0 ? CalendarioActual.DomingoDesdeT2 : new TimeSpan(0, 0, 0);
            var domingoFinT2 = CalendarioActual.DomingoHastaT2.TotalHours > 0 ? CalendarioActual.DomingoHastaT2 : CalendarioActual.DomingoHastaT1;

            // Each ScheduleDayInfo is named with the English day name, and IsWorkingDay comes
            // straight from the calendar's flag for that day.
            this.days = new ObservableCollection<ScheduleDayInfo>(new[] {
                        new ScheduleDayInfo("Monday") { IsWorkingDay = CalendarioActual.Lunes, StartFirstShift = lunesPrincipioT1, EndFirstShift = lunesFinT1 ,
                            StartSecondShift = lunesPrincipioT2, EndSecondShift = lunesFinT2 },
                        new ScheduleDayInfo("Tuesday") {IsWorkingDay = CalendarioActual.Martes, StartFirstShift = martesPrincipioT1, EndFirstShift = martesFinT1,
                            StartSecondShift = martesPrincipioT2, EndSecondShift = martesFinT2},
                        new ScheduleDayInfo("Wednesday") {IsWorkingDay = CalendarioActual.Miercoles,StartFirstShift = miercolesPrincipioT1, EndFirstShift = miercolesFinT1,
                            StartSecondShift = miercolesPrincipioT2, EndSecondShift = miercolesFinT2},
                        new ScheduleDayInfo("Thursday") {IsWorkingDay = CalendarioActual.Jueves,StartFirstShift = juevesPrincipioT1, EndFirstShift = juevesFinT1, 
                            StartSecondShift = juevesPrincipioT2, EndSecondShift = juevesFinT2},
                        new ScheduleDayInfo("Friday") {IsWorkingDay = CalendarioActual.Viernes, StartFirstShift = viernesPrincipioT1, EndFirstShift = viernesFinT1,
                            StartSecondShift = viernesPrincipioT2, EndSecondShift = viernesFinT2},
                        new ScheduleDayInfo("Saturday") {IsWorkingDay = CalendarioActual.Sabado, StartFirstShift = sabadoPrincipioT1, EndFirstShift = sabadoFinT1,
                            StartSecondShift = sabadoPrincipioT2, EndSecondShift = sabadoFinT2},
                        new ScheduleDayInfo("Sunday") {IsWorkingDay = CalendarioActual.Domingo, StartFirstShift = domingoPrincipioT1, EndFirstShift = domingoFinT1,
                            StartSecondShift = domingoPrincipioT2, EndSecondShift = domingoFinT2}
                    });

        }

        /// <summary>
        /// Reads the context by position: version id and calendar id as boxed long, then work code,
        /// budget code, work description, ObraM, budget description and the PlanningCalendarios. A
        /// boxed value of another numeric type fails the unboxing cast.
        /// </summary>
        public void loadPlanificacionSeleccionada(List<object> parametros)
        {
            // Positions 0 to 7 must keep this order; a caller passing them differently fails here
            // or stores swapped values.
            IdVersion = (long)parametros[0];
            Obra = (string)parametros[1];
            Presupuesto = (string)parametros[2];
            IdCalendario = (long)parametros[3];
            ObraDesc = (string)parametros[4];
            ObraM = (string)parametros[5];
            PresupuestoDesc = (string)parametros[6];
            CalendarioActual = (PlanningCalendarios)parametros[7];
            Activa = true;
            // Clears the date through the field, so no Fecha notification is raised and
            // fechaChanged keeps its previous value.
            this.fecha = null;
            // Asynchronous; the version list and current selection arrive in
            // readPlanningVersionesComboCallback.
            BrickControlService.Begin("ReadPlanningVersionesCombo",
                readPlanningVersionesComboCallback, null,
                new object[] { Obra, Presupuesto });
        }

        /// <summary>
        /// Fills Versiones from the versions read for the work and budget and reselects the entry
        /// whose id equals IdVersion.
        /// </summary>
        private void readPlanningVersionesComboCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service callbacks are marshalled to the UI thread before they touch bound
            // properties.
            UiThread.BeginInvoke(() =>
             {
                 try
                 {
                     // A transport failure arrives as the return value; rethrowing it routes it to
                     // the same catch that reports other errors.
                     if (clientEventArgs.ReturnValue is Exception)
                     {
                         throw clientEventArgs.ReturnValue as Exception;
                     }

                     var result = clientEventArgs.LoadResult<BusinessReadResult<PlanningVersiones>>();
                     if (result.IsSuccess)
                     {
                         var planningCollecion = result.Objects;
                         this.Versiones = new ObservableCollection<KeyValuePair<long, string>>();
                         foreach (var planning in planningCollecion)
                         {
                             // Label example: version 3 with modification date D becomes "3 [D]",
                             // using the date's default text form.
                             this.Versiones.Add(new KeyValuePair<long, string>(planning.IdVersion, planning.IdVersion.ToString() + " [" + planning.FechaModificacion.ToString() + "]"));
                         }
                         // When IdVersion is not among the versions read, the selection becomes an
                         // empty pair with key 0.
                         this.SelectionVersion = this.getItemFromKey(this.versiones, IdVersion);
                     }
                     else
                     {
                         // Business failures surface their messages through MsgException instead
                         // of throwing.
                         this.IsBusy = false;
                         this.MsgException = result.getMessageErrors();
                     }
                 }
                 catch (Exception ex)
                 {
                     this.InformException = ex;
                 }
             });
        }

        /// <summary>
        /// Linear scan that returns the first pair with the given key, or a default pair (key 0,
        /// value null) when none matches or the collection is empty.
        /// </summary>
        public KeyValuePair<long, string> getItemFromKey(ObservableCollection<KeyValuePair<long, string>> collection, long key)
        {
            var miKeyValuePair = new KeyValuePair<long, string>();
            foreach (KeyValuePair<long, string> item in collection)
            {
                if (item.Key == key)
                {
                    miKeyValuePair = item;
                    break;
                }
            }
            return miKeyValuePair;
        }

        /// <summary>
        /// Asks the server to copy the selected version, stamped with the current user and time and
        /// with base-line, locked and start-date-update flags all false.
        /// </summary>
        public void crearCopiaVersionExistente()
        {
            IsBusy = true;
            // The current user is cast to Usuario, so another user type throws here before any
            // request is sent.
            var parVersion = new PlanningVersiones()
            {
                ObrCod = this.Obra,
                TPreCod = this.Presupuesto,
                IdVersion = this.SelectionVersion.Key,
                Activa = this.Activa,
                ActualizarAvance = this.Activa,
                ActualizarFechaInicio = false,
                Bloqueada = false,
                LineaBase = false,
                FechaAlta = DateTime.Now,
                UsuarioAlta = ((Usuario)UserInfo.CurrentUser).Codigo,
                FechaModificacion = DateTime.Now,
                UsuarioModificacion = ((Usuario)UserInfo.CurrentUser).Codigo
            };
            // IsBusy stays true until copiarVersionPlanningCallback clears it.
            BrickControlService.Begin("CopiarVersionPlanning", copiarVersionPlanningCallback, null, parVersion);
        }

        /// <summary>
        /// On success, reloads the combo from the version list returned with the copy, reselects
        /// IdVersion and raises the event chosen by Abrir.
        /// </summary>
        private void copiarVersionPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    // Cleared before the result is read so the dialog is released on success as
                    // well as failure.
                    this.IsBusy = false;
                    var result = clientEventArgs.LoadResult<BusinessResult>();
                    if (result.IsSuccess)
                    {
                        // result.Other must be a PlanningVersiones carrying the updated version
                        // list; any other type throws into the catch.
                        this.loadComboVersiones(((PlanningVersiones)result.Other).Versiones);
                        this.SelectionVersion = this.getItemFromKey(versiones, this.IdVersion);
                        // Only one of the two events is raised, and only when a handler is
                        // attached.
                        if (Abrir)
                        {
                            if (EndCreateVersionAbrir != null)
                            {
                                EndCreateVersionAbrir((PlanningVersiones)result.Other, new EventArgs());
                            }
                        }
                        else
                        {
                            if (EndCreateVersion != null)
                            {
                                EndCreateVersion((PlanningVersiones)result.Other, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        this.MsgException = result.getMessageErrors();
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Rebuilds Versiones with the same "id [modification date]" labels used when the combo is
        /// first loaded.
        /// </summary>
        public void loadComboVersiones(BusinessContainer<PlanningVersiones> planningCollecion)
        {
            this.Versiones = new ObservableCollection<KeyValuePair<long, string>>();
            foreach (var planning in planningCollecion)
            {
                this.Versiones.Add(new KeyValuePair<long, string>(planning.IdVersion, planning.IdVersion.ToString() + " [" + planning.FechaModificacion.ToString() + "]"));
            }
        }

        /// <summary>
        /// Starts the build of a first version from the budget's chapter tree; Fecha must hold a
        /// value by then, as the task loading reads it.
        /// </summary>
        public void crearCopiaVersionNueva()
        {
            IsBusy = true;
            // Sent without a callback, so its result and any failure are not observed here, and
            // the tree read below starts without waiting for it.
            BrickControlService.Begin("GenerateNodosCalculoRecurso", null, null, this.Obra, 0, this.Presupuesto, true);

            // The tree arrives in readArbolPlanningCallback, which drives the rest of this path.
            BrickControlService.Begin("ReadArbolPlanning", readArbolPlanningCallback, null, this.Obra, this.Presupuesto);
        }

        /// <summary>
        /// Runs the new-version pipeline in order: load tasks, build the calendar, flatten the
        /// tasks, then write the first version.
        /// </summary>
        private void readArbolPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }

                    // An empty list throws on the next line and is reported through the catch.
                    var arbol = clientEventArgs.ReturnValue as List<GanttTree>;
                    // Decimales must be set before the tasks are built, because it shapes their
                    // names and rounded units.
                    this.Decimales = arbol[0].Decimales;
                    // Sets BcProject.Start from Fecha, which the calendar step that follows needs.
                    this.cargarTareasEnProjectInicial(arbol);
                    // Failures here are not caught locally, so they skip the rest and end in the
                    // catch below.
                    this.cargarCalendarioActual();
                    this.cargarTareasEnPlanningVersiones();
                    // A null version means the flattening failed and was already reported, so only
                    // the busy flag is cleared.
                    if (this.PlanificacionInicial == null)
                    {
                        this.IsBusy = false;
                        return;
                    }

                    // The final write's outcome is handled by
                    // confirmPrimeraVersionPlanningCallback.
                    BrickControlService.Begin("WritePrimeraVersionPlanning", confirmPrimeraVersionPlanningCallback, null, PlanificacionInicial);
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Rebuilds the project tree: a root PRO task titled with work, budget and version, then
        /// one CAP task per chapter, nested by code prefix, each with its descompuesto tasks.
        /// Chapters arrive as a flat ordered list, and the nesting comes from comparing each code
        /// with the last chapter placed.
        /// </summary>
        private void cargarTareasEnProjectInicial(List<GanttTree> capitulos)
        {
            try
            {
                // Clearing first makes a rerun replace the previous tree instead of appending to
                // it.
                this.BcProject.RootTask.Tasks.Clear();
                // A null Fecha throws here and the whole tree load is reported through the catch.
                this.BcProject.Start = Fecha.Value;
                // Title example: work "W" code "w1", budget "B" code "b1", version 4 gives "W [w1]
                // | B [b1] | (v4.0)".
                var title = ObraDesc + " [" + ObraM + "]  | " + PresupuestoDesc + " [" + Presupuesto + "] | (v" + IdVersion.ToString() + ".0)";
                var proyecto = (ZalvovexProjectTask)(new ZalvovexProjectTask()
                {
                    TaskName = title,
                    TaskType = "PRO",
                    IsManual = false,
                    IsActive = true,
                    IsMilestone = false,
                    IsEstimated = true
                });

                // The PRO task is the first root child, which cargarTareasEnPlanningVersiones
                // later reads as RootTask.Tasks[0].
                this.BcProject.RootTask.Tasks.Add(proyecto);
                ZalvovexProjectTask tareaAnterior;
                foreach (var capitulo in capitulos)
                {
                    string codigoGanttTree = capitulo.Codigo;
                    string descGanttTree = capitulo.Descripcion;
                    // Must be set before the chapter is placed, since the descompuestos added with
                    // it are read from this field.
                    this.listDescompuestosInicial = capitulo.Hijos;
                    // The first chapter hangs from the project; later ones start from the last
                    // chapter created and climb from there.
                    tareaAnterior = proyecto.Tasks.Count == 0 ? proyecto : this.NewTask;

                    this.agregarTareaCapituloInicial(tareaAnterior, codigoGanttTree, descGanttTree);
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }

        }

        /// <summary>
        /// Places a chapter below vTarea when its code extends vTarea's code; otherwise it retries
        /// with vTarea's parent. A task whose Id is 1 ends the climb and takes the chapter as a
        /// direct child.
        /// </summary>
        private void agregarTareaCapituloInicial(ZalvovexProjectTask vTarea, string vCodTarea, string vDescTarea)
        {
            try
            {
                ZalvovexProjectTask newTask;

                // The recursion relies on reaching a task with Id 1 while climbing; each attempt
                // moves one level up.
                if (vTarea.Id != 1)
                {
                    // Takes the text after the first '[' of the task name, drops ']' and trailing
                    // spaces. For "Walls [0102]" the code is "0102".
                    string containsCapitulo = vTarea.TaskName.Split('[')[1].Replace("]", string.Empty).TrimEnd();

                    // Example: last chapter "0102", next "0103" fails here, climbs to "01", and
                    // becomes its child; a following "02" climbs to the Id 1 task.
                    if (vCodTarea.StartsWith(containsCapitulo) && vCodTarea.Length > containsCapitulo.Length)
                    {
                        var tarea = (ZalvovexProjectTask)(new ZalvovexProjectTask()
                        {
                            TaskName = vDescTarea + " [" + vCodTarea + "]",
                            CAPCode = vCodTarea,
                            TaskType = "CAP",
                            IsManual = false,
                            IsActive = true,
                            IsMilestone = false,
                            IsEstimated = true
                        });
                        newTask = tarea;
                        this.NewTask = newTask;
                        vTarea.Tasks.Add(newTask);
                        this.agregarTareaDescompuestoInicial(vCodTarea);
                    }
                    else
                    {
                        // The parent must be a ZalvovexProjectTask, or the cast throws and the
                        // chapter is reported through the catch.
                        this.agregarTareaCapituloInicial((ZalvovexProjectTask)vTarea.Parent, vCodTarea, vDescTarea);
                    }
                }
                else
                {
                    // Chapters reaching the task with Id 1 become top-level chapters without any
                    // code check.
                    var tarea = (ZalvovexProjectTask)(new ZalvovexProjectTask()
                   {
                       TaskName = vDescTarea + " [" + vCodTarea + "]",
                       CAPCode = vCodTarea,
                       TaskType = "CAP",
                       IsManual = false,
                       IsActive = true,
                       IsMilestone = false,
                       IsEstimated = true
                   });
                    newTask = tarea;

                    vTarea.Tasks.Add(newTask);
                    this.NewTask = newTask;
                    this.agregarTareaDescompuestoInicial(vCodTarea);
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Adds one UOB task per entry of listDescompuestosInicial under NewTask, so NewTask must
        /// already be the chapter just created. Each task starts and finishes on Fecha manually and
        /// lists the entry's resources with one unit each.
        /// </summary>
        private void agregarTareaDescompuestoInicial(string codCapitulo)
        {
            try
            {
                ZalvovexProjectTask newTask;
                // Descompuestos are added in list order; an empty list leaves the chapter without
                // children, which later flattens it as a leaf.
                foreach (var descomp in this.listDescompuestosInicial)
                {
                    string codigoUOB = descomp.Codigo;
                    string descDescomp = descomp.Descripcion;
                    decimal unidades = descomp.Unidades;
                    string medida = descomp.Medida;
                    int contrato = descomp.Contrato;
                    long duracionEstimada = descomp.Duracion;
                    decimal completado = descomp.Completado;

                    // Name example: 12.5 units, two decimals, "m2", description "Plaster", code
                    // "U1", contract 3 gives "12.50 m2 | Plaster [U1|3]". Units are rounded with
                    // Math.Round's default midpoint rule.
                    var tarea = (ZalvovexProjectTask)(new ZalvovexProjectTask()
                    {
                        TaskName = unidades.ToString("N" + Decimales) + " " + medida + " | " + descDescomp + " [" + codigoUOB + "|" + contrato + "]",
                        CAPCode = codCapitulo,
                        UOBCode = codigoUOB,
                        ContractCode = contrato,
                        Units = Math.Round(unidades, Decimales),
                        TaskType = "UOB",
                        IsManual = false,
                        IsActive = true,
                        IsMilestone = false,
                        IsEstimated = true,
                        ManualStart = new ManualDateTime(Fecha.Value),
                        ManualFinish = new ManualDateTime(Fecha.Value),
                        PercentComplete = completado,
                        Duration = ProjectDuration.FromFormatUnits(duracionEstimada, ProjectDurationFormat.Hours, false, 480, 2400, 20).Duration,
                        ManualDuration = ProjectDuration.FromFormatUnits(duracionEstimada, ProjectDurationFormat.Hours, false, 480, 2400, 20)
                    });

                    newTask = tarea;

                    // Every resource is added with one unit, whatever the quantity of the
                    // descompuesto.
                    foreach (var resource in descomp.Recursos)
                    {
                        var projectTaskResource = new ProjectTaskResource(resource.Codigo, 1);
                        newTask.Resources.Add(projectTaskResource);
                    }

                    // Goes under NewTask rather than a parameter, so this relies on the chapter
                    // having just been assigned there.
                    this.NewTask.Tasks.Add(newTask);
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }


        /// <summary>
        /// Handles the result of writing the first version: clears the busy flag and raises the
        /// event chosen by Abrir with the returned PlanningVersiones.
        /// </summary>
        private void confirmPrimeraVersionPlanningCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }

                    var result = clientEventArgs.LoadResult<BusinessResult>();
                    if (result.IsSuccess)
                    {
                        this.IsBusy = false;
                        // Same choice as after a copy: EndCreateVersionAbrir when Abrir is set,
                        // otherwise EndCreateVersion.
                        if (Abrir)
                        {
                            if (EndCreateVersionAbrir != null)
                            {
                                EndCreateVersionAbrir((PlanningVersiones)result.Other, new EventArgs());
                            }
                        }
                        else
                        {
                            if (EndCreateVersion != null)
                            {
                                EndCreateVersion((PlanningVersiones)result.Other, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        this.MsgException = result.getMessageErrors();
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Builds PlanificacionInicial from BcProject: a header with dates taken from the PRO task,
        /// then a flat list of task records, starting with one for the project and followed by
        /// every descendant. Any failure sets PlanificacionInicial to null.
        /// </summary>
        private void cargarTareasEnPlanningVersiones()
        {
            try
            {
                // The PRO task added first by cargarTareasEnProjectInicial; its start and finish
                // are read after the scheduler has laid out its children.
                var idTarea = (ZalvovexProjectTask)this.BcProject.RootTask.Tasks[0];

                // A new object on every run, so a failed earlier build leaves nothing behind.
                this.PlanificacionInicial = new PlanningVersiones();
                this.PlanificacionInicial.ObrCod = this.Obra;
                this.PlanificacionInicial.TPreCod = this.Presupuesto;
                this.PlanificacionInicial.IdVersion = this.IdVersion;
                this.PlanificacionInicial.IdCalendario = this.IdCalendario;
                // Dates are converted to local values through the token chosen in initXamGantt; a
                // missing value throws and nulls the version.
                this.PlanificacionInicial.FechaInicio = idTarea.GetLocal(ProjectTaskDateProperty.Start, this.tzt).Value;
                this.PlanificacionInicial.FechaFin = idTarea.GetLocal(ProjectTaskDateProperty.Finish, this.tzt).Value;
                this.PlanificacionInicial.LineaBase = false;
                this.PlanificacionInicial.Bloqueada = false;
                this.PlanificacionInicial.Activa = this.Activa;
                this.PlanificacionInicial.ActualizarAvance = this.Activa;
                this.PlanificacionInicial.ActualizarFechaInicio = false;
                this.PlanificacionInicial.FechaAlta = DateTime.Now;
                this.PlanificacionInicial.UsuarioAlta = ((Usuario)UserInfo.CurrentUser).Codigo;
                this.PlanificacionInicial.FechaModificacion = DateTime.Now;
                this.PlanificacionInicial.UsuarioModificacion = ((Usuario)UserInfo.CurrentUser).Codigo;

                ////Primer registro
                var primerTask = new PlanningTareas()
                {
                    ObrCod = this.Obra,
                    TPreCod = this.Presupuesto,
                    IdVersion = this.IdVersion,
                    IdTarea = idTarea.Id,
                    ModoManual = false,
                    TipoTarea = "PRO",
                    IdCalendario = this.IdCalendario,
                    CodigoEdt = this.Obra + '|' + this.Presupuesto,
                    FechaInicio = idTarea.GetLocal(ProjectTaskDateProperty.Start, this.tzt).Value,
                    FechaFin = idTarea.GetLocal(ProjectTaskDateProperty.Finish, this.tzt).Value,
                    Estimada = idTarea.IsEstimated,
                    Prioridad = 0,
                    Activa = idTarea.IsActive,
                    Hito = idTarea.IsMilestone,
                    Completado = idTarea.PercentComplete
                };

                // Duration is split off the ProjectDuration's text: the part before the first
                // space is parsed with invariant number rules, and the format gives the unit code.
                ProjectDuration value = idTarea.ManualDuration.Value.Value;
                string[] result = value.ToString().Split(' ');
                primerTask.Duracion = decimal.Parse(result[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                primerTask.DuracionTipo = this.getDuracionTipo(value.Format);
                // Reset so a rerun does not carry records from the previous build.
                this.tareas = new BusinessContainer<PlanningTareas>();
                this.tareas.Add(primerTask);
                // Appends all descendants after the project record, in depth-first order.
                this.convertProjectTaskToPlanningTareas((ZalvovexProjectTask)this.BcProject.RootTask.Tasks[0]);
                this.PlanificacionInicial.Tareas = tareas;
            }
            catch (Exception ex)
            {
                // Null tells readArbolPlanningCallback not to send the write.
                this.PlanificacionInicial = null;
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Walks the task tree depth-first, appending one record per task to tareas before visiting
        /// that task's children. Tasks without children get full descompuesto fields and a
        /// five-part EDT code; tasks with children get the chapter fields and a three-part code. It
        /// always returns null.
        /// </summary>
        public ZalvovexProjectTask convertProjectTaskToPlanningTareas(ZalvovexProjectTask rootTask)
        {

            try
            {
                // An exception stops the loop at this level, but the records already appended
                // remain in tareas.
                foreach (ZalvovexProjectTask item in rootTask.Tasks)
                {
                    // Leaf or branch is decided by child count, not TaskType, so a chapter with no
                    // descompuestos or subchapters is written with the leaf layout.
                    if (item.Tasks.Count == 0)
                    {
                        var pt = new PlanningTareas()
                        {
                            ObrCod = this.Obra,
                            TPreCod = this.Presupuesto,
                            IdVersion = this.IdVersion,
                            IdTarea = item.Id,
                            ModoManual = false,
                            TipoTarea = item.TaskType,
                            CapCod = item.CAPCode,
                            ParDesCon = item.ContractCode,
                            ParDesCod = item.UOBCode,
                            IdCalendario = this.IdCalendario,
                            CodigoEdt = this.Obra + '|' + this.Presupuesto + '|' + item.CAPCode + '|' + item.UOBCode + "|" + item.ContractCode.ToString(),
                            Unidades = item.Units,
                            FechaInicio = item.GetLocal(ProjectTaskDateProperty.Start, this.tzt).Value,
                            FechaFin = item.GetLocal(ProjectTaskDateProperty.Finish, this.tzt).Value,
                            Estimada = item.IsEstimated,
                            Prioridad = 0,
                            Activa = item.IsActive,
                            Hito = item.IsMilestone,
                            Completado = item.PercentComplete
                        };
                        // Same duration split as for the project record: number before the first
                        // space, unit from the format.
                        ProjectDuration value = item.ManualDuration.Value.Value;
                        string[] result = value.ToString().Split(' ');
                        pt.Duracion = decimal.Parse(result[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        pt.DuracionTipo = this.getDuracionTipo(value.Format);

                        tareas.Add(pt);
                    }
                    else
                    {
                        // Branch records omit units, contract and descompuesto code, and their EDT
                        // code ends with the chapter code.
                        var pt = new PlanningTareas()
                        {
                            ObrCod = this.Obra,
                            TPreCod = this.Presupuesto,
                            IdVersion = this.IdVersion,
                            IdTarea = item.Id,
                            ModoManual = false,
                            TipoTarea = item.TaskType,
                            CapCod = item.CAPCode,
                            IdCalendario = this.IdCalendario,
                            CodigoEdt = this.Obra + '|' + this.Presupuesto + '|' + item.CAPCode,
                            FechaInicio = item.GetLocal(ProjectTaskDateProperty.Start, this.tzt).Value,
                            FechaFin = item.GetLocal(ProjectTaskDateProperty.Finish, this.tzt).Value,
                            Estimada = item.IsEstimated,
                            Prioridad = 0,
                            Activa = item.IsActive,
                            Hito = item.IsMilestone,
                            Completado = item.PercentComplete
                        };
                        ProjectDuration value = item.ManualDuration.Value.Value;
                        string[] result = value.ToString().Split(' ');
                        pt.Duracion = decimal.Parse(result[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        pt.DuracionTipo = this.getDuracionTipo(value.Format);

                        this.tareas.Add(pt);
                        // Recursion follows the record, so parents always precede their children
                        // in tareas.
                        this.convertProjectTaskToPlanningTareas(item);
                    }
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
            // Callers use only the side effect on tareas.
            return null;
        }

        /// <summary>
        /// Maps the duration format to a stored unit code, for example Days to "DIA"; any other
        /// format gives an empty string.
        /// </summary>
        private string getDuracionTipo(ProjectDurationFormat format)
        {
            var tipo = string.Empty;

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
        /// Marks the date as changed first, so an untouched date is still checked, then reports
        /// valid when ValidateFecha finds no error.
        /// </summary>
        public bool isValid()
        {
            this.fechaChanged = true;
            return string.IsNullOrEmpty(this.ValidateFecha());
        }

        private string ValidateFecha()
        {
            // Only the new-version path needs a date, and only after it has been changed or
            // isValid ran; otherwise it always returns null.
            if (this.nueva && this.fechaChanged)
            {
                if (Fecha.HasValue)
                {
                    // DateUtil.NullValueGenexus counts as no date, the same as a null value.
                    if (Fecha.Value == DateUtil.NullValueGenexus)
                    {
                        // The error brush goes to the backing field, while the valid branch
                        // assigns the property and raises a notification.
                        this.colorError = this.GetColorFromHexa("#FFFDFAD6");
                        return ERROR_REQUIRED;
                    }
                    else
                    {
                        // Restores the white background once a real date is present.
                        ColorError = new SolidColorBrush(Colors.White);
                    }
                }
                else
                {
                    this.colorError = this.GetColorFromHexa("#FFFDFAD6");
                    return ERROR_REQUIRED;
                }
            }
            return null;
        }

        /// <summary>
        /// Object-level error reports the same date check, as Fecha is the only validated field.
        /// </summary>
        string System.ComponentModel.IDataErrorInfo.Error
        {
            get
            {
                return this.ValidateFecha();
            }
        }

        /// <summary>
        /// Only the "Fecha" column is validated; every other name returns null, meaning no error.
        /// </summary>
        string System.ComponentModel.IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName == "Fecha")
                {
                    return this.ValidateFecha();
                }

                return null;
            }
        }

        /// <summary>
        /// Expects "#AARRGGBB": alpha at positions 1-2, then red, green and blue pairs. A shorter
        /// string makes Substring throw, and non-hex digits make Convert throw.
        /// </summary>
        public SolidColorBrush GetColorFromHexa(string hexaColor)
        {
            return new SolidColorBrush(Color.FromArgb(
              Convert.ToByte(hexaColor.Substring(1, 2), 16),
              Convert.ToByte(hexaColor.Substring(3, 2), 16),
              Convert.ToByte(hexaColor.Substring(5, 2), 16),
              Convert.ToByte(hexaColor.Substring(7, 2), 16)));
        }
        #endregion Methods

    }
}
