/*
 * Animates a map element's look with a 30 ms DispatcherTimer that moves a progress value between 0
 * and 1 by a signed step each tick and hands it to the subclass's Frame. Subclasses supply Store
 * to capture the starting state, Frame to apply an intermediate state and Restore to put the
 * captured state back. Begin and Forward run toward 1 and call Store only when the timer is idle;
 * Reverse runs toward 0, and reaching 0 or calling End triggers Restore. HoverStoryboard fades an
 * element's fill toward a lighter brush and thickens its stroke.
 */
using System;
using System.Windows.Threading;

namespace Infragistics.Controls.Maps
{
    internal class MapStoryboardEndEventArgs : EventArgs
    {
        public MapStoryboardEndEventArgs()
            : base()
        {
        }
    }

    internal abstract class MapStoryboard
    {
        protected MapStoryboard(MapElement element)
        {
            P = 0.0;
            // Step per 30 ms tick; with 0.2 a full run from 0 to 1 takes five ticks, about 150 ms.
            D = 0.2;
            this.Element = element;
            Timer = new DispatcherTimer();
            Timer.Interval = TimeSpan.FromMilliseconds(30);
            Timer.Tick += new EventHandler(Timer_Tick);
        }

        public void Begin()
        {
            // Only the direction is reset; P keeps its value, so a Begin during a reverse run
            // resumes from the current progress rather than from 0.
            D = 0.2;
            if (!Timer.IsEnabled)
            {
                Store();
                Timer.Start();
            }
        }

        public void Forward()
        {
            if (D < 0)
                D = -D;

            if (!Timer.IsEnabled)
            {
                Store();
                Timer.Start();
            }
        }

        public void Reverse()
        {
            if (D > 0)
                D = -D;

            // No Store here: reversing heads back to the state already captured by Begin or
            // Forward.
            if (!Timer.IsEnabled)
                Timer.Start();
        }

        public void End()
        {
            if (Timer.IsEnabled)
                Timer.Stop();
            Restore();
        }

        private MapStoryboardEndEventHandler _handler;
        public event MapStoryboardEndEventHandler UltraStoryboardEnd
        {
            add { _handler = (MapStoryboardEndEventHandler)Delegate.Combine(_handler, value); }
            remove { _handler = (MapStoryboardEndEventHandler)Delegate.Remove(_handler, value); }
        }

        protected void OnEnd(MapStoryboardEndEventArgs ea)
        {
            if (_handler != null)
                _handler(this, ea);
        }

        protected abstract void Store();

        protected abstract void Frame(double p);

        protected abstract void Restore();

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Clamping makes P land exactly on 1 or 0 even when a step would overshoot, so the
            // equality checks below can end the run; stepping back from 0.1 by 0.2 gives 0, which
            // stops the timer and restores.
            P = MathUtil.Clamp(P + D, 0, 1);
            Frame(P);
            if (P == 1)
                Timer.Stop();
            else if (P == 0)
            {
                Timer.Stop();
                Restore();
            }
        }

        private DispatcherTimer Timer
        {
            get;
            set;
        }
        public MapElement Element
        {
            get;
            private set;
        }
        private double P
        {
            get;
            set;
        }
        private double D
        {
            get;
            set;
        }
    }

    internal class HoverStoryboard : MapStoryboard
    {
        public HoverStoryboard(MapElement element)
            : base(element)
        {
        }

        protected override void Store()
        {
            this.fillStore = this.Element.Fill;
            this.fillBegin = BrushUtil.Duplicate(Element.ActualFill);
            this.fillEnd = BrushUtil.GetLightened(this.fillBegin, 0.5);
            this.strokeStore = Element.StrokeThickness;
            this.strokeThicknessBegin = Element.ActualStrokeThickness;
            this.strokeThicknessEnd = 4;

            // Seeding the last-written values with the stored originals lets the first Frame pass
            // its checks.
            this._lastBrush = this.fillStore;
            this._lastTrokeThickness = this.strokeStore;
        }

        protected override void Frame(double p)
        {
            // GetValue returns object, so this is a reference comparison: the fill is only
            // animated while it still holds the brush this storyboard last wrote, so a fill set
            // elsewhere during the hover is left alone.
            if (this.Element.GetValue(MapElement.FillProperty) == this._lastBrush)
            {
                this._lastBrush = BrushUtil.GetInterpolation(this.fillBegin, p, this.fillEnd, InterpolationMode.HSL);
                this.Element.SetValue(MapElement.FillProperty, this._lastBrush);
            }

            if (Convert.ToDouble(this.Element.GetValue(MapElement.StrokeThicknessProperty)) == this._lastTrokeThickness)
            {
                this._lastTrokeThickness = this.strokeThicknessBegin + p * (this.strokeThicknessEnd - this.strokeThicknessBegin);
                this.Element.SetValue(MapElement.StrokeThicknessProperty, this._lastTrokeThickness);
            }
        }

        protected override void Restore()
        {
            if (this.Element.GetValue(MapElement.FillProperty) == this._lastBrush)
            {
                this._lastBrush = this.fillStore;
                this.Element.SetValue(MapElement.FillProperty, this.fillStore);
            }

            if (Convert.ToDouble(this.Element.GetValue(MapElement.StrokeThicknessProperty)) == this._lastTrokeThickness)
            {
                this._lastTrokeThickness = this.strokeStore;
                this.Element.SetValue(MapElement.StrokeThicknessProperty, this.strokeStore);
            }
        }

        private System.Windows.Media.Brush fillStore;
        private System.Windows.Media.Brush fillBegin;
        private System.Windows.Media.Brush fillEnd;
        public double strokeStore;
        private double strokeThicknessBegin;
        private double strokeThicknessEnd;

        private System.Windows.Media.Brush _lastBrush;
        private double _lastTrokeThickness;
    }
}
