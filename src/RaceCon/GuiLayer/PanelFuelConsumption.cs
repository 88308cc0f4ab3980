/*
 * Acts as a wizard page where the user picks a logger device and sets up fuel consumption, the
 * remaining-laps estimate and how the consumption is reset. InitPanel copies the shared
 * FuelConsumptionWizardData into the controls and fills the device and channel lists. It does this
 * only once. After that, control events go to updateFromGUI, which refills the channel lists when
 * the device changes, shows or hides the settings groups, enables dependent fields and refreshes
 * the error marks. BeforePanelLeave writes the control values back into the wizard data.
 * mInitialized keeps updateFromGUI from reacting while the code itself is setting controls.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using RaceCon.Common;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using static RaceCon.Model.Signals.FuelConsumption;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;

using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed partial class PanelFuelConsumption : PanelWizardBase
    {
        /// <summary>
        /// Stays false until InitPanel runs, which also stops InitPanel from running twice.
        /// fillChannelComboBoxes clears it for a while so the refilled channel combos do not call
        /// updateFromGUI again.
        /// </summary>
        bool mInitialized;

        internal FuelConsumptionWizardData FuelConsumptionWizardData => WizardData as FuelConsumptionWizardData;

        public PanelFuelConsumption()
        {
            InitializeComponent();

            // The mode combos hold enum description strings. InitPanel selects entries with
            // GetDescription, and GetEnumValue maps the selection back, so both sides rely on the
            // same description text.
            cmbInputMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FuelInputModeType)));
            cmbLapsMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(LapRemainingModeType)));
            cmbResetMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ResetModeType)));
            cmbResetLevel.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ThresholdLevels)));
            pnlInfo.InfoIcon = Resources.info;
            pnlInfo.Text = Resources.strVMSEcuInfo;

            lblAdaptionFactorUnit.Text = Resources.strAdaptionFactorToUnit;
        }

        /// <summary>
        /// Shared handler for almost every input control. It does nothing until the panel is
        /// initialized.
        /// </summary>
        void updateFromGUI(object sender, EventArgs e)
        {
            if (!mInitialized)
                return;

            tlpMain.SuspendDrawing();

            if (object.Equals(sender, cmbDevice))
            {
                fillChannelComboBoxes();
            }

            // The settings groups appear only when the selected device is a Platform. With any
            // other device, or with no selection, they are hidden and the info panel is shown in
            // their place.
            gbResetMode.Visible = gbRemainingLapsCalc.Visible = gbFuelCalc.Visible = gbGeneral.Visible = (cmbDevice.SelectedItem is Platform);
            pnlInfo.Visible = !gbGeneral.Visible;

            updateControls();
            isInputValid();

            tlpMain.ResumeDrawing(true);
        }

        /// <summary>
        /// Sets mInitialized to true on return, including when InitPanel calls it before InitPanel
        /// sets the flag itself.
        /// </summary>
        void fillChannelComboBoxes()
        {
            mInitialized = false;

            var device = cmbDevice.SelectedItem as Platform;
            // do not add master devices channels!
            var channels = device?.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, false, null) as System.Collections.Generic.IEnumerable<object>;
            // A device that is not a Platform, or a null device, gives both channel combos an
            // empty list.
            if (channels == null)
                channels = new System.Collections.Generic.List<object>();

            var inputChannelsList = channels.ToList();
            cmbInput.fillItemList(inputChannelsList);

            // The reset list is the same list as the fuel input list unless the device has a lap
            // trigger pin. In that case it is a copy with one extra dummy entry, so the dummy
            // never appears as a fuel input.
            var resetChannelsList = inputChannelsList;
            if(device?.HasLaptriggerPin() == true)
                resetChannelsList = new System.Collections.Generic.List<object>(inputChannelsList) { new LaptriggerPinDummy(device) }; // add laptrigger pin
            cmbResetSignal.fillItemList(resetChannelsList);

            mInitialized = true;
        }

        /// <summary>
        /// The target consumption fields are enabled only in TargetLapCons mode, and the reset
        /// signal fields only in BySignalSource mode.
        /// </summary>
        void updateControls()
        {
            bool enableTargetFuel = LapsMode == LapRemainingModeType.TargetLapCons;
            lblTarget.Enabled = lblTargetUnit.Enabled = nudTargetLapCons.Enabled = enableTargetFuel;
            bool enableResetSignal = ResetMode == ResetModeType.BySignalSource;
            lblResetSignal.Enabled = cmbResetSignal.Enabled = cmbResetLevel.Enabled = lblResetThreshold.Enabled = enableResetSignal;
            // If nothing is selected or the selection is not a Channel, the null-conditional gives
            // null, which is not equal to false. The release threshold therefore stays disabled in
            // that case, just as it does for a boolean channel.
            bool enableReleaseThreshold = enableResetSignal && (cmbResetSignal.SelectedItem as Channel)?.IsBoolean() == false;
            lblReleaseThreshold.Enabled = lblReleaseThresholdUnit.Visible = enableReleaseThreshold;
            nudReleaseThreshold.Disabled = !enableReleaseThreshold;
        }

        /// <summary>
        /// A device that is not a Platform passes without further checks. For a Platform, the
        /// missing fuel input and the missing reset signal are both checked, so both error marks
        /// can appear at once.
        /// </summary>
        bool isInputValid()
        {
            // clear all errorProvider entries
            var isValid = true;
            mErrorProvider.Clear();
            if (cmbDevice.SelectedItem is null)
            {
                mErrorProvider.SetError(cmbDevice, Resources.strFuelConsSelDev);
                return false;
            }

            if (!(cmbDevice.SelectedItem is Platform))
                return true;

            if (cmbInput.SelectedItem is null)
            {
                mErrorProvider.SetError(cmbInput, Resources.strFuelConsSelFuelChn);
                isValid = false;
            }

            if (ResetMode == ResetModeType.BySignalSource && cmbResetSignal.SelectedItem is null)
            {
                mErrorProvider.SetError(cmbResetSignal, Resources.strFuelConsSelFuelSig);
                isValid = false;
            }

            return isValid;
        }

        LapRemainingModeType LapsMode => cmbLapsMode.GetEnumValue<LapRemainingModeType>();
        ResetModeType ResetMode => cmbResetMode.GetEnumValue<ResetModeType>();

        /// <summary>
        /// Shared by both editable channel combos. Both combos are refreshed because the element
        /// that was edited may appear in both lists.
        /// </summary>
        void cmb_EditButton_Clicked(object sender, EventArgs e)
        {
            if ((sender as ComboBoxEdit)?.SelectedItem is BoxElement box && box.RequestEditing(sender))
            {
                cmbInput.Refresh(); // Refresh control to show changed name
                cmbResetSignal.Refresh(); // Refresh control to show changed name
            }
        }

        /// <summary>
        /// Devices come from the vehicle's loggers that support FuelConsumption. A PlatformLogger
        /// is preferred, otherwise the first logger is used. Setting SelectedItem from code does
        /// not raise SelectionChangeCommitted, so the channel lists are filled directly further
        /// down.
        /// </summary>
        public override void InitPanel()
        {
            if (mInitialized)
                return;

            cmbDevice.Items.Clear();
            var supportedDevices = (FuelConsumptionWizardData.Device as Vehicle).GetLoggersSupporting<FuelConsumption>();
            cmbDevice.Items.AddRange(supportedDevices.ToArray());
            if (supportedDevices.Any())
            {
                cmbDevice.SelectedItem = supportedDevices.FirstOrDefault(x => x is PlatformLogger) ?? supportedDevices.First(); // Pick PlatformLogger first
            }

            nudTankCapacity.Value = (decimal)FuelConsumptionWizardData.TankCapacity;
            cmbInputMode.SelectedItem = FuelConsumptionWizardData.FuelInputMode.GetDescription();
            tbAdaptionFactor.setValue(FuelConsumptionWizardData.AdaptionFactor, 3);
            tbCorrectionFactor.setValue(FuelConsumptionWizardData.CorrectionFactor, 3);

            cmbLapsMode.SelectedItem = FuelConsumptionWizardData.LapRemainingMode.GetDescription();
            nudTargetLapCons.Value = (decimal)FuelConsumptionWizardData.TargetLapCons;

            cmbResetMode.SelectedItem = FuelConsumptionWizardData.ResetMode.GetDescription();
            cmbResetLevel.SelectedItem = FuelConsumptionWizardData.ThresholdLevel.GetDescription();
            nudReleaseThreshold.Value = (decimal)FuelConsumptionWizardData.ReleaseThreshold;

            fillChannelComboBoxes();

            updateControls();
            isInputValid();

            // Filled only on the first visit because of the guard above, so items are not added
            // twice; the stored display unit is preselected, or the first unit if it is not listed.
            cmbDisplayUnit.Items.AddRange(FuelConsumption.DisplayUnits.Values.Select(x => x.Item1).ToArray());
            cmbDisplayUnit.SelectedIndex = 0;
            if (FuelConsumption.DisplayUnits.ContainsKey(FuelConsumptionWizardData.SelectedDisplayUnitFuel))
                cmbDisplayUnit.SelectedItem = FuelConsumption.DisplayUnits[FuelConsumptionWizardData.SelectedDisplayUnitFuel].Item1;

            mInitialized = true;
        }

        public override bool IsInputValid(LeaveAction action)
        {
            // Going back skips validation, so the user can leave this page with incomplete input.
            if (action == LeaveAction.Back)
                return true;

            return isInputValid();
        }

        /// <summary>
        /// Stores the values for every leave action, including Back. A device that is not an Ecu is
        /// stored as null, and so are reset or input selections that are not a Channel.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            FuelConsumptionWizardData.Device = cmbDevice.SelectedItem as Ecu;
            FuelConsumptionWizardData.TankCapacity = (double)nudTankCapacity.Value;
            FuelConsumptionWizardData.FuelInputMode = cmbInputMode.GetEnumValue<FuelInputModeType>();
            FuelConsumptionWizardData.FuelConsInput = cmbInput.SelectedItem as Channel;
            tbAdaptionFactor.getValue(out FuelConsumptionWizardData.AdaptionFactor);
            tbCorrectionFactor.getValue(out FuelConsumptionWizardData.CorrectionFactor);
            FuelConsumptionWizardData.LapRemainingMode = LapsMode;
            FuelConsumptionWizardData.TargetLapCons = (double)nudTargetLapCons.Value;

            FuelConsumptionWizardData.ResetMode = ResetMode;
            FuelConsumptionWizardData.ResetSignalSource = cmbResetSignal.SelectedItem as Channel;
            FuelConsumptionWizardData.ThresholdLevel = cmbResetLevel.GetEnumValue<ThresholdLevels>();
            FuelConsumptionWizardData.ReleaseThreshold = (double)nudReleaseThreshold.Value;

            // If no display unit text matches, FirstOrDefault returns a default pair, and the
            // default key is stored.
            FuelConsumptionWizardData.SelectedDisplayUnitFuel = FuelConsumption.DisplayUnits.FirstOrDefault(x => x.Value.Item1 == (string)cmbDisplayUnit.SelectedItem).Key;
        }

        private void cmbDisplayUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item1 is the text shown in the combo and Item2 is the unit placed on the tank and
            // target labels. This handler also runs when InitPanel sets SelectedIndex to 0.
            lblTargetUnit.Text = lblTankCapacity.Text = FuelConsumption.DisplayUnits.FirstOrDefault(x => x.Value.Item1 == (string)cmbDisplayUnit.SelectedItem).Value.Item2;
        }
    }
}
