namespace Infragistics.Controls.Primitives
{
    /// <summary>
    /// A set of Yes and No values that describe the behavior of a type.
    /// </summary>
    internal enum BooleanEnum
    {
        /// <summary>
        /// Specifies that the feature will be disabled
        /// </summary>
        [SRDescription("BooleanEnum_No")]
        No,

        /// <summary>
        /// Specifies that the feature will be enabled
        /// </summary>
        [SRDescription("BooleanEnum_Yes")]
        Yes
    }
}
