using RaceCon.Common;
using RaceCon.Model;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Resources;
using System.Drawing;
using App.Properties;
using RaceCon.Model.Devices;


namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A class that defines a single element which is shown in the GroupsListBox.
    /// It is defined away from GroupsListBox to keep asigning and extracting values
    /// from a generic GroupsListBox item an easy task.
    /// </summary>
    internal sealed class GroupItem
    {
        private readonly Image mSymbol;
        private readonly Object mTag;
        private readonly GroupsListBox mGroupsListBox;
        private string mName;
        private string mDescription1;
        private string mDescription2;

        internal GroupItem(LoggingGroup loggingGroup, GroupsListBox groupsListBox)
        {
            this.mName = loggingGroup.Name;
            this.mTag = loggingGroup;
            this.mGroupsListBox = groupsListBox;
            // The ECU test comes first, so a group matching both types gets the ECU icon rather
            // than the protected one.
            this.mSymbol = ((loggingGroup as LoggingGroupC60ECU) != null)
                ? App.Properties.Resources.blue_folder_ECU
                : ((loggingGroup as ProtectedLoggingGroup) != null)
                    ? App.Properties.Resources.red_folder
                    : App.Properties.Resources.blue_folder;

            // Passes false because the item is not yet in the list, so there is nothing to redraw;
            // this call only fills the name and description text.
            this.update(false);
        }

        internal bool BlockBytesOverflown { get; set; }

        internal String Name
        {
            get
            {
                return this.mName;
            }
        }

        internal String Description1
        {
            get
            {
                return this.mDescription1;
            }
        }

        internal String Description2
        {
            get
            {
                return this.mDescription2;
            }
        }

        internal Image Symbol
        {
            get
            {
                return this.mSymbol;
            }
        }

        internal Object Tag
        {
            get
            {
                return this.mTag;
            }
        }

        /// <summary>
        /// Rebuilds the element to reflect changes.
        /// </summary>
        /// <param name="refresh">A boolean denoting whether or not to redraw the list.</param>
        internal void update(bool refresh)
        {
            // The tag is a LoggingGroup by construction; if the cast still fails, the previous
            // text is kept unchanged.
            LoggingGroup loggingGroup = this.mTag as LoggingGroup;

            if (loggingGroup == null)
            {
                return;
            }

            // The name is read again so a renamed group shows its new name.
            this.mName = loggingGroup.Name;
            this.mDescription1 = loggingGroup.getDescriptionLine1();

            // If it's an ECU based logging group, append the block bytes count
            LoggingGroupC60ECU ecuGroup = loggingGroup as LoggingGroupC60ECU;
            if (ecuGroup != null)
            {
                RecordingBlockMap map = new RecordingBlockMap(ecuGroup);
                int payloadCount = ecuGroup.getPayload();
                double canUtilization = ecuGroup.computeCANUtilization(payloadCount, true);
                // A payload of 53 is still allowed and 54 or more sets the flag. Only ECU groups
                // set it, so for other groups it stays false.
                this.BlockBytesOverflown = payloadCount > 53;
                // The format gets the payload as argument 0 and the bus load as argument 1.
                this.mDescription2 = String.Format(App.Properties.Resources.strC40GroupInfo, payloadCount, canUtilization);
            }

            if (refresh)
            {
                // This repaints the whole list box, not just this entry.
                this.mGroupsListBox.Invalidate();
            }
        }
    }
}
