using System;
using System.Collections.Generic;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Contenedor de las vistas de una pantalla (lista y edición): muestra una cada vez, con la animación elegida por el usuario.
    /// </summary>
    public class ZalvovexTransitionControl : RadTransitionControl
    {
        private readonly List<object> items = new List<object>();
        private int actual = -1;

        public ZalvovexTransitionControl()
        {
        }

        public ZalvovexTransitionControl(TransitionEffects transition, TransitionTimes time, bool puedeAnimar)
        {
            setTransition(transition, time, puedeAnimar);
        }

        /// <summary>
        /// Posición de la vista que se muestra.
        /// </summary>
        public int Actual
        {
            get { return actual; }
        }

        public void setTransition(TransitionEffects transition, TransitionTimes time, bool puedeAnimar)
        {
            if (puedeAnimar && transition != null && !transition.IsNone)
            {
                Transition = transition.TransitionProvider;
                Duration = time != null ? time.Duration : transition.Duration;
            }
            else
            {
                Transition = null;
                Duration = TimeSpan.Zero;
            }
        }

        public void addItem(object item)
        {
            items.Add(item);
            if (actual < 0)
                mostrar(0);
        }

        public void setItemAt(int index, object item)
        {
            items[index] = item;
            if (index == actual)
                Content = item;
        }

        public object getItemAt(int index)
        {
            return items[index];
        }

        public void mostrar(int index)
        {
            if (index < 0 || index >= items.Count)
                return;
            actual = index;
            Content = items[index];
        }

        public void mostrarSiguiente()
        {
            mostrar(actual + 1);
        }

        public void mostrarAnterior()
        {
            mostrar(actual - 1);
        }
    }
}
