/*
 * Trigger action that gives keyboard focus to its target control when fired, and does nothing when
 * no target is set.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class SetFocusTrigger : TargetedTriggerAction<Control>
    {
        protected override void Invoke(object parameter)
        {
            if (Target == null)
                return;

            Target.Focus();
        }
    }
}
