/*
 * Lists pending purchase-order lines for one company, supplier and currency, so the user can enter
 * quantities to receive and confirm a selection. The constructor sizes the control, seeds the view
 * model from the XAML resources and wires the grid events. Loaded builds the GridManager and grid
 * once and, when CargarDatosGrid is on, loads the lines; F3 and the search button reload them. If
 * an edited CantARecibir exceeds the pending quantity, the user must confirm, and a refusal resets
 * it to 0. Aceptar raises OnAceptar with the view model's selection and closes a hosting
 * ChildWindow with true, while Cancelar closes it with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Presentation.Controls;
using Utility;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos;
using Zalvovex.BrickControl.Presentation.Util;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Linq;


namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPCompraPendientes : UserControl, IUserControlManager
    {
        /// <summary>
        /// Raised only from Aceptar_Click, before the dialog closes; Cancelar_Click never raises
        /// it.
        /// </summary>
        public event EventHandler<PCompraPendientesAceptarArgs> OnAceptar;

        private PCompraPendientesViewModel vm;
        /// <summary>
        /// Set by the first Loaded event; it keeps the grid setup from repeating and gates
        /// regionalizar.
        /// </summary>
        private Boolean loaded;

        private String TITLE_INFO = Translator.Translate("Información");
        private String MESSAGE_CANTARECIBIR = Translator.Translate("La cantidad recibida supera la cantidad pedida. ¿Confirma?");

        #region constructors

        /// <summary>
        /// A width or height of 0, the default, leaves that dimension unset here.
        /// </summary>
        public UcPCompraPendientes(string codEmpresa, int codProveedor, string codMoneda, double width = 0, double height = 0)
        {
            if (width != 0) this.Width = width;
            if (height != 0) this.Height = height;

            InitializeComponent();

            // Must follow InitializeComponent, because the ViewModel resource only exists once the
            // XAML is loaded.
            this.vm = (PCompraPendientesViewModel)Resources["ViewModel"];
            this.vm.init(this.Dispatcher);

            this.loaded = false;
            this.vm.CodEmpresa = codEmpresa;
            this.vm.CodProveedor = codProveedor;
            this.vm.CodMoneda = codMoneda;

            // The grid handlers are wired here, once per instance, so they are in place before
            // Loaded runs.
            this.xamGridPedidos.InitializeRow += new EventHandler<InitializeRowEventArgs>(xamGridPedidos_InitializeRow);
            this.xamGridPedidos.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(xamGridPedidos_CellEnteredEditMode);
            this.xamGridPedidos.CellClicked += new EventHandler<CellClickedEventArgs>(xamGridPedidos_CellClicked);
        }

        #endregion

        #region Methods from Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the visual tree; this
                // guard stops the GridManager and grid from being rebuilt.
                if (this.loaded)
                {
                    return;
                }

                this.loaded = true;

                regionalizar();

                // The GridManager must exist before initGrid and before cell clicks call
                // GetSelectedObject.
                this.vm.GrdMgr = new GridManager(this.xamGridPedidos);
                this.vm.initGrid();
                // With CargarDatosGrid off, the grid stays empty until F3 or the search button.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    this.vm.loadPCompraPendientes();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    this.vm.loadPCompraPendientes();
                    break;
            }
        }

        private void xamGridPedidos_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Highlights the editable CantARecibir cell of each data row and passes the row's
                // line to setImgAsignacionDeCosto; summary rows and rows without data are skipped.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    e.Row.Cells["CantARecibir"].Style = Resources["CellStyleHighLight"] as Style;
                    vm.setImgAsignacionDeCosto(e.Row.Data as PedidoDeCompraPendiente);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void xamGridPedidos_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // Runs each time a CantARecibir cell enters edit mode while a line is selected.
                // The line is captured at this point, so the later check applies to the line being
                // edited.
                if (e.Cell.Column.Key == "CantARecibir" && vm.LineaSeleccionada != null)
                {
                    var pedidoDeCompraPendiente = vm.LineaSeleccionada;
                    if (e.Editor is XamNumericInput)
                    {
                        (e.Editor as XamNumericInput).LostFocus += (numSender, numArgs) =>
                        {
                            // Checked when the numeric editor loses focus. For example, 12 to
                            // receive against 10 pending asks for confirmation, while 10 or less
                            // passes without a prompt.
                            if (pedidoDeCompraPendiente.CantARecibir > pedidoDeCompraPendiente.CantPendiente)
                            {
                                var msgBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_CANTARECIBIR,
                                               InformMessageType.Information, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.Yes);

                                msgBox.OnChWinZalvovexMessageBoxClosed += (result) =>
                                {
                                    // Any answer other than Yes resets the quantity to 0 and marks
                                    // the line as Modified.
                                    if (result != MessageBoxResult.Yes)
                                    {
                                        pedidoDeCompraPendiente.CantARecibir = 0;
                                        pedidoDeCompraPendiente.PersistenceState = PersistenceStateEnum.Modified;
                                    }
                                };

                                msgBox.Show();
                            }
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.vm.loadPCompraPendientes();
        }

        /// <summary>
        /// Passes the view model's PCompraPendientesSel to subscribers, then sets DialogResult true
        /// when the direct parent is a ChildWindow; with another parent the control stays open.
        /// </summary>
        private void Aceptar_Click(object sender, RoutedEventArgs e)
        {
            if (OnAceptar != null)
            {
                OnAceptar(this, new PCompraPendientesAceptarArgs() { PCompraPendientesSel = vm.PCompraPendientesSel });
            }

            if (Parent is ChildWindow)
            {
                (Parent as ChildWindow).DialogResult = true;
            }
        }

        /// <summary>
        /// Closes a hosting ChildWindow with false without raising OnAceptar; with another parent
        /// it does nothing.
        /// </summary>
        private void Cancelar_Click(object sender, RoutedEventArgs e)
        {
            if (Parent is ChildWindow)
            {
                (Parent as ChildWindow).DialogResult = false;
            }
        }

        private void xamGridPedidos_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // The line comes from the grid manager's selection. A null line, like missing
                // access, makes both links do nothing.
                PedidoDeCompraPendiente pedidoDeCompraPendiente = vm.GrdMgr.GetSelectedObject() as PedidoDeCompraPendiente;
                if (e.Cell.Column.Key == "NroPedido")
                {
                    // Only a click on the hyperlink itself counts. The order opens by the line's
                    // company and order number under screen B120104.
                    if (((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
                    {
                        KeyValuePair<String, Boolean> NewScreeanIdAndHasAccessTo = hasAccessToScreen("B120104");

                        if (NewScreeanIdAndHasAccessTo.Value && pedidoDeCompraPendiente != null)
                        {
                            UcPedidoDeCompraEdit ucPedidoDeCompraEdit = new UcPedidoDeCompraEdit();
                            ucPedidoDeCompraEdit.edicionExterna(NewScreeanIdAndHasAccessTo.Key);
                            ContenedorPantallasManager.addPantalla(ucPedidoDeCompraEdit, NewScreeanIdAndHasAccessTo.Key, Translator.Translate("Pedido de Compra"));
                            ucPedidoDeCompraEdit.editPedidoDeCompra(pedidoDeCompraPendiente.CodEmpresa, PedidoDeCompra.TIPO_DOC_PEDIDO, pedidoDeCompraPendiente.NroPedido);
                        }
                    }
                }
                else if (e.Cell.Column.Key == "DescrArticulo")
                {
                    // Opens the article editor for the line's IdArticulo under screen B120101. The
                    // id is given to the editor's constructor before the editor is added to the
                    // container.
                    if (((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
                    {
                        KeyValuePair<String, Boolean> NewScreeanIdAndHasAccessTo = hasAccessToScreen("B120101");

                        if (NewScreeanIdAndHasAccessTo.Value && pedidoDeCompraPendiente != null)
                        {
                            UcArticulosEdit ucArticulosEdit = new UcArticulosEdit(false, pedidoDeCompraPendiente.IdArticulo);
                            ucArticulosEdit.edicionExterna(NewScreeanIdAndHasAccessTo.Key);
                            ContenedorPantallasManager.addPantalla(ucArticulosEdit, NewScreeanIdAndHasAccessTo.Key, Translator.Translate("Artículo"));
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
        /// The first three characters of the id select the menu group. The result is the id plus
        /// the matching node's Count plus one with true, the bare id with false if no active node
        /// carries that tag, or the default pair (null and false) if the group is missing.
        /// </summary>
        private KeyValuePair<String, Boolean> hasAccessToScreen(string screenId)
        {
            KeyValuePair<String, Boolean> NewScreenIdAndHasAccess = new KeyValuePair<String, Boolean>();

            NodoInfoBCtl pantallaCab = null;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out pantallaCab))
            {
                NodoInfoBCtl nodoBase = null;
                // Empty-body loop: each step assigns nodoBase from child i, then advances,
                // stopping at the first match.
                for (int i = 0; i < pantallaCab.Hijos.Count && nodoBase == null; nodoBase = getNodoScreenId(screenId, pantallaCab.Hijos[i]), i++) ;

                if (nodoBase != null)
                {
                    NewScreenIdAndHasAccess = new KeyValuePair<String, Boolean>(screenId + (nodoBase.Count + 1).ToString(), true);
                }
                else
                {
                    NewScreenIdAndHasAccess = new KeyValuePair<String, Boolean>(screenId, false);
                }
            }
            return NewScreenIdAndHasAccess;
        }

        /// <summary>
        /// Depth-first search: a matching active node is returned without searching below it.
        /// Otherwise its children are tried in order, and null means no match anywhere beneath.
        /// </summary>
        private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl node = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
            {
                node = nodoInfoBCtl;
            }
            else
            {
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && node == null; node = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]), i++) ;
            }

            return node;
        }

        #endregion

        #region Dispose, getName and regionalizar methods

        public Boolean Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        public void regionalizar()
        {
            // Only walks the controls after the first Loaded event has set loaded; an earlier call
            // does nothing.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }
        #endregion

        #region IUserControlManager Members

        public String ScreenId { get; set; }
    
        #endregion
    }

    /// <summary>
    /// Carries the selection from Aceptar_Click to OnAceptar subscribers.
    /// </summary>
    public class PCompraPendientesAceptarArgs : EventArgs
    {
        /// <summary>
        /// Assigned from the view model's PCompraPendientesSel when Aceptar is clicked.
        /// </summary>
        public IOrderedEnumerable<PedidoDeCompraPendiente> PCompraPendientesSel { get; set; }
    }
}
