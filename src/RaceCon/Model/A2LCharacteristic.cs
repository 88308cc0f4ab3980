/*
 * Represents one calibration characteristic that is read-only after construction. It holds
 * conversion and record layout names, limits, bit mask, byte order, address, axis descriptions,
 * index base, step size and refresh setting. A shared Default instance is treated like null by
 * IsNullOrDefault. MaxRefreshRate turns the stored refresh setting into milliseconds.
 * GetFncValueSingleSize gives the byte size of one function value taken from a record layout.
 */
using System;

namespace RaceCon.Model
{
    public class A2LCharacteristic
    {
        /// <summary>
        /// Built once by the parameterless constructor; Default returns this same object every
        /// time.
        /// </summary>
        private static readonly A2LCharacteristic mDefault = new A2LCharacteristic();
        private readonly string mCompuMethodName;
        private readonly string mRecordLayoutName;
        private readonly string mDescription;
        private readonly string mFormat;
        private readonly uint mAddress;
        private readonly double mMin;
        private readonly double mMax;
        private readonly double mExtendedMin;
        private readonly double mExtendedMax;
        private readonly ByteOrders mByteOrder;
        private readonly uint mBitmask;
        private readonly bool mReadonly;
        private readonly ushort mNumber;
        private readonly A2LAxisDescription[] mAxisDescription;
        private readonly A2LMaxRefresh mMaxRefresh;
        private readonly A2LCharacteristicType mA2LCharacteristicType;
        /// <summary>
        /// The initializer gives 1 only to objects built by the parameterless constructor. The full
        /// constructor overwrites it with its indexBase argument.
        /// </summary>
        private readonly int mIndexBase = 1;
        private readonly double mStepSize;

        public static A2LCharacteristic Default
        {
            get
            {
                return mDefault;
            }
        }


        public static bool IsNullOrDefault(A2LCharacteristic characteristic)
        {
            // object.Equals falls back to reference equality here because this class does not
            // override Equals. A separately built empty characteristic is therefore not counted as
            // default.
            return characteristic == null || object.Equals(characteristic,mDefault);
        }

        /// <summary>
        /// The bit mask starts with all 32 bits set rather than 0, and the characteristic is
        /// read-only. Axis descriptions stay null.
        /// </summary>
        public A2LCharacteristic()
        {
            mFormat = string.Empty;
            mCompuMethodName = string.Empty;
            mRecordLayoutName = string.Empty;
            mDescription = string.Empty;
            mBitmask = uint.MaxValue;
            mReadonly = true;
        }

        /// <summary>
        /// Stores every argument as given, with no checks on the limits or on the axis description
        /// array, which is kept by reference.
        /// </summary>
        public A2LCharacteristic(string compuMethodName, string recordLayoutName, string description, double min,
                                 double max, double minExt, double maxExt, uint bitMask, bool readOnly,
                                 A2LCharacteristicType characteristicType, ushort number, string format,
                                 A2LAxisDescription[] axisDescription, A2LMaxRefresh maxRefresh, ByteOrders byteOrder,
                                 uint address, int indexBase, double stepSize)
        {
            mCompuMethodName = compuMethodName;
            mRecordLayoutName = recordLayoutName;
            mDescription = description;
            mMin = min;
            mMax = max;
            mExtendedMin = minExt;
            mExtendedMax = maxExt;
            mBitmask = bitMask;
            mReadonly = readOnly;
            mA2LCharacteristicType = characteristicType;
            mNumber = number;
            mFormat = format;
            mAxisDescription = axisDescription;
            mMaxRefresh = maxRefresh;
            mByteOrder = byteOrder;
            mAddress = address;
            mIndexBase = indexBase;
            mStepSize = stepSize;
        }

        /// <summary>
        /// Uses the same reference test as IsNullOrDefault, without the null case.
        /// </summary>
        public bool IsDefault => Equals(this, mDefault);

        public string CompuMethodName
        {
            get { return mCompuMethodName; }
        }

