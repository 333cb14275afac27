using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public class MyHyperlinkButton : HyperlinkButton
    {
        public void ClickMe()
        {
           
            if (Settings.isRemoteApp &&
                              Application.Current.IsRunningOutOfBrowser)
            {
                Silverlight.UserControls.ArchivosAdjuntos.ChildRutaDescarga childRutaDescarga = new Silverlight.UserControls.ArchivosAdjuntos.ChildRutaDescarga
                {
                    txtUrl = { Text = NavigateUri.ToString() }
                };

                childRutaDescarga.txtUrl.SelectAll();
                childRutaDescarga.Show();
            }
            else
            {
                base.OnClick();
            }
        }
    }
}
