using System;
using System.Reflection;

namespace EvilAttributes
{
    /// <summary>
    /// Representa una forma única de recorrer los atributos independientemente si es campo o propiedad.
    /// </summary>
    public interface ISmartMemberInfo
    {
        /// <summary>
        /// Nombre de campo o propiedad.
        /// </summary>
        String Name{get;}

        /// <summary>
        /// Tipo de retorno de campo o propiedad.
        /// </summary>
        Type PropertyType{get;}

        /// <summary>
        /// Devuelve el valor de campo o propiedad.
        /// </summary>
        /// <param name="entity">Entidad.</param>
        /// <param name="index">En caso de indexador los valores.</param>
        /// <returns></returns>
        Object GetValue(Object entity, Object[] index);

        /// <summary>
        /// Obtiene lista de atributos de campo o propiedad.
        /// </summary>
        /// <param name="type">Tipo de atributo.</param>
        /// <param name="inherit"><see cref="Attribute.IsDefined(System.Reflection.MemberInfo,System.Type,bool)"/></param>
        /// <returns></returns>
        EvilBaseAttribute[] GetCustomAttributes(Type type, bool inherit);
    }
}
