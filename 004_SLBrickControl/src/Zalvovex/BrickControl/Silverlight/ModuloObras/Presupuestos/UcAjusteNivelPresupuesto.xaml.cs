/*
 * Hosts the level-adjustment dialog of a budget. The caller passes a parent node and a sub-level
 * flag through load. The accept button asks the view model to run the adjustment. The view model's
 * EndAjustar event then shows a completion message, and closing that message sets the hosting
 * ChildWindow's result and raises EndAjusteTotal. The view model is the instance declared in the
 * XAML resources under ViewModel, so markup and code share one object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcAjusteNivelPresupuesto
    {
        public event EventHandler EndAjusteTotal;
        private AjusteNivelPresupuestoViewModel vm;

        public UcAjusteNivelPresupuesto()
        {
            InitializeComponent();
            // The view model is taken from the resources after InitializeComponent, which has to
            // run first so the resource dictionary exists; it gets the Dispatcher before any work
            // is requested.
            this.vm = (AjusteNivelPresupuestoViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);
            vm.EndAjustar += vm_EndAjustar;
            Estilizar.recorrerControles(this.Content);
        }

        private void XamWebNumericEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as Infragistics.Controls.Editors.XamNumericInput).SelectAll();
        }

        private void XamWebNumericEditor_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                if (e.Key == System.Windows.Input.Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                {
                    Int32 pos;
                    // Reads the number that follows the first colon in the mask text before its
                    // first dot, and moves the caret just past it. For example, 4 puts the caret
                    // at 5, -4 puts it at 6 (absolute value plus 2), and unparsable text leaves
                    // pos at 0 so the caret goes to 1. The text before the dot must contain a
                    // colon.
                    int.TryParse((sender as Infragistics.Controls.Editors.XamNumericInput).Mask.Split(new[] { ('.') })[0].Split(':')[1], out pos);
                    (sender as Infragistics.Controls.Editors.XamNumericInput).SelectionStart = pos < 0 ? Math.Abs(pos) + 2 : pos + 1;
                }
            }
        }

        //Accion del boton aceptar
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            vm.ajustar();
        }

        /// <summary>
        /// Only stores the node and flag on the view model; no adjustment starts until the accept
        /// button is pressed.
        /// </summary>
        internal void load(NodoPresupuesto NodoPadre, Boolean procesarSubNiveles)
        {
            vm.NodoPadre = NodoPadre;
            vm.ProcesarSubNiveles = procesarSubNiveles;
        }

        private void vm_EndAjustar(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Ajuste finalizado"), InformMessageType.Information, InformMessageButton.Ok);
            chWinZalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
            chWinZalvovexMessageBox.Show();
        }

        /// <summary>
        /// Runs the same way whichever button closed the message. The cast requires this control to
        /// be the direct content of a ChildWindow, and the event is raised with null sender and
        /// arguments.
        /// </summary>
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            ((ChildWindow)this.Parent).DialogResult = true;
            if (EndAjusteTotal != null) { EndAjusteTotal(null, null); }
        }
    }
}
