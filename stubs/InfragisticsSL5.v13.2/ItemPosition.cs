// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics.Controls.Primitives
{
	/// <summary>The position of an item along one axis: where it starts and how long it is.</summary>
	public struct ItemPosition : IEquatable<ItemPosition>
	{
		private readonly double _start;
		private readonly double _extent;

		public ItemPosition(double start, double extent)
		{
			_start = start;
			_extent = extent;
		}

		public double Start { get { return _start; } }

		public double Extent { get { return _extent; } }

		public double End { get { return _start + _extent; } }

		public bool Equals(ItemPosition other) { return _start == other._start && _extent == other._extent; }

		public override bool Equals(object obj) { return obj is ItemPosition && this.Equals((ItemPosition)obj); }

		public override int GetHashCode() { return _start.GetHashCode() ^ _extent.GetHashCode(); }

		public static bool operator ==(ItemPosition x, ItemPosition y) { return x.Equals(y); }

		public static bool operator !=(ItemPosition x, ItemPosition y) { return !x.Equals(y); }

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}+{1}", _start, _extent); }
	}
}
