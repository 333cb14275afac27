/*
 * Manages a price-database screen with two grids: a paged grid of price masters (MaestroPrecios)
 * and a tree-like grid of the selected master's nodes (levels, decompositions and unit prices),
 * browsed one parent at a time. Every server call goes through BrickControlService.Begin with a
 * callback that moves onto the UI thread with UiThread.BeginInvoke, checks whether ReturnValue is
 * an Exception, stores the result in the shared Datos object and often starts the next call.
 * Opening a master runs a fixed chain: read currency, create the root node, read units of measure,
 * then read the root's children. Datos.NodoPadre is the node whose children fill the grid, and
 * NuevoNodo is the node most recently added. procesarCodigo and the insert…DesdeMaestro methods
 * complete NuevoNodo from master data, so they must run after a node has been added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System.Text.RegularExpressions;
using Utility;
using WCFBrickControlServices;
// ReSharper disable once CheckNamespace
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
	public class BasesPreciosViewModel : ViewModelBase
	{
		#region Atributos

		private const string SEARCH = "/SolnoRen;component/Imagenes/General/lupaNegro.png";
		private const int MAX_DIGITS = 6;

		/// <summary>
		/// Column keys for the masters grid, which is bound to MaestroPrecios, so each key has to
		/// match a property of that type.
		/// </summary>
		public const string COL_ID_BASE_DATOS = "IdBaseDatos";
		public const string COL_DESCRIPCION_BASE_DATOS = "Descripcion";
		public const string COL_MONEDA_BASE_DATOS = "Moneda";

		public const string COL_IMAGEN = "Imagen";

		/// <summary>
		/// Column keys for the nodes grid, which is bound to NodoPresupuesto. COL_DESCRIPCION has
		/// the same value as COL_DESCRIPCION_BASE_DATOS, so both grids bind a property named
		/// Descripcion.
		/// </summary>
		public const string COL_CODIGO = "Codigo";
		public const string COL_CODIGO_CONTRATO = "CodigoContrato";
		public const string COL_UNIDADES = "Unidades";
		public const string COL_UNIDAD_MEDIDA = "UnidadMedida";
		public const string COL_DESCRIPCION = "Descripcion";
		public const string COL_PRECIO_COSTO = "PrecioCosto";
		public const string COL_PRECIO_VENTA = "PrecioVenta";
		public const string COL_TOTAL_COSTO = "TotalCosto";
		public const string COL_TOTAL_VENTA = "TotalVenta";
		public const string COL_PRODUCCION_DIARIA = "ProdDiaria";
		public const string COL_ESTADO = "Estado";
		public const string COL_NRO_LINEA = "NumeroLinea";
		public const string COL_SUBCONTRATA = "Subcontrata";

		#endregion

		#region Campos

		#endregion

		#region Propiedades

		public string Id { get; set; }

		public string Info
		{
			get { return Translator.Translate("Base de datos de precios: "); }
		}

		/// <summary>
		/// Shared state for every method and callback: both grid managers, their lists, the open
		/// master, the root and current parent nodes, the currency and the digit settings taken
		/// from the root.
		/// </summary>
		public DatosLocales Datos { get; set; }
		public NodoPresupuesto NodoActivo { get; set; }
		/// <summary>
		/// Node whose partida is being removed. quitarPartida sets it before the server call, and
		/// quitarPartidaCallback writes the returned cost into it.
		/// </summary>
		public NodoPresupuesto NodoEditPartida { get; set; }
		/// <summary>
		/// Last node added by a crear… method or insertarRecursoPorcentual. procesarCodigo, the
		/// read callbacks and the insert…DesdeMaestro methods all work on this node, not on the
		/// grid selection.
		/// </summary>
		public NodoPresupuesto NuevoNodo { get; set; }

		/// <summary>
		/// Rebuilt as a new collection each time a master is opened, holding only the Codigo of
		/// each unit of measure returned by the server.
		/// </summary>
		public ObservableCollection<string> ItemsUnidadesDeMedida { get; set; }
		public ObservableCollection<KeyValuePair<Object, Object>> ItemsEstado { get; set; }
		private ObservableCollection<KeyValuePair<Object, Object>> ItemsDecimales { get; set; }

		private FileStream FileStream { get; set; }

		/// <summary>
		/// When false, the next procesarCodigo call does nothing except set it back to true, so
		/// exactly one code change is skipped.
		/// </summary>
		private bool _procesarCodigo = true;

		/// <summary>
		/// True when any node of the current level has a Capitulo element. The || stops the check
		/// once a match is found, but Aggregate still walks the whole list.
		/// </summary>
		public bool HayCapitulos
		{
			get
			{
				return
					Datos.ListaNodosPresupuesto.Aggregate(false,
						(current, i) => current || (i.Elemento is Capitulo));
			}
		}

		/// <summary>
		/// True when any node in the current list holds a Descompuesto whose Tipo is "1".
		/// </summary>
		public bool HayUnidadesObra
		{
			get
			{
				return
					Datos.ListaNodosPresupuesto.Aggregate(false,
						(current, nodo) =>
							current ||
							(nodo.Elemento is Descompuesto &&
							 ((Descompuesto)nodo.Elemento).Tipo == "1"));
			}
		}

		public Boolean HayPresupuestoAbiero { get { return true; } }

		public ObservableCollection<KeyValuePair<string, string>> ItemsTipoProyecto { get; set; }

		private KeyValuePair<string, string> _sel;

		/// <summary>
		/// Like the other settable properties below, the setter raises OnPropertyChanged with the
		/// property name so bound controls pick up the new value.
		/// </summary>
		public KeyValuePair<string, string> SelectionTipoProyecto
		{
			get
			{
				return _sel;
			}

			set
			{
				_sel = value;
				OnPropertyChanged("SelectionTipoProyecto");
			}
		}

		private string _filtroMaestros = string.Empty;

		public string FiltroMaestros
		{
			get
			{
				return _filtroMaestros;
			}

			set
			{
				_filtroMaestros = value;
				OnPropertyChanged("FiltroMaestros");
			}
		}

		private bool useAuxPanes = false;

		public bool UseAuxPanes
		{
			get
			{
				return useAuxPanes;
			}

			set
			{
				useAuxPanes = value;
				OnPropertyChanged("UseAuxPanes");
			}
		}

		/// <summary>
		/// Starts as a translated default and is replaced once a master's currency is read. For
		/// example, Descripcion "Euro" and Codigo "EUR" give "Euro [EUR]".
		/// </summary>
		private string panelDocumentTitle = Translator.Translate("Presupuestos");

		public string PanelDocumentTitle
		{
			get
			{
				return panelDocumentTitle;
			}
			set
			{
				panelDocumentTitle = value;
				OnPropertyChanged("PanelDocumentTitle");
			}
		}

		#endregion

		/// <summary>
		/// EndNavegar fires whenever a navigation has refilled the nodes grid. EndImportarBC3 is
		/// raised by both import callbacks, with the message string as sender and null arguments.
		/// EndReadUnitario is raised with the filled node as sender.
		/// </summary>
		public event EventHandler EndRecalculoTotales;
		public event EventHandler EndNavegar;
		public event EventHandler EndExportarBC3;
		public event EventHandler EndImportarBC3;
		public event EventHandler EndInsertManualLineasMedicion;
		public event EventHandler EndReadUnitario;

		#region Constructors

		/// <summary>
		/// Datos has to exist before start, because both grid managers and lists live inside it.
		/// </summary>
		public BasesPreciosViewModel()
		{
			Datos = new DatosLocales();
			FiltroMaestros = string.Empty;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Entry point for the screen. Both grids are configured first. Master rows are loaded only
		/// when the user's CargarDatosGrid setting is on; otherwise the grid stays empty until
		/// buscarMaestros is called.
		/// </summary>
		public void start()
		{
			initGridMaestros();
			initGridNodosPresupuesto();
			// Cargo las bases de datos
			if (UserInfo.CurrentUser.CargarDatosGrid)
			{
				loadMaestros();
			}
		}

		#region MaestrosPrecios

		/// <summary>
		/// Configures a filterable, sortable and paged grid whose page size comes from the user's
		/// settings. The list is cleared and bound before pagination starts, so the grid begins
		/// empty and loadMaestros supplies the rows. A failure only sets MsgException.
		/// </summary>
		private void initGridMaestros()
		{
			try
			{
				var gridMaestros = Datos.GridManagerMaestros;
				gridMaestros.ClearColumns();
				gridMaestros.Autosave = false;
				gridMaestros.AllowRecordFilter = true;
				gridMaestros.AllowSumary = true;
				gridMaestros.AllowSorting = true;
				gridMaestros.AllowGroupBy = false;
				gridMaestros.AllowPagination = true;
				gridMaestros.UseAddRowFeature = true;
				gridMaestros.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
				gridMaestros.addColumn(COL_ID_BASE_DATOS, string.Empty, string.Empty, "Código", true, false, 10, 180);
				gridMaestros.addColumn(COL_DESCRIPCION_BASE_DATOS, string.Empty, string.Empty, "Descripción", false, false, 30, 200);
				gridMaestros.addTextSearchColumn(COL_MONEDA_BASE_DATOS, string.Empty, string.Empty, COL_MONEDA_BASE_DATOS, COL_MONEDA_BASE_DATOS, false, false, 100, null);
				Datos.ListaMaestros.Clear();
				gridMaestros.SetSource(typeof(MaestroPrecios), Datos.ListaMaestros);
				gridMaestros.BeginPagination();
				gridMaestros.Start();
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al definir columnas de Maestros de Precios");
			}
		}

		/// <summary>
		/// Starts a two-step load: a count with the current filter, then a read of one page. IsBusy
		/// stays true until readMaestrosCallback finishes or an error path clears it.
		/// </summary>
		private void loadMaestros()
		{
			try
			{
				IsBusy = true;
				BrickControlService.Begin("CountMaestroPrecios", countMaestrosCallback, null, FiltroMaestros);
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al cargar lista de Maestros de Precios");
			}
		}

		/// <summary>
		/// Stores the filtered row count so the grid can size its pagination, then requests only
		/// the rows between the grid's BeginCount and EndCount for the current page. A server
		/// exception is rethrown into the local catch, so any failure ends in the same translated
		/// message.
		/// </summary>
		private void countMaestrosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						Datos.GridManagerMaestros.TotalCount = (int)clientEventArgs.ReturnValue;
						BrickControlService.Begin("ReadMaestrosPreciosPagination", readMaestrosCallback, null, FiltroMaestros, Datos.GridManagerMaestros.BeginCount, Datos.GridManagerMaestros.EndCount);
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar lista de Maestros de Precios");
				}
			});
		}

		/// <summary>
		/// The server result replaces ListaMaestros with a new container, so the grid has to be
		/// rebound with SetSource before Refresh. Refresh alone would keep showing the old list.
		/// </summary>
		private void readMaestrosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						Datos.ListaMaestros = clientEventArgs.LoadResult<BusinessContainer<MaestroPrecios>>();
						Datos.GridManagerMaestros.SetSource(typeof(MaestroPrecios), Datos.ListaMaestros);
						Datos.GridManagerMaestros.Refresh();
						IsBusy = false;
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar lista de Maestros de Precios");
				}
			});
		}

		/// <summary>
		/// Commits pending grid edits, but only while the grid's ActionGrid flag is false.
		/// buscarMaestros below uses the same flag to decide whether to reload.
		/// </summary>
		public void guardarMaestros()
		{
			if (!Datos.GridManagerMaestros.ActionGrid)
			{
				Datos.GridManagerMaestros.Confirm();
			}
		}

		public void buscarMaestros()
		{
			if (!Datos.GridManagerMaestros.ActionGrid)
				loadMaestros();
		}
		#endregion

		/// <summary>
		/// Returns the selected master as soon as the load is started. The node grid is filled
		/// later, and EndNavegar signals that. If the selection is not a MaestroPrecios,
		/// NodoMaestro becomes null and the Moneda access in loadNodosPresupuesto throws inside
		/// that method's own try block.
		/// </summary>
		public MaestroPrecios navegarMaestroSeleccionado()
		{
			IsBusy = true;
			try
			{
				Datos.NodoMaestro = Datos.GridManagerMaestros.GetSelectedObject() as MaestroPrecios;
				initGridNodosPresupuesto();
				loadNodosPresupuesto();
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al navegar");
			}
			return Datos.NodoMaestro;
		}

		/// <summary>
		/// Same load chain as navegarMaestroSeleccionado, for a given master. refrescar and both
		/// import callbacks use it to reload the root level.
		/// </summary>
		public void navegarMaestro(MaestroPrecios maestro)
		{
			IsBusy = true;
			try
			{
				Datos.NodoMaestro = maestro;
				initGridNodosPresupuesto();
				loadNodosPresupuesto();
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al navegar");
			}
		}

		/// <summary>
		/// The selected master is sent both as the call argument and as user state. The callback
		/// removes the user-state object from ListaMaestros only after the server confirms the
		/// delete.
		/// </summary>
		public void borrarBaseDePreciosSeleccionada()
		{
			try
			{
				var nodoSel = Datos.GridManagerMaestros.GetSelectedObject() as MaestroPrecios;
				BrickControlService.Begin("DeleteMaestroPreciosAndHijos", deleteMaestroPreciosAndHijos_Callback, nodoSel, nodoSel);
				IsBusy = true;
			}
			catch (Exception e)
			{
				InformException = e;
			}
		}

		/// <summary>
		/// IsBusy is cleared before the result is checked. Failures go to InformException with the
		/// exception object itself, not a translated message.
		/// </summary>
		private void deleteMaestroPreciosAndHijos_Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					IsBusy = false;
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						Datos.ListaMaestros.Remove(clientEventArgs.UserState as MaestroPrecios);
						Datos.GridManagerMaestros.Refresh();
					}
					else
					{
						throw (Exception)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception exception)
				{
					InformException = exception;
				}
			});
		}

		#region NodoPresupuesto

		/// <summary>
		/// Rebuilt on every navigation to a master. ClearColumns runs first so repeated calls do
		/// not add duplicate columns. The grid autosaves, has no paging or add row, and shows its
		/// summaries at the bottom.
		/// </summary>
		private void initGridNodosPresupuesto()
		{
			try
			{
				var grid = Datos.GridManagerNodosPresupuesto;
				grid.ClearColumns();
				grid.AvoidEditingKeys = false;
				grid.Autosave = true;
				grid.AllowRecordFilter = false;
				grid.AllowSorting = true;
				grid.AllowGroupBy = false;
				grid.AllowPagination = false;
				grid.UseAddRowFeature = false;
				grid.AllowSumary = true;
				grid.SummaryLocation = GridSummaryLocation.Bottom;
				grid.addImageColumn(COL_IMAGEN, string.Empty, string.Empty, " ", 24, string.Empty, false, true);
				grid.addColumn(COL_CODIGO, string.Empty, string.Empty, "Código", false, false, 12, 90);
				grid.addColumn(COL_UNIDAD_MEDIDA, string.Empty, string.Empty, "UM", false, false, 12, 70);
				grid.addDecimalColumn(COL_UNIDADES, string.Empty, string.Empty, "Ud", false, false, false, 9, 6, 90);
				grid.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, "Descripción", false, false, 200, 270);
				grid.addDecimalColumn(COL_PRECIO_COSTO, string.Empty, string.Empty, "Precio\nCosto", false, false, false, 9, 6, 90);
				grid.addDecimalColumn(COL_TOTAL_COSTO, string.Empty, string.Empty, "Total\nCosto", false, false, true, 9, 6, 130);
				grid.addDecimalColumn(COL_PRECIO_VENTA, string.Empty, string.Empty, "Precio\nVenta", false, false, false, 9, 3, 90);
				grid.addDecimalColumn(COL_TOTAL_VENTA, string.Empty, string.Empty, "Total\nVenta", false, false, true, 9, 6, 130);
				grid.addColumn(COL_CODIGO_CONTRATO, string.Empty, string.Empty, "Código\nContrato", true, false, 3, 90, HorizontalAlignment.Center);
				grid.addColumn(COL_ESTADO, string.Empty, string.Empty, COL_ESTADO, false, true, 30, 160, HorizontalAlignment.Left);
				grid.addColumn(COL_NRO_LINEA, string.Empty, string.Empty, "Nro.\nLinea", false, false, 3, 80, HorizontalAlignment.Center);
				grid.Start();
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al inicializar la grid");
			}
		}

		/// <summary>
		/// First of four chained calls: ReadMonedaByCodigo, CreateNodoPresupuestoRaiz,
		/// ReadUnidadesDeMedida, then ReadNodosPresupuestoRaizBDPrecios. Each callback starts the
		/// next call, so IsBusy stays true until navegarInitCallback or an error.
		/// </summary>
		public void loadNodosPresupuesto()
		{
			IsBusy = true;
			try
			{
				BrickControlService.Begin("ReadMonedaByCodigo", readMonedaByCodigoCallback, null, Datos.NodoMaestro.Moneda);
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al cargar Moneda");
			}
		}

		/// <summary>
		/// Keeps the master's currency in Datos and shows it in the panel title. It then asks the
		/// server to build the root node for the master's IdBaseDatos.
		/// </summary>
		private void readMonedaByCodigoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						Datos.MonedaBBDD = clientEventArgs.LoadResult<Moneda>();
						PanelDocumentTitle = Datos.MonedaBBDD.Descripcion + " [" + Datos.MonedaBBDD.Codigo + "]";
						BrickControlService.Begin("CreateNodoPresupuestoRaiz", createNodoPresupuestoRaizCallback, null, string.Empty, string.Empty, Datos.NodoMaestro.IdBaseDatos, false);
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar Moneda");
				}
			});
		}

		/// <summary>
		/// The root gets Padre = null, which is how refrescar recognises the top level. Its digit
		/// settings are copied into Datos so that new nodes, pastes and rendimiento rounding use
		/// the master's precision.
		/// </summary>
		private void createNodoPresupuestoRaizCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						IsBusy = true;
						Datos.NodoRaiz = clientEventArgs.LoadResult<NodoPresupuesto>();
						Datos.NodoPadre = Datos.NodoRaiz;
						Datos.NodoPadre.Padre = null;
						Datos.DigitosCalculoCosto = Datos.NodoRaiz.DigitosTotalCosto;
						Datos.DigitosCalculoVenta = Datos.NodoRaiz.DigitosTotalVenta;
						Datos.DigitosCantidad = Datos.NodoRaiz.DigitosCantidad;
						Datos.DigitosPCosto = Datos.NodoRaiz.DigitosPCosto;
						Datos.DigitosPVenta = Datos.NodoRaiz.DigitosPVenta;
						BrickControlService.Begin("ReadUnidadesDeMedida", readUnidadesDeMedida, null, string.Empty, 0);
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar datos");
				}
			});
		}

		/// <summary>
		/// Fetched with an empty filter and 0. Only each unit's Codigo is kept, as a plain string
		/// list for the unit-of-measure choices.
		/// </summary>
		private void readUnidadesDeMedida(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						IsBusy = true;
						var items = clientEventArgs.LoadResult<BusinessContainer<UnidadDeMedida>>();
						ItemsUnidadesDeMedida = new ObservableCollection<string>();
						foreach (UnidadDeMedida uni in items)
						{
							ItemsUnidadesDeMedida.Add(uni.Codigo);
						}
						BrickControlService.Begin("ReadNodosPresupuestoRaizBDPrecios", navegarInitCallback, null, Datos.NodoMaestro.IdBaseDatos);
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar datos");
				}
			});
		}

		/// <summary>
		/// Every top-level node gets Padre = root, because the crear… methods and
		/// calcularRendimiento decide what to do from the parent's type. The list is replaced, so
		/// the grid is rebound before Refresh and EndNavegar.
		/// </summary>
		private void navegarInitCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						IsBusy = false;
						Datos.ListaNodosPresupuesto = clientEventArgs.LoadResult<BusinessContainer<NodoPresupuesto>>();
						Datos.NodoPadre = Datos.NodoRaiz;
						Datos.NodoRaiz.Padre = null;
						foreach (var nodo in Datos.ListaNodosPresupuesto)
						{
							nodo.Padre = Datos.NodoRaiz;
						}
						Datos.GridManagerNodosPresupuesto.SetSource(typeof(NodoPresupuesto), Datos.ListaNodosPresupuesto);
						Datos.GridManagerNodosPresupuesto.Refresh();
						if (EndNavegar != null)
						{
							EndNavegar(this, new EventArgs());
						}
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al navegar");
				}
			});
		}

		/// <summary>
		/// Drills into the selected row only when it has a non-blank code and is not a unit price.
		/// The return value is that node, or null when nothing was opened. NodoPadre is set before
		/// the call because navegarCallback assigns it as Padre of every child it loads.
		/// </summary>
		public NodoPresupuesto navegarNodoPresupuestoSeleccionado()
		{
			IsBusy = true;
			NodoPresupuesto nodo = null;
			try
			{
				nodo = (NodoPresupuesto)Datos.GridManagerNodosPresupuesto.GetSelectedObject();
				if (nodo != null && !string.IsNullOrWhiteSpace(nodo.Codigo)
					 && nodo.TipoNodo != TipoNodoPres.UnitarioPrecios
					 && nodo.TipoNodo != TipoNodoPres.UnitarioPrecios)
				{
					Datos.NodoPadre = nodo;
					BrickControlService.Begin("ReadNodosPresupuesto", navegarCallback, null, nodo);
				}
				else
				{
					IsBusy = false;
					nodo = null;
				}
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al navegar");
			}
			return nodo;
		}

		/// <summary>
		/// Rereads the children of a given node and makes it the current parent. refrescar uses it
		/// for any level below the root.
		/// </summary>
		public void navegarNodoPresupuesto(NodoPresupuesto nodo)
		{
			IsBusy = true;
			try
			{
				if (nodo != null && (nodo.TipoNodo != TipoNodoPres.UnitarioPrecios ||
				                     nodo.TipoNodo != TipoNodoPres.UnitarioPrecios))
				{
					Datos.NodoPadre = nodo;
					BrickControlService.Begin("ReadNodosPresupuesto", navegarCallback, null, nodo);
				}
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al navegar");
			}
		}

		/// <summary>
		/// Children get Padre = NodoPadre so later checks see the right parent. Reordering is
		/// allowed only inside a DescompuestoPrecios parent that is neither a partida nor disabled,
		/// the same condition used to allow adding unit prices there. The finally block clears
		/// IsBusy on success and on failure.
		/// </summary>
		private void navegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						Datos.ListaNodosPresupuesto = clientEventArgs.LoadResult<BusinessContainer<NodoPresupuesto>>();
						foreach (var nodo in Datos.ListaNodosPresupuesto)
						{
							nodo.Padre = Datos.NodoPadre;
						}
						Datos.GridManagerNodosPresupuesto.SetSource(typeof(NodoPresupuesto), Datos.ListaNodosPresupuesto);
						Datos.GridManagerNodosPresupuesto.Refresh();
						Datos.GridManagerNodosPresupuesto.AllowReordering = Datos.NodoPadre.TipoNodo == TipoNodoPres.DescompuestoPrecios && !Datos.NodoPadre.IsPartida && !Datos.NodoPadre.Disabled;
						if (EndNavegar != null)
						{
							EndNavegar(this, new EventArgs());
						}
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					MsgException = Translator.Translate("Error al navegar");
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		/// <summary>
		/// The root is the only node with a null Padre. At the top level the whole master chain
		/// reruns; deeper down, only the current parent's children are reread.
		/// </summary>
		public void refrescar()
		{
			if (Datos.NodoPadre.Padre != null)
			{
				navegarNodoPresupuesto(Datos.NodoPadre);
			}
			else
			{
				navegarMaestro(Datos.NodoMaestro);
			}
		}

		public void guardar()
		{
			Datos.GridManagerNodosPresupuesto.Confirm();
		}

		/// <summary>
		/// The server returns a URI for the exported file, which the callback opens in a new
		/// window.
		/// </summary>
		public void exportarBC3()
		{
			try
			{
				IsBusy = true;
				BrickControlService.Begin("ExportarMaestroPreciosBC3", exportarBC3Callback, null, Datos.NodoMaestro.IdBaseDatos);
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al exportar a BC3");
			}
		}

		private void exportarBC3Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						var pathOnlineExportado = clientEventArgs.LoadResult<string>();
						// HtmlPage navigation needs a hosting browser page, so out of browser a
						// hyperlink button's click is used to open the URI instead.
						if (Application.Current.IsRunningOutOfBrowser)
						{
							new MyHyperlinkButton { NavigateUri = new Uri(pathOnlineExportado), TargetName = "_blank" }.ClickMe();
						}
						else
						{
							HtmlPage.Window.Navigate(new Uri(pathOnlineExportado), "_blank");
						}
						IsBusy = false;
					}
					else
					{
						IsBusy = false;
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al exportar a BC3");
				}
			});
		}

		/// <summary>
		/// Sends the file path with the master's IdBaseDatos, the current user's code and an empty
		/// string. The callback reloads the master and reports the import status.
		/// </summary>
		public void importarBC3(string path)
		{
			try
			{
				IsBusy = true;
				BrickControlService.Begin("ImportarMaestroPreciosBC3", importarMaestroBC3Callback, null, path, Datos.NodoMaestro.IdBaseDatos, UserInfo.CurrentUser.Codigo, string.Empty);
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al importar fichero");
			}
		}

		/// <summary>
		/// Maps the returned EstadoImportarBC3 value to a message. Any state not listed keeps
		/// "Importación finalizada.". navegarMaestro sets IsBusy again and starts the reload, so
		/// EndImportarBC3 is raised, with the message as sender, while the reload is still in
		/// progress.
		/// </summary>
		private void importarMaestroBC3Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						IsBusy = false;
						var estadoImportar = (EstadoImportarBC3)clientEventArgs.ReturnValue;
						navegarMaestro(Datos.NodoMaestro);
						var message = "Importación finalizada.";
						switch (estadoImportar)
						{
							case EstadoImportarBC3.HayCapitulosNoVacios_CantCero:
								message = "El archivo BC3 contiene capitulos con cantidades en cero y Orathor no maneja cantidades a nivel de Capítulos, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
								break;
							case EstadoImportarBC3.HayCapitulosNoVacios_CantMayorUno:
								message = "El archivo BC3 contiene capitulos con cantidades mayores a uno y Orathor no maneja cantidades a nivel de Capítulos, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
								break;
							case EstadoImportarBC3.HayUnitarioPorcentual_SinPrecedentes:
								message = "El archivo BC3 contiene descompuestos con unitarios porcentuales sin unitarios que los precedan, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
								break;
							case EstadoImportarBC3.HayUnidadesConFormula:
								message = "El archivo BC3 contiene descompuestos con unidades de medición que incluyen fórmulas, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
								break;
							case EstadoImportarBC3.ErrorDeLectura:
								message = "Error de lectura del archivo BC3";
								break;
							case EstadoImportarBC3.RegistroDuplicado:
								message = "El archivo contiene definciones duplicadas.";
								break;
							case EstadoImportarBC3.RaizDuplicada:
								message = "La raiz del BC3 esta definida mas de una vez.";
								break;
						    case EstadoImportarBC3.DemasiadosNiveles:
						        message = "Demasiados niveles de Capítulos";
						        break;
						}
						if (EndImportarBC3 != null)
						{
							EndImportarBC3(message, null);
						}
					}
					else
					{
						IsBusy = false;
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al importar desde BC3");
				}
			});
		}

        /// <summary>
        /// Same flow as importarBC3, except the server method is ImportarExcelBBDDPrecios and
        /// bCosto is passed through as its last argument.
        /// </summary>
        public void importarExcel(string path, bool bCosto)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ImportarExcelBBDDPrecios", importarMaestroExcelCallback, null, path, Datos.NodoMaestro.IdBaseDatos, UserInfo.CurrentUser.Codigo, bCosto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al importar fichero");
            }
        }

        /// <summary>
        /// The returned EstadoImportarExcel is cast but not used for the message, so success always
        /// reports the same text, through the same EndImportarBC3 event used for BC3.
        /// </summary>
        private void importarMaestroExcelCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        var estadoImportar = (EstadoImportarExcel)clientEventArgs.ReturnValue;
                        navegarMaestro(Datos.NodoMaestro);
                        var message = "Importación finalizada.";
                        if (EndImportarBC3 != null)
                        {
                            EndImportarBC3(message, null);
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al importar fichero");
                }
            });
        }

        /// <summary>
        /// After a save, copies the ids assigned by the server onto local nodes, matching by
        /// Codigo. The lookup tries a level first, then a decomposition, then a unit price. The
        /// first match wins, and the return only ends the lambda for the current object. New levels
        /// carry IdNivel = -1 until this runs.
        /// </summary>
        public void confirmDone(BusinessContainer<BusinessObject> objContainer)
		{
			if (objContainer != null)
			{
				objContainer.ToList().ForEach(obj =>
				{
					var nodo = obj as NodoPresupuesto;
					if (nodo != null)
					{
						var aux = Datos.ListaNodosPresupuesto.FirstOrDefault(nodo2 => nodo2.Elemento is NivelPrecios && nodo2.Codigo == nodo.Codigo);
						if (aux != null)
						{
							(aux.Elemento as NivelPrecios).IdNivel = (nodo.Elemento as NivelPrecios).IdNivel;
							return;
						}
						aux = Datos.ListaNodosPresupuesto.FirstOrDefault(nodo2 => nodo2.Elemento is DescompuestoPrecios && nodo2.Codigo == nodo.Codigo);
						if (aux != null)
						{
							(aux.Elemento as DescompuestoPrecios).IdDescompuesto = (nodo.Elemento as DescompuestoPrecios).IdDescompuesto;
							return;
						}
						aux = Datos.ListaNodosPresupuesto.FirstOrDefault(nodo2 => nodo2.Elemento is UnitarioPrecios && nodo2.Codigo == nodo.Codigo);
						if (aux != null)
						{
							(aux.Elemento as UnitarioPrecios).IdUnitario = (nodo.Elemento as UnitarioPrecios).IdUnitario;
						}
					}
				});
			}
		}
		#endregion

		#region función crear nivel descompuesto y unitario
		/// <summary>
		/// A new level can only be created directly under another level.
		/// </summary>
		public bool puedoAgregarNivelPrecios()
		{
			return Datos.NodoPadre.Elemento is NivelPrecios;
		}

		/// <summary>
		/// The parent must hold a NivelPrecios; otherwise the cast throws and the catch shows the
		/// error, so callers check puedoAgregarNivelPrecios first. IdNivel = -1 marks the level as
		/// unsaved until confirmDone copies the real id.
		/// </summary>
		public void crearNivelPrecios()
		{
			try
			{
				var nodoPadre = Datos.NodoPadre;
				var nivelPadre = (NivelPrecios)nodoPadre.Elemento;
				var nivelPrecios = new NivelPrecios { IdBaseDatos = Datos.NodoMaestro.IdBaseDatos, IdNivelPadre = nivelPadre.IdNivel, IdNivel = -1 };
				var nuevoNodo = new NodoPresupuesto(TipoNodoPres.NivelPrecios) { Padre = nodoPadre, Elemento = nivelPrecios, 
                DigitosTotalCosto = Datos.DigitosCalculoCosto,
                DigitosTotalVenta = Datos.DigitosCalculoVenta
                };
				NuevoNodo = nuevoNodo;
				Datos.GridManagerNodosPresupuesto.Add(nuevoNodo);
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al crear un nuevo nivel");
			}
		}

		/// <summary>
		/// A decomposition can go under a level whose code is not the empty string, or under a
		/// decomposition that is neither a partida nor disabled.
		/// </summary>
		public bool puedoAgregarDescompuestoPrecios()
		{
			var nodoPadre = Datos.NodoPadre;
			return (nodoPadre.Elemento is NivelPrecios && ((NivelPrecios)nodoPadre.Elemento).Codigo!=string.Empty) ||
                   (nodoPadre.Elemento is DescompuestoPrecios && !nodoPadre.IsPartida && !nodoPadre.Disabled);
		}

		/// <summary>
		/// Tipo is "1" when the decomposition hangs directly from a level and "2" when it is nested
		/// in another decomposition. getSourceImagenNodo uses this value to pick the icon.
		/// </summary>
		public void crearDescompuestoPrecio()
		{
			try
			{
				var nodoPadre = Datos.NodoPadre;
				var descompuestoPr = new DescompuestoPrecios { IdBaseDatos = Datos.NodoMaestro.IdBaseDatos };
				descompuestoPr.Tipo = nodoPadre.TipoNodo == TipoNodoPres.NivelPrecios ? "1" : "2";
				var nuevoNodo = new NodoPresupuesto(TipoNodoPres.DescompuestoPrecios)
				{
					Padre = nodoPadre,
					Elemento = descompuestoPr,
					DigitosTotalCosto = Datos.DigitosCalculoCosto,
					DigitosTotalVenta = Datos.DigitosCalculoVenta
				};
				NuevoNodo = nuevoNodo;
				Datos.GridManagerNodosPresupuesto.Add(nuevoNodo);
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al crear un nuevo descompuesto");
			}
		}

		/// <summary>
		/// The local nuevoNodo is the existing DescompuestoPrecios element of NuevoNodo. It is
		/// updated in place with the master record's ids, code, partida and long description,
		/// rather than replaced by the read object. Tipo is recomputed from the current parent with
		/// the same rule as crearDescompuestoPrecio, and Origen.Maestro marks the row as taken from
		/// the master.
		/// </summary>
		public void insertDescompuestoPrecioDesdeMaestro(DescompuestoPrecios descompPr)
		{
			var nuevoNodo = (DescompuestoPrecios)NuevoNodo.Elemento;
			NuevoNodo.Codigo = descompPr.Codigo;
			NuevoNodo.Descripcion = descompPr.Descripcion;
			NuevoNodo.PrecioCosto = descompPr.PrecioCompra;
			NuevoNodo.PrecioVenta = descompPr.PrecioVenta;
			NuevoNodo.ProdDiaria = descompPr.ProduccionDiaria;
			NuevoNodo.UnidadMedida = descompPr.UnidadMedida;

			nuevoNodo.IdBaseDatos = descompPr.IdBaseDatos;
			nuevoNodo.IdDescompuesto = descompPr.IdDescompuesto;
			nuevoNodo.Codigo = descompPr.Codigo;
			nuevoNodo.Partida = descompPr.Partida;
		    nuevoNodo.DescripcionLarga = descompPr.DescripcionLarga;
			nuevoNodo.Tipo = Datos.NodoPadre.TipoNodo == TipoNodoPres.NivelPrecios ? "1" : "2";
			NuevoNodo.Elemento = nuevoNodo;
			NuevoNodo.Origen = Origen.Maestro;
		}

		/// <summary>
		/// A unit price can go under any level, or under a decomposition that is neither a partida
		/// nor disabled.
		/// </summary>
		public bool puedoAgregarUnitarioPrecios()
		{
			var nodoPadre = Datos.NodoPadre;
			return (nodoPadre.TipoNodo == TipoNodoPres.DescompuestoPrecios && !nodoPadre.IsPartida && !nodoPadre.Disabled) ||
				   nodoPadre.TipoNodo == TipoNodoPres.NivelPrecios;
		}

		/// <summary>
		/// Under a level, the unit takes the level's IdNivel and IdDescompuesto = -1. Under a
		/// decomposition, it takes that decomposition's id and an Orden one past the highest Orden
		/// in the list. For example, existing orders 1, 2 and 5 give 6, and an empty list gives 1.
		/// </summary>
		public void crearUnitarioPrecio(string sTipoUnitario)
		{
			try
			{
				var nodoPadre = Datos.NodoPadre;
				var unitarioPr = new UnitarioPrecios
				{
					IdBaseDatos = Datos.NodoMaestro.IdBaseDatos,
					Naturaleza = sTipoUnitario
				};
				if (nodoPadre.TipoNodo == TipoNodoPres.NivelPrecios)
				{
					var padre = (NivelPrecios)nodoPadre.Elemento;
					unitarioPr.IdNivel = padre.IdNivel;
					unitarioPr.IdDescompuesto = -1;
				}
				else
				{
					var padre = (DescompuestoPrecios)nodoPadre.Elemento;
					unitarioPr.IdDescompuesto = padre.IdDescompuesto;
					if (Datos.ListaNodosPresupuesto.Count(n => n.Elemento is UnitarioPrecios) > 0)
					{
						unitarioPr.Orden = Datos.ListaNodosPresupuesto.Where(n => n.Elemento is UnitarioPrecios).Max(n => ((UnitarioPrecios)n.Elemento).Orden) + 1;
					}
					else
					{
						unitarioPr.Orden = 1;
					}

				}
				NuevoNodo = new NodoPresupuesto(TipoNodoPres.UnitarioPrecios)
				{
					Padre = nodoPadre,
					Elemento = unitarioPr,
					DigitosTotalCosto = Datos.DigitosCalculoCosto,
					DigitosTotalVenta = Datos.DigitosCalculoVenta
				};
				Datos.GridManagerNodosPresupuesto.Add(NuevoNodo);
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al crear un unitario");
			}
		}

		/// <summary>
		/// Here the master's UnitarioPrecios becomes the node's element. Its IdNivel,
		/// IdDescompuesto and Orden are first overwritten with those of the placeholder element, so
		/// the unit keeps its place under the current parent. A percentage unit gets its
		/// rendimiento without confirming, and EndReadUnitario hands the node to the view.
		/// </summary>
		public void insertUnitarioPrecioDesdeMaestro(UnitarioPrecios unitarioPr)
		{
			var nuevoNodo = (UnitarioPrecios)NuevoNodo.Elemento;
			NuevoNodo.Codigo = unitarioPr.Codigo;
			NuevoNodo.UnidadMedida = unitarioPr.UnidadMedida;
			NuevoNodo.Descripcion = unitarioPr.Descripcion;
			NuevoNodo.PrecioCosto = unitarioPr.PrecioCompra;
			NuevoNodo.PrecioVenta = unitarioPr.PrecioVenta;
			
			NuevoNodo.DigitosCantidad = Datos.DigitosCantidad;
			NuevoNodo.DigitosTotalCosto = Datos.DigitosCalculoCosto;
			NuevoNodo.DigitosTotalVenta = Datos.DigitosCalculoVenta;

			nuevoNodo.IdBaseDatos = unitarioPr.IdBaseDatos;
			nuevoNodo.IdUnitario = unitarioPr.IdUnitario;
			nuevoNodo.Codigo = unitarioPr.Codigo;
			nuevoNodo.Naturaleza = unitarioPr.Naturaleza;
		    nuevoNodo.DescripcionLarga = unitarioPr.DescripcionLarga;
			nuevoNodo.UnidadMedida = unitarioPr.UnidadMedida;

			unitarioPr.IdNivel = nuevoNodo.IdNivel;
			unitarioPr.IdDescompuesto = nuevoNodo.IdDescompuesto;
			unitarioPr.Orden = nuevoNodo.Orden;

			NuevoNodo.Elemento = unitarioPr;
			NuevoNodo.Origen = Origen.Maestro;

			if (unitarioPr.IsPorcentual)
			{
				calcularRendimiento(NuevoNodo, false);
			}

			if (EndReadUnitario != null)
			{
				EndReadUnitario(NuevoNodo, null);
			}
		}

		/// <summary>
		/// The node is marked Modified so it is saved, and added as NuevoNodo. calcularRendimiento
		/// runs with confirm left at true, so summaries are refreshed and the grid confirmed right
		/// away. The element's own placement fields are used as given.
		/// </summary>
		public void insertarRecursoPorcentual(UnitarioPrecios unitarioPrecios)
		{

			var nuevoNodo = new NodoPresupuesto(TipoNodoPres.UnitarioPrecios) { Padre = Datos.NodoPadre, Elemento = unitarioPrecios };
			nuevoNodo.DigitosCantidad = Datos.DigitosCantidad;
			nuevoNodo.DigitosTotalCosto = Datos.DigitosCalculoCosto;
			nuevoNodo.DigitosTotalVenta = Datos.DigitosCalculoVenta;
			nuevoNodo.PersistenceState = PersistenceStateEnum.Modified;
			NuevoNodo = nuevoNodo;
			Datos.GridManagerNodosPresupuesto.Add(NuevoNodo);
			calcularRendimiento(nuevoNodo);
		}

		/// <summary>
		/// Recomputes every percentage unit in the current list. confirm is forwarded, so callers
		/// that confirm once at the end pass false.
		/// </summary>
		public void actualizarRendimientos(bool confirm = true)
		{
			Datos.ListaNodosPresupuesto
							.Where(n => n.Elemento is UnitarioPrecios && ((UnitarioPrecios)n.Elemento).IsPorcentual).ToList()
							.ForEach(n => calcularRendimiento(n, confirm));
		}

		/// <summary>
		/// Only runs when the parent is a decomposition. The unit's code is read as an optional
		/// "naturaleza#" prefix and a code part before '%'. For example, "MAT#01%" gives naturaleza
		/// "MAT" and codigo "01", while "%" gives an empty code and no naturaleza, which sums every
		/// earlier line. Only unit prices with a lower Orden contribute their TotalCosto.
		/// </summary>
		private void calcularRendimiento(NodoPresupuesto nodo, bool confirm = true)
		{
			if (nodo.Padre.TipoNodo == TipoNodoPres.DescompuestoPrecios)
			{
				var naturaleza = ((UnitarioPrecios)nodo.Elemento).Codigo.Contains('#') ? ((UnitarioPrecios)nodo.Elemento).Codigo.Split('#')[0] : null;
				var codigo = ((UnitarioPrecios)nodo.Elemento).Codigo.Contains('#') ? ((UnitarioPrecios)nodo.Elemento).Codigo.Split('#')[1].Split('%')[0] : ((UnitarioPrecios)nodo.Elemento).Codigo.Split('%')[0];
				decimal total;
				total = 0;

				Datos.ListaNodosPresupuesto
								.Where(n => n.Elemento is UnitarioPrecios && ((UnitarioPrecios)n.Elemento).Orden < ((UnitarioPrecios)nodo.Elemento).Orden).ToList()
								.ForEach(n =>
								{
									var datosPr = (UnitarioPrecios)n.Elemento;
									if (!datosPr.IsPorcentual)
									{
										// Ordinary lines match on a code prefix, on naturaleza, or
										// on both when both are given.
										if (!string.IsNullOrWhiteSpace(codigo) && !string.IsNullOrWhiteSpace(naturaleza)) // Existen tanto el código como la naturaleza
										{
											if (datosPr.Codigo.StartsWith(codigo) && datosPr.isNaturalezaEq(naturaleza))
											{
												total += n.TotalCosto;
											}
										}
										else if (!string.IsNullOrWhiteSpace(codigo))  // Solo existe código
										{
											if (datosPr.Codigo.StartsWith(codigo))
											{
												total += n.TotalCosto;
											}
										}
										else if (!string.IsNullOrWhiteSpace(naturaleza))  // Solo existe naturaleza
										{
											if (datosPr.isNaturalezaEq(naturaleza))
											{
												total += n.TotalCosto;
											}
										}
										else // no existen ni el código ni la naturaleza, suma todo
										{
											total += n.TotalCosto;
										}
									}
									else
									{
										// Earlier percentage lines are compared without their
										// prefix. The greedy ".*#" drops everything up to the last
										// '#', so "MAT#01%" is tested as "01%". Naturaleza is
										// checked only when there is no code part.
										if (!string.IsNullOrWhiteSpace(codigo)) // Si existe el código (resto puede existir o no)
										{
											var cod = datosPr.Codigo.Contains("#") ? Regex.Replace(datosPr.Codigo, ".*#", string.Empty) : datosPr.Codigo;
											if (cod.StartsWith(codigo))
											{
												total += n.TotalCosto;
											}
										}
										else if (!string.IsNullOrWhiteSpace(naturaleza))  // Solo existe naturaleza
										{
											if (datosPr.isNaturalezaEq(naturaleza))
											{
												total += n.TotalCosto;
											}
										}
										else  // ni el código ni la naturaleza, suma todo
										{
											total += n.TotalCosto;
										}
									}
								});
				// The total is divided by 100 and rounded to DigitosCantidad, with halves rounded
				// away from zero. For example, matching totals 250 and 130.5 give 380.5, which is
				// 3.805 and rounds to 3.81 with two digits.
				nodo.Rendimiento = MathExt.Round(total / 100, nodo.DigitosCantidad, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
				// Batch callers pass false and then refresh summaries and confirm once themselves.
				if (confirm)
				{
					Datos.GridManagerNodosPresupuesto.RefreshSummaries();
					Datos.GridManagerNodosPresupuesto.Confirm();
				}
			}
		}
		#endregion

		#region función cambiar la naturaleza del unitario
		/// <summary>
		/// True only when the selected row is a unit price and the current parent is neither a
		/// partida nor disabled.
		/// </summary>
		public bool puedoCambiarNaturalezaUnitarioPrecios()
		{
			var  nodoPadre = Datos.NodoPadre;
			var nodo = (NodoPresupuesto)Datos.GridManagerNodosPresupuesto.GetSelectedObject();
			return nodo != null && nodo.TipoNodo == TipoNodoPres.UnitarioPrecios && !nodoPadre.IsPartida && !nodoPadre.Disabled;
		}

		/// <summary>
		/// Does nothing when the nature is unchanged. Otherwise the icon is updated and the node is
		/// marked modified. Every percentage line is recomputed, because naturaleza filters decide
		/// which lines they sum, and a single summary refresh and confirm follows.
		/// </summary>
		public void cambiarNaturalezaUnitarioPrecio(string sTipoUnitario)
		{
			try
			{
				var nodo = (NodoPresupuesto)Datos.GridManagerNodosPresupuesto.GetSelectedObject();
				var unitarioPr = (UnitarioPrecios)nodo.Elemento;
				if (unitarioPr.Naturaleza != sTipoUnitario)
				{
					unitarioPr.Naturaleza = sTipoUnitario;
					nodo.Imagen = getSourceImagenNodo(nodo);
					nodo.setModified();
					actualizarRendimientos(false);
					Datos.GridManagerNodosPresupuesto.RefreshSummaries();
					Datos.GridManagerNodosPresupuesto.Confirm();
				}
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al cambiar la naturaleza de un unitario");
			}
		}
		#endregion

		/// <summary>
		/// After a code is entered on NuevoNodo, looks up the master record with that code in the
		/// same IdBaseDatos. A match fills the node; otherwise the node is marked manual. Levels
		/// are not looked up. ErrorCode is cleared before each lookup.
		/// </summary>
		public void procesarCodigo(string codigo)
		{
			if (_procesarCodigo)
			{
				try
				{
					switch (NuevoNodo.TipoNodo)
					{
						case TipoNodoPres.DescompuestoPrecios:
							IsBusy = true;
							var descompuestoPr = (DescompuestoPrecios)NuevoNodo.Elemento;
							NuevoNodo.ErrorCode = string.Empty;
							BrickControlService.Begin("ReadDescompuestoPrecios", readDescompuestoPreciosCallback, null, descompuestoPr.IdBaseDatos, descompuestoPr.Codigo);
							break;
						case TipoNodoPres.UnitarioPrecios:
							IsBusy = true;
							var unitarioPr = (UnitarioPrecios)NuevoNodo.Elemento;
							NuevoNodo.ErrorCode = string.Empty;
							BrickControlService.Begin("ReadUnitarioPrecios", readUnitarioPreciosCallback, null, unitarioPr.IdBaseDatos, unitarioPr.Codigo);
							break;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al procesar el nuevo código");
				}
			}
			else
			{
				_procesarCodigo = true;
			}

		}

		/// <summary>
		/// A null result means the code is not in the master, so IdDescompuesto is reset to 0 and
		/// the node stays manual. IsBusy is cleared at the end on every path.
		/// </summary>
		private void readDescompuestoPreciosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						var descompPr = clientEventArgs.LoadResult<DescompuestoPrecios>();
						if (descompPr != null)
						{
							insertDescompuestoPrecioDesdeMaestro(descompPr);
						}
						else
						{
							IsBusy = false;
							((DescompuestoPrecios)NuevoNodo.Elemento).IdDescompuesto = 0;
							NuevoNodo.Origen = Origen.Manual;
						}
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar datos");
				}
				IsBusy = false;
			});
		}

		/// <summary>
		/// Same as the decomposition callback: a null result leaves the node manual. A match goes
		/// through insertUnitarioPrecioDesdeMaestro, which may compute a rendimiento and raise
		/// EndReadUnitario.
		/// </summary>
		private void readUnitarioPreciosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						var unitarioPr = clientEventArgs.LoadResult<UnitarioPrecios>();
						if (unitarioPr != null)
						{
							insertUnitarioPrecioDesdeMaestro(unitarioPr);
						}
						else
						{
							IsBusy = false;
							NuevoNodo.Origen = Origen.Manual;
						}
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al cargar datos");
				}
				IsBusy = false;
			});
		}

		/// <summary>
		/// Gives unit-price rows consecutive NumeroLinea values in list order, so three units
		/// become 1, 2 and 3; other rows keep theirs. Percentage rendimientos are then recomputed
		/// without confirming, and a single summary refresh and confirm follows.
		/// </summary>
		public void actualizarOrden()
		{
			if (Datos.ListaNodosPresupuesto != null)
			{
				int orden = 0;
				Datos.ListaNodosPresupuesto.ToList().ForEach(nodo =>
					{
						if (nodo.Elemento is UnitarioPrecios)
						{
							nodo.NumeroLinea = ++orden;
						}
					});
				Datos.ListaNodosPresupuesto.ToList().ForEach(nodo =>
				{
					if (nodo.Elemento is UnitarioPrecios && ((UnitarioPrecios)nodo.Elemento).IsPorcentual)
					{
						calcularRendimiento(nodo, false);
					}
				});
				Datos.GridManagerNodosPresupuesto.RefreshSummaries();
				Datos.GridManagerNodosPresupuesto.Confirm();
			}
		}

		#region eliminar partida
		/// <summary>
		/// False when nothing is selected. Otherwise true only for a decomposition currently marked
		/// as a partida.
		/// </summary>
		public bool puedoQuitarPartida()
		{
			var resul = false;
			var nodo = (NodoPresupuesto)Datos.GridManagerNodosPresupuesto.GetSelectedObject();
			if (nodo != null)
			{
				resul = nodo.TipoNodo == TipoNodoPres.DescompuestoPrecios && nodo.IsPartida;
			}
			return resul;
		}

		/// <summary>
		/// Only chapters and decompositions can become a partida. HayCambioPrecio flags that the
		/// price changed.
		/// </summary>
		public void setPartida(NodoPresupuesto nodo)
		{
			if (nodo.TipoNodo == TipoNodoPres.Capitulo || nodo.TipoNodo == TipoNodoPres.DescompuestoPrecios)
			{
				nodo.SetPartida();
				nodo.HayCambioPrecio = true;
			}
		}

		/// <summary>
		/// The IsBusy check means a second call made while a request is running does nothing. The
		/// node is kept in NodoEditPartida so the callback can write the cost price that the server
		/// computes for it.
		/// </summary>
		public void quitarPartida()
		{
			try
			{
				NodoEditPartida = null;
				if (!IsBusy)
				{
					IsBusy = true;
					NodoEditPartida = (NodoPresupuesto)Datos.GridManagerNodosPresupuesto.GetSelectedObject();
					if (NodoEditPartida != null)
					{
						NodoEditPartida.QuitarPartida();
						NodoEditPartida.HayCambioPrecio = true;
						BrickControlService.Begin("GetPrecioCosto", quitarPartidaCallback, null, NodoEditPartida);
					}
				}
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al quitar partida");
			}
		}

		/// <summary>
		/// Stores the returned cost and marks the node Modified so the change is saved. IsBusy is
		/// cleared after both success and failure.
		/// </summary>
		private void quitarPartidaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						NodoEditPartida.PrecioCosto = clientEventArgs.LoadResult<decimal>();
						NodoEditPartida.PersistenceState = PersistenceStateEnum.Modified;
						Datos.GridManagerNodosPresupuesto.Refresh();
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					MsgException = Translator.Translate("Error al quitar partida");
				}
				IsBusy = false;
			});
		}
		#endregion

		public event EventHandler EndPaste;
		/// <summary>
		/// Copies the given nodes under NodoPadre on the server, with the master's quantity and
		/// price digits and an empty new code. pegarComo below passes a caller-supplied code
		/// instead, and both share pegarCallback.
		/// </summary>
		public void pegar(List<NodoPresupuesto> nodos,bool lineasMedicion)
		{
			try
			{
				IsBusy = true;
				BrickControlService.Begin("CopiarNodosPresupuesto", pegarCallback, null, Datos.NodoPadre, nodos, Datos.DigitosCantidad, Datos.DigitosPCosto, Datos.DigitosPVenta, string.Empty,lineasMedicion);
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al pegar datos");
			}
		}

		public void pegarComo(List<NodoPresupuesto> nodos, string newCodigo, bool lineasMedicion)
		{
			try
			{
				IsBusy = true;
				BrickControlService.Begin("CopiarNodosPresupuesto", pegarCallback, null, Datos.NodoPadre, nodos, Datos.DigitosCantidad, Datos.DigitosPCosto, Datos.DigitosPVenta, newCodigo,lineasMedicion);
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Translator.Translate("Error al pegar datos");
			}
		}

		/// <summary>
		/// The view is reloaded only when the result has an Error equal to the empty string.
		/// EndPaste still fires, with the result (which may be null) as sender, so the view can
		/// report errors.
		/// </summary>
		private void pegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						IsBusy = false;
						var result = clientEventArgs.ReturnValue as ResultadoCopia;
						if (result != null && result.Error == string.Empty)
						{
							refrescar();
						}
						if (EndPaste != null)
						{ EndPaste(result, new EventArgs()); }
					}
					else
					{
						throw (FaultException)clientEventArgs.ReturnValue;
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Translator.Translate("Error al pegar datos");
				}
			});
		}

		public void confirmarDescripcionLarga()
		{
			Datos.GridManagerNodosPresupuesto.Confirm();
		}

		/// <summary>
		/// Chooses the icon path from the node type. A decomposition with Tipo "1" and one with any
		/// other Tipo get different icons. A unit's naturaleza is trimmed first, so " MAT " gives
		/// the materials icon. Any other naturaleza or node type returns the empty string.
		/// </summary>
		public string getSourceImagenNodo(NodoPresupuesto objNodo)
		{
			var source = string.Empty;
			try
			{
				switch (objNodo.TipoNodo)
				{
					case TipoNodoPres.NivelPrecios:
						source = "/SolnoRen;component/Imagenes/Presupuestos/capitulo.png";
						break;
					case TipoNodoPres.DescompuestoPrecios:
						source = ((DescompuestoPrecios)objNodo.Elemento).Tipo == "1" ? "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png" : "/SolnoRen;component/Imagenes/Presupuestos/descompuesto2.png";
						break;
					case TipoNodoPres.UnitarioPrecios:
						switch (((UnitarioPrecios)objNodo.Elemento).Naturaleza.Trim())
						{
							case "MAO":
								source = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
								break;
							case "MAQ":
								source = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
								break;
							case "MAT":
								source = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
								break;
							case "GGE":
								source = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
								break;
						}
						break;
				}
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al asignar imagenes a una linea");
			}
			return source;
		}

		#endregion

		/// <summary>
		/// Asks ContenedorPantallasManager to close the screen registered under this view model's
		/// ScreenId.
		/// </summary>
		public void Close()
		{
			try
			{
				ContenedorPantallasManager.cerrarPantalla(ScreenId);
			}
			catch (Exception)
			{
				MsgException = Translator.Translate("Error al cerrar formulario");
			}
		}
	}
}
