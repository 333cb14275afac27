using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;
using SlBrickControl.Imagenes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    #region Clase UcFacturasCompraList

    /// <summary>
    /// Pantalla del listado de las facturas de compra.
    /// </summary>
    public partial class UcFacturasCompraList : UserControl, IUserControlManager
    {
        #region Atributos

        /// <summary>
        /// FacturasCompraListViewModel.
        /// </summary>
        private FacturasCompraListViewModel vm;

        private bool loaded;

        #endregion

        #region Eventos

        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        public event EventHandler<RoutedEventArgs> ButtonNuevaClickEvent;
        public event EventHandler<RoutedEventArgs> ButtonEditClickEvent;

        #endregion

        #region Constructora

        /// <summary>
        /// Constructora.
        /// </summary>
        public UcFacturasCompraList(string screenId)
        {
            this.InitializeComponent();
            this.ScreenId = screenId;
            this.vm = (FacturasCompraListViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher, this.ScreenId);
            loaded = false;
        }

        #endregion

        #region Inicializaciones

        /// <summary>
        /// Proceso que se realiza cuando se carga el UserControl.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;
                // Regionalizar
                this.regionalizar();
                // Video tutorial de la pantalla
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                // Creamos e inicializamos el GridManager.
                vm.GrdMgr = new GridManager(this.xamGridFacturas);
                vm.GrdMgr.PagerXamWebGrid = this.xamWebGridPager;
                this.vm.GrdMgr.Grid.KeyDown += Grid_KeyDown;
                this.vm.GrdMgr.Grid.InitializeRow += this.Grid_InitializeRow;
                this.vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
                this.vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
                this.vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                this.vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                this.vm.GrdMgr.AfterRowsMarkedForDeletion += GrdMgr_AfterRowsMarkedForDeletion;
                // Menú contextual del botón nueva factura
                crearMenuContextualNuevaFactura();
                //
                vm.initGrid();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Código para ejecutar las acciones cuando se pulsa una tecla.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2:
                    this.buttonEditar_Click(null, null);
                    break;
                case Key.F3:
                    this.buttonSearch_Click(null, null);
                    break;
                case Key.F4:
                    if (ButtonNuevaClickEvent != null) ButtonNuevaClickEvent("AO", null);
                    break;
                case Key.F7:
                    this.buttonEliminar_Click(null, null);
                    break;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Método que devuelve la Factura de compra seleccionada en el Grid.
        /// </summary>
        /// <returns></returns>
        public FacturaDeCompra getFacturaCompraSeleccionada()
        {
            return vm.getFacturaCompraSeleccionada();
        }

        /// <summary>
        /// Función que busca las facturas en función de los datos de la pantalla.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            vm.InformException = null;
            if (!isCompraTipoOk()) return;
            actualizarFiltroTipo();
            vm.reloadFacturasCompra();
        }

        /// <summary>
        /// Comprueba si se ha seleccionado un tipo correcto.
        /// </summary>
        /// <returns></returns>
        private bool isCompraTipoOk()
        {
            bool ok = true;

            if (ucCodeDescriptionTipo.vm.ErrorType != "Ok" && ucCodeDescriptionTipo.vm.ErrorType != string.Empty) ok = false;
            return ok;
        }

        /// <summary>
        /// Proceso que se realiza cuando se cambia de página
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="PageIndex"></param>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.loadFacturasCompra(false);
        }

        /// <summary>
        /// Espera a recibir los datos necesarios al cargar la pantalla
        /// </summary>
        public void esperarCargaDatosGlobales()
        {
            if (UserInfo.CurrentUser.CargarDatosGrid) vm.IsBusy = true;
        }

        /// <summary>
        /// Busca las facturas en función de los datos de la pantalla.
        /// Actualiza el listado.
        /// </summary>
        public void loadFacturasDeCompra()
        {
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.loadFacturasCompra(true);
            }
            else vm.IsBusy = false;
        }

        /// <summary>
        /// Proceso que se realiza al iniciar una fila, en este caso, modifica la imagen del tipo de factura.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Si no es la fila resumen.
                if (((RowEventArgs)e).Row.Data != null && !(((RowEventArgs)e).Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    FacturaDeCompra factura = ((RowEventArgs)e).Row.Data as FacturaDeCompra;
                    vm.setImgTipoFactura(factura);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Actualiza el listado de facturas de compra.
        /// </summary>
        /// <param name="facturaDeCompra"></param>
        public void actualizarListado(FacturaDeCompra facturaDeCompra)
        {
            vm.actualizarListado(facturaDeCompra);
        }

        /// <summary>
        /// Crea el menú contextual del botón nueva factura.
        /// </summary>
        private void crearMenuContextualNuevaFactura()
        {
            Infragistics.Controls.Menus.ContextMenuManager contextManager = new Infragistics.Controls.Menus.ContextMenuManager()
            {
                OpenMode = Infragistics.Controls.Menus.OpenMode.LeftClick,
                ModifierKeys = ModifierKeys.None
            };
            Infragistics.Controls.Menus.ContextMenuService.SetManager(this.buttonNueva, contextManager);

            Infragistics.Controls.Menus.XamContextMenu contextMenu = new Infragistics.Controls.Menus.XamContextMenu();
            contextManager.ContextMenu = contextMenu;

            // Factura sin artículos
            Infragistics.Controls.Menus.XamMenuItem itemFacturaSinArticulos = new Infragistics.Controls.Menus.XamMenuItem()
            {
                Name = "O",
                Header = Utility.Translator.Translate("Factura sin artículos"),
                Icon = ImageManager.Instance.crearImagen("Facturas/NoItems.png")
            };
            itemFacturaSinArticulos.Click += this.xamMenuItem_Click;
            contextMenu.Items.Add(itemFacturaSinArticulos);

            // Factura con artículos
            Infragistics.Controls.Menus.XamMenuItem itemFacturaConArticulos = new Infragistics.Controls.Menus.XamMenuItem()
            {
                Name = "AO",
                Header = Utility.Translator.Translate("Factura con artículos"),
                Icon = ImageManager.Instance.crearImagen("Facturas/WithItems.png")
            };
            itemFacturaConArticulos.Click += this.xamMenuItem_Click;
            contextMenu.Items.Add(itemFacturaConArticulos);

            // Factura de recepción de materiales
            Infragistics.Controls.Menus.XamMenuItem itemFacturaRecMaterial = new Infragistics.Controls.Menus.XamMenuItem()
            {
                Name = "R",
                Header = Utility.Translator.Translate("Factura de Recepción de Materiales"),
                Icon = ImageManager.Instance.crearImagen("Almacenes/Reception.png")
            };
            itemFacturaRecMaterial.Click += this.xamMenuItem_Click;
            contextMenu.Items.Add(itemFacturaRecMaterial);
        }

        /// <summary>
        /// Click en los items del menú contextual.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamMenuItem_Click(object sender, EventArgs e)
        {
            Infragistics.Controls.Menus.XamMenuItem xamMenuItem = sender as Infragistics.Controls.Menus.XamMenuItem;
            if (xamMenuItem != null)
            {
                if (this.ButtonNuevaClickEvent != null) this.ButtonNuevaClickEvent(xamMenuItem.Name, null);
            }
        }

        /// <summary>
        /// Funciones a ejecutar cuando se hace click en una celda del grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "NroFactura")
            {
                HyperlinkButton link = ((ContentControl)e.Cell.Control).Content as HyperlinkButton;
                if (link.IsMouseOver)
                {
                    if (ButtonEditClickEvent != null) ButtonEditClickEvent(this, null);
                }
            }
        }

        /// <summary>
        /// Modifica la factura seleccionada.
        /// </summary>
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonEditClickEvent != null) ButtonEditClickEvent(sender, e);
        }

        /// <summary>
        /// Proceso a ejecutar cuando se hace doble click en una celda del grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            if (this.CellDoubleClickEvent != null) this.CellDoubleClickEvent(sender, e);
        }

        /// <summary>
        /// Elimina las facturas de compra que estén seleccionadas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            vm.eliminarFacturasCompra();
        }

        /// <summary>
        /// Si se pulsa la tecla SUPR se borran las filas o celdas seleccionadas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                vm.eliminarFacturasCompra();
            }
        }

        /// <summary>
        /// Función llamada cuando se han marcado las filas para eliminar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            vm.confirmarEliminarFacturasCompra();
        }

        /// <summary>
        /// Función llamada cuando la confirmación ha sido procesada.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        /// <summary>
        /// Se elimina la Factura cuya fila se ha pasado por parámetro del listado de Facturas.
        /// </summary>
        public void eliminarDeListado(FacturaDeCompra facturaDeCompra)
        {
            vm.eliminarDeListado(facturaDeCompra);
        }

        /// <summary>
        /// Actualiza el filtro de tipo.
        /// </summary>
        public void actualizarFiltroTipo()
        {
            try
            {
                if (String.IsNullOrWhiteSpace(this.ucCodeDescriptionTipo.AutoCompleteBoxControl.Text))
                {
                    vm.setCompraTipoInfo(null);
                }
            }
            catch (Exception e)
            {
                vm.InformException = e;
            }
        }

        #endregion

        #region Ayuda

        /// <summary>
        /// Lanza el video tutorial.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton zalvovexHyperlinkButton = new ZalvovexHyperlinkButton();
                    zalvovexHyperlinkButton.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    zalvovexHyperlinkButton.TargetName = "_blank";
                    zalvovexHyperlinkButton.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox win = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                                            Constantes.InformMessageType.Error);
                win.Show();
            }
        }

        #endregion

        #region IUserControlManager Members

        /// <summary>
        /// Elimina este UserControl.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Método que devuelve el Nombre de este Formulario.
        /// </summary>
        /// <returns></returns>
        public string getName()
        {
            return this.Name;
        }
        /// <summary>
        /// Regionalización del formulario
        /// </summary>
        public void regionalizar()
        {
            if (loaded) Estilizar.recorrerControles(this.Content);
        }
        #endregion

        #region Propiedades

        /// <summary>
        /// Propiedad que guarda el ScreenId de la página actual
        /// </summary>
        public string ScreenId { get; set; }

        #endregion

    }
    #endregion

}
