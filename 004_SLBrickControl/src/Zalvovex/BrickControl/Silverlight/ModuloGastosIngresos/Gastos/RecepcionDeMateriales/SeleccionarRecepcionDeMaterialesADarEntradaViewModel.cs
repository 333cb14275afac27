/*
 * Backs a Silverlight screen that describes a material transfer between an origin and a
 * destination, each of which can be a company, delegation or project warehouse, a project cost
 * assignment, or a worker. The screen can also read one FacturaDeCompra and present its lines as a
 * new entry. Bound properties hold the codes for each side. Cascading setters clear dependent
 * codes, and the selected FacturaDeCompra, when a key input changes. The validators branch on the
 * Origen and Destino strings and on the NivelOri/NivelDest letters, and actualizarNivelAsignacion
 * fills those letters from the selected obra. objectToScreen and screenToObject copy data between
 * the view model and TraspasoDeMaterial, while editRecepcionDeMaterialesSel and LoadProjects call
 * the service asynchronously and apply results in callbacks queued through UiThread.BeginInvoke.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    /// <summary>
    /// View model whose state is split into origin codes, destination codes, date/article/quantity,
    /// valuation and invoice-search inputs. Which codes matter at any moment depends on the Origen
    /// and Destino strings, so those must be set before any validation, comparison or conversion
    /// method runs.
    /// </summary>
    public class SeleccionarRecepcionDeMaterialesADarEntradaViewModel : ViewModelBase
	{
        /// <summary>
        /// Marker written to ErrorTypeFecha and ErrorTypeCantidad, always together with the
        /// matching message property, whenever a date or quantity error is raised.
        /// </summary>
        private string ERROR_TYPE = "Error";
        /// <summary>
        /// Translated once, when the instance is built, so the required-field message reflects the
        /// translator state at construction time.
        /// </summary>
        private string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");

        /// <summary>
        /// Origin-side codes. Only the ones that match the current Origen kind are validated,
        /// compared or copied by screenToObject; the rest keep whatever they last held.
        /// </summary>
        private string empresaOriCodigo;
        public const string ASIGNACION_ORIGEN = "Origen";
        public const string ASIGNACION_DESTINO = "Destino";
        private int delegacionOriCodigo;
        private string proyectoOriCodigo;
        private string obraOriCodigo;
        private string capituloOriCodigo;
        private string unidadObraOriCodigo;
        private int contratoOriCodigo;
        private string unitarioOriCodigo;
        private int trabajadorOriCodigo;
        /// <summary>
        /// Destination-side counterparts of the origin codes, selected by Destino in the same way.
        /// </summary>
        private string empresaDestCodigo;
        private int delegacionDestCodigo;
        private string proyectoDestCodigo;
        private string obraDestCodigo;
        private string capituloDestCodigo;
        private string unidadObraDestCodigo;
        private int contratoDestCodigo;
        private string unitarioDestCodigo;
        private int trabajadorDestCodigo;
        /// <summary>
        /// Transfer date. DateUtil.NullValueGenexus in this field means no date, which makes both
        /// validators fail and sets the required-field error.
        /// </summary>
        private DateTime fechaTraspaso;
        private string errorTypeFecha;
        private string errorFecha;

        /// <summary>
        /// Choices for the article filter, rebuilt by setFiltroArticulos from the origin kind.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> filtroArticulos;
        private KeyValuePair<string, string> filtroArticulosSel;
        private long articuloId;
        private string articuloUmCod;
        /// <summary>
        /// Transfer quantity. Any non-zero value passes validation, including a negative one.
        /// </summary>
        private decimal cantidad;
        private string errorTypeCantidad;
        private string errorCantidad;
        private DateTime fechaModificacion;
        private string usuarioCreador;
        /// <summary>
        /// Valuation values are only filled from a TraspasoDeMaterial by objectToScreen or
        /// valorizacionToScreen; nothing here recalculates them when Cantidad changes.
        /// </summary>
        private decimal precioTraspasoOrigen;
        private decimal totalTraspasoOrigen;
        /// <summary>
        /// Compared with the currency of the FacturaDeCompra read in
        /// readRecepcionDeMaterialesCallback; a difference shows the currency error and disables
        /// Aceptar.
        /// </summary>
        private string monedaOrigen;
        private decimal precioTraspasoDestino;
        private decimal totalTraspasoDestino;
        private string monedaDestino;
        private decimal tipoCambio;
        private DateTime fechaTipoCambio;
        private ProveedorBCtl proveedor;
        private string numeroFactura;
        private int proveedorCodigo;
        private string claseMovimiento;
        private string totalConMoneda;
        private ObraBCtl obraDestSeleccionada;
        /// <summary>
        /// All four visibility flags start Collapsed, so no found or not-found panel, alert or
        /// currency error appears before the first search.
        /// </summary>
        private System.Windows.Visibility recepcionEncontrada = Visibility.Collapsed;
        private System.Windows.Visibility recepcionNoEncontrada = Visibility.Collapsed;
        private System.Windows.Visibility mostrarAlerta = Visibility.Collapsed;
        private System.Windows.Visibility mostrarErrorMonedaOrigenDiferente = Visibility.Collapsed;

        /// <summary>
        /// Strings start empty rather than null so that the IsNullOrWhiteSpace checks and Trim
        /// calls work on a fresh instance. The fields are assigned directly, so none of the setter
        /// cascades or change notifications run here.
        /// </summary>
        public SeleccionarRecepcionDeMaterialesADarEntradaViewModel()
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
            // Only the date part of the current UTC time is kept, so a new transfer defaults to
            // today with no time component.
            fechaTraspaso = DateTime.UtcNow.Date;
            fechaModificacion = DateTime.UtcNow;
            // UserInfo.CurrentUser must already be set when the view model is created.
            usuarioCreador = UserInfo.CurrentUser.Codigo;
        }

        /// <summary>
        /// Tells whether the screen holds unsaved edits. For a new transfer it returns true as soon
        /// as a field relevant to the current Origen or Destino kind holds a value, or an article
        /// or non-zero quantity is set. For an existing transfer it compares those same fields,
        /// trimmed, plus the date, article and quantity against traspasoDeMaterialIni.
        /// </summary>
        public bool existenCambiosPorConfirmar(TraspasoDeMaterial traspasoDeMaterialIni, bool isNuevoTraspaso)
        {
            // The true starting value means an Origen that matches no case keeps the result true,
            // and the !existenCambios guards then skip every destination check.
            bool existenCambios = true;

            if (isNuevoTraspaso)
            {
                switch (Origen)
                {
                    case "almacen_de_empresa":
                        existenCambios = !string.IsNullOrWhiteSpace(EmpresaOriCodigo);
                        break;
                    case "almacen_de_delegacion":
                        // For a delegation warehouse a company code alone counts as a change; with
                        // no company, a non-zero delegation still does.
                        existenCambios = string.IsNullOrWhiteSpace(EmpresaOriCodigo) ? DelegacionOriCodigo != 0 : true;
                        break;
                    case "almacen_de_proyecto":
                        existenCambios = !string.IsNullOrWhiteSpace(ProyectoOriCodigo);
                        break;
                    case "proyecto":
                        // Any of obra, chapter, unit or contract being set is enough; only when
                        // all are empty does the unitario code decide.
                        existenCambios =
                            (!string.IsNullOrWhiteSpace(ObraOriCodigo) ||
                             !string.IsNullOrWhiteSpace(CapituloOriCodigo) ||
                             !string.IsNullOrWhiteSpace(UnidadObraOriCodigo) ||
                             ContratoOriCodigo != 0)
                                ? true : !string.IsNullOrWhiteSpace(UnitarioOriCodigo);
                        break;
                    case "personal":
                        existenCambios = TrabajadorOriCodigo != 0;
                        break;
                }

                // Destination checks run only while no origin change has been found, so the first
                // hit settles the result.
                switch (Destino)
                {
                    case "almacen_de_empresa":
                        if (!existenCambios)
                            existenCambios = !string.IsNullOrWhiteSpace(EmpresaDestCodigo);
                        break;
                    case "almacen_de_delegacion":
                        if (!existenCambios)
                            existenCambios = string.IsNullOrWhiteSpace(EmpresaDestCodigo) ? DelegacionDestCodigo != 0 : true;
                        break;
                    case "almacen_de_proyecto":
                        if (!existenCambios)
                            existenCambios = !string.IsNullOrWhiteSpace(ProyectoDestCodigo);
                        break;
                    case "proyecto":
                        if (!existenCambios)
                            existenCambios =
                                (!string.IsNullOrWhiteSpace(ObraDestCodigo) ||
                                 !string.IsNullOrWhiteSpace(CapituloDestCodigo) ||
                                 !string.IsNullOrWhiteSpace(UnidadObraDestCodigo) ||
                                 ContratoDestCodigo != 0)
                                    ? true : !string.IsNullOrWhiteSpace(UnitarioDestCodigo);
                        break;
                    case "personal":
                        if (!existenCambios)
                            existenCambios = TrabajadorDestCodigo != 0;
                        break;
                }

                // Example: a new transfer with every code empty but Cantidad 3 returns true.
                existenCambios = existenCambios || ArticuloId != 0 || Cantidad != 0;
            }
            else
            {
                // Edit mode calls Trim on both sides, so for the chosen kinds the stored strings
                // in traspasoDeMaterialIni and the screen values must be non-null.
                switch (Origen)
                {
                    case "almacen_de_empresa":
                        existenCambios = traspasoDeMaterialIni.AlmacenEmpresaOrigen.Trim() !=
                                         EmpresaOriCodigo.Trim();
                        break;
                    case "almacen_de_delegacion":
                        // Example: company "E1" on both sides with delegation 2 stored and 5 on
                        // screen; the company test is false, so the delegation comparison makes
                        // the result true.
                        existenCambios = traspasoDeMaterialIni.AlmacenEmpresaOrigen.Trim() !=
                                         EmpresaOriCodigo.Trim()
                                             ? true
                                             : traspasoDeMaterialIni.AlmacenDelegacionOrigen != DelegacionOriCodigo;
                        break;
                    case "almacen_de_proyecto":
                        existenCambios = traspasoDeMaterialIni.AlmacenProyectoOrigen.Trim() !=
                                         ProyectoOriCodigo.Trim();
                        break;
                    case "proyecto":
                        // The four leading comparisons are joined with ||, so any single
                        // difference yields true before the unitario comparison is reached.
                        existenCambios = traspasoDeMaterialIni.ProyectoCodigoOrigen.Trim().Trim() != ObraOriCodigo.Trim()
                                         || traspasoDeMaterialIni.ProyectoCapituloOrigen.Trim() !=
                                         CapituloOriCodigo.Trim()
                                         || traspasoDeMaterialIni.ProyectoUnidadObraOrigen.Trim() !=
                                         UnidadObraOriCodigo.Trim()
                                         || traspasoDeMaterialIni.ProyectoContratoOrigen != ContratoOriCodigo
                                             ? true
                                             : traspasoDeMaterialIni.ProyectoUnitarioOrigen.Trim() !=
                                               UnitarioOriCodigo.Trim();
                        break;
                    case "personal":
                        existenCambios = traspasoDeMaterialIni.TrabajadorOrigen != TrabajadorOriCodigo;
                        break;
                }

                switch (Destino)
                {
                    case "almacen_de_empresa":
                        if (!existenCambios)
                            existenCambios = traspasoDeMaterialIni.AlmacenEmpresaDestino.Trim() !=
                                             EmpresaDestCodigo.Trim();
                        break;
                    case "almacen_de_delegacion":
                        if (!existenCambios)
                            existenCambios = traspasoDeMaterialIni.AlmacenEmpresaDestino.Trim() !=
                                             EmpresaDestCodigo.Trim()
                                                 ? true
                                                 : traspasoDeMaterialIni.AlmacenDelegacionDestino !=
                                                   DelegacionDestCodigo;
                        break;
                    case "almacen_de_proyecto":
                        if (!existenCambios)
                            existenCambios = traspasoDeMaterialIni.AlmacenProyectoDestino.Trim() !=
                                             ProyectoDestCodigo.Trim();
                        break;
                    case "proyecto":
                        if (!existenCambios)
                            existenCambios =
                                traspasoDeMaterialIni.ProyectoCodigoDestino.Trim().Trim() !=
                                ObraDestCodigo.Trim()
                                || traspasoDeMaterialIni.ProyectoCapituloDestino.Trim() !=
                                CapituloDestCodigo.Trim()
                                || traspasoDeMaterialIni.ProyectoUnidadObraDestino.Trim() !=
                                UnidadObraDestCodigo.Trim()
                                || traspasoDeMaterialIni.ProyectoContratoDestino != ContratoDestCodigo
                                    ? true
                                    : traspasoDeMaterialIni.ProyectoUnitarioDestino.Trim() !=
                                      UnitarioDestCodigo.Trim();
                        break;
                    case "personal":
                        if (!existenCambios)
                            existenCambios = traspasoDeMaterialIni.TrabajadorDestino != TrabajadorDestCodigo;
                        break;
                }

                // Date, article and quantity are compared for every kind. For example, identical
                // locations but Cantidad 10 stored against 12 on screen gives true.
                existenCambios = existenCambios || traspasoDeMaterialIni.Fecha != FechaTraspaso ||
                                 traspasoDeMaterialIni.IdArticulo != ArticuloId ||
                                 traspasoDeMaterialIni.Cantidad != Cantidad;
            }

            return existenCambios;
        }

        /// <summary>
        /// Full check before saving. It needs a valid origin and a valid destination for their
        /// kinds, a real date, an article with a positive id, and a non-zero quantity.
        /// </summary>
        public bool isValidTraspasoDeMaterial()
        {
            // Stale messages are cleared first, so only errors found in this run remain visible.
            clearErrors();

            bool isValid = true;
            switch (Origen)
            {
                case "almacen_de_empresa":
                    isValid = !string.IsNullOrWhiteSpace(EmpresaOriCodigo);
                    break;
                case "almacen_de_delegacion":
                    // A delegation warehouse needs both a company code and a positive delegation
                    // number; a company alone fails.
                    isValid = string.IsNullOrWhiteSpace(EmpresaOriCodigo) ? false : DelegacionOriCodigo > 0;
                    break;
                case "almacen_de_proyecto":
                    isValid = !string.IsNullOrWhiteSpace(ProyectoOriCodigo);
                    break;
                case "proyecto":
                    // A project origin needs an obra code and then passes through
                    // isValidNivelAsignacion, which may also write PresupuestoOriCodigo as a side
                    // effect.
                    isValid = string.IsNullOrWhiteSpace(ObraOriCodigo) ? false : isValidNivelAsignacion(ASIGNACION_ORIGEN);
                    break;
                case "personal":
                    isValid = TrabajadorOriCodigo > 0;
                    break;
            }

            bool isValidDestino = true;
            switch (Destino)
            {
                case "almacen_de_empresa":
                    isValidDestino = !string.IsNullOrWhiteSpace(EmpresaDestCodigo);
                    break;
                case "almacen_de_delegacion":
                    isValidDestino = string.IsNullOrWhiteSpace(EmpresaDestCodigo) ? false : DelegacionDestCodigo > 0;
                    break;
                case "almacen_de_proyecto":
                    isValidDestino = !string.IsNullOrWhiteSpace(ProyectoDestCodigo);
                    break;
                case "proyecto":
                    {
                        // The accesoSobreTodasObras flag is set when the "B12" entry of
                        // UserInfo.Pantallas has a "B120102" node carrying a special permission
                        // with IdPermiso 6. The same lookup appears in isValidDestino and
                        // IgnorarNivelImputacion, so a change to this rule belongs in all three.
                        bool accesoSobreTodasObras = false;
                        NodoInfoBCtl pantallas;
                        if ( UserInfo.Pantallas.TryGetValue("B12", out pantallas))
                        {
                            NodoInfoBCtl menu = UserInfo.getNodoScreenId("B120102", pantallas);
                            if (menu != null)
                            {
                                foreach (RolPermisoEspecial rolPermisoEspecial in menu.PermisosEspeciales)
                                {
                                    if (rolPermisoEspecial.IdPermiso == 6)
                                    {
                                        accesoSobreTodasObras = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // With the flag, a destination obra code is enough; without it, the
                        // chapter, unit and unitario rules from NivelDest also apply.
                        if (accesoSobreTodasObras)
                            isValidDestino = !string.IsNullOrWhiteSpace(ObraDestCodigo);
                        else
                            isValidDestino = string.IsNullOrWhiteSpace(ObraDestCodigo)
                                        ? false
                                        : isValidNivelAsignacion(ASIGNACION_DESTINO);
                        break;
                    }
                case "personal":
                    isValidDestino = TrabajadorDestCodigo > 0;
                    break;
            }

            // Origin, destination and article failures only make the result false, while date and
            // quantity failures also set the visible error properties below.
            var isTrueValid = isValid && isValidDestino && FechaTraspaso != DateUtil.NullValueGenexus && ArticuloId > 0 && Cantidad != 0;
            // Date and quantity messages are set here even when other checks fail, so the user
            // sees them alongside a rejected save.
            if (FechaTraspaso == DateUtil.NullValueGenexus)
            {
                ErrorTypeFecha = ERROR_TYPE;
                ErrorFecha = ERROR_REQUIRED;
            }
            if (Cantidad == 0)
            {
                ErrorTypeCantidad = ERROR_TYPE;
                ErrorCantidad = Utility.Translator.Translate("La cantidad debe ser distinta de cero");
            }
            return isTrueValid;
        }

        /// <summary>
        /// Applies the level rules for one side, chosen by ASIGNACION_ORIGEN or ASIGNACION_DESTINO.
        /// It needs a budget code, either already chosen or found on the selected obra, and then
        /// the codes required by each letter of the level string. It uses &amp;= so that once the
        /// result is false it stays false.
        /// </summary>
        private bool isValidNivelAsignacion(string tipoAsignacion)
        {
            bool isValidNivel = true;
            string nivel, presCodigo, codObra, codCapitulo, codUnidad, codUnitario;
            ObraBCtl obraSelected;
            // Copies the chosen side into locals so the rest of the method is the same for origin
            // and destination.
            if (tipoAsignacion == ASIGNACION_ORIGEN)
            {
                nivel = NivelOri;
                presCodigo = PresupuestoOriCodigo;
                codObra = ObraOriCodigo;
                obraSelected = ObraOriSeleccionada;
                codCapitulo = CapituloOriCodigo;
                codUnidad = UnidadObraOriCodigo;
                codUnitario = UnitarioOriCodigo;
            }
            else
            {
                nivel = NivelDest;
                presCodigo = PresupuestoDestCodigo;
                codObra = ObraDestCodigo;
                obraSelected = ObraDestSeleccionada;
                codCapitulo = CapituloDestCodigo;
                codUnidad = UnidadObraDestCodigo;
                codUnitario = UnitarioDestCodigo;
            }

            // With no budget code chosen, the method takes the first budget of the selected obra
            // whose ObrTPreCos is true and writes its TPreCod back into PresupuestoOriCodigo or
            // PresupuestoDestCodigo. obraSelected must be non-null whenever an obra code is
            // present.
            if (string.IsNullOrWhiteSpace(presCodigo))
            {
                if (!string.IsNullOrWhiteSpace(codObra))
                {
                    foreach (Presupuesto presupuesto in obraSelected.Presupuestos)
                    {
                        if (presupuesto.ObrTPreCos)
                        {
                            if (tipoAsignacion == ASIGNACION_ORIGEN)
                                presCodigo = PresupuestoOriCodigo = presupuesto.TPreCod;
                            else
                                presCodigo = PresupuestoDestCodigo = presupuesto.TPreCod;
                            break;
                        }
                    }

                    // No flagged budget, or no obra code at all, marks the side invalid; the
                    // letter checks below still run but cannot turn the result back to true.
                    if (string.IsNullOrWhiteSpace(presCodigo))
                        isValidNivel = false;
                }
                else
                    isValidNivel = false;
            }

            // Each letter in nivel adds one requirement: C the chapter, D the unit, U the
            // unitario. nivel must be non-null here, so actualizarNivelAsignacion has to run
            // first. Example: "OCU" with chapter "01" and an empty unitario returns false.
            if (nivel.Contains("C"))
                isValidNivel &= !string.IsNullOrWhiteSpace(codCapitulo);

            if (nivel.Contains("D"))
                isValidNivel &= !string.IsNullOrWhiteSpace(codUnidad);

            if (nivel.Contains("U"))
                isValidNivel &= !string.IsNullOrWhiteSpace(codUnitario);

            return isValidNivel;
        }

        /// <summary>
        /// Derives the level letters for one side from TipoParteTrabajo of that side's selected
        /// obra and stores them in NivelOri or NivelDest for isValidNivelAsignacion.
        /// </summary>
        public void actualizarNivelAsignacion(string tipoAsignacion)
        {
            ObraBCtl obraSelected = tipoAsignacion == ASIGNACION_ORIGEN ? ObraOriSeleccionada : ObraDestSeleccionada;
            // With no obra selected, the stored level is left as it was.
            if (obraSelected != null)
            {
                string nivel;
                // "Z" and "W" both map to "OU". Any unlisted value maps to an empty string, which
                // adds no chapter, unit or unitario requirement.
                switch (obraSelected.TipoParteTrabajo)
                {
                    case "Z":
                        nivel = "OU";
                        break;
                    case "C":
                        nivel = "OC";
                        break;
                    case "Y":
                        nivel = "OCU";
                        break;
                    case "D":
                        nivel = "OCD";
                        break;
                    case "X":
                        nivel = "OCUD";
                        break;
                    case "W":
                        nivel = "OU";
                        break;
                    default:
                        nivel = string.Empty;
                        break;
                }

                if (tipoAsignacion == ASIGNACION_ORIGEN)
                    NivelOri = nivel;
                else
                    NivelDest = nivel;
            }
        }
        #region Seleccion de Fecha - Obra/Dpto/Trabajador - Num. Factura
        /// <summary>
        /// A new company resets the delegation to 0 and drops the selected FacturaDeCompra, because
        /// the invoice search uses this company. Assigning the same value does nothing, not even a
        /// notification.
        /// </summary>
        public string EmpresaOriCodigo
        {
            get { return empresaOriCodigo; }
            set
            {
                if (empresaOriCodigo != value)
                {
                    empresaOriCodigo = value;
                    OnPropertyChanged("EmpresaOriCodigo");
                    DelegacionOriCodigo = 0;
                    RecepcionDeMaterialesSeleccionada = null;
                }
            }
        }

        /// <summary>
        /// Always notifies, even for an unchanged value, and triggers no cascade.
        /// </summary>
        public int DelegacionOriCodigo
        {
            get { return delegacionOriCodigo; }
            set
            {
                delegacionOriCodigo = value;
                OnPropertyChanged("DelegacionOriCodigo");
            }
        }

        public string ProyectoOriCodigo
        {
            get { return proyectoOriCodigo; }

            set
            {
                proyectoOriCodigo = value;
                OnPropertyChanged("ProyectoOriCodigo");
            }
        }

        /// <summary>
        /// Changing the obra clears the chapter. The chapter setter then clears the unit, and the
        /// unit setter clears the unitario. Each setter ignores an equal value, so if the chapter
        /// was already empty the chain stops and the unit and unitario keep their values.
        /// </summary>
        public string ObraOriCodigo
        {
            get { return obraOriCodigo; }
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

        /// <summary>
        /// A change here clears UnidadObraOriCodigo, which in turn can clear UnitarioOriCodigo.
        /// </summary>
        public string CapituloOriCodigo
        {
            get { return capituloOriCodigo; }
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

        /// <summary>
        /// A change here clears UnitarioOriCodigo.
        /// </summary>
        public string UnidadObraOriCodigo
        {
            get { return unidadObraOriCodigo; }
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
        /// The contract is not part of the obra/chapter/unit cascade, so changing the obra leaves
        /// it as it was.
        /// </summary>
        public int ContratoOriCodigo
        {
            get { return contratoOriCodigo; }
            set
            {
                contratoOriCodigo = value;
                OnPropertyChanged("ContratoOriCodigo");
            }
        }

        /// <summary>
        /// End of the origin cascade; always notifies.
        /// </summary>
        public string UnitarioOriCodigo
        {
            get { return unitarioOriCodigo; }
            set
            {
                unitarioOriCodigo = value;
                OnPropertyChanged("UnitarioOriCodigo");
            }
        }

        public int TrabajadorOriCodigo
        {
            get { return trabajadorOriCodigo; }
            set
            {
                trabajadorOriCodigo = value;
                OnPropertyChanged("TrabajadorOriCodigo");
            }
        }

        /// <summary>
        /// Unlike EmpresaOriCodigo, this setter does not reset the destination delegation and does
        /// not touch the selected FacturaDeCompra.
        /// </summary>
        public string EmpresaDestCodigo
        {
            get { return empresaDestCodigo; }
            set
            {
                empresaDestCodigo = value;
                OnPropertyChanged("EmpresaDestCodigo");
            }
        }

        public int DelegacionDestCodigo
        {
            get { return delegacionDestCodigo; }
            set
            {
                delegacionDestCodigo = value;
                OnPropertyChanged("DelegacionDestCodigo");
            }
        }

        public string ProyectoDestCodigo
        {
            get { return proyectoDestCodigo; }
            set
            {
                proyectoDestCodigo = value;
                OnPropertyChanged("ProyectoDestCodigo");
            }
        }

        /// <summary>
        /// Destination cascade, mirroring the origin: a changed obra clears the chapter, which
        /// clears the unit, which clears the unitario.
        /// </summary>
        public string ObraDestCodigo
        {
            get { return obraDestCodigo; }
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

        /// <summary>
        /// A change here clears UnidadObraDestCodigo.
        /// </summary>
        public string CapituloDestCodigo
        {
            get { return capituloDestCodigo; }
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

        /// <summary>
        /// A change here clears UnitarioDestCodigo.
        /// </summary>
        public string UnidadObraDestCodigo
        {
            get { return unidadObraDestCodigo; }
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
        /// The destination contract is not reset by the cascade.
        /// </summary>
        public int ContratoDestCodigo
        {
            get { return contratoDestCodigo; }
            set
            {
                contratoDestCodigo = value;
                OnPropertyChanged("ContratoDestCodigo");
            }
        }

        public string UnitarioDestCodigo
        {
            get { return unitarioDestCodigo; }
            set
            {
                unitarioDestCodigo = value;
                OnPropertyChanged("UnitarioDestCodigo");
            }
        }

        public int TrabajadorDestCodigo
        {
            get { return trabajadorDestCodigo; }
            set
            {
                trabajadorDestCodigo = value;
                OnPropertyChanged("TrabajadorDestCodigo");
            }
        }

        /// <summary>
        /// A changed date drops the selected FacturaDeCompra, since the date is a search key. The
        /// notification and the date error are refreshed on every assignment, even of the same
        /// value.
        /// </summary>
        public DateTime FechaTraspaso
        {
            get { return fechaTraspaso; }
            set
            {
                if (fechaTraspaso != value)
                {
                    fechaTraspaso = value;
                    RecepcionDeMaterialesSeleccionada = null;
                }
                OnPropertyChanged("FechaTraspaso");
                // Sets or clears the required-field error right away, so the message follows the
                // field without waiting for validation.
                if (FechaTraspaso == DateUtil.NullValueGenexus)
                {
                    ErrorTypeFecha = ERROR_TYPE;
                    ErrorFecha = ERROR_REQUIRED;
                }
                else
                {
                    // Chained assignment: both ErrorTypeFecha and ErrorFecha receive string.Empty.
                    ErrorTypeFecha =
                    ErrorFecha = string.Empty;
                }
            }
        }

        public string ErrorTypeFecha
        {
            get { return errorTypeFecha; }
            set
            {
                errorTypeFecha = value;
                OnPropertyChanged("ErrorTypeFecha");
            }
        }

        public string ErrorFecha
        {
            get { return errorFecha; }
            set
            {
                errorFecha = value;
                OnPropertyChanged("ErrorFecha");
            }
        }
        /// <summary>
        /// Stores the supplier object without clearing the selected FacturaDeCompra; only
        /// ProveedorCodigo does that. Notifications, including EnableBotonBuscar, fire even when
        /// the value is unchanged.
        /// </summary>
        public ProveedorBCtl Proveedor
        {
            get { return proveedor; }
            set
            {
                if (proveedor != value)
                {
                    proveedor = value;
                }
                OnPropertyChanged("Proveedor");
                OnPropertyChanged("EnableBotonBuscar");
            }
        }
        /// <summary>
        /// The invoice number is a search key, so a new value drops the selected FacturaDeCompra.
        /// Every assignment re-evaluates EnableBotonBuscar.
        /// </summary>
        public string NumeroFactura
        {
            get { return numeroFactura; }
            set
            {
                if (numeroFactura != value)
                {
                    numeroFactura = value;
                    RecepcionDeMaterialesSeleccionada = null;
                }
                OnPropertyChanged("NumeroFactura");
                OnPropertyChanged("EnableBotonBuscar");
            }
        }
        /// <summary>
        /// The supplier code is a search key and must be non-zero for EnableBotonBuscar; a new
        /// value drops the selected FacturaDeCompra.
        /// </summary>
        public int ProveedorCodigo
        {
            get { return proveedorCodigo; }
            set
            {
                if (proveedorCodigo != value)
                {
                    proveedorCodigo = value;
                    RecepcionDeMaterialesSeleccionada = null;
                }
                OnPropertyChanged("ProveedorCodigo");
                OnPropertyChanged("EnableBotonBuscar");
            }
        }
        /// <summary>
        /// Filled from the FacturaDeCompra that was read; the value "S" hides the alert and any
        /// other value shows it.
        /// </summary>
        public string ClaseMovimiento
        {
            get { return claseMovimiento; }
            set
            {
                claseMovimiento = value;
                OnPropertyChanged("ClaseMovimiento");
            }
        }
        /// <summary>
        /// Display text built in the read callback from ImporteOrigen and MonedaOrigen.
        /// </summary>
        public string TotalConMoneda
        {
            get { return totalConMoneda; }
            set
            {
                totalConMoneda = value;
                OnPropertyChanged("TotalConMoneda");
            }
        }
        /// <summary>
        /// The search is enabled when a company string is present (non-null), a supplier code is
        /// non-zero, the date is set and the invoice number is not blank.
        /// </summary>
        public bool EnableBotonBuscar
        {
            get
            {
                // new DateTime(1, 1, 1) equals DateTime.MinValue, the default for a DateTime that
                // was never assigned.
                DateTime inicio = new DateTime(1, 1, 1);
                // EmpresaOriCodigo is only tested for null, so the empty string from the
                // constructor passes. Bindings re-read this property through the EnableBotonBuscar
                // notifications raised by the Proveedor, NumeroFactura and ProveedorCodigo
                // setters.
                return EmpresaOriCodigo != null && ProveedorCodigo != 0
                        && FechaTraspaso != null && FechaTraspaso != inicio
                        && NumeroFactura != null && !String.IsNullOrEmpty(NumeroFactura) && !String.IsNullOrWhiteSpace(NumeroFactura);
            }
        }
        /// <summary>
        /// Aceptar needs a FacturaDeCompra to have been read and its currency to match
        /// MonedaOrigen. Both setters involved raise EnableBotonAceptar.
        /// </summary>
        public bool EnableBotonAceptar
        {
            get {
                return RecepcionDeMaterialesSeleccionada != null && 
                       MostrarErrorMonedaOrigenDiferente == Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Shown after a successful read and hidden after a not-found result.
        /// </summary>
        public Visibility RecepcionEncontrada
        {
            get { return recepcionEncontrada; }
            set
            {
                recepcionEncontrada = value;
                OnPropertyChanged("RecepcionEncontrada");
            }
        }
        /// <summary>
        /// The reverse of RecepcionEncontrada.
        /// </summary>
        public Visibility RecepcionNoEncontrada
        {
            get { return recepcionNoEncontrada; }
            set
            {
                recepcionNoEncontrada = value;
                OnPropertyChanged("RecepcionNoEncontrada");
            }
        }
        /// <summary>
        /// Visible when the ClaseMovimiento of the FacturaDeCompra that was read is anything other
        /// than "S".
        /// </summary>
        public Visibility MostrarAlerta
        {
            get { return mostrarAlerta; }
            set
            {
                mostrarAlerta = value;
                OnPropertyChanged("MostrarAlerta");
            }
        }
        /// <summary>
        /// Also raises EnableBotonAceptar, because a visible currency error disables Aceptar.
        /// </summary>
        public Visibility MostrarErrorMonedaOrigenDiferente
        {
            get { return mostrarErrorMonedaOrigenDiferente; }
            set
            {
                mostrarErrorMonedaOrigenDiferente = value;
                OnPropertyChanged("MostrarErrorMonedaOrigenDiferente");
                OnPropertyChanged("EnableBotonAceptar");
            }
        }

        /// <summary>
        /// Lighter check that covers only the destination and the date, with no origin, article or
        /// quantity rules. The destination branch is the same as the one in
        /// isValidTraspasoDeMaterial, including the permission lookup.
        /// </summary>
        public bool isValidDestino()
        {
            clearErrors();

            bool isValid = true;
            switch (Destino)
            {
                case "almacen_de_empresa":
                    isValid = !string.IsNullOrWhiteSpace(EmpresaDestCodigo);
                    break;
                case "almacen_de_delegacion":
                    isValid = string.IsNullOrWhiteSpace(EmpresaDestCodigo) ? false : DelegacionDestCodigo > 0;
                    break;
                case "almacen_de_proyecto":
                    isValid = !string.IsNullOrWhiteSpace(ProyectoDestCodigo);
                    break;
                case "proyecto":
                    {
                        bool accesoSobreTodasObras = false;
                        NodoInfoBCtl pantallas;
                        if (UserInfo.Pantallas.TryGetValue("B12", out pantallas))
                        {
                            NodoInfoBCtl menu = UserInfo.getNodoScreenId("B120102", pantallas);
                            if (menu != null)
                            {
                                foreach (RolPermisoEspecial rolPermisoEspecial in menu.PermisosEspeciales)
                                {
                                    if (rolPermisoEspecial.IdPermiso == 6)
                                    {
                                        accesoSobreTodasObras = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (accesoSobreTodasObras)
                            isValid = !string.IsNullOrWhiteSpace(ObraDestCodigo);
                        else
                            isValid = string.IsNullOrWhiteSpace(ObraDestCodigo) ? false : isValidNivelAsignacion(ASIGNACION_DESTINO);
                        break;
                    }
                case "personal":
                    isValid = TrabajadorDestCodigo > 0;
                    break;
            }

            // Only a missing date produces a visible message here; a destination failure just
            // returns false.
            var isTrueValid = isValid && FechaTraspaso != DateUtil.NullValueGenexus;
            if (FechaTraspaso == DateUtil.NullValueGenexus)
            {
                ErrorTypeFecha = ERROR_TYPE;
                ErrorFecha = ERROR_REQUIRED;
            }
            return isTrueValid;
        }

        /// <summary>
        /// Returns the same permission flag that the validators compute. When it is true, the
        /// validators skip the level rules for a project destination.
        /// </summary>
        public bool IgnorarNivelImputacion()
        {
            bool accesoSobreTodasObras = false;
            NodoInfoBCtl pantallas;
            if (UserInfo.Pantallas.TryGetValue("B12", out pantallas))
            {
                NodoInfoBCtl menu = UserInfo.getNodoScreenId("B120102", pantallas);
                if (menu != null)
                {
                    foreach (RolPermisoEspecial rolPermisoEspecial in menu.PermisosEspeciales)
                    {
                        if (rolPermisoEspecial.IdPermiso == 6)
                        {
                            accesoSobreTodasObras = true;
                            break;
                        }
                    }
                }
            }
            return accesoSobreTodasObras;
        }

        #endregion


        #region Validaciones - Cantidad - Articulo

        /// <summary>
        /// Replaced as a whole by setFiltroArticulos, not edited item by item.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> FiltroArticulos
        {
            get { return filtroArticulos; }
            set
            {
                filtroArticulos = value;
                OnPropertyChanged("FiltroArticulos");
            }
        }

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
        /// Must be greater than zero for isValidTraspasoDeMaterial; existenCambiosPorConfirmar
        /// treats any non-zero value as a change.
        /// </summary>
        public long ArticuloId
        {
            get { return articuloId; }
            set
            {
                articuloId = value;
                OnPropertyChanged("ArticuloId");
            }
        }

        /// <summary>
        /// Copied to UmCodArticulo by screenToObject but not loaded by objectToScreen, so it must
        /// be set separately when an article is chosen.
        /// </summary>
        public string ArticuloUmCod
        {
            get { return articuloUmCod; }
            set
            {
                articuloUmCod = value;
                OnPropertyChanged("ArticuloUmCod");
            }
        }

        /// <summary>
        /// Only a real change notifies. A zero value sets the quantity error at once, and any other
        /// value clears it. The initial zero raises no error until validation or a later change.
        /// </summary>
        public decimal Cantidad
        {
            get { return cantidad; }
            set
            {
                if (cantidad != value)
                {
                    cantidad = value;
                    OnPropertyChanged("Cantidad");
                    if (Cantidad == 0)
                    {
                        ErrorTypeCantidad = ERROR_TYPE;
                        ErrorCantidad = Utility.Translator.Translate("La cantidad debe ser distinta de cero");
                    }
                    else
                    {
                        ErrorTypeCantidad = string.Empty;
                        ErrorCantidad = string.Empty;
                    }
                }
            }
        }
        public string ErrorTypeCantidad
        {
            get { return errorTypeCantidad; }
            set
            {
                errorTypeCantidad = value;
                OnPropertyChanged("ErrorTypeCantidad");
            }
        }


        public string ErrorCantidad
        {
            get { return errorCantidad; }
            set
            {
                errorCantidad = value;
                OnPropertyChanged("ErrorCantidad");
            }
        }

        #endregion

        #region Fecha Y Usuario Modificacion

        /// <summary>
        /// Rewritten by screenToObject on every conversion, as well as by objectToScreen.
        /// </summary>
        public DateTime FechaModificacion
        {
            get { return fechaModificacion; }
            set
            {
                fechaModificacion = value;
                OnPropertyChanged("FechaModificacion");
            }
        }

        /// <summary>
        /// Set to the current user in the constructor and again in screenToObject; objectToScreen
        /// loads UsuarioCambio into it.
        /// </summary>
        public string UsuarioCreador
        {
            get { return usuarioCreador; }
            set
            {
                usuarioCreador = value;
                OnPropertyChanged("UsuarioCreador");
            }
        }

        #endregion

        #region Valorizacion

        /// <summary>
        /// Unit price on the origin side, loaded from PrecioOrigenMO.
        /// </summary>
        public decimal PrecioTraspasoOrigen
        {
            get { return precioTraspasoOrigen; }
            set
            {
                precioTraspasoOrigen = value;
                OnPropertyChanged("PrecioTraspasoOrigen");
            }
        }

        /// <summary>
        /// Derived as PrecioOrigenMO times Cantidad in objectToScreen and valorizacionToScreen.
        /// </summary>
        public decimal TotalTraspasoOrigen
        {
            get { return totalTraspasoOrigen; }
            set
            {
                totalTraspasoOrigen = value;
                OnPropertyChanged("TotalTraspasoOrigen");
            }
        }

        public string MonedaOrigen
        {
            get { return monedaOrigen; }
            set
            {
                monedaOrigen = value;
                OnPropertyChanged("MonedaOrigen");
            }
        }

        /// <summary>
        /// Unit price on the destination side, loaded from PrecioDestinoMB.
        /// </summary>
        public decimal PrecioTraspasoDestino
        {
            get { return precioTraspasoDestino; }
            set
            {
                precioTraspasoDestino = value;
                OnPropertyChanged("PrecioTraspasoDestino");
            }
        }

        /// <summary>
        /// Derived as PrecioDestinoMB times Cantidad.
        /// </summary>
        public decimal TotalTraspasoDestino
        {
            get { return totalTraspasoDestino; }
            set
            {
                totalTraspasoDestino = value;
                OnPropertyChanged("TotalTraspasoDestino");
            }
        }

        public string MonedaDestino
        {
            get { return monedaDestino; }
            set
            {
                monedaDestino = value;
                OnPropertyChanged("MonedaDestino");
            }
        }

        /// <summary>
        /// Loaded together with FechaTipoCambio from the TraspasoDeMaterial; never computed here.
        /// </summary>
        public decimal TipoCambio
        {
            get { return tipoCambio; }
            set
            {
                tipoCambio = value;
                OnPropertyChanged("TipoCambio");
            }
        }

        public DateTime FechaTipoCambio
        {
            get { return fechaTipoCambio; }
            set
            {
                fechaTipoCambio = value;
                OnPropertyChanged("FechaTipoCambio");
            }
        }

        #endregion

        #region Transformacion View/Class

        /// <summary>
        /// Resets both error pairs. Both validators call it first so that messages from an earlier
        /// run do not linger.
        /// </summary>
        private void clearErrors()
        {
            ErrorTypeFecha = string.Empty;
            ErrorFecha = string.Empty;
            ErrorTypeCantidad = string.Empty;
            ErrorCantidad = string.Empty;
        }

        /// <summary>
        /// Loads every field of a saved transfer, including audit and valuation data. Assignments
        /// go through the setters, so their order matters because of the cascades.
        /// </summary>
        public void objectToScreen(TraspasoDeMaterial traspasoDeMaterial)
        {
            Origen = traspasoDeMaterial.Origen.Key;
            // The company is assigned before the delegation because the EmpresaOriCodigo setter
            // resets the delegation to 0; in the reverse order the loaded delegation would be
            // lost.
            EmpresaOriCodigo = traspasoDeMaterial.AlmacenEmpresaOrigen;
            DelegacionOriCodigo = traspasoDeMaterial.AlmacenDelegacionOrigen;
            ProyectoOriCodigo = traspasoDeMaterial.AlmacenProyectoOrigen;
            // Obra, chapter, unit and unitario are assigned from the top of the cascade down. Each
            // setter clears only the level below it, so every loaded value survives.
            ObraOriCodigo = traspasoDeMaterial.ProyectoCodigoOrigen;
            CapituloOriCodigo = traspasoDeMaterial.ProyectoCapituloOrigen;
            UnidadObraOriCodigo = traspasoDeMaterial.ProyectoUnidadObraOrigen;
            ContratoOriCodigo = traspasoDeMaterial.ProyectoContratoOrigen;
            UnitarioOriCodigo = traspasoDeMaterial.ProyectoUnitarioOrigen;
            TrabajadorOriCodigo = traspasoDeMaterial.TrabajadorOrigen;

            Destino = traspasoDeMaterial.Destino.Key;
            // Unlike the origin company, the destination company setter has no cascade, but the
            // same top-down order is kept for the destination obra codes below.
            EmpresaDestCodigo = traspasoDeMaterial.AlmacenEmpresaDestino;
            DelegacionDestCodigo = traspasoDeMaterial.AlmacenDelegacionDestino;
            ProyectoDestCodigo = traspasoDeMaterial.AlmacenProyectoDestino;
            ObraDestCodigo = traspasoDeMaterial.ProyectoCodigoDestino;
            CapituloDestCodigo = traspasoDeMaterial.ProyectoCapituloDestino;
            UnidadObraDestCodigo = traspasoDeMaterial.ProyectoUnidadObraDestino;
            ContratoDestCodigo = traspasoDeMaterial.ProyectoContratoDestino;
            UnitarioDestCodigo = traspasoDeMaterial.ProyectoUnitarioDestino;
            TrabajadorDestCodigo = traspasoDeMaterial.TrabajadorDestino;

            // Loading the date, like loading a new origin company, can clear
            // RecepcionDeMaterialesSeleccionada through its setter.
            FechaTraspaso = traspasoDeMaterial.Fecha;
            ArticuloId = traspasoDeMaterial.IdArticulo;
            Cantidad = traspasoDeMaterial.Cantidad;

            FechaModificacion = traspasoDeMaterial.FechaCambio;
            UsuarioCreador = traspasoDeMaterial.UsuarioCambio;

            PrecioTraspasoOrigen = traspasoDeMaterial.PrecioOrigenMO;
            // Example: PrecioOrigenMO 2.50 and Cantidad 4 give TotalTraspasoOrigen 10.00.
            TotalTraspasoOrigen = traspasoDeMaterial.PrecioOrigenMO * traspasoDeMaterial.Cantidad;
            MonedaOrigen = traspasoDeMaterial.MonedaOrigenMO;

            PrecioTraspasoDestino = traspasoDeMaterial.PrecioDestinoMB;
            TotalTraspasoDestino = traspasoDeMaterial.PrecioDestinoMB * traspasoDeMaterial.Cantidad;
            MonedaDestino = traspasoDeMaterial.MonedaDestinoMB;

            TipoCambio = traspasoDeMaterial.TipoCambioDestino;
            FechaTipoCambio = traspasoDeMaterial.FechaTipoCambioDestino;
        }

        /// <summary>
        /// Refreshes only the valuation part from a TraspasoDeMaterial and leaves locations, date,
        /// article and quantity untouched. The totals use the quantity on the passed object, not
        /// the quantity on screen.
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
        /// Prefills a new transfer from an existing one: locations, date and article are copied,
        /// while quantity, audit and valuation data are left as they are. The same top-down order
        /// keeps the cascading setters from wiping the copied codes.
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
        /// Builds a fresh TraspasoDeMaterial from the screen. Only the fields of the chosen Origen
        /// and Destino kinds are filled; every other field keeps the default of a new
        /// TraspasoDeMaterial.
        /// </summary>
        public TraspasoDeMaterial screenToObject(TraspasoDeMaterial traspasoDeMaterialIni, bool isNuevoTraspaso)
        {
            TraspasoDeMaterial traspasoDeMaterial = new TraspasoDeMaterial();

            // Only an edit keeps the original IdTraspaso; a new transfer leaves the default id.
            if (!isNuevoTraspaso)
                traspasoDeMaterial.IdTraspaso = traspasoDeMaterialIni.IdTraspaso;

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
                    // Only the project and worker kinds set a TipoAsignacion code, "OB" and "GP";
                    // the warehouse kinds leave it at its default.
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
                    // Destination assignment codes follow the same rule as the origin: "OB" for a
                    // project and "GP" for a worker.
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

            // For a new transfer the creation user and time are the current ones; for an edit they
            // are carried over from traspasoDeMaterialIni, which must then be non-null.
            if (isNuevoTraspaso)
            {
                traspasoDeMaterial.UsuarioAlta = UserInfo.CurrentUser.Codigo;
                traspasoDeMaterial.FechaAlta = DateTime.UtcNow;
            }
            else
            {
                traspasoDeMaterial.UsuarioAlta = traspasoDeMaterialIni.UsuarioAlta;
                traspasoDeMaterial.FechaAlta = traspasoDeMaterialIni.FechaAlta;
            }

            // Also updates the screen's UsuarioCreador and FechaModificacion, so the view shows
            // the modification data that was just stamped.
            traspasoDeMaterial.UsuarioCambio = UserInfo.CurrentUser.Codigo;
            UsuarioCreador = traspasoDeMaterial.UsuarioCambio;
            // Chained assignment: a single DateTime.UtcNow reading goes to both FechaModificacion
            // and FechaCambio.
            traspasoDeMaterial.FechaCambio = FechaModificacion = DateTime.UtcNow;

            return traspasoDeMaterial;
        }
        #endregion

        #region Filtro Articulos

        /// <summary>
        /// Builds the article filter choices: "T" first, then "A" for a warehouse origin or "C" for
        /// any other origin. The first entry is selected by default. Origen must be set before this
        /// is called.
        /// </summary>
        public void setFiltroArticulos()
        {
            ObservableCollection<KeyValuePair<string, string>> filtros = new ObservableCollection<KeyValuePair<string, string>>();

            filtros.Add(new KeyValuePair<string, string>("T", Utility.Translator.Translate("Todos")));

            if (isOrigenAlmacen())
                filtros.Add(new KeyValuePair<string, string>("A", 
                                                             Utility.Translator.Translate("Con stock positivo en el origen")));
            else
                filtros.Add(new KeyValuePair<string, string>("C", 
                                                             Utility.Translator.Translate("Con entradas en el origen")));

            FiltroArticulos = filtros;

            // ElementAt(0) is always "T", because it is added first.
            FiltroArticulosSel = FiltroArticulos.ElementAt(0);
        }

        /// <summary>
        /// True only for the three warehouse kinds; project, personal and any unset Origen return
        /// false.
        /// </summary>
        private bool isOrigenAlmacen()
        {
            return Origen == "almacen_de_empresa" ||
                   Origen == "almacen_de_delegacion" ||
                   Origen == "almacen_de_proyecto";
        }
        /// <summary>
        /// The getter has a side effect: it picks Destino from the current codes and stores it.
        /// With a non-blank EmpresaOriCodigo and no destination project, a delegation of 0 or less
        /// gives almacen_de_empresa and a positive one gives almacen_de_delegacion. Otherwise, a
        /// destination project with no delegation gives almacen_de_proyecto, and anything else
        /// leaves Destino unchanged.
        /// </summary>
        public string DestinoInicial
        {
            get
            {
                if (!string.IsNullOrEmpty(EmpresaOriCodigo) && EmpresaOriCodigo.Trim() != string.Empty)
                {
                    // Example: EmpresaOriCodigo "E1", delegacionDestCodigo 0 and
                    // ProyectoDestCodigo empty give almacen_de_empresa.
                    if ((delegacionDestCodigo <= 0) && (ProyectoDestCodigo == null || ProyectoDestCodigo.Trim() == string.Empty))
                    {
                        Destino = "almacen_de_empresa";
                        return Destino;
                    }
                }
                if (!string.IsNullOrEmpty(EmpresaOriCodigo) && EmpresaOriCodigo.Trim() != string.Empty)
                {
                    // Example: EmpresaOriCodigo "E1", delegacionDestCodigo 3 and
                    // ProyectoDestCodigo empty give almacen_de_delegacion.
                    if ((delegacionDestCodigo > 0) && (ProyectoDestCodigo == null || ProyectoDestCodigo.Trim() == string.Empty))
                    {
                        Destino = "almacen_de_delegacion";
                        return Destino;
                    }
                }
                // Reached when the company is blank or a destination project is set. With
                // delegation 0 and project "P1" the result is almacen_de_proyecto.
                if (delegacionDestCodigo <= 0)
                {
                    if (ProyectoDestCodigo != null && ProyectoDestCodigo.Trim() != string.Empty)
                    {
                        Destino = "almacen_de_proyecto";
                    }
                }

                return Destino;
            }
            // The setter writes Destino directly and raises a notification only for
            // DestinoInicial, since Destino is a plain auto-property.
            set
            {
                Destino = value;
                OnPropertyChanged("DestinoInicial");
            }
        }

        /// <summary>
        /// Extra parameters for the article lookup, shaped by the origin. Warehouse origins give
        /// four items: date, kind code, warehouse key and company. Other origins give two items:
        /// kind code and key.
        /// </summary>
        internal object[] getFiltersExtra()
        {
            object[] filters = null;

            if (isOrigenAlmacen())
            {
                filters = new object[4];

                filters[0] = FechaTraspaso;

                switch (Origen)
                {
                    case "almacen_de_empresa":
                        filters[1] = "EMP";
                        filters[2] = EmpresaOriCodigo;
                        filters[3] = EmpresaOriCodigo;
                        break;
                    case "almacen_de_delegacion":
                        // Example: delegation 7 under company "E1" yields { FechaTraspaso, "DEL",
                        // "7", "E1" }.
                        filters[1] = "DEL";
                        filters[2] = DelegacionOriCodigo.ToString();
                        filters[3] = EmpresaOriCodigo;
                        break;
                    case "almacen_de_proyecto":
                        filters[1] = "PRO";
                        filters[2] = ProyectoOriCodigo;
                        // The company of a project warehouse comes from the selected origin obra,
                        // or an empty string when none is selected.
                        filters[3] = ObraOriSeleccionada == null ? string.Empty : ObraOriSeleccionada.Empresa;
                        break;
                }
            }
            else
            {
                // Project and worker origins fill both slots. An Origen outside the five kinds
                // returns a two-item array of nulls.
                filters = new object[2];
                switch (Origen)
                {
                    case "proyecto":
                        filters[0] = "OB";
                        filters[1] = ObraOriCodigo;
                        break;
                    case "personal":
                        filters[0] = "GP";
                        filters[1] = TrabajadorOriCodigo.ToString();
                        break;
                }
            }

            return filters;
        }

        /// <summary>
        /// Starts an asynchronous read of the obra associations of the current user;
        /// readNodoAsociacionObrasCallbak handles the result.
        /// </summary>
        internal void LoadProjects()
        {
            BrickControlService.Begin("ReadNodoAsociacionUsuarioBCtlPagination",
                readNodoAsociacionObrasCallbak, null, UserInfo.CurrentUser.Codigo, "", TipoAsociacionUser.Obra, 0, 1000);
        }

        /// <summary>
        /// Runs the result on the UI thread. Exactly one association prefills the project and obra
        /// codes on both sides; zero or several associations change nothing. A failure goes to
        /// InformException.
        /// </summary>
        private void readNodoAsociacionObrasCallbak(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    BusinessContainer<NodoAsociacionUsuarioBCtl> nodosAsociacionUsuario = clientEventArgs.LoadResult<BusinessContainer<NodoAsociacionUsuarioBCtl>>();
                    if (nodosAsociacionUsuario.Count == 1)
                    {
                        ProyectoOriCodigo = nodosAsociacionUsuario[0].CodigoObra;
                        // Setting the obra codes runs the cascades, so any chapter, unit and
                        // unitario already chosen on either side are cleared.
                        ObraOriCodigo = nodosAsociacionUsuario[0].CodigoObra;

                        ProyectoDestCodigo = nodosAsociacionUsuario[0].CodigoObra;
                        ObraDestCodigo = nodosAsociacionUsuario[0].CodigoObra;
                    }
                }
                else
                {
                    Exception faultEx = (Exception)clientEventArgs.ReturnValue;
                    InformException = faultEx;
                }
                // IsBusy is cleared on both success and failure.
                IsBusy = false;
            });
        }
        #endregion

        /// <summary>
        /// Origen and Destino drive every switch in this class. The recognised values are
        /// almacen_de_empresa, almacen_de_delegacion, almacen_de_proyecto, proyecto and personal.
        /// As auto-properties they raise no change notification.
        /// </summary>
        public string Origen { get; set; }
        public string Destino { get; set; }

        /// <summary>
        /// Level letters from actualizarNivelAsignacion. isValidNivelAsignacion reads them and
        /// needs them non-null.
        /// </summary>
        public string NivelOri { get; set; }
        public string NivelDest { get; set; }

        /// <summary>
        /// May be filled by isValidNivelAsignacion from the selected obra's flagged budget when it
        /// was empty.
        /// </summary>
        public string PresupuestoOriCodigo { get; set; }
        /// <summary>
        /// Must be set when a project origin is validated with an empty PresupuestoOriCodigo.
        /// getFiltersExtra also reads its Empresa for a project-warehouse origin.
        /// </summary>
        public ObraBCtl ObraOriSeleccionada { get; set; }

        public string PresupuestoDestCodigo { get; set; }
        /// <summary>
        /// Read by the destination level check and by LineasEntradaSalidaSeleccionadas, which needs
        /// it non-null for the almacen_de_proyecto and proyecto destinations.
        /// </summary>
        public ObraBCtl ObraDestSeleccionada
        {
            get { return obraDestSeleccionada; }
            set { obraDestSeleccionada = value; OnPropertyChanged("ObraDestSeleccionada"); }
        }

        private BusinessContainer<Delegacion> empresaDelegaciones;

        public BusinessContainer<Delegacion> EmpresaDelegaciones
        {
            get { return empresaDelegaciones; }
            set { empresaDelegaciones = value; OnPropertyChanged("EmpresaDelegaciones"); }
        }

        /// <summary>
        /// Written into DescCCosto for a personal destination in LineasEntradaSalidaSeleccionadas.
        /// </summary>
        public string NombreTrabajador { get; set; }



        private Delegacion empresaDelegacion;
        public Delegacion EmpresaDelegacion
        {
            get { return empresaDelegacion; }
            set { empresaDelegacion = value; OnPropertyChanged("EmpresaDelegacion"); }
        }

        /// <summary>
        /// Loads the delegations of a company for selection. It adds a blank Delegacion entry
        /// unless Contains reports one already present, then selects the delegation for
        /// codDelegacion. A null company leaves both properties unchanged.
        /// </summary>
        public void setDelegacionInfo(EmpresaBCtl empresaBCtl, int codDelegacion)
        {
            if (empresaBCtl != null)
            {
                EmpresaDelegaciones = empresaBCtl.Delegaciones;
                if (!EmpresaDelegaciones.Contains(new Delegacion()))
                    EmpresaDelegaciones.Add(new Delegacion());
                EmpresaDelegacion = empresaBCtl.getDelegacion(codDelegacion);
            }
        }
        #region NuevaRecepcionDeMateriales
        /// <summary>
        /// Public backing field of RecepcionDeMaterialesSeleccionada; writing it directly skips the
        /// notifications that keep EnableBotonAceptar current.
        /// </summary>
        public FacturaDeCompra recepcionDeMaterialesSeleccionada;

        /// <summary>
        /// Prepares the lines of the selected FacturaDeCompra for entry at the destination. Each
        /// line gets absolute amounts, loses its purchase-order link, is marked New and receives
        /// cost fields for the current Destino. The result is sorted by CodLinea, and it is empty
        /// when nothing is selected.
        /// </summary>
        public IOrderedEnumerable<FacturaDeCompraLinea> LineasEntradaSalidaSeleccionadas
        {
            get
            {
                BusinessContainer<FacturaDeCompraLinea> lineas = new BusinessContainer<FacturaDeCompraLinea>();
                if (RecepcionDeMaterialesSeleccionada != null)
                {
                    // The properties are set on the line objects taken from the selected
                    // FacturaDeCompra, and those same objects are added to the returned container,
                    // so every read of this property rewrites them.
                    foreach (FacturaDeCompraLinea linea in RecepcionDeMaterialesSeleccionada.Lineas)
                    {
                        // Amounts become positive whatever their stored sign; for example,
                        // Unidades -5 becomes 5.
                        linea.Unidades = Math.Abs(linea.Unidades);
                        linea.BaseImpOrigen = Math.Abs(linea.BaseImpOrigen);
                        linea.BaseImponible = Math.Abs(linea.BaseImponible);
                        // Clearing these four fields removes the link from the line to its
                        // purchase-order line.
                        linea.PCompraEmp = string.Empty;
                        linea.PCompraTipo = string.Empty;
                        linea.PCompraId = 0;
                        linea.PCompraLinea = 0;
                        // New makes the lines count as new records rather than updates of the
                        // source lines.
                        linea.PersistenceState = PersistenceStateEnum.New;

                        switch (Destino)
                        {
                            // Company and delegation destinations share one branch: CentroCosto is
                            // a single space, every cost field is blanked, and TipoFactura is
                            // "AO".
                            case "almacen_de_empresa":
                            case "almacen_de_delegacion":
                                linea.CentroCosto = " ";
                                linea.CentroCostosLinea = string.Empty;
                                linea.Obra = string.Empty;
                                linea.Capitulo = string.Empty;
                                linea.Descompuesto = string.Empty;
                                linea.Contrato = 0;
                                linea.Unitario = string.Empty;
                                linea.GPTrabajador = 0;
                                linea.Almacen = string.Empty;
                                linea.DescCCosto = string.Empty;
                                linea.Presupuesto = string.Empty;
                                linea.TipoFactura = "AO";
                                break;
                            // Project-warehouse destination. Almacen is first blanked and then set
                            // to the destination obra code, and the cost description is built from
                            // ObrCodM and PresupCod.
                            case "almacen_de_proyecto":
                                linea.CentroCosto = "OB";
                                linea.Capitulo = string.Empty;
                                linea.Descompuesto = string.Empty;
                                linea.Contrato = 0;
                                linea.Unitario = string.Empty;
                                linea.GPTrabajador = 0;
                                linea.Almacen = string.Empty;
                                // Example: ObrCodM "100" and PresupCod "P1" give CentroCostosLinea
                                // "OB 100 P1   0".
                                linea.CentroCostosLinea = "OB " + ObraDestSeleccionada.ObrCodM + " " + ObraDestSeleccionada.PresupCod + "   0";
                                linea.DescCCosto = ObraDestSeleccionada.ObrCodM + " " + ObraDestSeleccionada.PresupCod + "   0";
                                linea.Presupuesto = ObraDestSeleccionada.PresupCod;
                                linea.Almacen = ObraDestSeleccionada.Codigo;
                                linea.TipoFactura = "AO";
                                break;
                            // Project destination: the line takes the chosen obra, chapter, unit,
                            // contract and unitario. TipoFactura is not changed here.
                            case "proyecto":
                                linea.CentroCosto = "OB";
                                linea.Obra = ObraDestSeleccionada.Codigo;
                                linea.Capitulo = CapituloDestCodigo;
                                linea.Descompuesto = UnidadObraDestCodigo;
                                linea.Contrato = ContratoDestCodigo;
                                linea.Unitario = UnitarioDestCodigo;
                                linea.GPTrabajador = 0;
                                linea.Almacen = string.Empty;
                                // Example: Codigo "O1", PresupCod "P", chapter "01", unit "A",
                                // contract 0 and unitario "U1" give "O1 P 01 A 0 U1".
                                linea.DescCCosto = ObraDestSeleccionada.Codigo + " " + ObraDestSeleccionada.PresupCod + " " +
                                                   CapituloDestCodigo + " " + UnidadObraDestCodigo + " " +
                                                   ContratoDestCodigo + " " + UnitarioDestCodigo;
                                break;
                            // Worker destination: CentroCosto "GP", the worker code, and
                            // NombreTrabajador as the description; TipoFactura is not changed.
                            case "personal":
                                linea.CentroCosto = "GP";
                                linea.Obra = string.Empty;
                                linea.Capitulo = string.Empty;
                                linea.Descompuesto = string.Empty;
                                linea.Contrato = 0;
                                linea.Unitario = string.Empty;
                                linea.GPTrabajador = TrabajadorDestCodigo;
                                linea.Almacen = string.Empty;
                                linea.DescCCosto = NombreTrabajador;
                                break;
                        }
                        lineas.Add(linea);
                    }
                }
                // OrderBy sorts lazily when the result is enumerated, but the line edits above
                // have already been applied by the time the getter returns.
                return lineas.OrderBy(p => p.CodLinea);
            }
        }

        /// <summary>
        /// Starts an asynchronous read of one FacturaDeCompra keyed by company, the literal "A",
        /// supplier code, invoice number and date; the result lands in
        /// readRecepcionDeMaterialesCallback.
        /// </summary>
        public void editRecepcionDeMaterialesSel()
        {
            BrickControlService.Begin("ReadFacturaDeCompra", readRecepcionDeMaterialesCallback, null, 
                EmpresaOriCodigo, "A",
                ProveedorCodigo, NumeroFactura, FechaTraspaso);
            IsBusy = true;
        }
        /// <summary>
        /// Every assignment also raises EnableBotonAceptar. Setting null here is how the search-key
        /// setters invalidate an earlier read.
        /// </summary>
        public FacturaDeCompra RecepcionDeMaterialesSeleccionada
        {
            get { return recepcionDeMaterialesSeleccionada; }
            set
            {
                recepcionDeMaterialesSeleccionada = value;
                OnPropertyChanged("RecepcionDeMaterialesSeleccionada");
                OnPropertyChanged("EnableBotonAceptar");
            }
        }

        /// <summary>
        /// Applies the read result on the UI thread. A success selects the first object returned
        /// and updates the class, alert, total and currency flags. A not-found result clears the
        /// selection and shows the not-found panel. Errors end up in InformException.
        /// </summary>
        private void readRecepcionDeMaterialesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // IsSuccess decides between the found and not-found branches; an exception
                        // result never reaches here.
                        var result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompra>>();
                        if (result.IsSuccess)
                        {
                            // On success, the first object in Objects is taken as the invoice.
                            RecepcionDeMaterialesSeleccionada = result.Objects[0];
                            ClaseMovimiento = RecepcionDeMaterialesSeleccionada.ClaseMovimiento;
                            MostrarAlerta = ClaseMovimiento == "S" ? Visibility.Collapsed : Visibility.Visible;
                            // Example: ImporteOrigen 1250.5 and MonedaOrigen "X" give
                            // TotalConMoneda "1250.5 X".
                            TotalConMoneda = RecepcionDeMaterialesSeleccionada.ImporteOrigen.ToString() + " " + RecepcionDeMaterialesSeleccionada.MonedaOrigen;
                            // MonedaOrigen is the origin currency already on screen from the
                            // transfer valuation; a different invoice currency disables Aceptar
                            // through the setter.
                            MostrarErrorMonedaOrigenDiferente = RecepcionDeMaterialesSeleccionada.MonedaOrigen != MonedaOrigen ? Visibility.Visible : Visibility.Collapsed;
                            RecepcionEncontrada = Visibility.Visible;
                            RecepcionNoEncontrada = Visibility.Collapsed;
                        }
                        else
                        {
                            IsBusy = false;
                            // Clearing the selection disables Aceptar and empties
                            // LineasEntradaSalidaSeleccionadas.
                            RecepcionDeMaterialesSeleccionada = null;
                            RecepcionEncontrada = Visibility.Collapsed;
                            RecepcionNoEncontrada = Visibility.Visible;
                        }

                    }
                    else
                    {
                        // A service exception is rethrown so the catch below reports it in the
                        // same way as any error raised while applying a successful result.
                        var e = clientEventArgs.ReturnValue;
                        throw (Exception)e;
                    }
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }

        #endregion
    }
}
