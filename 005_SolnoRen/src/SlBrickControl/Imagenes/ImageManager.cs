using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace SlBrickControl.Imagenes
{
    /// <summary>
    /// Crea las imágenes de la aplicación a partir de su ruta relativa a la carpeta de imágenes (p.e. "Menu/excel.png").
    /// </summary>
    public class ImageManager
    {
        public const string RUTA_IMG = "/SolnoRen;component/Imagenes/";

        private static readonly ImageManager instance = new ImageManager();

        private ImageManager()
        {
        }

        public static ImageManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Uri de la imagen: la ruta tal cual si es absoluta o ya es de un ensamblado, si no la de la carpeta de imágenes.
        /// </summary>
        public Uri getUri(string ruta)
        {
            if (string.IsNullOrEmpty(ruta))
                return null;
            if (ruta.Contains(";component/") || ruta.StartsWith("pack:", StringComparison.OrdinalIgnoreCase))
                return new Uri(ruta, ruta.StartsWith("pack:", StringComparison.OrdinalIgnoreCase) ? UriKind.Absolute : UriKind.Relative);
            return new Uri(RUTA_IMG + ruta.TrimStart('/'), UriKind.Relative);
        }

        public Image crearImagen(string ruta)
        {
            Image imagen = new Image();
            try
            {
                Uri uri = getUri(ruta);
                if (uri != null)
                    imagen.Source = new BitmapImage(uri);
            }
            catch (Exception)
            {
                // imagen que no está en los recursos: queda sin contenido
            }
            return imagen;
        }

        public Image crearImagen(string ruta, double width, double height)
        {
            Image imagen = crearImagen(ruta);
            imagen.Width = width;
            imagen.Height = height;
            return imagen;
        }

        /// <summary>
        /// Plantilla del icono grande de un grupo del menú.
        /// </summary>
        public DataTemplate createGroupIcon(string ruta)
        {
            Uri uri = getUri(ruta);
            StringBuilder xml = new StringBuilder();
            xml.Append("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>");
            xml.Append("<Image Width='24' Height='24'" + (uri != null ? " Source='" + uri.OriginalString + "'" : string.Empty) + " />");
            xml.Append("</DataTemplate>");
            return (DataTemplate)XamlReader.Parse(xml.ToString());
        }
    }
}
