/*
 * Code-behind of a child window that lists, searches and edits the values of one tag type in a
 * paged grid. The constructor takes the view model from the XAML resources and gives it the tag
 * type, the dispatcher and a GridManager over the grid. Paging events and confirm-complete events
 * are sent back to vm.load, so the grid reloads after either. The first Loaded event translates
 * the controls, resets paging and loads data when the user's setting allows. Search resets paging
 * and loads, and save calls vm.confirmar. On closing with no unsaved grid changes and at least one
 * value present, the window raises CerrarVentana with the value container as sender.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Exceptions;

using Zalvovex.BrickControl.Silverlight.Globales.Tags;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.Globales.Tags
{
    public partial class ChildWinTagTipoValores
    {
     
        /// <summary>
        /// The sender passed to subscribers is the view model's value container, not the window.
        /// </summary>
        public event EventHandler CerrarVentana;
     
        private TagTipoValoresViewModel vm;
        /// <summary>
        /// Guards the Loaded handler against running twice; regionalizar also does nothing until it
        /// is true.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Constructor
        /// </summary>
       
        public ChildWinTagTipoValores(TagTipo tagTipo)
        {
            InitializeComponent();
            // Requires a resource keyed ViewModel of this type in the window's XAML.
            vm = (TagTipoValoresViewModel) Resources["ViewModel"];
       
            // Must come before tituloFormulario, which reads the tag type's Entidad and Nombre.
            vm.tagTipo = tagTipo;
            tituloFormulario();
            vm.init(Dispatcher);
            // GrdMgr has to be assigned before initGrid, which configures it and binds it to the
            // container.
            vm.GrdMgr = new GridManager(objXamWebGrid);
            vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            vm.initGrid(xamWebGridPager);
      
            this.Closing += ChildWinSTagTipoValores_Closing;

            //loading
            loaded = false;
        }

        /// <summary>
        /// Raised once the grid finishes saving; the reload also clears the busy flag that
        /// confirmar raised.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.load();
        }

        /// <summary>
        /// Closing is never cancelled here; with unsaved grid changes the window simply closes
        /// without raising CerrarVentana.
        /// </summary>
        void ChildWinSTagTipoValores_Closing(object sender, CancelEventArgs e)
        {
            if (!vm.GrdMgr.HasDataChanged )
            {
                if (vm._container.Count > 0) //no crear tags nuevos si no hay valor por defecto
                {
                    CerrarVentana(vm._container, e);
                }
            }
          
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        /// <summary>
        /// Evento de carga inicial del User Control
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the window is shown again, and this keeps the setup
                // from repeating.
                if (loaded)
                {
                    return;
                }

                //loaded
                loaded = true;

                // Internacionalización
                regionalizar();

                // Starts from the first page before the initial load.
                vm.resetPagination();

                // With this user setting off, the grid stays empty until the user searches.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.load();
                }

                // Hooked here rather than in the constructor, and only once thanks to the loaded
                // guard.
                objZalvovexTextBoxBuscar.KeyUp += objZalvovexTextBoxBuscar_KeyUp;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Mientras se escribe en textbox de búsqueda
        /// </summary>
        private void objZalvovexTextBoxBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // Ha presionado enter
            if (e.Key == Key.Enter)
            {
                // The search text reaches the view model only on Enter; button_search_Click
                // reloads with whatever TextBoxSearchText already holds.
                vm.TextBoxSearchText = objZalvovexTextBoxBuscar.Text;
                vm.resetPagination();
                vm.load();
            }
        }

        /// <summary>
        /// Evento Click botón búsqueda
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            vm.resetPagination();
            vm.load();
        }

        /// <summary>
        /// Evento Click botón salvar
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.confirmar();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Internacionaliza visualmente los controles children según el recurso
        /// Currente usada por en idioma actual
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Before the first Loaded event this does nothing, because the controls are not
                // yet walked.
                if (loaded)
                {
                    Estilizar.recorrerControles((UIElement)Content);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Cuando las filas entran en modo de edición
        /// </summary>
        private void objXamWebGrid_RowEnteredEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                // Obtenemos la fila donde se ha producido el evento
                RowEventArgs rowEventArgs = (RowEventArgs)e;

                // Only the grid's add-new row gets default keys; editing an existing row leaves
                // its data untouched.
                if (rowEventArgs.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.SetValoresPorDefecto(((RowBase)rowEventArgs.Row).Data);
                }
            }
            catch (Exception exc)
            {
                var msgBox = new ChWinZalvovexMessageBox("Error".Translate(), 
                                                     exc.Message, 
                                                     InformMessageType.Error, 
                                                     InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        private void tituloFormulario()
        {
            // Example: a tag type with Nombre Color gives Etiquetas > entity > Color, with each
            // part translated.
            string titulo = "Etiquetas".Translate() + " > "
                          + vm.tagTipo.Entidad.ToString().Translate() + " > "
                          + vm.tagTipo.Nombre.ToString().Translate();
          
            Title = titulo;
        }
    }
}
