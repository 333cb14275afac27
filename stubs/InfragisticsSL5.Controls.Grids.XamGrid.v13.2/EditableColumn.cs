// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column whose cells can be edited.</summary>
	public abstract partial class EditableColumn : Column
	{
		public static readonly DependencyProperty EditorStyleProperty = DependencyProperty.Register("EditorStyle",
			typeof(Style), typeof(EditableColumn), new PropertyMetadata(null));

		public Style EditorStyle
		{
			get { return (Style)this.GetValue(EditorStyleProperty); }
			set { this.SetValue(EditorStyleProperty, value); }
		}

		public override bool IsEditable
		{
			get { return !this.IsReadOnly; }
		}
	}
}
