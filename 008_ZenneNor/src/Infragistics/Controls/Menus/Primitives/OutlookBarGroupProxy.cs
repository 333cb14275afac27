using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// An <see cref="OutlookBarGroup"/> as listed by the <see cref="NavigationPaneOptionsControl"/>: its order and its
	/// check (shown or hidden) are changed there and given back to the group when the dialog commits.
	/// </summary>
	public class OutlookBarGroupProxy : INotifyPropertyChanged
	{
		private bool _isSelected;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookBarGroupProxy"/> class, checked when the group is visible.
		/// </summary>
		/// <param name="group">The group it stands for.</param>
		public OutlookBarGroupProxy(OutlookBarGroup group)
		{
			Group = group;
			_isSelected = group.Visibility == Visibility.Visible;
		}

		/// <summary>
		/// Occurs when <see cref="IsSelected"/> changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets the group it stands for.
		/// </summary>
		public OutlookBarGroup Group { get; private set; }

		/// <summary>
		/// Gets the header of the group.
		/// </summary>
		public object Header
		{
			get { return Group.Header; }
		}

		/// <summary>
		/// Gets or sets whether the group will be shown.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value)
					return;
				_isSelected = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
			}
		}
	}
}
