/*
 * Names seven target file formats, numbered from DOC at zero through TIFF at six.
 */
namespace Zalvovex.Renrerix.Core.Comunes
{
	public enum ConvertFileFormat
	{
		DOC,
		DOCX,
		RTF,
		PDF,
		XPS,
		HTML,
		TIFF
	}

}
