using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using App.Properties;
using NORREFEN.Ixdalin.Controls;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Represents an image to display in the configuration.
    /// </summary>
    public sealed class MeasurementImageElement : MeasurementElementTitled
    {

        #region Fields
        
        /// <summary>
        /// Static picture element. It cannot be linked to a signal, and its pixels are loaded
        /// lazily from Images under the box's expanded files path.
        /// </summary>
        private NSCSizeMode mSizeMode = NSCSizeMode.StretchImage;
        private string mFileName = string.Empty;
        /// <summary>
        /// Cache of the loaded picture. It is disposed and cleared whenever FileName changes, so
        /// the next Image read loads the new file.
        /// </summary>
        private NSCImage image;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementImageElement"/> class.
        /// </summary>
        public MeasurementImageElement()
        {
            mName           = "Image";
            mTitle          = this.mName;
            mBoundsPixel    = new Rectangle(Point.Empty, getInitialSize());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementImageElement"/> class.
        /// </summary>
        /// <param name="name">The name of the image element.</param>
        public MeasurementImageElement(string name)
        {
            // Unlike the parameterless constructor, this one sets no bounds. The base class
            // default applies unless the caller assigns bounds.
            mName = name;
            mTitle = this.mName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <remarks>
        /// Use the method <cref name="GetImageFilePath"/> to get the full path.
        /// </remarks>
        [Browsable(false)]
        public string FileName
        {
            get
            {
                return this.mFileName;

            }
            set
            {
                // Only drops the cache for a different name. Assigning the same name keeps the
                // loaded picture.
                if ( !string.Equals( mFileName, value ) )
                {
                    this.image?.Dispose();
                    this.image = null;
                }

                SetValue(ref mFileName, value);
            }
        }

        /// <summary>
        /// Gets or sets the image or <code>null</code> if the <see cref="FileName"/> is not defined.
        /// </summary>
        /// <remarks>
        /// Accessing this member requires reading from the file and is quite expensive.
        /// To many asseses to this property could cause performance issues.
        /// </remarks>
        [XmlIgnore]
        [Browsable(false)]
        public NSCImage Image
        {
            get
            {
                string filePath = this.GetImageFilePath();
                // A missing file, or an empty path when no file name is set, yields null and
                // clears nothing. The cache is left untouched.
                if ( !File.Exists( filePath ) )
                {
                    return null;
                }
                // Loads only when there is no cache, or when the cached wrapper holds no picture.
                // Otherwise it reuses the cache.
                if ( this.image?.Image == null )
                {
                    this.image = new NSCImage( ImageFromFile( filePath ), Path.GetFileName( filePath ) );
                }

                return this.image;
            }
            set
            {
                // The picture is kept by its file name under Images in the box's expanded files;
                // one that is not there yet is saved there.
                FileName = value == null ? string.Empty : Path.GetFileName( value.FileName );
                string filePath = this.GetImageFilePath();
                if ( value?.Image != null && filePath.Length > 0 && !File.Exists( filePath ) )
                {
                    Directory.CreateDirectory( Path.GetDirectoryName( filePath ) );
                    value.Image.Save( filePath );
                }
                this.image = value;
            }
        }

        /// <summary>
        /// Gets or sets the size mode.
        /// </summary>
        [DefaultValue(NSCSizeMode.StretchImage)]
        [Category("Appearance ")]
        [DisplayName("Size mode")]
        [Description("Select the size mode of the image.")]
        [Filter]
        public NSCSizeMode SizeMode
        {
            get { return this.mSizeMode; }
            set { this.SetValue( ref this.mSizeMode, value ); }
        }

        /// <summary>
        /// Gets or sets the image title.
        /// </summary>
        public override string Title
        {
            get => base.Title;
            set
            {
                base.Title = value;
                // While loading from XML the stored name is kept. Outside of loading, the name
                // follows the title after GetValidName checks it against the parent.
                if (!IsDeserializing)
                {
                    string m_Name = GetValidName(value, this.Parent);// validate the name and update the member name.
                    SetValue(ref mName, m_Name);
                }
            }
        }

        /// <summary>
        /// Ignored for images.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool FontAutoSize
        {
            get => false; 
            set { }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <remarks>
        /// This field is currently not used in the application.
        /// </remarks>
        [Browsable(false)]
        public override string Description
        {
            get => base.Description;
            set => base.Description = value;
        }

        /// <summary>
        /// Gets or sets the linked element.
        /// </summary>
        /// <remarks>
        /// Images cannot be linked with signals
        /// </remarks>
        [XmlIgnore]
        [Browsable(false)]
        public override IDragDropType LinkedDragDropElement  
        {
            get => null;
            set{}
        }
        #endregion

        #region Methods

        /// <summary>
        /// The millionth publicity message.
        /// </summary>
        /// <returns>name.</returns>
        public override string GetDeleteMessageName()
        {
            return $"{Resources.strMuVImage} ({Name})";
        }

        /// <summary>
        /// Small icon - used when dragging stuff around.
        /// </summary>
        public override Image getImageSmall2D()
        {
            return Resources.picture_16;
        }

        /// <summary>
        /// Load the initial size of the BargraphElement.
        /// Horizontal bargraph is larger than vertical.
        /// </summary>
        /// <returns></returns>
        public override Size getInitialSize()
        {
            // Half the default control width and four times its height. For example, a 100x20
            // default gives 50x80.
            return new Size(MeasurementElement.DefaultCtrlSize.Width >> 1, MeasurementElement.DefaultCtrlSize.Height * 4);
        }

        /// <summary>
        /// Gets a collection of all file names referenced by the control including the original file.
        /// </summary>
        /// <param name="expandedFilesPath">The path where the file should be located.</param>
        /// <returns></returns>
        public override List<string> getReferencedFiles(string expandedFilesPath)
        {
            string filePath = this.GetImageFilePath( expandedFilesPath );
            if ( !File.Exists( filePath ) )
            {
                // A missing image yields null rather than an empty list, so callers must handle
                // null.
                return null;
            }

            List<string> files = new List<string>();
            // The leading backslash marks the path as relative to the expanded files folder, as in
            // \Images\name.
            files.Add( "\\" + this.GetRelativeImageFilePath() );
            return files;
        }

        /// <summary>
        /// Will not adjust the image name.
        /// </summary>
        public override void adjustDependentNames(BoxElement sourceElement, string oldName, string newName)
        {
            // Don't change the image name.
        }

        private static Image ImageFromFile(string path)
        {
            // All bytes are read before decoding, so the file handle is released and the file can
            // be replaced while the picture is shown. The stream wraps a private copy of the
            // bytes.
            byte[] bytes = File.ReadAllBytes( path );
            // The stream is not disposed here: the decoded picture reads from it for its whole life.
            MemoryStream ms = new MemoryStream( bytes );
            return System.Drawing.Image.FromStream(ms);
        }

        private string GetRelativeImageFilePath()
        {
            if (!string.IsNullOrEmpty(this.mFileName))
            {
                return Path.Combine("Images", this.mFileName);
            }
            return string.Empty;
        }

        private string GetImageFilePath()
        {
            if ( !string.IsNullOrEmpty( this.mFileName ) )
            {
                // Uses the expanded files path of the global box. The cast assumes mBox is a Box.
                return GetImageFilePath(((Box)BoxElement.mBox).ExpandedFilesPath);
            }
            return string.Empty;
        }

        private string GetImageFilePath(string expandedFilesPath)
        {
            // Both parts are required. Otherwise the result is an empty string, and File.Exists
            // reports false for it.
            if ( !string.IsNullOrEmpty(this.mFileName) && !string.IsNullOrEmpty(expandedFilesPath) )
            {
                return Path.Combine(expandedFilesPath, GetRelativeImageFilePath());
            }
            return string.Empty;
        }

        #endregion
    }
}
