/*
 * Describes one axis of a characteristic as a set of values fixed at construction. These are the
 * input measurement, conversion method name, format, referenced axis points, point count, normal
 * and extended limits, deposit and axis point types, and fixed axis parameters. Only the
 * conversion method name can be changed afterwards.
 */
namespace RaceCon.Model
{
    public class A2LAxisDescription
    {
        private readonly A2LAxisType mAxisType;
        private readonly string mMeasurement;
        private readonly short mMaxAxisPoints;
        private readonly double mLowerLimit;
        private readonly double mUpperLimit;
        private readonly bool mReadOnly;
        private readonly string mFormat;
        private readonly string mAxisPtsRef;
        private readonly double mLowerLimitExt;
        private readonly double mUpperLimitExt;
        private readonly A2LDepositType mDepositType;
        private readonly A2LAxisPtsType mAxisPtsType;
        private readonly A2LFixAxisPar mFixAxisPar;
        /// <summary>
        /// Unlike the other fields this one is not readonly, because CompuMethod has a setter and
        /// the conversion method name can be replaced after construction.
        /// </summary>
        private string mCompuMethod;

        /// <summary>
        /// Strings become empty rather than null. Numeric limits stay 0, ReadOnly is false, and the
        /// enums and FixAxisPar keep their zero values.
        /// </summary>
        public A2LAxisDescription()
        {
            mMeasurement = string.Empty;
            mCompuMethod = string.Empty;
            mFormat = string.Empty;
            mAxisPtsRef = string.Empty;
        }

        /// <summary>
        /// Stores each argument as given, with no checks. The parameter fixAxisPair becomes
        /// FixAxisPar, and the limits are neither swapped nor compared.
        /// </summary>
        public A2LAxisDescription(string measurement, string compuMethod, string format, string axisPtsRef,
                                  short maxAxisPoints, double lowerLimit, double upperLimit, double lowerLimitExt,
                                  double upperLimitExt, bool readOnly, A2LAxisType axisType,
                                  A2LDepositType depositType, A2LAxisPtsType axisPtsType,
                                  A2LFixAxisPar fixAxisPair)
        {
            mMeasurement = measurement;
            mCompuMethod = compuMethod;
            mFormat = format;
            mAxisPtsRef = axisPtsRef;
            mMaxAxisPoints = maxAxisPoints;
            mLowerLimit = lowerLimit;
            mUpperLimit = upperLimit;
            mLowerLimitExt = lowerLimitExt;
            mUpperLimitExt = upperLimitExt;
            mReadOnly = readOnly;
            mAxisType = axisType;
            mDepositType = depositType;
            mAxisPtsType = axisPtsType;
            mFixAxisPar = fixAxisPair;
        }

        public A2LAxisType AxisType
        {
            get { return mAxisType; }
        }

        public string Measurement
        {
            get { return mMeasurement; }
        }

        public string CompuMethod
        {
            get { return mCompuMethod; }
            set { mCompuMethod = value; }
        }

        public string Format
        {
            get { return mFormat; }
        }

        public string AxisPtsRef
        {
            get { return mAxisPtsRef; }
        }

        public short MaxAxisPoints
        {
            get { return mMaxAxisPoints; }
        }

        public double LowerLimit
        {
            get { return mLowerLimit; }
        }

        public double UpperLimit
        {
            get { return mUpperLimit; }
        }

        public bool ReadOnly
        {
            get { return mReadOnly; }
        }

        public double LowerLimitExt
        {
            get { return mLowerLimitExt; }
        }

        public double UpperLimitExt
        {
            get { return mUpperLimitExt; }
        }

        public A2LDepositType DepositType
        {
            get { return mDepositType; }
        }

        public A2LAxisPtsType AxisPtsType
        {
            get { return mAxisPtsType; }
        }

        /// <summary>
        /// Returns a copy of the struct. The compiler rejects assigning its members through this
        /// property, and changing a local copy leaves this description untouched.
        /// </summary>
        public A2LFixAxisPar FixAxisPar
        {
            get { return mFixAxisPar; }
        }

        #region Nested type: A2LFixAxisPar

        /// <summary>
        /// A mutable value type, so it is copied on every assignment and two holders never share
        /// one instance.
        /// </summary>
        public struct A2LFixAxisPar
        {
            public A2LFixAxisPar(int offset, int shiftDistance, int numberApo) : this()
            {
                Offset = offset;
                ShiftDistance = shiftDistance;
                NumberApo = numberApo;
            }

            public int Offset { get; set; }

            public int ShiftDistance { get; set; }

            public int NumberApo { get; set; }
        }

        #endregion
    }
}
