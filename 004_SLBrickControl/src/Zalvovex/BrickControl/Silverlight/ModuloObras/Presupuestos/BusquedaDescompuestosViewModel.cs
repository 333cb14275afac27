/*
 * Drives a paged search over descompuestos in one of two sources. In `Presupuestos` mode it reads
 * the particular descompuestos of a given obra and presupuesto. In other modes it reads a price
 * database, split by whether `_modo` is `MaestroPrecios`. `init` stores the context and builds the
 * grid for that source. `load` chains a count request and then a paged read, and each callback
 * rebinds `GrdMgr`. `aceptar` hands the selected row to the caller. In the price-database source
 * it can first rewrite the row's code with a time-based suffix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;

using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
	#region ViewModel

	public class BusquedaDescompuestosViewModel: ViewModelBase
	{
		#region Constantes
		
		/// <summary>
		/// Each value is a property name of the bound type used by `GrdMgr` for its columns.
		/// </summary>
		private const string COL_ID_BBDD = "IdBaseDatos";
		private const string COL_CODIGO = "Codigo";
        private const string COL_PARTIDA = "IsPartida";
		private const string COL_DESCRIPCION = "Descripcion";
		private const string COL_DESCRIPCION_LARGA = "DescripcionLarga";
		private const string COL_TIPO = "TipoDescompuesto";
        private const string COL_UM = "UnidadMedida";
        #endregion

        #region Variables

        /// <summary>
        /// Set by `init`; it picks the grid layout and which of three server queries `load` uses.
        /// </summary>
        private ModoPantalla _modo;
		private GridManager _grdMgr;
        private string _filtro;		
		private string _obra;
		private string _presupuesto;
		private string _bdprecios;
        private string _moneda;

		/// <summary>
		/// Each is replaced wholesale by its read callback and rebound to the grid.
		/// </summary>
		private BusinessContainer<Descompuesto> _containerDescompuestos;
		private BusinessContainer<DescompuestoPrecios> _containerDescompuestosPrecios;

        /// <summary>
        /// Keys "MANTENER" and "CAMBIAR" are matched by `aceptar`; the values are translated labels
        /// only.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCambiarCodigo;
        private KeyValuePair<string, string> _selectionCambiarCodigo;
        private MaestroPrecios _ObjetoMaestroPrecios;



        #endregion

        #region Constructores

        public BusquedaDescompuestosViewModel(): base()
		{
            _filtro = string.Empty;
            _containerDescompuestos = new BusinessContainer<Descompuesto>();
            _containerDescompuestosPrecios = new BusinessContainer<DescompuestoPrecios>();

            _itemsCambiarCodigo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCambiarCodigo.Add(new KeyValuePair<string, string>("MANTENER", Utility.Translator.Translate("Mantener códigos al pegar")));
            _itemsCambiarCodigo.Add(new KeyValuePair<string, string>("CAMBIAR", Utility.Translator.Translate("Cambiar códigos al pegar")));
            OnPropertyChanged("ItemsCambiarCodigo");
            // Default is to keep codes, unless `init` switches it to item 1.
            SelectionCambiarCodigo = ItemsCambiarCodigo[0];
        }

		~BusquedaDescompuestosViewModel()
		{
		}

        #endregion

        #region Propiedades

        /// <summary>
        /// Must be assigned before `init`; both grid setup methods and every load callback use it.
        /// </summary>
        public GridManager GrdMgr
		{
			get { return _grdMgr; }
			set { _grdMgr = value; }
		}

        public string Filtro
        {
            get { return _filtro; }
            set { _filtro = value; OnPropertyChanged("Filtro"); }
        }

        private bool _showParticular = true;
        public bool ShowParticular
        {
            get { return _showParticular; }
            set { _showParticular = value; OnPropertyChanged("ShowParticular"); }
        }

        private bool _enableParticular = true;
        public bool EnableParticular
        {
            get { return _enableParticular; }
            set { _enableParticular = value; OnPropertyChanged("EnableParticular"); }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCambiarCodigo
        {
            get { return _itemsCambiarCodigo; }
        }

        public KeyValuePair<string, string> SelectionCambiarCodigo
        {
            get { return _selectionCambiarCodigo; }
            set { _selectionCambiarCodigo = value; OnPropertyChanged("SelectionCambiarCodigo"); }
        }

        public string BasePrecio
        {
            get { return _bdprecios; }
            set { _bdprecios = value; OnPropertyChanged("BasePrecio");}
        }

        public MaestroPrecios ObjetoMaestroPrecios
        {
            get { return _ObjetoMaestroPrecios; }
            set { _ObjetoMaestroPrecios = value; OnPropertyChanged("ObjetoMaestroPrecios"); }
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Stores the search context and then builds one grid. `ShowParticular` is true only for
        /// `ModoPantalla.Presupuestos`, and that picks the particular grid; any other mode gets the
        /// price-database grid.
        /// </summary>
        public void init(System.Windows.Threading.Dispatcher uiThread, ModoPantalla modo, string obra, string presupuesto, string bdPrecios, string moneda, int tipoProyecto)
        {
            base.init(uiThread);

            this._modo = modo;
			this._obra = obra;
            this._bdprecios = bdPrecios;
            this._presupuesto = presupuesto;
			this._moneda = moneda;

            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
            {
                // En Calnelin, si la obra es de viviendas obligatoriamente hay que pegar con cambio de codigo.
                if (tipoProyecto == 1)
                {
                    SelectionCambiarCodigo = ItemsCambiarCodigo[1];
                }
            } 
			
			// `EnableParticular` mirrors this, so outside `Presupuestos` mode the particular
			// option cannot be turned on.
			this.ShowParticular = ((this._modo == ModoPantalla.Presupuestos) ? true : false);
			this.EnableParticular = this.ShowParticular;
			if (this.ShowParticular)
			{
				initGridParticular();
			}
			else
			{
				initGridMaestro();
			}
		}

		/// <summary>
		/// Resets the grid for `Descompuesto` rows with server-side pagination only; filtering,
		/// sorting, grouping, deletion and row adding are off. Any exception is reported through
		/// `MsgException`.
		/// </summary>
		public void initGridParticular()
		{
			try
			{
				GrdMgr.ClearColumns();
				GrdMgr.Autosave = false;
				GrdMgr.AllowRecordFilter = false;
				GrdMgr.AllowSorting = false;
				GrdMgr.AllowGroupBy = false;
				GrdMgr.AllowPagination = true;
				GrdMgr.AllowDelete = false;
				GrdMgr.UseAddRowFeature = false;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                GrdMgr.PageInterval = 8;

				_grdMgr.addColumn(COL_ID_BBDD, "", "", "Base de Datos", false, true, 120, 120);
                _grdMgr.addColumn(COL_CODIGO, "", "", "Código", false, true, 110, 100);
                _grdMgr.addColumn(COL_DESCRIPCION, "", "", "Descripción", false, true, 200, 170);
                _grdMgr.addCheckColumn(COL_PARTIDA, "", "", "Partida", true, 100);
                // This layout shows `TipoDescompuesto` under the "U.M." header, where the
                // price-database grid uses `UnidadMedida`.
                _grdMgr.addColumn(COL_TIPO, "", "", "U.M.", false, true, 90, 60);
                
				_grdMgr.Start();
                _grdMgr.SetSource(typeof(Descompuesto), _containerDescompuestos);
			}
			catch (Exception)
			{
				this.MsgException = Utility.Translator.Translate("Error al inicializar la grid");
			}
		}

		/// <summary>
		/// Same grid settings as `initGridParticular`, bound to `DescompuestoPrecios` rows.
		/// </summary>
		public void initGridMaestro()
		{
			try
			{
				GrdMgr.ClearColumns();
				GrdMgr.Autosave = false;
				GrdMgr.AllowRecordFilter = false;
				GrdMgr.AllowSorting = false;
				GrdMgr.AllowGroupBy = false;
				GrdMgr.AllowPagination = true;
				GrdMgr.AllowDelete = false;
				GrdMgr.UseAddRowFeature = false;
				GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
				GrdMgr.PageInterval = 8;

				_grdMgr.addColumn(COL_ID_BBDD, "", "", "Base de Datos", false, true, 120, 120);
				_grdMgr.addColumn(COL_CODIGO, "", "", "Código", false, true, 110, 100);
                _grdMgr.addColumn(COL_DESCRIPCION, "", "", "Descripción", false, true, 200, 170);
				_grdMgr.addCheckColumn(COL_PARTIDA, "", "", "Partida", true, 100);
				_grdMgr.addColumn(COL_UM, "", "", "U.M.", false, true, 90, 60);

				_grdMgr.Start();
                _grdMgr.SetSource(typeof(DescompuestoPrecios), _containerDescompuestosPrecios);
			}
			catch (Exception)
			{
				this.MsgException = Utility.Translator.Translate("Error al inicializar la grid");
			}
		}

		/// <summary>
		/// First asks for the filtered count so the grid can compute its page bounds; the matching
		/// count callback then requests the page itself.
		/// </summary>
		public void load()
		{
			try
			{
				this.IsBusy = true;

				if (ShowParticular)
				{
					BrickControlService.Begin("CountDescompuestosByFilter", CountDescompuestosByFilterCallback, null,
					_obra, _presupuesto, Filtro);
				}
				else
				{
					// `MaestroPrecios` mode filters by price database and currency; the remaining
					// modes filter by price database only.
					if (_modo == ModoPantalla.MaestroPrecios)
					{
						BrickControlService.Begin("CountDescompuestoPreciosByFilter", CountDescompuestoPreciosByFilterCallback, null,
						_bdprecios, _moneda, Filtro );
					}
					else
					{
						BrickControlService.Begin("CountDescompuestoPreciosByFilterByBd", CountDescompuestoPreciosByFilterCallback, null,
						_bdprecios, Filtro);
					}
				}
			}
			catch (Exception)
			{
				this.IsBusy = false;
				this.MsgException = Utility.Translator.Translate("Error al cargar datos.");
			}
		}

		private void CountDescompuestosByFilterCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			this.UiThread.BeginInvoke(() =>
			{
				try
				{
					if (clientEventArgs.ReturnValue is Exception)
						throw (FaultException)clientEventArgs.ReturnValue;
					else
					{
						// `TotalCount` is set before `BeginCount` and `EndCount` are read for the
						// page request that follows.
						GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
						BrickControlService.Begin("ReadDescompuestosByFilterAndPagination", ReadDescompuestosByFilterAndPaginationCallback, null,
						_obra, _presupuesto, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
					}
				}
				catch (Exception)
				{
					this.IsBusy = false;
					this.MsgException = Utility.Translator.Translate("Error al cargar datos.");
				}
			});
		}

		private void ReadDescompuestosByFilterAndPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			this.UiThread.BeginInvoke(() =>
			{
				try
				{
					if (clientEventArgs.ReturnValue is Exception)
						throw (FaultException)clientEventArgs.ReturnValue;
					else
					{
						// The page replaces the previous container, and `IsBusy` is cleared only
						// here, at the end of the chain.
						_containerDescompuestos = clientEventArgs.LoadResult<BusinessContainer<Descompuesto>>();
                        GrdMgr.SetSource(typeof(Descompuesto), _containerDescompuestos);
						GrdMgr.Refresh();
						this.IsBusy = false;
					}
				}
				catch (Exception)
				{
					this.IsBusy = false;
					this.MsgException = Utility.Translator.Translate("Error al cargar datos.");
				}
			});
		}

		private void CountDescompuestoPreciosByFilterCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			this.UiThread.BeginInvoke(() =>
			{
				try
				{
					if (clientEventArgs.ReturnValue is Exception)
						throw (FaultException)clientEventArgs.ReturnValue;
					else
					{
						GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
						// Uses the same mode split as `load`, so the page query matches the count
						// query.
						if (_modo == ModoPantalla.MaestroPrecios)
						{
							BrickControlService.Begin("ReadDescompuestoPreciosByFilterAndPagination", ReadDescompuestoPreciosByFilterAndPaginationCallback,
							null, _bdprecios, _moneda, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
						}
						else
						{
							BrickControlService.Begin("ReadDescompuestoPreciosByFilterByBdAndPagination", ReadDescompuestoPreciosByFilterAndPaginationCallback,
							null, _bdprecios, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
						}
					}
				}
				catch (Exception)
				{
					this.IsBusy = false;
					this.MsgException = Utility.Translator.Translate("Error al cargar datos.");
				}
			});
		}

		/// <summary>
		/// Final step of the price-database chain; it rebinds the grid and clears `IsBusy`.
		/// </summary>
		private void ReadDescompuestoPreciosByFilterAndPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			this.UiThread.BeginInvoke(() =>
			{
				try
				{
					if (clientEventArgs.ReturnValue is Exception)
						throw (FaultException)clientEventArgs.ReturnValue;
					else
					{
						_containerDescompuestosPrecios = clientEventArgs.LoadResult<BusinessContainer<DescompuestoPrecios>>();
                        GrdMgr.SetSource(typeof(DescompuestoPrecios), _containerDescompuestosPrecios);
						GrdMgr.Refresh();
						this.IsBusy = false;
					}
				}
				catch (Exception)
				{
					this.IsBusy = false;
					this.MsgException = Utility.Translator.Translate("Error al cargar datos."); 
				}
			});
		}
	
		/// <summary>
		/// Raises `Aceptar` with the selected row as sender, which can be null if nothing is
		/// selected. Particular `Descompuesto` rows are passed unchanged.
		/// </summary>
		public void aceptar(EventHandler Aceptar)
		{
			BusinessObject objSelected = GrdMgr.GetSelectedObject();
			if (objSelected is DescompuestoPrecios)
			{
				if (this.SelectionCambiarCodigo.Key == "CAMBIAR")
				{
					DescompuestoPrecios descSelected = (DescompuestoPrecios)objSelected;
					string subFijo = this.obtenerSubFijo();
					// A code of up to 9 characters keeps all of it: "ABC123" at 7 s 45 ms becomes
					// "ABC123|07045".
					if (descSelected.Codigo.Length <= 9)
					{
						descSelected.Codigo += subFijo;
					}
					else
					{
						// Longer codes are cut to 9 characters first: "ABCDEFGHIJKL" becomes
						// "ABCDEFGHI|07045", so the result is at most 15 characters.
						descSelected.Codigo = descSelected.Codigo.Substring(0, 9) + subFijo;
					}
					// Marks the selected row as having a changed code.
					descSelected.CambiarCodigo = true;
					objSelected = descSelected;
				}
			}
			//Lanzar el evento para que se cierre la ventana y devuelva la fila seleccionada.
			if (Aceptar != null)
			{
				Aceptar(objSelected, new EventArgs());
			}
		}

		/// <summary>
		/// Builds a suffix from the current time: seconds padded to 2 digits and milliseconds
		/// padded to 3. For example, 7 s 45 ms gives "07" + "045".
		/// </summary>
		private string obtenerSubFijo()
		{
			DateTime dtNow = DateTime.Now;
			int segunds = dtNow.Second;
			int millis = dtNow.Millisecond;

			string subfijo = ((segunds < 10) ? "0" + segunds.ToString() : segunds.ToString());
			if (millis < 10)
			{
				subfijo += "00" + millis.ToString();
			}
			else if ((millis >= 10) && (millis < 100))
			{
				subfijo += "0" + millis.ToString();
			}
			else
			{
				subfijo += millis.ToString();
			}

			// The "|" separator makes the suffix 6 characters long.
			subfijo = "|" + subfijo;

			return subfijo;
		}

		#endregion
	}

	#endregion
}
