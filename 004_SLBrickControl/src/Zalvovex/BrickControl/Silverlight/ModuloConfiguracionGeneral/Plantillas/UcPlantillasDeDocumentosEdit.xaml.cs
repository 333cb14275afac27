/*
 * Hosts a document-template editor screen with two tabs. The first tab lists the product's own
 * templates and the second lists custom attached template files. The constructor takes the view
 * model from the XAML resources, sets both child grids to the same entity, type and language, and
 * builds the tab control that holds them. Search, type and language changes copy the view model's
 * filter values into both children, and search then reloads them. The Save button is enabled only
 * while the second tab is selected, and it confirms changes through that tab's control. Both
 * children raise wait events that toggle one shared busy flag on the view model.
 */
using System;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas
{
    public partial class UcPlantillasDeDocumentosEdit : UserControl, IUserControlManager
    {
        #region "Variables privados"
        /// <summary>
        /// Declared in the XAML resources under the key "ViewModel". Every filter value (Tipo,
        /// Idioma, SearchText, TipoDescripcion) is read from here.
        /// </summary>
        PlantillasDeDocumentosEditViewModel vm;
        /// <summary>
        /// Stops the Loaded setup from running twice. It also keeps regionalizar from styling the
        /// content before the first load.
        /// </summary>
        Boolean loaded;
        /// <summary>
        /// Content of tab index 0.
        /// </summary>
        UcPlantillasDeDocumentos ucPlantillasDeDocumentos;        
        /// <summary>
        /// Content of tab index 1, and the only child that Save acts on.
        /// </summary>
        UcDocumentosAdjuntos ucPlantillasArchivos;
        /// <summary>
        /// Built once by createUcTabControl. Later calls only refresh its transition settings.
        /// </summary>
        private UcTabTransitionControl _tabControl;
        #endregion
        
        #region "Constructor"
        public UcPlantillasDeDocumentosEdit()
        {
            this.InitializeComponent();

            // The code and the XAML bindings share the same view model instance this way, so
            // values set in code show up in the bound controls.
            vm = (PlantillasDeDocumentosEditViewModel)base.Resources["ViewModel"];
            vm.loadInfo();
            // The view model receives this control's Dispatcher.
            vm.init(base.Dispatcher);     
            vm.loadInfo();
            vm.CargarComboIdiomas();
            // Starts disabled because tab 0 is shown first. _tabControl_OnTabChanged turns it on
            // again when another tab is selected.
            buttonGuardar.IsEnabled = false;

            // Both children start with the same entity, type "PO" and the user's language, so they
            // show matching data before any search.
            ucPlantillasDeDocumentos = new UcPlantillasDeDocumentos();
            ucPlantillasDeDocumentos.EmpezarAnimacionEspera += ucPlantillasDeDocumentos_EmpezarAnimacionEspera;
            ucPlantillasDeDocumentos.TerminarAnimacionEspera += ucPlantillasDeDocumentos_TerminarAnimacionEspera;
            ucPlantillasDeDocumentos.Entidad = "PLANTILLAWORD";
            ucPlantillasDeDocumentos.Tipo = "PO";
            ucPlantillasDeDocumentos.TipoDescripcion = Translator.Translate("Presupuesto");
            ucPlantillasDeDocumentos.Idioma = UserInfo.Idioma.Idioma;
            ucPlantillasDeDocumentos.regionalizar();     
            

            ucPlantillasArchivos = new UcDocumentosAdjuntos();
            ucPlantillasArchivos.EmpezarAnimacionEspera += ucPlantillasArchivos_EmpezarAnimacionEspera;
            ucPlantillasArchivos.TerminarAnimacionEspera += ucPlantillasArchivos_TerminarAnimacionEspera;
            ucPlantillasArchivos.Tipo = "PO";
            ucPlantillasArchivos.TipoDescripcion = Translator.Translate("Presupuesto");
            ucPlantillasArchivos.Entidad = "PLANTILLAWORD";
            ucPlantillasArchivos.Idioma = UserInfo.Idioma.Idioma;    


            // Must run after both children exist, because it adds them as tab content.
            createUcTabControl();    

           
            
            
            // Left false so that the first Loaded event runs the one-time setup.
            loaded = false;            
        }
        #endregion

        #region "Generales"
        /// <summary>
        /// Copies type, language and search text from the view model into each child, then asks
        /// each one to reload. Any exception is shown in an error message box instead of being
        /// rethrown.
        /// </summary>
        private void search()
        {
            try
            {
                ucPlantillasDeDocumentos.Tipo = vm.Tipo;
                ucPlantillasDeDocumentos.Idioma = vm.Idioma;
                ucPlantillasDeDocumentos.SearchText = vm.SearchText;
                ucPlantillasDeDocumentos.loadPlantillasDeDocumentos();   

                ucPlantillasArchivos.Tipo = vm.Tipo;
                ucPlantillasArchivos.Idioma = vm.Idioma;
                ucPlantillasArchivos.SearchText = vm.SearchText;
                ucPlantillasArchivos.ReloadGrid();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.error, Constantes.InformMessageButton.OK).Show();
            }
        }
        #endregion
        #region "Tabs creacion"
        /// <summary>
        /// The first call builds the tabs. Any later call finds _tabControl already set and only
        /// reapplies the animation type, time and enabled flag from ScreenManager.
        /// </summary>
        private void createUcTabControl()
        {
            try
            {
                if (_tabControl != null)
                {
                    _tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                              ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                              ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }

                _tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                              ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                              ScreenManager.Instance.AnimacionesHabilitadas);
                _tabControl.OnTabChanged += _tabControl_OnTabChanged;
                // The order of these two addTab calls fixes the indexes 0 and 1 that
                // setSubPantallaVisible and _tabControl_OnTabChanged rely on.
                _tabControl.addTab(Translator.Translate("Plantillas BrickControl"), "datosGenerales.png", ucPlantillasDeDocumentos);
                _tabControl.addTab(Translator.Translate("Plantillas Personalizadas"), "contactos.png", ucPlantillasArchivos);

                // The custom control's Content is expected to be a Grid. If it is not, g is null,
                // Add throws, and the error box below is shown.
                Grid g = this.customControl.Content as Grid;

                g.Children.Add(_tabControl);

            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.error, Constantes.InformMessageButton.OK).Show();
            }

        }

        /// <summary>
        /// Muestra la subpantalla (solapa) que se pasa por parametro
        /// y oculta las demas.
        /// </summary>
        /// <param name="subp"></param>
        private void setSubPantallaVisible(PlantillasDeDocumentosEditViewModel.SubPantallas subp)
        {
            // Makes sure the tab control exists, or refreshes its transition settings if it
            // already does, before a tab is selected.
            createUcTabControl();
            switch (subp)
            {
                case PlantillasDeDocumentosEditViewModel.SubPantallas.Propias:
                    _tabControl.mostrarTab(0);
                    break;
                case PlantillasDeDocumentosEditViewModel.SubPantallas.Personalizadas:
                    _tabControl.mostrarTab(1);       
                    break;
            }
        }
        #endregion
        #region "Eventos"
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is added back to the visual tree. Without
                // this return, the handlers below would be attached again and every event would
                // run its handler more than once.
                if (loaded)
                {
                    return;
                }

                // Set before regionalizar, because regionalizar does nothing while loaded is
                // false.
                loaded = true;

                regionalizar();

                

                // A tutorial is offered only when ScreenId is set and has an entry in the user's
                // video map. A null map or a null ScreenId counts as no tutorial.
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                objZalvovexTextBoxBuscar.OnEnterKeyPress += new ZalvovexTextBoxFind.OnEnterKeyPressHandler(textBoxSearch_OnEnterKeyPress);
                objComboTipo.SelectionChanged += objComboTipo_SelectionChanged;
                objComboIdioma.SelectionChanged += objComboIdioma_SelectionChanged;
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.error, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Only passes the new language to the children without reloading them. The change takes
        /// effect on the next search.
        /// </summary>
        void objComboIdioma_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ucPlantillasDeDocumentos.Idioma = vm.Idioma;
            ucPlantillasArchivos.Idioma = vm.Idioma;
        }

        /// <summary>
        /// Unlike a language change, a type change passes both code and description to the children
        /// and reloads them at once.
        /// </summary>
        void objComboTipo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ucPlantillasDeDocumentos.Tipo = vm.Tipo;
            ucPlantillasDeDocumentos.TipoDescripcion = vm.TipoDescripcion;
            ucPlantillasArchivos.Tipo = vm.Tipo;
            ucPlantillasArchivos.TipoDescripcion = vm.TipoDescripcion;
            search();
        }

        void _tabControl_OnTabChanged(object sender, EventArgs e)
        {
            // Save is disabled while the first tab item is selected and enabled for the other tab.
            if (((sender as ZalvovexTabControlEntidades).Items[0] as TabItem).IsSelected)
            {
                buttonGuardar.IsEnabled = false;
            }
            else
            {
                buttonGuardar.IsEnabled = true;
            }

        }

        void textBoxSearch_OnEnterKeyPress(KeyEventArgs e)
        {
            search();
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            search();
        }

        private void buttonGuardar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Changes are saved only through the attached-files control. The first tab has no
                // save path here.
                ucPlantillasArchivos.Confirmar();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.error, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Both children write to the same IsBusy flag without keeping a count. If one child
        /// finishes while the other is still working, the flag goes false.
        /// </summary>
        private void ucPlantillasDeDocumentos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }

        private void ucPlantillasDeDocumentos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        private void ucPlantillasArchivos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }

        private void ucPlantillasArchivos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same availability check as in UserControl_Loaded. When no video is registered,
                // the click does nothing.
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton hl = new ZalvovexHyperlinkButton();
                    // If the stored address is not a valid URI, the Uri constructor throws and the
                    // error is shown as an alert.
                    hl.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hl.TargetName = "_blank";
                    hl.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.alert, Constantes.InformMessageButton.OK).Show();
            }
        }
        #endregion
        #region "Interfaz"
        /// <summary>
        /// Set by whoever opens the screen. Read both on Loaded and on the help click to look up
        /// the tutorial video.
        /// </summary>
        public string ScreenId { get; set; }
        public bool Dispose()
        {
            return true;
        }

        public String getName()
        {
            return Name;
        }

        /// <summary>
        /// Does nothing before the first load. After that, it restyles every control under Content
        /// through Estilizar.recorrerControles.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        public void cambiarAnimacionTileView()
        {
        }
        #endregion
    }
}
