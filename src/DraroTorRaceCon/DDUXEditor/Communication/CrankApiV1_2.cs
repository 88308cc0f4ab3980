/*
 * Extends the first API level with a working SetVisible. It sends a ctrl_visible event carrying a
 * one-byte flag, 1 for visible and 0 for hidden, followed by the control name when one is given.
 */
using System.Text;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using RaceCon.Common;

namespace DraroTorRaceCon.DDUXEditor.Communication
{
    public sealed class CrankApiV1_2 : CrankApiV1
    {
        public CrankApiV1_2(IDeviceGappSource device) : base(device)
        {
        }

        public override ApiReturnType SetVisible(bool value, string ctrl = "")
        {
            if (!string.IsNullOrEmpty(ctrl))
            {
                var ctrlBuffer = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                var ctrlLength = ctrlBuffer.Length;
                var buffer = new byte[1 + ctrlLength];
                // The flag takes byte 0, and the name starts at byte 1.
                buffer[0] = (byte)(value ? 1 : 0);
                System.Buffer.BlockCopy(ctrlBuffer, 0, buffer, 1, ctrlLength);
                return SendEvent("ctrl_visible", "1u1 value 1s0 ctrl", buffer);
            }
            return SendEvent("ctrl_visible", "1u1 value", new byte[] { (value ? (byte)1 : (byte)0) });
        }
    }
}
