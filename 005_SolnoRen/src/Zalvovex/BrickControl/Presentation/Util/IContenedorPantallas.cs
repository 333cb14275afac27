using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Presentation.Util
{
    /// <summary>
    /// Screens are addressed by key; the key given to addPantalla is the one used to retitle, set
    /// the tooltip or close.
    /// </summary>
    public interface IContenedorPantallas
    {
        void addPantalla(IUserControlManager pantalla, string key, string title);
        void setTituloPantalla(string text, string key);
        void setTooltipPantalla(string text, string key);
        int cantPantallas();
        bool isEmpty();
        void cerrarPantalla(string key);
    }
}
