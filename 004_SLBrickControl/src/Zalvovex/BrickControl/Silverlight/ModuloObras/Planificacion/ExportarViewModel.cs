/*
 * Holds the state of the export dialog: an event-argument type carrying the chosen file format and
 * an open file stream, and a view model with the list of offered formats and the selected one.
 * FormatosItems lists the choices as format-and-label pairs, and Formato holds the current pair,
 * raising a change notice only when the new value differs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using Zalvovex.BrickControl.Util.Constantes;
using System.Windows.Browser;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Infragistics.Collections;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public class ExportarEventArgs : EventArgs {
        public FormatoArchivo Formato { get; set; }
        public FileStream FileStream { get; set; }

    }
    public class ExportarViewModel : ViewModelBase
    {
        
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItems { get; set; }

        private KeyValuePair<FormatoArchivo, string> _formato;
        public KeyValuePair<FormatoArchivo, string> Formato {
            get { return _formato; }
            set
            {
                // KeyValuePair equality compares both the key and the label, so setting the same
                // pair again raises no PropertyChanged.
                if (!_formato.Equals(value))
                {
                    _formato = value;
                    OnPropertyChanged("Formato");
                }
            }
        }

        #region Constructor
        public ExportarViewModel()
            : base()
        {
            FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            // Only one entry is offered, XML, with its display label passed through the
            // translator.
            FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.XML, Utility.Translator.Translate("MS Project XML")));
        }

        #endregion
    }
}
