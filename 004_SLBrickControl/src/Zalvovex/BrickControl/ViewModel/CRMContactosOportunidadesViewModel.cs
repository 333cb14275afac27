/*
 * Supplies a contact's opportunities grid: it defines the grid's columns, binds the contact's
 * opportunity list to it and sets a situation image for each row. The view assigns GrdMgr before
 * calling initGridOportunidades, then LoadGridOportunidades supplies the data; every grid-related
 * member reads through that manager. CargarOportunidad and CargarCuenta start asynchronous service
 * reads of the selected row's opportunity or account. Their callbacks move back to the UI thread
 * and raise ehCargarOportunidad or ehCargarCuenta with the loaded entity as sender, or set
 * MsgException on failure. Header and ImageUri raise change notifications for binding.
 */
namespace Zalvovex.BrickControl.ViewModel
{
    using System;
    using System.ServiceModel;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.CRM;
    using Zalvovex.WCFClientCommons;
    using Utility;
    using WCFBrickControlServices;

    /// <summary>
    /// Class CRMContactosOportunidadesViewModel.
    /// </summary>
    public class CRMContactosOportunidadesViewModel : ViewModelBase
    {
        /// <summary>
        /// The COL_NOMBRES
        /// </summary>
        public const string COL_NOMBRES = "Nombre_CodigoNombre";
        
        /// <summary>
        /// The COL_CLIENTE
        /// </summary>
        public const string COL_CLIENTE = "Cliente_DescCuenta";

        /// <summary>
        /// The COL_ESTADO
        /// </summary>
        private const string COL_ESTADO = "Estado_NombreCompuesto";

        /// <summary>
        /// The COL_CLASE
        /// </summary>
        private const string COL_CLASE = "ImagenSituacion";

        /// <summary>
        /// The COL_PROB
        /// </summary>
        private const string COL_PROB = "Probabilidad";

        /// <summary>
        /// The COL_ASIG
        /// </summary>
        private const string COL_ASIG = "Asignada";

        /// <summary>
        /// The COL_IMPORTE
        /// </summary>
        private const string COL_IMPORTE = "ImporteOferta";

        /// <summary>
        /// The COL_MONEDA
        /// </summary>
        private const string COL_MONEDA = "IdMonedaOferta";

        /// <summary>
        /// The COL_FECHACIERRE
        /// </summary>
        private const string COL_FECHACIERRE = "FechaEstimadaCierre";

        /// <summary>
        /// The eh cargar oportunidad
        /// </summary>
        public EventHandler ehCargarOportunidad;
        
        /// <summary>
        /// The eh cargar cuenta
        /// </summary>
        public EventHandler ehCargarCuenta;
        
        /// <summary>
        /// The grid manager
        /// </summary>
        private GridManager gridManager;

        /// <summary>
        /// The image URI
        /// </summary>
        private System.Uri imageUri;

        /// <summary>
        /// The header
        /// </summary>
        private string header;

        /// <summary>
        /// The object CRM contacto
        /// </summary>
        public CrmContacto objCrmContacto;

        /// <summary>
        /// Gets or sets the grd MGR.
        /// </summary>
        /// <value>The grd MGR.</value>
        public GridManager GrdMgr
        {
            // Assigned by the view after construction. SelectedObject, the grid setup and both
            // data checks all depend on it being set.
            get { return gridManager; }
            set { gridManager = value; }
        }

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        /// <value>The selected object.</value>
        public BusinessObject SelectedObject
        {
            get
            {
                // Reads the grid's current selection on every access, so the value follows the
                // user's row choice.
                return GrdMgr.GetSelectedObject();
            }
        }

