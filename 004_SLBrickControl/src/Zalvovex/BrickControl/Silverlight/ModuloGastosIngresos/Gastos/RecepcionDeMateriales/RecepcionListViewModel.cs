/*
 * Backs a paged grid of material receptions filtered by empresa, proveedor, número, date range,
 * moneda, invoicing state and purchase type. The filter properties raise change notifications so
 * the view can bind to them. loadRecepcionesDeMateriales sends the filters together with the
 * grid's current row window to the paginated read, and the callback replaces the loaded page, sets
 * the total and rebinds the grid. After an edit view saves or deletes, actualizarListado and
 * eliminarDeListado change the loaded page in place instead of reloading it. GrdMgr must be
 * assigned before initGrid or any load, since both use it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public class RecepcionListViewModel : ViewModelBase
    {
        /// <summary>
        /// Column keys are property names of FacturaDeCompra, which is the type the grid is bound
        /// to in readRecepcionDeMaterialesPaginationCallback.
        /// </summary>
        public const string RM_NUMERO = "NroFactura";
        private const string RM_FECHA = "FechaFactura";
        private const string RM_PROV_NOM = "ProveedorNombre";
        private const string RM_EMP_DESC = "EmpresaFactura";
        private const string RM_IMGTIPORECEPCION = "ImgTipoFactura";
        private const string RM_COD_MONEDA = "MonedaFacturaNombre";
        private const string RM_TOTAL = "ImporteOrigen";
        private const string RM_MONEDA_BASE = "MonedaLegalNombre";
        private const string RM_IMPORTE_MONEDA_BASE = "ImporteLegal";

        private string codigoEmpresa;
        private string codigoProveedor;
        private string numeroRecepcion;
        private DateTime fechaDesde;
        private DateTime fechaHasta;
        private string codigoMoneda;
        /// <summary>
        /// Options for the state filter; the selected Key is sent to the read as is.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> estadosRecepciones;
        private KeyValuePair<string, string> estadoRecepcionSel;
        private int idCompraTipo;
        private string compraTipoDesc;
        /// <summary>
        /// Current page as last returned by the service; the listing updates and deletions act only
        /// on this page.
        /// </summary>
        private BusinessContainer<FacturaDeCompra> recepcionDeMaterialesContainer;

        public string CodigoEmpresa
        {
            get { return codigoEmpresa; }
            set 
            { 
                codigoEmpresa = value;
                OnPropertyChanged("CodigoEmpresa");
            }
        }

        public string CodigoProveedor
        {
            get { return codigoProveedor; }
            set 
            { 
                codigoProveedor = value;
                OnPropertyChanged("CodigoProveedor");
            } 
        }

        public string NumeroRecepcion
        {
            get { return numeroRecepcion; }
            set 
            { 
                numeroRecepcion = value;
                OnPropertyChanged("NumeroRecepcion");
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

        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set 
            { 
                fechaHasta = value;
                OnPropertyChanged("FechaHasta"); 
            }
        }

        public string CodigoMoneda
        {
            get { return codigoMoneda; }
            set 
            { 
                codigoMoneda = value;
                OnPropertyChanged("CodigoMoneda");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> EstadosRecepciones
        {
            get { return estadosRecepciones; }
            set 
            { 
                estadosRecepciones = value;
                OnPropertyChanged("EstadosRecepciones");
            }
        }

        public KeyValuePair<string, string> EstadoRecepcionSel
        {
            get { return estadoRecepcionSel; }
            set 
            { 
                estadoRecepcionSel = value;
                OnPropertyChanged("EstadoRecepcionSel");
            }
        }

        public int IdCompraTipo
        {
            get { return idCompraTipo; }
            set 
            { 
                idCompraTipo = value;
                OnPropertyChanged("IdCompraTipo");
            }
        }

        /// <summary>
        /// Clears the type filter when given null. With a type, it sets only the description and
        /// leaves IdCompraTipo as the caller set it.
        /// </summary>
        public void setCompraTipoInfo(CompraTipo compraTipo)
        {
            if (compraTipo != null)
            {
                this.CompraTipoDesc = compraTipo.Nombre;
            }
            else
            {
                this.CompraTipoDesc = string.Empty;
                this.IdCompraTipo = 0;
            }
        }

        public string CompraTipoDesc
        {
            get { return compraTipoDesc; }
            set 
            { 
                compraTipoDesc = value; 
                OnPropertyChanged("CompraTipoDesc");
            }
        }

        public RecepcionListViewModel()
        {
            this.IsBusy = false;

            this.codigoEmpresa = string.Empty;
            this.codigoProveedor = string.Empty;
            this.numeroRecepcion = string.Empty;
            this.fechaDesde = DateTime.Today.AddDays(-30);
            this.fechaHasta = DateTime.Today;
            this.estadosRecepciones = new ObservableCollection<KeyValuePair<string, string>>();
            this.estadosRecepciones.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            this.estadosRecepciones.Add(new KeyValuePair<string, string>("RF", Translator.Translate("Facturadas")));
            this.estadosRecepciones.Add(new KeyValuePair<string, string>("PF", Translator.Translate("Pendientes de Facturar")));
            this.estadoRecepcionSel = this.estadosRecepciones[0];
        }

        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Configures a read-only grid with summary, sorting and grouping, and a page size taken
        /// from the current user's setting. The reception number is a hyperlink column. Start is
        /// called after all columns have been added.
        /// </summary>
        public void initGrid()
        {
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = false;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = false;
            this.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            this.GrdMgr.addHyperLinkColumn(RM_NUMERO, string.Empty, string.Empty, Translator.Translate("Número de Recepción"), "Entidad", false, true, 15, 120, true);
            this.GrdMgr.addDateColumn(RM_FECHA, string.Empty, string.Empty, Translator.Translate("Fecha Recepción"), false, true, 100);
            this.GrdMgr.addColumn(RM_PROV_NOM, string.Empty, string.Empty, Translator.Translate("Proveedor"), false, true, 50, 250);
            this.GrdMgr.addColumn(RM_EMP_DESC, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 25, 250);
            this.GrdMgr.addImageColumn(RM_IMGTIPORECEPCION, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
            this.GrdMgr.addColumn(RM_COD_MONEDA, string.Empty, string.Empty, Translator.Translate("Moneda Recepción"), false, true, 100, 125);
            this.GrdMgr.addDecimalColumn(RM_TOTAL, string.Empty, string.Empty, Translator.Translate("Importe Moneda Recepción"), false, true, false, 13, 2, 150);
            this.GrdMgr.addColumn(RM_MONEDA_BASE, string.Empty, string.Empty, Translator.Translate("Moneda Base"), false, true, 100, 125);
            this.GrdMgr.addDecimalColumn(RM_IMPORTE_MONEDA_BASE, string.Empty, string.Empty, Translator.Translate("Importe Moneda Base"), false, true, false, 13, 2, 150);
            this.GrdMgr.Start();
        }

        /// <summary>
        /// Calls GrdMgr.BeginPagination before the read, then loads as a non-first load so the busy
        /// indicator shows.
        /// </summary>
        public void reloadRecepcionesDeMateriales()
        {
            
                try
                {
                    this.GrdMgr.BeginPagination();
                    this.loadRecepcionesDeMateriales(false);
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            
        }

        /// <summary>
        /// Sends the filters plus GrdMgr.BeginCount and EndCount as the row window. The dates are
        /// rebuilt as Utc with unchanged ticks. On the first load IsBusy is not set, although the
        /// callback still clears it.
        /// </summary>
        public void loadRecepcionesDeMateriales(bool isFirstLoad)
        {
            try
            {
                DateTime fechaDesdeLocal = new DateTime(this.FechaDesde.Ticks, DateTimeKind.Utc);
                DateTime fechaHastaLocal = new DateTime(this.FechaHasta.Ticks, DateTimeKind.Utc);
                
                BrickControlService.Begin("ReadFacturasDeCompraCabPagination", readRecepcionDeMaterialesPaginationCallback, null,
                                                CodigoEmpresa,
                                                CodigoProveedor,
                                                NumeroRecepcion,
                                                fechaDesdeLocal,
                                                fechaHastaLocal,
                                                CodigoMoneda,
                                                UserInfo.CurrentUser.Codigo,
                                                "A",
                                                string.Empty,
                                                this.EstadoRecepcionSel.Key,
                                                IdCompraTipo,
                                                "TODAS",
                                                String.Empty,
                                                this.GrdMgr.BeginCount,
                                                this.GrdMgr.EndCount);

                if (!isFirstLoad)
                {
                    this.IsBusy = true;
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        /// <summary>
        /// Replaces the loaded page wholesale, sets TotalCount from the service total, then rebinds
        /// and refreshes the grid. IsBusy is cleared before anything else, so it ends false
        /// whatever the outcome.
        /// </summary>
        private void readRecepcionDeMaterialesPaginationCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                this.IsBusy = false;

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<FacturaDeCompra> result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompra>>();
                        
                        if (result.IsSuccess)
                        {
                            this.recepcionDeMaterialesContainer = result.Objects;
                            this.GrdMgr.TotalCount = result.Total;
                            this.GrdMgr.SetSource(typeof(FacturaDeCompra), this.recepcionDeMaterialesContainer);
                            this.GrdMgr.Refresh();
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }));
        }

        /// <summary>
        /// Picks the row icon from FacturaDeRecepcionNro: null, empty or whitespace gives the plain
        /// reception image, and anything else gives the invoiced one.
        /// </summary>
        public void setImgTipoFactura(FacturaDeCompra recepcionDeMateriales)
        {
            if (recepcionDeMateriales != null)
            {
                recepcionDeMateriales.ImgTipoFactura = string.IsNullOrWhiteSpace(recepcionDeMateriales.FacturaDeRecepcionNro) ? "/SolnoRen;component/Imagenes/Almacenes/Reception.png" : "/SolnoRen;component/Imagenes/Almacenes/ReceptionInvoiced.png";
            }
        }

        /// <summary>
        /// Delegates the deletion to the grid manager; errors are reported through InformException.
        /// </summary>
        public void eliminarRecepcionesDeMateriales()
        {
            try
            {
                this.GrdMgr.Delete();
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        /// <summary>
        /// Marks every loaded row that isn't already Removed as Modified before GrdMgr.Confirm, so
        /// only rows already marked Removed keep that state.
        /// </summary>
        public void confirmarEliminarRecepcionDeMateriales()
        {
             try
             {
                 foreach (FacturaDeCompra recepcionDeMateriales in this.recepcionDeMaterialesContainer)
                {
                    if (recepcionDeMateriales.PersistenceState != PersistenceStateEnum.Removed)
                    {
                        recepcionDeMateriales.PersistenceState = PersistenceStateEnum.Modified;
                    }
                }

                 this.GrdMgr.Confirm();

                this.IsBusy = true;
             }
             catch(Exception e)
             {
                 this.InformException = e;
             }
        }

        /// <summary>
        /// Finds the row with Equals. A match gets the currency, amounts and payment-due flag
        /// copied over and is marked Modified. With no match, the reception is appended and the
        /// grid refreshed. A null argument does nothing.
        /// </summary>
        public void actualizarListado(FacturaDeCompra recepcionDeMateriales)
        {
            try
            {
                if (recepcionDeMateriales != null)
                {
                    bool newRM = true;

                    foreach (FacturaDeCompra facturaDeCompra in this.recepcionDeMaterialesContainer)
                    {
                        if (facturaDeCompra.Equals(recepcionDeMateriales))
                        {
                            facturaDeCompra.MonedaOrigen = recepcionDeMateriales.MonedaOrigen;
                            facturaDeCompra.DescMonedaOri = recepcionDeMateriales.DescMonedaOri;
                            facturaDeCompra.ImporteOrigen = recepcionDeMateriales.ImporteOrigen;
                            facturaDeCompra.ImporteLegal = recepcionDeMateriales.ImporteLegal;
                            facturaDeCompra.ExisteVencimientoPago = recepcionDeMateriales.ExisteVencimientoPago;
                            facturaDeCompra.PersistenceState = PersistenceStateEnum.Modified;
                            newRM = false; 
                            break;
                        }
                    }

                    if (newRM)
                    {
                        this.recepcionDeMaterialesContainer.Add(recepcionDeMateriales);
                        this.GrdMgr.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        /// <summary>
        /// Removes the object from the loaded page and refreshes the grid without any service call;
        /// a null argument does nothing.
        /// </summary>
        public void eliminarDeListado(FacturaDeCompra recepcionDeMateriales)
        {
            try
            {
                if (recepcionDeMateriales != null)
                {
                    this.recepcionDeMaterialesContainer.Remove(recepcionDeMateriales);
                    this.GrdMgr.Refresh();
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        public FacturaDeCompra getRecepcionDeMaterialesSel()
        {
            // Null when nothing is selected or the selection isn't a FacturaDeCompra.
            return this.GrdMgr.GetSelectedObject() as FacturaDeCompra;
        }
    }
}
