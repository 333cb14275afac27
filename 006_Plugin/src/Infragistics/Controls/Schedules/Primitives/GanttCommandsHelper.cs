/*
 * Supplies the Gantt control's command tables to the generic CommandsHelper base. One array pairs
 * each GanttCommandId with two long values, and the other binds some of those commands to key
 * gestures. Both arrays are built by static methods and passed straight into the base constructor,
 * so this class holds no state of its own and its tables are fixed once it is constructed. The
 * using aliases name nested types of CommandsHelper<GanttCommandId>, so KeyGesture here means that
 * nested type and not the class of the same name in the imported System.Windows.Input.
 */
#region Using directives

using System.Windows.Input;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;


using CommandDefinition = Infragistics.Controls.Primitives.CommandsHelper<Infragistics.Controls.Schedules.GanttCommandId>.CommandDefinition;
using CommandWrapper = Infragistics.Controls.Primitives.CommandsHelper<Infragistics.Controls.Schedules.GanttCommandId>.CommandWrapper;
using KeyGesture = Infragistics.Controls.Primitives.CommandsHelper<Infragistics.Controls.Schedules.GanttCommandId>.KeyGesture;

#endregion // Using directives

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Adds no members beyond its constructor and the two table builders, so any behavior at run
	/// time comes from CommandsHelper&lt;GanttCommandId&gt;.
	/// </summary>
	internal class GanttCommandsHelper : CommandsHelper<GanttCommandId>
	{
		#region Constructor

		/// <summary>
		/// The builders must be static because they run inside the base-constructor call, before
		/// the instance is ready. Each construction allocates new arrays, so two helpers never hold
		/// the same array objects.
		/// </summary>
		internal GanttCommandsHelper()
			: base(GanttCommandsHelper.GetCommandWrappers(), GanttCommandsHelper.GetMinimumStates())
		{
		}

		#endregion // Constructor

		#region GetMinimumStates

		/// <summary>
		/// Each CommandDefinition takes a command id and two long values, which this method passes
		/// on unchanged without interpreting them. Every command that has a gesture in
		/// GetCommandWrappers also appears here. Several commands here have no gesture at all, such
		/// as ScrollToTaskFinish, InsertColumn and ChangeTaskToActive.
		/// </summary>
		private static CommandDefinition[] GetMinimumStates()
		{
			// Pairs are set entry by entry and not derived from the id. For example, IndentTask,
			// OutdentTask and DeleteTask all use 33 and 8, EnterEditMode uses 33 and 514, and the
			// two edit-mode exits use 0 and 1. A new command is added as one more entry in the
			// same form.
			return new CommandDefinition[] {
				new CommandDefinition(GanttCommandId.IndentTask                         , 33L, 8L),
				new CommandDefinition(GanttCommandId.OutdentTask                        , 33L, 8L),
				new CommandDefinition(GanttCommandId.ChangeTaskToAutomatic              , 33L, 8L),
				new CommandDefinition(GanttCommandId.ChangeTaskToManual                 , 33L, 8L),
				new CommandDefinition(GanttCommandId.HideSubtasks                       , 1L, 8L),
				new CommandDefinition(GanttCommandId.ShowSubtasks                       , 1L, 8L),
				new CommandDefinition(GanttCommandId.ClearSort                          , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToNextTimescaleItem          , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToPreviousTimescaleItem      , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToNextTimescalePage          , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToPreviousTimescalePage      , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToProjectFinish              , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToProjectStart               , 1L, 0L),
				new CommandDefinition(GanttCommandId.ScrollToTaskFinish                 , 1L, 4L),
				new CommandDefinition(GanttCommandId.ScrollToTaskStart                  , 1L, 4L),
				new CommandDefinition(GanttCommandId.ChangeTaskToInactive               , 33L, 10L),
				new CommandDefinition(GanttCommandId.ChangeTaskToActive                 , 33L, 10L),
				new CommandDefinition(GanttCommandId.ToggleTaskActive                   , 33L, 10L),
				new CommandDefinition(GanttCommandId.InsertColumn                       , 1L, 0L),
				new CommandDefinition(GanttCommandId.HideColumn                         , 1L, 0L),
				new CommandDefinition(GanttCommandId.InsertTask                         , 33L, 2L),
				new CommandDefinition(GanttCommandId.AddTask                            , 33L, 2L),
				new CommandDefinition(GanttCommandId.AddSubtask                         , 33L, 2L),
				new CommandDefinition(GanttCommandId.DeleteTask                         , 33L, 8L),
				new CommandDefinition(GanttCommandId.DeleteLink                         , 33L, 0L),
				new CommandDefinition(GanttCommandId.ChangeViewTable                    , 1L, 0L),
				new CommandDefinition(GanttCommandId.CalculateProject                   , 1L, 2L),
				new CommandDefinition(GanttCommandId.RespectLinks                       , 1L, 8L),
				new CommandDefinition(GanttCommandId.CancelTaskBarDrag                  , 0L, 16L),
				new CommandDefinition(GanttCommandId.EnterEditMode                      , 33L, 514L),
				new CommandDefinition(GanttCommandId.ExitEditModeAndAcceptChanges       , 0L, 1L),
				new CommandDefinition(GanttCommandId.ExitEditModeAndDiscardChanges      , 0L, 1L),
			};
		}

		#endregion // GetMinimumStates

		#region GetCommandWrappers

		/// <summary>
		/// Each CommandWrapper takes a command id, two int values, an array of key gestures and a
		/// final ModifierKeys set. Every entry here has exactly one gesture, and only DeleteTask
		/// gives the two ints non-zero values, 384 and 64.
		/// </summary>
		private static CommandWrapper[] GetCommandWrappers()
		{
			// In most entries the final set is exactly the modifiers among Alt, Shift and Control
			// that the gesture does not use. For example, IndentTask uses Alt+Shift+Right and
			// lists Control, and ScrollToProjectStart uses Alt+Home and lists Control and Shift.
			// CancelTaskBarDrag pairs a bare Escape with only Alt and Control. Bare Escape is also
			// bound to ExitEditModeAndDiscardChanges. Left and Right each appear twice, with Alt
			// alone for the timescale scrolls and with Alt+Shift for outdent and indent, so those
			// entries differ only by modifiers and command id.
			return new CommandWrapper[] {
				new CommandWrapper(
					GanttCommandId.IndentTask,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Right, ModifierKeys.Alt | ModifierKeys.Shift) }
					,
					ModifierKeys.Control),
				new CommandWrapper(
					GanttCommandId.OutdentTask,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Left, ModifierKeys.Alt | ModifierKeys.Shift) }
					,
					ModifierKeys.Control),
				new CommandWrapper(
					GanttCommandId.ChangeTaskToManual,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.M, ModifierKeys.Shift | ModifierKeys.Control) }
					,
					ModifierKeys.Alt),
				new CommandWrapper(
					GanttCommandId.ClearSort,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.F3, ModifierKeys.Shift) }
					,
					(ModifierKeys.Alt | ModifierKeys.Control)),
				new CommandWrapper(
					GanttCommandId.ChangeTaskToAutomatic,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.A, ModifierKeys.Shift | ModifierKeys.Control) }
					,
					ModifierKeys.Alt),
				new CommandWrapper(
					GanttCommandId.HideSubtasks,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Subtract, ModifierKeys.Alt | ModifierKeys.Shift) }
					,
					ModifierKeys.Control),
				new CommandWrapper(
					GanttCommandId.ShowSubtasks,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Add, ModifierKeys.Alt | ModifierKeys.Shift) }
					,
					ModifierKeys.Control),
				new CommandWrapper(
					GanttCommandId.ScrollToProjectStart,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Home, ModifierKeys.Alt) }
					,
					(ModifierKeys.Control | ModifierKeys.Shift)),
				new CommandWrapper(
					GanttCommandId.ScrollToProjectFinish,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.End, ModifierKeys.Alt) }
					,
					(ModifierKeys.Control | ModifierKeys.Shift)),
				new CommandWrapper(
					GanttCommandId.ScrollToPreviousTimescaleItem,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Left, ModifierKeys.Alt) }
					,
					(ModifierKeys.Control | ModifierKeys.Shift)),
				new CommandWrapper(
					GanttCommandId.ScrollToNextTimescaleItem,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Right, ModifierKeys.Alt) }
					,
					(ModifierKeys.Control | ModifierKeys.Shift)),
				new CommandWrapper(
					GanttCommandId.ScrollToPreviousTimescalePage,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.PageUp, ModifierKeys.Alt) }
					,
					(ModifierKeys.Control | ModifierKeys.Shift)),
				new CommandWrapper(
					GanttCommandId.ScrollToNextTimescalePage,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.PageDown, ModifierKeys.Alt) }
					,
					(ModifierKeys.Control | ModifierKeys.Shift)),
				new CommandWrapper(
					GanttCommandId.ScrollToTaskStart,
					0,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.F5, ModifierKeys.Control | ModifierKeys.Shift) }
					,
					ModifierKeys.Alt),
				new CommandWrapper(
					GanttCommandId.CancelTaskBarDrag,
					0
					,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Escape, ModifierKeys.None) }
					,
					(ModifierKeys.Alt | ModifierKeys.Control)),
				new CommandWrapper(
					GanttCommandId.DeleteTask,
					384
					,
					64
					,
					new KeyGesture[] {
					new KeyGesture(Key.Delete, ModifierKeys.None) }
					,
					(ModifierKeys.Shift | ModifierKeys.Control | ModifierKeys.Alt)),
				new CommandWrapper(
					GanttCommandId.EnterEditMode,
					0
					,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.F2, ModifierKeys.None) }
					,
					(ModifierKeys.Shift | ModifierKeys.Control | ModifierKeys.Alt)),
				new CommandWrapper(
					GanttCommandId.ExitEditModeAndDiscardChanges,
					0
					,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Escape, ModifierKeys.None) }
					,
					(ModifierKeys.Shift | ModifierKeys.Control | ModifierKeys.Alt)),
				new CommandWrapper(
					GanttCommandId.ExitEditModeAndAcceptChanges,
					0
					,
					0
					,
					new KeyGesture[] {
					new KeyGesture(Key.Enter, ModifierKeys.None) }
					,
					(ModifierKeys.Shift | ModifierKeys.Control | ModifierKeys.Alt)),
			};
		}

		#endregion // GetCommandWrappers
	}
}
