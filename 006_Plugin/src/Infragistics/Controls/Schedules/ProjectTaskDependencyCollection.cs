/*
 * Keeps one task's predecessor or successor links and mirrors every change into the matching
 * collection on the task at the other end of each link. Each insert, removal, replacement and
 * clear first checks that the tasks involved may be modified. It then works inside a transaction
 * on the owning task: it updates the base list, syncs the other side through SyncAdd or
 * SyncRemove, and, for additions, runs circularity checks that either raise the project's
 * circularity event or throw. The IdText property turns the collection into, and back from, a
 * string split by the culture's list separator. Setting it goes through Reinitialize, which swaps
 * this collection and every affected mirror collection as one batch and then raises reset
 * notifications. Collection and property change notifications are also forwarded to a listener
 * list that is created lazily.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Infragistics;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Text;
using System.Globalization;

#endregion // Using directives

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Represents a collection of <see cref="ProjectTaskDependency"/> instances that define the links between a <see cref="ProjectTask"/> and zero or more other <see cref="ProjectTask"/> items in the same <see cref="Project"/>.
    /// </summary>
    /// <seealso cref="ProjectTaskDependency"/>
    /// <seealso cref="ProjectTask.Predecessors"/>
    /// <seealso cref="ProjectTask.Successors"/>
    public class ProjectTaskDependencyCollection : ObservableCollection<ProjectTaskDependency>, ISupportPropertyChangeNotifications, ITypedSupportPropertyChangeNotifications<object, string>
    {
        #region Private Members

        /// <summary>
        /// The task that owns this collection. Every added link must have it as To when storing
        /// predecessors and as From when storing successors, which VerifyCanAddItem enforces.
        /// </summary>
        internal readonly ProjectTask _parent;
        /// <summary>
        /// Decides which end of a link is the other task: From when true, To when false. Every
        /// From/To choice in this class, and which mirror collection (Successors or Predecessors)
        /// gets synced, depends on it.
        /// </summary>
        private bool _isPredecessors;

        /// <summary>
        /// Stays null until PropChangeListeners is first read. The notification overrides skip
        /// forwarding while it is null.
        /// </summary>
        private Infragistics.PropertyChangeListenerList _propChangeListeners;

        #endregion Private Members

        #region Properties

        #region Internal Properties

        /// <summary>
        /// The whole collection as text, formatted and parsed with the current culture and, when
        /// the owner is in a project, that project's resolved duration settings.
        /// </summary>
        internal string IdText
        {
            get
            {
                // With no project, the overloads without settings fall back to the defaults
                // declared on ToString and FromString: 480 minutes per day, 2400 per week, 20 days
                // per month, and Days as the numeric-only unit.
                ProjectSettings settings = (_parent.Project != null) ? _parent.Project.SettingsResolved : null;
                return (settings != null)
                    ? this.ToString(CultureInfo.CurrentCulture, settings.MinutesPerDay, settings.MinutesPerWeek, settings.DaysPerMonth, settings.DurationFormat)
                    : this.ToString(CultureInfo.CurrentCulture);
            }
            set
            {
                // Text edits are refused while the owner is loading data or cancelling a
                // transaction. The error message names PredecessorsIdText or SuccessorsIdText,
                // depending on the direction.
                if (_parent.IsInitializingData || _parent.IsTransactionCancelling)
                    throw new InvalidOperationException(Project.GetString("LE_InvalidPropertySetWhileInitializing", IdTextPropertyName));

                ProjectSettings settings = (_parent.Project != null) ? _parent.Project.SettingsResolved : null;
                // The whole string is parsed into new dependency objects before the collection is
                // touched, and Reinitialize then replaces the contents as one batch.
                IList<ProjectTaskDependency> deps = (settings != null) 
                    ? this.FromString(value, CultureInfo.CurrentCulture, settings.MinutesPerDay, settings.MinutesPerWeek, settings.DaysPerMonth, settings.DurationFormat)
                    : this.FromString(value, CultureInfo.CurrentCulture);
                
                // Passing true queues new links that touch manual tasks for respect-links
                // processing, as a normal insert does through OnAfterItemAdded.
                this.Reinitialize(deps, true);
            }
        }

        /// <summary>
        /// Indicates whether this collection is storing the predecessors of a <see cref="ProjectTask"/>.
        /// </summary>
        internal bool IsPredecessors { get { return _isPredecessors; } }

        /// <summary>
        /// Property name used in error messages. It follows the direction of this collection.
        /// </summary>
        internal string IdTextPropertyName { get { return this.IsPredecessors ? "PredecessorsIdText" : "SuccessorsIdText"; } }

        /// <summary>
        /// Creates the listener list on first access, so collections that never get a listener
        /// never allocate one.
        /// </summary>
        internal PropertyChangeListenerList PropChangeListeners
        {
            get
            {
                if (_propChangeListeners == null)
                    _propChangeListeners = new PropertyChangeListenerList();

                return _propChangeListeners;
            }
        }

        #endregion // Internal Properties

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// The parent must not be null. The direction is set only here and decides for the
        /// collection's lifetime which end of each link is the owner.
        /// </summary>
        internal ProjectTaskDependencyCollection(ProjectTask parent, bool isPredecessors)
            : base()
        {
            CoreUtilities.ValidateNotNull(parent);

            _parent = parent;
            _isPredecessors = isPredecessors;
        }

        #endregion // Constructor

        #region ObservableCollection Overrides

        /// <summary>
        /// Clears the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // All permission checks run before anything is removed: the owner and every linked
            // task must allow modification.
            _parent.VerifyCanModify();

            // If all dependencies can be cleared then...
            foreach (ProjectTaskDependency item in this)
            {
                ProjectTask task = (_isPredecessors) ? item.From : item.To;

                task.VerifyCanModify();
            }

            // Record the items in the original collection to use for
            // clean up.
            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                // The snapshot is needed because base.ClearItems empties the list, yet each
                // removed link must still be taken out of its mirror collection afterwards.
                ProjectTaskDependency[] originalRemovedItems = new ProjectTaskDependency[this.Count];
                base.CopyTo(originalRemovedItems, 0);

                base.ClearItems();

                // Each removal is mirrored individually, because the links may point to different
                // tasks and so to different mirror collections.
                foreach (ProjectTaskDependency removedItem in originalRemovedItems)
                    this.OnAfterItemRemoved(removedItem);

                // Commit is reached only if every step above succeeded. Otherwise the using block
                // disposes the transaction without committing it.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Inserts an item at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, ProjectTaskDependency item)
        {
            // Validation runs before the transaction opens, covering null, modify permission, same
            // project, owner match, summary link type and duplicate From/To pairs.
            this.VerifyCanAddItem(item);
            
            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                base.InsertItem(index, item);
                this.OnAfterItemAdded(item);
                // Circularity checking runs after the link is mirrored, so the graph sort sees it
                // from both tasks. If the project's event handler returns false, the link is
                // removed again; otherwise an exception is thrown.
                this.CheckForCircularities(item);

                transaction.Commit();
            }
        }

        /// <summary>
        /// The normal CollectionChanged event is raised first, then the same change is forwarded to
        /// any registered typed listeners.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (_propChangeListeners != null)
                _propChangeListeners.OnCollectionChanged(this, e);
        }

        /// <summary>
        /// Called when a property of the collection changes.
        /// </summary>
        /// <param name="e">Property change arguments</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Listeners receive the changed property name with null as the extra argument.
            if (_propChangeListeners != null)
                _propChangeListeners.OnPropertyValueChanged(this, e.PropertyName, null);
        }

        /// <summary>
        /// Removes the item at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The owner and the task at the other end of the link must both allow modification
            // before the base removal happens.
            _parent.VerifyCanModify();

            // If the item can be removed then...
            ProjectTaskDependency itemBeingRemoved = this[index];
            ProjectTask task = (_isPredecessors) ? itemBeingRemoved.From : itemBeingRemoved.To;

            task.VerifyCanModify();

            // The base removal and the mirror removal share one transaction on the owner.
            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                base.RemoveItem(index);

                this.OnAfterItemRemoved(itemBeingRemoved);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Replaces the item at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="item">The new value for the collection item.</param>
        protected override void SetItem(int index, ProjectTaskDependency item)
        {
            // The current item at this index is passed as ignorable, so a replacement with the
            // same From/To pair is not treated as a duplicate. For example, replacing A→B
            // FinishToStart with A→B StartToStart at the same index passes validation.
            this.VerifyCanAddItem(item, this[index]);

            // If the existing item at this position can be replaced then...
            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                ProjectTaskDependency origItem = this[index];
                base.SetItem(index, item);

                // The old link is unmirrored before the new one is mirrored. Both may touch the
                // same mirror collection when they share the other task.
                this.OnAfterItemRemoved(origItem);
                this.OnAfterItemAdded(item);
                this.CheckForCircularities(item);

                transaction.Commit();
            }
        }

        #endregion // ObservableCollection Overrides

        #region Methods

        #region Internal Methods

        /// <summary>
        /// Returns true if the specified item can be added to the collection.
        /// </summary>
        /// <param name="item">The item that is being checked.</param>
        /// <returns>True if the item can be added to the collection; false if it would break project validation.</returns>
        internal bool CanItemBeAdded(ProjectTaskDependency item)
        {
            // Runs the add checks without changing anything and returns false instead of throwing.
            // It covers null, summary link type, duplicates, links to self or to a summary
            // ancestor or descendant, a link already present in the opposite list, and whole-graph
            // cycles. It does not check modify permission or project membership, as
            // VerifyCanAddItem does.
            if (item == null)
                return false;

            if (this.CheckBasicValidation(item) != null)
                return false;

            if (this.CheckForBasicCircularities(item) != null)
                return false;

            ReadOnlyCollection<ProjectTask> tasksInCycle;
            ReadOnlyCollection<ProjectTaskDependency> depsInCycle;
            // The candidate link is handed to the sort while the collection itself stays
            // unchanged. A non-null tasksInCycle means adding it would close a cycle.
            TaskDependencyGraph.TopologicalSort(_parent, true, false, item, null, out tasksInCycle, out depsInCycle);

            return tasksInCycle == null;
        }

        /// <summary>
        /// Checks a single newly added link, outside of reparenting.
        /// </summary>
        private void CheckForCircularities(ProjectTaskDependency itemPossiblyInViolation)
        {
            this.CheckForCircularities(new ProjectTaskDependency[] { itemPossiblyInViolation }, false);
        }

        /// <summary>
        /// Works in two stages. First, each given link is tested for basic circularity: when the
        /// project's event returns false, the link is removed through Remove; when it returns true
        /// or there is no project, an exception is thrown. Then the whole graph is checked for
        /// cycles.
        /// </summary>
        internal void CheckForCircularities(IList<ProjectTaskDependency> itemsPossiblyInViolation, bool isDuringReparenting)
        {
            // We can't properly detect circularities in transactions that are being cancel since there may be a
            // disconnect between task predecessor and task successor dependency objects.
            if (_parent.IsTransactionCancelling)
                return;

            Project project = _parent.Project;

            if (itemsPossiblyInViolation != null)
            {
                for (int i = 0; i < itemsPossiblyInViolation.Count; i++)
                {
                    ProjectTaskDependency innerItem = itemsPossiblyInViolation[i];
                    CircularityInfo? info = this.CheckForBasicCircularities(innerItem);
                    if (info != null)
                    {
                        CircularityInfo infoValue = info.Value;
                        if (project != null && !project.FireDependencyCircularityDetectedEvent(innerItem, infoValue.CircularityType, isDuringReparenting, infoValue.Tasks))
                        {
                            // Remove goes through RemoveItem, so the mirror collection is updated
                            // as well.
                            this.Remove(innerItem);
                        }
                        else
                            throw new ProjectInvalidOperationException(infoValue.Message);
                    }
                }
            }

            // The graph check runs even when no candidate list is given.
            this.CheckForCircularitiesHelper(project, itemsPossiblyInViolation, isDuringReparenting);
        }

        /// <summary>
        /// Sorts the dependency graph from the owner task. When a cycle is found and the project's
        /// event returns false, cycle links are removed through From.Successors, which syncs both
        /// sides. When the event returns true, or there is no project, an exception is thrown.
        /// </summary>
        private void CheckForCircularitiesHelper(Project project, IList<ProjectTaskDependency> itemsPossiblyInViolation, bool isDuringReparenting, bool noCyclesExpected = false)
        {
            ReadOnlyCollection<ProjectTask> tasksInCycle;
            ReadOnlyCollection<ProjectTaskDependency> depsInCycle;
            TaskDependencyGraph.TopologicalSort(_parent, true, false, null, null, out tasksInCycle, out depsInCycle);
            if (tasksInCycle != null)
            {
                if (project != null && !project.FireDependencyCircularityDetectedEvent(tasksInCycle, depsInCycle, DependencyCircularityType.CircularDependency, isDuringReparenting))
                {
                    // Only candidate links that are part of the cycle are removed; with no
                    // candidates, every link in the cycle is removed. Example: adding C→A to A→B
                    // and B→C gives the cycle {A→B, B→C, C→A}, and with candidates {C→A} only C→A
                    // is removed.
                    IList<ProjectTaskDependency> depsToRemove = itemsPossiblyInViolation ?? depsInCycle;
                    for (int i = 0; i < depsToRemove.Count; i++)
                    {
                        ProjectTaskDependency dep = depsToRemove[i];
                        if (depsInCycle.Contains(dep))
                        {
                            dep.From.Successors.Remove(dep);
                        }
                    }

                    // After removing candidates, the graph is sorted again with no candidate list,
                    // so any cycle that remains is cleared in full. That nested call removes
                    // depsInCycle itself and so does not recurse further.
                    if (depsToRemove != depsInCycle)
                        this.CheckForCircularitiesHelper(project, null, isDuringReparenting, true);
                }
                else
                    throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidCircularDependencyLinkChain"));
            }
        }

        /// <summary>
        /// Null or whitespace text gives an empty array. Otherwise the text is split on the
        /// culture's list separator, dropping empty entries, and each piece is parsed against the
        /// owner and this collection's direction. With "," as separator, "3,,5" yields two links,
        /// parsed from "3" and "5".
        /// </summary>
        internal IList<ProjectTaskDependency> FromString(string strValue, IFormatProvider formatProvider, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days)
        {
            if (string.IsNullOrWhiteSpace(strValue))
                return new ProjectTaskDependency[0];

            // A format provider that is not a CultureInfo falls back to the current culture for
            // the separator.
            CultureInfo culture = formatProvider as CultureInfo ?? CultureInfo.CurrentCulture;

            string[] valueStrings = strValue.Split(new string[] { culture.TextInfo.ListSeparator }, StringSplitOptions.RemoveEmptyEntries);
            // Text made only of separators leaves no entries and also yields an empty array.
            if (valueStrings == null || valueStrings.Length == 0)
                return new ProjectTaskDependency[0];

            List<ProjectTaskDependency> taskDeps = new List<ProjectTaskDependency>();

            foreach (string valueStr in valueStrings)
            {
                ProjectTaskDependency taskDep = ProjectTaskDependency.Parse(valueStr, _parent, _isPredecessors, culture, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit);
                taskDeps.Add(taskDep);
            }

            return taskDeps;
        }

        /// <summary>
        /// Returns the link whose other end is the given task, or null when there is none.
        /// </summary>
        internal ProjectTaskDependency FromTask(ProjectTask task)
        {
            int index = this.IndexOf(task);

            if (index >= 0)
                return this[index];

            return null;
        }

        /// <summary>
        /// Matches the given task against From for predecessors and against To for successors. It
        /// scans from the end, returning the last match, or -1 when nothing matches.
        /// </summary>
        internal int IndexOf(ProjectTask task)
        {
            bool isPredecessors = _isPredecessors;

            for (int i = this.Count - 1; i >= 0; i--)
            {
                ProjectTaskDependency htd = this[i];

                if ((isPredecessors ? htd.From : htd.To) == task)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Summary tasks accept only FinishToStart or StartToStart links from their predecessors.
        /// </summary>
        internal static bool IsValidSummaryPredecessorLink(ProjectTaskDependency summaryPredecessorLink)
        {
            return summaryPredecessorLink.Link == ProjectTaskLinkType.FinishToStart || summaryPredecessorLink.Link == ProjectTaskLinkType.StartToStart;
        }

        /// <summary>
        /// When the owner's id changes, the tasks at the other end of these links show that id in
        /// their opposite-direction text. Each of them therefore raises a change for that property.
        /// Example: if task 5's predecessors hold 3→5, task 3 raises SuccessorsIdText.
        /// </summary>
        internal void OnIdChanged()
        {
            // Don't include the IdText here since the task will raise another PropertyChanged event for
            // that.

            bool isPredecessors = _isPredecessors;
            string propName = (_isPredecessors) ? "SuccessorsIdText" : "PredecessorsIdText";
            foreach (ProjectTaskDependency htd in this)
            {
                ProjectTask task = (isPredecessors) ? htd.From : htd.To;
                task.RaisePropertyChanged(propName);
            }
        }

        /// <summary>
        /// Walks backward so that RemoveAt does not shift the links still to be visited. A link is
        /// dropped when its other task's project differs from the owner's, including when only one
        /// of them has a project. RemoveAt goes through RemoveItem, so the mirror is updated too.
        /// </summary>
        internal void RemoveInvalidLinks()
        {
            bool isPredecessors = _isPredecessors;
            Project project = _parent.Project;
            for (int i = this.Count - 1; i >= 0; i--)
            {
                ProjectTaskDependency dep = this[i];
                ProjectTask otherTask = (isPredecessors) ? dep.From : dep.To;
                if (otherTask.Project != project)
                    this.RemoveAt(i);
            }
        }

        /// <summary>
        /// The link type defaults to FinishToStart and the lag to ProjectDuration.Null.
        /// </summary>
        public ProjectTaskDependency Add(ProjectTask task, ProjectTaskLinkType link = ProjectTaskLinkType.FinishToStart)
        {
            return this.Add(task, link, ProjectDuration.Null);
        }

        public ProjectTaskDependency Add(ProjectTask task, ProjectTaskLinkType link, ProjectDuration lag)
        {
            // Create builds the link with the owner on the correct end for this direction. Adding
            // it then runs the full InsertItem validation and sync, and the created link is
            // returned.
            ProjectTaskDependency item = ProjectTaskDependency.Create(_parent, _isPredecessors, task, link, lag);
            
            this.Add(item);
            
            return item;
        }

        /// <summary>
        /// Inserts an item at the specified position.
        /// </summary>
        /// <param name="index">Position</param>
        /// <param name="item">The new item to insert</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void Insert(int index, ProjectTaskDependency item)
        {
            // base.Insert dispatches to the InsertItem override, so validation, mirroring and
            // circularity checks still apply.
            base.Insert(index, item);
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void Add(ProjectTaskDependency item)
        {
            // base.Add also ends in the InsertItem override, appending at the end with the same
            // checks.
            base.Add(item);
        }

        /// <summary>
        /// An empty collection gives null rather than an empty string, so IdText reads null when
        /// there are no links. Otherwise the links are joined by the culture's list separator, and
        /// each one writes itself for this direction.
        /// </summary>
        internal string ToString(IFormatProvider formatProvider, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days)
        {
            int count = this.Count;
            if (count == 0)
                return null;

            CultureInfo culture = formatProvider as CultureInfo ?? CultureInfo.CurrentCulture;

            StringBuilder strValue = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                    strValue.Append(culture.TextInfo.ListSeparator);

                this[i].ToString(_isPredecessors, strValue, formatProvider, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit);
            }

            return strValue.ToString();
        }

        /// <summary>
        /// Throws for a summary predecessor link whose type is not FinishToStart or StartToStart.
        /// </summary>
        internal static void VerifySummaryLink(ProjectTaskDependency summaryPredecessorLink)
        {
            if (!ProjectTaskDependencyCollection.IsValidSummaryPredecessorLink(summaryPredecessorLink))
                throw new InvalidOperationException(Project.GetString("LE_InvalidSummaryPredecessorLinkType"));
        }

        #endregion // Internal Methods

        #region Private Methods

        /// <summary>
        /// Here task is the end away from the owner and otherTask is the owner's end. Three checks
        /// run in order and the first failure is returned. The link may not join a task to itself.
        /// Neither end may be a summary ancestor of the other. The owner may not already link to
        /// the same task in its opposite list.
        /// </summary>
        private CircularityInfo? CheckForBasicCircularities(ProjectTaskDependency item)
        {
            ProjectTask task = (_isPredecessors) ? item.From : item.To;
            ProjectTask otherTask = (_isPredecessors) ? item.To : item.From;

            // Prevent a task from being linked to itself.
            if (task == otherTask)
            {
                return new CircularityInfo(DependencyCircularityType.TaskDependsOnSelf,
                    Project.GetString("LE_InvalidDependencyLinkToSelf"),
                    _parent);
            }

            if (otherTask.IsSummary && otherTask.IsAncestorOf(task) ||
                task.IsSummary && task.IsAncestorOf(otherTask))
            {
                return new CircularityInfo(DependencyCircularityType.TaskDependsOnDescendant,
                    Project.GetString("LE_InvalidLinkToDescendantTask"),
                    otherTask, task);
            }

            // Note that we allow tasks to have links on the same tasks in Predecessors / Successors
            // since the link type and lags might be different.
            if (_parent.HasDependency(task, !_isPredecessors))
            {
                return new CircularityInfo(DependencyCircularityType.TaskDependsOnDependent,
                    Project.GetString("LE_InvalidLinkToSameTaskInPredecessorsAndSuccessors"),
                    otherTask, task);
            }

            return null;
        }

        /// <summary>
        /// Returns an error message instead of throwing, so that CanItemBeAdded can use the result
        /// as a yes/no test. A duplicate means the same From/To pair is already present here,
        /// regardless of link type or lag, unless that pair is also in the ignore list.
        /// </summary>
        private string CheckBasicValidation(ProjectTaskDependency itemToAdd, ProjectTaskDependency[] dependenciesToIgnore = null)
        {
            // Summary tasks can only have Finish-to-Start or Start-to-Start relations from predecessors.
            if (itemToAdd.To.IsSummary && !ProjectTaskDependencyCollection.IsValidSummaryPredecessorLink(itemToAdd))
                return Project.GetString("LE_InvalidSummaryPredecessorLinkType");

            if (this.Contains(itemToAdd, ToFromOnlyComparer.Instance))
            {
                if (dependenciesToIgnore == null || !dependenciesToIgnore.Contains(itemToAdd, ToFromOnlyComparer.Instance))
                    return Project.GetString("LE_InvalidDuplicateTaskDependencyLinks");
            }

            return null;
        }

        /// <summary>
        /// The mirror collection: for predecessors it is the From task's Successors, and for
        /// successors it is the To task's Predecessors.
        /// </summary>
        private ProjectTaskDependencyCollection GetOtherCollection(ProjectTaskDependency item)
        {
            ProjectTask task = (_isPredecessors) ? item.From : item.To;
            return this.GetOtherCollection(task);
        }

        private ProjectTaskDependencyCollection GetOtherCollection(ProjectTask task)
        {
            return _isPredecessors ? task.Successors : task.Predecessors;
        }

        /// <summary>
        /// Skipped while a transaction is cancelling. Otherwise the link is appended to the mirror
        /// collection and then possibly queued for respect-links processing.
        /// </summary>
        private void OnAfterItemAdded(ProjectTaskDependency item)
        {
            if (_parent.IsTransactionCancelling)
                return;

            // Allow errors to propagate here in case of invalid data from whoever is
            // constructing this collection (e.g. during deserialization). We'll 
            // determine how to recover from that exception there.
            ProjectTaskDependencyCollection otherCollection = this.GetOtherCollection(item);

            otherCollection.SyncAdd(item);

            this.TryAddItemToRespectLinksQueue(item);
        }

        /// <summary>
        /// Skipped while a transaction is cancelling. Otherwise the same link is removed from the
        /// mirror collection.
        /// </summary>
        private void OnAfterItemRemoved(ProjectTaskDependency item)
        {
            if (_parent.IsTransactionCancelling)
                return;

            // Note: forward errors.
            ProjectTaskDependencyCollection otherCollection = this.GetOtherCollection(item);

            // Sync with the other collection    
            otherCollection.SyncRemove(item);
        }

        /// <summary>
        /// Replaces the whole contents in one batch, and returns at once when AreEqual reports the
        /// new list already matches. Duplicate From/To pairs are silently dropped while the owner
        /// is loading data and cause an ArgumentException otherwise.
        /// </summary>
        private void Reinitialize(IList<ProjectTaskDependency> dependencies, bool shouldTryToRespectLinks = false)
        {
            CoreUtilities.ValidateNotNull(dependencies, "dependencies");

            if (CoreUtilities.AreEqual(this, dependencies))
                return;

            ProjectTaskDependency[] origRemovedItems = this.ToArray();

            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                if (dependencies.Count > 1)
                {
                    IList<ProjectTaskDependency> uniqueItems = ProjectUtilities.GetUniqueItems(dependencies, ToFromOnlyComparer.Instance);
                    if (uniqueItems != dependencies)
                    {
                        if (_parent.IsInitializingData)
                            dependencies = uniqueItems;
                        else
                            throw new ArgumentException(Project.GetString("LE_InvalidDuplicateTaskDependencyLinks"));
                    }
                }

                // Every current link is treated as leaving. A link that is also in the new list is
                // removed and then added back.
                HashSet<ProjectTaskDependency> itemsNoLongerInCollection = new HashSet<ProjectTaskDependency>(this);
                // Collects the collections that will change: the mirrors of the old and new links,
                // plus this one. One transaction is opened on each of their owners.
                HashSet<ProjectTaskDependencyCollection> itemsAffected = new HashSet<ProjectTaskDependencyCollection>();

                foreach (ProjectTaskDependency origItem in this)
                {
                    itemsAffected.Add(this.GetOtherCollection(origItem));
                }

                foreach (ProjectTaskDependency newItem in dependencies)
                {
                    itemsAffected.Add(this.GetOtherCollection(newItem));
                }

                itemsAffected.Add(this);

                HashSet<ITransaction> transactions = new HashSet<ITransaction>();
                foreach (ProjectTaskDependencyCollection collection in itemsAffected)
                {
                    transactions.Add(collection._parent.CreateTransaction(true));
                }

                // On the task that doesn't have it's collection replaced, remove it's 
                // dependencies while in a transaction so circularity checks are not evaluated, since
                // our test for duplicate links in the other collection is incorrect until we 
                // replace the whole collection.
                foreach (ProjectTaskDependency origItem in itemsNoLongerInCollection)
                {
                    // Edits go through the inner Items list, which bypasses the overrides. This
                    // avoids per-item validation, mirroring and change events while both sides are
                    // briefly out of step.
                    this.GetOtherCollection(origItem).Items.Remove(origItem);
                }

                foreach (ProjectTaskDependency origItem in itemsNoLongerInCollection)
                {
                    this.Items.Remove(origItem);
                }

                foreach (ProjectTaskDependency newItem in dependencies)
                {
                    // Each new link is validated only after the old links are gone, so the
                    // duplicate check compares it only against new links already added in this
                    // loop.
                    this.VerifyCanAddItem(newItem);
                    this.Items.Add(newItem);

                    this.GetOtherCollection(newItem).Items.Add(newItem);

                    if (shouldTryToRespectLinks)
                        this.TryAddItemToRespectLinksQueue(newItem);
                }

                // Because the Items edits raised no events, each affected collection gets a single
                // Reset notification.
                NotifyCollectionChangedEventArgs args = ProjectUtilities.ResetArgs;
                foreach (ProjectTaskDependencyCollection collection in itemsAffected)
                {
                    collection.OnCollectionChanged(args);
                }

                // Cycles are checked only once every affected collection holds its new contents.
                this.CheckForCircularities(dependencies, false);

                foreach (ITransaction innerTransaction in transactions)
                {
                    // The inner transactions are committed and disposed before the outer one
                    // commits.
                    innerTransaction.Commit();
                    innerTransaction.Dispose();
                }

                transaction.Commit();
            }
        }

        private void SyncAdd(ProjectTaskDependency item)
        {
            // This method exists since the two task dependency collections will share
            // all operations so when one is initialized after its respective task,
            // the other task will need to copy in the dependencies.
            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                // base.InsertItem appends without going through the override, so this side does
                // not validate or mirror the link back.
                base.InsertItem(this.Count, item);
                transaction.Commit();
            }
        }

        private void SyncRemove(ProjectTaskDependency item)
        {
            using (ITransaction transaction = _parent.CreateTransaction(true))
            {
                // Uses the collection's own IndexOf for the link object itself, not the overload
                // that searches by task.
                int index = this.IndexOf(item);
                base.RemoveItem(index);
                transaction.Commit();
            }
        }

        /// <summary>
        /// A link is queued only when at least one end is a manual task, the project exists and is
        /// not loading data, and both ShouldCalculateAfterEachEdit and
        /// ShouldUpdateManualTasksWhenEditingLinks are on.
        /// </summary>
        private void TryAddItemToRespectLinksQueue(ProjectTaskDependency item)
        {
            if (item.From.IsManual || item.To.IsManual)
            {
                Project project = _parent.Project;
                if (project != null && !project.IsInitializingData)
                {
                    ProjectSettings settings = project.SettingsResolved;
                    if (settings.ShouldCalculateAfterEachEdit && settings.ShouldUpdateManualTasksWhenEditingLinks)
                        project.AddPendingRespectLinksDependency(item);
                }
            }
        }

        /// <summary>
        /// Throws on the first failed rule: null item, either end not modifiable, ends in different
        /// projects, owner not on this collection's end, or a basic validation failure. All checks
        /// after the null test are skipped while a transaction is cancelling.
        /// </summary>
        private void VerifyCanAddItem(ProjectTaskDependency item, params ProjectTaskDependency[] dependenciesToIgnore)
        {
            CoreUtilities.ValidateNotNull(item);

            if (_parent.IsTransactionCancelling)
                return;

            ProjectTask task = (_isPredecessors) ? item.From : item.To;
            ProjectTask otherTask = (_isPredecessors) ? item.To : item.From;

            otherTask.VerifyCanModify();
            task.VerifyCanModify();

            // The same-project check is skipped only when both tasks are loading data.
            if (!(otherTask.IsInitializingData && task.IsInitializingData))
            {
                if (task.Project != otherTask.Project)
                    throw new InvalidOperationException(Project.GetString("LE_InvalidNewLinkToTaskOutsideProject"));
            }

            // Verify that the task is the owner of this collection.
            if (otherTask != _parent)
            {
                string msg = Project.GetString("LE_InvalidLinkOwnerDoesNotMatchCollection", _isPredecessors ? "From" : "To");
                throw new System.InvalidOperationException(msg);
            }

            string str = this.CheckBasicValidation(item, dependenciesToIgnore);

            if (str != null)
                throw new InvalidOperationException(str);
        }
        #endregion // Private Methods

        #endregion // Methods

        #region ISupportPropertyChangeNotifications Implementation
        /// <summary>
        /// Registers the listener, with the weak-reference choice passed on, in the lazily created
        /// list that the notification overrides forward to.
        /// </summary>
        void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            this.PropChangeListeners.Add(listener, useWeakReference);
        }

        /// <summary>
        /// Takes the listener out of the same list.
        /// </summary>
        void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
        {
            this.PropChangeListeners.Remove(listener);
        }
        #endregion // ISupportPropertyChangeNotifications Implementation

        #region Private Structs

        /// <summary>
        /// Holds the result of a basic circularity check: its kind, the message used when throwing,
        /// and the tasks passed to the project's circularity event.
        /// </summary>
        private struct CircularityInfo
        {
            public readonly DependencyCircularityType CircularityType;
            public readonly string Message;
            public readonly ProjectTask[] Tasks;

            public CircularityInfo(DependencyCircularityType circularityType, string message, params ProjectTask[] tasks)
            {
                this.CircularityType = circularityType;
                this.Message = message;
                this.Tasks = tasks;
            }
        }

        #endregion Private Structs

        #region Private Classes

        #region ToFromOnlyComparer

        /// <summary>
        /// Treats two links as equal when they join the same From and To tasks, ignoring link type
        /// and lag. It is used for duplicate checks and for removing duplicates.
        /// </summary>
        private class ToFromOnlyComparer : IEqualityComparer<ProjectTaskDependency>
        {
            public static readonly IEqualityComparer<ProjectTaskDependency> Instance = new ToFromOnlyComparer();

            #region IEqualityComparer<ProjectTaskDependency> Members

            bool IEqualityComparer<ProjectTaskDependency>.Equals(ProjectTaskDependency x, ProjectTaskDependency y)
            {
                // Reference equality also covers the case where both arguments are null.
                if (x == y)
                    return true;

                if (x == null || y == null)
                    return false;

                return x.From == y.From && x.To == y.To;
            }

            int IEqualityComparer<ProjectTaskDependency>.GetHashCode(ProjectTaskDependency obj)
            {
                if (obj == null)
                    return 0;

                // XOR of the two task hashes gives equal hashes for equal pairs. A→B and B→A also
                // hash alike, but Equals still tells them apart.
                return obj.From.GetHashCode() ^ obj.To.GetHashCode();
            }

            #endregion
        }

        #endregion ToFromOnlyComparer

        #endregion Private Classes
    }
}
