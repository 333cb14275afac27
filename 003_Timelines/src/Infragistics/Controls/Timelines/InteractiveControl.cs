using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A control driven by tools: on a left button press the first of its <see cref="MouseDownTools"/> that can start
	/// takes the mouse, follows its moves and ends on the button's release.
	/// </summary>
	public abstract class InteractiveControl : Control
	{
		#region Members

		private readonly List<Tool> _mouseDownTools = new List<Tool>();
		private readonly InputContext _lastInput = new InputContext();
		private Tool _currentTool;
		private Canvas _canvas;

		#endregion //Members

		#region Properties

		/// <summary>
		/// Gets the tools that may start when the left mouse button is pressed, in the order they are tried.
		/// </summary>
		protected List<Tool> MouseDownTools
		{
			get { return this._mouseDownTools; }
		}

		/// <summary>
		/// Gets or sets the canvas in which mouse positions are taken; the control itself when null.
		/// </summary>
		protected Canvas Canvas
		{
			get { return this._canvas; }
			set { this._canvas = value; }
		}

		internal InputContext LastInput
		{
			get { return this._lastInput; }
		}

		internal Tool CurrentTool
		{
			get { return this._currentTool; }
		}

		#endregion //Properties

		#region Mouse

		/// <summary>
		/// Starts the first tool that can start.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			this.UpdateInput(e);

			if (this._currentTool != null)
			{
				return;
			}

			foreach (Tool tool in this._mouseDownTools)
			{
				if (tool.CanStart(e))
				{
					this._currentTool = tool;
					this.CaptureMouse();
					break;
				}
			}
		}

		/// <summary>
		/// Hands the move to the running tool.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			this.UpdateInput(e);

			if (this._currentTool != null)
			{
				this._currentTool.MouseMove();
			}
		}

		/// <summary>
		/// Hands the release to the running tool.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			this.UpdateInput(e);

			if (this._currentTool != null)
			{
				this._currentTool.MouseLeftButtonUp(e);
			}
		}

		/// <summary>
		/// Stops the running tool when the control loses the mouse.
		/// </summary>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			base.OnLostMouseCapture(e);

			if (this._currentTool != null && e.OriginalSource == this)
			{
				this.StopTool(this._currentTool);
			}
		}

		internal void StopTool(Tool tool)
		{
			if (this._currentTool != tool)
			{
				return;
			}

			this._currentTool = null;
			this.ReleaseMouseCapture();
		}

		private void UpdateInput(MouseEventArgs e)
		{
			IInputElement relativeTo = this._canvas != null ? (IInputElement)this._canvas : this;
			this._lastInput.DocMousePosition = e.GetPosition(relativeTo);
		}

		#endregion //Mouse
	}
}
