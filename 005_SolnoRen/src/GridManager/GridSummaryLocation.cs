namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public enum GridSummaryLocation
    {
        None = 0,
        Top = 1,
        Botton = 2
    }
}
