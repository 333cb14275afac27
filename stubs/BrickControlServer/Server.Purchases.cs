// Stand-in: the BrickControl server. The store work of the purchase screens that their arguments and the stored orders,
// invoices and receptions define: the invoice and reception lines of an order line, undoing a reception, the orders and
// the advances granted that an advance can go with, whether an advance is already deducted, the extensions of an order,
// and the subcontract-control check of an order and its project's production progress dates.
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Utils;

namespace BrickControlServer
{
    public partial class Server
    {
        // parameters of reads that name no field of what they read ("Operación.parámetro"), and the field each narrows:
        // ReadEstadoPCompraLinea(empresa, tipo, número de pedido, línea) reads the invoice and reception lines of that order line
        private static readonly Dictionary<string, string> camposLeidos = new Dictionary<string, string>
        {
            // keys of the record read and of its parents
            { "ReadEstadoPCompraLinea.codEmpresa", "PCompraEmp" }, { "ReadEstadoPCompraLinea.tipoPedido", "PCompraTipo" },
            { "ReadEstadoPCompraLinea.idPedido", "PCompraId" }, { "ReadEstadoPCompraLinea.nroLinea", "PCompraLinea" },
            { "ReadAlmArticuloById.codigo", "IdArticulo" }, { "ReadArticulosClase1.codigo", "IdArticuloClase1" }, { "ReadArticulosClase1Sub.codigo", "IdArticuloClase1Sub" },
            { "ReadArticulosFamilias.codigo", "IdArticuloFamilia" }, { "ReadArticulosFamiliasSub.codigo", "IdArticuloFamiliaSub" }, { "ReadClaseGeneral.codigo", "IdClaseGeneral" },
            { "ReadClaseGeneralSub.codigo", "IdClaseGeneralSub" }, { "ReadCrmCuentasTipos.codigo", "IdCuentaTipo" }, { "ReadCrmOportunidadesEstados.codigo", "IdOportunidadEstado" },
            { "ReadCrmOportunidadesClase1.codigo", "IdOportunidadClase1" }, { "ReadCrmOportunidadesClase2.codigo", "IdOportunidadClase2" }, { "ReadCrmOportunidadesClase3.codigo", "IdOportunidadClase3" },
            { "ReadCrmOportunidadesClase4.codigo", "IdOportunidadClase4" }, { "ReadCrmOportunidadesClase5.codigo", "IdOportunidadClase5" }, { "ReadCrmOportunidadesClase1Sub.codigo", "SubClase1" },
            { "ReadCrmOportunidadesClase2Sub.codigo", "SubClase2" }, { "ReadCrmOportunidadesClase3Sub.codigo", "SubClase3" }, { "ReadCrmOportunidadesClase4Sub.codigo", "SubClase4" },
            { "ReadCrmOportunidadesClase5Sub.codigo", "SubClase5" }, { "ReadIdiomaById.codigo", "IdIdioma" }, { "ReadInventarioAjusteClasificacion.codigo", "IdAjusteClase" },
            { "ReadInventario.id", "IdInventario" }, { "ReadDelegacion.arg0", "CodigoEmpresa" }, { "ReadDelegacionByCodeDesc.arg0", "CodigoEmpresa" },
            { "ReadDelegacionesByEmpresa.arg0", "CodigoEmpresa" },
            { "ReadCodigoPostalInfo.code", "CodigoPostal" }, { "ReadCodigoPostalInfo.typeObject", "Tipo" }, { "ReadCodigosPostalesInfo.typeObject", "Tipo" },
            { "ReadCodigosPostalesInfo.codigoProvincia", "CodProvinciaId" }, { "CountCodigoPostal.regicod", "Provincia" }, { "ReadCodigoPostalPagination.regicod", "Provincia" },
            { "ReadCabezalProveedor.prrord", "Codigo" }, { "ReadClienteTercerosBCtl.cltord", "Codigo" }, { "readTrabajadorBCtl.trabOrden", "Orden" },
            { "ReadClienteTercerosBCtlByNewCode.code", "CltCodM" }, { "ReadProveedorBCtlByNewCode.code", "PrrCodM" }, { "ReadTrabajadorBCtlByNewCode.code", "TraOrdenM" },
            { "ReadCrmCuentasConImagenPorDefecto.codigoRelacion", "Codigo" }, { "ReadCrmOportunidadesVersionActiva.codigoRelacion", "IdOportunidad" },
            { "ReadCrmOportunidadesVersionActivaByCodeDesc.code", "IdOportunidad" }, { "ReadCrmOportunidadesConImagenPorDefecto.arg0", "IdOportunidad" },
            { "ReadCRMActividadByContacto.codigo", "IdContacto" }, { "ReadCRMActividadByCuenta.codigo", "IdCuenta" }, { "ReadCursoByCodeDesc.arg0", "Codigo" },
            { "ReadObraTipo.arg0", "Id" }, { "ReadObraTipoSub.arg0", "IdTipo" }, { "ReadObraTipoSub.arg1", "IdTipoSub" },
            { "ReadObraTipoSubPagination.obraTipo", "IdTipo" }, { "CountObraTipoSubByFiltroAndEstado.obraTipo", "IdTipo" }, { "ReadMonedaByCodigo.pueTraMon", "Codigo" },
            { "ReadDescompuestoByCapitulo.codigoOferta", "Presupuesto" }, { "ReadDescompuestosDeCapituloPagination.codigoOferta", "Presupuesto" },
            { "ReadDescompuestoByCapitulo.codPresupuesto", "Capitulo" }, { "ReadDescompuestosDeCapituloPagination.codPresupuesto", "Capitulo" },
            { "ReadTareasConPreciosInconsistentes.codProyecto", "Obra" }, { "ReadEnlaceUnitarios.obraUnitario", "Obra" }, { "ReadEnlaceUnitarios.descompuestoUnitario", "DescompuestoPadre" },
            { "ReadMedicionCertificacionCabecera.certificacion", "Codigo" }, { "ReadLineasDeMedicionCertificacion.certificacion", "Codigo" },
            { "ReadLineasDeMedicionCertificacion.tipoPresupuesto", "Presupuesto" }, { "ReadLineasDeMedicionProduccion.tipoPresupuesto", "Presupuesto" },
            { "ReadNodosMedicionProduccionRaiz.medicionProduccion", "Fecha" }, { "ReadParticularUnitario.codigoGenerado", "Codigo" }, { "ReadUnitarioPrecios.codigoGenerado", "Codigo" },
            { "ReadPedidoDeCompra.nroPedido", "Numero" }, { "ReadPedidosDeCompraByFilter.tipoDocPedido", "TipoDocumento" }, { "ReadFacturasDeCompraCabPagination.arg7", "TipoDocumento" },
            { "ReadUniRecibidasYPedidas.pCompraEmp", "CodEmpresa" }, { "ReadUniRecibidasYPedidas.pCompraId", "IdPedido" }, { "ReadUniRecibidasYPedidas.pCompraLinea", "NroLinea" },
            { "ReadWebRegistro.regID", "Id" }, { "CountDelegacionesByEmpresa.arg1", "CodigoEmpresa" }, { "ReadDelegacionesByEmpresaPagination.arg3", "CodigoEmpresa" },
            { "CountMonedaConfiguracion.codigo", "MonedaOrigen" }, { "ReadMonedaConfiguracionPagination.codigo", "MonedaOrigen" }, { "ReadFormaDePagoVtoByCodigo.codigo", "CodigoFPago" },
            { "CountProvincias.codigo", "PAISCOD" }, { "ReadProvinciasPagination.codigo", "PAISCOD" }, { "ReadNodoAsociacionUsuarioBCtlPagination.codigo", "CodUsuario" },
            { "ReadCapitulosByFilterObraAndPresPagination.cOb", "Obra" }, { "ReadCapitulosByFilterObraAndPresPagination.cPrt", "Presupuesto" },
            { "ReadConceptoPorcentualByFilter.codProyecto", "ObrCod" }, { "ReadConceptoPorcentualByFilter.codPresupuesto", "TPrecod" },
            { "ReadConfiguracionFirmasAprobacion.compraTipoSeleccionado", "IdTipoCompra" }, { "ReadConfiguracionFirmasAprobacion.arg1", "TipoTransaccionExterna" },
            { "ReadNodoCalculoRecursoPlanificacion.capitulo", "AnCapCod" }, { "ReadNodoCalculoRecursoPlanificacion.unidadObra", "AnDesCod" }, { "ReadNodoCalculoRecursoPlanificacion.contrato", "AnDesCon" },
            { "countAcopiodeNecesidades.capituloCod", "AnCapCod" }, { "countAcopiodeNecesidades.descompuestoCod", "AnDesCod" }, { "countAcopiodeNecesidades.contratoCod", "AnDesCon" },
            { "readAcopNecePagination.cOb", "ObrCod" }, { "readAcopNecePagination.codComp", "Presupuesto" }, { "readAcopNecePagination.codRepTrab", "AnCapCod" },
            { "readAcopNecePagination.codRepMaq", "AnDesCod" }, { "readAcopNecePagination.incTrans", "AnDesCon" },
            // held by a stored record of another kind ("Clase.Campo", heldBy; "!": by none): the articles with stock in a warehouse
            // (tipo, almacén, empresa), with an entry in a cost centre (tipo OB/GP, código), out of an inventory; the contacts of
            // the accounts of an opportunity; the currency of a budget; the supplier and currency of a pending line's order
            { "ReadAlmArticuloByAlmacenStock.codempresa", "ArticuloStockInfo.TipoAlmacen" }, { "ReadAlmArticuloByAlmacenStock.codalmacen", "ArticuloStockInfo.CodAlmacen" },
            { "ReadAlmArticuloByAlmacenStock.codubicacion", "ArticuloStockInfo.CodEmpresa" }, { "CountAlmArticuloByAlmacenStock.nAlmacenIdAlmacenOrigen", "ArticuloStockInfo.TipoAlmacen" },
            { "CountAlmArticuloByAlmacenStock.nAlmacenCodigoAlmacenOrigen", "ArticuloStockInfo.CodAlmacen" }, { "CountAlmArticuloByAlmacenStock.almacenEmpresa", "ArticuloStockInfo.CodEmpresa" },
            { "ReadAlmArticuloByCentroCosto.codempresa", "FacturaDeCompraLinea.CentroCosto" }, { "ReadAlmArticuloByCentroCosto.codobra", "FacturaDeCompraLinea.Obra" },
            { "CountAlmArticuloByCentroCosto.pNombreArticuloCodigo", "FacturaDeCompraLinea.CentroCosto" }, { "CountAlmArticuloByCentroCosto.pNombreCentroCosteCodigo", "FacturaDeCompraLinea.Obra" },
            { "ReadAlmArticuloFueraDeInventario.codEmpresa", "!InventarioArticulo.CodEmpresa" }, { "ReadAlmArticuloFueraDeInventario.tipoAlmacen", "!InventarioArticulo.TipoAlmacen" },
            { "ReadAlmArticuloFueraDeInventario.idAlmacen", "!InventarioArticulo.IdAlmacen" }, { "ReadAlmArticuloFueraDeInventario.fecha", "!InventarioArticulo.Fecha" },
            { "ReadAlmArticuloFueraDeInventario.idInventario", "!InventarioArticulo.IdInventario" },
            { "ReadCrmCuentasContactosByOportunidad.idOportunidad", "CrmOportunidadesClientes.IdOportunidad" },
            { "ReadCrmCuentasContactosByOportunidad.idOportunidadVersion", "CrmOportunidadesClientes.IdOportunidadVersion" },
            { "CountCrmCuentasContactosByOportunidad.idOportunidad", "CrmOportunidadesClientes.IdOportunidad" },
            { "CountCrmCuentasContactosByOportunidad.idOportunidadVersion", "CrmOportunidadesClientes.IdOportunidadVersion" },
            { "ReadMonedaByObraPres.obra", "Presupuesto.ObrCod" }, { "ReadMonedaByObraPres.presupuesto", "Presupuesto.TPreCod" }, { "ReadMonedaByObraPres.Codigo", "ObrMonPC" },
            { "ReadPedidoDeCompraPendiente.codProveedor", "PedidoDeCompra.CodProveedor" }, { "ReadPedidoDeCompraPendiente.codMoneda", "PedidoDeCompra.CodMoneda" },
            { "GetCapitulosCertificacion.obra", "MedicionCertificacion.Obra" }, { "GetCapitulosCertificacion.presupuesto", "MedicionCertificacion.Presupuesto" },
            { "GetCapitulosCertificacion.numCertif", "MedicionCertificacion.Codigo" }, { "GetCapitulosCertificacion.Codigo", "Capitulo" },
            // optional filters of searches and reports
            { "CountActividadesMotivosCompletadoByFiltroAndAlcanceAndEstado.estado", "Activo" },
            { "CountActividadesTiposByFiltroAndAlcanceAndEstado.estado", "Activo" },
            { "ReadActividadesMotivosCompletadoByFiltroAndAlcanceAndEstadoPagination.estado", "Activo" },
            { "ReadActividadesTiposByFiltroAndAlcanceAndEstadoPagination.estado", "Activo" }, { "CountAlmArticuloByFilter.arg1", "IdArticuloFamilia" },
            { "CountAlmArticuloByFilter.arg2", "IdArticuloFamiliaSub" }, { "CountAlmArticuloByFilter.arg3", "IdClaseGeneral" },
            { "CountAlmArticuloByFilter.arg4", "IdClaseGeneralSub" }, { "CountAlmArticuloByFilter.stockeable", "Stockeable" },
            { "ReadAlmArticuloByFilterPagination.arg1", "IdArticuloFamilia" }, { "ReadAlmArticuloByFilterPagination.arg2", "IdArticuloFamiliaSub" },
            { "ReadAlmArticuloByFilterPagination.arg3", "IdClaseGeneral" }, { "ReadAlmArticuloByFilterPagination.arg4", "IdClaseGeneralSub" },
            { "ReadAlmArticuloByFilterPagination.stockeable", "Stockeable" }, { "ReadAlmArticuloByFilterPagination.arg8", "Activo" },
            { "ReadAlmArticuloByFilterPagination.arg9", "Stockeable" }, { "ReadAlmArticuloFueraDeInventario.arg1", "IdArticuloFamilia" },
            { "ReadAlmArticuloFueraDeInventario.arg2", "IdArticuloFamiliaSub" }, { "ReadAlmArticuloFueraDeInventario.arg3", "IdClaseGeneral" },
            { "ReadAlmArticuloFueraDeInventario.arg4", "IdClaseGeneralSub" }, { "CountAlmacenInfoByFilters.almacenEmpresa", "CodEmpresa" },
            { "CountAlmacenInfoByFilters.arg3", "Tipo" }, { "ReadAlmacenInfoByFilters.almacenEmpresa", "CodEmpresa" },
            { "ReadAlmacenInfoByFilters.arg3", "Tipo" }, { "CountArticulosClase1SubByFiltroAndEstado.tipoSel", "Activo" },
            { "CountArticulosFamiliasSubByFiltroAndEstado.tipoSel", "Activo" }, { "CountClaseGeneralSubByFiltroAndEstado.tipoSel", "Activo" },
            { "ReadArticulosClase1SubPagination.tipoSel", "Activo" }, { "ReadArticulosFamiliasSubPagination.tipoSel", "Activo" },
            { "ReadClaseGeneralSubPagination.tipoSel", "Activo" }, { "CountContactosClase1SubByFiltroAndEstado.estadoActivos", "Activo" },
            { "CountCuentasClase1SubByFiltroAndEstado.estadoActivos", "Activo" }, { "CountCuentasClase2SubByFiltroAndEstado.estadoActivos", "Activo" },
            { "CountOportunidadesClase1SubByFiltroAndEstado.estadoActivos", "Activo" },
            { "CountOportunidadesClase2SubByFiltroAndEstado.estadoActivos", "Activo" },
            { "CountOportunidadesClase3SubByFiltroAndEstado.estadoActivos", "Activo" },
            { "CountOportunidadesClase4SubByFiltroAndEstado.estadoActivos", "Activo" },
            { "CountOportunidadesClase5SubByFiltroAndEstado.estadoActivos", "Activo" }, { "ReadContactosClase1SubPagination.estadoActivos", "Activo" },
            { "ReadCrmCuentasClase1SubPagination.estadoActivos", "Activo" }, { "ReadCrmCuentasClase2SubPagination.estadoActivos", "Activo" },
            { "ReadCrmOportunidadesClase1SubPagination.estadoActivos", "Activo" }, { "ReadCrmOportunidadesClase2SubPagination.estadoActivos", "Activo" },
            { "ReadCrmOportunidadesClase3SubPagination.estadoActivos", "Activo" }, { "ReadCrmOportunidadesClase4SubPagination.estadoActivos", "Activo" },
            { "ReadCrmOportunidadesClase5SubPagination.estadoActivos", "Activo" }, { "CountCuentasTipoByFiltroAndEstado.status", "Activo" },
            { "ReadCrmCuentasTipoPagination.status", "Activo" }, { "CountCrmOportunidadesEstadosByFilterAndEstado.estado", "Activo" },
            { "ReadCrmOportunidadesEstadosByFilterAndEstadoPagination.estado", "Activo" }, { "CountIdiomasByFiltroAndEstado.tipoEstado", "Activo" },
            { "ReadIdiomasByFiltroAndEstadoPagination.tipoEstado", "Activo" }, { "CountObraTipo.estado", "Activo" },
            { "ReadObraTipoPagination.estado", "Activo" }, { "CountObraTipoSubByFiltroAndEstado.estado", "Activo" },
            { "ReadObraTipoSubPagination.estado", "Activo" }, { "CountCrmOportunidadesByFiltroAndEstado.arg1", "Activo" },
            { "ReadCrmOportunidadesByFilterPagination.arg1", "Activo" }, { "ReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination.estado", "Activo" },
            { "ReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination.arg3", "Clasificacion" },
            { "ReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination.arg4", "Estado" },
            { "ReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination.selectionStart", "ProbabilidadDesde" },
            { "ReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination.selectionEnd", "ProbabilidadHasta" },
            { "ReadCrmCuentasPagination.arg3", "TipoCuenta" }, { "ReadCrmCuentasPagination.arg4", "Clasificacion" },
            { "CountClienteTercerosBCtl.arg1", "Activo" }, { "ReadClienteTercerosBCtlPagination.arg3", "Activo" }, { "CountClientesBCtlByFiltro.arg4", "Activo" },
            { "CountClientesBCtlByFiltro.filtroCP", "CodigoPostal" }, { "ReadClientesBCtlByFiltroAndPagination.arg4", "Activo" },
            { "ReadClientesBCtlByFiltroAndPagination.filtroCP", "CodigoPostal" }, { "CountProveedorBCtl.arg1", "Activo" },
            { "ReadProveedorBCtlPagination.arg1", "Activo" }, { "CountProveedorBCtlByFiltro.arg4", "Activo" },
            { "CountProveedorBCtlByFiltro.filtroCP", "CodigoPostal" }, { "ReadProveedorBCtlByFiltroAndPagination.arg4", "Activo" },
            { "ReadProveedorBCtlByFiltroAndPagination.filtroCP", "CodigoPostal" }, { "CountEmpresaBCtl.arg2", "Activo" }, { "ReadEmpresaBCtlPagination.filter", "Activo" },
            { "CountEmpresaBCtlByFiltro.arg4", "Activo" }, { "CountEmpresaBCtlByFiltro.filtroCP", "CodigoPostal" },
            { "CountEmpresaBCtlByFiltro.filtroPob", "NomPoblacionEmpresa" }, { "ReadEmpresaBCtlByFiltroAndExternalAttributesPagination.arg4", "Activo" },
            { "ReadEmpresaBCtlByFiltroAndExternalAttributesPagination.filtroCP", "CodigoPostal" },
            { "ReadEmpresaBCtlByFiltroAndExternalAttributesPagination.filtroPob", "NomPoblacionEmpresa" },
            { "CountProyectosByFiltrosAndEstado.codCli", "CodigoClientes" }, { "CountProyectosByFiltrosAndEstado.filtroCP", "CodigoPostalAlfanumerico" },
            { "CountProyectosByFiltrosAndEstado.filtroPais", "Pais_CodigoPais" }, { "ReadProyectosByFiltrosAndPagination.codCli", "CodigoClientes" },
            { "ReadProyectosByFiltrosAndPagination.filtroCP", "CodigoPostalAlfanumerico" },
            { "ReadProyectosByFiltrosAndPagination.filtroPais", "Pais_CodigoPais" }, { "CountTrabajadorBCtlByFiltro.filtroCP", "CodigoAPostal" },
            { "ReadTrabajadorBCtlByFiltroAndPagination.filtroCP", "CodigoAPostal" }, { "CountFacturasVentaGlobales.arg2", "NroFactura" },
            { "CountFacturasVentaGlobales.codigoCliente", "Cliente" }, { "CountFacturasVentaGlobales.codigoMoneda", "MonedaOrigen" },
            { "CountFacturasVentaGlobales.obra", "Promocion" }, { "ReadCabezalFacturaDeVentaPagination.arg3", "NroFactura" },
            { "ReadCabezalFacturaDeVentaPagination.codigoCliente", "Cliente" }, { "ReadCabezalFacturaDeVentaPagination.codigoMoneda", "MonedaOrigen" },
            { "ReadCabezalFacturaDeVentaPagination.obra", "Promocion" }, { "ReadFacturasDeCompraCabPagination.arg8", "TipoFactura" },
            { "ReadFacturasDeCompraCabPagination.codigoMoneda", "MonedaOrigen" }, { "ReadFacturasDeCompraCabPagination.numeroFactura", "NroFactura" },
            { "ReadRecepcionesSinAsociarFacRec.codMoneda", "MonedaOrigen" }, { "CountInventarioByFilters.arg6", "Tipo" },
            { "ReadInventarioByFilters.arg6", "Tipo" }, { "CountInventarioByFilters.tipo", "TipoAlmacen" }, { "ReadInventarioByFilters.tipo", "TipoAlmacen" }, { "ReadMovimientoArticuloInfoByFilters.arg7", "TipoTransaccion" },
            { "CountTraspasoDeMaterialByFilter.arg0", "IdArticulo" }, { "ReadTraspasoDeMaterialByFilter.arg0", "IdArticulo" },
            { "CountInformePartesDeTrabajo.cCosto", "CentroCosto" }, { "CountNodosResultadoProyecto.filtroNaturaleza", "MovimientoNaturaleza" },
            { "ReadNodosResultadoProyecto.filtroNaturaleza", "MovimientoNaturaleza" }, { "ReadInformePartesDeTrabajo.cCosto", "CentroCosto" },
            { "CountParteTrabajadorBCtlAgrupado.cCosto", "CentroCostos" }, { "ReadNodosPartesTrabajadorBCtl.cCosto", "CentroCostos" },
            { "CountNodosFacturaCompra.filtroMonedaO", "FacturaMonedaCodigo" }, { "ReadNodosFacturaCompra.filtroMonedaO", "FacturaMonedaCodigo" },
            { "CountNodosFacturaCompraVencimiento.filtroMoneda", "FacturaMonedaCodigo" },
            { "CountNodosFacturaCompraVencimiento.filtroFPago", "FormaDePagoCodigo" },
            { "ReadNodosFacturaCompraVencimiento.filtroMoneda", "FacturaMonedaCodigo" }, { "ReadNodosFacturaCompraVencimiento.filtroFPago", "FormaDePagoCodigo" },
            { "ReadNodosMedicionCertificacionRaiz.medicionCertificacionFecha", "Fecha" }, { "ReadNodoCalculoRecurso.arg2", "AnTipUni" },
            { "CountTipoCambioByFilterAndPagination.filtroMonBase", "CodMonedaD" }, { "CountTipoCambioByFilterAndPagination.filtroMonExtr", "CodMonedaO" },
            { "ReadTipoCambioByFilterAndPagination.filtroMonBase", "CodMonedaD" }, { "ReadTipoCambioByFilterAndPagination.filtroMonExtr", "CodMonedaO" },
            { "ReadPedidoDeCompraPendiente.numeroPedido", "NroPedido" }, { "ReadPedidosDeCompraByFilter.numeroPedido", "Numero" },
            { "ReadPlantillaWordBC.concepto", "Tipo" }, { "CountProvincias.arg1", "filtro" }, { "ReadArticulosClase1ByCodDesc.description", "Nombre" },
            { "ReadArticulosFamiliasByCodDesc.description", "Nombre" }, { "ReadCRMActividadMotivoCompletadoByCodDesc.description", "Nombre" },
            { "ReadCRMActividadTipoByCodDesc.description", "Nombre" }, { "ReadClaseGeneralByCodDesc.description", "Nombre" },
            { "ReadCrmContactoByCodeDesc.description", "NombreCompleto" }, { "ReadCrmContactosClase1ByCodDesc.description", "Nombre" },
            { "ReadCrmCuentasClase1ByCodDesc.description", "Nombre" }, { "ReadCrmCuentasClase2ByCodDesc.description", "Nombre" },
            { "ReadCrmCuentasTipoByCodDesc.description", "Nombre" }, { "ReadCrmOportunidadesClase1ByCodDesc.description", "Nombre" },
            { "ReadCrmOportunidadesClase2ByCodDesc.description", "Nombre" }, { "ReadCrmOportunidadesClase3ByCodDesc.description", "Nombre" },
            { "ReadCrmOportunidadesClase4ByCodDesc.description", "Nombre" }, { "ReadCrmOportunidadesClase5ByCodDesc.description", "Nombre" },
            { "ReadCrmOportunidadesEstadosByCodeDesc.description", "Nombre" }, { "ReadCrmOrigenDatosByCodeDesc.description", "Nombre" },
            { "ReadIdiomaByCodDesc.description", "Nombre" }, { "ReadEmpresaByCodeDesc.description", "Denominacion" },
            { "ReadRolBCtlByCodeDesc.description", "Denominacion" },
            // no field of the stored rows (""): the period the stock is valued over
            { "CountAlmacenStockByFilter.date", "" }, { "CountAlmacenStockByFilter.date4", "" }, { "ReadAlmacenStockByFilter.date", "" }, { "ReadAlmacenStockByFilter.date4", "" },
            // held by a stored record of another kind: the article's classes on stock rows, inventory lines and transfers; the project
            // of a purchase invoice's lines; the customer, currency and payment method of the sales invoice of a due date
            { "CountAlmacenStockByFilter.familia", "AlmArticulo.IdArticuloFamilia" }, { "CountAlmacenStockByFilter.familiaSub", "AlmArticulo.IdArticuloFamiliaSub" },
            { "CountAlmacenStockByFilter.claseGeneral", "AlmArticulo.IdClaseGeneral" }, { "CountAlmacenStockByFilter.claseGeneralSub", "AlmArticulo.IdClaseGeneralSub" },
            { "CountAlmacenStockByFilter.clasificacion", "AlmArticulo.IdArticuloClase1" }, { "CountAlmacenStockByFilter.clasificacionSub", "AlmArticulo.IdArticuloClase1Sub" },
            { "ReadAlmacenStockByFilter.familia", "AlmArticulo.IdArticuloFamilia" }, { "ReadAlmacenStockByFilter.familiaSub", "AlmArticulo.IdArticuloFamiliaSub" },
            { "ReadAlmacenStockByFilter.claseGeneral", "AlmArticulo.IdClaseGeneral" }, { "ReadAlmacenStockByFilter.claseGeneralSub", "AlmArticulo.IdClaseGeneralSub" },
            { "ReadAlmacenStockByFilter.clasificacion", "AlmArticulo.IdArticuloClase1" }, { "ReadAlmacenStockByFilter.clasificacionSub", "AlmArticulo.IdArticuloClase1Sub" },
            { "CountInventarioArticuloByFilters.familia", "AlmArticulo.IdArticuloFamilia" }, { "CountInventarioArticuloByFilters.familiaSub", "AlmArticulo.IdArticuloFamiliaSub" },
            { "CountInventarioArticuloByFilters.claseGeneral", "AlmArticulo.IdClaseGeneral" }, { "CountInventarioArticuloByFilters.claseGeneralSub", "AlmArticulo.IdClaseGeneralSub" },
            { "CountInventarioArticuloByFilters.clasificacion", "AlmArticulo.IdArticuloClase1" }, { "CountInventarioArticuloByFilters.clasificacionSub", "AlmArticulo.IdArticuloClase1Sub" },
            { "ReadInventarioArticuloByFilters.familia", "AlmArticulo.IdArticuloFamilia" }, { "ReadInventarioArticuloByFilters.familiaSub", "AlmArticulo.IdArticuloFamiliaSub" },
            { "ReadInventarioArticuloByFilters.claseGeneral", "AlmArticulo.IdClaseGeneral" }, { "ReadInventarioArticuloByFilters.claseGeneralSub", "AlmArticulo.IdClaseGeneralSub" },
            { "ReadInventarioArticuloByFilters.clasificacion", "AlmArticulo.IdArticuloClase1" }, { "ReadInventarioArticuloByFilters.clasificacionSub", "AlmArticulo.IdArticuloClase1Sub" },
            { "CountTraspasoDeMaterialByFilter.arg1", "AlmArticulo.IdArticuloFamilia" }, { "CountTraspasoDeMaterialByFilter.arg2", "AlmArticulo.IdArticuloFamiliaSub" },
            { "ReadTraspasoDeMaterialByFilter.arg1", "AlmArticulo.IdArticuloFamilia" }, { "ReadTraspasoDeMaterialByFilter.arg2", "AlmArticulo.IdArticuloFamiliaSub" },
            { "ReadFacturasDeCompraCabPagination.obra", "FacturaDeCompraLinea.Obra" },
            { "CountInfFacturaDeVentaVencimientos.codCliente", "FacturaDeVenta.Cliente" }, { "CountInfFacturaDeVentaVencimientos.filtroMoneda", "FacturaDeVenta.MonedaOrigen" }, { "CountInfFacturaDeVentaVencimientos.filtroFPago", "FacturaDeVenta.FormaPago" },
            { "ReadInfFacturaDeVentaVencimientos.codCliente", "FacturaDeVenta.Cliente" }, { "ReadInfFacturaDeVentaVencimientos.filtroMoneda", "FacturaDeVenta.MonedaOrigen" }, { "ReadInfFacturaDeVentaVencimientos.filtroFPago", "FacturaDeVenta.FormaPago" },
        };

