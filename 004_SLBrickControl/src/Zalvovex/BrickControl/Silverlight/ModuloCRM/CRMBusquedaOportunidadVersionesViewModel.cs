/*
 * Backs a search over the versions of one opportunity, shown in a paged grid. initGrid builds the
 * columns and binds the grid to `_container`. loadOportunidades sends a count request filtered by
 * TextBoxSearchText and IdOportunidad. Its callback clears the container, stores the total and,
 * when it is positive, requests the rows between the grid's BeginCount and EndCount. The read
 * callback then replaces `_container` and rebinds the grid. GrdMgr must be assigned before any
 * member that uses it, and aceptar hands the selected row to a handler supplied by the caller.
 */
using System;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMBusquedaOportunidadVersionesViewModel : ViewModelBase
    {        
        /// <summary>
        /// Set only by aceptar, and read only inside that same call.
        /// </summary>
        private EventHandler OnSelected;
        /// <summary>
        /// Not created here; it arrives through the GrdMgr setter and must be set before initGrid,
        /// the callbacks or any selection accessor run.
        /// </summary>
        private GridManager gridManager;
     
        private string _textBoxSearchText;
        /// <summary>
        /// Column keys passed to GrdMgr; the grid is sourced with CrmOportunidades, so each key
        /// names a member of that type.
        /// </summary>
        private const String COL_VERSION = "IdOportunidadVersion";        
        private const String COL_FECHACREACION = "FechaAlta";
        private const String COL_ASIG = "Responsable";
        private const String COL_MONEDA = "Moneda_NombreCompuesto";
        private const String COL_IMPORTE = "ImporteOferta";
        private const String COL_ACTIVA = "IdOportunidadVersionActiva";
        private const String COL_NOMBRE = "Nombre";
        private const String COL_ESTADO = "Estado_NombreCompuesto";
        private const String COL_CLASE = "ImagenSituacion";
        private const String COL_PROB = "Probabilidad";
        private const String COL_FECHACIERRE = "FechaEstimadaCierre";
        /// <summary>
        /// Sent as the second filter argument with both the count request and the page request.
        /// </summary>
        public Int64 IdOportunidad;
         
		#region Properties
		        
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
        /// Returns null when no row is selected; a selected object of another type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public CrmOportunidades CRMOportunidadSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject()!=null)
                    return (CrmOportunidades)GrdMgr.GetSelectedObject();
                else
                    return null;
            }
        }
      

        /// <summary>
        /// Raising PropertyChanged keeps the bound search box in step; the constructor starts it
        /// empty, so a first search sends an empty string rather than null.
        /// </summary>
        public string TextBoxSearchText
        {
            get
            {
                return _textBoxSearchText;
            }
            set
            {
                _textBoxSearchText = value;
                this.OnPropertyChanged("TextBoxSearchText");
            }
        }      
        
        #endregion

        /// <summary>
        /// The read callback replaces this instance wholesale and rebinds the grid, so a reference
        /// taken earlier goes stale after each page load.
        /// </summary>
        public BusinessContainer<CrmOportunidades> _container = new BusinessContainer<CrmOportunidades>();	

		public CRMBusquedaOportunidadVersionesViewModel()
        {
			this.IsBusy = false;
			TextBoxSearchText = string.Empty;
		}   
     
        /// <summary>
        /// Calling this again rebuilds the grid from scratch, because ClearColumns runs before any
        /// column is added. Pagination and Start come before the first SetSource and Refresh.
        /// </summary>
        public void initGrid(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // The page size comes from the logged-in user, so UserInfo.CurrentUser must be set
            // before this runs.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            

            GrdMgr.addCheckColumn(COL_ACTIVA, string.Empty, string.Empty, Utility.Translator.Translate("Activa"), true, 150);
            GrdMgr.addNumericColumn(COL_VERSION, string.Empty, string.Empty, Utility.Translator.Translate("Versión"), false, true, 110, 300).TextAlignment = System.Windows.TextAlignment.Right;

            GrdMgr.addColumn(COL_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda"), false, true, 50, 150);
            GrdMgr.addDecimalColumn(COL_IMPORTE, string.Empty, string.Empty, Utility.Translator.Translate("Importe"), false, true, false, 10, 2, 150);
            GrdMgr.addColumn(COL_NOMBRE, string.Empty, string.Empty, Utility.Translator.Translate(COL_NOMBRE), false, true, 100, 300);
            GrdMgr.addColumn(COL_ESTADO, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), false, true, 50, 150);
			GrdMgr.addImageColumn(COL_CLASE, string.Empty, string.Empty, Utility.Translator.Translate("Situación"), 100, 16, 16);
			GrdMgr.addHorizontalBulletGraph(COL_PROB, string.Empty, string.Empty, Utility.Translator.Translate(COL_PROB), 100);
			GrdMgr.addDateColumn(COL_FECHACIERRE, string.Empty, string.Empty, Utility.Translator.Translate("Fecha cierre"), false, true, 100);
            
            GrdMgr.addColumn(COL_ASIG, string.Empty, string.Empty, Utility.Translator.Translate("Asignada"), false, true, 50, 150);
            GrdMgr.addColumn(COL_FECHACREACION, string.Empty, string.Empty, Utility.Translator.Translate("Fecha Alta"), false, true, 50, 150);
            
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            // Binds the still-empty container, so the grid shows no rows until loadOportunidades
            // completes.
            GrdMgr.SetSource(typeof(CrmOportunidades), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// IsBusy is cleared in exactly one place per outcome: the count callback when the count is
        /// zero, the read callback after a page arrives, or any catch. This catch only covers a
        /// failure raised synchronously by Begin.
        /// </summary>
        public void loadOportunidades()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CountCrmOportunidadVersiones", countCrmOportunidadesCallback, null,
                                            TextBoxSearchText, IdOportunidad);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidades");
            }
        }

        private void countCrmOportunidadesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service reply is handled on the UI thread because the work touches the grid and
            // bound properties.
            UiThread.BeginInvoke
            (() =>
                  {
                      try
                      {
                          // A failed call delivers an Exception as ReturnValue. Rethrowing it, or
                          // failing the FaultException cast, both land in the catch below, which
                          // shows the same message.
                          if (!(clientEventArgs.ReturnValue is Exception))
                          {
                              // Clearing before the count check means a zero count leaves the
                              // container empty.
                              _container.Clear();
                              GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                              if (GrdMgr.TotalCount > 0)
                              {
                                  // Repeats the same search text and id, adding the grid's current
                                  // page bounds. IsBusy stays true until the read callback runs.
                                  BrickControlService.Begin("ReadCrmOportunidadVersiones", readCrmOportunidadesPaginationCallback, null, TextBoxSearchText, IdOportunidad, GrdMgr.BeginCount, GrdMgr.EndCount);                                  
                              }
                              else
                              {
                                  this.IsBusy = false;                                  
                              }
                          }
                          else
                          {
                              throw (FaultException)clientEventArgs.ReturnValue;
                          }
                      }
                      catch (Exception)
                      {
                          this.IsBusy = false;
                          this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidades");
                      }
                  }
                );
        }

        private void readCrmOportunidadesPaginationCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke
                (
                () =>
                       {
                           try
                           {
                               // Cleared before the result is inspected, so it ends false on both
                               // success and failure.
                               this.IsBusy = false;

                               if (!(clientEventArgs.ReturnValue is Exception))
                               {
                                   // The loaded container replaces the field, so the grid must be
                                   // re-sourced with the new instance on the next line.
                                   _container = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidades>>();
                                   GrdMgr.SetSource(typeof(CrmOportunidades), _container);

                                   GrdMgr.Refresh();
                               }
                               else
                               {
                                   throw (FaultException)clientEventArgs.ReturnValue;
                               }
                           }
                           catch (Exception)
                           {
                               this.IsBusy = false;
                               this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidades");
                           }
                       }
                );
        }

		/// <summary>
		/// Only restarts the grid's pagination; it does not request any data.
		/// </summary>
		public void resetPagination()
		{
			try
			{
				GrdMgr.BeginPagination();
			}
			catch (Exception)
			{
				this.IsBusy = false;
				this.MsgException = Utility.Translator.Translate("Error al refrescar paginacion");
			}
		}

		/// <summary>
		/// Maps Clasificacion to the image path read by the COL_CLASE image column. Any other
		/// value, including null, leaves ImagenSituacion unchanged.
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

        protected override void OnDispose()
        {
            base.OnDispose();
        }
        
		/// <summary>
		/// Invokes the handler with the selected row as sender, which is null when nothing is
		/// selected. A null handler does nothing, and an exception thrown inside the handler is
		/// caught here and shown as the load error.
		/// </summary>
		public void aceptar(EventHandler OnSelected)
		{
			try
			{
				this.OnSelected = OnSelected;

				CrmOportunidades obj = (CrmOportunidades)GrdMgr.GetSelectedObject();

				if (this.OnSelected != null)
					this.OnSelected(obj, new EventArgs());

			}
			catch (Exception)
			{
				this.IsBusy = false;
				this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
			}
		}
    }
}
