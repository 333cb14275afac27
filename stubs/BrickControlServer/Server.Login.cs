// Stand-in: the BrickControl server. What the sign-in stand-in answers (LoginBrickControl, LoginBy…, NuevaPruebaGratuita…,
// Suscribirme…): the result it is set to (unpaid and expired unless a test sets another) with the user who tried; when
// the result lets the user in, the session the main page reads, from the stored data where the store holds it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Zalvovex.BrickControl.Presentation.Recursos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.Config.Encrypters;
using Zalvovex.Renrerix.Utils.WCF;

namespace BrickControlServer
{
    public partial class Server
    {
        private const string STYLES = "dynamicstyles/recursos/";

        /// <summary>
        /// La respuesta del inicio de sesión: el resultado fijado y el usuario que lo intentó (el guardado con ese código o,
        /// si no hay, uno nuevo), con la dirección del formulario de suscripción (junto al servicio) que abre quien renueva.
        /// Si el resultado deja entrar (Logged o un aviso), el usuario recibe un ticket nuevo que queda guardado (lo
        /// comprueba CheckTicketNumber) y la sesión lleva su idioma, sus pantallas, los estilos y paletas, y la conexión de
        /// este almacén; la suscripción del usuario queda guardada, en el estado que dice el resultado, si el almacén no tiene ninguna.
        /// </summary>
        private LoginInfo login(Dictionary<Type, List<BusinessObject>> store, string storeKey, string address, object[] args)
        {
            string codigo = args.OfType<string>().Select(decrypted).FirstOrDefault() ?? string.Empty;
            List<BusinessObject> usuarios = stored(store, typeof(UsuarioBCtl));
            // a new user: what its own validation requires (a name, a language, its state with its subscription, a date format)
            UsuarioBCtl usuario = usuarios.Cast<UsuarioBCtl>().FirstOrDefault(u => string.Equals(u.Codigo, codigo, StringComparison.OrdinalIgnoreCase))
                ?? new UsuarioBCtl
                {
                    Codigo = codigo, Nombre = new string(codigo.Split('@')[0].Take(30).ToArray()), Estado = Constants.ESTADO_ACTIVO, SusID = 1, FormatoFecha = "DD//MM//YYYY",
                    Idioma = stored(store, typeof(IdiomaGen)).Cast<IdiomaGen>().Select(i => i.Idioma).FirstOrDefault() ?? "ES",
                };
            LoginInfo info = new LoginInfo
            {
                LoginResult = LoginResult,
                Usuario = (UsuarioBCtl)usuario.GetClone(),
                RegIdEncrypted = string.Empty,
                UrlFormularioSuscripcionExternoES = address == null ? null : new Uri(new Uri(address), "suscripcion?idioma=es").ToString(),
                UrlFormularioSuscripcionExternoEN = address == null ? null : new Uri(new Uri(address), "suscripcion?idioma=en").ToString(),
                ClientePropietarioBaseDeDatos = string.Empty,
                TipoSuscripcion = string.Empty,
                PaisUsuario = string.Empty,
            };
            if (LoginResult != LoginInfo.Result.Logged && LoginResult != LoginInfo.Result.Suscrption_NotPaid_Advise
                && LoginResult != LoginInfo.Result.PagoPuntualNoConfirmada_Advise && LoginResult != LoginInfo.Result.Not_LicAssigned_Advise)
                return info;

            usuario.Ticket = Guid.NewGuid().ToString("N").Substring(0, 10);
            usuario.UltimoLogin = DateTime.Now;
            usuario.PersistenceState = PersistenceStateEnum.Unchanged;
            if (!usuarios.Contains(usuario))
                usuarios.Add(usuario);
            info.Usuario = (UsuarioBCtl)usuario.GetClone();
            // the subscription as the result tells it: active (with no licence for this user when it says so), or pending
            // payment when it lets the user in with a warning that it isn't paid
            List<BusinessObject> suscripciones = stored(store, typeof(WebSuscripciones));
            bool activa = LoginResult == LoginInfo.Result.Logged || LoginResult == LoginInfo.Result.Not_LicAssigned_Advise;
            if (suscripciones.Count == 0)
                suscripciones.Add(new WebSuscripciones
                {
                    RegId = 1, SusId = 1, SusUsuario = codigo, SusMail = codigo, SusEstado = activa ? WebSuscripciones.ESTADO_ACTIVA : WebSuscripciones.ESTADO_PENDIENTE,
                    LicenciasAsignadas = LoginResult == LoginInfo.Result.Not_LicAssigned_Advise ? 0 : 1, PersistenceState = PersistenceStateEnum.Unchanged,
                });
            info.LicenciasContratadas = suscripciones.Cast<WebSuscripciones>().First().LicenciasAsignadas;
            // the registration the screens send back (UserInfo.RegID): the one the subscription is stored under
            info.RegIdEncrypted = Convert.ToString(suscripciones.Cast<WebSuscripciones>().First().RegId);
            info.StringConexionEsquemaUsuario = storeKey;
            List<IdiomaGen> idiomas = stored(store, typeof(IdiomaGen)).Cast<IdiomaGen>().ToList();
            info.Idioma = idiomas.FirstOrDefault(i => string.Equals(i.Idioma, usuario.Idioma, StringComparison.OrdinalIgnoreCase)) ?? new IdiomaGen { Idioma = usuario.Idioma };
            // the modules of the menu: the stored screen nodes that no other stored node holds, by their tag
            List<NodoInfoBCtl> nodos = stored(store, typeof(NodoInfoBCtl)).Cast<NodoInfoBCtl>().ToList();
            info.Pantallas = nodos.Where(n => !nodos.Any(p => p.Hijos != null && p.Hijos.Contains(n))).GroupBy(n => n.Tag).ToDictionary(g => g.Key, g => g.First());
            info.Estilos = stored(store, typeof(RecursoEstiloBCtl)).Cast<RecursoEstiloBCtl>().ToList();
            if (info.Estilos.Count == 0)
                info.Estilos = shippedStyles();
            info.Diccionarios = stored(store, typeof(RecursoBCtl)).Cast<RecursoBCtl>().ToList();
            if (info.Diccionarios.Count == 0)
                info.Diccionarios = shippedDictionaries();
            info.IntervaloVerifTicket = 10;
            info.IntervaloCierreSesion = 30;
            return info;
        }

