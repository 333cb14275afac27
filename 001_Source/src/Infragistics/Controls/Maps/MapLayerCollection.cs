using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// A typed collection of <see cref="MapLayer"/> objects.
    /// </summary>
    /// <seealso cref="XamMap.Layers"/>
    public class MapLayerCollection : ObservableCollection<MapLayer>
    {
        /// <summary>
        /// Creates a new instance of the collection
        /// </summary>
        public MapLayerCollection()
        {
        }

        /// <summary>
        /// Returns the first <see cref="MapLayer"/> in the collection with a specified <see cref="MapLayer.LayerName"/>.
        /// </summary>
        /// <param name="name">The name of the <see cref="MapLayer"/> that will be found.</param>
        /// <returns>The layer found or null</returns>
        /// <seealso cref="MapLayer.LayerName"/>
        public MapLayer this[string name]
        {
            get
            {
                foreach (var layer in this)
                {
                    // A null name matches only layers whose LayerName is null. Otherwise the
                    // comparison is ordinal and case-sensitive, and only the first match is
                    // returned.
                    if (name == null && layer.LayerName == null ||
                        name != null && name.Equals(layer.LayerName))
                        return layer;
                }
                return null;
            }
        }

        /// <summary>
        /// Finds the layers in the collection with a specified <see cref="MapLayer.LayerName"/>.
        /// </summary>
        /// <param name="name">The name of the <see cref="MapLayer"/> that will be returned.</param>
        /// <returns>The enumerable set of layers with that name.</returns>
        /// <see cref="MapLayer.LayerName"/>
        public IEnumerable<MapLayer> FindName(string name)
        {
            // Unlike the indexer, a null name returns nothing, so unnamed layers are never
            // yielded.
            if (name != null)
            {
                foreach (var layer in this)
                {
                    if (name.Equals(layer.LayerName))
                        yield return layer;
                }
            }
        }

        /// <summary>
        /// Regex version of FindName
        /// </summary>
        /// <param name="pattern">A <see cref="Regex"/> that evaluates layer names.</param>
        /// <returns>The enumerable set of layers that match the regular expression.</returns>
        public IEnumerable<MapLayer> FindName(Regex pattern)
        {
            if (pattern != null)
            {
                foreach (var layer in this)
                {
                    // Unnamed layers are skipped, because Regex.IsMatch throws on a null input.
                    if (layer.LayerName != null && pattern.IsMatch(layer.LayerName))
                        yield return layer;
                }
            }
        }

        internal void ThrowIfLayerNameIsDuplicated(MapLayer layer, string layerName)
        {
            // Null and empty names are never checked, so any number of layers may share them.
            if (!string.IsNullOrEmpty(layerName))
            {
                var toFind = this[layerName];
                if (toFind != null)
                {
                    // The layer may already be in the collection under this name. Only a different
                    // layer holding the name is treated as a duplicate.
                    if (toFind != layer)
                    {
                        throw new ArgumentException(
                            String.Format(SR.GetString("Exception_LayerNameExists"), layerName));
                    }
                }
            }
        }

        /// <summary>
        /// Override of <see cref="ObservableCollection{T}.InsertItem"/>
        /// </summary>
        protected override void InsertItem(int index, MapLayer item)
        {
            // The check runs before the base insert, so a duplicate leaves the collection
            // unchanged and raises no CollectionChanged. The item must not be null.
            this.ThrowIfLayerNameIsDuplicated(item, item.LayerName);
            base.InsertItem(index, item);
        }
    }
}
