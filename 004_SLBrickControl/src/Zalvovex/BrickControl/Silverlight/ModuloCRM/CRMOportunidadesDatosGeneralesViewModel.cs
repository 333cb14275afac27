/*
 * Holds the general data of one CRM opportunity for a data-bound form. Most properties read and
 * write the single shared CrmOportunidades object and raise change notifications. Cargar swaps in
 * an existing record, copies its five class ids into UcCodeDescription.Session, re-notifies the
 * bindings and seeds the selected-tag dictionary from the record. Nuevo swaps in a blank record,
 * defaults the classification and reloads the tag list. Tag values and the linked account arrive
 * asynchronously from BrickControlService callbacks. cargarTagsSeleccionadasEnObjeto turns the
 * selected-tag dictionary back into the record's TagsTipos.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.Silverlight.Busquedas;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    /// <summary>
    /// Validation state is kept for two fields only, the name and the classification. Each has an
    /// error type string ("Error" or empty) and a translated message that the view can bind to.
    /// </summary>
    public class CRMOportunidadesDatosGeneralesViewModel : ViewModelBase
    {
        

        /// <summary>
        /// Every forwarding property reads and writes whatever instance this field holds at that
        /// moment. Cargar and Nuevo replace it, and then raise OnPropertyChanged themselves so the
        /// bindings re-read the new values.
        /// </summary>
        public CrmOportunidades objOportunidades = new CrmOportunidades();
        public event EventHandler ehRefrescarTitulo;
        /// <summary>
        /// This is a public delegate field, not an event. readCrmCuentaCallback invokes it with the
        /// loaded CrmCuentas as sender and the raw service arguments.
        /// </summary>
        public EventHandler ehCargarCuenta;
        /// <summary>
        /// This entity key is sent to ReadTagTipo and is stamped on every tag type built by
        /// crearTagTipo and cargarTagsSeleccionadasEnObjeto.
        /// </summary>
        private const string ENTIDAD = "CRMOPPORTUNITY";
        /// <summary>
        /// Holds id/name pairs of tag values. readTagTipoCallback replaces it only when the service
        /// returns at least one value.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
        private KeyValuePair<long, string> _selectionComboTags;
        /// <summary>
        /// The constructor and Nuevo reset this flag to false directly, without raising
        /// TagsEditados.
        /// </summary>
        private bool _tagsEditados;
        /// <summary>
        /// Only the keys matter: they are the selected tag value ids, and every value is
        /// String.Empty. cargaDiccionarioTagsSeleccionadosObjetoInicial fills it and
        /// cargarTagsSeleccionadasEnObjeto reads it.
        /// </summary>
        public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();
        private long _idCuenta;

        public bool cargando;

        /// <summary>
        /// No handler can be attached to StoreTagsSelectedValues yet at this point, so here
        /// cargarItemsTagsValores only starts the ReadTagTipo request.
        /// </summary>
        public CRMOportunidadesDatosGeneralesViewModel()
        {
            objOportunidades = new CrmOportunidades();  
            cargarItemsTagsValores();
            _tagsEditados = false;
        }

        /// <summary>
        /// Raised with ItemsTagsValores as sender in two places: at the end of Cargar, and when a
        /// non-empty tag list arrives in readTagTipoCallback.
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;
        /// <summary>
        /// Raised with the current ItemsTagsValores as sender in two places. It fires before the
        /// tag list is requested again, and before the selected-tag dictionary is read into the
        /// record.
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;

        public Int64 IdOportunidad 
        {
            get
            {
                return objOportunidades.IdOportunidad;
            }
            set
            {
                objOportunidades.IdOportunidad = value;
                OnPropertyChanged("IdOportunidad");
            }
        }

        public string Nombre 
        {
            get
            {
                return objOportunidades.Nombre;
            }
            set
            {
                // The value is trimmed before it is checked and stored, so " Acme " is saved as
                // "Acme" and "   " becomes empty and is flagged. A null value throws at Trim.
                value = value.Trim();
                // Both error fields are cleared first. A valid value therefore also removes an
                // error left by an earlier input.
                ErrorTypeNombre = "";
                ErrorNombre = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                }
                else
                {
                    ErrorNombre = string.Empty;
                }
                objOportunidades.Nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public Int64 IdCuenta
        {
            get
            {
                return objOportunidades.Cliente_IdCuenta;
            }
            set
            {
                // The getter reads Cliente_IdCuenta from the record, not _idCuenta. CargarCuenta
                // sends that record value to the service.
                _idCuenta = value;
                objOportunidades.Cliente_IdCuenta = value;
                OnPropertyChanged("IdCuenta");
            }
        }

        public string IdCuentaTipo 
        {
            get
            {
                return objOportunidades.IdCuentaTipo;
            }
            set
            {
                objOportunidades.IdCuentaTipo = value;
                OnPropertyChanged("IdCuentaTipo");
            }
        }

        public string Responsable
        {
            get { return objOportunidades.Responsable; }
            set { objOportunidades.Responsable = value; OnPropertyChanged("Responsable"); }
        }

        public string Asignada
        {
            get { return objOportunidades.Asignada; }
            set { objOportunidades.Asignada = value; OnPropertyChanged("Asignada"); }
        }
        
        public DateTime FechaCreacion 
        {
            get { return objOportunidades.FechaCreacion; }
            set { objOportunidades.FechaCreacion = value; OnPropertyChanged("FechaCreacion"); }
        }

        public DateTime FechaEntrega 
        {
            get { return objOportunidades.FechaEntrega; }
            set { objOportunidades.FechaEntrega = value; OnPropertyChanged("FechaEntrega"); }
        }

        /// <summary>
        /// Exposed as text: the getter formats with DateTime.ToString and the current culture. The
        /// setter uses DateTime.Parse, which throws FormatException on text it cannot read.
        /// </summary>
        public string FechaAlta
        {
            get { return objOportunidades.FechaAlta.ToString(); }
            set { objOportunidades.FechaAlta = DateTime.Parse(value);OnPropertyChanged("FechaAlta"); }
        }

        public string CreadoPor
        {
            // Binds the record's Usuario field under the name CreadoPor.
            get { return objOportunidades.Usuario; }
            set { objOportunidades.Usuario = value; OnPropertyChanged("CreadoPor"); }
        }

        public decimal ImporteOferta
        {
            get { return objOportunidades.ImporteOferta; }
            set { objOportunidades.ImporteOferta = value; OnPropertyChanged("ImporteOferta"); }
        }

        public string IdMonedaOferta
        {
            get { return objOportunidades.IdMonedaOferta; }
            set { objOportunidades.IdMonedaOferta = value; OnPropertyChanged("IdMonedaOferta"); }
        }

        public decimal CostoReferencia
        {
            get { return objOportunidades.CostoReferencia; }
            set { objOportunidades.CostoReferencia = value; OnPropertyChanged("CostoReferencia"); }
        }

        public decimal CalculoBaja
        {
            get { return objOportunidades.CalculoBaja; }
            set { objOportunidades.CalculoBaja = value; OnPropertyChanged("CalculoBaja"); }
        }

        public int Probabilidad
        {
            get { return objOportunidades.Probabilidad; }
            set { objOportunidades.Probabilidad = value; OnPropertyChanged("Probabilidad"); }
        }

        public DateTime FechaEstimadaCierre
        {
            get { return objOportunidades.FechaEstimadaCierre; }
            set { objOportunidades.FechaEstimadaCierre = value; OnPropertyChanged("FechaEstimadaCierre"); }
        }

        public long Estado
        {
            get { return objOportunidades.Estado; }
            set { objOportunidades.Estado = value; OnPropertyChanged("Estado"); }
        }

        KeyValuePair<string, string> _CLASIFICACIONSELECTEDVALUE;

        /// <summary>
        /// The getter rebuilds the pair from Clasificacion on every read, with the raw code as both
        /// key and value. For example, "Warm" gives ("Warm", "Warm"). The setter keeps only Key and
        /// assigns it through Clasificacion, so the required-field check runs.
        /// </summary>
        public KeyValuePair<string, string> CLASIFICACIONSELECTEDVALUE
        {
            get
            {
                _CLASIFICACIONSELECTEDVALUE = new KeyValuePair<string, string>(Clasificacion, Clasificacion);
                return _CLASIFICACIONSELECTEDVALUE;
            }
            set
            {
                _CLASIFICACIONSELECTEDVALUE = value;
                Clasificacion = value.Key;
                OnPropertyChanged("CLASIFICACIONSELECTEDVALUE");
            }
        }

        int _CLASIFICACIONSELECTEDINDEX;
        /// <summary>
        /// The index is only stored and notified here. Nuevo sets it to 0.
        /// </summary>
        public int CLASIFICACIONSELECTEDINDEX
        {
            get
            {
                return _CLASIFICACIONSELECTEDINDEX;
            }
            set
            {
                _CLASIFICACIONSELECTEDINDEX = value;
                OnPropertyChanged("CLASIFICACIONSELECTEDINDEX");
            }
        }



        public string Clasificacion
        {
            get
            {
                return objOportunidades.Clasificacion;
            }
            set
            {
                // This check is not trimmed, unlike Nombre. Null or "" is flagged here, but "  "
                // passes, and only DataOk catches it later. Its error state is kept in the
                // Situacion fields.
                ErrorTypeSituacion = "";
                ErrorSituacion = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeSituacion = "Error";
                    ErrorSituacion = Utility.Translator.Translate("Campo obligatorio");
                }
                else
                {
                    ErrorSituacion = string.Empty;
                }
                objOportunidades.Clasificacion = value;
                OnPropertyChanged("Clasificacion");
            }
        }

        public string Producto
        {
            get
            {
                return objOportunidades.Producto;
            }
            set
            {
                objOportunidades.Producto = value;
                OnPropertyChanged("Producto");
            }
        }

        public string Referencia1
        {
            get
            {
                return objOportunidades.Referencia1;
            }
            set
            {
                objOportunidades.Referencia1 = value;
                OnPropertyChanged("Referencia1");
            }
        }

        public string Referencia2
        {
            get
            {
                return objOportunidades.Referencia2;
            }
            set
            {
                objOportunidades.Referencia2 = value;
                OnPropertyChanged("Referencia2");
            }
        }

        public string Referencia3
        {
            get
            {
                return objOportunidades.Referencia3;
            }
            set
            {
                objOportunidades.Referencia3 = value;
                OnPropertyChanged("Referencia3");
            }
        }

        public string Referencia4
        {
            get
            {
                return objOportunidades.Referencia4;
            }
            set
            {
                objOportunidades.Referencia4 = value;
                OnPropertyChanged("Referencia4");
            }
        }

        public string Descripcion
        {
            get
            {
                return objOportunidades.Descripcion;
            }
            set
            {
                objOportunidades.Descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }

        public Int64 IdOrigenDato
        {
            get
            {
                return objOportunidades.IdOrigenDato;
            }
            set
            {
                objOportunidades.IdOrigenDato = value;
                OnPropertyChanged("IdOrigenDato");
            }
        }

        public bool Activo
        {
            get
            {
                return objOportunidades.Activo;
            }
            set
            {
                objOportunidades.Activo = value;
                OnPropertyChanged("Activo");
            }
        }

        public string IdOportunidadClase1
        {
            get
            {
                return objOportunidades.IdOportunidadClase1;
            }
            set
            {
                // A value equal to the current one changes nothing and raises nothing. A new value
                // clears the matching sub-class, because that sub-class belongs to the old class.
                // A null value throws at Equals. The same pattern repeats for classes 2 to 5.
                if (!value.Equals(objOportunidades.IdOportunidadClase1))
                {
                    objOportunidades.IdOportunidadClase1 = value;
                    IdOportunidadClase1Sub = string.Empty;                
                    OnPropertyChanged("IdOportunidadClase1");
                }
            }
        }

        public string IdOportunidadClase2
        {
            get
            {
                return objOportunidades.IdOportunidadClase2;
            }
            set
            {
                if (!value.Equals(objOportunidades.IdOportunidadClase2))
                {
                    objOportunidades.IdOportunidadClase2 = value;
                    IdOportunidadClase2Sub = string.Empty;                    
                    OnPropertyChanged("IdOportunidadClase2");
                }
            }
        }

        public string IdOportunidadClase3
        {
            get
            {
                return objOportunidades.IdOportunidadClase3;
            }
            set
            {
                if (!value.Equals(objOportunidades.IdOportunidadClase3))
                {
                    objOportunidades.IdOportunidadClase3 = value;
                    IdOportunidadClase3Sub = string.Empty;                    
                    OnPropertyChanged("IdOportunidadClase3");
                }
            }
        }

        public string IdOportunidadClase4
        {
            get
            {
                return objOportunidades.IdOportunidadClase4;
            }
            set
            {
                if (!value.Equals(objOportunidades.IdOportunidadClase4))
                {
                    objOportunidades.IdOportunidadClase4 = value;
                    IdOportunidadClase4Sub = string.Empty;                    
                    OnPropertyChanged("IdOportunidadClase4");
                }
            }
        }

        public string IdOportunidadClase5
        {
            get
            {
                return objOportunidades.IdOportunidadClase5;
            }
            set
            {
                if (!value.Equals(objOportunidades.IdOportunidadClase5))
                {
                    objOportunidades.IdOportunidadClase5 = value;
                    IdOportunidadClase5Sub = string.Empty;                    
                    OnPropertyChanged("IdOportunidadClase5");
                }
            }
        }

        public string IdOportunidadClase1Sub
        {
            get
            {
                return objOportunidades.IdOportunidadClase1Sub;
            }
            set
            {
                objOportunidades.IdOportunidadClase1Sub = value;
                OnPropertyChanged("IdOportunidadClase1Sub");
            }
        }

        public string IdOportunidadClase2Sub
        {
            get
            {
                return objOportunidades.IdOportunidadClase2Sub;
            }
            set
            {
                objOportunidades.IdOportunidadClase2Sub = value;
                OnPropertyChanged("IdOportunidadClase2Sub");
            }
        }

        public string IdOportunidadClase3Sub
        {
            get
            {
                return objOportunidades.IdOportunidadClase3Sub;
            }
            set
            {
                objOportunidades.IdOportunidadClase3Sub = value;
                OnPropertyChanged("IdOportunidadClase3Sub");
            }
        }

        public string IdOportunidadClase4Sub
        {
            get
            {
                return objOportunidades.IdOportunidadClase4Sub;
            }
            set
            {
                // An empty string is stored as "0" instead. So changing IdOportunidadClase4 leaves
                // "0" in this sub-class, while the other four sub-classes are left as "".
                if (value == "")
                {
                    objOportunidades.IdOportunidadClase4Sub = "0";
                }
                else
                {
                    objOportunidades.IdOportunidadClase4Sub = value;
                }
                OnPropertyChanged("IdOportunidadClase4Sub");
            }
        }

        public string IdOportunidadClase5Sub
        {
            get
            {
                return objOportunidades.IdOportunidadClase5Sub;
            }
            set
            {
                objOportunidades.IdOportunidadClase5Sub = value;
                OnPropertyChanged("IdOportunidadClase5Sub");
            }
        }

        private string _ErrorSituacion;
        public string ErrorSituacion
        {
            get
            {
                return _ErrorSituacion;
            }
            set
            {
                _ErrorSituacion = value;
                OnPropertyChanged("ErrorSituacion");
            }
        }
        private string _ErrorNombre;
        public string ErrorNombre
        {
            get
            {
                return _ErrorNombre;
            }
            set
            {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }
        private string _ErrorTypeSituacion;
        public string ErrorTypeSituacion
        {
            get
            {
                return _ErrorTypeSituacion;
            }
            set
            {
                _ErrorTypeSituacion = value;
                OnPropertyChanged("ErrorTypeSituacion");
            }
        }
        private string _ErrorTypeNombre;
        public string ErrorTypeNombre
        {
            get
            {
                return _ErrorTypeNombre;
            }
            set
            {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }

        /// <summary>
        /// readTagTipoCallback assigns this property with the collection it has just filled, so
        /// bound lists are notified once the whole list is built.
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
        {
            get
            { return this._itemsTagsValores; }

            set
            {
                this._itemsTagsValores = value;
                OnPropertyChanged("ItemsTagsValores");
            }
        }

        public KeyValuePair<long, string> SelectionComboTags
        {
            get { return _selectionComboTags; }
            set
            {
                this._selectionComboTags = value;
                OnPropertyChanged("SelectionComboTags");
            }
        }

        public bool TagsEditados
        {
            get { return this._tagsEditados; }
            set { this._tagsEditados = value; OnPropertyChanged("TagsEditados"); }
        }

        /// <summary>
        /// The incoming record is loaded without running any property setter. Because of that, no
        /// validation errors are raised for the values it already holds.
        /// </summary>
        public void Cargar(CrmOportunidades objOportunidades)
        {
            cargando = true;
            LimpiarErrores();

            // Each class id of the incoming record is written to the shared
            // UcCodeDescription.Session under CrmOpoClase1 to CrmOpoClase5. The key is added on
            // the first load and overwritten on later loads. This happens before the record
            // replaces the current one.
            if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
            {
                UcCodeDescription.Session.Add("CrmOpoClase1", objOportunidades.IdOportunidadClase1.ToString());
            }
            else
            {
                UcCodeDescription.Session["CrmOpoClase1"] = objOportunidades.IdOportunidadClase1.ToString();
            }
            if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
            {
                UcCodeDescription.Session.Add("CrmOpoClase2", objOportunidades.IdOportunidadClase2.ToString());
            }
            else
            {
                UcCodeDescription.Session["CrmOpoClase2"] = objOportunidades.IdOportunidadClase2.ToString();
            }
            if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
            {
                UcCodeDescription.Session.Add("CrmOpoClase3", objOportunidades.IdOportunidadClase3.ToString());
            }
            else
            {
                UcCodeDescription.Session["CrmOpoClase3"] = objOportunidades.IdOportunidadClase3.ToString();
            }
            if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
            {
                UcCodeDescription.Session.Add("CrmOpoClase4", objOportunidades.IdOportunidadClase4.ToString());
            }
            else
            {
                UcCodeDescription.Session["CrmOpoClase4"] = objOportunidades.IdOportunidadClase4.ToString();
            }
            if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
            {
                UcCodeDescription.Session.Add("CrmOpoClase5", objOportunidades.IdOportunidadClase5.ToString());
            }
            else
            {
                UcCodeDescription.Session["CrmOpoClase5"] = objOportunidades.IdOportunidadClase5.ToString();
            }

            // The field is swapped directly and each binding is then re-notified by name.
            this.objOportunidades = objOportunidades;

            OnPropertyChanged("Nombre");
            OnPropertyChanged("Responsable");
            OnPropertyChanged("IdCuenta");
            OnPropertyChanged("Asignada");
            OnPropertyChanged("FechaCreacion");
            OnPropertyChanged("FechaEntrega");
            OnPropertyChanged("FechaAlta");
            OnPropertyChanged("CreadoPor");
            OnPropertyChanged("ImporteOferta");
            OnPropertyChanged("IdMonedaOferta");
            OnPropertyChanged("CostoReferencia");
            OnPropertyChanged("CalculoBaja");
            OnPropertyChanged("Probabilidad");
            OnPropertyChanged("FechaEstimadaCierre");
            OnPropertyChanged("Estado");

            // The combo's selection property is notified instead of Clasificacion. Its getter
            // rebuilds the pair from the new record's classification.
            OnPropertyChanged("CLASIFICACIONSELECTEDVALUE");


            OnPropertyChanged("Producto");
            OnPropertyChanged("Referencia1");
            OnPropertyChanged("Referencia2");
            OnPropertyChanged("Referencia3");
            OnPropertyChanged("Referencia4");
            OnPropertyChanged("Descripcion");
            OnPropertyChanged("IdOrigenDato");
            OnPropertyChanged("Activo");
            OnPropertyChanged("IdOportunidadClase1");
            OnPropertyChanged("IdOportunidadClase2");
            OnPropertyChanged("IdOportunidadClase3");
            OnPropertyChanged("IdOportunidadClase4");
            OnPropertyChanged("IdOportunidadClase5");
            OnPropertyChanged("IdOportunidadClase1Sub");
            OnPropertyChanged("IdOportunidadClase2Sub");
            OnPropertyChanged("IdOportunidadClase3Sub");
            OnPropertyChanged("IdOportunidadClase4Sub");
            OnPropertyChanged("IdOportunidadClase5Sub");
            // The selected-tag dictionary is seeded from the record before OnNotifyComplete fires.
            // Handlers therefore see the dictionary already filled.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(objOportunidades);
            if (OnNotifyComplete != null)
            {
                OnNotifyComplete(ItemsTagsValores, new EventArgs());
            }
            // The record is marked Unchanged last, after all notifications. A loaded record starts
            // out unmodified until etiquetasCambiadas or other code changes its state.
            this.objOportunidades.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Unlike Cargar, this does not write the class ids to UcCodeDescription.Session, does not
        /// set cargando, and does not touch the selected-tag dictionary.
        /// </summary>
        public void Nuevo(CrmOportunidades objOportunidades)
        {
            LimpiarErrores();

            this.objOportunidades = objOportunidades;

            OnPropertyChanged("Nombre");
            OnPropertyChanged("IdCuenta");
            OnPropertyChanged("Responsable");
            OnPropertyChanged("Asignada");
            OnPropertyChanged("FechaCreacion");
            OnPropertyChanged("FechaEntrega");
            OnPropertyChanged("FechaAlta");
            OnPropertyChanged("CreadoPor");
            OnPropertyChanged("ImporteOferta");
            OnPropertyChanged("IdMonedaOferta");
            OnPropertyChanged("CostoReferencia");
            OnPropertyChanged("CalculoBaja");
            OnPropertyChanged("Probabilidad");
            OnPropertyChanged("FechaEstimadaCierre");
            OnPropertyChanged("Estado");

            
            OnPropertyChanged("Producto");
            OnPropertyChanged("Referencia1");
            OnPropertyChanged("Referencia2");
            OnPropertyChanged("Referencia3");
            OnPropertyChanged("Referencia4");
            OnPropertyChanged("Descripcion");
            OnPropertyChanged("IdOrigenDato");
            OnPropertyChanged("Activo");
            OnPropertyChanged("IdOportunidadClase1");
            OnPropertyChanged("IdOportunidadClase2");
            OnPropertyChanged("IdOportunidadClase3");
            OnPropertyChanged("IdOportunidadClase4");
            OnPropertyChanged("IdOportunidadClase5");
            OnPropertyChanged("IdOportunidadClase1Sub");
            OnPropertyChanged("IdOportunidadClase2Sub");
            OnPropertyChanged("IdOportunidadClase3Sub");
            OnPropertyChanged("IdOportunidadClase4Sub");
            OnPropertyChanged("IdOportunidadClase5Sub");

            // The classification list is re-notified and the first entry is selected. The code
            // "Hot" is then assigned through the validating setter, which clears the Situacion
            // error.
            OnPropertyChanged("CLASIFICACIONSOURCE");
            CLASIFICACIONSELECTEDINDEX = 0;
            Clasificacion = "Hot";
            // This reloads the tag list, but only if no other request has IsBusy set. Otherwise
            // the reload is skipped, not queued.
            cargarItemsTagsValores();
            _tagsEditados = false;
            // The state is reset after the default classification was written, so the new record
            // starts as Unchanged.
            this.objOportunidades.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Only the error type and message strings are cleared. The field values stay as they are.
        /// </summary>
        public void LimpiarErrores()
        {
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            ErrorTypeSituacion = string.Empty;
            ErrorSituacion = string.Empty;
        }

        /// <summary>
        /// Returns true when both required fields pass. Both checks always run, so both errors can
        /// show at once. For example, Nombre "  " with Clasificacion "Cold" sets only the name
        /// error and returns false. A null Nombre or Clasificacion throws at Trim.
        /// </summary>
        public bool DataOk()
        {
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            bool valor = false;

            if (string.IsNullOrEmpty(Nombre.Trim()))
            {
                ErrorTypeNombre = "Error";
                ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                // valor records that a check failed, so true here makes the method return false.
                valor = true;
            }
            ErrorTypeSituacion = string.Empty;
            ErrorSituacion = string.Empty;

            if (string.IsNullOrEmpty(Clasificacion.Trim()))
            {
                ErrorTypeSituacion = "Error";
                ErrorSituacion = Utility.Translator.Translate("Campo obligatorio");
                valor = true;
            }

            if (valor)
            {
                return false;
            }

            return true;
        }

        ObservableCollection<KeyValuePair<string, string>> _CLASIFICACIONSOURCE;
        public ObservableCollection<KeyValuePair<string, string>> CLASIFICACIONSOURCE
        {
            get
            {
                return _CLASIFICACIONSOURCE;
            }
            set
            {
                _CLASIFICACIONSOURCE = value;
                OnPropertyChanged("CLASIFICACIONSOURCE");
            }
        }

        /// <summary>
        /// Builds the fixed list of three classification codes: Hot, Warm and Cold. Each key is the
        /// code stored on the record, and each value is its translated label for display.
        /// </summary>
        public void loadClasificacion()
        {
            try { 
                    ObservableCollection<KeyValuePair<string, string>> source = new ObservableCollection<KeyValuePair<string, string>>();

                    source.Add(new KeyValuePair<string, string>("Hot", Utility.Translator.Translate("Hot")));
                    source.Add(new KeyValuePair<string, string>("Warm", Utility.Translator.Translate("Warm")));
                    source.Add(new KeyValuePair<string, string>("Cold", Utility.Translator.Translate("Cold")));
                    CLASIFICACIONSOURCE = source;
            }
            catch
            {
                IsBusy = false;
                
            }
        }

        /// <summary>
        /// Starts an asynchronous read of the account whose id is the record's Cliente_IdCuenta.
        /// The result is handled in readCrmCuentaCallback. A failure while starting the request
        /// clears IsBusy and sets the error message.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {

                IsBusy = true;
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, IdCuenta);
                 
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }

        /// <summary>
        /// The reply is handled on the UI thread, and IsBusy is cleared before the result is
        /// inspected.
        /// </summary>
        private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    // An exception returned by the service is cast to FaultException and thrown.
                    // Any other exception type makes the cast itself throw InvalidCastException.
                    // Both cases end in the same catch and show the same "Error al leer Cuenta"
                    // message.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var cuenta = clientEventArgs.LoadResult<CrmCuentas>();

                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(cuenta, clientEventArgs);
                        }

                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            });
        }

        /// <summary>
        /// StoreTagsSelectedValues is raised with the current list before the new request starts.
        /// The request is sent only when IsBusy is false. IsBusy is shared with CargarCuenta, so a
        /// pending account read suppresses this reload.
        /// </summary>
        public void cargarItemsTagsValores()
        {
            try
            {

                if (StoreTagsSelectedValues != null)
                {
                    this.StoreTagsSelectedValues(this.ItemsTagsValores,new EventArgs());
                }

                if (!IsBusy)
                {
                    IsBusy = true;
                    // The last argument, 1, is the same tag type id that
                    // cargarTagsSeleccionadasEnObjeto assigns to IdTagTipo.
                    BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null,
                       ENTIDAD, 1);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// When the service returns no tag type, or one with zero values, the previous list is kept
        /// and OnNotifyComplete is not raised. IsBusy is cleared on every path.
        /// </summary>
        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var tagTipo = clientEventArgs.LoadResult<TagTipo>();

                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            
                            _itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();
                            foreach (TagTipoValor tag in tagTipo.Valores)
                            {
                                _itemsTagsValores.Add(new KeyValuePair<long, string>(tag.IdTagValor, tag.Nombre));
                            }

                            ItemsTagsValores = _itemsTagsValores; 

                            if (OnNotifyComplete != null)
                                {
                                    OnNotifyComplete(ItemsTagsValores, new EventArgs());
                                }


                        }
                    }
                    else
                        throw (Exception)clientEventArgs.ReturnValue;
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }

            });
        }

        /// <summary>
        /// Creates a TagTipo bound to this view model's entity key, with the given id, name and
        /// editable flag.
        /// </summary>
        public TagTipo crearTagTipo(long idtagtipo, String nombre, bool editable)
        {
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }

        /// <summary>
        /// Marks the current record as Modified. Without this call, a change to its tags alone
        /// leaves the state set by Cargar or Nuevo.
        /// </summary>
        public void etiquetasCambiadas()
        {
            objOportunidades.PersistenceState = PersistenceStateEnum.Modified;
        }

        /// <summary>
        /// The dictionary is cleared and then refilled with the tag value ids of the record's first
        /// tag type only. TagsTipos must hold at least one entry, or the index throws. A repeated
        /// IdTagValor makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(CrmOportunidades crmOportunidades)
        {
            this.diccTagsValoresSeleccionados.Clear();

            CrmOportunidadesTagTipo tagsTipo = crmOportunidades.TagsTipos[0];

                if (tagsTipo.Tags.Count > 0)
                {
                    foreach (CrmOportunidadesTagTipoValor tagValor in tagsTipo.Tags)
                    {
                        this.diccTagsValoresSeleccionados.Add(tagValor.IdTagValor, String.Empty);
                    }
                }
        }

        /// <summary>
        /// TagsTipos is replaced with one new tag type: entity ENTIDAD, type 1, with the record's
        /// id and version. Tag values are added only when StoreTagsSelectedValues has a handler.
        /// With no handler, the record ends up with one tag type and no values.
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            objOportunidades.TagsTipos = new BusinessContainer<CrmOportunidadesTagTipo>();
            CrmOportunidadesTagTipo tagsTipo = new CrmOportunidadesTagTipo();
            tagsTipo.IdOportunidad = this.objOportunidades.IdOportunidad;
            tagsTipo.IdOportunidadVersion = this.objOportunidades.IdOportunidadVersion;
            tagsTipo.Entidad = ENTIDAD;
            tagsTipo.IdTagTipo = 1;
            tagsTipo.Tags = new BusinessContainer<CrmOportunidadesTagTipoValor>();
            objOportunidades.TagsTipos.Add(tagsTipo);



            if (StoreTagsSelectedValues != null)
            {
                this.StoreTagsSelectedValues(this.ItemsTagsValores, new EventArgs());



                // Each dictionary key becomes one tag value on the new tag type. For example, keys
                // {5, 9} produce two values with IdTagValor 5 and 9. Entity and type are copied
                // from TagsTipos[0], the entry added just above.
                if (this.diccTagsValoresSeleccionados.Count > 0)
                {
                    foreach (long idTag in this.diccTagsValoresSeleccionados.Keys)
                    {
                        CrmOportunidadesTagTipoValor tagValor = new CrmOportunidadesTagTipoValor();
                        tagValor.IdOportunidad = objOportunidades.IdOportunidad;
                        tagValor.IdOportunidadVersion = objOportunidades.IdOportunidadVersion;
                        tagValor.Entidad = this.objOportunidades.TagsTipos[0].Entidad;
                        tagValor.IdTagTipo = this.objOportunidades.TagsTipos[0].IdTagTipo;
                        tagValor.IdTagValor = idTag;
                        tagsTipo.Tags.Add(tagValor);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the account type on the record and notifies IdCuentaTipo, just as the public
        /// property setter does.
        /// </summary>
        internal void EstablecerTipoCuenta(string valor)
        {
            objOportunidades.IdCuentaTipo = valor;
            OnPropertyChanged("IdCuentaTipo");
        }
    }
}
