/*
 * Value formats (physical, raw, or physical formatted) and value display types (physical, decimal,
 * hex, binary or ASCII).
 */
using System.ComponentModel;

namespace RaceCon.Model
{
    public enum ValueObjectFormat
    {
        Physical, Raw,
        /// <summary>Physical, rounded to the decimal places of the format.</summary>
        PhysicalFormatted
    }

    public enum ValueObjectType
    {
        [Description("Physical")]
        Physical = 0,
        [Description("Decimal")]
        Decimal,
        [Description("Hex")]
        Hex,
        [Description("Binary")]
        Binary,
        /// <summary>
        /// Ascii's description is _hidden, unlike the readable texts of the other display types.
        /// </summary>
        [Description("_hidden")]
        Ascii,
    }
}
