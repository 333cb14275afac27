namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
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
    /// Informe clientes
    /// </summary>
    [System.ComponentModel.Category("Entidades")]
    [System.ComponentModel.DescriptionAttribute("Informe Clientes")]
    public partial class UcInfClientes : UserControl, IUserControlManager
    {
        #region private Members
        private InfClientesViewModel vm;
        private bool loaded;
        #endregion

        /// <summary>
        /// Inicializa la clase.
        /// </summary>
        public UcInfClientes()
        {
            InitializeComponent();
            // The view model is the XAML resource keyed "ViewModel". It exists only after
            // InitializeComponent, and the cast throws if the resource is of another type.
            vm = (InfClientesViewModel)Resources["ViewModel"];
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
                // Loaded fires again each time the control re-enters the visual tree. The flag
                // keeps setup to one run, so the pagination and KeyUp handlers are not subscribed
                // twice and each event does not trigger two loads.
                if (loaded) { return; }
                loaded = true;

                //Establecer el texto por defecto de los controles:
                objZalvovexTextBoxPais.setTextDefault(Translator.Translate("País"));
                objZalvovexTextBoxProv.setTextDefault(Translator.Translate("Provincia"));
                objZalvovexTextBoxPob.setTextDefault(Translator.Translate("Población"));
                objZalvovexTextBoxCP.setTextDefault(Translator.Translate("Código Postal"));

                //Incializar el viewModel
                vm.init(Dispatcher);
                vm.GrdMgr = new GridManager(xamWebGridInfClientes);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                // LoadTags selects what loadTags reloads: 0 on first load, 1 after clearing the
                // AND combo and 2 after clearing the OR combo.
                vm.LoadTags = 0;
                vm.loadTags();

                // KeyUp bubbles up from child controls, so F3 and F9 work while focus is in any
                // field of the screen.
                this.KeyUp += new KeyEventHandler(UcInfClientes_KeyUp);

                vm.initGridClientes(PagerXamWebGrid);

                //Regionalizar
                this.regionalizar();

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
        private void UcInfClientes_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    // The click handlers do not read sender or e, so null is passed for both.
                    button_search_Click(null, null);
                    break;

                case Key.F9:
                    button_export_Click(null, null);
                    break;

                default:
                    break;
            }

        }       
                
        /// <summary>
        /// Recarga la página antualmente seleccionada en la paginación.
        /// </summary>
        /// <param name="sender">Objeto que produce el evento.</param>
        /// <param name="PageIndex">Estructura que indica la página seleccionada por el usuario (actual).</param>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Allways search on pagination let's <code>vm.loadClientes();</code>
            try
            {   
                // PageIndex is not used here. The tag list is not rebuilt either, so every page
                // change reuses the tags of the last search. Changes to the tag combos only take
                // effect after a new search, by button or F3.
                vm.loadClientes();
            }
            catch (Exception ex)
            {
                vm.procesarMensaje(Translator.Translate("Excepción"), ex.StackTrace, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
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
                // Each search calls BeginPagination first, then rebuilds the tag list from the
                // current combo selections, and only then loads.
                vm.GrdMgr.BeginPagination();
                cargarListaParametrosTags();
                vm.loadClientes();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Builds the tag filter sent with the client search. With no tag selected in either combo
        /// the list stays empty. Otherwise it always holds six entries in this order:
        /// "ENTITYCLIENT", "1", the AND count, the OR count, the AND keys joined by commas, then
        /// the OR keys joined by commas. For AND keys 4 and 7 and no OR tag the list is
        /// ["ENTITYCLIENT", "1", "2", "0", "4,7", ""].
        /// </summary>
        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();
            string conjuntoEtiquetasAND = string.Empty;
            string conjuntoEtiquetasOR = string.Empty;
            bool primeroAND = true;

            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("ENTITYCLIENT");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Each selected item must be a KeyValuePair<long, string>. Any other item
                        // type makes the cast throw, and button_search_Click reports that through
                        // InformException.
                        KeyValuePair<long, string> selected = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (primeroAND)
                        {
                            conjuntoEtiquetasAND = selected.Key.ToString();
                            primeroAND = false;
                        }
                        else
                        {
                            conjuntoEtiquetasAND = conjuntoEtiquetasAND + "," + selected.Key.ToString();
                        }
                    }
                }
                // Added even when empty, so the OR keys always stay in the last slot.
                vm.ListaParametrosTags.Add(conjuntoEtiquetasAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // The same flag is reused for the OR loop, so it must be reset here. If it is
                    // not reset after the AND loop has run, the first OR key gets a leading comma,
                    // for example ",5".
                    primeroAND = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> selected = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (primeroAND)
                        {
                            conjuntoEtiquetasOR = selected.Key.ToString();
                            primeroAND = false;
                        }
                        else
                        {
                            conjuntoEtiquetasOR = conjuntoEtiquetasOR + "," + selected.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(conjuntoEtiquetasOR);
            }
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception)
            {
            }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception)
            {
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
                    // province|country, a province search gets the country alone and a country
                    // search gets nothing. A null filter becomes an empty segment, so the
                    // positions stay fixed, e.g. "|Madrid|España".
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
            // These cases use the same strings passed to the ChildWinBusquedaCPostal constructor
            // in ButtonBuscar_Click. Any other Tipo is ignored.
            switch (selected.Tipo)
            {
                case "CodigoPostal":
                    objZalvovexTextBoxCP.Text =  selected.CodigoPostal;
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

        /// <summary>
        /// Método que regionaliza el userController.
        /// </summary>
        public void regionalizar()
        {
            // Does nothing before the first Loaded, so calling it earlier has no effect.
            // UserControl_Loaded calls it after setting the flag.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }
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
