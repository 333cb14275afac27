/*
 * Drives the total-adjustment dialog of a budget, which offers four modes chosen by radio buttons:
 * percentage, sale amount, profit amount or percentage concepts. The caller sets the root node
 * through load. The accept button then does one of three things: it runs the view model's
 * adjustment, asks to undo existing percentage concepts first, or closes this dialog and opens a
 * percentage-concepts window built from that root node. Completion reaches the caller through
 * EndAjusteTotal, raised after the EndAjustar message is closed or after the concepts window
 * closes with success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcAjusteTotalPresupuesto
    {
        public event EventHandler EndAjusteTotal;
        private AjusteTotalPresupuestoViewModel vm;

        /// <summary>
        /// When aplicaConceptosPorcentuales is true, the concepts mode is preselected and the view
        /// model is told that concepts are already in use. This later makes accepting any other
        /// mode ask for confirmation.
        /// </summary>
        public UcAjusteTotalPresupuesto(Boolean aplicaConceptosPorcentuales = false)
        {
            InitializeComponent();
            this.vm = (AjusteTotalPresupuestoViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);
            vm.EndAjustar += vm_EndAjustar;

            // Conceptos porcentuales
            if (aplicaConceptosPorcentuales)
            {
                radioButtonConceptosPorcentuales.IsChecked = true;
                textBlockPorcentuales.FontWeight = FontWeights.Bold;
                // Assigned directly because the Checked handlers are attached only further down,
                // so setting IsChecked above does not run
                // RadioButtonConceptosPorcentuales_Checked.
                vm.Ajuste = AjusteTotalPresupuestoViewModel.TipoAjuste.ConceptosPorcentuales;

                vm.AplicaConceptosPorcentuales = true;
            }

            // Eventos
            radioButtonPorcentaje.Checked += RadioButtonPorcentaje_Checked;
            radioButtonVenta.Checked += RadioButtonVenta_Checked;
            radioButtonBeneficio.Checked += RadioButtonBeneficio_Checked;
            radioButtonConceptosPorcentuales.Checked += RadioButtonConceptosPorcentuales_Checked;

            Estilizar.recorrerControles(this.Content);
        }

        //Accion del boton aceptar
        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Ajuste != AjusteTotalPresupuestoViewModel.TipoAjuste.ConceptosPorcentuales)
                {
                    // Concepts already exist but another mode is chosen. On OK only
                    // undoAplicaConceptosPorcentuales is called, and ajustar is not run from here;
                    // Cancel leaves everything unchanged.
                    if (vm.AplicaConceptosPorcentuales)
                    {
                        ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Actualmente los precios de venta se calculan utilizando Conceptos porcentuales, si cambia el criterio de cálculo se borrarán los Conceptos porcentuales creados. ¿Confirma el cambio?"), InformMessageType.Question, InformMessageButton.OkCancel);
                        chWinZalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += (result) =>
                        {
                            if (result == System.Windows.MessageBoxResult.OK)
                            {
                                vm.undoAplicaConceptosPorcentuales();
                            }
                        };
                        chWinZalvovexMessageBox.Show();
                    }
                    else
                    {
                        vm.ajustar();
                    }
                }
                else
                {
                    ((ChildWindow)this.Parent).DialogResult = true;

                    // This dialog's result is set before the concepts window opens. That window
                    // reads the work, the budget and the cost and sale digit counts from NodoRaiz,
                    // so load must have been called beforehand.
                    UcConceptosPorcentuales objUC = new UcConceptosPorcentuales(vm.NodoRaiz.Obra, vm.NodoRaiz.Presupuesto, vm.NodoRaiz.DigitosPCosto, vm.NodoRaiz.DigitosPVenta);
                    ZalvovexChildWindow zalvovexChildWindow = new ZalvovexChildWindow(Translator.Translate("Aplicar conceptos porcentuales (%) sobre el precio de coste"), objUC);
                    zalvovexChildWindow.Closed += (s2, e2) =>
                    {
                        // EndAjusteTotal is raised only when the concepts control reports success;
                        // any other close ends without notifying listeners.
                        if (objUC.IsSuccess)
                        {
                            //Informo que el ajuste ha finalizado
                            if (EndAjusteTotal != null) { EndAjusteTotal(null, null); }
                        }
                    };
                    zalvovexChildWindow.Show();
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions thrown later inside the message-box or window-closed callbacks happen
                // outside this try block and are not caught here.
                vm.InformException = ex;
            }
        }

        private void xamWebNumericEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as Infragistics.Controls.Editors.XamNumericInput).SelectAll();
        }

        private void xamWebNumericEditor_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                if (e.Key == System.Windows.Input.Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                {
                    Int32 pos;
                    // Same caret rule as the level dialog: the number after the first colon in the
                    // mask's pre-dot text sets the position. For example, 2 gives index 3, -2
                    // gives index 4, and unparsable text gives index 1.
                    int.TryParse((sender as Infragistics.Controls.Editors.XamNumericInput).Mask.Split(new[] { ('.') })[0].Split(':')[1], out pos);
                    (sender as Infragistics.Controls.Editors.XamNumericInput).SelectionStart = pos < 0 ? Math.Abs(pos) + 2 : pos + 1;
                }
            }
        }

        internal void load(NodoPresupuesto nodoRaiz)
        {
            vm.NodoRaiz = nodoRaiz;
        }

        /// <summary>
        /// Each mode handler records the chosen adjustment and selects all text in its matching
        /// numeric editor so that typing replaces the value. The concepts mode has no editor to
        /// select.
        /// </summary>
        private void RadioButtonPorcentaje_Checked(object sender, RoutedEventArgs e)
        {
            vm.Ajuste = AjusteTotalPresupuestoViewModel.TipoAjuste.Porcentaje;
            xamWebNumericEditorPorcentaje.SelectAll();
        }

        private void RadioButtonVenta_Checked(object sender, RoutedEventArgs e)
        {
            vm.Ajuste = AjusteTotalPresupuestoViewModel.TipoAjuste.MontoVenta;
            xamWebNumericEditorVenta.SelectAll();    
        }

        private void RadioButtonBeneficio_Checked(object sender, RoutedEventArgs e)
        {
            vm.Ajuste = AjusteTotalPresupuestoViewModel.TipoAjuste.MontoBeneficio;
            xamWebNumericEditorBeneficio.SelectAll();
        }

        private void RadioButtonConceptosPorcentuales_Checked(object sender, RoutedEventArgs e)
        {
            vm.Ajuste = AjusteTotalPresupuestoViewModel.TipoAjuste.ConceptosPorcentuales;
        }

        private void vm_EndAjustar(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Ajuste finalizado"), InformMessageType.Information, InformMessageButton.Ok);
            chWinZalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
            chWinZalvovexMessageBox.Show();
        }

        /// <summary>
        /// Closes the hosting ChildWindow with a true result regardless of the button pressed, then
        /// notifies listeners with null sender and arguments.
        /// </summary>
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            ((ChildWindow)this.Parent).DialogResult = true;
            if (EndAjusteTotal != null) { EndAjusteTotal(null, null); }
        }
    }
}
