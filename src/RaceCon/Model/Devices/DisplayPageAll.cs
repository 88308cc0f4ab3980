using RaceCon.FileWriter.DDUXMLSupport;
using RaceCon.GuiLayer;
using RaceCon.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.FileWriter;
using System.Xml;
using System.Xml.Serialization;
using RaceCon.Model.DisplayElements;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Displays that are no templates and DDUX10 have always a DisplayPageAll as BoxElement on the first level
    /// DisplayPages are direct children of a DisplayPageAll instance 
    /// </summary>
    public class DisplayPageAll : DisplayPageBase
    {
        private static readonly Image mImage;

        public DisplayPageAll()
        {
            mName = App.Properties.Resources.strAllPageName;
        }

        static DisplayPageAll()
        {
            // The shared icon is built once for all instances and marked with A.
            mImage = GraphicLib.overlayBitmap(App.Properties.Resources.page_16, "A", Color.FromArgb(1, 58, 184));
        }
        #region LegacyConverter

        [XmlIgnore, Browsable(false)]
        public override int SortLevel
        {
            get { return 3300; }
        }

        #endregion // LegacyConverter

        /// <summary>
        /// All-pages content is written as a single AllPages element without idx or background
        /// color; children that are not XML writers are skipped without taking an index.
        /// </summary>
        public override void SerializeTo(XmlWriter tw, int index)
        {
            tw.WriteStartElement("AllPages");
            int idx = 0;
            foreach (BoxElement elem in ChildElements)
            {
                IDisplayXmlWriter child = elem as IDisplayXmlWriter;
                if (child != null)
                {
                    child.SerializeTo(tw, idx);
                    idx++;
                }
            }
            tw.WriteEndElement();
        }

        public override bool canCopy()
        {
            return false;
        }

        public override bool canDelete()
        {
            // The all-pages node can never be copied or deleted, because displays keep it as their
            // first-level container.
            return false;
        }

        public override Image getImageSmall2D()
        {
            return mImage;
        }

        /// <summary>
        /// true if the name could be edited
        /// </summary>
        public override bool isNameEditable()
        {
            return false;
        }

        /// <summary>
        /// Returns the context menu items for this BoxElement
        /// </summary>
        /// <returns>context menu items</returns>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> result = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, result);
            return result;
        }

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

        internal DDUXMLDisplay.BasePageType createInXMLDisplay()
        {
            // Same scaling as for a single page; this assumes the parent is a GroupDisplay.
            DisplayDefinition build = GroupDisplay.mDisplayDefinition[(int)(Parent as GroupDisplay).DisplayType];
            List<DDUXMLDisplay.BaseElement> dispItems = new List<DDUXMLDisplay.BaseElement>();
            List<XmlDisplayElementBase> elements = getDirectBoxElementList<XmlDisplayElementBase>();
            for (int i = 0; i < elements.Count; i++)
                elements[i].createInXMLDisplay(dispItems, build.Factor);
            return new DDUXMLDisplay.BasePageType(dispItems);
        }
    }
}
