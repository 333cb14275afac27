/*
 * Gives the project data-source managers their shared behaviour on top of the item-collection list
 * manager: view lists over the bound list, default field mappings chosen from candidate names, and
 * tracking of blocking data errors. Each view-list verification first makes sure field value
 * accessors are verified. Each accessor verification clears the stored errors, runs the base
 * verification, and then caches IsListViewItemsList. Errors arriving through RaiseError or OnError
 * are kept only if blocking, are always forwarded to listeners as "Error", and are copied out by
 * GetErrors.
 */
using System;
using System.Collections.Generic;
using Infragistics.Collections;
using System.Linq;
using System.Collections;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	internal abstract class ProjectListManager<TViewItem, TMappingKey> : ItemCollectionListManager<TViewItem, TMappingKey> where TViewItem : class
	{
		#region Member Variables

		/// <summary>
		/// Snapshot of IsListViewItemsList, taken at the end of each VerifyFieldValueAccessors; it
		/// stays stale until the next verification.
		/// </summary>
		protected bool _cachedIsListViewItemsList;

		// Data Error support
		private List<DataErrorInfo> _blockingErrors;

		#endregion // Member Variables

		#region Constructor
		internal ProjectListManager(StoragePropsInfo propsInfo, Converter<TViewItem, object> viewItemToDataItemConverter)
			:
			base(propsInfo, viewItemToDataItemConverter)
		{

		} 
		#endregion //Constructor

		#region Base class overrides

		#region CreateItemsCollection
		protected override void CreateItemsCollection(ref ViewList<TViewItem> collection)
		{
			// Passing OnPreVerifyViewList as the callback makes every verification of this view
			// list run the accessor check first.
			collection = new ViewList<TViewItem>(this.List, this.ViewItemFactory, true, this.OnPreVerifyViewList);
		}
		#endregion //CreateItemsCollection

		#region GetDefaultPropertyMapping
		protected override string GetDefaultPropertyMapping(TMappingKey key)
		{
			// Example for the task manager: the key Start yields the candidate "Start"; it wins
			// only if the LinqQueryManager reports that property, otherwise the name from the
			// props info is used.
			IEnumerable<string> candidates = this.GetDefaultPropertyMapppingCandidates(key);

			if (candidates != null)
			{
				LinqQueryManager queryManager = this.LinqQueryManager;

				// Use a safer method to determine if the field was found on the dynamic type.
				string match = queryManager != null ? candidates.Where(queryManager.HasProperty).FirstOrDefault() : null;

				if (false == string.IsNullOrEmpty(match))
					return match;
			}

			StoragePropsInfo.PropInfo info = _propsInfo.GetMappedPropInfo(key);

			// A key with no mapped prop info has no default mapping.
			if (null == info)
				return null;

			return info._name;
		}
		#endregion //GetDefaultPropertyMapping

		#region OnError

		// Data Error support
		protected override void OnError(DataErrorInfo error)
		{
			// Non-blocking errors are not retained, only forwarded to listeners.
			if (ErrorSeverity.Blocking == error.Severity)
			{
				// Created lazily, so a manager that never errs keeps null; ClearErrors and
				// GetErrors both allow for that.
				if (null == _blockingErrors)
					_blockingErrors = new List<DataErrorInfo>();

				_blockingErrors.Add(error);
			}

			// ListBackedProject reacts to "Error" by logging the error to the debugger.
			this.NotifyListeners(this, "Error", error);
		}

		#endregion // OnError 

		#region OnPreVerifyViewList

		// This method makes the process of populating the list safe and stable.
		protected override IEnumerable OnPreVerifyViewList(ViewList<TViewItem> viewList)
		{
			// Make sure the field value accessors are verified before we proceed after their attached collection changes.
			this.EnsureFieldValueAccessorsVerified();

			return base.OnPreVerifyViewList(viewList);
		}

		#endregion OnPreVerifyViewList

		#region VerifyFieldValueAccessors
		protected override void VerifyFieldValueAccessors()
		{
			// Call ClearErrors before verifying accessors.
			this.ClearErrors();

			base.VerifyFieldValueAccessors();

			_cachedIsListViewItemsList = this.IsListViewItemsList;
		}
		#endregion //VerifyFieldValueAccessors

		#endregion //Base class overrides

		#region Methods

		#region GetDefaultPropertyMapppingCandidates
		/// <summary>
		/// Returning null makes GetDefaultPropertyMapping go straight to the props info fallback.
		/// </summary>
		protected virtual IEnumerable<string> GetDefaultPropertyMapppingCandidates(TMappingKey key)
		{
			return null;
		}
		#endregion // GetDefaultPropertyMapppingCandidates 

		#region ClearErrors

		// Data Error support
		internal void ClearErrors()
		{
			if (null != _blockingErrors)
			{
				_blockingErrors.Clear();
				// Sent whenever a list exists, even one that is already empty; ListBackedProject
				// answers by invalidating its errors.
				this.NotifyListeners(this, "InvalidateErrors", null);
			}
		}

		#endregion //ClearErrors

		#region GetErrors

		// Data Error support
		internal void GetErrors(List<DataErrorInfo> list)
		{
			// Appends to the caller's list and leaves this manager's stored errors in place.
			if (null != _blockingErrors)
				list.AddRange(_blockingErrors);
		}

		#endregion //GetErrors	
	
		#region RaiseError

		// Data Error support
		internal void RaiseError(DataErrorInfo error)
		{
			// Goes through OnError, so the blocking-error retention and the listener notification
			// both apply.
			this.OnError(error);
		}

		#endregion // RaiseError

		#region ValidateInterdependentPropertyMappings

		// Data Error support
		internal virtual void ValidateInterdependentPropertyMappings(List<DataErrorInfo> errors)
		{

		}

		#endregion //ValidateInterdependentPropertyMappings	
    
		#endregion //Methods

		#region Properties

		#region IsViewListVerificationSuspended

		internal bool IsViewListVerificationSuspended
		{
			get { return _viewListVerificationSuspendedCount > 0; }
		}
		#endregion IsViewListVerificationSuspended

		#endregion //Properties
	}
}
