using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Controls.Maps;
using Infragistics.Controls;
using Infragistics;

namespace Infragistics.Controls.Maps
{
	[DesignTimeVisible(false)]
	public abstract class ValueScale : Control, ILogicalObject
	{
		private ILogicalObject logicalParent;
		#region ILogicalObject Members

		
		public ILogicalObject LogicalParent
		{
			get
			{
				return this.logicalParent;
			}
			set
			{
				logicalParent = value;
				if (IsAutoRange && this.Layer != null)
				{
					this.DoAutoRange();
				}
			}
		}

		#endregion

		/// <summary>
		/// The map layer this scale is being used by.
		/// </summary>
		public MapLayer Layer
		{
			get { return this.LogicalParent as MapLayer; }
		}

		#region DependencyProperty definitions

		#region MinimumValue
		/// <summary>
		/// Identifies the <see cref="MinimumValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumValueProperty = DependencyProperty.Register("MinimumValue",
			typeof(double),
			typeof(ValueScale),
			new PropertyMetadata(0.0, OnMinimumValueChanged));


		/// <summary>
		/// Gets/sets the MinimumValue property.
		/// </summary>
		public virtual double MinimumValue
		{
			get
			{
				return (double)this.GetValue(ValueScale.MinimumValueProperty);
			}
			set
			{
				this.SetValue(ValueScale.MinimumValueProperty, value);
			}
		}


		protected virtual void OnMinimumValueChanged(DependencyPropertyChangedEventArgs e)
		{
			this.OnMapScaleChanged(new MapValueScaleChangedEventArgs());
		}

		protected static void OnMinimumValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d as ValueScale).ignoreMinimumValueChanged)
			{
				(d as ValueScale).OnMinimumValueChanged(e);
			}
		}
		protected bool ignoreMinimumValueChanged;
		#endregion //MinimumValue

		#region MaximumValue
		/// <summary>
		/// Identifies the <see cref="MaximumValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumValueProperty = DependencyProperty.Register("MaximumValue",
			typeof(double),
			typeof(ValueScale),
			new PropertyMetadata(1.0, OnMaximumValueChanged));


		/// <summary>
		/// Gets/sets the MaximumValue property.
		/// </summary>
		public virtual double MaximumValue
		{
			get
			{
				return (double)this.GetValue(ValueScale.MaximumValueProperty);
			}
			set
			{
				this.SetValue(ValueScale.MaximumValueProperty, value);
			}
		}


		protected virtual void OnMaximumValueChanged(DependencyPropertyChangedEventArgs e)
		{
			this.OnMapScaleChanged(new MapValueScaleChangedEventArgs());
		}

		protected static void OnMaximumValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d as ValueScale).ignoreMaximumValueChanged)
			{
				(d as ValueScale).OnMaximumValueChanged(e);
			}
		}
		protected bool ignoreMaximumValueChanged;
		#endregion //MaximumValue

		#region AutoRange
		/// <summary>
		/// Identifies the <see cref="AutoRange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange",
			typeof(bool),
			typeof(ValueScale),
			new PropertyMetadata(true, OnAutoRangeChanged));


		/// <summary>
		/// Gets/sets the AutoRange property.
		/// </summary>
		public bool IsAutoRange
		{
			get
			{
				return (bool)this.GetValue(ValueScale.AutoRangeProperty);
			}
			set
			{
				this.SetValue(ValueScale.AutoRangeProperty, value);
			}
		}


		protected virtual void OnAutoRangeChanged(DependencyPropertyChangedEventArgs e)
		{
			bool oldValue = (bool)e.OldValue;
			bool newValue = (bool)e.NewValue;

			if (!oldValue && newValue)
			{
				this.DoAutoRange();
			}
		}

		protected static void OnAutoRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ValueScale).OnAutoRangeChanged(e);
		}

		/// <summary>
		/// Recalculates auto-range.
		/// </summary>
		public abstract bool DoAutoRange();

		#endregion //AutoRange

		#region ValueStops
		/// <summary>
		/// Identifies the <see cref="ValueStops"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueStopsProperty = DependencyProperty.Register("ValueStops",
			typeof(DoubleCollection),
			typeof(ValueScale),
			new PropertyMetadata(null, (sender, e) =>
			{
				if (!(sender as ValueScale).ignoreValueStopsChanged)
				{
					(sender as ValueScale).OnValueStopsChanged(e);
				}
			}));


		/// <summary>
		/// Gets/sets the ValueStops property.
		/// </summary>
		public virtual DoubleCollection ValueStops
		{
			get
			{
				return this.GetValue(ValueScale.ValueStopsProperty) as DoubleCollection;
			}
			set
			{
				this.SetValue(ValueScale.ValueStopsProperty, value);
			}
		}


		protected virtual void OnValueStopsChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		protected bool ignoreValueStopsChanged;
		#endregion //ValueStops

		#region ValueStopCount
		/// <summary>
		/// Identifies the <see cref="ValueStopCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueStopCountProperty = DependencyProperty.Register("ValueStopCount",
			typeof(int),
			typeof(ValueScale),
			new PropertyMetadata(delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
			{
				(sender as ValueScale).OnValueStopCountChanged(e);
			}));


		/// <summary>
		/// Gets/sets the ValueStopCount property.
		/// </summary>
		public int ValueStopCount
		{
			get
			{
				return (int)this.GetValue(ValueScale.ValueStopCountProperty);
			}
			set
			{
				this.SetValue(ValueScale.ValueStopCountProperty, value);
			}
		}


		protected virtual void OnValueStopCountChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion //ValueStopCount


		#endregion //DependencyProperty definitions
		#region Events
		/// <summary>
        /// Occurs when the data scale changes.
		/// </summary>
		public event MapValueScaleChangedEventHandler ValueScaleChanged;

		/// <summary>
        /// Called when the data scale changes.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnMapScaleChanged(MapValueScaleChangedEventArgs e)
		{
			if (this.ValueScaleChanged != null)
				this.ValueScaleChanged(this, e);
		}
		#endregion Events

		internal abstract double GetUnscaledValue(double v);

		internal abstract double GetScaledValue(double v);

		internal abstract Brush GetScaledBrush(double v, Infragistics.BrushCollection brushes);
	}
}
