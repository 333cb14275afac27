/*
 * Uploads a single Excel file with a Telerik RadUpload and then announces the import. Before the
 * first upload a folder name is built from the user name plus random digits and sent with each
 * file. The server's returned local IP is stored, and when the upload finishes an
 * `ImportarEventArgs` carrying that folder and the chosen format is raised through `InitImportar`.
 * The quantity and amount decimal combos share one list and start at indexes 3 and 2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public partial class UcImportar : UserControl
    {
        #region Atributos
        private ImportarViewModel vm = null;
        #endregion Atributos

        #region Constructor
        public UcImportar()
        {
            // Assigned before `InitializeComponent` so it is in place when the XAML creates the
            // upload control.
            LocalizationManager.Manager = new RadUploadLocalizationManager();

            InitializeComponent();
            vm = (ImportarViewModel)Resources["ViewModel"];

            comboBox_cantidad.ItemsSource = vm.DecimalesItems;
            comboBox_cantidad.SelectedIndex = 3;

            comboBox_importe.ItemsSource = vm.DecimalesItems;
            comboBox_importe.SelectedIndex = 2;
            
            Estilos.Estilizar.recorrerControles(this.Content);
            InitRadUpload();
        }
        #endregion Constructor

        #region Métodos Privados
        /// <summary>
        /// Uploads are manual (not automatic), limited to one file of at most 104857600 bytes (100
        /// × 1024 × 1024, i.e. 100 MB), and may be dropped onto the control. Files with the same
        /// name on the server are overwritten.
        /// </summary>
        private void InitRadUpload()
        {
            radUpload.UploadServiceUrl = Settings.UploadServiceUrl;
            radUpload.MaxFileSize = 104857600;
            radUpload.MaxFileCount = 1;
            radUpload.AllowDrop = true;
            radUpload.IsDropFilterEnabled = true;
            radUpload.IsAutomaticUpload = false;
            radUpload.OverwriteExistingFiles = true;
            // Two filter entries: ".xlsx" files, and legacy ".xls" files under "Excel 97-2003".
            radUpload.Filter = "Excel |*.xlsx|Excel 97-2003|*.xls";
            radUpload.FileUploadStarting += new EventHandler<FileUploadStartingEventArgs>(radUpload_FileUploadStarting);
            radUpload.FileUploaded += new FilesUploadedEventHandler(radUpload_FileUploaded);
            radUpload.FileUploadFailed += new FileUploadFailedEventHandler(radUpload_FileUploadFailed);
            radUpload.UploadFinished += new RoutedEventHandler(radUpload_UploadFinished);
        }
        private void radUpload_FileUploadStarting(object sender, FileUploadStartingEventArgs e)
        {
            // The folder name is made once per view model and then reused, so later uploads go to
            // the same folder. Only an empty string triggers generation, not null.
            if (vm.DirectorioDinamico == string.Empty)
            {
                vm.DirectorioDinamico = Zalvovex.BrickControl.Auxiliares.UserInfo.UserName + "_" + ObtenerCadenaAleatoria();
            }

            e.FileParameters.Add("DirectorioDinamico", vm.DirectorioDinamico);
        }
        /// <summary>
        /// Keeps the "LOCALIP" value that the server handler returns with the uploaded file.
        /// </summary>
        private void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
        {
            vm.Ip = e.HandlerData.CustomData["LOCALIP"].ToString();
        }
        private void radUpload_FileUploadFailed(object sender, FileUploadFailedEventArgs e)
        {
        }
        /// <summary>
        /// The server folder name becomes the import path sent to the subscriber.
        /// </summary>
        private void radUpload_UploadFinished(object sender, EventArgs e)
        {
            vm.Path = vm.DirectorioDinamico;

            ImportarEventArgs ea = new ImportarEventArgs();
            ea.Path = vm.Path;
            ea.Formato = vm.Formato.Key;
            // The control hides itself only when a subscriber exists; the event is raised with a
            // null sender.
            if (InitImportar != null)
            {
                InitImportar(null, ea);
                this.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Returns 20 characters, each a digit from 0 to 8 because `Next(9)` excludes 9. The seed
        /// comes from the current tick count cast to int.
        /// </summary>
        private string ObtenerCadenaAleatoria()
        {
            Random rnd = new Random((int)DateTime.Now.Ticks);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(20);
            for (int i = 0; i < 20; i++)
            {
                builder.Append(rnd.Next(9));
            }
            return builder.ToString();
        }
        #endregion Métodos Privados

        #region Eventos
        private void comboBox_formato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        public event EventHandler<ImportarEventArgs> InitImportar;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion Eventos
    }
}
