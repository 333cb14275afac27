/*
 * Hosts the templates grid. It takes its view model from its resources, wires that view model to
 * the grid and pager, and passes filter values and events between the view model and the host. The
 * Tipo, Idioma, SearchText and Entidad setters write through to the view model, which sends them
 * on each load. Loading starts on the first Loaded event if the user's setting allows it, and
 * again on each page change. EmpezarAnimacionEspera is raised before each load, and the view
 * model's end-of-load event is forwarded as TerminarAnimacionEspera. A row's button opens a window
 * listing the fields of that template type; a double-click opens the template's file.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas
{
    /// <summary>
    /// Visor de plantillas de documentos
    /// </summary>
    public partial class UcPlantillasDeDocumentos : UserControl, IUserControlManager
    {

        
        /// <summary>
        /// The instance declared in this control's XAML resources under "ViewModel", so XAML
        /// bindings and this code share one object.
        /// </summary>
        private PlantillasDeDocumentosViewModel vm;
        /// <summary>
        /// Both events are invoked without a null check, so the host must attach handlers before
        /// any load starts.
        /// </summary>
        public EventHandler EmpezarAnimacionEspera;
        public EventHandler TerminarAnimacionEspera;

        public string ScreenId { get; set; }

        /// <summary>
        /// Keeps the setup in the Loaded handler to a single run even if Loaded fires again.
        /// </summary>
        bool loaded;
        string _tipo;
        /// <summary>
        /// Stored only here and used in the title of the template-fields window.
        /// </summary>
        string _tipoDescripcion = string.Empty;
        string _idioma;
        string _searchText;
        string _Entidad;

        /// <summary>
        /// These setters use vm, which the constructor sets, so they are usable once the control is
        /// constructed.
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; vm.Tipo = value; }
        }

        public string TipoDescripcion
        {
            get { return _tipoDescripcion; }
            set { _tipoDescripcion = value; }
        }

        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; vm.Idioma = value; }
        }

        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; vm.SearchText = value; }
        }
        public string Entidad
        {
            get { return _Entidad; }
            set { _Entidad = value; vm.Entidad = value; }
        }
        
        /// <summary>
        /// Constructor del usercontrol
        /// </summary>
        public UcPlantillasDeDocumentos()
        {
            InitializeComponent();

            this.vm = (PlantillasDeDocumentosViewModel)this.Resources["ViewModel"];

            loaded = false;

            // GrdMgr has to be assigned here, before initGridPlantillas uses it.
            vm.GrdMgr = new GridManager(xamWebGridPlantillas);
            vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;

            //Eventos generales
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_OnPagination);
            vm.GrdMgr.CellButton_Click += GrdMgr_CellButton_Click;
            vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;

            //Terminar animación espera
            vm.TerminarAnimacionEspera += new EventHandler(vm_TerminarAnimacionEspera);

            // init receives this control's Dispatcher before the grid is set up.
            vm.init(this.Dispatcher);     //Inicializo el viewModel
            vm.initGridPlantillas();
        }

        /// <summary>
        /// Muestra los campos de la plantilla seleccionada
        /// </summary>
        private void GrdMgr_CellButton_Click(object sender, GridManager.CellEventArgs e)
        {
            try
            {
                // Builds the field list from the row's template type and shows it in a child
                // window. For example, the title reads "Tipo de Plantilla: " plus the control's
                // translated TipoDescripcion, then " > " and the row's TipoDescripcion. Any
                // failure becomes a translated screen error on the view model.
                PlantillaWord plantillaWordSelecionada = (e.Cell.Row.Data as PlantillaWord);

                Silverlight.UserControls.UcVisorCamposPlantilla ucVisorCamposPlantilla = new Silverlight.UserControls.UcVisorCamposPlantilla();
                ucVisorCamposPlantilla.Tipo = plantillaWordSelecionada.Tipo;
                CamposPlantillasDeDocumentos campos = new CamposPlantillasDeDocumentos();
                ucVisorCamposPlantilla.Datos = campos.VerCamposDeLaPlantilla(plantillaWordSelecionada.Tipo);

                ZalvovexChildWindow ventana = new ZalvovexChildWindow(Utility.Translator.Translate("Tipo de Plantilla") + ": " + Utility.Translator.Translate(this.TipoDescripcion) + " > " + Utility.Translator.Translate(plantillaWordSelecionada.TipoDescripcion), ucVisorCamposPlantilla);
                ventana.Show();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error en pantalla");
            }

        }


        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // Sends the double-clicked row's object and the current user name to VerArchivo.
            vm.VerArchivo(e.ObjectBusiness, UserInfo.UserName);
        }

        #region Eventos de control

        /// <summary>
        /// Evento del Loaded
        /// </summary>
        private void UcPlantillasDeDocumentos_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) //Si ya cargó termino
                {
                    return;
                }

                // The flag is set before regionalizar, which does nothing while it is false.
                loaded = true;
                regionalizar();

                // When the user's setting is off, the grid stays empty until
                // loadPlantillasDeDocumentos is called from outside.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    loadPlantillasDeDocumentos();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox computerTypeCWMB = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK);
                computerTypeCWMB.Show();
            }
        }

        public void loadPlantillasDeDocumentos()
        {
            // Raised before the asynchronous call; the matching end event comes later from the
            // view model's callbacks.
            EmpezarAnimacionEspera.Invoke(null, null);
            vm.loadPlantillasDeDocumentos();
        }

        #endregion

        #region Paginación

        /// <summary>
        /// The page index is not used: the view model reads the page bounds from GrdMgr, and the
        /// count and read calls both run again.
        /// </summary>
        private void GrdMgr_OnPagination(Object sender, int PageIndex)
        {

            loadPlantillasDeDocumentos();
        }

        #endregion

        #region .......................... Terminar Animacion Espera (TEA) ...........................
        void vm_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.TerminarAnimacionEspera.Invoke(sender, e);
        }
        #endregion

        #region IUserControlManager

        /// <summary>
        /// Returns true without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return string.Empty;
        }

        #endregion

        

        /// <summary>
        /// Pasar los diferentes elementos a otros idiomas
        /// </summary>
        public void regionalizar()
        {
            // Before the first Loaded event this does nothing.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

       
    }
}
