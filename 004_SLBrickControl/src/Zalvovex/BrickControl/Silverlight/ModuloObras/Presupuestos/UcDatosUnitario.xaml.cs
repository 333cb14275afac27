/*
 * Edits the quantity, yield, base price and cost of a unit budget node through a view model taken
 * from the XAML resources, and exposes the edited values as read-only properties. setNodoUnitario
 * loads a node and builds input masks from the digit counts. The confirm button writes the values
 * back to the node and then raises Confirmed. The numeric editor handlers select all text on
 * focus, move the caret when a decimal key is pressed, and turn empty or zero values into 1 when
 * focus is lost.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcDatosUnitario : UserControl
    {
        private DatosUnitarioViewModel vm;

        public event EventHandler Confirmed;
        public decimal Cantidad { get { return vm.Cantidad; } }
        public decimal Rendimiento { get { return vm.Rendimiento; } }
        public decimal PrecioBase { get { return vm.PrecioBase; } }
        public decimal PrecioCoste { get { return vm.PrecioCoste; } }

        public UcDatosUnitario()
        {
            InitializeComponent();
            vm = (DatosUnitarioViewModel)Resources["ViewModel"];
            Estilizar.recorrerControles(this.Content);
        }


        /// <summary>
        /// Método para inicializar las propiedades del nodo unitario.
        /// </summary>
        /// <param name="nodo">Nodo del que obtenemos las propiedades para inicializar la vista.</param>
        public void setNodoUnitario(Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto nodo)
        {
            vm.setNodoUnitario(nodo, 6, 6);
            vm.MaskCantidad = "{double:-8.6}";
            vm.MaskPrecioCoste = "{double:-8.6}";

        }

        /// <summary>
        /// The integer width in each mask is 15 minus the decimal digits, so digitosRendimiento 4
        /// gives "{double:-11.4}"; the quantity mask is also built from digitosRendimiento.
        /// </summary>
        public void setNodoUnitario(Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto nodo, int digitosRendimiento, int digitosPrecioCoste)
        { 
            vm.setNodoUnitario(nodo, digitosRendimiento, digitosPrecioCoste);
            vm.MaskCantidad = "{double:-" + (15 - digitosRendimiento) + "." + digitosRendimiento + "}";
            vm.MaskPrecioCoste = "{double:-" + (15 - digitosPrecioCoste) + "." + digitosPrecioCoste + "}";
        }

        /// <summary>
        /// Método que se llama al pulsar el botón de confirmar los datos.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The node is updated before Confirmed is raised, so handlers run after the update;
            // the EventArgs argument is passed as null.
            vm.updateNodoUnitario();
            if (Confirmed != null)
                Confirmed(this, null);
        }

        private void NumericEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all the text on focus lets typing replace the whole value.
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                (sender as Infragistics.Controls.Editors.XamNumericInput).SelectAll();
            }
        }
        private void NumericEditor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is Infragistics.Controls.Editors.XamNumericInput)
                {
                    if (e.Key == Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)//188 coma y 190 punto en < 4.0
                    {
                        int pos;
                        // The caret position comes from the integer width in the mask:
                        // "{double:-8.6}" yields "-8", so the caret goes to 8 + 2 = 10. A positive
                        // width n gives n + 1, and an unparsable width gives 0 + 1. Any exception,
                        // such as one from a mask without a colon, is swallowed by the empty
                        // catch.
                        int.TryParse((sender as Infragistics.Controls.Editors.XamNumericInput).Mask.Split('.')[0].Split(':')[1], out pos);
                        (sender as Infragistics.Controls.Editors.XamNumericInput).SelectionStart = pos < 0 ? Math.Abs(pos) + 2 : pos + 1;
                    }
                }
            }
            catch
            {
            }
        }

        private void NumericEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            Infragistics.Controls.Editors.XamNumericInput editor = sender as Infragistics.Controls.Editors.XamNumericInput;

            if (editor != null)
            {

                // A null value, a zero, or text that does not parse as a decimal (which leaves
                // valor at 0) is replaced by 1, so the editor never keeps an empty or zero value
                // after losing focus.
                if (editor.Value != null)
                {
                    decimal valor = 0;
                    decimal.TryParse(editor.Value.ToString(), out valor);
                    if (valor == 0)
                    {
                        editor.Value = 1d;
                    }
                }
                else
                {
                    editor.Value = 1d;
                }
            }



        }

    }
}
