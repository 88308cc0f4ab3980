#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using App.Properties;
using static RaceCon.GuiLayer.Extensions;
using RaceCon.Model;
using RaceCon.Model.Devices;
using static RaceCon.Model.Extensions;
using RaceCon.Model.Signals;

#endregion

namespace RaceCon.GuiLayer
{
    // ************************************************************************
    /// <summary>
    /// Dialog panel for setting up GPS Trigger input signals
    /// </summary>
    // ************************************************************************
    sealed partial class PanelGPSTriggerSourceInputs : PanelWizardBase
    {
        // --------------------------------------------------------------------
        #region Private Constants
        // --------------------------------------------------------------------
        private const string MacroPrefix = "cmbMacro";
        #endregion

        #region Construction and Destruction

        // --------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PanelGPSTriggerSourceInputs"/> class.
        /// </summary>
        // ------------------------------------------------------------------------
        public PanelGPSTriggerSourceInputs()
        {
            InitializeComponent();
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// On Load
        /// </summary>
        /// <param name="e">The event-data.</param>
        // --------------------------------------------------------------------
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // One channel list feeds both latitude and longitude, so the two required fields offer
            // the same choices and no blank entry.
            List<object> analogInputs = new List<object>((Wizard.Device as Platform).getAvailableInputChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, false, true, Wizard.MeasSource).ToArray());
            cmbLatitudeSource.fillItemList(analogInputs);
            cmbLongitudeSource.fillItemList(analogInputs);
            // This is a separate list, so the empty entry added next reaches only the optional
            // direction and speed boxes.
            analogInputs = new List<object>(analogInputs);
            // The empty string at index 0 lets the user choose "none". It is not a Channel, so
            // BeforePanelLeave stores it as null.
            analogInputs.Insert(0, string.Empty);
            cmbGpsDirectionSource.fillItemList(analogInputs);
            cmbGpsSpeedSource.fillItemList(analogInputs);

