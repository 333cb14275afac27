namespace Infragistics.Controls.Editors.Primitives
{
    /// <summary>
    /// Specifies the various properties for XamSpinEditors
    /// </summary>
	public enum SpinEditorNullSpinBehavior
	{
		/// <summary>
		/// Spinning has no effect.
		/// </summary>
		DisableSpin, 

		/// <summary>
		/// A null value spins to the minimum or maximum value.
		/// </summary>
		UseMinimumOrMaximum, 

		/// <summary>
		/// A null value spins to the <see cref="XamSpinEditor.NullSpinValue"/>.
		/// </summary>
		UseNullSpinValue
	}
}
