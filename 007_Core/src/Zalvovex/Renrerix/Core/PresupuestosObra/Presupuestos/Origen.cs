using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
	/// <summary>
	/// Maestro is 0, so a default-initialized Origen is Maestro, not Ninguno.
	/// </summary>
	[DataContract(Namespace = "Core", Name = "Origin")]
	public enum Origen
	{
		[EnumMember]
		Maestro,		// {Maestro de precios}
		[EnumMember]
		Particular,	// {Reservado para otra obra}
		[EnumMember]
		Manual,		// {Agregado manualmente}
		[EnumMember]
		Ninguno		// {elemento no pertenece a ningun origen}
	};
}
