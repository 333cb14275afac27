using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
	/// <summary>
	/// The wire name is TemplateType in namespace Core, so renaming this enum leaves serialized
	/// data unchanged.
	/// </summary>
	[DataContract(Namespace = "Core",Name="TemplateType")]
	public enum TipoPlantilla
	{
		PeticionPrecioArticulos,
		SuministroArticulos,
		PedidoArticulos,
		PedidosManuales, 
		PeticionPrecioDescompuestos,
		GeneracionSubcontratas,
		RetencionDeIVA,
		FacturasDeVentaFacturas,
		FacturasDeVentaAlbaranes,
		DocumentoDeReserva,
		Pagares,
		DatosDeTrabajadores,

		/// <summary>
		/// Values keep counting across the blank line, so Basica is 12.
		/// </summary>
		Basica, 			
		ConDescripcionesLargas,
		ConLineasDeMedicion,
		Completa,
		HojaFinal,
		Certificacion,
		Manuales,
		CentroDeCostos,
		Letras,
		Alquileres,
	};

}
