using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>
	/// One TextBlock per provider is reused for display.
	/// </summary>
	internal abstract class TextBlockColumnContentProvider : ColumnContentProviderBase
	{
		private TextBlock _tb;
		private bool _bindingSet;

		internal TextBlockColumnContentProvider()
		{
			this._tb = new TextBlock();
		}

		public override void AdjustDisplayElement(Cell cell)
		{
			base.AdjustDisplayElement(cell);

			// Once any binding is in place, ResolveBinding is not called again. A non-null binding
			// passed to ResolveDisplayElement still replaces it.
			if (!this._bindingSet)
			{
				Binding binding = this.ResolveBinding(cell);

				if (null != binding)
				{
					this._tb.SetBinding(TextBlock.TextProperty, binding);
					this._bindingSet = true;
				}
			}
		}

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			this.InitializeTextBlock(this._tb, cell);

			if (null != cellBinding)
			{
				this._tb.SetBinding(TextBlock.TextProperty, cellBinding);
				this._bindingSet = true;
			}

			return this._tb;
		}

		/// <summary>
		/// Called to initialize the properties of the textblock
		/// </summary>
		/// <param name="tb">The textblock to initialize</param>
		/// <param name="cell">The cell that the textblock is for</param>
		protected virtual void InitializeTextBlock(TextBlock tb, Cell cell)
		{
		}
	} 
}
