/*
 * Builds a small panel with a subscribe button, a training video link, a live course link for
 * Spanish only, a greeting and a chat button. The language string given to the constructor decides
 * the training links, while the subscription and chat links follow the current user's language.
 * All texts, the image and the click handlers are set in the Loaded handler, and each handler
 * shows any error in a message box instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Seguridad;
using SlBrickControl.Imagenes;

namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal
{
    public partial class UcBrickControlTraining : UserControl
    {
        /// <summary>
        /// Compared exactly with lowercase "es", so values such as "ES" or "es-ES" count as other
        /// languages.
        /// </summary>
        private string language;

        public UcBrickControlTraining(string language)
        {
            // Kept for the Loaded handler and the two training link handlers.
            this.language = language;
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                buttonSubscribe.Content = Utility.Translator.Translate("Comprar ahora");
                buttonSubscribe.Click += buttonSubscribe_Click;

                // The image comes from the shared image manager; only the Source of the Image it
                // builds is reused here.
                imageTraining.Source = ImageManager.Instance.crearImagen("Menu/training.png").Source;
                ToolTip tooltip = new ToolTip { Content = Utility.Translator.Translate("Ver video de formación") };
                ToolTipService.SetToolTip(imageTraining, tooltip);
                hyperLinkButtonTraining.Click += hyperLinkButtonTraining_Click;

                // Only Spanish gets the live course link and its click handler. For any other
                // language the link is hidden and never wired.
                if (language == "es")
                {
                    labelLiveTraining.Content = Utility.Translator.Translate("¡Inscríbete a un curso de formación gratuito de BrickControl!");
                    hyperLinkButtonLiveTraining.Click += hyperLinkButtonLiveTraining_Click;
                    hyperLinkButtonLiveTraining.Visibility = Visibility.Visible;
                }
                else
                {
                    hyperLinkButtonLiveTraining.Visibility = Visibility.Collapsed;
                }

                // The greeting is the translated word followed by a space and the current user's
                // name.
                labelUser.Content = Utility.Translator.Translate("Hola") + " " + UserInfo.CurrentUser.Nombre;
                labelHelp.Content = Utility.Translator.Translate("¿Necesitas ayuda?");
                buttonAcceptChat.Content = Utility.Translator.Translate("Aceptar Chat");

                buttonAcceptChat.Click += buttonAcceptChat_Click;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        private void buttonSubscribe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the flag is set, the subscription screen opens inside the app as a single
                // screen with window 0. Otherwise an external form opens in a new window, in
                // Spanish when the user's language is ES in any case and in English otherwise.
                if (UserInfo.UsarFormularioSilverlightSuscripcionPayPal == true)
                    ScreenManager.Instance.ejecutarPantallaById(Utility.Translator.Translate("Modificar mi Suscripción"), "B010101", false, 0);
                else
                {
                    CustomControls.ZalvovexHyperlinkButton hyperLink =
                        new CustomControls.ZalvovexHyperlinkButton
                            {
                                NavigateUri = UserInfo.CurrentUser.Idioma.ToUpper() == "ES"
                                                        ? new Uri(UserInfo.UrlFormularioSuscripcionExternoES)
                                                        : new Uri(UserInfo.UrlFormularioSuscripcionExternoEN),
                                TargetName = "_blank"
                            };

                    hyperLink.OnClickPublic();
                }


            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }

        }

        private void hyperLinkButtonTraining_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The target is chosen when the link is clicked, from the constructor's language:
                // "es" gets the Spanish training page, and any other value gets the default page.
                hyperLinkButtonTraining.NavigateUri = language == "es" ? new Uri("http://www.vendor-site.example/es/training") : new Uri("http://www.vendor-site.example/training");
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }

        }

        private void hyperLinkButtonLiveTraining_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This handler is attached only for Spanish, and it sets the course page at click
                // time.
                hyperLinkButtonLiveTraining.NavigateUri = language == "es" ? new Uri("https://www.vendor-site.example/es/recursos/cursos-online") : new Uri("https://www.vendor-site.example/es/recursos/cursos-online");
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }

        }

        private void buttonAcceptChat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chat page follows the current user's language, compared with ES in any case,
                // rather than the constructor's language, and it opens in a new window.
                CustomControls.ZalvovexHyperlinkButton hyperLink =
                    new CustomControls.ZalvovexHyperlinkButton
                    {
                        NavigateUri = UserInfo.CurrentUser.Idioma.ToUpper() == "ES" 
                            ? new Uri("http://www.vendor-site.example/es/chat/") 
                            : new Uri("http://www.vendor-site.example/chat/"),
                        TargetName = "_blank"
                    };

                hyperLink.OnClickPublic();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }

        }
    }
}
