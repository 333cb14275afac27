/*
 * Drives a resource-calculation screen for a work and budget: it asks the BrickControl service to
 * generate calculation nodes, reads them back, and lays them out in a GridManager grid whose
 * columns depend on Nivel and the chosen view. Every server call goes through
 * BrickControlService.Begin, and each reply comes back in a matching callback that is marshalled
 * onto the UI thread. The usual chain is calcularRecurso → generarInformacion →
 * GenerateNodosCalculoRecursoCallback → loadInformacion → ReadNodoCalculoRecursoCallback →
 * initColumnGrid, and abrir or refrescar enter it at loadInformacion. IsBusy is set before each
 * call and cleared by the callback or the grid build that ends the chain. Rows are loaded lazily
 * one level at a time through expandLevel, and manual price adjustments are collected per unit
 * code and sent in one call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    /// <summary>
    /// Holds the loaded top-level nodes, the manual-adjustment dictionary and the combo selections
    /// as shared state for the service calls and their callbacks. Callbacks replace these
    /// containers wholesale rather than merging into them, so a reference taken before a reload no
    /// longer tracks what the grid shows.
    /// </summary>
    public class CalculoDeRecursosViewModel : ViewModelBase
    {
        #region Constantes

        //De las columnas
        public const string COL_CONTRATO = "AnDesCon";
        /// <summary>
        /// These column constants are property names on the node rows that the grid binds to.
        /// COL_TIPO points at Imagen, which ReadNodoCalculoRecursoCallback fills with a resource
        /// path through getSourceImagen before the grid is built.
        /// </summary>
        public const string COL_TIPO = "Imagen";
        public const string COL_UNIDAD_MEDIDA = "UnidadMedida";
        public const string COL_UNIDADES = "AnUnidad";
        public const string COL_UNIDADES_PEDIDAS = "UnidadesPedidas";
        public const string COL_UNIDADES_RECIBIDAS = "UnidadesRecibidas";
        public const string COL_PRECIO_UNITARIO = "PrecioUnitario";
        public const string COL_TOTAL = "Total";
        public const string COL_UNITARIO_COD = "DescripcionCodigoUnitario";
        public const string COL_CAPITULO_COD = "DescripcionCodigoCapitulo";
        public const string COL_UNIDADOBRA_COD = "DescripcionCodigoUnidadDeObra";
        /// <summary>
        /// The COL_PEDIDO_* columns are only added by initColumnGrid when the view combo key is
        /// "EXT", and only on the top band of each level.
        /// </summary>
        public const string COL_PEDIDO_PROVEEDOR = "PedidoProveedorNombreCodigo";
        public const string COL_PEDIDO_FECHA = "PedidoFecha";
        public const string COL_PEDIDO_UNIDADES = "PedidoUnidades";
        public const string COL_PEDIDO_MONEDA_BASE = "PedidoMonedaBaseCodigo";
        public const string COL_PEDIDO_PRECIO_MONEDA_BASE = "PedidoPrecioMonedaBase";
        public const string COL_PEDIDO_TOTAL_MONEDA_BASE = "PedidoTotalMonedaBase";
        public const string COL_PEDIDO_TIPO_CAMBIO = "PedidoTipoCambio";
        public const string COL_PEDIDO_MONEDA_ORIGEN = "PedidoMonedaOrigenCodigo";
        public const string COL_PEDIDO_PRECIO_MONEDA_ORIGEN = "PedidoPrecioMonedaOrigen";
        public const string COL_PEDIDO_TOTAL_MONEDA_ORIGEN = "PedidoTotalMonedaOrigen";
        public const string COL_PEDIDO_EMPRESA = "PedidoEmpresaNombreCodigo";
        public const string COL_PEDIDO_NUMERO = "PedidoCodigoEditable";
        public const string COL_PEDIDO_LINEA = "PedidoNumeroLinea";
        public const string COL_PEDIDO_ARTICULO = "PedidoArticuloNombreCodigo";
        public const string COL_PEDIDO_ARTICULO_UM = "PedidoArticuloUnidadMedida";

        //Resultado del calculo
        public ResultadoCalculoDeRecursos ResultadoCalculoDeRecursos { get; set; }

        /// <summary>
        /// Raised by GetAjusteManualCallback after a successful manual-adjustment call, with the
        /// boxed value true as sender. It is not raised on failure, where InformException is set
        /// instead.
        /// </summary>
        public event EventHandler EndAjustar;
        /// <summary>
        /// Raised by both expansion callbacks once the children have been assigned, with the grid's
        /// active cell as sender so a listener can act on the row that was expanded.
        /// </summary>
        public event EventHandler EndNiveles;

        #endregion

        #region Properties
        /// <summary>
        /// Type filter options. The selected key ("0", "MAT", "MAQ", "MAO", "GGE" or "PAR") is
        /// passed as-is to ReadNodoCalculoRecurso, so a change only takes effect on the next
        /// loadInformacion.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;   // Item seleccionado
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo { get { return _itemsCombo; } }
        /// <summary>
        /// Setting this only raises change notification; it does not reload the grid on its own.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get
            {
                return _sel;
            }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        /// <summary>
        /// View options. "STD" gives the plain columns, while "EXT" makes initColumnGrid add the
        /// purchase-order columns; the key is also sent to ReadNodoCalculoRecurso.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboVista;
        private KeyValuePair<string, string> _selVista;   // Item seleccionado
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboVista { get { return _itemsComboVista; } }
        /// <summary>
        /// As with SelectionCombo, a new value is only used by the next read and column build.
        /// </summary>
        public KeyValuePair<string, string> SelectionComboVista
        {
            get
            {
                return _selVista;
            }
            set
            {
                _selVista = value;
                OnPropertyChanged("SelectionComboVista");
            }
        }

        private int nivel;
        /// <summary>
        /// Chooses the layout: 0 shows unit rows with expandable chapter and work-unit bands, 1 and
        /// 2 show flat rows. A value outside 0–2 matches no case in initColumnGrid and leaves the
        /// grid with no columns. It raises no change notification and is read at call time by the
        /// service calls and initColumnGrid.
        /// </summary>
        public int Nivel
        {
            get { return nivel; }
            set { nivel = value; }
        }

        /// <summary>
        /// Has to be assigned before any load finishes, because initColumnGrid and the expansion
        /// code dereference it. If it is null, the column build fails inside its try and reports a
        /// column-generation error.
        /// </summary>
        GridManager _grdMgr;


        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set
            {
                _grdMgr = value;
            }
        }

        /// <summary>
        /// Reads the grid's current selection rather than the object passed to expandLevel. It
        /// yields null when the selected row is not a level-one node.
        /// </summary>
        public NodoCalculoRecursoN1 NodoCalculoRecursoN1Activo
        {
            get
            {
                return _grdMgr.GetSelectedObject() as NodoCalculoRecursoN1;
            }
        }

        /// <summary>
        /// Same as the level-one accessor: it is null unless the selected row is a
        /// NodoCalculoRecursoN2, and ExpandLevel2Callback relies on the selection still being that
        /// row when the reply arrives.
        /// </summary>
        public NodoCalculoRecursoN2 NodoCalculoRecursoN2Activo
        {
            get
            {
                return _grdMgr.GetSelectedObject() as NodoCalculoRecursoN2;
            }
        }

        private bool abrirProyectoEnabled;
        /// <summary>
        /// Only ever set to true in this class, through the constructor's field assignment, which
        /// bypasses the change notification.
        /// </summary>
        public bool AbrirProyectoEnabled
        {
            get { return abrirProyectoEnabled; }
            set
            {
                abrirProyectoEnabled = value;
                OnPropertyChanged("AbrirProyectoEnabled");
            }
        }

        #endregion

        #region Variables
        /// <summary>
        /// Rebuilt from scratch by calcularRecurso and loadAcopiodeNecesidades; callers holding the
        /// old instance keep a detached container.
        /// </summary>
        public BusinessContainer<AcopiodeNecesidades> objAcopNeceContainer = new BusinessContainer<AcopiodeNecesidades>();
        /// <summary>
        /// Replaced entirely by ReadNodoCalculoRecursoCallback with the server result, and set to
        /// an empty container at the start of each loadInformacion.
        /// </summary>
        public BusinessContainer<NodoCalculoRecursoN1> objNodoCalculoRecursoN1Container = new BusinessContainer<NodoCalculoRecursoN1>();
        /// <summary>
        /// Pending manual adjustments keyed by AnUniCod, so there is at most one entry per unit
        /// code and the latest addition wins.
        /// </summary>
        public Dictionary<string, AcopiodeNecesidades> ajusteManual = new Dictionary<string, AcopiodeNecesidades>();
        #endregion

        #region Constructor
        /// <summary>
        /// Fills both combos and selects their first entries, so a read issued before any user
        /// choice sends type "0" and view "STD".
        /// </summary>
        public CalculoDeRecursosViewModel()
        {
            IsBusy = false;

            //Colocar en el combo cada uno de los tipos
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("0", Translator.Translate("Todos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("MAT", Translator.Translate("Materiales")));
            _itemsCombo.Add(new KeyValuePair<string, string>("MAQ", Translator.Translate("Maquinaria")));
            _itemsCombo.Add(new KeyValuePair<string, string>("MAO", Translator.Translate("Mano de Obra")));
            _itemsCombo.Add(new KeyValuePair<string, string>("GGE", Translator.Translate("Gastos Generales")));
            _itemsCombo.Add(new KeyValuePair<string, string>("PAR", Translator.Translate("Partida")));
            SelectionCombo = ItemsCombo[0];

            _itemsComboVista = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsComboVista.Add(new KeyValuePair<string, string>("STD", Translator.Translate("Estándar")));
            _itemsComboVista.Add(new KeyValuePair<string, string>("EXT", Translator.Translate("Extendida")));
            SelectionComboVista = ItemsComboVista[0];
            this.abrirProyectoEnabled = true;
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Opens the screen by reading the already-generated nodes; unlike calcularRecurso, it does
        /// not ask the server to generate them first.
        /// </summary>
        public void abrir()
        {
            loadInformacion();
        }

        /// <summary>
        /// Replaces any earlier entry for the same unit code: for example, adding two nodes with
        /// the same AnUniCod one after the other leaves only the second. A null nodo or a null
        /// AnUniCod makes the lookup throw, and this method does not catch that.
        /// </summary>
        public void addAjustePreciosManual(AcopiodeNecesidades nodo)
        {
            if (ajusteManual.ContainsKey(nodo.AnUniCod))
            {
                ajusteManual.Remove(nodo.AnUniCod);
            }
            ajusteManual.Add(nodo.AnUniCod, nodo);
        }

        public void calcularAjusteManual()
        {
            IsBusy = true;
            try
            {
                // Sends the whole dictionary in one call and does not clear it; entries stay until
                // clear is called. The catch only handles a synchronous failure of Begin, because
                // server errors arrive as an Exception in the callback's ReturnValue.
                BrickControlService.Begin("GetAjusteManual", GetAjusteManualCallback, null, ajusteManual);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }

        /// <summary>
        /// Recalculates from the start. It discards the acopio container, then generarInformacion
        /// asks the server to regenerate the nodes, and its callback reloads them into the grid.
        /// </summary>
        public void calcularRecurso()
        {
            IsBusy = true;

            try
            {
                // A fresh container is used here so any acopio entries built earlier are not
                // reused after regeneration.
                objAcopNeceContainer = new BusinessContainer<AcopiodeNecesidades>();
                generarInformacion();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }

        /// <summary>
        /// Issues the read of top-level nodes using the current work, level, type filter, budget
        /// and view. IsBusy stays true until ReadNodoCalculoRecursoCallback finishes building the
        /// grid or reports an error.
        /// </summary>
        public void loadInformacion()
        {
            try
            {
                IsBusy = true;

                // Emptied before the call so the old rows are not kept as the data source while
                // the read is in flight.
                objNodoCalculoRecursoN1Container = new BusinessContainer<NodoCalculoRecursoN1>();

                // ResultadoCalculoDeRecursos must already be set. If it is null, reading Obra
                // throws here, the catch clears IsBusy, and it reports a read error.
                BrickControlService.Begin("ReadNodoCalculoRecurso", ReadNodoCalculoRecursoCallback, null,
                                              ResultadoCalculoDeRecursos.Obra,
                                              Nivel,
                                              SelectionCombo.Key,
                                              ResultadoCalculoDeRecursos.Presupuesto,
                                              SelectionComboVista.Key
                                              );
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }

        /// <summary>
        /// Drops every pending manual adjustment. It does not touch the loaded nodes or the grid.
        /// </summary>
        public void clear()
        {
            ajusteManual.Clear();
        }

        /// <summary>
        /// Loads the children of a grid row on demand. The type of businessObject only chooses the
        /// branch, while the keys sent come from the grid's current selection, so the selected row
        /// must be the node being expanded. A level-one node reads its chapters and a level-two
        /// node reads its work units; any other object makes no call and leaves IsBusy unchanged.
        /// </summary>
        public void expandLevel(BusinessObject businessObject)
        {
            try
            {
                if(businessObject is NodoCalculoRecursoN1)
                {
                    IsBusy = true;

                    // The keys are work code, unit code, unit type and budget, taken from the
                    // selected level-one node.
                    BrickControlService.Begin("ReadNodoCalculoRecursoCapitulo", ExpandLevel1Callback, null,
                                                  NodoCalculoRecursoN1Activo.ObrCod,
                                                  NodoCalculoRecursoN1Activo.AnUniCod,
                                                  NodoCalculoRecursoN1Activo.AnTipUni,
                                                  NodoCalculoRecursoN1Activo.Presupuesto
                                                  );
                }

                if (businessObject is NodoCalculoRecursoN2)
                {
                    IsBusy = true;

                    // The level-two read adds the chapter code, narrowing the work units to one
                    // chapter of one unit.
                    BrickControlService.Begin("ReadNodoCalculoRecursoUnidadObra", ExpandLevel2Callback, null,
                                                  NodoCalculoRecursoN2Activo.ObrCod,
                                                  NodoCalculoRecursoN2Activo.AnUniCod,
                                                  NodoCalculoRecursoN2Activo.AnTipUni,
                                                  NodoCalculoRecursoN2Activo.AnCapCod,
                                                  NodoCalculoRecursoN2Activo.Presupuesto
                                                  );
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Asks the server to regenerate the calculation nodes for the current work, level and
        /// budget, passing false as the final argument. With no ResultadoCalculoDeRecursos there is
        /// nothing to generate, so it only clears IsBusy and makes no call.
        /// </summary>
        private void generarInformacion()
        {
            IsBusy = true;
            try
            {
                if (this.ResultadoCalculoDeRecursos != null)
                {
                    BrickControlService.Begin("GenerateNodosCalculoRecurso",
                                                         GenerateNodosCalculoRecursoCallback, null,
                                                         this.ResultadoCalculoDeRecursos.Obra,
                                                         Nivel,
                                                         this.ResultadoCalculoDeRecursos.Presupuesto,
                                                         false
                                                         );
                }
                else
                {
                    // This early exit is needed because calcularRecurso has already set IsBusy to
                    // true; without it the busy state would never be cleared.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }

        /// <summary>
        /// Display precision for the unit, price and total columns, defaulting to 2.
        /// ReadNodoCalculoRecursoCallback overwrites them from the first loaded node, and an empty
        /// result keeps the previous values.
        /// </summary>
        private int decimalesUnidades = 2;
        private int decimalesPrecio = 2;
        private int decimalesTotal = 2;

        /// <summary>
        /// Rebuilds the grid for the current Nivel and view and binds it to
        /// objNodoCalculoRecursoN1Container. It must run after the decimal fields have been set,
        /// because the decimal columns capture them when they are added. It ends the load chain by
        /// clearing IsBusy.
        /// </summary>
        private void initColumnGrid()
        {
            try
            {
                GrdMgr.AvoidEditingKeys = true;
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowDelete = false;
                GrdMgr.SummaryLocation = GridSummaryLocation.TopAndBottom;
                // Existing columns are cleared first, so calling this again after a change of
                // level or view does not stack old columns onto the new ones.
                GrdMgr.ClearColumns();

                // For level 0, the two string arguments before the caption place columns in nested
                // bands: the NodosCapitulo band holds chapter rows, and the NodosUnidadObra band
                // below it holds work-unit rows. Those are the collections that the expansion
                // callbacks fill. Levels 1 and 2 use only the top band.
                switch (Nivel)
                {
                    case 0:
                        GrdMgr.addColumn(COL_UNITARIO_COD, "", "", "Unitario",
                                                    false, true, 200, 200);
                        GrdMgr.addImageColumn(COL_TIPO, "", "", "Tipo de\nUnitario", 100);
                        GrdMgr.addColumn(COL_UNIDAD_MEDIDA, "", "", "U.M.", false, true, 10, 110);
                        GrdMgr.addDecimalColumn(COL_UNIDADES + "", "", "", "Unidades\nCalculadas", false, true, false, 9, decimalesUnidades, 110);
                        GrdMgr.addDecimalColumn(COL_PRECIO_UNITARIO + "", "", "", "Precio\nde Costo", false, false, false, 9, decimalesPrecio, 100);
                        GrdMgr.addDecimalColumn(COL_TOTAL + "", "", "", "Total\nCosto", false, true, true, 9, decimalesTotal, 100);                        
                        // The extended view adds the purchase-order columns after the totals,
                        // using fixed precisions: 3 decimals for units and 6 for prices, totals
                        // and exchange rate.
                        if (SelectionComboVista.Key == "EXT")
                        {
                            GrdMgr.addHyperLinkColumn(COL_PEDIDO_NUMERO, "", "", "Pedido", "Entidad", false, true, 50, 50, true);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_LINEA, "", "", "Línea", false, true, false, 5, 0, 50);
                            GrdMgr.addColumn(COL_PEDIDO_ARTICULO_UM, "", "", "U.M.", false, true, 50, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_UNIDADES, "", "", "Unidades", false, true, false, 8, 3, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_BASE, "", "", "Precio (MB)", false, true, false, 11, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_BASE, "", "", "Total (MB)", false, true, true, 11, 6, 50);
                            GrdMgr.addColumn(COL_PEDIDO_MONEDA_BASE, "", "", "Moneda Base", false, true, 50, 50);
                            GrdMgr.addDateColumn(COL_PEDIDO_FECHA, "", "", "Fecha", false, true, 50);
                            GrdMgr.addColumn(COL_PEDIDO_ARTICULO, "", "", "Artículo", false, true, 200, 200);
                            GrdMgr.addColumn(COL_PEDIDO_PROVEEDOR, "", "", "Proveedor", false, true, 200, 200);
                            GrdMgr.addColumn(COL_PEDIDO_EMPRESA, "", "", "Empresa", false, true, 50, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TIPO_CAMBIO, "", "", "Tipo de cambio", false, true, false, 9, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_ORIGEN, "", "", "Precio (MO)", false, true, false, 11, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_ORIGEN, "", "", "Total (MO)", false, true, false, 11, 6, 50);
                            GrdMgr.addColumn(COL_PEDIDO_MONEDA_ORIGEN, "", "", "Moneda Origen", false, true, 50, 50);
                        }
                        // Chapter-band columns mirror the top band's unit, price and total
                        // columns, but they hold the rows that ExpandLevel1Callback assigns to
                        // NodosCapitulo.
                        GrdMgr.addColumn(COL_CAPITULO_COD, "", "NodosCapitulo", "Capítulo", false, true, 200, 200);
                        GrdMgr.addColumn(COL_UNIDAD_MEDIDA, "", "NodosCapitulo", "U.M.", false, true, 10, 110);
                        GrdMgr.addDecimalColumn(COL_UNIDADES + "", "", "NodosCapitulo", "Unidades\nCalculadas", false, true, false, 9, decimalesUnidades, 110);
                        GrdMgr.addDecimalColumn(COL_PRECIO_UNITARIO + "", "", "NodosCapitulo", "Precio\nde Costo", false, false, false, 9, decimalesPrecio, 100);
                        GrdMgr.addDecimalColumn(COL_TOTAL + "", "", "NodosCapitulo", "Total\nCosto", false, true, false, 9, decimalesTotal, 100);
                        // Work-unit band columns, nested under the chapter band, show the rows
                        // that ExpandLevel2Callback assigns to NodosUnidadObra.
                        GrdMgr.addColumn(COL_UNIDADOBRA_COD, "NodosCapitulo", "NodosUnidadObra", "Unidad de Obra", false, true, 200, 200);
                        GrdMgr.addColumn(COL_CONTRATO, "NodosCapitulo", "NodosUnidadObra", "Contrato", false, true, 10, 120);
                        GrdMgr.addColumn(COL_UNIDAD_MEDIDA, "NodosCapitulo", "NodosUnidadObra", "U.M.", false, true, 10, 110);
                        GrdMgr.addDecimalColumn(COL_UNIDADES + "", "NodosCapitulo", "NodosUnidadObra", "Unidades\nCalculadas", false, true, false, 9, decimalesUnidades, 110);
                        GrdMgr.addDecimalColumn(COL_PRECIO_UNITARIO + "", "NodosCapitulo", "NodosUnidadObra", "Precio\nde Costo", false, false, false, 9, decimalesPrecio, 100);
                        GrdMgr.addDecimalColumn(COL_TOTAL + "", "NodosCapitulo", "NodosUnidadObra", "Total\nCosto", false, true, false, 9, decimalesTotal, 100);
                        // The expansion indicator is shown only at level 0, the one layout with
                        // child bands; levels 1 and 2 collapse it.
                        GrdMgr.Grid.ExpansionIndicatorSettings.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 1:
                        GrdMgr.addColumn(COL_CAPITULO_COD, "", "", "Capítulo",
                                                    false, true, 200, 200);
                        GrdMgr.addColumn(COL_UNITARIO_COD, "", "", "Unitario",
                                                    false, true, 200, 200);
                        GrdMgr.addImageColumn(COL_TIPO, "", "", "Tipo de\nUnitario", 100);
                        GrdMgr.addColumn(COL_UNIDAD_MEDIDA, "", "", "U.M.", false, true, 10, 110);
                        GrdMgr.addDecimalColumn(COL_UNIDADES + "", "", "", "Unidades\nCalculadas", false, true, false, 9, decimalesUnidades, 110);
                        GrdMgr.addDecimalColumn(COL_PRECIO_UNITARIO + "", "", "", "Precio\nde Costo", false, true, false, 9, decimalesPrecio, 100);
                        GrdMgr.addDecimalColumn(COL_TOTAL + "", "", "", "Total\nCosto", false, true, true, 9, decimalesTotal, 100);
                        if (SelectionComboVista.Key == "EXT")
                        {
                            GrdMgr.addHyperLinkColumn(COL_PEDIDO_NUMERO, "", "", "Pedido", "Entidad", false, true, 50, 50, true);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_LINEA, "", "", "Línea", false, true, false, 5, 0, 50);
                            GrdMgr.addColumn(COL_PEDIDO_ARTICULO_UM, "", "", "U.M.", false, true, 50, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_UNIDADES, "", "", "Unidades", false, true, false, 8, 3, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_BASE, "", "", "Precio (MB)", false, true, false, 11, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_BASE, "", "", "Total (MB)", false, true, true, 11, 6, 50);
                            GrdMgr.addColumn(COL_PEDIDO_MONEDA_BASE, "", "", "Moneda Base", false, true, 50, 50);
                            GrdMgr.addDateColumn(COL_PEDIDO_FECHA, "", "", "Fecha", false, true, 50);
                            GrdMgr.addColumn(COL_PEDIDO_ARTICULO, "", "", "Artículo", false, true, 200, 200);
                            GrdMgr.addColumn(COL_PEDIDO_PROVEEDOR, "", "", "Proveedor", false, true, 200, 200);
                            GrdMgr.addColumn(COL_PEDIDO_EMPRESA, "", "", "Empresa", false, true, 50, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TIPO_CAMBIO, "", "", "Tipo de cambio", false, true, false, 9, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_ORIGEN, "", "", "Precio (MO)", false, true, false, 11, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_ORIGEN, "", "", "Total (MO)", false, true, false, 11, 6, 50);
                            GrdMgr.addColumn(COL_PEDIDO_MONEDA_ORIGEN, "", "", "Moneda Origen", false, true, 50, 50);
                        }
                        GrdMgr.Grid.ExpansionIndicatorSettings.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case 2:
                        GrdMgr.addColumn(COL_CAPITULO_COD, "", "", "Capítulo",
                                                    false, true, 200, 200);
                        GrdMgr.addColumn(COL_UNIDADOBRA_COD, "", "", "Unidad de Obra",
                                                    false, true, 200, 200);
                        GrdMgr.addColumn(COL_CONTRATO, "", "", "Contrato", false, true, 10, 120);
                        GrdMgr.addColumn(COL_UNITARIO_COD, "", "", "Unitario",
                                                    false, true, 200, 200);
                        GrdMgr.addImageColumn(COL_TIPO, "", "", "Tipo de\nUnitario", 100);
                        GrdMgr.addColumn(COL_UNIDAD_MEDIDA, "", "", "U.M.", false, true, 10, 110);
                        GrdMgr.addDecimalColumn(COL_UNIDADES + "", "", "", "Unidades\nCalculadas", false, true, false, 9, decimalesUnidades, 110);
                        GrdMgr.addDecimalColumn(COL_PRECIO_UNITARIO + "", "", "", "Precio\nde Costo", false, true, false, 9, decimalesPrecio, 100);
                        GrdMgr.addDecimalColumn(COL_TOTAL + "", "", "", "Total\nCosto", false, true, true, 9, decimalesTotal, 100);
                        if (SelectionComboVista.Key == "EXT")
                        {
                            GrdMgr.addHyperLinkColumn(COL_PEDIDO_NUMERO, "", "", "Pedido", "Entidad", false, true, 50, 50, true);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_LINEA, "", "", "Línea", false, true, false, 5, 0, 50);
                            GrdMgr.addColumn(COL_PEDIDO_ARTICULO_UM, "", "", "U.M.", false, true, 50, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_UNIDADES, "", "", "Unidades", false, true, false, 8, 3, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_BASE, "", "", "Precio (MB)", false, true, false, 11, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_BASE, "", "", "Total (MB)", false, true, true, 11, 6, 50);
                            GrdMgr.addColumn(COL_PEDIDO_MONEDA_BASE, "", "", "Moneda Base", false, true, 50, 50);
                            GrdMgr.addDateColumn(COL_PEDIDO_FECHA, "", "", "Fecha", false, true, 50);
                            GrdMgr.addColumn(COL_PEDIDO_ARTICULO, "", "", "Artículo", false, true, 200, 200);
                            GrdMgr.addColumn(COL_PEDIDO_PROVEEDOR, "", "", "Proveedor", false, true, 200, 200);
                            GrdMgr.addColumn(COL_PEDIDO_EMPRESA, "", "", "Empresa", false, true, 50, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TIPO_CAMBIO, "", "", "Tipo de cambio", false, true, false, 9, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_ORIGEN, "", "", "Precio (MO)", false, true, false, 11, 6, 50);
                            GrdMgr.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_ORIGEN, "", "", "Total (MO)", false, true, false, 11, 6, 50);
                            GrdMgr.addColumn(COL_PEDIDO_MONEDA_ORIGEN, "", "", "Moneda Origen", false, true, 50, 50);
                        }
                        GrdMgr.Grid.ExpansionIndicatorSettings.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                }

                // Start is called after all columns are added and before the source is set, so the
                // grid is configured with the full column set before it binds any rows.
                GrdMgr.Start();

                // The whole level-one container is bound as the data source, typed as
                // NodoCalculoRecursoN1 for every level.
                GrdMgr.SetSource(typeof(NodoCalculoRecursoN1), objNodoCalculoRecursoN1Container);
                GrdMgr.Refresh();

                // IsBusy is cleared only here, at the end of a successful read-and-build, rather
                // than in ReadNodoCalculoRecursoCallback.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en generación de columnas"));
            }
        }

        //Generador de los nodos de acopio de necesidades para el calculo
        public void loadAcopiodeNecesidades()
        {
            // Rebuilds the acopio list from the loaded top-level nodes, one entry per node in
            // container order. An empty container gives an empty list, and nested chapter or
            // work-unit rows are not included.
            objAcopNeceContainer = new BusinessContainer<AcopiodeNecesidades>();

            foreach (NodoCalculoRecursoN1 nodo in objNodoCalculoRecursoN1Container)
            {
                //genero las acopio de necesidades
                AcopiodeNecesidades acopio = getNodoCalculoRecursoN1(nodo);
                objAcopNeceContainer.Add(acopio);
            }
        }

        //Refrescar
        public void refrescar()
        {
            try
            {
                // The same as abrir, except that IsBusy is set here as well; loadInformacion sets
                // it again and handles its own errors.
                IsBusy = true;
                loadInformacion();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }

        #endregion

        /// <summary>
        /// Copies the identifying codes, quantities, price, precisions and total of a level-one
        /// node into a new acopio entry marked New, so it is treated as an insert rather than an
        /// update.
        /// </summary>
        public AcopiodeNecesidades getNodoCalculoRecursoN1(NodoCalculoRecursoN1 nodo)
        {
            AcopiodeNecesidades nuevoAcopio =
                new AcopiodeNecesidades()
                    {
                        ObrCod = nodo.ObrCod,
                        Presupuesto = nodo.Presupuesto,
                        AnCont = nodo.AnCont,

                        AnCapCod = nodo.AnCapCod,
                        AnDesCod = nodo.AnDesCod,
                        AnDesCon = nodo.AnDesCon,
                        AnUniCod = nodo.AnUniCod,
                        AnUnidad = nodo.AnUnidad,
                        AnTipUni = nodo.AnTipUni,
                        AnEmpCod = nodo.AnEmpCod,
                        AnArtCod = nodo.AnArtCod,

                        DescripcionUnitario = nodo.DescripcionUnitario,
                        UnidadMedida = nodo.UnidadMedida,
                        UnidadesPedidas = nodo.UnidadesPedidas,
                        UnidadesRecibidas = nodo.UnidadesRecibidas,
                        PrecioUnitario = nodo.PrecioUnitario,
                        DecimalesConsumo = nodo.DecimalesConsumo,
                        DecimalesPrecio  = nodo.DecimalesPrecio,
                        DecimalesTotal   = nodo.DecimalesTotal,
                        Total = nodo.Total
                    };
            nuevoAcopio.PersistenceState = PersistenceStateEnum.New;

            return nuevoAcopio;
        }

        /// <summary>
        /// Does the same field-for-field copy for a chapter-level node; the resulting entry is
        /// likewise marked New.
        /// </summary>
        public AcopiodeNecesidades getNodoCalculoRecursoN2(NodoCalculoRecursoN2 nodo)
        {
            AcopiodeNecesidades nuevoAcopio =
                new AcopiodeNecesidades()
                {
                    ObrCod = nodo.ObrCod,
                    Presupuesto = nodo.Presupuesto,
                    AnCont = nodo.AnCont,

                    AnCapCod = nodo.AnCapCod,
                    AnDesCod = nodo.AnDesCod,
                    AnDesCon = nodo.AnDesCon,
                    AnUniCod = nodo.AnUniCod,
                    AnUnidad = nodo.AnUnidad,
                    AnTipUni = nodo.AnTipUni,
                    AnEmpCod = nodo.AnEmpCod,
                    AnArtCod = nodo.AnArtCod,

                    DescripcionUnitario = nodo.DescripcionUnitario,
                    UnidadMedida = nodo.UnidadMedida,
                    UnidadesPedidas = nodo.UnidadesPedidas,
                    UnidadesRecibidas = nodo.UnidadesRecibidas,
                    PrecioUnitario = nodo.PrecioUnitario,
                    DecimalesConsumo = nodo.DecimalesConsumo,
                    DecimalesPrecio = nodo.DecimalesPrecio,
                    DecimalesTotal = nodo.DecimalesTotal,
                    Total = nodo.Total
                };
            nuevoAcopio.PersistenceState = PersistenceStateEnum.New;

            return nuevoAcopio;
        }

        /// <summary>
        /// Does the same copy for a work-unit-level node, with the same set of fields and the same
        /// New state.
        /// </summary>
        public AcopiodeNecesidades getNodoCalculoRecursoN3(NodoCalculoRecursoN3 nodo)
        {
            AcopiodeNecesidades nuevoAcopio =
                new AcopiodeNecesidades()
                {
                    ObrCod = nodo.ObrCod,
                    Presupuesto = nodo.Presupuesto,
                    AnCont = nodo.AnCont,

                    AnCapCod = nodo.AnCapCod,
                    AnDesCod = nodo.AnDesCod,
                    AnDesCon = nodo.AnDesCon,
                    AnUniCod = nodo.AnUniCod,
                    AnUnidad = nodo.AnUnidad,
                    AnTipUni = nodo.AnTipUni,
                    AnEmpCod = nodo.AnEmpCod,
                    AnArtCod = nodo.AnArtCod,

                    DescripcionUnitario = nodo.DescripcionUnitario,
                    UnidadMedida = nodo.UnidadMedida,
                    UnidadesPedidas = nodo.UnidadesPedidas,
                    UnidadesRecibidas = nodo.UnidadesRecibidas,
                    PrecioUnitario = nodo.PrecioUnitario,
                    DecimalesConsumo = nodo.DecimalesConsumo,
                    DecimalesPrecio = nodo.DecimalesPrecio,
                    DecimalesTotal = nodo.DecimalesTotal,
                    Total = nodo.Total
                };
            nuevoAcopio.PersistenceState = PersistenceStateEnum.New;

            return nuevoAcopio;
        }

        /// <summary>
        /// Maps a unit type code to an image resource path. Surrounding spaces are ignored, so "MAT
        /// " gives the materials image. Any code not listed, including "0", gives an empty string.
        /// "SUB" has an image even though the type combo does not offer it as a filter.
        /// </summary>
        public string getSourceImagen(string tipo)
        {
            string imagen = string.Empty;
            try
            {

                switch (tipo.Trim())
                {
                    case "MAO":
                        imagen = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                        break;

                    case "MAQ":
                        imagen = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                        break;


                    case "MAT":
                        imagen = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                        break;

                    case "GGE":
                        imagen = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                        break;

                    case "PAR":
                        imagen = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        break;

                    case "SUB":
                        imagen = "/SolnoRen;component/Imagenes/Presupuestos/subcontratas.png";
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // A null tipo makes Trim throw. That lands here, sets MsgException and still
                // returns the empty string, so the caller carries on without an image.
                MsgException = Translator.Translate("Error al asignar imagenes a una linea");
            }
            return imagen;
        }

        #region Callbacks del WCF

        /// <summary>
        /// Runs once the server has finished generating nodes. On success it starts the read, so
        /// the grid only shows freshly generated data after both calls have returned.
        /// </summary>
        private void GenerateNodosCalculoRecursoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            //regreso la vista asincrona
            UiThread.BeginInvoke(() =>
            {
                // A failed service call comes back as an Exception in ReturnValue rather than as a
                // thrown error, so each callback tests for it before reading any result.
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    InformException = fe;
                    IsBusy = false;
                }
                else
                {
                    loadInformacion();
                }
            });
        } //Termina callback

        /// <summary>
        /// Stores the loaded top-level nodes, prepares each one for display, and then builds the
        /// grid. It runs on the UI thread through UiThread.BeginInvoke, because it touches bound
        /// data and grid columns.
        /// </summary>
        private void ReadNodoCalculoRecursoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            //regreso la vista asincrona
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    InformException = fe;
                    IsBusy = false;
                }
                else
                {
                    bool primerPaso = false;
                    // Replaces the container reference that loadInformacion emptied; the grid is
                    // bound to the new instance by initColumnGrid below.
                    objNodoCalculoRecursoN1Container = clientEventArgs.LoadResult<BusinessContainer<NodoCalculoRecursoN1>>();

                    foreach (NodoCalculoRecursoN1 nodo in objNodoCalculoRecursoN1Container)
                    {
                        if (Nivel == 0)
                        {
                            // At level 0 each node gets an empty chapter entry, so it already has
                            // a child before its real chapters are read. ExpandLevel1Callback
                            // later replaces the whole NodosCapitulo collection, which removes
                            // this entry.
                            nodo.NodosCapitulo.Add(new NodoCalculoRecursoN2());
                        }
                        // Precision is taken from the first node only and applied to all columns.
                        // For example, if the first node has DecimalesConsumo 3, DecimalesPrecio 4
                        // and DecimalesTotal 2, every unit column shows 3 decimals, even when
                        // later nodes differ.
                        if (!primerPaso)
                        {
                            this.decimalesUnidades = nodo.DecimalesConsumo;
                            this.decimalesPrecio = nodo.DecimalesPrecio;
                            this.decimalesTotal = nodo.DecimalesTotal;
                            primerPaso = true;
                        }
                        // Fills the property that COL_TIPO binds to, so the type column shows an
                        // icon for each row.
                        nodo.Imagen = getSourceImagen(nodo.AnTipUni);
                    }

                    // Called after the precision fields are set, because the decimal columns read
                    // them as they are added.
                    initColumnGrid();
                }
            });
        } //Termina callback

        /// <summary>
        /// Ends a manual-adjustment call. It clears IsBusy in both branches but raises EndAjustar
        /// only on success, and it does not reload the grid; any refresh is left to EndAjustar
        /// listeners.
        /// </summary>
        private void GetAjusteManualCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        { 
            UiThread.BeginInvoke(() =>
            {
                if(!(clientEventArgs.ReturnValue is Exception))
                {
                    IsBusy = false;
                    if (EndAjustar != null)
                    {
                        EndAjustar(true, new EventArgs());
                    }
                }
                else
                {
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    InformException = fe;
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Assigns the chapters returned by the server to the selected level-one node, replacing
        /// the placeholder added at level 0. If the selection changed while the call was in flight,
        /// the result goes to whichever level-one row is selected now, or it fails when the
        /// selection is not a level-one row.
        /// </summary>
        private void ExpandLevel1Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            //regreso la vista asincrona
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    InformException = fe;
                    IsBusy = false;
                }
                else
                {
                    IsBusy = false;
                    NodoCalculoRecursoN1Activo.NodosCapitulo = clientEventArgs.LoadResult<BusinessContainer<NodoCalculoRecursoN2>>();
                    if(EndNiveles != null)
                    {
                        // Raised only after the children are in place, so listeners see the
                        // expanded rows.
                        EndNiveles(GrdMgr.Grid.ActiveCell, new EventArgs());
                    }                    
                }
            });
        }

        /// <summary>
        /// Assigns the returned work units to the currently selected level-two node and then raises
        /// EndNiveles, in the same way as the level-one callback.
        /// </summary>
        private void ExpandLevel2Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            //regreso la vista asincrona
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    InformException = fe;
                    IsBusy = false;
                }
                else
                {
                    IsBusy = false;
                    NodoCalculoRecursoN2Activo.NodosUnidadObra = clientEventArgs.LoadResult<BusinessContainer<NodoCalculoRecursoN3>>();
                    if (EndNiveles != null)
                    {
                        EndNiveles(GrdMgr.Grid.ActiveCell, new EventArgs());
                    }
                }
            });
        }
        #endregion
    }
}
