/*
 * Lists eleven import status codes serialized as StatusImportBC3 in contract namespace Core, with
 * OK first at zero.
 */
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
	[DataContract(Namespace = "Core", Name = "StatusImportBC3")]
	public enum EstadoImportarBC3
	{
		/// <summary>
		/// The trailing numbers match the implicit values only because no member sets one, so
		/// inserting a member shifts every later value.
		/// </summary>
		[EnumMember]
		OK, 										//0
		[EnumMember]
		HayCapitulosVacios,					//1
		[EnumMember]
		HayCapitulosNoVacios_CantCero,		//2
		[EnumMember]
		HayCapitulosNoVacios_CantMayorUno,	//3  
		[EnumMember]
		HayUnitarioPorcentual_SinPrecedentes,//4
		[EnumMember]
		HayUnidadesConFormula, 				//5
		[EnumMember]
		ErrorDeLectura,						//6
		[EnumMember]
		RegistroDuplicado,					//7
		[EnumMember]
		RaizDuplicada, 						//8
		[EnumMember]
		DemasiadosNiveles, 					//9
		[EnumMember]
		NoEncuentraArchivo                     //10
	}
}
