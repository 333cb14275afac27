/*
 * Hosts the article edit screen, which places seven panels (general data, prices, stock,
 * companies, notes, images and documents) in a tab transition control and keeps them in step with
 * a view model. Save, refresh, new, delete and back-to-list each follow the same path: validate
 * the panels in a fixed order, check every panel for unsaved changes, ask in a message box, then
 * call the view model or raise one of this control's public events. The view model answers later
 * through its events (read, saved, deleted, article exists, stock conflict). Before each save the
 * isClosing, isRestarting and isReloading fields are set so the saved handler knows whether to
 * close, restart or repaint the panels. Most handlers pass exceptions to the view model's
 * InformException instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Telerik.Windows.Controls;
using FirstFloor.Documents.Controls;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Silverlight.UserControls;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulosEdit : UserControl, IUserControlManager
    {
        /// <summary>
        /// Raised after a save, with the saved article as sender and null arguments, before this
        /// control closes, restarts or repaints.
        /// </summary>
        public event EventHandler<EventArgs> SavedAlmArticulo;
        /// <summary>
        /// Raised by restartArticuloEdit; the sender is the initially loaded article for an
        /// existing article and null for a new one.
        /// </summary>
        public event EventHandler<RoutedEventArgs> NewAlmArticulo;
        /// <summary>
        /// Raised with the deleted article as sender, just before ClosedAlmArticulo.
        /// </summary>
        public event EventHandler<EventArgs> DeletedAlmArticulo;
        /// <summary>
        /// Raised with this control as sender; closing the screen is left to whoever subscribes.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ClosedAlmArticulo;

        /// <summary>
        /// These texts are translated once, when the instance is built.
        /// </summary>
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string TITLE_ERROR = Utility.Translator.Translate("Error");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");
        private string MESSAGE_SAVE = Utility.Translator.Translate("Debe guardar los cambios");
        private string MESSAGE_DELETE = Utility.Translator.Translate("¿Desea eliminar la información del articulo?");

        /// <summary>
        /// Taken from the XAML resource named "ViewModel" rather than created here.
        /// </summary>
        private ArticulosEditViewModel vm;
        private UcArticulosDatosGenerales ucArticulosDatosGenerales;
        private UcArticulosEmpresas ucArticulosEmpresas;
        private UcArticulosNotas ucArticulosNotas;
        private UcArticulosPrecios ucArticulosPrecios;
        private UcArticulosStock ucArticulosStock;
        /// <summary>
        /// Two instances of the same attachments control, told apart only by TipoAdjunto ("Imagen"
        /// or "Otros").
        /// </summary>
        private UcArchivosAdjuntos ucArticulosImagenesAdjuntas;
        private UcArchivosAdjuntos ucArticulosDocumentosAdjuntos;
        /// <summary>
        /// Tab indexes follow the order of addTab: 0 general data, 1 prices, 2 stock, 3 companies,
        /// 4 notes, 5 images, 6 documents; every index used in this class relies on that order.
        /// </summary>
        private UcTabTransitionControl ucTabTransitionControl;
        /// <summary>
        /// Set on the first Loaded so later Loaded events do nothing; regionalizar also checks it.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Written by guardarArticulo(bool, bool, bool) and read by ViewModel_SavedAlmArticulo when
        /// the save result comes back; isClosing is checked before isRestarting.
        /// </summary>
        private bool isClosing, isRestarting, isReloading;

        public string ScreenId { get; set; }

        #region "Constructor"
        public UcArticulosEdit(bool isNuevoArticulo, long idArticulo)
        {
            // Inicializa el componente.
            this.InitializeComponent();
            // Asocia el vm
            this.vm = (ArticulosEditViewModel)this.Resources["ViewModel"];
            // Inicializa el view model
            this.vm.init(this.Dispatcher, this.ScreenId);
            // Parámetros
            this.vm.IsNuevoArticulo = isNuevoArticulo;
            // Both values must be set before Loaded, which chooses between loading an article and
            // preparing empty grids by IsNuevoArticulo.
            this.vm.IdArticulo = idArticulo;
            // Manejadores para el ViewModel.
            this.vm.SavedAlmArticulo += ViewModel_SavedAlmArticulo;
            // The read handler fills the panels once loadArticulo has fetched the article.
            this.vm.ReadedAlmArticulo += ViewModel_ReadedAlmArticulo;
            this.vm.DeletedAlmArticulo += ViewModel_DeletedAlmArticulo;
            // Raised by the view model when an article with inventory adjustments cannot be saved
            // as a service type, going by the message this handler shows.
            this.vm.ExistsInventarioArticuloConStock += ViewModel_ExistsInventarioArticuloConStock;
            // Raised when the view model reports that the article already exists; the handler
            // points the user to the general data tab.
            this.vm.ExistsArticulo += ViewModel_ExistsArticulo;
            // Construye SubComponentes

            //Datos Generales
            this.ucArticulosDatosGenerales = new UcArticulosDatosGenerales() as UcArticulosDatosGenerales;
            // Each panel is regionalized as soon as it is built; this control's own regionalizar
            // styles nothing until Loaded has run.
            this.ucArticulosDatosGenerales.regionalizar();
            this.ucArticulosDatosGenerales.ChangedDescription += this.ucArticulosDatosGenerales_ChangedDescription;
            //Notas
            this.ucArticulosNotas = new UcArticulosNotas() as UcArticulosNotas;
            this.ucArticulosNotas.regionalizar();
            //Empresas
            this.ucArticulosEmpresas = new UcArticulosEmpresas() as UcArticulosEmpresas;
            this.ucArticulosEmpresas.regionalizar();
            //Precios
            this.ucArticulosPrecios = new UcArticulosPrecios() as UcArticulosPrecios;
            // The prices panel's wait animation events switch the view model's busy state on and
            // off.
            this.ucArticulosPrecios.LoadAnimacion += this.ucArticulosPrecios_LoadAnimacion;
            this.ucArticulosPrecios.EndAnimacion += this.ucArticulosPrecios_EndAnimacion;
            this.ucArticulosPrecios.regionalizar();
            //Stock
            this.ucArticulosStock = new UcArticulosStock() as UcArticulosStock;
            this.ucArticulosStock.regionalizar();
            //Imagenes Adjuntas
            this.ucArticulosImagenesAdjuntas = new UcArchivosAdjuntos("ALMARTICULO");
            this.ucArticulosImagenesAdjuntas.EmpezarAnimacionEspera += new EventHandler(ucArchivoAdjunto_EmpezarAnimacionEspera);
            this.ucArticulosImagenesAdjuntas.TerminarAnimacionEspera += new EventHandler(ucArchivoAdjunto_TerminarAnimacionEspera);
            this.ucArticulosImagenesAdjuntas.TipoAdjunto = "Imagen";
            //Documentos Adjuntos
            this.ucArticulosDocumentosAdjuntos = new UcArchivosAdjuntos("ALMARTICULO");
            this.ucArticulosDocumentosAdjuntos.EmpezarAnimacionEspera += new EventHandler(ucArchivoAdjunto_EmpezarAnimacionEspera);
            this.ucArticulosDocumentosAdjuntos.TerminarAnimacionEspera += new EventHandler(ucArchivoAdjunto_TerminarAnimacionEspera);
            this.ucArticulosDocumentosAdjuntos.TipoAdjunto = "Otros";
            //Tab Transition Control
            this.initTabTransitionControl();

            // Control de eventos
            this.loaded = false;
            this.isClosing = false;
            this.isRestarting = false;
            this.isReloading = false;
        }

        /// <summary>
        /// Silverlight raises Loaded each time the control enters the visual tree; the loaded flag
        /// makes the load below happen once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded == true)
                {
                    return;
                }
                this.loaded = true;

                // Called after loaded is set to true, because regionalizar skips styling until
                // then.
                this.regionalizar();

                if (this.vm.IsNuevoArticulo == false)
                {
                    // Asynchronous; the panels are filled later in ViewModel_ReadedAlmArticulo.
                    this.vm.loadArticulo();
                }
                else
                {
                    // An empty article is stored as the initial state because
                    // existenCambiosPorConfirmar reports no changes while AlmArticuloInicial is
                    // null.
                    this.vm.AlmArticuloInicial = new AlmArticulo();
                    this.ucArticulosNotas.loadEmptyGrid();
                    this.ucArticulosEmpresas.loadEmptyGrid();
                    this.ucArticulosPrecios.loadEmptyGrid();
                    this.ucArticulosImagenesAdjuntas.ResetGrid(null);
                    this.ucArticulosDocumentosAdjuntos.ResetGrid(null);
                }

            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        #region "Control de paneles animados"
        /// <summary>
        /// Builds the tab host from the ScreenManager animation settings and adds the seven panels
        /// in the order their indexes depend on.
        /// </summary>
        public void initTabTransitionControl()
        {
            this.ucTabTransitionControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                ScreenManager.Instance.AnimacionesHabilitadas);

            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", this.ucArticulosDatosGenerales);
            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Precios"), "imputacionDeCostos.png", this.ucArticulosPrecios);
            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Stock"), "facturasDeVentas.png", this.ucArticulosStock);
            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Empresas"), "delegaciones.png", this.ucArticulosEmpresas);
            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Notas"), "presupuestos.png", this.ucArticulosNotas);
            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", this.ucArticulosImagenesAdjuntas);
            this.ucTabTransitionControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", this.ucArticulosDocumentosAdjuntos);
            // Shows general data first and disables images (5), documents (6) and stock (2); the
            // read and saved handlers enable them once an article exists, with stock enabled only
            // when the article is stockeable.
            this.ucTabTransitionControl.mostrarTab(0);
            this.ucTabTransitionControl.apagarTab(5);
            this.ucTabTransitionControl.apagarTab(6);
            this.ucTabTransitionControl.apagarTab(2);

            // Tab changes are watched so the stock panel can load its data only when its tab is
            // selected.
            this.ucTabTransitionControl.OnTabChanged += this.ucTabTransitionControl_OnTabChanged;
            this.Contenido.Children.Add(this.ucTabTransitionControl);
        }
        #endregion
        #endregion

        #region "Navegación y Manejadores de Eventos"

        /// <summary>
        /// F5 refresh, F6 save, F7 delete and F8 back to list call the button handlers with null
        /// arguments, which those handlers do not read.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F5:
                    this.buttonRefresh_Click(null, null);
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

        //Guardar ((al guardar el viewModel notificara si se puede cerrar la pantalla como resultado de la operacion de guardar "ViewModel_SavedAlmArticulo()" )
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            this.guardarArticulo();
        }

        /// <summary>
        /// Saves only when validation passes and at least one panel has changes; otherwise it does
        /// nothing. All three flags are cleared, so the saved handler repaints the panels and stays
        /// on the current tab.
        /// </summary>
        public void guardarArticulo()
        {
            try
            {
                string errorEvento;
                if (this.isValidArticulo(out errorEvento))
                {
                    if (this.existenCambiosPorConfirmar())
                    {
                        this.guardarArticulo(false, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }

        }

        /// <summary>
        /// The flags are kept in fields because the save completes later through the view model's
        /// SavedAlmArticulo event. The article sent is built fresh from the screen, not taken from
        /// the loaded one.
        /// </summary>
        private void guardarArticulo(bool isClosing, bool isRestarting, bool isReloading)
        {
            this.isClosing = isClosing;
            this.isRestarting = isRestarting;
            this.isReloading = isReloading;
            AlmArticulo almArticulo = this.screenToObject();
            this.vm.guardarAlmArticulo(almArticulo);
        }

        private void ViewModel_ExistsInventarioArticuloConStock(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_INFO, Utility.Translator.Translate("El Artículo no puede ser de tipo Servicio porque tiene ajustes de inventario asociados"), Constantes.InformMessageType.INFORMATION, Constantes.InformMessageButton.OK, ChWinZalvovexMessageBox.FocusButton.OK, false);
            messageBox.Show();
        }

        private void ViewModel_ExistsArticulo(object sender, EventArgs e)
        {
            try
            {
                this.ucArticulosDatosGenerales.isExistArticulo();
                this.ucTabTransitionControl.mostrarTab(0);
                this.ucTabTransitionControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the saved article. The public SavedAlmArticulo event is raised first, then
        /// the control closes, restarts or repaints, in that order of precedence. When repainting,
        /// every panel except stock is filled again (stock loads when its tab is selected), the
        /// attachment tabs are enabled, the stock tab follows Stockeable, and a reload returns to
        /// tab 0.
        /// </summary>
        private void ViewModel_SavedAlmArticulo(object sender, EventArgs e)
        {
            try
            {

                //Actualizarmos la interfaz con los datos guardados.
                Zalvovex.Renrerix.Core.Almacenes.AlmArticulo almArticulo = sender as Zalvovex.Renrerix.Core.Almacenes.AlmArticulo;

                if (this.SavedAlmArticulo != null)
                {
                    this.SavedAlmArticulo(almArticulo, null);
                }

                if (this.isClosing == true)
                {
                    this.closeArticuloEdit();
                }
                else if (this.isRestarting == true)
                {
                    this.restartArticuloEdit();
                }
                else
                {
                    this.vm.Descripcion = almArticulo.NombreCompuesto;
                    this.ucArticulosDatosGenerales.objectToScreen(almArticulo);
                    this.ucArticulosNotas.objectToScreen(almArticulo);
                    this.ucArticulosEmpresas.objectToScreen(almArticulo);
                    this.ucArticulosPrecios.objectToScreen(almArticulo);
                    this.ucArticulosImagenesAdjuntas.LoadGrid(almArticulo);
                    this.ucArticulosDocumentosAdjuntos.LoadGrid(almArticulo);
                    if (almArticulo.Stockeable == true)
                    {
                        this.ucTabTransitionControl.prenderTab(2);
                    }
                    else
                    {
                        this.ucTabTransitionControl.apagarTab(2);
                    }
                    this.ucTabTransitionControl.prenderTab(5);
                    this.ucTabTransitionControl.prenderTab(6);
                    this.ucArticulosDatosGenerales.setImagenPorDefecto(almArticulo.ImagenPorDefecto);
                    if (this.isReloading == true)
                    {
                        this.ucTabTransitionControl.mostrarTab(0);
                    }
                }
                // The busy state is cleared on every path that does not throw.
                this.vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clears earlier tab errors, then checks panels in a fixed order and stops at the first
        /// failure: general data (tab 0), notes (4), companies (3), images (5), documents (6). For
        /// example, with valid general data and a grid error in notes, tab 4 is shown and marked
        /// "Error en Notas". Prices and stock are not checked. The message goes only to the tab;
        /// errorEvento is returned empty.
        /// </summary>
        private bool isValidArticulo(out string errorEvento)
        {
            this.ucTabTransitionControl.ClearTabErrors();
            errorEvento = string.Empty;
            bool isValid = false;
            int numTab = 0;
            string strError = string.Empty;

            isValid = this.ucArticulosDatosGenerales.isValid();
            if (!isValid)
            {
                numTab = 0;
                strError = Utility.Translator.Translate("Existen campos obligatorios sin completar");
            }
            else if (!(isValid = this.ucArticulosNotas.isValidNotasAsociadas()))
            {
                numTab = 4;
                strError = Utility.Translator.Translate("Error en Notas");
            }
            else if (!(isValid = this.ucArticulosEmpresas.isValidEmpresasAsociadas()))
            {
                numTab = 3;
                strError = Utility.Translator.Translate("Error en Empresas");
            }
            else if (!(isValid = !this.ucArticulosImagenesAdjuntas.HasDataError()))
            {
                numTab = 5;
                strError = Utility.Translator.Translate("Error en Imágenes");
            }
            else if (!(isValid = !this.ucArticulosDocumentosAdjuntos.HasDataError()))
            {
                numTab = 6;
                strError = Utility.Translator.Translate("Error en Documentos");
            }

            if (!isValid)
            {
                this.ucTabTransitionControl.mostrarTab(numTab);
                this.ucTabTransitionControl.SetTabError(numTab, strError);
            }
            return isValid;
        }


        /// <summary>
        /// Returns false while no initial article exists, so nothing counts as changed before
        /// Loaded or a read. The panels are asked in order and the first one that reports a change
        /// ends the check; prices and stock are not compared.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            return this.vm.AlmArticuloInicial != null &&
                   (this.ucArticulosDatosGenerales.existenCambiosPorConfirmar(this.vm.AlmArticuloInicial, this.vm.IsNuevoArticulo) ||
                    this.ucArticulosNotas.existenCambiosPorConfirmar() ||
                    this.ucArticulosEmpresas.existenCambiosPorConfirmar() ||
                    this.ucArticulosImagenesAdjuntas.HasDataChanged() ||
                    this.ucArticulosDocumentosAdjuntos.HasDataChanged());
        }

        /// <summary>
        /// Builds a new article from what the panels show; each panel writes its own fields into
        /// the same object.
        /// </summary>
        private AlmArticulo screenToObject()
        {
            AlmArticulo almArticulo = new AlmArticulo();

            // Only an existing article gets its id copied, so a new one keeps the default id of a
            // fresh AlmArticulo.
            if (this.vm.IsNuevoArticulo == false)
            {
                almArticulo.IdArticulo = this.vm.AlmArticuloInicial.IdArticulo;
            }

            this.ucArticulosDatosGenerales.screenToObject(almArticulo);
            this.ucArticulosNotas.screenToObject(almArticulo);
            this.ucArticulosEmpresas.screenToObject(almArticulo);
            // Attachment lists are taken from the grids' DataSource by an "as" cast and become
            // null if the source is not a BusinessContainer of AlmArticuloArchivo.
            almArticulo.Imagenes = this.ucArticulosImagenesAdjuntas.DataSource as Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Almacenes.AlmArticuloArchivo>;
            almArticulo.Documentos = this.ucArticulosDocumentosAdjuntos.DataSource as Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Almacenes.AlmArticuloArchivo>;

            return almArticulo;
        }

        //Refresh ((recargar el articulo cargado en pantalla)
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refresh does nothing for a new article. With valid changes it asks whether to
                // save first; with invalid changes it reloads and discards them; with no changes
                // it just reloads.
                if (this.vm.IsNuevoArticulo == false)
                {
                    if (this.existenCambiosPorConfirmar())
                    {
                        string errorEvento;
                        if (this.isValidArticulo(out errorEvento))
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.WARNING, Constantes.InformMessageButton.YESNOCANCEL, ChWinZalvovexMessageBox.FocusButton.NO);
                            messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedRefresh);
                            messageBox.Show();
                        }
                        else
                        {
                            this.vm.loadArticulo();
                        }
                    }
                    else
                    {
                        this.vm.loadArticulo();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }

        }

        /// <summary>
        /// Yes saves with isReloading set, so the saved handler repaints and returns to tab 0; No
        /// reloads and discards the edits; Cancel gives focus back to the screen.
        /// </summary>
        private void OnMessageBoxClosedRefresh(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    this.guardarArticulo(false, false, true);
                }
                else if (result == MessageBoxResult.No)
                {
                    this.vm.loadArticulo();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    this.Focus();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void ViewModel_ReadedAlmArticulo(object sender, EventArgs e)
        {

            // The sender is the article read by the view model; a null or other sender leaves the
            // screen as it is.
            Zalvovex.Renrerix.Core.Almacenes.AlmArticulo almArticulo = sender as Zalvovex.Renrerix.Core.Almacenes.AlmArticulo;
            if (almArticulo != null)
            {
                this.ucArticulosDatosGenerales.objectToScreen(almArticulo);
                this.ucArticulosEmpresas.objectToScreen(almArticulo);
                this.ucArticulosPrecios.objectToScreen(almArticulo);
                this.ucArticulosNotas.objectToScreen(almArticulo);
                this.ucArticulosImagenesAdjuntas.LoadGrid(almArticulo);
                this.ucArticulosDocumentosAdjuntos.LoadGrid(almArticulo);
                // Returns to general data and clears errors left by an earlier validation.
                ucTabTransitionControl.mostrarTab(0);
                ucTabTransitionControl.ClearTabErrors();
                this.ucTabTransitionControl.prenderTab(5);
                this.ucTabTransitionControl.prenderTab(6);
                if (almArticulo.Stockeable == true)
                {
                    this.ucTabTransitionControl.prenderTab(2);
                }
                else
                {
                    this.ucTabTransitionControl.apagarTab(2);
                }
                this.ucArticulosDatosGenerales.setImagenPorDefecto(almArticulo.ImagenPorDefecto);
            }
        }

        /// <summary>
        /// The stock panel is reloaded each time tab 2 is selected, using the article id from the
        /// constructor; the sender is cast to ZalvovexTabControlEntidades.
        /// </summary>
        private void ucTabTransitionControl_OnTabChanged(object sender, EventArgs e)
        {
            try
            {
                if (((ZalvovexTabControlEntidades)(sender)).SelectedIndex == 2)
                {
                    ucArticulosStock.loadArticuloStock(vm.IdArticulo);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        //Nueva ((crea un nuevo artulo y si la pantalla es de nuevo ariculo se inicializan los datos)
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With unsaved changes the user chooses whether to save first; otherwise the
                // screen is restarted at once.
                if (this.existenCambiosPorConfirmar())
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.WARNING, Constantes.InformMessageButton.YESNOCANCEL, ChWinZalvovexMessageBox.FocusButton.NO);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedNueva);
                    messageBox.Show();
                }
                else
                {
                    this.restartArticuloEdit();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes validates and saves with isRestarting set, so the saved handler calls
        /// restartArticuloEdit; a failed validation has already marked its tab. No restarts and
        /// drops the changes; Cancel refocuses.
        /// </summary>
        private void OnMessageBoxClosedNueva(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    string strError;
                    if (this.isValidArticulo(out strError))
                    {
                        this.guardarArticulo(false, true, false);
                    }
                    else if (strError != String.Empty)
                    {
                        ChWinZalvovexMessageBox newMessageBox = new ChWinZalvovexMessageBox(this.TITLE_ERROR, strError, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK);
                        newMessageBox.Show();
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    this.restartArticuloEdit();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    this.Focus();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only raises NewAlmArticulo; resetting the screen is left to the subscriber, and nothing
        /// happens if there is none.
        /// </summary>
        private void restartArticuloEdit()
        {
            if (this.NewAlmArticulo != null)
            {

                if (this.vm.IsNuevoArticulo == false)
                {
                    this.NewAlmArticulo(this.vm.AlmArticuloInicial, null);
                }
                else
                {
                    this.NewAlmArticulo(null, null);
                }
            }
        }

        //Eliminar 
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new article with no changes has nothing to delete, so the screen closes
                // without asking.
                if (this.vm.IsNuevoArticulo == true && this.existenCambiosPorConfirmar() == false)
                {
                    this.closeArticuloEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_DELETE, Constantes.InformMessageType.WARNING, Constantes.InformMessageButton.YESNO, ChWinZalvovexMessageBox.FocusButton.YES);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedEliminar);
                    messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes on a new, never saved article only closes the screen; for an existing one the view
        /// model deletes it and the result arrives in ViewModel_DeletedAlmArticulo. Focus returns
        /// to the screen after any answer.
        /// </summary>
        private void OnMessageBoxClosedEliminar(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    if (this.vm.IsNuevoArticulo)
                    {
                        this.closeArticuloEdit();
                    }
                    else
                    {
                        this.vm.borrarArticuloActual();
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    this.Focus();
                }
                this.Focus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the deleted article; DeletedAlmArticulo is raised before the screen
        /// closes.
        /// </summary>
        private void ViewModel_DeletedAlmArticulo(object sender, EventArgs e)
        {
            try
            {
                if (this.DeletedAlmArticulo != null)
                {
                    this.DeletedAlmArticulo(sender as Zalvovex.Renrerix.Core.Almacenes.AlmArticulo, null);
                }

                this.closeArticuloEdit();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        //Listado -> 
        private void buttonListado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no changes, the four family and general-class entries are removed from the
                // shared search session before closing; otherwise the user is asked whether to
                // save first.
                if (this.existenCambiosPorConfirmar() == false)
                {
                    if (Busquedas.UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                    {
                        Busquedas.UcCodeDescription.Session.Remove("AlmArticuloFamilia");
                    }
                    if (Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                    {
                        Busquedas.UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
                    }
                    if (Busquedas.UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                    {
                        Busquedas.UcCodeDescription.Session.Remove("AlmClaseGeneral");
                    }
                    if (Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                    {
                        Busquedas.UcCodeDescription.Session.Remove("AlmDescClaseGeneral");
                    }

                    this.closeArticuloEdit();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.WARNING, Constantes.InformMessageButton.YESNOCANCEL, ChWinZalvovexMessageBox.FocusButton.NO);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedVolver);
                    messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes saves with isClosing set, so the saved handler closes the screen, but only if
        /// validation passes; invalid data keeps the screen open with the failing tab marked. No
        /// closes and drops the changes.
        /// </summary>
        private void OnMessageBoxClosedVolver(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    string errorEvento;
                    if (isValidArticulo(out errorEvento))
                    {
                        this.guardarArticulo(true, false, false);
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    this.closeArticuloEdit();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    this.Focus();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void closeArticuloEdit()
        {
            if (this.ClosedAlmArticulo != null)
            {
                this.ClosedAlmArticulo(this, null);
            }
        }

        /// <summary>
        /// The sender carries the new description as a string; an empty, blank or non-string sender
        /// falls back to the view model's DESCRIPCION_VACIA.
        /// </summary>
        private void ucArticulosDatosGenerales_ChangedDescription(object sender, EventArgs e)
        {
            String LeftStr = (String.IsNullOrWhiteSpace(sender as string))
                                   ? this.vm.DESCRIPCION_VACIA
                                   : sender as string;

            this.vm.Descripcion = LeftStr;
        }

        private void ucArchivoAdjunto_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }

        private void ucArchivoAdjunto_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        private void ucArticulosPrecios_LoadAnimacion(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }

        private void ucArticulosPrecios_EndAnimacion(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// For editing opened from another screen: takes that screen's id and disables new, delete
        /// and back, leaving save and refresh.
        /// </summary>
        public void edicionExterna(string screenId)
        {
            this.ScreenId = screenId;
            this.buttonNueva.IsEnabled = false;
            this.buttonEliminar.IsEnabled = false;
            this.buttonRegresar.IsEnabled = false;
        }
        #endregion

        #region "Cumplimiento contrato IUserControlManager"
        /// <summary>
        /// Releases nothing and always returns true.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }
        public string getName()
        {
            return base.Name;
        }
        /// <summary>
        /// Styles the content only after Loaded has set loaded, so a call before then does nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded == true)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }
        #endregion
    }
}
