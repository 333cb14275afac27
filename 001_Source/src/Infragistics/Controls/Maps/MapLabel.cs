/*
 * MapLabel holds a label's text block, its shadow copy and the layout data used to place it: its
 * scaled value, center and row. LabelTextBlock hosts a TextBlock as its content and keeps a link
 * back to the MapLabel it belongs to.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace Infragistics.Controls.Maps
{
	#region MapLabel ...

	internal class MapLabel
	{
		public LabelTextBlock TextBlock { get; set; }
		public LabelTextBlock ShadowTextBlock { get; set; }

		public double ScaledValue { get; set; }

		/// <summary>
		/// Reads ActualWidth and ActualHeight of the inner TextBlock, so the size is zero until
		/// layout has run.
		/// </summary>
		public Size Size
		{
			get
			{
				TextBlock tb = TextBlock.TextBlock;
				return new Size(tb.ActualWidth, tb.ActualHeight);
			}
		}

		public double Center { get; set; }
		public int Row { get; set; }
	}

	internal class LabelTextBlock : ContentControl
	{
		public LabelTextBlock(MapLabel l, TextBlock tb)
		{
			this.Label = l;
			this.TextBlock = tb;
			// The TextBlock becomes the control's content so it is displayed inside it.
			this.Content = this.TextBlock;
		}

		private MapLabel _label;

		internal MapLabel Label
		{
			get { return this._label; }
			set { this._label = value; }
		}

		private TextBlock _textBlock;

		internal TextBlock TextBlock
		{
			get { return this._textBlock; }
			set { this._textBlock = value; }
		}
	}

	#endregion
}
