/*
 * Toggle button with a setToolTip helper that translates the given text and sets it as the
 * tooltip; zero-length text leaves the current tooltip unchanged.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexToggleButtonTNav : ToggleButton
    {
        public ZalvovexToggleButtonTNav()
            : base()
        { 
        }

        public void setToolTip(string text)
        {
            if (text.Length > 0)
            {
                System.Windows.Controls.ToolTipService.SetToolTip(this, Utility.Translator.Translate(text));
            }
        }
    }
}
