/*
 * Loads XAML style dictionaries and merges them into Application.Current.Resources. The static
 * _estiloResources list is the shared state: createResourceDictorionary and addResourceFromStream
 * append to it, and each loading method then merges every dictionary in the list. loadPaleta first
 * removes what the list holds from the merged dictionaries and empties it, so it replaces earlier
 * loads, while loadLoginResources only appends. The zip path reads a downloaded archive and parses
 * the entries named in UserData.DiccionariosEstilos. Errors are reported through
 * NotifyErrorsHelper or a ChildWindow instead of being thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Presentation.Recursos
{
    public class ResourceLoader
    {
        #region [Atributos]
        /// <summary>
        /// Holds every dictionary created since the last loadPaleta. Merge order follows list
        /// order, and for a key defined twice the dictionary merged later wins.
        /// </summary>
        private static List<ResourceDictionary> _estiloResources = new List<ResourceDictionary>();
        /// <summary>
        /// Pack URI root inside the SolnoRen assembly; style folder names are appended to it.
        /// </summary>
        private static string PATH = "/SolnoRen;component/DynamicStyles/Recursos/";

        private const string PATH_ESTILO_01 = "Estilo01/";
        /// <summary>
        /// These folder parts are inserted between the palette name and the file name for entries
        /// read from the zip.
        /// </summary>
        private const string PATH_IG = "/IG/";
        private const string PATH_BASICOS = "/Basicos/";
        private const string PATH_CUSTOM = "/Custom/";
        private const string PATH_COMUNES = "Comunes/";
        /// <summary>
        /// loadPaleta uses this palette whenever hosting is false, whatever name is passed.
        /// </summary>
        private const string PALETA_DEFAULT = "AZUL";

        public enum PALETA { Basica, Naranja, Azul, Rosa, Amarilla, Violeta, Verde, Marron, VerdePistacho, LooknFeel };

        /// <summary>
        /// Exposed through Estilos; this class does not read it itself.
        /// </summary>
        private static List<RecursoEstiloBCtl> _estilos = new List<RecursoEstiloBCtl>();
        /// <summary>
        /// Exposed through Diccionarios; this class does not read it itself.
        /// </summary>
        private static List<RecursoBCtl> _diccionarios = new List<RecursoBCtl>();

        private static bool FirstLoad
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by loadPaleta in hosting mode. The zip handler uses it as the entry path prefix
        /// and in its error text.
        /// </summary>
        private static string _paleta;
        #endregion

        #region [META - Parsers y demas]

        public static List<RecursoBCtl> Diccionarios
        {
            get
            {
                return _diccionarios;
            }
            set
            {
                _diccionarios = value;
            }
        }

        public static List<RecursoEstiloBCtl> Estilos
        {
            get
            {
                return _estilos;
            }
            set
            {
                _estilos = value;
            }
        }
        #endregion

        #region [METODOS PUBLICOS]
        /// <summary>
        /// Appends the button, basic and custom dictionaries of Estilo01 for the given palette,
        /// then merges the whole list. The list is not cleared here, so dictionaries already in it
        /// are added to MergedDictionaries again. A later loadPaleta removes these too, since they
        /// sit in the list.
        /// </summary>
        public static void loadLoginResources(string nomPaleta)
        {
            try
            {
                createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Basicos/ST_Botones.xaml");
                createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Basicos/ST_Basicos.xaml");
                createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Custom/ST_Custom.xaml");

                foreach (ResourceDictionary rd in _estiloResources)
                {
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
            }
            catch (Exception e)
            {
                // If creating a dictionary throws, the merge loop is skipped, so none of this
                // call's dictionaries are merged. The ones already created stay in the list.
                NotifyErrorsHelper.NotifyException(e);
            }
        }

        public static void loadPaleta(String estilo, String nomPaleta, bool hosting)
        {
            try
            {
                // Unmerges what earlier loads added, login dictionaries included, so the new style
                // replaces the old one.
                foreach (ResourceDictionary rd in _estiloResources)
                {
                    if (Application.Current.Resources.MergedDictionaries.Contains(rd))
                    {
                        Application.Current.Resources.MergedDictionaries.Remove(rd);
                    }

                }

                // Emptied so the list holds only this call's dictionaries, which the next call
                // will remove.
                _estiloResources.Clear();


                ///// Tema predeterminado si no viene ninguno
                if (estilo == "Basico" || estilo == "Estilo00" || estilo == "Básico" || estilo == "Basic")
                {
                    // The four names checked above select this plain theme, and nomPaleta and
                    // hosting are ignored.
                    createResourceDictorionary(PATH + "Estilo00/Estilo00.xaml");
                    createResourceDictorionary(PATH + "Estilo00/ST_XamEditors.xaml");

                    foreach (ResourceDictionary rd in _estiloResources)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(rd);
                    }
                    return;
                }

                if (hosting) // para uso en modo webparts
                {
                    _paleta = nomPaleta;

                    // The four palette dictionaries are loaded in every hosting case, before the
                    // style dictionaries. Style files merged later therefore override any keys
                    // they share.
                    createResourceDictorionary("/SolnoRen;component/DynamicStyles/Recursos/Paletas/PaletaAzul.xaml");
                    createResourceDictorionary("/SolnoRen;component/DynamicStyles/Recursos/Paletas/PaletaNaranja.xaml");
                    createResourceDictorionary("/SolnoRen;component/DynamicStyles/Recursos/Paletas/PaletaGris.xaml");
                    createResourceDictorionary("/SolnoRen;component/DynamicStyles/Recursos/Paletas/PaletaVerde.xaml");

                    // Estilo04 keeps only colors per palette, in Paletas/<nomPaleta>/Colores.xaml,
                    // and shares one Estructura set. It is the only branch that adds ST_XamTree.
                    if (estilo == "Estilo04")
                    {
                        estilo += "/";
                        createResourceDictorionary(PATH + estilo + "Paletas/" + nomPaleta + "/Colores.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_RibbonView.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamEditors.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamGrid.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamMenu.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamOutlook.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamTileManager.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamTimeLine.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/IG/ST_XamTree.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/Custom/ST_Custom.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/Custom/ST_Menu_Boton.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/Custom/ST_Fondos.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/Basicos/ST_Botones.xaml");
                        createResourceDictorionary(PATH + estilo + "Estructura/Basicos/ST_Basicos.xaml");
                    }
                    else
                    {


                        // Other styles keep a full set per palette. For example, estilo "Estilo02"
                        // with nomPaleta "Verde" gives
                        // ".../Recursos/Estilo02/Verde/IG/ST_RibbonView.xaml".
                        estilo += "/";

                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_RibbonView.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_XamEditors.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_XamGrid.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_XamMenu.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_XamOutlook.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_XamTileManager.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/IG/ST_XamTimeLine.xaml");

                        createResourceDictorionary(PATH + estilo + nomPaleta + "/Custom/ST_Custom.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/Custom/ST_Menu_Boton.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/Custom/ST_Fondos.xaml");

                        createResourceDictorionary(PATH + estilo + nomPaleta + "/Basicos/ST_Botones.xaml");
                        createResourceDictorionary(PATH + estilo + nomPaleta + "/Basicos/ST_Basicos.xaml");
                    }

                    foreach (ResourceDictionary rd in _estiloResources)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(rd);
                    }
                }
                else
                {
                    // Outside hosting, estilo and nomPaleta are ignored and Estilo01 with the AZUL
                    // palette is loaded. This is the only branch that adds ST_Docking.
                    nomPaleta = PALETA_DEFAULT;

                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_RibbonView.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_Docking.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_XamEditors.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_XamGrid.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_XamMenu.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_XamOutlook.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_XamTileManager.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/IG/ST_XamTimeLine.xaml");

                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Custom/ST_Custom.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Custom/ST_Menu_Boton.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Custom/ST_Fondos.xaml");

                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Basicos/ST_Botones.xaml");
                    createResourceDictorionary(PATH + PATH_ESTILO_01 + nomPaleta + "/Basicos/ST_Basicos.xaml");

                    foreach (ResourceDictionary rd in _estiloResources)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(rd);
                    }
                }

            }
            catch (Exception e)
            {
                NotifyErrorsHelper.NotifyException(e);
            }
        }

        /// <summary>
        /// Creates a dictionary from a relative or absolute URI and appends it to the shared list.
        /// Whatever a caller creates here is merged by the next load method and removed by the next
        /// loadPaleta.
        /// </summary>
        public static ResourceDictionary createResourceDictorionary(String path)
        {
            ResourceDictionary rd = new ResourceDictionary()
                {
                    Source = new Uri(path, UriKind.RelativeOrAbsolute)
                };

            if (rd != null)
                _estiloResources.Add(rd);

            return rd;
        }
        #endregion

        #region [METODOS PRIVADOS]
        /// <summary>
        /// Handles a finished archive download; on cancellation or error it shows a message and
        /// stops. Otherwise each entry of UserData.DiccionariosEstilos whose description is IG,
        /// BASICOS or CUSTOM, in any case, names a folder. Each nested dictionary in that entry is
        /// read from the archive, and other descriptions are skipped.
        /// </summary>
        private static void webclient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled || e.Error != null)
                {
                    new ChildWindow
                    {
                        Content = "error al cargar: " + _paleta + ".zip // " + e.Error.Message
                    }.Show();
                    return;
                }

                foreach (RecursoBCtl recursoDeEstilo in UserData.DiccionariosEstilos)
                {
                    switch (recursoDeEstilo.Descripcion.ToUpper())
                    {
                        case "IG":
                            foreach (RecursoBCtl rec in recursoDeEstilo.Diccionarios)
                            {
                                // For example, _paleta "Verde" and description "ST_XamGrid.xaml"
                                // look up "Verde/IG/ST_XamGrid.xaml". The same downloaded stream
                                // is passed for every entry.
                                addResourceFromStream(e.Result, _paleta + PATH_IG + rec.Descripcion);
                            }
                            break;
                        case "BASICOS":
                            foreach (RecursoBCtl rec in recursoDeEstilo.Diccionarios)
                            {
                                addResourceFromStream(e.Result, _paleta + PATH_BASICOS + rec.Descripcion);
                            }
                            break;
                        case "CUSTOM":
                            foreach (RecursoBCtl rec in recursoDeEstilo.Diccionarios)
                            {
                                addResourceFromStream(e.Result, _paleta + PATH_CUSTOM + rec.Descripcion);
                            }
                            break;
                    }
                }

                // Merges the whole list, so dictionaries left in it from earlier calls are merged
                // along with the ones just read.
                foreach (ResourceDictionary rd in _estiloResources)
                {
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Opens the stream as a zip archive and looks up res with its leading slashes removed. A
        /// missing entry shows a message and adds nothing. A found entry is read to the end as text
        /// and parsed as XAML, and the result is appended to the shared list but not merged, which
        /// the caller does afterwards.
        /// </summary>
        public static void addResourceFromStream(Stream s, string res)
        {
            System.IO.Compression.ZipArchiveEntry entrada = new System.IO.Compression.ZipArchive(s).GetEntry(res.TrimStart('/')); StreamResourceInfo sri = entrada == null ? null : new StreamResourceInfo(entrada.Open(), null);
            if (sri == null)
            {
                new ChildWindow() { Content = "No se encontro path: " + res }.Show();
                return;
            }
            ResourceDictionary rd = XamlReader.Parse(new StreamReader(sri.Stream).ReadToEnd()) as ResourceDictionary;
            _estiloResources.Add(rd);
        }
        #endregion
    }
}
