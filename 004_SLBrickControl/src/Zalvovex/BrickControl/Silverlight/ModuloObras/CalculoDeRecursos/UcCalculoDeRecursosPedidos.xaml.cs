/*
 * Code-behind for a control that lists the purchase orders related to a resource calculation node
 * and opens a clicked order in an editor screen. The constructor takes the view model from the
 * XAML resources and gives it the dispatcher and the node. On Loaded, the grid manager is attached
 * to the grid and configured, the orders are requested, and cell clicks are subscribed. A click on
 * the order hyperlink checks the user's screen tree and, if access is found, adds a purchase order
 * edit screen and loads the order into it. Exceptions are reported through the view model's
 * InformException.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.GridManager;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Auxiliares;




namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
	public partial class UcCalculoDeRecursosPedidos : UserControl
	{
        public event EventHandler OnSelected;
        private CalculoDeRecursosPedidosViewModel vm;

        public UcCalculoDeRecursosPedidos(NodoCalculoRecursoN1 nodoCalculoRecursoN1)
		{
			this.InitializeComponent();
            Loaded += UcCalculoDeRecursosPedidos_Loaded;

            // The view model comes from the XAML resource named "ViewModel", so the bound instance
            // and this field are the same object; the node is stored before Loaded starts the
            // query that reads it.
            this.vm = Resources["ViewModel"] as CalculoDeRecursosPedidosViewModel;
            vm.init(Dispatcher);
            vm.nodoCalculoRecursoN1 = nodoCalculoRecursoN1;
		}

        void UcCalculoDeRecursosPedidos_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Order matters: the grid manager must exist before it is configured, and the
                // columns are defined before the load whose callback binds the rows.
                Estilizar.recorrerControles(Content);
                vm.GrdMgrCalculoDeRecursosPedidos = new GridManager(xamGridPedidosRelacionados);
                vm.initGrdMgrCalculoDeRecursosPedidos();

                vm.loadPedidosDeCompraRelacionados();
                xamGridPedidosRelacionados.CellClicked += xamGridPedidosRelacionados_CellClicked;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region Eventos

        private void xamGridPedidosRelacionados_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Only a click on the order number column while its hyperlink is under the mouse
                // opens the order, so a click elsewhere in that cell does nothing.
                if (e.Cell.Column.Key == CalculoDeRecursosPedidosViewModel.COL_PEDIDO_NUMERO && (((ContentControl)e.Cell.Control).Content as HyperlinkButton).IsMouseOver)
                {
                    // The order comes from the selected row, not from the clicked cell; a null
                    // selection is ignored.
                    NodoCalculoRecursoN1 nodoCalculoRecursoN1 = (NodoCalculoRecursoN1)vm.GrdMgrCalculoDeRecursosPedidos.GetSelectedObject();
                    if (nodoCalculoRecursoN1 != null)
                    {
                        editarPedidoRelacionado(nodoCalculoRecursoN1);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void editarPedidoRelacionado(NodoCalculoRecursoN1 nodoCalculoRecursoN1)
        {
            try
            {
                if (nodoCalculoRecursoN1 != null)
                {
                    // Access is granted only when an active node with this screen id exists in the
                    // user's screen tree; in that case the returned key names the new screen
                    // instance.
                    KeyValuePair<string, bool> keyValuePair = hasAccessToScreen("B120104");
                    if (keyValuePair.Value)
                    {
                        Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra.UcPedidoDeCompraEdit ucPedidoDeCompraEdit = new Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra.UcPedidoDeCompraEdit();
                        // The screen is registered under the generated key before the order is
                        // loaded into it, using the order's company code, the order document type
                        // and its editable code.
                        ucPedidoDeCompraEdit.edicionExterna(keyValuePair.Key);
                        ContenedorPantallasManager.addPantalla(ucPedidoDeCompraEdit, keyValuePair.Key, Utility.Translator.Translate("Pedido de Compra"));
                        ucPedidoDeCompraEdit.editPedidoDeCompra(nodoCalculoRecursoN1.PedidoEmpresaCodigo, PedidoDeCompra.TIPO_DOC_PEDIDO, nodoCalculoRecursoN1.PedidoCodigoEditable);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Gets if exist screen with access
        /// </summary>
        /// <param name="screenId">Screen id</param>
        private KeyValuePair<string, bool> hasAccessToScreen(string screenId)
        {
            KeyValuePair<string, bool> keyValuePair = new KeyValuePair<string, bool>();

            NodoInfoBCtl nodoInfoBCtl = null;
            // The first three characters of the id select the top-level entry, and an id shorter
            // than three characters makes Substring throw. If no entry matches, the default pair
            // is returned, with a null key and false.
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodoInfoBCtl))
            {
                NodoInfoBCtl nodoScreenId = null;
                // Children are searched in order, and the loop stops at the first match.
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoScreenId == null; i++)
                {
                    nodoScreenId = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]);
                }
                if (nodoScreenId != null)
                {
                    // The key is the screen id followed by the matched node's Count plus one; with
                    // Count 2, the key ends in "3".
                    keyValuePair = new KeyValuePair<string, bool>(screenId + (nodoScreenId.Count + 1), true);
                }
                else
                {
                    // When no active screen is found, the plain id comes back with false, so no
                    // screen is opened.
                    keyValuePair = new KeyValuePair<string, bool>(screenId, false);
                }
            }
            return keyValuePair;
        }

        /// <summary>
        /// Gets node screen id
        /// </summary>
        /// <param name="screenId">Screen id</param>
        /// <param name="nodoInfoBCtl">Node of screens</param>
        private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl nodoInicial = null;
            // Searches depth-first, checking each node before its children; a node that matches
            // the id but is inactive is not returned, though its children are still searched.
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
            {
                nodoInicial = nodoInfoBCtl;
            }
            else {
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoInicial == null; i++)
                {
                    nodoInicial = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]);
                }
            }

            return nodoInicial;
        }

        #endregion Eventos

    }
}
