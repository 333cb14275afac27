/*
 * Resolves typed codes and search filters into CodeDescription values by dispatching on a string
 * type name to asynchronous BrickControlService calls. Single-record requests reply to
 * readObjectCallback, which builds a CodeDescription, stores it in a static cache shared by all
 * instances and raises OnGetCodeDescription. Filtered searches reply to
 * getCodeDescriptionMatchesCallback, which raises OnItemsSourcePopulated with a list. Parent
 * selections pass between instances through UcCodeDescription.Session: parent-class replies write
 * their id there and sub-class requests read it back. Both callbacks defer their work through
 * UiThread.BeginInvoke and read typeObject only when that work runs, so it must be set before a
 * request and kept until its reply.
 */
using SlBrickControl.Imagenes;
using Utility;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media;
using Orathor = Zalvovex.Renrerix;
using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// One instance backs one lookup field. Its instance state (typeObject, RelatedTo, Tag,
    /// isSimple, ValidationType) picks the service operation, the arguments and how results are
    /// shown. The code cache and the UcCodeDescription.Session entries it reads and writes are
    /// shared with every other instance. A value resolved in one field, such as a CRM class id, can
    /// therefore change what a sibling field requests next.
    /// </summary>
    public class CodeDescriptionViewModel : ViewModelBase
    {
        /// <summary>
        /// These delegates fix the event signatures. OnItemsSourcePopulated receives the candidate
        /// list built by getCodeDescriptionMatchesCallback as a plain IEnumerable, so handlers
        /// enumerate or cast it themselves. OnGetCodeDescription receives one resolved
        /// CodeDescription, or null when the reply held no usable record. OnGetServerError receives
        /// a translated message when the service reply is an Exception.
        /// </summary>
        public delegate void OnItemsSourcePopulatedHandler(IEnumerable itemsSource);
        public delegate void OnGetCodeDescriptionHandler(CodeDescription codeDescription);
        public delegate void OnGetServerErrorHandler(string message);

        /// <summary>
        /// Every raise site tests the event for null first, so an instance with no subscribers
        /// drops results without error. setAutoCompleteBoxText also answers from the cache only
        /// when OnGetCodeDescription has a subscriber. Without one it goes on to request the record
        /// from the service, and the reply is then cached but raised to nobody.
        /// </summary>
        public event OnItemsSourcePopulatedHandler OnItemsSourcePopulated;
        public event OnGetCodeDescriptionHandler OnGetCodeDescription;
        public event OnGetServerErrorHandler OnGetServerError;

        /// <summary>
        /// searchType holds one of these values. populateAutoCompleteBox sets AutoComplete, other
        /// values come in through setSearchType, and no member of this class branches on the stored
        /// value, so its meaning lies with the callers.
        /// </summary>
        public enum SearchType { AutoComplete, SearchWindow, None }
        /// <summary>
        /// Input to changeSearchResultType. Exists shows the ok image. New shows the new image or
        /// the error image, depending on isSimple. Empty only resets isSelectedCodeNew and the
        /// error state.
        /// </summary>
        public enum SearchResultType { Exists, New, Empty }

        /// <summary>
        /// Sent alongside the filter to most filtered searches in populateAutoCompleteBox; for
        /// example, ReadMoneda receives the filter and 10. Serie, AlmArticulo_ConStockEnOrigen and
        /// AlmArticulo_ConEntradaEnOrigen do not send it, so changing this value leaves those three
        /// searches as they are.
        /// </summary>
        private const int MAX_COUNT = 10;

        /// <summary>
        /// Type name that every switch in this class reads. It must match a case label exactly,
        /// spaces and letter case included, as in "Forma de Pago" or "CRMOPORTUNIDADCLASE1". An
        /// unmatched name sends no request, and in the callbacks it yields a null CodeDescription
        /// or an empty list. It is also the outer key of the shared cache and the suffix of the
        /// server-error message.
        /// </summary>
        private string typeObject;
        /// <summary>
        /// Static, so one cache is shared by all instances. The outer key is typeObject and the
        /// inner key is the Code of a resolved record. readObjectCallback adds entries and
        /// setAutoCompleteBoxText reads them, both while holding a lock on this dictionary;
        /// clearCache empties it. An entry is never replaced: the first record stored for a type
        /// and code stays until the cache is cleared, even if later replies carry newer data.
        /// </summary>
        public static Dictionary<string, Dictionary<string, CodeDescription>> _codeDescriptionCache = new Dictionary<string, Dictionary<string, CodeDescription>>();
        /// <summary>
        /// Read only by Validate. "Recomendado" produces a warning and "Obligatorio" an error. Any
        /// other value, including null and the default left by the constructor, leaves ErrorType
        /// and ErrorMessage empty.
        /// </summary>
        public string ValidationType;
        /// <summary>
        /// Decides how changeSearchResultType presents a New result. When true, the value is shown
        /// as new and to be saved. When false, it is reported as not existing, with the error image
        /// and an Error state. The constructor does not set it, so it starts false.
        /// </summary>
        private bool isSimple;
        /// <summary>
        /// Set by changeSearchResultType: true after New and false after Exists or Empty. Callers
        /// can read or overwrite it through IsSelectedCodeNew, which raises no property
        /// notification.
        /// </summary>
        private bool isSelectedCodeNew;
        /// <summary>
        /// Written by setSearchType and by populateAutoCompleteBox, which sets AutoComplete; only
        /// getSearchType reads it.
        /// </summary>
        private SearchType searchType;
        /// <summary>
        /// Only stored and returned through its get/set pair; no lookup or callback in this class
        /// assigns it from a reply.
        /// </summary>
        private CodeDescription codeDescriptionAutoSelected;
        /// <summary>
        /// Only stored and returned through its get/set pair. No reply handler in this class sets
        /// it, so it reflects whatever the caller last passed in.
        /// </summary>
        private bool existsCodeDescription;
        private string errorAutoCompleteBox;
        /// <summary>
        /// Calls OnPropertyChanged with the property name on every set, even when the value does
        /// not change. No member of this class assigns it, so only outside code sets it.
        /// </summary>
        public string ErrorAutoCompleteBox
        {
            get { return errorAutoCompleteBox; }
            set { errorAutoCompleteBox = value;OnPropertyChanged("ErrorAutoCompleteBox"); }
        }

        private string _ErrorMessage;
        /// <summary>
        /// Assigned by changeSearchResultType, getErrorImage and Validate through this setter, so
        /// each assignment notifies listeners. Non-empty texts are passed through
        /// Translator.Translate before assignment; the resets to empty are not.
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value;OnPropertyChanged("ErrorMessage");}
        }

        private string _ErrorType;
        /// <summary>
        /// Holds "Ok", "Error", "Warning" or an empty string as assigned in this class. It is set
        /// separately from ErrorMessage, and always before it in the methods here. A listener on
        /// ErrorType can therefore briefly see the new type paired with the previous message.
        /// </summary>
        public string ErrorType
        {
            get { return _ErrorType; }
            set { _ErrorType = value; OnPropertyChanged("ErrorType"); }
        }

        /// <summary>
        /// Starts with no type name, no search type and no auto-selected value. RelatedTo becomes
        /// an empty string, so Split(',') on it gives a single empty element rather than failing on
        /// null. isSimple is left at false, so New results are reported as errors until
        /// setIsSimple(true) is called.
        /// </summary>
        public CodeDescriptionViewModel()
        {
            this.typeObject = string.Empty;
            this.isSelectedCodeNew = false;
            this.searchType = SearchType.None;
            this.codeDescriptionAutoSelected = null;
            this.existsCodeDescription = false;
            this.RelatedTo = string.Empty;
        }
        /// <summary>
        /// Neither read nor written by any member of this class.
        /// </summary>
        public bool IsFocused { get; set; }

        /// <summary>
        /// Exposes isSelectedCodeNew. The setter lets a caller override what changeSearchResultType
        /// last decided, and it raises no property notification.
        /// </summary>
        public bool IsSelectedCodeNew
        {
            get { return isSelectedCodeNew; }
            set { isSelectedCodeNew = value; }
        }

        /// <summary>
        /// Names one or more UcCodeDescription.Session keys that hold parent values. EmpDelegacion
        /// treats the whole string as one key. Capitulo, Descompuesto and AcopiodeNecesidades split
        /// it on commas and read keys by position. For example, "obra,oferta,presupuesto" yields
        /// the three parent codes for a Descompuesto lookup, in that order.
        /// </summary>
        public string RelatedTo { get; set; }

        /// <summary>
        /// Extra search arguments for some cases in populateAutoCompleteBox, expected as an
        /// object[]. CrmActividadTipo and CrmActividadMotivoCompletado expect two entries,
        /// AlmArticulo_ConStockEnOrigen four and AlmArticulo_ConEntradaEnOrigen two. Any other
        /// shape, or a non-array, makes those cases send no request and raise no event.
        /// </summary>
        public object Tag { get; set; }

        public SearchType getSearchType()
        {
            return this.searchType;
        }
        public void setSearchType(SearchType searchType)
        {
            this.searchType = searchType;
        }
        /// <summary>
        /// Must be called before any lookup or search, and must not change while a reply is
        /// pending, because both callbacks read typeObject when they run rather than when the
        /// request was sent. Changing it does not touch the cache or Session, so entries for the
        /// previous type remain available to other instances.
        /// </summary>
        public void setTypeObject(string typeObject)
        {
            this.typeObject = typeObject;
        }
        public string getTypeObject()
        {
            return this.typeObject;
        }
        /// <summary>
        /// Sets how changeSearchResultType presents a New result. With the default false, an
        /// unknown value is shown as an error.
        /// </summary>
        public void setIsSimple(bool isSimple)
        {
            this.isSimple = isSimple;
        }
        public void setCodeDescriptionAutoSelected(CodeDescription codeDescriptionAutoSelected)
        {
            this.codeDescriptionAutoSelected = codeDescriptionAutoSelected;
        }
        public CodeDescription getCodeDescriptionAutoSelected()
        {
            return this.codeDescriptionAutoSelected;
        }
        public void setExistsCodeDescription(bool existsCodeDescription)
        {
            this.existsCodeDescription = existsCodeDescription;
        }
        public bool getExistsCodeDescription()
        {
            return this.existsCodeDescription;
        }

        /// <summary>
        /// Resolves one typed code to a single record. A cache hit raises OnGetCodeDescription at
        /// once and returns. Otherwise the case for typeObject validates or converts the code,
        /// gathers any parent values from Session, and starts a service call whose reply goes to
        /// readObjectCallback. A case whose guard fails breaks without a request, so that input
        /// raises no event at all; for example, "abc" for Trabajador. Exceptions thrown while
        /// preparing the request are passed to NotifyErrorsHelper and also raise no event.
        /// </summary>
        public void setAutoCompleteBoxText(string code)
        {
            try
            {

                lock (_codeDescriptionCache)
                {
                    // A cache hit needs a type name, a type not listed by isParentDependentType,
                    // an inner entry for this exact text, and a subscriber to
                    // OnGetCodeDescription. The inner key is the Code of a record returned
                    // earlier, so the typed text must equal that Code. For Proveedor, typing "15"
                    // hits once a reply with Codigo 15 has been cached. Typing "015" misses and
                    // goes to the service, even though it parses to the same number.
                    if (typeObject != null && !isParentDependentType() && _codeDescriptionCache.ContainsKey(typeObject) && _codeDescriptionCache[typeObject].ContainsKey(code) && OnGetCodeDescription != null)
                    {
                        // On a hit the event is raised synchronously, still inside the lock,
                        // before this method returns; on the service path it arrives later from
                        // readObjectCallback. The lock is held by the raising thread, so a handler
                        // that calls back into this method on the same thread is not blocked by
                        // it.
                        OnGetCodeDescription(_codeDescriptionCache[typeObject][code]);
                        return;
                    }
                }

                // Each case chooses the service operation and the argument list for one type. Its
                // reply must be what readObjectCallback loads for the same typeObject. Adding a
                // type therefore needs a case here, a case in readObjectCallback, usually one in
                // populateAutoCompleteBox, and an entry in isParentDependentType if it reads
                // parent values.
                switch (this.typeObject)
                {
                    // Types keyed by text, such as this one and Forma de Pago, TipoIva,
                    // UnidadDeMedida and TipoPresupuesto, send the code exactly as typed, with no
                    // trimming or conversion and no guard against an empty string.
                    case "Moneda":
                        {
                            BrickControlService.Begin("ReadMonedaByCodigo", readObjectCallback, null, code);
                        }
                        break;
                    // Both company type names resolve a code with the same operation and are
                    // mapped the same way in readObjectCallback; they differ only in the search
                    // sent by populateAutoCompleteBox.
                    case "Empresa":
                    case "EmpresaBCtlAll":
                        {
                            BrickControlService.Begin("ReadEmpresaBCtl", readObjectCallback, null, code);
                        }
                        break;
                    case "EmpDelegacion":
                        {
                            // Needs the parent company under the single Session key named by
                            // RelatedTo; its ToString() is sent as the company code. The typed
                            // code must parse to a positive int: "7" sends 7, while "", "x" or "0"
                            // leave 0 from TryParse and send nothing. A missing parent key also
                            // sends nothing.
                            if (UcCodeDescription.Session.ContainsKey(RelatedTo))
                            {                                
                                int codigo;
                                int.TryParse(code, out codigo);
                                if (codigo > 0)
                                {                                    
                                    BrickControlService.Begin("ReadDelegacion", readObjectCallback, null, UcCodeDescription.Session[RelatedTo].ToString(), codigo);
                                }
                            }
                        }
                        break;
                    case "Trabajador":
                    case "TrabajadorNormal":
                        {
                            // int.TryParse sets the out value to 0 when parsing fails, so the
                            // single > 0 test rejects both unparsable and non-positive input. "-4"
                            // parses but is still skipped. TrabajadorNormal shares this lookup
                            // with Trabajador.
                            int trabOrden;
                            int.TryParse(code, out trabOrden);
                            if (trabOrden > 0)
                            {
                                BrickControlService.Begin("readTrabajadorBCtl", readObjectCallback, null, trabOrden);
                            }
                        }
                        break;
                    case "Proveedor":
                        {
                            // Same positive-int guard as Trabajador. The parsed number is sent,
                            // not the text, so "007" is requested as 7, and the reply's Code will
                            // read "7".
                            int prrord;
                            int.TryParse(code, out prrord);
                            if (prrord > 0)
                            {
                                BrickControlService.Begin("ReadCabezalProveedor", readObjectCallback, null, prrord);
                            }
                        }
                        break;
                    case "Cliente":
                        {
                            int cltord;
                            int.TryParse(code, out cltord);
                            if (cltord > 0)
                            {
                                BrickControlService.Begin("ReadClienteTercerosBCtl", readObjectCallback, null, cltord);
                            }
                        }
                        break;
                    // The case label contains spaces, and typeObject must match it exactly for any
                    // of the switches to handle this type.
                    case "Forma de Pago":
                        {
                            BrickControlService.Begin("GetFormaDePago", readObjectCallback, null, code);
                        }
                        break;
                    case "TipoIva":
                        {
                            BrickControlService.Begin("ReadTipoIva", readObjectCallback, null, code);
                        }
                        break;
                    case "UnidadDeMedida":
                        {
                            BrickControlService.Begin("ReadUnidadDeMedida", readObjectCallback, null, code);
                        }
                        break;
                    case "ObraBCtl":
                        {
                            // Sends the current user name in the last position, while ObraBCtlAll
                            // below sends an empty string there. Which records each variant
                            // returns is decided by the service, but both replies are mapped
                            // identically by readObjectCallback.
                            BrickControlService.Begin("ReadObraBCtlByUsuario", readObjectCallback, null, code, UserData.UserName);
                        }
                        break;
                    case "ObraBCtlAll":
                        {
                            BrickControlService.Begin("ReadObraBCtlByUsuario", readObjectCallback, null, code, string.Empty);
                        }
                        break;
                    case "TipoPresupuesto":
                        {
                            BrickControlService.Begin("ReadTipoPresupuesto", readObjectCallback, null, code);
                        }
                        break;
                    case "RolBCtl":
                        {
                            BrickControlService.Begin("ReadRolBCtl", readObjectCallback, null, code);
                        }
                        break;
                    case "Capitulo":
                        {
                            // RelatedTo must name at least two comma-separated Session keys, read
                            // by position as the two parent values. If either key is missing, the
                            // case breaks without a request. For example, with RelatedTo
                            // "CodObra,CodPres" and both keys set, their ToString() values are
                            // sent, followed by the typed code.
                            string[] relatedComponents = this.RelatedTo.Split(',');
                            if (!UcCodeDescription.Session.ContainsKey(relatedComponents[0]) || !UcCodeDescription.Session.ContainsKey(relatedComponents[1]))
                            {
                                break;
                            }
                            string cOb = UcCodeDescription.Session[relatedComponents[0]].ToString();
                            string cPrt = UcCodeDescription.Session[relatedComponents[1]].ToString();
                            BrickControlService.Begin("ReadCapitulo", readObjectCallback, null, cOb, cPrt, code);
                        }
                        break;
                    case "Descompuesto":
                        {
                            // Same pattern as Capitulo with three RelatedTo keys. All three must
                            // exist in Session, and their values are sent in RelatedTo order,
                            // followed by the code.
                            string[] relatedComponents = this.RelatedTo.Split(',');
                            if (!UcCodeDescription.Session.ContainsKey(relatedComponents[0]) || !UcCodeDescription.Session.ContainsKey(relatedComponents[1]) || !UcCodeDescription.Session.ContainsKey(relatedComponents[2]))
                            {
                                break;
                            }
                            string CodigoObra = UcCodeDescription.Session[relatedComponents[0]].ToString();
                            string CodigoOferta = UcCodeDescription.Session[relatedComponents[1]].ToString();
                            string CodPresupuesto = UcCodeDescription.Session[relatedComponents[2]].ToString();
                            BrickControlService.Begin("ReadDescompuestoByCapitulo", readObjectCallback, null, CodigoObra, CodigoOferta, CodPresupuesto, code);
                        }
                        break;
                    case "AcopiodeNecesidades":
                        {
                            // Only the first RelatedTo key is used here, whereas the search in
                            // populateAutoCompleteBox needs at least two. A parent value that is
                            // empty or whitespace-only is replaced with an empty string before
                            // sending; for example, "  " becomes "".
                            string[] relatedComponents = this.RelatedTo.Split(',');
                            if (!UcCodeDescription.Session.ContainsKey(relatedComponents[0]))
                            {
                                break;
                            }
                            string CodigoObra = (UcCodeDescription.Session[relatedComponents[0]]).ToString();
                            CodigoObra = !string.IsNullOrWhiteSpace(CodigoObra) ? CodigoObra : string.Empty;
                            BrickControlService.Begin("getAcopNece", readObjectCallback, null, CodigoObra, code);
                        }
                        break;
                    case "MaestroPrecios":
                        {
                            BrickControlService.Begin("ReadMaestroPrecios", readObjectCallback, null, code);
                        }
                        break;
                    case "CategoriaTrabajador":
                        {
                            BrickControlService.Begin("ReadCategoriaTrabajadorByCode", readObjectCallback, null, code);
                        }
                        break;
                    case "Curso":
                        {
                            // Int-keyed like Trabajador: only a positive parsed value is sent, as
                            // a number.
                            int cod;
                            int.TryParse(code, out cod);
                            if (cod > 0)
                            {
                                BrickControlService.Begin("ReadCursoByCode", readObjectCallback, null, cod);
                            }
                        }
                        break;
                    case "Serie":
                        {
                            // Session["Empresa"] must hold an EmpresaBCtl object, not a code
                            // string, or the cast throws and the outer catch reports it. Without
                            // that key, an empty company code is sent together with the typed code
                            // and the user name.
                            string codigoEmpresa = string.Empty;
                            if (UcCodeDescription.Session.ContainsKey("Empresa"))
                            {
                                codigoEmpresa = ((EmpresaBCtl)UcCodeDescription.Session["Empresa"]).CodEmpresa;
                            }
                            BrickControlService.Begin("ReadSerieByCodeEmpUser", readObjectCallback, null, codigoEmpresa, code, UserData.UserName);
                        }
                        break;
                    case "PlantillaWord":
                        {
                            // Two guards run in order. The code must parse to a positive int, and
                            // then Session must hold "OrigenPlantilla". Failing either sends
                            // nothing. The concept value from Session and the parsed number are
                            // sent, not the raw text.
                            string concepto = string.Empty;
                            int codigo;
                            int.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            if (!UcCodeDescription.Session.ContainsKey("OrigenPlantilla"))
                            {
                                break;
                            }
                            concepto = (UcCodeDescription.Session["OrigenPlantilla"]).ToString();
                            BrickControlService.Begin("ReadPlantillaWordBC", readObjectCallback, null, concepto, codigo);
                        }
                        break;
                    case "Pais":
                        {
                            BrickControlService.Begin("ReadSusPais", readObjectCallback, null, code);
                        }
                        break;
                    case "CrmContacto":
                        {
                            // The CRM, warehouse and similar numeric types use long.TryParse with
                            // a <= 0 break, so the accepted range is 1 to long.MaxValue. "0",
                            // "-1", "" and "12a" all send nothing, and "12" sends 12 as a long.
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmContactoBase", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmActividades":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCRMActividad", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmCuentas":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmCuentasBase", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmTipoCuenta":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmCuentasTipos", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmOrigenDato":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOrigenDatos", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmContactoClase":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmContactosClase1", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmContactoSubClase":
                        {
                            // Sub-class lookups need the parent id that a resolved
                            // CrmContactoClase reply stored in Session["CrmContactoClase1"]. If
                            // the key is absent or its value is empty, the parent stays 0 and is
                            // still sent with the code. A non-numeric stored value makes
                            // long.Parse throw, which the outer catch reports without sending a
                            // request.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmContactoClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmContactoClase1"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["CrmContactoClase1"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmContactosClase1Sub", readObjectCallback, null, clase1, codigo);
                        }
                        break;
                    case "CrmCuentaClase1":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmCuentasClase1", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmCuentaSubClase1":
                        {
                            // The parent key "CrmCuentaClase1" is written by readObjectCallback
                            // when a CrmCuentaClase1 record resolves. The same pairing of resolved
                            // class and Session key holds for CrmCuentaClase2 and for the
                            // CrmOpoClase1 to CrmOpoClase5 keys further down.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmCuentaClase1"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["CrmCuentaClase1"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmCuentasClase1Sub", readObjectCallback, null, clase1, codigo);
                        }
                        break;
                    case "CrmCuentaClase2":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmCuentasClase2", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmCuentaSubClase2":
                        {
                            // The parent comes from "CrmCuentaClase2". If no class 2 record has
                            // been resolved since the key was last set, the parent is sent as 0.
                            long clase2 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase2") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmCuentaClase2"].ToString()))
                            {
                                clase2 = long.Parse(UcCodeDescription.Session["CrmCuentaClase2"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmCuentasClase2Sub", readObjectCallback, null, clase2, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE1":
                        {
                            // These five type names are written in upper case, unlike most others,
                            // and must reach setTypeObject in exactly this form.
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase1", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE2":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase2", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE3":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase3", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE4":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase4", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE5":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase5", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE1":
                        {
                            // Reads the parent from "CrmOpoClase1". That key is not a type name;
                            // it is the key readObjectCallback writes when a CRMOPORTUNIDADCLASE1
                            // record resolves. Sub-classes 2 to 5 follow the same numbering with
                            // their own keys.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase1"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["CrmOpoClase1"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase1Sub", readObjectCallback, null, clase1, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE2":
                        {
                            long clase2 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase2") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase2"].ToString()))
                            {
                                clase2 = long.Parse(UcCodeDescription.Session["CrmOpoClase2"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase2Sub", readObjectCallback, null, clase2, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE3":
                        {
                            long clase3 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase3") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase3"].ToString()))
                            {
                                clase3 = long.Parse(UcCodeDescription.Session["CrmOpoClase3"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase3Sub", readObjectCallback, null, clase3, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE4":
                        {
                            long clase4 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase4") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase4"].ToString()))
                            {
                                clase4 = long.Parse(UcCodeDescription.Session["CrmOpoClase4"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase4Sub", readObjectCallback, null, clase4, codigo);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE5":
                        {
                            long clase5 = 0;
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase5") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase5"].ToString()))
                            {
                                clase5 = long.Parse(UcCodeDescription.Session["CrmOpoClase5"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase5Sub", readObjectCallback, null, clase5, codigo);
                        }
                        break;
                    case "CrmOportunidadEstado":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesEstados", readObjectCallback, null, codigo);
                        }
                        break;
                    case "Usuario":
                        {
                            // No guard here: the text is sent as typed, including an empty string.
                            BrickControlService.Begin("ReadUsuarioBCtl", readObjectCallback, null, code);
                        }
                        break;
                    case "CrmOportunidades":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmActividadTipo":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCRMActividadTipo", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CrmActividadMotivoCompletado":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadCRMActividadMotivoCompletado", readObjectCallback, null, codigo);
                        }
                        break;
                    case "AlmArticuloFamilia":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadArticulosFamilias", readObjectCallback, null, codigo);
                        }
                        break;
                    case "AlmArticuloFamiliaSub":
                        {
                            // The parent key "AlmArticuloFamilia" is the same string as the parent
                            // type name. readObjectCallback writes it when an AlmArticuloFamilia
                            // record resolves.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia") && !string.IsNullOrEmpty(UcCodeDescription.Session["AlmArticuloFamilia"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["AlmArticuloFamilia"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadArticulosFamiliasSub", readObjectCallback, null, clase1, codigo);
                        }
                        break;
                    case "AlmArticuloClase1":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadArticulosClase1", readObjectCallback, null, codigo);
                        }
                        break;
                    case "AlmArticuloClase1Sub":
                        {
                            // Parent from "AlmArticuloClase1", written when an AlmArticuloClase1
                            // record resolves; with no such record the parent is sent as 0.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["AlmArticuloClase1"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["AlmArticuloClase1"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadArticulosClase1Sub", readObjectCallback, null, clase1, codigo);
                        }
                        break;
                    case "AlmClaseGeneral":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadClaseGeneral", readObjectCallback, null, codigo);
                        }
                        break;
                    case "AlmClaseGeneralSub":
                        {
                            // Parent from "AlmClaseGeneral", written when an AlmClaseGeneral
                            // record resolves.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral") && !string.IsNullOrEmpty(UcCodeDescription.Session["AlmClaseGeneral"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["AlmClaseGeneral"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadClaseGeneralSub", readObjectCallback, null, clase1, codigo);
                        }
                        break;
                    case "ObraTipo":
                        {
                            // The code is parsed as a long but sent as an int through
                            // Convert.ToInt32. A value above int.MaxValue, such as "3000000000",
                            // passes the > 0 test and then throws OverflowException, which the
                            // outer catch reports with no request sent.
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadObraTipo", readObjectCallback, null, Convert.ToInt32(codigo));
                        }
                        break;
                    case "ObraTipoSub":
                        {
                            // Both the parent read from Session["ObraTipo"] and the typed code are
                            // converted to int before sending, so each must fit the int range or
                            // the outer catch reports an OverflowException.
                            long clase1 = 0;
                            if (UcCodeDescription.Session.ContainsKey("ObraTipo") && !string.IsNullOrEmpty(UcCodeDescription.Session["ObraTipo"].ToString()))
                            {
                                clase1 = long.Parse(UcCodeDescription.Session["ObraTipo"].ToString());
                            }
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadObraTipoSub", readObjectCallback, null, Convert.ToInt32(clase1), Convert.ToInt32(codigo));
                        }
                        break;
                    case "AlmArticulo":
                    case "AlmArticulo_Stockeable":
                    case "AlmArticulo_ConStockEnOrigen":
                    case "AlmArticulo_ConEntradaEnOrigen":
                        {
                            // The four article variants resolve a code the same way, by numeric
                            // id; they differ only in the search that populateAutoCompleteBox
                            // sends.
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadAlmArticuloById", readObjectCallback, null, codigo);
                        }
                        break;
                    case "Idiomas":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);
                            if (codigo <= 0)
                            {
                                break;
                            }
                            BrickControlService.Begin("ReadIdiomaById", readObjectCallback, null, codigo);
                        }
                        break;
                    case "AjusteInventario":
                        {
                            long codigo;
                            long.TryParse(code, out codigo);

                            if (codigo <= 0)
                                break;

                            BrickControlService.Begin("ReadInventarioAjusteClasificacion", readObjectCallback, null, codigo);
                        }
                        break;
                    case "PedidoDeCompraTipo":
                    case "PedidoDeCompraTipoNormal":
                        {
                            // These purchasing types parse to int rather than long, so the
                            // accepted range ends at int.MaxValue. A larger number such as
                            // "3000000000" fails int.TryParse, leaves 0 and sends nothing, without
                            // an exception.
                            int codigo;
                            int.TryParse(code, out codigo);

                            if (codigo <= 0)
                                break;

                            BrickControlService.Begin("ProcessReadPedidoDeCompraTipo", readObjectCallback, null, codigo);
                        }
                        break;
                    case "PedidoDeCompraEmbalajeTipo":
                        {
                            int codigo;
                            int.TryParse(code, out codigo);

                            if (codigo <= 0)
                                break;

                            BrickControlService.Begin("ProcessReadPedidoDeCompraEmbalajeTipo", readObjectCallback, null, codigo);
                        }
                        break;
                    case "CompraTipo":
                    case "CompraTipoNormal":
                        {
                            int codigo;
                            int.TryParse(code, out codigo);

                            if (codigo <= 0)
                                break;

                            BrickControlService.Begin("ProcessReadCompraTipo", readObjectCallback, null, codigo);
                        }
                        break;
                    // An unknown type name falls here, sends nothing and raises no event.
                    default:
                        {
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Reports failures while building a request, such as an invalid cast of
                // Session["Empresa"], a failed long.Parse of a stored parent, an int overflow, or
                // a RelatedTo with fewer keys than the case reads. No request is sent and no event
                // is raised.
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Checks a code and description pair against the service. There is no cache lookup, but
        /// replies go through readObjectCallback, so a match is cached and raised through
        /// OnGetCodeDescription, and a miss raises null. Types without a case send nothing and
        /// raise nothing, including TrabajadorNormal and the parent-dependent Capitulo, Serie and
        /// sub-class types.
        /// </summary>
        public void checkExistsCodeDescription(CodeDescription codeDescription)
        {
            try
            {
                switch (this.typeObject)
                {
                    case "Moneda":
                        {
                            // Most cases here send Code and Description together; whether both
                            // must match is left to the service operation.
                            BrickControlService.Begin("ReadMonedaByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "Empresa":
                    case "EmpresaBCtlAll":
                        {
                            BrickControlService.Begin("ReadEmpresaByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "EmpDelegacion":
                        {
                            // The only case here that uses a parent value. It sends the parent
                            // company, the code and the description as text, without the int
                            // parsing that setAutoCompleteBoxText applies to this type.
                            if (UcCodeDescription.Session.ContainsKey(RelatedTo))
                            {
                                BrickControlService.Begin("ReadDelegacionByCodeDesc", readObjectCallback, null, UcCodeDescription.Session[RelatedTo].ToString(), codeDescription.Code, codeDescription.Description);
                            }
                        }
                        break;
                    case "Trabajador":
                        {
                            // Trabajador, Proveedor and Cliente send only the code, not the
                            // description, to their ByNewCode operations. readObjectCallback still
                            // loads the same single entity type for these replies as for the
                            // ordinary lookup.
                            BrickControlService.Begin("ReadTrabajadorBCtlByNewCode", readObjectCallback, null, codeDescription.Code);
                        }
                        break;
                    case "Proveedor":
                        {
                            BrickControlService.Begin("ReadProveedorBCtlByNewCode", readObjectCallback, null, codeDescription.Code);
                        }
                        break;
                    case "Cliente":
                        {
                            BrickControlService.Begin("ReadClienteTercerosBCtlByNewCode", readObjectCallback, null, codeDescription.Code);
                        }
                        break;
                    case "Forma de Pago":
                        {
                            BrickControlService.Begin("ReadFormaPagoByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "TipoIva":
                        {
                            BrickControlService.Begin("ReadTipoIvaByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "UnidadDeMedida":
                        {
                            BrickControlService.Begin("ReadUnidadDeMedidaByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "ObraBCtl":
                        {
                            BrickControlService.Begin("ReadObraBCtlByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description, UserData.UserName);
                        }
                        break;
                    case "ObraBCtlAll":
                        {
                            BrickControlService.Begin("ReadObraBCtlByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description, string.Empty);
                        }
                        break;
                    case "TipoPresupuesto":
                        {
                            BrickControlService.Begin("ReadTipoPresupuestoByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CategoriaTrabajador":
                        {
                            BrickControlService.Begin("ReadCategoriaTrabajadorByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "Curso":
                        {
                            // Uses int.Parse, unlike TryParse in setAutoCompleteBoxText. A
                            // non-numeric code throws FormatException, reported by the catch below
                            // with no request sent and no event raised.
                            BrickControlService.Begin("ReadCursoByCodeDesc", readObjectCallback, null, int.Parse(codeDescription.Code), codeDescription.Description);
                        }
                        break;
                    case "RolBCtl":
                        {
                            BrickControlService.Begin("ReadRolBCtlByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmActividades":
                        {
                            BrickControlService.Begin("ReadCrmActividadByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmContacto":
                        {
                            BrickControlService.Begin("ReadCrmContactoByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmCuentas":
                        {
                            BrickControlService.Begin("ReadCrmCuentasByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmTipoCuenta":
                        {
                            BrickControlService.Begin("ReadCrmCuentasTipoByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmOrigenDato":
                        {
                            BrickControlService.Begin("ReadCrmOrigenDatosByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmContactoClase":
                        {
                            BrickControlService.Begin("ReadCrmContactosClase1ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmCuentaClase1":
                        {
                            BrickControlService.Begin("ReadCrmCuentasClase1ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmCuentaClase2":
                        {
                            BrickControlService.Begin("ReadCrmCuentasClase2ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE1":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase1ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE2":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase2ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE3":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase3ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE4":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase4ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE5":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase5ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmOportunidadEstado":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesEstadosByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "Usuario":
                        {
                            // Reuses the lookup operation from setAutoCompleteBoxText and sends
                            // only the code; the description is ignored.
                            BrickControlService.Begin("ReadUsuarioBCtl", readObjectCallback, null, codeDescription.Code);
                        }
                        break;
                    case "CrmOportunidades":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesVersionActivaByCodeDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmActividadTipo":
                        {
                            BrickControlService.Begin("ReadCRMActividadTipoByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "CrmActividadMotivoCompletado":
                        {
                            BrickControlService.Begin("ReadCRMActividadMotivoCompletadoByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "AlmArticuloFamilia":
                        {
                            BrickControlService.Begin("ReadArticulosFamiliasByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "AlmArticuloClase1":
                        {
                            BrickControlService.Begin("ReadArticulosClase1ByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "AlmClaseGeneral":
                        {
                            BrickControlService.Begin("ReadClaseGeneralByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    case "AlmArticulo":
                    case "AlmArticulo_Stockeable":
                    case "AlmArticulo_ConStockEnOrigen":
                    case "AlmArticulo_ConEntradaEnOrigen":
                        {
                            // Sends the text code, while the reply's Code becomes IdArticulo and
                            // CodeAlter holds Codigo. The cache entry this creates is therefore
                            // keyed by the numeric id, not by the text that was checked.
                            BrickControlService.Begin("ReadAlmArticuloByCodigo", readObjectCallback, null, codeDescription.Code);
                        }
                        break;
                    case "Idiomas":
                        {
                            BrickControlService.Begin("ReadIdiomaByCodDesc", readObjectCallback, null, codeDescription.Code, codeDescription.Description);
                        }
                        break;
                    // An explicit empty case with the same effect as default: nothing is sent for
                    // this type.
                    case "AjusteInventario":
                        {
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // A null codeDescription argument or a failed int.Parse ends up here, passed to
                // NotifyErrorsHelper, with no request sent and no event raised.
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Handles the reply to any single-record request from setAutoCompleteBoxText or
        /// checkExistsCodeDescription, deferring the work through UiThread.BeginInvoke. An
        /// Exception reply raises OnGetServerError. Otherwise the reply is loaded as the entity
        /// type chosen by typeObject and mapped to a CodeDescription with Code, optional CodeAlter,
        /// Description and SelectedObject. Some parent types also write to Session. The result is
        /// then cached and raised through OnGetCodeDescription.
        /// </summary>
        private void readObjectCallback(object sender,ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // ReturnValue holds either the service result or an Exception; only a
                // non-Exception reply is loaded and mapped.
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    try
                    {
                        // Stays null when the reply is null, empty or unsuccessful, or when
                        // typeObject has no case. Null is still passed to OnGetCodeDescription, so
                        // handlers must treat null as "not found".
                        CodeDescription codeDescription = null;
                        // Read when the deferred work runs, so it must still hold the type the
                        // request was sent for. Otherwise the reply is loaded as a different
                        // entity type.
                        switch (this.typeObject)
                        {
                            case "Moneda":
                                {
                                    Moneda moneda = clientEventArgs.LoadResult<Moneda>();
                                    if (moneda != null)
                                    {
                                        // Single-entity cases load the reply directly and leave
                                        // codeDescription null when LoadResult returns null.
                                        codeDescription = new CodeDescription { Code = moneda.Codigo, Description = moneda.Descripcion, SelectedObject = moneda };
                                    }
                                }
                                break;
                            case "Empresa":
                            case "EmpresaBCtlAll":
                                {
                                    EmpresaBCtl empresa = clientEventArgs.LoadResult<EmpresaBCtl>();
                                    if (empresa != null)
                                    {
                                        // Types that carry a second code (company, worker,
                                        // supplier, client, obra, CRM account, article, language)
                                        // put it in CodeAlter. The cache and all Code comparisons
                                        // use Code only, so typing the CodeAlter value never
                                        // produces a cache hit.
                                        codeDescription = new CodeDescription { Code = empresa.CodEmpresa, CodeAlter = empresa.EmpCodM, Description = empresa.Denominacion, SelectedObject = empresa };
                                    }
                                }
                                break;
                            case "EmpDelegacion":
                                {
                                    Delegacion delegacion = clientEventArgs.LoadResult<Delegacion>();
                                    if (delegacion != null)
                                    {
                                        codeDescription = new CodeDescription { Code = delegacion.Codigo.ToString(), Description = delegacion.Descripcion, SelectedObject = delegacion };
                                    }
                                }
                                break;
                            case "Trabajador":
                            case "TrabajadorNormal":
                                {
                                    TrabajadorBCtl trabajador = clientEventArgs.LoadResult<TrabajadorBCtl>();
                                    if (trabajador != null)
                                    {
                                        // Numeric keys become text through ToString, so an Orden
                                        // of 42 becomes Code "42", the same text a user types for
                                        // a later cache hit.
                                        codeDescription = new CodeDescription { Code = trabajador.Orden.ToString(), CodeAlter = trabajador.TraOrdenM, Description = trabajador.NombreCompleto, SelectedObject = trabajador };
                                    }
                                }
                                break;
                            case "Proveedor":
                                {
                                    ProveedorBCtl proveedor = clientEventArgs.LoadResult<ProveedorBCtl>();
                                    if (proveedor != null)
                                    {
                                        codeDescription = new CodeDescription { Code = proveedor.Codigo.ToString(), CodeAlter = proveedor.PrrCodM, Description = proveedor.NombreCompleto, SelectedObject = proveedor };
                                    }
                                }
                                break;
                            case "Cliente":
                                {
                                    ClienteTercerosBCtl cliente = clientEventArgs.LoadResult<ClienteTercerosBCtl>();
                                    if (cliente != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cliente.Codigo.ToString(), CodeAlter = cliente.CltCodM, Description = cliente.NombreCompleto, SelectedObject = cliente };
                                    }
                                }
                                break;
                            case "Forma de Pago":
                                {
                                    FormaDePago formaDePago = clientEventArgs.LoadResult<FormaDePago>();
                                    if (formaDePago != null)
                                    {
                                        codeDescription = new CodeDescription { Code = formaDePago.Codigo, Description = formaDePago.Descripcion, SelectedObject = formaDePago };
                                    }
                                }
                                break;
                            case "TipoIva":
                                {
                                    TipoIva tipoIva = clientEventArgs.LoadResult<TipoIva>();
                                    if (tipoIva != null)
                                    {
                                        codeDescription = new CodeDescription { Code = tipoIva.Codigo, Description = tipoIva.Descripcion, SelectedObject = tipoIva };
                                    }
                                }
                                break;
                            case "UnidadDeMedida":
                                {
                                    UnidadDeMedida unidadDeMedida = clientEventArgs.LoadResult<UnidadDeMedida>();
                                    if (unidadDeMedida != null)
                                    {
                                        codeDescription = new CodeDescription { Code = unidadDeMedida.Codigo, Description = unidadDeMedida.Descripcion, SelectedObject = unidadDeMedida };
                                    }
                                }
                                break;
                            case "ObraBCtl":
                            case "ObraBCtlAll":
                                {
                                    ObraBCtl obraBCtl = clientEventArgs.LoadResult<ObraBCtl>();
                                    if (obraBCtl != null)
                                    {
                                        codeDescription = new CodeDescription { Code = obraBCtl.Codigo, CodeAlter = obraBCtl.ObrCodM, Description = obraBCtl.Descripcion, SelectedObject = obraBCtl };
                                    }
                                }
                                break;
                            case "TipoPresupuesto":
                                {
                                    TipoPresupuesto tipoPresupuesto = clientEventArgs.LoadResult<TipoPresupuesto>();
                                    if (tipoPresupuesto != null)
                                    {
                                        codeDescription = new CodeDescription { Code = tipoPresupuesto.Codigo, Description = tipoPresupuesto.Descripcion, SelectedObject = tipoPresupuesto };
                                    }
                                }
                                break;
                            case "Capitulo":
                                {
                                    Capitulo cap = clientEventArgs.LoadResult<Capitulo>();
                                    if (cap != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cap.Codigo, Description = cap.Descripcion, SelectedObject = cap };
                                    }
                                }
                                break;
                            case "Descompuesto":
                                {
                                    Descompuesto des = clientEventArgs.LoadResult<Descompuesto>();
                                    if (des != null)
                                    {
                                        codeDescription = new CodeDescription { Code = des.Codigo, Description = des.Descripcion, SelectedObject = des };
                                    }
                                }
                                break;
                            case "AcopiodeNecesidades":
                                {
                                    AcopiodeNecesidades acNece = clientEventArgs.LoadResult<AcopiodeNecesidades>();
                                    if (acNece != null)
                                    {
                                        // The code is taken from AnUniCod and the description from
                                        // DescripcionUnitario, not from fields named Codigo or
                                        // Descripcion as in most other cases.
                                        codeDescription = new CodeDescription { Code = acNece.AnUniCod, Description = acNece.DescripcionUnitario, SelectedObject = acNece };
                                    }
                                }
                                break;
                            case "MaestroPrecios":
                                {
                                    MaestroPrecios maestroPrecios = clientEventArgs.LoadResult<MaestroPrecios>();
                                    if (maestroPrecios != null)
                                    {
                                        // IdBaseDatos serves as the Code, so that is also the key
                                        // under which the record is cached.
                                        codeDescription = new CodeDescription { Code = maestroPrecios.IdBaseDatos, Description = maestroPrecios.Descripcion, SelectedObject = maestroPrecios };
                                    }
                                }
                                break;
                            case "CategoriaTrabajador":
                                {
                                    CategoriaTrabajador categoriaTrabajador = clientEventArgs.LoadResult<CategoriaTrabajador>();
                                    if (categoriaTrabajador != null)
                                    {
                                        codeDescription = new CodeDescription { Code = categoriaTrabajador.Codigo, Description = categoriaTrabajador.Categoria, SelectedObject = categoriaTrabajador };
                                    }
                                }
                                break;
                            case "RolBCtl":
                                {
                                    RolBCtl rol = clientEventArgs.LoadResult<RolBCtl>();
                                    if (rol != null)
                                    {
                                        codeDescription = new CodeDescription { Code = rol.Codigo, Description = rol.Denominacion, SelectedObject = rol };
                                    }
                                }
                                break;
                            case "Curso":
                                {
                                    Curso curso = clientEventArgs.LoadResult<Curso>();
                                    if (curso != null)
                                    {
                                        codeDescription = new CodeDescription { Code = curso.Codigo.ToString(), Description = curso.Descripcion, SelectedObject = curso };
                                    }
                                }
                                break;
                            case "Serie":
                                {
                                    Serie serie = clientEventArgs.LoadResult<Serie>();
                                    if (serie != null)
                                    {
                                        // The Code is SerieLibre and the Description is empty, so
                                        // anything that displays "description [code]" shows no
                                        // description for a series.
                                        codeDescription = new CodeDescription { Code = serie.SerieLibre, Description = string.Empty, SelectedObject = serie };
                                    }
                                }
                                break;
                            case "PlantillaWord":
                                {
                                    PlantillaWord plantillaWord = clientEventArgs.LoadResult<PlantillaWord>();
                                    if (plantillaWord != null)
                                    {
                                        codeDescription = new CodeDescription { Code = plantillaWord.Codigo.ToString(), Description = plantillaWord.Descripcion, SelectedObject = plantillaWord };
                                    }
                                }
                                break;
                            case "Pais":
                                {
                                    SusPaises susPaises = clientEventArgs.LoadResult<SusPaises>();
                                    if (susPaises != null)
                                    {
                                        codeDescription = new CodeDescription { Code = susPaises.Codigo, Description = susPaises.Nombre, SelectedObject = susPaises };
                                    }
                                }
                                break;
                            case "CrmActividades":
                                {
                                    BusinessReadResult<CRMActividad> actividades = clientEventArgs.LoadResult<BusinessReadResult<CRMActividad>>();
                                    // This reply is a BusinessReadResult list rather than a single
                                    // entity. The first object is used when Count is above 0, and
                                    // otherwise the result stays null.
                                    CRMActividad crmActividad = actividades.Count > 0 ? actividades.Objects[0] : null;
                                    if (crmActividad != null)
                                    {
                                        codeDescription = new CodeDescription { Code = crmActividad.IdActividad.ToString(), Description = crmActividad.Descripcion, SelectedObject = crmActividad };
                                    }
                                }
                                break;
                            case "CrmContacto":
                                {
                                    CrmContacto contacto = clientEventArgs.LoadResult<CrmContacto>();
                                    if (contacto != null)
                                    {
                                        codeDescription = new CodeDescription { Code = contacto.Codigo.ToString(), Description = contacto.NombreCompleto, SelectedObject = contacto };
                                    }
                                }
                                break;
                            case "CrmCuentas":
                                {
                                    CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                                    if (cuenta != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cuenta.Codigo.ToString(), CodeAlter = cuenta.CodigoUsuario, Description = cuenta.Nombre, SelectedObject = cuenta };
                                    }
                                }
                                break;
                            case "CrmTipoCuenta":
                                {
                                    CrmCuentasTipos tipoCuenta = clientEventArgs.LoadResult<CrmCuentasTipos>();
                                    if (tipoCuenta != null)
                                    {
                                        codeDescription = new CodeDescription { Code = tipoCuenta.IdCuentaTipo.ToString(), Description = tipoCuenta.Nombre, SelectedObject = tipoCuenta };
                                    }
                                }
                                break;
                            case "CrmOrigenDato":
                                {
                                    CrmOrigenDatos origenDato = clientEventArgs.LoadResult<CrmOrigenDatos>();
                                    if (origenDato != null)
                                    {
                                        codeDescription = new CodeDescription { Code = origenDato.Codigo.ToString(), Description = origenDato.Nombre, SelectedObject = origenDato };
                                    }
                                }
                                break;
                            case "CrmContactoClase":
                                {
                                    CrmContactosClase1 claseContacto = clientEventArgs.LoadResult<CrmContactosClase1>();
                                    if (claseContacto != null)
                                    {
                                        codeDescription = new CodeDescription { Code = claseContacto.Codigo.ToString(), Description = claseContacto.Nombre, SelectedObject = claseContacto };
                                        #region Session
                                        // Besides building the CodeDescription, a resolved contact
                                        // class writes its name and id into Session, so that
                                        // CrmContactoSubClase lookups and searches can read the
                                        // parent id from "CrmContactoClase1". Each key is added
                                        // when missing and overwritten otherwise, so the most
                                        // recently resolved class replaces any earlier one:
                                        // resolving class 3 after class 1 leaves "3" stored.
                                        if (!UcCodeDescription.Session.ContainsKey("CrmDescContactoClase1"))
                                        {
                                            UcCodeDescription.Session.Add("CrmDescContactoClase1", claseContacto.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmDescContactoClase1"] = claseContacto.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
                                        {
                                            UcCodeDescription.Session.Add("CrmContactoClase1", claseContacto.Codigo.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmContactoClase1"] = claseContacto.Codigo.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CrmContactoSubClase":
                                {
                                    CrmContactosClase1Sub claseContacto = clientEventArgs.LoadResult<CrmContactosClase1Sub>();
                                    if (claseContacto != null)
                                    {
                                        codeDescription = new CodeDescription { Code = claseContacto.Codigo.ToString(), Description = claseContacto.Nombre, SelectedObject = claseContacto };
                                    }
                                }
                                break;
                            case "CrmCuentaClase1":
                                {
                                    CrmCuentasClase1 cuentaClase1 = clientEventArgs.LoadResult<CrmCuentasClase1>();
                                    if (cuentaClase1 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cuentaClase1.Codigo.ToString(), Description = cuentaClase1.Nombre, SelectedObject = cuentaClase1 };
                                        #region Session
                                        // Writes "CrmDescCuentaClase1" and "CrmCuentaClase1" in
                                        // the same add-or-overwrite way. CrmCuentaSubClase1
                                        // requests read the id back from the second key.
                                        if (!UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase1"))
                                        {
                                            UcCodeDescription.Session.Add("CrmDescCuentaClase1", cuentaClase1.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmDescCuentaClase1"] = cuentaClase1.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmCuentaClase1"))
                                        {
                                            UcCodeDescription.Session.Add("CrmCuentaClase1", cuentaClase1.Codigo.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmCuentaClase1"] = cuentaClase1.Codigo.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CrmCuentaSubClase1":
                                {
                                    CrmCuentasClase1Sub cuentaClase1 = clientEventArgs.LoadResult<CrmCuentasClase1Sub>();
                                    if (cuentaClase1 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cuentaClase1.Codigo.ToString(), Description = cuentaClase1.Nombre, SelectedObject = cuentaClase1 };
                                    }
                                }
                                break;
                            case "CrmCuentaClase2":
                                {
                                    CrmCuentasClase2 cuentaClase2 = clientEventArgs.LoadResult<CrmCuentasClase2>();
                                    if (cuentaClase2 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cuentaClase2.Codigo.ToString(), Description = cuentaClase2.Nombre, SelectedObject = cuentaClase2 };
                                        #region Session
                                        // Writes "CrmDescCuentaClase2" and "CrmCuentaClase2";
                                        // CrmCuentaSubClase2 reads the id from the second key.
                                        if (!UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase2"))
                                        {
                                            UcCodeDescription.Session.Add("CrmDescCuentaClase2", cuentaClase2.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmDescCuentaClase2"] = cuentaClase2.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmCuentaClase2"))
                                        {
                                            UcCodeDescription.Session.Add("CrmCuentaClase2", cuentaClase2.Codigo.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmCuentaClase2"] = cuentaClase2.Codigo.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CrmCuentaSubClase2":
                                {
                                    CrmCuentasClase2Sub cuentaClase2 = clientEventArgs.LoadResult<CrmCuentasClase2Sub>();
                                    if (cuentaClase2 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = cuentaClase2.Codigo.ToString(), Description = cuentaClase2.Nombre, SelectedObject = cuentaClase2 };
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE1":
                                {
                                    CrmOportunidadesClase1 clase1 = clientEventArgs.LoadResult<CrmOportunidadesClase1>();
                                    if (clase1 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = clase1.IdOportunidadClase1.ToString(), Description = clase1.Nombre, SelectedObject = clase1 };
                                        #region Session
                                        // Stores the name under "CrmOpoDescClase1" and
                                        // IdOportunidadClase1 as text under "CrmOpoClase1", which
                                        // CRMOPORTUNIDADSUBCLASE1 lookups and searches parse back
                                        // with long.Parse.
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase1"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoDescClase1", clase1.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoDescClase1"] = clase1.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoClase1", clase1.IdOportunidadClase1.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoClase1"] = clase1.IdOportunidadClase1.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE2":
                                {
                                    CrmOportunidadesClase2 clase2 = clientEventArgs.LoadResult<CrmOportunidadesClase2>();
                                    if (clase2 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = clase2.IdOportunidadClase2.ToString(), Description = clase2.Nombre, SelectedObject = clase2 };
                                        #region Session
                                        // Classes 2 to 5 repeat the same Session pattern, each
                                        // writing its own numbered description and id keys, read
                                        // back by the matching sub-class case.
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase2"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoDescClase2", clase2.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoDescClase2"] = clase2.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoClase2", clase2.IdOportunidadClase2.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoClase2"] = clase2.IdOportunidadClase2.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE3":
                                {
                                    CrmOportunidadesClase3 clase3 = clientEventArgs.LoadResult<CrmOportunidadesClase3>();
                                    if (clase3 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = clase3.IdOportunidadClase3.ToString(), Description = clase3.Nombre, SelectedObject = clase3 };
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase3"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoDescClase3", clase3.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoDescClase3"] = clase3.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoClase3", clase3.IdOportunidadClase3.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoClase3"] = clase3.IdOportunidadClase3.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE4":
                                {
                                    CrmOportunidadesClase4 clase4 = clientEventArgs.LoadResult<CrmOportunidadesClase4>();
                                    if (clase4 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = clase4.IdOportunidadClase4.ToString(), Description = clase4.Nombre, SelectedObject = clase4 };
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase4"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoDescClase4", clase4.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoDescClase4"] = clase4.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoClase4", clase4.IdOportunidadClase4.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoClase4"] = clase4.IdOportunidadClase4.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE5":
                                {
                                    CrmOportunidadesClase5 clase5 = clientEventArgs.LoadResult<CrmOportunidadesClase5>();
                                    if (clase5 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = clase5.IdOportunidadClase5.ToString(), Description = clase5.Nombre, SelectedObject = clase5 };
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase5"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoDescClase5", clase5.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoDescClase5"] = clase5.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
                                        {
                                            UcCodeDescription.Session.Add("CrmOpoClase5", clase5.IdOportunidadClase5.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["CrmOpoClase5"] = clase5.IdOportunidadClase5.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE1":
                                {
                                    CrmOportunidadesClase1Sub subclase1 = clientEventArgs.LoadResult<CrmOportunidadesClase1Sub>();
                                    if (subclase1 != null)
                                    {
                                        // Sub-class replies write nothing to Session; only the
                                        // parent-class cases do.
                                        codeDescription = new CodeDescription { Code = subclase1.SubClase1.ToString(), Description = subclase1.Nombre, SelectedObject = subclase1 };
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE2":
                                {
                                    CrmOportunidadesClase2Sub subclase2 = clientEventArgs.LoadResult<CrmOportunidadesClase2Sub>();
                                    if (subclase2 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = subclase2.SubClase2.ToString(), Description = subclase2.Nombre, SelectedObject = subclase2 };
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE3":
                                {
                                    CrmOportunidadesClase3Sub subclase3 = clientEventArgs.LoadResult<CrmOportunidadesClase3Sub>();
                                    if (subclase3 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = subclase3.SubClase3.ToString(), Description = subclase3.Nombre, SelectedObject = subclase3 };
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE4":
                                {
                                    CrmOportunidadesClase4Sub subclase4 = clientEventArgs.LoadResult<CrmOportunidadesClase4Sub>();
                                    if (subclase4 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = subclase4.SubClase4.ToString(), Description = subclase4.Nombre, SelectedObject = subclase4 };
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE5":
                                {
                                    CrmOportunidadesClase5Sub subclase5 = clientEventArgs.LoadResult<CrmOportunidadesClase5Sub>();
                                    if (subclase5 != null)
                                    {
                                        codeDescription = new CodeDescription { Code = subclase5.SubClase5.ToString(), Description = subclase5.Nombre, SelectedObject = subclase5 };
                                    }
                                }
                                break;
                            case "CrmOportunidadEstado":
                                {
                                    CrmOportunidadesEstados estado = clientEventArgs.LoadResult<CrmOportunidadesEstados>();
                                    if (estado != null)
                                    {
                                        codeDescription = new CodeDescription { Code = estado.IdOportunidadEstado.ToString(), Description = estado.Nombre, SelectedObject = estado };
                                    }
                                }
                                break;
                            case "Usuario":
                                {
                                    UsuarioBCtl usuario = clientEventArgs.LoadResult<UsuarioBCtl>();
                                    if (usuario != null)
                                    {
                                        // The Description is empty for users, so only the code is
                                        // available for display.
                                        codeDescription = new CodeDescription { Code = usuario.Codigo, Description = string.Empty, SelectedObject = usuario };
                                    }
                                }
                                break;
                            case "CrmOportunidades":
                                {
                                    CrmOportunidades oportunidades = clientEventArgs.LoadResult<CrmOportunidades>();
                                    if (oportunidades != null)
                                    {
                                        codeDescription = new CodeDescription { Code = oportunidades.IdOportunidad.ToString(), Description = oportunidades.Nombre, SelectedObject = oportunidades };
                                    }
                                }
                                break;
                            case "CrmActividadTipo":
                                {
                                    CRMActividadTipo actividadTipo = clientEventArgs.LoadResult<CRMActividadTipo>();
                                    if (actividadTipo != null)
                                    {
                                        codeDescription = new CodeDescription { Code = actividadTipo.Codigo.ToString(), Description = actividadTipo.Nombre, SelectedObject = actividadTipo };
                                    }
                                }
                                break;
                            case "CrmActividadMotivoCompletado":
                                {
                                    CRMActividadMotivoCompletado motivo = clientEventArgs.LoadResult<CRMActividadMotivoCompletado>();
                                    if (motivo != null)
                                    {
                                        codeDescription = new CodeDescription { Code = motivo.Codigo.ToString(), Description = motivo.Nombre, SelectedObject = motivo };
                                    }
                                }
                                break;
                            case "AlmArticuloFamilia":
                                {
                                    BusinessReadResult<AlmArticuloFamilia> familia = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloFamilia>>();

                                    // BusinessReadResult replies are used only when IsSuccess is
                                    // true and Count is above 0, and only Objects[0] is taken. A
                                    // failed read leaves codeDescription null and raises
                                    // OnGetCodeDescription with null, not OnGetServerError.
                                    if (familia.IsSuccess && familia.Count > 0)
                                    {
                                        AlmArticuloFamilia almFamilia = familia.Objects[0];
                                        codeDescription = new CodeDescription { Code = almFamilia.IdArticuloFamilia.ToString(), Description = almFamilia.Nombre, SelectedObject = almFamilia };
                                        #region Session
                                        // Stores the family name and id under
                                        // "AlmDescArticuloFamilia" and "AlmArticuloFamilia",
                                        // adding or overwriting. AlmArticuloFamiliaSub requests
                                        // read the id back.
                                        if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                                        {
                                            UcCodeDescription.Session.Add("AlmDescArticuloFamilia", almFamilia.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["AlmDescArticuloFamilia"] = almFamilia.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                                        {
                                            UcCodeDescription.Session.Add("AlmArticuloFamilia", almFamilia.IdArticuloFamilia.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["AlmArticuloFamilia"] = almFamilia.IdArticuloFamilia.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "AlmArticuloFamiliaSub":
                                {
                                    BusinessReadResult<AlmArticuloFamiliaSub> almFamilia = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloFamiliaSub>>();

                                    if (almFamilia.IsSuccess && almFamilia.Count > 0)
                                    {
                                        AlmArticuloFamiliaSub almFamiliaSub = almFamilia.Objects[0];
                                        codeDescription = new CodeDescription { Code = almFamiliaSub.IdArticuloFamiliaSub.ToString(), Description = almFamiliaSub.Nombre, SelectedObject = almFamiliaSub };
                                    }
                                }
                                break;
                            case "AlmArticuloClase1":
                                {
                                    BusinessReadResult<AlmArticuloClase1> clase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloClase1>>();

                                    if (clase1.IsSuccess && clase1.Count > 0)
                                    {
                                        AlmArticuloClase1 almClase1 = clase1.Objects[0];
                                        codeDescription = new CodeDescription { Code = almClase1.IdArticuloClase1.ToString(), Description = almClase1.Nombre, SelectedObject = almClase1 };
                                        #region Session
                                        // Same Session pattern under "AlmDescArticuloClase1" and
                                        // "AlmArticuloClase1", read by AlmArticuloClase1Sub.
                                        if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                                        {
                                            UcCodeDescription.Session.Add("AlmDescArticuloClase1", almClase1.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["AlmDescArticuloClase1"] = almClase1.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                                        {
                                            UcCodeDescription.Session.Add("AlmArticuloClase1", almClase1.IdArticuloClase1.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["AlmArticuloClase1"] = almClase1.IdArticuloClase1.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "AlmArticuloClase1Sub":
                                {
                                    BusinessReadResult<AlmArticuloClase1Sub> clase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloClase1Sub>>();

                                    if (clase1.IsSuccess && clase1.Count > 0)
                                    {
                                        AlmArticuloClase1Sub almClase1Sub = clase1.Objects[0];
                                        codeDescription = new CodeDescription { Code = almClase1Sub.IdArticuloClase1Sub.ToString(), Description = almClase1Sub.Nombre, SelectedObject = almClase1Sub };
                                    }
                                }
                                break;
                            case "AlmClaseGeneral":
                                {
                                    BusinessReadResult<AlmClaseGeneral> clase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmClaseGeneral>>();

                                    if (clase1.IsSuccess && clase1.Count > 0)
                                    {
                                        AlmClaseGeneral almClase1 = clase1.Objects[0];
                                        codeDescription = new CodeDescription { Code = almClase1.IdClaseGeneral.ToString(), Description = almClase1.Nombre, SelectedObject = almClase1 };
                                        #region Session
                                        // Same Session pattern under "AlmDescClaseGeneral" and
                                        // "AlmClaseGeneral", read by AlmClaseGeneralSub.
                                        if (!UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                                        {
                                            UcCodeDescription.Session.Add("AlmDescClaseGeneral", almClase1.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["AlmDescClaseGeneral"] = almClase1.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                                        {
                                            UcCodeDescription.Session.Add("AlmClaseGeneral", almClase1.IdClaseGeneral.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["AlmClaseGeneral"] = almClase1.IdClaseGeneral.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "AlmClaseGeneralSub":
                                {
                                    BusinessReadResult<AlmClaseGeneralSub> clase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmClaseGeneralSub>>();

                                    if (clase1.IsSuccess && clase1.Count > 0)
                                    {
                                        AlmClaseGeneralSub almClase1Sub = clase1.Objects[0];
                                        codeDescription = new CodeDescription { Code = almClase1Sub.IdClaseGeneralSub.ToString(), Description = almClase1Sub.Nombre, SelectedObject = almClase1Sub };
                                    }
                                }
                                break;
                            case "ObraTipo":
                                {
                                    ObraTipo val = clientEventArgs.LoadResult<ObraTipo>();
                                    if (val != null)
                                    {
                                        codeDescription = new CodeDescription { Code = val.Id.ToString(), Description = val.Nombre, SelectedObject = val };
                                        #region Session
                                        // Writes "ObraTipoDesc" and "ObraTipo". ObraTipoSub reads
                                        // the id back, parses it as a long and converts it to int
                                        // before sending.
                                        if (!UcCodeDescription.Session.ContainsKey("ObraTipoDesc"))
                                        {
                                            UcCodeDescription.Session.Add("ObraTipoDesc", val.Nombre);
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["ObraTipoDesc"] = val.Nombre;
                                        }
                                        #endregion
                                        #region Session
                                        if (!UcCodeDescription.Session.ContainsKey("ObraTipo"))
                                        {
                                            UcCodeDescription.Session.Add("ObraTipo", val.Id.ToString());
                                        }
                                        else
                                        {
                                            UcCodeDescription.Session["ObraTipo"] = val.Id.ToString();
                                        }
                                        #endregion
                                    }
                                }
                                break;
                            case "ObraTipoSub":
                                {
                                    ObraTipoSub valSub = clientEventArgs.LoadResult<ObraTipoSub>();
                                    if (valSub != null)
                                    {
                                        codeDescription = new CodeDescription { Code = valSub.IdTipoSub.ToString(), Description = valSub.Nombre, SelectedObject = valSub };
                                    }
                                }
                                break;
                            case "AlmArticulo":
                            case "AlmArticulo_Stockeable":
                            case "AlmArticulo_ConStockEnOrigen":
                            case "AlmArticulo_ConEntradaEnOrigen":
                                {
                                    BusinessReadResult<AlmArticulo> articulo = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();

                                    if (articulo.IsSuccess && articulo.Count > 0)
                                    {
                                        AlmArticulo almArticulo = articulo.Objects[0];
                                        // Code is the numeric IdArticulo and CodeAlter the
                                        // article's Codigo text, for all four article type names.
                                        codeDescription = new CodeDescription { Code = almArticulo.IdArticulo.ToString(), CodeAlter = almArticulo.Codigo, Description = almArticulo.Nombre, SelectedObject = almArticulo };
                                    }
                                }
                                break;
                            case "Idiomas":
                                {
                                    BusinessReadResult<Idiomas> idioma = clientEventArgs.LoadResult<BusinessReadResult<Idiomas>>();

                                    if (idioma.IsSuccess && idioma.Count > 0)
                                    {
                                        Idiomas almidioma = idioma.Objects[0];
                                        // Code is IdIdioma and CodeAlter the language's Codigo.
                                        codeDescription = new CodeDescription { Code = almidioma.IdIdioma.ToString(), CodeAlter = almidioma.Codigo, Description = almidioma.Nombre, SelectedObject = almidioma };
                                    }
                                }
                                break;
                            case "AjusteInventario":
                                {
                                    BusinessReadResult<InventarioAjusteClasificacion> ajusteInventario = clientEventArgs.LoadResult<BusinessReadResult<InventarioAjusteClasificacion>>();

                                    if (ajusteInventario.IsSuccess && ajusteInventario.Count > 0)
                                    {
                                        InventarioAjusteClasificacion ajusteInvent = ajusteInventario.Objects[0];
                                        codeDescription = new CodeDescription { Code = ajusteInvent.IdAjusteClase.ToString(), Description = ajusteInvent.Nombre, SelectedObject = ajusteInvent };
                                    }
                                }
                                break;
                            case "PedidoDeCompraTipo":
                            case "PedidoDeCompraTipoNormal":
                                {
                                    BusinessReadResult<PedidoDeCompraTipo> pedidoCompra = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraTipo>>();

                                    // The purchasing types also read a BusinessReadResult and take
                                    // Objects[0] on success; their numeric Codigo becomes the Code
                                    // text.
                                    if (pedidoCompra.IsSuccess && pedidoCompra.Count > 0)
                                    {
                                        PedidoDeCompraTipo pedCompra = pedidoCompra.Objects[0];
                                        codeDescription = new CodeDescription { Code = pedCompra.Codigo.ToString(), Description = pedCompra.Nombre, SelectedObject = pedCompra };
                                    }
                                }
                                break;
                            case "PedidoDeCompraEmbalajeTipo":
                                {
                                    BusinessReadResult<PedidoDeCompraEmbalajeTipo> pedidoCompraEmb = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraEmbalajeTipo>>();

                                    if (pedidoCompraEmb.IsSuccess && pedidoCompraEmb.Count > 0)
                                    {
                                        PedidoDeCompraEmbalajeTipo pedCompraEmb = pedidoCompraEmb.Objects[0];
                                        codeDescription = new CodeDescription { Code = pedCompraEmb.Codigo.ToString(), Description = pedCompraEmb.Nombre, SelectedObject = pedCompraEmb };
                                    }
                                }
                                break;
                            case "CompraTipo":
                            case "CompraTipoNormal":
                                {
                                    BusinessReadResult<CompraTipo> compraTipo = clientEventArgs.LoadResult<BusinessReadResult<CompraTipo>>();

                                    if (compraTipo.IsSuccess && compraTipo.Count > 0)
                                    {
                                        CompraTipo cTipo = compraTipo.Objects[0];
                                        codeDescription = new CodeDescription { Code = cTipo.Codigo.ToString(), Description = cTipo.Nombre, SelectedObject = cTipo };
                                    }
                                }
                                break;
                            default:
                                {
                                }
                                break;
                        }
                        lock (_codeDescriptionCache)
                        {
                            // The inner dictionary for the type is created even when
                            // codeDescription is null, so a not-found reply still leaves an empty
                            // entry for typeObject. A record is added only if its Code is not
                            // already present: when two replies both carry Code "5", the first
                            // stays cached and the second is only passed to the event.
                            if (!_codeDescriptionCache.ContainsKey(typeObject))
                            {
                                _codeDescriptionCache.Add(typeObject, new Dictionary<string, CodeDescription>());
                            }
                            if (codeDescription != null && !_codeDescriptionCache[typeObject].ContainsKey(codeDescription.Code))
                            {
                                _codeDescriptionCache[typeObject].Add(codeDescription.Code, codeDescription);
                            }
                        }
                        // Raised after the cache update. A handler that asks
                        // setAutoCompleteBoxText for the same code again, for a type that is not
                        // parent-dependent, is answered from the cache.
                        if (OnGetCodeDescription != null)
                            OnGetCodeDescription(codeDescription);
                    }
                    catch (Exception ex)
                    {
                        // Errors while mapping the reply, including a failing Session write or
                        // property access, are passed to NotifyErrorsHelper. When the failure
                        // comes from the switch, neither the cache nor OnGetCodeDescription is
                        // touched.
                        NotifyErrorsHelper.NotifyException(ex);

                    }

                }
                else
                {
                    // An Exception reply raises only OnGetServerError; the cache is untouched and
                    // OnGetCodeDescription is not raised. The literal prefix and the type name are
                    // translated together as one string, for example "Error de carga: Moneda".
                    if (OnGetServerError != null)
                        OnGetServerError(Translator.Translate("Error de carga: " + this.typeObject));
                }
            });
        }

        /// <summary>
        /// Starts a filtered search for candidates matching the text being typed, after marking
        /// searchType as AutoComplete. Replies go to getCodeDescriptionMatchesCallback, which
        /// raises OnItemsSourcePopulated. Unlike setAutoCompleteBoxText, there is no cache lookup.
        /// Cases whose Session or Tag inputs are missing break without a request, so no list event
        /// follows. The filter text is passed through unchanged.
        /// </summary>
        public void populateAutoCompleteBox(string filter)
        {
            try
            {
                // Set before the switch, so it reads AutoComplete even when the case sends nothing
                // or the type is unknown.
                searchType = SearchType.AutoComplete;
                // Shared by all sub-class cases. It stays 0 when the parent Session key is absent
                // or empty, and 0 is then sent as the parent id.
                long parentID = 0;
                string[] relatedTo;
                switch (this.typeObject)
                {
                    case "Moneda":
                        {
                            BrickControlService.Begin("ReadMoneda", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "Empresa":
                        {
                            // Searches differently from EmpresaBCtlAll: it also sends a start
                            // value, MAX_COUNT, the user name and "Activos", while EmpresaBCtlAll
                            // sends only the filter and MAX_COUNT.
                            BrickControlService.Begin("ReadEmpresaBCtlPagination", getCodeDescriptionMatchesCallback, null, filter, 0, MAX_COUNT, UserData.UserName, "Activos");
                        }
                        break;
                    case "EmpresaBCtlAll":
                        {
                            BrickControlService.Begin("ReadEmpresasBCtl", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "EmpDelegacion":
                        {
                            if (UcCodeDescription.Session.ContainsKey(RelatedTo))
                            {
                                BrickControlService.Begin("ReadDelegacionesByEmpresa", getCodeDescriptionMatchesCallback, null, UcCodeDescription.Session[RelatedTo].ToString(), filter, MAX_COUNT);
                            }
                        }
                        break;
                    case "Trabajador":
                        {
                            // Trabajador and TrabajadorNormal use different search operations
                            // here, while both resolve a single code with the same lookup in
                            // setAutoCompleteBoxText.
                            BrickControlService.Begin("readTrabajadoresBCtlGastoPersonal", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "TrabajadorNormal":
                        {
                            BrickControlService.Begin("readAllTrabajadoresBCtl", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "Proveedor":
                        {
                            // The position of MAX_COUNT and of the literal arguments follows each
                            // operation's own parameter list: Proveedor passes it last after two
                            // nulls, and Cliente passes it third. A new argument must be placed to
                            // match the service signature.
                            BrickControlService.Begin("ReadProveedorBCtlPagination", getCodeDescriptionMatchesCallback, null, filter, "Activos", null, null, MAX_COUNT);
                        }
                        break;
                    case "Cliente":
                        {
                            BrickControlService.Begin("ReadClienteTercerosBCtlPagination", getCodeDescriptionMatchesCallback, null, filter, null, MAX_COUNT, "Activos", null);
                        }
                        break;
                    case "Forma de Pago":
                        {
                            BrickControlService.Begin("ReadFormaDePago", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "TipoIva":
                        {
                            BrickControlService.Begin("ReadTiposIva", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "UnidadDeMedida":
                        {
                            BrickControlService.Begin("ReadUnidadesDeMedida", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "ObraBCtl":
                        {
                            // Both obra variants send "1" and MAX_COUNT after the user position;
                            // ObraBCtl sends the user name there and ObraBCtlAll an empty string.
                            BrickControlService.Begin("ReadObrasBCtlByUsuarioAndFilter", getCodeDescriptionMatchesCallback, null, filter, UserData.UserName, "1", MAX_COUNT);
                        }
                        break;
                    case "ObraBCtlAll":
                        {
                            BrickControlService.Begin("ReadObrasBCtlByUsuarioAndFilter", getCodeDescriptionMatchesCallback, null, filter, string.Empty, "1", MAX_COUNT);
                        }
                        break;
                    case "TipoPresupuesto":
                        {
                            BrickControlService.Begin("ReadTipoPresupuestos", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "Capitulo":
                        {
                            relatedTo = this.RelatedTo.Split(',');
                            // Stricter than the lookup in setAutoCompleteBoxText: each of the two
                            // RelatedTo keys must exist in Session and hold a non-null value
                            // before anything is sent.
                            if (!UcCodeDescription.Session.ContainsKey(relatedTo[0]) || UcCodeDescription.Session[relatedTo[0]] == null
                                || !UcCodeDescription.Session.ContainsKey(relatedTo[1]) || UcCodeDescription.Session[relatedTo[1]] == null)
                            {
                                break;
                            }
                            string cOb = UcCodeDescription.Session[relatedTo[0]].ToString();
                            string cPrt = UcCodeDescription.Session[relatedTo[1]].ToString();
                            BrickControlService.Begin("ReadCapitulosByFilterObraAndPresPagination", getCodeDescriptionMatchesCallback, null, filter, cOb, cPrt, 0, MAX_COUNT);
                        }
                        break;
                    case "Descompuesto":
                        {
                            relatedTo = this.RelatedTo.Split(',');
                            // Three RelatedTo keys, each required to exist and be non-null. The
                            // filter is sent after the three parent codes, not first as in most
                            // other searches.
                            if (!UcCodeDescription.Session.ContainsKey(relatedTo[0]) || UcCodeDescription.Session[relatedTo[0]] == null
                                || !UcCodeDescription.Session.ContainsKey(relatedTo[1]) || UcCodeDescription.Session[relatedTo[1]] == null
                                || !UcCodeDescription.Session.ContainsKey(relatedTo[2]) || UcCodeDescription.Session[relatedTo[2]] == null)
                            {
                                break;
                            }
                            string CodigoObra = UcCodeDescription.Session[relatedTo[0]].ToString();
                            string CodigoOferta = UcCodeDescription.Session[relatedTo[1]].ToString();
                            string CodPresupuesto = UcCodeDescription.Session[relatedTo[2]].ToString();
                            BrickControlService.Begin("ReadDescompuestosDeCapituloPagination", getCodeDescriptionMatchesCallback, null, CodigoObra, CodigoOferta, CodPresupuesto, filter, 0, MAX_COUNT);
                        }
                        break;
                    case "AcopiodeNecesidades":
                        {
                            relatedTo = this.RelatedTo.Split(',');
                            // Needs at least two RelatedTo keys present in Session. Keys three to
                            // five are optional; when listed and present, they supply two more
                            // codes and an int. For example, "obra,comp" sends the obra and comp
                            // codes, two empty strings and 0. Convert.ToString turns a null
                            // Session value into "", and whitespace-only values are normalised to
                            // "" before sending.
                            if (!UcCodeDescription.Session.ContainsKey(relatedTo[0]) || !UcCodeDescription.Session.ContainsKey(relatedTo[1]))
                            {
                                break;
                            }
                            string cOb = Convert.ToString(UcCodeDescription.Session[relatedTo[0]]);
                            string codComp = Convert.ToString(UcCodeDescription.Session[relatedTo[1]]);
                            string codRepTrab = string.Empty;
                            string codRepMaq = string.Empty;
                            int incTrans = 0;
                            if (relatedTo.Length > 2 && UcCodeDescription.Session.ContainsKey(relatedTo[2]))
                            {
                                codRepTrab = Convert.ToString(UcCodeDescription.Session[relatedTo[2]]);
                            }
                            if (relatedTo.Length > 3 && UcCodeDescription.Session.ContainsKey(relatedTo[3]))
                            {
                                codRepMaq = Convert.ToString(UcCodeDescription.Session[relatedTo[3]]);
                            }
                            if (relatedTo.Length > 4 && UcCodeDescription.Session.ContainsKey(relatedTo[4]))
                            {
                                // Convert.ToInt32 on the fifth value throws for non-numeric text,
                                // which the outer catch reports without sending a request. A null
                                // value gives 0.
                                incTrans = Convert.ToInt32(UcCodeDescription.Session[relatedTo[4]]);
                            }
                            cOb = !string.IsNullOrWhiteSpace(cOb) ? cOb : string.Empty;
                            codComp = !string.IsNullOrWhiteSpace(codComp) ? codComp : string.Empty;
                            codRepTrab = !string.IsNullOrWhiteSpace(codRepTrab) ? codRepTrab : string.Empty;
                            codRepMaq = !string.IsNullOrWhiteSpace(codRepMaq) ? codRepMaq : string.Empty;
                            BrickControlService.Begin("readAcopNecePagination", getCodeDescriptionMatchesCallback, null, cOb, codComp, codRepTrab, codRepMaq, incTrans, filter, 0, MAX_COUNT);
                        }
                        break;
                    case "MaestroPrecios":
                        {
                            BrickControlService.Begin("ReadMaestrosPrecios", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "CategoriaTrabajador":
                        {
                            BrickControlService.Begin("ReadCategoriaTrabajador", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "Curso":
                        {
                            BrickControlService.Begin("ReadCurso", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "RolBCtl":
                        {
                            BrickControlService.Begin("ReadRolBCtlPagination", getCodeDescriptionMatchesCallback, null, filter, 0, MAX_COUNT);
                        }
                        break;
                    case "Serie":
                        {
                            string codigoEmpresa = string.Empty;
                            if (UcCodeDescription.Session.ContainsKey("Empresa"))
                            {
                                // As in the single lookup, Session["Empresa"] must hold an
                                // EmpresaBCtl object. This search sends no MAX_COUNT, only the
                                // company code, the filter and the user name.
                                codigoEmpresa = ((EmpresaBCtl)UcCodeDescription.Session["Empresa"]).CodEmpresa;
                            }
                            BrickControlService.Begin("ReadSeriesByEmpSerie", getCodeDescriptionMatchesCallback, null, codigoEmpresa, filter, UserData.UserName);
                        }
                        break;
                    case "PlantillaWord":
                        {
                            string concepto = string.Empty, tipo = string.Empty, idioma = string.Empty;
                            // Needs three Session keys in order: OrigenPlantilla, TipoPlantilla
                            // and Idioma. The first missing one ends the case without a request.
                            if (!UcCodeDescription.Session.ContainsKey("OrigenPlantilla"))
                            {
                                break;
                            }
                            concepto = UcCodeDescription.Session["OrigenPlantilla"].ToString();
                            if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                            {
                                break;
                            }
                            tipo = UcCodeDescription.Session["TipoPlantilla"].ToString();
                            if (!UcCodeDescription.Session.ContainsKey("Idioma"))
                            {
                                break;
                            }
                            idioma = UcCodeDescription.Session["Idioma"].ToString();
                            // Keeps at most the first two dash-separated parts of the language
                            // value. With one dash or none, IndexOf equals LastIndexOf and only
                            // the first part is kept: "es-ES" becomes "es", and "es" stays "es".
                            // With two or more dashes the first two parts are kept: "zh-Hant-TW"
                            // becomes "zh-Hant".
                            if (idioma.IndexOf('-') == idioma.LastIndexOf('-'))
                            {
                                idioma = idioma.Split('-')[0];
                            }
                            else
                            {
                                idioma = idioma.Split('-')[0] + "-" + idioma.Split('-')[1];
                            }
                            BrickControlService.Begin("ReadPlantillasBC", getCodeDescriptionMatchesCallback, null, concepto, tipo, idioma, filter, 0, MAX_COUNT);
                        }
                        break;
                    case "Pais":
                        {
                            BrickControlService.Begin("ReadSusPaises", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "CrmActividades":
                        {
                            BrickControlService.Begin("ReadCRMActividadByFilterPagination", getCodeDescriptionMatchesCallback, null, filter, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmContacto":
                        {
                            // The null, true and empty-string literals in the CRM searches are
                            // passed as the operations' parameters require; only the filter and
                            // MAX_COUNT vary.
                            BrickControlService.Begin("ReadCrmContactoPagination", getCodeDescriptionMatchesCallback, null, filter, null, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmCuentas":
                        {
                            BrickControlService.Begin("ReadCrmCuentasPagination", getCodeDescriptionMatchesCallback, null, filter, null, true, "", "", 0, MAX_COUNT);
                        }
                        break;
                    case "CrmTipoCuenta":
                        {
                            BrickControlService.Begin("ReadCrmCuentasTipoPagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmOrigenDato":
                        {
                            BrickControlService.Begin("ReadCrmOrigenDatosPagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmContactoClase":
                        {
                            BrickControlService.Begin("ReadContactosClase1Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmContactoSubClase":
                        {
                            // Sub-class searches read the parent id the same way as the single
                            // lookups, so a search before any parent has resolved is sent with
                            // parent 0.
                            if (UcCodeDescription.Session.ContainsKey("CrmContactoClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmContactoClase1"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmContactoClase1"].ToString());
                            }
                            BrickControlService.Begin("ReadContactosClase1SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmCuentaClase1":
                        {
                            BrickControlService.Begin("ReadCrmCuentasClase1Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmCuentaSubClase1":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmCuentaClase1"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmCuentaClase1"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmCuentasClase1SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmCuentaClase2":
                        {
                            BrickControlService.Begin("ReadCrmCuentasClase2Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmCuentaSubClase2":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase2") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmCuentaClase2"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmCuentaClase2"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmCuentasClase2SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE1":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase1Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE2":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase2Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE3":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase3Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE4":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase4Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADCLASE5":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesClase5Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE1":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase1"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmOpoClase1"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase1SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE2":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase2") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase2"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmOpoClase2"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase2SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE3":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase3") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase3"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmOpoClase3"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase3SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE4":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase4") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase4"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmOpoClase4"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase4SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CRMOPORTUNIDADSUBCLASE5":
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoClase5") && !string.IsNullOrEmpty(UcCodeDescription.Session["CrmOpoClase5"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["CrmOpoClase5"].ToString());
                            }
                            BrickControlService.Begin("ReadCrmOportunidadesClase5SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmOportunidadEstado":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesEstadosByFilterPagination", getCodeDescriptionMatchesCallback, null, filter, null, MAX_COUNT);
                        }
                        break;
                    case "Usuario":
                        {
                            BrickControlService.Begin("ReadUsuariosBCtl", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "CrmOportunidades":
                        {
                            BrickControlService.Begin("ReadCrmOportunidadesVersionActivaByFilter", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "CrmActividadTipo":
                        {
                            // Tag must be an object[] of exactly two entries. The first counts as
                            // true only when it is the string "S": {"S", "X"} gives true, {"N",
                            // "X"} gives false, and a non-string first entry becomes null, which
                            // also gives false. The second entry is sent as text, or null if it is
                            // not a string.
                            object[] pars = (this.Tag as object[]);
                            if (pars == null || pars.Length != 2)
                            {
                                break;
                            }
                            bool esCliProv = pars[0] as string == "S";
                            string alcance = pars[1] as string;
                            BrickControlService.Begin("ReadActividadesTiposByFiltroAndAlcanceAndEstadoPagination", getCodeDescriptionMatchesCallback, null, filter, esCliProv, alcance, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CrmActividadMotivoCompletado":
                        {
                            // Same Tag contract as CrmActividadTipo, sent to the completion-reason
                            // search.
                            object[] pars = (this.Tag as object[]);
                            if (pars == null || pars.Length != 2)
                            {
                                break;
                            }
                            bool esCliProv = pars[0] as string == "S";
                            string alcance = pars[1] as string;
                            BrickControlService.Begin("ReadActividadesMotivosCompletadoByFiltroAndAlcanceAndEstadoPagination", getCodeDescriptionMatchesCallback, null, filter, esCliProv, alcance, true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmArticuloFamilia":
                        {
                            BrickControlService.Begin("ReadArticulosFamiliasPagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmArticuloFamiliaSub":
                        {
                            if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia") && !string.IsNullOrEmpty(UcCodeDescription.Session["AlmArticuloFamilia"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["AlmArticuloFamilia"].ToString());
                            }
                            BrickControlService.Begin("ReadArticulosFamiliasSubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmArticuloClase1":
                        {
                            BrickControlService.Begin("ReadArticulosClase1Pagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmArticuloClase1Sub":
                        {
                            if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1") && !string.IsNullOrEmpty(UcCodeDescription.Session["AlmArticuloClase1"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["AlmArticuloClase1"].ToString());
                            }
                            BrickControlService.Begin("ReadArticulosClase1SubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmClaseGeneral":
                        {
                            BrickControlService.Begin("ReadClaseGeneralPagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmClaseGeneralSub":
                        {
                            if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral") && !string.IsNullOrEmpty(UcCodeDescription.Session["AlmClaseGeneral"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["AlmClaseGeneral"].ToString());
                            }
                            BrickControlService.Begin("ReadClaseGeneralSubPagination", getCodeDescriptionMatchesCallback, null, filter, parentID, true, 0, MAX_COUNT);
                        }
                        break;
                    case "ObraTipo":
                        {
                            BrickControlService.Begin("ReadObraTipoPagination", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "ObraTipoSub":
                        {
                            if (UcCodeDescription.Session.ContainsKey("ObraTipo") && !string.IsNullOrEmpty(UcCodeDescription.Session["ObraTipo"].ToString()))
                            {
                                parentID = long.Parse(UcCodeDescription.Session["ObraTipo"].ToString());
                            }
                            // The parent id is converted to int before sending, so a stored id
                            // above int.MaxValue makes Convert.ToInt32 throw, reported by the
                            // outer catch.
                            BrickControlService.Begin("ReadObraTipoSubPagination", getCodeDescriptionMatchesCallback, null, filter, Convert.ToInt32(parentID), true, 0, MAX_COUNT);
                        }
                        break;
                    case "AlmArticulo":
                        {
                            // The two plain article variants share one operation and differ only
                            // in the last argument: an empty string versus "S". The zeros are
                            // passed as given.
                            BrickControlService.Begin("ReadAlmArticuloByFilterPagination", getCodeDescriptionMatchesCallback, null, filter, 0, 0, 0, 0, 0, 0, MAX_COUNT, true, string.Empty);
                        }
                        break;
                    case "AlmArticulo_Stockeable":
                        {
                            BrickControlService.Begin("ReadAlmArticuloByFilterPagination", getCodeDescriptionMatchesCallback, null, filter, 0, 0, 0, 0, 0, 0, MAX_COUNT, true, "S");
                        }
                        break;
                    case "AlmArticulo_ConStockEnOrigen":
                        {
                            // Tag must be an object[] of exactly four entries: a date, then the
                            // company, warehouse and location codes. The three codes are read with
                            // "as string", so a non-string entry is sent as null.
                            // Convert.ToDateTime accepts a DateTime or parsable text, and a null
                            // entry becomes DateTime.MinValue.
                            object[] paramMethods = (this.Tag as object[]);
                            if (paramMethods == null || paramMethods.Length != 4)
                                break;

                            DateTime fecha = Convert.ToDateTime(paramMethods[0]);
                            // Rebuilds the same tick count with DateTimeKind.Utc, relabelling the
                            // value without converting it: a date read as 10:00 stays 10:00, now
                            // marked as UTC.
                            fecha = new DateTime(fecha.Ticks, DateTimeKind.Utc);
                            string codempresa = paramMethods[1] as string;
                            string codalmacen = paramMethods[2] as string;
                            string codubicacion = paramMethods[3] as string;

                            BrickControlService.Begin("ReadAlmArticuloByAlmacenStock", getCodeDescriptionMatchesCallback, null, filter, fecha, codempresa, codalmacen, codubicacion, 0, -1);
                        }
                        break;
                    case "AlmArticulo_ConEntradaEnOrigen":
                        {
                            // Tag must be an object[] of exactly two entries, the company and obra
                            // codes, each read with "as string". The search sends 0 and -1 in
                            // place of MAX_COUNT.
                            object[] paramMethods = (this.Tag as object[]);
                            if (paramMethods == null || paramMethods.Length != 2)
                                break;

                            string codempresa = paramMethods[0] as string;
                            string codobra = paramMethods[1] as string;

                            BrickControlService.Begin("ReadAlmArticuloByCentroCosto", getCodeDescriptionMatchesCallback, null, filter, codempresa, codobra, 0, -1);
                        }
                        break;
                    case "Idiomas":
                        {
                            BrickControlService.Begin("ReadIdiomas", getCodeDescriptionMatchesCallback, null, filter, MAX_COUNT);
                        }
                        break;
                    case "AjusteInventario":
                        {
                            BrickControlService.Begin("ReadInventarioAjusteClasificacionByFilter", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "PedidoDeCompraTipo":
                    case "PedidoDeCompraTipoNormal":
                        {
                            BrickControlService.Begin("ProcessReadPedidoDeCompraTipoByFilter", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "PedidoDeCompraEmbalajeTipo":
                        {
                            BrickControlService.Begin("ProcessReadPedidoDeCompraEmbalajeTipoByFilter", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    case "CompraTipo":
                    case "CompraTipoNormal":
                        {
                            BrickControlService.Begin("ProcessReadCompraTipoByFilter", getCodeDescriptionMatchesCallback, null, filter, true, 0, MAX_COUNT);
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Handles search replies through UiThread.BeginInvoke. It builds one CodeDescription per
        /// returned entity, mostly with the same field mapping as readObjectCallback, then raises
        /// OnItemsSourcePopulated. The list is empty when nothing matched, when a read failed
        /// without throwing, or when typeObject has no case. Search results are neither cached nor
        /// written to Session. An Exception reply raises OnGetServerError instead.
        /// </summary>
        private void getCodeDescriptionMatchesCallback(object sender, ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    try
                    {
                        // A fresh list for every reply, so each event carries only the candidates
                        // from this search.
                        List<CodeDescription> cdList = new List<CodeDescription>();
                        switch (this.typeObject)
                        {
                            case "Moneda":
                                {
                                    // Most cases enumerate a BusinessContainer directly and keep
                                    // the order in which the service returned the items.
                                    foreach (Moneda moneda in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<Moneda>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = moneda.Codigo, Description = moneda.Descripcion, SelectedObject = moneda });
                                    }
                                }
                                break;
                            case "Empresa":
                            case "EmpresaBCtlAll":
                                {
                                    foreach (EmpresaBCtl empresa in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<EmpresaBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = empresa.CodEmpresa, CodeAlter = empresa.EmpCodM, Description = empresa.Denominacion, SelectedObject = empresa });
                                    }
                                }
                                break;
                            case "EmpDelegacion":
                                {
                                    foreach (Delegacion delegacion in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<Delegacion>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = delegacion.Codigo.ToString(), Description = delegacion.Descripcion, SelectedObject = delegacion });
                                    }
                                }
                                break;
                            case "Trabajador":
                            case "TrabajadorNormal":
                                {
                                    foreach (TrabajadorBCtl trabajador in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<TrabajadorBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = trabajador.Orden.ToString(), CodeAlter = trabajador.TraOrdenM, Description = trabajador.NombreCompleto, SelectedObject = trabajador });
                                    }
                                }
                                break;
                            case "Proveedor":
                                {
                                    foreach (ProveedorBCtl proveedor in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<ProveedorBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = proveedor.Codigo.ToString(), CodeAlter = proveedor.PrrCodM, Description = proveedor.NombreCompleto, SelectedObject = proveedor });
                                    }
                                }
                                break;
                            case "Cliente":
                                {
                                    foreach (ClienteTercerosBCtl cliente in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<ClienteTercerosBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = cliente.Codigo.ToString(), CodeAlter = cliente.CltCodM, Description = cliente.NombreCompleto, SelectedObject = cliente });
                                    }
                                }
                                break;
                            case "Forma de Pago":
                                {
                                    foreach (FormaDePago formaDePago in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<FormaDePago>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = formaDePago.Codigo, Description = formaDePago.Descripcion, SelectedObject = formaDePago });
                                    }
                                }
                                break;
                            case "TipoIva":
                                {
                                    foreach (TipoIva tipoIva in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<TipoIva>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = tipoIva.Codigo, Description = tipoIva.Descripcion, SelectedObject = tipoIva });
                                    }
                                }
                                break;
                            case "UnidadDeMedida":
                                {
                                    foreach (UnidadDeMedida unidadesDeMedida in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<UnidadDeMedida>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = unidadesDeMedida.Codigo, Description = unidadesDeMedida.Descripcion, SelectedObject = unidadesDeMedida });
                                    }
                                }
                                break;
                            case "ObraBCtl":
                            case "ObraBCtlAll":
                                {
                                    foreach (ObraBCtl obraBCtl in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<ObraBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = obraBCtl.Codigo, CodeAlter = obraBCtl.ObrCodM, Description = obraBCtl.Descripcion, SelectedObject = obraBCtl });
                                    }
                                }
                                break;
                            case "TipoPresupuesto":
                                {
                                    foreach (TipoPresupuesto tipoPresupuesto in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<TipoPresupuesto>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = tipoPresupuesto.Codigo, Description = tipoPresupuesto.Descripcion, SelectedObject = tipoPresupuesto });
                                    }
                                }
                                break;
                            case "Capitulo":
                                {
                                    foreach (Capitulo capitulo in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<Capitulo>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = capitulo.Codigo, Description = capitulo.Descripcion, SelectedObject = capitulo });
                                    }
                                }
                                break;
                            case "Descompuesto":
                                {
                                    foreach (Descompuesto desc in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<Descompuesto>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = desc.Codigo, Description = desc.Descripcion, SelectedObject = desc });
                                    }
                                }
                                break;
                            case "AcopiodeNecesidades":
                                {
                                    foreach (AcopiodeNecesidades acNece in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<AcopiodeNecesidades>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = acNece.AnUniCod, Description = acNece.DescripcionUnitario, SelectedObject = acNece });
                                    }
                                }
                                break;
                            case "MaestroPrecios":
                                {
                                    foreach (MaestroPrecios maesPrecios in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<MaestroPrecios>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = maesPrecios.IdBaseDatos, Description = maesPrecios.Descripcion, SelectedObject = maesPrecios });
                                    }
                                }
                                break;
                            case "CategoriaTrabajador":
                                {
                                    foreach (CategoriaTrabajador categoriaTrabajador in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CategoriaTrabajador>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = categoriaTrabajador.Codigo, Description = categoriaTrabajador.Categoria, SelectedObject = categoriaTrabajador });
                                    }
                                }
                                break;
                            case "Curso":
                                {
                                    foreach (Curso curso in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<Curso>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = curso.Codigo.ToString(), Description = curso.Descripcion, SelectedObject = curso });
                                    }
                                }
                                break;
                            case "RolBCtl":
                                {
                                    foreach (RolBCtl rol in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<RolBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = rol.Codigo.ToString(), Description = rol.Denominacion, SelectedObject = rol });
                                    }
                                }
                                break;
                            case "Serie":
                                {
                                    foreach (Serie serie in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<Serie>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = serie.SerieLibre, Description = string.Empty, SelectedObject = serie });
                                    }
                                }
                                break;
                            case "PlantillaWord":
                                {
                                    foreach (PlantillaWord plantillaWord in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<PlantillaWord>>())
                                    {
                                        // Here the Code combines the description and the number
                                        // with no space and the Description is empty: "Carta" with
                                        // 5 gives "Carta[5]". The single-record path instead sets
                                        // Code to "5" and Description to "Carta".
                                        cdList.Add(new CodeDescription { Code = plantillaWord.Descripcion + '[' + plantillaWord.Codigo + ']', Description = string.Empty, SelectedObject = plantillaWord });
                                    }
                                }
                                break;
                            case "Pais":
                                {
                                    foreach (SusPaises susPaises in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<SusPaises>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = susPaises.Codigo, Description = susPaises.Nombre, SelectedObject = susPaises });
                                    }
                                }
                                break;
                            case "CrmActividades":
                                {
                                    foreach (CRMActividad actividad in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CRMActividad>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = actividad.IdActividad.ToString(), Description = actividad.Descripcion, SelectedObject = actividad });
                                    }
                                }
                                break;
                            case "CrmContacto":
                                {
                                    // CrmContacto and CrmCuentas read a BusinessReadResult and
                                    // throw when IsSuccess is false, with getMessageErrors() as
                                    // the message. The catch below reports it and
                                    // OnItemsSourcePopulated is not raised. The warehouse and
                                    // purchasing cases instead return an empty list on failure.
                                    BusinessReadResult<CrmContacto> almFamilia = clientEventArgs.LoadResult<BusinessReadResult<CrmContacto>>();
                                    if (!almFamilia.IsSuccess)
                                    {
                                        throw new Exception(almFamilia.getMessageErrors());
                                    }
                                    foreach (CrmContacto contacto in almFamilia.Objects)
                                    {
                                        cdList.Add(new CodeDescription { Code = contacto.Codigo.ToString(), Description = contacto.NombreCompleto, SelectedObject = contacto });
                                    }
                                }
                                break;
                            case "CrmCuentas":
                                {
                                    BusinessReadResult<CrmCuentas> almFamilia = clientEventArgs.LoadResult<BusinessReadResult<CrmCuentas>>();
                                    if (!almFamilia.IsSuccess)
                                    {
                                        throw new Exception(almFamilia.getMessageErrors());
                                    }
                                    foreach (CrmCuentas cuenta in almFamilia.Objects)
                                    {
                                        cdList.Add(new CodeDescription { Code = cuenta.Codigo.ToString(), CodeAlter = cuenta.CodigoUsuario, Description = cuenta.Nombre, SelectedObject = cuenta });
                                    }
                                }
                                break;
                            case "CrmTipoCuenta":
                                {
                                    foreach (CrmCuentasTipos tipoCuenta in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmCuentasTipos>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = tipoCuenta.IdCuentaTipo.ToString(), Description = tipoCuenta.Nombre, SelectedObject = tipoCuenta });
                                    }
                                }
                                break;
                            case "CrmOrigenDato":
                                {
                                    foreach (CrmOrigenDatos origenDato in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOrigenDatos>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = origenDato.Codigo.ToString(), Description = origenDato.Nombre, SelectedObject = origenDato });
                                    }
                                }
                                break;
                            case "CrmContactoClase":
                                {
                                    foreach (CrmContactosClase1 claseContacto in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmContactosClase1>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = claseContacto.Codigo.ToString(), Description = claseContacto.Nombre, SelectedObject = claseContacto });
                                    }
                                }
                                break;
                            case "CrmContactoSubClase":
                                {
                                    foreach (CrmContactosClase1Sub claseContacto in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmContactosClase1Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = claseContacto.Codigo.ToString(), Description = claseContacto.Nombre, SelectedObject = claseContacto });
                                    }
                                }
                                break;
                            case "CrmCuentaClase1":
                                {
                                    foreach (CrmCuentasClase1 cuentaClase1 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmCuentasClase1>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = cuentaClase1.Codigo.ToString(), Description = cuentaClase1.Nombre, SelectedObject = cuentaClase1 });
                                    }
                                }
                                break;
                            case "CrmCuentaSubClase1":
                                {
                                    foreach (CrmCuentasClase1Sub cuentaClase1 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmCuentasClase1Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = cuentaClase1.Codigo.ToString(), Description = cuentaClase1.Nombre, SelectedObject = cuentaClase1 });
                                    }
                                }
                                break;
                            case "CrmCuentaClase2":
                                {
                                    foreach (CrmCuentasClase2 cuentaClase2 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmCuentasClase2>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = cuentaClase2.Codigo.ToString(), Description = cuentaClase2.Nombre, SelectedObject = cuentaClase2 });
                                    }
                                }
                                break;
                            case "CrmCuentaSubClase2":
                                {
                                    foreach (CrmCuentasClase2Sub cuentaClase2 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmCuentasClase2Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = cuentaClase2.Codigo.ToString(), Description = cuentaClase2.Nombre, SelectedObject = cuentaClase2 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE1":
                                {
                                    foreach (CrmOportunidadesClase1 clase1 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase1>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = clase1.IdOportunidadClase1.ToString(), Description = clase1.Nombre, SelectedObject = clase1 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE2":
                                {
                                    foreach (CrmOportunidadesClase2 clase2 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase2>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = clase2.IdOportunidadClase2.ToString(), Description = clase2.Nombre, SelectedObject = clase2 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE3":
                                {
                                    foreach (CrmOportunidadesClase3 clase3 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase3>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = clase3.IdOportunidadClase3.ToString(), Description = clase3.Nombre, SelectedObject = clase3 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE4":
                                {
                                    foreach (CrmOportunidadesClase4 clase4 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase4>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = clase4.IdOportunidadClase4.ToString(), Description = clase4.Nombre, SelectedObject = clase4 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADCLASE5":
                                {
                                    foreach (CrmOportunidadesClase5 clase5 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase5>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = clase5.IdOportunidadClase5.ToString(), Description = clase5.Nombre, SelectedObject = clase5 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE1":
                                {
                                    foreach (CrmOportunidadesClase1Sub subclase1 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase1Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = subclase1.SubClase1.ToString(), Description = subclase1.Nombre, SelectedObject = subclase1 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE2":
                                {
                                    foreach (CrmOportunidadesClase2Sub subclase2 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase2Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = subclase2.SubClase2.ToString(), Description = subclase2.Nombre, SelectedObject = subclase2 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE3":
                                {
                                    foreach (CrmOportunidadesClase3Sub subclase3 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase3Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = subclase3.SubClase3.ToString(), Description = subclase3.Nombre, SelectedObject = subclase3 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE4":
                                {
                                    foreach (CrmOportunidadesClase4Sub subclase4 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase4Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = subclase4.SubClase4.ToString(), Description = subclase4.Nombre, SelectedObject = subclase4 });
                                    }
                                }
                                break;
                            case "CRMOPORTUNIDADSUBCLASE5":
                                {
                                    foreach (CrmOportunidadesClase5Sub subclase5 in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesClase5Sub>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = subclase5.SubClase5.ToString(), Description = subclase5.Nombre, SelectedObject = subclase5 });
                                    }
                                }
                                break;
                            case "CrmOportunidadEstado":
                                {
                                    foreach (CrmOportunidadesEstados estado in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidadesEstados>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = estado.IdOportunidadEstado.ToString(), Description = estado.Nombre, SelectedObject = estado });
                                    }
                                }
                                break;
                            case "Usuario":
                                {
                                    foreach (UsuarioBCtl usuario in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<UsuarioBCtl>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = usuario.Codigo, Description = string.Empty, SelectedObject = usuario });
                                    }
                                }
                                break;
                            case "CrmOportunidades":
                                {
                                    foreach (CrmOportunidades oportunidades in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CrmOportunidades>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = oportunidades.IdOportunidad.ToString(), Description = oportunidades.Nombre, SelectedObject = oportunidades });
                                    }
                                }
                                break;
                            case "CrmActividadTipo":
                                {
                                    foreach (CRMActividadTipo actividadTipo in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CRMActividadTipo>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = actividadTipo.Codigo.ToString(), Description = actividadTipo.Nombre, SelectedObject = actividadTipo });
                                    }
                                }
                                break;
                            case "CrmActividadMotivoCompletado":
                                {
                                    foreach (CRMActividadMotivoCompletado motivo in clientEventArgs.LoadResult<Orathor.Core.BusinessContainer<CRMActividadMotivoCompletado>>())
                                    {
                                        cdList.Add(new CodeDescription { Code = motivo.Codigo.ToString(), Description = motivo.Nombre, SelectedObject = motivo });
                                    }
                                }
                                break;
                            case "AlmArticuloFamilia":
                                {
                                    BusinessReadResult<AlmArticuloFamilia> almFamilia = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloFamilia>>();

                                    // A failed or empty read leaves the list empty, and
                                    // OnItemsSourcePopulated is still raised with it.
                                    if (almFamilia.IsSuccess && almFamilia.Count > 0)
                                    {
                                        foreach (AlmArticuloFamilia familia in almFamilia.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = familia.IdArticuloFamilia.ToString(), Description = familia.Nombre, SelectedObject = familia });
                                        }
                                    }
                                }
                                break;
                            case "AlmArticuloFamiliaSub":
                                {
                                    BusinessReadResult<AlmArticuloFamiliaSub> almFamilia = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloFamiliaSub>>();

                                    if (almFamilia.IsSuccess && almFamilia.Count > 0)
                                    {
                                        foreach (AlmArticuloFamiliaSub familia in almFamilia.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = familia.IdArticuloFamiliaSub.ToString(), Description = familia.Nombre, SelectedObject = familia });
                                        }
                                    }
                                }
                                break;
                            case "AlmArticuloClase1":
                                {
                                    BusinessReadResult<AlmArticuloClase1> almClase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloClase1>>();

                                    if (almClase1.IsSuccess && almClase1.Count > 0)
                                    {
                                        foreach (AlmArticuloClase1 clase1 in almClase1.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = clase1.IdArticuloClase1.ToString(), Description = clase1.Nombre, SelectedObject = clase1 });
                                        }
                                    }
                                }
                                break;
                            case "AlmArticuloClase1Sub":
                                {
                                    BusinessReadResult<AlmArticuloClase1Sub> almClase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloClase1Sub>>();

                                    if (almClase1.IsSuccess && almClase1.Count > 0)
                                    {
                                        foreach (AlmArticuloClase1Sub clase1 in almClase1.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = clase1.IdArticuloClase1Sub.ToString(), Description = clase1.Nombre, SelectedObject = clase1 });
                                        }
                                    }
                                }
                                break;
                            case "AlmClaseGeneral":
                                {
                                    BusinessReadResult<AlmClaseGeneral> almClase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmClaseGeneral>>();

                                    if (almClase1.IsSuccess && almClase1.Count > 0)
                                    {
                                        foreach (AlmClaseGeneral clase1 in almClase1.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = clase1.IdClaseGeneral.ToString(), Description = clase1.Nombre, SelectedObject = clase1 });
                                        }
                                    }
                                }
                                break;
                            case "AlmClaseGeneralSub":
                                {
                                    BusinessReadResult<AlmClaseGeneralSub> almClase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmClaseGeneralSub>>();

                                    if (almClase1.IsSuccess && almClase1.Count > 0)
                                    {
                                        foreach (AlmClaseGeneralSub clase1 in almClase1.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = clase1.IdClaseGeneralSub.ToString(), Description = clase1.Nombre, SelectedObject = clase1 });
                                        }
                                    }
                                }
                                break;
                            case "ObraTipo":
                                {
                                    // ObraTipo and ObraTipoSub replies are BusinessContainer lists
                                    // with no success flag; only Count is checked before
                                    // enumerating.
                                    BusinessContainer<ObraTipo> ots = clientEventArgs.LoadResult<BusinessContainer<ObraTipo>>();
                                    if (ots.Count > 0)
                                    {
                                        foreach (ObraTipo ot in ots)
                                        {
                                            cdList.Add(new CodeDescription { Code = ot.Id.ToString(), Description = ot.Nombre, SelectedObject = ot });
                                        }
                                    }
                                }
                                break;
                            case "ObraTipoSub":
                                {
                                    BusinessContainer<ObraTipoSub> otss = clientEventArgs.LoadResult<BusinessContainer<ObraTipoSub>>();
                                    if (otss.Count > 0)
                                    {
                                        foreach (ObraTipoSub ots in otss)
                                        {
                                            cdList.Add(new CodeDescription { Code = ots.IdTipoSub.ToString(), Description = ots.Nombre, SelectedObject = ots });
                                        }
                                    }
                                }
                                break;
                            case "AlmArticulo":
                            case "AlmArticulo_Stockeable":
                            case "AlmArticulo_ConStockEnOrigen":
                            case "AlmArticulo_ConEntradaEnOrigen":
                                {
                                    BusinessReadResult<AlmArticulo> almClase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();

                                    if (almClase1.IsSuccess && almClase1.Count > 0)
                                    {
                                        foreach (AlmArticulo clase1 in almClase1.Objects)
                                        {
                                            // Article candidates carry IdArticulo as Code and the
                                            // article's Codigo as CodeAlter, as in the
                                            // single-record mapping.
                                            cdList.Add(new CodeDescription { Code = clase1.IdArticulo.ToString(), CodeAlter = clase1.Codigo, Description = clase1.Nombre, SelectedObject = clase1 });
                                        }
                                    }
                                }
                                break;
                            case "Idiomas":
                                {
                                    BusinessReadResult<Idiomas> almClase1 = clientEventArgs.LoadResult<BusinessReadResult<Idiomas>>();

                                    if (almClase1.IsSuccess && almClase1.Count > 0)
                                    {
                                        foreach (Idiomas clase1 in almClase1.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = clase1.IdIdioma.ToString(), CodeAlter = clase1.Codigo, Description = clase1.Nombre, SelectedObject = clase1 });
                                        }
                                    }
                                }
                                break;
                            case "AjusteInventario":
                                {
                                    BusinessReadResult<InventarioAjusteClasificacion> inventgAjuste = clientEventArgs.LoadResult<BusinessReadResult<InventarioAjusteClasificacion>>();

                                    if (inventgAjuste.IsSuccess && inventgAjuste.Count > 0)
                                    {
                                        foreach (InventarioAjusteClasificacion ajusteInvent in inventgAjuste.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = ajusteInvent.IdAjusteClase.ToString(), Description = ajusteInvent.Nombre, SelectedObject = ajusteInvent });
                                        }
                                    }
                                }
                                break;
                            case "PedidoDeCompraTipo":
                            case "PedidoDeCompraTipoNormal":
                                {
                                    BusinessReadResult<PedidoDeCompraTipo> pedidoCompra = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraTipo>>();

                                    if (pedidoCompra.IsSuccess && pedidoCompra.Count > 0)
                                    {
                                        foreach (PedidoDeCompraTipo pedidoCompr in pedidoCompra.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = pedidoCompr.Codigo.ToString(), Description = pedidoCompr.Nombre, SelectedObject = pedidoCompr });
                                        }
                                    }
                                }
                                break;
                            case "PedidoDeCompraEmbalajeTipo":
                                {
                                    BusinessReadResult<PedidoDeCompraEmbalajeTipo> pedidoCompraEmb = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraEmbalajeTipo>>();

                                    if (pedidoCompraEmb.IsSuccess && pedidoCompraEmb.Count > 0)
                                    {
                                        foreach (PedidoDeCompraEmbalajeTipo pedidoCompraEm in pedidoCompraEmb.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = pedidoCompraEm.Codigo.ToString(), Description = pedidoCompraEm.Nombre, SelectedObject = pedidoCompraEm });
                                        }
                                    }
                                }
                                break;
                            case "CompraTipo":
                            case "CompraTipoNormal":
                                {
                                    BusinessReadResult<CompraTipo> compraTipo = clientEventArgs.LoadResult<BusinessReadResult<CompraTipo>>();

                                    if (compraTipo.IsSuccess && compraTipo.Count > 0)
                                    {
                                        foreach (CompraTipo cTipo in compraTipo.Objects)
                                        {
                                            cdList.Add(new CodeDescription { Code = cTipo.Codigo.ToString(), Description = cTipo.Nombre, SelectedObject = cTipo });
                                        }
                                    }
                                }
                                break;
                            default:
                                {
                                }
                                break;
                        }
                        // Raised once per reply with the whole list, after the switch completes.
                        if (OnItemsSourcePopulated != null)
                            OnItemsSourcePopulated(cdList);
                    }
                    catch (Exception ex)
                    {
                        // Errors from loading or mapping, including the exception thrown for an
                        // unsuccessful CRM read, are passed to NotifyErrorsHelper, and no list
                        // event is raised.
                        NotifyErrorsHelper.NotifyException(ex);
                    }
                }
                else
                {
                    // Same translated message as readObjectCallback; no list event is raised for
                    // an Exception reply.
                    if (OnGetServerError != null)
                        OnGetServerError(Translator.Translate("Error de carga: " + this.typeObject));
                }
            });
        }

        /// <summary>
        /// Maps a search outcome to the status image, an optional tooltip and the
        /// ErrorType/ErrorMessage pair. Both out values start as null and the error pair is cleared
        /// first, so Empty returns no image, no tooltip and no error state. It also records in
        /// isSelectedCodeNew whether the value counts as new.
        /// </summary>
        public void changeSearchResultType(SearchResultType searchResultType, out ImageSource imageSource, out ToolTip toolTip)
        {
            imageSource = null;
            toolTip = null;
            try
            {
                ErrorType = string.Empty;
                ErrorMessage = string.Empty;
                switch (searchResultType)
                {
                    case SearchResultType.Exists:
                        {
                            // A resolved value shows the ok image with ErrorType "Ok" and a
                            // translated confirmation message, and no tooltip.
                            imageSource = ImageManager.Instance.crearImagen("General/ok.png").Source;
                            this.isSelectedCodeNew = false;
                            ErrorType = "Ok";
                            ErrorMessage = Translator.Translate("Dato correcto");
                        }
                        break;
                    case SearchResultType.New:
                        {
                            // When isSimple is true, the value is accepted as new: the new image
                            // and a tooltip saying it will be saved, with ErrorType left empty.
                            // When it is false, the error image and a not-exists tooltip are
                            // shown, with an Error state. isSelectedCodeNew becomes true in both
                            // branches.
                            toolTip = new ToolTip();
                            if (this.isSimple)
                            {
                                imageSource = ImageManager.Instance.crearImagen("General/new.png").Source;
                                toolTip.Content = Translator.Translate("El valor es nuevo y se guardará en la base de datos");
                            }
                            else
                            {
                                imageSource = ImageManager.Instance.crearImagen("General/error.png").Source;
                                toolTip.Content = Translator.Translate("El valor seleccionado no existe");
                                ErrorType = "Error";
                                ErrorMessage = Translator.Translate("El valor seleccionado no existe");
                            }

                            this.isSelectedCodeNew = true;
                        }
                        break;
                    case SearchResultType.Empty:
                        {
                            // Only isSelectedCodeNew is reset here; the image and tooltip stay
                            // null from the start of the method.
                            this.isSelectedCodeNew = false;
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Parses display text of the form "description [code]" back into a CodeDescription without
        /// SelectedObject or CodeAlter; any other text returns null. "Euro [EUR]" gives Description
        /// "Euro" and Code "EUR". The description group is greedy, so "A [B] [C]" gives Description
        /// "A [B]" and Code "C". A space before the bracket is required, so "Euro[EUR]" returns
        /// null. A null entry throws inside the try, is reported, and returns null.
        /// </summary>
        public CodeDescription getCodeDescriptionFromString(string entry)
        {
            CodeDescription codeDescription = null;
            try
            {
                Regex re = new Regex("(?<description>.+) \\[(?<code>.+)\\]");
                Match m = re.Match(entry);
                // The pattern is not anchored, so Match also succeeds on text that has more after
                // the closing bracket. EndsWith rejects that case: "Euro [EUR] x" matches but
                // returns null.
                if (m.Success && entry.EndsWith("]"))
                {
                    codeDescription = new CodeDescription() { Code = m.Groups["code"].Value, Description = m.Groups["description"].Value };
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }

            return codeDescription;
        }

        /// <summary>
        /// Produces the required-field indicator: the error image, a tooltip saying the field is
        /// mandatory, and an Error state. Unlike Validate, it ignores ValidationType and always
        /// reports the field as required.
        /// </summary>
        public void getErrorImage(out ImageSource imageSource, out ToolTip toolTip)
        {
            imageSource = null;
            toolTip = null;
            try
            {
                imageSource = ImageManager.Instance.crearImagen("General/error.png").Source;
                toolTip = new ToolTip();
                toolTip.Content = Translator.Translate("Este campo es obligatorio.");

                // The pair is cleared and then set; each assignment goes through the property, so
                // listeners receive both the reset and the final values.
                this.ErrorType = "";
                this.ErrorMessage = "";
                ErrorType = "Error";
                ErrorMessage = Translator.Translate("Campo Obligatorio");
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Empties the entries of every type for all instances at once, so the next
        /// setAutoCompleteBoxText for any type goes back to the service.
        /// </summary>
        public static void clearCache()
        {
            _codeDescriptionCache.Clear();
        }

        /// <summary>
        /// Lists the types whose result depends on Session, RelatedTo or parent values.
        /// setAutoCompleteBoxText skips the cache for them because the cache key holds only type
        /// and code, and the same code under another parent can be a different record.
        /// readObjectCallback still stores their replies. A new type that reads parent values needs
        /// an entry here, or a cached record from an earlier parent would be returned.
        /// </summary>
        private bool isParentDependentType()
        {
            switch (this.typeObject)
            {
                case "EmpDelegacion":
                case "Capitulo":
                case "Descompuesto":
                case "AcopiodeNecesidades":
                case "Serie":
                case "PlantillaWord":
                case "CrmContactoSubClase":
                case "CrmCuentaSubClase1":
                case "CrmCuentaSubClase2":
                case "CRMOPORTUNIDADSUBCLASE1":
                case "CRMOPORTUNIDADSUBCLASE2":
                case "CRMOPORTUNIDADSUBCLASE3":
                case "CRMOPORTUNIDADSUBCLASE4":
                case "CRMOPORTUNIDADSUBCLASE5":
                case "AlmArticuloFamiliaSub":
                case "AlmArticuloClase1Sub":
                case "AlmClaseGeneralSub":
                case "ObraTipoSub":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets the field state from ValidationType alone, without looking at any value:
        /// "Recomendado" gives Warning, "Obligatorio" gives Error, and anything else leaves both
        /// cleared. Being internal, it can only be called from the same assembly.
        /// </summary>
        internal void Validate()
        {
            try
            {
                this.ErrorType = string.Empty;
                this.ErrorMessage = string.Empty;

                // The pair is cleared before the switch, so an unrecognised or null ValidationType
                // removes any earlier warning or error.
                switch (this.ValidationType)
                {
                    case "Recomendado":
                        this.ErrorType = "Warning";
                        this.ErrorMessage = Translator.Translate("Es recomendable llenar este campo");
                        break;
                    case "Obligatorio":
                        this.ErrorType = "Error";
                        this.ErrorMessage = Translator.Translate("Campo Obligatorio");
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
    }
}
