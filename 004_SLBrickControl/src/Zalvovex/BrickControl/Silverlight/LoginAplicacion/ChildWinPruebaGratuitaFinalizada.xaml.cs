/*
 * Shows the window offered when a free trial has ended and records which of three choices the user
 * made. Each button stores its ResultType in Result and then closes the window, so the caller
 * reads Result once the window has closed.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.LoginAplicacion;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    public partial class ChildWinPruebaGratuitaFinalizada : ChildWindow
    {
        private PruebaGratuitaFinalizadaViewModel vm = null;

        /// <summary>
        /// Until a button handler runs, Result keeps the enum default, Subscribe, so a close that
        /// does not come from one of the three buttons reports that value.
        /// </summary>
        public ResultType Result
        {
            get;
            set;
        }

        public enum ResultType
        {
            Subscribe,
            NewTrial,
            Cancel
        }

        public ChildWinPruebaGratuitaFinalizada()
        {
            InitializeComponent();
            vm = (PruebaGratuitaFinalizadaViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            // The style is applied only when the application resource exists; a missing key leaves
            // the default ChildWindow look.
            if (Application.Current.Resources["Estilo_ChildWindowConFooter"] != null)
                this.Style = Application.Current.Resources["Estilo_ChildWindowConFooter"] as Style;
        }

        private void buttonSubscribe_Click(object sender, RoutedEventArgs e)
        {
            // Result is set before Close so it is already in place when the caller handles the
            // closing.
            this.Result = ResultType.Subscribe;
            this.Close();
        }

        private void buttonNewTrial_Click(object sender, RoutedEventArgs e)
        {
            this.Result = ResultType.NewTrial;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = ResultType.Cancel;
            this.Close();
        }

    }
}
