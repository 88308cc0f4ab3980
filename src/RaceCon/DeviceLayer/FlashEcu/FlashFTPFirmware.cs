/*
 * Flashes a firmware archive onto an ECU over FTP on a background task and reports each stage to
 * subscribers through one event. runFlash copies the archive to a temp path and unpacks it. If the
 * unpacked device description yields a Flashing node, it takes the FTPCommPPM2 path. Otherwise it
 * takes the FTPComm path, which sends one file list for all controllers and then flashes them one
 * by one. Status, progress, error and finish notices all go through Events, and a handler can stop
 * the run at a status checkpoint by setting CancelWanted. Static helpers read an ECU's version
 * text over Telnet and check a program archive against licensed file types and device validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using App;
using log4net;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using Properties = global::App.Properties;

namespace RaceCon.DeviceLayer.FlashEcu {
	/// <summary>
	/// Kapselt die Logik, um eine Firmware auf ein ECU zu flashen.
	///
	/// <para>Bei der Erzeugung wird der "ecuType", also der Typ des Steuergeräts angegeben. Dieser "ecuType" ist aber
	/// nicht der Datentyp der "Profet.*.Slave.Tcp" Klasse, sondern der reine Name des Geräts. Es gibt nur einen einzigen
	/// Datentyp "Profet_RACE_VE", dieser wird für jedes Profet RACE_VE Gerät instanziiert. Die verschiedenen Gerätetypen
	/// lassen sich an der IP-Adresse unterscheiden.</para>
	/// </summary>
	public sealed class FlashFTPFirmware : IDisposable {
		/// <summary>
		/// Input for one run: the archive path plus an optional IP address that is handed unchanged
		/// to the FTP connection's constructor.
		/// </summary>
		public sealed class FlashData {
			public readonly string ExplicitIPAddress;
			public readonly string PstFile;

			public FlashData(string pstFile, string ipAddress) {
				PstFile = pstFile;
				ExplicitIPAddress = ipAddress;
			}
		}

		/// <summary>
		/// Stages sent in status events; SendProgress also repeats the current one.
		/// </summary>
		public enum StatusId {
			[Description("Loading config")] LOADING_CONFIG, [Description("Connecting...")] CONNECTING_TO_ECU,
			[Description("Downloading content...")] DOWNLOADING_PST_CONTENT,
			[Description("Flashing")] FLASHING_ECU_CONTROLLERS, [Description("Cleaning up...")] CLEANING_UP,
			[Description("Finished...")] FINISHED
		}

		/// <summary>
		/// One argument type serves every notice; the bool flags tell a subscriber which fields are
		/// meaningful. CancelWanted is read back after a status event is raised, so a handler sets
		/// it to request a stop.
		/// </summary>
		public sealed class FlashEventArgs : EventArgs {
			public bool Finished;
			public bool Error;
			public bool BeginFlash;
			public bool EndFlash;
			public string ErrorTitle;
			public string ErrorMessage;
			public string ErrorDetails;
			public bool UpdateStatus;
			public StatusId Status;
			public bool UpdateProgress;
			public int Progress;
			public bool CancelWanted;
		}

		private readonly string mEcuType;
		private const string ExceptionStr = "Caught exception";
		/// <summary>
		/// Last stage passed to SendStatusAndCheckCancel, kept so progress events can carry the
		/// current stage.
		/// </summary>
		private FlashFTPFirmware.StatusId mState;

		/// <summary>
		/// Liefert ein string der die Id des angegebenen Ecus ausgibt.
		/// </summary>
		public static string getEcuId(string ecu, string explicitIP) {
			// The map lookup happens before the try, so a failure here is not swallowed like the
			// Telnet errors below.
			if (string.IsNullOrEmpty(explicitIP)) explicitIP = ProfetFile.Instance.NameToECUIPMap[ecu].IPAddress;

			using (var t = new TelnetClient(explicitIP, RcSettings.Default.TelnetPortNumber, ProfetFile.Instance.Telnet.CommandTimeout)) {
				try {
					if (!t.Connect()) return null;

					// Sends "ver", waits for the prompt pattern, then joins the received lines one
					// per line; a failed connect or any exception yields null instead.
					t.SendAndWait("ver", @"\>");
					List<string> buffer = t.GetReceivedBuffer(true, true);
					var idBuilder = new StringBuilder();
					foreach (string s in buffer) idBuilder.AppendLine(s);

					return idBuilder.ToString();
				}
				catch {
					// Ignore if anything went wrong, just return null
				}
			}

			return null;
		}

		/// <summary>
		/// Construstor.
		/// </summary>
		public FlashFTPFirmware(string ecuType) {
			RcLogger.Debug(this, "new instance created");
			mEcuType = ecuType;
		}

		#region Event Handling

		public event EventHandler<FlashEventArgs> Events;

		#endregion Event Handling

		#region Public Methods

		/// <summary>
		/// Startet den Flash-Process in einem neuen Thread und kommt direkt wieder zurück.
		/// </summary>
		/// <param name="data">Die Daten, die für die Ausführung benötigt werden. Mindestens wird eine .pst Datei benötigt.</param>
		public void StartFlash(FlashData data) {
			// The task is not kept or awaited, so the caller learns the outcome only through
			// Events.
			System.Threading.Tasks.Task.Factory.StartNew(() => runFlash(data),
				System.Threading.Tasks.TaskCreationOptions.LongRunning);
		}

		private void runFlash(FlashData data) {
			string tempPst = Path.GetTempFileName();
			IOOperation.SaveFileCopy(data.PstFile, tempPst, true);

			// First cancel checkpoint, before anything is unpacked.
			if (SendStatusAndCheckCancel(StatusId.LOADING_CONFIG)) return;

			UnpackPST pst;
			IXDALIN_ECU_FLASH_CONTROL_FILE gpst;
			FlashingNode flashingConfig = null;
			MS6DeviceDescription flashDescr = null;

			RcLogger.Debug(this, "loading PST file " + data.PstFile);

			try {
				pst = new UnpackPST(tempPst);
				pst.DoUnpack();
				// The device description is optional; if it is absent, or LoadConfiguration
				// returns null for it, flashingConfig stays null and the FTPComm path is used.
				if (File.Exists(pst.DeviceDescriptionPath)) {
					flashingConfig = LoadConfiguration(pst.DeviceDescriptionPath, pst);
					flashDescr = MS6DeviceDescription.deserialize(pst.DeviceDescriptionPath);
				}

				gpst = IXDALIN_ECU_FLASH_CONTROL_FILE.deserialize(pst.GpstPath);
			}
			catch (Exception ex) {
				RcLogger.Error(this, ExceptionStr, ex);
				SendAndLogError(Properties.Resources.strErrorPstTitle, Properties.Resources.strErrorReadPst, ex.Message);
				return;
			}

			// A second LOADING_CONFIG status after a successful load gives handlers one more
			// chance to cancel before connecting.
			if (SendStatusAndCheckCancel(StatusId.LOADING_CONFIG)) return;

			// Fixed 50 percent marks the end of configuration loading; for example it reaches
			// subscribers with Status LOADING_CONFIG.
			SendProgress(50);

			if (SendStatusAndCheckCancel(StatusId.CONNECTING_TO_ECU)) return;

			RcLogger.Debug(this, "connecting to " + mEcuType);
			// A connection left over from an earlier run on this instance is disposed before being
			// replaced.
			FtpEcu?.Dispose();

			// The type chosen here must match the branch at the end, which casts FtpEcu back to
			// FTPCommPPM2 when flashingConfig is set.
			FtpEcu = flashingConfig != null
				? new FTPCommPPM2(gpst, flashDescr, flashingConfig, data.ExplicitIPAddress)
				: new FTPComm(gpst, data.ExplicitIPAddress);

			try {
				FtpEcu.Connect(mEcuType);
				// Leftover files are removed right after connecting; a failure of either call is
				// reported as a connection error.
				FtpEcu.CleanupFiles();
			}
			catch (Exception ex) {
				SendAndLogError(string.Format(Properties.Resources.strFlashErrorConnecting, mEcuType),
					Properties.Resources.strFlashErrorConnectingDesc, ex.Message);
				return;
			}

			try {
				// A false result and an exception both report the no-space error; only the details
				// text differs.
				if (!FtpEcu.CheckFreeSpace()) {
					SendAndLogError(string.Format(Properties.Resources.strFlashErrorNoSpace, mEcuType),
						Properties.Resources.strFlashErrorNoSpaceDesc, Properties.Resources.strFlashErrorNoSpaceDetails);
					return;
				}
			}
			catch (Exception ex) {
				SendAndLogError(string.Format(Properties.Resources.strFlashErrorNoSpace, mEcuType),
					Properties.Resources.strFlashErrorNoSpaceDesc, ex.Message);
				return;
			}

			if (flashingConfig != null) {
				RunFlashPPM2(FtpEcu as FTPCommPPM2, pst);
			}
			else {
				RunFlashPPM1(FtpEcu, pst);
			}
		}

		/// <summary>
		/// ExecuteFlash covers transfer and flashing in one call. A false result, or an exception
		/// (which first sends an error and a Finished event), ends with a further Finished event
		/// that has CancelWanted set.
		/// </summary>
		private void RunFlashPPM2(FTPCommPPM2 ftpECU, UnpackPST pst) {
			if (SendStatusAndCheckCancel(StatusId.DOWNLOADING_PST_CONTENT)) return;

			bool result;
			try {
				result = ftpECU.ExecuteFlash();
			}
			catch (Exception ex) {
				RcLogger.Error(this, ExceptionStr, ex);

				SendAndLogError(Properties.Resources.strErrorUpdatingFirmwareOfDevice,
					Properties.Resources.strErrorUpdatingFirmwareOfDeviceMsg, ex.Message);
				result = false;
			}

			if (!result) {
				Events(this, new FlashEventArgs {CancelWanted = true, Finished = true});
				return;
			}

			try {
				// The cancel result is ignored here, so cleanup runs even if a handler asks to
				// stop.
				SendStatusAndCheckCancel(StatusId.CLEANING_UP);
				RcLogger.Debug(this, "cleaning up files");
				ftpECU.CleanupFiles();
			}
			catch (Exception ex) {
				RcLogger.Error(this, ExceptionStr, ex);
				SendAndLogError(string.Format(Properties.Resources.strFlashErrorCleanup, mEcuType),
					Properties.Resources.strFlashErrorCleanupDesc, ex.Message);
				return;
			}

			SendFinished();
		}

		/// <summary>
		/// Builds a single transfer list across all controllers, sends it in one transfer, then
		/// flashes the controllers in order.
		/// </summary>
		private void RunFlashPPM1(FTPComm ftpECU, UnpackPST pst) {
			FTPComm.TransferList fileList;
			string[] ctrlList;

			try {
				RcLogger.Debug(this, "getting controller list");
				ctrlList = ftpECU.GetAllControllers();

				fileList = new FTPComm.TransferList();
				RcLogger.Debug(this, "building file collection");
				foreach (string ctrl in ctrlList) {
					RcLogger.Debug(this, "adding controller " + ctrl + " to file collection");
					ftpECU.BuildFileList(ctrl, pst, fileList);
				}
			}
			catch (Exception ex) {
				SendAndLogError(string.Format(Properties.Resources.strFlashErrorBuildFileList, mEcuType),
					Properties.Resources.strFlashErrorBuildFileListDesc, ex.Message);
				return;
			}

			try {
				if (SendStatusAndCheckCancel(StatusId.DOWNLOADING_PST_CONTENT)) return;

				RcLogger.Debug(this, "downloading files to " + mEcuType);
				ftpECU.SendFileToTarget(fileList);

				if (SendStatusAndCheckCancel(StatusId.FLASHING_ECU_CONTROLLERS)) return;

				SendBeginFlash();
				foreach (string ctrl in ctrlList) {
					RcLogger.Debug(this, "flashing controller " + ctrl);
					try {
						ftpECU.FlashControllerAllSections(ctrl);

						// Pauses one second after starting the flash before polling its state.
						System.Threading.Thread.Sleep(1000);

						// SendProgress is passed as the callback, so progress events during
						// flashing come from WaitForFlash.
						ftpECU.WaitForFlash(ctrl, SendProgress);
					}
					catch (Exception ex) {
						RcLogger.Error(this, ExceptionStr, ex);

						SendAndLogError(string.Format(Properties.Resources.strFlashErrorUpdateing, mEcuType),
							string.Format(Properties.Resources.strFlashErrorUpdateingDesc, ctrl), ex.Message);
						return;
					}
				}
			}
			catch (Exception ex) {
				RcLogger.Error(this, ExceptionStr, ex);
				SendAndLogError(string.Format(Properties.Resources.strFlashErrorTransfer, mEcuType),
					Properties.Resources.strFlashErrorTransferDesc, ex.Message);
				return;
			}

			// EndFlash is sent only after every controller has flashed without an exception.
			SendEndFlash();

			try {
				SendStatusAndCheckCancel(StatusId.CLEANING_UP);
				RcLogger.Debug(this, "cleaning up files");
				ftpECU.CleanupFiles();
			}
			catch (Exception ex) {
				RcLogger.Error(this, ExceptionStr, ex);
				SendAndLogError(string.Format(Properties.Resources.strFlashErrorCleanup, mEcuType),
					Properties.Resources.strFlashErrorCleanupDesc, ex.Message);
				return;
			}

			SendFinished();
		}

		/// <summary>
		/// Uses the connection from the most recent run; before any run FtpEcu is null.
		/// </summary>
		public bool ExecuteTelnetReset() => FtpEcu.TelnetReset();

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Returns null, without throwing, for an unloadable file or a missing DeviceDescription
		/// root; a missing Flashing child also gives null but is not logged.
		/// </summary>
		private FlashingNode LoadConfiguration(string devDescFilename, UnpackPST pst) {
			var DescriptionDocument = new System.Xml.XmlDocument();

			try {
				DescriptionDocument.Load(devDescFilename);
			}
			catch (Exception ex) {
				RcLogger.Error(this, "An error occured while loading the device description file \"" + devDescFilename + "\"", ex);
				return null;
			}

			// The path is relative to the document, so DeviceDescription must be the root element.
			var DescriptionNode = DescriptionDocument.SelectSingleNode("DeviceDescription");

			if (DescriptionNode == null) {
				RcLogger.Error(this, "An error occured while loading the device description file \"" + devDescFilename +
					"\". DeviceDescription node not found in xml document.");
				return null;
			}

			var flashingNode = DescriptionNode.SelectSingleNode("Flashing");
			if (flashingNode == null) return null;

			return FlashingNode.CreateFlashingNodeFromXml(flashingNode, this, pst);
		}

		#region State handling

		/// <summary>
		/// Raises the same args object twice: after a handler sets CancelWanted, it is re-raised
		/// with Finished set, and true tells the caller to return.
		/// </summary>
		internal bool SendStatusAndCheckCancel(StatusId status) {
			mState = status;

			var args = new FlashEventArgs {UpdateStatus = true, Status = status};
			Events(this, args);

			if (args.CancelWanted) {
				args.Finished = true;
				Events(this, args);
				return true;
			}

			return false;
		}

		internal void SendBeginFlash() {
			Events(this, new FlashEventArgs {BeginFlash = true});
		}

		private void SendEndFlash() {
			Events(this, new FlashEventArgs {EndFlash = true});
		}

		private void SendFinished() {
			var args = new FlashEventArgs {
				Finished = true,
				Status = StatusId.FINISHED,
				UpdateStatus = true
			};
			Events(this, args);
		}

		/// <summary>
		/// Every error is followed by a separate Finished event, so subscribers always see the run
		/// end after an error.
		/// </summary>
		internal void SendAndLogError(string title, string message, string details) {
			var args = new FlashEventArgs {Error = true, ErrorTitle = title, ErrorMessage = message, ErrorDetails = details};
			Events(this, args);

			Events(this, new FlashEventArgs {Finished = true});
		}

		internal void SendProgress(int value) {
			var args = new FlashEventArgs {Status = mState, UpdateProgress = true, Progress = value};
			Events(this, args);

			RcLogger.Debug(this, $"flash done: {value}%");
		}

		#endregion State handling

		#endregion Private Methods

		/// <summary>
		/// Assigned only in runFlash and cleared in Dispose.
		/// </summary>
		internal FTPComm FtpEcu { get; private set; }

		#region IDisposable

		public void Dispose() {
			FtpEcu?.Dispose();

			// Clearing the reference makes a second Dispose call do nothing.
			FtpEcu = null;
		}

		#endregion IDisposable

		// ------------------------------------------------------------------------
		// -- Static methods and classes for checking PST file
		// ------------------------------------------------------------------------

		#region Static checking Methods

		public record CheckArchiveResult(bool IsValid, string Message) {
			/// <summary>
			/// Success always carries the fixed "valid" resource text.
			/// </summary>
			public record Success : CheckArchiveResult {
				public Success()
					: base(true, Properties.Resources.strValidationValid) {
				}
			}

			public record LicensingError(string Message) : CheckArchiveResult(false, Message);
			public record ValidationError(string Message) : CheckArchiveResult(false, Message);
		}

		/// <summary>
		/// License check uses the device's file usage with overrides applied, then the device
		/// validates the archive with the third argument true.
		/// </summary>
		public static CheckArchiveResult CheckArchive(Device device, string filename) {
			PSTVRulesOverrideController write = new PSTVRulesOverrideController(device);
			FileExtensions usage = write.FileUsageWithOverride;

			var result = PerformLicenseChecks(filename, usage);
			// Any non-Success result is returned as is, so validation is skipped after a license
			// failure.
			if (result is not CheckArchiveResult.Success)
				return result;

			var valResult = device.ValidateProgramArchive(null, filename, true);
			if (!valResult.IsValid) {
				return new CheckArchiveResult.ValidationError(valResult.Message);
			}

			return new CheckArchiveResult.Success();
		}

		public static CheckArchiveResult CheckArchive(ProfetEcu selectedType, string filename) {
			FileTypeCategory category = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(selectedType.Type);
			FileExtensions usage = LicenseVerifier.computeAllowedDataFileTypes(category);

			// Activator.CreateInstance needs a public parameterless constructor; null here means
			// the created object is not a Device.
			Device paDevice = Activator.CreateInstance(selectedType.Type) as Device;
			if (paDevice == null) {
				return new CheckArchiveResult.ValidationError(Properties.Resources.strUnableToCreateDeviceInstance);
			}

			var result = PerformLicenseChecks(filename, usage);
			if (result is not CheckArchiveResult.Success)
				return result;

			var valResult = paDevice.ValidateProgramArchive(null, filename, false);
			if (!valResult.IsValid) {
				return new CheckArchiveResult.ValidationError(valResult.Message);
			}

			string hostIp = valResult.DeviceDescription?.HostIP;
			// Rejects an archive whose description names a host IP other than the selected ECU's;
			// a missing or empty host IP is accepted.
			if (hostIp != null && !string.IsNullOrEmpty(hostIp) && hostIp != selectedType.IpAddress) {
				// Pst selected for wrong device!
				return new CheckArchiveResult.ValidationError(string.Format(Properties.Resources.strErrPstLock, selectedType.Name));
			}

			return new CheckArchiveResult.Success();
		}

		/// <summary>
		/// Plain files need one of the PST, PRG or A2L flags, and encrypted files need one of PSV,
		/// PRV or A2V. For example, usage with only PSV set rejects an unencrypted file. An empty
		/// filename throws rather than returning a result.
		/// </summary>
		private static CheckArchiveResult PerformLicenseChecks(string filename, FileExtensions fileUsage) {
			if (string.IsNullOrEmpty(filename))
				throw new ArgumentNullException(nameof(filename));
			bool encrypted = Crypt.Cryptographer.IsEncrypted(filename);
			if (!encrypted) {
				if (!fileUsage.HasFlag(FileExtensions.PST) && !fileUsage.HasFlag(FileExtensions.PRG) &&
				    !fileUsage.HasFlag(FileExtensions.A2L))
					return new CheckArchiveResult.LicensingError(Properties.Resources.strLicensePreventUnencryptedFiles);

			}
			else {
				if (!fileUsage.HasFlag(FileExtensions.PSV) && !fileUsage.HasFlag(FileExtensions.PRV) &&
				    !fileUsage.HasFlag(FileExtensions.A2V))
					return new CheckArchiveResult.LicensingError(Properties.Resources.strLicensePreventEncryptedFiles);
			}

			return new CheckArchiveResult.Success();
		}

		#endregion Static checking Methods
	}
}
