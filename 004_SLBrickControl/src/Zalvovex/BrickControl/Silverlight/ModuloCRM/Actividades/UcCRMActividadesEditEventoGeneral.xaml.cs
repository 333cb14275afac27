/*
 * Hosts the general tab for editing a CRM event activity, wiring a view model taken from the
 * control's resources to a participants grid, a relation picker and a tag combo. The constructor
 * sets up the view model and all event subscriptions, so every later call relies on it having run.
 * On load, the caller-set CrmEntidad and IdCrmEntidad seed the participants grid with a contact or
 * with the principal contact of an account or opportunity. Link clicks check menu permissions,
 * open a contact, account or opportunity screen, and keep it in a field so the view model's load
 * events can fill it. Tag selections go back and forth through the view model's
 * diccTagsValoresSeleccionados dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Globales.Tags;
using Newtonsoft.Json;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public partial class UcCRMActividadesEditEventoGeneral : UserControl, IUserControlManager
    {
        /// <summary>
        /// Raised whenever the view model reports a change to Descripcion, passing the new
        /// description text as the sender and null event arguments.
        /// </summary>
        public event EventHandler<EventArgs> ChangedDescription;
        /// <summary>
        /// Holds the last screen opened from one of the link handlers; the matching ehCargar
        /// handler later reads this field to load the entity into that screen.
        /// </summary>
        private UcCRMContactos ucContactos;
        private UcCRMCuentas ucCuentas;
        private UcCRMOportunidades ucOportunidad;
        /// <summary>
        /// Taken from the "ViewModel" resource in the constructor; almost every public method here
        /// only forwards to it.
        /// </summary>
        private CRMActividadesEditEventoGeneralViewModel vm;
          /// <summary>
          /// Set by the caller before load; UserControl_Loaded casts it to CrmContacto, CrmCuentas
          /// or CrmOportunidades depending on CrmEntidad.
          /// </summary>
          private object _idcrmEntidad; 
        public object IdCrmEntidad
        {
            get { return _idcrmEntidad; }
            set { _idcrmEntidad = value; }
        }

        /// <summary>
        /// Selects how IdCrmEntidad is read on load: "CONTACTO", "CUENTA" or "OPORTUNIDAD"; any
        /// other value, including the empty default, seeds no participant.
        /// </summary>
        private string _crmEntidad =""; 
        public string CrmEntidad
        {
            get { return _crmEntidad; }
            set { _crmEntidad = value; }
        }
 

        public UcCRMActividadesEditEventoGeneral()
        {
            InitializeComponent();
            vm = (CRMActividadesEditEventoGeneralViewModel) Resources["ViewModel"];
            // ScreenId is still unset here unless an object initializer has run, so the view model
            // is initialised with null.
            vm.init(Dispatcher, this.ScreenId);
            // The grid manager must exist before its grid events are hooked and before
            // initGridParticipantes is called on it.
            vm.GrdMgrParticipantes = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamGridParticipantes);
            vm.GrdMgrParticipantes.Grid.CellEnteredEditMode += Grid_CellEnteredEditMode;
            vm.GrdMgrParticipantes.Grid.InitializeRow += Grid_InitializeRow;
            vm.initGridParticipantes();
            vm.PropertyChanged += ViewModel_PropertyChanged;
            vm.ehCargarCuenta += vm_ehCargarCuenta;
            vm.ehCargarOportunidad += vm_ehCargarOportunidad;
            vm.ehCargarContacto += vm_ehCargarContacto;
            // Starts the relation picker on accounts; comboBoxRelaciones_SelectionChanged switches
            // it between accounts and opportunities later.
            this.ucCodeDescriptionRelacion.TypeObject = "CrmCuentas";
            this.comboBoxRelaciones.SelectionChanged += comboBoxRelaciones_SelectionChanged; 
            // One array instance serves as the Tag for both the type and the completion-reason
            // pickers.
            object[] tagEvento = new object[] { "S", "EVE" };
            ucCodeDescriptionTipo.Tag = tagEvento;
            ucCodeDescriptionMotivoCompletado.Tag = tagEvento;
            // Passing null makes the MemoryStream constructor throw, so the catch branch shows the
            // default silhouette image.
            this.setImagenPorDefecto(null);
            vm.OnNotifyComplete += vm_OnNotifyComplete;
            vm.StoreTagsSelectedValues += vm_StoreTagsSelectedValues;
        }

        /// <summary>
        /// Copies the eight shared contact fields into a new participant row; the id comes from
        /// Codigo for a CrmContacto and from IdContacto for the account and opportunity link types.
        /// Any other type, or null, yields an empty participant with no fields set.
        /// </summary>
        public CRMActividadContacto setCRMActividadContacto(BusinessObject bo)
        {
            CRMActividadContacto c = new CRMActividadContacto();
            try
            {
                if(bo is CrmContacto)
                {
                    CrmContacto contacto = bo as CrmContacto; 
                    c.IdContacto = contacto.Codigo;
                    c.NombreCompuesto = contacto.NombreCompuesto;
                    c.Telefono = contacto.Telefono;
                    c.TelMovil = contacto.TelMovil;
                    c.Mail = contacto.Mail;
                    c.Departamento = contacto.Departamento;
                    c.Cargo = contacto.Cargo;
                    c.Idioma = contacto.Idioma;
                }
                else if (bo is CrmCuentasContactos)
                {
                    CrmCuentasContactos contacto = bo as CrmCuentasContactos;
                    c.IdContacto = contacto.IdContacto;
                    c.NombreCompuesto = contacto.NombreCompuesto;
                    c.Telefono = contacto.Telefono;
                    c.TelMovil = contacto.TelMovil;
                    c.Mail = contacto.Mail;
                    c.Departamento = contacto.Departamento;
                    c.Cargo = contacto.Cargo;
                    c.Idioma = contacto.Idioma;
                }
                else if (bo is CrmOportunidadesContactos)
                {
                    CrmOportunidadesContactos contacto = bo as CrmOportunidadesContactos;
                    c.IdContacto = contacto.IdContacto;
                    c.NombreCompuesto = contacto.NombreCompuesto;
                    c.Telefono = contacto.Telefono;
                    c.TelMovil = contacto.TelMovil;
                    c.Mail = contacto.Mail;
                    c.Departamento = contacto.Departamento;
                    c.Cargo = contacto.Cargo;
                    c.Idioma = contacto.Idioma;
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);                                                               
            }
            return c; 
        }

        /// <summary>
        /// Seeds the participants grid from the entity passed in by the caller. For an account or
        /// opportunity it also preselects the relation type and code, then adds only the first
        /// contact marked principal, stopping the loop with break. If no contact is principal, the
        /// grid stays empty.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IdCrmEntidad != null)
                {
                    string tipo = this.CrmEntidad; 
                    switch(tipo)
                    {
                        case "CONTACTO":
                            BusinessContainer<CRMActividadContacto> cs = new BusinessContainer<CRMActividadContacto>();
                            // The as-cast gives null for a non-contact entity, which still adds
                            // one empty participant row.
                            cs.Add(this.setCRMActividadContacto (this.IdCrmEntidad as CrmContacto) );
                            this.loadParticipantes(cs);
                            break;
                        case "CUENTA":
                            vm.SelectedTipoRelacion = vm.getItemFromKey(vm.TiposRelaciones, "CUE");
                            // A direct cast, so an entity of the wrong type throws; the catch
                            // shows the message and the description box does not get focus.
                            vm.CodigoRelacion = ((CrmCuentas)this.IdCrmEntidad).Codigo; 
                            foreach (CrmCuentasContactos cuenta in ((CrmCuentas)this.IdCrmEntidad).Contactos)
                             {
                                 if (cuenta.PrincipalContacto)
                                 {
                                     BusinessContainer<CRMActividadContacto> contacto = new BusinessContainer<CRMActividadContacto>();
                                     contacto.Add(this.setCRMActividadContacto(cuenta)); 
                                     this.loadParticipantes(contacto);
                                     break;
                                 }
                             } 
                            break; 
                        case "OPORTUNIDAD":

                            vm.SelectedTipoRelacion = vm.getItemFromKey(vm.TiposRelaciones, "OPO");
                            vm.CodigoRelacion = ((CrmOportunidades)this.IdCrmEntidad).IdOportunidad; 
                            foreach (CrmOportunidadesContactos oportuniddaes in ((CrmOportunidades)this.IdCrmEntidad).Contactos)
                            {
                                if(oportuniddaes.Principal)
                                {
                                    BusinessContainer<CRMActividadContacto> contacto = new BusinessContainer<CRMActividadContacto>();
                                    contacto.Add(this.setCRMActividadContacto(oportuniddaes)); 
                                    
                                    this.loadParticipantes(contacto);
                                    break;
                                }
                            }
                            break; 
                    }                    
                }
                // Runs after any seeding, so the cursor lands in the description field once the
                // grid is filled.
                this.textBoxDescripcion.Focus(); 
             
            }

            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
                  
            }
        }

        /// <summary>
        /// Shows the given image bytes, or the bundled silhouette when the bytes are null or cannot
        /// be decoded, because any failure falls into the catch.
        /// </summary>
        public void setImagenPorDefecto(byte[] imagen)
        {
            try
            {
                MemoryStream ms = new MemoryStream(imagen);
                System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
                image.SetSource(ms);
                this.imageActividad.Source = image;
            }
            catch
            {
                Uri uriImage = new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative);
                this.imageActividad.Source = new System.Windows.Media.Imaging.BitmapImage(uriImage);
            }
        }

        public void loadParticipantes(BusinessContainer<CRMActividadContacto> contactos)
        {
            vm.loadParticipantes(contactos); 
        }

        /// <summary>
        /// Forwards only Descripcion changes to ChangedDescription listeners; other property
        /// changes are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Descripcion")
                {
                    if (this.ChangedDescription != null)
                    {
                        ChangedDescription(vm.Descripcion, null); 
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message); 
            }
        }

        /// <summary>
        /// Switches the picker's object type by the new relation key, "CUE" to accounts and
        /// anything else to opportunities. It then clears the chosen code and its description so a
        /// code from the old type is not kept. An empty AddedItems makes the index throw, and the
        /// catch shows the message.
        /// </summary>
        private void comboBoxRelaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                KeyValuePair<string, string> kv = (KeyValuePair<string, string>)e.AddedItems[0];
                this.ucCodeDescriptionRelacion.TypeObject = kv.Key == "CUE" ? "CrmCuentas" : "CrmOportunidades";
                vm.CodigoRelacion = 0;
                this.txtDescripcion.Text = "";
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Runs for each row the grid initialises and sets the IdContacto column template to the
        /// ContactoLink resource, so that column renders as a link.
        /// </summary>
        void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                ((Infragistics.Controls.Grids.TemplateColumn)e.Row.Cells["IdContacto"].Column).ItemTemplate = Resources["ContactoLink"] as DataTemplate;
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Hooks contact selection only when the active IdContacto cell starts editing with a
        /// UcCodeDescription editor; other columns or editors are left alone.
        /// </summary>
        private void Grid_CellEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "IdContacto" &&
                    e.Cell.IsActive)
                {
                    UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;
   
                    if (ucCodeDescription != null)
                    {
                        ucCodeDescription.OnSelect += ucCodeDescriptionContacto_OnSelect;
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Copies the picked contact's data into the edited participant through the view model; a
        /// selection that is not a CrmContacto is ignored.
        /// </summary>
        private void ucCodeDescriptionContacto_OnSelect(object sender, EventArgs e)
        {
            try
            {
                CrmContacto contacto =
                    (sender as CodeDescription).SelectedObject as CrmContacto;
                if (contacto != null)
                {
                    vm.setDatosContacto(contacto);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// The view model decides validity; the two pickers are asked to validate only on failure,
        /// so they show their own error marks, and their results do not change the value returned.
        /// </summary>
        public bool isValid()
        {
            bool ret = vm.isValid();
            if (!ret)
            {
                this.ucCodeDescriptionUsuario.validate();
                this.ucCodeDescriptionRelacion.validate(); 
            }
            return ret;
        }

        public int getCantidadParticipantes()
        {
            return vm.getCantidadParticipantes();
        }

        public bool existenCambiosPorConfirmar(CRMActividad cRMActividadInicial, bool isNuevaActividad)
        {
            return vm.existenCambiosPorConfirmar(cRMActividadInicial, isNuevaActividad);
        }

        /// <summary>
        /// After a save, clears the row selectors on the participants grid.
        /// </summary>
        public void savedCRMActividad()
        {
            vm.GrdMgrParticipantes.clearAllRowSelectors();
        }

        public void screenToObject(CRMActividad cRMActividad)
        {
            vm.screenToObject(cRMActividad);
        }

        public void objectToScreen(CRMActividad cRMActividad)
        {
            vm.objectToScreen(cRMActividad);
        }

        /// <summary>
        /// Looks up the menu node named by the first three characters of screenId and reads its
        /// child at index orden. Permission is granted only when that child's Tag equals the full
        /// screenId and the child is active. The key returned is screenId with the child's previous
        /// counter appended, for example "B110102" with Count 0 gives "B1101020" and then
        /// "B1101021" on the next call. When the node is missing, the default pair comes back with
        /// a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> kvpPermisoScreenId = new KeyValuePair<string, bool>();
            bool permiso = false;
            string key = screenId;
            int ordinal = 0;

            NodoInfoBCtl nodoInfo;
            if (UserInfo.Pantallas.TryGetValue(key.Substring(0, 3), out nodoInfo))
            {
                permiso = ((nodoInfo.Hijos.getAt(orden).Tag != null) && (nodoInfo.Hijos.getAt(orden).Tag == key && nodoInfo.Hijos.getAt(orden).IsActivo));
                //Incrementamos en el ordinal porque puede darse el caso de que en una misma pantalla aparezca mas de una vez el mismo objeto de diferente
                //formas (como por ejemplo en el contacto, que en oportunidades aparecen diferente pantallas a parte de la del menu)
                ordinal = nodoInfo.Hijos.getAt(orden).Count++;
                // Appends the counter value read before the increment, so the first screen opened
                // gets suffix 0.
                key += ordinal;

                kvpPermisoScreenId = new KeyValuePair<string, bool>(key, permiso);
            }

            return kvpPermisoScreenId;
        }
        
        /// <summary>
        /// Opens the linked account or opportunity only when a relation code is selected, meaning
        /// neither "0" nor empty. Accounts use menu child 1 and opportunities menu child 2. The
        /// screen is created and registered under the key from PermisosLink only when that
        /// permission holds.
        /// </summary>
        private void button_relacion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ucCodeDescriptionRelacion.SelectedCode != "0" && this.ucCodeDescriptionRelacion.SelectedCode != "")
                {
                    if ((vm.SelectedTipoRelacion.Key == "CUE"))
                    {
                        string key;
                        bool permiso = false;

                        var kvpPermisoScreenId = PermisosLink(1, "B110102");
                        permiso = kvpPermisoScreenId.Value;
                        key = kvpPermisoScreenId.Key;

                        if (permiso)
                        {
                            // The view model raises ehCargarCuenta, and vm_ehCargarCuenta loads
                            // into the ucCuentas field, so that field must hold the new screen by
                            // the time the event arrives.
                            vm.CargarCuenta();
                            ucCuentas = new UcCRMCuentas();
                            ucCuentas.Pantalla = 1;
                            ucCuentas.ScreenId = key;
                            ContenedorPantallasManager.addPantalla(ucCuentas, key, "Cuenta");
                        }
                    }
                    else
                        if ((vm.SelectedTipoRelacion.Key == "OPO"))
                        {
                            string key;
                            bool permiso = false;

                            var kvpPermisoScreenId = PermisosLink(2, "B110103");
                            permiso = kvpPermisoScreenId.Value;
                            key = kvpPermisoScreenId.Key;

                            if (permiso)
                            {
                                // As with accounts, vm_ehCargarOportunidad fills whatever
                                // ucOportunidad holds when the view model raises its load event.
                                vm.CargarOportunidad();
                                ucOportunidad = new UcCRMOportunidades();
                                ucOportunidad.Pantalla = 1;
                                ucOportunidad.ScreenId = key;
                                ContenedorPantallasManager.addPantalla(ucOportunidad, key, "Oportunidad");
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);     
            }
        }

        /// <summary>
        /// Opens the tag editor for a new tag type created by the view model; when it closes,
        /// tagTipoValores_CerrarVentana reloads the tag values.
        /// </summary>
        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ChildWinTagTipoValores childWindow = new ChildWinTagTipoValores(vm.crearTagTipo(1L, string.Empty, false));
                childWindow.CerrarVentana += tagTipoValores_CerrarVentana;
                childWindow.regionalizar();
                childWindow.Show();

            }
            catch (Exception ex)
            {

                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, (Constantes.InformMessageButton.Ok)).Show();
            }
        }

        /// <summary>
        /// Reloads the tag values only when the window passes itself as the sender; a null sender
        /// skips the reload.
        /// </summary>
        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            if (null != sender)
            {
                vm.cargarItemsTagsValores();
            }
        }

        /// <summary>
        /// Opens the contact screen from a participant link under menu child 0 when permitted, with
        /// the same open-and-load sequence as the relation button.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string key;
                bool permiso = false;

                var kvpPermisoScreenId = PermisosLink(0, "B110101");
                permiso = kvpPermisoScreenId.Value;
                key = kvpPermisoScreenId.Key;

                if (permiso)
                {
                    vm.CargarContacto();
                    ucContactos = new UcCRMContactos();
                    ucContactos.Pantalla = 1;
                    ucContactos.ScreenId = key;
                    ContenedorPantallasManager.addPantalla(ucContactos, key, "Contacto");
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message); 
            }
        }

        /// <summary>
        /// Receives the loaded contact as the sender and marks it Unchanged, so the newly opened
        /// screen does not treat the freshly loaded data as an edit. It then hands the contact to
        /// the edit part of the screen held in ucContactos.
        /// </summary>
        private void vm_ehCargarContacto(object sender, EventArgs e)
        {
            try
            {
                CrmContacto contacto = (CrmContacto)sender;
                contacto.PersistenceState = PersistenceStateEnum.Unchanged;
                ucContactos.ucContactosEdit.CargarContacto(contacto);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message); 
            }
        }
        /// <summary>
        /// Same sequence for an account: mark it Unchanged, then load it into the screen held in
        /// ucCuentas.
        /// </summary>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            try
            {
                CrmCuentas cuenta = (CrmCuentas)sender;
                cuenta.PersistenceState = PersistenceStateEnum.Unchanged;
                ucCuentas.ucCuentasEdit.CargarCuenta(cuenta);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message); 
            }
        }
        /// <summary>
        /// Same sequence for an opportunity, loaded into the screen held in ucOportunidad.
        /// </summary>
        private void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            try
            {
                CrmOportunidades oportunidad = (CrmOportunidades)sender;
                oportunidad.PersistenceState = PersistenceStateEnum.Unchanged;
                ucOportunidad.ucOportunidadesEdit.CargarOportunidad(oportunidad);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message); 
            }
        }

        /// <summary>
        /// Restores the tag selection after the view model finishes loading. Each combo item whose
        /// key is in diccTagsValoresSeleccionados is marked selected, then the dictionary is
        /// cleared so the same keys are not applied again. Errors go to the view model's
        /// InformException instead of a message box.
        /// </summary>
        void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                if (vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    // marcamos los seleccionados..
                    for (int i = 1; i <= this.comboEtiquetas.Items.Count; i++)
                    {
                        // Items are walked 1-based, so i - 1 is the real index; for 3 items the
                        // indices read are 0, 1 and 2.
                        KeyValuePair<long, string> KeyValPair = (KeyValuePair<long, string>)comboEtiquetas.Items[i - 1].Data;
                        if (vm.diccTagsValoresSeleccionados.ContainsKey(KeyValPair.Key))
                        {
                            comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }


                    vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception ex)
            {

                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Rebuilds diccTagsValoresSeleccionados from the combo's current selection so the view
        /// model can read it; clearing first drops keys from an earlier call. A repeated key would
        /// make Add throw, and that error goes to InformException.
        /// </summary>
        void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                vm.diccTagsValoresSeleccionados.Clear();
                if (comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> KeyValPair = (KeyValuePair<long, string>)comboEtiquetas.SelectedItems[i - 1];
                        vm.diccTagsValoresSeleccionados.Add(KeyValPair.Key, KeyValPair.Value);
                    }
                }
            }
            catch (Exception ex)
            {

                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Opening the tag drop-down marks the tags as edited in the view model, even when no
        /// selection is changed.
        /// </summary>
        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                vm.TagsEditados = true;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Reports success without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string ScreenId { get; set; }
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Applies the shared styling walk to every control under this control's content.
        /// </summary>
        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }
    }
}
