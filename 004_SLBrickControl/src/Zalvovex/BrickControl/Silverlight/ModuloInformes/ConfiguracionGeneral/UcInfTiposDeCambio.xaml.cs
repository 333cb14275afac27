/*
 * Hosts the exchange-rate report screen and connects its controls to the view model held in its
 * resources. On the first Loaded event it wires messages, creates the grid manager over the grid,
 * hooks page changes and the F7 and F8 keys, and builds the columns. Search checks the date range
 * before restarting pagination and loading, and each page change reloads through the view model.
 * Currency search windows fill whichever filter box matches the clicked button.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using System.Windows.Threading;
using Zalvovex.BrickControl.Silverlight.Estilos;


namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.ConfiguracionGeneral
{
    public partial class UcInfTiposDeCambio : UserControl, IUserControlManager
    {
        /// <summary>
        /// The same view model instance the XAML binds to, taken from the control's resources.
        /// </summary>
        InfTiposDeCambioViewModel vm;
		/// <summary>
		/// Guards the one-time setup, so a second Loaded event does not subscribe handlers or
		/// create a grid manager again.
		/// </summary>
		bool loaded;
        private ChWinZalvovexMessageBox messageBox;
        public string ScreenId { get; set; }
      
        public UcInfTiposDeCambio()
        {
            InitializeComponent();
            // Expects a resource with the key "ViewModel" of this type; the cast throws if it is
            // missing or of another type.
            this.vm = (InfTiposDeCambioViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        // -------------------------- Eventos UI --------------------------
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

				this.loaded = true;
                this.vm.OnMessageError += new InfTiposDeCambioViewModel.OnMessageErrorHandler(vm_OnMessageError);
                this.objZalvovexTextBoxMonBase.setTextDefault(Utility.Translator.Translate("Filtro Moneda Base"));//Esto se hace para modificar un poco el estilo por defecto que tiene la clase zalvovexTextBoxFind
                this.objZalvovexTextBoxMonExtr.setTextDefault(Utility.Translator.Translate("Filtro Moneda Extrajera"));//Esto se hace para modificar un poco el estilo por defecto que tiene la clase zalvovexTextBoxFind
                // Hands the control's dispatcher to the view model before any load can start.
                this.vm.init(this.Dispatcher);
                // The grid manager must exist before initGridTiposCambio, which configures it.
                this.vm.GrdMgr = new GridManager(xamWebGridInfTiposCambio);
                this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.KeyUp += new KeyEventHandler(UcInfTiposDeCambio_KeyUp);

                // Columns and pager are set up after the grid manager and its pagination handler
                // are in place.
                this.vm.initGridTiposCambio(PagerXamWebGrid);//Definicion y carga de la grid
                regionalizar();
            }
            catch (Exception ex)
            {
                // Setup failures, including ones rethrown by initGridTiposCambio, are reported
                // through the view model.
                this.vm.InformException = ex;
            }
        }

        private void UcInfTiposDeCambio_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // F7 runs the search and F8 the export; passing null is harmless because neither
                // handler reads its arguments.
                case Key.F7:
                    this.button_search_Click(null, null);
                    break;
                case Key.F8:
                    this.button_export_Click(null, null);
                    break;
            }
        }

        // -------------------------- Eventos  GrdMgr --------------------------
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // Each page change reruns the full count-then-read load, using the row window the
                // grid manager now holds for the new page.
                this.vm.loadTiposCambio();
            }
            catch (Exception ex)
            {
                // The stack trace is used as the message body.
                this.vm.procesarMensaje(Utility.Translator.Translate("Excepción"),ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
            }
        }

        // -------------------------- Eventos ViewModel --------------------------
        void vm_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            this.messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            this.messageBox.Show();
        }
        private void button_search_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                String tit = Utility.Translator.Translate("Mensaje");
                String msg = string.Empty;

                // Compares each date picker's string form with the empty string; if either
                // matches, a warning is shown and nothing loads.
                if (dtpFechaDesde.ToString().Equals(string.Empty) || dtpFechaHasta.ToString().Equals(string.Empty))
                {
                    msg = Utility.Translator.Translate("El ingreso de fechas es obligatorio");
                    this.vm.procesarMensaje(tit, msg, InformMessageType.WARNING, InformMessageButton.OK);
                }
                else
                {
                    if (vm.FiltroFechaH >= vm.FiltroFechaD)
                    {
                        // Only spans under 366 whole days load: with the start at day 0, an end at
                        // day 365 passes and an end at day 366 shows the warning.
                        if (vm.FiltroFechaH.Subtract(vm.FiltroFechaD).Days < 366)
                        {
                            // Pagination is restarted through the grid manager before the load
                            // reads its row window.
                            vm.GrdMgr.BeginPagination();
                            vm.loadTiposCambio();
                        }
                        else
                        {
                            msg = Utility.Translator.Translate(Mensajes.get("B0910"));
                            this.vm.procesarMensaje(tit, msg, InformMessageType.WARNING, InformMessageButton.OK);
                        }
                    }
                    else
                    {
                        msg = Utility.Translator.Translate(Mensajes.get("B0911"));
                        this.vm.procesarMensaje(tit, msg, InformMessageType.WARNING, InformMessageButton.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button classButton = sender as Button;
            // The clicked button's name is stored so the shared selection handler knows which
            // filter box to fill.
            this.vm.ActiveSearch = classButton.Name;
            ChildWinGenericSearch search = new ChildWinGenericSearch("Moneda");
            search.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(search_OnSelected);
            search.Show();
		}
        /// <summary>
        /// Copies the description, not the code, into the matching box; any other button name
        /// changes nothing.
        /// </summary>
        private void search_OnSelected(CodeDescription selected)
        {
            switch (this.vm.ActiveSearch)
            {
                case ("ButtonSearchMonB"): 
                    this.objZalvovexTextBoxMonBase.Text = selected.Description;
                    break;
                case ("ButtonSearchMonE"): 
                    this.objZalvovexTextBoxMonExtr.Text = selected.Description;
                    break;
            }
        }

        private void button_export_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Exports through the grid manager, with no check that a search has run.
            this.vm.GrdMgr.ExportExcel();
        }

        /// <summary>
        /// On an empty value, the start date becomes DateTime(1, 1, 1). The next search then finds
        /// a span far above 365 days and shows the range warning.
        /// </summary>
        private void selected_dateDesde_changed(object sender, System.Windows.RoutedEventArgs e)
        {
            string tit = Utility.Translator.Translate("Mensaje");
            string msg = string.Empty;
            if (sender.ToString().Equals(string.Empty))
            {
                msg = Utility.Translator.Translate(Mensajes.get("B0910"));
                this.vm.procesarMensaje(tit, msg, InformMessageType.WARNING, InformMessageButton.OK);
                vm.FiltroFechaD = new DateTime(1, 1, 1);
            }
        }
        /// <summary>
        /// An empty value falls back to today; otherwise the sender's string form is parsed with
        /// the current culture.
        /// </summary>
        private void selected_dateHasta_changed(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender.ToString().Equals(string.Empty))
            {
                vm.FiltroFechaH = DateTime.Today;
            }
            else
            {
                vm.FiltroFechaH = DateTime.Parse(sender.ToString());
            }
        }
        
        private void button_imprimir_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.vm.Imprimir();
		}

        // -------------------------- Eventos IUserControlManager --------------------------

        public bool Dispose()
        {
            return true;
        }

        public String getName()
        {
            return this.Name;
        }

        public void cambiarAnimacionTileView()
        {
        }

        // -------------------------- Metodos --------------------------
        public void regionalizar()
        {
            if (this.loaded == true)
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }
    }
}
