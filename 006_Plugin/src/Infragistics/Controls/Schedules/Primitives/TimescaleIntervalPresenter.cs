using System;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Controls.Schedules;
using System.Windows.Automation.Peers;


namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Represents a single interval within the timescale headers.
	/// </summary>
	public class TimescaleIntervalPresenter : Control
	{
		#region Private Members

		private TimescaleIntervalInfo _intervalInfo;
		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TimescaleIntervalPresenter"/> class.
		/// </summary>
		public TimescaleIntervalPresenter()
		{
			this.DefaultStyleKey = typeof(TimescaleIntervalPresenter);

			// Created once per presenter and never replaced, so IntervalInfo is never null. The
			// info is given this presenter.
			_intervalInfo = new TimescaleIntervalInfo(this);
		}
		#endregion // Constructor

		#region Base class overrides

		/// <summary>
		/// Returns a <see cref="AutomationPeer"/> for use by the Silverlight automation infrastructure.
		/// </summary>
		/// <returns>A <see cref="AutomationPeer"/> object for the <see cref="TimescaleIntervalPresenter"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new AutomationPeers.TimescaleIntervalPresenterAutomationPeer(this);
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific <see cref="T:System.Windows.Size"/> information to the layout system.
		/// </summary>
		/// <param name="availableSize">The <see cref="T:System.Windows.Size"/> object to constrain to, representing which size to return.</param>
		/// <returns>
		/// A <see cref="T:System.Windows.Size"/> based on <paramref name="availableSize"/>, which can be infinite (<see cref="F:System.Double.PositiveInfinity"/>), to meet the specific class needs, or  <see cref="F:System.Windows.Size.Empty"/> if no specific size.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// give the IntervalInfo a chance to process any pending data before we evaluate its selector.
			_intervalInfo.ProcessPendingChanges();

			// Runs only after pending changes are processed, so the template is measured against
			// current interval content.
			return base.MeasureOverride(availableSize);
		}
		
		#endregion // Base class overrides

		#region Public Properties

		#region IntervalInfo

		/// <summary>
		/// Gets an object that provides the content of the presenter
		/// </summary>
		public TimescaleIntervalInfo IntervalInfo
		{
			get { return _intervalInfo; }
		}

		#endregion // IntervalInfo

		#endregion // Public Properties
	}
}
