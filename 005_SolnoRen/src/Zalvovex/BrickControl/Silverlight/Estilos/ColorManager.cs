/*
 * Builds brushes and colors from "#AARRGGBB" strings or from RGB integers. It offers ready-made
 * two-color vertical gradients and a fixed palette of twenty solid brushes. All members are static
 * and every call returns a new brush, so callers can change what they receive without affecting
 * other callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace Zalvovex.BrickControl.Silverlight.Estilos
{
    public class ColorManager
    {
        /// <summary>
        /// Pairs of constants: the "1" value is the top color of a gradient and the "2" value is
        /// the bottom color.
        /// </summary>
        private const string BLUE1 = "#FF1F38CB";
        private const string BLUE2 = "#FF1F133E";
        private const string ORANGE1 = "#FFF28425";
        private const string ORANGE2 = "#FF4E2814";
        private const string VIOLET1 = "#FF8F24AC";
        private const string VIOLET2 = "#FF290832";
        private const string SGRAY1 = "#FF6B9EA2";
        private const string SGRAY2 = "#FF0C3642";
        private const string RED1 = "#FFCD2222";
        private const string RED2 = "#FF470000";        
        private const string GREEN1 = "#FF32A832";
        private const string GREEN2 = "#FF062F06";
        private const string YELL1 = "#FFFFFF03";
        private const string YELL2 = "#FFA7901A";
        private const string SKY1 = "#FF00A7FF";
        private const string SKY2 = "#FF1E24FD";

        /// <summary>
        /// Accepts the same string format as getColor and fails the same way on bad input.
        /// </summary>
        public static SolidColorBrush getSolidColor(String hexaColor)
        {
            return new SolidColorBrush(getColor(hexaColor));
        }
        /// <summary>
        /// Reads four hex pairs after the first character as alpha, red, green and blue. For
        /// example, "#FF1F38CB" gives A=255, R=31, G=56, B=203. A string shorter than nine
        /// characters throws from Substring. Non-hex digits throw from Convert.ToByte.
        /// </summary>
        public static Color getColor(String hexaColor)
        {
            return Color.FromArgb(System.Convert.ToByte(hexaColor.Substring(1, 2), 16),
                                System.Convert.ToByte(hexaColor.Substring(3, 2), 16),
                                System.Convert.ToByte(hexaColor.Substring(5, 2), 16),
                                System.Convert.ToByte(hexaColor.Substring(7, 2), 16));
        }

        /// <summary>
        /// Alpha is fixed at 255, fully opaque. Each channel must be in 0 to 255, otherwise
        /// Convert.ToByte throws OverflowException.
        /// </summary>
        public static Color getColor(int r, int g, int b)
        {
            return Color.FromArgb(255, System.Convert.ToByte(r), System.Convert.ToByte(g), System.Convert.ToByte(b));
        }

        public static SolidColorBrush getSolidColor(int r, int g, int b)
        {
            return new SolidColorBrush(getColor(r, g, b));
        }

        public static LinearGradientBrush getGradientColorBlue()
        {
            return getGradientColor(BLUE1, BLUE2);
        }
        public static LinearGradientBrush getGradientColorOrange()
        {
            return getGradientColor(ORANGE1, ORANGE2);
        }
        public static LinearGradientBrush getGradientColorViolet()
        {
            return getGradientColor(VIOLET1, VIOLET2);
        }
        public static LinearGradientBrush getGradientColorSlateGray()
        {
            return getGradientColor(SGRAY1, SGRAY2);
        }
        public static LinearGradientBrush getGradientColorRed()
        {
            return getGradientColor(RED1, RED2);
        }
        public static LinearGradientBrush getGradientColorGreen()
        {
            return getGradientColor(GREEN1, GREEN2);
        }
        public static LinearGradientBrush getGradientColorYellow()
        {
            return getGradientColor(YELL1, YELL2);
        }

        public static LinearGradientBrush getGradientColorSky()
        {
            return getGradientColor(SKY1, SKY1);
        }

        /// <summary>
        /// The gradient runs top to bottom down the vertical centre line. With the first stop at
        /// 0.352, roughly the top third is solid c1, and the color then blends to c2 at the bottom
        /// edge.
        /// </summary>
        public static LinearGradientBrush getGradientColor(String c1, String c2)
        {
            LinearGradientBrush g = new LinearGradientBrush();
            g.StartPoint = new Point(0.5, 0.0);
            g.EndPoint = new Point(0.5, 1.0);
            g.GradientStops.Add(new GradientStop() { Color = getColor(c1), Offset = 0.352});
            g.GradientStops.Add(new GradientStop() { Color = getColor(c2), Offset = 1 });
            return g;
        }

        /// <summary>
        /// Builds a new list of twenty opaque brushes on each call, in the same order every time.
        /// Callers that pick by index, for example for chart series, get repeatable colors.
        /// </summary>
        public static List<SolidColorBrush> getListColors()
        {
            List<SolidColorBrush> res = new List<SolidColorBrush>();

            res.Add(getSolidColor("#FF37D9DB"));//azul verde
            res.Add(getSolidColor(ORANGE1));
            res.Add(getSolidColor(SGRAY1));
            res.Add(getSolidColor("#FF23C361"));//verde oscuro
            res.Add(getSolidColor("#FFEC94EC"));//rosita
            res.Add(getSolidColor("#FFC994EC"));//violeta
            res.Add(getSolidColor(SKY1));
            res.Add(getSolidColor("#FFD48C62"));//marrón
            res.Add(getSolidColor("#FF8BE2B3"));//verde claro
            res.Add(getSolidColor("#FFF7C5C5"));//salmon
            res.Add(getSolidColor("#FFD5D563"));//amarillo oscuro
            res.Add(getSolidColor("#FF76ABF0"));//celeste
            res.Add(getSolidColor("#FFBFC2C7"));//gris azulado
            res.Add(getSolidColor("#FFF0A54F"));//naranja claro
            res.Add(getSolidColor("#FFBDAC98"));//beige
            res.Add(getSolidColor("#FFF5A9F2"));//magenta clarito
            res.Add(getSolidColor("#FFFA5858"));//rojo saturado
            res.Add(getSolidColor("#FFBDBDBD"));//gris medio
            res.Add(getSolidColor("#FF9ACDB5"));//verde claro apagado
            res.Add(getSolidColor("#FFD7DC86"));//amarillo clarito
            return res;
        }
    }
}
