/*
 * Import panel that uploads one price-base file through radUpload and then hands the import to its
 * host. The format combo sets which files radUpload accepts, or disables it for Otro. The upload
 * starts only when the user asks, and each file carries a per-panel folder name. When the upload
 * finishes, the folder name, format and costo/venta choice go out through InitImportar and the
 * panel collapses. Every handler catches its own exceptions, reports them and shows an error box.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    public partial class UcImportar
    {
        private ImportarViewModel vm;

        public event EventHandler<ImportarEventArgs> InitImportar;


        public UcImportar()
        {
            try
            {
                //Cargamos el nuevo administrador de traducciones de RadUpload
                Telerik.Windows.Controls.LocalizationManager.Manager = new RadUploadLocalizationManager();

                // The translated manager is set before the markup loads so the radUpload created
                // here picks up its captions. The property is static, so the manager applies
                // application-wide.
                InitializeComponent();

                vm = (ImportarViewModel)Resources["ViewModel"];

                comboBox_formato.ItemsSource = vm.FormatosItems;
                comboBox_formato.SelectedIndex = 0;
                // Handlers are attached after index 0 is selected, so startup shows no message and
                // keeps the Excel filter that InitRadUpload sets.
                comboBox_formato.SelectionChanged += comboBox_formato_SelectionChanged;

                comboBox_costooventa.ItemsSource = vm.CostoOVentaItems;
                comboBox_costooventa.SelectedIndex = 0;
                comboBox_costooventa.SelectionChanged += comboBox_costooventa_SelectionChanged;

                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);

                InitRadUpload();
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                // Besides the notification, the exception text is shown to the user in an error
                // box. The same pattern repeats in the handlers below.
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }

        #region Eventos comboBox_formato, comboBox_costooventa

        private void comboBox_formato_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                FormatoArchivo formato = vm.Formato.Key;
                // The handler acts on vm.Formato when the event fires, not on the combo's selected
                // item. Excel and BC3 re-enable radUpload and narrow the file dialog to that
                // format. Otro disables radUpload so no upload can start, and shows the suggestion
                // message.
                switch (vm.Formato.Key)
                {
                    case FormatoArchivo.Excel:
                        radUpload.IsEnabled = true;
                        radUpload.Filter = "Excel Files|*.xlsx; *.xls; *.xlsm";
                        break;
                    case FormatoArchivo.BC3:
                        radUpload.IsEnabled = true;
                        radUpload.Filter = "BC3 Files (*.bc3)|*.bc3";
                        break;
                    case FormatoArchivo.Otro:
                        radUpload.IsEnabled = false;
                        radUpload.Filter = "(*.*)|*.*";
                        string titulo = Utility.Translator.Translate("Información");
                        string mensaje = Utility.Translator.Translate("Si conoces algún formato estándar de intercambio de Presupuestos/Bases de Datos de Precios, por favor coméntanoslo en nuestro apartado 'Sugerencias'");
                        ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(titulo, mensaje, InformMessageType.INF, InformMessageButton.OK);
                        chwinshmmessagebox.Show();
                        break;
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }


        private void comboBox_costooventa_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                PrecioCostoOVenta costoOVenta = vm.CostoOVentaBBDD.Key;
                // Neither case changes any state. The choice takes effect only when
                // radUpload_UploadFinished copies vm.CostoOVentaBBDD.Key into the import
                // arguments.
                switch (vm.CostoOVentaBBDD.Key)
                {
                    case PrecioCostoOVenta.Costo:
                        break;
                    case PrecioCostoOVenta.Venta:
                        break;
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }

        #endregion


        #region Eventos RadUpload

        private void InitRadUpload()
        {
            try
            {
                radUpload.UploadServiceUrl = Settings.UploadServiceUrl;
                // 104857600 bytes is 100 × 1024 × 1024, which is 100 MB per file. With
                // MaxFileCount set to 1, only one file can be queued.
                radUpload.MaxFileSize = 104857600;  //100MB
                radUpload.MaxFileCount = 1;
                radUpload.AllowDrop = true;
                radUpload.IsDropFilterEnabled = true;
                // Selecting a file does not upload it; the user must press the upload button.
                // OverwriteExistingFiles lets a file with the same name in the same folder be
                // replaced.
                radUpload.IsAutomaticUpload = false;
                radUpload.OverwriteExistingFiles = true;
                radUpload.Filter = "Excel Files|*.xlsx; *.xls; *.xlsm";

                // For a successful upload these handlers pass data through the view model in
                // order: the folder name when the upload starts, the IP when the file is uploaded,
                // and the import path when the upload finishes.
                radUpload.FileUploadStarting += radUpload_FileUploadStarting;
                radUpload.FileUploaded += radUpload_FileUploaded;
                radUpload.FileUploadFailed += radUpload_FileUploadFailed;
                radUpload.UploadFinished += radUpload_UploadFinished;
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }


        private void radUpload_FileUploadStarting(object sender, FileUploadStartingEventArgs e)
        {
            try
            {
                // The folder name is generated only once per panel, so later uploads from the same
                // panel reuse it. For example, user name u gives "u_" followed by 20 digits, 22
                // characters in all.
                if (vm.DirectorioDinamico == string.Empty)
                {
                    vm.DirectorioDinamico = Zalvovex.BrickControl.Auxiliares.UserInfo.UserName + "_" + this.ObtenerCadenaAleatoria();
                }
                e.FileParameters.Add("DirectorioDinamico", vm.DirectorioDinamico);
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }


        private void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
        {
            try
            {
                // The LOCALIP entry comes from the upload handler's custom data. If reading it
                // throws, for instance on a null value, the user sees an error even though the
                // file was uploaded.
                vm.Ip = e.HandlerData.CustomData["LOCALIP"].ToString();
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }


        private void radUpload_FileUploadFailed(object sender, FileUploadFailedEventArgs e)
        {
            // The failure event carries only a message, so an Exception is built from it for the
            // notifier.
            Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(new Exception(e.ErrorMessage));
            ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), e.ErrorMessage, InformMessageType.ERROR, InformMessageButton.OK);
            chwinshmmessagebox.Show();
        }


        private void radUpload_UploadFinished(object sender, EventArgs e)
        {
            try
            {
                // The path given to the host is the folder name created in FileUploadStarting, not
                // a file name.
                vm.Path = vm.DirectorioDinamico;
                
                ImportarEventArgs ea = new ImportarEventArgs();
                ea.Path = vm.Path;
                ea.Formato = vm.Formato.Key;
                ea.CostoOVentaBBDD = vm.CostoOVentaBBDD.Key;

                // The event is raised with a null sender. The panel collapses only when a host is
                // listening; without a subscriber nothing is raised and the panel stays visible.
                if (InitImportar != null)
                {
                    InitImportar(null, ea);

                    //Hacer invisible el formulario de importar
                    this.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.OK);
                chwinshmmessagebox.Show();
            }
        }
        
        
        private string ObtenerCadenaAleatoria()
        {
            // The seed is DateTime.Now.Ticks cast to Int32, which keeps the low 32 bits.
            // random.Next(9) returns 0 to 8, so the result is 20 characters, each a digit from 0
            // to 8.
            Random random = new Random((Int32)DateTime.Now.Ticks);
            StringBuilder builder = new StringBuilder(20);
            for (int i = 0; i < 20; i++)
            {
                builder.Append(random.Next(9));
            }
            return builder.ToString();
        }

        #endregion
    }
}
