using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Collections;
using System.Collections.Specialized;
using System.Windows.Markup;
using System.Windows;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A class which contains the settings for a grouping of bands and their tick units.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// The <see cref="TimescaleBase"/> classes respresent the way in which a timeline is 
	/// divided into discrete time inervals. These intervals are categorized into <b>bands</b>, which
	/// are ordered by their preference in expanding the items in the timeline. The bands
	/// in a time scale are considered to be nested concentrically with a band near the center
	/// containing intervals which will expand more horizontally than the bands further away.
	/// Tick marks in a timescale indicate where interval start and end dates begin and end.
	/// </para>
	/// </remarks>
	[ContentProperty("Bands")]
	public class Timescale : TimescaleBase, ISupportInitialize
	{
		#region Member Variables

		private bool _isInitializing;

		/// <summary>
		/// _bands is what users edit. _visibleBandsSource is the derived, filtered and sorted list
		/// behind VisibleBands.
		/// </summary>
		private ObservableCollectionExtended<TimescaleBand> _bands = new ObservableCollectionExtended<TimescaleBand>(false, true);
        private ObservableCollectionExtended<TimescaleBandBase> _visibleBandsSource = new ObservableCollectionExtended<TimescaleBandBase>(false, true);

        private DeferredOperation _deferredOperation;
        private PropertyChangeListener<Timescale> _bandsListener;

        #endregion // Member Variables

        #region Constructor

		/// <summary>
		/// Initializes a new instance of the Timescale class.
		/// </summary>
		public Timescale()
		{
            // Band changes go through this deferred operation instead of calling ResetVisibleBands
            // inside the change handler.
            _deferredOperation = new DeferredOperation(this.ResetVisibleBands);
            _bandsListener = new PropertyChangeListener<Timescale>(this, OnBandsPropertyChanged);
            // The listener receives both property changes of contained bands and collection
            // changes of _bands itself.
            _bands.PropChangeListeners.Add(_bandsListener);
		}

        #endregion // Constructor

        #region Base class overrides

        protected override IList<TimescaleBandBase> VisibleBandsSource { get { return _visibleBandsSource; } }
        #endregion // Base class overrides 

		#region Public properties

        #region Bands
        /// <summary>
        /// Returns the collection of <see cref="TimescaleBand"/> instances.
        /// </summary>
        public ObservableCollection<TimescaleBand> Bands
        {
            get
            {
                return _bands;
            }
        } 
        #endregion 

        #endregion //Public properties

        #region Private Methods

        /// <summary>
        /// Static so the listener's delegate captures no instance; the owner is passed in on each
        /// call.
        /// </summary>
        private static void OnBandsPropertyChanged(Timescale owner, object dataItem, string propertyName, object extraInfo)
        {
            owner.OnBandsPropertyChanged(dataItem, propertyName, extraInfo);
        }

        private void OnBandsPropertyChanged(object dataItem, string propertyName, object extraInfo)
        {
            if (dataItem is TimescaleBandBase)
            {
                switch (propertyName)
                {
                    // Only these affect visibility or the duration sort. IntervalsVersion is
                    // raised for Unit, UnitCount and DisplayFormat changes, while ToolTipFormat or
                    // HorizontalAlignment changes cause no rebuild.
                    case "IntervalsVersion":
                    case "IsVisible":
                        _deferredOperation.StartAsyncOperation();
                        break;
                }
            }
            else if (dataItem == _bands && extraInfo is NotifyCollectionChangedEventArgs)
            {
                // Adding, removing or resetting bands also rebuilds the visible list.
                _deferredOperation.StartAsyncOperation();
            }

            // Every change is forwarded as BandsVersion, even one that schedules no rebuild.
            this.NotifyListeners(this, "BandsVersion", extraInfo);
        }

        private void ResetVisibleBands()
        {
            // Hidden bands are dropped. The rest are sorted by estimated interval duration,
            // longest first, so a one-day band precedes a two-hour band.
            TimescaleBand[] visibleBands = _bands.Where(b => b.IsVisible).ToArray();

            // order all the bands by the estimated duration of their intervals. longer durations at the front of the list
            if (visibleBands.Length > 1)
                CoreUtilities.SortMergeGeneric<TimescaleBandBase>(visibleBands, new TimescaleBandBase.IntervalDurationComparer(TimescaleInfo.CurrentCulture));

            // The whole visible list is replaced in one call, rather than by a series of
            // individual inserts and removes.
            _visibleBandsSource.ReInitialize(visibleBands);
        } 
        #endregion 

        #region Static methods

        /// <summary>
        /// Returns a Timescale object initialized from the xml string.
        /// </summary>
        /// <param name="xml">The xml serialized Timescale object.</param>
        public static Timescale FromXml(string xml)
        {
            return ProjectUtilities.PropValFromString<Timescale>(ProjectView.StorageProps.Info.Instance, 8, xml);
        }


        /// <summary>
        /// Returns an xml string representing the 'timescale' param.
        /// </summary>
        /// <param name="timescale">The Timescale object we want to serialize.</param>
        public static string ToXml(Timescale timescale)
        {
            return ProjectUtilities.PropValToXml<Timescale>(ProjectView.StorageProps.Info.Instance, 8, timescale);
        }
        #endregion

        #region ISupportInitialize Members


        /// <summary>
        /// _bands change notifications are batched between BeginInit and EndInit, so loading markup
        /// with many bands does not notify once per band.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            _isInitializing = true;
            _bands.BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            _isInitializing = false;
            _bands.EndUpdate();
        }
        #endregion

        #region SerializationInfo class

        /// <summary>
        /// Serializes a Timescale through reflection, but writes the get-only Bands collection as a
        /// list of TimescaleBand items.
        /// </summary>
        internal class SerializationInfo : ObjectSerializationInfo
        {
            public SerializationInfo()
            {
                _info = new ReflectionSerializationInfo(typeof(Timescale));
            }

            protected override IEnumerable<PropertySerializationInfo> GetSerializedProperties()
            {
                // We need to serialize the individual TimescaleBand objects instead of the Bands collection.
                List<PropertySerializationInfo> result = _info.SerializedProperties.ToList();
                // Bands has no setter, so it is marked as a get-only collection: items are added
                // into the existing collection instead of assigning it.
                PropertySerializationInfo bands = new PropertySerializationInfo(typeof(TimescaleBand), BANDS) { IsGetOnlyCollectionProperty = true };
                result.Add(bands);

                return result;
            }

            public override System.Collections.Generic.Dictionary<string, object> Serialize(object obj)
            {
                var serialized = _info.Serialize(obj);

                Timescale scale = (Timescale)obj;
                // An empty Bands collection is left out of the serialized dictionary entirely.
                if (scale.Bands.Count > 0)
                    serialized[BANDS] = scale.Bands;


                return serialized;
            }

            public override object Deserialize(System.Collections.Generic.Dictionary<string, object> values)
            {
                object bands;
                // The entry is removed before reflection deserialization so the get-only Bands is
                // not assigned. This mutates the caller's dictionary.
                if (values.TryGetValue(BANDS, out bands))
                    values.Remove(BANDS);

                Timescale scale = (Timescale)_info.Deserialize(values);

                // Each Add raises a collection change, which schedules a visible-band rebuild.
                if (null != bands)
                {
                    // An entry that is not a TimescaleBand throws InvalidCastException here.
                    foreach (TimescaleBand band in (System.Collections.IEnumerable)bands)
                        scale.Bands.Add(band);
                }

                return scale;
            }

            internal static ObjectSerializer GetSerializer()
            {
                // Both types must be registered: Timescale for its custom handling and
                // TimescaleBand for the individual band items.
                ObjectSerializer serializer = new ObjectSerializer(new AttributeValueParser());

                serializer.RegisterInfo(typeof(Timescale), new SerializationInfo());
                serializer.RegisterReflectionSerializationInfo(typeof(TimescaleBand));
                return serializer;
            }

            private ReflectionSerializationInfo _info;
            private const string BANDS = "Bands";
        }
        #endregion // SerializationInfo class
    }
}
