// Stand-in: the BrickControl server. The report screens' listings (ImprimirInformeBC: the stored records of the entity
// the report names, as a CSV file) and the budget with prices of the report viewer (EjecutarPlantillaPresupuestoConPrecios:
// an XPS package whose pages carry their text in Glyphs, as a real XPS does and the FirstFloor.Documents stand-in
// reads it, or the same pages as a PDF).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;

namespace BrickControlServer
{
    public partial class Server
    {
        // the report each screen of ModuloInformes names (ImprimirInformeBC's first argument) and the entity it lists
        private static readonly Dictionary<string, Type> informes = new Dictionary<string, Type>
        {
            { "Empresas", typeof(EmpresaBCtl) }, { "Clientes", typeof(ClienteTercerosBCtl) }, { "Proveedores", typeof(ProveedorBCtl) },
            { "Trabajadores", typeof(TrabajadorBCtl) }, { "Usuarios", typeof(UsuarioBCtl) }, { "Roles", typeof(RolBCtl) },
            { "TipoCambio", typeof(TipoCambio) }, { "Proyectos", typeof(ObraBCtl) }, { "FCompra", typeof(FacturaDeCompra) },
            { "Partes", typeof(ParteTrabajadorBCtl) }, { "FVenta", typeof(FacturaDeVenta) }, { "Cobros", typeof(FacturaDeVentaVencimiento) },
            { "Pagos", typeof(FacturaDeCompraVencimiento) },
        };

        // what each report's filters are, in the order its screen sends them (Inf…ViewModel.Imprimir), and the date
        // field its two dates bound
        private static readonly Dictionary<string, string[]> filtrosInforme = new Dictionary<string, string[]>
        {
            { "Empresas", new[] { "filtroPais", "filtroProv", "filtroPob", "filtroCP", "selectionCombo", "userCode" } },
            { "Clientes", new[] { "filtroPais", "filtroProv", "filtroPob", "filtroCP", "selectionCombo" } },
            { "Proveedores", new[] { "filtroPais", "filtroProv", "filtroPob", "filtroCP", "selectionCombo" } },
            { "Trabajadores", new[] { "filtroPais", "filtroProv", "filtroPob", "filtroCP", "userCode", "filtroEstado", "filtroCategoria", "filtroEmpresa" } },
            { "Usuarios", new[] { "filtroEmp", "filtroObra", "filtroRol" } },
            { "Roles", new[] { "filtro" } },
            { "TipoCambio", new[] { "filtroMonBase", "filtroMonExtr", "fechaCotizacion" } },
            { "Proyectos", new[] { "filtroPais", "filtroProv", "filtroPob", "filtroCP", "filtroCli", "filtroEmp", "selectionCombo", "tipoBusqueda" } },
            { "FCompra", new[] { "filtroEmpresa", "filtroProveedor", "filtroMonedaO", "userCode", "tipoBusqueda", "fechaFactura" } },
            { "Partes", new[] { "filtroNombre", "tipoUnidad", "tipoHora", "cCosto", "filtroCosto", "tipoBusqueda", "fecha" } },
            { "FVenta", new[] { "filtroEmpresa", "filtroCliente", "filtroMonedaO", "filtroSerie", "userCode", "tipoBusqueda", "filtroReferencia", "fecha" } },
            { "Cobros", new[] { "filtroEmpresa", "filtroCliente", "filtroMoneda", "filtroFPago", "selectedEstadoIndex", "tipoBusqueda", "fechaVencimiento" } },
            { "Pagos", new[] { "filtroEmpresa", "filtroProveedor", "filtroMoneda", "filtroFPago", "selectedEstadoIndex", "tipoBusqueda", "fechaVencimiento" } },
        };

        private const string XPS = "http://schemas.microsoft.com/xps/2005/06";
        private const int LINES_PER_PAGE = 60;

