namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// None is 0, the default for an unassigned field of this type.
    /// </summary>
    public enum NumericType
    {
        None = 0,
        PositiveInteger = 1,
        Integer = 2,
        PositiveDecimal = 3,
        Decimal = 4,
        Double = 5
    }
}
