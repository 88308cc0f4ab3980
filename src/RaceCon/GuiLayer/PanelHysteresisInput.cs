/*
 * A wizard page edits a hysteresis source: the user picks an input channel and an output unit,
 * then sets two outputs, two switching thresholds with their delays, a power-on delay and a
 * default state, and sees a preview graph. InitPanel copies HysteresisSourceWizardData into the
 * controls. IsInputValid checks the channel and the threshold order when moving forward, and
 * BeforePanelLeave copies the controls back into the wizard data. The mInitialized flag is shared
 * by InitPanel and the channel handler, so channel defaults are not applied while InitPanel is
 * loading. Edits redraw the preview through drawZedGraph, which passes the current values to
 * drawState.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static RaceCon.Common.ECC;
using Unit = RaceCon.Common.ECC.Unit;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// zedGraph, drawState, UpdateNavigation and HysteresisSourceWizardData are inherited from the
    /// base classes; this class only fills and reads the controls around them.
    /// </summary>
    internal class PanelHysteresisInput : PanelHysteresisBase
    {
        /// <summary>
        /// This is false before the first InitPanel and stays false until InitPanel reaches its
        /// last line; cmbInputChannel_ValueChanged returns at once while it is false.
        /// </summary>
        private bool mInitialized;

        /// <summary>
        /// errorProvider is created with this container, so disposing the container in Dispose also
        /// disposes the error provider.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GardeVik.ComboBoxEdit cmbInputChannel;
        private GardeVik.MSRNumericUpDown nudPowerOnDelay;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblInputChannel;
        private System.Windows.Forms.ComboBox cmbUnitGroup;
        private System.Windows.Forms.ComboBox cmbUnit;
        private System.Windows.Forms.GroupBox grpStateB;
        private GardeVik.MSRNumericUpDown nudOutputB;
        private System.Windows.Forms.Label lblUnitOutputB;
        private GardeVik.MSRNumericUpDown nudDelayBA;
        private System.Windows.Forms.Label lblThresholdBA;
        private System.Windows.Forms.Label lblUnitThresholdBA;
        private GardeVik.MSRNumericUpDown nudThresholdBA;
        private System.Windows.Forms.GroupBox grpStateA;
        private System.Windows.Forms.Label lblUnitOutputA;
        private GardeVik.MSRNumericUpDown nudOutputA;
        private System.Windows.Forms.Label lblUnitDelayAB;
        private GardeVik.MSRNumericUpDown nudDelayAB;
        private System.Windows.Forms.Label lblThresholdAB;
        private System.Windows.Forms.Label lblUnitThresholdAB;
        private GardeVik.MSRNumericUpDown nudThresholdAB;
        private System.Windows.Forms.ComboBox cmbDefaultState;
        private System.Windows.Forms.Label lblDelayAB;
        private System.Windows.Forms.TableLayoutPanel tlpMain;

        public PanelHysteresisInput(WizardController controller)
        {
            InitializeComponent();
            cmbInputChannel.Tag = typeof(InputChannelRef);
            nudOutputA.Tag      = typeof(HysteresisInput);

            // Outputs are limited to 0..uint.MaxValue and delays to 0..ushort.MaxValue so the
            // casts in BeforePanelLeave stay in range; these override the designer limits.
            nudOutputA.Minimum = nudOutputB.Minimum = decimal.Zero;
            nudOutputA.Maximum = nudOutputB.Maximum = uint.MaxValue;

            nudDelayAB.Minimum = nudDelayBA.Minimum = nudPowerOnDelay.Minimum = decimal.Zero;
            // This replaces the designer maxima of 3000 for power-on delay and 10000000 for delay
            // B->A with 65535.
            nudDelayAB.Maximum = nudDelayBA.Maximum = nudPowerOnDelay.Maximum = ushort.MaxValue;

            cmbUnitGroup.Items.AddRange(Units.getSortedUnitGroups());
            // The items are the DefaultStates descriptions in array order, so drawZedGraph can
            // cast SelectedIndex straight back to DefaultStates.
            cmbDefaultState.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DefaultStates)));

            // Any change to an output, a threshold or the default state redraws the preview.
            nudOutputA.ValueChanged      += updateZedGraph;
            // The threshold controls also keep the nudThreshold_ValueChanged handler wired in the
            // designer, so one change both clears the threshold error and redraws.
            nudThresholdAB.ValueChanged  += updateZedGraph;
            nudOutputB.ValueChanged      += updateZedGraph;
            nudThresholdBA.ValueChanged  += updateZedGraph;
            cmbDefaultState.SelectedIndexChanged += updateZedGraph;
        }

        public override void InitPanel()
        {
            // Cleared while the controls are being filled so that cmbInputChannel_ValueChanged
            // does not overwrite the stored thresholds with default percentages.
            mInitialized = false;

            Channel ic = HysteresisSourceWizardData.InputChannel;

            // Without a stored channel, the x-axis title and both threshold unit labels are empty.
            string xTitle = ic != null ? ic.Unit : string.Empty;
            string yTitle = HysteresisSourceWizardData.Unit.Name;
            zedGraph.GraphPane.XAxis.Title.Text = xTitle;
            zedGraph.GraphPane.YAxis.Title.Text = yTitle;

            // Selecting the group runs cmbUnitGroup_SelectedIndexChanged, which rebuilds cmbUnit
            // and preselects the group's default unit; the next line then replaces that with the
            // stored unit.
            cmbUnitGroup.SelectedItem = HysteresisSourceWizardData.UnitGroup;
            cmbUnit.SelectedItem = HysteresisSourceWizardData.Unit;

            if (ic != null)
            {
                // The channel range is clamped to the decimal range before conversion, because
                // Convert.ToDecimal throws OverflowException for a double outside it.
                nudThresholdAB.Minimum = nudThresholdBA.Minimum = ic.Min <= (double)decimal.MinValue ? decimal.MinValue : Convert.ToDecimal(ic.Min);
                // Example: a channel with Max = 1e30 is above decimal.MaxValue, which is about
                // 7.9e28, so the maximum becomes decimal.MaxValue instead of raising an exception.
                nudThresholdAB.Maximum = nudThresholdBA.Maximum = ic.Max >= (double)decimal.MaxValue ? decimal.MaxValue : Convert.ToDecimal(ic.Max);
            }
            else
            {
                // With no channel, the thresholds may take any decimal value.
                nudThresholdAB.Minimum = nudThresholdBA.Minimum = decimal.MinValue;
                nudThresholdAB.Maximum = nudThresholdBA.Maximum = decimal.MaxValue;
            }

            lblUnitThresholdAB.Text = lblUnitThresholdBA.Text = xTitle;

            // Values are applied only after the threshold limits above are set, so stored
            // thresholds inside the channel range are accepted.
            nudOutputA.Value     = Convert.ToDecimal(HysteresisSourceWizardData.OutputA);
            nudThresholdAB.Value = Convert.ToDecimal(HysteresisSourceWizardData.ThresholdAB);
            nudDelayAB.Value     = HysteresisSourceWizardData.DelayAB;

            nudOutputB.Value     = Convert.ToDecimal(HysteresisSourceWizardData.OutputB);
            nudThresholdBA.Value = Convert.ToDecimal(HysteresisSourceWizardData.ThresholdBA);
            nudDelayBA.Value     = HysteresisSourceWizardData.DelayBA;
            nudPowerOnDelay.Value = HysteresisSourceWizardData.PowerOnDelay;
            // The stored default state is used as a combo index, so it must stay in step with the
            // order of the DefaultStates description array.
            cmbDefaultState.SelectedIndex = HysteresisSourceWizardData.DefaultState;            

            // The cast to Platform means this panel only works when the wizard device is a
            // Platform; the list is rebuilt on every InitPanel.
            var items = new List<object>((HysteresisSourceWizardData.Device as Platform).getAvailableGearInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, HysteresisSourceWizardData.MeasSource).ToArray());
            cmbInputChannel.fillItemList(items);
            // Set after filling the list so the stored channel can be matched among the new items.
            cmbInputChannel.SelectedItem = ic;

            // Drawn explicitly because the earlier redraws return without drawing while no channel
            // is selected.
            drawZedGraph();

            // This is set last, so any ValueChanged raised by selecting the stored channel is
            // ignored and the loaded thresholds are kept.
            mInitialized = true;
        }

        /// <summary>
        /// Going back never validates, so the user can leave the page with incomplete input.
        /// </summary>
        public override bool IsInputValid(LeaveAction action)
        {
            if (action == LeaveAction.Previous) 
                return true;

            // Old errors are cleared first so that only the first failing rule is shown.
            errorProvider.SetError(lblInputChannel, string.Empty);
            errorProvider.SetError(nudThresholdAB, string.Empty);
            
            if (cmbInputChannel.SelectedItem == null)
            {
                errorProvider.SetError(lblInputChannel, "Please select a input channel.");
                return false;
            }

            // Hysteresis needs a strict gap; equal thresholds are rejected as well as reversed
            // ones.
            if(nudThresholdAB.Value <= nudThresholdBA.Value)
            {
                errorProvider.SetError(nudThresholdAB, "Threshold A->B must be higher than Threshold B->A.");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Runs for every leave action, including Previous, so unvalidated values are still written
        /// back to the wizard data.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // The as casts store null when nothing is selected, and do not throw.
            HysteresisSourceWizardData.InputChannel  = cmbInputChannel.SelectedItem as Channel;
            HysteresisSourceWizardData.UnitGroup     = cmbUnitGroup.SelectedItem as UnitGroup;
            HysteresisSourceWizardData.Unit          = cmbUnit.SelectedItem as Unit;

            HysteresisSourceWizardData.OutputA       = Convert.ToDouble(nudOutputA.Value);
            HysteresisSourceWizardData.ThresholdAB   = Convert.ToDouble(nudThresholdAB.Value);
            // The delay limits are set to ushort.MaxValue in the constructor, so these casts
            // cannot overflow.
            HysteresisSourceWizardData.DelayAB       = (ushort)nudDelayAB.Value;
            HysteresisSourceWizardData.OutputB       = Convert.ToDouble(nudOutputB.Value);
            HysteresisSourceWizardData.ThresholdBA   = Convert.ToDouble(nudThresholdBA.Value);
            // A cast from decimal to ushort drops any fraction toward zero; for example, 12.7
            // becomes 12.
            HysteresisSourceWizardData.DelayBA       = (ushort)nudDelayBA.Value;
            HysteresisSourceWizardData.PowerOnDelay  = (ushort)nudPowerOnDelay.Value;
            // SelectedIndex is -1 when nothing is selected, which would wrap to 255 in this byte
            // cast.
            HysteresisSourceWizardData.DefaultState  = (byte)cmbDefaultState.SelectedIndex;
        }

        /// <summary>
        /// After InitPanel, picking a channel adapts the threshold limits, the unit labels and the
        /// default thresholds to that channel, then redraws and updates navigation.
        /// </summary>
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) 
                return;

            errorProvider.SetError(lblInputChannel, string.Empty);

            Channel channel = cmbInputChannel.SelectedItem as Channel;
            // When the selection is cleared, the limits and thresholds are left as they were.
            if (channel == null) 
                return;

            // Same decimal clamp as in InitPanel; the limits must be set before any Value below,
            // since a threshold outside the new range would otherwise be rejected.
            nudThresholdAB.Minimum = nudThresholdBA.Minimum = channel.Min <= (double)decimal.MinValue ? decimal.MinValue : Convert.ToDecimal(channel.Min);
            nudThresholdAB.Maximum = nudThresholdBA.Maximum = channel.Max >= (double)decimal.MaxValue ? decimal.MaxValue : Convert.ToDecimal(channel.Max);

            lblUnitThresholdAB.Text = lblUnitThresholdBA.Text = channel.Unit;

            // A 0..1 channel is treated as a binary input, so the thresholds go straight to the
            // two ends of the range.
            if (channel.Min == 0.0d && channel.Max == 1.0d)
            {
                // For example, Min 0 and Max 1 give A->B = 1 and B->A = 0, which passes the strict
                // A->B > B->A check in IsInputValid.
                nudThresholdAB.Value = 1; 
                nudThresholdBA.Value = 0;
            }
            else
            {
                // Both thresholds are reset to fractions of the channel maximum when the current
                // value is at or above it, or when the maximum is below 100, so a range such as
                // 0..50 does not keep the fixed 90/80 defaults. Example: Max = 50 gives A->B =
                // trunc(50/100*90) = 45 and B->A = trunc(40) = 40.
                if ((double)nudThresholdAB.Value >= channel.Max || channel.Max < 100.0f)
                    nudThresholdAB.Value = clampThreshold(Convert.ToDecimal(Math.Truncate((channel.Max / 100) * 90.0f))); // 90%
                else
                    nudThresholdAB.Value = clampThreshold(90);

                // Example with Max = 200: a current B->A of 50 is replaced by the fixed 80, while
                // a current B->A of 200 becomes trunc(2 * 80) = 160.
                if ((double)nudThresholdBA.Value >= channel.Max || channel.Max < 100.0f)
                {
                    nudThresholdBA.Value = clampThreshold(Convert.ToDecimal(Math.Truncate((channel.Max / 100) * 80.0f))); // 80%
                    // For small maxima the truncated 90% and 80% can coincide, which would fail
                    // the A->B > B->A check. Example: Max = 5 gives trunc(4.5) = 4 and trunc(4.0)
                    // = 4, so B->A falls back to trunc(3.0) = 3.
                    if (nudThresholdBA.Value == nudThresholdAB.Value) // ensure not same value
                        nudThresholdBA.Value = clampThreshold(Convert.ToDecimal(Math.Truncate((channel.Max / 100) * 60.0f))); // 60%
                }
                else
                    nudThresholdBA.Value = clampThreshold(80);
            }

            drawZedGraph();

            UpdateNavigation();
        }

        /// <summary>
        /// Both threshold controls get the same limits, so clamping against the A-&gt;B limits
        /// suits either. Example: for a channel range of 85..300, the fixed 80 becomes 85 and the
        /// fixed 90 stays 90.
        /// </summary>
        private decimal clampThreshold(decimal value)
        {
            return Math.Min(nudThresholdAB.Maximum, Math.Max(nudThresholdAB.Minimum, value));
        }

        /// <summary>
        /// Lets the selected channel be edited in place; the combo is refreshed only when editing
        /// reports a change.
        /// </summary>
        private void cmbInputChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            ComboBoxEdit cmb = sender as ComboBoxEdit;

            // If sender is not a ComboBoxEdit, cmb is null, box is null and nothing happens.
            var box = cmb?.SelectedItem as BoxElement;
            if (box != null && box.RequestEditing(sender))
                cmb.Refresh();
        }

        /// <summary>
        /// The unit list is rebuilt for the new group and the group's default unit is preselected.
        /// </summary>
        private void cmbUnitGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            UnitGroup ug = cmbUnitGroup.SelectedItem as UnitGroup;
            Unit unit = ug.getDefaultUnit();

            cmbUnit.Items.Clear();
            // Units are added in the order in which the dictionary enumerates them.
            foreach (KeyValuePair<int, Unit> pair in ug.UnitsDict)
                cmbUnit.Items.Add(pair.Value);

            // Selecting the default unit raises cmbUnit_SelectedIndexChanged, which updates the
            // output unit labels and redraws.
            cmbUnit.SelectedItem = unit;
        }

        private void cmbUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the unit list raises this event with no selection, so the null check skips
            // that case.
            if (cmbUnit.SelectedItem != null)
            {
                lblUnitOutputA.Text = lblUnitOutputB.Text = cmbUnit.SelectedItem.ToString();
                drawZedGraph();
            }
        }

        /// <summary>
        /// The designer wires this to both threshold controls. It clears only the A-&gt;B error,
        /// because that is where IsInputValid reports the threshold-order rule.
        /// </summary>
        private void nudThreshold_ValueChanged(object sender, EventArgs e)
        {
            errorProvider.SetError(nudThresholdAB, string.Empty);
        }

        private void updateZedGraph(object sender, EventArgs e)
        {
            drawZedGraph();
        }

        /// <summary>
        /// Nothing is drawn until a channel is chosen, because the x-axis unit comes from the
        /// channel.
        /// </summary>
        private void drawZedGraph()
        {
            Channel ic = cmbInputChannel.SelectedItem as Channel;
            if (ic == null)
                return;

            // Values are rounded to 8 places before the decimal to double conversion for the
            // graph.
            drawState((double)Math.Round(nudThresholdBA.Value, 8), (double)Math.Round(nudOutputA.Value, 8),
                      (double)Math.Round(nudThresholdAB.Value, 8), (double)Math.Round(nudOutputB.Value, 8), 
                      ic.Unit, 
                      cmbUnit.SelectedItem.ToString(), 
                      (DefaultStates)cmbDefaultState.SelectedIndex);
        }

        /// <summary>
        /// base.Dispose runs whether or not disposing is true and whether or not components exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, places them in an eight-row, three-column table docked to the right
        /// of the preview graph, and wires the channel, unit and threshold events; the constructor
        /// later overrides the designer limits on the output and delay controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblUnitGroup;
            System.Windows.Forms.Label lblUnit;
            System.Windows.Forms.Label lblOutputA;
            System.Windows.Forms.Label lblOutputB;
            System.Windows.Forms.Label lblDelayBA;
            System.Windows.Forms.Label lblUnitDelayBA;
            System.Windows.Forms.Label lblPowerOnDelay;
            System.Windows.Forms.Label lblDefaultState;
            System.Windows.Forms.Label lblUnitPowerOnDelay;
            this.cmbInputChannel = new GardeVik.ComboBoxEdit();
            this.lblInputChannel = new System.Windows.Forms.Label();
            this.nudPowerOnDelay = new GardeVik.MSRNumericUpDown();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.cmbDefaultState = new System.Windows.Forms.ComboBox();
            this.grpStateB = new System.Windows.Forms.GroupBox();
            this.lblThresholdBA = new System.Windows.Forms.Label();
            this.nudThresholdBA = new GardeVik.MSRNumericUpDown();
            this.nudOutputB = new GardeVik.MSRNumericUpDown();
            this.lblUnitOutputB = new System.Windows.Forms.Label();
            this.lblUnitThresholdBA = new System.Windows.Forms.Label();
            this.nudDelayBA = new GardeVik.MSRNumericUpDown();
            this.grpStateA = new System.Windows.Forms.GroupBox();
            this.lblDelayAB = new System.Windows.Forms.Label();
            this.nudThresholdAB = new GardeVik.MSRNumericUpDown();
            this.lblThresholdAB = new System.Windows.Forms.Label();
            this.lblUnitThresholdAB = new System.Windows.Forms.Label();
            this.nudOutputA = new GardeVik.MSRNumericUpDown();
            this.lblUnitOutputA = new System.Windows.Forms.Label();
            this.nudDelayAB = new GardeVik.MSRNumericUpDown();
            this.lblUnitDelayAB = new System.Windows.Forms.Label();
            this.cmbUnitGroup = new System.Windows.Forms.ComboBox();
            this.cmbUnit = new System.Windows.Forms.ComboBox();
            lblUnitGroup = new System.Windows.Forms.Label();
            lblUnit = new System.Windows.Forms.Label();
            lblOutputA = new System.Windows.Forms.Label();
            lblOutputB = new System.Windows.Forms.Label();
            lblDelayBA = new System.Windows.Forms.Label();
            lblUnitDelayBA = new System.Windows.Forms.Label();
            lblPowerOnDelay = new System.Windows.Forms.Label();
            lblDefaultState = new System.Windows.Forms.Label();
            lblUnitPowerOnDelay = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudPowerOnDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.grpStateB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThresholdBA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutputB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayBA)).BeginInit();
            this.grpStateA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThresholdAB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutputA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayAB)).BeginInit();
            this.SuspendLayout();
            // 
            // zedGraph
            // 
            this.zedGraph.Size = new System.Drawing.Size(423, 354);
            this.zedGraph.TabIndex = 0;
            // 
            // lblUnitGroup
            // 
            lblUnitGroup.AutoSize = true;
            this.tlpMain.SetColumnSpan(lblUnitGroup, 2);
            lblUnitGroup.Dock = System.Windows.Forms.DockStyle.Top;
            lblUnitGroup.Location = new System.Drawing.Point(13, 47);
            lblUnitGroup.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblUnitGroup.Name = "lblUnitGroup";
            lblUnitGroup.Size = new System.Drawing.Size(112, 13);
            lblUnitGroup.TabIndex = 2;
            lblUnitGroup.Text = "Unit &group";
            // 
            // lblUnit
            // 
            lblUnit.AutoSize = true;
            lblUnit.Location = new System.Drawing.Point(131, 47);
            lblUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblUnit.Name = "lblUnit";
            lblUnit.Size = new System.Drawing.Size(26, 13);
            lblUnit.TabIndex = 4;
            lblUnit.Text = "&Unit";
            // 
            // lblOutputA
            // 
            lblOutputA.AutoSize = true;
            lblOutputA.Location = new System.Drawing.Point(6, 21);
            lblOutputA.Name = "lblOutputA";
            lblOutputA.Size = new System.Drawing.Size(49, 13);
            lblOutputA.TabIndex = 0;
            lblOutputA.Text = "Output &A";
            // 
            // lblOutputB
            // 
            lblOutputB.AutoSize = true;
            lblOutputB.Location = new System.Drawing.Point(6, 22);
            lblOutputB.Name = "lblOutputB";
            lblOutputB.Size = new System.Drawing.Size(49, 13);
            lblOutputB.TabIndex = 0;
            lblOutputB.Text = "Output &B";
            // 
            // lblDelayBA
            // 
            lblDelayBA.AutoSize = true;
            lblDelayBA.Location = new System.Drawing.Point(6, 74);
            lblDelayBA.Name = "lblDelayBA";
            lblDelayBA.Size = new System.Drawing.Size(60, 13);
            lblDelayBA.TabIndex = 6;
            lblDelayBA.Text = "Delay B->A";
            // 
            // lblUnitDelayBA
            // 
            lblUnitDelayBA.AutoSize = true;
            lblUnitDelayBA.Location = new System.Drawing.Point(168, 74);
            lblUnitDelayBA.Name = "lblUnitDelayBA";
            lblUnitDelayBA.Size = new System.Drawing.Size(20, 13);
            lblUnitDelayBA.TabIndex = 8;
            lblUnitDelayBA.Text = "ms";
            // 
            // lblPowerOnDelay
            // 
            lblPowerOnDelay.AutoSize = true;
            this.tlpMain.SetColumnSpan(lblPowerOnDelay, 2);
            lblPowerOnDelay.Dock = System.Windows.Forms.DockStyle.Fill;
            lblPowerOnDelay.Location = new System.Drawing.Point(13, 312);
            lblPowerOnDelay.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblPowerOnDelay.Name = "lblPowerOnDelay";
            lblPowerOnDelay.Size = new System.Drawing.Size(112, 13);
            lblPowerOnDelay.TabIndex = 8;
            lblPowerOnDelay.Text = "Power on delay";
            // 
            // lblDefaultState
            // 
            lblDefaultState.AutoSize = true;
            lblDefaultState.Dock = System.Windows.Forms.DockStyle.Fill;
            lblDefaultState.Location = new System.Drawing.Point(131, 312);
            lblDefaultState.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblDefaultState.Name = "lblDefaultState";
            lblDefaultState.Size = new System.Drawing.Size(74, 13);
            lblDefaultState.TabIndex = 11;
            lblDefaultState.Text = "Default &state";
            // 
            // lblUnitPowerOnDelay
            // 
            lblUnitPowerOnDelay.AutoSize = true;
            lblUnitPowerOnDelay.Dock = System.Windows.Forms.DockStyle.Top;
            lblUnitPowerOnDelay.Location = new System.Drawing.Point(103, 331);
            lblUnitPowerOnDelay.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            lblUnitPowerOnDelay.Name = "lblUnitPowerOnDelay";
            lblUnitPowerOnDelay.Size = new System.Drawing.Size(22, 13);
            lblUnitPowerOnDelay.TabIndex = 10;
            lblUnitPowerOnDelay.Text = "ms";
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.BackColor = System.Drawing.Color.Transparent;
            this.tlpMain.SetColumnSpan(this.cmbInputChannel, 3);
            this.cmbInputChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbInputChannel.Location = new System.Drawing.Point(13, 16);
            this.cmbInputChannel.MnemonicControl = this.lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new System.Drawing.Size(192, 22);
            this.cmbInputChannel.TabIndex = 1;
            this.cmbInputChannel.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            this.cmbInputChannel.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // lblInputChannel
            // 
            this.lblInputChannel.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInputChannel, 3);
            this.lblInputChannel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblInputChannel.Location = new System.Drawing.Point(13, 0);
            this.lblInputChannel.Name = "lblInputChannel";
            this.lblInputChannel.Size = new System.Drawing.Size(192, 13);
            this.lblInputChannel.TabIndex = 0;
            this.lblInputChannel.Text = "Input &channel";
            // 
            // nudPowerOnDelay
            // 
            this.nudPowerOnDelay.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudPowerOnDelay.Location = new System.Drawing.Point(13, 328);
            this.nudPowerOnDelay.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.nudPowerOnDelay.Name = "nudPowerOnDelay";
            this.nudPowerOnDelay.Size = new System.Drawing.Size(87, 20);
            this.nudPowerOnDelay.TabIndex = 9;
            this.nudPowerOnDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudPowerOnDelay.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpMain.Controls.Add(this.lblInputChannel, 0, 0);
            this.tlpMain.Controls.Add(this.cmbInputChannel, 0, 1);
            this.tlpMain.Controls.Add(this.nudPowerOnDelay, 0, 7);
            this.tlpMain.Controls.Add(lblUnitPowerOnDelay, 1, 7);
            this.tlpMain.Controls.Add(this.cmbDefaultState, 2, 7);
            this.tlpMain.Controls.Add(lblDefaultState, 2, 6);
            this.tlpMain.Controls.Add(lblPowerOnDelay, 0, 6);
            this.tlpMain.Controls.Add(this.grpStateB, 0, 5);
            this.tlpMain.Controls.Add(this.grpStateA, 0, 4);
            this.tlpMain.Controls.Add(this.cmbUnitGroup, 0, 3);
            this.tlpMain.Controls.Add(this.cmbUnit, 2, 3);
            this.tlpMain.Controls.Add(lblUnit, 2, 2);
            this.tlpMain.Controls.Add(lblUnitGroup, 0, 2);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Right;
            this.tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tlpMain.Location = new System.Drawing.Point(433, 10);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.tlpMain.RowCount = 8;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(208, 354);
            this.tlpMain.TabIndex = 1;
            // 
            // cmbDefaultState
            // 
            this.cmbDefaultState.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbDefaultState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultState.Location = new System.Drawing.Point(131, 327);
            this.cmbDefaultState.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.cmbDefaultState.Name = "cmbDefaultState";
            this.cmbDefaultState.Size = new System.Drawing.Size(74, 21);
            this.cmbDefaultState.TabIndex = 12;
            // 
            // grpStateB
            // 
            this.tlpMain.SetColumnSpan(this.grpStateB, 3);
            this.grpStateB.Controls.Add(this.lblThresholdBA);
            this.grpStateB.Controls.Add(lblOutputB);
            this.grpStateB.Controls.Add(this.nudThresholdBA);
            this.grpStateB.Controls.Add(this.nudOutputB);
            this.grpStateB.Controls.Add(this.lblUnitOutputB);
            this.grpStateB.Controls.Add(lblDelayBA);
            this.grpStateB.Controls.Add(this.lblUnitThresholdBA);
            this.grpStateB.Controls.Add(lblUnitDelayBA);
            this.grpStateB.Controls.Add(this.nudDelayBA);
            this.grpStateB.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpStateB.Location = new System.Drawing.Point(10, 202);
            this.grpStateB.Margin = new System.Windows.Forms.Padding(0, 6, 0, 3);
            this.grpStateB.Name = "grpStateB";
            this.grpStateB.Size = new System.Drawing.Size(198, 101);
            this.grpStateB.TabIndex = 7;
            this.grpStateB.TabStop = false;
            this.grpStateB.Text = "State B";
            // 
            // lblThresholdBA
            // 
            this.lblThresholdBA.AutoSize = true;
            this.lblThresholdBA.Location = new System.Drawing.Point(6, 50);
            this.lblThresholdBA.Name = "lblThresholdBA";
            this.lblThresholdBA.Size = new System.Drawing.Size(80, 13);
            this.lblThresholdBA.TabIndex = 3;
            this.lblThresholdBA.Text = "Threshold B->A";
            // 
            // nudThresholdBA
            // 
            this.nudThresholdBA.AutoDecimalPlaces = true;
            this.nudThresholdBA.Location = new System.Drawing.Point(96, 43);
            this.nudThresholdBA.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudThresholdBA.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudThresholdBA.Name = "nudThresholdBA";
            this.nudThresholdBA.Size = new System.Drawing.Size(66, 20);
            this.nudThresholdBA.TabIndex = 4;
            this.nudThresholdBA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudThresholdBA.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudThresholdBA.ValueChanged += new System.EventHandler(this.nudThreshold_ValueChanged);
            // 
            // nudOutputB
            // 
            this.nudOutputB.AutoDecimalPlaces = true;
            this.nudOutputB.Location = new System.Drawing.Point(96, 15);
            this.nudOutputB.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudOutputB.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudOutputB.Name = "nudOutputB";
            this.nudOutputB.Size = new System.Drawing.Size(66, 20);
            this.nudOutputB.TabIndex = 1;
            this.nudOutputB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOutputB.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblUnitOutputB
            // 
            this.lblUnitOutputB.AutoSize = true;
            this.lblUnitOutputB.Location = new System.Drawing.Point(168, 22);
            this.lblUnitOutputB.Name = "lblUnitOutputB";
            this.lblUnitOutputB.Size = new System.Drawing.Size(15, 13);
            this.lblUnitOutputB.TabIndex = 2;
            this.lblUnitOutputB.Text = "%";
            // 
            // lblUnitThresholdBA
            // 
            this.lblUnitThresholdBA.AutoSize = true;
            this.lblUnitThresholdBA.Location = new System.Drawing.Point(168, 50);
            this.lblUnitThresholdBA.Name = "lblUnitThresholdBA";
            this.lblUnitThresholdBA.Size = new System.Drawing.Size(14, 13);
            this.lblUnitThresholdBA.TabIndex = 5;
            this.lblUnitThresholdBA.Text = "C";
            // 
            // nudDelayBA
            // 
            this.nudDelayBA.Location = new System.Drawing.Point(96, 72);
            this.nudDelayBA.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudDelayBA.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nudDelayBA.Name = "nudDelayBA";
            this.nudDelayBA.Size = new System.Drawing.Size(66, 20);
            this.nudDelayBA.TabIndex = 7;
            this.nudDelayBA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDelayBA.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // grpStateA
            // 
            this.tlpMain.SetColumnSpan(this.grpStateA, 3);
            this.grpStateA.Controls.Add(this.lblDelayAB);
            this.grpStateA.Controls.Add(this.nudThresholdAB);
            this.grpStateA.Controls.Add(this.lblThresholdAB);
            this.grpStateA.Controls.Add(this.lblUnitThresholdAB);
            this.grpStateA.Controls.Add(this.nudOutputA);
            this.grpStateA.Controls.Add(lblOutputA);
            this.grpStateA.Controls.Add(this.lblUnitOutputA);
            this.grpStateA.Controls.Add(this.nudDelayAB);
            this.grpStateA.Controls.Add(this.lblUnitDelayAB);
            this.grpStateA.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpStateA.Location = new System.Drawing.Point(10, 93);
            this.grpStateA.Margin = new System.Windows.Forms.Padding(0, 6, 0, 3);
            this.grpStateA.Name = "grpStateA";
            this.grpStateA.Size = new System.Drawing.Size(198, 100);
            this.grpStateA.TabIndex = 6;
            this.grpStateA.TabStop = false;
            this.grpStateA.Text = "State A";
            // 
            // lblDelayAB
            // 
            this.lblDelayAB.AutoSize = true;
            this.lblDelayAB.Location = new System.Drawing.Point(6, 73);
            this.lblDelayAB.Name = "lblDelayAB";
            this.lblDelayAB.Size = new System.Drawing.Size(60, 13);
            this.lblDelayAB.TabIndex = 6;
            this.lblDelayAB.Text = "&Delay A->B";
            // 
            // nudThresholdAB
            // 
            this.nudThresholdAB.AutoDecimalPlaces = true;
            this.nudThresholdAB.Location = new System.Drawing.Point(96, 45);
            this.nudThresholdAB.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudThresholdAB.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nudThresholdAB.Name = "nudThresholdAB";
            this.nudThresholdAB.Size = new System.Drawing.Size(66, 20);
            this.nudThresholdAB.TabIndex = 4;
            this.nudThresholdAB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudThresholdAB.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudThresholdAB.ValueChanged += new System.EventHandler(this.nudThreshold_ValueChanged);
            // 
            // lblThresholdAB
            // 
            this.lblThresholdAB.AutoSize = true;
            this.lblThresholdAB.Location = new System.Drawing.Point(6, 47);
            this.lblThresholdAB.Name = "lblThresholdAB";
            this.lblThresholdAB.Size = new System.Drawing.Size(80, 13);
            this.lblThresholdAB.TabIndex = 3;
            this.lblThresholdAB.Text = "&Threshold A->B";
            // 
            // lblUnitThresholdAB
            // 
            this.lblUnitThresholdAB.AutoSize = true;
            this.lblUnitThresholdAB.Location = new System.Drawing.Point(168, 47);
            this.lblUnitThresholdAB.Name = "lblUnitThresholdAB";
            this.lblUnitThresholdAB.Size = new System.Drawing.Size(14, 13);
            this.lblUnitThresholdAB.TabIndex = 5;
            this.lblUnitThresholdAB.Text = "C";
            // 
            // nudOutputA
            // 
            this.nudOutputA.AutoDecimalPlaces = true;
            this.nudOutputA.Location = new System.Drawing.Point(96, 19);
            this.nudOutputA.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudOutputA.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudOutputA.Name = "nudOutputA";
            this.nudOutputA.Size = new System.Drawing.Size(66, 20);
            this.nudOutputA.TabIndex = 1;
            this.nudOutputA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOutputA.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblUnitOutputA
            // 
            this.lblUnitOutputA.AutoSize = true;
            this.lblUnitOutputA.Location = new System.Drawing.Point(168, 22);
            this.lblUnitOutputA.Name = "lblUnitOutputA";
            this.lblUnitOutputA.Size = new System.Drawing.Size(15, 13);
            this.lblUnitOutputA.TabIndex = 2;
            this.lblUnitOutputA.Text = "%";
            // 
            // nudDelayAB
            // 
            this.nudDelayAB.Location = new System.Drawing.Point(96, 71);
            this.nudDelayAB.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudDelayAB.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudDelayAB.Name = "nudDelayAB";
            this.nudDelayAB.Size = new System.Drawing.Size(66, 20);
            this.nudDelayAB.TabIndex = 7;
            this.nudDelayAB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDelayAB.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblUnitDelayAB
            // 
            this.lblUnitDelayAB.AutoSize = true;
            this.lblUnitDelayAB.Location = new System.Drawing.Point(168, 73);
            this.lblUnitDelayAB.Name = "lblUnitDelayAB";
            this.lblUnitDelayAB.Size = new System.Drawing.Size(20, 13);
            this.lblUnitDelayAB.TabIndex = 8;
            this.lblUnitDelayAB.Text = "ms";
            // 
            // cmbUnitGroup
            // 
            this.cmbUnitGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpMain.SetColumnSpan(this.cmbUnitGroup, 2);
            this.cmbUnitGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnitGroup.Location = new System.Drawing.Point(13, 63);
            this.cmbUnitGroup.Name = "cmbUnitGroup";
            this.cmbUnitGroup.Size = new System.Drawing.Size(112, 21);
            this.cmbUnitGroup.TabIndex = 3;
            this.cmbUnitGroup.SelectedIndexChanged += new System.EventHandler(this.cmbUnitGroup_SelectedIndexChanged);
            // 
            // cmbUnit
            // 
            this.cmbUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnit.Location = new System.Drawing.Point(131, 63);
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Size = new System.Drawing.Size(74, 21);
            this.cmbUnit.TabIndex = 5;
            this.cmbUnit.SelectedIndexChanged += new System.EventHandler(this.cmbUnit_SelectedIndexChanged);
            // 
            // PanelHysteresisInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.FocusedControl = this.cmbInputChannel;
            this.Name = "PanelHysteresisInput";
            this.Size = new System.Drawing.Size(651, 374);
            this.Controls.SetChildIndex(this.tlpMain, 0);
            this.Controls.SetChildIndex(this.zedGraph, 0);
            ((System.ComponentModel.ISupportInitialize)(this.nudPowerOnDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.grpStateB.ResumeLayout(false);
            this.grpStateB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThresholdBA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutputB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayBA)).EndInit();
            this.grpStateA.ResumeLayout(false);
            this.grpStateA.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThresholdAB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutputA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayAB)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
