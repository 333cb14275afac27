/*
 * Working-days tab of the calendar screen. The constructor takes its view model from the XAML
 * resource "ViewModel" and initializes it with the dispatcher and ScreenId.
 */
using System.Windows.Controls;

using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;



namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcCalendariosDiasLaborales : UserControl, IUserControlManager
    {
        private CalendariosDiasLaboralesViewModel vm;
        
        public UcCalendariosDiasLaborales()
        {
            InitializeComponent();

            vm = (CalendariosDiasLaboralesViewModel)Resources["ViewModel"];
            // ScreenId is read during construction, before any caller can set it, so init receives
            // the property's default value.
            vm.init(this.Dispatcher, ScreenId);
        }

        #region IUserControlManager Members

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }

        public string ScreenId { get; set; }

        #endregion
    }
}