        /// <summary>
        /// ImprimirInformeBC(informe, usuario, cabeceras, filtros, total, fecha desde, fecha hasta): los objetos guardados
        /// de la entidad del informe (también los que van dentro de otros), filtrados como los lee su pantalla: cada filtro
        /// por lo que es en ella, y las dos fechas acotando la fecha del informe. Un informe que no se conoce lista los de
        /// la entidad que nombra.
        /// </summary>
        private static List<BusinessObject> informe(Dictionary<Type, List<BusinessObject>> store, object[] args)
        {
            Type entity;
            if (!informes.TryGetValue(Convert.ToString(args[0]), out entity))
                return namedBy(store, new[] { args[0] }, new List<BusinessObject>());
            string[] filtros = args[3] as string[] ?? new string[0];
            string[] names = filtrosInforme[(string)args[0]];
            string fecha = names.Length > filtros.Length ? names[names.Length - 1] : "fecha";
            names = names.Take(filtros.Length).Concat(Enumerable.Repeat("filtro", filtros.Length - Math.Min(filtros.Length, names.Length))).Concat(new[] { fecha + "D", fecha + "H" }).ToArray();
            Type[] types = filtros.Select(f => typeof(string)).Concat(new[] { typeof(DateTime), typeof(DateTime) }).ToArray();
            object[] values = filtros.Concat(new[] { args[5], args[6] }).ToArray();
            return stored(store, entity).Concat(nestedIn(store, entity)).Where(o => matches(o, names, types, values, false, new int[0])).ToList();
        }

        /// <summary>
        /// EjecutarPlantillaPresupuestoConPrecios(obra, presupuesto, formato, acción): el presupuesto guardado (su cabecera
        /// y los capítulos, descompuestos y unitarios de esa obra y ese presupuesto, sueltos o en nodos) con sus precios de
        /// venta, en el formato pedido (XPS o PDF) y con la acción pedida.
        /// </summary>
        private static PlantillaWordReportDTO budgetDocument(Dictionary<Type, List<BusinessObject>> store, object[] args)
        {
            string obra = (string)args[0], codigo = (string)args[1];
            ConvertFileFormat format = (ConvertFileFormat)args[2];
            Presupuesto cabecera = stored(store, typeof(Presupuesto)).Concat(stored(store, typeof(PresupuestoBCtl))).Cast<Presupuesto>()
                .FirstOrDefault(p => p.ObrCod == obra && p.TPreCod == codigo);
            List<NodoPresupuesto> nodos = store.Values.SelectMany(l => l)
                .Select(o => o as NodoPresupuesto ?? (o is Capitulo || o is Descompuesto || o is Unitario ? new NodoPresupuesto { Elemento = o } : null))
                .Where(n => n != null && n.Elemento != null && n.IsPresupuesto && n.Obra == obra && n.Presupuesto == codigo).ToList();

            List<string> lines = new List<string>
            {
                "Presupuesto " + (cabecera == null ? codigo : cabecera.TPreDes + " [" + codigo + "]") + " - Proyecto " + obra,
                string.Empty,
                string.Format("{0,-12} {1,-40} {2,-4} {3,12} {4,12} {5,14}", "Código", "Descripción", "Ud", "Cantidad", "Precio", "Importe"),
            };
            foreach (NodoPresupuesto nodo in nodos)
            {
                if (cabecera != null)
                {
                    nodo.DigitosCantidad = cabecera.ObrCanDec;
                    nodo.DigitosPVenta = cabecera.ObrPVenDe;
                    nodo.DigitosTotalVenta = cabecera.ObrCerDec;
                }
                string descripcion = nodo.Descripcion ?? string.Empty;
                lines.Add(string.Format(CultureInfo.CurrentCulture, "{0,-12} {1,-40} {2,-4} {3,12} {4,12} {5,14}", nodo.Codigo,
                    descripcion.Length > 40 ? descripcion.Substring(0, 40) : descripcion, nodo.UnidadMedida,
                    nodo.Unidades.ToString("N" + nodo.DigitosCantidad), nodo.PrecioVenta.ToString("N" + nodo.DigitosPVenta), nodo.TotalVenta.ToString("N" + nodo.DigitosTotalVenta)));
            }

            List<List<string>> pages = lines.Select((l, i) => new { l, i }).GroupBy(x => x.i / LINES_PER_PAGE, x => x.l).Select(g => g.ToList()).ToList();
            byte[] document;
            switch (format)
            {
                case ConvertFileFormat.XPS:
                    document = xpsPackage(pages);
                    break;
                case ConvertFileFormat.PDF:
                    document = pdfDocument(pages);
                    break;
                default:
                    throw new FaultException("The server stand-in writes the budget as XPS or PDF only, not " + format);
            }
            return new PlantillaWordReportDTO { ReportArray = document, DocumentFormat = format, ActionOnReturn = (ActionOnReturnReport)args[3] };
        }

