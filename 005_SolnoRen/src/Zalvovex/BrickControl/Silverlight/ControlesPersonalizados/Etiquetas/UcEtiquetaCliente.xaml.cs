/*
 * Tooltip that shows a client's data: the constructor takes the view model from the XAML
 * resources, binds it to this control's Dispatcher and stores the id, and Loaded asks the view
 * model to read that client.
 */
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    public partial class UcEtiquetaCliente : Codeplex.ToolTips.ToolTip
    {
        #region Private Members
        private string _idCliente;

        private EtiquetasViewModel _vm;
        #endregion

        #region Constructor
        public UcEtiquetaCliente(string id)
        {
            InitializeComponent();
            // The "ViewModel" resource exists only after InitializeComponent, so this step has to
            // come after it.
            _vm = (EtiquetasViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            _idCliente = id;
            Loaded += UcEtiquetaCliente_Loaded;
            }
        
        
        private void UcEtiquetaCliente_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The read is requested only when the tooltip's content is a Grid; otherwise nothing
            // is loaded.
            if ((sender as UcEtiquetaCliente).Content is System.Windows.Controls.Grid)
            {
                _vm.readCliente(_idCliente);
            }
        }
        #endregion
    }
}
