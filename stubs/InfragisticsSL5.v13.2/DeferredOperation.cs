// Stand-in for Infragistics' shared base library (outside code): runs an action later, once.
using System;
using System.Threading;

namespace Infragistics
{
	/// <summary>
	/// Runs an action asynchronously on the current synchronization context (the UI thread's dispatcher in
	/// the program). Starting it again while pending does nothing; it can be cancelled. Where there is no
	/// synchronization context (a plain thread) the action runs at once.
	/// </summary>
	public class DeferredOperation
	{
		private readonly Action _action;
		private int _version;
		private bool _isPending;

		public DeferredOperation(Action action)
		{
			CoreUtilities.ValidateNotNull(action, "action");
			_action = action;
		}

		public bool IsOperationPending
		{
			get { return _isPending; }
		}

		public void StartAsyncOperation()
		{
			if (_isPending)
				return;

			SynchronizationContext context = SynchronizationContext.Current;

			if (context == null)
			{
				_action();
				return;
			}

			_isPending = true;
			int version = ++_version;
			context.Post(state => this.OnOperation(version), null);
		}

		public void CancelPendingOperation()
		{
			_isPending = false;
			_version++;
		}

		/// <summary>Runs the pending action now (if one is pending).</summary>
		public void ProcessPendingOperation()
		{
			if (_isPending)
				this.OnOperation(_version);
		}

		private void OnOperation(int version)
		{
			if (!_isPending || version != _version)
				return;

			_isPending = false;
			_action();
		}
	}
}
