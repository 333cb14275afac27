/*
 * Code-behind for a dialog where the user picks an obra in ucCodeDescriptionObra and confirms it.
 * The constructor takes the AbrirCalculoDeRecursosViewModel from the "ViewModel" resource and
 * initialises it with this control's Dispatcher. On first load the control styles itself, hooks
 * the selection event and refocuses the autocomplete box over several timer ticks. Choosing an
 * ObraBCtl copies its codes and currency into the view model and starts the cost budget lookup.
 * The accept button checks vm.Ok, hands the Aceptar event to the view model and closes the parent
 * ChildWindow with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Interactivity;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    public partial class UcAbriCalculoDeRecursos : UserControl
    {
        /// <summary>
        /// Taken from the resource dictionary entry "ViewModel" rather than created here.
        /// </summary>
        private AbrirCalculoDeRecursosViewModel vm;
        /// <summary>
        /// Loaded can be raised more than once in Silverlight, so this flag keeps the handlers and
        /// the timer from being set up twice.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// Evento aceptar
        /// </summary>
        public event EventHandler Aceptar;

        // Código para ejecutar un timer
        System.Windows.Threading.DispatcherTimer Timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Counts focus attempts made by the timer, from 1 up to 5.
        /// </summary>
        int loadfocus;

        public UcAbriCalculoDeRecursos()
        {
            this.InitializeComponent();

            // Obtiene el view model
            this.vm = (AbrirCalculoDeRecursosViewModel)this.Resources["ViewModel"];
            this.vm.init(Dispatcher);
        }

        /// <summary>
        /// Estilizar forma
        /// </summary>
        private void estilizar()
        {
            Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// User control loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.loaded) return;

            this.loaded = true;

            estilizar();

            this.ucCodeDescriptionObra.OnSelect += new EventHandler(ucCodeDescriptionObra_OnSelect);
            // Focus is requested now and again on each timer tick below.
            this.ucCodeDescriptionObra.AutoCompleteBoxControl.Focus();

            // Iniciar el timer
            Timer.Tick += new EventHandler(Timer_Tick);
            // TimeSpan ticks are 100 ns each, so 1 * 10000000 ticks makes a one-second interval.
            Timer.Interval = new TimeSpan(1 * 10000000);
            // With the count starting at 1, the ticks at 1 to 4 focus and increment. The tick at 5
            // focuses and stops the timer, giving five refocuses about a second apart.
            loadfocus = 1;
            Timer.Start();
        }

        /// <summary>
        /// Timer tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.ucCodeDescriptionObra.AutoCompleteBoxControl.Focus();

            if (loadfocus == 5)
            {
                Timer.Stop();
            }

            if (loadfocus != 5)
            {
                loadfocus++;
            }

        }

        /// <summary>
        /// Obtiene el presupuesto de costo de la obra desde el servidor
        /// </summary>
        /// <param name="sender">Sender del evento</param>
        /// <param name="e">Parámetros de evento</param>
        private void ucCodeDescriptionObra_OnSelect(object sender, EventArgs e)
        {
            // A selected object that is not an ObraBCtl comes out as null and is ignored.
            ObraBCtl objObra = (sender as CodeDescription).SelectedObject as ObraBCtl;
            if (objObra != null)
            {
                this.vm.ObraM = objObra.ObrCodM;
                this.vm.MonedaCosto = objObra.CodigoMonedaEmpresa;
                this.vm.MonedaCostoDescripcion = objObra.DescripcionMonedaEmpresa;
                // The view model properties are assigned first, and then the budget lookup starts
                // with the obra's Codigo.
                this.vm.CodigoPresupuestoCosto(objObra.Codigo);
            }
        }

        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            // vm.Ok decides whether the input is complete. When it is false, an information box is
            // shown and the dialog stays open.
            if (!this.vm.Ok)
            {
                ChWinZalvovexMessageBox win = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Atención"),
                                                                Utility.Translator.Translate("Los datos ingresados son incorrectos o insuficientes"),
                                                                Zalvovex.BrickControl.Util.Constantes.InformMessageType.Information,
                                                                Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                win.Show();
                return;
            }

            // The control's own Aceptar event is handed to vm.aceptar, and the parent ChildWindow
            // is closed straight after.
            this.vm.aceptar(this.Aceptar);                          
            ((ChildWindow)this.Parent).DialogResult = true;
        }
    }

}
