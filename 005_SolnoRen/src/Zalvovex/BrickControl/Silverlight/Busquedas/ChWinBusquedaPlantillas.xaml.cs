/*
 * Shows a modal template search and returns the chosen template to the caller through ConfirmDone.
 * Construction stores origin, type and language, creates a GridManager over the grid, wires its
 * paging and double-click events, and hands it to the view model taken from the window resources.
 * On the first Loaded the title is built and styles are applied; if the user setting allows,
 * templates also load at once. Later searches come from the Enter key in the filter box or the
 * search button. Accept, double click and cancel close the window through DialogResult, and view
 * model errors are logged and shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zalvovex.BrickControl.Presentation.Controls;


using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaPlantillas : ChildWindow
    {
        private BusquedaPlantillasViewModel vm;
        /// <summary>
        /// Guards ChildWindow_Loaded so its work runs once; regionalizar also does nothing until it
        /// is set.
        /// </summary>
        private bool loaded = false;

        public event EventHandler ConfirmDone;

        private string _origen;
        private string _tipo;
        private string _idioma;
        private string _idiomaDesc;

        /// <summary>
        /// Leaves origin, type and language null, so the view model gets null search parameters.
        /// </summary>
        public ChWinBusquedaPlantillas()
        {
            initChWinBusquedaPlantillas();
        }

        /// <summary>
        /// Constructor de la ventana de busqueda
        /// </summary>
        /// <param name="origen">Origen de la busqueda, BrickControl o personalizada</param>
        /// <param name="tipo">Tipo de busqueda, Factura de venta, compra etc..</param>
        /// <param name="idioma">Idioma , en caso de BrickControl viene "CATALA-CAT" o em caso de personalizada "CATALA-CATALA-CAT"</param>
        public ChWinBusquedaPlantillas(string origen, string tipo, string idioma)
        {
            _origen = origen;
            _tipo = tipo;

            // Splits idioma into the code sent to the server and the text shown in the title,
            // taking the text from the last part read. CATALA-CAT gives code CATALA and text CAT,
            // CATALA-CATALA-CAT gives code CATALA-CATALA and text CAT, and with no dash both are
            // the whole string. Only the first three parts are read, and a null idioma throws
            // here.
            if (idioma.Split('-').Length > 1)
            {
                if (idioma.IndexOf('-') == idioma.LastIndexOf('-'))
                {
                    _idioma = idioma.Split('-')[0];
                    _idiomaDesc = idioma.Split('-')[1];
                }
                else
                {
                    _idioma = idioma.Split('-')[0] + "-" + idioma.Split('-')[1];
                    _idiomaDesc = idioma.Split('-')[2];
                }
            }
            else
            {
                _idioma = idioma;
                _idiomaDesc = idioma;
            }

            // Runs after the fields are set because initialisation copies them into the view
            // model.
            initChWinBusquedaPlantillas();
        }

        void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Hack: el evento Loaded se lanza muchas el main top que en realidad es el que querremos
                if (loaded)
                    return;

                loaded = true;

                // Origin BC gets a fixed BrickControl label; any other origin is labelled with the
                // translated word Personalizada.
                if ("BC".Equals(this._origen))
                    this.Title = getDescripcionTipo(this._tipo) + " [BrickControl - " + this._idiomaDesc + "]";
                else
                    this.Title = getDescripcionTipo(this._tipo) + " [" + Utility.Translator.Translate("Personalizada") + " - " + this._idiomaDesc + "]";

                this.regionalizar();

                // Without the auto-load setting the grid stays empty until the user searches.
                if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                    this.vm.loadPlantillas();
            }
            catch (Exception exception)
            {
                this.notificarError(exception);
            }
        }

        private void initChWinBusquedaPlantillas()
        {
            this.InitializeComponent();
            
            // The view model is the instance declared in the window resources, so it is available
            // only after InitializeComponent.
            this.vm = (BusquedaPlantillasViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);

            this.vm.Tipo = this._tipo;
            this.vm.Idioma = this._idioma;
            this.vm.Origen = this._origen;

            // GrdMgr has to be assigned before initGridPlantillas, which dereferences it;
            // exceptions from that call are rethrown out of the constructor, since OnException
            // covers only later loads.
            GridManager GM = new GridManager(this.xamWebGridPlantillas);
            GM.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            GM.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
            vm.GrdMgr = GM;
            vm.OnException += new EventHandler<EventArgs>(ViewModel_OnException);

            vm.initGridPlantillas(this.PagerXamWebGrid);
        }

        private void notifySelected()
        {
            // Setting DialogResult closes the window even when nothing is selected; aceptar then
            // raises ConfirmDone only if a row is selected.
            this.DialogResult = true;
            this.vm.aceptar(ConfirmDone);
        }

        public void regionalizar()
        {
            try
            {
                if (loaded)
                {
                    Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception exception)
            {
                this.notificarError(exception);
            }
        }

        #region Eventos

        private string getDescripcionTipo(string sTipo)
        {
            // Maps the search type to a heading; an unlisted type leaves sDesc empty, and the
            // result is translated once more on return.
            string sDesc = string.Empty;

            switch (sTipo)
            {
                case "Compra":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Compras");
                    break;
                case "Manuales":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Factura de Venta");
                    break;
                case "MC":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Certificación de Proyecto");
                    break;
                case "Certificacion":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Factura de Certificación de Proyecto");
                    break;
                case "MP":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Avance de proyecto");
                    break;
                case "PCompra":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Pedido de Compra");
                    break;
                case "PO":
                    sDesc = Utility.Translator.Translate("Busqueda de plantillas de Presupuestos");
                    break;
            }

            return Utility.Translator.Translate(sDesc);
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.notifySelected();
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The Enter key commits the box text to Filtro before searching.
                this.vm.Filtro = textBoxFiltro.Text;
                this.vm.resetPagination();
                this.vm.loadPlantillas();
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            // This search reuses the filter last committed with Enter, not the current box text.
            this.vm.resetPagination();
            this.vm.loadPlantillas();
        }

        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            this.notifySelected();
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // A page change reruns the whole load, count included, for the page range the grid
            // manager then reports.
            this.vm.loadPlantillas();
        }

        private void ViewModel_OnException(object sender, EventArgs e)
        {
            // The view model raises OnException with the exception as sender; any other sender is
            // ignored.
            if (sender is Exception)
                notificarError(sender as Exception);
        }

        #endregion

        #region Mensajes

        private void notificarError(Exception exception)
        {
            // The exception goes to the error helper first, then its message is shown in an error
            // dialog with an OK button.
            NotifyErrorsHelper.NotifyException(exception);

            ChWinZalvovexMessageBox Zalvovex = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message,
                InformMessageType.Error, InformMessageButton.Ok);
            Zalvovex.Show();
        }

        #endregion
    }
}
