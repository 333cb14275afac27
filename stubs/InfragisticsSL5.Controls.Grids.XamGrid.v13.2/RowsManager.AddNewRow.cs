// Stand-in for Infragistics' XamGrid (outside code): the add-new row, the summaries and the row events of a level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public partial class RowsManager
	{
		private RowCollection _rowCollection;
		private AddNewRow _addNewRowTop;
		private readonly SummaryResultCollection _summaryResults = new SummaryResultCollection();

		/// <summary>The row, above the data rows, where the user types a new item; made for a new item of the rows' type.</summary>
		public AddNewRow AddNewRowTop
		{
			get
			{
				Type type = _dataManager != null ? _dataManager.CachedTypedInfo.CachedType : null;

				// the items source changed to items of another type: the row starts again with an item of that type
				if (_newItem != null && _newItem.GetType() != type)
					this.ResetAddNewRow();

				if (_addNewRowTop == null && this.ResolveNewItem() != null)
					_addNewRowTop = new AddNewRow(this, this.ResolveNewItem());

				return _addNewRowTop;
			}
		}

		private SummaryRow _summaryRow;

		/// <summary>The row showing the summaries of the level.</summary>
		public SummaryRow SummaryRow
		{
			get { return _summaryRow ?? (_summaryRow = new SummaryRow(this)); }
		}

		/// <summary>The results of the summaries of the level, computed by <see cref="RefreshSummaries"/>.</summary>
		public SummaryResultCollection SummaryResultCollection
		{
			get { return _summaryResults; }
		}

		private object _newItem;

		private object ResolveNewItem()
		{
			if (_newItem == null)
				_newItem = this.CreateNewItem();

			return _newItem;
		}

		/// <summary>Makes a data item of the rows' type (with its parameterless constructor), or null.</summary>
		internal object CreateNewItem()
		{
			Type type = _dataManager != null ? _dataManager.CachedTypedInfo.CachedType : null;

			if (type == null || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
				return null;

			return Activator.CreateInstance(type);
		}

		/// <summary>A row for a new data item, not in the items source.</summary>
		internal Row CreateNewRow()
		{
			object item = this.CreateNewItem();
			return item == null ? null : new Row(-1, this, item);
		}

		/// <summary>Drops the item typed in the add-new row: the row starts again with a new item.</summary>
		internal void ResetAddNewRow()
		{
			_newItem = null;
			_addNewRowTop = null;
		}

		/// <summary>
		/// Adds the item of the add-new row to the items source, unless a RowAdding handler cancels it; the add-new
		/// row then starts again with a new item. Returns the row made for the added item, or null.
		/// </summary>
		internal Row CommitAddNewRow(AddNewRow addNewRow)
		{
			IList source = _dataManager != null ? _dataManager.DataSource as IList : null;

			if (source == null)
				return null;

			var args = new CancellableRowAddingEventArgs { Row = addNewRow, InsertionIndex = source.Count };
			_grid.OnRowAdding(args);

			if (args.Cancel)
			{
				// a handler that cancels may have put the item in the items source itself (Rows.Insert)
				if (source.Contains(addNewRow.Data))
				{
					this.SyncRows();
					this.ResetAddNewRow();
				}

				return null;
			}

			if (args.InsertionIndex >= 0 && args.InsertionIndex < source.Count)
				source.Insert(args.InsertionIndex, addNewRow.Data);
			else
				source.Add(addNewRow.Data);

			this.SyncRows();
			this.ResetAddNewRow();

			Row added = _rows.FirstOrDefault(r => object.ReferenceEquals(r.Data, addNewRow.Data));

			if (added != null)
				_grid.OnRowAdded(new RowEventArgs { Row = added });

			return added;
		}

		/// <summary>Makes the rows follow an items source that does not tell its changes.</summary>
		internal void SyncRows()
		{
			if (_hookedSource == null && _dataManager != null)
				this.OnSourceCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>Raises InitializeRow for the rows made since the last call.</summary>
		private void OnRowsRebuilt()
		{
			foreach (Row row in _rows.ToList())
			{
				if (!row.IsInitialized)
				{
					row.IsInitialized = true;
					_grid.OnInitializeRow(new InitializeRowEventArgs { Row = row });
				}
			}
		}

		/// <summary>Computes the summaries of the grid's summary definitions over the data rows.</summary>
		public override void RefreshSummaries()
		{
			_summaryResults.Clear();

			foreach (SummaryDefinition definition in _grid.SummaryRowSettings.SummaryDefinitionCollection)
			{
				if (definition.SummaryOperand == null)
					continue;

				var values = _rows.Select(r => DataManagerBase.ResolveValue(r.Data, definition.ColumnKey)).ToList();
				_summaryResults.Add(new SummaryResult(definition, definition.SummaryOperand.Calculate(values)));
			}
		}
	}
}
