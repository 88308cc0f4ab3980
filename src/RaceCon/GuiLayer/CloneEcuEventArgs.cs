/*
 * Event arguments for an ECU clone operation. Each bool flag is paired with the values it belongs
 * to: UpdateStatus with Status, UpdateProgress with Progress, and Error with the three error
 * texts. CancelWanted and Finished are plain settable flags. Filename and Ecu identify the file
 * and the ECU involved.
 */
using System;
using SI = System.Runtime.InteropServices;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Core.RemoteShellService;
using RaceCon.DeviceLayer;
using RaceCon.Core;
using static RaceCon.Core.RemoteShellService.IRemoteShellService;

namespace RaceCon.GuiLayer
{
    public sealed class CloneEcuEventArgs : EventArgs
    {
        public bool CancelWanted { get; set; }
        public bool Finished { get; set; }

        public bool Error { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorDetails { get; set; }

        public bool UpdateStatus { get; set; }
        public int Status { get; set; }

        public bool UpdateProgress { get; set; }
        public int Progress { get; set; }

        public string Filename { get; set; }
        public ProfetEcu Ecu { get; set; }
    }
}
