using NORREFEN.Ixdalin.Controls;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Numeric element to display a simple value without min/max columns.
    /// </summary>
    public sealed class MeasurementNumericElement : MeasurementElementMinMax
    {
        /// <summary>
        /// Get name of display type.
        /// </summary>
        public new static string getDisplayTypeName() { return App.Properties.Resources.strDisplayTypeMeasNumeric; }

        // Attributes
        #region ATTRIBUTES
        /// <summary>
        /// Number of segments.
        /// If the value <see cref="mDecimalPlaces"/>&gt;0, the value of <see cref="mNumberOfSegments"/> must be higher than zero, too.
        /// </summary>
        private uint mNumberOfSegments = 6;
        /// <summary>
        /// Decimal places.
        /// </summary>
        private uint mDecimalPlaces = 1;
        /// <summary>
        /// Alignment, color scheme and segment shape are written back through SetValue, and each
        /// default matches its DefaultValue attribute below so that an unchanged value is not
        /// written to the project file.
        /// </summary>
        private HorizontalAlignment mTextAlignment = HorizontalAlignment.Right;
        private ColorSchemes mColorScheme = ColorSchemes.Yellow;
        private SegmentShapes mSegmentShape = SegmentShapes.Trapeze;
        /// <summary>
        /// Only channels can be dropped on this readout, and the array is shared by all instances,
        /// so callers must not modify it.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = new DragType[] { DragType.Channel };
        #endregion //ATTRIBUTES

        /// <summary>
        /// Public constructor.
        /// </summary>
        public MeasurementNumericElement()
        {
            // init base members
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
            // The title is shown by default and the alarms are switched off, which keeps a new
            // readout a plain number until the user turns the limits on.
            mTitleVisible = true;

            // Disable limits
            mAlarmHighEnabled = mAlarmLowEnabled = false;
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public MeasurementNumericElement(string name) : this()
        {
            // init base members
            mName = mTitle = name;
        }

        #region PROPERTIES
        /// <summary>Foreground color; not browsable for this element.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override Color ForeColor
        {
            get
            {
                // The color overrides only hide the base property from the property grid and from
                // XML; reading and writing still go to the base.
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        /// <summary>Background color; not browsable for this element.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        /// <summary>Maximum value; not browsable for this element.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override double Maximum
        {
            get
            {
                // Minimum and Maximum are hidden and not serialized because this readout shows no
                // min/max columns, but reads and writes still go to the base.
                return base.Maximum;
            }
            set
            {
                base.Maximum = value;
            }
        }
        /// <summary>Minimum value; not browsable for this element.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override double Minimum
        {
            get
            {
                return base.Minimum;
            }
            set
            {
                base.Minimum = value;
            }
        }

        /// <summary>Alarm is enabled.</summary>
        [DefaultValue(false)]
        public override bool AlarmHighEnabled
        {
            get
            {
                // This override only changes the serialization default to false, matching the
                // constructor, so a disabled alarm is not written out.
                return base.AlarmHighEnabled;
            }
            set
            {
                base.AlarmHighEnabled = value;
            }
        }

        /// <summary>Alarm is enabled.</summary>
        [DefaultValue(false)]
        public override bool AlarmLowEnabled
        {
            get
            {
                return base.AlarmLowEnabled;
            }
            set
            {
                base.AlarmLowEnabled = value;
            }
        }
        #endregion PROPERTIES



        // Methods
        #region METHODS
        /// <summary>
        /// Protected Override of Method to get supported drag drop types.
        /// </summary>
        /// <returns>array of drag drop types</returns>
        public override DragType[] getSupportedDragDropTypes() { return mSupportedTypes; }
        /// <summary>
        /// Return an image that symbolizes a Measurement Element of this Type.
        /// </summary>
        /// <returns>Image image of this element.</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.numeric_indicator_16;
        }
        /// <summary>
        /// Return name used for GUI dialogs.
        /// </summary>
        /// <returns></returns>
        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuVNumGauge + " (" + this.Name + ")";
        }
        /// <summary>
        /// Get initial size to create new measurement element and be optically pleasing.
        /// </summary>
        /// <returns>Initial size.</returns>
        public override Size getInitialSize()
        {
            // The width follows the shared default control size and only the height is fixed, at
            // 80 pixels.
            return new Size(DefaultCtrlSize.Width, 80);
        }
        /// <summary>
        /// Updates the properties of this element based on the linked variable.
        /// <para/>
        /// This method is used to update the element's properties when a new variable is linked to it.
        /// <para/>
        /// The method should not modify the <see cref="mNeedsUpdateFromLinkedElement"/> property, as it has already been set to true before this method is called.
        /// </summary>
        /// <param name="linkedElement">The variable that was linked to this element.</param>
        /// <param name="action">The action that was performed to link the variable.</param>
        private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
        {
            // During import the digit settings already come from the imported data and are not
            // taken from the link.
            if (!IsImport)
            {
                // A pasted element keeps its own copied digit settings, and only a fresh channel
                // link takes the channel's format.
                if (linkedElement is IDragDropChannelType AsChannel && action != LinkAction.Pasted)
                {
                    // A channel formatted with a length of 6 and 1 decimal gives 6 segments with 1
                    // of them after the point, which keeps the rule that decimals need a nonzero
                    // segment count.
                    mDecimalPlaces = AsChannel.getFormatValueDecimalCount();
                    mNumberOfSegments = AsChannel.getFormatValueLength();
                }
            }
            // The base update runs after the digit fields are set, whether or not the link was a
            // channel.
            base.setPropsFromNewLink(linkedElement, action);
        }

        #endregion METHODS

        #region GUI
        /// <summary>Modify the text alignment of the value.</summary>
        [Filter]
        [DefaultValue(HorizontalAlignment.Right)]
        [Category("Appearance "), DisplayName("Value alignment")]
        [Description("Modify the text alignment of the value.")]
        public HorizontalAlignment TextAlignment
        {
            get { return mTextAlignment; }
            set { SetValue(ref mTextAlignment, value, false); }
        }

        /// <summary>Modify the color scheme.</summary>
        [Filter]
        [DefaultValue(ColorSchemes.Yellow)]
        [Category("Appearance "), DisplayName("Color scheme")]
        [Description("Modify the color scheme.")]
        public ColorSchemes ColorScheme
        {
            get { return mColorScheme; }
            set { SetValue(ref mColorScheme, value, false); }
        }

        /// <summary>Modify the value shape.</summary>
        [Filter]
        [DefaultValue(SegmentShapes.Trapeze)]
        [Category("Appearance "), DisplayName("Segment shape")]
        [Description("Modify the value shape.")]
        public SegmentShapes SegmentShape
        {
            get { return mSegmentShape; }
            set { SetValue(ref mSegmentShape, value, false); }
        }

        /// <summary>Specifies the number of digits that will be shown, including decimals.</summary>
        [Filter]
        [Category("Data "), Description("The number of digits that will be shown, including decimals.")]
        [DefaultValue(6)]
        [XmlElement("Digits")]
        public uint NumberOfSegments
        {
            get { return mNumberOfSegments; }
            // The segment count includes the decimal digits, and it is stored as "Digits" and
            // "Decimals" in the project XML.
            set { SetValue(ref mNumberOfSegments, value, false); }
        }

        /// <summary>
        /// The number of decimals that will be shown.<para/>
        /// If the value property is higher than zero, the value of <see cref="NumberOfSegments"/> must be higher than zero, too.
        /// </summary>
        [Filter]
        [DisplayName("Decimal places"), Category("Data ")]
        [Description("The number of decimals that will be shown.")]
        [DefaultValue(1)]
        [XmlElement("Decimals")]
        public uint DecimalPlaces
        {
            get { return mDecimalPlaces; }
            set { SetValue(ref mDecimalPlaces, value, false); }
        }
        #endregion GUI
    }
}
