// Stand-in: the BrickControl server. The files it keeps: what the attachment screens post to the upload address of
// settings.xml (UploadService.ashx), which it serves on this machine with HttpListener, kept in a folder of its own; the
// operations that do their file work on that folder (CreateServerDirectory, SaveDirectoryFiles, GetImagenesByObra,
// ViewFile) and on the stored templates' documents (ViewFileGeneral). A file to open is answered as reports are: written
// to a file of its own, whose path the screen opens.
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
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Terceros;

namespace BrickControlServer
{
    public partial class Server
    {
        private const string PLANTILLAS = "PLANTILLAWORD";
        private const string IMAGEN = "Imagen";

        // the entities whose Imágenes/Archivos tabs attach files (ArchivosAdjuntosViewModel.Entidad): the stored type and the
        // field that holds the code the screens send
        private static readonly Dictionary<string, Tuple<Type, string>> propietarios = new Dictionary<string, Tuple<Type, string>>
        {
            { "CLIENTE", Tuple.Create(typeof(ClienteTercerosBCtl), "Codigo") }, { "PROVEEDOR", Tuple.Create(typeof(ProveedorBCtl), "Codigo") },
            { "EMPRESA", Tuple.Create(typeof(EmpresaBCtl), "CodEmpresa") }, { "TRABAJADOR", Tuple.Create(typeof(TrabajadorBCtl), "Orden") },
            { "PROYECTO", Tuple.Create(typeof(ObraBCtl), "Codigo") },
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
                    saveFiles(store, operation, args);
                    return true;
                case "GetImagenesByObra":
                    // (proyecto, …): los archivos guardados de las imágenes del proyecto
                    BusinessObject obra = owner(store, operation, "PROYECTO", (string)args[0]);
                    answer = attachments(obra, true).Select(a => keptFile("PROYECTO", a)).Where(File.Exists).ToList();
                    return true;
                case "ViewFile":
                case "ViewFileGeneral":
                    answer = viewed(store, operation, (string)args[1], (string)args[2], ((string)args[3]).ToUpperInvariant());
                    return true;
            }
            return false;
        }

        /// <summary>
        /// SaveDirectoryFiles(carpeta, código, tipo de adjunto, entidad, idioma, …): los archivos subidos a esa carpeta pasan a
        /// la entidad. De las plantillas personalizadas (PLANTILLAWORD), cada uno es una plantilla nueva guardada con su
        /// documento, del subtipo y el idioma dados; del cliente, proveedor, empresa, trabajador o proyecto guardado con ese
        /// código, un adjunto nuevo de sus imágenes (tipo Imagen) o de sus archivos, con el número siguiente de los suyos, su
        /// nombre y su tamaño, y el archivo queda en la carpeta de ese adjunto. La carpeta subida se quita.
        /// </summary>
        private void saveFiles(Dictionary<Type, List<BusinessObject>> store, string operation, object[] args)
        {
            string subida = Path.Combine(carpeta, Path.GetFileName((string)args[0]));
            string codigo = (string)args[1], tipo = (string)args[2], entidad = ((string)args[3]).ToUpperInvariant();
            if (!Directory.Exists(subida))
                throw new FaultException(operation + ": nothing was posted to " + args[0]);
            string[] archivos = Directory.GetFiles(subida);
            if (entidad == PLANTILLAS)
                confirm(store, archivos.Select(a => (BusinessObject)new PlantillaWord
                {
                    Tipo = tipo, Idioma = (string)args[4], Descripcion = Path.GetFileNameWithoutExtension(a), NombreDocumento = Path.GetFileName(a),
                    Documento = File.ReadAllBytes(a), PersistenceState = PersistenceStateEnum.New,
                }).ToList(), false);
            else
            {
                BusinessObject propietario = owner(store, operation, entidad, codigo);
                PropertyInfo contenedor = containers(propietario.GetType()).First(p => p.Name.EndsWith(tipo == IMAGEN ? "Imagenes" : "Archivos", StringComparison.Ordinal));
                IList destino = (IList)contenedor.GetValue(propietario);
                if (destino == null)
                    contenedor.SetValue(propietario, destino = (IList)Activator.CreateInstance(contenedor.PropertyType));
                Type clase = contenedor.PropertyType.GetGenericArguments()[0];
                PropertyInfo[] campos = fileFields(clase);
                long numero = attachments(propietario, true).Concat(attachments(propietario, false)).Select(a => Convert.ToInt64(campos[1].GetValue(a))).DefaultIfEmpty(0).Max();
                foreach (string archivo in archivos)
                {
                    BusinessObject adjunto = (BusinessObject)Activator.CreateInstance(clase);
                    campos[0].SetValue(adjunto, Convert.ChangeType(codigo, campos[0].PropertyType));
                    campos[1].SetValue(adjunto, Convert.ChangeType(++numero, campos[1].PropertyType));
                    campos.First(p => Regex.IsMatch(p.Name, "^Tipo(Archivo)?$")).SetValue(adjunto, tipo);
                    campos.First(p => Regex.IsMatch(p.Name, "^Nombre(Archivo)?$")).SetValue(adjunto, Path.GetFileName(archivo));
                    clase.GetProperty("Size_KB").SetValue(adjunto, (int)((new FileInfo(archivo).Length + 1023) / 1024));
                    adjunto.PersistenceState = PersistenceStateEnum.Unchanged;
                    destino.Add(adjunto);
                    Directory.CreateDirectory(Path.GetDirectoryName(keptFile(entidad, adjunto)));
                    File.Move(archivo, keptFile(entidad, adjunto));
                }
            }
            Directory.Delete(subida, true);
        }

