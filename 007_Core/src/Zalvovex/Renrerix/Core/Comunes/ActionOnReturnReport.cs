/*
 * Lists three choices, numbered from None at zero upward.
 */
namespace Zalvovex.Renrerix.Core.Comunes
{
	public enum ActionOnReturnReport
	{
		None,
		SaveFile,
		DisplayContent
	}

}
