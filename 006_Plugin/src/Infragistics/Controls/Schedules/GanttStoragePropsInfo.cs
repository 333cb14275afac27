using System;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The stored properties of a project object type: where each object keeps its values (its storage:
	/// its own fields by default, or the data item it stands for when the object comes from a bound list), and
	/// the copying of the values between storages.
	/// </summary>
	internal abstract class GanttStoragePropsInfo<T> : StoragePropsInfo where T : class
	{
		/// <summary>Gives the storage an object currently uses.</summary>
		internal Func<T, IPropertyStorage<T, int>> _storageRetriever;

		/// <summary>The storage over the objects' own fields.</summary>
		internal IPropertyStorage<T, int> _defaultStorage;

		protected GanttStoragePropsInfo()
		{
			// the default storage is made when the properties are described
			var props = this.Props;
		}

		/// <summary>
		/// Called when a property of the object changed in its fields: when the object uses another storage
		/// (its data item), the new value is written there.
		/// </summary>
		internal void SyncPropToStorage(T item, string propertyName)
		{
			if (item == null || _storageRetriever == null || _defaultStorage == null)
				return;

			IPropertyStorage<T, int> storage = _storageRetriever(item);

			if (storage == null || object.ReferenceEquals(storage, _defaultStorage))
				return;

			if (string.IsNullOrEmpty(propertyName))
			{
				this.CopyValues(item, _defaultStorage, item, storage, null, null);
				return;
			}

			PropInfo info = this.GetPropInfoFromName(propertyName);

			if (info != null)
				info.CopyValue(item, _defaultStorage, item, storage);
		}

		/// <summary>
		/// Copies the values of all (or of the given, or all but the excluded) properties from one object and
		/// storage to another.
		/// </summary>
		internal void CopyValues(T source, IPropertyStorage<T, int> sourceStorage, T destination, IPropertyStorage<T, int> destinationStorage, int[] properties, int[] excludedProperties)
		{
			if (sourceStorage == null || destinationStorage == null || object.ReferenceEquals(sourceStorage, destinationStorage) && object.ReferenceEquals(source, destination))
				return;

			var props = this.Props;

			foreach (int key in props)
			{
				if (properties != null && Array.IndexOf(properties, key) < 0)
					continue;

				if (excludedProperties != null && Array.IndexOf(excludedProperties, key) >= 0)
					continue;

				try
				{
					props[key].CopyValue(source, sourceStorage, destination, destinationStorage);
				}
				catch (InvalidOperationException)
				{
					// a read-only property (e.g. a collection) is not copied
				}
			}
		}
	}
}
