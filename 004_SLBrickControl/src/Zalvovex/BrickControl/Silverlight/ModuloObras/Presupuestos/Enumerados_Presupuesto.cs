namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
	public enum ModoPantalla
	{
		Presupuestos,
		MaestroPrecios,
	}

	public enum TipoInforme
	{
		FicheroImpresion,
		FicheroPlano
	}

	public enum CostoOVenta //CUIDADO CON CAMBIAR DE POSICIÓN LOS ELEMENTOS DE ESTE ENUMERADO. SE USA DE FORMA ENTERA.
	{
		Costo,
		Venta
	}

	/// <summary>
	/// Shares xlsx as 0 and xls as 1 with the ImportarExportar TipoArchivo, but has no csv.
	/// </summary>
	public enum TipoArchivo //CUIDADO CON CAMBIAR DE POSICIÓN LOS ELEMENTOS DE ESTE ENUMERADO. SE USA DE FORMA ENTERA.
	{
		xlsx,
		xls
	}

	public enum FormatoArchivo
	{
		Excel,
		BC3,
		Datatable_Excel,
		Otro
	}
}
