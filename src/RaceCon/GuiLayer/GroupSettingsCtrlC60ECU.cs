/*
 * Edits the recording settings of the selected C60 ECU logging group: rate, true rate, condition
 * channel, pretrigger time and whether the group is logged. updateControls copies the group's
 * values into the controls. Each change handler turns a user edit into a command added to CmdStack
 * instead of writing the group directly. The base-class flag mInitialized is cleared while
 * controls are filled from code, so most handlers skip those programmatic changes. When the
 * selected group is deleted, only forceUpdateControls is set, and the refresh runs later from
 * OnIdle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Devices;
using RaceCon.Model;
using App.Properties;
using RaceCon.Core;
using System.Windows.Forms.VisualStyles;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed partial class GroupSettingsCtrlC60ECU : GroupSettingsCtrlBase
     {
        /// <summary>
        /// Set by updateLoggingGroup when the selected group is deleted; OnIdle clears it and
        /// rebuilds the controls.
        /// </summary>
        private bool forceUpdateControls;

        private static SamplingRate[] GetAvailableRates()
        {
            List<SamplingRate> availableRates = new List<SamplingRate>();

            // Each step shifts the enum value left by one bit, which doubles it. Only members
            // whose values are successive doublings of Rate_1_ms are visited, and the loop stops
            // once the value passes Rate_1000_ms.
            for (SamplingRateTypesLog rateLog = SamplingRateTypesLog.Rate_1_ms; rateLog <= SamplingRateTypesLog.Rate_1000_ms; rateLog = (SamplingRateTypesLog)((uint)rateLog << 1))
                availableRates.Add(SamplingRate.getRate(rateLog));

            return availableRates.ToArray();
        }

        private GroupSettingsCtrlC60ECU()
        {
            InitializeComponent();
        }

        internal GroupSettingsCtrlC60ECU(BoxElement boxElement, LoggingSheet loggingSheet)
            : base(boxElement, loggingSheet)
        {
            InitializeComponent();
            // Raised only after InitializeComponent has built and wired the controls, so the
            // change handlers stay inactive while the designer sets initial values.
            mInitialized = true;
        }

        // Updates the controls according to the currently selected group
        internal override void updateControls()
        {
            LoggingGroupC60ECU selectedGroup = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

            if (selectedGroup == null)
                return;

            // Suppresses the SelectedIndexChanged and CheckedChanged handlers while the combos and
            // check box are set from the model. This keeps the refresh from being recorded as user
            // commands.
            this.mInitialized = false;

            // Rate
            SamplingRate rate = SamplingRate.getRate(selectedGroup.RateTypeLog);
            SamplingRate[] allRates = GetAvailableRates();
            cmbRate.DataSource = allRates;
            cmbRate.SelectedItem = rate;

            // True Rate
            Channel linkedChannel = selectedGroup.getLinkedElement<Channel>();
            // The true-rate list is limited to rates compatible with the group's rate, so the user
            // can only pick a valid combination.
            cmbTrueRate.DataSource = SamplingRate.getCompatibleRates(allRates, rate);
            // With no linked condition channel nothing is selected, and the next line then
            // disables the true-rate combo. The pretrigger box follows that Enabled state.
            cmbTrueRate.SelectedItem = (linkedChannel != null) ? SamplingRate.getRate(selectedGroup.TrueRateTypeLog) : null;
            cmbTrueRate.Enabled = (cmbTrueRate.SelectedItem != null);

            // Not logged
            chkNotLogged.Checked = !selectedGroup.Logged;

            // Condition
            fillCmbCondition();

            // Pretrigger
            nudPretrigger.Enabled = cmbTrueRate.Enabled;

            if (linkedChannel != null)
            {
                // The pretrigger shown is read from the condition channel, not from the group.
                nudPretrigger.Value = linkedChannel.GetPretriggerValue();
            }
            else
            {
                nudPretrigger.Value = 0;
                // With no condition, the value is reset to zero and the text is blanked, so the
                // box shows no number instead of a misleading 0.
                nudPretrigger.ClearText();
            }

            // Protection
            bool boxElementLock = selectedGroup.IsProtected(false);
            chkNotLogged.Enabled = !boxElementLock;
            // Protection overrides the not-logged state. A protected group keeps the recording box
            // disabled even though chkNotLogged_CheckedChanged enabled it moments earlier.
            grpRecording.Enabled = (!boxElementLock && !chkNotLogged.Checked);

            this.mInitialized = true;
        }

        internal override void updateLoggingGroup(LoggingGroupC60ECU loggingGroup, BoxElementAction action)
        {
            // Events for groups that belong to another box element are ignored.
            if (!loggingGroup.isChild(mBoxElement))
                return;

            if (action == BoxElementAction.Deleted)
            {
                // Only deletion of the group currently on screen needs a refresh. The refresh is
                // deferred to OnIdle.
                if (loggingGroup == mLoggingSheet.SelectedGroup)
                    forceUpdateControls = true;
            }
        }

        internal override void updateConditionChannel(Channel channel, BoxElementAction action)
        {
            if (action == BoxElementAction.ChannelRemove)
            {
                LoggingGroupC60ECU selectedGroup = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

                if (selectedGroup != null)
                {
                    Channel condition = selectedGroup.getConditionChannel();
                    // After a channel is removed, the combo and source box are resynchronised with
                    // the condition the group now reports. If none remains, both become empty.
                    this.cmbCondition.SelectedItem = condition;

                    this.tbxConditionSource.Text = condition != null ? condition.getDevice().Name : string.Empty;
                }
            }
        }

        public override void OnIdle()
        {
            if (forceUpdateControls)
            {
                forceUpdateControls = false;
                updateControls();
            }
        }

        private void cmbRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mInitialized)
                return;

            // safety check
            LoggingGroupC60ECU group = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

            if (group == null || cmbRate.SelectedItem == null)
                return;

            // get new and old rates
            SamplingRate newRate = (SamplingRate)cmbRate.SelectedItem;
            SamplingRate oldRate = SamplingRate.getRate(group.RateTypeLog);

            // Reselecting the current rate issues no command.
            if (newRate.Type == oldRate.Type)
                return;

            // generate values changed command
            List<ICmd> cmdList = new List<ICmd>();

            // The rate change and any forced true-rate change are collected into one
            // CmdActionList. They then form a single entry on CmdStack.
            cmdList.Add(new CmdValueChanged(group, "RateTypeLog", oldRate.Type, newRate.Type));

            // generate and fill the new dropdown list
            List<SamplingRate> compatibleRates = SamplingRate.getCompatibleRates(cmbRate.DataSource as SamplingRate[], newRate);

            // Refilling cmbTrueRate would otherwise fire its SelectedIndexChanged and push a
            // separate true-rate command.
            this.mInitialized = false;
            cmbTrueRate.DataSource = compatibleRates;
            
            // if the previous true rate is not compatible with the new rate, select the new rate as the true rate
            SamplingRate oldTrueRate = SamplingRate.getRate(group.TrueRateTypeLog);
            if (compatibleRates.Contains(oldTrueRate))
            {
                cmbTrueRate.SelectedItem = oldTrueRate;
            }
            else
            {
                // The recorded old value is the group's stored true rate, and the true rate is set
                // to the new rate. For example, if the old true rate is missing from the list
                // computed for the new rate, both fields end up at the new rate.
                cmdList.Add(new CmdValueChanged(group, "TrueRateTypeLog", group.TrueRateTypeLog, newRate.Type));
            }

            this.mInitialized = true;

            // issue the command
            CmdStack.add(new CmdActionList(cmdList, string.Format(Resources.strChangedRate, oldRate.Name, newRate.Name)));
        }

        private void cmbTrueRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mInitialized)
                return;

            // safety check
            LoggingGroupC60ECU group = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

            if (group == null || cmbTrueRate.SelectedItem == null)
                return;

            // The new rate is found by looking up the item's display text, where cmbRate casts its
            // item directly.
            SamplingRate newTrueRate = SamplingRate.getSamplingRate(cmbTrueRate.SelectedItem.ToString());
            SamplingRate oldTrueRate = SamplingRate.getRate(group.TrueRateTypeLog);

            if (newTrueRate.Type == oldTrueRate.Type)
                return;

            CmdStack.add
            (
                new CmdValueChanged
                (
                    group, 
                    "TrueRateTypeLog", 
                    oldTrueRate.Type, 
                    newTrueRate.Type, 
                    string.Format("Changed true rate from {0} to {1}", oldTrueRate.Name, newTrueRate.Name)
                )
            );
        }

        /// <summary>
        /// The list is rebuilt on every drop-down, so condition sources added elsewhere appear
        /// without a full refresh.
        /// </summary>
        private void cmbCondition_DropDown(object sender, EventArgs e)
        {
            fillCmbCondition();
        }

        /// <summary>
        /// This handler does not check mInitialized. When the selection is set from code and
        /// already equals the linked channel, the equality test below stops any command from being
        /// issued.
        /// </summary>
        private void cmbCondition_ValueChanged(object sender, EventArgs e)
        {
            LoggingGroupC60ECU selectedGroup = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

            if (selectedGroup == null)
                return;

            // The empty-string entry added by fillCmbCondition fails this cast, so choosing it
            // yields null. The group then ends up with no condition.
            Channel newBooleanChannel = this.cmbCondition.SelectedItem as Channel;
            Channel oldBooleanChannel = selectedGroup.getLinkedElement<Channel>();

            if (newBooleanChannel == oldBooleanChannel)
                return;

            List<ICmd> cmdList = new List<ICmd>();

            // The old link is removed before the new one is added, so the group holds at most one
            // condition link after the command runs.
            if (oldBooleanChannel != null)
                cmdList.Add(new CmdRemoveLink(selectedGroup, oldBooleanChannel));

            if (newBooleanChannel != null)
            {
                cmdList.Add(new CmdAddLink(selectedGroup, newBooleanChannel));

                this.tbxConditionSource.Text = newBooleanChannel.getDevice().Name;

                // Linking a condition also copies that channel's pretrigger value into the group's
                // PreTriggerRateSwitch within the same undoable action.
                cmdList.Add
                (
                    new CmdValueChanged
                    (
                        selectedGroup,
                        "PreTriggerRateSwitch", 
                        selectedGroup.PreTriggerRateSwitch, 
                        newBooleanChannel.GetPretriggerValue()
                    )
                );
            }
            else
            {
                this.tbxConditionSource.Text = string.Empty;
            }

            CmdActionList conditionCmd = new CmdActionList
            (
                cmdList,
                string.Format("Changed condition from {0} to {1}", oldBooleanChannel != null ? oldBooleanChannel.Name : "none", newBooleanChannel != null ? newBooleanChannel.Name : "none")
            );

            CmdStack.add(conditionCmd);
        }

        // ComboBoxEdit gear button has been clicked
        private void cmbCondition_EditButton_Clicked(object sender, EventArgs e)
        {
            ComboBoxEdit senderComboBoxEdit = sender as ComboBoxEdit;
            BoxElement channelSource = senderComboBoxEdit?.SelectedItem as BoxElement;
            // The combo is redrawn only when the selected item is a BoxElement and RequestEditing
            // reports true. A null sender or a non-element selection does nothing.
            if (channelSource?.RequestEditing(sender) ?? false)
            {
                senderComboBoxEdit.Refresh();
            }
        }

        // fills the BooleanChannel combo box based on available source devices
        private void fillCmbCondition()
        {
            // Restored to true at the end. When this is called from updateControls, the steps
            // after the call run with the handlers active again.
            mInitialized = false;

            Platform platform = mBoxElement.getDevice() as Platform;
            Ecu theEcu        = mBoxElement.GetEngineController() as Ecu;

            List<object> availableChannel = new List<object>(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.All, true, theEcu != null && theEcu.isDLSEcu(), null).ToArray());
            // This extra empty entry lets the user choose "no condition".
            availableChannel.Add(string.Empty); // No channel selectable

            List<ClickListItem> rightClickItemActions = new List<ClickListItem>
            {
                new ClickListItem(Resources.strAddCondition, addCondition, Resources.AddCondition, null),
                new ClickListItem(Resources.strAddConditionCombination, addConditionCombination, Resources.AddCondition, null),
            };

            cmbCondition.fillItemList(availableChannel, rightClickItemActions.ToArray());

            LoggingGroupC60ECU group = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;
            Channel condition = group.getConditionChannel();

            if (condition != null)
            {
                cmbCondition.SelectedItem = condition;

                this.tbxConditionSource.Text = condition.getDevice().Name;
            }
            else
            {
                cmbCondition.SelectedItem = null;

                this.tbxConditionSource.Text = string.Empty;
            }

            mInitialized = true;
        }

        private void addCondition(object sender, EventArgs e)
        {
            Platform platform = mBoxElement.getDevice() as Platform;

            if (platform == null)
                return;

            ConditionSourceEvaluation source = platform.addPinlessSource<ConditionSourceEvaluation>(this.ParentForm);

            if (source == null)
                return;

            Channel channel = source.getDirectBoxElement<Channel>();

            List<object> channels = new List<object>();
            Ecu theEcu = mBoxElement.GetEngineController() as Ecu;
            channels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, theEcu != null && theEcu.isDLSEcu(), null).ToArray());

            // The refilled list has no empty entry and no right-click actions until
            // fillCmbCondition runs again, for example on the next drop-down.
            cmbCondition.fillItemList(channels);
            cmbCondition.SelectedItem = channel;
        }

        private void addConditionCombination(object sender, EventArgs e)
        {
            Platform platform = mBoxElement.getDevice() as Platform;

            if (platform == null)
                return;

            ConditionSourceCombination source = platform.addPinlessSource<ConditionSourceCombination>(this.ParentForm);

            if (source == null)
                return;

            List<object> channels = new List<object>();
            Ecu theEcu = mBoxElement.GetEngineController() as Ecu;
            channels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, theEcu != null && theEcu.isDLSEcu(), null).ToArray());

            cmbCondition.fillItemList(channels);
            cmbCondition.SelectedItem = source.getDirectBoxElement<Channel>();
        }

        private void enableRecordingGroup()
        {
            // Only the logged state is considered here. Protection is applied separately in
            // updateControls.
            this.grpRecording.Enabled = !chkNotLogged.Checked;
        }

        private void chkNotLogged_CheckedChanged(object sender, EventArgs e)
        {
            // This runs before the mInitialized guard, so the recording box follows the check box
            // even during a programmatic refresh.
            enableRecordingGroup();

            if (!mInitialized)
                return;

            LoggingGroupC60ECU selectedGroup = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

            if (selectedGroup == null)
                return;

            // The check box shows the inverse of Logged. A command is added only when it disagrees
            // with the stored value.
            if (selectedGroup.Logged != !chkNotLogged.Checked)
                CmdStack.add(new CmdValueChanged(selectedGroup, "Logged", selectedGroup.Logged, !chkNotLogged.Checked));
        }

        private void nudPretrigger_Validated(object sender, EventArgs e)
        {
            if (!mInitialized)
                return;

            LoggingGroupC60ECU group = mLoggingSheet.SelectedGroup as LoggingGroupC60ECU;

            if (group == null)
                return;

            Channel BooleanChannel = this.cmbCondition.SelectedItem as Channel;

            // Without a selected condition channel there is nothing to hold the pretrigger, so the
            // edit is dropped.
            if (BooleanChannel == null)
                return;

            List<ICmd> cmdList = new List<ICmd>();

            // The decimal value is truncated to a whole number of milliseconds. The designer caps
            // it at 250.
            uint newPretriggerTime = (uint)nudPretrigger.Value;
            // The channel builds the commands itself. All of them are added together as one
            // undoable action.
            cmdList.AddRange(BooleanChannel.SetPretriggerValue(group, newPretriggerTime));

            CmdActionList pretriggerCmd = new CmdActionList(cmdList, string.Format(Resources.strChgPretrigger, newPretriggerTime));

            CmdStack.add(pretriggerCmd);
        }
    }
}
