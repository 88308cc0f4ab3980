/*
 * Defines a measurement display element that shows a channel's description, unit and formatted
 * value, and that accepts only channel drops. Linking a channel copies its decimal count and unit,
 * except during import or paste, and the unit is also synchronized from a linked measured source
 * or through a recorded command when a unit changes elsewhere. The value font is stored in DFont
 * for XML serialization and exposed to the property grid as Font. The separate DataFont fields are
 * legacy inputs: when an old project is loaded, they are folded into DFont and reset to their
 * defaults.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Channel element that contains the channel symbol, unit and the formatted data.
    /// </summary>
    [XmlType("MeasurementLabelDetailElement")]
    public class MeasurementChannelElement : MeasurementElementFormat, IDependingOnUnitChange
    {
        /// <summary>
        /// Static, so every instance returns this same array from getSupportedDragDropTypes.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = new DragType[] { DragType.Channel };

        public static string getDisplayTypeName() { return App.Properties.Resources.strDisplayTypeMeasLabelDetail; }
        /// <summary>
        /// Defaultconstructor for serialization.
        /// </summary>
        public MeasurementChannelElement()
            : base()
        {
            // The bounds start at the origin with the size from the getInitialSize override below,
            // which is the shared MeasurementElement.DefaultCtrlSize rather than the base size.
            mBoundsPixel = new Rectangle(System.Drawing.Point.Empty, getInitialSize());

            mAlarmHighEnabled = false;
            mAlarmLowEnabled = false;
        }

        /// <summary>
        /// Creates a new instance of the Object
        /// </summary>
        /// <param name="name">Name of the instance</param>
        public MeasurementChannelElement(string name)
            : this()
        {
            // The name is used for both the internal name and the displayed title.
            mName = mTitle = name;
        }

        /// <summary>
        /// Creates a new instance of the Object
        /// </summary>
        /// <param name="name">Name of the instance</param>
        /// <param name="description">Description of the instance (optional)</param>
        /// <param name="bounds">Physical Width and Height of the instance in Pixel</param>
        /// <param name="unit">Physical Unit of the instance</param>
        /// <param name="cellWidth">Cell width(Spalte) of the instance</param>
        /// <param name="decimalCount">Count of decimals (nachkommastellen) of the instance</param>
        public MeasurementChannelElement(string name, string description, Rectangle bounds, string unit, int[] cellWidth, uint decimalCount)
            : base(name, description, bounds)
        {
            mUnit = unit;
            mAutoCellWidth = cellWidth;
            mDecimalCount = decimalCount;
            // The value font is derived from the caption font after its size is set to 10.
            mCFont.Size = 10;
            mDFont = mCFont;

            mAlarmHighEnabled = false;
            mAlarmLowEnabled = false;
        }

        /// <summary>
        /// Creates a new instance of the Object
        /// </summary>
        /// <param name="name">Name of the instance</param>
        /// <param name="description">Description of the instance (optional)</param>
        /// <param name="bounds">Physical Width and Height of the instance in Pixel</param>
        /// <param name="unit">Physical Unit of the instance</param>
        /// <param name="cellWidth">Cell width(Spalte) of the instance</param>
        /// <param name="decimalCount">Count of decimals (nachkommastellen) of the instance</param>
        /// <param name="lowerLimit">Lower Limit of the value</param>
        /// <param name="upperLimit">Upper Limit of the value</param>
        public MeasurementChannelElement(string name, string description, Rectangle bounds, string unit, int[] cellWidth,
            uint decimalCount, double lowerLimit, double upperLimit)
            : this(name, description, bounds, unit, cellWidth, decimalCount)
        {
            mAlarmLow = lowerLimit;
            mAlarmHigh = upperLimit;
        }

        /// <summary>
        /// Maximum and Minimum keep the base behaviour but are hidden from the property grid
        /// through Browsable(false).
        /// </summary>
        [Browsable(false)]
        public override double Maximum
        {
            get { return base.Maximum; }
            set { base.Maximum = value; }
        }

        [Browsable(false)]
        public override double Minimum
        {
            get { return base.Minimum; }
            set { base.Minimum = value; }
        }

        /// <summary>
        /// The default of false matches what every constructor assigns, so the property grid and
        /// XmlSerializer treat a disabled alarm as the default value.
        /// </summary>
        [DefaultValue(false)]
        public override bool AlarmHighEnabled
        {
            get { return base.AlarmHighEnabled; }
            set { base.AlarmHighEnabled = value; }
        }

        [DefaultValue(false)]
        public override bool AlarmLowEnabled
        {
            get { return base.AlarmLowEnabled; }
            set { base.AlarmLowEnabled = value; }
        }

        /// <summary>
        /// Get drag drop support types
        /// </summary>
        /// <returns></returns>
        public override DragType[] getSupportedDragDropTypes()
        {
            // The shared static array is returned, so changes made by a caller would affect all
            // instances.
            return MeasurementChannelElement.mSupportedTypes;
        }

        /// <summary>
        /// Delete message name
        /// </summary>
        /// <returns></returns>
        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuVMeasLabel + " (" + Name + ")";
        }

        #region IDependingOnUnitChange Members

        /// <summary>
        /// Adjust dependent unit
        /// </summary>
        /// <param name="sourceElement"></param>
        /// <param name="newUnit"></param>
        /// <param name="cmdList"></param>
        void IDependingOnUnitChange.AdjustDependentUnits(BoxElement sourceElement, string newUnit, IList<ICmd> cmdList)
        {
            // The unit is not changed here. A value-change command for the Unit property is added
            // to cmdList, holding the current and the new unit.
            cmdList.Add(new CmdValueChanged(this, "Unit", Unit, newUnit));
        }

        #endregion

        /// <inheritdoc/>
        public override void setPropsToLinkedElement(BoxElement element)
        {
            // If the element is not a MeasuredSource, or its Unit is null, the unit becomes an
            // empty string.
            Unit = (element as MeasuredSource)?.Unit ?? String.Empty; // Unit is always synchronized between measured source and measurement element label
        }

        /// <inheritdoc/>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.muv_element_02_16x16;
        }

        /// <inheritdoc/>
        public override Size getInitialSize()
        {
            return MeasurementElement.DefaultCtrlSize; // differs from base implementation
        }

        /// <inheritdoc/>
        private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
        {
            // Imported elements keep their stored decimal count and unit. The base method still
            // runs in every case.
            if (!IsImport)
            {
                var channelType = linkedElement as RaceCon.Model.Signals.IDragDropChannelType;
                // Pasted elements keep their own format, so only a fresh link copies the channel's
                // decimal count and unit.
                if (channelType != null && action != LinkAction.Pasted)
                {
                    mDecimalCount = channelType.getFormatValueDecimalCount();
                    mUnit = channelType.Unit;
                }
            }
            base.setPropsFromNewLink(linkedElement, action);
        }

        /// <inheritdoc/>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool changes = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // This upgrade applies only to projects last written at or before
            // BoxElement.mRCVersion1_7_0_18. Later projects are returned with only the base
            // changes.
            if (versionLastWritten <= BoxElement.mRCVersion1_7_0_18)
            {
                // A unit equal to the configured default unit string is cleared, so the element
                // shows no unit.
                if (mUnit == RcSettings.Default.strDefUnitDefault)
                {
                    mUnit = String.Empty;
                }

                FontStyle style = new FontStyle();
                style = System.Drawing.FontStyle.Regular;
                // Example: with bold set and Kursiv not set, the style becomes Regular | Bold,
                // which is Bold.
                if (mDataFontBold) { style |= FontStyle.Bold; }
                if (mDataFontKursiv) { style |= FontStyle.Italic; }

                // The new data font keeps the legacy font name and style but uses a fixed size of
                // 9.75. The legacy fields are then reset to their declared defaults, so later
                // saves match the DefaultValue attributes.
                this.mDFont = new FontSerializer(mDataFontName, style, 9.75F);
                mDataFontName = "Arial";
                mDataFontSize = 12f;
                mDataFontBold = mDataFontKursiv = false;

                // Both checks index 0 and 1, so mAutoCellWidth must hold at least two entries. A
                // zero width becomes 100 for the first column and 40 for the second.
                if (mAutoCellWidth[0] == 0)
                {
                    mAutoCellWidth[0] = 100;
                }

                if (mAutoCellWidth[1] == 0)
                {
                    mAutoCellWidth[1] = 40;
                }

                // The result is marked as changed whenever the upgrade ran, even if no value
                // actually differed.
                changes = true;
            }

            return changes;
        }

        private bool mDataFontBold;
        private bool mDataFontKursiv;
        /// <summary>
        /// Defaults to right-aligned values and to units placed middle-left, matching the
        /// DefaultValue attributes on their properties.
        /// </summary>
        private HorizontalAlignment mTextAlignment = HorizontalAlignment.Right;
        private ContentAlignment mUnitAlignment = ContentAlignment.MiddleLeft;
        private MeasurementElement.FontSerializer mDFont = new FontSerializer("Arial", FontStyle.Regular, 12);

        [Filter]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
        [Category("Alignments"), DisplayName("Description"), Description("Modify the text alignment of the description.")]
        public ContentAlignment DescriptionTextAlignment
        {
            // This has no storage of its own. It reads and writes the inherited TextAlign.
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        [Filter]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Editor(typeof(System.Drawing.Design.ContentAlignmentEditor), typeof(UITypeEditor))]
        [Category("Alignments"), DisplayName("Unit"), Description("Modify the text alignment of the unit.")]
        public ContentAlignment UnitTextAlignment
        {
            get { return mUnitAlignment; }
            // Goes through SetValue, unlike the DataFont setters below, which assign their fields
            // directly.
            set { this.SetValue(ref mUnitAlignment, value); }
        }

        [Filter]
        [DefaultValue(HorizontalAlignment.Right)]
        [Category("Alignments"), DisplayName("Value"), Description("Modify the text alignment of the value.")]
        public HorizontalAlignment TextAlignment
        {
            get { return mTextAlignment; }
            set { this.SetValue(ref mTextAlignment, value); }
        }

        // Data properties

        [Browsable(false)]
        public MeasurementElement.FontSerializer DFont
        {
            // This is the serialized form of the value font. Font is ignored by XML serialization
            // and reads and writes through this property.
            get { return mDFont; }
            set { mDFont = value; }
        }

        [XmlIgnore] // Serialized instead
        [Filter]
        [Category("Fonts"), DisplayName("Data"), Description("The font used for the data text of the control.")]
        [TypeConverter(typeof(MeasurementElement.FontTypeConverter))]
        public System.Drawing.Font Font
        {
            // A new Font is built from mDFont on every read.
            get { return new Font(mDFont.Name, mDFont.Size, mDFont.Style); }
            // The assigned Font is converted into a FontSerializer, so the value must not be null
            // because its Name is read.
            set { this.SetValue(ref mDFont, new MeasurementElement.FontSerializer(value.Name, value.Style, value.Size)); }
        }

        /// <summary>
        /// The legacy font name is read only by the project-load upgrade, which sets it back to
        /// "Arial" afterwards.
        /// </summary>
        private string mDataFontName = "Arial";
        [Browsable(false)]
        [DefaultValue("Arial")]
        public string DataFontName
        {
            get { return mDataFontName; }
            set { mDataFontName = value; }
        }

        /// <summary>
        /// The legacy font size is never read in this class. The upgrade only resets it to 12.
        /// </summary>
        private float mDataFontSize = 12;
        [Browsable(false)]
        [DefaultValue(12f)]
        public float DataFontSize
        {
            get { return mDataFontSize; }
            set { mDataFontSize = value; }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public bool DataFontBold
        {
            get { return mDataFontBold; }
            set { mDataFontBold = value; }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public bool DataFontKursiv
        {
            get { return mDataFontKursiv; }
            set { mDataFontKursiv = value; }
        }

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for this element type produces the result.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
