/*
 * Describes one named rendering layer and carries two independent orderings for it: one for
 * z-index and one for measure order. Each ordering is an ElementOrderInfo whose Key is the layer's
 * identifier and whose Before and After lists name other layers by identifier. The layer manager
 * sorts these orderings to decide how its layer panels are stacked.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Primitives
{
    internal class ElementLayerInfo
    {
        /// <summary>
        /// Layer identifiers are matched case-insensitively, so "Grid" and "grid" name the same
        /// layer in every dictionary built with this comparer.
        /// </summary>
        internal static readonly IEqualityComparer<string> IdComparer = StringComparer.InvariantCultureIgnoreCase;


        private readonly string _identifier;
        private ElementOrderInfo _zIndexOrdering;
        private ElementOrderInfo _measureOrdering;


        /// <summary>
        /// Leaves the measure ordering without constraints by passing null for both measure lists.
        /// </summary>
        public ElementLayerInfo(string identifier, IEnumerable<string> renderBelow, IEnumerable<string> renderAbove)
            : this(identifier, renderBelow, renderAbove, null, null)
        {
        }

        internal ElementLayerInfo(string identifier, IEnumerable<string> renderBelow, IEnumerable<string> renderAbove, IEnumerable<string> measureBefore, IEnumerable<string> measureAfter)
        {
            CoreUtilities.ValidateNotNull(identifier, "identifier");

            _identifier = identifier;
            // renderAbove is passed as the ordering's Before list and renderBelow as its After
            // list, so the z-index ordering's Before holds the layers this one renders above.
            _zIndexOrdering = new ElementOrderInfo(this, renderAbove, renderBelow);
            _measureOrdering = new ElementOrderInfo(this, measureBefore, measureAfter);
        }

        public string Identifier
        {
            get { return _identifier; }
        }

        internal ElementOrderInfo MeasureOrderPositioning
        {
            get { return _measureOrdering; }
        }

        internal ElementOrderInfo ZIndexPositioning
        {
            get { return _zIndexOrdering; }
        }

        internal class ElementOrderInfo : ISupportPositioning
        {
            public readonly ElementLayerInfo Layer;
            private IEnumerable<string> _before;
            private IEnumerable<string> _after;

            /// <summary>
            /// The before and after lists are stored as given, and may be null.
            /// </summary>
            internal ElementOrderInfo(ElementLayerInfo layer, IEnumerable<string> before, IEnumerable<string> after)
            {
                Layer = layer;
                _before = before;
                _after = after;
            }

            public IEnumerable<string> After
            {
                get { return _after; }
            }

            public IEnumerable<string> Before
            {
                get { return _before; }
            }

            /// <summary>
            /// Both orderings of a layer report the same Key, the owning layer's identifier.
            /// </summary>
            public string Key
            {
                get { return Layer._identifier; }
            }
        }
    }
}
