/*
 * Wizard page where the user picks a logger device, a lap-trigger signal source, an optional speed
 * input and a track distance, and the accepted choices are written into the shared
 * LapTriggerWizardData. OnLoad fills the device list. The resulting selection change rebuilds both
 * channel lists and shows or hides their rows. Each change to a selection reruns the private
 * validation, which marks errors and copies values into the wizard data only when they pass. The
 * public IsInputValid runs that same check before moving forward.
 */
using App;

using GardeVik;

using static RaceCon.Common.Extensions;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Panel for configuring the lap trigger within the wizard.
    /// </summary>
    internal sealed class PanelLapTrigger : PanelWizardBase
    {
        #region Fields

        /// <summary>
        /// Holds the error provider so Dispose can release it; it stays null until
        /// InitializeComponent has run.
        /// </summary>
        private IContainer components;
        private Label lblSignalSource;
        private ComboBoxEdit cmbSignalSource;
        private ComboBoxEdit cmbSpeedInput;
        private Label lblSpeedInput;
        private Label lblDistUnit;
        private MSRNumericUpDown nudTrackDistance;
        private Label lblTrackDistance;
        private MSRComboBox cmbDevice;
        private Label lblDevice;
        private MSRErrorProvider mErrorProvider;
        private TableLayoutPanel tlpMain;
        private MSRInfoPanel pnlInfo;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelLapTrigger"/> class.
        /// </summary>
        public PanelLapTrigger()
        {
            this.InitializeComponent();

            // The info panel is shown only when the chosen device is not a Platform, in place of
            // the signal rows.
            this.pnlInfo.InfoIcon = App.Properties.Resources.info;
            this.pnlInfo.Text = App.Properties.Resources.strVMSEcuInfo;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Init panel (Initialization specific to one Panel).
        /// </summary>
        public override void InitPanel()
        {
            // Loads the stored distance into the control. It is only written back to the wizard
            // data when validation succeeds.
            this.nudTrackDistance.Value = (Decimal)this.LapTriggerWizardData.TrackDistanceValue;
        }

        /// <summary>
        /// Checks whether the input of the user is valid.
        /// </summary>
        /// <param name="action">The action triggering this check.</param>
        /// <returns>Whether switching to the next panel is allowed.</returns>
        public override bool IsInputValid(LeaveAction action)
        {
            // Going back skips validation, so an incomplete page can be left without writing
            // anything to the wizard data.
            if (action == LeaveAction.Back)
            {
                return true;
            }

            return this.IsInputValid();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.UserControl.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var availableDevices = this.LapTriggerWizardData.Device.getVehicle().GetLoggersSupporting<LapTrigger>();
            this.cmbDevice.Items.AddRange(availableDevices.ToArray());

            if (availableDevices.Any())
            {
                // Prefers a PlatformLogger, otherwise the first supporting logger. Because
                // cmbDevice is sorted, that need not be the top entry. Setting SelectedItem raises
                // SelectedIndexChanged, which fills the channel lists.
                this.cmbDevice.SelectedItem = availableDevices.FirstOrDefault(x => x is PlatformLogger) ?? availableDevices.First();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Internal Properties

        /// <summary>
        /// Gets the <see cref="LapTriggerWizardData"/> object associated with this panel.
        /// </summary>
        internal LapTriggerWizardData LapTriggerWizardData
        {
            // Yields null if WizardData holds another type, and callers here dereference it
            // without checking.
            get { return this.WizardData as LapTriggerWizardData; }
        }

        #endregion Internal Properties

        #region Private Methods

        private void cmbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Suspends layout while many rows change visibility, so the table is laid out once at
            // ResumeLayout.
            this.tlpMain.SuspendLayout();
            Platform selectedDevice = this.cmbDevice.SelectedItem as Platform;
            if (selectedDevice != null)
            {
                // The dedicated pin and GPS pin are added as dummy entries beside real channels.
                // Validation tells them apart because they are not Channel instances.
                var availableChannels = selectedDevice.getAvailableInputChannels(AvailableChannelsMode.LapTrigger, false, true, null).Cast<object>().ToList();
                if (selectedDevice.HasLaptriggerPin())
                {
                    availableChannels.Add(new LaptriggerPinDummy(selectedDevice));
                }

                if (selectedDevice.HasGpsLaptriggerPin())
                {
                    availableChannels.Add(new GpsLaptriggerPinDummy(selectedDevice));
                }
                this.cmbSignalSource.fillItemList(availableChannels);

                // A previous choice survives a device switch only if the new device still offers
                // it.
                if (!availableChannels.Contains(this.cmbSignalSource.SelectedItem))
                {
                    this.cmbSignalSource.SelectedItem = null;
                }

                availableChannels = selectedDevice.getAvailableSpeedInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, null).Cast<object>().ToList();
                // The empty string at the top acts as a "no speed input" entry. Since it is not a
                // Channel, SpeedInput becomes null.
                availableChannels.Insert(0, string.Empty);
                this.cmbSpeedInput.fillItemList(availableChannels);

                if (!availableChannels.Contains(this.cmbSpeedInput.SelectedItem))
                {
                    this.cmbSpeedInput.SelectedItem = null;
                }
            }
            // All rows below the device row are visible only when a Platform is selected.
            this.lblDistUnit.Visible = this.nudTrackDistance.Visible = this.lblTrackDistance.Visible = this.cmbSpeedInput.Visible = this.lblSpeedInput.Visible = this.cmbSignalSource.Visible = this.lblSignalSource.Visible = selectedDevice != null;

            this.pnlInfo.Visible = !this.lblDistUnit.Visible;

            this.tlpMain.ResumeLayout();

            this.cmbDevice.Focus();
            // Revalidates so error marks match the rebuilt lists.
            this.IsInputValid();
        }

        private void cmbSignalSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.IsInputValid();
        }

        private void cmbSpeedInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.IsInputValid();
        }

        private bool IsInputValid()
        {
            this.mErrorProvider.Clear();

            Ecu selectedEcu = this.cmbDevice.SelectedItem as Ecu;

            if (selectedEcu == null)
            {
                this.mErrorProvider.SetError(this.cmbDevice, App.Properties.Resources.strLapTriggerMissingDevice);
            }

            // A null or non-Platform device skips the signal checks. For example, choosing a
            // non-Platform logger stores it as Device and returns true, leaving signal, speed and
            // distance unchanged. With nothing selected, Device becomes null and the result is
            // false.
            if (!(selectedEcu is Platform))
            {
                this.LapTriggerWizardData.Device = selectedEcu;
                return selectedEcu != null;
            }

            if (this.cmbSignalSource.SelectedItem == null)
            {
                this.mErrorProvider.SetError(this.cmbSignalSource, App.Properties.Resources.strLapTriggerMissingSigSource);
            }

            // Device and signal source are both required; the speed input may stay empty.
            Boolean isValid = selectedEcu != null && this.cmbSignalSource.SelectedItem != null;

            if (isValid)
            {
                this.LapTriggerWizardData.Device = selectedEcu;

                this.LapTriggerWizardData.SpeedInput = this.cmbSpeedInput.SelectedItem as Channel;
                this.LapTriggerWizardData.TrackDistanceValue = (Double)this.nudTrackDistance.Value;

                Channel channel = this.cmbSignalSource.SelectedItem as Channel;
                // A dummy pin entry clears SignalSource. UseGpsLaptrigger is true only for the GPS
                // pin dummy, so the dedicated pin dummy gives null with false.
                if (channel == null)
                {
                    this.LapTriggerWizardData.SignalSource = null;
                    this.LapTriggerWizardData.UseGpsLaptrigger = this.cmbSignalSource.SelectedItem is GpsLaptriggerPinDummy;
                }
                else
                {
                    this.LapTriggerWizardData.SignalSource = channel;
                    this.LapTriggerWizardData.UseGpsLaptrigger = false;
                }
            }

            return isValid;
        }

        private void cmbSignalSource_EditButton_Clicked(object sender, EventArgs e)
        {
            ComboBoxEdit comboBox = sender as ComboBoxEdit;
            // Asks the selected BoxElement to edit itself and repaints only if it reports a
            // change. A null selection, or one that is not a BoxElement, does nothing.
            if ((comboBox?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
            {
                comboBox.Refresh();
            }
        }

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Both ComboBoxEdit controls wire ValueChanged to the handlers named
        /// _SelectedIndexChanged. The track distance has a minimum of 1 and starts at 4000 until
        /// InitPanel overwrites it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.mErrorProvider = new MSRErrorProvider(this.components);
            this.lblSignalSource = new Label();
            this.lblSpeedInput = new Label();
            this.lblDistUnit = new Label();
            this.nudTrackDistance = new MSRNumericUpDown();
            this.lblTrackDistance = new Label();
            this.lblDevice = new Label();
            this.cmbDevice = new MSRComboBox();
            this.cmbSpeedInput = new ComboBoxEdit();
            this.cmbSignalSource = new ComboBoxEdit();
            this.tlpMain = new TableLayoutPanel();
            this.pnlInfo = new MSRInfoPanel();
            ((ISupportInitialize)this.nudTrackDistance).BeginInit();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSignalSource
            // 
            this.lblSignalSource.AutoSize = true;
            this.lblSignalSource.Location = new System.Drawing.Point(3, 53);
            this.lblSignalSource.Margin = new Padding(3, 16, 3, 3);
            this.lblSignalSource.Name = "lblSignalSource";
            this.lblSignalSource.Size = new System.Drawing.Size(74, 13);
            this.lblSignalSource.TabIndex = 0;
            this.lblSignalSource.Text = "Signal &source:";
            // 
            // lblSpeedInput
            // 
            this.lblSpeedInput.AutoSize = true;
            this.lblSpeedInput.Location = new System.Drawing.Point(3, 91);
            this.lblSpeedInput.Margin = new Padding(3, 16, 3, 3);
            this.lblSpeedInput.Name = "lblSpeedInput";
            this.lblSpeedInput.Size = new System.Drawing.Size(67, 13);
            this.lblSpeedInput.TabIndex = 2;
            this.lblSpeedInput.Text = "Speed &input:";
            // 
            // lblDistUnit
            // 
            this.lblDistUnit.AutoSize = true;
            this.lblDistUnit.Location = new System.Drawing.Point(536, 129);
            this.lblDistUnit.Margin = new Padding(3, 16, 3, 3);
            this.lblDistUnit.Name = "lblDistUnit";
            this.lblDistUnit.Size = new System.Drawing.Size(15, 13);
            this.lblDistUnit.TabIndex = 6;
            this.lblDistUnit.Text = "m";
            // 
            // nudTrackDistance
            // 
            this.nudTrackDistance.Dock = DockStyle.Top;
            this.nudTrackDistance.Location = new System.Drawing.Point(114, 126);
            this.nudTrackDistance.Margin = new Padding(3, 13, 3, 3);
            this.nudTrackDistance.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTrackDistance.MnemonicControl = this.lblTrackDistance;
            this.nudTrackDistance.Name = "nudTrackDistance";
            this.nudTrackDistance.Size = new System.Drawing.Size(416, 20);
            this.nudTrackDistance.TabIndex = 5;
            this.nudTrackDistance.TextAlign = HorizontalAlignment.Right;
            this.nudTrackDistance.Value = new decimal(new int[] { 4000, 0, 0, 0 });
            // 
            // lblTrackDistance
            // 
            this.lblTrackDistance.AutoSize = true;
            this.lblTrackDistance.Location = new System.Drawing.Point(3, 129);
            this.lblTrackDistance.Margin = new Padding(3, 16, 3, 3);
            this.lblTrackDistance.Name = "lblTrackDistance";
            this.lblTrackDistance.Size = new System.Drawing.Size(81, 13);
            this.lblTrackDistance.TabIndex = 4;
            this.lblTrackDistance.Text = "Track &distance:";
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new System.Drawing.Point(3, 16);
            this.lblDevice.Margin = new Padding(3, 16, 3, 3);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(105, 13);
            this.lblDevice.TabIndex = 7;
            this.lblDevice.Text = "Configure on &device:";
            // 
            // cmbDevice
            // 
            this.cmbDevice.AutoCompleteMode = AutoCompleteMode.Append;
            this.cmbDevice.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbDevice.Dock = DockStyle.Top;
            this.cmbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDevice.Location = new System.Drawing.Point(114, 13);
            this.cmbDevice.Margin = new Padding(3, 13, 3, 3);
            this.cmbDevice.MnemonicControl = this.lblDevice;
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new System.Drawing.Size(416, 21);
            this.cmbDevice.Sorted = true;
            this.cmbDevice.TabIndex = 8;
            this.cmbDevice.SelectedIndexChanged += new EventHandler(this.cmbDevice_SelectedIndexChanged);
            // 
            // cmbSpeedInput
            // 
            this.cmbSpeedInput.BackColor = System.Drawing.Color.Transparent;
            this.cmbSpeedInput.Dock = DockStyle.Top;
            this.cmbSpeedInput.Location = new System.Drawing.Point(114, 88);
            this.cmbSpeedInput.Margin = new Padding(3, 13, 3, 3);
            this.cmbSpeedInput.MnemonicControl = this.lblSpeedInput;
            this.cmbSpeedInput.Name = "cmbSpeedInput";
            this.cmbSpeedInput.Size = new System.Drawing.Size(416, 22);
            this.cmbSpeedInput.TabIndex = 3;
            this.cmbSpeedInput.ValueChanged += new EventHandler(this.cmbSpeedInput_SelectedIndexChanged);
            // 
            // cmbSignalSource
            // 
            this.cmbSignalSource.BackColor = System.Drawing.Color.Transparent;
            this.cmbSignalSource.Dock = DockStyle.Top;
            this.cmbSignalSource.Location = new System.Drawing.Point(114, 50);
            this.cmbSignalSource.Margin = new Padding(3, 13, 3, 3);
            this.cmbSignalSource.MnemonicControl = this.lblSignalSource;
            this.cmbSignalSource.Name = "cmbSignalSource";
            this.cmbSignalSource.Size = new System.Drawing.Size(416, 22);
            this.cmbSignalSource.TabIndex = 1;
            this.cmbSignalSource.EditButton_Clicked += new EventHandler(this.cmbSignalSource_EditButton_Clicked);
            this.cmbSignalSource.ValueChanged += new EventHandler(this.cmbSignalSource_SelectedIndexChanged);
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.Controls.Add(this.lblDevice, 0, 0);
            this.tlpMain.Controls.Add(this.lblDistUnit, 2, 3);
            this.tlpMain.Controls.Add(this.cmbDevice, 1, 0);
            this.tlpMain.Controls.Add(this.nudTrackDistance, 1, 3);
            this.tlpMain.Controls.Add(this.lblSignalSource, 0, 1);
            this.tlpMain.Controls.Add(this.cmbSpeedInput, 1, 2);
            this.tlpMain.Controls.Add(this.lblSpeedInput, 0, 2);
            this.tlpMain.Controls.Add(this.cmbSignalSource, 1, 1);
            this.tlpMain.Controls.Add(this.lblTrackDistance, 0, 3);
            this.tlpMain.Controls.Add(this.pnlInfo, 1, 4);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new System.Drawing.Point(10, 10);
            this.tlpMain.Margin = new Padding(3, 16, 3, 3);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 5;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(580, 321);
            this.tlpMain.TabIndex = 9;
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.Dock = DockStyle.Top;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(179, 416);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new Padding(1);
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(200, 40);
            this.pnlInfo.TabIndex = 4;
            // 
            // PanelLapTrigger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Description = "Select signal source and speed input of the laptrigger and adjust the track distance.";
            this.FocusedControl = this.cmbDevice;
            this.Headline = "Laptrigger Configuration";
            this.Name = "PanelLapTrigger";
            this.Padding = new Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            ((ISupportInitialize)this.nudTrackDistance).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code
    }
}
