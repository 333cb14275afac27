using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Barra de navegación de las pantallas maestras: a la izquierda el botón raíz y la ruta de navegación
    /// (un botón por nivel abierto), a la derecha los botones fijos que llevan al nivel siguiente.
    /// </summary>
    public class ZalvovexControlToolBarNavegacion : Grid
    {
        /// <summary>
        /// Se lanza al pulsar cualquier botón de la barra (sender: el botón pulsado).
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonClick;

        private readonly StackPanel panelIzquierdo = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly StackPanel panelDerecho = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

        public ZalvovexControlToolBarNavegacion()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            SetColumn(panelDerecho, 1);
            Children.Add(panelIzquierdo);
            Children.Add(panelDerecho);

            // botón raíz: vuelve al primer nivel
            panelIzquierdo.Children.Add(new Button { Content = "<<", MinWidth = 30 });

            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(boton_Click));
        }

        /// <summary>
        /// Ruta de navegación (el primero es el botón raíz).
        /// </summary>
        public UIElementCollection ChildrenLeft
        {
            get { return panelIzquierdo.Children; }
        }

        /// <summary>
        /// Botones fijos.
        /// </summary>
        public UIElementCollection ChildrenRight
        {
            get { return panelDerecho.Children; }
        }

        public void addItemNavegacion(UIElement item)
        {
            panelIzquierdo.Children.Add(item);
        }

        public void addItemFijo(UIElement item)
        {
            panelDerecho.Children.Add(item);
        }

        public ZalvovexToggleButtonTNav getItemFijoAt(int index)
        {
            return index >= 0 && index < panelDerecho.Children.Count ? panelDerecho.Children[index] as ZalvovexToggleButtonTNav : null;
        }

        /// <summary>
        /// Deja en la ruta sólo el botón raíz.
        /// </summary>
        public void resetItemsNavegacion()
        {
            while (panelIzquierdo.Children.Count > 1)
                panelIzquierdo.Children.RemoveAt(panelIzquierdo.Children.Count - 1);
        }

        private void boton_Click(object sender, RoutedEventArgs e)
        {
            UIElement boton = e.OriginalSource as UIElement;
            int index = panelIzquierdo.Children.IndexOf(boton);
            if (index < 0 && panelDerecho.Children.IndexOf(boton) < 0)
                return;

            // volver a un nivel de la ruta cierra los niveles abiertos tras él
            if (index >= 0)
            {
                while (panelIzquierdo.Children.Count > index + 1)
                    panelIzquierdo.Children.RemoveAt(panelIzquierdo.Children.Count - 1);
            }

            if (ButtonClick != null)
                ButtonClick(boton, e);
        }
    }
}