            // Fill Macro
            List<object> discreteInputs = new List<object>((Wizard.Device as Platform).getAvailableInputBooleanChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, false, true,
                Wizard.MeasSource).ToArray());
            // As with direction and speed, index 0 is an empty choice so a trigger slot can stay
            // unused.
            discreteInputs.Insert( 0, string.Empty );
            // The count of 10 must match the designer controls cmbMacro0 to cmbMacro9. They are
            // found by name, and a missing name makes the lookup return null, which throws on the
            // fill call.
            for (int i = 0; i < 10; i++)
            {
                ((ComboBoxEdit) tlpTriggers.Controls[$"{MacroPrefix}{i}"]).fillItemList(discreteInputs);
            }
        }

        #endregion

        #region Public Methods

        // --------------------------------------------------------------------
        /// <summary>
        /// Initializes the panel.
        /// </summary>
        // --------------------------------------------------------------------
        public override void InitPanel()
        {
            // InChannels is read by position: 0 latitude, 1 longitude, 2 direction, 3 speed, then
            // 4 to 13 for the triggers. Trigger slot i sits at 4 + i, so cmbMacro9 maps to index
            // 13. This order must stay identical to BeforePanelLeave.
            int lIdx = 0;
            cmbLatitudeSource.SelectedItem = Wizard.InChannels[lIdx++];
            cmbLongitudeSource.SelectedItem = Wizard.InChannels[lIdx++];
            cmbGpsDirectionSource.SelectedItem = Wizard.InChannels[lIdx++];
            cmbGpsSpeedSource.SelectedItem = Wizard.InChannels[lIdx++];

            // Macros
            for (int i = 0; i < 10; i++)
            {
                ((ComboBoxEdit) tlpTriggers.Controls[$"{MacroPrefix}{i}"]).SelectedItem = Wizard.InChannels[lIdx++];
            }
        }
        #endregion

        // --------------------------------------------------------------------
        #region Validation
        // --------------------------------------------------------------------
        /// <summary>
        /// Determines whether the input of this wizard page is valid for the given leave action.
        /// </summary>
        /// <param name="action">The direction of change for the wizard page, e.g. going to previous page.</param>
        /// <returns>True if the input is valid. False otherwise.</returns>
        // ------------------------------------------------------------------------
        public override bool IsInputValid(LeaveAction action)
        {
            // Going back skips the required-field check so the user is never stuck on this page.
            // BeforePanelLeave still writes the selections, incomplete ones included.
            if (action == LeaveAction.Previous)
            {
                return true;
            }

            bool isValid = true;

            // Each check first clears the earlier error, so a field that is now filled loses its
            // message.
            mErrorProvider.SetError(cmbLatitudeSource, string.Empty);

            // Null means no selection. The latitude list has no empty entry, so null is the only
            // "nothing chosen" state.
            if (cmbLatitudeSource.SelectedItem == null)
            {
                mErrorProvider.SetError(cmbLatitudeSource, Resources.strGPSTriggerMissingInputLong);
                // Both fields are checked before returning, so the user sees every missing
                // required field at once.
                isValid = false;
            }

            mErrorProvider.SetError(cmbLongitudeSource, string.Empty);
            if (cmbLongitudeSource.SelectedItem == null)
            {
                mErrorProvider.SetError(cmbLongitudeSource, Resources.strGPSTriggerMissingInputLat);
                isValid = false;
            }

            return isValid;
        }
        #endregion

        // --------------------------------------------------------------------
        #region IWizardPage Members
        // --------------------------------------------------------------------
        /// <summary>
        /// Before the panel leaves view
        /// </summary>
        /// <param name="action">Action which closes this panel</param>
        /// <param name="e">Event data for panel cancelling</param>
        // --------------------------------------------------------------------
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            int lIdx = 0;
            // The cast turns any non-Channel item, such as the empty "none" entry or no selection,
            // into null in the stored slot.
            Wizard.InChannels[lIdx++] = cmbLatitudeSource.SelectedItem as Channel;
            Wizard.InChannels[lIdx++] = cmbLongitudeSource.SelectedItem as Channel;
            Wizard.InChannels[lIdx++] = cmbGpsDirectionSource.SelectedItem as Channel;
            Wizard.InChannels[lIdx++] = cmbGpsSpeedSource.SelectedItem as Channel;

            // The loop writes indices 4 to 13 in the same order InitPanel reads them.
            for (int i = 0; i < 10; i++)
            {
                Wizard.InChannels[lIdx++] = ((ComboBoxEdit)tlpTriggers.Controls[$"{MacroPrefix}{i}"]).SelectedItem as Channel;
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Gets the wizard page data with the easy access
        /// </summary>
        // --------------------------------------------------------------------
        private GPSTriggerSourceWizardData Wizard => WizardData as GPSTriggerSourceWizardData;
        #endregion

        // --------------------------------------------------------------------
        #region Events Methods
        // --------------------------------------------------------------------
        // --------------------------------------------------------------------
        /// <summary>
        /// Event method which is fired when the value of lat/long channel changes.
        /// All of the method does is to reset the error provider to clear the error message.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event-data.</param>
        // --------------------------------------------------------------------
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            // Only the latitude and longitude boxes are wired to this handler. Clearing the error
            // on change removes a stale message without waiting for the next validation.
            if (sender == cmbLatitudeSource)
            {
                mErrorProvider.SetError(cmbLatitudeSource, string.Empty);
            }

            if (sender == cmbLongitudeSource)
            {
                mErrorProvider.SetError(cmbLongitudeSource, string.Empty);
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Event method which is fired when the edit button of the input channel is clicked.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event-data.</param>
        // --------------------------------------------------------------------
        private void cmbInputChannel_EditButton_Clicked( object sender, EventArgs e )
        {
            ComboBoxEdit selectedCom = sender as ComboBoxEdit;

            // No sender, no selection, or an item that is not a BoxElement all skip editing. The
            // box is refreshed only when RequestEditing reports true, so its shown text follows
            // the edited element.
            if( ( selectedCom?.SelectedItem as BoxElement )?.RequestEditing( sender ) ?? false )
            {
                selectedCom.Refresh();
            }
        }


        #endregion

        // --------------------------------------------------------------------
        #region Clean Up
        // --------------------------------------------------------------------

        // --------------------------------------------------------------------
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        // --------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // components holds the error provider created in InitializeComponent, so disposing it
            // releases that provider as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
