/*
 * Hosts the adjustment grid for one inventory article and connects it to an
 * InventarioAjustesViewModel taken from the XAML resources. It tells the host about loading and
 * saving through OnLoadingAjustes and OnSavingAjustes, with a boolean sender: true when the work
 * starts and false when it ends or fails. Editing and saving are enabled only when the article's
 * EsFinal is true. The host switches articles with nuevoArticuloSeleccionado, which reloads the
 * adjustments, and reads the resulting total with getAjusteInventario. Errors are shown in a
 * message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Util;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public partial class UcInventarioAjustes : UserControl, IUserControlManager
    {
        #region Variables

        InventarioAjustesViewModel vm;
        #endregion

        #region Eventos

        /// <summary>
        /// The sender is true when the work starts and false when it finishes. For loading, an
        /// error also sends false.
        /// </summary>
        public event System.EventHandler<System.EventArgs> OnLoadingAjustes;
        public event System.EventHandler<System.EventArgs> OnSavingAjustes;

        #endregion        

        #region Constructores

        /// <summary>
        /// The view model must have InventarioArticulo and GrdMgr before initGridAjustes runs, and
        /// regionalizar runs first. Errors here are shown in a message box, and construction does
        /// not fail.
        /// </summary>
        public UcInventarioAjustes(InventarioArticulo inventarioArticulo)
        {
            try
            {
                this.InitializeComponent();

                vm = (InventarioAjustesViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);

                vm.InventarioArticulo = inventarioArticulo;

                // The grid and the save button are usable only for an article whose EsFinal is
                // true.
                xamGridAjustes.IsEnabled = inventarioArticulo.EsFinal;
                buttonGuardarAjuste.IsEnabled = inventarioArticulo.EsFinal;

                vm.GrdMgr = new GridManager(xamGridAjustes);
                // When the grid's confirm finishes, OnSavingAjustes is raised with false.
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.Grid.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(Grid_RowEnteringEditMode);
                vm.GrdMgr.Grid.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowExitedEditMode);

                vm.OnException += new System.EventHandler<EventArgs>(ViewModel_OnException);
                vm.OnLoadAjustes += new System.EventHandler<EventArgs>(ViewModel_OnLoadAjustes);
                
                regionalizar();

                vm.initGridAjustes();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error).Show();
            }
        }
        
        #endregion

        #region Otros eventos

        /// <summary>
        /// Raises OnLoadingAjustes with true before the asynchronous load. ViewModel_OnLoadAjustes
        /// or ViewModel_OnException later sends false.
        /// </summary>
        public void loadAjustes()
        {
            if (OnLoadingAjustes != null)
            {
                OnLoadingAjustes(true, null);
            }
            vm.loadAjustes();
        }

        private void ViewModel_OnLoadAjustes(object sender, EventArgs e)
        {
            if (OnLoadingAjustes != null)
            {
                OnLoadingAjustes(false, null);
            }
        }

        /// <summary>
        /// Sets the article on the view model first, so the load and the enabled state use the new
        /// one.
        /// </summary>
        public void nuevoArticuloSeleccionado(InventarioArticulo inventarioArticulo)
        {
            vm.InventarioArticulo = inventarioArticulo;
            
            xamGridAjustes.IsEnabled = inventarioArticulo.EsFinal;
            buttonGuardarAjuste.IsEnabled = inventarioArticulo.EsFinal;

            loadAjustes();
        }

        private void Grid_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {            
            try
            {
                // Only the add-new row gets default keys and the next IdAjuste, and it gets them
                // when editing starts.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setValoresPorDefecto(e.Row.Data as InventarioArticuloAjuste);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error).Show();
            }
        }

        private void Grid_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                // Recomputes the total after each row edit, which also refreshes the real stock
                // string.
                vm.AjusteInventario = vm.getTotalAjustes();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error).Show();
            }
        }

        /// <summary>
        /// Replaces the displayed total with the value stored on the article, whatever the grid
        /// rows add up to.
        /// </summary>
        public void setAjusteInventario()
        {
            vm.AjusteInventario = vm.InventarioArticulo.AjusteInventario;
        }

        #endregion

        #region Eventos botón

        /*
         * El evento de gridManager (GrdMgr_ConfirmDone) no funciona porque el panel de ajustes se crea y se destruye cada vez que se selecciona una línea de artículo
         * (No es conveniente gesitonar el evento de la forma completa porque el botón no se crea hasta que el panel no esta visible y al final dá problemas jugar con eso). 
         */
        private void buttonGuardarAjuste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OnSavingAjustes with true is raised only when there were changes to confirm.
                if (vm.guardarAjustesDeInventario())
                {
                    if (OnSavingAjustes != null)
                    {
                        OnSavingAjustes(true, null);
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error).Show();
            }
        }

        #endregion

        #region Otros Eventos

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            if (OnSavingAjustes != null)
            {
                OnSavingAjustes(false, null);
            }
        }

        public decimal getAjusteInventario()
        {
            return vm.AjusteInventario;
        }

        #endregion

        #region Evento ViewModel

        private void ViewModel_OnException(object sender, EventArgs e)
        {
            if (OnLoadingAjustes != null)
            {
                OnLoadingAjustes(false, null);
            }
            
            // The view model passes the error message as sender.
            new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), sender as string, Constantes.InformMessageType.Error).Show();
        }

        #endregion

        #region Interfaz IUserControlManager

        public string ScreenId { get; set; }

        public string getName()
        {
            return string.Empty;
        }

        public void regionalizar()
        {
            try
            {
                // Any error while styling the controls is ignored.
                Estilizar.recorrerControles(Content);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }
        #endregion Interfaz IUserControlManager

    }
}
