/*
 * Defines six import status codes serializable by data contract, with OK at zero and the other
 * five numbered one through five.
 */
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
	[DataContract]
	public enum EstadoImportarExcel
	{
		[EnumMember]
		OK,
		[EnumMember]
		ErrorDeLectura,
		[EnumMember]
		RegistroDuplicado,
		[EnumMember]
		RaizDuplicada,
		[EnumMember]
		DemasiadosNiveles,
		[EnumMember]
		NoEncuentraArchivo
	}
}
