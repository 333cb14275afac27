/*
 * Holds four header texts for a suppliers view: suppliers, chart, line and map. Each setter raises
 * PropertyChanged so bound headers update; the class has no other logic.
 */
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public class ProveedoresViewModel: ViewModelBase
    {
        /// <summary>
        /// Each header starts as null until assigned, and each setter raises PropertyChanged even
        /// when the value is unchanged.
        /// </summary>
        private string proveedoresHeader;
        public string ProveedoresHeader 
        {
            get { return proveedoresHeader; }
            set
            {
                proveedoresHeader = value;
                this.OnPropertyChanged("ProveedoresHeader");
            }
        }

        private string graficoHeader;
        public string GraficoHeader 
        {
            get { return graficoHeader; }
            set
            {
                graficoHeader = value;
                this.OnPropertyChanged("GraficoHeader");
            }
        }

        private string lineaHeader;
        public string LineaHeader
        { 
            get { return lineaHeader; }
            set
            {
                lineaHeader = value;
                this.OnPropertyChanged("LineaHeader");
            }
        }

        private string mapaHeader;
        public string MapaHeader
        {
            get { return mapaHeader; }
            set
            {
                mapaHeader = value;
                this.OnPropertyChanged("MapaHeader");
            }
        }

        
    }
}
