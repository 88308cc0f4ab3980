/*
 * A two-page wizard dialog that collects a program archive and settings for an MSI60 or M60 box.
 * On the first page the user browses for an archive. The file is checked by creating an instance
 * of the matching device type and calling its archive validation. Next is enabled only when that
 * check passes and at least one location exists. Next and Previous step a page counter, and
 * setPage shows one layout panel, hides the other, and sets the header texts and button states.
 * The second page offers a vehicle discovery location and, for MSI60 only, two power supplies,
 * which the public properties turn back into enum values.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using App.Properties;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using static RaceCon.Model.Devices.MSI60;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
	internal sealed class PlatformSensorBoxWizard : GardeVik.DialogForm
	{
		/// <summary>
		/// Dlg_ButtonClicked moves between pages by adding or subtracting one from this enum, so
		/// PST must stay directly before Settings.
		/// </summary>
		private enum Pages { PST, Settings }

		private PlatformSensorBoxWizard.Pages mCurrentPage;
		private readonly BoxElements mDeviceType;
		private readonly Vehicle mVehicle;
		/// <summary>
		/// Written only by isValidArchive&lt;T&gt;, including on failure. setPage reads it to
		/// decide whether Next is enabled when returning to the first page.
		/// </summary>
		private bool mIsPSTValid;

		private readonly FileExtensions fileUsage;
		private readonly String deviceName;

		private System.ComponentModel.IContainer components;
		private GardeVik.MSRInfoPanel pnlInfo;
		private System.Windows.Forms.ComboBox cmbLocation;
		private System.Windows.Forms.ComboBox cmbPowerSupply1;
		private System.Windows.Forms.ComboBox cmbPowerSupply2;
		private GardeVik.FileSelectTextBox txtPST;
		private GardeVik.MSRInfoPanel pnlWarning;
		private System.Windows.Forms.TableLayoutPanel tlpPst;
		private System.Windows.Forms.TableLayoutPanel tlpSettings;
		private System.Windows.Forms.TableLayoutPanel tlpPowerSupply;

		public PlatformSensorBoxWizard(BoxElements deviceType, Vehicle vehicle, FileExtensions fileUsage) : this()
		{
			// Only the two box types handled by the validation and last-path lookups below are
			// accepted; any other value throws before the form is configured.
			if (deviceType != BoxElements.MSI60 && deviceType != BoxElements.M60)
			{ throw new NotSupportedException(); }
			this.fileUsage = fileUsage;

			this.mDeviceType = deviceType;
			this.deviceName = EnumDesc.GetDescription(this.mDeviceType);
			this.mVehicle = vehicle;
			this.Text = this.deviceName + " wizard";

			// For M60 the panel is hidden, but both combos are still filled and set to index 0, so
			// PowerSupply1 and PowerSupply2 return the first listed type.
			this.tlpPowerSupply.Visible = deviceType == BoxElements.MSI60;
			this.cmbPowerSupply1.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PowerSupplyType)));
			this.cmbPowerSupply2.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PowerSupplyType)));
			this.cmbPowerSupply1.SelectedIndex = this.cmbPowerSupply2.SelectedIndex = 0;

			// Location
			this.cmbLocation.BeginUpdate();
			this.cmbLocation.Items.AddRange(this.mVehicle.GetAvailableDiscoverLocations(null, null).Values.ToArray());
			// With no locations nothing is selected, and setPage then keeps Next disabled, so the
			// Settings page cannot be reached.
			if (this.cmbLocation.Items.Count > 0) { this.cmbLocation.SelectedIndex = 0; }
			this.cmbLocation.EndUpdate();
		}

		/// <summary>
		/// The public constructor chains here so that the designer controls exist before it fills
		/// them.
		/// </summary>
		private PlatformSensorBoxWizard()
		{
			this.InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// mCurrentPage starts at its default value, PST, so the dialog always opens on the
			// archive page.
			this.setPage(mCurrentPage);
		}

		public String ArchiveFile
		{
			get { return this.txtPST.Text; }
		}

		public DevicePids DeviceLocation
		{
			// Maps the shown text back to an enum value, so the combo items must be descriptions
			// that EnumDesc can resolve.
			get { return EnumDesc.GetValue<DevicePids>(this.cmbLocation.Text); }
		}

		public PowerSupplyType PowerSupply1
		{
			get { return EnumDesc.GetValue<PowerSupplyType>(this.cmbPowerSupply1.Text); }
		}

		public PowerSupplyType PowerSupply2
		{
			get { return EnumDesc.GetValue<PowerSupplyType>(this.cmbPowerSupply2.Text); }
		}

		void setPage(Pages page)
		{
			switch (page)
			{
				case Pages.PST:

					this.tlpPst.Dock = DockStyle.Fill;
					// The inner assignment hides tlpSettings and yields false, so tlpPst becomes
					// visible and only one panel shows.
					this.tlpPst.Visible = !(this.tlpSettings.Visible = false);

					this.HeaderText = String.Format(Resources.strPstHeader, this.deviceName);
					this.DescriptionText = String.Format(Resources.strSelectPstDesc, this.deviceName);
					this.SetButtonState(GardeVik.DialogForm.ButtonsType.Previous, false);
					this.SetButtonState(GardeVik.DialogForm.ButtonsType.OK, false);
					this.SetButtonState(GardeVik.DialogForm.ButtonsType.Next, this.mIsPSTValid && this.cmbLocation.Items.Count > 0);
					break;

				case Pages.Settings:

					this.tlpSettings.Dock = DockStyle.Fill;
					this.tlpSettings.Visible = !(this.tlpPst.Visible = false);

					this.HeaderText = String.Format(Resources.strPstLocationHeader, this.deviceName);
					this.DescriptionText = String.Format(Resources.strPstLocationDesc, this.deviceName);
					this.SetButtonState(GardeVik.DialogForm.ButtonsType.Previous, true);
					this.SetButtonState(GardeVik.DialogForm.ButtonsType.OK, true);
					this.SetButtonState(GardeVik.DialogForm.ButtonsType.Next, false);
					break;
			}
		}

		/// <summary>
		/// Any failure, whether the instance cannot be created or validation is rejected, is thrown
		/// and caught below, so its message appears with the error icon. A valid result that still
		/// carries a message is shown in the warning panel instead. The finally block records the
		/// outcome for setPage.
		/// </summary>
		private bool isValidArchive<T>(String path) where T: PlatformSensorBox
		{
			bool result = false;
			try
			{
				this.pnlWarning.Visible = false;
				this.pnlWarning.Text = String.Empty;

				Device device = Activator.CreateInstance(typeof(T)) as Device;
				if (device == null)
				{ throw new Exception(Resources.strUnableToCreateDeviceInstance); }

				ValidationResult validationResult = device.ValidateProgramArchive(this, path, true);
				if (!validationResult.IsValid)
				{ throw new Exception(validationResult.Message); }

				this.pnlInfo.Text = Resources.strValidationValid;
				this.pnlInfo.InfoIcon = Resources.messages;
				result = true;

				if (!String.IsNullOrEmpty(validationResult.Message))
				{
					this.pnlWarning.Text = validationResult.Message;
					this.pnlWarning.Visible = true;
				}
			}
			catch (Exception error)
			{
				this.pnlInfo.Text = error.Message;
				this.pnlInfo.InfoIcon = Resources.errors;
			}
			finally
			{
				this.mIsPSTValid = result;
			}
			return result;
		}

		private void Dlg_ButtonClicked(object sender, EventArgs e)
		{
			// The button's Tag holds its ButtonsType. OK and Cancel fall through this switch
			// unchanged.
			GardeVik.DialogForm.ButtonsType buttonType = (GardeVik.DialogForm.ButtonsType)(sender as Button).Tag;
			switch (buttonType)
			{
				case GardeVik.DialogForm.ButtonsType.Previous:
					this.mCurrentPage = (Pages)(mCurrentPage - 1);
					this.setPage(mCurrentPage);
					break;

				case GardeVik.DialogForm.ButtonsType.Next:
					this.mCurrentPage = (Pages)(mCurrentPage + 1);
					this.setPage(mCurrentPage);
					break;
			}
		}

		private void txtPSTBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = ApplicationPaths.GetOpenFileDlg();
			dlg.Title = Resources.strPleaseSelectRequiredFile;
			// The last folder is remembered per device type and updated only after a file is
			// actually chosen.
			dlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(mDeviceType == BoxElements.MSI60 ? typeof(RaceCon.Model.Devices.MSI60) : typeof(RaceCon.Model.Devices.M60));

			// If fileUsage has neither flag, the filter stays as GetOpenFileDlg returned it.
			if (this.fileUsage.HasFlag(FileExtensions.PST) && this.fileUsage.HasFlag(FileExtensions.PSV))
			{ dlg.Filter = Resources.strPSTPSVFileFilter; }
			else if (this.fileUsage.HasFlag(FileExtensions.PST))
			{ dlg.Filter = Resources.strPSTFileFilter; }
			else if (this.fileUsage.HasFlag(FileExtensions.PSV))
			{ dlg.Filter = Resources.strPSVFileFilter; }

			dlg.CheckFileExists = true;
			if (dlg.ShowDialog(this) != DialogResult.OK)
			{ return; }

			ApplicationPaths.SetLastConfigFilePath(mDeviceType == BoxElements.MSI60 ? typeof(RaceCon.Model.Devices.MSI60) : typeof(RaceCon.Model.Devices.M60), dlg.FileName);

			this.txtPST.Text = null;
			this.txtPST.Text = dlg.FileName;

			// Enables Next at once from this check, while the stored result keeps later page
			// changes consistent.
			this.SetButtonState(GardeVik.DialogForm.ButtonsType.Next, this.isValidArchive());
		}

		private bool isValidArchive()
		{
			// The constructor allows only MSI60 or M60, so every non-M60 value here means MSI60.
			return mDeviceType != BoxElements.M60 ?
				this.isValidArchive<RaceCon.Model.Devices.MSI60>(this.txtPST.Text) :
				this.isValidArchive<RaceCon.Model.Devices.M60>(this.txtPST.Text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both layout panels are added to the form here, the warning panel starts hidden, and
		/// setPage decides which panel is docked and shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbPowerSupply2 = new System.Windows.Forms.ComboBox();
			this.cmbPowerSupply1 = new System.Windows.Forms.ComboBox();
			this.cmbLocation = new System.Windows.Forms.ComboBox();
			this.pnlWarning = new GardeVik.MSRInfoPanel();
			this.txtPST = new GardeVik.FileSelectTextBox();
			this.pnlInfo = new GardeVik.MSRInfoPanel();
			this.tlpPst = new System.Windows.Forms.TableLayoutPanel();
			this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
			this.tlpPowerSupply = new System.Windows.Forms.TableLayoutPanel();
			System.Windows.Forms.Label lblLocation = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPowerSupply1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPowerSupply2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPST = new System.Windows.Forms.Label();
			this.tlpPst.SuspendLayout();
			this.tlpSettings.SuspendLayout();
			this.tlpPowerSupply.SuspendLayout();
			this.SuspendLayout();
			//
			// pnlBottom
			//
			this.pnlBottom.Location = new System.Drawing.Point(0, 308);
			//
			// lblLocation
			//
			lblLocation.AutoSize = true;
			lblLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			lblLocation.Location = new System.Drawing.Point(13, 10);
			lblLocation.Name = "lblLocation";
			lblLocation.Size = new System.Drawing.Size(51, 13);
			lblLocation.TabIndex = 0;
			lblLocation.Text = "&Location:";
			//
			// lblPowerSupply1
			//
			lblPowerSupply1.AutoSize = true;
			lblPowerSupply1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			lblPowerSupply1.Location = new System.Drawing.Point(3, 0);
			lblPowerSupply1.Name = "lblPowerSupply1";
			lblPowerSupply1.Size = new System.Drawing.Size(83, 13);
			lblPowerSupply1.TabIndex = 0;
			lblPowerSupply1.Text = "Power supply &A:";
			//
			// lblPowerSupply2
			//
			lblPowerSupply2.AutoSize = true;
			lblPowerSupply2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			lblPowerSupply2.Location = new System.Drawing.Point(3, 40);
			lblPowerSupply2.Name = "lblPowerSupply2";
			lblPowerSupply2.Size = new System.Drawing.Size(83, 13);
			lblPowerSupply2.TabIndex = 2;
			lblPowerSupply2.Text = "Power supply &B:";
			//
			// lblPST
			//
			lblPST.AutoEllipsis = true;
			lblPST.AutoSize = true;
			lblPST.FlatStyle = System.Windows.Forms.FlatStyle.System;
			lblPST.Location = new System.Drawing.Point(13, 10);
			lblPST.Name = "lblPST";
			lblPST.Size = new System.Drawing.Size(87, 13);
			lblPST.TabIndex = 0;
			lblPST.Text = "&Program archive:";
			lblPST.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// cmbPowerSupply2
			//
			this.cmbPowerSupply2.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbPowerSupply2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPowerSupply2.Location = new System.Drawing.Point(3, 56);
			this.cmbPowerSupply2.Name = "cmbPowerSupply2";
			this.cmbPowerSupply2.Size = new System.Drawing.Size(125, 21);
			this.cmbPowerSupply2.TabIndex = 3;
			//
			// cmbPowerSupply1
			//
			this.cmbPowerSupply1.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbPowerSupply1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPowerSupply1.Location = new System.Drawing.Point(3, 16);
			this.cmbPowerSupply1.Name = "cmbPowerSupply1";
			this.cmbPowerSupply1.Size = new System.Drawing.Size(125, 21);
			this.cmbPowerSupply1.TabIndex = 1;
			//
			// cmbLocation
			//
			this.cmbLocation.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLocation.Location = new System.Drawing.Point(13, 26);
			this.cmbLocation.Name = "cmbLocation";
			this.cmbLocation.Size = new System.Drawing.Size(131, 21);
			this.cmbLocation.TabIndex = 1;
			//
			// pnlWarning
			//
			this.pnlWarning.BackColor = System.Drawing.SystemColors.Info;
			this.pnlWarning.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlWarning.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlWarning.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlWarning.Location = new System.Drawing.Point(13, 48);
			this.pnlWarning.Name = "pnlWarning";
			this.pnlWarning.Padding = new System.Windows.Forms.Padding(1);
			this.pnlWarning.ShowInfoIcon = true;
			this.pnlWarning.Size = new System.Drawing.Size(141, 50);
			this.pnlWarning.TabIndex = 2;
			this.pnlWarning.Visible = false;
			//
			// txtPST
			//
			this.txtPST.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtPST.Location = new System.Drawing.Point(10, 23);
			this.txtPST.Margin = new System.Windows.Forms.Padding(0);
			this.txtPST.Name = "txtPST";
			this.txtPST.PromptText = "Please specify a program archive...";
			this.txtPST.Size = new System.Drawing.Size(147, 22);
			this.txtPST.TabIndex = 1;
			this.txtPST.ButtonClick += new System.EventHandler(this.txtPSTBrowse_Click);
			//
			// pnlInfo
			//
			this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
			this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlInfo.Location = new System.Drawing.Point(13, 104);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
			this.pnlInfo.ShowInfoIcon = true;
			this.pnlInfo.Size = new System.Drawing.Size(141, 74);
			this.pnlInfo.TabIndex = 3;
			//
			// tlpPst
			//
			this.tlpPst.AutoSize = true;
			this.tlpPst.ColumnCount = 1;
			this.tlpPst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPst.Controls.Add(this.pnlInfo, 0, 3);
			this.tlpPst.Controls.Add(this.pnlWarning, 0, 2);
			this.tlpPst.Controls.Add(lblPST, 0, 0);
			this.tlpPst.Controls.Add(this.txtPST, 0, 1);
			this.tlpPst.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tlpPst.Location = new System.Drawing.Point(13, 69);
			this.tlpPst.Name = "tlpPst";
			this.tlpPst.Padding = new System.Windows.Forms.Padding(10);
			this.tlpPst.RowCount = 4;
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPst.Size = new System.Drawing.Size(167, 191);
			this.tlpPst.TabIndex = 0;
			//
			// tlpSettings
			//
			this.tlpSettings.AutoSize = true;
			this.tlpSettings.ColumnCount = 1;
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpSettings.Controls.Add(this.tlpPowerSupply, 0, 2);
			this.tlpSettings.Controls.Add(lblLocation, 0, 0);
			this.tlpSettings.Controls.Add(this.cmbLocation, 0, 1);
			this.tlpSettings.Location = new System.Drawing.Point(186, 69);
			this.tlpSettings.Name = "tlpSettings";
			this.tlpSettings.Padding = new System.Windows.Forms.Padding(10);
			this.tlpSettings.RowCount = 3;
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.Size = new System.Drawing.Size(157, 173);
			this.tlpSettings.TabIndex = 1;
			//
			// tlpPowerSupply
			//
			this.tlpPowerSupply.AutoSize = true;
			this.tlpPowerSupply.ColumnCount = 1;
			this.tlpPowerSupply.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPowerSupply.Controls.Add(this.cmbPowerSupply2, 0, 3);
			this.tlpPowerSupply.Controls.Add(lblPowerSupply1, 0, 0);
			this.tlpPowerSupply.Controls.Add(lblPowerSupply2, 0, 2);
			this.tlpPowerSupply.Controls.Add(this.cmbPowerSupply1, 0, 1);
			this.tlpPowerSupply.Dock = System.Windows.Forms.DockStyle.Top;
			this.tlpPowerSupply.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tlpPowerSupply.Location = new System.Drawing.Point(13, 80);
			this.tlpPowerSupply.Margin = new System.Windows.Forms.Padding(3, 30, 3, 3);
			this.tlpPowerSupply.Name = "tlpPowerSupply";
			this.tlpPowerSupply.RowCount = 4;
			this.tlpPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPowerSupply.Size = new System.Drawing.Size(131, 80);
			this.tlpPowerSupply.TabIndex = 2;
			//
			// PlatformSensorBoxWizard
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Buttons = GardeVik.DialogForm.ButtonsType.OK | GardeVik.DialogForm.ButtonsType.Next | GardeVik.DialogForm.ButtonsType.Previous | GardeVik.DialogForm.ButtonsType.Cancel;
			this.ClientSize = new System.Drawing.Size(464, 361);
			this.Controls.Add(this.tlpSettings);
			this.Controls.Add(this.tlpPst);
			this.DisabledButtons = true;
			this.MinimumSize = new System.Drawing.Size(201, 97);
			this.Name = "PlatformSensorBoxWizard";
			this.Text = "";
			this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.tlpPst, 0);
			this.Controls.SetChildIndex(this.tlpSettings, 0);
			this.tlpPst.ResumeLayout(false);
			this.tlpPst.PerformLayout();
			this.tlpSettings.ResumeLayout(false);
			this.tlpSettings.PerformLayout();
			this.tlpPowerSupply.ResumeLayout(false);
			this.tlpPowerSupply.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
