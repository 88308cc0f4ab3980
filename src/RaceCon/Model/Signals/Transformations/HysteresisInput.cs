/*
 * Holds the input side of a hysteresis transformation: two output values, a threshold and a delay
 * for each switching direction, a power-on delay, a default state, and the unit group and unit.
 * The wizard constructor copies every value from HysteresisSourceWizardData. After that, each
 * setter sends changes through SetValue with the sensor-configuration part. On project load,
 * checkProjectLoadState also moves boxes saved before mRCVersion2_5_0_1001 down by 100.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class HysteresisInput : TransformationItem
    {
        /// <summary>
        /// Every numeric setting starts at zero. The delays are ushort, from 0 to 65535, and the
        /// default state is a byte, from 0 to 255.
        /// </summary>
        private double mOutputA = 0;

        private double mOutputB = 0;

        private double mThresholdAB = 0;

        private double mThresholdBA = 0;

        private ushort mDelayAB = 0;

        private ushort mDelayBA = 0;

        private ushort mPowerOnDelay = 0;

        private byte mDefaultState = 0;

        /// <summary>
        /// Taken from the stored application defaults whenever the parameterless constructor runs,
        /// which includes reading from XML before saved values are applied.
        /// </summary>
        private string mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;

        private string mUnit = RcSettings.Default.strDefUnitDefault;

        public HysteresisInput()
        {
        }

        internal HysteresisInput(HysteresisSourceWizardData wizardData, Rectangle bounds)
            : base(bounds)
        {
            // UnitGroup and Unit are kept as strings, so the wizard's values are turned into text
            // with ToString.
            mUnitGroup = wizardData.UnitGroup.ToString();
            mUnit = wizardData.Unit.ToString();
            mOutputA = wizardData.OutputA;
            mOutputB = wizardData.OutputB;
            mThresholdAB = wizardData.ThresholdAB;
            mThresholdBA = wizardData.ThresholdBA;
            mDelayAB = wizardData.DelayAB;
            mDelayBA = wizardData.DelayBA;
            mPowerOnDelay = wizardData.PowerOnDelay;
            mDefaultState = wizardData.DefaultState;
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Hysteresis input";
            }
        }

        /// <summary>
        /// Overrides the base UnitGroup to make it visible in the property grid and printable, and
        /// stores it in this class's own field.
        /// </summary>
        [Print("Unit group")]
        [Browsable(true)]
        public override string UnitGroup
        {
            get
            {
                return mUnitGroup;
            }
            set
            {
                SetValue(ref mUnitGroup, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Unit")]
        [Browsable(true)]
        public override string Unit
        {
            get
            {
                return mUnit;
            }
            set
            {
                SetValue(ref mUnit, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// This method makes elements loadable that have been saved with older Racecon-versions.
        /// </summary>
        /// <param name="versionLastWritten">Version of configuration that was loaded</param>
        /// <param name="parentElement">Element that called this method</param>
        /// <returns>True, if some changes have been made, false otherwise</returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // The base check runs first so its fixes apply, and its result is kept in loadChanges.
            bool loadChanges = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Projects written by versions older than mRCVersion2_5_0_1001 have the box shifted
            // down 100 units. For example, a box at Y = 40 ends at Y = 140, with X, width and
            // height unchanged.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Rectangle is a value type returned by the Bounds property, so Y cannot be
                // changed in place and a new rectangle is assigned.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                loadChanges = true;
            }

            return loadChanges;
        }

        [Print("Output A")]
        [DefaultValue(0)]
        public double OutputA
        {
            get
            {
                return mOutputA;
            }
            set
            {
                SetValue(ref mOutputA, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Output B")]
        [DefaultValue(0)]
        public double OutputB
        {
            get
            {
                return mOutputB;
            }
            set
            {
                SetValue(ref mOutputB, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Stored independently of ThresholdBA; nothing here keeps the two thresholds in any order.
        /// </summary>
        [Print("Threshold A->B")]
        [DefaultValue(0)]
        public double ThresholdAB
        {
            get
            {
                return mThresholdAB;
            }
            set
            {
                SetValue(ref mThresholdAB, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Threshold B->A")]
        [DefaultValue(0)]
        public double ThresholdBA
        {
            get
            {
                return mThresholdBA;
            }
            set
            {
                SetValue(ref mThresholdBA, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Delay A->B")]
        [DefaultValue(0)]
        public ushort DelayAB
        {
            get
            {
                return mDelayAB;
            }
            set
            {
                SetValue(ref mDelayAB, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Delay B->A")]
        [DefaultValue(0)]
        public ushort DelayBA
        {
            get
            {
                return mDelayBA;
            }
            set
            {
                SetValue(ref mDelayBA, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// A ushort like the other delays, so values above 65535 cannot be stored.
        /// </summary>
        [Print("Power on delay")]
        [DefaultValue(0)]
        public ushort PowerOnDelay
        {
            get
            {
                return mPowerOnDelay;
            }
            set
            {
                SetValue(ref mPowerOnDelay, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Nothing here restricts which byte value is stored.
        /// </summary>
        [Print("Default state")]
        [DefaultValue(0)]
        public byte DefaultState
        {
            get
            {
                return mDefaultState;
            }
            set
            {
                SetValue(ref mDefaultState, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
