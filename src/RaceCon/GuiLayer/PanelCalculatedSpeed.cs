/*
 * Wizard page that picks a logger device and the speed inputs used to calculate a reference speed,
 * then stores the choice in the shared CalculatedSpeedWizardData. InitPanel fills the lists and
 * sets mInitialized, and selecting a device runs the device handler, which refills every channel
 * list and revalidates. isInputValid marks errors and, only when every required box is set, copies
 * the whole selection into the wizard data, so each validation that passes also commits. The
 * handlers compare raw combo box indices with SpeedInputTypes and DriveShaftType values, so list
 * order and enum values must stay aligned.
 */
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace RaceCon.GuiLayer
{
	internal class PanelCalculatedSpeed : PanelWizardBase
	{
		/// <summary>
		/// Stays false until InitPanel sets it and is never reset. The device and input source
		/// handlers return early while it is false, so list changes made during construction and
		/// clearing do not run them.
		/// </summary>
		private bool mInitialized;

		public PanelCalculatedSpeed()
		{
			InitializeComponent();
		}

		public override bool IsInputValid(LeaveAction action)
		{
			// Going back skips validation and leaves the stored wizard data untouched.
			if (action == LeaveAction.Back)
				return true;
			// A passing check also writes the selection into the wizard data, so leaving forward
			// commits it.
			return isInputValid();
		}

		public override void InitPanel()
		{
			cmbDevice.Items.Clear();
			cmbInputSource.Items.Clear();
			// The external speed box is emptied here and only refilled when a device gets
			// selected.
			cmbExternalSpeed.fillItemList(new List<object>());
			cmbInputSource.Items.AddRange(new object[] { "Wheel speeds", "External speed" });
			cmbDriveShaft.Items.Clear();
			cmbDriveShaft.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DriveShaftType)));
			// Clear reset the index to -1, so this raises the drive shaft handler, which validates
			// at once. cmbDevice is still empty then, so the device error is marked and nothing is
			// written. With Sorted set, index 0 is the alphabetically first description.
			cmbDriveShaft.SelectedIndex = 0;
			// Set before the device list is filled so the SelectedItem assignment below runs the
			// device handler and fills the channel lists.
			mInitialized = true;

			// Needs WizardData to be a CalculatedSpeedWizardData with Device already set, because
			// the vehicle is reached through it; a null at either step throws here.
			var ecus = CalculatedSpeedWizardData.Device.getVehicle().GetLoggersSupporting<SpeedCalculated>();
			cmbDevice.Items.AddRange(ecus.ToArray());
			// With no supporting logger nothing is selected, the device handler never runs, the
			// channel lists stay empty and validation marks the device box.
			if (ecus.Any())
			{
				// A PlatformLogger is preferred as default; otherwise the first supporting logger
				// is taken.
				cmbDevice.SelectedItem = ecus.FirstOrDefault(obj => obj is PlatformLogger) ?? ecus.First();
			}
		}

		/// <summary>
		/// Tries to cast the WizardData object to a CalculatedSpeedWizardData object
		/// </summary>
		internal CalculatedSpeedWizardData CalculatedSpeedWizardData
		{
			get
			{
				// Yields null when WizardData is another type; every use in this class
				// dereferences the result.
				return WizardData as CalculatedSpeedWizardData;
			}
		}

		private bool isInputValid()
		{
			// Failing checks set this to false without returning early, so one pass marks every
			// missing choice.
			bool result = true;

			// Old error marks are cleared first so only the current failures are shown.
			mErrorProvider.SetError(cmbDevice, string.Empty);
			mErrorProvider.SetError(cmbExternalSpeed, string.Empty);
			mErrorProvider.SetError(cmbInputFL, string.Empty);
			mErrorProvider.SetError(cmbInputFR, string.Empty);
			mErrorProvider.SetError(cmbInputRL, string.Empty);
			mErrorProvider.SetError(cmbInputRR, string.Empty);

			// Check configure on
			if (cmbDevice.SelectedItem == null)
			{
				mErrorProvider.SetError(cmbDevice, "Select a device for calculated speed.");
				result = false;
			}

			// Only the index is compared, so SpeedInputTypes.ExternalSpeed must equal the position
			// of "External speed" in the list; the same index test decides which panel is
			// shown.
			if (cmbInputSource.SelectedIndex == (int)SpeedInputTypes.ExternalSpeed)
			{
				//External
				if (cmbExternalSpeed.SelectedItem == null)
				{
					mErrorProvider.SetError(cmbExternalSpeed, "Select a input channel for the external speed.");
					result = false;
				}
			}
			else
			{
				//Wheelspeed
				switch (cmbDriveShaft.SelectedItem.ToString().ToLower().Substring(0, 4))
				{
					// The layout comes from the first four lowercased characters of the
					// description, e.g. a description beginning "Rear" gives "rear". A prefix
					// matching no case adds no wheel checks.
					case "fron":     //front
						if (cmbInputFL.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputFL, "Select a input channel for the front left speed.");
							result = false;
						}
						if (cmbInputFR.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputFR, "Select a input channel for the front right speed.");
							result = false;
						}
						break;
					case "rear":     //rear
						if (cmbInputRL.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputRL, "Select a input channel for the rear left speed.");
							result = false;
						}
						if (cmbInputRR.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputRR, "Select a input channel for the rear right speed.");
							result = false;
						}
						break;
					// Four-wheel drive requires all four wheel channels.
					case "four": //AGWD
						if (cmbInputFL.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputFL, "Select a input channel for the front left speed.");
							result = false;
						}
						if (cmbInputFR.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputFR, "Select a input channel for the front right speed.");
							result = false;
						}
						if (cmbInputRL.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputRL, "Select a input channel for the rear left speed.");
							result = false;
						}
						if (cmbInputRR.SelectedItem == null)
						{
							mErrorProvider.SetError(cmbInputRR, "Select a input channel for the rear right speed.");
							result = false;
						}
						break;
				}
			}

			if (result)
			{
				// Validation only checks that something is selected; an item that is not an Ecu is
				// stored as null.
				CalculatedSpeedWizardData.Device = cmbDevice.SelectedItem as Ecu;
				// The index is stored as the enum value, as validation and panel visibility also
				// compare the raw index with the enum; changing either list order or the enum
				// values breaks them.
				CalculatedSpeedWizardData.SpeedInputType = (SpeedInputTypes)cmbInputSource.SelectedIndex;
				// Same four-character prefix rule as in validation; an unmatched description
				// leaves DriveType unchanged.
				switch (cmbDriveShaft.SelectedItem.ToString().ToLower().Substring(0, 4))
				{
					case "fron":     //front
						CalculatedSpeedWizardData.DriveType = DriveShaftType.FrontWheel;
						break;
					case "rear":     //rear
						CalculatedSpeedWizardData.DriveType = DriveShaftType.RearWheel;
						break;
					case "four": //AGWD
						CalculatedSpeedWizardData.DriveType = DriveShaftType.FourWheel;
						break;
				}

				// Stored even in wheel-speed mode; after a device change this box already holds
				// the first channel.
				CalculatedSpeedWizardData.InputChannel = cmbExternalSpeed.SelectedItem as Channel;
				// All four wheel channels are stored whatever the drive layout, including the
				// disabled pair, so consumers must use DriveType to pick the relevant ones.
				CalculatedSpeedWizardData.SpeedFL = cmbInputFL.SelectedItem as Channel;
				CalculatedSpeedWizardData.SpeedFR = cmbInputFR.SelectedItem as Channel;
				CalculatedSpeedWizardData.SpeedRL = cmbInputRL.SelectedItem as Channel;
				CalculatedSpeedWizardData.SpeedRR = cmbInputRR.SelectedItem as Channel;
				// The cast truncates the decimal, e.g. 5.7 becomes 5. The unit label shows percent
				// and the default is 5.
				CalculatedSpeedWizardData.SpeedDifference = (int)nudSpeedDifference.Value;
			}

			return result;
		}

		private void cmbDevice_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!mInitialized || cmbDevice.SelectedItem == null)
				return;

			// Devices that are not a Platform get no channels and a disabled input source box, so
			// they stay on wheel speeds.
			Platform platform = cmbDevice.SelectedItem as Platform;

			// Checks depending on target if wheelspeeds are available
			bool enabled = true;
			if (platform == null)
				enabled = false;
			cmbInputSource.Enabled = enabled;

			// Selecting wheel speeds raises the input source handler, which only updates panel
			// visibility.
			cmbInputSource.SelectedIndex = (int)SpeedInputTypes.WheelSpeed;
			// platform is null when the device is not a Platform; no channels are offered then.
			var tempSpeedSignalList = platform != null
				? new List<object>(platform.getAvailableSpeedInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, null).ToArray())
				: new List<object>();
			// The same list instance is passed to all five boxes.
			cmbInputFL.fillItemList(tempSpeedSignalList);
			cmbInputFR.fillItemList(tempSpeedSignalList);
			cmbInputRL.fillItemList(tempSpeedSignalList);
			cmbInputRR.fillItemList(tempSpeedSignalList);
			cmbExternalSpeed.fillItemList(tempSpeedSignalList);
			if (tempSpeedSignalList.Count > 0)
			{
				// Every combo box starts on the first available channel so a freshly chosen device
				// already validates; an empty list leaves them unselected and validation then
				// marks them.
				cmbInputFL.SelectedItem = cmbInputFR.SelectedItem = cmbInputRL.SelectedItem = cmbInputRR.SelectedItem = cmbExternalSpeed.SelectedItem = tempSpeedSignalList[0];
			}

			// Runs validation right away so error marks match the new device; on success it also
			// writes the selection into the wizard data.
			isInputValid();
		}

		private void cmbInputSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!mInitialized)
				return;

			//show available sources for the given input type
			pnlExternalInput.Visible = cmbInputSource.SelectedIndex == (int)SpeedInputTypes.ExternalSpeed;
			// With index -1 neither panel shows. Both panels sit at the same location, so at most
			// one is visible.
			pnlWheelInput.Visible = cmbInputSource.SelectedIndex == (int)SpeedInputTypes.WheelSpeed;
		}

		private void cmbDriveShaft_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Compares the index with the enum value, so the sorted description list must keep
			// enum order.
			switch (cmbDriveShaft.SelectedIndex)
			{
				// Only enabling changes; disabled boxes keep their selection, which isInputValid
				// still stores.
				case (int)DriveShaftType.FrontWheel:        //front
					cmbInputFL.Enabled = cmbInputFR.Enabled = true;
					cmbInputRL.Enabled = cmbInputRR.Enabled = false;
					break;
				case (int)DriveShaftType.RearWheel:        //rear
					cmbInputFL.Enabled = cmbInputFR.Enabled = false;
					cmbInputRL.Enabled = cmbInputRR.Enabled = true;
					break;
				case (int)DriveShaftType.FourWheel:    //AGWD
					cmbInputFL.Enabled = cmbInputFR.Enabled = cmbInputRL.Enabled = cmbInputRR.Enabled = true;
					break;
			}
			// This handler has no mInitialized guard and also fires while InitPanel sets the first
			// drive layout.
			isInputValid();
		}

		/// <summary>
		/// Shared by all five channel boxes through their edit buttons.
		/// </summary>
		private void cmb_EditButton_Clicked(object sender, EventArgs e)
		{
			var cmb = sender as ComboBoxEdit;
			// Refreshes only when the selected element reports that editing was accepted; a null
			// sender or a non-BoxElement item does nothing.
			if ((cmb?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
			{
				//update all comboboxes with edit button
				cmb.Refresh();
				// The five boxes were filled from the same channel list, so an edited element can
				// appear in any of them; each is refreshed.
				cmbInputFL.Refresh();
				cmbInputFR.Refresh();
				cmbInputRL.Refresh();
				cmbInputRR.Refresh();
				cmbExternalSpeed.Refresh();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the handlers. Both input panels start hidden and are
		/// revealed only by the input source handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Label lblDevice;
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label lblInputSource;
			this.cmbInputSource = new System.Windows.Forms.ComboBox();
			this.mErrorProvider = new GardeVik.MSRErrorProvider(this.components);
			this.cmbDevice = new GardeVik.MSRComboBox();
			System.Windows.Forms.Label lblExternalSpeed;
			this.pnlExternalInput = new System.Windows.Forms.Panel();
			this.cmbExternalSpeed = new GardeVik.ComboBoxEdit();
			this.pnlWheelInput = new System.Windows.Forms.Panel();
			System.Windows.Forms.Label lblUnit;
			this.nudSpeedDifference = new GardeVik.MSRNumericUpDown();
			System.Windows.Forms.Label lblSpeedDifference;
			this.cmbInputRR = new GardeVik.ComboBoxEdit();
			System.Windows.Forms.Label lblRR;
			this.cmbInputRL = new GardeVik.ComboBoxEdit();
			System.Windows.Forms.Label lblRL;
			this.cmbInputFR = new GardeVik.ComboBoxEdit();
			System.Windows.Forms.Label lblFR;
			this.cmbInputFL = new GardeVik.ComboBoxEdit();
			System.Windows.Forms.Label lblFL;
			this.cmbDriveShaft = new System.Windows.Forms.ComboBox();
			System.Windows.Forms.Label lblDriveShaft;
			lblDevice = new System.Windows.Forms.Label();
			lblInputSource = new System.Windows.Forms.Label();
			lblExternalSpeed = new System.Windows.Forms.Label();
			this.pnlExternalInput.SuspendLayout();
			this.pnlWheelInput.SuspendLayout();
			lblUnit = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudSpeedDifference)).BeginInit();
			lblSpeedDifference = new System.Windows.Forms.Label();
			lblRR = new System.Windows.Forms.Label();
			lblRL = new System.Windows.Forms.Label();
			lblFR = new System.Windows.Forms.Label();
			lblFL = new System.Windows.Forms.Label();
			lblDriveShaft = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblDevice
			// 
			lblDevice.AutoSize = true;
			lblDevice.Location = new System.Drawing.Point(13, 28);
			lblDevice.Name = "lblDevice";
			lblDevice.Size = new System.Drawing.Size(102, 13);
			lblDevice.TabIndex = 0;
			lblDevice.Text = "&Configure on device";
			// 
			// lblInputSource
			// 
			lblInputSource.AutoSize = true;
			lblInputSource.Location = new System.Drawing.Point(13, 63);
			lblInputSource.Name = "lblInputSource";
			lblInputSource.Size = new System.Drawing.Size(69, 13);
			lblInputSource.TabIndex = 2;
			lblInputSource.Text = "Input &source:";
			// 
			// cmbInputSource
			// 
			this.cmbInputSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbInputSource.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cmbInputSource.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cmbInputSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInputSource.Location = new System.Drawing.Point(145, 61);
			this.cmbInputSource.Name = "cmbInputSource";
			this.cmbInputSource.Size = new System.Drawing.Size(416, 21);
			this.cmbInputSource.TabIndex = 3;
			this.cmbInputSource.SelectedIndexChanged += new System.EventHandler(this.cmbInputSource_SelectedIndexChanged);
			// 
			// cmbDevice
			// 
			this.cmbDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbDevice.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cmbDevice.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDevice.Location = new System.Drawing.Point(145, 26);
			this.cmbDevice.MnemonicControl = lblDevice;
			this.cmbDevice.Name = "cmbDevice";
			this.cmbDevice.Size = new System.Drawing.Size(416, 22);
			this.cmbDevice.Sorted = true;
			this.cmbDevice.TabIndex = 1;
			this.cmbDevice.SelectedIndexChanged += new System.EventHandler(this.cmbDevice_SelectedIndexChanged);
			// 
			// lblExternalSpeed
			// 
			lblExternalSpeed.AutoSize = true;
			lblExternalSpeed.Location = new System.Drawing.Point(0, 14);
			lblExternalSpeed.Name = "lblExternalSpeed";
			lblExternalSpeed.Size = new System.Drawing.Size(80, 13);
			lblExternalSpeed.TabIndex = 0;
			lblExternalSpeed.Text = "&External speed:";
			// 
			// pnlExternalInput
			// 
			this.pnlExternalInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlExternalInput.Controls.Add(this.cmbExternalSpeed);
			this.pnlExternalInput.Controls.Add(lblExternalSpeed);
			this.pnlExternalInput.Location = new System.Drawing.Point(13, 88);
			this.pnlExternalInput.Name = "pnlExternalInput";
			this.pnlExternalInput.Size = new System.Drawing.Size(574, 43);
			this.pnlExternalInput.TabIndex = 13;
			this.pnlExternalInput.Visible = false;
			// 
			// cmbExternalSpeed
			// 
			this.cmbExternalSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbExternalSpeed.BackColor = System.Drawing.Color.Transparent;
			this.cmbExternalSpeed.Location = new System.Drawing.Point(132, 12);
			this.cmbExternalSpeed.MnemonicControl = lblExternalSpeed;
			this.cmbExternalSpeed.Name = "cmbExternalSpeed";
			this.cmbExternalSpeed.Size = new System.Drawing.Size(416, 22);
			this.cmbExternalSpeed.TabIndex = 0;
			this.cmbExternalSpeed.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
			// 
			// pnlWheelInput
			// 
			this.pnlWheelInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlWheelInput.Controls.Add(lblUnit);
			this.pnlWheelInput.Controls.Add(this.nudSpeedDifference);
			this.pnlWheelInput.Controls.Add(lblSpeedDifference);
			this.pnlWheelInput.Controls.Add(this.cmbInputRR);
			this.pnlWheelInput.Controls.Add(lblRR);
			this.pnlWheelInput.Controls.Add(this.cmbInputRL);
			this.pnlWheelInput.Controls.Add(lblRL);
			this.pnlWheelInput.Controls.Add(this.cmbInputFR);
			this.pnlWheelInput.Controls.Add(lblFR);
			this.pnlWheelInput.Controls.Add(this.cmbInputFL);
			this.pnlWheelInput.Controls.Add(lblFL);
			this.pnlWheelInput.Controls.Add(this.cmbDriveShaft);
			this.pnlWheelInput.Controls.Add(lblDriveShaft);
			this.pnlWheelInput.Location = new System.Drawing.Point(13, 88);
			this.pnlWheelInput.Name = "pnlWheelInput";
			this.pnlWheelInput.Size = new System.Drawing.Size(574, 229);
			this.pnlWheelInput.TabIndex = 4;
			this.pnlWheelInput.Visible = false;
			// 
			// lblUnit
			// 
			lblUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			lblUnit.AutoSize = true;
			lblUnit.Location = new System.Drawing.Point(551, 199);
			lblUnit.Name = "lblUnit";
			lblUnit.Size = new System.Drawing.Size(15, 13);
			lblUnit.TabIndex = 25;
			lblUnit.Text = "%";
			// 
			// nudSpeedDifference
			// 
			this.nudSpeedDifference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.nudSpeedDifference.Location = new System.Drawing.Point(132, 197);
			this.nudSpeedDifference.Name = "nudSpeedDifference";
			this.nudSpeedDifference.Size = new System.Drawing.Size(416, 20);
			this.nudSpeedDifference.TabIndex = 10;
			this.nudSpeedDifference.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// lblSpeedDifference
			// 
			lblSpeedDifference.AutoSize = true;
			lblSpeedDifference.Location = new System.Drawing.Point(0, 199);
			lblSpeedDifference.Name = "lblSpeedDifference";
			lblSpeedDifference.Size = new System.Drawing.Size(91, 13);
			lblSpeedDifference.TabIndex = 9;
			lblSpeedDifference.Text = "Speed &difference:";
			// 
			// cmbInputRR
			// 
			this.cmbInputRR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbInputRR.BackColor = System.Drawing.Color.Transparent;
			this.cmbInputRR.Location = new System.Drawing.Point(132, 160);
			this.cmbInputRR.MnemonicControl = lblRR;
			this.cmbInputRR.Name = "cmbInputRR";
			this.cmbInputRR.Size = new System.Drawing.Size(416, 22);
			this.cmbInputRR.TabIndex = 8;
			this.cmbInputRR.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
			// 
			// lblRR
			// 
			lblRR.AutoSize = true;
			lblRR.Location = new System.Drawing.Point(0, 162);
			lblRR.Name = "lblRR";
			lblRR.Size = new System.Drawing.Size(111, 13);
			lblRR.TabIndex = 7;
			lblRR.Text = "Speed input rear right:";
			// 
			// cmbInputRL
			// 
			this.cmbInputRL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbInputRL.BackColor = System.Drawing.Color.Transparent;
			this.cmbInputRL.Location = new System.Drawing.Point(132, 123);
			this.cmbInputRL.MnemonicControl = lblRL;
			this.cmbInputRL.Name = "cmbInputRL";
			this.cmbInputRL.Size = new System.Drawing.Size(416, 22);
			this.cmbInputRL.TabIndex = 6;
			this.cmbInputRL.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
			// 
			// lblRL
			// 
			lblRL.AutoSize = true;
			lblRL.Location = new System.Drawing.Point(0, 125);
			lblRL.Name = "lblRL";
			lblRL.Size = new System.Drawing.Size(105, 13);
			lblRL.TabIndex = 5;
			lblRL.Text = "Speed input rear left:";
			// 
			// cmbInputFR
			// 
			this.cmbInputFR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbInputFR.BackColor = System.Drawing.Color.Transparent;
			this.cmbInputFR.Location = new System.Drawing.Point(132, 86);
			this.cmbInputFR.MnemonicControl = lblFR;
			this.cmbInputFR.Name = "cmbInputFR";
			this.cmbInputFR.Size = new System.Drawing.Size(416, 22);
			this.cmbInputFR.TabIndex = 4;
			this.cmbInputFR.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
			// 
			// lblFR
			// 
			lblFR.AutoSize = true;
			lblFR.Location = new System.Drawing.Point(0, 88);
			lblFR.Name = "lblFR";
			lblFR.Size = new System.Drawing.Size(114, 13);
			lblFR.TabIndex = 3;
			lblFR.Text = "Speed input front right:";
			// 
			// cmbInputFL
			// 
			this.cmbInputFL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbInputFL.BackColor = System.Drawing.Color.Transparent;
			this.cmbInputFL.Location = new System.Drawing.Point(132, 49);
			this.cmbInputFL.MnemonicControl = lblFL;
			this.cmbInputFL.Name = "cmbInputFL";
			this.cmbInputFL.Size = new System.Drawing.Size(416, 22);
			this.cmbInputFL.TabIndex = 2;
			this.cmbInputFL.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
			// 
			// lblFL
			// 
			lblFL.AutoSize = true;
			lblFL.Location = new System.Drawing.Point(0, 51);
			lblFL.Name = "lblFL";
			lblFL.Size = new System.Drawing.Size(108, 13);
			lblFL.TabIndex = 1;
			lblFL.Text = "Speed input front left:";
			// 
			// cmbDriveShaft
			// 
			this.cmbDriveShaft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbDriveShaft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cmbDriveShaft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cmbDriveShaft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDriveShaft.Location = new System.Drawing.Point(132, 12);
			this.cmbDriveShaft.Name = "cmbDriveShaft";
			this.cmbDriveShaft.Size = new System.Drawing.Size(416, 21);
			this.cmbDriveShaft.Sorted = true;
			this.cmbDriveShaft.TabIndex = 1;
			this.cmbDriveShaft.SelectedIndexChanged += new System.EventHandler(this.cmbDriveShaft_SelectedIndexChanged);
			// 
			// lblDriveShaft
			// 
			lblDriveShaft.AutoSize = true;
			lblDriveShaft.Location = new System.Drawing.Point(0, 14);
			lblDriveShaft.Name = "lblDriveShaft";
			lblDriveShaft.Size = new System.Drawing.Size(94, 13);
			lblDriveShaft.TabIndex = 0;
			lblDriveShaft.Text = "Drive shaft s&witch:";
			// 
			// PanelCalculatedSpeed
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlWheelInput);
			this.Controls.Add(this.pnlExternalInput);
			this.Controls.Add(this.cmbInputSource);
			this.Controls.Add(lblInputSource);
			this.Controls.Add(this.cmbDevice);
			this.Controls.Add(lblDevice);
			this.Description = "Select speed inputs for calculating a reference speed.";
			this.FocusedControl = this.cmbDevice;
			this.Headline = "Calculated Speed Configuration";
			this.Name = "PanelCalculatedSpeed";
			this.Size = new System.Drawing.Size(600, 341);
			this.pnlExternalInput.ResumeLayout(false);
			this.pnlExternalInput.PerformLayout();
			this.pnlWheelInput.ResumeLayout(false);
			this.pnlWheelInput.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSpeedDifference)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Container handed to the error provider's constructor; Dispose disposes it with the
		/// panel.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public MSRComboBox cmbDevice;
		public ComboBox cmbInputSource;
		private Panel pnlExternalInput;
		public ComboBoxEdit cmbExternalSpeed;
		private Panel pnlWheelInput;
		public ComboBox cmbDriveShaft;
		public ComboBoxEdit cmbInputFL;
		public ComboBoxEdit cmbInputFR;
		public ComboBoxEdit cmbInputRR;
		public ComboBoxEdit cmbInputRL;
		public MSRNumericUpDown nudSpeedDifference;
		private MSRErrorProvider mErrorProvider;
	}
}
