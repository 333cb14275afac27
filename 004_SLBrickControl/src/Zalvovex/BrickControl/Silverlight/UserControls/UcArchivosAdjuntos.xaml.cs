/*
 * Hosts a grid of attached files for a business object together with a Telerik upload control, and
 * hands the data work to an ArchivosAdjuntosViewModel taken from the XAML resources. TipoAdjunto
 * chooses between a documents mode ("Otros", any file) and an images mode, which changes the tab
 * header, the upload filter and the grid columns. An upload runs in this order: UploadStarted
 * raises EmpezarAnimacionEspera, and each FileUploadStarting tags the file with one shared
 * per-batch folder name. Then UploadFinished asks the view model to save the files from that
 * folder, and the view model's ArchivosGrabados clears the folder so the next batch gets a new
 * one. The host must assign EmpezarAnimacionEspera and TerminarAnimacionEspera, since they are
 * invoked without a null check.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.UserControls.Busquedas.TiposArchivo;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util.Constantes;
using Telerik.Windows.Controls;

#endregion Usings

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public partial class UcArchivosAdjuntos : UserControl
    {

        private ArchivosAdjuntosViewModel vm = null;

        /// <summary>
        /// Guards UserControl_Loaded so its setup and event subscriptions run once even if Loaded
        /// fires again.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Delegate fields the host fills to show and hide a wait animation. The upload, failure,
        /// reload and double-click handlers call them directly.
        /// </summary>
        public System.EventHandler EmpezarAnimacionEspera;
        public System.EventHandler TerminarAnimacionEspera;

        private string _TipoAdjunto;

        public string TipoAdjunto
        {
            get { return _TipoAdjunto; }
            // Forwards the value to the view model, which exists from the constructor on, so this
            // can be set right after construction. It must be set before Loaded, which reads it to
            // pick the mode.
            set { _TipoAdjunto = value; vm.TipoAdjunto = value; }
        }

        private string _Entidad;

        public string Entidad
        {
            get { return _Entidad; }
            set { _Entidad = value; vm.Entidad = value; }
        }

        /// <summary>
        /// Per-batch server folder name. Empty means no batch is in progress, and the next starting
        /// file creates one.
        /// </summary>
        private string directoriodinamico = string.Empty;
        private string ip = string.Empty;

        System.Collections.ObjectModel.ObservableCollection<string> lista = new System.Collections.ObjectModel.ObservableCollection<string>();
        public UcArchivosAdjuntos()
        {
            // Assigned before InitializeComponent so the upload control built from XAML finds the
            // translated texts. Manager is a static Telerik setting, shared rather than per
            // control.
            Telerik.Windows.Controls.LocalizationManager.Manager = new RadUploadLocalizationManager();

            InitializeComponent();

            // The view model is declared as a XAML resource, so it can only be fetched after
            // InitializeComponent has loaded the resources.
            vm = ((ArchivosAdjuntosViewModel)this.Resources["ViewModel"]);

            vm.init(Dispatcher);

            vm.GrdMgr = new GridManager(xamGridAdjuntos);
            vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
            vm.GrdMgr.CellComboButtonClick += GrdMgr_CellComboButtonClick;

            vm.initGrid();

            loaded = false;
        }

        public UcArchivosAdjuntos(string entidad)
        {
            Telerik.Windows.Controls.LocalizationManager.Manager = new RadUploadLocalizationManager();

            InitializeComponent();

            vm = ((ArchivosAdjuntosViewModel)this.Resources["ViewModel"]);

            // Only the view model receives the entity here, and it gets it before init. The
            // control's own _Entidad field stays unset until the Entidad property is assigned.
            vm.Entidad = entidad;

            vm.init(Dispatcher);

            vm.GrdMgr = new GridManager(xamGridAdjuntos);
            vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
            vm.GrdMgr.CellComboButtonClick += GrdMgr_CellComboButtonClick;

            vm.initGrid();

            loaded = false;
        }

        #region Evento celda Tipo Archivo

        private void GrdMgr_CellComboButtonClick(object sender, EventArgs e)
        {
            try
            {
                UcTipoArchivo ctr = new UcTipoArchivo();                
                ctr.regionalizar();
                ctr.Show();
                // Once the window is confirmed, the view model fetches its list of file types
                // again.
                ctr.ConfirmDone += new EventHandler(TipoArchivo_ConfirmDone);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void TipoArchivo_ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                vm.ReCargarListaTiposArchivo();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        #endregion Evento celda Tipo Archivo
        #region borrar
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is reinserted into the visual tree.
                // Without this guard, every upload and view-model handler would be subscribed
                // again, and GrabarArchivos would then run once per subscription.
                if (loaded) return;
                loaded = true;


                radUpload.UploadServiceUrl = BrickControl.Silverlight.Auxiliares.Settings.UploadServiceUrl;
                // The size limit is given to the upload control for each file. Drag and drop is
                // enabled, with the filter also applied to dropped files.
                radUpload.MaxFileSize = 104857600;
                radUpload.AllowDrop = true;
                radUpload.IsDropFilterEnabled = true;
                // Only the exact string "Otros" selects documents mode. Any other value, including
                // null, gets the images setup.
                if (TipoAdjunto == "Otros")  // adjuntos
                {
                    tabItem1.Header = Utility.Translator.Translate("Editar/Ver");
                    tabItem2.Visibility = Visibility.Collapsed;
                    radUpload.Filter = "All Files (*.*)|*.*";

                    // Documents mode hides the PorDefecto column, which stays visible for images.
                    xamGridAdjuntos.Columns["PorDefecto"].Visibility = Visibility.Collapsed;
                    vm.Header = Utility.Translator.Translate("DOCUMENTOS");
                }
                else // imagenes
                {
                    tabItem1.Header = Utility.Translator.Translate("Editar");
                    tabItem2.Visibility = Visibility.Collapsed;
                    // Images mode still offers "All Files" as a second filter option.
                    radUpload.Filter = "Image Files (*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.ico;*.tif;*.dib)|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.ico;*.tif;*.dib|All Files (*.*)|*.*";

                    vm.Header = Utility.Translator.Translate("IMAGENES");
                }

                // View-model events are subscribed after the guard, so they are attached only
                // once.
                vm.ArchivosGrabados += new EventHandler(vm_ArchivosGrabados);
                vm.EndReloadGrid += new EventHandler(vm_EndReloadGrid);
                vm.TerminarAnimacionEspera += new EventHandler(vm_TerminarAnimacionEspera);

                radUpload.UploadStarted += new UploadStartedEventHandler(radUpload_UploadStarted);
                radUpload.FileUploadStarting += new EventHandler<FileUploadStartingEventArgs>(radUpload_FileUploadStarting);
                radUpload.UploadFinished += new RoutedEventHandler(radUpload_UploadFinished);
                radUpload.FileUploaded += new FilesUploadedEventHandler(radUpload_FileUploaded);
                radUpload.FileUploadFailed += new FileUploadFailedEventHandler(radUpload_FileUploadFailed);

                // regionalizar
                BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);

            }
            catch (Exception ex)
            {
                ChildWindow errorCtr = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                errorCtr.Show();
            }
        }

        #endregion borrar
        /// <summary>
        /// Clears any error icon on the tab before the view model loads the new object.
        /// </summary>
        public void LoadGrid(BusinessObject objBusinessObject)
        {
            this.ResetTabError();
            vm.LoadGrid(objBusinessObject);
        }

        public void setToObject(BusinessObject objBusinessObject)
        {
            vm.setToObject(objBusinessObject);
        }

        /// <summary>
        /// Besides resetting the view model, this cancels any upload in progress and restores the
        /// tab header text.
        /// </summary>
        public void ResetGrid(BusinessObject objBusinessObject)
        {
            vm.ResetGrid(objBusinessObject);
            radUpload.CancelUpload();
            this.ResetTabError();
        }

        public void ResetTabError()
        {
            // Uses the same mode test as Loaded, so the header text matches the one set there.
            if (TipoAdjunto == "Otros")
            {
                tabItem1.Header = Utility.Translator.Translate("Editar/Ver");
            }
            else
            {
                tabItem1.Header = Utility.Translator.Translate("Editar");
            }
        }

        public bool HasDataError() 
        {
            // The header is reset first, so an earlier error icon disappears when the data is now
            // valid. On error the header becomes a 20 by 20 error image until the next reset.
            ResetTabError();
            bool hasError = vm.HasDataError();
            if (hasError == true)
            {
                System.Windows.Controls.Image Image = new System.Windows.Controls.Image();
                Image.Source = new BitmapImage(new Uri("/SolnoRen;Component/Imagenes/General/error.png", UriKind.Relative));
                Image.Height = Image.Width = 20;
                tabItem1.Header = Image;
            }

            return hasError;
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        private void radUpload_UploadStarted(object sender, UploadStartedEventArgs e)
        {
            EmpezarAnimacionEspera(sender, e);
        }

        private void radUpload_FileUploadStarting(object sender, FileUploadStartingEventArgs e)
        {
            // The first file of a batch builds the name, and later files reuse it, so all files of
            // one upload share one folder. For example, user "user1" gives "user1_" followed by 20
            // digits.
            if (directoriodinamico == string.Empty)
            {
                directoriodinamico = BrickControl.Auxiliares.UserInfo.UserName;
                directoriodinamico = directoriodinamico + "_" + ObtenerCadenaAleatoria();
            }
            e.FileParameters.Add("DirectorioDinamico", directoriodinamico);
        }

        /// <summary>
        /// Builds a 20-character string of digits seeded from the current tick count.
        /// Random.Next(9) returns 0 to 8, so each character is one of those nine digits.
        /// </summary>
        private string ObtenerCadenaAleatoria()
        {
            Random random = new Random((int)DateTime.Now.Ticks);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(20);
            for (int i = 0; i < 20; i++)
            {
                builder.Append(random.Next(9));
            }
            return builder.ToString();
        }

        private void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
        {
            // The server handler's custom data must be a dictionary with a LOCALIP entry, or the
            // cast or lookup throws inside this upload event.
            ip = ((Dictionary<string, object>)(e.HandlerData.CustomData))["LOCALIP"].ToString();
        }

        private void radUpload_FileUploadFailed(object sender, FileUploadFailedEventArgs e)
        {
            TerminarAnimacionEspera(sender, e);
        }

        private void radUpload_UploadFinished(object sender, EventArgs e)
        {
            // Passes the batch folder to the view model. If no file reached FileUploadStarting,
            // the name is still empty.
            string Subdirectorio = directoriodinamico;
            vm.GrabarArchivos(Subdirectorio);
        }

        #region "Eventos"

        private void vm_ArchivosGrabados(object sender, EventArgs e)
        {
            // Runs once the view model has saved the batch. It clears the upload list and forgets
            // the folder and IP, so the next upload starts a fresh batch.
            radUpload.CancelUpload();
            directoriodinamico = string.Empty;
            ip = string.Empty;
        }

        private void vm_EndReloadGrid(object sender, EventArgs e)
        {
            TerminarAnimacionEspera(sender, e);
        }

        private void vm_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            // Cancels the upload as well as hiding the wait animation.
            radUpload.CancelUpload();
            TerminarAnimacionEspera(sender, e);
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // The wait animation starts before the view model is asked to open the row's object
            // for the current user.
            EmpezarAnimacionEspera(sender, e);
            vm.VerArchivo(e.ObjectBusiness, BrickControl.Auxiliares.UserInfo.UserName);
        }
        #endregion Eventos

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            vm.loadImagenes();
        }

        internal void ClearRowSelector()
        {
            vm.ClearRowSelector();
        }

        public System.Collections.IList DataSource
        {
            get
            {
                // Returns null while no grid manager is attached.
                if (vm.GrdMgr != null) return vm.GrdMgr.DataSource;
                return null;
            }
        }
    }
}
