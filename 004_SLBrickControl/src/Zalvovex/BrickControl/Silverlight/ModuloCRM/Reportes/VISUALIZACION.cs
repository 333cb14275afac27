namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    /// <summary>
    /// Modo en que se leen las etiquetas de una entidad (ReadTagTipo, onlyObject): 1, por código del objeto.
    /// </summary>
    public enum VISUALIZACION
    {
        CODIGO = 1
    }
}
