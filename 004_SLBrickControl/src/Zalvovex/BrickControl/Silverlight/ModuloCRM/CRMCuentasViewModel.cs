/*
 * Holds the four tab titles of the accounts screen as bindable strings, and each setter raises
 * PropertyChanged with its own property name. The constructor sets nothing, so every header stays
 * null until the view or another caller assigns it.
 */
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMCuentasViewModel : BrickControl.ViewModel.ViewModelBase
    {
        private string cuentasHeader;
        private string graficoHeader;
        private string mapaHeader;
        private string lineaHeader;

        public string CuentasHeader
        {
            get { return cuentasHeader; }
            set
            {
                cuentasHeader = value;
                OnPropertyChanged("CuentasHeader");
            }

        }

        public string GraficoHeader
        {
            get { return graficoHeader; }
            set
            {
                graficoHeader = value;
                OnPropertyChanged("GraficoHeader");
            }
        }

                /// <summary>
                /// The name passed to OnPropertyChanged must match the property name, or bindings
                /// to this header never update.
                /// </summary>
                public string LineaHeader
        {
            get { return lineaHeader; }
            set
            {
                lineaHeader = value;
                OnPropertyChanged("LineaHeader");
            }
        }

        public string MapaHeader
        {
            get { return mapaHeader; }
            set
            {
                mapaHeader = value;
                OnPropertyChanged("MapaHeader");
            }
        }

        public CRMCuentasViewModel()
        {

        }


    }
}
