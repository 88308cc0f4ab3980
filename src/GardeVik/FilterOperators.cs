using System.ComponentModel;

namespace GardeVik
{
    /// <summary>
    /// How a column filter compares a cell with its value. The filter dialog lists them in this
    /// order and takes the list index as the value, so they run from zero; Equals is the
    /// default of a new filter.
    /// </summary>
    public enum FilterOperators
    {
        [Description("equals")] Equals,
        [Description("does not equal")] NotEquals,
        [Description("contains")] Contains,
        [Description("does not contain")] NotContains,
        [Description("starts with")] StartsWith,
        [Description("ends with")] EndsWith
    }
}
