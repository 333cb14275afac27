using System;
using Infragistics;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Schedules.Primitives 
{


	/// <summary>
	/// Displays a date and time in the <see cref="XamGantt"/> result page.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// A control that can be used to display a date/time by converting from UTC.
	/// The control also performs optional adjustment of the time and special handling 
	/// of all-day tasks.
	/// </para>
	/// <para class="body">
	/// The formatting of the time displayed is controlled by time-zone settings on the
	/// <see cref="Project"/> and can be controlled further by setting a <see cref="TimeZoneToken"/>
	/// on this control. Both of these can be provided via <b>Source Properties</b> 
	/// within the <see cref="XamGanttView"/>.
	/// </para>
	/// </remarks>
	[SkipPublicCommentValidation]
	[StyleTypedPropertyAttribute(Property = "FormattedTextStyle", StyleTargetType = typeof(TextBlock))]
    public class ProjectDatePresenter : Control
	{
        #region Constructors

        /// <summary>
        /// Every input property's callback only marks the cached text dirty. DateTime,
        /// DateTimeAdjustment and LocalToken default to null, and StringFormat defaults to "g".
        /// </summary>
        static ProjectDatePresenter( )
        {
            DateTimeProperty = DependencyPropertyUtilities.Register("DateTime", typeof(DateTime?), typeof(ProjectDatePresenter), DependencyPropertyUtilities.CreateMetadata((DateTime?)null, new PropertyChangedCallback(OnDateTimeChanged)));
            DateTimeAdjustmentProperty = DependencyPropertyUtilities.Register("DateTimeAdjustment", typeof(ProjectDuration?), typeof(ProjectDatePresenter), DependencyPropertyUtilities.CreateMetadata((ProjectDuration?)null, new PropertyChangedCallback(OnDateTimeAdjustmentChanged)));
            StringFormatProperty = DependencyPropertyUtilities.Register("StringFormat", typeof(string), typeof(ProjectDatePresenter), DependencyPropertyUtilities.CreateMetadata("g", new PropertyChangedCallback(OnStringFormatChanged)));
            // FormattedText is read-only and has no callback. Only VerifyFormattedText sets or
            // clears it.
            FormattedTextPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("FormattedText", typeof(string), typeof(ProjectDatePresenter), null, null);
            FormattedTextProperty = FormattedTextPropertyKey.DependencyProperty;
            // Setting LocalDateTime fires OnLocalDateTimeChanged, which marks the text dirty
            // again. VerifyFormattedText depends on clearing the flag after this setter runs.
            LocalDateTimePropertyKey = DependencyPropertyUtilities.RegisterReadOnly("LocalDateTime", typeof(DateTime?), typeof(ProjectDatePresenter), null, new PropertyChangedCallback(OnLocalDateTimeChanged));
            LocalDateTimeProperty = LocalDateTimePropertyKey.DependencyProperty;
            LocalTokenProperty = DependencyPropertyUtilities.Register("LocalToken", typeof(TimeZoneToken), typeof(ProjectDatePresenter), DependencyPropertyUtilities.CreateMetadata((TimeZoneToken)null, new PropertyChangedCallback(OnLocalTokenChanged)));
            TaskProperty = DependencyPropertyUtilities.Register("Task", typeof(IProjectTask), typeof(ProjectDatePresenter), DependencyPropertyUtilities.CreateMetadata((IProjectTask)null, new PropertyChangedCallback(OnTaskChanged)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectDatePresenter"/>.
		/// </summary>
		public ProjectDatePresenter( )
		{
			this.DefaultStyleKey = typeof(ProjectDatePresenter);
		}

		#endregion // Constructors

		#region Base class overrides

		#region MeasureOverride
		/// <summary>
		/// Computes the desired size of the control.
		/// </summary>
		/// <param name="availableSize">
		/// The available size that was given by the layout system.
		/// </param>
		/// <returns>
		/// The desired size of the control.
		/// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
			// make sure our cached info is up-to-date
			this.VerifyFormattedText( );

			// Text is computed lazily during measure. Several property changes before a layout
			// pass therefore cost one recalculation.
			return base.MeasureOverride(availableSize);
		}
		#endregion // MeasureOverride

		#region ToString
		/// <summary>
		/// Returns the <see cref="FormattedText"/> value.
		/// </summary>
        public override string ToString( )
        {
			// Brings the text up to date before returning it, so callers get current text even
			// before any layout pass. The result is null while DateTime is unset.
			this.VerifyFormattedText( );

			return this.FormattedText;
		}
        #endregion // ToString

        #endregion // Base class overrides

        #region DateTime

        /// <summary>
        /// Identifies the <see cref="DateTime"/> dependency property.
        /// </summary>
        /// <seealso cref="DateTime"/>
        /// <seealso cref="OnDateTimeChanged"/>
        public static readonly DependencyProperty DateTimeProperty;

		private static void OnDateTimeChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDatePresenter presenter = (ProjectDatePresenter)d;
            presenter.InvalidateTimeInfo();
		}

		/// <summary>
		/// The original date and time in UTC.
		/// </summary>
		/// <seealso cref="DateTimeProperty"/>
		/// <seealso cref="DateTimeAdjustmentProperty"/>
		/// <seealso cref="LocalDateTime"/>
		public DateTime? DateTime
		{
            get { return (DateTime?)this.GetValue(ProjectDatePresenter.DateTimeProperty); }
            set { this.SetValue(ProjectDatePresenter.DateTimeProperty, value); }
		}


		#endregion // DateTime

        #region DateTimeAdjustment

        /// <summary>
        /// Identifies the <see cref="DateTimeAdjustment"/> dependency property.
        /// </summary>
        /// <seealso cref="DateTimeAdjustment"/>
        /// <seealso cref="OnDateTimeAdjustmentChanged"/>
        public static readonly DependencyProperty DateTimeAdjustmentProperty;

		private static void OnDateTimeAdjustmentChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDatePresenter presenter = (ProjectDatePresenter)d;
			presenter.InvalidateTimeInfo( );
		}

		/// <summary>
		/// The amount of time to adjust the date when it is converted to the local time.
		/// </summary>
        /// <seealso cref="DateTimeAdjustmentProperty"/>
        /// <seealso cref="DateTime"/>
        /// <seealso cref="LocalDateTime"/>
        public ProjectDuration? DateTimeAdjustment
		{
            get { return (ProjectDuration?)this.GetValue(ProjectDatePresenter.DateTimeAdjustmentProperty); }
            set { this.SetValue(ProjectDatePresenter.DateTimeAdjustmentProperty, value); }
		}


		#endregion // DateTimeAdjustment

        #region StringFormat

        /// <summary>
        /// Identifies the <see cref="StringFormat"/> dependency property.
        /// </summary>
        /// <seealso cref="StringFormat"/>
        /// <seealso cref="OnStringFormatChanged"/>
        public static readonly DependencyProperty StringFormatProperty;

		private static void OnStringFormatChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDatePresenter presenter = (ProjectDatePresenter)d;
			presenter.InvalidateTimeInfo( );
		}

		/// <summary>
		/// The date/time format string used to convert the local time into the <see cref="FormattedText"/> value.
		/// </summary>
		/// <remarks>
		/// <para class="body">
        /// This can be any standard .NET date/time format string (e.g. "d" for "short date", "t" for "short time").
		/// </para>
		/// </remarks>
		/// <seealso cref="StringFormatProperty"/>
		/// <seealso cref="DateTime"/>
		/// <seealso cref="DateTimeAdjustment"/>
		/// <seealso cref="LocalDateTime"/>
		/// <seealso cref="FormattedText"/>
		public string StringFormat
		{
            get { return (string)this.GetValue(ProjectDatePresenter.StringFormatProperty); }
            set { this.SetValue(ProjectDatePresenter.StringFormatProperty, value); }
		}


		#endregion // StringFormat

        #region FormattedText

        /// <summary>
		/// Identifies the <see cref="FormattedText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FormattedTextProperty;
        private static readonly DependencyPropertyKey FormattedTextPropertyKey;

        /// <summary>
		/// The date/time text generated by formatting using the <see cref="StringFormat"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If the <see cref="DateTime"/> has not been set, this will be <see langword="null"/>.
		/// </para>
		/// <para class="body">
		/// This is the text that is displayed by this control. If it is <see langword="null"/> then nothing will be displayed.
		/// </para>
		/// </remarks>
		/// <seealso cref="FormattedTextProperty"/>
		/// <seealso cref="DateTime"/>
		/// <seealso cref="DateTimeAdjustment"/>
		/// <seealso cref="LocalDateTime"/>
		public string FormattedText
		{
            get { return (string)this.GetValue(ProjectDatePresenter.FormattedTextProperty); }
            private set { this.SetValue(ProjectDatePresenter.FormattedTextPropertyKey, value); }
		}


		#endregion // FormattedText

		#region LocalDateTime

		/// <summary>
		/// Identifies the <see cref="LocalDateTime"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LocalDateTimeProperty;
        private static readonly DependencyPropertyKey LocalDateTimePropertyKey;

        private static void OnLocalDateTimeChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDatePresenter presenter = (ProjectDatePresenter)d;
			presenter.InvalidateTimeInfo( );
		}

        /// <summary>
		/// The <see cref="DateTime"/> that is represented for presentation by this control.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This is the <see cref="DateTime"/> adjusted to be in the local time including any <see cref="DateTimeAdjustment"/>.
		/// </para>
		/// <para class="body">
		/// If the <see cref="DateTime"/> has not been set, this will be <see langword="null"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="LocalDateTimeProperty"/>
		/// <seealso cref="FormattedText"/>
		public DateTime? LocalDateTime
		{
			get { return (DateTime?)this.GetValue( ProjectDatePresenter.LocalDateTimeProperty ); }
			private set { this.SetValue( ProjectDatePresenter.LocalDateTimePropertyKey, value ); }
		}


		#endregion // LocalDateTime

		#region LocalToken

		private static void OnLocalTokenChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDatePresenter presenter = (ProjectDatePresenter)d;
			presenter.InvalidateTimeInfo( );
		}

		/// <summary>
		/// Identifies the <see cref="LocalToken"/> dependency property
		/// </summary>
		/// <seealso cref="LocalToken"/>
		public static readonly DependencyProperty LocalTokenProperty;

		/// <summary>
		/// Gets/sets the <see cref="LocalToken"/> used to convert <see cref="DateTime"/>.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// If this value is set to <see langword="null"/> the <see cref="TimeZoneInfoProvider.LocalToken"/> of the 
		/// <see cref="Task"/>'s <see cref="IProjectTask.Project"/> is used.
		/// </p>
		/// <p class="body">
		/// If the <see cref="Task"/>'s <see cref="IProjectTask.Project"/> is null, the 
		/// <see cref="DateTime"/> is interpreted as being a <see cref="DateTimeKind.Utc"/>.
		/// </p>
		/// </remarks>
		/// <seealso cref="LocalTokenProperty"/>
		public TimeZoneToken LocalToken
		{
			get
			{
				return (TimeZoneToken)this.GetValue(ProjectDatePresenter.LocalTokenProperty);
			}
			set
			{
				this.SetValue(ProjectDatePresenter.LocalTokenProperty, value);
			}
		}

		#endregion // LocalToken
		
		#region Task
        /// <summary>
		/// Identifies the <see cref="Task"/> dependency property.
		/// </summary>
		/// <seealso cref="Task"/>
		public static readonly DependencyProperty TaskProperty;

		private static void OnTaskChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDatePresenter presenter = (ProjectDatePresenter)d;
			presenter.InvalidateTimeInfo( );
		}

		/// <summary>
		/// The associated <see cref="IProjectTask"/>.
		/// </summary>
        /// <seealso cref="TaskProperty"/>
		/// <seealso cref="LocalDateTime"/>
        public IProjectTask Task
		{
            get { return (IProjectTask)this.GetValue(ProjectDatePresenter.TaskProperty); }
            set { this.SetValue(ProjectDatePresenter.TaskProperty, value); }
		}
		#endregion // Task

		#region Private/Internal methods

		/// <summary>
		/// Does no formatting itself. It sets the dirty flag and requests a measure, and the work
		/// happens in VerifyFormattedText.
		/// </summary>
		private void InvalidateTimeInfo( )
		{
			_recalculateText = true;
			this.InvalidateMeasure( );
		}

		/// <summary>
		/// Rebuilds LocalDateTime and FormattedText only when dirty. DateTime is treated as UTC,
		/// converted to local time, optionally shifted by DateTimeAdjustment, then formatted with
		/// StringFormat.
		/// </summary>
		private void VerifyFormattedText( )
		{
			if ( _recalculateText )
			{
				DateTime? dateTime = this.DateTime;
				if ( dateTime == null )
				{
					// A null DateTime clears both outputs, which returns them to their null
					// default.
					this.ClearValue( LocalDateTimePropertyKey );
					this.ClearValue( FormattedTextPropertyKey );
				}
				else
				{
					// Task may be null, and so may its Project. Both cases fall through to the
					// fallbacks below.
					Project project = this.Task?.Project;

					// An explicit LocalToken wins over the project's resolved token. If neither
					// exists, the machine's local zone is used through ToLocalTime.
					TimeZoneToken localToken =  this.LocalToken ?? project?.TimeZoneInfoProviderResolved.LocalToken;
					ProjectDuration? adjustment = this.DateTimeAdjustment;
					// For example, 14:00 UTC with a token two hours ahead of UTC becomes 16:00.
					// ToLocalTime leaves a value already of DateTimeKind.Local unchanged and
					// treats Unspecified as UTC.
					DateTime localDateTime = localToken == null ? dateTime.Value.ToLocalTime( ) : localToken.ConvertFromUtc( dateTime.Value );

                    // apply any adjustments specified by the user
                    if (adjustment.HasValue)
                    {
						ProjectDuration projectDurationOfAdjustment = adjustment.Value;

						// Without both a project and a task, the adjustment is plain elapsed time:
						// 16:00 plus one day gives 16:00 on the next day. Otherwise the project's
						// DateCalculator applies the task's calendar.
						if (project == null || this.Task == null)
						{
							// This is the old behavior 
							localDateTime = localDateTime.Add( adjustment.Value.Duration );
						}
						else
						{
							// This is the new behavior that takes the nonworking time into account so that an
							// adjustment of 1 day would not add an extra hour if the start time was 4pm. It would just set the time to 8am.
							localDateTime = project.DateCalculator.Add( localDateTime, projectDurationOfAdjustment, this.Task, true, false ).Value;
						}
                    }

					this.LocalDateTime = localDateTime;
					// Formats with the current culture. A null StringFormat formats like "G", and
					// an invalid format string throws FormatException.
					this.FormattedText = localDateTime.ToString( this.StringFormat );
				}

				// Must run after both setters above. The LocalDateTime setter's callback sets the
				// flag back to true, and clearing it earlier would force a recalculation on every
				// measure.
				_recalculateText = false;
			}
		}

		#endregion // Private/Internal methods

		#region Member Variables

		/// <summary>
		/// Starts dirty so the first measure or ToString computes the text even if no property was
		/// ever set.
		/// </summary>
		private bool _recalculateText = true;

		#endregion // Member Variables
	}
} 
