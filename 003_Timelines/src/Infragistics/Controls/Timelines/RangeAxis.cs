using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Defines an axis used to display a range of values and controls how those values are displayed along the y axis of
    /// the <see cref="XamTimeline"/> control.
    /// </summary>
    [StyleTypedProperty(Property = "MinorTickMarkStyle", StyleTargetType = typeof(Mark))]
    [StyleTypedProperty(Property = "PaneStyle", StyleTargetType = typeof(Mark))]
    [StyleTypedProperty(Property = "LabelStyle", StyleTargetType = typeof(AxisLabel))]
    [StyleTypedProperty(Property = "AxisPaneStyle", StyleTargetType = typeof(AxisPane))]
    [StyleTypedProperty(Property = "MajorTickMarkStyle", StyleTargetType = typeof(Mark))]
    public abstract class RangeAxis : Control
    {
        /// <summary>
        /// Identifies the <see cref="ShowMajorTickMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMajorTickMarksProperty = DependencyProperty.Register(
            "ShowMajorTickMarks",
            typeof(bool),
            typeof(RangeAxis),
            new PropertyMetadata(true, OnShowMajorTickMarksChanged));

        /// <summary>
        /// Identifies the <see cref="MajorTickMarkStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorTickMarkStyleProperty = DependencyProperty.Register(
            "MajorTickMarkStyle",
            typeof(Style),
            typeof(RangeAxis),
            new PropertyMetadata(null, OnMajorTickMarkStyleChanged));

        /// <summary>
        /// Identifies the <see cref="ShowMinorTickMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMinorTickMarksProperty = DependencyProperty.Register(
            "ShowMinorTickMarks",
            typeof(bool),
            typeof(RangeAxis),
            new PropertyMetadata(false, OnShowMinorTickMarksChanged));

        /// <summary>
        /// Identifies the <see cref="MinorTickMarkStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorTickMarkStyleProperty = DependencyProperty.Register(
            "MinorTickMarkStyle",
            typeof(Style),
            typeof(RangeAxis),
            new PropertyMetadata(null, OnMinorTickMarkStyleChanged));

        /// <summary>
        /// Identifies the <see cref="AxisPaneStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisPaneStyleProperty = DependencyProperty.Register(
            "AxisPaneStyle", typeof(Style), typeof(RangeAxis),
            new PropertyMetadata(null, OnAxisPaneStyleChanged));

        /// <summary>
        /// Identifies the <see cref="ShowLabels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register(
            "ShowLabels",
            typeof(bool),
            typeof(RangeAxis),
            new PropertyMetadata(true, OnShowLabelsChanged));

        /// <summary>
        /// Identifies the <see cref="LabelStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelStyleProperty = DependencyProperty.Register(
            "LabelStyle",
            typeof(Style),
            typeof(RangeAxis),
            new PropertyMetadata(null, OnLabelStyleChanged));

        /// <summary>
        /// Identifies the <see cref="PaneStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaneStyleProperty = DependencyProperty.Register(
            "PaneStyle",
            typeof(Style),
            typeof(RangeAxis),
            new PropertyMetadata(null, OnPaneStyleChanged));

        /// <summary>
        /// This must match the name of the AxisPane part in the control template. Otherwise
        /// OnApplyTemplate finds no pane.
        /// </summary>
        private const string AxisPaneElementName = "AxisPaneElement";

        private XamTimeline _timeline;
        private AxisPane _axisPane;
        private System.Collections.Generic.List<EventEntry> _visibleEntries;
        /// <summary>
        /// Must be greater than 0 for IsValid to hold.
        /// </summary>
        private double _sizeInPixels;

        /// <summary>
        /// Gets the transformed unit used to separate the labels and tick marks for the <see cref="RangeAxis"/>.
        /// </summary>
        public abstract double ActualUnit { get; protected internal set; }

        /// <summary>
        /// IsValid requires WindowMinimum to be strictly less than WindowMaximum.
        /// </summary>
        internal abstract double WindowMinimum { get; set; }

        internal abstract double WindowMaximum { get; set; }

        internal abstract DataType DataType { get; }

        internal abstract void ArrangeElements();

        /// <summary>
        /// The argument is a spacing taken from a tick style's Unit or derived from ActualUnit.
        /// </summary>
        internal abstract System.Collections.Generic.IEnumerable<double> GetIntervals(double interval);

        /// <summary>
        /// Returns the pixel value of the specified position.
        /// </summary>
        /// <param name="pixelPosition">The value along the control used to determine the <see cref="RangeAxis"/> position.</param>
        /// <returns>The pixel value of the position specified.</returns>
        public abstract double GetPixelValue(double pixelPosition);

        /// <summary>
        /// Returns the window based pixel value of the specified position.
        /// </summary>
        /// <param name="pixelPosition">The value along the control used to determine the <see cref="RangeAxis"/> position.</param>
        /// <returns>The window based pixel value of the position specified.</returns>
        public abstract double GetWindowBasedPixelValue(double pixelPosition);

        /// <summary>
        /// Returns the pixel position according to the value specified.
        /// </summary>
        /// <param name="valuePosition">A value of the range between <see cref="DateRangeAxis.WindowStart"/> and <see cref="DateRangeAxis.WindowEnd"/>.</param>
        /// <returns>The pixel position according to the value.</returns>
        public abstract double GetPosition(double valuePosition);

        /// <summary>
        /// Returns the window based pixel position according to the value specified.
        /// </summary>
        /// <param name="valuePosition">A value of the range between <see cref="DateRangeAxis.WindowStart"/> and <see cref="DateRangeAxis.WindowEnd"/>.</param>
        /// <returns>The pixel position according to the value.</returns>
        public abstract double GetWindowBasedPosition(double valuePosition);

        /// <summary>
        /// Gets or sets whether or not an axis has major tickmarks along its length. Default is true for <see cref="DateRangeAxis"/> or <see cref="NumericRangeAxis"/> and false for <see cref="EnumRangeAxis"/> .
        /// </summary>
        /// <value>
        /// Default value is true for date or numeric axis.
        /// Default value is false for enum axis.
        /// </value>
        /// <remarks>Major tick marks are the longer marks on the axis that, positioned by default mid label, separate
        /// the points at which labels and possibly minor tick marks may reside.
        /// </remarks>
        public bool ShowMajorTickMarks
        {
            get { return (bool)this.GetValue(RangeAxis.ShowMajorTickMarksProperty); }
            set { this.SetValue(RangeAxis.ShowMajorTickMarksProperty, value); }
        }

        private static void OnShowMajorTickMarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis i = (RangeAxis)d;
            i.OnShowMajorTickMarksChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Tick visibility and style changes only redraw tick marks; labels are left as they are.
        /// </summary>
        private void OnShowMajorTickMarksChanged(bool oldValue, bool newValue)
        {
            // ControlTemplate may not of been applied yet.
            if (this.AxisPane != null) this.AxisPane.DrawTickMarks();
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> applied to the major tick marks.
        /// </summary>
        /// <value>
        /// The <see cref="Style"/> applied to the explicit <see cref="RangeAxis"/>.
        /// The default is null for each type of the <see cref="RangeAxis"/>.
        /// </value>
        public Style MajorTickMarkStyle
        {
            get { return (Style)this.GetValue(RangeAxis.MajorTickMarkStyleProperty); }
            set { this.SetValue(RangeAxis.MajorTickMarkStyleProperty, value); }
        }

        private static void OnMajorTickMarkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis i = (RangeAxis)d;
            i.OnMajorTickMarkStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnMajorTickMarkStyleChanged(Style oldValue, Style newValue)
        {
            // ControlTemplate may not of been applied yet.
            if (this.AxisPane != null) this.AxisPane.DrawTickMarks();
        }
        
        /// <summary>
        /// Gets or sets whether or not an axis has minor tickmarks along its length. Default is false.
        /// </summary>
        /// <value>
        /// True if the axis has minor tickmarks along its length; otherwise false. Default is false.
        /// </value>
        /// <remarks>Minor tick marks are the shorter marks on the axis that, positioned by default in between two major tick marks, separate
        /// the points at which labels and possibly minor tick marks may reside.
        /// </remarks>
        /// <remarks>By default minor ticks will be half the width of the major ticks and will be centered between major ticks.
        /// </remarks>
        public bool ShowMinorTickMarks
        {
            get { return (bool)this.GetValue(RangeAxis.ShowMinorTickMarksProperty); }
            set { this.SetValue(RangeAxis.ShowMinorTickMarksProperty, value); }
        }

        private static void OnShowMinorTickMarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis i = (RangeAxis)d;
            i.OnShowMinorTickMarksChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnShowMinorTickMarksChanged(bool oldValue, bool newValue)
        {
            // ControlTemplate may not of been applied yet.
            if (this.AxisPane != null) this.AxisPane.DrawTickMarks();
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> applied to the minor tick marks.
        /// </summary>
        /// <value>
        /// The <see cref="Style"/> applied to the explicit <see cref="RangeAxis"/>.
        /// The default is null for each type of the <see cref="RangeAxis"/>.
        /// </value>
        public Style MinorTickMarkStyle
        {
            get { return (Style)this.GetValue(RangeAxis.MinorTickMarkStyleProperty); }
            set { this.SetValue(RangeAxis.MinorTickMarkStyleProperty, value); }
        }

        private static void OnMinorTickMarkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis i = (RangeAxis)d;
            i.OnMinorTickMarkStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnMinorTickMarkStyleChanged(Style oldValue, Style newValue)
        {
            // ControlTemplate may not of been applied yet.
            if (this.AxisPane != null) this.AxisPane.DrawTickMarks();
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to be applied to the <see cref="AxisPane"/>
        /// </summary>
        /// <value>
        /// The <see cref="Style"/> designated to the explicit <see cref="RangeAxis"/>.
        /// The default is null for each type of the <see cref="RangeAxis"/>.
        /// </value>
        public Style AxisPaneStyle
        {
            get { return (Style)this.GetValue(RangeAxis.AxisPaneStyleProperty); }
            set { this.SetValue(RangeAxis.AxisPaneStyleProperty, value); }
        }

        private static void OnAxisPaneStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis source = (RangeAxis)d;
            source.OnAxisPaneStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnAxisPaneStyleChanged(Style oldValue, Style newValue)
        {
            // ControlTemplate may not of been applied yet.
            if (this.AxisPane != null)
            {
                // Set the style or local value depending on if there is a style or not
                if (newValue != null)
                    this.AxisPane.Style = newValue;
                else
                    this.AxisPane.ClearValue(FrameworkElement.StyleProperty);
            }
        }

        /// <summary>
        /// Gets or sets whether or not an axis has labels. Default is true.
        /// </summary>
        /// <value>
        /// True if the axis has labels; otherwise false. Default is true.
        /// </value>
        public bool ShowLabels
        {
            get { return (bool)this.GetValue(RangeAxis.ShowLabelsProperty); }
            set { this.SetValue(RangeAxis.ShowLabelsProperty, value); }
        }

        private static void OnShowLabelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis i = (RangeAxis)d;
            i.OnShowLabelsChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Only labels are redrawn; tick marks are unaffected.
        /// </summary>
        private void OnShowLabelsChanged(bool oldValue, bool newValue)
        {
            // ControlTemplate may not of been applied yet.
            if (this.AxisPane != null) this.AxisPane.DrawLabels();
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to be applied to the <see cref="AxisLabel"/>.
        /// </summary>
        /// <value>
        /// The <see cref="Style"/> designated to the explicit <see cref="RangeAxis"/>.
        /// The default is null for each type of the <see cref="RangeAxis"/>.
        /// </value>
        public Style LabelStyle
        {
            get { return (Style)this.GetValue(RangeAxis.LabelStyleProperty); }
            set { this.SetValue(RangeAxis.LabelStyleProperty, value); }
        }

        private static void OnLabelStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis i = (RangeAxis)d;
            i.OnLabelStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnLabelStyleChanged(Style oldValue, Style newValue)
        {
            // LabelStyle is only read when a label is set up in SetLabelProperties. The timeline
            // elements are arranged again so that labels pick up the new style. Nothing happens
            // until the axis has a Timeline with Series.
            if (this.Timeline != null && this.Timeline.Series != null)
                ArrangeElements();
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to be applied to the <see cref="Pane"/>
        /// </summary>
        /// <value>
        /// The <see cref="Style"/> designated to the explicit <see cref="RangeAxis"/>.
        /// The default is null for each type of the <see cref="RangeAxis"/>.
        /// </value>
        public Style PaneStyle
        {
            get { return (Style)this.GetValue(RangeAxis.PaneStyleProperty); }
            set { this.SetValue(RangeAxis.PaneStyleProperty, value); }
        }

        private static void OnPaneStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeAxis source = (RangeAxis)d;
            source.OnPaneStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnPaneStyleChanged(Style oldValue, Style newValue)
        {
            // AxisPane may not of been created yet.
            if (this.AxisPane != null && this.AxisPane.Pane != null)
            {
                // Set the style or local value depending on if there is a style or not
                if (newValue != null)
                    this.AxisPane.Pane.Style = newValue;
                else
                    this.AxisPane.Pane.ClearValue(FrameworkElement.StyleProperty);
            }
        }

        internal XamTimeline Timeline 
        { 
            get { return _timeline; } 
            set { _timeline = value; } 
        }

        internal AxisPane AxisPane 
        { 
            get { return _axisPane; } 
            set { _axisPane = value; } 
        }

        internal System.Collections.Generic.List<EventEntry> VisibleEntries 
        { 
            get { return _visibleEntries; } 
            set { _visibleEntries = value; } 
        }

        internal bool IsValid
        {
            // An axis is only usable when it is visible, has a positive pixel size and a non-empty
            // window. A window where minimum equals maximum counts as invalid, so no zero-width
            // range reaches the position math.
            get { return Visibility == Visibility.Visible && this.SizeInPixels > 0 && this.WindowMinimum < this.WindowMaximum; }
        }

        internal double SizeInPixels 
        { 
            get { return _sizeInPixels; } 
            set { _sizeInPixels = value; } 
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding
        /// layout pass) call <see cref="System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-cast leaves AxisPane null when the template has no part with this name or the
            // part is not an AxisPane. Every change handler tests for null for this reason.
            this.AxisPane = this.GetTemplateChild(RangeAxis.AxisPaneElementName) as AxisPane;
            if (this.AxisPane != null)
            {
                // The pane gets its back-reference to the axis before any style is applied to it.
                this.AxisPane.Axis = this;
                // A null AxisPaneStyle leaves the pane's default or implicit style in effect
                // rather than assigning null.
                if (this.AxisPaneStyle != null)
                    this.AxisPane.Style = AxisPaneStyle;
            }
        }

        /// <summary>
        /// Sets the data type of the specified axis label to the data type of this axis.
        /// </summary>
        /// <param name="axisLabel">The label that receives the data type.</param>
        protected internal virtual void SetDataTypeInfo(AxisLabel axisLabel)
        {
            axisLabel.DataType = this.DataType;
        }

        internal void SetLabelProperties(AxisLabel label, object dataContext)
        {
            // A null LabelStyle leaves whatever Style the label already has.
            if (this.LabelStyle != null)
                label.Style = this.LabelStyle;
            label.DataContext = dataContext;
            label.SetFormatting(this);
        }

        internal System.Collections.Generic.IEnumerable<double> GetMajorTickMarkIntervals()
        {
            // This Mark is never displayed. It exists only so that MajorTickMarkStyle's setters
            // resolve and its Unit can be read.
            Mark tickMarkStyle = new Mark();
            if (this.MajorTickMarkStyle != null)
                tickMarkStyle.Style = this.MajorTickMarkStyle;
            // A non-zero Unit on the major tick style overrides the axis spacing; 0 means fall
            // back to ActualUnit. With ActualUnit 10 and no Unit in the style, marks are spaced 10
            // apart; with Unit 25 in the style, 25 apart.
            double interval = tickMarkStyle.Unit != 0 ? tickMarkStyle.Unit : this.ActualUnit;

            return this.GetIntervals(interval);
        }

        internal System.Collections.Generic.IEnumerable<double> GetMinorTickMarkIntervals()
        {
            // Same throwaway Mark as for the major marks, here used to read Unit from
            // MinorTickMarkStyle.
            Mark tickMarkStyle = new Mark();
            if (this.MinorTickMarkStyle != null)
                tickMarkStyle.Style = this.MinorTickMarkStyle;
            // Minor marks default to half the major spacing, so ActualUnit 10 gives marks every 5.
            // A non-zero Unit in MinorTickMarkStyle replaces that, and it does not have to divide
            // the major spacing.
            double interval = tickMarkStyle.Unit != 0 ? tickMarkStyle.Unit : this.ActualUnit / 2;

            return this.GetIntervals(interval);
        }

        internal System.Collections.Generic.IEnumerable<double> GetLabelIntervals()
        {
            // Labels share the major tick positions. Setting a Unit in MajorTickMarkStyle
            // therefore moves the labels as well.
            return this.GetMajorTickMarkIntervals();
        }

        /// <summary>
        /// Handles a change of a property of the specified axis.
        /// </summary>
        protected internal static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the virtual instance handler so derived axes can add
            // their own reactions.
            RangeAxis sourceAsRangeAxis = d as RangeAxis;
            sourceAsRangeAxis.OnPropertyChanged(e);
        }

        /// <summary>
        /// Handles a property change by rearranging the elements of the timeline.
        /// </summary>
        protected internal virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Any routed property change re-arranges the whole timeline, not only this axis.
            // Before the axis is attached to a timeline it does nothing.
            if (this.Timeline != null)
                this.Timeline.ArrangeElements();
        }
    }
}
