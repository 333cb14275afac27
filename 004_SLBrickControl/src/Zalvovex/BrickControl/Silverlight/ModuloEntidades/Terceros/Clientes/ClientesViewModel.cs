/*
 * Exposes four header texts (ClientesHeader, GraficoHeader, LineaHeader, MapaHeader) as bindable
 * properties that raise OnPropertyChanged on each assignment.
 */
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Terceros;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public class ClientesViewModel:ViewModelBase
    {
        string clientesHeader;
        public string ClientesHeader { get { return clientesHeader; } set { clientesHeader = value; OnPropertyChanged("ClientesHeader"); } }

        string graficoHeader;
        public string GraficoHeader { get { return graficoHeader; } set { graficoHeader = value; OnPropertyChanged("GraficoHeader"); } }

        string lineaHeader;
        public string LineaHeader { get { return lineaHeader; } set { lineaHeader = value; OnPropertyChanged("LineaHeader"); } } 

        string mapaHeader;
        public string MapaHeader { get { return mapaHeader; } set { mapaHeader = value; OnPropertyChanged("MapaHeader"); } }   


        /// <summary>
        /// Sets nothing, so every header stays null until it is assigned.
        /// </summary>
        public ClientesViewModel()
        {

        }
    }
}
