/*
 * Base for objects that supply indent level and expansion state for one data item to a cell's
 * indent panel. Setting DataItem to a different reference calls OnDataItemChanged and then raises
 * a change on "Version", which listeners use as a cue to re-measure.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal abstract class ExpandableColumnInfoProvider : PropertyChangeNotifierExtended
	{
		object _dataItem;

		protected internal abstract bool IsExpanded { get; set; }
		protected internal abstract bool IsExpansionIndicatorVisible { get; }

		protected ExpandableColumnInfoProvider()
		{
		}
		
		public object DataItem
		{
			get
			{
				return this._dataItem;
			}
			set
			{
				if (value != this._dataItem)
				{
					var oldValue = this._dataItem;

					this._dataItem = value;

					this.OnDataItemChanged(oldValue, value);


					DirtyState();
				}
			}
		}

		protected void DirtyState()
		{
			OnPropertyChanged("Version");
		}

		protected internal abstract int GetIndentLevel();
		protected abstract void OnDataItemChanged(object oldValue, object newValue);
	}

}
