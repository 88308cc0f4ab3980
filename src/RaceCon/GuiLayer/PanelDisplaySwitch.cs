/*
 * A wizard page for a display page switch. It edits the page-up channel, an optional page-down
 * channel, the edge used for each, the maximum page count (a constant or a signal channel), wrap
 * around, and a measurement sheet. InitPanel copies the DisplaySwitchWizardData values into the
 * controls. IsInputValid checks the required selections, and BeforePanelLeave writes the values
 * back; both act only when moving to the next page. The condition click items add a new source
 * through the platform, then refill all three source combos from one shared channel list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    /// <summary>
    ///     Panel for definition a display switch signal
    /// </summary>
    internal partial class PanelDisplaySwitch : PanelWizardBase
    {
        /// <summary>
        /// The code reads cmbWrapAround index 0 as "wraps around" and index 1 as "does not wrap
        /// around"; InitPanel, IsInputValid, BeforePanelLeave and the change handler all rely on
        /// this mapping.
        /// </summary>
        private const int DOES_WRAP_AROUND = 0;
        private const int DOES_NOT_WRAP_AROUND = 1;

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="PanelDisplaySwitch" /> class.
        /// </summary>
        public PanelDisplaySwitch()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        ///     Initializes panel.
        /// </summary>
        public override void InitPanel()
        {
            base.InitPanel();

            // Must run before the SelectedItem assignments below, because those assignments only
            // find items that are already in the filled lists.
            InitializeSignalSourceControls();

            cmbUpSource.SelectedItem = PanelWizardData.SignalSourcePageUp;
            cmbDownSource.SelectedItem = PanelWizardData.SignalSourcePageDown;
            cmbMaxPagesSignal.SelectedItem = PanelWizardData.SignalSourceMaxPages;

            nudMaxPagesConstant.Value = PanelWizardData.MaxPages;
            // Signal mode is chosen only when the stored max-pages channel was found in the list;
            // if there is no match, SelectedItem stays null and the signal radio is left
            // unchecked.
            rbMaxPagesSignal.Checked = cmbMaxPagesSignal.SelectedItem != null;

            cmbWrapAround.SelectedIndex = PanelWizardData.DisplaySwitchDoesWrapAround ? DOES_WRAP_AROUND : DOES_NOT_WRAP_AROUND;

            // Edge combos use index 1 for rising and index 0 otherwise; BeforePanelLeave reads
            // them back with the same mapping.
            cmbPageUpEdge.SelectedIndex = PanelWizardData.SignalPageUpRising ? 1 : 0;
            cmbPageDownEdge.SelectedIndex = PanelWizardData.SignalPageDownRising ? 1 : 0;
            // With wrap around only the up signal is used, so the down-source and down-edge
            // controls are disabled here for the initial state; CmbWrapAroundSelectedIndexChanged
            // handles later changes.
            if (cmbWrapAround.SelectedIndex == DOES_WRAP_AROUND)
            {
                lblDownSource.Enabled = false;
                cmbDownSource.Enabled = false;

                lblPageDownEdge.Enabled = false;
                cmbPageDownEdge.Enabled = false;
            }

            // Measurement sheet names come from the owning vehicle; without a vehicle parent the
            // sheet combo is disabled and keeps no list.
            Vehicle tmpVehicle = PanelWizardData.Device.getParent<Vehicle>();
            if (tmpVehicle != null)
            {
                ComboBox.ObjectCollection items = cmbMeasurementSheet.Items;
                items.AddRange(tmpVehicle.GetMeasSheetNamesList().ToArray());

                // Sets Text rather than SelectedItem, so the stored sheet name is applied as text
                // instead of being looked up as a list object.
                cmbMeasurementSheet.Text = PanelWizardData.MeasSheet;
            }
            else
            {
                cmbMeasurementSheet.Enabled = false;
            }
        }

        /// <summary>
        ///     Check if panel is valid.
        /// </summary>
        /// <param name="action">The leave action being used (cancel or next).</param>
        /// <returns>True if inputs are valid, false otherwise.</returns>
        public override bool IsInputValid(LeaveAction action)
        {
            // Clears earlier error marks, so only the problems found in this check remain visible.
            ErrorProvider.Clear();

            var inputInvalid = false;
            // Any other action, such as cancel, skips every check and is always valid.
            if (action == LeaveAction.NextPage)
            {
                if (cmbUpSource.SelectedItem == null)
                {
                    ErrorProvider.SetError(cmbUpSource, Resources.strSelectChannelForPageUp);
                    inputInvalid = true;
                }

                // A page-down channel is required only when wrap around is off; with wrap around
                // the down combo is disabled and ignored.
                if (cmbWrapAround.SelectedIndex == DOES_NOT_WRAP_AROUND && cmbDownSource.SelectedItem == null)
                {
                    ErrorProvider.SetError(cmbDownSource, Resources.strSelectChannelForPageDown);
                    inputInvalid = true;
                }

                // The max-pages channel is required only in signal mode; in constant mode the
                // numeric value is used.
                if (rbMaxPagesSignal.Checked && cmbMaxPagesSignal.SelectedItem == null)
                {
                    ErrorProvider.SetError(cmbMaxPagesSignal, Resources.strSelectChannelForPageMax, null);
                    inputInvalid = true;
                }
            }

            // Every failing check sets the flag and marks its control, so the user sees all errors
            // at once rather than only the first.
            return !inputInvalid;
        }

        /// <summary>
        ///     Call before panel will leave.
        /// </summary>
        /// <param name="action">The leave action.</param>
        /// <param name="e">The cancel event arguments.</param>
        public override void BeforePanelLeave(LeaveAction action, System.ComponentModel.CancelEventArgs e)
        {
            if (action == LeaveAction.NextPage)
            {
                // The "as Channel" casts store null whenever the selection is empty or is not a
                // Channel.
                PanelWizardData.SignalSourcePageUp = cmbUpSource.SelectedItem as Channel;
                PanelWizardData.SignalSourcePageDown = cmbDownSource.SelectedItem as Channel;
                PanelWizardData.DisplaySwitchDoesWrapAround = cmbWrapAround.SelectedIndex == DOES_WRAP_AROUND;
                PanelWizardData.SignalPageUpRising = cmbPageUpEdge.SelectedIndex == 1;
                PanelWizardData.SignalPageDownRising = cmbPageDownEdge.SelectedIndex == 1;
                // The constant is stored even in signal mode; the cast from decimal drops any
                // fractional part.
                PanelWizardData.MaxPages = (int) nudMaxPagesConstant.Value;

                PanelWizardData.MeasSheet = cmbMeasurementSheet.Text;

                // With wrap around the page-down channel is cleared, overwriting the value stored
                // a few lines above.
                if (cmbWrapAround.SelectedIndex == DOES_WRAP_AROUND)
                {
                    PanelWizardData.SignalSourcePageDown = null;
                }

                // Outside signal mode the max-pages channel is stored as null.
                PanelWizardData.SignalSourceMaxPages = rbMaxPagesSignal.Checked ? cmbMaxPagesSignal.SelectedItem as Channel : null;
            }
        }

        /// <summary>
        ///     Geht the panel data.
        /// </summary>
        /// <value>The panel data.</value>
        internal DisplaySwitchWizardData PanelWizardData { get { return WizardData as DisplaySwitchWizardData; } }
        #region Controlls

        #region max_page_count_group

        /// <summary>
        ///     Handles the CheckedChanged event for the rbMaxPagesSignal control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RbMaxPagesSignalCheckedChanged(object sender, EventArgs e)
        {
            // Switches the max-pages group to signal mode and moves focus to the channel combo.
            cmbMaxPagesSignal.Enabled = true;
            nudMaxPagesConstant.Enabled = false;

            cmbMaxPagesSignal.Select();
        }

        /// <summary>
        ///     Handles the CheckedChanged event for the tbMaxPagesConst control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TbMaxPagesConstCheckedChanged(object sender, EventArgs e)
        {
            nudMaxPagesConstant.Enabled = true;
            cmbMaxPagesSignal.Enabled = false;

            // Removes a pending "select channel" error, since the signal combo no longer applies
            // in constant mode.
            ErrorProvider.SetError(cmbMaxPagesSignal, string.Empty);

            nudMaxPagesConstant.Select();
        }

        #endregion

        /// <summary>
        ///     Initialize signal source comboboxes.
        /// </summary>
        private void InitializeSignalSourceControls()
        {
            // One list is built and shared by all three combos. The explicit cast to Platform
            // throws if the wizard device is not a Platform, and the channel query is filtered by
            // the wizard's measurement source.
            var sourceList = new List<object>(((Platform) PanelWizardData.Device).getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, false, PanelWizardData.MeasSource).ToArray());

            var tmpList = new List<ClickListItem>();
            // Each combo also gets two click entries, add condition and add condition combination,
            // whose handlers name that combo as the target for the new source.
            tmpList.Add(new ClickListItem(Resources.strAddCondition, AddPageSwitchChannelConditionUp, Resources.AddCondition, null));
            tmpList.Add(new ClickListItem(Resources.strAddConditionCombination, AddPageSwitchChannelConditionCombinationUp, Resources.AddCondition, null));
            cmbUpSource.fillItemList(sourceList, tmpList.ToArray());

            tmpList.Clear();
            tmpList.Add(new ClickListItem(Resources.strAddCondition, AddPageSwitchChannelConditionDown, Resources.AddCondition, null));
            tmpList.Add(new ClickListItem(Resources.strAddConditionCombination, AddPageSwitchChannelConditionCombinationDown, Resources.AddCondition, null));
            cmbDownSource.fillItemList(sourceList, tmpList.ToArray());

            tmpList.Clear();
            tmpList.Add(new ClickListItem(Resources.strAddCondition, AddPageSwitchChannelConditionMax, Resources.AddCondition, null));
            tmpList.Add(new ClickListItem(Resources.strAddConditionCombination, AddPageSwitchChannelConditionCombinationMax, Resources.AddCondition, null));
            cmbMaxPagesSignal.fillItemList(sourceList, tmpList.ToArray());
        }

        /// <summary>
        /// Each of these six wrappers binds a click entry to the combo it belongs to, so the shared
        /// add methods know which selection to set.
        /// </summary>
        private void AddPageSwitchChannelConditionUp(object sender, EventArgs e)
        {
            AddPageSwitchChannelCondition(cmbUpSource);
        }

        private void AddPageSwitchChannelConditionDown(object sender, EventArgs e)
        {
            AddPageSwitchChannelCondition(cmbDownSource);
        }

        private void AddPageSwitchChannelConditionMax(object sender, EventArgs e)
        {
            AddPageSwitchChannelCondition(cmbMaxPagesSignal);
        }

        private void AddPageSwitchChannelConditionCombinationUp(object sender, EventArgs e)
        {
            AddPageSwitchChannelConditionCombination(cmbUpSource);
        }

        private void AddPageSwitchChannelConditionCombinationDown(object sender, EventArgs e)
        {
            AddPageSwitchChannelConditionCombination(cmbDownSource);
        }

        private void AddPageSwitchChannelConditionCombinationMax(object sender, EventArgs e)
        {
            AddPageSwitchChannelConditionCombination(cmbMaxPagesSignal);
        }

        /// <summary>
        /// Add page switch channel condition.
        /// </summary>
        private void AddPageSwitchChannelCondition(ComboBoxEdit sender)
        {
            // The "as" cast yields null when the device is not a Platform, and then nothing is
            // added.
            var tmpPlatform = (object) PanelWizardData.Device as Platform;

            if (tmpPlatform != null)
            {
                // A null result leaves all controls unchanged.
                var tmpCondition = tmpPlatform.addPinlessSource<ConditionSourceEvaluation>(ParentForm);

                if (tmpCondition != null)
                {
                    // The lists are refilled first so the new source exists as an item before it
                    // is selected.
                    InitializeSignalSourceControls();
                    if (sender != null)
                    {
                        // Selects the new condition's channel element in the combo whose click
                        // entry started the add.
                        sender.SelectedItem = tmpCondition.getBoxElement<Channel>();
                    }
                }
            }
        }

        /// <summary>
        /// Add page switch channel condition combination.
        /// </summary>
        private void AddPageSwitchChannelConditionCombination(ComboBoxEdit sender)
        {
            var tmpPlatform = (object) PanelWizardData.Device as Platform;

            if (tmpPlatform != null)
            {
                // Same flow as AddPageSwitchChannelCondition, but it adds a condition combination
                // source.
                var tmpCondition = tmpPlatform.addPinlessSource<ConditionSourceCombination>(ParentForm);

                if (tmpCondition != null)
                {
                    InitializeSignalSourceControls();
                    if (sender != null)
                    {
                        sender.SelectedItem = tmpCondition.getBoxElement<Channel>();
                    }
                }
            }
        }

        /// <summary>
        /// Handle combobox edit button click event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void CmbEditButtonClicked(object sender, EventArgs e)
        {
            var cbBox = sender as ComboBoxEdit;

            // The null-conditional chain gives false via GetValueOrDefault when the sender is not
            // a ComboBoxEdit, nothing is selected, or the item is not a BoxElement; the refresh
            // runs only when RequestEditing returns true.
            if (((cbBox?.SelectedItem as BoxElement)?.RequestEditing(sender)).GetValueOrDefault())
            {
                // Refills the lists and redraws all three combos, because they share the same
                // source elements.
                InitializeSignalSourceControls();
                cbBox.Refresh();
                cmbUpSource.Refresh();
                cmbDownSource.Refresh();
                cmbMaxPagesSignal.Refresh();
            }
        }

        private void MaxPagesSignalClick(object sender, EventArgs e)
        {
            // A click on the max-pages signal area switches to signal mode by clicking the radio
            // button.
            rbMaxPagesSignal.PerformClick();
        }

        private void CmbUpSourceValueChanged(object sender, EventArgs e)
        {
            // Changing the selection removes any earlier "select channel" error on this combo.
            ErrorProvider.SetError(cmbUpSource, string.Empty);
        }

        private void CmbDownSourceValueChanged(object sender, EventArgs e)
        {
            ErrorProvider.SetError(cmbDownSource, string.Empty);
        }

        private void CmbWrapAroundSelectedIndexChanged(object sender, EventArgs e)
        {
            // Example: index 1 (no wrap) enables the four page-down controls; index 0 disables
            // them and also clears a pending page-down error, which would otherwise stay on a
            // disabled control.
            bool enableDownSource = cmbWrapAround.SelectedIndex == DOES_NOT_WRAP_AROUND;

            lblDownSource.Enabled = enableDownSource;
            cmbDownSource.Enabled = enableDownSource;
            lblPageDownEdge.Enabled = enableDownSource;
            cmbPageDownEdge.Enabled = enableDownSource;

            if (!enableDownSource)
            {
                ErrorProvider.SetError(cmbDownSource, string.Empty);
            }
        }

        #endregion
    }
}
