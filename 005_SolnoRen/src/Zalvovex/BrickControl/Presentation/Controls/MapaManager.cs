using System;
using System.Windows.Browser;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Clase para el manejo del mapa.
    /// </summary>
    public class MapaManager
    {
        private const string URL_MAP = "http://maps.example/start/MapViewer/Default.aspx";

        /// <summary>
        /// Método para llamar al mapa de Google Maps.
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="state"></param>
        /// <param name="cp"></param>
        /// <returns></returns>
        public static Uri getUriLocation(string addr, string state, string cp)
        {
            string address;
            // A null part joins as empty text, leaving extra spaces; encoding the joined string
            // turns spaces into '+'.
            address = HttpUtility.UrlEncode(addr + " " + state + " " + cp);

            // The encoded address is the only query parameter added.
            return new Uri(URL_MAP + "?address=" + address);
        }
    }
}
