/*
 * Transformation item storing a maximum speed as an unsigned 16-bit value. For projects saved
 * before a set version, it moves its box down.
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
    public sealed class MaxSpeed : TransformationItem
    {
        /// <summary>
        /// Starts at 65535, the largest ushort. There is no DefaultValue attribute, so the value is
        /// always written to XML.
        /// </summary>
        private ushort mMaxSpeed = 65535;

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Max speed"; }
        }

        [Browsable(false)]
        public ushort MaxValue
        {
            get { return mMaxSpeed; }
            set
            {
                SetValue(ref mMaxSpeed, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties

        /// <summary>
        /// For projects last written before mRCVersion2_5_0_1001, the box moves 100 units down and
        /// keeps X, width and height (Y 40 becomes 140), and the method returns true. Newer
        /// projects keep the base result.
        /// </summary>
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
    }
}
