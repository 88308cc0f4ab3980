/*
 * Holds a timer's settings: its mode, its time as a float, and whether expiry resets it. The
 * internal constructor copies them from the source wizard's data. Each setter stores through
 * SetValue into the sensor configuration, and all three are written as XML attributes. There is no
 * load-time position shift for this block.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class TimerMain : TransformationItem
    {
        bool useExpirationToReset;
        TimerMode mode;
        float time;

        public TimerMain() { }

        /// <summary>
        /// Assigns the fields directly, so SetValue is not called for the wizard's values.
        /// </summary>
        internal TimerMain(TimerSourceWizardData wizardData, Rectangle bounds) : base(bounds)
        {
            mode = wizardData.Mode;
            time = wizardData.Time;
            useExpirationToReset = wizardData.UseExpirationToReset;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Timer"; }
        }

        [XmlAttribute]
        [Browsable(false)]
        public bool UseExpirationToReset
        {
            get { return useExpirationToReset; }
            set
            {
                SetValue(ref useExpirationToReset, value, DeviceConfigPart.SensorConfig);
            }
        }
        [XmlAttribute]
        [Browsable(false)]
        public TimerMode Mode
        {
            get { return mode; }
            set
            {
                SetValue(ref mode, value, DeviceConfigPart.SensorConfig);
            }
        }
        /// <summary>
        /// Time is kept as a float attribute, and no unit or range is checked here.
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        public float Time
        {
            get { return time; }
            set
            {
                SetValue(ref time, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
