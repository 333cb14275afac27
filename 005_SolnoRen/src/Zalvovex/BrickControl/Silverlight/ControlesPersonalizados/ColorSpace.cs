using System;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados
{
    /// <summary>
    /// Conversiones de color del selector: HSV a RGB y posición en la barra de tonos a color.
    /// </summary>
    public class ColorSpace
    {
        /// <summary>
        /// Color del tono en la posición dada de la barra de tonos (6 tramos de 256: rojo, amarillo, verde, cian, azul, magenta).
        /// </summary>
        public Color GetColorFromPosition(int position)
        {
            int tramo = Math.Max(0, position) / 256 % 6;
            byte mod = (byte)(Math.Max(0, position) % 256);
            switch (tramo)
            {
                case 0: return Color.FromArgb(255, 255, mod, 0);
                case 1: return Color.FromArgb(255, (byte)(255 - mod), 255, 0);
                case 2: return Color.FromArgb(255, 0, 255, mod);
                case 3: return Color.FromArgb(255, 0, (byte)(255 - mod), 255);
                case 4: return Color.FromArgb(255, mod, 0, 255);
                default: return Color.FromArgb(255, 255, 0, (byte)(255 - mod));
            }
        }

        /// <summary>
        /// Convierte tono (0-360), saturación (0-1) y valor (0-1) a un color RGB.
        /// </summary>
        public Color ConvertHsvToRgb(double h, double s, double v)
        {
            s = Math.Max(0, Math.Min(1, s));
            v = Math.Max(0, Math.Min(1, v));
            h = ((h % 360) + 360) % 360 / 60.0;
            int sector = (int)Math.Floor(h) % 6;
            double f = h - Math.Floor(h);
            double p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            double r, g, b;
            switch (sector)
            {
                case 0: r = v; g = t; b = p; break;
                case 1: r = q; g = v; b = p; break;
                case 2: r = p; g = v; b = t; break;
                case 3: r = p; g = q; b = v; break;
                case 4: r = t; g = p; b = v; break;
                default: r = v; g = p; b = q; break;
            }
            return Color.FromArgb(255, (byte)Math.Round(r * 255), (byte)Math.Round(g * 255), (byte)Math.Round(b * 255));
        }
    }
}
