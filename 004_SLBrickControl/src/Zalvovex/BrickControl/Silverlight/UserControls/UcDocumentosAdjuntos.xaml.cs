/*
 * Hosts a paged grid whose type, language, search text and entity are forwarded to a
 * DocumentosAdjuntosViewModel taken from the XAML resources, plus a Telerik upload control. Grid
 * loads raise EmpezarAnimacionEspera, whether started by a caller, by paging or after the view
 * model confirms, and the view model's EndReloadGrid raises TerminarAnimacionEspera. Uploads
 * follow a batch flow: one folder name per batch, saved through GrabarArchivos when the upload
 * finishes and cleared on ArchivosGrabados. A cell button on a row opens a window listing the
 * fields of that row's template type.
 */
#region Usings

using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Telerik.Windows.Controls;

#endregion Usings

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public partial class UcDocumentosAdjuntos : UserControl, IUserControlManager
    {
        public System.EventHandler EmpezarAnimacionEspera;
        public System.EventHandler TerminarAnimacionEspera;

        private DocumentosAdjuntosViewModel vm = null;

        public string ScreenId { get; set; }

        private bool loaded = false;

        private string _tipo;

        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; vm.Tipo = value; }
        }

        /// <summary>
        /// Kept only on the control and used in the template window title. Unlike the other
        /// properties, it is not forwarded to the view model.
        /// </summary>
        private string _tipoDescripcion = string.Empty;

        public string TipoDescripcion
        {
            get { return _tipoDescripcion; }
            set { _tipoDescripcion = value; }
        }

        private string _idioma;

        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; vm.Idioma = value; }
        }

        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; vm.SearchText = value; }
        }

        private string _Entidad;

        public string Entidad
        {
            get { return _Entidad; }
            set { _Entidad = value; vm.Entidad = value; }
        }

        private string directoriodinamico = string.Empty;
        private string ip = string.Empty;

        /// <summary>
        /// Bound to the cover flow by Button_Click. It is never cleared, so each click appends more
        /// entries.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<string> lista = new System.Collections.ObjectModel.ObservableCollection<string>();

        public UcDocumentosAdjuntos()
        {
            // Set before InitializeComponent so the upload control is created with translated
            // texts. Manager is static, so reaching it through the derived class sets the same
            // shared Telerik setting.
            RadUploadLocalizationManager.Manager = new RadUploadLocalizationManager();

            InitializeComponent();

            vm = ((DocumentosAdjuntosViewModel)this.Resources["ViewModel"]);

            vm.init(Dispatcher);

            vm.GrdMgr = new GridManager(xamGridAdjuntos);
            // Attaching the pager lets page changes raise PaginationGridManager, which reloads
            // through LoadGrid.
            vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;
            vm.GrdMgr.PaginationGridManager += GrdMgr_OnPagination;
            vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
            vm.GrdMgr.CellButton_Click += new EventHandler<GridManager.CellEventArgs>(GrdMgr_CellButton_Click);

            // Unlike UcArchivosAdjuntos, the view-model events are subscribed in the constructor,
            // once per instance, so the Loaded guard does not apply to them.
            vm.TerminarAnimacionEspera += vm_TerminarAnimacionEspera;
            vm.ArchivosGrabados += new EventHandler(vm_ArchivosGrabados);
            vm.EndReloadGrid += vm_EndReloadGrid;
            vm.EndConfirmGrid += vm_EndConfirmGrid;

            vm.initGrid();

            loaded = false;
        }
        public void LoadGrid()
        {
            // Called with null sender and args, so the host's handler must accept that.
            // vm_EndReloadGrid is what hides the animation again.
            EmpezarAnimacionEspera(null, null);
            vm.LoadGrid();
        }

        public void ReloadGrid()
        {
            EmpezarAnimacionEspera(null, null);
            vm.ReloadGrid();
        }

        /// <summary>
        /// Unlike LoadGrid, this starts no animation. Any upload in progress is cancelled after the
        /// view model resets.
        /// </summary>
        public void ResetGrid()
        {
            vm.ResetGrid();
            radUpload.CancelUpload();
        }

        /// <summary>
        /// When the view model later raises EndConfirmGrid, vm_EndConfirmGrid reloads the grid
        /// through LoadGrid.
        /// </summary>
        public void Confirmar()
        {
            vm.Confirmar();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns 20 digits, each from 0 to 8 because Random.Next(9) excludes 9, seeded from the
        /// current tick count.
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

        internal void ClearRowSelector()
        {
            vm.ClearRowSelector();
        }

        private void radUpload_UploadStarted(object sender, UploadStartedEventArgs e)
        {
            EmpezarAnimacionEspera(sender, e);
        }

        private void radUpload_FileUploadStarting(object sender, FileUploadStartingEventArgs e)
        {
            // The first file of a batch creates the user name plus "_" and 20 digits. Later files
            // reuse it until ArchivosGrabados clears it.
            if (directoriodinamico == string.Empty)
            {
                directoriodinamico = BrickControl.Auxiliares.UserInfo.UserName;
                directoriodinamico = directoriodinamico + "_" + ObtenerCadenaAleatoria();
            }
            e.FileParameters.Add("DirectorioDinamico", directoriodinamico);
        }

        private void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
        {
            // Requires the server's custom data to be a dictionary with a LOCALIP entry, or this
            // cast or lookup throws.
            ip = ((System.Collections.Generic.Dictionary<string, object>)(e.HandlerData.CustomData))["LOCALIP"].ToString();
        }

        private void radUpload_FileUploadFailed(object sender, FileUploadFailedEventArgs e)
        {
            TerminarAnimacionEspera(sender, e);
        }

        private void radUpload_UploadFinished(object sender, EventArgs e)
        {
            string Subdirectorio = directoriodinamico;
            vm.GrabarArchivos(Subdirectorio);
        }
        #region "Eventos"

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps the setup and upload subscriptions to one run if Loaded fires again.
                if (loaded) return;
                loaded = true;
                // Called after loaded is set, because regionalizar does nothing while loaded is
                // false.
                regionalizar();

                radUpload.UploadServiceUrl = BrickControl.Silverlight.Auxiliares.Settings.UploadServiceUrl;
                radUpload.MaxFileSize = 104857600;
                radUpload.AllowDrop = true;
                radUpload.IsDropFilterEnabled = true;

                tabItem1.Header = Utility.Translator.Translate("Editar/Ver");
                tabItem2.Visibility = Visibility.Collapsed;

                radUpload.Filter = "All Files (*.*)|*.*";

                radUpload.UploadStarted += new UploadStartedEventHandler(radUpload_UploadStarted);
                radUpload.FileUploadStarting += new EventHandler<FileUploadStartingEventArgs>(radUpload_FileUploadStarting);
                radUpload.UploadFinished += new RoutedEventHandler(radUpload_UploadFinished);
                radUpload.FileUploaded += new FilesUploadedEventHandler(radUpload_FileUploaded);
                radUpload.FileUploadFailed += new FileUploadFailedEventHandler(radUpload_FileUploadFailed);

                // The sub-type list is loaded before the initial sub-type is chosen.
                vm.CargarListaSubTipos();
                vm.CargarSubTipoInicial();
                                
                // The first grid load happens here only when the current user's CargarDatosGrid
                // flag is set. Otherwise the grid stays empty until a caller runs LoadGrid.
                if (BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid)
                {
                    LoadGrid();
                }

            }
            catch (Exception ex)
            {
                ChildWindow errorCtr = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                errorCtr.Show();
            }
        }

        private void vm_ArchivosGrabados(object sender, EventArgs e)
        {
            radUpload.CancelUpload();
            directoriodinamico = string.Empty;
            ip = string.Empty;
        }

        private void vm_EndReloadGrid(object sender, EventArgs e)
        {
            TerminarAnimacionEspera(sender, e);
        }

        private void vm_EndConfirmGrid(object sender, EventArgs e)
        {
            // Reloading after a confirmation goes through LoadGrid, so the wait animation starts
            // again.
            LoadGrid();
        }

        private void vm_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            radUpload.CancelUpload();
            TerminarAnimacionEspera(sender, e);
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // Unlike the attachments control, no wait animation is started before the file is
            // opened.
            vm.VerArchivo(e.ObjectBusiness, BrickControl.Auxiliares.UserInfo.UserName);
        }

        private void GrdMgr_CellButton_Click(object sender, GridManager.CellEventArgs e)
        {
            try
            {
                // If the row data is not a PlantillaWord, obj is null and the next line throws.
                // The catch then sets MsgException to the translated "Error en pantalla" instead
                // of the exception text.
                Zalvovex.Renrerix.Core.Comunes.PlantillaWord obj = e.Cell.Row.Data as Zalvovex.Renrerix.Core.Comunes.PlantillaWord;
                UcVisorCamposPlantilla ctrVisor = new UcVisorCamposPlantilla();
                ctrVisor.Tipo = obj.Tipo;
                
                //granularidad segun cliente.
                Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas.CamposPlantillasDeDocumentos mcPlantillasDeDocumentos = new Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas.CamposPlantillasDeDocumentos();
                // The viewer gets the field list for the row's Tipo from a new
                // CamposPlantillasDeDocumentos instance.
                ctrVisor.Datos = mcPlantillasDeDocumentos.VerCamposDeLaPlantilla(obj.Tipo);

                // For example, with TipoDescripcion "X" and a row description "Y", the title reads
                // "Tipo de Plantilla: X > Y", with only the first two parts translated.
                ChildWindow cw = new BrickControl.Silverlight.ControlesPersonalizados.ZalvovexChildWindow(Utility.Translator.Translate("Tipo de Plantilla") + ": " + Utility.Translator.Translate(TipoDescripcion) + " > " + obj.TipoDescripcion, ctrVisor);
                cw.Show();

            }
            catch (Exception ex2)
            {
                vm.MsgException = Utility.Translator.Translate("Error en pantalla");
            }
        }

        /// <summary>
        /// The page index argument is not read here, and the reload goes through LoadGrid.
        /// </summary>
        private void GrdMgr_OnPagination(object sender, int PageIndex)
        {
            LoadGrid();
        }
        #endregion Eventos

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            lista.Add("http://203.0.113.10/download/images/img1.jpg");
            lista.Add("http://203.0.113.10/download/images/img2.jpg");
            lista.Add("http://203.0.113.10/download/images/img3.jpg");
            // Each click appends three more fixed image entries to lista and binds it to the cover
            // flow.
            MiCoverFlow.ItemsSource = lista;
        }

        public void regionalizar()
        {
            // Applies styling only once the control has loaded; before that the call does nothing.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }
    }
}
