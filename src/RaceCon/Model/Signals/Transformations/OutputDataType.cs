/*
 * Transformation item holding the data type a signal is output as. One InputDataTypes field backs
 * three views. OutputType and OutputTypeMath cast the field to their own enums for printing, and
 * ExOutputType is the view written to XML as OutputType. GetMinPhys and GetMaxPhys narrow a
 * physical range to what the chosen type can hold.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Common;
using App.Properties;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class OutputDataType : TransformationItem
    {
        /// <summary>
        /// SSHORT is both the initial value and the DefaultValue, so the element stays out of the
        /// XML until another type is chosen.
        /// </summary>
        private InputDataTypes mDataType = InputDataTypes.SSHORT;

        public OutputDataType() { }

        /// <summary>
        /// The enum casts keep the underlying integer, so each constructor stores the same number
        /// as the caller's enum member.
        /// </summary>
        public OutputDataType(OutputDataTypes outputDataType, Rectangle bounds) : base(bounds)
        {
            mDataType = (InputDataTypes)outputDataType;
        }

        public OutputDataType(OutputDataTypeMath outputDataType, Rectangle bounds) : base(bounds)
        {
            mDataType = (InputDataTypes)outputDataType;
        }

        public OutputDataType(InputDataTypes outputDataType, Rectangle bounds) : base(bounds)
        {
            mDataType = outputDataType;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Output data type"; }
        }
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten,
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                doUpdate = true;
            }
            return doUpdate;
        }
        /// <summary>
        /// Both cast views are XmlIgnore and their setters route through ExOutputType. Only one
        /// value is stored, and every change takes the SetValue path.
        /// </summary>
        [Print]
        [XmlIgnore]
        [Browsable(false)]
        public OutputDataTypes OutputType
        {
            get { return (OutputDataTypes)mDataType; }
            set { ExOutputType = (InputDataTypes)value; }
        }

        [Print]
        [XmlIgnore]
        [Browsable(false)]
        public OutputDataTypeMath OutputTypeMath
        {
            get { return (OutputDataTypeMath)mDataType; }
            set { ExOutputType = (InputDataTypes)value; }
        }

        /// <summary>
        /// XmlElement gives this property the element name OutputType. The OutputType property
        /// above is XmlIgnore, so the name is not used twice.
        /// </summary>
        [XmlElement("OutputType")]
        [DefaultValue(InputDataTypes.SSHORT)]
        public InputDataTypes ExOutputType
        {
            get { return mDataType; }
            set
            {
                SetValue(ref mDataType, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties

        /// <summary>
        /// Returns the larger of the type's internal minimum and baseMin. For a type minimum of
        /// -100, a baseMin of -50 gives -50 and a baseMin of -200 gives -100.
        /// </summary>
        public double GetMinPhys(double baseMin)
        {
            double outputTypeMin = CalcOutputType.GetInternalMinValue(mDataType);
            return outputTypeMin < baseMin ? baseMin : outputTypeMin;
        }

        /// <summary>
        /// Mirror of GetMinPhys: returns the smaller of the type's maximum and baseMax. For a type
        /// maximum of 100, a baseMax of 250 gives 100.
        /// </summary>
        public double GetMaxPhys(double baseMax)
        {
            double outputTypeMax = CalcOutputType.GetInternalMaxValue(mDataType);
            return outputTypeMax > baseMax ? baseMax : outputTypeMax;
        }
    }
}
