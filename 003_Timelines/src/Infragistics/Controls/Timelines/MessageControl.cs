/*
 * A content control with its own default style key, hidden from designer toolboxes by
 * DesignTimeVisible(false).
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Controls.Timelines
{
    [DesignTimeVisible(false)]
    public class MessageControl : ContentControl
    {
        public MessageControl()
        {
			DefaultStyleKey = typeof(MessageControl);
		}
    }
}
