/*
 * Context-menu commands, keyboard shortcuts, paste dialogs and per-row grid setup for the budget
 * node grid, with the work handed to the view model held in vm. A menu click or Ctrl+F-key
 * shortcut is mapped to a vm call, and creation commands leave grid edit mode first so the new
 * node keeps the active position. Copy puts the selected nodes in the ObrasMediator singleton, and
 * each paste variant reads them back from Nodos2Copy once a Yes/No box has been answered on
 * whether measurement lines come along. The grid's InitializeRow and RowEnteringEditMode handlers
 * pick cell styles and column editor templates by node type and persistence state. Exceptions in
 * each handler are caught and handed to vm.InformException instead of propagating.
 */
#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Browser;
    using System.Linq;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Menus;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    public partial class UcPresupuestos : UserControl, IUserControlManager {

        #region xamWebMenu

        /// <summary>
        /// Dispatches on the clicked XamMenuItem's Name. A null sender does nothing, and a name
        /// matching no case falls through with no action. If the sender is not a XamMenuItem, the
        /// cast throws and the error goes to vm.InformException like any other failure in the
        /// branches.
        /// </summary>
        private void xamWebMenuItem_Click(object sender, EventArgs e) {
            try {
                if (sender != null) {
                    XamMenuItem item = (XamMenuItem)sender;
                    XamGrid g = this.GridNodosPresupuesto;
                    switch (item.Name) {
                        // Removes the item through vm.quitarPartida, then refreshes every row
                        // selector of the grid manager so their markers match the changed node
                        // list.
                        case ITEM_MANO_ALZADA:
                            vm.quitarPartida();
                            vm.Datos.GridManagerNodosPresupuesto.refreshAllRowSelectors();
                            break;
                        case ITEM_NUEVO_CAPITULO:
                            //si no fijamos el cambio de celda activa puede cambiar el nodo activo despues de crear capitulo 
                            //y ponerlo en modo edicion
                            vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                            // Unlike the descompuesto and unitario items, this branch does not
                            // call focusCodigo. When vm raises the event handled by
                            // vm_EndCrearCapitulo below, focus moves to the description cell.
                            vm.crearCapitulo();
                            break;
                        case ITEM_NUEVO_DESCOMPUESTO:
                            //si no fijamos el cambio de celda activa puede cambiar el nodo activo despues de crear capitulo 
                            //y ponerlo en modo edicion
                            vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                            vm.crearDescompuesto();
                            focusCodigo();
                            break;
                        case ITEM_NUEVO_UNITARIO_MAT:
                            //si no fijamos el cambio de celda activa puede cambiar el nodo activo despues de crear capitulo 
                            //y ponerlo en modo edicion
                            vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                            // The four unitario items differ only in the nature code passed to
                            // crearUnitario: MAT, MAQ, MAO, or GGE for the GG item. Each then
                            // moves focus to the Codigo cell of the new row.
                            vm.crearUnitario("MAT");
                            focusCodigo();
                            break;
                        case ITEM_NUEVO_UNITARIO_MAQ:
                            //si no fijamos el cambio de celda activa puede cambiar el nodo activo despues de crear capitulo 
                            //y ponerlo en modo edicion
                            vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                            vm.crearUnitario("MAQ");
                            focusCodigo();
                            break;
                        case ITEM_NUEVO_UNITARIO_MAO:
                            //si no fijamos el cambio de celda activa puede cambiar el nodo activo despues de crear capitulo 
                            //y ponerlo en modo edicion
                            vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                            vm.crearUnitario("MAO");
                            focusCodigo();
                            break;
                        case ITEM_NUEVO_UNITARIO_GG:
                            //si no fijamos el cambio de celda activa puede cambiar el nodo activo despues de crear capitulo 
                            //y ponerlo en modo edicion
                            vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                            vm.crearUnitario("GGE");
                            focusCodigo();
                            break;
                        // Percentage resources are not created directly. nuevoRecursoPorcentual
                        // opens a dialog and inserts only if it is confirmed. These branches do
                        // not call ExitEditMode first.
                        case ITEM_NUEVO_UNITARIO_MAT_PORC:
                            nuevoRecursoPorcentual("MAT");
                            break;
                        case ITEM_NUEVO_UNITARIO_MAQ_PORC:
                            nuevoRecursoPorcentual("MAQ");
                            break;
                        case ITEM_NUEVO_UNITARIO_MAO_PORC:
                            nuevoRecursoPorcentual("MAO");
                            break;
                        case ITEM_NUEVO_UNITARIO_GG_PORC:
                            nuevoRecursoPorcentual("GGE");
                            break;
                        // Changes the nature of the selected unitario in place, with the same four
                        // codes used for creation, so GG again maps to "GGE".
                        case ITEM_NATURALEZA_MAT:
                            vm.cambiarNaturalezaUnitario("MAT");
                            break;
                        case ITEM_NATURALEZA_MAQ:
                            vm.cambiarNaturalezaUnitario("MAQ");
                            break;
                        case ITEM_NATURALEZA_MAO:
                            vm.cambiarNaturalezaUnitario("MAO");
                            break;
                        case ITEM_NATURALEZA_GG:
                            vm.cambiarNaturalezaUnitario("GGE");
                            break;
                        case ITEM_COPIAR:
                            // The copied nodes stay in the shared mediator, so every paste branch
                            // below works on whatever was last copied there, not on the current
                            // grid selection.
                            ObrasMediator.Instance.copiar(this.SelectedNodos);
                            break;
                        case ITEM_PEGAR:
                            var dlg = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Pegar"),
                            Utility.Translator.Translate("¿Desea pegar también las lineas de medición?"),
                            Util.Constantes.InformMessageType.Configuration, Util.Constantes.InformMessageButton.YesNo);
                            // The paste happens later, in msgBoxPegar_OnMessageBoxClosed, after
                            // the user answers. A Yes answer means the measurement lines are
                            // pasted as well.
                            dlg.OnChWinZalvovexMessageBoxClosed += msgBoxPegar_OnMessageBoxClosed;
                            dlg.Show();
                            break;
                        case ITEM_PEGAR_COMO:
                            // Opens the paste-as dialog and focuses its code box. No paste happens
                            // until dialogPegarComo_ok_Click receives a non-empty code.
                            dialogPegarComo.Show();
                            dialogPegarComo.Visibility = Visibility.Visible;
                            this.dialogPegarComo_textBox_codigo.Focus();
                            break;

                        // This case label is a string literal, not one of the ITEM_ constants, so
                        // it matches only a menu item whose Name is exactly that text.
                        case "ITEM_PEGAR_FIEBDC":
                            this.vm.importBC3FromClipboard(String.Empty, 3, 2, true, true, true);
                            break;                        
                        case ITEM_PEGAR_SIN_DESCOMP_SIN_PRECIOS:
                        case ITEM_PEGAR_SIN_DESCOMP_CON_PRECIOS:
                            var dlg2 = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Pegar"),
                             Utility.Translator.Translate("¿Desea pegar también las lineas de medición?"),
                             Util.Constantes.InformMessageType.Configuration, Util.Constantes.InformMessageButton.YesNo);
                            // Both "without breakdown" items share this handler, which captures
                            // item. conPrecios is true only for the CON_PRECIOS item, and a Yes
                            // answer also copies the measurement lines.
                            dlg2.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result) {
                                bool conPrecios = (item.Name == ITEM_PEGAR_SIN_DESCOMP_CON_PRECIOS);
                                bool copiarMediciones = result == MessageBoxResult.Yes;
                                vm.pegarSinDescomp(ObrasMediator.Instance.Nodos2Copy, conPrecios,copiarMediciones);
                            };
                            dlg2.Show();
                            break;                        
                        case ITEM_PEGAR_CAPITULO_PARAMETROS:
                            // The control is loaded before it is wrapped in the child window. What
                            // happens after the window closes is left to
                            // cwPegarCapituloConParametros_closed.
                            UcPegarCapituloConParametros _ucPegarCapituloConParametros = new UcPegarCapituloConParametros();
                            _ucPegarCapituloConParametros.load();
                            var cw4 = new Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.ZalvovexChildWindow(Utility.Translator.Translate("Pegar Capítulo con parámetros"), _ucPegarCapituloConParametros);
                            cw4.Show();
                            cw4.Closed += new EventHandler(cwPegarCapituloConParametros_closed);
                            break;
                        case ITEM_CAMBIAR_TAREA:
                            // Sets vm.sePuedeCambiarTarea to false before calling
                            // sePuedeCambiarTareaPresupuesto, so the flag starts false whatever
                            // that call does with it.
                            this.vm.sePuedeCambiarTarea = false;
                            this.vm.sePuedeCambiarTareaPresupuesto();
                            break;
                        case ITEM_MOVEUP:
                             // Row reordering is done entirely by the grid manager on its active
                             // row. These two items pass no node.
                             this.vm.Datos.GridManagerNodosPresupuesto.ActiveRowMoveUp();
                            break;
                        case ITEM_MOVEDOWN:
                             this.vm.Datos.GridManagerNodosPresupuesto.ActiveRowMoveDown();
                            break;
                    }
                }
            } catch (Exception ex) { vm.InformException = ex; }
        }


        #endregion

        //eventos de teclado

        private void UcPresupuestos_KeyUp(object sender, KeyEventArgs e) {
            // Each shortcut needs Control as the only modifier, because the comparison is
            // equality: Ctrl+Shift+F2 does not match. It also needs vm permission for that node
            // type, no pending new row, no grid action in progress, and a selected node. Mapping:
            // F2 capítulo, F3 descompuesto, F6 MAO, F7 MAQ, F8 MAT, F9 GGE. A key event carries
            // one key, so at most one block runs.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F2  &&
                this.vm.puedoAgregarCapitulo() &&
                !hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid && this.vm.Datos.NodoSelected != null) {
                    // The same edit-mode exit as the menu path, for the same reason given in the
                    // menu handler's comments.
                    vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                    vm.crearCapitulo();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F3   &&
                this.vm.puedoAgregarDescompuesto() &&
                !hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid && this.vm.Datos.NodoSelected != null) {
                    vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                    vm.crearDescompuesto();
                    focusCodigo();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F6 &&
                this.vm.puedoAgregarUnitario() &&
                !hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid && this.vm.Datos.NodoSelected != null) {
                    vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                    vm.crearUnitario("MAO");
                    focusCodigo();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F7 &&
                this.vm.puedoAgregarUnitario() &&
                !hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid && this.vm.Datos.NodoSelected != null) {
                    vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                    vm.crearUnitario("MAQ");
                    focusCodigo();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F8 &&
                this.vm.puedoAgregarUnitario() &&
                !hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid && this.vm.Datos.NodoSelected != null) {
                    vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                    vm.crearUnitario("MAT");
                    focusCodigo();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F9 &&
                this.vm.puedoAgregarUnitario() &&
                !hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid && this.vm.Datos.NodoSelected != null) {
                    vm.Datos.GridManagerNodosPresupuesto.Grid.ExitEditMode(false);
                    vm.crearUnitario("GGE");
                    focusCodigo();
            }
        }


        /// <summary>
        /// Gathers the obra, presupuesto and selected descompuesto codes plus the next Orden, then
        /// opens UcNuevoPorcentual in a child window. If no node is selected, or its element is not
        /// a Descompuesto, reading Codigo throws and the exception is reported through
        /// vm.InformException.
        /// </summary>
        private void nuevoRecursoPorcentual(string tipoNaturaleza) {
            try {
                string codigoObra = this.vm.Datos.CodigoObra;
                string codigoPresupuesto = this.vm.Datos.CodigoPresupuesto;
                string codigoDescompuesto = (this.vm.Datos.NodoSelected.Elemento as Descompuesto).Codigo;
                int orden;
                // The next Orden is the highest Orden among all Unitario nodes in
                // ListaNodosPresupuesto plus one, or 1 when there are none. Example: unitarios
                // with Orden 1, 4 and 2 give 5. The Count check keeps Max from running on an empty
                // sequence, which would throw.
                if (vm.Datos.ListaNodosPresupuesto.Count(p => p.Elemento is Unitario) > 0)
                    orden = vm.Datos.ListaNodosPresupuesto.Where(p => p.Elemento is Unitario).Max(p => (p.Elemento as Unitario).Orden) + 1;
                else orden = 1;

                var _ucNuevoPorcentual = new UcNuevoPorcentual(codigoObra, codigoPresupuesto, codigoDescompuesto, tipoNaturaleza, orden);
                var cw = new Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.ZalvovexChildWindow(Utility.Translator.Translate("Nuevo Recurso (%)"), _ucNuevoPorcentual);      
                
                // Runs when the window closes, however it was closed. Only a CrearYAgregar result
                // inserts the dialog's Unitario through vm; any other result discards it.
                cw.Closed +=
                    delegate(object sender, EventArgs e) {
                        if (_ucNuevoPorcentual.Resultado == Presupuestos.UcNuevoPorcentual.TipoResultado.CrearYAgregar) {
                            vm.insertarRecursoPorcentual(_ucNuevoPorcentual.Unitario);
                        }
                    };
                cw.Show();
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }      
        #region eventos vm
        /// <summary>
        /// Moves focus to the description cell once vm signals that chapter creation has finished.
        /// This replaces the focusCodigo call that the other creation commands make directly.
        /// </summary>
        public void vm_EndCrearCapitulo(object sender, EventArgs e) {
            focusDescripcion();
        }      
        #endregion

        #region dialog Pegar
        /// <summary>
        /// An empty code does nothing and leaves the dialog open. Otherwise the dialog is hidden
        /// through both Visibility and WindowState, and the Yes/No question decides whether
        /// measurement lines are pasted.
        /// </summary>
        private void dialogPegarComo_ok_Click(object sender, RoutedEventArgs e) {
            try {
                if (dialogPegarComo_textBox_codigo.Text != string.Empty) {
                    this.dialogPegarComo.Visibility = Visibility.Collapsed;
                    this.dialogPegarComo.WindowState = Infragistics.Controls.Interactions.WindowState.Hidden;
                    var dlg = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Pegar"),
                        Utility.Translator.Translate("¿Desea pegar también las lineas de medición?"),
                        Util.Constantes.InformMessageType.Configuration, Util.Constantes.InformMessageButton.YesNo);
                    dlg.OnChWinZalvovexMessageBoxClosed += msgBoxPegarComo_OnMessageBoxClosed;
                    dlg.Show();
                }
            } catch (Exception ex) { vm.InformException = ex; }
        }

        /// <summary>
        /// Pastes the mediator's copied nodes. A Yes answer also pastes the measurement lines.
        /// </summary>
        private void msgBoxPegar_OnMessageBoxClosed(MessageBoxResult result) {
            try {
                this.vm.pegar(ObrasMediator.Instance.Nodos2Copy, result == MessageBoxResult.Yes);
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        private void msgBoxPegarComo_OnMessageBoxClosed(MessageBoxResult result) {
            try {
                // The code is read from the dialog's text box only now, when the answer arrives,
                // so the text must survive until then. It is cleared only after pegarComo returns;
                // if that call throws, the text stays for a retry.
                this.vm.pegarComo(ObrasMediator.Instance.Nodos2Copy, this.dialogPegarComo_textBox_codigo.Text, result == MessageBoxResult.Yes);
                this.dialogPegarComo_textBox_codigo.Text = string.Empty;
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        #endregion

        #region editor plantilla
        //cuando el editor es una plantilla para detectar el edit mode.
        private void GridNodosPresupuesto_InitializeRow(object sender, InitializeRowEventArgs e) {
            // Prepares each data row as it is bound: it sets the node image, sets the Estado
            // column templates, and picks the row CellStyle by node type. Because the Estado
            // templates belong to the column, every row initialization reassigns them for all
            // rows.
            try {
                if (e.Row.Data != null) {
                    // Summary rows return before the cast to NodoPresupuesto and get no image or
                    // style.
                    if (e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow) {
                        return;
                        }
                    var nodo = (NodoPresupuesto)e.Row.Data;
                    nodo.Imagen = vm.getSourceImagenNodo(nodo);
                    // Only the first row is auto-selected, with its first cell active, and the
                    // additional-details and long-description editors are loaded with its node. A
                    // freshly bound grid therefore starts with a current node.
                    if (e.Row.Index == 0) {
                        e.Row.IsSelected = true;
                        e.Row.Cells[0].IsActive = true;
                        this.EditDetallesAdicionales(nodo);
                        this.EditDescripcionLarga(nodo);
                        }
                    /*el estado ocupa dos celdas (codigo y estado)*/
                    ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Estado"].Column).ItemTemplate = Resources["ItemEstado"] as DataTemplate;
                    ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Estado"].Column).EditorTemplate = Resources["EditEstado"] as DataTemplate;

                    // A descompuesto whose Tipo is "1" gets the unidad-de-obra style. Other
                    // descompuestos and all unitarios get the disabled style when their parent is
                    // a partida or disabled, otherwise the normal style. Node types not listed
                    // keep their existing CellStyle.
                    switch (nodo.TipoNodo) {
                        case TipoNodoPres.Capitulo:
                            e.Row.CellStyle = Application.Current.Resources["CellStyleCapitulo"] as Style;
                            break;
                        case TipoNodoPres.Descompuesto:
                            if ((nodo.Elemento as Descompuesto).Tipo == "1") {
                                e.Row.CellStyle = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                        } else {
                                if (nodo.Padre.IsPartida || nodo.Padre.Disabled)
                                    e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuestoDisabled"] as Style;
                                else
                                    e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuesto"] as Style;
                            }
                            break;
                        case TipoNodoPres.Unitario:
                            if (nodo.Padre.IsPartida || nodo.Padre.Disabled)
                                e.Row.CellStyle = Application.Current.Resources["CellStyleUnitarioDisabled"] as Style;
                            else
                                e.Row.CellStyle = Application.Current.Resources["CellStyleUnitario"] as Style;
                            break;
                    }
                }
            } catch (Exception ex) { vm.InformException = ex; }
        }

        /// <summary>
        /// Editor templates are set on shared columns, so they are swapped just before each row
        /// enters edit mode to suit that row's node type. New, unsaved descompuestos and unitarios
        /// get the Codigo editor with a button; persisted ones get the plain text editor. Chapters
        /// get plain text editors for Codigo and Descripcion only.
        /// </summary>
        private void GridNodosPresupuesto_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e) {
            try {
                if (e.Row.Data != null) {
                    if (e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow) {
                        return;
                        }
                    var nodo = (NodoPresupuesto)e.Row.Data;
                    switch (nodo.TipoNodo) {
                        case TipoNodoPres.Capitulo:
                            ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = Resources["EditCodigoText"] as DataTemplate;
                            ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Descripcion"].Column).EditorTemplate = Resources["EditDescripcionText"] as DataTemplate;
                            break;
                        case TipoNodoPres.Descompuesto:

                            if (nodo.PersistenceState == Zalvovex.Renrerix.Core.PersistenceStateEnum.New) {
                                ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = Resources["EditCodigoTextButton"] as DataTemplate;
                        } else {
                                ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = Resources["EditCodigoText"] as DataTemplate;
                            }
                            /*el estado ocupa dos celdas (codigo y estado)*/
                            ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Estado"].Column).EditorTemplate = Resources["EditEstado"] as DataTemplate;
                            ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["UnidadMedida"].Column).EditorTemplate = Resources["EditUnidadDeMedidaCombo"] as DataTemplate;
                            break;
                        case TipoNodoPres.Unitario:
                            if (nodo.PersistenceState == Zalvovex.Renrerix.Core.PersistenceStateEnum.New) {
                                ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = Resources["EditCodigoTextButton"] as DataTemplate;
                            }
                            else {
                                ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["Codigo"].Column).EditorTemplate = Resources["EditCodigoText"] as DataTemplate;
                            }
                            ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["UnidadMedida"].Column).EditorTemplate = Resources["EditUnidadDeMedidaCombo"] as DataTemplate;
                            break;
                    }

                    // The edited node becomes vm.NodoActivo only after its templates are in place.
                    // The side editors are then reloaded from it, so they follow the row being
                    // edited.
                    vm.NodoActivo = nodo;
                    this.EditDetallesAdicionales(vm.NodoActivo);
                    this.EditDescripcionLarga(vm.NodoActivo);
                }
            } catch (Exception ex) { vm.InformException = ex; }
        }
        #endregion
    }
}
