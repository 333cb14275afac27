// Stand-in: the BrickControl server. The budget work of the budget screen that its arguments and the stored nodes define:
// copying and pasting nodes (with or without their breakdown, a chapter pasted several times), changing a line's item, a
// line's cost price from its breakdown and the level of the chapters answered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// CopiarNodosPresupuesto(destino, nodos, decimales de cantidad, de precio de coste y de venta, código nuevo, con líneas de
        /// medición) y CopiarNodosPresupuestoSinDescomposicion(…, con precios, con líneas de medición): cada nodo guardado copiado
        /// pasa, con lo que tiene debajo, bajo el destino (un capítulo o una unidad de obra de un presupuesto, o un nivel o un
        /// descompuesto de una base de precios), con el código dado o el suyo; un capítulo o nivel en un presupuesto, con el siguiente
        /// de los que hay bajo el destino, y sus subcapítulos con él delante (sus subniveles, con los siguientes). En una base de precios
        /// un capítulo o nivel queda como nivel, una unidad de obra como descompuesto y un recurso como unitario de esa base, cada uno
        /// con su número; en un presupuesto, un nivel como capítulo, un descompuesto como unidad de obra (o subdescompuesto) y un
        /// unitario como recurso de la unidad de obra destino. Una unidad de obra lleva su descomposición si el
        /// destino no la tiene ya (sin descomposición queda como partida, sin precios si así se pide) y, si se piden, sus líneas de
        /// medición (en un presupuesto). Los totales de los capítulos se suman de nuevo. Responde los nodos copiados, o el error de un
        /// nodo que no puede ir bajo el destino.
        /// </summary>
        private static ResultadoCopia copiarNodos(Dictionary<Type, List<BusinessObject>> store, NodoPresupuesto destino, List<NodoPresupuesto> copiados, int[] digitos,
            string codigoNuevo, bool descomposicion, bool precios, bool mediciones)
        {
            ResultadoCopia resultado = new ResultadoCopia();
            foreach (NodoPresupuesto copiado in copiados)
            {
                bool capitulo = copiado.Elemento is Capitulo || copiado.Elemento is NivelPrecios, bajoCapitulo = capitulo || copiado.Elemento is Descompuesto && ((Descompuesto)copiado.Elemento).Tipo == "1"
                    || copiado.Elemento is DescompuestoPrecios && ((DescompuestoPrecios)copiado.Elemento).Tipo == "1";
                if (bajoCapitulo ? !(destino.Elemento is Capitulo || destino.Elemento is NivelPrecios) : !(destino.Elemento is Descompuesto || destino.Elemento is DescompuestoPrecios))
                {
                    resultado.Error = copiado.Descripcion + " [" + copiado.Codigo + "] can't go under " + destino.Descripcion + " [" + destino.Codigo + "]";
                    return resultado;
                }
                string codigo = !string.IsNullOrEmpty(codigoNuevo) ? codigoNuevo : capitulo && destino.IsPresupuesto ? siguienteCapitulo(nodos(store, destino.Obra, destino.Presupuesto), destino.Codigo) : copiado.Codigo;
                resultado.NodosCopiados.Add(copiarNodo(store, nodos(store, copiado.Obra, copiado.Presupuesto, copiado.IdBaseDatos), copiado, destino, codigo, digitos, descomposicion, precios, mediciones));
            }
            totales(store, destino.Obra, destino.Presupuesto);
            return resultado;
        }

        // the code after the highest of the chapters under a chapter, of its width; the chapter's own followed by 01 if it has none
        private static string siguienteCapitulo(List<NodoPresupuesto> todos, string padre)
        {
            string maximo = hijosDe(todos, padre).Where(n => n.Elemento is Capitulo).Select(n => n.Codigo).OrderBy(c => c.Length).ThenBy(c => c, StringComparer.Ordinal).LastOrDefault();
            return maximo == null ? padre + "01" : (long.Parse(maximo) + 1).ToString().PadLeft(maximo.Length, '0');
        }

        // a stored node copied under a parent with that code, and what it has under it (from the nodes of its own budget)
        private static NodoPresupuesto copiarNodo(Dictionary<Type, List<BusinessObject>> store, List<NodoPresupuesto> fuente, NodoPresupuesto origen, NodoPresupuesto padre, string codigo, int[] digitos,
            bool descomposicion, bool precios, bool mediciones)
        {
            NodoPresupuesto copia = padre.IsPresupuesto && origen.IsPresupuesto ? (NodoPresupuesto)wire(origen) : enBase(store, origen, padre, codigo, descomposicion, precios);
            copia.Padre = padre;
            copia.DigitosCantidad = digitos[0];
            copia.DigitosPCosto = digitos[1];
            copia.DigitosPVenta = digitos[2];
            copia.PersistenceState = PersistenceStateEnum.Unchanged;
            string obra = padre.Obra, presupuesto = padre.Presupuesto;
            List<NodoPresupuesto> destino = nodos(store, obra, presupuesto, padre.IdBaseDatos);
            stored(store, typeof(NodoPresupuesto)).Add(copia);
            if (copia.Elemento is Capitulo || copia.Elemento is NivelPrecios)
            {
                Capitulo capitulo = copia.Elemento as Capitulo;
                if (capitulo != null)
                {
                    capitulo.Obra = obra;
                    capitulo.Presupuesto = presupuesto;
                    capitulo.Codigo = capitulo.CodigoReal = codigo;
                }
                // a level's resources have no place in a chapter
                foreach (NodoPresupuesto hijo in hijosDe(fuente, origen.Codigo).Where(h => capitulo == null || !(h.Elemento is UnitarioPrecios)))
                    copiarNodo(store, fuente, hijo, copia, hijo.Elemento is Capitulo ? codigo + hijo.Codigo.Substring(origen.Codigo.Length)
                        : hijo.Elemento is NivelPrecios && capitulo != null ? siguienteCapitulo(nodos(store, obra, presupuesto), codigo) : hijo.Codigo, digitos, descomposicion, precios, mediciones);
                return copia;
            }
            if (!padre.IsPresupuesto)
            {
                if (copia.Elemento is DescompuestoPrecios && descomposicion && hijosDeNodo(destino, copia).Count == 0)
                    foreach (NodoPresupuesto hijo in hijosDeNodo(fuente, origen))
                        copiarNodo(store, fuente, hijo, copia, hijo.Codigo, digitos, descomposicion, precios, mediciones);
                return copia;
            }
            if (copia.Elemento is Unitario)
            {
                Unitario recurso = (Unitario)copia.Elemento;
                recurso.Obra = obra;
                recurso.Presupuesto = presupuesto;
                recurso.DescompuestoPadre = padre.Codigo;
                recurso.Codigo = codigo;
                return copia;
            }
            Descompuesto descompuesto = (Descompuesto)copia.Elemento, original = origen.Elemento as Descompuesto;
            descompuesto.Obra = obra;
            descompuesto.Presupuesto = presupuesto;
            if (descompuesto.Tipo == "1")
            {
                descompuesto.Capitulo = padre.Codigo;
                descompuesto.CodigoUnidadObra = codigo;
                List<int> contratos = destino.Select(n => n.Elemento).OfType<Descompuesto>().Where(d => d.Tipo == "1" && d.Capitulo == padre.Codigo && d.CodigoUnidadObra == codigo).Select(d => d.Contrato).ToList();
                if (contratos.Contains(descompuesto.Contrato))
                    descompuesto.Contrato = contratos.Max() + 1;
            }
            else
            {
                descompuesto.CodigoPadreSubdescompuesto = padre.Codigo;
                descompuesto.CodigoSubdescompuesto = codigo;
            }
            if (!descomposicion)
            {
                descompuesto.EsPartida = 1;
                if (!precios)
                    descompuesto.PrecioCostoReal = descompuesto.PrecioCostoPartida = descompuesto.PrecioVentaManual = descompuesto.PrecioVentaPartida = 0;
            }
            else if (hijosDeNodo(destino, copia).Count == 0)
                foreach (NodoPresupuesto hijo in hijosDeNodo(fuente, origen))
                    copiarNodo(store, fuente, hijo, copia, hijo.Codigo, digitos, descomposicion, precios, mediciones);
            if (mediciones && descompuesto.Tipo == "1" && original != null)
                foreach (Unidad linea in lineasDe(store, original.Obra, original.Presupuesto, original.Capitulo, original.Contrato, original.CodigoUnidadObra))
                {
                    Unidad nueva = (Unidad)wire(linea);
                    nueva.ObrCod = obra;
                    nueva.TPreCod = presupuesto;
                    nueva.CapCod = descompuesto.Capitulo;
                    nueva.ParDesCon = descompuesto.Contrato;
                    nueva.ParDesCod = codigo;
                    stored(store, typeof(Unidad)).Add(nueva);
                }
            return copia;
        }

        // a node copied into a price base: a chapter or level becomes a level of it, an item one of its items (a sub-item under an
        // item), a resource one of its resources, each with the number after those of its kind stored in that base; or a price-base
        // node copied into a budget: a level becomes a chapter, an item a line (a sub-item under a line), a resource a resource; with
        // the code given and the origin's description, unit, quantity and prices (without breakdown it is a lump item, with no prices
        // if so asked)
        private static NodoPresupuesto enBase(Dictionary<Type, List<BusinessObject>> store, NodoPresupuesto origen, NodoPresupuesto padre, string codigo, bool descomposicion, bool precios)
        {
            NivelPrecios nivel = padre.Elemento as NivelPrecios;
            DescompuestoPrecios superior = padre.Elemento as DescompuestoPrecios;
            // what that price base holds, which numbers what is pasted into it
            List<BusinessObject> enLaBase = padre.IsPresupuesto ? null : nodos(store, string.Empty, string.Empty, padre.IdBaseDatos).Select(n => n.Elemento).ToList();
            string naturaleza = origen.Elemento is Unitario ? ((Unitario)origen.Elemento).Naturaleza : origen.Elemento is UnitarioPrecios ? ((UnitarioPrecios)origen.Elemento).Naturaleza : null;
            NodoPresupuesto copia = new NodoPresupuesto
            {
                Elemento = padre.IsPresupuesto ? (origen.Elemento is NivelPrecios ? new Capitulo() : origen.Elemento is UnitarioPrecios ? new Unitario { Naturaleza = naturaleza }
                        : (BusinessObject)new Descompuesto { Tipo = padre.Elemento is Capitulo ? "1" : "2", Capitulo = padre.Elemento is Capitulo ? padre.Codigo : ((Descompuesto)padre.Elemento).Capitulo,
                            EsPartida = descomposicion && !origen.IsPartida ? 0 : 1 })
                    : origen.Elemento is Capitulo || origen.Elemento is NivelPrecios ? new NivelPrecios { IdBaseDatos = padre.IdBaseDatos, IdNivelPadre = nivel.IdNivel,
                        IdNivel = siguiente(enLaBase.OfType<NivelPrecios>().Select(n => n.IdNivel)) }
                    : origen.Elemento is Unitario || origen.Elemento is UnitarioPrecios ? (BusinessObject)new UnitarioPrecios { IdBaseDatos = padre.IdBaseDatos, IdNivel = nivel != null ? nivel.IdNivel : superior.IdNivel,
                        IdDescompuesto = nivel != null ? -1 : superior.IdDescompuesto, Naturaleza = naturaleza, IdUnitario = siguiente(enLaBase.OfType<UnitarioPrecios>().Select(u => u.IdUnitario)) }
                    : new DescompuestoPrecios { IdBaseDatos = padre.IdBaseDatos, Tipo = nivel != null ? "1" : "2", IdNivel = nivel != null ? nivel.IdNivel : superior.IdNivel,
                        IdDescompuestoPadre = nivel != null ? 0 : superior.IdDescompuesto, Partida = descomposicion && !origen.IsPartida ? 0 : 1,
                        IdDescompuesto = siguiente(enLaBase.OfType<DescompuestoPrecios>().Select(d => d.IdDescompuesto)) },
            };
            copia.Codigo = codigo;
            copia.Descripcion = origen.Descripcion;
            copia.DescripcionLarga = origen.DescripcionLarga;
            copia.UnidadMedida = origen.UnidadMedida;
            copia.Unidades = origen.Unidades;
            copia.ProdDiaria = origen.ProdDiaria;
            copia.PrecioCosto = descomposicion || precios ? origen.PrecioCosto : 0;
            copia.PrecioVenta = descomposicion || precios ? origen.PrecioVenta : 0;
            return copia;
        }

        // the number after the highest of those given, and after the root's 0
        private static long siguiente(IEnumerable<long> numeros)
        {
            return numeros.Concat(new[] { 0L }).Max() + 1;
        }

        /// <summary>
        /// PegarCapituloConParametros(capítulo copiado, código del primero, prefijo, repeticiones, largo del sufijo, cálculo de la
        /// descripción, parte fija, valor inicial, con líneas de medición): el capítulo guardado se pega junto a él tantas veces como
        /// se pide, cada vez con el código que sigue (el prefijo y el número del primero más la repetición, a ese largo) y la
        /// descripción que se pide (1: la parte fija y el número de repetición; 2: la parte fija y la secuencia desde el valor
        /// inicial; 3: la del copiado); los totales de los capítulos se suman de nuevo.
        /// </summary>
        private static void pegarCapitulo(Dictionary<Type, List<BusinessObject>> store, NodoPresupuesto origen, string primero, string prefijo, int repeticiones, int largo,
            int descripcion, string parteFija, int valorInicial, bool mediciones)
        {
            Capitulo capitulo = (Capitulo)origen.Elemento;
            NodoPresupuesto padre = origen.Padre != null && origen.Padre != origen ? origen.Padre
                : new NodoPresupuesto { Elemento = new Capitulo { Obra = capitulo.Obra, Presupuesto = capitulo.Presupuesto, Codigo = string.Empty } };
            prefijo = prefijo ?? string.Empty;
            for (int i = 0; i < repeticiones; i++)
            {
                string codigo = prefijo + (long.Parse(primero.Substring(prefijo.Length)) + i).ToString().PadLeft(largo, '0');
                NodoPresupuesto copia = copiarNodo(store, nodos(store, capitulo.Obra, capitulo.Presupuesto), origen, padre, codigo,
                    new[] { origen.DigitosCantidad, origen.DigitosPCosto, origen.DigitosPVenta }, true, true, mediciones);
                if (descripcion != 3)
                    ((Capitulo)copia.Elemento).Descripcion = parteFija + " " + (descripcion == 1 ? i + 1 : valorInicial + i);
            }
            totales(store, capitulo.Obra, capitulo.Presupuesto);
        }

        /// <summary>
        /// SePuedeCambiarTarea(nodo): si ningún avance de obra, certificación o línea de pedido de compra guardados se refiere a esa
        /// unidad de obra (su proyecto, presupuesto, capítulo, contrato y código).
        /// </summary>
        private static bool sePuedeCambiarTarea(Dictionary<Type, List<BusinessObject>> store, NodoPresupuesto nodo)
        {
            Descompuesto d = (Descompuesto)nodo.Elemento;
            return !guardados<MedicionProduccion>(store).Any(m => m.Obra == d.Obra && m.Presupuesto == d.Presupuesto && m.Capitulo == d.Capitulo && m.Contrato == d.Contrato && m.Descompuesto == d.CodigoUnidadObra)
                && !guardados<MedicionCertificacion>(store).Any(m => m.Obra == d.Obra && m.Presupuesto == d.Presupuesto && m.Capitulo == d.Capitulo && m.Contrato == d.Contrato && m.Descompuesto == d.CodigoUnidadObra)
                && !guardados<PedidoDeCompraLin>(store).Any(l => l.CodProyecto == d.Obra && l.CodPresupuesto == d.Presupuesto && l.CodCapitulo == d.Capitulo && l.CodContrato == d.Contrato && l.CodDescompuesto == d.CodigoUnidadObra);
        }

        // the stored objects of a type, on their own or held by others
        private static IEnumerable<T> guardados<T>(Dictionary<Type, List<BusinessObject>> store)
        {
            return stored(store, typeof(T)).Concat(nestedIn(store, typeof(T))).Cast<T>();
        }

        /// <summary>
        /// CambiarTarea(nodo, tarea elegida): si se puede cambiar (SePuedeCambiarTarea), la unidad de obra guardada toma el código, la
        /// descripción, la unidad de medida y los precios de la elegida (una unidad de obra guardada o una de una base de precios),
        /// con su descomposición si su presupuesto no la tiene ya, y conserva su capítulo, su contrato, su cantidad y sus líneas de
        /// medición; los totales de los capítulos se suman de nuevo. Responde si se cambió.
        /// </summary>
        private static bool cambiarTarea(Dictionary<Type, List<BusinessObject>> store, string operation, NodoPresupuesto nodo, BusinessObject elegida)
        {
            if (!sePuedeCambiarTarea(store, nodo))
                return false;
            Descompuesto d = (Descompuesto)nodo.Elemento;
            List<NodoPresupuesto> todos = nodos(store, d.Obra, d.Presupuesto);
            NodoPresupuesto linea = todos.FirstOrDefault(n => n.Elemento is Descompuesto && ((Descompuesto)n.Elemento).Tipo == "1" && ((Descompuesto)n.Elemento).Capitulo == d.Capitulo
                && ((Descompuesto)n.Elemento).Contrato == d.Contrato && n.Codigo == d.CodigoUnidadObra);
            if (linea == null)
                throw new FaultException(operation + ": no stored line " + d.CodigoUnidadObra + " in chapter " + d.Capitulo + " of the budget " + d.Presupuesto);
            NodoPresupuesto tarea = new NodoPresupuesto { Elemento = elegida };
            Descompuesto cambiada = (Descompuesto)linea.Elemento;
            string anterior = cambiada.CodigoUnidadObra;
            cambiada.CodigoUnidadObra = tarea.Codigo;
            cambiada.Descripcion = tarea.Descripcion;
            cambiada.TipoDescompuesto = tarea.UnidadMedida;
            cambiada.PrecioCostoReal = cambiada.PrecioCostoPartida = tarea.PrecioCosto;
            cambiada.PrecioVentaManual = cambiada.PrecioVentaPartida = tarea.PrecioVenta;
            foreach (Unidad medicion in lineasDe(store, d.Obra, d.Presupuesto, d.Capitulo, d.Contrato, anterior))
                medicion.ParDesCod = tarea.Codigo;
            int[] digitos = { linea.DigitosCantidad, linea.DigitosPCosto, linea.DigitosPVenta };
            if (hijosDeNodo(todos, linea).Count == 0)
            {
                // its breakdown: the nodes stored under it in its budget or its price base
                List<NodoPresupuesto> suyos = nodos(store, tarea.Obra, tarea.Presupuesto, tarea.IdBaseDatos);
                foreach (NodoPresupuesto hijo in hijosDeNodo(suyos, tarea))
                    copiarNodo(store, suyos, hijo, linea, hijo.Codigo, digitos, true, true, false);
            }
            totales(store, d.Obra, d.Presupuesto);
            return true;
        }

        /// <summary>
        /// GetPrecioCosto(nodo): el precio de coste de una unidad de obra (o de un descompuesto de una base de precios) según su
        /// descomposición guardada: la suma de los totales de coste (cantidad por precio) de sus recursos y subdescompuestos, como
        /// se suman los totales de los capítulos.
        /// </summary>
        private static decimal precioCosto(Dictionary<Type, List<BusinessObject>> store, NodoPresupuesto nodo)
        {
            return hijosDeNodo(nodos(store, nodo.Obra, nodo.Presupuesto, nodo.IdBaseDatos), nodo).Sum(n => n.TotalCosto);
        }

        // the chapters among the nodes answered, with their level and the code length of each level of their budget (the lengths
        // of its stored chapter codes), as the paste-with-parameters dialog reads them (Nivel, Niveles)
        private static List<NodoPresupuesto> conNiveles(List<NodoPresupuesto> todos, List<NodoPresupuesto> respondidos)
        {
            int[] largos = niveles(todos);
            foreach (Capitulo capitulo in respondidos.Select(n => n.Elemento).OfType<Capitulo>())
            {
                capitulo.Niveles = largos;
                capitulo.Nivel = Array.IndexOf(largos, (capitulo.Codigo ?? string.Empty).Length);
            }
            return respondidos;
        }

        private static int[] niveles(List<NodoPresupuesto> todos)
        {
            return todos.Where(n => n.Elemento is Capitulo && !string.IsNullOrEmpty(n.Codigo)).Select(n => n.Codigo.Length).Distinct().OrderBy(l => l).ToArray();
        }
    }
}
