/*
 * View model for a currency settings screen that drives one shared GridManager in two modes: the
 * list of currencies and, for a chosen currency, its associated currency configurations. Each mode
 * first rebuilds the grid's columns and then loads data in two asynchronous service steps. A count
 * call sets the grid's total, and its callback requests the page between the grid's begin and end
 * counts. Both callbacks run their work on the UI thread, and IsBusy stays set from the first
 * request until the page arrives or a step fails. Failures are caught and reported as a translated
 * text in MsgException. GrdMgr is not created here, so it must be assigned before navegar or any
 * grid method runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;
using GridSummaryLocation = Zalvovex.BrickControl.Presentation.GridManager.GridSummaryLocation;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Monedas
{
	public class MonedasViewModel : ViewModelBase
	{
		public Uri Uri
		{
			get { return uri; }
			set
			{
				uri = value;
				OnPropertyChanged("Uri");
			}
		}

		public string Header
		{
			get { return header; }
			set
			{
				header = value;
				OnPropertyChanged("Header");
			}
		}

		public string Filtro
		{
			get { return filtro; }
			set
			{
				filtro = value;
				OnPropertyChanged("Filtro");
			}
		}

		public GridManager GrdMgr { get; set; }

		public Pantalla PantallaActiva
		{
			get { return pantallaActiva; }
			set
			{
				pantallaActiva = value;
				OnPropertyChanged("Pantalla");
			}
		}



		/// <summary>
		/// The getter prefers the grid's current selection when it is a Moneda and caches it in the
		/// field. Otherwise it returns the last stored value. In the associated-currencies mode the
		/// grid holds MonedaConfiguracion rows, so the currency stored by loadGridMonedasAsociadas
		/// is kept.
		/// </summary>
		public Moneda MonedaActiva
		{
			get
			{
                if (GrdMgr.GetSelectedObject() is Moneda)
                    monedaActiva = (GrdMgr.GetSelectedObject()) as Moneda;
                return monedaActiva;
			}
			set
			{
				monedaActiva = value;
				OnPropertyChanged("MonedaActiva");
			}
		}

		public MonedaConfiguracion MonedaConfiguracionActiva
		{
			get { return monedaConfiguracionActiva; }
			set
			{
				monedaConfiguracionActiva = value;
				OnPropertyChanged("MonedaConfiguracionActiva");
			}
		}

		/// <summary>
		/// Confirm is called only when the grid reports pending changes, so with no edits nothing
		/// is sent and IsBusy is left as it was.
		/// </summary>
		public void confirmar()
		{
		    try
		    {
    			if (GrdMgr.HasDataChanged)
    			{
    				GrdMgr.Confirm();
    				IsBusy = true;
                }
		    }
		    catch (Exception)
		    {
                MsgException = Translator.Translate("Error al Confirmar.");
		    }
			
		}

		#region Constructores

		/// <summary>
		/// Titles are translated once per instance, when the field initialisers run.
		/// </summary>
		private string TITULO_MONEDAS = Translator.Translate("Monedas");
		private string TITULO_MONEDAS_ASOCIADAS = Translator.Translate("Monedas Asociadas");
		/// <summary>
		/// Column keys passed to GrdMgr. COL_SIMBOLOS holds the same text as COL_SIMBOLO and is
		/// used by the associated-currencies grid.
		/// </summary>
		private const string COL_CODIGO = "Codigo";
		private const string COL_DESCRIPCION = "Descripcion";
		private const string COL_SIMBOLO = "Simbolo";
		private const string COL_DECIMALES = "Decimales";
		private const string COL_FRACCIONDECIMAL = "FraccionDecimal";
		private const string COL_INTERVALOCOTIZACION = "IntervaloCotizacion";
		public const string COL_MONEDAORIGEN = "MonedaOrigen";
		private const string COL_SIMBOLOS = "Simbolo";
		public const string COL_SIGNO = "Signo";
		private BusinessContainer<Moneda> containerMoneda;
		private BusinessContainer<MonedaConfiguracion> containerMonedaConfig;
		/// <summary>
		/// Options for the quotation interval combo column, filled by the constructor with the
		/// values 1 to 365.
		/// </summary>
		private ObservableCollection<KeyValuePair<object, object>> itemsTipoPagos;
		private ObservableCollection<KeyValuePair<object, object>> itemsDecimales;
		private Uri uri;
		private string header;
		private Pantalla pantallaActiva;
		private Moneda monedaActiva;
		private MonedaConfiguracion monedaConfiguracionActiva;
		private string filtro=string.Empty;

		public MonedasViewModel()
        {
            containerMoneda = new BusinessContainer<Moneda>();
            containerMonedaConfig = new BusinessContainer<MonedaConfiguracion>();

            // The decimals combo offers a single choice, 2, stored with equal key and value.
            itemsDecimales = new ObservableCollection<KeyValuePair<object, object>>();
            itemsDecimales.Add(new KeyValuePair<object, object>(2, 2));
            
            itemsTipoPagos = new ObservableCollection<KeyValuePair<object, object>>();
            // Builds 365 entries, where both key and value are the day count, for example (30,
            // 30).
            for (var i = 1; i <= 365; i++)
                itemsTipoPagos.Add(new KeyValuePair<object, object>(i, i));
         
            Uri = new Uri("/SolnoRen;component/Imagenes/GeneralSettings/Currencies.png", UriKind.Relative);
            Header = TITULO_MONEDAS;
		}

		#endregion

		/// <summary>
		/// Resets the header to the currency list, then rebuilds the grid's columns before loading,
		/// because the same grid may still hold the associated-currencies layout.
		/// </summary>
		public void navegar()
		{
		    try
		    {
		        Header = TITULO_MONEDAS;
                initGridMonedas();
                loadGridMonedas();
		    }
		    catch (Exception)
		    {
                MsgException = Translator.Translate("Error al cargar monedas");
		    }
            
		}

		#region Monedas

		/// <summary>
		/// Clearing columns comes first because GrdMgr is shared by both modes. Start is called
		/// only after all settings and columns are in place.
		/// </summary>
		public void initGridMonedas()
		{
			GrdMgr.ClearColumns();
			GrdMgr.UseAddRowFeature = true;
			GrdMgr.Autosave = false;
			GrdMgr.AllowRecordFilter = true;
			GrdMgr.AllowSorting = true;
			GrdMgr.AllowGroupBy = true;
			// The page size comes from the current user's settings and applies to both modes.
			GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
			GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;
			GrdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, Translator.Translate("Código"), true, false, 5, 100);
			GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Descripción"), false,
			                 false, 30, 160);
			GrdMgr.addColumn(COL_SIMBOLO, string.Empty, string.Empty, Translator.Translate("Símbolo"), false, false, 3,
			                 100);
			GrdMgr.addComboBoxColumn(COL_DECIMALES, string.Empty, string.Empty,
			                         Translator.Translate("Cantidad\nDecimales"), itemsDecimales, 160,
			                         TextAlignment.Right);
			GrdMgr.addColumn(COL_FRACCIONDECIMAL, string.Empty, string.Empty, Translator.Translate("Nombre\nFracción Decimal"),
			                 false, false, 20, 150);
			GrdMgr.addComboBoxColumn(COL_INTERVALOCOTIZACION, string.Empty, string.Empty,
			                         Translator.Translate("Intervalo\nCotizaciones (días)"), itemsTipoPagos, 200, TextAlignment.Right);
			GrdMgr.Start();
		}

		/// <summary>
		/// First load step: asks the service for the number of currencies matching Filtro. IsBusy
		/// is set only after Begin returns, so if Begin throws, the busy flag is never raised.
		/// </summary>
		public void loadGridMonedas()
		{
            try
            {
				BrickControlService.Begin("CountMoneda",
				                          countMonedaCallback, null, Filtro);
				IsBusy = true;
            }
		    catch (Exception)
		    {
                MsgException = Translator.Translate("Error al cargar monedas");
		    }
            
		}

		/// <summary>
		/// ReturnValue is either the count or an exception. A returned exception is rethrown so
		/// that the catch clears IsBusy and shows the message. If the exception is not a
		/// FaultException, the cast throws instead, with the same outcome. On success, the second
		/// request reuses the same Filtro and the grid's page window.
		/// </summary>
		private void countMonedaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
            UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
				{
					GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
					BrickControlService.Begin("ReadMonedaPagination", readMonedaPaginationCallback, null,
											  Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
				}
				else
				{
                    throw ((FaultException)clientEventArgs.ReturnValue);
                }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar monedas");
                    }
                }));
		}

		/// <summary>
		/// IsBusy is cleared before the result is checked, so it goes down whether the page loads
		/// or fails. The container field is replaced by the loaded page and rebound as the grid
		/// source.
		/// </summary>
		private void readMonedaPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
				{
                    try
                    {
                        IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            containerMoneda = clientEventArgs.LoadResult<BusinessContainer<Moneda>>();
                            GrdMgr.SetSource(typeof(Moneda), containerMoneda);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            throw ((FaultException)clientEventArgs.ReturnValue);
                        }
                    }
                    catch (Exception)
                    {

                        MsgException = Translator.Translate("Error al cargar monedas");
                    }
                   
				}));
		}

		#endregion

		#region Monedas Asociadas

		/// <summary>
		/// Takes an untyped node and does nothing unless it is a Moneda. MonedaActiva must be set
		/// before loading, because both service calls send its Codigo.
		/// </summary>
		public void loadGridMonedasAsociadas(object nodo)
		{
		    try
		    {
                if (nodo is Moneda)
                {
                    Header = TITULO_MONEDAS_ASOCIADAS;
                    MonedaActiva = nodo as Moneda;
                    PantallaActiva = Pantalla.MonedasAsociadas;
                    initGridMonedasAsociadas();
                    loadGridMonedasAsociadas();
                }
		    }
		    catch (Exception)
		    {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar monedas asociadas.");
		    }
		}

		/// <summary>
		/// The same reset-then-Start order as the currency grid, but with a search column for the
		/// origin currency.
		/// </summary>
		private void initGridMonedasAsociadas()
		{
			GrdMgr.ClearColumns();
			GrdMgr.UseAddRowFeature = true;
			GrdMgr.Autosave = false;
			GrdMgr.AllowRecordFilter = true;
			GrdMgr.AllowSorting = true;
			GrdMgr.AllowGroupBy = true;
			GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
			GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.addTextSearchColumn(COL_MONEDAORIGEN, string.Empty, string.Empty, Translator.Translate("Moneda"), "Moneda", true, false, 100, null);
			GrdMgr.addColumn(COL_SIMBOLOS, string.Empty, string.Empty, Translator.Translate("Símbolo"), false, true, 3, 100);
			GrdMgr.addColumn(COL_SIGNO, string.Empty, string.Empty, Translator.Translate("Tipo Conversión"), false, false, 0, 300);

			GrdMgr.Start();
		}

		/// <summary>
		/// First load step for the associated grid: counts the configurations of the active
		/// currency that match Filtro.
		/// </summary>
		public void loadGridMonedasAsociadas()
		{
            try
            {
				BrickControlService.Begin("CountMonedaConfiguracion",
				                          countMonedaConfiguracionCallbak, null, MonedaActiva.Codigo, Filtro);
				IsBusy = true;
            }
		    catch (Exception)
		    {
                MsgException = Translator.Translate("Error al cargar monedas asociadas");
		    }
            
		}

		/// <summary>
		/// Follows the same pattern as countMonedaCallback, scoped to MonedaActiva.Codigo and
		/// Filtro for both the count and the page request.
		/// </summary>
		private void countMonedaConfiguracionCallbak(object sender,
		                                             ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
				{
					GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
					BrickControlService.Begin("ReadMonedaConfiguracionPagination",
											  readMonedaConfiguracionPaginationCallback, null, MonedaActiva.Codigo, Filtro,
											  GrdMgr.BeginCount, GrdMgr.EndCount);
				}
				else
				{
                    throw ((FaultException)clientEventArgs.ReturnValue);
                }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar monedas asociadas");
                    }
                }));
		}

		/// <summary>
		/// Maps each row's stored Signo to its combo selection: "/" selects the first conversion
		/// type, "*" selects the second, and anything else gets a blank pair. Each row is then
		/// marked unchanged after this assignment. A null Signo throws, which is caught and
		/// reported, and the grid is left unchanged.
		/// </summary>
		private void readMonedaConfiguracionPaginationCallback(object sender,
		                                                       ServiceClient<IBrickControlServices>.ClientEventArgs
		                                                       	clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            containerMonedaConfig = clientEventArgs.LoadResult<BusinessContainer<MonedaConfiguracion>>();
                            foreach (MonedaConfiguracion mc in containerMonedaConfig)
                            {
                                if (mc.Signo.Equals("/"))
                                {
                                    mc.SelectedTipoConversion = mc.ItemsTipoConversion[0];
                                }
                                else if (mc.Signo.Equals("*"))
                                {
                                    mc.SelectedTipoConversion = mc.ItemsTipoConversion[1];
                                }
                                else
                                {
                                    mc.SelectedTipoConversion = new KeyValuePair<object, object>(" ", " ");
                                }
                                mc.setUnchanged();
                            }
                            GrdMgr.SetSource(typeof (MonedaConfiguracion), containerMonedaConfig);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            throw ((FaultException)clientEventArgs.ReturnValue);
                        }
                    }
                    catch (Exception)
                    {
                        MsgException = Translator.Translate("Error al cargar monedas asociadas");
                    }
                   
				}));
		}

		/// <summary>
		/// Fills the selected grid row with the active currency as destination and the given
		/// currency as origin. The field monedaActiva is read directly, because the property would
		/// try the grid selection, which here is a MonedaConfiguracion. If the selection is not a
		/// MonedaConfiguracion, mc is null and the first assignment throws, with nothing here to
		/// catch it.
		/// </summary>
		public void setValoresPorDefecto(Moneda moneda)
		{
			var mc = GrdMgr.GetSelectedObject() as MonedaConfiguracion;
			mc.MonedaDestino = monedaActiva.Codigo;
			mc.MonedaDestinoDesc = monedaActiva.Descripcion;
			mc.MonedaOrigen = moneda.Codigo;
			mc.MonedaOrigenDesc = moneda.Descripcion;
			mc.Simbolo = moneda.Simbolo;
			// The default sign is the key of the first conversion type, which matches the first
			// entry selected on the next line.
			mc.Signo = mc.ItemsTipoConversion[0].Key.ToString();
			mc.SelectedTipoConversion = mc.ItemsTipoConversion[0];
			// Raising these notifications lets the grid show the new combo selection.
			mc.OnPropertyChanged("ItemsTipoConversion");
			mc.OnPropertyChanged("SelectedTipoConversion");
		}

		#endregion

		/// <summary>
		/// Identifies which of the two grid layouts is active.
		/// </summary>
		public enum Pantalla
		{
			Monedas,
			MonedasAsociadas
		}

	}
}
