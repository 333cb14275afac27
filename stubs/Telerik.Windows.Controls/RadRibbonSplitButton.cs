// Stand-in for Telerik's RadRibbonSplitButton (outside code): WPF's RibbonSplitButton; the items of the menu given as
// DropDownContent become the items of its drop-down.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadRibbonSplitButton : RibbonSplitButton
    {
        private object dropDownContent;

        public string Text
        {
            get { return Label; }
            set { Label = value; }
        }

        public bool IsAutoSize { get; set; }

        public ImageSource LargeImage
        {
            get { return LargeImageSource; }
            set { LargeImageSource = value; }
        }

        public object DropDownContent
        {
            get { return dropDownContent; }
            set
            {
                dropDownContent = value;
                Items.Clear();
                ItemsControl menu = value as ItemsControl;
                if (menu != null)
                {
                    List<object> items = menu.Items.Cast<object>().ToList();
                    menu.Items.Clear();
                    foreach (object item in items)
                    {
                        Items.Add(item);
                    }
                }
                else if (value != null)
                {
                    Items.Add(value);
                }
            }
        }
    }
}
