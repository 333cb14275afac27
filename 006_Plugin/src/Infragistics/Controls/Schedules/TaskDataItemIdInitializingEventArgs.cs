using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A task added to a list backed project needs an id for its new data item; the handler may set
	/// <see cref="DataItemId"/>, else a new id is made.
	/// </summary>
	public class TaskDataItemIdInitializingEventArgs : EventArgs
	{
		private readonly Func<object> _createNewId;
		private object _dataItemId;
		private bool _isIdSet;

		internal TaskDataItemIdInitializingEventArgs(ProjectTask task, object dataItem, Func<object> createNewId)
		{
			this.Task = task;
			this.DataItem = dataItem;
			_createNewId = createNewId;
		}

		public ProjectTask Task { get; private set; }

		public object DataItem { get; private set; }

		public object DataItemId
		{
			get { return this.DataItemIdInternal; }
			set
			{
				_dataItemId = value;
				_isIdSet = true;
			}
		}

		/// <summary>The id set by the handler, or a new one.</summary>
		internal object DataItemIdInternal
		{
			get
			{
				if (!_isIdSet && _createNewId != null)
				{
					_dataItemId = _createNewId();
					_isIdSet = true;
				}

				return _dataItemId;
			}
		}
	}
}
