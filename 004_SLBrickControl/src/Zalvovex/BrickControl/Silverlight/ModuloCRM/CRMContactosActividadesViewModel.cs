/*
 * Backs a contact's CRM activities screen: it fills translated filter lists, sets up a grid
 * through a GridManager and shows the contact's activities in it. GrdMgr must be assigned before
 * any grid method or SelectedObject is used. The usual order is to call initGridActividades once
 * to build the columns and then LoadGridActividades, or ActualizarActividades, to fill the rows.
 * CargarCuenta and CargarOportunidad read the account or opportunity linked to the selected row
 * from the service. Their callbacks switch to the UI thread and pass the loaded entity to the view
 * through the ehCargar delegates, which are used as the event sender.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
    public class CRMContactosActividadesViewModel : ViewModelBase {
        /// <summary>
        /// Public delegate fields, not events. Each callback checks for null before invoking, so
        /// with no handler the service result is simply dropped. ehCargarActividad is not raised by
        /// any code shown here.
        /// </summary>
        public EventHandler ehCargarActividad;
        public EventHandler ehCargarCuenta;
        public EventHandler ehCargarOportunidad;
        /// <summary>
        /// Column keys passed to the grid. The grid binds each column to the CRMActividad property
        /// of the same name. The "a/b" pairs join an image column to the property holding its
        /// tooltip.
        /// </summary>
        private const string COLUMN1 = "ImagenPrioridad";
        private const string COLUMN2a = "ImagenTipoActividad";
        private const string COLUMN2b = "TooltipTipoActividad";
        public const string COLUMN3 = "Asunto";
        private const string COLUMN4 = "Vencimiento";
        private const string COLUMN5a = "ImagenEstado";
        private const string COLUMN5b = "TooltipEstado";
        public const string COLUMN6 = "AsuntoRelacion";
        private const string COLUMN7 = "Asignada";
        private const string COLUMN8 = "TipoActividadCompleto";
        private GridManager gridManager;
        private ObservableCollection<KeyValuePair<object, object>> tipoListado;
        private ObservableCollection<KeyValuePair<object, object>> tiposActividades;
        private ObservableCollection<KeyValuePair<object, object>> tiposEstados;
        private ObservableCollection<KeyValuePair<object, object>> tiposPrioridades;
        private Uri imageUri;
        private string header;
        /// <summary>
        /// Holds the contact whose activities are shown. ActualizarActividades reads its Codigo,
        /// and LoadGridActividades replaces it, even with null.
        /// </summary>
        public CrmContacto objCrmContacto;
        public GridManager GrdMgr {
            get {
                return gridManager;
            }
            set {
                gridManager = value;
            }
        }
        /// <summary>
        /// Goes straight to the grid manager, so reading it before GrdMgr is set throws
        /// NullReferenceException.
        /// </summary>
        public BusinessObject SelectedObject {
            get {
                return GrdMgr.GetSelectedObject();
            }
        }
        /// <summary>
        /// Filter lists bound by the view. In each pair the key is the code value and the value is
        /// the translated text shown to the user.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TipoListado {
            get {
                return tipoListado;
            }
            set {
                tipoListado = value;
                OnPropertyChanged("TipoListado");
            }
        }
        public ObservableCollection<KeyValuePair<object, object>> TiposActividades {
            get {
                return tiposActividades;
            }
            set {
                tiposActividades = value;
                OnPropertyChanged("TiposActividades");
            }
        }
        public ObservableCollection<KeyValuePair<object, object>> TiposEstados {
            get {
                return tiposEstados;
            }
            set {
                tiposEstados = value;
                OnPropertyChanged("TiposEstados");
            }
        }
        public ObservableCollection<KeyValuePair<object, object>> TiposPrioridades {
            get {
                return tiposPrioridades;
            }
            set {
                tiposPrioridades = value;
                OnPropertyChanged("TiposPrioridades");
            }
        }
        public Uri ImageUri {
            get {
                return imageUri;
            }
            set {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }
        public string Header {
            get {
                return header;
            }
            set {
                header = value;
                // Calls the base notifier directly, with the same effect as the other setters,
                // which call the inherited OnPropertyChanged.
                base.OnPropertyChanged("Header");
            }
        }
        /// <summary>
        /// Fills every filter list in the constructor, so the view has options as soon as it binds.
        /// Labels are translated once, at this point, and do not follow a later change of language.
        /// Apart from "Todas", the codes match the ones getImageSource handles: TAR/LLA/EVE,
        /// NOIN/PROC/COMP/COMS and 00/30/60.
        /// </summary>
        public CRMContactosActividadesViewModel() {
            // Starts with an empty contact rather than null, so ActualizarActividades has an
            // object to read before any load.
            this.objCrmContacto = new CrmContacto();
            this.tipoListado = new ObservableCollection<KeyValuePair<object, object>>();
            // Listing types use the Spanish text itself as the key. Any code that compares against
            // these keys must use the untranslated string.
            this.tipoListado.Add(new KeyValuePair<object, object>("Activas vigentes", Utility.Translator.Translate("Activas vigentes")));
            this.tipoListado.Add(new KeyValuePair<object, object>("Activas a futuro", Utility.Translator.Translate("Activas a futuro")));
            this.tipoListado.Add(new KeyValuePair<object, object>("Histórico", Utility.Translator.Translate("Histórico")));
            this.tiposActividades = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposActividades.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            this.tiposActividades.Add(new KeyValuePair<object, object>("TAR", Utility.Translator.Translate("Tarea")));
            this.tiposActividades.Add(new KeyValuePair<object, object>("LLA", Utility.Translator.Translate("Llamado")));
            this.tiposActividades.Add(new KeyValuePair<object, object>("EVE", Utility.Translator.Translate("Evento")));
            this.tiposEstados = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposEstados.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("NOIN", Utility.Translator.Translate("No Iniciada")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("PROC", Utility.Translator.Translate("En proceso")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("COMP", Utility.Translator.Translate("Completada con éxito")));
            this.tiposEstados.Add(new KeyValuePair<object, object>("COMS", Utility.Translator.Translate("Completada sin éxito")));
            this.tiposPrioridades = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("Todas", Utility.Translator.Translate("Todas")));
            // Priority codes are strings ordered by value, with "00" highest. getImageSource maps
            // the same three strings to the high, medium and low icons.
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("00", Utility.Translator.Translate("Prioridad Alta")));
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("30", Utility.Translator.Translate("Prioridad Media")));
            this.tiposPrioridades.Add(new KeyValuePair<object, object>("60", Utility.Translator.Translate("Prioridad Baja")));
            // Assigned through the properties, not the fields, so a binding that already exists is
            // notified.
            this.Header = Utility.Translator.Translate("Actividades");
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }
        /// <summary>
        /// Rebuilds the grid layout from scratch. The order of the add calls sets the column order:
        /// priority, type icon, subject, due date, full type, status, related-to and assigned-to.
        /// </summary>
        public void initGridActividades() {
            // Clears the columns first so a second call does not add duplicate columns.
            GrdMgr.ClearColumns();
            // With Autosave on and add-row and delete off, users can only edit existing activity
            // rows.
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.addImageColumn(CRMContactosActividadesViewModel.COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate("Prioridad"), 100, 16, 16);
            GrdMgr.addImageColumn(CRMContactosActividadesViewModel.COLUMN2a, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), 75, CRMContactosActividadesViewModel.COLUMN2b);
            // Subject and "related to" are hyperlink columns linked to "Entidad", so the view can
            // open the linked record from the cell.
            GrdMgr.addHyperLinkColumn(CRMContactosActividadesViewModel.COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate(CRMContactosActividadesViewModel.COLUMN3), "Entidad", false, true, 250, 250, true);
            GrdMgr.addColumn(CRMContactosActividadesViewModel.COLUMN4, string.Empty, string.Empty, Utility.Translator.Translate(CRMContactosActividadesViewModel.COLUMN4), false, true, 120, 120);
            GrdMgr.addColumn(CRMContactosActividadesViewModel.COLUMN8, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, true, 350, 200);
            GrdMgr.addImageColumn(CRMContactosActividadesViewModel.COLUMN5a, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), 75, 16, 16, CRMContactosActividadesViewModel.COLUMN5b);
            GrdMgr.addHyperLinkColumn(CRMContactosActividadesViewModel.COLUMN6, string.Empty, string.Empty, Utility.Translator.Translate("Relacionada con"), "Entidad", false, true, 250, 250, true);
            GrdMgr.addColumn(CRMContactosActividadesViewModel.COLUMN7, string.Empty, string.Empty, Utility.Translator.Translate("Asignada a"), false, true, 250, 250);
            // Start is called only after every column has been added, so the grid begins with the
            // full layout.
            GrdMgr.Start();
        }
        /// <summary>
        /// Shows the given contact's activities in the grid. When the contact or its Actividades is
        /// null, an empty BusinessContainer is bound instead, which clears the rows still showing
        /// from an earlier contact. Any failure is reported through InformException and turns off
        /// the busy flag.
        /// </summary>
        public void LoadGridActividades(CrmContacto contacto) {
            try {
                // Stored before the null check, so a null contact also becomes the current
                // contact, and a later ActualizarActividades then fails in its catch.
                this.objCrmContacto = contacto;
                if (this.objCrmContacto != null && this.objCrmContacto.Actividades != null) {
                    GrdMgr.SetSource(typeof(CRMActividad), (System.Collections.IEnumerable)this.objCrmContacto.Actividades);
                }
                else {
                    GrdMgr.SetSource(typeof(CRMActividad), (System.Collections.IEnumerable)new BusinessContainer<CRMActividad>());
                }
                // Refresh runs on both branches so the grid redraws with the new source.
                GrdMgr.Refresh();
            }
            catch(Exception e) {
                IsBusy = false;
                InformException = e;
            }
        }
        /// <summary>
        /// Only delegates to LoadGridActividades; the grid's column layout is left as it is.
        /// </summary>
        public void ResetGridActividades(CrmContacto objCrmContacto) {
            LoadGridActividades(objCrmContacto);
        }
        /// <summary>
        /// Passes through the grid's own flags, which the view can check before leaving the screen
        /// or saving.
        /// </summary>
        public Boolean HasDataError() {
            return GrdMgr.HasDataError;
        }
        public Boolean HasDataChanged() {
            return GrdMgr.HasDataChanged;
        }
        protected override void OnDispose() {
            base.OnDispose();
        }
        /// <summary>
        /// Sets the icon path and tooltip for an activity's type and status, and the icon for its
        /// priority, working the activity object in place. A code that matches no case leaves that
        /// property as it was, so an unknown status keeps any image set before. A null activity is
        /// ignored. Priority gets no tooltip, unlike type and status.
        /// </summary>
        public void getImageSource(CRMActividad cRMActividad) {
            if(cRMActividad != null) {
                switch(cRMActividad.TipoActividad) {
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
                switch(cRMActividad.Estado) {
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
                switch(cRMActividad.Prioridad) {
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
        /// <summary>
        /// Asks the service for the account of the selected activity, by its IdCuenta. With no row
        /// selected nothing is sent. A selected object that is not a CRMActividad fails the cast
        /// and ends in the catch with the "Error al leer Cuenta" message.
        /// </summary>
        public void CargarCuenta() {
            try {
                if((CRMActividad)GrdMgr.GetSelectedObject()!=null) {
                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback,
                    null, ((CRMActividad)GrdMgr.GetSelectedObject()).IdCuenta);
                }
            }
            catch(Exception e) {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }
        /// <summary>
        /// Runs the result handling on the UI thread, because the handlers and the bound properties
        /// update the view.
        /// </summary>
        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(new Action(() => {
                try {
                    if(!(clientEventArgs.ReturnValue is Exception)) {
                        var cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        if(this.ehCargarCuenta != null) {
                            // The loaded account is passed as the sender and the service arguments
                            // as the EventArgs, so handlers must cast the sender to CrmCuentas.
                            this.ehCargarCuenta(cuenta, clientEventArgs);
                        }
                    } else {
                        // Any exception returned by the service ends in the catch below. If it is
                        // not a FaultException, the `as` gives null, and throwing null raises a
                        // NullReferenceException, which the same catch handles.
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch(Exception e) {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            }));
        }
        /// <summary>
        /// Same pattern as CargarCuenta, but it uses the selected activity's IdOportunidad and
        /// reads the active version of the opportunity.
        /// </summary>
        public void CargarOportunidad() {
            try {
                if((CRMActividad)GrdMgr.GetSelectedObject()!=null) {
                    BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", readCrmOportunidadCallback,
                    null, ((CRMActividad)GrdMgr.GetSelectedObject()).IdOportunidad);
                }
            }
            catch(Exception e) {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            }
        }
        private void readCrmOportunidadCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(new Action(() => {
                try {
                    if(!(clientEventArgs.ReturnValue is Exception)) {
                        if(this.ehCargarOportunidad != null) {
                            // Unlike the account callback, the handler receives a fresh EventArgs
                            // instead of the service arguments; the opportunity is the sender.
                            this.ehCargarOportunidad(clientEventArgs.LoadResult<CrmOportunidades>(), new EventArgs());
                        }
                    } else {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
                }
            }));
        }
        /// <summary>
        /// Reloads the current contact's activities from the service by its Codigo. IsBusy stays on
        /// until the callback runs. If objCrmContacto is null, the NullReferenceException is caught
        /// here and IsBusy is turned off again.
        /// </summary>
        public void ActualizarActividades() {
            try {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCRMActividadByContacto", readActividadesCallback,
                null, this.objCrmContacto.Codigo);
            }
            catch(Exception e) {
                IsBusy = false;
                InformException = e;
            }
        }
        private void readActividadesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(new Action(() => {
                // Turns off the busy flag before the try, so it is cleared on success, on a failed
                // read and on an exception alike.
                this.IsBusy = false;
                try {
                    if(!(clientEventArgs.ReturnValue is Exception)) {
                        var result = clientEventArgs.LoadResult<BusinessReadResult<CRMActividad>>();
                        // When the read fails, the grid keeps its current rows and only the
                        // service's error messages are shown.
                        if(result.IsSuccess) {
                            GrdMgr.SetSource(typeof(CRMActividad), (System.Collections.IEnumerable)result.Objects);
                            GrdMgr.Refresh();
                        } else {
                            this.MsgException = result.getMessageErrors();
                        }
                    } else {
                        // Here the returned exception is rethrown as it is, so the catch reports
                        // the real service error through InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch(Exception d) {
                    InformException = d;
                }
            }));
        }
    }
}
