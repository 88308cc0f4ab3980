/*
 * A WinForms input control that gathers what a KWP firmware flash needs: a CNF configuration file,
 * a firmware hex/s19 file, a seed and key DLL, and optionally an A2L file and a data file, plus a
 * baud rate read from the CNF. The text boxes are read-only and are filled by the select buttons,
 * by the constructor's prefill or by suggestion helpers. Each TextChanged handler checks its file,
 * stores the path in a member field, and then triggers the next step: CNF leads to baud rates and
 * a firmware suggestion, firmware leads to DLL and A2L suggestions, and A2L leads to the data
 * file. A rejected file is reported and its box cleared, which fires the handler again with an
 * empty path. UpdateBaudRates and UpdateOkButton set the host dialog's NewButton1 and OK states.
 */
using Crypt;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.FileWriter;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.IO;
using System.Windows.Forms;

namespace RaceCon.GuiLayer {
	public partial class KWPFlashInputCtrl : UserControl {
		#region Member Variables

		/// <summary>
		/// Host dialog whose OK and NewButton1 states are switched by UpdateOkButton and
		/// UpdateBaudRates.
		/// </summary>
		private readonly DialogForm mDlg;
		/// <summary>
		/// Last configuration folder remembered for the device type. The select dialogs use it as a
		/// start folder when no per-type folder applies.
		/// </summary>
		private readonly string mInitialDirectory;
		/// <summary>
		/// Set only when txtBoxCNFFile names an existing file, otherwise null. UpdateBaudRates
		/// parses it.
		/// </summary>
		private string mCNFFile;
		/// <summary>
		/// Holds the firmware path only after DataFileBase.openDataFile has parsed it, otherwise
		/// null.
		/// </summary>
		private string mFWDataFile;
		/// <summary>
		/// Holds the A2L path only after ValreRexFactory.ValidateA2LFile accepted it, otherwise
		/// null.
		/// </summary>
		private string mA2lFile;
		private string mDataFile;
		/// <summary>
		/// Stays 0 until a CNF file loads. After that it always holds an entry of
		/// mCNF.BaudRateList.
		/// </summary>
		private uint mBaudRate;
		/// <summary>
		/// Only MS15 maps to a device type with its own remembered folder, in
		/// getCurrentTypeForAppConfigurationPaths.
		/// </summary>
		private readonly KWPFwFlash.EcuType mEcuType;
		/// <summary>
		/// Flags that pick the A2L dialog filter and decide whether plain or encrypted A2L files
		/// may be loaded.
		/// </summary>
		private readonly FileExtensions fileUsage;
		/// <summary>
		/// Parsed CNF. The order of its BaudRateList matches the order of cbBaudRate's items.
		/// </summary>
		private CNFFile mCNF;

		#endregion
		#region Constructor

		/// <summary>
		/// Lighter constructor: for a FlashDevice it only hides the A2L and data inputs and shows
		/// the info text. It sets no dialog, no ECU type and no prefilled paths.
		/// </summary>
		public KWPFlashInputCtrl(Model.BoxElement box, FileExtensions fileUsage) {
			InitializeComponent();
			labelCNF.Text = "Select " + box.Name + " &CNF update program firmware configuration file:";
			this.fileUsage = fileUsage;

			if(box is FlashDevice) {
				chkBoxA2l.Visible = false;
				chkBoxDataFile.Visible = false;
				txtBoxA2l.Visible = false;
				txtBoxDataFile.Visible = false;
				btnSelectA2l.Visible = false;
				btnSelectDataFile.Visible = false;
				this.infoPanel.Text = App.Properties.Resources.strKWPFlashInfoText;
				this.infoPanel.Visible = true;
			}
		}

