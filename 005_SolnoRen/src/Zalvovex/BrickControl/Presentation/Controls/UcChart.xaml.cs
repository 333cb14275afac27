using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Charts;
using Zalvovex.BrickControl.Presentation.Controls.Charts;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Utility;
using Infragistics;


namespace Zalvovex.BrickControl.Presentation.Controls
{
    public partial class UcChart : UserControl, IGrafico
    {
        public delegate void ChartTitle(object sender, string nameChart);
        public ChartViewModel vm;
        private bool legendVisible;

        public UcChart()
        {
            try
            {
                InitializeComponent();
                vm = (ChartViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);
                vm.EndLoad += ViewModel_EndLoad;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Cargar datos del usuario y del tipo de gráfico seleccionado
        /// </summary>
        /// <param name="tipoGrafico"></param>
        /// <param name="usuario"></param>
        /// <param name="codigo"></param>
        public void LoadDatosGrafico(string tipoGrafico, string usuario, string codigo, bool isLegendVisible)
        {
            try
            {
                vm.Grafico = tipoGrafico;
                vm.Usuario = usuario;
                vm.Codigo = codigo;
                this.legendVisible = isLegendVisible;
                vm.LoadDatos();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que ocurre cuando termina el loading de la información del gráfico
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ViewModel_EndLoad(object sender, EventArgs e)
        {
            try
            {
                ShowChartDatos(vm.Grafico);
                if (this.legendVisible == true)
                {
                    this.maximizar();
                }
                else
                {
                    this.minimizar();
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Mostramos el gráfico en función del tipo seleccionado.
        /// </summary>
        /// <param name="tipoGrafico"></param>
        private void ShowChartDatos(string tipoGrafico)
        {
            try
            {
                initChart(tipoGrafico);
                switch (tipoGrafico)
                {
                    // Muestra unidades y no dinero
                    case "EmpLProyectos": // Número de Proyecto en Activo por Empresa.
                    case "ProyLEmp": // Número de Empresas relacionadas por proyecto.
                        addStackedColumnChart("Unidades");
                        break;

                    // Muestra importe y no dinero
                    case "EmpEVentas": // Evolución de Facturación de Venta por Empresa seleccionada.
                    case "CliLVentas": // Facturación de Venta por Cliente.
                    case "CliEVentas": // Evolución de Facturación de Venta por Cliente.
                    case "ProvLCompras": // Facturación de Compra por Proveedor.
                    case "ProvECompras": // Evolución de Facturación de Compra por Proveedor.
                    case "ProyEVentas": // Evolución de Facturación por Proyecto seleccionado.
                        addLineChart("Importes");
                        break;

                    // Muestra unidades y no dinero
                    case "EmpEProyectos": // Distribución por Estado de Proyectos por Empresa.
                    case "TrabLCantEmp": // Cantidad de Trabajadores por Empresa
                        addPieChart();
                        break;

                    // Muestra Importes y mas de un item
                    case "CliEVentasEmp": // Evolución de Facturación de Venta por Cliente y Empresa seleccionada.
                    case "ProvEComprasEmp": // Evolución de Facturación de Compra por Proveedor y Empresa seleccionada.
                    case "ProyEPresupuestos": // Presupuesto por Proyecto por Estructura.
                        addColumnChart("Importes");
                        break;

                    // Muestra unidades y no dinero
                    case "TrabLCantCat": // Cantidad de Trabajadores por categoría por Empresa.
                        addStackedColumnChart("Trabajadores");
                        break;

                    // Muestra unidades y no dinero
                    case "TrabLEvolucion": // Evolución Empresa.
                        addLineChart("Trabajadores");
                        break;

                    // Muestra horas y no dinero
                    case "TrabEHorasTipo": // Horas por Tipo por Trabajador.
                    case "TrabEHorasMes": // Horas por Mes por trabajador.
                        addStackedColumnChart("Horas");
                        break;

                    case "TrabEHorasProyecto": // Evolución de Horas por Proyecto por Trabajador.
                        addLineChart("Horas");
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Inicializamos las propiedades de xamDataChart 
        /// </summary>
        /// <param name="tipoGrafico"></param>
        private void initChart(string tipoGrafico)
        {
            try
            {
                xamDataChart.Axes.Clear();
                xamDataChart.Series.Clear();

                if (tipoGrafico != "EmpEProyectos" && tipoGrafico != "TrabLCantEmp")
                {
                    GridDataChart.Visibility = Visibility.Visible;
                    GridPieChart.Visibility = Visibility.Collapsed;
                }
                else
                {
                    GridDataChart.Visibility = Visibility.Collapsed;
                    GridPieChart.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        /// <summary>
        /// Barras con número de elementos del eje X en el eje Y.
        /// Muestra un elemento dentro de cada barra.
        /// </summary>
        /// <param name="title"></param>
        private void addStackedColumnChart(string title)
        {
            try
            {
                YAxisTitle.Text = Translator.Translate(title);
                var queryGroupByQuarters = new GroupBy //Allows for objects to be grouped by an arbitrary common property
                {
                    ItemsSource = vm.Data1,
                    KeyMemberPath = "Key",
                    GroupMemberPath = "Category",
                    ValueMemberPath = "Value"
                };

                var catAxis = new CategoryXAxis();
                catAxis.ItemsSource = queryGroupByQuarters;
                catAxis.Label = "{Key}";
                catAxis.LabelSettings = new AxisLabelSettings();
                catAxis.LabelSettings.Location = AxisLabelsLocation.OutsideBottom;
                var numAxis = new NumericYAxis();
                numAxis.LabelSettings = new AxisLabelSettings();
                numAxis.LabelSettings.Location = AxisLabelsLocation.OutsideLeft;

                xamDataChart.Axes.Add(catAxis);
                xamDataChart.Axes.Add(numAxis);
                var iSeries = new StackedColumnSeries
                {
                    ItemsSource = queryGroupByQuarters,
                    AutoGenerateSeries = true,
                };
                iSeries.SeriesCreated += stackedColumnSeries_SeriesCreated;

                iSeries.XAxis = catAxis;
                iSeries.YAxis = numAxis;

                xamDataChart.Series.Add(iSeries);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void stackedColumnSeries_SeriesCreated(object sender, StackedSeriesCreatedEventArgs e)
        {
            try
            {
                StackedFragmentSeries series = (StackedFragmentSeries)sender;
                if (series != null)
                {
                    series.Title = series.ValueMemberPath.Replace("_Value", string.Empty).Replace("<<", "[").Replace(">>", "]");
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo para mostrar datos en lineas.
        /// En el eje X aparece el número de elementos de la lista.
        /// </summary>
        /// <param name="title"></param>
        private void addLineChart(string title)
        {
            try
            {
                YAxisTitle.Text = Translator.Translate(title);
                var catAxis = new CategoryXAxis();
                catAxis.ItemsSource = vm.XAxis1;
                catAxis.Label = "{}";
                catAxis.LabelSettings = new AxisLabelSettings();
                catAxis.LabelSettings.Location = AxisLabelsLocation.OutsideBottom;
                var numAxis = new NumericYAxis();
                numAxis.LabelSettings = new AxisLabelSettings();
                numAxis.LabelSettings.Location = AxisLabelsLocation.OutsideLeft;

                xamDataChart.Axes.Add(catAxis);
                xamDataChart.Axes.Add(numAxis);

                foreach (string key in vm.DataDictionary1.Keys)
                {
                    var iSeries = new LineSeries
                    {
                        ItemsSource = vm.DataDictionary1[key],
                        ValueMemberPath = "Value",
                        Title = key,
                        XAxis = catAxis,
                        YAxis = numAxis,
                        Thickness = 3,
                        UnknownValuePlotting = UnknownValuePlotting.DontPlot,
                        MarkerTemplate = this.Resources["keyMarkerTemplate"] as DataTemplate,
                        LegendItemBadgeTemplate = this.Resources["keyLegendItemBadgeTemplateLine"] as DataTemplate
                    };

                    xamDataChart.Series.Add(iSeries);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Gráfico de pie o circular.
        /// </summary>
        private void addPieChart()
        {
            try
            {
                xamPieChart.ItemsSource = vm.Data1;
                xamPieChart.LabelMemberPath = "Title";
                xamPieChart.ValueMemberPath = "Value";
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void xamPieChart_SliceClick(object sender, SliceClickEventArgs e)
        {
            try
            {
                e.IsExploded = !e.IsExploded;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Grafico de columnas con dos o mas elementos en el eje Y.
        /// Muestra mas de un elemento dentro de cada barra.
        /// </summary>
        /// <param name="title"></param>
        private void addColumnChart(string title)
        {
            try
            {
                YAxisTitle.Text = Translator.Translate(title);
                var queryGroupByQuarters = new GroupBy //Allows for objects to be grouped by an arbitrary common property
                {
                    ItemsSource = vm.Data1,
                    KeyMemberPath = "Key",
                    GroupMemberPath = "Category",
                    ValueMemberPath = "Value"
                };

                var catAxis = new CategoryXAxis();
                catAxis.ItemsSource = queryGroupByQuarters;
                catAxis.Label = "{Key}";
                catAxis.LabelSettings = new AxisLabelSettings();
                catAxis.LabelSettings.Location = AxisLabelsLocation.OutsideBottom;
                var numAxis = new NumericYAxis();
                numAxis.LabelSettings = new AxisLabelSettings();
                numAxis.LabelSettings.Location = AxisLabelsLocation.OutsideLeft;

                xamDataChart.Axes.Add(catAxis);
                xamDataChart.Axes.Add(numAxis);

                List<string> listTitle = new List<string>();
                foreach (CategoryDataPoint item in vm.Data1)
                {
                    if (!listTitle.Contains(item.Key))
                    {
                        listTitle.Add(item.Key);
                        var iSeries = new ColumnSeries
                        {
                            ValueMemberPath = item.Key + "_Value",
                            Title = item.Title,
                            XAxis = catAxis,
                            YAxis = numAxis,
                            ItemsSource = queryGroupByQuarters
                        };

                        xamDataChart.Series.Add(iSeries);
                    }

                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que recorre recursivamente el contenido del control y cambia el 'Resources.Style'
        /// de sus controles ya que la estilización dinámica aquí no puede ser heredada.
        /// </summary>
        public void estilizar()
        {
            try
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que pongo la visibilidad de uno de los controles de la TabControl del dockPanel.
        /// </summary>
        public void maximizar()
        {
            try
            {
                GraficoManager.setNuevoEstadoGrafico(this.Content as UIElement, Visibility.Visible);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que pongo la visibilidad de uno de los controles de la TabControl del dockPanel.
        /// </summary>
        public void minimizar()
        {
            try
            {
                GraficoManager.setNuevoEstadoGrafico(this.Content as UIElement, Visibility.Collapsed);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
    }
}
