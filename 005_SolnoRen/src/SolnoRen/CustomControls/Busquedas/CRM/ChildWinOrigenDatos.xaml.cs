using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;

namespace SolnoRen.CustomControls.Busquedas.CRM
{
    /// <summary>
    /// Document Child Window Busqueda Origen de Datos
    /// </summary>
    public partial class ChildWinOrigenDatos : ChildWindow
    {
        private bool loaded;
        private SearchOrigenDatosViewModel vm;

        /// <summary>
        /// Captura el evento de confirmar los datos seleccionados.
        /// </summary>
        public event EventHandler ConfirmDone;

        /// <summary>
        /// Inicializa los componentes graficos y los eventos.
        /// </summary>
        public ChildWinOrigenDatos()
        {
            this.InitializeComponent();
            vm = (SearchOrigenDatosViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

            vm.GrdMgr = new GridManager(objXamWebGrid);
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            vm.initGrid(PagerXamWebGrid);
            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);

            vm.GrdMgr.Grid.RowAdding += new EventHandler<Infragistics.Controls.Grids.CancellableRowAddingEventArgs>(Grid_RowAdding);
            vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
            objZalvovexButtonBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);
            this.Title = Utility.Translator.Translate("Origen de Datos");                        
            this.loaded = false;
        }

        /// <summary>
        /// Regionalizar los controles segun el idioma.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                {
                    Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Asocia los eventos de ComboBox y llama a la funcion de regionalizar controles.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                this.loaded = true;
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                this.regionalizar();
                if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                {
                    this.vm.loadDatosGrid();
                }
            }
            catch (Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al abrir formulario");
            }
        }

        /// <summary>
        /// Al dar doble click sobre la grilla ejecuta la funcion para confirmar y aceptar.
        /// </summary>
        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            this.DialogResult = true;
            vm.aceptar(ConfirmDone);
        }

        /// <summary>
        /// Inicializa el origen de datos al agregar una fila en la grilla.
        /// </summary>
        void Grid_RowAdding(object sender, Infragistics.Controls.Grids.CancellableRowAddingEventArgs e)
        {
            try
            {
                vm.initOrigenDatos(e.Row.Data as CrmOrigenDatos);
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error al insertar");
            }
        }

        /// <summary>
        /// Recarga el grid con los datos encontrados en la ViewModel.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadDatosGrid();
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        /// <summary>
        /// Ejecuta la busqueda cuando se presiona la tecla ENTER.
        /// </summary>
        void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                button_search_Click(null, null);
            }
        }

        /// <summary>
        /// Metodo para la busqueda de dayos segun los parametros ingresados.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.resetPagination();
                vm.loadDatosGrid();
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        /// <summary>
        /// Confirmar los datos en el Contexto.
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.GrdMgr.HasDataChanged)
                {
                    vm.IsBusy = true;
                    vm.confirmar();
                }
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        /// <summary>
        /// Ejecuta la busqueda de acuerdo al estado seleccionado.
        /// </summary>
        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.resetPagination();
            vm.loadDatosGrid();
        }

        /// <summary>
        /// Quita el indicador de ocupado al terminar la confirmación.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        private void objXamWebGrid_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setSelectedObject(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error interno");
            }
        }
    }
}
