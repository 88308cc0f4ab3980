/*
 * Source of the values a display sheet shows: measured values online, or random or default values
 * offline.
 */
using System.ComponentModel;

namespace RaceCon.Model.DisplayElements
{
    public enum DisplaySheetValueType
    {
        [Description("Online mode - measured values")]
        ONLINE,
        [Description("Offline mode - random values")]
        OFFLINE_RANDOM_VALUES,
        [Description("Offline mode - default values")]
        OFFLINE_DEFAULT_VALUES
    }
}
