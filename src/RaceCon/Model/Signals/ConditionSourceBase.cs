using System.ComponentModel;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Base class of the condition sources (evaluations and their combinations): a boolean output
    /// that is held, blinks, pulses or toggles while the condition is true.
    /// </summary>
    public abstract class ConditionSourceBase : PinLessMeasurementSource
    {
        /// <summary>Behaviour of the output while the condition holds; the value is written to the platform.</summary>
        public enum OutputTypes
        {
            [Description("Constant")]
            Constant = 0,
            [Description("Blink")]
            Blink = 1,
            [Description("Puls")]
            Puls = 2,
            [Description("Toggle")]
            Toogle = 3,
        }

        protected const string ParOutputMode = "OUTPUT_MODE";
        protected const string ParOnTime = "ON_TIME";
        protected const string ParOffTime = "OFF_TIME";

        private OutputTypes mOutputType = OutputTypes.Constant;
        private double mOnTime;
        private double mOffTime;

        protected ConditionSourceBase()
        {
        }

        private protected ConditionSourceBase(bool doNotCreateId) : base(doNotCreateId)
        {
        }

        private protected ConditionSourceBase(Platform logger, string name, string description) : base(logger, name, description)
        {
        }

        [Browsable(false)]
        public OutputTypes OutputType
        {
            get => mOutputType;
            set => SetValue(ref mOutputType, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>On time of blink and pulse outputs.</summary>
        [Browsable(false)]
        public double OnTime
        {
            get => mOnTime;
            set => SetValue(ref mOnTime, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>Off time of blink outputs.</summary>
        [Browsable(false)]
        public double OffTime
        {
            get => mOffTime;
            set => SetValue(ref mOffTime, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>The output behaviour of the evaluation entry, with the on and off times it uses.</summary>
        protected void addOutputMode(RaceCon.Common.DLPToXML.AWMConfig.AWM awm)
        {
            awm.outputMode = new RaceCon.Common.DLPToXML.AWMConfig.AWM.ConditionOutput
            {
                value = (RaceCon.Common.DLPToXML.AWMConfig.AWM.ConditionOutput.OutType)(int)OutputType,
            };
            if (OutputType == OutputTypes.Blink || OutputType == OutputTypes.Puls)
            {
                AddVariableParameter(awm, ParOnTime, OnTime);
            }
            if (OutputType == OutputTypes.Blink)
            {
                AddVariableParameter(awm, ParOffTime, OffTime);
            }
        }

        /// <summary>The condition as a readable formula.</summary>
        internal abstract string getFormula();
    }
}
