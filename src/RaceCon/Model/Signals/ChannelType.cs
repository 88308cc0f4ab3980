using System.ComponentModel;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Undefined is 0; the Description is the short label shown.
    /// </summary>
    public enum ChannelType
    {
        Undefined = 0,
        [Description("phys")]
        Physical = 1,
        [Description("phys flt")]
        PhysicalFiltered = 2,
        [Description("raw")]
        Raw = 3,
        [Description("raw flt")]
        RawFiltered = 4,
        [Description("Other")]
        Other = 5,
        // the data-format kinds the platform change tracker collects sensor channels by; no channel
        // of this version takes them
        FLOAT32_BE, INT32_BE, INT16_BE, INT8, BINARY
    }

    /// <summary>
    /// The switch a channel is connected to.
    /// </summary>
    public enum ConnectedTo
    {
        BaseChannelSwitch,
        RawChannelSwitch
    }
}
