/*
 * Lists the clone-extract steps in declared order: Telnet connect, extract, FTP connect, upload.
 * This is the reverse transport order of CloneApplyStatus, and each step has Description display
 * text.
 */
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
    public enum CloneExtractStatus
    {
        [Description("Connecting to Telnet")]
        TelnetConnect,

        [Description("Extracting clone")]
        TelnetCloneExtractMe,

        [Description("Connecting to FTP")]
        FtpConnect,

        [Description("Uploading files")]
        FtpUploadFiles,
    }
}
