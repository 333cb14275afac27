using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// <see cref="ScrollInfoTouchHelper"/> derrived class to handle touch scrolling in XamGanttView.
	/// </summary>
	internal class GridScrollInfoTouchHelper : ScrollInfoTouchHelper, ISupportScrollHelper
	{
        #region Members
        Grids.XamGrid _grid;
        #endregion //Members

        #region Constructor

        /// <summary>
        /// The base helper gets no vertical scroll info here. Vertical scrolling goes through the
        /// overrides below, which read the grid's own vertical ScrollBar.
        /// </summary>
        internal GridScrollInfoTouchHelper(
            Tuple<ScrollInfo, ScrollType, Func<double>> horizontalScrollInfo, 
            Func<FrameworkElement, Point, UIElement, TouchScrollMode> getScrollModeFromPointCallback = null)
            : base(horizontalScrollInfo, null, getScrollModeFromPointCallback) 
        {
        }

        #endregion //Constructor

        #region Properties

        private ScrollBar VertScrollBar
        {
            get { return this._grid == null ? null : ((IProvideScrollInfo)this._grid).VerticalScrollBar; }
        }

        #endregion //Properties

        #region Methods

        #region Public

        /// <summary>
        /// Until this is called, the vertical members report 0 and setting VerticalValue does
        /// nothing.
        /// </summary>
        internal void Initialize(Grids.XamGrid grid)
        {
            this._grid = grid;
        }

        #region ISupportScrollHelper Members

        /// <summary>
        /// Gets the height of a first row in the XamGrid.
        /// </summary>
        public override double GetFirstItemHeight()
        {
            Grids.Primitives.RowsPanel panel = this._grid != null ? this._grid.Panel : null;

            if (panel != null)
            {
                // This uses the first visible row whose control exists. Rows without a control are
                // skipped. If there is no grid, no panel or no such row, the result is 0.
                foreach (Grids.RowBase rowBase in panel.VisibleRows)
                {
                    var rowItem = rowBase.Control;

                    if (rowItem != null)
                        return ScheduleUtilities.Max(rowItem.ActualHeight, 0);
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets the maximum value of the grids vertical ScrollBar.
        /// </summary>
        public override double VerticalMax
        {
            get
            {
                var vertScroll = this.VertScrollBar;

                return vertScroll == null ? 0 : vertScroll.Maximum;
            }
        }

        /// <summary>
        /// Gets the type of the grid vertical ScrollBar.
        /// </summary>
        public override ScrollType VerticalScrollType
        {
            // Value and maximum are in pixels, the same unit as the row height from
            // GetFirstItemHeight.
            get { return ScrollType.Pixel; }
        }

        /// <summary>
        /// Gets or sets the current value of the grids vertical ScrollBar.
        /// </summary>
        public override double VerticalValue
        {
            get
            {
                var vertScroll = this.VertScrollBar;

                return vertScroll == null ? 0 : vertScroll.Value;
            }
            set
            {
                var vertScroll = this.VertScrollBar;

                // With no scrollbar, the new value is dropped silently.
                if (vertScroll != null)
                    vertScroll.Value = value;
            }
        }

        #endregion //ISupportScrollHelper Members

        #endregion //Public

        #endregion //Methods
    }
}
