using RaceCon.GuiLayer;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>Represents a display for any string variable.</summary>
    public sealed class MeasurementStringElement : MeasurementElementTitled
    {
        /// <summary>
        /// Get name of display type.
        /// </summary>
        public new static string getDisplayTypeName() { return App.Properties.Resources.strMuVString; }

        /// <summary>
        /// The cell width defaults to a single cell of 100 pixels.
        /// </summary>
        private int[] mAutoCellWidth = new int[] { 100 };
        private HorizontalAlignment mTextAlignment = HorizontalAlignment.Right;
        private MeasurementElement.FontSerializer mDFont = new MeasurementElement.FontSerializer("Arial", FontStyle.Regular, 12f);
        /// <summary>
        /// Only string variables can be dropped on this element.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = new DragType[] { DragType.String };

        /// <summary>Public constructor</summary>
        public MeasurementStringElement()
        {
            // init base members
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
        }

        /// <summary>Public constructor</summary>
        public MeasurementStringElement(string name) : this()
        {
            // init base members
            mName = mTitle = name;
        }

        /// <summary>
        /// Return name used for GUI dialogs.
        /// </summary>
        /// <returns></returns>
        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuVString + " (" + this.Name + ")";
        }

        /// <summary>
        /// Protected Override of Method to get supported drag drop types.
        /// </summary>
        /// <returns>array of drag drop types</returns>
        public override DragType[] getSupportedDragDropTypes() { return mSupportedTypes; }

        /// <summary>
        /// Return an image that symbolizes a Measurement Element of this Type
        /// </summary>
        /// <returns>Image image of this element</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.muv_element_02_16x16;
        }

        /// <summary>
        /// Get initial size to create new measurement element and be optically pleasing.
        /// </summary>
        /// <returns>Initial size</returns>
        public override Size getInitialSize()
        {
            return DefaultCtrlSize;
        }

        #region GUI
        /// <summary>Modify the text alignment of the description.</summary>
        [Filter]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
        [Category("Appearance "), DisplayName("Description alignment")]
        [Description("Modify the text alignment of the description.")]
        public ContentAlignment DescriptionTextAlignment { get { return TextAlign; } set { TextAlign = value; } }

        /// <summary>
        /// Modify the text alignment of the value.
        /// </summary>
        [Filter]
        [DefaultValue(HorizontalAlignment.Right)]
        [Category("Appearance "), DisplayName("Value alignment")]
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

        /// <summary>
        /// The font used for the data text of the control
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Filter]
        [Description("The font used for the data text of the control.")]
        [Category("Appearance "), DisplayName("Data Font")] 
        [TypeConverter(typeof(MeasurementElement.FontTypeConverter))]
        public Font Font
        {
            set
            {
                // Setting the font replaces the whole serializer through SetValue, so the change
                // is recorded; a null font throws here.
                SetValue(ref mDFont, new MeasurementElement.FontSerializer(value.Name, value.Style, value.Size), false);
            }
            get
            {
                // A new Font object is created on every read, so the caller must dispose it.
                return new Font(mDFont.Name, mDFont.Size, mDFont.Style);
            }
        }

        /// <summary>
        /// Width of measurement ValueCells in pixel
        /// </summary>
        [Browsable(false)]
        public int[] AutoCellWidth { get { return mAutoCellWidth; } set { SetValue(ref mAutoCellWidth, value, false); } }
        #endregion GUI

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
