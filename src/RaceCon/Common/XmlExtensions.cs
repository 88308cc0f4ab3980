/*
 * Small extension helpers that read an XML attribute or parse an integer, returning a fallback
 * instead of failing.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace RaceCon.Common
{
    public static class XmlExtensions
    {
        public static string GetAttrValueWithFallback(this System.Xml.XmlNode variableXml,
            string attribute, string fallbackValue = "")
        {
            // A null node, a node without attributes or an empty attribute name all give the
            // fallback. A null fallback or value becomes an empty string, so the result is never
            // null.
            if (variableXml != null && variableXml.Attributes != null && !string.IsNullOrEmpty(attribute))
            {
                return variableXml.Attributes[attribute] == null
                    ? fallbackValue ?? string.Empty
                    : variableXml.Attributes[attribute].Value ?? string.Empty;
            }

            return fallbackValue ?? string.Empty;
        }

        public static int ToInteger(this string value, int fallback = 0)
        {
            // For example, "42" gives 42, while null, "" or "4.2" give the fallback.
            return int.TryParse(value, out var intValue) ? intValue : fallback;
        }
    }
}
