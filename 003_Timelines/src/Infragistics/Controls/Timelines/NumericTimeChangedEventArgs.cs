/*
 * Event data carrying a single settable double, NewTime, passed with a numeric time change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Controls.Timelines
{
    public class NumericTimeChangedEventArgs : EventArgs
    {
        private double _newTime;
        public NumericTimeChangedEventArgs(double newTime)
        {
            NewTime = newTime;
        }

        public double NewTime
        {
            get { return _newTime; }
            set { _newTime = value; }
        }
    }
}
