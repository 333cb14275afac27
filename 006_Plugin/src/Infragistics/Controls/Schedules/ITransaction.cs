/*
 * Internal, disposable transaction that is ended by Commit or Cancel, links to its root
 * transaction, and answers OnTaskChanging with a bool.
 */
using System;
namespace Infragistics.Controls.Schedules
{
    internal interface ITransaction : IDisposable
    {
        bool IsCancelling
        {
            get;
        }

        ITransaction RootTransaction
        {
            get;
        }

        void Cancel();

        void Commit();

        bool OnTaskChanging(ProjectTask task);
    }
}
