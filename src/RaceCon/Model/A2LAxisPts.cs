/*
 * Represents a read-only set of axis points. It carries an address, byte order, names of the
 * referenced conversion, record layout and measurement, a point count, format, limits, maximum
 * difference and read-only flag. A single shared Default instance comes from the parameterless
 * constructor. ToString gives the name for display.
 */
using RaceCon.Common;

namespace RaceCon.Model
{
    public sealed class A2LAxisPts
    {
        /// <summary>
        /// Created once when the type is first used and returned by Default every time, so callers
        /// can compare against it by reference.
        /// </summary>
        private static readonly A2LAxisPts mDefault = new A2LAxisPts();
        private readonly uint mAddress;
        private readonly string mName;
        private readonly string mCompuMethodName;
        private readonly string mRecordLayoutName;
        private readonly string mMeasurementName;
        private readonly string mDescription;
        private readonly ByteOrders mByteOrder;

        private readonly short mMaxAxisPts;
        private readonly string mFormat;
        private readonly double mMin;
        private readonly double mMax;
        private readonly double mMaxDiff;
        private readonly bool mReadonly;

        public static A2LAxisPts Default
        {
            get { return mDefault; }
        }

        /// <summary>
        /// Strings become empty rather than null, numbers stay 0, and the instance is read-only.
        /// </summary>
        public A2LAxisPts()
        {
            mName = string.Empty;
            mFormat = string.Empty;
            mDescription = string.Empty;
            mCompuMethodName = string.Empty;
            mRecordLayoutName = string.Empty;
            mMeasurementName = string.Empty;
            mReadonly = true;
        }

        /// <summary>
        /// Apart from the limits, arguments are stored unchecked, so null strings pass straight
        /// through to the properties.
        /// </summary>
        public A2LAxisPts(string name, string description, uint address, string computMethodName,
                          string recordLayoutName, string measurementName, short maxAxisPts, string format, double min,
                          double max, bool isReadonly, double maxDiff, ByteOrders byteOrder)
        {
            mName = name;
            mDescription = description;
            mAddress = address;
            mCompuMethodName = computMethodName;
            mRecordLayoutName = recordLayoutName;
            mMeasurementName = measurementName;
            mMaxAxisPts = maxAxisPts;
            mFormat = format;
            // Min and Max are reordered so that Min never exceeds Max: arguments min 10 and max -5
            // give Min -5 and Max 10. A NaN in either argument makes both results NaN.
            mMin = System.Math.Min(min, max);
            mMax = System.Math.Max(min, max);
            mReadonly = isReadonly;
            mMaxDiff = maxDiff;
            mByteOrder = byteOrder;
        }

        public override string ToString()
        {
            return mName;
        }

        public uint Address
        {
            get { return mAddress; }
        }

        public ByteOrders Byteorder
        {
            get { return mByteOrder; }
        }

        public string Name
        {
            get { return mName; }
        }

        public string Description
        {
            get { return mDescription; }
        }

        public string CompuMethodName
        {
            get { return mCompuMethodName; }
        }

        public string MeasurementName
        {
            get { return mMeasurementName; }
        }

        public string RecordLayoutName
        {
            get { return mRecordLayoutName; }
        }

        public string Format
        {
            get { return mFormat; }
        }

        public short MaxAxisPts
        {
            get { return mMaxAxisPts; }
        }

        public double MaxDiff
        {
            get { return mMaxDiff; }
        }

        public double Min
        {
            get { return mMin; }
        }

        public double Max
        {
            get { return mMax; }
        }

        public bool Readonly
        {
            get { return mReadonly; }
        }
    }
}
