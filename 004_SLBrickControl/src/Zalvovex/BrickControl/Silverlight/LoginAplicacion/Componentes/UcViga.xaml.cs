/*
 * Code-behind for a user control that only loads its XAML markup in its constructor.
 */
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcViga : UserControl
    {
        public UcViga()
        {
            InitializeComponent();

   
        }



    }
}
