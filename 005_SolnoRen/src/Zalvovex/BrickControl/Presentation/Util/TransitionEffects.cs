/*
 * Builds the catalogue of Telerik transition effects for TransitionControl components: a
 * no-animation entry, seven named transitions and a final random entry, each with its list
 * position as Index. Load keeps the list in a static field that the random pickers read, so Load
 * must be called before them; each call rebuilds the list.
 */
using System;
using System.Collections.Generic;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TransitionEffects;
using Utility;
using Telerik.Windows.Controls.TransitionControl;


namespace Zalvovex.BrickControl.Presentation.Util
{
    /// <summary>
    /// Clase que define como taran las animaciones los componentes TransitionControl
    /// </summary>
    public class TransitionEffects : ItemBase
    {
        #region Properties
        public TransitionProvider TransitionProvider { get; set; }
        public TimeSpan Duration { get; set; }
        #endregion

        static List<TransitionEffects> list;
        /// <summary>
        /// Timed entries all use sec seconds plus milisec milliseconds, so Load(0, 800) gives 0.8 s
        /// each. The order is: 0 none, 1 Fade, 2 Flip, 3 Linear, 4 Motion, 5 Slide, 6 Roll, 7 Wave,
        /// 8 Random.
        /// </summary>
        public static List<TransitionEffects> Load(int sec, int milisec)
        {
            list = new List<TransitionEffects>();
            TransitionEffects te = new TransitionEffects();
            te = new TransitionEffects();
            te.Name = Translator.Translate("Sin animación");
            te.Tag = "No";
            // The no-animation entry still carries a RollTransition provider, but its duration is
            // zero, so the transition finishes at once.
            te.TransitionProvider = new RollTransition();
            // This four-argument constructor takes days, hours, minutes and seconds, all zero
            // here.
            te.Duration = new TimeSpan(0, 0, 0, 0);
            te.IsNone = true;
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionEffects();
            te.Name = "Fade";
            te.Tag = te.Name;
            te.TransitionProvider = new FadeTransition();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionEffects();
            te.Name = "Flip";
            te.Tag = te.Name;
            te.TransitionProvider = new FlipWarpTransition();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionEffects();
            te.Name = "Linear";
            te.Tag = te.Name;
            // Provider settings are fixed here and do not depend on sec or milisec.
            te.TransitionProvider = new LinearFadeTransition()
            {
                Angle = 0.3,
                Darker = 0.3,
                Thickness = 0.2,
            };
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionEffects();
            te.Name = "Motion";
            te.Tag = te.Name;
            te.TransitionProvider = new MotionBlurredZoomTransition();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionEffects();
            te.Name = "Slide";
            te.Tag = te.Name;
            te.TransitionProvider = new SlideAndZoomTransition();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);


            te = new TransitionEffects();
            te.Name = "Roll";
            te.Tag = te.Name;
            te.TransitionProvider = new RollTransition();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);


            te = new TransitionEffects();
            te.Name = "Wave";
            te.Tag = te.Name;
            te.TransitionProvider = new WaveTransition()
            {
                Angle = 0.5,
                Amplitude = 0.15,
            };
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TransitionEffects();
            // The random entry is appended last. It gets a Roll provider with zero duration and no
            // Tag.
            te.TransitionProvider = new RollTransition();
            te.Duration = new TimeSpan(0, 0, 0, 0, 0);
            te.IsRandom = true;
            te.Name = RD;
            te.Index = list.Count;
            list.Add(te);


            return list;
        }

        /// <summary>
        /// The modulus is Count - 1 = 8, so the random entry is never returned, but the
        /// no-animation entry can be. For example, Millisecond 437 gives 437 % 8 = 5, which is
        /// Slide.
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
