/*
 * Holds four header strings for the contacts screen's sections. Each setter raises PropertyChanged
 * so bound headers update, and all four stay null until a caller assigns them.
 */
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.CRM;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMContactosViewModel : ViewModelBase
    {
        public CRMContactosViewModel()
        {
            
        }

        /// <summary>
        /// Backing fields change only through their properties, so every change is announced.
        /// </summary>
        private string contactosHeader;
        public string ContactosHeader
        {
            get
            {
                return contactosHeader;
            }
            set
            {
                contactosHeader = value;
                OnPropertyChanged("ContactosHeader");
            }
        }

        private string graficoHeader;
        public string GraficoHeader
        {
            get
            {
                return graficoHeader;
            }
            set
            {
                graficoHeader = value;
                OnPropertyChanged("GraficoHeader");
            }
        }

        private string lineaHeader;
        public string LineaHeader
        {
            get
            {
                return lineaHeader;
            }
            set
            {
                lineaHeader = value;
                OnPropertyChanged("LineaHeader");
            }
        }

        private string mapaHeader;
        public string MapaHeader
        {
            get
            {
                return mapaHeader;
            }
            set
            {
                mapaHeader = value;
                OnPropertyChanged("MapaHeader");
            }
        }

    }
}
