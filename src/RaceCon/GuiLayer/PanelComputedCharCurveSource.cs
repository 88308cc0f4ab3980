/*
 * Edits a computed characteristic curve whose x values come from another channel chosen in
 * cmbInputChannel and whose y unit comes from the unit comboboxes. InitPanel binds a clone of the
 * wizard's sampling point list to the grid and the graph, fills the channel list, and then selects
 * the stored channel. Grid edits change only that clone until BeforePanelLeave writes it, the
 * units and the channel back into CharCurveSourceWizardData. The graph shows the points only while
 * a channel is selected, and choosing a different channel relabels the x axis and redraws.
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
using NORREFEN.Ixdalin.Controls.UpDown;
using Unit = RaceCon.Common.ECC.Unit;

namespace RaceCon.GuiLayer {
    internal sealed class PanelComputedCharCurveSource : PanelCharCurveSource {
        #region Constructor
        public PanelComputedCharCurveSource() : base() {
            //  Set tag of cmbInputChannel to prevent it from listing inputs that contain the ComputedCharCurve being edited,
            //  resulting in an endless recursion.
            cmbInputChannel.Tag = typeof(InputChannelRef);
            // The input channel combobox is stored as the panel's focused control.
            mFocusedControl = cmbInputChannel;
        }
        #endregion

        public override void InitPanel() {
            string inUnit = string.Empty;
            string unit = CharCurveSourceWizardData.Unit.Name;

            if (CharCurveSourceWizardData.InputChannel != null)
                inUnit = CharCurveSourceWizardData.InputChannel.Unit;

            //Setting up unitgroup and unit comboboxes            
            cmbYAxisUnitGroup.Items.Clear();
            cmbYAxisUnitGroup.Items.AddRange(RaceCon.Common.Units.getSortedUnitGroups());

            //Setting up DataGridView
            bsSamplingPoints.DataSource = (CharCurveSourceWizardData.SamplingPointList.Clone() as SamplingPointListType);
            formatColumn(0);
            formatColumn(1);

            //Setting up graph
            zedGraph.GraphPane.Title.Text = string.Empty;
            zedGraph.GraphPane.XAxis.Title.Text = inUnit;
            zedGraph.GraphPane.YAxis.Title.Text = unit;

            zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = true;
            zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            zedGraph.GraphPane.XAxis.MajorGrid.Color = zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

            dgvSamplingPoints.DataSource = bsSamplingPoints;
            // New rows are offered only while the list has fewer than 16 points, and this file
            // checks that only here, at init.
            dgvSamplingPoints.AllowUserToAddRows = bsSamplingPoints.Count < 16;
            dgvSamplingPoints.Columns[0].HeaderText = inUnit;
            dgvSamplingPoints.Columns[1].HeaderText = unit;

            cmbYAxisUnitGroup.SelectedItem = CharCurveSourceWizardData.UnitGroup;
            cmbYAxisUnit.SelectedItem = CharCurveSourceWizardData.Unit;

            // In edit mode the source being edited is passed to getAvailableGearInputChannels;
            // otherwise null is passed.
            bool editMode = CharCurveSourceWizardData.IsEditMode();

            // Update cmbInputChannel
            var availableInputsList = 
                (CharCurveSourceWizardData.Device as Platform)
                .getAvailableGearInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, editMode ? CharCurveSourceWizardData.MeasSource : null)
                .Cast<object>().ToList();

            cmbInputChannel.fillItemList(availableInputsList);

            // Now the ItemList is filled with valuable data, let's use it to update the Selection (Otherwise we would get the message "no valid item selected!")
            cmbInputChannel.SelectedItem = CharCurveSourceWizardData.InputChannel;

            // Runs after both the grid and the channel selection are set, so row numbers and the
            // graph use the loaded data.
            setRowNumbers();
            drawZedGraph();
        }

        /// <summary>
        /// A cancel clears any error tips and returns true. Any other action passes only when a
        /// Channel is selected, and otherwise shows a tip 5 pixels below the combobox and returns
        /// false.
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

            errTip.RemoveAll();
            return true;
        }
          
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e) {
            // Update Wizard Data
            Channel inputChannel = getInputChannel();
            // This is the clone bound in InitPanel, including the user's grid edits.
            SamplingPointListType spList = bsSamplingPoints.DataSource as SamplingPointListType;

            CharCurveSourceWizardData.XAxisUnit = (inputChannel != null ? inputChannel.Unit : string.Empty);
            CharCurveSourceWizardData.UnitGroup = cmbYAxisUnitGroup.Items[cmbYAxisUnitGroup.SelectedIndex] as UnitGroup;
            CharCurveSourceWizardData.Unit = cmbYAxisUnit.Items[cmbYAxisUnit.SelectedIndex] as Unit;

            //  If input channel has changed then update in- and output ranges:
            if ((inputChannel != null) && (inputChannel != CharCurveSourceWizardData.InputChannel)) {
                CharCurveSourceWizardData.Min = spList.getMinYValue();
                CharCurveSourceWizardData.Max = spList.getMaxYValue();
            }

            // This is assigned after the comparison above, which needs the previous channel.
            CharCurveSourceWizardData.InputChannel = inputChannel;
            CharCurveSourceWizardData.SamplingPointList = spList;
        }

        protected override void PanelCharCurveSource_Load(object sender, EventArgs e) {
            // The free x-unit combobox is hidden because the x unit is taken from the selected
            // input channel.
            lblXAxisUnit.Visible = cmbXAxisUnit.Visible = false;
            lblInputChannel.Visible = cmbInputChannel.Visible = true;
            cmbInputChannel.ValueChanged +=new EventHandler(cmbInputChannel_ValueChanged);

            // Make sure that the EditButton_Clicked-Method is called ".... if the 'Edit'-button of the combobox is clicked"
            cmbInputChannel.EditButton_Clicked += new EventHandler(cmbInputChannel_EditButton_Clicked);
        }

        /// <summary>
        /// The old curve is cleared first, so with no channel selected the graph is left empty.
        /// </summary>
        protected override void updateCurve() {           
            GraphPane gp = zedGraph.GraphPane;
            gp.CurveList.Clear();

            if (getInputChannel() != null) {
                PointPairList namedPairs = new PointPairList();
                foreach (SamplingPoint sp in bsSamplingPoints.DataSource as SamplingPointListType) {
                    // Each coordinate goes through Conversion.round with 8 before plotting.
                    namedPairs.Add(new PointPair(Conversion.round(sp.XValue, 8), Conversion.round(sp.YValue, 8)));
                }

                gp.AddCurve("", namedPairs, Color.Red, SymbolType.Diamond);
            }

            // AxisChange rescales the axes to the new points before Refresh redraws the control.
            zedGraph.AxisChange();
            zedGraph.Refresh();
        }

        /// <summary>
        /// Returns the bound clone, not the list held in the wizard data.
        /// </summary>
        protected override SamplingPointListType GetSamplingPointList() {
            return bsSamplingPoints.DataSource as SamplingPointListType;
        }

        protected override void updateXAxisUnit() {            
            Channel inputChannel = getInputChannel();
            string inUnit = (inputChannel != null ? inputChannel.Unit : string.Empty);
            // The graph's x title and the first grid column header both show the channel's unit,
            // or an empty string when no channel is selected.
            zedGraph.GraphPane.XAxis.Title.Text = dgvSamplingPoints.Columns[0].HeaderText = inUnit;
        }

        /// <summary>
        /// A channel change relabels the x axis and redraws the graph.
        /// </summary>
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e) {
            updateXAxisUnit();
            drawZedGraph();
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

        private Channel getInputChannel() {
            // Yields null when nothing is selected or when the selected item is not a Channel.
            return cmbInputChannel.SelectedItem as Channel;
        }
    }
}
