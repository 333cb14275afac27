/*
 * Drives the edit screen for a purchase order: it builds the header, lines, taxes, comments,
 * extensions and additional-data panels plus two attachment panels, wires their events, and keeps
 * them in step with a view model taken from the control's resources. A loaded order is spread over
 * the sub-controls by objectToScreen, and screenToObject gathers a fresh order back from them for
 * saving, for the taxes tab and for the order total. Toolbar buttons and function keys go through
 * a change check and, when needed, a Yes/No/Cancel box whose callback saves, restarts, closes or
 * prints. The save request records its follow-up in the isClosing, isRestarting and isPrinting
 * flags, which the view model's save event reads later. Header selections update view-model fields
 * and may request an exchange rate while IsBusy is raised. Subscribers learn of results through
 * OnSaved, OnDeleted, OnClosed and OnCreateNew.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infra=Infragistics.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Translator = Utility.Translator;
using Orathor = Zalvovex.Renrerix;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraEdit : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// View model shared by every handler in this control: it holds the current selections
        /// (company, supplier, currency, date, number, project), the initial order used for change
        /// detection, and the busy flag. It raises the read, duplicate-number, save and delete
        /// events handled below, and every catch block reports its exception through its
        /// InformException property.
        /// </summary>
        private PedidoDeCompraEditViewModel vm;
        /// <summary>
        /// Set on the first Loaded event so that sub-control initialization and grid event
        /// subscriptions run only once; regionalizar also does nothing while it is false.
        /// </summary>
        private Boolean loaded;
        /// <summary>
        /// Follow-up flags written together by the private guardarPedidoDeCompra overload and read
        /// by ViewModel_OnSavePedidoDeCompra once the save comes back; there they are checked in
        /// the order closing, restarting, printing, so closing takes precedence when more than one
        /// is set.
        /// </summary>
        private Boolean isClosing;
        private Boolean isRestarting;
        /// <summary>
        /// Set only by edicionExterna; it makes closePedidoDeCompraEdit fall back to vm.Close when
        /// nobody listens to OnClosed, and it lets Dispose ask about unsaved changes.
        /// </summary>
        private Boolean isEdicionExterna;
        private Boolean isPrinting;

        /// <summary>
        /// The two attachment panels share one type and differ only in TipoAdjunto; they sit in
        /// outer tabs 1 and 2, and those indices are what mostrarTab, SetTabError, prenderTab and
        /// apagarTab receive elsewhere.
        /// </summary>
        private UserControls.UcArchivosAdjuntos ucImagenesAdjuntas;
        private UserControls.UcArchivosAdjuntos ucDocumentosAdjuntos;

        /// <summary>
        /// Sub-controls created once in the constructor and placed into the layout by
        /// createUcTabControl; the header instance is the source of most selection events handled
        /// in this class.
        /// </summary>
        private UcPedidoDeCompraEditCab ucPedidoDeCompraEditCab;
        private UcPedidoDeCompraEditLin ucPedidoDeCompraEditLin;
        private UcPedidoDeCompraEditImp ucPedidoDeCompraEditImp;
        private UcPedidoDeCompraEditCom ucPedidoDeCompraEditCom;
        private UcPedidoDeCompraEditAdditionalData ucPedidoDeCompraEditAdditionalData;
        private UcPedidoDeCompraEditAmpliacion ucPedidoDeCompraEditAmpliacion;

        /// <summary>
        /// Outer tab control created once by createUcTabControl: tab 0 holds the header and detail
        /// tabs, tab 1 the images and tab 2 the documents, in the order addTab is called.
        /// </summary>
        private Presentation.Controls.UcTabTransitionControl tabControl;
        private TabControl tabControlDetalles;
        /// <summary>
        /// Company code passed to the line and extension default setters when no company is
        /// selected yet.
        /// </summary>
        private const string DUMMY_VALUE = "Dummy";

        #region Textos para Multilenguaje
        /// <summary>
        /// These texts are translated in field initializers, once per instance when the control is
        /// constructed, so they use the language in effect at that moment.
        /// </summary>
        private string TITLE_CONFIRM = Translator.Translate("Confirmación");
        private string TITLE_INFO = Translator.Translate("Información");
        private string TITLE_ERROR = Translator.Translate("Error");
        private string MESSAGE_CONFITM = Translator.Translate("¿Desea guardar los cambios antes de continuar?");
        private string MESSAGE_DELETE = Translator.Translate("¿Desea eliminar la información del pedido?");
        private string MESSAGE_CANNOT_DELETE = Translator.Translate("El Pedido de Compra tiene recepciones asociadas, no se puede eliminar.");
        #endregion

        #region Constructores
        
        /// <summary>
        /// Constructor
        /// </summary>
        public UcPedidoDeCompraEdit()
        {
            // Must run first: the resource dictionary and the named elements used below
            // (Contenido, the toolbar buttons) exist only after the markup is loaded.
            InitializeComponent();

            // The view model is the instance declared in the control's resources rather than one
            // created here, so code-behind and markup work on the same object.
            this.vm = (PedidoDeCompraEditViewModel)this.Resources["ViewModel"];
            // ScreenId is an auto-property that nobody has set at this point of construction, so
            // the view model receives its default value; edicionExterna later assigns vm.ScreenId
            // directly.
            vm.init(this.Dispatcher, this.ScreenId);
            loaded = false;
            isClosing = false;
            isRestarting = false;
            isEdicionExterna = false;
            isPrinting = false;

            // Crear el UserControl para la cabecera
            ucPedidoDeCompraEditCab = new UcPedidoDeCompraEditCab();

            // Header wiring: each selection handler pushes the chosen value into the view model
            // and refreshes dependent controls; the company box also reacts to its raw text so
            // that clearing it resets the company.
            ucPedidoDeCompraEditCab.ucCodeDescriptionEmpresas.OnSelect  += new EventHandler(ucCodeDescriptionEmpresas_OnSelect);
            ucPedidoDeCompraEditCab.ucCodeDescriptionEmpresas.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionEmpresas_TextChanged);
            ucPedidoDeCompraEditCab.cmbDelegaciones.SelectionChanged += new SelectionChangedEventHandler(cmbDelegaciones_SelectionChanged);
            ucPedidoDeCompraEditCab.ucCodeDescriptionProveedores.OnSelect += new EventHandler(ucCodeDescriptionProveedores_OnSelect);
            ucPedidoDeCompraEditCab.ucCodeDescripcionMonedas.OnSelect += new EventHandler(ucCodeDescripcionMonedas_OnSelect);
            ucPedidoDeCompraEditCab.datePickerFechaPedido.SelectedDateChanged += new System.Windows.Controls.SelectionChangedEventHandler(datePickerFechaPedido_SelectedDateChanged);
            ucPedidoDeCompraEditCab.textBoxNumeroPedido.LostFocus += new RoutedEventHandler(textBoxNumeroPedido_LostFocus);
            ucPedidoDeCompraEditCab.ucCodeDescripcionProyecto.OnSelect += new EventHandler(ucCodeDescripcionProyecto_OnSelect);
            ucPedidoDeCompraEditCab.ucCodeDescripcionProyecto.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescripcionProyecto_TextChanged);
            ucPedidoDeCompraEditCab.ucCodeDescripcionProyecto.AutoCompleteBoxControl.LostFocus += new RoutedEventHandler(ucCodeDescripcionProyecto_LostFocus);
            // The header raises these when an exchange-rate or delivery-address request finishes;
            // both handlers clear vm.IsBusy.
            ucPedidoDeCompraEditCab.OnGetTipoDeCambio += new EventHandler(ucPedidoDeCompraEditCab_OnGetTipoDeCambio);
            ucPedidoDeCompraEditCab.OnGetDireccionDeEntrega += new EventHandler(ucPedidoDeCompraEditCab_OnGetDireccionDeEntrega);
            ucPedidoDeCompraEditCab.comboBoxProyTiposAsig.LostFocus += new RoutedEventHandler(comboBoxProyTiposAsig_LostFocus);
            ucPedidoDeCompraEditCab.ucCodeDescriptionFormaDePago.OnSelect += new EventHandler(ucCodeDescriptionFormaDePago_OnSelect);
            ucPedidoDeCompraEditCab.ucCodeDescriptionPedidoDeCompraTipo.OnSelect += new EventHandler(ucCodeDescriptionPedidoDeCompraTipo_OnSelect); 
            

            // Crear el UserControl para las líneas
            ucPedidoDeCompraEditLin = new UcPedidoDeCompraEditLin();

            // Raised by the lines control; the handler lets the header update itself against the
            // initial order.
            ucPedidoDeCompraEditLin.OnRelacionesDeshechas += new EventHandler(ucPedidoDeCompraEditLin_OnRelacionesDeshechas);

            // Crear el UserControl para la tabla de impuestos
            ucPedidoDeCompraEditImp = new UcPedidoDeCompraEditImp();

            // Crear el UserControl para la tabla de comentarios
            ucPedidoDeCompraEditCom = new UcPedidoDeCompraEditCom();

            // Crear el UserControl para la tabla de Datos Adicionales
            ucPedidoDeCompraEditAdditionalData = new UcPedidoDeCompraEditAdditionalData();

            // Packaging type lives on the additional-data panel, but its handlers write the
            // selection back through the header control and the view model.
            ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.OnSelect += new EventHandler(ucCodeDescriptionPedidoDeCompraEmbalajeTipo_OnSelect);
            ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.LostFocus += new RoutedEventHandler(ucCodeDescriptionPedidoDeCompraEmbalajeTipo_LostFocus);

            // Suscribirse a los eventos del viewModel asociado al control
            this.vm.OnReadPedidoDeCompra += new EventHandler<EventArgs>(ViewModel_OnReadPedidoDeCompra);
            this.vm.OnExistPedidoDeCompra += new EventHandler<EventArgs>(ViewModel_OnExistPedidoDeCompra);
            this.vm.OnSavePedidoDeCompra += new EventHandler<EventArgs>(ViewModel_OnSavePedidoDeCompra);
            this.vm.OnDeletePedidoDeCompra += new EventHandler<EventArgs>(ViewModel_OnDeletePedidoDeCompra);

            // Crear el UserControl para las imágenes adjuntas
            ucImagenesAdjuntas = new UserControls.UcArchivosAdjuntos("PEDIDODECOMPRA");
            // Both panels' wait animation events only switch vm.IsBusy on and off.
            ucImagenesAdjuntas.EmpezarAnimacionEspera += new EventHandler(UcArchivosAdjuntos_EmpezarAnimacionEspera);
            ucImagenesAdjuntas.TerminarAnimacionEspera += new EventHandler(UcArchivosAdjuntos_TerminarAnimacionEspera);
            ucImagenesAdjuntas.TipoAdjunto = "Imagen";

            // Crear el UserControl para los documentos adjuntos
            ucDocumentosAdjuntos = new UserControls.UcArchivosAdjuntos("PEDIDODECOMPRA");
            ucDocumentosAdjuntos.EmpezarAnimacionEspera += new EventHandler(UcArchivosAdjuntos_EmpezarAnimacionEspera);
            ucDocumentosAdjuntos.TerminarAnimacionEspera += new EventHandler(UcArchivosAdjuntos_TerminarAnimacionEspera);
            ucDocumentosAdjuntos.TipoAdjunto = "Otros";

            // Crear el UserControl para las ampliaciones
            ucPedidoDeCompraEditAmpliacion = new UcPedidoDeCompraEditAmpliacion();

            // Crear el tabControl y añadir los controles pertinentes.
            createUcTabControl();                      
        }
        #endregion

        #region EventosTabEmbalaje
        /// <summary>
        /// Evento ocurrido cuando cambia el valor de la Forma de Pago
        /// </summary>
        /// <param name="sender">CodeDescription</param>
        /// <param name="e">EventRowArg</param>
        private void ucCodeDescriptionFormaDePago_OnSelect(object sender, EventArgs e)
        {
            // Every selection handler in this class locks on the control instance, the same
            // monitor calcularImporteTotal uses, so these sections never interleave with one
            // another.
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;

                    if (codeDescription != null)
                    {
                        // Direct cast of the selected object; if it is null, reading Codigo on the
                        // next line throws, and the catch reports the exception through the view
                        // model.
                        Zalvovex.Renrerix.Core.Comunes.FormaDePago selectedFormaDePago = (Zalvovex.Renrerix.Core.Comunes.FormaDePago)codeDescription.SelectedObject;

                        // Selecting the code already stored still redraws the header information
                        // but leaves the view model untouched.
                        if (vm.FormaPagoSeleccionado == selectedFormaDePago.Codigo)
                        {
                            ucPedidoDeCompraEditCab.setFormaPagoInfo(selectedFormaDePago);
                            return;
                        }

                        // Codes are stored trimmed, so a selection with code " 30 " is stored as
                        // "30", and a null or empty code becomes String.Empty; objectToScreen
                        // normalizes the loaded code the same way, so the equality check above
                        // compares like with like.
                        vm.FormaPagoSeleccionado = String.IsNullOrEmpty(selectedFormaDePago.Codigo) ? String.Empty : selectedFormaDePago.Codigo.Trim();

                        ucPedidoDeCompraEditCab.setFormaPagoInfo(selectedFormaDePago);
                    }
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        /// <summary>
        /// Evento ocurrido cuando cambia el valor de la tabla Pedido Compra Tipos
        /// </summary>
        /// <param name="sender">CodeDescription</param>
        /// <param name="e">EventRowArg</param>
        private void ucCodeDescriptionPedidoDeCompraTipo_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    // Starts from a default instance so that, when the sender is not a
                    // CodeDescription, the header is cleared and the final assignment stores the
                    // default Codigo of an empty type.
                    Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraTipo selectedTipo = new Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraTipo();

                    CodeDescription codeDescription = sender as CodeDescription;

                    if (codeDescription != null)
                    {
                        selectedTipo = (Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraTipo)codeDescription.SelectedObject;

                        // An unchanged code only redraws the header and returns before the view
                        // model is written.
                        if (vm.PedidoDeCompraTipoSeleccionado == selectedTipo.Codigo)
                        {
                            ucPedidoDeCompraEditCab.setPedidoDeCompraTipoInfo(selectedTipo);
                            return;
                        }

                        ucPedidoDeCompraEditCab.setPedidoDeCompraTipoInfo(selectedTipo);
                    }
                    else
                        ucPedidoDeCompraEditCab.setPedidoDeCompraTipoInfo(null); 

                    // Reached both for a changed selection and for a sender that is not a
                    // CodeDescription; only the unchanged-code path has already returned.
                    vm.PedidoDeCompraTipoSeleccionado = selectedTipo.Codigo;
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        /// <summary>
        /// Evento ocurrido cuando cambia el valor del CodeDescription Código y Descripción Tipo de Embalaje
        /// </summary>
        /// <param name="sender">CodeDescription</param>
        /// <param name="e">EventRowArg</param>
        private void ucCodeDescriptionPedidoDeCompraEmbalajeTipo_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    // Default instance for the same reason as in the order-type handler: a
                    // non-CodeDescription sender ends up storing the default Codigo.
                    Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraEmbalajeTipo selectedTipo = new Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraEmbalajeTipo();

                    CodeDescription codeDescription = sender as CodeDescription;

                    if (codeDescription != null)
                    {
                        selectedTipo = (Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraEmbalajeTipo)codeDescription.SelectedObject;

                        // Same-code selection redraws through the header and returns, so the
                        // background brush below is left as it was.
                        if (vm.PedidoDeCompraEmbalajeTipoSeleccionado == selectedTipo.Codigo)
                        {
                            ucPedidoDeCompraEditCab.setPedidoDeCompraEmbalajeTipoInfo(selectedTipo);
                            return;
                        }

                        // A changed selection paints the autocomplete box with a fixed brush; the
                        // LostFocus handler below paints it white again when the text is emptied.
                        ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.AutoCompleteBoxControl.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xEF, 0xFF, 0xFF));

                        ucPedidoDeCompraEditCab.setPedidoDeCompraEmbalajeTipoInfo(selectedTipo);
                    }
                    else
                        ucPedidoDeCompraEditCab.setPedidoDeCompraEmbalajeTipoInfo(null);

                    // Stored in the same view-model field that the LostFocus handler resets to 0.
                    vm.PedidoDeCompraEmbalajeTipoSeleccionado = selectedTipo.Codigo;
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        /// <summary>
        /// Evento ocurrido al perder el foco del CodeDescription de Embalaje Tipo
        /// </summary>
        /// <param name="sender">CodeDescription</param>
        /// <param name="e">EventRoutedArgs</param>
        private void ucCodeDescriptionPedidoDeCompraEmbalajeTipo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only empty or whitespace text clears the selection; non-empty text that matches
                // nothing keeps the previous value in the view model.
                if (String.IsNullOrWhiteSpace(ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.AutoCompleteBoxControl.Text))
                {
                    ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.AutoCompleteBoxControl.Background = new SolidColorBrush(Colors.White);
                    ucPedidoDeCompraEditCab.setPedidoDeCompraEmbalajeTipoInfo(null);

                    // Zero is the value the view model holds when no packaging type is chosen.
                    vm.PedidoDeCompraEmbalajeTipoSeleccionado = 0;
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }
        #endregion

        #region Crear control inferior
        /// <summary>
        /// Public and callable more than once: the first call builds the whole layout, and later
        /// calls only reapply the animation settings.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                // On repeat calls the existing control just takes the current animation type, time
                // and enabled flag from the screen manager, so the tabs and their contents are
                // never rebuilt.
                if (this.tabControl != null)
                {
                    this.tabControl.setTransition(MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                  MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                  MenuPrincipal.Manager.ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }

                // The animation type, duration and enabled flag come from the application-wide
                // screen manager, so every edit screen shares them.
                this.tabControl = new Zalvovex.BrickControl.Presentation.Controls.UcTabTransitionControl(MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                                                                    MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                                                                    MenuPrincipal.Manager.ScreenManager.Instance.AnimacionesHabilitadas);

                // Creamos el primer tab con los datos de la cabecera y las líneas del Pedido de compra
                Grid generalGrid = new Grid();

                // Three rows: header, splitter and details.
                RowDefinition rowDefinition1 = new RowDefinition();
                RowDefinition rowDefinition2 = new RowDefinition();
                RowDefinition rowDefinition3 = new RowDefinition();

                // Header and splitter rows size to content, the splitter row keeps at least 5
                // pixels, and the details row takes what remains; with 600 pixels available and a
                // 200-pixel header, the detail tabs get 600 - 200 - 5 = 395 pixels.
                rowDefinition1.Height = new GridLength(1, GridUnitType.Auto);
                rowDefinition2.Height = new GridLength(1, GridUnitType.Auto);
                rowDefinition2.MinHeight = 5;
                rowDefinition3.Height = new GridLength(1, GridUnitType.Star);

                generalGrid.RowDefinitions.Add(rowDefinition1);
                generalGrid.RowDefinitions.Add(rowDefinition2);
                generalGrid.RowDefinitions.Add(rowDefinition3);

                // The header is wrapped in a ScrollViewer with automatic scroll bars in both
                // directions, so a tall or wide header scrolls instead of squeezing the detail
                // tabs.
                ScrollViewer cabScrollViewer = new ScrollViewer();
                cabScrollViewer.Name = "PedidoDeCompraCab";
                cabScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                cabScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                cabScrollViewer.Content = ucPedidoDeCompraEditCab;

                GridSplitter gridSplitter = new GridSplitter();
                // This name is what setLineasFocus compares against to decide whether to move
                // focus into the lines grid.
                gridSplitter.Name = "GridSplitter";
                gridSplitter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

                // Añadimos el funcionamiento del tabControl
                tabControlDetalles = new TabControl();
                tabControlDetalles.Name = "tabControlDetalles";
                // The handler refreshes the taxes tab each time index 1 becomes selected.
                tabControlDetalles.SelectionChanged += new SelectionChangedEventHandler(tabControlDetalles_SelectionChanged);

                // Each TabItem is named and given a translated header; the Content is the
                // sub-control created in the constructor.
                TabItem tabLin = new TabItem();
                tabLin.Name = "PedidoDeCompraLin";
                tabLin.Header = Translator.Translate("Líneas");
                tabLin.Content = ucPedidoDeCompraEditLin;

                TabItem tabImp = new TabItem();
                tabImp.Name = "PedidoDeCompraImp";
                tabImp.Header = Translator.Translate("Impuestos");
                tabImp.Content = ucPedidoDeCompraEditImp;


                TabItem tabCom = new TabItem();
                tabCom.Name = "PedidoDeCompraCom";
                tabCom.Header = Translator.Translate("Comentarios");
                tabCom.Content = ucPedidoDeCompraEditCom;

                TabItem tabAmpliacion = new TabItem();
                tabAmpliacion.Name = "PedidoDeCompraExtensions";
                tabAmpliacion.Header = Translator.Translate("Ampliaciones");
                tabAmpliacion.Content = ucPedidoDeCompraEditAmpliacion;

                TabItem tabAdditionalData = new TabItem();
                tabAdditionalData.Name = "PedidoDeCompraAditionalData";
                tabAdditionalData.Header = Translator.Translate("Datos Adicionales");
                tabAdditionalData.Content = ucPedidoDeCompraEditAdditionalData;

                // The order of these Add calls defines the indices other methods rely on: 0 lines,
                // 1 taxes, 2 comments, 3 extensions, 4 additional data.
                tabControlDetalles.Items.Add(tabLin);                
                tabControlDetalles.Items.Add(tabImp);
                tabControlDetalles.Items.Add(tabCom);
                tabControlDetalles.Items.Add(tabAmpliacion);
                tabControlDetalles.Items.Add(tabAdditionalData);

                // Añadimos el cabecero del pedido
                Grid.SetRow(cabScrollViewer, 0);
                // The splitter in the auto row between header and details lets the user move space
                // between them.
                Grid.SetRow(gridSplitter, 1);
                //Añadimos el tabControl con el detalle del pedido de compra
                Grid.SetRow(tabControlDetalles, 2);

                // Children must also be added to the grid; Grid.SetRow only records which row each
                // one goes to.
                generalGrid.Children.Add(cabScrollViewer);
                generalGrid.Children.Add(gridSplitter);
                generalGrid.Children.Add(tabControlDetalles);

                // Añadimos pestanya de datos generales y líneas
                tabControl.addTab(Translator.Translate("Datos Generales"),
                                  "datosGenerales.png",
                                  generalGrid);
                // Añadimos pestanya de imágenes.
                tabControl.addTab(Translator.Translate("Imágenes"),
                                    "imagenesAdjuntas.png",
                                    ucImagenesAdjuntas);
                // Añadimos la pestanya de Documentos
                tabControl.addTab(Translator.Translate("Documentos"),
                                  "documentosAdjuntos.png",
                                  ucDocumentosAdjuntos);

                // The outer tabs were added in the order general data, images, documents, which
                // gives indices 0, 1 and 2 for the tab-level calls in the rest of the class.
                this.Contenido.Children.Add(this.tabControl);

            }
            catch (Exception e)
            {
                // Layout errors are shown directly in a warning box rather than through
                // vm.InformException.
                new Presentation.Controls.ChWinZalvovexMessageBox(Translator.Translate("Error"),
                                                             e.Message,
                                                             Util.Constantes.InformMessageType.Advertencia).Show();
            }
        }
        #endregion

        #region Métodos de IUserControlManager

        #region Cargar-Descargar Evento
        /// <summary>
        /// Handles Loaded; wires the grids of the sub-controls after they have been initialized.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can be raised again when the control re-enters the visual tree, and
                // without this guard every grid handler would be subscribed once more and run
                // twice.
                if (loaded) return;

                loaded = true;

                // Called after loaded is set, because regionalizar returns immediately while the
                // flag is false.
                regionalizar();

                // Initializes the lines control and then hooks its grid: entering edit on the
                // add-new row fills in defaults, leaving edit mode repaints and recomputes the
                // total, and marking rows for deletion recomputes the total.
                this.ucPedidoDeCompraEditLin.init();
                this.ucPedidoDeCompraEditLin.GrdMgrLineas.Grid.RowEnteringEditMode += new EventHandler<Infra.Grids.BeginEditingRowEventArgs>(GridLineas_RowEnteringEditMode);
                ucPedidoDeCompraEditLin.GrdMgrLineas.Grid.RowExitedEditMode += new EventHandler<Infra.Grids.EditingRowEventArgs>(GrdLineas_RowExitedEditMode);
                this.ucPedidoDeCompraEditLin.GrdMgrLineas.AfterRowsMarkedForDeletion += new EventHandler(GrdMgrLineas_AfterRowsMarkedForDeletion);

                this.ucPedidoDeCompraEditImp.init();
                // Comments and additional data are initialized with the header's view model, so
                // they work on the header's data.
                this.ucPedidoDeCompraEditCom.init(ucPedidoDeCompraEditCab.getViewModel());
                this.ucPedidoDeCompraEditAdditionalData.init(ucPedidoDeCompraEditCab.getViewModel());
                this.ucPedidoDeCompraEditAmpliacion.init();
                // For the extensions grid only the start of row editing is hooked, to fill in
                // defaults on new rows.
                this.ucPedidoDeCompraEditAmpliacion.GrdMgrAmpliaciones.Grid.RowEnteringEditMode += new EventHandler<Infra.Grids.BeginEditingRowEventArgs>(GridAmpliacion_RowEnteringEditMode);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento ocurrido cuando una linea del grid de ampliaciones entra en modo de edición
        /// </summary>
        /// <param name="sender">Grid</param>
        /// <param name="e">BeginEditingRowEventArgs</param>
        private void GridAmpliacion_RowEnteringEditMode(object sender, Infra.Grids.BeginEditingRowEventArgs e)
        {
            // Only the add-new row receives defaults; entering edit mode on an existing extension
            // passes through untouched.
            try
            {
                if (e.Row is Infra.Grids.Primitives.AddNewRow)
                {
                    // obtenemos Código Empresa
                    string codigoEmpresa = (this.vm.EmpresaSeleccionada != null) ? vm.EmpresaSeleccionada.CodEmpresa : UcPedidoDeCompraEdit.DUMMY_VALUE;

                    // instanciamos un pedido de compra
                        // obtenemos su número correlativo de la pantalla
                    var pedidoDeCompra = new Orathor.Core.Almacenes.PedidoDeCompra();
                    // A throwaway order is filled from the header only to read NroCorrelativo from
                    // it; nothing else from it is used here.
                    this.ucPedidoDeCompraEditCab.screenToObject(ref pedidoDeCompra); // guardamos la info que hay en pantalla
                    long numeroCorrelativo = pedidoDeCompra.NroCorrelativo;

                    // Stays null when the grid has no rows, and the default setter then receives
                    // no previous extension.
                    Orathor.Core.Almacenes.PedidoDeCompraAmp pedidoDeCompraAmp = null;

                    // Obtenemos última ampliación de la coleccion de ampliaciones que hay en grid
                    Infra.Grids.XamGrid xamGrid = (Infra.Grids.XamGrid)sender;
                    // The data of the grid's last row (the most recent existing extension) is
                    // passed as the basis for the new one; the add-new row is not part of Rows.
                    if (xamGrid != null && xamGrid.Rows.Count > 0)
                    {
                        pedidoDeCompraAmp = (Orathor.Core.Almacenes.PedidoDeCompraAmp)xamGrid.Rows[xamGrid.Rows.Count - 1].Data;
                    }

                    // The extensions view model receives the current line container before
                    // defaults are applied, so the new extension can refer to the current lines.
                    this.ucPedidoDeCompraEditAmpliacion.vm.pedidoDeCompraLinContainer = this.ucPedidoDeCompraEditLin.getPedidoLineas();

                    // establecemos los valores por defecto de la linea 
                    this.ucPedidoDeCompraEditAmpliacion.setValoresPorDefecto(e.Row, codigoEmpresa, numeroCorrelativo, pedidoDeCompraAmp);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        #endregion

        #region Keyboard Event
        /// <summary>
        /// Function keys map to toolbar actions: F4 new, F5 refresh, F6 save, F7 delete, F8
        /// listing, F10 print; the handlers ignore their arguments, which is why nulls are passed,
        /// and every other key is ignored.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F4: this.buttonNuevo_Click(null, null); break;
                case Key.F5: this.buttonRefrescar_Click(null, null); break;
                case Key.F6: this.buttonSave_Click(null, null); break;
                case Key.F7: this.buttonEliminar_Click(null, null); break;
                case Key.F8: this.buttonListado_Click(null, null); break;
                case Key.F10: this.buttonImprimir_Click(null, null); break;
            }
        }
        #endregion
        #endregion

        #region ToolBar Events
        #region Guardar
        /// <summary>
        /// Toolbar save; all the checks are in the public guardarPedidoDeCompra.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            guardarPedidoDeCompra();
        }
        /// <summary>
        /// Método para guardar el pedido de compra
        /// </summary>
        public void guardarPedidoDeCompra()
        {
            // Order of checks: header lookup errors first, then full validation, then a change
            // check before anything is sent.
            try
            {
                // Primero comprobamos que no tenemos pestañas erroneas
                if (!isPedidoTipoOk() || !isFormaDePagoOk() || !isPedidoEmbalajeTipoOk())
                {
                    // A lookup box in the header or additional data with an ErrorType other than
                    // empty or "Ok" sends the user to tab 0, marks it in error and aborts before
                    // any other validation.
                    this.tabControl.mostrarTab(0);
                    this.tabControl.SetTabError(0);

                    return;
                }

                String error;
                // Saving needs both valid data and pending changes; with valid data and no
                // changes, error stays empty, so nothing happens and no box appears.
                if (isValidPedidoDeCompra(out error) && existenCambiosPorConfirmar())
                {
                    guardarPedidoDeCompra(false, false);
                }
                else if (error != String.Empty)
                {
                    // Only the text from the lines or extensions validation is shown; a header or
                    // attachment failure with no text just leaves its tab marked.
                    new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_ERROR,
                                                                 error,
                                                                 Util.Constantes.InformMessageType.Advertencia).Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Guardar con parámetros para controlar el evento que hay que ejecutar cuando vuelva el evento de guardar
        /// </summary>
        /// <param name="isClosing"></param>
        /// <param name="isRestarting"></param>
        private void guardarPedidoDeCompra(Boolean isClosing, Boolean isRestarting, Boolean isPrinting = false)
        {
            // The flags are stored before the request because the result arrives through
            // ViewModel_OnSavePedidoDeCompra, which reads them to decide whether to close,
            // restart, print or stay.
            this.isClosing = isClosing;
            this.isRestarting = isRestarting;
            this.isPrinting = isPrinting;
            // The order sent is rebuilt from the screen at this moment by screenToObject.
            this.vm.guardarPedidoDeCompra(screenToObject());
        }

        void ViewModel_OnExistPedidoDeCompra(object sender, EventArgs e)
        {
            // The view model passes the company code of the conflicting order as the sender, and
            // the header shows the error on the number field for that company.
            String codEmpresa = (String)sender;
            String error = Translator.Translate("Ya existe otro Pedido de Compra con igual Número en la Empresa seleccionada");
            this.ucPedidoDeCompraEditCab.setErrorNroPedido(codEmpresa, error);
        }

        void ViewModel_OnSavePedidoDeCompra(object sender, EventArgs e)
        {
            try
            {
                // The sender is the saved order returned by the view model.
                Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra = sender as Orathor.Core.Almacenes.PedidoDeCompra;

                // The description fields are filled only when someone listens to OnSaved, and they
                // read EmpresaSeleccionada and ProveedorSeleccionado from the view model; a null
                // selection there throws and is reported by the catch.
                if (OnSaved != null)
                {
                    pedidoDeCompra.DescrEmpresa = vm.EmpresaSeleccionada.EmpresaToString;
                    pedidoDeCompra.DescrProveedor = vm.ProveedorSeleccionado.ProveedorToString;

                    OnSaved(pedidoDeCompra, null);
                }

                // Only one follow-up runs, by precedence: closing, restarting, printing, otherwise
                // stay on the order; for example, answering Yes on the listing prompt saves with
                // isClosing set, so the screen closes here.
                if (this.isClosing) closePedidoDeCompraEdit();
                else if (this.isRestarting) restartPedidoDeCompraEdit();
                else if (this.isPrinting) imprimir();
                else
                {
                    // Staying on the order: edit mode leaves the new-order state, header and lines
                    // are marked confirmed, both attachment panels are bound to the saved order,
                    // and the attachment tabs are enabled again after habilitarEdicion(true) had
                    // disabled them.
                    habilitarEdicion(false);
                    this.ucPedidoDeCompraEditCab.setPedidoConfirmado(pedidoDeCompra);
                    this.ucPedidoDeCompraEditLin.setPedidoConfirmado();
                    this.ucImagenesAdjuntas.setToObject(pedidoDeCompra);
                    this.ucDocumentosAdjuntos.setToObject(pedidoDeCompra);
                    this.ucImagenesAdjuntas.ClearRowSelector();
                    this.ucDocumentosAdjuntos.ClearRowSelector();
                    // Mostramos los tabs de imagenes adjuntas y documentos adjuntos
                    this.tabControl.prenderTab(1);
                    this.tabControl.prenderTab(2);
                }

                // Busy is cleared after whichever branch ran; an exception in those branches skips
                // this line.
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Comprueba si existen cambios por confirmar
        /// </summary>
        /// <returns></returns>
        public Boolean existenCambiosPorConfirmar()
        {
            // Without an initial order nothing can be compared, so the control reports no changes
            // and none of the prompts appear.
            if (this.vm.PedidoDeCompraInicial == null) return false;

            // Header, lines and extensions are always asked; the attachment checks in the return
            // expression are evaluated only while no earlier operand is true.
            Boolean cambiosCabezal = this.ucPedidoDeCompraEditCab.existenCambiosEnCabezal(this.vm.PedidoDeCompraInicial, this.vm.IsNuevoPedido);
            Boolean cambiosLineas = this.ucPedidoDeCompraEditLin.existenCambiosEnLineas();
            Boolean cambiosAmpliaciones = this.ucPedidoDeCompraEditAmpliacion.existenCambiosEnAmpliaciones();

            //Comprobamos cambios en pestaña de imágenes y documentos Adjuntos
            return cambiosCabezal || cambiosLineas || this.ucImagenesAdjuntas.HasDataChanged() || this.ucDocumentosAdjuntos.HasDataChanged() || cambiosAmpliaciones;
        }

        /// <summary>
        /// Comprueba si el pedido de compra es válido
        /// </summary>
        /// <returns></returns>
        private Boolean isValidPedidoDeCompra(out String error)
        {
            // Error text starts empty, so callers can test it against String.Empty even when every
            // check passes.
            error = String.Empty;
            String errorAmpliacion = String.Empty;
            // Tab errors are cleared on the next line so that only the failures of this run stay
            // marked.
            Boolean isValid = true;

            // Limpiamos los tabs con error
            this.tabControl.ClearTabErrors();

            // Lines and extensions report separately; the lines message wins, and the extensions
            // message is used only when lines gave none, so with both failing the user sees the
            // lines text.
            Boolean isValidPedidoDeCompraLin = this.ucPedidoDeCompraEditLin.isValidPedidoLineas(out error);
            Boolean isValidPedidoDeCompraAmpliacion = this.ucPedidoDeCompraEditAmpliacion.isValidAmpliaciones(out errorAmpliacion);
            if (errorAmpliacion != String.Empty && error == String.Empty)
                error = errorAmpliacion;

            // The non-short-circuit & makes sure the header validation runs even when lines or
            // extensions already failed, so all problems in tab 0 are flagged in one pass.
            if (!(this.ucPedidoDeCompraEditCab.isValidPedidoDeCompraCab() & isValidPedidoDeCompraLin & isValidPedidoDeCompraAmpliacion))
            {
                this.tabControl.mostrarTab(0);
                this.tabControl.SetTabError(0);
                isValid = false;
            }

            // Attachment checks are independent; when images and documents both fail, tabs 1 and 2
            // are marked and the last mostrarTab call leaves tab 2 shown.
            if (this.ucImagenesAdjuntas.HasDataError())
            {
                this.tabControl.mostrarTab(1);
                this.tabControl.SetTabError(1);
                isValid = false;
            }

            if (this.ucDocumentosAdjuntos.HasDataError())
            {
                this.tabControl.mostrarTab(2);
                this.tabControl.SetTabError(2);
                isValid = false;
            }

            // True only when tab 0 and both attachment tabs passed.
            return isValid;
        }

        private bool isPedidoTipoOk()
        {
            // Empty or "Ok" counts as valid; any other ErrorType of the order-type lookup means
            // its text matched nothing usable.
            bool isValid = true;

            if (!String.IsNullOrEmpty(ucPedidoDeCompraEditCab.ucCodeDescriptionPedidoDeCompraTipo.vm.ErrorType) && ucPedidoDeCompraEditCab.ucCodeDescriptionPedidoDeCompraTipo.vm.ErrorType != "Ok")
                isValid = false;

            return isValid;
        }

        private bool isFormaDePagoOk()
        {
            // Same rule as isPedidoTipoOk, applied to the payment-method lookup.
            bool isValid = true;

            if (!String.IsNullOrEmpty(ucPedidoDeCompraEditCab.ucCodeDescriptionFormaDePago.vm.ErrorType) && ucPedidoDeCompraEditCab.ucCodeDescriptionFormaDePago.vm.ErrorType != "Ok")
                isValid = false;

            return isValid;
        }

        private bool isPedidoEmbalajeTipoOk()
        {
            // Same rule again, for the packaging-type lookup on the additional-data panel.
            bool isValid = true;

            if (!String.IsNullOrEmpty(ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.vm.ErrorType) && ucPedidoDeCompraEditAdditionalData.ucCodeDescriptionPedidoDeCompraEmbalajeTipo.vm.ErrorType != "Ok")
                isValid = false;

            return isValid;
        }
        #endregion

        #region Refrescar
        /// <summary>
        /// Evento ocurrido al pulsar el botón Recargar
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void buttonRefrescar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refresh does nothing for a new order, since there is no stored order to reload.
                if (!vm.IsNuevoPedido)
                {
                    // Without changes the stored initial order is simply read again through the
                    // view model, and the display is rebuilt in ViewModel_OnReadPedidoDeCompra.
                    if (!existenCambiosPorConfirmar())
                    {
                        this.editPedidoDeCompra(vm.PedidoDeCompraInicial);
                    }
                    else
                    {
                        // Miramos si tenemos datos en las pestañas correctos
                        String error;
                        // With changes, the user is asked only when the data validates; otherwise
                        // the order is reloaded at once and the edits are discarded.
                        if (isValidPedidoDeCompra(out error))
                        {
                            // Yes/No/Cancel prompt with No focused; the answer is handled in
                            // OnMessageBoxClosedRefrescar.
                            Presentation.Controls.ChWinZalvovexMessageBox winMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_CONFIRM,
                                                                                                                                   MESSAGE_CONFITM,
                                                                                                                                   Util.Constantes.InformMessageType.Pregunta,
                                                                                                                                   Util.Constantes.InformMessageButton.SiNoCancelar,
                                                                                                                                   Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No,
                                                                                                                                   false);

                            winMessageBox.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedRefrescar);
                            winMessageBox.Show();
                        }
                        else
                        {
                            this.editPedidoDeCompra(vm.PedidoDeCompraInicial);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Método asociado al botón Recargar para evaluar los datos cambiados en el Pedido de Compra 
        /// </summary>
        /// <param name="result"></param>
        private void OnMessageBoxClosedRefrescar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // Yes saves with no follow-up flag, so the save handler keeps the screen
                        // on the order.
                        this.guardarPedidoDeCompra(false, false);
                        break;

                    case MessageBoxResult.No:
                        // No discards the edits by reloading the initial order.
                        this.editPedidoDeCompra(vm.PedidoDeCompraInicial);
                        break;

                    case MessageBoxResult.Cancel:
                        // Cancel just returns focus to the control.
                        this.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        #endregion

        private void ucPedidoDeCompraEditLin_OnRelacionesDeshechas(object sender, EventArgs e)
        {
            // The header updates itself against the initial order when the lines control reports
            // that relations were undone.
            this.ucPedidoDeCompraEditCab.setRelacionesDeshechas(this.vm.PedidoDeCompraInicial);
        }

        #region Nuevo
        private void buttonNuevo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without pending changes the new-order request goes straight out, the detail
                // grids are rebuilt, and column visibility is reapplied.
                if (!existenCambiosPorConfirmar())
                {
                    restartPedidoDeCompraEdit();

                    // Reinitializes the lines and extensions controls.
                    actualizarColumnasEnGridDetalles();

                    // Column visibility can only be applied once the lines grid exists and has
                    // columns.
                    if (this.ucPedidoDeCompraEditLin.vm.GrdMgr != null && this.ucPedidoDeCompraEditLin.vm.GrdMgr.Grid != null && this.ucPedidoDeCompraEditLin.vm.GrdMgr.Grid.Columns != null && this.ucPedidoDeCompraEditLin.vm.GrdMgr.Grid.Columns.Count > 0)
                        this.ucPedidoDeCompraEditLin.vm.ShowHideColumns();
                }
                else
                {
                    // Pending changes: the user chooses between saving and restarting (Yes),
                    // restarting without saving (No), or cancelling.
                    Presentation.Controls.ChWinZalvovexMessageBox winMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_CONFIRM,
                                                                                                                           MESSAGE_CONFITM,
                                                                                                                           Util.Constantes.InformMessageType.Pregunta,
                                                                                                                           Util.Constantes.InformMessageButton.SiNoCancelar,
                                                                                                                           Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No,
                                                                                                                           false);

                    winMessageBox.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedNueva);
                    winMessageBox.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Método asociado al botón Nuevo para evaluar los datos cambiados en el Pedido de Compra 
        /// </summary>
        /// <param name="result"></param>
        private void OnMessageBoxClosedNueva(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        String error;
                        // The data is validated before saving, and the save carries isRestarting,
                        // so a successful save calls restartPedidoDeCompraEdit from the save
                        // handler.
                        if (isValidPedidoDeCompra(out error))
                        {
                            guardarPedidoDeCompra(false, true);
                        }
                        else if (error != String.Empty)
                        {
                            // Invalid data with an error text shows a warning and stays on the
                            // current order; invalid data without text does nothing visible.
                            new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_ERROR,
                                                                         error,
                                                                         Util.Constantes.InformMessageType.Advertencia).Show();
                        }
                        break;

                    case MessageBoxResult.No:
                        // No restarts without saving.
                        this.restartPedidoDeCompraEdit();
                        break;

                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Reinicia la edición de pedido de compra.
        /// </summary>
        private void restartPedidoDeCompraEdit()
        {
            // The current company is passed as the sender so the subscriber can use it for the new
            // order; with no subscriber nothing happens.
            if (OnCreateNew != null)
                OnCreateNew(this.vm.EmpresaSeleccionada, null);
        }

        #endregion

        #region Eliminar
        /// <summary>
        /// Evento ocurrido al pulsar el botón Eliminar
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Si es un nuevo pedido, simplemente cerramos la pantalla
                if (vm.IsNuevoPedido && !existenCambiosPorConfirmar())
                {
                    closePedidoDeCompraEdit();
                }
                // Si no, verificamos que el pedido no este asociado a una recepción antes de preguntar si quiere eliminarlo
                else if (this.vm.PedidoDeCompraInicial.todasLineasTotPendiente())
                {
                    // Deletion is offered only when todasLineasTotPendiente holds on the initial
                    // order; otherwise the information box below is shown. A new order with
                    // changes also reaches this check, on the blank order created by
                    // habilitarEdicion(true).
                    Presentation.Controls.ChWinZalvovexMessageBox winMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_CONFIRM,
                                                                                                                           MESSAGE_DELETE,
                                                                                                                           Util.Constantes.InformMessageType.Pregunta,
                                                                                                                           Util.Constantes.InformMessageButton.SiNo,
                                                                                                                           Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.Si,
                                                                                                                           false);

                    // The answer is handled in OnMessageBoxClosedEliminar.
                    winMessageBox.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedEliminar);
                    winMessageBox.Show();
                }
                else
                {
                    // Shown when the initial order does not pass todasLineasTotPendiente.
                    new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_INFO,
                                                                 MESSAGE_CANNOT_DELETE,
                                                                 Util.Constantes.InformMessageType.Info).Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Método asociado al botón Eliminar para evaluar el borrado del Pedido de Compra 
        /// </summary>
        /// <param name="result"></param>
        private void OnMessageBoxClosedEliminar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // A new order has never been stored, so Yes only closes the screen; a
                        // stored order is deleted through the view model, and the result arrives
                        // in ViewModel_OnDeletePedidoDeCompra.
                        if (this.vm.IsNuevoPedido)
                            closePedidoDeCompraEdit();
                        else
                            this.vm.eliminarPedidoDeCompra(this.vm.PedidoDeCompraInicial);
                        break;

                    case MessageBoxResult.No:
                        this.Focus();
                        break;
                }

                // Focus returns to the control whatever the answer.
                this.Focus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        void ViewModel_OnDeletePedidoDeCompra(object sender, EventArgs e)
        {
            try
            {
                // The deleted order is passed as the sender to OnDeleted subscribers, then the
                // screen closes.
                if (this.OnDeleted != null)
                    this.OnDeleted(sender as Orathor.Core.Almacenes.PedidoDeCompra, null);

                closePedidoDeCompraEdit();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        #endregion

        #region Listado
        /// <summary>
        /// Evento ocurrido al pulsar el botón Listado
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void buttonListado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Listing leaves the screen; without changes it closes at once.
                if (!existenCambiosPorConfirmar())
                {
                    closePedidoDeCompraEdit();
                }
                else
                {
                    // Pending changes: Yes saves then closes, No closes without saving, Cancel
                    // stays.
                    Presentation.Controls.ChWinZalvovexMessageBox winMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_CONFIRM,
                                                                                                                           MESSAGE_CONFITM,
                                                                                                                           Util.Constantes.InformMessageType.Pregunta,
                                                                                                                           Util.Constantes.InformMessageButton.SiNoCancelar,
                                                                                                                           Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No,
                                                                                                                           false);

                    winMessageBox.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedVolver);
                    winMessageBox.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Método asociado al botón Cerrar para evaluar los datos cambiados en el Pedido de Compra 
        /// </summary>
        /// <param name="result"></param>
        private void OnMessageBoxClosedVolver(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        String error;
                        // The save carries isClosing, so the screen closes only after the save
                        // handler runs; invalid data keeps the screen open.
                        if (isValidPedidoDeCompra(out error))
                        {
                            guardarPedidoDeCompra(true, false);
                        }
                        else if (error != String.Empty)
                        {
                            new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_ERROR,
                                                                         error,
                                                                         Util.Constantes.InformMessageType.Advertencia).Show();
                        }
                        break;

                    case MessageBoxResult.No:
                        // No closes and discards the edits.
                        closePedidoDeCompraEdit();
                        break;

                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch(Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Cierra la edición del Pedido de Compra
        /// </summary>
        private void closePedidoDeCompraEdit()
        {
            // An OnClosed subscriber takes precedence; only with none and in external edit mode
            // does the view model close itself, and in any other case nothing happens.
            if (OnClosed != null)
            {
                OnClosed(this, null);
            }
            else if (this.isEdicionExterna)
            {
                this.vm.Close();
            }
        }
        #endregion
        #endregion // ToolBar Events

        #region CodeDescription Events
        private void ucCodeDescriptionEmpresas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;

                    if (codeDescription != null)
                    {
                        // The company color is applied before the same-company check, so
                        // reselecting the current company still repaints it.
                        Orathor.Core.Comunes.EmpresaBCtl selectedEmpresa = (Orathor.Core.Comunes.EmpresaBCtl)codeDescription.SelectedObject;
                        this.ucPedidoDeCompraEditCab.setEmpresaColor(selectedEmpresa.ColorEmpresa);

                        // Reselecting the same company code stops here, which skips updating the
                        // detail keys and requesting a new exchange rate.
                        if (this.vm.EmpresaSeleccionada != null && selectedEmpresa != null && this.vm.EmpresaSeleccionada.CodEmpresa == selectedEmpresa.CodEmpresa)
                            return;

                        this.vm.EmpresaSeleccionada = selectedEmpresa;

                        this.ucPedidoDeCompraEditCab.setEmpresaInfo(selectedEmpresa);

                        // Lines and extensions take their key values from the company, so they are
                        // updated before the exchange rate is requested.
                        this.actualizarValoresClaveEnDetalles();

                        // The exchange rate is requested again because it is tied to the company.
                        this.getTipoDeCambio();
                    }
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        private void ucCodeDescriptionEmpresas_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only an emptied box clears the company; partial text leaves the current
                // selection. Clearing also resets the branch to 0, refreshes the detail keys and
                // requests the exchange rate again.
                if (String.IsNullOrWhiteSpace(this.ucPedidoDeCompraEditCab.ucCodeDescriptionEmpresas.AutoCompleteBoxControl.Text))
                {
                    this.ucPedidoDeCompraEditCab.setEmpresaColor(Colors.White);
                    this.vm.EmpresaSeleccionada = null;
                    this.vm.DelegacionSeleccionada = 0;
                    this.ucPedidoDeCompraEditCab.setEmpresaInfo(null);

                    this.actualizarValoresClaveEnDetalles();

                    this.getTipoDeCambio();
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        private void ucCodeDescriptionProveedores_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;

                    if (codeDescription != null)
                    {
                        Orathor.Core.Terceros.ProveedorBCtl selectedProveedor = (Orathor.Core.Terceros.ProveedorBCtl)codeDescription.SelectedObject;

                        // Reselecting the same supplier still redraws the header and, for a new
                        // order, reapplies the supplier-based defaults before returning.
                        if (this.vm.ProveedorSeleccionado != null && selectedProveedor != null && this.vm.ProveedorSeleccionado.Codigo == selectedProveedor.Codigo)
                        {
                            this.ucPedidoDeCompraEditCab.setProveedorInfo(selectedProveedor);

                            if (vm.IsNuevoPedido)
                                this.asignarValoresPorDefecto();

                            return;
                        }

                        // A different supplier is stored and shown; defaults such as currency are
                        // applied only while the order is new.
                        this.vm.ProveedorSeleccionado = selectedProveedor;

                        this.ucPedidoDeCompraEditCab.setProveedorInfo(selectedProveedor);

                        if (vm.IsNuevoPedido)
                            this.asignarValoresPorDefecto();
                    }
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        #region Número pedido
        /// <summary>
        /// Evento ocurrido cuando se pierde el foco en el textbox (NroPedido)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxNumeroPedido_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the other handlers, the lock here wraps the try block.
            lock (this)
            {
                try
                {
                    TextBox textBox = sender as TextBox;

                    if (textBox != null)
                    {
                        String numeroPedido = textBox.Text;

                        // An unchanged number leaves the view model and lines untouched.
                        if (this.vm.NroPedidoSeleccionado == numeroPedido)
                            return;

                        this.vm.NroPedidoSeleccionado = numeroPedido;

                        // The lines control also receives the number.
                        this.ucPedidoDeCompraEditLin.NroPedido = numeroPedido;
                    }
                }
                catch (Exception exception)
                {
                    this.vm.InformException = exception;
                }
            }
        }
        #endregion
        /// <summary>
        /// Evento ocurrido cuando se cambia la moneda en el cabecero del pedido de compra
        /// </summary>
        /// <param name="sender">CodeDescription</param>
        /// <param name="e">EventRowArg</param>
        private void ucCodeDescripcionMonedas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;

                    if (codeDescription != null)
                    {
                        Orathor.Core.Comunes.Moneda selectedMoneda = (Orathor.Core.Comunes.Moneda)codeDescription.SelectedObject;

                        // Reselecting the stored currency only redraws it in the header.
                        if (this.vm.MonedaSeleccionada == selectedMoneda.Codigo)
                        {
                            // Restauramos la moneda en el control
                            ucPedidoDeCompraEditCab.setMonedaInfo(selectedMoneda);

                            return;
                        }

                        this.vm.MonedaSeleccionada = selectedMoneda.Codigo;

                        ucPedidoDeCompraEditCab.setMonedaInfo(selectedMoneda);

                        // Returning to the initial order's currency restores its original exchange
                        // rate instead of asking for a new one; for example, with an initial
                        // currency A, switching to B requests a rate, and switching back to A
                        // restores the stored one.
                        if (this.vm.PedidoDeCompraInicial.CodMoneda == this.vm.MonedaSeleccionada)
                            this.ucPedidoDeCompraEditCab.setTipoCambioInicio(this.vm.PedidoDeCompraInicial);
                        else
                            this.getTipoDeCambio();
                    }
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        #region Control Proyectos
        private void ucCodeDescripcionProyecto_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;

                    // Only a selected object of the project type is handled; anything else leaves
                    // the project fields as they were.
                    if (codeDescription != null && codeDescription.SelectedObject is Orathor.Core.PresupuestosObra.Obras.ObraBCtl)
                    {
                        Orathor.Core.PresupuestosObra.Obras.ObraBCtl selectedObra = (Orathor.Core.PresupuestosObra.Obras.ObraBCtl)codeDescription.SelectedObject;

                        this.vm.ProyectoUsr = selectedObra.ObrCodM;
                        // The budget is reset, then set to the first budget whose ObrTPreCos is
                        // true; a project without one leaves it empty.
                        this.vm.Presupuesto = string.Empty;
                        foreach (var presupuesto in selectedObra.Presupuestos)
                        {
                            if (presupuesto.ObrTPreCos == true)
                            {
                                this.vm.Presupuesto = presupuesto.TPreCod;
                                break;
                            }
                        }

                        // The project code is written only when it differs from the stored one.
                        if (this.vm.ProyectoSeleccionado != selectedObra.Codigo)
                            this.vm.ProyectoSeleccionado = selectedObra.Codigo;
                    }
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        private void ucCodeDescripcionProyecto_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Emptying the project box clears the project, its user code and its budget
                // together; the line defaults read them later.
                if (String.IsNullOrWhiteSpace(this.ucPedidoDeCompraEditCab.ucCodeDescripcionProyecto.AutoCompleteBoxControl.Text))
                {
                    this.vm.ProyectoSeleccionado = string.Empty;
                    this.vm.ProyectoUsr = string.Empty;
                    this.vm.Presupuesto = string.Empty;
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        private void ucCodeDescripcionProyecto_LostFocus(object sender, RoutedEventArgs e)
        {
            // When the header's project assignment types are not enabled, leaving the project box
            // tries to move focus into the lines.
            if (!ucPedidoDeCompraEditCab.isEnabledTiposProyectos()) 
                    this.setLineasFocus();
        }
        #endregion

        #region Fecha Pedido
        /// <summary>
        /// Evento ocurrido cuando se produce el cambio de la fecha en el Cabecera del PeidoCompra
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datePickerFechaPedido_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                lock (this)
                {
                    Presentation.Controls.ZalvovexDatePicker datePicker = sender as Presentation.Controls.ZalvovexDatePicker;

                    if (datePicker != null)
                    {
                        // The date stored in the view model and pushed to header and lines comes
                        // from SelectedValueDate.
                        DateTime fechaPedido = datePicker.SelectedValueDate;

                        // The same date again stops here and requests no exchange rate.
                        if (this.vm.FechaSeleccionada == fechaPedido)
                            return;

                        this.vm.FechaSeleccionada = fechaPedido;

                        ucPedidoDeCompraEditCab.setFechaPedido(fechaPedido);
                        this.ucPedidoDeCompraEditLin.FechaPedido = fechaPedido;

                        // The exchange rate depends on the date, so a new one is requested.
                        getTipoDeCambio();
                    }
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }
        #endregion
        #endregion // CodeDescription Events

        #region ComboBox Proyecto Tipo Asignacion Events

        private void comboBoxProyTiposAsig_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the assignment-type combo tries to move focus into the lines.
            this.setLineasFocus();
        }
        #endregion // ComboBox Proyecto Tipo Asignacion Events

        #region Eventos XamGrid-Pedido líneas
        private void GridLineas_RowEnteringEditMode(object sender, Infra.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row receives defaults; existing lines are edited as they are.
                if (e.Row is Infra.Grids.Primitives.AddNewRow)
                {
                    // obtenemos Código Empresa
                    String codigoEmpresa = (this.vm.EmpresaSeleccionada != null) ? this.vm.EmpresaSeleccionada.CodEmpresa : UcPedidoDeCompraEdit.DUMMY_VALUE;

                    // obtenemos su moneda base
                    String codigoMoneda = (this.vm.EmpresaSeleccionada != null) ? this.vm.EmpresaSeleccionada.MonedaLegal : String.Empty;

                    // obtenemos su tipo Iva
                    String codigoTipoIva = (this.vm.ProveedorSeleccionado != null) ? this.vm.ProveedorSeleccionado.IvaDefecto : String.Empty;

                    // por defecto instanciamos un pedido, por si en la edicion externa se accede aqui antes de guardar los datos en el viewmodel
                    // por si el pedido de compra es null, no habrá ningún problema
                    Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra = new Orathor.Core.Almacenes.PedidoDeCompra(); 

                    /// recogemos los valores actuales de la pantalla para el pedido
                    this.ucPedidoDeCompraEditCab.screenToObject(ref pedidoDeCompra);

                    /// Aplicamos reglas a la nueva línea en función del módulo al que está asociada
                    String pedidoTipoProyecto = "AE"; // 'AE' (almacén exterior) por defecto

                    // Line project type: with no project in the header it stays "AE"; with a
                    // project it is "AO" when EsAlmacenDeProyecto is set and "OB" otherwise, so a
                    // header with a project but no project warehouse gives new lines type "OB".
                    String codigoProyecto = String.Empty;
                    String codigoUsrProyecto = String.Empty;
                    String codigoPresupuesto = string.Empty;

                    if (!String.IsNullOrWhiteSpace(pedidoDeCompra.CodProyecto))
                    {
                        // si es almacén propio de proyecto -> 'AO'
                        pedidoTipoProyecto = (pedidoDeCompra.EsAlmacenDeProyecto) ? "AO" : "OB"; 

                        // asociar al mismo número de proyecto y presupuesto que la cabecera del pedido
                        codigoProyecto = pedidoDeCompra.CodProyecto;
                        // The project user code and the budget come from the view model, filled by
                        // the project selection handler, and not from the screen object.
                        codigoUsrProyecto = vm.ProyectoUsr;

                        // Obtener el presupuesto general del proyecto
                        codigoPresupuesto = vm.Presupuesto;
                    }

                    /// recupero la última línea cliqueada en edición
                    Orathor.Core.Almacenes.PedidoDeCompraLin pedidoDeCompraLin = null;

                    // Obtenemos última línea de la coleccion de líneas que hay en grid
                    Infra.Grids.XamGrid xamGrid = (Infra.Grids.XamGrid)sender;
                    // The last existing line is passed so that the new line can take values from
                    // it; with an empty grid null is passed.
                    if (xamGrid != null && xamGrid.Rows.Count > 0)
                    {
                        pedidoDeCompraLin = (Orathor.Core.Almacenes.PedidoDeCompraLin)xamGrid.Rows[xamGrid.Rows.Count - 1].Data;
                    }

                    // establecemos los valores por defecto de la linea 
                    this.ucPedidoDeCompraEditLin.setValoresPorDefecto(e.Row, codigoEmpresa, codigoMoneda, codigoTipoIva, pedidoDeCompraLin,
                                                                      pedidoTipoProyecto, codigoProyecto, codigoUsrProyecto, codigoPresupuesto);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        #endregion // Eventos XamGrid-Pedido líneas

        #region TabControl Events
        /// <summary>
        /// Evento ocurrido cuando se cambia de tab en el control (TabControlDetalles)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControlDetalles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Each time the taxes tab is selected the taxes are recomputed from a full
                // snapshot of the screen, so they reflect unsaved edits; rePaintEditedGrid relies
                // on this.
                if (tabControlDetalles.SelectedIndex == 1) // es la pestaña de impuestos
                {
                    Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra = screenToObject();
                    this.ucPedidoDeCompraEditImp.objectToScreen(pedidoDeCompra);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        #endregion // TabControl Events

        #region Tareas derivadas
        /// <summary>
        /// Focus En el control de Líneas
        /// </summary>        
        private void setLineasFocus()
        {
            try
            {
                // Focus moves into the lines only when the element that has focus is the splitter
                // named "GridSplitter"; a focused element that is not a FrameworkElement makes the
                // cast null and the name read throws, which the catch reports.
                if (Keyboard.FocusedElement != null && (Keyboard.FocusedElement as FrameworkElement).Name == "GridSplitter")
                    this.ucPedidoDeCompraEditLin.setFocus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método para asignar unos valores por defecto a Pedidos de Compra
        /// </summary>
        private void asignarValoresPorDefecto()
        {
            // Currency preference: the supplier's MonedaLegal, otherwise the company's, otherwise
            // empty; a supplier with a blank value falls through to the company's code.
            String codigoMoneda = String.Empty;
            if (this.vm.ProveedorSeleccionado != null && !String.IsNullOrWhiteSpace(this.vm.ProveedorSeleccionado.MonedaLegal))
                codigoMoneda = this.vm.ProveedorSeleccionado.MonedaLegal;

            if (codigoMoneda == String.Empty && this.vm.EmpresaSeleccionada != null && !String.IsNullOrWhiteSpace(this.vm.EmpresaSeleccionada.MonedaLegal))
                codigoMoneda = this.vm.EmpresaSeleccionada.MonedaLegal;

            // The header applies its defaults with the chosen currency code.
            this.ucPedidoDeCompraEditCab.asignarValoresPorDefecto(codigoMoneda);
        }

        /// <summary>
        /// Método para actualizar los campos 'codigoUsuario' de todas las líneas del pedido según el valor de los campos que dependen de el en las lineas del pedido (codEmpresa en este caso)
        /// </summary>
        private void actualizarValoresClaveEnDetalles()
        {
            // actualizamos las claves de líneas y ampliaciones de detalles
            this.ucPedidoDeCompraEditLin.actualizarValoresClaveEnLineas(this.vm.EmpresaSeleccionada);

            // The extensions view model is given the current line container before its keys are
            // updated, so its update works on the current lines.
            this.ucPedidoDeCompraEditAmpliacion.vm.pedidoDeCompraLinContainer = this.ucPedidoDeCompraEditLin.getPedidoLineas();
            this.ucPedidoDeCompraEditAmpliacion.actualizarValoresClaveEnLineas(this.vm.EmpresaSeleccionada);
        }

        /// <summary>
        /// Método para actualizar las columnas de cada grid de detalle
        /// </summary>
        private void actualizarColumnasEnGridDetalles()
        {
            // actualizamos las grids creadas en las pestañas de detalles
            this.ucPedidoDeCompraEditLin.init();

            // Reinitializes the extensions grid after the lines grid.
            this.ucPedidoDeCompraEditAmpliacion.init();
        }

        /// <summary>
        /// Método para realizar la llamada de consulta de obtención del tipo de cambio
        /// </summary>
        private void getTipoDeCambio()
        {
            try
            {
                // No new request starts while the control is busy; otherwise busy takes the
                // header's return value, and OnGetTipoDeCambio clears it when the answer arrives.
                if (!this.vm.IsBusy)
                    this.vm.IsBusy = ucPedidoDeCompraEditCab.getTipoDeCambio(this.vm.IsNuevoPedido, this.vm.MonedaSeleccionada, this.vm.PedidoDeCompraInicial.CodMoneda);
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        /// <summary>
        /// Evento ocurrido cuando se recibe el tipo de cambio solicitado
        /// </summary>
        /// <param name="sender">UcPedidoDeCompraEditCab</param>
        /// <param name="e">EventArgs</param>
        void ucPedidoDeCompraEditCab_OnGetTipoDeCambio(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    // The sender carries the exchange rate; its Valor is passed to the lines, and
                    // any other sender only ends the busy state.
                    if (sender is Orathor.Core.Comunes.TipoCambio)
                    {
                        this.ucPedidoDeCompraEditLin.setTipoCambio((sender as Orathor.Core.Comunes.TipoCambio).Valor);
                    }
                    this.vm.IsBusy = false;
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        /// <summary>
        /// Evento ocurrido cuando se sale de un modo de edición de una fila
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdLineas_RowExitedEditMode(object sender, Infra.Grids.EditingRowEventArgs e)
        {
            // Repainting moves the detail tabs to taxes and back, which refreshes the taxes, and
            // then the header total is recomputed.
            this.rePaintEditedGrid();
            this.calcularImporteTotal(); // recalcular el listView del total Importes Pedido Compra
        }

        /// <summary>
        /// Evento ocurrido cuando se han marcado líneas para borrar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgrLineas_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // Rows marked for deletion also change the total.
            this.calcularImporteTotal(); // recalcular el listView del total Importes Pedido Compra
        }

        /// <summary>
        /// Método para calcular el total del pedido
        /// </summary>
        private void calcularImporteTotal()
        {
            try
            {
                lock (this)
                {
                    // The total is computed from a fresh snapshot of the whole screen by the taxes
                    // control and then shown in the header.
                    Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra = screenToObject();
                    Decimal importeTotal = this.ucPedidoDeCompraEditImp.calcularTotal(pedidoDeCompra);
                    this.ucPedidoDeCompraEditCab.setImporteTotal(importeTotal);
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }
        #endregion

        #region Eventos del Combo Delegaciones
        /// <summary>
        /// Evento ocurrido cuando hay un cambio en el combo de delegaciones
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbDelegaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only a newly added item is handled; an event that only removes a selection
                // leaves the stored branch as it was.
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // An added item that is not a branch stores 0, the same value the company text
                    // handler uses for no branch.
                    Orathor.Core.Comunes.Delegacion delegacion = e.AddedItems[0] as Orathor.Core.Comunes.Delegacion;

                    // si hay algún tipo de bind, guardamos el codigo de la delegación en el campo del vm
                    this.vm.DelegacionSeleccionada = (delegacion != null) ? delegacion.Codigo : 0;
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }
        #endregion // Eventos del Combo Delegaciones

        #region Tareas dependientes de webService

        private void getDireccionDeEntrega()
        {
            try
            {
                // Mostramos la animación de espera
                if (!this.vm.IsBusy)
                    this.vm.IsBusy = true;

                ucPedidoDeCompraEditCab.getDireccionDeEntrega();
            }
            catch (Exception exception)
            {
                this.vm.IsBusy = false;
                this.vm.InformException = exception;
            }
        }

        private void ucPedidoDeCompraEditCab_OnGetDireccionDeEntrega(object sender, EventArgs e)
        {
            // Busy is cleared whatever the outcome; an exception passed as the sender is reported,
            // and line column visibility is then reapplied once the grid has columns.
            this.vm.IsBusy = false;

            if (sender is Exception)
                this.vm.InformException = sender as Exception;

            if (this.ucPedidoDeCompraEditLin.vm.GrdMgr != null && this.ucPedidoDeCompraEditLin.vm.GrdMgr.Grid != null && this.ucPedidoDeCompraEditLin.vm.GrdMgr.Grid.Columns != null && this.ucPedidoDeCompraEditLin.vm.GrdMgr.Grid.Columns.Count > 0)
                this.ucPedidoDeCompraEditLin.vm.ShowHideColumns();
        }
        #endregion

        #region Eventos Adjuntos
        private void UcArchivosAdjuntos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            // Both attachment panels drive the same busy flag, so either one's wait animation
            // switches the whole control busy or not busy.
            vm.IsBusy = true;
        }
        private void UcArchivosAdjuntos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }
        #endregion
        /// <summary>
        /// Prepara el control para la edición externa del pedido
        /// </summary>
        public void edicionExterna(String screenId)
        {
            this.isEdicionExterna             = true;
            this.ScreenId                     = screenId;
            this.vm.ScreenId                  = screenId;

            this.buttonNuevo.IsEnabled        = false;
            this.buttonEliminar.IsEnabled     = false;
            this.buttonListado.IsEnabled      = false;

            this.vm.IsNuevoPedido             = false;
        }

        #region Métodos de Impresion
        /// <summary>
        /// Evento ocurrido al pulsar el botón Imprimir
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void buttonImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Primero comprobamos que no tenemos pestañas erroneas
                if (!isPedidoTipoOk() || !isFormaDePagoOk() || !isPedidoEmbalajeTipoOk())
                {
                    this.tabControl.mostrarTab(0);
                    this.tabControl.SetTabError(0);

                    return;
                }

                String error;
                // Printing uses the same pre-checks as saving; with pending changes it saves first
                // with isPrinting so the save handler prints, and without changes it prints
                // straight away.
                if (isValidPedidoDeCompra(out error))
                {
                    if (existenCambiosPorConfirmar())
                    {
                        this.guardarPedidoDeCompra(false, false, true);
                    }
                    else
                    {
                        imprimir();
                    }
                }
                else if (error != String.Empty)
                {
                    new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_ERROR,
                                                                 error,
                                                                 Util.Constantes.InformMessageType.Advertencia).Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Crea la ventana hija de imprimir con los datos del Pedido de Compra
        /// </summary>
        private void imprimir()
        {
            try
            {
                // Printing uses the keys of the initial order (company, document type, correlative
                // number) in a child window; with no initial order nothing is shown.
                if (this.vm.PedidoDeCompraInicial != null)
                {
                    UserControls.UcImprimirPlantillas ucImpPlantilla = new UserControls.UcImprimirPlantillas();
                    ucImpPlantilla.initPedidoDeCompra(this.vm.PedidoDeCompraInicial.CodEmpresa,
                                                      this.vm.PedidoDeCompraInicial.TipoDocumento,
                                                      this.vm.PedidoDeCompraInicial.NroCorrelativo);

                    new ControlesPersonalizados.ZalvovexChildWindow(Translator.Translate("Imprimir Pedido de Compra"), ucImpPlantilla).Show();
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }
        #endregion

        /// <summary>
        /// Método que cambia de pestaña, en lugar de pasar de la actual a la siguiente cambia a la siguiente y vuelve a la anterior
        /// </summary>
        private void rePaintEditedGrid()
        {
            // Selecting taxes makes tabControlDetalles_SelectionChanged recompute them, and
            // switching back returns the user to the lines; when the taxes tab is already
            // selected, setting index 1 again changes nothing and only the second assignment takes
            // effect.
            tabControlDetalles.SelectedIndex = 1;
            tabControlDetalles.SelectedIndex = 0;
        }

        #region Activación o Desactivación de los steps basicos

        /// <summary>
        /// Habilita la edición o activa una nueva línea
        /// </summary>
        /// <param name="isNuevoPedido"></param>
        public void habilitarEdicion(Boolean isNuevoPedido)
        {
            // Guardamos en el viewmodel si estamos o no en una nueva línea
            this.vm.IsNuevoPedido = isNuevoPedido;

            // si estoy en nueva linea apago las tabs Adjuntos
            if (isNuevoPedido)
            {
                // A new order has no stored attachments, so both attachment tabs are disabled and
                // old tab errors are cleared.
                this.tabControl.apagarTab(1);
                this.tabControl.apagarTab(2);
                this.tabControl.ClearTabErrors();

                // A blank initial order becomes the reference for change detection and for loading
                // the empty attachment grids.
                this.vm.PedidoDeCompraInicial = new Orathor.Core.Almacenes.PedidoDeCompra();

                this.ucPedidoDeCompraEditCab.habilitarEdicion(true);

                // Creamos un grid en blanco en caso de queramos añadir imágenes.
                this.ucImagenesAdjuntas.LoadGrid(this.vm.PedidoDeCompraInicial);
                this.ucDocumentosAdjuntos.LoadGrid(this.vm.PedidoDeCompraInicial);
            }
            // si ya no estoy activo el step de nueva linea
            else
            {
                // Outside new-order mode the header only switches off its new-order editing.
                this.ucPedidoDeCompraEditCab.habilitarEdicion(false);
            }
        }
        #endregion

        #region Métodos Públicos

        public void setEmpresaBCtl(Orathor.Core.Comunes.EmpresaBCtl empresaBCtl)
        {
            // A null company is ignored and nothing changes.
            if (empresaBCtl != null)
            {
                this.vm.EmpresaSeleccionada = empresaBCtl;
                ucPedidoDeCompraEditCab.setCodigoEmpresaBCtl(empresaBCtl.CodEmpresa);
                this.ucPedidoDeCompraEditCab.setEmpresaInfo(empresaBCtl);

                // si aun nadie ha tocado la grid
                if (!ucPedidoDeCompraEditLin.existeEmpresaBCtl())
                    this.ucPedidoDeCompraEditLin.setEmpresaInfo(empresaBCtl);

                // Extensions take the current line container and then update their key values to
                // the given company.
                ucPedidoDeCompraEditAmpliacion.vm.pedidoDeCompraLinContainer = this.ucPedidoDeCompraEditLin.getPedidoLineas();
                ucPedidoDeCompraEditAmpliacion.vm.actualizarValoresClaveEnAmpliaciones(empresaBCtl);
            }
        }

        public void setTiposIva(Orathor.Core.BusinessContainer<Orathor.Core.Comunes.TipoIva> tiposIvaContainer)
        {
            // Kept in the view model as well so that ViewModel_OnReadPedidoDeCompra can pass the
            // same tax types to the taxes control after each read.
            vm.TiposIva = tiposIvaContainer;
            this.ucPedidoDeCompraEditImp.setTiposIva(tiposIvaContainer);
        }

        /// <summary>
        /// Método para editar un pedido de compra a partir de sus claves.
        /// Genera una llamada que responde el evento 'ViewModel_OnReadPedidoDeCompra',
        /// por lo tanto se asegura que se rompa la espera (storyboard) y se obtenga el pedido de compra.
        /// </summary>
        /// <param name="codEmpresa">codigo de empresa del pedido</param>
        /// <param name="tipoDocumento">tipo de documento del pedido de compra</param>
        /// <param name="nroPedido">numero de pedido de compra</param>
        public void editPedidoDeCompra(string codEmpresa, string tipoDocumento, String nroPedido)
        {
            // The result arrives through ViewModel_OnReadPedidoDeCompra.
            this.vm.editPedidoDeCompra(codEmpresa, tipoDocumento, nroPedido);
        }

        /// <summary>
        /// Método para editar un pedido de compra.
        /// Genera una llamada que responde el evento 'ViewModel_OnReadPedidoDeCompra',
        /// por lo tanto se asegura que se rompa la espera (storyboard) y se obtenga el pedido de compra.
        /// </summary>
        /// <param name="pedidoDeCompra"></param>
        public void editPedidoDeCompra(Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra)
        {
            // Same as the key-based overload, starting from an order object.
            this.vm.editPedidoDeCompra(pedidoDeCompra);
        }

        /// <summary>
        /// Evento ocurrido cuando el viewModel ha leído el pedido de compra,
        /// para poder visualizarlo en pantalla
        /// </summary>
        /// <param name="sender">PedidoDeCompra</param>
        /// <param name="e">EventArgs</param>
        private void ViewModel_OnReadPedidoDeCompra(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not an order is ignored.
                Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra = sender as Orathor.Core.Almacenes.PedidoDeCompra;
                if (pedidoDeCompra != null)
                {
                    // Old tab errors are cleared and edit mode set to an existing order before the
                    // data is shown, and the tax types are passed again before objectToScreen.
                    this.tabControl.ClearTabErrors();
                    this.habilitarEdicion(false);
                    this.ucPedidoDeCompraEditImp.setTiposIva(vm.TiposIva);

                    this.objectToScreen(pedidoDeCompra);
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        /// <summary>
        /// Método para controlar campo a campo su presentación
        /// </summary>
        /// <param name="pedidoDeCompra"></param>
        private void objectToScreen(Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra)
        {
            // The view model fields are written before the sub-controls are filled; if filling the
            // header raises the selection events above, their equality checks find the same values
            // and return early.
            this.vm.EmpresaSeleccionada = pedidoDeCompra.EmpresaObj;
            this.vm.DelegacionSeleccionada = pedidoDeCompra.CodDelegacion;
            this.vm.ProveedorSeleccionado = pedidoDeCompra.ProveedorObj;
            this.vm.MonedaSeleccionada = pedidoDeCompra.CodMoneda;
            this.vm.ImporteSeleccionado = pedidoDeCompra.ImporteMonedaOrigen;
            this.vm.FechaSeleccionada = pedidoDeCompra.FechaPedido;
            this.vm.NroPedidoSeleccionado = pedidoDeCompra.Numero;
            this.vm.ProyectoSeleccionado = pedidoDeCompra.CodProyecto;

            this.ucPedidoDeCompraEditCab.objectToScreen(pedidoDeCompra);
            this.ucPedidoDeCompraEditLin.objectToScreen(pedidoDeCompra);
            this.ucImagenesAdjuntas.LoadGrid(pedidoDeCompra);
            this.ucDocumentosAdjuntos.LoadGrid(pedidoDeCompra);


            // Payment method is stored trimmed and empty-safe, the same way the payment-method
            // selection handler stores it, so later comparisons match.
            this.vm.FormaPagoSeleccionado = String.IsNullOrEmpty(pedidoDeCompra.CodFormaPago) ? String.Empty : pedidoDeCompra.CodFormaPago.Trim();
            this.vm.PedidoDeCompraTipoSeleccionado = pedidoDeCompra.IdPedidoTipo;

            // Additional data and extensions are filled last, after the view model has its
            // payment-method and order-type values.
            this.ucPedidoDeCompraEditAdditionalData.objectToScreen(pedidoDeCompra);
            this.ucPedidoDeCompraEditAmpliacion.objectToScreen(pedidoDeCompra);
        }

        /// <summary>
        /// Método para controlar campo a campo su presentación
        /// </summary>
        /// <param name="pedidoDeCompra"></param>
        private Orathor.Core.Almacenes.PedidoDeCompra screenToObject()
        {
            // A new object is built on every call, so each caller gets an independent snapshot;
            // later contributors may overwrite fields set by earlier ones.
            Orathor.Core.Almacenes.PedidoDeCompra pedidoDeCompra = new Orathor.Core.Almacenes.PedidoDeCompra();

            this.ucPedidoDeCompraEditCab.screenToObject(ref pedidoDeCompra);
            this.ucPedidoDeCompraEditLin.screenToObject(ref pedidoDeCompra);

            //Asignamos valores de los Datos Adjuntos a pedidoDeCompra
            pedidoDeCompra.Imagenes = this.ucImagenesAdjuntas.DataSource as Orathor.Core.BusinessContainer<Orathor.Core.Almacenes.PedidoDeCompraArchivo>;
            pedidoDeCompra.Documentos = this.ucDocumentosAdjuntos.DataSource as Orathor.Core.BusinessContainer<Orathor.Core.Almacenes.PedidoDeCompraArchivo>;

            this.ucPedidoDeCompraEditAdditionalData.screenToObject(ref pedidoDeCompra);
            this.ucPedidoDeCompraEditAmpliacion.screenToObject(ref pedidoDeCompra);

            return pedidoDeCompra;
        }
        #endregion

        #region Implementación de IUserControlManager

        /// <summary>
        /// Indica si se puede cerrar el control; en edición externa con cambios pregunta antes si se guardan.
        /// </summary>
        public bool Dispose()
        {
            Boolean allowCloseEmptyNewAssistant = true;

            // Solo comprobamos si estamos en edicion externa pq desde aqui no se puede cerrar el control
            if (this.isEdicionExterna && this.existenCambiosPorConfirmar())
            {
                allowCloseEmptyNewAssistant = false;

                Presentation.Controls.ChWinZalvovexMessageBox winMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_CONFIRM,
                                                                                                                       MESSAGE_CONFITM,
                                                                                                                       Util.Constantes.InformMessageType.Pregunta,
                                                                                                                       Util.Constantes.InformMessageButton.SiNoCancelar,
                                                                                                                       Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No,
                                                                                                                       false);

                winMessageBox.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosed);
                winMessageBox.Show();
            }

            return allowCloseEmptyNewAssistant;
        }

        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        String error;
                        // Yes saves with isClosing so the save handler closes the screen; the
                        // change check runs again here before saving.
                        if (isValidPedidoDeCompra(out error) && existenCambiosPorConfirmar())
                        {
                            guardarPedidoDeCompra(true, false);
                        }
                        else if (error != String.Empty)
                        {
                            new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_ERROR,
                                                                         error,
                                                                         Util.Constantes.InformMessageType.Advertencia).Show();
                        }
                        break;
                    case MessageBoxResult.No:
                        // No closes through the view model without saving.
                        vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        // Cancel leaves the screen open with its changes.
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Devuelve el nombre de la pantalla.
        /// </summary>
        public string getName()
        {
            // Returns the Name of this control.
            return this.Name;
        }

        #region Estilización del Control
        /// <summary>
        /// Regionaliza el control.
        /// </summary>
        public void regionalizar()
        {
            // Before the first Loaded event the content tree is not ready, so this returns without
            // doing anything.
            if (!loaded)
                return;

            // Walks the content tree and applies the styles to each control.
            Estilos.Estilizar.recorrerControles(this.Content);
        }
        #endregion

        #region IScreenAssistant
        /// <summary>
        /// ScreenId del control de cliente instanciado.
        /// </summary>
        public string ScreenId { get; set; }
        #endregion
        #endregion // IUserControlManager

        #region Eventos
        /// <summary>
        /// Evento asociado a las acciones para guardar el pedido de compra
        /// </summary>
        public event EventHandler<EventArgs> OnSaved;

        /// <summary>
        /// Evento asociado al borrado de un pedido de compra
        /// </summary>
        public event EventHandler<EventArgs> OnDeleted;

        /// <summary>
        /// Evento asociado al cierre de la edición del Pedido
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnClosed;

        /// <summary>
        /// Evento asocado a la acción que permite crearun nuevo Pedido
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnCreateNew;

        #endregion //Eventos
    }
}
