/*
 * Code-behind for a Silverlight user control that only loads its XAML; its Loaded handler has an
 * empty body.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcEngranajes : UserControl
    {


        public UcEngranajes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The constructor does not subscribe this handler, so only XAML wiring can make it run.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
