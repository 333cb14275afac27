/*
 * Code-behind for an animated user control: once its root layout element has loaded, it starts the
 * ST_Construct storyboard held in its own resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class EdifMao1 : UserControl
    {
        public EdifMao1()
        {
            InitializeComponent();
            // LayoutRoot exists only after InitializeComponent has run, so the handler is attached
            // after that call.
            LayoutRoot.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
       
        }

        void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["ST_Construct"]).Begin();
        }

   
    }
}
