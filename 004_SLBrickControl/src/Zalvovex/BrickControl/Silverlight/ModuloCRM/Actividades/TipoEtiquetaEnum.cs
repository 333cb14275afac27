namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    /// <summary>
    /// Tipo de etiqueta que se crea desde una entidad (en el CRM, el modo es siempre el de solo valores: 1).
    /// </summary>
    public enum TipoEtiquetaEnum
    {
        ACTIVIDAD = 1
    }
}
