/*
 * Displays a row or grid of bit LEDs whose bit count follows the linked channel's data type and
 * whose per-bit descriptions are kept in an array of the same length. Linking a channel runs
 * UpdateBitLength, which picks 8, 16, 32 or 64 bits; synchronizeErrorDescriptions then pads or
 * trims mBitDescriptionsArr to match, and setting BitCount takes the same resize path. Colors are
 * stored as ARGB ints for XML and shown as Color properties in the property grid. On load,
 * checkProjectLoadState moves descriptions that were read into the old ErrorDescriptions list into
 * the array and clears the list.
 */
using NORREFEN.Ixdalin.Controls;
using App.Properties;
using RaceCon.A2L;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Object for the bit field element.
    /// </summary>
    [XmlType("MeasurementDiagnosticSimpleElement")]
    public sealed class MeasurementBitElement : MeasurementElementTitled
    {
        /// <summary>Structure for storing the error bit description.</summary>
        public struct ErrorBitDescription
        {
            /// <summary>
            /// Description text in the old list format; checkProjectLoadState reads it when it
            /// converts the list into BitDescription objects.
            /// </summary>
            private string mErrorDescription;
            /// <summary>The error description.</summary>
            public string ErrorDescription
            {
                get { return this.mErrorDescription; }
                set { this.mErrorDescription = value; }
            }
            private bool mUsed;
            /// <summary>Flag if bit is used.</summary>
            public bool Used
            {
                get { return this.mUsed; }
                set { this.mUsed = value; }
            }
        }
        /// <summary>Serializes the error description.</summary>
        public sealed class ErrorBitDescriptionListType : List<ErrorBitDescription>
        {
        }
        /// <summary>
        /// Serializable form of the data font; the Font getter builds a new Font from it, so it
        /// must be set before Font is read.
        /// </summary>
        private MeasurementElement.FontSerializer mDFont;
        private Orientation mOrientation;
        /// <summary>
        /// Number of bits shown, and the length that synchronizeErrorDescriptions gives
        /// mBitDescriptionsArr.
        /// </summary>
        private byte mBitCount;
        private byte mBitPerRow;
        private bool mShowAllBits;
        /// <summary>
        /// Filled only by deserialization of old files; checkProjectLoadState converts it and sets
        /// it back to null.
        /// </summary>
        private ErrorBitDescriptionListType mErrorBitDescriptionList;
        private bool mDefaultOnValue;
        /// <summary>
        /// Colors are held as ARGB ints so the *ARGB properties can serialize them; the Color
        /// properties convert on each access.
        /// </summary>
        private int mColorOff;
        private int mColorOffAgain;
        private int mColorOn;
        private int mNoDescriptionColor;
        private int mDescriptionColor;
        private int mGlowAlpha;
        /// <summary>
        /// One description per bit, with the array index equal to the bit number; null until it is
        /// first sized or deserialized.
        /// </summary>
        private BitDescription[] mBitDescriptionsArr;
        /// <summary>
        /// Shared static array: every instance returns this same array, so callers must not change
        /// it.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = { DragType.Channel };

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public MeasurementBitElement()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        public MeasurementBitElement(string name)
            : this()
        {
            // The name is used for both the name and the title.
            this.mName = this.mTitle = name;
        }

        /// <inheritdoc />
        [XmlIgnore]
        [Browsable(false)]
        public override bool FontAutoSize
        {
            get { return base.FontAutoSize; }
            set { base.FontAutoSize = value; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        [Browsable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        [Browsable(false)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>Returns a string representing the type.</summary>
        /// <returns>The display type as a string.</returns>
        public static new string getDisplayTypeName()
        {
            return Resources.strMuVBitLED;
        }

        /// <summary>
        /// Gets the name of this element to be used in the delete dialog.
        /// </summary>
        /// <returns>Name of element.</returns>
        public override string GetDeleteMessageName()
        {
            return Resources.strMuVBitLED + " (" + Name + ")";
        }

        /// <inheritdoc />
        public override bool SupportsConfigurationWizard
        {
            get { return true; }
        }

        /// <summary>
        /// This method returns all supported drag drop types for this element.
        /// </summary>
        /// <returns>All supported drag drop types.</returns>
        public override DragType[] getSupportedDragDropTypes()
        {
            return mSupportedTypes;
        }

        /// <inheritdoc />
        public override Image getImageSmall2D() => Resources.fehlerbit_element_16x16;

        /// <inheritdoc />
        public override Size getInitialSize()
        {
            // Width comes from the default control size; the height is fixed at 45 pixels.
            return new Size(MeasurementElement.DefaultCtrlSize.Width, 45);
        }

        /// <summary>
        ///   Sets the properties from a new linked element.
        /// </summary>
        /// <param name="linkedElement">New linked element.</param>
        /// <param name="action"></param>
        private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
        {
            // During import the bit count is not derived from the link, and only channel links
            // affect it.
            if (!IsImport && linkedElement is IDragDropChannelType ddc)
            {
                // A pasted element keeps its own bit count and descriptions instead of taking them
                // from the channel.
                if (action != LinkAction.Pasted)
                {
                    UpdateBitLength(ddc);
                }
            }

            // The base handling runs after the bit count has been updated.
            base.setPropsFromNewLink(linkedElement, action);
        }

        /// <inheritdoc />
        public override void setPropsToLinkedElement(BoxElement element)
        {
            base.setPropsToLinkedElement(element);
            // The bit count is derived again only when the new linked element is a channel.
            if (element is IDragDropChannelType ddc)
            {
                UpdateBitLength(ddc);
            }
        }

        /// <inheritdoc />
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Converts only files written before mRCVersion1_7_0_18 that actually carried the old
            // description list.
            if (versionLastWritten < mRCVersion1_7_0_18 && mErrorBitDescriptionList != null)
            {
                // The new array takes its length from the list, not from mBitCount; no resize
                // happens here.
                mBitDescriptionsArr = new BitDescription[mErrorBitDescriptionList.Count];
                for (var i = 0; i < mErrorBitDescriptionList.Count; i++)
                {
                    var desc = mErrorBitDescriptionList[i];
                    mBitDescriptionsArr[i] = new BitDescription(desc.ErrorDescription, desc.Used);
                }

                // Clearing the list stops a second conversion, and returning true tells the caller
                // that loading changed the element.
                mErrorBitDescriptionList = null;
                result = true;
            }

            return result;
        }

        #region Properties
        /// <summary/>
        [Browsable(false)]
        [DefaultValue(-9728477)]
        public int ColorOffARGB
        {
            // Hidden from the grid; these int properties carry the colors through XML, while the
            // Color properties below edit them.
            get { return mColorOff; }
            set { mColorOff = value; }
        }

        /// <summary/>
        [Browsable(false)]
        [DefaultValue(-10496)]
        public int ColorOffAgainARGB
        {
            get { return mColorOffAgain; }
            set { mColorOffAgain = value; }
        }

        /// <summary/>
        [Browsable(false)]
        [DefaultValue(-65536)]
        public int ColorOnARGB
        {
            get { return mColorOn; }
            set { mColorOn = value; }
        }

        /// <summary/>
        [Browsable(false)]
        [DefaultValue(-16777216)]
        public int DescriptionColorARGB
        {
            get { return mDescriptionColor; }
            set { mDescriptionColor = value; }
        }

        /// <summary/>
        [Browsable(false), DefaultValue(-5658199)]
        public int NoDescriptionColorARGB
        {
            get { return mNoDescriptionColor; }
            set { mNoDescriptionColor = value; }
        }

        /// <summary>Led color when LED off.</summary>
        [XmlIgnore]
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [Category("Colors")]
        public Color ColorOff
        {
            get { return Color.FromArgb(mColorOff); }
            set
            {
                // Stores the ARGB int in the same field that ColorOffARGB serializes.
                this.SetValue(ref mColorOff, value.ToArgb());
            }
        }

        /// <summary>The default noValue-Color.</summary>
        [XmlIgnore]
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [Category("Colors")]
        public Color ColorOffAgain
        {
            get { return Color.FromArgb(mColorOffAgain); }
            set
            {
                this.SetValue(ref mColorOffAgain, value.ToArgb());
            }
        }

        /// <summary>Led color when LED on.</summary>
        [XmlIgnore]
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [Category("Colors")]
        public Color ColorOn
        {
            get { return Color.FromArgb(mColorOn); }
            set
            {
                this.SetValue(ref mColorOn, value.ToArgb());
            }
        }

        /// <summary>Default Description Color.</summary>
        [XmlIgnore]
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [Category("Colors")]
        public Color DescriptionColor
        {
            get { return Color.FromArgb(mDescriptionColor); }
            set
            {
                this.SetValue(ref mDescriptionColor, value.ToArgb());
            }
        }

        /// <summary>Default Description Color.</summary>
        [XmlIgnore]
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [Category("Colors")]
        public Color NoDescriptionColor
        {
            get { return Color.FromArgb(mNoDescriptionColor); }
            set
            {
                this.SetValue(ref mNoDescriptionColor, value.ToArgb());
            }
        }

        /// <summary>The font used for the data text of the control.</summary>
        [Browsable(false)]
        public MeasurementElement.FontSerializer DFont
        {
            get { return mDFont; }
            set
            {
                mDFont = value;
            }
        }

        /// <summary>The font used for the data text of the control.</summary>
        [XmlIgnore]
        [Filter]
        [Description("The font used for the data text of the control.")]
        [Category("Appearance ")]
        [DisplayName("Data Font")]
        [TypeConverter(typeof(MeasurementElement.FontTypeConverter))]
        public new Font Font
        {
            get
            {
                // Each read creates a new Font object from the stored name, size and style.
                return new Font(mDFont.Name, mDFont.Size, mDFont.Style);
            }
            set
            {
                // The FontSerializer constructor takes name, style and size, which is not the
                // order the Font constructor uses.
                this.SetValue(ref mDFont, new MeasurementElement.FontSerializer(value.Name, value.Style, value.Size));
            }
        }

        /// <summary>Whether to show the element's default color when no valid value has been measured.</summary>
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool DefaultOnValue
        {
            get { return mDefaultOnValue; }
            set
            {
                this.SetValue(ref mDefaultOnValue, value);
            }
        }

        /// <summary>Bit.</summary>
        [XmlIgnore]
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [DefaultValue(8)]
        [Category("Appearance ")]
        public byte Bit
        {
            // Forwards to BitCount, so an edit in the grid also resizes the description array.
            get { return this.BitCount; }
            set { this.BitCount = value; }
        }

        /// <summary>BitPerRow.</summary>
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [DefaultValue(8)]
        [Category("Appearance ")]
        public byte BitPerRow
        {
            get { return mBitPerRow; }
            set
            {
                this.SetValue(ref mBitPerRow, value);
            }
        }

        /// <summary>The alpha of the glow effect of the LED.</summary>
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [DefaultValue(50)]
        [Category("Colors")]
        public int GlowAlpha
        {
            get { return mGlowAlpha; }
            set
            {
                this.SetValue(ref mGlowAlpha, value);
            }
        }

        /// <summary>Number of bits.</summary>
        [Browsable(false)]
        public byte BitCount
        {
            get { return mBitCount; }
            set
            {
                this.SetValue(ref mBitCount, value);
                // After the count changes, the description array is grown or trimmed to the new
                // length.
                synchronizeErrorDescriptions();
            }
        }

        /// <summary>Contains the bit descriptions. BitXDescriptions are deserialized in legacy-versions of RaceCon to this array until a file is saved.</summary>
        [Browsable(false)]
        public BitDescription[] BitDescriptionArr
        {
            get { return mBitDescriptionsArr; }
            set { mBitDescriptionsArr = value; }
        }

        /// <summary>Contains the error descriptions.</summary>
        [XmlIgnore]
        [DefaultValue(null)]
        public BitDescriptionCollection BitDescriptions
        {
            get
            {
                // Returns a new collection on each read, so changes made to it do not reach the
                // element unless it is assigned back.
                var result = new BitDescriptionCollection();
                if (mBitDescriptionsArr != null)
                {
                    for (var i = 0; i < mBitDescriptionsArr.Length; i++)
                    {
                        result.Add(mBitDescriptionsArr[i]);
                    }
                }
                return result;
            }
            set
            {
                // The array length follows the collection's count, not mBitCount.
                mBitDescriptionsArr = new BitDescription[value.Count];
                for (var i = 0; i < value.Count; i++)
                {
                    this.mBitDescriptionsArr[i] = value[i];
                }

                // The change notification is skipped while deserializing, so loading does not
                // report edits.
                if (!BoxElement.IsDeserializing)
                {
                    changedBoxElementValue(this);
                }
            }
        }

        /// <summary>Contains the error descriptions.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ErrorBitDescriptionListType ErrorDescriptions
        {
            // Is deserialized to this value, then recalculated in checkProjectLoadState()
            get { return mErrorBitDescriptionList; }
            // Old files deserialize their descriptions here; checkProjectLoadState later moves
            // them into the array.
            set { mErrorBitDescriptionList = value; }
        }

        /// <summary>Orientation of the bit field element.</summary>
        [Filter]
        [DefaultValue(Orientation.Horizontal)]
        [Description("The Orientation of the bit field element.")]
        [Category("Appearance ")]
        public Orientation Orientation
        {
            get { return mOrientation; }
            set
            {
                this.SetValue(ref mOrientation, value);
            }
        }

        /// <summary>Show all bits or only defined bits.</summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ShowAllBits
        {
            get { return mShowAllBits; }
            set
            {
                this.SetValue(ref mShowAllBits, value);
            }
        }

        /// <summary>Starts at 0. Bit Descriptions are shown 0 based because they are stored as a 0 based array</summary>
        [Browsable(false), DefaultValue(true)]
        public bool BitZeroBased { get; set; }
        #endregion

        /// <summary>When BitCount has been changed in the properties, the BitDescription element needs to be resized as well.</summary>
        private void synchronizeErrorDescriptions()
        {
            // A null array is created with placeholders for every bit.
            if (mBitDescriptionsArr == null)
            {
                // A missing array is built with a placeholder for each of the mBitCount bits.
                initErrorDescriptions();
                return;
            }

            if (mBitCount == mBitDescriptionsArr.Length)
            {
                // up-to-date --> nothing to do
                return;
            }

            // Copies the entries into a list so the array can grow or shrink while existing
            // descriptions keep their indices.
            var tempList = new List<BitDescription>(mBitDescriptionsArr);

            // create or delete BitDescriptions
            if (mBitCount > tempList.Count)
            {
                // add missing entries
                for (var i = tempList.Count; i < mBitCount; i++)
                {
                    // Example: going from 8 to 16 bits adds entries 8 through 15, each with the
                    // placeholder text and Used set to true.
                    tempList.Add(new BitDescription(Resources.strNoBitDescription, true));
                }
            }
            else if (mBitCount < tempList.Count)
            {
                // remove entries that are too much
                for (var i = tempList.Count - 1; i >= mBitCount; i--)
                {
                    tempList.RemoveAt(i);
                }
            }
            mBitDescriptionsArr = tempList.ToArray();
        }

        /// <summary>Initialize the ErrorDescription-Collection.</summary>
        private void initErrorDescriptions()
        {
            // A bit count of 0 gives an empty array, not null.
            mBitDescriptionsArr = new BitDescription[mBitCount];
            for (var index = 0; index < mBitCount; index++)
            {
                mBitDescriptionsArr[index] = new BitDescription(Resources.strNoBitDescription, true);
            }
        }

        /// <summary>
        /// Sets the bit count from the channel's data type by writing the field directly, which
        /// bypasses the BitCount setter, then resizes the descriptions explicitly.
        /// </summary>
        private void UpdateBitLength(IDragDropChannelType channel)
        {
            switch (channel.DataType)
            {
                // WORD and SWORD give 16 bits.
                case DataTypes.WORD:
                case DataTypes.SWORD:
                    mBitCount = 16;
                    break;

                case DataTypes.LONG:
                case DataTypes.SLONG:
                // LONG, SLONG and FLOAT32 all give 32 bits.
                case DataTypes.FLOAT32:
                    mBitCount = 32;
                    break;

                // FLOAT64 gives 64 bits.
                case DataTypes.FLOAT64:
                    mBitCount = 64;
                    break;

                // Any other data type falls back to 8 bits.
                default:
                    mBitCount = 8;
                    break;
            }

            // The descriptions are resized here because the field was written directly above.
            synchronizeErrorDescriptions();
        }
    }
}
