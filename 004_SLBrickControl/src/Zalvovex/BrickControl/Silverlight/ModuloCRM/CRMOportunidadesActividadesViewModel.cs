/*
 * Drives the activities tab of an opportunity. It configures a grid of CRMActividad rows with
 * image and tooltip columns and fills it either from the opportunity's own Actividades or by
 * reloading activities from the service by IdOportunidad. It also exposes four option lists for
 * listing type, activity type, state and priority, each a code/translated-text pair, with the
 * first entry of each preselected. getImageSource turns an activity's type, state and priority
 * codes into the image paths and tooltips that the image columns display. GrdMgr must be assigned
 * from outside and initGridActividades called before any load. objCrmOportunidades is the state
 * shared between loading and refreshing.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.CRM;
    using Zalvovex.Renrerix.Utils;
    using Zalvovex.WCFClientCommons;
    using WCFBrickControlServices;
    using System.ServiceModel;
    using Infragistics.Controls.Grids;
    using System.Windows;
    using Infragistics.Controls.Interactions;

    public class CRMOportunidadesActividadesViewModel : ViewModelBase
    {
        /// <summary>
        /// Column keys are CRMActividad property names. The paired a/b constants name an image
        /// property and the tooltip property shown with it.
        /// </summary>
        const string COLUMN1 = "ImagenPrioridad";
        const string COLUMN2a = "ImagenTipoActividad";
        const string COLUMN2b = "TooltipTipoActividad";
        public const string COLUMN3 = "Asunto";
        const string COLUMN4 = "Vencimiento";
        const string COLUMN5a = "ImagenEstado";
        const string COLUMN5b = "TooltipEstado";
        const string COLUMN6 = "Asignada";
        const string COLUMN7 = "TipoActividadCompleto";

        #region Atributos

        /// <summary>
        /// Propiedad searchText
        /// </summary>
        private string searchText;

        /// <summary>
        /// Propiedad tipoListado
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> tipoListado;

        /// <summary>
        /// Propiedad selectedTipoListado
        /// </summary>
        private KeyValuePair<object, object> selectedTipoListado;

        /// <summary>
        /// Propiedad tiposActividades
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> tiposActividades;

        /// <summary>
        /// Propiedad selectedTipoActividad
        /// </summary>
        private KeyValuePair<object, object> selectedTipoActividad;

        /// <summary>
        /// Propiedad tiposEstados
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> tiposEstados;

        /// <summary>
        /// Propiedad selectedTipoEstado
        /// </summary>
        private KeyValuePair<object, object> selectedTipoEstado;

        /// <summary>
        /// Propiedad tiposPrioridades
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> tiposPrioridades;

        /// <summary>
        /// Propiedad selectedTipoPrioridad
        /// </summary>
        private KeyValuePair<object, object> selectedTipoPrioridad;

        /// <summary>
        /// Propiedad codigoUsuario
        /// </summary>
        private string codigoUsuario;

        /// <summary>
        /// Not created here, so GrdMgr must be assigned before initGridActividades, a load, a
        /// refresh or reading SelectedObject.
        /// </summary>
        private GridManager gridManager;
        /// <summary>
        /// Tab icon and caption, both assigned in the constructor through the notifying setters.
        /// </summary>
        private Uri imageUri;
        private string header;
        /// <summary>
        /// Starts as an empty CrmOportunidades and is replaced by every LoadGridActividades call,
        /// even with null. ActualizarActividades reads IdOportunidad from it, so a null here ends
        /// inside that method's catch and is reported through InformException.
        /// </summary>
        public CrmOportunidades objCrmOportunidades;

        #endregion

        #region Propiedades
        /// <summary>
        /// Propiedad SearchText
        /// </summary>
        public string SearchText
        {
            // Stored and change-notified only; no method here reads it.
            get { return searchText; }
            set
            {
                searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Obtiene o establece tipoListado
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TipoListado
        {
            get
            {
                return this.tipoListado;
            }

            set
            {
                this.tipoListado = value;
                OnPropertyChanged("TipoListado");
            }
        }

        /// <summary>
        /// Obtiene o establece selectedTipoListado
        /// </summary>
        public KeyValuePair<object, object> SelectedTipoListado
        {
            get
            {
                return this.selectedTipoListado;
            }

            set
            {
                this.selectedTipoListado = value;
                OnPropertyChanged("SelectedTipoListado");
            }
        }

        /// <summary>
        /// Obtiene o establece tiposActividades
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposActividades
        {
            get
            {
                return this.tiposActividades;
            }

            set
            {
                this.tiposActividades = value;
                OnPropertyChanged("TiposActividades");
            }
        }

        /// <summary>
        /// Obtiene o establece selectedTipoActividad
        /// </summary>
        public KeyValuePair<object, object> SelectedTipoActividad
        {
            get
            {
                return this.selectedTipoActividad;
            }

            set
            {
                this.selectedTipoActividad = value;
                OnPropertyChanged("SelectedTipoActividad");
            }
        }

        /// <summary>
        /// Obtiene o establece tiposEstados
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposEstados
        {
            get
            {
                return this.tiposEstados;
            }

            set
            {
                this.tiposEstados = value;
                OnPropertyChanged("TiposEstados");
            }
        }

        /// <summary>
        /// Obtiene o establece selectedTipoEstado
        /// </summary>
        public KeyValuePair<object, object> SelectedTipoEstado
        {
            get
            {
                return this.selectedTipoEstado;
            }

            set
            {
                this.selectedTipoEstado = value;
                OnPropertyChanged("SelectedTipoEstado");
            }
        }

        /// <summary>
        /// Obtiene o establece tiposPrioridades
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposPrioridades
        {
            get
            {
                return this.tiposPrioridades;
            }

            set
            {
                this.tiposPrioridades = value;
                OnPropertyChanged("TiposPrioridades");
            }
        }

        /// <summary>
        /// Obtiene o establece selectedTipoPrioridad
        /// </summary>
        public KeyValuePair<object, object> SelectedTipoPrioridad
        {
            get
            {
                return this.selectedTipoPrioridad;
            }

            set
            {
                this.selectedTipoPrioridad = value;
                OnPropertyChanged("SelectedTipoPrioridad");
            }
        }

        /// <summary>
        /// Obtiene o establece CodigoUsuario
        /// </summary>
        public string CodigoUsuario
        {
            get
            {
                return this.codigoUsuario;
            }

            set
            {
                this.codigoUsuario = value;
                OnPropertyChanged("CodigoUsuario");
            }
        }

        /// <summary>
        /// Propiedad Grid Manager
        /// </summary>
        public GridManager GrdMgr
        {
            get 
            {
                return this.gridManager; 
            }
            set 
            {
                this.gridManager = value; 
            }
        }

        /// <summary>
        /// Obtiene el objeto seleccionado.
        /// </summary>
        public BusinessObject SelectedObject
        {
            // Queried from the grid on every read. It is not cached and raises no change
            // notification when the grid selection moves.
            get { return GrdMgr.GetSelectedObject(); }
        }

        /// <summary>
        /// Obtiene o establece ImageUri
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                return this.imageUri;
            }

            set
            {
                this.imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

        /// <summary>
        /// Obtiene o establece Header
        /// </summary>
        public string Header
        {
            get
            {
                return this.header;
            }

            set
            {
                this.header = value;
                this.OnPropertyChanged("Header");
            }
        }

       
        #endregion Propiedades

        #region Constructores

        /// <summary>
        /// Constructor
        /// </summary>
        public CRMOportunidadesActividadesViewModel() : base()
        {
            // Ensures objCrmOportunidades is non-null before the first load, so
            // ActualizarActividades can run even if nothing was loaded yet.
            objCrmOportunidades = new CrmOportunidades();
            this.Header = Utility.Translator.Translate("Actividades");
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);

            // In every option list the key is the untranslated code or text and the value is the
            // translated label, so a bound selector can show the value while code compares the
            // key.
            this.tipoListado = new ObservableCollection<KeyValuePair<object, object>>();
            this.tipoListado.Add(new KeyValuePair<object, object>("Activas vigentes", Utility.Translator.Translate("Activas vigentes")));
            this.tipoListado.Add(new KeyValuePair<object, object>("Activas a futuro", Utility.Translator.Translate("Activas a futuro")));
            this.tipoListado.Add(new KeyValuePair<object, object>("Histórico", Utility.Translator.Translate("Histórico")));

            // The keys TAR, LLA and EVE are the same codes getImageSource switches on for the
            // activity type image.
            this.tiposActividades = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposActividades.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            this.tiposActividades.Add(new KeyValuePair<object, object>("TAR", Utility.Translator.Translate("Tarea")));
            this.tiposActividades.Add(new KeyValuePair<object, object>("LLA", Utility.Translator.Translate("Llamado")));
            this.tiposActividades.Add(new KeyValuePair<object, object>("EVE", Utility.Translator.Translate("Evento")));

            // The state keys NOIN, PROC, COMP and COMS match the cases of the state switch in
            // getImageSource.
            this.tiposEstados = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposEstados.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("NOIN", Utility.Translator.Translate("No Iniciada")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("PROC", Utility.Translator.Translate("En proceso")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("COMP", Utility.Translator.Translate("Completada con éxito")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("COMS", Utility.Translator.Translate("Completada sin éxito")));

            // The priority keys 00, 30 and 60 match the priority switch in getImageSource, which
            // maps them to the High, Medium and Low images.
            this.tiposPrioridades = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("00", Utility.Translator.Translate("Prioridad Alta")));
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("30", Utility.Translator.Translate("Prioridad Media")));
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("60", Utility.Translator.Translate("Prioridad Baja")));

            // Defaults are written to the fields, bypassing the setters, so no PropertyChanged is
            // raised during construction. Index 0 selects the first listing entry and Todas in the
            // other three lists.
            this.selectedTipoListado = this.TipoListado[0];
            this.selectedTipoActividad = this.TiposActividades[0];
            this.selectedTipoPrioridad = this.TiposPrioridades[0];
            this.selectedTipoEstado = this.TiposEstados[0];
        }

        /// <summary>
        /// Inicializa la grilla de actividades
        /// </summary>
        public void initGridActividades()
        {
            // The grid is rebuilt from an empty column set with no add row, no delete, and
            // summaries on. No pager is configured here, unlike a paged list.
            GrdMgr.ClearColumns();
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            // The priority image is drawn at 16 by 16 with no tooltip column, because
            // getImageSource sets only an image for priority.
            GrdMgr.addImageColumn(COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate("Prioridad"), 100, 16, 16);
            // The type image takes its tooltip from the TooltipTipoActividad property, filled
            // alongside the image by getImageSource.
            GrdMgr.addImageColumn(COLUMN2a, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), 75, COLUMN2b);
            // The subject is shown as a hyperlink column that receives Entidad as an argument.
            GrdMgr.addHyperLinkColumn(COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN3), "Entidad", false, true, 250, 250, true);
            GrdMgr.addColumn(COLUMN4, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN4), false, true, 120, 120);
            GrdMgr.addColumn(COLUMN7, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, true, 350, 200);
            // The state image is drawn at 16 by 16 with its tooltip read from TooltipEstado.
            GrdMgr.addImageColumn(COLUMN5a, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), 75, 16, 16, COLUMN5b);
            GrdMgr.addColumn(COLUMN6, string.Empty, string.Empty, Utility.Translator.Translate("Asignada a"), false, true, 250, 250);
            // Start is called after all columns are added, so the grid is set up with the complete
            // column list.
            GrdMgr.Start();
        }

        /// <summary>
        /// Cargar grid de actividades de la oportunidad.
        /// </summary>
        /// <param name="oportunidades">Oportunidad con sus actividades.</param>
        public void LoadGridActividades(CrmOportunidades oportunidades)
        {
            try
            {
                // The argument is stored before the null check, so a later ActualizarActividades
                // uses whatever was passed, including null.
                objCrmOportunidades = oportunidades;
                // A null opportunity or null Actividades binds an empty container. The grid is
                // cleared instead of keeping the previous opportunity's rows.
                if (objCrmOportunidades != null && objCrmOportunidades.Actividades != null)
                {                    
                    GrdMgr.SetSource(typeof(CRMActividad), objCrmOportunidades.Actividades);
                }
                else
                {
                    GrdMgr.SetSource(typeof(CRMActividad), new BusinessContainer<CRMActividad>());
                }

                // Refresh follows SetSource on both branches so the new source is displayed.
                GrdMgr.Refresh();
            }
            catch (Exception)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error en Actividades");
            }                        
        }

        public void ResetGridActividades(CrmOportunidades oportunidades)
        {
            // Identical to LoadGridActividades: it rebinds the grid from the given opportunity and
            // makes no service call.
            LoadGridActividades(oportunidades);            
        }

        /// <summary>
        /// Método que DISPARA EL CONTROL DE DISPOSE DE LA PANTALLA.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Obtener imagenes
        /// </summary>
        /// <param name="cRMActividad">Actividad</param>
        public void getImageSource(CRMActividad cRMActividad)
        {
            // A null activity is ignored. A code that matches no case leaves the existing image
            // and tooltip values on the object unchanged.
            if (cRMActividad != null)
            {
                // Example: TipoActividad TAR sets the task image and the translated Tarea tooltip,
                // which the Tipo image column shows through COLUMN2a and COLUMN2b.
                switch (cRMActividad.TipoActividad)
                {
                    case "TAR":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Task.png";
                        cRMActividad.TooltipTipoActividad = Utility.Translator.Translate("Tarea");
                        break;
                    case "LLA":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Call.png";
                        cRMActividad.TooltipTipoActividad = Utility.Translator.Translate("Llamado");
                        break;
                    case "EVE":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Event.png";
                        cRMActividad.TooltipTipoActividad = Utility.Translator.Translate("Evento");
                        break;
                }

                // Any state other than the four listed codes keeps whatever ImagenEstado and
                // TooltipEstado the object already had.
                switch (cRMActividad.Estado)
                {
                    case "PROC":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/InProcess.png";
                        cRMActividad.TooltipEstado = Utility.Translator.Translate("En proceso");
                        break;
                    case "NOIN":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/NoStart.png";
                        cRMActividad.TooltipEstado = Utility.Translator.Translate("No Iniciada");
                        break;
                    case "COMP":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/CompletedWithSuccess.png";
                        cRMActividad.TooltipEstado = Utility.Translator.Translate("Completada con éxito");
                        break;
                    case "COMS":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/CompletedWithNoSuccess.png";
                        cRMActividad.TooltipEstado = Utility.Translator.Translate("Completada sin éxito");
                        break;
                }

                // Priority sets only ImagenPrioridad. Example: 30 selects the medium image, while
                // a value such as 45 changes nothing.
                switch (cRMActividad.Prioridad)
                {
                    case "00":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/High.png";
                        break;
                    case "30":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/Medium.png";
                        break;
                    case "60":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/Low.png";
                        break;
                }
            }
        }

        public void ActualizarActividades()
        {
            try
            {
                // Set before the asynchronous call. readActividadesCallback clears it on every
                // path.
                IsBusy = true;
                // Only IdOportunidad is sent. None of the filter selections or SearchText are
                // passed to this request.
                BrickControlService.Begin("ReadCRMActividadByOportunidad",
                    readActividadesCallback, null, objCrmOportunidades.IdOportunidad);
            }
            catch (Exception e)
            {
                // Catches failures raised while starting the call, including a null
                // objCrmOportunidades, and reports the exception object itself.
                IsBusy = false;
                InformException = e;
            }
        }

        /// <summary>
        /// Callback leer actividades
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="clientEventArgs">Parametros</param>
        private void readActividadesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Marshalled to the UI thread because it updates IsBusy, the grid and the error
            // properties.
            UiThread.BeginInvoke(() =>
            {
                // Cleared before any branch runs, so a failed result, a transport exception or a
                // thrown error all leave IsBusy false.
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The service result carries its own success flag. When it is false, the
                        // collected error messages are shown and the grid keeps its current rows.
                        var result = clientEventArgs.LoadResult<BusinessReadResult<CRMActividad>>();
                        if (result.IsSuccess)
                        {
                            // Only the grid source changes here; objCrmOportunidades keeps its own
                            // Actividades as they were before the refresh.
                            GrdMgr.SetSource(typeof(CRMActividad), result.Objects);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        // The transport exception is rethrown so the shared catch hands it to
                        // InformException. Errors from result handling travel the same path.
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }
        #endregion
    }
}
