using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Media;
using Infragistics;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// A base control responsible for displaying an event.
    /// </summary>
    [DesignTimeVisible(false)]
    public class EventControl : Control
    {
        EventEntry _eventEntry;
        RangeAxis _axis;
        /// <summary>
        /// Constructs an instance of a <see cref="EventControl"/>
        /// </summary>
        public EventControl()
        {
            this.DefaultStyleKey = typeof(EventControl);
        }




        #region Time Property
        /// <summary>
        /// Identifies the <see cref="Time"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(object), typeof(EventControl), new PropertyMetadata(null, OnTimeChanged));
        /// <summary>
        /// Gets/Sets the value of the Time dependency property.
        /// </summary>
        public object Time
        {
            get
            {
                return (object)this.GetValue(EventControl.TimeProperty);
            }
            set
            {
                this.SetValue(EventControl.TimeProperty, value);
            }
        }


        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventControl)d).OnTimeChanged(e.OldValue, e.NewValue);
        }

        private void OnTimeChanged(object oldValue, object newValue)
        {
            // fire off an axis label control and update the formatted text.
            UpdateFormattedText();
        }
        #endregion // Time Property

        #region Duration Property
        /// <summary>
        /// Identifies the <see cref="Duration"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(object), typeof(EventControl), new PropertyMetadata(null, OnDurationChanged));
        /// <summary>
        /// Gets/Sets the Duration value of the event.
        /// </summary>
        public object Duration
        {
            get
            {
                return (object)this.GetValue(EventControl.DurationProperty);
            }
            set
            {
                this.SetValue(EventControl.DurationProperty, value);
            }
        }

        private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventControl)d).OnDurationChanged(e.OldValue, e.NewValue);
        }

        private void OnDurationChanged(object oldValue, object newValue)
        {
            // fire off an axis label control and update the formatted text.
            UpdateFormattedText();
        }
        #endregion // Duration Property

        #region Title Property
        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(EventControl), null);
        /// <summary>
        /// Gets/Sets the title of the event. 
        /// </summary>
        /// <remarks>
        /// This value can be data bound using path and binding values.
        /// </remarks>
        public object Title
        {
            get
            {
                return (object)this.GetValue(EventControl.TitleProperty);
            }
            set
            {
                this.SetValue(EventControl.TitleProperty, value);
            }
        }
        #endregion // Title Property

        #region Details Property
        /// <summary>
        /// Identifies the <see cref="Details"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DetailsProperty = DependencyProperty.Register("Details", typeof(object), typeof(EventControl), null);
        /// <summary>
        /// Gets/Sets the details of the event. 
        /// </summary>
        /// <remarks>
        /// This value can be data bound using path and binding values.
        /// </remarks>
        public object Details
        {
            get
            {
                return (object)this.GetValue(EventControl.DetailsProperty);
            }
            set
            {
                this.SetValue(EventControl.DetailsProperty, value);
            }
        }
        #endregion // Details Property

        #region Fill Property
        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(EventControl), null);
        /// <summary>
        /// Gets/Sets the fill brush of the event. 
        /// </summary>
        public Brush Fill
        {
            get
            {
                return (Brush)this.GetValue(EventControl.FillProperty);
            }
            set
            {
                this.SetValue(EventControl.FillProperty, value);
            }
        }
        #endregion // Fill Property

        #region Stroke Property
        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(EventControl), null);
        /// <summary>
        /// Gets/Sets the stroke brush of the event.
        /// </summary>
        public Brush Stroke
        {
            get
            {
                return (Brush)this.GetValue(EventControl.StrokeProperty);
            }
            set
            {
                this.SetValue(EventControl.StrokeProperty, value);
            }
        }
        #endregion // Stroke Property

        #region HollowFill Property
        /// <summary>
        /// Identifies the <see cref="HollowFill"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HollowFillProperty = DependencyProperty.Register("HollowFill", typeof(Brush), typeof(EventControl), new PropertyMetadata(new SolidColorBrush(Colors.White)));
        /// <summary>
        /// Gets/Sets the hollow fill brush of the event.
        /// </summary>
        public Brush HollowFill
        {
            get
            {
                return (Brush)this.GetValue(EventControl.HollowFillProperty);
            }
            set
            {
                this.SetValue(EventControl.HollowFillProperty, value);
            }
        }
        #endregion // HollowFill Property

        internal virtual void SetProperties(EventEntry entry, RangeAxis axis)
        {
            this.Axis = axis;
            this.EventEntry = entry;
            this.DataContext = entry.DataContext;

            // bind the properties with the time data items.
            this.SetBinding(TimeProperty, new Binding("Time") { Source = entry });
            this.SetBinding(DurationProperty, new Binding("Duration") { Source = entry });
            this.SetBinding(DetailsProperty, new Binding("Details") { Source = entry });
            this.SetBinding(TitleProperty, new Binding("Title") { Source = entry });

            // update projection and effects
            this.EnsureProjection(entry);
            // update formatted text
            UpdateFormattedText();
            // udpate the series properties
            this.EnsureSeriesUpdate(entry);
            // udpate content
            this.EnsureContent(entry);
        }

        internal void Init(EventEntry entry, RangeAxis axis)
        {
            this.Axis = axis;
            this.EventEntry = entry;
            this.DataContext = entry.DataContext;

            // bind the properties with the time data items.
            this.SetBinding(TimeProperty, new Binding("Time") { Source = entry });
            this.SetBinding(DurationProperty, new Binding("Duration") { Source = entry });
            this.SetBinding(DetailsProperty, new Binding("Details") { Source = entry });
            this.SetBinding(TitleProperty, new Binding("Title") { Source = entry });
            // update formatted text
            UpdateFormattedText();
        }

        internal void EnsureProjection(EventEntry entry)
        {
            if (entry.RenderTransform != Transform.Identity)
            {
                this.RenderTransform = entry.RenderTransform;
            }
            else if (entry.Series.RenderTransform != Transform.Identity)
            {
                this.RenderTransform = entry.Series.RenderTransform;
            }

            if (entry.Effect != null)
            {
                this.Effect = entry.Effect;
            }
            else if (entry.Series.Effect != null)
            {
                this.Effect = entry.Series.Effect;
            }
        }

        internal void EnsureSeriesUpdate(EventEntry entry)
        {
            if (entry.Series != null)
            {
                if (entry.Series.Fill != default(Brush))
                {
                    this.Fill = entry.Series.Fill;
                }
                if (entry.Series.HollowFill != default(Brush))
                {
                    this.HollowFill = entry.Series.HollowFill;
                }
                if (entry.Series.Stroke != default(Brush))
                {
                    this.Stroke = entry.Series.Stroke;
                }
            }
        }

        internal virtual void EnsureContent(EventEntry entry)
        {

        }

        #region FormattedText
        /// <summary>
        /// Identifies the <see cref="FormattedText"/> dependency property
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty 
            = DependencyProperty.Register("FormattedText", typeof(string), typeof(EventControl), new PropertyMetadata(null));

        /// <summary>
        /// Gets/Sets the value of the FormattedText dependency property.
        /// </summary>
        public string FormattedText
        {
            get
            {
                return (string)this.GetValue(EventControl.FormattedTextProperty);
            }
            set
            {
                this.SetValue(EventControl.FormattedTextProperty, value);
            }
        }
        #endregion //FormattedText

        #region PointStringFormat
        /// <summary>
        /// Identifies the <see cref="PointStringFormat"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointStringFormatProperty
            = DependencyProperty.Register("PointStringFormat", typeof(string), typeof(EventControl), 
            new PropertyMetadata(null, OnPointStringFormatPropertyChanged));

        /// <summary>
        /// Gets/Sets the value of the PointStringFormat dependency property.
        /// </summary>
        public string PointStringFormat
        {
            get
            {
                return (string)this.GetValue(EventControl.PointStringFormatProperty);
            }
            set
            {
                this.SetValue(EventControl.PointStringFormatProperty, value);
            }
        }


        private static void OnPointStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EventControl control = (EventControl)d;
            control.OnPointStringFormatPropertyChanged();
        }

        /// <summary>
        /// Invoked when the value of the PointStringFormatProperty is changed.
        /// </summary>
        protected virtual void OnPointStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        #endregion //PointStringFormat

        #region SpanStringFormat
        /// <summary>
        /// Identifies the <see cref="SpanStringFormat"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SpanStringFormatProperty
            = DependencyProperty.Register("SpanStringFormat", typeof(string), typeof(EventControl), 
            new PropertyMetadata(null, OnSpanStringFormatPropertyChanged));

        /// <summary>
        /// Gets/Sets the value of the SpanStringFormat dependency property.
        /// </summary>
        public string SpanStringFormat
        {
            get
            {
                return (string)this.GetValue(EventControl.SpanStringFormatProperty);
            }
            set
            {
                this.SetValue(EventControl.SpanStringFormatProperty, value);
            }
        }


        private static void OnSpanStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EventControl control = (EventControl)d;
            control.OnSpanStringFormatPropertyChanged();
        }

        /// <summary>
        /// Invoked when the value of the SpanStringFormatProperty is changed.
        /// </summary>
        protected virtual void OnSpanStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        #endregion //SpanStringFormat

        /// <summary>
        /// Gets the <see cref="EventEntry"/> instance.
        /// </summary>
        public EventEntry EventEntry
        {
            get
            {
                return _eventEntry;
            }
            set
            {
                _eventEntry = value;
            }
        }

        internal RangeAxis Axis
        {
            get
            {
                return _axis;
            }
            set
            {
                _axis = value;
            }
        }

        private void UpdateFormattedText()
        {
            if (this.EventEntry == null)
            {
                return;
            }
            AxisLabel label = new AxisLabel();
            if (this.Axis.LabelStyle != null)
            {
                label.Style = this.Axis.LabelStyle;
            }
            label.DataContext = this.EventEntry.TimeObject;
            label.SetFormatting(this.Axis);

            if (!this.EventEntry.IsSpan)
            {
                this.SetBinding(FormattedTextProperty, new Binding() { Converter = new StringFormatConverter(), Source = label.FormattedText, ConverterParameter = PointStringFormat });
            }
            else
            {
                AxisLabel endlabel = new AxisLabel();
                if (this.Axis.LabelStyle != null)
                {
                    endlabel.Style = this.Axis.LabelStyle;
                }
                endlabel.DataContext = this.EventEntry.EndTimeObject;
                endlabel.SetFormatting(this.Axis);
                object source = new string[2] { label.FormattedText, endlabel.FormattedText };
                this.SetBinding(FormattedTextProperty, new Binding() { Converter = new SpanStringFormatConverter(), Source = source, ConverterParameter = SpanStringFormat });
            }
        }
    }
}
