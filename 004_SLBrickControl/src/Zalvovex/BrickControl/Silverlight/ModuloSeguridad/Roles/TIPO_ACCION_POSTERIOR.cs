/*
 * Four follow-up actions defined for the roles module.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles
{
    public enum TIPO_ACCION_POSTERIOR
    {
        nuevoRol,
        retornar_listado,
        none,
        cerrar
    }
}
