// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	public abstract partial class CellBase
	{
		private Style _style;

		/// <summary>The style of the element showing the cell (null: the column's cell style).</summary>
		public Style Style
		{
			get { return _style; }
			set
			{
				_style = value;
				this.OnPropertyChanged("Style");

				if (this.Control != null)
				{
					if (value != null && value.TargetType.IsInstanceOfType(this.Control))
						this.Control.Style = value;
					else
						this.Control.ClearValue(FrameworkElement.StyleProperty);
				}
			}
		}
	}
}
