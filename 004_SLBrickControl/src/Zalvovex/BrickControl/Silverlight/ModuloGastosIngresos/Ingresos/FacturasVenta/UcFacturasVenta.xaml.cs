/*
 * Hosts the sales invoice screen as a list view and an edit view placed in two slots of a
 * transition control. On first load it starts the view model's global-data requests, and the list
 * loads invoices only when those finish. The new, edit and double-click actions build a fresh edit
 * control in slot 1 and show it; closing it returns to slot 0. Dispose asks for confirmation when
 * the active edit form has unsaved changes. The answer is handled in OnMessageBoxClosed, and a
 * save-then-close finishes in the save handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Facturacion;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public partial class UcFacturasVenta : UserControl, IUserControlManager
    {
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("Desea guardar los cambios antes de continuar?");
        /// <summary>
        /// Slot 0 holds the list and slot 1 the current edit form.
        /// </summary>
        private ZalvovexTransitionControl transitionControl;
        private FacturasVentaViewModel vm;
        private UcFacturasVentaList ucFacturasVentaList;
        private UcFacturasVentaEdit ucFacturasEdit;
        /// <summary>
        /// Guards UserControl_Loaded, since Loaded can fire again when the control is re-added to
        /// the visual tree. regionalizar also checks it.
        /// </summary>
        private bool loaded;
        private bool isEditFormActive;
        /// <summary>
        /// Set only when the user chooses to save while the screen is closing. It makes the next
        /// save close the screen instead of refreshing the list.
        /// </summary>
        private Boolean isClosing;

        public UcFacturasVenta()
        {
            this.InitializeComponent();
            this.vm = (FacturasVentaViewModel)this.Resources["ViewModel"];
            this.transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
            this.isEditFormActive = false;
            isClosing = false;
            this.loaded = false;
        }
        public string ScreenId { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                    return;
                this.loaded = true;
                // Set before regionalizar runs. At that point loaded is already true, so the
                // styling pass over the controls takes place.
                this.vm.FacturasHeader = Utility.Translator.Translate("Listado de Facturas");

                regionalizar();
                this.ucFacturasVentaList = new UcFacturasVentaList(this.ScreenId);
                this.ucFacturasVentaList.CellDoubleClickEvent += new EventHandler<Presentation.GridManager.GridManager.DoubleClickRowEventArgs>(ucFacturasVentaList_CellDoubleClickEvent);
                this.ucFacturasVentaList.ButtonNuevaClickEvent += new EventHandler<RoutedEventArgs>(ucFacturasVentaList_ButtonNuevaClickEvent);
                this.ucFacturasVentaList.ButtonEditClickEvent += new EventHandler<RoutedEventArgs>(ucFacturasVentaList_ButtonEditClickEvent);
                // The list is put into a waiting state first. It loads invoices only when
                // ViewModel_OnEndCargaDatosGlobales runs.
                this.ucFacturasVentaList.esperarCargaDatosGlobales();
                // Must come before cargarDatosGlobales, which starts the service requests.
                this.vm.init(Dispatcher, this.ScreenId);
                this.vm.cargarDatosGlobales();
                this.vm.OnEndCargaDatosGlobales += new EventHandler<EventArgs>(ViewModel_OnEndCargaDatosGlobales);

                this.transitionControl.addItem(this.ucFacturasVentaList);
                // A placeholder fills slot 1 so that showFacturaVentaEdit can replace it later
                // with setItemAt(1, ...).
                this.transitionControl.addItem(new object());
                this.LayoutContent.Children.Add(this.transitionControl);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void ViewModel_OnEndCargaDatosGlobales(object sender, EventArgs e)
        {
            this.ucFacturasVentaList.loadFacturasDeVenta();            
        }

        private void ucFacturasVentaList_CellDoubleClickEvent(object sender, Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            editFacturaVentaSeleccionada();
        }
        private void ucFacturasVentaList_ButtonNuevaClickEvent(object sender, RoutedEventArgs e)
        {
            showFacturaVentaEdit(true, false, null);
        }
        private void ucFacturasVentaList_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            editFacturaVentaSeleccionada();
        }
        /// <summary>
        /// Does nothing when no invoice is selected.
        /// </summary>
        private void editFacturaVentaSeleccionada()
        {
            try
            {
                FacturaDeVenta factura = this.ucFacturasVentaList.getFacturaVentaSeleccionada();
                if (factura != null)
                {                    
                    // Must run before the call below, because showFacturaVentaEdit creates the
                    // ucFacturasEdit instance that the next line fills with the invoice.
                    showFacturaVentaEdit(false, factura.ExisteVencimientoPago, null);
                    this.ucFacturasEdit.editFacturaVentaSeleccionada(factura);                    
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Every call discards the previous edit control and builds a new one with fresh event
        /// subscriptions. The company is applied only to new invoices.
        /// </summary>
        private void showFacturaVentaEdit(bool isNuevaFactura, bool existeVencimientoPago, Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresaBCtl)
        {
            try
            {
                this.ucFacturasEdit = new UcFacturasVentaEdit();
                this.ucFacturasEdit.habilitarEdicion(isNuevaFactura, existeVencimientoPago);
                
                if (isNuevaFactura && empresaBCtl != null)
                    this.ucFacturasEdit.setEmpresaBCtl(empresaBCtl);

                // For one specific database owner, compared in upper case, new invoices open
                // locked.
                if (BrickControl.Auxiliares.UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                {
                    if (isNuevaFactura)
                    {
                        this.ucFacturasEdit.setFacturaBloqueada();
                    }
                }

                // These may still be null if the global data has not arrived yet.
                this.ucFacturasEdit.setTiposDocumentos(this.vm.TiposDocumentos);
                this.ucFacturasEdit.setTiposIva(this.vm.TiposIva);
                this.ucFacturasEdit.OnSaveFacturaDeVenta += new EventHandler<EventArgs>(ucFacturasEdit_OnSaveFacturaDeVenta);
                this.ucFacturasEdit.OnDeleteFacturaDeVenta += new EventHandler<EventArgs>(ucFacturasEdit_OnDeleteFacturaDeVenta);
                this.ucFacturasEdit.OnCloseFacturaDeVenta += new EventHandler<RoutedEventArgs>(ucFacturasEdit_ButtonCerrarClickEvent);
                this.ucFacturasEdit.OnNewFacturaDeVenta += new EventHandler<RoutedEventArgs>(ucFacturasEdit_OnNewFacturaDeVenta);
                
                this.transitionControl.setItemAt(1, this.ucFacturasEdit);
                // The animation settings are read from ScreenManager again each time, so changes
                // made since construction take effect.
                this.transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                this.transitionControl.mostrar(1);              
                this.isEditFormActive = true;

            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// The sender carries the company for the new invoice. A sender of another type yields null
        /// through the as cast.
        /// </summary>
        private void ucFacturasEdit_OnNewFacturaDeVenta(object sender, RoutedEventArgs e)
        {
            if (sender != null)
                showFacturaVentaEdit(true, false, (sender as Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl));
            else
                showFacturaVentaEdit(true, false, null);
        }
        /// <summary>
        /// Normally refreshes the saved invoice in the list. After the user chose Yes in the close
        /// confirmation, the save finishes by closing the screen instead.
        /// </summary>
        private void ucFacturasEdit_OnSaveFacturaDeVenta(object sender, EventArgs e)
        {
            if (!this.isClosing)
                this.ucFacturasVentaList.actualizarListado(sender as FacturaDeVenta);
            else
                this.vm.Close();  
        }        
        private void ucFacturasEdit_OnDeleteFacturaDeVenta(object sender, EventArgs e)
        {
            this.ucFacturasVentaList.eliminarDeListado(sender as FacturaDeVenta);
        }

        /// <summary>
        /// Restores the header, goes back to the list in slot 0 and marks the edit form as
        /// inactive. This affects whether Dispose asks for confirmation.
        /// </summary>
        private void ucFacturasEdit_ButtonCerrarClickEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                this.vm.FacturasHeader = Utility.Translator.Translate("Facturas de Venta"); 
                this.transitionControl.mostrarAnterior();
                this.isEditFormActive = false;               
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Returns true when the screen can close at once. It returns false when the active edit
        /// form has unsaved changes. In that case a Yes/No dialog is shown and the close is
        /// completed later by OnMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool pasarAntorFunc = true;
            if (this.isEditFormActive && this.ucFacturasEdit != null && this.ucFacturasEdit.existenCambiosPorConfirmar())
            {
                pasarAntorFunc = false;
                ChWinZalvovexMessageBox mb = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, Constantes.InformMessageType.Information, Constantes.InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.OkButton, false);
                mb.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosed);
                mb.Show();
            }
            return pasarAntorFunc;
        }

        /// <summary>
        /// Yes saves, and the screen closes from ucFacturasEdit_OnSaveFacturaDeVenta once the save
        /// is reported. No closes the screen and drops the changes. Cancel leaves the screen open.
        /// </summary>
        void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        this.isClosing = true;
                        this.ucFacturasEdit.guardarFacturaDeVenta();                        
                        break;
                    case MessageBoxResult.No:
                        this.vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
            
        }
        public string getName()
        {
            return this.Name;
        }
        /// <summary>
        /// Styling runs only after the first load, once the child controls have been built.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
                Estilizar.recorrerControles(this.Content);
        }
     }
}
