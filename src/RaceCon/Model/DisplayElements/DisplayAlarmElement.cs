namespace RaceCon.Model.DisplayElements
{
    using System.Drawing;

    using RaceCon.Licensing;
    using RaceCon.Model.Devices;


    /// <summary>
    /// Alarm area element of the formatting area.
    /// </summary>
    [global::CoverageExcludeAttribute]
    public sealed class DisplayAlarmElement : DisplayVisibleElement
    {
        #region Methods

        /// <summary>
        /// Calculates the initial alarm size for the given display type.
        /// </summary>
        /// <param name="displayType">The display type.</param>
        /// <returns>The initial alarm size for the given display type.</returns>
        public static Rectangle getInitialSize(DisplayTypes displayType)
        {
            // The display type is used as an index into the display definitions, so it must be
            // within that table's range.
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
            Size displaySize = GroupDisplay.mDisplayDefinition[(int)displayType].size;

            // Top left corner belongs to device origin
            return new Rectangle(Point.Empty, new Size(displaySize.Width, 3 * gridSize.Height));
        }
        #endregion

        #region Fields

        /// <summary>
        /// The limit string that is shown on the display, when the alarm limit is violated. 
        /// </summary>
        private string mLimit = App.Properties.Resources.strAlarmtext;
        #endregion

        #region Methods

        /// <summary>
        /// Default constructor, which is needed for the XML serialization.
        /// </summary>
        public DisplayAlarmElement()
        {
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="displayType">The display type.</param>
        public DisplayAlarmElement(DisplayTypes displayType)
        {
            this.mBoundsPixel = getInitialSize(displayType);
            this.mName = mTitle = "Alarm";
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="displayType">The display type.</param>
        /// <param name="fgColor">The foreground color byte.</param>
        /// <param name="bgColor">The background color byte.</param>
        public DisplayAlarmElement(DisplayTypes displayType, byte fgColor, byte bgColor) : this(displayType)
        {
            // The foreground byte colors text, border and title alike; the background byte does
            // the same for their backgrounds.
            this.mTextColorFg = this.mBorderColorFg = this.mTitleColorFg = new DisplayColor(fgColor);
            this.mTextColorBg = this.mBorderColorBg = this.mTitleColorBg = new DisplayColor(bgColor);
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool save = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten < BoxElement.mRCVersion2_1_0_0 && getParent<GroupDisplay>() != null)
            {
                save = true;

                // The legacy element is removed before the replacement is added, so the parent
                // never holds both at once. The replacement is appended at the end of the child
                // list.
                parentElement.ChildElements.Remove(this);

                var xmlDispElement = new XmlDisplayAlarmElement(this);
                parentElement.ChildElements.Add(xmlDispElement);
            }

            return save;
        }
        #endregion // Methods

        #region Properties

        /// <summary>
        /// Returns the limit format string that is used on the display.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string LimitString
        {
            get => mLimit;
            set => mLimit = value;
        }
        #endregion // Locale Properties
    }

    /// <summary>
    /// Element class for Bargraph.
    /// </summary>
    [global::CoverageExcludeAttribute]
    public sealed class DisplayBargraphElement : DisplayVisibleElement
    {
        #region Fields
        // Format of bargraph display element
        private DisplayElementFormat mFormat;
        #endregion

        #region Methods

        /// <summary>
        /// Calculates the initial bargraph size for the given display type.
        /// </summary>
        /// <param name="displayType">The display type.</param>
        /// <returns>The initial bargraph size for the given display type.</returns>
        public static Rectangle getInitialSize(DisplayTypes displayType)
        {
            // The bar graph spans the full display width and five grid rows.
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
            Size displaySize = GroupDisplay.mDisplayDefinition[(int)displayType].size;

            // Top left corner belongs to device origin
            return new Rectangle(Point.Empty, new Size(displaySize.Width, 5 * gridSize.Height));
        }
        #endregion

        #region Locale Properties

        [System.ComponentModel.Browsable(false)]
        public override DisplayElementFormat Format
        {
            get => mFormat;
            set => mFormat = value;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Empty standard constructor needed for XML serialisation.
        /// </summary>
        public DisplayBargraphElement()
        {
        }
        #endregion
    }

    /// <summary>
    /// Element class for brake bar balance.
    /// </summary>
    [global::CoverageExcludeAttribute]
    public sealed class DisplayBrakeBalElement : DisplayElement
    {
        #region Constructors
        /// <summary>
        /// Empty standard constructor needed for XML serialisation.
        /// </summary>
        public DisplayBrakeBalElement()
        {               
        }
        #endregion
    }
}
