using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Helper methods shared by the schedule controls: time zone conversions, listener management and errors.
	/// </summary>
	internal static class ScheduleUtilities
	{
		#region Listeners

		internal static void AddListener(object notifier, ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			var ncc = notifier as ITypedSupportPropertyChangeNotifications<object, string>;

			if (ncc != null && listener != null)
				ncc.AddListener(listener, useWeakReference);
		}

		/// <summary>
		/// Has the listener list hear the changes of the collection.
		/// </summary>
		internal static void AddListenerHelper(object notifier, PropertyChangeListenerList listeners)
		{
			AddListener(notifier, listeners, false);
		}

		internal static void RemoveListener(object notifier, ITypedPropertyChangeListener<object, string> listener)
		{
			var ncc = notifier as ITypedSupportPropertyChangeNotifications<object, string>;

			if (ncc != null && listener != null)
				ncc.RemoveListener(listener);
		}

		/// <summary>
		/// Stores <paramref name="newValue"/> in <paramref name="member"/>, moving the listener from the old object to the new one. Returns true when the member changed.
		/// </summary>
		internal static bool ManageListenerHelper<T>(ref T member, T newValue, ITypedPropertyChangeListener<object, string> listener, bool useWeakReference = true) where T : class
		{
			return PropertyChangeListenerList.ManageListenerHelper(ref member, newValue, listener, useWeakReference);
		}

		/// <summary>
		/// Same as <see cref="ManageListenerHelper"/> for members typed as an interface.
		/// </summary>
		internal static bool ManageListenerHelperObj<T>(ref T member, T newValue, ITypedPropertyChangeListener<object, string> listener, bool useWeakReference = true)
		{
			if (object.ReferenceEquals(member, newValue))
				return false;

			RemoveListener(member, listener);
			member = newValue;
			AddListener(newValue, listener, useWeakReference);

			return true;
		}

		/// <summary>
		/// Tells the listener that a dependency property of <paramref name="d"/> changed; when <paramref name="hookIntoNewValue"/> is true
		/// the listener is also moved from the old value of the property to the new one.
		/// </summary>
		internal static void NotifyListenersHelper(DependencyObject d, DependencyPropertyChangedEventArgs e, ITypedPropertyChangeListener<object, string> listener, bool hookIntoNewValue = false, bool useWeakReference = false)
		{
			if (listener == null)
				return;

			if (hookIntoNewValue)
			{
				RemoveListener(e.OldValue, listener);
				AddListener(e.NewValue, listener, useWeakReference);
			}

			listener.OnPropertyValueChanged(d, e.Property.Name, e);
		}

		#endregion // Listeners

		#region Dates

		internal static DateTime ConvertFromUtc(TimeZoneToken token, DateTime utcDate)
		{
			return token == null ? utcDate : token.ConvertFromUtc(utcDate);
		}

		internal static DateRange ConvertFromUtc(TimeZoneToken token, DateRange utcRange)
		{
			return new DateRange(ConvertFromUtc(token, utcRange.Start), ConvertFromUtc(token, utcRange.End));
		}

		internal static DateTime ConvertToUtc(TimeZoneToken token, DateTime localDate)
		{
			return token == null ? localDate : token.ConvertToUtc(localDate);
		}

		internal static DateRange ConvertToUtc(TimeZoneToken token, DateRange localRange)
		{
			return new DateRange(ConvertToUtc(token, localRange.Start), ConvertToUtc(token, localRange.End));
		}

		/// <summary>
		/// Returns the last instant that still belongs to a range ending (exclusively) at <paramref name="end"/>.
		/// </summary>
		internal static DateTime GetNonInclusiveEnd(DateTime end)
		{
			return end > DateTime.MinValue ? end.AddTicks(-1) : end;
		}

		internal static DateTime Max(DateTime x, DateTime y)
		{
			return x > y ? x : y;
		}

		internal static DateTime Min(DateTime x, DateTime y)
		{
			return x < y ? x : y;
		}

		internal static double Max(double x, double y)
		{
			return Math.Max(x, y);
		}

		#endregion // Dates

		#region Errors

		internal static DataErrorInfo CreateBlockingFromId(object context, string resourceId, params object[] args)
		{
			return new DataErrorInfo(SR.GetString(resourceId, args)) { Context = context, Severity = ErrorSeverity.Blocking };
		}

		/// <summary>
		/// Returns the error itself, or the first error it groups, whose severity blocks the project; null when there is none.
		/// </summary>
		internal static DataErrorInfo FindBlockingErrors(DataErrorInfo error)
		{
			if (error == null)
				return null;

			if (error.ErrorList != null)
			{
				foreach (DataErrorInfo item in error.ErrorList)
				{
					DataErrorInfo found = FindBlockingErrors(item);

					if (found != null)
						return found;
				}
			}

			return error.Severity >= ErrorSeverity.Blocking ? error : null;
		}

		internal static void LogDebuggerError(string category, object error)
		{
			Debug.WriteLine(Convert.ToString(error), category);
		}

		#endregion // Errors

		#region Misc

		internal static string BuildList(IEnumerable items, string separator, Func<object, string> toString)
		{
			StringBuilder sb = new StringBuilder();

			foreach (object item in items)
			{
				if (sb.Length > 0)
					sb.Append(separator);

				sb.Append(toString != null ? toString(item) : Convert.ToString(item));
			}

			return sb.ToString();
		}

		internal static List<T> GetEnumValues<T>()
		{
			return Enum.GetValues(typeof(T)).Cast<T>().ToList();
		}

		#endregion // Misc
	}
}
