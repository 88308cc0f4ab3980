/*
 * Edits a computed source that maps a chosen input channel linearly: output = (input − offset) /
 * sensitivity. InitPanel loads the units, sensitivity, offset and available channels from
 * SensOffsetSourceWizardData and plots the mapping. IsInputValid requires a channel and a nonzero
 * sensitivity, because the sensitivity is the divisor both in the graph and in the stored range.
 * BeforePanelLeave writes the values back and recomputes Min and Max from the channel's range when
 * the channel changes. Selection changes keep the graph, axis titles and unit labels in step.
 */
using GardeVik;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using ZedGraph;
using Unit = RaceCon.Common.ECC.Unit;

namespace RaceCon.GuiLayer {
    internal sealed class PanelComputedSensOffsetSource : PanelSensOffsetSource {

        public PanelComputedSensOffsetSource() : base() {
            //  Set tag of cmbInputChannel to prevent it from listing inputs that contain the ComputedSensOffset being edited,
            //  resulting in an endless recursion.
            cmbInputChannel.Tag = typeof(InputChannelRef);
            // The input channel combobox is stored as the panel's focused control.
            mFocusedControl = cmbInputChannel;
        }

        #region IWizardPanel Member
        public override void InitPanel() {
            string outUnit = SensOffsetSourceWizardData.Unit.Name;
            string inUnit = string.Empty;

            if (SensOffsetSourceWizardData.InputChannel != null)
                inUnit = SensOffsetSourceWizardData.InputChannel.Unit;

            //Setting up unitgroup and unit comboboxes            
            cmbYAxisUnitGroup.Items.Clear();
            cmbYAxisUnitGroup.Items.AddRange(RaceCon.Common.Units.getSortedUnitGroups());

            //Setting up graph
            zedGraph.GraphPane.Title.Text = string.Empty;
            zedGraph.GraphPane.XAxis.Title.Text = inUnit;
            zedGraph.GraphPane.YAxis.Title.Text = outUnit;

            zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = true;
            zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            zedGraph.GraphPane.XAxis.MajorGrid.Color = zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

            //Setting up selected values
            cmbYAxisUnitGroup.SelectedItem = SensOffsetSourceWizardData.UnitGroup;
            cmbYAxisUnit.SelectedItem = SensOffsetSourceWizardData.Unit;
            // The sensitivity label is shown as input unit per output unit, while the offset is in
            // the input unit.
            lblSensUnit.Text = inUnit + " / " + outUnit;
            // Casting a double outside the decimal range throws an OverflowException, and
            // NumericUpDown also rejects values outside its limits.
            nudSensitivity.Value = (decimal)SensOffsetSourceWizardData.SensitivityValue;
            lblOffsUnit.Text = inUnit;
            nudOffset.Value = (decimal)SensOffsetSourceWizardData.OffsetValue;

            // In edit mode the source being edited is passed to getAvailableGearInputChannels;
            // otherwise null is passed.
            bool editMode = SensOffsetSourceWizardData.IsEditMode();

            // Update cmbInputChannel
            var availableInputsList =
                (SensOffsetSourceWizardData.Device as Platform)
                .getAvailableGearInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, editMode ? SensOffsetSourceWizardData.MeasSource : null)
                .Cast<object>().ToList();

            // The list must be filled before the stored channel is selected, and the graph is
            // drawn only after that selection.
            cmbInputChannel.fillItemList(availableInputsList);

            // Now the ItemList is filled with valuable data, let's use it to update the Selection (Otherwise we would get the message "no valid item selected!")
            cmbInputChannel.SelectedItem = SensOffsetSourceWizardData.InputChannel;

            // Update Graph
            updateGraph(this, EventArgs.Empty);
        }

        /// <summary>
        /// A cancel clears the tips and returns true. Otherwise the first failing check, either a
        /// missing channel or a zero sensitivity, shows a tip 5 pixels below its control and
        /// returns false.
        /// </summary>
        public override bool IsInputValid(LeaveAction action) {
            if (action == LeaveAction.Cancel) {
                errTip.RemoveAll();
                return true;
            }
            if (getInputChannel() == null) {
                errTip.ToolTipTitle = App.Properties.Resources.strInvalidValue;
                errTip.Show(App.Properties.Resources.strNoInputSelected, cmbInputChannel, 0, cmbInputChannel.Height + 5);
                return false;
            }
            // Zero is rejected because the sensitivity divides in updateGraph and in
            // BeforePanelLeave.
            if (nudSensitivity.Value == 0.0m) {
                errTip.ToolTipTitle = App.Properties.Resources.strInvalidValue;
                errTip.Show("The sensitivity may not be zero!", nudSensitivity, 0, nudSensitivity.Height + 5);
                return false;
            }

            errTip.RemoveAll();
            return true;
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e) {
            // Update Wizard Data
            Channel inputChannel = getInputChannel();
            // Both values are read once so that the range and the stored values use the same
            // numbers.
            double sensitivity = (double)nudSensitivity.Value;
            double offset = (double)nudOffset.Value;

            SensOffsetSourceWizardData.XAxisUnit = (inputChannel != null ? inputChannel.Unit : string.Empty);
            // The as-casts store null when nothing is selected.
            SensOffsetSourceWizardData.UnitGroup = cmbYAxisUnitGroup.SelectedItem as UnitGroup;
            SensOffsetSourceWizardData.Unit = cmbYAxisUnit.SelectedItem as Unit;

            //  If input channel has changed then update in- and output ranges:
            if ((inputChannel != null) && (inputChannel != SensOffsetSourceWizardData.InputChannel)) {
                // The channel's range is pushed through the mapping. For example, with a range of
                // 0 to 10, an offset of 1 and a sensitivity of 2, min = (0 − 1) / 2 = −0.5 and max
                // = (10 − 1) / 2 = 4.5.
                double min = (inputChannel.Min - offset) / sensitivity;
                double max = (inputChannel.Max - offset) / sensitivity;

                // A min below −7.843588088912169e+28 becomes 0.0 and a max above
                // 7.843588088912169e+28 becomes 5000.0. NaN fails both comparisons, so it is
                // replaced too.
                SensOffsetSourceWizardData.Min = (min >= -7.843588088912169e+28 ? min : 0.0);
                SensOffsetSourceWizardData.Max = (max <= 7.843588088912169e+28 ? max : 5000.0);
            }

            // This is assigned after the comparison above, which needs the previous channel.
            SensOffsetSourceWizardData.InputChannel = inputChannel;
            SensOffsetSourceWizardData.SensitivityValue = sensitivity;
            SensOffsetSourceWizardData.OffsetValue = offset;
        }
        #endregion

