using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics.Controls.Menus
{
	#region Enums
	/// <summary>
	/// Specifies the types of selection that can be made in a <see cref="XamTree"/>.
	/// </summary>
	public enum ItemSelectionType
	{
		/// <summary>
		/// Only one item can be selected at a time.
		/// </summary>
		Single,
		/// <summary>
		/// Multiple items can be selected at a time.
		/// </summary>
		Extended,
		/// <summary>
		/// Selection is disabled.
		/// </summary>
		None
	}

	/// <summary>
	/// Specifies possible drag operations.
	/// </summary>
	public enum DragAction
	{
		/// <summary>
		/// The source element cannot be dragged.
		/// </summary>
		Invalid,
		/// <summary>
		/// The source element should be moved.
		/// </summary>
		Move,
		/// <summary>
		/// The source element should be copied.
		/// </summary>
		Copy
	}
	/// <summary>
	/// Specifies the drop position of current dragging item in a DragDrop operation.
	/// </summary>
	public enum DropPosition
	{
		/// <summary>
		/// The source element should be dropped before the target.
		/// </summary>
		DropBefore,
		/// <summary>
		/// The source element should be dropped after the target.
		/// </summary>
		DropAfter,
		/// <summary>
		/// The source element should be dropped onto the target.
		/// </summary>
		DropOnto
	}

	/// <summary>
	/// Specifies the interaction of CheckBox value for items in a <see cref="XamTree"/>.
	/// </summary>
	public enum CheckBoxMode
	{
		/// <summary>
		/// CheckBox values change independently.
		/// </summary>
		Manual,
		/// <summary>
		/// CheckBox values change based on child and parent values.
		/// </summary>
		Auto
	}
	#endregion
}
