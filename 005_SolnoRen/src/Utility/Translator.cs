using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Linq;

namespace Utility
{
    /// <summary>
    /// Traduce los textos de la interfaz al idioma del usuario.
    /// Los diccionarios son XML: &lt;Traducciones&gt;&lt;Texto Clave="Aceptar" en="Accept" ca="Acceptar" /&gt;...;
    /// los textos que no tienen traducción quedan pendientes hasta GuardarTraduccionesPendientes.
    /// </summary>
    public static class Translator
    {
        public const string FICHERO_DICCIONARIO = "Traducciones.xml";
        public const string FICHERO_PENDIENTES = "TraduccionesPendientes.xml";

        private static readonly object sync = new object();
        private static Dictionary<string, string> diccionario = new Dictionary<string, string>();
        private static readonly SortedSet<string> pendientes = new SortedSet<string>(StringComparer.Ordinal);

        /// <summary>
        /// Se lanza al terminar de leer el diccionario de un idioma (LoadDictionary).
        /// </summary>
        public static event EventHandler DictionaryReaded;

        /// <summary>
        /// Idioma del diccionario cargado (dos letras).
        /// </summary>
        public static string Idioma { get; private set; }

        /// <summary>
        /// Carpeta donde se leen los diccionarios y se guardan los textos pendientes: la del programa.
        /// </summary>
        public static string Carpeta { get; set; } = AppContext.BaseDirectory;

        /// <summary>
        /// Devuelve el texto traducido; si no hay traducción devuelve el texto y lo deja pendiente.
        /// </summary>
        public static string Translate(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            lock (sync)
            {
                string traduccion;
                if (diccionario.TryGetValue(texto, out traduccion) && !string.IsNullOrEmpty(traduccion))
                    return traduccion;
                pendientes.Add(texto);
                return texto;
            }
        }

        /// <summary>
        /// Establece el diccionario que trae el inicio de sesión.
        /// </summary>
        public static void SetTranslator(IDictionary<string, string> traducciones)
        {
            lock (sync)
            {
                diccionario = new Dictionary<string, string>(traducciones ?? new Dictionary<string, string>());
                pendientes.RemoveWhere(t => diccionario.ContainsKey(t));
            }
        }

        /// <summary>
        /// Carga el diccionario de la pantalla de inicio de sesión desde un recurso ("/Ensamblado;component/ruta.xml") o un fichero.
        /// </summary>
        public static void LoadLoginDictionary(string idioma, string ruta)
        {
            Idioma = idioma;
            using (Stream stream = abrir(ruta))
            {
                if (stream != null)
                    SetTranslator(leer(stream, idioma));
            }
        }

        /// <summary>
        /// Carga el diccionario del idioma desde el fichero de traducciones del programa y avisa con DictionaryReaded.
        /// </summary>
        public static void LoadDictionary(string idioma)
        {
            LoadLoginDictionary(idioma, Path.Combine(Carpeta, FICHERO_DICCIONARIO));
            EventHandler handler = DictionaryReaded;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        /// <summary>
        /// Textos usados sin traducción desde el último guardado.
        /// </summary>
        public static IList<string> TraduccionesPendientes
        {
            get { lock (sync) { return pendientes.ToList(); } }
        }

        /// <summary>
        /// Guarda los textos sin traducción en el fichero de pendientes (se suman a los que ya tenía) para que se traduzcan.
        /// </summary>
        public static void GuardarTraduccionesPendientes()
        {
            List<string> textos;
            lock (sync)
            {
                if (pendientes.Count == 0)
                    return;
                textos = pendientes.ToList();
            }
            try
            {
                string fichero = Path.Combine(Carpeta, FICHERO_PENDIENTES);
                XElement raiz = File.Exists(fichero) ? XElement.Load(fichero) : new XElement("Traducciones");
                HashSet<string> existentes = new HashSet<string>(raiz.Elements("Texto").Select(e => (string)e.Attribute("Clave")));
                string idioma = string.IsNullOrEmpty(Idioma) ? "es" : Idioma;
                foreach (string texto in textos.Where(t => !existentes.Contains(t)))
                    raiz.Add(new XElement("Texto", new XAttribute("Clave", texto), new XAttribute(idioma, string.Empty)));
                raiz.Save(fichero);
                lock (sync)
                {
                    pendientes.ExceptWith(textos);
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        private static Dictionary<string, string> leer(Stream stream, string idioma)
        {
            Dictionary<string, string> resultado = new Dictionary<string, string>();
            foreach (XElement texto in XElement.Load(stream).Elements("Texto"))
            {
                string clave = (string)texto.Attribute("Clave");
                string valor = idioma != null ? (string)texto.Attribute(idioma) : null;
                if (!string.IsNullOrEmpty(clave) && !string.IsNullOrEmpty(valor))
                    resultado[clave] = valor;
            }
            return resultado;
        }

        private static Stream abrir(string ruta)
        {
            try
            {
                if (File.Exists(ruta))
                    return File.OpenRead(ruta);
                if (ruta != null && ruta.Contains(";component/"))
                    return abrirRecurso(ruta);
            }
            catch (IOException) { }
            return null;
        }

        // los recursos del programa (solo con la aplicación WPF en marcha)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Stream abrirRecurso(string ruta)
        {
            if (Application.Current == null)
                return null;
            StreamResourceInfo info = Application.GetResourceStream(new Uri(ruta, UriKind.Relative));
            return info != null ? info.Stream : null;
        }
    }
}
