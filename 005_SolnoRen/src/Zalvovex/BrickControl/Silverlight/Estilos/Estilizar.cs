using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.Estilos
{
    /// <summary>
    /// Regionaliza una pantalla: recorre sus controles y traduce sus textos (etiquetas, botones, cabeceras, ayudas).
    /// </summary>
    public static class Estilizar
    {
        public static void recorrerControles(object control)
        {
            DependencyObject elemento = control as DependencyObject;
            if (elemento == null)
                return;

            TextBlock textBlock = elemento as TextBlock;
            if (textBlock != null && textBlock.Inlines.Count <= 1 && !string.IsNullOrEmpty(textBlock.Text) && BindingOperationsHelper.sinEnlace(textBlock, TextBlock.TextProperty))
                textBlock.Text = Translator.Translate(textBlock.Text);

            HeaderedContentControl conCabecera = elemento as HeaderedContentControl;
            if (conCabecera != null && conCabecera.Header is string && BindingOperationsHelper.sinEnlace(conCabecera, HeaderedContentControl.HeaderProperty))
                conCabecera.Header = Translator.Translate((string)conCabecera.Header);

            HeaderedItemsControl itemsConCabecera = elemento as HeaderedItemsControl;
            if (itemsConCabecera != null && itemsConCabecera.Header is string && BindingOperationsHelper.sinEnlace(itemsConCabecera, HeaderedItemsControl.HeaderProperty))
                itemsConCabecera.Header = Translator.Translate((string)itemsConCabecera.Header);

            ContentControl contenido = elemento as ContentControl;
            if (contenido != null && contenido.Content is string && BindingOperationsHelper.sinEnlace(contenido, ContentControl.ContentProperty))
                contenido.Content = Translator.Translate((string)contenido.Content);

            FrameworkElement framework = elemento as FrameworkElement;
            if (framework != null && framework.ToolTip is string)
                framework.ToolTip = Translator.Translate((string)framework.ToolTip);

            if (contenido != null && contenido.Content is DependencyObject)
                recorrerControles(contenido.Content);

            foreach (object hijo in LogicalTreeHelper.GetChildren(elemento))
            {
                if (!ReferenceEquals(hijo, contenido != null ? contenido.Content : null))
                    recorrerControles(hijo);
            }
        }

        private static class BindingOperationsHelper
        {
            internal static bool sinEnlace(DependencyObject d, DependencyProperty p)
            {
                return !System.Windows.Data.BindingOperations.IsDataBound(d, p);
            }
        }
    }
}
