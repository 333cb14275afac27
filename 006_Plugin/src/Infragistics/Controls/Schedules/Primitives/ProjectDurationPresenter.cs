using Infragistics;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace Infragistics.Controls.Schedules.Primitives 
{
	/// <summary>
	/// Displays a <see cref="ProjectDuration"/> in the <see cref="XamGantt"/> Task Info page.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// A control that can be used to display a duration. The control 
	/// is able to interpret the <see cref="ProjectSettings"/>  available from the <see cref="Project"/>.
	/// </para>
	/// <para class="body">
	/// The duration is displayed in a format allowed by <see cref="ProjectDurationConverter"/>.
	/// </para>
	/// </remarks>
	[SkipPublicCommentValidation]
	[StyleTypedPropertyAttribute(Property = "FormattedTextStyle", StyleTargetType = typeof(TextBlock))]
    public class ProjectDurationPresenter : Control, IPropertyChangeListener, ITypedPropertyChangeListener<object, string>
	{
		#region Constructors

		/// <summary>
		/// Duration defaults to a default ProjectDuration. StringFormat defaults to "0.##", which
		/// shows at most two decimals (1.5 stays "1.5", 1.256 becomes "1.26").
		/// </summary>
		static ProjectDurationPresenter( )
		{
			DurationProperty = DependencyPropertyUtilities.Register("Duration", typeof(ProjectDuration), typeof(ProjectDurationPresenter), DependencyPropertyUtilities.CreateMetadata(new ProjectDuration(), new PropertyChangedCallback(OnDurationChanged)));
			StringFormatProperty = DependencyPropertyUtilities.Register("StringFormat", typeof(string), typeof(ProjectDurationPresenter), DependencyPropertyUtilities.CreateMetadata("0.##", new PropertyChangedCallback(OnStringFormatChanged)));
			FormattedTextPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("FormattedText", typeof(string), typeof(ProjectDurationPresenter), null, null);
			FormattedTextProperty = FormattedTextPropertyKey.DependencyProperty;
			ProjectProperty = DependencyPropertyUtilities.Register("Project", typeof(Project), typeof(ProjectDurationPresenter), DependencyPropertyUtilities.CreateMetadata((Project)null, new PropertyChangedCallback(OnProjectChanged)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectDurationPresenter"/>.
		/// </summary>
		public ProjectDurationPresenter( )
		{
			this.DefaultStyleKey = typeof(ProjectDurationPresenter);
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
		protected override Size MeasureOverride( Size availableSize )
		{
			// make sure our cached info is up-to-date
			this.VerifyFormattedText( );

			return base.MeasureOverride( availableSize );
		}
		#endregion // MeasureOverride

		#region ToString
		/// <summary>
		/// Returns the <see cref="FormattedText"/> value.
		/// </summary>
		public override	string ToString()
		{
			// Ensures the returned text reflects current property values without waiting for a
			// layout pass.
			this.VerifyFormattedText( );

			return this.FormattedText;
		}
		#endregion // ToString

		#endregion // Base class overrides
        
        #region Duration

        /// <summary>
        /// Identifies the <see cref="Duration"/> dependency property.
        /// </summary>
        /// <seealso cref="Duration"/>
        /// <seealso cref="OnDurationChanged"/>
        public static readonly DependencyProperty DurationProperty;

		private static void OnDurationChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDurationPresenter presenter = (ProjectDurationPresenter)d;
			presenter.InvalidateDurationInfo( );
		}

		/// <summary>
		/// Gets/sets the <see cref="ProjectDuration"/>.
		/// </summary>
		/// <seealso cref="DurationProperty"/>
		/// <seealso cref="FormattedText"/>
		/// <seealso cref="Project"/>
		public ProjectDuration Duration
		{
            get { return (ProjectDuration)this.GetValue(ProjectDurationPresenter.DurationProperty); }
            set { this.SetValue(ProjectDurationPresenter.DurationProperty, value); }
		}


		#endregion // Duration

        #region StringFormat

        /// <summary>
        /// Identifies the <see cref="StringFormat"/> dependency property.
        /// </summary>
        /// <seealso cref="StringFormat"/>
        /// <seealso cref="OnStringFormatChanged"/>
        public static readonly DependencyProperty StringFormatProperty;

		private static void OnStringFormatChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDurationPresenter presenter = (ProjectDurationPresenter)d;
			presenter.InvalidateDurationInfo( );
		}

		/// <summary>
		/// The string format used to convert the <see cref="ProjectDuration"/> into the <see cref="FormattedText"/> value.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This can be any standard .NET numeric format string (e.g. "f" for fixed-precision number, "n" for number).
		/// </para>
		/// </remarks>
		/// <seealso cref="StringFormatProperty"/>
		/// <seealso cref="FormattedText"/>
		/// <seealso cref="Duration"/>
		/// <seealso cref="Project"/>
		public string StringFormat
		{
            get { return (string)this.GetValue(ProjectDurationPresenter.StringFormatProperty); }
            set { this.SetValue(ProjectDurationPresenter.StringFormatProperty, value); }
		}


		#endregion // StringFormat

        #region FormattedText

        /// <summary>
		/// Identifies the <see cref="FormattedText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FormattedTextProperty;

        private static readonly DependencyPropertyKey FormattedTextPropertyKey;

        /// <summary>
		/// The duration text generated by formatting using the <see cref="StringFormat"/>.
		/// </summary>
		/// <seealso cref="FormattedTextProperty"/>
		/// <seealso cref="StringFormat"/>
		/// <seealso cref="Duration"/>
		/// <seealso cref="Project"/>
		/// <seealso cref="ProjectSettings"/>
		public string FormattedText
		{
            get { return (string)this.GetValue(ProjectDurationPresenter.FormattedTextProperty); }
            private set { this.SetValue(ProjectDurationPresenter.FormattedTextPropertyKey, value); }
		}


        #endregion // FormattedText

        #region Project

        /// <summary>
        /// Identifies the <see cref="Project"/> dependency property.
        /// </summary>
        /// <seealso cref="Project"/>
        /// <seealso cref="OnProjectChanged"/>
        public static readonly DependencyProperty ProjectProperty;

        /// <summary>
        /// Moves this presenter's listener registration from the old project to the new one, so
        /// settings changes on the current project invalidate the text. The old registration is
        /// removed first so a replaced project no longer notifies this presenter.
        /// </summary>
        private static void OnProjectChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ProjectDurationPresenter presenter = (ProjectDurationPresenter)d;

			Project oldValue = e.OldValue as Project;
			Project newValue = e.NewValue as Project;

			if(null != oldValue)
				ScheduleUtilities.RemoveListener(oldValue, presenter);

			if(null != newValue)
				ScheduleUtilities.AddListener(newValue, presenter, true);

			presenter.InvalidateDurationInfo();
		}

		/// <summary>
		/// The <see cref="Project"/> whose settings are used to interpret the <see cref="Duration"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If the <see cref="Project"/> is <see langword="null"/> then the <see cref="ProjectSettings"/> have default values
		/// and 1 day is considered to be 8 hours.
		/// </para>
		/// <para class="body">
		/// If the <see cref="Project"/> is <see langword="null"/> or the <see cref="Project.Settings"/> is <see langword="null"/>
		/// then default settings are applied.
		/// </para>
		/// <para class="body">
		/// The important information is contained in the <see cref="ProjectSettings"/> from the <see cref="Project.SettingsResolved"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="ProjectProperty"/>
		/// <seealso cref="ProjectDuration"/>
		/// <seealso cref="ProjectSettings"/>
		/// <seealso cref="StringFormat"/>
		public Project Project
		{
            get { return (Project)this.GetValue(ProjectDurationPresenter.ProjectProperty); }
            set { this.SetValue(ProjectDurationPresenter.ProjectProperty, value); }
		}


		#endregion // Project
        
		#region Private/Internal methods
		private void InvalidateDurationInfo( )
		{
			_recalculateText = true;
			this.InvalidateMeasure( );
		}

		/// <summary>
		/// Recomputes FormattedText only when dirty. The project's resolved settings drive unit
		/// conversion, or fixed defaults are used when there are none.
		/// </summary>
		private void VerifyFormattedText( )
		{
			if ( _recalculateText == false )
				return;

			ProjectDuration duration = this.Duration;
			Project project = this.Project;

			var format = this.StringFormat;
			// Null when no Project is set, or when the project resolves no settings.
			ProjectSettings settings = project?.SettingsResolved;

			// The flag is cleared before formatting. If the converter throws, the text is not
			// retried until the next invalidation.
			_recalculateText = false;
			if ( settings == null )
			{
				// These defaults stand in for MinutesPerDay, MinutesPerWeek, DaysPerMonth and
				// DurationFormat: 480 minutes is an 8-hour day, and 2400 minutes is five such
				// days.
				this.FormattedText = ProjectDurationConverter.ToString( duration, format, CultureInfo.CurrentCulture, 480, 2400, 20, ProjectDurationFormat.Days );
			}
			else
			{
				this.FormattedText = ProjectDurationConverter.ToString( duration, format, CultureInfo.CurrentCulture, settings.MinutesPerDay, settings.MinutesPerWeek, settings.DaysPerMonth, settings.DurationFormat );
            }
		}
		#endregion // Private/Internal methods

		#region Member Variables

		/// <summary>
		/// Starts dirty so the first measure or ToString produces text even if no property changes.
		/// </summary>
		private bool _recalculateText = true;

		#endregion // Member Variables
		#region IPropertyChangeListener	Implementation
		/// <summary>
		/// Only changes that affect formatting invalidate the text. On a Project that is
		/// SettingsResolved, and on ProjectSettings it is the four values passed to the converter.
		/// Any other property or object type is ignored.
		/// </summary>
		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged( object dataItem, string property, object extraInfo )
		{
			Project project = dataItem as Project;
			if ( project != null )
			{
				switch ( property )
				{
					case "SettingsResolved":
						this.InvalidateDurationInfo( );
						break;
				}

				return;
			}

			ProjectSettings settings = dataItem as ProjectSettings;
			if ( settings != null )
			{
				switch ( property )
				{
					case "MinutesPerDay":
					case "MinutesPerWeek":
					case "DaysPerMonth":
					case "DurationFormat":
						this.InvalidateDurationInfo( );
						break;
				}
			}
		}
		#endregion // IPropertyChangeListener	Implementation
	}
}
