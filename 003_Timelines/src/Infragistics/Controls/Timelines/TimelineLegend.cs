/*
 * Builds the legend for a timeline: once the template supplies the items panel and a timeline is
 * set, ArrangeElements rebuilds one LegendItem per visible series from scratch. It runs when the
 * template is applied and whenever LegendItemStyle changes; a legend that is not visible, or lacks
 * a timeline or the panel, is left as it is. Each item takes the series brushes, a style chosen
 * from the series before the legend, and the series title or a numbered fallback.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents the Timeline Legend.
	/// </summary>
	[TemplatePart(Name = LegendItemsAreaName, Type = typeof(Panel))]
	[StyleTypedProperty(Property = "TitleStyle", StyleTargetType = typeof(Title))]
	[StyleTypedProperty(Property = "LegendItemStyle", StyleTargetType = typeof(LegendItem))]
	[System.ComponentModel.DesignTimeVisible(false)]
	public class TimelineLegend : Control
	{
		#region Members

		/// <summary>
		/// Name of the template part that receives the legend items; if it is not a Panel, the
		/// legend stays empty.
		/// </summary>
		private const string LegendItemsAreaName = "LegendItemsArea";

		private Panel _legendItemsArea;
		private XamTimeline _timeline;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Constructor for TimelineLegend
		/// </summary>
		public TimelineLegend()
		{
			// The default look comes from the style keyed to TimelineLegend.
			this.DefaultStyleKey = typeof(TimelineLegend);
		}

		#endregion // Constructor

		#region Properties

		#region Title

		/// <summary>
		/// Dependency property for the title of the legend
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object),
			typeof(TimelineLegend), new PropertyMetadata(null, OnTitlePropertyChanged));

		private static void OnTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Gets or sets the Title property.
		/// </summary>
		public object Title
		{
			get
			{
				return this.GetValue(TitleProperty);
			}
			set
			{
				this.SetValue(TitleProperty, value);
			}
		}
		#endregion // Title

		#region TitleStyle

		/// <summary>
		/// Identifies the <see cref="TitleStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register("TitleStyle", typeof(Style),
			typeof(TimelineLegend), null);

		/// <summary>
		/// Gets or sets The <see cref="Style"/>  of the title of the legend.
		/// </summary>
		public Style TitleStyle
		{
			get
			{
				return this.GetValue(TitleStyleProperty) as Style;
			}
			set
			{
				this.SetValue(TitleStyleProperty, value);
			}
		}
		#endregion // TitleStyle

		#region LegendItemStyle

		/// <summary>
		/// Identifies the <see cref="LegendItemStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LegendItemStyleProperty = DependencyProperty.Register(
			"LegendItemStyle", typeof(Style), typeof(TimelineLegend), new PropertyMetadata(OnLegendItemStylePropertyChanged));

		/// <summary>
		/// Gets or sets The <see cref="Style"/> of child LegendItem objects.
		/// </summary>
		public Style LegendItemStyle
		{
			get
			{
				return (Style)this.GetValue(LegendItemStyleProperty);
			}
			set
			{
				this.SetValue(LegendItemStyleProperty, value);
			}
		}

		/// <summary>
		/// Any style change rebuilds all items, since the style is applied only when an item is
		/// created.
		/// </summary>
		private static void OnLegendItemStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TimelineLegend legend = d as TimelineLegend;
			legend.OnLegendItemStylePropertyChanged(e);
		}

		private void OnLegendItemStylePropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			this.ArrangeElements();
		}

		#endregion //LegendItemStyle
		#endregion Properties

		#region Methods

		#region Public Methods

		#region OnApplyTemplate

		/// <summary>
		/// Called when the template has been applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A part that is not found or is not a Panel gives null, which makes ArrangeElements
			// return without doing anything.
			this.LegendItemsArea = this.GetTemplateChild(LegendItemsAreaName) as Panel;

			this.ArrangeElements();
		}
		#endregion //OnApplyTemplate

		#endregion //Public Methods

		#region Private Methods

		#region LegendItemsArea

		private Panel LegendItemsArea
		{
			get { return _legendItemsArea; }
			set { _legendItemsArea = value; }
		}

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}
		#endregion // LegendItemsArea

		#region ArrangeElements

		internal void ArrangeElements()
		{
			// don't arrange anything if the legend is not visible
			if (this.Visibility != Visibility.Visible)
			{
				// A hidden legend keeps its previous items; they are rebuilt only on a later call
				// made while it is visible.
				return;
			}

			if (this.Timeline == null || this.LegendItemsArea == null)
			{
				return;
			}

			// all previously created legend items should be removed
			LegendItemsArea.Children.Clear();

			// Items are recreated rather than updated, so none keep state between calls; i counts
			// all series, hidden ones included.
			for (int i = 0; i < this.Timeline.Series.Count; i++)
			{
				TimelineSeries series = this.Timeline.Series[i];

                if (series.Visibility != Visibility.Visible)
                {
                    continue;
                }

				LegendItem legendItem = new LegendItem();
				
				// Null brushes are not copied, so the item keeps whatever Fill and Stroke its
				// style gives.
				if (series.Fill != null)
				{
					legendItem.Fill = series.Fill;
				}

				if (series.Stroke != null)
				{
					legendItem.Stroke = series.Stroke;
				}

				// A series' own LegendItemStyle wins over the legend's; with neither, the item
				// keeps its default style.
				if (series.LegendItemStyle != null)
				{
					legendItem.Style = series.LegendItemStyle;
				}
				else if (this.LegendItemStyle != null)
				{
					legendItem.Style = this.LegendItemStyle;
				}

				object title = series.Title;

				if (title == null)
				{
					// A null or empty-string title falls back to the resource string for "Series"
					// followed by the series index. Because hidden series still count, a hidden
					// first series leaves the visible second one numbered 1.
					title = SR.GetString("Series") + i;
				}
				else
				{
					string strTitle = title as string;
					if (strTitle != null && strTitle.Length == 0)
					{
						title = SR.GetString("Series") + i;
					}
				}

				legendItem.Content = title;
				LegendItemsArea.Children.Add(legendItem);
			}
		}
		#endregion //ArrangeElements

		#endregion //Private Methods
		#endregion //Methods
	}
}
