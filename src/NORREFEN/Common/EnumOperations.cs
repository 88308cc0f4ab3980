/*
 * Maps enum values to display text: the DescriptionAttribute text on the value's field when there
 * is one, otherwise the value's name. GetValuesWithDescriptions pairs each value of an enum type
 * with that text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace NORREFEN.Common
{
    public static class EnumOperations
    {
        public static String GetDescription(Enum value)
        {
            var result = String.Empty;

            var valueType = value.GetType();
            // For a combined or undefined value, ToString gives no single field name. GetField
            // then returns null and the value's name is used.
            var fieldInfo = valueType.GetField(value.ToString());
            var description = (DescriptionAttribute)fieldInfo?.GetCustomAttribute(typeof(DescriptionAttribute), false);
            if (description != null)
            {
                result = description.Description;
            }
            else
            {
                result = value.ToString();
            }

            return result;
        }

        /// <summary>
        /// This is an iterator, so the ArgumentException that Enum.GetValues throws for a non-enum
        /// type is raised only when enumeration starts, not at the call.
        /// </summary>
        public static IEnumerable<KeyValuePair<Enum, String>> GetValuesWithDescriptions(Type enumType)
        {
            foreach (var value in Enum.GetValues(enumType))
            {
                yield return new KeyValuePair<Enum, String>((Enum)value,
                                                            GetDescription((Enum)value));
            }
        }
    }
}