		/// <summary>
		/// Full constructor: for a non-flash device it prefills every box from the device type's
		/// last configuration folder.
		/// </summary>
		public KWPFlashInputCtrl(IDeviceA2LBased device, KWPFwFlash.EcuType ecuType, DialogForm dlg, FileExtensions fileUsage) {
			InitializeComponent();
			labelCNF.Text = "Select " + ((Model.BoxElement)device).Name + " &CNF update program firmware configuration file:";
			mEcuType = ecuType;
			// mDlg is assigned before any Text is set below. Setting txtBoxCNFFile.Text fires its
			// handler, which reaches UpdateBaudRates and mDlg.
			mDlg = dlg;
			this.fileUsage = fileUsage;

			if(device is FlashDevice) {
				chkBoxA2l.Visible = false;
				chkBoxDataFile.Visible = false;
				txtBoxA2l.Visible = false;
				txtBoxDataFile.Visible = false;
				btnSelectA2l.Visible = false;
				btnSelectDataFile.Visible = false;
				this.infoPanel.Text = App.Properties.Resources.strKWPFlashInfoText;
				this.infoPanel.Visible = true;
			} else {
				mInitialDirectory = ApplicationPaths.GetLastConfigFilePath(device.GetType());

				// Without a remembered folder all boxes stay empty.
				if(mInitialDirectory == string.Empty) {
					return;	// nothing to do...
				}
				// try to find a cnf file, use this name as hint
				string file = ApplicationPaths.GetFileNameForFileType(device.FlashConfigFileNames, "cnf");

				// A remembered name is used only if that file still exists in the folder. There is
				// no folder search in that case, unlike when no name is remembered.
				if(file != string.Empty) {
					string path = Path.Combine(mInitialDirectory, file);

					// check that the file really exits
					if(File.Exists(path)) {
						// This assignment already loads baud rates and may suggest a firmware file
						// from the CNF. A remembered firmware file set further down then replaces
						// that suggestion.
						txtBoxCNFFile.Text = path;
					}
				} else {
					// if there is no cnf file, at least there should be one
					string[] cnffiles = Directory.GetFiles(mInitialDirectory, "*.cnf", SearchOption.TopDirectoryOnly);
					// Falls back to the first .cnf file in the folder. Directory.GetFiles gives no
					// ordering guarantee, so with several files the pick is arbitrary.
					txtBoxCNFFile.Text = (cnffiles.Length > 0) ? Path.Combine(mInitialDirectory, cnffiles[0]) : string.Empty;
				}
				// try to find a firmware hex file, use this name as hint
				file = ApplicationPaths.GetFileNameForFileType(device.FlashConfigFileNames, "hex");
				// A remembered .hex name wins over a .s19 one.
				if(file == string.Empty) {
					file = ApplicationPaths.GetFileNameForFileType(device.FlashConfigFileNames, "s19");
				}
				if(file != string.Empty) {
					string path = Path.Combine(mInitialDirectory, file);

					// check that the file really exits
					if(File.Exists(path)) {
						// Fires the firmware handler, which may suggest a DLL and an A2L. The
						// remembered A2L and DLL set below override those suggestions.
						txtBoxFWFile.Text = path;
					}
				}
				// try to find a a2l file
				file = ApplicationPaths.GetFileNameForFileType(device.FlashConfigFileNames, "a2l");
				if(file != string.Empty) {
					string path = Path.Combine(mInitialDirectory, file);

					// check that the file really exits
					if(File.Exists(path)) {
						// The A2L file is checked here, but A2lFile still returns null until
						// chkBoxA2l is checked.
						txtBoxA2l.Text = path;
					}
				}
				// try to find a seed & key file
				file = ApplicationPaths.GetFileNameForFileType(device.FlashConfigFileNames, "dll");

				if(file != string.Empty) {
					string path = Path.Combine(mInitialDirectory, file);

					// check that the file really exits
					if(File.Exists(path)) {
						txtBoxSeedKeyDLL.Text = path;
					}
				} else {
					// if there is no dll file, at least there should be one
					string[] dllfiles = Directory.GetFiles(mInitialDirectory, "*.dll", SearchOption.TopDirectoryOnly);
					// Same first-found fallback as for the CNF, here for any .dll in the folder.
					txtBoxSeedKeyDLL.Text = (dllfiles.Length > 0) ? Path.Combine(mInitialDirectory, dllfiles[0]) : string.Empty;
				}
			}
		}

		#endregion
		#region Properties

		/// <summary>
		/// Zero until a CNF has loaded.
		/// </summary>
		public uint BaudRate {
			get { return mBaudRate; }
		}

		public string CNFFile {
			get { return mCNFFile; }
		}

		public string FWDataFile {
			get { return mFWDataFile; }
		}

		public string SeedKeyDLL {
			// Returns the box text rather than a checked field. It is empty when no DLL is set,
			// because a failed load clears the box.
			get { return txtBoxSeedKeyDLL.Text; }
		}

