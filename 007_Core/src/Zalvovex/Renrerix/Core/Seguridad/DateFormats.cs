/*
 * Three date component orderings without contract attributes, numbered zero to two.
 */
namespace Zalvovex.Renrerix.Core.Seguridad
{
	
	public enum DateFormats
	{
		DDMMYYYY,
		MMDDYYYY,
		YYYYMMDD
	}
}
