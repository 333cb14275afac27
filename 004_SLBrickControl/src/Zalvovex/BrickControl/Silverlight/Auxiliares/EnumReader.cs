using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.Auxiliares
{
    /// <summary>
    /// EnumReader - A helper class to convert .NET enumerations into name and value lists.
    /// </summary>
    public class EnumReader
    {
        /// <summary>
        /// Gets a list of names for the given enum type.
        /// </summary>
        public static string[] GetNameList(Type enumType)
        {
            // A null type throws NullReferenceException here, not the InvalidOperationException
            // below.
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException("Specified generic parameter must be an enumeration.");
            }
            List<string> names = new List<string>();
            // The public static fields of an enum are exactly its named members, so the field that
            // holds the value is left out. An enum with no members yields an empty array.
            foreach (System.Reflection.FieldInfo fieldInfo in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                names.Add(fieldInfo.Name);
            }
            return names.ToArray();
        }

        /// <summary>
        /// Gets a list of names for the given enum type.
        /// </summary>
        public static string[] GetNameList<T>()
            where T : struct
        {
            return EnumReader.GetNameList(typeof(T));
        }

        /// <summary>
        /// Returns the list of enumerations for this type.
        /// </summary>
        public static List<T> GetValueList<T>()
            where T : struct
        {
            Type enumType = typeof(T);
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException("Specified generic parameter must be an enumeration.");
            }
            List<T> values = new List<T>();
            foreach (System.Reflection.FieldInfo fieldInfo in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                // Aliases that share a value each add that value, so the list can hold the same
                // value twice.
                values.Add((T)System.Enum.Parse(enumType, fieldInfo.Name, false));
            }
            return values;
        }
    }
}
