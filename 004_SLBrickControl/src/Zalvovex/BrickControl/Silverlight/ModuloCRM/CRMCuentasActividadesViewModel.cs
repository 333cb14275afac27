/*
 * View model for an account's activities tab. It sets up a GridManager with image, hyperlink and
 * text columns and fills it from the activities already held by a given account. When refreshed,
 * it reloads them through an asynchronous service read keyed by that account's code. It also
 * exposes translated lists of listing type, activity type, state and priority for filter controls.
 * GrdMgr must be assigned before initGridActividades, the load methods, SelectedObject or
 * ActualizarActividades are used, since each one dereferences it. LoadGridActividades replaces
 * objCrmCuenta, and ActualizarActividades reads objCrmCuenta's Codigo.
 */
using System;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMCuentasActividadesViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Each constant names a CRMActividad property that a grid column binds to. The two TOOLTIP
        /// constants name the properties holding tooltip text for the type and state image columns.
        /// COLUMN3 and COLUMN4 also double as header text passed through the translator.
        /// </summary>
        private const string COLUMN1 = "ImagenPrioridad";
        private const string COLUMN2 = "ImagenTipoActividad";
        private const string COLUMN2TOOLTIP = "TooltipTipoActividad";
        public const string COLUMN3 = "Asunto";
        private const string COLUMN4 = "Vencimiento";
        private const string COLUMN5 = "ImagenEstado";
        private const string COLUMN5TOOLTIP = "TooltipEstado";
        private const string COLUMN6 = "Asignada";
        private const string COLUMN7 = "TipoActividadCompleto";
        #endregion Constants

        #region Attributes

        /// <summary>
        /// No logic in the accessor; it stays null until a caller assigns GrdMgr.
        /// </summary>
        private GridManager gridManager;
        private ObservableCollection<KeyValuePair<object, object>> tipoListado;
        private ObservableCollection<KeyValuePair<object, object>> tiposActividades;
        private ObservableCollection<KeyValuePair<object, object>> tiposEstados;
        private ObservableCollection<KeyValuePair<object, object>> tiposPrioridades;

        #endregion Attributes

        #region Properties
        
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
        /// Delegates to the grid, so it throws if GrdMgr was never assigned.
        /// </summary>
        public BusinessObject SelectedObject
        {
            get
            {
                return this.GrdMgr.GetSelectedObject();
            }
        }
        /// <summary>
        /// In every filter list the key is the raw code or text and the value is its translated
        /// display label. The setters notify so that swapping the whole collection rebinds the UI.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TipoListado
        {
            get
            {
                return tipoListado;
            }
            set
            {
                tipoListado = value;
                OnPropertyChanged("TipoListado");
            }
        }
        public ObservableCollection<KeyValuePair<object, object>> TiposActividades
        {
            get
            {
                return tiposActividades;
            }
            set
            {
                tiposActividades = value;
                OnPropertyChanged("TiposActividades");
            }
        }
        public ObservableCollection<KeyValuePair<object, object>> TiposEstados
        {
            get
            {
                return tiposEstados;
            }
            set
            {
                tiposEstados = value;
                OnPropertyChanged("TiposEstados");
            }
        }
        public ObservableCollection<KeyValuePair<object, object>> TiposPrioridades
        {
            get
            {
                return tiposPrioridades;
            }
            set
            {
                tiposPrioridades = value;
                OnPropertyChanged("TiposPrioridades");
            }
        }

        private System.Uri imageUri;

        public System.Uri ImageUri
        {
            get { return imageUri; }
            set { imageUri = value; OnPropertyChanged("ImageUri"); }
        }

        private string header;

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

        /// <summary>
        /// Starts as an empty account, so ActualizarActividades passes its null check even before
        /// any load. LoadGridActividades can later set it to null.
        /// </summary>
        public Zalvovex.Renrerix.Core.CRM.CrmCuentas objCrmCuenta = new Zalvovex.Renrerix.Core.CRM.CrmCuentas();
        #endregion Properties

        #region InitControls

        public CRMCuentasActividadesViewModel()
        {
            // Listing-type keys are the untranslated texts; only the values are translated.
            tipoListado = new ObservableCollection<KeyValuePair<object, object>>();
            tipoListado.Add(new KeyValuePair<object, object>("Activas vigentes", Utility.Translator.Translate("Activas vigentes")));
            tipoListado.Add(new KeyValuePair<object, object>("Activas a futuro", Utility.Translator.Translate("Activas a futuro")));
            tipoListado.Add(new KeyValuePair<object, object>("Histórico", Utility.Translator.Translate("Histórico")));

            // Apart from "Todas", the keys are the same TipoActividad codes that getImageSource
            // switches on.
            tiposActividades = new ObservableCollection<KeyValuePair<object, object>>();
            tiposActividades.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            tiposActividades.Add(new KeyValuePair<object, object>("TAR", Utility.Translator.Translate("Tarea")));
            tiposActividades.Add(new KeyValuePair<object, object>("LLA", Utility.Translator.Translate("Llamado")));
            tiposActividades.Add(new KeyValuePair<object, object>("EVE", Utility.Translator.Translate("Evento")));

            // State keys match the Estado codes handled in getImageSource, plus "Todas".
            tiposEstados = new ObservableCollection<KeyValuePair<object, object>>();
            tiposEstados.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            tiposEstados.Add(new KeyValuePair<object, object>("NOIN", Utility.Translator.Translate("No Iniciada")));
            tiposEstados.Add(new KeyValuePair<object, object>("PROC", Utility.Translator.Translate("En proceso")));
            tiposEstados.Add(new KeyValuePair<object, object>("COMP", Utility.Translator.Translate("Completada con éxito")));
            tiposEstados.Add(new KeyValuePair<object, object>("COMS", Utility.Translator.Translate("Completada sin éxito")));

            // Priority keys are strings, not numbers, and must match the "00"/"30"/"60" cases of
            // the Prioridad switch in getImageSource.
            tiposPrioridades = new ObservableCollection<KeyValuePair<object, object>>();
            tiposPrioridades.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            tiposPrioridades.Add(new KeyValuePair<object, object>("00", Utility.Translator.Translate("Prioridad Alta")));
            tiposPrioridades.Add(new KeyValuePair<object, object>("30", Utility.Translator.Translate("Prioridad Media")));
            tiposPrioridades.Add(new KeyValuePair<object, object>("60", Utility.Translator.Translate("Prioridad Baja")));
            
            Header = Utility.Translator.Translate("Actividades");
            // Relative component-resource path to the tab icon inside the application's assembly.
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// Clears existing columns first, so calling this again rebuilds the layout instead of
        /// appending duplicates. Columns appear in the order they are added, and Start runs only
        /// after all of them are defined.
        /// </summary>
        public void initGridActividades()
        {
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = true;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = false;
            this.GrdMgr.UseAddRowFeature = false;

            this.GrdMgr.addImageColumn(COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate("Prioridad"), 100, 16, 16);
            // Passes COLUMN2TOOLTIP so the type icon shows the text that getImageSource stores in
            // TooltipTipoActividad.
            this.GrdMgr.addImageColumn(COLUMN2, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), 75, COLUMN2TOOLTIP);
            this.GrdMgr.addHyperLinkColumn(COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN3), "Entidad", false, true, 250, 250, true);
            this.GrdMgr.addColumn(COLUMN4, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN4), false, true, 120, 120);
            // Shares the header "Tipo" with the type image column, showing the full type text next
            // to the icon.
            this.GrdMgr.addColumn(COLUMN7, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, true, 350, 200);  
            // Like the type column, the state icon takes its tooltip from the property named by
            // COLUMN5TOOLTIP.
            this.GrdMgr.addImageColumn(COLUMN5, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), 75, 16, 16, COLUMN5TOOLTIP);   
            this.GrdMgr.addColumn(COLUMN6, string.Empty, string.Empty, Utility.Translator.Translate("Asignada a"), false, true, 250, 250);  
            this.GrdMgr.Start();

        }
        #endregion InitControls

        #region Methods
        /// <summary>
        /// Load Objects on Gridmanager
        /// </summary>
        public void LoadGridActividades(CrmCuentas cuenta)
        {
            try
            {

                // The account is stored before the null check, so passing null leaves objCrmCuenta
                // null and makes later ActualizarActividades calls return without doing anything.
                objCrmCuenta = cuenta;
                if (objCrmCuenta != null && objCrmCuenta.Actividades != null)
                {

                    this.GrdMgr.SetSource(typeof(CRMActividad), objCrmCuenta.Actividades);
                }
               else
                {
                    // An empty container replaces any previous rows, so a missing account or
                    // activity list shows an empty grid rather than stale data.
                    this.GrdMgr.SetSource(typeof(CRMActividad), new BusinessContainer<CRMActividad>());
                }

                this.GrdMgr.Refresh();
            }
            catch (Exception)
            {
                // Any exception from SetSource or Refresh is swallowed. It is surfaced only as
                // this translated message, with the busy flag cleared.
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar actividades");
            }
        }
        /// <summary>
        /// Reset GrdMgr with objects from data source
        /// </summary>
        public void ResetGridActividades(CrmCuentas cuenta)
        {
            // A plain alias: resetting just reloads from the given account's in-memory activities.
            this.LoadGridActividades(cuenta);
        }
        /// <summary>
        /// Check if Grid has data error
        /// </summary>
        /// <returns>
        /// <code>True</code>
        /// if data has error,
        /// <code>false</code>
        /// otherwise
        /// </returns>
        public bool HasDataError()
        {
            // Reports the grid's own validation state; this view model keeps no error tracking of
            // its own.
            return this.GrdMgr.HasDataError;
        }
        /// <summary>
        /// Check if Grid has data changed
        /// </summary>
        /// <returns>
        /// <code>True</code>
        /// if data has changed,
        /// <code>false</code>
        /// otherwise
        /// </returns>
        public bool HasDataChanged()
        {
            return this.GrdMgr.HasDataChanged;
        }
        /// <summary>
        /// OnDispose override to release this object resources
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Fills the display-only properties the image columns bind to. For example, TipoActividad
        /// "LLA" yields Call.png with tooltip "Llamado", and Prioridad "30" yields Medium.png. The
        /// switches have no default case, so unknown or null codes leave the corresponding
        /// properties unchanged. Priority gets an icon but no tooltip. A null activity is ignored.
        /// </summary>
        public void getImageSource(CRMActividad cRMActividad)
        {
            if (cRMActividad != null)
            {
                switch (cRMActividad.TipoActividad)
                {
                    case "TAR":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Task.png";
                        cRMActividad.TooltipTipoActividad = Utility.Translator.Translate("Tarea");
                        break;
                    case "LLA":
                        cRMActividad.ImagenTipoActividad ="/SolnoRen;component/Imagenes/CRM/Actividades/Call.png";
                        cRMActividad.TooltipTipoActividad = Utility.Translator.Translate("Llamado");
                        break;
                    case "EVE":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Event.png";
                        cRMActividad.TooltipTipoActividad = Utility.Translator.Translate("Evento");
                        break;
                }

                switch (cRMActividad.Estado)
                {
                    case "PROC":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/InProcess.png";
                        cRMActividad.TooltipEstado = Utility.Translator.Translate("En proceso");
                        break;
                    case "NOIN":
                        cRMActividad.ImagenEstado ="/SolnoRen;component/Imagenes/CRM/Actividades/NoStart.png";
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

                switch (cRMActividad.Prioridad)
                {
                    case "00":
                        cRMActividad.ImagenPrioridad ="/SolnoRen;component/Imagenes/CRM/Actividades/High.png";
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

        /// <summary>
        /// Sets IsBusy before starting the read; readActividadesCallback clears it. The request
        /// sends only the account's Codigo.
        /// </summary>
        public void ActualizarActividades()
        {
            if (objCrmCuenta == null)
            {
                return;
            }
            this.IsBusy = true;
            BrickControlService.Begin("ReadCRMActividadByCuenta", readActividadesCallback, null, objCrmCuenta.Codigo);
        }
        /// <summary>
        /// The service callback may arrive off the UI thread, so all grid and bindable-property
        /// work is marshalled through UiThread.BeginInvoke. IsBusy is cleared first, whatever the
        /// outcome. On success the grid source is replaced with the service objects, while
        /// objCrmCuenta.Actividades itself is not updated.
        /// </summary>
        private void readActividadesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<CRMActividad> crmCuentaLst = clientEventArgs.LoadResult<BusinessReadResult<CRMActividad>>();
                        if (crmCuentaLst.IsSuccess)
                        {
                            this.GrdMgr.SetSource(typeof(CRMActividad), crmCuentaLst.Objects);
                            this.GrdMgr.Refresh();
                        }
                        else
                        {
                            // A result that reports failure leaves the grid untouched and shows
                            // the joined error messages instead.
                            this.MsgException = crmCuentaLst.getMessageErrors();
                        }
                    }
                    else
                    {
                        // A transport-level exception is rethrown into the catch below, which
                        // shows its message in a message box rather than through MsgException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex) { new Presentation.Controls.UcZalvovexMessageBox().showChildWindow(ex.Message); }
            });
        }
        #endregion Methods
    }
}
