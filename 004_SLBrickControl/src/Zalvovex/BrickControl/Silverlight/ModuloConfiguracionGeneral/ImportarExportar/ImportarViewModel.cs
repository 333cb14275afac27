/*
 * Holds the choices of an import dialog: a list of decimal counts from 0 to 6, a single format
 * option (xlsx), and the text values DirectorioDinamico, Path and Ip. The constructor sets the
 * text values to empty strings, so bindings start with empty text rather than null. Only Formato
 * raises change notifications. It starts as a default pair until the view assigns it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.UserControls;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public class ImportarViewModel : ViewModelBase
    {
        #region Attributes

        public ObservableCollection<KeyValuePair<int, string>> DecimalesItems { get; set; }
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItems { get; set; }

        private KeyValuePair<FormatoArchivo, string> _formato;
        #endregion

        #region Propiedades
        /// <summary>
        /// These are plain auto-properties with no notification, so assignments made from code do
        /// not refresh bound controls.
        /// </summary>
        public string DirectorioDinamico { get; set; }
        public string Path { get; set; }
        public string Ip { get; set; }
        /// <summary>
        /// KeyValuePair equality compares key and text, so reassigning the same pair raises no
        /// notification.
        /// </summary>
        public KeyValuePair<FormatoArchivo, string> Formato
        {
            get { return _formato; }

            set
            {
                if (!_formato.Equals(value))
                {
                    _formato = value;
                    OnPropertyChanged("Formato");
                }
            }
        }
        #endregion

        #region Constructor

        public ImportarViewModel()
        {
            DirectorioDinamico = String.Empty;
            Path = String.Empty;
            Ip = String.Empty;

            // The key is the decimal count and the text is the same digit, for example key 3 with
            // text "3".
            DecimalesItems = new ObservableCollection<KeyValuePair<int, string>>();
            DecimalesItems.Add(new KeyValuePair<int, string>(0, "0"));
            DecimalesItems.Add(new KeyValuePair<int, string>(1, "1"));
            DecimalesItems.Add(new KeyValuePair<int, string>(2, "2"));
            DecimalesItems.Add(new KeyValuePair<int, string>(3, "3"));
            DecimalesItems.Add(new KeyValuePair<int, string>(4, "4"));
            DecimalesItems.Add(new KeyValuePair<int, string>(5, "5"));
            DecimalesItems.Add(new KeyValuePair<int, string>(6, "6"));

            FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            FormatosItems.Add(
                new KeyValuePair<FormatoArchivo, string>(
                    FormatoArchivo.ExcelXlsx, "Excel - xlsx"));
        }

        #endregion Constructor
    }
}
