using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Moves a viewport's drawing to a new window (center and scale), animated as the map's
	/// <see cref="XamMap.WindowAnimationMode"/> says, and renders the layers again when it arrives.
	/// </summary>
	internal class WindowAnimator
	{
		private static readonly TimeSpan Duration = TimeSpan.FromMilliseconds(400);

		private readonly MapViewport viewport;
		private readonly DispatcherTimer timer;
		private bool hasWindow;
		private Point fromCenter, toCenter, center;
		private double fromScale, toScale, scale;
		private DateTime start;

		public WindowAnimator(MapViewport viewport)
		{
			this.viewport = viewport;
			this.viewport.CurrentViewportScale = double.NaN;
			this.timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(15) };
			this.timer.Tick += this.Timer_Tick;
		}

		/// <summary>Moves to the window centered at center with window scale scale.</summary>
		public void Start(Point center, double scale)
		{
			XamMap map = this.viewport.Map;
			if (map == null || this.viewport.RootCanvas == null || !map.HasViewportMatrix)
				return;
			this.toCenter = center;
			this.toScale = scale;
			if (!this.hasWindow || map.WindowAnimationMode == MapWindowAnimationMode.None)
			{
				this.timer.Stop();
				this.Apply(center, scale);
				this.Finish();
				return;
			}
			this.fromCenter = this.center;
			this.fromScale = this.scale;
			this.start = DateTime.Now;
			foreach (MapLayer layer in map.Layers)
				layer.IsAnimationRunning = true;
			this.timer.Start();
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			XamMap map = this.viewport.Map;
			double t = Math.Min(1, (DateTime.Now - this.start).TotalMilliseconds / Duration.TotalMilliseconds);
			double p;
			switch (map != null ? map.WindowAnimationMode : MapWindowAnimationMode.None)
			{
				case MapWindowAnimationMode.Linear: p = t; break;
				case MapWindowAnimationMode.Logarithmic: p = (Math.Pow(10, t) - 1) / 9; break;
				case MapWindowAnimationMode.Trigonometric: p = (1 - Math.Cos(Math.PI * t)) / 2; break;
				default: p = 1; break;
			}
			this.Apply(new Point(this.fromCenter.X + p * (this.toCenter.X - this.fromCenter.X), this.fromCenter.Y + p * (this.toCenter.Y - this.fromCenter.Y)),
				this.fromScale * Math.Pow(this.toScale / this.fromScale, p));
			if (t >= 1)
			{
				this.timer.Stop();
				this.Finish();
			}
		}

		private void Apply(Point center, double scale)
		{
			XamMap map = this.viewport.Map;
			if (map == null || this.viewport.RootCanvas == null || !map.HasViewportMatrix)
				return;
			this.center = center;
			this.scale = scale;
			this.hasWindow = true;
			this.viewport.RootCanvas.RenderTransform = new MatrixTransform(map.ViewportMatrix(center, scale, false));
			this.viewport.CurrentViewportScale = map.ViewportScale * scale;
			foreach (MapLayer layer in map.Layers)
				foreach (MapElement element in layer.Elements)
					if (element.Visual != null)
						element.RefreshScaleDependentProperties();
		}

		private void Finish()
		{
			XamMap map = this.viewport.Map;
			this.viewport.CurrentViewportScale = double.NaN;
			if (map == null)
				return;
			foreach (MapLayer layer in map.Layers)
				layer.IsAnimationRunning = false;
			map.RenderLayers();
			this.viewport.CreateGridContent();
		}
	}
}
