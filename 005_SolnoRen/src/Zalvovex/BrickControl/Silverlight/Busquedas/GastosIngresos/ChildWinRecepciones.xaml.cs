/*
 * Child window for picking material receptions to relate to an invoice, backed by the
 * SearchRecepcionesViewModel from its resources. The constructor passes company, supplier,
 * currency and the not-yet-saved associations to the view model, attaches a GridManager and builds
 * the grid. The loaded flag makes the Loaded work run only once. Errors from the constructor, the
 * handlers and the view model's OnException all go to notificarError, which records them and shows
 * a message box. Confirming closes with DialogResult true and raises ConfirmDone with the selected
 * receptions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.Busquedas.GastosIngresos
{
    public partial class ChildWinRecepciones : ChildWindow
    {
        SearchRecepcionesViewModel vm;

        /// <summary>
        /// Raised by the view model's aceptar; the sender is the list of receptions marked
        /// IsSelected, and the args are null.
        /// </summary>
        public event EventHandler ConfirmDone;

        public ChildWinRecepciones(String codEmpresa, int codProveedor, String codMoneda, List<PairValues<string, DateTime>> asocSinPersistir)
        {
            try
            {
                InitializeComponent();
                this.Title = Translator.Translate("Selección de Recepciones de Materiales a relacionar con la Factura");

                vm = (SearchRecepcionesViewModel)this.Resources["ViewModel"];
                // init runs before OnException is hooked and the inputs are set; any exception in
                // this sequence goes to notificarError rather than escaping the constructor.
                vm.init(this.Dispatcher);
                vm.OnException += new EventHandler<EventArgs>(ViewModel_OnException);

                vm.CodEmpresa = codEmpresa;
                vm.CodProveedor = codProveedor;
                vm.CodMoneda = codMoneda;
                vm.AsocSinPersistir = asocSinPersistir;
                vm.GrdMgr = new GridManager(this.objXamWebGrid);
                vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
                // initGrid must come after GrdMgr is assigned, because it adds columns to it and
                // starts pagination.
                vm.initGrid();
                loaded = false;
            }
            catch (Exception ex)
            {
                this.notificarError(ex);
            }
        }

        /// <summary>
        /// Control de si se ha cargado el contenido de la ventana
        /// </summary>
        bool loaded;

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // Set before regionalizar is called, because regionalizar only styles once loaded
                // is true.
                loaded = true;

                regionalizar();

                if (UserData.AutoLoadGrid)
                    this.vm.loadRecepciones();
            }
            catch (Exception ex)
            {
                this.notificarError(ex);
            }
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            this.notifySelected();
        }

        private void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter reuses the search handler; passing null is fine because the handler
                // ignores its arguments.
                this.button_search_Click(null, null);
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is reset before loading, so each explicit search starts from the
                // first page.
                vm.resetPagination();
                vm.loadRecepciones();
            }
            catch (Exception ex)
            {
                this.notificarError(ex);
            }
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.notifySelected();
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void notifySelected()
        {
            // DialogResult is set first, so ConfirmDone fires while the window is closing.
            this.DialogResult = true;
            this.vm.aceptar(this.ConfirmDone);
        }

        public void regionalizar()
        {
            try
            {
                if (loaded)
                    Estilizar.recorrerControles((UIElement)this.Content);
            }
            catch (Exception ex)
            {
                this.notificarError(ex);
            }
        }

        /// <summary>
        /// The view model raises OnException with the exception itself as sender, so that is what
        /// is checked and reported here.
        /// </summary>
        private void ViewModel_OnException(object sender, EventArgs e)
        {
            if (sender is Exception)
                this.notificarError(sender as Exception);
        }

        /// <summary>
        /// The error is first passed to NotifyErrorsHelper and then shown to the user in an error
        /// message box.
        /// </summary>
        private void notificarError(Exception exception)
        {
            NotifyErrorsHelper.NotifyException(exception);
            new ChWinZalvovexMessageBox(Translator.Translate("Error"), exception.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
        }
    }
}
