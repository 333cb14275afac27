using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
	[DataContract(Namespace = "Core", Name = "TypeNode")]
    public enum TipoNodoPres
	{
		[EnumMember]
		NoAsignado, 		//global
		[EnumMember]
		Capitulo, 			//presupuestos y/o precios unitarios
		[EnumMember]
		Descompuesto,		//presupuestos y/o precios unitarios
		[EnumMember]
		Auxiliar,			//presupuestos y/o precios unitarios
		[EnumMember]
		Unitario, 			//presupuestos y/o precios unitarios
		[EnumMember]
		NivelPrecios,		//solo en base de precios unitarios
		[EnumMember]
		DescompuestoPrecios,	//solo en base precios unitarios
		[EnumMember]
		UnitarioPrecios,		//solo en base precios unitarios
		[EnumMember]
		Desglose,			//mediciones de produccion
		[EnumMember]
		Linea				//mediciones de produccion
	};
}
