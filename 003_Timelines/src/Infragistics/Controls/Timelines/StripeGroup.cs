using Infragistics;
using System.Windows;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// An class which houses the definition of the Stripe behavior.
    /// </summary>
    public class StripeGroup : StripeGroupBase
    {
        /// <summary>
        /// Null until an axis is assigned. Until then, property changes never redraw stripes.
        /// </summary>
        private TimelineAxis _axis;

        #region UnitOffset Property
        /// <summary>
        /// Identifies the <see cref="UnitOffset"/> dependency property
        /// </summary>
        public static readonly DependencyProperty UnitOffsetProperty = DependencyProperty.Register("UnitOffset",
            typeof(double), typeof(StripeGroup), new PropertyMetadata(0d, StripeGroupBase.OnPropertyChanged));

        /// <summary>
        /// Gets or sets the value of the UnitOffset dependency property.
        /// </summary>
        public double UnitOffset
        {
            get
            {
                return (double)this.GetValue(StripeGroup.UnitOffsetProperty);
            }
            set
            {
                this.SetValue(StripeGroup.UnitOffsetProperty, value);
            }
        }


        #endregion UnitOffset Property


        /// <summary>
        /// Assigning the axis does not itself draw stripes.
        /// </summary>
        internal TimelineAxis Axis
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

        /// <summary>
        /// Default Constructor for a <see cref="StripeGroup"/>.
        /// </summary>
        public StripeGroup() : base(){}


        /// <summary>
        /// Called when a dependency property is changed on the stripe group.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // While the axis suspends property updates, changes are only stored. Nothing here
            // replays them when updates resume.
            if (this.Axis != null && !this.Axis.SuspendPropertyUpdates)
            {
                // Skips drawing until the axis has a timeline and that timeline is initialized.
                if (this.Axis.Timeline != null && this.Axis.Timeline.Initialized)
                {
                    this.Axis.DrawStripes();
                }
            }
        }
    }
}
