/*
 * Extends the grid's row manager for a project table grid. It ensures the data's item type has a
 * column layout, lets the grid set up each assigned layout and verify its state afterwards, and
 * passes on items source changes. It also wraps row removal in a scope supplied by the grid and
 * chooses specialised column types for durations, dates, decimals and enums.
 */
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using System;
using static Infragistics.Controls.Schedules.ProjectUtilities;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ProjectTableRowsManager : XamGridRowsManager
	{
		private ProjectTableGrid _grid;

		internal ProjectTableRowsManager(ProjectTableGrid grid)
			: base(grid)
		{
			_grid = grid;
		}

		

		protected override void InitializeData()
		{
			var dataManager = this.DataManager;
			if (dataManager != null)
			{
				// The layout is keyed by the item type's full name, so only one is created per
				// type and later calls find it already present.
				var type = dataManager.CachedTypedInfo.CachedType;
				var grid = this.ProjectGrid;
				if (type != null &&
					grid.ColumnLayouts[type.FullName] == null)
				{
					// OnColumnLayoutAssigned calls InitializeColumnLayout on the grid
					// so we don't call it here
					var key = type.FullName;
					ColumnLayout layout = new ColumnLayout(grid)
						{
							Key = key,
							TargetTypeName = key,
							AutoGenerateColumns = false
						};
					grid.ColumnLayouts.Add(layout);
				}
			}

			base.InitializeData();
		}

		protected override void OnColumnLayoutAssigned(ColumnLayout layout)
		{
			var grid = this.ProjectGrid ?? (layout != null ? layout.Grid as ProjectTableGrid : null);
			bool initializeAndVerify = grid != null && layout.TargetTypeName != null;
			if (initializeAndVerify)
			{
				grid.InitializeColumnLayout(layout);
			}

			// Layout setup runs before the base assignment and state verification after it, both
			// only for a layout with a target type name.
			base.OnColumnLayoutAssigned(layout);

			if(initializeAndVerify)
			{
				grid.VerifyState();
			}
		}

		protected override void OnItemsSourceChanged(bool invalidateSelectionAndActivation)
		{
			var grid = this.ProjectGrid;
            
            // this method can be called before this.ColumnLayout has been assigned.
			if (grid != null && this.ColumnLayout != null && this.ColumnLayout.TargetTypeName != null)
			{
				grid.OnItemsSourceChanged();
			}

			base.OnItemsSourceChanged(invalidateSelectionAndActivation);
		}

		protected override void RemoveRange(IList<Row> itemsToRemove)
		{
			var pjgrid = this.ProjectGrid;
			// The grid's scope, or an empty one when the grid supplies none, is disposed once the
			// base removal finishes, even if the removal throws.
			using(var definition = pjgrid != null && pjgrid.RemoveRangeDisposeCreator != null ? pjgrid.RemoveRangeDisposeCreator() : EmptyDisposable.Instance)
			{
				base.RemoveRange(itemsToRemove);                
			}
		}

		internal ProjectTableGrid ProjectGrid
		{
			// Falls back to the base Grid when the field is null.
			get { return _grid ?? this.Grid as ProjectTableGrid; }
		}

		internal ColumnBase CreateColumn(string key, System.Type dataType)
		{
			var field = new DataField(key, dataType);
			ColumnBase column;
			// Durations, dates and decimals get dedicated column types, including the nullable
			// forms of dates and decimals. Enums get an enum column, and all other types get the
			// base's generated column.
			if (dataType == typeof(ProjectDuration) ||
				dataType == typeof(ManualProjectDuration))
			{
				column = new ManualProjectDurationColumn();
			}
			else if (dataType == typeof(ManualDateTime) ||
				dataType == typeof(DateTime?) ||
				dataType == typeof(DateTime))
			{
				column = new ManualDateTimeColumn();
			}
			else if (dataType == typeof(decimal?) ||
				dataType == typeof(decimal))
			{
				column = new PercentColumn();
			}
			else if (dataType.IsEnum)
			{
				column = new EnumColumn();
			}
			else
			{
				column = GenerateColumnForField(field);
			}

			// Key and DataType are set on every column, replacing whatever a generated column
			// carried.
			column.Key = key;
			column.DataType = dataType;
			return column;
		}
	}
}
