/*
 * Lets the user choose an import file format and decimal precision, upload one file through a
 * Telerik RadUpload, and then hand the import options to whoever listens on InitImportar. The
 * constructor fills the combo boxes from the shared view model, sets default selections, and
 * configures the uploader. Changing the format swaps the upload file filter, or disables uploading
 * for the "other" choice. As an upload starts, a per-session folder name is created once and sent
 * with the file. When the upload finishes, importFile reads the combos and the checkbox, raises
 * InitImportar, and collapses the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcImportar : UserControl
    {
        #region Delegados y eventos

        /// <summary>
        /// Raised only from importFile, and only when a handler is attached; the control hides
        /// itself right after raising it.
        /// </summary>
        public event EventHandler<ImportarEventArgs> InitImportar;
        #endregion Delegados y eventos

        #region Atributos

        /// <summary>
        /// Taken from the XAML resource "ViewModel", so it is the same instance the bindings use
        /// and it keeps DirectorioDinamico between uploads.
        /// </summary>
        ImportarViewModel vm;
        #endregion Atributos

        public UcImportar()
        {
            try
            {
                // Assigned before InitializeComponent, ahead of the RadUpload that the XAML
                // creates.
                LocalizationManager.Manager = new RadUploadLocalizationManager();

                InitializeComponent();

                vm = (ImportarViewModel)Resources["ViewModel"];

                //Inicializar el ComboBox de Decimales a grabar
                comboBox_cantidad.ItemsSource = vm.DecimalesItems;
                // The indices pick the fourth and the third entries of DecimalesItems. Their int
                // keys are read later as DigitosCantidad and DigitosImporte, so reordering that
                // list changes these defaults.
                comboBox_cantidad.SelectedIndex = 3;
                comboBox_importe.ItemsSource = vm.DecimalesItems;
                comboBox_importe.SelectedIndex = 2;

                //Inicializar el ComboBox de Formatos
                comboBox_formato.ItemsSource = vm.FormatosItems;
                // The handler is attached after the initial index is set, so it does not run for
                // the default. The uploader starts with the Excel filter set in InitRadUpload,
                // which matches the Excel case.
                comboBox_formato.SelectedIndex = 0;
                comboBox_formato.SelectionChanged += new SelectionChangedEventHandler(comboBox_formato_SelectionChanged);

                // Applies the shared styles to every control in the content tree.
                Estilos.Estilizar.recorrerControles(Content);

                InitRadUpload();
            }
            catch (Exception ex)
            {
                // Any startup failure is reported and shown in an error box; the control stays in
                // whatever partly initialised state it reached.
                Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();

            }
        }

        private void comboBox_formato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Reads the view model's Formato rather than the combo's SelectedItem, so this
                // relies on that property already holding the new choice. A key with no case
                // leaves the uploader unchanged.
                switch (vm.Formato.Key)
                {
                    case FormatoArchivo.Excel:
                        this.radUpload.IsEnabled = true;
                        radUpload.Filter = "Excel Files|*.xlsx; *.xls; *.xlsm";
                        break;
                    case FormatoArchivo.Datatable_Excel:
                        this.radUpload.IsEnabled = true;
                        this.radUpload.Filter = "Excel Files|*.xlsx; *.xls; *.xlsm";
                        break;
                    case FormatoArchivo.BC3:
                        this.radUpload.IsEnabled = true;
                        this.radUpload.Filter = "BC3 Files (*.bc3)|*.bc3";
                        break;
                    // "Otro" disables uploading entirely and shows an informational message; the
                    // filter is relaxed only for form.
                    case FormatoArchivo.Otro:
                        this.radUpload.IsEnabled = false;
                        this.radUpload.Filter = "(*.*)|*.*";
                        string tit = Utility.Translator.Translate("Información");
                        string msg = Utility.Translator.Translate("Si conoces algún formato estándar de intercambio de Presupuestos/Bases de Datos de Precios, por favor coméntanoslo en nuestro apartado 'Sugerencias'");
                        new Presentation.Controls.ChWinZalvovexMessageBox(tit, msg,  Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
                        break;
                }
            }
            catch (Exception ex)
            {
                Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();

            }
        }

        #region RadUpload
        /// <summary>
        /// Configures size and count limits, drag and drop, the file filter and event wiring.
        /// Because IsAutomaticUpload is false, the upload begins only when the user starts it.
        /// </summary>
        private void InitRadUpload()
        {
            radUpload.UploadServiceUrl = Auxiliares.Settings.UploadServiceUrl;

            //Longitud máxima 100 MB
            radUpload.MaxFileSize = 1024 * 1024 * 100;
            //Solo permitir subir un archivo a la vez
            radUpload.MaxFileCount = 1;
            //Habilitar Drag and Drop
            radUpload.AllowDrop = true;
            //Habilitar el filtro de Drag and Drop
            radUpload.IsDropFilterEnabled = true;
            //No subir el archivo automáticamente
            radUpload.IsAutomaticUpload = false;
            //Sobreescribir si ya existe el archivo
            radUpload.OverwriteExistingFiles = true;
            //Tipo de archivos permitidos
            radUpload.Filter = "Excel Files|*.xlsx; *.xls; *.xlsm";
            //Evento cuando se empieza a subir un archivo
            radUpload.FileUploadStarting += new EventHandler<FileUploadStartingEventArgs>(radUpload_FileUploadStarting);
            //Evento cuando se ha subido un archivo
            radUpload.FileUploaded += new FilesUploadedEventHandler(radUpload_FileUploaded);
            //Evento cuando ocurre un error al subir un archivo
            radUpload.FileUploadFailed += new FileUploadFailedEventHandler(radUpload_FileUploadFailed);
            //Evento cuando ha terminado la operación de subida
            radUpload.UploadFinished += new RoutedEventHandler(radUpload_UploadFinished);
            //Evento que se produce al seleccionar un archivo
            radUpload.FilesSelected += new FilesSelectedEventHandler(radUpload_FileUploadSelected);
            //Evento que se produce al cancelar la selección archivo
            radUpload.UploadCanceled += new RoutedEventHandler(radUpload_FileUploadCanceled);

        }

        void radUpload_FileUploadCanceled(object sender, EventArgs e)
        {
        }

        void radUpload_FileUploadSelected(object sender, FilesSelectedEventArgs e)
        {
        }

        void radUpload_FileUploadStarting(object sender, FileUploadStartingEventArgs e)
        {
            // The upload-starting hook is where the per-session folder name is attached to the
            // outgoing file.
            AddDinamicFolderAddress(ref e);
        }
        private void AddDinamicFolderAddress(ref FileUploadStartingEventArgs e)
        {
            try
            {
                // Only an empty string triggers generation, so the name is built on the first
                // upload and reused for later ones through the same view model. A null value is
                // passed on unchanged.
                if (vm.DirectorioDinamico == string.Empty)//DirectorioDinamico se establece una sola vez en cada sesión!!
                {
                    //configurar la dirección dinámica de la subida del archivo
                    vm.DirectorioDinamico = Zalvovex.BrickControl.Auxiliares.UserInfo.UserName + "_" + ObtenerCadenaAleatoria();
                }
                //añadir la dirección dinámica de la subida del archivo
                if (e != null) e.FileParameters.Add("DirectorioDinamico", vm.DirectorioDinamico);
            }
            catch (Exception ex)
            {
                Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();

            }

        }

        /// <summary>
        /// Stores the "LOCALIP" value returned by the upload handler; if that key is absent, the
        /// lookup throws and the error box is shown.
        /// </summary>
        void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
        {
            try
            {
                vm.Ip =e.HandlerData.CustomData["LOCALIP"].ToString();
            }
            catch (Exception ex)
            {
                Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();

            }
        }

        void radUpload_FileUploadFailed(object sender, FileUploadFailedEventArgs e)
        {
        }

        /// <summary>
        /// Runs the import once the upload operation ends. importFile is called with a null sender,
        /// so InitImportar handlers receive null as the sender.
        /// </summary>
        void radUpload_UploadFinished(object sender, EventArgs e)
        {
            try
            {
                //Importar
                importFile(null);
            }
            catch (Exception ex)
            {
               Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                 new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();

            }
        }
        #endregion RadUpload

        /// <summary>
        /// Collects the import options and passes them on. Path is set to the dynamic folder name,
        /// not to a file name.
        /// </summary>
        private void importFile(object sender)
        {
            try
            {
                vm.Path = vm.DirectorioDinamico;
                //Notificar que la subida del archivo ha terminado
                ImportarEventArgs e = new ImportarEventArgs();
                // The casts unbox the selected KeyValuePair; with nothing selected they throw, and
                // the catch below reports the error.
                e.DigitosCantidad = ((KeyValuePair<int, string>)((ComboBox)comboBox_cantidad).SelectedItem).Key;
                e.DigitosImporte = ((KeyValuePair<int, string>)((ComboBox)comboBox_importe).SelectedItem).Key;
                // An indeterminate checkbox counts as false; UserControl_Loaded checks it, so
                // IsCosto defaults to true.
                e.IsCosto = checkBox_acosto.IsChecked.HasValue ? checkBox_acosto.IsChecked.Value : false;
                e.Path = vm.Path;
                e.Formato = ((KeyValuePair<FormatoArchivo, string>)((ComboBox)comboBox_formato).SelectedItem).Key;
                // IsBC3_New is set only when the format's display text matches this exact string;
                // any other text, including other BC3 entries, gives false.
                if (((KeyValuePair<FormatoArchivo, string>)((ComboBox)comboBox_formato).SelectedItem).Value == "FIEDBC-BC3/2016")
                {
                    e.IsBC3_New = true;
                }
                else
                {
                    e.IsBC3_New = false;
                }

                // With no subscriber, nothing is raised and the control stays visible.
                if (InitImportar != null)
                {
                    InitImportar(sender, e);
                    this.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
               Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                  new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
             }
        }
        /// <summary>
        /// Builds a 20-character string of digits from a clock-seeded Random, for example
        /// "30817264051283746502". rnd.Next(9) returns 0 through 8, so the digit 9 never appears.
        /// </summary>
        private string ObtenerCadenaAleatoria()
        {
            Random rnd = new Random((int)DateTime.Now.Ticks);			//crear semilla a partir del reloj
            System.Text.StringBuilder builder = new System.Text.StringBuilder(20);
            for (int Indice = 0; Indice < 20; Indice++)
                builder.Append(rnd.Next(9));
            return builder.ToString();
        }

        /// <summary>
        /// Checking the box on load makes the cost option the default for every import.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            checkBox_acosto.IsChecked = true;
        }

    }
}
