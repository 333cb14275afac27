namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
	public enum FormatoArchivo
	{
		ExcelXlsx,
		ExcelXls,
		CSV,
	}

    public enum TipoInforme
    {
        FicheroImpresion,
        FicheroPlano
    }

    /// <summary>
    /// Costo is 0 and Venta is 1.
    /// </summary>
    public enum CostoOVenta//CUIDADO CON CAMBIAR DE POSICIÓN LOS ELEMENTOS DE ESTE ENUMERADO. SE USA DE FORMA ENTERA.
    {
        Costo,
        Venta
    }

    /// <summary>
    /// Here xlsx is 0, xls is 1 and csv is 2.
    /// </summary>
    public enum TipoArchivo//CUIDADO CON CAMBIAR DE POSICIÓN LOS ELEMENTOS DE ESTE ENUMERADO. SE USA DE FORMA ENTERA.
    {
        xlsx,
        xls,
        csv
    }


	/// <summary>
	/// Being const, these codes are copied into compiled callers, so changing one needs those
	/// callers rebuilt.
	/// </summary>
	public static class TiposEntidades
	{
		public const string ENTIDAD_CLIENTE = "Cli";
		public const string ENTIDAD_PROVEEDOR = "Pro";
		public const string ENTIDAD_TRABAJADOR = "Tra";
		public const string ALMACEN_ARTICULO = "Art";
		public const string PROYECTOS_BBDDPRECIOS = "BdP";
        public const string PROYECTOS_PRESUPUESTOS = "Pre";
    }
}
