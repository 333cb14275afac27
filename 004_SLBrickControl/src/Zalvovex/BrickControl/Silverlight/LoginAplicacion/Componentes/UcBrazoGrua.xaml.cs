/*
 * Code-behind for a Silverlight user control whose only runtime behavior is starting the StPolea
 * storyboard from its own resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcBrazoGrua : UserControl
    {
        public UcBrazoGrua()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, which is what assigns the LayoutRoot field.
            this.LayoutRoot.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["StPolea"]).Begin();
        }
    }
}
