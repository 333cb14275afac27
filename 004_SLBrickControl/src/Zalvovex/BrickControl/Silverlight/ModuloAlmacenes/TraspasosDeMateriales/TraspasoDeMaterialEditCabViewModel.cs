/*
 * Holds the editable header of a material transfer between an origin and a destination, each
 * chosen by one of five string keys in Origen and Destino. objectToScreen and
 * newTraspasoDeMaterial load a TraspasoDeMaterial into the bindable properties. The validators and
 * existenCambiosPorConfirmar check those properties, and screenToObject builds a fresh
 * TraspasoDeMaterial from them. Setters cascade, so changing a parent code clears the codes below
 * it and the order of assignments matters. A separate flow reads a FacturaDeCompra through the
 * BrickControl service, shows whether it was found, and rewrites its lines into the cost-assigned
 * list LineasEntradaSalidaSeleccionadas, with service replies handled on the UI thread.
 */
using Newtonsoft.Json;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    /// <summary>
    /// Derives from ViewModelBase, whose OnPropertyChanged, IsBusy and InformException are used
    /// throughout; most bindable properties raise their change notification from the setter, but
    /// the auto-properties such as Origen, Destino and RecepcionDeMaterialesSeleccionada raise
    /// none.
    /// </summary>
    public class TraspasoDeMaterialEditCabViewModel : ViewModelBase
    {
        #region Declarations
        #region Origen
        private string empresaOriCodigo;
        public string EmpresaOriCodigo
        {
            get
            {
                return empresaOriCodigo;
            }

            // Only a real change notifies and resets DelegacionOriCodigo to 0, so a delegation
            // code never outlives the company it was chosen for; assigning the same company leaves
            // the delegation untouched. Callers that set both must set the company first, as
            // objectToScreen does.
            set
            {
                if (empresaOriCodigo != value)
                {
                    empresaOriCodigo = value;
                    OnPropertyChanged("EmpresaOriCodigo");
                    DelegacionOriCodigo = 0;
                }
            }
        }
        private int delegacionOriCodigo;
        public int DelegacionOriCodigo
        {
            get
            {
                return delegacionOriCodigo;
            }

            // There is no equality check here, so every assignment notifies, including the reset
            // coming from the EmpresaOriCodigo setter.
            set
            {
                delegacionOriCodigo = value;
                OnPropertyChanged("DelegacionOriCodigo");
            }
        }
        private string proyectoOriCodigo;
        public string ProyectoOriCodigo
        {
            get
            {
                return proyectoOriCodigo;
            }

            set
            {
                proyectoOriCodigo = value;
                OnPropertyChanged("ProyectoOriCodigo");
            }
        }
        private string obraOriCodigo;
        public string ObraOriCodigo
        {
            get
            {
                return obraOriCodigo;
            }

            // First link of a clearing chain: a changed project code empties CapituloOriCodigo,
            // whose setter empties UnidadObraOriCodigo, whose setter empties UnitarioOriCodigo.
            // Each link fires only on a real change, so the chain stops at the first level that is
            // already empty; with the chapter already empty, a new project code leaves an existing
            // unit code as it was. ContratoOriCodigo is not part of the chain.
            set
            {
                if (obraOriCodigo != value)
                {
                    obraOriCodigo = value;
                    OnPropertyChanged("ObraOriCodigo");
                    CapituloOriCodigo = string.Empty;
                }
            }
        }
        private string capituloOriCodigo;
        public string CapituloOriCodigo
        {
            get
            {
                return capituloOriCodigo;
            }

            // Second link of the chain: a changed chapter clears the unit code and, through its
            // setter, the unitario code.
            set
            {
                if (capituloOriCodigo != value)
                {
                    capituloOriCodigo = value;
                    OnPropertyChanged("CapituloOriCodigo");
                    UnidadObraOriCodigo = string.Empty;
                }
            }
        }
        private string unidadObraOriCodigo;
        public string UnidadObraOriCodigo
        {
            get
            {
                return unidadObraOriCodigo;
            }

            // Last clearing link; UnitarioOriCodigo has no dependents and notifies on every
            // assignment.
            set
            {
                if (unidadObraOriCodigo != value)
                {
                    unidadObraOriCodigo = value;
                    OnPropertyChanged("UnidadObraOriCodigo");
                    UnitarioOriCodigo = string.Empty;
                }
            }
        }
        /// <summary>
        /// Integer contract code with 0 as the empty state; existenCambiosPorConfirmar treats any
        /// non-zero value as entered data.
        /// </summary>
        private int contratoOriCodigo;
        public int ContratoOriCodigo
        {
            get
            {
                return contratoOriCodigo;
            }

            set
            {
                contratoOriCodigo = value;
                OnPropertyChanged("ContratoOriCodigo");
            }
        }
        private string unitarioOriCodigo;
        public string UnitarioOriCodigo
        {
            get
            {
                return unitarioOriCodigo;
            }

            set
            {
                unitarioOriCodigo = value;
                OnPropertyChanged("UnitarioOriCodigo");
            }
        }
        /// <summary>
        /// Only positive values pass validation for a personal origin; 0 is the empty state set by
        /// the constructor.
        /// </summary>
        private int trabajadorOriCodigo;
        public int TrabajadorOriCodigo
        {
            get
            {
                return trabajadorOriCodigo;
            }

            set
            {
                trabajadorOriCodigo = value;
                OnPropertyChanged("TrabajadorOriCodigo");
            }
        }
        #endregion
        #region Destino
        private string empresaDestCodigo;
        public string EmpresaDestCodigo
        {
            get
            {
                return empresaDestCodigo;
            }

            // Unlike EmpresaOriCodigo, this setter does not reset DelegacionDestCodigo, so a
            // destination delegation code survives a company change.
            set
            {
                empresaDestCodigo = value;
                OnPropertyChanged("EmpresaDestCodigo");
            }
        }
        private int delegacionDestCodigo;
        public int DelegacionDestCodigo
        {
            get
            {
                return delegacionDestCodigo;
            }

            set
            {
                delegacionDestCodigo = value;
                OnPropertyChanged("DelegacionDestCodigo");
            }
        }
        private string proyectoDestCodigo;
        public string ProyectoDestCodigo
        {
            get
            {
                return proyectoDestCodigo;
            }

            set
            {
                proyectoDestCodigo = value;
                OnPropertyChanged("ProyectoDestCodigo");
            }
        }
        private string obraDestCodigo;
        public string ObraDestCodigo
        {
            get
            {
                return obraDestCodigo;
            }

            // Same clearing chain as the origin side: project, then chapter, unit and unitario,
            // each step firing only when the value really changes.
            set
            {
                if (obraDestCodigo != value)
                {
                    obraDestCodigo = value;
                    OnPropertyChanged("ObraDestCodigo");
                    CapituloDestCodigo = string.Empty;
                }
            }
        }
        private string capituloDestCodigo;
        public string CapituloDestCodigo
        {
            get
            {
                return capituloDestCodigo;
            }

            set
            {
                if (capituloDestCodigo != value)
                {
                    capituloDestCodigo = value;
                    OnPropertyChanged("CapituloDestCodigo");
                    UnidadObraDestCodigo = string.Empty;
                }
            }
        }
        private string unidadObraDestCodigo;
        public string UnidadObraDestCodigo
        {
            get
            {
                return unidadObraDestCodigo;
            }

            set
            {
                if (unidadObraDestCodigo != value)
                {
                    unidadObraDestCodigo = value;
                    OnPropertyChanged("UnidadObraDestCodigo");
                    UnitarioDestCodigo = string.Empty;
                }
            }
        }
        /// <summary>
        /// Written into the destination fields by screenToObject and into DescCCosto of the cost
        /// lines for a project destination; it is not cleared when the destination project changes.
        /// </summary>
        private int contratoDestCodigo;
        public int ContratoDestCodigo
        {
            get
            {
                return contratoDestCodigo;
            }

            set
            {
                contratoDestCodigo = value;
                OnPropertyChanged("ContratoDestCodigo");
            }
        }
        private string unitarioDestCodigo;
        public string UnitarioDestCodigo
        {
            get
            {
                return unitarioDestCodigo;
            }

            set
            {
                unitarioDestCodigo = value;
                OnPropertyChanged("UnitarioDestCodigo");
            }
        }
        private int trabajadorDestCodigo;
        public int TrabajadorDestCodigo
        {
            get
            {
                return trabajadorDestCodigo;
            }

            set
            {
                trabajadorDestCodigo = value;
                OnPropertyChanged("TrabajadorDestCodigo");
            }
        }
        #endregion
        #region Traspaso
        private DateTime fechaTraspaso;
        public DateTime FechaTraspaso
        {
            get
            {
                return fechaTraspaso;
            }
            // Unlike Cantidad, this setter has no equality check, so the required-date error is
            // recomputed on every assignment. The sentinel DateUtil.NullValueGenexus sets the
            // error pair and any other date clears it. The constructor writes the backing field
            // directly, so a new view model starts without date errors.
            set
            {
                fechaTraspaso = value;
                OnPropertyChanged("FechaTraspaso");
                if (FechaTraspaso == DateUtil.NullValueGenexus)
                {
                    ErrorTypeFecha = ERROR_TYPE;
                    ErrorFecha = ERROR_REQUIRED;
                }
                else
                {
                    ErrorTypeFecha = string.Empty;
                    ErrorFecha = string.Empty;
                }
            }
        }
        /// <summary>
        /// ErrorTypeFecha and ErrorFecha always change together: a type marker, either ERROR_TYPE
        /// or empty, and a translated message for the view.
        /// </summary>
        private string errorTypeFecha;
        public string ErrorTypeFecha
        {
            get
            {
                return errorTypeFecha;
            }

            set
            {
                errorTypeFecha = value;
                base.OnPropertyChanged("ErrorTypeFecha");
            }
        }
        private string errorFecha;
        public string ErrorFecha
        {
            get
            {
                return errorFecha;
            }

            set
            {
                errorFecha = value;
                base.OnPropertyChanged("ErrorFecha");
            }
        }
        /// <summary>
        /// Code/label pairs for the article filter built by setFiltroArticulos; the collection
        /// stays null until that method runs.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> filtroArticulos;
        public ObservableCollection<KeyValuePair<string, string>> FiltroArticulos
        {
            get { return filtroArticulos; }
            set
            {
                filtroArticulos = value;
                OnPropertyChanged("FiltroArticulos");
            }
        }
        /// <summary>
        /// KeyValuePair is a struct, so before setFiltroArticulos runs this holds a default pair
        /// with null key and value rather than null.
        /// </summary>
        private KeyValuePair<string, string> filtroArticulosSel;
        public KeyValuePair<string, string> FiltroArticulosSel
        {
            get { return filtroArticulosSel; }
            set
            {
                filtroArticulosSel = value;
                OnPropertyChanged("FiltroArticulosSel");
            }
        }
        /// <summary>
        /// Validation requires a positive id; 0 is the empty state set in the constructor.
        /// </summary>
        private long articuloId;
        public long ArticuloId
        {
            get
            {
                return articuloId;
            }
            set
            {
                articuloId = value;
                OnPropertyChanged("ArticuloId");
            }
        }
        /// <summary>
        /// Passed through to UmCodArticulo by screenToObject. objectToScreen and
        /// newTraspasoDeMaterial do not fill it, so it keeps whatever was last set from outside
        /// this class.
        /// </summary>
        private string articuloUmCod;
        public string ArticuloUmCod
        {
            get
            {
                return articuloUmCod;
            }
            set
            {
                articuloUmCod = value;
                OnPropertyChanged("ArticuloUmCod");
            }
        }
        private decimal cantidad;
        public decimal Cantidad
        {
            get
            {
                return cantidad;
            }
            // Errors are recalculated only when the value changes, so the initial 0 shows no error
            // until validation runs or an edit brings the value back to zero. A change from 5 to 0
            // raises the error and a change from 0 to 3 clears it. Zero is the only amount
            // rejected here, so negative amounts pass.
            set
            {
                if (cantidad != value)
                {
                    cantidad = value;
                    OnPropertyChanged("Cantidad");
                    if (Cantidad == 0)
                    {
                        ErrorTypeCantidad = ERROR_TYPE;
                        ErrorCantidad = Translator.Translate("La cantidad debe ser distinta de cero");
                    }
                    else
                    {
                        ErrorTypeCantidad = string.Empty;
                        ErrorCantidad = string.Empty;
                    }
                }
            }
        }
        private string errorTypeCantidad;
        public string ErrorTypeCantidad
        {
            get
            {
                return errorTypeCantidad;
            }

            set
            {
                errorTypeCantidad = value;
                base.OnPropertyChanged("ErrorTypeCantidad");
            }
        }
        private string errorCantidad;
        public string ErrorCantidad
        {
            get
            {
                return errorCantidad;
            }

            set
            {
                errorCantidad = value;
                base.OnPropertyChanged("ErrorCantidad");
            }
        }
        /// <summary>
        /// Set from FechaCambio on load and refreshed to UtcNow by screenToObject, so it shows the
        /// time of the last change.
        /// </summary>
        private DateTime fechaModificacion;
        public DateTime FechaModificacion
        {
            get
            {
                return fechaModificacion;
            }
            set
            {
                fechaModificacion = value;
                OnPropertyChanged("FechaModificacion");
            }
        }
        /// <summary>
        /// Holds the user of the last change: it is loaded from UsuarioCambio and overwritten with
        /// the current user's code in screenToObject.
        /// </summary>
        private string usuarioCreador;
        public string UsuarioCreador
        {
            get
            {
                return usuarioCreador;
            }
            set
            {
                usuarioCreador = value;
                OnPropertyChanged("UsuarioCreador");
            }
        }
        /// <summary>
        /// The pricing fields are display-only here: objectToScreen and valorizacionToScreen fill
        /// them, and screenToObject does not write them back.
        /// </summary>
        private decimal precioTraspasoOrigen;
        public decimal PrecioTraspasoOrigen
        {
            get
            {
                return precioTraspasoOrigen;
            }
            set
            {
                precioTraspasoOrigen = value;
                OnPropertyChanged("PrecioTraspasoOrigen");
            }
        }
        /// <summary>
        /// Derived as PrecioOrigenMO times Cantidad of the loaded transfer, so 2.50 × 4 gives
        /// 10.00; it is not recomputed when Cantidad is edited on screen.
        /// </summary>
        private decimal totalTraspasoOrigen;
        public decimal TotalTraspasoOrigen
        {
            get
            {
                return totalTraspasoOrigen;
            }
            set
            {
                totalTraspasoOrigen = value;
                OnPropertyChanged("TotalTraspasoOrigen");
            }
        }
        /// <summary>
        /// Besides being displayed, this is compared with the currency of the invoice read in
        /// readRecepcionDeMaterialesCallback to drive MostrarErrorMonedaOrigenDiferente.
        /// </summary>
        private string monedaOrigen;
        public string MonedaOrigen
        {
            get
            {
                return monedaOrigen;
            }
            set
            {
                monedaOrigen = value;
                OnPropertyChanged("MonedaOrigen");
            }
        }
        private decimal precioTraspasoDestino;
        public decimal PrecioTraspasoDestino
        {
            get
            {
                return precioTraspasoDestino;
            }
            set
            {
                precioTraspasoDestino = value;
                OnPropertyChanged("PrecioTraspasoDestino");
            }
        }
        private decimal totalTraspasoDestino;
        public decimal TotalTraspasoDestino
        {
            get
            {
                return totalTraspasoDestino;
            }
            set
            {
                totalTraspasoDestino = value;
                OnPropertyChanged("TotalTraspasoDestino");
            }
        }
        private string monedaDestino;

        public string MonedaDestino
        {
            get
            {
                return monedaDestino;
            }
            set
            {
                monedaDestino = value;
                OnPropertyChanged("MonedaDestino");
            }
        }
        /// <summary>
        /// Copied from TipoCambioDestino and shown with FechaTipoCambio; this class does no
        /// conversion with it.
        /// </summary>
        private decimal tipoCambio;

        public decimal TipoCambio
        {
            get
            {
                return tipoCambio;
            }
            set
            {
                tipoCambio = value;
                OnPropertyChanged("TipoCambio");
            }
        }

        #region TipoCambio
        private DateTime fechaTipoCambio;
        public DateTime FechaTipoCambio
        {
            get
            {
                return fechaTipoCambio;
            }
            set
            {
                fechaTipoCambio = value;
                OnPropertyChanged("FechaTipoCambio");
            }
        }
        #endregion

        #endregion
        #endregion

        #region BuscaRecepcionMaterial
        /// <summary>
        /// Both result panels start collapsed, so neither the found nor the not-found state shows
        /// before the first invoice search completes.
        /// </summary>
        private Visibility recepcionEncontrada = Visibility.Collapsed;
        private Visibility recepcionNoEncontrada = Visibility.Collapsed;

        /// <summary>
        /// The setter also notifies EnableBotonBuscar so the search button is re-evaluated; the
        /// enabling condition itself reads ProveedorCodigo, not this object.
        /// </summary>
        private Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedor;
        public Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl Proveedor
        {
            get
            {
                return proveedor;
            }
            set
            {
                proveedor = value;
                OnPropertyChanged("Proveedor");
                OnPropertyChanged("EnableBotonBuscar");
            }
        }

        /// <summary>
        /// One of the search keys passed to ReadFacturaDeCompra; it must be non-blank for the
        /// search button to enable.
        /// </summary>
        private string numeroFactura;
        public string NumeroFactura
        {
            get
            {
                return numeroFactura;
            }
            set
            {
                numeroFactura = value;
                OnPropertyChanged("NumeroFactura");
                OnPropertyChanged("EnableBotonBuscar");

            }
        }

        private int proveedorCodigo;
        public int ProveedorCodigo
        {
            get
            {
                return proveedorCodigo;
            }
            set
            {
                proveedorCodigo = value;
                OnPropertyChanged("ProveedorCodigo");
                OnPropertyChanged("EnableBotonBuscar");
            }
        }


        /// <summary>
        /// Made visible by the read callback when the invoice's ClaseMovimiento is anything other
        /// than "S".
        /// </summary>
        private Visibility mostrarAlerta = Visibility.Collapsed;
        private string claseMovimiento;
        public string ClaseMovimiento
        {
            get
            {
                return claseMovimiento;
            }
            set
            {
                claseMovimiento = value;
                OnPropertyChanged("ClaseMovimiento");

            }
        }

        /// <summary>
        /// Made visible when the invoice currency differs from MonedaOrigen of the loaded transfer.
        /// </summary>
        private Visibility mostrarErrorMonedaOrigenDiferente = Visibility.Collapsed;
        /// <summary>
        /// Invoice amount followed by its currency, with the number formatted by the current
        /// culture; for example 125.5 and EUR give "125.5 EUR".
        /// </summary>
        private string totalConMoneda;
        public string TotalConMoneda
        {
            get
            {
                return totalConMoneda;
            }
            set
            {
                totalConMoneda = value;
                OnPropertyChanged("TotalConMoneda");

            }
        }

        /// <summary>
        /// Computed on each read and true only with a non-null origin company, a non-zero supplier
        /// code, a date other than new DateTime(1, 1, 1) and a non-blank invoice number. Supplier
        /// code 0, for example, keeps it false whatever else is filled. Change notifications for it
        /// come from the Proveedor, NumeroFactura and ProveedorCodigo setters.
        /// </summary>
        public bool EnableBotonBuscar
        {
            get
            {
                bool activar = false;
                if (EmpresaOriCodigo != null && ProveedorCodigo != 0 && FechaTraspaso.Equals(new DateTime(1, 1, 1)) != true && NumeroFactura != null && string.IsNullOrWhiteSpace(NumeroFactura) != true)
                {
                    activar = true;
                }
                return activar;
            }
        }

        /// <summary>
        /// The read callback sets RecepcionEncontrada and RecepcionNoEncontrada as an opposite
        /// pair.
        /// </summary>
        public Visibility RecepcionEncontrada
        {
            get
            {
                return recepcionEncontrada;
            }
            set
            {
                recepcionEncontrada = value;
                OnPropertyChanged("RecepcionEncontrada");
            }
        }

        public Visibility RecepcionNoEncontrada
        {
            get
            {
                return recepcionNoEncontrada;
            }
            set
            {
                recepcionNoEncontrada = value;
                OnPropertyChanged("RecepcionNoEncontrada");
            }
        }

        public Visibility MostrarAlerta
        {
            get
            {
                return mostrarAlerta;
            }
            set
            {
                mostrarAlerta = value;
                OnPropertyChanged("MostrarAlerta");
            }
        }

        public Visibility MostrarErrorMonedaOrigenDiferente
        {
            get
            {
                return mostrarErrorMonedaOrigenDiferente;
            }
            set
            {
                mostrarErrorMonedaOrigenDiferente = value;
                OnPropertyChanged("MostrarErrorMonedaOrigenDiferente");
            }
        }

        #endregion

        #region Consultation
        /// <summary>
        /// Checks only the destination and the date, leaving origin, article and quantity aside.
        /// The error properties are cleared first, and the destination is then judged by the
        /// Destino key, where an unmatched key leaves it valid. A date equal to
        /// DateUtil.NullValueGenexus makes the result false and sets the date error pair. A failing
        /// destination produces no message, only false.
        /// </summary>
        public bool isValidDestino()
        {
            clearErrors();

            bool destinoValido = true;
            switch (Destino)
            {
                case "almacen_de_empresa":
                    destinoValido = !string.IsNullOrWhiteSpace(EmpresaDestCodigo);
                    break;
                // A delegation destination needs both a company code and a positive delegation, so
                // a delegation entered without its company fails.
                case "almacen_de_delegacion":
                    if (!string.IsNullOrWhiteSpace(EmpresaDestCodigo))
                    {
                        destinoValido = DelegacionDestCodigo > 0;
                    }
                    else
                    {
                        destinoValido = false;
                    }
                    break;
                case "almacen_de_proyecto":
                    destinoValido = !string.IsNullOrWhiteSpace(ProyectoDestCodigo);
                    break;
                // For a project destination the user's screen permissions decide how strict the
                // check is. If node "B12" exists in UserInfo.Pantallas, its child screen "B120102"
                // is looked up and its special permissions are scanned for IdPermiso 6.
                case "proyecto":
                    bool puedoImputarCualquierObra = false;
                    NodoInfoBCtl nodoModulo;
                    if (Zalvovex.BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue("B12", out nodoModulo))
                    {
                        NodoInfoBCtl nodoInfoOpcionMenu = Zalvovex.BrickControl.Auxiliares.UserInfo.getNodoScreenId("B120102", nodoModulo);
                        if (nodoInfoOpcionMenu != null)
                        {
                            // PermisosEspeciales is enumerated as object and each item is cast to
                            // RolPermisoEspecial; the loop stops at the first match.
                            foreach (object obj in nodoInfoOpcionMenu.PermisosEspeciales)
                            {
                                if (((Zalvovex.Renrerix.Core.Seguridad.RolPermisoEspecial)obj).IdPermiso == 6)
                                {
                                    puedoImputarCualquierObra = true;
                                    break;
                                }
                            }
                        }
                    }
                    // With that permission a non-blank project code is enough. Without it, the
                    // project's assignment level must also be complete, which
                    // isValidNivelAsignacion checks and which may fill PresupuestoDestCodigo as a
                    // side effect.
                    if (puedoImputarCualquierObra)
                    {
                        destinoValido = !string.IsNullOrWhiteSpace(ObraDestCodigo);
                    }
                    else
                    {
                        destinoValido = !string.IsNullOrWhiteSpace(ObraDestCodigo) && isValidNivelAsignacion(ASIGNACION_DESTINO);

                    }
                    break;
                case "personal":
                    destinoValido = TrabajadorDestCodigo > 0;
                    break;
            }

            bool result = destinoValido && FechaTraspaso != DateUtil.NullValueGenexus;

            // Sets the messages for a missing date; nothing here clears them on success because
            // clearErrors already ran at the top.
            if (FechaTraspaso == DateUtil.NullValueGenexus)
            {
                ErrorTypeFecha = ERROR_TYPE;
                ErrorFecha = ERROR_REQUIRED;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Each read rebuilds the list from the lines of RecepcionDeMaterialesSeleccionada and
        /// returns it ordered by IdArticulo, or returns an empty sequence when no invoice is
        /// selected. The enumerated line objects are modified directly rather than copied, then
        /// added to a new container. Repeating the read with the same view-model state yields the
        /// same values.
        /// </summary>
        public IOrderedEnumerable<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea> LineasEntradaSalidaSeleccionadas
        {
            get
            {
                var lineasImputadas = new BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea>();

                if (RecepcionDeMaterialesSeleccionada != null)
                {
                    foreach (Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea facturaLinea in RecepcionDeMaterialesSeleccionada.Lineas)
                    {
                        // Units and both amounts are forced positive, so -3 units become 3, and
                        // the four PCompra fields are reset to empty or 0.
                        facturaLinea.Unidades = System.Math.Abs(facturaLinea.Unidades);
                        facturaLinea.BaseImpOrigen = System.Math.Abs(facturaLinea.BaseImpOrigen);
                        facturaLinea.BaseImponible = System.Math.Abs(facturaLinea.BaseImponible);
                        facturaLinea.PCompraEmp = string.Empty;
                        facturaLinea.PCompraTipo = string.Empty;
                        facturaLinea.PCompraId = 0;
                        facturaLinea.PCompraLinea = 0;
                        // Which fields are overwritten depends on the pair of origin and
                        // destination kinds. Warehouse origins handle only warehouse destinations,
                        // and the other origins handle only project and personal destinations. Any
                        // other combination keeps the lines' own assignment fields, changed only
                        // by the steps above.
                        if (isOrigenAlmacen())
                        {
                            switch (Destino)
                            {
                                case "almacen_de_empresa":
                                case "almacen_de_delegacion":
                                    // Company and delegation warehouse destinations wipe every
                                    // assignment field; CentroCosto gets a single space rather
                                    // than an empty string.
                                    facturaLinea.CentroCosto = " ";
                                    facturaLinea.CentroCostosLinea = string.Empty;
                                    facturaLinea.Obra = string.Empty;
                                    facturaLinea.Capitulo = string.Empty;
                                    facturaLinea.Descompuesto = string.Empty;
                                    facturaLinea.Contrato = 0;
                                    facturaLinea.Unitario = string.Empty;
                                    facturaLinea.GPTrabajador = 0;
                                    facturaLinea.Almacen = string.Empty;
                                    facturaLinea.DescCCosto = string.Empty;
                                    facturaLinea.Presupuesto = string.Empty;
                                    break;
                                // For a project warehouse destination the line is tagged "OB", and
                                // its cost-centre text is built from the origin project. ObrCodM
                                // "100" and PresupCod "P1" give CentroCostosLinea "OB 100 P1   0"
                                // and DescCCosto "100 P1   0". ObraOriSeleccionada is dereferenced
                                // here, so it must be non-null on this path. Almacen is first
                                // emptied and then set to ProyectoOriCodigo.
                                case "almacen_de_proyecto":
                                    facturaLinea.CentroCosto = "OB";
                                    facturaLinea.Obra = string.Empty;
                                    facturaLinea.Capitulo = string.Empty;
                                    facturaLinea.Descompuesto = string.Empty;
                                    facturaLinea.Contrato = 0;
                                    facturaLinea.Unitario = string.Empty;
                                    facturaLinea.GPTrabajador = 0;
                                    facturaLinea.Almacen = string.Empty;

                                    facturaLinea.CentroCostosLinea = "OB " + ObraOriSeleccionada.ObrCodM + " " + ObraOriSeleccionada.PresupCod + "   0";
                                    facturaLinea.DescCCosto = ObraOriSeleccionada.ObrCodM + " " + ObraOriSeleccionada.PresupCod + "   0";
                                    facturaLinea.Presupuesto = ObraOriSeleccionada.PresupCod;
                                    facturaLinea.Almacen = ProyectoOriCodigo;
                                    break;
                            }
                        }
                        else
                        {
                            switch (Destino)
                            {
                                // A project destination copies all destination codes onto the
                                // line. DescCCosto joins them with the budget of
                                // ObraDestSeleccionada, so obra "200", budget "P2", chapter "01",
                                // unit "U3", contract 4 and unitario "X" give "200 P2 01 U3 4 X".
                                case "proyecto":
                                    facturaLinea.CentroCosto = "OB";
                                    facturaLinea.Obra = ObraDestCodigo;
                                    facturaLinea.Capitulo = CapituloDestCodigo;
                                    facturaLinea.Descompuesto = UnidadObraDestCodigo;
                                    facturaLinea.Contrato = ContratoDestCodigo;
                                    facturaLinea.Unitario = UnitarioDestCodigo;
                                    facturaLinea.GPTrabajador = 0;
                                    facturaLinea.Almacen = string.Empty;

                                    facturaLinea.DescCCosto = ObraDestCodigo + " " + ObraDestSeleccionada.PresupCod + " " + CapituloDestCodigo + " " + UnidadObraDestCodigo + " " + ContratoDestCodigo + " " + UnitarioDestCodigo;
                                    break;
                                // A personal destination keeps only the worker code and clears
                                // every project field.
                                case "personal":
                                    facturaLinea.CentroCosto = string.Empty;
                                    facturaLinea.Obra = string.Empty;
                                    facturaLinea.Capitulo = string.Empty;
                                    facturaLinea.Descompuesto = string.Empty;
                                    facturaLinea.Contrato = 0;
                                    facturaLinea.Unitario = string.Empty;
                                    facturaLinea.GPTrabajador = TrabajadorDestCodigo;
                                    facturaLinea.Almacen = string.Empty;
                                    facturaLinea.DescCCosto = string.Empty;
                                    break;
                            }
                        }
                        lineasImputadas.Add(facturaLinea);
                    }
                }

                // OrderBy is deferred, but the loop above has already run, so the line changes
                // happen when the property is read, not when the result is enumerated.
                return lineasImputadas.OrderBy(p => p.IdArticulo);
            }
        }

        /// <summary>
        /// Starts the asynchronous ReadFacturaDeCompra call with the origin company, the literal
        /// "A", the supplier code, the invoice number and the transfer date, and marks the view
        /// model busy. readRecepcionDeMaterialesCallback clears the flag when the reply arrives.
        /// Begin returns before that reply, so RecepcionDeMaterialesSeleccionada is not yet updated
        /// when this method returns.
        /// </summary>
        public void editRecepcionDeMaterialesSel()
        {
            Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadFacturaDeCompra", readRecepcionDeMaterialesCallback, null, new object[] { EmpresaOriCodigo, "A", ProveedorCodigo, NumeroFactura, FechaTraspaso });
            base.IsBusy = true;
        }

        /// <summary>
        /// Invoice found by the last search, or null after an unsuccessful one. As an auto-property
        /// it raises no notification when changed. LineasEntradaSalidaSeleccionadas reads it.
        /// </summary>
        public FacturaDeCompra RecepcionDeMaterialesSeleccionada { get; set; }

        /// <summary>
        /// Runs its body on the UI thread through UiThread.BeginInvoke because it changes bound
        /// properties. An exception returned by the service is rethrown inside the try, so it ends
        /// up in InformException like any other failure in the handler.
        /// </summary>
        private void readRecepcionDeMaterialesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessReadResult<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra> result = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra>>();
                        if (result.IsSuccess)
                        {
                            // A successful read takes the first returned invoice and derives the
                            // display state from it. The alert shows when ClaseMovimiento is not
                            // "S", and the currency warning shows when its MonedaOrigen differs
                            // from the one of the loaded transfer.
                            RecepcionDeMaterialesSeleccionada = result.Objects[0];
                            ClaseMovimiento = RecepcionDeMaterialesSeleccionada.ClaseMovimiento;
                            MostrarAlerta = ClaseMovimiento != "S" ? Visibility.Visible : Visibility.Collapsed;
                            TotalConMoneda = RecepcionDeMaterialesSeleccionada.ImporteOrigen.ToString() + " " + RecepcionDeMaterialesSeleccionada.MonedaOrigen;
                            MostrarErrorMonedaOrigenDiferente = RecepcionDeMaterialesSeleccionada.MonedaOrigen != MonedaOrigen ? Visibility.Visible : Visibility.Collapsed;
                            RecepcionEncontrada = Visibility.Visible;
                            RecepcionNoEncontrada = Visibility.Collapsed;
                        }
                        else
                        {
                            // An unsuccessful read without an exception counts as not found. The
                            // previous selection is dropped, so LineasEntradaSalidaSeleccionadas
                            // becomes empty.
                            base.IsBusy = false;
                            RecepcionDeMaterialesSeleccionada = null;
                            RecepcionEncontrada = Visibility.Collapsed;
                            RecepcionNoEncontrada = Visibility.Visible;
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception ex)
                {
                    base.InformException = ex;
                }
            });
        }
        #region Funciones

        /// <summary>
        /// These select the side in isValidNivelAsignacion and actualizarNivelAsignacion; both
        /// methods treat any value other than ASIGNACION_ORIGEN as the destination.
        /// </summary>
        public const string ASIGNACION_ORIGEN = "Origen";
        public const string ASIGNACION_DESTINO = "Destino";
        /// <summary>
        /// These are instance fields initialised before the constructor body runs, so
        /// ERROR_REQUIRED is translated once per view model.
        /// </summary>
        private string ERROR_TYPE = "Error";
        private string ERROR_REQUIRED = Translator.Translate("Campo Obligatorio");
        /// <summary>
        /// Origen and Destino hold one of the keys almacen_de_empresa, almacen_de_delegacion,
        /// almacen_de_proyecto, proyecto or personal, and the location switches branch on them. A
        /// key outside that set matches no case. Neither property raises a notification.
        /// </summary>
        public string Origen { get; set; }
        public string Destino { get; set; }
        /// <summary>
        /// Assignment levels as letter strings produced by actualizarNivelAsignacion, for example
        /// "OCU"; isValidNivelAsignacion looks for C, D and U in them.
        /// </summary>
        public string NivelOri { get; set; }
        public string NivelDest { get; set; }
        /// <summary>
        /// Budget codes that isValidNivelAsignacion may fill from the selected project's budgets
        /// when they are still blank.
        /// </summary>
        public string PresupuestoOriCodigo { get; set; }
        /// <summary>
        /// Unlike ObraDestSeleccionada, this has no notifying setter. It is dereferenced in
        /// LineasEntradaSalidaSeleccionadas and isValidNivelAsignacion, and read with a null check
        /// in getFiltersExtra.
        /// </summary>
        public ObraBCtl ObraOriSeleccionada { get; set; }
        public string PresupuestoDestCodigo { get; set; }

        private ObraBCtl obraDestSeleccionada;
        public ObraBCtl ObraDestSeleccionada
        {
            get
            {
                return obraDestSeleccionada;
            }
            set
            {
                obraDestSeleccionada = value;
                OnPropertyChanged("ObraDestSeleccionada");
            }
        }
        #endregion


        /// <summary>
        /// Writes the backing fields directly, so none of the setter cascades, error checks or
        /// notifications run. The date starts at today's UTC date and the modification time at the
        /// current UTC time. The user starts as the code of the current user, which is cast to
        /// Usuario.
        /// </summary>
        public TraspasoDeMaterialEditCabViewModel()
        {
            empresaOriCodigo = string.Empty;
            delegacionOriCodigo = 0;
            proyectoOriCodigo = string.Empty;
            obraOriCodigo = string.Empty;
            capituloOriCodigo = string.Empty;
            unidadObraOriCodigo = string.Empty;
            unitarioOriCodigo = string.Empty;
            trabajadorOriCodigo = 0;
            empresaDestCodigo = string.Empty;
            delegacionDestCodigo = 0;
            proyectoDestCodigo = string.Empty;
            obraDestCodigo = string.Empty;
            capituloDestCodigo = string.Empty;
            unidadObraDestCodigo = string.Empty;
            unitarioDestCodigo = string.Empty;
            trabajadorDestCodigo = 0;
            articuloId = 0;
            fechaTraspaso = System.DateTime.UtcNow.Date;
            fechaModificacion = System.DateTime.UtcNow;
            usuarioCreador = ((Usuario)UserInfo.CurrentUser).Codigo;
        }

        #region Métodos
        /// <summary>
        /// Tells whether the screen holds data worth confirming. For a new transfer it asks whether
        /// anything has been entered; for an existing one it compares each field with
        /// traspasoDeMaterialIni. The origin switch sets the first answer, and the destination
        /// switch can turn it to true but never back to false. Date, article and quantity are ORed
        /// in last. The answer starts as true, so an Origen key matching no case counts as a
        /// change.
        /// </summary>
        public bool existenCambiosPorConfirmar(TraspasoDeMaterial traspasoDeMaterialIni, bool isNuevoTraspaso)
        {
            bool existenCambios = true;

            if (isNuevoTraspaso)
            {
                switch (Origen)
                {
                    case "almacen_de_empresa":
                        existenCambios = !string.IsNullOrWhiteSpace(EmpresaOriCodigo);
                        break;
                    // For a new delegation origin, a filled company already counts as a change;
                    // otherwise only a non-zero delegation does.
                    case "almacen_de_delegacion":
                        {
                            if (string.IsNullOrWhiteSpace(EmpresaOriCodigo))
                            {
                                existenCambios = (DelegacionOriCodigo != 0);
                            }
                            else
                            {
                                existenCambios = true;
                            }
                            break;
                        }
                    case "almacen_de_proyecto":
                        existenCambios = !string.IsNullOrWhiteSpace(ProyectoOriCodigo);
                        break;
                    // A project, chapter, unit or contract code counts as entered data; the
                    // unitario code is checked only when all of those are empty.
                    case "proyecto":
                        if (!string.IsNullOrWhiteSpace(ObraOriCodigo) || !string.IsNullOrWhiteSpace(CapituloOriCodigo) || !string.IsNullOrWhiteSpace(UnidadObraOriCodigo) || ContratoOriCodigo != 0)
                        {
                            existenCambios = true;
                        }
                        else
                        {
                            existenCambios = !string.IsNullOrWhiteSpace(UnitarioOriCodigo);
                        }
                        break;
                    case "personal":
                        existenCambios = (TrabajadorOriCodigo != 0);
                        break;
                }

                switch (Destino)
                {
                    case "almacen_de_empresa":
                        if (!existenCambios)
                        {
                            existenCambios = !string.IsNullOrWhiteSpace(EmpresaDestCodigo);
                        }
                        break;
                    case "almacen_de_delegacion":
                        {
                            if (existenCambios || !string.IsNullOrWhiteSpace(EmpresaDestCodigo))
                            {
                                existenCambios = true;
                            }
                            else
                            {
                                existenCambios = (DelegacionDestCodigo != 0);
                            }
                            break;
                        }
                    case "almacen_de_proyecto":
                        {
                            if (!existenCambios)
                            {
                                existenCambios = !string.IsNullOrWhiteSpace(ProyectoDestCodigo);
                            }
                            break;
                        }
                    case "proyecto":
                        if (existenCambios || !string.IsNullOrWhiteSpace(ObraDestCodigo) || !string.IsNullOrWhiteSpace(CapituloDestCodigo) || !string.IsNullOrWhiteSpace(UnidadObraDestCodigo) || ContratoDestCodigo != 0)
                        {
                            existenCambios = true;
                        }
                        else
                        {
                            existenCambios = !string.IsNullOrWhiteSpace(UnitarioDestCodigo);
                        }
                        break;
                    case "personal":
                        if (!existenCambios)
                        {
                            existenCambios = (TrabajadorDestCodigo != 0);
                        }
                        break;
                }

                // With Origen personal and worker 0, Destino almacen_de_empresa with no company,
                // article 0 and quantity 0, the result is false; entering a quantity of 2 alone
                // makes it true.
                existenCambios = existenCambios || ArticuloId != 0 || Cantidad != 0;
            }
            else
            {
                // For an existing transfer, text codes are compared after Trim on both sides, so
                // differences only in leading or trailing spaces do not count as changes.
                switch (Origen)
                {
                    case "almacen_de_empresa":
                        existenCambios = traspasoDeMaterialIni.AlmacenEmpresaOrigen.Trim() != EmpresaOriCodigo.Trim();
                        break;
                    case "almacen_de_delegacion":
                        {
                            if (traspasoDeMaterialIni.AlmacenEmpresaOrigen.Trim() != EmpresaOriCodigo.Trim())
                            {
                                existenCambios = true;
                            }
                            else
                            {
                                existenCambios = (traspasoDeMaterialIni.AlmacenDelegacionOrigen != DelegacionOriCodigo);
                            }
                            break;
                        }
                    case "almacen_de_proyecto":
                        existenCambios = traspasoDeMaterialIni.AlmacenProyectoOrigen.Trim() != ProyectoOriCodigo.Trim();
                        break;
                    case "proyecto":
                        if (traspasoDeMaterialIni.ProyectoCodigoOrigen.Trim().Trim() != ObraOriCodigo.Trim() || traspasoDeMaterialIni.ProyectoCapituloOrigen.Trim() != CapituloOriCodigo.Trim() || traspasoDeMaterialIni.ProyectoUnidadObraOrigen.Trim() != UnidadObraOriCodigo.Trim() || traspasoDeMaterialIni.ProyectoContratoOrigen != ContratoOriCodigo)
                        {
                            existenCambios = true;
                        }
                        else
                        {
                            existenCambios = traspasoDeMaterialIni.ProyectoUnitarioOrigen.Trim() != UnitarioOriCodigo.Trim();
                        }
                        break;
                    case "personal":
                        existenCambios = traspasoDeMaterialIni.TrabajadorOrigen != TrabajadorOriCodigo;
                        break;
                }

                switch (Destino)
                {
                    case "almacen_de_empresa":
                        if (!existenCambios)
                        {
                            existenCambios = traspasoDeMaterialIni.AlmacenEmpresaDestino.Trim() != EmpresaDestCodigo.Trim();
                        }
                        break;
                    case "almacen_de_delegacion":
                        {
                            if (existenCambios || traspasoDeMaterialIni.AlmacenEmpresaDestino.Trim() != EmpresaDestCodigo.Trim())
                            {
                                existenCambios = true;
                            }
                            else
                            {
                                existenCambios = (traspasoDeMaterialIni.AlmacenDelegacionDestino != DelegacionDestCodigo);
                            }
                            break;
                        }
                    case "almacen_de_proyecto":
                        {
                            if (!existenCambios)
                            {
                                existenCambios = (traspasoDeMaterialIni.AlmacenProyectoDestino.Trim() != ProyectoDestCodigo.Trim());
                            }
                            break;
                        }
                    case "proyecto":
                        if (existenCambios || traspasoDeMaterialIni.ProyectoCodigoDestino.Trim().Trim() != ObraDestCodigo.Trim() || traspasoDeMaterialIni.ProyectoCapituloDestino.Trim() != CapituloDestCodigo.Trim() || traspasoDeMaterialIni.ProyectoUnidadObraDestino.Trim() != UnidadObraDestCodigo.Trim() || traspasoDeMaterialIni.ProyectoContratoDestino != ContratoDestCodigo)
                        {
                            existenCambios = true;
                        }
                        else
                        {
                            existenCambios = traspasoDeMaterialIni.ProyectoUnitarioDestino.Trim() != UnitarioDestCodigo.Trim();
                        }
                        break;
                    case "personal":
                        if (!existenCambios)
                        {
                            existenCambios = traspasoDeMaterialIni.TrabajadorDestino != TrabajadorDestCodigo;
                        }
                        break;
                }

                // The date is compared exactly, including its time part.
                existenCambios = existenCambios || traspasoDeMaterialIni.Fecha != FechaTraspaso || traspasoDeMaterialIni.IdArticulo != ArticuloId || traspasoDeMaterialIni.Cantidad != Cantidad;
            }

            return existenCambios;
        }

        /// <summary>
        /// Validates the whole header: origin by Origen, destination with the same rules as
        /// isValidDestino, a date other than DateUtil.NullValueGenexus, a positive article id and a
        /// non-zero quantity. Errors are cleared first, and only the date and the quantity get
        /// messages. An invalid origin, destination or article only makes the result false.
        /// </summary>
        public bool isValidTraspasoDeMaterial()
        {
            clearErrors();
            bool origenValido = true;
            switch (Origen)
            {
                case "almacen_de_empresa":
                    origenValido = !string.IsNullOrWhiteSpace(EmpresaOriCodigo);
                    break;
                case "almacen_de_delegacion":
                    if (!string.IsNullOrWhiteSpace(EmpresaOriCodigo))
                    {
                        origenValido = DelegacionOriCodigo > 0;
                    }
                    else
                    {
                        origenValido = false;
                    }
                    break;
                case "almacen_de_proyecto":
                    origenValido = !string.IsNullOrWhiteSpace(ProyectoOriCodigo);
                    break;
                // A project origin always needs the full assignment level; the permission that
                // relaxes the destination check is not consulted here.
                case "proyecto":
                    if (!string.IsNullOrWhiteSpace(ObraOriCodigo))
                    {
                        origenValido = isValidNivelAsignacion(ASIGNACION_ORIGEN);
                    }
                    else
                    {
                        origenValido = false;
                    }
                    break;
                case "personal":
                    origenValido = TrabajadorOriCodigo > 0;
                    break;
            }

            bool destinoValido = true;
            switch (Destino)
            {
                case "almacen_de_empresa":
                    destinoValido = !string.IsNullOrWhiteSpace(EmpresaDestCodigo);
                    break;
                case "almacen_de_delegacion":
                    if (!string.IsNullOrWhiteSpace(EmpresaDestCodigo))
                    {
                        destinoValido = DelegacionDestCodigo > 0;
                    }
                    else
                    {
                        destinoValido = false;
                    }
                    break;
                case "almacen_de_proyecto":
                    destinoValido = !string.IsNullOrWhiteSpace(ProyectoDestCodigo);
                    break;
                // Same permission lookup as in isValidDestino: if IdPermiso 6 is on screen
                // "B120102", a non-blank project code is enough.
                case "proyecto":
                    bool puedoImputarCualquierObra = false;
                    NodoInfoBCtl nodoModulo;
                    if (Zalvovex.BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue("B12", out nodoModulo))
                    {
                        NodoInfoBCtl nodoInfoOpcionMenu = Zalvovex.BrickControl.Auxiliares.UserInfo.getNodoScreenId("B120102", nodoModulo);
                        if (nodoInfoOpcionMenu != null)
                        {
                            foreach (object obj in nodoInfoOpcionMenu.PermisosEspeciales)
                            {
                                if (((Zalvovex.Renrerix.Core.Seguridad.RolPermisoEspecial)obj).IdPermiso == 6)
                                {
                                    puedoImputarCualquierObra = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (puedoImputarCualquierObra)
                    {
                        destinoValido = !string.IsNullOrWhiteSpace(ObraDestCodigo);
                    }
                    else
                    {
                        destinoValido = !string.IsNullOrWhiteSpace(ObraDestCodigo) && isValidNivelAsignacion(ASIGNACION_DESTINO);

                    }
                    break;
                case "personal":
                    destinoValido = TrabajadorDestCodigo > 0;
                    break;
            }

            // All five conditions must hold. With every location filled but Cantidad 0, for
            // example, the result is still false and the quantity message below is shown.
            bool result = origenValido && destinoValido && FechaTraspaso != DateUtil.NullValueGenexus && ArticuloId > 0 && Cantidad != 0;

            if (FechaTraspaso == DateUtil.NullValueGenexus)
            {
                ErrorTypeFecha = ERROR_TYPE;
                ErrorFecha = ERROR_REQUIRED;
            }

            if (Cantidad == 0)
            {
                ErrorTypeCantidad = ERROR_TYPE;
                ErrorCantidad = Translator.Translate("La cantidad debe ser distinta de cero");
            }

            return result;
        }

        /// <summary>
        /// Checks that one side's project assignment is as deep as its level string requires. The
        /// side's values are copied into locals first so the rest of the method serves both sides.
        /// </summary>
        private bool isValidNivelAsignacion(string tipoAsignacion)
        {
            bool result = true;
            string asignacion;
            string presupuesto;
            string obra;
            ObraBCtl obraSeleccionada;
            string capitulo;
            string unidad;
            string unitario;

            if (tipoAsignacion == ASIGNACION_ORIGEN)
            {
                asignacion = NivelOri;
                presupuesto = PresupuestoOriCodigo;
                obra = ObraOriCodigo;
                obraSeleccionada = ObraOriSeleccionada;
                capitulo = CapituloOriCodigo;
                unidad = UnidadObraOriCodigo;
                unitario = UnitarioOriCodigo;
            }
            else
            {
                asignacion = NivelDest;
                presupuesto = PresupuestoDestCodigo;
                obra = ObraDestCodigo;
                obraSeleccionada = ObraDestSeleccionada;
                capitulo = CapituloDestCodigo;
                unidad = UnidadObraDestCodigo;
                unitario = UnitarioDestCodigo;
            }

            // When no budget code is set yet, the first budget of the selected project with
            // ObrTPreCos set supplies it. That code is stored back into PresupuestoOriCodigo or
            // PresupuestoDestCodigo, so later calls skip this search. If no such budget exists, or
            // no project code is set, the level is invalid.
            if (string.IsNullOrWhiteSpace(presupuesto))
            {
                if (!string.IsNullOrWhiteSpace(obra))
                {
                    foreach (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Presupuesto presupuestoObraSeleccionada in obraSeleccionada.Presupuestos)
                    {
                        if (presupuestoObraSeleccionada.ObrTPreCos)
                        {
                            if (tipoAsignacion == ASIGNACION_ORIGEN)
                            {
                                presupuesto = PresupuestoOriCodigo = presupuestoObraSeleccionada.TPreCod;
                            }
                            else
                            {
                                presupuesto = PresupuestoDestCodigo = presupuestoObraSeleccionada.TPreCod;
                            }
                            break;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(presupuesto))
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }

            // Each letter in the level adds a required field: C the chapter, D the unit and U the
            // unitario. With level "OCU" a chapter and a unitario are needed but a blank unit
            // passes; with an empty level only the budget matters.
            if (asignacion.Contains("C"))
            {
                result = result && !string.IsNullOrWhiteSpace(capitulo);
            }
            if (asignacion.Contains("D"))
            {
                result = result && !string.IsNullOrWhiteSpace(unidad);
            }
            if (asignacion.Contains("U"))
            {
                result = result && !string.IsNullOrWhiteSpace(unitario);
            }

            return result;
        }

        /// <summary>
        /// Derives the level string for one side from the TipoParteTrabajo of the selected project;
        /// with no project selected, the level keeps its previous value. Both "Z" and "W" give
        /// "OU", and any unlisted type gives an empty level, which isValidNivelAsignacion treats as
        /// needing no chapter, unit or unitario. The validators read NivelOri and NivelDest, so
        /// this has to run after the project is chosen.
        /// </summary>
        public void actualizarNivelAsignacion(string tipoAsignacion)
        {
            ObraBCtl obraSeleccionada = tipoAsignacion == ASIGNACION_ORIGEN ? ObraOriSeleccionada : ObraDestSeleccionada;
            if (obraSeleccionada != null)
            {
                string nivelAsignacion;
                switch (obraSeleccionada.TipoParteTrabajo)
                {
                    case "Z":
                        nivelAsignacion = "OU";
                        break;
                    case "C":
                        nivelAsignacion = "OC";
                        break;
                    case "Y":
                        nivelAsignacion = "OCU";
                        break;
                    case "D":
                        nivelAsignacion = "OCD";
                        break;
                    case "X":
                        nivelAsignacion = "OCUD";
                        break;
                    case "W":
                        nivelAsignacion = "OU";
                        break;
                    default:
                        nivelAsignacion = string.Empty;
                        break;
                }

                if (tipoAsignacion == ASIGNACION_ORIGEN)
                {
                    NivelOri = nivelAsignacion;
                }
                else
                {
                    NivelDest = nivelAsignacion;
                }
            }
        }

        /// <summary>
        /// Resets both error pairs so that each validation starts with no messages and only its own
        /// failures show.
        /// </summary>
        private void clearErrors()
        {
            ErrorTypeFecha = string.Empty;
            ErrorFecha = string.Empty;
            ErrorTypeCantidad = string.Empty;
            ErrorCantidad = string.Empty;
        }

        /// <summary>
        /// Loads a stored transfer through the setters, so notifications and cascades run. Order
        /// matters: each parent code is assigned before its children (company before delegation,
        /// project before chapter, unit and unitario), because the parent's setter clears them.
        /// Reversing that order would wipe the loaded child values. Totals are price times
        /// quantity, so 2.50 × 4 gives 10.00.
        /// </summary>
        public void objectToScreen(TraspasoDeMaterial traspasoDeMaterial)
        {
            Origen = traspasoDeMaterial.Origen.Key;
            EmpresaOriCodigo = traspasoDeMaterial.AlmacenEmpresaOrigen;
            DelegacionOriCodigo = traspasoDeMaterial.AlmacenDelegacionOrigen;
            ProyectoOriCodigo = traspasoDeMaterial.AlmacenProyectoOrigen;
            ObraOriCodigo = traspasoDeMaterial.ProyectoCodigoOrigen;
            CapituloOriCodigo = traspasoDeMaterial.ProyectoCapituloOrigen;
            UnidadObraOriCodigo = traspasoDeMaterial.ProyectoUnidadObraOrigen;
            ContratoOriCodigo = traspasoDeMaterial.ProyectoContratoOrigen;
            UnitarioOriCodigo = traspasoDeMaterial.ProyectoUnitarioOrigen;
            TrabajadorOriCodigo = traspasoDeMaterial.TrabajadorOrigen;
            Destino = traspasoDeMaterial.Destino.Key;
            EmpresaDestCodigo = traspasoDeMaterial.AlmacenEmpresaDestino;
            DelegacionDestCodigo = traspasoDeMaterial.AlmacenDelegacionDestino;
            ProyectoDestCodigo = traspasoDeMaterial.AlmacenProyectoDestino;
            ObraDestCodigo = traspasoDeMaterial.ProyectoCodigoDestino;
            CapituloDestCodigo = traspasoDeMaterial.ProyectoCapituloDestino;
            UnidadObraDestCodigo = traspasoDeMaterial.ProyectoUnidadObraDestino;
            ContratoDestCodigo = traspasoDeMaterial.ProyectoContratoDestino;
            UnitarioDestCodigo = traspasoDeMaterial.ProyectoUnitarioDestino;
            TrabajadorDestCodigo = traspasoDeMaterial.TrabajadorDestino;
            // This goes through the setter, so a stored date equal to DateUtil.NullValueGenexus
            // shows the required-date error at once.
            FechaTraspaso = traspasoDeMaterial.Fecha;
            ArticuloId = traspasoDeMaterial.IdArticulo;
            Cantidad = traspasoDeMaterial.Cantidad;
            FechaModificacion = traspasoDeMaterial.FechaCambio;
            UsuarioCreador = traspasoDeMaterial.UsuarioCambio;
            PrecioTraspasoOrigen = traspasoDeMaterial.PrecioOrigenMO;
            TotalTraspasoOrigen = traspasoDeMaterial.PrecioOrigenMO * traspasoDeMaterial.Cantidad;
            MonedaOrigen = traspasoDeMaterial.MonedaOrigenMO;
            PrecioTraspasoDestino = traspasoDeMaterial.PrecioDestinoMB;
            TotalTraspasoDestino = traspasoDeMaterial.PrecioDestinoMB * traspasoDeMaterial.Cantidad;
            MonedaDestino = traspasoDeMaterial.MonedaDestinoMB;
            TipoCambio = traspasoDeMaterial.TipoCambioDestino;

            FechaTipoCambio = traspasoDeMaterial.FechaTipoCambioDestino;
        }

        /// <summary>
        /// Refreshes only the pricing fields and leaves locations, article and quantity on screen
        /// as they are. The totals use the quantity of the passed object, not the Cantidad
        /// property.
        /// </summary>
        public void valorizacionToScreen(TraspasoDeMaterial traspasoDeMaterial)
        {
            PrecioTraspasoOrigen = traspasoDeMaterial.PrecioOrigenMO;
            TotalTraspasoOrigen = traspasoDeMaterial.PrecioOrigenMO * traspasoDeMaterial.Cantidad;
            MonedaOrigen = traspasoDeMaterial.MonedaOrigenMO;
            PrecioTraspasoDestino = traspasoDeMaterial.PrecioDestinoMB;
            TotalTraspasoDestino = traspasoDeMaterial.PrecioDestinoMB * traspasoDeMaterial.Cantidad;
            MonedaDestino = traspasoDeMaterial.MonedaDestinoMB;
            TipoCambio = traspasoDeMaterial.TipoCambioDestino;
            FechaTipoCambio = traspasoDeMaterial.FechaTipoCambioDestino;

        }
        /// <summary>
        /// Prefills a transfer from a template in the same parent-before-child order as
        /// objectToScreen. Quantity, pricing and audit fields are not copied, so Cantidad keeps its
        /// current value.
        /// </summary>
        public void newTraspasoDeMaterial(TraspasoDeMaterial traspasoDeMaterial)
        {
            Origen = traspasoDeMaterial.Origen.Key;
            EmpresaOriCodigo = traspasoDeMaterial.AlmacenEmpresaOrigen;
            DelegacionOriCodigo = traspasoDeMaterial.AlmacenDelegacionOrigen;
            ProyectoOriCodigo = traspasoDeMaterial.AlmacenProyectoOrigen;
            ObraOriCodigo = traspasoDeMaterial.ProyectoCodigoOrigen;
            CapituloOriCodigo = traspasoDeMaterial.ProyectoCapituloOrigen;
            UnidadObraOriCodigo = traspasoDeMaterial.ProyectoUnidadObraOrigen;
            ContratoOriCodigo = traspasoDeMaterial.ProyectoContratoOrigen;
            UnitarioOriCodigo = traspasoDeMaterial.ProyectoUnitarioOrigen;
            TrabajadorOriCodigo = traspasoDeMaterial.TrabajadorOrigen;
            Destino = traspasoDeMaterial.Destino.Key;
            EmpresaDestCodigo = traspasoDeMaterial.AlmacenEmpresaDestino;
            DelegacionDestCodigo = traspasoDeMaterial.AlmacenDelegacionDestino;
            ProyectoDestCodigo = traspasoDeMaterial.AlmacenProyectoDestino;
            ObraDestCodigo = traspasoDeMaterial.ProyectoCodigoDestino;
            CapituloDestCodigo = traspasoDeMaterial.ProyectoCapituloDestino;
            UnidadObraDestCodigo = traspasoDeMaterial.ProyectoUnidadObraDestino;
            ContratoDestCodigo = traspasoDeMaterial.ProyectoContratoDestino;
            UnitarioDestCodigo = traspasoDeMaterial.ProyectoUnitarioDestino;
            TrabajadorDestCodigo = traspasoDeMaterial.TrabajadorDestino;
            FechaTraspaso = traspasoDeMaterial.Fecha;
            ArticuloId = traspasoDeMaterial.IdArticulo;
        }

        /// <summary>
        /// Builds a new TraspasoDeMaterial rather than editing traspasoDeMaterialIni; for an
        /// existing transfer only the id and the creation audit are taken from it. Only the fields
        /// of the selected origin and destination kinds are written. Fields of other kinds keep
        /// TraspasoDeMaterial's defaults even when the view model still holds values for them.
        /// </summary>
        public TraspasoDeMaterial screenToObject(TraspasoDeMaterial traspasoDeMaterialIni, bool isNuevoTraspaso)
        {
            var traspasoDeMaterial = new TraspasoDeMaterial();

            if (!isNuevoTraspaso)
            {
                traspasoDeMaterial.IdTraspaso = traspasoDeMaterialIni.IdTraspaso;
            }

            switch (Origen)
            {
                case "almacen_de_empresa":
                    traspasoDeMaterial.AlmacenEmpresaOrigen = EmpresaOriCodigo;
                    break;
                case "almacen_de_delegacion":
                    traspasoDeMaterial.AlmacenEmpresaOrigen = EmpresaOriCodigo;
                    traspasoDeMaterial.AlmacenDelegacionOrigen = DelegacionOriCodigo;
                    break;
                case "almacen_de_proyecto":
                    traspasoDeMaterial.AlmacenProyectoOrigen = ProyectoOriCodigo;
                    break;
                case "proyecto":
                    // TipoAsignacionOrigen is set only for project ("OB") and personal ("GP")
                    // origins; warehouse origins leave it at its default, and the destination side
                    // follows the same rule.
                    traspasoDeMaterial.TipoAsignacionOrigen = "OB";
                    traspasoDeMaterial.ProyectoCodigoOrigen = ObraOriCodigo;
                    traspasoDeMaterial.ProyectoCapituloOrigen = CapituloOriCodigo;
                    traspasoDeMaterial.ProyectoUnidadObraOrigen = UnidadObraOriCodigo;
                    traspasoDeMaterial.ProyectoContratoOrigen = ContratoOriCodigo;
                    traspasoDeMaterial.ProyectoUnitarioOrigen = UnitarioOriCodigo;
                    break;
                case "personal":
                    traspasoDeMaterial.TipoAsignacionOrigen = "GP";
                    traspasoDeMaterial.TrabajadorOrigen = TrabajadorOriCodigo;
                    break;
            }

            switch (Destino)
            {
                case "almacen_de_empresa":
                    traspasoDeMaterial.AlmacenEmpresaDestino = EmpresaDestCodigo;
                    break;
                case "almacen_de_delegacion":
                    traspasoDeMaterial.AlmacenEmpresaDestino = EmpresaDestCodigo;
                    traspasoDeMaterial.AlmacenDelegacionDestino = DelegacionDestCodigo;
                    break;
                case "almacen_de_proyecto":
                    traspasoDeMaterial.AlmacenProyectoDestino = ProyectoDestCodigo;
                    break;
                case "proyecto":
                    traspasoDeMaterial.TipoAsignacionDestino = "OB";
                    traspasoDeMaterial.ProyectoCodigoDestino = ObraDestCodigo;
                    traspasoDeMaterial.ProyectoCapituloDestino = CapituloDestCodigo;
                    traspasoDeMaterial.ProyectoUnidadObraDestino = UnidadObraDestCodigo;
                    traspasoDeMaterial.ProyectoContratoDestino = ContratoDestCodigo;
                    traspasoDeMaterial.ProyectoUnitarioDestino = UnitarioDestCodigo;
                    break;
                case "personal":
                    traspasoDeMaterial.TipoAsignacionDestino = "GP";
                    traspasoDeMaterial.TrabajadorDestino = TrabajadorDestCodigo;
                    break;
            }
            traspasoDeMaterial.Fecha = FechaTraspaso;
            traspasoDeMaterial.IdArticulo = ArticuloId;
            traspasoDeMaterial.UmCodArticulo = ArticuloUmCod;
            traspasoDeMaterial.Cantidad = Cantidad;

            // A new transfer records the current user and UTC time as its creator; an existing one
            // keeps its original creator and creation time.
            if (isNuevoTraspaso)
            {
                traspasoDeMaterial.UsuarioAlta = ((Usuario)UserInfo.CurrentUser).Codigo;
                traspasoDeMaterial.FechaAlta = System.DateTime.UtcNow;
            }
            else
            {
                traspasoDeMaterial.UsuarioAlta = traspasoDeMaterialIni.UsuarioAlta;
                traspasoDeMaterial.FechaAlta = traspasoDeMaterialIni.FechaAlta;
            }

            // The chained assignments update both the object and the bound properties, so the
            // screen shows the user and time of this change. FechaCambio reads the clock again, so
            // for a new transfer it can differ slightly from FechaAlta.
            traspasoDeMaterial.UsuarioCambio = UsuarioCreador = ((Usuario)UserInfo.CurrentUser).Codigo;
            traspasoDeMaterial.FechaCambio = FechaModificacion = System.DateTime.UtcNow;

            return traspasoDeMaterial;
        }

        /// <summary>
        /// Rebuilds the filter list and selects its first entry, "T". The second entry depends on
        /// isOrigenAlmacen, so the list must be rebuilt after Origen changes.
        /// </summary>
        public void setFiltroArticulos()
        {
            // Por defecto aparecen todos => filtro 'T'
            ObservableCollection<KeyValuePair<string, string>> lFiltroArticulos = new ObservableCollection<KeyValuePair<string, string>>();
            lFiltroArticulos.Add(new KeyValuePair<string, string>("T", Translator.Translate("Todos")));
            if (isOrigenAlmacen())
            {
                // Solo stock positivo en el origen
                lFiltroArticulos.Add(new KeyValuePair<string, string>("A", Translator.Translate("Con stock positivo en el origen")));
            }
            else
            {
                // Solo entradas en el origen
                lFiltroArticulos.Add(new KeyValuePair<string, string>("C", Translator.Translate("Con entradas en el origen")));
            }

            FiltroArticulos = lFiltroArticulos;
            FiltroArticulosSel = FiltroArticulos[0];
        }

        /// <summary>
        /// True only for the three warehouse keys; proyecto, personal and any unknown or null
        /// Origen give false.
        /// </summary>
        private bool isOrigenAlmacen()
        {
            return (Origen == "almacen_de_empresa" || Origen == "almacen_de_delegacion" || Origen == "almacen_de_proyecto");
        }

        /// <summary>
        /// Builds extra filter arguments shaped by the origin kind. Warehouse origins give four
        /// slots: date, level tag, warehouse code and company, so delegation 7 of company "01"
        /// gives [date, "DEL", "7", "01"], and a company warehouse repeats the company code in both
        /// last slots. Other origins give two slots, tag and code. An Origen matching no case
        /// yields an array of two nulls.
        /// </summary>
        internal object[] getFiltersExtra()
        {
            object[] filtersExtra = null;
            if (isOrigenAlmacen())
            {
                filtersExtra = new object[4];
                filtersExtra[0] = FechaTraspaso;
                switch (Origen)
                {
                    case "almacen_de_empresa":
                        filtersExtra[1] = "EMP";
                        filtersExtra[2] = EmpresaOriCodigo;
                        filtersExtra[3] = EmpresaOriCodigo;
                        break;
                    case "almacen_de_delegacion":
                        filtersExtra[1] = "DEL";
                        filtersExtra[2] = DelegacionOriCodigo.ToString();
                        filtersExtra[3] = EmpresaOriCodigo;
                        break;
                    case "almacen_de_proyecto":
                        filtersExtra[1] = "PRO";
                        filtersExtra[2] = ProyectoOriCodigo;
                        // For a project warehouse the company comes from the selected origin
                        // project, or is empty when none is selected.
                        filtersExtra[3] = (ObraOriSeleccionada != null) ? ObraOriSeleccionada.Empresa : String.Empty;
                        break;
                }
            }
            else
            {
                filtersExtra = new object[2];
                switch (Origen)
                {
                    case "proyecto":
                        filtersExtra[0] = "OB";
                        filtersExtra[1] = ObraOriCodigo;
                        break;
                    case "personal":
                        filtersExtra[0] = "GP";
                        filtersExtra[1] = TrabajadorOriCodigo.ToString();
                        break;
                }
            }
            return filtersExtra;
        }

        /// <summary>
        /// Si el usuario no tiene obras asociadas, y luego le asociamos una, cargamos las obras. Si son varias, que lo haga él.
        /// </summary>
        internal void LoadProjects()
        {
            // Asks the service for the current user's associations of type
            // TipoAsociacionUser.Obra, passing an empty string, 0 and 1000 as given;
            // readNodoAsociacionObrasCallbak acts on the reply.
            Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadNodoAsociacionUsuarioBCtlPagination", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readNodoAsociacionObrasCallbak), null,
                new object[] { ((Usuario)UserInfo.CurrentUser).Codigo, String.Empty, TipoAsociacionUser.Obra, 0, 1000 });
        }

        /// <summary>
        /// On the UI thread, uses the reply only when it holds exactly one association. That code
        /// is written to the origin and destination warehouse and project codes, and the project
        /// setters then clear the chapter chain below them if the code changed. With zero or
        /// several associations nothing is filled. Failures go to InformException, and IsBusy is
        /// cleared in both cases.
        /// </summary>
        private void readNodoAsociacionObrasCallbak(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    BusinessContainer<NodoAsociacionUsuarioBCtl> lNodoAsociacionObra = (BusinessContainer<NodoAsociacionUsuarioBCtl>)(clientEventArgs.LoadResult<BusinessContainer<NodoAsociacionUsuarioBCtl>>());

                    if (lNodoAsociacionObra.Count == 1)
                    {
                        ProyectoOriCodigo = lNodoAsociacionObra[0].CodigoObra;

                        ObraOriCodigo = lNodoAsociacionObra[0].CodigoObra;

                        ProyectoDestCodigo = lNodoAsociacionObra[0].CodigoObra;

                        ObraDestCodigo = lNodoAsociacionObra[0].CodigoObra;
                    }
                }
                else
                {
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    base.InformException = fe;
                }
                base.IsBusy = false;
            });
        }
        #endregion
    }
}
