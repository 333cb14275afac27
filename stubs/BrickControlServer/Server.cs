// Stand-in: the BrickControl server (IBrickControlServices, IGenericService, IEvleDorServices) can't be had.
// This plain in-process server answers every operation by its name and declared types over an in-memory store, from
// copies of what the caller sends, as the wire copies them; an operation that needs the server's own business rules
// answers a fault that names it. Sign-in, subscription, trial, payment and points operations answer unpaid/expired.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;

namespace BrickControlServer
{
    public partial class Server
    {
        private static readonly Regex billing = new Regex("Login|Suscri|Suscr|PruebaGratuita|Paypal|PayPal|Pago|Puntos|BPoints|Licencia", RegexOptions.IgnoreCase);
        private static readonly Regex pay = new Regex("Comprar|Paypal|PayPal|Pagar", RegexOptions.IgnoreCase);
        private static readonly Regex report = new Regex("^(Imprimir|Exportar|Export|Informe|Generar.*Informe|Generar.*(Excel|Pdf|Word))", RegexOptions.IgnoreCase);
        private static readonly Regex write = new Regex("^(Write|Save|Update|Insert|Create|Guardar|Grabar|Actualizar)", RegexOptions.IgnoreCase);
        private static readonly Regex delete = new Regex("^(Delete|Eliminar|Borrar|Remove)", RegexOptions.IgnoreCase);
        // operations whose names look like a save or a read but that need the server's own rules (link a resource to a
        // cost analysis, compute an invoice's taxes)
        private static readonly HashSet<string> rules = new HashSet<string> { "ActualizarEnlaceUnitario", "CalcularImpuestosFacturaRecepcion" };

        private readonly Dictionary<string, Dictionary<Type, List<BusinessObject>>> stores = new Dictionary<string, Dictionary<Type, List<BusinessObject>>>();
        private readonly object sync = new object();
        private List<Type> businessTypes;

        public Server()
        {
            LoginResult = LoginInfo.Result.Suscrption_NotPaid_Expired;
        }

        /// <summary>
        /// Lo que responde el inicio de sesión (y el alta de pruebas o suscripciones): por omisión, suscripción impagada y vencida.
        /// </summary>
        public LoginInfo.Result LoginResult { get; set; }

        /// <summary>
        /// El canal de un contrato: lo que ServiceAccess.SetChannelFactory pide para cada dirección.
        /// </summary>
        public object CreateChannel(Type contract, string address)
        {
            MethodInfo create = typeof(DispatchProxy).GetMethod("Create", 2, Type.EmptyTypes).MakeGenericMethod(contract, typeof(Channel));
            object proxy = create.Invoke(null, null);
            ((Channel)proxy).Init(this, contract, address);
            return proxy;
        }

        /// <summary>
        /// Canal en proceso: Begin{Op} responde en otro hilo y End{Op} devuelve la respuesta o lanza el fallo.
        /// </summary>
        public class Channel : DispatchProxy
        {
            private Server server;
            private Type contract;
            private string address;

