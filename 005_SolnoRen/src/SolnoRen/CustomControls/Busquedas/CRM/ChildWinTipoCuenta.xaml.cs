using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Utility;
using System.Windows.Controls.Primitives;

namespace SolnoRen.CustomControls.Busquedas.CRM{
    public partial class ChildWinTipoCuenta : ChildWindow{

        #region Variables
            SearchTipoCuentaViewModel vm;
            public event EventHandler ConfirmDone;
            bool loaded;
        #endregion Variables

        #region Constructores
            public ChildWinTipoCuenta(){
                InitializeComponent();
                Title = Translator.Translate("Tipos de Cuenta");
                vm = (SearchTipoCuentaViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);
                // GrdMgr must be assigned before initGrid and the grid event subscriptions below,
                // which all use it.
                vm.GrdMgr = new GridManager(objXamWebGrid);
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.initGrid(this.PagerXamWebGrid);
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                vm.GrdMgr.Grid.RowAdding += Grid_RowAdding;
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                objZalvovexButtonBuscar.KeyUp += objZalvovexButtonBuscar_KeyUp;
                loaded = false;
            }
        #endregion Constructores

        #region Metodos

            /// <summary>
            /// Aplica la regionalizacion establecida a los controles del formulario
            /// </summary>
            public void regionalizar(){
                try{
                    if (loaded){
                        Estilizar.recorrerControles((UIElement)this.Content);
                    }
                }catch (Exception ex){
                    // Styling errors go to InformException, not MsgException.
                    vm.InformException = ex;
                }
            }

            /// <summary>
            /// Funcion para aplicar configuración inicial a las variables de control
            /// </summary>
            private void UserControl_Loaded(object sender, RoutedEventArgs e){
                try{
                    // Loaded can fire again when the window is re-shown; this guard keeps handlers
                    // from being attached twice and the grid from reloading twice.
                    if(loaded){
                        return;
                    }
                    // Must be set before regionalizar(), which does nothing while loaded is false.
                    loaded = true;
                    // Attached only here, after the first load, so a selection change before the
                    // window is shown never triggers a search.
                    cmbEstado.SelectionChanged += cmbEstado_SelectionChanged;
                    regionalizar();
                    if (UserData.AutoLoadGrid){
                        vm.loadDatosGrid();
                    }
                }catch (Exception){
                    vm.MsgException = Translator.Translate("Error al abrir formulario");
                }
            }

            /// <summary>
            /// Evento que se ejecuta cuando se le da doble click a la fila del grid
            /// </summary>
            private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e){
                // Setting DialogResult closes the ChildWindow; the view model then raises
                // ConfirmDone for the caller.
                this.DialogResult = true;
                vm.aceptar(ConfirmDone);
            }

            /// <summary>
            /// Evento que se ejecuta cuando el grid termina de confirmar
            /// </summary>
            private void GrdMgr_ConfirmDone(object sender, EventArgs e){
                vm.IsBusy = false;
            }

            /// <summary>
            /// Evento que se ejecuta cuando se agrega una fila en el grid
            /// </summary>
            private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e){
                try{
                    vm.initClases(e.Row.Data);
                }catch (Exception){
                    vm.MsgException = Translator.Translate("Error al insertar");
                }
            }

            /// <summary>
            /// Evento que se ejecuta al cambiar de pagina en el grid
            /// </summary>
            private void GrdMgr_PaginationGridManager(object sender, int PageIndex){
                try{
                    // The page is not reset here; the PageIndex argument is unused and the view
                    // model decides which page to load.
                    vm.loadDatosGrid();
                }catch (Exception ){
                    vm.MsgException = Translator.Translate("Error al buscar");
                }
            }
        #endregion Metodos

        #region Eventos

            /// <summary>
            /// Detecta si se ha presionado la tecla enter sobre el boton de Busqueda
            /// </summary>
            private void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e){
                if(e.Key == Key.Enter){
                    // Enter reuses the click handler, which ignores its sender and args, so null
                    // is passed for both.
                    button_search_Click(null, null);
                }
            }
    
            /// <summary>
            /// Realiza el proceso de busqueda
            /// </summary>
            private void button_search_Click(object sender, RoutedEventArgs e){
                try{
                    // A new search resets paging first, so results start again from the reset page
                    // rather than the current one.
                    vm.resetPagination();
                    vm.loadDatosGrid();
                }catch (Exception){
                    vm.MsgException = Translator.Translate("Error al buscar");
                }
            }
        
            /// <summary>
            /// Guarda los datos del grid en la base de datos
            /// </summary>
            private void button_save_Click(object sender, RoutedEventArgs e){
                try{
                    // Only saves when the grid has pending changes. IsBusy is cleared by
                    // GrdMgr_ConfirmDone, or by the catch below when confirmar throws.
                    if(vm.GrdMgr.HasDataChanged){
                        vm.IsBusy = true;
                        vm.confirmar();
                    }
                }catch (Exception){
                    // Without this, the window would stay busy after a failed confirm.
                    vm.IsBusy = false;
                    vm.MsgException = Translator.Translate("Error al confirmar");
                }
            }

            /// <summary>
            /// Evento que se ejecuta al seleccionar una opcion del combo de Estado
            /// </summary>
            private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e){
                vm.resetPagination();
                vm.loadDatosGrid();
            }

            /// <summary>
            /// Evento que se ejecuta cuando una fila entra en modo de edicion
            /// </summary>
            private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e){
                try{
                    // Only the add-new row sets the selected object; editing existing rows leaves
                    // it unchanged.
                    if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow){
                        vm.setSelectedObject(e.Row.Data);
                    }
                }catch (Exception){
                    vm.MsgException = Translator.Translate("Error interno");
                }
            }
        #endregion Eventos

    }
}
