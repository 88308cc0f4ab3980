/*
 * Holds the output side of a hysteresis transformation: the math output data type, whether
 * quantization is forced, and a factor and offset. The wizard constructor copies these from
 * HysteresisSourceWizardData, and the setters pass changes to SetValue with the
 * sensor-configuration part. checkProjectLoadState shifts boxes from projects older than
 * mRCVersion2_5_0_1001 down by 100.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Api;
using RaceCon.Common;
using RaceCon.Licensing;
using System.Windows.Forms.Design;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class HysteresisOutput : TransformationItem
    {
        /// <summary>
        /// A new element starts with FLOAT output, no forced quantization, factor 1 and offset 0.
        /// </summary>
        private OutputDataTypeMath mMathOutputType = OutputDataTypeMath.FLOAT;

        private bool mForceQuantization = false;

        private double mFactor = 1.0;

        private double mOffset = 0;

        public HysteresisOutput()
        {
        }

        internal HysteresisOutput(HysteresisSourceWizardData wizardData, Rectangle bounds)
            : base(bounds)
        {
            // Copies all four output settings straight from the wizard; the base constructor sets
            // Bounds.
            mMathOutputType = wizardData.MathOutputType;
            mForceQuantization = wizardData.ForceQuantization;
            mFactor = wizardData.Factor;
            mOffset = wizardData.Offset;
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Hysteresis output";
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
            // Base checks run first; this class adds only the layout shift.
            bool loadChanges = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // A box saved at Y = 250 by an older version moves to Y = 350 with X, width and height
            // kept. Because Rectangle is a value type, a new one replaces Bounds.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                loadChanges = true;
            }

            return loadChanges;
        }

        [Print("Output type")]
        public OutputDataTypeMath MathOutputType
        {
            get
            {
                return mMathOutputType;
            }
            set
            {
                SetValue(ref mMathOutputType, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// The field and DefaultValue both start false, so a new element and one read from XML
        /// without this value agree.
        /// </summary>
        [Print("Force quantization")]
        [DefaultValue(false)]
        public bool ForceQuantization
        {
            get
            {
                return mForceQuantization;
            }
            set
            {
                SetValue(ref mForceQuantization, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Factor [x/inc]")]
        [DefaultValue(1)]
        public double Factor
        {
            get
            {
                return mFactor;
            }
            set
            {
                SetValue(ref mFactor, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Print("Offset")]
        [DefaultValue(0)]
        public double Offset
        {
            get
            {
                return mOffset;
            }
            set
            {
                SetValue(ref mOffset, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
