/*
 * Edits one materials receipt, held as a FacturaDeCompra, through a header control, a lines grid,
 * a taxes view, an additional-data panel and two attachment grids, all placed in tabs when the
 * control is built. Header events (company, supplier, currency, date, number, movement class)
 * store the current choice in the view model and push it down to the lines. A company, supplier or
 * currency change is undone while any line is linked to a purchase order. The toolbar actions,
 * also on F4–F10, check existenCambiosPorConfirmar and ask the user before discarding edits.
 * Saving records what should follow in the isClosing, isRestarting and isPrinting fields, and
 * ViewModel_OnSaveRecepcionDeMateriales acts on them when the view model reports the save; results
 * go to the host through four public events.
 */
#region Using Directives

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.Terceros;
using Utility;


#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcRecepcionEdit : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        #region atributos

        /// <summary>
        /// View model taken from the XAML resources; every handler sends its exceptions to
        /// vm.InformException and reports waits through vm.IsBusy.
        /// </summary>
        private RecepcionEditViewModel vm;
        /// <summary>
        /// Makes UserControl_Loaded run its setup only once, and stops regionalizar from styling
        /// controls before that setup has run.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set together with isRestarting and isPrinting by the private
        /// guardarRecepcionDeMateriales overload, and read only when the view model raises its save
        /// event, because the save finishes later than the call that starts it.
        /// </summary>
        private bool isClosing;
        private bool isRestarting;

        /// <summary>
        /// Two attachment grids built with the same argument; TipoAdjunto in the constructor
        /// separates images from other documents.
        /// </summary>
        private Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos ucImagenesAdjuntas;
        private Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos ucDocumentosAdjuntos;

        /// <summary>
        /// Child controls built in code rather than XAML, so the constructor can hook their inner
        /// events before createUcTabControl places them in tabs.
        /// </summary>
        private UcRecepcionEditCab ucRecepcionEditCab;
        private UcRecepcionEditLin ucRecepcionEditLin;
        private UcRecepcionEditImp ucRecepcionEditImp;
        private UcTabTransitionControl tabControl;
        private UcCompraEditAdditionalData ucCompraEditAdditionalData;
        private TabControl tabControlDetalles;

        /// <summary>
        /// Set by edicionExterna; when true, ViewModel_OnReadRecepcionDeMateriales prepares the
        /// taxes view itself, and closeRecepcionEdit closes the view model when no host handler
        /// exists.
        /// </summary>
        private bool isEdicionExterna;
        private bool isPrinting;

        /// <summary>
        /// Passed as the company code or receipt number to a new line's defaults when neither is
        /// known yet.
        /// </summary>
        private const string DUMMY_VALUE = "Dummy";

        /// <summary>
        /// Captions and prompts are translated once for each instance, when it is constructed.
        /// </summary>
        private string TITLE_CONFIRM = Translator.Translate("Confirmación");
        private string TITLE_INFO = Translator.Translate("Información");
        private string TITLE_ERROR = Translator.Translate("Error");
        private string MESSAGE_CONFITM = Translator.Translate("¿Desea guardar los cambios antes de continuar?");
        private string MESSAGE_DELETE = Translator.Translate("¿Desea eliminar la información de la recepción?");
        /// <summary>
        /// Shown by revertirCambiosEnCabezal when a header change is refused because lines are
        /// linked to purchase orders.
        /// </summary>
        private string MESSAGE_PEDIDOS_RELACIONADOS = Translator.Translate("Imposible realizar el cambio, hay Pedidos de Compra relacionados. Para hacer el cambio, antes debe eliminar las líneas relacionadas con Pedidos de Compra");
        
        #endregion

        #region constructor

        public UcRecepcionEdit()
        {
            InitializeComponent();
            // The view model comes from the control's resources, so this cast must follow
            // InitializeComponent; vm.init gets the current ScreenId, which edicionExterna can
            // later replace on both sides.
            vm = (RecepcionEditViewModel)Resources["ViewModel"];
            vm.init(Dispatcher, ScreenId);

            loaded = false;
            isClosing = false;
            isRestarting = false;
            isEdicionExterna = false;
            isPrinting = false;
            
            // The header's lookup, date, number, delegation and movement-class controls each
            // report back here, so header changes update the view model and the lines.
            ucRecepcionEditCab = new UcRecepcionEditCab();
            ucRecepcionEditCab.ucCodeDescriptionEmpresas.OnSelect += ucCodeDescriptionEmpresas_OnSelect;
            ucRecepcionEditCab.ucCodeDescriptionEmpresas.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionEmpresas_TextChanged;
            ucRecepcionEditCab.ucCodeDescriptionEmpresas.LostFocus += ucCodeDescriptionEmpresas_LostFocus;
            ucRecepcionEditCab.ucCodeDescriptionProveedores.OnSelect += ucCodeDescriptionProveedores_OnSelect;
            ucRecepcionEditCab.ucCodeDescriptionProveedores.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionProveedores_TextChanged;
            ucRecepcionEditCab.ucCodeDescripcionMonedas.OnSelect += ucCodeDescripcionMonedas_OnSelect;
            ucRecepcionEditCab.ucCodeDescripcionMonedas.AutoCompleteBoxControl.TextChanged += ucCodeDescripcionMonedas_TextChanged;
            ucRecepcionEditCab.ucCodeDescripcionMonedas.LostFocus += ucCodeDescripcionMonedas_LostFocus;
            ucRecepcionEditCab.datePickerFechaRecepcion.SelectedDateChanged += datePickerFechaRecepcion_SelectedDateChanged;
            ucRecepcionEditCab.textBoxNumeroRecepcion.LostFocus += textBoxNumeroRecepcion_LostFocus;
            ucRecepcionEditCab.OnGetTipoDeCambio += ucRecepcionEditCab_OnGetTipoDeCambio;            
            ucRecepcionEditCab.ucCodeDescriptionCompraTipo.OnSelect += ucCodeDescriptionCompraTipo_OnSelect;
            ucRecepcionEditCab.cmbDelegaciones.SelectionChanged += CmbDelegaciones_SelectionChanged;

            // Row editing and the row events keep the new-row defaults, the total and the header's
            // currency lock in step with the grid.
            ucRecepcionEditLin = new UcRecepcionEditLin();
            ucRecepcionEditLin.xamGridLineas.RowEnteringEditMode += xamGridLineas_RowEnteringEditMode;
            ucRecepcionEditLin.xamGridLineas.RowExitedEditMode += xamGridLineas_RowExitedEditMode;
            ucRecepcionEditLin.BuscandoUltimoPrecioArticulo += ucRecepcionEditLin_BuscandoUltimoPrecioArticulo;
            ucRecepcionEditLin.OnPedidosRelacionados += ucRecepcionEditLin_OnPedidosRelacionados;
            
            ucRecepcionEditImp = new UcRecepcionEditImp();
            
            // The view model reports read, save, delete and invoiced results through events rather
            // than return values; the handlers below continue each flow.
            vm.OnReadRecepcionDeMateriales += ViewModel_OnReadRecepcionDeMateriales;
            vm.OnSaveRecepcionDeMateriales += ViewModel_OnSaveRecepcionDeMateriales;
            vm.OnDeleteRecepcionDeMateriales += ViewModel_OnDeleteRecepcionDeMateriales;
            vm.OnRecepcionFacturada += ViewModel_OnRecepcionFacturada;

            // Both attachment grids raise start and end wait events, which simply switch
            // vm.IsBusy.
            ucImagenesAdjuntas = new UcArchivosAdjuntos("FACTURACOMPRA");
            ucImagenesAdjuntas.EmpezarAnimacionEspera += ImagenesAdjuntas_EmpezarAnimacionEspera;
            ucImagenesAdjuntas.TerminarAnimacionEspera += ImagenesAdjuntas_TerminarAnimacionEspera;
            ucImagenesAdjuntas.TipoAdjunto = "Imagen";

            ucDocumentosAdjuntos = new UcArchivosAdjuntos("FACTURACOMPRA");
            ucDocumentosAdjuntos.EmpezarAnimacionEspera += DocumentosAdjuntos_EmpezarAnimacionEspera;
            ucDocumentosAdjuntos.TerminarAnimacionEspera += DocumentosAdjuntos_TerminarAnimacionEspera;
            ucDocumentosAdjuntos.TipoAdjunto = "Otros";

            // Worker lookup on the additional-data panel; its selection is copied into the header
            // so that the header's object carries it.
            ucCompraEditAdditionalData = new UcCompraEditAdditionalData();
            ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.OnSelect += ucCodeDescriptionTrabajadorRecibe_OnSelect;
            ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.LostFocus += ucCodeDescriptionTrabajadorRecibe_LostFocus;

            // Changing the movement class only refreshes the line-generation text.
            ucRecepcionEditCab.comboBoxClaseMovimiento.SelectionChanged += comboBoxClaseMovimiento_SelectionChanged;

            // Must run last, because it puts the child controls created above into the tab layout.
            createUcTabControl();
        }

        /// <summary>
        /// Leaving the company box recomputes which line columns are visible.
        /// </summary>
        private void ucCodeDescriptionEmpresas_LostFocus(object sender, RoutedEventArgs e)
        {
            ucRecepcionEditLin.vm.ShowHideColumns();
        }

        /// <summary>
        /// Copies the selected delegation code to the lines; with no delegation selected nothing
        /// changes.
        /// </summary>
        private void CmbDelegaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ucRecepcionEditCab.vm.EmpresaDelegacion != null)
            {
                ucRecepcionEditLin.setDelegacionOrigen(ucRecepcionEditCab.vm.EmpresaDelegacion.Codigo);
            }
        }

        private void comboBoxClaseMovimiento_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setGenerarLineasInfo();
        }

        /// <summary>
        /// Clearing the worker text resets the box to white, removes the worker from the header and
        /// stores 0 as the selected order, so the next selection is treated as a change.
        /// </summary>
        private void ucCodeDescriptionTrabajadorRecibe_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.AutoCompleteBoxControl.Text))
                {
                    ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.AutoCompleteBoxControl.Background = new SolidColorBrush(Colors.White);
                    ucRecepcionEditCab.setTrabajadorRecibeInfo((TrabajadorBCtl)null);
                    vm.TrabajadorRecibeSeleccionado = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Handles a worker choice. If its Orden equals the stored one, the header is only
        /// refreshed; otherwise the box gets a tinted background and the new Orden is stored. When
        /// the sender is not a CodeDescription, the header gets null and the Orden of a new empty
        /// TrabajadorBCtl is stored.
        /// </summary>
        private void ucCodeDescriptionTrabajadorRecibe_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    var trabajador = new TrabajadorBCtl();
                    var ucBusqueda = sender as CodeDescription;
                    if (ucBusqueda != null)
                    {
                        trabajador = ucBusqueda.SelectedObject as TrabajadorBCtl;

                        // Same worker picked again, for example Orden 7 when 7 is stored: refresh
                        // the header and return without changing the stored value.
                        if (vm.TrabajadorRecibeSeleccionado == trabajador.Orden)
                        {
                            ucRecepcionEditCab.setTrabajadorRecibeInfo(trabajador);
                            return;
                        }
                        else
                        {
                            ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.AutoCompleteBoxControl.Background = new SolidColorBrush(Color.FromArgb(255, 239, 255, 255));
                            ucRecepcionEditCab.setTrabajadorRecibeInfo(trabajador);
                        }
                    }
                    else
                    {
                        ucRecepcionEditCab.setTrabajadorRecibeInfo(null);
                    }

                    vm.TrabajadorRecibeSeleccionado = trabajador.Orden;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same pattern as the worker handler without the background change: the header always
        /// receives the type, and vm.CompraTipoSeleccionado is updated only when the code differs
        /// or the sender is not a CodeDescription.
        /// </summary>
        private void ucCodeDescriptionCompraTipo_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    var compraTipo = new CompraTipo();
                    var ucBusqueda = sender as CodeDescription;
                    if (ucBusqueda != null)
                    {
                        compraTipo = ucBusqueda.SelectedObject as CompraTipo;

                        if (vm.CompraTipoSeleccionado == compraTipo.Codigo)
                        {
                            ucRecepcionEditCab.setCompraTipoInfo(compraTipo);
                            return;
                        }
                        else
                        {
                            ucRecepcionEditCab.setCompraTipoInfo(compraTipo);
                        }
                    }
                    else
                    {
                        ucRecepcionEditCab.setCompraTipoInfo(null);
                    }

                    vm.CompraTipoSeleccionado = compraTipo.Codigo;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The lines control passes its busy state as a boxed bool in sender; a null sender leaves
        /// IsBusy as it is.
        /// </summary>
        private void ucRecepcionEditLin_BuscandoUltimoPrecioArticulo(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    vm.IsBusy = (bool)sender;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        
        #endregion

        #region ucTabControl

        /// <summary>
        /// Builds the outer tabs once. A later call only applies the current transition type, time
        /// and enabled flag from ScreenManager to the existing control.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                if (tabControl != null)
                {
                    tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }

                // Creamos el TabControl.
                tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

                // Creamos el Grid que contendrá un ScrollViewer, un Splitter y el TabControl de detalles.
                var grdContenido = new Grid();
                // Three rows: the header sizes to its content, the splitter row is at least 5
                // pixels, and the details tabs take the remaining height.
                var rdScrollViwer = new RowDefinition();
                var rdSplitter = new RowDefinition();
                var rdUcLip = new RowDefinition();

                rdScrollViwer.Height = new GridLength(1, GridUnitType.Auto);
                rdSplitter.Height = new GridLength(1, GridUnitType.Auto);
                rdSplitter.MinHeight = 5;
                rdUcLip.Height = new GridLength(1, GridUnitType.Star);

                grdContenido.RowDefinitions.Add(rdScrollViwer);
                grdContenido.RowDefinitions.Add(rdSplitter);
                grdContenido.RowDefinitions.Add(rdUcLip);

                // Creamos el ScrollViewer y metemos UcRecepcionEditCab.
                var scrollViwerCab = new ScrollViewer();
                scrollViwerCab.Name = "Cabezal";
                scrollViwerCab.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                scrollViwerCab.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                scrollViwerCab.Content = ucRecepcionEditCab;

                // Creamos el GridSplitter.
                var gridsplitter = new GridSplitter();
                // This name is checked in ucCodeDescripcionMonedas_LostFocus to pass focus from
                // the currency box to the lines.
                gridsplitter.Name = "GridSplitter";
                gridsplitter.HorizontalAlignment = HorizontalAlignment.Stretch;

                // Creamos el TabControl con las lineas.
                tabControlDetalles = new TabControl();
                tabControlDetalles.Name = "tabControlDetalles";
                // Selecting the taxes tab rebuilds the taxes from the screen; rePaintEditedGrid
                // relies on this.
                tabControlDetalles.SelectionChanged += tabControlDetalles_SelectionChanged;

                // Inner tab indexes are Lineas 0, Impuestos 1 and Datos Adicionales 2;
                // rePaintEditedGrid and tabControlDetalles_SelectionChanged use these numbers.
                var tabItemLineas = new TabItem();
                tabItemLineas.Name = "Lineas";
                tabItemLineas.Header = Translator.Translate("Líneas");
                tabItemLineas.Content = ucRecepcionEditLin;

                var tabItemImp = new TabItem();
                tabItemImp.Name = "Impuestos";
                tabItemImp.Header = Translator.Translate("Impuestos");
                tabItemImp.Content = ucRecepcionEditImp;

                var tabItemDatosAdicionales = new TabItem();
                tabItemDatosAdicionales.Name = "CompraAditionalData";
                tabItemDatosAdicionales.Header = Translator.Translate("Datos Adicionales");
                tabItemDatosAdicionales.Content = ucCompraEditAdditionalData;

                tabControlDetalles.Items.Add(tabItemLineas);
                tabControlDetalles.Items.Add(tabItemImp);
                tabControlDetalles.Items.Add(tabItemDatosAdicionales);

                Grid.SetRow(scrollViwerCab, 0);
                Grid.SetRow(gridsplitter, 1);
                Grid.SetRow(tabControlDetalles, 2);

                grdContenido.Children.Add(scrollViwerCab);
                grdContenido.Children.Add(gridsplitter);
                grdContenido.Children.Add(tabControlDetalles);

                // Creamos los Tabs de UcTabControl.
                tabControl.addTab(Translator.Translate("Datos Generales"), "datosGenerales.png", grdContenido);
                tabControl.addTab(Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucImagenesAdjuntas);
                tabControl.addTab(Translator.Translate("Documentos"), "documentosAdjuntos.png", ucDocumentosAdjuntos);

                Contenido.Children.Add(tabControl);
            }
            catch (Exception ex)
            {
                // vm.InformException is not used here, so a failure while building the layout is
                // shown directly in a message box.
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error).Show();
            }
        }
        #endregion

        #region toolBar

        /// <summary>
        /// Runs its setup on the first Loaded only; children are initialised first, and the
        /// grid-manager subscription and additional-data init follow.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }

                loaded = true;

                regionalizar();

                ucRecepcionEditLin.init();
                ucRecepcionEditImp.init();

                ucRecepcionEditLin.GrdMgrLineas.AfterRowsMarkedForDeletion += GrdMgrLineas_AfterRowsMarkedForDeletion;

                // The additional-data panel shares the header's view model, so values it edits end
                // up in the header's object.
                ucCompraEditAdditionalData.init(ucRecepcionEditCab.getViewModel());
                ucRecepcionEditLin.vm.ShowHideColumns();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// F4 new, F5 refresh, F6 save, F7 delete, F8 back to list, F10 print; each calls the
        /// button handler with null arguments, so the handlers must not use sender or e.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F4:
                    buttonNueva_Click(null, null);
                    break;
                case Key.F5:
                    buttonRefrescar_Click(null, null);
                    break;
                case Key.F6:
                    buttonSave_Click(null, null);
                    break;
                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;
                case Key.F8:
                    buttonListado_Click(null, null);
                    break;
                case Key.F10:
                    buttonImprimir_Click(null, null);
                    break;
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            guardarRecepcionDeMateriales();
        }

        /// <summary>
        /// Public save entry. Lookup boxes in an error state block saving and show tab 0. A save
        /// starts only when validation passes and something changed; a valid receipt with no
        /// changes does nothing, and the error text comes only from line validation.
        /// </summary>
        public void guardarRecepcionDeMateriales()
        {
            try
            {
                if (!isCompraTipoOk() || !isTrabajadorRecibeOk())
                {
                    tabControl.mostrarTab(0);
                    tabControl.SetTabError(0);
                    return;
                }

                string resultado;
                if (isValidRecepcionDeMateriales(out resultado) && existenCambiosPorConfirmar())
                {
                    guardarRecepcionDeMateriales(false, false, false);
                }
                else if (resultado != string.Empty)
                {
                    new ChWinZalvovexMessageBox(TITLE_ERROR, resultado, Util.Constantes.InformMessageType.Error).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Records what should happen after the save, then sends a new object built from the
        /// screen; the outcome arrives through ViewModel_OnSaveRecepcionDeMateriales, which reads
        /// these three flags.
        /// </summary>
        private void guardarRecepcionDeMateriales(bool isClosing, bool isRestarting, bool isPrinting = false)
        {
            this.isClosing = isClosing;
            this.isRestarting = isRestarting;
            this.isPrinting = isPrinting;

            vm.guardarRecepcionDeMateriales(screenToObject());
        }

        /// <summary>
        /// Continues a save: sender is the saved receipt. Its number is trimmed and shown in the
        /// header. If the host listens, the company and supplier names are filled in before
        /// forwarding. Then it closes, restarts or prints by the flags, in that order of priority,
        /// or switches the screen to edit an existing receipt. IsBusy is cleared at the end.
        /// </summary>
        private void ViewModel_OnSaveRecepcionDeMateriales(object sender, EventArgs e)
        {
            try
            {
                var factura = sender as FacturaDeCompra;
                factura.trimNroFactura();
                ucRecepcionEditCab.setNroRecepcion(factura.NroFactura);

                if (OnSaveRecepcionDeMateriales != null)
                {
                    // vm.EmpresaSeleccionada and vm.ProveedorSeleccionado are read here, so both
                    // are expected to be set once a save has succeeded.
                    factura.EmpresaFactura = vm.EmpresaSeleccionada.EmpresaToString;
                    factura.ProveedorNombre = vm.ProveedorSeleccionado.ProveedorToString;

                    OnSaveRecepcionDeMateriales(factura, null);
                }

                if (isClosing)
                {
                    closeRecepcionEdit();
                }
                else if (isRestarting)
                {
                    restartRecepcionEdit();
                }
                else if (isPrinting)
                {
                    imprimir();
                }
                else
                {
                    // The receipt now exists: it is no longer new, currency editing follows
                    // whether lines are linked to orders, the lines are marked confirmed, and the
                    // attachment grids are bound to the saved receipt.
                    habilitarEdicion(false);
                    ucRecepcionEditCab.habilitarEdicionMoneda(ucRecepcionEditLin.existsLineasConPedidos());
                    ucRecepcionEditLin.setRecepcionConfirmada();
                    ucImagenesAdjuntas.ClearRowSelector();
                    ucDocumentosAdjuntos.ClearRowSelector();

                    ucImagenesAdjuntas.setToObject(factura);
                    ucDocumentosAdjuntos.setToObject(factura);
                    
                    // Enables outer tabs after a save; habilitarEdicion(true) turns tabs 1 and 2
                    // off for a new receipt.
                    tabControl.prenderTab(1);
                    tabControl.prenderTab(2);
                    tabControl.prenderTab(3);
                }

                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Reports unsaved edits: false when no initial receipt is loaded; otherwise header, lines,
        /// images and documents are checked in that order, stopping at the first change found.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            if (vm.RecepcionDeMaterialesIni == null)
            {
                return false;
            }

            return ucRecepcionEditCab.existenCambiosEnCabezal(vm.RecepcionDeMaterialesIni, vm.IsNuevaRecepcion) ||
                   ucRecepcionEditLin.existenCambiosEnLineas() ||
                   ucImagenesAdjuntas.HasDataChanged() ||
                   ucDocumentosAdjuntos.HasDataChanged();
        }

        /// <summary>
        /// Runs every check so that several tabs can be marked at once; errors are cleared first,
        /// so only current failures show. Because of the short-circuit, a header failure skips line
        /// validation and leaves error empty. When several checks fail, the last failing tab is the
        /// one shown.
        /// </summary>
        private bool isValidRecepcionDeMateriales(out string error)
        {
            error = string.Empty;
            tabControl.ClearTabErrors();
            bool isValid = true;

            if (!ucRecepcionEditCab.isValidRecepcionDeMaterialesCab() || !ucRecepcionEditLin.isValidRecepcionDeMaterialesLin(out error))
            {
                tabControl.mostrarTab(0);
                tabControl.SetTabError(0);
                isValid = false;
            }

            if (ucImagenesAdjuntas.HasDataError())
            {
                tabControl.mostrarTab(1);
                tabControl.SetTabError(1);
                isValid = false;
            }

            if (ucDocumentosAdjuntos.HasDataError())
            {
                tabControl.mostrarTab(2);
                tabControl.SetTabError(2);
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// A lookup counts as valid when its ErrorType is null, empty or exactly "Ok"; any other
        /// text blocks saving and printing.
        /// </summary>
        private bool isCompraTipoOk()
        {
            bool isValid = true;

            if (!string.IsNullOrEmpty(ucRecepcionEditCab.ucCodeDescriptionCompraTipo.vm.ErrorType) &&
                ucRecepcionEditCab.ucCodeDescriptionCompraTipo.vm.ErrorType != "Ok")
            {
                isValid = false;
            }
            return isValid;
        }

        private bool isTrabajadorRecibeOk()
        {
            bool isValid = true;

            if (!string.IsNullOrEmpty(ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.vm.ErrorType) &&
                ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.vm.ErrorType != "Ok")
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Refresh does nothing for a new receipt. Without changes it reloads the initial receipt;
        /// with valid changes it asks whether to save; with invalid changes it reloads without
        /// asking, which drops the edits.
        /// </summary>
        private void buttonRefrescar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.IsNuevaRecepcion)
                {
                    if (!existenCambiosPorConfirmar())
                    {
                        editRecepcionDeMaterialesSel(vm.RecepcionDeMaterialesIni);
                    }
                    else
                    {
                        string resultado;
                        if (isValidRecepcionDeMateriales(out resultado))
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM,
                                Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel);
                            messageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedRefrescar;
                            messageBox.Show();
                        }
                        else
                        {
                            editRecepcionDeMaterialesSel(vm.RecepcionDeMaterialesIni);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes saves and stays on the receipt, No reloads the initial receipt, Cancel only returns
        /// focus.
        /// </summary>
        private void OnMessageBoxClosedRefrescar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        guardarRecepcionDeMateriales(false, false, false);
                        break;

                    case MessageBoxResult.No:
                        editRecepcionDeMaterialesSel(vm.RecepcionDeMaterialesIni);
                        break;

                    case MessageBoxResult.Cancel:
                        Focus();
                        break;
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// New receipt: with no pending edits the form restarts at once, and columns are recomputed
        /// only once the lines grid has columns; otherwise the user is asked first.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!existenCambiosPorConfirmar())
                {
                    restartRecepcionEdit();
                    if (ucRecepcionEditLin.vm.GrdMgr != null && ucRecepcionEditLin.vm.GrdMgr.Grid != null && ucRecepcionEditLin.vm.GrdMgr.Grid.Columns != null && ucRecepcionEditLin.vm.GrdMgr.Grid.Columns.Count > 0)
                    {
                        ucRecepcionEditLin.vm.ShowHideColumns();
                    }
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM,
                        Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel);
                    messageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedNueva;
                    messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes validates and saves with the restart flag, so the form restarts only after the save
        /// event arrives; a failed validation shows the line error if there is one. No restarts
        /// without saving.
        /// </summary>
        private void OnMessageBoxClosedNueva(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        string resultado;
                        if (isValidRecepcionDeMateriales(out resultado))
                        {
                            guardarRecepcionDeMateriales(false, true, false);
                        }
                        else if (resultado != string.Empty)
                        {
                            new ChWinZalvovexMessageBox(TITLE_ERROR, resultado, Util.Constantes.InformMessageType.Error).Show();
                        }
                        break;

                    case MessageBoxResult.No:
                        restartRecepcionEdit();                     
                        break;
                        
                    case MessageBoxResult.Cancel:
                        Focus();
                        break;
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Asks the host to start a new receipt. The host receives the current company when an
        /// existing receipt was open, and null for a new one. Without a host handler only the
        /// columns are recomputed, and only when the grid already has columns.
        /// </summary>
        private void restartRecepcionEdit()
        {
            if (OnNewRecepcionDeMateriales != null)
            {
                if (!vm.IsNuevaRecepcion)
                {
                    OnNewRecepcionDeMateriales(vm.EmpresaSeleccionada, null);
                }
                else
                {
                    OnNewRecepcionDeMateriales(null, null);
                }
                ucRecepcionEditLin.vm.ShowHideColumns();
            }
            if (ucRecepcionEditLin.vm.GrdMgr != null && ucRecepcionEditLin.vm.GrdMgr.Grid != null && ucRecepcionEditLin.vm.GrdMgr.Grid.Columns != null && ucRecepcionEditLin.vm.GrdMgr.Grid.Columns.Count > 0)
            {
                ucRecepcionEditLin.vm.ShowHideColumns();
            }
        }

        /// <summary>
        /// Delete: a new receipt with no edits simply closes; anything else needs confirmation,
        /// with No as the focused button.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.IsNuevaRecepcion && !existenCambiosPorConfirmar())
                {
                    closeRecepcionEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_DELETE,
                        Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.No);
                    messageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedEliminar;
                    messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// On Yes a new receipt just closes. An existing one gets PeticionDeBorrado set to "R" when
        /// the header allows editing, or null otherwise, and is sent to the view model; closing
        /// follows in ViewModel_OnDeleteRecepcionDeMateriales. Focus is restored for every answer.
        /// </summary>
        private void OnMessageBoxClosedEliminar(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    if (vm.IsNuevaRecepcion)
                    {
                        closeRecepcionEdit();
                    }
                    else
                    {
                        vm.RecepcionDeMaterialesIni.PeticionDeBorrado = ucRecepcionEditCab.PermitirEdicion ? "R" : null;
                        vm.eliminarRecepcionDeMateriales(vm.RecepcionDeMaterialesIni);
                    }
                }
                Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Forwards the deleted receipt to the host, if it listens, and then closes.
        /// </summary>
        private void ViewModel_OnDeleteRecepcionDeMateriales(object sender, EventArgs e)
        {
            try
            {
                if (OnDeleteRecepcionDeMateriales != null)
                {
                    OnDeleteRecepcionDeMateriales(sender as FacturaDeCompra, null);
                }

                closeRecepcionEdit();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The view model passes the message text as sender; the title is a fixed string rather
        /// than a TITLE_ field.
        /// </summary>
        private void ViewModel_OnRecepcionFacturada(object sender, EventArgs e)
        {
            new ChWinZalvovexMessageBox("Información", sender as string, Util.Constantes.InformMessageType.Info).Show();
        }

        /// <summary>
        /// Back to list: closes at once when nothing changed, otherwise asks whether to save first.
        /// </summary>
        private void buttonListado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!existenCambiosPorConfirmar())
                {
                    closeRecepcionEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM,
                        Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel);
                    messageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedVolver;
                    messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes validates and saves with the closing flag, so the editor closes only after the save
        /// event; No closes without saving; Cancel returns focus.
        /// </summary>
        private void OnMessageBoxClosedVolver(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        string resultado;
                        if (isValidRecepcionDeMateriales(out resultado))
                        {
                            guardarRecepcionDeMateriales(true, false, false);
                        }
                        else if (resultado != string.Empty)
                        {
                            new ChWinZalvovexMessageBox(TITLE_ERROR, resultado, Util.Constantes.InformMessageType.Error).Show();
                        }
                        break;

                    case MessageBoxResult.No:
                        closeRecepcionEdit();
                        break;

                    case MessageBoxResult.Cancel:
                        Focus();
                        break;
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A host close handler takes precedence and ends the method; without one, only an
        /// externally opened editor closes its view model, and otherwise nothing happens.
        /// </summary>
        private void closeRecepcionEdit()
        {
            if (OnCloseRecepcionDeMateriales != null)
            {
                OnCloseRecepcionDeMateriales(this, null);
                return;
            }

            if (isEdicionExterna)
            {
                vm.Close();
            }
        }
        #endregion

        #region cabecera de recepcion
        /// <summary>
        /// Company selection. The header colour is applied at once. Re-selecting the stored company
        /// refreshes the lines' company, delegation and columns. A different company is refused
        /// while lines are linked to orders; otherwise it is stored and pushed to the header and
        /// lines, the line keys are updated, and a new exchange rate is requested.
        /// </summary>
        private void ucCodeDescriptionEmpresas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                   var ucBusqueda = sender as CodeDescription;
                    if (ucBusqueda != null)
                    {
                        var empresa = ucBusqueda.SelectedObject as EmpresaBCtl;

                        ucRecepcionEditCab.setEmpresaColor(empresa.ColorEmpresa);

                        if (vm.EmpresaSeleccionada != null && empresa != null && vm.EmpresaSeleccionada.CodEmpresa == empresa.CodEmpresa)
                        {
                            ucRecepcionEditLin.setEmpresa(empresa);
                            // Unlike CmbDelegaciones_SelectionChanged, this path reads
                            // EmpresaDelegacion.Codigo without a null check.
                            ucRecepcionEditLin.setDelegacionOrigen(ucRecepcionEditCab.vm.EmpresaDelegacion.Codigo);
                            setGenerarLineasInfo();
                            ucRecepcionEditLin.vm.ShowHideColumns();
                        }
                        else
                        {
                            ucRecepcionEditLin.vm.ShowHideColumns();

                            // Reverting restores the stored company in the header and shows
                            // MESSAGE_PEDIDOS_RELACIONADOS.
                            if (ucRecepcionEditLin != null && ucRecepcionEditLin.existsLineasConPedidos())
                            {
                                revertirCambiosEnCabezal(ucRecepcionEditCab.ucCodeDescriptionEmpresas, ucRecepcionEditCab.ucCodeDescriptionEmpresas.TypeObject);
                            }
                            else
                            {
                                vm.EmpresaSeleccionada = empresa;
                                ucRecepcionEditCab.setEmpresaInfo(empresa);
                                setGenerarLineasInfo();
                                actualizarClaveEnLineas();
                                getTipoDeCambio();
                                ucRecepcionEditLin.vm.ShowHideColumns();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// An emptied company box removes the company from the lines and copies the delegation when
        /// one is set; any other text only recomputes columns.
        /// </summary>
        private void ucCodeDescriptionEmpresas_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucRecepcionEditCab.ucCodeDescriptionEmpresas.AutoCompleteBoxControl.Text))
                {
                    ucRecepcionEditLin.setEmpresa(null);
                    if (ucRecepcionEditCab.vm.EmpresaDelegacion != null)
                    {
                        ucRecepcionEditLin.setDelegacionOrigen(ucRecepcionEditCab.vm.EmpresaDelegacion.Codigo);
                    }
                    setGenerarLineasInfo();
                }
                else
                {
                    ucRecepcionEditLin.vm.ShowHideColumns();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Supplier selection follows the company pattern. Re-selecting the stored supplier
        /// refreshes header and lines; a change is refused while lines have linked orders,
        /// otherwise it is stored and the line keys updated. For a new receipt, default values are
        /// reapplied in both cases.
        /// </summary>
        private void ucCodeDescriptionProveedores_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    var ucBusqueda = sender as CodeDescription;
                    if (ucBusqueda != null)
                    {
                        var proveedor = ucBusqueda.SelectedObject as ProveedorBCtl;

                        if (vm.ProveedorSeleccionado != null && proveedor != null && vm.ProveedorSeleccionado.Codigo == proveedor.Codigo)
                        {
                            ucRecepcionEditCab.setProveedorInfo(proveedor);
                            ucRecepcionEditLin.setProveedor(proveedor);

                            if (vm.IsNuevaRecepcion)
                            {
                                asignarValoresPorDefecto();
                            }

                            setGenerarLineasInfo();
                        }
                        else
                        {
                            if (ucRecepcionEditLin != null && ucRecepcionEditLin.existsLineasConPedidos())
                            {
                                revertirCambiosEnCabezal(ucRecepcionEditCab.ucCodeDescriptionProveedores, ucRecepcionEditCab.ucCodeDescriptionProveedores.TypeObject);
                            }
                            else
                            {
                                vm.ProveedorSeleccionado = proveedor;
                                ucRecepcionEditCab.setProveedorInfo(proveedor);
                                setGenerarLineasInfo();
                                actualizarClaveEnLineas();

                                if (vm.IsNuevaRecepcion)
                                {
                                    asignarValoresPorDefecto();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// An emptied supplier box removes the supplier from the lines; columns are recomputed for
        /// every text change.
        /// </summary>
        private void ucCodeDescriptionProveedores_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucRecepcionEditCab.ucCodeDescriptionProveedores.AutoCompleteBoxControl.Text))
                {
                    ucRecepcionEditLin.setProveedor(null);
                    setGenerarLineasInfo();
                }

                ucRecepcionEditLin.vm.ShowHideColumns();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Sends the selected movement class, as text, to the lines; with no class selected the
        /// lines keep their current text.
        /// </summary>
        public void setGenerarLineasInfo()
        {
            if (ucRecepcionEditCab.comboBoxClaseMovimiento.SelectedValue != null)
            {
                var identificadorTablaOrigen = ucRecepcionEditCab.comboBoxClaseMovimiento.SelectedValue.ToString();
                ucRecepcionEditLin.setGenerarLineasTexto(identificadorTablaOrigen);
            }
        }

        /// <summary>
        /// Only a changed number is stored and copied into the line keys; leaving the box with the
        /// same text returns early.
        /// </summary>
        private void textBoxNumeroRecepcion_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    var txtNumeroFactura = sender as TextBox;
                    if (txtNumeroFactura != null)
                    {
                        var nroFactura = txtNumeroFactura.Text;

                        if (vm.NroRecepcionSeleccionada == nroFactura)
                            return;

                        vm.NroRecepcionSeleccionada = nroFactura;

                        actualizarClaveEnLineas();
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Currency selection. Re-selecting the stored code refreshes header and lines. A change is
        /// refused while lines have linked orders. Otherwise the code is stored, and the rate comes
        /// from the initial receipt when the new code equals its MonedaOrigen, or from a fresh
        /// lookup. Example: loaded in A, switch to B requests a rate; switching back to A restores
        /// the loaded one.
        /// </summary>
        private void ucCodeDescripcionMonedas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    var ucBusqueda = sender as CodeDescription;
                    if (ucBusqueda != null)
                    {
                        var moneda = ucBusqueda.SelectedObject as Moneda;

                        if (vm.MonedaSeleccionada == moneda.Codigo)
                        {
                            ucRecepcionEditCab.setMonedaInfo(moneda);
                            ucRecepcionEditLin.setMonedaOrigen(moneda.Codigo);
                            setGenerarLineasInfo();
                        }
                        else
                        {
                            if (ucRecepcionEditLin != null && ucRecepcionEditLin.existsLineasConPedidos())
                            {
                                revertirCambiosEnCabezal(ucRecepcionEditCab.ucCodeDescripcionMonedas, ucRecepcionEditCab.ucCodeDescripcionMonedas.TypeObject);
                            }
                            else
                            {
                                vm.MonedaSeleccionada = moneda.Codigo;
                                ucRecepcionEditCab.setMonedaInfo(moneda);
                                ucRecepcionEditLin.setMonedaOrigen(moneda.Codigo);
                                setGenerarLineasInfo();

                                if (vm.RecepcionDeMaterialesIni.MonedaOrigen == vm.MonedaSeleccionada)
                                {
                                    ucRecepcionEditCab.setTipoCambioInicio(vm.RecepcionDeMaterialesIni);
                                }
                                else
                                {
                                    getTipoDeCambio();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// An emptied currency box clears the lines' origin currency and refreshes the generation
        /// text.
        /// </summary>
        private void ucCodeDescripcionMonedas_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucRecepcionEditCab.ucCodeDescripcionMonedas.AutoCompleteBoxControl.Text))
                {
                    ucRecepcionEditLin.setMonedaOrigen(string.Empty);
                    setGenerarLineasInfo();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// When focus lands on the splitter after the currency box, it is moved into the lines so
        /// the keyboard continues there.
        /// </summary>
        private void ucCodeDescripcionMonedas_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                var focus = Keyboard.FocusedElement as FrameworkElement;
                if (focus != null && focus.Name == "GridSplitter")
                {
                    ucRecepcionEditLin.setFocus();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A date equal to the stored one only refreshes the generation text. A new date is stored,
        /// copied into the line keys, and triggers a new exchange-rate lookup.
        /// </summary>
        private void datePickerFechaRecepcion_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            lock (this)
            {
                var datePicker = sender as ZalvovexDatePicker;
                if (datePicker != null)
                {
                    var fechaFacturacion = datePicker.SelectedValueDate;

                    if (vm.FechaSeleccionada == fechaFacturacion)
                    {
                        setGenerarLineasInfo();
                        return;
                    }
                    else
                    {
                        vm.FechaSeleccionada = fechaFacturacion;

                        actualizarClaveEnLineas();
                        getTipoDeCambio();
                        setGenerarLineasInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Fills defaults on the add-new row only. Editing is left alone when lines are not
        /// editable and the receipt is invoiced. Missing values fall back to: company DUMMY_VALUE,
        /// company currency empty, supplier code 1, default VAT empty, number DUMMY_VALUE.
        /// </summary>
        private void xamGridLineas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (!ucRecepcionEditLin.PermitirEdicion && ucRecepcionEditCab.IsRecepcionFacturada)
                {
                    return;
                }

                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    var empresa = vm.EmpresaSeleccionada != null ? vm.EmpresaSeleccionada.CodEmpresa : DUMMY_VALUE;
                    var monedaEmpresa = vm.EmpresaSeleccionada != null ? vm.EmpresaSeleccionada.MonedaLegal : string.Empty;

                    var codigoProveedor = vm.ProveedorSeleccionado != null ? vm.ProveedorSeleccionado.Codigo : 1;
                    var tipoIvaDefecto = vm.ProveedorSeleccionado != null ? vm.ProveedorSeleccionado.IvaDefecto : string.Empty;

                    var recepcionDeMateriales = new FacturaDeCompra();
                    // The header is read into a temporary receipt only to get the number and date
                    // the user has typed so far.
                    ucRecepcionEditCab.screenToObject(ref recepcionDeMateriales);

                    var numeroFactura = !string.IsNullOrWhiteSpace(recepcionDeMateriales.NroFactura) ? recepcionDeMateriales.NroFactura : DUMMY_VALUE;

                    ucRecepcionEditLin.setValoresPorDefecto((e.Row.Data) as FacturaDeCompraLinea, empresa, monedaEmpresa, codigoProveedor, tipoIvaDefecto, numeroFactura, recepcionDeMateriales.FechaFactura);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Leaving a row refreshes the tabs and recalculates the header total.
        /// </summary>
        private void xamGridLineas_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            rePaintEditedGrid();
            calcularImporteTotal();
        }

        /// <summary>
        /// After rows are marked for deletion, the currency lock is recomputed, since the removed
        /// rows may have been the ones linked to orders, and the total is updated.
        /// </summary>
        private void GrdMgrLineas_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            try
            {
                ucRecepcionEditCab.habilitarEdicionMoneda(ucRecepcionEditLin.existsLineasConPedidos());
                calcularImporteTotal();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// sender carries a value converted with Convert.ToBoolean; the total is recalculated only
        /// when it converts to true, while the currency lock is always recomputed.
        /// </summary>
        private void ucRecepcionEditLin_OnPedidosRelacionados(object sender, EventArgs e)
        {
            try
            {
                ucRecepcionEditCab.habilitarEdicionMoneda(ucRecepcionEditLin.existsLineasConPedidos());

                if (Convert.ToBoolean(sender))
                {
                    calcularImporteTotal();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Blocks a second info box while one is open; reset when that box closes.
        /// </summary>
        private bool isReverting;
        /// <summary>
        /// Undoes a header lookup change: clears the control, sets it to autocomplete, and puts
        /// back the stored value for "Empresa", "Proveedor" or "Moneda"; other type names are only
        /// cleared. The value is restored on every call, but the message appears only when no other
        /// is open.
        /// </summary>
        private void revertirCambiosEnCabezal(UcCodeDescription ucCodeDescription, string typeObject)
        {
            try
            {
                ucCodeDescription.clear();
                ucCodeDescription.setSearchType(CodeDescriptionViewModel.SearchType.AutoComplete);

                switch (typeObject)
                {
                    case "Empresa":
                        ucRecepcionEditCab.setCodigoEmpresaBCtl(vm.EmpresaSeleccionada.CodEmpresa);
                        break;
                    case "Proveedor":
                        ucRecepcionEditCab.setProveedorInfo(vm.ProveedorSeleccionado);
                        break;
                    case "Moneda":
                        ucRecepcionEditCab.setMonedaRecepcion(vm.MonedaSeleccionada);
                        break;
                }

                if (isReverting)
                {
                    return;
                }

                isReverting = true;

                var messageBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_PEDIDOS_RELACIONADOS, Util.Constantes.InformMessageType.Info);
                messageBox.Closed += delegate
                {
                    isReverting = false;
                };
                messageBox.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        
        /// <summary>
        /// The total is the sum of Importe over the tax lines the view model computes from the
        /// current lines, for example 100 and 21 give 121; columns are recomputed once the grid has
        /// columns.
        /// </summary>
        private void calcularImporteTotal()
        {
            try
            {
                var total = vm.calcularImpuestosFactura(ucRecepcionEditLin.getRecepcionLineas()).Sum(imp => imp.Importe);
                ucRecepcionEditCab.setImporteTotal(total);

                if (ucRecepcionEditLin.vm.GrdMgr != null && ucRecepcionEditLin.vm.GrdMgr.Grid != null && ucRecepcionEditLin.vm.GrdMgr.Grid.Columns != null && ucRecepcionEditLin.vm.GrdMgr.Grid.Columns.Count > 0)
                {
                    ucRecepcionEditLin.vm.ShowHideColumns();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Picks the currency for a new receipt: the supplier's legal currency when present,
        /// otherwise the company's, otherwise empty; the header applies the result.
        /// </summary>
        private void asignarValoresPorDefecto()
        {
            string monedaLegal = string.Empty;

            if (vm.ProveedorSeleccionado != null && !string.IsNullOrWhiteSpace(vm.ProveedorSeleccionado.MonedaLegal))
            {
                monedaLegal = vm.ProveedorSeleccionado.MonedaLegal;
            }

            if (monedaLegal == string.Empty && vm.EmpresaSeleccionada != null && !string.IsNullOrWhiteSpace(vm.EmpresaSeleccionada.MonedaLegal))
            {
                monedaLegal = vm.EmpresaSeleccionada.MonedaLegal;
            }

            ucRecepcionEditCab.asignarValoresPorDefecto(monedaLegal);
        }

        /// <summary>
        /// Rebuilds the key values of every line from the stored company, supplier, number and date
        /// plus the movement class, which is empty when none is selected.
        /// </summary>
        private void actualizarClaveEnLineas()
        {
            var tipoRecepcion = ucRecepcionEditCab.comboBoxClaseMovimiento.SelectedValue != null ? ucRecepcionEditCab.comboBoxClaseMovimiento.SelectedValue.ToString() : string.Empty;
            ucRecepcionEditLin.actualizarValoresClaveEnLineas(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroRecepcionSeleccionada, vm.FechaSeleccionada, tipoRecepcion);
        }

        /// <summary>
        /// Starts a rate lookup only when not already busy; the header's return value becomes
        /// IsBusy, and ucRecepcionEditCab_OnGetTipoDeCambio clears it. Reads
        /// vm.RecepcionDeMaterialesIni.MonedaOrigen, so an initial receipt must exist.
        /// </summary>
        private void getTipoDeCambio()
        {
            try
            {
                if (!vm.IsBusy)
                {
                    vm.IsBusy = ucRecepcionEditCab.getTipoDeCambio(vm.IsNuevaRecepcion, vm.MonedaSeleccionada, vm.RecepcionDeMaterialesIni.MonedaOrigen);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A TipoCambio sender sends its value to the lines and revalidates cost centres for the
        /// stored company; IsBusy is cleared for any sender.
        /// </summary>
        private void ucRecepcionEditCab_OnGetTipoDeCambio(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    if (sender is TipoCambio)
                    {
                        ucRecepcionEditLin.setTipoCambio((sender as TipoCambio).Valor);
                        ucRecepcionEditLin.validarCentrosDeCostos(vm.EmpresaSeleccionada);
                    }

                    vm.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region imagenes adjuntas

        /// <summary>
        /// Both attachment grids only switch the shared busy flag on and off.
        /// </summary>
        private void ImagenesAdjuntas_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }

        private void ImagenesAdjuntas_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        #endregion

        #region documentos adjuntos

        private void DocumentosAdjuntos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;

        }

        private void DocumentosAdjuntos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }
        #endregion


        #region funciones

        /// <summary>
        /// Prepares the control for use outside the list screen: sets the screen id on control and
        /// view model and disables new, delete and list, leaving save, refresh and print.
        /// </summary>
        public void edicionExterna(string screenId)
        {
            isEdicionExterna = true;
            ScreenId = screenId;
            vm.ScreenId = screenId;
            buttonNueva.IsEnabled = false;
            buttonEliminar.IsEnabled = false;
            buttonListado.IsEnabled = false;
        }

        /// <summary>
        /// Print passes the same checks as save. With pending changes it saves with the print flag,
        /// so printing follows the save event; without changes it prints at once. A failed
        /// validation shows the line error when there is one.
        /// </summary>
        private void buttonImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isCompraTipoOk() || !isTrabajadorRecibeOk())
                {
                    tabControl.mostrarTab(0);
                    tabControl.SetTabError(0);
                    return;
                }

                string resultado;
                if (isValidRecepcionDeMateriales(out resultado))
                {
                    if (existenCambiosPorConfirmar())
                    {
                        guardarRecepcionDeMateriales(false, false, true);
                    }
                    else
                    {
                        imprimir();
                    }
                }
                else if (resultado != string.Empty)
                {
                    new ChWinZalvovexMessageBox(TITLE_ERROR, resultado, Util.Constantes.InformMessageType.Error).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Prints vm.RecepcionDeMaterialesIni rather than the screen contents, which is why changes
        /// are saved before printing; nothing happens when no initial receipt exists.
        /// </summary>
        private void imprimir()
        {
            try
            {
                if (vm.RecepcionDeMaterialesIni != null)
                {
                    var impPrint = new UcImprimirPlantillas();
                    impPrint.initRecepcionDeMateriales(vm.RecepcionDeMaterialesIni);

                    var cwImprimirFra = new ZalvovexChildWindow(Translator.Translate("Imprimir Recepción de Materiales"), impPrint);
                    cwImprimirFra.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Switching to Impuestos and back to Lineas makes tabControlDetalles_SelectionChanged
        /// rebuild the taxes from the screen.
        /// </summary>
        private void rePaintEditedGrid()
        {
            tabControlDetalles.SelectedIndex = 1;
            tabControlDetalles.SelectedIndex = 0;
        }

        /// <summary>
        /// For a new receipt, outer tabs 1 and 2 are turned off, errors cleared, an empty initial
        /// receipt created and both attachment grids bound to it; otherwise only the header leaves
        /// its new-receipt mode.
        /// </summary>
        public void habilitarEdicion(bool isNuevaRecepcion)
        {
            vm.IsNuevaRecepcion = isNuevaRecepcion;
            if (isNuevaRecepcion)
            {
                tabControl.apagarTab(1);
                tabControl.apagarTab(2);
                tabControl.ClearTabErrors();
                
                vm.RecepcionDeMaterialesIni = new FacturaDeCompra();
                ucRecepcionEditCab.habilitarEdicion(true);

                ucImagenesAdjuntas.LoadGrid(vm.RecepcionDeMaterialesIni);
                ucDocumentosAdjuntos.LoadGrid(vm.RecepcionDeMaterialesIni);
            }
            else
            {
                ucRecepcionEditCab.habilitarEdicion(false);
            }
        }

        /// <summary>
        /// A null company is ignored; otherwise it is stored and set in the header code, header
        /// info and lines, and the columns are recomputed.
        /// </summary>
        public void setEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            if (empresaBCtl != null)
            {
                vm.EmpresaSeleccionada = empresaBCtl;
                ucRecepcionEditCab.setCodigoEmpresaBCtl(empresaBCtl.CodEmpresa);
                ucRecepcionEditCab.setEmpresaInfo(empresaBCtl);
                ucRecepcionEditLin.vm.setEmpresaInfo(empresaBCtl);
                ucRecepcionEditLin.vm.ShowHideColumns();
            }
        }

        /// <summary>
        /// Tax types are kept in the view model so ViewModel_OnReadRecepcionDeMateriales can pass
        /// them to the taxes view again when editing externally.
        /// </summary>
        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            vm.TiposIva = tiposIvaContainer;
            ucRecepcionEditImp.setTiposIva(tiposIvaContainer);
        }

        public void editRecepcionDeMaterialesSel(FacturaDeCompra recepcionDeMaterialesCab)
        {
            vm.editRecepcionDeMaterialesSel(recepcionDeMaterialesCab);
        }

        /// <summary>
        /// Edit and delete permissions must be set before the read request, because the loaded data
        /// is shown later, in ViewModel_OnReadRecepcionDeMateriales.
        /// </summary>
        public void editRecepcionDeMateriales(string codEmpresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura,
            bool permitirEdicion, bool permitirBorrar)
        {
            ucRecepcionEditCab.PermitirEdicion = permitirEdicion;
            ucRecepcionEditLin.PermitirEdicion = permitirEdicion;
            buttonEliminar.IsEnabled = permitirBorrar;
            vm.editRecepcionDeMateriales(codEmpresa, tipoDocumento, codProveedor, nroFactura, fechaFactura);        
        }

        /// <summary>
        /// Shows a loaded receipt; a sender that is not a FacturaDeCompra is ignored. In external
        /// edition the screen is first switched to existing-receipt mode and the taxes view
        /// initialised, then the fields are filled and the total recalculated.
        /// </summary>
        private void ViewModel_OnReadRecepcionDeMateriales(object sender, EventArgs e)
        {
            try
            {
                var recepcionDeMateriales = sender as FacturaDeCompra;

                if ( recepcionDeMateriales != null)
                {
                    if (isEdicionExterna)
                    {
                        habilitarEdicion(false);

                        if (vm.TiposIva != null)
                        {
                            ucRecepcionEditImp.setTiposIva(vm.TiposIva);
                        }

                        ucRecepcionEditImp.init();
                    }

                    objectToScreen(recepcionDeMateriales);
                    calcularImporteTotal();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only the taxes tab (index 1) triggers work: a full object is built from the screen so
        /// the taxes match the current lines.
        /// </summary>
        private void tabControlDetalles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (tabControlDetalles.SelectedIndex == 1)
                {
                    var recepcionDeMateriales = screenToObject();
                    ucRecepcionEditImp.objectToScreen(recepcionDeMateriales);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The selected values are stored in the view model before the child controls are filled,
        /// so the equality checks in the selection handlers see the loaded values. Afterwards the
        /// currency lock follows the linked orders and the purchase type is stored.
        /// </summary>
        private void objectToScreen(FacturaDeCompra recepcionDeMateriales)
        {
            vm.EmpresaSeleccionada = recepcionDeMateriales.EmpresaFacCompra;
            vm.ProveedorSeleccionado = recepcionDeMateriales.ProveedorFacCompra;
            vm.MonedaSeleccionada = recepcionDeMateriales.MonedaOrigen;
            vm.FechaSeleccionada = recepcionDeMateriales.FechaFactura;
            vm.NroRecepcionSeleccionada = recepcionDeMateriales.NroFactura;

            ucRecepcionEditCab.objectToScreen(recepcionDeMateriales);
            ucRecepcionEditLin.objectToScreen(recepcionDeMateriales);
            ucRecepcionEditImp.objectToScreen(recepcionDeMateriales);

            ucImagenesAdjuntas.LoadGrid(recepcionDeMateriales);
            ucDocumentosAdjuntos.LoadGrid(recepcionDeMateriales);

            ucRecepcionEditCab.habilitarEdicionMoneda(ucRecepcionEditLin.existsLineasConPedidos());

            vm.CompraTipoSeleccionado = recepcionDeMateriales.IdCompraTipo;
            ucCompraEditAdditionalData.objectToScreen(recepcionDeMateriales);

            ucRecepcionEditLin.vm.ShowHideColumns();
        }

        /// <summary>
        /// Builds a new receipt from header and lines, then derives the taxes and totals:
        /// ImporteOrigen is the sum of tax Importe and ImporteLegal is that times TipoCambio, for
        /// example 121 at rate 2 gives 242. Attachments are taken from both grids' data sources.
        /// </summary>
        private FacturaDeCompra screenToObject()
        {
            var recepcionDeMateriales = new FacturaDeCompra();

            ucRecepcionEditCab.screenToObject(ref recepcionDeMateriales);
            ucRecepcionEditLin.screenToObject(ref recepcionDeMateriales);

            recepcionDeMateriales.Impuestos = vm.calcularImpuestosFactura(recepcionDeMateriales.Lineas);
            recepcionDeMateriales.ImporteOrigen = recepcionDeMateriales.Impuestos.Sum(imp => imp.Importe);
            recepcionDeMateriales.ImporteLegal = recepcionDeMateriales.ImporteOrigen * recepcionDeMateriales.TipoCambio;

            recepcionDeMateriales.Imagenes = ucImagenesAdjuntas.DataSource as BusinessContainer<ArchivoFacturas>;
            recepcionDeMateriales.Archivos = ucDocumentosAdjuntos.DataSource as BusinessContainer<ArchivoFacturas>;

            return recepcionDeMateriales;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Returns true when the control can be released at once. With pending changes it returns
        /// false and asks the user; closing then goes on in OnMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool res = true;
            if (existenCambiosPorConfirmar())
            {
                res = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM,
                        Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
                messageBox.Show();
            }

            return res;
        }

        /// <summary>
        /// Yes saves with the closing flag when validation passes and changes remain; No closes the
        /// view model without saving; Cancel keeps the control open.
        /// </summary>
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        string resultado;
                        if (isValidRecepcionDeMateriales(out resultado) && existenCambiosPorConfirmar())
                        {
                            guardarRecepcionDeMateriales(true, false, false);
                        }
                        else if (resultado != string.Empty)
                        {
                            new ChWinZalvovexMessageBox(TITLE_ERROR, resultado, Util.Constantes.InformMessageType.Error).Show();
                        }
                        break;

                    case MessageBoxResult.No:
                        vm.Close();
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion
                        
        #region IUserControlManager Members

        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Styling runs only after Loaded, because the child controls are initialised there.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        #endregion

        /// <summary>
        /// Given to vm.init in the constructor; edicionExterna later sets both this and
        /// vm.ScreenId.
        /// </summary>
        public string ScreenId { get; set; }

        #region eventos

        /// <summary>
        /// Sender is the saved receipt, with company and supplier display text filled in.
        /// </summary>
        public event EventHandler<EventArgs> OnSaveRecepcionDeMateriales;
        /// <summary>
        /// Sender is the deleted receipt.
        /// </summary>
        public event EventHandler<EventArgs> OnDeleteRecepcionDeMateriales;
        /// <summary>
        /// Raised with this control as sender; when subscribed, it replaces the control's own close
        /// handling.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnCloseRecepcionDeMateriales;
        /// <summary>
        /// Sender is the current company when an existing receipt was open, otherwise null.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnNewRecepcionDeMateriales;
        #endregion
    }
}
