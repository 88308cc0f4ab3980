using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// This is a handling object for a logging group which cannot be modified, moved or so. 
    /// The relevant logging data can only be modified in group edit mode.
    /// This way it is possible to duplicate already existing and used logging structures.
    /// </summary>
    public class ProtectedLoggingGroup : LoggingGroupAny, IImportElement
    {
        public ProtectedLoggingGroup() { }

        internal ProtectedLoggingGroup(string name) : base(name) { }

        /// <summary>
        /// No drag-and-drop effect is allowed onto this group, so its structure cannot be changed
        /// from the tree.
        /// </summary>
        public override bool isEffectAllowed(DragDropEffects effect, IDataObject data)
        {
            return false;
        }

        /// <summary> On view of context menu</summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> list = new List<ToolStripItem>();
            getBasicCMItems(BasicBoxElementTasks.Properties, list);
            return list;
        }

        /// <summary>
        /// Image shown in Project Explorer
        /// </summary>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.red_folder_16;
        }

        public override bool canDelete()
        {
            return false;
        }
        public override bool canMoveUp()
        {
            return false;
        }
        public override bool canMoveDown()
        {
            return false;
        }
        /// <summary>
        /// Channels cannot be added one by one; content comes only through Excel paste or a drop.
        /// </summary>
        public override bool canAdd(Channel channel)
        {
            return false;
        }

        public sealed override bool isNameEditable()
        {
            return false;
        }

        /// <summary>
        /// Paste from Excel
        /// </summary>
        /// <param name="text">Text from Excel</param>
        /// <param name="isGroupView">true if view is group</param>
        /// <param name="columnSeparator">Separator between the column data</param>
        public override void pasteFromExcel(string text, bool isGroupView, char columnSeparator)
        {
            // Pasting reuses the telemetry group parser, which is how the protected structure gets
            // its channels.
            LoggingGroupTelemetry.pasteFromChannelExcel(this, text, isGroupView, columnSeparator);
        }

        /// <summary>
        /// Dropping is accepted here even though isEffectAllowed refuses every effect.
        /// </summary>
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            return true;
        }

        public override void addChannel()
        {

        }

        /// <summary>
        /// Time channels and channels with no linked source do not count as recording channels.
        /// </summary>
        private protected override int getCountRecordingChannels()
        {
            return getDirectBoxElementList<TelemetryChannel>().Count(x => x.ChannelType != TelemetryChannel.ChannelTypes.Time && x.getLinkedChannel() != null);
        }

        public virtual T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
