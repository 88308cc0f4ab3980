namespace RaceCon.DeviceLayer.XCP
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using RaceCon.A2L;
    using RaceCon.Model.Signals;

    /// <summary>
    /// XCP on CAN through the active CAN interface: commands go out on the command identifier
    /// (plus an offset where the slave takes incremental identifiers), responses and DAQ packets
    /// come in on the response identifier, one packet per frame.
    /// </summary>
    public sealed class CANProvider : IDataProvider
    {
        private readonly XCPConfiguration mConfig;

        public CANProvider(XCPConfiguration config)
        {
            mConfig = config;
            CANDevice.addCallback(OnCanFrame, config.CANIdRsp);
        }

        public event EventHandler<DataArgs> OnReceived;

        public int PayloadOffset => 0;

        public string Src => (mConfig.CANIdRsp & ~CANDevice.CANFrame.extendedId).ToString("X");

        public string Dst => (mConfig.CANIdCmd & ~CANDevice.CANFrame.extendedId).ToString("X");

        /// <summary>Null when no CAN interface is open or the frame could not be written.</summary>
        public Frame Send(IList<byte> data, XCPConfiguration config, uint idOffset = 0)
        {
            var device = CANDevice.GetActive();
            if (device == null || device.DeviceState < DeviceState.Opened)
                return null;
            var payload = data.ToArray();
            if (config.MaxDLCRequired && config.CANFd == null && payload.Length < 8)
                Array.Resize(ref payload, 8);
            var id = config.CANIdCmd + idOffset;
            var frame = new CANDevice.CANFrame(device, id, CANDevice.Direction.TX, payload, config.CANFd != null ? FrameType.FD : FrameType.CAN20);
            return device.writeMessage(frame) ? new Frame(payload, 0, id) : null;
        }

        private void OnCanFrame(object sender, CANDevice.CANEventArgs e)
        {
            if (e.Frame.Dir == CANDevice.Direction.RX && e.Frame.Data.Length > 0)
                OnReceived?.Invoke(this, new DataArgs(new[] { new Frame(e.Frame.Data, 0, e.Frame.Id) }));
        }

        public void Dispose()
        {
            CANDevice.removeCallback(OnCanFrame);
        }
    }
}
