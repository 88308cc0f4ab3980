/*
 * Flashes ECU firmware from a PST archive and checks archives before they are flashed. runFlash
 * copies the archive to a temporary file and unpacks it. It then reads the device description and
 * the flash control file, picks one of three flash processes, connects it and runs it. Status,
 * progress, cancellation and errors all reach the GUI through the Events event as FlashEventArgs,
 * raised by SendState, SendProgress and SendError, which the flash processes call back into. The
 * static CheckArchive overloads check the file's encryption against the license before running
 * device-specific validation.
 */
using RaceCon.Common;
using static RaceCon.Common.PROFET;
using RaceCon.ConfigurationPostProcessing;
using RaceCon.Core;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace RaceCon.DeviceLayer.FlashEcu
{
    public sealed class FlashFirmware : FlashFirmwareBase
    {
        private readonly string mEcuType;
        private readonly string PstFile;

        private const string ExceptionStr = "Caught exception";
        /// <summary>
        /// Holds the last status raised by SendState, so that SendProgress events keep reporting
        /// the current phase.
        /// </summary>
        private StatusId mState;
        private readonly string IpAddress;
        /// <summary>
        /// Connects to an ECU's remote shell and reads its id. The ECU name is looked up in the
        /// PROFET file's name-to-IP map, and a non-empty explicitIP overrides the mapped address.
        /// Returns null when the connection fails or when anything throws, including the lookup.
        /// The using block disposes the connection after the read.
        /// </summary>
        public static string getEcuId(string ecu, string explicitIP)
        {
            try
            {
                var ecuPostFix = Common.ProfetFile.Instance.NameToECUIPMap[ecu];
                var serviceIpAddress = string.IsNullOrEmpty(explicitIP) ? ecuPostFix.IPAddress : explicitIP;
                var service = ecuPostFix.MakeRemoteShellService(serviceIpAddress);
                var serviceConnectionResult = service.Connect();
                if (!serviceConnectionResult.IsSuccess)
                {
                    return null;
                }
                using(var serviceConnection = serviceConnectionResult.Force())
                {
                    return serviceConnection.GetEcuId();
                }
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Holds the process built by the latest runFlash. ExecuteShellReset reaches the remote
        /// shell through it, and Dispose releases it.
        /// </summary>
        internal IFlashProcess FlashProcess { get; private set; }


        public FlashFirmware(string ecuType, string pstFile, string ipAddress)
        {
            RcLogger.Debug(this, "new instance created");
            mEcuType = ecuType;
            PstFile = pstFile;
            IpAddress = ipAddress;
        }

        public override event EventHandler<FlashEventArgs> Events;
        public override event EventHandler<RemoteShellEventArgs> RemoteShellRawMessageReceived;

        protected override void runFlash()
        {
            // The archive is unpacked from a temporary copy rather than from PstFile itself.
            var pstTempPath = System.IO.Path.GetTempFileName();
            IOOperation.SaveFileCopy(PstFile, pstTempPath, true, 3);

            // If a handler sets Cancel, the run stops here before anything is read.
            if (!SendState(StatusId.LOADING_CONFIG)) return;

            FlashingRoot.FlashingNode flashingConfig = null;
            MS6DeviceDescription deviceDescription = null;
            RcLogger.Debug(this, "loading PST file " + PstFile);
            UnpackPST unpack;

            IXDALIN_ECU_FLASH_CONTROL_FILE ecxConfigs = null;

            try
            {
                unpack = new UnpackPST(pstTempPath);
                unpack.DoUnpack();

                // Both files are optional. Without a device description, flashingConfig and
                // deviceDescription stay null, which later selects the FTP/Telnet path with
                // FlashProcessPPM1. Without the GPST file, ecxConfigs stays null.
                if (System.IO.File.Exists(unpack.DeviceDescriptionPath))
                {
                    flashingConfig = FlashingRoot.Deserialize(unpack.DeviceDescriptionPath);
                    deviceDescription = MS6DeviceDescription.deserialize(unpack.DeviceDescriptionPath);
                }
                if (System.IO.File.Exists(unpack.GpstPath))
                {
                    ecxConfigs = IXDALIN_ECU_FLASH_CONTROL_FILE.deserialize(unpack.GpstPath);
                }
            }
            catch (Exception e)
            {
                // Any failure while unpacking or deserializing ends the run with an error event,
                // and no flash process is created.
                RcLogger.Error(this, ExceptionStr, e);
                SendError(App.Properties.Resources.strErrorPstTitle, App.Properties.Resources.strErrorReadPst, e.Message);
                return;
            }

            if (!SendState(StatusId.LOADING_CONFIG)) return;

            SendState(StatusId.CONNECTING_TO_ECU);
            RcLogger.Debug(this, "connecting to " + mEcuType);

            // Releases a process left over from an earlier run before the property is replaced.
            FlashProcess?.Dispose();

            // This is false when the description or its logger is missing, because a null compared
            // with Ssh is not equal.
            var isppm4 = deviceDescription?.getLogger()?.RemoteShell == MS6DeviceDescription.RemoteShellType.Ssh;
            if (isppm4)
            {
                var dataService = new Core.RemoteFileConfiguration.SftpRemoteFileService(IpAddress);

                var shellService = new SshRemoteShellService(IpAddress);
                // The += copies the event's invocation list as it is at this moment, so only
                // handlers attached before the run are forwarded shell output.
                shellService.RawMessageReceived += RemoteShellRawMessageReceived;

                FlashProcess = new FlashProcessPPM4(this, unpack, dataService, shellService, flashingConfig);
            }
            else
            {
                var dataService = new FTPApiSocket(IpAddress);

                var shellService = new TelnetClient(IpAddress);
                shellService.RawMessageReceived += RemoteShellRawMessageReceived;

                // A flashing config from the device description selects PPM2. Without one, PPM1
                // works from the unpacked archive and the GPST configs alone.
                if (flashingConfig != null)
                {
                    FlashProcess = new FlashProcessPPM2(this, unpack, mEcuType, ecxConfigs, flashingConfig, dataService,
                        shellService);
                }
                else
                {
                    FlashProcess = new FlashProcessPPM1(this, unpack, mEcuType, ecxConfigs, dataService, shellService);
                }
            }

            // A connection failure is reported with the ECU type in the title and ends the run
            // without calling Run.
            try
            {
                FlashProcess.Connect();
            }
            catch (System.Exception ex)
            {
                SendError(string.Format(App.Properties.Resources.strFlashErrorConnecting, mEcuType), 
                    App.Properties.Resources.strFlashErrorConnectingDesc, ex.Message);
                return;
            }
            // Run sits outside the try, so any exception it throws leaves runFlash on the
            // background task.
            FlashProcess.Run();
        }

        /// <summary>
        /// Throws until a flash process exists with an open remote shell connection, and otherwise
        /// returns the result of the connection's Reset.
        /// </summary>
        public override bool ExecuteShellReset()
        {
            var connection = FlashProcess?.RemoteShellServiceConnection;
            if (connection == null)
            {
                throw new System.Exception("Remote shell connection not established.");
            }

            return connection.Reset();
        }

        /// <summary>
        /// Records the status and raises it with the given progress. Returns false when a handler
        /// set Cancel, so callers stop on false.
        /// </summary>
        internal bool SendState(StatusId status, int progress = 0)
        {
            mState = status;
            var eventArgs = new FlashEventArgs(status, progress);
            Events?.Invoke(this, eventArgs);
            return !eventArgs.Cancel;
        }

        internal void SendError(string title, string message, string details)
        {
            Events?.Invoke(this, new FlashEventArgs(title, message, details));
        }

        internal void SendProgress(int value)
        {
            Events?.Invoke(this, new FlashEventArgs(mState, value));
        }

        // The names the flashing sequence nodes use.
        internal bool SendStatusAndCheckCancel(StatusId status) => !SendState(status);

        /// <summary>
        /// Announces the start of flashing as progress 0 under the current status.
        /// </summary>
        internal void SendBeginFlash() => SendProgress(0);

        /// <summary>
        /// Unlike SendError, this also writes the error to the log.
        /// </summary>
        internal void SendAndLogError(string title, string message, string details)
        {
            RcLogger.Error(this, $"{title}: {message} {details}");
            SendError(title, message, details);
        }


        /// <summary>
        /// Carries either a status update with a progress value or an error. The Cancel flag
        /// inherited from CancelEventArgs lets a handler abort the run through SendState's return
        /// value.
        /// </summary>
        public sealed class FlashEventArgs : CancelEventArgs
        {
            public readonly string ErrorTitle;
            public readonly string ErrorMessage;
            public readonly string ErrorDetails;
            public readonly StatusId Status;
            public readonly int Progress;


            /// <summary>
            /// Also true for every error event, because the error constructor sets FINISHED.
            /// </summary>
            public bool Finished => Status == StatusId.FINISHED;


            /// <summary>
            /// Depends on ErrorTitle only; status events leave it null, so they never count as
            /// errors.
            /// </summary>
            public bool Error => !string.IsNullOrEmpty(ErrorTitle);


            public FlashEventArgs(StatusId status, int progress = 0)
            {
                Status = status;
                Progress = progress;
            }


            public FlashEventArgs(string title, string message, string details)
            {
                Status = StatusId.FINISHED;
                ErrorTitle = title;
                ErrorMessage = message;
                ErrorDetails = details;
            }
        }


        /// <summary>
        /// EnumDesc.GetDescription returns these Description texts, which FlashFirmwareRauc sends
        /// as log messages.
        /// </summary>
        public enum StatusId
        {
            [Description("Loading config")] 
            LOADING_CONFIG,

            [Description("Connecting...")] 
            CONNECTING_TO_ECU,

            [Description("Downloading content...")]
            DOWNLOADING_PST_CONTENT,

            [Description("Flashing")] 
            FLASHING_ECU_CONTROLLERS,

            [Description("Cleaning up...")] 
            CLEANING_UP,

            [Description("Finished...")] 
            FINISHED
        }

        /// <summary>
        /// Nulls the property after disposing, so ExecuteShellReset then throws instead of reaching
        /// a released process, and a second Dispose does nothing.
        /// </summary>
        public override void Dispose()
        {
            FlashProcess?.Dispose();
            FlashProcess = null;
        }

        /// <summary>
        /// Checks an archive for an existing device. Allowed file types come from the device's
        /// rules override controller. License checks run first, and the device's own validation
        /// runs only when they pass.
        /// </summary>
        public static CheckArchiveResult CheckArchive(Device device, string filename)
        {
            var pstvRulesOverrideController = new PSTVRulesOverrideController(device);
            var fileUsage = pstvRulesOverrideController.FileUsageWithOverride;
            var licenseCheckResult = PerformLicenseChecks(filename, fileUsage);
            if(licenseCheckResult is not CheckArchiveResult.Success)
            {
                return licenseCheckResult;
            }

            var archiveCheckResult = device.ValidateProgramArchive(null, filename, true);
            if (!archiveCheckResult.IsValid)
            {
                return new CheckArchiveResult.ValidationError(archiveCheckResult.Message);
            }

            return new CheckArchiveResult.Success();
        }

        /// <summary>
        /// Callers tell success apart by the subtype (is Success). IsValid and Message hold the
        /// same outcome for code that does not match on type.
        /// </summary>
        public record CheckArchiveResult(bool IsValid, string Message)
        {
            public record Success() : CheckArchiveResult(true, App.Properties.Resources.strValidationValid);
            
            public record ValidationError(string Message) : CheckArchiveResult(false, Message);

            public record LicensingError(string Message) : CheckArchiveResult(false, Message);
        }
        
        /// <summary>
        /// Checks an archive for an ECU type chosen by the user, using a temporary device instance
        /// of that type. The order is: create the instance, check the type's license issue (skipped
        /// under a master license), check the file's encryption licensing, validate the archive,
        /// then apply an IP lock.
        /// </summary>
        public static CheckArchiveResult CheckArchive(ProfetEcu selectedType, string filename)
        {
            var ProgramArchiveLicense =
                Model.Devices.PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(selectedType.Type);
            var fileUsage = LicenseVerifier.computeAllowedDataFileTypes(ProgramArchiveLicense);

            // Activator builds the instance through the type's parameterless constructor. A type
            // that is not a Device gives null and a validation error.
            var deviceInstance = Activator.CreateInstance(selectedType.Type) as Device;
            if (deviceInstance == null)
            {
                return new CheckArchiveResult.ValidationError(App.Properties.Resources.strUnableToCreateDeviceInstance);
            }

            if (!LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                System.Exception licenseException = deviceInstance.LicenseIssueException;
                if (licenseException != null)
                {
                    return new CheckArchiveResult.LicensingError(licenseException.Message);
                }
            }

            var licenseCheckResult = PerformLicenseChecks(filename, fileUsage);
            if(licenseCheckResult is not CheckArchiveResult.Success)
            {
                return licenseCheckResult;
            }

            var archiveCheckResult = deviceInstance.ValidateProgramArchive(null, filename, false);

            if (!archiveCheckResult.IsValid)
            {
                return new CheckArchiveResult.ValidationError(archiveCheckResult.Message);
            }
            string programArchiveIpAddress = archiveCheckResult.DeviceDescription?.HostIP;
            // The IP lock rejects an archive whose HostIP is set and differs from the selected
            // ECU's address. A missing or empty HostIP skips the check.
            if (programArchiveIpAddress != null && !string.IsNullOrEmpty(programArchiveIpAddress) && programArchiveIpAddress != selectedType.IpAddress)
            {
                var invalid_ip = string.Format(App.Properties.Resources.strErrPstLock, selectedType.Name);
                return new CheckArchiveResult.ValidationError(invalid_ip);
            }

            return new CheckArchiveResult.Success();
        }

        /// <summary>
        /// A null or empty filename throws instead of returning a result.
        /// </summary>
        private static CheckArchiveResult PerformLicenseChecks(string filename, FileExtensions fileUsage)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new System.ArgumentNullException(nameof(filename));
            }

            var fileEncrypted = Crypt.Cryptographer.IsEncrypted(filename);
            var rcProgramEncAllowed =
                fileUsage.HasFlag(FileExtensions.PST);
            var rcDataEncAllowed =
                fileUsage.HasFlag(FileExtensions.PRG);
            var profetDataEncAllowed =
                    fileUsage.HasFlag(FileExtensions.A2L);

            // An unencrypted file is refused only when none of PST, PRG and A2L is allowed. For
            // example, a fileUsage holding only PSV rejects a plain file but lets an encrypted one
            // through.
            var unencryptedLicensing = !fileEncrypted && (!rcProgramEncAllowed && !rcDataEncAllowed && !profetDataEncAllowed);
            if (unencryptedLicensing)
            {
                return new CheckArchiveResult.LicensingError(App.Properties.Resources.strLicensePreventUnencryptedFiles);
            }

            var protAllowed =
                fileUsage.HasFlag(FileExtensions.PSV);
            var profetProgramEncAllowed =
                    fileUsage.HasFlag(FileExtensions.PRV);
            var profetDataEncryptedAllowed =
                    fileUsage.HasFlag(FileExtensions.A2V);

            // Likewise, an encrypted file needs at least one of PSV, PRV or A2V to be allowed.
            var encryptedLicensing = fileEncrypted && (!protAllowed && !profetProgramEncAllowed && !profetDataEncryptedAllowed);
            if (encryptedLicensing)
            {
                return new CheckArchiveResult.LicensingError(App.Properties.Resources.strLicensePreventEncryptedFiles);
            }

            return new CheckArchiveResult.Success();
        }
    }
}
