// Stand-in: the BrickControl server. The store work of the Obras screens that their arguments and the stored objects
// define: a project's budgets, the budget types' cost and certification marks, a budget's nodes by parent, a line's
// measurement lines, the cost budget, a production progress' date, the planning tree of a budget, its first version,
// its active version, a version's tasks as the tree its planning reads and its budget's versions, a version saved again,
// a version synchronised with its budget.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// Si la operación es de las de Obras (o la de la diferencia del recuento de un inventario) que hacen trabajo en el
        /// almacén, lo hace y deja su respuesta en <paramref name="answer"/>; si no, responde false.
        /// </summary>
        private bool obras(Dictionary<Type, List<BusinessObject>> store, string operation, Type resultType, object[] args, List<BusinessObject> sent, out object answer)
        {
            answer = null;
            switch (operation)
            {
                case "SaveTiposPresupuesto":
                    // (tipos, tipo de control de costos, tipo de certificación): se guardan los tipos y cada uno queda marcado
                    // como lo dicen los dos códigos; responde todos los guardados
                    confirm(store, sent, false);
                    foreach (TipoPresupuesto tipo in stored(store, typeof(TipoPresupuesto)))
                    {
                        tipo.ControlCosto = tipo.Codigo == (string)args[1];
                        tipo.Certificacion = tipo.Codigo == (string)args[2];
                        tipo.PersistenceState = PersistenceStateEnum.Unchanged;
                    }
                    answer = container(resultType, stored(store, typeof(TipoPresupuesto)));
                    return true;
                case "writeObraBCtl":
                    // the number a new project is given is its budgets' project code
                    ObraBCtl obra = (ObraBCtl)sent[0];
                    numbered(stored(store, typeof(ObraBCtl)), obra, true);
                    foreach (Presupuesto presupuesto in obra.Presupuestos ?? new BusinessContainer<Presupuesto>())
                        presupuesto.ObrCod = obra.Codigo;
                    answer = written(operation, resultType, confirm(store, sent, false));
                    return true;
                case "ReadNodosPresupuestoRaiz":
                    List<NodoPresupuesto> delPresupuesto = nodos(store, (string)args[0], (string)args[1]);
                    answer = container(resultType, conNiveles(delPresupuesto, hijosDe(delPresupuesto, string.Empty)));
                    return true;
                case "ReadNodosPresupuestoRaizBDPrecios":
                    answer = container(resultType, hijosDe(nodos(store, string.Empty, string.Empty, (string)args[0]), string.Empty));
                    return true;
                case "ReadNodosPresupuesto":
                    NodoPresupuesto nodo = (NodoPresupuesto)args[0];
                    List<NodoPresupuesto> todos = nodos(store, nodo.Obra, nodo.Presupuesto, nodo.IdBaseDatos);
                    answer = container(resultType, conNiveles(todos, hijosDeNodo(todos, nodo)));
                    return true;
                case "ReemplazarLineasDeMedicion":
                    answer = lineasDeMedicion(store, sent.Cast<Unidad>().ToList(), (int)args[1]);
                    return true;
                case "ReadLineasDeMedicion":
                    // (obra, presupuesto, capítulo, contrato, unidad de obra): las líneas de medición guardadas de esa partida
                    answer = container(resultType, lineasDe(store, (string)args[0], (string)args[1], (string)args[2], (int)args[3], (string)args[4]).OrderBy(l => l.MedLNum));
                    return true;
                case "ReadPresupuestoCosto":
                case "GetCodigoPresupuestoCosto":
                    // (obra): el código de su presupuesto de control de costos guardado
                    answer = presupuestos(store, (string)args[0]).Where(p => p.ObrTPreCos).Select(p => p.TPreCod).FirstOrDefault();
                    return true;
                case "EsValidaMedicionProduccion":
                    // (obra, presupuesto, fecha): no lo es si hay guardado un avance de ese presupuesto de fecha posterior
                    answer = !stored(store, typeof(MedicionProduccion)).Cast<MedicionProduccion>()
                        .Any(m => m.Obra == (string)args[0] && m.Presupuesto == (string)args[1] && args[2] != null && m.Fecha > (DateTime)args[2]);
                    return true;
                case "EliminarMedicionesProduccion":
                    answer = eliminar(store, operation, typeof(MedicionProduccion),
                        o => ((MedicionProduccion)o).Obra == (string)args[0] && ((MedicionProduccion)o).Presupuesto == (string)args[1] && ((MedicionProduccion)o).Fecha == (DateTime)args[2]);
                    return true;
                case "EliminarMedicionesCertificacion":
                    answer = eliminar(store, operation, typeof(MedicionCertificacion),
                        o => ((MedicionCertificacion)o).Obra == (string)args[0] && ((MedicionCertificacion)o).Presupuesto == (string)args[1] && ((MedicionCertificacion)o).Codigo == (int)args[2]);
                    return true;
                case "ReadArbolPlanning":
                    answer = arbolPlanning(store, (string)args[0], (string)args[1]);
                    return true;
                case "IsSincronizarPlanning":
                    answer = sincronizar(store, (string)args[0], (string)args[1], (long)args[2]);
                    return true;
                case "WritePrimeraVersionPlanning":
                    answer = primeraVersion(store, operation, resultType, (PlanningVersiones)sent[0]);
                    return true;
                case "UpdatePlanningVersiones":
                    answer = guardarVersion(store, operation, resultType, (PlanningVersiones)sent[0]);
                    return true;
                case "CopiarNodosPresupuesto":
                case "CopiarNodosPresupuestoSinDescomposicion":
                    bool sinDescomposicion = operation.EndsWith("SinDescomposicion", StringComparison.Ordinal);
                    answer = copiarNodos(store, (NodoPresupuesto)args[0], (List<NodoPresupuesto>)args[1], new[] { (int)args[2], (int)args[3], (int)args[4] },
                        sinDescomposicion ? null : (string)args[5], !sinDescomposicion, !sinDescomposicion || (bool)args[5], (bool)args[6]);
                    return true;
                case "PegarCapituloConParametros":
                    pegarCapitulo(store, (NodoPresupuesto)args[0], (string)args[1], (string)args[2], (int)args[3], (int)args[4], (int)args[5], (string)args[6], (int)args[7], (bool)args[8]);
                    return true;
                case "SePuedeCambiarTarea":
                    answer = sePuedeCambiarTarea(store, (NodoPresupuesto)args[0]);
                    return true;
                case "CambiarTarea":
                    answer = cambiarTarea(store, operation, (NodoPresupuesto)args[0], (BusinessObject)args[1]);
                    return true;
                case "GetPrecioCosto":
                    answer = precioCosto(store, (NodoPresupuesto)args[0]);
                    return true;
                case "GetAjusteDiferencia":
                    answer = ajusteDiferencia(store, (InventarioArticulo)args[0]);
                    return true;
                case "SincronizarPlanning":
                    answer = sincronizarPlanning(store, operation, resultType, (string)args[0], (string)args[1], (long)args[2]);
                    return true;
                case "ReadPlanningVersionesActiva":
                    // (obra, presupuesto): la versión activa guardada del presupuesto
                    PlanningVersiones activa = versionPlanning(store, (string)args[0], (string)args[1], 0);
                    BusinessReadResult<PlanningVersiones> leida = new BusinessReadResult<PlanningVersiones> { Count = activa == null ? 0 : 1 };
                    if (activa != null)
                        leida.Objects.Add((PlanningVersiones)activa.GetClone());
                    answer = leida;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Los presupuestos de un proyecto: los guardados con él (sus Presupuestos) y los guardados aparte con su código
        /// (estos en lugar de los de igual código guardados con él).
        /// </summary>
        private static List<Presupuesto> presupuestos(Dictionary<Type, List<BusinessObject>> store, string obra)
        {
            List<Presupuesto> aparte = stored(store, typeof(Presupuesto)).Concat(stored(store, typeof(PresupuestoBCtl))).Cast<Presupuesto>().Where(p => p.ObrCod == obra).ToList();
            return store.Values.SelectMany(l => l).OfType<Obra>().Where(o => o.Codigo == obra).SelectMany(o => o.Presupuestos ?? new BusinessContainer<Presupuesto>())
                .Where(p => !aparte.Any(a => a.TPreCod == p.TPreCod)).Concat(aparte).ToList();
        }

        /// <summary>
        /// Lo que lleva lo que se responde: cada proyecto (el respondido, los de una lista, el de un resultado) sus
        /// presupuestos guardados, en PresupuestosBCtl; cada versión de planificación sus tareas como árbol, en ArbolTareas,
        /// los decimales de cantidad de su presupuesto y, en Versiones, las versiones guardadas de su presupuesto.
        /// </summary>
        private object carried(string storeKey, object answer)
        {
            lock (sync)
            {
                Dictionary<Type, List<BusinessObject>> store;
                if (answer == null || !stores.TryGetValue(storeKey, out store))
                    return answer;
                List<BusinessObject> parts = businessObjects(new[] { answer, answer is BusinessResult ? ((BusinessResult)answer).Other : null,
                    answer.GetType().GetProperty("Objects")?.GetValue(answer) }).ToList();
                foreach (ObraBCtl obra in parts.OfType<ObraBCtl>())
                {
                    obra.PresupuestosBCtl = new BusinessContainer<PresupuestoBCtl>();
                    foreach (Presupuesto presupuesto in presupuestos(store, obra.Codigo))
                    {
                        PresupuestoBCtl copia = new PresupuestoBCtl();
                        copia.Copy(presupuesto);
                        copia.EmMonCod = presupuesto.EmMonCod;
                        copia.Empresa = presupuesto.Empresa;
                        copia.PersistenceState = PersistenceStateEnum.Unchanged;
                        obra.PresupuestosBCtl.Add(copia);
                    }
                }
                foreach (PlanningVersiones version in parts.OfType<PlanningVersiones>())
                {
                    version.ArbolTareas = arbolTareas(store, version);
                    version.Versiones = new BusinessContainer<PlanningVersiones>();
                    foreach (PlanningVersiones guardada in stored(store, typeof(PlanningVersiones)).Cast<PlanningVersiones>().Where(v => v.ObrCod == version.ObrCod && v.TPreCod == version.TPreCod))
                        version.Versiones.Add((PlanningVersiones)guardada.GetClone());
                    version.CantidadDecimales = presupuestos(store, version.ObrCod).Where(p => p.TPreCod == version.TPreCod).Select(p => p.ObrCanDec).FirstOrDefault();
                }
                return answer;
            }
        }

        // the nodes right under a node: those of a chapter or a level (hijosDe), or the resources and sub-items of an item
        private static List<NodoPresupuesto> hijosDeNodo(List<NodoPresupuesto> nodos, NodoPresupuesto padre)
        {
            if (!(padre.Elemento is Descompuesto || padre.Elemento is DescompuestoPrecios))
                return hijosDe(nodos, padre.Codigo ?? string.Empty);
            return nodos.Where(n => n.Elemento is Unitario && ((Unitario)n.Elemento).DescompuestoPadre == padre.Codigo
                || n.Elemento is Descompuesto && ((Descompuesto)n.Elemento).Tipo != "1" && ((Descompuesto)n.Elemento).CodigoPadreSubdescompuesto == padre.Codigo
                || !n.IsPresupuesto && n.Padre != null && n.Padre.Elemento is DescompuestoPrecios && n.Padre.Codigo == padre.Codigo).ToList();
        }

        /// <summary>
        /// ReemplazarLineasDeMedicion(líneas, decimales): las líneas de medición guardadas de la partida de las líneas
        /// enviadas se sustituyen por estas; responde su total, la suma de la cantidad de cada línea (Unidad.Cantidad)
        /// redondeada a esos decimales.
        /// </summary>
        private static decimal lineasDeMedicion(Dictionary<Type, List<BusinessObject>> store, List<Unidad> lineas, int decimales)
        {
            List<BusinessObject> guardadas = stored(store, typeof(Unidad));
            guardadas.RemoveAll(o => lineas.Any(l => l.ObrCod == ((Unidad)o).ObrCod && l.TPreCod == ((Unidad)o).TPreCod && l.CapCod == ((Unidad)o).CapCod
                && l.ParDesCon == ((Unidad)o).ParDesCon && l.ParDesCod == ((Unidad)o).ParDesCod));
            foreach (Unidad linea in lineas)
            {
                BusinessObject copia = linea.GetClone();
                copia.PersistenceState = PersistenceStateEnum.Unchanged;
                guardadas.Add(copia);
            }
            return lineas.Sum(l => decimal.Round(l.Cantidad, decimales));
        }

        // the stored measurement lines of a budget line (project, budget, chapter, contract, item)
        private static List<Unidad> lineasDe(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto, string capitulo, int contrato, string codigo)
        {
            return stored(store, typeof(Unidad)).Cast<Unidad>().Where(l => l.ObrCod == obra && l.TPreCod == presupuesto && l.CapCod == capitulo && l.ParDesCon == contrato && l.ParDesCod == codigo).ToList();
        }

        // Eliminar…(clave): the stored objects of the entity that the key names go; a fault if there are none
        private static object eliminar(Dictionary<Type, List<BusinessObject>> store, string operation, Type entity, Predicate<BusinessObject> clave)
        {
            if (stored(store, entity).RemoveAll(clave) == 0)
                throw new FaultException(operation + ": no stored " + entity.Name + " has that key");
            return null;
        }

        /// <summary>
        /// ReadArbolPlanning(obra, presupuesto): el presupuesto guardado como lo lee la planificación: sus capítulos en el
        /// orden del árbol, cada uno con un código cuyo largo da su nivel (3, 5, 7, 9: el suyo con ceros delante), con sus
        /// unidades de obra (código, contrato, descripción, unidades, medida, los decimales de cantidad del presupuesto) y los
        /// recursos de cada una; la duración (en horas) y lo completado son los de su tarea en la versión activa guardada,
        /// 0 si no la hay.
        /// </summary>
        private static List<GanttTree> arbolPlanning(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto)
        {
            Presupuesto cabecera = presupuestos(store, obra).FirstOrDefault(p => p.TPreCod == presupuesto);
            int decimales = cabecera == null ? 0 : cabecera.ObrCanDec;
            List<NodoPresupuesto> todos = nodos(store, obra, presupuesto);
            PlanningVersiones version = versionPlanning(store, obra, presupuesto, 0);
            List<GanttTree> arbol = new List<GanttTree>();
            Action<string, int> capitulos = null;
            capitulos = (padre, nivel) =>
            {
                foreach (NodoPresupuesto capitulo in hijosDe(todos, padre).Where(n => n.Elemento is Capitulo).OrderBy(n => n.Codigo, StringComparer.Ordinal))
                {
                    GanttTree rama = new GanttTree { Codigo = capitulo.Codigo.PadLeft(2 * nivel + 1, '0'), Descripcion = capitulo.Descripcion, Decimales = decimales };
                    foreach (NodoPresupuesto partida in hijosDe(todos, capitulo.Codigo).Where(n => n.Elemento is Descompuesto))
                    {
                        Descompuesto descompuesto = (Descompuesto)partida.Elemento;
                        PlanningTareas tarea = version == null || version.Tareas == null ? null : version.Tareas
                            .FirstOrDefault(t => t.TipoTarea == "UOB" && t.CapCod == rama.Codigo && t.ParDesCod == partida.Codigo && t.ParDesCon == descompuesto.Contrato);
                        GanttTree linea = new GanttTree
                        {
                            Codigo = partida.Codigo, Contrato = descompuesto.Contrato, Descripcion = partida.Descripcion, Unidades = partida.Unidades,
                            Medida = partida.UnidadMedida, Decimales = decimales,
                            Duracion = tarea != null && tarea.DuracionTipo == "HOR" ? (long)tarea.Duracion : 0, Completado = tarea == null ? 0 : tarea.Completado,
                        };
                        foreach (NodoPresupuesto recurso in hijosDeNodo(todos, partida).Where(n => n.Elemento is Unitario))
                            linea.Recursos.Add(new GanttTree { Codigo = recurso.Codigo, Descripcion = recurso.Descripcion, Unidades = recurso.Unidades, Medida = recurso.UnidadMedida, Decimales = decimales });
                        rama.Hijos.Add(linea);
                    }
                    arbol.Add(rama);
                    capitulos(capitulo.Codigo, nivel + 1);
                }
            };
            capitulos(string.Empty, 1);
            return arbol;
        }

        // a version saved as active: the budget's other stored versions stop being active
        private static void soloActiva(Dictionary<Type, List<BusinessObject>> store, PlanningVersiones version)
        {
            if (version.Activa)
                foreach (PlanningVersiones otra in stored(store, typeof(PlanningVersiones)).Cast<PlanningVersiones>()
                    .Where(v => v.ObrCod == version.ObrCod && v.TPreCod == version.TPreCod && v.IdVersion != version.IdVersion))
                    otra.Activa = false;
        }

        // a stored planning version of a budget: the one of that number, or the active one for 0
        private static PlanningVersiones versionPlanning(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto, long idVersion)
        {
            return stored(store, typeof(PlanningVersiones)).Cast<PlanningVersiones>()
                .FirstOrDefault(v => v.ObrCod == obra && v.TPreCod == presupuesto && (idVersion == 0 ? v.Activa : v.IdVersion == idVersion));
        }

        /// <summary>
        /// Las tareas de una versión guardada como el árbol que lee su planificación al abrirla: sus tareas de capítulo en el
        /// orden en que se guardaron (el del árbol), cada una con su nombre (descripción [código]) y, en Hijos, sus tareas de
        /// unidad de obra, cada una con su nombre (unidades medida | descripción [código|contrato]) y sus recursos, como los da
        /// el árbol del presupuesto guardado; lo que daría el avance de obra (CompletadoAux, FechaInicioAux) queda sin dar (0 y
        /// la fecha nula).
        /// </summary>
        private static List<PlanningTareas> arbolTareas(Dictionary<Type, List<BusinessObject>> store, PlanningVersiones version)
        {
            List<GanttTree> presupuesto = arbolPlanning(store, version.ObrCod, version.TPreCod);
            List<PlanningTareas> arbol = new List<PlanningTareas>();
            foreach (PlanningTareas tarea in (version.Tareas ?? new BusinessContainer<PlanningTareas>()).Where(t => t.TipoTarea == "CAP"))
            {
                GanttTree capitulo = presupuesto.FirstOrDefault(c => c.Codigo == tarea.CapCod) ?? new GanttTree();
                PlanningTareas rama = tarea.Clone();
                rama.NombreTarea = capitulo.Descripcion + " [" + tarea.CapCod + "]";
                rama.Hijos = new List<PlanningTareas>();
                foreach (PlanningTareas uob in version.Tareas.Where(t => t.TipoTarea == "UOB" && t.CapCod == tarea.CapCod))
                {
                    GanttTree linea = capitulo.Hijos.FirstOrDefault(l => l.Codigo == uob.ParDesCod && l.Contrato == uob.ParDesCon) ?? new GanttTree();
                    PlanningTareas hoja = uob.Clone();
                    hoja.NombreTarea = uob.Unidades.ToString("N" + capitulo.Decimales) + " " + linea.Medida + " | " + linea.Descripcion + " [" + uob.ParDesCod + "|" + uob.ParDesCon + "]";
                    hoja.Recursos = linea.Recursos;
                    rama.Hijos.Add(hoja);
                }
                arbol.Add(rama);
            }
            return arbol;
        }

        /// <summary>
        /// IsSincronizarPlanning(obra, presupuesto, versión): si las unidades de obra del presupuesto (su capítulo como lo
        /// codifica el árbol, su código, su contrato y sus unidades a los decimales del presupuesto) no son las tareas de
        /// unidad de obra de la versión guardada (la activa para 0).
        /// </summary>
        private static bool sincronizar(Dictionary<Type, List<BusinessObject>> store, string obra, string presupuesto, long idVersion)
        {
            PlanningVersiones version = versionPlanning(store, obra, presupuesto, idVersion);
            HashSet<Tuple<string, string, long, decimal>> lineas = new HashSet<Tuple<string, string, long, decimal>>(arbolPlanning(store, obra, presupuesto)
                .SelectMany(c => c.Hijos.Select(l => Tuple.Create(c.Codigo, l.Codigo, (long)l.Contrato, Math.Round(l.Unidades, l.Decimales)))));
            IEnumerable<PlanningTareas> tareas = version == null || version.Tareas == null ? new PlanningTareas[0] : version.Tareas.Where(t => t.TipoTarea == "UOB");
            return !lineas.SetEquals(tareas.Select(t => Tuple.Create(t.CapCod, t.ParDesCod, t.ParDesCon, t.Unidades)));
        }

        // UpdatePlanningVersiones(versión): la que arma la planificación al guardar, nueva, sustituye a la guardada de su clave y
        // a sus tareas; si queda activa, las demás dejan de estarlo
        private object guardarVersion(Dictionary<Type, List<BusinessObject>> store, string operation, Type resultType, PlanningVersiones version)
        {
            version.PersistenceState = PersistenceStateEnum.Modified;
            object answer = written(operation, resultType, confirm(store, new List<BusinessObject> { version }, false));
            soloActiva(store, version);
            return answer;
        }

        /// <summary>
        /// SincronizarPlanning(obra, presupuesto, versión): las tareas de la versión guardada (la activa para 0) pasan a ser las del
        /// árbol del presupuesto guardado (el de ReadArbolPlanning): la del proyecto y las de los capítulos y unidades de obra que
        /// siguen en él quedan con su duración, sus fechas y lo completado (cada unidad de obra con sus unidades de ahora), las de
        /// los nuevos entran en su capítulo y las de los que ya no están se van con sus vínculos. Se numeran en el orden del árbol,
        /// como numera sus tareas la planificación, y los vínculos con ellas; se guarda como UpdatePlanningVersiones y responde lo
        /// guardado, o el fallo si la versión no existe.
        /// </summary>
        private object sincronizarPlanning(Dictionary<Type, List<BusinessObject>> store, string operation, Type resultType, string obra, string presupuesto, long idVersion)
        {
            PlanningVersiones guardada = versionPlanning(store, obra, presupuesto, idVersion);
            if (guardada == null)
            {
                BusinessResult falta = new BusinessResult { IsSuccess = false };
                falta.Errors.Add(operation + ": the project " + obra + ", budget " + presupuesto + " has no planning version " + idVersion);
                return falta;
            }
            PlanningVersiones version = (PlanningVersiones)guardada.GetClone();
            List<PlanningTareas> antes = (guardada.Tareas ?? new BusinessContainer<PlanningTareas>()).ToList();
            Dictionary<long, long> numeros = new Dictionary<long, long>();
            version.Tareas = new BusinessContainer<PlanningTareas>();
            Action<string, string, string, long, decimal> tarea = (tipo, capitulo, codigo, contrato, unidades) =>
            {
                PlanningTareas vieja = antes.FirstOrDefault(t => t.TipoTarea == tipo && (tipo == "PRO" || t.CapCod == capitulo && (tipo == "CAP" || t.ParDesCod == codigo && t.ParDesCon == contrato)));
                PlanningTareas nueva = vieja != null ? vieja.Clone() : new PlanningTareas
                {
                    ObrCod = obra, TPreCod = presupuesto, IdVersion = version.IdVersion, TipoTarea = tipo, CapCod = capitulo ?? string.Empty, ParDesCod = codigo ?? string.Empty,
                    ParDesCon = contrato, IdCalendario = version.IdCalendario, FechaInicio = version.FechaInicio, FechaFin = version.FechaInicio, DuracionTipo = "HOR",
                    Estimada = true, Activa = true, CodigoEdt = string.Join("|", new[] { obra, presupuesto, capitulo, codigo, codigo == null ? null : contrato.ToString() }.Where(c => c != null)),
                };
                if (vieja != null)
                    numeros[vieja.IdTarea] = version.Tareas.Count + 1;
                nueva.IdTarea = version.Tareas.Count + 1;
                if (tipo == "UOB")
                    nueva.Unidades = unidades;
                version.Tareas.Add(nueva);
            };
            tarea("PRO", null, null, 0, 0);
            foreach (GanttTree capitulo in arbolPlanning(store, obra, presupuesto))
            {
                tarea("CAP", capitulo.Codigo, null, 0, 0);
                foreach (GanttTree linea in capitulo.Hijos)
                    tarea("UOB", capitulo.Codigo, linea.Codigo, linea.Contrato, Math.Round(linea.Unidades, linea.Decimales));
            }
            version.TareasPredecesoras = new BusinessContainer<PlanningTareasPredecesoras>();
            foreach (PlanningTareasPredecesoras vinculo in (guardada.TareasPredecesoras ?? new BusinessContainer<PlanningTareasPredecesoras>())
                .Where(v => numeros.ContainsKey(v.IdTarea) && numeros.ContainsKey(v.IdTareaPredecesora)))
            {
                PlanningTareasPredecesoras nuevo = vinculo.Clone();
                nuevo.IdTarea = numeros[vinculo.IdTarea];
                nuevo.IdTareaPredecesora = numeros[vinculo.IdTareaPredecesora];
                version.TareasPredecesoras.Add(nuevo);
            }
            return guardarVersion(store, operation, resultType, version);
        }

        /// <summary>
        /// WritePrimeraVersionPlanning(versión): se guarda como la versión siguiente del presupuesto (sus tareas con ella);
        /// si queda activa, las demás dejan de estarlo. Responde lo guardado, con el número de versión como clave.
        /// </summary>
        private object primeraVersion(Dictionary<Type, List<BusinessObject>> store, string operation, Type resultType, PlanningVersiones version)
        {
            List<PlanningVersiones> versiones = stored(store, typeof(PlanningVersiones)).Cast<PlanningVersiones>()
                .Where(v => v.ObrCod == version.ObrCod && v.TPreCod == version.TPreCod).ToList();
            version.IdVersion = versiones.Select(v => v.IdVersion).DefaultIfEmpty(0).Max() + 1;
            foreach (PlanningTareas tarea in version.Tareas ?? new BusinessContainer<PlanningTareas>())
                tarea.IdVersion = version.IdVersion;
            foreach (PlanningTareasPredecesoras predecesora in version.TareasPredecesoras ?? new BusinessContainer<PlanningTareasPredecesoras>())
                predecesora.IdVersion = version.IdVersion;
            BusinessResult result = (BusinessResult)written(operation, resultType, confirm(store, new List<BusinessObject> { version }, false));
            soloActiva(store, version);
            result.PrimaryKey.Clear();
            result.PrimaryKey.Add(new PrimaryKeyField { Name = "IdVersion", Value = Convert.ToString(version.IdVersion) });
            return result;
        }
    }
}
