/*
 * Edits one purchase invoice through a header control, one of three line controls chosen by the
 * kind string ("O", "AO", or any other value handled as a reception), a matching due-dates
 * control, taxes, additional data and two attachment grids in nested tabs. The view model loads,
 * saves, deletes and generates due dates, and answers through events that refill or lock the child
 * controls. Header handlers compare new values with those stored in the view model, and on a real
 * change they push key values to lines and due dates. Line changes recompute the total, and a
 * changed total clears the due-dates-generated flag.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    #region Directivas_de_utilizacion

    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Linq;

    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using Zalvovex.BrickControl.Util.Constantes;
    using Constantes = Zalvovex.BrickControl.Util.Constantes;

    using Infragistics.Controls.Grids.Primitives;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Editors;
    using Zalvovex.BrickControl.Silverlight.UserControls;
    using Zalvovex.BrickControl.Silverlight.Busquedas;
    using Zalvovex.Renrerix.Core.ImputacionCostos;
    using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
    using Zalvovex.Renrerix.Core.Terceros;
    using Zalvovex.Renrerix.Core.Comunes;
    using System.Windows.Controls.Primitives;
    using Zalvovex.BrickControl.Auxiliares;
    using System.Windows.Input;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Utils;
    using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;

    #endregion

    public partial class UcFacturasCompraEdit : UserControl, IUserControlManager
    {
        #region Eventos
        /// <summary>
        /// Raised from the save callback with the saved FacturaDeCompra as sender and null args.
        /// Before it is raised, the company and supplier display names are copied onto the invoice
        /// so the listener can show them.
        /// </summary>
        public event EventHandler<EventArgs> OnSaveFacturaDeCompra;
        /// <summary>
        /// Raised from the delete callback with the deleted invoice as sender. The editor then asks
        /// to be closed straight afterwards.
        /// </summary>
        public event EventHandler<EventArgs> OnDeleteFacturaDeCompra;
        /// <summary>
        /// Raised by closeFacturasCompraEdit with this control as sender. When nobody subscribes
        /// and the editor is in external mode, the view model is closed instead.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnCloseFacturaDeCompra;
        /// <summary>
        /// Raised by restartFacturasCompraEdit with an object array as sender. The array holds the
        /// invoice kind and, for an existing invoice, the selected company; for a new invoice the
        /// second slot is null.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnNewFacturaDeCompra;
        #endregion
        #region Variables privadas
        /// <summary>
        /// Titles and messages are translated once, when the control is constructed, and are reused
        /// by every confirmation, information and error box in this class.
        /// </summary>
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string TITLE_ERROR = Utility.Translator.Translate("Error");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("Desea guardar los cambios antes de continuar?");
        private string MESSAGE_DELETE = Utility.Translator.Translate("Desea eliminar la información de la factura?");
        private string MESSAGE_DESCUADRE = Utility.Translator.Translate("Existe un descuadre entre el importe total ingresado y la sumatoria de los importes en las líneas.");
        private string MESSAGE_PEDIDOS_RELACIONADOS = Utility.Translator.Translate("Imposible realizar el cambio, hay Pedidos de Compra relacionados. Para hacer el cambio, antes debe eliminar las líneas relacionadas con Pedidos de Compra");

        /// <summary>
        /// View model taken from the XAML resources. It holds the last accepted key values that the
        /// header handlers compare against, and it raises the asynchronous callbacks this control
        /// subscribes to.
        /// </summary>
        public FacturasCompraEditViewModel vm;

        /// <summary>
        /// Set on the first Loaded event. This ensures that child initialization and the grid event
        /// wiring happen only once, even when the control is loaded again.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// isClosing and isRestarting record what the save callback must do after a successful
        /// save: close, ask the container for a new invoice, or stay in edit mode. Both are set
        /// just before the asynchronous save starts.
        /// </summary>
        private bool isClosing;
        private bool isRestarting;
        /// <summary>
        /// True once due dates exist for the current values. Selecting the due-dates tab
        /// regenerates them only while this is false; a changed total or an advance assignment sets
        /// it back to false.
        /// </summary>
        private bool isVencimientosGenerados;

        /// <summary>
        /// Two attachment grids created with the same entity key. They differ only in TipoAdjunto.
        /// </summary>
        private UcArchivosAdjuntos ucImagenesAdjuntas;
        private UcArchivosAdjuntos ucDocumentosAdjuntos;
        /// <summary>
        /// Header control. The constructor wires its lookups, editors and exchange-rate event to
        /// the key-value handlers of this class.
        /// </summary>
        private UcFacturasCompraEditCab ucFacturasCompraEditCab;
        private UcFacturasCompraEditLin ucFacturasCompraEditLin; //de líneas de artículo del inventario.
        private UcFacturasCompraEditLinArt ucFacturasCompraEditLinArt; //de líneas de artículo de pedido de compra.
        private UcFacturaRecepcionEditLin ucFacturaRecepcionEditLin; // de recepciones de mercadería
        /// <summary>
        /// Due-dates controls. The compra control serves kinds "O" and "AO", and the recepcion
        /// control serves every other kind. The constructor creates only the one that matches the
        /// kind.
        /// </summary>
        private UcFacturasCompraEditVenc ucFacturasCompraEditVenc;
        private UcFacturaRecepcionEditVenc ucFacturaRecepcionEditVenc;
        private UcFacturasCompraEditImp ucFacturasCompraEditImp;
        /// <summary>
        /// Outer container with three tabs: 0 holds the header and details, 1 holds images and 2
        /// holds documents. The indices passed to mostrarTab, SetTabError, apagarTab and prenderTab
        /// follow this order.
        /// </summary>
        private UcTabTransitionControl tabControl;
        private UcCompraAdditionalData ucCompraEditAdditionalData;

        /// <summary>
        /// Created only when the approvals tab is added. While it is null there is no approvals
        /// control, and every method that uses it checks for that first.
        /// </summary>
        private UcAprobaciones ucAprobaciones;
        /// <summary>
        /// Inner tabs under the header: lines, due dates, taxes and additional data at indices 0 to
        /// 3. When created, an approvals tab is appended last.
        /// </summary>
        private TabControl tabControlDetalles;
        /// <summary>
        /// Invoice kind given to the constructor. Each if/else chain in this class treats "O" and
        /// "AO" explicitly and sends every other value down the reception branch.
        /// </summary>
        private string tipoFactura;
        /// <summary>
        /// Set by edicionExterna. It disables the navigation buttons, defers due-date and tax
        /// initialization to the read callback, and changes how closing and Dispose behave.
        /// </summary>
        private bool isEdicionExterna;
        /// <summary>
        /// True when the last read or saved invoice carries at least one approval. It is passed to
        /// the header and due-dates controls to decide what they allow to be edited.
        /// </summary>
        private bool existeAprobaciones;

        /// <summary>
        /// Placeholder key given to new lines when no company or invoice number has been entered
        /// yet.
        /// </summary>
        private const string DUMMY_VALUE = "Dummy";
        /// <summary>
        /// Keeps the purchase-orders warning from stacking. While one warning box is open, later
        /// reverts skip showing another, and the flag is cleared when the box closes.
        /// </summary>
        private bool isReverting;
        #endregion //Variables privadas

        #region Propiedades
        /// <summary>
        /// The constructor passes the current value of this property to vm.init before any caller
        /// can assign it. edicionExterna later sets it on both this control and the view model.
        /// </summary>
        public string ScreenId { get; set; }
        #endregion //Propiedades

        #region Constructor
        /// <summary>
        /// Builds every child control for the given kind and wires its events, then lays the
        /// controls out in tabs. Tab creation reads these fields, so the children must exist before
        /// createUcTabControl runs.
        /// </summary>
        public UcFacturasCompraEdit(string tipoFactura)
        {
            InitializeComponent();

            // The view model lives in XAML resources, so InitializeComponent has to run before it
            // can be read.
            this.vm = (FacturasCompraEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher, ScreenId);
            this.loaded = false;
            this.isClosing = false;
            this.isRestarting = false;

            this.tipoFactura = tipoFactura;
            isEdicionExterna = false;
            // At construction existeAprobaciones is false either way. It only becomes true when a
            // read or save reports approvals.
            if (vm.IsNuevaFactura) existeAprobaciones = false;

            ucFacturasCompraEditCab = new UcFacturasCompraEditCab(tipoFactura);
            ucFacturasCompraEditCab.HorizontalAlignment = HorizontalAlignment.Left;
            // Selecting a company drives the lines, the due dates and the exchange rate. Text
            // changes and lost focus matter only for kind "AO", whose line columns depend on the
            // company.
            ucFacturasCompraEditCab.ucCodeDescriptionEmpresas.OnSelect += new EventHandler(ucCodeDescriptionEmpresas_OnSelect);
            ucFacturasCompraEditCab.ucCodeDescriptionEmpresas.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionEmpresas_TextChanged;
            ucFacturasCompraEditCab.ucCodeDescriptionEmpresas.LostFocus += ucCodeDescriptionEmpresas_LostFocus;
            ucFacturasCompraEditCab.ucCodeDescriptionProveedores.OnSelect += new EventHandler(ucCodeDescriptionProveedores_OnSelect);
            ucFacturasCompraEditCab.ucCodeDescriptionProveedores.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionProveedores_TextChanged;
            ucFacturasCompraEditCab.ucCodeDescripcionFormaDePago.OnSelect += new EventHandler(ucCodeDescripcionFormaDePago_OnSelect);
            // A change to the total amount or the payment form regenerates due dates. Date and
            // currency changes also request an exchange rate, which comes back through
            // OnGetTipoDeCambio.
            ucFacturasCompraEditCab.numericEditorImporteTotal.LostFocus += numericEditorImporteTotal_LostFocus;
            ucFacturasCompraEditCab.ucCodeDescripcionMonedas.OnSelect += new EventHandler(ucCodeDescripcionMonedas_OnSelect);
            ucFacturasCompraEditCab.ucCodeDescripcionMonedas.AutoCompleteBoxControl.TextChanged += ucCodeDescripcionMonedas_TextChanged;
            ucFacturasCompraEditCab.ucCodeDescripcionMonedas.LostFocus += ucCodeDescripcionMonedas_LostFocus;
            ucFacturasCompraEditCab.datePickerFechaFactura.SelectedDateChanged += new System.Windows.Controls.SelectionChangedEventHandler(datePickerFechaFactura_SelectedDateChanged);
            ucFacturasCompraEditCab.textBoxNumeroFactura.LostFocus += textBoxNumeroFactura_LostFocus;
            ucFacturasCompraEditCab.OnGetTipoDeCambio += ucFacturasCompraEditCab_OnGetTipoDeCambio;
            ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.OnSelect += ucCodeDescriptionCompraTipo_OnSelect;

            // Called with the approvals flag, which is still false at this point.
            ucFacturasCompraEditCab.habilitarfacturaTipoMonedaAndDatosadicionales(existeAprobaciones);

            // Creates exactly one lines control for each of the three listed kinds. The other two
            // fields stay null, so every later access repeats the same kind check.
            switch (tipoFactura)
            {
                case "O":
                    ucFacturasCompraEditLin = new UcFacturasCompraEditLin();
                    break;
                case "AO":
                    ucFacturasCompraEditLinArt = new UcFacturasCompraEditLinArt();
                    break;
                case "R":
                    ucFacturaRecepcionEditLin = new UcFacturaRecepcionEditLin();
                    break;
            }
            // "O" and "AO" get the compra due-dates control and every other kind gets the
            // recepcion one. Both start with the approvals flag, which is false here.
            if (this.tipoFactura == "O" || this.tipoFactura == "AO")
            {
                ucFacturasCompraEditVenc = new UcFacturasCompraEditVenc();
                ucFacturasCompraEditVenc.habilitarGridVencimientos(existeAprobaciones);
            }
            else
            {
                ucFacturaRecepcionEditVenc = new UcFacturaRecepcionEditVenc();
                ucFacturaRecepcionEditVenc.habilitarGridVencimientos(existeAprobaciones);
            }
            ucFacturasCompraEditImp = new UcFacturasCompraEditImp();
            // Both tax callbacks clear IsBusy. Each receives either an Exception or a decimal
            // total as sender.
            ucFacturasCompraEditImp.OnImpuestosCalculados += new EventHandler<EventArgs>(ucFacturasCompraEditImp_OnImpuestosCalculados);
            ucFacturasCompraEditImp.OnImporteTotalCalculado += new EventHandler<EventArgs>(ucFacturasCompraEditImp_OnImporteTotalCalculado);

            // Primeros eventos
            vm.OnReadFacturaDeCompra += new EventHandler<EventArgs>(ViewModel_OnReadFacturaDeCompra);
            // Resto de eventos.
            vm.OnExistFacturaDeCompra += new EventHandler<EventArgs>(ViewModel_OnExistFacturaDeCompra);
            // The remaining callbacks deliver the results of save, delete, due-date generation,
            // the paid-due-dates warning, approval ranges and signature configuration. Each one
            // runs after the matching view model request completes.
            vm.OnSaveFacturaDeCompra += new EventHandler<EventArgs>(ViewModel_OnSaveFacturaDeCompra);
            vm.OnDeleteFacturaDeCompra += new EventHandler<EventArgs>(ViewModel_OnDeleteFacturaDeCompra);
            vm.OnGenerarVencimientosDePago += new EventHandler<EventArgs>(ViewModel_OnGenerarVencimientosDePago);
            vm.OnExisteVencimientosDePago += new EventHandler(ViewModel_OnExisteVencimientosDePago);
            vm.OnObtenerRangosDeAprobaciones += new EventHandler(ViewModel_OnObtenerRangosDeAprobaciones);
            vm.OnObtenerConfiguracionFirmasAprobacion += new EventHandler(ViewModel_OnObtenerConfiguracionFirmasAprobacion);

            // Adjuntos
            ucImagenesAdjuntas = new UcArchivosAdjuntos("FACTURACOMPRA");
            // While an attachment grid works, IsBusy is held true, and its Terminar event sets it
            // back to false. Both grids share that single flag.
            ucImagenesAdjuntas.EmpezarAnimacionEspera += ImagenesAdjuntas_EmpezarAnimacionEspera;
            ucImagenesAdjuntas.TerminarAnimacionEspera += ImagenesAdjuntas_TerminarAnimacionEspera;
            ucImagenesAdjuntas.TipoAdjunto = "Imagen";
            ucDocumentosAdjuntos = new UcArchivosAdjuntos("FACTURACOMPRA");
            ucDocumentosAdjuntos.EmpezarAnimacionEspera += DocumentosAdjuntos_EmpezarAnimacionEspera;
            ucDocumentosAdjuntos.TerminarAnimacionEspera += DocumentosAdjuntos_TerminarAnimacionEspera;
            ucDocumentosAdjuntos.TipoAdjunto = "Otros";

            //Datos adicionales
            ucCompraEditAdditionalData = new UcCompraAdditionalData();
            // Selecting the receiving worker in the additional data tab updates the header's
            // worker info and the stored Orden.
            ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.OnSelect += new EventHandler(ucCodeDescriptionTrabajadorRecibe_OnSelect);
            ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.LostFocus += ucCodeDescriptionTrabajadorRecibe_LostFocus;

            // The approval status label starts collapsed and uses a yellow foreground.
            ucFacturasCompraEditCab.vm.EstadoAprobacionVisible = Visibility.Collapsed;
            ucFacturasCompraEditCab.labelEstadoAprobacion.Foreground = new SolidColorBrush(Colors.Yellow);

            // Runs last because it places the child controls created above into their tabs.
            createUcTabControl();
        }

        /// <summary>
        /// Sets the due-dates grid and the approval label from the header's pending-signature
        /// check. A pending signature gives ESTADO_PENDIENTE on red; no pending signature gives
        /// ESTADO_APROBADA on green. The signature-configuration callback calls this when approvals
        /// or roles exist.
        /// </summary>
        public void enableDisableFechaPago()
        {
            bool enabled = ucFacturasCompraEditCab.vm.existeFirmaPendiente();

            if (tipoFactura == "O" || tipoFactura == "AO")
            {
                // Creates the due-dates control for the kind if it is null, then passes it the
                // pending-signature flag.
                if (ucFacturasCompraEditVenc == null) ucFacturasCompraEditVenc = new UcFacturasCompraEditVenc();
                ucFacturasCompraEditVenc.habilitarGridVencimientos(enabled);
            }
            else
            {
                if (ucFacturaRecepcionEditVenc == null) ucFacturaRecepcionEditVenc = new UcFacturaRecepcionEditVenc();
                ucFacturaRecepcionEditVenc.habilitarGridVencimientos(enabled);
            }

            if (enabled)
            {
                ucFacturasCompraEditCab.vm.EstadoAprobacion = ucFacturasCompraEditCab.vm.ESTADO_PENDIENTE;
                ucFacturasCompraEditCab.labelEstadoAprobacion.Background = new SolidColorBrush(Colors.Red);
            }
            else
            {
                ucFacturasCompraEditCab.vm.EstadoAprobacion = ucFacturasCompraEditCab.vm.ESTADO_APROBADA;
                ucFacturasCompraEditCab.labelEstadoAprobacion.Background = new SolidColorBrush(Colors.Green);
            }
        }

        /// <summary>
        /// Clearing the worker text resets the highlight, clears the header's worker info and sets
        /// the stored Orden to 0. Any later selection therefore differs from the stored value and
        /// counts as a change. Text that is not empty is left alone.
        /// </summary>
        private void ucCodeDescriptionTrabajadorRecibe_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.AutoCompleteBoxControl.Text))
                {
                    ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.AutoCompleteBoxControl.Background = new SolidColorBrush(Colors.White);
                    ucFacturasCompraEditCab.setTrabajadorRecibeInfo(null);
                    vm.TrabajadorRecibeSeleccionado = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Compares the chosen worker's Orden with the stored one. An equal value means a reselect,
        /// which only refreshes the header info. A different value tints the box, refreshes the
        /// header and stores the new Orden.
        /// </summary>
        private void ucCodeDescriptionTrabajadorRecibe_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    TrabajadorBCtl trabajadorBCtl = new TrabajadorBCtl();
                    CodeDescription codeDescription = sender as CodeDescription;
                    if (codeDescription != null)
                    {
                        // The placeholder TrabajadorBCtl is replaced by the selected object
                        // whenever the sender is a CodeDescription.
                        trabajadorBCtl = codeDescription.SelectedObject as TrabajadorBCtl;

                        if (vm.TrabajadorRecibeSeleccionado == trabajadorBCtl.Orden)
                        {
                            ucFacturasCompraEditCab.setTrabajadorRecibeInfo(trabajadorBCtl);
                            return;
                        }
                        else
                        {
                            // A light tint (ARGB 255, 239, 255, 255) is applied only when the
                            // worker differs from the stored one.
                            ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.AutoCompleteBoxControl.Background
                                = new SolidColorBrush(Color.FromArgb(255, 239, 255, 255));
                                
                            ucFacturasCompraEditCab.setTrabajadorRecibeInfo(trabajadorBCtl);
                        }
                    }
                    else
                    {
                        // Without a CodeDescription sender, the header info is cleared. The stored
                        // Orden then comes from the empty TrabajadorBCtl created at the top.
                        ucFacturasCompraEditCab.setTrabajadorRecibeInfo(null);
                    }

                    vm.TrabajadorRecibeSeleccionado = trabajadorBCtl.Orden;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only for kind "AO": the lines grid recomputes its visible columns once the company box
        /// loses focus.
        /// </summary>
        private void ucCodeDescriptionEmpresas_LostFocus(object sender, RoutedEventArgs e)
        {
            if (tipoFactura == "AO")
            {
                ucFacturasCompraEditLinArt.vm.ShowHideColumns();
            }
        }
        /// <summary>
        /// Follows the same reselect pattern as the worker handler, keyed on CompraTipo.Codigo. For
        /// an existing invoice, both the reselect path and the change path request the signature
        /// configuration again.
        /// </summary>
        private void ucCodeDescriptionCompraTipo_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    Zalvovex.Renrerix.Core.ImputacionCostos.CompraTipo compraTipo = new Zalvovex.Renrerix.Core.ImputacionCostos.CompraTipo();
                    CodeDescription codeDescription = sender as CodeDescription;
                    if (codeDescription != null)
                    {
                        compraTipo = codeDescription.SelectedObject as Zalvovex.Renrerix.Core.ImputacionCostos.CompraTipo;

                        if (vm.CompraTipoSeleccionado == compraTipo.Codigo)
                        {
                            ucFacturasCompraEditCab.setCompraTipoInfo(compraTipo);
                            if (!vm.IsNuevaFactura)
                            {
                                obtenerConfiguracionFirmasAprobacion();
                            }
                            return;
                        }
                        else
                        {
                            ucFacturasCompraEditCab.setCompraTipoInfo(compraTipo);
                        }
                    }
                    else
                    {
                        ucFacturasCompraEditCab.setCompraTipoInfo(null);
                    }

                    // Without a CodeDescription sender, the stored code comes from the fresh
                    // CompraTipo created at the top.
                    vm.CompraTipoSeleccionado = compraTipo.Codigo;

                    if (!vm.IsNuevaFactura)
                    {
                        obtenerConfiguracionFirmasAprobacion();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        /// <summary>
        /// Returns false only when the purchase-type lookup reports an error type that is not empty
        /// and not "Ok". An empty error type counts as valid.
        /// </summary>
        private bool isCompraTipoOk()
        {
            bool isOk = true;
            if (!string.IsNullOrEmpty(ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.vm.ErrorType)
                && ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.vm.ErrorType != "Ok")
                isOk = false;

            return isOk;
        }
        /// <summary>
        /// Applies the same rule as isCompraTipoOk to the receiving-worker lookup in the additional
        /// data tab.
        /// </summary>
        private bool isTrabajadorRecibeOk()
        {
            bool isOk = true;
            if (!string.IsNullOrEmpty(ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.vm.ErrorType)
                && ucCompraEditAdditionalData.ucCodeDescriptionTrabajadorRecibe.vm.ErrorType != "Ok")
                isOk = false;

            return isOk;
        }

        /// <summary>
        /// Paints the approvals message red or black from the header view model flag. It does
        /// nothing until the approvals control exists.
        /// </summary>
        private void setApprovalMesageColor()
        {
            if (ucAprobaciones != null)
            {
                if (ucFacturasCompraEditCab.vm.isRojoMensajeAprobacion)
                {
                    ucAprobaciones.labelMessage.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    ucAprobaciones.labelMessage.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
        }
        /// <summary>
        /// Builds the layout once. The first outer tab holds a three-row grid: the scrollable
        /// header, a splitter and the detail tabs. Images and documents follow as the second and
        /// third outer tabs. Later calls only refresh the transition settings from ScreenManager.
        /// Errors go to a message box, not to the view model.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                if (tabControl != null)
                {
                    tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                        ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    return; //no creamos un control nuevo porque estamos aprovechando código. 
                }

                tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                    ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

                Grid CabezalFactura = new Grid();
                RowDefinition rowDefinition1 = new RowDefinition();
                RowDefinition rowDefinition2 = new RowDefinition();
                RowDefinition rowDefinition3 = new RowDefinition();
                // Row 0 sizes to the header and row 1 holds the splitter with a minimum height of
                // 5. Row 2 takes the remaining space for the detail tabs.
                rowDefinition1.Height = new GridLength(1, GridUnitType.Auto);
                rowDefinition2.Height = new GridLength(1, GridUnitType.Auto);
                rowDefinition2.MinHeight = 5;
                rowDefinition3.Height = new GridLength(1, GridUnitType.Star);
                CabezalFactura.RowDefinitions.Add(rowDefinition1);
                CabezalFactura.RowDefinitions.Add(rowDefinition2);
                CabezalFactura.RowDefinitions.Add(rowDefinition3);

                ScrollViewer CabezalFacturaScrollViewer = new ScrollViewer();
                CabezalFacturaScrollViewer.Name = "CabezalFactura";
                CabezalFacturaScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                CabezalFacturaScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                CabezalFacturaScrollViewer.Content = this.ucFacturasCompraEditCab;

                GridSplitter GridSplitter = new GridSplitter();
                // ucCodeDescripcionMonedas_LostFocus looks for this name to detect focus leaving
                // the header toward the splitter.
                GridSplitter.Name = "GridSplitter";
                GridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;

                tabControlDetalles = new TabControl();
                tabControlDetalles.Name = "tabControlDetalles";
                // Selecting index 1 generates due dates when needed, and selecting index 2 loads
                // taxes.
                tabControlDetalles.SelectionChanged += new SelectionChangedEventHandler(tabControlDetalles_SelectionChanged);

                TabItem FacturaLineasTab = new TabItem();
                FacturaLineasTab.Name = "FacturaLineas";
                FacturaLineasTab.Header = Utility.Translator.Translate("Líneas");
                // Each kind puts its own lines control into the lines tab.
                if (tipoFactura == "O")
                {
                    FacturaLineasTab.Content = ucFacturasCompraEditLin;
                }
                else if (tipoFactura == "AO")
                {
                    FacturaLineasTab.Content = ucFacturasCompraEditLinArt;
                }
                else
                {
                    FacturaLineasTab.Content = ucFacturaRecepcionEditLin;
                }

                TabItem FacturaVencimientosTab = new TabItem();
                FacturaVencimientosTab.Name = "FacturaVencimientos";
                FacturaVencimientosTab.Header = Utility.Translator.Translate("Vencimientos");
                if (tipoFactura == "O" || tipoFactura == "AO")
                {
                    FacturaVencimientosTab.Content = this.ucFacturasCompraEditVenc;
                }
                else
                {
                    FacturaVencimientosTab.Content = this.ucFacturaRecepcionEditVenc;
                }

                TabItem FacturaImpuestosTab = new TabItem();
                FacturaImpuestosTab.Name = "FacturaImpuestos";
                FacturaImpuestosTab.Header = Utility.Translator.Translate("Impuestos");
                FacturaImpuestosTab.Content = this.ucFacturasCompraEditImp;

                TabItem CompraEditAdditionalDataTab = new TabItem();
                CompraEditAdditionalDataTab.Name = "CompraAditionalData";
                CompraEditAdditionalDataTab.Header = Utility.Translator.Translate("Datos Adicionales");
                CompraEditAdditionalDataTab.Content = this.ucCompraEditAdditionalData;

                // The order matters. The selection handler assumes lines at 0, due dates at 1 and
                // taxes at 2, and rePaintEditedGrid jumps to the last tab and back to 0.
                this.tabControlDetalles.Items.Add(FacturaLineasTab);
                this.tabControlDetalles.Items.Add(FacturaVencimientosTab);
                this.tabControlDetalles.Items.Add(FacturaImpuestosTab);
                this.tabControlDetalles.Items.Add(CompraEditAdditionalDataTab);

                Grid.SetRow(CabezalFacturaScrollViewer, 0);
                Grid.SetRow(GridSplitter, 1);
                Grid.SetRow(tabControlDetalles, 2);

                CabezalFactura.Children.Add(CabezalFacturaScrollViewer);
                CabezalFactura.Children.Add(GridSplitter);
                CabezalFactura.Children.Add(tabControlDetalles);

                tabControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", CabezalFactura);
                tabControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucImagenesAdjuntas);
                tabControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", ucDocumentosAdjuntos);

                this.Contenido.Children.Add(tabControl);

                // For receptions, the images and documents tabs start disabled. The save callback
                // re-enables them only for "O" and "AO".
                if (tipoFactura == "R")
                {
                    tabControl.apagarTab(1);
                    tabControl.apagarTab(2);
                }
            }
            catch (Exception ex)
            {
                // A failure here is shown directly in a message box because it happens while the
                // layout itself is being built.
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, 
                    Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Runs once. It applies styles, then initializes the kind's lines control and attaches the
        /// grid edit and deletion handlers. For receptions the handlers are attached before init,
        /// so events raised during init are already caught. In external editing, due-date and tax
        /// initialization wait for the read callback.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;
                loaded = true;
                this.regionalizar();

                if (tipoFactura == "O")
                {
                    this.ucFacturasCompraEditLin.init();
                    this.ucFacturasCompraEditLin.GrdMgrLineas.Grid.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(GridLineas_RowEnteringEditMode);
                    this.ucFacturasCompraEditLin.GrdMgrLineas.Grid.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(GrdLineas_RowExitedEditMode);
                    this.ucFacturasCompraEditLin.GrdMgrLineas.AfterRowsMarkedForDeletion += new EventHandler(GrdMgrLineas_AfterRowsMarkedForDeletion);
                }
                else if (tipoFactura == "AO")
                {
                    this.ucFacturasCompraEditLinArt.init();
                    ucFacturasCompraEditLinArt.OnPedidosRelacionados += ucFacturasCompraEditLinArt_OnPedidosRelacionados;
                    ucFacturasCompraEditLinArt.OnAsignacionAnticipo += ucFacturasCompraEditLinArt_OnAsignacionAnticipo;
                    this.ucFacturasCompraEditLinArt.GrdMgrLineas.Grid.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(GridLineas_RowEnteringEditMode);
                    this.ucFacturasCompraEditLinArt.GrdMgrLineas.Grid.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(GrdLineas_RowExitedEditMode);
                    this.ucFacturasCompraEditLinArt.GrdMgrLineas.AfterRowsMarkedForDeletion += new EventHandler(GrdMgrLineas_AfterRowsMarkedForDeletion);
                    // In "AO", the visible columns depend on the company, so they are recomputed
                    // after init.
                    ucFacturasCompraEditLinArt.vm.ShowHideColumns();
                }
                else
                {
                    this.ucFacturaRecepcionEditLin.OnFaltanDatos += ucFacturaRecepcionEditLin_OnFaltanDatos;
                    this.ucFacturaRecepcionEditLin.OnExistenRecepcionesAsociadas += ucFacturaRecepcionEditLin_OnExistenRecepcionesAsociadas;
                    this.ucFacturaRecepcionEditLin.OnRecargarRecepciones += ucFacturaRecepcionEditLin_OnRecargarRecepciones;
                    this.ucFacturaRecepcionEditLin.OnRecepcionModificada += ucFacturaRecepcionEditLin_OnRecepcionModificada;
                    this.ucFacturaRecepcionEditLin.init();
                    this.ucFacturaRecepcionEditLin.GrdMgrLineas.AfterRowsMarkedForDeletion += new EventHandler(GrdMgrLineas_AfterRowsMarkedForDeletion);
                }
                if (!isEdicionExterna)
                {
                    if (tipoFactura == "O" ||
                        tipoFactura == "AO")
                    {
                        this.ucFacturasCompraEditVenc.init();
                    }
                    else
                    {
                        this.ucFacturaRecepcionEditVenc.init();
                    }
                    this.ucFacturasCompraEditImp.init();
                }
                // The additional data control is initialized with the header's view model.
                this.ucCompraEditAdditionalData.init(ucFacturasCompraEditCab.getViewModel());
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// F4 to F8 run the same code as the New, Refresh, Save, Delete and List buttons. Those
        /// handlers do not read their sender or args, so null is passed.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F4:
                    this.buttonNueva_Click(null, null);
                    break;
                case Key.F5:
                    this.buttonRefrescar_Click(null, null);
                    break;
                case Key.F6:
                    this.buttonSave_Click(null, null);
                    break;
                case Key.F7:
                    this.buttonEliminar_Click(null, null);
                    break;
                case Key.F8:
                    this.buttonListado_Click(null, null);
                    break;
            }
        }
        #endregion

        #region Event Handlers Comandos

        #region Guardar
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            guardarFacturaDeCompra();
        }

        /// <summary>
        /// Checks three things in order before saving. First, a lookup error in the purchase type
        /// or the worker stops the save. Second, a required purchase type that is missing stops it.
        /// Third, the header, lines and attachments are validated. The first two failures highlight
        /// tab 0. A successful check saves without closing or restarting.
        /// </summary>
        public void guardarFacturaDeCompra()
        {
            try
            {
                if (!isCompraTipoOk() || !isTrabajadorRecibeOk())
                {
                    tabControl.mostrarTab(0);
                    tabControl.SetTabError(0);
                    return;
                }

                if (isRequeridoCompraTipo())
                {
                    tabControl.mostrarTab(0);
                    tabControl.SetTabError(0);
                    return;
                }

                string error;
                if (isValidFacturaDeCompra(out error))
                {
                    this.guardarFacturaDeCompra(false, false);
                }
                else if (error != string.Empty)
                {
                    new ChWinZalvovexMessageBox(TITLE_ERROR, error, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Stores the closing and restarting intent for the save callback, then sends a snapshot of
        /// the screen and the paid-due-date flag to the view model. Kinds other than "O" and "AO"
        /// use the reception save.
        /// </summary>
        private void guardarFacturaDeCompra(bool isClosing, bool isRestarting)
        {
            this.isClosing = isClosing;
            this.isRestarting = isRestarting;

            if (tipoFactura == "O" || tipoFactura == "AO")
            {
                vm.guardarFacturaDeCompra(screenToObject(), this.ucFacturasCompraEditVenc.existeVencimientoPago());
            }
            else
            {
                vm.guardarFacturaDeRecepcion(screenToObject(), this.ucFacturaRecepcionEditVenc.existeVencimientoPago());
            }
        }

        private void ViewModel_OnExistFacturaDeCompra(object sender, EventArgs e)
        {
            // The view model passes the message text as the sender. It is shown as is, under an
            // untranslated title.
            new ChWinZalvovexMessageBox("Información", sender as string, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok).Show();
        }

        /// <summary>
        /// Runs after a successful save, with the saved invoice as sender. It records approvals,
        /// trims and shows the number, and notifies the container. It then closes, restarts, or
        /// switches to edit mode. Edit mode locks edits for paid due dates or approvals, marks
        /// lines and due dates confirmed, rebinds attachments, re-enables attachment tabs for "O"
        /// and "AO", and reloads approvals for existing invoices. IsBusy is cleared unless an
        /// exception occurs.
        /// </summary>
        private void ViewModel_OnSaveFacturaDeCompra(object sender, EventArgs e)
        {
            try
            {
                FacturaDeCompra facturaDeCompra = sender as FacturaDeCompra;

                existeAprobaciones = facturaDeCompra.Aprobaciones.Count > 0;

                facturaDeCompra.trimNroFactura();
                ucFacturasCompraEditCab.setNroFactura(facturaDeCompra.NroFactura);

                if (this.OnSaveFacturaDeCompra != null)
                {
                    // Display names are filled only when a listener exists, because only the
                    // container uses them.
                    facturaDeCompra.EmpresaFactura = vm.EmpresaSeleccionada.EmpresaToString;
                    facturaDeCompra.ProveedorNombre = vm.ProveedorSeleccionado.ProveedorToString;
                    this.OnSaveFacturaDeCompra(facturaDeCompra, null);
                }

                if (isClosing)
                {
                    this.closeFacturasCompraEdit();
                }
                else if (isRestarting)
                {
                    this.restartFacturasCompraEdit();
                }
                else
                {
                    // habilitarEdicion(bool) sets IsNuevaFactura to false, so the existing-invoice
                    // block further down runs for a freshly saved new invoice too.
                    this.habilitarEdicion(facturaDeCompra.ExisteVencimientoPago || existeAprobaciones);
                    ucFacturasCompraEditCab.habilitarfacturaTipoMonedaAndDatosadicionales(existeAprobaciones);
                    if (tipoFactura == "O")
                    {
                        ucFacturasCompraEditLin.setFacturaConfirmada();
                        ucFacturasCompraEditVenc.setFacturaConfirmada();
                    }
                    else if (tipoFactura == "AO")
                    {
                        ucFacturasCompraEditLinArt.setFacturaConfirmada();
                        // In "AO", lines tied to purchase orders decide whether the currency can
                        // still be edited.
                        ucFacturasCompraEditCab.habilitarEdicionMoneda(ucFacturasCompraEditLinArt.existsLineasConPedidos());
                        ucFacturasCompraEditVenc.setFacturaConfirmada();
                    }
                    else
                    {
                        this.ucFacturaRecepcionEditLin.setFacturaConfirmada();
                        this.ucFacturaRecepcionEditVenc.setFacturaConfirmada();
                    }
                    // Row selectors are cleared before both attachment grids are pointed at the
                    // saved invoice.
                    this.ucImagenesAdjuntas.ClearRowSelector();
                    this.ucDocumentosAdjuntos.ClearRowSelector();
                    this.ucImagenesAdjuntas.setToObject(facturaDeCompra);
                    this.ucDocumentosAdjuntos.setToObject(facturaDeCompra);

                    if (tipoFactura == "O" || tipoFactura == "AO")
                    {
                        tabControl.prenderTab(1);
                        tabControl.prenderTab(2);
                    }

                    if (!vm.IsNuevaFactura)
                    {
                        ucFacturasCompraEditCab.vm.Aprobaciones = facturaDeCompra.Aprobaciones;
                        obtenerConfiguracionFirmasAprobacion();

                        ucFacturasCompraEditCab.habilitarfacturaTipoMonedaAndDatosadicionales(existeAprobaciones);

                        if (tipoFactura == "O" || tipoFactura == "AO")
                        {
                            ucFacturasCompraEditVenc.habilitarGridVencimientos(existeAprobaciones);
                        }
                        else
                        {
                            ucFacturaRecepcionEditVenc.habilitarGridVencimientos(existeAprobaciones);
                        }
                    }
                }
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region Otros métodos de guardar
        /// <summary>
        /// ORs together the header compared with the initial invoice, the kind's lines and due
        /// dates, both attachment grids and, when present, approvals. With no initial invoice it
        /// returns false without checking anything. Header, lines and due dates are always
        /// evaluated; the attachment and approval checks short-circuit once any earlier part
        /// reports a change.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            if (vm.FacturaDeCompraInicial == null) return false;

            bool existsCambiosEnLineas = false;
            bool existsCambiosEnVencimientos = false;
            if (tipoFactura == "O")
            {
                existsCambiosEnLineas = this.ucFacturasCompraEditLin.existenCambiosEnLineas();
                existsCambiosEnVencimientos = this.ucFacturasCompraEditVenc.existenCambiosEnVencimientos();
            }
            else if (tipoFactura == "AO")
            {
                existsCambiosEnLineas = this.ucFacturasCompraEditLinArt.existenCambiosEnLineas();
                existsCambiosEnVencimientos = this.ucFacturasCompraEditVenc.existenCambiosEnVencimientos();
            }
            else
            {
                existsCambiosEnLineas = this.ucFacturaRecepcionEditLin.existenCambiosEnLineas();
                existsCambiosEnVencimientos = this.ucFacturaRecepcionEditVenc.existenCambiosEnVencimientos();
            }

            bool existsCambiosEnCabezal = this.ucFacturasCompraEditCab.existenCambiosEnCabezal(vm.FacturaDeCompraInicial, vm.IsNuevaFactura);
            bool existsCambiosEnAprobaciones = false;
            if (ucAprobaciones != null)
            {
                existsCambiosEnAprobaciones = ucAprobaciones.existenCambiosEnAprobaciones();
            }

            return existsCambiosEnCabezal || existsCambiosEnLineas || existsCambiosEnVencimientos
                || this.ucImagenesAdjuntas.HasDataChanged() || this.ucDocumentosAdjuntos.HasDataChanged()
                || existsCambiosEnAprobaciones;
        }
        /// <summary>
        /// Clears tab errors, validates the lines first (this fills error), then the header
        /// together with the lines, then each attachment grid. Every failing part selects and marks
        /// its outer tab, so when several parts fail, the last one checked stays visible. Returns
        /// true only if all parts pass.
        /// </summary>
        private bool isValidFacturaDeCompra(out string error)
        {
            error = string.Empty;
            tabControl.ClearTabErrors();

            bool isValid = true;
            bool isValidLin = true;

            if (tipoFactura == "O")
            {
                isValidLin = this.ucFacturasCompraEditLin.isValidFacturaDeCompraLin(out error);
            }
            else if (tipoFactura == "AO")
            {
                isValidLin = this.ucFacturasCompraEditLinArt.isValidFacturaDeCompraLin(out error);
            }
            else
            {
                isValidLin = this.ucFacturaRecepcionEditLin.isValidFacturaDeCompraLin(out error);
            }

            // The non-short-circuit & runs the header validation even when the lines have already
            // failed, so both can show their errors.
            if (!(this.ucFacturasCompraEditCab.isValidFacturaDeCompraCab() & isValidLin))
            {
                tabControl.mostrarTab(0);
                tabControl.SetTabError(0);
                isValid = false;
            }

            if (this.ucImagenesAdjuntas.HasDataError())
            {
                tabControl.mostrarTab(1);
                tabControl.SetTabError(1);
                isValid = false;
            }

            if (this.ucDocumentosAdjuntos.HasDataError())
            {
                tabControl.mostrarTab(2);
                tabControl.SetTabError(2);
                isValid = false;
            }

            return isValid;
        }
        #endregion //Otros métodos de guardar
        #endregion Guardar

        #region Refrescar
        /// <summary>
        /// Acts only on an existing invoice. With no changes, it requests the initial invoice
        /// again. With pending changes that are valid, it asks whether to save first. With invalid
        /// changes, it reloads without asking, because they could not be saved anyway.
        /// </summary>
        private void buttonRefrescar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.IsNuevaFactura)
                {
                    if (!existenCambiosPorConfirmar())
                    {
                        this.editFacturaCompraSeleccionada(vm.FacturaDeCompraInicial);
                    }
                    else
                    {
                        string error;
                        if (isValidFacturaDeCompra(out error))
                        {
                            ChWinZalvovexMessageBox chWinZalvovexMessageBoxRefrescar = new ChWinZalvovexMessageBox(TITLE_CONFIRM,
                                MESSAGE_CONFITM, Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel,
                                ChWinZalvovexMessageBox.FocusButton.No, false);
                            chWinZalvovexMessageBoxRefrescar.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedRefrescar);
                            chWinZalvovexMessageBoxRefrescar.Show();
                        }
                        else
                        {
                            this.editFacturaCompraSeleccionada(vm.FacturaDeCompraInicial);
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
        /// Yes saves unless a required purchase type is missing, and keeps the editor open. No
        /// requests the initial invoice again and drops the edits. Cancel only returns focus.
        /// </summary>
        private void OnMessageBoxClosedRefrescar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            if (isRequeridoCompraTipo())
                            {
                                tabControl.mostrarTab(0);
                                tabControl.SetTabError(0);
                                return;
                            }
                            guardarFacturaDeCompra(false, false);
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            this.editFacturaCompraSeleccionada(vm.FacturaDeCompraInicial);
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            this.Focus();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion Refrescar

        #region Nueva
        /// <summary>
        /// Starts a new invoice immediately when nothing has changed; otherwise it asks whether to
        /// save first.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!existenCambiosPorConfirmar())
                {
                    this.restartFacturasCompraEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox chWinZalvovexMessageBoxNueva = new ChWinZalvovexMessageBox(TITLE_CONFIRM,
                        MESSAGE_CONFITM, Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel,
                        ChWinZalvovexMessageBox.FocusButton.No, false);
                    chWinZalvovexMessageBoxNueva.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedNueva);
                    chWinZalvovexMessageBoxNueva.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Yes validates first, then checks the purchase type, then saves with restart intent so
        /// that the save callback asks the container for a new invoice. Invalid data with an error
        /// text shows that text and stays. No restarts without saving.
        /// </summary>
        private void OnMessageBoxClosedNueva(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            string error;
                            if (isValidFacturaDeCompra(out error))
                            {
                                if (isRequeridoCompraTipo())
                                {
                                    tabControl.mostrarTab(0);
                                    tabControl.SetTabError(0);
                                    return;
                                }
                                this.guardarFacturaDeCompra(false, true);
                            }
                            else if (error != string.Empty)
                            {
                                new ChWinZalvovexMessageBox(TITLE_ERROR, error, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                            }
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            this.restartFacturasCompraEdit();
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            this.Focus();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Asks the container, through OnNewFacturaDeCompra, to begin a new editing session. An
        /// existing invoice passes along the selected company; a new invoice passes null. Without a
        /// subscriber nothing happens.
        /// </summary>
        private void restartFacturasCompraEdit()
        {
            //evento para que la ventana contenedora inicie una nueva operación de edición.
            if (this.OnNewFacturaDeCompra != null)
            {
                object[] parameters;
                if (!vm.IsNuevaFactura)
                {
                    parameters = new object[] { this.tipoFactura, vm.EmpresaSeleccionada };

                    this.OnNewFacturaDeCompra(parameters, null);
                }
                else
                {
                    parameters = new object[] { this.tipoFactura, null };

                    this.OnNewFacturaDeCompra(parameters, null);
                }
            }
        }
        #endregion //Nueva

        #region Eliminar
        /// <summary>
        /// A new invoice that has not been touched is simply closed. Every other case asks for
        /// confirmation, with Yes focused.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.IsNuevaFactura && !existenCambiosPorConfirmar())
                {
                    this.closeFacturasCompraEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox chWinZalvovexMessageBoxNueva = new ChWinZalvovexMessageBox(TITLE_CONFIRM,
                        MESSAGE_DELETE, Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNo,
                        ChWinZalvovexMessageBox.FocusButton.Yes, false);
                    chWinZalvovexMessageBoxNueva.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedEliminar);
                    chWinZalvovexMessageBoxNueva.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Yes closes a new invoice, or asks the view model to delete the initial one. The outcome
        /// arrives in ViewModel_OnDeleteFacturaDeCompra, or in
        /// ViewModel_OnExisteVencimientosDePago, whose message says paid due dates prevent
        /// deletion.
        /// </summary>
        private void OnMessageBoxClosedEliminar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            if (vm.IsNuevaFactura)
                            {
                                this.closeFacturasCompraEdit();
                            }
                            else
                            {
                                vm.eliminarFacturaDeCompra(vm.FacturaDeCompraInicial);
                            }
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            this.Focus();
                            break;
                        }
                }
                this.Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Forwards the deleted invoice to the container before closing, so the container can
        /// remove it from its list.
        /// </summary>
        private void ViewModel_OnDeleteFacturaDeCompra(object sender, EventArgs e)
        {
            try
            {
                if (this.OnDeleteFacturaDeCompra != null)
                {
                    this.OnDeleteFacturaDeCompra(sender as FacturaDeCompra, null);
                }
                this.closeFacturasCompraEdit();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ViewModel_OnExisteVencimientosDePago(object sender, EventArgs e)
        {
            try
            {
                new ChWinZalvovexMessageBox(TITLE_INFO,
                    Utility.Translator.Translate("Existen Vencimientos Pagos, no se puede eliminar"), Constantes.InformMessageType.Warning,
                    Constantes.InformMessageButton.Ok).Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion //Eliminar

        #region Volver
        /// <summary>
        /// Closes right away when nothing has changed; otherwise it asks whether to save first.
        /// </summary>
        private void buttonListado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!existenCambiosPorConfirmar())
                {
                    this.closeFacturasCompraEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox chWinZalvovexMessageBoxNueva = new ChWinZalvovexMessageBox(TITLE_CONFIRM,
                        MESSAGE_CONFITM, Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel,
                        ChWinZalvovexMessageBox.FocusButton.No, false);
                    chWinZalvovexMessageBoxNueva.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedVolver);
                    chWinZalvovexMessageBoxNueva.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Yes validates and saves with closing intent, so the editor closes only in the save
        /// callback after the save succeeds. No closes without saving.
        /// </summary>
        private void OnMessageBoxClosedVolver(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            string error;
                            if (isValidFacturaDeCompra(out error))
                            {
                                if (isRequeridoCompraTipo())
                                {
                                    tabControl.mostrarTab(0);
                                    tabControl.SetTabError(0);
                                    return;
                                }
                                this.guardarFacturaDeCompra(true, false);
                            }
                            else if (error != string.Empty)
                            {
                                new ChWinZalvovexMessageBox(TITLE_ERROR, error, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                            }
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            this.closeFacturasCompraEdit();
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            this.Focus();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// The container's close handler is preferred. Only without a subscriber, and only in
        /// external editing, does the view model close. With neither, nothing happens.
        /// </summary>
        private void closeFacturasCompraEdit()
        {
            if (this.OnCloseFacturaDeCompra != null)
            {
                this.OnCloseFacturaDeCompra(this, null);
            }
            else if (isEdicionExterna)
            {
                vm.Close();
            }
        }
        #endregion //Volver
        #endregion //Event Handlers Comandos

        #region Event Handlers Controles
        /// <summary>
        /// Handles three cases. If the company code matches the stored one, the company is only
        /// passed to the "AO" lines. If the company differs and "AO" lines are tied to purchase
        /// orders, the header is reverted. Otherwise the company is stored and shown, key values go
        /// to lines and due dates, and an exchange rate is requested. A null selection falls into
        /// the last case and stores null.
        /// </summary>
        private void ucCodeDescriptionEmpresas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;
                    if (codeDescription != null)
                    {
                        EmpresaBCtl empresaBCtl = codeDescription.SelectedObject as EmpresaBCtl;

                        // Both sides are cast to Empresa so that codes are compared, not object
                        // references.
                        if (vm.EmpresaSeleccionada != null && empresaBCtl != null
                            && ((Empresa)vm.EmpresaSeleccionada).CodEmpresa == ((Empresa)empresaBCtl).CodEmpresa)
                        {
                            if (ucFacturasCompraEditLinArt != null)
                            {
                                ucFacturasCompraEditLinArt.setEmpresa(empresaBCtl);
                            }
                            return;
                        }
                        else if (ucFacturasCompraEditLinArt != null && ucFacturasCompraEditLinArt.existsLineasConPedidos())
                        {
                            revertirCambiosEnCabezal(ucFacturasCompraEditCab.ucCodeDescriptionEmpresas, ucFacturasCompraEditCab.ucCodeDescriptionEmpresas.TypeObject);
                        }
                        else
                        {
                            if (tipoFactura == "AO")
                            {
                                ucFacturasCompraEditLinArt.vm.ShowHideColumns();
                            }
                            vm.EmpresaSeleccionada = empresaBCtl;
                            ucFacturasCompraEditCab.setEmpresaInfo(empresaBCtl);
                            actualizarValoresClaveEnDetalles();
                            getTipoDeCambio();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionEmpresas_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucFacturasCompraEditCab.ucCodeDescriptionEmpresas.AutoCompleteBoxControl.Text)
                    && tipoFactura == "AO")
                {
                    ucFacturasCompraEditLinArt.setEmpresa(null);
                    ucFacturasCompraEditLinArt.vm.ShowHideColumns();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Mirrors the company handler, keyed on the supplier's Codigo. Unlike the company case, a
        /// reselect still refreshes the header info. For a new invoice, both the reselect and
        /// change paths apply the default payment form and currency.
        /// </summary>
        private void ucCodeDescriptionProveedores_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;
                    if (codeDescription != null)
                    {
                        ProveedorBCtl proveedorBCtl = codeDescription.SelectedObject as ProveedorBCtl;

                        if (vm.ProveedorSeleccionado != null && proveedorBCtl != null
                            && ((Proveedor)vm.ProveedorSeleccionado).Codigo == ((Proveedor)proveedorBCtl).Codigo)
                        {
                            ucFacturasCompraEditCab.setProveedorInfo(proveedorBCtl);
                            if (ucFacturasCompraEditLinArt != null)
                            {
                                ucFacturasCompraEditLinArt.setProveedor(proveedorBCtl);
                            }
                            if (vm.IsNuevaFactura)
                            {
                                asignarValoresPorDefecto();
                            }
                            return;
                        }
                        else if (ucFacturasCompraEditLinArt != null && ucFacturasCompraEditLinArt.existsLineasConPedidos())
                        {
                            revertirCambiosEnCabezal(ucFacturasCompraEditCab.ucCodeDescriptionProveedores, ucFacturasCompraEditCab.ucCodeDescriptionProveedores.TypeObject);
                        }
                        else
                        {
                            vm.ProveedorSeleccionado = proveedorBCtl;

                            ucFacturasCompraEditCab.setProveedorInfo(proveedorBCtl);

                            actualizarValoresClaveEnDetalles();
                            if (vm.IsNuevaFactura)
                            {
                                asignarValoresPorDefecto();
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

        private void ucCodeDescriptionProveedores_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucFacturasCompraEditCab.ucCodeDescriptionProveedores.AutoCompleteBoxControl.Text)
                    && tipoFactura == "AO")
                {
                    ucFacturasCompraEditLinArt.setProveedor(null);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A different payment form regenerates due dates; a missing one is stored as null and also
        /// regenerates them. Reselecting the same code does nothing.
        /// </summary>
        private void ucCodeDescripcionFormaDePago_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;
                    if (codeDescription != null)
                    {
                        FormaDePago formaDePago = codeDescription.SelectedObject as FormaDePago;

                        if (formaDePago != null && vm.FormaDePagoSeleccionada == formaDePago.Codigo)
                        {
                            return;
                        }

                        vm.FormaDePagoSeleccionada = formaDePago != null ? formaDePago.Codigo : null;
                        this.generarVencimientosDePago();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only when the typed number differs from the stored one does it store the number and
        /// update the key values in lines and due dates. The comparison is an exact string match,
        /// so a change in spaces alone counts as a change.
        /// </summary>
        private void textBoxNumeroFactura_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox nroEditor = sender as TextBox;
                    if (nroEditor != null)
                    {
                        string nroFactura = nroEditor.Text;

                        if (vm.NroFacturaSeleccionada == nroFactura)
                        {
                            return;
                        }

                        vm.NroFacturaSeleccionada = nroFactura;
                        this.actualizarValoresClaveEnDetalles();
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// An empty editor is reset to 0 before it is read. Example: typing 1200.50 over a stored
        /// 1000 stores 1200.50 and regenerates due dates, while leaving 1000 unchanged does
        /// nothing.
        /// </summary>
        private void numericEditorImporteTotal_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    XamNumericInput importeEditor = sender as XamNumericInput;
                    if (importeEditor != null)
                    {
                        if (importeEditor.Value == null)
                        {
                            importeEditor.Value = 0d;
                        }
                        decimal importe = Convert.ToDecimal(importeEditor.Value);

                        if (vm.ImporteSeleccionado == importe)
                        {
                            return;
                        }

                        vm.ImporteSeleccionado = importe;
                        this.generarVencimientosDePago();
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Uses the same reselect check and purchase-order guard as the company handler. On a real
        /// change it stores the code and updates the header and the kind's lines. Returning to the
        /// invoice's original currency restores its stored rate and refreshes signatures for
        /// existing invoices; any other currency requests a new rate.
        /// </summary>
        private void ucCodeDescripcionMonedas_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeDescription = sender as CodeDescription;
                    if (codeDescription != null)
                    {
                        Moneda moneda = codeDescription.SelectedObject as Moneda;

                        if (vm.MonedaSeleccionada == moneda.Codigo)
                        {
                            ucFacturasCompraEditCab.setMonedaInfo(moneda);
                            if (ucFacturasCompraEditLinArt != null)
                            {
                                ucFacturasCompraEditLinArt.setMonedaInfo(moneda.Codigo);
                            }
                            return;
                        }
                        else if (ucFacturasCompraEditLinArt != null && ucFacturasCompraEditLinArt.existsLineasConPedidos())
                        {
                            revertirCambiosEnCabezal(ucFacturasCompraEditCab.ucCodeDescripcionMonedas, ucFacturasCompraEditCab.ucCodeDescripcionMonedas.TypeObject);
                        }
                        else
                        {
                            vm.MonedaSeleccionada = moneda.Codigo;

                            ucFacturasCompraEditCab.setMonedaInfo(moneda);

                            if (tipoFactura == "AO")
                            {
                                ucFacturasCompraEditLinArt.setMonedaInfo(moneda.Codigo);
                            }
                            else if (tipoFactura == "R")
                            {
                                ucFacturaRecepcionEditLin.actualizarCodigoMoneda(moneda.Codigo);
                            }

                            // Example: an invoice read in one currency, switched to another, asks
                            // for a rate; switching back restores the rate from the initial
                            // invoice without a new request.
                            if (vm.FacturaDeCompraInicial.MonedaOrigen == vm.MonedaSeleccionada)
                            {
                                ucFacturasCompraEditCab.setTipoCambioInicio(vm.FacturaDeCompraInicial);
                                if (!vm.IsNuevaFactura)
                                {
                                    obtenerConfiguracionFirmasAprobacion();
                                }
                            }
                            else
                            {
                                getTipoDeCambio();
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
        /// Clearing the currency text in "AO" also clears the currency held by the lines control.
        /// </summary>
        private void ucCodeDescripcionMonedas_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucFacturasCompraEditCab.ucCodeDescripcionMonedas.AutoCompleteBoxControl.Text)
                    && tipoFactura == "AO")
                {
                    ucFacturasCompraEditLinArt.setMonedaInfo(string.Empty);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// When focus leaves the currency box for the splitter, which is found by its name, focus
        /// moves into the kind's lines control.
        /// </summary>
        private void ucCodeDescripcionMonedas_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Keyboard.FocusedElement != null && (Keyboard.FocusedElement as FrameworkElement).Name == "GridSplitter")
                {
                    if (tipoFactura == "O")
                    {
                        ucFacturasCompraEditLin.setFocus();
                    }
                    else if (tipoFactura == "AO")
                    {
                        ucFacturasCompraEditLinArt.setFocus();
                    }
                    else
                    {
                        ucFacturaRecepcionEditLin.setFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A new date is stored and shown, sent as a key value to lines and due dates, and triggers
        /// an exchange-rate request. The same date does nothing.
        /// </summary>
        private void datePickerFechaFactura_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            lock (this)
            {
                ZalvovexDatePicker fechaEditor = sender as ZalvovexDatePicker;
                if (fechaEditor != null)
                {
                    DateTime fecha = fechaEditor.SelectedValueDate;

                    if (vm.FechaSeleccionada == fecha)
                    {
                        return;
                    }

                    vm.FechaSeleccionada = fecha;
                    ucFacturasCompraEditCab.setFechaFactura(fecha);
                    this.actualizarValoresClaveEnDetalles();
                    getTipoDeCambio();
                }
            }
        }

        private void GridLineas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            //para chequear que no esté agregando una línea en una nueva factura para asignarle los valores de clave al object provider 
            //en caso que se trate de una línea nueva.
            try
            {
                // A new row is rejected when a paid due date exists. Otherwise its data receives
                // key defaults: the company code or DUMMY_VALUE, the legal currency or empty, the
                // supplier code or 1, the supplier's default VAT or empty, and the header number
                // or DUMMY_VALUE. The header date is added, plus the currency for "AO". Reception
                // rows receive no defaults here.
                if (e.Row is AddNewRow)
                {
                    bool existeVencimientoPago = false;
                    switch (tipoFactura)
                    {
                        case "O":
                            existeVencimientoPago = this.ucFacturasCompraEditLin.ExisteVencimientoPago;
                            break;
                        case "AO":
                            existeVencimientoPago = this.ucFacturasCompraEditLinArt.ExisteVencimientoPago;
                            break;
                        case "R":
                            existeVencimientoPago = this.ucFacturaRecepcionEditLin.ExisteVencimientoPago;
                            break;
                    }

                    if (existeVencimientoPago)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        string codEmpresa = vm.EmpresaSeleccionada != null ? ((Empresa)vm.EmpresaSeleccionada).CodEmpresa : DUMMY_VALUE;
                        string monedaLegal = vm.EmpresaSeleccionada != null ? ((Empresa)vm.EmpresaSeleccionada).MonedaLegal : string.Empty;
                        int codProveedor = vm.ProveedorSeleccionado != null ? ((Proveedor)vm.ProveedorSeleccionado).Codigo : 1;
                        string ivaDefecto = vm.ProveedorSeleccionado != null ? ((Proveedor)vm.ProveedorSeleccionado).IvaDefecto : string.Empty;
                        FacturaDeCompra facturaDeCompra = new FacturaDeCompra();
                        // A temporary invoice is filled from the header only to read its current
                        // number, date and currency.
                        ucFacturasCompraEditCab.screenToObject(ref facturaDeCompra);
                        string nroFactura = !string.IsNullOrWhiteSpace(facturaDeCompra.NroFactura) ? facturaDeCompra.NroFactura : DUMMY_VALUE;
                        switch (tipoFactura)
                        {
                            case "O":
                                this.ucFacturasCompraEditLin.setValoresPorDefecto(e.Row.Data as FacturaDeCompraLinea,
                                    codEmpresa, monedaLegal, codProveedor, ivaDefecto, nroFactura, facturaDeCompra.FechaFactura);
                                break;
                            case "AO":
                                this.ucFacturasCompraEditLinArt.setValoresPorDefecto(e.Row.Data as FacturaDeCompraLinea,
                                    codEmpresa, monedaLegal, codProveedor, ivaDefecto, nroFactura, facturaDeCompra.FechaFactura, facturaDeCompra.MonedaOrigen);
                                break;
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
        /// Passes on to the header which of company, supplier and currency the reception lines
        /// still lack.
        /// </summary>
        private void ucFacturaRecepcionEditLin_OnFaltanDatos(object sender, FaltanDatosArgs e)
        {
            try
            {
                ucFacturasCompraEditCab.setFaltanDatos(e.Empresa, e.Proveedor, e.Moneda);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// When a reception changes and no paid due date exists, the initial invoice is requested
        /// from the view model again, which reloads the screen.
        /// </summary>
        private void ucFacturaRecepcionEditLin_OnRecepcionModificada(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    if (!ucFacturaRecepcionEditLin.ExisteVencimientoPago)
                    {
                        this.editFacturaCompraSeleccionada(vm.FacturaDeCompraInicial);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clears the lookup without running a search, then puts back the stored company, supplier
        /// or currency chosen by typeObject. The purchase-orders message is shown at most once
        /// while its box stays open.
        /// </summary>
        private void revertirCambiosEnCabezal(Busquedas.UcCodeDescription ucCodeDescription, string typeObject)
        {
            try
            {
                ucCodeDescription.clear();
                ucCodeDescription.setSearchType(Busquedas.CodeDescriptionViewModel.SearchType.None);
                switch (typeObject)
                {
                    case "Empresa":
                        ucFacturasCompraEditCab.setCodigoEmpresaBCtl(((Empresa)vm.EmpresaSeleccionada).CodEmpresa);
                        break;
                    case "Proveedor":
                        ucFacturasCompraEditCab.setProveedorInfo(vm.ProveedorSeleccionado);
                        break;
                    case "Moneda":
                        ucFacturasCompraEditCab.setMonedaFactura(vm.MonedaSeleccionada);
                        break;
                }
                if (!isReverting)
                {
                    isReverting = true;
                    var chWin = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_PEDIDOS_RELACIONADOS, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                    chWin.Closed += (o, e) => { isReverting = false; };
                    chWin.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Index 1 generates due dates only while none exist for the current values. Index 2 loads
        /// taxes from a screen snapshot and keeps IsBusy at whatever objectToScreen returns until
        /// OnImpuestosCalculados clears it.
        /// </summary>
        private void tabControlDetalles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                int selectedIndex = tabControlDetalles.SelectedIndex;
                switch (selectedIndex)
                {
                    case 1:
                        {
                            lock (this)
                            {
                                if (!isVencimientosGenerados)
                                {
                                    this.generarVencimientosDePago();
                                }
                            }
                            break;
                        }
                    case 2:
                        {
                            vm.IsBusy = ucFacturasCompraEditImp.objectToScreen(this.screenToObject());
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Clears IsBusy and reports an Exception sender; otherwise it writes the decimal total to
        /// the header. Example: with 1000 stored and 1210 computed, 1210 is stored and
        /// isVencimientosGenerados is cleared so that the due-dates tab regenerates; a computed
        /// 1000 changes nothing.
        /// </summary>
        private void ucFacturasCompraEditImp_OnImpuestosCalculados(object sender, EventArgs e)
        {
            vm.IsBusy = false;
            if (sender is Exception)
            {
                vm.InformException = sender as Exception;
                return;
            }
            // Actualizamos el texbox del total
            decimal importeOrigenTotal = Convert.ToDecimal(sender);

            ucFacturasCompraEditCab.setTotalFactura(importeOrigenTotal);

            // Si cambió el importe seteado en la ventana, se marcan los vencimientos para recalcular.
            if (vm.ImporteSeleccionado != importeOrigenTotal)
            {
                vm.ImporteSeleccionado = importeOrigenTotal;
                isVencimientosGenerados = false;
            }
        }

        /// <summary>
        /// Takes the supplier's default payment form and legal currency, and falls back to the
        /// company's value for each field separately. Empty strings remain when neither has a
        /// value. Example: a supplier with a payment form but no currency gives the supplier's
        /// payment form and the company's currency. Reception lines also receive the chosen
        /// currency.
        /// </summary>
        private void asignarValoresPorDefecto()
        {
            string formaPagoDefecto = string.Empty;
            string monedaLegal = string.Empty;
            if (vm.ProveedorSeleccionado != null && !string.IsNullOrWhiteSpace(((Zalvovex.Renrerix.Core.Terceros.Proveedor)vm.ProveedorSeleccionado).FpDefecto))
            {
                formaPagoDefecto = ((Zalvovex.Renrerix.Core.Terceros.Proveedor)vm.ProveedorSeleccionado).FpDefecto;
            }
            if (vm.ProveedorSeleccionado != null && !string.IsNullOrWhiteSpace(((Zalvovex.Renrerix.Core.Terceros.Proveedor)vm.ProveedorSeleccionado).MonedaLegal))
            {
                monedaLegal = ((Zalvovex.Renrerix.Core.Terceros.Proveedor)vm.ProveedorSeleccionado).MonedaLegal;
            }
            if (formaPagoDefecto == string.Empty && vm.EmpresaSeleccionada != null && !string.IsNullOrWhiteSpace(vm.EmpresaSeleccionada.EmpFp))
            {
                formaPagoDefecto = vm.EmpresaSeleccionada.EmpFp;
            }
            if (monedaLegal == string.Empty && vm.EmpresaSeleccionada != null &&
                !string.IsNullOrWhiteSpace(((Empresa)vm.EmpresaSeleccionada).MonedaLegal))
            {
                monedaLegal = ((Empresa)vm.EmpresaSeleccionada).MonedaLegal;
            }

            this.ucFacturasCompraEditCab.asignarValoresPorDefecto(formaPagoDefecto, monedaLegal);
            if (tipoFactura == "R" && ucFacturaRecepcionEditLin != null)
            {
                ucFacturaRecepcionEditLin.actualizarCodigoMoneda(monedaLegal);
            }
        }

        /// <summary>
        /// Sends the company, supplier, number and date held in the view model to the kind's lines
        /// and due dates, so their keys follow the header.
        /// </summary>
        private void actualizarValoresClaveEnDetalles()
        {
            if (tipoFactura == "O")
            {
                this.ucFacturasCompraEditLin.actualizarValoresClaveEnLineas(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroFacturaSeleccionada, vm.FechaSeleccionada);
                this.ucFacturasCompraEditVenc.actualizarValoresClaveEnVencimientos(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroFacturaSeleccionada, vm.FechaSeleccionada);
            }
            else if (tipoFactura == "AO")
            {
                this.ucFacturasCompraEditLinArt.actualizarValoresClaveEnLineas(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroFacturaSeleccionada, vm.FechaSeleccionada);
                this.ucFacturasCompraEditVenc.actualizarValoresClaveEnVencimientos(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroFacturaSeleccionada, vm.FechaSeleccionada);
            }
            else
            {
                this.ucFacturaRecepcionEditLin.actualizarValoresClaveEnLineas(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroFacturaSeleccionada, vm.FechaSeleccionada);
                this.ucFacturaRecepcionEditVenc.actualizarValoresClaveEnVencimientos(vm.EmpresaSeleccionada, vm.ProveedorSeleccionado, vm.NroFacturaSeleccionada, vm.FechaSeleccionada);
            }
        }

        /// <summary>
        /// Skipped while the view model is busy. The result arrives in
        /// ViewModel_OnGenerarVencimientosDePago.
        /// </summary>
        private void generarVencimientosDePago()
        {
            try
            {
                if (!vm.IsBusy)
                {
                    vm.generarVencimientosDePago(this.screenToObject());
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Shows the result, and marks due dates as generated only when at least one was produced,
        /// so an empty result lets the due-dates tab try again.
        /// </summary>
        private void ViewModel_OnGenerarVencimientosDePago(object sender, EventArgs e)
        {
            try
            {
                FacturaDeCompra facturaDeCompra = sender as FacturaDeCompra;
                if (tipoFactura == "O" || tipoFactura == "AO")
                {

                    isVencimientosGenerados = facturaDeCompra.Vencimientos != null && facturaDeCompra.Vencimientos.Count > 0;
                    this.ucFacturasCompraEditVenc.objectToScreen(facturaDeCompra);
                }
                else
                {
                    isVencimientosGenerados = facturaDeCompra.VencimientosRecepcion != null && facturaDeCompra.VencimientosRecepcion.Count > 0;
                    this.ucFacturaRecepcionEditVenc.objectToScreen(facturaDeCompra);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Skipped while busy. For receptions whose company uses option "P" with a currency other
        /// than its legal one, no rate is requested: the header and reception lines get an empty
        /// rate and zero, and the average rate arrives later in OnImporteTotalCalculado. Otherwise
        /// the header starts the request and IsBusy takes the flag it returns.
        /// </summary>
        private void getTipoDeCambio()
        {
            try
            {
                if (!vm.IsBusy)
                {
                    bool puedeCalcularse = true;
                    if (tipoFactura == "R" && vm.EmpresaSeleccionada != null
                        && ((Empresa)vm.EmpresaSeleccionada).MonedaLegal != vm.MonedaSeleccionada
                        && vm.EmpresaSeleccionada.OpcionTipoCambio == "P")
                    {
                        puedeCalcularse = false;
                    }

                    if (puedeCalcularse)
                    {
                        vm.IsBusy = ucFacturasCompraEditCab.getTipoDeCambio(vm.IsNuevaFactura, vm.MonedaSeleccionada, vm.FacturaDeCompraInicial.MonedaOrigen);
                    }
                    else
                    {
                        ucFacturasCompraEditCab.setTipoCambioVacio();
                        if (ucFacturaRecepcionEditLin != null)
                        {
                            ucFacturaRecepcionEditLin.setTipoCambio(Decimal.Zero);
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
        /// When the header delivers a TipoCambio, due dates are regenerated, the rate's Valor goes
        /// to the lines, cost centers are checked for "O" and "AO", and existing invoices refresh
        /// signatures. Any other sender skips all of that. The message color and the IsBusy reset
        /// always run.
        /// </summary>
        private void ucFacturasCompraEditCab_OnGetTipoDeCambio(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    if (sender is TipoCambio)
                    {
                        // Calls the view model directly instead of generarVencimientosDePago,
                        // because IsBusy is still true from the rate request and that guard would
                        // skip the call.
                        this.vm.generarVencimientosDePago(this.screenToObject());
                        if (tipoFactura == "O")
                        {
                            ucFacturasCompraEditLin.setTipoCambio((sender as TipoCambio).Valor);
                        }
                        else if (tipoFactura == "AO")
                        {
                            ucFacturasCompraEditLinArt.setTipoCambio((sender as TipoCambio).Valor);
                        }
                        else
                        {
                            ucFacturaRecepcionEditLin.setTipoCambio((sender as TipoCambio).Valor);
                        }

                        if (tipoFactura == "O")
                        {
                            ucFacturasCompraEditLin.validarCentrosDeCostos(vm.EmpresaSeleccionada);
                        }
                        else if (tipoFactura == "AO")
                        {
                            ucFacturasCompraEditLinArt.validarCentrosDeCostos(vm.EmpresaSeleccionada);
                        }

                        if (!vm.IsNuevaFactura)
                        {
                            obtenerConfiguracionFirmasAprobacion();
                        }
                    }
                    setApprovalMesageColor();
                    vm.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Assigning an advance marks the due dates for regeneration on the next visit to their
        /// tab.
        /// </summary>
        private void ucFacturasCompraEditLinArt_OnAsignacionAnticipo(object sender, EventArgs e)
        {
            isVencimientosGenerados = false;
        }

        private void GrdLineas_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            // Para que pinte bien al momento de editar. (si no pinta la edición ocupando el row superior).
            rePaintEditedGrid();
            // Once the edited row is committed, the total is recomputed from the lines.
            calcularImporteFactura();
        }

        /// <summary>
        /// Selecting the last tab and then the first forces the lines tab to render again and
        /// leaves it selected. The last index is 3 or higher, so neither the due-dates case nor the
        /// taxes case of the selection handler runs on the way.
        /// </summary>
        private void rePaintEditedGrid()
        {
            this.tabControlDetalles.SelectedIndex = this.tabControlDetalles.Items.Count - 1;
            this.tabControlDetalles.SelectedIndex = 0;
        }

        /// <summary>
        /// For receptions, header editability follows whether receptions are still linked. For
        /// "AO", currency editability follows the purchase-order lines.
        /// </summary>
        private void GrdMgrLineas_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            try
            {
                if (tipoFactura == "R")
                {
                    ucFacturasCompraEditCab.habilitarEdicion(ucFacturaRecepcionEditLin.ExistenRecepcionesAsociadas);
                }
                if (tipoFactura == "AO")
                {
                    ucFacturasCompraEditCab.habilitarEdicionMoneda(ucFacturasCompraEditLinArt.existsLineasConPedidos());
                }
                //para contemplar cambios en el precio de la línea de la recepción. 
                calcularImporteFactura();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender carries a boolean; true means the total has to be recomputed.
        /// </summary>
        private void ucFacturasCompraEditLinArt_OnPedidosRelacionados(object sender, EventArgs e)
        {
            try
            {
                if (tipoFactura == "AO")
                {
                    ucFacturasCompraEditCab.habilitarEdicionMoneda(ucFacturasCompraEditLinArt.existsLineasConPedidos());
                }
                if (Convert.ToBoolean(sender))
                {
                    calcularImporteFactura();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is a boolean telling whether receptions are linked. It sets header
        /// editability, and the total is then recomputed.
        /// </summary>
        private void ucFacturaRecepcionEditLin_OnExistenRecepcionesAsociadas(object sender, EventArgs e)
        {
            try
            {
                ucFacturasCompraEditCab.habilitarEdicion(Convert.ToBoolean(sender));
                calcularImporteFactura();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Three kinds of sender are handled. An Exception ends the wait and is reported. True
        /// means loading has started and sets IsBusy. False means loading has finished and
        /// recomputes the total, whose callback clears IsBusy.
        /// </summary>
        private void ucFacturaRecepcionEditLin_OnRecargarRecepciones(object sender, EventArgs e)
        {
            if (sender is Exception)
            {
                vm.IsBusy = false;
                vm.InformException = sender as Exception;
                return;
            }

            if (Convert.ToBoolean(sender))
            {
                vm.IsBusy = true;
            }
            else
            {
                calcularImporteFactura();
            }
        }

        /// <summary>
        /// método que solicita al control de líneas (según el tipo de factura) el cálculo del total de la factura.
        /// </summary>
        private void calcularImporteFactura()
        {
            try
            {
                lock (this)
                {
                    // For "O" and "AO" the total is computed synchronously. A changed total clears
                    // isVencimientosGenerados.
                    if (tipoFactura == "O" || tipoFactura == "AO")
                    {
                        decimal importeOrigenTotal = ucFacturasCompraEditImp.calcularTotalFacturaCompra(this.screenToObject());
                        ucFacturasCompraEditCab.setTotalFactura(importeOrigenTotal);

                        // Si cambió el importe seteado en la ventana, se marcan los vencimientos para recalcular.
                        if (vm.ImporteSeleccionado != importeOrigenTotal)
                        {
                            vm.ImporteSeleccionado = importeOrigenTotal;
                            isVencimientosGenerados = false;
                        }
                    }
                    else
                    {
                        vm.IsBusy = true;
                        // Calcula el total y los impuestos en base a las líneas de recepción y devuelve el total en "ucFacturasCompraEditImp_OnImporteTotalCalculado".
                        ucFacturasCompraEditImp.calcularTotalFacturaRecepcion(this.screenToObject());
                    }
                    // The flag is cleared again when the signature configuration or approval
                    // ranges arrive. Only existing invoices request signatures here.
                    ucFacturasCompraEditCab.vm.CambiadoMontoTotal = true;
                    if (!vm.IsNuevaFactura)
                    {
                        obtenerConfiguracionFirmasAprobacion();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Reception counterpart of the tax callback. For a company with option "P" and a foreign
        /// currency, the header also receives the average rate of the linked receptions, which
        /// replaces the empty rate set in getTipoDeCambio.
        /// </summary>
        private void ucFacturasCompraEditImp_OnImporteTotalCalculado(object sender, EventArgs e)
        {
            vm.IsBusy = false;
            if (sender is Exception)
            {
                vm.InformException = sender as Exception;
                return;
            }
            // Actualizamos el texbox del total
            decimal importeOrigenTotal = Convert.ToDecimal(sender);

            ucFacturasCompraEditCab.setTotalFactura(importeOrigenTotal);

            // Si cambió el importe seteado en la ventana, se marcan los vencimientos para recalcular.
            if (vm.ImporteSeleccionado != importeOrigenTotal)
            {
                vm.ImporteSeleccionado = importeOrigenTotal;
                isVencimientosGenerados = false;
            }

            if (vm.EmpresaSeleccionada != null && ((Empresa)vm.EmpresaSeleccionada).MonedaLegal != vm.MonedaSeleccionada
                && vm.EmpresaSeleccionada.OpcionTipoCambio == "P")
            {
                ucFacturasCompraEditCab.setTipoCambioPromedio(ucFacturaRecepcionEditLin.getTipoCambioPromedioEnRecepciones());
            }
        }

        // Cuando los adjuntos de Imágenes están trabajando en la grilla
        private void ImagenesAdjuntas_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            // IsBusy is a single flag shared with the documents grid and the view model's own
            // requests.
            vm.IsBusy = true;
        }
        private void ImagenesAdjuntas_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        // Cuando los adjuntos de Documentos están trabajando en la grilla
        private void DocumentosAdjuntos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }
        private void DocumentosAdjuntos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        #endregion //Event Handlers Controles.
        #region Método para cargar los controles.

        /// <summary>
        /// Switches the editor to an invoice opened from elsewhere. It disables New, Delete and
        /// List, marks the invoice as existing in both view models, and treats due dates as
        /// generated so that the due-dates tab does not rebuild them. When called before Loaded,
        /// due-date and tax initialization move to the read callback.
        /// </summary>
        public void edicionExterna(string screenId)
        {
            this.isEdicionExterna = true;
            this.ScreenId = screenId;
            vm.ScreenId = screenId;
            this.buttonNueva.IsEnabled = false;
            this.buttonEliminar.IsEnabled = false;
            this.buttonListado.IsEnabled = false;

            vm.IsNuevaFactura = false;

            ucFacturasCompraEditCab.vm.isNuevaFactura = vm.IsNuevaFactura;
            this.isVencimientosGenerados = true;
        }

        /// <summary>
        /// Puts the editor into edit mode for a saved invoice. The invoice is marked as existing,
        /// and the header and lines are locked according to existeVencimientoPago.
        /// </summary>
        private void habilitarEdicion(bool existeVencimientoPago)
        {
            vm.IsNuevaFactura = false;
            ucFacturasCompraEditCab.vm.isNuevaFactura = vm.IsNuevaFactura;
            ucFacturasCompraEditCab.habilitarEdicion(false, existeVencimientoPago);

            if (tipoFactura == "O")
            {
                ucFacturasCompraEditLin.habilitarEdicion(existeVencimientoPago);
            }
            else if (tipoFactura == "AO")
            {
                ucFacturasCompraEditLinArt.habilitarEdicion(existeVencimientoPago);
            }
            else
            {
                ucFacturaRecepcionEditLin.habilitarEdicion(existeVencimientoPago);
            }
        }
        /// <summary>
        /// For a new invoice it disables the attachment tabs, clears errors, sets an empty initial
        /// invoice, unlocks the header, binds the attachments to the empty invoice and leaves due
        /// dates to be generated. For an existing invoice it locks the header and lines as the flag
        /// says and marks due dates as generated.
        /// </summary>
        public void habilitarEdicion(bool isNuevaFactura, bool existeVencimientoPago)
        {
            vm.IsNuevaFactura = isNuevaFactura;
            ucFacturasCompraEditCab.vm.isNuevaFactura = vm.IsNuevaFactura;
            if (isNuevaFactura)
            {
                tabControl.apagarTab(1);
                tabControl.apagarTab(2);
                tabControl.ClearTabErrors();

                // The empty invoice becomes the baseline, so from here on
                // existenCambiosPorConfirmar compares against it instead of returning false.
                vm.FacturaDeCompraInicial = new FacturaDeCompra();

                this.ucFacturasCompraEditCab.habilitarEdicion(true, false);

                this.ucImagenesAdjuntas.LoadGrid(vm.FacturaDeCompraInicial);
                this.ucDocumentosAdjuntos.LoadGrid(vm.FacturaDeCompraInicial);

                //para que genere los vencimientos de pago, ya que no hay recepciones con líneas relacionadas cuyo alta ya haya habilitado 
                //la generación los VP (por la mod del 06/02/2014)
                isVencimientosGenerados = false;

            }
            else
            {
                ucFacturasCompraEditCab.habilitarEdicion(false, existeVencimientoPago);
                if (tipoFactura == "O")
                {
                    ucFacturasCompraEditLin.habilitarEdicion(existeVencimientoPago);
                }
                else if (tipoFactura == "AO")
                {
                    ucFacturasCompraEditLinArt.habilitarEdicion(existeVencimientoPago);
                }
                else
                {
                    ucFacturaRecepcionEditLin.habilitarEdicion(existeVencimientoPago);
                }

                //no generamos de vuelta, ya que se están seteando con la carga masiva
                isVencimientosGenerados = true;
            }
        }
        /// <summary>
        /// A null company is ignored. Otherwise the company is stored in the view model and its
        /// code and details are shown in the header.
        /// </summary>
        public void setEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            if (empresaBCtl != null)
            {
                vm.EmpresaSeleccionada = empresaBCtl;
                ucFacturasCompraEditCab.setCodigoEmpresaBCtl(empresaBCtl.CodEmpresa);
                ucFacturasCompraEditCab.setEmpresaInfo(empresaBCtl);
            }
        }

        /// <summary>
        /// Document types go to whichever due-dates control exists for the kind.
        /// </summary>
        public void setTiposDocumentos(ObservableCollection<KeyValuePair<object, object>> tiposDocumentos)
        {
            if (tipoFactura == "O" || tipoFactura == "AO")
            {
                this.ucFacturasCompraEditVenc.setTiposDocumentos(tiposDocumentos);
            }
            else
            {
                this.ucFacturaRecepcionEditVenc.setTiposDocumentos(tiposDocumentos);
            }
        }

        /// <summary>
        /// VAT types are also kept in the view model so the read callback can hand them to the
        /// taxes control in external editing.
        /// </summary>
        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            vm.TiposIva = tiposIvaContainer;
            this.ucFacturasCompraEditImp.setTiposIva(tiposIvaContainer);
        }

        public void editFacturaCompraSeleccionada(FacturaDeCompra facturaDeCompraCabezal)
        {
            // The loaded invoice arrives through ViewModel_OnReadFacturaDeCompra.
            vm.editFacturaCompraSeleccionada(facturaDeCompraCabezal);
        }

        // Estos dos métodos se llaman desde fuera del control y tienen las claves.
        public void editFacturaCompra(string codEmpresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura)
        {
            // The last argument tells the view model whether to read the invoice as a reception
            // invoice.
            vm.editFacturaCompra(codEmpresa, tipoDocumento, codProveedor, nroFactura, fechaFactura, false);
        }
        public void editFacturaDeRecepcion(string codEmpresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura)
        {
            vm.editFacturaCompra(codEmpresa, tipoDocumento, codProveedor, nroFactura, fechaFactura, true);
        }

        public void obtenerRangosDeAprobaciones()
        {
            // The answer arrives in ViewModel_OnObtenerRangosDeAprobaciones.
            vm.obtenerRangosDeAprobaciones();
        }

        public void obtenerConfiguracionFirmasAprobacion()
        {
            // Sends the header's legal-currency amount. The answer arrives in
            // ViewModel_OnObtenerConfiguracionFirmasAprobacion.
            vm.obtenerConfiguracionFirmasAprobacion(ucFacturasCompraEditCab.vm.ImporteLegal);
        }

        /// <summary>
        /// Método llamado como callback a través del evento "OnReadFacturaDeCompra" que el ViewModel lanza al terminar de ejecutar "Read"  en la 
        /// carga inicial de la factura.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_OnReadFacturaDeCompra(object sender, EventArgs e)
        {
            try
            {
                FacturaDeCompra facturaDeCompra = sender as FacturaDeCompra;
                // A sender that is not a FacturaDeCompra leaves the screen as it was.
                if (facturaDeCompra != null)
                {
                    existeAprobaciones = facturaDeCompra.Aprobaciones.Count > 0;
                    this.tabControl.ClearTabErrors();

                    // The paid-due-date status is computed first, because the edit locks that
                    // follow depend on it and on the approvals.
                    facturaDeCompra.verificarExisteVencimientoPago();
                    this.habilitarEdicion(facturaDeCompra.ExisteVencimientoPago || existeAprobaciones);

                    // In external editing the due-date and tax controls were not initialized on
                    // Loaded. They receive document and VAT types from the view model and are
                    // initialized here.
                    if (this.isEdicionExterna)
                    {
                        if (tipoFactura == "O" || tipoFactura == "AO")
                        {
                            if (vm.TiposDocumentos != null)
                            {
                                this.ucFacturasCompraEditVenc.setTiposDocumentos(vm.TiposDocumentos);
                            }
                            ucFacturasCompraEditVenc.init();
                        }
                        else
                        {
                            if (vm.TiposDocumentos != null)
                            {
                                this.ucFacturaRecepcionEditVenc.setTiposDocumentos(vm.TiposDocumentos);
                            }
                            this.ucFacturaRecepcionEditVenc.init();
                        }
                        if (vm.TiposIva != null)
                        {
                            this.ucFacturasCompraEditImp.setTiposIva(vm.TiposIva);
                        }
                        this.ucFacturasCompraEditImp.init();
                    }

                    // For one specific database-owner client, the invoice stays editable only when
                    // it is not posted, not dated before the current UTC month and not blocked.
                    // Every other client checks only the block date. Example: an unposted,
                    // unblocked invoice dated on the first of the current month is editable; one
                    // dated in the previous month is not.
                    if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                    {
                        if (facturaDeCompra.FechaContabilizacion != DateUtil.NullValueGenexus)
                        {
                            vm.ModificarFacturaContabilizada = false;
                        }
                        else
                        {
                            // The first day of the current month in UTC. Invoice dates before it
                            // lock editing.
                            DateTime mesActual = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
                            if (facturaDeCompra.FechaFactura < mesActual)
                            {
                                vm.ModificarFacturaContabilizada = false;
                            }
                            else
                            {
                                if (facturaDeCompra.FechaBloqueo != DateUtil.NullValueGenexus)
                                {
                                    vm.ModificarFacturaContabilizada = false;
                                }
                                else
                                {
                                    vm.ModificarFacturaContabilizada = true;
                                }
                            }


                        }
                    }
                    else
                    {
                        if (facturaDeCompra.FechaBloqueo != DateUtil.NullValueGenexus)
                        {
                            vm.ModificarFacturaContabilizada = false;
                        }
                        else
                        {
                            vm.ModificarFacturaContabilizada = true;
                        }
                    }


                    // The screen is filled only after the edit locks and the editable flag have
                    // been set.
                    this.objectToScreen(facturaDeCompra);

                    // When approvals exist, the tab is shown at once. Otherwise ranges are
                    // requested, and the ranges callback decides about the tab.
                    showHideTabAprobaciones(facturaDeCompra);

                    if (!vm.IsNuevaFactura)
                    {
                        ucFacturasCompraEditCab.vm.Aprobaciones = facturaDeCompra.Aprobaciones;
                        obtenerConfiguracionFirmasAprobacion();

                        ucFacturasCompraEditCab.habilitarfacturaTipoMonedaAndDatosadicionales(existeAprobaciones);

                        if (tipoFactura == "O" || tipoFactura == "AO")
                        {
                            ucFacturasCompraEditVenc.habilitarGridVencimientos(existeAprobaciones);
                        }
                        else
                        {
                            ucFacturaRecepcionEditVenc.habilitarGridVencimientos(existeAprobaciones);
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
        /// Rebuilds the approvals tab from scratch. It removes the tab, then re-adds it always for
        /// an invoice that has approvals, and only when ranges exist for a new invoice or one
        /// without approvals. Afterwards the total-changed flag is cleared and the purchase type is
        /// validated again.
        /// </summary>
        private void ViewModel_OnObtenerRangosDeAprobaciones(object sender, EventArgs e)
        {
            try
            {
                if (existsTabAprobaciones())
                {
                    // ucAprobaciones keeps the old control; createTabAprobaciones replaces it if
                    // the tab is built again.
                    this.tabControlDetalles.Items.Remove(getTabAprobaciones());
                }

                if (vm.IsNuevaFactura)
                {
                    determinarSiMostarAprobacionesFacturaNueva();
                }
                else
                {
                    if (vm.FacturaDeCompraInicial.Aprobaciones != null && vm.FacturaDeCompraInicial.Aprobaciones.Count > 0)
                    {
                        if (!existsTabAprobaciones())
                        {
                            createTabAprobaciones();
                        }
                    }
                    else
                    {
                        determinarSiMostarAprobacionesFacturaNueva();
                    }
                }
                ucFacturasCompraEditCab.vm.CambiadoMontoTotal = false;
                setApprovalMesageColor();

                isRequeridoCompraTipo();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Hides the approval status and adds the approvals tab only when the view model holds at
        /// least one range. In that case it also checks the purchase type and updates the header's
        /// approval status info.
        /// </summary>
        private void determinarSiMostarAprobacionesFacturaNueva()
        {
            ucFacturasCompraEditCab.vm.EstadoAprobacionVisible = Visibility.Collapsed;
            //si está setado el tipo de compra
            if (vm.aprobacionTransaccionCompraTipoRangos != null
                && vm.aprobacionTransaccionCompraTipoRangos.Count > 0)
            {
                if (!existsTabAprobaciones())
                {
                    createTabAprobaciones();
                }
                isRequeridoCompraTipo();
                ucFacturasCompraEditCab.setEstadoAprobacionInfo();
            }
        }

        /// <summary>
        /// Returns true when the purchase type is required but missing, which means the approvals
        /// tab exists and IdCompraTipo is 0. It first clears the validation type and validates.
        /// When the type is required, it sets "Obligatorio" and validates again so the lookup shows
        /// the error. Callers treat true as a reason to stop saving.
        /// </summary>
        private bool isRequeridoCompraTipo()
        {
            ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.ValidationType = string.Empty;
            ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.validateAnyway();
            bool valido = false;
            if (existsTabAprobaciones() && ucFacturasCompraEditCab.vm.IdCompraTipo == 0)
            {
                ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.ValidationType = "Obligatorio";
                ucFacturasCompraEditCab.ucCodeDescriptionCompraTipo.validateAnyway();
                valido = true;
            }

            return valido;
        }

        /// <summary>
        /// Copies the configuration's range limits into the header view model. When roles exist, it
        /// hands over the configuration and reconfigures the approvals grid's action column. Then
        /// it rewrites the total, clears the changed-total flag and sets the message color. With
        /// approvals or roles, due-date editing and the approval label follow pending signatures.
        /// </summary>
        private void ViewModel_OnObtenerConfiguracionFirmasAprobacion(object sender, EventArgs e)
        {
            try
            {
                if (vm.configuracionFirmasAprobacion != null)
                {
                    ucFacturasCompraEditCab.vm.ExistenconfiguracionFirmasAprobacion = true;

                    ucFacturasCompraEditCab.vm.rangoDesde = vm.configuracionFirmasAprobacion.RangoValorDesde;
                    ucFacturasCompraEditCab.vm.rangoHasta = vm.configuracionFirmasAprobacion.RangoValorHasta;
                    if (vm.configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles.Count > 0)
                    {
                        ucFacturasCompraEditCab.vm.ExistenRolesAsociados = true;
                        ucFacturasCompraEditCab.vm.configuracionFirmasAprobacion = vm.configuracionFirmasAprobacion;
                        if (ucAprobaciones != null)
                        {
                            ucAprobaciones.setActionColumnConfiguration();
                        }
                    }
                    else
                    {
                        ucFacturasCompraEditCab.vm.ExistenRolesAsociados = false;
                    }
                }
                else
                {
                    ucFacturasCompraEditCab.vm.ExistenconfiguracionFirmasAprobacion = false;
                    ucFacturasCompraEditCab.vm.ExistenRolesAsociados = false;
                }

                // The header's own total is written back after the ranges change, and only then is
                // the changed-total flag cleared.
                ucFacturasCompraEditCab.setTotalFactura(ucFacturasCompraEditCab.vm.ImporteTotal);
                ucFacturasCompraEditCab.vm.CambiadoMontoTotal = false;
                setApprovalMesageColor();

                if (existeAprobaciones || ucFacturasCompraEditCab.vm.ExistenRolesAsociados)
                {                    
                    enableDisableFechaPago();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Creates a new approvals control bound to the header view model and appends it as the
        /// last detail tab. Existence checks find the tab by its name "CompraAprobaciones".
        /// </summary>
        private void createTabAprobaciones()
        {
            try
            {
                ucAprobaciones = new UcAprobaciones(ucFacturasCompraEditCab.vm);
                ucAprobaciones.init(ucFacturasCompraEditCab.vm);

                TabItem tabAprobaciones = new TabItem();
                tabAprobaciones.Name = "CompraAprobaciones";
                tabAprobaciones.Header = Utility.Translator.Translate("Aprobación");
                tabAprobaciones.Content = ucAprobaciones;
                this.tabControlDetalles.Items.Add(tabAprobaciones);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Looks up the detail tabs by name. Any exception is reported and counts as the tab being
        /// absent.
        /// </summary>
        private bool existsTabAprobaciones()
        {
            bool existsTabAprobaciones = false;

            try
            {
                if (tabControlDetalles.Items.Cast<TabItem>().Where(item => item.Name == "CompraAprobaciones").FirstOrDefault() != null)
                {
                    existsTabAprobaciones = true;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

            return existsTabAprobaciones;
        }

        private TabItem getTabAprobaciones()
        {
            TabItem tabAprobaciones = null;
            try
            {
                tabAprobaciones = tabControlDetalles.Items.Cast<TabItem>().Where(item => item.Name == "CompraAprobaciones").FirstOrDefault();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
            return tabAprobaciones;
        }

        /// <summary>
        /// When approvals exist, the tab is shown directly. Otherwise approval ranges are
        /// requested, and the ranges callback decides whether to show it.
        /// </summary>
        private void showHideTabAprobaciones(FacturaDeCompra facturaDeCompra)
        {
            try
            {
                if (facturaDeCompra.Aprobaciones.Count > 0)
                {
                    if (!existsTabAprobaciones())
                    {
                        createTabAprobaciones();
                    }
                }
                else
                {
                    obtenerRangosDeAprobaciones();
                }
                setApprovalMesageColor();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Stores the invoice's key values in the view model first, so that a later selection of
        /// the same values counts as a reselect in the handlers above. Then it fills the header,
        /// the kind's lines, due dates, taxes, attachments and additional data.
        /// </summary>
        private void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            vm.EmpresaSeleccionada = facturaDeCompra.EmpresaFacCompra;
            vm.ProveedorSeleccionado = facturaDeCompra.ProveedorFacCompra;
            vm.FormaDePagoSeleccionada = facturaDeCompra.FormaPago;
            vm.MonedaSeleccionada = facturaDeCompra.MonedaOrigen;
            vm.ImporteSeleccionado = facturaDeCompra.ImporteOrigen;
            vm.FechaSeleccionada = facturaDeCompra.FechaFactura;
            vm.NroFacturaSeleccionada = facturaDeCompra.NroFactura;

            ucFacturasCompraEditCab.objectToScreen(facturaDeCompra);
            if (tipoFactura == "O")
            {
                ucFacturasCompraEditLin.objectToScreen(facturaDeCompra);
            }
            else if (tipoFactura == "AO")
            {
                ucFacturasCompraEditLinArt.objectToScreen(facturaDeCompra);
                // In "AO", currency editability follows the lines that are tied to purchase
                // orders.
                ucFacturasCompraEditCab.habilitarEdicionMoneda(ucFacturasCompraEditLinArt.existsLineasConPedidos());
            }
            else
            {
                ucFacturaRecepcionEditLin.objectToScreen(facturaDeCompra);
            }
            if (tipoFactura == "O" || tipoFactura == "AO")
            {
                this.ucFacturasCompraEditVenc.objectToScreen(facturaDeCompra);
            }
            else
            {
                this.ucFacturaRecepcionEditVenc.objectToScreen(facturaDeCompra);
            }
            this.ucFacturasCompraEditImp.objectToScreen(facturaDeCompra);
            this.ucImagenesAdjuntas.LoadGrid(facturaDeCompra);
            this.ucDocumentosAdjuntos.LoadGrid(facturaDeCompra);

            // Stored so the purchase-type handler compares a later selection against the loaded
            // type.
            vm.CompraTipoSeleccionado = facturaDeCompra.IdCompraTipo;
            ucCompraEditAdditionalData.objectToScreen(facturaDeCompra);
        }

        /// <summary>
        /// Builds a new invoice on every call. The header, then the lines, then the due dates fill
        /// it through ref, and both attachment containers are attached last. The as casts give null
        /// when a grid's DataSource is another type.
        /// </summary>
        private FacturaDeCompra screenToObject()
        {
            FacturaDeCompra facturaDeCompra = new FacturaDeCompra();

            ucFacturasCompraEditCab.screenToObject(ref facturaDeCompra);
            if (tipoFactura == "O")
            {
                this.ucFacturasCompraEditLin.screenToObject(ref facturaDeCompra);
                this.ucFacturasCompraEditVenc.screenToObject(ref facturaDeCompra);
            }
            else if (tipoFactura == "AO")
            {
                this.ucFacturasCompraEditLinArt.screenToObject(ref facturaDeCompra);
                this.ucFacturasCompraEditVenc.screenToObject(ref facturaDeCompra);
            }
            else
            {
                this.ucFacturaRecepcionEditLin.screenToObject(ref facturaDeCompra);
                this.ucFacturaRecepcionEditVenc.screenToObject(ref facturaDeCompra);
            }
            facturaDeCompra.Imagenes = this.ucImagenesAdjuntas.DataSource as BusinessContainer<ArchivoFacturas>;
            facturaDeCompra.Archivos = this.ucDocumentosAdjuntos.DataSource as BusinessContainer<ArchivoFacturas>;

            return facturaDeCompra;
        }

        public void habilitarGridVencimientos(bool habilitar)
        {
            // Sets DatosAdicionalesEnabled to the opposite of the argument, so true disables the
            // additional data.
            this.vm.DatosAdicionalesEnabled = !habilitar;
        }
        #endregion Método para cargar los controles.

        #region IUserControlManager Members

        /// <summary>
        /// Si devuelve false, es que deja el usercontrol sin cerrar, si devuelve true, se elimina el usercontrol.
        /// </summary>
        /// <returns></returns>
        public bool Dispose()
        {
            // Closing is blocked only in external editing with pending changes. In that case it
            // returns false and asks the user, and OnMessageBoxClosed handles the answer.
            bool canClose = true;
            if (this.isEdicionExterna && this.existenCambiosPorConfirmar())
            {
                // cancela el cierre y pregunta.
                canClose = false;

                ChWinZalvovexMessageBox chWinZalvovexMessageBoxVolver = new ChWinZalvovexMessageBox(TITLE_CONFIRM,
                    MESSAGE_CONFITM, Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel,
                    ChWinZalvovexMessageBox.FocusButton.No, false);
                chWinZalvovexMessageBoxVolver.OnChWinZalvovexMessageBoxClosed +=new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosed);
                chWinZalvovexMessageBoxVolver.Show();
            }
            return canClose;
        }

        /// <summary>
        /// Yes stops when a required purchase type is missing. It saves with closing intent only
        /// when the data is valid and still changed; invalid data with a message shows that
        /// message. No closes through the view model, and Cancel keeps the editor open.
        /// </summary>
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            if (isRequeridoCompraTipo())
                            {
                                tabControl.mostrarTab(0);
                                tabControl.SetTabError(0);
                                return;
                            }
                            string error;
                            if (this.isValidFacturaDeCompra(out error) && this.existenCambiosPorConfirmar())
                            {
                                this.guardarFacturaDeCompra(true,false);
                            }
                            else if (error != string.Empty)
                            {
                                new ChWinZalvovexMessageBox(TITLE_ERROR, error, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                            }
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            this.vm.Close();
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Styles are applied only once loaded is true. Loaded sets the flag before calling
            // this method, so the first load applies them.
            if (this.loaded)
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }        

        #endregion //IUserControlManager Members
    }
}
