using System.Runtime.CompilerServices;
using RaceCon.Common;
using RaceCon.DeviceLayer;

namespace RaceCon.Common {
    /// <summary>
    /// FTP action performed by this module
    /// </summary>
    public enum FTPAction {
        /// <summary>
        /// Only action defined. Adding values changes what code that switches on it must handle.
        /// </summary>
        PutFile,
    }
}
