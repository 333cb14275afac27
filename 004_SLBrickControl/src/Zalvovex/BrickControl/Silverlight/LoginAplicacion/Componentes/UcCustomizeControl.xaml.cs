/*
 * Code-behind for a settings panel that turns control changes into storyboards and events.
 * Checking or unchecking a toggle plays the OpenPanel or ClosePanel storyboard. A slider's value
 * is divided by 100 and raised through OnOpacityChanged. An animation checkbox reports its new
 * state through OnAnimationSelected. Each event is raised only when a handler is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcCustomizeControl : UserControl
    {
        public delegate void OnOpacityChangedHandler(double newValue);
        public event OnOpacityChangedHandler OnOpacityChanged;

        public delegate void OnAnimationSelectedHandler(Boolean newValue);
        public event OnAnimationSelectedHandler OnAnimationSelected;

        public UcCustomizeControl()
        {
            InitializeComponent();
        } 

        private void Checked(object sender, RoutedEventArgs e)
        {
            ((System.Windows.Media.Animation.Storyboard)Resources["OpenPanel"]).Begin();

        }
        private void Unchecked(object sender, RoutedEventArgs e)
        {
          ((System.Windows.Media.Animation.Storyboard)Resources["ClosePanel"]).Begin();
        }



        private void opacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Dividing by 100 turns a slider value of 75 into 0.75 before it reaches the
            // listeners.
            var normalizedValue = e.NewValue / 100d;
            // Without this check, raising the event with no subscriber would throw a
            // NullReferenceException.
            if (this.OnOpacityChanged != null)
            {
                this.OnOpacityChanged(normalizedValue);
            }
        }

        /// <summary>
        /// Reports false to listeners, and the Checked handler below reports true, so listeners get
        /// the checkbox state directly rather than a toggle.
        /// </summary>
        private void chk_animation_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.OnAnimationSelected != null)
            {
                this.OnAnimationSelected(false);
            }
        }

        private void chk_animation_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OnAnimationSelected != null)
            {
                this.OnAnimationSelected(true);
            }
        }
    }
}
