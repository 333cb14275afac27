/*
 * Tooltip that shows a supplier's data: it takes the view model from the XAML resources, binds it
 * to the Dispatcher, keeps the id, and on Loaded asks the view model to read that supplier.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    public partial class UcEtiquetaProveedor : Codeplex.ToolTips.ToolTip
    {
        #region Private Members
        private string _idProveedor;

        private EtiquetasViewModel _vm;
        #endregion

        #region Constructor
        public UcEtiquetaProveedor(string id)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the "ViewModel" resource.
            _vm = (EtiquetasViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            _idProveedor = id;
            Loaded += UcEtiquetaProv_Loaded;
        }

        private void UcEtiquetaProv_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The read is requested only when the tooltip's content is a Grid; otherwise nothing
            // is loaded.
            if ((sender as UcEtiquetaProveedor).Content is System.Windows.Controls.Grid)
            {
                _vm.readProveedor(_idProveedor);
            }
        }
        #endregion
    }
}
