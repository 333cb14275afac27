using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Timelines;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Línea de tiempo (XamTimeline) con las fechas del tipo de datos (Empresas, Clientes, Proveedores, Proyectos)
    /// que carga TimeLineViewModel.
    /// </summary>
    public partial class UcTimeLine : UserControl, IGrafico
    {
        public const string RANGO_ANIO = "Anio";
        public const string RANGO_TODO = "Todo";

        public TimeLineViewModel vm;

        /// <summary>
        /// Tipo de datos de las lineas (TimeLineViewModel.DATOS_*).
        /// </summary>
        public string TypeInfo { get; set; }

        /// <summary>
        /// Rango de tiempo del eje: el último año ("Anio") o todas las fechas ("Todo").
        /// </summary>
        public string RangoTiempo { get; set; }

        public UcTimeLine()
        {
            try
            {
                InitializeComponent();
                vm = (TimeLineViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);
                vm.EndLoad += ViewModel_EndLoad;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Cargar las fechas del usuario y del código seleccionado (nivelLista: las de la lista, sin código).
        /// </summary>
        public void LoadFechas(string usuario, string codigo, bool nivelLista)
        {
            try
            {
                vm.TipoLinea = TypeInfo;
                vm.Usuario = usuario;
                vm.Codigo = codigo;
                vm.NivelLista = nivelLista;
                vm.Range = RangoTiempo == RANGO_TODO;
                vm.FechaFin = DateTime.Today;
                vm.FechaInicio = DateTime.Today.AddYears(-1);
                vm.UnitTypeAxis = DateTimeUnitType.Months;
                vm.IsBusy = true;
                vm.loadFechas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Al terminar la carga se muestran las lineas en el eje de tiempo.
        /// </summary>
        void ViewModel_EndLoad(object sender, EventArgs e)
        {
            try
            {
                xamTimeline.Series.Clear();
                foreach (DateTimeSeries serie in vm.NivelLista ? vm.SerieFechasLista() : vm.SerieFechasEdicion())
                {
                    xamTimeline.Series.Add(serie);
                }
                xamTimeline.Axis = vm.axisSerie();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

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
