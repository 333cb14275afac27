namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
	/// <summary>
	/// Three different FormatoArchivo enums share this file, and the namespace in scope decides
	/// which one is used.
	/// </summary>
	public enum FormatoArchivo
	{
		Excel,
		BC3,
        Otro
	}

    public enum PrecioCostoOVenta//CUIDADO CON CAMBIAR DE POSICIÓN LOS ELEMENTOS DE ESTE ENUMERADO. SE USA DE FORMA ENTERA.
    {
        Costo,
        Venta
    }
}

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
	public enum FormatoArchivo
	{
		XML,
        Otro
	}
}

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
	public enum FormatoArchivo
	{
		BC3,
        Otro
	}
}
