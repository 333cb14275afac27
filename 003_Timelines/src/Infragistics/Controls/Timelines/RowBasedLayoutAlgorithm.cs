using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using Infragistics;

namespace Infragistics.Controls.Timelines
{
    internal class RowBasedLayoutAlgorithm
    {
        private List<EventTitle> elements;
        private List<double> rowHeights;
        private List<double> rowLefts;
        private List<double> rowRights;
        private double totalRowHeight;
        private Rect[] elementRect;
        private int[] elementRow;

        public RowBasedLayoutAlgorithm(EventTitlesPanel titlesPanel)
        {
            TitlesPanel = titlesPanel;
        }

        private EventTitlesPanel TitlesPanel { get; set; }

        public void Layout(Rect window, IEnumerable<EventTitle> titles)
        {
            var sorted = from el in titles
                         orderby el.EventEntry.TimeValue
                         select el;

            elements = new List<EventTitle>(sorted);

            var timeline = TitlesPanel.Timeline;
            var axis = timeline.Axis;

            int n = elements.Count;
            rowHeights = new List<double>();
            rowLefts = new List<double>();
            rowRights = new List<double>();
            totalRowHeight = 0;
            elementRow = new int[n];
            elementRect = new Rect[n];

            double horizontalOffset = timeline.EventTitleLayoutSettings.HorizontalOffset;
            double verticalOffset = timeline.EventTitleLayoutSettings.VerticalOffset;
            window.Width += horizontalOffset;

            // initially we consider the available space as just one window by the given axis.

            // first we measure elements whether they fit inside window from the right side
            for (int i = 0; i < elements.Count; i++)
            {
                var el = elements[i];
                // entry time
                double position = axis.GetWindowBasedPosition(el.EventEntry.TimeValue);
                double actualLeft = window.Left + position;
                // measure element width
                double w = el.DesiredSize.Width + horizontalOffset;
                double h = el.DesiredSize.Height + verticalOffset;

                if (actualLeft + w > window.Right)
                {
                    // this is the biggest offset that we can shift it by
                    double offset = window.Right - (actualLeft + w);

                    AssignRowRight(i, actualLeft + offset, w, h, window);
                }
            }

            // now (starting from the left) try to fit element into the row
            for (int i = 0; i < elements.Count; i++)
            {
                var el = elements[i];
                // entry time
                double position = axis.GetWindowBasedPosition(el.EventEntry.TimeValue);
                double actualLeft = window.Left + position;
                // measure element width
                double w = el.DesiredSize.Width + horizontalOffset;
                double h = el.DesiredSize.Height + verticalOffset;

                if (actualLeft + w <= window.Right)
                {
                    AssignRowLeft(i, actualLeft, w, h, window);
                }
            }

            // actual positions
            SetRowPositioins(window);
            // arrange elements
            PlaceElements();
        }

        private void AssignRowRight(int i, double xi, double width, double height, Rect window)
        {
            // default assigned row is invalid (outside window)
            int row = -1;
            for (row = 0; row < rowHeights.Count; row++)
            {
                // check if the element can fit in the row (in terms of its xcor)
                if (xi >= rowLefts[row] && xi + width <= rowRights[row])
                {
                    double newRowHeight = Math.Max(rowHeights[row], height);
                    // check if the new height still fits in the window
                    if (totalRowHeight - rowHeights[row] + newRowHeight <= window.Height)
                    {
                        totalRowHeight = totalRowHeight - rowHeights[row] + newRowHeight;
                        rowHeights[row] = newRowHeight;
                        rowRights[row] = xi;
                        break;
                    }
                }
            }

            // if passed thru the above loop without breaking
            // a new row must be assigned
            if (row == rowHeights.Count)
            {
                if (totalRowHeight + height <= window.Height)
                {
                    totalRowHeight += height;
                    rowHeights.Add(height);
                    rowLefts.Add(window.Left);
                    rowRights.Add(xi);
                }
                else
                {
                    // mark as invalid - outside window
                    row = -1;
                }
            }

            elementRow[i] = row;
            elementRect[i] = new Rect(xi, 0, width, 0);
        }

        private void AssignRowLeft(int i, double xi, double width, double height, Rect window)
        {
            // default assigned row is invalid (outside window)
            int row = -1;
            for (row = 0; row < rowHeights.Count; row++)
            {
                // check if the element can fit in the row (in terms of its xcor)
                if (xi >= rowLefts[row] && xi + width <= rowRights[row])
                {
                    double newRowHeight = Math.Max(rowHeights[row], height);
                    // check if the new height still fits in the window
                    if (totalRowHeight - rowHeights[row] + newRowHeight <= window.Height)
                    {
                        totalRowHeight = totalRowHeight - rowHeights[row] + newRowHeight;
                        rowHeights[row] = newRowHeight;
                        rowLefts[row] = xi + width;
                        break;
                    }
                }
            }

            // if passed thru the above loop without breaking
            // a new row must be assigned
            if (row == rowHeights.Count)
            {
                if (totalRowHeight + height <= window.Height)
                {
                    totalRowHeight += height;
                    rowHeights.Add(height);
                    rowLefts.Add(xi + width);
                    rowRights.Add(window.Right);
                }
                else
                {
                    // mark as invalid - outside window
                    row = -1;
                }
            }

            elementRow[i] = row;
            elementRect[i] = new Rect(xi, 0, width, 0);
        }

        private void SetRowPositioins(Rect window)
        {
            var rowCoords = new double[rowHeights.Count];
            if (TitlesPanel.Position == Position.TopOrLeft) 
            {
                double y = 0;
                for (int i = 0; i < rowHeights.Count; i++)
                {
                    rowCoords[i] = y;
                    y += rowHeights[i];
                }
            }
            else
            {
                var timeline = TitlesPanel.Timeline;
                double y = window.Bottom + timeline.EventTitleLayoutSettings.VerticalOffset;
                for (int i = 0; i < rowHeights.Count; i++)
                {
                    rowCoords[i] = y - rowHeights[i];
                    y = rowCoords[i];
                }
            }

            for (int i = 0; i < elements.Count; i++)
            {
                if (elementRow[i] != -1)
                {
                    var coord = rowCoords[elementRow[i]];
                    elementRect[i].Y = coord;
                }
            }
        }

        private void PlaceElements()
        {
            for (int i = 0; i < elementRect.Length; i++)
            {
                var el = elements[i];
                if (elementRow[i] != -1)
                {
                    var rect = elementRect[i];
                    Canvas.SetLeft(el, rect.Left);
                    Canvas.SetTop(el, rect.Top);
                    el.LayoutVisible = true;
                    Rect finalRect = new Rect(rect.Left, rect.Top, el.DesiredSize.Width, el.DesiredSize.Height);
                    el.Arrange(finalRect);

                    if (el.EventEntry.Control != null)
                    {
                        var ctrl = el.EventEntry.Control as IActualFill;
                        if (ctrl != null)
                        {
                            el.EventEntry.Control.Fill = ctrl.ActualFill;
                        }
                    }
                }
                else
                {
                    // hide element - do not show
                    Rect r = new Rect(-1, -1, 0, 0);
                    el.Arrange(r);
                    el.LayoutVisible = false;
                }
            }
        }

    }
}
