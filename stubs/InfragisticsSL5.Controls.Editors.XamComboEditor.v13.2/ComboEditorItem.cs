// Stand-in for Infragistics' XamComboEditor (outside code): an item of a combo editor wrapping one data item.
using System.ComponentModel;

namespace Infragistics.Controls.Editors
{
	/// <summary>An item of a <see cref="XamComboEditor"/>: its data item and whether it is selected.</summary>
	public class ComboEditorItem : INotifyPropertyChanged
	{
		private bool isSelected;

		internal ComboEditorItem(XamComboEditor owner, object data)
		{
			Owner = owner;
			Data = data;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		internal XamComboEditor Owner { get; private set; }

		/// <summary>Gets the data item.</summary>
		public object Data { get; private set; }

		/// <summary>Gets or sets whether the item is selected (kept in step with the editor's SelectedItems).</summary>
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected == value)
					return;
				isSelected = value;
				Owner.OnItemSelectionChanged(this);
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
			}
		}
	}
}