        public string RecordLayoutName
        {
            get { return mRecordLayoutName; }
        }

        public string Description
        {
            get { return mDescription; }
        }

        public string Format
        {
            get { return mFormat; }
        }

        public uint Address
        {
            get { return mAddress; }
        }

        public double Min
        {
            get { return mMin; }
        }

        public double Max
        {
            get { return mMax; }
        }

        public double ExtendedMin
        {
            get { return mExtendedMin; }
        }

        public double ExtendedMax
        {
            get { return mExtendedMax; }
        }

        public ByteOrders Byteorder
        {
            get { return mByteOrder; }
        }

        public uint Bitmask
        {
            get { return mBitmask; }
        }

        public bool Readonly
        {
            get { return mReadonly; }
        }

        public ushort Number
        {
            get { return mNumber; }
        }

        // ReSharper disable once InconsistentNaming
        public A2LCharacteristicType A2LCharacteristicType
        {
            get { return mA2LCharacteristicType; }
        }

        /// <summary>
        /// Returns the stored array itself, so changes to its elements show through every holder.
        /// It is null for the default characteristic.
        /// </summary>
        public A2LAxisDescription[] AxisDescription
        {
            get { return mAxisDescription; }
        }

        public int IndexBase
        {
            get { return mIndexBase; }
        }

        public double StepSize
        {
            get { return mStepSize; }
        }

        public long MaxRefreshRate
        {
            get
            {
                // Converts the rate to milliseconds according to its unit: rate 5 with SU_100MSEC
                // gives 500, and with SU_1MIN gives 300000. Sub-millisecond units and
                // SU_WHEN_FRAME_AVAILABLE give 1 whatever the rate. Unknown or unlisted units give
                // 0.
                switch (mMaxRefresh.ScalingUnit)
                {
                    case A2LScalingUnit.SU_Unknown:
                        return 0;
                    case A2LScalingUnit.SU_WHEN_FRAME_AVAILABLE:
                        return 1;
                    case A2LScalingUnit.SU_1MSEC:
                        return mMaxRefresh.Rate;
                    case A2LScalingUnit.SU_10MSEC:
                        return mMaxRefresh.Rate*10;
                    case A2LScalingUnit.SU_100MSEC:
                        return mMaxRefresh.Rate*100;
                    case A2LScalingUnit.SU_1SEC:
                        return mMaxRefresh.Rate*1000;
                    case A2LScalingUnit.SU_10SEC:
                        return mMaxRefresh.Rate*10000;
                    case A2LScalingUnit.SU_1MIN:
                        return mMaxRefresh.Rate*1000*60;
                    case A2LScalingUnit.SU_1HOUR:
                        return mMaxRefresh.Rate*1000*60*60;
                    case A2LScalingUnit.SU_1DAY:
                        return mMaxRefresh.Rate*1000*60*60*24;
                    case A2LScalingUnit.SU_1USEC:
                        return 1;
                    case A2LScalingUnit.SU_10USEC:
                        return 1;
                    case A2LScalingUnit.SU_100USEC:
                        return 1;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Depends only on the record layout, not on this instance. It maps the function values'
        /// data type to 1, 2, 4 or 8 bytes, and 32-bit floats count as 4 like the long types.
        /// </summary>
        public int GetFncValueSingleSize(A2LRecordLayout recordLayout)
        {
            var dataType = recordLayout.FncValues.DataType;
            switch (dataType)
            {
                case A2LDataType.UBYTE:
                case A2LDataType.SBYTE:
                    return 1;
                case A2LDataType.UWORD:
                case A2LDataType.SWORD:
                    return 2;
                case A2LDataType.ULONG:
                case A2LDataType.SLONG:
                case A2LDataType.FLOAT32_IEEE:
                    return 4;
                case A2LDataType.FLOAT64_IEEE:
                    return 8;
                default:
                    // Any other data type throws NotSupportedException, with the type's name as
                    // the message.
                    throw new NotSupportedException(recordLayout.FncValues.DataType.ToString());
            }
        }
    }
}
