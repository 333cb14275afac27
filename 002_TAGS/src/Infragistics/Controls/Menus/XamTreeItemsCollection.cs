using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Represents a level in the <see cref="XamTree"/> with all its descendants.
	/// </summary>
	public class XamTreeItemsCollection : IEnumerable<XamTreeItem>
	{
		/// <summary>
		/// The bound is re-read from the live Items count on every MoveNext, and Current goes
		/// through the indexer, so enumerating can create temporary containers.
		/// </summary>
		private struct Enumerator : IEnumerator<XamTreeItem>
		{
			private int _index;
			private XamTreeItemsCollection _list;
			XamTreeItem IEnumerator<XamTreeItem>.Current
			{
				get { return ((IEnumerator)this).Current as XamTreeItem; }
			}

			private XamTree _tree;
			private XamTreeItem _owner;

			public Enumerator(XamTreeItemsCollection list, XamTree tree, XamTreeItem owner)
			{
				_index = -1;
				_list = list;
				_tree = tree;
				_owner = owner;
			}

			public object Current
			{
				get { return _list[_index]; }
			}

			public bool MoveNext()
			{
				_index++;
				// A null owner means this collection is the tree's root level.
				if (_owner == null)
				{
					return _index < _tree.Items.Count;
				}
				return _index < _owner.Items.Count;
			}

			public void Reset()
			{
				_index = -1;
			}

			#region IDisposable Members

			public void Dispose()
			{
			}

			#endregion

			
		}

		private XamTree _tree;
		private XamTreeItem _owner;

		/// <summary>
		/// Creates a new instance of the <see cref="XamTreeItemsCollection"/>.
		/// </summary>
		/// <param name="tree">Parent <see cref="XamTree"/>.</param>
		/// <param name="owner">Parent <see cref="XamTreeItem"/>.</param>
		public XamTreeItemsCollection(XamTree tree, XamTreeItem owner)
		{
			_tree = tree;
			_owner = owner;
		}

		internal XamTree Tree
		{
			get
			{
				return _tree;
			}
			set
			{
				_tree = value;
			}
		}

		public XamTreeItem this[int index]
		{
			get
			{
				ItemsControl owner = _owner;
				if (owner == null)
				{
					owner = _tree;
				}

				// Past the end yields null rather than throwing.
				if (index >= owner.Items.Count)
				{
					return null;
				}

				object value = owner.Items[index];
				XamTreeItem xti = _tree.ResolveItem(value);
				if (xti == null)
				{
					// the user has defined items in the Items property
					// so we need to ask the ItemsPanel to create an instance of 
					// these items
					Panel itemsPanel = _tree.ResolveItemItemsPanel(_owner);
					// Relies on panel children sharing indexes with Items.
					if (itemsPanel != null && itemsPanel.Children.Count > index)
					{
						xti = itemsPanel.Children[index] as XamTreeItem;
						if (xti != null)
						{
							return xti;
						}
					}

					// if the value of the item is a XamTreeItem we 
					// pass it to the PrepareContainerForItem method
					// so a new XamTreeItem isn't created
					xti = value as XamTreeItem;

					// check for a DefaultItemsContainer
					if (xti == null)
					{
						// Each level uses its own DefaultItemsContainer template; the tree's
						// template applies only at the root.
						if (_owner != null)
						{
							if (_owner.DefaultItemsContainer != null)
							{
								xti = _owner.DefaultItemsContainer.LoadContent() as XamTreeItem;
							}
						}
						else
						{
							if (_tree.DefaultItemsContainer != null)
							{
								xti = _tree.DefaultItemsContainer.LoadContent() as XamTreeItem;
							}
						}
					}

					// we can't realize a XamTreeItem from the ItemContainerGenerator
					// since it hasn't generated any items yet ideally we would want to 
					// do this but if for example we have nested items populated from the 
					// Markup or a template we won't be able to retrieve these items.
					// a simple solution right now would be use a temp XamTreeItem to realize
					// the value and use the index of this item to retrieve a different item in 
					// the object tree, if the index calls this member then it will always create 
					// a new temp XamTreeItem which is wasteful in memory consumption
					if (xti == null)
					{
						// A fresh temp item is built on every call, so repeated indexing of an
						// unrealized value returns a new instance each time.
						xti = new XamTreeItem();
					}

					// mark this item as temp
					xti.IsTempItem = true;

					// associate value with xti
					if (_owner != null)
					{
						// Preparing through the owning level associates the value with the temp
						// item.
						_owner.CallPrepareContainerForItemOverride(xti, value);
					}
					else
					{
						_tree.CallPrepareContainerForItemOverride(xti, value);
					}
				}

				return xti;
			}
		}

		#region IEnumerable<XamTreeItem> Members

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="XamTreeItemsCollection"/>.
		/// </summary>
		/// <returns>Enumerator.</returns>
		public IEnumerator<XamTreeItem> GetEnumerator()
		{
			return new Enumerator(this, _tree, _owner);
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
