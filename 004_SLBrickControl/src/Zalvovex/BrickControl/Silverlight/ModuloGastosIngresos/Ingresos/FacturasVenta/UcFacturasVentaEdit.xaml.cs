/*
 * Drives the edit screen for one sales invoice by coordinating four sub-controls on a single view
 * model taken from the XAML resources: header (ucFacturasVentaEditCab), lines
 * (ucFacturasVentaEditLin), due dates (ucFacturasVentaEditVenc) and taxes
 * (ucFacturasVentaEditImp). Toolbar buttons and function keys check for unsaved changes, may ask
 * the user through a message box, and then call view model operations. Results come back later
 * through view model events (read, save, delete, due-date generation), which refresh the
 * sub-controls. The isClosing and isRestarting flags, set before a save, decide what happens once
 * it completes. Header selections update the view model and request an exchange rate, whose reply
 * regenerates the due dates. The control raises its own save, delete, new and close events so the
 * hosting screen can react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;

using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Auxiliares;

using Zalvovex.BrickControl.Util;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;

using Utility;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public partial class UcFacturasVentaEdit : UserControl, IUserControlManager
    {
        /// <summary>
        /// Screen identifier. The constructor passes it to the view model's init.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// The same view model instance that the control's resource dictionary holds under the key
        /// "ViewModel", so XAML bindings and this code-behind share its state.
        /// </summary>
        private FacturasVentaEditViewModel vm;
        /// <summary>
        /// Guards UserControl_Loaded so sub-control initialisation runs only once, even if Loaded
        /// is raised again. regionalizar also checks it and does nothing until it is true.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set together with isRestarting just before a save is sent. When the save completes,
        /// ViewModel_OnSaveFacturaDeVenta reads both to choose between closing the screen, starting
        /// a new invoice, or staying on the saved one. isClosing wins if both are true.
        /// </summary>
        private bool isClosing;
        /// <summary>
        /// True only when the pending save was started from the New invoice confirmation, so the
        /// screen restarts after the save.
        /// </summary>
        private bool isRestarting;
        /// <summary>
        /// Tells whether the due dates on screen still match the invoice. It is passed to the view
        /// model on save. calcularImporteFactura clears it when the total changes, due-date
        /// generation sets it, and habilitarEdicion sets it to false for a new invoice and true for
        /// an existing one. While it is false, selecting the due-date tab regenerates the due
        /// dates.
        /// </summary>
        private bool isVencimientosGenerados;

        /// <summary>
        /// Dialog titles and messages are translated once, when the instance is created, and reused
        /// by every message box this control opens.
        /// </summary>
        private string TITLE_CONFIRM = Translator.Translate("Confirmación");
        private string TITLE_INFO = Translator.Translate("Información");
        private string TITLE_ERROR = Translator.Translate("Error");

        private string MESSAGE_CONFITM = Translator.Translate("Desea guardar los cambios antes de continuar?");
        private string MESSAGE_SAVE = Translator.Translate("Debe guardar los cambios");
        private string MESSAGE_DELETE = Translator.Translate("Desea eliminar la información de la factura?");

        public event EventHandler<EventArgs> OnSaveFacturaDeVenta;
        public event EventHandler<EventArgs> OnDeleteFacturaDeVenta;
        public event EventHandler<RoutedEventArgs> OnNewFacturaDeVenta;
        public event EventHandler<RoutedEventArgs> OnCloseFacturaDeVenta;

        /// <summary>
        /// Placeholder code handed to the lines control for company or series when a new grid row
        /// starts before either has been chosen in the header.
        /// </summary>
        private const string DUMMY_VALUE = "Dummy";

        /// <summary>
        /// InitializeComponent must run first, because the view model resource and every named
        /// sub-control used below exist only after it.
        /// </summary>
        public UcFacturasVentaEdit()
        {
            InitializeComponent();

            this.vm = (FacturasVentaEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher, this.ScreenId);

            this.loaded = false;
            this.isClosing = false;
            this.isRestarting = false;

            // Tab changes drive lazy due-date generation (second tab) and the tax refresh (third
            // tab).
            this.tabControlDetalles.SelectionChanged += new SelectionChangedEventHandler(tabControlDetalles_SelectionChanged);

            // A date change, the header's exchange-rate reply and the company, payment-method,
            // currency, client and series lookups all feed the header-handling methods of this
            // control.
            this.ucFacturasVentaEditCab.datePickerFechaFactura.SelectedDateChanged += new System.Windows.Controls.SelectionChangedEventHandler(datePickerFechaFactura_SelectedDateChanged);
            this.ucFacturasVentaEditCab.OnGetTipoDeCambio += new EventHandler<EventArgs>(ucFacturasVentaEditCab_OnGetTipoDeCambio);

            this.ucFacturasVentaEditCab.ucCodeDescriptionEmpresas.OnSelect += new EventHandler(ucCodeDescriptionEmpresas_OnSelect);
            this.ucFacturasVentaEditCab.ucCodeDescripcionFormaDePago.OnSelect += new EventHandler(ucCodeDescripcionFormaDePago_OnSelect);
            this.ucFacturasVentaEditCab.ucCodeDescripcionMonedas.OnKeyPress += new EventHandler(ucCodeDescripcionMonedas_OnKeyPress);

            this.ucFacturasVentaEditCab.ucCodeDescriptionClientes.OnSelect += new EventHandler(ucCodeDescriptionClientes_OnSelect);
            this.ucFacturasVentaEditCab.ucCodeDescripcionMonedas.OnSelect += new EventHandler(ucCodeDescripcionMonedas_OnSelect);
            this.ucFacturasVentaEditCab.ucCodeDescripcionSerie.OnSelect += new EventHandler(ucCodeDescripcionSerie_OnSelect);

            // Line grid events: a price or quantity cell leaving edit recomputes that line, a new
            // row entering edit gets default values, and a row leaving edit recomputes the invoice
            // total.
            this.ucFacturasVentaEditLin.xamGridLineas.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(xamGridLineas_CellExitedEditMode);
            this.ucFacturasVentaEditLin.xamGridLineas.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(xamGridLineas_RowEnteringEditMode);
            this.ucFacturasVentaEditLin.xamGridLineas.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(xamGridLineas_RowExitedEditMode);

            // Results of the view model's asynchronous operations arrive through these events
            // rather than as return values, so every follow-up step after reading, saving,
            // deleting or generating due dates lives in these handlers.
            vm.OnReadFacturaDeVenta += new EventHandler<EventArgs>(ViewModel_OnReadFacturaDeVenta);
            vm.OnSaveFacturaDeVenta += new EventHandler<EventArgs>(ViewModel_OnSaveFacturaDeVenta);
            vm.OnDeleteFacturaDeVenta += new EventHandler<EventArgs>(ViewModel_OnDeleteFacturaDeVenta);
            vm.OnGenerarVencimientosDePago += new EventHandler<EventArgs>(ViewModel_OnGenerarVencimientosDePago);
            vm.OnExisteVencimientosDePago += new EventHandler<EventArgs>(ViewModel_OnExisteVencimientosDePago);

        }

        /// <summary>
        /// Sets loaded before doing any work, so a repeated Loaded event returns at once. The
        /// sub-controls are initialised here, and any exception is handed to the view model through
        /// InformException, the error-reporting pattern used throughout this control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded) { return; }

                this.loaded = true;

                // Runs after loaded is set to true, because regionalizar does nothing while loaded
                // is false.
                this.regionalizar();

                this.ucFacturasVentaEditLin.init();
                this.ucFacturasVentaEditVenc.init();
                this.ucFacturasVentaEditImp.init();
                // Marking grid rows for deletion changes the lines without a row edit ending, so
                // this handler recomputes the invoice total in that case too.
                this.ucFacturasVentaEditLin.GrdMgrLineas.AfterRowsMarkedForDeletion += new EventHandler(GrdMgrLineas_AfterRowsMarkedForDeletion);
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Function-key shortcuts call the toolbar handlers directly with null sender and
        /// arguments. Those handlers never read either argument. Keys not listed are ignored.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F4: this.buttonNueva_Click(null, null); break;
                case Key.F5: this.buttonRefrescar_Click(null, null); break;
                case Key.F6: this.buttonSave_Click(null, null); break;
                case Key.F7: this.buttonEliminar_Click(null, null); break;
                case Key.F8: this.buttonListado_Click(null, null); break;
                case Key.F10: this.buttonImprimir_Click(null, null); break;
            }
        }

        #region Toolbar

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            this.guardarFacturaDeVenta();
        }

        /// <summary>
        /// Sends a save only when the invoice is valid and differs from the loaded one. A valid
        /// invoice with no changes leaves error empty, so nothing happens and no message appears.
        /// If header validation fails, the line check is skipped and error also stays empty, so a
        /// message box appears only for a line-validation error text.
        /// </summary>
        public void guardarFacturaDeVenta()
        {
            try
            {
                string error;

                if (this.isValidFacturaDeVenta(out error) && this.existenCambiosPorConfirmar())
                {
                    this.guardarFacturaDeVenta(false, false);
                }
                else if (error != string.Empty)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_ERROR, error, Constantes.InformMessageType.Stop, Constantes.InformMessageButton.OK);
                    messageBox.Show();
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Records what should follow the save, then sends the view model a fresh snapshot of the
        /// screen together with the due-date flag. The save finishes asynchronously in
        /// ViewModel_OnSaveFacturaDeVenta, which reads the two flags.
        /// </summary>
        private void guardarFacturaDeVenta(bool isClosing, bool isRestarting)
        {
            this.isClosing = isClosing;
            this.isRestarting = isRestarting;

            this.vm.guardarFacturaDeVenta(this.screenToObject(), isVencimientosGenerados);
        }
        
        /// <summary>
        /// Runs when the view model reports a completed save, with the saved invoice as sender. It
        /// notifies the host first, then closes, restarts, or switches the screen to editing the
        /// saved invoice. IsBusy is cleared at the end of every branch that does not throw.
        /// </summary>
        private void ViewModel_OnSaveFacturaDeVenta(object sender, EventArgs e)
        {
            try
            {
                FacturaDeVenta facturaVenta = sender as FacturaDeVenta;

                if (this.OnSaveFacturaDeVenta != null)
                {
                    this.OnSaveFacturaDeVenta(facturaVenta, null);
                }

                if (this.isClosing)
                {
                    this.closeFacturasVentaEdit();
                }
                else if (this.isRestarting)
                {
                    this.restartFacturasVentaEdit();
                }
                else
                {
                    // The private overload marks the invoice as no longer new. The assigned
                    // invoice number is then pushed to the header, the lines and the due dates.
                    this.habilitarEdicion(facturaVenta.ExisteVencimientoPago);
                    this.ucFacturasVentaEditCab.setFacturaNumero(facturaVenta.NroFactura);
                    this.ucFacturasVentaEditLin.setFacturaConfirmada(facturaVenta.NroFactura);
                    this.ucFacturasVentaEditVenc.setFacturaConfirmada(facturaVenta.NroFactura);
                }

                this.vm.IsBusy = false;
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }
        
        /// <summary>
        /// Returns false while no initial invoice is loaded. Otherwise it asks header, lines and
        /// due dates in that order and stops at the first one that reports a change. The header
        /// compares against FacturaDeVentaInicial and needs to know whether the invoice is new.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            if (this.vm.FacturaDeVentaInicial == null)
            {
                return false;
            }
            else
            {
                return this.ucFacturasVentaEditCab.existenCambiosEnCabezal(this.vm.FacturaDeVentaInicial, this.vm.IsNuevaFactura)
                    || this.ucFacturasVentaEditLin.existenCambiosEnLineas()
                    || this.ucFacturasVentaEditVenc.existenCambiosEnVencimientos();
            }
        }

        /// <summary>
        /// Lines are validated only if the header passes. Only the lines check can put text in
        /// error, so a header failure returns false with an empty error.
        /// </summary>
        private bool isValidFacturaDeVenta(out string error)
        {
            error = string.Empty;

            if (this.ucFacturasVentaEditCab.isValidFacturaDeVentaCab())
            {
                return this.ucFacturasVentaEditLin.isValidFacturaDeVentaLin(out error);
            }

            return false;
        }

        /// <summary>
        /// Refresh applies only to an invoice that already exists. With no pending changes it
        /// reloads the initial invoice. With changes that are valid, it asks whether to save first.
        /// With invalid changes it reloads without asking, discarding them.
        /// </summary>
        private void buttonRefrescar_Click(object sender, RoutedEventArgs e)
        {
            if (!this.vm.IsNuevaFactura)
            {
                if (!this.existenCambiosPorConfirmar())
                {
                    this.editFacturaVentaSeleccionada(this.vm.FacturaDeVentaInicial);
                }
                else
                {
                    string error;

                    if (this.isValidFacturaDeVenta(out error))
                    {
                        // Yes/No/Cancel dialog with focus on No. The answer is handled in
                        // OnMessageBoxRefrescar.
                        ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.Question,
                             Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No, false);
                        messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxRefrescar);
                        messageBox.Show();
                    }
                    else
                    {
                        this.editFacturaVentaSeleccionada(this.vm.FacturaDeVentaInicial);
                    }
                }
            }
        }

        /// <summary>
        /// Yes saves with both flags false, so the screen stays on the invoice in edit mode instead
        /// of reloading. No discards the changes by reloading the initial invoice. Cancel only
        /// returns focus.
        /// </summary>
        private void OnMessageBoxRefrescar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        this.guardarFacturaDeVenta(false, false);
                        break;
                    case MessageBoxResult.No:
                        this.editFacturaVentaSeleccionada(this.vm.FacturaDeVentaInicial);
                        break;
                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Starting a new invoice with no pending changes restarts at once. Otherwise the user is
        /// asked, and OnMessageBoxClosedNueva handles the answer.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            if (!this.existenCambiosPorConfirmar())
            {
                this.restartFacturasVentaEdit();
            }
            else
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.Question,
                    Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No, false);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedNueva);
                messageBox.Show();
            }            
        }

        /// <summary>
        /// The first prompt did not validate anything, so Yes validates here. A valid invoice is
        /// saved with isRestarting set, and the restart happens after the save completes. An
        /// invalid one shows the line error and stays. No restarts and drops the changes.
        /// </summary>
        private void OnMessageBoxClosedNueva(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        string error;

                        if (this.isValidFacturaDeVenta(out error))
                        {
                            this.guardarFacturaDeVenta(false, true);
                        }
                        else if (error != string.Empty)
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_ERROR, error, Constantes.InformMessageType.Stop, Constantes.InformMessageButton.OK);
                            messageBox.Show();
                        }
                        break;
                    case MessageBoxResult.No:
                        this.restartFacturasVentaEdit();
                        break;
                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Restarting only raises OnNewFacturaDeVenta, and nothing happens without a subscriber.
        /// For an existing invoice the current company is passed as sender. For an invoice that is
        /// still new, the sender is null.
        /// </summary>
        private void restartFacturasVentaEdit()
        {
            if (this.OnNewFacturaDeVenta != null)
            {
                if (!this.vm.IsNuevaFactura)
                {
                    this.OnNewFacturaDeVenta(this.vm.EmpresaSeleccionada, null);
                }
                else
                {
                    this.OnNewFacturaDeVenta(null, null);
                }
            }
        }

        /// <summary>
        /// A new invoice with no changes has nothing to delete, so the screen just closes. Any
        /// other case asks for confirmation with a Yes/No dialog.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.IsNuevaFactura && !this.existenCambiosPorConfirmar())
                {
                    this.closeFacturasVentaEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_DELETE, Constantes.InformMessageType.Question,
                        Constantes.InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.Cancel, false);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedEliminar);
                    messageBox.Show();
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Yes on a new invoice only closes the screen, because nothing has been stored yet. For an
        /// existing invoice, deletion of the initially loaded invoice is requested from the view
        /// model, and completion arrives in ViewModel_OnDeleteFacturaDeVenta.
        /// </summary>
        private void OnMessageBoxClosedEliminar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (this.vm.IsNuevaFactura)
                        {
                            this.closeFacturasVentaEdit();
                        }
                        else
                        {
                            this.vm.eliminarFacturaDeVenta(this.vm.FacturaDeVentaInicial);
                        }
                        break;
                    case MessageBoxResult.No:
                        this.Focus();
                        break;
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }   
        }
        
        /// <summary>
        /// Passes the deleted invoice (the sender cast to FacturaDeVenta) to the host, then closes
        /// the screen.
        /// </summary>
        private void ViewModel_OnDeleteFacturaDeVenta(object sender, EventArgs e)
        {
            try
            {
                if (this.OnDeleteFacturaDeVenta != null)
                {
                    this.OnDeleteFacturaDeVenta(sender as FacturaDeVenta, null);
                }

                this.closeFacturasVentaEdit();
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Raised by the view model. It only shows an information box saying the invoice cannot be
        /// deleted because collected due dates exist.
        /// </summary>
        private void ViewModel_OnExisteVencimientosDePago(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_INFO, 
                    Translator.Translate("Existen Vencimientos Cobrados, no se puede eliminar"), 
                    Constantes.InformMessageType.Information,
                Constantes.InformMessageButton.OK);
                messageBox.Show();
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Printing is offered only for a stored invoice with no pending changes, so the printed
        /// document comes from the same company, series and number as FacturaDeVentaInicial.
        /// </summary>
        private void buttonImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.vm.IsNuevaFactura && !this.existenCambiosPorConfirmar())
                {
                    UcImprimirPlantillas ucImprimirPlantillas = new UcImprimirPlantillas();
                    ucImprimirPlantillas.initFacturaVenta(this.vm.FacturaDeVentaInicial.Empresa, this.vm.FacturaDeVentaInicial.Serie, this.vm.FacturaDeVentaInicial.NroFactura);
                    ZalvovexChildWindow zalvovexChildWindow = new ZalvovexChildWindow(Translator.Translate("Imprimir Factura de Venta"), ucImprimirPlantillas);
                    zalvovexChildWindow.Show();
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Going back to the list closes at once when nothing changed. Otherwise the user is asked
        /// whether to save first.
        /// </summary>
        private void buttonListado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.existenCambiosPorConfirmar())
                {
                    this.closeFacturasVentaEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.Question,
                        Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No, false);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedVolver);
                    messageBox.Show();
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Yes validates and saves with isClosing set, so the screen closes after the save
        /// succeeds. An invalid invoice shows the line error and stays open. No closes and discards
        /// the changes.
        /// </summary>
        private void OnMessageBoxClosedVolver(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        string error;

                        if (this.isValidFacturaDeVenta(out error))
                        {
                            this.guardarFacturaDeVenta(true, false);
                        }
                        else if (error != string.Empty)
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_ERROR, error, Constantes.InformMessageType.Stop, Constantes.InformMessageButton.OK);
                            messageBox.Show();
                        }

                        break;
                    case MessageBoxResult.No:
                        this.closeFacturasVentaEdit();
                        break;
                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Closing only raises OnCloseFacturaDeVenta with this control as sender. Without a
        /// subscriber nothing happens.
        /// </summary>
        private void closeFacturasVentaEdit()
        {
            if (this.OnCloseFacturaDeVenta != null)
            {
                this.OnCloseFacturaDeVenta(this, null);
            }
        }

        #endregion

        #region Cabezal

        /// <summary>
        /// The company colour is applied on every selection. If the selected company has the same
        /// code as the current one, nothing else happens. A different company updates the view
        /// model, the header info, the line defaults, and then requests an exchange rate.
        /// </summary>
        private void ucCodeDescriptionEmpresas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objEmpresa = sender as CodeDescription;

                    if (objEmpresa != null)
                    {
                        EmpresaBCtl seleccionada = objEmpresa.SelectedObject as EmpresaBCtl;

                        this.ucFacturasVentaEditCab.setEmpresaColor(seleccionada.ColorEmpresa);

                        if (this.vm.EmpresaSeleccionada != null && seleccionada != null && this.vm.EmpresaSeleccionada.CodEmpresa == seleccionada.CodEmpresa)
                        {
                            return;
                        }

                        this.vm.EmpresaSeleccionada = seleccionada;
                        this.ucFacturasVentaEditCab.setEmpresaInfo(seleccionada, this.vm.IsNuevaFactura);
                        this.actualizarValoresPorDefectoEnLineas();
                        this.getTipoDeCambio();                        
                    }
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Reselecting the same client still reapplies the payment-method and currency defaults on
        /// a new invoice. A different client also updates the header info and the line defaults
        /// before those defaults are applied.
        /// </summary>
        private void ucCodeDescriptionClientes_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objCliente = sender as CodeDescription;

                    if (objCliente != null)
                    {
                        ClienteTercerosBCtl seleccionado = objCliente.SelectedObject as ClienteTercerosBCtl;

                        if (this.vm.ClienteSeleccionado != null && seleccionado != null && this.vm.ClienteSeleccionado.Codigo == seleccionado.Codigo)
                        {
                            if (this.vm.IsNuevaFactura)
                            {
                                this.asignarValoresPorDefecto();
                            }

                            return;
                        }

                        this.vm.ClienteSeleccionado = seleccionado;
                        this.ucFacturasVentaEditCab.setClienteInfo(seleccionado);
                        this.actualizarValoresPorDefectoEnLineas();

                        if (this.vm.IsNuevaFactura)
                        {
                            this.asignarValoresPorDefecto();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Series are compared by their SerieLibre value. The same value only refreshes the
        /// header's series info. A different value is stored and pushed down to the lines.
        /// </summary>
        private void ucCodeDescripcionSerie_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objSerie = sender as CodeDescription;

                    if (objSerie != null)
                    {
                        Serie seleccionada = objSerie.SelectedObject as Serie;

                        if (seleccionada != null && this.vm.SerieSeleccionada == seleccionada.SerieLibre)
                        {   // la serie libre no cambia. Se actualiza unicamente la informacion de la serie
                            this.ucFacturasVentaEditCab.setSerieInfo(seleccionada);
                        }
                        else
                        {
                            this.vm.SerieSeleccionada = seleccionada.SerieLibre;
                            this.ucFacturasVentaEditCab.setSerieInfo(seleccionada);
                            this.actualizarValoresPorDefectoEnLineas();
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// A null selection clears the stored payment method. Any change regenerates the due dates,
        /// since they depend on the payment method.
        /// </summary>
        private void ucCodeDescripcionFormaDePago_OnSelect(object sender, EventArgs e)
        {            
            try
            {
                lock (this)
                {
                    CodeDescription objFormaDePago = sender as CodeDescription;

                    if (objFormaDePago != null)
                    {
                        FormaDePago seleccionada = objFormaDePago.SelectedObject as FormaDePago;

                        if (seleccionada != null && this.vm.FormaDePagoSeleccionada == seleccionada.Codigo)
                        {
                            return;
                        }

                        this.vm.FormaDePagoSeleccionada = seleccionada != null ? seleccionada.Codigo : null;
                        this.generarVencimientosDePago();
                    }
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }            
        }

        /// <summary>
        /// Reselecting the same currency only refreshes the header display. If a change returns to
        /// the invoice's original currency, the original exchange rate is restored from
        /// FacturaDeVentaInicial instead of being fetched. For example, switching from currency A
        /// to B fetches a new rate, and switching back to A restores the stored one.
        /// </summary>
        private void ucCodeDescripcionMonedas_OnSelect(object sender, EventArgs e)
        {            
            try
            {
                lock (this)
                {
                    CodeDescription objMoneda = sender as CodeDescription;

                    if (objMoneda != null)
                    {
                        Moneda seleccionada = objMoneda.SelectedObject as Moneda;

                        if (this.vm.MonedaSeleccionada == seleccionada.Codigo)
                        {
                            this.ucFacturasVentaEditCab.setMonedaInfo(seleccionada);
                            return;
                        }

                        this.vm.MonedaSeleccionada = seleccionada.Codigo;
                        this.ucFacturasVentaEditCab.setMonedaInfo(seleccionada);

                        if (this.vm.FacturaDeVentaInicial.MonedaOrigen == this.vm.MonedaSeleccionada)
                        {
                            this.ucFacturasVentaEditCab.setTipoCambioInicio(this.vm.FacturaDeVentaInicial);
                        }
                        else
                        {
                            this.getTipoDeCambio();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Tab on the currency field moves focus into the lines grid. The handler treats the event
        /// arguments as KeyEventArgs.
        /// </summary>
        private void ucCodeDescripcionMonedas_OnKeyPress(object sender, EventArgs e)
        {
            if ((e as KeyEventArgs).Key == Key.Tab)
            {
                try
                {
                    this.ucFacturasVentaEditLin.setFocus();
                }
                catch (Exception exc)
                {
                    this.vm.InformException = exc;
                }
            }
        }

        /// <summary>
        /// A different invoice date is stored and a new exchange rate is requested. Reselecting the
        /// same date does nothing.
        /// </summary>
        private void datePickerFechaFactura_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            lock (this)
            {
                ZalvovexDatePicker dtpDates = sender as ZalvovexDatePicker;

                if (dtpDates != null)
                {
                    DateTime fechaSeleccionada = dtpDates.SelectedValueDate;

                    if (this.vm.FechaSeleccionada == fechaSeleccionada)
                    {
                        return;
                    }

                    this.vm.FechaSeleccionada = fechaSeleccionada;
                    this.getTipoDeCambio();
                }
            }
        }

        #endregion

        #region Lineas

        /// <summary>
        /// Only price and quantity edits recompute the line total. The strings must match the grid
        /// column Key values exactly.
        /// </summary>
        private void xamGridLineas_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                string columna = e.Cell.Column.Key;

                if (columna == "PrecioVentaMOrigen" || columna == "Cantidad")
                {                    
                    this.ucFacturasVentaEditLin.setTotalLinea(e.Cell.Row.Data as FacturaDeVentaLinea);
                }
            }
            catch(Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Acts only on the grid's add-new row. When the lines control reports a payment due date,
        /// adding rows is cancelled. Otherwise the new line gets defaults: company code or
        /// DUMMY_VALUE, client code or 1, the client's IVA or an empty string, and the series,
        /// number and date read from the header through a temporary FacturaDeVenta.
        /// </summary>
        private void xamGridLineas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    if (this.ucFacturasVentaEditLin.ExisteVencimientoPago)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        string codEmpresa = (this.vm.EmpresaSeleccionada != null) ? this.vm.EmpresaSeleccionada.CodEmpresa : UcFacturasVentaEdit.DUMMY_VALUE;
                        int codCliente = (this.vm.ClienteSeleccionado != null) ? this.vm.ClienteSeleccionado.Codigo : 1;
                        string ivaCliente = (this.vm.ClienteSeleccionado != null) ? this.vm.ClienteSeleccionado.IVA : string.Empty;

                        FacturaDeVenta cabezal = new FacturaDeVenta();
                        this.ucFacturasVentaEditCab.screenToObject(ref cabezal);
                        string codSerie = !string.IsNullOrWhiteSpace(cabezal.Serie) ? cabezal.Serie : UcFacturasVentaEdit.DUMMY_VALUE;

                        this.ucFacturasVentaEditLin.setValoresPorDefecto(e.Row.Data as FacturaDeVentaLinea, codEmpresa, codCliente, ivaCliente, 
                            cabezal.NroFactura, cabezal.Fecha, codSerie);
                    }
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Leaving a row's edit mode recomputes the invoice total.
        /// </summary>
        private void xamGridLineas_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            this.calcularImporteFactura();
        }

        private void GrdMgrLineas_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            this.calcularImporteFactura();
        }

        /// <summary>
        /// The total is the sum of Importe over the tax rows that the tax control computes from the
        /// current lines. For example, rows of 100 and 22 give 122. It is always shown in the
        /// header, but only a total different from the stored one marks the due dates as stale, so
        /// regenerating the same total keeps them.
        /// </summary>
        private void calcularImporteFactura()
        {
            try
            {
                lock (this)
                {
                    decimal objImporte = this.ucFacturasVentaEditImp.calcularImpuestosFactura(this.ucFacturasVentaEditLin.getFacturaLineas())
                        .Sum(imp => imp.Importe);

                    this.ucFacturasVentaEditCab.setTotalFactura(objImporte);

                    if (this.vm.ImporteSeleccionado != objImporte)
                    {
                        this.vm.ImporteSeleccionado = objImporte;
                        this.isVencimientosGenerados = false;
                    }
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        #endregion

        #region Impuestos y Vencimientos

        /// <summary>
        /// A screen snapshot is taken on every tab change. Index 1 regenerates due dates only when
        /// they are stale. Index 2 refreshes the taxes from the snapshot. These indices depend on
        /// the tab order defined in the XAML.
        /// </summary>
        private void tabControlDetalles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                FacturaDeVenta facturaDeVenta = this.screenToObject();
                int itemSelected = this.tabControlDetalles.SelectedIndex;

                switch(itemSelected)
                {
                    case 1:
                        lock (this)
                        {
                            if(!this.isVencimientosGenerados)
                            {
                                this.generarVencimientosDePago();
                            }
                        }
                        break;
                    case 2:
                        this.ucFacturasVentaEditImp.objectToScreen(facturaDeVenta);
                        break;
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        #endregion

        #region Valores por defecto

        /// <summary>
        /// Payment method and currency are resolved independently: the client's value first, then
        /// the company's. For example, a client with a payment method but no legal currency gets
        /// that payment method and the company's currency. When neither has a value, empty strings
        /// are passed to the header.
        /// </summary>
        private void asignarValoresPorDefecto()
        {
            string formaDePago = string.Empty;
            string moneda = string.Empty;

            // Los datos del cliente seleccionado tienen prioridad sobre los de la empresa.
            if (this.vm.ClienteSeleccionado != null && !string.IsNullOrWhiteSpace(this.vm.ClienteSeleccionado.CodFP))
            {
                formaDePago = this.vm.ClienteSeleccionado.CodFP;
            }

            if (this.vm.ClienteSeleccionado != null && !string.IsNullOrWhiteSpace(this.vm.ClienteSeleccionado.MonedaLegal))
            {
                moneda = this.vm.ClienteSeleccionado.MonedaLegal;
            }

            if (formaDePago == string.Empty && this.vm.EmpresaSeleccionada != null && !string.IsNullOrWhiteSpace(this.vm.EmpresaSeleccionada.EmpFp))
            {
                formaDePago = this.vm.EmpresaSeleccionada.EmpFp;
            }

            if (moneda == string.Empty && this.vm.EmpresaSeleccionada != null && !string.IsNullOrWhiteSpace(this.vm.EmpresaSeleccionada.MonedaLegal))
            {
                moneda = this.vm.EmpresaSeleccionada.MonedaLegal;
            }

            this.ucFacturasVentaEditCab.asignarValoresPorDefecto(formaDePago, moneda);
        }

        /// <summary>
        /// Passes the current company, client and series to the lines control so their defaults
        /// follow the header.
        /// </summary>
        private void actualizarValoresPorDefectoEnLineas()
        {
            this.ucFacturasVentaEditLin.actualizarValoresPorDefectoEnLineas(this.vm.EmpresaSeleccionada, this.vm.ClienteSeleccionado, this.vm.SerieSeleccionada);
        }

        #endregion

        #region Tipo de cambio y prioridad de recálculo de vencimientos

        /// <summary>
        /// Only one exchange-rate request runs at a time. While IsBusy is set, a new request is
        /// dropped, not queued. IsBusy takes the value returned by the header's getTipoDeCambio.
        /// </summary>
        private void getTipoDeCambio()
        {
            try
            {
                if (!this.vm.IsBusy)
                {
                    this.vm.IsBusy = this.ucFacturasVentaEditCab.getTipoDeCambio();
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Reply from the header after a rate lookup. A TipoCambio sender means success: due dates
        /// are regenerated, the rate is pushed to the lines, and their cost centres are checked
        /// against the company. The view model is called directly because the private wrapper skips
        /// the call while IsBusy is set, as it is after getTipoDeCambio. Any other sender clears
        /// IsBusy.
        /// </summary>
        private void ucFacturasVentaEditCab_OnGetTipoDeCambio(object sender, EventArgs e)
        {            
            lock (this)
            {
                if (sender is TipoCambio)
                {
                    this.vm.generarVencimientosDePago(this.screenToObject());
                    this.ucFacturasVentaEditLin.setTipoCambio((sender as TipoCambio).Valor);
                    this.ucFacturasVentaEditLin.validarCentrosDeCostos(this.vm.EmpresaSeleccionada);
                }
                else
                {
                    this.vm.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Skipped while IsBusy is set. The result arrives in
        /// ViewModel_OnGenerarVencimientosDePago.
        /// </summary>
        private void generarVencimientosDePago()
        {
            try
            {
                if (!this.vm.IsBusy)
                {
                    this.vm.generarVencimientosDePago(this.screenToObject());
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// The flag becomes true only when at least one due date was produced. A null or empty list
        /// leaves it false, so the due-date tab tries again the next time it is selected.
        /// </summary>
        private void ViewModel_OnGenerarVencimientosDePago(object sender, EventArgs e)
        {
            try
            {
                FacturaDeVenta facturaDeVenta = sender as FacturaDeVenta;
                
                if (facturaDeVenta != null)
                {
                    this.isVencimientosGenerados = (facturaDeVenta.Vencimientos != null && facturaDeVenta.Vencimientos.Count > 0);
                    this.ucFacturasVentaEditVenc.objectToScreen(facturaDeVenta);
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        #endregion

        #region Llamadas desde la reja o QryWin

        /// <summary>
        /// Used after a save. The invoice stops being new, and both header and lines switch to
        /// editing an existing invoice, limited by whether a payment due date exists.
        /// </summary>
        private void habilitarEdicion(bool existeVencimientoPago)
        {
            this.vm.IsNuevaFactura = false;
            this.ucFacturasVentaEditCab.habilitarEdicion(false, existeVencimientoPago);
            this.ucFacturasVentaEditLin.habilitarEdicion(existeVencimientoPago);
        }

        /// <summary>
        /// Called by the host. For a new invoice, an empty FacturaDeVentaInicial is created so that
        /// existenCambiosPorConfirmar compares against it instead of returning false, and the
        /// header is set again with no due-date restriction. For an existing invoice, the lines are
        /// configured too, and the loaded due dates count as current.
        /// </summary>
        public void habilitarEdicion(bool isNuevaFactura, bool existeVencimientoPago)
        {
            this.vm.IsNuevaFactura = isNuevaFactura;

            this.ucFacturasVentaEditCab.habilitarEdicion(isNuevaFactura, existeVencimientoPago);

            if (isNuevaFactura)
            {
                this.vm.FacturaDeVentaInicial = new FacturaDeVenta();
                this.ucFacturasVentaEditCab.habilitarEdicion(true, false);                
                this.isVencimientosGenerados = false;
            }
            else
            {                
                this.ucFacturasVentaEditLin.habilitarEdicion(existeVencimientoPago);
                this.ucFacturasVentaEditCab.habilitarEdicion(false, existeVencimientoPago);                
                this.isVencimientosGenerados = true;
            }
        }

        /// <summary>
        /// Preselects the company for a new invoice. The header is filled as for a new invoice. A
        /// null company is ignored.
        /// </summary>
        public void setEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            if (empresaBCtl != null)
            {
                this.vm.EmpresaSeleccionada = empresaBCtl;
                this.ucFacturasVentaEditCab.setCodigoEmpresaBCtl(empresaBCtl.CodEmpresa);
                this.ucFacturasVentaEditCab.setEmpresaInfo(empresaBCtl, true);
            }
        }

        public void setFacturaBloqueada()
        {
            this.ucFacturasVentaEditCab.setFacturaBloqueada();
        }

        /// <summary>
        /// Loading is asynchronous. The invoice appears on screen only when
        /// ViewModel_OnReadFacturaDeVenta runs.
        /// </summary>
        public void editFacturaVentaSeleccionada(FacturaDeVenta facturaDeVentaCabezal)
        {
            this.vm.editFacturaVentaSeleccionada(facturaDeVentaCabezal);
        }

        /// <summary>
        /// Decides whether the loaded invoice may be modified, then fills the screen. For one
        /// particular database owner, a posted invoice, an invoice dated before the first day of
        /// the current month, or a blocked invoice is read-only. For every other owner, only the
        /// block date matters. An unposted, unblocked invoice from last month is therefore editable
        /// for other owners but not for that one.
        /// </summary>
        private void ViewModel_OnReadFacturaDeVenta(object sender, EventArgs e)
        {
            try
            {
                FacturaDeVenta objFacturaDeVenta = sender as FacturaDeVenta;

                if (objFacturaDeVenta != null)
                {
                    if (Zalvovex.BrickControl.Auxiliares.UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                    {
                        // A date different from the DateUtil null-date value means the field is
                        // set.
                        if (objFacturaDeVenta.FechaContabilizacion != Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus)
                        {
                            vm.ModificarFacturaContabilizada = false;
                        }
                        else
                        {
                            // The first day of the current month is built from UTC time.
                            DateTime primerDiaMesActual = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);

                            if (objFacturaDeVenta.Fecha < primerDiaMesActual)
                            {
                                vm.ModificarFacturaContabilizada = false;
                            }
                            else
                            {
                                if (objFacturaDeVenta.FechaBloqueo != Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus)
                                {
                                    vm.ModificarFacturaContabilizada = false;
                                }
                                else
                                {
                                    vm.ModificarFacturaContabilizada = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (objFacturaDeVenta.FechaBloqueo != Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus)
                        {
                            vm.ModificarFacturaContabilizada = false;
                        }
                        else
                        {
                            vm.ModificarFacturaContabilizada = true;
                        }
                    }

                    this.objectToScreen(objFacturaDeVenta);
                }
            }
            catch (Exception exc)
            {
                this.vm.InformException = exc;
            }
        }

        /// <summary>
        /// Lookup lists supplied by the host are forwarded to the sub-control that displays them.
        /// </summary>
        public void setTiposDocumentos(ObservableCollection<KeyValuePair<object, object>> tiposDocumentos)
        {
            this.ucFacturasVentaEditVenc.setTiposDocumentos(tiposDocumentos);
        }

        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            this.ucFacturasVentaEditImp.setTiposIva(tiposIvaContainer);
        }

        #endregion

        #region Acceso a la GUI

        /// <summary>
        /// The view model selections are stored before the sub-controls are filled. Any selection
        /// handler that runs while the header is filled then finds the values unchanged and takes
        /// its early return. Storing the total means a recomputation that gives the same amount
        /// does not mark the due dates stale.
        /// </summary>
        private void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
            this.vm.EmpresaSeleccionada = facturaDeVenta.EmpresaFacVenta;
            this.vm.ClienteSeleccionado = facturaDeVenta.ClienteFacVenta;
            this.vm.SerieSeleccionada = facturaDeVenta.Serie;
            this.vm.FormaDePagoSeleccionada = facturaDeVenta.FormaPago;
            this.vm.MonedaSeleccionada = facturaDeVenta.MonedaOrigen;
            this.vm.ImporteSeleccionado = facturaDeVenta.ImpTotalMOrigen;
            this.vm.FechaSeleccionada = facturaDeVenta.Fecha;

            this.ucFacturasVentaEditCab.objectToScreen(facturaDeVenta);
            this.ucFacturasVentaEditLin.objectToScreen(facturaDeVenta);
            this.ucFacturasVentaEditVenc.objectToScreen(facturaDeVenta);
            this.ucFacturasVentaEditImp.objectToScreen(facturaDeVenta);
        }

        /// <summary>
        /// Builds a new invoice from header, lines and due dates. The tax control is not read,
        /// because taxes are derived from the lines.
        /// </summary>
        private FacturaDeVenta screenToObject()
        {
            FacturaDeVenta facturaVenta = new FacturaDeVenta();

            this.ucFacturasVentaEditCab.screenToObject(ref facturaVenta);
            this.ucFacturasVentaEditLin.screenToObject(ref facturaVenta);
            this.ucFacturasVentaEditVenc.screenToObject(ref facturaVenta);

            return facturaVenta;
        }

        #endregion        

        #region métodos IUserControlManager

        /// <summary>
        /// Releases nothing and always reports success to the screen manager.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Returns the element Name as set in XAML or by the host.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }

        #endregion

        /// <summary>
        /// Restyles every control under Content. Calls made before Loaded do nothing, and
        /// UserControl_Loaded calls this method itself once loaded is true.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }
    }
}
