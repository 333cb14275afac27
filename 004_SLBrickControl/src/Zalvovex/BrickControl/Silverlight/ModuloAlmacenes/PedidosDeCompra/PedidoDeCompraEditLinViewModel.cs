/*
 * Backs the editable grid of purchase order lines. It defines the grid's columns, fills in
 * defaults for new lines, copies article, project and cost-centre data onto the selected line, and
 * moves lines between the grid and a PedidoDeCompra. GrdMgr must be assigned first. initGridLineas
 * builds the columns and binds pedidoDeCompraLinContainer, objectToScreen rebinds it to an order's
 * lines, and screenToObject stamps header data and base-currency amounts on the lines before
 * handing the container back to the order. The cached company, empresaBCtl, decides which optional
 * columns show and which legal currency lines get. Server checks run asynchronously through
 * BrickControlService; their callbacks marshal onto the UI thread, update lines and report
 * outcomes or failures through the class's events or InformException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using WCFBrickControlServices;
using System.Xml.Serialization;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using CO = Zalvovex.BrickControl.Common.Constants;


namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public class PedidoDeCompraEditLinViewModel : ViewModelBase
    {
        #region Events

        /// <summary>
        /// Raised with an Exception as the sender and null arguments. This happens both when the
        /// server rejects a project assignment and when that check fails with an exception.
        /// </summary>
        public event EventHandler OnInvalidAsignacionDeCosto;

        public event EventHandler OnAsignandoCostos;

        /// <summary>
        /// OnSobrepasoUniPedidas
        /// </summary>
        public event EventHandler OnSobrepasoUniPedidas;

        /// <summary>
        /// OnCallbackException
        /// </summary>
        public event EventHandler OnCallbackException;

        #endregion

        #region Atributos

        /// <summary>
        /// Lines shown in the grid. It stays null until initGridLineas creates an empty container
        /// or objectToScreen takes the order's Lineas. Most later methods loop over it without a
        /// null check, so one of those two must have run.
        /// </summary>
        private BusinessContainer<PedidoDeCompraLin> pedidoDeCompraLinContainer;

        /// <summary>
        /// Company of the order being edited, set by objectToScreen, actualizarValoresClaveEnLineas
        /// and setEmpresaInfo. When it is null, ShowHideColumns hides the incoterm and
        /// partial-delivery columns and asignarCentroDeCosto leaves MonedaLegal alone.
        /// </summary>
        private EmpresaBCtl empresaBCtl;

        /// <summary>
        /// indica el tipo de cambio en función de la moneda de la divisa
        /// </summary>
        private decimal tipoCambio;

        /// <summary>
        /// Supplier VAT code kept by setValoresPorDefecto. setDatosArticulo uses it as the last
        /// fallback when neither the article's company entry nor the article itself gives a VAT
        /// code.
        /// </summary>
        private string codIvaProveedor;

        public decimal PrecioOrigenAnterior;

        public string TipoIVAAnterior;

        public long IdArticuloAnterior;

        /// <summary>
        /// VAT types cache, null until readTiposIvaCallback stores the server's list.
        /// actualizaTiposIVA only requests it while it is null or empty, and devolverTipoIVA reads
        /// from it.
        /// </summary>
        private BusinessContainer<TipoIva> TiposIva;

        /// <summary>
        /// Codigo de linea
        /// </summary>
        public const string LIN_COD = "NroLinea";

        /// <summary>
        /// These names are the column keys passed to the grid manager in initGridLineas.
        /// LIN_UNIDADES and LIN_PROYECTO are also run through the translator to produce their
        /// header text.
        /// </summary>
        public const string LIN_ARTICULO = "IdArticulo";

        public const string LIN_UMCOD = "UmCod";

        public const string LIN_UNIDADES = "Cantidad";

        public const string LIN_ESTADO_IMG = "ImgEstadoEntrega";

        public const string LIN_ESTADO_IMGTEXT = "ImgEstadoEntregaText";

        public const string LIN_PRECIOMONEDAORIGEN = "PrecioMonedaOrigen";

        public const string LIN_DESCUENTO = "Descuento";

        public const string LIN_IMPORTEMONEDAORIGEN = "ImporteMonedaOrigen";

        public const string LIN_IVA = "CodTipoIva";

        public const string LIN_ASIGNACION = "Asignacion";

        public const string LIN_PROYECTO = "Proyecto";

        public const string LIN_UNITARIO = "CodDescrUnitario";

        public const string LIN_ASIGNACION_IMG = "ImgAsignacion";

        public const string LIN_ASIGNACION_DESC = "DescrAsignacion";
        #endregion

        #region Propiedades

        #region GrdMgr

        private GridManager grdMgr;

        /// <summary>
        /// Supplied from outside; nothing in this class creates it. It must be assigned before
        /// initGridLineas, setValoresPorDefecto, setDatosArticulo, setPedidoConfirmado or
        /// objectToScreen, which all use it without a null check.
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return grdMgr;
            }
            set
            {
                grdMgr = value;
            }
        }
        #endregion

        #region LineaSeleccionada

        /// <summary>
        /// Re-read from the grid on every access rather than cached, so methods using it act on
        /// whatever row is selected at that moment. It is null when there is no grid manager or
        /// when the selected object is not a PedidoDeCompraLin.
        /// </summary>
        public PedidoDeCompraLin LineaSeleccionada
        {
            get
            {
                if(GrdMgr != null)
                {
                    return GrdMgr.GetSelectedObject() as PedidoDeCompraLin;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region PedidoLineas

        public BusinessContainer<PedidoDeCompraLin> PedidoLineas
        {
            get
            {
                return pedidoDeCompraLinContainer;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Constructor predeterminado
        /// </summary>
        public PedidoDeCompraEditLinViewModel()
            : base()
        {
            // The container and the company stay empty until initGridLineas, objectToScreen or
            // setEmpresaInfo fill them.
            this.pedidoDeCompraLinContainer = null;
            this.empresaBCtl = null;
           
            this.tipoCambio = decimal.Zero;
            this.codIvaProveedor = String.Empty;
        }

        /// <summary>
        /// inicializa grid 
        /// </summary>
        public void initGridLineas()
        {
            // Combo items for the assignment column. Each pair maps an assignment type code, the
            // same codes compared against Asignacion elsewhere in this class, to its translated
            // label.
            ObservableCollection<KeyValuePair<Object, Object>> asignaciones = new ObservableCollection<KeyValuePair<Object, Object>>();
            asignaciones.Add(new KeyValuePair<Object, Object>(PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO, Utility.Translator.Translate(LIN_PROYECTO)));
            asignaciones.Add(new KeyValuePair<Object, Object>(PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO, Utility.Translator.Translate("Almacén Proyecto")));
            asignaciones.Add(new KeyValuePair<Object, Object>(PedidoDeCompraLin.TIPO_ASIGNACION_ALMEMPRDEL, Utility.Translator.Translate("Almacén Empresa/Delegación")));
            asignaciones.Add(new KeyValuePair<Object, Object>(PedidoDeCompraLin.TIPO_ASIGNACION_PERSONAL, Utility.Translator.Translate("Personal")));


            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = false;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.AllowDelete = true;



            // Colunas affectadas
            this.GrdMgr.addColumn(LIN_COD, String.Empty, String.Empty, Utility.Translator.Translate("Línea"), true, true, 3, 100);
            this.GrdMgr.addTextSearchColumn(LIN_ARTICULO, String.Empty, String.Empty, Utility.Translator.Translate("Artículo"), typeof(AlmArticulo).Name, false, false, 100, "DescrArticulo");
            this.GrdMgr.addColumn(LIN_UMCOD, String.Empty, String.Empty, Utility.Translator.Translate("U.M."), false, true, 3, 50);
            this.GrdMgr.addDecimalColumn(LIN_UNIDADES, String.Empty, String.Empty, Utility.Translator.Translate(LIN_UNIDADES), false, false, false, 8, 3, 100);
            this.GrdMgr.addImageColumn(LIN_ESTADO_IMG, String.Empty, String.Empty, " ", 24, LIN_ESTADO_IMGTEXT, true, true);
            this.GrdMgr.addDecimalColumn(LIN_PRECIOMONEDAORIGEN, String.Empty, String.Empty, Utility.Translator.Translate("Precio"), false, false, false, 11, 6, 100);
            this.GrdMgr.addDecimalColumn(LIN_DESCUENTO, String.Empty, String.Empty, Utility.Translator.Translate("Dto.(%)"), false, false, false, 3, 2, 100);
            this.GrdMgr.addDecimalColumn(LIN_IMPORTEMONEDAORIGEN, String.Empty, String.Empty, Utility.Translator.Translate("Importe"), false, true, true, 12, 2, 150);
            this.GrdMgr.addTextSearchColumn(LIN_IVA, String.Empty, String.Empty, Utility.Translator.Translate("I.V.A."), "TipoIva", false, false, 100, null);
            this.GrdMgr.addComboBoxAndButtonColumn(LIN_ASIGNACION, String.Empty, String.Empty, Utility.Translator.Translate("Asignación"), false, false, asignaciones, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 190, CO.FOCUS_BUTTON);
            this.GrdMgr.addTextSearchColumn(LIN_PROYECTO, String.Empty, String.Empty, Utility.Translator.Translate(LIN_PROYECTO), typeof(Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl).Name, false, false, 100, null);
            this.GrdMgr.addColumn(LIN_UNITARIO, String.Empty, String.Empty, Utility.Translator.Translate("Unitario"), false, false, 15, 100);
            this.GrdMgr.addImageColumn(LIN_ASIGNACION_IMG, String.Empty, String.Empty, " ", 60);
            this.GrdMgr.addColumn(LIN_ASIGNACION_DESC, String.Empty, String.Empty, Utility.Translator.Translate(" "), false, true, 20, 180);
            // The last three columns take their keys from PedidoDeCompraLin constants. Incoterm
            // and partial delivery are shown or hidden later by ShowHideColumns according to the
            // company settings.
            this.GrdMgr.addDecimalColumn(PedidoDeCompraLin.L_AMPLIACION, String.Empty, String.Empty, Utility.Translator.Translate("Ampliación"), false, false, false, 10, 0, 150);
            this.GrdMgr.addColumn(PedidoDeCompraLin.L_INCOTERM, String.Empty, String.Empty, Utility.Translator.Translate("Incoterm"), false, false, 100, 120);
            this.GrdMgr.addColumn(PedidoDeCompraLin.C_ENTREGA_PARCIAL_DESCRIPCION, String.Empty, String.Empty, Utility.Translator.Translate("Entrega Parcial"), false, false, 400, 300);

            // Start is called once all columns are defined and before the source is set. The
            // container is created here only if objectToScreen has not already provided one, so an
            // existing set of lines is kept and rebound.
            this.GrdMgr.Start();

            if (pedidoDeCompraLinContainer == null)
            {
                pedidoDeCompraLinContainer = new BusinessContainer<PedidoDeCompraLin>();
            }
            this.GrdMgr.SetSource(typeof(PedidoDeCompraLin), pedidoDeCompraLinContainer);
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// Collapses or shows the optional incoterm and partial-delivery columns from the company
        /// flags. It does nothing until the grid exists and has columns, so calling it before
        /// initGridLineas leaves visibility as it is. objectToScreen,
        /// actualizarValoresClaveEnLineas and setEmpresaInfo call it again after the company
        /// changes.
        /// </summary>
        public void ShowHideColumns()
        {
            if (this.GrdMgr != null && this.GrdMgr.Grid != null && this.GrdMgr.Grid.Columns.Count > 0)
            {
                // With no company, both optional columns are hidden and no flags are read.
                if(empresaBCtl == null)
                {
                    this.GrdMgr.Grid.Columns[PedidoDeCompraLin.L_INCOTERM].Visibility = System.Windows.Visibility.Collapsed;
                    this.GrdMgr.Grid.Columns[PedidoDeCompraLin.C_ENTREGA_PARCIAL_DESCRIPCION].Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                if(!empresaBCtl.MostrarColumnaLineaPedidoParcial)
                {
                    this.GrdMgr.Grid.Columns[PedidoDeCompraLin.C_ENTREGA_PARCIAL_DESCRIPCION].Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.GrdMgr.Grid.Columns[PedidoDeCompraLin.C_ENTREGA_PARCIAL_DESCRIPCION].Visibility = System.Windows.Visibility.Visible;
                }

                if (!empresaBCtl.MostrarColumnaLineaPedidoIncoterm)
                {
                    this.GrdMgr.Grid.Columns[PedidoDeCompraLin.L_INCOTERM].Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.GrdMgr.Grid.Columns[PedidoDeCompraLin.L_INCOTERM].Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Fills a newly added line with the company, document type, next line number, legal
        /// currency and a pending delivery state, then sets its cost assignment. With a previous
        /// line, every assignment field is copied from it, so consecutive lines share a cost
        /// centre. Without one, the given tipoAsignacion is used, and project or project-warehouse
        /// types get their codes through asignarProyecto. A null line leaves everything untouched,
        /// including the stored supplier VAT code.
        /// </summary>
        public void setValoresPorDefecto(PedidoDeCompraLin pedidoDeCompraLin, String codEmpresa,
            String monedaEmpresa, String codIvaProveedor, PedidoDeCompraLin ultPedidoDeCompraLin,
            string tipoAsignacion, string codProyecto, string codProyectoUsr, string codPresupuesto)
        {
            if (pedidoDeCompraLin != null)
            {
                // The next number is one more than the highest in the grid's source, not the line
                // count. With lines numbered 1, 2 and 5, the new line gets 6; with an empty grid
                // it gets 1.
                Int32 lastNroLinea = 0;
                foreach (PedidoDeCompraLin lin in this.GrdMgr.DataSource)
                {
                    if (lin.NroLinea > lastNroLinea)
                    {
                        lastNroLinea = lin.NroLinea;
                    }
                }

                pedidoDeCompraLin.CodEmpresa = codEmpresa;
                pedidoDeCompraLin.TipoDocumento = PedidoDeCompra.TIPO_DOC_PEDIDO;
                pedidoDeCompraLin.NroLinea = lastNroLinea + 1;
                pedidoDeCompraLin.MonedaLegal = monedaEmpresa;
                pedidoDeCompraLin.EstadoEntrega = PedidoDeCompraLin.ESTADO_TOT_PENDIENTE;


                if (ultPedidoDeCompraLin == null)
                {
                    pedidoDeCompraLin.Asignacion = tipoAsignacion;
                    if (tipoAsignacion == PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO
                                                || tipoAsignacion == PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO)
                    {
                        // asignarProyecto writes to the grid's selected line, not to
                        // pedidoDeCompraLin, and reads that line's Asignacion to choose between
                        // CodProyecto and CodAlmacenProyecto. The project data and the Asignacion
                        // set just above only meet when the new line is the selected row.
                        asignarProyecto(codProyecto, codProyectoUsr, codPresupuesto);
                    }

                }
                else
                {
                    pedidoDeCompraLin.Asignacion = ultPedidoDeCompraLin.Asignacion;
                    pedidoDeCompraLin.TipoCentroCosto = ultPedidoDeCompraLin.TipoCentroCosto;
                    pedidoDeCompraLin.Proyecto = ultPedidoDeCompraLin.Proyecto;
                    pedidoDeCompraLin.ProyectoUsr = ultPedidoDeCompraLin.ProyectoUsr;
                    pedidoDeCompraLin.CodAlmacenProyecto = ultPedidoDeCompraLin.CodAlmacenProyecto;
                    pedidoDeCompraLin.CodProyecto = ultPedidoDeCompraLin.CodProyecto;
                    pedidoDeCompraLin.CodPresupuesto = ultPedidoDeCompraLin.CodPresupuesto;
                    pedidoDeCompraLin.CodCapitulo = ultPedidoDeCompraLin.CodCapitulo;
                    pedidoDeCompraLin.CodDescompuesto = ultPedidoDeCompraLin.CodDescompuesto;
                    pedidoDeCompraLin.CodContrato = ultPedidoDeCompraLin.CodContrato;
                    pedidoDeCompraLin.DescrUnitario = ultPedidoDeCompraLin.DescrUnitario;
                    pedidoDeCompraLin.CodUnitario = ultPedidoDeCompraLin.CodUnitario;
                    pedidoDeCompraLin.CodTrabajador = ultPedidoDeCompraLin.CodTrabajador;
                    pedidoDeCompraLin.DescrAsignacion = ultPedidoDeCompraLin.DescrAsignacion;
                }

                // The assignment icon is refreshed once Asignacion is settled in either branch.
                // The supplier VAT code is stored for later setDatosArticulo calls.
                setImgAsignacionDeCosto(pedidoDeCompraLin);
                this.codIvaProveedor = codIvaProveedor;
            }
        }

        /// <summary>
        /// actualiza el Codigo de empresa en las lineas que viene del pedido
        /// </summary>
        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl)
        {
            // With a company, every line gets its code and has its invalid and duplicate flags
            // cleared. With null, the company code on every line is blanked and the cached company
            // is dropped. Either way column visibility is recomputed, so a null company hides both
            // optional columns.
            if (empresaBCtl != null)
            {
                this.empresaBCtl = empresaBCtl;
                foreach (PedidoDeCompraLin l in this.pedidoDeCompraLinContainer)
                {
                    l.CodEmpresa = empresaBCtl.CodEmpresa;
                    l.IsInvalid = false;
                    l.IsDuplicated = false;
                    l.IsLocalDuplicated = false;
                }
            }
            else
            {
                this.empresaBCtl = null;
                foreach (Object l in this.pedidoDeCompraLinContainer)
                {
                    ((PedidoDeCompraLin)l).CodEmpresa = String.Empty;
                }
            }
            
            ShowHideColumns();
        }

        /// <summary>
        /// asigna valores en los campos articulo y descripcion de la linea seleccionada en el grid
        /// </summary>
        public void setDatosArticulo(AlmArticulo almArticulo)
        {
            // Only the selected line is changed, and only when it is not in the Unchanged state. A
            // line in that state keeps its article data.
            PedidoDeCompraLin linea = this.GrdMgr.GetSelectedObject() as PedidoDeCompraLin;
            if ((linea != null) && (linea.PersistenceState != PersistenceStateEnum.Unchanged))
            {
                linea.IdArticulo = almArticulo.IdArticulo;
                linea.UmCod = almArticulo.UmCod;
                linea.DescrArticulo = almArticulo.DescArticulo;
                String codigoIVA = String.Empty;

                // The VAT code is chosen in this order: the first article entry matching the
                // line's company, then the article's own code, then the supplier code from
                // setValoresPorDefecto. For example, an article with no entry for the company and
                // a blank IvasCod takes the supplier code. If that is blank too, CodTipoIva
                // becomes an empty string.
                foreach (var empresa in almArticulo.Empresas)
                {
                    if (linea.CodEmpresa == empresa.EmibCod)
                    {
                        codigoIVA = empresa.IvasCod;
                        break;
                    }
                }
                if (String.IsNullOrWhiteSpace(codigoIVA))
                {
                    if (!String.IsNullOrWhiteSpace(almArticulo.IvasCod))
                    {
                        codigoIVA = almArticulo.IvasCod;
                    }
                }
                if (String.IsNullOrWhiteSpace(codigoIVA))
                {
                    if (!String.IsNullOrWhiteSpace(this.codIvaProveedor))
                    {
                        codigoIVA = this.codIvaProveedor;
                    }
                }
                linea.CodTipoIva = codigoIVA;
            }
        }

        /// <summary>
        /// Este metodo cambia el estado a Unchanged cuando se confirma el pedido, ademas de eliminar las lineas que estas en estado deleted
        /// </summary>
        public void setPedidoConfirmado()
        {
            // Deleted lines are removed before the rest are marked Unchanged; in the reverse order
            // they would no longer be found as Deleted and would stay in the list. The removal
            // iterates over a ToList copy because it changes the container being enumerated.
            // MarkedForDeletion lines are not removed and become Unchanged like the rest.
            pedidoDeCompraLinContainer.Where(l => l.PersistenceState == PersistenceStateEnum.Deleted).ToList().ForEach(l => { pedidoDeCompraLinContainer.Remove(l); });
            pedidoDeCompraLinContainer.ToList().ForEach(l => { l.PersistenceState = PersistenceStateEnum.Unchanged; });

            this.GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Returns false when any line has errors, when every line is Deleted, or when there are no
        /// lines at all; only the last two cases set the error text. The loop stops at the first
        /// line with errors, so the deleted count stays below Count and error stays empty. For
        /// example, three lines all Deleted give cntLinDel 3, equal to Count, and the no-lines
        /// message. MarkedForDeletion lines are not counted.
        /// </summary>
        public Boolean isValidPedidoLineas(out String error)
        {
            Boolean isValidLines = true;
            error = String.Empty;
            if (this.pedidoDeCompraLinContainer != null && this.pedidoDeCompraLinContainer.Count > 0)
            {
                int cntLinDel = 0;
                foreach (PedidoDeCompraLin lin in this.pedidoDeCompraLinContainer)
                {
                    if (lin.HasErrors)
                    {
                        isValidLines = false;
                        break;
                    }
                    if (lin.PersistenceState == PersistenceStateEnum.Deleted)
                    {
                        cntLinDel++;
                    }
                }
                if (cntLinDel == this.pedidoDeCompraLinContainer.Count)
                {
                    isValidLines = false;
                    error = Utility.Translator.Translate("¡No se han ingresado líneas en el pedido!");
                }
            }
            else
            {
                isValidLines = false;
                error = Utility.Translator.Translate("¡No se han ingresado líneas en el pedido!");
            }
            return isValidLines;
        }

        /// <summary>
        /// Exchange rate applied by screenToObject. Zero, which is the constructor value, or any
        /// negative rate makes it copy origin-currency amounts unchanged.
        /// </summary>
        public void setTipoCambio(decimal tipoCambio)
        {
            this.tipoCambio = tipoCambio;
        }

        /// <summary>
        /// Maps the delivery state to an icon and its translated text. Any other state, including
        /// ESTADO_TOT_PENDIENTE, clears both, so a pending line shows no icon.
        /// </summary>
        public void setImgEstadoEntrega(PedidoDeCompraLin pedidoDeCompraLin)
        {
            if (pedidoDeCompraLin != null)
            {
                switch (pedidoDeCompraLin.EstadoEntrega)
                {
                    case PedidoDeCompraLin.ESTADO_COM_RECIBIDO:
                        pedidoDeCompraLin.ImgEstadoEntrega = CO.PEDIDO_COMPRA_COMPLETEDORDER_IMG;
                        pedidoDeCompraLin.ImgEstadoEntregaText = Utility.Translator.Translate("Completamente recibido");
                        break;
                    case PedidoDeCompraLin.ESTADO_PAR_RECIBIDO:
                        pedidoDeCompraLin.ImgEstadoEntrega = CO.PEDIDO_COMPRA_PARCIALORDER_IMG;
                        pedidoDeCompraLin.ImgEstadoEntregaText = Utility.Translator.Translate("Parcialmente recibido");
                        break;
                    case PedidoDeCompraLin.ESTADO_EXCEDIDO:
                        pedidoDeCompraLin.ImgEstadoEntrega = CO.PEDIDO_COMPRA_EXCEEDEDORDER_IMG;
                        pedidoDeCompraLin.ImgEstadoEntregaText = Utility.Translator.Translate("Recibido más de los pedido");
                        break;
                    case PedidoDeCompraLin.ESTADO_CANCELADO:
                        pedidoDeCompraLin.ImgEstadoEntrega = CO.PEDIDO_COMPRA_MANUALCANCELORDER_IMG;
                        pedidoDeCompraLin.ImgEstadoEntregaText = Utility.Translator.Translate("Cancelada de forma manual");
                        break;
                    default:
                        pedidoDeCompraLin.ImgEstadoEntrega = String.Empty;
                        pedidoDeCompraLin.ImgEstadoEntregaText = String.Empty;
                        break;
                }
            }
        }


        /// <summary>
        /// Transferencia de datos de las propiedades del la clase hacia la vista
        /// </summary>
        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            // Rebinds the grid to the order's Lineas, takes the order's company, and recomputes
            // the optional columns before refreshing. A null order leaves the current lines,
            // company and grid as they were.
            if (pedidoDeCompra != null)
            {
                pedidoDeCompraLinContainer = pedidoDeCompra.Lineas;
                this.GrdMgr.SetSource(typeof(PedidoDeCompraLin), pedidoDeCompraLinContainer);
                this.empresaBCtl = pedidoDeCompra.EmpresaObj;
                ShowHideColumns();
                this.GrdMgr.Refresh();
            }
        }

        /// <summary>
        /// Transferencia de datos de la vista hacia el pedido
        /// </summary>
        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            // Only live lines get header data. Deleted and MarkedForDeletion lines are skipped but
            // stay in the container, which is handed back to the order as a whole.
            foreach (PedidoDeCompraLin lin in pedidoDeCompraLinContainer)
            {
                if (lin.PersistenceState != PersistenceStateEnum.Deleted && lin.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                {

                    lin.CodEmpresa = pedidoDeCompra.CodEmpresa;
                    lin.TipoDocumento = pedidoDeCompra.TipoDocumento;
                    lin.FechaEntrega = pedidoDeCompra.FechaEntrega;
                    // Base-currency values: the price is rounded to 6 decimals and the amount to
                    // 2, away from zero. With tipoCambio 1.1, price 10.1234567 gives 11.13580237
                    // and is stored as 11.135802, and amount 50.25 gives 55.275, stored as 55.28.
                    // With tipoCambio 0, both origin values are copied as they are.
                    lin.PrecioMonedaBase = (tipoCambio > decimal.Zero) ? MathExt.Round((lin.PrecioMonedaOrigen * tipoCambio), 6, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero) : lin.PrecioMonedaOrigen;
                    lin.ImporteMonedaBase = (tipoCambio > decimal.Zero) ? MathExt.Round((lin.ImporteMonedaOrigen * tipoCambio), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero) : lin.ImporteMonedaOrigen;
                }
            }
            pedidoDeCompra.Lineas = pedidoDeCompraLinContainer;
        }

        /// <summary>
        /// Sets the selected line's cost centre to a project. The project code goes to CodProyecto
        /// for a project assignment or to CodAlmacenProyecto for a project-warehouse one. Any other
        /// Asignacion leaves both empty but still sets the project cost-centre type and Proyecto.
        /// Chapter, breakdown, contract, unit and worker data are cleared and the description is
        /// rebuilt. It does nothing when no line is selected.
        /// </summary>
        public void asignarProyecto(String codProyecto, String codProyectoUsr, String codPresupuesto)
        {
            if (this.LineaSeleccionada != null)
            {
                LineaSeleccionada.TipoCentroCosto = Constants.TIPO_CC_OBRA;
                LineaSeleccionada.CodProyecto = (LineaSeleccionada.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO) ? codProyecto : String.Empty;
                LineaSeleccionada.CodAlmacenProyecto = (LineaSeleccionada.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO) ? codProyecto : String.Empty;
                LineaSeleccionada.CodPresupuesto = codPresupuesto;
                LineaSeleccionada.CodCapitulo = String.Empty;
                LineaSeleccionada.CodDescompuesto = String.Empty;
                LineaSeleccionada.CodContrato = 0;
                LineaSeleccionada.CodUnitario = String.Empty;
                LineaSeleccionada.DescrUnitario = String.Empty;
                LineaSeleccionada.CodTrabajador = 0;

                LineaSeleccionada.Proyecto = codProyecto;
                LineaSeleccionada.ProyectoUsr = codProyectoUsr;
                LineaSeleccionada.DescrAsignacion = LineaSeleccionada.crearDescrAsignacion();
            }
        }

        /// <summary>
        /// Stores the unit description on the selected line and rebuilds the assignment text from
        /// it. It is ignored when no line is selected.
        /// </summary>
        public void asignarUnitario(String descrUnitario)
        {
            if (this.LineaSeleccionada != null)
            {
                LineaSeleccionada.DescrUnitario = descrUnitario;
                LineaSeleccionada.DescrAsignacion = LineaSeleccionada.crearDescrAsignacion();
            }
        }

        /// <summary>
        /// Project results are checked on the server first (IsValidImputacionDeCosto, with the
        /// project and the line's company) and applied only in the callback. Personnel results are
        /// applied at once, and any other cost centre, including the warehouse ones, is ignored.
        /// The project branch reads the selected line's CodEmpresa, so a row must be selected. The
        /// result travels as user state to the callback.
        /// </summary>
        public void verificarCentroDeCosto (ResultadoImputacion resultadoImputacion)
        {
            switch (resultadoImputacion.CentroCosto)
            {
                case PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO:
                    WCFClient.ServiceAccess.BrickControlService.Begin("IsValidImputacionDeCosto", verificarImputacionDeCostoCallback, resultadoImputacion
                                                        , resultadoImputacion.Obra, LineaSeleccionada.CodEmpresa);

                    this.IsBusy = true;
                    break;
                case PedidoDeCompraLin.TIPO_ASIGNACION_PERSONAL:
                    asignarCentroDeCosto(resultadoImputacion);
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Runs on the UI thread. A true result applies the assignment to whatever line is selected
        /// when the answer arrives. False raises OnInvalidAsignacionDeCosto with a
        /// currency-mismatch message, and a returned exception is rethrown so the catch reports it
        /// through the same event. With no subscriber, both the rejection and the failure go
        /// unreported.
        /// </summary>
        private void verificarImputacionDeCostoCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if ((Boolean)clientEventArgs.ReturnValue)
                        {
                            asignarCentroDeCosto(clientEventArgs.UserState as ResultadoImputacion);
                        }
                        else if( OnInvalidAsignacionDeCosto != null )
                        {
                            OnInvalidAsignacionDeCosto(new Exception(Utility.Translator.Translate("Error en la asignación, las monedas de la empresa y del proyecto son distintas!")), null);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exception)
                {
                    if( OnInvalidAsignacionDeCosto != null )
                    {
                        OnInvalidAsignacionDeCosto(exception, null);
                    }
                }
            });
        }

        /// <summary>
        /// Copies a cost-allocation result onto the selected line and clears the fields that do not
        /// belong to the resulting assignment type. Each "(current blank &amp;&amp; result blank) ?
        /// current : result" keeps the current value only when both are blank. In every other case
        /// it takes the result's value, even a blank one over a non-blank current value.
        /// </summary>
        public void asignarCentroDeCosto(ResultadoImputacion resultadoImputacion)
        {
            if (this.LineaSeleccionada != null)
            {

                LineaSeleccionada.Asignacion = (String.IsNullOrWhiteSpace(LineaSeleccionada.Asignacion) && String.IsNullOrWhiteSpace(resultadoImputacion.CentroCosto)) ?
                            LineaSeleccionada.Asignacion : resultadoImputacion.CentroCosto;
                // Project warehouse: the warehouse code, budget and Proyecto come from the
                // result's project. ProyectoUsr takes ObraM, tested against Obra, and all
                // direct-project, chapter, contract, unit and worker fields are cleared.
                if (LineaSeleccionada.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO)
                {
                    LineaSeleccionada.TipoCentroCosto = Constants.TIPO_CC_OBRA;
                    LineaSeleccionada.CodAlmacenProyecto = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodAlmacenProyecto) && String.IsNullOrWhiteSpace(resultadoImputacion.Obra)) ?
                        LineaSeleccionada.CodAlmacenProyecto : resultadoImputacion.Obra;
                    LineaSeleccionada.CodPresupuesto = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodPresupuesto) && String.IsNullOrWhiteSpace(resultadoImputacion.Presupuesto)) ?
                            LineaSeleccionada.CodPresupuesto : resultadoImputacion.Presupuesto;
                    LineaSeleccionada.Proyecto = LineaSeleccionada.CodAlmacenProyecto;
                    LineaSeleccionada.ProyectoUsr = (String.IsNullOrWhiteSpace(LineaSeleccionada.ProyectoUsr) && String.IsNullOrWhiteSpace(resultadoImputacion.Obra)) ?
                        LineaSeleccionada.ProyectoUsr : resultadoImputacion.ObraM;
                    LineaSeleccionada.CodProyecto = String.Empty;
                    LineaSeleccionada.CodCapitulo = String.Empty;
                    LineaSeleccionada.CodDescompuesto = String.Empty;
                    LineaSeleccionada.CodContrato = 0;
                    LineaSeleccionada.CodUnitario = String.Empty;
                    LineaSeleccionada.DescrUnitario = String.Empty;
                    LineaSeleccionada.CodTrabajador = 0;
                    LineaSeleccionada.DescrAsignacion = LineaSeleccionada.crearDescrAsignacion();
                }
                else if (LineaSeleccionada.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO)
                {
                    LineaSeleccionada.TipoCentroCosto = Constants.TIPO_CC_OBRA;
                    // When the result imputes cost to the warehouse, the line is switched to
                    // project-warehouse and the project goes to CodAlmacenProyecto, leaving
                    // CodProyecto and ProyectoUsr as they were. Otherwise the project goes to
                    // CodProyecto and the warehouse code is cleared.
                    if (!resultadoImputacion.IsImpCostoAlmacen)
                    {
                        LineaSeleccionada.CodAlmacenProyecto = String.Empty;
                        LineaSeleccionada.CodProyecto = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodProyecto) && String.IsNullOrWhiteSpace(resultadoImputacion.Obra)) ?
                    LineaSeleccionada.CodProyecto : resultadoImputacion.Obra;
                        LineaSeleccionada.Proyecto = LineaSeleccionada.CodProyecto;
                        LineaSeleccionada.ProyectoUsr = String.IsNullOrWhiteSpace(resultadoImputacion.Obra) ? LineaSeleccionada.ProyectoUsr : resultadoImputacion.ObraM;
                    }
                    else
                    {
                        LineaSeleccionada.Asignacion = PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO;
                        LineaSeleccionada.CodAlmacenProyecto = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodAlmacenProyecto) && String.IsNullOrWhiteSpace(resultadoImputacion.Obra)) ?
                        LineaSeleccionada.CodAlmacenProyecto : resultadoImputacion.Obra;
                        LineaSeleccionada.Proyecto = LineaSeleccionada.CodAlmacenProyecto;
                    }
                    // Chapter, breakdown, contract and unit come from the result in both cases.
                    // CodPresupuesto is not changed in this branch and the worker is cleared.
                    LineaSeleccionada.CodCapitulo = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodCapitulo) && String.IsNullOrWhiteSpace(resultadoImputacion.Capitulo)) ?
                    LineaSeleccionada.CodCapitulo : resultadoImputacion.Capitulo;
                    LineaSeleccionada.CodDescompuesto = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodDescompuesto) && String.IsNullOrWhiteSpace(resultadoImputacion.Descompuesto)) ?
                    LineaSeleccionada.CodDescompuesto : resultadoImputacion.Descompuesto;
                    LineaSeleccionada.CodContrato = resultadoImputacion.Contrato;
                    LineaSeleccionada.CodUnitario = (String.IsNullOrWhiteSpace(LineaSeleccionada.CodUnitario) && String.IsNullOrWhiteSpace(resultadoImputacion.Unitario)) ?
                    LineaSeleccionada.CodUnitario : resultadoImputacion.Unitario;
                    LineaSeleccionada.CodTrabajador = 0;
                    LineaSeleccionada.DescrAsignacion = LineaSeleccionada.crearDescrAsignacion();
                }
                else if (LineaSeleccionada.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_PERSONAL)
                {
                    // Personnel: every project field is cleared and the worker comes from the
                    // result. The description is the result's own DescImputacion rather than one
                    // built by crearDescrAsignacion, and CodPresupuesto is left as it was.
                    LineaSeleccionada.TipoCentroCosto = Constants.TIPO_CC_GASTOS_PERSONAL;
                    LineaSeleccionada.Proyecto = String.Empty;
                    LineaSeleccionada.CodAlmacenProyecto = String.Empty;
                    LineaSeleccionada.CodProyecto = String.Empty;
                    LineaSeleccionada.CodCapitulo = String.Empty;
                    LineaSeleccionada.CodDescompuesto = String.Empty;
                    LineaSeleccionada.CodContrato = 0;
                    LineaSeleccionada.CodUnitario = String.Empty;
                    LineaSeleccionada.DescrUnitario = String.Empty;
                    LineaSeleccionada.CodTrabajador = resultadoImputacion.Trabajador;
                    LineaSeleccionada.DescrAsignacion = resultadoImputacion.DescImputacion;
                }
                else
                {
                    // Any other or blank assignment clears every cost-centre field.
                    LineaSeleccionada.TipoCentroCosto = String.Empty;
                    LineaSeleccionada.Proyecto = String.Empty;
                    LineaSeleccionada.CodAlmacenProyecto = String.Empty;
                    LineaSeleccionada.CodProyecto = String.Empty;
                    LineaSeleccionada.CodPresupuesto = String.Empty;
                    LineaSeleccionada.CodCapitulo = String.Empty;
                    LineaSeleccionada.CodDescompuesto = String.Empty;
                    LineaSeleccionada.CodContrato = 0;
                    LineaSeleccionada.DescrUnitario = String.Empty;
                    LineaSeleccionada.CodUnitario = String.Empty;
                    LineaSeleccionada.DescrUnitario = String.Empty;
                    LineaSeleccionada.CodTrabajador = 0;
                    LineaSeleccionada.DescrAsignacion = String.Empty;
                }
                // After the branch, the icon is refreshed and the legal currency is taken from the
                // company when one is cached. A state saved by validarCentrosDeCostos is then
                // restored, so a line that validation set to Unchanged returns to its earlier
                // state.
                setImgAsignacionDeCosto(LineaSeleccionada);
                if (empresaBCtl != null)
                {
                    LineaSeleccionada.MonedaLegal = empresaBCtl.MonedaLegal;
                }
                if (LineaSeleccionada.PersistenceStateInicial.HasValue)
                {
                    LineaSeleccionada.PersistenceState = LineaSeleccionada.PersistenceStateInicial.Value;
                }
            }
        }

        /// <summary>
        /// verifica si hay inconsistencia entre la moneda de la empresa y Moneda del proyecto
        /// en caso de existir inconsistencia se agrega un error a la linea y se guarda su estado inicial
        /// </summary>
        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
        {
            // Each line's external errors are cleared first, so only the current mismatches
            // remain. A project or project-warehouse line whose MonedaLegal differs from the
            // company's gets an error, has its state saved and is set to Unchanged.
            // asignarCentroDeCosto later restores that state and overwrites MonedaLegal with the
            // company's. empresaBCtl must not be null once such a line exists.
            foreach(PedidoDeCompraLin lin in this.pedidoDeCompraLinContainer)
            {
                lin.CleanExternalErrors();
                if (lin.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO
                    || lin.Asignacion == PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO)
                {
                    if (lin.MonedaLegal != empresaBCtl.MonedaLegal)
                    {
                        lin.AddExternalError(string.Empty, Utility.Translator.Translate("La moneda de la empresa y del proyecto son distintas"));
                        // A second call before the line is reassigned saves Unchanged here,
                        // replacing the state saved by the first call.
                        lin.PersistenceStateInicial = lin.PersistenceState;
                        lin.PersistenceState = PersistenceStateEnum.Unchanged;
                    }
                }
            }
        }

        /// <summary>
        /// Both warehouse assignment types share one icon. An unknown or empty assignment leaves
        /// ImgAsignacion empty, because it is cleared before the switch.
        /// </summary>
        public void setImgAsignacionDeCosto(PedidoDeCompraLin pedidoDeCompraLin)
        {
            if (pedidoDeCompraLin != null)
            {
                pedidoDeCompraLin.ImgAsignacion = String.Empty;
                switch (pedidoDeCompraLin.Asignacion)
                {
                    case PedidoDeCompraLin.TIPO_ASIGNACION_ALMEMPRDEL:
                    case PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO:
                        pedidoDeCompraLin.ImgAsignacion = CO.PEDIDO_COMPRA_WAREHOUSEALLOCATION_IMG;
                        break;
                    case PedidoDeCompraLin.TIPO_ASIGNACION_PROYECTO:
                        pedidoDeCompraLin.ImgAsignacion = CO.PEDIDO_COMPRA_PROJECTALLOCATION_IMG;
                        break;
                    case PedidoDeCompraLin.TIPO_ASIGNACION_PERSONAL:
                        pedidoDeCompraLin.ImgAsignacion = CO.PEDIDO_COMPRA_EMPLOYEEALLOCATION_IMG;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// verifica que no se sobrepase la cantiadad pedida en la linea
        /// </summary>
        public void verificarCambioEnCantidad(PedidoDeCompraLin pedidoDeCompraLin)
        {
            // Asks the server for received and ordered units of this line, identified by company,
            // order correlative and line number. The line itself is the user state the callback
            // updates, and it must not be null since its fields are read here.
            WCFClient.ServiceAccess.BrickControlService.Begin("ReadUniRecibidasYPedidas", verificarCambioEnCantidadCallback,
                pedidoDeCompraLin, pedidoDeCompraLin.CodEmpresa, pedidoDeCompraLin.NroCorrelativo, pedidoDeCompraLin.NroLinea);

            this.IsBusy = true;
        }

        /// <summary>
        /// When more units have been received than the line now orders, OnSobrepasoUniPedidas is
        /// raised with the line as sender and the state is left alone. Otherwise the state is
        /// recomputed and the event is raised with a null sender, signalling that the quantity is
        /// accepted. A null result raises nothing.
        /// </summary>
        private void verificarCambioEnCantidadCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        PedidoDeCompraPendiente unidadesPedidasYRecibidas = clientEventArgs.LoadResult<PedidoDeCompraPendiente>();
                        if( unidadesPedidasYRecibidas != null )
                        {
                            PedidoDeCompraLin pedidoDeCompraLin = clientEventArgs.UserState as PedidoDeCompraLin;
                            if (unidadesPedidasYRecibidas.CantRecibida > pedidoDeCompraLin.Cantidad)
                            {
                                if (OnSobrepasoUniPedidas != null)
                                {
                                    OnSobrepasoUniPedidas(pedidoDeCompraLin, null);
                                }
                                return;
                            }
                            else
                            {
                                // With Cantidad 10: 0 received gives totally pending, 4 gives
                                // partially received, 10 gives completely received, and 12 was
                                // caught above. The equality test runs after the other two, so
                                // with Cantidad 0 and nothing received the line ends completely
                                // received.
                                if (unidadesPedidasYRecibidas.CantRecibida == 0)
                                {    
                                    pedidoDeCompraLin.EstadoEntrega = PedidoDeCompraLin.ESTADO_TOT_PENDIENTE;
                                }
                                else if (unidadesPedidasYRecibidas.CantRecibida < pedidoDeCompraLin.Cantidad)
                                {
                                    pedidoDeCompraLin.EstadoEntrega = PedidoDeCompraLin.ESTADO_PAR_RECIBIDO;
                                }
                                if (unidadesPedidasYRecibidas.CantRecibida == pedidoDeCompraLin.Cantidad)
                                {
                                    pedidoDeCompraLin.EstadoEntrega = PedidoDeCompraLin.ESTADO_COM_RECIBIDO;
                                }
                                
                                setImgEstadoEntrega(pedidoDeCompraLin);

                                if (OnSobrepasoUniPedidas != null)
                                {
                                    OnSobrepasoUniPedidas(null, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    if( OnCallbackException != null )
                    {
                        OnCallbackException(e, null);
                    }
                }
            });
        }

        /// <summary>
        /// The whole list is sent both as the argument and as the user state, so the callback can
        /// match each server row back to its line.
        /// </summary>
        public void verificarEstadoEntrega(List<PedidoDeCompraLin> listPedidoDeCompraLin)
        {
            WCFClient.ServiceAccess.BrickControlService.Begin("ReadUniRecibidasYPedidasList", readUniRecibidasYPedidasListCallback, listPedidoDeCompraLin, listPedidoDeCompraLin);

            this.IsBusy = true;
        }

        /// <summary>
        /// Each server row is matched to a line by company, order number (IdPedido against
        /// NroCorrelativo) and line number; unmatched rows and lines are skipped. Only pending and
        /// partial states are set here. A row with as many or more units received than ordered
        /// keeps the line's current state, though its icon is still refreshed from it.
        /// </summary>
        private void readUniRecibidasYPedidasListCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        BusinessContainer<PedidoDeCompraPendiente> unidadesPedidasYRecibidasList = clientEventArgs.LoadResult<BusinessContainer<PedidoDeCompraPendiente>>();
                        if (unidadesPedidasYRecibidasList != null)
                        {
                            List<PedidoDeCompraLin> listPedidoDeCompraLin = clientEventArgs.UserState as List<PedidoDeCompraLin>;

                            unidadesPedidasYRecibidasList.ToList().ForEach(pCompraPendiente =>
                            {
                                PedidoDeCompraLin pedidoDeCompraLin = listPedidoDeCompraLin.FirstOrDefault(lin => lin.CodEmpresa == pCompraPendiente.CodEmpresa
                                    && lin.NroCorrelativo == pCompraPendiente.IdPedido && lin.NroLinea == pCompraPendiente.NroLinea);
                                if (pedidoDeCompraLin != null)
                                {
                                    if (pCompraPendiente.CantRecibida == 0)
                                    {
                                        pedidoDeCompraLin.EstadoEntrega = PedidoDeCompraLin.ESTADO_TOT_PENDIENTE;
                                    }
                                    else if (pCompraPendiente.CantRecibida < pedidoDeCompraLin.Cantidad)
                                    {
                                        pedidoDeCompraLin.EstadoEntrega = PedidoDeCompraLin.ESTADO_PAR_RECIBIDO;
                                    }

                                    setImgEstadoEntrega(pedidoDeCompraLin);
                                }
                            });
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    if( OnCallbackException != null )
                    {
                        OnCallbackException(e, null);
                    }
                }
            });
        }


        #region LineaPedidoViewModel

        /// <summary>
        /// actualiza la lista de IVA de los proveedores
        /// </summary>
        public void actualizaTiposIVA()
        {
            // Requests VAT types only while the cache is null or empty, so calls after a
            // successful load do not reach the server. Calls made before the first answer arrives
            // each send a request, and nothing sets IsBusy for it.
            if (this.TiposIva == null || this.TiposIva.Count == 0)
            {
                WCFClient.ServiceAccess.BrickControlService.Begin("ReadTiposIva", readTiposIvaCallback, false, String.Empty, 0);
            }
        }

        /// <summary>
        /// carga de tasa de IVA
        /// </summary>
        private void readTiposIvaCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // A result that is not a BusinessContainer<TipoIva> sets the cache to null through the
            // as cast. A server exception is rethrown and handed to InformException rather than to
            // an event.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exception)
                {
                    base.InformException = exception;
                }
            });
        }

        /// <summary>
        /// Returns the percentage for a VAT code, or zero when the code is not in the cache; a
        /// cached 21 is returned as 21, not 0.21. TiposIva must already be loaded by
        /// actualizaTiposIVA, because FirstOrDefault throws while it is null.
        /// </summary>
        public Decimal devolverTipoIVA(String codigoIVA)
        {
            TipoIva tipoIVA = TiposIva.FirstOrDefault(t => t.Codigo == codigoIVA);
            Decimal tipoIVAPorcentaje = Decimal.Zero;
            if (tipoIVA != null)
            {
                tipoIVAPorcentaje = tipoIVA.Porcentaje;
            }

            return tipoIVAPorcentaje;
        }
        #endregion

        public EmpresaBCtl devolverEmpresa()
        {
            return this.empresaBCtl;
        }

        public Boolean existeEmpresaBCtl()
        {
            if(this.empresaBCtl != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the cached company and recomputes column visibility. Unlike
        /// actualizarValoresClaveEnLineas, it does not touch the lines' company codes.
        /// </summary>
        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            this.empresaBCtl = empresaBCtl;
            ShowHideColumns();
        }
    }
}
