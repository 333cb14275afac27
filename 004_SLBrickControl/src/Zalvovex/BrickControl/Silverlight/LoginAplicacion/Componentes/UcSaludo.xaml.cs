/*
 * Greeting control that plays its ST_Bienvenida storyboard from its resources once its layout root
 * has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcSaludo : UserControl
    { 
        /// <summary>
        /// Constructor
        /// </summary>
        public UcSaludo()
        {
            InitializeComponent();
            // Hooked on the root's Loaded event so the animation starts only once its elements
            // exist.
            LayoutRoot.Loaded += LayoutRoot_Loaded;

        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["ST_Bienvenida"]).Begin();
        }

    }
}
