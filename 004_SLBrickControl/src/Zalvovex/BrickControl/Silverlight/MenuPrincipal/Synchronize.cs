using System;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;

namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal
{
    /// <summary>
    /// Sincronización de BrickControl con las demás aplicaciones del usuario: se hace en la app de BrickControl
    /// (UserInfo.UrlBrickControlApp), que se abre en el navegador.
    /// </summary>
    public static class Synchronize
    {
        public static void SincronizarConAplicaciones()
        {
            if (string.IsNullOrEmpty(UserInfo.UrlBrickControlApp))
                return;
            ZalvovexHyperlinkButton link = new ZalvovexHyperlinkButton();
            link.NavigateUri = new Uri(UserInfo.UrlBrickControlApp);
            link.TargetName = "_blank";
            link.OnClickPublic();
        }
    }
}
