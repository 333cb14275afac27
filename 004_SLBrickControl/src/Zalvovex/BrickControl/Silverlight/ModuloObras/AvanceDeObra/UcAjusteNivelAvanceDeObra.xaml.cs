/*
 * Hosts the percentage editor of the adjustment dialog and hands the work to an
 * AjusteNivelAvanceDeObraViewModel taken from the control's resources. The owner must call load
 * with the node, the result and the adjustment type before the button runs ajustar. When the view
 * model reports the end, the parent ChildWindow closes with DialogResult true and EndAjusteTotal
 * is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public partial class UcAjusteNivelAvanceDeObra : UserControl
    {
        private AjusteNivelAvanceDeObraViewModel vm;

        public event EventHandler EndAjusteTotal;

        public UcAjusteNivelAvanceDeObra()
        {
            InitializeComponent();
            this.vm = (AjusteNivelAvanceDeObraViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            this.vm.EndAjustar += new EventHandler(vm_EndAjustar);

            numericEditorPorcentaje.Focus();

            estilizar();
        }

        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(this.Content);
        }

        #region eventos del control

        private void numericEditorPorcentaje_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as Infragistics.Controls.Editors.XamNumericInput).SelectAll();
        }

        /// <summary>
        /// On the decimal key or either of the two checked virtual key codes, the caret moves by a
        /// number parsed from the mask: the text after ':' in the part before the first '.'. For
        /// example, 5 puts the caret at 6 and -3 puts it at 5; an unparsable value leaves 0 and
        /// puts the caret at 1.
        /// </summary>
        private void numericEditorPorcentaje_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                if (e.Key == Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                {
                    int posicion;
                    int.TryParse((sender as Infragistics.Controls.Editors.XamNumericInput).Mask.Split('.')[0].Split(':')[1], out posicion);

                    (sender as Infragistics.Controls.Editors.XamNumericInput).SelectionStart = (posicion < 0 ? Math.Abs(posicion) + 2 : posicion + 1);
                }
            }
        }

        #endregion 

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            vm.ajustar();
        }

        internal void load(NodoMedicionProduccion NodoPadre, ResultadoAbrirAvanceDeObra resultado, TipoAjuste ajuste)
        {
            vm.NodoPadre = NodoPadre;
            vm.Resultado =  resultado; 
            vm.Ajuste = ajuste;
        }

        /// <summary>
        /// Relies on the control sitting directly inside a ChildWindow. Setting DialogResult closes
        /// that window before EndAjusteTotal is raised with a null sender and null args.
        /// </summary>
        void vm_EndAjustar(object sender, EventArgs e)
        {
            (this.Parent as ChildWindow).DialogResult = true;

            if (this.EndAjusteTotal != null)
                this.EndAjusteTotal(null, null);
        }

    }
}
