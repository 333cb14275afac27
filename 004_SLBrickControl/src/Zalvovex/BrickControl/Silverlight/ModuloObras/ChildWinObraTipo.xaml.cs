/*
 * Hosts a paged, editable grid of ObraTipo records in a child window and routes user actions to
 * ObraTipoViewModel. The constructor takes the view model from the window resources and gives it a
 * GridManager over objXamWebGrid. It subscribes so that both a page change and a finished confirm
 * reload rows through vm.load. Data loading and the search-box key handler wait for the first
 * Loaded event. On closing, the loaded rows are passed out through CerrarVentana.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;

using Infragistics.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras
{
    public partial class ChildWinObraTipo : ChildWindow
    {
      /// <summary>
      /// Read from the XAML resource named ViewModel, so this is the same instance the markup binds
      /// to.
      /// </summary>
      private ObraTipoViewModel vm;
      /// <summary>
      /// Set by the first Loaded event. It stops later Loaded events from reloading and from adding
      /// the key handler again, and regionalizar does nothing until it is true.
      /// </summary>
      private bool loaded;

      /// <summary>
      /// Raised while closing, with the view model's container as sender and the closing
      /// CancelEventArgs as the event args.
      /// </summary>
      public event EventHandler CerrarVentana;

      public ChildWinObraTipo()
        {
            this.InitializeComponent();
            this.vm = (ObraTipoViewModel)base.Resources["ViewModel"];
            this.Title = Utility.Translator.Translate("Tipo");

            // Order matters: GrdMgr must be assigned before initGrid, which configures it, sets
            // the pager and binds it to the container.
            this.vm.init(this.Dispatcher);
            this.vm.GrdMgr = new GridManager(this.objXamWebGrid);
            this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            this.vm.initGrid(this.xamWebGridPager);

            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(ChildWinObraTipo_Closing);
            this.loaded = false;
        }

        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.load();
        }

        void ChildWinObraTipo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Rows are handed out only when no grid edits are unconfirmed and at least one row is
            // loaded. Closing with pending edits, or with an empty grid, raises nothing.
            if (!vm.GrdMgr.HasDataChanged && vm._container.Count > 0)
            {
               CerrarVentana(vm._container, e);
            }
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }

                loaded = true;

                this.regionalizar();
                this.vm.resetPagination();
                // The first fetch depends on the current user's CargarDatosGrid setting. Otherwise
                // the grid stays empty until a search.
                if (BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid)
                    this.vm.load();

                this.objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexTextBoxBuscar_KeyUp);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void objZalvovexTextBoxBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter copies the box text into the filter and restarts at the first page, because
            // the filter changes the total count and the page bounds.
            if (e.Key == Key.Enter)
            {
                vm.TextBoxSearchText = this.objZalvovexTextBoxBuscar.Text;
                vm.resetPagination();
                vm.load();
            }
        }

        /// <summary>
        /// Searches with the text already stored in TextBoxSearchText. It does not read the text
        /// box, so text typed without pressing Enter is not used.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            this.vm.resetPagination();
            this.vm.load();
        }


        /// <summary>
        /// A successful confirm reloads the grid through the GrdMgr_ConfirmDone handler, not here.
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.vm.confirmar();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        public void regionalizar()
        {
            try
            {
                // Styles are applied only after the first Loaded event, when the visual tree under
                // Content exists.
                if (this.loaded == true)
                {
                    Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void objXamWebGrid_RowEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets defaults, when editing starts on it. Editing existing
                // rows leaves their data as it is.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK).Show();
            }
        }
    }
}
