/*
 * Holds the header texts for the company module's tabs: companies, chart, map and line. Each
 * setter stores the value and raises PropertyChanged with the property's own name, so bound
 * headers update when the text changes.
 */
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class EmpresasViewModel : ViewModelBase
    {

        #region Campos Privados

        private string empresasHeader;

        private string graficoHeader;
        private string mapaHeader;
        private string lineaHeader;

        #endregion



        #region Propiedades

        #region Propiedades de Título

        public string EmpresasHeader
        {
            get
            { return this.empresasHeader; }
            set
            {
                this.empresasHeader = value;
                this.OnPropertyChanged("EmpresasHeader");
            }
        }

        public string GraficoHeader
        {
            get
            { return this.graficoHeader; }
            set
            {
                this.graficoHeader = value;
                this.OnPropertyChanged("GraficoHeader");
            }
        }
        public string LineaHeader
        {
            get
            { return this.lineaHeader; }
            set
            {
                this.lineaHeader = value;
                this.OnPropertyChanged("LineaHeader");
            }
        }

        public string MapaHeader
        {
            get
            { return this.mapaHeader; }
            set
            {
                this.mapaHeader = value;
                this.OnPropertyChanged("MapaHeader");
            }
        }

        #endregion        

        #endregion

        /// <summary>
        /// Sets no headers, so all four stay null until a caller assigns them.
        /// </summary>
        public EmpresasViewModel()
        {
        }
    }
}
