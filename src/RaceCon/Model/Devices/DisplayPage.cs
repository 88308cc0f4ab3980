using RaceCon.Common;
using RaceCon.FileWriter;
using RaceCon.FileWriter.DDUXMLSupport;
using RaceCon.GuiLayer;
using RaceCon.Model.DisplayElements;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Represents a DisplayPage of a display of type ...
    /// There are always 8 pages for a GroupDisplay (DDU8) --> DisplayPage 1 - 8 
    /// There is only one DisplayPage for a GroupDisplay of type CASM3 / DDUX10
    /// </summary>
    public class DisplayPage : DisplayPageBase
    {
        // private fields required for backward compatiblity only!
        private DisplayColor mForeground = new DisplayColor(15);
        /// <summary>
        /// Old color fields are still read from older files and converted in checkProjectLoadState.
        /// </summary>
        private DisplayColor mBackground = new DisplayColor(0);

        public DisplayPage()
        {
            mName = App.Properties.Resources.strPage;
        }

        #region Members
        // see below XmlBackColorGUI / XmlForeColorGUI
        private int mXmlBackColor = Color.Black.ToArgb();
        private int mXmlForeColor = Color.White.ToArgb();
        #endregion Members

        /// <summary>
        /// retrun the representation of the backgourndcolor as integer.
        /// </summary>
        /// <returns></returns>
        public override int GetBackgroundColor()
        {
            return mXmlBackColor;
        }

        /// <summary>
        /// Represent the imageKey to find the propper image from the ressource
        /// </summary>
        /// <returns></returns>
        public override string getImageKey()
        {
            // The image key holds the 1-based page number, for example DisplayPage_3.
            return string.Format("{0}_{1}", GetType().Name, this.getParentIndex<DisplayPage>() + 1);
        }

        /// <summary>
        /// returns true if it is allowed to drop the boxElementSet(data) at this element
        /// </summary>
        /// <param name="effect">The drag and drop operation's effect.</param>
        /// <param name="data">The data being dragged.</param>
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            if (IsProtected(false) || !isEffectAllowed(effect, data) || !data.GetDataPresent(typeof(BoxElementSet)))
                return false;
            // check first for page move
            BoxElementSet set = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
            // A single DisplayPage from the same parent, other than this page, may be dropped to
            // reorder pages; anything else falls back to the base rules.
            if (set != null && set.contains<DisplayPage>() && set.Count == 1)
            {
                DisplayPage movingPage = set.getElements<DisplayPage>()[0];
                if (object.Equals(movingPage.Parent, Parent) && !object.Equals(movingPage, this))
                    return true;
            }
            return base.canDropFromGui(effect, data);
        }


        /// <summary>
        /// Moves a DisplayPage dropped onto this page to this page's position
        /// </summary>
        /// <param name="set">Element that shall be drop on this DisplayPage</param>
        public override void dropFromGui(BoxElementSet set)
        {
            if (IsProtected(false) || set == null)
            {
                return;
            }
            if (set.contains<DisplayPage>() && set.Count == 1)
            {
                DisplayPage movingPage = set.getElements<DisplayPage>()[0];
                // Dropping a page onto itself or a page of another display does nothing; sets that
                // are not a single page are ignored.
                if (!ReferenceEquals(movingPage.Parent, Parent) || ReferenceEquals(movingPage, this))
                    return; // not this display or drop onto self
                // create command to move page
                ICmd cmd = new CmdIndexChanged(movingPage, movingPage.getParentIndex<BoxElement>(), this.getParentIndex<BoxElement>(), null);
                CmdStack.add(cmd, true);
            }
        }

        public override bool canCopy()
        {
            return !IsProtected(false);
        }

        public override bool canDelete()
        {
            if (Parent == null)
                return false;
            // The last remaining page of a display can never be deleted.
            return !IsProtected(false) && Parent.getDirectBoxElementList<DisplayPage>().Count > 1;
        }

        public override bool canMoveUp()
        {
            return !IsProtected(false) && this.getParentIndex<DisplayPage>() > 0;
        }

        /// <summary>
        /// return true if the item is movable down
        /// </summary>
        public override bool canMoveDown()
        {
            return !IsProtected(false) && this.getParentIndex<DisplayPage>() < Parent.getDirectBoxElementList<DisplayPage>().Count - 1;
        }

        public override Image getImageSmall2D()
        {
            Color blue = Color.FromArgb(1, 58, 184);
            return GraphicLib.overlayBitmap(App.Properties.Resources.page_16, (this.getParentIndex<DisplayPage>() + 1).ToString(), blue);
        }

        /// <summary>
        /// Returns the context menu items for this BoxElement
        /// </summary>
        /// <returns>context menu items</returns>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> result = base.getCMItems(ribbonView);
            List<ToolStripItem> moreItems = new List<ToolStripItem>();
            getBasicCMItems(BasicBoxElementTasks.Delete |
                            BasicBoxElementTasks.CutAndCopy |
                            BasicBoxElementTasks.Paste |
                            BasicBoxElementTasks.Properties |
                            BasicBoxElementTasks.MoveUpDown, moreItems);

            result.AddRange(moreItems);
            return result;
        }

        private protected override string getSortString()
        {
            // The sort key is one character counted from code 78, so pages sort by index after
            // lower sort keys.
            return ((char)(78 + this.getParentIndex<DisplayPage>())).ToString();
        }

        public override string getHTMLNameRepresentation()
        {
            return getHTMLNameRepresentation(this.getParentIndex<DisplayPage>());
        }

        /// <summary>
        /// Returns a value indicating wheter the given element is higher or lower ranked than this, or if they are equal in terms of ranking.
        /// </summary>
        /// <param name="element">Element to sort against.</param>
        /// <returns> 
        /// &lt; 0 if this &lt; element,
        /// = 0 if this == element or
        /// &gt; 0 if this &gt; element.
        /// </returns>
        public override int SortByElement(BoxElement element)
        {
            if (element is DisplayPage)
                return this.OrderIndex.CompareTo(element.OrderIndex);
            return base.SortByElement(element);
        }


        protected override bool checkProjectLoadState(Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool success = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_1_0_0)
            {
                // mXmlBackColor was not present in files older then RC2.1.0.0 so initialize it
                XmlBackColor = Background.ToColor().ToArgb();
                XmlForeColor = mForeground.ToColor().ToArgb();
            }
            return success;
        }

        #region Serialization to XML
        /// <summary>
        /// -16777216 is Color.Black.ToArgb(), the value mXmlBackColor starts with, so the default
        /// is not written.
        /// </summary>
        [XmlAttribute, Browsable(false), DefaultValue(-16777216)]
        public int XmlBackColor
        {
            get { return mXmlBackColor; }
            set { mXmlBackColor = value; }
        }

        /// <summary>
        /// -1 is Color.White.ToArgb(), matching the starting foreground.
        /// </summary>
        [XmlAttribute, Browsable(false), DefaultValue(-1)]
        public int XmlForeColor
        {
            get { return mXmlForeColor; }
            set { mXmlForeColor = value; }
        }

        /// <summary>
        /// XmlIgnore will result in hiding the property's value when serialized. Instead the property XmlBackColor is serialized.
        /// DisplayName - this will be used by the PropertyGrid to display that property's value
        /// </summary>
        [XmlIgnore, DisplayName("BackColor"), FilterAttribute]
        [Category("Display page properties")]
        public System.Drawing.Color XmlBackColorGUI
        {
            get { return Color.FromArgb(mXmlBackColor); }
            set
            {
                // Pictures depend on the background color, so they are rebuilt when it changes,
                // except while deserializing.
                if (SetValue(ref mXmlBackColor, value.ToArgb(), DeviceConfigPart.RecordingOrDisplayConfig, true))
                {
                    // rebuild pictures
                    if (!BoxElement.IsDeserializing)
                    {
                        for (int i = mChildElements.Count - 1; i >= 0; i--)
                            (mChildElements[i] as XmlDisplayPictureElement)?.RebuildOnPaintImg();
                    }
                }
            }
        }

        #region OldSerialization
        /// <summary>
        /// XmlIgnore will result in hiding the property's value when serialized. Instead the property XmlForeColor is serialized.
        /// DisplayName - this will be used by the PropertyGrid to display that property's value
        /// </summary>
        [XmlIgnore, DisplayName("ForeColor"), FilterAttribute]
        [Category("Display page properties")]
        public System.Drawing.Color XmlForeColorGUI
        {
            get { return Color.FromArgb(mXmlForeColor); }
            set { SetValue(ref mXmlForeColor, value.ToArgb(), DeviceConfigPart.RecordingOrDisplayConfig, true); }
        }

        [Browsable(false)]
        public DisplayColor Foreground
        {
            get { return mForeground; }
            set { mForeground = value; }
        }

        [Browsable(false)]
        public DisplayColor Background
        {
            get { return mBackground; }
            set { mBackground = value; }
        }
        #endregion OldSerialization
        #endregion
        #region DDU10
        internal void createInXMLDisplay(List<DDUXMLDisplay.Page> displayPages)
        {
            // Indexes the display definitions by display type; this assumes the parent is a
            // GroupDisplay.
            DisplayDefinition build = GroupDisplay.mDisplayDefinition[(int)(Parent as GroupDisplay).DisplayType];
            List<DDUXMLDisplay.BaseElement> dispItems = new List<DDUXMLDisplay.BaseElement>();
            List<XmlDisplayElementBase> elements = getDirectBoxElementList<XmlDisplayElementBase>();
            for (int i = 0; i < elements.Count; i++)
                elements[i].createInXMLDisplay(dispItems, build.Factor);
            displayPages.Add(new DDUXMLDisplay.Page(XmlBackColorGUI, dispItems));
        }
        #endregion // DDU10

        /// <summary>
        /// Inner Part of the Accept Method for Visitor Pattern for Import of Sections
        /// Since Return Type and Method Name are specific for each Node Type, Accept has 
        /// to be defined for each Type and cannot reside in Base Class Section
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }


}
