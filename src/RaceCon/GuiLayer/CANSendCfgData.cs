/*
 * Keeps a list of CAN message definitions, transmits them periodically on a background task, and
 * saves or loads the list as XML. Each construction starts a long-running loop that wakes about
 * every 100 ms, copies the list under a lock, and sends each active entry whose timing matches the
 * cycle counter. A frame is built by computing a value (fixed, random or sine), truncating it to
 * 1, 2 or 4 bytes, optionally passing it through an endianness conversion, shifting it to its
 * start byte and OR-ing in an optional counter byte. The task handle and cancel event are static
 * and shared by all instances, so deserialize stops the running loop before XmlSerializer
 * constructs the replacement instance, which starts a new loop.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model.Signals;
using Action = System.Action;

namespace RaceCon.GuiLayer
{
    public sealed class CANSendCfgData
    {
        #region Properties

        // Serializer
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(CANSendCfgData));

        /// <summary>
        /// all setup CAN message polls
        /// </summary>
        public readonly CANDataList CANChannelList = new CANDataList();

        /// <summary>
        /// Static, so only the task started by the most recent construction is tracked and later
        /// stopped by deserialize.
        /// </summary>
        private static Task mCANSendThread = null;

        /// <summary>
        /// An AutoResetEvent resets itself once a wait consumes the Set, so a loop started after a
        /// cancellation begins uncancelled.
        /// </summary>
        private static AutoResetEvent CancelEvent = new AutoResetEvent(false);

        #endregion // Properties

        #region Methodes

        /// <summary>
        /// explizit public parameterless constructor
        /// necessary for XML persistance
        /// </summary>
        public CANSendCfgData()
        { 
            // LongRunning suits a loop that blocks for the object's whole lifetime.
            mCANSendThread = Task.Factory.StartNew(() => { sendThread(); }, TaskCreationOptions.LongRunning);

        }

        private void sendThread()
        {
            int CycleCount = 0;

            // WaitOne(100) both paces the loop at roughly 100 ms per tick and ends it once
            // CancelEvent is set.
            while (!CancelEvent.WaitOne(100))
            {
                CANData[] canDataTmp = null;

                // Other code touching CANChannelList should lock the same object; the snapshot
                // lets frames be sent without holding the lock.
                lock (this.CANChannelList)
                {
                    if (this.CANChannelList.Count < 1)
                    {
                        // With an empty list this sleeps a further 100 ms while holding the lock,
                        // and continue skips the CycleCount increment.
                        Thread.Sleep(100);
                        continue;
                    }
                    else
                    {
                        canDataTmp = this.CANChannelList.ToArray();
                    }
                }

                if (canDataTmp != null)
                {
                    // Entries are walked from last to first, so on a shared tick frames go out in
                    // reverse list order.
                    for (int i = canDataTmp.Length - 1; i >= 0; i--)
                    {
                        var temp = canDataTmp[i];

                        if (temp.Active)
                        {
                            // Ten ticks, about one second, is kept for any timing value the switch
                            // does not list.
                            int minCyclesCount = 10;

                            switch (temp.ValueTiming)
                            {
                                case Timing._100ms:
                                    minCyclesCount = 1;
                                    break;
                                case Timing._200ms:
                                    minCyclesCount = 2;
                                    break;
                                case Timing._500ms:
                                    minCyclesCount = 5;
                                    break;
                                case Timing._1000ms:
                                    minCyclesCount = 10;
                                    break;
                            }

                            // Example: _500ms gives 5, so the entry goes out on ticks 0, 5, 10 and
                            // so on; every active entry goes out on tick 0.
                            if (CycleCount % minCyclesCount == 0)
                            {
                                CANDevice.CANFrame canMsg;
                                buildCANMessage(temp, out canMsg);
                                // The value is computed even when no device is active, so a sine
                                // entry's Counter still advances and the frame is simply dropped.
                                CANDevice.GetActive()?.writeMessage(canMsg);
                            }
                        }
                    }
                    CycleCount++;
                }
            }
        }

        /// <summary>
        /// Produces the raw signal value for one entry; only the Variable branch changes state,
        /// through Counter.
        /// </summary>
        private static double getNewValue(CANData canData)
        {
            switch (canData.ValueType)
            {
                case ValueType.Fixed:
                    return canData.Value;

                case ValueType.Variable:
                    switch (canData.ValueAlgorithm)
                    {
                        case ValueAlgorithmType.Random:
                            // Example for length 1: rnd in [0, 1) gives rnd * 255 - 127, a range
                            // from -127 up to but not including 128.
                            double rnd = Conversion.Rnd.NextDouble();
                            switch (canData.Length)
                            {
                                case 1:
                                    return rnd * byte.MaxValue - sbyte.MaxValue;
                                case 2:
                                    return rnd * ushort.MaxValue - short.MaxValue;
                                case 4:
                                    return rnd * uint.MaxValue - int.MaxValue;
                            }
                            // Lengths other than 1, 2 or 4 yield 0.
                            return 0.0;

                        case ValueAlgorithmType.Sine:
                            // Counter is incremented before use, so the first sine value is
                            // sin(1°); one degree per send gives 360 sends per period, 36 s at 100
                            // ms.
                            canData.Counter++;
                            // Example: Counter 90 gives π/2, val 1, and for length 2 the result is
                            // 32767.
                            double angle = (canData.Counter % 360) * Math.PI / 180.0;
                            double val = Math.Sin(angle);
                            switch (canData.Length)
                            {
                                case 1:
                                    return val * sbyte.MaxValue;
                                case 2:
                                    return val * short.MaxValue;
                                case 4:
                                    return val * int.MaxValue;
                            }
                            return 0.0;

                        default:
                            // A Variable entry with an algorithm outside Random and Sine throws
                            // here.
                            throw new ApplicationException($"{canData.ValueAlgorithm} not supported");
                    }
            }
            // Reached for any ValueType other than Fixed or Variable.
            return 0.0;
        }

        /// <summary>
        /// Builds an 8-byte CAN 2.0 frame for the active device from one entry's current value; it
        /// is public and static, so it can be called outside the send loop.
        /// </summary>
        public static void buildCANMessage(CANData canData, out CANDevice.CANFrame canMsg)
        {
            uint v = 0;
            double val = CANSendCfgData.getNewValue(canData);

            switch (canData.Length)
            {
                case 1:
                    // Casting through long truncates toward zero and keeps the low byte, so -1.7
                    // becomes -1 and then 0xFF.
                    v = (byte) (long) val;
                    break;

                case 2:
                    // BigEndian entries pass the truncated value through
                    // Conversion.changeEndianess; LittleEndian ones keep it unchanged.
                    v = (canData.Endianess == Endianess.BigEndian)
                        ? Conversion.changeEndianess((ushort) (long) val)
                        : (ushort) (long) val;
                    break;

                case 4:
                    v = (canData.Endianess == Endianess.BigEndian)
                        ? Conversion.changeEndianess((uint) (long) val)
                        : (uint) (long) val;
                    break;
            }

            // For a Length other than 1, 2 or 4, v stays 0.
            ulong data = v;
            // Each pass moves the value up one byte; example: Start 2 and v 0x1234 give
            // 0x12340000, which is bytes 2 and 3 of the payload on a little-endian host.
            for (int i = 0; i < canData.Start; i++) data <<= 8;

            // RowCtr 255 means no counter byte; otherwise CtrVal is ORed into byte RowCtr, e.g.
            // RowCtr 7 and CtrVal 5 put 0x05 in the top byte.
            if (canData.RowCtr < 255)
            {
                data |= (ulong) canData.CtrVal << (canData.RowCtr * 8);
            }
            canMsg = new CANDevice.CANFrame(CANDevice.GetActive(), canData.Id, CANDevice.Direction.TX, BitConverter.GetBytes(data), FrameType.CAN20);
        }

        /// <summary>
        /// Stops and waits for the running send loop first; file and XML errors propagate to the
        /// caller, unlike serialize.
        /// </summary>
        public static CANSendCfgData deserialize(string filename)
        {
            if (mCANSendThread != null)
            {
                CancelEvent.Set();
                mCANSendThread.Wait();
                mCANSendThread = null;
            }

            using (FileStream readStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return (CANSendCfgData) serializer.Deserialize(readStream);
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file; failures are logged and reported as false
        /// rather than thrown.
        /// </summary>
        public bool serialize(string filename)
        {
            try
            {
                using (FileStream writeStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    serializer.Serialize(writeStream, this);
                    return true;
                }
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(this, "catched exception", ex);
                return false;
            }
        }

        #endregion // Methods

        #region members

        /// <summary>
        /// The Description texts are display labels.
        /// </summary>
        public enum Endianess
        {
            [Description("Little")] LittleEndian,
            [Description("Big")] BigEndian,
        }

        public enum BitOrByteType
        {
            BYTE,
            BIT
        }

        /// <summary>
        /// The send loop maps these to 1, 2, 5 and 10 ticks of about 100 ms.
        /// </summary>
        public enum Timing
        {
            [Description("100 ms")] _100ms,
            [Description("200 ms")] _200ms,
            [Description("500 ms")] _500ms,
            [Description("1000 ms")] _1000ms
        }

        public enum ValueType
        {
            Fixed,
            Variable
        }

        public enum ValueAlgorithmType
        {
            [Description("Random values")]
            Random,
            [Description("Sine curve")]
            Sine
        }

        /// <summary>
        /// The numeric values equal byte counts, so ToString can cast the Length byte to this enum.
        /// </summary>
        public enum ValueLength
        {
            [Description("8 bit signed")]
            _8Bit = 1,
            [Description("16 bit signed")]
            _16Bit = 2,
            [Description("32 bit signed")]
            _32Bit = 4
        }

        /// <summary>
        /// One message definition; fields are public so XmlSerializer writes them, and DefaultValue
        /// makes it omit fields left at their default.
        /// </summary>
        public sealed class CANData
        {
            [DefaultValue(false)] 
            public bool Active = false;
            
            /// <summary>
            /// user defined name of the varable
            /// </summary>
            public string Name;

            [XmlAttribute]
            [DefaultValue(FrameType.CAN20)]
            public FrameType FrameType = FrameType.CAN20;

            /// <summary>
            /// CAN source address
            /// </summary>
            [DefaultValue(0)]
            public uint Id = 0;

            /// <summary>
            /// Payload value width in bytes; only 1, 2 and 4 produce a value.
            /// </summary>
            [DefaultValue(typeof(byte), "1")]
            public byte Length = 1;

            /// <summary>
            /// Byte offset of the value within the 8-byte payload.
            /// </summary>
            [DefaultValue(typeof(byte), "0")]
            public byte Start = 0;

            [DefaultValue(Endianess.LittleEndian)]
            public Endianess Endianess = Endianess.LittleEndian;

            /// <summary>
            /// Byte index of the counter value; 255 disables the counter.
            /// </summary>
            [DefaultValue(typeof(byte), "255")]
            public byte RowCtr = 255;

            [DefaultValue(typeof(byte), "255")]
            public byte CtrVal = 255;

            [DefaultValue(ValueType.Fixed)]
            public ValueType ValueType = ValueType.Fixed;

            [DefaultValue(0.0)]
            public double Value = 0.0;

            [DefaultValue(ValueAlgorithmType.Random)]
            public ValueAlgorithmType ValueAlgorithm = ValueAlgorithmType.Random;

            [DefaultValue(0.0)]
            public double ValueOffset = 0.0;

            [DefaultValue(Timing._1000ms)]
            public Timing ValueTiming = Timing._1000ms;
            [DefaultValue(1.0)]
            public double ValueFactor = 1.0;

            /// <summary>
            /// Not persisted, so each loaded entry's sine phase starts from 0.
            /// </summary>
            [XmlIgnore]
            public int Counter = 0;
            #region constructor

            public CANData(string name)
            {
                this.Name = name;
            }

            /// <summary>
            /// Needed by XmlSerializer to create entries while reading.
            /// </summary>
            public CANData() { }

            #endregion // constructor

            public override string ToString()
            {
                // Bit 31 of Id marks an extended identifier; example: Id 0x80000123 shows as
                // "Id=0x0123, …, extended".
                return $"{Name} (Id=0x{Id & ~(1 << 31):x4}, {((ValueLength)Length).GetDescription()}{(((Id & 1 << 31) > 0)?", extended":string.Empty)})";
            }

        }

        /// <summary>
        /// A plain List of CANData with a helper for generating unused default names.
        /// </summary>
        public sealed class CANDataList : System.Collections.Generic.List<CANData>
        {
            private static readonly string mNewNameTemplate = "CAN ";

            #region constructor

            public CANDataList() { }

            #endregion

            /// <summary>
            /// Returns "CAN n" for the smallest n from 1 whose name is not already taken, using
            /// exact ordinal comparison; with "CAN 1" and "CAN 2" present it returns "CAN 3".
            /// </summary>
            public string getNewCANChannelName()
            {
                StringBuilder name = new StringBuilder(mNewNameTemplate + "1");
                for (int i = 1; true; i++)
                {
                    if (i > 1)
                    {
                        // Replaces the previous number with the next one in place, e.g. "CAN 9"
                        // becomes "CAN 10".
                        name.Replace((i - 1).ToString(), i.ToString());
                    }
                    bool found = false;
                    for (int j = 0; j < this.Count; j++)
                    {
                        if (this[j].Name == name.ToString())
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        break;
                    }
                }
                return name.ToString();
            }
        }
        #endregion // members
    }
}
