/*
 * Holds an editable copy of one CAN output channel's settings, filled either from an existing
 * CanOutChannel or from an output dialog, with Update refreshing it from the dialog afterwards.
 * GetChanges then diffs that copy against the channel it came from, or against a new one, and
 * appends parent, value and link commands to a list, leaving the model untouched until those
 * commands run. StartBit and BitLength turn byte-based positions and lengths into bits, and the
 * display helpers pick a label and an icon from the source type.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using static RaceCon.Model.Signals.CanBus;
using ByteOrders = RaceCon.A2L.ByteOrders;

namespace RaceCon.GuiLayer
{
    internal sealed class CanChannelDummy : ICanOutElement
    {
        /// <summary>
        /// Both constructors overwrite this default, one directly from the channel and the other
        /// through Update.
        /// </summary>
        public uint CounterEnd { get; set; } = 255;

        #region c'tor

        /// <summary>
        /// Keeps the channel as BaseChannel so GetChanges can diff against it; StartPosition and
        /// RightShift are narrowed to byte by cast, so larger values lose their high bits.
        /// </summary>
        public CanChannelDummy(CanOutChannel canOut)
        {
            BaseChannel = canOut;
            SourceType = (CANOutChannelSourceType)canOut.SourceType;
            Name = canOut.Name;
            Representation = canOut.Representation;
            SignalType = canOut.SignalType;
            StartPosition = (byte)canOut.StartPosition;
            DataLength = canOut.DataLength;
            ByteOrder = canOut.ByteOrder;
            ConstValue = canOut.ConstValue;
            ChecksumId = canOut.ChecksumId;
            CounterStart = canOut.CounterStart;
            CounterEnd = canOut.CounterEnd;
            RightShift = (byte)canOut.RightShift;

            Signed = canOut.Signed;
            LinkedChannel = canOut.LinkedChannel;
            ForceQuantization = canOut.ForceQuantization;
            Factor = canOut.Factor;
            Offset = canOut.Offset;
        }

        /// <summary>
        /// SourceType is get-only, so it is fixed here and Update cannot change it; BaseChannel
        /// stays null, so GetChanges later diffs against a newly created channel.
        /// </summary>
        public CanChannelDummy(ICanOutBaseDlg dlg)
        {
            SourceType = dlg.SourceType;
            Update(dlg);
        }

        /// <summary>
        /// Copies every common field from the dialog; the linked-signal fields change only when the
        /// dialog is an ICanOutChannelDlg, otherwise they keep their earlier values.
        /// </summary>
        public void Update(ICanOutBaseDlg dlg)
        {
            Name = dlg.CanOutName;
            Representation = dlg.Representation;
            SignalType = dlg.SignalType;
            StartPosition = dlg.Start;
            DataLength = dlg.Length;
            RightShift = dlg.RightShift;
            ByteOrder = dlg.ByteOrder;
            ConstValue = dlg.CanOutValue;
            ChecksumId = dlg.ChecksumId;
            CounterStart = dlg.CounterStart;
            CounterEnd = dlg.CounterEnd;

            ICanOutChannelDlg channelDlg = dlg as ICanOutChannelDlg;
            if (channelDlg != null)
            {
                ForceQuantization = channelDlg.ForceQuantization;
                Factor = channelDlg.Factor;
                Offset = channelDlg.Offset;
                Signed = channelDlg.Signed;
                LinkedChannel = channelDlg.Channel;
            }
        }
        #endregion

        public string Name { get; set; }
        public BitOrByteType Representation { get; set; }
        public CanSignalTypes SignalType { get; set; }
        public byte StartPosition { get; set; }
        /// <summary>
        /// Exposes the byte position to ICanOutElement, widened to ushort.
        /// </summary>
        ushort ICanOutElement.StartPosition => StartPosition;
        public byte DataLength { get; set; }
        public ByteOrders ByteOrder { get; set; }
        public ulong ConstValue { get; set; }
        public byte ChecksumId { get; set; }
        public uint CounterStart { get; set; }
        public byte RightShift { get; set; }

        public bool Signed { get; set; }
        public Channel LinkedChannel { get; set; }
        public bool ForceQuantization { get; set; }
        public double Factor { get; set; }
        public double Offset { get; set; }

        public CANOutChannelSourceType SourceType { get; }

        /// <summary>
        /// A linked channel without a target gets the no-link resource text appended to its name;
        /// every other case returns the name as is.
        /// </summary>
        public string getDisplayName()
        {
            if ((SourceType == CANOutChannelSourceType.Linked) && (LinkedChannel == null))
                return Name + " " + App.Properties.Resources.strNoLink;
            else
                return Name;
        }

        /// <summary>
        /// Any source type other than the four handled throws NotImplementedException carrying the
        /// type's name.
        /// </summary>
        public System.Drawing.Image getImageSmall2D()
        {
            switch (SourceType)
            {
                case CANOutChannelSourceType.Linked: return App.Properties.Resources.messkanal;
                case CANOutChannelSourceType.Constant: return App.Properties.Resources.messkanalConstant;
                case CANOutChannelSourceType.Counter: return App.Properties.Resources.messkanalCounter;
                case CANOutChannelSourceType.Checksum: return App.Properties.Resources.messkanalChecksum;
                default: throw new System.NotImplementedException(SourceType.ToString());
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public CanOutChannel BaseChannel { get; private set; }

        /// <summary>
        /// Byte representation multiplies by 8, e.g. StartPosition 3 gives bit 24; the byte cast
        /// keeps the result correct only for positions below 32.
        /// </summary>
        public byte StartBit
        {
            get
            {
                return
                    Representation == BitOrByteType.BIT ?
                    StartPosition :
                    (byte)(StartPosition * 8);
            }
        }

        /// <summary>
        /// Same conversion as StartBit: a DataLength of 2 bytes gives 16 bits, and byte lengths of
        /// 32 or more wrap in the cast.
        /// </summary>
        public byte BitLength
        {
            get
            {
                return
                    Representation == BitOrByteType.BIT ?
                    DataLength :
                    (byte)(DataLength * 8);
            }
        }

        /// <summary>
        /// Adds one CmdValueChanged, carrying old and new value, for each shared field that differs
        /// from the channel; equal fields add nothing, so an unchanged copy yields no commands
        /// here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private void GetCommonChanges(IList<ICmd> cmdList, CanOutChannel canOut)
        {
            // SourceType is cast to the model's CANOutType both for the comparison and for the
            // stored new value.
            if ((CANOutType)SourceType != canOut.SourceType)
                cmdList.Add(new CmdValueChanged(canOut, "SourceType", canOut.SourceType, (CANOutType)SourceType));
            if (Name != canOut.Name)
                cmdList.Add(new CmdValueChanged(canOut, "Name", canOut.Name, Name));
            if (Representation != canOut.Representation)
                cmdList.Add(new CmdValueChanged(canOut, "Representation", canOut.Representation, Representation));
            if (SignalType != canOut.SignalType)
                cmdList.Add(new CmdValueChanged(canOut, "SignalType", canOut.SignalType, SignalType));
            if (StartPosition != canOut.StartPosition)
                cmdList.Add(new CmdValueChanged(canOut, "StartPosition", canOut.StartPosition, StartPosition));
            if (DataLength != canOut.DataLength)
                cmdList.Add(new CmdValueChanged(canOut, "DataLength", canOut.DataLength, DataLength));
            if (RightShift != canOut.RightShift)
                cmdList.Add(new CmdValueChanged(canOut, "RightShift", canOut.RightShift, RightShift));
            if (ByteOrder != canOut.ByteOrder)
                cmdList.Add(new CmdValueChanged(canOut, "ByteOrder", canOut.ByteOrder, ByteOrder));
            if (ConstValue != canOut.ConstValue)
                cmdList.Add(new CmdValueChanged(canOut, "ConstValue", canOut.ConstValue, ConstValue));
            if (ChecksumId != canOut.ChecksumId)
                cmdList.Add(new CmdValueChanged(canOut, "ChecksumId", canOut.ChecksumId, ChecksumId));
            if (CounterStart != canOut.CounterStart)
                cmdList.Add(new CmdValueChanged(canOut, "CounterStart", canOut.CounterStart, CounterStart));
            if (CounterEnd != canOut.CounterEnd)
                cmdList.Add(new CmdValueChanged(canOut, "CounterEnd", canOut.CounterEnd, CounterEnd));
        }

        /// <summary>
        /// Appends commands to cmdList without running them; a node add or move comes first, so it
        /// precedes the value and link commands for the same channel.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public void GetChanges(List<ICmd> cmdList, BoxElement parent)
        {
            var canOut = BaseChannel ?? new CanOutChannel();

            // The casts to object force a reference comparison of the parents, bypassing any
            // overloaded equality operator.
            if ((object)canOut.Parent != (object)parent)
            {
                // A channel with no parent yet is added under parent, while one under another
                // parent is moved.
                if (canOut.Parent == null)
                    cmdList.Add(new CmdAddNode(parent, canOut));
                else
                    cmdList.Add(new CmdMoveNode(parent, canOut));
            }

            GetCommonChanges(cmdList, canOut);
            // Linked-only fields are diffed only for linked channels, so their values on other
            // source types never produce commands.
            if (SourceType == CANOutChannelSourceType.Linked)
            {
                if (ForceQuantization != canOut.ForceQuantization)
                    cmdList.Add(new CmdValueChanged(canOut, "ForceQuantization", canOut.ForceQuantization, ForceQuantization));
                if (Factor != canOut.Factor)
                    cmdList.Add(new CmdValueChanged(canOut, "Factor", canOut.Factor, Factor));
                if (Offset != canOut.Offset)
                    cmdList.Add(new CmdValueChanged(canOut, "Offset", canOut.Offset, Offset));
                if (Signed != canOut.Signed)
                    cmdList.Add(new CmdValueChanged(canOut, "Signed", canOut.Signed, Signed));
                // A link change is written as removing the old link, when one exists, and then
                // adding the current one.
                if (!object.Equals(LinkedChannel, canOut.LinkedChannel))
                {
                    if (canOut.LinkedChannel != null)
                        cmdList.Add(new CmdRemoveLink(canOut, (BoxElement)canOut.LinkedChannel));
                    cmdList.Add(new CmdAddLink(canOut, (BoxElement)LinkedChannel));
                }
            }
        }

        /// <summary>
        /// Counts the set bits in ConstValue by testing each of the 64 positions, e.g. 11 (binary
        /// 1011) gives 3 and 0 gives 0; it is a population count, not the highest bit index.
        /// </summary>
        public int GetConstValueBitCount()
        {
            int bitCount = 0;
            ulong bit = 1;
            for (int i = 0; i < sizeof(ulong) * 8; i++)
            {
                bitCount += ((bit & ConstValue) > 0) ? 1 : 0;
                bit <<= 1;
            }
            return bitCount;
        }
    }
}