        /// <summary>
        /// Gets or sets the image URI.
        /// </summary>
        /// <value>The image URI.</value>
        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                // Raises the change notification so bound elements pick up the new image.
                OnPropertyChanged("ImageUri");
            }
        }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CRMContactosOportunidadesViewModel"/> class.
        /// </summary>
        public CRMContactosOportunidadesViewModel()
            : base()
        {
            // Starts with an empty contact so that objCrmContacto is not null before the first
            // load.
            this.objCrmContacto = new CrmContacto();
            // The header is translated once, when the view model is created.
            this.Header = Translator.Translate("Oportunidades");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);            
        }

        /// <summary>
        /// Inits the grid oportunidades.
        /// </summary>
        public void initGridOportunidades()
        {
            // Clearing first means that calling the setup again rebuilds the columns instead of
            // adding duplicates.
            GrdMgr.ClearColumns();

            // Autosave, filtering, sorting and grouping are on. Summaries, deleting and the
            // add-row are off, so rows cannot be added or removed through the grid.
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;


            // The name and client columns are hyperlinks. Their keys are the public constants the
            // view compares against to open the opportunity or account screen.
            GrdMgr.addHyperLinkColumn(COL_NOMBRES, string.Empty, string.Empty, Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);            
            GrdMgr.addHyperLinkColumn(COL_CLIENTE, string.Empty, string.Empty, Translator.Translate("Cliente"), "Entidad", false, true, 50, 150, true);
            GrdMgr.addDecimalColumn(COL_IMPORTE, string.Empty, string.Empty, Translator.Translate("Importe"), false, true, false, 10, 2, 150);
            GrdMgr.addColumn(COL_MONEDA, string.Empty, string.Empty, Translator.Translate("Moneda"), false, true, 50, 150);           
            GrdMgr.addColumn(COL_ESTADO, string.Empty, string.Empty, Translator.Translate("Estado"), false, true, 50, 150);
            // The image column shows the path that getImageSource stores in ImagenSituacion.
            GrdMgr.addImageColumn(COL_CLASE, string.Empty, string.Empty, Translator.Translate("Situación"), 100, 16, 16);
            // Probability is drawn as a horizontal bullet graph. This header and the Asignada
            // header are translated from the column key itself.
            GrdMgr.addHorizontalBulletGraph(COL_PROB, string.Empty, string.Empty, Translator.Translate(COL_PROB), 100);
            GrdMgr.addDateColumn(COL_FECHACIERRE, string.Empty, string.Empty, Translator.Translate("Fecha cierre"), false, true, 100);
            GrdMgr.addColumn(COL_ASIG, string.Empty, string.Empty, Translator.Translate(COL_ASIG), false, true, 50, 150);
            // Start runs only after every column has been added.
            GrdMgr.Start();
        }

        /// <summary>
        /// Loads the grid oportunidades.
        /// </summary>
        /// <param name="contacto">The contacto.</param>
        public void LoadGridOportunidades(CrmContacto contacto)
        {
            try
            {
                // The contact is stored even when null, replacing the previous one.
                objCrmContacto = contacto;
                
                // With no contact or no opportunity list, an empty container is bound. The grid is
                // then cleared instead of keeping the previous contact's rows.
                if (objCrmContacto != null
                    && objCrmContacto.Oportunidades != null)
                {
                    this.GrdMgr.SetSource(typeof(CrmOportunidades), objCrmContacto.Oportunidades);
                }
                else
                {
                    this.GrdMgr.SetSource(typeof(CrmOportunidades), new BusinessContainer<CrmOportunidades>());
                }

                // The grid is refreshed after either binding so that the new source is shown.
                this.GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                // Load errors are reported through InformException, and the busy state is cleared.
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Loads the grid oportunidades.
        /// </summary>
        public void ResetGridOportunidades(CrmContacto objCrmContacto)
        {
            // A reset is a full reload of the given contact's opportunities.
            LoadGridOportunidades(objCrmContacto);
        }

        /// <summary>
        /// Determines whether [has data error].
        /// </summary>
        /// <returns>has data error</returns>
        public bool HasDataError()
        {
            // Both checks report the GridManager's own state for the bound rows.
            return GrdMgr.HasDataError;
        }

        /// <summary>
        /// Determines whether [has data changed].
        /// </summary>
        /// <returns>has data change</returns>
        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Gets the image source.
        /// </summary>
        /// <param name="crmOportunidades">The CRM oportunidades.</param>
        public void getImageSource(CrmOportunidades crmOportunidades)
        {
            // Maps Clasificacion to an image path; for example, "Warm" sets ImagenSituacion to the
            // Warm.png path. The match is exact and case-sensitive. A null or any other value
            // falls to default and leaves ImagenSituacion as it was.
            if (crmOportunidades != null)
            {
                string clasificacion = crmOportunidades.Clasificacion;

                switch (clasificacion)
                {
                    case "Cold":
                        crmOportunidades.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Cold.png";
                        break;
                    case "Warm":
                        crmOportunidades.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Warm.png";
                        break;
                    case "Hot":
                        crmOportunidades.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Hot.png";
                        break;
                    default:
                        return;
                }
            }
        }
        
        /// <summary>
        /// Cargars the oportunidad.
        /// </summary>
        public void CargarOportunidad()
        {
            try
            {
                // The read starts only when a row is selected. It passes the opportunity's id and
                // version to ReadCrmOportunidades, and readCrmOportunidadCallback receives the
                // result.
                if ((CrmOportunidades)GrdMgr.GetSelectedObject() != null)
                {
                    BrickControlService.Begin("ReadCrmOportunidades", readCrmOportunidadCallback, null,
                                              ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidad, ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidadVersion);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                // A failure while starting the call shows the generic load message.
                MsgException = Translator.Translate("Error al cargar Oportunidad");
            }
        }

        /// <summary>
        /// Reads the CRM oportunidad callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="clientEventArgs">The <see cref="Zalvovex.WCFClientCommons.ServiceClient{IBrickControlServices}.ClientEventArgs"/> instance containing the event data.</param>
        private void readCrmOportunidadCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Handling is marshalled through UiThread so that the view's event handlers, which
            // touch controls, run on the UI thread.
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            if (ehCargarOportunidad != null)
                            {
                                // The loaded opportunity is passed as sender, which is how the
                                // view's handler receives it.
                                ehCargarOportunidad(clientEventArgs.LoadResult<CrmOportunidades>(), new EventArgs());
                            }
                        }
                        else
                        {
                            // A returned exception is rethrown so the catch below shows the
                            // message. Any exception in this block, including one from an event
                            // handler, ends the same way.
                            throw clientEventArgs.ReturnValue as FaultException;
                        }
                    }
                    catch
                    {
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar Oportunidad");
                    }
                });
        }


        /// <summary>
        /// Cargars the cuenta.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                // Marks the model busy until the callback or the catch clears it. With no selected
                // row, the id lookup throws and the catch reports the read error.
                IsBusy = true;
                // ReadCrmCuentasConImagenPorDefecto is called with the client account id of the
                // selected opportunity.
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, ((CrmOportunidades)GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al leer Cuenta");
            }
        }

        /// <summary>
        /// Reads the CRM cuenta callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="clientEventArgs">The <see cref="Zalvovex.WCFClientCommons.ServiceClient{IBrickControlServices}.ClientEventArgs"/> instance containing the event data.</param>
        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        // Busy is cleared before the result is checked, so it ends false on
                        // success and on failure.
                        IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                            if (ehCargarCuenta != null)
                            {
                                // Raised with the account as sender and the service event args as
                                // e.
                                ehCargarCuenta(cuenta, clientEventArgs);
                            }
                        }
                        else
                        {
                            // A returned exception is rethrown into the catch, which shows the
                            // read-error message.
                            throw clientEventArgs.ReturnValue as FaultException;
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al leer Cuenta");
                    }
                }
            );
        }

    }
}
