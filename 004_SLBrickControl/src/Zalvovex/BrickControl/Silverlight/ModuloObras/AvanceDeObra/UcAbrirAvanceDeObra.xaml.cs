/*
 * Code-behind for a dialog that picks a work site, budget type and date before a work-progress
 * record is opened. The constructor takes the view model from the control's resources and wires it
 * to this control's handlers. Accepting or changing the date asks the view model to validate the
 * date. When it reports validation complete or acceptance while Ok is true, the control hands its
 * own Aceptar event to vm.aceptar and closes the hosting ChildWindow. A second button searches
 * existing measurements for the chosen site, and a timer moves focus to the site picker after
 * load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Telerik.Windows.Controls;
using Microsoft.Windows;
using System.Windows.Browser;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public partial class UcAbrirAvanceDeObra : UserControl
    {
        #region Eventos

        public event EventHandler Aceptar;

        #endregion

        AbrirAvanceDeObraViewModel vm;

        #region timer

        private DispatcherTimer controlFocusDispatcherTimer;
        private int controlFocusContador;

        #endregion

        public UcAbrirAvanceDeObra()
        {
            InitializeComponent();
            vm = (AbrirAvanceDeObraViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.Aceptar += new EventHandler(vm_Aceptar);
            ucCodeDescriptionObra.OnSelect += new EventHandler(ucCodeDescriptionObra_OnSelect);
            controlFocusDispatcherTimer = new DispatcherTimer();
            controlFocusDispatcherTimer.Tick += new EventHandler(timerFocus_Tick);
            // TimeSpan counts 100-nanosecond ticks, so 10,000,000 ticks make a one-second
            // interval.
            controlFocusDispatcherTimer.Interval = new TimeSpan(10000000);
            vm.OnValidationComplete += new EventHandler(vm_OnValidationComplete);
            vm.EjecutarProcesarDatos += new EventHandler(vm_EjecutarProcesarDatos);
            estilizar();
            setFocusObra();
        }

        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// Copies the selected site's ObrCodM into vm.ObraM. If the selected object is not an
        /// ObraBCtl, the cast yields null and the resulting exception is passed to
        /// vm.InformException.
        /// </summary>
        private void ucCodeDescriptionObra_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    var uc = (sender as CodeDescription);
                    if (uc != null)
                    {
                        var ObraBCtl = uc.SelectedObject as Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl;

                        vm.ObraM = ObraBCtl.ObrCodM;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region RadButtons
        /// <summary>
        /// A missing date only sets the view model's error fields; vm.Ok decides whether validation
        /// runs. EstadoProcesarDatos is set true here, whereas a date change sets it false before
        /// validating.
        /// </summary>
        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            if(!editor_fecha.SelectedDate.HasValue)
            {
                vm.ErrorMedicionType = "Error";
                vm.ErrorMedicionProduccion = Utility.Translator.Translate("El campo fecha es obligatorio");
            }
            if (vm.Ok)
            {
                vm.EstadoProcesarDatos = true;
                vm.validarFecha();
            }
        }

        private void editor_fecha_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.EstadoProcesarDatos = false;
            vm.validarFecha();
        }

        /// <summary>
        /// Opens the measurement search only when a site is selected, passing the site code,
        /// ObrCodM and description plus the budget type code and description. The Fecha of the
        /// chosen MedicionProduccion is then stored in vm.MedicionProduccion.
        /// </summary>
        private void button_fecha_Click(object sender, RoutedEventArgs e)
        {
            var objObra = (Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl)this.ucCodeDescriptionObra.SelectedObject;
            if (objObra != null)
            {
                ChWinBusquedaAvanceDeObra busqueda = new ChWinBusquedaAvanceDeObra(ucCodeDescriptionObra.SelectedCode, ((Zalvovex.Renrerix.Core.PresupuestosObra.Obras.Obra)objObra).ObrCodM, ucCodeDescriptionObra.SelectedDescription, ucCodeDescriptionTipoPresupuesto.SelectedCode, ucCodeDescriptionTipoPresupuesto.SelectedDescription);
                busqueda.regionalizar();
                busqueda.OnSelected += new System.EventHandler(busqueda_OnSelected);
                busqueda.Show();
            }
        }

        private void busqueda_OnSelected(object sender, EventArgs e)
        {
             MedicionProduccion obj = (MedicionProduccion)sender;
             vm.MedicionProduccion = obj.Fecha;
        }
        #endregion

        private void vm_Aceptar(object sender, EventArgs e)
        {
            // The cast requires the control's direct parent to be a ChildWindow; setting
            // DialogResult to true closes it after vm.aceptar has run.
            if (vm.Ok)
            {
                vm.aceptar(Aceptar);
                ((ChildWindow)this.Parent).DialogResult = true;
            }
        }

        # region ValidationManager

        private void vm_OnValidationComplete(object sender, EventArgs e)
        {

            if (vm.Ok)
            {
                vm.aceptar(Aceptar);
                ((ChildWindow)this.Parent).DialogResult = true;
            }
        }

        private void vm_EjecutarProcesarDatos(object sender, EventArgs e)
        {
            // Clears the flag set by the accept button before procesarDatos runs.
            vm.EstadoProcesarDatos = false;
            vm.procesarDatos();
        }

        #endregion

        #region funciones timer

        public void setFocusObra()
        {
            controlFocusContador = 1;
            controlFocusDispatcherTimer.Start();
        }

        /// <summary>
        /// The counter starts at 1, so the first four ticks each increment it and focus the site
        /// picker. The fifth tick finds 5, stops the timer and returns, which sets focus four times
        /// about a second apart.
        /// </summary>
        private void timerFocus_Tick(Object sender, EventArgs e)
        {
            if (controlFocusContador == 5)
                controlFocusDispatcherTimer.Stop();

            if (controlFocusContador != 5)
                controlFocusContador++;
            else
                return;
            ucCodeDescriptionObra.Focus();
        }

        #endregion

    }
}
