using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;


namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>
    /// Represents an element for an area of non-working time.
    /// </summary>
    public class NonWorkingTimeArea : Control
    {
        /// <summary>
        /// The key stays private. Outside code sees DateRange as read-only, and only the internal
        /// setter can write it.
        /// </summary>
        private static readonly DependencyPropertyKey DateRangePropertyKey;

        /// <summary>
        /// Identifies the ReadOnly <see cref="DateRange"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DateRangeProperty;

        #region Static constructor

        static NonWorkingTimeArea()
        {
            // An area reports DateRange.Infinite until a range is assigned.
            DateRangePropertyKey = DependencyPropertyUtilities.RegisterReadOnly("DateRange", typeof(DateRange), typeof(NonWorkingTimeArea), DateRange.Infinite, OnDateRangeChanged);
            DateRangeProperty = DateRangePropertyKey.DependencyProperty;
        }

        #endregion // Static constructor

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="NonWorkingTimeArea"/> class
        /// </summary>
        public NonWorkingTimeArea()
        {
            // Makes the control use the default style keyed on this exact type rather than on
            // Control.
            this.DefaultStyleKey = typeof(NonWorkingTimeArea);
        } 

        #endregion // Constructor

        #region DateRange

        private static void OnDateRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NonWorkingTimeArea control = (NonWorkingTimeArea)d;

        }

        /// <summary>
        /// Returns the <see cref="DateRange"/> of the area.
        /// </summary>
        /// <seealso cref="DateRangeProperty"/>
        public DateRange DateRange
        {
            get
            {
                return (DateRange)this.GetValue(NonWorkingTimeArea.DateRangeProperty);
            }
            // Writes must go through the key because the public DependencyProperty is read-only.
            internal set { this.SetValue(DateRangePropertyKey, value); }
        }

        #endregion // DateRange

        
    }
}
