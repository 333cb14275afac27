/*
 * Lists the stock held in one warehouse as a paged grid, with filters for stock type, date range
 * and six classification codes. The view binds to the filter properties, and choosing a range key
 * or changing the end date recomputes the start date. initGridArticulos must run once GrdMgr is
 * set. After that, loadAlmacenStock fetches data in two chained service calls: a count that also
 * returns the row positions of the matches, then a read of just the rows for the current page.
 * IsBusy stays true from the first request until the page arrives or a step fails, and further
 * loads are ignored meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Auxiliares;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Windows;
using Zalvovex.Renrerix.Core;
using System.Collections.Generic;
using Utility;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes;
namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public class AlmacenStockViewModel : ViewModelBase
    {
        /// <summary>
        /// Keys under which initGridArticulos registers the stock grid's columns. ART_MONEDA is
        /// also the text handed to the translator for that column's header.
        /// </summary>
        public const string ART_DESCRIPCION = "DescrArticulo";
        public const string ART_UMCOD = "UmCodArticulo";
        public const string ART_CANTIDAD = "CantidadEnStock";
        public const string ART_VALOR_UNITARIO = "ValorUnitario";
        public const string ART_VALOR = "ValorEnStock";
        public const string ART_MONEDA = "Moneda";
        public const string ART_ULTIMOINVENTARIO = "UltimoInventarioToStr";

        /// <summary>
        /// End of the date window, initialised to today. Every range key except rango_desde_dia
        /// derives FechaDesde from it.
        /// </summary>
        private DateTime fechaHasta;
        /// <summary>
        /// Stock-type options. The key is what the service receives as the filter; the value is
        /// only a translated label for display.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> tiposStock;
        private KeyValuePair<string, string> tiposStockSel;
        /// <summary>
        /// Date-range options. The key drives the switches in FechaHasta and RangoFechasSel; the
        /// value is only the translated label.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> rangoFechas;
        private KeyValuePair<string, string> rangoFechasSel;
        private DateTime fechaDesde;
        /// <summary>
        /// Visible only while rango_desde_dia is selected, which is the one range whose start date
        /// the user picks by hand.
        /// </summary>
        private Visibility fechaDesdeVisibility;
        /// <summary>
        /// Classification filters sent unchanged to both service calls, in this same order after
        /// the two dates.
        /// </summary>
        private long familia;
        private long familiaSub;
        private long claseGeneral;
        private long claseGeneralSub;
        private long clasificacion;
        private long clasificacionSub;
        /// <summary>
        /// Free filter text passed as-is to both the count and the read calls. It is a public
        /// field, so assigning it raises no change notification.
        /// </summary>
        public string Filtro;

        /// <summary>
        /// Holds the page last bound to the grid. It is replaced by an empty container when the
        /// count is zero.
        /// </summary>
        private BusinessContainer<ArticuloStockInfo> articuloStockInfoContainer;
        /// <summary>
        /// Row positions returned by the count call. The page boundaries sent to the read call are
        /// looked up in this list by index.
        /// </summary>
        private List<int> posiciones;

        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set
            {
                fechaHasta = value;
                // Keeps FechaDesde at the selected distance before the new end date. For example,
                // with rango_90_dias and an end date D, FechaDesde becomes D minus 90 days.
                // rango_desde_dia matches no case, so a start date chosen by hand survives a
                // change of end date.
                switch(rangoFechasSel.Key)
                {
                    case "rango_30_dias":
                        FechaDesde = fechaHasta.AddDays(-30);
                        break;
                    case "rango_60_dias":
                        FechaDesde = fechaHasta.AddDays(-60);
                        break;
                    case "rango_90_dias":
                        FechaDesde = fechaHasta.AddDays(-90);
                        break;
                    case "rango_120_dias":
                        FechaDesde = fechaHasta.AddDays(-120);
                        break;
                    case "rango_150_dias":
                        FechaDesde = fechaHasta.AddDays(-150);
                        break;
                    case "rango_180_dias":
                        FechaDesde = fechaHasta.AddDays(-180);
                        break;
                    case "rango_desde_primero":
                        // Whole-history range: the start is set to DateUtil.NullValueGenexus
                        // instead of a computed day.
                        FechaDesde = DateUtil.NullValueGenexus;
                        break;
                }
                OnPropertyChanged("FechaHasta");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposStock
        {
            get { return tiposStock; }
            set 
            { 
                tiposStock = value;
                OnPropertyChanged("TiposStock");
            }
        }

        public KeyValuePair<string, string> TiposStockSel
        {
            get { return tiposStockSel; }
            set 
            { 
                tiposStockSel = value;
                OnPropertyChanged("TiposStockSel");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> RangoFechas
        {
            get { return rangoFechas; }
            set 
            {
                rangoFechas = value;
                OnPropertyChanged("RangoFechas");
            }
        }

        public KeyValuePair<string, string> RangoFechasSel
        {
            get { return rangoFechasSel; }
            set{
                rangoFechasSel = value;
                OnPropertyChanged("RangoFechasSel");
                // The manual start-date input is shown only for rango_desde_dia. Every other key
                // hides it because the switch below computes the start.
                if (rangoFechasSel.Key != "rango_desde_dia")
                {
                    FechaDesdeVisibility = Visibility.Collapsed;
                }
                else
                {
                    FechaDesdeVisibility = Visibility.Visible;
                }
                // Same mapping as in FechaHasta, applied to the current end date so that switching
                // range updates the start at once. For rango_desde_dia, FechaDesde is left as it
                // was.
                switch (rangoFechasSel.Key)
                {
                    case "rango_30_dias":
                        FechaDesde = FechaHasta.AddDays(-30);
                        break;
                    case "rango_60_dias":
                        FechaDesde = FechaHasta.AddDays(-60);
                        break;
                    case "rango_90_dias":
                        FechaDesde = FechaHasta.AddDays(-90);
                        break;
                    case "rango_120_dias":
                        FechaDesde = FechaHasta.AddDays(-120);
                        break;
                    case "rango_150_dias":
                        FechaDesde = FechaHasta.AddDays(-150);
                        break;
                    case "rango_180_dias":
                        FechaDesde = FechaHasta.AddDays(-180);
                        break;
                    case "rango_desde_primero":
                        FechaDesde = DateUtil.NullValueGenexus;
                        break;
                }
            }
        }

        public DateTime FechaDesde
        {
            get { return fechaDesde; }
            set
            {
                fechaDesde = value;
                OnPropertyChanged("FechaDesde");
            }
        }

        public Visibility FechaDesdeVisibility
        {
            get { return fechaDesdeVisibility; }
            set
            {
                fechaDesdeVisibility = value;
                OnPropertyChanged("FechaDesdeVisibility");
            }
        }

        public long Familia
        {
            get { return familia; }
            set
            {
                familia = value;
                OnPropertyChanged("Familia");
            }
        }

        public long FamiliaSub
        {
            get { return familiaSub; }
            set
            {
                familiaSub = value;
                OnPropertyChanged("FamiliaSub");
            }
        }

        public long ClaseGeneral
        {
            get { return claseGeneral; }
            set
            {
                claseGeneral = value;
                OnPropertyChanged("ClaseGeneral");
            }
        }

        public long ClaseGeneralSub
        {
            get { return claseGeneralSub; }
            set
            {
                claseGeneralSub = value;
                OnPropertyChanged("ClaseGeneralSub");
            }
        }

        public long Clasificacion
        {
            get { return clasificacion; }
            set
            {
                clasificacion = value;
                OnPropertyChanged("Clasificacion");
            }
        }

        public long ClasificacionSub
        {
            get { return clasificacionSub; }
            set
            {
                clasificacionSub = value;
                OnPropertyChanged("ClasificacionSub");
            }
        }




        /// <summary>
        /// Warehouse whose stock is listed; it is passed as the first argument of both service
        /// calls.
        /// </summary>
        public AlmacenInfo AlmacenInfoSeleccionado { get; set; }
        /// <summary>
        /// Grid helper that initGridArticulos and loadAlmacenStock both dereference, so it must be
        /// assigned before either runs.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        public AlmacenStockViewModel()
            : base()
        {
            // Keys are fixed identifiers that the code compares or sends; only the display values
            // go through the translator.
            tiposStock = new ObservableCollection<KeyValuePair<string, string>>();
            tiposStock.Add(new KeyValuePair<string, string>("stock_si", Translator.Translate("Con Stock")));
            tiposStock.Add(new KeyValuePair<string, string>("stock_positivo", Translator.Translate("Con Stock Positivo")));
            tiposStock.Add(new KeyValuePair<string, string>("stock_negativo", Translator.Translate("Con Stock Negativo")));
            tiposStock.Add(new KeyValuePair<string, string>("stock_todos", Translator.Translate("Todos")));

            rangoFechas = new ObservableCollection<KeyValuePair<string, string>>();
            rangoFechas.Add(new KeyValuePair<string, string>("rango_30_dias", Translator.Translate("Últimos 30 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_60_dias", Translator.Translate("Últimos 60 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_90_dias", Translator.Translate("Últimos 90 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_120_dias", Translator.Translate("Últimos 120 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_150_dias", Translator.Translate("Últimos 150 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_180_dias", Translator.Translate("Últimos 180 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_desde_primero", Translator.Translate("Desde el primero")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_desde_dia", Translator.Translate("Desde el día")));

            // Backing fields are set directly, so no change notifications fire during
            // construction. The initial state matches what the setters produce for the first
            // range: today minus 30 days, with the start-date input hidden.
            fechaHasta = DateTime.Today;
            tiposStockSel = tiposStock[0];
            rangoFechasSel = rangoFechas[0];
            fechaDesde = fechaHasta.AddDays(-30);
            fechaDesdeVisibility = Visibility.Collapsed;
        }

        public void initGridArticulos()
        {
            // Read-only grid: no add-row, no autosave, no delete and no per-record filter, while
            // sorting, grouping and summaries are enabled.
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            // Page size comes from the current user's setting. It is also the stride used to index
            // posiciones in the count callback.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addHyperLinkColumn(ART_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Artículo"), "Text", false, true, 15, 150, true);
            GrdMgr.addColumn(ART_UMCOD, string.Empty, string.Empty, Translator.Translate("U.M."), false, true, 150, 150);
            GrdMgr.addHyperLinkColumn(ART_CANTIDAD, string.Empty, string.Empty, Translator.Translate("Cantidad en Stock"), "Number", false, true, 15, 150, true);
            GrdMgr.addDecimalColumn(ART_VALOR_UNITARIO, string.Empty, string.Empty, Translator.Translate("Valor Unitario"), false, true, false, 10, 6, 150);
            GrdMgr.addDecimalColumn(ART_VALOR, string.Empty, string.Empty, Translator.Translate("Valor del Stock"), false, true, false, 10, 2, 150);
            GrdMgr.addColumn(ART_MONEDA, string.Empty, string.Empty, Translator.Translate(ART_MONEDA), false, true, 75, 75);
            GrdMgr.addColumn(ART_ULTIMOINVENTARIO, string.Empty, string.Empty, Translator.Translate("Último Inventario"), false, true, 15, 150);
            GrdMgr.Start();
        }

        public void loadAlmacenStock(bool resetPagination)
        {
            try
            {
                // A load requested while another is still running is dropped, not queued.
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (resetPagination)
                    {
                        // With resetPagination false, the grid's current PageIndex is left alone,
                        // and the count callback uses it to choose which slice of positions to
                        // read.
                        GrdMgr.BeginPagination();
                    }
                    // The same ticks are re-labelled as UTC and only the Date part is sent, so the
                    // day picked on screen travels without being marked as local time.
                    DateTime fromDate = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                    DateTime toDate = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);
                    // First of two calls. It asks only for the count and the position list; the
                    // page rows are requested from its callback. The argument order must match the
                    // service operation.
                    BrickControlService.Begin("CountAlmacenStockByFilter", countAlmacenStockByFilterCallback, null, AlmacenInfoSeleccionado, Filtro, TiposStockSel.Key, fromDate.Date, toDate.Date, Familia, FamiliaSub, ClaseGeneral, ClaseGeneralSub, Clasificacion, ClasificacionSub);
                }
            }
            catch (Exception e)
            {
                // Clears the busy flag so a failure while starting the request does not block
                // later loads.
                IsBusy = false;
                InformException = e;
            }
        }

        private void countAlmacenStockByFilterCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled on the UI thread because it updates bound properties and the
            // grid.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A transport failure arrives as an Exception in ReturnValue. It is rethrown
                    // so the shared catch reports it and clears IsBusy.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<ArticuloStockInfo> response = clientEventArgs.LoadResult<BusinessReadResult<ArticuloStockInfo>>();
                        if (response.IsSuccess)
                        {
                            if (response.Count > 0)
                            {
                                GrdMgr.TotalCount = response.Count;
                                if (response.Other != null && response.Other is string && !string.IsNullOrWhiteSpace((string)response.Other))
                                {
                                    // Other carries the positions as a '|'-separated list of
                                    // integers; for example "3|7|12" becomes [3, 7, 12]. A
                                    // non-numeric entry makes int.Parse throw into the catch
                                    // below.
                                    string[] posStr = ((string)response.Other).Split('|');
                                    posiciones = new List<int>();
                                    foreach (string pos in posStr)
                                    {
                                        posiciones.Add(int.Parse(pos));
                                    }
                                }
                                DateTime fromDate = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                                DateTime toDate = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);
                                // Page slice bounds, traced: with PageIndex 2 and PageSize 20, the
                                // first index is 40 and the last is 59. If only 50 positions
                                // exist, 59 is out of range, so the last position, posiciones[49],
                                // is used instead. The values stored at those indices, not the
                                // indices themselves, are sent as fromRow and toRow.
                                int fromRow = posiciones[GrdMgr.PageIndex * GrdMgr.PageSize];
                                int toRow = ((GrdMgr.PageIndex * GrdMgr.PageSize) + GrdMgr.PageSize - 1) < posiciones.Count ? posiciones[(GrdMgr.PageIndex * GrdMgr.PageSize) + GrdMgr.PageSize - 1] : posiciones[posiciones.Count - 1];
                                // IsBusy stays true here; readAlmacenStockByFilterCallback clears
                                // it when the page arrives.
                                BrickControlService.Begin("ReadAlmacenStockByFilter", readAlmacenStockByFilterCallback, null, AlmacenInfoSeleccionado, Filtro, TiposStockSel.Key, fromDate.Date, toDate.Date, Familia, FamiliaSub, ClaseGeneral, ClaseGeneralSub, Clasificacion, ClasificacionSub, fromRow, toRow);
                            }
                            else
                            {
                                // No matches: the grid is bound to an empty container so rows from
                                // an earlier search disappear. The chain ends here without a read
                                // call.
                                IsBusy = false;
                                articuloStockInfoContainer = new BusinessContainer<ArticuloStockInfo>();
                                GrdMgr.SetSource(typeof(ArticuloStockInfo), articuloStockInfoContainer);
                                GrdMgr.Refresh();
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            // Business failures are shown as messages rather than reported as
                            // exceptions.
                            MsgException = response.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    IsBusy = false;
                    InformException = e;
                }
            });
        }

        private void readAlmacenStockByFilterCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // Cleared first, so the busy state ends whatever the outcome of the read.
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<ArticuloStockInfo> response = clientEventArgs.LoadResult<BusinessReadResult<ArticuloStockInfo>>();
                        if (response.IsSuccess)
                        {
                            // Only the current page's rows are bound. The TotalCount set by the
                            // count callback is what the grid has for the full result size.
                            articuloStockInfoContainer = response.Objects;
                            GrdMgr.SetSource(typeof(ArticuloStockInfo), articuloStockInfoContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            MsgException = response.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }
    }
}
