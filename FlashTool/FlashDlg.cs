/*
 * Hosts the flash tool's task pages in one tab control and routes the dialog's buttons, key
 * presses and closing to whichever page is selected. The constructor builds one tab per task, each
 * holding a single control that supplies its own header and tooltip, then restores the last used
 * tab. OnShown collects the licenses, applies the stored one and starts following CAN status
 * changes, which update the toolbar label on the UI thread. A page can lock the host through
 * IFlashToolHost; while locked, both switching tabs and closing the form are refused.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer;
using SysIcons = RaceCon.GuiLayer.SysIcons;
using TaskDialog = RaceCon.GuiLayer.TaskDialog;


namespace FlashTool
{
	internal sealed partial class FlashDlg: DialogForm, IFlashToolHost
	{
		#region Private fields

		/// <summary>
		/// Set only by SetOptions and passed to OptionsDlg, so the options dialog opens with the
		/// current license preselected.
		/// </summary>
		private LicensePropertiesCtrl.LicenseAndFile SelectedLicense;

		/// <summary>
		/// Assumes the first control on every tab page implements IDialogFormSubCtrl, as each page
		/// built in the constructor does; any other control makes this cast throw.
		/// </summary>
		private IDialogFormSubCtrl SubCtrl => (IDialogFormSubCtrl)tcMain.TabPages[tcMain.SelectedIndex].Controls[0];

		/// <summary>
		/// Written only through IFlashToolHost.setTabCtrlState; while false, tcMain_Selecting and
		/// OnFormClosing both cancel.
		/// </summary>
		private bool mTabChangeAllowed=true;

		/// <summary>
		/// Filled once in OnShown, with the standard license first and then each license file that
		/// passes verification; it becomes the choice list in OptionsDlg.
		/// </summary>
		private readonly List<LicensePropertiesCtrl.LicenseAndFile> Licenses = new List<LicensePropertiesCtrl.LicenseAndFile>();
		#endregion


		public FlashDlg()
		{
			InitializeComponent();

			// Setup UI components
			Icon = App.Properties.Resources.app;
			Text = string.Concat(Application.ProductName, " V", Application.ProductVersion);
			tsbOptions.Image = App.Properties.Resources.Toolbox;
			tslLicense.Image = App.Properties.Resources.keys.ToBitmap();

			//
			// Construct ECU flash dialog
			//
			Control ctrl = new FlashCtrl(new FlashDevice(), this) {Dock=DockStyle.Fill};
			var tabPage = new TabPage {Text=((IDialogFormSubCtrl)ctrl).GetHeader(), ToolTipText=((IDialogFormSubCtrl)ctrl).GetDescription()};
			tabPage.Controls.Add(ctrl);
			tcMain.TabPages.Add(tabPage);

			//
			// Construct ECU clone source ECU dialog
			//
			ctrl = new CloneEcuCtrl(null, CloneAction.CLONE_EXTRACT, this) { Dock=DockStyle.Fill };
			// The same control class serves two tabs, and only the CloneAction argument separates
			// the extract page (index 1) from the apply page (index 2).
			tabPage = new TabPage { Text=((IDialogFormSubCtrl)ctrl).GetHeader(), ToolTipText=((IDialogFormSubCtrl)ctrl).GetDescription() };
			tabPage.Controls.Add(ctrl);
			tcMain.TabPages.Add(tabPage);

			//
			// Construct ECU clone source ECU dialog
			//
			ctrl = new CloneEcuCtrl(null, CloneAction.CLONE_APPLY, this) { Dock=DockStyle.Fill };
			tabPage = new TabPage { Text=((IDialogFormSubCtrl)ctrl).GetHeader(), ToolTipText=((IDialogFormSubCtrl)ctrl).GetDescription() };
			tabPage.Controls.Add(ctrl);
			tcMain.TabPages.Add(tabPage);

			//
			// Construct upload syslog dialog
			//
			ctrl = new UploadSyslogCtrl { Dock=DockStyle.Fill };
			tabPage = new TabPage { Text=((IDialogFormSubCtrl)ctrl).GetHeader(), ToolTipText=((IDialogFormSubCtrl)ctrl).GetDescription() };
			tabPage.Controls.Add(ctrl);
			tcMain.TabPages.Add(tabPage);

			//
			// Construct ELRONEX V3 PSU flash dialog
			//
			ctrl = new XCPFlashCtrl(new FlashDevice(typeof(DevicePSU)), this) { Dock=DockStyle.Fill };
			tabPage = new TabPage { Text=((IDialogFormSubCtrl)ctrl).GetHeader(), ToolTipText=((IDialogFormSubCtrl)ctrl).GetDescription() };
			tabPage.Controls.Add(ctrl);
			tcMain.TabPages.Add(tabPage);

			// Finalize dialog setup
			SetButtonText(ButtonsType.Customized1, App.Properties.Resources.strECUIdent);
			// Defaults the result to Cancel, so closing the window without pressing OK reports
			// Cancel.
			DialogResult = DialogResult.Cancel;
			// Clamps the stored index to the tabs that exist, e.g. a stored 7 with five tabs
			// selects index 4.
			tcMain.SelectedIndex = Math.Min(RcSettings.Default.FTTaskIdx, tcMain.TabCount - 1);
			// Called directly because assigning SelectedIndex raises the event only when the value
			// changes, so restoring index 0 would otherwise leave the buttons unset.
			tcMain_SelectedIndexChanged(tcMain, EventArgs.Empty);
		}


		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			//
			// Retrieve licenses from license folder
			//
			var models = new BoxModel();
			// With no file name, this entry is the fallback selection whenever no license file
			// matches the stored name.
			var selected = new LicensePropertiesCtrl.LicenseAndFile(null, LicenseProperties.MakeStandardLicense());
			Licenses.Add(selected);

			var licFiles = Directory.GetFiles(ApplicationPaths.LicensePath, "*.lic").ToList();
			foreach (var licFile in licFiles)
			{
				// Files that fail the check come back as null and are left out of the list.
				var lic = LicenseVerifier.GetAndCheckLicense(licFile);
				if (lic != null)
				{
					var fileName = Path.GetFileName(licFile);
					var license = new LicensePropertiesCtrl.LicenseAndFile(fileName, lic);
					Licenses.Add(license);
					if (fileName.Equals(RcSettings.Default.LicenseFile, StringComparison.OrdinalIgnoreCase))
					{
						selected = license;
					}
				}
			}
			// Besides selecting the license, this writes its file name to the settings and
			// reconfigures the CAN device.
			SetOptions(selected);

			//
			// Retrieve preferred CAN IF
			//
			CANDevice_StatusChanged(CANDevice.GetActive(), EventArgs.Empty);
			// The direct call above shows the current state at once; the subscription is removed
			// again in OnFormClosing.
			CANDevice.StatusChanged += CANDevice_StatusChanged;
		}


		#region IFlashToolHost members

		void IFlashToolHost.setTabCtrlState(bool enabled)
		{
			mTabChangeAllowed=enabled;
		}

		#endregion


		/// <summary>
		/// The base call raises the FormClosing event first, and the assignments below then
		/// override whatever Cancel value its handlers set.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			//
			// Avoid still pending updates of device states
			//
			base.OnFormClosing(e);
			if (!mTabChangeAllowed)
			{
				e.Cancel=true;
				return;
			}
			e.Cancel=false;
			// Unsubscribing here stops further status events from queuing BeginInvoke calls onto
			// the closing form.
			CANDevice.StatusChanged -= CANDevice_StatusChanged;

			//
			// OnFormClosing
			//
			SubCtrl.OnFormClosing(this, e);

			//
			// Write user settings
			//
			RcSettings.Default.FTTaskIdx = tcMain.SelectedIndex;
		}


		private void Dlg_ButtonClicked(object sender, EventArgs e)
		{
			// Every dialog button, including Customized1 labelled as ECU identification, goes to
			// the selected page.
			SubCtrl.DialogFormButton_Clicked(sender, e);
		}


		private void tcMain_Selecting(object sender, TabControlCancelEventArgs e)
		{
			e.Cancel=!mTabChangeAllowed;
		}


		private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Indices 1 and 2 are the clone extract and apply pages, which hide Apply; other
			// indices leave its visibility unchanged.
			switch (tcMain.SelectedIndex)
			{
				case 1:
				case 2:
					SetButtonVisibility(ButtonsType.Apply, false);
					break;
			}
			SubCtrl.UpdateOkButton();
		}


		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F8 opens the options just like the toolbar button, and returning true consumes the
			// key.
			if (keyData == Keys.F8)
			{
				tsbOptions_Click(tsbOptions, EventArgs.Empty);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}


		private void tsbOptions_Click(object sender, EventArgs e)
		{
			// The dialog title is taken from the sender's tooltip; the F8 path passes tsbOptions,
			// so the cast holds there too.
			using (var dlg = new OptionsDlg(Licenses, SelectedLicense) {Text=((ToolStripButton)sender).ToolTipText})
			{
				if (DialogResult.OK!=dlg.ShowDialog(this))
					return;
				SetOptions(dlg.License);
			}
		}


		/// <summary>
		/// For the standard license FileName is null, so the stored license file setting becomes
		/// null. The setting is written before LoadStartupLicense runs.
		/// </summary>
		private void SetOptions(LicensePropertiesCtrl.LicenseAndFile license)
		{
			//
			// Adjust UI according to changed license
			//
			SelectedLicense = license;
			RcSettings.Default.LicenseFile = license.FileName;
			LicenseVerifier.LoadStartupLicense();
			tslLicense.Text = string.Format("Selected license: {0}", license);

			//
			// Reconfigure CAN device
			//
			CANDevice.ChangeConfig();
			// The active device can change with the new configuration, so the label is refreshed
			// right after ChangeConfig.
			CANDevice_StatusChanged(CANDevice.GetActive(), EventArgs.Empty);
		}


		private void CANDevice_StatusChanged(object sender, EventArgs e)
		{
			// BeginInvoke runs the update on the form's UI thread; the sender is ignored, and the
			// active device is read again when the update runs.
			BeginInvoke(new Action(() =>
				{
					//
					// Remove CAN information from UI if device can not be configured
					//
					var device = CANDevice.GetActive();
					// With no active device, the CAN label and its separator are hidden.
					if (null==device)
					{
						tss1.Visible=tslCAN.Visible=false;
						return;
					}

					//
					// Adjust UI to configured CAN device
					//
					tslCAN.Text=device.ToString();
					// Opened and every state ordered after it count as online.
					var isOnline = device.DeviceState>=DeviceState.Opened;
					tslCAN.Image = isOnline ? App.Properties.Resources.elronex_online : App.Properties.Resources.elronex_offline;
					tslCAN.ToolTipText = isOnline ? App.Properties.Resources.strOnline : App.Properties.Resources.strOffline;
					tss1.Visible=tslCAN.Visible=true;
				}));
		}
	}
}
