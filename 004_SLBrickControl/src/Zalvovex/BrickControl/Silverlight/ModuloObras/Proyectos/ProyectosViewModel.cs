using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos 
{
    /// <summary>
    ///     ViewModel de la vista del Modulo de Proyectos ProyectosView.xaml
    ///     En este modulo se contemplan los siguientes casos;
    ///     1. Caso nuevo para la cabecera de la obra: codigo de obra y descrpcion de obra
    ///     2. Caso buscar codigo de obra
    /// </summary>
    public class ProyectosViewModel : ViewModelBase
    {
        //RadTabItems headers
        private string proyectosHeader;

        public string ProyectosHeader
        {
            get { return proyectosHeader; }
            // OnPropertyChanged is called on every set, even when the value is unchanged; its
            // string must match the property name exactly, or bindings to the header will not
            // refresh.
            set { proyectosHeader = value; OnPropertyChanged("ProyectosHeader"); }
        }

        private string graficoHeader;

        public string GraficoHeader
        {
            get { return graficoHeader; }
            set { graficoHeader = value; OnPropertyChanged("GraficoHeader"); }
        }

        private string mapaHeader;

        public string MapaHeader
        {
            get { return mapaHeader; }
            set { mapaHeader = value; OnPropertyChanged("MapaHeader"); }
        }

        private string lineaHeader;

        public string LineaHeader
        {
            get { return lineaHeader; }
            set { lineaHeader = value; OnPropertyChanged("LineaHeader"); }
        }

        /// <summary>
        /// All four headers start null, since nothing is assigned here.
        /// </summary>
        public ProyectosViewModel()
        {
            
        }
    }
}
