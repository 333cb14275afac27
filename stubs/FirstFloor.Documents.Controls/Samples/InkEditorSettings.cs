// Stand-in for the Document Toolkit's sample InkEditorSettings (outside code): the pen for drawing ink on a page, its
// colour (none: the pen erases) and size.
using System.ComponentModel;
using System.Windows.Media;

namespace FirstFloor.Documents.Samples.Annotations
{
    public class InkEditorSettings : INotifyPropertyChanged
    {
        private Color? strokeColor = Colors.Black;
        private double strokeWidth = 3;
        private double strokeHeight = 3;

        public event PropertyChangedEventHandler PropertyChanged;

        public Color? StrokeColor
        {
            get { return strokeColor; }
            set { strokeColor = value; OnPropertyChanged("StrokeColor"); }
        }

        public double StrokeWidth
        {
            get { return strokeWidth; }
            set { strokeWidth = value; OnPropertyChanged("StrokeWidth"); }
        }

        public double StrokeHeight
        {
            get { return strokeHeight; }
            set { strokeHeight = value; OnPropertyChanged("StrokeHeight"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
