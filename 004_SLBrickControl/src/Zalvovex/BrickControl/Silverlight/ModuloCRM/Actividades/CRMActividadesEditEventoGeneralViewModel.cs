/*
 * Backs an edit form for a CRM activity of type event. It holds the editable fields as
 * change-notifying properties, fills fixed option lists in its constructor, and copies values
 * between itself and a CRMActividad through objectToScreen and screenToObject. Tag values are read
 * asynchronously from the BrickControl service. Picked tags travel between the activity object and
 * diccTagsValoresSeleccionados, with the StoreTagsSelectedValues and OnNotifyComplete events
 * raised around those steps. Participants live in an externally supplied GridManager, which must
 * be set and initialised with initGridParticipantes before loading, validation or counting.
 * Contacts, accounts and opportunities are fetched by id through service calls whose callbacks run
 * on the UI thread and hand results to the ehCargar handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Orathor = Zalvovex.Renrerix;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    #region CRMActividadesEditEventoGeneralViewModelClass

    /// <summary>
    /// Keeps IsBusy, InformException and MsgException from ViewModelBase in step with each service
    /// call. IsBusy also stops cargarItemsTagsValores from starting a second tag read while one is
    /// pending.
    /// </summary>
    public class CRMActividadesEditEventoGeneralViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        #region ErrorFieldsStringConstants
        /// <summary>
        /// These are instance fields rather than constants, so ERROR_REQUIRED is translated once
        /// per view model when it is created. The pair is written to ErrorTypeDescripcion and
        /// ErrorDescripcion whenever the description is blank.
        /// </summary>
        string ERROR_TYPE = "Error";
        string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");
        #endregion
        
        /// <summary>
        /// Public delegate fields that receive the loaded contact, account or opportunity as the
        /// sender. Each callback checks for null before invoking, so leaving one unset just drops
        /// the result.
        /// </summary>
        public EventHandler ehCargarContacto;
        public EventHandler ehCargarCuenta;
        public EventHandler ehCargarOportunidad;

        /// <summary>
        /// Entity name sent with the ReadTagTipo request and stamped on every tag type and tag
        /// value built by cargarTagsSeleccionadasEnObjeto.
        /// </summary>
        private const string ENTIDAD = "CRMACTIVITY";

        /// <summary>
        /// Raised with ItemsTagsValores as sender after a successful tag read that returned values.
        /// It is raised again at the end of objectToScreen, once the selected-tag dictionary has
        /// been reloaded.
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
        private KeyValuePair<long, string> _selectionComboTags;

        /// <summary>
        /// Read by existenCambiosPorConfirmar for an existing activity; the constructor and
        /// screenToObject reset it to false.
        /// </summary>
        private bool _tagsEditados;

        /// <summary>
        /// Raised with the current ItemsTagsValores before a tag read starts and before selected
        /// tags are copied into an activity, giving subscribers a point to update
        /// diccTagsValoresSeleccionados first.
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;

        #region ViewModel properties

        #region ActividadProperties

        /// <summary>
        /// Descripcion de la Actividad
        /// Campo obligatorio
        /// </summary>
        private string descripcion;
        public string Descripcion 
        { 
            get { return descripcion; } 
            // Blank means null, empty or only whitespace. Setting "  " yields "Error" and the
            // translated required message, while "Call" clears both, so the error state always
            // follows the last value set.
            set 
            {
                descripcion = value;
                OnPropertyChanged("Descripcion");
                ErrorTypeDescripcion = string.IsNullOrWhiteSpace(descripcion) ? ERROR_TYPE : string.Empty;
                ErrorDescripcion     = string.IsNullOrWhiteSpace(descripcion) ? ERROR_REQUIRED : string.Empty;
            } 
        }

        private string errorTypeDescripcion;
        public string ErrorTypeDescripcion { get { return errorTypeDescripcion; } set { errorTypeDescripcion = value; OnPropertyChanged("ErrorTypeDescripcion"); } }

        private string errorDescripcion;
        public string ErrorDescripcion { get { return errorDescripcion; } set { errorDescripcion = value; OnPropertyChanged("ErrorDescripcion"); } }
                
        /// <summary>
        /// Codigo del Usuario o Unidad Organizativa Asignada al Evento
        /// Campo obligatorio
        /// </summary>
        private string codigoUsuario;
        public string CodigoUsuario 
        { 
            get { return codigoUsuario; } 
            set { codigoUsuario = value; OnPropertyChanged("CodigoUsuario"); } 
        }

        /// <summary>
        /// Fecha de fin del Evento
        /// </summary>
        private DateTime fecha;
        public DateTime Fecha 
        { 
            get { return fecha; } 
            set { fecha = value; OnPropertyChanged("Fecha"); } 
        }
        
        /// <summary>
        /// Lista de Horas
        /// </summary>
        private List<UnidadTiempo> horas;
        public List<UnidadTiempo> Horas { get { return horas; } set { horas = value; OnPropertyChanged("Horas"); } }

        /// <summary>
        /// Lista de Minutos
        /// </summary>
        private List<UnidadTiempo> minutos;
        public List<UnidadTiempo> Minutos { get { return minutos; } set { minutos = value; OnPropertyChanged("Minutos"); } }

        /// <summary>
        /// Hora de fin (Solo HH) seleccionada por el usuario
        /// </summary>
        private UnidadTiempo hora;
        /// <summary>
        /// Hora, Minuto, HoraDuracion and MinutoDuracion hold entries from Horas and Minutos. Null
        /// means not picked, which screenToObject writes as null and existenCambiosPorConfirmar
        /// compares as an empty string.
        /// </summary>
        public UnidadTiempo Hora { get { return hora; } set { hora = value; OnPropertyChanged("Hora"); } }

        /// <summary>
        /// Minuto de fin (Solo MM) seleccionada por el usuario
        /// </summary>
        private UnidadTiempo minuto;
        public UnidadTiempo Minuto { get { return minuto; } set { minuto = value; OnPropertyChanged("Minuto"); } }
        
        /// <summary>
        /// Hora de la duracion (Solo HH) seleccionada por el usuario
        /// </summary>
        private UnidadTiempo horaDuracion;
        public UnidadTiempo HoraDuracion { get { return horaDuracion; } set { horaDuracion = value; OnPropertyChanged("HoraDuracion"); } }

        /// <summary>
        /// Minuto de la duracion (Solo MM) seleccionada por el usuario
        /// </summary>
        private UnidadTiempo minutoDuracion;
        public UnidadTiempo MinutoDuracion { get { return minutoDuracion; } set { minutoDuracion = value; OnPropertyChanged("MinutoDuracion"); } }

        /// <summary>
        /// Lugar del evento
        /// </summary>
        private string lugar;
        public string Lugar { get { return lugar; } set { lugar = value; OnPropertyChanged("Lugar"); } }
        
        /// <summary>
        /// Tipos de Relaciones de la Actividad
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> tiposRelaciones;
        public ObservableCollection<KeyValuePair<string, string>> TiposRelaciones { get { return tiposRelaciones; } set { tiposRelaciones = value; OnPropertyChanged("TiposRelaciones"); } }

        /// <summary>
        /// Tipo de Relacion Seleccionada
        /// </summary>
        private KeyValuePair<string, string> selectedTipoRelacion;
        /// <summary>
        /// The key is "CUE" or "OPO" from TiposRelaciones, and it decides whether CodigoRelacion is
        /// read and written as IdCuenta or IdOportunidad. Setting it does not raise a change for
        /// DescripcionRelacion.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoRelacion
        {
            get { return selectedTipoRelacion; }
            set
            {
                selectedTipoRelacion = value;
                OnPropertyChanged("SelectedTipoRelacion");
            }
        }

        /// <summary>
        /// Codigo de la relacion Cuenta/Oportunidad
        /// </summary>
        private long codigoRelacion;
        /// <summary>
        /// Id of the related account or opportunity. isValid requires it to be above zero, and
        /// CargarCuenta and CargarOportunidad send it as the id to read.
        /// </summary>
        public long CodigoRelacion
        {
            get { return codigoRelacion; }
            set
            {
                codigoRelacion = value;
                OnPropertyChanged( "CodigoRelacion" );
            }
        }

        /// <summary>
        /// Cuenta u Oportunidad Seleccionada
        /// </summary>
        private object selectedRelacion;
        /// <summary>
        /// Also raises DescripcionRelacion, because that property is computed from this object.
        /// </summary>
        public object SelectedRelacion 
        {
            get { return selectedRelacion; }
            set 
            {
                selectedRelacion = value;
                OnPropertyChanged("SelectedRelacion");
                OnPropertyChanged("DescripcionRelacion");
            }
        }

        /// <summary>
        /// Descripcion de la Cuenta / Oportunidad
        /// </summary>
        public string DescripcionRelacion
        {
            // Uses direct casts, so the object must be a CrmCuentas when the key is "CUE" and a
            // CrmOportunidades when it is "OPO". With no object, or with any other key, the result
            // is an empty string.
            get
            {
                if (SelectedRelacion != null)
                {
                    if (SelectedTipoRelacion.Key == "CUE")
                    {
                        return ((Orathor.Core.CRM.CrmCuentas)SelectedRelacion).Descripcion;
                    }

                    if (SelectedTipoRelacion.Key == "OPO")
                    {
                        return ((Orathor.Core.CRM.CrmOportunidades)SelectedRelacion).Descripcion;
                    }
                }

                return string.Empty;
            }
        }

        private DateTime fechaAlta;
        public DateTime FechaAlta
        {
            get
            {
                return fechaAlta;    
            }
            // Keeps FechaAltaStr in step by formatting the value with ToString and raising its
            // change here, because FechaAltaStr is a plain auto-property without its own
            // notification.
            set
            {
                fechaAlta = value;
                OnPropertyChanged("FechaAlta");
                FechaAltaStr = value.ToString();
                OnPropertyChanged("FechaAltaStr");
            }
        }        

        private long idActividadTipo;
        public long IdActividadTipo
        {
            get
            {
                return idActividadTipo;
            }
            set
            {
                idActividadTipo = value;
                OnPropertyChanged("IdActividadTipo");
            }
        }

        private long idMotivoCompletado;
        public long IdMotivoCompletado
        {
            get
            {
                return idMotivoCompletado;
            }
            set
            {
                idMotivoCompletado = value;
                OnPropertyChanged("IdMotivoCompletado");
            }
        }

        public string FechaAltaStr { get; set; }

        private string usrCreador;
        public string UsrCreador
        {
            get
            {
                return usrCreador;
            }
            set
            {
                usrCreador = value;
                OnPropertyChanged("UsrCreador");
            }
        }

        private string usrCreadorNom;
        public string UsrCreadorNom
        {
            get
            {
                return usrCreadorNom;
            }
            set
            {
                usrCreadorNom = value;
                OnPropertyChanged("UsrCreadorNom");
            }
        }
               
        /// <summary>
        /// Tipos de Prioridades de la Actividad... 0 Alta, 3 Media, 6 Baja
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> tiposPrioridades;
        /// <summary>
        /// Keys are the strings "00", "30" and "60", in that order. These keys are what
        /// screenToObject writes to Prioridad and what getItemFromKey matches when loading.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> TiposPrioridades { get { return tiposPrioridades; } set { tiposPrioridades = value; OnPropertyChanged("TiposPrioridades"); } }

        /// <summary>
        /// Prioridad seleccionada
        /// </summary>
        private KeyValuePair<string, string> selectedTipoPrioridad;
        public KeyValuePair<string, string> SelectedTipoPrioridad
        {
            get { return selectedTipoPrioridad; }
            set
            {
                selectedTipoPrioridad = value;
                OnPropertyChanged("SelectedTipoPrioridad");
            }
        }
        
        /// <summary>
        /// Tipos de Estados de la Actividad... Puede ser: No Iniciada, En Proceso, Completada con Exito y Completada sin Exito
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> tiposEstados;
        /// <summary>
        /// The keys NOIN, PROC, COMP and COMS are what is stored in Estado; the constructor selects
        /// the first.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> TiposEstados { get { return tiposEstados; } set { tiposEstados = value; OnPropertyChanged("TiposEstados"); } }

        /// <summary>
        /// Estado seleccionado
        /// </summary>
        private KeyValuePair<string, string> selectedTipoEstado;
        public KeyValuePair<string, string> SelectedTipoEstado
        {
            get { return selectedTipoEstado; }
            set
            {
                selectedTipoEstado = value;
                OnPropertyChanged("SelectedTipoEstado");
            }
        }

        /// <summary>
        /// Comentario de la Actividad... Es campo de texto libre
        /// </summary>
        private string comentario;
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
        /// Pairs of tag value id and name, replaced as a whole by readTagTipoCallback. It stays
        /// null until a read returns at least one value.
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores { get { return _itemsTagsValores; } set { _itemsTagsValores = value; OnPropertyChanged("ItemsTagsValores"); } }

        public KeyValuePair<long, string> SelectionComboTags { get { return _selectionComboTags; } set { _selectionComboTags = value; OnPropertyChanged("SelectionComboTags"); } }

        public bool TagsEditados { get { return _tagsEditados; } set { _tagsEditados = value; OnPropertyChanged("TagsEditados"); } }

        #endregion

        #region GridProperties participantes

        /// <summary>
        /// These column names are the CRMActividadContacto property names used by the grid columns
        /// in initGridParticipantes; COLUMN1 is public while the rest are private.
        /// </summary>
        public const string COLUMN1 = "IdContacto";
        private const string COLUMN2 = "Telefono";
        private const string COLUMN3 = "TelMovil";
        private const string COLUMN4 = "Mail";
        private const string COLUMN5 = "Departamento";
        private const string COLUMN6 = "Cargo";
        private const string COLUMN7 = "Idioma";
        #endregion




        #endregion

        //Constructor
        public CRMActividadesEditEventoGeneralViewModel()
        {
            // Builds 24 hour entries, "00" to "23", with two-digit formatting, so i = 7 becomes
            // "07". objectToScreen looks stored hour strings up in this list.
            horas = new List<UnidadTiempo>();
            for (int i = 0; i < 24; i++)
            {
                horas.Add(new UnidadTiempo() { Value = i.ToString("00") });
            }

            // Sixty minute entries, "00" to "59", formatted the same way.
            minutos = new List<UnidadTiempo>();
            for (int i = 0; i < 60; i++)
            {
                minutos.Add(new UnidadTiempo() { Value = i.ToString("00") });
            }
           
            // The option lists are fixed here, and their first entries become the defaults below,
            // so reordering them changes the initial relation, priority and state.
            tiposRelaciones = new ObservableCollection<KeyValuePair<string, string>>();
            tiposRelaciones.Add(new KeyValuePair<string, string>("CUE", Utility.Translator.Translate("Cuenta")));
            tiposRelaciones.Add(new KeyValuePair<string, string>("OPO", Utility.Translator.Translate("Oportunidad")));

            tiposPrioridades = new ObservableCollection<KeyValuePair<string, string>>();
            tiposPrioridades.Add(new KeyValuePair<string, string>("00", Utility.Translator.Translate("Prioridad Alta")));
            tiposPrioridades.Add(new KeyValuePair<string, string>("30", Utility.Translator.Translate("Prioridad Media")));
            tiposPrioridades.Add(new KeyValuePair<string, string>("60", Utility.Translator.Translate("Prioridad Baja")));

            tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
            tiposEstados.Add(new KeyValuePair<string, string>("NOIN", Utility.Translator.Translate("No Iniciada")));
            tiposEstados.Add(new KeyValuePair<string, string>("PROC", Utility.Translator.Translate("En proceso")));
            tiposEstados.Add(new KeyValuePair<string, string>("COMP", Utility.Translator.Translate("Completada con éxito")));
            tiposEstados.Add(new KeyValuePair<string, string>("COMS", Utility.Translator.Translate("Completada sin éxito")));

            descripcion = string.Empty;

            // Assumes UserInfo.CurrentUser is a Usuario. The as cast yields null otherwise, and
            // reading Codigo would then throw a NullReferenceException.
            codigoUsuario = (Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser as Orathor.Core.Seguridad.Usuario).Codigo;

            fecha = Orathor.Utils.DateUtil.NullValueGenexus;

            // Defaults to the account relation, "CUE", with no id, so isValid fails until
            // CodigoRelacion is set.
            selectedTipoRelacion = tiposRelaciones[0];
            codigoRelacion = 0;

            lugar = string.Empty;

            // Rebuilds the current local time from its parts to drop the fraction of a second:
            // 10:15:30.789 becomes 10:15:30.000. It goes through the property so FechaAltaStr is
            // filled too.
            FechaAlta = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTimeKind.Local);

            usrCreador = (Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser as Orathor.Core.Seguridad.Usuario).Codigo;
            usrCreadorNom = (Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser as Orathor.Core.Seguridad.Usuario).Nombre;

            selectedTipoPrioridad = tiposPrioridades[0];
            selectedTipoEstado = tiposEstados[0];

            comentario = string.Empty;

            idActividadTipo = 0;
            idMotivoCompletado = 0;

            // The dictionary is created by a field initialiser, which runs before this body, so it
            // exists here. The tag read starts now; StoreTagsSelectedValues cannot have
            // subscribers yet, so only the service call happens.
            diccTagsValoresSeleccionados.Clear();
            cargarItemsTagsValores();
            // Set last so the defaults above are not counted as tag edits.
            _tagsEditados = false;
        }

        /// <summary>
        /// Starts the asynchronous read of the tag type for ENTIDAD with id 1, and the result
        /// arrives in readTagTipoCallback. If IsBusy is already true, no request is sent and the
        /// call does nothing beyond raising StoreTagsSelectedValues.
        /// </summary>
        public void cargarItemsTagsValores()
        {
            try
            {
                if (StoreTagsSelectedValues != null)
                    StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());

                if (IsBusy == false)
                {
                    IsBusy = true;
                    // IsBusy is set before Begin, so a second call made while the request is
                    // pending skips the request. A failure thrown by Begin itself is caught below
                    // and clears the flag.
                    Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        void readTagTipoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            
            // The service reply may arrive off the UI thread, so all property changes are
            // marshalled through UiThread.BeginInvoke.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var tipos = clientEventArgs.LoadResult<Orathor.Core.Comunes.TagTipo>();
                        // When the tag type is missing or has no values, ItemsTagsValores keeps
                        // its previous content and OnNotifyComplete is not raised, but IsBusy is
                        // still cleared.
                        if (tipos != null && tipos.Valores.Count > 0)
                        {
                            // The new collection is filled before it is assigned through the
                            // property, so bound views receive a single change for the whole list.
                            _itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (Orathor.Core.Comunes.TagTipoValor valor in tipos.Valores)
                            {
                                
                                _itemsTagsValores.Add(new KeyValuePair<long, string>(valor.IdTagValor, valor.Nombre));
                            }

                            ItemsTagsValores = _itemsTagsValores;
                            if (OnNotifyComplete != null)
                                OnNotifyComplete(ItemsTagsValores, new EventArgs());
                        }                       
                    }
                    else
                    {
                        // A returned exception is rethrown so the catch below handles it like a
                        // local failure, clearing IsBusy and exposing the exception through
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Only builds the object for ENTIDAD; nothing is read or saved.
        /// </summary>
        public Orathor.Core.Comunes.TagTipo crearTagTipo(long idtagtipo, String nombre, bool editable)
        {
            return new Orathor.Core.Comunes.TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }

        #region GridSupport

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgrParticipantes { get; set; }

        /// <summary>
        /// Reads the grid's current row on each access, so GrdMgrParticipantes must already be
        /// assigned.
        /// </summary>
        public Orathor.Core.BusinessObject SelectedObject
        {
            get
            {
                return (GrdMgrParticipantes.GetSelectedObject());
            }
        }
        /// <summary>
        /// Must run once GrdMgrParticipantes is assigned and before loadParticipantes or
        /// objectToScreen set a source. Columns are cleared first and then re-added, and Start is
        /// called last, after every column has been added.
        /// </summary>
        public void initGridParticipantes()
        {
            GrdMgrParticipantes.ClearColumns();
            GrdMgrParticipantes.Autosave = false;
            GrdMgrParticipantes.AllowRecordFilter = true;
            GrdMgrParticipantes.AllowSumary = false;
            GrdMgrParticipantes.AllowSorting = true;
            GrdMgrParticipantes.AllowGroupBy = true;
            
            // The contact column is a search column tied to CrmContacto, and the e-mail column is
            // a hyperlink column built on the Mail field.
            GrdMgrParticipantes.addTextSearchColumn(COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate("Contacto"), "CrmContacto", true, false, 120);
            GrdMgrParticipantes.addColumn(COLUMN2, string.Empty, string.Empty, Utility.Translator.Translate("Tel. Fijo"), false, true, 50, 100);
            GrdMgrParticipantes.addColumn(COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate("Tel. Móvil"), false, true, 50, 100);
            GrdMgrParticipantes.addHyperLinkColumn(COLUMN4, string.Empty, string.Empty, Utility.Translator.Translate("E-mail"), COLUMN4, false, true, 255, 200, true);
            GrdMgrParticipantes.addColumn(COLUMN5, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN5), false, true, 50, 200);
            GrdMgrParticipantes.addColumn(COLUMN6, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN6), false, true, 50, 200);
            GrdMgrParticipantes.addColumn(COLUMN7, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN7), false, true, 50, 120);

            GrdMgrParticipantes.Start();
        }

        /// <summary>
        /// A null container is replaced with an empty one, so the grid always gets a source and
        /// getCantidadParticipantes counts zero.
        /// </summary>
        public void loadParticipantes(Orathor.Core.BusinessContainer<Orathor.Core.CRM.CRMActividadContacto> contactos)
        {
            if (contactos == null)
            {
                GrdMgrParticipantes.SetSource(typeof(Orathor.Core.CRM.CRMActividadContacto), new Orathor.Core.BusinessContainer<Orathor.Core.CRM.CRMActividadContacto>());
            }
            else
            {
                GrdMgrParticipantes.SetSource(typeof(Orathor.Core.CRM.CRMActividadContacto), contactos);
            }
            GrdMgrParticipantes.Refresh();
        }

        #endregion

        /// <summary>
        /// All five checks must pass: a non-blank description, a non-blank assignee, CodigoRelacion
        /// above zero, no grid data errors and at least one participant not marked deleted. On
        /// failure only the description error fields are refreshed; the other failures set no
        /// message here.
        /// </summary>
        public bool isValid()
        {
            var returnValue = (string.IsNullOrWhiteSpace(Descripcion) == false && string.IsNullOrWhiteSpace(CodigoUsuario) == false && CodigoRelacion > 0 && GrdMgrParticipantes.HasDataError == false && getCantidadParticipantes() > 0);
            if (returnValue == false)
            {
                ErrorTypeDescripcion = string.IsNullOrWhiteSpace(descripcion) ? ERROR_TYPE : string.Empty;
                ErrorDescripcion = string.IsNullOrWhiteSpace(descripcion) ? ERROR_REQUIRED : string.Empty;
            }
            return returnValue;
        }

        /// <summary>
        /// Counts rows whose PersistenceState is not Deleted, so a grid holding three contacts with
        /// one removed gives 2. Returns 0 when the grid has no data source.
        /// </summary>
        public int getCantidadParticipantes()
        {
            int cantidad = 0;
            if (GrdMgrParticipantes.DataSource != null)
            {
                foreach (Zalvovex.Renrerix.Core.CRM.CRMActividadContacto actividadContacto in (GrdMgrParticipantes.DataSource as Orathor.Core.BusinessContainer<Orathor.Core.CRM.CRMActividadContacto>))
                {
                    if (actividadContacto.PersistenceState != Orathor.Core.PersistenceStateEnum.Deleted) 
                    {
                        cantidad++;
                    }
                }
            }

            return cantidad;
        }

        /// <summary>
        /// For a new activity, only the description, assignee, type, completion reason and relation
        /// id are compared with the initial object. For an existing one, every edited field is
        /// compared, along with pending tag edits and grid changes. In both branches the relation
        /// id is compared against IdCuenta when the key is "CUE" and against IdOportunidad
        /// otherwise.
        /// </summary>
        public bool existenCambiosPorConfirmar(Orathor.Core.CRM.CRMActividad cRMActividadInicial, bool isNuevaActividad)
        {
            var returnValue = false;
            if (isNuevaActividad)
            {
                returnValue = (cRMActividadInicial.Descripcion       != Descripcion ||
                               cRMActividadInicial.Asignada          != CodigoUsuario ||
                               cRMActividadInicial.IdActividadTipo   != IdActividadTipo ||
                               cRMActividadInicial.IdMotivoCompletado != IdMotivoCompletado || (SelectedTipoRelacion.Key == "CUE" ? cRMActividadInicial.IdCuenta != CodigoRelacion : cRMActividadInicial.IdOportunidad != CodigoRelacion));
            }
            else
            {
                // Unpicked time parts count as "", so a stored HoraFin of "  " trims to "" and
                // matches a null Hora. The stored strings are trimmed directly, so they must not
                // be null. Lugar and Comentario are trimmed on both sides, so trailing spaces
                // alone never count as a change.
                returnValue = (cRMActividadInicial.Descripcion     != Descripcion ||
                               cRMActividadInicial.Asignada        != CodigoUsuario ||
                               cRMActividadInicial.FechaFin        != Fecha ||
                               cRMActividadInicial.HoraFin.Trim()    != (Hora != null ? Hora.Value : "") ||
                               cRMActividadInicial.MinutoFin.Trim()  != (Minuto != null ? Minuto.Value : "") ||
                               cRMActividadInicial.HoraDuracion.Trim()   != (HoraDuracion != null ? HoraDuracion.Value : "") ||
                               cRMActividadInicial.MinutoDuracion.Trim() != (MinutoDuracion != null ? MinutoDuracion.Value : "") ||
                               cRMActividadInicial.Lugar.Trim()          != Lugar.Trim() ||
                               cRMActividadInicial.IdActividadTipo != IdActividadTipo ||
                               cRMActividadInicial.IdMotivoCompletado != IdMotivoCompletado ||
                               cRMActividadInicial.TipoRelacion   != SelectedTipoRelacion.Key ||
                               (SelectedTipoRelacion.Key == "CUE" ? cRMActividadInicial.IdCuenta != CodigoRelacion : cRMActividadInicial.IdOportunidad != CodigoRelacion) ||
                               cRMActividadInicial.Prioridad      != SelectedTipoPrioridad.Key ||
                               cRMActividadInicial.Estado         != SelectedTipoEstado.Key ||
                               cRMActividadInicial.Comentario.Trim()     != Comentario.Trim() ||
                               _tagsEditados == true ||
                               GrdMgrParticipantes.HasDataChanged);
            }

            return returnValue;
        }
        
        /// <summary>
        /// Copies the loaded contact's details onto the participant row currently selected in the
        /// grid, with NombreIdioma going into Idioma. Does nothing when no row is selected or the
        /// selection is not a CRMActividadContacto.
        /// </summary>
        public void setDatosContacto(Orathor.Core.CRM.CrmContacto cRMContacto)
        {
            Zalvovex.Renrerix.Core.CRM.CRMActividadContacto contacto = GrdMgrParticipantes.GetSelectedObject() as Orathor.Core.CRM.CRMActividadContacto;
            if(contacto != null)
            {
                contacto.NombreCompuesto = cRMContacto.NombreCompuesto;
                contacto.Telefono        = cRMContacto.Telefono;
                contacto.TelMovil        = cRMContacto.TelMovil;
                contacto.Mail            = cRMContacto.Mail;
                contacto.Departamento    = cRMContacto.Departamento;
                contacto.Cargo           = cRMContacto.Cargo;
                contacto.Idioma          = cRMContacto.NombreIdioma;
            }
        }

        /// <summary>
        /// Writes the form into the given activity, marking it as an event with TipoActividad "EVE"
        /// and FechaInicio set to DateTime.MinValue. Exactly one of IdCuenta and IdOportunidad
        /// receives CodigoRelacion, and the other is zeroed. NombreRelacion comes from
        /// SelectedRelacion only when its type matches the relation key.
        /// </summary>
        public void screenToObject(Orathor.Core.CRM.CRMActividad cRMActividad)
        {
            cRMActividad.TipoActividad     = "EVE";
            cRMActividad.Descripcion       = Descripcion;
            cRMActividad.Asignada          = CodigoUsuario;
            cRMActividad.FechaInicio       = DateTime.MinValue;
            cRMActividad.FechaFin          = Fecha;
            cRMActividad.HoraFin           = Hora != null ? Hora.Value : null;
            cRMActividad.MinutoFin         = Minuto != null ? Minuto.Value : null;
            cRMActividad.HoraDuracion      = HoraDuracion != null ? HoraDuracion.Value : null;
            cRMActividad.MinutoDuracion    = MinutoDuracion != null ? MinutoDuracion.Value : null;
            cRMActividad.Lugar             = Lugar;
            cRMActividad.TipoRelacion      = SelectedTipoRelacion.Key;
            if (SelectedTipoRelacion.Key == "CUE")
            {
                cRMActividad.IdCuenta      = CodigoRelacion;
                cRMActividad.IdOportunidad = 0;
                cRMActividad.NombreRelacion = SelectedRelacion is Orathor.Core.CRM.CrmCuentas ? (SelectedRelacion as Orathor.Core.CRM.CrmCuentas).Nombre : string.Empty;
            }
            else
            {
                cRMActividad.IdCuenta       = 0;
                cRMActividad.IdOportunidad  = CodigoRelacion;
                cRMActividad.NombreRelacion = SelectedRelacion is Orathor.Core.CRM.CrmOportunidades ? (SelectedRelacion as Orathor.Core.CRM.CrmOportunidades).Nombre : string.Empty;
            }            
            cRMActividad.FechaAlta         = FechaAlta;
            cRMActividad.IdActividadTipo   = IdActividadTipo;
            cRMActividad.IdMotivoCompletado = IdMotivoCompletado;
            cRMActividad.Usuario           = UsrCreador;
            cRMActividad.Prioridad         = SelectedTipoPrioridad.Key;
            cRMActividad.Estado            = SelectedTipoEstado.Key;
            cRMActividad.Comentario        = Comentario;
            
            // Tags are rebuilt from diccTagsValoresSeleccionados and the edit flag is cleared, so
            // a later existenCambiosPorConfirmar call no longer sees tag edits. The activity then
            // takes the grid's data source container as its Contactos.
            cargarTagsSeleccionadasEnObjeto(cRMActividad);
            _tagsEditados = false;
            //Participantes(Contactos asociados a la Actividad)
            cRMActividad.Contactos = GrdMgrParticipantes.DataSource as Orathor.Core.BusinessContainer<Orathor.Core.CRM.CRMActividadContacto>;
        }

        /// <summary>
        /// Goes through the property setters so every change is raised and the description error is
        /// recomputed. Time strings are looked up in the Horas and Minutos lists with
        /// UnidadTiempo.GetUnidadTiempo. A relation, priority or state key not found in its list
        /// becomes a default pair with a null key and value.
        /// </summary>
        public void objectToScreen(Orathor.Core.CRM.CRMActividad cRMActividad)
        {
            Descripcion        = cRMActividad.Descripcion;
            CodigoUsuario      = cRMActividad.Asignada;
            Fecha              = cRMActividad.FechaFin;
            Hora               = UnidadTiempo.GetUnidadTiempo(horas, cRMActividad.HoraFin);
            Minuto             = UnidadTiempo.GetUnidadTiempo(minutos, cRMActividad.MinutoFin);
            HoraDuracion       = UnidadTiempo.GetUnidadTiempo(horas, cRMActividad.HoraDuracion);
            MinutoDuracion     = UnidadTiempo.GetUnidadTiempo(minutos, cRMActividad.MinutoDuracion);
            Lugar              = cRMActividad.Lugar;
            // The relation type is set before CodigoRelacion. CodigoRelacion is taken from
            // IdCuenta when TipoRelacion is "CUE" and from IdOportunidad for any other value.
            SelectedTipoRelacion = getItemFromKey(tiposRelaciones, cRMActividad.TipoRelacion);
            CodigoRelacion     = cRMActividad.TipoRelacion == "CUE" ? cRMActividad.IdCuenta : cRMActividad.IdOportunidad;
            FechaAlta          = cRMActividad.FechaAlta;
            IdActividadTipo    = cRMActividad.IdActividadTipo;
            IdMotivoCompletado = cRMActividad.IdMotivoCompletado;
            UsrCreador         = cRMActividad.Usuario;
            UsrCreadorNom      = cRMActividad.UsuarioNombre;
            SelectedTipoPrioridad = getItemFromKey(tiposPrioridades, cRMActividad.Prioridad);
            SelectedTipoEstado = getItemFromKey(tiposEstados, cRMActividad.Estado);
            Comentario         = cRMActividad.Comentario;
            // Expects TagsTipos to hold at least one entry. The selected-tag dictionary is
            // refilled before OnNotifyComplete is raised, so subscribers see the loaded tags.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(cRMActividad);
            if (OnNotifyComplete != null)
                OnNotifyComplete(ItemsTagsValores, new EventArgs());
            
            // Unlike loadParticipantes, this passes Contactos straight through without replacing
            // null.
            GrdMgrParticipantes.SetSource(typeof(Orathor.Core.CRM.CRMActividadContacto), cRMActividad.Contactos);
            GrdMgrParticipantes.Refresh();
        }

        /// <summary>
        /// Linear search by exact key, where the first match wins. With no match it returns
        /// default(KeyValuePair), whose key and value are null, so a stored Estado of "XXXX" gives
        /// SelectedTipoEstado a pair with a null key.
        /// </summary>
        public KeyValuePair<string, string> getItemFromKey(ObservableCollection<KeyValuePair<string, string> > collection, string key)
        {
            KeyValuePair<string, string> result = new KeyValuePair<string, string>();
            foreach(KeyValuePair<string, string> item in collection)
            {
                if(item.Key == key)
                {
                    result = item;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Keys are selected tag value ids, and values are always string.Empty here. The dictionary
        /// is cleared in the constructor, refilled by objectToScreen and read by screenToObject.
        /// </summary>
        public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();

        /// <summary>
        /// Only the first tag type of the activity is read. Dictionary.Add throws ArgumentException
        /// if the same IdTagValor appears twice, and with no catch here the exception reaches the
        /// caller of objectToScreen.
        /// </summary>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(Orathor.Core.CRM.CRMActividad cRMActividad)
        {
            diccTagsValoresSeleccionados.Clear();
            Orathor.Core.CRM.CRMActividadTagTipo TagTipo = cRMActividad.TagsTipos[0];
            if (TagTipo.Tags.Count > 0)
            {
                foreach (Orathor.Core.CRM.CRMActividadTagTipoValor tabTipoValor in TagTipo.Tags)
                {
                    diccTagsValoresSeleccionados.Add(tabTipoValor.IdTagValor, string.Empty);
                }
            }
        }


        /// <summary>
        /// Replaces any existing TagsTipos with one tag type, id 1 under ENTIDAD, keyed by the
        /// activity's IdActividad. Tag values are added only when StoreTagsSelectedValues has a
        /// subscriber; without one, the tag type keeps an empty Tags list. Each value copies the
        /// entity and tag type id from that single tag type, so dictionary keys 4 and 9 give two
        /// values with IdTagValor 4 and 9.
        /// </summary>
        private void cargarTagsSeleccionadasEnObjeto(Orathor.Core.CRM.CRMActividad cRMActividad)
        {
            cRMActividad.TagsTipos = new Orathor.Core.BusinessContainer<Orathor.Core.CRM.CRMActividadTagTipo>();
            Orathor.Core.CRM.CRMActividadTagTipo TagTipo = new Orathor.Core.CRM.CRMActividadTagTipo();
            TagTipo.Codigo = cRMActividad.IdActividad;
            TagTipo.Entidad = ENTIDAD;
            TagTipo.IdTagTipo = 1;
            TagTipo.Tags = new Orathor.Core.BusinessContainer<Orathor.Core.CRM.CRMActividadTagTipoValor>();
            cRMActividad.TagsTipos.Add(TagTipo);

            if (StoreTagsSelectedValues != null)
            {
                StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                if (diccTagsValoresSeleccionados.Count > 0)
                {
                    foreach (long cod in diccTagsValoresSeleccionados.Keys)
                    {
                        Orathor.Core.CRM.CRMActividadTagTipoValor tabTipoValor = new Orathor.Core.CRM.CRMActividadTagTipoValor();
                        tabTipoValor.Codigo = cRMActividad.IdActividad;
                        tabTipoValor.Entidad = cRMActividad.TagsTipos[0].Entidad; //implementa el mismo nombre de entidad	
                        tabTipoValor.IdTagTipo = cRMActividad.TagsTipos[0].IdTagTipo;
                        tabTipoValor.IdTagValor = cod; // IdTagTipoValor
                        TagTipo.Tags.Add(tabTipoValor);
                    }
                }
            }
        }

        #region Cargar Contacto por su id

        /// <summary>
        /// Initialised to empty delegates, so these stay non-null unless reassigned.
        /// </summary>
        public EventHandler OnCargarContactoSuccess = new EventHandler(delegate { });
        public EventHandler OnCargarContactoError   = new EventHandler(delegate { });
        /// <summary>
        /// Reads the contact of the selected participant row by its IdContacto. The direct cast
        /// needs a selected CRMActividadContacto, and a failure there is caught and reported
        /// through InformException.
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                IsBusy = true;
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", readCrmContactoCallback, null, ((Orathor.Core.CRM.CRMActividadContacto)SelectedObject).IdContacto);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        void readCrmContactoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // IsBusy is cleared before the result is checked, so it ends false on success
                    // and on failure alike. The handler receives the contact as sender and the
                    // service event args as its arguments.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var crmContacto = clientEventArgs.LoadResult<Orathor.Core.CRM.CrmContacto>();
                        if (ehCargarContacto != null)
                            ehCargarContacto(crmContacto, clientEventArgs);                        
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        #endregion

        #region Cargar Cuenta por su id

        public EventHandler OnCargarCuentaSuccess = new EventHandler(delegate { });
        public EventHandler OnCargarCuentaError = new EventHandler(delegate { });
        /// <summary>
        /// Reads the account with id CodigoRelacion. Unlike CargarContacto, it does not set IsBusy
        /// before the call. Failures, whether synchronous or in the callback, surface only as the
        /// translated message in MsgException, not as the exception.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, CodigoRelacion);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }

        void readCrmCuentaCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var crmCuenta = clientEventArgs.LoadResult<Orathor.Core.CRM.CrmCuentas>();
                        if (ehCargarCuenta != null)
                            ehCargarCuenta(crmCuenta, clientEventArgs);                        
                    }
                    else
                    {
                        // The rethrown value goes to the catch below, which discards it and
                        // reports the fixed message.
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            });
        }

        #endregion

        #region Cargar oportunidad por su Id

        public EventHandler OnCargarOportunidadSuccess = new EventHandler(delegate { });
        public EventHandler OnCargarOportunidadError = new EventHandler(delegate { });
        /// <summary>
        /// Follows the same flow as CargarCuenta for the opportunity with id CodigoRelacion, read
        /// through ReadCrmOportunidadesVersionActiva.
        /// </summary>
        public void CargarOportunidad()
        {
            try
            {
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", readCrmOportunidadCallback, null, CodigoRelacion);               
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            }
        }

        void readCrmOportunidadCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var crmOportunidad = clientEventArgs.LoadResult<Orathor.Core.CRM.CrmOportunidades>();
                        // Unlike the account callback, the handler gets a fresh EventArgs instead
                        // of the service event args.
                        if (ehCargarOportunidad != null)
                            ehCargarOportunidad(crmOportunidad, new EventArgs());                        
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
                }
            });
        }

        #endregion
    }

    #endregion
}
