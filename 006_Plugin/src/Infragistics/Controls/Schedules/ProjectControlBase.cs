/*
 * A base WPF control that hosts a Project and a view provider that displays it, parenting both
 * into a hidden measure panel so they can load their templates and data even before they are
 * shown. Dependency property callbacks and a single PropertyChangeListener send changes to
 * OnSubObjectPropertyChanged. That method combines the blocking errors of the project and the
 * resolved view provider into BlockingError, and BlockingError picks the Error or NoError visual
 * state. State is checked either at once in EndInit or later through a deferred operation, with
 * bit flags guarding each pass. When no ViewProvider is given, a default provider is created on
 * demand, and the time zone provider follows the project's or falls back to the default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The RootPanel Grid receives the measure panel. ChangeVisualState moves between the two
	/// ErrorStates based on BlockingError.
	/// </summary>
	[TemplatePart(Name = ProjectControlBase.PartRootPanel, Type = typeof(Grid))]
	[TemplateVisualState(GroupName = "ErrorStates", Name = "Error")]
	[TemplateVisualState(GroupName = "ErrorStates", Name = "NoError")]
	public abstract class ProjectControlBase : System.Windows.Controls.Control, ISupportInitialize
	{
		#region Constants
		/// <summary>
		/// The name OnApplyTemplate looks up with GetTemplateChild. The part is optional, because a
		/// missing or non-Grid part leaves _rootPanel null.
		/// </summary>
		internal const string PartRootPanel = "RootPanel";
		#endregion Constants

		#region Static Constructor

		/// <summary>
		/// Read-only properties are registered through a key, so only this class can set them.
		/// Callers see just the public DependencyProperty taken from that key.
		/// </summary>
		static ProjectControlBase()
		{
			// Defaults to null. Any change moves the visual state with transitions.
			ProjectControlBase.BlockingErrorPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("BlockingError",
				typeof(DataErrorInfo), typeof(ProjectControlBase),
				null, new PropertyChangedCallback(OnBlockingErrorChanged));
			ProjectControlBase.BlockingErrorProperty = ProjectControlBase.BlockingErrorPropertyKey.DependencyProperty;

			// Defaults to true through the shared boxed value.
			ProjectControlBase.IsTouchSupportEnabledProperty = DependencyPropertyUtilities.Register("IsTouchSupportEnabled",
				typeof(bool), typeof(ProjectControlBase), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox,
					new PropertyChangedCallback(OnIsTouchSupportEnabledChanged)));

			ProjectControlBase.ProjectProperty = DependencyPropertyUtilities.Register("Project",
				typeof(Project), typeof(ProjectControlBase), DependencyPropertyUtilities.CreateMetadata((Project)null,
					new PropertyChangedCallback(OnProjectChanged)));

			ProjectControlBase.ViewProviderProperty = DependencyPropertyUtilities.Register("ViewProvider",
				typeof(ProjectViewProviderBase), typeof(ProjectControlBase), DependencyPropertyUtilities.CreateMetadata((ProjectViewProviderBase)null,
					new PropertyChangedCallback(OnViewProviderChanged)));

			// Set only from OnViewProviderChanged or VerifyViewProviderResolved. Its callback
			// keeps the _viewProviderResolved field and listener hook in step.
			ProjectControlBase.ViewProviderResolvedPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("ViewProviderResolved",
				typeof(ProjectViewProviderBase), typeof(ProjectControlBase), null, new PropertyChangedCallback(OnViewProviderResolvedChanged));
			ProjectControlBase.ViewProviderResolvedProperty = ProjectControlBase.ViewProviderResolvedPropertyKey.DependencyProperty;
		}

		#endregion Static Constructor

		#region Constructors
		/// <summary>
		/// The listener sends every watched change to OnSubObjectPropertyChanged, and the deferred
		/// operation later calls VerifyState. Assigning the default time zone provider here hooks
		/// the listener to it from the start.
		/// </summary>
		internal ProjectControlBase()
		{
			this._listener = new PropertyChangeListener<ProjectControlBase>(this, OnSubObjectPropertyChanged);
			this._deferredValidationOperation = new DeferredOperation(VerifyState);
			this._measureHelper = new MeasureHelper(this.SetTemplateItemExtent);

			this.TimeZoneInfoProviderResolved = TimeZoneInfoProvider.DefaultProvider;
		}
		#endregion Constructors

		#region Methods
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Detaches the measure panel from the old root before the new template part replaces
			// it, so the panel is never parented twice.
			PresentationUtilities.ReparentElement(_rootPanel, _measureHelper.Panel, false);

			Grid oldValue = _rootPanel;

			_rootPanel = base.GetTemplateChild(ProjectControlBase.PartRootPanel) as Grid;

			// The measure panel is created once and reused across template changes.
			if (null == _measureHelper.Panel)
			{
				_measureHelper.Panel = new MeasurePanel();
			}

			if (null != _rootPanel)
			{
				// keep the measure panel in the first child position so they will layout between the initial position
				// and being moved into the content by the provider
				_rootPanel.Children.Insert(0, _measureHelper.Panel);
			}

			// Template items are built only when none exist yet, so reapplying a template does not
			// duplicate them.
			if (0 == _measureHelper.TemplateItemCount)
			{
				this.InitializeTemplatePanel();
			}

			// Puts the current Project in the measure panel if it is not already there.
			PresentationUtilities.ReparentElement(_measureHelper.Panel, this.Project, true);

			// When the default time zone provider has no local token yet, a temporary data manager
			// is parented, templated and made to verify time zones.
			if (null == TimeZoneInfoProvider.DefaultProvider.LocalToken)
			{
				// This will initialize the default TimeZoneInfoProvider
				XamScheduleDataManager dataManager = new XamScheduleDataManager();
				PresentationUtilities.ReparentElement(_measureHelper.Panel, dataManager, true);
				dataManager.ApplyTemplate();
				dataManager.VerifyTimeZones();
			}

			// Derived classes see the panel swap only after the measure panel and Project are in
			// place.
			this.OnRootPanelChanged(oldValue, _rootPanel);

			// No transitions here, so the state appears at once when the template loads.
			this.ChangeVisualState(false);
		}

		/// <summary>
		/// Runs when BlockingError changes and moves the control to the Error or NoError state,
		/// with transitions.
		/// </summary>
		private static void OnBlockingErrorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ProjectControlBase view = target as ProjectControlBase;

			view.UpdateVisualState();
		}

		/// <summary>
		/// Gets the <see cref="DataErrorInfo"/> representing a blocking error that restricts the control from performing its proper duties.  Can be null.
		/// </summary>
		/// <seealso cref="BlockingErrorProperty"/>
		public DataErrorInfo BlockingError
		{
			get
			{
				return (DataErrorInfo)this.GetValue(ProjectControlBase.BlockingErrorProperty);
			}
			private set
			{
				this.SetValue(ProjectControlBase.BlockingErrorPropertyKey, value);
			}
		}

		private static void OnIsTouchSupportEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectControlBase control = (ProjectControlBase)d;
			control.OnIsTouchSupportEnabledChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Hook for derived classes. The base does nothing.
		/// </summary>
		internal virtual void OnIsTouchSupportEnabledChanged(bool oldValue, bool newValue) { }

		/// <summary>
		/// Gets or sets whether this control should try to better support the touch input mode.
		/// </summary>
		/// <seealso cref="IsTouchSupportEnabledProperty"/>
		public bool IsTouchSupportEnabled
		{
			get
			{
				return (bool)this.GetValue(ProjectControlBase.IsTouchSupportEnabledProperty);
			}
			set
			{
				this.SetValue(ProjectControlBase.IsTouchSupportEnabledProperty, value);
			}
		}

		/// <summary>
		/// The order matters. The _project field and listener hook are swapped first, so that the
		/// derived hook and any blocking error recount read the new project.
		/// </summary>
		private static void OnProjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectControlBase view = (ProjectControlBase)d;
			Project oldProject = e.OldValue as Project;
			Project newProject = e.NewValue as Project;

			ScheduleUtilities.ManageListenerHelper<Project>(ref view._project, newProject, view._listener, true);

			// reparent the Project into the Measure panel if not already so that it can load its data item even if not put into the visual tree to display
			PresentationUtilities.ReparentElement(view.MeasureHelper.Panel, oldProject, false);
			// The old project leaves the measure panel before the new one enters it.
			PresentationUtilities.ReparentElement(view.MeasureHelper.Panel, newProject, true);

			view.OnProjectChanged(oldProject, newProject);
			// Passes the property change on through the listener with no hook into the new object.
			view.NotifyListenersHelper(e, false, false);
		}

		internal abstract void OnProjectChanged(Project oldValue, Project newValue);

		/// <summary>
		/// Gets or sets the <see cref="Project"/> to which this control is bound.
		/// </summary>
		/// <seealso cref="ProjectProperty"/>
		public Project Project
		{
			get
			{
				return (Project)this.GetValue(ProjectControlBase.ProjectProperty);
			}
			set
			{
				this.SetValue(ProjectControlBase.ProjectProperty, value);
			}
		}

		/// <summary>
		/// Setting ViewProviderResolved below raises OnViewProviderResolvedChanged, which hooks the
		/// provider and recounts errors.
		/// </summary>
		private static void OnViewProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectControlBase view = (ProjectControlBase)d;
			ProjectViewProviderBase oldProvider = e.OldValue as ProjectViewProviderBase;
			ProjectViewProviderBase newProvider = e.NewValue as ProjectViewProviderBase;

			// reparent the provider into the Measure panel if not already so that it can load it template to display
			// do it here to make sure it get's removed before b eing set as the resolved
			PresentationUtilities.ReparentElement(view.MeasureHelper.Panel, oldProvider, false);
			PresentationUtilities.ReparentElement(view.MeasureHelper.Panel, newProvider, true);

			// A null provider is stored as resolved here. The getter later replaces it with a
			// DefaultProjectViewProvider, because a local null still counts as not set in
			// VerifyViewProviderResolved.
			view.ViewProviderResolved = newProvider;
		}

		/// <summary>
		/// Gets or sets the <see cref="ProjectViewProviderBase"/> that will display the data from the <see cref="Project"/>.
		/// </summary>
		/// <seealso cref="ViewProviderProperty"/>
		public ProjectViewProviderBase ViewProvider
		{
			get
			{
				return (ProjectViewProviderBase)this.GetValue(ProjectControlBase.ViewProviderProperty);
			}
			set
			{
				this.SetValue(ProjectControlBase.ViewProviderProperty, value);
			}
		}

		/// <summary>
		/// Reads the field rather than the property, because the getter reads the field. The hook
		/// must therefore be updated before AggregateBlockingErrors runs.
		/// </summary>
		private static void OnViewProviderResolvedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectControlBase control = d as ProjectControlBase;
			ProjectViewProviderBase newValue = e.NewValue as ProjectViewProviderBase;

			ScheduleUtilities.ManageListenerHelper<ProjectViewProviderBase>(ref control._viewProviderResolved, newValue, control._listener, true);

			control.AggregateBlockingErrors();

			control.OnViewProviderChanged();
		}

		internal virtual void OnViewProviderChanged()
		{
		}

		/// <summary>
		/// Gets the value of the <see cref="ProjectControlBase.ViewProvider"/> or the default <see cref="ProjectViewProviderBase"/>.
		/// </summary>
		/// <seealso cref="ViewProviderResolvedProperty"/>
		[Browsable(false)]
		public ProjectViewProviderBase ViewProviderResolved
		{
			// Reading this getter can create and assign the default provider as a side effect.
			get
			{
				if (null == _viewProviderResolved)
				{
					this.VerifyViewProviderResolved();
				}

				return _viewProviderResolved;
			}
			private set
			{
				this.SetValue(ProjectControlBase.ViewProviderResolvedPropertyKey, value);
			}
		}

		#region Properties

		#region Internal

		internal bool IsInitializing
		{
			get { return this.GetFlag(InternalFlags.IsInitializing); }
		}

		internal bool IsVerifyingState
		{
			get { return this.GetFlag(InternalFlags.IsVerifyingState); }
		}
		/// <summary>
		/// AllVerifyStateFlags is zero, so this is false in the base class. A repeat verification
		/// is only queued when a derived class overrides this.
		/// </summary>
		internal virtual bool IsVerifyStateNeeded
		{
			get { return this.GetFlag(InternalFlags.AllVerifyStateFlags); }
		}

		internal IPropertyChangeListener Listener { get { return _listener; } }

		internal MeasureHelper MeasureHelper
		{
			get { return _measureHelper; }
		}

		internal abstract bool ShouldQueueTouchActions { get; }

		/// <summary>
		/// Never returns null: an unset field falls back to the default provider.
		/// </summary>
		internal TimeZoneInfoProvider TimeZoneInfoProviderResolved
		{
			get
			{
				var value = _timeZoneInfoProviderResolved ?? TimeZoneInfoProvider.DefaultProvider;

				Debug.Assert(null != value, "The _timeZoneInfoProviderResolved cannot be null");

				return value;
			}
			// A null value is stored as the default provider. Listeners are told only when the
			// value differs from the field.
			private set
			{
				if (value != _timeZoneInfoProviderResolved)
				{
					// un/bind to the provider
					ScheduleUtilities.ManageListenerHelper<TimeZoneInfoProvider>(ref _timeZoneInfoProviderResolved, value ?? TimeZoneInfoProvider.DefaultProvider, _listener, true);

					_listener.OnPropertyValueChanged(this, "TimeZoneInfoProviderResolved", null);
				}
			}
		}

		#endregion Internal

		#endregion Properties

		#endregion Methods

		#region IScheduleControl Members

		/// <summary>
		/// While the flag is set, code that checks IsInitializing can defer work until EndInit.
		/// </summary>
		public virtual void BeginInit()
		{
			this.SetFlag(InternalFlags.IsInitializing, true);
		}

		/// <summary>
		/// Clears the flag before verifying, so VerifyState sees initialization as finished.
		/// </summary>
		public virtual void EndInit()
		{
			this.SetFlag(InternalFlags.IsInitializing, false);

			this.VerifyState();
		}

		#endregion

		#region Internal Methods
		internal abstract void EnqueueTouchAction(Action<ScrollInfoTouchAction> action);

		/// <summary>
		/// Any non-null BlockingError wins. Otherwise NoError is applied.
		/// </summary>
		internal virtual void ChangeVisualState(bool useTransitions)
		{
			if (null != this.BlockingError)
			{
				VisualStateManager.GoToState(this, "Error", useTransitions);
				return;
			}

			VisualStateManager.GoToState(this, "NoError", useTransitions);
		}

		/// <summary>
		/// By default no point in the scroll area starts touch scrolling.
		/// </summary>
		internal virtual TouchScrollMode GetScrollModeFromPoint(FrameworkElement scrollAreaElement, Point point, UIElement elementDirectlyOver)
		{
			// by default we want the appointment to be canceled from scrolling
			return TouchScrollMode.None;
		}

		internal virtual void InitializeTemplatePanel()
		{
		}

		internal void NotifyListenersHelper(DependencyPropertyChangedEventArgs e, bool hookIntoNewSubObject, bool useWeakReferenceHook)
		{
			ScheduleUtilities.NotifyListenersHelper(this, e, _listener, hookIntoNewSubObject, useWeakReferenceHook);
		}

		internal virtual void OnRootPanelChanged(Grid oldValue, Grid newValue)
		{
		}
		/// <summary>
		/// Dispatches on the sender: the control itself, the hooked project, or the resolved view
		/// provider. Property names that do not match are ignored.
		/// </summary>
		internal virtual void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			if (dataItem == this)
			{
				#region this
				switch (propertyName)
				{
					#region Project
					case "Project":
						{
							// Without a project, the null passed here makes the setter fall back
							// to the default time zone provider.
							this.TimeZoneInfoProviderResolved = _project != null ? _project.TimeZoneInfoProviderResolved : null;

							#region AggregateBlockingErrors
							this.AggregateBlockingErrors();
							#endregion //AggregateBlockingErrors
						}
						break;
					#endregion //Project
					#region ViewProvider
					case "ViewProvider":
						{
							#region AggregateBlockingErrors
							this.AggregateBlockingErrors();
							#endregion //AggregateBlockingErrors
						}
						break;
					#endregion //ViewProvider
				} 
				#endregion //this
			}
			else if (dataItem == _project)
			{
				#region _project
				switch (propertyName)
				{
					#region BlockingError
					case "BlockingError":
						{
							#region AggregateBlockingErrors
							this.AggregateBlockingErrors();
							#endregion //AggregateBlockingErrors
						}
						break;
					#endregion //BlockingError
					#region TimeZoneInfoProviderResolved
					case "TimeZoneInfoProviderResolved":
						{
							this.TimeZoneInfoProviderResolved = _project.TimeZoneInfoProviderResolved;
						}
						break;
					#endregion //TimeZoneInfoProviderResolved
				} 
				#endregion //_project
			}
			else if(dataItem == this.ViewProviderResolved)
			{
				#region ViewProviderResolved
				// The check above goes through the ViewProviderResolved getter, which may create
				// the default provider before comparing.
				switch (propertyName)
				{
					#region BlockingError
					case "BlockingError":
						{
							#region AggregateBlockingErrors
							this.AggregateBlockingErrors();
							#endregion //AggregateBlockingErrors
						}
						break;
					#endregion //BlockingError
				} 
				#endregion //ViewProviderResolved
			}
		}

		/// <summary>
		/// Nothing is queued during a verification pass, since VerifyState queues again itself if
		/// still needed.
		/// </summary>
		internal void QueueAsyncVerification()
		{
			// we don't need to issue it again (on the Loaded) if we are already verifying - it is set as a noop dispatch operation anyway even if it looks the same.
			bool isVerifying = this.IsVerifyingState;

			if (!isVerifying)
			{
				_deferredValidationOperation.StartAsyncOperation();
			}
		}

		internal virtual void SetTemplateItemExtent(object itemId, double value)
		{
		}

		internal void UpdateVisualState()
		{
			this.ChangeVisualState(true);
		}
		/// <summary>
		/// Cancels any pending deferred call, so a direct call replaces it rather than running
		/// twice.
		/// </summary>
		internal void VerifyState()
		{
			_deferredValidationOperation.CancelPendingOperation();

			// The old flag value is restored in finally, so nested calls keep the outer pass
			// marked, even if the override throws.
			bool wasVerifying = this.IsVerifyingState;

			this.SetFlag(InternalFlags.IsVerifyingState, true);

			try
			{
				this.VerifyStateOverride();
			}
			finally
			{
				this.SetFlag(InternalFlags.IsVerifyingState, wasVerifying);
			}

			// Checked after the flag is restored. Leftover work is queued again rather than looped
			// here.
			if (this.IsVerifyStateNeeded)
			{
				// Issue the reverify async - it won't really operate until we settle down.

				_deferredValidationOperation.StartAsyncOperation();
			}
		}

		/// <summary>
		/// The InitializeTemplatePanel flag is cleared as it is used. Panel items are built only
		/// when a measure panel exists and holds no template items.
		/// </summary>
		internal virtual void VerifyStateOverride()
		{
			if (this.GetFlag(InternalFlags.InitializeTemplatePanel))
			{
				this.SetFlag(InternalFlags.InitializeTemplatePanel, false);

				if (null != _measureHelper.Panel && 0 == _measureHelper.TemplateItemCount)
				{
					// this should only get triggered if we get here and the
					// TemplateItemCount is 0
					this.InitializeTemplatePanel();
				}
			}

			this.VerifyViewProviderResolved();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// For example, a project error with no provider error gives a one-item list and a combined
		/// DataErrorInfo. No errors at all clears the local value, so BlockingError returns to its
		/// null default.
		/// </summary>
		private void AggregateBlockingErrors()
		{
			List<DataErrorInfo> errors = new List<DataErrorInfo>(2);

			DataErrorInfo projectEI = _project != null ? _project.BlockingError : null;
			DataErrorInfo vpEI = _viewProviderResolved != null ? _viewProviderResolved.BlockingError : null;

			if (projectEI != null)
				errors.Add(projectEI);

			if (vpEI != null)
				errors.Add(vpEI);

			if (errors.Count == 0)
				this.ClearValue(BlockingErrorPropertyKey);
			else
				this.BlockingError = DataErrorInfo.CreateFromList(errors);
		}

		/// <summary>
		/// True when any bit of the given mask is set. A mask of zero is always false.
		/// </summary>
		private bool GetFlag(InternalFlags flag)
		{
			return (0 != (_flags & flag));
		}

		/// <summary>
		/// Static target handed to the listener, which passes the owning control in explicitly.
		/// </summary>
		private static void OnSubObjectPropertyChanged(ProjectControlBase owner, object dataItem, string propertyName, object extraInfo)
		{
			owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
		}

		/// <summary>
		/// Queues only when some bit of the flag is not yet set. For example, asking again for an
		/// already set flag does nothing.
		/// </summary>
		private void QueueInvalidation(InternalFlags flag)
		{
			if (flag != (_flags & flag))
			{
				this.SetFlag(flag, true);

				this.QueueAsyncVerification();
			}
		}

		private void SetFlag(InternalFlags flag, bool set)
		{
			if (set)
				_flags |= flag;
			else
				_flags &= ~flag;
		}

		/// <summary>
		/// Returns early when a provider is already resolved, or when ViewProvider has a non-null
		/// local value. An unset or locally null ViewProvider gets a new
		/// DefaultProjectViewProvider.
		/// </summary>
		private void VerifyViewProviderResolved()
		{
			if (null != _viewProviderResolved)
				return;

			object value = this.ReadLocalValue(ProjectControlBase.ViewProviderProperty);

			// if they have set this property then we won't use the default
			if (null != value && DependencyProperty.UnsetValue != value)
				return;

			this.ViewProviderResolved = new DefaultProjectViewProvider();
		}
		#endregion

		#region Fields

		// properties
		private static readonly DependencyPropertyKey BlockingErrorPropertyKey;
		public static readonly DependencyProperty BlockingErrorProperty;

		public static readonly DependencyProperty IsTouchSupportEnabledProperty;

		public static readonly DependencyProperty ProjectProperty;

		public static readonly DependencyProperty ViewProviderProperty;

		private static readonly DependencyPropertyKey ViewProviderResolvedPropertyKey;
		public static readonly DependencyProperty ViewProviderResolvedProperty;

        #region Internal

		// private instance variables
		private Grid _rootPanel;		
		/// <summary>
		/// Runs VerifyState asynchronously. StartAsyncOperation queues it and
		/// CancelPendingOperation drops it.
		/// </summary>
		private DeferredOperation _deferredValidationOperation;
		/// <summary>
		/// One listener is shared by the control, the project, the resolved view provider and the
		/// time zone provider.
		/// </summary>
		private PropertyChangeListener<ProjectControlBase> _listener;

		// Internal flags
		private InternalFlags _flags;

		// internal instance variables
		private MeasureHelper _measureHelper;
		/// <summary>
		/// Mirror of ViewProviderResolvedProperty, set by its change callback. Null means nothing
		/// has been resolved yet.
		/// </summary>
		private ProjectViewProviderBase _viewProviderResolved;
		/// <summary>
		/// Mirror of Project kept by ManageListenerHelper, so handlers can compare senders without
		/// reading the dependency property.
		/// </summary>
		private Project _project;
		/// <summary>
		/// Null until set. Readers go through TimeZoneInfoProviderResolved, which falls back to the
		/// default.
		/// </summary>
		private TimeZoneInfoProvider _timeZoneInfoProviderResolved;

        #endregion // Internal

		#endregion

		#region Nested Types

		/// <summary>
		/// The flags use bits 32 to 34 of a long. AllVerifyStateFlags is zero, so it matches no
		/// bit.
		/// </summary>
		[Flags]
		private enum InternalFlags : long
		{
			IsInitializing = (1L << 32),
			IsVerifyingState = (1L << 33),
			InitializeTemplatePanel = (1L << 34),

			AllVerifyStateFlags = 0,
		} 
		#endregion // Nested Types
	}
}
