/*
 * Form model for a CRM contact's general data. Most properties read and write the wrapped
 * objCRMContacto and raise change notification. CargarContacto and NuevoContacto swap in another
 * contact, re-notify each bound property, and reset its persistence state to Unchanged. The tag
 * values available for tag type 1 of the CRMCONTACT entity are read from the service into
 * ItemsTagsValores, with OnNotifyComplete raised once they arrive. Selected tags are kept as keys
 * of diccTagsValoresSeleccionados, filled from the contact on load, and
 * cargarTagsSeleccionadasEnObjeto writes them back into the contact's TagsTipos. CargarCuenta
 * reads the active account and passes it to ehCargarCuenta.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Browser;
using Infragistics.Controls.Schedules;
using Zalvovex.BrickControl.Silverlight;
using Zalvovex.Renrerix.Core;
using System.Windows.Markup;
using System.Windows.Controls;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.CRM;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMContactosDatosGeneralesViewModel : BrickControl.ViewModel.ViewModelBase
    {
        #region Propiedades
        /// <summary>
        /// The backing object for nearly every property. The getters dereference it, so it must
        /// never be null: the constructor creates one, and the load methods replace it with the
        /// caller's contact.
        /// </summary>
        public CrmContacto objCRMContacto;
        /// <summary>
        /// Raised by readCrmCuentaCallback with the loaded CrmCuentas as sender. As a public field,
        /// an assignment with = replaces existing handlers.
        /// </summary>
        public System.EventHandler ehCargarCuenta;

        public long Codigo
        {
            get { return objCRMContacto.Codigo; }
            set
            {
                objCRMContacto.Codigo = value;                
                base.OnPropertyChanged("Codigo");
            }
        }
        public string Nombre
        {
            get { return objCRMContacto.Nombre; }
            set
            {
                // The value is trimmed before it is checked and stored, so "  Ana " is saved as
                // "Ana". A null value throws here, before any error state changes.
                value = value.Trim();
                //ajustes para errores al introducir datos, no se guarda el nombre en la bd si se ha de volver a abrir el objeto
                ErrorTypeNombre = "";
                ErrorNombre = string.Empty;
                // A blank name still gets stored, but ErrorTypeNombre becomes "Error" and
                // ErrorNombre gets the translated required-field message.
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                }
                else
                {
                    ErrorNombre = string.Empty;
                }
                objCRMContacto.Nombre = value;

                base.OnPropertyChanged("Nombre");
            }
        }
        public string Apellido1
        {
            get { return objCRMContacto.Apellido1; }
            set
            {                
                objCRMContacto.Apellido1 = value;
                base.OnPropertyChanged("Apellido1");
            }
        }
        public string Apellido2
        {
            get { return objCRMContacto.Apellido2; }
            set
            {
                objCRMContacto.Apellido2 = value;
                base.OnPropertyChanged("Apellido2");
            }
        }        
        private long idCuenta;
        public long IdCuenta
        {
            // The getter reads the contact's IdCuentaActiva, and CargarCuenta sends this value to
            // the service.
            get { return objCRMContacto.IdCuentaActiva; }
            set
            {                
                idCuenta = value;
                objCRMContacto.IdCuentaActiva = value;
                base.OnPropertyChanged("IdCuenta");
            }
        }
        public string NombreCuentaActiva
        {
            get { return objCRMContacto.NombreCuentaActiva; }
            set
            {
                objCRMContacto.NombreCuentaActiva = value;
                base.OnPropertyChanged("NombreCuentaActiva");
            }
        }
        public string Departamento
        {
            get { return objCRMContacto.Departamento; }
            set
            {                
                objCRMContacto.Departamento = value;
                base.OnPropertyChanged("Departamento");
            }
        }        
        public string Cargo
        {
            get { return objCRMContacto.Cargo; }
            set
            {
                objCRMContacto.Cargo = value;
                base.OnPropertyChanged("Cargo");
            }
        }        
        public string IdIdioma
        {
            get { return objCRMContacto.IdIdioma; }
            set
            {
                objCRMContacto.IdIdioma = value;
                base.OnPropertyChanged("IdIdioma");
            }
        }
        public DateTime FechaNac
        {
            get { return objCRMContacto.FechaNac; }
            set
            {
                objCRMContacto.FechaNac = value;
                base.OnPropertyChanged("FechaNac");
            }
        }
        public string FechaAlta
        {
            // The value is formatted with ToString, and the setter discards what it receives, so
            // edits to this field never reach the contact.
            get { return objCRMContacto.FechaAlta.ToString(); }
            set
            {
            }
        }
        public string Usuario
        {
            get { return objCRMContacto.Usuario; }
            set
            {
                objCRMContacto.Usuario = value;
                base.OnPropertyChanged("Usuario");
            }
        }
        public string Telefono
        {
            get { return objCRMContacto.Telefono; }
            set
            {
                objCRMContacto.Telefono = value;
                base.OnPropertyChanged("Telefono");
            }
        }
        public string TelMovil
        {
            get { return objCRMContacto.TelMovil; }
            set
            {
                objCRMContacto.TelMovil = value;
                base.OnPropertyChanged("TelMovil");
            }
        }
        public string Mail
        {
            get { return objCRMContacto.Mail; }
            set
            {
                objCRMContacto.Mail = value;
                base.OnPropertyChanged("Mail");
            }
        }
        public string Fax
        {
            get { return objCRMContacto.Fax; }
            set
            {
                objCRMContacto.Fax = value;
                base.OnPropertyChanged("Fax");
            }
        }
        public string Web
        {
            get { return objCRMContacto.Web; }
            set
            {
                objCRMContacto.Web = value;
                base.OnPropertyChanged("Web");
            }
        }
        public string NombreAsistente
        {
            get { return objCRMContacto.NombreAsistente; }
            set
            {
                objCRMContacto.NombreAsistente = value;
                base.OnPropertyChanged("NombreAsistente");
            }
        }
        public string ApelAsistente
        {
            get { return objCRMContacto.ApelAsistente; }
            set
            {
                objCRMContacto.ApelAsistente = value;
                base.OnPropertyChanged("ApelAsistente");
            }
        }
        public string TelAsistente
        {
            get { return objCRMContacto.TelAsistente; }
            set
            {
                objCRMContacto.TelAsistente = value;
                base.OnPropertyChanged("TelAsistente");
            }
        }
        public string MailAsistente
        {
            get { return objCRMContacto.MailAsistente; }
            set
            {
                objCRMContacto.MailAsistente = value;
                base.OnPropertyChanged("MailAsistente");
            }
        }
        public string Direccion1
        {
            get { return objCRMContacto.Direccion1; }
            set
            {
                objCRMContacto.Direccion1 = value;
                base.OnPropertyChanged("Direccion1");
            }
        }
        public long CodPostal1
        {
            get { return objCRMContacto.CodPostal1; }
            set
            {
                objCRMContacto.CodPostal1 = value;
                // The postal codes are held as long numbers.
                OnPropertyChanged("CodPostal1");
            }
        }
        public string Direccion2
        {
            get { return objCRMContacto.Direccion2; }
            set
            {
                objCRMContacto.Direccion2 = value;
                base.OnPropertyChanged("Direccion2");
            }
        }
        public long CodPostal2
        {
            get { return objCRMContacto.CodPostal2; }
            set
            {
                objCRMContacto.CodPostal2 = value;
                OnPropertyChanged("CodPostal2");
            }
        }

        /// <summary>
        /// An auto-property with no change notification: ObtenerTitulo sets it, and bindings are
        /// not told when it changes.
        /// </summary>
        public String NombreCompuesto { get; set; }
                
        #region LIST ENUM
        public string OrigenDato
        {
            get { return objCRMContacto.OrigenDato; }
            set
            {
                objCRMContacto.OrigenDato = value;
                base.OnPropertyChanged("OrigenDato");
            }
        }
        #endregion

        #region LIST BOOL
        public bool Activo
        {
            get { return objCRMContacto.Activo; }
            set
            {
                objCRMContacto.Activo = value;
                base.OnPropertyChanged("Activo");
            }
        }
        #endregion

        #region LIST TABLAS

        public string Clase
        {
            get { return objCRMContacto.Clase; }
            set
            {
                //arreglo para cuando se intenta cargar otro contacto cuando ya hay un contacto abierto
                if (!value.Equals(objCRMContacto.Clase))
                {
                    objCRMContacto.Clase = value;
                    SubClase = string.Empty;
                    base.OnPropertyChanged("Clase");
                }
            }
        }
        public string SubClase
        {
            get { return objCRMContacto.SubClase; }
            set
            {
                
                objCRMContacto.SubClase = value;
                base.OnPropertyChanged("SubClase");
            }
        }
        #endregion

        #region LIST TAGS
        /// <summary>
        /// Pairs of tag value id and name for the tags that can be chosen, rebuilt by
        /// readTagTipoCallback.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
        {
            get { return _itemsTagsValores; }
            set
            {
                _itemsTagsValores = value;
                base.OnPropertyChanged("ItemsTagsValores");
            }
        }

        private KeyValuePair<long, string> _selectionComboTags;
        public KeyValuePair<long, string> SelectionComboTags
        {
            get { return _selectionComboTags; }
            set 
            { 
                _selectionComboTags = value;
                OnPropertyChanged("SelectionComboTags");
            }
        }

        /// <summary>
        /// The constructor and NuevoContacto reset the backing field directly, so those resets
        /// raise no notification.
        /// </summary>
        private bool _tagsEditados;
        public bool TagsEditados
        {
            get { return _tagsEditados; }
            set 
            { 
                _tagsEditados = value;
                OnPropertyChanged("TagsEditados");
            }
        }
        #endregion

        #endregion

        #region Errores Visibilidad        
        public event System.EventHandler ehRefrescarTitulo;
        private string _ErrorNombre;

        /// <summary>
        /// ErrorNombre and ErrorTypeNombre are set together by the Nombre setter and by
        /// ExistenDatosErroneos, and LimpiarErrores clears them.
        /// </summary>
        public string ErrorNombre
        {
            get { return _ErrorNombre; }
            set
            {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }
        private string _ErrorTypeNombre;

        public string ErrorTypeNombre
        {
            get { return _ErrorTypeNombre; }
            set
            {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }
        #endregion

        #region CONTROLES
        /// <summary>
        /// These read-only and visibility flags are only stored and notified here. The visibility
        /// values are plain strings.
        /// </summary>
        bool _NombreReadOnly;
        public bool NombreReadOnly
        {
            get
            {
                return _NombreReadOnly;
            }
            set
            {
                _NombreReadOnly = value;
                base.OnPropertyChanged("NombreReadOnly");
            }
        }
        bool _Apellido1ReadOnly;
        public bool Apellido1ReadOnly
        {
            get
            {
                return _Apellido1ReadOnly;
            }
            set
            {
                _Apellido1ReadOnly = value;
                base.OnPropertyChanged("Apellido1ReadOnly");
            }
        }
        bool _Apellido2ReadOnly;
        public bool Apellido2ReadOnly
        {
            get
            {
                return _Apellido2ReadOnly;
            }
            set
            {
                _Apellido2ReadOnly = value;
                base.OnPropertyChanged("Apellido2ReadOnly");
            }
        }

        private string _NombreVisibility;
        public string NombreVisibility
        {
            get { return _NombreVisibility; }
            set 
            {
                _NombreVisibility = value;
                OnPropertyChanged("NombreVisibility");
            }
        }

        private string _Apellido1Visibility;
        public string Apellido1Visibility
        {
            get { return _Apellido1Visibility; }
            set 
            { 
                _Apellido1Visibility = value;
                OnPropertyChanged("Apellido1Visibility");
            }
        }

        private string _Apellido2Visibility;
        public string Apellido2Visibility
        {
            get { return _Apellido2Visibility; }
            set 
            { 
                _Apellido2Visibility = value;
                OnPropertyChanged("Apellido2Visibility");
            }
        }
        #endregion


        #region eventos

        /// <summary>
        /// Both events pass ItemsTagsValores as the sender. OnNotifyComplete follows each tag-list
        /// load and each CargarContacto. StoreTagsSelectedValues runs before the list is reloaded
        /// and before tags are written into the contact.
        /// </summary>
        public event System.EventHandler<System.EventArgs> OnNotifyComplete;
        public event System.EventHandler<System.EventArgs> StoreTagsSelectedValues;

        #endregion

        #region constantes
        /// <summary>
        /// The entity key used both to read the tag type and to stamp the tag records built in
        /// cargarTagsSeleccionadasEnObjeto.
        /// </summary>
        private const string ENTIDAD = "CRMCONTACT";
        #endregion

        #region colecciones
        /// <summary>
        /// Diccionario con los tags seleccionados -> tag objeto con la información inicial
        /// </summary>
        public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();
        #endregion

        #region Constructor
        public CRMContactosDatosGeneralesViewModel()
        {
            // An empty contact is created before the tag request, because the property getters
            // read it. The request completes later, in readTagTipoCallback.
            objCRMContacto = new CrmContacto();
            cargarItemsTagsValores();

            _tagsEditados = false;
        }
        #endregion

        /// <summary>
        /// Cargar los datos para la vista
        /// </summary>
        /// <param name="contacto">Objeto Contacto a Bindar a la Vista</param>
        public void CargarContacto(CrmContacto contacto)
        {

            // Precondition: contacto and its Clase must be non-null, since both are dereferenced
            // before the contact is stored.
            LimpiarErrores();

            // The contact's class is published in the shared UcCodeDescription.Session under a
            // fixed key, updating the entry if it exists and adding it otherwise.
            if (UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
            {               
                UcCodeDescription.Session["CrmContactoClase1"] = contacto.Clase.ToString(); ;
            }
            else
            {
                UcCodeDescription.Session.Add("CrmContactoClase1", contacto.Clase.ToString());
            }

            // After the swap, every bound property is notified so the view re-reads it from the
            // new contact. A property added to this class must also be added to this list and to
            // the one in NuevoContacto.
            objCRMContacto = contacto;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Apellido1");
            OnPropertyChanged("Apellido2");
            OnPropertyChanged("IdCuenta");            
            OnPropertyChanged("Departamento");
            OnPropertyChanged("Cargo");
            OnPropertyChanged("Idioma");
            OnPropertyChanged("IdIdioma");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("TelMovil");
            OnPropertyChanged("Mail");
            OnPropertyChanged("Web");
            OnPropertyChanged("Fax");
            OnPropertyChanged("NombreAsistente");
            OnPropertyChanged("ApelAsistente");
            OnPropertyChanged("TelAsistente");
            OnPropertyChanged("MailAsistente");
            OnPropertyChanged("Direccion1");
            OnPropertyChanged("CodPostal1");
            OnPropertyChanged("Direccion2");
            OnPropertyChanged("CodPostal2");
            OnPropertyChanged("FechaNac");
            OnPropertyChanged("FechaAlta");
            OnPropertyChanged("Clase");
            OnPropertyChanged("SubClase");
            OnPropertyChanged("OrigenDato");
            OnPropertyChanged("Activo");
            OnPropertyChanged("Usuario");

            // The selected-tag dictionary is rebuilt before OnNotifyComplete, so its handlers find
            // the new contact's selections.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(contacto);

            if (OnNotifyComplete != null)
            {
                OnNotifyComplete(this.ItemsTagsValores, new EventArgs());
            }


            // The state is reset last, after all notifications and handlers have run, so the
            // loaded contact starts with no pending changes.
            objCRMContacto.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
        }
        
        public void ObtenerTitulo()
        {
            // Builds "Apellido1 Apellido2 Nombre [Codigo]" and drops any blank surname. Example:
            // Nombre "Ana", Apellido1 "Ruiz ", Apellido2 "", Codigo 12 gives "Ruiz Ana [12]". With
            // both surnames blank it gives "Ana [12]". A null name or surname throws on TrimEnd.
            String codigo = Codigo.ToString();
            String nombre = Nombre.TrimEnd();
            String apellido1 = Apellido1.TrimEnd();
            String apellido2 = Apellido2.TrimEnd();
            
            if (!apellido1.Trim().Equals(String.Empty))
            {
                if (!apellido2.Trim().Equals(String.Empty))
                    NombreCompuesto = apellido1 + " " + apellido2 + " " + nombre + " [" + codigo + "]";
                else
                    NombreCompuesto = apellido1 + " " + nombre + " [" + codigo + "]";
            }
            else
            {
                if (!apellido2.Trim().Equals(String.Empty))
                    NombreCompuesto = apellido2 + " " + nombre + " [" + codigo + "]"; 
                else
                    NombreCompuesto = nombre + " [" + codigo + "]";
            }
        }
        /// <summary>
        /// Creacion de Nuevo Contacto
        /// </summary>
        /// <param name="contacto"></param>
        public void NuevoContacto(CrmContacto contacto)
        {

            // Unlike CargarContacto, this path leaves the Session entry and
            // diccTagsValoresSeleccionados untouched. It ends by reloading the tag list and
            // resetting TagsEditados.
            LimpiarErrores();

            objCRMContacto = contacto;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Apellido1");
            OnPropertyChanged("Apellido2");
            OnPropertyChanged("IdCuenta");
            OnPropertyChanged("Departamento");
            OnPropertyChanged("Cargo");
            OnPropertyChanged("Idioma");
            OnPropertyChanged("IdIdioma");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("TelMovil");
            OnPropertyChanged("Mail");
            OnPropertyChanged("Web");
            OnPropertyChanged("Fax");
            OnPropertyChanged("NombreAsistente");
            OnPropertyChanged("ApelAsistente");
            OnPropertyChanged("TelAsistente");
            OnPropertyChanged("MailAsistente");
            OnPropertyChanged("Direccion1");
            OnPropertyChanged("CodPostal1");
            OnPropertyChanged("Direccion2");
            OnPropertyChanged("CodPostal2");
            OnPropertyChanged("FechaNac");
            OnPropertyChanged("FechaAlta");
            OnPropertyChanged("Clase");
            OnPropertyChanged("SubClase");
            OnPropertyChanged("OrigenDato");
            OnPropertyChanged("Activo");
            OnPropertyChanged("Usuario");

            objCRMContacto.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;                       

            cargarItemsTagsValores();
            _tagsEditados = false;
        }

        /// <summary>
        /// verificar que no hay datos erroneos
        /// </summary>
        public bool ExistenDatosErroneos()
        {
            // Returns true only when the name is blank after trimming, and in that case also sets
            // the error properties the view shows. A null Nombre throws.
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            if (string.IsNullOrEmpty(Nombre.Trim()))
            {
                ErrorTypeNombre = "Error";
                ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                return true;
            }
            return false;
        }

        public void LimpiarErrores()
        {
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
        }
        /// <summary>
        /// Cargar Items de TagsValores
        /// </summary>
        public void cargarItemsTagsValores()
        {
            try
            {                
                // Subscribers see the current list before it is replaced. Before the first load,
                // that list is still null.
                if (StoreTagsSelectedValues != null)
                {
                    StoreTagsSelectedValues(this.ItemsTagsValores, new EventArgs());
                }
                // While another request keeps IsBusy set, the reload is skipped entirely, so the
                // tag list is not refreshed by that call.
                if (!IsBusy)
                {
                    IsBusy = true;
                    // leemos el tag:001 con los valores, esto nos preparará los tags que se pueden tener seleccionados
                    BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new System.Action(() =>
            {
                try
                {
                    // The list is replaced only when the tag type comes back with at least one
                    // value. Otherwise the previous list and selections stay as they were.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tag = clientEventArgs.LoadResult<TagTipo>();

                        if (tag != null && tag.Valores.Count > 0)
                        {
                            _itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (TagTipoValor Valor in tag.Valores)
                            {
                                _itemsTagsValores.Add(new KeyValuePair<long, string>(Valor.IdTagValor, Valor.Nombre));
                            }
                            // The field is filled first, then assigned through the property, so
                            // bindings get one change notification for the complete list.
                            ItemsTagsValores = _itemsTagsValores;


                            if (OnNotifyComplete != null)
                            {
                                OnNotifyComplete(this.ItemsTagsValores, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        // A returned exception is rethrown so the catch below clears IsBusy and
                        // reports it through InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }

                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Añadir tags seleccionados al diccionario de tags seleccionados
        /// </summary>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(CrmContacto crmContacto)
        {
            //nos aseguramos de que el diccionario esté vacío
            diccTagsValoresSeleccionados.Clear();
            
            // Only the first tag type is read. Precondition: TagsTipos has at least one entry with
            // a non-null Tags. Values are stored as empty strings because only the keys are used,
            // and a repeated IdTagValor makes Dictionary.Add throw ArgumentException.
            CrmContactosTagTipo c = crmContacto.TagsTipos[0];
            if (c.Tags.Count > 0)
            {
                foreach (CrmContactosTagTipoValor tag in c.Tags)
                {
                    diccTagsValoresSeleccionados.Add(tag.IdTagValor, string.Empty);
                }
            }
        }
        /// <summary>
        /// Carga las etiquetas (nuevas, no las que había de serie en el objeto)
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            // elimina todos los tags
            objCRMContacto.TagsTipos = new BusinessContainer<CrmContactosTagTipo>();

            // Crea el TagTipo
            CrmContactosTagTipo tag = new CrmContactosTagTipo();
            // Every existing tag type on the contact is dropped and replaced by one type 1 entry
            // for ENTIDAD, keyed by the contact's Codigo. Tag values are added only when a
            // StoreTagsSelectedValues handler is attached; with none, the contact keeps an empty
            // tag type.
            tag.Codigo = objCRMContacto.Codigo;
            tag.Entidad = ENTIDAD;
            tag.IdTagTipo = 1;
            
            // creamos el diccionario interno del codigo del contacto
            tag.Tags = new BusinessContainer<CrmContactosTagTipoValor>();
            // lo añadimos
            objCRMContacto.TagsTipos.Add(tag);

            // cargamos las selecciones hacia el contacto
            if (StoreTagsSelectedValues != null)
            {
                // The handler runs before the dictionary is read, so keys it writes into the
                // public dictionary are included.
                this.StoreTagsSelectedValues(this.ItemsTagsValores, new EventArgs());
            
                // cargamos en el objeto del contacto los tags seleccionados
                if (diccTagsValoresSeleccionados.Count > 0)
                {
                    // Each key becomes one value record that copies Codigo, Entidad and IdTagTipo
                    // from the new tag type. Example: keys 4 and 9 give two records with
                    // IdTagValor 4 and 9, both under IdTagTipo 1.
                    foreach (long IdTagValorInicial in diccTagsValoresSeleccionados.Keys)
                    {
                        // añadimos el valor interno
                        CrmContactosTagTipoValor tagValor = new CrmContactosTagTipoValor();
                        tagValor.Codigo = objCRMContacto.Codigo;
                        tagValor.Entidad = this.objCRMContacto.TagsTipos[0].Entidad;
                        tagValor.IdTagTipo = this.objCRMContacto.TagsTipos[0].IdTagTipo;
                        tagValor.IdTagValor = IdTagValorInicial;

                        // añadimos al container
                        tag.Tags.Add(tagValor);
                    }
                }
            }
        }
                
        public TagTipo crearTagTipo(long idtagtipo, string nombre, Boolean editable)
        {
            // The new tag type is always created under this class's entity key.
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }
        
        public void etiquetasCambiadas()
        {            
            // Tag edits change no bound property, so the contact is marked Modified explicitly.
            objCRMContacto.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified;
        }

        public void CargarCuenta()
        {
            try
            {
                IsBusy = true;

                // The active account id from IdCuenta is sent, and the result reaches
                // ehCargarCuenta through readCrmCuentaCallback.
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback,
                    null, IdCuenta);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }

        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The result is handled on the UI thread. As in the accounts grid, a non-fault
            // exception becomes null after the as-cast, and the catch still shows the translated
            // read error.
            UiThread.BeginInvoke(new System.Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        
                        
                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(cuenta, clientEventArgs);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            }));
        }
    }
}