        /// <summary>
        /// Si la operación es una de las de compras que hacen trabajo en el almacén, lo hace y deja su respuesta en
        /// <paramref name="answer"/>; si no, responde false.
        /// </summary>
        private bool compras(Dictionary<Type, List<BusinessObject>> store, string operation, object[] args, List<BusinessObject> sent, out object answer)
        {
            answer = null;
            switch (operation)
            {
                case "DeshacerRecepcionPCompra":
                    answer = deshacerRecepcion(store, sent);
                    return true;
                case "PedidosCompraAVincularConAnticipo":
                    // (empresa, proveedor, moneda, …): los pedidos (tipo P, al que se vincula el anticipo) guardados de ese
                    // proveedor en esa empresa y moneda, por su número
                    answer = store.Values.SelectMany(l => l).OfType<PedidoDeCompra>().Where(p => sameValue(p.CodEmpresa, args[0]) && p.CodProveedor == (int)args[1]
                        && sameValue(p.CodMoneda, args[2]) && p.TipoDocumento == PedidoDeCompra.TIPO_DOC_PEDIDO).ToDictionary(p => p.NroCorrelativo, p => p.Numero);
                    return true;
                case "AnticiposConcedidosRelacionadosEmpresaProveedorMonedaOrigen":
                    // (empresa, proveedor, moneda, …): los anticipos concedidos guardados (las líneas A de las facturas de ese
                    // proveedor en esa empresa y moneda), cada código con la factura que lo concedió
                    answer = concesiones(store, args).GroupBy(c => c.Item2.AnticipoCodigo)
                        .ToDictionary(g => g.Key, g => g.Key + " (" + g.First().Item1.NroFactura + ")");
                    return true;
                case "DatosAnticipoRelacionado":
                    // (empresa, proveedor, moneda, anticipo, …): del anticipo concedido guardado, PRO y su proyecto o PED, su pedido
                    // y el número de este; y su código de IVA (nada si no está guardado)
                    FacturaDeCompraLinea concedido = concesiones(store, args).Select(c => c.Item2).FirstOrDefault(l => l.AnticipoCodigo == (string)args[3]);
                    PedidoDeCompra vinculado = concedido == null ? null
                        : (PedidoDeCompra)guardados(store, PEDIDOS, new object[] { concedido.AnticipoPCompraEmp, concedido.AnticipoPCompraTipo, concedido.AnticipoPCompraId }).FirstOrDefault();
                    answer = concedido == null ? new List<string>() : new List<string>
                    {
                        string.IsNullOrWhiteSpace(concedido.AnticipoObra) ? "PED" : "PRO", concedido.AnticipoObra, Convert.ToString(concedido.AnticipoPCompraId),
                        vinculado == null ? string.Empty : vinculado.Numero, concedido.CodIva,
                    };
                    return true;
                case "ListPedidoDeCompraAmpliaciones":
                    // (empresa, tipo, número de pedido): los números de las ampliaciones del pedido guardado
                    answer = guardados(store, PEDIDOS, args).Cast<PedidoDeCompra>().SelectMany(p => p.Ampliaciones ?? new BusinessContainer<PedidoDeCompraAmp>())
                        .Select(a => a.NroAmpliacion).ToList();
                    return true;
                case "AnticipoConDeduccionesYaAplicadas":
                    // (empresa, proveedor, anticipo): si alguna línea de factura guardada de ese proveedor en esa empresa deduce (tipo D)
                    // ese anticipo
                    answer = guardados<FacturaDeCompraLinea>(store).Any(l => sameValue(l.Empresa, args[0]) && l.CodProveedor == (int)args[1]
                        && l.AnticipoTipo == "D" && l.AnticipoCodigo == (string)args[2]);
                    return true;
                case "ValidacionPedidoControlDeSubcontratas":
                    answer = controlDeSubcontratas(store, args);
                    return true;
                case "ObtenerAvancesDeProyectoPedidoControlDeSubcontratas":
                    // (empresa, tipo, número de pedido): las fechas de los avances de producción guardados del proyecto de sus líneas
                    List<string> proyectos = lineasDePedido(store, args).Select(l => l.CodProyecto).ToList();
                    answer = stored(store, typeof(MedicionProduccion)).Cast<MedicionProduccion>().Where(m => proyectos.Any(p => sameValue(m.Obra, p)))
                        .Select(m => m.Fecha).Distinct().OrderBy(f => f).ToList();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DeshacerRecepcionPCompra(líneas): las líneas enviadas se quitan de la factura o recepción guardada que las tiene (la
        /// línea de su clave); si alguna no está guardada no se quita ninguna, y se responde el resultado sin éxito que muestran
        /// sus llamadas.
        /// </summary>
        private static BusinessResult deshacerRecepcion(Dictionary<Type, List<BusinessObject>> store, List<BusinessObject> lineas)
        {
            List<FacturaDeCompra> facturas = store.Values.SelectMany(l => l).OfType<FacturaDeCompra>().Where(f => f.Lineas != null).ToList();
            List<FacturaDeCompraLinea> guardadas = facturas.SelectMany(f => f.Lineas).ToList();
            BusinessResult result = new BusinessResult { Count = lineas.Count };
            List<BusinessObject> faltan = lineas.Where(s => !guardadas.Any(l => Equals(key(s), key(l)))).ToList();
            if (faltan.Count > 0)
            {
                result.IsSuccess = false;
                result.Errors.Add("DeshacerRecepcionPCompra: no stored invoice or reception holds the line " + string.Join(", ", faltan.Select(key)));
                return result;
            }
            foreach (FacturaDeCompra factura in facturas)
                foreach (FacturaDeCompraLinea linea in factura.Lineas.Where(l => lineas.Any(s => Equals(key(s), key(l)))).ToList())
                    factura.Lineas.Remove(linea);
            return result;
        }

        // the lines granting an advance (type A) of the stored invoices of a company, supplier and currency (the first three
        // arguments), each with its invoice
        private static IEnumerable<Tuple<FacturaDeCompra, FacturaDeCompraLinea>> concesiones(Dictionary<Type, List<BusinessObject>> store, object[] args)
        {
            return store.Values.SelectMany(l => l).OfType<FacturaDeCompra>()
                .Where(f => sameValue(f.Empresa, args[0]) && f.CodProveedor == (int)args[1] && sameValue(f.MonedaOrigen, args[2]))
                .SelectMany(f => (f.Lineas ?? new BusinessContainer<FacturaDeCompraLinea>()).Where(l => l.AnticipoTipo == "A" && !string.IsNullOrWhiteSpace(l.AnticipoCodigo))
                    .Select(l => Tuple.Create(f, l)));
        }

        // the lines of the stored order of that company, type and number (the first three arguments); none if it isn't stored
        private static List<PedidoDeCompraLin> lineasDePedido(Dictionary<Type, List<BusinessObject>> store, object[] args)
        {
            PedidoDeCompra pedido = (PedidoDeCompra)guardados(store, PEDIDOS, args.Take(3).ToArray()).FirstOrDefault();
            return pedido == null || pedido.Lineas == null ? new List<PedidoDeCompraLin>() : pedido.Lineas.ToList();
        }

        /// <summary>
        /// ValidacionPedidoControlDeSubcontratas(empresa, tipo, número de pedido): si las líneas del pedido guardado cumplen lo
        /// que su pantalla pide para imprimirlo: todas del mismo proyecto, asignadas a una tarea (y no a un recurso suyo) y sin
        /// dos en la misma tarea.
        /// </summary>
        private static bool controlDeSubcontratas(Dictionary<Type, List<BusinessObject>> store, object[] args)
        {
            List<PedidoDeCompraLin> lineas = lineasDePedido(store, args);
            return lineas.Count > 0 && !string.IsNullOrWhiteSpace(lineas[0].CodProyecto) && lineas.All(l => sameValue(l.CodProyecto, lineas[0].CodProyecto))
                && lineas.All(l => !string.IsNullOrWhiteSpace(l.CodDescompuesto) && string.IsNullOrWhiteSpace(l.CodUnitario))
                && lineas.Select(l => string.Join("|", l.CodPresupuesto, l.CodCapitulo, l.CodDescompuesto, l.CodContrato)).Distinct().Count() == lineas.Count;
        }
    }
}
