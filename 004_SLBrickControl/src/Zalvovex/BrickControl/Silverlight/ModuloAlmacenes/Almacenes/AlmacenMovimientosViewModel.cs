/*
 * Runs the screen that lists the stock movements of one article in one warehouse, filtered by a
 * date range, a movement type and a transaction type. The constructor fills the three dropdown
 * lists with key/translated-label pairs and preselects the first entry of each. Choosing a date
 * range works out FechaDesde from FechaHasta, and the start-date picker is shown only for the
 * custom range. GrdMgr, ArticuloSeleccionado and AlmacenSeleccionado must be assigned before
 * initGridMovimientosDeArticulo and loadMovimientosDeArticulo run. The load sends the filter keys
 * to a remote service, and readCallback hands the returned container to the grid on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    /// <summary>
    /// The selected filters live in bindable properties, each of which raises OnPropertyChanged
    /// with its own name. The grid and the service call read these properties when a load starts.
    /// </summary>
    public class AlmacenMovimientosViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase 
    {
        

        public string Filtro { get; set; }
        
        /// <summary>
        /// The load dereferences both selections without null checks. If either is null, the call
        /// throws, and the exception is reported through InformException.
        /// </summary>
        public ArticuloStockInfo ArticuloSeleccionado { get; set; }
        public AlmacenInfo AlmacenSeleccionado { get; set; }



        /// <summary>
        /// Never created in this class, so it must be assigned from outside before
        /// initGridMovimientosDeArticulo or loadMovimientosDeArticulo is called.
        /// </summary>
        public GridManager GrdMgr { get; set; }
        /// <summary>
        /// Holds the objects from the last successful read and is the grid's data source. A failed
        /// read leaves it, and the grid, unchanged.
        /// </summary>
        private BusinessContainer<MovimientoArticuloInfo> movimientoArticuloInfoContainer;



        private DateTime fechaHasta;
        /// <summary>
        /// End of the queried range. Setting it only raises the change notification: FechaDesde
        /// keeps its value until a range is selected again.
        /// </summary>
        public DateTime FechaHasta
        {
            get
            {
                return fechaHasta;
            }

            set
            {
                fechaHasta = value;
                OnPropertyChanged("FechaHasta");
            }
        }

        /// <summary>
        /// Each item pairs a fixed key, matched by the RangoFechasSel setter and setRangoFechas,
        /// with a translated label for display.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> rangoFechas;
        public ObservableCollection<KeyValuePair<string, string>> RangoFechas
        {
            get
            {
                return rangoFechas;
            }

            set
            {
                rangoFechas = value;
                OnPropertyChanged("RangoFechas");
            }
        }

        private KeyValuePair<string, string> rangoFechasSel;
        public KeyValuePair<string, string> RangoFechasSel
        {
            get
            {
                return rangoFechasSel;
            }

            // Assigning the selection also drives FechaDesde and the picker's visibility, so any
            // code that sets this property changes those two as well.
            set
            {
                rangoFechasSel = value;
                OnPropertyChanged("RangoFechasSel");
                // Only the custom "rango_desde_dia" key shows the start-date picker; every other
                // key hides it.
                FechaDesdeVisibility = (rangoFechasSel.Key != "rango_desde_dia") ? Visibility.Collapsed : Visibility.Visible;

                

                // Each preset counts back from the current FechaHasta. For example,
                // "rango_90_dias" sets FechaDesde to 90 days before FechaHasta.
                // "rango_desde_primero" uses DateUtil.NullValueGenexus. "rango_desde_dia" and any
                // unknown key match no case, so FechaDesde keeps whatever value it has.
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

        private DateTime fechaDesde;
        public DateTime FechaDesde
        {
            get
            {
                return fechaDesde;
            }

            set
            {
                fechaDesde = value;
                OnPropertyChanged("FechaDesde");
            }
        }

        private Visibility fechaDesdeVisibility;
        public Visibility FechaDesdeVisibility
        {
            get
            {
                return fechaDesdeVisibility;
            }

            set
            {
                fechaDesdeVisibility = value;
                OnPropertyChanged("FechaDesdeVisibility");
            }
        }

        private ObservableCollection<KeyValuePair<string, string>> tiposMovimiento;
        public ObservableCollection<KeyValuePair<string, string>> TiposMovimiento
        {
            get
            {
                return tiposMovimiento;
            }

            set
            {
                tiposMovimiento = value;
                OnPropertyChanged("TiposMovimiento");
            }
        }

        /// <summary>
        /// Only the key is used: it is sent as-is to the service as the movement-type filter.
        /// </summary>
        private KeyValuePair<string, string> tiposMovimientoSel;
        public KeyValuePair<string, string> TiposMovimientoSel
        {
            get
            {
                return tiposMovimientoSel;
            }

            set
            {
                tiposMovimientoSel = value;
                OnPropertyChanged("TiposMovimientoSel");
            }
        }

        private ObservableCollection<KeyValuePair<string, string>> tiposTransacciones;
        public ObservableCollection<KeyValuePair<string, string>> TiposTransacciones
        {
            get
            {
                return tiposTransacciones;
            }

            set
            {
                tiposTransacciones = value;
                OnPropertyChanged("TiposTransacciones");
            }
        }

        private KeyValuePair<string, string> tiposTransaccionesSel;
        public KeyValuePair<string, string> TiposTransaccionesSel
        {
            get
            {
                return tiposTransaccionesSel;
            }

            set
            {
                tiposTransaccionesSel = value;
                OnPropertyChanged("TiposTransaccionesSel");
            }
        }

        /// <summary>
        /// Builds the three dropdown lists in a fixed order and selects the first entry of each.
        /// </summary>
        public AlmacenMovimientosViewModel()
        {
            #region Desplegable "Rango de fechas"

            rangoFechas = new ObservableCollection<KeyValuePair<string, string>>();
            rangoFechas.Add(new KeyValuePair<string, string>("rango_30_dias", Translator.Translate("Últimos 30 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_60_dias", Translator.Translate("Últimos 60 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_90_dias", Translator.Translate("Últimos 90 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_120_dias", Translator.Translate("Últimos 120 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_150_dias", Translator.Translate("Últimos 150 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_180_dias", Translator.Translate("Últimos 180 días")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_desde_primero", Translator.Translate("Desde el primero")));
            rangoFechas.Add(new KeyValuePair<string, string>("rango_desde_dia", Translator.Translate("Desde el día")));

            #endregion

            #region Desplegable "Tipos de movimiento"

            tiposMovimiento = new ObservableCollection<KeyValuePair<string, string>>();
            tiposMovimiento.Add(new KeyValuePair<string, string>("tipo_movimiento_todos", Translator.Translate("Todos")));
            // The column-name constants MOV_ENTRADA and MOV_SALIDA double here as the text passed
            // to the translator, so renaming them changes these labels too.
            tiposMovimiento.Add(new KeyValuePair<string, string>("tipo_movimiento_entrada", Translator.Translate(MOV_ENTRADA)));
            tiposMovimiento.Add(new KeyValuePair<string, string>("tipo_movimiento_salida", Translator.Translate(MOV_SALIDA)));

            #endregion

            #region Desplegable "Tipos de transacciones"

            tiposTransacciones = new ObservableCollection<KeyValuePair<string, string>>();
            // "FAC", "REM", "TRA" and "INV" are the same codes that setTipoImagen switches on.
            tiposTransacciones.Add(new KeyValuePair<string, string>("TODOS", Translator.Translate("Todos")));
            tiposTransacciones.Add(new KeyValuePair<string, string>("FAC", Translator.Translate("Facturas de Compra")));
            tiposTransacciones.Add(new KeyValuePair<string, string>("REM", Translator.Translate("Recepción de Materiales")));
            tiposTransacciones.Add(new KeyValuePair<string, string>("TRA", Translator.Translate("Traspasos de Materiales")));
            tiposTransacciones.Add(new KeyValuePair<string, string>("INV", Translator.Translate("Inventarios")));

            #endregion

            #region Valores iniciales desplegables

            // The backing fields are assigned directly, bypassing the RangoFechasSel setter. As a
            // result, no notifications are raised and FechaDesde and FechaHasta stay at
            // default(DateTime) until a range or date is set through the properties.
            rangoFechasSel = rangoFechas.ElementAt(0);
            fechaDesdeVisibility = Visibility.Collapsed;
            tiposMovimientoSel = tiposMovimiento.ElementAt(0);
            tiposTransaccionesSel = tiposTransacciones.ElementAt(0);

            #endregion
        }

        /// <summary>
        /// Restores a range selection from a key plus two dates. Only the custom range uses the
        /// given start date; for the preset ranges, the fechaDesde argument is ignored.
        /// </summary>
        public void setRangoFechas(string rangoFechas, DateTime fechaDesde, DateTime fechaHasta)
        {
            // A linear search by key. If no item matches, the current selection and FechaDesde are
            // left unchanged.
            for (int i = 0; i < RangoFechas.Count; i++)
            {
                if (RangoFechas.ElementAt(i).Key == rangoFechas)
                {
                    // Going through the property setter, so FechaDesde is recomputed from the
                    // FechaHasta held at this point, before the assignment further down.
                    RangoFechasSel = RangoFechas.ElementAt(i);
                    break;
                }
            }

            // The setter leaves FechaDesde alone for the custom range, so the caller's date is
            // applied here.
            if (rangoFechas == "rango_desde_dia")
            {
                FechaDesde = fechaDesde;
            }

            // Assigned last. The FechaDesde of a preset range was therefore derived from the
            // FechaHasta value held before this line.
            FechaHasta = fechaHasta;
        }
        

        /// <summary>
        /// Configures the grid as read-only, with no add row, autosave, delete or record filter,
        /// while still allowing summaries, sorting and grouping. Page size comes from the current
        /// user's setting. All columns are added before Start is called.
        /// </summary>
        public void initGridMovimientosDeArticulo()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;

            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            // The first argument of each column call is one of the field-name constants below.
            // These names are looked up on MovimientoArticuloInfo, the type later passed to
            // SetSource.
            GrdMgr.addColumn(MOV_FECHA, string.Empty, string.Empty, Translator.Translate("Fecha"), false, true, 100, 100);

            // Shows the image path that setTipoImagen writes into TipoTransaccionImagen.
            GrdMgr.addImageColumn(MOV_TIPOTRANSACCIONIMAGEN, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
            GrdMgr.addHyperLinkColumn(MOV_NUMERO, string.Empty, string.Empty, Translator.Translate("Número"), "Text", false, true, 15, 150, true);
            GrdMgr.addColumn(MOV_PROVEEDORORIGEN, string.Empty, string.Empty, Translator.Translate("Proveedor/Origen"), false, true, 150, 150);
            GrdMgr.addColumn(MOV_DESTINO, string.Empty, string.Empty, Translator.Translate("Destino"), false, true, 150, 150);
            GrdMgr.addDecimalColumn(MOV_ENTRADA, string.Empty, string.Empty, Translator.Translate(MOV_ENTRADA), false, true, false, 10, 2, 150); 
            GrdMgr.addDecimalColumn(MOV_SALIDA, string.Empty, string.Empty, Translator.Translate(MOV_SALIDA), false, true, false, 10, 2, 150);
            GrdMgr.addDecimalColumn(MOV_STOCK, string.Empty, string.Empty, Translator.Translate(MOV_STOCK), false, true, false, 10, 2, 150);
            GrdMgr.addDecimalColumn(MOV_IMPORTEMONEDABASE, string.Empty, string.Empty, Translator.Translate("Importe Moneda Base"), false, true, true, 10, 2, 150);
            GrdMgr.addColumn(MOV_MONEDABASE, string.Empty, string.Empty, Translator.Translate("Moneda Base"), false, true, 150, 150);
            GrdMgr.addDecimalColumn(MOV_IMPORTEMONEDAORIGEN, string.Empty, string.Empty, Translator.Translate("Importe Moneda Origen"), false, true, false, 10, 2, 150);
            GrdMgr.addColumn(MOV_MONEDAORIGEN, string.Empty, string.Empty, Translator.Translate("Moneda Origen"), false, true, 150, 150);
            
            GrdMgr.Start();
        }

        /// <summary>
        /// Field names used by the grid columns. MOV_NUMERO is the only public one; MOV_ENTRADA,
        /// MOV_SALIDA and MOV_STOCK also serve as translator keys for their column headers.
        /// </summary>
        private const string MOV_FECHA = "FechaToStr";
        private const string MOV_TIPOTRANSACCIONIMAGEN = "TipoTransaccionImagen";
        public const string MOV_NUMERO = "Numero";
        private const string MOV_PROVEEDORORIGEN = "ProveedorOrigenDescr";
        private const string MOV_DESTINO = "DestinoDescr";
        private const string MOV_ENTRADA = "Entrada";
        private const string MOV_SALIDA = "Salida";
        private const string MOV_STOCK = "Stock";
        private const string MOV_IMPORTEMONEDABASE = "ImporteMonedaBase";
        private const string MOV_MONEDABASE = "MonedaBase";
        private const string MOV_IMPORTEMONEDAORIGEN = "ImporteMonedaOrigen";
        private const string MOV_MONEDAORIGEN = "MonedaOrigen";
        

        /// <summary>
        /// Starts an asynchronous read. The result arrives in readCallback, not as a return value.
        /// </summary>
        public void loadMovimientosDeArticulo(bool resetPagination)
        {
            try
            {
                // While a request is in flight, further calls are dropped silently. IsBusy is
                // cleared again in readCallback or in the catch below.
                if (!IsBusy)
                {
                    IsBusy = true;

                    // Pass true when the filters change so paging starts over. Pass false to keep
                    // the grid's current pagination state.
                    if (resetPagination)
                    {
                        GrdMgr.BeginPagination();
                    }

                    // Keeps the same tick value, and so the same clock reading, but marks each
                    // date as UTC before it is sent.
                    var fechaDesdeAux = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                    var fechaHastaAux = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);

                    // The arguments after the callback are the article id, warehouse type,
                    // warehouse code, company code, the two dates, and the movement-type and
                    // transaction-type keys.
                    BrickControlService.Begin("ReadMovimientoArticuloInfoByFilters", readCallback, null, ArticuloSeleccionado.IdArticulo, AlmacenSeleccionado.Tipo, AlmacenSeleccionado.CodAlmacen, AlmacenSeleccionado.CodEmpresa, fechaDesdeAux, fechaHastaAux, TiposMovimientoSel.Key, TiposTransaccionesSel.Key, 0, 0);
                }
            }
            catch (Exception exception)
            {
                // Reached when the request fails before it is sent, for example because a
                // selection is null. Resetting IsBusy keeps later loads from being blocked.
                IsBusy = false;
                InformException = exception;
            }
            
        }

        /// <summary>
        /// Completion handler for the service call started in loadMovimientosDeArticulo.
        /// </summary>
        private void readCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work is posted to UiThread so that the grid and the bound properties are updated
            // on that thread.
            this.UiThread.BeginInvoke(() => 
            { 
                // Cleared before the result is checked, so a failed or erroneous reply also
                // unlocks new loads.
                IsBusy = false;
                try
                {
                    // A transport-level error arrives as an Exception in ReturnValue. It is
                    // rethrown further down so that it ends up in the same catch and
                    // InformException as other failures.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var returnValueLoad = clientEventArgs.LoadResult<BusinessReadResult<MovimientoArticuloInfo>>();

                        // A read that reached the service but failed reports its messages through
                        // MsgException, and the grid keeps its previous data.
                        if (returnValueLoad.IsSuccess)
                        {
                            movimientoArticuloInfoContainer = returnValueLoad.Objects;
                            // The source is replaced first, then Refresh redraws the grid with the
                            // new container.
                            GrdMgr.SetSource(typeof(MovimientoArticuloInfo), movimientoArticuloInfoContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            MsgException = returnValueLoad.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exception)
                {
                    this.InformException = exception;
                }
                
            });

        }

        /// <summary>
        /// Sets the image path for a row from its transaction code. A null row is ignored, and
        /// unknown codes leave TipoTransaccionImagen unchanged. For "REM", the picture depends on
        /// IsRecepcionMaterialesFacturada. The paths use the "/assembly;component/path" resource
        /// form.
        /// </summary>
        public void setTipoImagen(MovimientoArticuloInfo movimientoArticuloInfo)
        {
            if (movimientoArticuloInfo != null)
            {
                switch (movimientoArticuloInfo.TipoTransaccion)
                {
                    case "FAC":
                        movimientoArticuloInfo.TipoTransaccionImagen = "/SolnoRen;component/Imagenes/Almacenes/PurchaseInvoice.png";
                        break;
                    case "REM":
                        movimientoArticuloInfo.TipoTransaccionImagen = movimientoArticuloInfo.IsRecepcionMaterialesFacturada ? "/SolnoRen;component/Imagenes/Almacenes/ReceptionInvoiced.png" : "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
                        break;
                    case "INV":
                        movimientoArticuloInfo.TipoTransaccionImagen = "/SolnoRen;component/Imagenes/Almacenes/Inventory.png";
                        break;
                    case "TRA":
                        movimientoArticuloInfo.TipoTransaccionImagen = "/SolnoRen;component/Imagenes/Almacenes/TransferOfMaterials.png";
                        break;
                }
            }
        }

       
    }
}
