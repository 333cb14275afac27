/*
 * Builds the catalogue of tile animations: a no-animation entry, seven easing curves, a custom
 * rotation entry and a final random entry. Each entry's Index equals its list position. Load
 * stores the list in a static field that both random pickers read, so Load must run before either
 * picker, and each new Load replaces the list they see. TileManager reads isCustomAnimation and
 * IsNone on the chosen entry to decide whether to rotate the tile itself or switch maximized
 * animation off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using Utility;

namespace Zalvovex.BrickControl.Presentation.Util
{
    /// <summary>
    /// Clase que define que animación tomarán las pantallas de XamTileManger
    /// </summary>
    public class TileEffects : ItemBase
    {
        #region Properties
        public EasingFunctionBase EasingProvider { get; set; }
        
        public TimeSpan Duration { get; set; }

        public bool isCustomAnimation { get; set; }
        #endregion

        /// <summary>
        /// This list is shared by every caller and is rebuilt on each Load call; it stays null
        /// until the first call.
        /// </summary>
        static List<TileEffects> list;
        /// <summary>
        /// Every timed entry gets a Duration of sec seconds plus milisec milliseconds, so Load(1,
        /// 500) gives 1.5 s. The no-animation and random entries stay at zero. The resulting order
        /// is: 0 none, 1 Back, 2 Bounce, 3 Circle, 4 Elastic, 5 Exponential, 6 Quadratic, 7 Sine, 8
        /// Rotation, 9 Random.
        /// </summary>
        public static List<TileEffects> Load(int sec, int milisec)
        {
            list = new List<TileEffects>();
            TileEffects te = new TileEffects();

            te = new TileEffects();
            te.EasingProvider = new BackEase();
            te.Duration = new TimeSpan(0, 0, 0, 0,0);
            te.Name = Translator.Translate("Sin animación");
            // Stored upper-cased as "NO" by the ItemBase setter.
            te.Tag = "No";
            te.IsNone = true;
            te.Index = list.Count;
            list.Add(te);

            te = new TileEffects();
            te.Name = "Back";
            te.Tag = te.Name;
            te.EasingProvider = new BackEase();
            te.Duration = new TimeSpan(0,0,0,sec,milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TileEffects();
            te.Name = "Bounce";
            te.Tag = te.Name;
            te.EasingProvider = new BounceEase();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            te = new TileEffects();
            te.Name = "Circle";
            te.Tag = te.Name;
            te.EasingProvider = new CircleEase();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);


            te = new TileEffects();
            te.Name = "Elastic";
            te.Tag = te.Name;
            te.EasingProvider = new ElasticEase();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);


            te = new TileEffects();
            te.Name = "Exponential";
            te.Tag = te.Name;
            te.EasingProvider = new ExponentialEase();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);


            te = new TileEffects();
            te.Name = "Quadratic";
            te.Tag = te.Name;
            te.EasingProvider = new QuadraticEase();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);


            te = new TileEffects();
            te.Name = "Sine";
            te.Tag = te.Name;
            te.EasingProvider = new SineEase();
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);
            
            // Rotation has no easing function. Its isCustomAnimation flag makes TileManager run
            // its own rotate storyboard on the tile instead.
            te = new TileEffects();
            te.Name = "Rotation";
            te.Tag = te.Name;
            te.EasingProvider = null;
            te.isCustomAnimation = true;
            te.Duration = new TimeSpan(0, 0, 0, sec, milisec);
            te.Index = list.Count;
            list.Add(te);

            // The random entry is appended last and is never given a Tag, so its Tag stays null.
            te = new TileEffects();
            te.EasingProvider = new CircleEase();
            te.Duration = new TimeSpan(0, 0, 0, 0, 0);
            te.IsRandom = true;
            te.Name = RD;
            te.Index = list.Count;
            list.Add(te);


            return list;
        }


        /// <summary>
        /// The modulus is Count - 1, so the last (random) entry can never be returned, while index
        /// 0, the no-animation entry, can. For example, with ten entries and Millisecond 437, 437 %
        /// 9 = 5 picks Exponential.
        /// </summary>
        public static object getRamdomItem()
        {
            int random = DateTime.Now.Millisecond % (list.Count - 1);
            return list[random];
        }

        /// <summary>
        /// Computes the same index that getRamdomItem would at the same millisecond, but returns
        /// the index instead of the entry.
        /// </summary>
        public static int getRamdomItemIndex()
        {
            return DateTime.Now.Millisecond % (list.Count - 1);
        }

    }
}
