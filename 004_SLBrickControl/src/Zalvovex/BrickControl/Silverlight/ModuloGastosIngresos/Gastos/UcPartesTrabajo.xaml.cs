/*
 * Code-behind for a Silverlight screen that lists work reports in an Infragistics grid and hands
 * every user action to a view model taken from the control's XAML resources. The Loaded handler
 * builds a GridManager around the grid, subscribes to its pagination, context-menu,
 * combo-selection, deletion and edit-mode events, and only then calls the view model's init and
 * grid setup. Cost-center choices open child windows whose Aceptar event passes a
 * ResultadoImputacion as the sender, which is forwarded to the view model. Closing goes through
 * Dispose, which can hold the screen open behind a Yes/No confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Infragistics.Controls.Menus;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos
{
    public partial class UcPartesDeTrabajador : UserControl, IUserControlManager
    {
        #region ATRIBUTOS

        private PartesDeTrabajadorViewModel vm;
        private String titulo = Translator.Translate("Confirmación");
        private String mensaje = Translator.Translate("¿Desea guardar los cambios?");
        /// <summary>
        /// Starts false in the constructor and becomes true on the first Loaded; it keeps the setup
        /// from running twice and keeps regionalizar from restyling before the content exists.
        /// </summary>
        private Boolean loaded;

        #endregion

        #region PROPIEDADES

        public String ScreenId { get; set; }

        #endregion

        #region METODOS

        /// <summary>
        /// Returns whether the host may close the screen right away. When the view model reports an
        /// error it returns false and shows a Yes/No box; closing then happens only through
        /// OnChWinCloseClosed. If an exception is thrown before result is changed, it stays true
        /// and the exception is handed to the view model.
        /// </summary>
        public Boolean Dispose()
        {
            Boolean result = true;
            try
            {
                //Mensaje de confirmacion al cerrar
                if ((vm.HasError()))
                {
                    result = false;
                    ChWinZalvovexMessageBox obj = new ChWinZalvovexMessageBox(Mensajes.get("B0914"), Translator.Translate(Mensajes.get("B068")), InformMessageType.Information, InformMessageButton.YesNo);
                    obj.Closed += new EventHandler(OnChWinCloseClosed);
                    obj.Show();
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
            return result;
        }
        
        
        public String getName()
        {
            // Always returns an empty string.
            return string.Empty;
        }

        public void regionalizar()
        {
            // Before Loaded the content tree is not yet styled, so the call is skipped; the Loaded
            // handler calls this method again after setting the flag.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }
        #endregion

        #region CONSTRUCTORES
        public UcPartesDeTrabajador()
        {
            InitializeComponent();
            // The view model is the instance declared in the XAML resources under the key
            // "ViewModel", so XAML bindings and this code use the same object. A resource of
            // another type makes the cast throw here, outside any try block.
            vm = (PartesDeTrabajadorViewModel)Resources["ViewModel"];
            loaded = false;
        }

        private void UcPartesDeTrabajador_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the visual tree; without this
            // guard every event below would be subscribed a second time.
            if (loaded) return;
            try
            {
                // Set before regionalizar, which checks this flag and would do nothing otherwise.
                loaded = true;
                regionalizar();
                //Function Links
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    // The tutorial is offered only when the user's video map is present, ScreenId
                    // is set and the map has an entry for it; buttonAyuda_Click uses the same
                    // test.
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The grid manager is created and its events attached before vm.init and
                // initGridPartesDeTrabajador run, so vm.GrdMgr is already set when those calls
                // come.
                vm.GrdMgr = new GridManager(xamWebGridPartesTrabajador);

                vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Every page change calls loadPartesDeTrabajador; the page index passed to the
                // handler is not forwarded.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_OnPagination);
                vm.GrdMgr.EndCreateContextMenu += new EventHandler(GridMgr_EndCreateContextMenu);
                vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);
                vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);

                vm.init(Dispatcher, ScreenId);
                vm.initGridPartesDeTrabajador();
                objDatePickerFechaDesde.Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion
        
        #region EVENTOS

        private void button_cargar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Failures from the view model are not shown here but stored in InformException,
                // the same pattern used by most handlers in this control.
                vm.loadPartesDeTrabajador();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void button_nuevo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                vm.nuevaFilaEnGrid();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void objComboCCostos_DropDownClosed(object sender, System.EventArgs e)
        {
            // Chosen by the view model's current cost-center code once the combo closes. "OB" and
            // "GP" open a selection dialog whose result arrives later through Aceptar; "TT" needs
            // no dialog and builds a result right away with 0, an empty string and CentroCosto
            // "TT". Any other code does nothing.
            switch (vm.CCosto)
            {
                case ("OB"):
                    UcImputacionObraCodeDes obrasObra = new UcImputacionObraCodeDes();
                    obrasObra.Aceptar += new EventHandler(UcImputacion_Aceptar);
                    ChildWindow obraw = new ChildWindow { Title = Translator.Translate("Asignación de proyecto"), Content = obrasObra };
                    obraw.Show();
                    break;

                case ("GP"):
                    UcImputacionGastoPersonal trabajadoresObra = new UcImputacionGastoPersonal();
                    trabajadoresObra.Aceptar += new EventHandler(parteTrabajador_Aceptar);
                    ChildWindow hw = new ChildWindow { Content = trabajadoresObra, Title = Translator.Translate("Asignación de Personal") };
                    hw.Show();
                    break;

                case ("TT"):
                    ResultadoImputacion ri = new ResultadoImputacion(0, string.Empty);
                    ri.CentroCosto = "TT";
                    vm.loadImputacion(ri);
                    break;
                default:
                    break;
            }
        }

        private void UcImputacion_Aceptar(object sender, EventArgs e)
        {
            // The dialog passes its result as the sender; a sender of another type makes this cast
            // throw, and a null sender reaches loadImputacion as null.
            ResultadoImputacion ri = (ResultadoImputacion)sender;
            vm.loadImputacion(ri);
        }

        private void parteTrabajador_Aceptar(object sender, System.EventArgs e)
        {
            // Unlike UcImputacion_Aceptar, a null sender is ignored here and the view model is not
            // called.
            if (sender != null)
            {
                ResultadoImputacion ri = (ResultadoImputacion)sender;
                vm.loadImputacion(ri);
            }
        }

        private void UcBusquedaTrabajadoresGrilla_Aceptar(object sender, System.EventArgs e)
        {
            ResultadoImputacion ri = (ResultadoImputacion)sender;
            // The grid dialogs call addImputacionPersonal and addImputacionObra, not
            // loadImputacion as the combo dialogs do.
            vm.addImputacionPersonal(ri);
        }

        private void UcImputacionGrilla_Aceptar(object sender, System.EventArgs e)
        {
            ResultadoImputacion ri = (ResultadoImputacion)sender;
            vm.addImputacionObra(ri);
        }

        private void GrdMgr_CellComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // A dialog opens only when an item was selected and the active row is still New;
                // changing the cost center on a row that is already stored opens nothing.
                if (e.AddedItems.Count > 0 && vm.NodoActivo.PersistenceState == Zalvovex.Renrerix.Core.PersistenceStateEnum.New)
                {
                    // Combo items are key/value pairs, and the key is upper-cased before matching,
                    // so "ob" also selects the project dialog.
                    KeyValuePair<object, object> item = (KeyValuePair<object, object>)e.AddedItems[0];

                    switch (item.Key.ToString().ToUpper())
                    {
                        case "OB": // Obra
                            UcImputacionObraCodeDes obrasObra = new UcImputacionObraCodeDes();
                            obrasObra.Aceptar += new EventHandler(UcImputacionGrilla_Aceptar);
                            ChildWindow obraw = new ChildWindow { Title = Translator.Translate("Asignación de proyecto"), Content = obrasObra };
                            obraw.Show();
                            break;
                        case "GP":
                            UcImputacionGastoPersonal trabajadoresObra = new UcImputacionGastoPersonal();
                            trabajadoresObra.Aceptar += new EventHandler(UcBusquedaTrabajadoresGrilla_Aceptar);
                            ChildWindow hw = new ChildWindow { Title = Translator.Translate("Asignación de Personal"), Content = trabajadoresObra };
                            hw.Show();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, System.EventArgs e)
        {
            // Runs after the grid has marked rows; the view model handles confirming the deletion.
            vm.confirmarEliminarParte();
        }

        private void GrdMgr_OnPagination(object sender, int PageIndex)
        {
            vm.loadPartesDeTrabajador();
        }

        private void OnChWinCloseClosed(object sender, System.EventArgs e)
        {
            // Only Yes closes the screen; any other answer leaves it open, as Dispose already
            // returned false.
            if (((ChWinZalvovexMessageBox)sender).Result == MessageBoxResult.Yes)
            {
                vm.Close();
            }
        }

        private void LayoutRoot_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case (Key.Insert):
                        // Insert adds a row exactly as the New button and the context menu item
                        // do.
                        vm.nuevaFilaEnGrid();
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }


        }

        private void GridMgr_EndCreateContextMenu(object sender, System.EventArgs e)
        {

            XamContextMenu xamWebContextMenu = sender as XamContextMenu;
            crearContextMenu(xamWebContextMenu);
        }

        public void crearContextMenu(XamContextMenu xamWebContextMenu)
        {
            // Each menu passed in gets its own Opening handler and one appended "addNewRowItem"
            // entry.
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);


            XamMenuItem xamWebMenuItemAdd = new XamMenuItem
            {
                Header = Translator.Translate("Insertar Linea (Insert)"),
                Name = "addNewRowItem",

            };
            xamWebMenuItemAdd.Click += new EventHandler(xamWebMenuItem_Click);
            xamWebContextMenu.Items.Add(xamWebMenuItemAdd);
        }

        void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            XamContextMenu xamWebContextMenu = (XamContextMenu)sender;
            // Takes the second item in the menu; with fewer than two items this indexer throws,
            // and Opening has no try block.
            XamMenuItem xamWebMenuItemDel = (XamMenuItem)xamWebContextMenu.Items[1];

            // The item is disabled while the grid manager reports a data error and enabled again
            // on the next opening once the error clears.
            xamWebMenuItemDel.IsEnabled = !vm.GrdMgr.HasDataError;
        }

        private void xamWebMenuItem_Click(object sender, System.EventArgs e)
        {
            if (sender != null)
            {
                vm.nuevaFilaEnGrid();
            }
        }


        
        private void buttonAyuda_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton hl = new ZalvovexHyperlinkButton();
                    // The Uri constructor throws on a string it cannot parse; the catch below
                    // shows that as an error box rather than storing it in the view model.
                    hl.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    // "_blank" opens the tutorial in a new browser window, leaving this screen in
                    // place.
                    hl.TargetName = "_blank";
                    hl.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok)).Show();
            }
        }

        #endregion

        #region Events from View to Model UccodeDescription

        /// <summary>
        /// Keeps track of the CellEditor.
        /// </summary>
        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // Only the worker-code column is handled; other columns enter edit mode with no
                // extra wiring.
                if (e.Cell.Column.Key == "CodTrabajador")
                {
                    // Se comprueba si es el codedescription el editor
                    UcCodeDescription uccd = e.Editor as UcCodeDescription;
                    // The editor may be some other control, in which case the as-cast gives null
                    // and no OnSelect handler is attached.
                    if (uccd != null)
                    {
                        uccd.OnSelect += new EventHandler(ucCodeDescriptionTrabajador_OnSelect);
                    }
                }

            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Warning, InformMessageButton.Ok,
                    ChWinZalvovexMessageBox.FocusButton.Ok, false)).Show();
            }
        }
        private void ucCodeDescriptionTrabajador_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a CodeDescription throws here, and the catch shows it as a
                // warning; a selection that is not a TrabajadorBCtl is ignored without a message.
                TrabajadorBCtl obj = (sender as CodeDescription).SelectedObject as TrabajadorBCtl;
                if (obj != null)
                {
                    // The view model receives the chosen worker to fill in the related fields of
                    // the row being edited.
                    vm.setDatosTrabajador(obj);
                }
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Warning,
                    InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.Ok, false)).Show();
            }
        }
        #endregion
    }
}
