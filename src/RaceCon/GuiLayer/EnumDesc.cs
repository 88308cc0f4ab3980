/*
 * Converts enum values to and from the texts of their DescriptionAttribute for property grids, and
 * offers the same mappings as static helpers. ConvertTo turns a value into its description through
 * GetDescription. ConvertFrom parses text with GetValue, which accepts either a field name or its
 * first description. The drop-down list is exclusive and limited to fields that carry a
 * description other than "_hidden". SortedDescriptionAttribute adds a sort string to a
 * description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace RaceCon.GuiLayer
{
    [ExcludeFromCodeCoverage]
    public class EnumDesc : EnumConverter
    {
        /// <summary>
        /// The enum type given to the constructor; the string conversions and the standard values
        /// are resolved against it.
        /// </summary>
        protected Type mType;
        /// <summary>
        /// Gets description by Enum with Attribut Description
        /// </summary>
        public static string GetDescription(Enum value)
        {
            // The field is looked up by ToString. A value with no single named field, such as an
            // undefined number or combined flags giving "A, B", finds no field and returns its
            // ToString text.
            var fi = value.GetType().GetField(value.ToString());
            if (fi == null)
                return value.ToString();

            var attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if ((attributes == null) || (attributes.Length == 0))
                return value.ToString();

            // Only the first DescriptionAttribute counts.
            return attributes[0].Description;
        }

        /// <summary>
        /// Gets description by Named Type with Attribut Description
        /// </summary>
        public static string GetDescription(Type value, string name)
        {
            // A name that is not a field of the type comes back unchanged.
            var fi = value.GetField(name);
            if (fi == null)
                return name;

            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if ((attributes == null) || (attributes.Length == 0))
                return name;

            return attributes[0].Description;
        }

        /// <summary>
        /// Gets all descriptions by Name Type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string[] GetDescriptionArray(Type type)
        {
            // Enum.GetNames orders the names by underlying value, and entry i of the result is the
            // description of name i.
            var names = Enum.GetNames(type);
            var strValues = new string[names.Length];

            for (var i = 0; i < names.Length; i++)
            {
                var name = names[i];
                strValues[i] = GetDescription(type, name);
            }

            return strValues;
        }

        /// <summary>
        /// Gets all descriptions by Name Type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string[] GetDescriptionArray(Type type, int minValue, int maxValue)
        {
            var names = new List<string>();

            // Each integer in the inclusive range is tried. For an undefined number, GetName
            // returns null, and GetField(null) then throws an ArgumentNullException, which the
            // ArgumentException catch absorbs, so the number is skipped. For example, an enum with
            // 0, 1 and 3 over the range 0 to 3 gives three entries, and minValue greater than
            // maxValue gives an empty array.
            for (var val = minValue; val <= maxValue; val++)
            {
                try
                {
                    var name = Enum.GetName(type, val);
                    names.Add(GetDescription(type, name));
                }
                catch (ArgumentException)
                {
                    /* Code for undefined enumeration value. */
                }
            }

            return names.ToArray();
        }

        /// <summary>
        /// Get EnumValue with By Description
        /// </summary>
        public static object GetValue(Type value, string description)
        {
            // An enum's public static fields are its members. The first field in reflection order
            // whose name or first description equals the text wins, and GetValue ignores its
            // argument for a static field.
            var fis = value.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var fi in fis)
            {
                var attributes =
                    (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (((fi.Name == description) || ((attributes.Length > 0) && (attributes[0].Description == description))))
                    return fi.GetValue(fi.Name);
            }

            throw new ArgumentException(string.Format("Description {0} in value {1} not found", description, value));
        }

        public static T GetValue<T>(string description)
        {
            return (T)GetValue(typeof(T), description);
        }

        public static object GetValueFromIndex(Type value, int index)
        {
            // The index follows Enum.GetValues order, which is sorted by value; an index out of
            // range throws from Array.GetValue.
            var values = Enum.GetValues(value);
            return values.GetValue(index);
        }

        /// <summary>
        /// Inverse of GetValueFromIndex: it finds the value by name or description, then its
        /// position. The search runs from the end, so with duplicate values (A = 0, B = 1, C = 1)
        /// matching B returns index 2.
        /// </summary>
        public static int GetValueIndex(Type value, string description)
        {
            var fis = value.GetFields(BindingFlags.Public | BindingFlags.Static);

            object fieldValue = null;
            foreach (var fi in fis)
            {
                var attributes =
                    (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

                if ((fi.Name == description) || (attributes.Length > 0 && (attributes[0].Description == description)))
                {
                    fieldValue = fi.GetValue(fi.Name);
                    break;
                }
            }

            if (fieldValue == null)
                throw new ArgumentException(string.Format("Description {0} in value {1} not found", description, value));

            var values = Enum.GetValues(value);

            for (var index = values.Length - 1; index >= 0; index--)
            {
                if (values.GetValue(index).Equals(fieldValue))
                    return index;
            }

            throw new ArgumentException(string.Format("Index of Description {0} in value {1} not found", description, value));
        }

        public static StandardValuesCollection GetStandardValues(Type type)
        {
            // Fields without any DescriptionAttribute are left out of the list, as are those whose
            // first description is "_hidden".
            var fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Static));

            var values = new ArrayList();
            foreach (var fieldInfo in fields)
            {
                var attributes =
                    (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    if (attributes[0].Description != "_hidden")
                        values.Add(fieldInfo.GetValue(fieldInfo.Name));
                }

            }
            return new StandardValuesCollection(values);

        }

        public EnumDesc(Type type)
            : base(type)
        {
            this.mType = type;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // An enum value becomes its description. A string is taken as a field name of mType
            // and mapped to that field's description.
            if (value is Enum && destinationType == typeof(string))
            {
                return GetDescription((Enum)value);
            }
            if (value is string && destinationType == typeof(string))
            {
                return GetDescription(this.mType, (string)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The text may be a field name or a description; text that matches neither throws
                // ArgumentException from GetValue.
                return GetValue(this.mType, (string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive: the user can pick only from the standard values, not type free text.
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Enum values offer no expandable sub-properties in the grid.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GetStandardValues(this.mType);
        }

    }

    /// <summary>
    /// Description with an extra sort key, by which SortedEnumDesc orders the values.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [ExcludeFromCodeCoverage]
    public sealed class SortedDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Kept exactly as passed to the constructor and exposed through SortString.
        /// </summary>
        private readonly string mSortString;

        public SortedDescriptionAttribute(string description, string sortString) : base(description)
        {
            mSortString = sortString;
        }

        public string SortString
        {
            get { return mSortString; }
        }
    }
}
