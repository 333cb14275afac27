using System.Windows;
using System.Windows.Controls;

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
            LayoutRoot.Loaded += LayoutRoot_Loaded;

        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            this.ST_Bienvenida.Begin();
        }

    }
}
