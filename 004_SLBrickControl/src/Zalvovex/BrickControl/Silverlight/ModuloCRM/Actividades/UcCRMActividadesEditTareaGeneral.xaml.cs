/*
 * Code-behind for the general-data tab of a task activity editor; its state lives in a view model
 * taken from the XAML resources. The constructor wires the view model's events and the pickers. On
 * load, an entity passed in through CrmEntidad and IdCrmEntidad preloads the contact and the
 * relation. The contact and relation buttons open edit screens for those records. When the view
 * model later raises its ehCargar events, the loaded entity is pushed into the screen those
 * buttons opened. Tag selections are copied into the view model's dictionary and reapplied to the
 * combo after a notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;

using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public partial class UcCRMActividadesEditTareaGeneral : UserControl, IUserControlManager
    {
        #region VARIABLES LOCALES

        UcCRMContactosEdit ucContactos = null;
        UcCRMCuentasEdit ucCuentas = null;
        UcCRMOportunidadesEdit ucOportunidad = null;
        private CRMActividadesEditTareaGeneralViewModel vm;
        /// <summary>
        /// Any value other than the three matched in UserControl_Loaded, including the empty
        /// default, makes the preload do nothing.
        /// </summary>
        private string _crmEntidad = "";        // CONTACTO / CUENTA / OPORTUNIDAD
        /// <summary>
        /// Its runtime type must match CrmEntidad (CrmContacto, CrmCuentas or CrmOportunidades);
        /// otherwise the cast in UserControl_Loaded throws and the message is shown in a box.
        /// </summary>
        private object _idcrmEntidad = null;    // Para cargar el contacto/cuenta/oportunidad asociado a la actividad a crear/modificar.
        
        #endregion VARIABLES LOCALES

        #region PROPIEDADES PUBLICAS

        /// <summary>
        /// Raised with the new description string as sender and null event args each time the view
        /// model reports a Descripcion change.
        /// </summary>
        public event EventHandler<EventArgs> ChangedDescription;

        public object IdCrmEntidad
        {
            get { return _idcrmEntidad; }
            set { _idcrmEntidad = value; }
        }

        public string CrmEntidad
        {
            get { return _crmEntidad; }
            set { _crmEntidad = value; }
        }


        #endregion PROPIEDADES PUBLICAS

        #region Contructor

        public UcCRMActividadesEditTareaGeneral()
        {
            InitializeComponent();

            // The XAML must declare a resource keyed "ViewModel" of this type, or this cast throws
            // inside the constructor.
            vm = (CRMActividadesEditTareaGeneralViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, this.ScreenId);
            vm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ViewModel_PropertyChanged);
            // These three handlers forward the entities the view model loads into the edit screens
            // opened by the contact and relation buttons.
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            vm.ehCargarContacto += new EventHandler(vm_ehCargarContacto);

            this.ucCodeDescriptionContacto.OnSelect += new EventHandler(ucCodeDescriptionContacto_OnSelect);
            // Relation search starts in account mode; comboBoxRelaciones_SelectionChanged switches
            // it between accounts and opportunities.
            this.ucCodeDescriptionRelacion.TypeObject = "CrmCuentas";
            this.comboBoxRelaciones.SelectionChanged += new SelectionChangedEventHandler(comboBoxRelaciones_SelectionChanged);

            // One two-element filter array is shared through Tag by both the type picker and the
            // completion-reason picker.
            object[] BuscaTipoActividad = null;
            BuscaTipoActividad = new object[2];
            BuscaTipoActividad[0] = "S";
            BuscaTipoActividad[1] = "TAR";
            this.ucCodeDescriptionTipo.Tag = BuscaTipoActividad;
            this.ucCodeDescriptionMotivoCompletado.Tag = BuscaTipoActividad;

            // Passing null makes the MemoryStream constructor throw, so this call always shows the
            // default silhouette image.
            setImagenPorDefecto(null);
            
            // These two events drive the tag round trip: the view model asks for the current combo
            // selection before work and signals completion afterwards.
            vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
            vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);            
        }

        #endregion Contructor

        // **********************************************************************
        // EVENTOS
        // **********************************************************************
        #region EVENTOS

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Preloading only happens when the caller supplied an entity before the control
                // loaded.
                if (IdCrmEntidad != null)
                {
                    switch (this.CrmEntidad)
                    {
                        case "CONTACTO": 
                            // A contact only fills the contact code; the relation fields are left
                            // as they are.
                            vm.CodigoContacto = ((CrmContacto)IdCrmEntidad).Codigo;
                            break;
                        case "CUENTA":
                            // The type is set before the code. If the combo is bound to
                            // SelectedTipoRelacion, its SelectionChanged handler resets
                            // CodigoRelacion to 0, which would wipe a code set earlier.
                            vm.SelectedTipoRelacion = vm.getItemFromKey(vm.TiposRelaciones, "CUE");
                            vm.CodigoRelacion = ((CrmCuentas)IdCrmEntidad).Codigo;
                            // The first contact flagged as principal becomes the activity's
                            // contact and the loop stops there. If no contact is flagged,
                            // CodigoContacto keeps its previous value.
                            foreach (CrmCuentasContactos contacto in ((CrmCuentas)IdCrmEntidad).Contactos)
                            {
                                if (contacto.PrincipalContacto)
                                {
                                    vm.CodigoContacto = contacto.IdContacto;
                                    break;
                                }
                            }
                            break;
                        case "OPORTUNIDAD":
                            vm.SelectedTipoRelacion = vm.getItemFromKey(vm.TiposRelaciones, "OPO");
                            // Opportunities supply IdOportunidad rather than a Codigo, and their
                            // principal flag is Principal instead of PrincipalContacto.
                            vm.CodigoRelacion = ((CrmOportunidades)IdCrmEntidad).IdOportunidad;
                            foreach (CrmOportunidadesContactos contacto in ((CrmOportunidades)IdCrmEntidad).Contactos)
                            {
                                if (contacto.Principal)
                                {
                                    vm.CodigoContacto = contacto.IdContacto;
                                    break;
                                }
                            }
                            break;
                    }
                }

                this.textBoxDescripcion.Focus();                
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        public void setImagenPorDefecto(byte[] imagen)
        {
            try
            {
                // Any failure here sends control to the catch, which falls back to the default
                // image: null bytes, an empty array, or data that is not a decodable image.
                MemoryStream ms = new MemoryStream(imagen);
                BitmapImage bitImage = new BitmapImage();
                bitImage.SetSource(ms);
                imageActividad.Source = bitImage;
            }
            catch
            {
                // Relative component URI to a resource inside the SolnoRen assembly.
                Uri resource = new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative);
                imageActividad.Source = new BitmapImage(resource);
            }
        }
            
        void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only Descripcion changes are forwarded; the string itself travels as the sender
                // argument.
                if (e.PropertyName == "Descripcion")
                {
                    if (ChangedDescription != null)
                    {
                        ChangedDescription.Invoke(vm.Descripcion, null);
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        void ucCodeDescriptionContacto_OnSelect(object sender, EventArgs e)
        {
            try
            {
                CodeDescription cdContacto = sender as CodeDescription;
                
                if (cdContacto != null)
                {
                    CrmContacto contacto = cdContacto.SelectedObject as CrmContacto;
                    if (contacto != null)
                    {
                        // The mobile number wins unless it is null or whitespace. For example,
                        // TelMovil "  " with Telefono "912" yields "912".
                        vm.ContactoTelefono = (!string.IsNullOrWhiteSpace(contacto.TelMovil) ? contacto.TelMovil : contacto.Telefono);
                        vm.ContactoEmail = contacto.Mail;
                        vm.ContactoIdioma = contacto.NombreIdioma;
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        void comboBoxRelaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared AddedItems is empty, so this index throws and the
                // catch shows the message.
                KeyValuePair<string, string> addedItem = (KeyValuePair<string, string>)e.AddedItems[0];
                // "CUE" selects the account search; any other key selects the opportunity search.
                this.ucCodeDescriptionRelacion.TypeObject = (addedItem.Key == "CUE" ? "CrmCuentas" : "CrmOportunidades");
                // The code and description are cleared so that a code chosen under the old
                // relation type is not kept under the new one.
                vm.CodigoRelacion = 0;
                this.txtDescripcion.Text = "";
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        #endregion EVENTOS

        // **********************************************************************
        // INTERFAZ
        // **********************************************************************
        #region INTERFAZ

        public bool isValid()
        {
            // The view model decides validity. The pickers' validate calls only run on failure, so
            // the user sees which fields are marked.
            bool isValid = vm.isValid();

            if (!isValid) // TIENE QUE HABER VALOR VÁLIDO, AUNQUE ÉSTE SEA '0'
            {
                this.ucCodeDescriptionUsuario.validate();
                this.ucCodeDescriptionContacto.validate();
                this.ucCodeDescriptionRelacion.validate();
            }

            return isValid;
        }

        public bool existenCambiosPorConfirmar(CRMActividad cRMActividadInicial, bool isNuevaActividad)
        {
            return vm.existenCambiosPorConfirmar(cRMActividadInicial, isNuevaActividad);
        }

        /// <summary>
        /// Copies screen values into the given activity through the view model; objectToScreen
        /// below does the reverse.
        /// </summary>
        public void screenToObject(CRMActividad cRMActividad)
        {
            vm.screenToObject(cRMActividad);
        }

        public void objectToScreen(CRMActividad cRMActividad)
        {
            vm.objectToScreen(cRMActividad);
        }
        
        // ################################################################
        // INTERFAZ IMPEMENTACIÓN
        // ################################################################
        
        #region IUserControlManager Members

        /// <summary>
        /// Retorna el ScreenId de la Pantalla
        /// </summary>
        public string ScreenId
        {
            get;
            set;
        }

        /// <summary>
        /// Performs no cleanup and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }

        #endregion

        #endregion INTERFAZ

        #region Trato Enlaces

        /// <summary>
        /// Finds the parent menu node under the first three characters of screenId and checks the
        /// child at position orden. The child counts as active only if its Tag equals screenId and
        /// IsActivo is set. The returned key is screenId plus that child's counter before it is
        /// incremented, so each opening gets a distinct id. For example, "B110102" with Count 0
        /// gives "B1101020", and the next call gives "B1101021". With no parent node the default
        /// pair (null, false) is returned, so callers open nothing.
        /// </summary>
        KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> valoresRetorno = new KeyValuePair<string, bool>();
            NodoInfoBCtl value;

            bool activo = false;
            int count = 0;

            string nuevoScreenId = screenId;

            if (UserInfo.Pantallas.TryGetValue(nuevoScreenId.Substring(0, 3), out value))
            {
                activo = value.Hijos.getAt(orden).Tag != null && value.Hijos.getAt(orden).Tag == nuevoScreenId && value.Hijos.getAt(orden).IsActivo;
                // Post-increment: the old count goes into the id and the stored counter advances
                // for the next opening.
                count = value.Hijos.getAt(orden).Count++;
                nuevoScreenId += count.ToString();

                valoresRetorno = new KeyValuePair<string, bool>(nuevoScreenId, activo);
            }

            return valoresRetorno;
        }

        #endregion Trato Enlaces

        // **********************************************************************
        // BOTONES
        // **********************************************************************
        #region BOTONES

        private void button_relacion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens nothing unless a relation is selected, meaning the code is neither "0" nor
                // empty.
                if (this.ucCodeDescriptionRelacion.SelectedCode != "0" && this.ucCodeDescriptionRelacion.SelectedCode != "")
                {
                    if (vm.SelectedTipoRelacion.Key == "CUE")
                    {
                        // Accounts, opportunities and contacts are children 1, 2 and 0 of the same
                        // "B11" menu node.
                        KeyValuePair<string, bool> permiso = PermisosLink(1, "B110102");

                        if (permiso.Value) // Debe estar activa
                        {
                            // Kept in a field so vm_ehCargarCuenta can later push the loaded
                            // account into this same screen. edicionExterna receives the unique
                            // screen id, and addPantalla registers the screen under a translated
                            // title.
                            ucCuentas = new UcCRMCuentasEdit(vm.CodigoRelacion);
                            ucCuentas.edicionExterna(permiso.Key);
                            ContenedorPantallasManager.addPantalla(ucCuentas, permiso.Key, Utility.Translator.Translate("Cuenta"));
                        }
                    }
                    else if (vm.SelectedTipoRelacion.Key == "OPO")
                    {
                        KeyValuePair<string, bool> permiso = PermisosLink(2, "B110103");

                        if (permiso.Value) // Debe estar activa
                        {
                            ucOportunidad = new UcCRMOportunidadesEdit(vm.CodigoRelacion);
                            ucOportunidad.edicionExterna(permiso.Key);
                            ContenedorPantallasManager.addPantalla(ucOportunidad, permiso.Key, Utility.Translator.Translate("Oportunidad"));
                        }
                    }
                }          
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void button_contacto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same guard as the relation button: a selected contact code must be neither "0"
                // nor empty.
                if (this.ucCodeDescriptionContacto.SelectedCode != "0" && this.ucCodeDescriptionContacto.SelectedCode != "")
                {
                    KeyValuePair<string, bool> permiso = PermisosLink(0, "B110101");

                    if (permiso.Value) // Debe estar activa
                    {
                        // Stored so that vm_ehCargarContacto can hand the loaded contact to this
                        // screen.
                        ucContactos = new UcCRMContactosEdit(vm.CodigoContacto);
                        ucContactos.edicionExterna(permiso.Key);
                        ContenedorPantallasManager.addPantalla(ucContactos, permiso.Key, Utility.Translator.Translate("Contacto"));
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds a new activity tag type and opens it in a child window; closing that
                // window reloads the tag values.
                var bo = vm.crearTagTipo((long)TipoEtiquetaEnum.ACTIVIDAD, string.Empty, false);
                Globales.Tags.ChildWinTagTipoValores cwinTagTipoValores = new Globales.Tags.ChildWinTagTipoValores(bo);
                cwinTagTipoValores.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);
                cwinTagTipoValores.regionalizar();
                cwinTagTipoValores.Show();
            }
            catch (Exception ex)
            {
                // Errors here use a modal child-window message box with an Error type and an OK
                // button, unlike the other handlers.
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        #endregion BOTONES

        #region Eventos Edición pantallas contacto, cuenta y oportunidad: carga en ventana replegable.
        void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            // Reloads only when the closing window identifies itself, so a newly created tag shows
            // up in the combo.
            if (sender != null)
            {
                vm.cargarItemsTagsValores();
            }
        }

        void vm_ehCargarContacto(object sender, EventArgs e)
        {
            try
            {
                // The sender carries the loaded entity. Contacts and accounts are marked Modified
                // before being handed over; opportunities are passed unchanged. If the matching
                // button never opened a screen, the field is null, and the call throws into the
                // catch.
                CrmContacto contactoCarga = (CrmContacto)sender;
                contactoCarga.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified;
                ucContactos.CargarContacto(contactoCarga);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            try
            {
                CrmCuentas cuentaCarga = (CrmCuentas)sender;
                cuentaCarga.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified;
                ucCuentas.CargarCuenta(cuentaCarga);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            try
            {
                CrmOportunidades oportunidadCarga = (CrmOportunidades)sender;
                ucOportunidad.CargarOportunidad(oportunidadCarga);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }
        #endregion

        void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                // Reapplies the stored selection and then clears the dictionary, so a later
                // notification does not reselect stale tags.
                if (vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.Items.Count; i++)
                    {
                        // Each combo item's Data must be a KeyValuePair<long, string>; the loop is
                        // 1-based, hence the i - 1 indexing.
                        KeyValuePair<long, string> dictItem = (KeyValuePair<long, string>)comboEtiquetas.Items[i - 1].Data;

                        if (vm.diccTagsValoresSeleccionados.ContainsKey(dictItem.Key)) // Significa que la anotación iba informada.
                        {
                            comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }

                    vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception exc)
            {
                // Exceptions are handed to the view model's InformException here instead of
                // opening a message box.
                vm.InformException = exc;
            }
        }

        void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so the dictionary mirrors exactly the current selection. A
                // duplicate key among the selected items would make Add throw and be reported
                // through InformException.
                vm.diccTagsValoresSeleccionados.Clear();
                if (comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++)
                    {
                        // Selected items are the pairs themselves, whereas Items wraps them in
                        // Data.
                        KeyValuePair<long, string> dictItem = (KeyValuePair<long, string>)comboEtiquetas.SelectedItems[i - 1];

                        vm.diccTagsValoresSeleccionados.Add(dictItem.Key, dictItem.Value);
                    }
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Opening the dropdown is enough to mark tags as edited, even if the selection
                // ends up unchanged.
                vm.TagsEditados = true;
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }        
    }
}
