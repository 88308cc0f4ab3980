using System.ComponentModel;

namespace RaceCon.Common
{
    /// <summary>
    /// The Description texts are what users see; the numeric values are fixed.
    /// </summary>
    public enum ClockSyncMode
    {
        [Description("Always synchronize automatically")]
        Always = 0,
        [Description("Ask me on connect")]
        Ask = 1,
        [Description("Never synchronize")]
        Never = 2,
    }

    /// <summary>
    /// What a file dialog filter holds beside the file types asked for; DataSets adds the data set
    /// (HEX/S19) files to a parameter file filter, RESULTDATA the parameter files alone.
    /// </summary>
    [System.Flags]
    public enum FilterIncludes
    {
        DefaultFilters = 0,
        AddAllSupportedFilesFilter = 1,
        DataSets = 2,
        RESULTDATA = 4,
    }

    /// <summary>
    /// Each state has a fixed numeric value, so reordering the members does not change it.
    /// </summary>
    public enum LicensingState
    {
        LicenseExpired = 0,
        LicenseCountStartsExceeded = 1,
        LicenseInvalid = 2,
        LicenseValid = 3,
    }

    public enum NameValidationType
    {
        None = 0,
        Identifier = 1,
        WithoutHash = 2,
        // the names the model's elements use
        Text = WithoutHash,
        Huge = Identifier,
        PlainText = None,
        DisplayStyle = None,
    }

    public enum XAxisUnits
    {
        [Description("mV")]
        mV = 0,
        [Description("Ohm")]
        ohm = 1,
        [Description("Hz")]
        Hz = 2,
        [Description("V")]
        V = 3,
        [Description("WEG")]
        WEGSignal = 4,
    }
}
