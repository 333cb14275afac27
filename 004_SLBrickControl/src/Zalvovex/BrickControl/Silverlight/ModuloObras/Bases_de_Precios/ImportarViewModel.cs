/*
 * Holds the import panel's choices and the state of one upload. FormatosItems and CostoOVentaItems
 * list the translated Excel/BC3/Otro and Costo/Venta options, and Formato and CostoOVentaBBDD hold
 * the selections with change notification. DirectorioDinamico, Path and Ip are filled in later by
 * UcImportar's upload handlers.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    /// <summary>
    /// ViewModel para los botones del control de importar
    /// </summary>
    public class ImportarViewModel : ViewModelBase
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
                // Both key and text are compared, so an equal pair is not reassigned and raises no
                // change notification.
                if (!_formato.Equals(value))
                {
                    _formato = value;
                    OnPropertyChanged("Formato");
                }
            }
        }

        private KeyValuePair<PrecioCostoOVenta, string> _costoOVentaBBDD;
        public ObservableCollection<KeyValuePair<PrecioCostoOVenta, string>> CostoOVentaItems { get; set; }

        public KeyValuePair<PrecioCostoOVenta, string> CostoOVentaBBDD
        {
            get
            {
                return _costoOVentaBBDD;
            }
            set
            {
                // Same rule as Formato: notification is raised only on a real change between costo
                // and venta.
                if (!_costoOVentaBBDD.Equals(value))
                {
                    _costoOVentaBBDD = value;
                    OnPropertyChanged("CostoOVentaBBDD");
                }
            }
        }

        public string DirectorioDinamico { get; set; }
        public string Path { get; set; }
        public string Ip { get; set; }

        public ImportarViewModel()
        {
            // UcImportar compares DirectorioDinamico with string.Empty to decide whether to create
            // a folder name, so it must start empty rather than null for the first upload to
            // generate one.
            DirectorioDinamico = string.Empty;
            Path = string.Empty;
            Ip = string.Empty;

            FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            // Order matters here. Index 0 is selected at startup, so Excel is the default format,
            // and that matches the Excel filter InitRadUpload sets.
            FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Excel, Utility.Translator.Translate("Excel")));
            FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.BC3, Utility.Translator.Translate("BC3")));
            FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Otro, Utility.Translator.Translate("Otros")));

            CostoOVentaItems = new ObservableCollection<KeyValuePair<PrecioCostoOVenta, string>>();
            CostoOVentaItems.Add(new KeyValuePair<PrecioCostoOVenta, string>(PrecioCostoOVenta.Costo, Utility.Translator.Translate("Costo")));
            CostoOVentaItems.Add(new KeyValuePair<PrecioCostoOVenta, string>(PrecioCostoOVenta.Venta, Utility.Translator.Translate("Venta")));
        }
    }
}
