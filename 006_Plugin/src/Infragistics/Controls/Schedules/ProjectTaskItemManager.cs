using System;
using System.ComponentModel;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Creates the task of each data item of a <see cref="ListBackedProject"/>: the task keeps its values in the data item.
	/// </summary>
	internal class ProjectTaskItemManager : ViewItemManager<ProjectTask>
	{
		private readonly ProjectTaskListManager _listManager;
		private readonly IPropertyStorage<ProjectTask, int> _storage;
		private readonly IPropertyChangeListener _listEventListener;

		internal ProjectTaskItemManager(ProjectTaskListManager listManager, IPropertyStorage<ProjectTask, int> storage, IFieldValueAccessor idField, IPropertyChangeListener listEventListener)
			: base(idField)
		{
			_listManager = listManager;
			_storage = storage;
			_listEventListener = listEventListener;
		}

		protected override ProjectTask CreateViewItemOverride(object dataItem, IdToken token)
		{
			ProjectTask task = new ProjectTask();
			task.DataItem = token;

			if (_storage != null && !_listManager.IsListViewItemsList)
				task.InitializeStorage(_storage);

			INotifyPropertyChanged npc = dataItem as INotifyPropertyChanged;

			if (npc != null)
			{
				WeakReference weakTask = new WeakReference(task);

				// a change of the data item is a change of the task
				npc.PropertyChanged += (s, e) =>
				{
					ProjectTask target = CoreUtilities.GetWeakReferenceTargetSafe(weakTask) as ProjectTask;

					if (target == null)
						return;

					ProjectTask.StorageProps.Info.RaisePropertyChangedEvent(target, e.PropertyName);

					if (_listEventListener != null)
						_listEventListener.OnPropertyValueChanged(s, e.PropertyName, target);
				};
			}

			return task;
		}

		public override object GetDataItem(ProjectTask viewItem)
		{
			var token = ProjectTask.StorageProps.Info.GetDataItemInternal(viewItem) as IdToken;

			return token != null ? token.DataItem : null;
		}
	}
}
