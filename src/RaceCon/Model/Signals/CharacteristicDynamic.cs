/*
 * Exposes one ECU characteristic that is bound at run time to a sensor or platform, and derives
 * most of its properties from where it sits in the box tree and from suffixes of its A2L name.
 * Name and Address are asked of the owning Platform. Unit, UnitGroup, Min, Max and Format are
 * chosen by testing mA2LName for offset, adjustment or other markers. Values are converted through
 * the rational coefficients in mCoeffs. Limits come from getHardLimits, which here always spans
 * the whole double range.
 */
using System;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    public sealed class CharacteristicDynamic : Characteristic
    {
        private const string strCharOffset = "_OFFSET";
        private const string strC60CharOffset = "_OFFS";
        private const string strCharSens = "_SENS";
        /// <summary>
        /// Backing field for ReadOnly, and the only state this class adds that is not derived.
        /// </summary>
        private bool mReadonly;

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strDisplayTypeCharactECU;
        }

        /// <summary>
        /// Rational conversion coefficients used by getA2LCompuMethod and ConversionStr;
        /// ConversionStr reads indices 0 to 5.
        /// </summary>
        private double[] mCoeffs = ECC.StandardCoeffs;

        public CharacteristicDynamic()
        {
        }

        /// <summary>
        /// initFromA2l runs before Parent and mA2LName are set, so it sees neither of them.
        /// </summary>
        public CharacteristicDynamic(BoxElement parent, string a2LTemplateName)
        {
            initFromA2l();
            Parent = parent;
            mA2LName = a2LTemplateName;
        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                // The sensor is looked up only when the device is a Platform; otherwise the A2L
                // name is shown unchanged.
                MeasurementSourceBase sensorbase = (getDevice() as Platform)?.getSensor(this);
                if (sensorbase != null)
                {
                    // The first six characters of the A2L name are replaced by the sensor's name,
                    // and the rest of the A2L name is kept.
                    return sensorbase.Name + mA2LName.Substring(6, mA2LName.Length - 6);
                }
                return mA2LName;
            }
            set { }
        }

        [XmlIgnore]
        public override uint Address
        {
            get
            {
                // The address is not stored; it is asked of the owning Platform on each read, and
                // the setter ignores writes.
                return (getDevice() as Platform).getCharacteristicAddress(this);
            }
            set { }
        }

        [XmlIgnore]
        public override string Unit
        {
            get
            {
                MeasurementSource sensor = getParent<MeasurementSource>();
                if (sensor == null)
                {
                    return RcSettings.Default.strDefUnitDefault;
                }

                // The offset test runs before the adjustment test, so a name ending in _OFFSET
                // that also contains MPX takes this branch.
                if (mA2LName.EndsWith(strCharOffset) ||
                    mA2LName.EndsWith(strC60CharOffset))
                {
                    if (sensor.isComputedSource())
                    {
                        // A computed source has no pin, so its offset takes the unit of the
                        // channel named by its direct InputChannelRef, or the default unit if that
                        // reference has no channel.
                        Channel input = sensor.getDirectBoxElement<InputChannelRef>().Channel;
                        if (input == null)
                        {
                            return RcSettings.Default.strDefUnitDefault;
                        }

                        return input.Unit;
                    }
                    return sensor.getParent<Pin>().getUnit(); //Offsets for sensors are given in the unit of the input
                }

                // Unlike Min and Max, ADJPT is matched anywhere in the name here, not only at its
                // end.
                if (mA2LName.EndsWith("MIN") ||
                    mA2LName.EndsWith("MAX") ||
                    mA2LName.EndsWith("ADJOFS") ||
                    mA2LName.EndsWith("ADJ_VAL") ||
                    mA2LName.Contains("ADJPT") ||
                    mA2LName.Contains("MPX")) //Adjustment values for sensors are ALWAYS calculated and not raw, so the unit equals the unit of the sensor.
                {
                    return sensor.Unit;
                }

                //Everything else is simple raw data which comes in bis either AD or not calibrated
                return RcSettings.Default.strDefUnitDefault;
            }
        }


        [XmlIgnore]
        public override string UnitGroup
        {
            get
            {
                MeasurementSource sensor = getParent<MeasurementSource>();
                if (sensor == null)
                {
                    return RcSettings.Default.strDefUnitGroupDefault;
                }
                // Same branching as Unit, returning the matching unit group instead of the unit.
                if (mA2LName.EndsWith(strCharOffset) ||
                    mA2LName.EndsWith(strC60CharOffset))
                {
                    if (sensor.isComputedSource())
                    {
                        Channel input = sensor.getDirectBoxElement<InputChannelRef>().Channel;
                        if (input == null)
                        {
                            return RcSettings.Default.strDefUnitGroupDefault;
                        }

                        return input.UnitGroup;
                    }
                    return sensor.getParent<Pin>().getUnitGroup(); // Offsets for sensors are given in the unit of the input
                }

                if (mA2LName.EndsWith("MIN") ||
                    mA2LName.EndsWith("MAX") ||
                    mA2LName.EndsWith("ADJOFS") ||
                    mA2LName.EndsWith("ADJ_VAL") ||
                    mA2LName.Contains("ADJPT") ||
                    mA2LName.Contains("MPX")) //Adjustment values for sensors are ALWAYS calculated and not raw, so the unit equals the unit of the sensor.
                {
                    return sensor.UnitGroup;
                }

                //Everything else is simple raw data which comes in bis either AD or not calibrated
                return RcSettings.Default.strDefUnitGroupDefault;
            }
        }

        [XmlIgnore]
        public override string Format
        {
            get
            {
                // Worked example: a quantisation of 0.01 gives strQuant "0.01" and one digit
                // before the point, so iAfter is 4 - 2 = 2 when a listed delimiter is found; with
                // Max 250 and Min -10, this returns "5.2".
                double quant = getQuantisation();
                string strQuant = ((float)quant).ToString();
                int iBeforeNoPoint = ((int)Math.Abs(quant)).ToString().Length; //might be 1.00001
                int iAfter = strQuant.IndexOfAny(Conversion.mDoubleDelimiter) > -1 ?
                    strQuant.Length - (iBeforeNoPoint + 1) : 0;
                int iBefMax = ((int)Math.Abs(Max)).ToString().Length;
                int iBefMin = ((int)Math.Abs(Min)).ToString().Length;

                // Names ending in _OFS always get one decimal place, which matches
                // getFormatValueDecimalCount.
                if (mA2LName.EndsWith("_OFS"))
                {
                    iAfter = 1;
                }

                return string.Format("{0}.{1}", Math.Max(iBefMin, iBefMax) + iAfter, iAfter);
            }
        }

        [XmlIgnore]
        public override double Min
        {
            get
            {
                // For adjustment, offset and sensitivity names, the limit comes from
                // getHardLimits, which in this class gives double.MinValue; every other name keeps
                // the base limit.
                if (mA2LName.EndsWith("MIN") ||
                    mA2LName.EndsWith("MAX") ||
                    mA2LName.EndsWith("ADJOFS") ||
                    mA2LName.EndsWith("ADJ_VAL") ||
                    mA2LName.Contains("MPX") ||
                    mA2LName.EndsWith("ADJPT") ||
                    mA2LName.EndsWith(strCharOffset) ||
                    mA2LName.EndsWith(strCharSens) ||
                    mA2LName.EndsWith(strC60CharOffset))
                {
                    double dMax = 0;
                    double dMin = 0;
                    getHardLimits(true, ValueRequestType.FncValues, ref dMin, ref dMax);
                    return dMin;
                }
                return base.Min;
            }
        }

        [XmlIgnore]
        public override double Max
        {
            get
            {
                // Mirrors Min: the same name set gets double.MaxValue from getHardLimits.
                if (mA2LName.EndsWith("MIN") ||
                    mA2LName.EndsWith("MAX") ||
                    mA2LName.EndsWith("ADJOFS") ||
                    mA2LName.EndsWith("ADJ_VAL") ||
                    mA2LName.Contains("MPX") ||
                    mA2LName.EndsWith("ADJPT") ||
                    mA2LName.EndsWith(strCharOffset) ||
                    mA2LName.EndsWith(strCharSens) ||
                    mA2LName.EndsWith(strC60CharOffset)
                   )
                {
                    double dMax = 0;
                    double dMin = 0;

                    getHardLimits(true, ValueRequestType.FncValues, ref dMin, ref dMax);
                    return dMax;
                }
                return base.Max;
            }
        }

        [Filter]
        [ReadOnly(true)]
        [DefaultValue(false)]
        public override bool ReadOnly
        {
            get { return mReadonly; }
            set { mReadonly = value; }
        }

        [XmlIgnore]
        public override string ConversionStr
        {
            get
            {
                // The array is cloned so that mCoeffs itself keeps the forward coefficients.
                double[] inverses = mCoeffs.Clone() as double[];
                // Inverts the linear part: the factor becomes 1 / c1 and the offset becomes -c2 /
                // c1, so a value y = c1 * x + c2 is shown as x = y / c1 - c2 / c1.
                inverses[1] = 1 / inverses[1];
                inverses[2] = inverses[2] * inverses[1] * -1;
                // The formula is built with "x" as its variable, which replaceDesignator then
                // swaps for the characteristic's current Name.
                return FormulaEvaluator.replaceDesignator(
                    Coeff2Str.getFromCoeffs(
                    inverses[0],
                    inverses[1], inverses[2],
                    inverses[3], inverses[4], inverses[5]),
                    "x", Name, true, false);
            }

            set { }
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        public override A2LCompuMethod getA2LCompuMethod()
        {
            // Unit is worked out at call time, so the compu method follows the parent sensor's
            // unit.
            return new A2LCompuMethodRational(mCoeffs, Unit, string.Empty, string.Empty);
        }

        /// <summary>
        /// Ignores physical and req and always reports the full double range, which makes Min and
        /// Max unbounded for the names they test.
        /// </summary>
        public override void getHardLimits(bool physical, ValueRequestType req, ref double lower, ref double upper)
        {
            lower = double.MinValue;
            upper = double.MaxValue;
        }

        /// <summary>
        /// Keeps the one-decimal rule for _OFS names in step with Format.
        /// </summary>
        public override uint getFormatValueDecimalCount()
        {
            if (mA2LName.EndsWith("_OFS"))
            {
                return 1;
            }

            return base.getFormatValueDecimalCount();
        }

        public override MeasurementStartMode getMode()
        {
            return MeasurementStartMode.NotSupported;
        }

        public override long getMaxRefreshRate()
        {
            return 0;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool bRequiresWrite = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Projects written before mRCVersion1_5_0_0 may hold this element without an id; it
            // gets the next value of the shared mNextId counter, and the project is marked for
            // rewriting.
            if (versionLastWritten < mRCVersion1_5_0_0 && sId.Empty == Id)
            {
                bRequiresWrite = true;
                Id = ++mNextId;
            }

            return bRequiresWrite;
        }
    }
}
