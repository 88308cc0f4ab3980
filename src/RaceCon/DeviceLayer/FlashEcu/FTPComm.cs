using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Net;

using RaceCon.Common;


namespace RaceCon.DeviceLayer.FlashEcu
{
	/// <summary>
	/// Wraps one telnet session and one FTP session to a single target; Connect must succeed before
	/// any transfer, flash or status call, since those use mTelnet and mFtp directly.
	/// </summary>
	internal class FTPComm : IDisposable
	{
		#region Members
		protected TelnetClient mTelnet;
		protected IFtpCommandProvider mFtp;
		/// <summary>
		/// Captures the 1-3 digit number after the last colon; e.g. "ctrl: 57" gives 57. Greedy
		/// ".*" means an earlier colon in the reply is skipped.
		/// </summary>
		private readonly Regex mStatusRgx = new Regex(@".*:[ ]{0,2}([0-9]{1,3})");
		protected string mExplicitIP;

		private readonly IXDALIN_ECU_FLASH_CONTROL_FILE mGpst;

		private string mTarget;
		private int mLastStatusValue;
		#endregion Members

		internal FTPComm(IXDALIN_ECU_FLASH_CONTROL_FILE gpst) : this(gpst, String.Empty)
		{ }

		internal FTPComm(IXDALIN_ECU_FLASH_CONTROL_FILE gpst, string explicitIP)
		{
			mGpst = gpst;
			mExplicitIP = explicitIP;
		}
		


		#region Release
		public void Dispose()
		{
			// Quit may fail on a dead link; it is swallowed so the sockets are still disposed.
			try { mFtp?.SendQuitCmdAndWait(); } catch { }
			mFtp?.Dispose();
			mFtp = null;

			mTelnet?.Dispose();
			mTelnet = null;
		}
		#endregion Release


		#region Properties
		internal IFtpCommandProvider Ftp
		{
			get
			{
				return mFtp;
			}
		}
		

		internal TelnetClient Telnet
		{
			get
			{
				return mTelnet;
			}
		}		
		#endregion Properties


		#region Connect/disconnect
		/// <summary>
		/// An explicit IP always wins; otherwise the name must exist in the map, or the indexer
		/// throws rather than returning null.
		/// </summary>
		internal string GetIPAddress(string targetName)
		{
			if (!String.IsNullOrEmpty(mExplicitIP)) {
				return mExplicitIP;
			}

			// ProfetFile contains map from controller name to IP
			return ProfetFile.Instance.NameToECUIPMap[targetName].IPAddress;
		}


		/// <summary>
		/// Opens an ftp session
		/// </summary>
		internal void Connect(string targetName)
		{
			// Only an explicit-IP path or a null map entry can yield null here, which is reported
			// as target not found.
			mTarget = GetIPAddress(targetName);

			if (mTarget == null) {
				throw new Exception(App.Properties.Resources.strTargetNotFound);
			}

			int cmdTimeout = ProfetFile.Instance.Telnet.CommandTimeout;

			// Any earlier session is disposed first, so Connect can be called again on the same
			// instance.
			mTelnet?.Dispose();
			mTelnet = new TelnetClient(mTarget, RcSettings.Default.TelnetPortNumber, cmdTimeout);

			if (!mTelnet.Connect()) {
				throw new Exception(App.Properties.Resources.strTelnetConnectFailed);
			}

			mFtp?.Dispose();
			mFtp = new FTPApiSocket();

			// Telnet is opened before FTP; a telnet failure throws before any FTP socket is
			// created.
			mFtp.Connect(mTarget, @"anonymous", @"");
		}


