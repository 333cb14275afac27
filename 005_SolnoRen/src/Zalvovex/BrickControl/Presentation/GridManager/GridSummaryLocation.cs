namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public enum GridSummaryLocation
    {
        None = 0,
        Top = 1,
        Up = Top,
        Botton = 2,
        Bottom = Botton,
        TopAndBottom = 3
    }
}
