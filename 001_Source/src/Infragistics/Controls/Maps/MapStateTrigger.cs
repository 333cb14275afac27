namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Describes events that can cause a behavior state transition.
	/// </summary>
	internal enum MapStateTrigger
	{
		/// <summary>
		/// When the mouse enters an element or the map element itself.
		/// </summary>
		Element_MouseEnter,

		/// <summary>
		/// When the mouse left button is pressed down on the map element.
		/// </summary>
		Element_MouseLeftButtonDown,

		/// <summary>
		/// When the mouse moves while over the map element.
		/// </summary>
		Element_MouseMove,

		/// <summary>
		/// When the mouse leaves the element or the map element itself.
		/// </summary>
		Element_MouseLeave,

		/// <summary>
		/// When the mouse left button is released while over the map element.
		/// </summary>
		Element_MouseLeftButtonUp,

		/// <summary>
		/// When the focus is set to the map element.
		/// </summary>
		Element_GotFocus,


		/// <summary>
		/// When the focus is lost for the map element.
		/// </summary>
		Element_LostFocus,

		/// <summary>
		/// When mouse capture is lost to the map element.
		/// </summary>
		Element_LostMouseCapture,


		/// <summary>
		/// When the mouse left button is pressed down anywhere on the map.
		/// </summary>
		MouseLeftButtonDown,

		/// <summary>
		/// When the mouse moves anywhere on the map.
		/// </summary>
		MouseMove,

		/// <summary>
		/// When the mouse left button is released anywhere on the map.
		/// </summary>
		MouseLeftButtonUp,

		/// <summary>
		/// When the mouse first enters the map.
		/// </summary>
		MouseEnter,

		/// <summary>
		/// When the mouse leaves the map.
		/// </summary>
		MouseLeave,

		/// <summary>
		/// When the mouse wheel is is turned anywhere on the map.
		/// </summary>
		MouseWheel,

		/// <summary>
		/// When the keyboard key is pressed down anywhere on the map.
		/// </summary>
		KeyDown,

		/// <summary>
		/// When the keyboard key is released anywhere on the map.
		/// </summary>
		KeyUp,

		/// <summary>
		/// When a time period elapses.
		/// </summary>
		Tick,
	}
}
