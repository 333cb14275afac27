/*
 * Builds the list of menu styles the application can switch between: Outlook-style, classic and
 * Ribbon, followed by a random entry. Load stores the list statically for the pickers, so it must
 * run first.
 */
using System;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Presentation.Util
{
    /// <summary>
    /// Clase que define que Menu tomará la aplicación
    /// </summary>
    public class TiposDeMenu : ItemBase
    {        
        static List<TiposDeMenu> list;
        public static List<TiposDeMenu> Load()
        {
            list = new List<TiposDeMenu>();
            TiposDeMenu te = new TiposDeMenu();

            te.Name = Utility.Translator.Translate("Menu Outlook");
            // Stored upper-cased, as "WEBOUTLOOK".
            te.Tag = "WebOutlook";
            te.Index = list.Count;
            list.Add(te);

            te = new TiposDeMenu();
            te.Name = Utility.Translator.Translate("Menu clásico");
            te.Tag = "WebMenu";
            te.Index = list.Count;
            list.Add(te);

            te = new TiposDeMenu();
            te.Name = Utility.Translator.Translate("Menu Ribbon");
            te.Tag = "Ribbon";
            te.Index = list.Count;
            list.Add(te);

            te = new TiposDeMenu();
            te.IsRandom = true; te.Name = RD;
            te.Index = list.Count;
            list.Add(te);
            return list;
        }


        /// <summary>
        /// With four entries, the modulus is 3, so only Outlook, classic or Ribbon can be returned.
        /// For example, Millisecond 437 gives 437 % 3 = 2, which is Ribbon.
        /// </summary>
        public static object getRamdomItem()
        {
            int random = DateTime.Now.Millisecond % (list.Count - 1);
            return list[random];
        }

        public static int getRamdomItemIndex()
        {
            return DateTime.Now.Millisecond % (list.Count - 1);
        }

    }
}
