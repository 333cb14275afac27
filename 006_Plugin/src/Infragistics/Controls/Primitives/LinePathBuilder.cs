/*
 * Builds a path-markup geometry string one segment at a time and turns it into a Path shape. The
 * constructor writes the opening move command, and each Add call appends a line, horizontal line,
 * vertical line or elliptical-arc command, then advances the tracked current point. Points are
 * either absolute, or offsets from the starting point when relativeToZero is set, so the figure
 * begins at 0,0. Numbers use the invariant culture so the markup always has '.' as the decimal
 * separator. CreatePath wraps the accumulated string in XAML and loads it.
 */
using System;
using System.Linq;
using System.Text;
using Infragistics;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Globalization;

namespace Infragistics.Controls.Primitives
{
    internal class LinePathBuilder
    {
        #region Members

        /// <summary>
        /// Accumulates the markup commands, such as "M 0,0 L 5,0 H 12".
        /// </summary>
        private StringBuilder _sb;
        /// <summary>
        /// Subtracted from every target in relative mode; the current point itself is always kept
        /// in absolute coordinates.
        /// </summary>
        private Point _initialPoint;
        private Point _currentPoint;
        private bool _isRelativeToZero; 

        #endregion // Members

        #region Constructor

        /// <summary>
        /// For example, starting at (10,20) in relative mode writes "M 0,0", and a later
        /// AddLine((15,20)) writes " L 5,0".
        /// </summary>
        internal LinePathBuilder(Point startingPoint, bool relativeToZero)
        {
            _sb = new StringBuilder();
            if (relativeToZero)
            {
                _sb.Append("M 0,0");
            }
            else
            {
                _sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "M {0},{1}", startingPoint.X, startingPoint.Y);
            }

            _currentPoint = startingPoint;
            _initialPoint = startingPoint;
            _isRelativeToZero = relativeToZero;
        }

        #endregion // Constructor

        #region Properties

        internal Point CurrentPoint
        {
            get { return _currentPoint; }
        }

        #endregion // Properties
        
        #region Methods

        #region Public

        public void AddLine(Point targetPt)
        {
            VerifyCanChange();

            // A target equal to the current point appends nothing, so repeated points produce no
            // zero-length segments. The horizontal and vertical variants below follow the same
            // rule.
            if (targetPt != _currentPoint)
            {
                var eFinish = targetPt;
                var eFinalPoint =
                    _isRelativeToZero
                        ? new Point(eFinish.X - _initialPoint.X, eFinish.Y - _initialPoint.Y)
                        : eFinish
                    ;

                _sb.Append(" L ");
                _sb.Append(eFinalPoint.ToString(System.Globalization.CultureInfo.InvariantCulture));

                _currentPoint = eFinish;
            }
        }

        public void AddLineHorizontal(double targetX)
        {
            VerifyCanChange();

            // A horizontal line keeps the current Y, and only the X coordinate is written after
            // "H".
            if (targetX != _currentPoint.X)
            {
                var eFinish = new Point(targetX, _currentPoint.Y);
                var eFinalPoint =
                    _isRelativeToZero
                        ? new Point(eFinish.X - _initialPoint.X, eFinish.Y - _initialPoint.Y)
                        : eFinish
                    ;

                _sb.Append(" H ");
                _sb.Append(eFinalPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture));

                _currentPoint = eFinish;
            }
        }

        public void AddLineVertical(double targetY)
        {
            VerifyCanChange();

            // A vertical line keeps the current X, and only the Y coordinate is written after "V".
            if (targetY != _currentPoint.Y)
            {
                var eFinish = new Point(_currentPoint.X, targetY);
                var eFinalPoint =
                    _isRelativeToZero
                        ? new Point(eFinish.X - _initialPoint.X, eFinish.Y - _initialPoint.Y)
                        : eFinish
                    ;

                _sb.Append(" V ");
                _sb.Append(eFinalPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));

                _currentPoint = eFinish;
            }
        }

        /// <summary>
        /// The arc ends at the current point plus the offsets, and its radii are the absolute
        /// offsets, which traces a quarter ellipse. For example, offsets (5,-5) give "A 5,5 0 0
        /// sweep x,y" ending 5 right and 5 up. Rotation and the large-arc flag are fixed at 0, and
        /// the SweepDirection value is written as its integer. Unlike the line methods, an arc is
        /// appended even when both offsets are zero.
        /// </summary>
        public void AddCurve(double horizontalOffset, double verticalOffset, SweepDirection sweep)
        {
            VerifyCanChange();

            var eFinish = new Point(_currentPoint.X + horizontalOffset, _currentPoint.Y + verticalOffset);

            var eFinalPoint =
                _isRelativeToZero ? new Point(eFinish.X - _initialPoint.X, eFinish.Y - _initialPoint.Y) : eFinish;


            var radii = new Size(Math.Abs(horizontalOffset), Math.Abs(verticalOffset));

            _sb.Append(" A ");
            _sb.AppendFormat("{0},{1} 0 0 {2} {3},{4}",
                radii.Width.ToString(System.Globalization.CultureInfo.InvariantCulture),
                radii.Height.ToString(System.Globalization.CultureInfo.InvariantCulture),
                (int)sweep,
                eFinalPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture),
                eFinalPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)
                );

            _currentPoint = eFinish;
        }

        public Path CreatePath()
        {
            var eTemplate = new StringBuilder();

            // Declares the WPF presentation and XAML namespaces so the loaded markup resolves
            // Path.
            eTemplate.Append("\r\n\t\t\t\t<Path\r\n\t\t\t\t\txmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\r\n\t\t\t\t\txmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"");

            eTemplate.Append(" Data=\"");
            eTemplate.Append(_sb.ToString());
            eTemplate.Append("\" />");
            var xaml = eTemplate.ToString();

            // The as cast yields null if the loaded object is not a Path.
            return PresentationUtilities.LoadXaml(xaml) as Path;
        }

        #endregion // Public

        #region Private

        private void VerifyCanChange()
        {
        } 
        #endregion // Private
        #endregion // Methods
    }
}
