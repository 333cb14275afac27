/*
 * Defines the set of template kinds as an enum exposed through data contract serialization, so
 * each member is exchanged by its name rather than its number.
 */
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
	/// <summary>
	/// Serialized under the contract name TemplateType in namespace Core, not the C# type name.
	/// </summary>
	[DataContract(Namespace = "Core",Name="TemplateType")]
	public enum TipoPlantilla
	{
		/// <summary>
		/// Renaming any member changes its serialized value.
		/// </summary>
		[EnumMember]
		PeticionPrecioArticulos,
		[EnumMember]
		SuministroArticulos,
		[EnumMember]
		PedidoArticulos,
		[EnumMember]
		PedidosManuales, 
		[EnumMember]
		PeticionPrecioDescompuestos,
		[EnumMember]
		GeneracionSubcontratas,
		[EnumMember]
		RetencionDeIVA,
		[EnumMember]
		FacturasDeVentaFacturas,
		[EnumMember]
		FacturasDeVentaAlbaranes,
		[EnumMember]
		DocumentoDeReserva,
		[EnumMember]
		Pagares,
		[EnumMember]
		DatosDeTrabajadores,

		/// <summary>
		/// Numeric values are implicit from declaration order, so inserting a member shifts every
		/// value after it.
		/// </summary>
		[EnumMember]
		Basica, 			
		[EnumMember]
		ConDescripcionesLargas,
		[EnumMember]
		ConLineasDeMedicion,
		[EnumMember]
		Completa,
		[EnumMember]
		HojaFinal,
		[EnumMember]
		Certificacion,
		[EnumMember]
		Manuales,
		[EnumMember]
		CentroDeCostos,
		[EnumMember]
		Letras,
		[EnumMember]
		Alquileres,
	};

}
