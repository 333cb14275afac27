/*
 * Builds one ElementLayerPanel per distinct layer and places them in a host Panel. The layers come
 * from the content generators made by GeneratorProviders. Any change to the provider collection,
 * and any call to InitializePanel, tears down every layer and rebuilds them. A rebuild creates
 * generators, collects their z-index orderings, sorts them with PositionSorter, creates and adds
 * the panels, then hands each generator the panel for its layer. Layers are tracked in two
 * dictionaries keyed by the case-insensitive identifier and kept in step by AddLayer and
 * ClearLayers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Infragistics.Collections;

namespace Infragistics.Controls.Primitives
{
    internal class ElementLayerManager<TControl> where TControl : class
    {
        private TControl _owner;
        /// <summary>
        /// Maps each identifier to the panel that AddLayer placed in the root panel's children,
        /// with the same keys as _layerInfos.
        /// </summary>
        private Dictionary<string, ElementLayerPanel<TControl>> _layers;
        /// <summary>
        /// Holds the exact ElementLayerInfo instance registered for each identifier, so GetLayer
        /// can reject a different instance that reuses a key.
        /// </summary>
        private Dictionary<string, ElementLayerInfo> _layerInfos;
        private Panel _panel;
        private ObservableCollectionExtended<LayerContentGeneratorProvider<TControl>> _generatorProviders;
        private Func<ElementLayerInfo, ElementLayerPanel<TControl>> _panelCreator;

        public ElementLayerManager(TControl owner, Func<ElementLayerInfo, ElementLayerPanel<TControl>> panelCreator)
        {
            CoreUtilities.ValidateNotNull(owner);
            CoreUtilities.ValidateNotNull(panelCreator);

            _owner = owner;
            _panelCreator = panelCreator;
            _layers = new Dictionary<string, ElementLayerPanel<TControl>>(ElementLayerInfo.IdComparer);
            _layerInfos = new Dictionary<string, ElementLayerInfo>(ElementLayerInfo.IdComparer);
            _generatorProviders = new ObservableCollectionExtended<LayerContentGeneratorProvider<TControl>>();
            // Any add, remove or reset of providers triggers a full rebuild of the layers through
            // InitializeLayers.
            _generatorProviders.CollectionChanged += this.OnGeneratorProvidersChanged;
        }

        internal ObservableCollectionExtended<LayerContentGeneratorProvider<TControl>> GeneratorProviders
        {
            get{ return _generatorProviders;}
        }


        internal Panel RootPanel
        {
            get { return _panel; }
        }

        /// <summary>
        /// Returns null when no layer with this identifier is registered. It throws when the
        /// identifier matches but the registered info is a different object, because Equals is used
        /// to compare against the stored instance.
        /// </summary>
        public ElementLayerPanel<TControl> GetLayer(ElementLayerInfo info)
        {
            CoreUtilities.ValidateNotNull(info, "info");

            string key = info.Identifier;
            ElementLayerInfo existing;
            ElementLayerPanel<TControl> result = null;
            if (_layerInfos.TryGetValue(key, out existing))
            {
                if (!existing.Equals(info))
                    throw new ArgumentException("The specified layer info has the same key as another but is a different instance.");
                result = _layers[key];
            }

            return result;
        }

    
        /// <summary>
        /// With no match delegate every layer panel is invalidated. Otherwise only panels whose
        /// LayerInfo satisfies the predicate are invalidated.
        /// </summary>
        public void InvalidateMeasure(Func<ElementLayerInfo, bool> match = null)
        {
            foreach (KeyValuePair<string, ElementLayerPanel<TControl>> item in _layers)
            {
                if (match == null || match(item.Value.LayerInfo))
                    item.Value.InvalidateMeasure();
            }
        }

        internal void InitializePanel(Panel panel)
        {
            // Layers are removed while _panel still refers to the old host, so they leave that
            // panel's Children before the new panel is stored.
            ClearLayers();
            _panel = panel;
            InitializeLayers();
        }

        /// <summary>
        /// Rejects a second layer with the same identifier. The same instance raises
        /// InvalidOperationException, and a different instance raises the ArgumentException from
        /// GetLayer.
        /// </summary>
        private void AddLayer(ElementLayerPanel<TControl> panel)
        {
            var info = panel.LayerInfo;
            if (GetLayer(info) != null)
                throw new InvalidOperationException();

            _layerInfos[info.Identifier] = info;
            _layers[info.Identifier] = panel;
            _panel.Children.Add(panel);
        }

        private void ClearLayers()
        {
            // The panels are copied before the dictionaries are cleared, so each one can still be
            // removed from the host panel afterwards.
            var layers = _layers.Values.ToArray();
            _layers.Clear();
            _layerInfos.Clear();
            foreach (var panel in layers)
            {
                _panel.Children.Remove(panel);
            }
        }

        private void InitializeLayers()
        {
            ClearLayers();

            // With no host panel, the existing layers are cleared and nothing is rebuilt.
            if (_panel == null)
                return;

            List<LayerContentGenerator<TControl>> generators = new List<LayerContentGenerator<TControl>>(_generatorProviders.Count);

            var order = new List<ISupportPositioning>();

            foreach (var provider in _generatorProviders)
            {
                var generator = provider.CreateContentGenerator(_owner);
                // A provider can opt out by returning null, and then it contributes neither a
                // generator nor a layer.
                if (generator == null)
                    continue;
                generators.Add(generator);

                // Contains removes duplicate ordering objects, so generators sharing one
                // ElementLayerInfo instance end up with a single layer.
                if (!order.Contains(generator.LayerInfo.ZIndexPositioning))
                    order.Add(generator.LayerInfo.ZIndexPositioning);
            }

            bool cycleDetected;
            // The cycle flag is not consulted, and the list is used in whatever order the sorter
            // leaves it.
            PositionSorter.Sort(order, out cycleDetected);

            // Panels are created from the end of the sorted list backwards. The last sorted
            // ordering becomes the first child, and for example a list A, B, C gives children C,
            // B, A.
            for (int i = order.Count - 1; i >= 0; i--)
            {
                // Every entry was added from a ZIndexPositioning, so this cast yields an
                // ElementOrderInfo whose Layer is passed to the panel factory.
                var positioning = order[i] as ElementLayerInfo.ElementOrderInfo;

                var panel = _panelCreator(positioning.Layer);
                AddLayer(panel);
            }

            foreach (var generator in generators)
            {
                // This runs after all panels exist, so every generator's layer is found. Several
                // generators can share one panel.
                var panel = GetLayer(generator.LayerInfo);
                generator.InitializePanel(panel);
                panel.AddGenerator(generator);
            }
        }

        private void OnGeneratorProvidersChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            InitializeLayers();
        }
    }
}
