/*
 * Contract for an enumerable container of BusinessObject items. It can be filled and emptied, can
 * report duplicated keys both locally and overall, and can commit the removal of items marked for
 * deletion.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalvovex.Renrerix.Core
{
    public interface IBusinessContainer
    {
        bool CheckDuplicatedKeys { get; set; }
        bool HasDuplicateds { get; }
        bool HasLocalDuplicateds { get; }
        int Count { get; }
        void CommitRemoveMarkedForDeletion();
        IEnumerator GetEnumerator();
        void AddBusinessObject(BusinessObject value);
        void RemoveBusinessObject(BusinessObject value);
        void Clear();
        void CheckDuplicateds();
        bool IsNewEdited(BusinessObject bo, ICollection<string> properties);
    }
}
