#region Version

// Talrarex Presentation

#endregion Version

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;


namespace SolnoRen.CustomControls.Busquedas.Cursos
{
    public partial class UcCursos
    {
        /// <summary>
        /// View model read from the XAML "ViewModel" resource; the handlers below all call into it.
        /// </summary>
        private CursosViewModel vm;
        /// <summary>
        /// False until the first Loaded event; it keeps ChildWindow_Loaded from running twice and
        /// gates regionalizar.
        /// </summary>
        private bool loaded;

        public EventHandler ConfirmDone;

        /// <summary>
        /// Wires the view model to this control's Dispatcher and grid before initGrid runs. Any
        /// failure is shown in a modal error box.
        /// </summary>
        public UcCursos()
        {
            try
            {
                this.InitializeComponent();
                this.vm = (CursosViewModel)this.Resources["ViewModel"];
                this.vm.init(this.Dispatcher);
                // The grid manager must exist before initGrid, which configures it.
                this.vm.GrdMgr = new GridManager(this.xamWebGridCursos);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.vm.initGrid(this.PagerXamWebGrid);
                // On confirm completion only the busy state is cleared; the grid is not reloaded.
                this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                // The KeyUp handler is attached to objZalvovexButtonBuscar; Enter there starts a
                // search.
                this.objZalvovexButtonBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);
                this.Title = Utility.Translator.Translate("Cursos");
                this.loaded = false;
            }
            catch (Exception AEx)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), AEx.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Ends the busy state that Save raised before calling Confirm.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, System.EventArgs e)
        {
           vm.IsBusy = false;
        }

        private void objZalvovexButtonBuscar_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                button_search_Click(null, null);
            }
        }

        /// <summary>
        /// A page change loads the chosen page without restarting pagination.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        #region Eventos

        /// <summary>
        /// After the guard, it applies styling and loads the first results only when AutoLoadGrid
        /// is on. Errors appear in a modal box with the exception text.
        /// </summary>
        private void ChildWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                // Set before regionalizar, which skips styling while this flag is false.
                loaded = true;
                regionalizar();
                if (UserData.AutoLoadGrid)
                {
                    vm.load();
                }
            }
            catch (Exception ex)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        #endregion

        #region Regionalizar
        public void regionalizar()
        {
            try
            {
                if (loaded)
                {
                    Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception e)
            {
                vm.InformException = e;
            }
        }
        #endregion

        #region Busqueda

        /// <summary>
        /// Restarts pagination before load so a new search does not reuse the previous pager state.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            vm.resetPagination();           
            vm.load();
        }
        #endregion

        #region Grabar
        /// <summary>
        /// Save checks for validation errors and changes itself before sending anything.
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            vm.Save();
        }
        #endregion

       
    }
}
