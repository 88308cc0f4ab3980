/*
 * Implements a menu channel taken from an A2L array, which can be renamed and edited only while it
 * sits under a Menu. When a rename really changes the value outside deserialization, linked
 * logging and telemetry channels are given the new name as well. Editing opens a channel dialog. A
 * new, non-empty name becomes a name-change command, which the parent menu extends with its
 * trigger-event adaptations. The combined list is then pushed onto the command stack as one
 * action.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.GuiLayer;
using App.Properties;
using RaceCon.Model;
using RaceCon.A2L;

namespace RaceCon.Model.Signals
{
    public sealed class ChannelECUMenu : A2LArrayChannel
    {
#pragma warning disable IDE1006 // Benennungsstile

        string name;

#pragma warning restore IDE1006 // Benennungsstile

        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeChannelECU;
        }

        public override string Name
        {
            get { return name; }
            set
            {
                // The rename spreads only when SetValue reports a real change and the object is
                // not being deserialized, so loading a file never renames linked elements.
                if (SetValue(ref name, value) && !IsDeserializing)
                {
                    var linkedElements = getLinkedElements();

                    foreach (BoxElement element in linkedElements)
                    {
                        if (element is RaceCon.Model.Devices.LoggingChannel || element is RaceCon.Model.Devices.TelemetryChannel)
                        {
                            // GetValidName derives each linked element's name from the new channel
                            // name, checked against the element's own parent, so the result may
                            // differ from the channel name.
                            element.Name = element.GetValidName(name, element.Parent);
                        }
                    }
                }
            }
        }

        public override Image getImageSmall2D()
        {
            // Linked channels get a separate 16px icon, so the tree shows which menu channels are
            // in use.
            if (isLinked())
                return Resources.MenuChannelLinked_16x;

            return Resources.MenuChannel_16x;
        }

        public override string getImageKey()
        {
            return "MenuChannel";
        }

        public override FilterElementType getFilterType()
        {
            return FilterElementType.MenuChannel;
        }

        protected override bool RequestEditingInternal(object sender)
        {
            Menu menu;

            // A protected channel, or one not placed under a Menu, refuses editing before any
            // dialog opens.
            if (IsProtected(false) || !(Parent is Menu))
                return false;

            menu = Parent as Menu;

            using (var dlg = new CreateChannelDlg(this, Parent, Name, null))
            {
                dlg.Text = Resources.strEditChannel;
                dlg.DescriptionText = Resources.strEditTriggerDesc;

                // Cancelling, or confirming with the same name, falls through and returns false,
                // so nothing reaches the command stack.
                if (DialogResult.OK == dlg.ShowDialog(RaceCon.GuiLayer.TaskDialog.TopmostFormHandle) && !Equals(Name, dlg.ChannelName))
                {
                    var commands = new List<ICmd>();

                    // An empty name adds no command, so the list stays empty and the method
                    // returns false.
                    if (!string.IsNullOrEmpty(dlg.ChannelName))
                        commands.Add(new CmdValueChanged(this, "Name", Name, dlg.ChannelName));

                    if (commands.Count > 0)
                    {
                        // The current Name is passed as the old name so the menu can adapt trigger
                        // events that reference it to the new name.
                        var cmds = menu.AdaptMenuFunctionTriggerEvents(Name, dlg.ChannelName, commands);

                        CmdStack.add(new CmdActionList(cmds, string.Format(Resources.strMnuFncTrgChg, dlg.ChannelName)), true);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
