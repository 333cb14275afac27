using System.Windows;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// A timeline stripe described by Unit, with StripeValue and ActualUnit assigned from outside
    /// this class.
    /// </summary>
    public class Stripe : StripeBase {

        #region Public Properties

            #region Unit

        /// <summary>
        /// Registered without metadata, so Unit defaults to 0.
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(Stripe), null);

		/// <summary>
        /// Gets/sets the unit the stripe will represent.
		/// </summary>
        /// <returns></returns>
        public double Unit
        {
            get
            {
                return (double)GetValue(UnitProperty);
            }
            set
            {
                SetValue(UnitProperty, value);
            }
        }

            #endregion Unit

        #endregion Public Properties

        #region Internal Properties

            #region StripeValue

		/// <summary>
		/// Plain fields rather than dependency properties, so these values cannot be bound or
		/// styled.
		/// </summary>
		private double _stripeValue;
		/// <summary>
        /// Gets/sets the number of units in the stripe
		/// </summary>
        /// <returns></returns>
		internal double StripeValue
		{
			get
			{
				return this._stripeValue;
			}
			set
			{
				this._stripeValue = value;
			}
		}

            #endregion StripeValue

            #region ActualUnit

		/// <summary>
		/// Holds the unit after combining Unit with the timeline's resolution, which is assigned
		/// from outside this class.
		/// </summary>
		private double _actualUnit;
        /// <summary>
        /// Gets/sets the computed unit of time for the stripe using the its unit and the timeline's resolution.
        /// </summary>
		internal double ActualUnit
		{
			get
			{
				return this._actualUnit;
			}
			set
			{
				this._actualUnit = value;
			}
		}

            #endregion ActualUnit
        #endregion Internal Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Stripe"/> class.
        /// </summary>
        public Stripe() : base()
        {            
            // Selects the theme style keyed on Stripe instead of the StripeBase one.
            DefaultStyleKey = typeof(Stripe);            
        }       
        #endregion Constructor
    }
}
