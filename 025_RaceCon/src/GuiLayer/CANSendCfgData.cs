using Common.Logging;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.Cpal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Holds the channel list that is saved and loaded as XML. One static background thread sends
    /// the active channels of the instance that started it.
    /// </summary>
    public sealed class CANSendCfgData
    {
        #region ' constants and fields '
        /// <summary>
        /// Shared by all channels and seeded from the clock, so random values differ between runs.
        /// </summary>
        private static readonly Random mRnd = new Random((int)DateTime.Now.Ticks);

        private static Thread mCANSendThread;
        #endregion

        public CANSendCfgData()
        {
            // Only the first instance starts the send thread. The thread reads that instance's
            // CANChannelList, so channels added to later instances are not sent while it runs.
            if (CANSendCfgData.mCANSendThread == null)
            {
                CANSendCfgData.mCANSendThread = new Thread(this.sendThread);
                // As a background thread it does not keep the process alive on exit.
                CANSendCfgData.mCANSendThread.IsBackground = true;
                CANSendCfgData.mCANSendThread.Priority = ThreadPriority.BelowNormal;
                CANSendCfgData.mCANSendThread.Start();
            }
        }

        #region ' CAN Channels '
        /// <summary>Kind of enum which groups several CAN sending channels.
        /// This type is derived from List&lt;CANData&gt; to have renaming and enumeration support.</summary>
        public sealed class CANDataList : List<CANData>
        {
            private static readonly string mNewNameTemplate = "CAN ";

            //note: ctor required for inheritance
            public CANDataList()
            {
            }

            /// <summary>searches for a not used CAN message name.
            /// The name is not unique and won't be used for identification. Therefore, there are no
            /// specific naming constrains or a check if the name is already being used, because this
            /// function is not expected to be run concurrently.</summary>
            /// <returns>not already used CAN Send Channel name.</returns>
            public string getNewCANChannelName()
            {
                //look up if the new name is already available
                //if so, increment the index attached to the name, until we find a new one
                System.Text.StringBuilder newUnitName = new System.Text.StringBuilder(CANDataList.mNewNameTemplate + 1);

                // The loop ends only by returning, which always happens because the list is finite
                // and the index keeps growing. For example, with "CAN 1" and "CAN 2" present it
                // returns "CAN 3".
                for (int nameIndex = 1; /*forever*/; nameIndex++)
                {
                    // The builder starts as "CAN 1", so only later passes need to swap the number.
                    if (nameIndex > 1)
                    {
                        //remember: nameIndex starts at 2 -> so we have to replace the old index (nameIndex - 1)
                        newUnitName.Replace((nameIndex - 1).ToString(), nameIndex.ToString());
                    }

                    //search if this name is already in use
                    bool nameUsed = false;
                    for (int newGroupIndex = 0; newGroupIndex < this.Count; newGroupIndex++)
                    {
                        if (this[newGroupIndex].Name == newUnitName.ToString())
                        {
                            nameUsed = true;
                            break;
                        }
                    }

                    //if not found -> great, return the new name
                    if (!nameUsed)
                    {
                        return newUnitName.ToString();
                    }
                }
            }

        }

        /// <summary>kind of enum which defines a single CAN sending channel.</summary>
        public class CANData
        {
            #region ' members '
            #region public
            /// <summary>
            /// XmlSerializer leaves out fields that equal their DefaultValue. Each initializer must
            /// match its attribute so a missing element loads back as the same value.
            /// </summary>
            [DefaultValue(false)]
            public bool Active;

            public string Name;

            [DefaultValue(0)]
            public uint Id;

            [DefaultValue(1)]
            public byte Length = 1;

            [DefaultValue(BitOrByteType.BYTE)]
            public BitOrByteType BitOrByte;

            [DefaultValue(0)]
            public byte Start;

            /// <summary>
            /// The value 255 means no counter byte is inserted. Values below 255 give the byte
            /// index of the counter.
            /// </summary>
            [DefaultValue(255)]
            public byte RowCtr = 255;

            [DefaultValue(255)]
            public byte CtrVal = 255;

            [DefaultValue(Endianess.LittleEndian)]
            public Endianess Endianess;

            #region ' values '
            [DefaultValue(ValueType.Fixed)]
            public ValueType ValueType;

            [DefaultValue(0d)]
            public double Value;

            [DefaultValue(ValueAlgorithmType.Random)]
            public ValueAlgorithmType ValueAlgorithm;

            [DefaultValue(0d)]
            public double ValueOffset;

            [DefaultValue(Timing._1000ms)]
            public Timing ValueTiming = Timing._1000ms;

            [DefaultValue(1d)]
            public double ValueFactor = 1d;
            #endregion ' values '
            #endregion public

            #region protected
            /// <summary>
            /// A runtime-only sine step. It is not saved, so a loaded channel restarts its curve at
            /// 0.
            /// </summary>
            [XmlIgnore]
            public int Counter;
            #endregion protected
            #endregion ' members '

            public CANData(string name)
            {
                this.Name = name;
            }

            protected CANData()
            {
                //required for deserializing
            }

            public override string ToString()
            {
                // The top bit of Id marks an extended identifier. Only the lower 31 bits are shown
                // as the id. Length is cast to ValueLength for its description, so it is expected
                // to be 1, 2 or 4.
                return string.Format("{0} (Id=0x{1:x4}, {2}{3})",
                                     new object[]{this.Name,
                                                  (this.Id & 0x7fffffff),
                                                  EnumDesc.GetDescription((ValueLength)this.Length),
                                                  (this.Id & 0x80000000) > 0
                                                      ? (", extended")
                                                      : string.Empty});
            }
        }
        #endregion ' CAN Channels '

        #region ' enums '
        public enum BitOrByteType
        {
            BYTE,
            BIT
        }

        public enum Endianess
        {
            LittleEndian,
            BigEndian
        }

        public enum Timing
        {
            [Description("100 ms")]
            _100ms,

            [Description("200 ms")]
            _200ms,

            [Description("500 ms")]
            _500ms,

            [Description("1000 ms")]
            _1000ms
        }

        public enum ValueAlgorithmType
        {
            [Description("Random values")]
            Random,

            [Description("Sine curve")]
            Sine
        }

        public enum ValueLength
        {
            [Description("8 bit signed")]
            _8Bit = 1,

            [Description("16 bit signed")]
            _16Bit = 2,

            [Description("32 bit signed")]
            _32Bit = 4
        }

        public enum ValueType
        {
            Fixed,
            Variable
        }
        #endregion ' enums '

        #region ' properties '
        //note: CANChannelList must be public because it's used for serialization!
        public CANDataList CANChannelList = new CANDataList();
        #endregion ' properties '

        #region ' methods '
        #region public
        /// <summary>
        /// Builds an 8-byte transmit frame. The value sits at byte offset Start and the optional
        /// counter byte at RowCtr. For example, with Length 2, little endian, value 0x1234 and
        /// Start 2, the data is 0x12340000.
        /// </summary>
        public static void buildCANMessage(CANData canData, out T_CAN_DATA canMsg)
        {
            uint val = 0;

            double newVal = getNewValue(canData);

            // A Length other than 1, 2 or 4 leaves the value at 0.
            switch (canData.Length)
            {
                case 1:
                    {
                        val = (byte)(long)newVal;
                        break;
                    }

                case 2:
                    {
                        // Big endian swaps the bytes before the value is shifted into position.
                        if (canData.Endianess == CANSendCfgData.Endianess.BigEndian)
                        {
                            val = Conversion.changeEndianess((ushort)(long)newVal);
                        }
                        else
                        {
                            val = (ushort)(long)newVal;
                        }
                        break;
                    }

                case 4:
                    {
                        if (canData.Endianess == CANSendCfgData.Endianess.BigEndian)
                        {
                            val = Conversion.changeEndianess((uint)(long)newVal);
                        }
                        else
                        {
                            val = (uint)(long)newVal;
                        }
                        break;
                    }
            }

            ulong data = val;

            // move data to correct position
            for (int i = 0; i < canData.Start; i++)
            {
                data <<= 8;
            }

            // insert counter value
            if (canData.RowCtr < 0xff)
            {
                // The counter is ORed in, so it overlaps any value bits at the same byte.
                data |= ((ulong)(canData.CtrVal)) << (canData.RowCtr * 8);
            }

            canMsg = new T_CAN_DATA(T_CANKIND.TX, canData.Id, data, 8);
        }

        /// <summary>
        /// The running send thread is aborted once loading succeeds. Constructing the deserialized instance starts
        /// a new thread bound to the loaded channel list.
        /// </summary>
        public static CANSendCfgData deserialize(string filename)
        {
            Thread oldThread = mCANSendThread;
            mCANSendThread = null;

            try
            {
                using (FileStream stream = new FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // This factory is used for both reading and writing, so the two stay consistent.
                    XmlSerializer deserializer = SafeXmlSerializerFactory.create(typeof(CANSendCfgData));
                    CANSendCfgData result = (CANSendCfgData)deserializer.Deserialize(stream);
                    if (oldThread != null)
                    {
                        oldThread.Abort();
                    }
                    return result;
                }
            }
            catch
            {
                if (mCANSendThread != null)
                {
                    mCANSendThread.Abort();
                }
                mCANSendThread = oldThread;
                throw;
            }
        }

        /// <summary>Serializes this instance into the specified file</summary>
        /// <param name="filename">path to the file</param>
        /// <returns><c>true</c> on success, <c>false</c> on error.</returns>
        public bool serialize(string filename)
        {
            // Any failure, such as an IO or serializer error, is logged and reported as false
            // instead of being thrown.
            try
            {
                using (FileStream stream = new FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                {
                    XmlSerializer deserializer = SafeXmlSerializerFactory.create(typeof(CANSendCfgData));
                    deserializer.Serialize(stream, this);
                    return true;
                }
            }
            catch (Exception e)
            {
                RcLogger.Fatal(this, "catched exception", e);
                return false;
            }
        }
        #endregion public

        #region private
        /// <summary>
        /// Fixed channels always return Value. Variable channels compute a new value on each call,
        /// and sine channels also advance Counter. An unknown Length gives 0.
        /// </summary>
        private static double getNewValue(CANData canData)
        {
            switch (canData.ValueType)
            {
                default:
                    {
                        return canData.Value;
                    }

                case ValueType.Variable:
                    {
                        switch (canData.ValueAlgorithm)
                        {
                            case ValueAlgorithmType.Random:
                                {
                                    // A value in 0..1 maps onto roughly the signed range of the
                                    // length. For example, 0.5 with Length 1 gives 0.5.
                                    double val = mRnd.NextDouble();
                                    switch (canData.Length)
                                    {
                                        //note: scale from 0..1 to the signed range of the value length
                                        case 1: return val * 255 - 127;
                                        case 2: return val * 65535 - 32767;
                                        case 4: return val * UInt32.MaxValue - Int32.MaxValue;
                                    }
                                    break;
                                }

                            case ValueAlgorithmType.Sine:
                                {
                                    // One degree per send, so a full period takes 360 sends. At
                                    // 100 ms that is 36 seconds.
                                    canData.Counter++;
                                    // The modulo keeps the angle within 0..359.
                                    double counter = canData.Counter % 360;
                                    double val = Math.Sin(counter * Math.PI / 180);
                                    switch (canData.Length)
                                    {
                                        //note: scale from -1..1 to the signed range of the value length
                                        case 1: return val * 127;
                                        case 2: return val * 32767;
                                        case 4: return val * Int32.MaxValue;
                                    }
                                    break;
                                }

                            default:
                                // Unknown algorithms stop the send thread, because only
                                // ThreadAbortException is caught there.
                                throw new ApplicationException(string.Format("{0} not supported", canData.ValueAlgorithm));
                        }
                        break;
                    }
            }

            return 0; //fallback
        }

        /// <summary>
        /// Runs on a 100 ms tick. Each channel is sent on ticks where the tick count is divisible
        /// by its interval in ticks.
        /// </summary>
        private void sendThread()
        {
            //how many times did we go around the loop?
            int loops = 0;

            // Ends only by Abort. The abort is logged and then the thread exits.
            try
            {
                //the send loop
                while (true)
                {
                    //array to contain the current acting CAN messages to send
                    CANData[] activeCANData = null;

                    //lock CAN Channel List so that no values is added / removed while we are still working on it
                    lock (this.CANChannelList)
                    {
                        //if no list was transmitted, sleep a while
                        if (this.CANChannelList.Count < 1)
                        {
                            // This sleep happens while the list is still locked, so the list is
                            // polled every 100 ms until it has entries.
                            Thread.Sleep(100);
                            continue;
                        }

                        //clone list to prevent locking primary List while sending and thus possible be delayed by list modifications
                        activeCANData = this.CANChannelList.ToArray();
                    }

                    Timing fastestTiming = Timing._1000ms;

                    //find the "fastest" sending timing
                    for (int i = activeCANData.Length - 1; i >= 0; i--) //backreference is faster
                    {
                        // get data
                        CANData channel = activeCANData[i];

                        Timing timing = channel.ValueTiming;
                        if (timing < fastestTiming)
                        {
                            fastestTiming = timing;
                        }
                    }

                    //go through the message list and send data (which must be done according their timing)
                    for (int i = activeCANData.Length - 1; i >= 0; i--) //backreference is faster
                    {
                        // get data
                        CANData channel = activeCANData[i];

                        //skip inactive channels
                        if (!channel.Active)
                        {
                            continue;
                        }

                        // Intervals are in 100 ms ticks: 1, 2, 5 or 10. An unknown timing sends
                        // once per second.
                        int timing = 10; //slowest timing as fallback
                        switch (channel.ValueTiming)
                        {
                            case Timing._100ms:
                                {
                                    timing = 1;
                                    break;
                                }
                            case Timing._200ms:
                                {
                                    timing = 2;
                                    break;
                                }
                            case Timing._500ms:
                                {
                                    timing = 5;
                                    break;
                                }
                            case Timing._1000ms:
                                {
                                    timing = 10;
                                    break;
                                }
                        }

                        // Tick 0 sends every active channel at once. For example, a 500 ms channel
                        // sends on ticks 0, 5, 10 and so on.
                        if (loops % timing == 0)
                        {
                            T_CAN_DATA canMsg;

                            buildCANMessage(channel, out canMsg);

                            // Messages are written in reverse list order.
                            CANDevice.Instance.writeMessage(ref canMsg);
                        }
                    }

                    // The tick count wraps after int.MaxValue ticks, which at 100 ms is about 6.8
                    // years.
                    loops++;

                    //Tick: fastest sending action (100ms)
                    Thread.Sleep(100);
                }
            }
            catch (ThreadAbortException tae)
            {
                RcLogger.Info(this, "send thread is aborted...", tae);
            }
        }
        #endregion private
        #endregion ' methods '
    }
}
