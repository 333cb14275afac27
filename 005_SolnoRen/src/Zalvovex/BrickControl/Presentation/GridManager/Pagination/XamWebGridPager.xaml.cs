/*
 * Code-behind for the pager control: its LayoutRoot panel receives the page buttons the grid
 * manager builds, ClearPages empties it, and the two handlers set a hand cursor on enter and an
 * arrow on leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Presentation.GridManager.Pagination {
    public partial class XamWebGridPager : UserControl {
        public XamWebGridPager() {
            InitializeComponent();
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e) {
            ((Button)sender).Cursor = Cursors.Hand;
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e) {
            ((Button)sender).Cursor = Cursors.Arrow;
        }

        public void ClearPages() {
            LayoutRoot.Children.Clear();
        }
    }
}
