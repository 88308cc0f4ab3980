/*
 * Runs a wizard dialog that lets the user pick one or two program archive files for a device,
 * checks each file and then offers device settings. Each public constructor sets the mode:
 * changing the archive of an existing ECU, or creating a new device from a list of allowed types.
 * Editing a file box calls ValidatePst, stores the result in Hosts (and, for the first box, in
 * DiscoverableEcu), then calls setPage again so the pages, the Next button and the OK button
 * (through CheckValidity) are recomputed. After the dialog closes, the caller reads Mode,
 * MergeCharacteristics, PreserveDataset and DLocation, which all depend on this shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using RaceCon.Common;
using log4net;
using RaceCon.Core;
using RaceCon.Licensing;
using GardeVik;
using NORREFEN.Ixdalin.Controls;
using Button = System.Windows.Forms.Button;
using System.IO.Compression;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using System.Diagnostics.CodeAnalysis;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
	internal class PPM2DeviceWizard : DialogForm
	{
		/// <summary>
		/// Set by either public constructor. Its count decides whether Page2 exists; First is used
		/// for txtPst and Last for txtPstECU.
		/// </summary>
		private readonly IEnumerable<Type> AllowedTypes;
		/// <summary>
		/// Non-null only after the ECU constructor runs. While set, ValidatePst hands validation to
		/// this device, and Next stays disabled on both archive pages.
		/// </summary>
		private protected readonly EcuArchiveBased mEcu;

		/// <summary>
		/// Pairs a validated device description with the file path it came from.
		/// </summary>
		public sealed record PstDefinition(MS6DeviceDescription Desc, string Pst);

		private readonly Vehicle mVehicle;
		/// <summary>
		/// Flags that choose the file filter in SetFilter; derived once in the constructor.
		/// </summary>
		private readonly FileExtensions fileUsage;

		/// <summary>
		/// Updated at the end of setPage; the TextChanged handlers pass it back into setPage to
		/// refresh the page that is already shown.
		/// </summary>
		private WizardPages mCurrentPage;

		/// <summary>
		/// Taken only from the first archive; it drives isDiscoverable, the location list and
		/// DLocation.
		/// </summary>
		private RaceCon.Common.MS6DeviceDescription.ECU? DiscoverableEcu;

		private IContainer components;

		private System.Windows.Forms.ComboBox cmbApplication;
		private System.Windows.Forms.ComboBox cmbLocation;
		private System.Windows.Forms.TableLayoutPanel tlpPstECU;
		private MSRInfoPanel pnlInfoECU;
		private System.Windows.Forms.Label lblLocation;

		private System.Windows.Forms.Label lblPst;
		private System.Windows.Forms.Label lblPstECU;
		private FileSelectTextBox txtPstECU;
		private FileSelectTextBox txtPst;
		private MSRInfoPanel pnlApplication;
		private MSRInfoPanel pnlInfo;
		private CheckBox cbMergeCharacteristics;
		private MSRInfoPanel pnlDescriptionKeep;
		private MSRInfoPanel pnlWarning;
		private MSRInfoPanel pnlDescriptionPreserve;
		private CheckBox cbPreserveDataset;
		private MSRInfoPanel pnlWarningECU;
		private System.Windows.Forms.TableLayoutPanel tlpPst;
		private System.Windows.Forms.TableLayoutPanel tlpSettings;
		private System.Windows.Forms.Label lblApplication;
		private System.Windows.Forms.ErrorProvider ep;

		/// <summary>
		/// True if any selected archive contains a logger device whose MeasByNameSink is FALSE.
		/// This decides whether the logger mode choice is shown.
		/// </summary>
		private bool isLogger => Hosts.Where(x => x?.Desc != null)!.Any(xx => xx.Desc?.Devices.Any(y => y.DeviceType == MS6DeviceDescription.DEVICETYPE.DLP && y.MeasByNameSink == ECC.BoolType.FALSE) ?? false);

		/// <summary>
		/// A location list that contains the default entry counts as not discoverable, so the
		/// location choice stays hidden.
		/// </summary>
		private bool isDiscoverable => DiscoverableEcu != null && !cmbLocation.Items.Contains(App.Properties.Resources.strDefault);

		/// <summary>
		/// Slot 0 belongs to txtPst and slot 1 to txtPstECU. A slot is null while its archive is
		/// missing or invalid.
		/// </summary>
		public readonly List<PstDefinition?> Hosts = new List<PstDefinition?>() { null, null };

		/// <summary>
		/// Shared setup for both public constructors. It fills cmbApplication from the
		/// OutingCounterModes descriptions and selects the first entry, so Mode is valid even when
		/// the settings page is never shown.
		/// </summary>
		private PPM2DeviceWizard(Vehicle vehicle)
		{
			mVehicle = vehicle;

			InitializeComponent();

			cmbApplication.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutingCounterModes)));
			cmbApplication.SelectedIndex = 0;
			pnlApplication.Text = App.Properties.Resources.strOutingCtrDesc;
			DescriptionText = App.Properties.Resources.strMS6ChgPstDesc;
			pnlDescriptionPreserve.InfoIcon = App.Properties.Resources.messages;
			txtPstECU.PromptText = txtPst.PromptText = App.Properties.Resources.strPSTPrompt;
		}

		/// <summary>
		/// Changes the archive of an existing device. AllowedTypes then holds only the device's
		/// runtime type, so the wizard never shows Page2.
		/// </summary>
		public PPM2DeviceWizard(Vehicle vehicle, EcuArchiveBased ecu) : this(vehicle)
		{
			mEcu = ecu;
			this.AllowedTypes = new[] { ecu.GetType() };
			HeaderImage = ecu.getImageSmall3D();
			this.Text = string.Format(App.Properties.Resources.strChangeProgramArchiveDev, ecu.ToString());
			var vr = new PSTVRulesOverrideController(ecu);
			this.fileUsage = vr.FileUsageWithOverride;
			this.cbMergeCharacteristics.Visible = true;
			this.cbMergeCharacteristics.Text = App.Properties.Resources.strMerge;
			var dataAvailable = ecu.DeviceMemory.isDataValid();
			// These options are pre-checked from the user settings only when the device memory
			// holds valid data. Without data they are unchecked and disabled.
			this.cbMergeCharacteristics.Checked = RcSettings.Default.KeepDeviceSettings & dataAvailable;
			this.cbMergeCharacteristics.Enabled = dataAvailable;
			this.pnlDescriptionPreserve.Visible = this.cbPreserveDataset.Visible = true;
			this.cbPreserveDataset.Enabled = dataAvailable;
			// Each info text joins a tooltip resource and an explanatory resource with a line
			// break.
			this.pnlDescriptionPreserve.Text = App.Properties.Resources.strTTPreserve + "\n" + App.Properties.Resources.strPreserveMS6;
			this.cbPreserveDataset.Checked = RcSettings.Default.PreserveDataOnChangeArchive & dataAvailable;
			this.pnlInfo.Text = string.Format(App.Properties.Resources.strMS6WizPstInfo, ecu.ProgramArchive);
			this.pnlDescriptionKeep.InfoIcon = App.Properties.Resources.messages;
			this.pnlDescriptionKeep.Visible = true;
			this.pnlDescriptionKeep.Text = App.Properties.Resources.strTTMerge + "\n" + App.Properties.Resources.strMergeMS6;
		}
		/// <summary>
		/// Creates a new device. The file type category comes from the first allowed type only, so
		/// every allowed type shares the same browse filter.
		/// </summary>
		public PPM2DeviceWizard(Vehicle vehicle, IEnumerable<Type> allowedTypes) : this(vehicle)
		{
			this.AllowedTypes = allowedTypes;
			var genericType = allowedTypes.FirstOrDefault()!;

			var pftc = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(genericType);
			this.fileUsage = LicenseVerifier.computeAllowedDataFileTypes(pftc);
			// When more than one type is allowed, the title is the fixed text "VCU" instead of a
			// type name.
			this.Text = allowedTypes.Count() > 1? "VCU" : string.Format(App.Properties.Resources.strCreateNewDevice, BoxElement.GetTypeName(genericType));
		}

		/// <summary>
		/// The selected index is cast straight to the enum, so the description list must keep the
		/// enum's order.
		/// </summary>
		public OutingCounterModes Mode => (OutingCounterModes)cmbApplication.SelectedIndex;

		public bool MergeCharacteristics => this.cbMergeCharacteristics.Checked;

		public bool PreserveDataset => this.cbPreserveDataset.Checked;

		/// <summary>
		/// Meant to be read after the dialog closes, once Hosts[0] holds a validated archive.
		/// </summary>
		public DevicePids DLocation
		{
			get
			{
				// Without a discoverable device, the location comes from the PID of the first
				// device in the first archive, so Hosts[0] must already be set.
				if (DiscoverableEcu != null)
					return SettingSheetDeviceCtrl.BuildDevicePid(DiscoverableEcu, cmbLocation.Text);
				else
					return (DevicePids)Hosts.First()!.Desc!.Devices.First().PID;
			}
		}

		/// <inheritdoc />
		protected override void OnLoad(EventArgs e)
		{
			// Showing Page1 here sets the initial button states once the base form has finished
			// loading.
			base.OnLoad(e);

			setPage(WizardPages.Page1);
		}

		/// <summary>
		/// Reads the button kind from the clicked Button's Tag. Only Back and Next change pages:
		/// Back on Page1 and Next on Settings do nothing, and OK and Cancel are not handled here.
		/// </summary>
		private void Dlg_ButtonClicked(object? sender, EventArgs e)
		{
			switch ((ButtonsType?)(sender as Button)?.Tag)
			{
				case ButtonsType.Back:
					switch (mCurrentPage)
					{
						case WizardPages.Page2:
							setPage(WizardPages.Page1);
							break;
						case WizardPages.Settings:
							// The second archive page exists only when more than one device type
							// is allowed.
							setPage((AllowedTypes.Count() > 1) ? WizardPages.Page2 : WizardPages.Page1);
							break;
					}
					break;
				case ButtonsType.Next:
					switch (mCurrentPage)
					{
						case WizardPages.Page1:
							// The second archive page exists only when more than one device type
							// is allowed.
							setPage((AllowedTypes.Count() > 1) ? WizardPages.Page2 : WizardPages.Settings);
							break;
						case WizardPages.Page2:
							setPage(WizardPages.Settings);
							break;
					}
					break;
			}
		}

		/// <summary>
		/// If fileUsage has neither PST nor PSV set, the dialog's filter is left unchanged.
		/// </summary>
		private void SetFilter(OpenFileDialog dlg)
		{
			dlg.Title = App.Properties.Resources.strPleaseSelectRequiredFile;
			dlg.CheckFileExists = true;
			if (fileUsage.HasFlag(FileExtensions.PST) && fileUsage.HasFlag(FileExtensions.PSV))
			{
				dlg.Filter = App.Properties.Resources.strPSTPSVFileFilter;
			}
			else if (fileUsage.HasFlag(FileExtensions.PST))
			{
				dlg.Filter = App.Properties.Resources.strPSTFileFilter;
			}
			else if (fileUsage.HasFlag(FileExtensions.PSV))
			{
				dlg.Filter = App.Properties.Resources.strPSVFileFilter;
			}
		}

		/// <summary>
		/// The sender is a control inside a FileSelectTextBox, so getParent finds the owning box.
		/// Setting its Text fires that box's TextChanged handler, which validates the chosen file.
		/// If the dialog is cancelled, the text and the remembered folder stay as they were.
		/// </summary>
		private void txtBrowse_Click(object sender, EventArgs e)
		{
			var dlg = ApplicationPaths.GetOpenFileDlg();
			var fileSelectTextBox = ControlsHelper.getParent<FileSelectTextBox>((Control)sender);
			// txtPst uses the first allowed type and txtPstECU the last. With a single type, both
			// use the same type for the remembered folder.
			var type = (fileSelectTextBox == txtPst)? this.AllowedTypes.First() : this.AllowedTypes.Last();
			dlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(type);
			SetFilter(dlg);
			if (dlg.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			ApplicationPaths.SetLastConfigFilePath(type, dlg.FileName);
			fileSelectTextBox.Text = dlg.FileName;
		}

		private void setPage(WizardPages wizardPage)
		{
			void activate(TableLayoutPanel pnl)
			{
				tlpPstECU.Visible = tlpSettings.Visible = tlpPst.Visible = false;
				pnl.Dock = DockStyle.Fill;
				pnl.Visible = true;
			}

			string GetLabelText()
			{
				// The page number comes from the enum value plus one, so Page1 (0) shows "#1" and
				// Page2 (1) shows "#2". Reordering WizardPages changes these labels.
				return (AllowedTypes.Count() >= 2) ? $"{App.Properties.Resources.strMS6WizPstSelection} #{1 + (int)wizardPage}:" : App.Properties.Resources.strMS6WizPstSelection;
            }
			
			// Hide form during page change
			UIExtensions.SuspendDrawing(this);

			switch (wizardPage)
			{
				case WizardPages.Page1:
					HeaderText = App.Properties.Resources.strMS6WizardHeader;

					// Active and set correct label
					this.lblPst.Text = GetLabelText();

					activate(tlpPst);

					// Disable previous
					SetButtonState(ButtonsType.Back, false);
					// Enable next if page 2 will be shown
					SetButtonState(ButtonsType.Next, mEcu == null && (isLogger || isDiscoverable || AllowedTypes.Count() > 1));

					break;
				case WizardPages.Page2:
					HeaderText = App.Properties.Resources.strMS6WizardHeader;
					// Active and set correct label
					this.lblPstECU.Text = GetLabelText();

					activate(tlpPstECU);

					// Enable previous
					SetButtonState(ButtonsType.Back, true);
					// Enable next if page settings can be shown
					SetButtonState(ButtonsType.Next, mEcu == null && (isLogger || isDiscoverable));

					break;
				case WizardPages.Settings:
					HeaderText = App.Properties.Resources.strLpWizardSettingsHeader;

					// Active and hide appication
					cmbApplication.Visible = pnlApplication.Visible = lblApplication.Visible = isLogger;

					// The location choice appears only for a discoverable device whose location
					// list lacks the default entry.
					cmbLocation.Visible = lblLocation.Visible = isDiscoverable;

					activate(tlpSettings);

					// Enable previous
					SetButtonState(ButtonsType.Back, true);
					// Enable next
					SetButtonState(ButtonsType.Next, false);

					break;
			}
			// OK is recomputed on every page, so it can be pressed from whichever page is shown
			// once both archive slots are valid.
			SetButtonState(ButtonsType.OK, CheckValidity());

			// Set new wizard page
			this.mCurrentPage = wizardPage;

			// Make form visible
			UIExtensions.ResumeDrawing(this);
		}

		private bool CheckValidity()
		{
			// Clearing first removes an earlier duplicate-IP error after either file changes.
			ep.Clear();
			// Hosts always has two slots, so this count is 0, 1 or 2. For example, with two
			// allowed types, two valid archives and equal HostIP values, the count 2 matches, but
			// the IP check below sets valid to false.
			var hostCount = this.Hosts.Count(x => x != null);
			// The dialog is valid only when every allowed type has a validated archive. With one
			// allowed type only Hosts[0] is filled and Hosts[1] stays null, so the count is 1 ==
			// 1.
			var valid = hostCount == this.AllowedTypes.Count();

			// With two archives, both hosts must have different HostIP values. Otherwise the error
			// is shown on both labels and OK stays disabled.
			if (valid && hostCount > 1 && this.Hosts.First()!.Desc!.HostIP == this.Hosts.Last()!.Desc!.HostIP)
			{
				var message = App.Properties.Resources.strIpUsed;
				ep.SetError(lblPst, message);
				ep.SetError(lblPstECU, message);
				valid = false;
			}
			return valid;
		}

		/// <summary>
		/// Handles the second archive box, checked against the last allowed type. Unlike the first
		/// box, it never changes DiscoverableEcu or the location list.
		/// </summary>
		private void txtPstECU_TextChanged(object sender, EventArgs e)
		{
			try
			{
				this.pnlWarningECU.Text = String.Empty;
				this.pnlWarningECU.Visible = false;

				var result = this.ValidatePst(this.txtPstECU.Text, this.AllowedTypes.Last());
				// Throwing here sends every invalid result through the catch block, which shows
				// the message with the error icon and clears the stored host.
				if (!result.IsValid)
					throw new Exception(result.Message);

				var desc = result.DeviceDescription!;
				// A valid result whose Message is not empty still fills the slot; the message is
				// only shown as a warning.
				Hosts[1] = new(desc, txtPstECU.Text);

				if (!String.IsNullOrEmpty(result.Message))
				{
					pnlWarningECU.Text = result.Message;
					this.pnlWarningECU.Visible = true;
				}

				pnlInfoECU.InfoIcon = App.Properties.Resources.messages;
				pnlInfoECU.Text = App.Properties.Resources.strValidationValid;
				pnlInfoECU.Text += string.Format(App.Properties.Resources.strMS6WizInfo, desc.HostIP);
				// The info text is the validity resource, then the formatted HostIP line, then the
				// description's string form.
				pnlInfoECU.Text += desc;
			}
			catch (Exception x)
			{
				pnlInfoECU.Text = x.Message;
				pnlInfoECU.InfoIcon = App.Properties.Resources.errors;
				Hosts[1] = null;
			}

			// Recalculate and set current page
			setPage(mCurrentPage);
		}

		/// <summary>
		/// Handles the first archive box, checked against the first allowed type. Next and OK are
		/// disabled up front and are set again by the setPage call at the end.
		/// </summary>
		private void txtPst_TextChanged(object sender, EventArgs e)
		{
			try
			{
				this.pnlWarning.Visible = false;
				this.pnlWarning.Text = String.Empty;
				SetButtonState(ButtonsType.Next, false);
				SetButtonState(ButtonsType.OK, false);

				var result = this.ValidatePst(this.txtPst.Text, this.AllowedTypes.First());
				if (!result.IsValid)
					throw new Exception(result.Message);

				var desc = result.DeviceDescription!;
				Hosts[0] = new(desc, txtPst.Text);

				if (!String.IsNullOrEmpty(result.Message))
				{
					pnlWarning.Text = result.Message;
					this.pnlWarning.Visible = true;
				}

				// Each new archive replaces the discoverable device, so a stale location list
				// cannot remain after switching files.
				this.DiscoverableEcu = desc.GetDiscoverableDevice();

				if (DiscoverableEcu != null)
				{
					this.cmbLocation.BeginUpdate();
					this.cmbLocation.Items.Clear();
					var availLocations = mVehicle.GetAvailableDiscoverLocations(null, DiscoverableEcu);
					this.cmbLocation.Items.AddRange(availLocations.Values.ToArray());
					// If the vehicle offers no available locations, setting index 0 on the empty
					// list throws. The catch block then clears Hosts[0] and DiscoverableEcu, so
					// the archive is treated as invalid.
					this.cmbLocation.SelectedIndex = 0;
					this.cmbLocation.EndUpdate();
				}
				pnlInfo.InfoIcon = App.Properties.Resources.messages;
				// Builds the same three-part info text as the second box does.
				StringBuilder sb = new StringBuilder(App.Properties.Resources.strValidationValid);
				sb.Append(string.Format(App.Properties.Resources.strMS6WizInfo, desc.HostIP));
				sb.Append(desc);
				pnlInfo.Text = sb.ToString();
			}
			catch (Exception x)
			{
				this.pnlInfo.Text = x.Message;
				pnlInfo.InfoIcon = App.Properties.Resources.errors;
				Hosts[0] = null;
				this.DiscoverableEcu = null;
			}

			// Recalculate and set current page
			setPage(mCurrentPage);
		}

		/// <summary>
		/// Private protected and virtual, so a derived wizard can replace how archives are checked.
		/// </summary>
		private protected virtual ValidationResult ValidatePst(string pst, Type type)
		{
			// When an existing device is being changed, that device validates the archive itself
			// and the type argument is ignored.
			if (mEcu != null)
			{
				return mEcu.ValidateProgramArchive(this, pst, true);
			}

			// Execute for each allowed type
			ValidationResult? result = null;
			// FirstOrDefault is used only to stop at the first type whose validation passes. The
			// lambda stores each attempt in result, so if no type passes, the failed result of the
			// last type is returned. If AllowedTypes is empty, result stays null. The type
			// argument is not used on this path.
			AllowedTypes.FirstOrDefault(x => (result = CreateDeviceInstance(x).ValidateProgramArchive(this, pst, true)).IsValid);

			return result!;
		}

		/// <summary>
		/// A new instance is created for each validation call. Activator needs a public
		/// parameterless constructor; a type that is not a Device results in null and this method
		/// throws the resource message.
		/// </summary>
		internal static Device CreateDeviceInstance(Type type)
		{
			var device = Activator.CreateInstance(type) as Device;
			if (device == null)
			{
				throw new Exception(App.Properties.Resources.strUnableToCreateDeviceInstance);
			}
			return device;
		}

		[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "<Pending>")]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[SuppressMessage("Quality", "Quality is pointless here", Justification = "Generated code")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblApplication = new System.Windows.Forms.Label();
			this.lblPst = new System.Windows.Forms.Label();
			this.lblPstECU = new System.Windows.Forms.Label();
			this.pnlWarning = new GardeVik.MSRInfoPanel();
			this.pnlInfo = new GardeVik.MSRInfoPanel();
			this.cbMergeCharacteristics = new System.Windows.Forms.CheckBox();
			this.pnlDescriptionPreserve = new GardeVik.MSRInfoPanel();
			this.pnlDescriptionKeep = new GardeVik.MSRInfoPanel();
			this.cbPreserveDataset = new System.Windows.Forms.CheckBox();
			this.txtPst = new GardeVik.FileSelectTextBox();
			this.pnlApplication = new GardeVik.MSRInfoPanel();
			this.lblLocation = new System.Windows.Forms.Label();
			this.cmbLocation = new System.Windows.Forms.ComboBox();
			this.cmbApplication = new System.Windows.Forms.ComboBox();
			this.tlpPstECU = new System.Windows.Forms.TableLayoutPanel();
			this.pnlInfoECU = new GardeVik.MSRInfoPanel();
			this.pnlWarningECU = new GardeVik.MSRInfoPanel();
			this.txtPstECU = new GardeVik.FileSelectTextBox();
			this.tlpPst = new System.Windows.Forms.TableLayoutPanel();
			this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
			this.ep = new System.Windows.Forms.ErrorProvider(this.components);
			this.tlpPstECU.SuspendLayout();
			this.tlpPst.SuspendLayout();
			this.tlpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ep)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 388);
			// 
			// lblApplication
			// 
			this.lblApplication.AutoSize = true;
			this.lblApplication.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblApplication.Location = new System.Drawing.Point(13, 43);
			this.lblApplication.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblApplication.Name = "lblApplication";
			this.lblApplication.Size = new System.Drawing.Size(62, 13);
			this.lblApplication.TabIndex = 2;
			this.lblApplication.Text = "&Application:";
			// 
			// lblPst
			// 
			this.lblPst.AutoSize = true;
			this.tlpPst.SetColumnSpan(this.lblPst, 2);
			this.lblPst.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblPst.Location = new System.Drawing.Point(13, 10);
			this.lblPst.Name = "lblPst";
			this.lblPst.Size = new System.Drawing.Size(0, 13);
			this.lblPst.TabIndex = 0;
			// 
			// lblPstECU
			// 
			this.lblPstECU.AutoSize = true;
			this.lblPstECU.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblPstECU.Location = new System.Drawing.Point(13, 10);
			this.lblPstECU.Name = "lblPstECU";
			this.lblPstECU.Size = new System.Drawing.Size(0, 13);
			this.lblPstECU.TabIndex = 0;
			// 
			// pnlWarning
			// 
			this.pnlWarning.BackColor = System.Drawing.SystemColors.Info;
			this.pnlWarning.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.tlpPst.SetColumnSpan(this.pnlWarning, 2);
			this.pnlWarning.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlWarning.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlWarning.Location = new System.Drawing.Point(13, 54);
			this.pnlWarning.Name = "pnlWarning";
			this.pnlWarning.Padding = new System.Windows.Forms.Padding(1);
			this.pnlWarning.ShowInfoIcon = true;
			this.pnlWarning.Size = new System.Drawing.Size(131, 27);
			this.pnlWarning.TabIndex = 2;
			this.pnlWarning.Visible = false;
			// 
			// pnlInfo
			// 
			this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
			this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.tlpPst.SetColumnSpan(this.pnlInfo, 2);
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlInfo.Location = new System.Drawing.Point(13, 87);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
			this.pnlInfo.ShowInfoIcon = true;
			this.pnlInfo.Size = new System.Drawing.Size(131, 112);
			this.pnlInfo.TabIndex = 3;
			// 
			// cbMergeCharacteristics
			// 
			this.cbMergeCharacteristics.AutoSize = true;
			this.cbMergeCharacteristics.Enabled = false;
			this.cbMergeCharacteristics.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbMergeCharacteristics.Location = new System.Drawing.Point(13, 205);
			this.cbMergeCharacteristics.Name = "cbMergeCharacteristics";
			this.cbMergeCharacteristics.Size = new System.Drawing.Size(25, 13);
			this.cbMergeCharacteristics.TabIndex = 4;
			this.cbMergeCharacteristics.UseVisualStyleBackColor = true;
			this.cbMergeCharacteristics.Visible = false;
			// 
			// pnlDescriptionPreserve
			// 
			this.pnlDescriptionPreserve.BackColor = System.Drawing.SystemColors.Info;
			this.pnlDescriptionPreserve.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlDescriptionPreserve.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlDescriptionPreserve.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlDescriptionPreserve.Location = new System.Drawing.Point(81, 229);
			this.pnlDescriptionPreserve.Name = "pnlDescriptionPreserve";
			this.pnlDescriptionPreserve.Padding = new System.Windows.Forms.Padding(1);
			this.pnlDescriptionPreserve.ShowInfoIcon = true;
			this.pnlDescriptionPreserve.Size = new System.Drawing.Size(63, 88);
			this.pnlDescriptionPreserve.TabIndex = 7;
			this.pnlDescriptionPreserve.Visible = false;
			// 
			// pnlDescriptionKeep
			// 
			this.pnlDescriptionKeep.BackColor = System.Drawing.SystemColors.Info;
			this.pnlDescriptionKeep.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlDescriptionKeep.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlDescriptionKeep.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlDescriptionKeep.Location = new System.Drawing.Point(13, 229);
			this.pnlDescriptionKeep.Name = "pnlDescriptionKeep";
			this.pnlDescriptionKeep.Padding = new System.Windows.Forms.Padding(1);
			this.pnlDescriptionKeep.ShowInfoIcon = true;
			this.pnlDescriptionKeep.Size = new System.Drawing.Size(62, 88);
			this.pnlDescriptionKeep.TabIndex = 6;
			this.pnlDescriptionKeep.Visible = false;
			// 
			// cbPreserveDataset
			// 
			this.cbPreserveDataset.AutoSize = true;
			this.cbPreserveDataset.Enabled = false;
			this.cbPreserveDataset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbPreserveDataset.Location = new System.Drawing.Point(81, 205);
			this.cbPreserveDataset.Name = "cbPreserveDataset";
			this.cbPreserveDataset.Size = new System.Drawing.Size(63, 18);
			this.cbPreserveDataset.TabIndex = 5;
			this.cbPreserveDataset.Text = "&Preserve a Dataset";
			this.cbPreserveDataset.UseVisualStyleBackColor = true;
			this.cbPreserveDataset.Visible = false;
			// 
			// txtPst
			// 
			this.tlpPst.SetColumnSpan(this.txtPst, 2);
			this.txtPst.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtPst.Location = new System.Drawing.Point(13, 26);
			this.txtPst.Name = "txtPst";
			this.txtPst.Size = new System.Drawing.Size(131, 22);
			this.txtPst.TabIndex = 1;
			this.txtPst.TextChanged += new System.EventHandler(this.txtPst_TextChanged);
			this.txtPst.ButtonClick += new System.EventHandler(this.txtBrowse_Click);
			// 
			// pnlApplication
			// 
			this.pnlApplication.BackColor = System.Drawing.SystemColors.Info;
			this.pnlApplication.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlApplication.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlApplication.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlApplication.Location = new System.Drawing.Point(81, 67);
			this.pnlApplication.Name = "pnlApplication";
			this.pnlApplication.Padding = new System.Windows.Forms.Padding(1);
			this.pnlApplication.ShowInfoIcon = true;
			this.pnlApplication.Size = new System.Drawing.Size(36, 250);
			this.pnlApplication.TabIndex = 4;
			// 
			// lblLocation
			// 
			this.lblLocation.AutoSize = true;
			this.lblLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblLocation.Location = new System.Drawing.Point(13, 16);
			this.lblLocation.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(51, 13);
			this.lblLocation.TabIndex = 0;
			this.lblLocation.Text = "&Location:";
			// 
			// cmbLocation
			// 
			this.cmbLocation.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocation.Location = new System.Drawing.Point(81, 13);
			this.cmbLocation.Name = "cmbLocation";
			this.cmbLocation.Size = new System.Drawing.Size(36, 21);
			this.cmbLocation.TabIndex = 1;
			// 
			// cmbApplication
			// 
			this.cmbApplication.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbApplication.Location = new System.Drawing.Point(81, 40);
			this.cmbApplication.Name = "cmbApplication";
			this.cmbApplication.Size = new System.Drawing.Size(36, 21);
			this.cmbApplication.TabIndex = 3;
			// 
			// tlpPstECU
			// 
			this.tlpPstECU.ColumnCount = 1;
			this.tlpPstECU.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPstECU.Controls.Add(this.pnlInfoECU, 0, 3);
			this.tlpPstECU.Controls.Add(this.pnlWarningECU, 0, 2);
			this.tlpPstECU.Controls.Add(this.txtPstECU, 0, 1);
			this.tlpPstECU.Controls.Add(this.lblPstECU, 0, 0);
			this.tlpPstECU.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tlpPstECU.Location = new System.Drawing.Point(4, 52);
			this.tlpPstECU.Name = "tlpPstECU";
			this.tlpPstECU.Padding = new System.Windows.Forms.Padding(10);
			this.tlpPstECU.RowCount = 4;
			this.tlpPstECU.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPstECU.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPstECU.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPstECU.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPstECU.Size = new System.Drawing.Size(122, 330);
			this.tlpPstECU.TabIndex = 0;
			// 
			// pnlInfoECU
			// 
			this.pnlInfoECU.BackColor = System.Drawing.SystemColors.Info;
			this.pnlInfoECU.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlInfoECU.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInfoECU.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlInfoECU.Location = new System.Drawing.Point(13, 110);
			this.pnlInfoECU.Name = "pnlInfoECU";
			this.pnlInfoECU.Padding = new System.Windows.Forms.Padding(1);
			this.pnlInfoECU.ShowInfoIcon = true;
			this.pnlInfoECU.Size = new System.Drawing.Size(96, 207);
			this.pnlInfoECU.TabIndex = 3;
			// 
			// pnlWarningECU
			// 
			this.pnlWarningECU.BackColor = System.Drawing.SystemColors.Info;
			this.pnlWarningECU.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlWarningECU.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlWarningECU.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlWarningECU.Location = new System.Drawing.Point(13, 54);
			this.pnlWarningECU.Name = "pnlWarningECU";
			this.pnlWarningECU.Padding = new System.Windows.Forms.Padding(1);
			this.pnlWarningECU.ShowInfoIcon = true;
			this.pnlWarningECU.Size = new System.Drawing.Size(96, 50);
			this.pnlWarningECU.TabIndex = 2;
			this.pnlWarningECU.Visible = false;
			// 
			// txtPstECU
			// 
			this.txtPstECU.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtPstECU.Location = new System.Drawing.Point(13, 26);
			this.txtPstECU.Name = "txtPstECU";
			this.txtPstECU.Size = new System.Drawing.Size(96, 22);
			this.txtPstECU.TabIndex = 1;
			this.txtPstECU.TextChanged += new System.EventHandler(this.txtPstECU_TextChanged);
			this.txtPstECU.ButtonClick += new System.EventHandler(this.txtBrowse_Click);
			// 
			// tlpPst
			// 
			this.tlpPst.ColumnCount = 2;
			this.tlpPst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpPst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpPst.Controls.Add(this.pnlDescriptionPreserve, 1, 5);
			this.tlpPst.Controls.Add(this.cbMergeCharacteristics, 0, 4);
			this.tlpPst.Controls.Add(this.pnlDescriptionKeep, 0, 5);
			this.tlpPst.Controls.Add(this.pnlInfo, 0, 3);
			this.tlpPst.Controls.Add(this.cbPreserveDataset, 1, 4);
			this.tlpPst.Controls.Add(this.pnlWarning, 0, 2);
			this.tlpPst.Controls.Add(this.lblPst, 0, 0);
			this.tlpPst.Controls.Add(this.txtPst, 0, 1);
			this.tlpPst.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tlpPst.Location = new System.Drawing.Point(132, 52);
			this.tlpPst.Name = "tlpPst";
			this.tlpPst.Padding = new System.Windows.Forms.Padding(10);
			this.tlpPst.RowCount = 6;
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPst.Size = new System.Drawing.Size(157, 330);
			this.tlpPst.TabIndex = 1;
			// 
			// tlpSettings
			// 
			this.tlpSettings.ColumnCount = 2;
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpSettings.Controls.Add(this.pnlApplication, 1, 2);
			this.tlpSettings.Controls.Add(this.lblApplication, 0, 1);
			this.tlpSettings.Controls.Add(this.lblLocation, 0, 0);
			this.tlpSettings.Controls.Add(this.cmbApplication, 1, 1);
			this.tlpSettings.Controls.Add(this.cmbLocation, 1, 0);
			this.tlpSettings.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tlpSettings.Location = new System.Drawing.Point(295, 52);
			this.tlpSettings.Name = "tlpSettings";
			this.tlpSettings.Padding = new System.Windows.Forms.Padding(10);
			this.tlpSettings.RowCount = 3;
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tlpSettings.Size = new System.Drawing.Size(130, 330);
			this.tlpSettings.TabIndex = 2;
			// 
			// ep
			// 
			this.ep.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.ep.ContainerControl = this;
			// 
			// PPM2DeviceWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Buttons = ((GardeVik.DialogForm.ButtonsType)((((GardeVik.DialogForm.ButtonsType.Next | GardeVik.DialogForm.ButtonsType.Back) 
            | GardeVik.DialogForm.ButtonsType.OK) | GardeVik.DialogForm.ButtonsType.Cancel)));
			this.ClientSize = new System.Drawing.Size(624, 441);
			this.Controls.Add(this.tlpSettings);
			this.Controls.Add(this.tlpPst);
			this.Controls.Add(this.tlpPstECU);
			this.DescriptionText = "";
			this.DisabledButtons = true;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "PPM2DeviceWizard";
			this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.tlpPstECU, 0);
			this.Controls.SetChildIndex(this.tlpPst, 0);
			this.Controls.SetChildIndex(this.tlpSettings, 0);
			this.tlpPstECU.ResumeLayout(false);
			this.tlpPstECU.PerformLayout();
			this.tlpPst.ResumeLayout(false);
			this.tlpPst.PerformLayout();
			this.tlpSettings.ResumeLayout(false);
			this.tlpSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ep)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The order of these values is relied on by GetLabelText for the numbering shown to the
		/// user.
		/// </summary>
		private enum WizardPages
		{
			Page1,
			Page2,
			/// <summary>
			/// GetLabelText is only called for Page1 and Page2, so no number label is ever built
			/// from Settings.
			/// </summary>
			Settings,
		}
	}
}
