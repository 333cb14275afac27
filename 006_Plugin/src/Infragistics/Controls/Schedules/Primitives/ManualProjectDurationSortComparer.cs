/*
 * Orders ManualProjectDuration values first by ManualValueType. Text entries then compare by
 * case-insensitive ordinal string comparison. Value entries unwrap their durations and defer to
 * ProjectDurationSortComparer, which looks only at Duration. Any other shared type compares as
 * equal.
 */
using System;
using System.Collections.Generic;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Schedules.Primitives
{
	
	internal class ManualProjectDurationSortComparer : IComparer<ManualProjectDuration>
	{
		static IComparer<ProjectDuration> _comparer = ProjectDurationSortComparer.Instance;

		
		internal static readonly IComparer<ManualProjectDuration> Instance = new ManualProjectDurationSortComparer();

		private ManualProjectDurationSortComparer()
		{
		}

		#region IComparer<ManualProjectDuration> Members

		int IComparer<ManualProjectDuration>.Compare(ManualProjectDuration x, ManualProjectDuration y)
		{
			ManualValueType typeX = x.Type;
			ManualValueType typeY = y.Type;

			if (typeX != typeY)
				return typeX.CompareTo(typeY);

			if (typeX == ManualValueType.Text)
				return string.Compare(x.Text, y.Text, StringComparison.OrdinalIgnoreCase);
			else if (typeX == ManualValueType.Value)
				return _comparer.Compare(x.Value.Value, y.Value.Value);

			return 0;
		} 

		#endregion
	}
}
