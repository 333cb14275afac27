/*
 * Loads the resources of one selected construction unit from the remote service and shows them in
 * a read-only grid with summaries at the top. The caller sets Obra, Presupuesto, Capitulo,
 * UnidadObra, Contrato and GrdMgr, then calls loadRecursos, which starts an asynchronous request
 * and sets IsBusy. The callback moves to the UI thread and replaces _container with the result. It
 * takes the decimal precision from the first record and gives each record an image path from its
 * type code, then rebuilds the grid through initGrid so the new precision and data are used. Any
 * failure clears IsBusy and puts a translated message in MsgException.
 */
using System;
using System.ServiceModel;
using System.Windows.Controls;

using Newtonsoft.Json;

using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;

using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using System.Windows;
using Zalvovex.WCFClientCommons;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    /// <summary>
    /// Clase ViewModel para el funcionamiento de la pantalla de Recursos del Planificador
    /// </summary>
    public class PlanificacionRecursosViewModel : ViewModelBase
    {

        #region Variables

        #region Atributos

        /// <summary>
        /// Manager de las operaciones del grid del Planificador
        /// </summary>
        Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManager;
        /// <summary>
        /// Must be assigned before initGrid runs, because initGrid uses it with no null check.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return this.gridManager; }
            set { this.gridManager = value; }
        }
        #endregion

        #region Objetos

        /// <summary>
        /// Contenedor principal de los recursos para el Planificador.
        /// </summary>
        public BusinessContainer<NodoCalculoRecursoN3> _container = new BusinessContainer<NodoCalculoRecursoN3>();

        /// <summary>
        /// Código de obra seleccionada
        /// </summary>
        public string Obra;

        /// <summary>
        /// Código de presupuesto seleccionado
        /// </summary>
        public string Presupuesto;

        /// <summary>
        /// Código de capitulo seleccionado
        /// </summary>
        public string Capitulo;

        /// <summary>
        /// Nombre de la unidad seleccionada
        /// </summary>
        public string NombreUnidadObra;

        /// <summary>
        /// Código de la unidad seleccionada
        /// </summary>
        public string UnidadObra;

        /// <summary>
        /// Medida seleccionada de la unidad seleccionada
        /// </summary>
        public string Medida;

        /// <summary>
        /// Contrato de obra que vincula a los presupuestos 
        /// </summary>
        public int Contrato;

        #endregion

        #region Constantes
        /// <summary>
        /// Column keys passed to the grid manager; COL_TIPO is "Imagen", the same property the
        /// callback fills with an image path for each record.
        /// </summary>
        private const string COL_DESCRIPCION_UNITARIO = "DescripcionUnitario";
        private const string COL_TIPO = "Imagen";
        private const string COL_UNIDAD_MEDIDA = "UnidadMedida";
        private const string COL_UNIDADES = "AnUnidad";
        private const string COL_PRECIO_UNITARIO = "PrecioUnitario";
        private const string COL_TOTAL = "Total";
        #endregion

        #region Decimales
        /// <summary>
        /// Start at 2 and are replaced with the first loaded record's values; if a load returns no
        /// records, the values from the previous load stay.
        /// </summary>
        int decimalesUnidades = 2;
        int decimalesPrecio   = 2;
        int decimalesTotal    = 2;
        #endregion

        #endregion

        #region Metodos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public PlanificacionRecursosViewModel()
        {
            IsBusy = false;
        }
        #endregion

        #region Inicializadores
        /// <summary>
        /// Inicializador del Grid Manager.
        /// </summary>
        public void initGrid()
        {
            // Columns are cleared first because initGrid runs again after every load, so each call
            // rebuilds the column set from scratch.
            this.GrdMgr.ClearColumns();
            this.GrdMgr.AvoidEditingKeys = true;
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowPagination = false;
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowDelete = false;
            this.GrdMgr.SummaryLocation = GridSummaryLocation.Top;

            this.GrdMgr.addColumn(PlanificacionRecursosViewModel.COL_DESCRIPCION_UNITARIO, "", "", "Unitario", false, true, 10, 200);
            this.GrdMgr.addImageColumn(PlanificacionRecursosViewModel.COL_TIPO, "", "", "Recurso Tipo", 110);
            this.GrdMgr.addColumn(PlanificacionRecursosViewModel.COL_UNIDAD_MEDIDA, "", "", "Medidas Recurso", false, true, 10, 110);
            // The decimal columns read decimalesUnidades, decimalesPrecio and decimalesTotal at
            // this moment, so the callback must set them before it calls initGrid.
            this.GrdMgr.addDecimalColumn(PlanificacionRecursosViewModel.COL_UNIDADES, "", "", "Unidades Recurso", false, true, false, 9, decimalesUnidades, 110);
            this.GrdMgr.addDecimalColumn(PlanificacionRecursosViewModel.COL_PRECIO_UNITARIO, "", "", "Precio Coste", false, true, false, 9, decimalesPrecio, 100);
            this.GrdMgr.addDecimalColumn(PlanificacionRecursosViewModel.COL_TOTAL, "", "", "Total Costo", false, true, true, 9, decimalesTotal, 100);

            // Hides the row expansion indicator.
            this.GrdMgr.Grid.ExpansionIndicatorSettings.Visibility = System.Windows.Visibility.Collapsed;

            // The source is set again on each call because the callback replaces _container with a
            // new instance, and the grid would otherwise stay bound to the previous one.
            this.GrdMgr.Start();
            this.GrdMgr.SetSource(typeof(NodoCalculoRecursoN3), this._container);
            this.GrdMgr.Refresh();
        }

        #endregion

        #region Manejador Resultado Canal WCF

        /// <summary>
        /// Método para mostar los recursos de la unidad seleccionada.
        /// </summary>
        public void loadRecursos()
        {
            try
            {
                // Cleared again either by the callback or by the catch below if the request cannot
                // be started.
                IsBusy = true;
                // The service operation receives the selection fields in this order, and
                // readNodoCalculoRecursoPlanificacionCallback handles the reply.
                BrickControlService.Begin("ReadNodoCalculoRecursoPlanificacion", 
                                           readNodoCalculoRecursoPlanificacionCallback,
                                           null,
                                           this.Obra, 
                                           this.Presupuesto, 
                                           this.Capitulo, 
                                           this.UnidadObra, 
                                           this.Contrato);

            }
            catch (Exception)
            {
                // This only catches a failure to start the request; errors returned by the service
                // arrive through the callback.
                IsBusy = false;

                this.MsgException = Utility.Translator.Translate("Error en lectura de recursos");
            }
        }
        
        /// <summary>
        /// Retorna el path de la imagen dependiendo de su tipo
        /// </summary>
        /// <param name="tipo">tipo de recurso</param>
        /// <returns></returns>
        public string getSourceImagen(string tipo)
        {
            // Stays empty for any type code not listed below, so such rows show no image.
            string src = string.Empty;

            try
            {
                // Trim lets padded codes such as "MAT " match; a null tipo throws here, which the
                // catch turns into a message, and the method then returns an empty string.
                switch (tipo.Trim())
                {
                    case "MAO":
			            src = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
		            break;

                    case "MAQ":
			            src = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
		            break;

                    case "MAT":
			            src = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
			        break;

                    case "GGE":
			            src = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
			        break;

                    case "PAR":
			            src = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
			        break;

                    case "SUB":
			            src = "/SolnoRen;component/Imagenes/Presupuestos/subcontratas.png";
			        break;
	            }
            }
            catch (Exception)
            {                
                this.MsgException = Utility.Translator.Translate("Error al asignar imagenes a una linea");
            }
            return src;
        }
        #endregion

        #endregion

        #region Callbacks
        /// <summary>
        /// Método que procesa la respuesta de la lectura del contenedor de Recursos
        /// </summary>
        /// <param name="sender">Service Client</param>
        /// <param name="clientEventArgs">Argumentos del cliente</param>
        private void readNodoCalculoRecursoPlanificacionCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply may arrive off the UI thread, so bound properties and the grid are updated
            // inside BeginInvoke.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    // An exception returned as the result is rethrown so it reaches the catch
                    // below; if it is not a FaultException, the cast itself throws, and the result
                    // is the same.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    bool decimalesAsigandos = false;    //Indica que se asignaron los decimales de las celdas del grid

                    // The grid stays bound to the old container until initGrid runs below.
                    this._container = clientEventArgs.LoadResult<BusinessContainer<NodoCalculoRecursoN3>>();
                 
                    foreach (NodoCalculoRecursoN3 rec in this._container)
                    {
                        // Only the first record sets the precision for the whole grid; for
                        // example, if the first record has DecimalesConsumo 3, every row's
                        // Unidades column shows 3 decimals.
                        if(!decimalesAsigandos)
                        {
                           this.decimalesUnidades = rec.DecimalesConsumo;
                           this.decimalesPrecio   = rec.DecimalesPrecio;
                           this.decimalesTotal    = rec.DecimalesTotal;

                           decimalesAsigandos = true;
                        }

                        // Sets the icon shown in the Imagen column from the record's type code.
                        rec.Imagen = getSourceImagen(rec.AnTipUni);
                    }

                    // Runs even when no records came back, so the grid is emptied and rebound.
                    this.initGrid();
                }
                catch (Exception)
                {
                    // IsBusy was already cleared at the top and is cleared again here.
                    this.IsBusy = false;

                    this.MsgException = Utility.Translator.Translate("Error en lectura de recursos");
                }
            });
        }
        #endregion
    }
}
