/*
 * Keeps the line grid of a materials-reception document (a FacturaDeCompra and its
 * FacturaDeCompraLinea lines) in step with the document header, the pending purchase-order lines
 * and several back-end service checks. GrdMgr must be assigned, and initGridLineas run, before
 * most members are used, because they read the selection or the data source through it.
 * objectToScreen makes the document's own Lineas container the working container, the grid edits
 * it in place, and screenToObject copies header keys and converted amounts back into each line.
 * Article prices, units already received, project imputations and VAT types come from asynchronous
 * BrickControlService.Begin calls. Their callbacks run on UiThread and report through the three
 * events, IsBusy or InformException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Grids;
using Newtonsoft.Json;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    /// <summary>
    /// View model for the editable lines of a materials reception. It holds the working line
    /// container, the header values that gate editing (company, supplier, currency, reception
    /// number and date) and cached lookup results shared by its callbacks.
    /// </summary>
    public class RecepcionEditLinViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised from the project-imputation callback with the Exception object as sender, either
        /// for a currency mismatch reported by the service or for a failed call.
        /// </summary>
        public event EventHandler<EventArgs> OnInvalidImputacionDeCosto;
        /// <summary>
        /// Raised after a received-units check. The sender is the offending line when the received
        /// total would pass the ordered quantity, or null when it stays within it.
        /// </summary>
        public event EventHandler OnSobrepasoUniPedidas;
        /// <summary>
        /// Raised with the caught Exception as sender when the received-units check fails.
        /// </summary>
        public event EventHandler OnCallbackException;

        /// <summary>
        /// Working collection bound to the grid. It is created empty by initGridLineas when still
        /// null, and objectToScreen replaces it with the document's Lineas container, so edits go
        /// straight into that document's collection.
        /// </summary>
        private BusinessContainer<FacturaDeCompraLinea> recepcionDeMaterialesLinContainer;
        /// <summary>
        /// Imputation result kept between verificarCentroDeCosto and its asynchronous callback.
        /// Only the most recent "OB" request is remembered, so the callback always applies whatever
        /// was stored last.
        /// </summary>
        private ResultadoImputacion resultadoImputacion;
        /// <summary>
        /// Exchange rate set through setTipoCambio and applied in screenToObject. A value of zero
        /// or less leaves the legal-currency amounts equal to the origin-currency ones.
        /// </summary>
        private decimal tipoCambio;
        /// <summary>
        /// Grid column keys. Each is the name of the FacturaDeCompraLinea property that the column
        /// of the same key shows in initGridLineas.
        /// </summary>
        public const string LIN_COD = "CodLinea";
        public const string LIN_ARTICULO = "IdArticulo";
        public const string LIN_UMCOD = "UmCod";
        public const string LIN_UNIDADES = "Unidades";
        public const string LIN_PEDIDO_IMG = "ImgRelacionConPedido";
        public const string LIN_PEDIDO_IMG_TEXT = "ImgRelacionConPedidoText";
        public const string LIN_PRECIOMONEDAORIGEN = "PrecioMonedaOrigen";
        public const string LIN_DESCUENTO = "Descuento";
        public const string LIN_BASEIMPORIGEN = "BaseImpOrigen";
        public const string LIN_IVA = "CodIva";
        public const string LIN_IMPUT_COD = "CentroCosto";
        public const string LIN_IMPUT_IMG = "ImgCCosto";
        public const string LIN_IMPUT_DESC = "DescCCosto";
        /// <summary>
        /// Supplier VAT code captured by setValoresPorDefecto. setDatosArticulo uses it as the last
        /// fallback when the article has no VAT code of its own.
        /// </summary>
        private string codIvaProveedor;

        /// <summary>
        /// Callback handed in by setDatosArticulo. It is called with true when a last-price lookup
        /// starts and with false when the reply arrives.
        /// </summary>
        private EventHandler<EventArgs> buscandoUltimoPrecioArticulo;
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Re-read from GrdMgr on every access, so consecutive uses inside one method refer to
        /// whatever row is selected at that moment. It is null when GrdMgr is unset or the
        /// selection is not a FacturaDeCompraLinea.
        /// </summary>
        public FacturaDeCompraLinea LineaSeleccionada
        {
            get
            {
                if (GrdMgr != null)
                    return GrdMgr.GetSelectedObject() as FacturaDeCompraLinea;

                return null;
            }
        }

        public BusinessContainer<FacturaDeCompraLinea> RecepcionLineas
        {
            get { return recepcionDeMaterialesLinContainer; }
        }

        /// <summary>
        /// Cache of VAT types filled by readTiposIvaCallback and read by devolverTipoIVA. It stays
        /// null until the first reply arrives.
        /// </summary>
        private BusinessContainer<TipoIva> TiposIva;
        public decimal PrecioOrigenAnterior;
        public string TipoIVAAnterior;
        public long IdArticuloAnterior;

        /// <summary>
        /// Changing the company also raises the notifications for EnableRecibirPedido and
        /// EnableGenerarLineas, because both depend on it. Supplier, currency, invoiced state and
        /// editing permission below do the same.
        /// </summary>
        public EmpresaBCtl Empresa
        {
            get { return empresa; }
            set
            {
                empresa = value;
                OnPropertyChanged("EnableRecibirPedido");
                OnPropertyChanged("EnableGenerarLineas");
            }
        }

        public ProveedorBCtl Proveedor
        {
            get { return proveedor; }
            set
            {
                proveedor = value;
                OnPropertyChanged("EnableRecibirPedido");
                OnPropertyChanged("EnableGenerarLineas");
            }
        }

        public string CodMoneda
        {
            get { return codMoneda; }
            set
            {
                codMoneda = value;
                OnPropertyChanged("EnableRecibirPedido");
                OnPropertyChanged("EnableGenerarLineas");
            }
        }

        public bool IsRecepcionFacturada
        {
            get { return isRecepcionFacturada; }
            set
            {
                isRecepcionFacturada = value;
                OnPropertyChanged("IsRecepcionFacturada");
                OnPropertyChanged("EnableRecibirPedido");
                OnPropertyChanged("EnableGenerarLineas");
            }
        }

        public bool PermitirEdicion
        {
            get { return permitirEdicion; }
            set
            {
                permitirEdicion = value;
                OnPropertyChanged("PermitirEdicion");
                OnPropertyChanged("EnableRecibirPedido");
                OnPropertyChanged("EnableGenerarLineas");
            }
        }

        /// <summary>
        /// Computed on each read. It is true only when company, supplier and a non-blank currency
        /// are all set, and the reception is either not invoiced or explicitly editable. For
        /// example, an invoiced reception with PermitirEdicion false gives false even with every
        /// header value filled in.
        /// </summary>
        public bool EnableRecibirPedido
        {
            get
            {
                return Empresa != null && 
                       Proveedor != null &&
                       !string.IsNullOrWhiteSpace(CodMoneda) && 
                       (PermitirEdicion || !IsRecepcionFacturada);
            }
        }

        public string ClaseMovimiento
        {
            get { return claseMovimiento; }
            set
            {
                claseMovimiento = value;
                OnPropertyChanged("ClaseMovimiento");
            }
        }

        public string GenerarLineasTexto
        {
            get { return generarLineasTexto; }
            set
            {
                generarLineasTexto = value;
                OnPropertyChanged("GenerarLineasTexto");
            }
        }

        public Visibility GenerarLineasVisible
        {
            get { return generarLineasVisible; }
            set
            {
                generarLineasVisible = value;
                OnPropertyChanged("GenerarLineasVisible");
            }
        }

        /// <summary>
        /// Unlike EnableRecibirPedido this is a stored flag. Its notification is raised by the
        /// header setters, but its value only changes when something assigns it, such as
        /// setGenerarLineasInfo.
        /// </summary>
        public bool EnableGenerarLineas
        {
            get { return enableGenerarLineas; }
            set
            {
                enableGenerarLineas = value;
                OnPropertyChanged("EnableGenerarLineas");
            }
        }

        public int DelegacionOriCodigo
        {
            get { return delegacionOriCodigo; }
            set
            {
                delegacionOriCodigo = value;
                OnPropertyChanged("DelegacionOriCodigo");
            }
        }

        public string NroRecepcion { get; set; }

        public DateTime FechaRecepcion { get; set; }

        private EmpresaBCtl empresa;
        private ProveedorBCtl proveedor;
        private string codMoneda;
        private bool isRecepcionFacturada;
        private bool permitirEdicion;
        private string claseMovimiento;
        private string generarLineasTexto;
        private Visibility generarLineasVisible;
        private bool enableGenerarLineas;
        private int delegacionOriCodigo;

        /// <summary>
        /// Starts with the generate-lines button collapsed. setGenerarLineasInfo is what reveals
        /// it.
        /// </summary>
        public RecepcionEditLinViewModel()
        {
            empresa = null;
            GenerarLineasVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Configures the generate-lines button from the movement class. The button is first made
        /// visible and enabled, then text, visibility and enabling are narrowed by the checks that
        /// follow.
        /// </summary>
        public void setGenerarLineasInfo(string claseMovimiento)
        {
            ClaseMovimiento = claseMovimiento;
            GenerarLineasVisible = Visibility.Visible;
            EnableGenerarLineas = true;
            
            // "E" offers picking outgoing receptions and "S" offers picking warehouse articles.
            // Null, empty or any other class clears the text and hides the button again.
            if (!string.IsNullOrEmpty(claseMovimiento) && claseMovimiento == "E")
            {
                GenerarLineasTexto = "Seleccionar Recepción de Materiales de salida".Translate();
            }
            else if (!string.IsNullOrEmpty(claseMovimiento) && claseMovimiento == "S")
            {
                GenerarLineasTexto = "Seleccionar Artículos del Almacén".Translate();
            }
            else
            {
                GenerarLineasTexto = string.Empty;
                GenerarLineasVisible = Visibility.Collapsed;

            }

            // new DateTime(1, 1, 1) equals default(DateTime), so an unset reception date disables
            // the button. So does a header that fails EnableRecibirPedido, overriding the true set
            // above.
            if (!EnableRecibirPedido || FechaRecepcion.Equals(new DateTime(1, 1, 1)))
            {
                EnableGenerarLineas = false;
            }
        }

        /// <summary>
        /// Builds the grid layout once and binds it to the working container. The column keys added
        /// here are the names ShowHideColumns and the imputation logic rely on.
        /// </summary>
        public void initGridLineas()
        {
            // Choices for the imputation column. The keys " ", "OB" and "GP" are the CentroCosto
            // codes tested in verificarCentroDeCosto, asignarCentroDeCosto and
            // setImgCentroDeCosto.
            var imputacionDataSource = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<object, object>>
                                        {
                                            new KeyValuePair<object, object>(" ", "Empresa/Delegación".Translate()),
                                            new KeyValuePair<object, object>("OB", "Proyecto".Translate()),
                                            new KeyValuePair<object, object>("GP", "Personal".Translate())
                                        };

            // Grid behaviour flags are set before any column is added and before Start.
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = false;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowDelete = true;

            // Columns are added in display order. The bool, length and width arguments follow
            // GrdMgr's own signatures.
            GrdMgr.addColumn(LIN_COD, string.Empty, string.Empty, "Línea".Translate(), true, true, 3, 100);
            GrdMgr.addTextSearchColumn(LIN_ARTICULO, string.Empty, string.Empty, "Artículo".Translate(), "AlmArticulo", false, false, 100);
            GrdMgr.addColumn(LIN_UMCOD, string.Empty, string.Empty, "U.M.".Translate(), false, true, 3, 50);
            GrdMgr.addDecimalColumn(LIN_UNIDADES, string.Empty, string.Empty, "Cantidad".Translate(), false, false, false, 8, 3, 100);
            GrdMgr.addImageColumn(LIN_PEDIDO_IMG, string.Empty, string.Empty, " ", 24, LIN_PEDIDO_IMG_TEXT, true, true);
            GrdMgr.addDecimalColumn(LIN_PRECIOMONEDAORIGEN, string.Empty, string.Empty, "Precio".Translate(), false, false, false, 11, 6, 100);
            GrdMgr.addDecimalColumn(LIN_DESCUENTO, string.Empty, string.Empty, "Dto.(%)".Translate(), false, false, false, 3, 2, 100);
            GrdMgr.addDecimalColumn(LIN_BASEIMPORIGEN, string.Empty, string.Empty, "Importe".Translate(), false, true, true, 12, 2, 150);
            GrdMgr.addTextSearchColumn(LIN_IVA, string.Empty, string.Empty, "I.V.A.".Translate(), "TipoIva", false, false, 100);
            GrdMgr.addComboBoxAndButtonColumn(LIN_IMPUT_COD, string.Empty, string.Empty, "Asignación".Translate(), false, false,
                                              imputacionDataSource, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 190, "focus_button");
            GrdMgr.addImageColumn(LIN_IMPUT_IMG, string.Empty, string.Empty, " ", 60);
            GrdMgr.addColumn(LIN_IMPUT_DESC, string.Empty, string.Empty, "Código Asignación".Translate(), false, true, 20, 180);
            GrdMgr.addColumn("Lote", string.Empty, string.Empty, "Lote".Translate(), false, false, 100, 120);
            GrdMgr.addColumn("Ubicacion", string.Empty, string.Empty, "Ubicación".Translate(), false, false, 100, 120);
            GrdMgr.addColumn("Referencia1", string.Empty, string.Empty, "Referencia 1".Translate(), false, false, 100, 120);
            // Start comes after all columns are defined. Only then is the source set and the grid
            // refreshed.
            GrdMgr.Start();

            // An existing container, for example one set earlier by objectToScreen, is kept rather
            // than replaced.
            if (recepcionDeMaterialesLinContainer == null)
                recepcionDeMaterialesLinContainer = new BusinessContainer<FacturaDeCompraLinea>();
            GrdMgr.SetSource(typeof(FacturaDeCompraLinea), recepcionDeMaterialesLinContainer);
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Shows or hides the optional Lote, Ubicacion and Referencia1 columns from the company's
        /// MostrarColumnaLineaCompra* flags. It works on whichever form of the columns exists at
        /// the time.
        /// </summary>
        public void ShowHideColumns()
        {            
            // Once the grid has materialised columns, their Visibility is set directly, and every
            // optional column is collapsed when no company is known.
            if (GrdMgr != null &&
                GrdMgr.Grid != null &&
                GrdMgr.Grid.Columns.Count > 0)
            {
                if (empresa == null)
                {
                    GrdMgr.Grid.Columns["Lote"].Visibility = Visibility.Collapsed;
                    GrdMgr.Grid.Columns["Ubicacion"].Visibility = Visibility.Collapsed;
                    GrdMgr.Grid.Columns["Referencia1"].Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (!empresa.MostrarColumnaLineaCompraLote)
                    {
                        GrdMgr.Grid.Columns["Lote"].Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        GrdMgr.Grid.Columns["Lote"].Visibility = Visibility.Visible;
                    }
                    if (!empresa.MostrarColumnaLineaCompraUbicacion)
                    {
                        GrdMgr.Grid.Columns["Ubicacion"].Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        GrdMgr.Grid.Columns["Ubicacion"].Visibility = Visibility.Visible;
                    }
                    if (!empresa.MostrarColumnaLineaCompraReferencia1)
                    {
                        GrdMgr.Grid.Columns["Referencia1"].Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        GrdMgr.Grid.Columns["Referencia1"].Visibility = Visibility.Visible;
                    }
                }
            }
            else
                if (GrdMgr != null && empresa != null)
                {
                    // Before the grid has columns, the GrdMgr column definitions are adjusted
                    // instead, so the settings apply when the grid is built. Nothing changes here
                    // without a company.
                    var columnRed = GrdMgr.getColumnDefinition("Lote", "", "");
                    if (columnRed != null)
                    {
                        if (!empresa.MostrarColumnaLineaCompraLote)
                        {
                            columnRed.Visible = false;
                        }
                        else
                        {
                            columnRed.Visible = true;
                        }
                    }
                    columnRed = GrdMgr.getColumnDefinition("Ubicacion", "", "");

                    if (columnRed != null)
                    {
                        if (!empresa.MostrarColumnaLineaCompraUbicacion)
                        {
                            columnRed.Visible = false;
                        }
                        else
                        {
                            columnRed.Visible = true;
                        }
                    }
                    columnRed = GrdMgr.getColumnDefinition("Referencia1", "", "");

                    if (columnRed != null)
                    {
                        if (!empresa.MostrarColumnaLineaCompraReferencia1)
                        {
                            columnRed.Visible = false;
                        }
                        else
                        {
                            columnRed.Visible = true;
                        }
                    }
                }
        }

        /// <summary>
        /// Fills in defaults for a row just added through the grid. A null row is ignored, and then
        /// codIvaProveedor is not updated either.
        /// </summary>
        public void setValoresPorDefecto(FacturaDeCompraLinea recepcionDeMaterialesLin, string codEmpresa, string monedaEmpresa, int codProveedor, string codIvaProveedor, string nroRecepcion, DateTime fechaRecepcion)
        {
            if (recepcionDeMaterialesLin != null)
            {
                int codLinea = 0;
                foreach (FacturaDeCompraLinea line in GrdMgr.DataSource)
                {
                    if (line.CodLinea > codLinea)
                        codLinea = line.CodLinea;
                }
                recepcionDeMaterialesLin.Empresa = codEmpresa;
                recepcionDeMaterialesLin.MonedaLegal = monedaEmpresa;
                recepcionDeMaterialesLin.TipoDocumento = "A";
                recepcionDeMaterialesLin.CodProveedor = codProveedor;
                recepcionDeMaterialesLin.NroFactura = nroRecepcion;
                recepcionDeMaterialesLin.FechaFactura = fechaRecepcion;
                recepcionDeMaterialesLin.CodLinea = codLinea + 1;
                // A single space is the combo key for the company/branch imputation. It is shown
                // with the warehouse icon, the same one setImgCentroDeCosto picks for any code
                // other than "OB" and "GP".
                recepcionDeMaterialesLin.CentroCosto = " ";
                recepcionDeMaterialesLin.TipoFactura = "AO";
                recepcionDeMaterialesLin.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/Warehouse.png";

                // Stored for setDatosArticulo's VAT fallback on later article selections.
                this.codIvaProveedor = codIvaProveedor;
            }
        }

        /// <summary>
        /// Pushes new header values into the view model. The property setters raise the Enable*
        /// notifications, and column visibility is refreshed whatever the values are.
        /// </summary>
        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroRecepcion, DateTime fechaRecepcion,
                                                   string claseMovimiento)
        {
            Empresa = empresaBCtl;
            Proveedor = proveedorBCtl;
            NroRecepcion = nroRecepcion;
            FechaRecepcion = fechaRecepcion;
            
            // Lines are rewritten only when company, supplier, number and date are all valid.
            // Otherwise the lines keep their previous keys, while the view model still holds the
            // new values.
            if (empresaBCtl != null &&
                proveedorBCtl != null &&
                !string.IsNullOrEmpty(nroRecepcion) &&
                fechaRecepcion != DateUtil.NullValueGenexus)
            {
                foreach (FacturaDeCompraLinea facturaDeCompraLinea in recepcionDeMaterialesLinContainer)
                {
                    facturaDeCompraLinea.Empresa = empresaBCtl.CodEmpresa;
                    facturaDeCompraLinea.CodProveedor = proveedorBCtl.Codigo;
                    facturaDeCompraLinea.NroFactura = nroRecepcion;
                    facturaDeCompraLinea.FechaFactura = fechaRecepcion;
                    // Clears the validity and duplication flags, since they were computed against
                    // the old keys.
                    facturaDeCompraLinea.IsInvalid = false;
                    facturaDeCompraLinea.IsDuplicated = false;
                    facturaDeCompraLinea.IsLocalDuplicated = false;
                }
            }
            ShowHideColumns();
        }

        /// <summary>
        /// Applies a chosen article to the selected line. Lines in Unchanged state are left alone,
        /// which includes lines that validarCentrosDeCostos forced to Unchanged.
        /// </summary>
        public void setDatosArticulo(AlmArticulo almArticulo, EventHandler<EventArgs> buscandoUltimoPrecioArticulo)
        {
            FacturaDeCompraLinea recepcionDeMaterialesLin = GrdMgr.GetSelectedObject() as FacturaDeCompraLinea;

            if (recepcionDeMaterialesLin != null && 
                recepcionDeMaterialesLin.PersistenceState != PersistenceStateEnum.Unchanged)
            {
                recepcionDeMaterialesLin.CodigoArticulo = almArticulo.Codigo;
                recepcionDeMaterialesLin.UmCod = almArticulo.UmCod;
                string ivaArticulo = string.Empty;
                // VAT is resolved in three steps: the article's entry for the line's company, then
                // the article's general code, then the supplier's code. If all are blank, CodIva
                // ends up empty.
                foreach (AlmArticuloEmpresa almArticuloEmpresa in almArticulo.Empresas)
                {
                    if (recepcionDeMaterialesLin.Empresa == almArticuloEmpresa.EmibCod)
                    {
                        ivaArticulo = almArticuloEmpresa.IvasCod;
                        break;
                    }
                }
                if (string.IsNullOrWhiteSpace(ivaArticulo) && !string.IsNullOrWhiteSpace(almArticulo.IvasCod))
                {
                    ivaArticulo = almArticulo.IvasCod;
                }
                if (string.IsNullOrWhiteSpace(ivaArticulo) && !string.IsNullOrWhiteSpace(codIvaProveedor))
                {
                    ivaArticulo = codIvaProveedor;
                }
                recepcionDeMaterialesLin.CodIva = ivaArticulo;
                // IdArticulo is only assigned here for lines linked to a purchase-order line.
                if (recepcionDeMaterialesLin.isRelacionadaConPedido())
                {
                    recepcionDeMaterialesLin.IdArticulo = almArticulo.IdArticulo;
                }
                // Only brand-new lines ask the service for the last purchase price. The caller's
                // handler is called with true at once and kept so the callback can signal the end.
                if (recepcionDeMaterialesLin.PersistenceState == PersistenceStateEnum.New)
                {
                    BrickControlService.Begin("GetPrecioUltimaCompra", getPrecioUltimaCompraCallback, null,
                                              almArticulo.IdArticulo, CodMoneda, recepcionDeMaterialesLin.FechaFactura,
                                              recepcionDeMaterialesLin.Empresa,
                                              recepcionDeMaterialesLin.CodProveedor);
                    if (buscandoUltimoPrecioArticulo != null)
                    {
                        buscandoUltimoPrecioArticulo(true, null);
                        this.buscandoUltimoPrecioArticulo = buscandoUltimoPrecioArticulo;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the last-price reply on the UI thread. It signals the end of the search before
        /// looking at the result.
        /// </summary>
        private void getPrecioUltimaCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (buscandoUltimoPrecioArticulo != null)
                    {
                        buscandoUltimoPrecioArticulo(false, null);
                    }

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        ArticuloPrecioInfo precioUltimaCompra = clientEventArgs.LoadResult<ArticuloPrecioInfo>();
                        FacturaDeCompraLinea recepcionDeMaterialesLin = GrdMgr.GetSelectedObject() as FacturaDeCompraLinea;

                        // The price and discount go to the line selected when the reply arrives. A
                        // zero price leaves the line's current values untouched.
                        if (recepcionDeMaterialesLin != null && precioUltimaCompra.Precio != decimal.Zero)
                        {
                            recepcionDeMaterialesLin.PrecioMonedaOrigen = precioUltimaCompra.Precio;
                            recepcionDeMaterialesLin.Descuento = precioUltimaCompra.Descuento;
                        }
                    }
                    else
                    {
                        // Failed calls are rethrown so the single catch below hands them to
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Brings the container in line with a confirmed reception: lines marked Deleted are
        /// dropped and every remaining line becomes Unchanged.
        /// </summary>
        public void setRecepcionConfirmada()
        {
            // The matches are copied with ToList first, so removing them does not change the
            // collection while it is being enumerated.
            recepcionDeMaterialesLinContainer.Where(l => l.PersistenceState == PersistenceStateEnum.Deleted).ToList()
                                         .ForEach(l => recepcionDeMaterialesLinContainer.Remove(l));
            recepcionDeMaterialesLinContainer.ToList().ForEach(l => l.PersistenceState = PersistenceStateEnum.Unchanged);
            GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Returns false if any line has errors, or if there are no lines that count. Only the
        /// second case fills the error message.
        /// </summary>
        public bool isValidRecepcionDeMaterialesLin(out string error)
        {
            var result = true;
            error = string.Empty;
            if (recepcionDeMaterialesLinContainer != null &&
                recepcionDeMaterialesLinContainer.Count > 0)
            {
                int countDeleted = 0;
                foreach (FacturaDeCompraLinea recepcionDeMaterialesLin in recepcionDeMaterialesLinContainer)
                {
                    // The loop stops at the first line with errors, leaving error empty.
                    // countDeleted then stays below Count, so the message below is not set.
                    if (recepcionDeMaterialesLin.HasErrors)
                    {
                        result = false;
                        break;
                    }
                    else
                    {
                        if (recepcionDeMaterialesLin.PersistenceState == PersistenceStateEnum.Deleted)
                            countDeleted++;
                    }                   
                }

                // All lines being Deleted counts as an empty reception. For example, three lines
                // all Deleted gives 3 == 3, and the message is set.
                if (countDeleted == recepcionDeMaterialesLinContainer.Count)
                {
                    result = false;
                    error = "No se han ingresado líneas en la recepción!".Translate();
                }
            }
            else
            {
                result = false;
                error = "No se han ingresado líneas en la recepción!".Translate();
            }
            return result;
        }

        /// <summary>
        /// The rate is only stored here. It takes effect the next time screenToObject runs.
        /// </summary>
        public void setTipoCambio(decimal tipoCambio)
        {
            this.tipoCambio = tipoCambio;
        }

        public void setMonedaOrigen(string monedaOrigen)
        {
            this.CodMoneda = monedaOrigen;
        }

        /// <summary>
        /// Loads a document into the grid. The working container becomes the document's own Lineas
        /// instance, and the company is set through the backing field, so no Enable* notification
        /// is raised.
        /// </summary>
        public void objectToScreen(FacturaDeCompra recepcionDeMateriales)
        {
            if (recepcionDeMateriales != null)
            {
                recepcionDeMaterialesLinContainer = recepcionDeMateriales.Lineas;
                GrdMgr.SetSource(typeof(FacturaDeCompraLinea), recepcionDeMaterialesLinContainer);
                empresa = recepcionDeMateriales.EmpresaFacCompra;
                ShowHideColumns();
                GrdMgr.Refresh();
            }
        }

        /// <summary>
        /// Copies header keys into every line that is not Deleted or MarkedForDeletion, and
        /// computes the legal-currency amounts. The document's Lineas is then set to the working
        /// container.
        /// </summary>
        public void screenToObject(ref FacturaDeCompra recepcionDeMateriales)
        {
            foreach (FacturaDeCompraLinea recepcionDeMaterialesLin in recepcionDeMaterialesLinContainer)
            {
                if (recepcionDeMaterialesLin.PersistenceState != PersistenceStateEnum.Deleted &&
                    recepcionDeMaterialesLin.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                {
                    recepcionDeMaterialesLin.NroFactura = recepcionDeMateriales.NroFactura;
                    recepcionDeMaterialesLin.Empresa = recepcionDeMateriales.Empresa;
                    recepcionDeMaterialesLin.CodProveedor = recepcionDeMateriales.CodProveedor;
                    recepcionDeMaterialesLin.TipoDocumento = recepcionDeMateriales.TipoDocumento;
                    recepcionDeMaterialesLin.FechaFactura = recepcionDeMateriales.FechaFactura;
                    // With tipoCambio 1.2 and PrecioMonedaOrigen 10, Precio becomes 12. With a
                    // rate of 0, Precio stays 10. BaseImponible follows the same rule.
                    recepcionDeMaterialesLin.Precio = tipoCambio > 0m
                                                          ? recepcionDeMaterialesLin.PrecioMonedaOrigen*tipoCambio
                                                          : recepcionDeMaterialesLin.PrecioMonedaOrigen;
                    recepcionDeMaterialesLin.BaseImponible = tipoCambio > 0m
                                                                 ? recepcionDeMaterialesLin.BaseImpOrigen*tipoCambio
                                                                 : recepcionDeMaterialesLin.BaseImpOrigen;
                }
            }
            recepcionDeMateriales.Lineas = recepcionDeMaterialesLinContainer;
        }

        /// <summary>
        /// Merges pending purchase-order lines into the reception. Each pending line either adds
        /// its quantity to a line already linked to it or creates a new linked line.
        /// </summary>
        public void agregarLineasPedidos(IOrderedEnumerable<PedidoDeCompraPendiente> pCompraPendienteContainer)
        {
            if (pCompraPendienteContainer != null)
            {
                pCompraPendienteContainer.ToList().ForEach(pCompraPendiente =>
                {
                    // A match needs the same order company, order document type, order number and
                    // order line.
                    FacturaDeCompraLinea recepcionDeMaterialesLin = recepcionDeMaterialesLinContainer.FirstOrDefault(lin =>
                    lin.isRelacionadaConPedido() &&
                    lin.PCompraEmp == pCompraPendiente.CodEmpresa &&
                    lin.PCompraTipo == PedidoDeCompra.TIPO_DOC_PEDIDO &&
                    lin.PCompraId == pCompraPendiente.NroCorrelativo &&
                    lin.PCompraLinea == pCompraPendiente.NroLinea);

                    if (recepcionDeMaterialesLin != null)
                    {
                        // A new line takes the pending quantity as is. A line that is already
                        // persisted accumulates it: 5 units plus CantARecibir 3 gives 8.
                        if (recepcionDeMaterialesLin.PersistenceState == PersistenceStateEnum.New)
                        {
                            recepcionDeMaterialesLin.Unidades = pCompraPendiente.CantARecibir;
                        }
                        else
                        {
                            recepcionDeMaterialesLin.Unidades = recepcionDeMaterialesLin.Unidades + pCompraPendiente.CantARecibir;
                        }
                    }
                    else
                    {
                        // A new line takes its keys from the view model's Empresa, Proveedor,
                        // NroRecepcion and FechaRecepcion, so Empresa and Proveedor must be set
                        // before this runs.
                        recepcionDeMaterialesLin = new FacturaDeCompraLinea();

                        recepcionDeMaterialesLin.Empresa = this.Empresa.CodEmpresa;
                        recepcionDeMaterialesLin.TipoDocumento = "F";
                        recepcionDeMaterialesLin.CodProveedor = this.Proveedor.Codigo;
                        recepcionDeMaterialesLin.NroFactura = this.NroRecepcion;
                        recepcionDeMaterialesLin.FechaFactura = this.FechaRecepcion;
                        // Numbered one past the current maximum, or 1 when the container is empty.
                        recepcionDeMaterialesLin.CodLinea = recepcionDeMaterialesLinContainer.Count == 0
                                                                ? 1
                                                                : recepcionDeMaterialesLinContainer.Max(
                                                                    linea => linea.CodLinea) + 1;
                        recepcionDeMaterialesLin.IdArticulo = pCompraPendiente.IdArticulo;
                        recepcionDeMaterialesLin.Unidades = pCompraPendiente.CantARecibir;
                        recepcionDeMaterialesLin.UmCod = pCompraPendiente.UmCod;
                        recepcionDeMaterialesLin.Descuento = pCompraPendiente.Descuento;
                        recepcionDeMaterialesLin.CodIva = pCompraPendiente.CodTipoIva;
                        recepcionDeMaterialesLin.PrecioMonedaOrigen = pCompraPendiente.PrecioMonedaOrigen;
                        // Amount is units × price × (1 − discount/100), rounded to two decimals
                        // away from zero. For example, 7 × 1.25 × 0.90 = 7.875 becomes 7.88.
                        recepcionDeMaterialesLin.BaseImpOrigen = MathExt.Round(recepcionDeMaterialesLin.Unidades*
                                                                  recepcionDeMaterialesLin.PrecioMonedaOrigen*
                                                                  (1 - recepcionDeMaterialesLin.Descuento/100), 2,
                                                                  Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                        recepcionDeMaterialesLin.CentroCosto = pCompraPendiente.TipoCentroCosto;
                        recepcionDeMaterialesLin.Obra = pCompraPendiente.CodProyecto;
                        recepcionDeMaterialesLin.Capitulo = pCompraPendiente.CodCapitulo;
                        recepcionDeMaterialesLin.Descompuesto = pCompraPendiente.CodDescompuesto;
                        recepcionDeMaterialesLin.Contrato = pCompraPendiente.CodContrato;
                        recepcionDeMaterialesLin.Unitario = pCompraPendiente.CodUnitario;
                        recepcionDeMaterialesLin.GPTrabajador = pCompraPendiente.CodTrabajador;
                        recepcionDeMaterialesLin.Almacen = pCompraPendiente.CodAlmacenProyecto;
                        recepcionDeMaterialesLin.DescCCosto = pCompraPendiente.DescrAsignacion;
                        setImgCentroDeCosto(recepcionDeMaterialesLin);
                        //Setea referencia a la línea de pedido/compra que es el origen de la nueva línea
                        recepcionDeMaterialesLin.PCompraEmp = pCompraPendiente.CodEmpresa;
                        recepcionDeMaterialesLin.PCompraTipo = PedidoDeCompra.TIPO_DOC_PEDIDO;
                        recepcionDeMaterialesLin.PCompraId = pCompraPendiente.NroCorrelativo;
                        recepcionDeMaterialesLin.PCompraLinea = pCompraPendiente.NroLinea;
                        // The icon is set after the PCompra* fields, because
                        // isRelacionadaConPedido decides the icon from that link.
                        setImgRelacionConPedido(recepcionDeMaterialesLin);

                        // Adding to the container is what makes the line appear in the bound grid.
                        recepcionDeMaterialesLinContainer.Add(recepcionDeMaterialesLin);
                    }
                });
            }
        }

        /// <summary>
        /// True when at least one line is linked to a purchase-order line. A null container gives
        /// false.
        /// </summary>
        public bool existsLineasConPedidos()
        {
            return recepcionDeMaterialesLinContainer != null &&
                   recepcionDeMaterialesLinContainer.FirstOrDefault(lin => lin.isRelacionadaConPedido()) != null;
        }

        /// <summary>
        /// Sets the order-link icon and its tooltip text for the LIN_PEDIDO_IMG column, or clears
        /// both when the line has no order link.
        /// </summary>
        public void setImgRelacionConPedido(FacturaDeCompraLinea recepcionDeMaterialesLin)
        {
            recepcionDeMaterialesLin.ImgRelacionConPedido =
                recepcionDeMaterialesLin.isRelacionadaConPedido()
                    ? "/SolnoRen;component/Imagenes/Almacenes/PurchaseOrder.png"
                    : string.Empty;
            recepcionDeMaterialesLin.ImgRelacionConPedidoText =
                recepcionDeMaterialesLin.isRelacionadaConPedido()
                    ? "Relacionada con Pedido de Compra".Translate()
                    : string.Empty;
        }

        /// <summary>
        /// Asks the service for the received and ordered units of the line's order link. The line
        /// travels as user state so the callback can check it, and IsBusy stays true until the
        /// reply.
        /// </summary>
        public void verificarCambioUniRecibidas(FacturaDeCompraLinea recepcionDeMaterialesLin)
        {
            BrickControlService.Begin("ReadUniRecibidasYPedidas", verificarCambioUniRecibidasCallback, recepcionDeMaterialesLin,
                                      recepcionDeMaterialesLin.PCompraEmp,
                                      recepcionDeMaterialesLin.PCompraId,
                                      recepcionDeMaterialesLin.PCompraLinea);
            IsBusy = true;
        }

        /// <summary>
        /// Compares the quantity the order would have received against what was ordered, and
        /// reports the outcome through OnSobrepasoUniPedidas.
        /// </summary>
        private void verificarCambioUniRecibidasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        PedidoDeCompraPendiente pedidoDeCompraPendiente = clientEventArgs.LoadResult<PedidoDeCompraPendiente>();

                        if (pedidoDeCompraPendiente != null)
                        {
                            FacturaDeCompraLinea recepcionDeMaterialesLin = clientEventArgs.UserState as FacturaDeCompraLinea;

                            // The line's original contribution is replaced by its current units.
                            // Example: ordered 10, received 6 of which 4 came from this line, line
                            // now 7: 6 − 4 + 7 = 9, which is within 10. If the line is now 9, the
                            // total is 11 and passes 10.
                            if ((pedidoDeCompraPendiente.CantRecibida - recepcionDeMaterialesLin.UnidadesPedido_Original +
                                 recepcionDeMaterialesLin.Unidades) > pedidoDeCompraPendiente.CantPedida)
                            {
                                // Records the ordered quantity on the line before raising the
                                // event with that line as sender.
                                recepcionDeMaterialesLin.UnidadesPedido_Total = pedidoDeCompraPendiente.CantPedida;
                                if (OnSobrepasoUniPedidas != null)
                                {
                                    OnSobrepasoUniPedidas(recepcionDeMaterialesLin, null);
                                }
                            }
                            else if (OnSobrepasoUniPedidas != null)
                            {
                                // A null sender means the quantity is within the order. A null
                                // service result raises no event at all.
                                OnSobrepasoUniPedidas(null, null);
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    if (OnCallbackException != null)
                    {
                        OnCallbackException(ex, null);
                    }
                }
            });
        }

        /// <summary>
        /// Starts applying an imputation to the selected line. "OB" needs server validation first,
        /// "GP" is applied at once, and any other code, including " ", does nothing.
        /// </summary>
        public void verificarCentroDeCosto(ResultadoImputacion resultadoImputacion)
        {
            switch (resultadoImputacion.CentroCosto)
            {
                case "OB":
                    // The result is kept in the field so the callback can apply it.
                    // LineaSeleccionada must not be null here, because its company is sent with
                    // the request.
                    this.resultadoImputacion = resultadoImputacion;
                    BrickControlService.Begin("IsValidImputacionDeCosto", verificarImputacionDeCostoCallback, null,
                                              resultadoImputacion.Obra, LineaSeleccionada.Empresa);
                    IsBusy = true;
                    break;
                case "GP":
                    asignarCentroDeCosto(resultadoImputacion);
                    break;
            }
        }

        /// <summary>
        /// Applies the stored imputation when the service reports it valid. Otherwise it raises
        /// OnInvalidImputacionDeCosto with a currency-mismatch exception.
        /// </summary>
        private void verificarImputacionDeCostoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The reply is expected to be a boxed bool. A different type throws here
                        // and is reported through the same event.
                        bool isValid = (bool)clientEventArgs.ReturnValue;
                        if (isValid)
                        {
                            asignarCentroDeCosto(resultadoImputacion);                            
                        }
                        else if (OnInvalidImputacionDeCosto != null)
                        {
                            OnInvalidImputacionDeCosto(new Exception("Error en la imputación de costo, las monedas de la empresa y del proyecto son distintas!"
                                .Translate()), null);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    if (OnInvalidImputacionDeCosto != null)
                    {
                        OnInvalidImputacionDeCosto(ex, null);
                    }
                }
            });
        }

        /// <summary>
        /// Copies the imputation onto the selected line. Each "keep or take" field follows the same
        /// rule: the result's value is used unless both the line's and the result's values are
        /// blank. For example, a line Capitulo of "C1" with a blank result Capitulo becomes blank.
        /// </summary>
        public void asignarCentroDeCosto(ResultadoImputacion resultadoImputacion)
        {
            if (LineaSeleccionada != null)
            {
                LineaSeleccionada.CentroCosto = string.IsNullOrWhiteSpace(LineaSeleccionada.CentroCosto) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.CentroCosto)
                   ? LineaSeleccionada.CentroCosto
                   : resultadoImputacion.CentroCosto;
                // A warehouse-type project imputation moves the project code into Almacen and
                // clears every project and personnel field.
                if (LineaSeleccionada.CentroCosto == "OB" &&
                    resultadoImputacion.IsImpCostoAlmacen)
                {
                    LineaSeleccionada.Almacen = string.IsNullOrWhiteSpace(LineaSeleccionada.Obra) &&
                                                string.IsNullOrWhiteSpace(resultadoImputacion.Obra)
                                                    ? LineaSeleccionada.Obra
                                                    : resultadoImputacion.Obra;
                    LineaSeleccionada.Obra = string.Empty;
                    LineaSeleccionada.Presupuesto = string.Empty;
                    LineaSeleccionada.Capitulo = string.Empty;
                    LineaSeleccionada.Descompuesto = string.Empty;
                    LineaSeleccionada.Contrato = 0;
                    LineaSeleccionada.Unitario = string.Empty;
                    LineaSeleccionada.GPTrabajador = 0;

                }
                else
                {
                    LineaSeleccionada.Obra = string.IsNullOrWhiteSpace(LineaSeleccionada.Obra) &&
                                             string.IsNullOrWhiteSpace(resultadoImputacion.Obra)
                                                 ? LineaSeleccionada.Obra
                                                 : resultadoImputacion.Obra;
                    // Presupuesto keeps a blank value and any other value is cleared. It never
                    // takes a value from the result.
                    LineaSeleccionada.Presupuesto = string.IsNullOrWhiteSpace(LineaSeleccionada.Presupuesto)
                                                        ? LineaSeleccionada.Presupuesto
                                                        : string.Empty;
                    LineaSeleccionada.Capitulo = string.IsNullOrWhiteSpace(LineaSeleccionada.Capitulo) &&
                                                 string.IsNullOrWhiteSpace(resultadoImputacion.Capitulo)
                                                     ? LineaSeleccionada.Capitulo
                                                     : resultadoImputacion.Capitulo;
                    LineaSeleccionada.Descompuesto = string.IsNullOrWhiteSpace(LineaSeleccionada.Descompuesto) &&
                                                     string.IsNullOrWhiteSpace(resultadoImputacion.Descompuesto)
                                                         ? LineaSeleccionada.Descompuesto
                                                         : resultadoImputacion.Descompuesto;
                    // Contrato and GPTrabajador are numeric and are copied from the result without
                    // the blank check.
                    LineaSeleccionada.Contrato = resultadoImputacion.Contrato;
                    LineaSeleccionada.Unitario = string.IsNullOrWhiteSpace(LineaSeleccionada.Unitario) &&
                                                 string.IsNullOrWhiteSpace(resultadoImputacion.Unitario)
                                                     ? LineaSeleccionada.Unitario
                                                     : resultadoImputacion.Unitario;
                    LineaSeleccionada.GPTrabajador = resultadoImputacion.Trabajador;
                    LineaSeleccionada.Almacen = string.Empty;
                }
                LineaSeleccionada.DescCCosto = string.IsNullOrWhiteSpace(LineaSeleccionada.DescCCosto) &&
                                               string.IsNullOrWhiteSpace(resultadoImputacion.DescImputacion)
                                                   ? LineaSeleccionada.DescCCosto
                                                   : resultadoImputacion.DescImputacion;
                // The icon is refreshed after CentroCosto and Almacen are final, because it
                // depends on both.
                setImgCentroDeCosto(LineaSeleccionada);
                if (Empresa != null)
                {
                    LineaSeleccionada.MonedaLegal = Empresa.MonedaLegal;
                }
                // Restores the state that validarCentrosDeCostos saved when it forced the line to
                // Unchanged, so a corrected line can be saved again.
                if (LineaSeleccionada.PersistenceStateInicial.HasValue)
                {
                    LineaSeleccionada.PersistenceState = LineaSeleccionada.PersistenceStateInicial.Value;
                }
            }
        }

        /// <summary>
        /// Checks every project-imputed line against the company's legal currency. External errors
        /// are recomputed from scratch on each call.
        /// </summary>
        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
        {
            foreach (FacturaDeCompraLinea recepcionDeMaterialesLin in recepcionDeMaterialesLinContainer)
            {
                // Clearing first drops errors from an earlier run that no longer apply.
                recepcionDeMaterialesLin.CleanExternalErrors();
                if (recepcionDeMaterialesLin.CentroCosto == "OB")
                {
                    if (recepcionDeMaterialesLin.MonedaLegal != empresaBCtl.MonedaLegal)
                    {
                        recepcionDeMaterialesLin.AddExternalError(string.Empty, ("La moneda de la empresa y del proyecto son distintas").Translate());
                        // A mismatching line saves its real state in PersistenceStateInicial and
                        // is set to Unchanged. asignarCentroDeCosto restores it, and
                        // setDatosArticulo skips lines in that state.
                        recepcionDeMaterialesLin.PersistenceStateInicial = recepcionDeMaterialesLin.PersistenceState;
                        recepcionDeMaterialesLin.PersistenceState = PersistenceStateEnum.Unchanged;
                    }
                }

            }
        }

        /// <summary>
        /// Picks the imputation icon. A null line is ignored.
        /// </summary>
        public void setImgCentroDeCosto(FacturaDeCompraLinea recepcionDeMaterialesLin)
        {
            if (recepcionDeMaterialesLin != null)
            {
                recepcionDeMaterialesLin.ImgCCosto = string.Empty;
                // "OB" with a warehouse uses the warehouse-allocation icon and without one the
                // project icon. "GP" uses the employee icon, and any other code, including " ",
                // uses the warehouse-allocation icon.
                switch (recepcionDeMaterialesLin.CentroCosto)
                {
                    case "OB":
                        if (!string.IsNullOrWhiteSpace(recepcionDeMaterialesLin.Almacen))
                        {
                            recepcionDeMaterialesLin.ImgCCosto =
                                "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                        }
                        else
                        {
                            recepcionDeMaterialesLin.ImgCCosto =
                                                         "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
                            
                        }

                        break;
                    case "GP":
                        recepcionDeMaterialesLin.ImgCCosto =
                            "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
                        break;
                    default:
                        recepcionDeMaterialesLin.ImgCCosto =
                            "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                        break;
                }

            }
        }

        /// <summary>
        /// Appends the given lines as they are, renumbering each one past the current maximum.
        /// </summary>
        public void agregarLineasEntradaSalidas(IOrderedEnumerable<FacturaDeCompraLinea> entradaSalidasContainer)
        {
            if (entradaSalidasContainer != null)
            {
                foreach (var facturaDeCompraLinea in entradaSalidasContainer)
                {
                    // Each line is added before the next is numbered, so numbers run on
                    // consecutively. A container whose maximum is 4 gets 5 and 6 for two lines.
                    facturaDeCompraLinea.CodLinea = recepcionDeMaterialesLinContainer.Count == 0
                                                        ? 1
                                                        : recepcionDeMaterialesLinContainer.Max(
                                                            linea => linea.CodLinea) + 1;
                    setImgCentroDeCosto(facturaDeCompraLinea);
                    setImgRelacionConPedido(facturaDeCompraLinea);
                    recepcionDeMaterialesLinContainer.Add(facturaDeCompraLinea);
                }
            }
        }

        /// <summary>
        /// Requests the VAT types only while the cache is null or empty. Once it is filled, calls
        /// do nothing.
        /// </summary>
        public void actualizaTiposIVA()
        {
            if (TiposIva == null ||
                TiposIva.Count == 0)
            {
                BrickControlService.Begin("ReadTiposIva", readTiposIvaCallback, false, string.Empty, 0);
            }
        }

        /// <summary>
        /// Stores the returned container as the VAT cache, or reports the error through
        /// InformException.
        /// </summary>
        private void readTiposIvaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
                                     {
                                         try
                                         {
                                             if (!(clientEventArgs.ReturnValue is Exception))
                                             {
                                                 TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;

                                             }
                                             else
                                             {
                                                 throw clientEventArgs.ReturnValue as Exception;
                                             }
                                         }
                                         catch (Exception ex)
                                         {
                                             InformException = ex;
                                         }
                                     });
        }

        /// <summary>
        /// Looks up a VAT percentage by code in the cache. An unknown code, or a cache that is not
        /// loaded yet, gives zero.
        /// </summary>
        public decimal devolverTipoIVA(string codigoIVA)
        {
            var tipoIva = TiposIva != null ? TiposIva.FirstOrDefault(t => t.Codigo == codigoIVA) : null;
            if (tipoIva != null)
            {
                return tipoIva.Porcentaje;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Returns the backing field, which may have been set by objectToScreen or setEmpresaInfo
        /// without going through the Empresa setter.
        /// </summary>
        public EmpresaBCtl devolverEmpresa()
        {
            return empresa;
        }

        /// <summary>
        /// Sets the company without raising the Enable* notifications, then refreshes the optional
        /// columns for it.
        /// </summary>
        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            empresa = empresaBCtl;
            ShowHideColumns();
        }
    }
}