        /// <summary>
        /// ViewFile/ViewFileGeneral(usuario, código, archivo, entidad, …): el documento de la plantilla guardada de ese número
        /// (PLANTILLAWORD) o el archivo guardado del adjunto de ese número de la entidad de ese código, escrito en un archivo
        /// cuya ruta se responde; vacía si no está guardado (sus pantallas dicen que no se puede descargar).
        /// </summary>
        private string viewed(Dictionary<Type, List<BusinessObject>> store, string operation, string codigo, string archivo, string entidad)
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
                BusinessObject propietario = owner(store, operation, entidad, codigo);
                BusinessObject adjunto = attachments(propietario, true).Concat(attachments(propietario, false))
                    .FirstOrDefault(a => Convert.ToString(fileFields(a.GetType())[1].GetValue(a)) == archivo);
                if (adjunto == null || !File.Exists(keptFile(entidad, adjunto)))
                    return string.Empty;
                nombre = keptFile(entidad, adjunto);
                contenido = File.ReadAllBytes(nombre);
            }
            return answeredFile(operation, Path.GetExtension(nombre), contenido);
        }

        // the stored object of an entity (CLIENTE, PROYECTO…) that has that code
        private static BusinessObject owner(Dictionary<Type, List<BusinessObject>> store, string operation, string entidad, string codigo)
        {
            Tuple<Type, string> propietario;
            if (!propietarios.TryGetValue(entidad, out propietario))
                throw unsupported(operation + " of " + entidad);
            BusinessObject found = stored(store, propietario.Item1).FirstOrDefault(o => sameValue(valueOf(o.GetType().GetProperty(propietario.Item2), o), codigo));
            if (found == null)
                throw new FaultException(operation + ": no " + entidad + " " + codigo + " is stored");
            return found;
        }

        // the owner's containers of attachments: its images (…Imagenes) and its files (…Archivos)
        private static IEnumerable<PropertyInfo> containers(Type type)
        {
            return dataMembers(type).Where(p => isGeneric(p.PropertyType, typeof(BusinessContainer<>)) && Regex.IsMatch(p.Name, "(Imagenes|Archivos)$"));
        }

        private static IEnumerable<BusinessObject> attachments(BusinessObject owner, bool images)
        {
            return containers(owner.GetType()).Where(p => p.Name.EndsWith("Imagenes", StringComparison.Ordinal) == images)
                .SelectMany(p => ((IEnumerable)p.GetValue(owner) ?? new object[0]).Cast<BusinessObject>());
        }

        // the data of an attachment: the first are the owner's code and its number (CodObra, IdArchivo; CodTrabajador, CodArchivo…)
        private static PropertyInfo[] fileFields(Type type)
        {
            return dataMembers(type).Where(p => p.DeclaringType != typeof(BusinessObject)).ToArray();
        }

        // where the file of an attachment is kept: the server's folder, its entity, its owner's code and its number, by its name
        private string keptFile(string entidad, BusinessObject adjunto)
        {
            PropertyInfo[] campos = fileFields(adjunto.GetType());
            return Path.Combine(carpeta, entidad, Convert.ToString(campos[0].GetValue(adjunto)), Convert.ToString(campos[1].GetValue(adjunto)),
                Path.GetFileName(Convert.ToString(campos.First(p => Regex.IsMatch(p.Name, "^Nombre(Archivo)?$")).GetValue(adjunto))));
        }
    }
}
