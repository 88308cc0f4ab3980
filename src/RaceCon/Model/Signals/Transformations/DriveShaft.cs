using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Drive shaft step; the drive type defaults to four-wheel.
    /// </summary>
    public class DriveShaft : TransformationItem
    {
        private DriveShaftType mDriveType = DriveShaftType.FourWheel;

        #region Constructors and Destructors
        /// <summary>
        /// Creates a new Drive Shaft.
        /// </summary>
        public DriveShaft()
        { }

        /// <summary>
        /// Creates a new Drive Shaft with the given drive type.
        /// </summary>
        public DriveShaft(DriveShaftType driveType)
        {
            mDriveType = driveType;
        }
        #endregion

        #region Attributes

        /// <summary>
        ///   Gets or sets the drive type value.
        /// </summary>
        [TypeConverter(typeof(RaceCon.GuiLayer.EnumDesc))]
        [Print("Drive shaft switch")]
        public DriveShaftType DriveType
        {
            get { return mDriveType; }
            set
            {
                // Changes go through SetValue, which reports a sensor configuration change.
                SetValue(ref mDriveType, value, DeviceConfigPart.SensorConfig);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the name of this BoxElement.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "Drive shaft";
            }
        }

        /// <summary>
        /// Projects written before 2.5.0.1001 get the box shifted by 100 to suit the new GUI
        /// origin; returning true flags the load as changed.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
        #endregion
    }
}
