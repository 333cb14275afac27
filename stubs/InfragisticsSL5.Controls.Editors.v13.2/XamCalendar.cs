// Stand-in for Infragistics' editors library (outside code): a calendar on WPF's, telling when the user picked a date.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Editors
{
	/// <summary>A month calendar where the user selects dates.</summary>
	public class XamCalendar : Calendar
	{
		public XamCalendar()
		{
			base.SelectedDatesChanged += this.OnBaseSelectedDatesChanged;
		}

		/// <summary>Raised when the selected dates changed.</summary>
		public new event EventHandler<SelectedDatesChangedEventArgs> SelectedDatesChanged;

		/// <summary>Raised when the user picked a date (a click on a day, or Enter).</summary>
		public event EventHandler SelectionCommitted;

		/// <summary>The date the calendar shows (its month).</summary>
		public DateTime? ActiveDate
		{
			get { return this.DisplayDate; }
			set { this.DisplayDate = value ?? DateTime.Today; }
		}

		/// <summary>What the calendar shows now.</summary>
		public CalendarZoomMode CurrentMode
		{
			get { return (CalendarZoomMode)(int)this.DisplayMode; }
			set { this.DisplayMode = (CalendarMode)(int)Math.Max((int)value, (int)this.MinCalendarMode); }
		}

		/// <summary>The most detailed mode the calendar shows.</summary>
		public CalendarZoomMode MinCalendarMode { get; set; }

		/// <summary>Shows the month of the date.</summary>
		public void BringDateIntoView(DateTime date)
		{
			this.DisplayDate = date;
		}

		private void OnBaseSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
		{
			var handler = this.SelectedDatesChanged;

			if (handler != null)
				handler(this, new SelectedDatesChangedEventArgs(e.AddedItems.OfType<DateTime>().ToList(), e.RemovedItems.OfType<DateTime>().ToList()));
		}

		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);

			if (this.DisplayMode == CalendarMode.Month && this.SelectedDate != null && e.OriginalSource is System.Windows.DependencyObject
				&& FindAncestor<System.Windows.Controls.Primitives.CalendarDayButton>((System.Windows.DependencyObject)e.OriginalSource) != null)
				this.RaiseSelectionCommitted();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Key == Key.Enter && this.SelectedDate != null)
				this.RaiseSelectionCommitted();
		}

		private void RaiseSelectionCommitted()
		{
			var handler = this.SelectionCommitted;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private static T FindAncestor<T>(System.Windows.DependencyObject element) where T : class
		{
			for (; element != null; element = System.Windows.Media.VisualTreeHelper.GetParent(element))
			{
				if (element is T)
					return (T)(object)element;
			}

			return null;
		}
	}
}