        /// <summary>
        /// The base OnLoad runs first, then the channel combobox is shown and its value-changed and
        /// edit-button events are hooked.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            lblInputChannel.Visible = cmbInputChannel.Visible = true;
            cmbInputChannel.ValueChanged += new EventHandler(cmbInputChannel_ValueChanged);

            // Make sure that the EditButton_Clicked-Method is called ".... if the 'Edit'-button of the combobox is clicked"
            cmbInputChannel.EditButton_Clicked += new EventHandler(cmbInputChannel_EditButton_Clicked);
        }

        /// <summary>
        /// Because the mapping is linear, two points at the channel's Min and Max define the line.
        /// For example, with Min 0, Max 10, an offset of 1 and a sensitivity of 2, it plots (0,
        /// −0.5) and (10, 4.5). With a zero sensitivity or no channel the graph stays empty.
        /// </summary>
        protected override void updateGraph(object sender, EventArgs e) {
            GraphPane gp = zedGraph.GraphPane;
            gp.CurveList.Clear();

            if ((double)nudSensitivity.Value != 0.0) {
                Channel inputChannel = getInputChannel();
                if (inputChannel != null) {
                    PointPairList namedPairs = new PointPairList();
                    double x1 = inputChannel.Min, x2 = inputChannel.Max;

                    namedPairs.Add(new PointPair(x1, (x1 - (double)nudOffset.Value) / (double)nudSensitivity.Value));
                    namedPairs.Add(new PointPair(x2, (x2 - (double)nudOffset.Value) / (double)nudSensitivity.Value));
                    gp.AddCurve("", namedPairs, Color.Red, SymbolType.Diamond);
                }
            }

            // AxisChange rescales the axes before Refresh redraws the control.
            zedGraph.AxisChange();
            zedGraph.Refresh();
        }

        /// <summary>
        /// Updates the sensitivity label and the y-axis title from the selected output unit,
        /// keeping the input unit from the channel or an empty string.
        /// </summary>
        protected override void updateYAxisUnit() {
            Channel inputChannel = getInputChannel();
            string inUnit = (inputChannel != null ? inputChannel.Unit : string.Empty);
            string outUnit = (cmbYAxisUnit.SelectedItem as Unit).Name;

            lblSensUnit.Text = inUnit + " / " + outUnit;
            zedGraph.GraphPane.YAxis.Title.Text = outUnit;
        }

        /// <summary>
        /// A channel change updates the input-unit labels and redraws, because the plotted x range
        /// comes from the channel.
        /// </summary>
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e) {
            updateXAxisUnit();
            updateGraph(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called if the Edit-button is clicked.
        /// Requests editing of the selected channel.
        /// </summary>
        private void cmbInputChannel_EditButton_Clicked(object sender, EventArgs e) {
            // The handler returns silently unless the sender is a ComboBoxEdit whose selected item
            // is a BoxElement. It refreshes the combobox only when RequestEditing returns true.
            ComboBoxEdit cbe = sender as ComboBoxEdit;
            if (cbe == null)
                return;

            BoxElement be = cbe.SelectedItem as BoxElement;
            if (be == null)
                return;

            if (be.RequestEditing(sender)) {
                cbe.Refresh();
            }
        }

        /// <summary>
        /// The input unit labels the x axis and the offset field, and it forms the numerator of the
        /// sensitivity label.
        /// </summary>
        private void updateXAxisUnit() {
            Channel inputChannel = getInputChannel();
            string inUnit = (inputChannel != null ? inputChannel.Unit : string.Empty);
            string outUnit = (cmbYAxisUnit.SelectedItem as Unit).Name;

            zedGraph.GraphPane.XAxis.Title.Text = lblOffsUnit.Text = inUnit;
            lblSensUnit.Text = inUnit + " / " + outUnit;
        }

        private Channel getInputChannel() {
            // Yields null when nothing is selected or when the selected item is not a Channel.
            return cmbInputChannel.SelectedItem as Channel;
        }
    }
}