        /// <summary>
        /// Un paquete XPS con un documento fijo (la relación "fixedrepresentation" del paquete lleva a él) de una página por
        /// cada grupo de líneas; cada línea es, como en todo XPS, un Glyphs con su texto en UnicodeString, en una letra de
        /// ancho fijo que el paquete lleva dentro (cada página la nombra como recurso que necesita).
        /// </summary>
        private static byte[] xpsPackage(List<List<string>> pages)
        {
            XNamespace xps = XPS;
            string font = fontFile();
            if (font == null)
                throw new FaultException("The server stand-in finds no fixed-width TrueType font to write the XPS pages in");
            string fontPart = "/Resources/" + Path.GetFileName(font);
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
                    part(zip, "[Content_Types].xml", new XElement(types + "Types",
                        new XElement(types + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                        new XElement(types + "Default", new XAttribute("Extension", "fdoc"), new XAttribute("ContentType", "application/vnd.ms-package.xps-fixeddocument+xml")),
                        new XElement(types + "Default", new XAttribute("Extension", "fpage"), new XAttribute("ContentType", "application/vnd.ms-package.xps-fixedpage+xml")),
                        new XElement(types + "Default", new XAttribute("Extension", Path.GetExtension(font).TrimStart('.')), new XAttribute("ContentType", "application/vnd.ms-opentype"))));
                    XNamespace rels = "http://schemas.openxmlformats.org/package/2006/relationships";
                    part(zip, "_rels/.rels", new XElement(rels + "Relationships", new XElement(rels + "Relationship",
                        new XAttribute("Id", "R0"), new XAttribute("Type", XPS + "/fixedrepresentation"), new XAttribute("Target", "/FixedDocument.fdoc"))));
                    part(zip, "FixedDocument.fdoc", new XElement(xps + "FixedDocument",
                        pages.Select((p, i) => new XElement(xps + "PageContent", new XAttribute("Source", "Pages/" + (i + 1) + ".fpage")))));
                    using (Stream target = zip.CreateEntry(fontPart.TrimStart('/')).Open())
                    using (Stream source = File.OpenRead(font))
                        source.CopyTo(target);
                    for (int i = 0; i < pages.Count; i++)
                    {
                        part(zip, "Pages/" + (i + 1) + ".fpage", new XElement(xps + "FixedPage", new XAttribute("Width", 816), new XAttribute("Height", 1056),
                            new XAttribute(XNamespace.Xml + "lang", "es-ES"),
                            pages[i].Select((line, j) => new { line, j }).Where(l => l.line.Trim().Length > 0).Select(l => new XElement(xps + "Glyphs",
                                new XAttribute("FontUri", fontPart), new XAttribute("FontRenderingEmSize", 10), new XAttribute("OriginX", 40), new XAttribute("OriginY", 52 + l.j * 16),
                                new XAttribute("Fill", "#FF000000"), new XAttribute("UnicodeString", (l.line.StartsWith("{") ? "{}" : string.Empty) + l.line)))));
                        part(zip, "Pages/_rels/" + (i + 1) + ".fpage.rels", new XElement(rels + "Relationships", new XElement(rels + "Relationship",
                            new XAttribute("Id", "R0"), new XAttribute("Type", XPS + "/required-resource"), new XAttribute("Target", fontPart))));
                    }
                }
                return stream.ToArray();
            }
        }

        // the fixed-width TrueType font the pages are written in: Courier New where Windows keeps its fonts or, if it is
        // not there, another one of the system's (…Mono)
        private static string fontFile()
        {
            string[] folders = { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts" };
            List<string> files = folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f))
                .SelectMany(f => Directory.EnumerateFiles(f, "*.ttf", SearchOption.AllDirectories)).ToList();
            return files.FirstOrDefault(f => Path.GetFileName(f).Equals("cour.ttf", StringComparison.OrdinalIgnoreCase))
                ?? files.Where(f => Path.GetFileNameWithoutExtension(f).EndsWith("Mono", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        private static void part(ZipArchive zip, string name, XElement content)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write(new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + content);
        }

        /// <summary>
        /// Un PDF de una página (A4) por cada grupo de líneas, en Courier (una de las letras que todo lector de PDF tiene).
        /// </summary>
        private static byte[] pdfDocument(List<List<string>> pages)
        {
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>" };
            List<int> kids = new List<int>();
            foreach (List<string> page in pages)
            {
                string content = "BT /F1 8 Tf 10 TL 30 800 Td " + string.Concat(page.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* ")) + "ET";
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count) + " 0 R >>");
                kids.Add(objects.Count);
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids.Select(k => k + " 0 R")) + "] /Count " + kids.Count + " >>";
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
