using System.Windows;
using System.Windows.Controls;
using Utility;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Aviso de error de las pantallas: muestra el mensaje en la ventana de mensajes de BrickControl y avisa al
    /// cerrarla con el botón pulsado.
    /// </summary>
    public class UcZalvovexMessageBox : UserControl
    {
        public delegate void OnClosed(MessageBoxResult result);

        public event OnClosed OnClosedEvent;

        public void showChildWindow(string message)
        {
            ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), message, InformMessageType.Error, InformMessageButton.Ok);
            msgBox.OnChWinZalvovexMessageBoxClosed += result =>
            {
                if (OnClosedEvent != null)
                    OnClosedEvent(result);
            };
            msgBox.Show();
        }
    }
}
