/*
 * Runs a price-database screen with two views: a paged grid of price bases and, after drilling
 * into one, a grid of its levels, decomposed units and unit resources. The dock's first Loaded
 * event looks up the visual elements, builds one GridManager per grid, hooks every grid,
 * view-model and panel event, and starts the view model. Toolbar buttons, context-menu items and
 * Ctrl+F shortcuts all route to the shared view model. Per-cell edit rules depend on node type and
 * persistence state. Pending master-grid changes are saved before filtering, refreshing, drilling
 * in or closing: a one-shot ConfirmDone handler resumes the action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.GridManager;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics.Controls.Layouts;
using System.Collections.ObjectModel;
using Infragistics.Collections;
using System.Linq;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using System.Windows.Browser;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Infragistics.Controls.Editors;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
	public partial class UcBasesPrecios : UserControl, IUserControlManager
	{
        /// <summary>
        /// The view model is taken from the XAML resource "ViewModel" rather than created here, so
        /// XAML bindings and every handler in this class work on the same instance. All commands,
        /// guards such as IsBusy, and error reporting through MsgException or InformException go
        /// through it.
        /// </summary>
        private BasesPreciosViewModel vm;
		private readonly string TITLE_INFO = Translator.Translate("Información");
        private readonly string MESSAGE_RENDIMIENTO = Translator.Translate("El Unitario tiene datos adicionales asociados al cálculo del Rendimiento, si confirma se perderán. ¿Confirma?");
        private readonly string MESSAGE_PRECIOCOSTE = Translator.Translate("El Unitario tiene datos adicionales asociados al cálculo del Precio de Coste, si confirma se perderán. ¿Confirma?");
		/// <summary>
		/// Set once by the first PresupuestosDock_Loaded so the wiring there runs a single time
		/// even if the dock is loaded again. It also gates regionalizar: while it is false the
		/// styling pass is skipped.
		/// </summary>
		private bool loaded;

        public UcBasesPrecios()
		{
			InitializeComponent();
            // Because loaded is still false at this point, this call does nothing. The styling
            // pass actually runs from the Loaded handler after loaded has been set to true.
            regionalizar();
            this.vm = (BasesPreciosViewModel)this.Resources["ViewModel"];
            this.loaded = false;
		}

        #region Variables y Propiedades

        /// <summary>
        /// Created in PresupuestosDock_Loaded and added to the navigator there. Both SwitchView
        /// methods dereference it, so neither may run before the Loaded handler.
        /// </summary>
        private ZalvovexToggleButtonTNav buttonDetalles;

        public int Id { get; set; }

        /// <summary>
        /// Each value doubles as the Name of a context-menu item, and xamWebMenuItem_Click
        /// dispatches on that Name. A new menu item therefore needs both a unique constant here and
        /// a matching case in that switch, or clicking it does nothing.
        /// </summary>
        public const string ITEM_MANO_ALZADA                 = "MANO_ALZADA";
        public const string ITEM_NUEVO_CAPITULO              = "NUEVO_CAPITULO";
        public const string ITEM_NUEVO_DESCOMPUESTO          = "NUEVO_DESCOMPUESTO";
        public const string ITEM_NUEVO_UNITARIO              = "NUEVO_UNITARIO";
        public const string ITEM_NUEVO_UNITARIO_MAO          = "NUEVO_UNITARIO_MAO";
        public const string ITEM_NUEVO_UNITARIO_MAT          = "NUEVO_UNITARIO_MAT";
        public const string ITEM_NUEVO_UNITARIO_MAQ          = "NUEVO_UNITARIO_MAQ";
        public const string ITEM_NUEVO_UNITARIO_GG           = "NUEVO_UNITARIO_GG";
        public const string ITEM_NATURALEZA                  = "NATURALEZA";
        public const string ITEM_NATURALEZA_MAO              = "NATURALEZA_MAO";
        public const string ITEM_NATURALEZA_MAT              = "NATURALEZA_MAT";
        public const string ITEM_NATURALEZA_MAQ              = "NATURALEZA_MAQ";
        public const string ITEM_NATURALEZA_GG               = "NATURALEZA_GG";
        public const string ITEM_COPIAR                      = "COPIAR";
        public const string ITEM_PEGAR                       = "PEGAR";
        public const string ITEM_PEGAR_COMO                  = "PEGAR_COMO";
        public const string ITEM_CERTIFICAR                  = "CERTIFICAR";
        public const string ITEM_SUBCONTRATAR                = "SUBCONTRATAR";

        public const string ITEM_MANO_ALZADA_PRECIOS         = "MANO_ALZADA_PRECIOS";
        public const string ITEM_NUEVO_NIVEL_PRECIOS         = "NUEVO_NIVEL_PRECIOS";
        public const string ITEM_NUEVO_DESCOMPUESTO_PRECIOS  = "NUEVO_DESCOMPUESTO_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_PRECIOS      = "NUEVO_UNITARIO_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAO_PRECIOS  = "NUEVO_UNITARIO_MAO_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAT_PRECIOS  = "NUEVO_UNITARIO_MAT_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAQ_PRECIOS  = "NUEVO_UNITARIO_MAQ_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_GG_PRECIOS   = "NUEVO_UNITARIO_GG_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_PORC_PRECIOS = "NUEVO_UNITARIO_PORC_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAO_PORC_PRECIOS = "NUEVO_UNITARIO_MAO_PORC_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAT_PORC_PRECIOS = "NUEVO_UNITARIO_MAT_PORC_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAQ_PORC_PRECIOS = "NUEVO_UNITARIO_MAQ_PORC_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_GG_PORC_PRECIOS  = "NUEVO_UNITARIO_GG_PORC_PRECIOS";
        public const string ITEM_NATURALEZA_PRECIOS          = "NATURALEZA_PRECIOS";
        public const string ITEM_NATURALEZA_MAO_PRECIOS      = "NATURALEZA_MAO_PRECIOS";
        public const string ITEM_NATURALEZA_MAT_PRECIOS      = "NATURALEZA_MAT_PRECIOS";
        public const string ITEM_NATURALEZA_MAQ_PRECIOS      = "NATURALEZA_MAQ_PRECIOS";
        public const string ITEM_NATURALEZA_GG_PRECIOS       = "NATURALEZA_GG_PRECIOS";
        public const string ITEM_MOVEUP = "MOVEUP";
        public const string ITEM_MOVEDOWN = "MOVEDOWN";

        ZalvovexChildWindow windowExportar;
        ZalvovexChildWindow windowImportar;

        /// <summary>
        /// Index of the last row for which grid_CellClicked rebuilt the detail panes; -1 means
        /// none. Clicks on the same row index are ignored. vm_EndNavegar resets the field to -1 so
        /// the first click after navigating always refreshes, even when it lands on the same index
        /// as before.
        /// </summary>
        private int oldIndex = -1;

        /// <summary>
        /// The backing fields are reassigned by initMainReferences from elements found inside the
        /// dock, so these properties return whatever that lookup produced. They are meant to be
        /// read after the Loaded handler has run.
        /// </summary>
        public XamGrid GridMaestros
        {
            get
            {
                return this.xamGridMaestros;
            }
        }

        public XamGrid GridNodosPresupuesto
        {
            get
            {
                return this.xamGridTradicional;
            }
        }

        #endregion Variables y Propiedades

        #region Botón toolbar tradicional

        /// <summary>
        /// While the node grid reports ActionGrid the click is ignored. Otherwise the button's Tag
        /// string selects the action, and "ayuda" deliberately does nothing here. A missing Button
        /// or a non-string Tag throws inside the try and ends up as the generic toolbar error
        /// message.
        /// </summary>
        private void toolbarItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Datos.GridManagerNodosPresupuesto.ActionGrid == true) return;

                Button buttonSender = e.OriginalSource as Button;
                switch (((string)buttonSender.Tag).ToString())
                {
                    case "actualizar":
                        this.vm.refrescar(); break;
                    case "guardar":
                        this.vm.guardar(); break;
                    case "importar":
                        importar(); break;
                    case "exportar":
                        exportar(); break;
                    case "ayuda":
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al ejecutar comando de Toolbar");
            }
        }

        #endregion Botón toolbar tradicional

        #region Eventos menu contextual

        /// <summary>
        /// The node GridManager raises this event after building its own context menu. The sender
        /// is that menu, and the price-specific items are appended to it.
        /// </summary>
        private void GridMgrNodoPresupuestos_EndCreateContextMenu(object sender, EventArgs e)
        {
            XamContextMenu menu = sender as XamContextMenu;
            crearContextMenuPrecios(menu);
        }

        /// <summary>
        /// Builds the price entries in a fixed order: quitar mano alzada, nuevo nivel, nueva unidad
        /// de obra, the Nuevo Unitario and Nuevo Recurso (%) submenus, Naturaleza, Copiar and
        /// Pegar. The order matters because xamWebContextMenu_Opening enables items by position.
        /// The three submenu parents get no Click handler; only their leaves dispatch. The shortcut
        /// text in the headers is only a label, and the keys themselves are handled in
        /// UcBasesPrecios_KeyUp.
        /// </summary>
        public void crearContextMenuPrecios(XamContextMenu xamWebContextMenu)
        {
            // The enabled state is recomputed on every opening rather than fixed at build time, so
            // it follows the current selection and clipboard.
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(this.xamWebContextMenu_Opening);

            /* PRECIOS MENU */
            XamMenuItem itemManoAlzadaPrecio = new XamMenuItem();
            itemManoAlzadaPrecio.Header = Translator.Translate("Quitar precio mano alzada");
            itemManoAlzadaPrecio.Name = ITEM_MANO_ALZADA_PRECIOS;
            itemManoAlzadaPrecio.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoNivelPrecios = new XamMenuItem();
            itemNuevoNivelPrecios.Header = Translator.Translate("Nuevo Nivel") + " [Ctrl+F2]";
            itemNuevoNivelPrecios.Name = ITEM_NUEVO_NIVEL_PRECIOS;
            itemNuevoNivelPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoDescompuestoPrecios = new XamMenuItem();
            itemNuevoDescompuestoPrecios.Header = Translator.Translate("Nueva Unidad de Obra") + " [Ctrl+F3]";
            itemNuevoDescompuestoPrecios.Name = ITEM_NUEVO_DESCOMPUESTO_PRECIOS;
            itemNuevoDescompuestoPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioPrecios = new XamMenuItem();
            itemNuevoUnitarioPrecios.Header = Translator.Translate("Nuevo Unitario");
            itemNuevoUnitarioPrecios.Name = ITEM_NUEVO_UNITARIO_PRECIOS;
            
            XamMenuItem itemNuevoUnitarioMaoPrecios = new XamMenuItem();
            itemNuevoUnitarioMaoPrecios.Header = Translator.Translate("Mano de Obra") + " [Ctrl+F6]";
            itemNuevoUnitarioMaoPrecios.Name = ITEM_NUEVO_UNITARIO_MAO_PRECIOS;
            itemNuevoUnitarioMaoPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioMaqPrecios = new XamMenuItem();
            itemNuevoUnitarioMaqPrecios.Header = Translator.Translate("Maquinaria") + " [Ctrl+F7]";
            itemNuevoUnitarioMaqPrecios.Name = ITEM_NUEVO_UNITARIO_MAQ_PRECIOS;
            itemNuevoUnitarioMaqPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioMatPrecios = new XamMenuItem();
            itemNuevoUnitarioMatPrecios.Header = Translator.Translate("Materiales") + " [Ctrl+F8]";
            itemNuevoUnitarioMatPrecios.Name = ITEM_NUEVO_UNITARIO_MAT_PRECIOS;
            itemNuevoUnitarioMatPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioGgPrecios = new XamMenuItem();
            itemNuevoUnitarioGgPrecios.Header = Translator.Translate("Gastos Generales") + " [Ctrl+F9]";
            itemNuevoUnitarioGgPrecios.Name = ITEM_NUEVO_UNITARIO_GG_PRECIOS;
            itemNuevoUnitarioGgPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioPorcPrecios = new XamMenuItem();
            itemNuevoUnitarioPorcPrecios.Header = Translator.Translate("Nuevo Recurso (%)");
            itemNuevoUnitarioPorcPrecios.Name = ITEM_NUEVO_UNITARIO_PORC_PRECIOS;

            XamMenuItem itemNuevoUnitarioMaoPorcPrecios = new XamMenuItem();
            itemNuevoUnitarioMaoPorcPrecios.Header = Translator.Translate("Mano de Obra");
            itemNuevoUnitarioMaoPorcPrecios.Name = ITEM_NUEVO_UNITARIO_MAO_PORC_PRECIOS;
            itemNuevoUnitarioMaoPorcPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioMaqPorcPrecios = new XamMenuItem();
            itemNuevoUnitarioMaqPorcPrecios.Header = Translator.Translate("Maquinaria");
            itemNuevoUnitarioMaqPorcPrecios.Name = ITEM_NUEVO_UNITARIO_MAQ_PORC_PRECIOS;
            itemNuevoUnitarioMaqPorcPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioMatPorcPrecios = new XamMenuItem();
            itemNuevoUnitarioMatPorcPrecios.Header = Translator.Translate("Materiales");
            itemNuevoUnitarioMatPorcPrecios.Name = ITEM_NUEVO_UNITARIO_MAT_PORC_PRECIOS;
            itemNuevoUnitarioMatPorcPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNuevoUnitarioGgPorcPrecios = new XamMenuItem();
            itemNuevoUnitarioGgPorcPrecios.Header = Translator.Translate("Gastos Generales");
            itemNuevoUnitarioGgPorcPrecios.Name = ITEM_NUEVO_UNITARIO_GG_PORC_PRECIOS;
            itemNuevoUnitarioGgPorcPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNaturalezaPrecios = new XamMenuItem();
            itemNaturalezaPrecios.Header = Translator.Translate("Naturaleza");
            itemNaturalezaPrecios.Name = ITEM_NATURALEZA_PRECIOS;

            XamMenuItem itemNaturalezaMaoPrecios = new XamMenuItem();
            itemNaturalezaMaoPrecios.Header = Translator.Translate("Mano de Obra");
            itemNaturalezaMaoPrecios.Name = ITEM_NATURALEZA_MAO_PRECIOS;
            itemNaturalezaMaoPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNaturalezaMaqPrecios = new XamMenuItem();
            itemNaturalezaMaqPrecios.Header = Translator.Translate("Maquinaria");
            itemNaturalezaMaqPrecios.Name = ITEM_NATURALEZA_MAQ_PRECIOS;
            itemNaturalezaMaqPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNaturalezaMatPrecios = new XamMenuItem();
            itemNaturalezaMatPrecios.Header = Translator.Translate("Material");
            itemNaturalezaMatPrecios.Name = ITEM_NATURALEZA_MAT_PRECIOS;
            itemNaturalezaMatPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemNaturalezaGgPrecios = new XamMenuItem();
            itemNaturalezaGgPrecios.Header = Translator.Translate("Gastos Generales");
            itemNaturalezaGgPrecios.Name = ITEM_NATURALEZA_GG_PRECIOS;
            itemNaturalezaGgPrecios.Click += xamWebMenuItem_Click;

            XamMenuItem itemCopiarNodos = new XamMenuItem();
            itemCopiarNodos.Header = Translator.Translate("Copiar");
            itemCopiarNodos.Name = ITEM_COPIAR;
            itemCopiarNodos.Click += xamWebMenuItem_Click;

            XamMenuItem itemPegarNodos = new XamMenuItem();
            itemPegarNodos.Header = Translator.Translate("Pegar");
            itemPegarNodos.Name = ITEM_PEGAR;
            itemPegarNodos.Click += xamWebMenuItem_Click;

            /* ** unidades de obra **/

            xamWebContextMenu.Items.Add(itemManoAlzadaPrecio);
            xamWebContextMenu.Items.Add(itemNuevoNivelPrecios);
            xamWebContextMenu.Items.Add(itemNuevoDescompuestoPrecios);

            // In each submenu the four leaves are added in the same order: Mano de Obra,
            // Maquinaria, Materiales, Gastos Generales. They map to the codes MAO, MAQ, MAT and
            // GGE in the click handler.
            xamWebContextMenu.Items.Add(itemNuevoUnitarioPrecios);
            itemNuevoUnitarioPrecios.Items.Add(itemNuevoUnitarioMaoPrecios);
            itemNuevoUnitarioPrecios.Items.Add(itemNuevoUnitarioMaqPrecios);
            itemNuevoUnitarioPrecios.Items.Add(itemNuevoUnitarioMatPrecios);
            itemNuevoUnitarioPrecios.Items.Add(itemNuevoUnitarioGgPrecios);

            xamWebContextMenu.Items.Add(itemNuevoUnitarioPorcPrecios);
            itemNuevoUnitarioPorcPrecios.Items.Add(itemNuevoUnitarioMaoPorcPrecios);
            itemNuevoUnitarioPorcPrecios.Items.Add(itemNuevoUnitarioMaqPorcPrecios);
            itemNuevoUnitarioPorcPrecios.Items.Add(itemNuevoUnitarioMatPorcPrecios);
            itemNuevoUnitarioPorcPrecios.Items.Add(itemNuevoUnitarioGgPorcPrecios);

            xamWebContextMenu.Items.Add(itemNaturalezaPrecios);
            itemNaturalezaPrecios.Items.Add(itemNaturalezaMaoPrecios);
            itemNaturalezaPrecios.Items.Add(itemNaturalezaMaqPrecios);
            itemNaturalezaPrecios.Items.Add(itemNaturalezaMatPrecios);
            itemNaturalezaPrecios.Items.Add(itemNaturalezaGgPrecios);

            xamWebContextMenu.Items.Add(itemCopiarNodos);

            xamWebContextMenu.Items.Add(itemPegarNodos);
        }

        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            try
            {
                // The positional indexes 2 to 9 assume that exactly two items precede the price
                // entries appended by crearContextMenuPrecios. Under that layout, 2 is mano
                // alzada, 3 nuevo nivel, 4 unidad de obra, 5 and 6 the two unitario submenus (both
                // gated by puedoAgregarUnitarioPrecios), 7 Naturaleza, 8 Copiar (always enabled)
                // and 9 Pegar, which is enabled only when the mediator says there is something to
                // paste. Inserting an item earlier in the menu shifts every one of these rules
                // onto the wrong entry.
                XamContextMenu contextMenu = (XamContextMenu)sender;

                ((XamMenuItem)contextMenu.Items[2]).IsEnabled = vm.puedoQuitarPartida();
                ((XamMenuItem)contextMenu.Items[3]).IsEnabled = vm.puedoAgregarNivelPrecios();
                ((XamMenuItem)contextMenu.Items[4]).IsEnabled = vm.puedoAgregarDescompuestoPrecios();
                ((XamMenuItem)contextMenu.Items[5]).IsEnabled = vm.puedoAgregarUnitarioPrecios();
                ((XamMenuItem)contextMenu.Items[6]).IsEnabled = vm.puedoAgregarUnitarioPrecios();
                ((XamMenuItem)contextMenu.Items[7]).IsEnabled = vm.puedoCambiarNaturalezaUnitarioPrecios();
                ((XamMenuItem)contextMenu.Items[8]).IsEnabled = true;
                ((XamMenuItem)contextMenu.Items[9]).IsEnabled = ObrasMediator.Instance.puedoPegar();

                // Runs after the positional updates. The move items it adds are appended at the
                // end of the menu, so the offsets above stay valid.
                showOrderingOptions(contextMenu);
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al construir el menu contextual");
            }
        }

        /// <summary>
        /// Locates the move items by Name instead of by index because they may or may not be
        /// present from a previous opening. They are added only when reordering is allowed and the
        /// selected node reports isMovable. In every other case both items are removed, so the menu
        /// never offers a move that cannot be applied.
        /// </summary>
        private void showOrderingOptions(XamContextMenu menu)
        {
            XamMenuItem itemMoveUp = menu.Items.Cast<object>().FirstOrDefault(i =>
            {
                return (i as XamMenuItem).Name == ITEM_MOVEUP;
            }) as XamMenuItem;

            XamMenuItem itemMoveDown = menu.Items.Cast<object>().FirstOrDefault(i =>
            {
                return (i as XamMenuItem).Name == ITEM_MOVEDOWN;
            }) as XamMenuItem;

            if (vm.Datos.GridManagerNodosPresupuesto.AllowReordering == true)
            {
                NodoPresupuesto nodo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                if (nodo != null && nodo.isMovable())
                {
                    // Both items are created together only when neither is already present. On
                    // later openings both are found by Name and nothing is duplicated.
                    if (itemMoveUp == null && itemMoveDown == null)
                    {
                        itemMoveUp = new XamMenuItem();
                        itemMoveUp.Header = Translator.Translate("Subir -");
                        itemMoveUp.Name = ITEM_MOVEUP;
                        itemMoveUp.Click += xamWebMenuItem_Click;

                        itemMoveDown = new XamMenuItem();
                        itemMoveDown.Header = Translator.Translate("Bajar +");
                        itemMoveDown.Name = ITEM_MOVEDOWN;
                        itemMoveDown.Click += xamWebMenuItem_Click;

                        menu.Items.Add(itemMoveUp);
                        menu.Items.Add(itemMoveDown);
                    }
                }
                else
                {
                    //hide the context menu items because activerow is null or is not movable
                    menu.Items.Remove(itemMoveUp);
                    menu.Items.Remove(itemMoveDown);
                }
            }
            else
            {
                //hide the context menu items because allowreordering is false
                menu.Items.Remove(itemMoveUp);
                menu.Items.Remove(itemMoveDown);
            }
        }

        /// <summary>
        /// A single handler serves every leaf item and branches on the item's Name. The creation
        /// branches call setFocusLineAdded afterwards so that the new, still code-less row becomes
        /// active in edit mode. The percentage-resource branches open a dialog instead, and
        /// insertion happens when that dialog closes.
        /// </summary>
        private void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    switch (((XamMenuItem)sender).Name)
                    {
                        case ITEM_MANO_ALZADA_PRECIOS:
                            vm.quitarPartida();
                            break;
                        case ITEM_NUEVO_NIVEL_PRECIOS:
                            vm.crearNivelPrecios();
                            setFocusLineAdded();
                            break;
                        case ITEM_NUEVO_DESCOMPUESTO_PRECIOS:
                            vm.crearDescompuestoPrecio();
                            setFocusLineAdded();
                            break;
                        // The string passed to crearUnitarioPrecio is the resource nature code.
                        // The same four codes, MAT, MAQ, MAO and GGE, are used by the percentage
                        // and Naturaleza branches and by the Ctrl+F6 to F9 shortcuts.
                        case ITEM_NUEVO_UNITARIO_MAT_PRECIOS:
                            vm.crearUnitarioPrecio("MAT");
                            setFocusLineAdded();
                            break;
                        case ITEM_NUEVO_UNITARIO_MAQ_PRECIOS:
                            vm.crearUnitarioPrecio("MAQ");
                            setFocusLineAdded();
                            break;
                        case ITEM_NUEVO_UNITARIO_MAO_PRECIOS:
                            vm.crearUnitarioPrecio("MAO");
                            setFocusLineAdded();
                            break;
                        case ITEM_NUEVO_UNITARIO_GG_PRECIOS:
                            vm.crearUnitarioPrecio("GGE");
                            setFocusLineAdded();
                            break;
                        case ITEM_NUEVO_UNITARIO_MAT_PORC_PRECIOS:
                            nuevoRecursoPorcentual("MAT");
                            break;
                        case ITEM_NUEVO_UNITARIO_MAQ_PORC_PRECIOS:
                            nuevoRecursoPorcentual("MAQ");
                            break;
                        case ITEM_NUEVO_UNITARIO_MAO_PORC_PRECIOS:
                            nuevoRecursoPorcentual("MAO");
                            break;
                        case ITEM_NUEVO_UNITARIO_GG_PORC_PRECIOS:
                            nuevoRecursoPorcentual("GGE");
                            break;
                        case ITEM_NATURALEZA_MAT_PRECIOS:
                            vm.cambiarNaturalezaUnitarioPrecio("MAT");
                            break;
                        case ITEM_NATURALEZA_MAQ_PRECIOS:
                            vm.cambiarNaturalezaUnitarioPrecio("MAQ");
                            break;
                        case ITEM_NATURALEZA_MAO_PRECIOS:
                            vm.cambiarNaturalezaUnitarioPrecio("MAO");
                            break;
                        case ITEM_NATURALEZA_GG_PRECIOS:
                            vm.cambiarNaturalezaUnitarioPrecio("GGE");
                            break;
                        case ITEM_COPIAR:
                            // Copy hands the mediator the rows tracked by
                            // grid_SelectedRowsCollectionChanged. Paste reads the mediator's
                            // Nodos2Copy, so copying in one place and pasting in another works
                            // through that shared instance. vm_EndPaste clears Nodos2Copy after a
                            // paste without error.
                            ObrasMediator.Instance.copiar(SelectedNodos);
                            break;
                        case ITEM_PEGAR:
                            vm.pegar(ObrasMediator.Instance.Nodos2Copy, false);
                            break;
                        case ITEM_MOVEUP:
                            // Moving the active row raises AfterReordering on the GridManager, and
                            // GridManagerNosPresupuesto_AfterReordering then updates the order and
                            // the unit data panel.
                            vm.Datos.GridManagerNodosPresupuesto.ActiveRowMoveUp();
                            break;
                        case ITEM_MOVEDOWN:
                            vm.Datos.GridManagerNodosPresupuesto.ActiveRowMoveDown();
                            break;
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error de invocación del menu contextual");
            }
        }
        #endregion Eventos menu contextual

        #region switch vistas
        /// <summary>
        /// Shows only the master-list toolbar, pager and grid, and hides the details toggle. It
        /// also sets UseAuxPanes to false, so the side panes are not used while browsing price
        /// bases.
        /// </summary>
        private void SwitchViewMaestros()
        {
            this.gridToolbarMaestros.Visibility = Visibility.Visible;
            this.gridToolbarTradicional.Visibility = Visibility.Collapsed;
            this.PagerXamWebGrid.Visibility = Visibility.Visible;
            this.xamGridMaestros.Visibility = Visibility.Visible;
            this.xamGridTradicional.Visibility = Visibility.Collapsed;

            this.buttonDetalles.Visibility = Visibility.Collapsed;

            vm.UseAuxPanes = false;

            ScreenManager.Instance.setTooltipPantalla(Translator.Translate("Base de Datos de Precios"), ScreenId);
            vm.PanelDocumentTitle = Translator.Translate("Listado de Bases de Precios");
        }

        /// <summary>
        /// Reads vm.Datos.NodoMaestro for the tooltip, so it must run after the view model has
        /// selected the price base. The details toggle is reset to unchecked with its "Ver Detalle"
        /// caption each time. The tooltip has the form "&lt;title&gt; : &lt;description&gt;
        /// [&lt;IdBaseDatos&gt;]", for example "Base de Datos de Precios : Base general [B1]".
        /// </summary>
        private void SwitchViewNodosPresupuesto()
        {
            this.gridToolbarMaestros.Visibility = Visibility.Collapsed;
            this.gridToolbarTradicional.Visibility = Visibility.Visible;
            this.PagerXamWebGrid.Visibility = Visibility.Collapsed;
            this.xamGridMaestros.Visibility = Visibility.Collapsed;
            this.xamGridTradicional.Visibility = Visibility.Visible;

            this.buttonDetalles.Visibility = Visibility.Visible;

            this.buttonDetalles.Content = Translator.Translate("Ver Detalle");
            this.buttonDetalles.Tag = "Detalle";
            this.buttonDetalles.IsChecked = false;

            ScreenManager.Instance.setTooltipPantalla(Translator.Translate(Translator.Translate("Base de Datos de Precios") + " : " + vm.Datos.NodoMaestro.Descripcion + " [" + vm.Datos.NodoMaestro.IdBaseDatos + "]"), ScreenId);
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Mirror of the node grid's current selection, rebuilt on each selection change and handed
        /// to the mediator by Copiar. It is created in the Loaded handler.
        /// </summary>
        public BusinessContainer<NodoPresupuesto> SelectedNodos { get; set; }

        /// <summary>
        /// Values captured by grid_CellEnteringEditMode when a cell starts editing.
        /// grid_CellExitedEditMode compares them with the new cell value to decide whether the
        /// quantity or cost really changed and whether the unit's additional calculation data must
        /// be reconciled.
        /// </summary>
        private NodoPresupuesto OldUnidadesNodo { get; set; }
        private decimal OldUnidadesValue { get; set; }
        private NodoPresupuesto OldPrecioCostoNodo { get; set; }
        private decimal OldPrecioCostoValue { get; set; }

        /// <summary>
        /// Each shortcut requires Control as the only modifier, because Ctrl+Shift does not equal
        /// ModifierKeys.Control. It also needs a current parent node and the same puedo check the
        /// context menu uses. The keys map to: F2 level, F3 unidad de obra, F6 MAO, F7 MAQ, F8 MAT,
        /// F9 GGE. After a successful creation the new row gets focus.
        /// </summary>
        private void UcBasesPrecios_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.F2 && vm.Datos.NodoPadre != null)
            {
                if (vm.puedoAgregarNivelPrecios() == true)
                {
                    vm.crearNivelPrecios();
                    setFocusLineAdded();
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.F3 && vm.Datos.NodoPadre != null)
            {
                if (vm.puedoAgregarDescompuestoPrecios() == true)
                {
                    vm.crearDescompuestoPrecio();
                    setFocusLineAdded();
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.F6 && vm.Datos.NodoPadre != null)
            {
                if (vm.puedoAgregarUnitarioPrecios() == true)
                {
                    vm.crearUnitarioPrecio("MAO");
                    setFocusLineAdded();
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.F7 && vm.Datos.NodoPadre != null)
            {
                if (vm.puedoAgregarUnitarioPrecios() == true)
                {
                    vm.crearUnitarioPrecio("MAQ");
                    setFocusLineAdded();
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.F8 && vm.Datos.NodoPadre != null)
            {
                if (vm.puedoAgregarUnitarioPrecios() == true)
                {
                    vm.crearUnitarioPrecio("MAT");
                    setFocusLineAdded();
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.F9 && vm.Datos.NodoPadre != null)
            {
                if (vm.puedoAgregarUnitarioPrecios() == true)
                {
                    vm.crearUnitarioPrecio("GGE");
                    setFocusLineAdded();
                }
            }
        }

        /// <summary>
        /// Collects the data UcNuevoPorcentual needs to build a percentage resource under the
        /// current parent, then shows it in a child window. Any failure while collecting, including
        /// a parent whose Elemento has an unexpected type, is reported through InformException.
        /// </summary>
        private void nuevoRecursoPorcentual(string tipoNaturaleza)
        {
            try
            {
                string idBaseDatos = vm.Datos.NodoMaestro.IdBaseDatos;
                long idNivel = 0;
                string codigo = string.Empty;
                int orden = 0;

                // A level parent contributes its IdNivel and leaves codigo empty. Any other parent
                // is cast to DescompuestoPrecios and contributes its Codigo while idNivel stays 0,
                // so exactly one of the two identifies the parent.
                if (vm.Datos.NodoPadre.TipoNodo == TipoNodoPres.NivelPrecios)
                    {
                        idNivel = ((NivelPrecios)vm.Datos.NodoPadre.Elemento).IdNivel;
                    }
                else
                {
                    codigo = ((DescompuestoPrecios)vm.Datos.NodoPadre.Elemento).Codigo;
                }

                // The new resource is placed after the highest Orden among the unit nodes in the
                // whole list. For example, orders 1, 2 and 5 give 6; with no unit nodes it starts
                // at 1.
                if (vm.Datos.ListaNodosPresupuesto.Count(n => n.Elemento is UnitarioPrecios) > 0)
                {
                    orden = (vm.Datos.ListaNodosPresupuesto.Where(n => n.Elemento is UnitarioPrecios).Max(n => ((UnitarioPrecios)n.Elemento).Orden)) + 1;
                }
                else
                {
                    orden = 1;
                }

                UcNuevoPorcentual ucNuevoPorcentual = new UcNuevoPorcentual(idBaseDatos, idNivel, codigo, tipoNaturaleza, orden);
                ZalvovexChildWindow window = new ZalvovexChildWindow(Translator.Translate("Nuevo Recurso (%)"), ucNuevoPorcentual);
                // Nothing is inserted when the window is closed any other way. The resource built
                // by the dialog is handed to the view model only when its result is CrearYAgregar.
                window.Closed += delegate(object sender, EventArgs e)
                {
                    if (ucNuevoPorcentual.Resultado == UcNuevoPorcentual.TipoResultado.CrearYAgregar)
                    {
                         vm.insertarRecursoPorcentual(ucNuevoPorcentual.UnitarioPrecios);
                    }
                };
                window.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Finds the first row whose Codigo is empty, which is how a freshly created line is
        /// recognised, and counts its position. For example, codes "A", "B", "" give rowPosition 2.
        /// It then refreshes the row selectors, focuses the grid, activates and selects the Codigo
        /// cell of that row and enters edit mode. The grid is focused first so the activation and
        /// edit mode apply to a focused control.
        /// </summary>
        private void setFocusLineAdded()
        {
            if (this.vm.Datos.GridManagerNodosPresupuesto.Grid.Rows.Count > 0)
            {
                int rowPosition = 0;
                Row rowAdded = null;

                foreach (Row row in this.vm.Datos.GridManagerNodosPresupuesto.Grid.Rows)
                {
                    NodoPresupuesto n = row.Data as NodoPresupuesto;
                    // The comparison is against string.Empty exactly, so a row whose Codigo is
                    // null is not taken as the new line.
                    if (n.Codigo == string.Empty)
                    {
                        rowAdded = row;
                        break;
                    }
                    rowPosition += 1;
                }

                this.vm.Datos.GridManagerNodosPresupuesto.refreshAllRowSelectors();

                this.vm.Datos.GridManagerNodosPresupuesto.Grid.Focus();
                this.vm.Datos.GridManagerNodosPresupuesto.Grid.Rows[rowPosition].Cells["Codigo"].IsActive = true;
                this.vm.Datos.GridManagerNodosPresupuesto.Grid.Rows[rowPosition].IsSelected = true;
                this.vm.Datos.GridManagerNodosPresupuesto.Grid.EnterEditMode(rowAdded);
            }
        }

        #endregion Private Members

        #region Navegador

        /// <summary>
        /// Adds a checked history button whose Tag carries the navigated object;
        /// Navegador_ButtonClick later uses that Tag to navigate back. The caption is the
        /// description, and the tooltip appends the price base id for a master or the code for a
        /// node, for example "Cimentaciones [C01]".
        /// </summary>
        private void addButtonHistorialNavegador(BusinessObject nodo)
        {
            ZalvovexRadioButtonTNav buttonHistorial = new ZalvovexRadioButtonTNav();
            buttonHistorial.IsChecked = true;
            buttonHistorial.Tag = nodo;

            if (nodo is MaestroPrecios)
            {
                MaestroPrecios maestro = nodo as MaestroPrecios;
                buttonHistorial.Content = maestro.Descripcion;
                string tooltip = maestro.Descripcion + " [" + maestro.IdBaseDatos + "]";
                buttonHistorial.setToolTip(tooltip);
            }
            else if (nodo is NodoPresupuesto)
            {
                NodoPresupuesto nodoPresupuesto = nodo as NodoPresupuesto;
                buttonHistorial.Content = nodoPresupuesto.Descripcion;
                string tooltip = nodoPresupuesto.Descripcion + " [" + nodoPresupuesto.Codigo + "]";
                buttonHistorial.setToolTip(tooltip);
            }

            Navegador.addItemNavegacion(buttonHistorial);
        }

        /// <summary>
        /// Ignored while the node grid reports ActionGrid. The sender's type decides the action. A
        /// plain Button returns to the master list and reloads it. A history RadioButton navigates
        /// to the master or node stored in its Tag, switching to the node view first if needed. The
        /// details toggle shows or hides the side panes.
        /// </summary>
        private void Navegador_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Datos.GridManagerNodosPresupuesto.ActionGrid == true) return;

                if (sender is Button)
                {
                    SwitchViewMaestros();
                    vm.buscarMaestros();
                }
                else if (sender is RadioButton)
                {
                    RadioButton radioButton = sender as RadioButton;
                    if (radioButton.Tag is MaestroPrecios)
                    {
                        vm.navegarMaestro((MaestroPrecios)radioButton.Tag);
                    }
                    else if (radioButton.Tag is NodoPresupuesto)
                    {
                        if (this.gridToolbarTradicional.Visibility != Visibility.Visible)
                        {
                            SwitchViewNodosPresupuesto();
                        }
                        vm.navegarNodoPresupuesto((NodoPresupuesto)radioButton.Tag);
                    }
                }
                else
                {
                    // The toggle applies only to a selected node that is not a price level. With
                    // no selection, or with a level selected, the toggle is forced back to
                    // unchecked so it never claims to show details that were not loaded.
                    ZalvovexToggleButtonTNav toggleButton = sender as ZalvovexToggleButtonTNav;
                    if (toggleButton != null)
                    {
                        NodoPresupuesto nodo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                        if (nodo != null && nodo.TipoNodo != TipoNodoPres.NivelPrecios)
                        {
                            if (toggleButton.IsChecked == false)
                            {
                                toggleButton.Content = Translator.Translate("Ver Detalle");
                                toggleButton.Tag = "Detalle";
                                vm.UseAuxPanes = false;
                            }
                            else
                            {
                                toggleButton.Content = Translator.Translate("Ocultar Detalle");
                                toggleButton.Tag = "Detalle";
                                vm.UseAuxPanes = true;
                                EditarDetalles(nodo);
                            }
                        }
                        else
                        {
                            toggleButton.IsChecked = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al navegar");
            }
        }

        #endregion Navegador

        #region Init View

        /// <summary>
        /// The first Loaded does all wiring, and the order matters. Element lookup comes first,
        /// because the grids, navigator and panels are found inside the dock. Next come both
        /// GridManagers and their events, then the details toggle, which the view switch hides.
        /// After that the panes are hidden, the view-model and panel events are hooked, the master
        /// view is shown, and vm.init runs before vm.start.
        /// </summary>
        private void PresupuestosDock_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded == false)
                {
                    this.loaded = true;

                    // Every field the rest of the class relies on, such as grids, toolbars,
                    // navigator and side panels, is filled here. This must precede creating the
                    // GridManagers below, which receive GridMaestros and GridNodosPresupuesto.
                    initMainReferences(sender as XamDockManager);

                    vm.Datos.GridManagerMaestros = new GridManager(this.GridMaestros);
                    vm.Datos.GridManagerMaestros.AllowDelete = false;
                    vm.Datos.GridManagerMaestros.Grid.SelectionSettings.RowSelection = SelectionType.Single;
                    vm.Datos.GridManagerMaestros.GridDoubleClickRow += this.GridMgrMaestros_GridDoubleClickRow;
                    vm.Datos.GridManagerMaestros.PagerXamWebGrid = this.PagerXamWebGrid;
                    vm.Datos.GridManagerMaestros.PaginationGridManager += this.GridMgrMaestros_PaginationGridManager;

                    // The node grid's events drive navigation by double click, the copy selection,
                    // the price context menu, the busy flag around deletions, post-confirm
                    // processing and reorder handling.
                    vm.Datos.GridManagerNodosPresupuesto = new GridManager(this.GridNodosPresupuesto);
                    vm.Datos.GridManagerNodosPresupuesto.GridDoubleClickRow += this.GridMgrNodoPresupuestos_GridDoubleClickRow;
                    vm.Datos.GridManagerNodosPresupuesto.Grid.SelectedRowsCollectionChanged += grid_SelectedRowsCollectionChanged;
                    vm.Datos.GridManagerNodosPresupuesto.EndCreateContextMenu += GridMgrNodoPresupuestos_EndCreateContextMenu;
                    vm.Datos.GridManagerNodosPresupuesto.BeforeRowsDeleted += this.GridMgrNodoPresupuestos_BeforeRowsDeleted;
                    vm.Datos.GridManagerNodosPresupuesto.AfterRowsDeleted += this.GridMgrNodoPresupuestos_AfterRowsDeleted;
                    vm.Datos.GridManagerNodosPresupuesto.ConfirmDone += this.GridMgrNodoPresupuestos_ConfirmDone;
                    vm.Datos.GridManagerNodosPresupuesto.AfterReordering += GridManagerNodosPresupuesto_AfterReordering;

                    buttonDetalles = new ZalvovexToggleButtonTNav();
                    buttonDetalles.Width = 140;
                    buttonDetalles.Content = Translator.Translate("Ver Detalle");
                    buttonDetalles.Tag = "Detalle";
                    buttonDetalles.IsThreeState = false;
                    buttonDetalles.IsChecked = false;
                    buttonDetalles.Unchecked += new RoutedEventHandler(buttonDetalles_Unchecked);
                    Navegador.addItemFijo(buttonDetalles);

                    // The side panes start hidden. They are rebuilt on demand by EditarDetalles
                    // and shown according to the details toggle.
                    this.PresupuestosDock.HidePanes();

                    vm.EndNavegar += vm_EndNavegar;
                    vm.EndPaste += vm_EndPaste;
                    vm.EndImportarBC3 += this.vm_EndImportarBC3;
                    vm.EndReadUnitario += ViewModel_EndReadUnitario;
                    this.ucDatosUnitario.Confirmed += ucDatosUnitario_Confirmed;
                    this.ucEdicionDescripcionLarga.Aceptar += ucEdicionDescripcionLarga_Aceptar;
                    this.textBoxFiltroMaestros.KeyUp += textBoxFiltroMaestros_KeyUp;
                    this.KeyUp += UcBasesPrecios_KeyUp;
                    // Selection events are already hooked above, but this container only exists
                    // from here on. Copy and the selection handler therefore depend on the Loaded
                    // handler having completed.
                    this.SelectedNodos = new Zalvovex.Renrerix.Core.BusinessContainer<NodoPresupuesto>();

                    SwitchViewMaestros();
                    vm.init(Dispatcher, ScreenId);
                    vm.start();

                    ScreenManager.Instance.setTituloPantalla(Translator.Translate("Base de Datos de Precios"), ScreenId);
                    ScreenManager.Instance.setTooltipPantalla(Translator.Translate("Base de Datos de Precios"), ScreenId);

                    // loaded is now true, so unlike the constructor call this actually runs
                    // Estilizar.recorrerControles over the content.
                    regionalizar();

                    // The tutorial flag and its tooltip depend only on whether the user's video
                    // function map contains this key. buttonAyuda_Click opens the URL stored under
                    // the same key.
                    if (UserInfo.FuncionesVideos != null && UserInfo.FuncionesVideos.ContainsKey("B050107"))
                    {
                        vm.TutorialAvailable = true;
                        vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                    }
                    else
                    {
                        vm.TutorialAvailable = false;
                        vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Forgetting the last clicked row index makes grid_CellClicked refresh the detail panes on
        /// the first click after any navigation.
        /// </summary>
        private void vm_EndNavegar(object sender, EventArgs e)
        {
            oldIndex = -1;
        }

        /// <summary>
        /// Every element is searched by name in the first pane of the first TabGroupPane of the
        /// document host, and the result replaces the generated field. FindName returns null for an
        /// unknown name and the as-casts yield null for a wrong type, so renaming an element in
        /// XAML leaves its field null and fails later, at first use.
        /// </summary>
        private void initMainReferences(XamDockManager xamDockManager)
        {
            this.PanelDocumento = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("PanelDocumento") as ContentPane;

            this.TopGrid = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("TopGrid") as Grid;
            this.gridToolbarMaestros = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("gridToolbarMaestros") as Grid;
            this.textBoxFiltroMaestros = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("textBoxFiltroMaestros") as TextBox;
            this.buttonAyuda = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("buttonAyuda") as Button;

            this.gridToolbarTradicional = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("gridToolbarTradicional") as Grid;
            this.zalvovexToolBar = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("zalvovexToolBar") as ZalvovexControlToolBar;

            this.gridNavegador = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("gridNavegador") as Grid;
            this.Navegador = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("Navegador") as ZalvovexControlToolBarNavegacion;

            this.xamGridMaestros = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("xamGridMaestros") as XamGrid;
            this.PagerXamWebGrid = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("PagerXamWebGrid") as XamWebGridPager;
            this.xamGridTradicional = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("xamGridTradicional") as XamGrid;
            this.splitPane = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("splitPane") as SplitPane;
            this.PanelDatosUnitario = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("PanelDatosUnitario") as ContentPane;
            this.ucDatosUnitario = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("ucDatosUnitario") as UcDatosUnitario;
            this.PanelDescripcionLarga = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("PanelDescripcionLarga") as ContentPane;
            this.ucEdicionDescripcionLarga = ((Infragistics.Controls.Layouts.TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("ucEdicionDescripcionLarga") as UcEdicionDescripcionLarga;
        }

        /// <summary>
        /// Only document content panes are protected from closing; the auxiliary panes can still be
        /// closed by the user.
        /// </summary>
        private void PresupuestosDock_PaneClosing(object sender, CancellablePaneEventArgs e)
        {
            if (e.Pane is ContentPane && ((ContentPane)e.Pane).IsDocumentPane)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Floating is refused for every pane, so the layout stays docked.
        /// </summary>
        private void PresupuestosDock_PaneFloating(object sender, CancellablePaneEventArgs e)
        {
            e.Cancel = true;
        }

        #endregion Init View

        #region Filtrado Maestros

        /// <summary>
        /// Enter applies the filter text. With unsaved master rows, the user is first asked whether
        /// to save. Otherwise the filter is stored on the view model, pagination restarts and the
        /// list is reloaded.
        /// </summary>
        private void textBoxFiltroMaestros_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (vm.Datos.GridManagerMaestros.HasDataChanged)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Desea guardar los cambios antes de continuar?"), InformMessageType.Confirmation, InformMessageButton.YesNoCancel);
                    messageBox.OnChWinZalvovexMessageBoxClosed += messageBoxMaestros_OnChWinZalvovexMessageBoxTextBoxKeyUp;
                    messageBox.Show();
                }
                else
                {
                    vm.FiltroMaestros = this.textBoxFiltroMaestros.Text;
                    vm.Datos.GridManagerMaestros.BeginPagination();
                    vm.buscarMaestros();
                }
            }
        }

        /// <summary>
        /// Yes saves and lets GridManagerMaestros_ConfirmDoneTextBoxKeyUp apply the filter once the
        /// save confirms; if the grid already has a data error, Yes does nothing. No discards the
        /// pending changes and filters immediately. Cancel, or any other result, leaves everything
        /// unchanged.
        /// </summary>
        void messageBoxMaestros_OnChWinZalvovexMessageBoxTextBoxKeyUp(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (vm.Datos.GridManagerMaestros.HasDataError == false)
                        {
                            vm.Datos.GridManagerMaestros.ConfirmDone += this.GridManagerMaestros_ConfirmDoneTextBoxKeyUp;
                            vm.guardarMaestros();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.FiltroMaestros = this.textBoxFiltroMaestros.Text;
                        vm.Datos.GridManagerMaestros.BeginPagination();
                        vm.buscarMaestros();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// Unsubscribes before doing anything so the handler runs once per save and later
        /// confirmations don't reapply the filter. The filter text is read from the textbox at
        /// confirmation time, not when Enter was pressed.
        /// </summary>
        private void GridManagerMaestros_ConfirmDoneTextBoxKeyUp(object sender, EventArgs e)
        {
            vm.Datos.GridManagerMaestros.ConfirmDone -= GridManagerMaestros_ConfirmDoneTextBoxKeyUp;
            try
            {
                if (vm.Datos.GridManagerMaestros.HasDataError == false)
                {
                    vm.FiltroMaestros = this.textBoxFiltroMaestros.Text;
                    vm.Datos.GridManagerMaestros.BeginPagination();
                    vm.buscarMaestros();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al confirmar datos");
            }
        }

        #endregion Filtrado Maestros

        #region Toolbar Maestros Orathor
        /// <summary>
        /// Unlike toolbarItemClicked, this handler has no ActionGrid guard. Search follows the same
        /// save-first pattern as the filter box but keeps the current filter. Save calls
        /// guardarMaestros directly. Delete only prompts when a price base is selected.
        /// </summary>
        private void toolbarMaestrosItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                Button buttonSender = e.OriginalSource as Button;
                switch (((string)buttonSender.Tag).ToString())
                {
                    case "buscar_grande":
                        if (vm.Datos.GridManagerMaestros.HasDataChanged)
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Desea guardar los cambios antes de continuar?"), InformMessageType.Confirmation, InformMessageButton.YesNoCancel);
                            messageBox.OnChWinZalvovexMessageBoxClosed += messageBoxMaestros_OnChWinZalvovexMessageBoxRefresh;
                            messageBox.Show();
                        }
                        else
                        {
                            vm.Datos.GridManagerMaestros.BeginPagination();
                            vm.buscarMaestros();
                        }
                        break;
                    case "guardar":
                        vm.guardarMaestros();
                        break;
                    // The warning dialog opens with Cancel focused. Deletion of the whole selected
                    // price base happens only on OK.
                    case "eliminar":
                        if (vm.Datos.GridManagerMaestros.GetSelectedObject() != null)
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Confirma la eliminación completa de la Base de Datos de Precios seleccionada?"), InformMessageType.Warning, InformMessageButton.OKCancel, ChWinZalvovexMessageBox.FocusButton.Cancel, true);
                            messageBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                            {
                                if (result == MessageBoxResult.OK)
                                {
                                    vm.borrarBaseDePreciosSeleccionada();
                                }
                            };
                            messageBox.Show();
                        }
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error en toolbar de Maestros de Precios");
            }
        }

        /// <summary>
        /// Same decision table as the filter prompt: Yes saves and resumes in
        /// GridManagerMaestros_ConfirmDoneRefresh, No reloads at once, any other result does
        /// nothing. It differs only in not touching FiltroMaestros.
        /// </summary>
        void messageBoxMaestros_OnChWinZalvovexMessageBoxRefresh(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (vm.Datos.GridManagerMaestros.HasDataError == false)
                        {
                            vm.Datos.GridManagerMaestros.ConfirmDone += this.GridManagerMaestros_ConfirmDoneRefresh;
                            vm.guardarMaestros();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.Datos.GridManagerMaestros.BeginPagination();
                        vm.buscarMaestros();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// Detaches itself first so it fires once per save. It reloads from the first page only if
        /// the save left no data error.
        /// </summary>
        private void GridManagerMaestros_ConfirmDoneRefresh(object sender, EventArgs e)
        {
            vm.Datos.GridManagerMaestros.ConfirmDone -= GridManagerMaestros_ConfirmDoneRefresh;
            try
            {
                if (vm.Datos.GridManagerMaestros.HasDataError == false)
                {
                    vm.Datos.GridManagerMaestros.BeginPagination();
                    vm.buscarMaestros();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al confirmar datos");
            }
        }
        #endregion Toolbar Maestros Orathor

        #region Grid Events

        /// <summary>
        /// A page change in the master grid just reruns the master search.
        /// </summary>
        private void GridMgrMaestros_PaginationGridManager(object sender, int PageIndex)
        {
            vm.buscarMaestros();
        }

        /// <summary>
        /// Ignored while the view model is busy. With pending master changes it saves first and
        /// continues in GridManagerMaestros_ConfirmDoneDoubleClick. Otherwise it navigates into the
        /// selected base and switches to the node view. A history button is added only when the
        /// view model returns a master.
        /// </summary>
        private void GridMgrMaestros_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (vm.IsBusy == false)
                {
                    if (vm.Datos.GridManagerMaestros.HasDataChanged)
                    {
                        vm.Datos.GridManagerMaestros.ConfirmDone += this.GridManagerMaestros_ConfirmDoneDoubleClick;
                        vm.guardarMaestros();
                    }
                    else
                    {
                        MaestroPrecios maestro = vm.navegarMaestroSeleccionado();
                        this.SwitchViewNodosPresupuesto();
                        if (maestro != null) this.addButtonHistorialNavegador(maestro);
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al navegar");
            }
        }

        /// <summary>
        /// The one-shot subscription is removed inside the try, before the navigation. After a save
        /// with data errors the user stays on the master list.
        /// </summary>
        void GridManagerMaestros_ConfirmDoneDoubleClick(object sender, EventArgs e)
        {
            try
            {
                vm.Datos.GridManagerMaestros.ConfirmDone -= GridManagerMaestros_ConfirmDoneDoubleClick;
                if (vm.Datos.GridManagerMaestros.HasDataError == false)
                {
                    MaestroPrecios maestro = vm.navegarMaestroSeleccionado();
                    this.SwitchViewNodosPresupuesto();
                    if (maestro != null) this.addButtonHistorialNavegador(maestro);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al navegar");
            }
        }
        
        /// <summary>
        /// Drills into the double-clicked node unless the view model is busy. A history button is
        /// added only when navigation returned a node.
        /// </summary>
        private void GridMgrNodoPresupuestos_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (vm.IsBusy == false)
                {
                    NodoPresupuesto nodo = vm.navegarNodoPresupuestoSeleccionado();
                    if (nodo != null) this.addButtonHistorialNavegador(nodo);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al navegar");
            }
        }

        /// <summary>
        /// Marks the view model busy for the whole deletion, so the double-click handlers ignore
        /// input until AfterRowsDeleted or ConfirmDone clears it.
        /// </summary>
        private void GridMgrNodoPresupuestos_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            this.vm.IsBusy = true;
        }

        /// <summary>
        /// Clears the busy flag first so that a failure in actualizarOrden still leaves the screen
        /// usable. Then the sibling order is recomputed after the deletion.
        /// </summary>
        private void GridMgrNodoPresupuestos_AfterRowsDeleted(object sender, ObservableCollection<Row> e)
        {
            try
            {
                this.vm.IsBusy = false;
                this.vm.actualizarOrden();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is passed on as a BusinessContainer&lt;BusinessObject&gt;; a sender of
        /// another type arrives as null. The busy flag is cleared afterwards.
        /// </summary>
        private void GridMgrNodoPresupuestos_ConfirmDone(object sender, EventArgs e)
        {
            this.vm.confirmDone(sender as BusinessContainer<BusinessObject>);
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// After a row moves, the order values are recomputed and the unit data panel is pointed at
        /// the moved node, so the panel matches the row that now holds the active position.
        /// </summary>
        void GridManagerNodosPresupuesto_AfterReordering(object sender, GridManager.AfterReorderingEventArgs e)
        {
            try
            {
                this.vm.actualizarOrden();
                this.ucDatosUnitario.setNodoUnitario(e.RowMoved.Data as NodoPresupuesto);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Events Grid

        #region Grid Edits ButtonText

        /// <summary>
        /// Click on the search button in the Codigo editor. That editor is only assigned to new
        /// rows in grid_RowEnteringEditMode. A unit-of-work row opens the decomposed search and a
        /// unit row the unit search, both scoped to the current price base id. Other node types and
        /// an empty selection do nothing.
        /// </summary>
        private void EditCodigoTextButton_Click(object sender, RoutedEventArgs e)
        {
            NodoPresupuesto nodo = (NodoPresupuesto)vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject();
            if (nodo == null) return;

            switch (nodo.TipoNodo)
            {
                case TipoNodoPres.DescompuestoPrecios:
                    UcBusquedaDescompuestos ucBusquedaDescomp = new UcBusquedaDescompuestos();
                    ucBusquedaDescomp.Aceptar += ucBusquedaDescomp_Aceptar;
                    ucBusquedaDescomp.init(ModoPantalla.MaestroPrecios, string.Empty, string.Empty, vm.Datos.NodoMaestro.IdBaseDatos, string.Empty, 0);
                    ZalvovexChildWindow window = new ZalvovexChildWindow(Translator.Translate("Búsqueda de Descompuestos"), ucBusquedaDescomp);
                    window.Show();
                    break;

                case TipoNodoPres.UnitarioPrecios:
                    UcBusquedaUnitarios ucBusquedaUnitarios = new UcBusquedaUnitarios();
                    ucBusquedaUnitarios.Aceptar += ucBusquedaUnitarios_Aceptar;
                    ucBusquedaUnitarios.init(ModoPantalla.MaestroPrecios, string.Empty, string.Empty, vm.Datos.NodoMaestro.IdBaseDatos, string.Empty);
                    ZalvovexChildWindow windowUnitarios = new ZalvovexChildWindow(Translator.Translate("Búsqueda de Unitarios"), ucBusquedaUnitarios);
                    windowUnitarios.Show();
                    break;
            }

        }

        /// <summary>
        /// The search control passes the chosen item as sender. The view model inserts it into the
        /// current base; a sender of another type arrives as null.
        /// </summary>
        private void ucBusquedaDescomp_Aceptar(object sender, EventArgs e)
        {
            vm.insertDescompuestoPrecioDesdeMaestro(sender as DescompuestoPrecios);
            
        }

        private void ucBusquedaUnitarios_Aceptar(object sender, EventArgs e)
        {
            vm.insertUnitarioPrecioDesdeMaestro(sender as UnitarioPrecios);
        }

        /// <summary>
        /// Shows the detail panes for the selected node. Errors go to InformException.
        /// </summary>
        private void EditDescripcionTextButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NodoPresupuesto nodo = (NodoPresupuesto)vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject();
                if (nodo != null)
                {
                    EditarDetalles(nodo);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Grid Edits ButtonText

        #region Editar Detalles y Descripcion Larga

        /// <summary>
        /// Rebuilds the split pane from scratch on every call. A unit whose parent is a decomposed
        /// unit gets the additional-data pane plus the long description. Any other node except a
        /// chapter closes the data pane but still feeds it the node, then shows the long
        /// description. A null node or a chapter shows the long-description pane cleared and
        /// disabled. For example, a level node produces only the description pane.
        /// </summary>
        public void EditarDetalles(NodoPresupuesto nodo)
        {
            this.splitPane.Panes.Clear();

            if (nodo != null && nodo.TipoNodo != TipoNodoPres.Capitulo)
            {
                //Datos Unitario
                if (nodo.Padre != null && nodo.Padre.TipoNodo == TipoNodoPres.DescompuestoPrecios && nodo.TipoNodo == TipoNodoPres.UnitarioPrecios)
                {
                    this.PanelDatosUnitario.Visibility = Visibility.Visible;
                    this.PanelDatosUnitario.Header = Translator.Translate("Datos adicionales") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;
                    this.ucDatosUnitario.setNodoUnitario(nodo);

                    this.splitPane.Panes.Add(PanelDatosUnitario);
                }
                else
                {
                    this.PanelDatosUnitario.ClosePane();
                    this.ucDatosUnitario.setNodoUnitario(nodo);
                }

                //Descripcion Larga
                this.PanelDescripcionLarga.Visibility = Visibility.Visible;
                this.PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;
                this.ucEdicionDescripcionLarga.setNodoPresupuesto(nodo);
                
                this.splitPane.Panes.Add(PanelDescripcionLarga);
            }
            else
            {
                this.PanelDescripcionLarga.Visibility = Visibility.Visible;
                this.PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga");
                this.ucEdicionDescripcionLarga.cleanAndDisable();
                this.splitPane.Panes.Add(PanelDescripcionLarga);
            }
        }

        private void ucEdicionDescripcionLarga_Aceptar(object sender, EventArgs e)
        {
            vm.confirmarDescripcionLarga();
        }

        #endregion Editar Detalles y Descripcion Larga

        #region Cálculo + Rendimiento

        /// <summary>
        /// When the user confirms the unit's additional data, performance is recalculated with
        /// false, the grid changes are confirmed, and the summaries are refreshed so the totals
        /// reflect the new values.
        /// </summary>
        private void ucDatosUnitario_Confirmed(Object sender, EventArgs e)
        {
            try
            {
                this.vm.actualizarRendimientos(false);
                this.vm.Datos.GridManagerNodosPresupuesto.Confirm();
                this.vm.Datos.GridManagerNodosPresupuesto.RefreshSummaries();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The view model raises this event with the read node as sender, and the unit data panel
        /// is refreshed with it.
        /// </summary>
        private void ViewModel_EndReadUnitario(object sender, EventArgs e)
        {
            try
            {
                this.ucDatosUnitario.setNodoUnitario(sender as NodoPresupuesto);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Cálculo + Rendimiento

        #region Copiar-Pegar

        /// <summary>
        /// The sender is the paste result. An empty Error string counts as success and empties the
        /// shared copy buffer. Otherwise the error text is shown in a message box.
        /// </summary>
        private void vm_EndPaste(object sender, EventArgs e)
        {
            ResultadoCopia result = sender as ResultadoCopia;

            if (result != null && result.Error == string.Empty)
            {
                ObrasMediator.Instance.Nodos2Copy.Clear();
            }
            else
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Pegar"), result.Error, InformMessageType.Confirmation, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        #endregion Copiar-Pegar

        #region Exportar-Importar

        /// <summary>
        /// Opens the export dialog and keeps the window in a field so ucExportar_InitExportar can
        /// close it once a format is chosen.
        /// </summary>
        private void exportar()
        {
            UcExportar ucExportar = new UcExportar();
            ucExportar.InitExportar += new EventHandler<ExportarEventArgs>(ucExportar_InitExportar);
            this.windowExportar = new ZalvovexChildWindow(Translator.Translate("Exportar Base de Datos de Precios"), ucExportar);
            this.windowExportar.Show();
        }

        /// <summary>
        /// The dialog is closed before exporting. BC3 is the only format that triggers an export
        /// here; any other choice just closes the window.
        /// </summary>
        private void ucExportar_InitExportar(object sender, ExportarEventArgs e)
        {
            this.windowExportar.Close();
            switch (e.Formato)
            {
                case FormatoArchivo.BC3:
                    vm.exportarBC3();
                    break;
            }
        }

        private void importar()
        {
            try
            {
                UcImportar ucImportar = new UcImportar();
                ucImportar.InitImportar += new EventHandler<ImportarEventArgs>(importar_InitImportar);
                this.windowImportar = new ZalvovexChildWindow(Translator.Translate("Importación de Base de Datos de Precios"), ucImportar);
                this.windowImportar.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Closes the dialog, then imports from the chosen path. Excel takes a flag that is true
        /// only when the file was marked as cost prices, so for example PrecioCostoOVenta.Costo
        /// gives importarExcel(path, true). BC3 takes only the path.
        /// </summary>
        private void importar_InitImportar(object sender, ImportarEventArgs e)
        {
            try
            {
                this.windowImportar.Close();
                switch (e.Formato)
                {
                    case FormatoArchivo.Excel:
                        if (e.CostoOVentaBBDD == PrecioCostoOVenta.Costo)
                        {
                            vm.importarExcel(e.Path, true);
                        }
                        else
                        {
                            vm.importarExcel(e.Path, false);
                        }
                        break;
                    case FormatoArchivo.BC3:
                        vm.importarBC3(e.Path);
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The view model passes the import's result message as sender, and it is translated and
        /// shown.
        /// </summary>
        private void vm_EndImportarBC3(object sender, EventArgs e)
        {
            try
            {
                string result = (string)sender;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate(result), InformMessageType.Confirmation, InformMessageButton.Ok);
                messageBox.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion Exportar-Importar

        #region Grid Crear Styles

        /// <summary>
        /// Rebuilds the detail panes only when the clicked row index differs from the last one. For
        /// example, clicking two cells of row 4 refreshes once; clicking row 5 afterwards refreshes
        /// again. Rows without data are ignored.
        /// </summary>
        private void grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell != null && oldIndex != e.Cell.Row.Index && e.Cell.Row.Data != null)
                {
                    oldIndex = e.Cell.Row.Index;

                    vm.NodoActivo = (NodoPresupuesto)e.Cell.Row.Data;
                    EditarDetalles(vm.NodoActivo);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Unchecking the details toggle collapses the split pane. Checking is handled in
        /// Navegador_ButtonClick, which turns UseAuxPanes on and rebuilds the panes.
        /// </summary>
        private void buttonDetalles_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.splitPane.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only the PrecioCosto cells of decomposed nodes are restyled. The style depends on
        /// whether the node IsPartida and on whether its Tipo is "1", giving four combinations:
        /// unidad-obra or descompuesto, each with or without the Partida variant. All other cells
        /// keep the row style from grid_InitializeRow.
        /// </summary>
        private void grid_CellControlAttached(object sender, CellControlAttachedEventArgs e)
        {
            try
            {
                if (e.Cell == null) return;

                NodoPresupuesto nodo = (NodoPresupuesto)e.Cell.Row.Data;
                if (nodo == null) return;

                string key = e.Cell.Column.Key;

                if (key == "PrecioCosto")
                {
                    if (nodo.IsPartida)
                    {
                        switch (nodo.TipoNodo)
                        {
                            case TipoNodoPres.DescompuestoPrecios:
                                if (((DescompuestoPrecios)nodo.Elemento).Tipo == "1")
                                {
                                    e.Cell.Style = Application.Current.Resources["CellStyleUnidadObraPartida"] as Style;
                                }
                                else
                                {
                                    e.Cell.Style = Application.Current.Resources["CellStyleDescompuestoPartida"] as Style;
                                }
                                break;
                        }
                    }
                    else
                    {
                        switch (nodo.TipoNodo)
                        {
                            case TipoNodoPres.DescompuestoPrecios:
                                if (((DescompuestoPrecios)nodo.Elemento).Tipo == "1") 
                                {
                                    e.Cell.Style = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                                }
                                else
                                {
                                    e.Cell.Style = Application.Current.Resources["CellStyleDescompuesto"] as Style;
                                }
                                break;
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
        /// Decides per node type, persistence state and column whether a cell may be edited, and
        /// cancels the edit otherwise. It also snapshots the old Unidades and PrecioCosto values
        /// for grid_CellExitedEditMode. A child of a Partida or disabled parent is itself marked
        /// Disabled and cannot be edited at all. This path reads nodo.Padre without a null check.
        /// </summary>
        private void grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell == null) return;

                NodoPresupuesto nodo = (NodoPresupuesto)e.Cell.Row.Data;
                if (nodo == null) return;

                if (nodo.Padre.IsPartida || nodo.Padre.Disabled)
                {
                    nodo.Disabled = true;
                    e.Cancel = true;
                    return;
                }

                switch (nodo.TipoNodo)
                {
                    // On a price level the listed quantity, price, total, status and similar
                    // columns are read-only. The Codigo and Descripcion columns get plain text
                    // editors from grid_RowEnteringEditMode.
                    case TipoNodoPres.NivelPrecios:
                        switch (e.Cell.Column.Key)
                        {
                            case "Codigo":
                                if (nodo.TipoNodo == TipoNodoPres.Capitulo && nodo.PersistenceState != PersistenceStateEnum.New)
                                {
                                    e.Cancel = true;
                                }
                                break;
                            case "Imagen":
                            case "Subcontrata":
                            case "CodigoContrato":
                            case "Estado":
                            case "UnidadMedida":
                            case "Unidades":
                            case "PrecioCosto":
                            case "PrecioVenta":
                            case "TotalCosto":
                            case "TotalVenta":
                            case "ProdDiaria":
                            case "NumeroLinea":
                                e.Cancel = true;
                                break;
                        }
                        break;

                    // New and saved decomposed units share the locked image, subcontract and total
                    // columns. Units is also locked when Tipo is "1". Once saved, Estado is locked
                    // too, and so is PrecioVenta when Tipo is "2".
                    case TipoNodoPres.DescompuestoPrecios:
                        
                        //si es nuevo            
                        if (nodo.PersistenceState == PersistenceStateEnum.New)
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Imagen":
                                case "Subcontrata":
                                case "TotalCosto":
                                case "TotalVenta":
                                    e.Cancel = true;
                                    break;
                                case "Unidades":
                                    if (nodo.Elemento is DescompuestoPrecios && ((DescompuestoPrecios)nodo.Elemento).Tipo == "1")
                                        e.Cancel = true;
                                    break;
                            }
                        }
                        else //si es salvado
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Codigo":
                                    if (nodo.TipoNodo == TipoNodoPres.Descompuesto)
                                    {
                                        e.Cancel = true;
                                    }
                                    break;
                                
                                case "PrecioVenta":
                                    if (nodo.Elemento is Descompuesto && ((Descompuesto)nodo.Elemento).Tipo == "2") e.Cancel = true; 
                                    if (nodo.Elemento is DescompuestoPrecios && ((DescompuestoPrecios)nodo.Elemento).Tipo == "2") e.Cancel = true; 
                                    break;

                                case "Imagen":
                                case "Subcontrata":
                                case "TotalCosto":
                                case "TotalVenta":
                                    e.Cancel = true;
                                    break;

                                // Only the value is captured for a decomposed unit, not the node.
                                // The exit handler compares against it to decide whether
                                // setPartida must run.
                                case "PrecioCosto":
                                    this.OldPrecioCostoValue = (decimal)e.Cell.Value;
                                    break;

                                case "Unidades":
                                    if (nodo.Elemento is DescompuestoPrecios && ((DescompuestoPrecios)nodo.Elemento).Tipo == "1")
                                        e.Cancel = true; 
                                    break;

                                case "Estado":
                                    e.Cancel = true;
                                    break;
                            }
                        }
                        break;

                    // Unit resources never allow editing the contract, subcontract, sale price,
                    // totals, status, daily production or line number. Once saved, Codigo is fixed
                    // too. Units and UnidadMedida are locked for percentage resources.
                    case TipoNodoPres.UnitarioPrecios:

                        //si es nuevo
                        if (nodo.PersistenceState == PersistenceStateEnum.New)
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Imagen":
                                case "CodigoContrato":
                                case "Subcontrata":
                                case "PrecioVenta":
                                case "TotalCosto":
                                case "TotalVenta":
                                case "Estado":
                                case "ProdDiaria":
                                    e.Cancel = true;
                                    break;
                                case "NumeroLinea":
                                    e.Cancel = true;
                                    break;
                            }
                        }
                        else //si es guardado
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Codigo":
                                    if (nodo.TipoNodo == TipoNodoPres.UnitarioPrecios) e.Cancel = true;
                                    break;
                                case "Imagen":
                                case "CodigoContrato":
                                case "Subcontrata":
                                case "PrecioVenta":
                                case "TotalCosto":
                                case "TotalVenta":
                                case "Estado":
                                case "ProdDiaria":
                                    e.Cancel = true;
                                    break;
                                // The old node and value are recorded even when the edit is
                                // cancelled for a percentage resource; the exit handler only acts
                                // when the value actually changed.
                                case "Unidades":
                                    if (nodo.Elemento is UnitarioPrecios) e.Cancel = ((UnitarioPrecios)nodo.Elemento).IsPorcentual;
                                    this.OldUnidadesNodo = nodo;
                                    this.OldUnidadesValue = (decimal)e.Cell.Value;
                                    break;
                                case "UnidadMedida":
                                    if (nodo.Elemento is UnitarioPrecios)
                                        e.Cancel = ((UnitarioPrecios)nodo.Elemento).IsPorcentual;
                                    break;
                                case "PrecioCosto":
                                    this.OldPrecioCostoNodo = nodo;
                                    this.OldPrecioCostoValue = (decimal)e.Cell.Value;
                                    break;
                                case "NumeroLinea":
                                    e.Cancel = true;
                                    break;
                            }
                        }
                        //si es auxiliar de descompuesto (- suelto -)
                        if (nodo.Padre != null && nodo.Padre.TipoNodo == TipoNodoPres.NivelPrecios)
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Codigo":
                                    e.Cancel = true;
                                    break;
                                case "Unidades":
                                    e.Cancel = true;
                                    break;
                            }
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Reacts to finished edits. A new row's non-empty code goes to procesarCodigo. A changed
        /// quantity or cost on a unit resource is reconciled with that unit's additional
        /// calculation data. A changed cost on any node first goes through setPartida.
        /// </summary>
        private void grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (e.Cell == null) return;

                NodoPresupuesto nodo = (NodoPresupuesto)e.Cell.Row.Data;
                if (nodo == null) return;

                switch (e.Cell.Column.Key)
                {
                    case "Codigo":
                        string codigo = e.Cell.Value.ToString();
                        if (nodo.PersistenceState == PersistenceStateEnum.New && !string.IsNullOrEmpty(codigo))
                        {
                            vm.procesarCodigo(codigo);
                        }
                        break;

                    // The node is taken from the current selection rather than from the edited
                    // cell's row, so the selection must still be on the edited row. Nothing
                    // happens if the value did not change against the snapshot from edit entry.
                    // For example, old 2 and new 3 proceed, while old 2 and new 2 stop here.
                    case "Unidades":
                        if (e.Cell.Value == null || vm.Datos == null || vm.Datos.GridManagerNodosPresupuesto == null) 
                            break;
                        OldUnidadesNodo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                        if (OldUnidadesNodo != null && OldUnidadesNodo.PersistenceState != PersistenceStateEnum.New && (decimal)e.Cell.Value != OldUnidadesValue)
                        {
                            if (OldUnidadesNodo.Elemento is UnitarioPrecios)
                            {
                                UnitarioPrecios unitario = (UnitarioPrecios)OldUnidadesNodo.Elemento;

                                // A panel quantity different from the old Unidades means the unit
                                // carries extra performance data, so the user is asked before
                                // overwriting it. Yes resets Cantidad to the new Unidades,
                                // Desperdicio to 0 and Producido to 1, then recalculates. No
                                // restores Unidades from the panel's Rendimiento. Both answers
                                // mark the node Modified and confirm the grid.
                                if (this.ucDatosUnitario.Cantidad != OldUnidadesValue)
                                {
                                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_RENDIMIENTO, InformMessageType.Information, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.No, false);
                                    messageBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                                    {
                                        if (result == MessageBoxResult.Yes)
                                        {
                                            unitario.Cantidad = OldUnidadesNodo.Unidades;
                                            unitario.Desperdicio = decimal.Zero;
                                            unitario.Producido = decimal.One;
                                            this.ucDatosUnitario.setNodoUnitario(OldUnidadesNodo);
                                            this.vm.actualizarRendimientos(true);
                                        }
                                        else
                                        {
                                            OldUnidadesNodo.Unidades = ucDatosUnitario.Rendimiento;
                                        }

                                        OldUnidadesNodo.PersistenceState = PersistenceStateEnum.Modified;
                                        this.vm.Datos.GridManagerNodosPresupuesto.Confirm();
                                    };
                                    messageBox.Show();
                                }
                                else
                                {
                                    // Without extra data the new Unidades becomes Cantidad
                                    // directly and the panel is refreshed with the configured
                                    // digit counts before recalculating. For example, panel
                                    // quantity 2 with old Unidades 2 and new 3 sets Cantidad to 3
                                    // without asking.
                                    unitario.Cantidad = OldUnidadesNodo.Unidades;
                                    ucDatosUnitario.setNodoUnitario(OldUnidadesNodo,vm.Datos.DigitosCantidad,vm.Datos.DigitosPCosto);
                                    this.vm.actualizarRendimientos(true);
                                }
                            }
                        }
                        else if (OldUnidadesNodo != null && OldUnidadesNodo.PersistenceState == PersistenceStateEnum.New && OldUnidadesNodo.Elemento is UnitarioPrecios)
                        {
                            ((UnitarioPrecios)OldUnidadesNodo.Elemento).Cantidad = OldUnidadesNodo.Unidades;
                            // For a new unit the typed Unidades has just been copied into Cantidad
                            // with no prompt and no recalculation. The panel and its header are
                            // refreshed so they show the new values.
                            this.ucDatosUnitario.setNodoUnitario(OldUnidadesNodo,vm.Datos.DigitosCantidad,vm.Datos.DigitosPCosto);
                            this.PanelDatosUnitario.Header = Translator.Translate("Datos adicionales") + ": [" + OldUnidadesNodo.Codigo + "] " + OldUnidadesNodo.Descripcion;
                        }
                        break;

                    // Any cost change against the snapshot triggers setPartida for the edited
                    // row's node, whatever its type. For a saved unit this change is then
                    // reconciled with the unit's base price. The unit check uses the same snapshot
                    // but looks up the node from the current selection.
                    case "PrecioCosto":
                        if ((decimal)e.Cell.Value != this.OldPrecioCostoValue)
                        {
                            vm.setPartida(nodo);
                        }
                        if (e.Cell.Value != null && vm.Datos != null && vm.Datos.GridManagerNodosPresupuesto != null)
                        {
                            OldPrecioCostoNodo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                            if (OldPrecioCostoNodo != null && OldPrecioCostoNodo.PersistenceState != PersistenceStateEnum.New && (decimal)e.Cell.Value != OldPrecioCostoValue)
                            {
                                if (OldPrecioCostoNodo.Elemento is UnitarioPrecios)
                                {
                                    UnitarioPrecios unitario = (UnitarioPrecios)OldPrecioCostoNodo.Elemento;

                                    // A panel base price different from the old cost means extra
                                    // price data exists. Yes resets PrecioBase to the new cost and
                                    // both factors to 1, then recalculates. No restores
                                    // PrecioCosto from the panel's PrecioCoste. Both answers mark
                                    // the node Modified and confirm the grid.
                                    if (this.ucDatosUnitario.PrecioBase != OldPrecioCostoValue)
                                    {
                                        ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_PRECIOCOSTE, InformMessageType.Information, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.No, false);
                                        messageBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                                        {
                                            if (result == MessageBoxResult.Yes)
                                            {
                                                unitario.PrecioBase = OldPrecioCostoNodo.PrecioCosto;
                                                unitario.FactorDepreciacion = decimal.One;
                                                unitario.FactorAjuste = decimal.One;
                                                this.ucDatosUnitario.setNodoUnitario(OldPrecioCostoNodo);
                                                this.vm.actualizarRendimientos(true);
                                            }
                                            else
                                            {
                                                OldPrecioCostoNodo.PrecioCosto = ucDatosUnitario.PrecioCoste;
                                            }

                                            OldPrecioCostoNodo.PersistenceState = PersistenceStateEnum.Modified;
                                            this.vm.Datos.GridManagerNodosPresupuesto.Confirm();
                                        };
                                        messageBox.Show();
                                    }
                                    else
                                    {
                                        //el resto de unidades de obra se rigen por el precio de coste
                                        unitario.PrecioBase = OldPrecioCostoNodo.PrecioCosto;

                                        ucDatosUnitario.setNodoUnitario(OldPrecioCostoNodo, vm.Datos.DigitosCantidad, vm.Datos.DigitosPCosto);
                                        this.vm.actualizarRendimientos(true);
                                    }
                                }
                            }
                            else if (OldPrecioCostoNodo != null && OldPrecioCostoNodo.PersistenceState == PersistenceStateEnum.New && OldPrecioCostoNodo.Elemento is UnitarioPrecios)
                            {
                                ((UnitarioPrecios)OldPrecioCostoNodo.Elemento).PrecioBase = OldPrecioCostoNodo.PrecioCosto;
                                // For a new unit the typed cost has just become PrecioBase without
                                // a prompt. The panel and its header are refreshed.
                                this.ucDatosUnitario.setNodoUnitario(OldPrecioCostoNodo,vm.Datos.DigitosCantidad,vm.Datos.DigitosPCosto);
                                this.PanelDatosUnitario.Header = Translator.Translate("Datos adicionales") + ": [" + OldPrecioCostoNodo.Codigo + "] " + OldPrecioCostoNodo.Descripcion;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Called for every row as the grid binds. It sets the node's image, selects the first row
        /// and shows its details, then picks the row style from the node type. Levels get the
        /// chapter style and units of work their own style. Other decomposed nodes and unit
        /// resources get a Disabled variant when their parent is a Partida or disabled, matching
        /// the edit lock in grid_CellEnteringEditMode.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null)
                {
                    NodoPresupuesto nodo = (NodoPresupuesto)e.Row.Data;
                    nodo.Imagen = this.vm.getSourceImagenNodo(nodo);

                    if (e.Row.Index == 0)
                    {
                        e.Row.IsSelected = true;
                        e.Row.Cells[0].IsActive = true;
                        EditarDetalles(nodo);
                    }

                    switch (nodo.TipoNodo)
                    {
                        case TipoNodoPres.NivelPrecios:
                            e.Row.CellStyle = Application.Current.Resources["CellStyleCapitulo"] as Style;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            if (((DescompuestoPrecios)nodo.Elemento).Tipo == "1") // UNIDAD DE OBRA
                            {
                                e.Row.CellStyle = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                            }
                            else
                            {
                                if (nodo.Padre.IsPartida || nodo.Padre.Disabled)
                                {
                                    e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuestoDisabled"] as Style;
                                }
                                else
                                {
                                    e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuesto"] as Style;
                                }
                            }
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            if (nodo.Padre.IsPartida || nodo.Padre.Disabled)
                            {
                                e.Row.CellStyle = Application.Current.Resources["CellStyleUnitarioDisabled"] as Style;
                            }
                            else
                            {
                                e.Row.CellStyle = Application.Current.Resources["CellStyleUnitario"] as Style;
                            }
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Editor templates belong to the column, so they are reassigned whenever a row enters edit
        /// mode to suit that row. Levels get plain text editors for code and description. New
        /// decomposed and unit rows get the code editor with a search button, wired to
        /// EditCodigoTextButton_Click, while saved ones get plain text. Both also get the
        /// unit-of-measure combo. The row then becomes the active node and its details are shown.
        /// </summary>
        private void grid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                NodoPresupuesto nodo = (NodoPresupuesto)e.Row.Data;

                if (nodo != null)
                {
                    switch (nodo.TipoNodo)
                    {
                        case TipoNodoPres.NivelPrecios:
                            ((TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = this.Resources["EditCodigoText"] as DataTemplate;
                            ((TemplateColumn)e.Row.Cells["Descripcion"].Column).EditorTemplate = this.Resources["EditDescripcionText"] as DataTemplate;
                            break;

                        case TipoNodoPres.DescompuestoPrecios:
                            if (nodo.PersistenceState == PersistenceStateEnum.New)
                            {
                                ((TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = this.Resources["EditCodigoTextButton"] as DataTemplate;
                            }
                            else
                            {
                                ((TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = this.Resources["EditCodigoText"] as DataTemplate;
                            }
                            ((TemplateColumn)e.Row.Cells["UnidadMedida"].Column).EditorTemplate = this.Resources["EditUnidadDeMedidaCombo"] as DataTemplate;
                            break;

                        case TipoNodoPres.UnitarioPrecios:
                            if (nodo.PersistenceState == PersistenceStateEnum.New)
                            {
                                ((TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = this.Resources["EditCodigoTextButton"] as DataTemplate;
                            }
                            else
                            {
                                ((TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = this.Resources["EditCodigoText"] as DataTemplate;
                            }
                            ((TemplateColumn)e.Row.Cells["UnidadMedida"].Column).EditorTemplate = this.Resources["EditUnidadDeMedidaCombo"] as DataTemplate;
                            break;
                    }

                    this.vm.NodoActivo = nodo;
                    EditarDetalles(this.vm.NodoActivo);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Rebuilds SelectedNodos from e.NewSelectedItems on each change. Any failure is reported
        /// through InformException.
        /// </summary>
        private void grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            try
            {
                SelectedNodos.Clear();

                foreach (Row row in e.NewSelectedItems)
                {
                    SelectedNodos.Add((NodoPresupuesto)row.Data);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion Grid Crear Styles

        #region Toolbar Orathor

        /// <summary>
        /// Opens the tutorial address stored under the same key used in the Loaded handler, in a
        /// new browser window through a hyperlink button. If the key is absent nothing happens. If
        /// the stored text is not a valid absolute URI, the Uri constructor throws and the message
        /// is shown in a dialog.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && UserInfo.FuncionesVideos.ContainsKey("B050107"))
                {
                    ZalvovexHyperlinkButton h = new ZalvovexHyperlinkButton();
                    h.NavigateUri = new Uri(UserInfo.FuncionesVideos["B050107"]);
                    h.TargetName = "_blank";
                    h.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Confirmation, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        #endregion Toolbar Orathor

        #region Control Language

        /// <summary>
        /// Returns true when the screen may close at once. Only unsaved changes in the master grid
        /// are checked. If there are any, a Yes/No/Cancel prompt is shown and false is returned,
        /// and closing then continues asynchronously in messageBox_OnChWinZalvovexMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool isClosed = true;
            try
            {
                if (vm.Datos != null && vm.Datos.GridManagerMaestros != null && vm.Datos.GridManagerMaestros.HasDataChanged)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.Confirmation, InformMessageButton.YesNoCancel);
                    messageBox.OnChWinZalvovexMessageBoxClosed += messageBox_OnChWinZalvovexMessageBoxClosed;
                    messageBox.Show();
                    isClosed = false;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
            return isClosed;
        }

        public string getName()
        {
            return Translator.Translate("Base de Datos de Precios");
        }

        /// <summary>
        /// Applies Estilizar.recorrerControles to the whole content, but only after the first
        /// Loaded has run.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (this.loaded == true) Estilizar.recorrerControles(Content);
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error de pantalla");
            }
        }

        public string ScreenId { get; set; }

        #endregion Control Language

        /// <summary>
        /// Yes confirms the master grid and closes in GrdMgr_ConfirmDoneClosed once the confirm
        /// succeeds; it does nothing if the grid already has a data error. No passes this screen's
        /// id to the view model and closes without saving. Cancel leaves the screen open.
        /// </summary>
        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (vm.Datos.GridManagerMaestros.HasDataError == false)
                        {
                            vm.Datos.GridManagerMaestros.ConfirmDone += this.GrdMgr_ConfirmDoneClosed;
                            vm.Datos.GridManagerMaestros.Confirm();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// Detaches itself so it fires once, then closes only if the confirm left no data error.
        /// With an error the screen stays open for correction.
        /// </summary>
        private void GrdMgr_ConfirmDoneClosed(object sender, EventArgs e)
        {
            vm.Datos.GridManagerMaestros.ConfirmDone -= GrdMgr_ConfirmDoneClosed;
            try
            {
                if (vm.Datos.GridManagerMaestros.HasDataError == false)
                {
                    vm.Close();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al confirmar datos");
            }
        }
    }
}
