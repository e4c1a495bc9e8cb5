using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace GALDELIX.CVT
{
    /// <summary>
    /// Пары "значение перечисления - текст его атрибута [Description]" (без атрибута - имя значения).
    /// </summary>
    public static class EnumDescriptionExtractor<T> where T : struct
    {
        /// <summary>
        /// Описания всех значений перечисления T в порядке их объявления.
        /// </summary>
        public static KeyValuePair<T, string>[] GetDescriptions()
        {
            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
            KeyValuePair<T, string>[] retVal = new KeyValuePair<T, string>[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                DescriptionAttribute descr = (DescriptionAttribute)Attribute.GetCustomAttribute(fields[i], typeof(DescriptionAttribute));
                retVal[i] = new KeyValuePair<T, string>((T)fields[i].GetValue(null), descr != null ? descr.Description : fields[i].Name);
            }
            return retVal;
        }
    }
}
