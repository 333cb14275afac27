/*
 * Fills a two-level grid of cost-analysis nodes, each with its own list of detail rows, for either
 * a project or a chapter. load picks the service operation from Nivel, and both operations return
 * to GetNodoAnalisisCostoCallback. On the UI thread that callback rebuilds the columns, takes the
 * returned container, prunes and translates some rows, then binds it through dataSource. Outcomes
 * reach listeners through endloadGrid, which raises OnNotifyCompleta. GrdMgr and
 * ResultadoAnalisisDeCosto must be assigned before load, since both are read without null checks.
 */
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public class AnalisisDeCostoGridViewModel : ViewModelBase
    {
        #region "Columnas"

        /// <summary>
        /// Property names the grid columns bind to. Several are reused in both the node band and
        /// the detail band, so one name can label two columns.
        /// </summary>
        public const string COL_MONEDA                 = "MonedaDescripcion";
        public const string COL_FECHADESDEREALBCTL     = "FechaDesdeRealBCtl";
        public const string COL_FECHAHASTABCTL         = "FechaHastaBCtl";
        public const string COL_COSTOPREVISTOPER       = "CostoPrevistoPer";
        public const string COL_COSTOREALPER           = "CostoRealPer";
        public const string COL_DESVIACIONPER          = "DesviacionPer";
        public const string COL_COSTOPREVISTOORI       = "CostoPrevistoOri";
        public const string COL_COSTOREALORI           = "CostoRealOri";
        public const string COL_VALORVENTAORI          = "ValorVentaOri";
        public const string COL_DESVIACIONORI          = "DesviacionOri";
        public const string COL_FECHAHORIGENBCTL       = "FechaHOrigenBCtl";
        public const string COL_FECHADESDEBCTL         = "FechaDesdeBCtl";
        public const string COL_RESULTADOIMPORI        = "ResultadoImporteOrigen";
        public const string COL_RESULTADOPORORI        = "ResultadoPorcentajeOrigen";


        #endregion 

        /// <summary>
        /// Raised only by endloadGrid, with arguments that carry either false after a successful
        /// bind or the exception that stopped the load.
        /// </summary>
        public event EventHandler<ViewModelEventArgs> OnNotifyCompleta;
        public EventHandler TerminarAnimacionEspera;
        /// <summary>
        /// Supplies the request parameters: the project, the from/to date texts and the
        /// chapter-detail flag.
        /// </summary>
        public ResultadoAnalisisDeCosto ResultadoAnalisisDeCosto{ get; set; }

        /// <summary>
        /// Holds the last loaded container. Each request first resets it to empty, and the callback
        /// then replaces it with the service result.
        /// </summary>
        BusinessContainer<NodoAnalisisCostos> objListaNodos = new BusinessContainer<NodoAnalisisCostos>();

        #region "Atributos"

        private GridManager _grdMgr;

        private NodoAnalisisCostos _nodoAnalisisCostosActivo;
        private NodoAnalisisCostos _nodoAnalisisCostosParent;
        private NodoAnalisisCostosDetalle _nodoAnalisisCostosDetalleActivo;

        private NivelActivo _nivelActivo;

        #endregion

        /// <summary>
        /// Chooses what load requests. Values other than Proyecto and Capitulo make load do
        /// nothing.
        /// </summary>
        public NivelActivo Nivel
        {
            get
            {
                return _nivelActivo;
            }
            set
            {
                _nivelActivo = value;
                OnPropertyChanged("Nivel");
            }
        }
        /// <summary>
        /// The node whose detail loadAnalisisDeCostoNivel requests. Callers set it, for example
        /// from the selected row, before calling load with Nivel set to Capitulo.
        /// </summary>
        public NodoAnalisisCostos NodoAnalisisCostosActivo
        {
            get
            {
                return _nodoAnalisisCostosActivo;
            }
            set
            {
                _nodoAnalisisCostosActivo = value;
                OnPropertyChanged("NodoAnalisisCostosActivo");
            }
        }
        /// <summary>
        /// Recomputed on every get from the active cell, so the backing field never holds a stale
        /// node. For a cell in a detail row it returns the node of the owning row. It returns null
        /// when there is no active cell or row, no parent row, or the parent row's data is not a
        /// NodoAnalisisCostos.
        /// </summary>
        public NodoAnalisisCostos NodoAnalisisCostosParent
        {
            get
            {
                _nodoAnalisisCostosParent = null;
                if (GrdMgr.Grid.ActiveCell != null)
                {
                    if (GrdMgr.Grid.ActiveCell.Row != null)
                    {
                        if (GrdMgr.Grid.ActiveCell.Row.Manager.ParentRow != null)
                        {
                            if (GrdMgr.Grid.ActiveCell.Row.Manager.ParentRow.Data is Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisCostos)
                            {
                                _nodoAnalisisCostosParent = (NodoAnalisisCostos)GrdMgr.Grid.ActiveCell.Row.Manager.ParentRow.Data;
                            }
                        }
                    }
                }

                return _nodoAnalisisCostosParent;
            }
        }
        /// <summary>
        /// Returns the selection only when it is a detail row. A selected top-level node, or no
        /// selection, gives null.
        /// </summary>
        public NodoAnalisisCostosDetalle NodoAnalisisCostosDetalleActivo
        {
            get
            {
                _nodoAnalisisCostosDetalleActivo = null;

                if (_grdMgr.GetSelectedObject() is NodoAnalisisCostosDetalle)
                {
                    _nodoAnalisisCostosDetalleActivo = (NodoAnalisisCostosDetalle)_grdMgr.GetSelectedObject();
                }

                return _nodoAnalisisCostosDetalleActivo;
            }
        }
        /// <summary>
        /// No grid method in this class checks for null, so this must be assigned before any of
        /// them runs.
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return _grdMgr;
            }
            set
            {
                _grdMgr = value;
            }
        }
        
        #region "Methods"

        /// <summary>
        /// Binds an empty container of the node type. Only a failure notifies listeners; success
        /// raises no event.
        /// </summary>
        public void clearData()
        {
            try
            {
                GrdMgr.SetSource(typeof(NodoAnalisisCostos), new BusinessContainer<NodoAnalisisCostos>());
                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Binds the list as NodoAnalisisCostos rows, then reports completion with false. A failure
        /// in binding is routed to the same event as an exception.
        /// </summary>
        public void dataSource(IList objCollection)
        {
            try
            {
                GrdMgr.SetSource(typeof(NodoAnalisisCostos), objCollection);
                GrdMgr.Refresh();

                endloadGrid(new ViewModelEventArgs(false));
            }
            catch (Exception ex)
            {
                endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// With no subscribers the outcome, including any exception, is dropped silently.
        /// </summary>
        public void endloadGrid(ViewModelEventArgs args)
        {
            if (OnNotifyCompleta != null)
            {
                OnNotifyCompleta(this, args);
            }
        }

        /// <summary>
        /// Runs before every bind from the callback, so the layout is rebuilt on each load.
        /// </summary>
        public void inicializarGrid()
        {
            try
            {
                // Without this, each reload would append another full set of columns.
                GrdMgr.ClearColumns();

                GrdMgr.AvoidEditingKeys         = false;
                GrdMgr.Autosave                 = false;
                GrdMgr.AllowRecordFilter        = false;
                GrdMgr.AllowSorting             = true;
                GrdMgr.AllowGroupBy             = false;
                GrdMgr.AllowPagination          = false;
                GrdMgr.UseAddRowFeature         = false;
                GrdMgr.AllowSumary              = true;
                GrdMgr.AllowDelete              = false;
                GrdMgr.SummaryLocation          = Presentation.GridManager.GridSummaryLocation.Up;

                #region "Proyecto ó Capitulo"

                // An empty relation argument places these columns on the top-level node rows.
                GrdMgr.addColumn         ("CodigoDescripcion"  ,"","" ,Translator.Translate("Proyecto"                                         ),false, true ,20,200);
                GrdMgr.addColumn         (COL_MONEDA           ,"","" ,Translator.Translate("Moneda"                                           ),false, true ,20,100);
                GrdMgr.addColumn         (COL_FECHADESDEBCTL   ,"","" ,Translator.Translate("Desde"                                            ),false, true ,20,100,HorizontalAlignment.Right);
                GrdMgr.addColumn         (COL_FECHAHASTABCTL   ,"","" ,Translator.Translate("Hasta"                                            ),false, true ,20,100,HorizontalAlignment.Right);

                // Three columns use the Per suffix and the next three use the Ori suffix, and both
                // groups share the same translated headers.
                GrdMgr.addDecimalColumn  (COL_COSTOPREVISTOPER ,"","" ,Translator.Translate("Costo\nPrevisto"                                  ),false, true ,true,0,2,100);
                GrdMgr.addDecimalColumn  (COL_COSTOREALPER     ,"","" ,Translator.Translate("Costo\nReal"                                      ),false, true ,true,0,2,100);
                GrdMgr.addDecimalColumn  (COL_DESVIACIONPER    ,"","" ,Translator.Translate("Desviación"                                       ),false, true ,true,0,2,120);

                GrdMgr.addDecimalColumn  (COL_COSTOPREVISTOORI ,"","" ,Translator.Translate("Costo\nPrevisto"                                  ),false, true ,true,0,2,100);
                GrdMgr.addDecimalColumn  (COL_COSTOREALORI     ,"","" ,Translator.Translate("Costo\nReal"                                      ),false, true ,true,0,2,100);
                GrdMgr.addDecimalColumn  (COL_DESVIACIONORI    ,"","" ,Translator.Translate("Desviación"                                       ),false, true ,true,0,2,120);

                GrdMgr.addDecimalColumn  (COL_VALORVENTAORI    ,"","" ,Translator.Translate("Valor\nVenta"                                     ),false, true ,true,0,2,100);

                GrdMgr.addDecimalColumn  (COL_RESULTADOIMPORI  ,"","" ,Translator.Translate("Resultado"                                       ),false, true ,true,0,2,100);
                // This is the only top-level decimal column with that flag set to false.
                GrdMgr.addDecimalColumn  (COL_RESULTADOPORORI  ,"","" ,Translator.Translate("Resultado (%)"                                   ),false, true ,false,0,2,100);

                #endregion 
                #region "NodosDetalleAnalisisCostos"

                // .... Nodos Detalle Analisis

                GrdMgr.addImageColumn    ("Imagen"                    ,"","NodosDetalleAnalisisCostos" ,"  "                                ,30);
                // The relation NodosDetalleAnalisisCostos binds these columns to each node's
                // detail list, so they form the child band under every node.
                GrdMgr.addColumn         ("Descripcion"               ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Naturaleza"   ),false,true ,20,200);
                GrdMgr.addColumn         (COL_FECHADESDEBCTL          ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Desde"        ),false,true ,20,100,HorizontalAlignment.Right);
                GrdMgr.addColumn         (COL_FECHAHASTABCTL          ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Hasta"        ),false,true ,20,100,HorizontalAlignment.Right);


                GrdMgr.addDecimalColumn  (COL_COSTOPREVISTOPER        ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Costo\nPrevisto"    ),false, true ,false,0,2,100);
                GrdMgr.addDecimalColumn  (COL_COSTOREALPER            ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Costo\nReal"        ),false, true ,false,0,2,100);
                GrdMgr.addDecimalColumn  (COL_DESVIACIONPER           ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Desviación"         ),false, true ,false,0,2,120);

                GrdMgr.addColumn         (COL_FECHAHORIGENBCTL          ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Hasta"        ),false,true ,20,100,HorizontalAlignment.Right);
                GrdMgr.addDecimalColumn  (COL_COSTOPREVISTOORI        ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Costo\nPrevisto"    ),false, true ,false,0,2,100);
                GrdMgr.addDecimalColumn  (COL_COSTOREALORI            ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Costo\nReal"        ),false, true ,false,0,2,100);
                GrdMgr.addDecimalColumn  (COL_DESVIACIONORI           ,"","NodosDetalleAnalisisCostos" ,Translator.Translate("Desviación"         ),false, true ,false,0,2,120);

                #endregion 

                // An empty container of the right type is bound before Start, so the grid starts
                // with a typed source. The real list is bound later by dataSource.
                GrdMgr.SetSource(typeof(NodoAnalisisCostos), new BusinessContainer<NodoAnalisisCostos>());
                
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                // A failure here only sets MsgException. No event is raised, and the callback
                // still goes on to bind data.
                MsgException = Translator.Translate("Error al inicializar la grid");
            }
        }

        /// <summary>
        /// Both branches are asynchronous. The grid is filled later, in
        /// GetNodoAnalisisCostoCallback.
        /// </summary>
        public void load()
        {
            switch (this.Nivel)
            {
                case NivelActivo.Proyecto:
                    loadAnalisisDeCosto();
                    break;

                case NivelActivo.Capitulo:
                    loadAnalisisDeCostoNivel();
                    break;
            }
        }

        /// <summary>
        /// Only exceptions thrown while starting the call are reported here. Service results and
        /// errors arrive in the callback.
        /// </summary>
        public void loadAnalisisDeCosto()
        {
            try
            {
                objListaNodos = new BusinessContainer<NodoAnalisisCostos>();

                // The trailing arguments are passed to the operation by position, so their order
                // must match GetNodoAnalisisCosto's parameters.
                BrickControlService.Begin("GetNodoAnalisisCosto", GetNodoAnalisisCostoCallback, null,
                        ResultadoAnalisisDeCosto.BcProyestos, ResultadoAnalisisDeCosto.DtpFechaDesdeText,ResultadoAnalisisDeCosto.DtpFechaHastaText);

            }
            catch (Exception ex)
            {
                endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Requests the detail of the active node, together with the chapter-detail flag and the
        /// same date range.
        /// </summary>
        public void loadAnalisisDeCostoNivel()
        {
            try
            {
                // The request is built from a fresh instance filled with Copy, not from the bound
                // active node itself.
                NodoAnalisisCostos _nodoAnalisisCostosSeleccionado = new NodoAnalisisCostos();
                _nodoAnalisisCostosSeleccionado.Copy(this.NodoAnalisisCostosActivo);

                objListaNodos = new BusinessContainer<NodoAnalisisCostos>();

                BrickControlService.Begin("GetNodoAnalisisCostoDetalle", GetNodoAnalisisCostoCallback, null,
                        _nodoAnalisisCostosSeleccionado ,ResultadoAnalisisDeCosto.CapituloDetalleIsChecked,ResultadoAnalisisDeCosto.DtpFechaDesdeText,ResultadoAnalisisDeCosto.DtpFechaHastaText);

            }
            catch (Exception ex)
            {
                endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Maps a type code to an embedded image path after trimming it. For example, " MAT " gives
        /// the materials image. Unknown codes return the empty string, and a null code throws in
        /// Trim, which is caught, sets MsgException and also returns the empty string.
        /// </summary>
        public string getSourceImagen(string tipo)
        {
            string sourceImagen = string.Empty;
            try
            {
                switch (tipo.Trim())
                {
                    case "MAO":
                        sourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                        break;
                    case "MAQ":
                        sourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                        break;
                    case "MAT":
                        sourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                        break;
                    case "GGE":
                        sourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                        break;
                    case "PAR":
                        sourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        break;
                    case "SUB":
                        sourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/subcontratas.png";
                        break;
                }
            }
            catch (Exception ex)
            {
                MsgException = "Error al asignar imagenes a una linea";
            }
            return sourceImagen;
        }


        #region Servcice Callbacks Methods

        /// <summary>
        /// Shared by both load operations. The body is queued to the UI thread because it rebuilds
        /// and binds the grid.
        /// </summary>
        private void GetNodoAnalisisCostoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Service errors arrive as an Exception in ReturnValue and are passed on to
                    // listeners unchanged.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Columns are rebuilt before the data is bound, so the band layout exists
                        // when rows arrive.
                        inicializarGrid();

                        this.objListaNodos = clientEventArgs.LoadResult<BusinessContainer<NodoAnalisisCostos>>();

                        // A null result binds nothing and raises no completion event.
                        if (this.objListaNodos != null)
                        {
                            foreach (NodoAnalisisCostos nodo in this.objListaNodos)
                            {
                                if (nodo.NodosDetalleAnalisisCostos != null)
                                {
                                    NodoAnalisisCostosDetalle costoSubContrata = null;

                                    // The SUB row is only remembered during the loop, because
                                    // removing it inside the foreach would invalidate the
                                    // enumerator. If a node has several SUB rows, only the last
                                    // one found is removed.
                                    foreach (NodoAnalisisCostosDetalle detalle in nodo.NodosDetalleAnalisisCostos)
                                    {
                                        // A detail with a null Tipo throws here, and that
                                        // exception ends up in the outer catch.
                                        if (detalle.Tipo.Equals("SUB"))
                                        {
                                            costoSubContrata = detalle;
                                        }

                                        // Every detail description is translated, including that
                                        // of the row removed afterwards.
                                        detalle.Descripcion = Translator.Translate(detalle.Descripcion);
                                    }

                                    if (costoSubContrata != null)
                                    {
                                        nodo.NodosDetalleAnalisisCostos.Remove(costoSubContrata);
                                    }
                                }

                                // Only these two exact descriptions are translated. Every other
                                // node description is shown as received.
                                if (nodo.Descripcion == @"Sin capítulo")
                                {
                                    nodo.Descripcion = Translator.Translate(nodo.Descripcion);
                                }

                                if (nodo.Descripcion == @"Sin Unidad de Obra")
                                {
                                    nodo.Descripcion = Translator.Translate(nodo.Descripcion);
                                }

                            }
                            // Binding the list also raises OnNotifyCompleta through dataSource.
                            dataSource(this.objListaNodos);
                        }
                    }
                    else
                    {
                        endloadGrid(new ViewModelEventArgs(clientEventArgs.ReturnValue));
                    }
                }
                catch(Exception ex)
                {
                    // Failures inside the callback clear IsBusy and set InformException instead of
                    // raising OnNotifyCompleta.
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }

        #endregion
        
        #endregion
    }
}
