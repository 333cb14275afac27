/*
 * Tooltip that shows a project's data: it takes the view model from the XAML resources, binds it
 * to the Dispatcher, keeps the id, and on Loaded asks the view model to read that project.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    public partial class UcEtiquetaObra : Codeplex.ToolTips.ToolTip
    {
        #region Private Members
        private EtiquetasViewModel _vm;

        private string _idObra;
        #endregion

        #region Constructor
        public UcEtiquetaObra(string id)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the "ViewModel" resource.
            _vm = (EtiquetasViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            _idObra = id;
            Loaded += UcEtiquetaObra_Loaded;
        }

        private void UcEtiquetaObra_Loaded(object sender, RoutedEventArgs e)
        {
            // The read is requested only when the content is a Grid.
            if ((sender as UcEtiquetaObra).Content is System.Windows.Controls.Grid)
            {
                _vm.readObra(_idObra);
            }
        }
        #endregion
    }
}
