using System.Windows;
using System.Windows.Controls;
using Infragistics;

namespace Infragistics.Controls.Maps
{
    internal class SmartTextBlock : SmartFrameworkElement<TextBlock>
    {
        public SmartTextBlock()
        {            
            // Only the main TextBlock exists up front. A shadow is attached later, and only when
            // one is drawn.
            Element       = new TextBlock();
            ShadowElement = null;
        }
    }
}
