/*
 * Lists the clone-apply steps in declared order: FTP connect, download, Telnet connect, apply.
 * Each step carries a Description attribute with its display text.
 */
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
    public enum CloneApplyStatus
    {
        [Description("Connecting to FTP")]
        FtpConnect,

        [Description("Downloading files")]
        FtpDownloadfiles,

        [Description("Connecting to Telnet")]
        TelnetConnect,

        [Description("Applying clone")]
        TelnetCloneApplyMe
    }
}
