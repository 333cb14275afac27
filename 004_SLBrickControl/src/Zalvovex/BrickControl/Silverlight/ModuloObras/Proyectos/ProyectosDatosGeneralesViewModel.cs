/*
 * View model behind a project's general-data form: it exposes the fields of a single ObraBCtl as
 * bindable properties and sets error texts and IsEnabled flags as values change. CargarProyecto
 * binds an existing project and NuevoProyecto a new one; both swap in the caller's object,
 * re-raise PropertyChanged for each field, fill the two budget lists and restore or reset the
 * combo selections. The date setters form a chain: presentation first, then either adjudication or
 * rejection, then start, finish and final billing. Clearing presentation, adjudication, start or
 * finish resets the later dates to DateTime.MinValue and disables their inputs, and ValidarFechas
 * and ExistenDatosErroneos check that no set date precedes the one before it. Delegation combos
 * are rebuilt from the chosen company or client. Tag values are fetched asynchronously from the
 * service and exchanged with the view through the StoreTagsSelectedValues and OnNotifyComplete
 * events and the diccTagsValoresSeleccionados dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Utility;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    /// <summary>
    /// Every data property reads and writes straight through objObraBCtl, so replacing that object
    /// is what changes the form's content. The view only learns of the change because
    /// CargarProyecto and NuevoProyecto then raise PropertyChanged for each property by name.
    /// Presentation-only state such as the IsEnabled flags, the error texts and the combo selection
    /// pairs lives in fields of this class.
    /// </summary>
    public class ProyectosDatosGeneralesViewModel : ViewModelBase
    {
        /// <summary>
        /// Evento que notifica a la forma cuando han terminado de cargar todas las listas desplegables para que pueda refrescarse la cajita correspondiente
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;
        
        /// <summary>
        /// Evento que notifica a la forma cuando se deben almacenar las tags interpretadas como dos diccionarios, uno de key/text y otro de key/value.
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;
        
        /// <summary>
        /// Almacena los seleccionados por Key - value en el diccionario (el value sólo utilizado en controles de tipo Input: Texto o Numérico)
        /// </summary>
        public Dictionary<long,string> diccTagsValoresSeleccionados = new Dictionary<long, string>();
        
        /// <summary>
        /// Backing object for nearly every bound property. The constructor gives it a fresh
        /// ObraBCtl so the getters have something to read before a project is bound; CargarProyecto
        /// and NuevoProyecto replace it with the object they receive, and later setters write to
        /// that object.
        /// </summary>
        private ObraBCtl objObraBCtl;

        public bool CamposNoValidos;
        /// <summary>
        /// Delegation-combo state for the company side. "LOAD" makes RefrescarDelegacionEmpresa
        /// reselect the delegation stored on the object and then switch to "EDIT"; NuevoProyecto
        /// sets "NUEVO". EstadoFormaC plays the same role for the client combo in
        /// RefrescarDelegacionCliente.
        /// </summary>
        private string EstadoFormaE;
        private string EstadoFormaC;

        /// <summary>
        /// Builds the fixed combo lists, selects their first items, reads screen access and starts
        /// the tag load. The first selections already write into the placeholder object:
        /// TipoParteTrabajo becomes "O" and EntradaMedicCertific becomes true.
        /// </summary>
        public ProyectosDatosGeneralesViewModel()
        {
            objObraBCtl = new ObraBCtl();
            
            // Niveles de imputación de la obra.
            _itemsNivelImputacion = new ObservableCollection<KeyValuePair<string, string>>();
            // Each key is the code stored in TipoParteTrabajo and each value the translated label
            // shown in the combo. Index 0, key "O", is the default used here and in NuevoProyecto.
            _itemsNivelImputacion.Add(new KeyValuePair<string, string>("O",Translator.Translate("Proyecto")));
            _itemsNivelImputacion.Add(new KeyValuePair<string, string>("Z", Translator.Translate("Proyecto/Unitario")));
            _itemsNivelImputacion.Add(new KeyValuePair<string, string>("C", Translator.Translate("Proyecto/Capítulo")));
            _itemsNivelImputacion.Add(new KeyValuePair<string, string>("Y", Translator.Translate("Proyecto/Capítulo/Unitario")));
            _itemsNivelImputacion.Add(new KeyValuePair<string, string>("D", Translator.Translate("Proyecto/Capítulo/Unidad de Obra")));
            _itemsNivelImputacion.Add(new KeyValuePair<string, string>("X", Translator.Translate("Proyecto/Capítulo/Unidad de Obra/Unitario")));
            OnPropertyChanged("ItemsNivelImputacion");
            SelectionNivelImputacion = ItemsNivelImputacion[0];

            _itemsCodAut = new ObservableCollection<KeyValuePair<string, string>>();
            // The key reaches the object through SelectionCodAut, where "S" gives
            // EntradaMedicCertific true and "N" gives false. CargarProyecto depends on "S" sitting
            // at index 0 and "N" at index 1.
            _itemsCodAut.Add(new KeyValuePair<string, string>("S", Translator.Translate("Secuencial")));
            _itemsCodAut.Add(new KeyValuePair<string, string>("N", Translator.Translate("Real")));
            OnPropertyChanged("ItemsCodAut");
            SelectionCodAut = ItemsCodAut[0];

            // Each call returns a pair whose nullable Value drives the matching Color property
            // further down. The screen codes are passed through as they are.
            AccesoAResultadoProyecto = UserInfo.HasAccessToScreen("B070600");
            AccesoAAnalisisCostes = UserInfo.HasAccessToScreen("B050109");
            AccesoACalculoRecursos = UserInfo.HasAccessToScreen("B050105");
            AccesoAPlanificacion = UserInfo.HasAccessToScreen("B050110");

            // carga items
            cargarItemsTagsValores();
            // No handler can be attached to StoreTagsSelectedValues while the constructor runs, so
            // the call above only starts the service request. The flag is reset through its field,
            // which raises no PropertyChanged.
            _tagsEditados = false;
        }

        public string Codigo
        {
            get
            {
                return objObraBCtl.Codigo;
            }
            set
            {
                // The value is trimmed before it is stored, so a null value throws here, and
                // leading or trailing spaces never reach the object through this setter.
                value = value.Trim();

                objObraBCtl.Codigo = value;

                base.OnPropertyChanged("Codigo");
            }
        }

        public string CodProyectoText
        {
            get
            {
                return objObraBCtl.ObrCodM;
            }
            set
            {
                // Unlike Codigo and Nombre, this value is stored untrimmed.
                objObraBCtl.ObrCodM = value;
                base.OnPropertyChanged("CodProyectoText");

                // Both error fields are cleared on every assignment and refilled only when the
                // value is null or empty, so an empty code yields a "Warning" rather than an
                // "Error". ExistenDatosErroneos clears this warning through LimpiarErrores and
                // does not set it again.
                ErrorTypeCodProyectoText = string.Empty;
                ErrorCodProyectoText = string.Empty;

                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeCodProyectoText = "Warning";
                    ErrorCodProyectoText = Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        public string Estado
        {
            get
            {
                // The getter translates the raw state code on every read and also stores the
                // translation in AuxEstado, so reading this property writes to the object. The
                // setter stores the value untranslated.
                objObraBCtl.AuxEstado = Translator.Translate(objObraBCtl.Estado);

                return objObraBCtl.AuxEstado;
            }
            set
            {
                objObraBCtl.Estado = value;
                base.OnPropertyChanged("Estado");
            }
        }
        public string Nombre
        {
            get
            {
                return objObraBCtl.Descripcion;
            }

            set
            {
                value = value.Trim();

                objObraBCtl.Descripcion = value;
                base.OnPropertyChanged("Nombre");

                // Unlike CodProyectoText, an empty name is flagged as "Error". The value has
                // already been trimmed, so a name made only of spaces also counts as empty, while
                // a null value throws at the Trim above.
                ErrorTypeNombre = "";
                ErrorNombre = string.Empty;

                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Translator.Translate("Campo obligatorio");
                }
                else
                {
                    ErrorNombre = string.Empty;
                }
            }
        }
        public string Empresa
        {
            get
            {
                return objObraBCtl.Empresa;
            }
            set
            {
                objObraBCtl.Empresa = value;
                base.OnPropertyChanged("Empresa");
            }
        }
        private EmpresaBCtl _ObjetoEmpresa;
        public EmpresaBCtl ObjetoEmpresa
        {
            get
            {
                return _ObjetoEmpresa;
            }
            set
            {
                _ObjetoEmpresa = value;
                base.OnPropertyChanged("ObjetoEmpresa");

                // MonedaCosto follows the company's legal currency only when a company is given.
                // Assigning null keeps the previous currency.
                if (value!=null)
                {
                    MonedaCosto = ObjetoEmpresa.MonedaLegal;
                }

                // Forcing LOAD makes the refresh below, when Empresa is not empty, reselect the
                // delegation whose code is already stored in CodigoDelegacion, or "No
                // especificado" if none matches. That refresh also resets PersistenceState to
                // Unchanged.
                EstadoFormaE = "LOAD";
                RefrescarDelegacionEmpresa();
            }
        }
        private KeyValuePair<int, string> _selempresa;
        public KeyValuePair<int, string> SelectionDelegacionEmpresa
        {
            get
            {
                return _selempresa;
            }
            set
            {
                _selempresa = value;
                // Key 0 is the "No especificado" entry added by RefrescarDelegacionEmpresa, so
                // selecting it stores 0 as the delegation code. A default pair also has key 0.
                objObraBCtl.CodigoDelegacion = _selempresa.Key;
                OnPropertyChanged("SelectionDelegacionEmpresa");
            }
        }

        public int Cliente
        {
            get
            {
                return objObraBCtl.CodigoClientes;
            }
            set
            {
                objObraBCtl.CodigoClientes = value;
                base.OnPropertyChanged("Cliente");
            }
        }
        private ClienteTercerosBCtl _ObjetoCliente;
        public ClienteTercerosBCtl ObjetoCliente
        {
            get
            {
                return _ObjetoCliente;
            }
            set
            {
                _ObjetoCliente = value;
                base.OnPropertyChanged("ObjetoCliente");

                // Same LOAD handshake as ObjetoEmpresa, but against DelegacionCliente. No currency
                // is derived from the client.
                EstadoFormaC = "LOAD";
                RefrescarDelegacionCliente();
            }
        }
        private KeyValuePair<string, string> _selcliente;
        public KeyValuePair<string, string> SelectionDelegacionCliente
        {
            get
            {
                return _selcliente;
            }
            set
            {
                _selcliente = value;
                // An empty-string key is the "No especificado" entry. A default pair has a null
                // key, which is stored as null.
                objObraBCtl.DelegacionCliente = _selcliente.Key;
                OnPropertyChanged("SelectionDelegacionCliente");
            }
        }

        public string BasePrecio
        {
            get
            {
                return objObraBCtl.CodigoBD;
            }
            set
            {
                objObraBCtl.CodigoBD = value;
                base.OnPropertyChanged("BasePrecio");
            }
        }

        private MaestroPrecios _ObjetoMaestroPrecios;
        public MaestroPrecios ObjetoMaestroPrecios
        {
            get
            {
                return _ObjetoMaestroPrecios;
            }
            set
            {
                _ObjetoMaestroPrecios = value;
                base.OnPropertyChanged("ObjetoMaestroPrecios");
            }
        }

        //Número de Expediente de donde pertenece esta obra
        public string NumeroContrato
        {
            get
            {
                return objObraBCtl.NumeroContrato;
            }
            set
            {
                objObraBCtl.NumeroContrato = value;
                base.OnPropertyChanged("NumeroContrato");
            }
        }
        public string Direccion
        {
            get
            {
                return objObraBCtl.Direccion;
            }
            set
            {
                objObraBCtl.Direccion = value;
                base.OnPropertyChanged("Direccion");
            }
        }
        public string Telefono
        {
            get
            {
                return objObraBCtl.Telefono;
            }
            set
            {
                objObraBCtl.Telefono = value;
                base.OnPropertyChanged("Telefono");
            }
        }
        public string Email
        {
            get
            {
                return objObraBCtl.EMail;
            }
            set
            {
                objObraBCtl.EMail = value;
                base.OnPropertyChanged("Email");
            }
        }
        public string WWW
        {
            get
            {
                return objObraBCtl.SitioWeb;
            }
            set
            {
                objObraBCtl.SitioWeb = value;
                base.OnPropertyChanged("WWW");
            }
        }
        public string Fax
        {
            get
            {
                return objObraBCtl.Fax;
            }
            set
            {
                objObraBCtl.Fax = value;
                base.OnPropertyChanged("Fax");
            }
        }
        public string Comentario
        {
            get
            {
                return objObraBCtl.Comentario;
            }
            set
            {
                objObraBCtl.Comentario = value;
                base.OnPropertyChanged("Comentario");
            }
        }

        public Presupuesto SelectionPresupuestoCosto
        {
            get
            {
                return objObraBCtl.PresupuestoCosto;
            }
            set
            {
                objObraBCtl.PresupuestoCosto = value;
                OnPropertyChanged("SelectionPresupuestoCosto");

                // Changing the cost budget can lock or unlock the certification currency, because
                // ValidarMonedaCertificacion compares the TPreCod of the two selected budgets.
                ValidarMonedaCertificacion();
            }
        }
        public string MonedaCosto
        {
            get
            {
                return objObraBCtl.CodigoMonedaEmpresa;
            }
            set
            {
                objObraBCtl.CodigoMonedaEmpresa = value;
                base.OnPropertyChanged("MonedaCosto");
            }
        }
        private Moneda _ObjetoMonedaCosto;
        public Moneda ObjetoMonedaCosto
        {
            get
            {
                return _ObjetoMonedaCosto;
            }
            set
            {
                _ObjetoMonedaCosto = value;
                base.OnPropertyChanged("ObjetoMonedaCosto");
            }
        }
        public string FormaPago
        {
            get
            {
                return objObraBCtl.CodigoFormaPago;
            }
            set
            {
                objObraBCtl.CodigoFormaPago = value;
                base.OnPropertyChanged("FormaPago");
            }
        }

        public Presupuesto SelectionPresupuestoCertificacion
        {
            get
            {
                return objObraBCtl.PresupuestoVenta;
            }
            set
            {
                objObraBCtl.PresupuestoVenta = value;
                OnPropertyChanged("SelectionPresupuestoCertificacion");

                // Validation runs first, so when both budgets share TPreCod the cost currency is
                // already in this budget before the check below. MonedaCertificacion reads
                // ObrMonPC of this same budget. The write is skipped when no budget is selected or
                // the currency is blank, and a null currency would throw at Trim.
                ValidarMonedaCertificacion();

                if (objObraBCtl.PresupuestoVenta != null && !string.IsNullOrEmpty(MonedaCertificacion.Trim()))
                {
                    objObraBCtl.PresupuestoVenta.ObrMonPC = MonedaCertificacion;
                }
            }
        }

        private KeyValuePair<string, string> _selimputacion;
        public KeyValuePair<string, string> SelectionNivelImputacion
        {
            get
            {
                return _selimputacion;
            }
            set
            {
                _selimputacion = value;
                // Only the key, for example "C" for the chapter level, is stored in
                // TipoParteTrabajo. The label is for display.
                objObraBCtl.TipoParteTrabajo = _selimputacion.Key;
                OnPropertyChanged("SelectionNivelImputacion");
            }
        }


        public string MonedaCertificacion
        {
            get
            {
                // The certification currency lives on the selected sales budget, not on the
                // project. With no budget selected, the getter returns "" and the setter drops the
                // value but still raises PropertyChanged.
                if (SelectionPresupuestoCertificacion != null)
                {
                    return SelectionPresupuestoCertificacion.ObrMonPC;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (SelectionPresupuestoCertificacion != null)
                {
                    SelectionPresupuestoCertificacion.ObrMonPC = value;
                }
                base.OnPropertyChanged("MonedaCertificacion");
            }
        }

        public DateTime FechaPresentacion
        {
            get
            {
                return objObraBCtl.FinPrevisto;
            }
            set
            {
                objObraBCtl.FinPrevisto = value;
                base.OnPropertyChanged("FechaPresentacion");

                // Clearing the presentation date resets rejection and adjudication through their
                // setters, and these cascade: FechaAdjudicacion = MinValue also clears start,
                // finish and final billing. The two IsEnabled assignments come after those calls
                // because the cascading setters re-enable rejection and adjudication; placed
                // earlier they would be overwritten.
                if (value == DateTime.MinValue)
                {
                    FechaRechazo = DateTime.MinValue;
                    FechaAdjudicacion = DateTime.MinValue;

                    FechaRechazoIsEnabled = false;
                    FechaAdjudicacionIsEnabled = false;
                }
                else
                {
                    FechaRechazoIsEnabled = true;
                    FechaAdjudicacionIsEnabled = true;
                }
            }
        }
        public DateTime FechaAdjudicacion
        {
            get
            {
                return objObraBCtl.FechaAdjudicacion;
            }
            set
            {
                objObraBCtl.FechaAdjudicacion = value;
                base.OnPropertyChanged("FechaAdjudicacion");

                // With no adjudication date, rejection becomes available again and every later
                // date is cleared and disabled. With one, rejection is locked, start is enabled,
                // and the finish flag depends on whether a start date exists.
                if (value == DateTime.MinValue)
                {
                    FechaRechazoIsEnabled = true;
                    FechaAdjudicacionIsEnabled = true;
                    FechaComienzoIsEnabled = false;
                    FechaFinalizacionIsEnabled = false;
                    FechaFinalFacturacionIsEnabled = false;
                    FechaComienzo = DateTime.MinValue;
                    FechaFinalizacion = DateTime.MinValue;
                    FechaFinalFacturacion = DateTime.MinValue;
                }
                else
                {
                    FechaRechazoIsEnabled = false;
                    FechaAdjudicacionIsEnabled = true;
                    FechaComienzoIsEnabled = true;
                    // Example: setting an adjudication while FechaComienzo is MinValue leaves
                    // finish and billing disabled. If a start date already exists, finish is
                    // enabled and the billing flag keeps whatever value it had.
                    if (FechaComienzo == DateTime.MinValue)
                    {
                        FechaFinalizacionIsEnabled = false;
                        FechaFinalFacturacionIsEnabled = false;
                    }
                    else
                    {
                        FechaFinalizacionIsEnabled = true;
                    }
                }
            }
        }
        public DateTime FechaRechazo
        {
            get
            {
                return objObraBCtl.FechaRechazo;
            }
            set
            {
                objObraBCtl.FechaRechazo = value;
                base.OnPropertyChanged("FechaRechazo");

                // A rejection date ends the path: adjudication, start, finish and billing are
                // disabled, and the three later dates are cleared through their setters. The
                // adjudication date itself is only disabled, not cleared. Clearing the rejection
                // enables rejection and adjudication and leaves the later flags as they are.
                if (value == DateTime.MinValue)
                {
                    FechaRechazoIsEnabled = true;
                    FechaAdjudicacionIsEnabled = true;
                }
                else
                {
                    FechaAdjudicacionIsEnabled = false;
                    FechaComienzoIsEnabled = false;
                    FechaFinalizacionIsEnabled = false;
                    FechaFinalFacturacionIsEnabled = false;
                    FechaComienzo = DateTime.MinValue;
                    FechaFinalizacion = DateTime.MinValue;
                    FechaFinalFacturacion = DateTime.MinValue;
                }
            }
        }
        public DateTime FechaComienzo
        {
            get
            {
                return objObraBCtl.FechaAlta;
            }
            set
            {
                objObraBCtl.FechaAlta = value;
                base.OnPropertyChanged("FechaComienzo");

                // Clearing the start date also clears finish and final billing. Setting it enables
                // only finish, because billing waits for FechaFinalizacion.
                if (value == DateTime.MinValue)
                {
                    FechaFinalizacionIsEnabled = false;
                    FechaFinalizacion = DateTime.MinValue;
                    FechaFinalFacturacionIsEnabled = false;
                    FechaFinalFacturacion = DateTime.MinValue;
                }
                else
                {
                    FechaFinalizacionIsEnabled = true;
                }
            }
        }
        public DateTime FechaFinalizacion
        {
            get
            {
                return objObraBCtl.FinObra;
            }
            set
            {
                objObraBCtl.FinObra = value;
                base.OnPropertyChanged("FechaFinalizacion");

                // Last link of the chain: billing can be entered only once a finish date exists,
                // and clearing finish clears billing.
                if (value == DateTime.MinValue)
                {
                    FechaFinalFacturacionIsEnabled = false;
                    FechaFinalFacturacion = DateTime.MinValue;
                }
                else
                {
                    FechaFinalFacturacionIsEnabled = true;
                }
            }
        }
        public DateTime FechaFinalFacturacion
        {
            get
            {
                return objObraBCtl.FinReal;
            }
            set
            {
                objObraBCtl.FinReal = value;
                base.OnPropertyChanged("FechaFinalFacturacion");
            }
        }
        public int SelectedCPostal
        {
            get
            {
                return objObraBCtl.CodigoPostal;
            }
            set
            {
                objObraBCtl.CodigoPostal = value;
                OnPropertyChanged("SelectedCPostal");

            }
        }

        /// <summary>
        /// Fixed translated label for the view. Any value assigned to the setter is discarded.
        /// </summary>
        public string TitCodAut
        {
            get
            {
                return Translator.Translate("Código Unidad de Obra (Impresión Presupuestos y Certificaciones)");
            }
            set
            {}
        }

        private KeyValuePair<string, string> _selCodAut;
        public KeyValuePair<string, string> SelectionCodAut
        {
            get
            {
                return _selCodAut;
            }
            set
            {
                _selCodAut = value;
                // Only the key "S" yields true, so "N" stores false. A pair with a null key, such
                // as a default pair, throws at Equals.
                objObraBCtl.EntradaMedicCertific = _selCodAut.Key.Equals("S") ? true : false;
                OnPropertyChanged("SelectionCodAut");
            }
        }

        /// <summary>
        /// Control de acceso para la opción de Resultado de proyecto
        /// </summary>
        ///
        public KeyValuePair<string, bool?> AccesoAResultadoProyecto { get; set; }
        public string ColorResultadoProyecto
        {
            get
            {
                // Comparing a nullable bool with true treats both false and null as no access, so
                // a null answer shows the disabled link colour. The same rule holds for the three
                // Color properties below. The Acceso properties are set in the constructor and
                // raise no PropertyChanged, so a later change to them does not notify the view.
                if (AccesoAResultadoProyecto.Value == true)
                {
                    return Constants.COLOR_LINK_ENABLED;
                }
                return Constants.COLOR_LINK_DISABLED;
            }
        }

        /// <summary>
        /// Control de acceso para la opción de Análisis de Costes
        /// </summary>
        public KeyValuePair<string, bool?> AccesoAAnalisisCostes { get; set; }
        public string ColorAnalisisCostes
        {
            get
            {
                if (AccesoAAnalisisCostes.Value == true)
                {
                    return Constants.COLOR_LINK_ENABLED;
                }
                return Constants.COLOR_LINK_DISABLED;
            }
        }

        /// <summary>
        /// Control de acceso para la opción de Cálculo Recursos
        /// </summary>
        public KeyValuePair<string, bool?> AccesoACalculoRecursos { get; set; }
        public string ColorCalculoRecursos
        {
            get
            {
                if (AccesoACalculoRecursos.Value == true)
                {
                    return Constants.COLOR_LINK_ENABLED;
                }
                return Constants.COLOR_LINK_DISABLED;
            }
        }

        /// <summary>
        /// Control de acceso para la opción de Planificación
        /// </summary>
        public KeyValuePair<string, bool?> AccesoAPlanificacion { get; set; }
        public string ColorPlanificacion
        {
            get
            {
                if (AccesoAPlanificacion.Value == true)
                {
                    return Constants.COLOR_LINK_ENABLED;
                }
                return Constants.COLOR_LINK_DISABLED;
            }
        }

        /// <summary>
        /// Returns the same object the setters write to, including the tag list built by
        /// cargarTagsSeleccionadasEnObjeto.
        /// </summary>
        public ObraBCtl Proyecto
        {
            get
            {
                return objObraBCtl;
            }
        }

        #region Control du combobox seleccionador de valores de Tags

        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
        /// <summary>
        /// Items del combo de Tags
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
        {
            get { return _itemsTagsValores; }
            set
            {
                // The view is notified when the collection is replaced, not when its items change.
                // readTagTipoCallback therefore builds a new collection and assigns it here.
                _itemsTagsValores = value;
                OnPropertyChanged("ItemsTagsValores");
            }
        }

        private KeyValuePair<long, string> _selectionComboTags;
        /// <summary>
        /// Indica el item seleccionado en el combo de Tags
        /// </summary>
        public KeyValuePair<long, string> SelectionComboTags
        {
            get { return _selectionComboTags; }
            set
            {
                _selectionComboTags = value;
                OnPropertyChanged("SelectionComboTags");
            }
        }

        private bool _tagsEditados;
        /// <summary>
        /// Indica si se ha editado
        /// </summary>
        public bool TagsEditados
        {
            // The constructor and NuevoProyecto reset this flag through the field, so those resets
            // raise no PropertyChanged.
            get { return _tagsEditados; }
            set
            {
                _tagsEditados = value;
                OnPropertyChanged("TagsEditados");
            }
        }

        public string IdTipo
        {
            get { return _IdTipo; }
            set
            {
                _IdTipo = value;
                // Changing the type always clears the subtype, so the subtype must be assigned
                // after the type, as CargarProyecto does.
                IdSubTipo = string.Empty;
                base.OnPropertyChanged("IdTipo");
            }
        }
        private string _IdTipo;

        public string IdSubTipo
        {
            get { return _IdSubTipo; }
            set
            {
                _IdSubTipo = value;
                base.OnPropertyChanged("IdSubTipo");
            }
        }
        private string _IdSubTipo;

        #endregion

        /// <summary>
        /// This property has no setter, so the Refrescar methods and NuevoProyecto replace the
        /// collection through the field and then raise PropertyChanged by name.
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> _itemsDelegacionEmpresa;
        public ObservableCollection<KeyValuePair<int, string>> ItemsDelegacionEmpresa
        {
            get
            {
                return _itemsDelegacionEmpresa;
            }
        }

        private ObservableCollection<KeyValuePair<string, string>> _itemsDelegacionCliente;
        public ObservableCollection<KeyValuePair<string, string>> ItemsDelegacionCliente
        {
            get
            {
                return _itemsDelegacionCliente;
            }
        }

        private ObservableCollection<KeyValuePair<string, string>> _itemsNivelImputacion;
        public ObservableCollection<KeyValuePair<string, string>> ItemsNivelImputacion
        {
            get
            {
                return _itemsNivelImputacion;
            }
        }

        /// <summary>
        /// Both budget lists are filled from the same objObraBCtl.Presupuestos entries. Each bind
        /// builds two separate containers, so the cost and certification combos have their own item
        /// sources.
        /// </summary>
        private BusinessContainer<Presupuesto> _ItemsPresupuestoCosto;
        public BusinessContainer<Presupuesto> ItemsPresupuestoCosto
        {
            get
            {
                return _ItemsPresupuestoCosto;
            }
        }

        private BusinessContainer<Presupuesto> _ItemsPresupuestoCertificacion;
        public BusinessContainer<Presupuesto> ItemsPresupuestoCertificacion
        {
            get
            {
                return _ItemsPresupuestoCertificacion;
            }
        }

        private ObservableCollection<KeyValuePair<string, string>> _itemsCodAut;

        public ObservableCollection<KeyValuePair<string, string>> ItemsCodAut
        {
            get
            {
                return _itemsCodAut;
            }
        }

        private bool _CodigoIsReadOnly;
        /// <summary>
        /// CargarProyecto makes the code read-only and NuevoProyecto makes it editable.
        /// </summary>
        public bool CodigoIsReadOnly
        {
            get
            {
                return _CodigoIsReadOnly;
            }
            set
            {
                _CodigoIsReadOnly = value;
                base.OnPropertyChanged("CodigoIsReadOnly");

            }
        }

        private bool _MonedaCertificacionIsEnabled;

        public bool MonedaCertificacionIsEnabled
        {
            get { return _MonedaCertificacionIsEnabled; }
            set { _MonedaCertificacionIsEnabled = value; base.OnPropertyChanged("MonedaCertificacionIsEnabled"); }
        }

        /// <summary>
        /// Stored on the object as CanEditCertificacion, so a bound project brings its own value.
        /// ValidarMonedaCertificacion reads the same flag to lock the certification currency.
        /// </summary>
        public bool PresupuestoCertificacionIsEnabled
        {
            get
            {
                return objObraBCtl.CanEditCertificacion;
            }
            set
            {
                objObraBCtl.CanEditCertificacion = value;
                base.OnPropertyChanged("PresupuestoCertificacionIsEnabled");
            }
        }
        public bool PresupuestoCostoIsEnabled
        {
            get
            {
                return objObraBCtl.CanEditControlCosto;
            }
            set
            {
                objObraBCtl.CanEditControlCosto = value;
                base.OnPropertyChanged("PresupuestoCostoIsEnabled");
            }
        }
        public bool EmpresaIsEnabled {
            get
            {
                return objObraBCtl.CanEditEmpresa;
            }
            set
            {
                objObraBCtl.CanEditEmpresa = value;
                base.OnPropertyChanged("EmpresaIsEnabled");
            }
        }

        private bool _FechaPresentacionIsEnabled;

        public bool FechaPresentacionIsEnabled
        {
            get { return _FechaPresentacionIsEnabled; }
            set { _FechaPresentacionIsEnabled = value; base.OnPropertyChanged("FechaPresentacionIsEnabled"); }
        }

        /// <summary>
        /// The date IsEnabled flags are set by the date setters above, by the decision tree in
        /// CargarProyecto and by NuevoProyecto through the FechaPresentacion setter.
        /// </summary>
        private bool _FechaRechazoIsEnabled;

        public bool FechaRechazoIsEnabled
        {
            get { return _FechaRechazoIsEnabled; }
            set { _FechaRechazoIsEnabled = value; base.OnPropertyChanged("FechaRechazoIsEnabled"); }
        }

        private bool _FechaAdjudicacionIsEnabled;

        public bool FechaAdjudicacionIsEnabled
        {
            get { return _FechaAdjudicacionIsEnabled; }
            set { _FechaAdjudicacionIsEnabled = value; base.OnPropertyChanged("FechaAdjudicacionIsEnabled"); }
        }

        private bool _FechaComienzoIsEnabled;

        public bool FechaComienzoIsEnabled
        {
            get { return _FechaComienzoIsEnabled; }
            set { _FechaComienzoIsEnabled = value; base.OnPropertyChanged("FechaComienzoIsEnabled"); }
        }

        private bool _FechaFinalizacionIsEnabled;

        public bool FechaFinalizacionIsEnabled
        {
            get { return _FechaFinalizacionIsEnabled; }
            set { _FechaFinalizacionIsEnabled = value; base.OnPropertyChanged("FechaFinalizacionIsEnabled"); }
        }

        private bool _FechaFinalFacturacionIsEnabled;

        public bool FechaFinalFacturacionIsEnabled
        {
            get { return _FechaFinalFacturacionIsEnabled; }
            set { _FechaFinalFacturacionIsEnabled = value; base.OnPropertyChanged("FechaFinalFacturacionIsEnabled"); }
        }

        #region Manejo de Errores
        private string _ErrorCodProyectoText;

        /// <summary>
        /// Texto de Error de Código de Proyecto
        /// </summary>
        public string ErrorCodProyectoText
        {
            get
            {
                return _ErrorCodProyectoText;
            }
            set
            {
                _ErrorCodProyectoText = value;
                OnPropertyChanged("ErrorCodProyectoText");
            }
        }

        private string _ErrorTypeCodProyectoText;

        /// <summary>
        /// Tipo de Error de Código de Proyecto.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeCodProyectoText
        {
            // The setter accepts any string. This class writes only "Warning", "Error" or an empty
            // string.
            get { return _ErrorTypeCodProyectoText; }
            set
            {
                _ErrorTypeCodProyectoText = value;
                OnPropertyChanged("ErrorTypeCodProyectoText");
            }
        }

        private string _ErrorNombre;

        /// <summary>
        /// Texto de Error de Nombre
        /// </summary>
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

        private string _ErrorTypeNombre;

        /// <summary>
        /// Tipo de Error de Nombre.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeNombre
        {
            get { return _ErrorTypeNombre; }
            set
            {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }

        private string _ErrorTypeFechaPresentacion;

        /// <summary>
        /// Tipo de Error en Fecha de Presentación.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeFechaPresentacion
        {
            get { return _ErrorTypeFechaPresentacion; }
            set
            {
                _ErrorTypeFechaPresentacion = value;
                OnPropertyChanged("ErrorTypeFechaPresentacion");
            }
        }

        private string _ErrorTypeFechaRechazo;

        /// <summary>
        /// Tipo de Error en Fecha de Rechazo.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeFechaRechazo
        {
            get { return _ErrorTypeFechaRechazo; }
            set
            {
                _ErrorTypeFechaRechazo = value;
                OnPropertyChanged("ErrorTypeFechaRechazo");
            }
        }

        private string _ErrorTypeFechaAdjudicacion;

        /// <summary>
        /// Tipo de Error en Fecha de Adjudicación.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeFechaAdjudicacion
        {
            get { return _ErrorTypeFechaAdjudicacion; }
            set
            {
                _ErrorTypeFechaAdjudicacion = value;
                OnPropertyChanged("ErrorTypeFechaAdjudicacion");
            }
        }

        private string _ErrorTypeFechaComienzo;

        /// <summary>
        /// Tipo de Error en Fecha de Comienzo.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeFechaComienzo
        {
            get { return _ErrorTypeFechaComienzo; }
            set
            {
                _ErrorTypeFechaComienzo = value;
                OnPropertyChanged("ErrorTypeFechaComienzo");
            }
        }

        private string _ErrorTypeFechaFinalizacion;

        /// <summary>
        /// Tipo de Error en Fecha de Finalización.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeFechaFinalizacion
        {
            get { return _ErrorTypeFechaFinalizacion; }
            set
            {
                _ErrorTypeFechaFinalizacion = value;
                OnPropertyChanged("ErrorTypeFechaFinalizacion");
            }
        }

        private string _ErrorTypeFechaFinalFacturacion;

        /// <summary>
        /// Tipo de Error en Fecha de Final de Facturación.
        /// Warning : Amarillo.
        /// Informational : Verde.
        /// Error : Rojo.
        /// </summary>
        public string ErrorTypeFechaFinalFacturacion
        {
            get { return _ErrorTypeFechaFinalFacturacion; }
            set
            {
                _ErrorTypeFechaFinalFacturacion = value;
                OnPropertyChanged("ErrorTypeFechaFinalFacturacion");
            }
        }

        private string _ErrorFechaPresentacion;

        /// <summary>
        /// Texto de Error de Fecha de Presentación
        /// </summary>
        public string ErrorFechaPresentacion
        {
            get
            {
                return _ErrorFechaPresentacion;
            }
            set
            {
                _ErrorFechaPresentacion = value;
                OnPropertyChanged("ErrorFechaPresentacion");
            }
        }

        private string _ErrorFechaRechazo;

        /// <summary>
        /// Texto de Error de Fecha de Rechazo
        /// </summary>
        public string ErrorFechaRechazo
        {
            get
            {
                return _ErrorFechaRechazo;
            }
            set
            {
                _ErrorFechaRechazo = value;
                OnPropertyChanged("ErrorFechaRechazo");
            }
        }

        private string _ErrorFechaAdjudicacion;

        /// <summary>
        /// Texto de Error de Fecha de Adjudicación
        /// </summary>
        public string ErrorFechaAdjudicacion
        {
            get
            {
                return _ErrorFechaAdjudicacion;
            }
            set
            {
                _ErrorFechaAdjudicacion = value;
                OnPropertyChanged("ErrorFechaAdjudicacion");
            }
        }

        private string _ErrorFechaComienzo;

        /// <summary>
        /// Texto de Error de Fecha de Comienzo
        /// </summary>
        public string ErrorFechaComienzo
        {
            get
            {
                return _ErrorFechaComienzo;
            }
            set
            {
                _ErrorFechaComienzo = value;
                OnPropertyChanged("ErrorFechaComienzo");
            }
        }

        private string _ErrorFechaFinalizacion;

        /// <summary>
        /// Texto de Error de Fecha de Finalización
        /// </summary>
        public string ErrorFechaFinalizacion
        {
            get
            {
                return _ErrorFechaFinalizacion;
            }
            set
            {
                _ErrorFechaFinalizacion = value;
                OnPropertyChanged("ErrorFechaFinalizacion");
            }
        }

        private string _ErrorFechaFinalFacturacion;

        /// <summary>
        /// Texto de Error de Fecha de Final de Facturacion
        /// </summary>
        public string ErrorFechaFinalFacturacion
        {
            get
            {
                return _ErrorFechaFinalFacturacion;
            }
            set
            {
                _ErrorFechaFinalFacturacion = value;
                OnPropertyChanged("ErrorFechaFinalFacturacion");
            }
        }

        #endregion

        #region Creación de Listas desplegables


        /// <summary>
        /// Binds an existing project. It clears the name and code errors, swaps in the object,
        /// re-raises the field notifications, fills the budget lists and restores the combo
        /// selections. It then works out which dates can be edited and loads the project's tags
        /// into the dictionary. The date properties are only notified here, not assigned, so their
        /// cascading setters do not run and enablement is decided explicitly further down.
        /// </summary>
        public void CargarProyecto(ObraBCtl objObraBCtl)
        {
            LimpiarErrores();

            this.objObraBCtl = objObraBCtl;

            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodProyectoText");
            OnPropertyChanged("Estado");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Empresa");

            //** Delegación Empresa
            OnPropertyChanged("SelectionDelegacionEmpresa");

            OnPropertyChanged("Cliente");

            //** Delegación Cliente
            OnPropertyChanged("SelectionDelegacionCliente");

            OnPropertyChanged("BasePrecio");

            //Número de Expediente de donde pertenece esta obra
            OnPropertyChanged("NumeroContrato");
            OnPropertyChanged("Direccion");
            OnPropertyChanged("SelectedCPostal");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("Email");
            OnPropertyChanged("WWW");
            OnPropertyChanged("Fax");
            OnPropertyChanged("Comentario");
            OnPropertyChanged("FormaPago");

            OnPropertyChanged("FechaPresentacion");
            OnPropertyChanged("FechaAdjudicacion");
            OnPropertyChanged("FechaRechazo");
            OnPropertyChanged("FechaComienzo");
            OnPropertyChanged("FechaFinalizacion");
            OnPropertyChanged("FechaFinalFacturacion");

            OnPropertyChanged("PresupuestoCostoIsEnabled");
            OnPropertyChanged("PresupuestoCertificacionIsEnabled");
            OnPropertyChanged("EmpresaIsEnabled");

            // An IdTipo of 0 means no type and is shown as an empty string. The type is assigned
            // before the subtype because the IdTipo setter clears IdSubTipo.
            if (objObraBCtl.IdTipo != 0)
            {
                IdTipo = objObraBCtl.IdTipo.ToString();
            }
            else
            {
                IdTipo = string.Empty;
            }

            if (objObraBCtl.IdSubTipo != 0)
            {
                IdSubTipo = objObraBCtl.IdSubTipo.ToString();
            }
            else
            {
                IdSubTipo = string.Empty;
            }

            // Pasamos datos de la obra que vienen con espacio y no deben tenerlo por configuración de la BBDD o convenio.
            objObraBCtl.Codigo = objObraBCtl.Codigo.Trim();
            // These trims write straight to the object and bypass the setters, so they raise no
            // PropertyChanged and run no validation. Every listed string must be non-null or Trim
            // throws.
            objObraBCtl.Estado = objObraBCtl.Estado.Trim(); // No sería necesario estará recortado desde el Server se trata de prevenir.
            objObraBCtl.Descripcion = objObraBCtl.Descripcion.Trim();
            objObraBCtl.NumeroContrato = objObraBCtl.NumeroContrato.Trim();
            objObraBCtl.Direccion = objObraBCtl.Direccion.Trim();
            objObraBCtl.Telefono = objObraBCtl.Telefono.Trim();
            objObraBCtl.EMail = objObraBCtl.EMail.Trim();
            objObraBCtl.SitioWeb = objObraBCtl.SitioWeb.Trim();
            objObraBCtl.Fax = objObraBCtl.Fax.Trim();
            objObraBCtl.Comentario = objObraBCtl.Comentario.Trim();

            // Only an exact empty string triggers the warning here; a null code does not. The
            // CodProyectoText setter, by contrast, uses IsNullOrEmpty.
            if (CodProyectoText == string.Empty)
            {
                ErrorTypeCodProyectoText = "Warning";
                ErrorCodProyectoText = Translator.Translate("Es recomendable llenar este campo");
            }

            _ItemsPresupuestoCosto = new BusinessContainer<Presupuesto>();
            _ItemsPresupuestoCertificacion = new BusinessContainer<Presupuesto>();

            // Each bind builds fresh containers, so entries from a previously bound project are
            // not carried over.
            foreach (Presupuesto item in objObraBCtl.Presupuestos)
            {
                _ItemsPresupuestoCosto.Add(item);
                _ItemsPresupuestoCertificacion.Add(item);
            }

            OnPropertyChanged("ItemsPresupuestoCosto");
            OnPropertyChanged("ItemsPresupuestoCertificacion");

            // The selections come from flags on each budget: ObrTPreCos picks the cost budget and
            // ObrTPreCer the certification budget. If several budgets carry a flag, the last one
            // in the list wins. If none does, the object's own PresupuestoCosto or
            // PresupuestoVenta stays as it was. Each assignment runs ValidarMonedaCertificacion.
            foreach (Presupuesto item in objObraBCtl.Presupuestos)
            {
                if (item.ObrTPreCos == true)
                {
                    SelectionPresupuestoCosto = item;
                }
                if (item.ObrTPreCer == true)
                {
                    SelectionPresupuestoCertificacion = item;
                }
            }

            OnPropertyChanged("SelectionPresupuestoCosto");
            OnPropertyChanged("SelectionPresupuestoCertificacion");

            // Runs once more after both selections are final. The check inside the cost setter may
            // have compared against a certification budget that was then replaced.
            ValidarMonedaCertificacion();
            OnPropertyChanged("MonedaCertificacion"); // refrescar desde el server

            // Finds the combo entry whose key equals TipoParteTrabajo; for example "D" selects
            // index 4. If no key matches, the previous selection stays on screen and the object's
            // value is not overwritten.
            for (int i = 0; i < _itemsNivelImputacion.Count; i++)
            {
                if (_itemsNivelImputacion[i].Key == objObraBCtl.TipoParteTrabajo)
                {
                    SelectionNivelImputacion = ItemsNivelImputacion[i];
                    break;
                }
            }

            // Resets the state after the bind assignments above have written into the object. The
            // delegation refreshes below do the same when they reselect in LOAD state.
            objObraBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
            EstadoFormaE = "LOAD";
            EstadoFormaC = "LOAD";
            RefrescarDelegacionEmpresa();
            RefrescarDelegacionCliente();

            // Validación del código, siempre estaran abilitados los botones
            CodigoIsReadOnly = true;
            // Every date except presentation starts disabled. The tree below then opens each later
            // date only when the date before it is set.
            FechaPresentacionIsEnabled = true;
            FechaRechazoIsEnabled = false;
            FechaAdjudicacionIsEnabled = false;
            FechaComienzoIsEnabled = false;
            FechaFinalizacionIsEnabled = false;
            FechaFinalFacturacionIsEnabled = false;

            /****Nueva configuración de campos habilitados*****/
            if (FechaPresentacion == DateTime.MinValue)
            {
                FechaRechazoIsEnabled = false;
                FechaAdjudicacionIsEnabled = false;
                FechaComienzoIsEnabled = false;
                FechaFinalizacionIsEnabled = false;
                FechaFinalFacturacionIsEnabled = false;
            }
            else
            {
                // Example: presentation and adjudication set, start empty. Rejection is disabled,
                // adjudication and start are enabled, and finish and billing stay disabled. A
                // rejection date instead keeps rejection editable and locks adjudication and every
                // later date.
                if (FechaRechazo == DateTime.MinValue)
                {
                    if (FechaAdjudicacion == DateTime.MinValue)
                    {
                        FechaRechazoIsEnabled = true;
                        FechaAdjudicacionIsEnabled = true;
                        FechaComienzoIsEnabled = false;
                        FechaFinalizacionIsEnabled = false;
                        FechaFinalFacturacionIsEnabled = false;
                    }
                    else
                    {
                        FechaAdjudicacionIsEnabled = true;
                        FechaRechazoIsEnabled = false;

                        if (FechaComienzo == DateTime.MinValue)
                        {
                            FechaComienzoIsEnabled = true;
                            FechaFinalizacionIsEnabled = false;
                            FechaFinalFacturacionIsEnabled = false;
                        }
                        else
                        {
                            FechaComienzoIsEnabled = true;

                            if (FechaFinalizacion == DateTime.MinValue)
                            {
                                FechaFinalizacionIsEnabled = true;
                                FechaFinalFacturacionIsEnabled = false;
                            }
                            else
                            {
                                FechaFinalizacionIsEnabled = true;
                                FechaFinalFacturacionIsEnabled = true;
                            }
                        }
                    }
                }
                else
                {
                    FechaRechazoIsEnabled = true;
                    FechaAdjudicacionIsEnabled = false;
                    FechaComienzoIsEnabled = false;
                    FechaFinalizacionIsEnabled = false;
                    FechaFinalFacturacionIsEnabled = false;
                }
            }

            // EntradaMedicCertific true maps back to "S" at index 0 and false to "N" at index 1,
            // mirroring the SelectionCodAut setter. Afterwards the tag dictionary is rebuilt from
            // the object, and OnNotifyComplete is raised with ItemsTagsValores as sender. That
            // sender is still null if the tag service has not answered yet.
            if (objObraBCtl.EntradaMedicCertific)
            {
                SelectionCodAut = ItemsCodAut[0];
            }
            else
            {
                SelectionCodAut = ItemsCodAut[1];
            }

            // Cargamos en el diccionario de Tags valores los valores de las Tags porque son los valores seleccionados en los checkbox.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(objObraBCtl);
            // Forzamos el evento de notificación de carga de forma, para que puedan actualizarse a las cajas de Tags seleccionadas.
            if (OnNotifyComplete != null)
                OnNotifyComplete(ItemsTagsValores, new EventArgs());
        }

        /// <summary>
        /// Prepares the form for a project that has not been saved. It empties the delegation
        /// lists, enables the company and budget inputs, returns imputation to the first level,
        /// makes the code editable, clears the presentation date and reloads the tag values.
        /// </summary>
        public void NuevoProyecto(ObraBCtl objObraBCtl)
        {
            LimpiarErrores();

            this.objObraBCtl = objObraBCtl;

            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodProyectoText");
            OnPropertyChanged("Estado");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Empresa");

            //** Delegación Empresa
            OnPropertyChanged("SelectionDelegacionEmpresa");

            OnPropertyChanged("Cliente");

            //** Delegación Cliente
            OnPropertyChanged("SelectionDelegacionCliente");

            OnPropertyChanged("BasePrecio");

            //Número de Expediente de donde pertenece esta obra
            OnPropertyChanged("NumeroContrato");
            OnPropertyChanged("Direccion");
            OnPropertyChanged("SelectedCPostal");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("Email");
            OnPropertyChanged("WWW");
            OnPropertyChanged("Fax");
            OnPropertyChanged("Comentario");
            OnPropertyChanged("MonedaCosto");
            OnPropertyChanged("FormaPago");
            OnPropertyChanged("FechaPresentacion");
            OnPropertyChanged("FechaAdjudicacion");
            OnPropertyChanged("FechaRechazo");
            OnPropertyChanged("FechaComienzo");
            OnPropertyChanged("FechaFinalizacion");
            OnPropertyChanged("FechaFinalFacturacion");
            OnPropertyChanged("IdTipo");
            OnPropertyChanged("IdSubtipo");

            // The object is marked New while the defaults below are written into it, and it is set
            // to Unchanged at the very end of this method.
            objObraBCtl.PersistenceState = PersistenceStateEnum.New;

            // No company or client is chosen yet, so both delegation lists start empty. The next
            // ObjetoEmpresa or ObjetoCliente assignment rebuilds them.
            _itemsDelegacionEmpresa = new ObservableCollection<KeyValuePair<int, string>>();
            _itemsDelegacionCliente = new ObservableCollection<KeyValuePair<string, string>>();

            _ItemsPresupuestoCosto = new BusinessContainer<Presupuesto>();
            _ItemsPresupuestoCertificacion = new BusinessContainer<Presupuesto>();
            
            foreach (Presupuesto item in objObraBCtl.Presupuestos)
            {
                _ItemsPresupuestoCosto.Add(item);
                _ItemsPresupuestoCertificacion.Add(item);
            }
            
            OnPropertyChanged("ItemsPresupuestoCosto");
            OnPropertyChanged("ItemsPresupuestoCertificacion");

            // Same flag-based selection as in CargarProyecto: for each budget type the last
            // flagged budget wins, and an object with no flagged budget keeps its own selection.
            foreach (Presupuesto item in objObraBCtl.Presupuestos)
            {
                if (item.ObrTPreCos == true)
                {
                    SelectionPresupuestoCosto = item;
                }
                if (item.ObrTPreCer == true)
                {
                    SelectionPresupuestoCertificacion = item;
                }
            }

            OnPropertyChanged("SelectionPresupuestoCosto");
            OnPropertyChanged("SelectionPresupuestoCertificacion");
            ValidarMonedaCertificacion();

            // These go through the setters, so CanEditEmpresa, CanEditControlCosto and
            // CanEditCertificacion are written onto the new object. ValidarMonedaCertificacion
            // above ran before CanEditCertificacion was set here, so it read the value the object
            // arrived with.
            EmpresaIsEnabled = true;
            PresupuestoCostoIsEnabled = true;
            PresupuestoCertificacionIsEnabled = true;

            OnPropertyChanged("ItemsDelegacionEmpresa");
            OnPropertyChanged("ItemsDelegacionCliente");

            SelectionNivelImputacion = ItemsNivelImputacion[0];

            // "NUEVO" is neither LOAD nor EDIT. The ObjetoEmpresa and ObjetoCliente setters switch
            // to LOAD themselves before they refresh.
            EstadoFormaE = "NUEVO";
            EstadoFormaC = "NUEVO";

            // Validación del código
            CodigoIsReadOnly = false;
            FechaPresentacionIsEnabled = true;
            // This goes through the setter, so the date cascade clears rejection, adjudication,
            // start, finish and billing on the new object and disables their inputs.
            FechaPresentacion = DateTime.MinValue;

            // Raises StoreTagsSelectedValues and asks the service for the tag values again. If a
            // request is still running and IsBusy is set, no new request is made.
            cargarItemsTagsValores();
            _tagsEditados = false;

            objObraBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Decides whether the certification currency can be edited. Example: cost and
        /// certification budgets with the same TPreCod disable the input and copy MonedaCosto into
        /// the certification budget, while different TPreCod values leave it enabled. Separately,
        /// CanEditCertificacion false disables it whatever the budgets are. The first assignment
        /// re-enables it on each call, so a lock from an earlier combination does not persist.
        /// </summary>
        public void ValidarMonedaCertificacion()
        {
            MonedaCertificacionIsEnabled = true;

            if (SelectionPresupuestoCosto != null && SelectionPresupuestoCertificacion != null && SelectionPresupuestoCosto.TPreCod == SelectionPresupuestoCertificacion.TPreCod)
            {
                MonedaCertificacionIsEnabled = false;
                MonedaCertificacion = MonedaCosto;
            }
            if(!objObraBCtl.CanEditCertificacion)
            {
                MonedaCertificacionIsEnabled = false;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Limpia los errores existentes en pantalla
        /// </summary>
        public void LimpiarErrores()
        {
            // Only the code and name errors are cleared here. The date errors are reset separately
            // by ValidarFechas and ExistenDatosErroneos.
            ErrorTypeCodProyectoText = string.Empty;
            ErrorCodProyectoText = string.Empty;
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
        }

        /// <summary>
        /// Valida si existen errores en la información de pantalla
        /// </summary>
        /// <returns>Verdadero si existen errores, falso en caso contrario</returns>
        public bool ExistenDatosErroneos()
        {
            // Clears the errors and checks again. The name must be non-empty, and each set date is
            // compared with the one before it in the chain. The date checks are the same as in
            // ValidarFechas, and the code warning cleared by LimpiarErrores is not set again.
            LimpiarErrores();
            bool errores = false;

            if (string.IsNullOrEmpty(Nombre))
            {
                ErrorTypeNombre = "Error";
                ErrorNombre = Translator.Translate("Campo obligatorio");
                errores = true;
            }

            ErrorTypeFechaPresentacion = string.Empty;
            ErrorFechaPresentacion = string.Empty;
            ErrorTypeFechaRechazo = string.Empty;
            ErrorFechaRechazo = string.Empty;
            ErrorTypeFechaAdjudicacion = string.Empty;
            ErrorFechaAdjudicacion = string.Empty;
            ErrorTypeFechaComienzo = string.Empty;
            ErrorFechaComienzo = string.Empty;
            ErrorTypeFechaFinalizacion = string.Empty;
            ErrorFechaFinalizacion = string.Empty;
            ErrorTypeFechaFinalFacturacion = string.Empty;
            ErrorFechaFinalFacturacion = string.Empty;

            // The comparison is strict, so a date equal to its predecessor passes. Example:
            // adjudication one day before presentation makes Compare return less than 0 and raises
            // an error, while the same day returns 0 and raises none. A predecessor left at
            // DateTime.MinValue never fails the check, since no date is earlier.
            if (!DateUtil.IsNulo(FechaAdjudicacion))
            {
                if (DateTime.Compare(FechaAdjudicacion, FechaPresentacion) < 0)
                {
                    ErrorTypeFechaAdjudicacion = "Error";
                    ErrorFechaAdjudicacion = Translator.Translate("La fecha de adjudicación no puede ser menor a la fecha de presentación");
                    errores = true;
                }
            }

            if (!DateUtil.IsNulo(FechaRechazo))
            {
                if (DateTime.Compare(FechaRechazo, FechaPresentacion) < 0)
                {
                    ErrorTypeFechaRechazo = "Error";
                    ErrorFechaRechazo = Translator.Translate("La fecha de rechazo no puede ser menor a la fecha de presentación");
                    errores = true;
                }
            }

            // Start is compared with adjudication, not rejection, then finish with start and final
            // billing with finish. Every check runs, so several errors can show at once, and the
            // method returns true if any one of them failed.
            if (!DateUtil.IsNulo(FechaComienzo))
            {
                if (DateTime.Compare(FechaComienzo, FechaAdjudicacion) < 0)
                {
                    ErrorTypeFechaComienzo = "Error";
                    ErrorFechaComienzo = Translator.Translate("La fecha de comienzo no puede ser menor a la fecha de adjudicación");
                    errores = true;
                }
            }

            if (!DateUtil.IsNulo(FechaFinalizacion))
            {
                if (DateTime.Compare(FechaFinalizacion, FechaComienzo) < 0)
                {
                    ErrorTypeFechaFinalizacion = "Error";
                    ErrorFechaFinalizacion = Translator.Translate("La fecha de fin no puede ser menor a la fecha de comienzo");
                    errores = true;
                }
            }

            if (!DateUtil.IsNulo(FechaFinalFacturacion))
            {
                if (DateTime.Compare(FechaFinalFacturacion, FechaFinalizacion) < 0)
                {
                    ErrorTypeFechaFinalFacturacion = "Error";
                    ErrorFechaFinalFacturacion = Translator.Translate("La fecha de fin de facturación no puede ser menor a la fecha de fin de ejecución");
                    errores = true;
                }
            }
            return errores;
        }

        /// <summary>
        /// Refresca la lista desplegable de Delegaciones
        /// </summary>
        private void RefrescarDelegacionEmpresa()
        {
            // Nothing happens when Empresa is empty or ObjetoEmpresa is null, and the previous
            // list stays on screen.
            if (!string.IsNullOrEmpty(Empresa))
            {
                try
                {
                    if (ObjetoEmpresa != null)                
                    {
                        BusinessContainer<Delegacion> listaDelegacion = ObjetoEmpresa.Delegaciones;
                        _itemsDelegacionEmpresa = new ObservableCollection<KeyValuePair<int, string>>();
                        int indiceSeleccionado = 0;
                        // Index 0 is always the "No especificado" entry with key 0, followed by
                        // one entry for each delegation of the company.
                        _itemsDelegacionEmpresa.Add(new KeyValuePair<int, string>(0, Translator.Translate("No especificado")));
                        if (listaDelegacion.Count > 0)
                        {
                            foreach (Delegacion item in listaDelegacion)
                            {
                                _itemsDelegacionEmpresa.Add(new KeyValuePair<int, string>(item.Codigo, item.Descripcion));

                                // In LOAD state the loop records where the delegation stored on
                                // the object lands. Example: delegations with codes 5 and 7 and a
                                // stored code of 7 give indiceSeleccionado = 2. With no match the
                                // index stays 0.
                                if (EstadoFormaE == "LOAD")
                                {
                                    if (objObraBCtl.CodigoDelegacion == item.Codigo)
                                    {
                                        indiceSeleccionado = _itemsDelegacionEmpresa.Count - 1;
                                    }
                                }
                            }
                        }

                        // This first selection writes key 0 into CodigoDelegacion, which is why
                        // the stored code had to be matched in the loop above before this point.
                        // Outside LOAD state the combo stays on "No especificado".
                        SelectionDelegacionEmpresa = ItemsDelegacionEmpresa[0];

                        if (EstadoFormaE == "LOAD")
                        {
                            SelectionDelegacionEmpresa = ItemsDelegacionEmpresa[indiceSeleccionado];
                            // Leaves LOAD so a later refresh does not reselect, and marks the
                            // object Unchanged after the writes to CodigoDelegacion just made.
                            EstadoFormaE = "EDIT";

                            objObraBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
                        }

                        OnPropertyChanged("ItemsDelegacionEmpresa");
                        OnPropertyChanged("SelectionDelegacionEmpresa");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while building the list is shown in a message box and is not
                    // rethrown.
                    ChWinZalvovexMessageBox childWindow = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK);
                    childWindow.Show();
                }
            }
        }

        /// <summary>
        /// Refresca la lista desplegable de Delegaciones de Cliente
        /// </summary>
        private void RefrescarDelegacionCliente()
        {
            if (!string.IsNullOrEmpty(Cliente.ToString()))
            {
                try
                {
                    // The list is rebuilt only when ObjetoCliente is set. Otherwise the previous
                    // client delegations stay.
                    if (ObjetoCliente != null)
                    {
                        BusinessContainer<ClienteDireccionEntrega> listaDelegacion = ObjetoCliente.ClienteDireccionesEntrega;
                        _itemsDelegacionCliente = new ObservableCollection<KeyValuePair<string, string>>();
                        int indiceSeleccionado = 0;
                        // Entry 0 has the empty-string key, which the SelectionDelegacionCliente
                        // setter stores in DelegacionCliente when nothing is specified. The stored
                        // DelegacionCliente is matched by string equality against each
                        // CodDireccion.
                        _itemsDelegacionCliente.Add(new KeyValuePair<string, string>("", Translator.Translate("No especificado")));
                        if (listaDelegacion.Count > 0)
                        {
                            foreach (ClienteDireccionEntrega item in listaDelegacion)
                            {
                                _itemsDelegacionCliente.Add(new KeyValuePair<string, string>(item.CodDireccion, item.Descripcion));

                                if (EstadoFormaC == "LOAD")
                                {
                                    if (objObraBCtl.DelegacionCliente == item.CodDireccion)
                                    {
                                        indiceSeleccionado = _itemsDelegacionCliente.Count - 1;
                                    }
                                }
                            }
                        }

                        // As on the company side, selecting entry 0 overwrites DelegacionCliente
                        // with "", so the stored value had to be matched in the loop first.
                        SelectionDelegacionCliente = ItemsDelegacionCliente[0];

                        if (EstadoFormaC == "LOAD")
                        {
                            SelectionDelegacionCliente = ItemsDelegacionCliente[indiceSeleccionado];
                            EstadoFormaC = "EDIT";

                            objObraBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
                        }

                        OnPropertyChanged("ItemsDelegacionCliente");
                        OnPropertyChanged("SelectionDelegacionCliente");
                    }
                }
                catch (Exception ex)
                {
                    ChWinZalvovexMessageBox childWindow = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK);
                    childWindow.Show();
                }
            }
        }

        /// <summary>
        /// Valida las fechas de la obra
        /// </summary>
        public bool ValidarFechas()
        {
            // Returns true when at least one date rule fails, the same meaning as
            // ExistenDatosErroneos. Unlike that method, it does not check the name and leaves the
            // code and name errors untouched.
            ErrorTypeFechaPresentacion = string.Empty;
            ErrorFechaPresentacion = string.Empty;
            ErrorTypeFechaRechazo = string.Empty;
            ErrorFechaRechazo = string.Empty;
            ErrorTypeFechaAdjudicacion = string.Empty;
            ErrorFechaAdjudicacion = string.Empty;
            ErrorTypeFechaComienzo = string.Empty;
            ErrorFechaComienzo = string.Empty;
            ErrorTypeFechaFinalizacion = string.Empty;
            ErrorFechaFinalizacion = string.Empty;
            ErrorTypeFechaFinalFacturacion = string.Empty;
            ErrorFechaFinalFacturacion = string.Empty;

            bool retorno = false;

            if (!DateUtil.IsNulo(FechaAdjudicacion))
            {
                if (DateTime.Compare(FechaAdjudicacion, FechaPresentacion) < 0)
                {
                    ErrorTypeFechaAdjudicacion = "Error";
                    ErrorFechaAdjudicacion = Translator.Translate("La fecha de adjudicación no puede ser menor a la fecha de presentación");
                    retorno = true;
                }
            }

            if (!DateUtil.IsNulo(FechaRechazo))
            {
                if (DateTime.Compare(FechaRechazo, FechaPresentacion) < 0)
                {
                    ErrorTypeFechaRechazo= "Error";
                    ErrorFechaRechazo = Translator.Translate("La fecha de rechazo no puede ser menor a la fecha de presentación");
                    retorno = true;
                }
            }

            if (!DateUtil.IsNulo(FechaComienzo))
            {
                if (DateTime.Compare(FechaComienzo, FechaAdjudicacion) < 0)
                {
                    ErrorTypeFechaComienzo= "Error";
                    ErrorFechaComienzo = Translator.Translate("La fecha de comienzo no puede ser menor a la fecha de adjudicación");
                    retorno = true;
                }
            }

            if (!DateUtil.IsNulo(FechaFinalizacion))
            {
                if (DateTime.Compare(FechaFinalizacion, FechaComienzo) < 0)
                {
                    ErrorTypeFechaFinalizacion= "Error";
                    ErrorFechaFinalizacion = Translator.Translate("La fecha de fin no puede ser menor a la fecha de comienzo");
                    retorno = true;
                }
            }

            if (!DateUtil.IsNulo(FechaFinalFacturacion))
            {
                if (DateTime.Compare(FechaFinalFacturacion, FechaFinalizacion) < 0)
                {
                    ErrorTypeFechaFinalFacturacion = "Error";
                    ErrorFechaFinalFacturacion = Translator.Translate("La fecha de fin de facturación no puede ser menor a la fecha de fin de ejecución");
                    retorno = true;
                }
            }
            return retorno;
        }        

        #region Notificaciones
        
        /// <summary>
        /// Refresca el error en el código de obra
        /// </summary>
        /// <param name="codigo">enviamos el código de obra analizada en blanco o el código de obra que produce la</param>
        internal void NotificaExisteProyecto(string codigo)
        {
            // Assigning CodProyectoText runs its setter, which clears the error fields and may set
            // a warning. The error has to be written after that, or the setter would wipe it. The
            // result is always the "Error" state with the repeated-code text, whatever code is
            // passed.
            CodProyectoText = codigo;
            ErrorTypeCodProyectoText = string.Empty;
            ErrorCodProyectoText = string.Empty;

            ErrorTypeCodProyectoText = "Error";
            ErrorCodProyectoText = Translator.Translate("Código de proyecto repetido");
        }

        internal void ActualizarValorMonedaPresupuestos()
        {
            // Only raises the notification, so the view re-reads ObrMonPC from the selected
            // certification budget after that currency has changed without going through
            // MonedaCertificacion.
            OnPropertyChanged("MonedaCertificacion");
        }
       
        #endregion

        #endregion
        #region Manejo de Tags

        /// <summary>
        /// Carga los item tags - valores para el combo y animación creada en la UI.
        /// </summary>
        public void cargarItemsTagsValores()
        {
            // First lets the view store its current tag selections before the list is reloaded. It
            // then starts one asynchronous ReadTagTipo request for entity "PROJECT" and tag type
            // 1. The IsBusy guard drops the request when one is already running; it is not queued.
            try
            {
                if (StoreTagsSelectedValues != null)
                    StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());

                if (!IsBusy)
                {
                    IsBusy = true;
                    // se hace la llamada al servicio
                    Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
                }
            }
            catch (Exception ex)
            {
                // A failure to start the call clears IsBusy, so later loads are not blocked, and
                // passes the exception to InformException.
                IsBusy = false;
                InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The handler body goes through UiThread.BeginInvoke, so it is queued to the UI thread
            // before the bound collection is replaced.
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();

                        // A null result, or a tag type with no values, leaves the previous list
                        // and raises no OnNotifyComplete. IsBusy is still cleared below.
                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            _itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (TagTipoValor valor in tagTipo.Valores)
                            {
                                _itemsTagsValores.Add(new KeyValuePair<long, string>(
                                    valor.IdTagValor, valor.Nombre));
                            }

                            // Assigning through the property raises PropertyChanged.
                            // OnNotifyComplete then lets the view mark the selected tags again on
                            // the new items.
                            ItemsTagsValores = _itemsTagsValores;

                            if (OnNotifyComplete != null)
                                OnNotifyComplete(ItemsTagsValores, new EventArgs());
                        }
                    }
                    else
                    {
                        // A returned exception is rethrown so the catch below handles it like any
                        // other failure, clearing IsBusy and passing it to InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    // Reached on both success paths, whether or not values arrived.
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }} );
        }

        /// <summary>
        /// Carga en el diccionario de tags - valores los tags que ya tenía previamente la obra en cuestión
        /// </summary>
        /// <param name="objObraBCtl">Objeto de la obra</param>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(ObraBCtl objObraBCtl)
        {
            // Only the first entry of TagsTipos is read. Each tag value id becomes a key with an
            // empty string, which is the form used for checkbox selections. A duplicate id makes
            // Dictionary.Add throw.
            diccTagsValoresSeleccionados.Clear();
            if (objObraBCtl.TagsTipos.Count > 0)
            {
                ObraTagTipo objObraTagTipo = objObraBCtl.TagsTipos[0];

                if (objObraTagTipo.Tags.Count > 0)
                {
                    foreach (ObraTagTipoValor objTagValores in objObraTagTipo.Tags)
                    {
                        diccTagsValoresSeleccionados.Add(objTagValores.IdTagValor, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Guarda en el objeto Obra los valores previamente seleccionados de los Tags
        /// </summary>        
        public void cargarTagsSeleccionadasEnObjeto()
        {
            // Limpiamos las tags anteriores

            objObraBCtl.TagsTipos = new BusinessContainer<ObraTagTipo>();

            // Replacing TagsTipos above drops any tags already on the object. The object then gets
            // exactly one tag type, with entity "PROJECT" and id 1, the same type requested from
            // the service.
            ObraTagTipo objObraTagTipo = new ObraTagTipo();

            // Cargamos en el tag Tipo los DATOS

            objObraTagTipo.Codigo = objObraBCtl.Codigo;
            objObraTagTipo.Entidad = ENTIDAD;
            objObraTagTipo.IdTagTipo = 1;
            objObraTagTipo.Tags = new BusinessContainer<ObraTagTipoValor>();

            objObraBCtl.TagsTipos.Add(objObraTagTipo);

            // Extracción de los valores del diccionario de Tags seleccionados
            if (StoreTagsSelectedValues != null)
            {
                // After the handlers run, each key in diccTagsValoresSeleccionados becomes one
                // ObraTagTipoValor. Only the keys are copied, not the text values. With no handler
                // attached, the tag type is saved with an empty Tags list.
                StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());

                if (diccTagsValoresSeleccionados.Count > 0)
                {
                    foreach (long key in diccTagsValoresSeleccionados.Keys)
                    {
                        ObraTagTipoValor objObraTagValor = new ObraTagTipoValor();

                        objObraTagValor.Codigo = objObraBCtl.Codigo;
                        objObraTagValor.Entidad = objObraBCtl.TagsTipos[0].Entidad;
                        objObraTagValor.IdTagTipo = objObraBCtl.TagsTipos[0].IdTagTipo;
                        objObraTagValor.IdTagValor = key;
                        objObraTagTipo.Tags.Add(objObraTagValor);
                    }
                }
            }
        }

        public TagTipo crearTagTipo(long idtagtipo, string nombre, bool editable)
        {
            // Every tag type created here is tied to ENTIDAD, whatever id and name are passed.
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }

        /// <summary>
        /// Entity name sent with the ReadTagTipo request and written on every tag type and tag
        /// value this class builds.
        /// </summary>
        private const string ENTIDAD = "PROJECT";

        /// <summary>
        /// Método para llamar cuando se necesita que el objeto obra sepa que ha habido un cambio en las TAGS
        /// y habrá que guardarlo.
        /// </summary>
        public void etiquetasCambiadas()
        {
            // Se indica que hay que actualizar
            objObraBCtl.PersistenceState = PersistenceStateEnum.Modified;
        }
        #endregion
    }
}
