/*
 * Lets the user flash device firmware over FTP by swapping three child views inside a DialogForm:
 * the input view, the progress view and the reset view. Pressing OK on the input view starts a
 * FlashFTPFirmware run with the chosen PST file and IP address. The run's events move the control
 * to the reset view on success, or back to the input view on error or cancel. FTPFlashDlg hosts
 * the control as a standalone dialog and passes it button clicks and closing. Inside an
 * IFlashToolHost, finishing resets the view instead of closing the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;

using GardeVik;
using System.Collections.Generic;
using System.Windows.Media.TextFormatting;


namespace RaceCon.GuiLayer
{
	public sealed class FTPFlashCtrl : UserControl, IDialogFormSubCtrl
	{
		#region Inherited
		void IDialogFormSubCtrl.DialogFormButton_Clicked(object sender, EventArgs e)
		{
			// The clicked button's Tag holds its ButtonsType, so the switch depends on each dialog
			// button being tagged.
			DialogForm.ButtonsType button = (DialogForm.ButtonsType)((Button)sender).Tag;
			switch (button) {
				case DialogForm.ButtonsType.Ok:
					mFinishedWithError = false; // just in case...

					// What OK does depends on the view shown: on the input view it starts a flash,
					// otherwise the reset view is up and OK resets the ECU and finishes.
					if (Controls.Contains(mInputCtrl)) {
						
						// when flashing is finished, progress bar and info text box are cleaned up, this is the container for the selected ECU characteristic file name
						if (mDevice is FlashDevice fd) {
							fd.Name = mInputCtrl.EcuType ?? "";
						}

						mProgressCtrl.Reset(((BoxElement)mDevice).Name);
						Controls.Remove(mInputCtrl);
						Controls.Add(mProgressCtrl);

						Dlg.SetButtonVisibility(DialogForm.ButtonsType.Ok, false);
						Dlg.SetButtonState(DialogForm.ButtonsType.ECUInfo, false);

						// None keeps the form open while the flash runs in the background.
						Dlg.DialogResult = DialogResult.None;

						if (Dlg is IFlashToolHost host) {
							host.setTabCtrlState(false);
						}
						
						// Each run gets a new FlashFTPFirmware, and both the progress view and
						// this control subscribe to it, so progress display and view switching
						// follow the same events.
						mFlash = new FlashFTPFirmware(mInputCtrl.EcuType);
						mFlash.Events += mProgressCtrl.FlashEvent;
						mFlash.Events += FlashEvent;

						mFlash.StartFlash(new FlashFTPFirmware.FlashData(mInputCtrl.PstFile, mInputCtrl.IpAddress));
					}
					else {
						FinishProcess(doReset: true);
					}
					break;
				case DialogForm.ButtonsType.Cancel:
					// Cancel also depends on the view: the reset view finishes without a reset,
					// the input view closes the dialog, and the progress view only asks the flash
					// to cancel.
					if (Controls.Contains(mResetCtrl)) {
						FinishProcess(doReset:false);
					}
					else if (Controls.Contains(mInputCtrl)) {
						Dlg.Close();
					}
					else if (Controls.Contains(mProgressCtrl)) {
						mProgressCtrl.cancelFlash();
					}
					break;
				case DialogForm.ButtonsType.ECUInfo:
					using (EcuIdentDlg dlg = new EcuIdentDlg(mInputCtrl.EcuType, mInputCtrl.IpAddress)) {
						dlg.ShowDialog(this);
					}
					break;
				case DialogForm.ButtonsType.ReadoutECU:
					using (MultiAppDlg dlg = new MultiAppDlg(mInputCtrl.EcuType, mInputCtrl.IpAddress)) {
						dlg.ShowDialog(this);
					}
					break;
			}
		}

		private void FinishProcess(bool doReset)
		{
			if (doReset) {
				// Any exception from the reset is caught, so the view is still reset or the dialog
				// still closed.
				try {
					bool result = mFlash.ExecuteTelnetReset();
					if (!result) {
						TaskDialog.MessageBox(String.Empty, App.Properties.Resources.strFlashResetError, TaskDialogButtons.Ok, SysIcons.Warning);
					}
				}
				catch (Exception) {
				}
			}

			// Compatibility to different dialogs: If this control is hosted within our main window, we must not close the dialog, further flashs may be done.
			if (Dlg is IFlashToolHost) {
				ResetDialog();
			}
			else {
				Dlg.Close();
			}
		}

		/// <summary>
		/// True only once FlashEvent has shown the reset view, which it does only after a run
		/// finished without error or cancel.
		/// </summary>
		public bool IsFlashingDone {
			get {
				return Controls.Contains(mResetCtrl);
			}
		}

		void IDialogFormSubCtrl.OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// While a cancellable flash runs, closing is refused and turned into a cancel request,
			// so the user must close again after the run ends.
			if (Controls.Contains(mProgressCtrl) && mProgressCtrl.CanCancel) {
				e.Cancel = true;
				mProgressCtrl.cancelFlash();
			}
		}
		#endregion Inherited

		#region Members
		private readonly DialogForm Dlg;
		private FTPFlashInputCtrl mInputCtrl;
		private FTPFlashProgressCtrl mProgressCtrl;
		private EcuResetCtrl mResetCtrl;
		private IDeviceA2LBased mDevice;
		private FlashFTPFirmware mFlash;
		/// <summary>
		/// Set when the run reports BeginFlash, so it names the file actually flashed rather than
		/// the current input.
		/// </summary>
		internal string PstFile { get; private set; } = string.Empty;
		/// <summary>
		/// Once set during a run it stays set until the next OK starts a flash, so an error event
		/// followed by a plain Finished event still counts as failed.
		/// </summary>
		private bool mFinishedWithError = false;
		private IContainer components;
		#endregion Members


		public FTPFlashCtrl(IDeviceA2LBased device, DialogForm dlg)
		{
			InitializeComponent();

			mDevice = device;
			Dlg = dlg;


			Dlg.SetButtonText(DialogForm.ButtonsType.ECUInfo, App.Properties.Resources.strECUIdent);
			Dlg.DialogResult = DialogResult.Cancel;

			mInputCtrl = new FTPFlashInputCtrl((BoxElement)mDevice, Dlg) {
				Dock = DockStyle.Fill
			};

			Controls.Add(mInputCtrl);

			mProgressCtrl = new FTPFlashProgressCtrl(Dlg, ((BoxElement)mDevice).Name) {
				Dock = DockStyle.Fill
			};

			mResetCtrl = new EcuResetCtrl() {
				Dock = DockStyle.Fill
			};
		}


		internal bool MergeCharacteristics => mInputCtrl.MergeCharacteristics;
		internal bool PreserveDataset => mInputCtrl.PreserveDataset;


		#region Gui update
		private void FlashEvent(object sender, FlashFTPFirmware.FlashEventArgs e)
		{
			// Flash events may come from a worker thread; Invoke re-runs the handler on the UI
			// thread and waits for it.
			if (InvokeRequired) {
				Invoke(new EventHandler<FlashFTPFirmware.FlashEventArgs>(FlashEvent), sender, e);
				return;
			}

			// keep track
			if (e.Error || e.CancelWanted) {
				mFinishedWithError = true;
			}

			if (e.BeginFlash) {
				PstFile = mInputCtrl.PstFile;
			}

			if (!e.Finished) {
				return;
			}

			// A failed or cancelled run goes straight back to the input view.
			if (mFinishedWithError) {
				ResetDialog();
				return;
			}
			
			var btnCancel = Dlg.getButton(DialogForm.ButtonsType.Cancel);
			var btnOk = Dlg.getButton(DialogForm.ButtonsType.Ok);
			var btnEcuIdent = Dlg.getButton(DialogForm.ButtonsType.ECUInfo);

			// On success OK now means close and reset, and Cancel means close without a reset,
			// matching the OK and Cancel branches above.
			btnCancel.Text = App.Properties.Resources.strClose;
			btnOk.Text = App.Properties.Resources.strCloseAndReset;
			btnOk.Visible = true;
			btnEcuIdent.Enabled = btnOk.Enabled = btnCancel.Enabled = true;

			// get rid of any left-over controls
			Controls.Clear();
			Controls.Add(mResetCtrl);
		}
		
		private void ResetDialog()
		{
			// The finished run is disposed so the next OK builds a fresh one.
			mFlash?.Dispose();
			mFlash = null;

			var btnCancel = Dlg.getButton(DialogForm.ButtonsType.Cancel);
			var btnOk = Dlg.getButton(DialogForm.ButtonsType.Ok);
			var btnEcuIdent = Dlg.getButton(DialogForm.ButtonsType.ECUInfo);

			btnCancel.Text = App.Properties.Resources.strCancel;
			btnOk.Text = App.Properties.Resources.strOk;
			btnOk.Enabled = btnEcuIdent.Enabled = btnCancel.Enabled = true;

			// get rid of any left-over controls
			Controls.Clear();
			Controls.Add(mInputCtrl);

			Dlg.ControlBox = true;

			// Compatibility to different dialogs: If this control is hosted within our main window, the left-side tabs are enabled again after flashing
			(Dlg as IFlashToolHost)?.setTabCtrlState(true);
		}


		void IDialogFormSubCtrl.UpdateOkButton()
		{
			if (Controls.Contains(mInputCtrl)) {
				mInputCtrl.UpdateDialogButtons();
			}
		}
		#endregion Gui update


		public string GetHeader()
		{
			return App.Properties.Resources.strFlashFwHdr;
		}


		public string GetDescription()
		{
			return App.Properties.Resources.strFlashFwDesc;
		}


		#region Release
		/// <summary>
		/// Only one child view is in Controls at a time, so the others are disposed here
		/// explicitly.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			mInputCtrl?.Dispose();
			mInputCtrl = null;

			mProgressCtrl?.Dispose();
			mProgressCtrl = null;

			mResetCtrl?.Dispose();
			mResetCtrl = null;

			mFlash?.Dispose();
			mFlash = null;

			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// FTPFlashCtrl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			Name = "FTPFlashCtrl";
			Size = new Size(200, 200);
			ResumeLayout(false);
		}
		#endregion Release
	}


	public sealed class FTPFlashDlg : DialogForm
	{
		private readonly FTPFlashCtrl ftpFlashCtrl;
		private IContainer components;


		public FTPFlashDlg(IDeviceA2LBased device)
		{
			InitializeComponent();

			HeaderImage = App.Properties.Resources.rcfl_tools_extras_update_firmware_32px;

			// Initial setup
			SetButtonText(ButtonsType.ECUInfo, App.Properties.Resources.strECUIdent);
			DialogResult = DialogResult.Cancel;

			// The flash control does all the work; this form only forwards its button clicks and
			// closing to it.
			ftpFlashCtrl = new FTPFlashCtrl(device, this) {
				Dock = DockStyle.Fill
			};

			Controls.Add(ftpFlashCtrl);
			ftpFlashCtrl.BringToFront();
		}


		public string PstFile => ftpFlashCtrl.PstFile;

		public bool MergeCharacteristics => ftpFlashCtrl.MergeCharacteristics;
		public bool PreserveDataset => ftpFlashCtrl.PreserveDataset;


		#region Event handler

		private void FTPFlashDlg_ButtonClicked(object sender, EventArgs e)
		{
			((IDialogFormSubCtrl)ftpFlashCtrl).DialogFormButton_Clicked(sender, e);
		}



		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			((IDialogFormSubCtrl)ftpFlashCtrl).OnFormClosing(this, e);

			// The control's OnFormClosing may already have set e.Cancel; once something was
			// flashed, a Cancel result is changed to OK so the caller knows the firmware changed.
			if (ftpFlashCtrl.IsFlashingDone && DialogResult == DialogResult.Cancel) {
				// Once we have something flashed the dialog result is ok
				DialogResult = DialogResult.OK;
			}
		}

		#endregion Event handler


		#region Release
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// FTPFlashDlg
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			Buttons = ButtonsType.Cancel | ButtonsType.Ok | ButtonsType.ECUInfo;
			ClientSize = new Size(550, 407);
			DescriptionText = @"Perform a firmware update of a device.";
			DisabledButtons = true;
			HeaderText = @"Flash program firmware";
			MinimumSize = new Size(558, 441);
			Name = "FTPFlashDlg";
			Text = "Update firmware";
			ButtonClicked += FTPFlashDlg_ButtonClicked;
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion Release
	}
}
