/*
 * Wraps an optional outer transaction so that nested work forwards cancellation, task-change
 * checks and the cancelling state to it, while Commit does nothing. With no outer transaction, as
 * in Empty, the checks return false and RootTransaction is this instance.
 */
using System;

namespace Infragistics.Controls.Schedules
{
	#region NestedTransaction
	internal class NestedTransaction : ITransaction, IDisposable
	{
		#region Fields
		private ITransaction _transaction;
		#endregion // Fields

		#region Constructor

		
		public NestedTransaction(ITransaction transaction)
		{
			_transaction = transaction;
		}
		#endregion // Constructor

		#region Members
        public static readonly NestedTransaction Empty = new NestedTransaction(null);
        #endregion // Members
		#region ITransaction Members

		void IDisposable.Dispose( )
		{
			// After Dispose, every member acts as it does for Empty: Cancel is ignored, the checks
			// return false and RootTransaction returns this.
			_transaction = null;
		}

		void ITransaction.Cancel( )
		{
			if ( _transaction != null )
				_transaction.Cancel( );
		}

		void ITransaction.Commit( )
		{
		}

		bool ITransaction.OnTaskChanging( ProjectTask task )
		{
			return _transaction != null && _transaction.OnTaskChanging(task);
		}

		bool ITransaction.IsCancelling
		{
			get
			{
				return _transaction != null && _transaction.IsCancelling;
			}
		}

		ITransaction ITransaction.RootTransaction
		{
			get
			{
				if ( _transaction != null )
					return _transaction.RootTransaction;

				// With no outer transaction this instance is the root, so Empty.RootTransaction
				// returns Empty itself.
				return this;
			}
		}

		#endregion
	}
	#endregion // NestedTransaction
}
