using System.Windows.Input;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A mouse interaction of an <see cref="InteractiveControl"/>, running from a left button press to its release.
	/// </summary>
	public abstract class Tool
	{
		private readonly InteractiveControl _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="Tool"/> class for the given control.
		/// </summary>
		protected Tool(InteractiveControl control)
		{
			this._control = control;
		}

		/// <summary>
		/// Gets the last mouse input of the control.
		/// </summary>
		protected InputContext LastInput
		{
			get { return this._control.LastInput; }
		}

		/// <summary>
		/// Returns whether the tool starts on this button press.
		/// </summary>
		public virtual bool CanStart(MouseButtonEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// Called when the mouse moves while the tool runs.
		/// </summary>
		public virtual void MouseMove()
		{
		}

		/// <summary>
		/// Called when the left button is released while the tool runs.
		/// </summary>
		public virtual void MouseLeftButtonUp(MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Ends the tool and releases the mouse.
		/// </summary>
		protected void StopTool()
		{
			this._control.StopTool(this);
		}
	}
}
