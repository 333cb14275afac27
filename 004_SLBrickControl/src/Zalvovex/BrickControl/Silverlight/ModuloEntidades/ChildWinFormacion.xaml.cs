/*
 * Code-behind for a child window that edits a paged grid of training records through a view model
 * read from the window's XAML resources. The constructor binds the view model to a GridManager
 * over the grid, and both paging and a completed confirmation trigger a reload. The first Loaded
 * event restyles the controls, resets paging and loads data only when the current user's
 * CargarDatosGrid flag allows it. Searching, whether by button or by Enter in the search box,
 * resets paging before loading. On closing, the view model's container goes to CerrarVentana
 * subscribers only when the grid has no pending changes and the container is not empty.
 */
using System;
using Utility;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class ChildWinFormacion : ChildWindow
    {
        public event EventHandler CerrarVentana;

        /// <summary>
        /// Set on the first Loaded so that the one-time setup runs once; regionalizar also reads it
        /// and does nothing before that point.
        /// </summary>
        private bool loaded;
        private FormacionViewModel vm;

        #region Constructores
        public ChildWinFormacion()
        {
            this.InitializeComponent();

            // The view model is a XAML resource, so it can only be read after InitializeComponent
            // has built the resources.
            this.vm = (FormacionViewModel)this.Resources["ViewModel"];

            this.Title = Translator.Translate("Formación");

            this.vm.init(this.Dispatcher);
            // GrdMgr is assigned and its events are subscribed before initGrid receives the pager.
            this.vm.GrdMgr = new GridManager(this.objXamWebGrid);
            this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

            this.vm.initGrid(this.xamWebGridPager);

            this.Closing += new EventHandler<CancelEventArgs>(ChildWinFormacion_Closing);          

            this.loaded = false;
        }

        #endregion

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            this.vm.load();
        }

        private void ChildWinFormacion_Closing(object sender, CancelEventArgs e)
        {
            // Example: with no unsaved grid changes and 3 items in _container, subscribers get the
            // container as sender together with the CancelEventArgs, which they can use to cancel
            // the close; otherwise nobody is notified.
            if (!this.vm.GrdMgr.HasDataChanged && this.vm._container.Count > 0)
            {
                this.CerrarVentana(this.vm._container, e);
            }
        }        

        /// <summary>
        /// The page index argument is not used; load is called without it.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        #region Eventos
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again, for example when the window is shown again, so the guard
                // keeps handlers from being attached twice.
                if (this.loaded) return;
                this.loaded = true;

                // loaded is already true here, so regionalizar really walks the controls.
                regionalizar();

                this.vm.resetPagination();
                // Without the user flag, the grid stays empty until a search is made.
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid) this.vm.load();

                this.objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexTextBoxBuscar_KeyUp);
            }
            catch (Exception Exc)
            {
                vm.InformException = Exc;
            }
        }

        private void objZalvovexTextBoxBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // The text is copied into the view model before load, so the query uses what was just
            // typed.
            if (e.Key == Key.Enter)
            {
                this.vm.TextBoxSearchText = this.objZalvovexTextBoxBuscar.Text;
                this.vm.resetPagination();
                this.vm.load();
            }
        }

        #region button_search
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Enter path, this does not copy the text box into TextBoxSearchText, so
            // load uses the value the view model already holds.
            this.vm.resetPagination();
            this.vm.load();
        }
        #endregion

        #region button_save
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.confirmar();
            }
            catch (Exception Exc)
            {
                vm.InformException = Exc;
            }
        }
        #endregion
        #endregion
        
		#region Regionalizar
		/// <summary>
		/// Metodo para poner en el idioma actual los textos de los controles que no se pueden poner cargando el idioma
		/// en el contructor del control, funcionaria igual poniendolo en el constructor aunque periodo del control
		/// no estaria regionalizado hasta qie se muestra por primera vez
		/// </summary>
		public void regionalizar()
		{
            try
            {
                // Before the first Loaded this does nothing; UserControl_Loaded calls it after
                // setting the flag.
                if (this.loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception Exc)
            {
                this.vm.InformException = Exc;
            }
		}
		#endregion

        #region objXamWebGrid_RowEnteringEditMode
        private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the grid's add-new row is filled with the view model's default values,
                // which are written into its data object.
                if (e.Row is AddNewRow)
                {
                    this.vm.SetValoresPorDefecto(e.Row.Data); 
                }
            }
            catch (Exception Exc)
            {
                // Errors here go to a translated message box instead of InformException.
                ChWinZalvovexMessageBox errorConfirm = new ChWinZalvovexMessageBox(Translator.Translate("Error"), Exc.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorConfirm.Show();
            }
        }  
        #endregion
    }
}
