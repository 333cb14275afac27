/*
 * Hosts the general-data editor of a call-type CRM activity and passes most of its work to a view
 * model taken from the control's resources. The constructor wires the view model's events, the
 * relation lookup and the tag combo, and then shows a fallback image. When loaded, the control
 * fills in the contact and relation from the entity held in IdCrmEntidad. The link buttons check
 * screen permissions through PermisosLink, then open account, opportunity or contact edit screens
 * and keep them in fields, so the view model's ehCargar* events can load the fetched entity into
 * them. The selected tags are copied into vm.diccTagsValoresSeleccionados when
 * StoreTagsSelectedValues fires and are ticked again in the combo on OnNotifyComplete.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using System.ComponentModel;
using System.Windows.Media.Animation;

using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;

using System.IO.IsolatedStorage;

using Zalvovex.Renrerix.Core;

using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.Renrerix.Core.CRM;

using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util;



#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public partial class UcCRMActividadesEditLlamadoGeneral : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// These screens are assigned only by the link button handlers, and the vm_ehCargar*
        /// handlers load data into whichever one was opened last.
        /// </summary>
        private UcCRMContactosEdit ucContactos;
		private UcCRMCuentasEdit ucCuentas;
        private UcCRMOportunidadesEdit ucOportunidad;

        private CRMActividadesEditLlamadoGeneralViewModel vm;
        /// <summary>
        /// Holds the caller's entity object, whose concrete type must match CrmEntidad
        /// (CrmContacto, CrmCuentas or CrmOportunidades) for the casts in UserControl_Loaded to
        /// work.
        /// </summary>
        private object _idcrmEntidad;

        /// <summary>
        /// An empty value, or any value other than the three handled in UserControl_Loaded, means
        /// nothing is preloaded.
        /// </summary>
        private string _crmEntidad = "";

        public string ScreenId { get; set; }

        public event System.EventHandler<System.EventArgs> ChangedDescription;

        public object IdCrmEntidad
        {
            get { return _idcrmEntidad; }

            set
            {
                _idcrmEntidad = value;
            }
        }

        public string CrmEntidad
        {
            get { return _crmEntidad; }
            set { _crmEntidad = value; }
        }

        public UcCRMActividadesEditLlamadoGeneral()
        {
            InitializeComponent();

            vm = (CRMActividadesEditLlamadoGeneralViewModel)this.Resources["ViewModel"];
            // ScreenId cannot have been set yet during construction, so init receives null here.
            vm.init(this.Dispatcher, this.ScreenId);
            vm.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
			vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            vm.ehCargarContacto += new EventHandler(vm_ehCargarContacto);

            ucCodeDescriptionContacto.OnSelect += new EventHandler(ucCodeDescriptionContacto_OnSelect);

            // Starts the relation lookup on accounts, which matches the "CUE" branch of
            // comboBoxRelaciones_SelectionChanged.
            ucCodeDescriptionRelacion.TypeObject = "CrmCuentas";
            comboBoxRelaciones.SelectionChanged += new SelectionChangedEventHandler(comboBoxRelaciones_SelectionChanged);

            object[] propertyPath = new object[2];
            propertyPath[0] = "S";
            propertyPath[1] = "LLA";

            // The same two-element array is shared as the Tag of both lookups.
            ucCodeDescriptionTipo.Tag = propertyPath;
            ucCodeDescriptionMotivoCompletado.Tag = propertyPath; 



            // Passing null makes the MemoryStream constructor throw, so the catch in
            // setImagenPorDefecto shows the bundled silhouette.
            setImagenPorDefecto(null);

            vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
            vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // For CUENTA and OPORTUNIDAD, the relation type is set before the relation code,
                // because a change of relation in comboBoxRelaciones resets CodigoRelacion to 0.
                // The contact becomes the first linked contact flagged as principal, and the
                // contact code stays unchanged when none is flagged. A cast failure is reported in
                // the message box.
                if (this.IdCrmEntidad != null)
                {               
                        switch (CrmEntidad)
                        {
                            case "CONTACTO":
                                vm.CodigoContacto = ((CrmContacto)this.IdCrmEntidad).Codigo;
                                break;
                            case "CUENTA":
                                vm.SelectedTipoRelacion = vm.getItemFromKey(vm.TiposRelaciones, "CUE");
                                vm.CodigoRelacion = ((CrmCuentas)IdCrmEntidad).Codigo;
                                foreach (CrmCuentasContactos c_aux in ((CrmCuentas)IdCrmEntidad).Contactos)
                                {
                                    if (c_aux.PrincipalContacto)
                                    {
                                        vm.CodigoContacto = c_aux.IdContacto;
                                        break;
                                    }
                                }
                                break;
                            case "OPORTUNIDAD":
                                vm.SelectedTipoRelacion = vm.getItemFromKey(vm.TiposRelaciones, "OPO");
                                vm.CodigoRelacion = ((CrmOportunidades)this.IdCrmEntidad).IdOportunidad;
                                foreach (CrmOportunidadesContactos oportunidadcontact_aux in ((CrmOportunidades)this.IdCrmEntidad).Contactos)
                                {
                                    if (oportunidadcontact_aux.Principal)
                                    {
                                        vm.CodigoContacto = oportunidadcontact_aux.IdContacto;
                                        break;
                                    }
                                }
                                break; 
                        }
                 }
                textBoxDescripcion.Focus();
            }
            catch (Exception excp)
            {
                new UcZalvovexMessageBox().showChildWindow(excp.Message);

            }
        }

        /// <summary>
        /// Any bytes that fail to decode, or a null array, fall back to the silhouette image
        /// instead of leaving the image empty.
        /// </summary>
        public void setImagenPorDefecto(byte[] imagen)
        {
            try
            {
                MemoryStream ms = new MemoryStream(imagen);
                BitmapImage bmi = new BitmapImage();

                bmi.SetSource(ms);

                this.imageActividad.Source = bmi;
            }
            catch
            {
                Uri uriSilhoutte = new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative);
                this.imageActividad.Source = new BitmapImage(uriSilhoutte);
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Forwards only description changes. The new text is passed as the event's sender
                // and the event args are null.
                if (e.PropertyName == "Descripcion")
                    if (ChangedDescription != null)
                        ChangedDescription(vm.Descripcion, null);
            }
            catch (Exception exc)
            {
                new UcZalvovexMessageBox().showChildWindow(exc.Message);
            }
        }

        private void ucCodeDescriptionContacto_OnSelect(Object sender, EventArgs e)
        {
            try
            {
                BrickControl.Silverlight.Busquedas.CodeDescription codeDescriptionContacto = sender as BrickControl.Silverlight.Busquedas.CodeDescription;

                if (codeDescriptionContacto != null)
                {
                    CrmContacto c_aux = codeDescriptionContacto.SelectedObject as CrmContacto;
                    if (c_aux != null)
                    {
                        // A mobile number that is blank or only whitespace falls back to the
                        // landline. For example, TelMovil "  " with Telefono "555" gives "555".
                        vm.ContactoTelefono = !string.IsNullOrWhiteSpace(c_aux.TelMovil) ? c_aux.TelMovil : c_aux.Telefono;
                        vm.ContactoEmail = c_aux.Mail;
                        vm.ContactoIdioma = c_aux.NombreIdioma;
                    }

                }
            }
            catch (Exception excp)
            {
                new UcZalvovexMessageBox().showChildWindow(excp.Message);
            }
        }

        private void comboBoxRelaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // An empty AddedItems throws here, and the catch shows the error. A key of "CUE"
                // searches accounts, and every other key searches opportunities. The code and
                // description are cleared so no value from the previous type is kept.
                KeyValuePair<string, string> selected_option = (KeyValuePair<string, string>)e.AddedItems[0];

                ucCodeDescriptionRelacion.TypeObject = (selected_option.Key == "CUE") ? "CrmCuentas" : "CrmOportunidades";
                vm.CodigoRelacion = 0;
                txtDescripcion.Text = "";
            }
            catch (Exception excp)
            {
                new UcZalvovexMessageBox().showChildWindow(excp.Message);
            }
        }

        public bool isValid()
        {
            bool is_valid = vm.isValid();
            // The lookups are validated only on failure, so they show their error markers. The
            // result still comes from the view model alone.
            if (!is_valid)
            {
                ucCodeDescriptionUsuario.validate();
                ucCodeDescriptionContacto.validate();
                ucCodeDescriptionRelacion.validate();
            }

            return is_valid;
        }

        public bool existenCambiosPorConfirmar(CRMActividad cRMActividadInicial, bool isNuevaActividad)
        {
            return vm.existenCambiosPorConfirmar(cRMActividadInicial, isNuevaActividad);
        }

        public void screenToObject(CRMActividad cRMActividad)
        {
            vm.screenToObject(cRMActividad);
        }

        public void objectToScreen(CRMActividad cRMActividad)
        {
            vm.objectToScreen(cRMActividad);
        }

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
            Estilos.Estilizar.recorrerControles(this.Content);
        }


        /// <summary>
        /// Looks up the menu node by the first three characters of the screen id ("B110102" gives
        /// "B11"). Permission needs the child at index orden to have a Tag equal to screenId and to
        /// be active. The child's counter is post-incremented and its old value is appended, so a
        /// Count of 2 yields "B1101022" and leaves Count at 3. When no node is found, the default
        /// pair is returned (Key null, Value false), so the caller opens nothing.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> resultado = new KeyValuePair<string, bool>();
            bool permisos = false;
            int conta = 0;
            string newId = screenId;

            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoArbol;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodoArbol))
            {
                permisos = nodoArbol.Hijos.getAt(orden).Tag != null && nodoArbol.Hijos.getAt(orden).Tag == screenId && nodoArbol.Hijos.getAt(orden).IsActivo;

                conta = nodoArbol.Hijos.getAt(orden).Count++;
                newId += conta.ToString();

                resultado = new KeyValuePair<string, bool>(newId, permisos);
            }

            return resultado;
        }

        private void button_relacion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A code of "0" or "" means no relation has been chosen. Accounts use child 1 with
                // "B110102", and opportunities use child 2 with "B110103". A key that is neither
                // does nothing.
                if (ucCodeDescriptionRelacion.SelectedCode != "0" && ucCodeDescriptionRelacion.SelectedCode != "")
                {
                    if(vm.SelectedTipoRelacion.Key=="CUE")
                    {
                        KeyValuePair<string, bool> result = PermisosLink(1, "B110102");
                        bool permisos = result.Value;
                        string newId = result.Key;

                        if (permisos)
                        {
                            // The screen is kept in a field so vm_ehCargarCuenta can load the
                            // account into it later. It is registered under the numbered id from
                            // PermisosLink.
                            ucCuentas = new UcCRMCuentasEdit(vm.CodigoRelacion);
                            ucCuentas.edicionExterna(newId);
                            ContenedorPantallasManager.addPantalla(ucCuentas, newId, Utility.Translator.Translate("Cuenta"));
                        }

                    }
                    else if(vm.SelectedTipoRelacion.Key=="OPO")
                    {
                        KeyValuePair<string, bool> result = PermisosLink(2, "B110103");
                        bool permisos = result.Value;
                        string newId = result.Key;

                        if (permisos)
                        {
                            ucOportunidad = new UcCRMOportunidadesEdit(vm.CodigoRelacion);
                            ucOportunidad.edicionExterna(newId); 
                            ContenedorPantallasManager.addPantalla(ucOportunidad, newId, Utility.Translator.Translate("Oportunidad"));
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                new UcZalvovexMessageBox().showChildWindow(exc.Message);
            }
        }

        private void button_contacto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionContacto.SelectedCode != "0" && ucCodeDescriptionContacto.SelectedCode != "")
                {
                // Contacts use child 0 of the same menu node, with "B110101".
                KeyValuePair<string, bool> result = PermisosLink(0, "B110101");
                bool permisos = result.Value;
                string newId = result.Key;

                    if (permisos)
                    {
                        ucContactos = new UcCRMContactosEdit(vm.CodigoContacto);
                        ucContactos.edicionExterna(newId);
                        ContenedorPantallasManager.addPantalla(ucContactos, newId, Utility.Translator.Translate("Contacto"));
                    }
                }
            }
            catch (Exception exc)
            {
                new UcZalvovexMessageBox().showChildWindow(exc.Message);
            }
        }

        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The new tag type is shown in a child window, and closing that window reloads the
                // tag values through tagTipoValores_CerrarVentana.
                var crmTagTipoValor = vm.crearTagTipo(1, String.Empty, false);
                Silverlight.Globales.Tags.ChildWinTagTipoValores newTag = new Silverlight.Globales.Tags.ChildWinTagTipoValores(crmTagTipoValor);
                newTag.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);

                newTag.regionalizar();
                newTag.Show();

            }
            catch (Exception exc)
            {
                // Unlike the other handlers, this one reports errors through a modal error dialog
                // with an OK button.
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            // The tag values are reloaded only when the close event carries a non-null sender.
            if (sender != null)
                vm.cargarItemsTagsValores();

        }

        private void vm_ehCargarContacto(object sender, EventArgs e)
        {
            try
            {
                
                // The view model passes the loaded entity as the sender. It is marked Unchanged
                // before being handed to the contact screen opened by button_contacto_Click.
                CrmContacto crmContacto = (CrmContacto)sender;
                crmContacto.PersistenceState = PersistenceStateEnum.Unchanged;

                this.ucContactos.CargarContacto(crmContacto);
            }
            catch (Exception exc)
            {
                new UcZalvovexMessageBox().showChildWindow(exc.Message);
            }
        }

        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            try
            {
                // The account is marked Unchanged and loaded into the screen opened by
                // button_relacion_Click. If no screen was opened, the null field throws into the
                // catch.
                CrmCuentas crmCuenta = (CrmCuentas)sender;
                crmCuenta.PersistenceState = PersistenceStateEnum.Unchanged;

                this.ucCuentas.CargarCuenta(crmCuenta);
            }
            catch (Exception exc)
            {
                new UcZalvovexMessageBox().showChildWindow(exc.Message);
            }
        }

        private void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            try
            {
                CrmOportunidades crmOportunidad = (CrmOportunidades)sender;

                this.ucOportunidad.CargarOportunidad(crmOportunidad);
            }
            catch (Exception exc)
            {
                new UcZalvovexMessageBox().showChildWindow(exc.Message);
            }
        }

        private void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                // Items are matched through their Data key, and every item whose key is in the
                // stored dictionary is ticked. The dictionary is then cleared, so the restore
                // happens only once per store. Errors are reported through the view model instead
                // of a message box.
                if (vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.Items.Count; i++)
                    {
                        KeyValuePair<long, string> kvpItem = (KeyValuePair<long, string>)((comboEtiquetas.Items[i - 1])).Data;
                        if (vm.diccTagsValoresSeleccionados.ContainsKey(kvpItem.Key))
                        {
                            comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }
                    vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                // The dictionary is rebuilt from scratch. Here the selected items are the
                // key-value pairs themselves, while Items wrap them in Data. A repeated key would
                // make Add throw, and the error is passed on through vm.InformException.
                vm.diccTagsValoresSeleccionados.Clear();

                if (comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> kvpItemSel = (KeyValuePair<long, string>)(comboEtiquetas.SelectedItems[i - 1]);
                        vm.diccTagsValoresSeleccionados.Add(kvpItemSel.Key, kvpItemSel.Value);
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
                // Opening the dropdown is enough to mark the tags as edited, even if no selection
                // changes.
                vm.TagsEditados = true;
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

    }
}
