// Stand-in: the BrickControl server. The store work of the purchase screens that their arguments and the stored orders,
// invoices and receptions define: the invoice and reception lines of an order line, undoing a reception, the orders and
// the advances granted that an advance can go with, and the subcontract-control check of an order and its project's
// production progress dates.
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
            { "ReadCodigosPostalesInfo.codigoProvincia", "CodProvinciaId" }, { "CountCodigoPostal.regicod", "CodProvinciaId" }, { "ReadCodigoPostalPagination.regicod", "Provincia" },
            { "ReadCabezalProveedor.prrord", "Codigo" }, { "ReadClienteTercerosBCtl.cltord", "Codigo" }, { "readTrabajadorBCtl.trabOrden", "Orden" },
            { "ReadClienteTercerosBCtlByNewCode.code", "CltCodM" }, { "ReadProveedorBCtlByNewCode.code", "PrrCodM" }, { "ReadTrabajadorBCtlByNewCode.code", "TraOrdenM" },
            { "ReadCrmCuentasConImagenPorDefecto.codigoRelacion", "Codigo" }, { "ReadCrmOportunidadesVersionActiva.codigoRelacion", "IdOportunidad" },
            { "ReadCrmOportunidadesVersionActivaByCodeDesc.code", "IdOportunidad" }, { "ReadCrmOportunidadesConImagenPorDefecto.arg0", "IdOportunidad" },
            { "ReadCRMActividadByContacto.codigo", "IdContacto" }, { "ReadCRMActividadByCuenta.codigo", "IdCuenta" }, { "ReadCursoByCodeDesc.arg0", "Codigo" },
            { "ReadObraTipo.arg0", "Id" }, { "ReadObraTipoSub.arg0", "IdTipo" }, { "ReadObraTipoSub.arg1", "IdTipoSub" },
            { "ReadObraTipoSubPagination.obraTipo", "IdTipo" }, { "CountObraTipoSubByFiltroAndEstado.obraTipo", "IdTipo" }, { "ReadMonedaByCodigo.pueTraMon", "Codigo" },
            { "ReadDescompuestoByCapitulo.codigoOferta", "Presupuesto" }, { "ReadDescompuestosDeCapituloPagination.codigoOferta", "Presupuesto" },
            { "ReadTareasConPreciosInconsistentes.codProyecto", "Obra" }, { "ReadEnlaceUnitarios.obraUnitario", "Obra" }, { "ReadEnlaceUnitarios.descompuestoUnitario", "DescompuestoPadre" },
            { "ReadMedicionCertificacionCabecera.certificacion", "Codigo" }, { "ReadLineasDeMedicionCertificacion.certificacion", "Codigo" },
            { "ReadLineasDeMedicionCertificacion.tipoPresupuesto", "Presupuesto" }, { "ReadLineasDeMedicionProduccion.tipoPresupuesto", "Presupuesto" },
            { "ReadNodosMedicionProduccionRaiz.medicionProduccion", "Fecha" }, { "ReadParticularUnitario.codigoGenerado", "Codigo" }, { "ReadUnitarioPrecios.codigoGenerado", "IdUnitario" },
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
            // optional filters of searches and reports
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
