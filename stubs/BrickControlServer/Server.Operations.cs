// Stand-in: the BrickControl server. The operations its names don't tell how to answer: the store work their
// arguments define (delete by key, copy a planning version, a budget's root node and its chapter totals, the highest
// chapter code of a level, the stored rows a screen reloads, a new certification's date after the stored ones) and,
// for those that need the server's own business rules, the failure their callers handle (an import of a file that
// isn't there) or a fault that names the operation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// Si la operación es una de estas, hace en el almacén lo que sus argumentos dicen y deja su respuesta en
        /// <paramref name="answer"/>; si no, responde false.
        /// </summary>
        private bool storeWork(Dictionary<Type, List<BusinessObject>> store, string operation, Type resultType, ParameterInfo[] parameters, object[] args, List<BusinessObject> sent, Type entity, out object answer)
        {
            if (obras(store, operation, resultType, args, sent, out answer) || compras(store, operation, args, sent, out answer))
                return true;
            switch (operation)
            {
                case "CreateNodoPresupuestoRaiz":
                    answer = nodoRaiz(store, (string)args[0], (string)args[1], (string)args[2]);
                    return true;
                case "RecalcularTotalesPresupuesto":
                    totales(store, (string)args[0], (string)args[1]);
                    return true;
                case "GetCodigoCapituloNivelActualMaximo":
                    answer = codigoMaximo(store, (Capitulo)args[0]);
                    return true;
                case "CopiarVersionPlanning":
                    answer = copiaVersion(store, (PlanningVersiones)args[0]);
                    return true;
                case "DeleteCrmOportunidadVersiones":
                    // the versions of an opportunity are its stored CrmOportunidades
                    answer = deleteByKey(store, operation, resultType, parameters, args, typeof(Zalvovex.Renrerix.Core.CRM.CrmOportunidades));
                    return true;
                case "ValidarNuevaFechaCertificacion":
                    // (obra, presupuesto, certificación, fecha): la fecha va después de la de las demás certificaciones guardadas
                    answer = stored(store, typeof(MedicionCertificacion)).Cast<MedicionCertificacion>()
                        .Where(m => m.Obra == (string)args[0] && m.Presupuesto == (string)args[1] && m.Codigo != (int)args[2]).All(m => m.Fecha < (DateTime)args[3]);
                    return true;
                case "RecargarRecepcionesMateriales":
                    answer = Activator.CreateInstance(resultType);
                    resultType.GetProperty("Objects").SetValue(answer, container(resultType.GetProperty("Objects").PropertyType, sent.Select(o => completed(store, o)).Where(o => o != null)));
                    return true;
            }
            // Delete…/Eliminar…(valores de la clave): los guardados de la entidad que los tienen todos
            if (delete.IsMatch(operation) && sent.Count == 0 && entity != null && args.Length > 0)
            {
                answer = deleteByKey(store, operation, resultType, parameters, args, entity);
                return true;
            }
            // Importar…(ruta, …): el archivo que no está es el fallo que sus pantallas muestran
            int path = Array.FindIndex(parameters, p => p.Name == "path");
            if (operation.StartsWith("Importar", StringComparison.Ordinal) && resultType.IsEnum && path >= 0 && !File.Exists(Convert.ToString(args[path])))
            {
                answer = Enum.Parse(resultType, "NoEncuentraArchivo");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lo que el servidor hace con sus propias reglas de negocio (importar el contenido de un archivo, calcular stocks,
        /// precios, impuestos o mediciones…): el stand-in no lo hace, y lo dice.
        /// </summary>
        private static FaultException unsupported(string operation)
        {
            return new FaultException("The server stand-in does not do " + operation + ": it needs the BrickControl server's own business rules");
        }

        /// <summary>
        /// Quita los objetos guardados de la entidad que tienen todos los valores que trae la llamada, cada uno en el campo
        /// que nombra su parámetro (DeleteFacturaDeCompra(empresa, tipo, proveedor, número, fecha, tipo de factura)). Un
        /// valor que no nombra ningún campo no deja saber qué borrar: falla. Si no hay ninguno, falla (el BusinessResult sin
        /// éxito que leen sus llamadas, o un fallo).
        /// </summary>
        private static object deleteByKey(Dictionary<Type, List<BusinessObject>> store, string operation, Type resultType, ParameterInfo[] parameters, object[] args, Type entity)
        {
            string[] names = parameters.Select(p => p.Name).ToArray();
            Type[] types = parameters.Select(p => p.ParameterType).ToArray();
            List<int> unnamed = Enumerable.Range(0, args.Length).Where(i => hasValue(args[i]) && fieldsNamed(entity, names[i], args[i].GetType()).Length == 0).ToList();
            if (unnamed.Count > 0 || !args.Any(hasValue))
                throw new FaultException(operation + ": " + string.Join(", ", unnamed.Select(i => names[i])) + " names no data of " + entity.Name);
            List<BusinessObject> list = stored(store, entity);
            int removed = list.RemoveAll(o => matches(o, names, types, args, true, new int[0]));
            string error = removed == 0 ? operation + ": no " + entity.Name + " holds " + string.Join(", ", args.Where(hasValue)) : null;
            if (resultType == typeof(BusinessResult))
            {
                BusinessResult result = new BusinessResult { Count = removed, IsSuccess = error == null };
                if (error != null)
                    result.Errors.Add(error);
                return result;
            }
            if (error != null)
                throw new FaultException(error);
            return resultType == typeof(void) ? null : Convert.ChangeType(removed, resultType);
        }

        // the stored budget nodes (or the chapters, items and resources stored on their own) of a project's budget, or the
        // stored nodes of a price base (its levels, items and resources)
        private static List<NodoPresupuesto> nodos(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto, string baseDatos = "")
        {
            return store.Values.SelectMany(l => l)
                .Select(o => o as NodoPresupuesto ?? (o is Capitulo || o is Descompuesto || o is Unitario ? new NodoPresupuesto { Elemento = o } : null))
                .Where(n => n != null && n.Elemento != null && n.IdBaseDatos == baseDatos && n.Obra == obra && n.Presupuesto == presupuesto).ToList();
        }

        /// <summary>
        /// CreateNodoPresupuestoRaiz(obra, presupuesto, base de precios, …): el nodo raíz del presupuesto (un capítulo sin
        /// código de esa obra y ese presupuesto, con la descripción y los decimales de su cabecera y la suma de los capítulos
        /// de primer nivel), o el de una base de precios (su nivel sin código).
        /// </summary>
        private static NodoPresupuesto nodoRaiz(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto, string baseDatos)
        {
            if (string.IsNullOrEmpty(obra) && !string.IsNullOrEmpty(baseDatos))
                return new NodoPresupuesto(TipoNodoPres.NivelPrecios) { Elemento = new NivelPrecios { IdBaseDatos = baseDatos, Codigo = string.Empty, Descripcion = string.Empty }, Padre = null };
            Presupuesto cabecera = presupuestos(store, obra).FirstOrDefault(p => p.TPreCod == presupuesto);
            NodoPresupuesto raiz = new NodoPresupuesto(TipoNodoPres.Capitulo)
            {
                Elemento = new Capitulo { Obra = obra, Presupuesto = presupuesto, Codigo = string.Empty, Descripcion = cabecera == null ? string.Empty : cabecera.TPreDes },
                Padre = null,
            };
            if (cabecera != null)
            {
                raiz.DigitosCantidad = cabecera.ObrCanDec;
                raiz.DigitosPCosto = cabecera.ObrPCosDe;
                raiz.DigitosPVenta = cabecera.ObrPVenDe;
                raiz.DigitosTotalCosto = cabecera.ObrCosDec;
                raiz.DigitosTotalVenta = cabecera.ObrCerDec;
            }
            List<NodoPresupuesto> hijos = hijosDe(nodos(store, obra, presupuesto), string.Empty);
            raiz.TotalCosto = hijos.Sum(n => n.TotalCosto);
            raiz.TotalVenta = hijos.Sum(n => n.TotalVenta);
            return raiz;
        }

        // the nodes right under a chapter: the chapters whose parent it is, and the items of that chapter; or right under a level of
        // a price base: the levels, items and resources whose parent it is
        private static List<NodoPresupuesto> hijosDe(List<NodoPresupuesto> nodos, string capitulo)
        {
            return nodos.Where(n => (n.Elemento is Capitulo && n.Codigo != capitulo || !n.IsPresupuesto && !(n.Padre != null && n.Padre.Elemento is DescompuestoPrecios))
                && (n.Padre == null || n.Padre == n ? capitulo == string.Empty : n.Padre.Codigo == capitulo)
                || n.Elemento is Descompuesto && ((Descompuesto)n.Elemento).Capitulo == capitulo && (n.Padre == null || n.Padre == n || n.Padre.Elemento is Capitulo)).ToList();
        }

        /// <summary>
        /// RecalcularTotalesPresupuesto(obra, presupuesto): cada capítulo guardado del presupuesto suma los totales de coste
        /// y de venta de lo que tiene debajo (sus partidas y, ya sumados, sus subcapítulos).
        /// </summary>
        private static void totales(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto)
        {
            List<NodoPresupuesto> todos = nodos(store, obra, presupuesto);
            Func<NodoPresupuesto, HashSet<string>, bool> suma = null;
            suma = (capitulo, vistos) =>
            {
                if (!vistos.Add(capitulo.Codigo))
                    return false;
                decimal costo = 0, venta = 0;
                foreach (NodoPresupuesto hijo in hijosDe(todos, capitulo.Codigo))
                {
                    if (hijo.Elemento is Capitulo)
                        suma(hijo, vistos);
                    costo += hijo.TotalCosto;
                    venta += hijo.TotalVenta;
                }
                capitulo.TotalCosto = costo;
                capitulo.TotalVenta = venta;
                capitulo.PersistenceState = PersistenceStateEnum.Unchanged;
                return true;
            };
            HashSet<string> sumados = new HashSet<string>();
            foreach (NodoPresupuesto capitulo in hijosDe(todos, string.Empty).Where(n => n.Elemento is Capitulo))
                suma(capitulo, sumados);
        }

        /// <summary>
        /// GetCodigoCapituloNivelActualMaximo(capítulo): el mayor código de los capítulos guardados de su mismo nivel junto a él
        /// en su presupuesto (los de su largo que empiezan por el código de su nivel anterior); ninguno si su código no es del
        /// largo de ningún nivel guardado.
        /// </summary>
        private static string codigoMaximo(Dictionary<Type, List<BusinessObject>> store, Capitulo origen)
        {
            string codigo = origen.Codigo ?? string.Empty;
            List<NodoPresupuesto> todos = nodos(store, origen.Obra, origen.Presupuesto);
            int[] largos = niveles(todos);
            int nivel = Array.IndexOf(largos, codigo.Length);
            if (nivel < 0)
                return null;
            string padre = codigo.Substring(0, nivel > 0 ? largos[nivel - 1] : 0);
            return todos.Where(n => n.Elemento is Capitulo).Select(n => n.Codigo)
                .Where(c => c != null && c.Length == codigo.Length && c.StartsWith(padre, StringComparison.Ordinal)).OrderBy(c => c, StringComparer.Ordinal).LastOrDefault();
        }

        /// <summary>
        /// CopiarVersionPlanning(versión): guarda como versión siguiente del presupuesto una copia de la versión guardada que
        /// nombra (con sus tareas), con las marcas y los datos de alta que trae; si queda activa, las demás dejan de estarlo.
        /// Responde la copia (con las versiones del presupuesto, que le pone carried), o el fallo si la versión no existe.
        /// </summary>
        private BusinessResult copiaVersion(Dictionary<Type, List<BusinessObject>> store, PlanningVersiones pedida)
        {
            List<PlanningVersiones> versiones = stored(store, typeof(PlanningVersiones)).Cast<PlanningVersiones>()
                .Where(v => v.ObrCod == pedida.ObrCod && v.TPreCod == pedida.TPreCod).ToList();
            PlanningVersiones origen = versiones.FirstOrDefault(v => v.IdVersion == pedida.IdVersion);
            BusinessResult result = new BusinessResult();
            if (origen == null)
            {
                result.IsSuccess = false;
                result.Errors.Add("CopiarVersionPlanning: the project " + pedida.ObrCod + ", budget " + pedida.TPreCod + " has no planning version " + pedida.IdVersion);
                return result;
            }
            PlanningVersiones sinVersiones = (PlanningVersiones)origen.GetClone();
            sinVersiones.Versiones = null;
            PlanningVersiones copia = (PlanningVersiones)versionCopy(sinVersiones, new[] { "ObrCod", "TPreCod" }, "IdVersion", versiones.Max(v => v.IdVersion) + 1);
            copia.Activa = pedida.Activa;
            copia.ActualizarAvance = pedida.ActualizarAvance;
            copia.ActualizarFechaInicio = pedida.ActualizarFechaInicio;
            copia.Bloqueada = pedida.Bloqueada;
            copia.LineaBase = pedida.LineaBase;
            copia.FechaAlta = pedida.FechaAlta;
            copia.UsuarioAlta = pedida.UsuarioAlta;
            copia.FechaModificacion = pedida.FechaModificacion;
            copia.UsuarioModificacion = pedida.UsuarioModificacion;
            PlanningVersiones guardada = (PlanningVersiones)confirm(store, new List<BusinessObject> { copia }, false).First();
            soloActiva(store, guardada);
            result.Count = 1;
            result.Other = guardada;
            result.Objects.Add(guardada);
            return result;
        }
    }
}
