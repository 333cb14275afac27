namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Explicit values keep each number fixed if members are reordered; unassigned fields default
    /// to ERROR (0).
    /// </summary>
    public enum E_TIPO_TOOLTIP
    {
        ERROR = 0,
        ADVERTENCIA = 1,
        NORMAL = 2
    }
}
