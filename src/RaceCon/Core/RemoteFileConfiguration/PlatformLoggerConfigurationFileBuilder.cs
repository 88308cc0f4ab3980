/*
 * Assembles the list of configuration files uploaded to a platform logger device, appending
 * entries to the caller's shared list in a fixed order. The base builder runs first, then
 * measurement-by-name, data logger, display, time master and lap-trigger race track entries. With
 * onlyForChecksums true, entries are built only so checksums can be computed, and the user-facing
 * steps are skipped: the password-hint dialog, limit warnings, DCP copying, display warnings,
 * image files and the no_check.xml file. Data logger entries are gathered in a local list first,
 * so the PPM4 checksum step can rewrite the first entry before they are appended.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using static RaceCon.Common.PinCfgXmlDefinition;
using Crc32 = Ionic.Crc.CRC32;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using RaceCon.FileWriter;

namespace RaceCon.Core.RemoteFileConfiguration
{
	using Checksum = IConfigurationFileBuilder.Checksum;
	using LocationInfo = IConfigurationFileBuilder.LocationInfo;

	internal class PlatformLoggerConfigurationFileBuilder<T> : PlatformConfigurationFileBuilder<T>
		where T: PlatformLogger
	{
		private const string NoCheckFileName = "no_check.xml";

		public PlatformLoggerConfigurationFileBuilder(T device) : base(device)
		{
		}

		/// <summary>
		/// Each file is stored under a name built from its content, so identical files share one
		/// target. The destination setting is read only when the first file arrives, and a failed
		/// copy is logged as a warning without stopping the loop.
		/// </summary>
		private void CopyDCPToSettingsFolder(IEnumerable<string> dcpFiles)
		{
			string destFolder = null;

			foreach(var srcFile in dcpFiles)
			{
				var crc = Common.Crc32.getChecksumFromFile(srcFile, true);
				var fInfo = new FileInfo(srcFile);
				var fLength = (uint) fInfo.Length;

				// The length fills the upper 32 bits and the CRC the lower 32. For example, length
				// 0x10 and CRC 0xABCD give 100000ABCD.bmsdcp.
				var fKey = (((ulong) fLength) << 32) + crc;

				if(null == destFolder)
					destFolder = RcSettings.Default.DefaultDcpFileLocation;

				var dcpFileTarget = Path.Combine(destFolder, $"{fKey:X}.bmsdcp");
				var copyResult = IOOperation.SaveFileCopy(srcFile, dcpFileTarget, false);
				if(!copyResult.IsSuccess)
				{
					MessageModel.AddLogMessage(LogLevel.Warning, "Could not copy dcp file to destination path " + dcpFileTarget + ": " + copyResult.Message, Device);
				}
			}
		}

		/// <summary>
		/// The partial builders run in this order and all append to the same files list. The method
		/// returns here in checksum mode, so the unchecked file is never generated for
		/// checksum-only runs.
		/// </summary>
		public override void BuildConfig(List<LocationInfo> files, bool onlyForChecksums = true)
		{
			using(SimpleTracer.Push("BuildConfig"))
			{
				base.BuildConfig(files, onlyForChecksums);
				BuildMeasByNameConfiguration(files, onlyForChecksums);
				BuildDataLoggerConfiguration(files, onlyForChecksums);
				BuildDisplayConfiguration(files, onlyForChecksums);
				BuildTimeMasterConfiguration(files, onlyForChecksums);
				BuildLaptriggerRaceTrackConfiguration(files, onlyForChecksums);
				if(onlyForChecksums)
					return;

				var fileNoCheckPath = ApplicationPaths.GetTemporaryFile();
				var errorMessage = new StringBuilder();
				// On failure the error is logged and no_check.xml is left out. Entries already
				// added by the builders above stay in the list.
				if(!UncheckedFileWriter.WriteUncheckedFile(Box.Instance.ProjectName, fileNoCheckPath, errorMessage))
				{
					MessageModel.AddLogMessage(LogLevel.Error, errorMessage.ToString());
					return;
				}

				files.Add(new LocationInfo(fileNoCheckPath, NoCheckFileName, true));
			}
		}

		private void BuildLaptriggerRaceTrackConfiguration(IList<LocationInfo> files, bool onlyForChecksums)
		{
			// This also exits when there is no vehicle or lap trigger, because a null ConfigDevice
			// never equals Device.
			var lapTrigger = Device.getVehicle()?.getDirectBoxElement<LapTrigger>();
			if(lapTrigger?.ConfigDevice != Device)
				return;

			var pre = MeasurementSourceBase.getPrefix(lapTrigger.getEvaluationModule(Device, null));
			if(Device.getA2LCharacteristic(pre + @"GPSTRIG_OVERWRITE") == null)
				return;

			try
			{
				var memStream = lapTrigger.BuildDeviceTracksFile();
				files.Add(new LocationInfo(Checksum.RACETRACKS, "rtracks.xml", onlyForChecksums, memStream));
			}
			catch(Exception ex)
			{
				// Exceptions are logged without adding rtracks.xml, and the rest of the build
				// continues.
				RcLogger.Fatal(logger, $"{Device}: Failed to create {@"rtracks.xml"} file", ex);
			}
		}

		internal void BuildDataLoggerConfiguration(List<LocationInfo> files, bool onlyForChecksums)
		{
			var gLogger = Device.getDirectBoxElement<GroupLogger>();
			if(gLogger == null)
				return;

			using(SimpleTracer.Push("BuildDataLoggerConfiguration"))
			{
				var eDlp = (Common.MS6DeviceDescription.ECU)(Device.ECU as Common.MS6DeviceDescription.DLP);
				// If the ECU is not a DLP or has no logger features, the lifted nullable
				// comparison yields false.
				var dcp40Compat = eDlp?.Features.Logger?.DcpCompat >= Common.MS6DeviceDescription.LOGGER.UseDCPV4;

				var isPreTriggerDevice = Device.IsPreTriggerSupported();

				var recordings = gLogger.getDirectBoxElementList<LoggingContainer>() ?? Enumerable.Empty<LoggingContainer>();
				if(!onlyForChecksums) // check password hint only when building the real configuraion
				{
					// A cancelled password-hint dialog aborts the method, so no data logger or
					// telemetry entries are added.
					if(!CheckPasswordHint(recordings, isPreTriggerDevice))
						return;

					string warningText;
					if(!gLogger.CheckRecordingLimits(out warningText) && !UnitTestDetector.IsRunningFromUnitTest)
						TaskDialog.MessageBox(App.Properties.Resources.strLogLimitsExeeded, warningText, TaskDialogButtons.Ok, SysIcons.Warning);
				}

				var fileFormat = Device.GetLoggerFileFormat();
				var trgCfgIndex = 0;

				var targetFiles = new List<LocationInfo>();

				var platformLogger = (PlatformLogger) Device;

				foreach(var loggingContainer in recordings)
					targetFiles.AddRange(loggingContainer.GetRecordingCfg(platformLogger, onlyForChecksums, fileFormat, dcp40Compat, idx: trgCfgIndex++));

				if(!onlyForChecksums && Device.SupportsDcpFileStorage)
				{
					var dcpFiles = targetFiles.Where(x => x.TargetFile.EndsWith(".dcp")).Select(x => x.SourceFile);
					CopyDCPToSettingsFolder(dcpFiles);
				}

				if(fileFormat == LogCfgFormat.PPM4 && targetFiles.Count > 0)
				{
					// use the first file as XMLDAT01 to end up with a valid configuration and
					// a correct checksum measurement signal
					var chsumCombiner = new Crc32();
					// All is used only to visit every entry, since the lambda always returns true.
					// The CRCs are combined in list order, and the result is stored on the first
					// entry, which is retyped as XMLDAT01. Telemetry entries are added afterwards,
					// so they are not part of this combined CRC.
					targetFiles.All(x =>
					                {
						                chsumCombiner.Combine((int) x.Crc, (int) x.Size);
						                return true;
					                });
					targetFiles[0].Type = Checksum.XMLDAT01;
					targetFiles[0].Crc  = (uint) chsumCombiner.Crc32Result;
				}

				var telemetry = Device.GetTelemetry();
				if(telemetry != null)
					targetFiles.AddRange(telemetry.GetRecordingCfg(platformLogger, onlyForChecksums, fileFormat));

				files.AddRange(targetFiles);
			}
		}

		private bool CheckPasswordHint(IEnumerable<LoggingContainer> recordings, bool preTriggerSupported)
		{
			// Only visible, unprotected containers that have their own password but no hint
			// trigger the dialog. Returns true when none qualify, and otherwise true only if the
			// dialog ends with OK.
			var loggingContainers = recordings.Where(x => !string.IsNullOrEmpty(x.Password) && string.IsNullOrEmpty(x.PasswordHint) && !x.UseM01Password && !x.IsProtected() && x.isObjectVisible());
			if(!loggingContainers.Any())
				return true;

			using(var passwordDlg = new CheckPasswordHintDlg(loggingContainers, preTriggerSupported))
				return DialogResult.OK == passwordDlg.ShowDialog(TaskDialog.MainFormHandle);
		}

		internal void BuildDisplayConfiguration(IList<LocationInfo> files, bool onlyForChecksums = true)
		{
			var displayRecordingGroup = Device.getDirectBoxElement<GroupDisplay>();
			if(displayRecordingGroup == null)
				return;

			RcLogger.Debug(logger, $"> buildDisplayConfiguration {Device}");
			// Serialization runs in both modes, but a failure is reported only when building the
			// real configuration.
			var success = displayRecordingGroup.SerializeTo(files, onlyForChecksums);
			if(onlyForChecksums)
				return;

			if(!success)
				MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strFailedToBuildScript, Device);

			if(displayRecordingGroup.IsMaxDisplayPageCountExceeded())
			{
				MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strMaxCountDisplayPagesExceeded, displayRecordingGroup.GetMaxPages()), Device);
			}


			foreach(var imageFile in displayRecordingGroup.getUsedImageFiles())
			{
				// Each image is uploaded under its bare file name, so images with the same name
				// from different folders end up with the same target name.
				files.Add(new LocationInfo(imageFile, Path.GetFileName(imageFile), true));
			}

			RcLogger.Debug(logger, "< buildDisplayConfiguration");
		}
	}
}
