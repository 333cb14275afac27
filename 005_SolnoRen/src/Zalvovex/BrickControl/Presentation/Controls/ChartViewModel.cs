/*
 * Chooses a remote service query from the chart key in Grafico and turns each reply into chart
 * data points on the UI thread. LoadDatos picks the operation, its arguments (built from Usuario
 * and Codigo) and the reply handler that will reshape the returned NodoDatosGrafico nodes.
 * Single-series results go into Data1, and line-chart results go into DataDictionary1 with XAxis1.
 * Callers set Grafico, Usuario and Codigo, call LoadDatos, and wait for EndLoad; failures are
 * stored in InformException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using Zalvovex.BrickControl.Presentation.Controls.Charts;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// The data properties Data1, DataDictionary1 and XAxis1 are auto-properties with no change
    /// notification, so views must read them again when EndLoad fires. Each successful reply
    /// replaces them with new instances.
    /// </summary>
    public class ChartViewModel : ViewModelBase
    {
        #region Constantes

        /// <summary>
        /// Each constant is a chart key compared against Grafico in LoadDatos. The key decides
        /// which service operation is called, with which arguments, and which handler builds the
        /// points.
        /// </summary>
        public const string EMPL_PROY = "EmpLProyectos";
        public const string EMPE_VTAS = "EmpEVentas";
        public const string EMPE_PROY = "EmpEProyectos";
        public const string CLIL_VTAS = "CliLVentas";
        public const string CLIE_VTAS = "CliEVentas";
        public const string CLIE_VTAS_EMP = "CliEVentasEmp";
        public const string PROVL_CPRAS = "ProvLCompras";
        public const string PROVE_CPRAS = "ProvECompras";
        public const string PROVE_CPRAS_EMP = "ProvEComprasEmp";
        public const string TRABL_CANT_EMP = "TrabLCantEmp";
        public const string TRABL_CANT_CAT = "TrabLCantCat";
        public const string TRABL_EVOL = "TrabLEvolucion";
        public const string TRABE_HORAS_TIPO = "TrabEHorasTipo";
        public const string TRABE_HORAS_MES = "TrabEHorasMes";
        public const string TRABE_HORAS_PROY = "TrabEHorasProyecto";
        public const string PROYL_EMP = "ProyLEmp";
        public const string PROYE_VTAS = "ProyEVentas";
        public const string PROYE_PRESUP = "ProyEPresupuestos";

        #endregion Constantes

        #region Propiedades

        /// <summary>
        /// Filled by the stacked-column, pie and column handlers as a flat list of points. A new
        /// collection is created on every successful reply, so a view must not keep the old
        /// reference.
        /// </summary>
        public CategoryDataPointCollection Data1 { get; set; }
        /// <summary>
        /// Filled only by the line-chart handler, with one series per distinct nodo.Tipo. After
        /// padding, each non-empty series starts and ends with a null point.
        /// </summary>
        public Dictionary<string, CategoryDataPointCollection> DataDictionary1 { get; set; }
        /// <summary>
        /// Distinct line-chart category labels in the order they first appear in the reply, padded
        /// with a null at each end.
        /// </summary>
        public ObservableCollection<string> XAxis1 { get; set; }

        private Uri _uri;
        /// <summary>
        /// Raises change notification so a bound image updates. The constructor sets it to a chart
        /// icon resource.
        /// </summary>
        public Uri Uri
        {
            get { return _uri; }
            set
            {
                _uri = value;
                OnPropertyChanged("Uri");
            }
        }

        private string grafico;
        /// <summary>
        /// Must equal one of the constants for LoadDatos to do anything. Any other value, including
        /// null, matches no case, so no request is made and EndLoad never fires.
        /// </summary>
        public string Grafico
        {
            get { return grafico; }
            set
            {
                grafico = value;
                OnPropertyChanged("Grafico");
            }
        }

        /// <summary>
        /// Usuario and Codigo are sent as query arguments. For the worker-hours keys and the
        /// supplier keys other than the list one, Codigo is passed through Convert.ToInt32, so it
        /// must hold an integer there.
        /// </summary>
        public string Usuario { get; set; }
        public string Codigo { get; set; }

        /// <summary>
        /// Raised on the UI thread after a successful reply has rebuilt the data properties. It is
        /// not raised when the reply carries an exception or the handler throws.
        /// </summary>
        public event EventHandler EndLoad;

        #endregion Propiedades

        #region Construcción

        public ChartViewModel()
        {
            // Relative component URI pointing to an image resource inside the assembly.
            Uri = new Uri(@"/SolnoRen;component/Imagenes/General/chart.png", UriKind.Relative);
        }

        #endregion Construcción

        #region Métodos

        /// <summary>
        /// Returns immediately. The switch runs later as an action queued on the dispatcher, and
        /// the chosen service call is asynchronous, so the data is only ready once the handler has
        /// run and raised EndLoad.
        /// </summary>
        public void LoadDatos()
        {
            try
            {
                // Grafico, Usuario and Codigo are read when the queued action runs, not when
                // LoadDatos is called, so changes made in between are seen.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                  {
                      switch (Grafico)
                      {
                          case EMPL_PROY:
                              // PROYL_EMP calls the same operation with Codigo as the second
                              // argument. This case passes an empty string there instead.
                              BrickControlService.Begin("ReadObrasBCtlGraficos", loadDataPointsForStackedColumnCharts, null, new object[] { Usuario, string.Empty });
                              break;
                          case EMPE_VTAS:
                              BrickControlService.Begin("ReadFacturaDeVentaLineasGraficos", loadDataPointsForLineCharts, null, new object[] { Codigo });
                              break;
                          case EMPE_PROY:
                              BrickControlService.Begin("ReadObrasBCtlPorEstadoGraficos", loadDataPointsForPieCharts, null, new object[] { Codigo });
                              break;
                          case CLIL_VTAS:
                              // CLIE_VTAS calls the same operation with Codigo in the first
                              // position. Here that position is an empty string.
                              BrickControlService.Begin("ReadFacturaDeVentaLineasPorClienteGraficos", loadDataPointsForLineCharts, null, new object[] { string.Empty, Usuario });
                              break;
                          case CLIE_VTAS:
                              BrickControlService.Begin("ReadFacturaDeVentaLineasPorClienteGraficos", loadDataPointsForLineCharts, null, new object[] { Codigo, Usuario });
                              break;
                          case CLIE_VTAS_EMP:
                              BrickControlService.Begin("ReadFacturaDeVentaLineasEmpresasPorMoneda", loadDataPointsForColumnCharts, null, new object[] { Codigo, Usuario });
                              break;
                          case PROVL_CPRAS:
                              // PROVE_CPRAS uses the same operation with the numeric Codigo. This
                              // list key passes 0 instead.
                              BrickControlService.Begin("ReadFacturaDeCompraLineasGraficos", loadDataPointsForLineCharts, null, new object[] { 0, Usuario });
                              break;
                          case PROVE_CPRAS:
                              BrickControlService.Begin("ReadFacturaDeCompraLineasGraficos", loadDataPointsForLineCharts, null, new object[] { Convert.ToInt32(Codigo), Usuario });
                              break;
                          case PROVE_CPRAS_EMP:
                              // Uses the column handler, which calls Replace on nodo.Tipo without
                              // a null check, so this operation must return a Tipo on every node.
                              BrickControlService.Begin("ReadFacturaDeCompraLineasPorMonedaGraficos", loadDataPointsForColumnCharts, null, new object[] { Convert.ToInt32(Codigo), Usuario });
                              break;
                          case TRABL_CANT_EMP:
                              BrickControlService.Begin("ReadTrabajadoresGrafico", loadDataPointsForPieCharts, null, new object[] { Usuario });
                              break;
                          case TRABL_CANT_CAT:
                              BrickControlService.Begin("ReadTrabajadPorEmpCatGrafico", loadDataPointsForStackedColumnCharts, null, new object[] { Usuario });
                              break;
                          case TRABL_EVOL:
                              BrickControlService.Begin("ReadTrabajadoresMesGrafico", loadDataPointsForLineCharts, null, new object[] { Usuario });
                              break;
                          case TRABE_HORAS_TIPO:
                              // Both hours-by-type keys use separate handlers that build the same
                              // translated-type points.
                              BrickControlService.Begin("ReadHorasTrabajadorPorTipoGrafico", loadDataPointsForStackedColumnCharts_2_1, null, new object[] { Convert.ToInt32(Codigo) });
                              break;
                          case TRABE_HORAS_MES:
                              BrickControlService.Begin("ReadHorasTrabajadorPorTipoMesGrafico", loadDataPointsForStackedColumnCharts_2_2, null, new object[] { Convert.ToInt32(Codigo) });
                              break;
                          case TRABE_HORAS_PROY:
                              BrickControlService.Begin("ReadHorasPorProyectoMesGrafico", loadDataPointsForLineCharts, null, new object[] { Convert.ToInt32(Codigo) });
                              break;
                          case PROYL_EMP:
                              BrickControlService.Begin("ReadObrasBCtlGraficos", loadDataPointsForStackedColumnCharts, null, new object[] { Usuario, Codigo });
                              break;
                          case PROYE_VTAS:
                              BrickControlService.Begin("ReadFacturaDeVentaLineasPorObraGraficos", loadDataPointsForLineCharts, null, new object[] { Codigo });
                              break;
                          case PROYE_PRESUP:
                              BrickControlService.Begin("ReadPresupuestosDelProyectoGraficos", loadDataPointsForColumnCharts, null, new object[] { Codigo });
                              break;
                      }
                  });
            }
            catch (Exception e)
            {
                // Only exceptions raised while queuing the action reach here. Errors during the
                // service reply are caught inside each handler.
                InformException = e;
            }
        }

        #endregion Métodos

        #region Respuestas de las consultas

        /// <summary>
        /// Builds Data1 for stacked columns. Nodes with a null Tipo or Item are skipped. Category
        /// comes from Item, Key is Tipo with brackets rewritten, and Title is the translated Tipo.
        /// For example, Tipo "A[1]" gives Key "A&lt;&lt;1&gt;&gt;". An empty Tipo gives an empty
        /// Key and Title.
        /// </summary>
        private void loadDataPointsForStackedColumnCharts(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared before anything else, so a failed reply also ends the busy state.
                    IsBusy = false;
                    // A reply whose ReturnValue is an exception counts as a failure. Data1 is left
                    // unchanged and EndLoad is skipped.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodos = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico>>();

                        Data1 = new CategoryDataPointCollection();

                        if (nodos != null)
                            foreach (var nodo in nodos.Where(nodo => nodo.Tipo != null && nodo.Item != null))
                            {
                                Data1.Add(
                                    new CategoryDataPoint
                                    {
                                        Category = nodo.Item,
                                        Value = nodo.Valor,
                                        Key = !string.IsNullOrEmpty(nodo.Tipo) ? nodo.Tipo.Replace(@"[", @"<<").Replace(@"]", @">>") : string.Empty,
                                        Title = !string.IsNullOrEmpty(nodo.Tipo) ? Utility.Translator.Translate(nodo.Tipo) : string.Empty
                                    });
                            }
                    }
                    else
                    {
                        // Rethrows the reply's fault so the catch below stores it in
                        // InformException.
                        throw clientEventArgs.LoadResult<FaultException>();
                    }

                    // Reached only when the points were built without an exception.
                    if (EndLoad != null)
                        EndLoad(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    // Keeps the handler from throwing on the dispatcher and reports the error
                    // through the view model.
                    InformException = ex;
                }
            });
        }
        /// <summary>
        /// Builds Data1 for hours by type. Only the codes N, E, F and O become translated labels in
        /// Key. Any other code gives an empty Key, and Title is not set.
        /// </summary>
        private void loadDataPointsForStackedColumnCharts_2_1(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodos = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico>>();

                        Data1 = new CategoryDataPointCollection();

                        if (nodos != null)
                            foreach (var nodo in nodos.Where(nodo => nodo.Tipo != null && nodo.Item != null))
                            {
                                var tipo = string.Empty;
                                // Codes are compared case-sensitively. A lowercase "n", for
                                // example, falls through to the empty Key.
                                switch (nodo.Tipo)
                                {
                                    case "N":
                                        tipo = Utility.Translator.Translate("Normales");
                                        break;
                                    case "E":
                                        tipo = Utility.Translator.Translate("Extras");
                                        break;
                                    case "F":
                                        tipo = Utility.Translator.Translate("Festivas");
                                        break;
                                    case "O":
                                        tipo = Utility.Translator.Translate("Nocturnas");
                                        break;
                                }

                                Data1.Add(
                                    new CategoryDataPoint
                                    {
                                        Category = nodo.Item,
                                        Value = nodo.Valor,
                                        Key = tipo,
                                    });
                            }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<FaultException>();
                    }

                    if (EndLoad != null)
                        EndLoad(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        /// <summary>
        /// Same transformation as the _2_1 handler, used for the per-month hours query.
        /// </summary>
        private void loadDataPointsForStackedColumnCharts_2_2(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first, as in the other handlers, so the busy state ends on both
                    // success and failure.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodos = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico>>();

                        Data1 = new CategoryDataPointCollection();

                        if (nodos != null)
                            foreach (var nodo in nodos.Where(nodo => nodo.Tipo != null && nodo.Item != null))
                            {
                                var tipo = string.Empty;
                                switch (nodo.Tipo)
                                {
                                    case "N":
                                        tipo = Utility.Translator.Translate("Normales");
                                        break;
                                    case "E":
                                        tipo = Utility.Translator.Translate("Extras");
                                        break;
                                    case "F":
                                        tipo = Utility.Translator.Translate("Festivas");
                                        break;
                                    case "O":
                                        tipo = Utility.Translator.Translate("Nocturnas");
                                        break;
                                }

                                Data1.Add(
                                    new CategoryDataPoint
                                    {
                                        Category = nodo.Item,
                                        Value = nodo.Valor,
                                        Key = tipo,
                                    });
                            }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<FaultException>();
                    }

                    if (EndLoad != null)
                        EndLoad(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        /// <summary>
        /// Builds one series per Tipo for line charts, plus a shared axis of category labels. A
        /// period Item of the form "month;year" becomes "year-MM", so "3;2023" gives "2023-03". An
        /// Item with no semicolon is used as it is.
        /// </summary>
        private void loadDataPointsForLineCharts(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodos = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico>>();

                        // Both are recreated before the loop, so an empty reply leaves an empty
                        // dictionary and axis rather than the previous data.
                        DataDictionary1 = new Dictionary<string, CategoryDataPointCollection>();
                        XAxis1 = new ObservableCollection<string>();

                        if (nodos != null)
                            foreach (Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico nodo in nodos)
                            {
                                // Unlike the stacked-column handler, nodes are not filtered here.
                                // A null Item fails at Split, and a null Tipo fails as a
                                // dictionary key, and both end in InformException.
                                var s = nodo.Item.Split(new[] { ';' });
                                var year = s.Length == 1
                                               ? s[0]
                                               : s[1] + @"-" + s[0].PadLeft(2, '0');

                                var cdp = new CategoryDataPoint
                                              {
                                                  Category = year,
                                                  Value = nodo.Valor,
                                                  Key = nodo.Tipo,
                                                  Title = nodo.Tipo
                                              };

                                // Points are appended in reply order, so each series keeps the
                                // order the service returned.
                                if (DataDictionary1.ContainsKey(nodo.Tipo))
                                {
                                    DataDictionary1[nodo.Tipo].Add(cdp);
                                }
                                else
                                {
                                    var collection = new CategoryDataPointCollection();
                                    collection.Add(cdp);
                                    DataDictionary1.Add(nodo.Tipo, collection);
                                }

                                // Keeps labels unique. A label's position is where it first
                                // appeared in any series, not a sorted order.
                                if (!XAxis1.Contains(year))
                                {
                                    XAxis1.Add(year);
                                }
                            }

                        //Añadimos puntos vacíos al principio y al final
                        foreach (var key in DataDictionary1.Keys)
                        {
                            {
                                // A series [a, b] becomes [null, a, b, null]. Only the list
                                // contents change, not the dictionary, so enumerating Keys stays
                                // valid.
                                if (DataDictionary1[key] != null
                                    && DataDictionary1[key].Count > 0)
                                {
                                    DataDictionary1[key].Insert(0, null);
                                    DataDictionary1[key].Insert(DataDictionary1[key].Count, null);
                                }
                            }
                        }
                        // The axis is padded the same way, so three labels become five entries.
                        // This keeps the axis aligned with a series that covers every label.
                        if (XAxis1.Count > 0)
                        {
                            XAxis1.Insert(0, null);
                            XAxis1.Insert(XAxis1.Count, null);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<FaultException>();
                    }

                    if (EndLoad != null)
                        EndLoad(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
                // Cleared again after the try block, so the busy state is reset even when the
                // catch ran.
                IsBusy = false;
            });
        }
        /// <summary>
        /// Builds Data1 for pie charts. Each node gives only a Value and a translated Title, with
        /// no Category or Key. Nodes are not filtered.
        /// </summary>
        private void loadDataPointsForPieCharts(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodos = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico>>();

                        Data1 = new CategoryDataPointCollection();

                        if (nodos != null)
                            foreach (Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico nodo in nodos)
                            {
                                Data1.Add(
                                    new CategoryDataPoint
                                    {
                                        Value = nodo.Valor,
                                        Title = Utility.Translator.Translate(nodo.Tipo)
                                    });
                            }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<FaultException>();
                    }

                    if (EndLoad != null)
                        EndLoad(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        /// <summary>
        /// Builds Data1 for column charts in the same shape as the stacked-column handler. The
        /// difference is that Tipo is used without a null or empty check, so a node with a null
        /// Tipo makes Replace throw, and the error ends up in InformException.
        /// </summary>
        private void loadDataPointsForColumnCharts(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared at the start so the busy state ends even if the reply failed.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodos = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico>>();

                        Data1 = new CategoryDataPointCollection();

                        if (nodos != null)
                            foreach (Zalvovex.Renrerix.Core.Comunes.NodoDatosGrafico nodo in nodos)
                            {
                                Data1.Add(
                                    new CategoryDataPoint
                                    {
                                        Category = nodo.Item,
                                        Value = nodo.Valor,
                                        Key = nodo.Tipo.Replace(@"[", @"<<").Replace(@"]", @">>"),
                                        Title = Utility.Translator.Translate(nodo.Tipo)
                                    });
                            }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<FaultException>();
                    }

                    if (EndLoad != null)
                        EndLoad(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        #endregion Respuestas de las consultas
    }
}
