using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Idiomas
{
public partial class UcIdiomas : UserControl, IUserControlManager
{
        private string TITLE_SAVE = Translator.Translate("Confirmación");
        private string MESSAGE_SAVE = Translator.Translate("¿Desea guardar los cambios?");
        private IdiomasViewModel vm;
        private bool loaded;


        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public UcIdiomas()
        {
            InitializeComponent();
            vm = (IdiomasViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        #region Events

        /// <summary>
        /// Evento de carga del formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcIdiomas_Loaded(object sender, RoutedEventArgs e)
        {
            // evitar la recarga del formulario
            if (loaded)
                return;

            loaded = true;

            try
            {
                regionalizar();

                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // init grid
                vm.GrdMgr = new GridManager(xamGridIdiomas);
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;

                // init auxiliar
                textBoxSearch.OnEnterKeyPress += textBoxSearch_OnEnterKeyPress;

                KeyUp += UcIdiomas_KeyUp;

                vm.init(Dispatcher, this.ScreenId);

                // init grid
                vm.initGridIdiomas();

                // load data
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    vm.loadIdiomas();
            }
            catch (GridManagerColumnaDuplicada )
            {
                vm.MsgException = Translator.Translate("Error al iniciar la pantalla, columna duplicada");
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al iniciar la pantalla.");
            }
        }

        /// <summary>
        /// Evento de control de teclado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcIdiomas_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    buttonSearch_Click(null, null);
                    break;

                case Key.F6:
                    buttonSave_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Evento de pulsación en el botón de grabar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.IsBusy)
                    vm.confirmar();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al confirmar.");
            }
        }

        /// <summary>
        /// Finaliza el confirmar de la búsqueda OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        /// <summary>
        /// Evento de pulsación en el botón de la lupa
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.GrdMgr.BeginPagination();
                search();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Evento de cambio de página en el grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="PageIndex"></param>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                search();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Evento del campo de texto de búsqueda
        /// </summary>
        /// <param name="e"></param>
        private void textBoxSearch_OnEnterKeyPress(KeyEventArgs e)
        {
            search();
        }

        /// <summary>
        /// Búsqueda en la base de datos
        /// </summary>
        private void search()
        {
            try
            {
                if (!vm.GrdMgr.HasDataChanged)
                    vm.loadIdiomas();
                else
                {
                    var messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                            MESSAGE_SAVE,
                                                            InformMessageType.Question,
                                                            InformMessageButton.YesNoCancel,
                                                            ChWinZalvovexMessageBox.FocusButton.Yes,
                                                            false);

                    messageBox.OnChWinZalvovexMessageBoxClosed += messageBox_OnChWinZalvovexMessageSearchClosed;
                    messageBox.Show();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Hace la busqueda a la base de datos
        /// </summary>
        /// <param name="result"></param>
        private void messageBox_OnChWinZalvovexMessageSearchClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.GrdMgr.HasDataError)
                            vm.confirmar();
                        break;

                    case MessageBoxResult.No:
                        vm.loadIdiomas();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Le da valor a los propiedades del control iconito
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    var hyperlink = new ZalvovexHyperlinkButton();
                    hyperlink.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hyperlink.TargetName = "_blank";
                    hyperlink.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                var message = new ChWinZalvovexMessageBox(Translator.Translate("Error"),
                                                     ex.Message,
                                                     InformMessageType.Information,
                                                     InformMessageButton.ConfirmOk);

                message.Show();

            }
        }

        #endregion

        #region IUserControlManager

        /// <summary>
        /// Comprueba si hay modificaciones sin grabar o sin cancelar
        /// </summary>
        /// <returns>Devuelve true si se puede salir o false si no se puede</returns>
        public bool Dispose()
        {
            bool disposed = true;

            // comprobar los cambios del grid y si hay cambios lanzar el mensaje
            if (vm.GrdMgr.HasDataChanged)
            {
                disposed = false;

                var messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                        MESSAGE_SAVE,
                                                        InformMessageType.Question,
                                                        InformMessageButton.YesNoCancel,
                                                        ChWinZalvovexMessageBox.FocusButton.No,
                                                        false);

                messageBox.OnChWinZalvovexMessageBoxClosed += messageBox_OnChWinZalvovexMessageBoxQuitClosed;
                messageBox.Show();
            }

            return disposed;
        }

        /// <summary>
        /// Evento de cerrado del mensaje de confirmación de guardado de cambios
        /// </summary>
        /// <param name="result"></param>
        private void messageBox_OnChWinZalvovexMessageBoxQuitClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.GrdMgr.HasDataError)
                        {
                            vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneQuitClosed;
                            vm.confirmar();
                        }
                        break;

                    case MessageBoxResult.No:
                        vm.Close();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// Evento de cerrado del finalizado de confirmar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_ConfirmDoneQuitClosed(object sender, EventArgs e)
        {
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneQuitClosed;

            try
            {
                if (!vm.GrdMgr.HasDataError)
                    vm.Close();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }


        /// <summary>
        /// Devuelve el nombre del control
        /// </summary>
        /// <returns></returns>
        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Regionaliza el control a la cultura que tenga el usuario logado
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        /// <summary>
        /// Screen id
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Cuando se abre una pantalla con la funcionalidad del tileview activada esto se ejecuta
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }

        #endregion
    }
}
