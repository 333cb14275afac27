/*
 * Data-contract enum of four association kinds, with NoAsignado last at three.
 */
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Seguridad
{
	[DataContract]
	public enum TipoAsociacionUser
	{
		[EnumMember]
		Empresa,
		[EnumMember]
		Rol,
		[EnumMember]
		Obra,
		[EnumMember]
		NoAsignado
	}
}