        // the user a sign-in names: its first text, as the client encrypts it (or as sent when it is not encrypted)
        private static string decrypted(string text)
        {
            try
            {
                return EncrypterSilverlight.DecryptString(text, string.Empty);
            }
            catch (Exception)
            {
                return text;
            }
        }

        // the style dictionaries the client ships (SolnoRen's resources under DynamicStyles/Recursos), by their path
        private static List<string[]> shippedStyleFiles()
        {
            List<string[]> files = new List<string[]>();
            using (ResourceReader reader = new ResourceReader(typeof(ResourceLoader).Assembly.GetManifestResourceStream("SolnoRen.g.resources")))
                foreach (DictionaryEntry entry in reader)
                    if (((string)entry.Key).StartsWith(STYLES + "estilo", StringComparison.Ordinal))
                        files.Add(((string)entry.Key).Substring(STYLES.Length).Split('/'));
            return files;
        }

        /// <summary>
        /// Los estilos que trae el cliente (Estilo00, Estilo01…), cada uno con las paletas de ResourceLoader.PALETA que
        /// trae para él (uno sin paletas propias, la básica) y, al final, la aleatoria (la que el cliente toma cuando el
        /// usuario tiene la paleta "Aleatorio").
        /// </summary>
        private static List<RecursoEstiloBCtl> shippedStyles()
        {
            List<string[]> files = shippedStyleFiles();
            List<RecursoEstiloBCtl> estilos = new List<RecursoEstiloBCtl>();
            foreach (string folder in files.Select(f => f[0]).Distinct().OrderBy(f => f))
            {
                string tag = char.ToUpperInvariant(folder[0]) + folder.Substring(1);
                List<string> paletas = Enum.GetNames(typeof(ResourceLoader.PALETA))
                    .Where(p => files.Any(f => f[0] == folder && f.Contains(p.ToLowerInvariant()))).ToList();
                RecursoEstiloBCtl estilo = new RecursoEstiloBCtl { Tag = tag, Name = tag };
                if (paletas.Count == 0)
                    paletas.Add(ResourceLoader.PALETA.Basica.ToString());
                estilo.Paletas = paletas.Select(p => new RecursoEstiloBCtl { Tag = p, Name = p }).ToList();
                if (paletas.Count > 1)
                    estilo.Paletas.Add(new RecursoEstiloBCtl { Tag = "Aleatorio", Name = "Aleatorio", IsRandom = true });
                estilos.Add(estilo);
            }
            return estilos;
        }

        // the groups of dictionaries of a palette (IG, Basicos, Custom) and their files, as the client ships them for Estilo01
        private static List<RecursoBCtl> shippedDictionaries()
        {
            List<RecursoBCtl> grupos = new List<RecursoBCtl>();
            foreach (IGrouping<string, string[]> grupo in shippedStyleFiles().Where(f => f.Length == 4 && f[0] == "estilo01").GroupBy(f => f[2]))
            {
                RecursoBCtl recurso = new RecursoBCtl(grupo.Key);
                recurso.Diccionarios = grupo.Select(f => System.IO.Path.ChangeExtension(f[3], ".xaml")).Distinct().Select(d => new RecursoBCtl(d)).ToList();
                grupos.Add(recurso);
            }
            return grupos;
        }
    }
}
