/*
 * Renders an expandable text cell by wrapping the base TextBlock in a private IndentPanel, which
 * shifts the text right by one indicator width per indent level and draws an ExpansionIndicator
 * just left of it. The cell is edited with a plain TextBox. Indent and expansion state come from
 * one ExpandableColumnInfoProvider per content provider, made by the column's ProviderCreator. The
 * panel points that provider at the current row's data item whenever the cell is resolved or
 * adjusted, and clears it on reset. A "Version" change makes the panel re-measure, and toggling
 * the indicator writes IsExpanded back to the provider.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ExpandableTextColumnContentProvider : TextBlockColumnContentProvider
	{
		TextBox _textBox;
		IndentPanel _panel;

		#region Constructor
		internal ExpandableTextColumnContentProvider()
		{
		}
		#endregion //Constructor

		#region Base Class Overrides

		#region InitializeTextBlock

		protected override void InitializeTextBlock(TextBlock tb, Cell cell)
		{
			var column = (ExpandableTextColumn)cell.Column;
			tb.Style = column.TextBlockStyle;
		} 
		#endregion //InitializeTextBlock

		#region AdjustDisplayElement

		public override void AdjustDisplayElement(Cell cell)
		{
			base.AdjustDisplayElement(cell);

			// Recycled cells keep their panel, so the new row's data item is pushed to the
			// provider here.
			if (null != _panel)
				_panel.DataItem = cell.Row.Data;
		}

		#endregion //AdjustDisplayElement	
    
		#region FocusEditor

		protected internal override void FocusEditor()
		{
			if (null != _textBox)
				_textBox.Focus();
		}		 
		#endregion //FocusEditor	
    
		#region EditorRemoved

		public override void EditorRemoved()
		{
			if (null != _textBox)
			{
				TextBox textBox = _textBox;
				_textBox = null;

				// Unhooking the handlers and clearing the Text binding detaches the TextBox from
				// the edited cell. Because the field is now null, a later edit builds a fresh
				// TextBox.
				textBox.GotFocus -= OnTextBoxGotFocus;
				textBox.TextChanged -= OnTextChanged;
				textBox.ClearValue(TextBox.TextProperty);
			}
		} 

		#endregion //EditorRemoved

		#region RemovePaddingDuringEditing

		public override bool RemovePaddingDuringEditing
		{
			get { return true; }
		} 
		#endregion //RemovePaddingDuringEditing

		#region ResetContent

		public override void ResetContent()
		{
			// Drops the data item so the provider no longer tracks a row the cell has left.
			if (null != _panel)
				_panel.DataItem = null;

			base.ResetContent();
		}

		#endregion //ResetContent	
    
		#region ResolveDisplayElement

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			FrameworkElement fe = base.ResolveDisplayElement(cell, cellBinding);

			ExpandableTextColumn column = (ExpandableTextColumn)cell.Column;

			// The panel and its info provider are created once and reused for every row this
			// content provider displays.
			if (null == _panel)
				_panel = new IndentPanel(column.ProviderCreator != null ? column.ProviderCreator() : null);

			_panel.IndicatorStyle = column.ExpansionIndicatorStyle;
			_panel.DisplayElement = fe;
			// Set last, so that when the item changes the provider's Version notice arrives after
			// the display element and indicator style are in place.
			_panel.DataItem = cell.Row.Data;

			return _panel;
		}
		#endregion //ResolveDisplayElement

		#region ResolveEditorControl
		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			if (null == _textBox)
			{
				_textBox = new TextBox();
				_textBox.GotFocus += new RoutedEventHandler(OnTextBoxGotFocus);
				_textBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(OnTextChanged);
			}

			ColumnContentProviderBase.SetControlStyle(_textBox, cell.EditorStyleResolved);
			_textBox.SetBinding(TextBox.TextProperty, editorBinding);

			return _textBox;
		} 
		#endregion //ResolveEditorControl

		#region ResolveValueFromEditor
		public override object ResolveValueFromEditor(Cell cell)
		{
			// Null when no editor has been built or when it was removed.
			object result = null;
			if (_textBox != null)
			{
				return _textBox.Text;
			}

			return result;
		} 
		#endregion //ResolveValueFromEditor

		#endregion //Base Class Overrides

		#region Event Handlers

		void OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			this.NotifyEditorValueChanged(_textBox.Text);
		}

		void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			_textBox.SelectAll();
		}
		#endregion //Event Handlers
	
		#region IndentPanel Class

		/// <summary>
		/// Lays out two children: the ExpansionIndicator, created lazily on the first measure, and
		/// the display element. It listens to the info provider for Version changes. It keeps a
		/// private IndicatorIsExpanded property two-way bound to the indicator, so a click on the
		/// indicator reaches the provider.
		/// </summary>
		private class IndentPanel : Panel
			, IPropertyChangeListener
			, ITypedPropertyChangeListener<object, string>
		{
			#region Private Variables

			private ExpandableColumnInfoProvider _infoProvider;

			private FrameworkElement _displayElement;
			private ExpansionIndicator _expansionIndicator;
			private Style _indicatorStyle;

			#endregion //Private Variables	
    
			#region PRIVATE PROPERTIES

			#region DisplayElement

			internal FrameworkElement DisplayElement
			{
				get
				{
					return _displayElement;
				}
				set
				{
					if (value != _displayElement)
					{
						if (null != _displayElement)
							this.Children.Remove(_displayElement);

						_displayElement = value;

						if (null != _displayElement)
							this.Children.Add(_displayElement);
					}
				}
			}

			#endregion //DisplayElement

			#region IndicatorStyle

			internal Style IndicatorStyle
			{
				get
				{
					return _indicatorStyle;
				}
				set
				{
					if (value != _indicatorStyle)
					{
						_indicatorStyle = value;
						this.InvalidateMeasure();
					}
				}
			}

			#endregion //IndicatorStyle	
    
			#region DataItem

			internal object DataItem
			{
				get
				{ 
					if (null != _infoProvider)
						return _infoProvider.DataItem;

					return null; 
				}
				set
				{
					if (null != _infoProvider)
						_infoProvider.DataItem = value;
				}
			}

			#endregion //DataItem

			#region IndentLevel

			private int IndentLevel
			{
				get
				{
					// No provider means level 0, where the indicator sits left of the panel and
					// the text starts at x = 0.
					if (null == _infoProvider)
						return 0;
					
					return _infoProvider.GetIndentLevel();
				}
			} 

			#endregion //IndentLevel	
    
			#endregion //PRIVATE PROPERTIES

			#region PRIVATE STATIC PROPERTIES

			#region IndicatorIsExpandedProperty

			/// <summary>
			/// Defaults to true, matching the expanded state MeasureOverride assumes when there is
			/// no provider.
			/// </summary>
			private static readonly DependencyProperty IndicatorIsExpandedProperty =
				DependencyPropertyUtilities.Register("IndicatorIsExpanded",
					typeof(bool), typeof(IndentPanel),
						DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, new PropertyChangedCallback(OnIndicatorIsExpandedChanged))
					);

			internal static void OnIndicatorIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
			{
				IndentPanel panel = (IndentPanel)d;

				ExpandableColumnInfoProvider infoProvider = panel._infoProvider;
				if (null != infoProvider)
				{
					// Pushes a toggle from the indicator to the provider, then re-measures so the
					// layout follows the new state.
					infoProvider.IsExpanded = (bool)e.NewValue;

					panel.InvalidateMeasure();
				}
			}

			internal bool IndicatorIsExpanded
			{
				get { return (bool)this.GetValue(IndicatorIsExpandedProperty); }
				set { this.SetValue(IndicatorIsExpandedProperty, value); }
			}

			#endregion //IndicatorIsExpandedProperty
    
			#endregion //PRIVATE STATIC PROPERTIES
  
			#region CONSTRUCTOR

			internal IndentPanel(ExpandableColumnInfoProvider infoProvider)
			{
				this.MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLeftButtonDown);
				this.MouseLeftButtonUp += new MouseButtonEventHandler(OnMouseLeftButtonUp);

				// The panel registers itself with the provider through ScheduleUtilities as a
				// listener; the Version handler below depends on this.
				ScheduleUtilities.ManageListenerHelper(ref this._infoProvider, infoProvider, this, false);
			}

			#endregion //CONSTRUCTOR	
    
			#region PRIVATE METHODS

			#region OnMouseLeftButtonDown
			private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
			{
				// Presses whose source lies inside the indicator are marked handled, so they do
				// not travel further up the route to the grid cell.
				if (_expansionIndicator == Infragistics.Controls.PresentationUtilities.GetVisualAncestor<ExpansionIndicator>(e.OriginalSource as DependencyObject, null, this))
				{
					e.Handled = true;
				}
			} 
			#endregion //OnMouseLeftButtonDown

			#region OnMouseLeftButtonUp
			private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
			{
				if (_expansionIndicator == Infragistics.Controls.PresentationUtilities.GetVisualAncestor<ExpansionIndicator>(e.OriginalSource as DependencyObject, null, this))
				{
					e.Handled = true;
				}
			} 
			#endregion //OnMouseLeftButtonUp
    
			#endregion //PRIVATE METHODS

			#region Base Class Overrides

			#region ArrangeOverride
			protected override Size ArrangeOverride(Size finalSize)
			{
				// Relies on MeasureOverride having already created _expansionIndicator. With a
				// 16-wide indicator at level 2, indentAmount is 32, the indicator gets x 16 to 32
				// and the text gets x 32 to the right edge. At level 0 the indicator lands at x
				// -16, outside the panel.
				Rect finalRect = new Rect(0, 0, finalSize.Width, finalSize.Height);

				int indentLevel = this.IndentLevel;
				Size sz = _expansionIndicator.DesiredSize;
				double indentAmount = sz.Width * indentLevel;

				Rect rect = new Rect(indentAmount - sz.Width, 0, sz.Width, finalSize.Height);
				_expansionIndicator.Arrange(rect);
				// Unioning the child rects means a negative indicator offset widens the reported
				// size.
				finalRect.Union(rect);

				if (null != _displayElement)
				{
					rect = new Rect(indentAmount, 0, Math.Max(finalSize.Width - indentAmount, 0), finalSize.Height);

					_displayElement.Arrange(rect);
					finalRect.Union(rect);
				}

				return new Size(finalRect.Width, finalRect.Height);
			} 

			#endregion //ArrangeOverride

			#region MeasureOverride
			protected override Size MeasureOverride(Size availableSize)
			{
				// Without a provider the indicator counts as expanded but is collapsed out of
				// view.
				bool isExpanded = null == _infoProvider || _infoProvider.IsExpanded;
				bool isVisible = null != _infoProvider && _infoProvider.IsExpansionIndicatorVisible;

				if (null == _expansionIndicator)
				{
					_expansionIndicator = new ExpansionIndicator();
					_expansionIndicator.IsExpanded = isExpanded;
					ColumnContentProviderBase.SetControlStyle(_expansionIndicator, _indicatorStyle);
					// Created here because arrange needs the indicator's desired size. The two-way
					// binding feeds indicator clicks back through IndicatorIsExpanded.
					this.SetBinding(IndicatorIsExpandedProperty, new Binding("IsExpanded") { Source = _expansionIndicator, Mode = BindingMode.TwoWay });
					this.Children.Add(_expansionIndicator);
				}

				_expansionIndicator.SetValue(ExpansionIndicator.IndicatorVisibilityProperty, isVisible ? KnownBoxes.VisibilityVisibleBox : KnownBoxes.VisibilityCollapsedBox);
				// Re-syncing from the provider on every measure keeps the indicator correct after
				// the data item changes.
				_expansionIndicator.SetValue(ExpansionIndicator.IsExpandedProperty, KnownBoxes.FromValue(isExpanded));
				_expansionIndicator.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				Size expandIndicatorSize = _expansionIndicator.DesiredSize;

				// Example: a 16x16 indicator at level 2 reserves 32. With 200 available, the text
				// is measured at 168, and a 100x20 text yields 132x20.
				Size totalSize = new Size(expandIndicatorSize.Width * this.IndentLevel, expandIndicatorSize.Height);

				availableSize.Width = Math.Max(availableSize.Width - totalSize.Width, 0);

				if (null != _displayElement)
				{
					_displayElement.Measure(availableSize);
					Size docSize = _displayElement.DesiredSize;
					totalSize.Width += docSize.Width;
					totalSize.Height = Math.Max(docSize.Height, totalSize.Height);
				}

				return totalSize;
			} 
			#endregion //MeasureOverride
    
			#endregion //Base Class Overrides	
    
			#region Interface Implementations
			void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
			{
				if (dataItem == _infoProvider
					&& property == "Version")
				{
					// Call InvalidateMeasure to have the indent level re-evaluated. Currently the indent
					// level does not get re-evaluated once it has been retrieved.
					// 
					this.InvalidateMeasure();
				}
			} 
			#endregion //Interface Implementations	
		}
		#endregion //IndentPanel Class
	}
}
