/*
 * Represents one alarm area of a display as a box element holding an index, a name and a
 * rectangle. SerializeTo writes it as an AlarmArea element whose children write themselves when
 * they implement IDisplayXmlWriter. Opening its document makes the enclosing display style the
 * active page set of its GroupDisplayDDU10.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.Core.ProgramArchive;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    public sealed class DisplayAlarmArea : BoxElement, IDisplayXmlWriter, IImportElement
    {
        #region Fields
        public override bool canExport()
        {
            return true;
        }

        private Rectangle bounds;
        /// <summary>
        /// Kept when the parameterless constructor is used; the other constructor replaces it.
        /// </summary>
        private string name = "Alarm Area"; 
        #endregion

        #region Initialization
        public DisplayAlarmArea() : base()
        {
        }

        /// <summary>
        /// x, y, width and height become Bounds, so (10, 20, 100, 50) spans x 10 to 110 and y 20 to
        /// 70.
        /// </summary>
        public DisplayAlarmArea(int areaIndex, string name, int x, int y, int width, int height)
        {
            AreaIndex = areaIndex;
            this.name = name;
            this.bounds = new Rectangle(x, y, width, height);
        }
        #endregion

        #region Serialization

        /// <summary>
        /// The idx attribute is taken from AreaIndex.
        /// </summary>
        public void SerializeTo(XmlWriter tw, int index)
        {
            tw.WriteStartElement("AlarmArea");
            {
                tw.WriteAttributeString("idx", AreaIndex.ToString());
                // Counts only children that write themselves, so indices stay contiguous: children
                // writer, non-writer, writer get 0 and 1.
                int i = 0;
                foreach (BoxElement child in ChildElements)
                {
                    IDisplayXmlWriter writer = child as IDisplayXmlWriter;
                    if (writer != null)
                    {
                        writer.SerializeTo(tw, i++);
                    }
                }
            }           
            tw.WriteEndElement();
        }
        #endregion

        #region BoxElement Members

        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetValue(ref name, value);
            }
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        public override Image getImageSmall2D()
        {
            return Resources.alert_c_16;
        }

        /// <summary>
        /// XmlAttribute makes XmlSerializer write this as an attribute instead of a child element.
        /// </summary>
        [XmlAttribute]
        public int AreaIndex {get;set;}

        public override void BeforeCorrespondingDocumentOpen()
        {
            // Does nothing when the area is not under a DisplayStyle.
            DisplayStyle parentStyle = getParent<DisplayStyle>();
            if (parentStyle != null)
            {
                parentStyle.getParent<GroupDisplayDDU10>().ActivePageSet = parentStyle;
            }
        }
        #endregion

        [CoverageExclude, GuiAccessor(GuiActivationReason.ContextMenu)]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Keeps the base menu entries and appends paste and properties.
            var items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);
            return items;
        }

        public Rectangle Bounds
        {
            get
            {
                return bounds;

            }
            set
            {
                SetValue(ref bounds, value);
            }
        }

        /// <summary>
        /// The name is fixed in the GUI; it can only come from the constructor or the Name setter.
        /// </summary>
        public override bool isNameEditable()
        {
            return false;
        }
        #region Implementation of IImportElement

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Implementation of IImportElement

    }

}
