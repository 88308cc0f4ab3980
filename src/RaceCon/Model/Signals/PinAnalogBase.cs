/*
 * Adds ECU range monitoring (diagnosis) on top of Pin for analog-style pins. The RangeMon setting
 * is a RangeMonType of an on/off state plus min and max millivolt bounds. It decides the pin icon
 * and image key, the bounds that getRangeMonSettings hands out, and the commands built from wizard
 * data or from a reset to default. The raw range is fixed at 0 to 5000 unless a subclass overrides
 * getRawMin and getRawMax; getRawRange follows whatever they return.
 */
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Base model implementation class for analog and alternate cruise control input pins.
    /// </summary>
    public abstract class PinAnalogBase : Pin
    {
        /// <summary>
        /// The same raw bounds as Pin's defaults, in the mV unit that Pin.getUnit reports.
        /// </summary>
        private const double mRawMin = 0;
        private const double mRawMax = 5000;
        /// <summary>
        /// Starts as a copy of the shared static Off instance. Its fields are public and writable,
        /// so cloning keeps a change made through this pin from altering Off for every other pin.
        /// </summary>
        private RangeMonType mRangeMon = (RangeMonType)RangeMonType.Off.Clone();

        #region construction / destruction / cloning

        public PinAnalogBase(int hardwarePin)
            : base(hardwarePin)
        {
        }

        protected PinAnalogBase()
        {
        }

        #endregion

        #region data / parameters

        /// <summary>
        /// The icon switches to the diagnostic variant while range monitoring is enabled.
        /// </summary>
        public override System.Drawing.Image getImageSmall2D()
        {
            if (false == mRangeMon.State)
            {
                return App.Properties.Resources.pin_16;
            }
            else
            {
                return App.Properties.Resources.pinDiag_16;
            }
        }

        /// <summary>
        /// With monitoring enabled a base key such as "pin" becomes "pin_diag". With it off, the
        /// base key is returned unchanged.
        /// </summary>
        public override string getImageKey()
        {
            string ret = base.getImageKey();
            if (false == mRangeMon.State)
            {
                return ret;
            }
            else
            {
                return ret + "_diag";
            }
        }

        public override double getRawMin()
        {
            return mRawMin;
        }

        public override double getRawMax()
        {
            return mRawMax;
        }

        /// <summary>
        /// Queues a change from the current setting to a fresh Off copy instead of assigning it, so
        /// the caller decides when and how the command list is applied. The command is added even
        /// when monitoring is already off.
        /// </summary>
        public override void setRangeMonToDefault(List<ICmd> commandList)
        {
            commandList.Add(new CmdValueChanged(this, "RangeMon", RangeMon, (RangeMonType)RangeMonType.Off.Clone()));
        }

        /// <summary>
        /// This pin will push the update of its values to the given WizardData object.
        /// The implementation is overridden.
        /// </summary>
        internal override void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            base.getCommands(wizardData, commandList);
            var wizPinData = wizardData as AnalogSourceWizardData;
            // != goes through the value-based Equals, so a wizard copy with the same State, Min
            // and Max adds no command even though it is a different object.
            if (wizPinData.RangeMon != mRangeMon)
            {
                commandList.Add(new CmdValueChanged(this, "RangeMon", mRangeMon, wizPinData.RangeMon));
            }
        }

        #endregion

        #region internal

        /// <summary>
        /// Holds the ECU range monitoring settings
        /// </summary>
        [Browsable(false)]
        public RangeMonType RangeMon
        {
            get
            {
                return mRangeMon;
            }
            set
            {
                // A null value is replaced by a fresh Off copy, so RangeMon is never null for the
                // callers below. SetValue is given SensorConfig as the affected configuration
                // part.
                SetValue(ref mRangeMon, value ?? (RangeMonType)RangeMonType.Off.Clone(), DeviceConfigPart.SensorConfig, false);
            }
        }

        public double getRawRange()
        {
            // With the defaults above this is 5000 - 0 = 5000. PinAnalogDual overrides the bounds,
            // so its range follows its offset child.
            return getRawMax() - getRawMin();
        }

        public void getRangeMonSettings(out double rangeMonLower, out double rangeMonUpper)
        {
            // With monitoring off, the bounds widen to int.MinValue and int.MaxValue so that no
            // value falls outside them. With it on, for example with Min -100 and Max 4900, those
            // two numbers are returned.
            rangeMonLower = (mRangeMon.State) ? mRangeMon.Min : int.MinValue;
            rangeMonUpper = (mRangeMon.State) ? mRangeMon.Max : int.MaxValue;
        }

        #region RANGEMON type

        #region inner class
        /// <summary>
        /// A small mutable settings object whose public fields are written as XML attributes.
        /// Equality compares all three fields by value.
        /// </summary>
        public sealed class RangeMonType : System.ICloneable
        {
            /// <summary>
            /// Diagnosis off, with bounds of -5000 to 5000 mV. This class takes clones of it rather
            /// than sharing the instance.
            /// </summary>
            public static RangeMonType Off = new RangeMonType(false, -5000, 5000);
            [RaceCon.GuiLayer.Filter, XmlAttribute] public bool State;
            [RaceCon.GuiLayer.Filter, XmlAttribute] public int Min;
            [RaceCon.GuiLayer.Filter, XmlAttribute] public int Max;
            public static bool operator ==(RangeMonType mon1, RangeMonType mon2)
            {
                // The static object.Equals returns true when both sides are null and false when
                // only one is, and otherwise calls the Equals override below. So the operators
                // never throw on null.
                return Equals(mon1, mon2);
            }

            public static bool operator !=(RangeMonType mon1, RangeMonType mon2)
            {
                return !Equals(mon1, mon2);
            }

            public RangeMonType()
            { }

            public RangeMonType(bool state, int min, int max)
            {
                State = state;
                Min = min;
                Max = max;
            }

            public object Clone()
            {
                return new RangeMonType(State, this.Min, this.Max);
            }

            /// <summary>
            /// For example, State true, Min -100 and Max 4900 gives the enabled text on the first
            /// line and "Range: -100..4900 mV" on the second. With State false only the first line
            /// appears.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder infoText = new System.Text.StringBuilder();
                infoText.AppendFormat("Diagnosis: {0}", State ? App.Properties.Resources.strEnabled : App.Properties.Resources.strOff);
                if (State)
                {
                    infoText.AppendFormat("\nRange: {0}..{1} mV", Min, Max);
                }
                return infoText.ToString();
            }

            /// <summary>
            /// Determines whether the specified object is equal to the current object.
            /// </summary>
            /// <returns>
            /// true if the specified object  is equal to the current object; otherwise, false.
            /// </returns>
            /// <param name="obj">The object to compare with the current object. </param>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                RangeMonType value = obj as RangeMonType;
                return value != null
                       && State == value.State
                       && Min == value.Min
                       && Max == value.Max;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
