/*
 * Shows one event's title as a label on the timeline and keeps the line and visibility state that
 * the row-based layout uses. The base control's SetProperties calls EnsureContent last, after the
 * series brushes are copied, to choose the title's style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// A Control for displaying a series of Events on a timeline as a field of labels.
    /// </summary>
    public class EventTitle : EventControl
    {
        /// <summary>
        /// Line shape tied to this title; it stays null until set through Line, and while it is
        /// null LineStyle changes reach nothing.
        /// </summary>
        Line _line;
        bool _layoutVisible = true;

        #region LineStyle Property
        /// <summary>
        /// Identifies the <see cref="LineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStyleProperty = DependencyProperty.Register("LineStyle", typeof(Style), typeof(EventTitle),
                            new PropertyMetadata(null, OnLineStyleChanged));

        /// <summary>
        /// Gets or sets the value of the LineStyle dependency property. 
        /// </summary>
        public Style LineStyle
        {
            get
            {
                return (Style)this.GetValue(EventTitle.LineStyleProperty);
            }
            set
            {
                this.SetValue(EventTitle.LineStyleProperty, value);
            }
        }

        private static void OnLineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTitle)d).OnLineStyleChanged((Style) e.OldValue, (Style) e.NewValue);
        }

        /// <summary>
        /// A non-null style is applied to the line; null clears the line's local Style so it falls
        /// back to its default look.
        /// </summary>
        private void OnLineStyleChanged(Style oldValue, Style newValue)
        {
            if (this.Line != null)
            {
                if (newValue != null)
                {
                    this.Line.Style = newValue;
                }
                else
                {
                    this.Line.ClearValue(FrameworkElement.StyleProperty);
                }
            }
        }
        #endregion // LineStyle Property

        internal Line Line
        {
            get
            {
                return _line;
            }
            set
            {
                // DataContext is copied only at assignment, so the line binds to whatever data
                // item the title held at that moment.
                _line = value;
                if (_line != null)
                {
                    _line.DataContext = this.DataContext;
                }
            }
        }

        /// <summary>
        /// The row-based layout sets this true when the title gets a row, and false when no row
        /// fits and the title is arranged into an empty rect at (-1,-1).
        /// </summary>
        internal bool LayoutVisible
         {
             get
             {
                 return _layoutVisible;
             }
             set
             {
                 _layoutVisible = value;
             }
         }



        /// <summary>
        /// Takes the first style that is set: the entry's own TitleStyle, then the series'
        /// EventTitleStyle, then the timeline's top or bottom title style chosen by series
        /// Position; if none is set, the current Style stays.
        /// </summary>
        internal override void EnsureContent(EventEntry entry)
        {
            if (entry.TitleStyle != default(Style))
            {
                this.Style = entry.TitleStyle;
            }
            else if (entry.Series.EventTitleStyle != null)
            {
                this.Style = entry.Series.EventTitleStyle;
            }
            else if (entry.Series.Position == Position.TopOrLeft)
            {
                if (entry.Series.Timeline.EventTitleTopStyle != null)
                {
                    this.Style = entry.Series.Timeline.EventTitleTopStyle;
                }
            }
            else
            {
                // Any Position other than TopOrLeft falls to the bottom style.
                if (entry.Series.Timeline.EventTitleBottomStyle != null)
                {
                    this.Style = entry.Series.Timeline.EventTitleBottomStyle;
                }
            }
        }

        /// <summary>
        /// Constructs Instance of a <see cref="EventTitle"/>
        /// </summary>
        public EventTitle()
        {
            // Looks up the default template keyed by EventTitle instead of the base EventControl
            // key.
            this.DefaultStyleKey = typeof(EventTitle);
        }
    }
}
