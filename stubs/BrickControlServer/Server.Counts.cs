// Stand-in: the BrickControl server. Which objects a Count… counts: those of the Read… that pages it, so that a pager's
// total is what its read answers with the same filters.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// El tipo que cuenta un Count… que no lo dice en su respuesta: el de la lectura de su nombre, la que pagina si la hay
        /// (CountCrmOportunidadVersiones: ReadCrmOportunidadVersiones; CountIdioma: ReadIdiomaPagination) o, si no la hay, el de la lectura que recibe todos sus
        /// argumentos (por nombre y tipo; un texto libre por otro, un argN por otro de su tipo) y comparte más palabras de lo que
        /// nombra (CountFacturasVentaGlobales: ReadCabezalFacturaDeVentaPagination, por Venta). Ninguno si no es un Count… o no
        /// hay tal lectura.
        /// </summary>
        private static Type countedType(Type contract, string operation, ParameterInfo[] parameters)
        {
            if (!operation.StartsWith("Count", StringComparison.OrdinalIgnoreCase) || elementType(contract.GetMethod("End" + operation).ReturnType) != null)
                return null;
            MethodInfo[] reads = contract.GetMethods().Where(m => m.Name.StartsWith("EndRead", StringComparison.OrdinalIgnoreCase) && elementType(m.ReturnType) != null).ToArray();
            MethodInfo read = reads.Where(m => m.Name.Substring("EndRead".Length).StartsWith(operation.Substring("Count".Length), StringComparison.Ordinal))
                .OrderBy(m => m.Name.IndexOf("Pagination", StringComparison.Ordinal) < 0).ThenBy(m => m.Name.Length).FirstOrDefault();
            if (read == null && parameters.Length > 0)
                read = reads.Where(m => subject(m.Name).Intersect(subject(operation)).Any())
                    .Where(m => contract.GetMethods().Any(b => b.Name == "Begin" + m.Name.Substring("End".Length) && parameters.All(p => takes(b.GetParameters(), p))))
                    .OrderByDescending(m => subject(m.Name).Intersect(subject(operation)).Count()).ThenBy(m => m.Name.Length).FirstOrDefault();
            return read == null ? null : elementType(read.ReturnType);
        }

        // whether a read takes the argument: one of its name and type, a free text for a free text, an argN for an argN
        private static bool takes(ParameterInfo[] read, ParameterInfo argument)
        {
            return read.Any(r => r.ParameterType == argument.ParameterType && (string.Equals(r.Name, argument.Name, StringComparison.OrdinalIgnoreCase)
                || freeText.IsMatch(r.Name) && freeText.IsMatch(argument.Name) || Regex.IsMatch(r.Name, "^arg[0-9]+$") && Regex.IsMatch(argument.Name, "^arg[0-9]+$")));
        }

        // the words that name what an operation reads or counts: those after its verb and before its "By" (CrmCuentasClase1,
        // FacturasVentaGlobales, Cabezal Factura De Venta Pagination)
        private static string[] subject(string operation)
        {
            return Regex.Matches(operation, "[A-Z][a-z0-9]*|^[a-z]+").Cast<Match>().Select(m => m.Value.ToLowerInvariant())
                .SkipWhile(w => w == "end").Skip(1).TakeWhile(w => w != "by").ToArray();
        }
    }
}
