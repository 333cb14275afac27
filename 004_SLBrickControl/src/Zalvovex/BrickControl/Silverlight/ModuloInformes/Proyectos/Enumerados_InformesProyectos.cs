/*
 * Choices for the active level and the detail level of project reports.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
	public enum NivelActivo
	{
		Proyecto,
		Capitulo,
		Descompuesto,
	}

	public enum NivelDetalle
	{
		DetalleCostoRealPeriodo,
		DetalleCostoRealOrigen,
		DetalleDesviacionPeriodo,
		DetalleDesviacionOrigen,
		DetalleMensual
	}
}
