/*
 * Lazily builds two keyed column collections, one for built-in and one for custom column
 * definitions, each keyed by the definition's Key with the project's key comparer, plus a combined
 * view over both. The helper registers itself as a property change listener on each collection
 * when it is created.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	internal class TableHelper : PropertyChangeNotifierExtended
	{
		private KeyedObservableCollection<ProjectColumnDefinition, string> _customColumns;
		private KeyedObservableCollection<ProjectColumnDefinition, string> _builtInColumns;
		private KeyedAggregateCollection<ProjectColumnDefinition, string> _allColumns;

		internal TableHelper() { }
		internal IKeyedList<ProjectColumnDefinition, string> AllColumns
		{
			get
			{
				if (null == _allColumns)
				{
					_allColumns = new KeyedAggregateCollection<ProjectColumnDefinition, string>();
					// Built-in columns come before custom ones in the combined view; reading these
					// properties here also creates either collection if it does not exist yet.
					_allColumns.Collections = new KeyedObservableCollection<ProjectColumnDefinition, string>[] { this.BuiltInColumns, this.CustomColumns };
				}

				return _allColumns;
			}
		}
		internal KeyedObservableCollection<ProjectColumnDefinition, string> BuiltInColumns
		{
			get
			{
				if (null == _builtInColumns)
				{
					_builtInColumns = new KeyedObservableCollection<ProjectColumnDefinition, string>("Key", a => a.Key, null, Project.KeyCollectionComparer);
					_builtInColumns.PropChangeListeners.Add(this, false);
				}

				return _builtInColumns;
			}
		}
		public KeyedObservableCollection<ProjectColumnDefinition, string> CustomColumns
		{
			get
			{
				if (null == _customColumns)
				{
					// Built-in keys are passed as disallowed keys for the custom collection, so
					// this getter always creates the built-in collection first.
					IEnumerable<string> disallowedKeys = this.BuiltInColumns.Select(a => a.Key);
					_customColumns = new KeyedObservableCollection<ProjectColumnDefinition, string>("Key", a => a.Key, disallowedKeys, Project.KeyCollectionComparer);
					_customColumns.PropChangeListeners.Add(this, false);
				}

				return _customColumns;
			}
		}
	}
}
