/*
 * Routes map and map-element input through a small state machine that turns a left-button press
 * into an element click, a drag zoom, a drag selection or a pan. Dispatch first forwards
 * left-button down, move and up to the map's own mouse hooks with positions relative to the
 * viewport. It then hands the trigger to the handler for the current state, and that handler's
 * return value becomes the next state. The handlers share fields: hover and arm track elements,
 * anchor and windowCenter record where a drag began, mouse keeps the last pointer position, and a
 * lazily built timer auto-pans while a zoom or select drag is outside the viewport. Each drag mode
 * starts from None with the mouse captured and returns to None on button up or Escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Interface between XamMap and MapViewport that provides flexible handling of the interaction
    /// between the user and the map.
    /// </summary>
    internal class MapStateMachine
    {
        /// <summary>
        /// Constructor. Binds MapStateMachine to a map.
        /// </summary>
        /// <param name="map">Map to bind to.</param>
        public MapStateMachine(XamMap map)
        {
            // The state field is left at its default, None, so the first press is always judged by
            // the None handler.
            this.Map = map;
        }

        /// <summary>
        /// Current map state.
        /// </summary>
        private State state;

        /// <summary>
        /// Map being governed.
        /// </summary>
        private XamMap Map;

        /// <summary>
        /// Enumeration of possible map states.
        /// </summary>
        private enum State
        {
            /// <summary>
            /// No state.
            /// </summary>
            None,
            /// <summary>
            /// Armed and ready to fire an OnClick event if the user releases the button
            /// while still hovering over the element.
            /// </summary>
            Arm,
            /// <summary>
            /// Drag zooming state.
            /// </summary>
            Zoom,
            /// <summary>
            /// Drag selecting state.
            /// </summary>
            Select,
            /// <summary>
            /// Panned state.
            /// </summary>
            Pan
        }


        /// <summary>
        /// Dispatches an event from the map to the state machine.
        /// </summary>
        /// <param name="trigger">Identifying type of event.</param>
        /// <param name="sender">XamMap or MapElement that issued the event.</param>
        /// <param name="e">Payload for event if any.</param>
        public void Dispatch(MapStateTrigger trigger, object sender, EventArgs e)
        {
            // Until the map has a viewport matrix, events are dropped entirely: the map hooks are
            // not raised and the current state does not change.
            if (!Map.HasViewportMatrix)
            {
                return;
            }

            // The map's own mouse hooks run before the state handler, for element and map triggers
            // alike. Casting sender to MapElement gives null when the map itself raised the event,
            // so hook receivers can tell element presses from background presses.
            if (trigger == MapStateTrigger.Element_MouseLeftButtonDown || trigger == MapStateTrigger.MouseLeftButtonDown)
            {
                // These triggers are expected to carry MouseButtonEventArgs; the position is taken
                // relative to the viewport, not the element.
                MapMouseButtonEventArgs mouseArgs = new MapMouseButtonEventArgs(
                    (e as MouseButtonEventArgs).GetPosition(Map.Viewport), sender as MapElement);
                Map.OnMapMouseLeftButtonDown(mouseArgs);
            }
            if (trigger == MapStateTrigger.Element_MouseMove || trigger == MapStateTrigger.MouseMove)
            {
                MapMouseEventArgs mouseArgs = new MapMouseEventArgs(
                    (e as MouseEventArgs).GetPosition(Map.Viewport), sender as MapElement);
                Map.OnMapMouseMove(mouseArgs);
            }
            if (trigger == MapStateTrigger.Element_MouseLeftButtonUp || trigger == MapStateTrigger.MouseLeftButtonUp)
            {
                MapMouseButtonEventArgs mouseArgs = new MapMouseButtonEventArgs(
                    (e as MouseButtonEventArgs).GetPosition(Map.Viewport), sender as MapElement);
                Map.OnMapMouseLeftButtonUp(mouseArgs);
            }

            // Each handler returns the next state, and a handler that meets a trigger it does not
            // list returns the current state, so unrelated events never change the mode.
            switch (state)
            {
                case State.None:
                    state = this.None(trigger, sender, e);
                    break;
                case State.Arm:
                    state = Arm(trigger, sender, e);
                    break;
                case State.Zoom:
                    state = Zoom(trigger, sender, e);
                    break;
                case State.Select:
                    state = Select(trigger, sender, e);
                    break;
                case State.Pan:
                    state = Pan(trigger, sender, e);
                    break;
            }
        }

        /// <summary>
        /// Last element being hoveredover.
        /// </summary>
        private MapElement hover;
        /// <summary>
        /// Armed for OnClick event element.
        /// </summary>
        private MapElement arm;
        /// <summary>
        /// Drag start location.
        /// </summary>
        private Point anchor;
        /// <summary>
        /// Current mouse location recorded on a previous event.
        /// </summary>
        private Point mouse;
        /// <summary>
        /// Center of map window at drag start, used for restoring the map window if Esc is pressed.
        /// </summary>
        private Point windowCenter;
        /// <summary>
        /// Whether a drag rectangle has been shown during the current zoom drag.
        /// </summary>
        private bool _hasDragRect;
        /// <summary>
        /// Dispatcher used to trigger autopan.
        /// </summary>
        private DispatcherTimer dispatcherTimer;

        /// <summary>
        /// Gets and lazily constructs the dispatcher timer for autopan.
        /// </summary>
        private DispatcherTimer DispatcherTimer
        {
            get
            {
                // The timer is built on first use with a 500 ms interval, and Tick is attached
                // only here, so it is subscribed once however often the property is read.
                if (this.dispatcherTimer == null)
                {
                    this.dispatcherTimer = new DispatcherTimer();
                    this.dispatcherTimer.Interval = TimeSpan.FromMilliseconds(500);
                    this.dispatcherTimer.Tick += new EventHandler(this.DispatcherTimer_Tick);
                }
                return this.dispatcherTimer;
            }
        }

        /// <summary>
        /// Follow-up to dispatcher tick event.
        /// </summary>
        /// <param name="sender">Gets the sender.</param>
        /// <param name="e">Event args.</param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // A tick goes back through Dispatch as a Tick trigger with the map as sender and null
            // args. Only the Zoom and Select handlers act on Tick; the None and Arm handlers
            // return their current state, and Pan returns the current state for Tick.
            this.Dispatch(MapStateTrigger.Tick, this.Map, null);
        }

        /// <summary>
        /// Pans the map if the mouse has wandered outside of the map viewport.
        /// </summary>
        /// <param name="mouse">Current mouse position.</param>
        private void AutoPan(Point mouse)
        {
            // Each call moves WindowCenter one tenth of WindowRect.Width toward the pointer.
            // Example: width 2 and a center-to-mouse vector of (3,4), length 5, give scale
            // 2/(10*5) = 0.04, a step of (0.12,0.16) and a step length of 0.2.
            if (Map.IsPannable)
            {
                Point center = Map.WindowCenter;
                // The pointer is converted with the viewport matrix for the current center and
                // scale, so the vector is measured in the same units as WindowCenter.
                Matrix viewportMatrix = Map.ViewportMatrix(center, Map.WindowScale, true);
                mouse = viewportMatrix.Transform(mouse);
                Point vector = new Point(mouse.X - center.X, mouse.Y - center.Y);
                double scale = Map.WindowRect.Width / (10 * MathUtil.Hypot(vector.X, vector.Y));
                center.X += vector.X * scale;
                center.Y += vector.Y * scale;
                Map.WindowCenter = center;
            }
        }

        /// <summary>
        /// "None" state handling.
        /// </summary>
        /// <param name="trigger">Event type.</param>
        /// <param name="sender">Event originator.</param>
        /// <param name="e">Any event payload.</param>
        /// <returns>A member of the State enum.</returns>
        private State None(MapStateTrigger trigger, object sender, EventArgs e)
        {
            // The sender may be an element or the map; for an element the map is reached through
            // its layer. Only the args cast that matches the trigger is non-null.
            MapElement mapElement = sender as MapElement;
            XamMap map = mapElement != null ? mapElement.Layer.Map : sender as XamMap;
            MapViewport viewport = map != null ? map.Viewport : null;
            MouseEventArgs mouseEventArgs = e as MouseEventArgs;
            MouseButtonEventArgs mouseButtonEventArgs = e as MouseButtonEventArgs;
            KeyEventArgs keyEventArgs = e as KeyEventArgs;
            MouseWheelEventArgs mouseWheelEventArgs = e as MouseWheelEventArgs;

            switch (trigger)
            {
                case MapStateTrigger.Element_MouseEnter:
                    // hover records the element under the pointer. A later press uses it to decide
                    // whether to arm, and the Arm state compares it with the armed element on
                    // release.
                    hover = mapElement;
                    Map.OnElementHover(new MapElementHoverEventArgs(mapElement));
                    return State.None;
                case MapStateTrigger.Element_MouseLeave:
                    hover = null;
                    Map.OnElementUnhover(new MapElementHoverEventArgs(mapElement));
                    return State.None;
                case MapStateTrigger.Element_MouseLeftButtonDown:
                    // A click is armed only on a clickable element with no modifier keys held, and
                    // only if mouse capture succeeds. If nothing is hovered or capture fails, the
                    // press is still marked handled and the state stays None. Otherwise Handled is
                    // left false so routing continues, and a map-level MouseLeftButtonDown can
                    // then start a zoom, pan or select.
                    if (mapElement.ActualIsClickable && Keyboard.Modifiers == ModifierKeys.None)
                    {
                        if (hover != null)
                        {
                            bool armed = mapElement.CaptureMouse();
                            if (armed)
                            {
                                arm = hover;
                                mouseButtonEventArgs.Handled = true;
                                return State.Arm;
                            }
                        }
                        mouseButtonEventArgs.Handled = true;
                        return State.None;
                    }
                    mouseButtonEventArgs.Handled = false;
                    return State.None;
                case MapStateTrigger.MouseLeftButtonDown:
                    // The order of checks sets the priority: Shift zooms, no modifier or Control
                    // pans, and Alt selects. Modifiers are compared exactly, so a combination such
                    // as Shift+Control matches none of them and leaves the state at None.
                    if (Map.IsZoomable && Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        if (hover != null)
                        {
                            // The hovered element is told it is unhovered, but the hover field
                            // keeps its value.
                            Map.OnElementUnhover(new MapElementHoverEventArgs(hover));
                        }
                        // Each drag branch captures the mouse so moves and the release keep
                        // arriving while the pointer is outside the viewport.
                        viewport.CaptureMouse();
                        // The anchor is taken in RootCanvas coordinates, the same space the Zoom
                        // and Select handlers use to build drag rectangles.
                        this.anchor = mouseEventArgs.GetPosition(viewport.RootCanvas);
                        // The starting window center is saved so Escape can restore the view.
                        this.windowCenter = map.WindowCenter;
                        mouseButtonEventArgs.Handled = true;
                        VisualStateManager.GoToState(viewport, MapViewport.ZoomingState, true);
                        return State.Zoom;
                    }
                    if (
                        Map.IsPannable && 
                        (Keyboard.Modifiers == ModifierKeys.None ||
                        Keyboard.Modifiers == ModifierKeys.Control))                        
                    {
                        if (hover != null)
                        {
                            Map.OnElementUnhover(new MapElementHoverEventArgs(hover));
                        }
                        viewport.CaptureMouse();
                        this.anchor = mouseEventArgs.GetPosition(viewport.RootCanvas);
                        this.windowCenter = map.WindowCenter;
                        mouseButtonEventArgs.Handled = true;
                        VisualStateManager.GoToState(viewport, MapViewport.PanningState, true);
                        return State.Pan;
                    }
                    if (Map.IsSelectable && Keyboard.Modifiers == ModifierKeys.Alt)
                    {
                        if (hover != null)
                        {
                            Map.OnElementUnhover(new MapElementHoverEventArgs(hover));
                        }
                        viewport.CaptureMouse();
                        this.anchor = mouseEventArgs.GetPosition(viewport.RootCanvas);
                        this.windowCenter = map.WindowCenter;
                        mouseButtonEventArgs.Handled = true;
                        VisualStateManager.GoToState(viewport, MapViewport.SelectingState, true);
                        return State.Select;
                    }
                    return State.None;
                case MapStateTrigger.KeyDown:
                    // Arrow keys pan only when the map is pannable; Page Up, Page Down and Home
                    // work only when it is zoomable. Each recognized key marks the event handled,
                    // and other keys pass through unhandled. Every key keeps the state at None.
                    if (Map.IsPannable)
                    {
                        if (keyEventArgs.Key == Key.Up)
                        {
                            Map.WindowPanNorth();
                            keyEventArgs.Handled = true;
                        }
                        if (keyEventArgs.Key == Key.Left)
                        {
                            Map.WindowPanWest();
                            keyEventArgs.Handled = true;
                        }
                        if (keyEventArgs.Key == Key.Down)
                        {
                            Map.WindowPanSouth();
                            keyEventArgs.Handled = true;
                        }
                        if (keyEventArgs.Key == Key.Right)
                        {
                            Map.WindowPanEast();
                            keyEventArgs.Handled = true;
                        }
                    }
                    if (Map.IsZoomable)
                    {
                        if (keyEventArgs.Key == Key.PageUp)
                        {
                            Map.ZoomIn();
                            keyEventArgs.Handled = true;
                        }
                        if (keyEventArgs.Key == Key.PageDown)
                        {
                            Map.ZoomOut();
                            keyEventArgs.Handled = true;
                        }
                        if (keyEventArgs.Key == Key.Home)
                        {
                            Map.WindowHome(false);
                            keyEventArgs.Handled = true;
                        }
                    }
                    return State.None;
                case MapStateTrigger.MouseWheel:
                    if (Map.IsZoomable)
                    {
                        // Delta / 120 is integer division, so one standard notch (120) changes
                        // WindowZoom by 1 and 240 changes it by 2. A partial delta such as 60
                        // truncates to 0 and leaves the zoom unchanged, but the event is still
                        // marked handled.
                        Map.WindowZoom = Map.WindowZoom + mouseWheelEventArgs.Delta / 120;
                        mouseWheelEventArgs.Handled = true;
                    }
                    return State.None;
                case MapStateTrigger.MouseEnter:
                    // Focusing the viewport on enter lets it receive the key events that drive
                    // keyboard panning and zooming.
                    VisualStateManager.GoToState(viewport, MapViewport.MouseOverState, true);
                    viewport.Focus();
                    return State.None;
                case MapStateTrigger.KeyUp:
                    return State.None;
                // A plain move needs no state change; the map's move hook has already run in
                // Dispatch.
                case MapStateTrigger.Element_MouseMove:
                    return State.None;
                case MapStateTrigger.MouseMove:
                    return State.None;
                case MapStateTrigger.MouseLeave:
                    VisualStateManager.GoToState(viewport, MapViewport.NormalState, true);
                    return State.None;
            }

            // Triggers not listed above keep the current state.
            return state;
        }

        /// <summary>
        /// "Arm" state handling.
        /// </summary>
        /// <param name="trigger">Event type.</param>
        /// <param name="sender">Event originator.</param>
        /// <param name="e">Any event payload.</param>
        /// <returns>A member of the State enum.</returns>
        private State Arm(MapStateTrigger trigger, object sender, EventArgs e)
        {
            // The armed element keeps the mouse capture, so the release arrives here even if the
            // pointer has moved off the element.
            XamMap map = sender as XamMap;
            MapElement mapElement = sender as MapElement;
            MapViewport viewport = map != null ? map.Viewport : null;
            MouseButtonEventArgs mouseArgs = e as MouseButtonEventArgs;
            KeyEventArgs keyEventArgs = e as KeyEventArgs;

            switch (trigger)
            {
                // Hover tracking continues while armed so the release can check whether the
                // pointer is still over the armed element.
                case MapStateTrigger.Element_MouseEnter:
                    hover = mapElement;
                    Map.OnElementHover(new MapElementHoverEventArgs(mapElement));
                    return State.Arm;
                case MapStateTrigger.Element_MouseLeave:
                    hover = null;
                    Map.OnElementUnhover(new MapElementHoverEventArgs(mapElement));
                    return State.Arm;
                case MapStateTrigger.Element_MouseLeftButtonUp:
                    // A click fires only if hover equals arm at release. Example: press on element
                    // A, drag onto element B and release, and hover is B, so there is no click;
                    // drag off A onto empty map, and hover is null, so there is no click either.
                    if (hover == arm)
                    {
                        Map.OnElementClick(new MapElementClickEventArgs(this.arm));
                    }
                    // Capture is released and arm cleared whether or not the click fired, and the
                    // state returns to None.
                    if (arm != null)
                    {
                        this.arm.ReleaseMouseCapture();
                        this.arm = null;
                    }
                    mouseArgs.Handled = true;
                    return State.None;
                // Losing capture cancels the pending click without raising it, and hover is set to
                // the element that lost capture.
                case MapStateTrigger.Element_LostMouseCapture:
                    hover = mapElement;
                    arm = null;
                    return State.None;
                case MapStateTrigger.KeyDown:
                    // Escape cancels the pending click by releasing capture. arm was set when this
                    // state was entered.
                    if (keyEventArgs.Key == Key.Escape)
                    {
                        this.arm.ReleaseMouseCapture();
                        this.arm = null;
                        keyEventArgs.Handled = true;
                        return State.None;
                    }
                    return State.Arm;
                // A release reported by the map is handled the same way as one reported by an
                // element.
                case MapStateTrigger.MouseLeftButtonUp:
                    if (hover == arm)
                    {
                        Map.OnElementClick(new MapElementClickEventArgs(this.arm));
                    }
                    if (arm != null)
                    {
                        this.arm.ReleaseMouseCapture();
                        this.arm = null;
                    }
                    mouseArgs.Handled = true;
                    return State.None;
            }

            return state;
        }

        /// <summary>
        /// "Zoom" state handling.
        /// </summary>
        /// <param name="trigger">Event type.</param>
        /// <param name="sender">Event originator.</param>
        /// <param name="e">Any event payload.</param>
        /// <returns>A member of the State enum.</returns>
        private State Zoom(MapStateTrigger trigger, object sender, EventArgs e)
        {
            // In the drag states the events come from the map, so sender is cast to XamMap and the
            // viewport is taken from it.
            XamMap map = sender as XamMap;
            MapViewport viewport = map != null ? map.Viewport : null;
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            MouseButtonEventArgs mouseButtonArgs = e as MouseButtonEventArgs;
            KeyEventArgs keyEventArgs = e as KeyEventArgs;

            switch (trigger)
            {
                // While the timer runs, each tick pans toward the last recorded pointer position
                // and the state stays Zoom.
                case MapStateTrigger.Tick:
                    AutoPan(this.mouse);
                    return State.Zoom;
                case MapStateTrigger.MouseMove:
                    // The pointer is stored in viewport coordinates, which both the containment
                    // test and AutoPan use.
                    this.mouse = mouseArgs.GetPosition(viewport);
                    // The timer starts on the move that leaves ViewportRect and stops on the move
                    // that returns; neither of those moves redraws the rectangle. Moves made while
                    // outside with the timer already running fall through and update the
                    // rectangle.
                    if (!DispatcherTimer.IsEnabled)
                    {
                        Rect viewportRect = map.ViewportRect;
                        if (!viewportRect.Contains(this.mouse))
                        {
                            DispatcherTimer.Start();
                            return State.Zoom;
                        }
                    }
                    if (DispatcherTimer.IsEnabled)
                    {
                        if (map.ViewportRect.Contains(this.mouse))
                        {
                            DispatcherTimer.Stop();
                            return State.Zoom;
                        }
                    }
                    Point pt = mouseArgs.GetPosition(viewport.RootCanvas);
                    // The rectangle is normalized from anchor and pointer so any drag direction
                    // gives a non-negative size. Example: anchor (100,80) and pointer (40,120)
                    // give Rect(40,80,60,40).
                    Rect rc = new Rect(Math.Min(anchor.X, pt.X), Math.Min(anchor.Y, pt.Y), Math.Abs(anchor.X - pt.X), Math.Abs(anchor.Y - pt.Y));
                    Map.DragRect = rc;
                    Map.ZoomRect = rc;
                    // The flag records that at least one rectangle was shown; on release it makes
                    // the viewport and every layer reset their clip.
                    _hasDragRect = true;
                    return State.Zoom;
                case MapStateTrigger.MouseLeftButtonUp:
                    mouseButtonArgs.Handled = true;
                    viewport.ReleaseMouseCapture();
                    viewport.Cursor = null;
                    // MouseButtonEventArgs derives from MouseEventArgs, so the same args give the
                    // release point; the rectangle is rebuilt from it.
                    pt = mouseArgs.GetPosition(viewport.RootCanvas);
                    rc = new Rect(Math.Min(anchor.X, pt.X), Math.Min(anchor.Y, pt.Y), Math.Abs(anchor.X - pt.X), Math.Abs(anchor.Y - pt.Y));
                    if (this._hasDragRect)
                    {
                        viewport.ResetClip = true;
                        foreach (MapLayer layer in Map.Layers)
                        {
                            layer.ResetClip = true;
                        }
                    }
                    Map.DragRect = Rect.Empty;
                    Map.ZoomRect = Rect.Empty;
                    _hasDragRect = false;
                    // The release rectangle, in the same RootCanvas coordinates as the anchor,
                    // becomes the new map window after the drag and zoom rectangles are cleared.
                    Map.WindowRect = rc;
                    VisualStateManager.GoToState(viewport, MapViewport.IdleState, true);
                    return State.None;
                case MapStateTrigger.KeyDown:
                    // Escape ends the zoom without applying it. It stops auto-pan, clears both
                    // rectangles and the flag, releases capture, and restores the center saved at
                    // drag start, which also undoes any auto-pan.
                    if (keyEventArgs.Key == Key.Escape)
                    {
                        keyEventArgs.Handled = true;
                        DispatcherTimer.Stop();
                        Map.DragRect = Rect.Empty;
                        Map.ZoomRect = Rect.Empty;
                        _hasDragRect = false;
                        viewport.ReleaseMouseCapture();
                        viewport.Cursor = null;
                        Map.WindowCenter = windowCenter;
                        VisualStateManager.GoToState(viewport, MapViewport.IdleState, true);
                        return State.None;
                    }
                    return State.Zoom;
            }

            return state;
        }

        /// <summary>
        /// "Select" state handling.
        /// </summary>
        /// <param name="trigger">Event type.</param>
        /// <param name="sender">Event originator.</param>
        /// <param name="e">Any event payload.</param>
        /// <returns>A member of the State enum.</returns>
        private State Select(MapStateTrigger trigger, object sender, EventArgs e)
        {
            XamMap map = sender as XamMap;
            MapViewport viewport = map != null ? map.Viewport : null;
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            MouseButtonEventArgs mouseButtonArgs = e as MouseButtonEventArgs;
            KeyEventArgs keyEventArgs = e as KeyEventArgs;

            switch (trigger)
            {
                // Auto-pan during a selection works as it does in Zoom; only the rectangle
                // handling differs.
                case MapStateTrigger.Tick:
                    AutoPan(this.mouse);
                    return State.Select;
                case MapStateTrigger.MouseMove:
                    this.mouse = mouseArgs.GetPosition(viewport);
                    if (!DispatcherTimer.IsEnabled)
                    {
                        Rect viewportRect = map.ViewportRect;
                        if (!viewportRect.Contains(this.mouse))
                        {
                            DispatcherTimer.Start();
                            return State.Select;
                        }
                    }
                    if (DispatcherTimer.IsEnabled)
                    {
                        if (map.ViewportRect.Contains(this.mouse))
                        {
                            DispatcherTimer.Stop();
                            return State.Select;
                        }
                    }
                    // Selection uses the same normalized rectangle as Zoom, but sets only
                    // DragRect; ZoomRect is left alone.
                    Point pt = mouseArgs.GetPosition(viewport.RootCanvas);
                    Rect rc = new Rect(Math.Min(anchor.X, pt.X), Math.Min(anchor.Y, pt.Y), Math.Abs(anchor.X - pt.X), Math.Abs(anchor.Y - pt.Y));
                    Map.DragRect = rc;
                    return State.Select;
                // Release ends the selection. It releases capture, clears the drag rectangle and
                // returns the viewport to the idle visual state without changing the map window.
                case MapStateTrigger.MouseLeftButtonUp:
                    mouseButtonArgs.Handled = true;
                    viewport.ReleaseMouseCapture();
                    viewport.Cursor = null;
                    pt = mouseArgs.GetPosition(viewport.RootCanvas);
                    rc = new Rect(Math.Min(anchor.X, pt.X), Math.Min(anchor.Y, pt.Y), Math.Abs(anchor.X - pt.X), Math.Abs(anchor.Y - pt.Y));
                    Map.DragRect = Rect.Empty;
                    VisualStateManager.GoToState(viewport, MapViewport.IdleState, true);
                    return State.None;
                case MapStateTrigger.KeyDown:
                    // Escape stops auto-pan, clears the rectangles, releases capture and restores
                    // the center saved at drag start.
                    if (keyEventArgs.Key == Key.Escape)
                    {
                        keyEventArgs.Handled = true;
                        DispatcherTimer.Stop();
                        Map.DragRect = Rect.Empty;
                        Map.ZoomRect = Rect.Empty;
                        viewport.ReleaseMouseCapture();
                        viewport.Cursor = null;
                        Map.WindowCenter = windowCenter;
                        VisualStateManager.GoToState(viewport, MapViewport.IdleState, true);
                        return State.None;
                    }
                    return State.Select;
            }

            return state;
        }

        /// <summary>
        /// "Pan" state handling.
        /// </summary>
        /// <param name="trigger">Event type.</param>
        /// <param name="sender">Event originator.</param>
        /// <param name="e">Any event payload.</param>
        /// <returns>A member of the State enum.</returns>
        private State Pan(MapStateTrigger trigger, object sender, EventArgs e)
        {
            XamMap map = sender as XamMap;
            MapViewport viewport = map != null ? map.Viewport : null;
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            MouseButtonEventArgs mouseButtonArgs = e as MouseButtonEventArgs;
            KeyEventArgs keyEventArgs = e as KeyEventArgs;

            switch (trigger)
            {
                case MapStateTrigger.MouseMove:
                    // The pointer is converted with the matrix built from the center saved at drag
                    // start, not the current center. Each move is therefore measured against a
                    // fixed frame, and the new center is the saved center minus the offset from
                    // the anchor. Example: saved center (0.5,0.5), anchor (0.4,0.4) and a
                    // converted pointer at (0.45,0.42) give a center of (0.45,0.48).
                    this.mouse = map.ViewportMatrix(this.windowCenter, map.WindowScale, true).Transform(mouseArgs.GetPosition(viewport));
                    map.WindowCenter = new Point(windowCenter.X - (this.mouse.X - this.anchor.X), windowCenter.Y - (this.mouse.Y - this.anchor.Y));
                    return State.Pan;
                // A release keeps the panned position and returns the viewport to the normal
                // visual state. Pan does not use the timer.
                case MapStateTrigger.MouseLeftButtonUp:
                    viewport.ReleaseMouseCapture();
                    viewport.Cursor = null;
                    mouseButtonArgs.Handled = true;
                    VisualStateManager.GoToState(viewport, MapViewport.NormalState, true);
                    return State.None;
                case MapStateTrigger.KeyDown:
                    // Escape undoes the whole pan by restoring the center saved at drag start,
                    // then returns to None in the idle visual state.
                    if (keyEventArgs.Key == Key.Escape)
                    {
                        keyEventArgs.Handled = true;
                        DispatcherTimer.Stop();
                        Map.DragRect = Rect.Empty;
                        Map.ZoomRect = Rect.Empty;
                        viewport.ReleaseMouseCapture();
                        viewport.Cursor = null;
                        Map.WindowCenter = windowCenter;
                        VisualStateManager.GoToState(viewport, MapViewport.IdleState, true);
                        return State.None;
                    }
                    return State.Pan;
            }

            return state;
        }
    }
}
