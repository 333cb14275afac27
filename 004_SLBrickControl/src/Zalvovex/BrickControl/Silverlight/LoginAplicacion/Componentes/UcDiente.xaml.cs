/*
 * Code-behind for a user control that only loads its XAML markup; it has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcDiente : UserControl
    {
        public UcDiente()
        {
            InitializeComponent();

        }

   
    }
}
