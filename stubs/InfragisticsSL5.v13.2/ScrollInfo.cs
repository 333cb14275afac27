// Stand-in for Infragistics' shared base library (outside code): a scroll range and position.
using System;
using System.Windows.Automation;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// A scroll range (minimum, maximum, viewport) and position, with the small and large steps used by
	/// <see cref="Scroll(ScrollAmount)"/>. Raises <see cref="ScrollInfoChanged"/> when any of them changes.
	/// </summary>
	public class ScrollInfo
	{
		private double _minimum;
		private double _maximum;
		private double _viewport;
		private double _offset;
		private double _smallChange = 1;
		private double _largeChange = 10;

		public event EventHandler ScrollInfoChanged;

		public double Minimum
		{
			get { return _minimum; }
			set { this.Set(ref _minimum, value); }
		}

		public double Maximum
		{
			get { return _maximum; }
			set { this.Set(ref _maximum, value); }
		}

		public double Viewport
		{
			get { return _viewport; }
			set { this.Set(ref _viewport, value); }
		}

		public double SmallChange
		{
			get { return _smallChange; }
			set { this.Set(ref _smallChange, value); }
		}

		public double LargeChange
		{
			get { return _largeChange; }
			set { this.Set(ref _largeChange, value); }
		}

		/// <summary>The scroll position, kept between <see cref="Minimum"/> and <see cref="Maximum"/>.</summary>
		public double Offset
		{
			get { return _offset; }
			set { this.Set(ref _offset, Math.Max(_minimum, Math.Min(_maximum, value))); }
		}

		/// <summary>Initializes the range and position at once, raising one change.</summary>
		public void Initialize(double minimum, double maximum, double viewport, double offset)
		{
			_minimum = minimum;
			_maximum = Math.Max(minimum, maximum);
			_viewport = viewport;
			_offset = Math.Max(_minimum, Math.Min(_maximum, offset));
			this.OnChanged();
		}

		/// <summary>Moves the position by a small or large step.</summary>
		public void Scroll(ScrollAmount amount)
		{
			this.Scroll(amount, _offset);
		}

		/// <summary>Moves the position by a small or large step from the given position.</summary>
		public void Scroll(ScrollAmount amount, double preScrollValue)
		{
			double offset = preScrollValue;

			switch (amount)
			{
				case ScrollAmount.SmallIncrement:
					offset += _smallChange;
					break;
				case ScrollAmount.SmallDecrement:
					offset -= _smallChange;
					break;
				case ScrollAmount.LargeIncrement:
					offset += _largeChange;
					break;
				case ScrollAmount.LargeDecrement:
					offset -= _largeChange;
					break;
			}

			this.Offset = offset;
		}

		private void Set(ref double field, double value)
		{
			if (field == value)
				return;

			field = value;
			this.OnChanged();
		}

		protected virtual void OnChanged()
		{
			var handler = this.ScrollInfoChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
