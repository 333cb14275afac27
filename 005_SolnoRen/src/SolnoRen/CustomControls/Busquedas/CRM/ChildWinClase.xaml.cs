using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;

namespace SolnoRen.CustomControls.Busquedas.CRM
{
    /// <summary>
    /// Child Window Busqueda de Clasificación
    /// </summary>
    public partial class ChildWinClase : ChildWindow
    {
        private SearchClaseViewModel vm;
        private bool loaded;
        
        public event EventHandler ConfirmDone;

        public ChildWinClase(string entidad)
        {
            try
            {
                switch (entidad)
                {
                    case "CRMCUENTA1":
                    case "CRMCONTACTO":
                        this.Title = Utility.Translator.Translate("Clasificación 1");
                        break;
                    case "CRMCUENTA2":
                        this.Title = Utility.Translator.Translate("Clasificación 2");
                        break;
                    case "CRMOPORTUNIDADCLASE1":
                        this.Title = Utility.Translator.Translate("Clasificación 1");
                        break;
                    case "CRMOPORTUNIDADCLASE2":
                        this.Title = Utility.Translator.Translate("Clasificación 2");
                        break;
                    case "CRMOPORTUNIDADCLASE3":
                        this.Title = Utility.Translator.Translate("Clasificación 3");
                        break;
                    case "CRMOPORTUNIDADCLASE4":
                        this.Title = Utility.Translator.Translate("Clasificación 4");
                        break;
                    case "CRMOPORTUNIDADCLASE5":
                        this.Title = Utility.Translator.Translate("Clasificación 5");
                        break;
                }
                
                this.InitializeComponent();
                vm = (SearchClaseViewModel)this.Resources["ViewModel"];
                vm.init(this.Dispatcher);
                vm.Entidad = entidad;
                vm.GrdMgr = new GridManager(objXamWebGrid);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.initGrid(PagerXamWebGrid);

                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.Grid.RowAdding += new EventHandler<Infragistics.Controls.Grids.CancellableRowAddingEventArgs>(Grid_RowAdding);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);

                loaded = false;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                ms.Show();
            }
        }        

        /// <summary>
        /// añade clases al agregar una fila en la grilla.
        /// </summary>
        void Grid_RowAdding(object sender, Infragistics.Controls.Grids.CancellableRowAddingEventArgs e)
        {
            try
            {
                vm.initClases(e.Row.Data);
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error al insertar");
            }
        }

        /// <summary>
        /// Función para aceptar el cambio cuando se da un doble click en la grilla.
        /// </summary>
        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            this.DialogResult = true;
            vm.aceptar(ConfirmDone);
        }

        /// <summary>
        /// Refresca y recarga los datos de la grilla.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            this.button_search_Click(null, null);
        }

        /// <summary>
        /// Ejecuta la busqueda cuando se presiona la tecla enter.
        /// </summary>
        void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.button_search_Click(null, null);
            }
        }

        /// <summary>
        /// Función para regionalizar los textos de acuerdo al Idioma.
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
        /// Función que aplica la agregación de eventos, el inicio de carga de la grilla y la regionalización de los textos.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!loaded)
                {
                    loaded = true;
                    this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                    this.regionalizar();

                    if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                    {
                        this.vm.loadDatosGrid();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al abrir formulario");
            }
        }

        /// <summary>
        /// Recarga y refresca la grilla de acuerdo a la pagina seleccionada.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadDatosGrid();
            }
            catch (Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        /// <summary>
        /// Ejecuta la busqueda y recarga la grilla para mostrar los datos encontrados.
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
                this.vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        /// <summary>
        /// Confirma los cambios que se han realizado en la grilla.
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
        /// Ejecuta la busqueda de datos de acuerdo al estado seleccionado.
        /// </summary>
        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.resetPagination();
            vm.loadDatosGrid();
        }

        /// <summary>
        /// Asocia los datos seleccionados de un campo de la grilla al vinculo del elemento correspondiente de la grilla.
        /// </summary>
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
