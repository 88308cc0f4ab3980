namespace RaceCon.Model.DisplayElements
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using RaceCon.Common;
    using RaceCon.DisplayRenderer;
    using RaceCon.FileWriter.DDUXMLSupport;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    /// <summary>
    /// A picture on a display page. The image file lies in the Images folder of the project's
    /// expanded files (FileName); with transparency on, every pixel within TransTol of the
    /// TransparentColor is replaced by the page background in the image that is painted and
    /// exported.
    /// </summary>
    public class XmlDisplayPictureElement : XmlDisplayChannelSourceElement
    {
        #region Fields

        private string mImageName;
        private Image mImage;
        private bool mUseTransparency;
        private int mTransparentColor = Color.Magenta.ToArgb();
        private int mTransTol;
        private Image mOnPaintImg;

        #endregion

        public XmlDisplayPictureElement()
        {
            mTitle = string.Empty;
            mName = "Picture";
            mBounds = new Rectangle(Point.Empty, getDefaultSize());
        }

        #region Model Wrapping

        /// <summary>
        /// The picture's name, the file name without extension.
        /// </summary>
        [PrintAttribute("Picture")]
        [XmlAttribute]
        [DefaultValue(null)]
        [Browsable(false)]
        public string ImageName
        {
            get => mImageName;
            set => SetValue(ref mImageName, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        /// <summary>
        /// The image file in the project's Images folder; empty while no picture is chosen.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string FileName => string.IsNullOrEmpty(mImageName) ? string.Empty : mImageName + ".png";

        [XmlIgnore]
        [Browsable(false)]
        public Image Image
        {
            get => mImage;
            set
            {
                if (SetValue(ref mImage, value, DeviceConfigPart.RecordingOrDisplayConfig))
                {
                    RebuildOnPaintImg();
                }
            }
        }

        [PrintAttribute("Use transparency")]
        [XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool UseTransparency
        {
            get => mUseTransparency;
            set
            {
                if (SetValue(ref mUseTransparency, value, DeviceConfigPart.RecordingOrDisplayConfig))
                {
                    RebuildOnPaintImg();
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Color TransparentColor
        {
            get => Color.FromArgb(mTransparentColor);
            set => TransparentColorArgb = value.ToArgb();
        }

        /// <summary>
        /// TransparentColor as the project file stores it.
        /// </summary>
        [XmlAttribute("TransparentColor")]
        [Browsable(false)]
        public int TransparentColorArgb
        {
            get => mTransparentColor;
            set
            {
                if (SetValue(ref mTransparentColor, value, DeviceConfigPart.RecordingOrDisplayConfig))
                {
                    RebuildOnPaintImg();
                }
            }
        }

        /// <summary>
        /// Largest difference per colour channel at which a pixel still counts as the
        /// transparent colour.
        /// </summary>
        [PrintAttribute("Tolerance")]
        [XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int TransTol
        {
            get => mTransTol;
            set
            {
                if (SetValue(ref mTransTol, value, DeviceConfigPart.RecordingOrDisplayConfig))
                {
                    RebuildOnPaintImg();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the image that is painted: a copy of Image whose colour-keyed pixels take the
        /// page background, or Image itself without transparency.
        /// </summary>
        public void RebuildOnPaintImg()
        {
            DiposeImageCache();
            if (mImage == null || !mUseTransparency)
            {
                return;
            }

            var background = getParent<DisplayPage>()?.XmlBackColorGUI ?? Color.Black;
            var key = TransparentColor;
            var bitmap = new Bitmap(mImage);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    var pixel = bitmap.GetPixel(x, y);
                    if (Math.Abs(pixel.R - key.R) <= mTransTol && Math.Abs(pixel.G - key.G) <= mTransTol && Math.Abs(pixel.B - key.B) <= mTransTol)
                    {
                        bitmap.SetPixel(x, y, background);
                    }
                }
            }

            mOnPaintImg = bitmap;
        }

        /// <summary>
        /// Frees the colour-keyed copy of the image; the next paint shows Image until it is
        /// rebuilt.
        /// </summary>
        public void DiposeImageCache()
        {
            mOnPaintImg?.Dispose();
            mOnPaintImg = null;
        }

        private protected Image PaintImage => mOnPaintImg ?? mImage;

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.LabelElement_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.LabelElement_48;
        }

        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // A picture has no channel, so nothing can be dropped onto it; an alarm icon takes its
            // condition channel.
            return isAlarmElement() && base.canDropFromGui(effect, data);
        }

        public override Size getDefaultSize()
        {
            var size = GroupDisplay.mDisplayDefinition[4].sizeGrid;
            return new Size(8 * size.Width, 8 * size.Height);
        }

        public override void OnPaint(PaintEventArgs e, Channel linkedChannel, DecoStyleType style, PointF factor)
        {
            var image = PaintImage;
            if (image != null)
            {
                e.Graphics.DrawImage(image, e.ClipRectangle);
            }
        }

        internal override void createInXMLDisplay(List<DDUXMLDisplay.BaseElement> displayElementsList, PointF factor)
        {
            var element = new DDUXMLDisplay.Picture(getElementId(), DDUXMLDisplay.VisMode.always, mBounds.Location, mBounds.Size, FileName, PaintImage);
            element.scale(factor);
            displayElementsList.Add(element);
        }

        #endregion
    }
}
