/*
 * Orders ManualDateTime values first by ManualValueType. Text entries then compare by
 * case-insensitive ordinal string comparison, and Value entries by the nullable date, where
 * Comparer<DateTime?>.Default puts null first. Any other shared type compares equal. Instance is
 * the single shared comparer.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules.Primitives
{
	
	internal class ManualDateTimeSortComparer : IComparer<ManualDateTime>
	{
		static IComparer<DateTime?> _comparer = Comparer<DateTime?>.Default;

		
		internal static readonly IComparer<ManualDateTime> Instance = new ManualDateTimeSortComparer();

		
		private ManualDateTimeSortComparer()
		{
		}

		#region IComparer<ManualDateTime> Members

		int IComparer<ManualDateTime>.Compare(ManualDateTime x, ManualDateTime y)
		{
			ManualValueType typeX = x.Type;
			ManualValueType typeY = y.Type;

			if (typeX != typeY)
				return typeX.CompareTo(typeY);

			if (typeX == ManualValueType.Text)
				return string.Compare(x.Text, y.Text, StringComparison.OrdinalIgnoreCase);
			else if (typeX == ManualValueType.Value)
				return _comparer.Compare(x.Value, y.Value);

			return 0;
		} 

		#endregion
	}
}
