/*
 * Models the alarm page of a display as a DisplayPageBase with a resource-defined name that cannot
 * be copied, deleted or renamed. SerializeTo writes an Alarms element and lets each child
 * implementing IDisplayXmlWriter write itself. Every add, remove or reorder of children is
 * followed by configurationChanged after the base handling.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using App.Properties;
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    public class DisplayAlarmPage : DisplayPageBase
    {
         #region Initialization
        public DisplayAlarmPage() : base()
        {
            // Sets the display name from resources; isNameEditable keeps users from changing it.
            mName = Resources.strAlarmPageName;
        }
        #endregion

         #region Overrides of BoxElement
        /// <summary>
        /// Fixed sort position; DisplayAlarmContainer uses 3210.
        /// </summary>
        public override int SortLevel
        {
            get
            {
                return 3250;
            }
        }
        #endregion

        #region Serialization
        public override void SerializeTo(XmlWriter tw, int index)
        {
            tw.WriteStartElement("Alarms");
            // num is the count of all child elements.
            tw.WriteAttributeString("num", System.Convert.ToString(ChildElements.Count));
            // Advances only for children that write themselves, so their indices run 0, 1, 2
            // without gaps.
            int i = 0;
            foreach (BoxElement child in ChildElements)
            {
                IDisplayXmlWriter writer = child as IDisplayXmlWriter;
                if (writer != null)
                {
                    writer.SerializeTo(tw, i++);
                }
            }
            tw.WriteEndElement();
        }
        #endregion

        
        public override Image getImageSmall3D()
        {
            return Resources.alert_48;
        }

        #region Overrides of DisplayPageBase
        #region Overrides of BoxElement
        public override Image getImageSmall2D()
        {
            return Resources.alert_16;
        }

        public override bool canCopy()
        {
            return false;
        }
        public override bool canDelete()
        {
            return false;
        }

        public override bool isNameEditable()
        {
            return false;
        }

        [CoverageExclude, GuiAccessor(GuiActivationReason.ContextMenu)]
		public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
		{
			// Builds a new list, so base menu entries are not included.
			List<ToolStripItem> items = new List<ToolStripItem>();
			getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);
			return items;
		}

        public override void addedBoxElement(BoxElement[] elements, bool isFromImport)
        {
            // The base runs first so configurationChanged sees the updated children; removal and
            // reordering below follow the same order.
            base.addedBoxElement(elements, isFromImport);
            configurationChanged();
        }

        public override void removedBoxElement(BoxElement[] elements)
        {
            base.removedBoxElement(elements);
            configurationChanged();
        }

        public override void changedBoxElementIndex(BoxElement[] elements)
        {
            base.changedBoxElementIndex(elements);
            configurationChanged();
        }
        #endregion
        // return page specific Enumeration of return type
        public override DisplayPageBase.DisplayPageType GetDisplayPageType()
        {
            return DisplayPageBase.DisplayPageType.DDU10;
        }
        #endregion
        #region Implementation of IImportElement

        /// <summary>
        /// Overriding here lets overload resolution pick the visitor's Visit for DisplayAlarmPage.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Implementation of IImportElement

    }
}
