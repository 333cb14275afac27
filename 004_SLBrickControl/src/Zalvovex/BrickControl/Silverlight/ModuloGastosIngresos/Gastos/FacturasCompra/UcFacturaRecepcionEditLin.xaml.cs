/*
 * Shows the lines of a purchase invoice built from material receptions, with a
 * FacturaRecepcionEditLinViewModel taken from the XAML resources. Callers must run init() after
 * construction to create the GridManager and hook cell clicks; objectToScreen fills the grid only
 * after that. Adding receptions needs company, provider and currency; when any is missing,
 * OnFaltanDatos reports which ones, carried in FaltanDatosArgs. While ExisteVencimientoPago is
 * true, editing is locked: the add and refresh buttons, line deletion, the context menu item and
 * the edit flags of an opened reception screen. Clicking a reception number opens that reception's
 * edit screen if the user may reach it, and its saves or deletes are relayed as
 * OnRecepcionModificada.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Silverlight.Busquedas.GastosIngresos;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core.Seguridad;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using System.Windows.Browser;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturaRecepcionEditLin : UserControl, IUserControlManager
    {
        private FacturaRecepcionEditLinViewModel vm;
        private bool loaded;

        public event EventHandler<FaltanDatosArgs> OnFaltanDatos;

        public event EventHandler<EventArgs> OnExistenRecepcionesAsociadas;

        public event EventHandler<EventArgs> OnRecargarRecepciones;

        public event EventHandler<EventArgs> OnRecepcionModificada;

        public GridManager GrdMgrLineas { get { return vm.GrdMgr; } }

        public bool ExistenRecepcionesAsociadas { get { return vm.ExistenRecepcionesAsociadas; } }


        public UcFacturaRecepcionEditLin()
        {
            this.InitializeComponent();
            // The "ViewModel" resource must be a FacturaRecepcionEditLinViewModel or this cast
            // throws.
            vm = (FacturaRecepcionEditLinViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher, ScreenId);
            this.loaded = false;
        }

        /// <summary>
        /// Order matters: the grid manager must exist before initGridLineas configures it and
        /// before CellClicked is hooked on its grid.
        /// </summary>
        public void init()
        {
            vm.GrdMgr = new GridManager(xamGridLineas);
            // The event's delegate is passed as it is now; since delegates are immutable, handlers
            // added to OnExistenRecepcionesAsociadas after init are not seen by the view model.
            vm.initGridLineas(OnExistenRecepcionesAsociadas);
            vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox msgBox = new UcZalvovexMessageBox();
                msgBox.showChildWindow(ex.Message);
            }
        }

        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
        {
            vm.actualizarValoresClaveEnLineas(empresaBCtl, proveedorBCtl, nroFactura, fechaFactura);
        }

        public void actualizarCodigoMoneda(string codMoneda)
        {
            vm.CodMoneda = codMoneda;
        }

        private void buttonAgregarRecepciones_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A company code that is blank, a provider code of zero or less, or a blank
                // currency counts as missing data.
                if (string.IsNullOrWhiteSpace(vm.CodEmpresa) || vm.CodProveedor <= 0 || string.IsNullOrWhiteSpace(vm.CodMoneda))
                {
                    if (OnFaltanDatos != null)
                    {
                        // Example: CodEmpresa "", CodProveedor 0, CodMoneda set gives Empresa
                        // true, Proveedor true, Moneda false. With no subscriber this branch falls
                        // through and the window still opens.
                        OnFaltanDatos(this, new FaltanDatosArgs { Empresa = string.IsNullOrWhiteSpace(vm.CodEmpresa), Proveedor = vm.CodProveedor <= 0, Moneda = string.IsNullOrWhiteSpace(vm.CodMoneda) });
                        return;
                    }
                }

                // Receptions already associated but not yet saved are handed to the window along
                // with the key values.
                var childWin = new ChildWinRecepciones(vm.CodEmpresa, vm.CodProveedor, vm.CodMoneda, vm.recepcionesAsocSinPersistir());
                childWin.ConfirmDone += new EventHandler(childWinRecepciones_ConfirmDone);
                childWin.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void childWinRecepciones_ConfirmDone(object sender, EventArgs e)
        {
            // The window passes the chosen receptions as sender; a sender of another type becomes
            // null here.
            vm.agregarRecepcionesMateriales(sender as List<FacturaDeCompra>);
        }

        private void buttonRefreshRecepciones_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Subscribers are told first, with sender true and null args, and the current
                // subscriber list is then passed to the reload.
                if (OnRecargarRecepciones != null)
                    OnRecargarRecepciones(true, null);

                vm.recargarRecepcionesMateriales(OnRecargarRecepciones);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public bool ExisteVencimientoPago { get { return vm.ExisteVencimientoPago; } }

        /// <summary>
        /// Deletion follows the payment-due flag. Each call subscribes the opening handler again,
        /// which then removes itself on its first run.
        /// </summary>
        private void enableDeleteLines()
        {
            vm.GrdMgr.AllowDelete = !vm.ExisteVencimientoPago;
            if (vm.GrdMgr.ContextMenu != null)
                vm.GrdMgr.ContextMenu.Opening += GrdMgrContextMenu_Opening;
        }


        private void GrdMgrContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            try
            {
                // The handler unsubscribes itself, so it runs once per subscription; it cancels
                // this opening and sets the second menu item's enabled state.
                vm.GrdMgr.ContextMenu.Opening -= GrdMgrContextMenu_Opening;
                e.Cancel = true;
                (vm.GrdMgr.ContextMenu.Items[1] as XamMenuItem).IsEnabled = !vm.ExisteVencimientoPago;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Acts only when the pointer is over the hyperlink in the reception number cell,
                // so clicks elsewhere in that cell are ignored.
                if (e.Cell.Column.Key == "NroRecepcion" && (e.Cell.Control.Content as HyperlinkButton).IsMouseOver == true)
                {
                    FacturaDeRecepcionLin facturaDeRecepcionLin = vm.GrdMgr.GetSelectedObject() as FacturaDeRecepcionLin;
                    if (facturaDeRecepcionLin != null)
                    {
                        // Access is checked for the reception-of-materials screen; its Key becomes
                        // the id of the new screen tab.
                        KeyValuePair<string, bool> hasAccessToRecepcionesDeMateriales = hasAccessToScreen("B060103");
                        if (hasAccessToRecepcionesDeMateriales.Value == true)
                        {
                            UcRecepcionEdit ucRecDeMateriales = new UcRecepcionEdit();
                            ucRecDeMateriales.edicionExterna(hasAccessToRecepcionesDeMateriales.Key);
                            ucRecDeMateriales.OnSaveRecepcionDeMateriales += UcRecepcionEdit_OnChangedRecepcionDeMateriales;
                            ucRecDeMateriales.OnDeleteRecepcionDeMateriales += UcRecepcionEdit_OnChangedRecepcionDeMateriales;
                            ContenedorPantallasManager.addPantalla(ucRecDeMateriales, hasAccessToRecepcionesDeMateriales.Key, Translator.Translate("Recepción de Materiales"));
                            // The reception is editable only when no payment is due. The last flag
                            // also requires more than one invoice line.
                            ucRecDeMateriales.editRecepcionDeMateriales(facturaDeRecepcionLin.CodEmpresa, "A", facturaDeRecepcionLin.CodProveedor, facturaDeRecepcionLin.NroRecepcion,
                                                                        facturaDeRecepcionLin.FechaRecepcion, !vm.ExisteVencimientoPago, !vm.ExisteVencimientoPago && vm.ContainerFacturaDeRecepcionLin != null &&  vm.ContainerFacturaDeRecepcionLin.Count > 1);

                         }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Save and delete of the opened reception both surface as one notification with null
        /// sender and args.
        /// </summary>
        private void UcRecepcionEdit_OnChangedRecepcionDeMateriales(object sender, EventArgs e)
        {
            if (OnRecepcionModificada != null)
                OnRecepcionModificada(null, null);
        }

        /// <summary>
        /// Looks up the group by the first three characters of screenId, then searches its children
        /// depth-first for an active node with that Tag. Example: "B060103" in group "B06", found
        /// node with Count 2, gives ("B0601033", true). Not found gives (screenId, false); a
        /// missing group gives the default pair, whose Value is false.
        /// </summary>
        private KeyValuePair<string, bool> hasAccessToScreen(string screenId)
        {
            KeyValuePair<string, bool> hasAccess = new KeyValuePair<string, bool>();

            NodoInfoBCtl nodoInfoBCtlGroup;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodoInfoBCtlGroup))
            {
                NodoInfoBCtl nodoInfoBCtl = null;
                // The for step assigns the result and then increments, so each child is searched
                // until a node is found or the children run out.
                for (int i = 0; i < nodoInfoBCtlGroup.Hijos.Count && nodoInfoBCtl == null; nodoInfoBCtl = getNodoScreenId(screenId, nodoInfoBCtlGroup.Hijos[i]), i++)
                     ;
                if (nodoInfoBCtl != null)
                    hasAccess = new KeyValuePair<string, bool>(screenId + (nodoInfoBCtl.Count + 1).ToString(), true);
                else
                    hasAccess = new KeyValuePair<string, bool>(screenId, false);
            }

            return hasAccess;
        }

        /// <summary>
        /// Recursive depth-first search; a matching Tag counts only if IsActivo, otherwise the
        /// search goes on into that node's children.
        /// </summary>
        private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl nodo = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo == true)
                nodo = nodoInfoBCtl;
            else
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodo == null; nodo = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]), i++)
                    ;
            return nodo;
        }
        public void setFacturaConfirmada()
        {
            vm.setFacturaConfirmada();
            // After confirmation the delete rules are reapplied from the view model's payment-due
            // state.
            enableDeleteLines();
        }

        public bool existenCambiosEnLineas()
        {
            return vm.GrdMgr != null && vm.GrdMgr.HasDataChanged;
        }

        public BusinessContainer<FacturaDeRecepcionLin> getFacturaLineas()
        {
            return vm.ContainerFacturaDeRecepcionLin;
        }

        public bool isValidFacturaDeCompraLin(out string error)
        {
            return vm.isValidFacturaDeCompraLin(out error);
        }

        /// <summary>
        /// True disables adding and refreshing receptions and stores the payment-due flag that
        /// later locks deletion and reception editing.
        /// </summary>
        public void habilitarEdicion(bool existeVencimientoPago)
        {
            vm.ExisteVencimientoPago = existeVencimientoPago;
            buttonAgregarRecepciones.IsEnabled = !existeVencimientoPago;
            buttonRefreshRecepciones.IsEnabled = !existeVencimientoPago;
        }

        public void setTipoCambio(decimal tipoCambio)
        {
            vm.setTipoCambio(tipoCambio);
        }


        public decimal getTipoCambioPromedioEnRecepciones()
        {
            return vm.TipoCambioPromedioEnRecepciones;
        }

        public void setFocus()
        {
            buttonAgregarRecepciones.Focus();
        }

        /// <summary>
        /// Header values are copied even before init; the grid is filled and the delete rules
        /// applied only once GrdMgr exists.
        /// </summary>
        public void objectToScreen(FacturaDeCompra facturaDeRecepcion)
        {
            vm.CodEmpresa = facturaDeRecepcion.Empresa;
            vm.CodProveedor = facturaDeRecepcion.CodProveedor;
            vm.CodMoneda = facturaDeRecepcion.MonedaOrigen;
            vm.NroFactura = facturaDeRecepcion.NroFactura;
            vm.setTipoCambio(facturaDeRecepcion.TipoCambio);

            if (vm.GrdMgr != null)
            {
                vm.objectToScreen(facturaDeRecepcion);
                enableDeleteLines();
            }
        }

        public void screenToObject(ref FacturaDeCompra facturaDeRecepcion)
        {
            vm.screenToObject(ref facturaDeRecepcion);
        }

        public bool Dispose()
        {
            // Nothing is released; it always reports success.
            return true;
        }

        public string getName()
        {
            return Name;
        }

        public void regionalizar()
        {
            if (loaded)
                Estilizar.recorrerControles(this.Content);
        }
        public string ScreenId { get; set; }
    }

    /// <summary>
    /// Each flag is true when that value is missing for adding receptions.
    /// </summary>
    public class FaltanDatosArgs : EventArgs
    {
        public bool Empresa { get; set; }
        public bool Proveedor { get; set; }
        public bool Moneda { get; set; }
    }
}
