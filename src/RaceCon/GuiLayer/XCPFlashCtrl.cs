/*
 * Lets the user pick a program archive for an A2L-based device, validates it, and flashes it over
 * XCP from a DialogForm's buttons. Picking a file runs setFileNameFromArchive, which disposes the
 * previous XCP layer and seed-key wrapper and, on success, rebuilds them; a non-null xcp is what
 * enables the Ok (flash) and Other (ECU identification) buttons. Ok runs the programming on a
 * long-running task while OnError and OnProgress update the display, and a successful run
 * publishes PstFile, MergeCharacteristics and PreserveDataset and switches the host to a Close
 * button. Closing is refused while programming and otherwise saves the checkbox settings and
 * releases the resources.
 */
using DevExpress.Utils.Extensions;
using Unity;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.DeviceLayer.XCP;
using RaceCon.FileWriter;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// XCP flash pst archive: select, check, output.
    /// </summary>
	sealed public partial class XCPFlashCtrl : UserControl, IDialogFormSubCtrl
	{
		/// <summary>
		/// Falls back to the resource name when the device's ToString returns null.
		/// </summary>
		private string DeviceName { get { return Device.ToString() ?? App.Properties.Resources.strPSUName; } }

		private readonly DialogForm Dlg;
		private readonly IDeviceA2LBased Device;
		private IEnumerable<MemorySegment> codeSegs;
		private string seedFile;
		private XcpSakWrapper seedKey;
		private XCPLayer xcp;
		private CancellationTokenSource cancelToken;
		private bool inProgress;
		private bool inError;
		private MS6DeviceDescription devDesc;

		private XCPFlashCtrl()
		{
			InitializeComponent();
		}

		public XCPFlashCtrl(IDeviceA2LBased device, DialogForm dlg)
			: this()
		{
			Device = device;
			Dlg = dlg;
			Dlg.SetButtonText(DialogForm.ButtonsType.Other, App.Properties.Resources.strECUIdent);
			Dlg.DialogResult = DialogResult.Cancel;

			cbMergeCharacteristics.Text = App.Properties.Resources.strMerge;
			cbMergeCharacteristics.Checked = RcSettings.Default.KeepDeviceSettings;
			cbPreserveDataset.Checked = RcSettings.Default.PreserveDataOnChangeArchive;
			// The merge and preserve options are hidden for FlashDevice.
			cbMergeCharacteristics.Visible = cbPreserveDataset.Visible = !(device is FlashDevice); // FlashDevice doesn't support it

			UpdateDialogButtons();
		}

		internal string PstFile { get; private set; }
		internal bool MergeCharacteristics { get; private set; }
		internal bool PreserveDataset { get; private set; }

		public string GetHeader() {
			return DeviceName + ' ' + App.Properties.Resources.strFlashFwHdr;
		}

		public string GetDescription() {
			return App.Properties.Resources.strFlashFwDesc;
		}

		private void OnError(object sender, XCPLayer.ErrorEventArgs e) {
			// Read after the programming task ends to decide between retry and success; the label
			// update is posted to the UI thread with BeginInvoke, since the handler may be called
			// from the programming task.
			inError = true;
			this.BeginInvoke(new Action(() =>
				{
					lblProgress.ForeColor = Color.Red;
					lblProgress.Text = string.Format(App.Properties.Resources.strProgramFailed, e.Cmd, e.Result.GetDescription());
				}));
		}

		private void OnProgress(object sender, XCPLayer.PrgProgressEventArgs e) {
			// The cancel request reaches the programming loop through e.Cancel, set before the
			// event returns; only the display is marshalled to the UI thread.
			e.Cancel = cancelToken?.IsCancellationRequested ?? false;
			this.BeginInvoke(new Action(() =>
				{
					// Byte counts are shown only mid-transfer or after a cancel: 512 of 1024 shows
					// "512 of 1024 bytes written", while 0 or 1024 of 1024 shows just the stage.
					string bytesWrittenText = (e.Transferred > 0 && e.Transferred < e.TransferMax) || e.Cancel ? $"{e.Transferred} of {e.TransferMax} bytes written" : string.Empty;					
					lblProgress.Text = string.Concat(e.Stage.GetDescription(), "...", bytesWrittenText);
					pbProgress.Value = e.PercentTranferred;
				}));
		}

		async void IDialogFormSubCtrl.DialogFormButton_Clicked(object sender, EventArgs e) {
			switch ((DialogForm.ButtonsType)((Button)sender).Tag) {
			case DialogForm.ButtonsType.Ok:
				// None keeps the host dialog open while flashing; PstFile is cleared so it is set
				// again only by a successful run.
				Dlg.DialogResult = DialogResult.None;
				PstFile = null;
				var mediaDevice = CANDevice.GetActive();
				// A known media device below Connected aborts before any controls are disabled.
				if (mediaDevice != null && mediaDevice.DeviceState < DeviceState.Connected) {
                    MessageBox.Show(this, string.Format(App.Properties.Resources.strXCPMediaOffline, mediaDevice), Dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

				txtBoxFilename.Enabled = false;
				lblProgress.ForeColor = SystemColors.WindowText;
				Dlg.SetButtonState(DialogForm.ButtonsType.Ok, false);
				Dlg.SetButtonState(DialogForm.ButtonsType.Other, false);
				// Each run gets a fresh token, which OnFormClosing cancels and OnProgress reads.
				cancelToken?.Dispose();
				cancelToken = new CancellationTokenSource();

				inProgress = true;
				await Task.Factory.StartNew(() => {
						xcp.Program(OnError, OnProgress, codeSegs, seedKey, 0, true);
					}, TaskCreationOptions.LongRunning);
				inProgress = false;
				
				// Hosts implementing IFlashToolHost stay open and are reset so another archive can
				// be flashed.
				if (Dlg is IFlashToolHost) { // user can flash different archives
					ResetDialog();
					return;
				}

				Dlg.SetButtonState(DialogForm.ButtonsType.Other, true);
				// After an error or a cancel, the controls are re-enabled for a retry and inError
				// is cleared for the next run.
				if (inError || cancelToken.IsCancellationRequested) {
					txtBoxFilename.Enabled = true;
					Dlg.SetButtonState(DialogForm.ButtonsType.Cancel, true);
					Dlg.SetButtonState(DialogForm.ButtonsType.Ok, true);
					inError = false;
				} else {
					PstFile = txtBoxFilename.Text;
					MergeCharacteristics = cbMergeCharacteristics.Checked;
					PreserveDataset = cbPreserveDataset.Checked;
					Dlg.DisabledButtons = false;
					Dlg.Buttons = DialogForm.ButtonsType.Close; //foce Dlg to be closed
				}
					
				break;
			case DialogForm.ButtonsType.Other: // ECU identification
				// Strips the mnemonic ampersand so the button text can serve as the message box
				// caption.
				var identCaption = Dlg.getButton(DialogForm.ButtonsType.Other).Text.Replace("&", string.Empty);
				// Identification succeeds only if both Connect and GetID return OK; the returned
				// name goes into the confirmation.
				if (xcp.Connect(out var _, 0)  == CMDResult.OK && xcp.GetID(out var _, out var name, GetIDMode.FilenameWithoutPathExt) == CMDResult.OK) {
					xcp.Disconnect();

					MessageBox.Show(this,
						string.Format(App.Properties.Resources.strConnected, name),
						identCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					// Uses the first device in the archive's description, or the device name when
					// no description was loaded.
					string deviceDescription = devDesc?.Devices.First().Description ?? DeviceName;
					MessageBox.Show(this,
						string.Format(App.Properties.Resources.strConnErr + App.Properties.Resources.strConnErrDesc, deviceDescription),
						identCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				break;
			}
		}

		void IDialogFormSubCtrl.OnFormClosing(object sender, FormClosingEventArgs e) {
			// While programming, the close is always refused; answering Yes only requests
			// cancellation, which OnProgress passes to the programming loop.
			if (inProgress) {
				if (DialogResult.Yes == MessageBox.Show(this, App.Properties.Resources.strProgramInProgess, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
					cancelToken?.Cancel();
				e.Cancel = true;
			} else {
				e.Cancel = false;
				RcSettings.Default.KeepDeviceSettings = cbMergeCharacteristics.Checked;
				RcSettings.Default.PreserveDataOnChangeArchive = cbPreserveDataset.Checked;
				seedKey?.Dispose();
				// The seed file written while loading the archive is deleted on close.
				IOOperation.SaveFileDelete(seedFile);
				xcp?.Dispose();
				cancelToken?.Dispose();
			}
		}

		void IDialogFormSubCtrl.UpdateOkButton() {
			UpdateDialogButtons();
		}

		private void btnSelectFile_Click(object sender, EventArgs e) {
			if (!ApplicationPaths.IsTempDriveAvailable(this.ParentForm))
				return;

			OpenFileDialog ofd = ApplicationPaths.GetOpenFileDlg();
			ofd.Title = string.Format(App.Properties.Resources.strSelectFirmwareArchive);
			// For a FlashDevice its DeviceType, not the wrapper type, keys the last-used folder
			// and the archive category.
			Type t = Device is FlashDevice ? (Device as FlashDevice).DeviceType : Device.GetType();
			ofd.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(t);

			var fileTypes = Device is FlashDevice ?
				LicenseVerifier.computeAllowedDataFileTypes(PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(t)) :
				new PSTVRulesOverrideController((RaceCon.Model.Devices.Device)Device).FileUsageWithOverride;
			// The filter follows the allowed PST/PSV types; if neither flag is set, the dialog
			// keeps the filter returned by GetOpenFileDlg.
			if (fileTypes.HasFlag(Licensing.FileExtensions.PST) && fileTypes.HasFlag(Licensing.FileExtensions.PSV))
				ofd.Filter = $@"{App.Properties.Resources.strPSTPSVFileFilter}";
			else if (fileTypes.HasFlag(Licensing.FileExtensions.PST))
				ofd.Filter = $@"{App.Properties.Resources.strPSTFileFilter}";
			else if (fileTypes.HasFlag(Licensing.FileExtensions.PSV))
				ofd.Filter = $@"{App.Properties.Resources.strPSVFileFilter}";
			ofd.CheckFileExists = true;
		
			if (DialogResult.OK != ofd.ShowDialog(this))
				return;

			ApplicationPaths.SetLastConfigFilePath(t, ofd.FileName);
			setFileNameFromArchive(ofd.FileName);
			UpdateDialogButtons();
		}

		private void SetInfoText(string text, bool isError = true) {
			this.infoPanel.Text = text;
			this.infoPanel.InfoIcon = isError ? App.Properties.Resources.errors : App.Properties.Resources.info;
		}

		private void setFileNameFromArchive(string filename) {
			try {
				Cursor.Current = Cursors.WaitCursor;

				// The old seed-key, seed file and XCP layer are released first, so a failed load
				// leaves xcp null and UpdateDialogButtons disables Ok and Other.
				seedKey?.Dispose(); // seed-key is bound to file name
				seedKey = null;
				IOOperation.SaveFileDelete(seedFile);
				xcp?.Dispose();
				xcp = null;

				XCPConfiguration cfg;
				// GetFlashConfig reports validation problems through SetInfoText; on false,
				// loading stops with no XCP layer.
				if (!DevicePSU.GetFlashConfig(Device, filename, SetInfoText, out cfg, out codeSegs, out devDesc, ref seedFile, this))
					return;

				string descr = App.Properties.Resources.strValidationValid + "\n\n";
				descr += devDesc?.ToString() ?? App.Properties.Resources.strNoDevDesc;
				SetInfoText(descr, false);

				// The text box shows the file only after it passed validation.
				txtBoxFilename.Text = filename;

				// seed-key algorithm
				seedKey = string.IsNullOrEmpty(seedFile) ? null : new DeviceLayer.XcpSakWrapper(seedFile);

				// Created last, so xcp is non-null only when every earlier step succeeded.
				xcp = new XCPLayer(cfg, new CANProvider(cfg));
			} catch (Exception e) {
				TaskDialog.MessageBox(string.Format(App.Properties.Resources.strFailed2OpenPSTArchive, System.IO.Path.GetFileName(txtBoxFilename.Text)),
					e.InnerException != null ? e.InnerException.Message : e.Message,
					TaskDialogButtons.OK, SysIcons.Error);
				RcLogger.Error(this, e.InnerException != null ? e.InnerException.Message : e.Message);
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		internal void UpdateDialogButtons() {
			Dlg.SetButtonState(DialogForm.ButtonsType.Cancel, true);
			bool archiveLoaded = xcp != null;
			// Ok is added to the button set in case the host removed it, then enabled only while
			// an archive is loaded.
			Dlg.Buttons |= DialogForm.ButtonsType.Ok;
			Dlg.SetButtonState(DialogForm.ButtonsType.Ok, archiveLoaded);
			Dlg.SetButtonText(DialogForm.ButtonsType.Other, App.Properties.Resources.strECUIdent);
			Dlg.SetButtonState(DialogForm.ButtonsType.Other, archiveLoaded);
		}

		private void ResetDialog() {
			txtBoxFilename.Enabled = true;
			Button btnCancel = Dlg.getButton(DialogForm.ButtonsType.Cancel);
			Button btnOk = Dlg.getButton(DialogForm.ButtonsType.Ok);
			Button btnIdent = Dlg.getButton(DialogForm.ButtonsType.Other);
			btnCancel.Text = App.Properties.Resources.strCancel;
			btnOk.Text = App.Properties.Resources.strOk;
			// All three buttons are re-enabled and their texts restored for the next archive.
			btnCancel.Enabled = btnOk.Enabled = btnIdent.Enabled = true;
			(Dlg as IFlashToolHost)?.setTabCtrlState(true);
		}
	}
}
