/*
 * A dialog window that hosts the TipoArchivo grid and its view model. The constructor takes the
 * view model from the XAML resources, gives it a GridManager over xamWebGridTiposArchivo, and
 * wires the paging, confirm and closing events. Page changes, the search button and the first
 * Loaded event all call vm.load; Loaded does so only when the user's CargarDatosGrid setting is
 * on. On closing, the window raises its own ConfirmDone to the caller when nothing is pending and
 * rows are loaded.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.UserControls.Busquedas.TiposArchivo
{
    public partial class UcTipoArchivo : ChildWindow
    {
        TipoArchivoViewModel vm;
        private bool loaded;
        /// <summary>
        /// The caller must assign this before the window can close with rows loaded and no pending
        /// changes, because the Closing handler invokes it without a null check.
        /// </summary>
        public EventHandler ConfirmDone;

        #region Constructor
        public UcTipoArchivo()
        {
            try
            {
                InitializeComponent();
                vm = (TipoArchivoViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);
                // GrdMgr has to be set before initGrid, because initGrid configures it directly.
                vm.GrdMgr = new GridManager(xamWebGridTiposArchivo);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.initGrid(xamWebGridPager);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(UcTipoArchivo_Closing);
                this.Title = Utility.Translator.Translate("Tipos de Archivo");
                this.loaded = false;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                msgbox.Show();
            }
        }
        #endregion

        #region Controladores de eventos
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy flag that vm.Save set before calling Confirm.
            vm.IsBusy = false;
        }

        void UcTipoArchivo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // ConfirmDone is raised only when there are no unsaved grid changes and the container
            // holds at least one record; closing an empty grid, or one with pending edits, does
            // not notify the caller.
            if (!vm.GrdMgr.HasDataChanged && vm._container.Count > 0)
            {
                ConfirmDone(sender, e);
            }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // The page index is not used. load reads the range from GrdMgr.BeginCount and
            // EndCount.
            vm.load();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once, and this flag limits styling and the initial
                // load to the first time.
                if (this.loaded) return;
                this.loaded = true;
                // regionalizar styles only when loaded is true, which is why the flag is set just
                // before this call.
                regionalizar();
                if (BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.load();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                msgbox.Show();
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Resetting pagination first makes a new search start from the first page.
            vm.resetPagination();
            vm.load();

        }

        private void buttonGrabar_Click(object sender, RoutedEventArgs e)
        {
            vm.Save();
        }
        #endregion

        #region Metodos privados
        public void regionalizar()
        {
            try
            {
                if (this.loaded)
                {
                    Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        private void xamWebGridTiposArchivo_RowEnteredEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets default values, so editing an existing record keeps
                // its id.
                if (e.Row is AddNewRow)
                {
                    vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                msgbox.Show();
            }
        }

    }
}
