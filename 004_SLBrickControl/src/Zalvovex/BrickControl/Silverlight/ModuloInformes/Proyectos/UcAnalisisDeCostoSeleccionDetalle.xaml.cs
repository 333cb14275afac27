/*
 * Small dialog where the user picks a cost-analysis detail level by combining a period or
 * since-origin option with a real-cost or deviation button. On first load it checks the period
 * radio button and initializes the view model. A button click maps the checked option and the
 * button's name to a NivelDetalle, raises Seleccionar with that level as the sender, and closes
 * the parent ChildWindow with a true result.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Controls = System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public partial class UcAnalisisDeCostoSeleccionDetalle : Controls.UserControl
    {
        AnalisisDeCostoSeleccionDetalleViewModel vm;

        public UcAnalisisDeCostoSeleccionDetalle()
        {
            this.InitializeComponent();

            // Obtenemos una referencia al ViewModel gracias a la instancia que
            // se creo en los recursos de la W. P. con x:Key="ViewModel"
            vm = (AnalisisDeCostoSeleccionDetalleViewModel)this.Resources["ViewModel"];

            Estilos.Estilizar.recorrerControles(this.Content);

        }

        bool loaded = false;
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Later Loaded events return here, so they do not reset the choice or initialize the
            // view model again.
            if (loaded)
                return;

            loaded = true;

            // Period is the default choice.
            radioButtonPeriodo.IsChecked = true;
            vm.init(this.Dispatcher);


        }

        private void button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string buttonName = (sender as Presentation.Controls.ZalvovexButton).Name;
            // The case is chosen by the button's Name; a name matching neither case leaves the
            // level unchanged but still raises Seleccionar and closes.
            switch (buttonName)
            {
                case "buttonDetalleCostoReal":

                    if (vm.PeriodoChecked)
                    {
                        vm.NivelDetalleActivo = NivelDetalle.DetalleCostoRealPeriodo;

                    }

                    // Origen is tested after Periodo, so the origin level wins if both flags are
                    // set; if neither is set, the level keeps its previous value.
                    if (vm.OrigenChecked)
                    {
                        vm.NivelDetalleActivo = NivelDetalle.DetalleCostoRealOrigen;

                    }

                    break;
                case "buttonDetalleDesviacion":

                    if (vm.PeriodoChecked)
                    {
                        vm.NivelDetalleActivo = NivelDetalle.DetalleDesviacionPeriodo;
                    }

                    if (vm.OrigenChecked)
                    {
                        vm.NivelDetalleActivo = NivelDetalle.DetalleDesviacionOrigen;
                    }
                    break;
                default:
                    break;
            }


            // The chosen level is passed as the sender argument, not as event data.
            if (Seleccionar != null)
                Seleccionar(vm.NivelDetalleActivo, new EventArgs());

            (this.Parent as Controls.ChildWindow).DialogResult = true;

        }

        public event EventHandler Seleccionar;
    }


}