		/// <summary>
		/// Returns true only when the df figure exceeds the configured MaxPST plus FreeSpace; e.g.
		/// df 5000 with 3000 and 1000 returns true. A non-numeric first token throws instead of
		/// returning false.
		/// </summary>
		internal virtual bool CheckFreeSpace()
		{
			// Both actions must be checked; for instance PPM needs the 'df' before it will obey any other commands.
			if (String.IsNullOrEmpty(mTelnet.SendAndWait("df", "\\>"))) {
				// target might not be responding
				return false;
			}

			// Taken after SendAndWait so the buffer holds the df reply; the next-to-last line is
			// read because the last is the prompt line.
			var lines = mTelnet.GetReceivedBuffer(false, false);

			if (lines.Count < 2) {
				// target has not returned enough data
				return false;
			}

			// the last line gives us what we want
			var sLine = lines[lines.Count - 2];

			// Get the size of the PST file; we are currently
			// assuming that it is much greater than any PPF.  
			long PST_Size = System.Convert.ToInt64(sLine.Substring(0, sLine.IndexOf(' ')));

			// The amount of space needed by the download area is the sum       
			// of these two numbers.

			long maxSize = Convert.ToInt64(ProfetFile.Instance.Ecu.MaxPST.Split(' ')[0]);
			// Only the first space-separated token counts, so a value such as "1000 kB" yields
			// 1000.
			long freeSpace = Convert.ToInt64(ProfetFile.Instance.Ecu.FreeSpace.Split(' ')[0]);

			return maxSize + freeSpace < PST_Size;
		}
		#endregion Connect/disconnect


		#region Transfers
		internal void CleanupFiles()
		{
			// target always flashes via this file
			if (!mFtp.ChangeDirectory(IOOperation.GetDirectoryName(ProfetFile.Instance.Telnet.Flashing.DownloadDir))) {
				throw new Exception("Change to download directory failed.");
			}
			// Clears the download directory on the target so no stale blocks are flashed.
			mFtp.ClearDirectory();
		}


		/// <summary>
		/// Only the first memory block with a matching name is used; the gpst file is always
		/// appended last, even when no block matches.
		/// </summary>
		internal void BuildFileList(string controller, UnpackPST pst, TransferList files)
		{
			// add all firmware blocks of interest
			foreach (var block in mGpst.MemoryBlocks) {
				if (block.name == controller) {
					foreach (var area in block.MemoryAreas) {
						files.Add(new TransferSet(pst.CheckPSTFile(area.bin_path), area.bin_path));
					}
					break;
				}
			}

			// we alway need the gpst file as well
			files.Add(new TransferSet(pst.GpstPath, Path.GetFileName(pst.GpstPath)));
		}


		internal void SendFileToTarget(TransferList transferFiles)
		{
			RunPreDownload();

			string prevDir = Environment.CurrentDirectory;
			string ftpHome = mFtp.CurrentDirectory;

			try {
				foreach (var f in transferFiles) {
					// The working directory is switched so PutFile can take a bare file name; it
					// is restored in the finally block below.
					Environment.CurrentDirectory = IOOperation.GetDirectoryName(f.mSource);

					string ftpDest = IOOperation.GetDirectoryName(Path.Combine(ftpHome, f.mDestination));

					// A failed CreatePath is only logged; the following ChangeDirectory or PutFile
					// then reports the failure.
					if (!mFtp.CreatePath(ftpDest)) {
						RcLogger.ErrorFormat("FTP Error: CreatePath failed. FTP path to create: {0}", ftpDest);
					}

					// may already be there;
					if (!mFtp.CurrentDirectory.Equals(ftpDest, StringComparison.OrdinalIgnoreCase)) {
						if (!mFtp.ChangeDirectory(ftpDest)) {
							throw new Exception("Change Directory to " + ftpDest + " failed.");
						}
					}

					if (!mFtp.PutFile(Path.GetFileName(f.mSource), Path.GetFileName(f.mDestination))) {
						throw new Exception("Copying file " + Path.GetFileName(f.mSource) + " to device failed.");
					}
					// Each destination is resolved against ftpHome, so every iteration must start
					// back there.
					if (!mFtp.ChangeDirectory(ftpHome)) {
						throw new Exception("Change Directory to " + ftpHome + " failed.");
					}
				}
			}
			finally {
				// Restoring is skipped if the old directory no longer exists, since setting it
				// would throw.
				if (Directory.Exists(prevDir)) {
					Environment.CurrentDirectory = prevDir;
				}
			}

			// Post-download actions run only if every file was sent; an exception skips them.
			RunPostDownload();
		}
		#endregion Transfers


