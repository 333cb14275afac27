// Stand-in: the BrickControl server. The files it keeps: what the attachment screens post to the upload address of
// settings.xml (UploadService.ashx), which it serves on this machine with HttpListener, kept in a folder of its own; the
// operations that do their file work on that folder (CreateServerDirectory, SaveDirectoryFiles, GetImagenesByObra,
// ViewFile, and SavePedidoDeCompraArchivos/ViewPedidoDeCompraArchivo for purchase orders), the reads that list a record's
// attachments, and on the stored templates' documents (ViewFileGeneral). A file to open is answered as reports are:
// written to a file of its own, whose path the screen opens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Terceros;

namespace BrickControlServer
{
    public partial class Server
    {
        private const string PLANTILLAS = "PLANTILLAWORD";
        private const string IMAGEN = "Imagen";
        private const string PEDIDOS = "PEDIDODECOMPRA";

        // the entities whose Imágenes/Archivos tabs attach files (ArchivosAdjuntosViewModel.Entidad): the stored type, the
        // fields of its key that the screens send (in the order its attachments hold them) and the read that lists them
        private static readonly Dictionary<string, Tuple<Type, string[], string>> propietarios = new Dictionary<string, Tuple<Type, string[], string>>
        {
            { "CLIENTE", Tuple.Create(typeof(ClienteTercerosBCtl), new[] { "Codigo" }, "ReadClienteArchivoByCodigoAndTipo") },
            { "PROVEEDOR", Tuple.Create(typeof(ProveedorBCtl), new[] { "Codigo" }, "ReadProveedorArchivoByCodigoAndTipo") },
            { "EMPRESA", Tuple.Create(typeof(EmpresaBCtl), new[] { "CodEmpresa" }, "ReadEmpresaArchivoByCodigoAndTipo") },
            { "TRABAJADOR", Tuple.Create(typeof(TrabajadorBCtl), new[] { "Orden" }, "ReadTrabajadorArchivoByCodigoAndTipo") },
            { "PROYECTO", Tuple.Create(typeof(ObraBCtl), new[] { "Codigo" }, "ReadProyectoArchivoByCodigoAndTipo") },
            { "CRMCONTACTO", Tuple.Create(typeof(CrmContacto), new[] { "Codigo" }, "ReadCrmContactoArchivoByCodigoAndTipo") },
            { "CRMCUENTA", Tuple.Create(typeof(CrmCuentas), new[] { "Codigo" }, "ReadCrmCuentaArchivoByCodigoAndTipo") },
            { "CRMOPORTUNIDADES", Tuple.Create(typeof(CrmOportunidades), new[] { "IdOportunidad", "IdOportunidadVersion" }, "ReadCrmOportunidadesArchivoByCodigoAndTipo") },
            { "CRMACTIVIDAD", Tuple.Create(typeof(CRMActividad), new[] { "IdActividad" }, "ReadCRMActividadArchivoByActividad") },
            { "ALMARTICULO", Tuple.Create(typeof(AlmArticulo), new[] { "IdArticulo" }, "ReadAlmArticuloArchivoByArticulo") },
            { "FACTURACOMPRA", Tuple.Create(typeof(FacturaDeCompra), new[] { "Empresa", "TipoDocumento", "CodProveedor", "NroFactura", "FechaFactura" }, "ReadFacturaCompraArchivoByCodigoAndTipo") },
            { PEDIDOS, Tuple.Create(typeof(PedidoDeCompra), new[] { "CodEmpresa", "TipoDocumento", "NroCorrelativo" }, "ReadPedidoDeCompraArchivo") },
        };

        private readonly string carpeta = Path.Combine(Path.GetTempPath(), "BrickControlServer-" + Guid.NewGuid().ToString("N"));
        private HttpListener subidas;

        /// <summary>
        /// Sirve la dirección de subida de archivos (la UploadServiceUrl de settings.xml, en esta máquina): cada archivo enviado
        /// (un formulario multipart con la carpeta en DirectorioDinamico) queda en esa carpeta de la del servidor, y se responde
        /// LOCALIP, la dirección que lo recibió, que leen las pantallas.
        /// </summary>
        public void ServeUploads(string address)
        {
            Uri uri = new Uri(address);
            subidas = new HttpListener();
            subidas.Prefixes.Add(new Uri(uri, ".").ToString());
            try
            {
                subidas.Start();
            }
            catch (HttpListenerException e)
            {
                // the address is taken: the screens' uploads then fail as their RadUpload tells
                Trace.WriteLine("The server stand-in can't serve " + address + ": " + e.Message);
                return;
            }
            Task.Run(async () =>
            {
                while (true)
                    upload(await subidas.GetContextAsync(), uri.AbsolutePath);
            });
        }

