using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Barra de herramientas de las pantallas: sus botones (o los paneles que los agrupan) en fila.
    /// </summary>
    [ContentProperty("Items")]
    public class ZalvovexControlToolBar : ItemsControl
    {
        /// <summary>
        /// Se lanza al pulsar un botón de la barra (e.OriginalSource: el botón pulsado).
        /// </summary>
        public event RoutedEventHandler ItemClicked;

        public ZalvovexControlToolBar()
        {
            FrameworkElementFactory fila = new FrameworkElementFactory(typeof(StackPanel));
            fila.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(fila);
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                if (ItemClicked != null)
                    ItemClicked(this, e);
            }));
        }

        /// <summary>
        /// Devuelve el elemento que ocupa la posición indicada entre los botones de la barra
        /// (los de los paneles que contiene cuentan uno a uno).
        /// </summary>
        public UIElement getChildrenAt(int index)
        {
            List<UIElement> hijos = new List<UIElement>();
            foreach (object item in Items)
            {
                Panel panel = item as Panel;
                if (panel != null)
                {
                    foreach (UIElement hijo in panel.Children)
                        hijos.Add(hijo);
                }
                else if (item is UIElement)
                {
                    hijos.Add((UIElement)item);
                }
            }
            return index >= 0 && index < hijos.Count ? hijos[index] : null;
        }
    }

    /// <summary>
    /// Barra de herramientas de las búsquedas.
    /// </summary>
    public class ZalvovexControlToolBarSearch : ZalvovexControlToolBar
    {
    }
}