		#region Flash
		/// <summary>
		/// Builds Prefix + DownloadDir + " " + sections joined by Delimiter; e.g. sections "a","b"
		/// for controller "C" give "C" + ControllerPrefix + "a", Delimiter, "C" + ControllerPrefix
		/// + "b".
		/// </summary>
		private void FlashController(string controller, string[] sections)
		{
			bool needComma = false;

			string expanded = ProfetFile.Instance.Telnet.Flashing.Prefix + ProfetFile.Instance.Telnet.Flashing.DownloadDir + @" ";

			foreach (string s in sections) {
				if (needComma) {
					expanded += ProfetFile.Instance.Telnet.Flashing.Delimiter;
				}

				expanded += controller + ProfetFile.Instance.Telnet.Flashing.ControllerPrefix + s;
				needComma = true;
			}

			mTelnet.SendAndWait(expanded, @"\>");

			// Pre-fgo actions must run between selecting sections and the FlashGo command.
			RunPreFgo();

			mTelnet.SendAndWait(ProfetFile.Instance.Telnet.Flashing.FlashGo, @"\>");
		}
		
		internal void FlashControllerAllSections(string controller)
		{
			string[] controller_sections = GetControllerSections(controller);
			
			// GetControllerSections never returns null, so an unknown controller still sends a
			// command with no sections.
			if (controller_sections != null) {
				FlashController(controller, controller_sections);
			}
		}

		internal string[] GetAllControllers()
		{
			var controllers = new List<string>();

			foreach (var c in mGpst.Info.Project.Controller_info.Controllers) {
				controllers.Add(c.name);
			}

			return controllers.ToArray();
		}

		private string[] GetControllerSections(string controller)
		{
			var sections = new List<string>();

			foreach (var block in mGpst.MemoryBlocks) {
				if (block.name == controller) {
					foreach (var area in block.MemoryAreas) {
						sections.Add(area.type);
					}
					break;
				}
			}

			return sections.ToArray();
		}
		#endregion Flash


		#region flash result
		internal delegate void OnProgress(int status);

		/// <summary>
		/// Waits for the controller name to appear in the reply; -1000 marks a reply the regex did
		/// not match.
		/// </summary>
		internal int FlashStatus(string controller)
		{
			string sResult = mTelnet.SendAndWait(ProfetFile.Instance.Telnet.Flashing.ReceiveControllerStatus, controller);

			var m = mStatusRgx.Match(sResult);
			mLastStatusValue = m.Success ? Int32.Parse(m.Groups[1].Value) : -1000;

			return mLastStatusValue;
		}


		internal void WaitForFlash(string controller, OnProgress progress)
		{
			int lastStatus = -1;

			int status;
			int delay = ProfetFile.Instance.Telnet.Flashing.GetStatusInterval;
			// Loops until exactly 100; each non-final poll sleeps GetStatusInterval milliseconds
			// before the status is checked.
			while ((status = FlashStatus(controller)) != 100) {

				Thread.Sleep(delay);

				if (status == -1000) {
					throw new ApplicationException(@"ECU failed to initiate program process (empty status result).");
				}
				if (status == -1) {
					throw new ApplicationException(@"ECU rejected program request (status result -1). Perhaps an incompatible PST file was selected?");
				}

				if (status < 0 || status > 100) {
					throw new ApplicationException(@"ECU returned unexpected status " + status + @".");
				}

				// Progress is reported only on change, so repeated polls of the same percentage
				// stay quiet.
				if (status != lastStatus) {
					progress(status);
				}

				lastStatus = status;
			}

			// Post-flash actions run only after status 100; any thrown status skips them.
			FinishFlash();
		}


