// Stand-in for Telerik's RadRibbonButton (outside code): WPF's RibbonButton under Telerik's names: Text is its label,
// Size its image size and whether the label shows, SmallImage and LargeImage its images.
using System.Windows.Controls.Ribbon;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls
{
    public class RadRibbonButton : RibbonButton
    {
        private ButtonSize size = ButtonSize.Medium;

        public string Text
        {
            get { return Label; }
            set { Label = value; }
        }

        public ButtonSize Size
        {
            get { return size; }
            set
            {
                size = value;
                ControlSizeDefinition = new RibbonControlSizeDefinition
                {
                    ImageSize = value == ButtonSize.Large ? RibbonImageSize.Large : RibbonImageSize.Small,
                    IsLabelVisible = value != ButtonSize.Small
                };
            }
        }

        public bool IsAutoSize { get; set; }

        public CollapseThreshold CollapseToSmall { get; set; }

        public CollapseThreshold CollapseToMedium { get; set; }

        public ImageSource SmallImage
        {
            get { return SmallImageSource; }
            set { SmallImageSource = value; }
        }

        public ImageSource LargeImage
        {
            get { return LargeImageSource; }
            set { LargeImageSource = value; }
        }
    }
}
