using System;
using System.Collections.Generic;
using System.Reflection;

namespace EvilAttributes
{
    /// <summary>
    /// Recorre campos y propiedades de la misma forma (<see cref="ISmartMemberInfo"/>).
    /// </summary>
    public class SmartMemberInfo : ISmartMemberInfo
    {
        private readonly PropertyInfo propertyInfo;
        private readonly FieldInfo fieldInfo;

        public SmartMemberInfo(PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
        }

        public SmartMemberInfo(FieldInfo fieldInfo)
        {
            this.fieldInfo = fieldInfo;
        }

        public String Name
        {
            get { return propertyInfo != null ? propertyInfo.Name : fieldInfo.Name; }
        }

        public Type PropertyType
        {
            get { return propertyInfo != null ? propertyInfo.PropertyType : fieldInfo.FieldType; }
        }

        public Object GetValue(Object entity, Object[] index)
        {
            return propertyInfo != null ? propertyInfo.GetValue(entity, index) : fieldInfo.GetValue(entity);
        }

        public EvilBaseAttribute[] GetCustomAttributes(Type type, bool inherit)
        {
            MemberInfo member = propertyInfo != null ? (MemberInfo)propertyInfo : fieldInfo;
            Attribute[] attributes = Attribute.GetCustomAttributes(member, type, inherit);
            EvilBaseAttribute[] result = new EvilBaseAttribute[attributes.Length];
            Array.Copy(attributes, result, attributes.Length);
            return result;
        }

        /// <summary>
        /// Campos y propiedades (sin indexadores) de un tipo que llevan atributos de validación.
        /// </summary>
        public static IList<ISmartMemberInfo> GetValidatedMembers(Type type)
        {
            List<ISmartMemberInfo> members = new List<ISmartMemberInfo>();
            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pi.GetIndexParameters().Length == 0 && pi.CanRead && Attribute.IsDefined(pi, typeof(EvilBaseAttribute), true))
                    members.Add(new SmartMemberInfo(pi));
            }
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (Attribute.IsDefined(fi, typeof(EvilBaseAttribute), true))
                    members.Add(new SmartMemberInfo(fi));
            }
            return members;
        }
    }
}
