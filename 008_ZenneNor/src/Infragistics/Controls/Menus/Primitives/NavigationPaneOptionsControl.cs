using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Input;

using Infragistics.Controls.Interactions;
using Infragistics.Controls.Menus;
// using Infragistics.ComponentModel; (nothing here uses it, and no assembly holds that namespace)
using Infragistics.Controls;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// Creates an instance of <see cref="NavigationPaneOptionsControl"/>.
	/// </summary>
	[TemplatePart(Name = TemplateListBoxName, Type = typeof(ListBox))]	
	public class NavigationPaneOptionsControl : Control, ICommandTarget
	{
		
		private const double MOUSE_DBL_CLICK_THRESHOLD_INTERVAL = 0.5;

		private ListBox _groupsListBox;
		private DateTime _lbGroupsLastMouseUp;
		private ListBoxItem _focusedListItem;
		private XamOutlookBar _outlookBar;
		private ObservableCollection<OutlookBarGroupProxy> _outlookBarGroupProxyItems;
		private bool _isLoaded;

		#region Constructor
		/// <summary>
		/// Initializes a new '<see cref="NavigationPaneOptionsControl"/>' instance
		/// </summary>
		public NavigationPaneOptionsControl()
		{
			this.DefaultStyleKey = typeof(NavigationPaneOptionsControl);

			CommandSourceManager.RegisterCommandTarget(this);
		}
		#endregion Constructor

		#region OnApplyTemplate

		/// <summary>
		/// Applies the control's template
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			
			
			//clean up
			if (this._groupsListBox != null)
			{
				this._groupsListBox.RemoveHandler(ListBox.MouseLeftButtonUpEvent, new MouseButtonEventHandler(ListBox_MouseLeftButtonUp));
				this._groupsListBox.SelectionChanged -= new SelectionChangedEventHandler(ListBox_SelectionChanged);
				this._groupsListBox.RemoveHandler(ListBox.KeyDownEvent, new KeyEventHandler(ListBox_KeyDown));
			}

			//get the bounded child elements
			this._groupsListBox = this.GetTemplateChild(TemplateListBoxName) as ListBox;

			//attache listeners
			if (this._groupsListBox != null)
			{
				this._groupsListBox.AddHandler(ListBox.MouseLeftButtonUpEvent, new MouseButtonEventHandler(ListBox_MouseLeftButtonUp), true);
				this._groupsListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
				this._groupsListBox.AddHandler(ListBox.KeyDownEvent, new KeyEventHandler(ListBox_KeyDown), true); 
			}

			this.LoadGroups();

			//When this control is inside a Dialog, securing proper functionality requires waiting until OnApplyTemplate is called.
			this.Loaded += NavigationPaneOptionsControl_Loaded;
		}

		#endregion // OnApplyTemplate method

		#region OnKeyDown

		/// <summary>
		/// Called when the no modifier key was pressed.
		/// </summary>
		/// <param name="e">Object tha provides infromation about event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			var obj = Keyboard.FocusedElement;

			if (e.Key == Key.Enter && obj is ListBoxItem)
			{
				this.ChangeIsSelected();
			}

            else if (e.Key == Key.Escape)
            {
                this.CloseParent();
            }

			base.OnKeyDown(e);
		}

		#endregion // OnKeyDown

		#region OutlookBar
		/// <summary>
		/// Gets/Sets the OutlookBar property
		/// </summary>
		public XamOutlookBar OutlookBar
		{
			get { return this._outlookBar; }
			set
			{
				this._outlookBar = value;

				if (this._outlookBar != null)
				{
					if (this.Style != this._outlookBar.NavigationPaneOptionsControlStyle)
						this.Style = this._outlookBar.NavigationPaneOptionsControlStyle;

					this._outlookBar.SaveGroupOrderAndVisibility();

					
				}

				if (this._isLoaded)
				{
					this.LoadGroups();
				}
			}
		}
		#endregion // OutlookBar

		#region CommitChangesAndClose
		/// <summary>
		/// Functionality provided through the CommitChangesAndCloseCommand. 
		/// Calls the logic to Commit changes and close the containing dialog.
		/// Will throw NullReferenceException if OutlookBar property is not set.
		/// </summary>
		internal void CommitChangesAndClose()
		{
			this.UpdateXamOutlookBar();
			this.CloseParent();
		}
		#endregion //CommitChangesAndClose

		#region MoveSelectedDown
		/// <summary>
		/// Functionality provided through the MoveSelectedDownCommand. 
		/// Will throw NullReferenceException if OutlookBar property is not set.
		/// </summary>
		internal void MoveSelectedDown()
		{
			if (this._groupsListBox != null)
				this.MoveSelectedGroup(this._groupsListBox.SelectedIndex + 1);
		}
		#endregion //MoveSelectedDown

		#region MoveSelectedUp
		/// <summary>
		/// Functionality provided through the MoveSelectedUpCommand.
		/// Will throw NullReferenceException if OutlookBar property is not set.
		/// </summary>
		internal void MoveSelectedUp()
		{
			if (this._groupsListBox != null)
				this.MoveSelectedGroup(this._groupsListBox.SelectedIndex - 1);
		}
		#endregion //MoveSelectedUp

		#region ResetGroupSequenceAndVisibility
		/// <summary>
		/// Functionality provided through the ResetGroupSequenceAndVisibilityCommand
		/// </summary>
		internal void ResetGroupSequenceAndVisibility()
		{
           this.ResetToInitialState();
           NavigationPaneOptionsControl.RefreshCommandsState();
		}

		#endregion // ResetGroupSequenceAndVisibility

		#region CanExecute methods

		#region CanExecuteMoveSelectedDown
		/// <summary>
		/// Return true if Move Down Command could be executed
		/// </summary>
		internal bool CanExecuteMoveSelectedDown()
		{
			return this._groupsListBox != null && this._groupsListBox.SelectedIndex >= 0 && this._groupsListBox.SelectedIndex < this._groupsListBox.Items.Count - 1;
		}
		#endregion //CanExecuteMoveSelectedDown

		#region CanExecuteMoveSelectedUp

		/// <summary>
		/// Return true if Move Up Command could be executed
		/// </summary>
		internal bool CanExecuteMoveSelectedUp()
		{
			return this._groupsListBox != null && this._groupsListBox.SelectedIndex > 0;
		}
		#endregion //CanExecuteMoveSelectedUp


		#endregion // CanExecute methods

		#region CloseParent
        /// <summary>
        /// Closes the containing dialog window
        /// </summary>
		internal void CloseParent()
		{
			var closestParent = this.Parent as FrameworkElement;
			while (closestParent != null)
			{
				var dialog = closestParent as XamDialogWindow;

				if (null != dialog)
				{
					// We shouldn't be clearing the outlook bar here if this was part
					// of the gallery we launch which does this in the popup closed.
					//
					if (!(PresentationUtilities.GetTemplatedParent(this) is XamOutlookBar))
					{
						this._outlookBar = null;
						dialog.Content = null;
					}

					dialog.Close();
					break;
				}
				else
					closestParent = closestParent.Parent as FrameworkElement;
			}
		}
		#endregion // CloseParent

		#region Event Handlers

		#region -image Click

		#region SelectionChanged
		void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			NavigationPaneOptionsControl.RefreshCommandsState();
		}
		#endregion // SelectionChanged

		#region Loaded
		void NavigationPaneOptionsControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= NavigationPaneOptionsControl_Loaded;
			this._isLoaded = true;

			// LoadGroups necessary here because when data is first bound, groups are null.
			this.LoadGroups();

			this._lbGroupsLastMouseUp = System.DateTime.Now;

			if (this._groupsListBox != null && this._groupsListBox.Items.Count > 0)
			{
				this._groupsListBox.SelectedIndex = 0;
				this.Focus();
				this._groupsListBox.Focus();
			}

			NavigationPaneOptionsControl.RefreshCommandsState();
		}
		#endregion // Loaded
		#endregion // -image Click

		#region -keyDown -SelectionChanged
		// SelectionChanged event was raisedwhen mouse clicked/space key is down on same list item. Check for this condition or click that finishes on a different list item than clicked on.
		void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var focusedElement = Keyboard.FocusedElement;

			// Handling double clicking.
			if (this._focusedListItem == focusedElement)
			{
				if (System.DateTime.Now.Subtract(this._lbGroupsLastMouseUp).TotalSeconds < NavigationPaneOptionsControl.MOUSE_DBL_CLICK_THRESHOLD_INTERVAL)
				{
					this.ChangeIsSelected();
				}
			}

			this._lbGroupsLastMouseUp = System.DateTime.Now;
			this._focusedListItem = focusedElement as ListBoxItem;

			// If CheckBox is clicked, next code will set IsSelected property
			// of CheckBox's data item to true.
			if (e.Handled)
			{
				UIElement element = e.OriginalSource as UIElement;
				if (element != null)
				{
					ListBoxItem lbi = PresentationUtilities.GetVisualAncestor<ListBoxItem>(element, null, this._groupsListBox);

					if (lbi != null)
					{
						lbi.IsSelected = true;
					}
				}
			}
		}
		#endregion // -keyDown  -SelectionChanged

		#region Mouse & Key Down Handlers

		#region ListBox_KeyDown
		void ListBox_KeyDown(object sender, KeyEventArgs e)
		{
			var obj = Keyboard.FocusedElement;
			
			if (e.Key == Key.Space && obj is ListBoxItem)
			{
				this.ChangeIsSelected();
			}
		}
		#endregion // ListBox_KeyDown
		#endregion // Mouse & Key Down Handlers

		#endregion // Event Handlers
				
		#region Private Methods

		#region ChangeIsSelected
		private void ChangeIsSelected()
		{
			var obj = Keyboard.FocusedElement;
			var doubleclickedItem = obj as ListBoxItem;
			var outlookBarGroupProxyItem = doubleclickedItem.Content as OutlookBarGroupProxy;
						
			if (outlookBarGroupProxyItem != null
				&& !(obj is CheckBox)
				&& this._outlookBarGroupProxyItems.Contains(outlookBarGroupProxyItem))
			{
				outlookBarGroupProxyItem.IsSelected = !outlookBarGroupProxyItem.IsSelected;
			}
		}
		#endregion // ChangeIsSelected
		#region LoadGroups

		private void LoadGroups()
		{
			if (this._outlookBar == null || this._groupsListBox == null) return;

			this._outlookBarGroupProxyItems = new ObservableCollection<OutlookBarGroupProxy>();

			foreach (var item in this._outlookBar.Groups)
			{
				var proxy = new OutlookBarGroupProxy(item);
				this._outlookBarGroupProxyItems.Add(proxy);
			}

			var bind = new Binding()
			{
				Source = this._outlookBarGroupProxyItems
			};

			this._groupsListBox.SetBinding(ItemsControl.ItemsSourceProperty, bind);

			if (this._groupsListBox.Items.Count > 0)
				this._groupsListBox.SelectedIndex = 0;

			// Focus the Menu for proper Keyboard Navigation
            this.Focus();
			this._groupsListBox.Focus();
		}
		#endregion // LoadGroups

		#region ResetToInitialState

		private void ResetToInitialState()
		{
			if (this._outlookBar == null)
				return;

			var sortedLIs = new List<OutlookBarGroupProxy>(this._outlookBarGroupProxyItems);
			sortedLIs.Sort(new GroupsOrderComparer());
			this._outlookBarGroupProxyItems.Clear();

			foreach (var group in sortedLIs)
			{
				group.IsSelected = group.Group.IsVisibleOnStart;
				this._outlookBarGroupProxyItems.Add(group);
			}

			if (this._outlookBarGroupProxyItems.Count > 0)
				this._groupsListBox.SelectedIndex = 0;


			//Reset in this case should reset to the state of the control when the dialog was launched
			this._outlookBar.RaiseGroupsReset(EventArgs.Empty);
			
        }

		#endregion // ResetToInitialState

		#region UpdateXamOutlookBar

		private void UpdateXamOutlookBar()
		{
			try
			{
				if (this._outlookBar == null)
					return;

				this._outlookBar.Groups.CanEdit = true;
				this._outlookBar.Groups.DoNotRaiseCollectionChanged = true;

				OutlookBarGroupCollection groups = new OutlookBarGroupCollection(this._outlookBar);
				groups.CanEdit = true;

				int moveTo = 0;

                // We need to just move the groups in the collection instead of setting the groups.
				// NOTE: code in the method is written in such a way that if GroupsSource
				// was set, the observable collection for the groups must have always
				// existed. That's why we just check for GroupsSource to differentiate.
				//
				foreach (var group in this._outlookBarGroupProxyItems)
				{
					group.Group.Visibility = group.IsSelected ? Visibility.Visible : Visibility.Collapsed;

					if (null == this._outlookBar.GroupsSource)
					{
						groups.Add(group.Group);
					}
					else
					{
						int currIndex = this._outlookBar.Groups.IndexOf(group.Group);
						if (currIndex >= 0 && moveTo != currIndex)
							this._outlookBar.Groups.Move(currIndex, moveTo);

						moveTo++;
					}
				}

				if (null == this._outlookBar.GroupsSource)
				{
					this._outlookBar.SetGroups(groups);
				}
				else
				{
					// It seems unnecessary to reset, but apparently we do since the
					// VisibleItems on the OLB does not get updated when moving the groups.
					// The visible items is maintained via the collection changes on the OLB.
					//
					this._outlookBar.Groups.Reset();
				}
			}
			finally
			{
				this._outlookBar.Groups.DoNotRaiseCollectionChanged = false;
				this._outlookBar.Groups.CanEdit = false;
			}
		}
		#endregion // UpdateXamOutlookBar

		#region RefreshCommandsState

		private static void RefreshCommandsState()
		{
			CommandSourceManager.NotifyCanExecuteChanged(typeof(MoveSelectedDownCommand));
			CommandSourceManager.NotifyCanExecuteChanged(typeof(MoveSelectedUpCommand));
		}
		#endregion //RefreshCommandsState

		#region MoveSelectedGroup
		// Added to be used by the buttons and commands.
		//
		private void MoveSelectedGroup(int nextIndex)
		{
			var selectedItem = this._groupsListBox.SelectedItem as OutlookBarGroupProxy;
			this._outlookBarGroupProxyItems.Remove(selectedItem);
			this._outlookBarGroupProxyItems.Insert(nextIndex, selectedItem);

			this._groupsListBox.SelectedIndex = nextIndex;

			NavigationPaneOptionsControl.RefreshCommandsState();
		}
		#endregion MoveSelectedGroup

		#endregion // Private Methods

		#region Constants

		private const string TemplateListBoxName = "GroupsListBox";

		#endregion // Constants

		#region GetParameter
		/// <summary>
		/// Returns the parameter to use when the command is executed from a CommandSource.
		/// </summary>
		/// <param name="source">The source from which the command is being executed.</param>
		/// <returns>The this ref.</returns>
		protected virtual object GetParameter(CommandSource source)
		{
			if (source.Command is NavigationPaneOptionsControlCommandBase)
				return this;

			return null;
		}
		#endregion //GetParameter

		#region SupportsCommand
		/// <summary>
		/// Returns whether the input is a command supported by the target.
		/// </summary>
		/// <param name="command">The command to test.</param>
		/// <returns>True if the command is supported.</returns>
		protected virtual bool SupportsCommand(ICommand command)
		{
			return command is NavigationPaneOptionsControlCommandBase;
		}
		#endregion //SupportsCommand

		#region ICommandTarget Members

		bool ICommandTarget.SupportsCommand(ICommand command)
		{
			return this.SupportsCommand(command);
		}

		object ICommandTarget.GetParameter(CommandSource source)
		{
			return this.GetParameter(source);
		}

		#endregion //ICommandTarget Members
	}
}
