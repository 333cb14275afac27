/*
 * Shows a warehouse's inventories in a paged grid and passes the user's choice of inventory to the
 * host, using a view model taken from the XAML resources. The constructor connects the view model,
 * grid manager, pager and events. The first Loaded styles the controls and loads the first page,
 * and each page change reloads the list. Creating an inventory in the dialog, or clicking the date
 * link in a row, raises NavegarNivel4_2. The host then calls getInventarioSeleccionado to learn
 * which inventory to open. Most handlers catch exceptions and hand them to vm.InformException
 * instead of letting them propagate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public partial class UcAlmacenInventarios : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model declared in the XAML resources under the key "ViewModel"; every handler below
        /// works through this one instance.
        /// </summary>
        private AlmacenInventariosViewModel vm;
        /// <summary>
        /// Stays false until the first Loaded; it makes the initial load run once and keeps
        /// regionalizar from doing anything before then.
        /// </summary>
        private Boolean loaded;
        /// <summary>
        /// Holds the dialog opened by nuevoInventario so that
        /// ucAlmacenInventarioNuevo_InventarioGenerado can close it.
        /// </summary>
        private ZalvovexChildWindow childWin;
        /// <summary>
        /// Raised with a null sender and null args, so it carries no inventory; the host has to
        /// call getInventarioSeleccionado to find out which one to show.
        /// </summary>
        public event EventHandler<EventArgs> NavegarNivel4_2;

        public UcAlmacenInventarios(String filtro, AlmacenInfo almacenInfo)
        {
            InitializeComponent();

            //Enlazar ViewModel
            this.vm = (AlmacenInventariosViewModel)Resources["ViewModel"];
            // The view model receives this control's Dispatcher before the filter, warehouse and
            // grid manager are assigned to it.
            this.vm.init(this.Dispatcher);

            vm.Filtro = filtro; //Filtro para Autonavegación desde árbol
            vm.AlmacenSeleccionado = almacenInfo;
            
            //Enlazar Grids y Pagers con GridManager
            vm.GrdMgr = new GridManager(xamGridInventarios);
            vm.GrdMgr.PagerXamWebGrid = xamGridPagerInventarios;
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
            // Page changes come back through GrdMgr_PaginationGridManager, which reloads with
            // false instead of true.
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

            // Delete failures arrive as this event, with a FieldErrorPair as the sender.
            vm.ErrorAlBorrar += new EventHandler<EventArgs>(ViewModel_ErrorAlBorrar);
            //

            loaded = false;
        }

        private void UserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                // The flag is set before the work, so a later Loaded returns early even if the
                // load below throws.
                loaded = true;
            
                // regionalizar only styles when loaded is true, so this call has to come after the
                // flag is set.
                this.regionalizar();

                vm.initGridInventarios();
                // Fresh loads pass true (first load, new filter, after the dialog), while the
                // pager handler passes false.
                vm.loadInventarios(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region Paginable Xam Grid Events
        /// <summary>
        /// PageIndex is not read here; the reload relies on state the view model already holds.
        /// </summary>
        private void GrdMgr_PaginationGridManager(Object sender, int PageIndex)
        {
            try
            {
                vm.loadInventarios(false);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        /// <summary>
        /// Realizar llamadas a procedimientos de carga de ucs controlados por el usercontrol
        /// </summary>
        /// <param name="filtro"></param>
        public void loadInventarios(String filtro) 
        {
            try
            {
                // The filter is set before the reload so that the query uses it.
                vm.Filtro = filtro;
                vm.loadInventarios(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Generar Nuevo Inventario
        /// </summary>
        /// <param name="almacenInfo"></param>
        public void nuevoInventario(AlmacenInfo almacenInfo)
        {
            try
            {
                UcInventarioNuevo ucAlmacenInventarioNuevo = new UcInventarioNuevo(almacenInfo);
                // The handler is attached before Show, so the dialog's result always reaches this
                // control.
                ucAlmacenInventarioNuevo.InventarioGenerado += ucAlmacenInventarioNuevo_InventarioGenerado;

                childWin = new ZalvovexChildWindow(Translator.Translate("Nuevo Inventario"), ucAlmacenInventarioNuevo);
                childWin.Show(); 
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucAlmacenInventarioNuevo_InventarioGenerado(Object result, EventArgs e)
        {
            try
            {
                if (childWin != null)
                {
                    childWin.Close();
                }

                // The event's sender is the result; anything that is not an Inventario becomes
                // null and leads to a reload instead of navigation. A non-null value is kept so
                // getInventarioSeleccionado returns it ahead of the grid selection.
                vm.InventarioNuevo = result as Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario;
                if (vm.InventarioNuevo != null)
                {
                    //Navegar a Nivel 4_2 "Detalle Inventario"
                    if (NavegarNivel4_2 != null)
                    {
                        NavegarNivel4_2(null, null);
                    }
                }
                else
                {
                    vm.loadInventarios(true); //Recargar Listado de Inventarios
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void Grid_CellClicked(Object sender, CellClickedEventArgs e)
        {
            try
            {
                // Only the FechaToStr column counts, and only while the pointer is over the
                // HyperlinkButton in the cell; other clicks in the cell do nothing.
                if (e.Cell.Column.Key == "FechaToStr" &&
                    ((e.Cell.Control.Content as HyperlinkButton).IsMouseOver))
                {
                    //Cargar detalle Inventario
                    if (NavegarNivel4_2 != null)
                    {
                        NavegarNivel4_2(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Obtener Inventario seleccionado
        /// </summary>
        /// <returns style="Inventario"></returns>
        public Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario getInventarioSeleccionado()
        {
            // A newly generated inventory takes priority over the grid selection, and nothing here
            // clears it afterwards.
            if (vm.InventarioNuevo != null)
            {
                return vm.InventarioNuevo;
            }
            if (vm.GrdMgr != null)
            {
                return vm.GrdMgr.GetSelectedObject() as Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario;
            }
            return null;
        }

        /// <summary>
        /// Obtener inventario para borrar
        /// </summary>
        /// <returns style="Inventario"></returns>
        public Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario getInventarioABorrar()
        {
            // Unlike getInventarioSeleccionado, this ignores InventarioNuevo and uses only the
            // grid selection.
            if (vm.GrdMgr != null)
            {
                return vm.GrdMgr.GetSelectedObject() as Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario;
            }
            return null;
        }
        public void borrarInventario(Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario inventario)
        {
            // This has no try/catch, so exceptions reach the caller; failures the view model
            // reports come through ViewModel_ErrorAlBorrar.
            vm.borrarInventario(inventario);
        }
        #region ViewModel Events
        private void ViewModel_ErrorAlBorrar(Object sender, EventArgs e)
        {
            try
            {
                FieldErrorPair fieldError = sender as FieldErrorPair;
                if (fieldError != null)
                {
                    InformMessageType tipoMsg = InformMessageType.Error;
                    String title = Translator.Translate("Error");
                    // "ExistLater" is shown as information rather than as an error.
                    if (fieldError.Name == "ExistLater") //Existe un inventario posterior
                    {
                        tipoMsg = InformMessageType.Info;
                        title = Translator.Translate("Información");
                    }
                    new ChWinZalvovexMessageBox(title, fieldError.Error, tipoMsg,
                                           InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.Ok, false).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion
        #region IUserControlManager
        /// <summary>
        /// IUserControlManagerl.ScreenId
        /// </summary>
        public String ScreenId { get; set; }

        /// <summary>
        /// IUserControlManager.getName
        /// </summary>
        /// <returns></returns>
        public String getName() 
        {
            return string.Empty;
        }

        /// <summary>
        /// IUserControlManagerl.regionalizar
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                {
                    // Styling runs only after the first Loaded; before that the call does nothing
                    // and any exception is swallowed.
                    Estilizar.recorrerControles(Content);
                }
            }
            catch
            {
                //Evitar errores
            }
        }

        /// <summary>
        /// IUserControlManagerl.Dispose
        /// </summary>
        /// <returns></returns>
        public Boolean Dispose()
        {
            // Always reports success; this control releases nothing here.
            return true;
        }
        #endregion
    }

}
