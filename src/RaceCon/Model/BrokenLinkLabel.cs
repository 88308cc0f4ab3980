namespace RaceCon.Model
{
    /// <summary>
    /// Kept only for compatibility; new code uses MissingLink.
    /// </summary>
    [System.Obsolete("Use the MissingLink struct")]
    [CoverageExclude]
    public sealed class BrokenLinkLabel
    {
        #region Members

        private string mLabelName = string.Empty;
        private string mSourceDeviceClass = string.Empty;
        private string mSourceDeviceName = string.Empty;

        #endregion

        #region Interface Methods
        /// <summary>
        /// Constructor
        /// </summary>
        [System.Obsolete]
        public BrokenLinkLabel()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the name of the label.
        /// </summary>
        public string LabelName
        {
            get { return mLabelName; }
            set { mLabelName = value; }
        }

        /// <summary>
        /// Gets and sets the name of the device which own the label.
        /// </summary>
        public string SourceDeviceClass
        {
            get { return mSourceDeviceClass; }
            set { mSourceDeviceClass = value; }
        }

        /// <summary>
        /// Gets and sets the name of the device in which the parent device is contained.
        /// </summary>
        public string SourceDeviceName
        {
            get { return mSourceDeviceName; }
            set { mSourceDeviceName = value; }
        }
        #endregion 
    }
}
