using System;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules.Primitives;
using WpfPlacementMode = System.Windows.Controls.Primitives.PlacementMode;

namespace Infragistics.Controls.Schedules
{
	public partial class XamGantt
	{
		/// <summary>
		/// Opens the context menu of the part of the gantt the user right-clicks (the menus come from the <see cref="GanttContextMenuProvider"/>).
		/// </summary>
		private partial class ContextMenuHelper
		{
			private readonly XamGantt _gantt;
			private object _menuPendingCleanUp;
			private FrameworkElement _rootElement;

			internal ContextMenuHelper(XamGantt gantt)
			{
				CoreUtilities.ValidateNotNull(gantt, "gantt");
				_gantt = gantt;
			}

			/// <summary>
			/// Returns or sets the provider of the menus of each area.
			/// </summary>
			internal GanttContextMenuProvider MenuProvider { get; set; }

			/// <summary>
			/// Returns or sets the element whose right clicks open the menus.
			/// </summary>
			internal FrameworkElement RootElement
			{
				get { return _rootElement; }
				set
				{
					if (value == _rootElement)
						return;

					if (_rootElement != null)
						_rootElement.MouseRightButtonUp -= this.OnRootElementMouseRightButtonUp;

					_rootElement = value;

					if (_rootElement != null)
						_rootElement.MouseRightButtonUp += this.OnRootElementMouseRightButtonUp;
				}
			}

			private void OnRootElementMouseRightButtonUp(object sender, MouseButtonEventArgs e)
			{
				if (e.Handled)
					return;

				if (this.ShowContextMenuForSource(e.OriginalSource as DependencyObject, element => e.GetPosition(element), false))
					e.Handled = true;
			}

			internal bool ShowContextMenu(GanttContextMenuArea area, bool checkOnly, PlacementMode placement, FrameworkElement placementTarget, Rect placementRect, IProjectTask task)
			{
				bool handled;
				return this.ShowContextMenu(area, checkOnly, placement, placementTarget, placementRect, task, out handled);
			}

			/// <summary>
			/// Opens the menu of the area (or, with <paramref name="checkOnly"/>, only tells whether there is one); <paramref name="handled"/>
			/// is set when a handler of the ContextMenuOpening event cancelled the menu.
			/// </summary>
			internal bool ShowContextMenu(GanttContextMenuArea area, bool checkOnly, PlacementMode placement, FrameworkElement placementTarget, Rect placementRect, IProjectTask task, out bool handled)
			{
				handled = false;

				GanttContextMenuProvider provider = this.MenuProvider;
				XamContextMenu menu = provider != null ? provider[area] as XamContextMenu : null;

				if (menu == null)
					return false;

				if (checkOnly)
					return true;

				this.CleanUpPendingMenu(_menuPendingCleanUp);

				GanttContextMenuOpeningEventArgs args = new GanttContextMenuOpeningEventArgs(area, menu, task);
				_gantt.RaiseContextMenuOpening(args);

				if (args.Cancel)
				{
					handled = true;
					return false;
				}

				Commanding.SetCommandTarget(menu, _gantt);

				GanttMenuDataContext dataContext = new GanttMenuDataContext(_gantt, area, placementTarget, task);
				dataContext.OldDataContext = menu.DataContext;
				menu.DataContext = dataContext;

				menu.PlacementTarget = placementTarget;

				if (placement == PlacementMode.Mouse)
					menu.Placement = WpfPlacementMode.MousePoint;
				else
				{
					menu.Placement = WpfPlacementMode.RelativePoint;
					menu.PlacementRectangle = placementRect;
				}

				_menuPendingCleanUp = menu;
				menu.Closed += this.OnMenuClosed;
				menu.IsOpen = true;

				return true;
			}

			private void OnMenuClosed(object sender, RoutedEventArgs e)
			{
				XamContextMenu menu = (XamContextMenu)sender;
				menu.Closed -= this.OnMenuClosed;

				this.CleanUpPendingMenu(menu);
			}
		}
	}
}
