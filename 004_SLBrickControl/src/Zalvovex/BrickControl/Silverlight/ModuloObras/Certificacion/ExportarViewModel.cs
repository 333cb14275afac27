/*
 * Supplies the options for an export format selector. FormatosItems is filled once with two
 * FormatoArchivo values, BC3 and Otro, each paired with a translated caption, and Formato holds
 * the pair the user selected. Other code reads Formato.Key to learn which format was chosen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// Clase que actua como ViewModel para poder exportar un Presupuesto.
    /// </summary>
    public class ExportarViewModel : ViewModelBase
    {
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItems
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the default KeyValuePair until a selection arrives: its Key is the default
        /// FormatoArchivo and its Value is null.
        /// </summary>
        private KeyValuePair<FormatoArchivo, string> _formato;

        public KeyValuePair<FormatoArchivo, string> Formato
        {
            get
            {
                return _formato;
            }
            set 
            {
                // KeyValuePair equality compares both key and caption, so choosing the same pair
                // again raises no notification.
                if (!this._formato.Equals(value))
                {
                    this._formato = value;
                    this.OnPropertyChanged("Formato");
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportarViewModel()
        {
            // The list is built here and not changed anywhere else in this class, so the selector
            // always offers these two entries in this order.
            this.FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();

            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.BC3, Utility.Translator.Translate("BC3")));
            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Otro, Utility.Translator.Translate("Otros")));
        }
    }
}
