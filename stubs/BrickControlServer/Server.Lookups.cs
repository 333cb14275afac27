// Stand-in: the BrickControl server. The lookups whose names don't tell how to answer them from the store: the exchange
// rates of a day (one row for each other stored currency) and that of one pair, whether a stored customer is the generic
// one, the integration account's texts, the rows of a registration's stored subscriptions, the video map of a registration
// (none is stored) and whether a project's company currency is the company's; and, in Server.Files.cs, the files it keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.WebVentas;

namespace BrickControlServer
{
    public partial class Server
    {
        // the integration account (usuario, contraseña) each store keeps
        private readonly Dictionary<string, List<string>> integraciones = new Dictionary<string, List<string>>();

        /// <summary>
        /// Si la operación es una de estas, responde lo que el almacén (o la carpeta de archivos) tiene en
        /// <paramref name="answer"/>; si no, responde false.
        /// </summary>
        private bool lookup(string storeKey, Dictionary<Type, List<BusinessObject>> store, string operation, object[] args, out object answer)
        {
            answer = null;
            switch (operation)
            {
                case "ReadTipoCambioBCtl":
                    answer = tiposDeCambio(store, (string)args[0], (DateTime)args[1]);
                    return true;
                case "GetTipoDeCambio":
                    // (moneda, moneda legal, fecha): el tipo guardado de ese par en esa fecha, como lo halla ReadTipoCambioBCtl; si no
                    // lo hay, uno sin valor (sus llamadas dicen que no hay tipo de cambio válido), o 1 de una moneda a sí misma
                    DateTime fecha = (DateTime?)args[2] ?? DateTime.MinValue;
                    answer = tiposDeCambio(store, (string)args[1], fecha).FirstOrDefault(t => sameValue(t.CodMonedaO, args[0]))
                        ?? new TipoCambio { CodMonedaO = (string)args[0], CodMonedaD = (string)args[1], FechaCotizacion = fecha.Date, Valor = sameValue(args[0], args[1]) ? 1 : 0 };
                    return true;
                case "ExistsClienteGenerico":
                    answer = store.Values.SelectMany(l => l).OfType<ClienteTerceros>().Any(c => c.Generico == "S");
                    return true;
                case "ReadDatosIntegracion":
                    List<string> datos;
                    answer = integraciones.TryGetValue(storeKey, out datos) ? datos.ToList() : new List<string>();
                    return true;
                case "WriteDatosIntegracion":
                    integraciones[storeKey] = new List<string> { (string)args[0], (string)args[1] };
                    answer = true;
                    return true;
                case "ReadInfoWebSuscripcionesUsuario":
                    // (registro): licencias, suscripción y producto de cada suscripción guardada de ese registro
                    answer = stored(store, typeof(WebSuscripciones)).Cast<WebSuscripciones>().Where(s => Convert.ToString(s.RegId) == (string)args[0])
                        .Select(s => new[] { Convert.ToString(s.LicenciasAsignadas), Convert.ToString(s.SusId), s.SusProductoDescrActual })
                        .ToArray();
                    return true;
                case "ReadProductosEdicionesFuncionesVideosByRegId":
                    // the screen id → video address map of the registration's products: the store keeps none
                    answer = new Dictionary<string, string>();
                    return true;
                case "ReadPlantillasBC":
                    // the print dialog's template search sends the language as its key and name ("ES-Español"): its key narrows
                    if (args[2] is string)
                        args[2] = ((string)args[2]).Split('-')[0];
                    break;
                case "IsValidImputacionDeCosto":
                    answer = imputacionValida(store, (string)args[0], (string)args[1]);
                    return true;
            }
            return files(store, operation, args, out answer);
        }

        /// <summary>
        /// ReadTipoCambioBCtl(moneda base, fecha): una fila por cada otra moneda guardada, de ella a la moneda base en esa
        /// fecha: el tipo guardado si lo hay o, si no, uno nuevo sin valor en estado Dummy (pasa a nuevo cuando se le da
        /// valor), con las descripciones, símbolos y unidades de las dos monedas.
        /// </summary>
        private static BusinessContainer<TipoCambio> tiposDeCambio(Dictionary<Type, List<BusinessObject>> store, string monedaBase, DateTime fecha)
        {
            List<Moneda> monedas = stored(store, typeof(Moneda)).Cast<Moneda>().ToList();
            Moneda destino = monedas.FirstOrDefault(m => sameValue(m.Codigo, monedaBase));
            BusinessContainer<TipoCambio> filas = new BusinessContainer<TipoCambio>();
            foreach (Moneda origen in monedas.Where(m => !sameValue(m.Codigo, monedaBase)))
            {
                TipoCambio guardado = stored(store, typeof(TipoCambio)).Cast<TipoCambio>()
                    .FirstOrDefault(t => sameValue(t.CodMonedaO, origen.Codigo) && sameValue(t.CodMonedaD, monedaBase) && t.FechaCotizacion.Date == fecha.Date);
                TipoCambio fila = guardado != null ? guardado.Clone() : new TipoCambio { CodMonedaO = origen.Codigo, CodMonedaD = monedaBase, FechaCotizacion = fecha.Date };
                fila.DescripcionMonedaO = origen.Descripcion;
                fila.SimboloO = origen.Simbolo;
                fila.UnidadesO = origen.Unidades;
                if (destino != null)
                {
                    fila.DescripcionMonedaD = destino.Descripcion;
                    fila.SimboloD = destino.Simbolo;
                    fila.UnidadesD = destino.Unidades;
                }
                fila.PersistenceState = guardado != null ? PersistenceStateEnum.Unchanged : PersistenceStateEnum.Dummy;
                filas.Add(fila);
            }
            return filas;
        }

        /// <summary>
        /// IsValidImputacionDeCosto(proyecto, empresa): si la moneda de empresa del proyecto guardado es la moneda legal de
        /// la empresa guardada (sus llamadas dicen, si no, que las monedas de la empresa y del proyecto son distintas).
        /// </summary>
        private static bool imputacionValida(Dictionary<Type, List<BusinessObject>> store, string obra, string empresa)
        {
            ObraBCtl proyecto = stored(store, typeof(ObraBCtl)).Cast<ObraBCtl>().FirstOrDefault(o => sameValue(o.Codigo, obra));
            EmpresaBCtl compania = stored(store, typeof(EmpresaBCtl)).Cast<EmpresaBCtl>().FirstOrDefault(e => sameValue(e.CodEmpresa, empresa));
            return proyecto != null && compania != null && sameValue(proyecto.CodigoMonedaEmpresa, compania.MonedaLegal);
        }
    }
}
