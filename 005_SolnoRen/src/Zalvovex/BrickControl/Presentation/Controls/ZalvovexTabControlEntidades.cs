/*
 * Derives from TabControl without adding or changing any behaviour.
 */
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexTabControlEntidades : TabControl
    {
    }
}
