// Stand-in for Infragistics' shared base library (outside code): brush helpers called by the controls.
using System;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>Brush helpers: copies, lightening and interpolation of solid and gradient brushes.</summary>
	public static class BrushUtil
	{
		/// <summary>A modifiable copy of brush (null stays null).</summary>
		public static Brush Duplicate(Brush brush)
		{
			return brush == null ? null : brush.Clone();
		}

		/// <summary>A copy of brush with its colors moved toward white by amount (0 to 1).</summary>
		public static Brush GetLightened(Brush brush, double amount)
		{
			return Map(brush, c => Interpolate(c, amount, Color.FromArgb(c.A, 255, 255, 255), InterpolationMode.RGB));
		}

		/// <summary>The brush a fraction p of the way from brush a to brush b.</summary>
		public static Brush GetInterpolation(Brush a, double p, Brush b, InterpolationMode mode)
		{
			if (a == null || b == null)
				return p < 0.5 ? a : b;
			SolidColorBrush sa = a as SolidColorBrush;
			SolidColorBrush sb = b as SolidColorBrush;
			if (sa != null && sb != null)
				return new SolidColorBrush(Interpolate(sa.Color, p, sb.Color, mode)) { Opacity = sa.Opacity + p * (sb.Opacity - sa.Opacity) };
			GradientBrush ga = a as GradientBrush;
			GradientBrush gb = b as GradientBrush;
			if (ga != null && gb != null && ga.GetType() == gb.GetType() && ga.GradientStops.Count == gb.GradientStops.Count)
			{
				GradientBrush result = (GradientBrush)ga.Clone();
				for (int i = 0; i < result.GradientStops.Count; i++)
				{
					result.GradientStops[i].Color = Interpolate(ga.GradientStops[i].Color, p, gb.GradientStops[i].Color, mode);
					result.GradientStops[i].Offset = ga.GradientStops[i].Offset + p * (gb.GradientStops[i].Offset - ga.GradientStops[i].Offset);
				}
				return result;
			}
			return p < 0.5 ? a : b;
		}

		/// <summary>The color a fraction p of the way from color a to color b.</summary>
		public static Color Interpolate(Color a, double p, Color b, InterpolationMode mode)
		{
			p = MathUtil.Clamp(p, 0, 1);
			byte alpha = (byte)Math.Round(a.A + p * (b.A - a.A));
			if (mode == InterpolationMode.HSL)
			{
				double h1, s1, l1, h2, s2, l2;
				ToHsl(a, out h1, out s1, out l1);
				ToHsl(b, out h2, out s2, out l2);
				double dh = h2 - h1;
				if (dh > 180) dh -= 360;
				if (dh < -180) dh += 360;
				return FromHsl(alpha, (h1 + p * dh + 360) % 360, s1 + p * (s2 - s1), l1 + p * (l2 - l1));
			}
			return Color.FromArgb(alpha,
				(byte)Math.Round(a.R + p * (b.R - a.R)),
				(byte)Math.Round(a.G + p * (b.G - a.G)),
				(byte)Math.Round(a.B + p * (b.B - a.B)));
		}

		private static Brush Map(Brush brush, Func<Color, Color> map)
		{
			Brush result = Duplicate(brush);
			SolidColorBrush solid = result as SolidColorBrush;
			if (solid != null)
				solid.Color = map(solid.Color);
			GradientBrush gradient = result as GradientBrush;
			if (gradient != null)
				foreach (GradientStop stop in gradient.GradientStops)
					stop.Color = map(stop.Color);
			return result;
		}

		private static void ToHsl(Color c, out double h, out double s, out double l)
		{
			double r = c.R / 255.0, g = c.G / 255.0, b = c.B / 255.0;
			double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b));
			l = (max + min) / 2;
			h = s = 0;
			if (max == min)
				return;
			double d = max - min;
			s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
			if (max == r) h = (g - b) / d + (g < b ? 6 : 0);
			else if (max == g) h = (b - r) / d + 2;
			else h = (r - g) / d + 4;
			h *= 60;
		}

		private static Color FromHsl(byte alpha, double h, double s, double l)
		{
			if (s == 0)
			{
				byte v = (byte)Math.Round(l * 255);
				return Color.FromArgb(alpha, v, v, v);
			}
			double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
			double p = 2 * l - q;
			double hk = h / 360;
			return Color.FromArgb(alpha,
				(byte)Math.Round(255 * HueToChannel(p, q, hk + 1.0 / 3)),
				(byte)Math.Round(255 * HueToChannel(p, q, hk)),
				(byte)Math.Round(255 * HueToChannel(p, q, hk - 1.0 / 3)));
		}

		private static double HueToChannel(double p, double q, double t)
		{
			if (t < 0) t += 1;
			if (t > 1) t -= 1;
			if (t < 1.0 / 6) return p + (q - p) * 6 * t;
			if (t < 0.5) return q;
			if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
			return p;
		}
	}
}
