/*
 * Backs the import dialog with its choice lists and the selected format. The constructor fills
 * DecimalesItems with the digit counts 0 to 6. It fills FormatosItems with translated labels, and
 * both BC3 entries there share the key FormatoArchivo.BC3 and differ only in their label.
 * DirectorioDinamico, Path and Ip are plain properties that raise no change notification; only
 * Formato does.
 */
using Zalvovex.BrickControl.ViewModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class ImportarViewModel : ViewModelBase
    {
        public string DirectorioDinamico { get; set; }
        public string Path { get; set; }
        public string Ip { get; set; }
        public ObservableCollection<KeyValuePair<int, string>> DecimalesItems { get; set; }
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItems { get; set; }        

        public ImportarViewModel()
        {
            DirectorioDinamico = string.Empty;
            Path = string.Empty;
            Ip = string.Empty;
            this.DecimalesItems = new ObservableCollection<KeyValuePair<int,string>>();
            this.DecimalesItems.Add(new KeyValuePair<int,string>(0, "0"));
            this.DecimalesItems.Add(new KeyValuePair<int,string>(1, "1"));
            this.DecimalesItems.Add(new KeyValuePair<int,string>(2, "2"));
            this.DecimalesItems.Add(new KeyValuePair<int,string>(3, "3"));
            this.DecimalesItems.Add(new KeyValuePair<int,string>(4, "4"));
            this.DecimalesItems.Add(new KeyValuePair<int,string>(5, "5"));
            this.DecimalesItems.Add(new KeyValuePair<int,string>(6, "6"));
            this.FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Excel, Utility.Translator.Translate("Excel")));
            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.BC3, Utility.Translator.Translate("FIEDBC-BC3/2012")));
            // Same key as the entry above, so code that reads only Formato.Key cannot tell the
            // 2012 and 2016 entries apart; only Formato.Value differs.
            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.BC3, Utility.Translator.Translate("FIEDBC-BC3/2016")));
            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Datatable_Excel, Utility.Translator.Translate("Datatable/Excel")));
            this.FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Otro, Utility.Translator.Translate("Otros")));

        }

        private KeyValuePair<FormatoArchivo, string> _formato;
        public KeyValuePair<FormatoArchivo, string> Formato
        {
            get { return _formato; }
            set
            {
                // KeyValuePair is a struct, so Equals compares both key and value: switching from
                // the 2012 BC3 entry to the 2016 one still counts as a change and raises the
                // notification.
                if (!_formato.Equals(value))
                {
                    _formato = value;
                    OnPropertyChanged("Formato");
                }
            }
        }
    }
}
