using Zalvovex.BrickControl.Silverlight.UserControls;

namespace Zalvovex.BrickControl.Silverlight.CustomControls
{
    /// <summary>
    /// Enlace que se puede "pulsar" desde el código: abre NavigateUri (en TargetName) como si el usuario lo hubiera
    /// pulsado; en una aplicación remota muestra la dirección para copiarla (ver MyHyperlinkButton.ClickMe).
    /// </summary>
    public class ZalvovexHyperlinkButton : MyHyperlinkButton
    {
        public void OnClickPublic()
        {
            ClickMe();
        }
    }
}
