using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Comportamiento que vigila la liberación de memoria de la pantalla a la que se asocia: cuando la pantalla se
    /// descarga, tras una recolección de basura, avisa (salida de depuración) si sigue viva.
    /// </summary>
    public class MemoryLeakDetector_Behavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            base.OnDetaching();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            WeakReference pantalla = new WeakReference(sender);
            string nombre = sender.GetType().FullName;
            ((FrameworkElement)sender).Dispatcher.BeginInvoke(new Action(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                if (pantalla.IsAlive)
                    Debug.WriteLine("MemoryLeakDetector: " + nombre + " sigue en memoria después de descargarse");
            }), DispatcherPriority.ApplicationIdle);
        }
    }
}
