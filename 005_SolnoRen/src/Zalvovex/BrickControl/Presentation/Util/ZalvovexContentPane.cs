/*
 * Content pane whose header is a text block with a tooltip, built by writing a DataTemplate as
 * XAML text and parsing it with XamlReader.
 */
using System;
using System.Text;
using Infragistics.Controls.Layouts;
using System.Windows;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Zalvovex.BrickControl.Presentation.Util {
    public class ZalvovexContentPane : ContentPane {
        
        public ZalvovexContentPane() {
        }

        /// <summary>
        /// A parse failure leaves HeaderTemplate unchanged and is reported with the header and
        /// tooltip text as the message.
        /// </summary>
        public void SetHeader(string header, string tooltip) {
            try {
                HeaderTemplate = createHeaderTemplate(header, tooltip);
            }
            catch (Exception ex) {
                NotifyErrorsHelper.NotifyException(new Exception(header + "; " + tooltip, ex));
            }
        }

        private DataTemplate createHeaderTemplate(string header, string tooltip) {
            DataTemplate DataTemplatePaneHeader = new DataTemplate();
            StringBuilder xml = new StringBuilder();
            xml.AppendLine("<DataTemplate");
            xml.AppendLine("	xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            xml.AppendLine("	xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            xml.AppendLine("	x:Key='DataTemplatePaneHeader'>");
            // The text goes into single-quoted attributes, so it passes through rmvSpecialChars
            // first.
            xml.AppendLine("	<TextBlock Text='" + rmvSpecialChars(header) + "'>");
            xml.AppendLine("		<ToolTipService.ToolTip>");
            xml.AppendLine("			<TextBlock  Text='" + rmvSpecialChars(tooltip) + "'/>");
            xml.AppendLine("		</ToolTipService.ToolTip>");
            xml.AppendLine("	</TextBlock>");
            xml.AppendLine("</DataTemplate>");

            return (DataTemplate)XamlReader.Parse(xml.ToString());
        }

        /// <summary>
        /// Escapes &amp; first so that the entities added after it aren't escaped again, then &lt;
        /// and &gt;. Straight apostrophes become a typographic one so they can't close the quoted
        /// attribute. Example: A&amp;B's becomes A&amp;amp;B’s. A null text throws in Replace,
        /// which SetHeader catches and reports.
        /// </summary>
        private string rmvSpecialChars(string text) {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "’");
        }
    }
}
