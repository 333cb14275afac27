/*
 * Shows the accounts linked to one CRM opportunity in three editable grids: clients, competitors
 * and partners. The three GridManager properties must be assigned before anything else runs. Then
 * the init methods define the columns and start each grid, and LoadGridCuentas binds the current
 * opportunity's collections to them. Account picks are written into the selected row by the
 * setValores methods. The actualizar methods keep a single principal client or a single awarded
 * competitor by setting flags across all rows. CargarCuenta reads the selected row's account from
 * the service asynchronously and hands it to subscribers of ehCargarCuenta on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Silverlight.ModuloCRM;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
	public class CRMOportunidadesCuentasViewModel : ViewModelBase {
        public enum TipoCuenta{
            Cliente,
            Competidor,
            Socio
        }
        /// <summary>
        /// Raised from readCrmCuentaCallback on the UI thread, and only when a handler is attached.
        /// The loaded CrmCuentas is passed as the sender and the service event args as the second
        /// argument.
        /// </summary>
        public EventHandler ehCargarCuenta;
        private long tmpidcuenta;

        #region GRID MANAGERS
        private Uri imageUri;
        /// <summary>
        /// Raises a property change notification so that bound views pick up a new icon; Header
        /// below works the same way.
        /// </summary>
        public Uri ImageUri {
            get {
                return imageUri;
            }
            set {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }
        private string header;
        public string Header {
            get {
                return header;
            }
            set {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Codes that CargarCuenta compares by exact, case-sensitive equality to choose which
        /// grid's selected row to read. Any other string sends no request.
        /// </summary>
        public const string TIPO_CLIENTE = "CLI";
        public const string TIPO_COMPETIDOR = "COM";
        public const string TIPO_SOCIO = "SOC";

        /// <summary>
        /// No grid manager is created in this class; each must be assigned through its property
        /// before the init, load, validation or selection members run, or they dereference null.
        /// </summary>
        GridManager gridManagerClientes;
        GridManager gridManagerCompetidores;
        GridManager gridManagerSocios;

        public GridManager GrdMgrClientes {
            get {
                return gridManagerClientes;
            }
            set {
                gridManagerClientes = value;
            }
        }
        public GridManager GrdMgrCompetidores{
            get {
                return gridManagerCompetidores;
            }
            set {
                gridManagerCompetidores = value;
            }
        }
        public GridManager GrdMgrSocios {
            get {
                return gridManagerSocios;
            }
            set {
                gridManagerSocios = value;
            }
        }

        /// <summary>
        /// Each of these getters forwards to its grid manager's current selection, with no caching.
        /// </summary>
        public BusinessObject SelectedObjectCliente {
            get {
                return GrdMgrClientes.GetSelectedObject();
            }
        }
        public BusinessObject SelectedObjectCompetidor {
            get {
                return GrdMgrCompetidores.GetSelectedObject();
            }
        }
        public BusinessObject SelectedObjectSocio {
            get {
                return GrdMgrSocios.GetSelectedObject();
            }
        }

        public BusinessContainer<CrmOportunidadesClientes> _containerClientes = new BusinessContainer<CrmOportunidadesClientes>();
        public BusinessContainer<CrmOportunidadesCompetidores> _containerCompetidores = new BusinessContainer<CrmOportunidadesCompetidores>();
        public BusinessContainer<CrmOportunidadesSocios> _containerSocios = new BusinessContainer<CrmOportunidadesSocios>();

        #endregion GRID MANAGERS
        #region BusinessObjects

        /// <summary>
        /// The opportunity whose accounts are shown. Its IdOportunidad and IdOportunidadVersion are
        /// stamped onto rows by the setValores methods, and actualizarGridClientes writes
        /// IdCuentaTipo back into it. LoadGridCuentas replaces it, possibly with null.
        /// </summary>
        public CrmOportunidades objCrmOportunidades;
        #endregion

        /// <summary>
        /// Column keys for the grids. IdCuenta, Principal and Adjudicado are also the row
        /// properties that this class reads and writes directly.
        /// </summary>
        public const string CLIENTE_CUENTA = "IdCuenta";
        public const string CLIENTE_PPAL = "Principal";
        private const string CLIENTE_COMENTARIO = "Comentario";

        public const string COMPETIDOR_CUENTA = "IdCuenta";
        public const string COMPETIDOR_MONEDA = "IdMonedaOferta";
        public const string COMPETIDOR_IMP_OFERTA = "ImporteOferta";
        public const string COMPETIDOR_IMP_REAL = "ImporteReal";
        public const string COMPETIDOR_MAR_TEORICO = "MargenTeorico";
        public const string COMPETIDOR_CAL_BAJA = "CalculoBaja";
        public const string COMPETIDOR_BAJA_TERMICA = "BajaTemeraria";
        public const string COMPETIDOR_PUNTUACION1 = "Puntuacion1";
        public const string COMPETIDOR_PUNTUACION2 = "Puntuacion2";
        public const string COMPETIDOR_PUNTUACION3 = "Puntuacion3";
        public const string COMPETIDOR_PUNTUACIONTOTAL = "PuntuacionTotal";
        public const string COMPETIDOR_ADJUDICADO = "Adjudicado";
        public const string COMPETIDOR_COMENTARIO = "Comentario";

        public const string SOCIO_CUENTA = "IdCuenta";
        public const string SOCIO_PARTICIPACION = "Participacion";
        private const string SOCIO_COMENTARIO = "Comentario";

        #region Constructors and Initializators
        /// <summary>
        /// Starts with an empty opportunity, so the object exists before LoadGridCuentas is called,
        /// and sets the translated tab header and the icon.
        /// </summary>
        public CRMOportunidadesCuentasViewModel():base() {
            objCrmOportunidades = new CrmOportunidades();
            Header = Utility.Translator.Translate("Cuentas");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

       

        /// <summary>
        /// Clears existing columns first, so calling this again rebuilds the grid instead of adding
        /// duplicates. Columns appear in the order they are added, and Start runs only after the
        /// last column is added. The literal keys match the CLIENTE_ constants.
        /// </summary>
        public void initGridClientes() {
            GrdMgrClientes.ClearColumns();
            GrdMgrClientes.Autosave = false;
            GrdMgrClientes.AllowRecordFilter = true;
            GrdMgrClientes.AllowSumary = true;
            GrdMgrClientes.AllowSorting = true;
            GrdMgrClientes.AllowGroupBy = true;
            GrdMgrClientes.AllowDelete = true;
            GrdMgrClientes.UseAddRowFeature = true;

            string cuenta = "IdCuenta";
            // The account column is a search column over the CrmCuentas entity. Its selection is
            // later copied into the row by setValoresCuentaCliente.
            this.GrdMgrClientes.addTextSearchColumn(cuenta, string.Empty, string.Empty, Utility.Translator.Translate("Cuenta"), "CrmCuentas", true, false, 120, null);
            string ppal = "Principal";
            this.GrdMgrClientes.addCheckColumn(ppal, string.Empty, string.Empty, Utility.Translator.Translate(ppal), false, 120);

            string comentario = "Comentario";
            this.GrdMgrClientes.addColumn(comentario, string.Empty, string.Empty, Utility.Translator.Translate("Comentario"), false, false, 200, 400);
            this.GrdMgrClientes.Start();
        }
        /// <summary>
        /// Same setup sequence as the client grid, with account and currency search columns, amount
        /// and score columns, the awarded flag and a comment.
        /// </summary>
        public void initGridCompetidores() {
            GrdMgrCompetidores.ClearColumns();
            GrdMgrCompetidores.Autosave = false;
            GrdMgrCompetidores.AllowRecordFilter = true;
            GrdMgrCompetidores.AllowSumary = true;
            GrdMgrCompetidores.AllowSorting = true;
            GrdMgrCompetidores.AllowGroupBy = true;
            GrdMgrCompetidores.AllowDelete = true;
            GrdMgrCompetidores.UseAddRowFeature = true;

            this.GrdMgrCompetidores.addTextSearchColumn(COMPETIDOR_CUENTA, string.Empty, string.Empty, Utility.Translator.Translate("Cuenta"), "CrmCuentas", true, false, 120, null);
            this.GrdMgrCompetidores.addTextSearchColumn(COMPETIDOR_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda"), "Moneda", true, false, 120, null);
            this.GrdMgrCompetidores.addDecimalColumn(COMPETIDOR_IMP_OFERTA, string.Empty, string.Empty, Utility.Translator.Translate("Importe"), false, false, false, 13, 2, 150);
            this.GrdMgrCompetidores.addDecimalColumn(COMPETIDOR_IMP_REAL, string.Empty, string.Empty, Utility.Translator.Translate("Importe Real"), false, false, false, 13, 2, 150);
            this.GrdMgrCompetidores.addDecimalColumn(COMPETIDOR_MAR_TEORICO, string.Empty, string.Empty, Utility.Translator.Translate("Margen Teórico"), false, false, false, 13, 2, 150);
            this.GrdMgrCompetidores.addDecimalColumn(COMPETIDOR_CAL_BAJA, string.Empty, string.Empty, Utility.Translator.Translate("Cálculo Baja"), false, false, false, 13, 2, 150);
            this.GrdMgrCompetidores.addDecimalColumn(COMPETIDOR_BAJA_TERMICA, string.Empty, string.Empty, Utility.Translator.Translate("Baja Temeraria"), false, false, false, 13, 2, 150);
            this.GrdMgrCompetidores.addNumericColumn(COMPETIDOR_PUNTUACION1, string.Empty, string.Empty, Utility.Translator.Translate("Puntuación 1"), false, false, 3, 110);
            this.GrdMgrCompetidores.addNumericColumn(COMPETIDOR_PUNTUACION2, string.Empty, string.Empty, Utility.Translator.Translate("Puntuación 2"), false, false, 3, 110);
            this.GrdMgrCompetidores.addNumericColumn(COMPETIDOR_PUNTUACION3, string.Empty, string.Empty, Utility.Translator.Translate("Puntuación 3"), false, false, 3, 110);
            this.GrdMgrCompetidores.addNumericColumn(COMPETIDOR_PUNTUACIONTOTAL, string.Empty, string.Empty, Utility.Translator.Translate("Puntuación Total"), false, false, 3, 110);
            this.GrdMgrCompetidores.addCheckColumn(COMPETIDOR_ADJUDICADO, string.Empty, string.Empty, Utility.Translator.Translate(COMPETIDOR_ADJUDICADO), false, 120);
            this.GrdMgrCompetidores.addColumn(COMPETIDOR_COMENTARIO, string.Empty, string.Empty, Utility.Translator.Translate("Comentario"), false, false, 200, 400);
            this.GrdMgrCompetidores.Start();
        }
        /// <summary>
        /// Same setup sequence for partners, with only account, participation and comment columns.
        /// </summary>
        public void initGridSocios() {
            GrdMgrSocios.ClearColumns();
            GrdMgrSocios.Autosave = false;
            GrdMgrSocios.AllowRecordFilter = true;
            GrdMgrSocios.AllowSumary = true;
            GrdMgrSocios.AllowSorting = true;
            GrdMgrSocios.AllowGroupBy = true;
            GrdMgrSocios.AllowDelete = true;
            GrdMgrSocios.UseAddRowFeature = true;

            this.GrdMgrSocios.addTextSearchColumn(SOCIO_CUENTA, string.Empty, string.Empty, Utility.Translator.Translate("Cuenta"), "CrmCuentas", true, false, 120, null);
            this.GrdMgrSocios.addDecimalColumn(SOCIO_PARTICIPACION, string.Empty, string.Empty, Utility.Translator.Translate("Participación"), false, false, false, 2, 2, 120);
            this.GrdMgrSocios.addColumn(SOCIO_COMENTARIO, string.Empty, string.Empty, Utility.Translator.Translate("Comentario"), false, false, 200, 400);
            this.GrdMgrSocios.Start();
        }
        #endregion Constructors and Initializators

        /// <summary>
        /// Binds each grid to the matching collection of the given opportunity. When the
        /// opportunity or that collection is null, the grid gets a new empty container instead, so
        /// it never keeps the previous opportunity's rows. For example, passing null leaves all
        /// three grids empty. All three are refreshed only after all three are bound. Any exception
        /// is caught here: IsBusy is cleared and a translated message goes to MsgException, so
        /// callers never see it.
        /// </summary>
        public void LoadGridCuentas(CrmOportunidades oportunidades) {
            try {
                this.objCrmOportunidades = oportunidades;
                if (objCrmOportunidades != null && objCrmOportunidades.Clientes != null) { 
                    GrdMgrClientes.SetSource(typeof(CrmOportunidadesClientes), objCrmOportunidades.Clientes);
                }else{
                    GrdMgrClientes.SetSource(typeof(CrmOportunidadesClientes), new BusinessContainer<CrmOportunidadesClientes>());
                }
               
                if(objCrmOportunidades != null && objCrmOportunidades.Competidores != null){
                    GrdMgrCompetidores.SetSource(typeof(CrmOportunidadesCompetidores), objCrmOportunidades.Competidores);
                }else{
                    GrdMgrCompetidores.SetSource(typeof(CrmOportunidadesCompetidores), new BusinessContainer<CrmOportunidadesCompetidores>());
                }
                if(objCrmOportunidades != null && objCrmOportunidades.Socios != null){
                    GrdMgrSocios.SetSource(typeof(CrmOportunidadesSocios), objCrmOportunidades.Socios);
                }else{
                    GrdMgrSocios.SetSource(typeof(CrmOportunidadesSocios), new BusinessContainer<CrmOportunidadesSocios>());
                }
               
                this.GrdMgrClientes.Refresh();
                this.GrdMgrCompetidores.Refresh();
                this.GrdMgrSocios.Refresh();
            }
            catch (Exception) {
                this.IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en Cuentas");
            }
        }

        /// <summary>
        /// Performs exactly the same rebinding as LoadGridCuentas.
        /// </summary>
        public void ResetGridCuentas(CrmOportunidades oportunidades) {
            LoadGridCuentas(oportunidades);
        }

        /// <summary>
        /// Returns true in Key when validation fails and, for the two principal-client rules, the
        /// message in Value. Only client rows that are not Deleted are checked for the principal
        /// count. If that passes, the result falls back to the three grid managers' own error
        /// flags, with an empty message.
        /// </summary>
        public KeyValuePair<bool, string> HasDataError() {
            string errorMessage = "";

            BusinessContainer<BusinessObject> container = new BusinessContainer<BusinessObject>();
            // Clears rule, external and internal errors from every client row first, including
            // deleted ones, so marks from an earlier run don't linger.
            foreach (BusinessObject obj in GrdMgrClientes.DataSource) {
                obj.CleanBrokenrules();
                obj.CleanExternalErrors();
                obj.CleanInternalError();
                if (obj.PersistenceState != PersistenceStateEnum.Deleted) {
                    container.Add(obj);
                }
            }

            int principalCount = 0;
            // Stops at the second principal row. For example, with rows A (principal), B and C
            // (principal), the count reaches 2 at k = 2, so row 2 is marked and the method
            // returns.
            for (int k = 0; k < container.Count; k++) {
                if (((CrmOportunidadesClientes)(container[k])).Principal) {
                    principalCount++;
                    if (principalCount > 1) {
                        GrdMgrClientes.SetRowError(GrdMgrClientes.Grid.Rows[k], Utility.Translator.Translate("Solo un cliente puede ser marcado como principal"));
                        errorMessage = Utility.Translator.Translate("Solo un cliente puede ser marcado como principal");
                        return new KeyValuePair<bool, string>(true, errorMessage);
                    }
                }
            }
            // Also reached when there are no rows, or when every row is deleted.
            if(principalCount == 0){
                errorMessage = Utility.Translator.Translate("Debe marcar un cliente como principal");
                return new KeyValuePair<bool, string>(true, errorMessage);
            }
            // Value stays empty here even when Key is true, because the grid managers report
            // errors on their own rows.
            return new KeyValuePair<bool, string>(GrdMgrClientes.HasDataError || GrdMgrCompetidores.HasDataError || GrdMgrSocios.HasDataError, errorMessage);
        }

        /// <summary>
        /// True as soon as any one of the three grids reports a change.
        /// </summary>
        public bool HasDataChanged() {
            return GrdMgrClientes.HasDataChanged || GrdMgrCompetidores.HasDataChanged || GrdMgrSocios.HasDataChanged;
        }

        protected override void OnDispose() {
			base.OnDispose();
		}

        /// <summary>
        /// Expects a selected client row. It is filled with the current opportunity's id and
        /// version plus the chosen account's code and display name. The two methods below do the
        /// same for the partner and competitor grids.
        /// </summary>
        public void setValoresCuentaCliente(CrmCuentas cuenta) {
            var o = GrdMgrClientes.GetSelectedObject() as CrmOportunidadesClientes;
            o.IdOportunidad = this.objCrmOportunidades.IdOportunidad;
            o.IdOportunidadVersion = this.objCrmOportunidades.IdOportunidadVersion;
            o.IdCuenta = cuenta.Codigo;
            o.NombreCuenta = cuenta.Nombre_CodigoNombre;
        }
        public void setValoresCuentaSocio(CrmCuentas cuenta) {
            var o = GrdMgrSocios.GetSelectedObject() as CrmOportunidadesSocios;
            o.IdOportunidad = this.objCrmOportunidades.IdOportunidad;
            o.IdOportunidadVersion = this.objCrmOportunidades.IdOportunidadVersion;
            o.IdCuenta = cuenta.Codigo;
            o.NombreCuenta = cuenta.Nombre_CodigoNombre;
        }
        public void setValoresCuentaCompetidor(CrmCuentas cuenta) {
            var o = GrdMgrCompetidores.GetSelectedObject() as CrmOportunidadesCompetidores;
            o.IdOportunidad = this.objCrmOportunidades.IdOportunidad;
            o.IdOportunidadVersion = this.objCrmOportunidades.IdOportunidadVersion;
            o.IdCuenta = cuenta.Codigo;
            o.NombreCuenta = cuenta.Nombre_CodigoNombre;
        }

        /// <summary>
        /// Makes the row whose IdCuenta equals codigo the only principal client and copies its
        /// IdTipoCuenta into the opportunity. With rows 10, 20 and 30 and codigo 20, only the
        /// second row becomes principal. If no row matches, all are cleared and IdCuentaTipo is
        /// left unchanged. If several rows match, all are marked and the last one's type is kept.
        /// </summary>
        public void actualizarGridClientes(long codigo) {
            foreach (var r in GrdMgrClientes.Grid.Rows) {
                var o = r.Data as CrmOportunidadesClientes;
                if (o.IdCuenta != codigo) {
                    o.Principal = false;
                } else {
                    o.Principal = true;
                    this.objCrmOportunidades.IdCuentaTipo = o.IdTipoCuenta;
                }
            }
        }
        /// <summary>
        /// Same single-selection pass over the Adjudicado flag, without touching the opportunity.
        /// </summary>
        public void actualizarGridCompetidores(long codigo) {
            foreach (var r in GrdMgrCompetidores.Grid.Rows) {
                var o = r.Data as CrmOportunidadesCompetidores;
                if (o.IdCuenta != codigo) {
                    o.Adjudicado = false;
                } else {
                    o.Adjudicado = true;
                }
            }
        }

        /// <summary>
        /// Sets IsBusy and starts the asynchronous ReadCrmCuentasConImagenPorDefecto call with the
        /// selected row's IdCuenta. The result arrives in readCrmCuentaCallback. Exceptions raised
        /// before the call is sent, such as no selected row in the chosen grid, clear IsBusy and
        /// show the translated error.
        /// </summary>
        public void CargarCuenta(string entidad){
			try {
                IsBusy = true;
                if (entidad.Equals(TIPO_CLIENTE)){
                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, (this.SelectedObjectCliente as CrmOportunidadesClientes).IdCuenta);
				}else if(entidad.Equals(TIPO_COMPETIDOR)){
                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, (this.SelectedObjectCompetidor as CrmOportunidadesCompetidores).IdCuenta);
				}else if (entidad.Equals(TIPO_SOCIO)){
                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, (this.SelectedObjectSocio as CrmOportunidadesSocios).IdCuenta);
				}
			} catch (Exception) {
				IsBusy = false;
				MsgException = Utility.Translator.Translate("Error al leer Cuenta");
			}
		}

		/// <summary>
		/// Runs on whatever thread the service client uses, so all work is posted to the UI thread
		/// before properties are touched. IsBusy is cleared on success and on failure alike.
		/// </summary>
		private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs) {
			UiThread.BeginInvoke(() => {
				try {
					IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception)) {
                        CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        if (ehCargarCuenta != null) {
                            ehCargarCuenta(cuenta, clientEventArgs);
                        }
                       
					} else {
						// Throws the returned error only to reach the catch below. If it is an
						// exception but not a FaultException, the cast gives null, and throwing
						// null raises a NullReferenceException that lands in the same catch.
						throw clientEventArgs.ReturnValue as FaultException;
					}
				}
				catch (Exception) {
					IsBusy = false;
					MsgException = Utility.Translator.Translate("Error al leer Cuenta");
				}
			});
		}
    }
}
