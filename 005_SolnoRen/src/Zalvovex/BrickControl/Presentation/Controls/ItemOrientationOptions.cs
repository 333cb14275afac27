namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Upright is 0, so an unassigned value of this type means Upright.
    /// </summary>
    public enum ItemOrientationOptions
    {
        Upright = 0,
        Rotated = 1
    }
}