		public string A2lFile {
			// Null whenever the checkbox is unchecked, even if a checked path is held.
			get { return chkBoxA2l.Checked ? mA2lFile : null; }
		}

		public string DataFile {
			get { return chkBoxDataFile.Checked ? mDataFile : null; }
		}

		public CNFFile CNF {
			get { return mCNF; }
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Keeps the path only if the file exists, then reloads baud rates, then may replace the
		/// firmware box with a file found from the CNF.
		/// </summary>
		private void txtBoxCNFFile_TextChanged(object sender, EventArgs e) {
			if(File.Exists(txtBoxCNFFile.Text)) {
				mCNFFile = txtBoxCNFFile.Text;
			} else {
				mCNFFile = null;
			}
			UpdateBaudRates();
			UpdateFWDataFileSuggestion();
		}

		/// <summary>
		/// An existing file must end in .hex or .s19 (case-insensitive via ToLower) and must parse
		/// to a non-null object. Otherwise an error shows and the box is cleared. Clearing
		/// re-enters this handler with an empty path, so mFWDataFile becomes null and the OK button
		/// is re-evaluated before the outer call returns.
		/// </summary>
		private void txtBoxFWFile_TextChanged(object sender, EventArgs e) {
			if(File.Exists(txtBoxFWFile.Text)) {
				string extension = Path.GetExtension(txtBoxFWFile.Text).ToLower();
				if(extension == ".hex" || extension == ".s19") {
					try {
						object opendata = DataFileBase.openDataFile(txtBoxFWFile.Text);
						if(opendata == null) {
							// Sends a null parse result into the same catch and message path as a
							// parse exception.
							throw new ApplicationException();
						}
						mFWDataFile = txtBoxFWFile.Text;
					} catch(Exception ex) {
						TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenDataFile, Path.GetFileName(txtBoxFWFile.Text)), ex.InnerException != null ? ex.InnerException.Message : ex.Message);
						txtBoxFWFile.Text = null;
						return;
					}
				} else {
					TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenDataFile, Path.GetFileName(txtBoxFWFile.Text)), string.Empty);
					txtBoxFWFile.Text = null;
					return;
				}
			} else {
				mFWDataFile = null;
			}

			// Both suggestions read the new firmware path. The A2L one applies only while the A2L
			// checkbox is unchecked and enabled.
			UpdateSeedKeyFileSuggestion();
			UpdateA2lSuggestion();
			UpdateOkButton(); // hack to avoid blocking Ok button in case of a previously not existing file
		}

		/// <summary>
		/// The DLL is checked by loading it into a SeedKeyWrapper and disposing it at once. On
		/// failure the box is cleared, which re-enters here and refreshes the OK button.
		/// </summary>
		private void txtBoxSeedKeyDLL_TextChanged(object sender, EventArgs e) {
			if(File.Exists(txtBoxSeedKeyDLL.Text)) {
				try {
					new SeedKeyWrapper(txtBoxSeedKeyDLL.Text).Dispose();
				} catch(Exception ex) {
					TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenDLLFile, Path.GetFileName(txtBoxSeedKeyDLL.Text)), ex.InnerException != null ? ex.InnerException.Message : ex.Message);
					txtBoxSeedKeyDLL.Text = null;
				}
			}

			UpdateOkButton(); // hack to avoid blocking Ok button in case of a previously not existing file
		}

		/// <summary>
		/// Rejects a file that ValidateA2LFile refuses or that throws during validation, and clears
		/// the box. On the cleared re-entry mA2lFile becomes null and the data-file state is
		/// refreshed.
		/// </summary>
		private void txtBoxA2l_TextChanged(object sender, EventArgs e) {
			if(File.Exists(txtBoxA2l.Text)) {
				try {
					if(!ValreRexFactory.ValidateA2LFile(txtBoxA2l.Text)) {
						TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenA2LFile, Path.GetFileName(txtBoxA2l.Text)), string.Empty, TaskDialogButtons.Close, SysIcons.Error);
						txtBoxA2l.Text = null;
						return;
					} 
					mA2lFile = txtBoxA2l.Text;
				} catch(Exception ex) {
					TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenA2LFile, Path.GetFileName(txtBoxA2l.Text)), ex.InnerException != null ? ex.InnerException.Message : ex.Message);
					txtBoxA2l.Text = null;
					return;
				}
			} else {
				mA2lFile = null;
			}

			// Syncs the data-file controls and re-checks the data file before suggesting a new
			// one, since the suggestion depends on the A2L path.
			chkBoxDataFile_Click(sender, e);
			UpdateDataFileSuggestion();
			UpdateOkButton(); // hack to avoid blocking Ok button in case of a previously not existing file
		}

		/// <summary>
		/// Same extension and parse checks as the firmware handler, applied to the optional data
		/// file.
		/// </summary>
		private void txtBoxDataFile_TextChanged(object sender, EventArgs e) {
			if(File.Exists(txtBoxDataFile.Text)) {
				string extension = Path.GetExtension(txtBoxDataFile.Text).ToLower();
				if(extension == ".hex" || extension == ".s19") {
					try {
						object opendata = DataFileBase.openDataFile(txtBoxDataFile.Text);
						if(opendata == null) {
							throw new ApplicationException();
						}
						mDataFile = txtBoxDataFile.Text;
					} catch(Exception ex) {
						TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenDataFile, Path.GetFileName(txtBoxDataFile.Text)), ex.InnerException != null ? ex.InnerException.Message : ex.Message);
						txtBoxDataFile.Text = null;
						return;
					}
				} else {
					TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenDataFile, Path.GetFileName(txtBoxDataFile.Text)), string.Empty);
					txtBoxDataFile.Text = null;
					return;
				}
			} else {
				mDataFile = null;
			}

			UpdateOkButton(); // hack to avoid blocking Ok button in case of a previously not existing file
		}

		private void btnSelectA2l_Click(object sender, EventArgs e) {
			// The only picker that passes this control as owner to the temp-drive check; the
			// others pass null.
			if(!ApplicationPaths.IsTempDriveAvailable(this)) {
				return;
			}
			OpenFileDialog openFile = ApplicationPaths.GetOpenFileDlg();

			openFile.Title = string.Format(App.Properties.Resources.strSelectA2lFile);
			openFile.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
			// If neither the A2L nor the A2V flag is set, the filter keeps whatever GetOpenFileDlg
			// preset.
			if(fileUsage.HasFlag(FileExtensions.A2L) && fileUsage.HasFlag(FileExtensions.A2V)) {
				openFile.Filter = App.Properties.Resources.strA2LA2VFileFilter;
			} else if(fileUsage.HasFlag(FileExtensions.A2L)) {
				openFile.Filter = App.Properties.Resources.strA2LFileFilter;
			} else if(fileUsage.HasFlag(FileExtensions.A2V)){
				openFile.Filter = App.Properties.Resources.strA2VFileFilter;
			}
			openFile.CheckFileExists = true;

			if(openFile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;	// abort
			}
			if(openFile.FileName != null) {

				// Is this a plain txt file?
				bool isEncrypted = Cryptographer.IsEncrypted(openFile.FileName);
				// Are we allowed to load plain txt files to RaceCon at all?
				if(!isEncrypted && !fileUsage.HasFlag(FileExtensions.PRG) && !fileUsage.HasFlag(FileExtensions.A2L) && !fileUsage.HasFlag(FileExtensions.DataFilesUnencrypted)) {
					TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strLicensePreventUnencryptedFiles, string.Empty, TaskDialogButtons.OK, SysIcons.Information);
					return;
				} 
				// If so, is this encrypted, does it fall into one of the cirtegories we are allowed to load plain txt to?
				if(isEncrypted && !fileUsage.HasFlag(FileExtensions.A2V) && !fileUsage.HasFlag(FileExtensions.A2V) && !fileUsage.HasFlag(FileExtensions.PRV)) {
					TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strLicensePreventEncryptedFiles, string.Empty, TaskDialogButtons.OK, SysIcons.Information);
					return;
				}
				// The path is remembered only after the licence checks pass. This dialog uses the
				// app-wide path, never the per-device one.
				ApplicationPaths.AppLastConfigFilePath = openFile.FileName;
				txtBoxA2l.Text = openFile.FileName;
				// Moves the caret to the end so the file name of a long path stays visible.
				txtBoxA2l.SelectionStart = txtBoxA2l.TextLength;
			}
		}

		private void btnSelectDataFile_Click(object sender, EventArgs e) {
			if(!ApplicationPaths.IsTempDriveAvailable(null)) {
				return;
			}
			OpenFileDialog openFile = ApplicationPaths.GetOpenFileDlg();

			openFile.Title = string.Format(App.Properties.Resources.strSelectDataFile);
			// The data file dialog always starts from the app-wide last path.
			openFile.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
			openFile.Filter = App.Properties.Resources.strDataFileFilter;
			openFile.CheckFileExists = true;

			if(openFile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;   // abort
			}

			if(openFile.FileName != null) {
				ApplicationPaths.AppLastConfigFilePath = openFile.FileName;
				txtBoxDataFile.Text = openFile.FileName;
				txtBoxDataFile.SelectionStart = txtBoxDataFile.TextLength;
			}
		}

		private void btnSelectCNFFile_Click(object sender, EventArgs e) {
			if(!ApplicationPaths.IsTempDriveAvailable(null)) {
				return;
			}
			OpenFileDialog openFile = ApplicationPaths.GetOpenFileDlg();
			openFile.Title = string.Format(App.Properties.Resources.strSelectCNFFile);

			// Start folder order: the per-type folder (MS15 only), then mInitialDirectory, then
			// the app-wide path. The chosen file is saved back to the per-type or app-wide store.
			Type requestedType = getCurrentTypeForAppConfigurationPaths(this.mEcuType);
			if(requestedType != null) {
				openFile.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(requestedType);
			} else if(!string.IsNullOrEmpty(mInitialDirectory)) {
				openFile.InitialDirectory = mInitialDirectory;
			} else {
				openFile.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
			}
			openFile.Filter = App.Properties.Resources.strCNFFileFilter;
			openFile.CheckFileExists = true;

			if(openFile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;	// abort
			}

			if(requestedType != null) {
				ApplicationPaths.SetLastConfigFilePath(requestedType, openFile.FileName);
			} else {
				ApplicationPaths.AppLastConfigFilePath = openFile.FileName;
			}

			txtBoxCNFFile.Text = openFile.FileName;
			txtBoxCNFFile.SelectionStart = txtBoxCNFFile.TextLength;
		}

		private void btnSelectFWFile_Click(object sender, EventArgs e) {
			if(!ApplicationPaths.IsTempDriveAvailable(null)) {
				return;
			}
			OpenFileDialog openFile = ApplicationPaths.GetOpenFileDlg();

			openFile.Title = string.Format(App.Properties.Resources.strSelectDataFile);
			Type requestedType = getCurrentTypeForAppConfigurationPaths(this.mEcuType);
			if(requestedType != null) {
				openFile.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(requestedType);
			} else if(!string.IsNullOrEmpty(mInitialDirectory)) {
				openFile.InitialDirectory = mInitialDirectory;
			} else {
				openFile.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
			}
			openFile.Filter = App.Properties.Resources.strDataFileFilter;
			openFile.CheckFileExists = true;

			if(openFile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;   // abort
			}

			if(requestedType != null) {
				ApplicationPaths.SetLastConfigFilePath(requestedType, openFile.FileName);
			} else {
				ApplicationPaths.AppLastConfigFilePath = openFile.FileName;
			}
			
			 try {
				 // The wait cursor covers the Text assignment, because the firmware handler parses
				 // the file and runs suggestions synchronously. The finally block restores the
				 // cursor even if that throws.
				 Cursor = Cursors.WaitCursor;
				txtBoxFWFile.Text = openFile.FileName;
				txtBoxFWFile.SelectionStart = txtBoxFWFile.TextLength;
			} finally {
				Cursor = Cursors.Default;
			}
		}

		private void btnSelectDLL_Click(object sender, EventArgs e) {
			if(!ApplicationPaths.IsTempDriveAvailable(null)) {
				return;
			}
			OpenFileDialog openFile = ApplicationPaths.GetOpenFileDlg();

			openFile.Title = string.Format(App.Properties.Resources.strSelectDLLFile);
			// Same start-folder order and save-back as the CNF and firmware pickers.
			Type requestedType = getCurrentTypeForAppConfigurationPaths(this.mEcuType);
			if(requestedType != null) {
				openFile.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(requestedType);
			} else if(!string.IsNullOrEmpty(mInitialDirectory)) {
				openFile.InitialDirectory = mInitialDirectory;
			} else {
				openFile.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
			}
			openFile.Filter = App.Properties.Resources.strSeedFileFilter;
			openFile.CheckFileExists = true;

			if(openFile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;	// abort
			}

			if(requestedType != null) {
				ApplicationPaths.SetLastConfigFilePath(requestedType, openFile.FileName);
			} else {
				ApplicationPaths.AppLastConfigFilePath = openFile.FileName;
			}
			txtBoxSeedKeyDLL.Text = openFile.FileName;
			txtBoxSeedKeyDLL.SelectionStart = txtBoxSeedKeyDLL.TextLength;
		}

		private void chkBoxDataFile_Click(object sender, EventArgs e) {
			// The data-file box and button are enabled only when the checkbox is both checked and
			// enabled. Afterwards the data file is re-checked so mDataFile and the OK state match.
			if(chkBoxDataFile.Checked && chkBoxDataFile.Enabled) {
				txtBoxDataFile.Enabled = true;
				btnSelectDataFile.Enabled = true;
			} else {
				txtBoxDataFile.Enabled = false;
				btnSelectDataFile.Enabled = false;
			}
			txtBoxDataFile_TextChanged(sender, e);
		}

		/// <summary>
		/// Enables or disables the A2L inputs, then reruns the A2L handler so mA2lFile, the
		/// data-file controls and the OK button follow the checkbox.
		/// </summary>
		private void chkBoxA2l_Click(object sender, EventArgs e) {
			if(chkBoxA2l.Checked) {
				txtBoxA2l.Enabled = true;
				btnSelectA2l.Enabled = true;
			} else {
				txtBoxA2l.Enabled = false;
				btnSelectA2l.Enabled = false;
			}
			txtBoxA2l_TextChanged(sender, e);
		}

		private void cbBaudRate_SelectionChangeCommitted(object sender, EventArgs e) {
			// SelectedIndex maps straight into BaudRateList because items were added in list
			// order.
			mBaudRate = mCNF.BaudRateList[cbBaudRate.SelectedIndex].BaudRate;
		}

		/// <summary>
		/// Shared Leave handler for every path box: moves the caret to the end so the file name
		/// stays in view.
		/// </summary>
		private void txtBox_Leave(object sender, EventArgs e) {
			((TextBox)sender).SelectionStart = ((TextBox)sender).TextLength;
		}
		
		/// <summary>
		/// Runs only for an existing CNF file. A null result keeps the current firmware box, and
		/// any assignment triggers firmware validation.
		/// </summary>
		private void UpdateFWDataFileSuggestion() {
			if(File.Exists(txtBoxCNFFile.Text)) {
				string fwdatafile = FlashUtil.FindFWDataFile(txtBoxCNFFile.Text);
				if(fwdatafile != null) {
					txtBoxFWFile.Text = fwdatafile;
					txtBoxFWFile.SelectionStart = txtBoxFWFile.TextLength;
				}
			}
		}

		/// <summary>
		/// Derives a DLL path from the firmware file. A null result leaves the DLL box unchanged.
		/// </summary>
		private void UpdateSeedKeyFileSuggestion() {
			if(File.Exists(txtBoxFWFile.Text)) {
				string dllFile = FlashUtil.FindSeedKeyDLL(txtBoxFWFile.Text);
				if(dllFile != null) {
					txtBoxSeedKeyDLL.Text = dllFile;
					txtBoxSeedKeyDLL.SelectionStart = txtBoxSeedKeyDLL.TextLength;
				}
			}
		}

		private void UpdateA2lSuggestion() {
			// Skips while the A2L checkbox is checked, so a path in the active A2L box is never
			// replaced.
			if(!chkBoxA2l.Checked && chkBoxA2l.Enabled) {
				if(File.Exists(txtBoxFWFile.Text)) {
					string a2lFile = FlashUtil.FindA2l(txtBoxFWFile.Text);
					if(a2lFile != null) {
						txtBoxA2l.Text = a2lFile;
						txtBoxA2l.SelectionStart = txtBoxA2l.TextLength;
					}
				}
			}
		}

		private void UpdateDataFileSuggestion() {
			// Looks for a data file next to the A2L first, then next to the firmware file. The
			// firmware lookup is only reached when the A2L box holds an existing file.
			if(!chkBoxDataFile.Checked && chkBoxA2l.Enabled) {
				if(File.Exists(txtBoxA2l.Text)) {
					string dataFile = FlashUtil.FindDataFile(txtBoxA2l.Text);
					if(dataFile != null) {
						txtBoxDataFile.Text = dataFile;
						txtBoxDataFile.SelectionStart = txtBoxDataFile.TextLength;
					} else {
						if(File.Exists(txtBoxFWFile.Text)) {
							dataFile = FlashUtil.FindDataFile(txtBoxFWFile.Text);
							if(dataFile != null) {
								txtBoxDataFile.Text = dataFile;
								txtBoxDataFile.SelectionStart = txtBoxDataFile.TextLength;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads and lists the CNF baud rates. For rates 57600, 83200 and 105600 the index starts
		/// at 0, moves to 105600, then to 83200, so 83200 wins because it is checked last. A failed
		/// load clears the CNF box, which re-enters via the handler with mCNFFile null and takes
		/// the else branch.
		/// </summary>
		private void UpdateBaudRates() {
			if(mCNFFile != null) {
				try {
					mCNF = new CNFFile(mCNFFile);
					cbBaudRate.Items.Clear();
					for(int i = 0; i < mCNF.BaudRateList.Length; ++i) {
						cbBaudRate.Items.Add(string.Format("{0}", mCNF.BaudRateList[i].BaudRate));
					}
					cbBaudRate.Enabled = true;
					// Index 0 is set first so a valid selection exists even when neither preferred
					// rate below is in the list; a preferred rate is assigned only when listed, as
					// Mono clears the selection for an item that is not present.
					cbBaudRate.SelectedIndex = 0;
					if(cbBaudRate.Items.Contains("105600")) {
						cbBaudRate.SelectedItem = "105600";
					}
					if(cbBaudRate.Items.Contains("83200")) {
						cbBaudRate.SelectedItem = "83200";
					}
					// Read after the string selection, so it matches whichever preferred rate was
					// selected.
					mBaudRate = mCNF.BaudRateList[cbBaudRate.SelectedIndex].BaudRate;
					// NewButton1 is enabled only while a parsed CNF is loaded.
					mDlg.SetButtonState(DialogForm.ButtonsType.NewButton1, true);
				} catch(Exception ex) {
					TaskDialog.MessageBox(this, Application.ProductName, string.Format(App.Properties.Resources.strFailed2OpenCNFFile, Path.GetFileName(txtBoxCNFFile.Text)), ex.InnerException != null ? ex.InnerException.Message : ex.Message);
					txtBoxCNFFile.Text = null;
				}
			} else {
				cbBaudRate.Items.Clear();
				cbBaudRate.Enabled = false;
				mDlg.SetButtonState(DialogForm.ButtonsType.NewButton1, false);
			}
		}

		/// <summary>
		/// OK requires existing CNF, firmware and DLL files. The A2L counts only when checked, and
		/// the data file only when both checkboxes are checked. Only existence is tested here,
		/// since the handlers already clear rejected files.
		/// </summary>
		private void UpdateOkButton() {
			bool enabled = true;
			if(!File.Exists(txtBoxCNFFile.Text)) {
				enabled = false;
			}
			if(!File.Exists(txtBoxFWFile.Text)) {
				enabled = false;
			}
			if(!File.Exists(txtBoxSeedKeyDLL.Text)) {
				enabled = false;
			}
			if(chkBoxA2l.Checked) {
				if(!File.Exists(txtBoxA2l.Text)) {
					enabled = false;
				}
				if(chkBoxDataFile.Checked && !File.Exists(txtBoxDataFile.Text)) {
					enabled = false;
				}
			}
			mDlg.SetButtonState(DialogForm.ButtonsType.OK, enabled);
		}
		/// <summary>
		/// Returns the device type whose remembered folder the pickers use. Every ECU type except
		/// MS15 returns null, so callers fall back to mInitialDirectory or the app-wide path.
		/// </summary>
		private Type getCurrentTypeForAppConfigurationPaths(KWPFwFlash.EcuType ecuFlashDialogType) {
			if(ecuFlashDialogType == KWPFwFlash.EcuType.MS15) {
				return System.Type.GetType("RaceCon.Model.Devices.DeviceMS15");
			}
			return null;
		}
		#endregion
	}
}
