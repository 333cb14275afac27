/*
 * Holds the export format choices and the current selection for the export panel. The constructor
 * fills FormatosItems with a BC3 pair and an Otro pair, each labelled with translated text.
 * Formato raises a change notification, and UcExportar reads its Key when the selection changes
 * and when the button is clicked.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    /// <summary>
    /// ViewModel para los botones del control de exportar
    /// </summary>
    public class ExportarViewModel : ViewModelBase
    {
        private KeyValuePair<FormatoArchivo, string> _formato;
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItems { get; set; }

        public KeyValuePair<FormatoArchivo, string> Formato
        {
            get
            {
                return _formato;
            }
            set
            {
                // KeyValuePair compares both key and text, so assigning an equal pair raises no
                // notification. Before the first assignment the field is the default pair: the
                // enum's zero value with null text.
                if (!_formato.Equals(value))
                {
                    _formato = value;
                    OnPropertyChanged("Formato");
                }
            }
        }

        public ExportarViewModel()
        {
            FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.BC3, Utility.Translator.Translate("BC3")));
            FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Otro, Utility.Translator.Translate("Otros")));
        }
    }
}
