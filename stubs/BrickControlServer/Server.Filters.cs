// Stand-in: the BrickControl server. How a read or a count narrows the stored objects by the filter arguments of the
// call (each by the stored field its parameter names, a from/to pair bounding a field, a free text in any text field, a
// field of a stored record of another kind by that record referring to the object)
// and how many it answers (its begin/end pair or its trailing max… count).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Zalvovex.Renrerix.Core;

namespace BrickControlServer
{
    public partial class Server
    {
        // a text the screen's search box sends: it may be in any text field of the object (an unnamed argument, only
        // when it is the first text of the call)
        private static readonly Regex freeText = new Regex("^(filtro|filter|textBoxSearchText|searchText|texto)$", RegexOptions.IgnoreCase);
        // the operations whose unnamed text (argN) is what the user searches for: the counts and the reads by filter or description
        private static readonly Regex search = new Regex("^Count|ByFilter|ByDesc$");
        // the two ends of a range: fechaDesde/fechaHasta, filtroFechaD/filtroFechaH, fromDate/toDate, startDate/endDate, fechaIni/fechaFin
        private static readonly string[][] ranges = { new[] { "Desde", "Hasta" }, new[] { "D", "H" }, new[] { "Ini", "Fin" }, new[] { "from", "to" }, new[] { "start", "end" } };

