/*
 * Tooltip that shows a company's data: it takes the view model from the XAML resources, binds it
 * to the Dispatcher, stores the id, and asks for that company when loaded. This is the only label
 * that catches and ignores errors during the load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Codeplex.ToolTips;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    public partial class UcEtiquetaEmpresa : Codeplex.ToolTips.ToolTip
    {
        #region Private Members
        private EtiquetasViewModel _vm;

        private string _idEmpresa;
        #endregion

        #region Constructor
        public UcEtiquetaEmpresa(string id)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the "ViewModel" resource.
            _vm = (EtiquetasViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            _idEmpresa = id;
            Loaded += UcEtiquetaEmpresa_Loaded;
        }

        private void UcEtiquetaEmpresa_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Any exception from the content check or the read is swallowed, so the tooltip simply
            // shows without the data.
            try
            {
                if ((sender as UcEtiquetaEmpresa).Content is System.Windows.Controls.Grid)
                {
                    _vm.readEmpresa(_idEmpresa);
                }
            }
            catch (Exception)
            { 
            
            }
        }
      
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        #endregion
    }
}
