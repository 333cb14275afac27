/*
 * Feeds three grids with an article's latest purchase prices, grouped by supplier, company and
 * currency, all bound to AlmArticuloPrecio rows. The view assigns the three grid managers and
 * calls the init methods. Then objectToScreen binds the price containers carried on the article,
 * or empty ones, and records IdArticulo. loadPrecios fetches one grouping from the service for
 * that IdArticulo and remembers the tab in enumSelected. The shared callback, run on the UI
 * thread, uses enumSelected to decide which grid and container to replace, then raises
 * EndAnimacion on success. IsBusy is set when a request starts and cleared when its callback runs.
 */
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public class ArticulosPreciosViewModel : ViewModelBase
    {
        private Uri imageUri;

        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

        private string header;

        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Raised by the service callback after a successful read, with the callback's sender and
        /// null event args.
        /// </summary>
        public EventHandler EndAnimacion;

        /// <summary>
        /// The tab whose prices were last requested. The shared callback reads it to choose which
        /// container and grid receive the result.
        /// </summary>
        public TabEnum enumSelected;

        public enum TabEnum { Proveedores, Empresas, Monedas }

        private Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManagerProveedores;
        private Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManagerEmpresas;
        private Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManagerMonedas;

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgrProveedores
        {
            set { gridManagerProveedores = value; }
            get { return gridManagerProveedores; }
        }

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgrEmpresas
        {
            set { gridManagerEmpresas = value; }
            get { return gridManagerEmpresas; }
        }

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgrMonedas
        {
            set { gridManagerMonedas = value; }
            get { return gridManagerMonedas; }
        }

        /// <summary>
        /// Each of these reads the selected row straight from its own grid manager, so the matching
        /// manager must already be assigned.
        /// </summary>
        public BusinessObject SelectedObjectProveedor
        {
            get
            {
                return gridManagerProveedores.GetSelectedObject();
            }
        }

        public BusinessObject SelectedObjectEmpresa
        {
            get
            {
                return gridManagerEmpresas.GetSelectedObject();
            }
        }

        public BusinessObject SelectedObjectMoneda
        {
            get
            {
                return gridManagerMonedas.GetSelectedObject();
            }
        }

        /// <summary>
        /// Sent as the only argument of every price request. objectToScreen sets it, using 0 when
        /// the article is null.
        /// </summary>
        public long IdArticulo { get; set; }

        /// <summary>
        /// Column keys shared by all three grids; TIPO matches the ImgTipoDocumento property that
        /// setImgTipoFactura fills.
        /// </summary>
        public const string PROVEEDOR = "DescProveedor";
        public const string FECHA = "Fecha";
        public const string DOCUMENTO = "Numero";
        public const string TIPO = "ImgTipoDocumento";
        public const string EMPRESA = "DescEmpresa";
        public const string UNIDADES = "Unidades";
        public const string PRECIO = "Precio";
        public const string DESCUENTO = "Descuento";
        public const string IMPORTE = "Importe";
        public const string MONEDA = "Moneda";

        public const string TIPO_PROVEEDOR = "PRO";
        public const string TIPO_EMPRESA = "EMP";
        public const string TIPO_MONEDA = "MON";

        /// <summary>
        /// Bound by loadEmptyGrid and replaced by the callback with each service result.
        /// objectToScreen binds the article's collections without touching these fields.
        /// </summary>
        public BusinessContainer<AlmArticuloPrecio> containerProveedores = new BusinessContainer<AlmArticuloPrecio>();
        public BusinessContainer<AlmArticuloPrecio> containerEmpresas = new BusinessContainer<AlmArticuloPrecio>();
        public BusinessContainer<AlmArticuloPrecio> containerMonedas = new BusinessContainer<AlmArticuloPrecio>();

        public ArticulosPreciosViewModel()
        {
            Header = Translator.Translate("Últimos precios de compra");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// The supplier grid leads with the supplier and ends with the company, and it is the only
        /// one of the three with deletion switched off.
        /// </summary>
        public void initGridProveedores()
        {
            gridManagerProveedores.ClearColumns();
            gridManagerProveedores.Autosave = false;
            gridManagerProveedores.AllowRecordFilter = true;
            gridManagerProveedores.AllowSumary = false;
            gridManagerProveedores.AllowSorting = true;
            gridManagerProveedores.AllowGroupBy = true;
            gridManagerProveedores.AllowDelete = false;
            gridManagerProveedores.UseAddRowFeature = false;

            gridManagerProveedores.addColumn(PROVEEDOR, string.Empty, string.Empty, Translator.Translate("Proveedor"), false, true, 250, 150);
            gridManagerProveedores.addDateColumn(FECHA, string.Empty, string.Empty, Translator.Translate(FECHA), false, true, 100);
            gridManagerProveedores.addDecimalColumn(UNIDADES, string.Empty, string.Empty, Translator.Translate(UNIDADES), false, true, false, 13, 2, 150);
            gridManagerProveedores.addDecimalColumn(PRECIO, string.Empty, string.Empty, Translator.Translate(PRECIO), false, true, false, 13, 2, 150);
            gridManagerProveedores.addDecimalColumn(DESCUENTO, string.Empty, string.Empty, Translator.Translate(DESCUENTO), false, true, false, 13, 2, 150);
            gridManagerProveedores.addDecimalColumn(IMPORTE, string.Empty, string.Empty, Translator.Translate(IMPORTE), false, true, false, 13, 2, 150);
            gridManagerProveedores.addColumn(MONEDA, string.Empty, string.Empty, Translator.Translate(MONEDA), false, true, 250, 150);
            gridManagerProveedores.addHyperLinkColumn(DOCUMENTO, string.Empty, string.Empty, Translator.Translate("Número"), "Entidad", false, true, 250, 150, true);
            gridManagerProveedores.addImageColumn(TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
            gridManagerProveedores.addColumn(EMPRESA, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 250, 150);

            gridManagerProveedores.Start();
        }

        /// <summary>
        /// Same columns as the supplier grid, but led by the company and ending with the supplier;
        /// deletion is allowed.
        /// </summary>
        public void initGridEmpresas()
        {
            gridManagerEmpresas.ClearColumns();
            gridManagerEmpresas.Autosave = false;
            gridManagerEmpresas.AllowRecordFilter = true;
            gridManagerEmpresas.AllowSumary = false;
            gridManagerEmpresas.AllowSorting = true;
            gridManagerEmpresas.AllowGroupBy = true;
            gridManagerEmpresas.AllowDelete = true;
            gridManagerEmpresas.UseAddRowFeature = false;

            gridManagerEmpresas.addColumn(EMPRESA, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 250, 150);
            gridManagerEmpresas.addDateColumn(FECHA, string.Empty, string.Empty, Translator.Translate(FECHA), false, true, 100);
            gridManagerEmpresas.addDecimalColumn(UNIDADES, string.Empty, string.Empty, Translator.Translate(UNIDADES), false, true, false, 13, 2, 150);
            gridManagerEmpresas.addDecimalColumn(PRECIO, string.Empty, string.Empty, Translator.Translate(PRECIO), false, true, false, 13, 2, 150);
            gridManagerEmpresas.addDecimalColumn(DESCUENTO, string.Empty, string.Empty, Translator.Translate(DESCUENTO), false, true, false, 13, 2, 150);
            gridManagerEmpresas.addDecimalColumn(IMPORTE, string.Empty, string.Empty, Translator.Translate(IMPORTE), false, true, false, 13, 2, 150);
            gridManagerEmpresas.addColumn(MONEDA, string.Empty, string.Empty, Translator.Translate(MONEDA), false, true, 250, 150);
            gridManagerEmpresas.addHyperLinkColumn(DOCUMENTO, string.Empty, string.Empty, Translator.Translate("Número"), "Entidad", false, true, 250, 150, true);
            gridManagerEmpresas.addImageColumn(TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
            gridManagerEmpresas.addColumn(PROVEEDOR, string.Empty, string.Empty, Translator.Translate("Proveedor"), false, true, 250, 150);

            gridManagerEmpresas.Start();
        }

        /// <summary>
        /// Led by the currency column, with the supplier and company last; deletion is allowed.
        /// </summary>
        public void initGridMonedas()
        {
            gridManagerMonedas.ClearColumns();
            gridManagerMonedas.Autosave = false;
            gridManagerMonedas.AllowRecordFilter = true;
            gridManagerMonedas.AllowSumary = false;
            gridManagerMonedas.AllowSorting = true;
            gridManagerMonedas.AllowGroupBy = true;
            gridManagerMonedas.AllowDelete = true;
            gridManagerMonedas.UseAddRowFeature = false;

            gridManagerMonedas.addColumn(MONEDA, string.Empty, string.Empty, Translator.Translate(MONEDA), false, true, 250, 150);
            gridManagerMonedas.addDateColumn(FECHA, string.Empty, string.Empty, Translator.Translate(FECHA), false, true, 100);
            gridManagerMonedas.addDecimalColumn(UNIDADES, string.Empty, string.Empty, Translator.Translate(UNIDADES), false, true, false, 13, 2, 150);
            gridManagerMonedas.addDecimalColumn(PRECIO, string.Empty, string.Empty, Translator.Translate(PRECIO), false, true, false, 13, 2, 150);
            gridManagerMonedas.addDecimalColumn(DESCUENTO, string.Empty, string.Empty, Translator.Translate(DESCUENTO), false, true, false, 13, 2, 150);
            gridManagerMonedas.addDecimalColumn(IMPORTE, string.Empty, string.Empty, Translator.Translate(IMPORTE), false, true, false, 13, 2, 150);
            gridManagerMonedas.addHyperLinkColumn(DOCUMENTO, string.Empty, string.Empty, Translator.Translate("Número"), "Entidad", false, true, 250, 150, true);
            gridManagerMonedas.addImageColumn(TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
            gridManagerMonedas.addColumn(PROVEEDOR, string.Empty, string.Empty, Translator.Translate("Proveedor"), false, true, 250, 150);
            gridManagerMonedas.addColumn(EMPRESA, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 250, 150);

            gridManagerMonedas.Start();
        }

        public void objectToScreen(AlmArticulo articulo)
        {
            try
            {
                // A null article still clears all three grids below, and IdArticulo 0 is what a
                // following loadPrecios sends.
                this.IdArticulo = articulo != null ? articulo.IdArticulo : 0;
                // Each grid falls back to a new empty container when the article or its collection
                // is null. For example, an article with PreciosProveedor set but PreciosMoneda
                // null shows supplier rows and an empty currency grid, so no grid keeps a previous
                // article's rows.
                if (articulo != null && articulo.PreciosProveedor != null)
                {
                    gridManagerProveedores.SetSource(typeof(AlmArticuloPrecio), articulo.PreciosProveedor);
                }
                else
                {
                    gridManagerProveedores.SetSource(typeof(AlmArticuloPrecio), new BusinessContainer<AlmArticuloPrecio>());
                }

                if (articulo != null && articulo.PreciosEmpresa != null)
                {
                    gridManagerEmpresas.SetSource(typeof(AlmArticuloPrecio), articulo.PreciosEmpresa);
                }
                else
                {
                    gridManagerEmpresas.SetSource(typeof(AlmArticuloPrecio), new BusinessContainer<AlmArticuloPrecio>());
                }

                if (articulo != null && articulo.PreciosMoneda != null)
                {
                    gridManagerMonedas.SetSource(typeof(AlmArticuloPrecio), articulo.PreciosMoneda);
                }
                else
                {
                    gridManagerMonedas.SetSource(typeof(AlmArticuloPrecio), new BusinessContainer<AlmArticuloPrecio>());
                }

                // The refreshes run only after all three sources are set; an exception in any
                // SetSource skips them all and is reported through InformException.
                gridManagerProveedores.Refresh();
                gridManagerEmpresas.Refresh();
                gridManagerMonedas.Refresh();
            }
            catch (Exception exc)
            {
                InformException = exc;
            }
        }

        public void loadEmptyGrid()
        {
            // Each grouping gets a new empty container that is both stored in its field and bound,
            // so the fields and grids stay in step.
            containerProveedores = new BusinessContainer<AlmArticuloPrecio>();
            gridManagerProveedores.SetSource(typeof(AlmArticuloPrecio), containerProveedores);
            gridManagerProveedores.Refresh();

            containerEmpresas = new BusinessContainer<AlmArticuloPrecio>();
            gridManagerEmpresas.SetSource(typeof(AlmArticuloPrecio), containerEmpresas);
            gridManagerEmpresas.Refresh();

            containerMonedas = new BusinessContainer<AlmArticuloPrecio>();
            gridManagerMonedas.SetSource(typeof(AlmArticuloPrecio), containerMonedas);
            gridManagerMonedas.Refresh();
        }

        /// <summary>
        /// A null record is ignored. Tipo "A" gets the reception image, and any other value,
        /// including null, gets the invoice image.
        /// </summary>
        public void setImgTipoFactura(AlmArticuloPrecio almArticuloPrecio)
        {
            if (almArticuloPrecio != null)
            {
                if (almArticuloPrecio.Tipo == "A")
                {
                    almArticuloPrecio.ImgTipoDocumento = "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
                }
                else
                {
                    almArticuloPrecio.ImgTipoDocumento = "/SolnoRen;component/Imagenes/Facturas/WithItems.png";
                }
            }
        }

        public void loadPrecios(TabEnum selected)
        {
            // IsBusy stays set until readAlmArticuloPreciosByArticuloCallback clears it.
            IsBusy = true;

            switch (selected)
            {
                case TabEnum.Proveedores:
                    // The three requests differ only in the operation name; they pass the same
                    // IdArticulo and share one callback.
                    BrickControlService.Begin("ReadAlmArticuloPrecioProveedoresByArticulo", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readAlmArticuloPreciosByArticuloCallback), null, IdArticulo);
                    enumSelected = TabEnum.Proveedores;
                    break;
                case TabEnum.Empresas:
                    BrickControlService.Begin("ReadAlmArticuloPrecioEmpresasByArticulo", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readAlmArticuloPreciosByArticuloCallback), null, IdArticulo);
                    enumSelected = TabEnum.Empresas;
                    break;
                case TabEnum.Monedas:
                    BrickControlService.Begin("ReadAlmArticuloPrecioMonedasByArticulo", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readAlmArticuloPreciosByArticuloCallback), null, IdArticulo);
                    enumSelected = TabEnum.Monedas;
                    break;
            }
        }

        private void readAlmArticuloPreciosByArticuloCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // All grid and property updates are marshalled through UiThread.BeginInvoke, since the
            // reply may arrive off the UI thread.
            UiThread.BeginInvoke(() =>
            {
                // Cleared first so it resets on success, on a failed read and on an exception
                // alike.
                IsBusy = false;

                try
                {
                    // An Exception in ReturnValue marks a failed call; it is rethrown so it
                    // reaches the same catch that reports other errors.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<AlmArticuloPrecio> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloPrecio>>();

                        // A read that returns without success shows its errors through
                        // MsgException and leaves the grids unchanged without raising
                        // EndAnimacion.
                        if (result.IsSuccess)
                        {
                            // The grid is chosen from enumSelected, the last requested tab, not
                            // from the operation that produced this reply.
                            switch (enumSelected)
                            {
                                case TabEnum.Proveedores:
                                    containerProveedores = result.Objects;
                                    gridManagerProveedores.SetSource(typeof(AlmArticuloPrecio), containerProveedores);
                                    gridManagerProveedores.Refresh();
                                    break;
                                case TabEnum.Empresas:
                                    containerEmpresas = result.Objects;
                                    gridManagerEmpresas.SetSource(typeof(AlmArticuloPrecio), containerEmpresas);
                                    gridManagerEmpresas.Refresh();
                                    break;
                                case TabEnum.Monedas:
                                    containerMonedas = result.Objects;
                                    gridManagerMonedas.SetSource(typeof(AlmArticuloPrecio), containerMonedas);
                                    gridManagerMonedas.Refresh();
                                    break;
                            }

                            EndAnimacion(sender, null);
                        }
                        else
                        {
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exc)
                {
                    InformException = exc;
                }
            });
        }

    }
}