        /// <summary>
        /// Si el objeto guardado cumple cada argumento de filtro que trae valor (un texto no vacío, un número no cero, una
        /// fecha dada, un sí/no): el campo que nombra su parámetro lo tiene (igual, sin distinguir mayúsculas ni espacios);
        /// un par desde/hasta deja el campo entre los dos; un texto libre está en alguno de sus textos (es uno de ellos si
        /// se lee un solo objeto); un objeto, por los campos de su clave que el guardado tiene; un enumerado, por el campo de
        /// su tipo. Un argumento que no nombra ningún campo (el usuario, la cultura…) no filtra.
        /// </summary>
        private static bool matches(BusinessObject o, string[] names, Type[] types, object[] args, bool exact, ICollection<int> skipped)
        {
            for (int i = 0; i < names.Length && i < args.Length; i++)
            {
                object a = args[i];
                if (skipped.Contains(i) || rangeStart(names, types, i) >= 0)
                    continue;
                int other = rangeEnd(names, types, i);
                if (other >= 0)
                {
                    object from = hasValue(a) ? a : null, to = hasValue(args[other]) ? args[other] : null;
                    if (from == null && to == null)
                        continue;
                    // if the stem names no field, the first field of that kind that the contract places (one with no Order is an extra)
                    PropertyInfo bound = fieldsNamed(o.GetType(), rangeStem(names[i]), types[i]).FirstOrDefault()
                        ?? dataMembers(o.GetType()).Where(p => p.DeclaringType != typeof(BusinessObject) && sameKind(p.PropertyType, types[i]))
                            .OrderBy(p => p.GetCustomAttribute<System.Runtime.Serialization.DataMemberAttribute>().Order < 0).FirstOrDefault();
                    if (bound != null && !within(valueOf(bound, o), from, to))
                        return false;
                    continue;
                }
                // an object sent (the invoice whose lines are read) by the fields of its key that the stored object has; an
                // enumerated value (a node's type) by the field of its kind
                if (a is BusinessObject && keyProperties(a.GetType()).Any(k => hasValue(valueOf(k, a)) && dataMembers(o.GetType()).Any(p => p.Name == k.Name && !sameValue(valueOf(p, o), valueOf(k, a))))
                    || a != null && a.GetType().IsEnum && dataMembers(o.GetType()).Any(p => p.PropertyType == a.GetType() && !Equals(valueOf(p, o), a)))
                    return false;
                if (!hasValue(a) || !hasValue(a = asStored(o.GetType(), names[i], a)))
                    continue;
                PropertyInfo[] named = fieldsNamed(o.GetType(), names[i], a.GetType());
                if (named.Length > 0)
                {
                    if (!named.Any(p => sameValue(valueOf(p, o), a)))
                        return false;
                }
                else if (a is string && (freeText.IsMatch(names[i]) || Regex.IsMatch(names[i], "^arg[0-9]+$") && Array.IndexOf(types, typeof(string)) == i) && !holdsText(o, (string)a, exact))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Cuáles de los objetos leídos cumplen los argumentos que la tabla de parámetros leídos (camposLeidos) da como campos de un
        /// guardado de otra clase ("Clase.Campo"): aquellos a los que alguno de esa clase que se refiere a ellos los cumple todos a la
        /// vez (el stock del artículo en ese almacén, el pedido de la línea pendiente de ese proveedor); con "!Clase.Campo", a los que
        /// ninguno (los artículos fuera de un inventario). Los argumentos sin valor no filtran.
        /// </summary>
        private Func<BusinessObject, bool> heldBy(Dictionary<Type, List<BusinessObject>> store, string operation, string[] names, Type[] types, object[] args)
        {
            string[] fields = names.Select(n => n.Substring(n.IndexOf('.') + 1)).ToArray();
            // each kind named, with the arguments it doesn't hold and its stored records, found once for the whole read
            var kinds = Enumerable.Range(0, names.Length).Where(i => names[i].Contains('.') && hasValue(args[i])).GroupBy(i => names[i].Split('.')[0]).Select(kind =>
            {
                Type type = allBusinessTypes().First(t => t.Name == kind.Key.TrimStart('!'));
                return new
                {
                    none = kind.Key.StartsWith("!", StringComparison.Ordinal),
                    others = Enumerable.Range(0, names.Length).Except(kind).ToList(),
                    records = store.Where(e => type.IsAssignableFrom(e.Key)).SelectMany(e => e.Value).Concat(nestedIn(store, type)).ToList(),
                };
            }).ToList();
            return o => kinds.All(k => k.records.Any(r => refersTo(r, o, operation) && matches(r, fields, types, args, false, k.others)) != k.none);
        }

        // a stored record refers to the object read when the fields of either's key that both hold are alike (for a field of the
        // object's key, the record's field that the table gives as "Operación.Campo", if any): the stock row and its article
        // (IdArticulo), the pending line and its order (CodEmpresa, NroCorrelativo), a budget and its currency (ObrMonPC: Codigo)
        private static bool refersTo(BusinessObject r, BusinessObject o, string operation)
        {
            PropertyInfo[] ours = keyProperties(o.GetType()), theirs = keyProperties(r.GetType()), fields = dataMembers(r.GetType());
            var pairs = dataMembers(o.GetType()).Where(p => p.DeclaringType != typeof(BusinessObject))
                .Select(p => new { p, q = fields.FirstOrDefault(q => q.Name == (camposLeidos.TryGetValue(operation + "." + p.Name, out string f) ? f : p.Name)) })
                .Where(x => x.q != null && (ours.Contains(x.p) || theirs.Contains(x.q))).ToList();
            return pairs.Count > 0 && pairs.All(x => sameValue(valueOf(x.q, r), valueOf(x.p, o)));
        }

        // a filter's value as the field that the table of read parameters (camposLeidos) names it by holds it (the table
        // spells a field as the field is spelled, not as a parameter): a combo's key for all (T, TD, TT, TOT, 0, Todos, TODAS,
        // almacen_todos…; not a value the class names as its own, Inventario.TIPO_TOTAL) filters nothing; a yes/no one (S/N,
        // A/I, Activos/Inactivos) is a yes/no; a number is a text code and a text code a number
        private static object asStored(Type type, string name, object a)
        {
            PropertyInfo field = dataMembers(type).FirstOrDefault(p => p.Name == name);
            Type kind = field == null ? null : Nullable.GetUnderlyingType(field.PropertyType) ?? field.PropertyType;
            string text = Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture);
            if (kind == null || a is bool || a is DateTime)
                return a;
            if (Regex.IsMatch(text, "^(T|TD|TT|TOT|0|(.*_)?tod[oa]s)$", RegexOptions.IgnoreCase)
                && !type.GetFields().Any(f => f.IsLiteral && text.Equals(f.GetRawConstantValue()) && !Regex.IsMatch(f.Name, "TOD[OA]S")))
                return null;
            if (kind == typeof(bool))
                return Regex.IsMatch(text, "^(S|A|Activos)$", RegexOptions.IgnoreCase) ? true : Regex.IsMatch(text, "^(N|I|Inactivos)$", RegexOptions.IgnoreCase) ? false : (object)null;
            return kind == typeof(string) ? text : isNumber(kind) && decimal.TryParse(text, out decimal number) ? number : a;
        }

        private static bool holdsText(BusinessObject o, string filter, bool exact)
        {
            foreach (PropertyInfo p in dataMembers(o.GetType()).Where(p => p.PropertyType == typeof(string)))
            {
                string value = (string)valueOf(p, o);
                if (value == null)
                    continue;
                if (exact ? value == filter : value.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        // a value that filters: a text not blank, a number not zero (the id of nothing), a date given, a yes/no
        private static bool hasValue(object a)
        {
            if (a == null || a is BusinessObject || a is string && string.IsNullOrWhiteSpace((string)a))
                return false;
            if (a is DateTime)
                return (DateTime)a != DateTime.MinValue && (DateTime)a != DateTime.MaxValue;
            if (isNumber(a.GetType()))
                return Convert.ToDecimal(a) != 0;
            return a is string || a is bool;
        }

        /// <summary>
        /// Los campos de datos del tipo que nombra un parámetro, del mismo género de valor: el de su nombre (filtroPais:
        /// Pais; code: Codigo; capituloCod en un Capitulo, selectedObra en una ObraBCtl: Codigo) o, si no hay, los del mismo nombre sin sus afijos de
        /// código (codEmpresa: Empresa; filtroCategoria: CodCategoria) o, si no, los que lo abrevian o él abrevia (filtroProv:
        /// Provincia; obra: ObrCod; presuCod: Presupuesto), no los que solo empiezan por la misma palabra (fecha: FechaAlta).
        /// Los del usuario que llama (userName, usuario…) solo por su nombre exacto. Su propio código (code, cod, el nombre de
        /// la entidad) sin campo Codigo es el último campo de su clave; la clase de una subclase (parentID, clase), el primero.
        /// </summary>
        private static PropertyInfo[] fieldsNamed(Type type, string parameter, Type valueType)
        {
            string name = Regex.Replace(parameter, "^(filtro|filter|selected)(?=[A-Z])", string.Empty);
            bool own = Regex.IsMatch(name, "^(code|cod)$", RegexOptions.IgnoreCase) || bareName(name) == Regex.Replace(type.Name, "^Crm|(BCtl|Info)$", string.Empty).ToLowerInvariant();
            if (own)
                name = "Codigo";
            name = Regex.Replace(name, "^description$", "Descripcion", RegexOptions.IgnoreCase);
            PropertyInfo[] fields = dataMembers(type).Where(p => p.DeclaringType != typeof(BusinessObject)).ToArray();
            PropertyInfo[] members = fields.Where(p => sameKind(p.PropertyType, valueType)).ToArray();
            // a code sent as text may be that of a numeric field
            PropertyInfo[] exact = fields.Where(p => (sameKind(p.PropertyType, valueType) || valueType == typeof(string) && isNumber(p.PropertyType))
                && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
            // its own code with no Codigo: the last field of its key (that of a subclass after its class's), a number before a text
            if (own && exact.Length == 0)
                return keyProperties(type).Reverse().Where(p => isNumber(p.PropertyType) && (isNumber(valueType) || valueType == typeof(string)))
                    .Concat(keyProperties(type).Reverse().Where(p => p.PropertyType == valueType)).Take(1).ToArray();
            // the class of a subclass (parentID, clase, clase1): the first field of its key
            if (exact.Length == 0 && Regex.IsMatch(name, "^(parentID|clase1?)$") && type.Name.EndsWith("Sub", StringComparison.Ordinal))
                return keyProperties(type).Take(1).ToArray();
            string bare = bareName(name);
            if (exact.Length > 0 || bare.Length < 3 || Regex.IsMatch(name, "^(user|usuario)", RegexOptions.IgnoreCase))
                return exact;
            PropertyInfo[] same = members.Where(p => bareName(p.Name) == bare).ToArray();
            if (same.Length > 0)
                return same;
            return members.Where(p =>
            {
                string field = bareName(p.Name);
                return field.Length >= 3 && (field.StartsWith(bare, StringComparison.Ordinal) && !wordsStart(p.Name, bare)
                    || bare.StartsWith(field, StringComparison.Ordinal) && !wordsStart(name, field));
            }).ToArray();
        }

        // a name without its code affixes, in lower case: codEmpresa, CodigoEmpresa, EmpresaCodigo, ObrCod → empresa, obr;
        // a budget's code (TPreCod) is its presupuesto, a price base's (codigoBD, bdprecios) its basedatos
        private static string bareName(string name)
        {
            string bare = Regex.Replace(name, "^([Cc]odigo|[Cc]od|[Ii]d)(?=[A-Z])|(Cod|Codigo)$", string.Empty).ToLowerInvariant();
            return bare == "tpre" ? "presupuesto" : Regex.IsMatch(bare, "^bd(precios)?$") ? "basedatos" : bare;
        }

        // whether a bare name is the first whole words of a name (fecha of FechaAlta, almacen of almacenEmpresa), not a
        // shortening of them (prov of Provincia, obr of obra)
        private static bool wordsStart(string name, string bare)
        {
            string words = string.Empty;
            foreach (string word in Regex.Split(Regex.Replace(name, "^([Cc]odigo|[Cc]od|[Ii]d)(?=[A-Z])", string.Empty), "(?<=[a-z0-9])(?=[A-Z])|_"))
                if ((words += word.ToLowerInvariant()) == bare)
                    return true;
            return false;
        }

        private static bool sameKind(Type field, Type value)
        {
            field = Nullable.GetUnderlyingType(field) ?? field;
            return field == value || isNumber(field) && isNumber(value);
        }

        // the parameter that closes the range this one opens (fechaDesde: fechaHasta), of its same type; -1 if none
        private static int rangeEnd(string[] names, Type[] types, int i)
        {
            foreach (string[] ends in ranges)
            {
                string other = swapEnd(names[i], ends[0], ends[1]);
                int j = other == null ? -1 : Enumerable.Range(0, names.Length).FirstOrDefault(k => names[k] == other && types[k] == types[i], -1);
                if (j >= 0)
                    return j;
            }
            // dt/dt2, date/date4: a date and the same name with a number
            return types[i] != typeof(DateTime) ? -1
                : Enumerable.Range(0, names.Length).FirstOrDefault(k => types[k] == typeof(DateTime) && Regex.IsMatch(names[k], "^" + Regex.Escape(names[i]) + "[0-9]+$"), -1);
        }

        private static int rangeStart(string[] names, Type[] types, int i)
        {
            return Enumerable.Range(0, names.Length).FirstOrDefault(k => k != i && rangeEnd(names, types, k) == i, -1);
        }

        // the name with its opening end changed for the closing one, or null if it has no opening end
        private static string swapEnd(string name, string open, string close)
        {
            if (char.IsLower(open[0]))
                return name.StartsWith(open, StringComparison.Ordinal) && name.Length > open.Length && char.IsUpper(name[open.Length]) ? close + name.Substring(open.Length) : null;
            int at = name.LastIndexOf(open, StringComparison.Ordinal);
            return at > 0 && (at + open.Length == name.Length || char.IsUpper(name[at + open.Length])) ? name.Substring(0, at) + close + name.Substring(at + open.Length) : null;
        }

        // the field a range bounds, by the name of its opening end without the Utc of a date sent as UTC: filtroFechaD → Fecha,
        // fechaDesdeUtc → fecha, fromDate → Date
        private static string rangeStem(string name)
        {
            foreach (string[] ends in ranges)
                if (swapEnd(name, ends[0], ends[1]) != null)
                    return Regex.Replace(char.IsLower(ends[0][0]) ? name.Substring(ends[0].Length) : Regex.Replace(name, ends[0] + "(?=[A-Z]|$)", string.Empty), "Utc$", string.Empty);
            return name;
        }

        // a value between two ends; an end without value leaves that side open
        private static bool within(object value, object from, object to)
        {
            if (value == null)
                return false;
            if (value is DateTime)
                return (!hasValue(from) || (DateTime)value >= ((DateTime)from).Date) && (!hasValue(to) || (DateTime)value < ((DateTime)to).Date.AddDays(1));
            decimal v = Convert.ToDecimal(value);
            return (!hasValue(from) || v >= Convert.ToDecimal(from)) && (!hasValue(to) || v <= Convert.ToDecimal(to));
        }

        /// <summary>
        /// Las posiciones de los argumentos que dicen cuántos leer (el par begin/end de la paginación, o el último entero
        /// max… de una lectura sin paginar), que no filtran; y el número máximo, si lo hay.
        /// </summary>
        private static List<int> countArguments(string operation, ParameterInfo[] parameters, out int begin, out int end, out int max)
        {
            // the first and last row positions that a count answered (fila/fila2, fromRow/toRow, nIndexInicial/nIndexFinal) page too
            begin = Array.FindIndex(parameters, p => Regex.IsMatch(p.Name, "^(begin|fila$|fromRow|nIndexInicial)", RegexOptions.IgnoreCase) && isNumber(p.ParameterType));
            end = Array.FindIndex(parameters, p => Regex.IsMatch(p.Name, "^(end|max|fila2|toRow|nIndexFinal)", RegexOptions.IgnoreCase) && isNumber(p.ParameterType));
            max = -1;
            if ((begin < 0 || end < 0) && operation.IndexOf("Pagin", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                for (int i = parameters.Length - 1; i > 0; i--)
                    if (parameters[i].ParameterType == typeof(int) && parameters[i - 1].ParameterType == typeof(int))
                    {
                        begin = i - 1;
                        end = i;
                        break;
                    }
            }
            if (begin < 0 || end < 0)
            {
                begin = end = -1;
                if (parameters.Length > 0 && parameters[parameters.Length - 1].Name.StartsWith("max", StringComparison.OrdinalIgnoreCase) && isNumber(parameters[parameters.Length - 1].ParameterType))
                    max = parameters.Length - 1;
            }
            return new[] { begin, end, max }.Where(i => i >= 0).ToList();
        }
    }
}
