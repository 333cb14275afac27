/*
 * Base class for the selectable option entries. Each entry carries a display name, an upper-cased
 * tag, flags for the random choice and the no-effect choice, and its position in a combo. RD is
 * the name that subclasses give to the random entry they append last.
 */
using System;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public class ItemBase
    {
        public const string RD = "Random";
        public const decimal RD_Time = -1;


        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        private string tag;
        /// <summary>
        /// The setter upper-cases the value, so "Back" is stored as "BACK". Assigning null throws,
        /// because ToUpper is called on it.
        /// </summary>
        public string Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value.ToUpper();
            }
        }

        private bool isRandom;
        public bool IsRandom
        {
            get
            {
                return isRandom;
            }
            set
            {
                isRandom = value;
            }
        }
        private bool isNone;
        public bool IsNone
        {
            get
            {
                return isNone;
            }
            set
            {
                isNone = value;
            }
        }
        /// <summary>
        /// Indice en el combo
        /// </summary>
        public int Index { get; set; }
    }
}
