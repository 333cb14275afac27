using System;
using System.Windows;
using System.Windows.Browser;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.Auxiliares
{
    /// <summary>
    /// Clase de explotación de datos de configuración
    /// </summary>
    public class Settings
    {
        #region Campos

        /// <summary>
        /// Defineix l'adreça del servei de carrega de fitxers.
        /// </summary>
        public static string UploadServiceUrl = String.Empty;

        /// <summary>
        /// Adreça del servidor del Servei
        /// </summary>
        public static string BrickControlSvc = String.Empty;

        /// <summary>
        /// Url al servicio genérico
        /// </summary>
        public static string GenericSvc = String.Empty;

        /// <summary>
        /// Dirección IP del Servidor de la Aplicación en remoto
        /// </summary>
        public static string ipRemoteAppServer = String.Empty;

        /// <summary>
        /// Si se ha iniciado la aplicación a través de un escritorio remoto
        /// </summary>
        public static bool isRemoteApp = false;

        /// <summary>
        /// Si está habilitado el login externo
        /// </summary>
        public static bool isExternalLoginEnabled = false;

        /// <summary>
        /// Identificador de la versión del Cliente
        /// </summary>
        public static string ClientVersionId = String.Empty;

        //end campos
        #endregion
    }
}
