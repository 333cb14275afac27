/*
 * Code-behind for a project's general-data panel: it takes its view model from the control's
 * resources and lets the XAML bindings and the handlers here work on that same object. Lost-focus
 * and key handlers push the code and name into the view model, re-run date validation and send Tab
 * back to the code field. The chosen work type is kept in the shared static Session dictionary of
 * UcCodeDescription, and the tag combo's selection is copied to and from a view-model dictionary
 * through two view-model events. CargarProyecto or NuevoProyecto fill the panel, and
 * screenToObject copies the type ids into Proyecto.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Globales.Tags;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos;
using Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Media.Imaging;
using System.IO;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
	public partial class UcProyectosDatosGenerales : UserControl
	{
	    #region Atributos

        /// <summary>
        /// Taken from Resources["ViewModel"] instead of being created here, so the bindings
        /// declared in XAML and this code read and change the same instance.
        /// </summary>
        private ProyectosDatosGeneralesViewModel vm;

        /// <summary>
        /// Set on the first Loaded event so that the one-time setup runs once, and checked by
        /// regionalizar so styling is skipped until the control has loaded.
        /// </summary>
        private Boolean loaded;

	    #endregion
	    
	    #region Delegados

	    /// <summary>
	    /// Signature used to pass the postal-code data saved by the embedded postal-code control up
	    /// to the parent.
	    /// </summary>
	    public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);

	    #endregion

	    #region Eventos

	    /// <summary>
	    /// Raised only from ucCodigosPostales_OnNotifyDataSaved and only when someone has
	    /// subscribed.
	    /// </summary>
	    public event OnNotifyCPostalSavedHandler OnNotifyCPostalSaved;

        /// <summary>
        /// The code and name lost-focus handlers invoke this directly, with no null check, so a
        /// parent must subscribe before either field can lose focus.
        /// </summary>
        public event EventHandler ehRefrescarTitulo;

	    #endregion

        #region Constructor

        public UcProyectosDatosGenerales()
		{
            // Must run first: the "ViewModel" resource and every named control used below exist
            // only after the XAML is loaded.
            InitializeComponent();

            // Asocia el control a los datos de la capa de vistas
            vm = ((ProyectosDatosGeneralesViewModel)Resources["ViewModel"]);
            // Inicializa el dispatcher
            vm.init(Dispatcher);

            loaded = false;
            // Code and name copy their text into the view model when they lose focus, while all
            // five date fields share one cross-date check, ValidarFechas.
            txtCodigoText.LostFocus += new RoutedEventHandler(txtCodigoText_LostFocus);
            txtNombre.LostFocus += new RoutedEventHandler(txtNombre_LostFocus);
            FechaAdjudicación.LostFocus += new RoutedEventHandler(FechaAdjudicación_LostFocus);
            FechaRechazo.LostFocus += new RoutedEventHandler(FechaRechazo_LostFocus);
            FechaComienzo.LostFocus += new RoutedEventHandler(FechaComienzo_LostFocus);
            FechaFinalización.LostFocus += new RoutedEventHandler(FechaFinalización_LostFocus);
            FechaFinalFacturacion.LostFocus += new RoutedEventHandler(FechaFinalFacturacion_LostFocus);

            #region Resultado proyecto

            // Value is a nullable bool. Any value, true or false, underlines the link text and
            // hides its line, but ResultadoProyecto_Click acts only on true. So false gives a link
            // that looks active and does nothing, and null leaves the line visible.
            if (vm.AccesoAResultadoProyecto.Value.HasValue)
            {
                textBlockResultadoProyecto.TextDecorations = TextDecorations.Underline;
                lineResultadoProyecto.Visibility = Visibility.Collapsed;
            }

            #endregion

            #region Analisis de costes

            if (vm.AccesoAAnalisisCostes.Value.HasValue)
            {
                textBlockAnalisisCostes.TextDecorations = TextDecorations.Underline;
                lineAnalisisCostes.Visibility = Visibility.Collapsed;
            }

            #endregion

            #region Calculo de recursos

            if (vm.AccesoACalculoRecursos.Value.HasValue)
            {
                textBlockCalculoRecursos.TextDecorations = TextDecorations.Underline;
                lineCalculoRecursos.Visibility = Visibility.Collapsed;
            }

            #endregion

            #region Planificacion

            if (vm.AccesoAPlanificacion.Value.HasValue)
            {
                textBlockPlanificacion.TextDecorations = TextDecorations.Underline;
                linePlanificacion.Visibility = Visibility.Collapsed;
            }

            #endregion

            #region Tags

            // The view model raises these to have the view restore (OnNotifyComplete) or capture
            // (StoreTagsSelectedValues) the tag combo's selection, which lives in the combo and
            // not in the view model.
            vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);

            vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);

            #endregion

            // Establecemos el tipo de obra
            ucCodeDescriptionTipo.OnSelect += new EventHandler(this.ucCodeDescriptionTipo_OnSelect);

            // Asociamos el evento del textbox de object
            ucCodeDescriptionTipo.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(this.AutoCompleteBoxControlTipo_TextChanged);
        }

        #endregion

        #region Eventos publicos

        /// <summary>
        /// Writes the selected work type's name under "ObraTipoDesc" and its id under "ObraTipo"
        /// into the static Session dictionary, replacing any earlier value. If SelectedObject is
        /// not an ObraTipo, objObraTipo is null, the property access throws, and the exception is
        /// passed to vm.InformException.
        /// </summary>
        private void ucCodeDescriptionTipo_OnSelect(object sender, System.EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objCodeDescription = sender as CodeDescription;

                    if (objCodeDescription != null)
                    {
                        // Obtenemos el tipo de obra
                        ObraTipo objObraTipo = objCodeDescription.SelectedObject as ObraTipo;

                        // Guerdamos la descripcion del tipo de obra
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("ObraTipoDesc"))
                        {
                            // ContainsKey is checked before Add because Add throws on an existing
                            // key; the else branch replaces the value through the indexer.
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("ObraTipoDesc" , objObraTipo.Nombre);
                        }
                        else
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["ObraTipoDesc"] = objObraTipo.Nombre ;
                        }

                        // Guardamos en la sesión el tipo de obra seleccionado
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("ObraTipo"))
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("ObraTipo" , objObraTipo.Id.ToString());
                        }
                        else
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["ObraTipo"] = objObraTipo.Id.ToString() ;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex ;
            }
        }

        /// <summary>
        /// Once the typed text no longer equals the selected item's ToString(), both session keys
        /// are removed so that no stale type survives. Example: with "Edificio" selected, typing
        /// "Edif" removes "ObraTipo" and "ObraTipoDesc". Any exception becomes a translated message
        /// on vm.MsgException.
        /// </summary>
        private void AutoCompleteBoxControlTipo_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ucCodeDescriptionTipo.AutoCompleteBoxControl.SelectedItem != null && this.ucCodeDescriptionTipo.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionTipo.AutoCompleteBoxControl.Text)
                {
                    if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("ObraTipo"))
                    {
                        Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("ObraTipo");
                    }
                    if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("ObraTipoDesc"))
                    {
                        Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("ObraTipoDesc");
                    }
                }
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// The view model is updated before the title event fires, so a handler that rebuilds the
        /// title from the view model sees the new code.
        /// </summary>
        private void txtCodigoText_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.CodProyectoText = txtCodigoText.Text;
            ehRefrescarTitulo(sender, e); 
        }

        /// <summary>
        /// Whichever date field loses focus, the same validation runs over all the dates, because
        /// each date is judged against the others.
        /// </summary>
        private void FechaFinalización_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.ValidarFechas();
        }

        private void FechaFinalFacturacion_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.ValidarFechas();
        }

        private void FechaComienzo_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.ValidarFechas();
        }

        private void FechaRechazo_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.ValidarFechas();
        }

        private void FechaAdjudicación_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.ValidarFechas();
        }

        private void txtNombre_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.Nombre = txtNombre.Text;
            ehRefrescarTitulo(sender, e);
        }

        /// <summary>
        /// The guard matters because Loaded can fire again each time the control is put back into
        /// the visual tree. loaded is set before regionalizar, which does nothing while loaded is
        /// false, and the postal-code subscription sits inside the guard so it is attached only
        /// once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;

                //Se regionaliza el control
                regionalizar();
                ucCodigosPostales.OnNotifyDataSaved += ucCodigosPostales_OnNotifyDataSaved;

                txtCodigoText.Focus();
            }
            catch(Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Relays the child control's notification as this control's own OnNotifyCPostalSaved.
        /// </summary>
        private void ucCodigosPostales_OnNotifyDataSaved(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo)
        {
            if (OnNotifyCPostalSaved != null)
                OnNotifyCPostalSaved(codigoPostalInfo);
        }

        /// <summary>
        /// Loads the project into the view model and then shows its default image. When
        /// ImagenPorDefecto is null, or holds bytes that SetSource cannot decode, the packaged
        /// silhouette image from the application's resources is shown instead.
        /// </summary>
        public void CargarProyecto(ObraBCtl objObraBCtl)
        {
            vm.CargarProyecto(objObraBCtl);
            txtCodigoText.Focus();

            if (objObraBCtl.ImagenPorDefecto != null)
            {
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    // The byte array is wrapped in a stream because BitmapImage.SetSource reads
                    // from a stream.
                    MemoryStream stream = new MemoryStream(objObraBCtl.ImagenPorDefecto);
                    bitmapImage.SetSource(stream);
                    ImagenPorDefecto.Source = bitmapImage;
                }
                catch
                {
                    BitmapImage img = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    ImagenPorDefecto.Source = img;
                }
            }
            else
            {
                BitmapImage img = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                ImagenPorDefecto.Source = img;
            }
        }

        public void NuevoProyecto(ObraBCtl objObraBCtl)
        {
            // Every code/description picker and the postal-code control are cleared before the
            // view model is reset, so no selection from the previous project stays on screen.
            ucCodigosPostales.clear();
            ucCodeDescriptionEmpresa.clear();
            ucCodeDescriptionCliente.clear();
            ucCodeDescriptionBasePrecio.clear();
            ucCodeDescriptionMonedaCosto.clear();
            ucCodeDescriptionMonedaCertificacion.clear();
            ucCodeDescriptionFormaPago.clear();
            ucCodeDescriptionTipo.clear();
            ucCodeDescriptionTipoSub.clear();

            vm.NuevoProyecto(objObraBCtl);
            txtCodigoText.Focus();
        }

        /// <summary>
        /// Copia de la vista al objeto
        /// </summary>
        public void screenToObject()
        {
            // Asignamos los tipos
            if (!string.IsNullOrEmpty(vm.IdTipo))
            {
                /// Asignamos el tipo de obra e identificativo
                if (vm.IdTipo != "0")
                {
                    // Actualiza el id
                    vm.Proyecto.IdTipo = Convert.ToInt32(vm.IdTipo);

                    // Asignamos el subtipo
                    if (!string.IsNullOrEmpty(vm.IdSubTipo))
                    {
                        // IdSubTipo "0" leaves Proyecto.IdSubTipo unchanged, and so does IdTipo
                        // "0" for both fields. Example: IdTipo "5" with IdSubTipo "" gives IdTipo
                        // 5 and IdSubTipo 0. A non-numeric string makes Convert.ToInt32 throw
                        // FormatException, which is not caught here.
                        if (vm.IdSubTipo != "0")
                        {
                            vm.Proyecto.IdSubTipo = Convert.ToInt32(vm.IdSubTipo);
                        }
                    }
                    else
                    {
                        // An empty subtype string with a valid type is stored as 0.
                        vm.Proyecto.IdSubTipo = 0;
                    }
                }
            }
            else
            {
                // A null or empty type resets both the type and the subtype to 0.
                vm.Proyecto.IdTipo = 0;
                vm.Proyecto.IdSubTipo = 0;
            }
        }

        /// <summary>
        /// Comprueba si existen datos erroneos
        /// </summary>
        /// <returns>True si existen datos erroneos</returns>
        public Boolean ExistenDatosErroneos()
        {
            // All three child checks are read before the result is combined. Example: the view
            // model reports no errors and a country and a company are chosen but no client, so the
            // method returns true.
            Boolean paisSeleccionado = ucCodigosPostales.isSelectedPais();
            Boolean codigoEmpresaSeleccionado = ucCodeDescriptionEmpresa.existsSelectedCode();
            Boolean codigoClienteSeleccionado = ucCodeDescriptionCliente.existsSelectedCode();

            return (vm.ExistenDatosErroneos() ||
                    !paisSeleccionado ||
                    !codigoEmpresaSeleccionado ||
                    !codigoClienteSeleccionado);
        }

        private void vm_ehErrorMonedaBaseDePrecios(object sender, EventArgs e)
        {
            ucCodeDescriptionBasePrecio.SetErrorText(Utility.Translator.Translate("La moneda del proyecto y la moneda de la base de datos de precios son diferentes."));
        }

        /// <summary>
        /// Thin wrappers over the postal-code control, so callers outside this control can ask
        /// whether the entered postal code is new and save it.
        /// </summary>
        internal bool isCodigoPostalNuevo()
        {
            return ucCodigosPostales.isNewCPostal();
        }

        internal void saveCodigoPostalNuevo()
        {
            ucCodigosPostales.saveData();
        }

        /// <summary>
        /// Regionaliza la pantalla
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Calls made before the first Loaded do nothing, because the styling walk over
                // Content runs only after loaded is set.
                if (loaded)
                {
                    Estilizar.recorrerControles(Content);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Handled is set so the default Tab navigation does not also run. Focus goes back to the
        /// code field, closing the tab cycle at the last date field.
        /// </summary>
        private void FechaFinalización_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                txtCodigoText.Focus();
            }
        }

        private void FechaFinalFacturacion_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                txtCodigoText.Focus();
            }
        }

        /// <summary>
        /// A certification budget whose currency is blank after Trim clears both the view model's
        /// certification currency and its picker before the view model recalculates the budget
        /// currencies.
        /// </summary>
        internal void ActualizarValorMonedaPresupuestos()
        {
            if (vm.SelectionPresupuestoCertificacion != null)
                if (String.IsNullOrEmpty(vm.SelectionPresupuestoCertificacion.ObrMonPC.Trim()))
                {
                    vm.MonedaCertificacion = null;
                    ucCodeDescriptionMonedaCertificacion.clear();
                }

            vm.ActualizarValorMonedaPresupuestos();
        }

        /// <summary>
        /// Sets the same currency-mismatch text on the base-price picker as
        /// vm_ehErrorMonedaBaseDePrecios.
        /// </summary>
        internal void NotificaMonedaBasePreciosDiferente()
        {
            ucCodeDescriptionBasePrecio.SetErrorText(Utility.Translator.Translate("La moneda del proyecto y la moneda de la base de datos de precios son diferentes."));
        }

        internal void NotificaExisteProyecto(String codigo)
        {
            vm.NotificaExisteProyecto(codigo);
        }

        /// <summary>
        /// Opens the project result report only when a project is loaded and access is true. The
        /// screen gets the access key as ScreenId, is loaded by project code and is added to the
        /// screen container under that same key with a translated title. Errors appear in a message
        /// box with the OK button focused.
        /// </summary>
        private void ResultadoProyecto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Proyecto != null)
                {
                    if (vm.AccesoAResultadoProyecto.Value.HasValue && vm.AccesoAResultadoProyecto.Value.Value)
                    {
                        UcInfResultadoProyecto objUc = new UcInfResultadoProyecto() { ScreenId = vm.AccesoAResultadoProyecto.Key };
                        objUc.showResultadoDeProyecto(vm.Proyecto.Codigo);
                        ContenedorPantallasManager.addPantalla(objUc, vm.AccesoAResultadoProyecto.Key, Utility.Translator.Translate("Resultado de Proyectos"));
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok,
                                        ChWinZalvovexMessageBox.FocusButton.OK, false).Show();
            }
        }

        /// <summary>
        /// Same gate and container pattern as the project result report, but the cost-analysis
        /// screen receives the whole Proyecto object instead of its code.
        /// </summary>
        private void AnalisisCostes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Proyecto != null)
                {
                    if (vm.AccesoAAnalisisCostes.Value.HasValue && vm.AccesoAAnalisisCostes.Value.Value)
                    {
                        UcAnalisisDeCosto objUc = new UcAnalisisDeCosto() { ScreenId = vm.AccesoAAnalisisCostes.Key };
                        objUc.showAnalisisDeCostos(vm.Proyecto);
                        ContenedorPantallasManager.addPantalla(objUc, vm.AccesoAAnalisisCostes.Key, Utility.Translator.Translate("Análisis de Costes"));
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok,
                                        ChWinZalvovexMessageBox.FocusButton.OK, false).Show();
            }
        }

        /// <summary>
        /// Same pattern again: the resource-calculation screen gets the full Proyecto and is
        /// registered under the calculation access key.
        /// </summary>
        private void CalculoRecursos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Proyecto != null)
                {
                    if (vm.AccesoACalculoRecursos.Value.HasValue && vm.AccesoACalculoRecursos.Value.Value)
                    {
                        UcCalculoDeRecursos objUc = new UcCalculoDeRecursos() { ScreenId = vm.AccesoACalculoRecursos.Key };
                        objUc.showCalculoDeRecursos(vm.Proyecto);
                        ContenedorPantallasManager.addPantalla(objUc, vm.AccesoACalculoRecursos.Key, Utility.Translator.Translate("Cálculo de Recursos"));
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok,
                                        ChWinZalvovexMessageBox.FocusButton.OK, false).Show();
            }
        }

        /// <summary>
        /// Even with access granted, no screen is opened: an information message box is shown
        /// instead.
        /// </summary>
        private void Planificacion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Proyecto != null)
                {
                    if (vm.AccesoAPlanificacion.Value.HasValue && vm.AccesoAPlanificacion.Value.Value)
                    {
                        new ChWinZalvovexMessageBox("Información", Utility.Translator.Translate("Esta función está disponible en la app de BrickControl:") + 
                                                "\n\nhttps://app.gestionobras.example\n", Constantes.InformMessageType.Info, Constantes.InformMessageButton.Ok).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok,
                                        ChWinZalvovexMessageBox.FocusButton.OK, false).Show();
            }
        }
        #endregion

        #region Eventos Tags

        /// <summary>
        /// Tab on the new-tag button returns focus to the code field instead of moving past it.
        /// </summary>
        private void buttonNuevaEtiqueta_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                    txtCodigoText.Focus();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que capturaremos el evento de Nuevo Tag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            // Builds the tag-type window from the view model and subscribes to its close event
            // before Show, so the tag list is reloaded once the window closes.
            try
            {
                ChildWinTagTipoValores w = new ChildWinTagTipoValores(vm.crearTagTipo(1L, string.Empty, false));

                w.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);

                // Regionalizamos la ventana
                w.regionalizar();

                // Mostramos la ventana hija
                w.Show();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Cierre de la ventana nueva tag manageer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            // Comprobamos que no sea null
            if (sender != null)
            {
                // En este caso, 'sender' indica si se han guardado cambios o no
                vm.cargarItemsTagsValores();
            }
        }

        /// <summary>
        /// Selects the combo items whose Data key is in diccTagsValoresSeleccionados, then clears
        /// the dictionary so each restore runs once. Example: dictionary keys {3, 7} and item keys
        /// 1, 3, 5 select only the item with key 3; key 7 is skipped. The loop counts from 1, so
        /// the index is i - 1.
        /// </summary>
        private void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                // Seleccionamos las etiquetas 
                if (this.vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.Items.Count; i++)
                    {
                        // Obtenemos el item
                        KeyValuePair<long, string> obj = (KeyValuePair<long, string>) this.comboEtiquetas.Items[i - 1].Data;

                        // Comprobamos que existe el valor
                        if (this.vm.diccTagsValoresSeleccionados.ContainsKey(obj.Key))
                        {
                            // Marcamos como seleccionado
                            this.comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }

                    // Limpiamos el diccionario
                    this.vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        /// <summary>
        /// Evento que guarda los datos de las tags seleccionadas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            // Clears the dictionary first so that deselected tags do not remain, then copies each
            // selected pair. Unlike Items, SelectedItems holds the KeyValuePair itself, so it is
            // cast directly. A repeated key would make Add throw, and that exception goes to
            // vm.InformException.
            try
            { 
                // Vaciamos el diccionario
                this.vm.diccTagsValoresSeleccionados.Clear();

                // Comprobamos que exitan objetos seleccionados
                if (this.comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++)
                    {
                        // Añadimos la tag
                        KeyValuePair<long, string> obj = (KeyValuePair<long, string>) this.comboEtiquetas.SelectedItems[i-1];
                        this.vm.diccTagsValoresSeleccionados.Add(obj.Key , obj.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Opening the drop-down alone marks the tags as edited and tells the view model, whether
        /// or not the selection then changes.
        /// </summary>
        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                vm.TagsEditados = true;
                vm.etiquetasCambiadas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
            

        /// <summary>
        /// Passes the tag selection held by the view model into the project object.
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            this.vm.cargarTagsSeleccionadasEnObjeto();
        }

        /// <summary>
        /// Clears only the combo's selection and leaves diccTagsValoresSeleccionados as it is.
        /// </summary>
        public void limpiarTagsSeleccionadosEnCombo()
        {
            comboEtiquetas.SelectedItems.Clear();
        }

        #endregion
    }
}
