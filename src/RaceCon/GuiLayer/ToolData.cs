/*
 * Data model behind a toolbox. Providers expose a ToolDataRoot of named categories, and each
 * category holds items with an icon index, an optional thumbnail and a toolbox item. The types are
 * shaped for XmlSerializer: Name, MayBeEdited and ImageIndex are stored as attributes, the
 * thumbnail as Base64 text, and selection is left out. merge folds the editable items of another
 * root into this one, matching categories by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// provides gui data for additional components such as tooltips or icons to display 
    /// within a toolbox control
    /// </summary>
    public abstract class ToolDataProvider
    {
        /// <summary>
        /// Set by subclasses; the base class never assigns it, so ToolDataRoot returns null until a
        /// subclass does.
        /// </summary>
        protected ToolDataRoot mToolDataRoot;

        public abstract String Name { get; }

        /// <summary>
        /// provides icons and images to display within a toolbox with small icons
        /// </summary>
        /// <returns></returns>
        public abstract Image[] getSmallTypeIcons();

        /// <summary>
        /// provides icons and images to display within a toolbox with large icons
        /// </summary>
        /// <returns></returns>
        public abstract Image[] getLargeTypeIcons();

        public ToolDataRoot ToolDataRoot
        {
            get { return mToolDataRoot; }
        }

        /// <summary>
        /// The licence in use, which decides the tools a provider offers.
        /// </summary>
        protected static Licensing.LicenseProperties LicenseProperties => Common.LicenseVerifier.LicenseProperties;
    }

    [XmlRoot]
    public class ToolDataRoot
    {
        private List<ToolDataCategory> toolDataCategories;

        public List<ToolDataCategory> ToolDataCategories
        {
            get { return toolDataCategories; }
            set { toolDataCategories = value; }
        }

        /// <summary>
        /// Clears Selected on every category and item but leaves Opened as it is. Requires
        /// ToolDataCategories to be non-null.
        /// </summary>
        public void resetSelection()
        {
            for (int i = toolDataCategories.Count - 1; i >= 0; i--)
            {
                ToolDataCategory d = toolDataCategories[i];
                d.Selected = false;
                for (int j = d.ToolDataItems.Count - 1; j >= 0; j--)
                {
                    d.ToolDataItems[j].Selected = false;
                }
            }
        }

        /// <summary>
        /// Only items with MayBeEdited true are copied, and they are added by reference, so both
        /// roots then share the same item objects. A missing category is created with the source
        /// category's name and MayBeEdited flag. Items already in the target are not checked for,
        /// so merging the same source twice adds them twice.
        /// </summary>
        internal void merge(ToolDataRoot source)
        {
            foreach (ToolDataCategory category in source.ToolDataCategories)
            {
                foreach (ToolDataItem tbxItem in category.ToolDataItems)
                {
                    if (tbxItem.MayBeEdited)
                    {
                        ToolDataCategory target = null;
                        foreach (ToolDataCategory tmpCategory in ToolDataCategories)
                        {
                            // Names are compared with ordinal string equality, so names that
                            // differ only in case count as different categories.
                            if (tmpCategory.Name == category.Name)
                            {
                                target = tmpCategory;
                                break;
                            }
                        }
                        if (target == null)
                        {
                            target = new ToolDataCategory(category.Name, category.MayBeEdited);
                            ToolDataCategories.Add(target);
                        }
                        target.ToolDataItems.Add(tbxItem);
                    }
                }
            }
        }
    }

    public abstract class ToolData
    {
        protected string mName;
        protected bool mMayBeEdited;
        private bool mSelected;

        protected ToolData()
        {
        }

        protected ToolData(string name, bool mayBeEdited)
        {
            mName = name;
            mMayBeEdited = mayBeEdited;
        }

        [XmlAttribute]
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        [XmlAttribute]
        public bool MayBeEdited
        {
            get { return mMayBeEdited; }
            set { mMayBeEdited = value; }
        }

        /// <summary>
        /// Selection is UI state only and is not written to XML.
        /// </summary>
        [XmlIgnore]
        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }


        public abstract bool IsCategory();
    }

    public class ToolDataCategory : ToolData
    {
        private bool mOpened;
        /// <summary>
        /// The initializer also covers the parameterless constructor, so ToolDataItems is non-null
        /// whichever constructor runs.
        /// </summary>
        protected List<ToolDataItem> mToolDataItems = new List<ToolDataItem>();

        public ToolDataCategory(string name, bool mayBeEdited)
            : base(name, mayBeEdited)
        {
            mToolDataItems = new List<ToolDataItem>();
        }

        protected ToolDataCategory()
        {
        }

        public override bool IsCategory()
        {
            return true;
        }

        public override string ToString()
        {
            return mName;
        }

        public bool Opened
        {
            get { return mOpened; }
            set { mOpened = value; }
        }

        public List<ToolDataItem> ToolDataItems
        {
            get { return mToolDataItems; }
            set { mToolDataItems = value; }
        }
    }

    public class ToolDataItem : ToolData, IComparable<ToolDataItem>
    {
        protected IToolboxItem mItem;
        protected Image mImage;
        protected int mImageIndex;

        public ToolDataItem(string name, int imageIndex, bool mayBeEdited)
            : base(name, mayBeEdited)
        {
            mImageIndex = imageIndex;
        }

        public ToolDataItem(IToolboxItem item, string name, int imageIndex)
            : this(item, name, imageIndex, null, false)
        {
        }

        public ToolDataItem(IToolboxItem item, string name, int imageIndex, Bitmap screenShot, bool mayBeEdited)
            : base(name, mayBeEdited)
        {
            mItem = item;
            mImageIndex = imageIndex;
            // A thumbnail is kept only when a screenshot is given. Without one, mImage stays null
            // and ImageData serializes as an empty string.
            if (screenShot != null)
            {
                mImage = getThumbnail(screenShot, 128, 64);
            }
        }

        protected ToolDataItem()
        {
        }

        /// <summary>
        /// Scales the image, keeping its aspect ratio, so that whichever side overshoots its target
        /// by more is fitted to that target. With 128x64, a 400x100 image overshoots width by 272
        /// and height by 36, so width is fitted and the result is 128x32. A 200x150 image
        /// overshoots height by 86 and width by 72, so height is fitted and the result is 85x64.
        /// Ties go to width for landscape images and to height otherwise.
        /// </summary>
        private static Image getThumbnail(Image pImage, int pSizeX, int pSizeY)
        {
            //berechnet die Höhe des Bilds anhand der Breitenvorgabe pSizeX
            //Wenn der freie Platz oben und unten jedoch zu knapp wird, wird die Skalierung an der Höhe pSizeY gemacht
            int sizeX;
            int sizeY;
            if (pImage.Width > pImage.Height)
            {
                if (pImage.Height - pSizeY > pImage.Width - pSizeX)
                {
                    sizeY = pSizeY;
                    sizeX = Convert.ToInt32((float)pImage.Width / (float)pImage.Height * pSizeY);
                }
                else
                {
                    sizeX = pSizeX;
                    sizeY = Convert.ToInt32((float)pImage.Height / (float)pImage.Width * pSizeX);
                }
            }
            else
            {
                if (pImage.Width - pSizeX > pImage.Height - pSizeY)
                {
                    sizeX = pSizeX;
                    sizeY = Convert.ToInt32((float)pImage.Height / (float)pImage.Width * pSizeX);
                }
                else
                {
                    sizeY = pSizeY;
                    sizeX = Convert.ToInt32((float)pImage.Width / (float)pImage.Height * pSizeY);
                }
            }

            // The new bitmap is returned to the caller, and the source screenshot is not disposed
            // here.
            Image mimage = new Bitmap(sizeX, sizeY);

            using (Graphics gmimage = Graphics.FromImage(mimage))
            {
                gmimage.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gmimage.DrawImage(pImage, 0, 0, sizeX, sizeY);
            }
            return mimage;
        }

        public int CompareTo(ToolDataItem other)
        {
            // Items sort by name using culture-sensitive string comparison.
            return mName.CompareTo(other.mName);
        }

        public override bool IsCategory()
        {
            return false;
        }

        public override string ToString()
        {
            return mName;
        }

        [XmlIgnore]
        public IToolboxItem Item
        {
            get { return mItem; }
        }

        /// <summary>
        /// Untyped view of the same item. The setter casts, so assigning an object that is not an
        /// IToolboxItem throws InvalidCastException.
        /// </summary>
        public object ItemRaw
        {
            get { return mItem; }
            set { mItem = (IToolboxItem) value; }
        }

        [XmlAttribute]
        public int ImageIndex
        {
            get { return mImageIndex; }
            set { mImageIndex = value; }
        }

        /// <summary>
        /// The thumbnail round-trips as Base64 of its BMP encoding so it can be stored as XML text.
        /// A null or empty value leaves the current image unchanged.
        /// </summary>
        public string ImageData
        {
            get
            {
                if (mImage == null)
                {
                    return string.Empty;
                }
                MemoryStream ms = new MemoryStream();
                mImage.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return Convert.ToBase64String(ms.ToArray());
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    MemoryStream ms = new MemoryStream(Convert.FromBase64String(value));
                    mImage = Image.FromStream(ms);
                }
            }
        }

        public Image getImage()
        {
            return mImage;
        }

        /// <summary>
        /// Icon and title are properties of the ToolTip itself and are shared by every control it
        /// serves, so each call overwrites them for all of those controls. When the item supplies
        /// no title, a resource string chosen by MayBeEdited labels the item as customer-defined or
        /// built-in.
        /// </summary>
        public void setTooltip(Control control, ToolTip toolTip)
        {
            toolTip.ToolTipIcon = mItem.getToolTipIcon();
            string tltiptitle = mItem.getToolTipTitle();
            if (!string.IsNullOrEmpty(tltiptitle))
            {
                toolTip.ToolTipTitle = tltiptitle;
            }
            else
            {
                toolTip.ToolTipTitle = mMayBeEdited
                                           ? App.Properties.Resources.strCustomerDefinedTbxElement
                                           : App.Properties.Resources.strBuiltInTbxElement;
            }
            toolTip.SetToolTip(control, mItem.getToolTipText());
        }
    }
}
