/*
 * Holds the editable state of a CRM task activity's general tab as change-notifying properties,
 * plus fixed lookup lists for hours, minutes, relation types, priorities and states built in the
 * constructor. objectToScreen copies a CRMActividad into these properties, screenToObject writes
 * them back with TipoActividad "TAR" and a rebuilt tag list, and existenCambiosPorConfirmar
 * compares a starting CRMActividad against the current values. Tag values for entity "CRMACTIVITY"
 * and tag type 1 are read asynchronously from the constructor. The ids of selected tag values live
 * in diccTagsValoresSeleccionados. Contact, account and opportunity reads are asynchronous service
 * calls whose callbacks run on the UI thread and hand the loaded object to the ehCargarContacto,
 * ehCargarCuenta and ehCargarOportunidad delegates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Orathor = Zalvovex.Renrerix;
using System.ServiceModel;

using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.WCFClientCommons;
using SlBrickControl;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public class CRMActividadesEditTareaGeneralViewModel : ViewModelBase
    {
        /// <summary>
        /// Entity key passed to ReadTagTipo and crearTagTipo, and stamped on the tag type and tag
        /// value records that cargarTagsSeleccionadasEnObjeto builds.
        /// </summary>
        private const string ENTIDAD = "CRMACTIVITY";

        /// <summary>
        /// Invoked from the service callbacks with the loaded object as sender; ehCargarContacto
        /// and ehCargarCuenta receive the service ClientEventArgs as second argument, while
        /// ehCargarOportunidad receives a new empty EventArgs.
        /// </summary>
        public EventHandler ehCargarContacto;
        public EventHandler ehCargarCuenta;
        public EventHandler ehCargarOportunidad;

        /// <summary>
        /// Raised with ItemsTagsValores as sender after a non-empty tag list arrives and again at
        /// the end of objectToScreen.
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;
        /// <summary>
        /// Raised before a tag read starts and before screenToObject builds the tag records;
        /// diccTagsValoresSeleccionados is read right after it is raised, so a handler that records
        /// the view's selections has to do so synchronously.
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;

        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
        private KeyValuePair<long, string> _selectionComboTags;
        /// <summary>
        /// For an activity that already exists, a true value alone makes existenCambiosPorConfirmar
        /// report pending changes; it is cleared after construction and after each screenToObject.
        /// </summary>
        private bool _tagsEditados;

        private string descripcion;
        private string errorTypeDescripcion;
        private string errorDescripcion;
        /// <summary>
        /// Values put into ErrorTypeDescripcion and ErrorDescripcion when the description is blank;
        /// ERROR_REQUIRED is translated once, when the instance is created.
        /// </summary>
        private string ERROR_TYPE = "Error";
        private string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");
        private string codigoUsuario;
        private DateTime fechaInicio;
        private List<UnidadTiempo> horas;
        private List<UnidadTiempo> minutos;
        private UnidadTiempo horaInicio;
        private UnidadTiempo minutoInicio;
        private long codigoContacto;
        private CrmContacto selectedContacto;
        private DateTime fechaFin;
        private UnidadTiempo horaFin;
        private UnidadTiempo minutoFin;
        private string contactoTelefono;
        private string contactoIdioma;
        private string contactoEmail;
        private ObservableCollection<KeyValuePair<string, string>> tiposRelaciones;
        private KeyValuePair<string, string> selectedTipoRelacion;
        private long codigoRelacion;
        private Object selectedRelacion;
        private DateTime fechaAlta;
        private long idActividadTipo;
        private long idMotivoCompletado;
        private string usrCreador;
        private string usrCreadorNom;
        private ObservableCollection<KeyValuePair<string, string>> tiposPrioridades;
        private KeyValuePair<string, string> selectedTipoPrioridad;
        private ObservableCollection<KeyValuePair<string, string>> tiposEstados;
        private KeyValuePair<string, string> selectedTipoEstado;
        private string comentario;

        /// <summary>
        /// Keys are tag value ids; the string values are not read here, and objectToScreen stores
        /// String.Empty for each. Each key becomes one CRMActividadTagTipoValor in screenToObject.
        /// </summary>
        public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();

        #region propiedades

        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                descripcion = value;
                OnPropertyChanged("Descripcion");

                // Validation runs on every set: a null, empty or whitespace-only description sets
                // both error properties, and anything else clears them. Example: "  " gives
                // "Error" plus the translated required text, and "Call" gives two empty strings.
                ErrorTypeDescripcion = (String.IsNullOrWhiteSpace(descripcion)) ? ERROR_TYPE : String.Empty;
                ErrorDescripcion = (String.IsNullOrWhiteSpace(descripcion)) ? ERROR_REQUIRED : String.Empty;
            }
        }

        public string ErrorTypeDescripcion
        {
            get { return errorTypeDescripcion; }
            set
            {
                errorTypeDescripcion = value;
                OnPropertyChanged("ErrorTypeDescripcion");
            }
        }

        public string ErrorDescripcion
        {
            get { return errorDescripcion; }
            set
            {
                errorDescripcion = value;
                OnPropertyChanged("ErrorDescripcion");
            }
        }

        public string CodigoUsuario
        {
            get { return codigoUsuario; }
            set
            {
                codigoUsuario = value;
                OnPropertyChanged("CodigoUsuario");
            }
        }

        public DateTime FechaInicio
        {
            get { return fechaInicio; }
            set
            {
                fechaInicio = value;
                OnPropertyChanged("FechaInicio");
            }
        }

        /// <summary>
        /// Holds the 24 zero-padded hour items built in the constructor; objectToScreen looks up
        /// HoraInicio and HoraFin in this same list.
        /// </summary>
        public List<UnidadTiempo> Horas
        {
            get { return horas; }
            set
            {
                horas = value;
                OnPropertyChanged("Horas");
            }
        }

        /// <summary>
        /// Holds the 60 zero-padded minute items from the constructor, used by objectToScreen to
        /// find MinutoInicio and MinutoFin.
        /// </summary>
        public List<UnidadTiempo> Minutos
        {
            get { return minutos; }
            set
            {
                minutos = value;
                OnPropertyChanged("Minutos");
            }
        }

        public UnidadTiempo HoraInicio
        {
            get { return horaInicio; }
            set
            {
                horaInicio = value;
                OnPropertyChanged("HoraInicio");
            }
        }

        public UnidadTiempo MinutoInicio
        {
            get { return minutoInicio; }
            set
            {
                minutoInicio = value;
                OnPropertyChanged("MinutoInicio");
            }
        }

        public long CodigoContacto
        {
            get { return codigoContacto; }
            set
            {
                codigoContacto = value;
                OnPropertyChanged("CodigoContacto");
            }
        }

        public CrmContacto SelectedContacto
        {
            get { return selectedContacto; }
            set
            {
                selectedContacto = value;
                OnPropertyChanged("SelectedContacto");
            }
        }

        public DateTime FechaFin
        {
            get { return fechaFin; }
            set
            {
                fechaFin = value;
                OnPropertyChanged("FechaFin");
            }
        }

        public UnidadTiempo HoraFin
        {
            get { return horaFin; }
            set
            {
                horaFin = value;
                OnPropertyChanged("HoraFin");
            }
        }

        public UnidadTiempo MinutoFin
        {
            get { return minutoFin; }
            set
            {
                minutoFin = value;
                OnPropertyChanged("MinutoFin");
            }
        }

        public string ContactoTelefono
        {
            get { return contactoTelefono; }
            set
            {
                contactoTelefono = value;
                OnPropertyChanged("ContactoTelefono");
            }
        }

        public string ContactoIdioma
        {
            get { return contactoIdioma; }
            set
            {
                contactoIdioma = value;
                OnPropertyChanged("ContactoIdioma");
            }
        }

        public string ContactoEmail
        {
            get { return contactoEmail; }
            set
            {
                contactoEmail = value;
                OnPropertyChanged("ContactoEmail");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposRelaciones
        {
            get { return tiposRelaciones; }
            set
            {
                tiposRelaciones = value;
                OnPropertyChanged("TiposRelaciones");
            }
        }

        public KeyValuePair<string, string> SelectedTipoRelacion
        {
            get { return selectedTipoRelacion; }
            set
            {
                selectedTipoRelacion = value;
                OnPropertyChanged("SelectedTipoRelacion");
            }
        }

        public long CodigoRelacion
        {
            get { return codigoRelacion; }
            set
            {
                codigoRelacion = value;
                OnPropertyChanged("CodigoRelacion");
            }
        }

        public Object SelectedRelacion
        {
            get { return selectedRelacion; }
            set
            {
                selectedRelacion = value;
                OnPropertyChanged("SelectedRelacion");
                // DescripcionRelacion is computed from SelectedRelacion, so bindings to it are
                // told to refresh as well.
                OnPropertyChanged("DescripcionRelacion");
            }
        }

        /// <summary>
        /// Casts SelectedRelacion according to SelectedTipoRelacion.Key: "CUE" reads it as
        /// CrmCuentas and "OPO" as CrmOportunidades. A null relation or any other key gives "". The
        /// cast relies on SelectedRelacion holding the type that matches the key.
        /// </summary>
        public string DescripcionRelacion
        {
            get
            {
                if (SelectedRelacion != null)
                {
                    if (SelectedTipoRelacion.Key == "CUE")
                    {
                        return ((CrmCuentas)SelectedRelacion).Descripcion;
                    }
                    else if (SelectedTipoRelacion.Key == "OPO")
                    {
                        return ((CrmOportunidades)SelectedRelacion).Descripcion;
                    }
                }
                return "";
            }
        }

        public DateTime FechaAlta
        {
            get { return fechaAlta; }
            set
            {
                fechaAlta = value;
                OnPropertyChanged("FechaAlta");

                // FechaAltaStr is a plain auto-property with no notification of its own, so it is
                // refreshed and announced here; ToString uses the current culture's date format.
                FechaAltaStr = value.ToString();
                OnPropertyChanged("FechaAltaStr");
            }
        }

        public long IdActividadTipo
        {
            get { return idActividadTipo; }
            set
            {
                idActividadTipo = value;
                OnPropertyChanged("IdActividadTipo");
            }
        }

        public long IdMotivoCompletado
        {
            get { return idMotivoCompletado; }
            set
            {
                idMotivoCompletado = value;
                OnPropertyChanged("IdMotivoCompletado");
            }
        }

        public string FechaAltaStr { get; set; }

        public string UsrCreador
        {
            get { return usrCreador; }
            set
            {
                usrCreador = value;
                OnPropertyChanged("UsrCreador");
            }
        }

        public string UsrCreadorNom
        {
            get { return usrCreadorNom; }
            set
            {
                usrCreadorNom = value;
                OnPropertyChanged("UsrCreadorNom");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposPrioridades
        {
            get { return tiposPrioridades; }
            set
            {
                tiposPrioridades = value;
                OnPropertyChanged("TiposPrioridades");
            }
        }

        public KeyValuePair<string, string> SelectedTipoPrioridad
        {
            get { return selectedTipoPrioridad; }
            set
            {
                selectedTipoPrioridad = value;
                OnPropertyChanged("SelectedTipoPrioridad");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposEstados
        {
            get { return tiposEstados; }
            set
            {
                tiposEstados = value;
                OnPropertyChanged("TiposEstados");
            }
        }

        public KeyValuePair<string, string> SelectedTipoEstado
        {
            get { return selectedTipoEstado; }
            set
            {
                selectedTipoEstado = value;
                OnPropertyChanged("SelectedTipoEstado");
            }
        }

        public string Comentario
        {
            get { return comentario; }
            set
            {
                comentario = value;
                OnPropertyChanged("Comentario");
            }
        }

        /// <summary>
        /// Replaced as a whole by readTagTipoCallback and stays null until the first non-empty tag
        /// read completes.
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
        {
            get { return _itemsTagsValores; }
            set { _itemsTagsValores = value; OnPropertyChanged("ItemsTagsValores"); }
        }

        public KeyValuePair<long, string> SelectionComboTags
        {
            get { return _selectionComboTags; }
            set
            {
                _selectionComboTags = value;
                OnPropertyChanged("SelectionComboTags");
            }
        }

        public bool TagsEditados
        {
            get { return _tagsEditados; }
            set
            {
                _tagsEditados = value;
                OnPropertyChanged("TagsEditados");
            }
        }

        #endregion propiedades

        #region Constructores

        public CRMActividadesEditTareaGeneralViewModel()
        {
            this.horas = new List<UnidadTiempo>();
            // Builds items "00" to "23"; for example hour 7 becomes "07", matching the two-digit
            // strings stored on CRMActividad.
            for (int hor = 0; hor < 24; hor++)
            {
                this.horas.Add(new UnidadTiempo { Value = hor.ToString("00") });
            }
            this.minutos = new List<UnidadTiempo>();
            // Builds items "00" to "59" in the same two-digit format as the hours.
            for (int min = 0; min < 60; min++)
            {
                this.minutos.Add(new UnidadTiempo { Value = min.ToString("00") });
            }

            this.tiposRelaciones = new ObservableCollection<KeyValuePair<string, string>>();
            // Keys "CUE" and "OPO" are the relation codes that DescripcionRelacion,
            // existenCambiosPorConfirmar, screenToObject and objectToScreen test against.
            this.tiposRelaciones.Add(new KeyValuePair<string, string>("CUE", Utility.Translator.Translate("Cuenta")));
            this.tiposRelaciones.Add(new KeyValuePair<string, string>("OPO", Utility.Translator.Translate("Oportunidad")));

            this.tiposPrioridades = new ObservableCollection<KeyValuePair<string, string>>();
            // Priority keys are the codes written to CRMActividad.Prioridad; display texts are
            // translated at construction.
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("00", Utility.Translator.Translate("Prioridad Alta")));
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("30", Utility.Translator.Translate("Prioridad Media")));
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("60", Utility.Translator.Translate("Prioridad Baja")));

            this.tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
            // State keys are the codes written to CRMActividad.Estado.
            this.tiposEstados.Add(new KeyValuePair<string, string>("NOIN", Utility.Translator.Translate("No Iniciada")));
            this.tiposEstados.Add(new KeyValuePair<string, string>("PROC", Utility.Translator.Translate("En proceso")));
            this.tiposEstados.Add(new KeyValuePair<string, string>("COMP", Utility.Translator.Translate("Completada con éxito")));
            this.tiposEstados.Add(new KeyValuePair<string, string>("COMS", Utility.Translator.Translate("Completada sin éxito")));

            //Inicializacion valores propiedades
            this.descripcion = String.Empty;
            // Casts the current user to Usuario, so a user must already be logged in when the view
            // model is created.
            this.codigoUsuario = ((Usuario)UserInfo.CurrentUser).Codigo;
            // Start date is today at midnight, built from local clock components but labelled
            // DateTimeKind.Utc.
            this.fechaInicio = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, DateTimeKind.Utc);
            // End date starts as DateUtil.NullValueGenexus rather than a real date.
            this.fechaFin = DateUtil.NullValueGenexus;
            this.codigoContacto = 0;
            this.contactoTelefono = String.Empty;
            this.contactoEmail = String.Empty;
            // Defaults pick the first entry of each list: relation "CUE", and further down
            // priority "00" and state "NOIN".
            this.selectedTipoRelacion = this.tiposRelaciones[0];
            this.codigoRelacion = 0;

            // Goes through the property setter, not the field, so FechaAltaStr is filled too; the
            // value is cut to whole seconds.
            this.FechaAlta = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTimeKind.Utc);
            this.usrCreador = ((Usuario)UserInfo.CurrentUser).Codigo;
            this.usrCreadorNom = ((Usuario)UserInfo.CurrentUser).Nombre;

            this.selectedTipoPrioridad = this.tiposPrioridades[0];
            this.selectedTipoEstado = this.tiposEstados[0];
            this.comentario = String.Empty;

            //Tareas por defecto

            this.idActividadTipo = 0;
            this.idMotivoCompletado = 0;

            diccTagsValoresSeleccionados.Clear();
            // No handler can be attached to StoreTagsSelectedValues yet at this point, so this
            // call only starts the tag read.
            this.cargarItemsTagsValores();

            // Set on the field to start with no tag edits pending, without raising a change
            // notification.
            _tagsEditados = false;
        }

        #endregion Constructores

        #region Settings Pantalla TagTipo

        /// <summary>
        /// Raises StoreTagsSelectedValues first so current selections are captured before the list
        /// can be replaced, then starts the ReadTagTipo call only when IsBusy is false. If IsBusy
        /// is already true, no read starts and nothing is reported.
        /// </summary>
        public void cargarItemsTagsValores()
        {
            try
            {
                if (StoreTagsSelectedValues != null)
                {
                    StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                }

                if (IsBusy == false)
                {
                    this.IsBusy = true;
                    // Asks for tag type 1 of ENTIDAD; readTagTipoCallback handles the reply, and
                    // IsBusy stays true until then.
                    BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
                }
            }
            catch (Exception exception)
            {
                this.IsBusy = false;
                this.InformException = exception;
            }
        }

        /// <summary>
        /// Runs its body on the UI thread. A null result or one with no values leaves
        /// ItemsTagsValores as it was and raises no OnNotifyComplete, but IsBusy is still cleared.
        /// </summary>
        void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if ((!(clientEventArgs.ReturnValue is Exception)))
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();

                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            // The new collection is filled before it is published through the
                            // property, so bindings see the complete list in a single change.
                            this._itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (var item in tagTipo.Valores)
                            {
                                // Each tag value becomes a pair of IdTagValor and Nombre; for
                                // example id 5 named "VIP" gives (5, "VIP").
                                _itemsTagsValores.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                            }
                            ItemsTagsValores = _itemsTagsValores;

                            if (OnNotifyComplete != null)
                            {
                                OnNotifyComplete(ItemsTagsValores, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        // The error result is thrown so the catch below handles it, which clears
                        // IsBusy and publishes it through InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    this.IsBusy = false;
                }
                catch (Exception exception)
                {
                    this.IsBusy = false;
                    this.InformException = exception;
                }
            });
        }

        /// <summary>
        /// Builds a TagTipo for ENTIDAD with the given id, name and editable flag.
        /// </summary>
        public TagTipo crearTagTipo(long idtagtipo, string nombre, bool editable)
        {
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }
        #endregion Settings Pantalla TagTipo


        /// <summary>
        /// Valid only when description and assigned user are non-blank and both contact and
        /// relation codes are above zero. Only the description errors are shown. Example:
        /// description "Call" with contact 0 returns false, while both error properties are set to
        /// empty.
        /// </summary>
        public bool isValid()
        {
            Boolean isValid = (!String.IsNullOrWhiteSpace(Descripcion)) &&
                    (!String.IsNullOrWhiteSpace(CodigoUsuario)) &&
                    (CodigoContacto > 0) &&
                    (CodigoRelacion > 0);

            if (!isValid)
            {
                //Descripcion
                ErrorTypeDescripcion = (String.IsNullOrWhiteSpace(descripcion)) ? ERROR_TYPE : String.Empty;
                ErrorDescripcion = (String.IsNullOrWhiteSpace(descripcion)) ? ERROR_REQUIRED : String.Empty;
            }

            return isValid;
        }

        /// <summary>
        /// Compares the starting activity with the current values. For a new activity only
        /// description, assignee, contact, activity type, completion reason and relation id count;
        /// dates, times, priority, state, comment and tags are ignored.
        /// </summary>
        public Boolean existenCambiosPorConfirmar(CRMActividad cRMActividadInicial, Boolean isNuevaActividad)
        {
            // The relation id is compared against IdCuenta when the current key is "CUE" and
            // against IdOportunidad otherwise. For existing activities, stored times are trimmed
            // and a null selection counts as "", so stored "09 " against selected "09" is no
            // change. Comments are compared after trimming both sides, and _tagsEditados alone can
            // make the result true.
            return (isNuevaActividad) ?
                (
                    (cRMActividadInicial.Descripcion != this.Descripcion) ||
                    (cRMActividadInicial.Asignada != this.CodigoUsuario) ||
                    (cRMActividadInicial.IdContacto != this.CodigoContacto) ||
                    cRMActividadInicial.IdActividadTipo != this.IdActividadTipo ||
                    cRMActividadInicial.IdMotivoCompletado != this.IdMotivoCompletado ||
                    ((this.SelectedTipoRelacion.Key == "CUE") ?
                        (cRMActividadInicial.IdCuenta != this.CodigoRelacion) :
                        (cRMActividadInicial.IdOportunidad != this.CodigoRelacion))
                ) :
                (
                    (cRMActividadInicial.Descripcion != this.Descripcion) ||
                    (cRMActividadInicial.Asignada != this.CodigoUsuario) ||
                    (cRMActividadInicial.FechaInicio != this.FechaInicio) ||
                    (cRMActividadInicial.HoraInicio.Trim() != ((this.HoraInicio != null) ? this.HoraInicio.Value : "")) ||
                    (cRMActividadInicial.MinutoInicio.Trim() != ((this.MinutoInicio != null) ? this.MinutoInicio.Value : "")) ||
                    (cRMActividadInicial.IdContacto != this.CodigoContacto) ||
                    (cRMActividadInicial.FechaFin != this.FechaFin) ||
                    cRMActividadInicial.IdActividadTipo != this.IdActividadTipo ||
                    cRMActividadInicial.IdMotivoCompletado != this.IdMotivoCompletado ||
                    (cRMActividadInicial.HoraFin.Trim() != ((this.HoraFin != null) ? this.HoraFin.Value : "")) ||
                    (cRMActividadInicial.MinutoFin.Trim() != ((this.MinutoFin != null) ? this.MinutoFin.Value : "")) ||
                    (cRMActividadInicial.TipoRelacion != this.SelectedTipoRelacion.Key) ||
                    ((this.SelectedTipoRelacion.Key == "CUE") ?
                        (cRMActividadInicial.IdCuenta != this.CodigoRelacion) :
                        (cRMActividadInicial.IdOportunidad != this.CodigoRelacion)) ||
                    (cRMActividadInicial.Prioridad != this.SelectedTipoPrioridad.Key) ||
                    (cRMActividadInicial.Estado != this.SelectedTipoEstado.Key) ||
                    (cRMActividadInicial.Comentario.Trim() != this.Comentario.Trim()) ||
                    _tagsEditados
                );
        }

        //Convierte ViewModel a CRMActividad
        public void screenToObject(CRMActividad cRMActividad)
        {
            // Every activity written by this view model is marked as a task.
            cRMActividad.TipoActividad = "TAR";
            cRMActividad.Descripcion = this.Descripcion;
            cRMActividad.Asignada = this.CodigoUsuario;

            cRMActividad.FechaInicio = this.FechaInicio;
            // An unselected time part is written as null here, while existenCambiosPorConfirmar
            // treats it as "".
            cRMActividad.HoraInicio = ((this.HoraInicio != null) ? this.HoraInicio.Value : null);
            cRMActividad.MinutoInicio = ((this.MinutoInicio != null) ? this.MinutoInicio.Value : null);

            cRMActividad.IdContacto = this.CodigoContacto;

            cRMActividad.FechaFin = this.FechaFin;
            cRMActividad.HoraFin = ((this.HoraFin != null) ? this.HoraFin.Value : null);
            cRMActividad.MinutoFin = ((this.MinutoFin != null) ? this.MinutoFin.Value : null);

            // Only the id matching the relation type is kept and the other is set to 0.
            // NombreRelacion comes from SelectedRelacion only when its type matches, and is empty
            // otherwise.
            cRMActividad.TipoRelacion = this.SelectedTipoRelacion.Key;
            if (this.SelectedTipoRelacion.Key == "CUE")
            {
                cRMActividad.IdCuenta = this.CodigoRelacion;
                cRMActividad.IdOportunidad = 0;
                cRMActividad.NombreRelacion = (this.SelectedRelacion is CrmCuentas) ? (this.SelectedRelacion as CrmCuentas).Nombre : String.Empty;
            }
            else
            {
                cRMActividad.IdCuenta = 0;
                cRMActividad.IdOportunidad = this.CodigoRelacion;
                cRMActividad.NombreRelacion = (this.SelectedRelacion is CrmOportunidades) ? (this.SelectedRelacion as CrmOportunidades).Nombre : String.Empty;
            }

            // FechaAlta and Usuario carry the creation date and creator code, which are separate
            // from the assignee in Asignada.
            cRMActividad.FechaAlta = FechaAlta;
            cRMActividad.IdActividadTipo = IdActividadTipo;
            cRMActividad.IdMotivoCompletado = IdMotivoCompletado;

            cRMActividad.Usuario = UsrCreador;

            cRMActividad.Prioridad = this.SelectedTipoPrioridad.Key;
            cRMActividad.Estado = this.SelectedTipoEstado.Key;
            cRMActividad.Comentario = this.Comentario;

            // Replaces the activity's whole TagsTipos with one freshly built tag type.
            cargarTagsSeleccionadasEnObjeto(cRMActividad);

            // Cleared after writing, so a later comparison against the saved object does not
            // report the same tag edits again.
            _tagsEditados = false;
        }

        //Convierte CRMActividad a Viewmodel
        public void objectToScreen(CRMActividad cRMActividad)
        {
            // Uses the property setters, so description validation and change notifications run
            // for every field.
            this.Descripcion = cRMActividad.Descripcion;
            this.CodigoUsuario = cRMActividad.Asignada;

            this.FechaInicio = cRMActividad.FechaInicio;
            // Time parts are looked up in the constructor's lists, so the selected items are the
            // same instances the combo boxes hold.
            this.HoraInicio = UnidadTiempo.GetUnidadTiempo(this.horas, cRMActividad.HoraInicio);
            this.MinutoInicio = UnidadTiempo.GetUnidadTiempo(this.minutos, cRMActividad.MinutoInicio);

            this.CodigoContacto = cRMActividad.IdContacto;

            this.FechaFin = cRMActividad.FechaFin;
            this.HoraFin = UnidadTiempo.GetUnidadTiempo(this.horas, cRMActividad.HoraFin);
            this.MinutoFin = UnidadTiempo.GetUnidadTiempo(this.minutos, cRMActividad.MinutoFin);
            // A relation type not in the list gives a default pair with a null key. Any
            // TipoRelacion other than "CUE" takes IdOportunidad as the relation code.
            this.SelectedTipoRelacion = getItemFromKey(this.tiposRelaciones, cRMActividad.TipoRelacion);
            this.CodigoRelacion = (cRMActividad.TipoRelacion == "CUE") ? cRMActividad.IdCuenta : cRMActividad.IdOportunidad;

            this.FechaAlta = cRMActividad.FechaAlta;
            this.IdActividadTipo = cRMActividad.IdActividadTipo;
            this.IdMotivoCompletado = cRMActividad.IdMotivoCompletado;
            this.UsrCreador = cRMActividad.Usuario;
            this.UsrCreadorNom = cRMActividad.UsuarioNombre;

            // Unknown priority or state codes likewise give a default pair with a null key.
            this.SelectedTipoPrioridad = getItemFromKey(this.tiposPrioridades, cRMActividad.Prioridad);
            this.SelectedTipoEstado = getItemFromKey(this.tiposEstados, cRMActividad.Estado);
            this.Comentario = cRMActividad.Comentario;

            // Needs TagsTipos to have at least one entry, because its first element is read.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(cRMActividad);

            //Para cuando se abre la pantalla sin cambiar ni modificar ningun tag.
            if (OnNotifyComplete != null)
            {
                // ItemsTagsValores may still be null here if the tag read has not finished.
                OnNotifyComplete(ItemsTagsValores, new EventArgs());
            }
        }

        /// <summary>
        /// Linear scan that returns the first pair whose key matches; with no match it returns a
        /// default pair whose key and value are null. Example: key "30" in the priorities gives
        /// ("30", "Prioridad Media").
        /// </summary>
        public KeyValuePair<string, string> getItemFromKey(ObservableCollection<KeyValuePair<string, string>> collection, string key)
        {
            var item = new KeyValuePair<string, string>();
            foreach (var kPair in collection)
            {
                if (kPair.Key == key)
                {
                    item = kPair;
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// Rebuilds the selection dictionary from the first tag type of the loaded activity, one
        /// key per IdTagValor. A repeated id in that list would make Dictionary.Add throw.
        /// </summary>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(CRMActividad cRMActividad)
        {
            this.diccTagsValoresSeleccionados.Clear();
            var tagTipo = cRMActividad.TagsTipos[0];
            if (tagTipo.Tags.Count > 0)
            {
                foreach (var tagValor in tagTipo.Tags)
                {
                    this.diccTagsValoresSeleccionados.Add(tagValor.IdTagValor, String.Empty);
                }
            }
        }

        // Se pasa por parámetro el objeto entero porcrMActividad, ya que el idcrmActividad aun no ha sido creado si es reallmente un alta.
        private void cargarTagsSeleccionadasEnObjeto(CRMActividad cRMActividad)
        {
            //Si existen modificaciones y la actividad ya existe, solo cargaremos los tagvalor modificados
            //Si es un alta tabién se cargan en el mismo método, solo añadiendolos a la misma lista de tags.
            //Creación Elemento TagTipo Etiqueta
            cRMActividad.TagsTipos = new BusinessContainer<CRMActividadTagTipo>();
            // Single tag type record with tag type 1 and the activity's current IdActividad as
            // Codigo, starting with an empty tag list.
            var etiquetasTipo = new CRMActividadTagTipo();
            etiquetasTipo.Codigo = cRMActividad.IdActividad;
            etiquetasTipo.Entidad = ENTIDAD;
            etiquetasTipo.IdTagTipo = 1;
            etiquetasTipo.Tags = new BusinessContainer<CRMActividadTagTipoValor>();
            cRMActividad.TagsTipos.Add(etiquetasTipo);

            // Tag values are added only when a StoreTagsSelectedValues handler is attached;
            // without one, the activity gets the tag type with no tags. Each key then produces one
            // value record copying entity and tag type from that record.
            if (StoreTagsSelectedValues != null)
            {
                StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                if (diccTagsValoresSeleccionados.Count > 0)
                {
                    foreach (var key in diccTagsValoresSeleccionados.Keys)
                    {
                        var etiquetasValor = new CRMActividadTagTipoValor
                        {
                            Codigo = cRMActividad.IdActividad,
                            Entidad = cRMActividad.TagsTipos[0].Entidad,
                            IdTagTipo = cRMActividad.TagsTipos[0].IdTagTipo,
                            IdTagValor = key
                        };
                        etiquetasTipo.Tags.Add(etiquetasValor);
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsBusy before the read by CodigoContacto; the callback clears it as its first step.
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", readCrmContactoCallback, null, this.CodigoContacto);
            }
            catch (Exception exception)
            {
                IsBusy = false;
                InformException = exception;
            }
        }

        void readCrmContactoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if ((!(clientEventArgs.ReturnValue is Exception)))
                    {
                        CrmContacto crmContacto = clientEventArgs.LoadResult<CrmContacto>();

                        if (ehCargarContacto != null)
                        {
                            // The view decides what to do with the loaded contact; this class
                            // keeps no reference to it.
                            ehCargarContacto(crmContacto, clientEventArgs);
                        }
                    }
                    else
                    {
                        // Thrown so the catch below reports it through InformException.
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    InformException = exception;
                }
            });
        }

        /// <summary>
        /// Reads the account whose id is CodigoRelacion. IsBusy is not set here, and failures are
        /// shown as a fixed translated message in MsgException rather than as the exception.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto",
                    readCrmCuentaCallback, null, this.CodigoRelacion);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }

        /// <summary>
        /// Hands the loaded CrmCuentas to ehCargarCuenta on the UI thread; any failure gives the
        /// same "Error al leer Cuenta" message.
        /// </summary>
        void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if ((!(clientEventArgs.ReturnValue is Exception)))
                    {
                        CrmCuentas crmCuentas = clientEventArgs.LoadResult<CrmCuentas>();

                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(crmCuentas, clientEventArgs);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            });
        }

        /// <summary>
        /// Reads the opportunity by CodigoRelacion, with the same fixed translated failure message
        /// used in both the call and its callback.
        /// </summary>
        public void CargarOportunidad()
        {
            try
            {
                BrickControlService.Begin("ReadCrmOportunidadesVersionActiva",
                    readCrmOportunidadCallback, null,
                    this.CodigoRelacion);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            }
        }
        /// <summary>
        /// Hands the loaded CrmOportunidades to ehCargarOportunidad on the UI thread; the bare
        /// catch turns every failure into the translated message.
        /// </summary>
        void readCrmOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if ((!(clientEventArgs.ReturnValue is Exception)))
                    {
                        CrmOportunidades crmOportunidad = clientEventArgs.LoadResult<CrmOportunidades>();

                        if (ehCargarOportunidad != null)
                        {
                            ehCargarOportunidad(crmOportunidad, new EventArgs());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
                }
            });
        }
    }
}
