/*
 * Marks properties for printing and turns their values into display strings. Each attribute
 * carries a print flag, a display name and a converter type. Convert creates an instance of that
 * converter type and asks it for the string. The default converter joins array elements with
 * commas, formats a Color as an HTML hex entry from resource format strings, and hands other
 * values to the supplied TypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;

namespace RaceCon.Model
{
    public sealed class PrintAttribute : Attribute
    {
        /// <summary>
        /// Its method is virtual, so a subclass named in ConverterType can change the formatting
        /// for one property.
        /// </summary>
        public class PrintTypeConverter
        {
            public virtual string getPropertyValueString(object value, TypeConverter typeConverter)
            {
                // Throws on null; callers must not pass null values.
                Type valueType = value.GetType();

                if (valueType.IsArray)
                {
                    Array valueList = value as Array;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < valueList.Length; i++)
                    {
                        // Null elements format as empty text, so {1,null,3} gives "1,,3".
                        sb.AppendFormat("{0},", valueList.GetValue(i));
                    }

                    // Drops the trailing comma, e.g. {1,2,3} gives "1,2,3"; an empty array gives
                    // an empty string.
                    if (sb.Length > 0)
                    {
                        sb.Remove(sb.Length - 1, 1);
                    }

                    return sb.ToString();
                }
                else if (value is Color)
                {
                    Color col = (Color)value;
                    // Only R, G and B are used, so alpha is dropped.
                    string hexColor = String.Format(App.Properties.Resources.strHTMLColorFormat, col.R, col.G, col.B);
                    return String.Format(App.Properties.Resources.strHTMLColorEntry, hexColor);
                }
                else
                {
                    // Only this branch uses typeConverter, so it must not be null for values that
                    // are neither arrays nor colors.
                    string str = (string)typeConverter.ConvertTo(value, typeof(string));
                    // The placeholder from the type converter is swapped for the value's own
                    // ToString.
                    if (str == App.Properties.Resources.strClick2Edit)
                    {
                        str = value.ToString();
                    }
                    return str;
                }
            }
        }

        public bool Print = true;
        public string PrintName = string.Empty;
        /// <summary>
        /// Any replacement type must derive from PrintTypeConverter and have a public parameterless
        /// constructor, or Convert throws.
        /// </summary>
        public Type ConverterType = typeof(PrintTypeConverter);

        public PrintAttribute()
        {
        }

        public PrintAttribute( bool print )
        {
            Print = print;
        }

        public PrintAttribute( string printName )
        {
            PrintName = printName;
        }

        public PrintAttribute( Type convertType )
        {
            ConverterType = convertType;
        }

        public PrintAttribute( string printName, Type convertType )
            : this( convertType )
        {
            PrintName = printName;
        }

        /// <summary>
        /// A fresh converter instance is built on every call, so converters keep no state between
        /// values.
        /// </summary>
        public string Convert(object value, TypeConverter typeConverter)
        {
            // The converter configured in ConverterType is used.
            PrintTypeConverter converter = (PrintTypeConverter)Activator.CreateInstance(ConverterType);
            return converter.getPropertyValueString(value, typeConverter);
        }
    }
}
