/*
 * View model for an account's opportunities tab. It sets up grid columns and fills the grid from
 * the account's Oportunidades collection. For the selected row, it starts asynchronous service
 * reads of either the full opportunity or its client account. Loaded results are not shown here;
 * they are passed to whoever subscribed to ehCargarOportunidad or ehCargarCuenta, with the loaded
 * object as the sender. GrdMgr must be assigned before any grid method runs. Callbacks are
 * marshalled to the UI thread, and failures become a translated MsgException.
 */
using System;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMCuentasOportunidadesViewModel : ViewModelBase
    {
        #region Constants
        /// <summary>
        /// Each constant names a CrmOportunidades property bound by a grid column. COL_PROB and
        /// COL_ASIG double as header text passed through the translator.
        /// </summary>
        public const string COL_NOMBRES = "Nombre_CodigoNombre";
        public const string COL_CLIENTE = "Cliente_DescCuenta";
        private const string COL_ESTADO = "Estado_NombreCompuesto";
        private const string COL_CLASE = "ImagenSituacion";
        private const string COL_PROB = "Probabilidad";
        private const string COL_ASIG = "Asignada";
        private const string COL_IMPORTE = "ImporteOferta";
        private const string COL_MONEDA = "IdMonedaOferta";
        private const string COL_FECHACIERRE = "FechaEstimadaCierre";
        #endregion Constants

        #region Attributes

        private GridManager gridManager;
        /// <summary>
        /// Starts as an empty account and is replaced, possibly with null, by
        /// LoadGridOportunidades.
        /// </summary>
        public Zalvovex.Renrerix.Core.CRM.CrmCuentas objCrmCuentas = new Zalvovex.Renrerix.Core.CRM.CrmCuentas();
        /// <summary>
        /// Plain public delegate fields. The callbacks invoke them only when non-null, passing the
        /// loaded object as sender.
        /// </summary>
        public EventHandler ehCargarOportunidad;
        public EventHandler ehCargarCuenta;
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

        public BusinessObject SelectedObject
        {
            get
            {
                return this.GrdMgr.GetSelectedObject();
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
        #endregion Properties

        #region InitControls

        public CRMCuentasOportunidadesViewModel()
        {
            Header = Utility.Translator.Translate("Oportunidades");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// Clearing columns first lets this run more than once without duplicating columns. Start
        /// is called only after all columns are defined.
        /// </summary>
        public void initGridOportunidades()
        {
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = true;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = false;
            this.GrdMgr.UseAddRowFeature = false;


            this.GrdMgr.addHyperLinkColumn(COL_NOMBRES, string.Empty, string.Empty, Utility.Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
            this.GrdMgr.addHyperLinkColumn(COL_CLIENTE, string.Empty, string.Empty, Utility.Translator.Translate("Cliente"), "Entidad", false, true, 50, 150, true);
            this.GrdMgr.addDecimalColumn(COL_IMPORTE, string.Empty, string.Empty, Utility.Translator.Translate("Importe"), false, true, false, 10, 2, 150);
            this.GrdMgr.addColumn(COL_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda"), false, true, 50, 150);
            this.GrdMgr.addColumn(COL_ESTADO, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), false, true, 50, 150);
            // Shows the icon that getImageSource stores in ImagenSituacion.
            this.GrdMgr.addImageColumn(COL_CLASE, string.Empty, string.Empty, Utility.Translator.Translate("Situación"), 100, 16, 16);
            // Probability is drawn as a horizontal bullet graph instead of as a number.
            this.GrdMgr.addHorizontalBulletGraph(COL_PROB, string.Empty, string.Empty, Utility.Translator.Translate(COL_PROB), 100);
            this.GrdMgr.addDateColumn(COL_FECHACIERRE, string.Empty, string.Empty, Utility.Translator.Translate("Fecha cierre"), false, true, 100);
            this.GrdMgr.addColumn(COL_ASIG, string.Empty, string.Empty, Utility.Translator.Translate(COL_ASIG), false, true, 50, 150);
            this.GrdMgr.Start();
        }
        #endregion InitControls

        #region Methods
        /// <summary>
        /// Load Objects on Gridmanager
        /// </summary>
        public void LoadGridOportunidades(CrmCuentas cuenta)
        {
            try
            {
                // As in the activities view, the account is stored before the null check, so a
                // null account is kept as null.
                objCrmCuentas = cuenta;
                if (objCrmCuentas != null && objCrmCuentas.Oportunidades != null)
                {
                    this.GrdMgr.SetSource(typeof(CrmOportunidades), objCrmCuentas.Oportunidades);
                }
                else
                {
                    // An empty container clears previous rows when there is no account or no
                    // opportunity list.
                    this.GrdMgr.SetSource(typeof(CrmOportunidades), new BusinessContainer<CrmOportunidades>());
                }

                this.GrdMgr.Refresh();
            }
            catch (Exception)
            {
                // Errors from SetSource or Refresh are swallowed into this translated message.
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar oportunidades");
            }
        }
        /// <summary>
        /// Reset GrdMgr with objects from data source
        /// </summary>
        public void ResetGridOportunidades(CrmCuentas cuenta)
        {
            // Reset is just a reload from the given account's in-memory opportunities.
            this.LoadGridOportunidades(cuenta);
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
        /// Maps Clasificacion to a situation icon with an exact, case-sensitive match. For example,
        /// "Warm" becomes Warm.png. Any other value, including null, leaves ImagenSituacion
        /// unchanged. A null opportunity is ignored.
        /// </summary>
        public void getImageSource(CrmOportunidades crmOportunidades)
        {
            if (crmOportunidades != null)
            {
                switch (crmOportunidades.Clasificacion)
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
                }
            }
        }
        /// <summary>
        /// Does nothing when no row is selected. If the selected object is not a CrmOportunidades,
        /// the cast throws and the catch shows the error. The read is keyed by both IdOportunidad
        /// and IdOportunidadVersion.
        /// </summary>
        public void CargarOportunidad()
        {
            try
            {
                if (((CrmOportunidades)GrdMgr.GetSelectedObject()) != null)
                {
                    BrickControlService.Begin("ReadCrmOportunidades", readCrmOportunidadCallback, null,
                                           ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidad, ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidadVersion);
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            } 
        }
        /// <summary>
        /// When nobody has subscribed to ehCargarOportunidad, the result is not even deserialized.
        /// Any failure, including a returned exception that is not a FaultException (where the
        /// as-cast yields null and throwing null raises its own exception), ends in the catch with
        /// the same translated message.
        /// </summary>
        private void readCrmOportunidadCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (ehCargarOportunidad != null)
                        {
                            CrmOportunidades crmOportunidades = clientEventArgs.LoadResult<CrmOportunidades>();
                            ehCargarOportunidad(crmOportunidades, new EventArgs());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
                } 
            });
        }
        /// <summary>
        /// Unlike CargarOportunidad, this does not check the selection. With no selected row the
        /// property access throws, and the catch clears IsBusy and sets the error message.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null,
                                          ((CrmOportunidades)GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }

        }

        /// <summary>
        /// IsBusy is cleared before anything else, so it is reset on success and failure alike.
        /// Subscribers receive the account as sender and the raw client event args as arguments.
        /// </summary>
        private void readCrmCuentaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        if (ehCargarCuenta != null)
                            ehCargarCuenta(cuenta, clientEventArgs);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            });
        }
        #endregion Methods
    }
}
