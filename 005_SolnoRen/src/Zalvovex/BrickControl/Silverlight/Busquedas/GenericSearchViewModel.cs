/*
 * Drives a paged lookup grid that searches one of many kinds of business records, chosen by the
 * TypeObject string, and returns the picked row as a CodeDescription. The caller assigns GrdMgr
 * and TypeObject, calls initGrdMgr to build the columns and paging, then calls load. For most
 * kinds, load first asks the service how many records match; countCodeDescriptionMatchesCallback
 * stores that number in the grid's TotalCount and requests one page of rows, and
 * getCodeDescriptionMatchesCallback binds that page to the grid. A few kinds skip the count and
 * read the page directly. Filtro, RelatedTo and Tag supply service arguments, and getSelected maps
 * the grid's selected object using the same TypeObject strings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Zalvovex.BrickControl;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using SolnoRen.CustomControls.Busquedas.Generica;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// Holds the search state and the grid manager, and chains asynchronous service calls through
    /// two private callbacks. A kind of record works end to end only when its TypeObject string
    /// appears with the same spelling in load, in the callback that handles load's reply, in
    /// getCodeDescriptionMatchesCallback and in getSelected. The column layout comes from
    /// GenericSearchTypes under that same string.
    /// </summary>
    public class GenericSearchViewModel : ViewModelBase
    {
        #region "Atributos de la clase"

        /// <summary>
        ///     Container de datos
        /// </summary>
        private BusinessContainer<BusinessObject> _container;

        /// <summary>
        ///     Manejador del grid
        /// </summary>
        private GridManager _grdMgr;

        /// <summary>
        ///     Manejador del grid
        /// </summary>
        public GridManager GrdMgr
        {
            // Reads the same field that the methods also use directly as _grdMgr. It must be
            // assigned before initGrdMgr, load, resetPagination or getSelected run, because they
            // dereference it without a null check.
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        /// <summary>
        ///     Atributo de la clase.
        /// </summary>
        private string filtro = string.Empty;

        /// <summary>
        ///     Atributo de la clase.
        /// </summary>
        public String Filtro
        {
            // Raising PropertyChanged lets a view bound to Filtro pick up changes made in code.
            get { return filtro; }
            set
            {
                // The value is read when each request is built, both in load and in the count
                // callback. It is passed as the first service argument, so a new value takes
                // effect on the next load.
                filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        /// <summary>
        ///     Atributo de la clase.
        /// </summary>
        private String typeObject;

        /// <summary>
        ///     Atributo de la clase.
        /// </summary>
        public String TypeObject
        {
            get { return typeObject; }
            set
            {
                // Unlike Filtro, this setter raises no change notification. The string chooses the
                // branch in initGrdMgr's column lookup, in load, in both callbacks and in
                // getSelected, so it must be set before initGrdMgr. Matching uses exact,
                // case-sensitive string comparison; a value that no case lists makes load send no
                // request and makes getSelected return null.
                typeObject = value;
            }
        }

        /// <summary>
        /// Propertie que indica si la busqueda se realiza por obra o por otro concepto
        /// </summary>
        public string RelatedTo { get; set; }

        /// <summary>
        /// Tag del objeto seleccionado.
        /// </summary>
        public object Tag { get; set; }

        #endregion //endregion atributos de la clase

        #region "Metodos de la clase"

        /// <summary>
        ///     Constructor por defecto que Inicializar el filtrado
        /// </summary>
        public GenericSearchViewModel()
        {
            // Starts with an empty filter so that the first load, if Filtro was never set, sends
            // an empty string rather than null.
            filtro = string.Empty;
            _container = new BusinessContainer<BusinessObject>();
        }

        /// <summary>
        ///     Inicilizador del manejador de grid
        /// </summary>
        public void initGrdMgr(XamWebGridPager xamWebGridPager)
        {
            // Looks up the column definitions for the current TypeObject. This call sits before
            // the try, so an exception thrown here reaches the caller instead of
            // NotifyErrorsHelper.
            var lstColumnas = GenericSearchTypes.getCodeDescriptionColumns(typeObject);

            try
            {
                // Clears any existing columns first, so calling initGrdMgr again, for example
                // after changing TypeObject, does not add the new columns beside the old ones.
                GrdMgr.ClearColumns();

                // The grid is used only to browse and pick records: autosave and the add-row
                // feature are off, while filtering, summaries, sorting and grouping are on.
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = true;
                
                // The pager control and page size are attached before pagination begins. PageSize
                // also drives the position arithmetic in the AlmArticulo_ConStockEnOrigen branch
                // of the count callback.
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = UserData.RegistrosGrid;

                // Builds one grid column per configured entry, in list order. Each column is bound
                // to pNombrePropiedadColumna, so that property must exist on the record type the
                // callback later passes to SetSource.
                foreach (var columna in lstColumnas)
                {
                    // Image-type entries become image columns and every other type becomes a plain
                    // column. Both kinds get a translated title, and pAnchoColumna is passed twice
                    // to addColumn.
                    if (columna.pTipoColumna == GenericSearchColumnConfiguration.TipoColumna.Image)
                    {
                        _grdMgr.addImageColumn(columna.pNombrePropiedadColumna, string.Empty, string.Empty,
                                               Utility.Translator.Translate(columna.pTituloColumna),
                                               columna.pAnchoColumna);
                    }
                    else
                    {
                        _grdMgr.addColumn(columna.pNombrePropiedadColumna, string.Empty, string.Empty,
                                          Utility.Translator.Translate(columna.pTituloColumna),
                                          false, true, columna.pAnchoColumna, columna.pAnchoColumna);
                    }
                }

                // BeginPagination and then Start run only after every column has been added. If
                // either throws, the catch reports the error and the grid may be left partly
                // configured.
                GrdMgr.BeginPagination();

                GrdMgr.Start();
            }
            catch (Exception excepcionGenerada)
            {
                // Errors are shown through NotifyErrorsHelper and not rethrown, so callers of
                // initGrdMgr continue as if setup had finished.
                NotifyErrorsHelper.NotifyException(excepcionGenerada);
            }
        }

        /// <summary>
        /// Método para resetear la paginación
        /// </summary>
        public void resetPagination()
        {
            // Calls BeginPagination on the existing grid manager again without touching columns or
            // the other settings that initGrdMgr applies.
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception exception)
            {
                // IsBusy is cleared on failure so the view does not stay in its busy state after
                // an error.
                IsBusy = false;
                NotifyErrorsHelper.NotifyException(exception);
            }
        }


        /// <summary>
        /// Sends one asynchronous request for the current TypeObject and returns at once; results
        /// arrive later in the callbacks. IsBusy is set to true here and is cleared in
        /// getCodeDescriptionMatchesCallback, in either callback's catch, or in the EmpDelegacion
        /// branch. CrmContacto, CrmCuentas, PedidoDeCompraTipo and CompraTipo send the page read
        /// straight to getCodeDescriptionMatchesCallback with the grid's BeginCount and EndCount.
        /// Every other listed kind sends a count request whose reply goes to
        /// countCodeDescriptionMatchesCallback.
        /// </summary>
        public void load()
        {
            try
            {
                IsBusy = true;

                // Case labels are matched exactly; note that "Forma de Pago" contains spaces,
                // unlike the other labels.
                switch (typeObject)
                {
                    case "Moneda":
                        // Begin takes the service operation name as a string, the callback, a null
                        // third argument, and then that operation's parameters in order. A
                        // parameter list that does not match the operation is found only at run
                        // time.
                        ServiceAccess.BrickControlService.Begin("CountMoneda", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "Empresa":
                        // Empresa narrows the count by the current user name and the "Activos"
                        // state. EmpresaBCtlAll, below, calls a different operation with only the
                        // filter.
                        ServiceAccess.BrickControlService.Begin("CountEmpresaBCtl", countCodeDescriptionMatchesCallback, null, Filtro, UserData.UserName, "Activos");
                        break;
                    case "EmpresaBCtlAll":
                        ServiceAccess.BrickControlService.Begin("CountAllEmpresaBCtl", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "EmpDelegacion":
                        // Delegations are counted for the value stored in
                        // UcCodeDescription.Session under the RelatedTo key, converted with
                        // ToString. If that key is absent, no request is sent and IsBusy is
                        // cleared here, because no callback will run to clear it.
                        if (UcCodeDescription.Session.ContainsKey(RelatedTo))
                        {
                            ServiceAccess.BrickControlService.Begin("CountDelegacionesByEmpresa", countCodeDescriptionMatchesCallback, null,
                                                                     Filtro, UcCodeDescription.Session[RelatedTo].ToString());
                        }
                        else
                            IsBusy = false;
                        break;
                    case "Trabajador":
                        // Trabajador and TrabajadorNormal call the same operation. They differ
                        // only in the state argument: "Activos" here, an empty string below. In
                        // this count call the state comes before the user name; in the later page
                        // read the order is reversed.
                        ServiceAccess.BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", countCodeDescriptionMatchesCallback, null, Filtro, "Activos", UserData.UserName);
                        break;
                    case "TrabajadorNormal":
                        ServiceAccess.BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", countCodeDescriptionMatchesCallback, null, Filtro, string.Empty, UserData.UserName);
                        break;
                    case "Proveedor":
                        // Proveedor and Cliente both pass the "Activos" state followed by a null
                        // argument after the filter.
                        ServiceAccess.BrickControlService.Begin("CountProveedorBCtl", countCodeDescriptionMatchesCallback, null, Filtro, "Activos", null);
                        break;
                    case "Cliente":
                        ServiceAccess.BrickControlService.Begin("CountClienteTercerosBCtl", countCodeDescriptionMatchesCallback, null, Filtro, "Activos", null);
                        break;
                    case "Forma de Pago":
                        ServiceAccess.BrickControlService.Begin("CountFormaDePago", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "TipoIva":
                        ServiceAccess.BrickControlService.Begin("CountTipoIva", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "UnidadDeMedida":
                        ServiceAccess.BrickControlService.Begin("CountUnidadDeMedida", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "TipoPresupuesto":
                        ServiceAccess.BrickControlService.Begin("CountTipoPresupuestos", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "MaestroPrecios":
                        ServiceAccess.BrickControlService.Begin("CountMaestroPrecios", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "RolBCtl":
                        ServiceAccess.BrickControlService.Begin("CountRolBCtl", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "CategoriaTrabajador":
                        ServiceAccess.BrickControlService.Begin("CountCategoriaTrabajador", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "Curso":
                        ServiceAccess.BrickControlService.Begin("CountCurso", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "ObraBCtl":
                        // ObraBCtl passes the current user name in the last slot, while
                        // ObraBCtlAll passes an empty string there to the same operation; both
                        // pass null for the two middle arguments.
                        ServiceAccess.BrickControlService.Begin("CountObrasBCtlByFiltroAndEstado", countCodeDescriptionMatchesCallback, null,
                                                                 Filtro, null, null, UserData.UserName);
                        break;
                    case "ObraBCtlAll":
                        ServiceAccess.BrickControlService.Begin("CountObrasBCtlByFiltroAndEstado", countCodeDescriptionMatchesCallback, null,
                                                                 Filtro, null, null, string.Empty);
                        break;
                    case "TiposDocumentosCartera":
                        ServiceAccess.BrickControlService.Begin("CountTiposDocumentosCartera", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "Pais":
                        ServiceAccess.BrickControlService.Begin("CountSusPaisesByFilter", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "CrmContacto":
                        // CrmContacto has no count step. The page read is sent directly, and
                        // getCodeDescriptionMatchesCallback takes the total from the result's
                        // Total field.
                        ServiceAccess.BrickControlService.Begin("ReadCrmContactoPagination", getCodeDescriptionMatchesCallback, null, Filtro, null, true, _grdMgr.BeginCount, _grdMgr.EndCount);
                        break;
                    case "CrmActividades":
                        ServiceAccess.BrickControlService.Begin("CountCRMActividadByFilter", countCodeDescriptionMatchesCallback, null, Filtro);
                        break;
                    case "CrmCuentas":
                        // CrmCuentas also reads its first page directly, passing null, true and
                        // two empty strings between the filter and the paging window.
                        ServiceAccess.BrickControlService.Begin("ReadCrmCuentasPagination", getCodeDescriptionMatchesCallback,
                                                                 null, Filtro, null, true, "", "", _grdMgr.BeginCount, _grdMgr.EndCount);
                        break;
                    case "Usuario":
                        ServiceAccess.BrickControlService.Begin("CountUsuarioBCtl", countCodeDescriptionMatchesCallback, null,
                                                                 Filtro);
                        break;
                    case "CrmOportunidades":
                        ServiceAccess.BrickControlService.Begin("CountCrmOportunidadesByFiltroAndEstado", countCodeDescriptionMatchesCallback, null,
                                                                 Filtro, true);
                        break;
                    case "AlmArticulo":
                        // AlmArticulo and AlmArticulo_Stockeable use the same count operation with
                        // four zeros and true. They differ only in the last argument: an empty
                        // string here, "S" below. The reply is a BusinessReadResult, not an int,
                        // and its Count is read in the count callback.
                        ServiceAccess.BrickControlService.Begin("CountAlmArticuloByFilter", countCodeDescriptionMatchesCallback, null,
                                                                 Filtro, 0, 0, 0, 0, true, string.Empty);
                        break;
                    case "AlmArticulo_Stockeable":
                        ServiceAccess.BrickControlService.Begin("CountAlmArticuloByFilter", countCodeDescriptionMatchesCallback, null,
                                                                 Filtro, 0, 0, 0, 0, true, "S");
                        break;
                    case "AlmArticulo_ConStockEnOrigen":
                        // AlmArticulo_ConStockEnOrigen expects Tag to be an object array of
                        // exactly four items: a date, then the strings nAlmacenIdAlmacenOrigen,
                        // nAlmacenCodigoAlmacenOrigen and almacenEmpresa. If Tag has any other
                        // shape, no request is sent.
                        var paramStock = Tag as Object[];
                        if (paramStock != null && paramStock.Length == 4)
                        {
                            // Reuses the ticks of the converted date under DateTimeKind.Utc, which
                            // changes the kind without shifting the clock value; for example,
                            // 10:00 local is sent as 10:00 UTC. The count callback builds the date
                            // the same way, so the count and the page read use the same instant.
                            var fechaUtc = new DateTime(Convert.ToDateTime(paramStock[0]).Ticks, DateTimeKind.Utc);
                            var nAlmacenIdAlmacenOrigen = paramStock[1] as string;
                            var nAlmacenCodigoAlmacenOrigen = paramStock[2] as string;
                            // Because of the as casts, an item that is not a string is passed to
                            // the service as null instead of raising an error.
                            var almacenEmpresa = paramStock[3] as string;

                            ServiceAccess.BrickControlService.Begin("CountAlmArticuloByAlmacenStock", countCodeDescriptionMatchesCallback, null,
                                                                     Filtro, fechaUtc, nAlmacenIdAlmacenOrigen, nAlmacenCodigoAlmacenOrigen, almacenEmpresa);
                        }

                        break;
                    case "AlmArticulo_ConEntradaEnOrigen":
                        // AlmArticulo_ConEntradaEnOrigen expects Tag to be a two-item object array
                        // holding the article code name and the cost-centre code name. Any other
                        // shape sends nothing.
                        var paramTag = Tag as Object[];
                        if (paramTag != null && paramTag.Length == 2)
                        {
                            var pNombreArticuloCodigo = paramTag[0] as string;
                            var pNombreCentroCosteCodigo = paramTag[1] as string;

                            ServiceAccess.BrickControlService.Begin("CountAlmArticuloByCentroCosto", countCodeDescriptionMatchesCallback, null,
                                                                     Filtro, pNombreArticuloCodigo, pNombreCentroCosteCodigo);
                        }

                        break;
                    case "PedidoDeCompraTipo":
                        // PedidoDeCompraTipo and CompraTipo read their page directly with a true
                        // flag and the paging window; their result's Count is checked in
                        // getCodeDescriptionMatchesCallback before the grid is bound.
                        ServiceAccess.BrickControlService.Begin("ProcessReadPedidoDeCompraTipoByFilter", getCodeDescriptionMatchesCallback, null, Filtro, true, GrdMgr.BeginCount, GrdMgr.EndCount);
                        break;
                    case "CompraTipo":
                        ServiceAccess.BrickControlService.Begin("ProcessReadCompraTipoByFilter", getCodeDescriptionMatchesCallback, null, Filtro, true, GrdMgr.BeginCount, GrdMgr.EndCount);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Covers only exceptions thrown while building or sending the request; failures of
                // the call itself are reported later in the callbacks.
                IsBusy = false;
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        ///     Callback a la invocación de la rutina que obtiene los eventos para rellenar el grid
        /// </summary>
        private void countCodeDescriptionMatchesCallback(Object sender,
                                                         ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service reply is handled inside UiThread.BeginInvoke, so TotalCount, the
            // follow-up request and IsBusy are all updated on the UI thread. IsBusy stays true on
            // success because the page read is still pending.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failed call returns its Exception as ReturnValue. In that case the else
                    // branch rethrows it so the catch below reports it in the same way as local
                    // errors.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Count operations that return a plain int set TotalCount here. The
                        // AlmArticulo kinds return a BusinessReadResult instead, so this test
                        // fails for them and their cases set TotalCount from Count.
                        if (clientEventArgs.ReturnValue is int)
                        {
                            _grdMgr.TotalCount = clientEventArgs.LoadResult<int>();
                        }

                        // Issues the page read for the same kind, sending the reply to
                        // getCodeDescriptionMatchesCallback. The position of BeginCount and
                        // EndCount varies between operations, so each argument list must follow
                        // its own operation's signature.
                        switch (typeObject)
                        {
                            case "Moneda":
                                // BeginCount and EndCount are read from the grid manager when the
                                // reply arrives, so they reflect the grid's current page at that
                                // moment.
                                ServiceAccess.BrickControlService.Begin("ReadMonedaPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount,_grdMgr.EndCount);
                                break;
                            case "Empresa":
                                // This read passes the user name and "Activos" after the paging
                                // window, while the count call passed them after the filter.
                                ServiceAccess.BrickControlService.Begin("ReadEmpresaBCtlPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount, UserData.UserName, "Activos");
                                break;
                            case "EmpresaBCtlAll":
                                ServiceAccess.BrickControlService.Begin("ReadEmpresaBCtlAllPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "EmpDelegacion":
                                // The session key is checked again before the read. If it is
                                // absent at this point, no page request is sent.
                                if (UcCodeDescription.Session.ContainsKey(RelatedTo))
                                {
                                    ServiceAccess.BrickControlService.Begin("ReadDelegacionesByEmpresaPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount,UcCodeDescription.Session[RelatedTo].ToString());
                                }
                                break;
                            case "Trabajador":
                                // Here the user name comes before the state, which is the reverse
                                // of the count call for the same kind.
                                ServiceAccess.BrickControlService.Begin("ReadTrabajadorBCtlPaginationByFiltroAndEstado", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount, UserData.UserName, "Activos");
                                break;
                            case "TrabajadorNormal":
                                ServiceAccess.BrickControlService.Begin("ReadTrabajadorBCtlPaginationByFiltroAndEstado", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount, UserData.UserName,string.Empty);
                                break;
                            case "Proveedor":
                                // Proveedor puts "Activos" and null before the paging window;
                                // Cliente, below, puts them after it.
                                ServiceAccess.BrickControlService.Begin("ReadProveedorBCtlPagination", getCodeDescriptionMatchesCallback, null, Filtro, "Activos", null, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "Cliente":
                                ServiceAccess.BrickControlService.Begin("ReadClienteTercerosBCtlPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount, "Activos", null);
                                break;
                            case "Forma de Pago":
                                ServiceAccess.BrickControlService.Begin("ReadFormaDePagoPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "TipoIva":
                                ServiceAccess.BrickControlService.Begin("ReadTipoIvaPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "UnidadDeMedida":
                                ServiceAccess.BrickControlService.Begin("ReadUnidadDeMedidaPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "TipoPresupuesto":
                                ServiceAccess.BrickControlService.Begin("ReadTipoPresupuestosPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "MaestroPrecios":
                                ServiceAccess.BrickControlService.Begin("ReadMaestrosPreciosPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "RolBCtl":
                                ServiceAccess.BrickControlService.Begin("ReadRolBCtlPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "CategoriaTrabajador":
                                ServiceAccess.BrickControlService.Begin("ReadCategoriaTrabajadorPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "Curso":
                                ServiceAccess.BrickControlService.Begin("ReadCursoPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "ObraBCtl":
                                // Both Obra kinds pass null, then the user name (or an empty
                                // string for ObraBCtlAll), then the paging window.
                                ServiceAccess.BrickControlService.Begin("ReadObrasBCtlByFiltroEstadoAndPagination", getCodeDescriptionMatchesCallback, null, Filtro, null, UserData.UserName, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "ObraBCtlAll":
                                ServiceAccess.BrickControlService.Begin("ReadObrasBCtlByFiltroEstadoAndPagination", getCodeDescriptionMatchesCallback, null, Filtro, null, string.Empty, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "TiposDocumentosCartera":
                                ServiceAccess.BrickControlService.Begin("ReadTiposDocumentosCarteraPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "Pais":
                                ServiceAccess.BrickControlService.Begin("ReadSusPaisesByFilterPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "CrmActividades":
                                ServiceAccess.BrickControlService.Begin("ReadCRMActividadByFilterPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "CrmCuentas":
                                ServiceAccess.BrickControlService.Begin("ReadCrmCuentasPagination", getCodeDescriptionMatchesCallback, null, Filtro, null, true, "", "", _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "Usuario":
                                ServiceAccess.BrickControlService.Begin("ReadUsuariosBCtlPagination", getCodeDescriptionMatchesCallback, null, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "CrmOportunidades":
                                ServiceAccess.BrickControlService.Begin("ReadCrmOportunidadesByFilterPagination", getCodeDescriptionMatchesCallback,
                                                                         null, Filtro, true, _grdMgr.BeginCount, _grdMgr.EndCount);
                                break;
                            case "AlmArticulo":
                                // Replaces any TotalCount set earlier with the Count carried in
                                // the BusinessReadResult that the count operation returned.
                                _grdMgr.TotalCount = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>().Count;
                                ServiceAccess.BrickControlService.Begin("ReadAlmArticuloByFilterPagination", getCodeDescriptionMatchesCallback, null,
                                                                         Filtro, 0, 0, 0, 0, _grdMgr.BeginCount, _grdMgr.EndCount, true, string.Empty);
                                break;
                            case "AlmArticulo_Stockeable":
                                _grdMgr.TotalCount = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>().Count;
                                ServiceAccess.BrickControlService.Begin("ReadAlmArticuloByFilterPagination", getCodeDescriptionMatchesCallback, null,
                                                                         Filtro, 0, 0, 0, 0, _grdMgr.BeginCount, _grdMgr.EndCount, true, "S");
                                break;
                            case "AlmArticulo_ConStockEnOrigen":
                                // This kind pages through positions returned by the server instead
                                // of using BeginCount and EndCount. The count result's Other field
                                // holds a '|'-separated list of integers; when it is null, not a
                                // string, or blank, only TotalCount is set and no page is read.
                                var result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();
                                _grdMgr.TotalCount = result.Count;
                                if (result.Other != null && result.Other is string &&
                                    !string.IsNullOrWhiteSpace(result.Other as string))
                                {
                                    // Each piece is parsed with int.Parse, so a non-numeric piece
                                    // throws FormatException, which the catch reports. The list is
                                    // stored in the posiciones field and replaced on every count
                                    // reply.
                                    var aPosiciones = (result.Other as string).Split('|');
                                    posiciones = new List<int>();
                                    foreach (var s in aPosiciones)
                                    {
                                        posiciones.Add(int.Parse(s));
                                    }

                                    // Takes the position at the first row of the current page. For
                                    // example, with PageSize 10 and PageIndex 2 the start is
                                    // posiciones[20]. If the page begins past the end of the list,
                                    // indexing throws, and the catch reports it.
                                    var nIndexInicial = posiciones[(GrdMgr.PageIndex)*GrdMgr.PageSize];
                                    // Takes the position at the last row of the page, or the last
                                    // list entry when the page runs past the end. For example,
                                    // with 25 positions, PageSize 10 and PageIndex 2, index 29 is
                                    // not below 25, so posiciones[24] is used.
                                    var nIndexFinal = ((GrdMgr.PageIndex)*GrdMgr.PageSize + GrdMgr.PageSize - 1) < posiciones.Count ? posiciones[(GrdMgr.PageIndex) * GrdMgr.PageSize + GrdMgr.PageSize - 1] : posiciones[posiciones.Count - 1];

                                    // Tag is read again here, so a Tag changed after load would be
                                    // used for the page read while the count came from the old
                                    // one.
                                    var paramStock = Tag as Object[];
                                    if (paramStock != null && paramStock.Length == 4)
                                    {
                                        var fechaUtc = new DateTime(Convert.ToDateTime(paramStock[0]).Ticks, DateTimeKind.Utc);
                                        var nAlmacenIdAlmacenOrigen = paramStock[1] as string;
                                        var nAlmacenCodigoAlmacenOrigen = paramStock[2] as string;
                                        var almacenEmpresa = paramStock[3] as string;

                                        // Passes the two looked-up positions where other kinds
                                        // pass BeginCount and EndCount.
                                        ServiceAccess.BrickControlService.Begin("ReadAlmArticuloByAlmacenStock",
                                                                                 getCodeDescriptionMatchesCallback, null,
                                                                                 Filtro, fechaUtc, nAlmacenIdAlmacenOrigen,
                                                                                 nAlmacenCodigoAlmacenOrigen,
                                                                                 almacenEmpresa, nIndexInicial, nIndexFinal);
                                    }
                                }

                                break;
                            case "AlmArticulo_ConEntradaEnOrigen":
                                // Sets TotalCount from the count result and then rebuilds the same
                                // two Tag strings that load used.
                                _grdMgr.TotalCount = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>().Count;
                                var paramTag = Tag as Object[];
                                if (paramTag != null && paramTag.Length == 2)
                                {
                                    var pNombreArticuloCodigo = paramTag[0] as string;
                                    var pNombreCentroCosteCodigo = paramTag[1] as string;

                                    ServiceAccess.BrickControlService.Begin("ReadAlmArticuloByCentroCosto", getCodeDescriptionMatchesCallback, null,
                                                                             Filtro, pNombreArticuloCodigo, pNombreCentroCosteCodigo, _grdMgr.BeginCount, _grdMgr.EndCount);
                                }

                                break;
                            case "PedidoDeCompraTipo":
                                // The count callback also handles PedidoDeCompraTipo and
                                // CompraTipo, repeating the same direct read that load sends for
                                // them.
                                ServiceAccess.BrickControlService.Begin("ProcessReadPedidoDeCompraTipoByFilter", getCodeDescriptionMatchesCallback, null, Filtro, true, GrdMgr.BeginCount, GrdMgr.EndCount);
                                break;
                            case "CompraTipo":
                                ServiceAccess.BrickControlService.Begin("ProcessReadCompraTipoByFilter", getCodeDescriptionMatchesCallback, null, Filtro, true, GrdMgr.BeginCount, GrdMgr.EndCount);
                                break;
                        }
                    }
                    else
                    {
                        // The cast assumes the returned exception is a FaultException; whatever is
                        // thrown here is caught just below.
                        throw (FaultException) clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    // Clears IsBusy on any error, since no page read will follow to clear it.
                    IsBusy = false;
                    NotifyErrorsHelper.NotifyException(ex);
                }
            });
        }

        /// <summary>
        ///     Callback a la invocación de la rutina que obtiene los eventos para rellenar el grid
        /// </summary>
        private void getCodeDescriptionMatchesCallback(Object sender,
                                                       ServiceClient<IBrickControlServices>.ClientEventArgs
                                                           clientEventArgs)
        {
            // Runs on the UI thread, and the first step clears IsBusy. This happens before the
            // result is checked, so IsBusy ends false on success, on a service error, and for
            // kinds that no case handles.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        // Each case loads the reply as the record type for that kind, passes the
                        // same type to SetSource together with the container, and refreshes the
                        // grid. The type given to SetSource must match the LoadResult type
                        // argument, and its properties must match the column names set up in
                        // initGrdMgr.
                        switch (typeObject)
                        {
                            case "Moneda":
                                var monedaContainer = clientEventArgs.LoadResult<BusinessContainer<Moneda>>();
                                _grdMgr.SetSource(typeof(Moneda), monedaContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Empresa":
                            // Empresa and EmpresaBCtlAll share the same record type and binding;
                            // only their service requests differ.
                            case "EmpresaBCtlAll":
                                var empresaContainer = clientEventArgs.LoadResult<BusinessContainer<EmpresaBCtl>>();
                                _grdMgr.SetSource(typeof(EmpresaBCtl), empresaContainer);
                                _grdMgr.Refresh();
                                break;
                            case "EmpDelegacion":
                                var delegacionContainer = clientEventArgs.LoadResult<BusinessContainer<Delegacion>>();
                                _grdMgr.SetSource(typeof(Delegacion), delegacionContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Trabajador":
                            case "TrabajadorNormal":
                                var trabajadorContainer = clientEventArgs.LoadResult<BusinessContainer<TrabajadorBCtl>>();
                                _grdMgr.SetSource(typeof (TrabajadorBCtl), trabajadorContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Proveedor":
                                var proveedorContainer = clientEventArgs.LoadResult<BusinessContainer<ProveedorBCtl>>();
                                _grdMgr.SetSource(typeof (ProveedorBCtl), proveedorContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Cliente":
                                var clienteTercerosContainer = clientEventArgs.LoadResult<BusinessContainer<ClienteTercerosBCtl>>();
                                _grdMgr.SetSource(typeof(ClienteTercerosBCtl), clienteTercerosContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Forma de Pago":
                                var formaDePagoContainer = clientEventArgs.LoadResult<BusinessContainer<FormaDePago>>();
                                GrdMgr.SetSource(typeof(FormaDePago), formaDePagoContainer);
                                GrdMgr.Refresh();
                                break;
                            case "TipoIva":
                                var tipoIvaContainer = clientEventArgs.LoadResult<BusinessContainer<TipoIva>>();
                                _grdMgr.SetSource(typeof(TipoIva), tipoIvaContainer);
                                _grdMgr.Refresh();
                                break;
                            case "UnidadDeMedida":
                                var udmContainer = clientEventArgs.LoadResult<BusinessContainer<UnidadDeMedida>>();
                                _grdMgr.SetSource(typeof(UnidadDeMedida), udmContainer);
                                _grdMgr.Refresh();
                                break;
                            case "TipoPresupuesto":
                                var tipoPresupuestoContainer = clientEventArgs.LoadResult<BusinessContainer<TipoPresupuesto>>();
                                _grdMgr.SetSource(typeof (TipoPresupuesto), tipoPresupuestoContainer);
                                _grdMgr.Refresh();
                                break;
                            case "MaestroPrecios":
                                var maestroPreciosContainer = clientEventArgs.LoadResult<BusinessContainer<MaestroPrecios>>();
                                _grdMgr.SetSource(typeof (MaestroPrecios), maestroPreciosContainer);
                                _grdMgr.Refresh();
                                break;
                            case "RolBCtl":
                                var rolBCtlContainer = clientEventArgs.LoadResult<BusinessContainer<RolBCtl>>();
                                _grdMgr.SetSource(typeof(RolBCtl), rolBCtlContainer);
                                _grdMgr.Refresh();
                                break;
                            case "CategoriaTrabajador":
                                var categoriaTrabajadorContainer = clientEventArgs.LoadResult<BusinessContainer<CategoriaTrabajador>>();
                                _grdMgr.SetSource(typeof(CategoriaTrabajador), categoriaTrabajadorContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Curso":
                                var cursoContainer = clientEventArgs.LoadResult<BusinessContainer<Curso>>();
                                _grdMgr.SetSource(typeof(Curso), cursoContainer);
                                _grdMgr.Refresh();
                                break;
                            case "ObraBCtl":
                            case "ObraBCtlAll":
                                var obraBCtlContainer = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();
                                _grdMgr.SetSource(typeof(ObraBCtl), obraBCtlContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Capitulo":
                                var capituloContainer = clientEventArgs.LoadResult<BusinessContainer<Capitulo>>();
                                _grdMgr.SetSource(typeof(Capitulo), capituloContainer);
                                _grdMgr.Refresh();
                                break;
                            case "TiposDocumentosCartera":
                                var tiposDeDocumentosDeCarteraContainer = clientEventArgs.LoadResult<BusinessContainer<TiposDocumentosCartera>>();
                                _grdMgr.SetSource(typeof(TiposDocumentosCartera), tiposDeDocumentosDeCarteraContainer);
                                _grdMgr.Refresh();
                                break;
                            case "Pais":
                                var paisesContainer = clientEventArgs.LoadResult<BusinessContainer<SusPaises>>();
                                _grdMgr.SetSource(typeof(SusPaises), paisesContainer);
                                _grdMgr.Refresh();
                                break;
                            case "CrmContacto":
                                // CrmContacto is read without a count step, so TotalCount is taken
                                // from the result's Total here. When IsSuccess is false, the error
                                // messages become an Exception that the catch reports.
                                var crmContactoContainer = clientEventArgs.LoadResult<BusinessReadResult<CrmContacto>>();
                                if (crmContactoContainer.IsSuccess)
                                {
                                    BusinessContainer<CrmContacto> crmContactoBC = crmContactoContainer.Objects;
                                    GrdMgr.TotalCount = crmContactoContainer.Total;
                                    GrdMgr.SetSource(typeof(CrmContacto), crmContactoBC);
                                    GrdMgr.Refresh();
                                }
                                else
                                    throw new Exception(crmContactoContainer.getMessageErrors());
                                break;
                            case "CrmActividades":
                                var crmActividadesContainer =
                                    clientEventArgs.LoadResult<BusinessContainer<CRMActividad>>();
                                _grdMgr.SetSource(typeof(CRMActividad), crmActividadesContainer);
                                _grdMgr.Refresh();
                                break;
                            case "CrmCuentas":
                                // CrmCuentas is handled like CrmContacto: TotalCount comes from
                                // Total, and a failed read is turned into a reported exception.
                                var crmCuentasContainer = clientEventArgs.LoadResult<BusinessReadResult<CrmCuentas>>();
                                if (crmCuentasContainer.IsSuccess)
                                {
                                    BusinessContainer<CrmCuentas> crmCuentasBC = crmCuentasContainer.Objects;
                                    GrdMgr.TotalCount = crmCuentasContainer.Total;
                                    GrdMgr.SetSource(typeof(CrmCuentas), crmCuentasBC);
                                    GrdMgr.Refresh();
                                }
                                else
                                    throw new Exception(crmCuentasContainer.getMessageErrors());
                                break;
                            case "Usuario":
                                var usuarioContainer = clientEventArgs.LoadResult<BusinessContainer<UsuarioBCtl>>();
                                _grdMgr.SetSource(typeof(UsuarioBCtl), usuarioContainer);
                                _grdMgr.Refresh();
                                break;
                            case "CrmOportunidades":
                                var crmOportunidadesContainer = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidades>>();
                                _grdMgr.SetSource(typeof(CrmOportunidades), crmOportunidadesContainer);
                                _grdMgr.Refresh();
                                break;
                            case "AlmArticulo":
                            case "AlmArticulo_Stockeable":
                            case "AlmArticulo_ConStockEnOrigen":
                            case "AlmArticulo_ConEntradaEnOrigen":
                                // The four AlmArticulo kinds share one binding. If IsSuccess is
                                // false, the grid keeps its previous source and nothing is
                                // reported.
                                var almArticuloContainer = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();

                                if (almArticuloContainer.IsSuccess)
                                {
                                    _grdMgr.SetSource(typeof(AlmArticulo), almArticuloContainer.Objects);

                                    _grdMgr.Refresh();
                                }
                                break;
                            case "PedidoDeCompraTipo":
                                var pedCompra = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraTipo>>();
                                // Binds only when the read succeeded and returned at least one
                                // row. An empty or failed result leaves the grid source as it was.
                                if (pedCompra.IsSuccess && pedCompra.Count > 0)
                                {
                                    _grdMgr.SetSource(typeof (PedidoDeCompraTipo), pedCompra.Objects);
                                    _grdMgr.Refresh();
                                }
                                break;
                            case "CompraTipo":
                                var compra = clientEventArgs.LoadResult<BusinessReadResult<CompraTipo>>();
                                if (compra.IsSuccess && compra.Count > 0)
                                {
                                    _grdMgr.SetSource(typeof (CompraTipo), compra.Objects);
                                    _grdMgr.Refresh();
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Same handling as in the count callback: the returned exception is
                        // rethrown into the catch below.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    NotifyErrorsHelper.NotifyException(ex);
                }
            });
        }

        /// <summary>
        ///     Devuelve los valores del objeto seleccionado en el manejador de las rejillas
        /// </summary>
        /// <returns></returns>
        public CodeDescription getSelected()
        {
            // Maps the grid's selected object to a CodeDescription using the field that each kind
            // treats as its code and its description. Returns null when nothing is selected, when
            // the selection is not of the type the current TypeObject expects, or when TypeObject
            // matches no case.
            CodeDescription result = null;

            switch (typeObject)
            {
                case "Moneda":
                    var moneda = GrdMgr.GetSelectedObject() as Moneda;
                    if (moneda != null)
                    {
                        // Moneda builds its result with SelectedObject null, but the final step of
                        // the method overwrites it with the grid's selection.
                        result = new CodeDescription
                                     {
                                         Code = moneda.Codigo,
                                         Description = moneda.Descripcion,
                                         SelectedObject = null
                                     };
                    }

                    break;
                case "Empresa":
                case "EmpresaBCtlAll":
                    var empresa = GrdMgr.GetSelectedObject() as EmpresaBCtl;
                    if (empresa != null)
                    {
                        // For companies, CodeAlter carries EmpCodM beside the main CodEmpresa
                        // code.
                        result = new CodeDescription
                                     {
                                         Code = empresa.CodEmpresa,
                                         CodeAlter = empresa.EmpCodM,
                                         Description = empresa.Denominacion,
                                         SelectedObject = empresa
                                     };
                    }
                    break;
                case "EmpDelegacion":
                    var delegacion = GrdMgr.GetSelectedObject() as Delegacion;
                    if (delegacion != null)
                    {
                        result = new CodeDescription
                        {
                            Code = delegacion.Codigo.ToString(),
                            Description = delegacion.Descripcion,
                            SelectedObject = delegacion
                        };
                    }
                    break;
                case "Trabajador":
                case "TrabajadorNormal":
                    var trabajdor = GrdMgr.GetSelectedObject() as TrabajadorBCtl;
                    if (trabajdor != null)
                    {
                        // A worker's Code comes from Orden, not from a Codigo field, and CodeAlter
                        // from TraOrdenM; the description is the full name.
                        result = new CodeDescription
                                     {
                                         Code = trabajdor.Orden.ToString(),
                                         CodeAlter = trabajdor.TraOrdenM,
                                         Description = trabajdor.NombreCompleto,
                                         SelectedObject = null
                                     };
                    }

                    break;
                case "Proveedor":
                    var proveedor = GrdMgr.GetSelectedObject() as ProveedorBCtl;
                    if (proveedor != null)
                    {
                        // Proveedor and Cliente both use Codigo as text, their own CodM field as
                        // CodeAlter, and the full name as the description.
                        result = new CodeDescription
                                     {
                                         Code = proveedor.Codigo.ToString(),
                                         CodeAlter = proveedor.PrrCodM,
                                         Description = proveedor.NombreCompleto,
                                         SelectedObject = null
                                     };
                    }
                    break;
                case "Cliente":
                    var cliente = GrdMgr.GetSelectedObject() as ClienteTercerosBCtl;
                    if (cliente != null)
                    {
                        result = new CodeDescription
                        {
                            Code = cliente.Codigo.ToString(),
                            CodeAlter = cliente.CltCodM,
                            Description = cliente.NombreCompleto,
                            SelectedObject = null
                        };
                    }
                    break;
                case "Forma de Pago":
                    var formaDepago = GrdMgr.GetSelectedObject() as FormaDePago;
                    if (formaDepago != null)
                    {
                        result = new CodeDescription
                                     {
                                         Code = formaDepago.Codigo,
                                         Description = formaDepago.Descripcion,
                                         SelectedObject = null
                                     };
                    }
                    break;
                case "TipoIva":
                    var tipoIva = GrdMgr.GetSelectedObject() as TipoIva;
                    if (tipoIva != null)
                    {
                        result = new CodeDescription
                        {
                            Code = tipoIva.Codigo,
                            Description = tipoIva.Descripcion,
                            SelectedObject = tipoIva
                        };
                    }
                    break;
                case "UnidadDeMedida":
                    var udm = GrdMgr.GetSelectedObject() as UnidadDeMedida;
                    if (udm != null)
                    {
                        result = new CodeDescription
                                     {
                                         Code = udm.Codigo,
                                         Description = udm.Descripcion,
                                         SelectedObject = udm
                                     };
                    }
                    break;
                case "TipoPresupuesto":
                    var tipoPresupuesto = GrdMgr.GetSelectedObject() as TipoPresupuesto;
                    if (tipoPresupuesto != null)
                    {
                        result = new CodeDescription
                                     {
                                         Code = tipoPresupuesto.Codigo,
                                         Description = tipoPresupuesto.Descripcion,
                                         SelectedObject = tipoPresupuesto
                                     };
                    }
                    break;
                case "MaestroPrecios":
                    var maestroPrecios = GrdMgr.GetSelectedObject() as MaestroPrecios;
                    if (maestroPrecios != null)
                    {
                        // Price masters use IdBaseDatos as their Code.
                        result = new CodeDescription
                        {
                            Code = maestroPrecios.IdBaseDatos,
                            Description = maestroPrecios.Descripcion,
                            SelectedObject = maestroPrecios
                        };
                    }
                    break;
                case "RolBCtl":
                    var rolBCtl = GrdMgr.GetSelectedObject() as RolBCtl;
                    if (rolBCtl != null)
                    {
                        result = new CodeDescription
                        {
                            Code = rolBCtl.Codigo,
                            Description = rolBCtl.Denominacion,
                            SelectedObject = rolBCtl
                        };
                    }
                    break;
                case "CategoriaTrabajador":
                    var categoriaTrabajador = GrdMgr.GetSelectedObject() as CategoriaTrabajador;
                    if (categoriaTrabajador != null)
                    {
                        // The description for a worker category comes from its Categoria field.
                        result = new CodeDescription
                        {
                            Code = categoriaTrabajador.Codigo,
                            Description = categoriaTrabajador.Categoria,
                            SelectedObject = categoriaTrabajador
                        };
                    }
                    break;
                case "Curso":
                    var curso = GrdMgr.GetSelectedObject() as Curso;
                    if (curso != null)
                    {
                        result = new CodeDescription
                        {
                            Code = curso.Codigo.ToString(),
                            Description = curso.Descripcion,
                            SelectedObject = curso
                        };
                    }
                    break;
                case "ObraBCtl":
                case "ObraBCtlAll":
                    var obraBCtl = GrdMgr.GetSelectedObject() as ObraBCtl;
                    if (obraBCtl != null)
                    {
                        result = new CodeDescription
                        {
                            Code = obraBCtl.Codigo,
                            CodeAlter = obraBCtl.ObrCodM,
                            Description = obraBCtl.Descripcion,
                            SelectedObject = obraBCtl
                        };
                    }
                    break;
                case "Capitulo":
                    var capitulo = GrdMgr.GetSelectedObject() as Capitulo;
                    if (capitulo != null)
                    {
                        result = new CodeDescription
                        {
                            Code = capitulo.Codigo,
                            Description = capitulo.Descripcion,
                            SelectedObject = capitulo
                        };
                    }
                    break;
                case "TiposDocumentosCartera":
                    var tipoDocumentoCartera = GrdMgr.GetSelectedObject() as TiposDocumentosCartera;
                    if (tipoDocumentoCartera != null)
                    {
                        // Portfolio document types use TipoFijo as their Code.
                        result = new CodeDescription
                        {
                            Code = tipoDocumentoCartera.TipoFijo,
                            Description = tipoDocumentoCartera.Descripcion,
                            SelectedObject = tipoDocumentoCartera
                        };
                    }

                    break;
                case "Pais":
                    var paises = GrdMgr.GetSelectedObject() as SusPaises;
                    if (paises != null)
                    {
                        result = new CodeDescription
                        {
                            Code = paises.Codigo,
                            Description = paises.Nombre,
                            SelectedObject = paises
                        };
                    }

                    break;
                case "CrmActividades":
                    var crmActividad = GrdMgr.GetSelectedObject() as CRMActividad;
                    if (crmActividad != null)
                    {
                        // CRM activities use IdActividad as text for their Code.
                        result = new CodeDescription
                        {
                            Code = crmActividad.IdActividad.ToString(),
                            Description = crmActividad.Descripcion,
                            SelectedObject = crmActividad
                        };
                    }
                    break;
                case "CrmContacto":
                    var crmContacto = GrdMgr.GetSelectedObject() as CrmContacto;
                    if (crmContacto != null)
                    {
                        result = new CodeDescription
                                     {
                                         Code = crmContacto.Codigo.ToString(),
                                         Description =
                                             crmContacto.NombreCompleto,
                                         SelectedObject = crmContacto
                                     };
                    }
                    break;
                case "CrmCuentas":
                    var crmCuentas = GrdMgr.GetSelectedObject() as CrmCuentas;
                    if (crmCuentas != null)
                    {
                        result = new CodeDescription
                        {
                            Code = crmCuentas.Codigo.ToString(),
                            Description = crmCuentas.Nombre,
                            SelectedObject = crmCuentas
                        };
                    }
                    break;
                case "Usuario":
                    var usuario = GrdMgr.GetSelectedObject() as UsuarioBCtl;
                    if (usuario != null)
                    {
                        // Users have no description field mapped, so Description is set to an
                        // empty string.
                        result = new CodeDescription
                        {
                            Code = usuario.Codigo,
                            Description = string.Empty,
                            SelectedObject = usuario
                        };
                    }
                    break;
                case "CrmOportunidades":
                    var crmOportunidades = GrdMgr.GetSelectedObject() as CrmOportunidades;
                    if (crmOportunidades != null)
                    {
                        result = new CodeDescription
                        {
                            Code = crmOportunidades.IdOportunidad.ToString(),
                            Description = crmOportunidades.Nombre,
                            SelectedObject = crmOportunidades
                        };
                    }
                    break;
                case "AlmArticulo":
                case "AlmArticulo_Stockeable":
                case "AlmArticulo_ConStockEnOrigen":
                case "AlmArticulo_ConEntradaEnOrigen":
                    var articulo = GrdMgr.GetSelectedObject() as AlmArticulo;
                    if (articulo != null)
                    {
                        // For every article kind, Code is the numeric IdArticulo as text and
                        // CodeAlter is the article's Codigo.
                        result = new CodeDescription
                        {
                            Code = articulo.IdArticulo.ToString(),
                            CodeAlter = articulo.Codigo,
                            Description = articulo.Nombre,
                            SelectedObject = articulo
                        };
                    }
                    break;
                case "PedidoDeCompraTipo":
                    var pedCompra = GrdMgr.GetSelectedObject() as PedidoDeCompraTipo;
                    if (pedCompra != null)
                    {
                        result = new CodeDescription
                        {
                            Code = pedCompra.Codigo.ToString(),
                            Description = pedCompra.Nombre,
                            SelectedObject = pedCompra
                        };
                    }
                    break;
                case "CompraTipo":
                    var compra = GrdMgr.GetSelectedObject() as CompraTipo;
                    if (compra != null)
                    {
                        result = new CodeDescription
                        {
                            Code = compra.Codigo.ToString(),
                            Description = compra.Nombre,
                            SelectedObject = compra
                        };
                    }
                    break;
            }

            // Whatever each case put in SelectedObject is overwritten with the grid's current
            // selection. Every non-null result therefore carries the selected record, including
            // Moneda, Trabajador, Proveedor, Cliente and Forma de Pago, whose cases set it to
            // null.
            if (result != null)
            {
                result.SelectedObject = GrdMgr.GetSelectedObject();
            }

            return result;
        }

        /// <summary>
        /// Holds the server-supplied row positions for AlmArticulo_ConStockEnOrigen. It is replaced
        /// on each count reply that carries positions and is read only in that same branch.
        /// </summary>
        List<int> posiciones;

        /// <summary>
        /// Sets ImagenSituacion on an opportunity from its Clasificacion, using case-sensitive
        /// matching against "Cold", "Warm" and "Hot". Any other value, or an object that is not a
        /// CrmOportunidades, leaves the object unchanged. Errors are reported rather than thrown.
        /// </summary>
        public void getImageSource(object bo)
        {
            try
            {
                if (bo != null && bo is CrmOportunidades)
                {
                    // Each classification maps to a PNG resource path inside the SolnoRen
                    // assembly; a new classification needs both a case here and a matching image.
                    switch (((CrmOportunidades)bo).Clasificacion)
                    {
                        case "Cold":
                            ((CrmOportunidades)bo).ImagenSituacion = @"/SolnoRen;component/Imagenes/CRM/Oportunidades/Cold.png";
                            break;
                        case "Warm":

                            ((CrmOportunidades)bo).ImagenSituacion = @"/SolnoRen;component/Imagenes/CRM/Oportunidades/Warm.png";
                            break;
                        case "Hot":
                            ((CrmOportunidades)bo).ImagenSituacion = @"/SolnoRen;component/Imagenes/CRM/Oportunidades/Hot.png";
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        #endregion
    }
}
