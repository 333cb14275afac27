/*
 * Builds the fixed list of transition durations offered for selection, from 0 to 3 seconds,
 * followed by a random entry. Each entry's Index equals its list position. Load stores the list
 * statically for the random pickers and must run before them.
 */
using System;
using System.Collections.Generic;
using Utility;

namespace Zalvovex.BrickControl.Presentation.Util
{
    /// <summary>
    /// Clase que define cuanto durarán las animaciones de los componentes TransitionControl
    /// </summary>
    public class TransitionTimes : ItemBase
    {
        #region Properties
        public TimeSpan Duration { get; set; }
        #endregion

        static List<TransitionTimes> list;
        public static List<TransitionTimes> Load()
        {
            list = new List<TransitionTimes>();
            TransitionTimes te = new TransitionTimes();

            //SEGUNDOS
            string sec = Translator.Translate("seg");
            // The Name uses the translated unit, while the Tag keeps the literal "seg", stored
            // upper-cased as "0,0 SEG". Tags therefore do not change with the UI language.
            te.Name = "0,0 " + sec;
            te.Tag = "0,0 seg";
            te.Duration = new TimeSpan(0, 0, 0, 0, 0);
            // Only the zero-length entry is flagged IsNone.
            te.IsNone = true;
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "0,3 " + sec;
            te.Tag = "0,3 seg";
            te.Duration = new TimeSpan(0, 0, 0, 0, 300);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "0,5 " + sec;
            te.Tag = "0,5 seg";
            te.Duration = new TimeSpan(0, 0, 0, 0, 500);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "0,8 " + sec;
            te.Tag = "0,8 seg";
            te.Duration = new TimeSpan(0, 0, 0, 0, 800);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "1,0 " + sec;
            te.Tag = "1,0 seg";
            te.Duration = new TimeSpan(0, 0, 0, 1, 0);
            te.Index = list.Count;
            list.Add(te);


            te = new TransitionTimes();
            te.Name = "1,2 " + sec;
            te.Tag = "1,2 seg";
            te.Duration = new TimeSpan(0, 0, 0, 1, 200);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "1,5 " + sec;
            te.Tag = "1,5 seg";
            te.Duration = new TimeSpan(0, 0, 0, 1, 500);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "2,0 " + sec;
            te.Tag = "2,0 seg";
            te.Duration = new TimeSpan(0, 0, 0, 2, 0);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "2,3 " + sec;
            te.Tag = "2,3 seg";
            te.Duration = new TimeSpan(0, 0, 0, 2, 300);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "2,7 " + sec;
            te.Tag = "2,7 seg";
            te.Duration = new TimeSpan(0, 0, 0, 2, 700);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionTimes();
            te.Name = "3,0 " + sec;
            te.Tag = "3,0 seg";
            te.Duration = new TimeSpan(0, 0, 0, 3, 0);
            te.Index = list.Count;
            list.Add(te);


            // The random entry, at index 11, has no Tag and a zero duration.
            te = new TransitionTimes();
            te.Duration = new TimeSpan(0, 0, 0, 0, 0);
            te.IsRandom = true;
            te.Index = list.Count;
            te.Name = RD;
            list.Add(te);

            return list;
        }

        /// <summary>
        /// With twelve entries the modulus is 11, so indexes 0 to 10 can come back, the zero-length
        /// one included. For example, Millisecond 437 gives 437 % 11 = 8, which is 2,3 seg.
        /// </summary>
        public static object getRamdomItem()
        {
            int random = DateTime.Now.Millisecond % (list.Count - 1);
            return list[random];
        }

        /// <summary>
        /// Computes the same index that getRamdomItem would at the same millisecond.
        /// </summary>
        public static int getRamdomItemIndex()
        {
            return DateTime.Now.Millisecond % (list.Count - 1);
        }
    }
}
