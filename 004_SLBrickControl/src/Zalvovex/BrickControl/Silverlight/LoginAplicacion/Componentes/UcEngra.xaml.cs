/*
 * User control code-behind that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcEngra : UserControl
    {
        public UcEngra()
        {
            InitializeComponent();
        }
    }
}
