/*
 * Backs a Silverlight form for a CRM contact's general data, working through a view model taken
 * from the XAML resources. Edits to the name fields and the account picker are pushed into that
 * view model, and the rebuilt composed name is raised to the host as the window title. The account
 * chosen in cdCuenta becomes the contact's principal account link, and on Loaded the picker is
 * filled again from that link. Postal-code saves from two embedded controls are raised again as
 * separate events. Tag selections are copied into vm.diccTagsValoresSeleccionados and restored
 * from it when the view model finishes loading.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Silverlight.Globales.Tags;
using Infragistics.Controls.Editors;
using Zalvovex.Renrerix.Core.Comunes;
using System.Windows.Media.Imaging;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMContactosDatosGenerales : UserControl
    {
        #region Delegados

        /// <summary>
        /// Signature used to pass on a saved postal code reported by one of the two embedded
        /// postal-code controls.
        /// </summary>
        public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);

        /// <summary>
        /// Raised for ucCodigosPostales1 saves, but only once the first Loaded has wired the inner
        /// control's event.
        /// </summary>
        public event OnNotifyCPostalSavedHandler OnNotifyCPostalUnoSaved;

        /// <summary>
        /// Same as OnNotifyCPostalUnoSaved, for ucCodigosPostales2.
        /// </summary>
        public event OnNotifyCPostalSavedHandler OnNotifyCPostalDosSaved;

        /// <summary>
        /// Evento Que Refresca el TituloNombre de la Ventana
        /// </summary>
        public event EventHandler ehRefrescarTitulo;

        #endregion

        #region Atributos

        /// <summary>
        /// Not created here: it is the instance declared in the XAML resources under the key
        /// "ViewModel".
        /// </summary>
        private CRMContactosDatosGeneralesViewModel vm;

        /// <summary>
        /// Created by button_cuenta_Click and later filled by vm_ehCargarCuenta, so it stays null
        /// until the account button has opened a screen.
        /// </summary>
        private UcCRMCuentasEdit ucCuentas;

        /// <summary>
        /// Set by the first Loaded so that the later Loaded events skip the one-time handler
        /// wiring.
        /// </summary>
        private bool loaded;

        #endregion

        #region Constructor

        public UcCRMContactosDatosGenerales()
        {
            InitializeComponent();

            // Resources are populated by InitializeComponent, so this cast must come after it; it
            // fails if the key is missing or holds another type.
            this.vm = ((CRMContactosDatosGeneralesViewModel)(this.Resources["ViewModel"]));

            // The view model gets the control's Dispatcher before any of the event wiring below.
            this.vm.init(this.Dispatcher);

            loaded = false;

            // Each of the three name fields refreshes the window title when it loses focus; only
            // txtNombre also copies its text into vm.Nombre.
            txtNombre.LostFocus += new RoutedEventHandler(txtNombre_LostFocus);
            txtApellido1.LostFocus += new RoutedEventHandler(txtApellido1_LostFocus);
            txtApellido2.LostFocus += new RoutedEventHandler(txtApellido2_LostFocus);
            // Focus loss on the account picker is the point where the chosen account is written
            // into the contact's account links.
            this.cdCuenta.LostFocus += new RoutedEventHandler(cdCuenta_LostFocus);

            // The view model raises these to ask the control for the title, an account load, a tag
            // restore after loading and a tag snapshot.
            this.vm.ehRefrescarTitulo += new EventHandler(vm_ehRefrescarTitulo);
            this.vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            this.vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
            this.vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Makes the account selected in cdCuenta the contact's principal. If a link already has
        /// that IdCuenta, resetPrincipal runs and then that link is flagged; if no link matches, a
        /// new principal link is added. Every exception is swallowed, so with no selection the
        /// Codigo access fails and nothing changes.
        /// </summary>
        private void cdCuenta_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // True means the account is already linked, not that it is new; false leads to
                // adding a link.
                bool cuentaNueva = false;
                CrmCuentas objCuentaNueva = (CrmCuentas)(this.cdCuenta.SelectedObject) as CrmCuentas;

                foreach (CrmCuentasContactos objCuentaContactos in this.vm.objCRMContacto.Cuentas)
                {
                    if (objCuentaContactos.IdCuenta == objCuentaNueva.Codigo)
                    {
                        cuentaNueva = true;
                        if (objCuentaContactos.PrincipalCuenta == false)
                        {
                            this.vm.objCRMContacto.resetPrincipal();
                            objCuentaContactos.PrincipalCuenta = true;
                        }
                    }
                }
                // Example: with links to accounts 5 (principal) and 8, choosing 8 resets the
                // principal flags and flags 8; choosing 12 adds a new link for 12.
                if (cuentaNueva == false)
                {
                    CrmCuentasContactos objCuentaContactos = new CrmCuentasContactos();
                    objCuentaContactos.IdContacto = this.vm.objCRMContacto.Codigo;
                    objCuentaContactos.IdCuenta = objCuentaNueva.Codigo;
                    objCuentaContactos.NombreCuenta = objCuentaNueva.Nombre_CodigoNombre;
                    objCuentaContactos.PrincipalCuenta = true;
                    this.vm.objCRMContacto.Cuentas.Add(objCuentaContactos);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raises the title event again with the composed name as sender in place of the view
        /// model. There is no null check, so the host must subscribe to ehRefrescarTitulo before
        /// any of these handlers fire.
        /// </summary>
        private void vm_ehRefrescarTitulo(object sender, EventArgs e)
        {
            this.ehRefrescarTitulo(this.ObtenerTitulo(), e);
        }

        private void txtApellido1_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ehRefrescarTitulo(this.ObtenerTitulo(), e);
        }

        private void txtApellido2_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ehRefrescarTitulo(this.ObtenerTitulo(), e);
        }

        private void txtNombre_LostFocus(object sender, RoutedEventArgs e)
        {
            // The text is written into vm.Nombre before the title is rebuilt, so the composed name
            // includes what was just typed.
            this.vm.Nombre = this.txtNombre.Text;
            this.ehRefrescarTitulo(this.ObtenerTitulo(), e);
        }

        /// <summary>
        /// The view model rebuilds NombreCompuesto first and the property is read afterwards;
        /// reversing the two would return the previous name.
        /// </summary>
        private string ObtenerTitulo()
        {
            this.vm.ObtenerTitulo();
            return this.vm.NombreCompuesto;
        }

        /// <summary>
        /// Se ejecuta al termino de un determinado evento en el hilo de ejecución de la interfaz de usuario.
        /// </summary>
        /// <param name="sender">Control que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                bool cuentaPrincipal = false;
                // Runs on every Loaded: the picker shows the first link flagged as principal, or
                // is cleared when no link is.
                foreach (CrmCuentasContactos objCuentaContactos in this.vm.objCRMContacto.Cuentas)
                {
                    if (objCuentaContactos.PrincipalCuenta)
                    {
                        this.cdCuenta.SelectedCode = objCuentaContactos.IdCuenta.ToString();
                        cuentaPrincipal = true;
                        break;
                    }
                }
                if (!cuentaPrincipal)
                {
                    this.cdCuenta.clear();
                }

                // The subscriptions below are made once; without this guard, each later Loaded
                // would add duplicate handlers and the postal-code events would be raised more
                // than once.
                if (loaded) return;
                loaded = true;

                ucCodeDescriptionClase1.OnSelect += new EventHandler(ucCodeDescriptionClase1_OnSelect);
                ucCodeDescriptionClase1.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase1_TextChanged);

                ucCodigosPostales1.OnNotifyDataSaved += new Busquedas.UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved1);
                ucCodigosPostales2.OnNotifyDataSaved += new Busquedas.UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved2);
            }
            catch (Exception ex)
            {
                // Errors while loading are shown in a modal message box with a translated title.
                ChildWindow message =
                    new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                     ex.Message,
                     Util.Constantes.InformMessageType.error,
                     Util.Constantes.InformMessageButton.accept);
                message.Show();
            }
        }

        /// <summary>
        /// Stores the chosen class-1 entry's Nombre and Codigo (as a string) in the static Session
        /// dictionary under two keys, adding or overwriting each. The update runs under a lock on
        /// the control instance. Failures, such as a null selected object, go to
        /// vm.InformException.
        /// </summary>
        private void ucCodeDescriptionClase1_OnSelect(object sender, System.EventArgs e)
        {
            try
            {
                lock (this)
                {
                    if (sender is Busquedas.CodeDescription)
                    {
                        Busquedas.CodeDescription codDescripcion = sender as Busquedas.CodeDescription;

                        CrmContactosClase1 objCRMContactosClase = (CrmContactosClase1)codDescripcion.SelectedObject as CrmContactosClase1;

                        if (!Busquedas.UcCodeDescription.Session.ContainsKey("CrmDescContactoClase1"))
                        {
                            Busquedas.UcCodeDescription.Session.Add("CrmDescContactoClase1", objCRMContactosClase.Nombre);
                        }
                        else
                        {
                            Busquedas.UcCodeDescription.Session["CrmDescContactoClase1"] = objCRMContactosClase.Nombre;
                        }

                        if (!Busquedas.UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
                        {
                            Busquedas.UcCodeDescription.Session.Add("CrmContactoClase1", objCRMContactosClase.Codigo.ToString());
                        }
                        else
                        {
                            Busquedas.UcCodeDescription.Session["CrmContactoClase1"] = objCRMContactosClase.Codigo.ToString();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        /// <summary>
        /// When the typed text no longer matches the selected item's text, both Session keys are
        /// removed. For example, after selecting "Alfa", typing "Alfab" drops them.
        /// </summary>
        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem != null
                    && this.ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase1.AutoCompleteBoxControl.Text)
                {
                    if (Busquedas.UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
                    {
                        Busquedas.UcCodeDescription.Session.Remove("CrmContactoClase1");
                    }

                    if (Busquedas.UcCodeDescription.Session.ContainsKey("CrmDescContactoClase1"))
                    {
                        Busquedas.UcCodeDescription.Session.Remove("CrmDescContactoClase1");
                    }
                }
            }
            catch
            {
                // Any failure is reported as a translated fixed message, not as the exception
                // itself.
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        private void ucCodigosPostales_OnNotifyDataSaved1(CodigoPostalInfo codigoPostalInfo)
        {
            // Passed on only when the host has subscribed.
            if (this.OnNotifyCPostalUnoSaved != null)
            {
                this.OnNotifyCPostalUnoSaved(codigoPostalInfo);
            }
        }

        private void ucCodigosPostales_OnNotifyDataSaved2(CodigoPostalInfo codigoPostalInfo)
        {
            if (this.OnNotifyCPostalDosSaved != null)
            {
                this.OnNotifyCPostalDosSaved(codigoPostalInfo);
            }
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Carga en la vista los datos del contacto facilitado
        /// </summary>
        /// <param name="objContacto"></param>
        public void CargarContacto(CrmContacto objContacto)
        {
            
            // The picker is cleared before loading, so the previous contact's account is not left
            // showing.
            this.cdCuenta.clear();
            this.vm.CargarContacto(objContacto);

            // Inicializa el TituloVentana 
            this.ObtenerTitulo();

            // Enfoca el control txtNombre
            this.txtNombre.Focus();

            // Stored image bytes are decoded into the picture. Bytes that cannot be decoded, or no
            // bytes at all, show the silhouette resource instead.
            if (objContacto.ImagenPorDefecto != null)
            {
                try
                {
                    // asignar la imagen por defecto que corresponde
                    BitmapImage bimg = new BitmapImage();
                    System.IO.MemoryStream stream = new System.IO.MemoryStream(objContacto.ImagenPorDefecto);
                    bimg.SetSource(stream);
                    this.ImagenPorDefecto.Source = bimg;
                }
                catch
                {
                    BitmapImage bimg = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    this.ImagenPorDefecto.Source = bimg;
                }
            }
            else
            {
                // Imagen por defecto para Persona
                BitmapImage bimg = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                this.ImagenPorDefecto.Source = bimg;
            }
        }

        /// <summary>
        /// Carga en la vista los datos del contacto con los que se quiere crear un nuevo contacto.
        /// </summary>
        /// <param name="objCRMContacto"></param>
        public void NuevoContacto(CrmContacto objCRMContacto)
        {
            // Imagen por defecto para Persona
            BitmapImage bimg = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
            // Every picker and postal control is reset, so nothing is kept from a previously shown
            // contact.
            this.ImagenPorDefecto.Source = bimg;

            this.ucCodigosPostales1.clear();
            this.ucCodigosPostales2.clear();
            this.ucCodeDescriptionClase1.clear();
            this.ucCodeDescriptionSubClase1.clear();
            this.ucCodeDescriptionOrigen.clear();
            this.cdCuenta.clear();

            // The new contact is stamped with the current user's Nombre before it is handed to the
            // view model.
            objCRMContacto.Usuario = UserInfo.CurrentUser.Nombre;
            this.vm.NuevoContacto(objCRMContacto);

            // Enfoca el control txtNombre
            this.txtNombre.Focus();
        }

        /// <summary>
        /// Determina si existen datos introducidos por el usuario que no se corresponden con los del sistema 
        /// </summary>
        /// <returns></returns>
        public bool ExistenDatosErroneos()
        {
            // isSelectedPais is always evaluated. The result is true when the view model reports
            // bad data or postal control 1 has no country selected.
            bool pais = this.ucCodigosPostales1.isSelectedPais();
            return this.vm.ExistenDatosErroneos() || !pais;
        }

        /// <summary>
        /// Indica si hay codigo postal 1 nuevo
        /// </summary>
        /// <returns></returns>
        internal bool isCodigoPostalUnoNuevo()
        {
            // A host can check this before calling saveCodigoPostalUnoNuevo. Any save reported by
            // the inner control is passed on through OnNotifyCPostalUnoSaved.
            return this.ucCodigosPostales1.isNewCPostal();
        }

        /// <summary>
        /// Salva el código postal 1 nuevo
        /// </summary>
        internal void saveCodigoPostalUnoNuevo()
        {
            this.ucCodigosPostales1.saveData();
        }

        /// <summary>
        /// Indica si hay codigo postal 2 nuevo
        /// </summary>
        /// <returns></returns>
        internal bool isCodigoPostalDosNuevo()
        {
            // The same check for the second postal-code control, paired with
            // saveCodigoPostalDosNuevo.
            return this.ucCodigosPostales2.isNewCPostal();
        }

        /// <summary>
        /// Salva el código postal 2 nuevo
        /// </summary>
        internal void saveCodigoPostalDosNuevo()
        {
            this.ucCodigosPostales2.saveData();
        }
        


        #endregion
        #region gestionTags
        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tag type is always created with the arguments 1, an empty string and false.
                ChildWinTagTipoValores tagTipoValores = new ChildWinTagTipoValores(this.vm.crearTagTipo(1, String.Empty, false));//en crm, el modo siempre es solo valores
                // Closing the window reloads the tag values through tagTipoValores_CerrarVentana.
                tagTipoValores.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);
                tagTipoValores.regionalizar();
                tagTipoValores.Show();
            }
            catch (Exception exception)
            {
                ChildWindow message =
                    new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                     exception.Message,
                     Util.Constantes.InformMessageType.error,
                     Util.Constantes.InformMessageButton.accept);
                message.Show();
            }
        }

        /// <summary>
        /// Reselects the combo items whose Key was saved in the snapshot, then clears the snapshot
        /// so a later completion does not apply it again. Example: with keys {3, 7} saved and items
        /// keyed 3, 5 and 7, the first and third items are selected.
        /// </summary>
        private void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                if (vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    // The loop runs over positions 1..Count and indexes with i - 1, so every item
                    // is checked.
                    for (int i = 1; i <= this.comboEtiquetas.Items.Count; i++)
                    {
                        KeyValuePair<long, string> itemMuestra = (KeyValuePair<long, string>)comboEtiquetas.Items[i - 1].Data;
                        if (vm.diccTagsValoresSeleccionados.ContainsKey(itemMuestra.Key))
                        {
                            comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }
                    vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        /// <summary>
        /// Clears the snapshot, then copies in every selected key/value pair. A duplicate key makes
        /// Add throw, and that exception is passed to vm.InformException.
        /// </summary>
        private void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                vm.diccTagsValoresSeleccionados.Clear();
                if (comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)comboEtiquetas.SelectedItems[i - 1];
                        vm.diccTagsValoresSeleccionados.Add(item.Key, item.Value);
                    }
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            // The values are reloaded only when the closing window passes itself as sender.
            if (sender != null)
            {
                vm.cargarItemsTagsValores();
            }
        }

        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Opening the drop-down counts as editing the tags, even if no selection changes
                // afterwards.
                vm.TagsEditados = true;
                vm.etiquetasCambiadas();
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        public void cargarTagsSeleccionadasEnObjeto()
        {
            vm.cargarTagsSeleccionadasEnObjeto();
        }

        public void limpiarTagsSeleccionadosEnCombo()
        {
            comboEtiquetas.SelectedItems.Clear();

        }
        #endregion
        #region regionalizacion
        /// <summary>
        /// Applies styles by walking the control tree, starting from Content.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception exception)
            {
                ChildWindow message =
                    new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                     exception.Message,
                     Util.Constantes.InformMessageType.error,
                     Util.Constantes.InformMessageButton.accept);
                message.Show();
            }
        }
        #endregion
        #region Cuentas
        /// <summary>
        /// Finds the top-level node in UserInfo.Pantallas from the first three characters of
        /// screenId. The child at position orden is active only if its Tag equals screenId and
        /// IsActivo is true. The post-increment returns the old Count and moves the stored counter
        /// on, so each call yields a new key: with a count of 0, the calls give "B1101020", then
        /// "B1101021". An unknown prefix returns the default pair (null key, false).
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> temp = new KeyValuePair<string, bool>();
            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nivel1;
            bool isActivo = false;
            int count = 0;
            string screenIdHijo = screenId;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nivel1))
            {
                isActivo = nivel1.Hijos.getAt(orden).Tag != null
                         && nivel1.Hijos.getAt(orden).Tag == screenIdHijo
                         && nivel1.Hijos.getAt(orden).IsActivo == true;
                count = nivel1.Hijos.getAt(orden).Count++;
                screenIdHijo += count.ToString();
                temp = new KeyValuePair<string, bool>(screenIdHijo, isActivo);
            }
            return temp;
        }

        private void button_cuenta_Click(object sender, RoutedEventArgs e)
        {
            // The code must be neither "0" nor empty. The editor is still opened with vm.IdCuenta,
            // not with the picker's code.
            if (this.cdCuenta.SelectedCode != "0" && this.cdCuenta.SelectedCode != "")
            {
                KeyValuePair<string, bool> temp = PermisosLink(1, "B110102");
                bool isActivo = temp.Value;
                string screenId = temp.Key;
                if (isActivo)
                {
                    ucCuentas = new UcCRMCuentasEdit(this.vm.IdCuenta);
                    ucCuentas.edicionExterna(screenId);
                    // The screen is registered under the numbered id, so each opening is a
                    // separate screen.
                    Presentation.Util.ContenedorPantallasManager.addPantalla(ucCuentas, screenId, Utility.Translator.Translate("Cuenta"));
                }
            }
        }

        #region Eventos
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // sender must be a CrmCuentas. ucCuentas must already exist, which only
            // button_cuenta_Click makes happen.
            CrmCuentas objCuenta = (CrmCuentas)sender;
            // The account is marked Modified before the editor receives it.
            objCuenta.PersistenceState = PersistenceStateEnum.Modified;
            this.ucCuentas.CargarCuenta(objCuenta);
        }
        #endregion
        #endregion
    }
}
