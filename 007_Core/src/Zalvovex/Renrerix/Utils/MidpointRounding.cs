namespace Zalvovex.Renrerix.Utils
{
	/// <summary>
	/// Specifies the form of rounding when a decimal or double number must be rounded to zero digits.
	/// </summary>
	public enum MidpointRounding 
	{
		/// <summary>
		/// Round to an even number if the decimal number to be rounded is exactly halfway between it's upper and lower integer.  E.g 2.5 rounds 2 and 3.5 rounds to 4.
		/// </summary>
		ToEven,
		/// <summary>
		/// Away from zero round away from zero; when a number is exactly half way it is rounded away from zero.  E.g -2.5 rounds to -3, and 2.5 rounds to 3.
		/// </summary>
		AwayFromZero
	}
}
