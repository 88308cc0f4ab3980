/*
 * Keeps a list of CAN routing entries whose count follows the Number of an A2L length
 * characteristic. The constructor creates that many blank entries, and UpdateOnPstChange later
 * grows or shrinks the list at its end to match a new characteristic. The node has a fixed name
 * that cannot be edited and opens as a sheet. Its context menu holds only paste and properties,
 * and it refuses drops from the GUI.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public sealed class CanRouting : BoxElement
    {
        public override bool canExport()
        {
            return true;
        }

        /// <summary>
        /// Default ctor
        /// </summary>
        public CanRouting()
        {
        }

        public CanRouting(A2LCharacteristic canRoutingLengthCharacteristic)
        {
            if (canRoutingLengthCharacteristic != null)
            {
                // One routing entry is created per element of the length characteristic; a null
                // characteristic leaves the routing empty.
                CanRoutingElement[] elements = new CanRoutingElement[canRoutingLengthCharacteristic.Number];
                for (var i = 0; i < elements.Length; i++)
                {
                    elements[i] = new CanRoutingElement();
                }

                AddBoxElement(elements, false, -1);
            }
        }

        /// <summary>
        /// Fixed sort key among sibling elements; the CAN output container uses 3060.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override int SortLevel => 3031;

        /// <summary>
        /// The setter discards input, so the name is always the resource string, which matches
        /// isNameEditable returning false.
        /// </summary>
        [Filter]
        [XmlIgnore]
        [ReadOnly(true), Category("CAN Routing properties")]
        public override string Name { get => App.Properties.Resources.strCanRoutingName; set { } }
        public override bool CanChangeProtectionState => true;

        public override bool CanChangeVisibility => true;

        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var mnItems = base.getCMItems(ribbonView);
            // Only paste and properties are offered; there are no import, export or new-entry
            // items, since the entry count comes from the characteristic.
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, mnItems);
            return mnItems;
        }

        public override bool isNameEditable()
        {
            return false;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.rc_can_routing;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            var type = base.getVisibilityType(testHidden);
            // Any visible state is shown in the project view only.
            return type != VisibilityType.None ? VisibilityType.ProjectView : type;
        }

        [CoverageExclude]
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // Nothing can be dropped here from the GUI.
            return false;
        }

        public override PrintType getPrintType()
        {
            return PrintType.Container;
        }

        public void UpdateOnPstChange(A2LCharacteristic canRoutingLengthCharacteristic)
        {
            // A null characteristic leaves the current entries untouched instead of clearing them.
            if (canRoutingLengthCharacteristic == null) return;

            var elements = getDirectBoxElementList<CanRoutingElement>();

            // Entries are added or removed at the end so the count matches the characteristic;
            // existing entries at the front keep their settings.
            if (elements.Count < canRoutingLengthCharacteristic.Number)
            {
                // For example, 4 entries and a Number of 6 create 2 new entries. Their CAN IDs
                // start at uint.MaxValue, so they fail IsValid until they are configured.
                var newElements = new CanRoutingElement[canRoutingLengthCharacteristic.Number - elements.Count];
                for (var i = 0; i < newElements.Length; i++)
                {
                    newElements[i] = new CanRoutingElement();
                }
                AddBoxElement(newElements, false, -1);
            }
            else if (elements.Count > canRoutingLengthCharacteristic.Number)
            {
                var numToRemove = elements.Count - canRoutingLengthCharacteristic.Number;
                // Taking the last numToRemove entries: 10 entries and a new length of 7 removes
                // entries 7 to 9.
                CanRoutingElement[] oldElements = elements.GetRange(elements.Count - numToRemove, numToRemove).ToArray();
                // Only the trailing entries are removed, so the settings of the remaining entries
                // are kept.
                removeBoxElement(oldElements);
            }
        }

    }
}
