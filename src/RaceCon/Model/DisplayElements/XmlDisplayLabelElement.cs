namespace RaceCon.Model.DisplayElements
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using RaceCon.Common;
    using RaceCon.DisplayRenderer;
    using RaceCon.DisplayRenderer.DecoTypes;
    using RaceCon.FileWriter.DDUXMLSupport;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    using CoverageExcludeAttribute = System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute;


    /// <summary>
    /// Element class for label display element.
    /// </summary>
    public sealed class XmlDisplayLabelElement : XmlDisplayChannelSourceElement, ITextFormat
    {
        #region Fields

        private FontSize mFontSize = FontSize.normal;
        private ContentAlignment mAlignment = ContentAlignment.MiddleCenter;

        #endregion

        #region Constructions

        /// <summary>
        /// Creates a new element with the correct bounds depending on the display.
        /// </summary>
        public XmlDisplayLabelElement()
        {
            // Labels default to a small font, while the field initializer and the Font size
            // DefaultValue use normal and small respectively. The constructor therefore decides
            // the starting value.
            mFontSize = FontSize.small;
            mTitle = string.Empty;
            // The label text is stored in mName; the Format property reads and writes the element
            // name.
            mName = "Label";
            mBounds = new Rectangle(Point.Empty, getDefaultSize());
            // The shared default decoration is cloned so that changes to one label do not alter
            // the shared default or other labels.
            mDeco = (DecoType)XmlDisplayAlphaNumericElement.mDefaultDeco.Clone();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the linkable channel.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override Channel LinkedChannel
        {
            get => base.LinkedChannel;
            set => base.LinkedChannel = value;
        }
        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Gets the small image for the document tree navigation.
        /// </summary>
        /// <returns>A small 2D image.</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.LabelElement_16;
        }

        /// <summary>
        /// Gets the image for the 3D document tree navigation.
        /// </summary>
        /// <returns>A small 3D image.</returns>
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.LabelElement_48;
        }

        /// <summary>
        /// Check, if a source element is allowed to dropped into this <see cref="XmlDisplayLabelElement"/>.
        /// </summary>
        /// <param name="effect">Which action is used.</param>
        /// <param name="data">The data object.</param>
        /// <returns>True, if a drop is allowed.</returns>
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // Labels never accept drops, so no channel can be dragged onto them.
            return false;
        }

        /// <summary>
        /// The paint logic for this element.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <param name="linkedChannel">The linked channel reference.</param>
        /// <param name="style">The deco style to paint.</param>
        /// <param name="factor">A scaling factor.</param>
        public override void OnPaint(PaintEventArgs e, Channel linkedChannel, DecoStyleType style, PointF factor)
        {
            // The name is passed in the text position, so the label draws its name as its content.
            Draw.DrawAlphaNum(e, mDeco, mAlignment, mFontSize, toXMLPaintString(mTitle), toXMLPaintString(mName), factor);
        }

        /// <summary>
        /// Retrieves the defaults size of the element.
        /// </summary>
        /// <returns>The default size.</returns>
        public override Size getDefaultSize()
        {
            // The default size always uses display definition index 4, whatever the display type.
            // For example, a 4x4 grid gives 48x16.
            var size = GroupDisplay.mDisplayDefinition[4].sizeGrid;

            return new Size(12 * size.Width, 4 * size.Height);
        }

        /// <summary>
        /// Creates the XML element in the XML display.
        /// </summary>
        /// <param name="displayElementsList">List of the xml display elements</param>
        /// <param name="factor">For scaling from gui display to xmldisplay</param>
        internal override void createInXMLDisplay(List<DDUXMLDisplay.BaseElement> displayElementsList, PointF factor)
        {
            // A label is exported as an always visible alphanumeric field with no channels, no
            // blinking and all times set to 0. Its name is used as the format text.
            var element = new DDUXMLDisplay.AlphaNumeric(getElementId(), DDUXMLDisplay.VisMode.always, mBounds.Location, mBounds.Size, mFontSize, toXMLDisplayString(mTitle), mAlignment, DDUXMLDisplay.DispMode.normal, DDUXMLDisplay.BlinkModes.off, (ushort)0, (ushort)0, (ushort)0, toXMLDisplayString(mName), null, null, mDeco, null, null);
            element.scale(factor);
            displayElementsList.Add(element);
        }
        #endregion  // Overrides

        #region Model Wrapping

        /// <summary>
        /// Gets or sets the text displayed for this element.
        /// </summary>
        /// <value>The format.</value>
        [PrintAttribute("Text")]
        [XmlIgnore]
        [DefaultValue("")]
        [Browsable(false)]
        public string Format
        {
            get => Name;

            // Setting the text renames the element, because both share mName.
            set => SetValue(ref mName, value);
        }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        /// <value>The font size.</value>
        [PrintAttribute("Font size")]
        [XmlAttribute]
        [DefaultValue(FontSize.small)]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        public FontSize FontSize
        {
            get => mFontSize;

            set => SetValue(ref mFontSize, value);
        }

        /// <summary>
        /// Gets or sets the alignment.
        /// </summary>
        /// <value>The alignment.</value>
        [PrintAttribute("Alignment")]
        [XmlAttribute]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        public ContentAlignment Alignment
        {
            get => mAlignment;

            set => SetValue(ref mAlignment, value);
        }
        #endregion // Model Wrapping
        #endregion // Methods
    }
}
