// Stand-in for Infragistics' XamGrid (outside code).
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Controls.Grids
{
	public abstract partial class EditableColumn
	{
		/// <summary>How the editor is aligned in the cell.</summary>
		public HorizontalAlignment EditorHorizontalContentAlignment { get; set; } = HorizontalAlignment.Stretch;

		/// <summary>The converter between the cell value and the editor value.</summary>
		public IValueConverter EditorValueConverter { get; set; }

		public object EditorValueConverterParameter { get; set; }

		internal override object ConvertEditorValue(object value)
		{
			return this.EditorValueConverter == null ? value : this.EditorValueConverter.Convert(value, typeof(object), this.EditorValueConverterParameter, CultureInfo.CurrentCulture);
		}

		internal override object ConvertEditorValueBack(object value)
		{
			return this.EditorValueConverter == null ? value : this.EditorValueConverter.ConvertBack(value, this.DataType ?? typeof(object), this.EditorValueConverterParameter, CultureInfo.CurrentCulture);
		}
	}
}
