namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Left is 0, so an unassigned value of this type means Left.
    /// </summary>
    public enum ItemAlignmentOptions
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
