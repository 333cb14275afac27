/*
 * Code-behind for a dialog whose work lives in a view model taken from the XAML resource keyed
 * ViewModel: load hands it the parent node, the opening result and the adjustment type, the button
 * runs its ajustar, and its EndAjustar event closes the hosting ChildWindow with a true result and
 * raises EndAjusteTotal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcAjusteNivelCertificacion : UserControl
    {
        private AjusteNivelCertificacionViewModel vm;

        public event EventHandler EndAjusteTotal;

        public UcAjusteNivelCertificacion()
        {
            this.InitializeComponent();
            // The XAML must declare this resource with this type, or the cast fails before init
            // runs.
            this.vm = (AjusteNivelCertificacionViewModel)this.Resources["ViewModel"];
            this.vm.init(Dispatcher);
            this.vm.EndAjustar += new EventHandler(vm_EndAjustar);
            this.numericEditorPorcentaje.Focus();
            this.estilizar();
        }

        public void estilizar()
        {
            Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// Selecting the whole value on focus lets typing replace it instead of inserting into it.
        /// </summary>
        private void numericEditorPorcentaje_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as Infragistics.Controls.Editors.XamNumericInput).SelectAll();
        }

        private void numericEditorPorcentaje_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                if (e.Key == Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                {
                    int cursor;
                    // Takes the mask text before the first '.', then the part after its ':', and
                    // parses it; if parsing fails, cursor stays 0 and the caret goes to 1.
                    // Example: a mask '{number:-5.2}' gives -5, so the caret goes to 7.
                    int.TryParse((sender as Infragistics.Controls.Editors.XamNumericInput).Mask.Split('.')[0].Split(':')[1], out cursor);
                    (sender as Infragistics.Controls.Editors.XamNumericInput).SelectionStart = cursor < 0 ? Math.Abs(cursor) + 2 : cursor + 1;
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            vm.ajustar();
        }

        internal void load(NodoMedicionCertificacion NodoPadre, ResultadoAbrirCertificacion resultado, TipoAjuste ajuste)
        {
            vm.NodoPadre = NodoPadre;
            vm.Resultado = resultado;
            vm.Ajuste = ajuste;
        }

        void vm_EndAjustar(object sender, EventArgs e)
        {
            ((System.Windows.Controls.ChildWindow)this.Parent).DialogResult = true;
            if (EndAjusteTotal != null)
            {
                EndAjusteTotal(null, null);
            }
        }

    }
}
