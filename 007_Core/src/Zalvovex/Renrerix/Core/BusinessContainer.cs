/*
 * Keeps an observable list of business objects and, when CheckDuplicatedKeys is on, flags items
 * whose GetHashCode matches one already present. A private dictionary maps each hash code to the
 * first item seen with it. The CollectionChanged handler keeps that map, and each item's
 * KeyChanged subscription, in step with adds, removes, replaces and resets. When an item's key
 * changes, bo_KeyChanged re-checks it, and checkDuplicatedBO moves its map entry and may promote a
 * waiting duplicate. The flag is read when each event fires, so it must be set before items are
 * added; CheckDuplicateds rebuilds the map for items already present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Runtime.Serialization;

using System.Reflection;

namespace Zalvovex.Renrerix.Core
{
    /// <summary>
    /// Serialized as a plain collection under this name and namespace, so only the items are
    /// written, not the duplicate map or the flag.
    /// </summary>
    [CollectionDataContract(Name="BusinessContainer", Namespace="Core")]
    public class BusinessContainer<T> : ObservableCollection<T>, IBusinessContainer where T : BusinessObject
    {
        /// <summary>
        /// Off by default; while false, the CollectionChanged handler does nothing, so no item is
        /// subscribed or mapped.
        /// </summary>
        private bool bCheckDuplicated = false;        
        /// <summary>
        /// Hash code to the item registered under it; a later item with an equal hash is flagged
        /// IsLocalDuplicated instead of being stored, so the map holds at most one item per hash.
        /// </summary>
        private Dictionary<int, T> diccObjetos = new Dictionary<int, T>();
       

        public BusinessContainer()
            : base()
        {
            // Wired once here, so every change the base collection makes reaches the handler; a
            // Move has no case below and passes through untouched.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(BusinessContainer_CollectionChanged);
        }

        void BusinessContainer_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
          if (CheckDuplicatedKeys)
          {
            switch (e.Action)
            {
              case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
              {            
                foreach (T bo in e.NewItems)
                {
                  bo.KeyChanged += new EventHandler(bo_KeyChanged);

                  // Example: A and B both hash to 7; A was mapped under 7 first, so B gets
                  // IsLocalDuplicated true and is left out of the map.
                  bo.IsLocalDuplicated = diccObjetos.ContainsKey(bo.GetHashCode());
                  if (!bo.IsLocalDuplicated)
                  {
                      diccObjetos.Add(bo.GetHashCode(), bo);
                  }
                }
                break;
              }
              case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
              case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
              {
                foreach (T bo in e.OldItems)
                {
                  // A new delegate still unsubscribes the earlier one, since delegates compare
                  // equal by target and method.
                  bo.KeyChanged -= new EventHandler(bo_KeyChanged);
                  if (diccObjetos.ContainsKey(bo.GetHashCode()))
                    diccObjetos.Remove(bo.GetHashCode());
                }
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
                  goto case System.Collections.Specialized.NotifyCollectionChangedAction.Add;   // a replaced item goes as removed, its new one as added
                break;
              }
              case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
              {
                // A reset carries no OldItems, so the handler walks the map's values to
                // unsubscribe them before emptying it.
                foreach (T bo in diccObjetos.Values)
                {
                    bo.KeyChanged -= new EventHandler(bo_KeyChanged);
                }
                diccObjetos.Clear();
                break;
              }
            }
          }
        }

        /// <summary>
        /// Runs when a tracked item reports a key change: its new hash is looked up, both duplicate
        /// flags are set from that lookup, and an item whose new key is unique goes on to
        /// checkDuplicatedBO to move its map entry.
        /// </summary>
        void bo_KeyChanged(object sender, EventArgs e)
        {
            T bo = sender as T;
            bo.IsLocalDuplicated = diccObjetos.ContainsKey(bo.GetHashCode());
            bo.IsDuplicated = bo.IsLocalDuplicated;
            if (!bo.IsLocalDuplicated)
                checkDuplicatedBO(bo);
        }      

        /// <summary>
        /// Finds the entry still stored under the item's old hash, which is an entry whose key
        /// differs from the new hash but whose item now hashes to it. That entry moves to the new
        /// key, then the first list item still hashing to the old key is mapped there with its
        /// flags cleared. Example: A is mapped at 10 and duplicate B also hashes to 10; A's key
        /// changes to 20, so the entry moves to 20 and B takes 10 as no longer duplicated.
        /// </summary>
        void checkDuplicatedBO(T bo)
        {
            int iKeyDuplicado = 0;
            int iNewKey = bo.GetHashCode();


            foreach (int key in diccObjetos.Keys)
            {
                if (key != iNewKey)
                {
                    if (iNewKey == diccObjetos[key].GetHashCode())
                    {
                        iKeyDuplicado = key;
                        break;
                    }
                }
            }
            // 0 doubles as the not-found marker, so an old key whose hash is exactly 0 is never
            // moved.
            if (iKeyDuplicado != 0)
            {
                diccObjetos.Remove(iKeyDuplicado);
                diccObjetos.Add(iNewKey, bo);
                // The changed item no longer hashes to the old key, so this loop can only match a
                // different item.
                foreach (T boRemain in this)
                {
                    if (boRemain.GetHashCode() == iKeyDuplicado)
                    {
                      diccObjetos.Add(boRemain.GetHashCode(), boRemain);
                      boRemain.IsLocalDuplicated = false;
                      boRemain.IsDuplicated = false;
                      break;
                    }
                }
            }
        }
		

        /// <summary>
        /// Reads T from the first generic argument of the runtime type.
        /// </summary>
        public Type GetElementsType()
        {
            return this.GetType().GetGenericArguments()[0];
        }
        
        public int getSize()
        {
            return base.Count;
        }

        public T getAt( int iPos)
        {
            return this[iPos];
        }

        public void Add(T bo)
        {
            base.Add(bo);
        }

        /// <summary>
        /// Drops the map entry before base.Remove; when the item is in the list, the Remove event
        /// that follows finds nothing left to drop and only unsubscribes.
        /// </summary>
        public void Remove(T objItem)
        {
            if (diccObjetos.ContainsKey(objItem.GetHashCode()))
                diccObjetos.Remove(objItem.GetHashCode());
            base.Remove(objItem);
        }
        
        public bool CheckDuplicatedKeys 
        {
            get { return bCheckDuplicated; }
            set { bCheckDuplicated = value; }
        }

        /// <summary>
        /// Stops at the first item with IsDuplicated set; an empty container gives false.
        /// </summary>
        public bool HasDuplicateds
        {
            get
            {
                bool hasDuplicateds = false;
                IEnumerator it = GetEnumerator();
                while (!hasDuplicateds && it.MoveNext())
                    hasDuplicateds = ((T)it.Current).IsDuplicated;
                return hasDuplicateds;
            }
        }

        /// <summary>
        /// Same scan over IsLocalDuplicated, the flag set from this container's own map.
        /// </summary>
        public bool HasLocalDuplicateds
        {
            get
            {
                bool hasDuplicateds = false;
                IEnumerator it = GetEnumerator();
                while (!hasDuplicateds && it.MoveNext())
                    hasDuplicateds = ((T)it.Current).IsLocalDuplicated;
                return hasDuplicateds;
            }
        }

        public new int Count
        {
            get
            {
                return base.Count;
            }
        }
		
        /// <summary>
        /// Esta operacion se utiliza para confirmar los objetos eliminados tras la subida al cliente
        /// Eliminamos fisicamente los objetos que estaban marcados como eliminar
        /// </summary>
        public void CommitRemoveMarkedForDeletion()
        {
            // Matches are collected first because removing items while enumerating the collection
            // makes the enumerator throw.
            List<T> bosToRemove = new List<T>();
            foreach (T bo in this)
            {
                if (bo.PersistenceState == PersistenceStateEnum.Deleted || bo.PersistenceState == PersistenceStateEnum.MarkedForDeletion)
                    bosToRemove.Add(bo);
            }
            foreach (T bo in bosToRemove)
            {
                // base.Remove raises the Remove event, which unmaps the item when duplicate
                // checking is on.
                base.Remove(bo);
            }
        }


        public new IEnumerator<T> GetEnumerator()
        {
            return base.GetEnumerator();
        }

        IEnumerator IBusinessContainer.GetEnumerator() => GetEnumerator();

        public new void Clear()
        {
            this.diccObjetos.Clear();
            base.Clear();
        }

        /// <summary>
        /// Untyped entry point; 'as T' turns an object of another type into null before Add.
        /// </summary>
        public void AddBusinessObject(BusinessObject bo)
        {
            this.Add(bo as T);
        }

        public void RemoveBusinessObject(BusinessObject bo)
        {
            this.Remove(bo as T);
        }
        /// <summary>
        /// Rebuilds the map with the indexer, so a later item with an equal hash overwrites an
        /// earlier one instead of throwing; flags and KeyChanged subscriptions stay as they are.
        /// </summary>
        public void CheckDuplicateds()
        {
            if (CheckDuplicatedKeys)
            {
                diccObjetos.Clear();
                foreach (T bo in this)
                {
                    diccObjetos[bo.GetHashCode()] = bo;
                }
            }
        }

        /// <summary>
        /// Reports whether bo differs from a fresh instance of its runtime type in any listed
        /// property. Only properties declared directly on that type are compared, so inherited ones
        /// are skipped. Activator.CreateInstance needs a public parameterless constructor. The
        /// first difference ends the loop, and an empty list gives false.
        /// </summary>
        public bool IsNewEdited(BusinessObject bo, ICollection<string> properties)
        {
            Type boType = bo.GetType();
            object defaultObj = Activator.CreateInstance(boType);

            bool bEdited = false;
            PropertyInfo[] pi = boType.GetProperties();
            foreach (PropertyInfo info in pi)
            {
                if (info.DeclaringType == boType && properties.Contains(info.Name))
                {
                    object value2Check = info.GetValue(bo, null);
                    object value = info.GetValue(defaultObj, null);

                    IComparable iComp = value2Check as IComparable;

                    // A value that is null on one side only counts as edited.
                    if (value2Check == null && value != null ||
                        value2Check != null && value == null)
                    {
                        bEdited = true;
                    }
                    else if (iComp != null && iComp.CompareTo(value) != 0)
                    {
                        // Example: a default of string.Empty against "abc" gives a non-zero
                        // CompareTo, so the property counts as edited.
                        bEdited = true;
                    }
                    else if (!Object.Equals(value2Check, value))
                    {
                        // Reached when CompareTo gives 0 or the value is not comparable; Equals
                        // then decides.
                        bEdited = true;
                    }

                    if (bEdited) break;
                }
            }


            return bEdited;
        }
    }
}
