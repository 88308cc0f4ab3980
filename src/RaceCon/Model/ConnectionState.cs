/*
 * Gives a device's connection state from 0 to 4. Each value has its display text in a Description
 * attribute.
 */
using System.ComponentModel;

namespace RaceCon.Model
{
    /// <summary>
    /// Connection state of a device.
    /// </summary>
    public enum ConnectionState
    {
        [Description("Offline")]
        Offline = 0,

        [Description("Failsafe")]
        ConnectedFailsafe = 1,

        [Description("Connected but software not compatible")]
        ConnectedLocked = 2,

        /// <summary>
        /// Value 3 means the device is connected but its data is not yet synchronized.
        /// </summary>
        [Description("Connected but data not synchronized")]
        ConnectedLockedConfiguration = 3,

        [Description("Connected")]
        Connected = 4,
    }
}
