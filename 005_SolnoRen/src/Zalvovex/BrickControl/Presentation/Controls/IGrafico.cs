namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Contract for styling a graphic and switching it between minimized and maximized.
    /// </summary>
    public interface IGrafico
    {
        void estilizar();
        void minimizar();
        void maximizar();
    }
}