            internal void Init(Server server, Type contract, string address)
            {
                this.server = server;
                this.contract = contract;
                this.address = address;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name.StartsWith("End"))
                {
                    Call ended = (Call)args[0];
                    ended.AsyncWaitHandle.WaitOne();
                    if (ended.Error != null)
                        throw ended.Error;
                    return ended.Result;
                }
                string operation = method.Name.Substring("Begin".Length);
                AsyncCallback callback = (AsyncCallback)args[args.Length - 2];
                Call call = new Call(args[args.Length - 1]);
                ServiceCallHeaders headers = ServiceCallHeaders.Current;
                string store = headers == null ? string.Empty : headers.UserConnectionString ?? string.Empty;
                ParameterInfo[] parameters = method.GetParameters().Take(args.Length - 2).ToArray();
                object[] values = args.Take(args.Length - 2).Select(wire).ToArray();
                Type resultType = contract.GetMethod("End" + operation).ReturnType;
                // Count… counts the objects of the Read… that pages it (CountCrmOportunidadVersiones: ReadCrmOportunidadVersiones)
                Type read = countedType(contract, operation, parameters);
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        call.Result = wire(server.carried(store, server.Answer(store, address, operation, resultType, parameters, values, read)));
                    }
                    catch (Exception e)
                    {
                        call.Error = e;
                    }
                    call.Complete();
                    if (callback != null)
                        callback(call);
                });
                return call;
            }
        }

        private class Call : IAsyncResult
        {
            private readonly ManualResetEvent done = new ManualResetEvent(false);

            public Call(object state)
            {
                AsyncState = state;
            }

            public object Result { get; set; }
            public Exception Error { get; set; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get; private set; }

            public void Complete()
            {
                IsCompleted = true;
                done.Set();
            }
        }

        /// <summary>
        /// Lo que llega al otro lado: una copia hecha por un DataContractSerializer, como la que viaja entre el cliente y
        /// el servidor (los textos, números, fechas y enumerados pasan tal cual). Los tipos de los objetos viajan con ellos.
        /// </summary>
        private static object wire(object value)
        {
            if (value == null || value is string || value is decimal || value is DateTime || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            DataContractSerializer serializer = new DataContractSerializer(value.GetType(), new DataContractSerializerSettings { DataContractResolver = new AnyType(), PreserveObjectReferences = true });
            using (MemoryStream stream = new MemoryStream())
            {
                try
                {
                    serializer.WriteObject(stream, value);
                    stream.Position = 0;
                    return serializer.ReadObject(stream);
                }
                catch (FileNotFoundException)
                {
                    // a type whose members name assemblies this runtime can't load (WPF's, on the plain runtime of the
                    // tests) can't be copied: the value passes as it is
                    return value;
                }
            }
        }

        private class AnyType : DataContractResolver
        {
            private const string NAMESPACE = "urn:brickcontrol:type";

            public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
            {
                if (knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace))
                    return true;
                XmlDictionary dictionary = new XmlDictionary();
                typeName = dictionary.Add(type.AssemblyQualifiedName);
                typeNamespace = dictionary.Add(NAMESPACE);
                return true;
            }

            public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
            {
                return typeNamespace == NAMESPACE ? Type.GetType(typeName) : knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
            }
        }

        internal object Answer(string storeKey, string address, string operation, Type resultType, ParameterInfo[] parameters, object[] args, Type read)
        {
            lock (sync)
            {
                Dictionary<Type, List<BusinessObject>> store;
                if (!stores.TryGetValue(storeKey, out store))
                    stores[storeKey] = store = new Dictionary<Type, List<BusinessObject>>();

                if (resultType == typeof(LoginInfo))
                    return login(store, storeKey, address, args);
                if (billing.IsMatch(operation) && pay.IsMatch(operation))
                    throw new FaultException("Payment not confirmed: the subscription is unpaid");

                List<BusinessObject> sent = businessObjects(args).ToList();
                switch (operation)
                {
                    case "ConfirmConcreteData":
                    case "ConfirmData":
                        return confirm(store, sent, false);
                    case "DeleteObjects":
                        return confirm(store, sent, true);
                }

                Type entity = read != null && read != typeof(BusinessObject) ? read : entityType(operation, resultType, sent);
                object done;
                if (storeWork(store, operation, resultType, parameters, args, sent, entity, out done))
                    return done;
                if (lookup(storeKey, store, operation, args, out done))
                    return done;
                if (rules.Contains(operation))
                    throw unsupported(operation);
                if (operation.StartsWith("Exist", StringComparison.OrdinalIgnoreCase) && resultType == typeof(bool) && args.Length > 0)
                    return exists(store, operation, parameters, args, sent);
                if (Regex.IsMatch(operation, "^(Des)?[Bb]loquear") && sent.Count == 0 && args.Length > 1 && args[args.Length - 1] is DateTime)
                    return lockDate(store, operation, args);
                if (operation == "GenerarInventario" && resultType == typeof(BusinessResult))
                    return inventory(store, args);
                if (operation.StartsWith("GenerarVencimientosFactura", StringComparison.Ordinal) && sent.Count > 0 && resultType.IsInstanceOfType(sent[0]))
                    return dueDates(store, sent[0]);
                if (operation == "ImprimirInformeBC")
                    return reportFile(operation, resultType, informe(store, args));
                if (operation == "CrearVersion" && sent.Count == 1)
                    return newVersion(store, sent[0]);
                if (operation.StartsWith("Complete", StringComparison.Ordinal) && sent.Count == 1 && resultType.IsInstanceOfType(sent[0]))
                    return completed(store, sent[0]);
                if (resultType == typeof(PlantillaWordReportDTO))
                    return budgetDocument(store, args);
                if (report.IsMatch(operation))
                    return reportFile(operation, resultType, entity == null ? namedBy(store, args, sent) : stored(store, entity));
                if (sent.Count > 0 && (delete.IsMatch(operation) || write.IsMatch(operation)))
                    return written(operation, resultType, confirm(store, sent, delete.IsMatch(operation), keyInOther.Contains(operation),
                        operation.StartsWith("Update", StringComparison.Ordinal)));
                if (entity == null)
                    throw unsupported(operation);
                int begin, end, max;
                List<int> counts = countArguments(operation, parameters, out begin, out end, out max);
                string[] names = parameters.Select(p => camposLeidos.TryGetValue(operation + "." + p.Name, out string field) ? field : p.Name).ToArray();
                Type[] types = parameters.Select(p => p.ParameterType).ToArray();
                // a text argN that the table names no field of is search text only in a search (a count, a read by filter)
                if (!search.IsMatch(operation))
                    counts.AddRange(Enumerable.Range(0, names.Length).Where(i => types[i] == typeof(string) && Regex.IsMatch(names[i], "^arg[0-9]+$")));
                // one the table names as a field of another kind ("Clase.Campo") narrows by the stored records of that kind (heldBy)
                List<int> held = counts.Concat(Enumerable.Range(0, names.Length).Where(i => names[i].Contains('.'))).ToList();
                Func<BusinessObject, bool> isHeld = heldBy(store, operation, names, types, args);
                List<BusinessObject> found = stored(store, entity).Concat(nestedIn(store, entity))
                    .Where(o => matches(o, names, types, args, resultType == entity, held) && isHeld(o)).ToList();
                if (operation.StartsWith("Exists", StringComparison.OrdinalIgnoreCase) && resultType == typeof(bool))
                    return found.Count > 0;
                if (operation.StartsWith("Count", StringComparison.OrdinalIgnoreCase) && resultType == typeof(int))
                    return found.Count;
                List<BusinessObject> page = this.page(args, begin, end, max, found);
                // a Get… (GetPrecioUltimaCompra) answers an empty object when none is stored: its callers read it; a GetUltima…
                // (GetUltimaMedicionCertificacionCabecera) the last one stored, or null: its callers test for none
                if (entity.IsAssignableFrom(resultType))
                {
                    bool last = operation.StartsWith("GetUltim", StringComparison.Ordinal);
                    BusinessObject one = last ? found.LastOrDefault() : found.FirstOrDefault();
                    return one != null ? one.GetClone() : operation.StartsWith("Get", StringComparison.Ordinal) && !last ? empty(resultType) : null;
                }
                if (isGeneric(resultType, typeof(BusinessContainer<>)))
                    return container(resultType, page);
                if (isGeneric(resultType, typeof(BusinessReadResult<>)))
                {
                    object result = Activator.CreateInstance(resultType);
                    resultType.GetProperty("Objects").SetValue(result, container(resultType.GetProperty("Objects").PropertyType, page));
                    resultType.GetProperty("Count").SetValue(result, found.Count);
                    // a count answers the row positions its read pages by ("1|2|3"): one per record
                    if (operation.StartsWith("Count", StringComparison.OrdinalIgnoreCase))
                        resultType.GetProperty("Other").SetValue(result, string.Join("|", Enumerable.Range(1, found.Count)));
                    // Read<entidad>(clave…) reads that one record: none stored is no success (its callers then say it isn't found)
                    if (found.Count == 0 && operation == "Read" + entity.Name)
                    {
                        resultType.GetProperty("IsSuccess").SetValue(result, false);
                        ((List<string>)resultType.GetProperty("Errors").GetValue(result)).Add("No existe");
                    }
                    return result;
                }
                throw unsupported(operation);
            }
        }

        /// <summary>
        /// Exists…/Existe…(valor, clave del que se edita) o Exists…(objeto): si hay guardado otro objeto (de otra clave) que tenga
        /// ese valor en sus datos. El valor es el primer texto de la llamada o, si se envía el objeto, su identificador
        /// fiscal; se busca entre los objetos del tipo que nombra la operación al final (o entre todos si no nombra ninguno).
        /// </summary>
        private static bool exists(Dictionary<Type, List<BusinessObject>> store, string operation, ParameterInfo[] parameters, object[] args, List<BusinessObject> sent)
        {
            int textIndex = Array.FindIndex(parameters, p => p.ParameterType == typeof(string));
            BusinessObject own = sent.FirstOrDefault();
            string value = textIndex >= 0 ? (string)args[textIndex] : own == null ? null : fiscalId(own);
            if (string.IsNullOrWhiteSpace(value))
                return false;
            int keyIndex = Array.FindIndex(parameters, p => p.Position != textIndex && !typeof(BusinessObject).IsAssignableFrom(p.ParameterType));
            string ownKey = own != null ? Convert.ToString(key(own)) : keyIndex >= 0 ? Convert.ToString(args[keyIndex]) : null;
            Func<BusinessObject, string> keyOf = o => Convert.ToString(own != null || keyProperty(o.GetType()) == null ? key(o) : valueOf(keyProperty(o.GetType()), o));
            string noun = Regex.Match(operation, "[A-Z][a-z]+$").Value;
            List<BusinessObject> candidates = store.Where(e => own != null ? e.Key == own.GetType() : named(e.Key, noun)).SelectMany(e => e.Value).ToList();
            if (own == null && !store.Keys.Any(t => named(t, noun)))
                candidates = store.Values.SelectMany(l => l).ToList();
            // a key of several values (empresa, tipo, proveedor, número, fecha…): a stored object they name (holdsKey)
            if (own == null && args.Length >= 3)
                return candidates.Any(o => holdsKey(o, args.Where(a => a != null).ToArray()));
            return candidates.Any(o => keyOf(o) != ownKey && dataMembers(o.GetType())
                .Any(p => p.PropertyType == typeof(string) && string.Equals(((string)valueOf(p, o) ?? string.Empty).Trim(), value.Trim(), StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Complete…(fila): la fila guardada que es la enviada, la que tiene todos los datos que ya trae (los textos no
        /// vacíos, los números no cero, las fechas, las marcas puestas), con lo demás que se guardó de ella; ninguna si no
        /// hay (la fila es nueva).
        /// </summary>
        private static BusinessObject completed(Dictionary<Type, List<BusinessObject>> store, BusinessObject row)
        {
            PropertyInfo[] given = dataMembers(row.GetType()).Where(p => p.DeclaringType != typeof(BusinessObject) && p.CanWrite)
                .Where(p => { object v = valueOf(p, row); return hasValue(v) && !false.Equals(v) && !(v is IEnumerable && !(v is string)); }).ToArray();
            BusinessObject found = stored(store, row.GetType()).Concat(nestedIn(store, row.GetType()))
                .FirstOrDefault(o => given.All(p => sameValue(valueOf(p, o), valueOf(p, row))));
            return found == null ? null : found.GetClone();
        }

        /// <summary>
        /// Los objetos de la entidad que una exportación nombra por su código (Cli, Pro, Tra…: el comienzo del nombre de
        /// su tipo) o, si no nombra ninguna guardada, los enviados.
        /// </summary>
        private static List<BusinessObject> namedBy(Dictionary<Type, List<BusinessObject>> store, object[] args, List<BusinessObject> sent)
        {
            List<BusinessObject> named = args.OfType<string>().Where(code => code.Length > 0)
                .SelectMany(code => store.Where(e => e.Key.Name.StartsWith(code, StringComparison.OrdinalIgnoreCase)).SelectMany(e => e.Value)).ToList();
            return named.Count > 0 ? named : sent;
        }

        /// <summary>
        /// Los objetos de la entidad guardados dentro de otros (las líneas de una cabecera, los permisos de un rol, el capítulo,
        /// la unidad de obra, el recurso, el nivel o el descompuesto de un nodo de presupuesto o de base de precios): los que llevan
        /// las colecciones de datos de los objetos guardados y su dato de cualquier tipo de negocio (un BusinessObject).
        /// </summary>
        private static IEnumerable<BusinessObject> nestedIn(Dictionary<Type, List<BusinessObject>> store, Type entity)
        {
            foreach (BusinessObject parent in store.Where(e => e.Key != entity).SelectMany(e => e.Value))
                foreach (PropertyInfo p in dataMembers(parent.GetType()).Where(m => typeof(IEnumerable).IsAssignableFrom(m.PropertyType) && m.PropertyType != typeof(string) || m.PropertyType == typeof(BusinessObject)))
                    foreach (object child in valueOf(p, parent) as IEnumerable ?? new[] { valueOf(p, parent) })
                        if (entity.IsInstanceOfType(child))
                            yield return (BusinessObject)child;
        }

        private static bool named(Type type, string noun)
        {
            for (; noun.Length > 0 && type != null && type != typeof(BusinessObject); type = type.BaseType)
                if (type.Name.StartsWith(noun, StringComparison.Ordinal))
                    return true;
            return false;
        }

        private static string fiscalId(BusinessObject bo)
        {
            PropertyInfo p = dataMembers(bo.GetType()).FirstOrDefault(m => m.PropertyType == typeof(string) && Regex.IsMatch(m.Name, "^(Cif|Dni|Nif)$", RegexOptions.IgnoreCase));
            return p == null ? null : (string)valueOf(p, bo);
        }

        /// <summary>
        /// Aplica el estado de persistencia de cada objeto: los nuevos y modificados se guardan (si son válidos),
        /// los marcados para borrar o borrados se quitan; los no válidos, y los nuevos con la clave de otro guardado
        /// (IsDuplicated), vuelven en un InvalidBusinessObjectFault y entonces no se guarda ninguno. Lo guardado no lleva
        /// los hijos marcados para borrar y los demás quedan sin cambios. Un código de texto sin dar solo se numera si se pide;
        /// en una actualización (update), un nuevo con la clave de otro guardado lo sustituye.
        /// </summary>
        private BusinessContainer<BusinessObject> confirm(Dictionary<Type, List<BusinessObject>> store, List<BusinessObject> objects, bool deleteAll, bool numberCode = false, bool update = false)
        {
            BusinessContainer<BusinessObject> saved = new BusinessContainer<BusinessObject>();
            BusinessContainer<BusinessObject> invalid = new BusinessContainer<BusinessObject>();
            List<Action> changes = new List<Action>();
            Dictionary<Type, List<BusinessObject>> added = new Dictionary<Type, List<BusinessObject>>();
            foreach (BusinessObject bo in objects)
            {
                List<BusinessObject> list = stored(store, bo.GetType());
                List<BusinessObject> kept = list.Concat(stored(added, bo.GetType())).ToList();
                PersistenceStateEnum state = deleteAll ? PersistenceStateEnum.Deleted : bo.PersistenceState;
                switch (state)
                {
                    case PersistenceStateEnum.MarkedForDeletion:
                    case PersistenceStateEnum.Deleted:
                        changes.Add(() => list.RemoveAll(o => Equals(key(o), key(bo))));
                        break;
                    case PersistenceStateEnum.New:
                    case PersistenceStateEnum.Modified:
                        // a new one, or one sent as changed that isn't stored and lacks its number (a CRM account's quick entry), is numbered
                        PropertyInfo own = keyProperty(bo.GetType());
                        Func<bool> held = () => kept.Any(o => Equals(key(o), key(bo)));
                        if (state == PersistenceStateEnum.New || own != null && isNumber(own.PropertyType) && !hasValue(valueOf(own, bo)) && !held())
                            numbered(kept, bo, numberCode);
                        bool valid = bo.IsValid();
                        // a new one with the key of a stored one is a duplicate, or, in an Update… (a screen that builds it anew), its update
                        if (state == PersistenceStateEnum.New && knownKey(bo.GetType()) && held())
                        {
                            if (update)
                                state = PersistenceStateEnum.Modified;
                            else
                                bo.IsDuplicated = true;
                        }
                        if (!valid || bo.IsDuplicated)
                        {
                            invalid.Add(bo);
                            break;
                        }
                        BusinessObject copy = bo.GetClone();
                        settle(copy);
                        stored(added, bo.GetType()).Add(copy);
                        changes.Add(() =>
                        {
                            int index = state == PersistenceStateEnum.New ? -1 : list.FindIndex(o => Equals(key(o), key(copy)));
                            if (index >= 0)
                                list[index] = copy;
                            else
                                list.Add(copy);
                        });
                        saved.Add(copy.GetClone());
                        break;
                }
            }
            if (invalid.Count > 0)
            {
                // the fault keys each object's errors by its CurrentHashCode, which only GridManager sets: one not set, or
                // already taken, gets one of its own
                HashSet<int> codes = new HashSet<int>();
                foreach (BusinessObject bo in invalid)
                    while (!codes.Add(bo.CurrentHashCode))
                        bo.CurrentHashCode = bo.CurrentHashCode == 0 ? RuntimeHelpers.GetHashCode(bo) : bo.CurrentHashCode + 1;
                throw new FaultException<InvalidBusinessObjectFault>(new InvalidBusinessObjectFault(invalid), "Invalid business objects");
            }
            foreach (Action change in changes)
                change();
            return saved;
        }

        // whether the key of a type is known: its objects mark it (one guessed from the first required data, such as the
        // day of a timesheet line or the code of a budget line, is no key two objects can't share)
        private static bool knownKey(Type type)
        {
            return keyProperties(type).Length > 0;
        }

        // a saved object and the objects it holds: without those marked for deletion, the rest unchanged
        private static void settle(BusinessObject bo)
        {
            bo.PersistenceState = PersistenceStateEnum.Unchanged;
            foreach (PropertyInfo p in dataMembers(bo.GetType()).Where(m => typeof(IList).IsAssignableFrom(m.PropertyType)))
            {
                IList children = valueOf(p, bo) as IList;
                if (children == null || children.IsReadOnly || children.IsFixedSize)
                    continue;
                foreach (BusinessObject child in children.OfType<BusinessObject>().ToList())
                {
                    if (child.PersistenceState == PersistenceStateEnum.MarkedForDeletion || child.PersistenceState == PersistenceStateEnum.Deleted)
                        children.Remove(child);
                    else
                        settle(child);
                }
            }
        }

        /// <summary>
        /// Un objeto nuevo de clave numérica sin dar (0) recibe la siguiente libre, como la numera el servidor; uno cuya clave
        /// entera es un texto sin dar (el CodEmpresa de una empresa nueva), si se pide (code: las escrituras cuyas llamadas leen
        /// la clave que da el servidor), el número siguiente al mayor de los guardados, con su ancho; el número sin dar de una
        /// clave de varios campos (el NroFactura de una factura de una serie), el siguiente de los guardados con el resto de su clave.
        /// </summary>
        private static void numbered(List<BusinessObject> list, BusinessObject bo, bool code)
        {
            PropertyInfo p = keyProperty(bo.GetType());
            if (p != null && p.CanWrite && (p.PropertyType == typeof(int) || p.PropertyType == typeof(long)) && Convert.ToInt64(p.GetValue(bo)) == 0)
            {
                // its own number keys it: no other of its numbers is given one
                p.SetValue(bo, Convert.ChangeType(list.Select(o => Convert.ToInt64(valueOf(p, o))).DefaultIfEmpty(0).Max() + 1, p.PropertyType));
                return;
            }
            else if (code && p != null && p.CanWrite && p.PropertyType == typeof(string) && keyProperties(bo.GetType()).SequenceEqual(new[] { p }) && string.IsNullOrWhiteSpace((string)p.GetValue(bo)))
            {
                List<string> codes = list.Select(o => (string)valueOf(p, o)).Where(c => c != null && Regex.IsMatch(c, "^[0-9]{1,18}$")).ToList();
                p.SetValue(bo, (codes.Select(long.Parse).DefaultIfEmpty(0).Max() + 1).ToString().PadLeft(codes.Select(c => c.Length).DefaultIfEmpty(0).Max(), '0'));
            }
            PropertyInfo[] keys = keyProperties(bo.GetType());
            PropertyInfo number = keys.Length < 2 ? null : keys.FirstOrDefault(k => k.CanWrite && (k.PropertyType == typeof(int) || k.PropertyType == typeof(long)) && Convert.ToInt64(k.GetValue(bo)) == 0);
            if (number != null)
                number.SetValue(bo, Convert.ChangeType(list.Where(o => keys.Where(k => k != number).All(k => sameValue(valueOf(k, o), valueOf(k, bo))))
                    .Select(o => Convert.ToInt64(valueOf(number, o))).DefaultIfEmpty(0).Max() + 1, number.PropertyType));
        }

        // the callers of these writes read the key the object was saved with in Other (EmpresaEditViewModel: the code of a
        // new company), the others the saved object
        private static readonly HashSet<string> keyInOther = new HashSet<string> { "WriteEmpresaBCtl" };

        private object written(string operation, Type resultType, BusinessContainer<BusinessObject> saved)
        {
            BusinessObject first = saved.FirstOrDefault();
            if (resultType == typeof(void))
                return null;
            if (first != null && resultType.IsInstanceOfType(first))
                return first;
            if (resultType == typeof(BusinessResult))
            {
                BusinessResult result = new BusinessResult { Count = saved.Count, Other = first != null && keyInOther.Contains(operation) ? valueOf(keyProperty(first.GetType()), first) : first };
                foreach (BusinessObject bo in saved)
                    result.Objects.Add(bo);
                if (first != null)
                    result.PrimaryKey.Add(new PrimaryKeyField { Name = keyName(first), Value = Convert.ToString(key(first)) });
                return result;
            }
            if (resultType == typeof(bool))
                return true;
            // a number: the one the object was saved with (WriteFacturaDeVenta: its NroFactura), or else how many were saved
            PropertyInfo numero = first == null ? null : keyProperties(first.GetType()).FirstOrDefault(k => k.PropertyType == typeof(int) || k.PropertyType == typeof(long));
            if (resultType.IsPrimitive || resultType == typeof(decimal))
                return Convert.ChangeType(numero != null ? valueOf(numero, first) : saved.Count, resultType);
            if (isGeneric(resultType, typeof(BusinessContainer<>)))
                return container(resultType, saved);
            throw unsupported(operation);
        }

        private static string reportFile(string operation, Type resultType, List<BusinessObject> rows)
        {
            StringBuilder csv = new StringBuilder();
            PropertyInfo[] columns = rows.Count == 0 ? new PropertyInfo[0] : dataMembers(rows[0].GetType());
            csv.AppendLine(string.Join(";", columns.Select(p => p.Name)));
            foreach (BusinessObject row in rows)
                csv.AppendLine(string.Join(";", columns.Select(p => Convert.ToString(valueOf(p, row)))));
            return answeredFile(operation, ".csv", Encoding.UTF8.GetBytes(csv.ToString()));
        }

        // a file answered as its path (a report, an opened attachment): written to a file of its own, named by the operation
        private static string answeredFile(string operation, string extension, byte[] content)
        {
            string path = Path.Combine(Path.GetTempPath(), operation + "-" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(path, content);
            return path;
        }

        private List<BusinessObject> page(object[] args, int b, int e, int max, List<BusinessObject> found)
        {
            if (max >= 0 && Convert.ToInt32(args[max]) > 0)
                return found.Take(Convert.ToInt32(args[max])).ToList();
            if (b < 0 || e < 0)
                return found;
            int begin = Math.Max(1, Convert.ToInt32(args[b]));
            int end = Convert.ToInt32(args[e]);
            if (end < begin)
                end = int.MaxValue;
            return found.Skip(begin - 1).Take(end - begin + 1).ToList();
        }

        /// <summary>
        /// La entidad de una operación: la del tipo que devuelve, la de los objetos que recibe o, si no, el tipo de
        /// negocio de nombre más largo que aparece como palabra en el nombre de la operación.
        /// </summary>
        private Type entityType(string operation, Type resultType, List<BusinessObject> sent)
        {
            Type declared = elementType(resultType);
            if (declared != null && declared != typeof(BusinessObject))
                return declared;
            if (sent.Count > 0)
                return sent[0].GetType();
            // as a word of the name (Unidad is no entity of CountOportunidades…), the CRM ones also without their Crm
            return allBusinessTypes().Where(t => operation.IndexOf(t.Name, StringComparison.Ordinal) >= 0
                    || t.Name.StartsWith("Crm", StringComparison.OrdinalIgnoreCase) && operation.IndexOf(t.Name.Substring(3), StringComparison.Ordinal) >= 0)
                .OrderByDescending(t => t.Name.Length).FirstOrDefault();
        }

        // the business types of the contracts (the concrete ones), found once
        private List<Type> allBusinessTypes()
        {
            if (businessTypes == null)
                businessTypes = loadableTypes(typeof(BusinessObject).Assembly).Concat(loadableTypes(typeof(LoginInfo).Assembly))
                    .Where(t => typeof(BusinessObject).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            return businessTypes;
        }

        private static IEnumerable<Type> loadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static Type elementType(Type type)
        {
            if (typeof(BusinessObject).IsAssignableFrom(type))
                return type;
            if (type.IsGenericType && (isGeneric(type, typeof(BusinessContainer<>)) || isGeneric(type, typeof(BusinessReadResult<>))))
                return type.GetGenericArguments()[0];
            return null;
        }

        private static IEnumerable<BusinessObject> businessObjects(object[] args)
        {
            foreach (object arg in args)
            {
                if (arg is BusinessObject)
                    yield return (BusinessObject)arg;
                else if (arg is IEnumerable && !(arg is string))
                    foreach (object item in (IEnumerable)arg)
                        if (item is BusinessObject)
                            yield return (BusinessObject)item;
            }
        }

        private static List<BusinessObject> stored(Dictionary<Type, List<BusinessObject>> store, Type type)
        {
            List<BusinessObject> list;
            if (!store.TryGetValue(type, out list))
                store[type] = list = new List<BusinessObject>();
            return list;
        }

        private static object container(Type containerType, IEnumerable<BusinessObject> items)
        {
            IList list = (IList)Activator.CreateInstance(containerType);
            foreach (BusinessObject bo in items)
                list.Add(bo.GetClone());
            return list;
        }

        private static object empty(Type type)
        {
            if (type == typeof(void) || type == typeof(string) || type.IsInterface || type.IsAbstract || type.IsArray)
                return null;
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
        }

        private static bool isGeneric(Type type, Type definition)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == definition;
        }

        /// <summary>
        /// Clave de un objeto: su primer dato de contrato obligatorio (o, si no tiene, el primero) por orden; a igual
        /// orden, el de la clase más base; fuera de los de BusinessObject.
        /// </summary>
        private static object key(BusinessObject bo)
        {
            PropertyInfo[] keys = keyProperties(bo.GetType());
            if (keys.Length > 0)
                return string.Join("|", keys.Select(k => Convert.ToString(valueOf(k, bo))));
            PropertyInfo p = keyProperty(bo.GetType());
            return p == null ? bo : valueOf(p, bo);
        }

        private static readonly Dictionary<Type, PropertyInfo[]> keysByType = new Dictionary<Type, PropertyInfo[]>();

        // the rest of the key of a type whose setters mark only part of it, as its own Equals compares it: a tag value is one
        // of its entity's tag type
        private static readonly Dictionary<Type, string[]> unmarkedKeys = new Dictionary<Type, string[]> { { typeof(TagTipoValor), new[] { "IdTagTipo", "IdTagValor" } } };

        /// <summary>
        /// Los campos de la clave de un tipo, como los señalan los propios objetos: los que, al cambiar, ponen IsKeyChanged
        /// (una cabecera y su número de línea, por ejemplo), y los que da unmarkedKeys. Ninguno si el tipo no lo hace.
        /// </summary>
        private static PropertyInfo[] keyProperties(Type type)
        {
            lock (keysByType)
            {
                PropertyInfo[] keys;
                if (!keysByType.TryGetValue(type, out keys))
                    keysByType[type] = keys = dataMembers(type).Where(p => p.DeclaringType != typeof(BusinessObject)
                        && (marksKey(type, p) || unmarkedKeys.TryGetValue(type, out string[] more) && more.Contains(p.Name))).ToArray();
                return keys;
            }
        }

        private static bool marksKey(Type type, PropertyInfo p)
        {
            // a date no constructor starts with (an exchange rate's quote date starts as today)
            object probe = p.PropertyType == typeof(string) ? "k" : p.PropertyType == typeof(DateTime) ? (object)DateTime.Today.AddDays(-1)
                : p.PropertyType.IsPrimitive || p.PropertyType == typeof(decimal) ? Convert.ChangeType(1, p.PropertyType) : null;
            if (probe == null || !p.CanWrite || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                return false;
            try
            {
                BusinessObject bo = (BusinessObject)Activator.CreateInstance(type);
                bo.IsKeyChanged = false;
                p.SetValue(bo, probe);
                return bo.IsKeyChanged;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static object valueOf(PropertyInfo p, object o)
        {
            try
            {
                return p.GetValue(o);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        private static string keyName(BusinessObject bo)
        {
            PropertyInfo p = keyProperty(bo.GetType());
            return p == null ? null : p.Name;
        }

        private static PropertyInfo keyProperty(Type type)
        {
            return dataMembers(type).Where(p => p.DeclaringType != typeof(BusinessObject))
                .OrderBy(p => p.GetCustomAttribute<ValidateRequiredAttribute>() == null)
                .ThenBy(p => p.GetCustomAttribute<System.Runtime.Serialization.DataMemberAttribute>().Order).ThenBy(p => depth(p.DeclaringType))
                .FirstOrDefault();
        }

        private static int depth(Type type)
        {
            int depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }

        // the data members of a type, told by their mark first: a property of a type the runtime can't load (the Image of an
        // invoice attachment, on the plain runtime of the tests) is no data member and isn't looked into
        private static PropertyInfo[] dataMembers(Type type)
        {
            return type.GetProperties()
                .Where(p => p.IsDefined(typeof(System.Runtime.Serialization.DataMemberAttribute), true) && p.GetIndexParameters().Length == 0)
                .OrderBy(p => p.GetCustomAttribute<System.Runtime.Serialization.DataMemberAttribute>().Order)
                .ToArray();
        }
    }
}
