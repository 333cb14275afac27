/*
 * Code-behind for the integration credentials screen, bound to a DatosIntegracionViewModel from
 * its XAML resources. The constructor wires Loaded and KeyUp. The first Loaded styles the
 * controls, sets the tutorial state, then calls init and start so the stored credentials are read.
 * Any key release turns validation on, and F6 or the save button calls confirmar. Dispose always
 * returns true, so closing is never held back here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using System.Windows.Browser;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Integracion
{
    public partial class UcDatosIntegracion : UserControl, IUserControlManager 
    {
        /// <summary>
        /// Key into UserInfo.FuncionesVideos for this screen's tutorial; null means no tutorial.
        /// </summary>
        public string ScreenId { get; set; }
        public string getName()
        {
            // Returns an empty string rather than the control's Name.
            return string.Empty;
        }

        private DatosIntegracionViewModel _vm;

        private bool _loaded;
        
        public UcDatosIntegracion()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(UcDatosIntegracion_Loaded);
            this.KeyUp += new KeyEventHandler(UcDatosIntegracion_KeyUp);

            this._vm = (DatosIntegracionViewModel)this.Resources["ViewModel"];
            
            this._loaded = false;
        }

        private void UcDatosIntegracion_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded may fire more than once; the flag keeps init and start, and so the
                // service read, from running again.
                if (this._loaded)
                {
                    return;
                }

                // Set before regionalizar, which styles only when this flag is true.
                this._loaded = true;

                this.regionalizar();

                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && this.ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    this._vm.TutorialAvailable = true;
                    this._vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    this._vm.TutorialAvailable = false;
                    this._vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // init receives the Dispatcher and screen id before start issues the read.
                this._vm.init(this.Dispatcher, this.ScreenId);
                this._vm.start();

                translateAccounting();

            }
            catch (System.Exception ex)
            {
                // Failures go to the view model's InformException rather than being shown
                // directly.
                this._vm.InformException = ex;
            }
        }

        private void UcDatosIntegracion_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release, not just F6, so the first keystroke on the screen
            // switches validation on for all later edits.
            _vm.validar();
            switch (e.Key)
            {
                case Key.F6:
                    {
                        // F6 behaves like the save button; Save_Click ignores its arguments.
                        this.Save_Click(null,new RoutedEventArgs());
                        break;
                    }
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _vm.confirmar();
            }
            catch (System.Exception ex)
            {
                this._vm.InformException = ex;
            }
        }

        private void chkCambiaPass_Checked(object sender, RoutedEventArgs e)
        {
            // Mirrors the check box state into IsPasswVisible for binding.
            this._vm.IsPasswVisible = true;
        }

        private void chkCambiaPass_Unchecked(object sender, RoutedEventArgs e)
        {
            this._vm.IsPasswVisible = false;
        }

        private void translateAccounting()
        {
        }

        private void buttonEconomic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ZalvovexHyperlinkButton zalvovexHyperlinkButton = new ZalvovexHyperlinkButton();
                zalvovexHyperlinkButton.TargetName = "_blank";

                zalvovexHyperlinkButton.OnClickPublic();
            }
            catch (System.Exception ex)
            {
                this._vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same tutorial lookup as at load: opens the mapped URL in a new window and reports a bad
        /// URL or other failure in an error box.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && this.ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton zalvovexHyperlinkButton = new ZalvovexHyperlinkButton();

                    zalvovexHyperlinkButton.NavigateUri = new Uri(BrickControl.Auxiliares.UserInfo.FuncionesVideos[this.ScreenId]);
                    zalvovexHyperlinkButton.TargetName = "_blank";

                    zalvovexHyperlinkButton.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                messageBox.Show();
            }
        }


        /// <summary>
        /// Always returns true, so the caller may close the screen at once; no unsaved-change
        /// prompt is shown.
        /// </summary>
        public bool Dispose()
        {
            bool ret = true;

            String noGuardarCambios = Mensajes.get("B0914");

            return ret;
        }

        public void regionalizar()
        {
            try
            {
                if (this._loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (System.Exception ex)
            {
                this._vm.InformException = ex;
            }
        }

        public void cambiarAnimacionTileView()
        {
        }
    }
}
