/*
 * Three-value enum serialized as AdjustType in contract namespace Core, where members travel by
 * name.
 */
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
	[DataContract(Namespace = "Core", Name = "AdjustType")]
    public enum TipoAjuste
	{
		[EnumMember]
		Todo, 
		[EnumMember]
		NivelActual,
		[EnumMember]
		NivelActualInferior
	};
}
