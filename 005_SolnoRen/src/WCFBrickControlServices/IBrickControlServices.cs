using System;
using System.Collections.Generic;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.SysConfiguration;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.WebBrickPoints;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;

namespace WCFBrickControlServices
{
    /// <summary>
    /// Contrato del servicio de BrickControl: un par Begin/End por cada operación que llama el cliente,
    /// con los tipos que le pasan y leen sus llamadas.
    /// </summary>
    [ServiceContract]
    public interface IBrickControlServices
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginActualizarEnlaceUnitario(NodoAnalisisGlobal nodoAnalisisGlobaActivo, string codigoUnitario, AsyncCallback callback, object asyncState);
        bool EndActualizarEnlaceUnitario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginActualizarMedicionesCertificacion(MedicionCertificacion elementoMedicionCertificacion, AsyncCallback callback, object asyncState);
        void EndActualizarMedicionesCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginActualizarMedicionesProduccion(MedicionProduccion elementoMedicionProduccion, AsyncCallback callback, object asyncState);
        void EndActualizarMedicionesProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionCertificacionByPorcentaje(MedicionCertificacion elementoMedicionCertificacion, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionCertificacionByPorcentaje(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionesCertificacionByPorcentaje(string obra, string presupuesto, int arg2, decimal porcentaje, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionesCertificacionByPorcentaje(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionesCertificacionByPorcentajeNivelActual(string obra, string presupuesto, int arg2, decimal porcentaje, string codigo, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionesCertificacionByPorcentajeNivelActual(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionesCertificacionByPorcentajeNivelActualeInferiores(string obra, string presupuesto, int arg2, decimal porcentaje, string codigo, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionesCertificacionByPorcentajeNivelActualeInferiores(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionesProduccionByPorcentaje(string obra, string presupuesto, DateTime arg2, decimal porcentaje, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionesProduccionByPorcentaje(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionesProduccionByPorcentajeNivelActual(string obra, string presupuesto, DateTime arg2, decimal porcentaje, string codigo, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionesProduccionByPorcentajeNivelActual(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionesProduccionByPorcentajeNivelActualeInferiores(string obra, string presupuesto, DateTime arg2, decimal porcentaje, string codigo, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionesProduccionByPorcentajeNivelActualeInferiores(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteMedicionProduccionByPorcentaje(MedicionProduccion elementoMedicionProduccion, AsyncCallback callback, object asyncState);
        void EndAjusteMedicionProduccionByPorcentaje(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAjusteTotalPresupuesto(NodoPresupuesto nodoPadre, decimal porcentaje, AsyncCallback callback, object asyncState);
        void EndAjusteTotalPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAnticipoConDeduccionesYaAplicadas(string empresa, int codProveedor, string anticipoCodigo, AsyncCallback callback, object asyncState);
        bool EndAnticipoConDeduccionesYaAplicadas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAnticiposConcedidosRelacionadosEmpresaProveedorMonedaOrigen(string empresa, int codProveedor, string monedaOrigen, CulturaInfo cultura, AsyncCallback callback, object asyncState);
        Dictionary<string,string> EndAnticiposConcedidosRelacionadosEmpresaProveedorMonedaOrigen(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAplicarConceptosPorcentuales(string codProyecto, string codPresupuesto, AsyncCallback callback, object asyncState);
        BusinessResult EndAplicarConceptosPorcentuales(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAplicarConceptosPorcentualesEnTareas(string codProyecto, string codPresupuesto, BusinessContainer<Descompuesto> tareas, AsyncCallback callback, object asyncState);
        BusinessResult EndAplicarConceptosPorcentualesEnTareas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginBloquearFacturaDeCompra(string empresaCodigo, string arg1, int proveedorCodigo, string facturaNumero, DateTime? facturaFecha, DateTime fechaBloqueo, AsyncCallback callback, object asyncState);
        void EndBloquearFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginBloquearFacturaDeVenta(string empresaProyecto, string obra, long certificacion, DateTime fechaBloqueo, AsyncCallback callback, object asyncState);
        void EndBloquearFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCalcularImpuestosFacturaRecepcion(FacturaDeCompra facturaDeCompra, AsyncCallback callback, object asyncState);
        BusinessReadResult<ImpuestoFactura> EndCalcularImpuestosFacturaRecepcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCambiarTarea(NodoPresupuesto nodo, BusinessObject nuevaTarea, AsyncCallback callback, object asyncState);
        bool EndCambiarTarea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCheckVATNumber(string country, string vatNumber, AsyncCallback callback, object asyncState);
        bool EndCheckVATNumber(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCompleteNodoParteTrabajador(NodoParteTrabajador nodoActivo, AsyncCallback callback, object asyncState);
        NodoParteTrabajador EndCompleteNodoParteTrabajador(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginComprarTarjetaDePuntosEnPaypal(string arg0, string arg1, WebBPointsPrecios webBPointPrecio, string descripcionTarjetaPuntos, object cantidad, string idioma, string arg6, AsyncCallback callback, object asyncState);
        string[] EndComprarTarjetaDePuntosEnPaypal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCopiarNodosPresupuesto(NodoPresupuesto nodoPadre, List<NodoPresupuesto> nodos, int digitosCantidad, int digitosPCosto, int digitosPVenta, string newCodigo, bool lineasMedicion, AsyncCallback callback, object asyncState);
        ResultadoCopia EndCopiarNodosPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCopiarNodosPresupuestoSinDescomposicion(NodoPresupuesto nodoPadre, List<NodoPresupuesto> nodos, int digitosCantidad, int digitosPCosto, int digitosPVenta, bool conPrecios, bool lineasMedicion, AsyncCallback callback, object asyncState);
        ResultadoCopia EndCopiarNodosPresupuestoSinDescomposicion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCopiarVersionPlanning(PlanningVersiones parVersion, AsyncCallback callback, object asyncState);
        BusinessResult EndCopiarVersionPlanning(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BegincountAcopiodeNecesidades(string selectedObra, string presuCod, string capituloCod, string descompuestoCod, int contratoCod, string filtro, AsyncCallback callback, object asyncState);
        int EndcountAcopiodeNecesidades(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountActividadesMotivosCompletadoByFiltroAndAlcanceAndEstado(string filtro, bool aplicarAlcance, string alcance, bool estado, AsyncCallback callback, object asyncState);
        int EndCountActividadesMotivosCompletadoByFiltroAndAlcanceAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountActividadesTiposByFiltroAndAlcanceAndEstado(string filtro, bool aplicarAlcance, string alcance, bool estado, AsyncCallback callback, object asyncState);
        int EndCountActividadesTiposByFiltroAndAlcanceAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAllEmpresaBCtl(string filtro, AsyncCallback callback, object asyncState);
        int EndCountAllEmpresaBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAlmacenInfoByFilters(string filtroAlmacenes, bool conMovimetos, string almacenEmpresa, string arg3, string codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmacenInfo> EndCountAlmacenInfoByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAlmacenStockByFilter(AlmacenInfo almacenInfoSeleccionado, string filtro, string arg2, DateTime date, DateTime date4, long familia, long familiaSub, long claseGeneral, long claseGeneralSub, long clasificacion, long clasificacionSub, AsyncCallback callback, object asyncState);
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAlmacenStockByFilter(AlmacenInfo almacenSeleccionado, string arg1, string arg2, DateTime date, DateTime date4, int arg5, int arg6, int arg7, int arg8, int arg9, int arg10, int arg11, AsyncCallback callback, object asyncState);
        BusinessReadResult<ArticuloStockInfo> EndCountAlmacenStockByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAlmArticuloByAlmacenStock(string filtro, DateTime fechaUtc, string nAlmacenIdAlmacenOrigen, string nAlmacenCodigoAlmacenOrigen, string almacenEmpresa, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndCountAlmArticuloByAlmacenStock(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAlmArticuloByCentroCosto(string filtro, string pNombreArticuloCodigo, string pNombreCentroCosteCodigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndCountAlmArticuloByCentroCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountAlmArticuloByFilter(string filtro, long arg1, long arg2, long arg3, long arg4, bool activo, string stockeable, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndCountAlmArticuloByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountArticulosClase1ByFiltroAndEstado(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1> EndCountArticulosClase1ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountArticulosClase1SubByFiltroAndEstado(string filtro, long clase, bool tipoSel, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1Sub> EndCountArticulosClase1SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountArticulosFamiliasByFiltroAndEstado(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamilia> EndCountArticulosFamiliasByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountArticulosFamiliasSubByFiltroAndEstado(string filtro, long clase, bool tipoSel, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamiliaSub> EndCountArticulosFamiliasSubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCapitulosByFilterObraAndPres(string filtro, string selectedObra, string presuCod, AsyncCallback callback, object asyncState);
        int EndCountCapitulosByFilterObraAndPres(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCategoriaTrabajador(string filtro, AsyncCallback callback, object asyncState);
        int EndCountCategoriaTrabajador(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountClaseGeneralByFiltroAndEstado(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneral> EndCountClaseGeneralByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountClaseGeneralSubByFiltroAndEstado(string filtro, long clase, bool tipoSel, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneralSub> EndCountClaseGeneralSubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountClientesBCtlByFiltro(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string arg4, List<string> listaParametrosTags, AsyncCallback callback, object asyncState);
        int EndCountClientesBCtlByFiltro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountClienteTercerosBCtl(string textBoxSearchText, string arg1, List<string> listaParametrosTags, AsyncCallback callback, object asyncState);
        int EndCountClienteTercerosBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCodigoPostal(long regicod, string arg1, AsyncCallback callback, object asyncState);
        int EndCountCodigoPostal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountContactosClase1ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountContactosClase1ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountContactosClase1SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountContactosClase1SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCRMActividadByFilter(string filtro, AsyncCallback callback, object asyncState);
        int EndCountCRMActividadByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCrmCuentasContactosByOportunidad(string textBoxSearchText, long idOportunidad, long idOportunidadVersion, AsyncCallback callback, object asyncState);
        int EndCountCrmCuentasContactosByOportunidad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCrmOportunidadesByFiltroAndEstado(string filtro, bool arg1, AsyncCallback callback, object asyncState);
        int EndCountCrmOportunidadesByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCrmOportunidadesEstadosByFilterAndEstado(string textBoxSearchText, bool estado, AsyncCallback callback, object asyncState);
        int EndCountCrmOportunidadesEstadosByFilterAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCrmOportunidadVersiones(string textBoxSearchText, long idOportunidad, AsyncCallback callback, object asyncState);
        int EndCountCrmOportunidadVersiones(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCrmOrigenDatosByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountCrmOrigenDatosByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCuentasClase1ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountCuentasClase1ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCuentasClase1SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountCuentasClase1SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCuentasClase2ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountCuentasClase2ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCuentasClase2SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountCuentasClase2SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCuentasTipoByFiltroAndEstado(string filtro, bool status, AsyncCallback callback, object asyncState);
        int EndCountCuentasTipoByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountCurso(string textBoxSearchText, AsyncCallback callback, object asyncState);
        int EndCountCurso(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountDelegacionesByEmpresa(string filtro, string arg1, AsyncCallback callback, object asyncState);
        int EndCountDelegacionesByEmpresa(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountDescompuestoPreciosByFilter(string bdprecios, string moneda, string filtro, AsyncCallback callback, object asyncState);
        int EndCountDescompuestoPreciosByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountDescompuestoPreciosByFilterByBd(string bdprecios, string filtro, AsyncCallback callback, object asyncState);
        int EndCountDescompuestoPreciosByFilterByBd(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountDescompuestosByCapituloFilter(string selectedObra, string presuCod, string capituloCod, string filtro, AsyncCallback callback, object asyncState);
        int EndCountDescompuestosByCapituloFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountDescompuestosByFilter(string obra, string presupuesto, string filtro, AsyncCallback callback, object asyncState);
        int EndCountDescompuestosByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountDescompuestosByFilterObraPresCap(string filtro, string selectedObra, string presuCod, string capituloCod, AsyncCallback callback, object asyncState);
        int EndCountDescompuestosByFilterObraPresCap(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountEmpresaBCtl(string textBoxSearchText, string codigo, string arg2, AsyncCallback callback, object asyncState);
        int EndCountEmpresaBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountEmpresaBCtlByFiltro(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string arg4, string arg5, AsyncCallback callback, object asyncState);
        int EndCountEmpresaBCtlByFiltro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountFacturasVentaGlobales(string codigoEmpresa, string codigoSerie, long arg2, string codigoCliente, DateTime startDate, DateTime endDate, string codigoMoneda, string referencia, string obra, string codigo, AsyncCallback callback, object asyncState);
        int EndCountFacturasVentaGlobales(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountFormacion(string textBoxSearchText, AsyncCallback callback, object asyncState);
        int EndCountFormacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountFormaDePago(string filtro, AsyncCallback callback, object asyncState);
        int EndCountFormaDePago(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountIdioma(string filtro, AsyncCallback callback, object asyncState);
        int EndCountIdioma(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountIdiomasByFiltroAndEstado(string filtro, bool tipoEstado, AsyncCallback callback, object asyncState);
        BusinessReadResult<Idiomas> EndCountIdiomasByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountInfFacturaDeVentaVencimientos(DateTime loteFechaD, DateTime loteFechaH, string codEmpresa, string codCliente, string filtroMoneda, string arg5, string filtroFPago, int selectedEstadoIndex, string tipoBusqueda, AsyncCallback callback, object asyncState);
        int EndCountInfFacturaDeVentaVencimientos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountInfFacturasDeVenta(string filtroE, string filtroC, string filtroMonedaO, string filtroSerie, string arg4, DateTime fechaDesde, DateTime fechaHasta, string tipoBusqueda, string filtroReferencia, AsyncCallback callback, object asyncState);
        int EndCountInfFacturasDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountInformePartesDeTrabajo(DateTime iniD, DateTime iniH, string filtro, string tipoUnidad, string tipoHora, string cCosto, string filtroCosto, string tipoBusqueda, AsyncCallback callback, object asyncState);
        int EndCountInformePartesDeTrabajo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountInventarioAjusteClasificacionByFilter(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<InventarioAjusteClasificacion> EndCountInventarioAjusteClasificacionByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountInventarioArticuloByFilters(string codEmpresa, string tipoAlmacen, string idAlmacen, DateTime fecha, long idInventario, string filtro, bool conAjusteDeStock, bool movimientosNoIncluidos, long familia, long familiaSub, long claseGeneral, long claseGeneralSub, long clasificacion, long clasificacionSub, AsyncCallback callback, object asyncState);
        BusinessReadResult<InventarioArticulo> EndCountInventarioArticuloByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountInventarioByFilters(string tipo, string codAlmacen, string codEmpresa, string filtro, DateTime fechaDesde, DateTime fechaHasta, string arg6, bool movimientosNoIncluidos, AsyncCallback callback, object asyncState);
        BusinessReadResult<Inventario> EndCountInventarioByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountMaestroPrecios(string filtro, AsyncCallback callback, object asyncState);
        int EndCountMaestroPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountMedicionCertificacion(string obra, string presuCod, string filtro, AsyncCallback callback, object asyncState);
        int EndCountMedicionCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountMedicionesCertificacionCabByObraPresupuesto(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        int EndCountMedicionesCertificacionCabByObraPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountMedicionesProduccionCabByObraPresupuesto(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        int EndCountMedicionesProduccionCabByObraPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountMoneda(string filtro, AsyncCallback callback, object asyncState);
        int EndCountMoneda(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountMonedaConfiguracion(string codigo, string arg1, AsyncCallback callback, object asyncState);
        int EndCountMonedaConfiguracion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountNodosFacturaCompra(DateTime fD, DateTime fH, string codEmpr, string codProv, string filtroMonedaO, string codigo, string tipoBusqueda, AsyncCallback callback, object asyncState);
        int EndCountNodosFacturaCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountNodosFacturaCompraVencimiento(DateTime fromDate, DateTime toDate, string filtroEmpresa, string filtroProv, string filtroMoneda, string arg5, string filtroFPago, int selectedEstadoIndex, string tipoBusqueda, bool datosAnticipos, bool cargarSoloDatosAnticipos, AsyncCallback callback, object asyncState);
        int EndCountNodosFacturaCompraVencimiento(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountNodosResultadoProyecto(DateTime tmpDesde, DateTime tmpHasta, string filtroProyecto, string filtroNaturaleza, bool filtroAlmacenProyecto, bool filtroPartesTrabajo, bool filtroTraspasosMateriales, bool filtroRecepcionMaterialesNF, bool filtroCertificacionProyectoNF, bool filtroAsignacionCompleta, string arg10, int arg11, int arg12, AsyncCallback callback, object asyncState);
        int EndCountNodosResultadoProyecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountObrasBCtlByFiltro(string filtro, AsyncCallback callback, object asyncState);
        int EndCountObrasBCtlByFiltro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountObrasBCtlByFiltroAndEstado(string filtro, string arg1, List<string> listaParametrosTags, string userName, AsyncCallback callback, object asyncState);
        int EndCountObrasBCtlByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountObrasBCtlByUsuario(string filtro, AsyncCallback callback, object asyncState);
        int EndCountObrasBCtlByUsuario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountObrasBCtlPlanificacion(string textBoxSearchText, string arg1, List<string> listaParametrosTags, string userName, string arg4, AsyncCallback callback, object asyncState);
        int EndCountObrasBCtlPlanificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountObraTipo(string textBoxSearchText, bool estado, AsyncCallback callback, object asyncState);
        int EndCountObraTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountObraTipoSubByFiltroAndEstado(string filtro, int obraTipo, bool estado, AsyncCallback callback, object asyncState);
        int EndCountObraTipoSubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase1ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase1ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase1SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase1SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase2ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase2ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase2SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase2SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase3ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase3ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase3SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase3SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase4ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase4ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase4SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase4SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase5ByFiltroAndEstado(string filtro, bool activo, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase5ByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountOportunidadesClase5SubByFiltroAndEstado(string filtro, long clase, bool estadoActivos, AsyncCallback callback, object asyncState);
        int EndCountOportunidadesClase5SubByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountPais(string arg0, AsyncCallback callback, object asyncState);
        int EndCountPais(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountParteTrabajadorBCtlAgrupado(DateTime dt, DateTime dt2, ParteTrabajadorBCtl parteTrab, string cCosto, AsyncCallback callback, object asyncState);
        int EndCountParteTrabajadorBCtlAgrupado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountPlanningVersionesByObra(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessReadResult<PlanningVersiones> EndCountPlanningVersionesByObra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountPlantillasWordGeneral(string tipo, string idioma, string searchText, AsyncCallback callback, object asyncState);
        int EndCountPlantillasWordGeneral(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountPlantillasWordPersonalizadas(string tipo, string idioma, string searchText, AsyncCallback callback, object asyncState);
        int EndCountPlantillasWordPersonalizadas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountProveedorBCtl(string textBoxSearchText, string arg1, List<string> listaParametrosTags, AsyncCallback callback, object asyncState);
        int EndCountProveedorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountProveedorBCtlByFiltro(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string arg4, List<string> listaParametrosTags, AsyncCallback callback, object asyncState);
        int EndCountProveedorBCtlByFiltro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountProvincias(string codigo, string arg1, AsyncCallback callback, object asyncState);
        int EndCountProvincias(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountProyectosByFiltrosAndEstado(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string codCli, string codEmp, string arg6, List<string> listaParametrosTags, string userName, string tipoBusqueda, AsyncCallback callback, object asyncState);
        int EndCountProyectosByFiltrosAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountRolBCtl(string filtro, AsyncCallback callback, object asyncState);
        int EndCountRolBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountSituacionFamiliar(string textBoxSearchText, AsyncCallback callback, object asyncState);
        int EndCountSituacionFamiliar(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountSusPaisesByFilter(string filtro, AsyncCallback callback, object asyncState);
        int EndCountSusPaisesByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTagsTiposValoresByEntidadTipo(string textBoxSearchText, string entidad, long idTagTipo, AsyncCallback callback, object asyncState);
        int EndCountTagsTiposValoresByEntidadTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BegincountTipoArchivoByFilter(string textBoxSearchText, AsyncCallback callback, object asyncState);
        int EndcountTipoArchivoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTipoCambioByFilterAndPagination(string filtroMonBase, string filtroMonExtr, DateTime filtroFechaD, DateTime filtroFechaH, AsyncCallback callback, object asyncState);
        int EndCountTipoCambioByFilterAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTipoIva(string filtro, AsyncCallback callback, object asyncState);
        int EndCountTipoIva(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTipoPresupuestos(string filtro, AsyncCallback callback, object asyncState);
        int EndCountTipoPresupuestos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTiposDocumentosCartera(string filtro, AsyncCallback callback, object asyncState);
        int EndCountTiposDocumentosCartera(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTrabajadorBCtlByFiltro(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string codigo, string filtroEstado, string filtroCategoria, string filtroEmpresa, AsyncCallback callback, object asyncState);
        int EndCountTrabajadorBCtlByFiltro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTrabajadorBCtlByFiltroAndEstado(string filtro, string tipoBusqueda, string userName, AsyncCallback callback, object asyncState);
        int EndCountTrabajadorBCtlByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountTraspasoDeMaterialByFilter(long arg0, long arg1, long arg2, DateTime dtDesde, DateTime dtHasta, string arg5, string[] arg6, string arg7, string[] arg8, bool validarNivelImputacion, AsyncCallback callback, object asyncState);
        BusinessReadResult<TraspasoDeMaterial> EndCountTraspasoDeMaterialByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountUnidadDeMedida(string filtro, AsyncCallback callback, object asyncState);
        int EndCountUnidadDeMedida(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountUnitarioPreciosByFilter(string moneda, string filtro, AsyncCallback callback, object asyncState);
        int EndCountUnitarioPreciosByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountUnitarioPreciosByFilterByBd(string bdprecios, string filtro, AsyncCallback callback, object asyncState);
        int EndCountUnitarioPreciosByFilterByBd(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountUnitariosByFilter(string obra, string presupuesto, string filtro, AsyncCallback callback, object asyncState);
        int EndCountUnitariosByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountUsuarioBCtl(string filtro, AsyncCallback callback, object asyncState);
        int EndCountUsuarioBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCountUsuariosBCtlByFiltro(string filtroEmp, string filtroObra, string filtroRol, AsyncCallback callback, object asyncState);
        int EndCountUsuariosBCtlByFiltro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCrearVersion(CrmOportunidades objCRMOportunidad, AsyncCallback callback, object asyncState);
        CrmOportunidades EndCrearVersion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCreateNodoPresupuestoRaiz(string obra, string presupuesto, string idBaseDatos, bool arg3, AsyncCallback callback, object asyncState);
        NodoPresupuesto EndCreateNodoPresupuestoRaiz(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCreateServerDirectory(string directoryName, AsyncCallback callback, object asyncState);
        void EndCreateServerDirectory(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDatosAnticipoRelacionado(string empresa, int codProveedor, string monedaOrigen, string anticipoCodigo, CulturaInfo cultura, AsyncCallback callback, object asyncState);
        List<string> EndDatosAnticipoRelacionado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteAlmArticulo(long idArticulo, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteAlmArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteClienteTercerosBCtl(ClienteTercerosBCtl objClienteTerceroBCtl, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteClienteTercerosBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCRMActividad(long idActividad, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteCRMActividad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCrmContacto(CrmContacto objCRMContacto, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteCrmContacto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCrmCuentas(CrmCuentas objCRMCuenta, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteCrmCuentas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCrmOportunidades(CrmOportunidades objCRMOportunidad, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteCrmOportunidades(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCrmOportunidadVersiones(long idOportunidad, AsyncCallback callback, object asyncState);
        void EndDeleteCrmOportunidadVersiones(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteEmpresaBCtl(EmpresaBCtl empresaBCtl, AsyncCallback callback, object asyncState);
        void EndDeleteEmpresaBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteFactCertDeProyecto(string obra, string presupuesto, int certificacion, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteFactCertDeProyecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteFacturaDeCompra(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura, string tipoFactura, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteFacturaDeVenta(FacturaDeVenta facturaDeVentaInicial, AsyncCallback callback, object asyncState);
        void EndDeleteFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteHojaFinalCertificacion(string obra, string presupuesto, int arg2, AsyncCallback callback, object asyncState);
        void EndDeleteHojaFinalCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteInventario(Inventario inventario, AsyncCallback callback, object asyncState);
        BusinessResult EndDeleteInventario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteMaestroPreciosAndHijos(MaestroPrecios nodoSel, AsyncCallback callback, object asyncState);
        void EndDeleteMaestroPreciosAndHijos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BegindeleteObraBCtl(ObraBCtl objObraBCtl, AsyncCallback callback, object asyncState);
        void EnddeleteObraBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeletePedidoDeCompra(string codEmpresa, string tipoDocumento, long nroCorrelativo, AsyncCallback callback, object asyncState);
        BusinessResult EndDeletePedidoDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeletePlanningVersiones(string obra, string presupuesto, long idVersion, AsyncCallback callback, object asyncState);
        BusinessResult EndDeletePlanningVersiones(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BegindeleteProveedorBCtl(ProveedorBCtl objProveedorBCtl, AsyncCallback callback, object asyncState);
        void EnddeleteProveedorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteRolBCtl(RolBCtl rol, AsyncCallback callback, object asyncState);
        void EndDeleteRolBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteTrabajadorBCtl(TrabajadorBCtl trabajadorBCtl, AsyncCallback callback, object asyncState);
        void EndDeleteTrabajadorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteTraspasoDeMaterial(long idTraspaso, AsyncCallback callback, object asyncState);
        void EndDeleteTraspasoDeMaterial(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDesbloquearFacturaDeCompra(string empresaCodigo, string arg1, int proveedorCodigo, string facturaNumero, DateTime? facturaFecha, DateTime fechaBloqueo, AsyncCallback callback, object asyncState);
        void EndDesbloquearFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDesbloquearFacturaDeVenta(string empresaProyecto, string obra, long certificacion, DateTime fechaBloqueo, AsyncCallback callback, object asyncState);
        void EndDesbloquearFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeshacerRecepcionPCompra(List<FacturaDeCompraLinea> factLinList, AsyncCallback callback, object asyncState);
        BusinessResult EndDeshacerRecepcionPCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginEjecutarPlantillaPresupuestoConPrecios(string arg0, string arg1, ConvertFileFormat format, ActionOnReturnReport action, AsyncCallback callback, object asyncState);
        PlantillaWordReportDTO EndEjecutarPlantillaPresupuestoConPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginEliminarMedicionesCertificacion(string obra, string presupuesto, int certificacion, AsyncCallback callback, object asyncState);
        void EndEliminarMedicionesCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginEliminarMedicionesProduccion(string obra, string presupuesto, DateTime medicionProduccion, AsyncCallback callback, object asyncState);
        void EndEliminarMedicionesProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginEsValidaMedicionProduccion(string obra, string presupuesto, DateTime? medicionProduccion, AsyncCallback callback, object asyncState);
        bool EndEsValidaMedicionProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExisteAnticipoEmpresaProveedorCodigoAnticipo(string empresa, string tipoDocumento, int codProveedor, string nroFactura, string codigoDeAnticipo, AsyncCallback callback, object asyncState);
        bool EndExisteAnticipoEmpresaProveedorCodigoAnticipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExisteCodigoCuenta(string codigoUsuario, long codigo, AsyncCallback callback, object asyncState);
        bool EndExisteCodigoCuenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsAlmArticulo(long idArticulo, string codigo, AsyncCallback callback, object asyncState);
        bool EndExistsAlmArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsAprobacionesByEmpresaUsuarioAndTipoDocumento(string arg0, string arg1, AsyncCallback callback, object asyncState);
        bool EndExistsAprobacionesByEmpresaUsuarioAndTipoDocumento(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsClienteGenerico(AsyncCallback callback, object asyncState);
        bool EndExistsClienteGenerico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsCrmOportunidadesAsociadas(long idOportunidad, long idOportunidadAsociada, AsyncCallback callback, object asyncState);
        bool EndExistsCrmOportunidadesAsociadas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsFacturaDeCompra(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime arg4, AsyncCallback callback, object asyncState);
        bool EndExistsFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsFacturaDeCompraVencimientoPago(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura, string tipoFactura, AsyncCallback callback, object asyncState);
        bool EndExistsFacturaDeCompraVencimientoPago(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsFacturaDeRecepcion(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime arg4, AsyncCallback callback, object asyncState);
        bool EndExistsFacturaDeRecepcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsFacturaDeVenta(string empresa, string obra, long certificacion, AsyncCallback callback, object asyncState);
        bool EndExistsFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsFacturaDeVentaVencimientoPago(FacturaDeVenta facturaDeVenta, AsyncCallback callback, object asyncState);
        bool EndExistsFacturaDeVentaVencimientoPago(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginexistsIdentificadorFiscalCliente(string dni, string codigo, AsyncCallback callback, object asyncState);
        bool EndexistsIdentificadorFiscalCliente(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsIdentificadorFiscalEmpresa(EmpresaBCtl empresaBCtl, AsyncCallback callback, object asyncState);
        bool EndExistsIdentificadorFiscalEmpresa(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginexistsIdentificadorFiscalProveedor(string dni, int codigo, AsyncCallback callback, object asyncState);
        bool EndexistsIdentificadorFiscalProveedor(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginexistsIdFiscalTrabajador(string dni, int orden, AsyncCallback callback, object asyncState);
        bool EndexistsIdFiscalTrabajador(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsInventarioArticuloConStock(long idArticulo, AsyncCallback callback, object asyncState);
        bool EndExistsInventarioArticuloConStock(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsMedicionProduccionCabecera(string obra, string presupuesto, DateTime? medicionProduccion, AsyncCallback callback, object asyncState);
        bool EndExistsMedicionProduccionCabecera(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsNewCodeCliente(string cltCodM, string codigo, AsyncCallback callback, object asyncState);
        bool EndExistsNewCodeCliente(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsNewCodeEmpresa(string empCodM, string codEmpresa, AsyncCallback callback, object asyncState);
        bool EndExistsNewCodeEmpresa(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsNewCodeObra(string obrCodM, string codigo, AsyncCallback callback, object asyncState);
        bool EndExistsNewCodeObra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsNewCodeProveedor(string prrCodM, int codigo, AsyncCallback callback, object asyncState);
        bool EndExistsNewCodeProveedor(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsNewCodeTrabajador(string traOrdenM, int orden, AsyncCallback callback, object asyncState);
        bool EndExistsNewCodeTrabajador(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginexistsNroSeguridadSocial(string nroSeguridadSocial, int orden, AsyncCallback callback, object asyncState);
        bool EndexistsNroSeguridadSocial(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsPedidoDeCompra(string codEmpresa, string tipoDocumento, long nroCorrelativo, string numero, AsyncCallback callback, object asyncState);
        bool EndExistsPedidoDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsPedidoDeCompraAmpliacion(string empresa, string tipoDocumento, long numero, AsyncCallback callback, object asyncState);
        bool EndExistsPedidoDeCompraAmpliacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsProveedorGenerico(AsyncCallback callback, object asyncState);
        bool EndExistsProveedorGenerico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsRolBCtl(string codigo, AsyncCallback callback, object asyncState);
        bool EndExistsRolBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExistsUserInOtherWebRegistro(string emailNueva, string regID, AsyncCallback callback, object asyncState);
        bool EndExistsUserInOtherWebRegistro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarCertificacionBC3(string obra, string presupuesto, int certificacion, DateTime medicionCertificacionFecha, AsyncCallback callback, object asyncState);
        string EndExportarCertificacionBC3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarExcel(string arg0, string arg1, AsyncCallback callback, object asyncState);
        string EndExportarExcel(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarExcelBBDDPrecios(string arg0, string idBBDDPrecios, AsyncCallback callback, object asyncState);
        string EndExportarExcelBBDDPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarExcelPresupuesto(string arg0, string projectId, string estimateId, string tipoInforme, bool capitulos, bool unidadesObra, bool subdescompuestos, bool unitarios, bool descripcionesLargasUnidadesObra, bool descripcionesLargasSubdescompuestos, bool descripcionesLargasUnitarios, bool lineasMedicion, string costoOVenta, bool formulasExcel, bool datosExternos, AsyncCallback callback, object asyncState);
        string EndExportarExcelPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarMaestroPreciosBC3(string idBaseDatos, AsyncCallback callback, object asyncState);
        string EndExportarMaestroPreciosBC3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarPresupuestoBC3(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        string EndExportarPresupuestoBC3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginExportarPresupuestoDatatableExcel(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        string EndExportarPresupuestoDatatableExcel(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarCertificacionDeProyectoPorAcumulacion(string codProyecto, string presupuestoCertificacion, int numCert, DateTime fechaCertificacionProyecto, string presupuestoCosto, DateTime fechaAvanceProyecto, bool arg6, bool arg7, AsyncCallback callback, object asyncState);
        List<string> EndGenerarCertificacionDeProyectoPorAcumulacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarFacturacionCertificacion(string obra, string presupuesto, int certificacion, AsyncCallback callback, object asyncState);
        ResultadoOperacion EndGenerarFacturacionCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarInventario(string codEmpresa, string moneda, string tipo, string codAlmacen, DateTime date, string descripcion, string invTipo, bool invInvestigacion, bool articulosSinStock, long idArticuloDesde, long idArticuloHasta, long idFamilia, long idFamiliaSub, long idClase, long idClaseSub, long idClasificacion, long idClasificacionSub, DateTime date2, string codigo, AsyncCallback callback, object asyncState);
        BusinessResult EndGenerarInventario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarVencimientosFacturaCert(string obra, string presupuesto, int certificacion, DateTime facturaDeCertFecha, string formaDePago, decimal importeTotal, AsyncCallback callback, object asyncState);
        BusinessContainer<FacturaDeVentaVencimiento> EndGenerarVencimientosFacturaCert(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarVencimientosFacturaCompra(FacturaDeCompra facturaDeCompra, AsyncCallback callback, object asyncState);
        FacturaDeCompra EndGenerarVencimientosFacturaCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarVencimientosFacturaRecepcion(FacturaDeCompra facturaDeCompra, AsyncCallback callback, object asyncState);
        FacturaDeCompra EndGenerarVencimientosFacturaRecepcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerarVencimientosFacturaVenta(FacturaDeVenta facturaDeVenta, AsyncCallback callback, object asyncState);
        FacturaDeVenta EndGenerarVencimientosFacturaVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGenerateNodosCalculoRecurso(string obra, int nivel, string presupuesto, bool arg3, AsyncCallback callback, object asyncState);
        void EndGenerateNodosCalculoRecurso(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BegingetAcopNece(string codigoObra, string code, AsyncCallback callback, object asyncState);
        AcopiodeNecesidades EndgetAcopNece(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAjusteDiferencia(InventarioArticulo inventarioArticulo, AsyncCallback callback, object asyncState);
        decimal EndGetAjusteDiferencia(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAjusteManual(Dictionary<string, AcopiodeNecesidades> ajusteManual, AsyncCallback callback, object asyncState);
        void EndGetAjusteManual(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAjusteMasivo(decimal arg0, BusinessContainer<AcopiodeNecesidades> objAcopNeceContainer, AsyncCallback callback, object asyncState);
        void EndGetAjusteMasivo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCapitulosCertificacion(string obra, string presupuesto, int numCertif, string codigo, decimal zero, AsyncCallback callback, object asyncState);
        BusinessContainer<CapituloFacturacionCertif> EndGetCapitulosCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCodigoCapituloNivelActualMaximo(Capitulo capituloOrigen, AsyncCallback callback, object asyncState);
        string EndGetCodigoCapituloNivelActualMaximo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCodigoPresupuestoCosto(string obrCod, AsyncCallback callback, object asyncState);
        string EndGetCodigoPresupuestoCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetDefaultCodPostal(string arg0, AsyncCallback callback, object asyncState);
        long EndGetDefaultCodPostal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetDirEntregaDePedido(PedidoDeCompra pedidoDeCompra, AsyncCallback callback, object asyncState);
        string EndGetDirEntregaDePedido(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetExternalProviderData(AsyncCallback callback, object asyncState);
        Dictionary<string,string> EndGetExternalProviderData(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetFormaDePago(string code, AsyncCallback callback, object asyncState);
        FormaDePago EndGetFormaDePago(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetImagenesByObra(string arg0, bool arg1, AsyncCallback callback, object asyncState);
        List<string> EndGetImagenesByObra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetNodoAnalisisCosto(BusinessContainer<ObraBCtl> bcProyestos, DateTime dtpFechaDesdeText, DateTime dtpFechaHastaText, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAnalisisCostos> EndGetNodoAnalisisCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetNodoAnalisisCostoDetalle(NodoAnalisisCostos nodoAnalisisCostosSeleccionado, bool capituloDetalleIsChecked, DateTime dtpFechaDesdeText, DateTime dtpFechaHastaText, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAnalisisCostos> EndGetNodoAnalisisCostoDetalle(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetNodoAnalisisGlobalComplete(NodoAnalisisGlobal nodoAnalisisGlobaActivo, AsyncCallback callback, object asyncState);
        NodoAnalisisGlobal EndGetNodoAnalisisGlobalComplete(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetPrecioCosto(NodoPresupuesto nodoEditPartida, AsyncCallback callback, object asyncState);
        decimal EndGetPrecioCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetPrecioUltimaCompra(long idArticulo, string codMoneda, DateTime fechaFactura, string empresa, int codProveedor, AsyncCallback callback, object asyncState);
        ArticuloPrecioInfo EndGetPrecioUltimaCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRegiCodProvinciasNuevas(BusinessContainer<Provincia> provinciasNuevas, AsyncCallback callback, object asyncState);
        BusinessContainer<Provincia> EndGetRegiCodProvinciasNuevas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetStockArticuloPorAlmacen(long idArticulo, DateTime arg1, bool arg2, bool arg3, string arg4, AsyncCallback callback, object asyncState);
        BusinessReadResult<ArticuloStockInfo> EndGetStockArticuloPorAlmacen(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetTipoDeCambio(string monedaSeleccionada, string monedaLegal, DateTime? facturaFecha, AsyncCallback callback, object asyncState);
        TipoCambio EndGetTipoDeCambio(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetUltimaMedicionCertificacionCabecera(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        MedicionCertificacion EndGetUltimaMedicionCertificacionCabecera(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetUltimaMedicionProduccion(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        MedicionProduccion EndGetUltimaMedicionProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarExcel(string arg0, string path, AsyncCallback callback, object asyncState);
        EstadoImportarExcel EndImportarExcel(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarExcelBBDDPrecios(string path, string idBaseDatos, string codigo, bool bCosto, AsyncCallback callback, object asyncState);
        EstadoImportarExcel EndImportarExcelBBDDPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarExcelPresupuesto(string path, string obra, string presupuesto, string usuario, int digitosCantidad, int digitosImporte, bool isCosto, AsyncCallback callback, object asyncState);
        EstadoImportarExcel EndImportarExcelPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarMaestroPreciosBC3(string path, string idBaseDatos, string codigo, string arg3, AsyncCallback callback, object asyncState);
        EstadoImportarBC3 EndImportarMaestroPreciosBC3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarPresupuestoBC3(string path, string obra, string presupuesto, string capitulo, string usuario, int digitosCantidad, int digitosImporte, bool isCosto, bool isBC3New, bool mantenerDescompuestos, AsyncCallback callback, object asyncState);
        EstadoImportarBC3 EndImportarPresupuestoBC3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarPresupuestoBC3Texto(string texto, string obra, string presupuesto, string capitulo, string usuario, int digitosCantidad, int digitosImporte, bool isCosto, bool isBC3New, bool mantenerDescompuestos, AsyncCallback callback, object asyncState);
        EstadoImportarBC3 EndImportarPresupuestoBC3Texto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImportarPresupuestoDatatableExcel(string path, string obra, string presupuesto, string usuario, int digitosCantidad, int digitosImporte, bool isCosto, AsyncCallback callback, object asyncState);
        EstadoImportarExcel EndImportarPresupuestoDatatableExcel(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirCompraBC(string userName, string arg1, string empresa, string tipoDocumento, int proveedor, string factura, DateTime fechaFactura, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirCompraBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirFacturaCertificacionBC(string userName, string arg1, string obra, string presupuesto, int certificacion, DateTime fecha, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirFacturaCertificacionBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirFacturaDeVentaBC(string userName, string arg1, string empresa, string serie, long numero, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirFacturaDeVentaBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirInformeBC(string arg0, string userName, string[] headers, string[] filtros, int totalCount, DateTime filtroFechaD, DateTime filtroFechaH, AsyncCallback callback, object asyncState);
        string EndImprimirInformeBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirMedicionCertificacionComparativoBC(string userName, string arg1, string obra, string presupuesto, int certificacion, DateTime fecha, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirMedicionCertificacionComparativoBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirMedicionCertificacionConPreciosBC(string userName, string arg1, string obra, string presupuesto, int certificacion, DateTime fecha, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirMedicionCertificacionConPreciosBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirMedicionProduccionConPreciosBC(string userName, string arg1, string obra, string presupuesto, DateTime fecha, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirMedicionProduccionConPreciosBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirPedidoDeCompraBC(string userName, string arg1, string empresa, string tipoDocumento, long numero, PlantillaWord plantilla, CulturaInfo infoCultura, int ampliacionId, AsyncCallback callback, object asyncState);
        string EndImprimirPedidoDeCompraBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirPedidoDeCompraControlSubcontratasBC(string userName, string arg1, string empresa, string tipoDocumento, long numero, PlantillaWord plantilla, DateTime fecha, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirPedidoDeCompraControlSubcontratasBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginImprimirPresupuestoConPreciosBC(string userName, string arg1, string obra, string presupuesto, PlantillaWord plantilla, CulturaInfo infoCultura, AsyncCallback callback, object asyncState);
        string EndImprimirPresupuestoConPreciosBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginIniciarSuscripcionEnPaypal(string suscrKey, string idFiscalNueva, string promocionNueva, string paisSeleccionadoNueva, decimal ivaPorcentajeNueva, decimal ivaValorNueva, SusProductoEdicion productoEdicionNueva, string codigo, long cantUsuariosNueva, decimal valorTotalSuscripcionNueva, bool ahorroNueva, string idioma, bool arg12, AsyncCallback callback, object asyncState);
        string[] EndIniciarSuscripcionEnPaypal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginIsSincronizarPlanning(string obra, string presupuesto, long idVersion, AsyncCallback callback, object asyncState);
        bool EndIsSincronizarPlanning(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginIsValidImputacionDeCosto(string obra, string empresa, AsyncCallback callback, object asyncState);
        bool EndIsValidImputacionDeCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLeerIdiomasActivos(AsyncCallback callback, object asyncState);
        BusinessContainer<IdiomaGen> EndLeerIdiomasActivos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginListPedidoDeCompraAmpliaciones(string empresa, string tipoDocumento, long numeroDocumento, AsyncCallback callback, object asyncState);
        List<int> EndListPedidoDeCompraAmpliaciones(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoginBrickControl(string arg0, string arg1, string clientIPAddress, AsyncCallback callback, object asyncState);
        LoginInfo EndLoginBrickControl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoginByGoogle(string code, string clientIPAddress, AsyncCallback callback, object asyncState);
        LoginInfo EndLoginByGoogle(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoginByMicrosoft(string code, string clientIPAddress, AsyncCallback callback, object asyncState);
        LoginInfo EndLoginByMicrosoft(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginModificarSuscripcionEnPaypal(string suscrKey, string nombreNueva, string emailNueva, string idFiscalNueva, string promocionNueva, string paisSeleccionadoNueva, decimal ivaPorcentajeNueva, decimal ivaValorNueva, SusProductoEdicion productoEdicionNueva, string codigo, long cantUsuariosNueva, decimal valorTotalSuscripcionNueva, bool ahorroNueva, string idioma, AsyncCallback callback, object asyncState);
        string[] EndModificarSuscripcionEnPaypal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginNotificarErroresInternos(string arg0, string arg1, AsyncCallback callback, object asyncState);
        void EndNotificarErroresInternos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginNuevaPruebaGratuita(string username, string password, AsyncCallback callback, object asyncState);
        LoginInfo EndNuevaPruebaGratuita(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginNuevaPruebaGratuitaDesdeHistorico(string username, string password, AsyncCallback callback, object asyncState);
        LoginInfo EndNuevaPruebaGratuitaDesdeHistorico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginNuevaPruebaGratuitaSinLoginPrevio(string username, string password, AsyncCallback callback, object asyncState);
        LoginInfo EndNuevaPruebaGratuitaSinLoginPrevio(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginObtenerAvancesDeProyectoPedidoControlDeSubcontratas(string empresa, string tipoDocumento, long numeroDocumento, AsyncCallback callback, object asyncState);
        List<DateTime> EndObtenerAvancesDeProyectoPedidoControlDeSubcontratas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginPedidosCompraAVincularConAnticipo(string empresa, int codProveedor, string monedaOrigen, CulturaInfo cultura, AsyncCallback callback, object asyncState);
        Dictionary<long,string> EndPedidosCompraAVincularConAnticipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginPegarCapituloConParametros(NodoPresupuesto nodoPresupuestoOrigen, string codigoCapituloInicial, string preFijoCodigoCapitulo, int numeroRepeticion, int largoSubFijoCodigoCapitulo, int calculoDescripcion, string parteFijaDescripcion, int valorIncial, bool pegarLineasMedicion, AsyncCallback callback, object asyncState);
        void EndPegarCapituloConParametros(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessCountCompraTipoByFilter(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<CompraTipo> EndProcessCountCompraTipoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessCountPedidoDeCompraEmbalajeTipoByFilter(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraEmbalajeTipo> EndProcessCountPedidoDeCompraEmbalajeTipoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessCountPedidoDeCompraTipoByFilter(string filtro, bool filterActivo, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraTipo> EndProcessCountPedidoDeCompraTipoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessReadCompraTipo(int codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<CompraTipo> EndProcessReadCompraTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessReadCompraTipoByFilter(string filtro, bool filterActivo, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CompraTipo> EndProcessReadCompraTipoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessReadPedidoDeCompraEmbalajeTipo(int codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraEmbalajeTipo> EndProcessReadPedidoDeCompraEmbalajeTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessReadPedidoDeCompraEmbalajeTipoByFilter(string filter, bool filterActivo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraEmbalajeTipo> EndProcessReadPedidoDeCompraEmbalajeTipoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessReadPedidoDeCompraTipo(int codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraTipo> EndProcessReadPedidoDeCompraTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginProcessReadPedidoDeCompraTipoByFilter(string filtro, bool filterActivo, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraTipo> EndProcessReadPedidoDeCompraTipoByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadAcopNecePagination(string cOb, string codComp, string codRepTrab, string codRepMaq, int incTrans, string filter, int arg6, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<AcopiodeNecesidades> EndreadAcopNecePagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadActividadesMotivosCompletadoByFiltroAndAlcanceAndEstadoPagination(string filter, bool esCliProv, string alcance, bool estado, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CRMActividadMotivoCompletado> EndReadActividadesMotivosCompletadoByFiltroAndAlcanceAndEstadoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadActividadesTiposByFiltroAndAlcanceAndEstadoPagination(string filter, bool esCliProv, string alcance, bool estado, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CRMActividadTipo> EndReadActividadesTiposByFiltroAndAlcanceAndEstadoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAllTipoArchivo(int arg0, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoArchivo> EndReadAllTipoArchivo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadAllTrabajadoresBCtl(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TrabajadorBCtl> EndreadAllTrabajadoresBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmacenInfoByFilters(string filtroAlmacenes, bool conMovimientos, string almacenEmpresa, string arg3, string codigo, int fila, int fila2, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmacenInfo> EndReadAlmacenInfoByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmacenStockByFilter(AlmacenInfo almacenInfoSeleccionado, string filtro, string arg2, DateTime date, DateTime date4, long familia, long familiaSub, long claseGeneral, long claseGeneralSub, long clasificacion, long clasificacionSub, int fromRow, int toRow, AsyncCallback callback, object asyncState);
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmacenStockByFilter(AlmacenInfo almacenSeleccionado, string arg1, string arg2, DateTime date, DateTime date4, int arg5, int arg6, int arg7, int arg8, int arg9, int arg10, int arg11, int arg12, int arg13, AsyncCallback callback, object asyncState);
        BusinessReadResult<ArticuloStockInfo> EndReadAlmacenStockByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloArchivoByArticulo(long idArticulo, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<AlmArticuloArchivo> EndReadAlmArticuloArchivoByArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloByAlmacenStock(string filtro, DateTime fecha, string codempresa, string codalmacen, string codubicacion, int nIndexInicial, int nIndexFinal, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloByAlmacenStock(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloByCentroCosto(string filtro, string codempresa, string codobra, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloByCentroCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloByCodigo(string code, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloByCodigo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloByFilterPagination(string filtro, long arg1, long arg2, long arg3, long arg4, int beginCount, int endCount, bool activo, string stockeable, AsyncCallback callback, object asyncState);
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloByFilterPagination(string filter, int arg1, int arg2, int arg3, int arg4, int arg5, int arg6, int maxCount, bool arg8, string arg9, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloByFilterPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloById(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloById(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloFueraDeInventario(string filtro, long arg1, long arg2, long arg3, long arg4, int beginCount, int endCount, string codEmpresa, string tipoAlmacen, string idAlmacen, DateTime fecha, long idInventario, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloFueraDeInventario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloPrecioEmpresasByArticulo(long idArticulo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloPrecio> EndReadAlmArticuloPrecioEmpresasByArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloPrecioMonedasByArticulo(long idArticulo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloPrecio> EndReadAlmArticuloPrecioMonedasByArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloPrecioProveedoresByArticulo(long idArticulo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloPrecio> EndReadAlmArticuloPrecioProveedoresByArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAlmArticuloWithImage(long idArticulo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticulo> EndReadAlmArticuloWithImage(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAnalisisDeCostosDetalladoBC(string obra, string capitulo, string descompuesto, string tipo, DateTime fechaDesde, DateTime fechaHasta, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAnalisisDetallado> EndReadAnalisisDeCostosDetalladoBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAnalisisDeCostosGlobalBC(NodoAnalisisCostos nodoAnalisisCostosActivo, string tipo, DateTime fechaDesde, DateTime fechaHasta, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAnalisisGlobal> EndReadAnalisisDeCostosGlobalBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadAprobacionTransaccionCompraTipoRangosByCompany(string codEmpresa, AsyncCallback callback, object asyncState);
        BusinessReadResult<AprobacionTransaccionCompraTipoRango> EndReadAprobacionTransaccionCompraTipoRangosByCompany(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArbolPlanning(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        List<GanttTree> EndReadArbolPlanning(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosClase1(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1> EndReadArticulosClase1(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosClase1ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1> EndReadArticulosClase1ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosClase1Pagination(string filter, bool filterActivo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1> EndReadArticulosClase1Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosClase1Sub(long clase1, long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1Sub> EndReadArticulosClase1Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosClase1SubPagination(string filter, long parentID, bool tipoSel, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloClase1Sub> EndReadArticulosClase1SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosFamilias(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamilia> EndReadArticulosFamilias(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosFamiliasByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamilia> EndReadArticulosFamiliasByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosFamiliasPagination(string filter, bool filterActivo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamilia> EndReadArticulosFamiliasPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosFamiliasSub(long clase1, long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamiliaSub> EndReadArticulosFamiliasSub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadArticulosFamiliasSubPagination(string filter, long parentID, bool tipoSel, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmArticuloFamiliaSub> EndReadArticulosFamiliasSubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCabezalFacturaDeVentaPagination(string codigoEmpresa, string codigoCliente, string codigoSerie, long arg3, string codigoMoneda, DateTime startDate, DateTime endDate, int numeroRegistrosGrid, int beginCount, int endCount, string codigo, string referencia, string obra, AsyncCallback callback, object asyncState);
        BusinessContainer<FacturaDeVenta> EndReadCabezalFacturaDeVentaPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCabezalProveedor(int prrord, AsyncCallback callback, object asyncState);
        ProveedorBCtl EndReadCabezalProveedor(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCapitulo(string selectedObra, string presuCod, string capituloCod, AsyncCallback callback, object asyncState);
        Capitulo EndReadCapitulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCapitulosByFilterObraAndPresPagination(string filter, string cOb, string cPrt, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Capitulo> EndReadCapitulosByFilterObraAndPresPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCategoriaTrabajador(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CategoriaTrabajador> EndReadCategoriaTrabajador(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCategoriaTrabajadorByCode(string code, AsyncCallback callback, object asyncState);
        CategoriaTrabajador EndReadCategoriaTrabajadorByCode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCategoriaTrabajadorByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        CategoriaTrabajador EndReadCategoriaTrabajadorByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCategoriaTrabajadorPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CategoriaTrabajador> EndReadCategoriaTrabajadorPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClaseGeneral(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneral> EndReadClaseGeneral(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClaseGeneralByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneral> EndReadClaseGeneralByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClaseGeneralPagination(string filter, bool filterActivo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneral> EndReadClaseGeneralPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClaseGeneralSub(long clase1, long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneralSub> EndReadClaseGeneralSub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClaseGeneralSubPagination(string filter, long parentID, bool tipoSel, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<AlmClaseGeneralSub> EndReadClaseGeneralSubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClienteArchivoByCodigoAndTipo(int arg0, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<ArchivoTercero> EndReadClienteArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClientesBCtlByFiltroAndPagination(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string arg4, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ClienteTercerosBCtl> EndReadClientesBCtlByFiltroAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClienteTercerosBCtl(int cltord, AsyncCallback callback, object asyncState);
        ClienteTercerosBCtl EndReadClienteTercerosBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClienteTercerosBCtlByNewCode(string code, AsyncCallback callback, object asyncState);
        ClienteTercerosBCtl EndReadClienteTercerosBCtlByNewCode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClienteTercerosBCtlConImagenPorDefecto(int codigo, AsyncCallback callback, object asyncState);
        ClienteTercerosBCtl EndReadClienteTercerosBCtlConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClienteTercerosBCtlDataByFilter(string id, int arg1, AsyncCallback callback, object asyncState);
        string[][] EndReadClienteTercerosBCtlDataByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadClienteTercerosBCtlPagination(string textBoxSearchText, int beginCount, int endCount, string arg3, List<string> listaParametrosTags, AsyncCallback callback, object asyncState);
        BusinessContainer<ClienteTercerosBCtl> EndReadClienteTercerosBCtlPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCodigoPostalInfo(string typeObject, string code, AsyncCallback callback, object asyncState);
        CodigoPostalInfo EndReadCodigoPostalInfo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCodigoPostalPagination(long regicod, string filtro, int arg2, int arg3, AsyncCallback callback, object asyncState);
        BusinessContainer<CodigoPostal> EndReadCodigoPostalPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCodigosPostalesInfo(string typeObject, string codigoPais, long codigoProvincia, string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CodigoPostalInfo> EndReadCodigosPostalesInfo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadConceptoPorcentualByFilter(string codProyecto, string codPresupuesto, int arg2, int arg3, AsyncCallback callback, object asyncState);
        BusinessReadResult<ConceptoPorcentual> EndReadConceptoPorcentualByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadConfiguracionFirmasAprobacion(string codEmpresa, string arg1, int compraTipoSeleccionado, decimal valueArg, AsyncCallback callback, object asyncState);
        BusinessReadResult<AprobacionTransaccionCompraTipoRango> EndReadConfiguracionFirmasAprobacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadContactosClase1Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmContactosClase1> EndReadContactosClase1Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadContactosClase1SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmContactosClase1Sub> EndReadContactosClase1SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividad(long idActividad, AsyncCallback callback, object asyncState);
        BusinessReadResult<CRMActividad> EndReadCRMActividad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadArchivoByActividad(long idActividad, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<CRMActividadArchivo> EndReadCRMActividadArchivoByActividad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmActividadByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        BusinessReadResult<CRMActividad> EndReadCrmActividadByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadByContacto(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<CRMActividad> EndReadCRMActividadByContacto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadByCuenta(string codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<CRMActividad> EndReadCRMActividadByCuenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadByFilterPagination(string filter, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CRMActividad> EndReadCRMActividadByFilterPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadByFiltersPagination(List<string> list, List<DateTime> dateList, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CRMActividad> EndReadCRMActividadByFiltersPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadByOportunidad(long idOportunidad, AsyncCallback callback, object asyncState);
        BusinessReadResult<CRMActividad> EndReadCRMActividadByOportunidad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadMotivoCompletado(long codigo, AsyncCallback callback, object asyncState);
        CRMActividadMotivoCompletado EndReadCRMActividadMotivoCompletado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadMotivoCompletadoByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CRMActividadMotivoCompletado EndReadCRMActividadMotivoCompletadoByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadTipo(long codigo, AsyncCallback callback, object asyncState);
        CRMActividadTipo EndReadCRMActividadTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMActividadTipoByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CRMActividadTipo EndReadCRMActividadTipoByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactoArchivoByCodigoAndTipo(long codigo, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmContactosArchivos> EndReadCrmContactoArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactoBase(long codigo, AsyncCallback callback, object asyncState);
        CrmContacto EndReadCrmContactoBase(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactoByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmContacto EndReadCrmContactoByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactoConImagenPorDefecto(long codigoContacto, AsyncCallback callback, object asyncState);
        CrmContacto EndReadCrmContactoConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactoPagination(string textBoxSearchText, List<string> listaParametrosTags, bool activo, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CrmContacto> EndReadCrmContactoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactosClase1(long codigo, AsyncCallback callback, object asyncState);
        CrmContactosClase1 EndReadCrmContactosClase1(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactosClase1ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmContactosClase1 EndReadCrmContactosClase1ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmContactosClase1Sub(long clase1, long codigo, AsyncCallback callback, object asyncState);
        CrmContactosClase1Sub EndReadCrmContactosClase1Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentaArchivoByCodigoAndTipo(long codigo, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasArchivos> EndReadCrmCuentaArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasBase(long codigo, AsyncCallback callback, object asyncState);
        CrmCuentas EndReadCrmCuentasBase(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmCuentas EndReadCrmCuentasByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase1(long codigo, AsyncCallback callback, object asyncState);
        CrmCuentasClase1 EndReadCrmCuentasClase1(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase1ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmCuentasClase1 EndReadCrmCuentasClase1ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase1Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasClase1> EndReadCrmCuentasClase1Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase1Sub(long clase1, long codigo, AsyncCallback callback, object asyncState);
        CrmCuentasClase1Sub EndReadCrmCuentasClase1Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase1SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasClase1Sub> EndReadCrmCuentasClase1SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase2(long codigo, AsyncCallback callback, object asyncState);
        CrmCuentasClase2 EndReadCrmCuentasClase2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase2ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmCuentasClase2 EndReadCrmCuentasClase2ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase2Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasClase2> EndReadCrmCuentasClase2Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase2Sub(long clase2, long codigo, AsyncCallback callback, object asyncState);
        CrmCuentasClase2Sub EndReadCrmCuentasClase2Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasClase2SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasClase2Sub> EndReadCrmCuentasClase2SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasConImagenPorDefecto(long codigoRelacion, AsyncCallback callback, object asyncState);
        CrmCuentas EndReadCrmCuentasConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasContactosByOportunidad(string textBoxSearchText, long idOportunidad, long idOportunidadVersion, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasContactos> EndReadCrmCuentasContactosByOportunidad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasPagination(string filtro, List<string> listaParametrosTags, bool activo, string arg3, string arg4, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CrmCuentas> EndReadCrmCuentasPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasTipoActivos(AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasTipos> EndReadCrmCuentasTipoActivos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasTipoByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmCuentasTipos EndReadCrmCuentasTipoByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasTipoPagination(string filter, bool status, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmCuentasTipos> EndReadCrmCuentasTipoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmCuentasTipos(long codigo, AsyncCallback callback, object asyncState);
        CrmCuentasTipos EndReadCrmCuentasTipos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMInformesContactos(List<string> filtros, List<DateTime> filtrosFecha, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CrmContacto> EndReadCRMInformesContactos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMInformesCuentas(List<string> filtrosColecc, List<DateTime> filtrosFechaColecc, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CrmCuentas> EndReadCRMInformesCuentas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCRMInformesOportunidades(List<string> ff, List<DateTime> dtff, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CrmOportunidades> EndReadCRMInformesOportunidades(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidades(long idOportunidad, long idOportunidadVersion, AsyncCallback callback, object asyncState);
        CrmOportunidades EndReadCrmOportunidades(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesArchivoByCodigoAndTipo(long idOportunidad, long idOportunidadVersion, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesArchivos> EndReadCrmOportunidadesArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesByFilterPagination(string filtro, bool arg1, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidades> EndReadCrmOportunidadesByFilterPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination(string textBoxSearchText, List<string> listaParametrosTags, bool estado, string arg3, string arg4, int selectionStart, int selectionEnd, DateTime fechaIni, DateTime fechaFin, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<CrmOportunidades> EndReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase1(long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase1 EndReadCrmOportunidadesClase1(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase1ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase1 EndReadCrmOportunidadesClase1ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase1Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase1> EndReadCrmOportunidadesClase1Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase1Sub(long clase1, long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase1Sub EndReadCrmOportunidadesClase1Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase1SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase1Sub> EndReadCrmOportunidadesClase1SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase2(long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase2 EndReadCrmOportunidadesClase2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase2ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase2 EndReadCrmOportunidadesClase2ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase2Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase2> EndReadCrmOportunidadesClase2Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase2Sub(long clase2, long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase2Sub EndReadCrmOportunidadesClase2Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase2SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase2Sub> EndReadCrmOportunidadesClase2SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase3(long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase3 EndReadCrmOportunidadesClase3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase3ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase3 EndReadCrmOportunidadesClase3ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase3Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase3> EndReadCrmOportunidadesClase3Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase3Sub(long clase3, long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase3Sub EndReadCrmOportunidadesClase3Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase3SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase3Sub> EndReadCrmOportunidadesClase3SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase4(long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase4 EndReadCrmOportunidadesClase4(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase4ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase4 EndReadCrmOportunidadesClase4ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase4Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase4> EndReadCrmOportunidadesClase4Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase4Sub(long clase4, long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase4Sub EndReadCrmOportunidadesClase4Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase4SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase4Sub> EndReadCrmOportunidadesClase4SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase5(long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase5 EndReadCrmOportunidadesClase5(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase5ByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase5 EndReadCrmOportunidadesClase5ByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase5Pagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase5> EndReadCrmOportunidadesClase5Pagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase5Sub(long clase5, long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesClase5Sub EndReadCrmOportunidadesClase5Sub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesClase5SubPagination(string filter, long parentID, bool estadoActivos, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesClase5Sub> EndReadCrmOportunidadesClase5SubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesConImagenPorDefecto(long arg0, AsyncCallback callback, object asyncState);
        CrmOportunidades EndReadCrmOportunidadesConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesEstados(long codigo, AsyncCallback callback, object asyncState);
        CrmOportunidadesEstados EndReadCrmOportunidadesEstados(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesEstadosByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidadesEstados EndReadCrmOportunidadesEstadosByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesEstadosByFilterAndEstadoPagination(string textBoxSearchText, bool estado, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesEstados> EndReadCrmOportunidadesEstadosByFilterAndEstadoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesEstadosByFilterPagination(string filter, object arg1, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidadesEstados> EndReadCrmOportunidadesEstadosByFilterPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesVersionActiva(long codigoRelacion, AsyncCallback callback, object asyncState);
        CrmOportunidades EndReadCrmOportunidadesVersionActiva(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesVersionActivaByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOportunidades EndReadCrmOportunidadesVersionActivaByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadesVersionActivaByFilter(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidades> EndReadCrmOportunidadesVersionActivaByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOportunidadVersiones(string textBoxSearchText, long idOportunidad, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOportunidades> EndReadCrmOportunidadVersiones(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOrigenDatos(long codigo, AsyncCallback callback, object asyncState);
        CrmOrigenDatos EndReadCrmOrigenDatos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOrigenDatosByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        CrmOrigenDatos EndReadCrmOrigenDatosByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCrmOrigenDatosPagination(string filter, bool activo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<CrmOrigenDatos> EndReadCrmOrigenDatosPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCurso(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Curso> EndReadCurso(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCursoByCode(int cod, AsyncCallback callback, object asyncState);
        Curso EndReadCursoByCode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCursoByCodeDesc(int arg0, string description, AsyncCallback callback, object asyncState);
        Curso EndReadCursoByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadCursoPagination(string textBoxSearchText, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Curso> EndReadCursoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDatosIntegracion(AsyncCallback callback, object asyncState);
        List<string> EndReadDatosIntegracion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDelegacion(string arg0, int codigo, AsyncCallback callback, object asyncState);
        Delegacion EndReadDelegacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDelegacionByCodeDesc(string arg0, string code, string description, AsyncCallback callback, object asyncState);
        Delegacion EndReadDelegacionByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDelegacionesByEmpresa(string arg0, string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Delegacion> EndReadDelegacionesByEmpresa(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDelegacionesByEmpresaPagination(string filtro, int beginCount, int endCount, string arg3, AsyncCallback callback, object asyncState);
        BusinessContainer<Delegacion> EndReadDelegacionesByEmpresaPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestoByCapitulo(string codigoObra, string codigoOferta, string codPresupuesto, string code, AsyncCallback callback, object asyncState);
        Descompuesto EndReadDescompuestoByCapitulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestoPrecios(string idBaseDatos, string codigo, AsyncCallback callback, object asyncState);
        DescompuestoPrecios EndReadDescompuestoPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestoPreciosByFilterAndPagination(string bdprecios, string moneda, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<DescompuestoPrecios> EndReadDescompuestoPreciosByFilterAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestoPreciosByFilterByBdAndPagination(string bdprecios, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<DescompuestoPrecios> EndReadDescompuestoPreciosByFilterByBdAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestosByFilterAndPagination(string obra, string presupuesto, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Descompuesto> EndReadDescompuestosByFilterAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestosByFilterObraPresCapPagination(string filtro, string selectedObra, string presuCod, string capituloCod, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Descompuesto> EndReadDescompuestosByFilterObraPresCapPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDescompuestosDeCapituloPagination(string codigoObra, string codigoOferta, string codPresupuesto, string filter, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Descompuesto> EndReadDescompuestosDeCapituloPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDetCostosRealesBC(NodoAnalisisDetallado selectiontNodoAnalisisDetallado, string tipo, DateTime fechaDesde, DateTime fechaHasta, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAnalisisGlobal> EndReadDetCostosRealesBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadDetCostoUnitario(NodoAnalisisDetallado selectiontNodoAnalisisDetallado, string tipo, DateTime fechaDesde, DateTime fechaHasta, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAnalisisDetallado> EndReadDetCostoUnitario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaArchivoByCodigoAndTipo(string arg0, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<ArchivoEmpresa> EndReadEmpresaArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaBCtl(string empresa, AsyncCallback callback, object asyncState);
        EmpresaBCtl EndReadEmpresaBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaBCtlAllPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<EmpresaBCtl> EndReadEmpresaBCtlAllPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaBCtlByFiltroAndExternalAttributesPagination(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string arg4, string arg5, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<EmpresaBCtl> EndReadEmpresaBCtlByFiltroAndExternalAttributesPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaBCtlConImagenPorDefecto(string codEmpresa, AsyncCallback callback, object asyncState);
        EmpresaBCtl EndReadEmpresaBCtlConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaBCtlDataByFilter(string id, int arg1, AsyncCallback callback, object asyncState);
        string[][] EndReadEmpresaBCtlDataByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaBCtlPagination(string textBoxSearchText, int beginCount, int endCount, string userName, string filter, AsyncCallback callback, object asyncState);
        BusinessContainer<EmpresaBCtl> EndReadEmpresaBCtlPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresaByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        EmpresaBCtl EndReadEmpresaByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEmpresasBCtl(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<EmpresaBCtl> EndReadEmpresasBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEnlaceUnitarios(string obraUnitario, string capituloUnitario, string descompuestoUnitario, AsyncCallback callback, object asyncState);
        BusinessContainer<Unitario> EndReadEnlaceUnitarios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadEstadoPCompraLinea(string codEmpresa, string tipoPedido, long idPedido, int nroLinea, AsyncCallback callback, object asyncState);
        BusinessReadResult<FacturaDeCompraLinea> EndReadEstadoPCompraLinea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaCompraArchivoByCodigoAndTipo(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<ArchivoFacturas> EndReadFacturaCompraArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeCompra(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura, AsyncCallback callback, object asyncState);
        BusinessReadResult<FacturaDeCompra> EndReadFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeCompraLineasGraficos(int arg0, string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturaDeCompraLineasGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeCompraLineasPorMonedaGraficos(int arg0, string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturaDeCompraLineasPorMonedaGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeRecepcion(string empresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura, AsyncCallback callback, object asyncState);
        BusinessReadResult<FacturaDeCompra> EndReadFacturaDeRecepcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeVenta(string empresa, string serie, object nroFactura, AsyncCallback callback, object asyncState);
        FacturaDeVenta EndReadFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeVentaLineas(FacturaDeVenta facturaVentaActiva, AsyncCallback callback, object asyncState);
        BusinessContainer<FacturaDeVentaLinea> EndReadFacturaDeVentaLineas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeVentaLineasEmpresasPorMoneda(string codigo, string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturaDeVentaLineasEmpresasPorMoneda(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeVentaLineasGraficos(string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturaDeVentaLineasGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeVentaLineasPorClienteGraficos(string codigo, string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturaDeVentaLineasPorClienteGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturaDeVentaLineasPorObraGraficos(string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturaDeVentaLineasPorObraGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturasDeCompraCabPagination(string codigoEmpresa, string codigoProveedor, string numeroFactura, DateTime fechaDesdeUtc, DateTime fechaHastaUtc, string codigoMoneda, string codigo, string arg7, string arg8, string arg9, int idCompraTipo, string arg11, string obra, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<FacturaDeCompra> EndReadFacturasDeCompraCabPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturasDeCompraFechas(int arg0, string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturasDeCompraFechas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFacturasDeVentaFechas(string codigo, string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFacturasDeVentaFechas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFechasProyectosEmpresa(string usuario, string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFechasProyectosEmpresa(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFechasProyectosLinea(string usuario, string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadFechasProyectosLinea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadFormacion(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<Formacion> EndreadFormacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFormacionPagination(string textBoxSearchText, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Formacion> EndReadFormacionPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFormaDePago(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<FormaDePago> EndReadFormaDePago(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFormaDePagoPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<FormaDePago> EndReadFormaDePagoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFormaDePagoVtoByCodigo(string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<FormaDePagoVto> EndReadFormaDePagoVtoByCodigo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadFormaPagoByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        FormaDePago EndReadFormaPagoByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadHojaFinalCertificacion(string obra, string presupuesto, int certificacion, AsyncCallback callback, object asyncState);
        BusinessContainer<HojaFinalCertificacion> EndReadHojaFinalCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadHorasPorProyectoMesGrafico(int arg0, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadHorasPorProyectoMesGrafico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadHorasTrabajadorPorTipoGrafico(int arg0, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadHorasTrabajadorPorTipoGrafico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadHorasTrabajadorPorTipoMesGrafico(int arg0, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadHorasTrabajadorPorTipoMesGrafico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadIdioma(string idiomaNuevo, AsyncCallback callback, object asyncState);
        IdiomaGen EndReadIdioma(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadIdiomaByCodDesc(string code, string description, AsyncCallback callback, object asyncState);
        BusinessReadResult<Idiomas> EndReadIdiomaByCodDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadIdiomaById(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<Idiomas> EndReadIdiomaById(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadIdiomaPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Idioma> EndReadIdiomaPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadIdiomas(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<Idiomas> EndReadIdiomas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadIdiomasByFiltroAndEstadoPagination(string filtro, bool tipoEstado, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<Idiomas> EndReadIdiomasByFiltroAndEstadoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInfFacturaDeVentaVencimientos(DateTime loteFechaD, DateTime loteFechaH, string codEmpresa, string codCliente, string filtroMoneda, string arg5, string filtroFPago, int selectedEstadoIndex, bool arg8, string tipoBusqueda, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<FacturaDeVentaVencimiento> EndReadInfFacturaDeVentaVencimientos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInfFacturasDeVenta(string filtroE, string filtroC, string filtroMonedaO, string filtroSerie, string arg4, DateTime fechaDesde, DateTime fechaHasta, string tipoBusqueda, int beginCount, int endCount, string filtroReferencia, AsyncCallback callback, object asyncState);
        BusinessContainer<FacturaDeVenta> EndReadInfFacturasDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInformePartesDeTrabajo(DateTime iniD, DateTime iniH, string filtro, string tipoUnidad, string tipoHora, string cCosto, string filtroCosto, string tipoBusqueda, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ParteTrabajadorBCtl> EndReadInformePartesDeTrabajo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInfoWebSuscripcionesUsuario(string regID, AsyncCallback callback, object asyncState);
        string[][] EndReadInfoWebSuscripcionesUsuario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInventario(string codEmpresa, string tipo, string codAlmacen, DateTime fecha, long id, AsyncCallback callback, object asyncState);
        BusinessReadResult<Inventario> EndReadInventario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInventarioAjusteClasificacion(long codigo, AsyncCallback callback, object asyncState);
        BusinessReadResult<InventarioAjusteClasificacion> EndReadInventarioAjusteClasificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInventarioAjusteClasificacionByFilter(string filter, bool filterActivo, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<InventarioAjusteClasificacion> EndReadInventarioAjusteClasificacionByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInventarioArticuloAjustesByArticulo(string codEmpresa, string tipoAlmacen, string idAlmacen, DateTime fecha, long idInventario, long idArticulo, AsyncCallback callback, object asyncState);
        BusinessReadResult<InventarioArticuloAjuste> EndReadInventarioArticuloAjustesByArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInventarioArticuloByFilters(string codEmpresa, string tipoAlmacen, string idAlmacen, DateTime fecha, long idInventario, string filtro, int beginCount, int endCount, bool conAjusteDeStock, bool movimientosNoIncluidos, long familia, long familiaSub, long claseGeneral, long claseGeneralSub, long clasificacion, long clasificacionSub, AsyncCallback callback, object asyncState);
        BusinessReadResult<InventarioArticulo> EndReadInventarioArticuloByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadInventarioByFilters(string tipo, string codAlmacen, string codEmpresa, string filtro, DateTime fechaDesde, DateTime fechaHasta, string arg6, bool movimientosNoIncluidos, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<Inventario> EndReadInventarioByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadLineasDeMedicion(string obra, string tipoPresupuesto, string capitulo, int contratoDescompuesto, string descompuesto, AsyncCallback callback, object asyncState);
        BusinessContainer<Unidad> EndReadLineasDeMedicion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadLineasDeMedicionCertificacion(string obra, string tipoPresupuesto, int certificacion, int lineaDescomp, AsyncCallback callback, object asyncState);
        BusinessContainer<LineaMedicionCertificacion> EndReadLineasDeMedicionCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadLineasDeMedicionProduccion(string obra, string tipoPresupuesto, DateTime fecha, int lineaDescomp, AsyncCallback callback, object asyncState);
        BusinessContainer<LineaMedicionProduccion> EndReadLineasDeMedicionProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMaestroPrecios(string codigoBD, AsyncCallback callback, object asyncState);
        MaestroPrecios EndReadMaestroPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMaestrosPrecios(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<MaestroPrecios> EndReadMaestrosPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMaestrosPreciosPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<MaestroPrecios> EndReadMaestrosPreciosPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMedicionCertificacionCabecera(string obra, string presupuesto, int certificacion, AsyncCallback callback, object asyncState);
        MedicionCertificacion EndReadMedicionCertificacionCabecera(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMedicionCertificacionPagination(string obra, string presuCod, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<MedicionCertificacion> EndReadMedicionCertificacionPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMedicionesCertificacionCabByObraPresupuestoPagination(string obra, string presupuesto, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<MedicionCertificacion> EndReadMedicionesCertificacionCabByObraPresupuestoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMedicionesProduccionCabByObraPresupuestoPagination(string obra, string presupuesto, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<MedicionProduccion> EndReadMedicionesProduccionCabByObraPresupuestoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMoneda(string filtro, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Moneda> EndReadMoneda(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMonedaByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        Moneda EndReadMonedaByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMonedaByCodigo(string pueTraMon, AsyncCallback callback, object asyncState);
        Moneda EndReadMonedaByCodigo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMonedaByObraPres(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        Moneda EndReadMonedaByObraPres(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMonedaConfiguracionPagination(string codigo, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<MonedaConfiguracion> EndReadMonedaConfiguracionPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMonedaPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Moneda> EndReadMonedaPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadMovimientoArticuloInfoByFilters(long idArticulo, string tipo, string codAlmacen, string codEmpresa, DateTime fechaDesdeAux, DateTime fechaHastaAux, string arg6, string arg7, int arg8, int arg9, AsyncCallback callback, object asyncState);
        BusinessReadResult<MovimientoArticuloInfo> EndReadMovimientoArticuloInfoByFilters(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoAsociacionUsuarioBCtl(string arg0, object rol, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAsociacionUsuarioBCtl> EndReadNodoAsociacionUsuarioBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoAsociacionUsuarioBCtlPagination(string codigo, string filtro, TipoAsociacionUser proyecto, int arg3, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoAsociacionUsuarioBCtl> EndReadNodoAsociacionUsuarioBCtlPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoCalculoRecurso(string obra, int nivel, string arg2, string presupuesto, string arg4, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoCalculoRecursoN1> EndReadNodoCalculoRecurso(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoCalculoRecursoCapitulo(string obrCod, string anUniCod, string anTipUni, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoCalculoRecursoN2> EndReadNodoCalculoRecursoCapitulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoCalculoRecursoPedidosAsociados(string obrCod, string presupuesto, string anCapCod, string anDesCod, int anDesCon, string anUniCod, string unidadMedida, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoCalculoRecursoN1> EndReadNodoCalculoRecursoPedidosAsociados(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoCalculoRecursoPlanificacion(string obra, string presupuesto, string capitulo, string unidadObra, int contrato, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoCalculoRecursoN3> EndReadNodoCalculoRecursoPlanificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoCalculoRecursoUnidadObra(string obrCod, string anUniCod, string anTipUni, string anCapCod, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoCalculoRecursoN3> EndReadNodoCalculoRecursoUnidadObra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosFacturaCompra(DateTime fD, DateTime fH, string codEmpr, string codProv, string filtroMonedaO, string codigo, string tipoBusqueda, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoFacturaDeCompra> EndReadNodosFacturaCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosFacturaCompraVencimiento(DateTime fromDate, DateTime toDate, string filtroEmpresa, string filtroProv, string filtroMoneda, string arg5, string filtroFPago, int selectedEstadoIndex, string tipoBusqueda, bool datosAnticipos, bool cargarSoloDatosAnticipos, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoFacturaDeCompraVencimiento> EndReadNodosFacturaCompraVencimiento(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosMedicionCertificacion(NodoMedicionCertificacion nodo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoMedicionCertificacion> EndReadNodosMedicionCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosMedicionCertificacionRaiz(string obra, string presupuesto, int certificacion, DateTime medicionCertificacionFecha, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoMedicionCertificacion> EndReadNodosMedicionCertificacionRaiz(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosMedicionProduccion(NodoMedicionProduccion nodo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoMedicionProduccion> EndReadNodosMedicionProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosMedicionProduccionRaiz(string obra, string presupuesto, DateTime medicionProduccion, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoMedicionProduccion> EndReadNodosMedicionProduccionRaiz(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosPartesTrabajadorBCtl(DateTime dt, DateTime dt2, ParteTrabajadorBCtl parteTrab, string cCosto, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoParteTrabajador> EndReadNodosPartesTrabajadorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosPresupuesto(NodoPresupuesto nodo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoPresupuesto> EndReadNodosPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosPresupuestoRaiz(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoPresupuesto> EndReadNodosPresupuestoRaiz(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosPresupuestoRaizBDPrecios(string idBaseDatos, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoPresupuesto> EndReadNodosPresupuestoRaizBDPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodosResultadoProyecto(DateTime tmpDesde, DateTime tmpHasta, string filtroProyecto, string filtroNaturaleza, bool filtroAlmacenProyecto, bool filtroPartesTrabajo, bool filtroTraspasosMateriales, bool filtroRecepcionMaterialesNF, bool filtroCertificacionProyectoNF, bool filtroAsignacionCompleta, string arg10, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoResultadoProyecto> EndReadNodosResultadoProyecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadNodoWebSuscripcionFacturaByRegId(string regID, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoWebSuscripcionFactura> EndReadNodoWebSuscripcionFacturaByRegId(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtl(string obra, AsyncCallback callback, object asyncState);
        ObraBCtl EndReadObraBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtlByAbiertaEmpresas(string userName, BusinessContainer<EmpresaBCtl> empresas, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObraBCtlByAbiertaEmpresas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtlByActivaEmpresas(string userName, BusinessContainer<EmpresaBCtl> empresas, DateTime dtpFechaDesdeText, DateTime dtpFechaHastaText, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObraBCtlByActivaEmpresas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtlByCerradaEmpresas(string userName, BusinessContainer<EmpresaBCtl> empresas, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObraBCtlByCerradaEmpresas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtlByCodeDesc(string code, string description, string userName, AsyncCallback callback, object asyncState);
        ObraBCtl EndReadObraBCtlByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtlByUsuario(string selectedObra, string userName, AsyncCallback callback, object asyncState);
        ObraBCtl EndReadObraBCtlByUsuario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraBCtlConImagenPorDefecto(string codigo, AsyncCallback callback, object asyncState);
        ObraBCtl EndReadObraBCtlConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBasicBCtlByFiltroEstadoAndExternalAttributesPagination(string textBoxSearchText, string arg1, List<string> listaParametrosTags, string userName, bool arg4, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObrasBasicBCtlByFiltroEstadoAndExternalAttributesPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlByFiltroEstadoAndPagination(string filtro, string arg1, string userName, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObrasBCtlByFiltroEstadoAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlByFiltroEstadoAndPlanningAndExternalAttributesPagination(string textBoxSearchText, string arg1, List<string> listaParametrosTags, string userName, string arg4, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObrasBCtlByFiltroEstadoAndPlanningAndExternalAttributesPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlByFiltroPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObrasBCtlByFiltroPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlByUsuarioAndFilter(string filter, string userName, string arg2, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObrasBCtlByUsuarioAndFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlByUsuarioPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadObrasBCtlByUsuarioPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlDataByFilter(string id, int arg1, AsyncCallback callback, object asyncState);
        string[][] EndReadObrasBCtlDataByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlGraficos(string usuario, string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadObrasBCtlGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObrasBCtlPorEstadoGraficos(string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadObrasBCtlPorEstadoGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraTipo(int arg0, AsyncCallback callback, object asyncState);
        ObraTipo EndReadObraTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraTipoPagination(string textBoxSearchText, bool estado, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraTipo> EndReadObraTipoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraTipoSub(int arg0, int arg1, AsyncCallback callback, object asyncState);
        ObraTipoSub EndReadObraTipoSub(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadObraTipoSubPagination(string filter, int obraTipo, bool estado, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraTipoSub> EndReadObraTipoSubPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPaisPagination(string filtro, int arg1, int arg2, AsyncCallback callback, object asyncState);
        BusinessContainer<Pais> EndReadPaisPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadParteTrabajadorDataByFilter(string id, int arg1, AsyncCallback callback, object asyncState);
        string[][] EndReadParteTrabajadorDataByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadParticularUnitario(string codObra, string codPresupuesto, string codigoGenerado, AsyncCallback callback, object asyncState);
        Unitario EndReadParticularUnitario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPedidoDeCompra(string codEmpresa, string tipoDocumento, string nroPedido, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompra> EndReadPedidoDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPedidoDeCompraArchivo(string codEmpresa, string tipoDocumento, long nroCorrelativo, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<PedidoDeCompraArchivo> EndReadPedidoDeCompraArchivo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPedidoDeCompraPendiente(string codEmpresa, int codProveedor, string codMoneda, string numeroPedido, long idArticulo, DateTime fechaPedidoDesde, DateTime fechaPedidoHasta, DateTime fechaEntregaDesde, DateTime fechaEntregaHasta, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompraPendiente> EndReadPedidoDeCompraPendiente(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPedidosDeCompraByFilter(string codigoEmpresa, string tipoDocPedido, int codigoProveedor, string numeroPedido, DateTime fechaPedidoDesde, DateTime fechaPedidoHasta, string codigoMoneda, string arg7, string codigoProyecto, string codigo, int idPedidoTipo, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<PedidoDeCompra> EndReadPedidosDeCompraByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPermisosBCtlByDesc(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<RolPermiso> EndReadPermisosBCtlByDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPermisosBCtlByRoleId(string rol, AsyncCallback callback, object asyncState);
        BusinessContainer<RolPermiso> EndReadPermisosBCtlByRoleId(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlanningCalendariosCombo(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessReadResult<PlanningCalendarios> EndReadPlanningCalendariosCombo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlanningVersionesActiva(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessReadResult<PlanningVersiones> EndReadPlanningVersionesActiva(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlanningVersionesById(string obra, string presupuesto, long idVersion, AsyncCallback callback, object asyncState);
        BusinessReadResult<PlanningVersiones> EndReadPlanningVersionesById(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlanningVersionesCombo(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessReadResult<PlanningVersiones> EndReadPlanningVersionesCombo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlantillasBC(string origen, string tipo, string idioma, string filtro, int beginCount, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<PlantillaWord> EndReadPlantillasBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlantillasWordGeneral(string tipo, string idioma, string searchText, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<PlantillaWord> EndReadPlantillasWordGeneral(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlantillasWordPersonalizadas(string tipo, string idioma, string searchText, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<PlantillaWord> EndReadPlantillasWordPersonalizadas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPlantillaWordBC(string concepto, int codigo, AsyncCallback callback, object asyncState);
        PlantillaWord EndReadPlantillaWordBC(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPresupuesto(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        Presupuesto EndReadPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPresupuestoCosto(string obra, AsyncCallback callback, object asyncState);
        string EndReadPresupuestoCosto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPresupuestoFinal(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessContainer<PresupuestoFinal> EndReadPresupuestoFinal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadPresupuestosDelProyectoGraficos(string codigo, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadPresupuestosDelProyectoGraficos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProductosEdicionesFuncionesVideosByRegId(string regID, string idioma, AsyncCallback callback, object asyncState);
        Dictionary<string,string> EndReadProductosEdicionesFuncionesVideosByRegId(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProveedorArchivoByCodigoAndTipo(int arg0, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<ArchivoTercero> EndReadProveedorArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProveedorBCtlByFiltroAndPagination(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string arg4, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ProveedorBCtl> EndReadProveedorBCtlByFiltroAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProveedorBCtlByNewCode(string code, AsyncCallback callback, object asyncState);
        ProveedorBCtl EndReadProveedorBCtlByNewCode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProveedorBCtlConImagenPorDefecto(int codigo, AsyncCallback callback, object asyncState);
        ProveedorBCtl EndReadProveedorBCtlConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProveedorBCtlDataByFilter(string id, int arg1, AsyncCallback callback, object asyncState);
        string[][] EndReadProveedorBCtlDataByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProveedorBCtlPagination(string textBoxSearchText, string arg1, List<string> listaParametrosTags, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ProveedorBCtl> EndReadProveedorBCtlPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProvinciasPagination(string codigo, string filtro, int arg2, int arg3, AsyncCallback callback, object asyncState);
        BusinessContainer<Provincia> EndReadProvinciasPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProyectoArchivoByCodigoAndTipo(string arg0, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<ArchivoObra> EndReadProyectoArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadProyectosByFiltrosAndPagination(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string codCli, string codEmp, string arg6, List<string> listaParametrosTags, string userName, string tipoBusqueda, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<ObraBCtl> EndReadProyectosByFiltrosAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadRecepcionesSinAsociarFacRec(string codEmpresa, int codProveedor, string codMoneda, DateTime dateDesde, DateTime dateHasta, int arg5, int arg6, List<PairValues<string, DateTime>> asocSinPersistir, AsyncCallback callback, object asyncState);
        BusinessReadResult<FacturaDeCompra> EndReadRecepcionesSinAsociarFacRec(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadRolBCtl(string codigo, AsyncCallback callback, object asyncState);
        RolBCtl EndReadRolBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadRolBCtlByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        RolBCtl EndReadRolBCtlByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadRolBCtlPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<RolBCtl> EndReadRolBCtlPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadRolesCurrentUser(AsyncCallback callback, object asyncState);
        BusinessReadResult<RolBCtl> EndReadRolesCurrentUser(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSerieByCodeEmpUser(string codigoEmpresa, string code, string userName, AsyncCallback callback, object asyncState);
        Serie EndReadSerieByCodeEmpUser(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSeriesByEmpresa(string empresa, AsyncCallback callback, object asyncState);
        BusinessContainer<Serie> EndReadSeriesByEmpresa(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSeriesByEmpSerie(string codigoEmpresa, string filter, string userName, AsyncCallback callback, object asyncState);
        BusinessContainer<Serie> EndReadSeriesByEmpSerie(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadSituacionFamiliar(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<SituacionFamiliar> EndreadSituacionFamiliar(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSituacionFamiliarPagination(string textBoxSearchText, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<SituacionFamiliar> EndReadSituacionFamiliarPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusDistribuidores(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<SusDistribuidor> EndReadSusDistribuidores(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusMonedasActivas(AsyncCallback callback, object asyncState);
        BusinessContainer<SusMonedas> EndReadSusMonedasActivas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusPais(string code, AsyncCallback callback, object asyncState);
        SusPaises EndReadSusPais(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusPaises(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<SusPaises> EndReadSusPaises(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusPaisesByFilterPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<SusPaises> EndReadSusPaisesByFilterPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusProductoEdicionesActivas(AsyncCallback callback, object asyncState);
        BusinessContainer<SusProductoEdicion> EndReadSusProductoEdicionesActivas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusProductoEdicionesPreciosActivas(AsyncCallback callback, object asyncState);
        BusinessContainer<SusProductoEdicion> EndReadSusProductoEdicionesPreciosActivas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusPromocionesActivas(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<SusPromocion> EndReadSusPromocionesActivas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadSusZonasImpuestos(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<SusZonasImpuestos> EndReadSusZonasImpuestos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTagsTiposValoresByEntidadTipoPagination(string textBoxSearchText, string entidad, long idTagTipo, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TagTipoValor> EndReadTagsTiposValoresByEntidadTipoPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTagTipo(string entidad, int onlyObject, AsyncCallback callback, object asyncState);
        TagTipo EndReadTagTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTareasConPreciosInconsistentes(string codProyecto, string codPresupuesto, AsyncCallback callback, object asyncState);
        BusinessReadResult<Descompuesto> EndReadTareasConPreciosInconsistentes(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadTipoArchivoByFilterPagination(string textBoxSearchText, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoArchivo> EndreadTipoArchivoByFilterPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoCambioBCtl(string monedaCode, DateTime fecha, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoCambio> EndReadTipoCambioBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoCambioByFilterAndPagination(string filtroMonBase, string filtroMonExtr, DateTime filtroFechaD, DateTime filtroFechaH, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoCambio> EndReadTipoCambioByFilterAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoIva(string code, AsyncCallback callback, object asyncState);
        TipoIva EndReadTipoIva(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoIvaByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        TipoIva EndReadTipoIvaByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoIvaPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoIva> EndReadTipoIvaPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoPresupuesto(string code, AsyncCallback callback, object asyncState);
        TipoPresupuesto EndReadTipoPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoPresupuestoByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        TipoPresupuesto EndReadTipoPresupuestoByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoPresupuestos(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoPresupuesto> EndReadTipoPresupuestos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTipoPresupuestosPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoPresupuesto> EndReadTipoPresupuestosPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTiposDocumentosCartera(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<TiposDocumentosCartera> EndReadTiposDocumentosCartera(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTiposDocumentosCarteraPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TiposDocumentosCartera> EndReadTiposDocumentosCarteraPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTiposIva(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoIva> EndReadTiposIva(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTiposPresupuesto(AsyncCallback callback, object asyncState);
        BusinessContainer<TipoPresupuesto> EndReadTiposPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTiposPresupuestoPorDefecto(AsyncCallback callback, object asyncState);
        BusinessContainer<TipoPresupuesto> EndReadTiposPresupuestoPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadorArchivoByCodigoAndTipo(int arg0, string tipoAdjunto, AsyncCallback callback, object asyncState);
        BusinessContainer<ArchivoTrabajador> EndReadTrabajadorArchivoByCodigoAndTipo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadTrabajadorBCtl(int trabOrden, AsyncCallback callback, object asyncState);
        TrabajadorBCtl EndreadTrabajadorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadorBCtlByFiltroAndPagination(string filtroPais, string filtroProv, string filtroPob, string filtroCP, string codigo, string filtroEstado, string filtroCategoria, string filtroEmpresa, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TrabajadorBCtl> EndReadTrabajadorBCtlByFiltroAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadorBCtlByNewCode(string code, AsyncCallback callback, object asyncState);
        TrabajadorBCtl EndReadTrabajadorBCtlByNewCode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadorBCtlConImagenPorDefecto(int orden, AsyncCallback callback, object asyncState);
        TrabajadorBCtl EndReadTrabajadorBCtlConImagenPorDefecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadorBCtlPaginationByFiltroAndEstado(string filtro, int beginCount, int endCount, string userName, string tipoBusqueda, AsyncCallback callback, object asyncState);
        BusinessContainer<TrabajadorBCtl> EndReadTrabajadorBCtlPaginationByFiltroAndEstado(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginreadTrabajadoresBCtlGastoPersonal(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<TrabajadorBCtl> EndreadTrabajadoresBCtlGastoPersonal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadoresGrafico(string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadTrabajadoresGrafico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadoresMesGrafico(string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadTrabajadoresMesGrafico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTrabajadPorEmpCatGrafico(string usuario, AsyncCallback callback, object asyncState);
        BusinessContainer<NodoDatosGrafico> EndReadTrabajadPorEmpCatGrafico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTraspasoDeMaterial(long idTraspaso, AsyncCallback callback, object asyncState);
        BusinessReadResult<TraspasoDeMaterial> EndReadTraspasoDeMaterial(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTraspasoDeMaterialByFilter(long arg0, long arg1, long arg2, DateTime dtDesde, DateTime dtHasta, string arg5, string[] arg6, string arg7, string[] arg8, bool validarNivelImputacion, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessReadResult<TraspasoDeMaterial> EndReadTraspasoDeMaterialByFilter(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadTraspasoDeMaterialByUsuario(string arg0, int arg1, int arg2, AsyncCallback callback, object asyncState);
        BusinessReadResult<TraspasoDeMaterial> EndReadTraspasoDeMaterialByUsuario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnidadDeMedida(string code, AsyncCallback callback, object asyncState);
        UnidadDeMedida EndReadUnidadDeMedida(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnidadDeMedidaByCodeDesc(string code, string description, AsyncCallback callback, object asyncState);
        UnidadDeMedida EndReadUnidadDeMedidaByCodeDesc(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnidadDeMedidaPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UnidadDeMedida> EndReadUnidadDeMedidaPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnidadesDeMedida(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UnidadDeMedida> EndReadUnidadesDeMedida(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUniRecibidasYPedidas(string pCompraEmp, long pCompraId, int pCompraLinea, AsyncCallback callback, object asyncState);
        PedidoDeCompraPendiente EndReadUniRecibidasYPedidas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUniRecibidasYPedidasList(List<PedidoDeCompraLin> listPedidoDeCompraLin, AsyncCallback callback, object asyncState);
        BusinessContainer<PedidoDeCompraPendiente> EndReadUniRecibidasYPedidasList(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnitarioPrecios(string idBaseDatos, string codigoGenerado, AsyncCallback callback, object asyncState);
        UnitarioPrecios EndReadUnitarioPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnitarioPreciosByFilterAndPagination(string moneda, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UnitarioPrecios> EndReadUnitarioPreciosByFilterAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnitarioPreciosByFilterByBdAndPagination(string bdprecios, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UnitarioPrecios> EndReadUnitarioPreciosByFilterByBdAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUnitariosByFilterAndPagination(string obra, string presupuesto, string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<Unitario> EndReadUnitariosByFilterAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUsuarioBCtl(string codigo, AsyncCallback callback, object asyncState);
        UsuarioBCtl EndReadUsuarioBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUsuariosBCtl(string filter, int maxCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UsuarioBCtl> EndReadUsuariosBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUsuariosBCtlPagination(string filtro, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UsuarioBCtl> EndReadUsuariosBCtlPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadUsuariosByFiltroAndPagination(string filtroEmp, string filtroObra, string filtroRol, int beginCount, int endCount, AsyncCallback callback, object asyncState);
        BusinessContainer<UsuarioBCtl> EndReadUsuariosByFiltroAndPagination(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadWebBPoints(string arg0, int arg1, AsyncCallback callback, object asyncState);
        BusinessContainer<WebBPoints> EndReadWebBPoints(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadWebRegistro(string regID, AsyncCallback callback, object asyncState);
        WebRegistro EndReadWebRegistro(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReadWebSuscripcionesByRegId(string regID, string arg1, int arg2, AsyncCallback callback, object asyncState);
        BusinessContainer<WebSuscripciones> EndReadWebSuscripcionesByRegId(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRecalcularTotalesPresupuesto(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        void EndRecalcularTotalesPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRecargarRecepcionesMateriales(BusinessContainer<FacturaDeRecepcionLin> containerFacturaDeRecepcionLin, AsyncCallback callback, object asyncState);
        BusinessReadResult<FacturaDeRecepcionLin> EndRecargarRecepcionesMateriales(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReemplazarLineasDeMedicion(BusinessContainer<Unidad> lineasDeMedicion, int precision, AsyncCallback callback, object asyncState);
        decimal EndReemplazarLineasDeMedicion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReemplazarLineasDeMedicionCertificacion(BusinessContainer<LineaMedicionCertificacion> lineasDeMedicion, int precision, AsyncCallback callback, object asyncState);
        decimal EndReemplazarLineasDeMedicionCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginReemplazarLineasDeMedicionProduccion(BusinessContainer<LineaMedicionProduccion> lineasDeMedicion, int precision, AsyncCallback callback, object asyncState);
        decimal EndReemplazarLineasDeMedicionProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRegenerarPassword(UsuarioBCtl usuarioActivo, AsyncCallback callback, object asyncState);
        void EndRegenerarPassword(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRevokeMicrosoftToken(string token, AsyncCallback callback, object asyncState);
        void EndRevokeMicrosoftToken(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSaveDataCodigoPostal(CodigoPostalInfo codigoPostalInfoCP, AsyncCallback callback, object asyncState);
        CodigoPostalInfo EndSaveDataCodigoPostal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSaveDirectoryFiles(string ruta, string arg1, string tipoAdjunto, string entidad, string idioma, string usuario, string empresa, DateTime fechaFactura, string nroFactura, string arg9, string tipoDocumento, AsyncCallback callback, object asyncState);
        void EndSaveDirectoryFiles(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSavePedidoDeCompra(PedidoDeCompra arg0, AsyncCallback callback, object asyncState);
        BusinessResult EndSavePedidoDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSavePedidoDeCompraArchivos(string ruta, string codEmpresa, string tipoDocumento, long nroCorrelativo, string tipoAdjunto, AsyncCallback callback, object asyncState);
        void EndSavePedidoDeCompraArchivos(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSaveTiposPresupuesto(BusinessContainer<TipoPresupuesto> container, string prescosto, string prescert, AsyncCallback callback, object asyncState);
        BusinessContainer<TipoPresupuesto> EndSaveTiposPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSaveUnitario(Unitario unitario, bool isCrearYAgregar, AsyncCallback callback, object asyncState);
        BusinessResult EndSaveUnitario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSaveUnitarioPrecios(UnitarioPrecios unitarioPrecios, bool isCrearYAgregar, AsyncCallback callback, object asyncState);
        BusinessResult EndSaveUnitarioPrecios(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSendLoginPassword(string pass, string twoLetterISOLanguageName, AsyncCallback callback, object asyncState);
        string EndSendLoginPassword(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSePuedeCambiarTarea(NodoPresupuesto nodo, AsyncCallback callback, object asyncState);
        bool EndSePuedeCambiarTarea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSincronizarMedicionCertificacionConPresupuesto(string obra, string presupuesto, int certificacion, DateTime medicionCertificacionFecha, AsyncCallback callback, object asyncState);
        void EndSincronizarMedicionCertificacionConPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSincronizarMedicionProduccionConPresupuesto(string obra, string presupuesto, DateTime medicionProduccion, AsyncCallback callback, object asyncState);
        void EndSincronizarMedicionProduccionConPresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSincronizarPlanning(string obra, string presupuesto, long idVersion, AsyncCallback callback, object asyncState);
        BusinessResult EndSincronizarPlanning(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSuscribirmeDesdeHistorico(string username, string password, AsyncCallback callback, object asyncState);
        LoginInfo EndSuscribirmeDesdeHistorico(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSuscribirmeSinLoginPrevio(string username, string password, AsyncCallback callback, object asyncState);
        LoginInfo EndSuscribirmeSinLoginPrevio(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUndoAplicaConceptosPorcentuales(string obra, string presupuesto, AsyncCallback callback, object asyncState);
        BusinessResult EndUndoAplicaConceptosPorcentuales(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateAlmArticulo(AlmArticulo almArticulo, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateAlmArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginupdateClienteTercerosBCtl(ClienteTercerosBCtl objClienteTerceroBCtl, AsyncCallback callback, object asyncState);
        ClienteTercerosBCtl EndupdateClienteTercerosBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateCRMActividad(CRMActividad cRMActividad, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateCRMActividad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateCrmContacto(CrmContacto objCRMContacto, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateCrmContacto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateCrmCuentas(CrmCuentas objCRMCuenta, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateCrmCuentas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateCrmOportunidad(CrmOportunidades objCRMOportunidad, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateCrmOportunidad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateEmpresaBCtl(EmpresaBCtl empresaBCtl, AsyncCallback callback, object asyncState);
        void EndUpdateEmpresaBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateFacturaDeCompra(FacturaDeCompra recepcionDeMateriales, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateFacturaDeRecepcion(FacturaDeCompra facturaDeRecepcion, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateFacturaDeRecepcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateFacturaDeVenta(FacturaDeVenta facturaDeVenta, AsyncCallback callback, object asyncState);
        long EndUpdateFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateInventario(Inventario arg0, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateInventario(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateMedCertCabFromFact(MedicionCertificacion medicionCert, AsyncCallback callback, object asyncState);
        void EndUpdateMedCertCabFromFact(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateMedicionCertificacionCabecera(MedicionCertificacion medicionCert, AsyncCallback callback, object asyncState);
        void EndUpdateMedicionCertificacionCabecera(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateMedicionCertificacionCabeceraFecha(MedicionCertificacion medicionCertificacion, AsyncCallback callback, object asyncState);
        void EndUpdateMedicionCertificacionCabeceraFecha(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginupdateObraBCtl(ObraBCtl objObraBCtl, AsyncCallback callback, object asyncState);
        ObraBCtl EndupdateObraBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdatePlanningVersiones(PlanningVersiones planificacion, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdatePlanningVersiones(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdatePresupuesto(Presupuesto obraPres, AsyncCallback callback, object asyncState);
        void EndUpdatePresupuesto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginupdateProveedorBCtl(ProveedorBCtl objProveedorBCtl, AsyncCallback callback, object asyncState);
        ProveedorBCtl EndupdateProveedorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateTotalesHojaFinalCertificacion(string obra, string presupuesto, int certificacion, int digitosCalculoVenta, AsyncCallback callback, object asyncState);
        void EndUpdateTotalesHojaFinalCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateTrabajadorBCtl(TrabajadorBCtl trabajadorBCtl, AsyncCallback callback, object asyncState);
        TrabajadorBCtl EndUpdateTrabajadorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateTraspasoDeMaterial(TraspasoDeMaterial traspasoDeMaterial, AsyncCallback callback, object asyncState);
        BusinessResult EndUpdateTraspasoDeMaterial(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateUsuarioBCtl(UsuarioBCtl currentUser, AsyncCallback callback, object asyncState);
        void EndUpdateUsuarioBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateWebSuscripcion(WebSuscripciones webSuscripcion, AsyncCallback callback, object asyncState);
        void EndUpdateWebSuscripcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginValidacionPedidoControlDeSubcontratas(string empresa, string tipoDocumento, long numero, AsyncCallback callback, object asyncState);
        bool EndValidacionPedidoControlDeSubcontratas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginValidarNuevaFechaCertificacion(string obra, string presupuesto, int certificacion, DateTime certDeProyectoFecha, AsyncCallback callback, object asyncState);
        bool EndValidarNuevaFechaCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginValidarNuevaFechaFactDeCertDeProyecto(string obra, string presupuesto, int certificacion, DateTime facturaDeCertFecha, AsyncCallback callback, object asyncState);
        bool EndValidarNuevaFechaFactDeCertDeProyecto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginViewFile(string usuario, string arg1, string idArchivo, string entidad, string arg4, AsyncCallback callback, object asyncState);
        string EndViewFile(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginViewFileGeneral(string usuario, string arg1, string codigo, string entidad, object arg4, AsyncCallback callback, object asyncState);
        string EndViewFileGeneral(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginViewPedidoDeCompraArchivo(string codEmpresa, string tipoDocumento, long nroCorrelativo, long arg3, string usuario, AsyncCallback callback, object asyncState);
        string EndViewPedidoDeCompraArchivo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteAlmArticulo(AlmArticulo almArticulo, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteAlmArticulo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginwriteClienteTercerosBCtl(ClienteTercerosBCtl objClienteTerceroBCtl, AsyncCallback callback, object asyncState);
        BusinessResult EndwriteClienteTercerosBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteCRMActividad(CRMActividad cRMActividad, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteCRMActividad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteCrmContacto(CrmContacto objCRMContacto, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteCrmContacto(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteCrmCuentas(CrmCuentas objCRMCuenta, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteCrmCuentas(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteCrmOportunidad(CrmOportunidades objCRMOportunidad, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteCrmOportunidad(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteDatosIntegracion(string usuario, string password, AsyncCallback callback, object asyncState);
        bool EndWriteDatosIntegracion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteEmpresaBCtl(EmpresaBCtl empresaBCtl, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteEmpresaBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteFacturaDeCompra(FacturaDeCompra recepcionDeMateriales, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteFacturaDeCompra(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteFacturaDeRecepcion(FacturaDeCompra arg0, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteFacturaDeRecepcion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteFacturaDeVenta(FacturaDeVenta facturaDeVenta, AsyncCallback callback, object asyncState);
        long EndWriteFacturaDeVenta(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteHojaFinalCertificacion(BusinessContainer<HojaFinalCertificacion> lineasHojaFinal, AsyncCallback callback, object asyncState);
        void EndWriteHojaFinalCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteIntermidiateToExcel(string path, string arg1, string arg2, bool aCosto, int cantidad, int importe, AsyncCallback callback, object asyncState);
        string EndWriteIntermidiateToExcel(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteMedicionesCertificacionByCertificacion(string sObra, string sPresupuesto, int iMedicionCertificacion, DateTime dtCertificacionFecha, int iCertificacionBase, AsyncCallback callback, object asyncState);
        string EndWriteMedicionesCertificacionByCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteMedicionesCertificacionByProduccion(string sObra, string sPresupuesto, int iMedicionCertificacion, DateTime dtProduccionFecha, DateTime dtProduccionFecha4, AsyncCallback callback, object asyncState);
        string EndWriteMedicionesCertificacionByProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteMedicionesProduccion(string obra, string presupuesto, DateTime fechaProduccion, DateTime auxDate, AsyncCallback callback, object asyncState);
        string EndWriteMedicionesProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteNewMedicionesCertificacion(string sObra, string sPresupuesto, int iMedicionCertificacion, DateTime dtCertificacionFecha, AsyncCallback callback, object asyncState);
        string EndWriteNewMedicionesCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteNewMedicionesProduccion(string obra, string presupuesto, DateTime fechaProduccion, AsyncCallback callback, object asyncState);
        string EndWriteNewMedicionesProduccion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteNuevaHojaFinalCertificacion(string obra, string presupuesto, int arg2, AsyncCallback callback, object asyncState);
        void EndWriteNuevaHojaFinalCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginwriteObraBCtl(ObraBCtl objObraBCtl, AsyncCallback callback, object asyncState);
        BusinessResult EndwriteObraBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWritePresupuestoFinal(BusinessContainer<PresupuestoFinal> lineasHojaFinal, AsyncCallback callback, object asyncState);
        void EndWritePresupuestoFinal(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWritePrimeraHojaFinalCertificacion(string obra, string presupuesto, int arg2, AsyncCallback callback, object asyncState);
        void EndWritePrimeraHojaFinalCertificacion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWritePrimeraVersionPlanning(PlanningVersiones planificacionInicial, AsyncCallback callback, object asyncState);
        BusinessResult EndWritePrimeraVersionPlanning(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginwriteProveedorBCtl(ProveedorBCtl objProveedorBCtl, AsyncCallback callback, object asyncState);
        BusinessResult EndwriteProveedorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteTrabajadorBCtl(TrabajadorBCtl trabajadorBCtl, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteTrabajadorBCtl(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginWriteTraspasoDeMaterial(TraspasoDeMaterial traspasoDeMaterial, AsyncCallback callback, object asyncState);
        BusinessResult EndWriteTraspasoDeMaterial(IAsyncResult result);
    }
}
