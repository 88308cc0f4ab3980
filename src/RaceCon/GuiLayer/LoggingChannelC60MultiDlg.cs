/*
 * Edits several C60 recording channels at once. Each control shows the value all channels share,
 * or stays empty or cleared when they differ. resetControls loads these common values while
 * mInitialized is false, so the change handlers ignore updates made by code. Afterwards the
 * handlers keep mRateString and mTrueRateString in step with the rate combo boxes. Selecting a
 * condition turns on the true-rate, rate-reduction and pretrigger controls through
 * HandleTrueRateSelection. A set containing any master channel swaps the true-rate row for the
 * rate reduction factor. OK keeps the dialog open while validation fails, and Apply reloads the
 * controls from the channels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// <para> Shows a editing dialog for multiple C60 logging channels  </para>
    /// </summary>
    internal sealed class LoggingChannelC60MultiDlg : LoggingChannelBaseDlg
    {
        /// <summary>
        /// The edited channels. Cast throws InvalidCastException if any entry is not a
        /// LoggingChannelC60, so callers must pass only C60 channels.
        /// </summary>
        private readonly List<LoggingChannelC60> Channels;
        /// <summary>
        /// True when at least one channel is a LoggingChannelC60Master. One master switches the
        /// whole set to master rates and the rate reduction factor.
        /// </summary>
        private readonly bool isMaster;

        private IContainer components;
        private ComboBox cmbTeleMode;
        private Label lblTeleMode;
        private ErrorProvider errorProvider;
        private ComboBox cmbGroup;
        private Label lblGroup;
        private GroupBox grpRecording;
        private ComboBoxEdit cmbCondition;
        private Label lblCondition;
        private ComboBox cmbTrueRate;
        private Label lblTrueRate;
        private ComboBox cmbRate;
        private Label lblRate;
        private ListBox lbxRecordingChannels;
        private MSRNumericUpDown nudPretrigger;
        private Label lblPretrigger;
        private CheckBox chkNotLogged;
        private MSRNumericUpDown nudRateRedFactor;
        private Label lblRateRedFactor;
        private Label lblRateRedFactorPreview;

        /// <summary>
        /// loggingChannels must not be empty, because entry 0 supplies the parent container.
        /// mInitialized becomes true only at the end, so the handlers that fire during setup do
        /// nothing.
        /// </summary>
        internal LoggingChannelC60MultiDlg(IList<LoggingChannelBase> loggingChannels, bool flatView) : base(loggingChannels[0].getParent<LoggingContainer>())
        {
            InitializeComponent();
            SuspendLayout();

            // set some UI attributes to get around layout limitations of the DotVC designer
            nudRateRedFactor.Maximum = ushort.MaxValue;

            // new tooltips
            toolTip.SetToolTip(nudRateRedFactor, Resources.strTTRateRedFactor);

            Buttons = DialogForm.ButtonsType.okButton | DialogForm.ButtonsType.applyButton | DialogForm.ButtonsType.cancelButton;
            SetButtonLeftAligned(DialogForm.ButtonsType.applyButton);

            Text = Resources.strEditRecChns;
            HeaderText = flatView ? Resources.strEditRecChnsDC60FV : Resources.strEditRecChnsDC60;
            // The logging group can only be chosen in the flat view.
            lblGroup.Visible = cmbGroup.Visible = flatView;

            Channels = loggingChannels.Cast<LoggingChannelC60>().ToList();
            lbxRecordingChannels.Items.AddRange(Channels.ToArray());

            isMaster = loggingChannels.FirstOrDefault(x => x is LoggingChannelC60Master) != null;

            lblRateRedFactor.Visible = nudRateRedFactor.Visible = lblRateRedFactorPreview.Visible = isMaster;
            lblTrueRate.Visible = cmbTrueRate.Visible = !isMaster;

            // set up the condition combo box(es)
            FillCmbCondition(cmbCondition, new EventHandler<ImageItemEventArgs>(addCondition), new EventHandler<ImageItemEventArgs>(addConditionCombination));

            InitTeleModes(cmbTeleMode);
            // The telemetry label is named after the telemetry element and stays blank without
            // one.
            lblTeleMode.Text = Telemetry != null ? $"{Telemetry}:" : null;

            // show the telemetry mode only if a telemetry linkage channel is present
            lblTeleMode.Visible = cmbTeleMode.Visible = Telemetry != null;

            // set up the logging group combo box
            IEnumerable<LoggingGroupC60> groups = container.getDirectBoxElementList<LoggingGroupC60>().Where(x => !x.IsProtected());
            // Protected logging groups are left out, so they cannot be chosen as a target.
            cmbGroup.Items.AddRange(groups.ToArray());

            // Runs while mInitialized is still false, and resetControls restores that false value
            // afterwards.
            resetControls();

            // focus recordingChannels list box first to make showing the expanded channel group possible
            lbxRecordingChannels.Focus();
            mInitialized = true;
            ResumeLayout();
        }

        /// <summary>
        /// Disabling the group box disables every recording control inside it. Errors are cleared
        /// because marks on disabled fields could not be corrected.
        /// </summary>
        private void enableRecordingGroup()
        {
            grpRecording.Enabled = !chkNotLogged.Checked;
            errorProvider.Clear();
        }

        #region Public properties

        /// <summary>
        /// A CheckBox reports Checked as true in the Indeterminate state too, so a mixed selection
        /// reads as not logged here. NotLoggedState gives the three-way state.
        /// </summary>
        internal override bool Logged => !chkNotLogged.Checked;

        internal CheckState NotLoggedState => chkNotLogged.CheckState;

        // Get only as we don't have a copy constructor for conditions
        public Channel Condition => cmbCondition.SelectedItem as Channel;

        public object TeleMode => GetTeleMode(cmbTeleMode);

        public LoggingGroupC60 Group => cmbGroup.SelectedItem as LoggingGroupC60;

        /// <summary>
        /// The cast from decimal drops any fraction.
        /// </summary>
        public uint Pretrigger => (uint)nudPretrigger.Value;

        /// <summary>
        /// The constructor raises Maximum to ushort.MaxValue, so the largest entry still fits this
        /// cast.
        /// </summary>
        public ushort RateRedFactor => (ushort)nudRateRedFactor.Value;

        #endregion

        #region GUI utility methods

        /// <summary>
        /// Dependent controls are re-evaluated only when CreateCondition reports that a condition
        /// was created.
        /// </summary>
        private void addCondition(object sender, EventArgs e)
        {
            if (this.CreateCondition<ConditionSourceEvaluation>(this, cmbCondition))
            {
                HandleTrueRateSelection();
            }
        }

        private void addConditionCombination(object sender, EventArgs e)
        {
            if (this.CreateCondition<ConditionSourceCombination>(this, cmbCondition))
            {
                HandleTrueRateSelection();
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// During programmatic updates mInitialized is false and the preview is left alone;
        /// resetControls refreshes it itself.
        /// </summary>
        private void nudRateRedFactor_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                errorProvider.SetError(nudRateRedFactor, string.Empty);
                UpdateRateRedFactor(lblRateRedFactorPreview, nudRateRedFactor, cmbRate.SelectedItem as string);
            }
        }

        private void nudPretrigger_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                errorProvider.SetError(nudPretrigger, string.Empty);
            }
        }

        /// <summary>
        /// Handlers are muted while dependent controls change, so they cannot re-enter. Removing
        /// the condition reloads pretrigger from the channels' own conditions.
        /// </summary>
        private void cmbCondition_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                mInitialized = false;
                HandleTrueRateSelection();

                if (Condition == null)
                {
                    UpdatePretrigger();
                }

                mInitialized = true;
            }
        }

        /// <summary>
        /// Refreshes only when RequestEditing returns true. An empty selection or an item that is
        /// not a BoxElement does nothing.
        /// </summary>
        private void cmbCondition_EditButton_Clicked(object sender, EventArgs e)
        {
            var combo = sender as ComboBoxEdit;
            if ((combo?.SelectedItem as BoxElement)?.RequestEditing(combo) ?? false)
            {
                combo.Refresh();
            }
        }

        /// <summary>
        /// Rebuilds the true-rate list from the rates compatible with the current rate. The
        /// previous true rate is kept if it is still offered; otherwise the first entry is used, or
        /// null for an empty list. Without a condition no true rate is kept.
        /// </summary>
        private void UpdateTrueRatesComboBox()
        {
            List<string> trueRates = getTrueRateStringList(cmbRate.DataSource as List<string>);
            cmbTrueRate.DataSource = trueRates;

            if (Condition != null)
            {
                if (mTrueRateString == null || !trueRates.Contains(mTrueRateString))
                {
                    mTrueRateString = trueRates.FirstOrDefault();
                }
                cmbTrueRate.SelectedItem = mTrueRateString;
            }
            else
            {
                cmbTrueRate.SelectedItem = null;
                mTrueRateString = null;
            }
        }

        /// <summary>
        /// The true-rate list is rebuilt only when the rate really changed. Handlers are muted
        /// meanwhile, because replacing DataSource fires cmbTrueRate's handler, which would
        /// overwrite mTrueRateString with the first item.
        /// </summary>
        private void cmbRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                errorProvider.SetError(cmbRate, string.Empty);
                string newRateString = cmbRate.SelectedItem?.ToString();
                if (newRateString != mRateString)
                {
                    mRateString = newRateString;

                    mInitialized = false;
                    UpdateTrueRatesComboBox();
                    mInitialized = true;
                }

                errorProvider.SetError(cmbTrueRate, string.Empty);
                UpdateRateRedFactor(lblRateRedFactorPreview, nudRateRedFactor, cmbRate.SelectedItem as string);
            }
        }

        private void cmbTrueRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                string newTrueRateString = cmbTrueRate.SelectedItem?.ToString();
                if (newTrueRateString != mTrueRateString)
                {
                    mTrueRateString = newTrueRateString;
                }

                errorProvider.SetError(cmbTrueRate, string.Empty);
            }
        }

        /// <summary>
        /// The sender's Tag must hold a ButtonsType. Setting DialogResult to None after a failed
        /// validation keeps the form open so the marked fields can be fixed.
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            switch ((DialogForm.ButtonsType)(sender as Button).Tag)
            {
                case DialogForm.ButtonsType.okButton:
                    if (!validateInput())
                    {
                        DialogResult = DialogResult.None;
                    }
                    break;
                case DialogForm.ButtonsType.applyButton:
                    // clear all errors and reset the controls
                    errorProvider.Clear();
                    // Apply reloads every control from the channels' current values.
                    resetControls();
                    break;
            }
        }

        #endregion

        #region Controls initialization and validation

        /// <summary>
        /// preventStateUpdate leaves the not-logged checkbox as it is. chkNotLogged_CheckedChanged
        /// passes true so a reset does not undo the user's click.
        /// </summary>
        private void resetControls(bool preventStateUpdate = false)
        {
            bool backup = mInitialized;
            mInitialized = false;

            List<string> rateStringList = getRateStringList();
            // The condition is set first because HandleTrueRateSelection and
            // getCommonPreTriggerValue read it later in this method.
            cmbCondition.SelectedItem = getCommonCondition();
            cmbRate.DataSource = rateStringList; // set datasource first to prevent sorting issue if value is set before the sorted list is created (DataSource = List<T>)
            cmbRate.SelectedItem = mRateString = getCommonRateString();

            // Uses the mRateString just assigned. With mixed rates it is null and the list is
            // built around 10 ms.
            cmbTrueRate.DataSource = getTrueRateStringList(rateStringList);
            cmbTrueRate.SelectedItem = mTrueRateString = getCommonTrueRateString();

            // set up teleMode combo box
            SelectTeleMode(cmbTeleMode, LoggingChannelBase.GetCommonTeleMode(Channels));

            // set up group combo box
            cmbGroup.SelectedItem = GetCommonGroup(Channels);

            // set up rate reduction factor
            UpdateRateRedFactor();

            // set up pretrigger box
            UpdatePretrigger();

            // groupboxes depend on the "Logged" state of the channels
            enableRecordingGroup();
            HandleTrueRateSelection();

            if (!preventStateUpdate)
            {
                chkNotLogged.CheckState = getLoggingState();
            }

            // trigger calculation for rate reduction factor preview
            UpdateRateRedFactor(lblRateRedFactorPreview, nudRateRedFactor, cmbRate.SelectedItem as string);

            mInitialized = backup;
        }

        /// <summary>
        /// getCommonRateRedFactor returns -1 when channels disagree. The text is then cleared, and
        /// validation reports the factor as ambiguous until a value is entered.
        /// </summary>
        private void UpdateRateRedFactor()
        {
            int rateRedFactor = getCommonRateRedFactor();
            if (rateRedFactor < 0)
            {
                nudRateRedFactor.ClearText();
                return;
            }
            nudRateRedFactor.Value = rateRedFactor;
        }

        /// <summary>
        /// The maximum is raised to at least the stored value so it can still be shown. Example: a
        /// setting of 1000 and a stored 2500 gives a maximum of 2500.
        /// </summary>
        private void UpdatePretrigger()
        {
            long preTriggerValue = getCommonPreTriggerValue();
            if (preTriggerValue < 0)
            {
                nudPretrigger.ClearText();
                return;
            }
            nudPretrigger.Maximum = Math.Max(RcSettings.Default.PretriggerTrueRateSwitchMax, preTriggerValue);
            nudPretrigger.Value = preTriggerValue;
        }

        /// <summary>
        /// Collects the distinct Logged values. Two values give Indeterminate, and a single false
        /// gives Checked (not logged). Relies on at least one channel, which the constructor
        /// already needs.
        /// </summary>
        private CheckState getLoggingState()
        {
            List<bool> hasState = Channels.Select(x => x.Logged).Distinct().ToList();
            return hasState.Count > 1 ? CheckState.Indeterminate : !hasState[0] ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// A missing rate returns at once. The later checks collect their errors so all of them
        /// show together, and CheckConditionCount runs only when those pass. The later checks apply
        /// only with a condition and when not every channel is marked not logged.
        /// </summary>
        private bool validateInput()
        {
            errorProvider.Clear();

            // logging rate is a mandatory property when logged ...
            if (string.IsNullOrEmpty(mRateString) && Condition != null)
            {
                errorProvider.SetError(cmbRate, Resources.strRateError);
                return false;
            }

            bool valid = true;
            if (chkNotLogged.CheckState != CheckState.Checked && Condition != null)
            {
                // check if pretrigger value is ambiguous
                if (nudPretrigger.Enabled && nudPretrigger.IsTextCleared())
                {
                    errorProvider.SetError(nudPretrigger, Resources.strAmbiguousPretriggerValues);
                    valid = false;
                }

                if (!isMaster)
                {
                    if (string.IsNullOrEmpty(mTrueRateString))
                    {
                        errorProvider.SetError(cmbTrueRate, Resources.strTrueRateError);
                        valid = false;
                    }
                }
                else
                {
                    if (nudRateRedFactor.IsTextCleared())
                    {
                        errorProvider.SetError(nudRateRedFactor, Resources.strAmbiguousRateRedFactorValues);
                        valid = false;
                    }
                }

                if (valid)
                {
                    valid = CheckConditionCount(Condition, Channels);
                }
            }

            return valid;
        }

        #endregion

        #region Getter/Setter for empty selections

        /// <summary>
        /// Gathers each channel's referenced Channel and skips channels without one. With no
        /// references the rate list is empty.
        /// </summary>
        private List<string> getRateStringList()
        {
            var conditionChannelList = new List<Channel>();
            foreach (LoggingChannelC60 channel in Channels)
            {
                Channel rateChannel = channel.getRefElement<Channel>();
                if (rateChannel != null)
                {
                    conditionChannelList.Add(rateChannel);
                }
            }

            if (conditionChannelList.Count == 0)
            {
                return new List<string>();
            }

            return isMaster ? container.GetAvailableMasterRates(conditionChannelList) : container.GetAvailableMeasurementRates(conditionChannelList);
        }

        /// <summary>
        /// Falls back to 10 ms when there is no common rate, so the true-rate list is never built
        /// around null.
        /// </summary>
        private List<string> getTrueRateStringList(List<string> rateStringList)
        {
            return SamplingRate.getCompatibleSamplingRateSubset(rateStringList, mRateString ?? SamplingRate.toRateToString(SamplingRateTypesLog.Rate_10_ms));
        }

        /// <summary>
        /// The flag is restored and errors are cleared in finally, so both also happen on the early
        /// return.
        /// </summary>
        private void HandleTrueRateSelection()
        {
            bool mInithBackup = mInitialized;

            try
            {
                mInitialized = false;
                bool enabled = Condition != null;

                lblTrueRate.Enabled = cmbTrueRate.Enabled = enabled;

                lblRateRedFactor.Enabled =
                    nudRateRedFactor.Enabled =
                        lblRateRedFactorPreview.Visible =
                            lblPretrigger.Enabled =
                                nudPretrigger.Enabled = enabled;

                // Overrides the pretrigger part of the chained assignment above: pretrigger also
                // needs logger support.
                lblPretrigger.Enabled = nudPretrigger.Enabled = enabled && logger.IsPreTriggerSupported();

                if (!enabled)
                {
                    cmbTrueRate.SelectedItem = mTrueRateString = null;
                    return;
                }

                // Only non-master channels use a true rate; masters use the reduction factor
                // instead.
                if (!isMaster)
                {
                    cmbTrueRate.SelectedItem = mTrueRateString;
                    UpdateTrueRatesComboBox();
                }

                UpdatePretrigger();
            }
            finally
            {
                mInitialized = mInithBackup;
                errorProvider.Clear();
            }
        }

        /// <summary>
        /// Returns null unless every channel has the same rate string.
        /// </summary>
        private string getCommonRateString()
        {
            IEnumerable<string> rateStrings = Channels.Select(x => x.GetRateStringFromProperty()).Distinct();
            return rateStrings.Count() != 1 ? null : rateStrings.First();
        }

        /// <summary>
        /// Returns null unless all channels share one condition, including all having none.
        /// </summary>
        private Channel getCommonCondition()
        {
            IEnumerable<Channel> conditions = Channels.Select(x => x.GetConditionChannel()).Distinct();
            return conditions.Count() != 1 ? null : conditions.First();
        }

        /// <summary>
        /// Only channels with a condition count. Example: A at 1 ms and B at 5 ms gives null, and a
        /// channel without a condition is ignored. Returns null when no channel has a condition.
        /// </summary>
        private string getCommonTrueRateString()
        {
            var commonTrueRate = SamplingRateTypesLog.Rate_1_ms;
            var first = false;

            for (int i = 0; i < Channels.Count; i++)
            {
                LoggingChannelC60 channel = Channels[i];
                Channel condition = channel.GetConditionChannel();
                if (condition != null)
                {
                    if (!first)
                    {
                        commonTrueRate = channel.TrueRateTypeLog;
                        first = true;
                    }
                    else if (commonTrueRate != channel.TrueRateTypeLog)
                    {
                        return null;
                    }
                }
            }

            return first ? SamplingRate.toRateToString(commonTrueRate) : null;
        }

        /// <summary>
        /// Returns an int so that -1 can mark disagreeing factors, a value no ushort can hold.
        /// </summary>
        private int getCommonRateRedFactor()
        {
            IEnumerable<ushort> rateFactors = Channels.Select(x => x.RateRedFactor).Distinct();
            return rateFactors.Count() != 1 ? -1 : rateFactors.First();
        }

        /// <summary>
        /// A selected condition's value stands alone. Otherwise each channel contributes its
        /// condition's value, or 0 without one. Returns -1 when the logger lacks pretrigger support
        /// or the values differ.
        /// </summary>
        private long getCommonPreTriggerValue()
        {
            IEnumerable<uint> triggers = Condition != null ? new uint[] { Condition.GetPretriggerValue() } : Channels.Select(x => x.GetConditionChannel()?.GetPretriggerValue() ?? 0).Distinct();
            return logger.IsPreTriggerSupported() && triggers.Count() == 1 ? triggers.First() : -1;
        }

        /// <summary>
        /// Checking not logged resets the other fields to the channels' values while keeping the
        /// new checkbox state.
        /// </summary>
        private void chkNotLogged_CheckedChanged(object sender, EventArgs e)
        {
            enableRecordingGroup();
            if (mInitialized && chkNotLogged.CheckState == CheckState.Checked)
            {
                resetControls(true);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, which owns the error provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every change handler. Handlers check mInitialized because
        /// they fire while the constructor fills the controls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            grpRecording = new GroupBox();
            lblRate = new Label();
            cmbRate = new ComboBox();
            cmbCondition = new ComboBoxEdit();
            lblCondition = new Label();
            lblTrueRate = new Label();
            lblRateRedFactor = new Label();
            cmbTrueRate = new ComboBox();
            nudRateRedFactor = new MSRNumericUpDown();
            lblPretrigger = new Label();
            nudPretrigger = new MSRNumericUpDown();
            lblRateRedFactorPreview = new Label();
            lbxRecordingChannels = new ListBox();
            lblGroup = new Label();
            cmbGroup = new ComboBox();
            chkNotLogged = new CheckBox();
            lblTeleMode = new Label();
            cmbTeleMode = new ComboBox();
            errorProvider = new ErrorProvider(components);
            Label lblRecordingChannel = new Label();
            TableLayoutPanel tlpMain = new TableLayoutPanel();
            TableLayoutPanel tlpRecording = new TableLayoutPanel();
            tlpMain.SuspendLayout();
            grpRecording.SuspendLayout();
            tlpRecording.SuspendLayout();
            ((ISupportInitialize)nudRateRedFactor).BeginInit();
            ((ISupportInitialize)nudPretrigger).BeginInit();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Location = new Point(0, 320);
            // 
            // lblRecordingChannel
            // 
            lblRecordingChannel.AutoSize = true;
            lblRecordingChannel.ForeColor = SystemColors.ControlText;
            lblRecordingChannel.Location = new Point(393, 15);
            lblRecordingChannel.Margin = new Padding(13, 5, 3, 0);
            lblRecordingChannel.Name = "lblRecordingChannel";
            lblRecordingChannel.Size = new Size(105, 13);
            lblRecordingChannel.TabIndex = 6;
            lblRecordingChannel.Text = "Recording channels:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 3;
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tlpMain.Controls.Add(grpRecording, 0, 1);
            tlpMain.Controls.Add(lbxRecordingChannels, 2, 1);
            tlpMain.Controls.Add(lblGroup, 0, 3);
            tlpMain.Controls.Add(cmbGroup, 1, 3);
            tlpMain.Controls.Add(lblRecordingChannel, 2, 0);
            tlpMain.Controls.Add(chkNotLogged, 0, 0);
            tlpMain.Controls.Add(lblTeleMode, 0, 2);
            tlpMain.Controls.Add(cmbTeleMode, 1, 2);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new Point(0, 42);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding(10);
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.Size = new Size(549, 278);
            tlpMain.TabIndex = 0;
            // 
            // grpRecording
            // 
            grpRecording.AutoSize = true;
            tlpMain.SetColumnSpan(grpRecording, 2);
            grpRecording.Controls.Add(tlpRecording);
            grpRecording.Dock = DockStyle.Top;
            grpRecording.Location = new Point(13, 36);
            grpRecording.Margin = new Padding(3, 3, 3, 13);
            grpRecording.Name = "grpRecording";
            grpRecording.Size = new Size(364, 152);
            grpRecording.TabIndex = 3;
            grpRecording.TabStop = false;
            grpRecording.Text = "Recording";
            // 
            // tlpRecording
            // 
            tlpRecording.AutoSize = true;
            tlpRecording.ColumnCount = 3;
            tlpRecording.ColumnStyles.Add(new ColumnStyle());
            tlpRecording.ColumnStyles.Add(new ColumnStyle());
            tlpRecording.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpRecording.Controls.Add(lblRate, 0, 0);
            tlpRecording.Controls.Add(cmbRate, 1, 0);
            tlpRecording.Controls.Add(cmbCondition, 1, 1);
            tlpRecording.Controls.Add(lblCondition, 0, 1);
            tlpRecording.Controls.Add(lblTrueRate, 0, 2);
            tlpRecording.Controls.Add(lblRateRedFactor, 0, 3);
            tlpRecording.Controls.Add(cmbTrueRate, 1, 2);
            tlpRecording.Controls.Add(nudRateRedFactor, 1, 3);
            tlpRecording.Controls.Add(lblPretrigger, 0, 4);
            tlpRecording.Controls.Add(nudPretrigger, 1, 4);
            tlpRecording.Controls.Add(lblRateRedFactorPreview, 2, 3);
            tlpRecording.Dock = DockStyle.Fill;
            tlpRecording.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpRecording.Location = new Point(3, 16);
            tlpRecording.Name = "tlpRecording";
            tlpRecording.RowCount = 5;
            tlpRecording.RowStyles.Add(new RowStyle());
            tlpRecording.RowStyles.Add(new RowStyle());
            tlpRecording.RowStyles.Add(new RowStyle());
            tlpRecording.RowStyles.Add(new RowStyle());
            tlpRecording.RowStyles.Add(new RowStyle());
            tlpRecording.Size = new Size(358, 133);
            tlpRecording.TabIndex = 0;
            // 
            // lblRate
            // 
            lblRate.AutoSize = true;
            lblRate.ForeColor = SystemColors.ControlText;
            lblRate.Location = new Point(3, 5);
            lblRate.Margin = new Padding(3, 5, 90, 0);
            lblRate.Name = "lblRate";
            lblRate.Size = new Size(33, 13);
            lblRate.TabIndex = 0;
            lblRate.Text = "&Rate:";
            // 
            // cmbRate
            // 
            cmbRate.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRate.Location = new Point(129, 3);
            cmbRate.Name = "cmbRate";
            cmbRate.Size = new Size(89, 21);
            cmbRate.TabIndex = 1;
            cmbRate.SelectedIndexChanged += new EventHandler(cmbRate_SelectedIndexChanged);
            // 
            // cmbCondition
            // 
            cmbCondition.BackColor = SystemColors.Window;
            tlpRecording.SetColumnSpan(cmbCondition, 2);
            cmbCondition.Dock = DockStyle.Top;
            cmbCondition.Location = new Point(129, 30);
            cmbCondition.MnemonicControl = lblCondition;
            cmbCondition.Name = "cmbCondition";
            cmbCondition.Size = new Size(226, 21);
            cmbCondition.TabIndex = 3;
            cmbCondition.EditButton_Clicked += new EventHandler(cmbCondition_EditButton_Clicked);
            cmbCondition.ValueChanged += new EventHandler(cmbCondition_ValueChanged);
            // 
            // lblCondition
            // 
            lblCondition.AutoSize = true;
            lblCondition.ForeColor = SystemColors.ControlText;
            lblCondition.Location = new Point(3, 32);
            lblCondition.Margin = new Padding(3, 5, 18, 0);
            lblCondition.Name = "lblCondition";
            lblCondition.Size = new Size(54, 13);
            lblCondition.TabIndex = 2;
            lblCondition.Text = "&Condition:";
            // 
            // lblTrueRate
            // 
            lblTrueRate.AutoSize = true;
            lblTrueRate.ForeColor = SystemColors.ControlText;
            lblTrueRate.Location = new Point(3, 59);
            lblTrueRate.Margin = new Padding(3, 5, 3, 0);
            lblTrueRate.Name = "lblTrueRate";
            lblTrueRate.Size = new Size(53, 13);
            lblTrueRate.TabIndex = 4;
            lblTrueRate.Text = "Tr&ue rate:";
            // 
            // lblRateRedFactor
            // 
            lblRateRedFactor.AutoSize = true;
            lblRateRedFactor.ForeColor = SystemColors.ControlText;
            lblRateRedFactor.Location = new Point(3, 86);
            lblRateRedFactor.Margin = new Padding(3, 5, 3, 0);
            lblRateRedFactor.Name = "lblRateRedFactor";
            lblRateRedFactor.Size = new Size(110, 13);
            lblRateRedFactor.TabIndex = 6;
            lblRateRedFactor.Text = "Rate reduction &factor:";
            // 
            // cmbTrueRate
            // 
            cmbTrueRate.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTrueRate.Location = new Point(129, 57);
            cmbTrueRate.Name = "cmbTrueRate";
            cmbTrueRate.Size = new Size(89, 21);
            cmbTrueRate.TabIndex = 5;
            cmbTrueRate.SelectedIndexChanged += new EventHandler(cmbTrueRate_SelectedIndexChanged);
            // 
            // nudRateRedFactor
            // 
            nudRateRedFactor.Location = new Point(129, 84);
            nudRateRedFactor.Name = "nudRateRedFactor";
            nudRateRedFactor.Size = new Size(89, 20);
            nudRateRedFactor.TabIndex = 7;
            nudRateRedFactor.ValueChanged += new EventHandler(nudRateRedFactor_ValueChanged);
            // 
            // lblPretrigger
            // 
            lblPretrigger.AutoSize = true;
            lblPretrigger.ForeColor = SystemColors.ControlText;
            lblPretrigger.Location = new Point(3, 112);
            lblPretrigger.Margin = new Padding(3, 5, 3, 0);
            lblPretrigger.Name = "lblPretrigger";
            lblPretrigger.Size = new Size(77, 13);
            lblPretrigger.TabIndex = 9;
            lblPretrigger.Text = "&Pretrigger (ms):";
            // 
            // nudPretrigger
            // 
            nudPretrigger.Location = new Point(129, 110);
            nudPretrigger.MnemonicControl = lblPretrigger;
            nudPretrigger.Name = "nudPretrigger";
            nudPretrigger.Size = new Size(89, 20);
            nudPretrigger.TabIndex = 10;
            nudPretrigger.ValueChanged += new EventHandler(nudPretrigger_ValueChanged);
            // 
            // lblRateRedFactorPreview
            // 
            lblRateRedFactorPreview.AutoSize = true;
            lblRateRedFactorPreview.ForeColor = SystemColors.ControlText;
            lblRateRedFactorPreview.Location = new Point(224, 86);
            lblRateRedFactorPreview.Margin = new Padding(3, 5, 3, 0);
            lblRateRedFactorPreview.Name = "lblRateRedFactorPreview";
            lblRateRedFactorPreview.Size = new Size(45, 13);
            lblRateRedFactorPreview.TabIndex = 8;
            lblRateRedFactorPreview.Text = "Preview";
            // 
            // lbxRecordingChannels
            // 
            lbxRecordingChannels.Dock = DockStyle.Fill;
            lbxRecordingChannels.Location = new Point(393, 36);
            lbxRecordingChannels.Margin = new Padding(13, 3, 3, 3);
            lbxRecordingChannels.Name = "lbxRecordingChannels";
            tlpMain.SetRowSpan(lbxRecordingChannels, 3);
            lbxRecordingChannels.SelectionMode = SelectionMode.None;
            lbxRecordingChannels.Size = new Size(143, 229);
            lbxRecordingChannels.Sorted = true;
            lbxRecordingChannels.TabIndex = 7;
            lbxRecordingChannels.TabStop = false;
            lbxRecordingChannels.UseTabStops = false;
            // 
            // lblGroup
            // 
            lblGroup.AutoSize = true;
            lblGroup.ForeColor = SystemColors.ControlText;
            lblGroup.Location = new Point(13, 233);
            lblGroup.Margin = new Padding(3, 5, 3, 0);
            lblGroup.Name = "lblGroup";
            lblGroup.Size = new Size(39, 13);
            lblGroup.TabIndex = 1;
            lblGroup.Text = "&Group:";
            // 
            // cmbGroup
            // 
            cmbGroup.Dock = DockStyle.Top;
            cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGroup.Location = new Point(146, 231);
            cmbGroup.Name = "cmbGroup";
            cmbGroup.Size = new Size(231, 21);
            cmbGroup.Sorted = true;
            cmbGroup.TabIndex = 2;
            // 
            // chkNotLogged
            // 
            chkNotLogged.AutoSize = true;
            chkNotLogged.Location = new Point(13, 13);
            chkNotLogged.Margin = new Padding(3, 3, 54, 3);
            chkNotLogged.Name = "chkNotLogged";
            chkNotLogged.Size = new Size(76, 17);
            chkNotLogged.TabIndex = 0;
            chkNotLogged.Text = "&not logged";
            chkNotLogged.UseVisualStyleBackColor = true;
            chkNotLogged.CheckedChanged += new EventHandler(chkNotLogged_CheckedChanged);
            // 
            // lblTeleMode
            // 
            lblTeleMode.AutoSize = true;
            lblTeleMode.ForeColor = SystemColors.ControlText;
            lblTeleMode.Location = new Point(13, 206);
            lblTeleMode.Margin = new Padding(3, 5, 3, 0);
            lblTeleMode.Name = "lblTeleMode";
            lblTeleMode.Size = new Size(0, 13);
            lblTeleMode.TabIndex = 4;
            // 
            // cmbTeleMode
            // 
            cmbTeleMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTeleMode.Location = new Point(146, 204);
            cmbTeleMode.Name = "cmbTeleMode";
            cmbTeleMode.Size = new Size(89, 21);
            cmbTeleMode.TabIndex = 5;
            // 
            // errorProvider
            // 
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            errorProvider.RightToLeft = true;
            // 
            // LoggingChannelC60MultiDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(549, 373);
            Controls.Add(tlpMain);
            DescriptionText = "";
            MinimumSize = new Size(565, 412);
            Name = "LoggingChannelC60MultiDlg";
            Text = "Edit Recording Channels";
            ButtonClicked += new EventHandler(Dlg_ButtonClicked);
            Controls.SetChildIndex(pnlTop, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            grpRecording.ResumeLayout(false);
            grpRecording.PerformLayout();
            tlpRecording.ResumeLayout(false);
            tlpRecording.PerformLayout();
            ((ISupportInitialize)nudRateRedFactor).EndInit();
            ((ISupportInitialize)nudPretrigger).EndInit();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
