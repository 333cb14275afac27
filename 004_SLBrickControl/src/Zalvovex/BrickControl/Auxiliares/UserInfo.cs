/*
 * Holds the logged-in user's session state in static fields behind a one-time instance.
 * CreateInstance stores the registry id and user name, other code then fills the remaining
 * properties, and DestroyInfo clears them at logout. Nearly every property accessor throws
 * NO_INFO_SET until CreateInstance has run, so the order is create first, then set and read.
 * HasAccessToScreen finds a screen in the Pantallas tree, using getNodoScreenId to walk it
 * recursively, and counts open instances of active screens on the shared nodes.
 */
using System;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Auxiliares
{
   /// <summary>
   /// The constructor is private and is reached only through CreateInstance; the instance field
   /// serves only as a flag that initialization has happened.
   /// </summary>
   public class UserInfo
   {
      #region singleton
      /// <summary>
      /// Only CreateInstance takes this lock; DestroyInfo and the property setters do not.
      /// </summary>
      static object syncRoot = new object();
      /// <summary>
      /// Non-null means the session is initialized; each guarded property tests this field, not the
      /// data fields.
      /// </summary>
      static UserInfo instance = null;

      static string sRegId;
      static string sUser;

      static UsuarioBCtl usuario;
      static IdiomaGen  idioma;
      static string paisUsuario;
      static Dictionary<string,NodoInfoBCtl> pantallas;
      static List<RecursoEstiloBCtl> estilos;
      static List<RecursoBCtl> diccionarios;
      /// <summary>
      /// Created when the class loads, so Session works even before CreateInstance. DestroyInfo
      /// swaps in a new dictionary rather than clearing this one, so any reference taken earlier
      /// keeps the old entries.
      /// </summary>
      static Dictionary<string, object> session = new Dictionary<string, object>();
      static string conexionUsuario;
      static string conexionRegistro;
      static int intervaloVerifTicket;
      static long licenciasContratadas;
      static string adminGoogleMail;
      static string adminGooglePass;
      static string tipoSuscripcion;
      static int diasPrueba;
      static DateTime suscrFechaHasta;
      static Dictionary<string,string> funcionesVideos;
      static bool suscripcionMultipleEdicion;
      static bool usarFormularioSilverlightSuscripcionPayPal;
      static string urlFormularioSuscripcionExternoES;
      static string urlFormularioSuscripcionExternoEN;
      static string urlBrickControlApp;
      static string clientePropietarioBaseDeDatos;
      static bool aprobacionPedidosCompraMedianteFirmas;

    	/// <summary>
    	/// The arguments go into static fields, so they are read through the static RegID and
    	/// UserName properties, not through the object.
    	/// </summary>
    	UserInfo(string RegId,string User)
   		{
         sRegId = RegId;
         sUser = User;
      }
      public static void CreateInstance(string RegId, string User)
      {
         lock (syncRoot)
         {
            // Only the first call after startup or after DestroyInfo takes effect; later calls are
            // ignored silently and keep the earlier RegId and User.
            if (instance == null)
            {
               instance = new UserInfo(RegId,User);
            }
         }
      }
		/// <summary>
		/// Resets instance, so every guarded property throws again until the next CreateInstance.
		/// Only the fields assigned here are cleared. estilos, diccionarios, the Google admin
		/// values, the subscription flags and URLs, clientePropietarioBaseDeDatos and
		/// aprobacionPedidosCompraMedianteFirmas keep their last values. Runs without syncRoot.
		/// </summary>
		public static void DestroyInfo()
		{			
			instance = null;
         usuario = null;
         sRegId = string.Empty;
         sUser = string.Empty;
         idioma = null;
         paisUsuario = string.Empty;
         pantallas = null;
         conexionUsuario = null;
         conexionRegistro = null;
         intervaloVerifTicket = 0;
         licenciasContratadas = 0;
         tipoSuscripcion = string.Empty;
         session = new Dictionary<string, object>();
         diasPrueba = 0;
         suscrFechaHasta = DateUtil.MinValue;
         funcionesVideos = null;
		}
      /// <summary>
      /// The getter has no instance check and returns null after DestroyInfo; only the setter
      /// requires initialization.
      /// </summary>
      public static UsuarioBCtl CurrentUser
      {
         get { return usuario;}
         set 
         {
            if (instance == null) 
            {
               throw new Exception(NO_INFO_SET);
            }
            UsuarioBCtl valueU = (UsuarioBCtl)value;
            // Codigo is trimmed and lower-cased, but UserName is only lower-cased. So Codigo
            // "ADMIN " matches the user name "admin", while any Codigo fails against a stored "
            // admin" with a leading space.
            if (valueU.Codigo.Trim().ToLower() != UserName.ToLower())
            {
               throw new Exception(Utility.Translator.Translate("Los datos recuperados de la base son inconsistentes con el usuario que hizo Login"));
            }
            usuario = valueU; 
         }
      }
      /// <summary>
      /// Builds a numeric format mask with 15 integer digits in groups of three and 2 decimals, and
      /// rebuilds it on every read.
      /// </summary>
      public static string CurrencyNumericFormat
      {
         get 
         {
            int enteros = 15;
            int decimales = 2;
            int cuantosEnteros = 0;
            //Formato separador de decimales .
            string formato = ".";
            // PadRight(3, '9') turns "." into ".99", one '9' per decimal place.
            formato = formato.PadRight(decimales + 1, '9');
            // Each pass prepends three '0's and then a ','. After the first pass formato is
            // ",000.99", and after five passes (15 digits) the result is
            // ",000,000,000,000,000.99".
            do
            {
               for (int dd = 0; dd <= 3; dd++)
               {
                  if (dd < 3)
                  {
                     formato = "0" + formato;
                     cuantosEnteros++;
                  } else
                  {
                     formato = "," + formato;
                  }
               }
            } while (cuantosEnteros < enteros);
            return formato;
         }
      }
      public static string RegID
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return sRegId;
         }
      }
      public static string UserName
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return sUser;
         }
      }

      /// <summary>
      /// The getter is unchecked and the setter is checked, so reading after DestroyInfo gives null
      /// instead of throwing.
      /// </summary>
      public static IdiomaGen Idioma
      {
         get
         { 
            return idioma;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            idioma = value;
         }
      }
      /// <summary>
      /// Neither accessor checks instance, so this can be set before CreateInstance; DestroyInfo
      /// resets it to an empty string.
      /// </summary>
      public static string PaisUsuario
      {
         get
         {
            return paisUsuario;
         }
         set
         {
            paisUsuario = value;
         }
      }
      public static Dictionary<string,NodoInfoBCtl> Pantallas
      {
         get 
         { 
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return pantallas;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            pantallas = value; 
         }
      }
      public static List<RecursoEstiloBCtl> Estilos
      {
         get 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return estilos;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            estilos = value; 
         }
      }
      public static List<RecursoBCtl> DiccionariosEstilos
      {
         get
         {
            if (instance ==null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return diccionarios;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            diccionarios = value;
         }
      }
      /// <summary>
      /// No instance check and no setter. Callers add and remove entries on the returned
      /// dictionary, which DestroyInfo replaces as a whole.
      /// </summary>
      public static Dictionary<string,object> Session
      { 
         get 
         { 
            return session;
         }
      }
      public static string ConexionUsuario
      {
         get 
         { 
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return conexionUsuario;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            conexionUsuario = value;
         }
      }

      public static long LicenciasContratadas
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return licenciasContratadas;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            licenciasContratadas = value;
         }
      }

      [Obsolete("Ya no se requiere esta información en la capa de presentación")]
      public static string ConexionRegistro
      {
         get 
         { 
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return conexionRegistro;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            conexionRegistro = value;
         }
      }

      public static string AdminGoogleMail
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return adminGoogleMail;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            adminGoogleMail = value;
         }
      }
      
      public static string AdminGooglePass
      {
         get 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return adminGooglePass;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            adminGooglePass = value;
         }
      }

      public static string TipoSuscripcion
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return tipoSuscripcion;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            tipoSuscripcion = value;
         }
      }

      public static int DiasPrueba
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return diasPrueba;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            diasPrueba = value;
         }
      }

      public static DateTime SuscrFechaHasta
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return suscrFechaHasta;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            suscrFechaHasta = value;
         }
      }

      public static Dictionary<string, string> FuncionesVideos
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return funcionesVideos;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            funcionesVideos = value;
         }
      }
      #endregion      

      /// <summary>
      /// Shared message for every initialization guard. Unlike the inconsistency message in
      /// CurrentUser, it is not passed through the translator.
      /// </summary>
      const string NO_INFO_SET = "No se ha inicializado la información del usuario actual";
      
      public static bool SuscripcionMultipleEdicion 
      { 
         get 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return suscripcionMultipleEdicion;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            suscripcionMultipleEdicion = value; 
         }
      }
      public static bool UsarFormularioSilverlightSuscripcionPayPal
      {
         get 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return usarFormularioSilverlightSuscripcionPayPal;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            usarFormularioSilverlightSuscripcionPayPal = value;
         }
      }
      public static string UrlFormularioSuscripcionExternoES 
      {
         get 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return urlFormularioSuscripcionExternoES;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            urlFormularioSuscripcionExternoES = value;
         }
      }
      public static string UrlFormularioSuscripcionExternoEN 
      {
         get 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return urlFormularioSuscripcionExternoEN;
         }
         set 
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            urlFormularioSuscripcionExternoEN = value;
         }
      }

      public static string UrlBrickControlApp
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return urlBrickControlApp;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            urlBrickControlApp = value;
         }
      }

      public static string ClientePropietarioBaseDeDatos
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return clientePropietarioBaseDeDatos;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            clientePropietarioBaseDeDatos = value;
         }
      }

      public static bool AprobacionPedidosCompraMedianteFirmas
      {
         get
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            return aprobacionPedidosCompraMedianteFirmas;
         }
         set
         {
            if (instance == null)
            {
               throw new Exception(NO_INFO_SET);
            }
            aprobacionPedidosCompraMedianteFirmas = value;
         }
      }

      /// <summary>
      /// Returns default(KeyValuePair), with a null Key and a null Value, when the three-character
      /// module prefix is not in Pantallas. Returns (screenId, null) when the screen is missing or
      /// not available, otherwise screenId plus the instance count, with true if the screen is
      /// active and false if not. Throws NO_INFO_SET through Pantallas before initialization, and
      /// screenId needs at least three characters for Substring.
      /// </summary>
      public static KeyValuePair<string,bool?> HasAccessToScreen(string screenId) 
      {
          KeyValuePair<string, bool?> funcionalidad = new KeyValuePair<string, bool?>();
          NodoInfoBCtl moduleNode;			      
          // The first three characters select the module node; for screenId "ABC12" the lookup key
          // is "ABC".
          if (Pantallas.TryGetValue(screenId.Substring(0, 3), out moduleNode))
          {
              NodoInfoBCtl nodeInfoScreen = null;
              // Searches each top-level child in order and stops at the first match; the module
              // node itself is never compared with screenId.
              for (int i = 0; i < moduleNode.Hijos.Count && nodeInfoScreen == null ; i++)
              {
                  nodeInfoScreen = getNodoScreenId(screenId, moduleNode.Hijos[i]);
              }
              if (nodeInfoScreen != null && nodeInfoScreen.IsDisponible)
              {                  
                  //Si la pantalla está activa nos devuelve el nombre ID de la pantalla + el nº de pantallas activas (para controlar el nº de instancias)
                  if (nodeInfoScreen.IsActivo)
                  {
                      // Count lives on the node shared through Pantallas, so it rises with every
                      // call for an active screen and nothing here lowers it. With Count at 2,
                      // screenId "ABC12" yields the key "ABC123" and true.
                      nodeInfoScreen.Count++;
                      funcionalidad = new KeyValuePair<string, bool?>(screenId + nodeInfoScreen.Count.ToString(), true);
                  }
                  else //Si la pantalla NO esta activa devuelve el nombre de la pantalla + el nº actual de instancias y FALSO, sin incrementar el contador
                  {
                      // Reports the current count without changing it, so repeated calls for an
                      // inactive screen give the same key.
                      funcionalidad = new KeyValuePair<string, bool?>(screenId + nodeInfoScreen.Count.ToString(), false);
                  }                 
              }
              else
              {
                  funcionalidad = new KeyValuePair<string, bool?>(screenId, null);
              }
          }
          return funcionalidad;
      }

      /// <summary>
      /// Método recursivo que recibe un nodo de inicio y busca una pantalla dentro de los hijos de ese nodo
      /// </summary>
      /// <param name="screenId">Identificador de pantalla</param>
      /// <param name="nodoInfoBCtl">Nodo inicial de comienzo ejemplo: CP para compras</param>
      /// <returns>NodoInfoBCtl encontrado, null si no se encuentra</returns>
      public static NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
      {
          NodoInfoBCtl nodoFinal = null;
          // The node's own Tag is compared before its availability is checked, so an unavailable
          // node can still be returned when it is the target itself; HasAccessToScreen then
          // filters on IsDisponible.
          if (nodoInfoBCtl.Tag == screenId)
          {
              nodoFinal = nodoInfoBCtl;
          }
          else
          {
              // Depth-first: the first matching descendant in child order wins and ends the loop.
              for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoFinal == null; i++)
              {
                  // Children of an unavailable node are never searched, so a screen under a
                  // disabled branch yields null.
                  if (nodoInfoBCtl.IsDisponible)
                  {
                      nodoFinal = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]);
                  }
              }
          }
          return nodoFinal;
      }

   }
}
