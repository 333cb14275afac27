/*
 * Silverlight dialog content that opens a certification measurement for the obra and budget type
 * chosen in two selectors, in either invoicing or non-invoicing mode. The constructor takes the
 * view model from the XAML resources, subscribes to its events and to the obra selector, and
 * starts a timer that keeps putting focus on the obra selector. The accept button checks the date
 * and number fields and asks the view model to validate. The validation events then either update
 * an existing measurement, open a search window, ask a question, or accept at once. Most finishing
 * paths call vm.aceptar(Aceptar) and set DialogResult on the parent ChildWindow, so the control
 * must be hosted directly as a ChildWindow's content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcAbrirCertificacion : UserControl
    {
        /// <summary>
        /// View model shared with the XAML bindings; every handler below reads and writes its
        /// properties instead of the controls where it can.
        /// </summary>
        private AbrirCertificacionViewModel vm;
        private System.Windows.Threading.DispatcherTimer controlFocusDispatcherTimer;
        /// <summary>
        /// Tick counter for the focus timer, set to 1 by setFocusObra and stopped once it reaches
        /// 5.
        /// </summary>
        private int controlFocusContador;
        /// <summary>
        /// Compared as text with vm.MedicionCertificacion to decide PrimeraMedicion; "1" matches
        /// but "01" does not.
        /// </summary>
        private const string PRIMERA_MEDICION = "1";

        /// <summary>
        /// Not raised here; it is handed to vm.aceptar, which receives the subscribers of this
        /// control.
        /// </summary>
        public event EventHandler Aceptar;

        public UcAbrirCertificacion(Boolean isFactura)
        {
            InitializeComponent();

            // The cast throws unless the resource keyed "ViewModel" is an
            // AbrirCertificacionViewModel; init receives this Dispatcher before any event is
            // subscribed.
            vm = (AbrirCertificacionViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

            vm.Aceptar += new EventHandler(vm_Aceptar);

            this.ucCodeDescriptionObra.OnSelect += new EventHandler(ucCodeDescriptionObra_OnSelect);
            this.ucCodeDescriptionObra.LostFocus += new RoutedEventHandler(ucCodeDescriptionObra_LostFocus);
            
            this.controlFocusDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            this.controlFocusDispatcherTimer.Tick += new EventHandler(timerFocus_Tick);
            // TimeSpan ticks are 100 ns, so 10,000,000 ticks give a one-second interval.
            this.controlFocusDispatcherTimer.Interval = new TimeSpan(10000000);

            vm.OnValidationComplete += new EventHandler(vm_OnValidationComplete);
            vm.OnValidationCompleteAvanceDeProyecto += new EventHandler(vm_OnValidationCompleteAvanceDeProyecto);
            vm.OnPresupuestoCertificacionObtenido += new EventHandler(vm_OnPresupuestoCertificacionObtenido);

            vm.MedicionCertificacionFecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Local);
            vm.IsFacturacion = isFactura;
            // The date can only be edited outside invoicing mode.
            vm.IsDateEnabled = !(vm.IsFacturacion);

            this.estilizar();
            // Focus is retried by the timer, not set once, so it lands on the obra selector after
            // the control has loaded.
            this.setFocusObra();
        }

        public void estilizar()
        {
            Estilizar.recorrerControles(this.Content);
        }
        
        #region Eventos de result del ViewModel
        private void vm_Aceptar(object sender, EventArgs e)
        {
            // The cast throws if Parent is not a ChildWindow; setting DialogResult closes that
            // window.
            vm.aceptar(Aceptar);
            ((ChildWindow)this.Parent).DialogResult = true;
        }

        /// <summary>
        /// Evento que responde cuando se realizado la validación de la medición existente
        /// </summary>
        /// <param name="sender">Objeto que envía el evento</param>
        /// <param name="e">Evento Argumentos.</param>
        private void vm_OnValidationComplete(object sender, EventArgs e)
        {
            // When Ok is false nothing happens here and the dialog stays open, so errors are left
            // to the view model's bound properties.
            if (vm.Ok)
            {
                // This branch does not close the dialog; only the view model acts on it.
                if (vm.ExisteMedicion)
                {
                    //SI LA MEDICION YA ESTA CERTIFICADA, SE ACTUALIZAN LAS FECHAS DE MEDICON, PRODUCCIÓN Y CERTIFICACIÓN
                    vm.actualizarMedicion();
                }
                else
                {
                    // Invoicing mode skips all budget and search handling and accepts straight
                    // away at the else branch below.
                    if (!vm.IsFacturacion)
                    {
                        // Equal budgets hand the flow to the view model; otherwise the selected
                        // obra decides between a certification search and an accumulation search.
                        if (vm.PresupuestosIguales)
                            vm.getUltimaMedicionDeProduccion();
                        else 
                        {
                            // Assumes an ObraBCtl is selected; the cast of a null SelectedObject
                            // gives null and the property read below would throw.
                            ObraBCtl obra = (ObraBCtl)this.ucCodeDescriptionObra.SelectedObject;
                            if (!(obra.CertificarPorAcumulacion))
                            {
                                // With an earlier certification the user picks which one to base
                                // the new one on; with none, the base becomes measurement "1" and
                                // the dialog accepts as the first measurement.
                                if (vm.MedicionCerti != null && vm.MedicionCerti.Obra != null)
                                {
                                    ChWinBusquedaCertificaciones win = new ChWinBusquedaCertificaciones(this.ucCodeDescriptionObra.SelectedCode,
                                        obra.ObrCodM, this.ucCodeDescriptionObra.SelectedDescription,
                                        this.ucCodeDescriptionTipoPresupuesto.SelectedCode, this.ucCodeDescriptionTipoPresupuesto.SelectedDescription);
                                    win.regionalizar();
                                    win.OnSelected += new EventHandler(busquedaCertificacion_OnSelected);
                                    win.Show();
                                }
                                else
                                {
                                    vm.MedicionCertificacionBase = PRIMERA_MEDICION;
                                    vm.PrimeraMedicion = true;
                                    vm.aceptar(Aceptar);
                                    ((ChildWindow)this.Parent).DialogResult = true;                                    
                                }
                            }
                            else
                            {
                                // Accumulation mode searches project progress using the obra's own
                                // PresupCod and an empty description, not the budget type
                                // selector.
                                ChWinBusquedaAvanceDeObra win = new ChWinBusquedaAvanceDeObra(this.ucCodeDescriptionObra.SelectedCode, 
                                    obra.ObrCodM, this.ucCodeDescriptionObra.SelectedDescription, obra.PresupCod, "");
                                win.regionalizar();
                                win.OnSelected += new EventHandler(busquedaProduccionAcumulacion_OnSelected);
                                win.Show();
                            }
                        }

                        
                    }
                    else
                    {
                        vm.aceptar(Aceptar);
                        ((ChildWindow)this.Parent).DialogResult = true;
                    }
                }
            }
        }
        #endregion

        #region eventos de ordenamiento de forocus controles
        /// <summary>
        /// Evento que captura la selección de la obra para acomodar el foco.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento</param>
        /// <param name="e">Evento Argumentos.</param>
        private void ucCodeDescriptionObra_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // Serialises with any other code locking this same instance.
                lock (this)
                {
                    CodeDescription codeDescriptionObra = sender as CodeDescription;
                    if (codeDescriptionObra != null)
                    {
                        ObraBCtl obra = codeDescriptionObra.SelectedObject as ObraBCtl;
                        vm.ObraM = obra.ObrCodM;
                    }
                    // Resetting to 0 makes the next two focus losses of the obra selector reload
                    // the budget code.
                    vm.flagLostFocus = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        
        /// <summary>
        /// Evento que captura la perdida de foco de la obra.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento</param>
        /// <param name="e">Evento Argumentos.</param>
        private void ucCodeDescriptionObra_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // flagLostFocus cycles 0→1→2→3→0: at 0 and 1 the budget code is reloaded, at 2 it
                // only advances, at 3 it resets. Example: after a selection, losses one and two
                // reload, three and four do not, the fifth reloads again.
                if (vm.flagLostFocus < 2)
                {
                    // An empty obra clears the budget type selector instead of looking up a
                    // budget.
                    if (vm.Obra != string.Empty)
                    {
                        vm.Presupuesto = string.Empty;
                        vm.getCodigoPresupuestoCertificar();
                    }
                    else
                    {
                        // Any exception from the view model or selector is handed to
                        // vm.InformException rather than propagated to the UI.
                        this.ucCodeDescriptionTipoPresupuesto.clear();
                    }
                    vm.flagLostFocus += 1;
                }
                else if (vm.flagLostFocus < 3)
                {
                    vm.flagLostFocus += 1;
                }
                else
                {
                    vm.flagLostFocus = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region botones de aceptar y cancelar
        /// <summary>
        /// Botón de aceptar, procede a realizar la validación de existencias de 
        /// </summary>
        /// <param name="sender">Objeto que envía el evento</param>
        /// <param name="e">Evento Argumentos.</param>
        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            // Both checks run independently, so both error messages can show at once; validation
            // still only starts when vm.Ok is true.
            if (!this.editor_fecha.SelectedDate.HasValue)
            {
                vm.ErrorMedicionType = "Error";
                vm.ErrorMedicionFecha = Utility.Translator.Translate("El campo fecha es obligatorio");
            }
            if (this.zalvovexNumericEditorMedicion.Text == String.Empty)
            {
                vm.ErrorNumeroMedicionType = "Error";
                vm.ErrorNumeroCertificacion = Utility.Translator.Translate("El campo medición es obligarotio");
            }

            if (vm.Ok)
            {
                // The outcome arrives later through OnValidationComplete.
                vm.validarMedicionCertificacion();
            }
        }
        #endregion
        
        /// <summary>
        /// Evento que captura la selección de la fecha.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento</param>
        /// <param name="e">Evento Argumentos.</param>
        private void editor_fecha_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Choosing any date clears the required-date error set by the accept button.
            vm.ErrorMedicionType = string.Empty;
            vm.ErrorMedicionFecha = string.Empty;
        }

        /// <summary>
        /// Evendo que catura la respuesta del mensaje de salida de obtener las ultimas mediciones de producción
        /// </summary>
        /// <param name="result">Respuesta del la ventana de mensaje.</param>
        private void msgBoxQuestion_OnClosedEvent(System.Windows.MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    // Yes creates the certification from today's production date as a first
                    // measurement and closes the dialog; No leaves the dialog open.
                    case MessageBoxResult.Yes:
                        vm.MedicionProduccionFecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Local);
                        vm.PrimeraMedicion = true;
                        vm.aceptar(Aceptar);
                        ((ChildWindow)this.Parent).DialogResult = true;
                        break;
                    case MessageBoxResult.No:
                        break;
                }
            }
            catch (Exception)
            {
                // The exception itself is dropped and replaced by a translated generic message.
                vm.MsgException = Utility.Translator.Translate("Error al abrir certificación");
            }
        }
        
        #region Busquedas
        
        /// <summary>
        /// Loads an existing certification picked by the user into the view model without closing
        /// the dialog; ExisteMedicion is read by vm_OnValidationComplete.
        /// </summary>
        private void busqueda_OnSelected(object sender, EventArgs e)
        {
            MedicionCertificacion medicionCertificacion = (MedicionCertificacion)sender;
            vm.MedicionCerti = medicionCertificacion;
            vm.MedicionCertificacion = medicionCertificacion.Codigo.ToString();
            vm.MedicionCertificacionFecha = medicionCertificacion.Fecha;
            vm.ExisteMedicion = true;
        }

        /// <summary>
        /// Sets the production date and closes the dialog; PrimeraMedicion follows the current
        /// number, e.g. "1" gives true and "2" gives false.
        /// </summary>
        private void busquedaProduccion_OnSelected(object sender, EventArgs e)
        {
            MedicionProduccion medicionProduccion = (MedicionProduccion)sender;
            vm.MedicionProduccionFecha = medicionProduccion.Fecha;
            vm.SeleccionMedicionProduccion = true;
            if (vm.MedicionCertificacion == PRIMERA_MEDICION)
            {
                vm.PrimeraMedicion = true;
            }
            else
            { vm.PrimeraMedicion = false; }
            vm.aceptar(Aceptar);
            ((ChildWindow)this.Parent).DialogResult = true;
        }

        /// <summary>
        /// Opens a second window in which UcGenerarCertificacionAcumulacion is loaded with the
        /// obra, budget and dates plus the chosen progress date.
        /// </summary>
        private void busquedaProduccionAcumulacion_OnSelected(object sender, EventArgs e)
        {
            MedicionProduccion medicionPrueccion = (MedicionProduccion)sender;

            UcGenerarCertificacionAcumulacion uc = new UcGenerarCertificacionAcumulacion();
            uc.Aceptar += new EventHandler(generarCertificacionAcumulacion_Aceptar);
            
            uc.load(vm.Obra, vm.ObraM, vm.ObraDescripcion, vm.MedicionCertificacion, 
                medicionPrueccion.Fecha, vm.MedicionCertificacionFecha, vm.PresupuestoCosto, vm.Presupuesto);
            
            ZalvovexChildWindow win = new ZalvovexChildWindow( Utility.Translator.Translate("Generar Certificación de Proyecto por acumulación de Avance de Proyecto"), uc );
            // Closing the accumulation window closes this dialog too, whatever was chosen in it.
            win.Closed += new EventHandler(formularioProduccionPorAcumulacion_Closed);
            win.Show();
        }

        private void generarCertificacionAcumulacion_Aceptar(object sender, EventArgs e)
        {
            // The sender is expected to be a boxed bool; true accepts with NuevaMedicion false,
            // false leaves closing to the Closed handler.
            if ((bool)sender)
            {   
                vm.NuevaMedicion = false;
                vm.aceptar(Aceptar);
                ((ChildWindow)this.Parent).DialogResult = true;
            }
        }

        private void formularioProduccionPorAcumulacion_Closed(object sender, EventArgs e)
        {
            ((ChildWindow)this.Parent).DialogResult = true;
        }

        private void busquedaCertificacion_OnSelected(object sender, EventArgs e)
        {
            MedicionCertificacion medicionCertificacion = (MedicionCertificacion)sender;
            // The chosen certification only becomes the base; PrimeraMedicion is still taken from
            // the number typed in this dialog, not from the base.
            vm.MedicionCertificacionBase = medicionCertificacion.Codigo.ToString();
            if (vm.MedicionCertificacion == PRIMERA_MEDICION)
            {
                vm.PrimeraMedicion = true;
            }
            else
            { vm.PrimeraMedicion = false; }
            vm.aceptar(Aceptar);
            ((ChildWindow)this.Parent).DialogResult = true;
        }
        #endregion

        private void button_medicion_Click(object sender, RoutedEventArgs e)
        {
            // Resets the focus-loss cycle so the next two focus losses reload the budget code
            // again.
            vm.flagLostFocus = 0;

            ObraBCtl obra = (ObraBCtl)this.ucCodeDescriptionObra.SelectedObject;
            // Without a selected obra the button does nothing.
            if (obra != null)
            {
                ChWinBusquedaCertificaciones win = new ChWinBusquedaCertificaciones(this.ucCodeDescriptionObra.SelectedCode,
                    obra.ObrCodM, this.ucCodeDescriptionObra.SelectedDescription,
                    this.ucCodeDescriptionTipoPresupuesto.SelectedCode, this.ucCodeDescriptionTipoPresupuesto.SelectedDescription);
                win.regionalizar();
                win.OnSelected += new EventHandler(busqueda_OnSelected);
                win.Show();
            }
        }

        private void zalvovexNumericEditorMedicion_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every non-empty edit, including each keystroke, asks the view model for the date of
            // that measurement number.
            if (this.zalvovexNumericEditorMedicion.Text != string.Empty)
                vm.getFechaMedicionCertificacion(this.zalvovexNumericEditorMedicion.Text);
        }

        private void ZalvovexNumericEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Subscribed in the constructor but has no effect.
        /// </summary>
        private void vm_OnPresupuestoCertificacionObtenido(object sender, EventArgs e)
        {
        }

        public void setFocusObra()
        {
            // Restarts the sequence; calling this again while running resets the counter to 1.
            this.controlFocusContador = 1;
            this.controlFocusDispatcherTimer.Start();
        }

        private void timerFocus_Tick(object sender, EventArgs e)
        {
            // Trace from counter 1: ticks one to four raise it to 2, 3, 4 and 5 and focus each
            // time; tick five sees 5, stops the timer and returns without focusing, giving four
            // attempts about a second apart.
            if (this.controlFocusContador == 5)
            {
                this.controlFocusDispatcherTimer.Stop();
            }

            if (controlFocusContador != 5)
            {
                this.controlFocusContador += 1;
            }
            else return;

            this.ucCodeDescriptionObra.Focus();
        }

        private void vm_OnValidationCompleteAvanceDeProyecto(object sender, EventArgs e)
        {
            // With existing production, the user picks one in a progress search using the budget
            // type selector; otherwise a Yes/No question offers a blank certification.
            if (vm.MedicionProdu != null && vm.MedicionProdu.Obra != null)
            {
                ObraBCtl obra = (ObraBCtl)this.ucCodeDescriptionObra.SelectedObject;
                ChWinBusquedaAvanceDeObra win = new ChWinBusquedaAvanceDeObra(this.ucCodeDescriptionObra.SelectedCode,
                    obra.ObrCodM, this.ucCodeDescriptionObra.SelectedDescription,
                    this.ucCodeDescriptionTipoPresupuesto.SelectedCode, this.ucCodeDescriptionTipoPresupuesto.SelectedDescription);
                win.regionalizar();
                win.OnSelected += new EventHandler(busquedaProduccion_OnSelected);
                win.Show();
            }
            else
            {
                ChWinZalvovexMessageBox msgBoxQuestion = new ChWinZalvovexMessageBox(
            Utility.Translator.Translate("Atención"),
            Utility.Translator.Translate("No existen Avances de Proyecto para el Proyecto seleccionado. ¿desea crear la Certificación de Proyecto en blanco (la podrá sincronizar con la estructura del Presupuesto)?"),
            Constantes.InformMessageType.Question,
            Constantes.InformMessageButton.YesNo);

                // The answer is handled by msgBoxQuestion_OnClosedEvent.
                msgBoxQuestion.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxQuestion_OnClosedEvent);
                msgBoxQuestion.Show(); 
            }
        }
    }
}
