using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using ModelSignals = RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>Business object for the MUV element "Numeric UpDown" or "Numeric ComboBox"</summary>
    public sealed class MeasurementNumericUpDownElement : MeasurementElementFormat, IIncrementSupport
    {
        /// <summary>The cells of the element, as indices into AutoCellWidth.</summary>
        public enum Cell
        {
            Description = 0,
            Unit = 1,
        }

        /// <summary>
        /// Get name of display type.
        /// </summary>
        public new static string getDisplayTypeName() { return App.Properties.Resources.strDisplayTypeMeasNumUpDown; }

        #region ATTRIBUTES
        /// <summary>
        /// This flag decides whether the control is built as a combo box or as an up-down control;
        /// it is fixed by the constructor and is not shown in the property grid.
        /// </summary>
        private bool mCreateAsCombo;
        private HorizontalAlignment mTextAlignment = HorizontalAlignment.Right;
        private ContentAlignment mUnitAlignment = ContentAlignment.MiddleLeft;
        /// <summary>
        /// This is the step size stored with the element; the Increment property below reads the
        /// step from the linked characteristic instead.
        /// </summary>
        private double mIncrements = 1d;

        private MeasurementElement.FontSerializer mDFont = new MeasurementElement.FontSerializer("Arial", FontStyle.Regular, 12f);

        /// <summary>
        /// Only single values can be dropped on this element.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = new DragType[] { DragType.SingleValue };

        #region OBSOLETE/READONLY ATTRIBUTES
        /// <summary>
        /// These four fields exist only to read the data font of old project files;
        /// checkProjectLoadState turns them into mDFont and then resets them.
        /// </summary>
        private string mDataFontName = "Arial";
        private float mDataFontSize = 12f;
        private bool mDataFontBold;
        private bool mDataFontKursiv;
        #endregion OBSOLETE/READONLY ATTRIBUTES

        #region OBSOLETE ATTRIBUTES
        /// <summary>
        /// This value is only read from old projects and has no effect on the element.
        /// </summary>
        private bool mHardLimitBlinking = true;
        #endregion OBSOLETE ATTRIBUTES
        #endregion ATTRIBUTES

        #region CTOR
        /// <summary>Public constructor</summary>
        public MeasurementNumericUpDownElement()
        {
            // The range and alarm limits are set in the constructor because the public setters
            // below ignore every write.
            Minimum = AlarmLow = 0;
            Maximum = AlarmHigh = 100;
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
        }

        /// <summary>Public constructor</summary>
        public MeasurementNumericUpDownElement(string name, bool createAsCombo) : this()
        {
            mCreateAsCombo = createAsCombo;
            //init base members
            mTitle = mName = name;
        }

        /// <summary>Public constructor for the import functionality.</summary>
        public MeasurementNumericUpDownElement(string name, string description, string unit, Rectangle bounds, int[] cellWidth, uint decimalCount, double increments, bool createAsCombo)
            : base(name, description, bounds)
        {
            mCreateAsCombo = createAsCombo;
            mAutoCellWidth = cellWidth;
            mUnit = unit;
            // For import, the caption font is set to 10 pt and then the same serializer instance
            // is used as the data font.
            mCFont.Size = 10f;
            mDFont = mCFont;
            mDecimalCount = decimalCount;
            mIncrements = increments;
        }
        #endregion CTOR

        #region PROPERTIES
        /// <summary>NOT Browable because it is set by adding signal to MUV.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override double Minimum { get { return base.Minimum; } set { } }

        /// <summary>NOT Browable because it is set by adding signal to MUV.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override double Maximum { get { return base.Maximum; } set { } }

        /// <summary>NOT Browable because it is set by adding signal to MUV.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override double AlarmLow { get { return base.AlarmLow; } set { } }

        /// <summary>NOT Browable because it is set by adding signal to MUV.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override double AlarmHigh { get { return base.AlarmHigh; } set { } }
        #endregion PROPERTIES

        #region METHODS
        /// <summary>
        /// Return name used for GUI dialogs.
        /// </summary>
        /// <returns></returns>
        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuVValue + " (" + this.Name + ")";
        }

        /// <summary>
        /// Protected Override of Method to get supported drag drop types.
        /// </summary>
        /// <returns>array of drag drop types</returns>
        public override DragType[] getSupportedDragDropTypes() { return mSupportedTypes; }

        /// <summary>Links the given element to this MUV element.</summary>
        public override void setPropsToLinkedElement(BoxElement element)
        {
            // A2Ls do not have unit, but they also cannot be linked to this MUV anyway.
            Unit = (element as ModelSignals.Characteristic)?.Unit ?? string.Empty;
        }

        /// <summary>
        /// Return an image that symbolizes a Measurement Element of this Type
        /// </summary>
        /// <returns>Image image of this element</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.muv_element_01_16x16;
        }

        /// <summary>
        /// Get initial size to create new measurement element and be optically pleasing.
        /// </summary>
        /// <returns>Initial size</returns>
        public override Size getInitialSize()
        {
            return DefaultCtrlSize;
        }
        /// <summary>
        /// Updates the properties of this element based on the linked variable.<br/>
        /// This method is used to update the element's properties when a new variable is linked to it.<br/>
        /// The method should not modify the <see cref="mNeedsUpdateFromLinkedElement"/> property, as it has already been set to true before this method is called.
        /// </summary>
        /// <param name="linkedElement">The variable that was linked to this element.</param>
        /// <param name="action">The action that was performed to link the variable.</param>
        private protected override void setPropsFromNewLink(ModelSignals.IDragDropType linkedElement, LinkAction action)
        {
            if (!IsImport)
            {
                // A pasted element keeps its copied unit, decimals and increment, and only a new
                // characteristic link overwrites them.
                if (linkedElement is ModelSignals.Characteristic link && action != LinkAction.Pasted)
                {
                    // Copy physical unit
                    mUnit = link.Unit;
                    mDecimalCount = link.getFormatValueDecimalCount();
                    mIncrements = link.getIncrements();
                }
            }
            // The base update runs after the unit and format are copied.
            base.setPropsFromNewLink(linkedElement, action);
        }
        /// <summary>
        /// Check that the given element has all the required properties needed to function in this version of RaceCon.<para/>
        /// This method is only called when opening a RaceCon project.<para/>
        /// </summary>
        /// <param name="versionLastWritten">The version of the RaceCon instance that last wrote the project file.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="calledFromImport">Set to true if method is being called when an box element is being imported.</param>
        /// <returns>
        /// Whether the loaded project is out of date.
        /// </returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool OutdatedProject = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten <= mRCVersion1_7_0_18)
            {
                // fix unknown unit of a2l-muv-elements
                mUnit = mUnit == RcSettings.Default.strDefUnitDefault ? string.Empty : mUnit;

                FontStyle DataFontStyle = FontStyle.Regular;
                if (mDataFontBold)
                {
                    DataFontStyle |= FontStyle.Bold;
                }
                if (mDataFontKursiv)
                {
                    DataFontStyle |= FontStyle.Italic; ;
                }

                // The old data font size field is not used; migrated fonts always get 9.75 pt.
                mDFont = new MeasurementElement.FontSerializer(mDataFontName, DataFontStyle, 9.75f);
                // The old fields are set back to their defaults so that the serializer leaves them
                // out when the project is saved again.
                mDataFontName = "Arial";
                mDataFontSize = 12f;
                mDataFontBold = mDataFontKursiv = false;

                OutdatedProject = true;
            }
            return OutdatedProject;
        }
        #endregion METHODS

        #region GUI
        /// <summary>true: a combobox is created, false: a updowncontrol is created</summary>
        [Browsable(false)]
        public bool DisplayAsCombo
        {
            get { return mCreateAsCombo; }
            set { mCreateAsCombo = value; }
        }

        /// <summary>Modify the text alignment of the description.</summary>
        [Filter]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
        [Category("Alignments"), DisplayName("Description")]
        [Description("Modify the text alignment of the description.")]
        public ContentAlignment DescriptionTextAlignment { get { return TextAlign; } set { TextAlign = value; } }

        /// <summary>Modify the text alignment of the unit.</summary>
        [Filter]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
        [Category("Alignments"), DisplayName("Unit")]
        [Description("Modify the text alignment of the unit.")]
        public ContentAlignment UnitTextAlignment
        {
            get { return mUnitAlignment; }
            set { SetValue(ref mUnitAlignment, value, false); }
        }

        /// <summary>Modify the text alignment of the value.</summary>
        [Filter]
        [DefaultValue(HorizontalAlignment.Right)]
        [Category("Alignments"), DisplayName("Value")]
        [Description("Modify the text alignment of the value.")]
        public HorizontalAlignment TextAlignment
        {
            get { return mTextAlignment; }
            set { SetValue(ref mTextAlignment, value, false); }
        }

        /// <summary>Serializer for the data font</summary>
        [Browsable(false)]
        public MeasurementElement.FontSerializer DFont
        {
            get { return mDFont; }
            set { mDFont = value; }
        }

        /// <summary>Specifies the increment itself.</summary>
        [Filter]
        [Category("Data "), Description("The value used for increment and decrement the displayed value by clicking the up or down button.")]
        [DefaultValue(1.0d)]
        public double Increments
        {
            get { return mIncrements; }
            set { SetValue(ref mIncrements, value, false); }
        }

        /// <summary>
        /// The font used for the data text of the control
        /// </summary>
        [XmlIgnore]
        [Filter]
        [Description("The font used for the data text of the control.")]
        [Category("Fonts"), DisplayName("Data")]
        [TypeConverter(typeof(MeasurementElement.FontTypeConverter))]
        public Font Font
        {
            set
            {
                // The Font property is not serialized itself but is stored through DFont; a null
                // value throws here.
                SetValue(ref mDFont, new MeasurementElement.FontSerializer(value.Name, value.Style, value.Size), false);
            }
            get
            {
                // A new Font object is created on every read, so the caller owns it.
                return new Font(mDFont.Name, mDFont.Size, mDFont.Style);
            }
        }

        #region Obsolete/readonly
        /// <summary>Name of data font as string.</summary>
        [Browsable(false)]
        [DefaultValue("Arial")]
        public string DataFontName { get { return mDataFontName; } set { mDataFontName = value; } }

        /// <summary>Size of data font in points.</summary>
        [Browsable(false)]
        [DefaultValue(12.0f)]
        public float DataFontSize { get { return mDataFontSize; } set { mDataFontSize = value; } }

        /// <summary>Set text Bold.</summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool DataFontBold { get { return mDataFontBold; } set { mDataFontBold = value; } }

        /// <summary>Set text Italic.</summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool DataFontKursiv { get { return mDataFontKursiv; } set { mDataFontKursiv = value; } }
        #endregion Obsolete/readonly

        #region Obsolete
        /// <summary>
        /// NOT displayed to user, but kept for backward compatibility with 2.8
        /// </summary>
        [Obsolete("Fix value")]
        [Category("Alarm")]
        [DefaultValue(true)]
        [Filter(FilterKind.Obsolete_RcProject_Read)]
        public bool HardLimitBlinking
        {
            get { return mHardLimitBlinking; }
            set { mHardLimitBlinking = value; }
        }
        #endregion Obsolete
        #endregion GUI

        /// <summary>
        /// Gets or sets the increment value for the numeric up-down element.
        /// </summary>
        [XmlIgnore]
        public double Increment
        {
            get
            {
                // This step size belongs to the linked characteristic, not to the element; without
                // a characteristic link it reads 0 and writes are dropped.
                return (this.getLinkedDragDropElement() as ModelSignals.Characteristic)?.StepSize ?? 0;
            }
            set
            {
                if (this.getLinkedDragDropElement() is ModelSignals.Characteristic linkedChar)
                {
                    linkedChar.StepSize = value;
                }
            }
        }

        /// <summary>
        /// This returns the stored per-element increment, which is the value kept in mIncrements
        /// and not the step size of the linked characteristic.
        /// </summary>
        public double GetIncrementForMigration() => mIncrements;

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
