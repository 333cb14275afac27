namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    /// <summary>
    /// Qué etiquetas de una entidad se leen (ReadTagTipo, onlyObject): 1, solo las del objeto.
    /// </summary>
    public enum InstanceEntityType
    {
        OnlyObject = 1
    }
}