        // one request to the upload address: its files kept in the folder it names, or the failure that RadUpload shows
        private void upload(HttpListenerContext context, string path)
        {
            string answer = string.Empty;
            try
            {
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != path)
                    context.Response.StatusCode = 404;
                else
                {
                    byte[] body;
                    using (MemoryStream read = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(read);
                        body = read.ToArray();
                    }
                    List<Tuple<string, string, byte[]>> fields = parts(body, context.Request.ContentType);
                    string folder = Path.Combine(carpeta, Path.GetFileName(Encoding.UTF8.GetString(fields.First(f => f.Item1 == "DirectorioDinamico").Item3)));
                    Directory.CreateDirectory(folder);
                    foreach (Tuple<string, string, byte[]> file in fields.Where(f => f.Item2 != null))
                        File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(file.Item2)), file.Item3);
                    answer = "LOCALIP=" + WebUtility.UrlEncode(context.Request.LocalEndPoint.Address.ToString());
                }
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                answer = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // the parts of a multipart/form-data body: each one's name, its file name (null for a field) and its content
        private static List<Tuple<string, string, byte[]>> parts(byte[] body, string contentType)
        {
            List<Tuple<string, string, byte[]>> found = new List<Tuple<string, string, byte[]>>();
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + Regex.Match(contentType, "boundary=\"?([^\";]+)").Groups[1].Value);
            byte[] data = Encoding.ASCII.GetBytes("\r\n").Concat(body).ToArray();
            byte[] blank = Encoding.ASCII.GetBytes("\r\n\r\n");
            int at = data.AsSpan().IndexOf(delimiter);
            while (at >= 0)
            {
                // past the delimiter and its line end: the part's headers, a blank line and its content, up to the next delimiter
                int start = at + delimiter.Length + 2;
                int next = start < data.Length ? data.AsSpan(start).IndexOf(delimiter) : -1;
                if (next < 0)
                    break;
                next += start;
                int headers = data.AsSpan(start, next - start).IndexOf(blank);
                string header = Encoding.UTF8.GetString(data, start, headers);
                Match file = Regex.Match(header, "filename=\"?([^\";\r\n]+)");
                found.Add(Tuple.Create(Regex.Match(header, "[; ]name=\"?([^\";\r\n]+)").Groups[1].Value, file.Success ? file.Groups[1].Value : null,
                    data.AsSpan(start + headers + blank.Length, next - start - headers - blank.Length).ToArray()));
                at = next;
            }
            return found;
        }

        /// <summary>
        /// Si la operación es una de las de archivos, hace su trabajo y deja su respuesta en <paramref name="answer"/>.
        /// </summary>
        private bool files(Dictionary<Type, List<BusinessObject>> store, string operation, object[] args, out object answer)
        {
            answer = null;
            switch (operation)
            {
                case "CreateServerDirectory":
                    Directory.CreateDirectory(Path.Combine(carpeta, Path.GetFileName((string)args[0])));
                    return true;
                case "SaveDirectoryFiles":
                    // (carpeta, código, tipo de adjunto, entidad, idioma, usuario, empresa, fecha, número, proveedor o versión,
                    // tipo de documento): la clave de una factura de compra son sus cinco datos; la de una oportunidad, código y versión
                    string entidad = ((string)args[3]).ToUpperInvariant();
                    saveFiles(store, operation, (string)args[0], (string)args[2], entidad, (string)args[4],
                        entidad == "FACTURACOMPRA" ? new[] { args[6], args[10], args[9], args[8], args[7] } : new[] { args[1], args[9] });
                    return true;
                case "SavePedidoDeCompraArchivos":
                    // (carpeta, empresa, tipo, número de pedido, tipo de adjunto)
                    saveFiles(store, operation, (string)args[0], (string)args[4], PEDIDOS, null, args.Skip(1).Take(3).ToArray());
                    return true;
                case "GetImagenesByObra":
                    // (proyecto, …): los archivos guardados de las imágenes del proyecto
                    BusinessObject obra = owner(store, operation, "PROYECTO", args);
                    answer = attachments(obra, true).Select(a => keptFile("PROYECTO", a)).Where(File.Exists).ToList();
                    return true;
                case "ViewFile":
                case "ViewFileGeneral":
                    // (usuario, código, archivo, entidad, versión de la oportunidad): una factura de compra no manda código, su
                    // archivo es uno entre todos los suyos
                    answer = viewed(store, operation, new[] { args[1], args[4] }, (string)args[2], ((string)args[3]).ToUpperInvariant());
                    return true;
                case "ViewPedidoDeCompraArchivo":
                    // (empresa, tipo, número de pedido, archivo, usuario)
                    answer = viewed(store, operation, args.Take(3).ToArray(), Convert.ToString(args[3]), PEDIDOS);
                    return true;
            }
            // Read…Archivo…(clave, tipo de adjunto): las imágenes (Imagen) o los archivos guardados de esa entidad, solo los suyos
            string leida = propietarios.Where(p => p.Value.Item3 == operation).Select(p => p.Key).FirstOrDefault();
            if (leida == null)
                return false;
            answer = container(containers(propietarios[leida].Item1).First().PropertyType,
                guardados(store, leida, args.Take(args.Length - 1).ToArray()).SelectMany(o => attachments(o, (string)args[args.Length - 1] == IMAGEN)));
            return true;
        }

        /// <summary>
        /// SaveDirectoryFiles/SavePedidoDeCompraArchivos(carpeta, clave, tipo de adjunto, entidad, idioma…): los archivos subidos
        /// a esa carpeta pasan a la entidad. De las plantillas personalizadas (PLANTILLAWORD), cada uno es una plantilla nueva
        /// guardada con su documento, del subtipo y el idioma dados; del objeto guardado de esa entidad con esa clave, un adjunto
        /// nuevo de sus imágenes (tipo Imagen) o de sus archivos, con su clave, el número siguiente de los de la entidad, su
        /// nombre y su tamaño, y el archivo queda en la carpeta de ese adjunto. La carpeta subida se quita.
        /// </summary>
        private void saveFiles(Dictionary<Type, List<BusinessObject>> store, string operation, string ruta, string tipo, string entidad, string idioma, object[] clave)
        {
            string subida = Path.Combine(carpeta, Path.GetFileName(ruta));
            if (!Directory.Exists(subida))
                throw new FaultException(operation + ": nothing was posted to " + ruta);
            string[] archivos = Directory.GetFiles(subida);
            if (entidad == PLANTILLAS)
                confirm(store, archivos.Select(a => (BusinessObject)new PlantillaWord
                {
                    Tipo = tipo, Idioma = idioma, Descripcion = Path.GetFileNameWithoutExtension(a), NombreDocumento = Path.GetFileName(a),
                    Documento = File.ReadAllBytes(a), PersistenceState = PersistenceStateEnum.New,
                }).ToList(), false);
            else
            {
                BusinessObject propietario = owner(store, operation, entidad, clave);
                PropertyInfo contenedor = containers(propietario.GetType()).First(p => p.Name.EndsWith("Imagenes", StringComparison.Ordinal) == (tipo == IMAGEN));
                IList destino = (IList)contenedor.GetValue(propietario);
                if (destino == null)
                    contenedor.SetValue(propietario, destino = (IList)Activator.CreateInstance(contenedor.PropertyType));
                Type clase = contenedor.PropertyType.GetGenericArguments()[0];
                PropertyInfo[] campos = fileFields(clase);
                PropertyInfo numero = fileNumber(clase);
                PropertyInfo[] suyos = campos.Where(p => p != numero).Take(propietarios[entidad].Item2.Length).ToArray();
                long ultimo = guardados(store, entidad, new object[0]).SelectMany(o => attachments(o, true).Concat(attachments(o, false)))
                    .Select(a => Convert.ToInt64(fileNumber(a.GetType()).GetValue(a))).DefaultIfEmpty(0).Max();
                foreach (string archivo in archivos)
                {
                    BusinessObject adjunto = (BusinessObject)Activator.CreateInstance(clase);
                    for (int i = 0; i < suyos.Length; i++)
                        suyos[i].SetValue(adjunto, Convert.ChangeType(valueOf(propietario.GetType().GetProperty(propietarios[entidad].Item2[i]), propietario), suyos[i].PropertyType));
                    numero.SetValue(adjunto, Convert.ChangeType(++ultimo, numero.PropertyType));
                    campos.First(p => Regex.IsMatch(p.Name, "^Tipo(Archivo)?$")).SetValue(adjunto, tipo);
                    campos.First(p => Regex.IsMatch(p.Name, "^Nom(bre)?(Archivo)?$")).SetValue(adjunto, Path.GetFileName(archivo));
                    campos.First(p => Regex.IsMatch(p.Name, "^Size_?KB$")).SetValue(adjunto, (int)((new FileInfo(archivo).Length + 1023) / 1024));
                    adjunto.PersistenceState = PersistenceStateEnum.Unchanged;
                    destino.Add(adjunto);
                    Directory.CreateDirectory(Path.GetDirectoryName(keptFile(entidad, adjunto)));
                    File.Move(archivo, keptFile(entidad, adjunto));
                }
            }
            Directory.Delete(subida, true);
        }

        /// <summary>
        /// ViewFile/ViewFileGeneral/ViewPedidoDeCompraArchivo(…, clave, archivo, entidad): el documento de la plantilla guardada
        /// de ese número (PLANTILLAWORD) o el archivo guardado del adjunto de ese número de la entidad de esa clave, escrito en un
        /// archivo cuya ruta se responde; vacía si no está guardado (sus pantallas dicen que no se puede descargar).
        /// </summary>
        private string viewed(Dictionary<Type, List<BusinessObject>> store, string operation, object[] clave, string archivo, string entidad)
        {
            string nombre;
            byte[] contenido;
            if (entidad == PLANTILLAS)
            {
                PlantillaWord plantilla = stored(store, typeof(PlantillaWord)).Cast<PlantillaWord>().FirstOrDefault(p => Convert.ToString(p.Codigo) == archivo);
                if (plantilla == null)
                    return string.Empty;
                nombre = plantilla.NombreDocumento;
                contenido = plantilla.Documento;
            }
            else
            {
                BusinessObject adjunto = guardados(store, entidad, clave).SelectMany(o => attachments(o, true).Concat(attachments(o, false)))
                    .FirstOrDefault(a => Convert.ToString(fileNumber(a.GetType()).GetValue(a)) == archivo);
                if (adjunto == null || !File.Exists(keptFile(entidad, adjunto)))
                    return string.Empty;
                nombre = keptFile(entidad, adjunto);
                contenido = File.ReadAllBytes(nombre);
            }
            return answeredFile(operation, Path.GetExtension(nombre), contenido);
        }

        // the stored object of an entity (CLIENTE, PROYECTO…) that has that key
        private static BusinessObject owner(Dictionary<Type, List<BusinessObject>> store, string operation, string entidad, object[] clave)
        {
            BusinessObject found = guardados(store, entidad, clave).FirstOrDefault();
            if (found == null)
                throw new FaultException(operation + ": no " + entidad + " " + string.Join(", ", clave.Where(v => v != null)) + " is stored");
            return found;
        }

        // the stored objects of an entity whose key fields hold the values given, in order (a value not sent, null, doesn't narrow)
        private static List<BusinessObject> guardados(Dictionary<Type, List<BusinessObject>> store, string entidad, object[] clave)
        {
            Tuple<Type, string[], string> propietario;
            if (!propietarios.TryGetValue(entidad, out propietario))
                throw unsupported("the attachments of " + entidad);
            return store.Where(e => propietario.Item1.IsAssignableFrom(e.Key)).SelectMany(e => e.Value)
                .Where(o => propietario.Item2.Zip(clave, (campo, valor) => valor == null || sameValue(valueOf(o.GetType().GetProperty(campo), o), valor)).All(b => b)).ToList();
        }

        // the owner's containers of attachments: its images (…Imagenes) and its files (…Archivos, …Documentos)
        private static IEnumerable<PropertyInfo> containers(Type type)
        {
            return dataMembers(type).Where(p => isGeneric(p.PropertyType, typeof(BusinessContainer<>)) && Regex.IsMatch(p.Name, "(Imagenes|Archivos|Documentos)$"));
        }

        private static IEnumerable<BusinessObject> attachments(BusinessObject owner, bool images)
        {
            return containers(owner.GetType()).Where(p => p.Name.EndsWith("Imagenes", StringComparison.Ordinal) == images)
                .SelectMany(p => ((IEnumerable)p.GetValue(owner) ?? new object[0]).Cast<BusinessObject>());
        }

        // the data of an attachment: its owner's key (CodObra; IdOportunidad, IdOportunidadVersion; the five of an invoice…) and
        // its number, its type, name and size
        private static PropertyInfo[] fileFields(Type type)
        {
            return dataMembers(type).Where(p => p.DeclaringType != typeof(BusinessObject)).ToArray();
        }

        // the number of an attachment, by its name (IdArchivo, CodArchivo, NroArchivo; an invoice's Codigo): the contract's
        // order doesn't tell it, as the size may share the owner's
        private static PropertyInfo fileNumber(Type type)
        {
            return fileFields(type).First(p => Regex.IsMatch(p.Name, "^((Id|Cod|Nro)Archivo|Codigo)$"));
        }

        // where the file of an attachment is kept: the server's folder, its entity and its number (one of the entity's), by its name
        private string keptFile(string entidad, BusinessObject adjunto)
        {
            return Path.Combine(carpeta, entidad, Convert.ToString(fileNumber(adjunto.GetType()).GetValue(adjunto)),
                Path.GetFileName(Convert.ToString(fileFields(adjunto.GetType()).First(p => Regex.IsMatch(p.Name, "^Nom(bre)?(Archivo)?$")).GetValue(adjunto))));
        }
    }
}
