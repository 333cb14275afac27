/*
 * Tooltip that shows a worker's data: it takes the view model from the XAML resources, binds it to
 * the Dispatcher, keeps the id, and on Loaded asks the view model to read that worker.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    public partial class UcEtiquetaTrabajador : Codeplex.ToolTips.ToolTip
    {
        #region Private Members
        private string _idTrab;

        private EtiquetasViewModel _vm;

        #endregion

        #region Constructor
        public UcEtiquetaTrabajador(string id)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the "ViewModel" resource.
            _vm = (EtiquetasViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            _idTrab = id;    
            Loaded += UcEtiquetaTrabajador_Loaded;
        }
        
        private void UcEtiquetaTrabajador_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The read is requested only when the tooltip's content is a Grid; otherwise nothing
            // is loaded.
            if ((sender as UcEtiquetaTrabajador).Content is System.Windows.Controls.Grid)
            {
                _vm.readTrabajador(_idTrab);
            }
        }
        #endregion
    }
}
