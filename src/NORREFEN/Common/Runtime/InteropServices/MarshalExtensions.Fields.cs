using System.Reflection;

namespace NORREFEN.Common.Runtime.InteropServices
{
    public static partial class MarshalExtensions
    {
        /// <summary>
        /// Inverts the endianness of every integer field of the instance (public and private) and
        /// returns it; a struct comes back as the changed copy.
        /// </summary>
        private static T InvertAllFieldsEndianess<T>(T instance)
        {
            object boxed = instance;
            foreach (var field in boxed.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                object value = field.GetValue(boxed);
                switch (value)
                {
                    case ushort v: field.SetValue(boxed, v.InvertEndianness()); break;
                    case short v: field.SetValue(boxed, v.InvertEndianness()); break;
                    case uint v: field.SetValue(boxed, v.InvertEndianness()); break;
                    case int v: field.SetValue(boxed, v.InvertEndianness()); break;
                    case ulong v: field.SetValue(boxed, v.InvertEndianness()); break;
                    case long v: field.SetValue(boxed, v.InvertEndianness()); break;
                }
            }
            return (T)boxed;
        }
    }
}