		internal void FinishFlash()
		{
			RunPostFlash();
		}
		#endregion flash result


		#region PreVerify
		private void RunPreDownload()
		{
			foreach (var act in ProfetFile.Instance.Telnet.EcuPreparation.Pre_Download) {
				mTelnet.SendAndWait(act.Action, @"\>");
			}
		}


		private void RunPreFgo()
		{
			foreach (var act in ProfetFile.Instance.Telnet.EcuPreparation.Pre_fgo) {
				mTelnet.SendAndWait(act.Action, @"\>");
			}
		}


		private void RunPostDownload()
		{
			foreach (var act in ProfetFile.Instance.Telnet.EcuPreparation.Post_Download) {
				mTelnet.SendAndWait(act.Action, @"\>");
			}
		}


		private void RunPostFlash()
		{
			foreach (var act in ProfetFile.Instance.Telnet.EcuPreparation.Post_Flash) {
				mTelnet.SendAndWait(act.Action, @"\>");
			}
		}


		internal bool TelnetReset()
		{
			// True only when a prompt reply arrived; the reset itself is not verified.
			return !String.IsNullOrEmpty(mTelnet.SendAndWait("reset", @"\>"));
		}
		#endregion PreVerify




		#region Helper containers
		internal sealed class TransferList : List<TransferSet>
		{ }
		internal struct TransferSet
		{
			internal string mSource;
			internal string mDestination;

			internal TransferSet(string source, string destination)
			{
				mSource = source;
				mDestination = destination;
			}
		}
		#endregion Helper containers		
	}


	// PP-M2B specific implementation
	// PP-M2B needs the IP address of the device, needs an explicit check if there is enough space on the device for the transfer and 
	// it must be executed simultaneously and synchronous per device.
	// The single transfers are therefore processed explicitly.
	internal sealed class FTPCommPPM2 : FTPComm
	{
		#region Members
		private readonly FlashingNode mFlashingNode;
		#endregion Members

		#region Construction
		/// <summary>
		/// The device description's host IP is used only when no explicit IP is given; a null
		/// devDesc leaves the explicit value.
		/// </summary>
		internal FTPCommPPM2(IXDALIN_ECU_FLASH_CONTROL_FILE gpst, MS6DeviceDescription devDesc, FlashingNode flashingNode, string explicitIP) :
			base(gpst, explicitIP)
		{
			mFlashingNode = flashingNode;

			if (String.IsNullOrEmpty(mExplicitIP)) {
				mExplicitIP = devDesc?.HostIP;
			}
		}

		#endregion Construction

		#region Methods
		/// <summary>
		/// Same check as the base, but the limits come from the flashing node instead of the global
		/// ECU settings.
		/// </summary>
		internal override bool CheckFreeSpace()
		{
			// Both actions must be checked; for instance PPM needs the 'df' before it will obey any other commands.
			if (String.IsNullOrEmpty(mTelnet.SendAndWait("df", "\\>"))) {
				// target might not be responding
				return false;
			}

			var lines = mTelnet.GetReceivedBuffer(false, false);

			if (lines.Count < 2) {
				// target has not returned enough data
				return false;
			}

			// the last line gives us what we want
			var sLine = lines[lines.Count - 2];

			// Get the size of the PST file; we are currently
			// assuming that it is much greater than any PPF.  
			long PST_Size = System.Convert.ToInt64(sLine.Substring(0, sLine.IndexOf(' ')));

			// The amount of space needed by the download area is the sum       
			// of these two numbers.

			long maxSize = Convert.ToInt64(mFlashingNode.MaxPST.Split(' ')[0]);
			long freeSpace = Convert.ToInt64(mFlashingNode.FreeSpace.Split(' ')[0]);

			return maxSize + freeSpace < PST_Size;
		}


		public FlashingNode FlashingNode => mFlashingNode;

		public bool ExecuteFlash()
		{
			return FlashingNode.Execute();
		}
		#endregion Methods
	}
}
