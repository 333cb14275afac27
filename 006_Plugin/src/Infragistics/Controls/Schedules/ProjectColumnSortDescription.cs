using System.ComponentModel;
using Infragistics;
using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Named item containing information for sorting by a logical column.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// A sort description object consists identifies a <see cref="Grid.Columns">column by its key</see>
	/// and will sort by the values in that column. To support a multi-column sort, add multiple sort
	/// objects to the <see cref="XamProjectGrid.SortDescriptions"/> collection.
	/// </para>
	/// </remarks>
	/// <seealso cref="XamProjectGrid.SortDescriptions"/>
	/// <seealso cref="ProjectColumnDefinition.IsSortable"/>
	/// <seealso cref="XamProjectGrid.AutoGenerateSortableColumns"/>
	/// <seealso cref="ProjectColumnDefinition.SortComparer"/>
	/// <seealso cref="XamProjectGrid.IsSortingCaseSensitive"/>
	/// <seealso cref="ProjectColumnDefinition.AllowCaseSensitiveSort"/>
	public class ProjectColumnSortDescription
	{
		#region Private Members
		/// <summary>
		/// Sealing is one-way: nothing in this class ever clears _isSealed. _direction defaults to
		/// ListSortDirection.Ascending, and _columnKey defaults to null.
		/// </summary>
		private bool _isSealed;
		private string _columnKey;
		private ListSortDirection _direction;
		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ProjectColumnSortDescription"/>.
		/// </summary>
		public ProjectColumnSortDescription()
		{
		}

		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region ColumnKey

		/// <summary>
		/// Returns or sets the column containing the sort values.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// <p class="body">
		/// This exception is thrown if an action is taken to modify the object after it is sealed.
		/// </p>
		/// </exception>
		/// <seealso cref="XamProjectGrid.SortDescriptions"/>
		/// <seealso cref="Direction"/>
		public string ColumnKey
		{
			get
			{
				return _columnKey;
			}
			set
			{
				// The check comes before the assignment, so a sealed description keeps its old key
				// when the setter throws. Null or an empty key is not rejected here.
				this.VerifyNotSealed();

				_columnKey = value;
			}
		}

		#endregion //ColumnKey

		#region Direction

		/// <summary>
		/// Returns or sets whether the column's values are sorted in ascending or descending order.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// <p class="body">
		/// This exception is thrown if an action is taken to modify the object after it is sealed.
		/// </p>
		/// </exception>
		/// <seealso cref="XamProjectGrid.SortDescriptions"/>
		/// <seealso cref="ColumnKey"/>
		public ListSortDirection Direction
		{
			get
			{
				return _direction;
			}
			set
			{
				// Same guard as ColumnKey: once sealed, the direction cannot change, and reading
				// it still works.
				this.VerifyNotSealed();
				
				_direction = value;
			}
		}

		#endregion //Direction

		#region IsSealed

		/// <summary>
		/// Returns true if this sort description is part of one of the fixed descriptions on the owning grid.
		/// </summary>
		/// <seealso cref="XamProjectGrid.SortDescriptions"/>
		public bool IsSealed
		{
			get { return _isSealed; }
		}

		#endregion //IsSealed

		#endregion //Public Properties

		#endregion //Properties

		#region Methods

		#region Internal methods
		/// <summary>
		/// Called internally to prevent any further changes.
		/// </summary>
		internal void Seal()
		{
			// Calling Seal again has no further effect. After this, both setters throw
			// InvalidOperationException.
			_isSealed = true;
		}
		#endregion //Internal methods

		#region Private methods

		private void VerifyNotSealed()
		{
			// The message uses the runtime type name, so a derived type reports its own name, not
			// ProjectColumnSortDescription.
			if (_isSealed)
				throw new InvalidOperationException(Project.GetString("LE_InvalidChangeToSealedObject", this.GetType().Name));
		}

		#endregion //Private methods

		#endregion //Methods



	}
}
