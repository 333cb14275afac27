namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    using Zalvovex.BrickControl.Util;
    using Zalvovex.BrickControl.Silverlight.Busquedas;
    using Zalvovex.BrickControl.Presentation;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.Renrerix.Core.Comunes;
    using Zalvovex.BrickControl.Silverlight.Estilos;
    using Utility;
    using SLMitsuControls;

    /// <summary>
    /// informe empresas
    /// </summary>
    [System.ComponentModel.Category("Entidades")]
    [System.ComponentModel.DescriptionAttribute("Informe Empresas")]
    public partial class UcInfEmpresas : UserControl, IUserControlManager
    {
        #region private Members
        private InfEmpresasViewModel vm;
        private bool loaded;
        #endregion

        /// <summary>
        /// Inicializa la clase.
        /// </summary>
        public UcInfEmpresas()
        {
            InitializeComponent();
            // The view model is the XAML resource keyed "ViewModel". It exists only after
            // InitializeComponent.
            vm = (InfEmpresasViewModel)Resources["ViewModel"];
            loaded = false;
        }

        /// <summary>
        /// Capture el evento Loaded del userControl.
        /// </summary>
        /// <param name="sender">Object que produce el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again whenever the control re-enters the visual tree. This guard
                // keeps the pagination and KeyUp handlers from being subscribed a second time.
                if (loaded) { return; }
                // Must be set before regionalizar below, which only acts once loaded is true.
                loaded = true;

                //Establecer el texto por defecto de los controles:
                objZalvovexTextBoxPais.setTextDefault(Translator.Translate("País"));
                objZalvovexTextBoxProv.setTextDefault(Translator.Translate("Provincia"));
                objZalvovexTextBoxPob.setTextDefault(Translator.Translate("Población"));
                objZalvovexTextBoxCP.setTextDefault(Translator.Translate("Código Postal"));

                //Regionalizar.
                this.regionalizar();
                
                //Inicializar el viewModel
                vm.GrdMgr = new GridManager(xamWebGridInfEmpresas);
                // In this report the grid manager and its pagination handler are set before
                // vm.init, and regionalizar runs before both.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.init(Dispatcher);


                vm.initGridEmpresas(PagerXamWebGrid);


                this.KeyUp += new KeyEventHandler(UcInfEmpresas_KeyUp);

                // Called once at the end of setup, after the grid and the pagination handler are
                // in place.
                vm.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura el evento keyUp. Realiza una acción u otra dependiendo de la combinación de teclas pulsadas.
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void UcInfEmpresas_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    // KeyUp bubbles from child controls, and the click handlers do not read their
                    // arguments, so null is passed.
                    button_search_Click(null, null);
                    break;

                case Key.F9:
                    button_export_Click(null, null);
                    break;

                default:
                    break;
            }

        }

        #region Busquedas y paginación

        /// <summary>
        /// Recarga la página antualmente seleccionada en la paginación.
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="PageIndex">Estructura que indica la página seleccionada por el usuario (actual).</param>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Allways search on pagination let's <code>vm.loadEmpresas();</code>
            try
            {
                // PageIndex is not used. Every page change reloads with the filters currently in
                // the view model.
                vm.loadEmpresas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Hace la búsqueda del dato por el filtro introducido.
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void button_search_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Each search calls BeginPagination before loading. No tag filter is built for
                // companies.
                vm.GrdMgr.BeginPagination();
                vm.loadEmpresas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura el evento Click de la busqueda de codigos postales (lupa).
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button selectedButton = sender as Button;
            ChildWinBusquedaCPostal ventanaFlotante = null;

            switch (selectedButton.Name)
            {
                // CP
                case "ButtonSearchCP":
                    ventanaFlotante = new ChildWinBusquedaCPostal("CodigoPostal");
                    ventanaFlotante.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    // The search window receives the broader filters joined with "|", narrowest
                    // first. A postal code search gets town|province|country, a town search gets
                    // province|country, a province search gets only the country. Null filters
                    // leave empty segments, so the positions stay fixed.
                    ventanaFlotante.ParameterSearch = vm.FiltroPob + "|" + vm.FiltroProv + "|" + vm.FiltroPais;
                    ventanaFlotante.Show();
                    break;

                case "ButtonSearchPob":
                    ventanaFlotante = new ChildWinBusquedaCPostal("Poblacion");
                    ventanaFlotante.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    ventanaFlotante.ParameterSearch = vm.FiltroProv + "|" + vm.FiltroPais;
                    ventanaFlotante.Show();
                    break;

                case "ButtonSearchProv":
                    ventanaFlotante = new ChildWinBusquedaCPostal("Provincia");
                    ventanaFlotante.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    ventanaFlotante.ParameterSearch = vm.FiltroPais;
                    ventanaFlotante.Show();
                    break;

                case "ButtonSearchPais":
                    ventanaFlotante = new ChildWinBusquedaCPostal("Pais");
                    ventanaFlotante.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    ventanaFlotante.Show();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Captura el evento OnSelect cuando se selecciona un registro de la lista.
        /// </summary>
        /// <param name="selected">Registro seleccionado de la Lista de codigo postal.</param>
        private void search_OnSelected(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo selected)
        {
            // The cases match the strings passed to the ChildWinBusquedaCPostal constructor in
            // ButtonBuscar_Click. Unknown Tipo values are ignored.
            switch (selected.Tipo)
            {
                case "CodigoPostal":
                    objZalvovexTextBoxCP.Text = selected.CodigoPostal;
                    break;

                case "Poblacion":
                    objZalvovexTextBoxPob.Text = selected.Poblacion;
                    break;

                case "Provincia":
                    objZalvovexTextBoxProv.Text = selected.NomProvincia;
                    break;

                case "Pais":
                    objZalvovexTextBoxPais.Text = selected.NomPais;
                    break;

                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Captura el evento Click de exportar datos.
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void button_export_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }

        /// <summary>
        /// Captura el evento Imprimir listaado.
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="e">Parámetros del evento.</param>
        private void button_imprimir_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vm.Imprimir();
        }

        #region IUserControlManager
        /// <summary>
        /// Elimina las referencias.
        /// </summary>
        /// <returns>Boolean.</returns>
        public bool Dispose() { return true; }

        /// <summary>
        /// Crea la cadena de navegación para la ventana.
        /// </summary>
        /// <returns>String.</returns>
        public string getName() { return this.Name; }

        #region Funcionalidad de apoyo

        /// <summary>
        /// Método que regionaliza el userController.
        /// </summary>
        public void regionalizar()
        {
            // Has no effect before the first Loaded has set the flag.
            if (loaded)
            {                
                Estilizar.recorrerControles(this.Content);               
            }
        }

        #endregion        

        #endregion

        #region [[Propiedades publicas]]
        /// <summary>
        /// Propiedad que obtiene el id de la pantalla.
        /// </summary>
        public string ScreenId { get; set; }
        #endregion

        /// <summary>
        /// Cambia la animación del TileView.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
            //nada
        }

    }
}
