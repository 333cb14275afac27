using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// Clase que controla la Vista de la pantalla de Busquedas (ChildWindow)
    /// </summary>
    public partial class ChildWinGenericSearch : ChildWindow
    {
        public delegate void OnSelectedHandler(CodeDescription selected); 
        public event OnSelectedHandler OnSelected;

        private GenericSearchViewModel vm;

        #region Constructores

        /// <summary>
        /// Constructor de la pantalla de Busquedas
        /// </summary>
        /// <param name="typeObject"> Tipo de Objeto</param>
        public ChildWinGenericSearch(String typeObject){
            // With no related table, relatedTo is an empty string and tag is null.
            createChildWinGenericSearch(typeObject, String.Empty, null);
        }

        /// <summary>
        /// Constructor de la pantalla de Busquedas
        /// </summary>
        /// <param name="typeObject">Type Object: Controller a utilizar para la búsqueda</param>
        /// <param name="relatedTo">Nombre tabla que provoca la búsqueda</param>
        public ChildWinGenericSearch(String typeObject, String relatedTo)
        {
            createChildWinGenericSearch(typeObject, relatedTo, null);
        }

        /// <summary>
        /// Constructor de la pantalla de Busquedas
        /// </summary>
        /// <param name="typeObject">Type Object: Controller a utilizar para la búsqueda</param>
        /// <param name="tag">Parámetros: Parámetros necesarios.</param>
        public ChildWinGenericSearch(String typeObject, Object tag)
        {
            // With a tag, relatedTo is still an empty string.
            createChildWinGenericSearch(typeObject, String.Empty, tag);
        }

        private void createChildWinGenericSearch(String typeObject, String relatedTo, Object tag)
        {
            try
            {
                this.InitializeComponent();

                // The view model is the "ViewModel" resource declared in XAML, so this read only
                // works after InitializeComponent has created the resources.
                vm = (GenericSearchViewModel)Resources["ViewModel"];
                // init receives the window's Dispatcher before any other view model property is
                // set.
                vm.init(Dispatcher);
                vm.TypeObject = typeObject;
                vm.RelatedTo = relatedTo;
                vm.Tag = tag;

                /// Gridmanager
                vm.GrdMgr = new GridManager(xamWebGrid);
                // Both handlers are attached before initGrdMgr, so pagination and row
                // initialization events raised from then on are received here.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);

                /// Incializamos el gridManager
                vm.initGrdMgr(PagerXamWebGrid);
            }
            catch (Exception e)
            {
                // Errors are reported rather than rethrown, so the constructor always returns a
                // window, even if vm or the grid manager were not set up.
                NotifyErrorsHelper.NotifyException(e, false);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Evento cuando se termina de inicializar la pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                aplicarTitulo();
                regionalizar();
                // Loaded runs after construction, so TypeObject is already set for the title.
                // Pagination is reset before any load, so the first load starts from a fresh page
                // state.
                vm.resetPagination();
                
                // When AutoLoadGrid is off, the grid stays empty until the user presses Enter or
                // Buscar.
                if (UserData.AutoLoadGrid)
                {
                    vm.load();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        /// <summary>
        /// Aplica el título en función del tipo de objeto a seleccionar
        /// </summary>
        private void aplicarTitulo()
        {
            // TypeObject is matched by exact, case-sensitive string. Several type objects share
            // one title, and any unlisted value gets the generic "Búsqueda" title. The Spanish
            // text is the key passed to Translator.
            switch (vm.TypeObject)
            {
                case "Moneda": Title = Translator.Translate("Búsqueda de Monedas"); break;
                case "Empresa": 
                case "EmpresaBCtlAll": Title = Translator.Translate("Búsqueda de Empresas"); break;
                case "EmpDelegacion": Title = Translator.Translate("Búsqueda de Delegaciones"); break;
                case "Trabajador":
                case "TrabajadorNormal": Title = Translator.Translate("Búsqueda de Trabajadores"); break;
                case "Proveedor": Title = Translator.Translate("Búsqueda de Proveedores"); break;
                case "Cliente": Title = Translator.Translate("Búsqueda de Clientes"); break;
                case "Forma de Pago": Title = Translator.Translate("Búsqueda de Formas de Pago"); break;
                case "TipoIva": Title = Translator.Translate("Búsqueda de Tipos de IVA"); break;
                case "UnidadDeMedida": Title = Translator.Translate("Búsqueda de Unidad de Medida"); break;
                case "TipoPresupuesto": Title = Translator.Translate("Búsqueda de Presupuestos"); break;
                case "MaestroPrecios": Title = Translator.Translate("Búsqueda de Base de Datos de Precios"); break;
                case "RolBCtl": Title = Translator.Translate("Búsqueda de Roles"); break;
                case "CategoriaTrabajador": Title = Translator.Translate("Búsqueda de Categoría de Trabajadores"); break;
                case "Curso": Title = Translator.Translate("Búsqueda de Cursos"); break;
                case "ObraBCtl":
                case "ObraBCtlAll": Title = Translator.Translate("Búsqueda de Proyectos"); break;
                case "Capitulo": Title = Translator.Translate("Búsqueda de Capitulos"); break;
                case "TiposDocumentosCartera": Title = Translator.Translate("Búsqueda de Documento de Cartera"); break;
                case "Pais": Title = Translator.Translate("Búsqueda de Países"); break;
                case "CrmActividades": Title = Translator.Translate("Búsqueda de Actividades"); break;
                case "CrmContacto": Title = Translator.Translate("Búsqueda de Contactos"); break;
                case "CrmCuentas": Title = Translator.Translate("Búsqueda de Cuentas"); break;
                case "CrmTipoCuenta": Title = Translator.Translate("Búsqueda de Tipos de Cuenta"); break;
                case "CrmOrigenDato": Title = Translator.Translate("Búsqueda de Origen de Datos"); break;
                case "CrmContactoClase":
                case "CrmCuentaClase1":
                case "CrmCuentaClase2":
                    Title = Translator.Translate("Búsqueda de Clase");
                    break;
                case "CrmContactoSubClase":
                case "CrmCuentaSubClase1":
                case "CrmCuentaSubClase2":
                    Title = Translator.Translate("Búsqueda de SubClase"); break;
                case "Usuario": Title = Translator.Translate("Búsqueda de Usuarios"); break;
                case "CrmOportunidades": Title = Translator.Translate("Búsqueda de Oportunidades"); break;
                case "AlmArticuloFamilia": Title = Translator.Translate("Búsqueda de Familia"); break;
                case "AlmArticuloFamiliaSub": Title = Translator.Translate("Búsqueda de SubFamilia"); break;
                case "AlmArticuloClase1": Title = Translator.Translate("Búsqueda de Clasificación 1"); break;
                case "AlmArticuloClase1Sub": Title = Translator.Translate("Búsqueda de Clasificación 1.1"); break;
                case "AlmClaseGeneral": Title = Translator.Translate("Búsqueda de Clase General"); break;
                case "AlmClaseGeneralSub": Title = Translator.Translate("Búsqueda de SubClase General"); break;
                case "AlmArticulo": 
                case "AlmArticulo_Stockeable":
                case "AlmArticulo_ConStockEnOrigen":
                    Title = Translator.Translate("Búsqueda de Artículos"); break;
                case "PedidoDeCompraTipo": Title = Translator.Translate("Búsqueda de Pedidos de Compra Tipos"); break;
                case "CompraTipo": Title = Translator.Translate("Búsqueda de Compra Tipos"); break;
                default: Title = Translator.Translate("Búsqueda"); break;
            }
        }

        /// <summary>
        /// Evento cuando pulsan una tecla y en pariticular la tecla enter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Enter)
                {
                    // The filter text is copied to the view model here, on Enter, before paging is
                    // restarted and the load runs.
                    vm.Filtro = textBoxFiltro.Text;
                    vm.GrdMgr.BeginPagination();
                    vm.load();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        /// <summary>
        /// Evento cuando se pulsa al botón Buscar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same order as the Enter key: restart pagination, then load.
                vm.GrdMgr.BeginPagination();
                vm.load();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        /// <summary>
        /// Evento cuando se selecciona la fila dentro del grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        /// <summary>
        /// Evento que se dispara cuando se inicializa una fila del grid permitiendo modificar dicha fila
        /// para añadirle por ejemplo una imagen en función del estado
        /// </summary>
        /// <param name="sender">Objecto que ha provocado el evento</param>
        /// <param name="e">Evento que es disparado una vez autogenerado el DataBinding</param>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Rows without data and summary rows are skipped, so getImageSource only receives
                // real data rows.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                    vm.getImageSource(e.Row.Data);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        /// <summary>
        /// Función que se encarga de notificar que se ha seleccionado un item dentro de la tabla de búsqueda
        /// </summary>
        private void notifySelected()
        {
            try
            {
                // Setting DialogResult closes the window, so a double click or Accept always
                // closes it, even when getSelected returns null and OnSelected is never raised.
                DialogResult = true;

                CodeDescription codDes = vm.getSelected();
                // OnSelected is null when no one has subscribed. Subscribers are only called with
                // a non-null CodeDescription.
                if (codDes != null && OnSelected != null)
                    OnSelected(codDes);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        /// <summary>
        /// Evento que se lanza cuando el gridManager quiere paginar
        /// </summary>
        /// <param name="sender">Objeto que lanza el evento</param>
        /// <param name="PageIndex">Numero de página</param>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // Every page change reloads the grid through the view model.
                vm.load();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }


        #endregion

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike a double click, Accept does nothing and leaves the window open when no
                // row is selected.
                if (xamWebGrid.SelectionSettings.SelectedRows.Count > 0)
                {
                    notifySelected();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the window without raising OnSelected.
            DialogResult = false;
        }

        /// <summary>
        /// Metodo que traduce toda la ventana en función del idioma del usuario
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // The cast requires Content to be a UIElement. Failures are shown in a message box
                // instead of going through NotifyErrorsHelper.
                Estilizar.recorrerControles((UIElement)Content);
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }
    }
}
