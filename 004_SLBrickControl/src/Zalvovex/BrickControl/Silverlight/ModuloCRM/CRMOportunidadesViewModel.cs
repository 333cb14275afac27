/*
 * Holds four header strings for the opportunities screen; each setter stores the value and raises
 * OnPropertyChanged with its own property name so bound headers update.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    /// <summary>
    /// ViewModelClass
    /// </summary>
    public class CRMOportunidadesViewModel : ViewModelBase
    {
        private string oportunidadesHeader;
        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly, or bindings
        /// to the header will not refresh.
        /// </summary>
        public string OportunidadesHeader
        {
            get { return oportunidadesHeader; }
            set
            {
                oportunidadesHeader = value;
                OnPropertyChanged("OportunidadesHeader");
            }
        }
        
        private string graficoHeader;
        public string GraficoHeader
        {
            get { return graficoHeader; }
            set
            {
                graficoHeader = value;
                OnPropertyChanged("GraficoHeader");
            }
        }

        private string lineaHeader;
        public string LineaHeader
        {
            get { return lineaHeader; }
            set
            {
                lineaHeader = value;
                OnPropertyChanged("LineaHeader");
            }
        }

        private string mapaHeader;
        public string MapaHeader
        {
            get { return mapaHeader; }
            set
            {
                mapaHeader = value;
                OnPropertyChanged("MapaHeader");
            }
        }
    }
}
