/*
 * Dialog for creating or editing a C60 recording channel: the user picks a source channel, an
 * optional condition, a recording rate, a true rate or a rate reduction factor, a pretrigger, a
 * tele mode and, in flat view, a group. The constructor fills the combos and calls resetControls,
 * which loads either the edited channel's values or defaults before mInitialized is set, so the
 * guarded handlers ignore those setup changes. Afterwards the handlers cascade: channel selection
 * rebuilds the rate list, rate selection rebuilds the true-rate list, and HandleTrueRateSelection
 * decides which rows are shown. The fields mRateString and mTrueRateString carry the current rate
 * and true rate between these handlers.
 */
using Unity;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed partial class LoggingChannelC60Dlg : LoggingChannelBaseDlg
    {
        /// <summary>
        /// Null when a new channel is being created; resetControls uses this to choose between
        /// loading stored values and applying defaults.
        /// </summary>
        private readonly LoggingChannelC60 mLoggingChannel;
        private readonly LoggingGroupC60 mLoggingGroup;

        /// <summary>
        /// The base dialog works on the group's parent LoggingContainer. flatView only matters when
        /// editing: it picks the header text and shows the group selector.
        /// </summary>
        internal LoggingChannelC60Dlg(bool flatView, LoggingGroupC60 loggingGroup, LoggingChannelC60 loggingChannel = null) : base(loggingGroup.getParent<LoggingContainer>())
        {
            InitializeComponent();

            // NumericUpDown defaults to a Maximum of 100; raising it to ushort.MaxValue lets the
            // full range be entered and keeps the ushort cast in RateRedFactor in range.
            nudRateRedFactor.Maximum = ushort.MaxValue;
            toolTip.SetToolTip(nudRateRedFactor, App.Properties.Resources.strTTRateRedFactor);

            Buttons = ButtonsType.OK | ButtonsType.Cancel | ButtonsType.Reset;
            SetButtonLeftAligned(ButtonsType.Reset);
            this.Text = App.Properties.Resources.strNewRecChn;
            HeaderText = App.Properties.Resources.strNewRecChnD;

            InitTeleModes(cmbTeleMode, false);
            // The tele mode row is only shown when Telemetry is set, and its label is Telemetry's
            // text followed by a colon.
            lblTeleMode.Text = Telemetry != null ? string.Format("{0}:", Telemetry) : null;
            lblTeleMode.Visible = cmbTeleMode.Visible = Telemetry != null;

            if (loggingChannel != null)
            {
                this.Text = App.Properties.Resources.strEditRecChn;
                HeaderText = flatView ? App.Properties.Resources.strEditRecChnDC60FV : App.Properties.Resources.strEditRecChnDC60;

                // Only an edit in flat view can move the channel to another group; otherwise the
                // group row stays hidden as the designer set it.
                lblGroup.Visible = cmbGroup.Visible = flatView;
            }

            mLoggingChannel = loggingChannel;
            mLoggingGroup = loggingGroup;

            FillCmbCondition(cmbCondition, addCondition, addConditionCombination);

            // Protected groups are left out, and the combo is Sorted, so the groups appear in
            // alphabetical order of their text.
            cmbGroup.Items.AddRange(container.getDirectBoxElementList<LoggingGroupC60>().Where(x => !x.IsProtected(false)).ToArray());

            // Runs while mInitialized is still false, so the rate, true-rate, channel and
            // condition handlers do not react to the values being loaded here.
            resetControls();

            cmbChannel.Focus();
            mInitialized = true;
        }

        private void chkNotLogged_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the check box re-evaluates the pretrigger and true-rate rows as well as the
            // recording group.
            enableRecordingGroup();

            HandleTrueRateSelection();
        }

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button stores its ButtonsType in Tag.
            ButtonsType buttonPressed = (ButtonsType)(((Button)sender).Tag);

            switch (buttonPressed)
            {
                case ButtonsType.OK:               
                    if (!validateInput())
                    {
                        // Setting DialogResult to None keeps the dialog open so the user can
                        // correct the flagged input.
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                    break;
                case ButtonsType.Reset:
                    errorProvider.Clear();

                    resetControls();
                    break;
            }
        }

        private void enableRecordingGroup()
        {
            grpRecording.Enabled = !chkNotLogged.Checked;
            // Clears every error icon, not only those inside the recording group.
            errorProvider.Clear();
        }

        internal override bool Logged => !chkNotLogged.Checked;
        public Channel RefChannel => cmbChannel.SelectedItem as Channel;
        public Channel Condition => cmbCondition.SelectedItem as Channel;
        public TeleModes TeleMode => (TeleModes)GetTeleMode(cmbTeleMode);
        public LoggingGroupC60 Group => cmbGroup.SelectedItem as LoggingGroupC60;
        /// <summary>
        /// nudPretrigger is never set below 0 here, so the uint cast does not wrap.
        /// </summary>
        public uint Pretrigger => (uint)nudPretrigger.Value;
        public ushort RateRedFactor => (ushort)nudRateRedFactor.Value;

        private void CreateCondition<T>() where T : ConditionSourceBase
        {
            // The previous condition is captured first because, after a successful creation, only
            // a dialog that had no condition gets its true rate initialised to the current rate.
            var oldCondition = Condition;

            // The base method returns false when nothing was created, in which case nothing
            // changes.
            if (!CreateCondition<T>(this, cmbCondition))
            {
                return;
            }

            HandleTrueRateSelection();

            if (oldCondition == null)
            {
                cmbTrueRate.SelectedItem = mTrueRateString = mRateString;
            }

        }

        private void addCondition(object sender, EventArgs e)
        {
            CreateCondition<ConditionSourceEvaluation>();
        }

        private void addConditionCombination(object sender, EventArgs e)
        {
            CreateCondition<ConditionSourceCombination>();
        }

        /// <summary>
        /// Rebuilds the rate list for the newly chosen channel. The preselected rate is the
        /// channel's own rate if the list offers it, otherwise the first entry, or an empty string
        /// for an empty list; for example, a preset of 10 ms missing from the list leads to the
        /// first listed rate being selected.
        /// </summary>
        private void cmbChannel_ValueChanged(object sender, EventArgs e)
        {
            if (!mInitialized)
            {
                return;
            }

            SuspendLayout();
            errorProvider.Clear();

            var tmpRateList = getRateStringList();
            cmbRate.DataSource = tmpRateList;

            string recordingRate = string.Empty;

            // Master-device channels report their rate as a string, while other channels supply a
            // preset sampling rate that is converted to its string form.
            if (RefChannel is ChannelMasterDevice cmd)
            {
                recordingRate = cmd.RateStr;
            }
            else if (RefChannel is Channel cRateNotMaster)
            {
                recordingRate = SamplingRate.toRateToString(cRateNotMaster.GetPresetRecordingRate());
            }

            mRateString = tmpRateList.Contains(recordingRate)
                              ? recordingRate
                              : tmpRateList.Count > 0 ? tmpRateList.First() : string.Empty;

            
            HandleTrueRateSelection();
            // Because mRateString already equals this item, the rate handler skips its rebuild
            // branch and only refreshes the reduction preview.
            cmbRate.SelectedItem = mRateString;

            // Without telemetry the tele mode falls back to None; with it, Slow is passed to
            // GetTeleMode along with the channel.
            SelectTeleMode(cmbTeleMode, (Telemetry
                                          ?.GetTeleMode(RefChannel, TeleModes.Slow) ??
                                           TeleModes.None).GetDescription());

            ResumeLayout();
        }


        private void cmbCondition_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                // The current rate is kept as the true rate before the condition change is
                // applied.
                mTrueRateString = mRateString;

                HandleTrueRateSelection();

                // Clearing mRateString makes the forced call below treat the selected rate as new,
                // so the true-rate list is rebuilt for the new condition.
                mRateString = string.Empty;
                cmbRate_SelectedIndexChanged(cmbRate, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Acts only when the selected rate differs from mRateString. If the sampling mode changes,
        /// the channel list is refilled for that mode and the current channel reselected, then the
        /// true-rate list is rebuilt around the new rate.
        /// </summary>
        private void cmbRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mInitialized)
            {
                return;
            }
            var selectedItem = cmbRate.SelectedItem?.ToString() ;
            if (!string.IsNullOrEmpty(selectedItem) && selectedItem!=mRateString)
            {
                var samplingModeNew = SamplingRate.getSamplingRate(selectedItem).Mode;
                var samplingModeOld = SamplingRate.getSamplingRate(mRateString).Mode;
                mRateString = selectedItem;
                if (samplingModeNew != samplingModeOld)
                {
                     fillCmbChannel(samplingModeNew);
                    cmbChannel.SelectedItem = RefChannel;
                }

                // Setting DataSource and SelectedItem on cmbTrueRate fires
                // cmbTrueRate_SelectedIndexChanged, which rewrites mTrueRateString, so the earlier
                // selection is saved first and restored if the new list still contains it.
                var selectedTrueRate = cmbTrueRate.SelectedItem as string;
                cmbTrueRate.DataSource = getTrueRateStringList(cmbRate.DataSource as List<string>);

                foreach (object tr in cmbTrueRate.Items)
                {
                    if (Equals(selectedTrueRate, tr))
                    {
                        cmbTrueRate.SelectedItem = tr;
                        break;
                    }
                }

                var dsString = cmbTrueRate.DataSource as List<string>;
                // A true rate not offered by the new list falls back to the recording rate itself.
                if (!dsString.Contains(mTrueRateString))
                {
                    mTrueRateString = mRateString;
                }

                // A true rate is only shown as selected while a condition exists.
                cmbTrueRate.SelectedItem = (Condition != null) ? mTrueRateString : null;
            }

            // The preview is refreshed even when the selection did not change.
            UpdateRateRedFactor(lblRateRedFactorPreview, nudRateRedFactor, cmbRate.SelectedItem as string);
            errorProvider.SetError(cmbTrueRate, string.Empty);
        }

        private void cmbTrueRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                mTrueRateString = cmbTrueRate.SelectedItem as string;
                errorProvider.SetError(cmbTrueRate, string.Empty);
            }
        }

        private void resetControls()
        {
            string teleMode = null;

            // Editing path: the channel list is filled for the stored logging rate's mode before
            // the linked channel is selected, and the channel must be selected before
            // getRateStringList, which reads RefChannel.
            if (mLoggingChannel != null)
            {
                fillCmbChannel(SamplingRate.getRate(mLoggingChannel.RateTypeLog).Mode);
                cmbChannel.SelectedItem = mLoggingChannel.getLinkedChannel();
                if (mLoggingChannel.getLinkedChannel() == null && 
                    mLoggingChannel is LoggingChannelC60Master master)
                {
                    // if the recorded channel has been deleted, take over even if not in the combo
                    var deletedChn = master.GetUnlinkedChannel();
                    if (deletedChn != null)
                    {
                        var chn = BoxElement.mBox.getBoxElement(deletedChn.Id);
                        // The unlinked channel is only taken over if the box still resolves its Id
                        // to that same object.
                        if (chn != null && chn == deletedChn)
                        {
                            cmbChannel.SelectedItem = deletedChn;
                        }
                    }
                }

                var conditionChn = mLoggingChannel.GetConditionChannel();

                cmbCondition.SelectedItem = conditionChn;

                var tmpRateList = getRateStringList();

                cmbRate.DataSource = tmpRateList;
                mRateString = mLoggingChannel.GetRateStringFromProperty();
                cmbRate.SelectedItem = mRateString;
                chkNotLogged.Checked = !mLoggingChannel.Logged;
                nudRateRedFactor.Value = mLoggingChannel.RateRedFactor;

                cmbTrueRate.DataSource = getTrueRateStringList(tmpRateList);
                // Without a condition no true rate is selected or remembered.
                cmbTrueRate.SelectedItem = mTrueRateString = conditionChn == null ? null : SamplingRate.toRateToString(mLoggingChannel.TrueRateTypeLog);

                teleMode = mLoggingChannel.TeleMode.GetDescription();

                cmbGroup.SelectedItem = mLoggingGroup;
            }
            else
            {
                // New-channel path: time-based channel list, no channel or condition, 10 ms as
                // both rate and true rate, reduction factor 0 and tele mode None.
                fillCmbChannel(SamplingModeTypes.Time);

                cmbChannel.SelectedItem = null;
                cmbCondition.SelectedItem = null;

                var tmpRateList = getRateStringList();
                cmbRate.DataSource = tmpRateList;              
                cmbRate.SelectedItem = mRateString = SamplingRate.toRateToString(SamplingRateTypesLog.Rate_10_ms);
                
                chkNotLogged.Checked = false;

                cmbTrueRate.DataSource = getTrueRateStringList(tmpRateList);
                cmbTrueRate.SelectedItem = mTrueRateString = SamplingRate.toRateToString(SamplingRateTypesLog.Rate_10_ms);
                nudRateRedFactor.Value = 0;

                teleMode = TeleModes.None.GetDescription();

                cmbGroup.SelectedItem = null;
            }

            SelectTeleMode(cmbTeleMode, teleMode);

            enableRecordingGroup();

            HandleTrueRateSelection();
            UpdateRateRedFactor(lblRateRedFactorPreview, nudRateRedFactor, cmbRate.SelectedItem as string);
        }

        private bool validateInput()
        {
            errorProvider.Clear();

            // A source channel is required; it is the only check when no condition is set.
            if (cmbChannel.SelectedItem == null)
            {
                errorProvider.SetError(cmbChannel, App.Properties.Resources.strChannelError);
                return false;
            }

            // With a condition, CheckConditionCount decides, given a list holding this dialog's
            // channel, which is null for a new one.
            return(Condition != null)
                ? CheckConditionCount(Condition, new List<LoggingChannelC60> { mLoggingChannel })
                : true;
        }

        private void fillCmbChannel(SamplingModeTypes samplingMode)
        {
            // The Synchro flag is true only for SamplingModeTypes.Synchro; every other mode
            // requests the non-synchro list.
            var itemList = new List<object>(logger.getAvailableRecordableChannels(false, mLoggingGroup, mLoggingChannel,
                                                                                  samplingMode == SamplingModeTypes.Synchro,
                                                                                  true));
            cmbChannel.fillItemList(itemList);
        }

        private List<string> getRateStringList()
        {
            Channel chn = RefChannel;
            // An empty list is returned when no channel is selected, which leaves the rate combo
            // empty.
            if (chn == null)
            {
                return new List<string>();
            }

            // Channels of a master device take their rates from that device; all others take the
            // container's measurement rates for that single channel.
            if (chn?.getParent<Device>() is MasterDeviceBase mdb)
            {
                return mdb.GetAvailableMasterRates(false);
            }
            else
            {
                return container.GetAvailableMeasurementRates(new[] { chn });
            }
        }

        private List<string> getTrueRateStringList(List<String> rateStringList)
        {            
            // The subset is computed relative to mRateString, so callers must update mRateString
            // before calling this.
            return SamplingRate.getCompatibleSamplingRateSubset(rateStringList, mRateString);
        }

        private void HandleTrueRateSelection()
        {
            // The pretrigger and the true-rate or reduction rows need both a channel and a
            // condition; without them the pretrigger is reset to 0 and all those rows are hidden.
            var enPT = RefChannel != null && Condition != null;

            lblPretrigger.Enabled = nudPretrigger.Enabled = enPT;

            if (!enPT)
            {
                nudPretrigger.Value = 0;
                cmbTrueRate.SelectedItem = null;
                lblRateRedFactor.Visible = nudRateRedFactor.Visible = lblRateRedFactorPreview.Visible = lblTrueRate.Visible = cmbTrueRate.Visible = false;
                return;
            }

            var isMasterDevice = RefChannel is ChannelMasterDevice;

            // Master-device channels show the rate reduction factor instead of a true rate.
            lblTrueRate.Visible = cmbTrueRate.Visible = !isMasterDevice;
            lblRateRedFactor.Visible = nudRateRedFactor.Visible = lblRateRedFactorPreview.Visible = isMasterDevice;

            if (!isMasterDevice)
            {
                cmbTrueRate.SelectedItem = mTrueRateString;
            }

            var isPreTriggerSrpt = logger.IsPreTriggerSupported();

            lblPretrigger.Enabled = nudPretrigger.Enabled = isPreTriggerSrpt;

            var pt = isPreTriggerSrpt ? Condition.GetPretriggerValue() : 0;
            // The maximum is raised to the condition's value when that exceeds the setting, so
            // assigning Value cannot go past Maximum; for example, a setting of 500 and a value of
            // 800 give a maximum of 800.
            nudPretrigger.Maximum = Math.Max(RcSettings.Default.PretriggerTrueRateSwitchMax, pt);
            nudPretrigger.Value = pt;
        }

        private void CmbChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            // Shared by the channel and condition combos; after a successful edit of the selected
            // element the sender and both combos are redrawn.
            var toedit = sender as ComboBoxEdit;
            if((toedit?.SelectedItem as BoxElement)?.RequestEditing(sender)??false)
            {
                toedit.Refresh();
                cmbChannel.Refresh();
                cmbCondition.Refresh();
            }
          }
        private void nudRateRedFactor_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the preview label in step with the entered factor and the currently selected
            // rate.
            UpdateRateRedFactor(lblRateRedFactorPreview, nudRateRedFactor, cmbRate.SelectedItem as string);
        }
    }
}
