using System;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A weak event proxy which registers an EventAction. A weak rereference to a model instance is stored internally 
	/// which prevents memory leaks when event is unsubscribed. This proxy updates the UI on data notification.
	/// </summary>
	/// <typeparam name="TInstance">The model instance type.</typeparam>
	/// <typeparam name="TSource">The EventHandler source type.</typeparam>
	/// <typeparam name="TEventArgs">The EventArgs type.</typeparam>
	internal class WeakEventProxy<TInstance, TSource, TEventArgs>
		where TInstance : class
	{
		#region Private Members

		/// <summary>
		/// Held weakly so that the proxy, once subscribed, does not by itself keep the instance
		/// alive.
		/// </summary>
		private WeakReference _instance;

		#endregion // Private Members

		#region Internal Properties

		/// <summary>
		/// Gets or sets the event actions.
		/// </summary>
		internal Action<TInstance, TSource, TEventArgs> EventAction { get; set; }

		/// <summary>
		/// Gets or sets the clean up action.
		/// </summary>
		internal Action<WeakEventProxy<TInstance, TSource, TEventArgs>> CleanAction { get; set; }

		#endregion // Internal Properties

		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="Infragistics.Controls.Maps.WeakEventProxy&lt;TInstance, TSource, TEventArgs&gt;"/> class.
		/// </summary>
		/// <param name="instance">The model instance.</param>
		internal WeakEventProxy(TInstance instance)
		{
			if (instance == null) throw new ArgumentNullException("instance");

			_instance = new WeakReference(instance);
		}

		#endregion // Constructors

		#region Public Methods

		/// <summary>
		/// The event handler.
		/// </summary>
		/// <param name="source">The object that raised the event.</param>
		/// <param name="eventArgs">The event arguments.</param>
		public void EventHandling(TSource source, TEventArgs eventArgs)
		{
			// Target is read once into a local so the instance cannot be collected between the
			// null check and the call.
			TInstance instance = (TInstance)_instance.Target;

			if (instance != null)
			{
				if (EventAction != null) EventAction(instance,
					source,
					eventArgs);
			}
			else
			{
				// The instance has been collected, so the first event afterwards unsubscribes
				// through CleanAction.
				Disconnect();
			}
		}

		/// <summary>
		/// Disconnect the event.
		/// </summary>
		public void Disconnect()
		{
			if (CleanAction != null)
			{
				CleanAction(this);
				// Cleared after running, so later Disconnect calls do nothing; if CleanAction
				// throws, it stays set.
				CleanAction = null;
			}
		}

		#endregion // Public Methods
	}
}
