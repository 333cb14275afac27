namespace Zalvovex.Renrerix.Utils.Enums
{
    /// <summary>
    /// Estado de las obras por el que se filtran los proyectos: abiertas, activas (entre dos fechas) o cerradas.
    /// </summary>
    public enum EstadoDeObra
    {
        ObraAbierta,
        ObraActiva,
        ObraCerrada
    }
}
