/*
 * A TabItem whose header can be replaced by a 20-pixel icon: SetTabError shows the shared error
 * image, and ClearTabError shows the image at a given relative path and sets the item's tooltip.
 * Each call replaces the whole header with a new Image, so any earlier header is lost.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexTabItemEntidades : TabItem
    {
        public void SetTabError()
        {
            try
            {
                Image img = new Image();
                img.Source = new BitmapImage(new Uri("/SolnoRen;Component/Imagenes/General/error.png", UriKind.Relative));
                Header = img;
                img.Height = img.Width = 20;
                img.Stretch = Stretch.Uniform;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }   

        public void ClearTabError(string ruta, string tooltip)
        {
            try
            {
                Image img = new Image();
                img.Source = new BitmapImage(new Uri(ruta, UriKind.Relative));
                Header = img;
                img.Height = img.Width = 20;
                img.Stretch = Stretch.Uniform;

                // Only this method sets a tooltip, so it stays in place after a later SetTabError.
                System.Windows.Controls.ToolTipService.SetToolTip(this, tooltip);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }  
    }
}
