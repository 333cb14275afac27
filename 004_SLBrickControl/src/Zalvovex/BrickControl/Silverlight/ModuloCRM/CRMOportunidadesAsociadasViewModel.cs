/*
 * Drives a tab listing the opportunities associated with the one held in objCrmOportunidades.
 * initGridOportunidades defines the columns, and LoadGridOportunidades swaps the current
 * opportunity, clears the error pair and binds its Asociadas collection, or an empty container
 * when there is none. IdOportunidadAsociada exposes the associated id as text for binding.
 * OportunidadAsociadaValida and the Notifica methods feed the ErrorAsociacion/ErrorTypeAsociacion
 * pair. The service methods load an opportunity or an account and pass the result, on the UI
 * thread, to ehCargarOportunidad or ehCargarCuenta.
 */
using System;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.CRM;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.Seguridad;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Mensajes;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMOportunidadesAsociadasViewModel: ViewModelBase
    {
        /// <summary>
        /// Raised from readCrmOportunidadCallback with the loaded CrmOportunidades as sender;
        /// ehCargarCuenta receives a CrmCuentas as sender and the client event args.
        /// </summary>
        public EventHandler ehCargarOportunidad;
        public EventHandler ehCargarCuenta;

		/// <summary>
		/// Grid column keys; the public ones can also be referenced by other classes.
		/// </summary>
		public const  String OPORTUNIDAD = "Nombre_CodigoNombre";
        public const String OPORTUNIDAD_RELACION = "ImagenTipoRelacion";
		public const String OPORTUNIDAD_CUENTA = "Cliente_DescCuenta";
		private const String OPORTUNIDAD_IMPORTE = "ImporteOferta";
		private const String OPORTUNIDAD_MONEDA = "IdMonedaOferta";
		private const String OPORTUNIDAD_ESTADO = "Estado_NombreCompuesto";
		private const String OPORTUNIDAD_CLASIFICACION = "ImagenSituacion";
		private const String OPORTUNIDAD_PROBABILIDAD = "Probabilidad";
		public const String OPORTUNIDAD_USUARIO = "Asignada";
		private const String COL_FECHACIERRE = "FechaEstimadaCierre";

        private Uri imageUri;
        private string header;
        private GridManager gridManager;

        /// <summary>
        /// Starts as an empty CrmOportunidades, so IdOportunidadAsociada can be read and written
        /// before the first load; LoadGridOportunidades replaces it.
        /// </summary>
        public CrmOportunidades objCrmOportunidades;

		private String errorAsociacion;
		private String errorTypeAsociacion;
		private bool oportunidadCodigoEnabled;

        public Uri ImageUri
        {
            get { return imageUri; }
            set { imageUri = value; OnPropertyChanged("ImageUri"); }
        }

        public string Header
        {
            get
            { return header; }
            set
            { header = value; OnPropertyChanged("Header"); }
        }

		/// <summary>
		/// The text is parsed into a long. For example "15" becomes 15 and an empty string becomes
		/// 0, while null or non-numeric text makes long.Parse throw.
		/// </summary>
		public String IdOportunidadAsociada
		{
			get { return objCrmOportunidades.IdOportunidadAsociada.ToString(); }
			set
			{
				objCrmOportunidades.IdOportunidadAsociada = long.Parse(value == string.Empty ? "0" : value);
				OnPropertyChanged("IdOportunidadAsociada");
			}
		}

        
        public GridManager GrdMgr
        {
            get
            {
                return gridManager;
            }
            set
            {                
                gridManager = value;
            }
        }

		/// <summary>
		/// The raw selected row from the grid, or whatever GetSelectedObject returns when nothing
		/// is selected; no cast is applied.
		/// </summary>
		public BusinessObject SelectedObject
		{
			get
			{
				return GrdMgr.GetSelectedObject();
			}
		}

		/// <summary>
		/// LoadGridOportunidades writes the backing field directly, so that path raises no
		/// PropertyChanged for this property.
		/// </summary>
		public bool OportunidadCodigoEnabled
		{
			get { return oportunidadCodigoEnabled; }
			set 
			{ 
				oportunidadCodigoEnabled = value;
				this.OnPropertyChanged("OportunidadCodigoEnabled"); 
			}
		}

		/// <summary>
		/// Holds the message text, while ErrorTypeAsociacion holds its kind. The Notifica methods
		/// set the kind to "Error", and cleanError empties both.
		/// </summary>
		public String ErrorAsociacion
		{
			get { return errorAsociacion; }
			set
			{
				errorAsociacion = value;
				OnPropertyChanged("ErrorAsociacion");
			}
		}

		public String ErrorTypeAsociacion
		{
			get { return errorTypeAsociacion; }
			set
			{
				errorTypeAsociacion = value;
				OnPropertyChanged("ErrorTypeAsociacion");
			}
		}

        public CRMOportunidadesAsociadasViewModel()
        {
            objCrmOportunidades = new CrmOportunidades();            
            Header = Utility.Translator.Translate("Oportunidades Asociadas");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);            
        }

        /// <summary>
        /// Sets no source. LoadGridOportunidades binds the data, and the OPORTUNIDAD_RELACION and
        /// OPORTUNIDAD_CLASIFICACION image columns show the paths written by the two getImageSource
        /// methods.
        /// </summary>
        public void initGridOportunidades()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;

			GrdMgr.addImageColumn(OPORTUNIDAD_RELACION, string.Empty, string.Empty, " ", 20);
			GrdMgr.addHyperLinkColumn(OPORTUNIDAD, string.Empty, string.Empty, Utility.Translator.Translate("Oportunidad"), "Entidad", false, true, 10, 120, true);
			GrdMgr.addHyperLinkColumn(OPORTUNIDAD_CUENTA, string.Empty, string.Empty, Utility.Translator.Translate("Cuenta"), "Entidad", false, true, 15, 120, true);
            GrdMgr.addDecimalColumn(OPORTUNIDAD_IMPORTE, string.Empty, string.Empty, Utility.Translator.Translate("Importe"), false, true, false, 13, 2, 120);
            GrdMgr.addColumn(OPORTUNIDAD_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda"), false, true, 50, 120);
            GrdMgr.addColumn(OPORTUNIDAD_ESTADO, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), false, true, 20, 120);
			GrdMgr.addImageColumn(OPORTUNIDAD_CLASIFICACION, string.Empty, string.Empty, Utility.Translator.Translate("Situación"), 100, 16, 16);
			GrdMgr.addHorizontalBulletGraph(OPORTUNIDAD_PROBABILIDAD, string.Empty, string.Empty, Utility.Translator.Translate(OPORTUNIDAD_PROBABILIDAD), 100);
			GrdMgr.addDateColumn(COL_FECHACIERRE, string.Empty, string.Empty, Utility.Translator.Translate("Fecha cierre"), false, true, 100);

			GrdMgr.addColumn(OPORTUNIDAD_USUARIO, string.Empty, string.Empty, Utility.Translator.Translate("Asignada a"), false, true, 10, 120);


            GrdMgr.Start();            
        }

        /// <summary>
        /// A null argument throws at TieneRelacion before objCrmOportunidades is replaced. The
        /// catch then reports the error and the previous opportunity stays current.
        /// </summary>
        public void LoadGridOportunidades(CrmOportunidades oportunidades)
        {
            try
            {
				cleanError();
                oportunidadCodigoEnabled = !oportunidades.TieneRelacion;

                objCrmOportunidades = oportunidades;

                
                if(objCrmOportunidades != null)
                {
                    // Notifies the view so the bound association field shows the new opportunity's
                    // value.
                    OnPropertyChanged("IdOportunidadAsociada");
                }

                // A missing Asociadas collection still gives the grid a source, as an empty
                // container.
                if (objCrmOportunidades != null && objCrmOportunidades.Asociadas != null)
                {
                    GrdMgr.SetSource(typeof(CrmOportunidades), objCrmOportunidades.Asociadas);
                }
                else
                {
                    GrdMgr.SetSource(typeof(CrmOportunidades), new BusinessContainer<CrmOportunidades>());
                }

                GrdMgr.Refresh();
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error en Oportunidades Asociadas");
            }
        }

        /// <summary>
        /// Same as LoadGridOportunidades; errors are cleared and the grid is rebound.
        /// </summary>
        public void ResetGridOportunidades(CrmOportunidades oportunidades)
        {
            LoadGridOportunidades(oportunidades);            
        }

        /// <summary>
        /// Both checks are delegated to the grid's own edit tracking.
        /// </summary>
        public bool HasDataError()
        {
            return GrdMgr.HasDataError;
        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }                

        protected override void OnDispose()
        {
            base.OnDispose();
        }

		/// <summary>
		/// Returns false only when IdOportunidad is positive and equals IdOportunidadAsociada. For
		/// example 7 and 7 gives false, 7 and 9 gives true, and 0 and 0 gives true because the
		/// comparison is skipped.
		/// </summary>
		public bool OportunidadAsociadaValida()
		{
			bool res = true;
			if (this.objCrmOportunidades.IdOportunidad > 0)
			{
				if (this.objCrmOportunidades.IdOportunidad == this.objCrmOportunidades.IdOportunidadAsociada)
					res = false;

			}

			return res;

		}

		/// <summary>
		/// "HER" maps to the right arrow and "HIJ" to the down arrow; any other code leaves
		/// ImagenTipoRelacion unchanged.
		/// </summary>
		public void getImageSourceRelacion(CrmOportunidades cRMOportunidad)
		{
			if (cRMOportunidad != null)
			{
				switch (cRMOportunidad.TipoRelacion)
				{
					case "HER":

						cRMOportunidad.ImagenTipoRelacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/ArrowRight.png";
						break;
					case "HIJ":

						cRMOportunidad.ImagenTipoRelacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/ArrowBottom.png";
						break;
				}
			}
		}

		/// <summary>
		/// Same Cold/Warm/Hot mapping as the search view model, writing ImagenSituacion. Any other
		/// value leaves ImagenSituacion unchanged.
		/// </summary>
		public void getImageSourceSituacion(CrmOportunidades crmOportunidades)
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

		public void cleanError()
		{
			this.ErrorTypeAsociacion = "";
			this.ErrorAsociacion = string.Empty;
		}

		/// <summary>
		/// Each property is set to empty and then to its value, so bound views get two
		/// notifications per property. It ends with the type "Error" and the translated message
		/// that an opportunity cannot be associated with itself.
		/// </summary>
		internal void NotificaAsociacionEntreSi()
		{
			ErrorTypeAsociacion = string.Empty;
			ErrorAsociacion = string.Empty;
			ErrorTypeAsociacion = "Error";
			ErrorAsociacion = Utility.Translator.Translate("No se puede asociar una oportunidad con si misma");

		}

		/// <summary>
		/// Same two-step update as above, ending with the message that the opportunity has more
		/// than two levels.
		/// </summary>
		internal void NotificaAsociacionRelacionada()
		{
			ErrorTypeAsociacion = string.Empty;
			ErrorAsociacion = string.Empty;
			ErrorTypeAsociacion = "Error";
			ErrorAsociacion = Utility.Translator.Translate("La oportunidad no se puede asociar porque tiene mas de 2 niveles");

		}

		

        #region ServiceAccess

        /// <summary>
        /// Reads by the associated id rather than the selected row, and shares
        /// readCrmOportunidadCallback with CargarOportunidad. It never sets IsBusy to true.
        /// </summary>
        public void CargarOportunidadActiva()
        {
            try
            {
                BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", readCrmOportunidadCallback, null, objCrmOportunidades.IdOportunidadAsociada);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            }
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it sends the selected row's opportunity
        /// id and version id, and a selected object of another type throws InvalidCastException,
        /// which is caught below.
        /// </summary>
        public void CargarOportunidad()
        {
            try
            {
                if ((CrmOportunidades)GrdMgr.GetSelectedObject() != null)
                {
                    BrickControlService.Begin("ReadCrmOportunidades", readCrmOportunidadCallback, null, ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidad, ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidadVersion);
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            }
        }

        /// <summary>
        /// The bare catch handles everything raised inside. When ReturnValue is an Exception that
        /// is not a FaultException, the as-cast yields null and the throw raises
        /// NullReferenceException, which is caught the same way.
        /// </summary>
        private void readCrmOportunidadCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke
                (    () =>
                        {
                            try
                            {
                                if (!(clientEventArgs.ReturnValue is Exception))
                                {
                                    if (ehCargarOportunidad != null)
                                        ehCargarOportunidad(clientEventArgs.LoadResult<CrmOportunidades>(), new EventArgs());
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
                        }
                );
        }

        /// <summary>
        /// With no selection the cast yields null and reading Cliente_IdCuenta throws. The catch
        /// then resets IsBusy and shows the account error.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, ((CrmOportunidades)GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }

        /// <summary>
        /// IsBusy is cleared before the result is checked. The handler receives the client event
        /// args themselves as its EventArgs.
        /// </summary>
        private void readCrmCuentaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke
                (() =>
                        {
                            try
                            {
                                IsBusy = false;

                                if (!(clientEventArgs.ReturnValue is Exception))
                                {
                                    CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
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
                        }
                );
        }

        #endregion
    }
}
