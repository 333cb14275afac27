using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Input;
using FirstFloor.Documents.Controls;

namespace SlBrickControl.Behaviors
{
	/// <summary>
	/// Attaches to a FixedPageViewer, gives it a new magnifier effect whenever its page changes,
	/// and moves the lens to follow the mouse.
	/// </summary>
	public class MagnifyBehavior : Behavior<FixedPageViewer>
	{
		protected override void OnAttached()
		{
			base.OnAttached();

			// Both handlers are removed again in OnDetaching, so they stop firing once the
			// behavior is detached.
			this.AssociatedObject.FixedPageChanged += OnFixedPageChanged;
			this.AssociatedObject.MouseMove += OnMouseMove;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			this.AssociatedObject.FixedPageChanged -= OnFixedPageChanged;
			this.AssociatedObject.MouseMove -= OnMouseMove;
		}

		private void OnFixedPageChanged(object sender, EventArgs e)
		{
			// With no page there is no size to scale the lens by, so the effect is removed and
			// mouse moves then do nothing.
			if (this.AssociatedObject.FixedPage == null)
			{
				this.AssociatedObject.Effect = null;
				return;
			}

			// Radii are fractions of the page size: on a 600 by 800 page, 150 gives (0.25,
			// 0.1875).
			this.AssociatedObject.Effect = new MagnifyEffect
			{
				Amount = .5,
				Radii = new Point(
					150 / this.AssociatedObject.FixedPage.Width,
					150 / this.AssociatedObject.FixedPage.Height
				)
			};
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// The cast yields null when no page is loaded or another effect is set, so the center
			// is only updated on this behavior's magnifier.
			var shader = this.AssociatedObject.Effect as MagnifyEffect;
			if (shader != null)
				{
					// Center is scaled by the viewer's rendered size: a mouse at (200, 100) in a
					// 400 by 400 viewer gives (0.5, 0.25).
					var position = e.GetPosition(this.AssociatedObject);
					shader.Center = new Point(
						position.X / this.AssociatedObject.ActualWidth,
						position.Y / this.AssociatedObject.ActualHeight
					);
			}
		}
	}

	public class MagnifyEffect : ShaderEffect
	{
		/// <summary>
		/// The callback argument is the shader constant register each value goes to: Radii 0,
		/// Center 1, Amount 2.
		/// </summary>
		public static readonly DependencyProperty RadiiProperty =
			DependencyProperty.Register("Radii", typeof(Point), typeof(MagnifyEffect), new PropertyMetadata(new Point(), PixelShaderConstantCallback(0)));
		public static readonly DependencyProperty CenterProperty =
			DependencyProperty.Register("Center", typeof(Point), typeof(MagnifyEffect), new PropertyMetadata(new Point(), PixelShaderConstantCallback(1)));
		public static readonly DependencyProperty AmountProperty =
			DependencyProperty.Register("Amount", typeof(double), typeof(MagnifyEffect), new PropertyMetadata(0.0, PixelShaderConstantCallback(2)));

		public MagnifyEffect()
		{
			this.PixelShader = new PixelShader();
			this.PixelShader.UriSource = new Uri("/SlBrickControl;component/Behaviors/Magnify.ps", UriKind.Relative);

			// These calls send the initial values to the shader, because the callbacks only run
			// when a value changes.
			this.UpdateShaderValue(MagnifyEffect.RadiiProperty);
			this.UpdateShaderValue(MagnifyEffect.CenterProperty);
			this.UpdateShaderValue(MagnifyEffect.AmountProperty);
		}

		public Point Radii
		{
			get { return (Point)this.GetValue(MagnifyEffect.RadiiProperty); }
			set { this.SetValue(MagnifyEffect.RadiiProperty, value); }
		}

		public Point Center
		{
			get { return (Point)this.GetValue(MagnifyEffect.CenterProperty); }
			set { this.SetValue(MagnifyEffect.CenterProperty, value); }
		}

		public double Amount
		{
			get { return (double)this.GetValue(MagnifyEffect.AmountProperty); }
			set { this.SetValue(MagnifyEffect.AmountProperty, value); }
		}
	}
}
