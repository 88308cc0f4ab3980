/*
 * Compares a measuring device's clock with the PC clock and, if they differ by more than a minute
 * or the device clock is unset, sets the device to the PC's local time. The device's wall time is
 * read in the time zone named in a text file on the device's remote file system; when that file is
 * missing or invalid, the PC zone is assumed and written back. The ClockSyncMode setting decides
 * whether to skip, sync automatically, or ask the user through a Yes/No dialog whose "never ask
 * again" box stores the answer as the new mode. A static flag shared by all instances keeps a
 * second dialog from opening while one is shown. SyncAllConnectedDevices runs the check once per
 * device in the box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.GuiLayer;
using RemoteFileConfiguration = RaceCon.Core.RemoteFileConfiguration;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Handles automatic clock synchronization between PC and a measuring device.
    /// Reads/writes a time zone file from/to the device's RemoteFileService.
    /// </summary>
    public sealed class DeviceClockSyncService
    {
        /// <summary>
        /// Passed to RcLogger as the category for every log call in this class.
        /// </summary>
        private static readonly Type logger = typeof(DeviceClockSyncService);

        /// <summary>
        /// Name of the file on the device that holds one time zone id string, with nothing else in
        /// it.
        /// </summary>
        private const string DeviceTimeFileName = "timezone.txt";
        /// <summary>
        /// Used only to format times shown in the dialog text.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// The test is strictly greater-than, so a deviation of exactly 60 seconds still counts as
        /// in sync.
        /// </summary>
        private const double MaxDeviationSeconds = 60.0;

        private readonly Device mDevice;
        /// <summary>
        /// Static, so it is shared across all devices. It is set and cleared in try/finally around
        /// the dialog, so an exception from the dialog cannot leave it stuck on.
        /// </summary>
        private static volatile bool _isDialogOpen;

        /// <summary>
        /// Creates a new clock sync service for the given device.
        /// </summary>
        public DeviceClockSyncService(Device device)
        {
            mDevice = device;
        }

        /// <summary>
        /// Checks the device clock against the PC clock and synchronizes if they deviate
        /// by more than <see cref="MaxDeviationSeconds"/>.
        /// </summary>
        public void CheckAndSyncDeviceTime()
        {
            // Relies on the enum order: any state ranked below Connected is skipped without
            // logging.
            if (mDevice.ConnectionState < ConnectionState.Connected)
                return;

            // The `as` cast gives null for any controller that is not a measuring controller,
            // which is then logged and skipped.
            DeviceLayer.MeasuringDeviceController measController = mDevice.GetDeviceController() as DeviceLayer.MeasuringDeviceController;
            if (measController == null)
            {
                RcLogger.Warn(logger, mDevice.Name + ": Device controller not available for reading device time.");
                return;
            }

            if (!measController.SetDateTimeAvailable)
            {
                RcLogger.Warn(logger, mDevice.Name + ": Set date time is not available for the device.");
                return;
            }

            DateTime deviceTime = measController.getDateTime();
            // The code treats DateTime.MinValue from the controller as an unset clock. In that
            // case no deviation is computed and a sync is always offered.
            bool deviceTimeInvalid = deviceTime == DateTime.MinValue;
            // Null covers every failure in the read: no service, no connection, no file, empty
            // content, an unknown id or an exception.
            string deviceTimeZoneId = ReadDeviceTimeZoneFromFile();
            string pcTimeZoneId = TimeZoneInfo.Local.Id;
            bool timeZoneFileMissing = deviceTimeZoneId == null;

            string syncTimeZoneId = deviceTimeZoneId ?? pcTimeZoneId;
            double deviationSeconds = 0;
            bool backWardsSyncNeeded = false;

            if (!deviceTimeInvalid)
            {
                TimeZoneInfo deviceTimeZone = TimeZoneInfo.FindSystemTimeZoneById(syncTimeZoneId);
                // Turns the device's wall time into UTC using that zone's offset at that moment.
                // Example: device shows 12:00:00 in a +1h zone, giving 11:00:00 UTC. If UtcNow is
                // 11:01:30, the deviation is 90 s, which is over 60, so a sync is needed.
                DateTime deviceTimeUtc = deviceTime - deviceTimeZone.GetUtcOffset(deviceTime);
                // Math.Abs makes a device running ahead and one running behind count the same.
                deviationSeconds = Math.Abs((DateTime.UtcNow - deviceTimeUtc).TotalSeconds);
                backWardsSyncNeeded = deviationSeconds > MaxDeviationSeconds;
            }

            // Never mode only reports and returns. For an invalid clock the deviation stays 0, so
            // the message shows 0s.
            if (RcSettings.Default.ClockSyncMode == ClockSyncMode.Never)
            {
                if (deviceTimeInvalid || backWardsSyncNeeded)
                    MessageModel.AddLogMessage(LogLevel.Message, string.Format("Device clock deviates by {0:F0}s from PC clock. Syncronization skipped because of a user option which can be changed in Options/Communications.", deviationSeconds), mDevice, false);
                else
                    MessageModel.AddLogMessage(LogLevel.Message, "Device clock is in sync with PC clock.", mDevice, false);
                return;
            }

            if (!deviceTimeInvalid && !backWardsSyncNeeded)
            {
                MessageModel.AddLogMessage(LogLevel.Message, "Device clock is in sync with PC clock.", mDevice, false);
                return;
            }

            // Runs before any approval, so a missing zone file is written even if the user later
            // answers No.
            if (timeZoneFileMissing)
            {
                RcLogger.Info(logger, mDevice.Name + ": Device time zone file missing or invalid. Assuming time zone matches PC: " + pcTimeZoneId);
                WriteDeviceTimeZone(pcTimeZoneId);
            }

            if (deviceTimeInvalid)
            {
                RcLogger.Info(logger, mDevice.Name + ": Device clock is invalid. Forcing time sync.");
            }
            else
            {
                RcLogger.Info(logger, string.Format("{0}: Device clock deviates by {1:F0}s from PC time.", mDevice.Name, deviationSeconds));
            }

            bool syncApproved;

            if (RcSettings.Default.ClockSyncMode == ClockSyncMode.Always)
            {
                syncApproved = true;
            }
            else
            {
                // A check that arrives while a dialog is already up returns without syncing.
                // Nothing here retries it later.
                if (_isDialogOpen)
                {
                    RcLogger.Info(logger, mDevice.Name + ": Time sync dialog already open, skipping.");
                    return;
                }
                _isDialogOpen = true;
                try
                {
                    // The invalid-clock text shows only the PC time. The other text shows device
                    // time, PC time and the deviation in whole seconds.
                    string dialogContent = deviceTimeInvalid
                        ? string.Format(App.Properties.Resources.strDeviceTimeSyncInvalidContent, DateTime.Now.ToString(DateTimeFormat))
                        : string.Format(App.Properties.Resources.strDeviceTimeSyncContent, deviceTime.ToString(DateTimeFormat), DateTime.Now.ToString(DateTimeFormat), deviationSeconds.ToString("F0"));
                    string verificationText = App.Properties.Resources.strDeviceTimeSyncNeverAskAgain;

                    DialogResult result = TaskDialog.MessageBox(
                        TaskDialog.MainFormHandle,
                        mDevice.Name ?? "",
                        App.Properties.Resources.strDeviceTimeSyncTitle,
                        dialogContent,
                        string.Empty,
                        string.Empty,
                        verificationText,
                        TaskDialogButtons.YesNo,
                        SysIcons.Warning,
                        SysIcons.Information,
                        false,
                        false);

                    // Any result other than Yes, including closing the dialog, counts as declined.
                    syncApproved = (result == DialogResult.Yes);

                    // Ticking "never ask again" stores the choice that was made: Yes turns on
                    // Always and No turns on Never.
                    if (TaskDialog.VerificationChecked)
                        RcSettings.Default.ClockSyncMode = syncApproved ? ClockSyncMode.Always : ClockSyncMode.Never;
                }
                finally
                {
                    _isDialogOpen = false;
                }
            }

            if (syncApproved)
            {
                // When the file was missing it was already written above. So an approved sync
                // writes the PC zone exactly once, and from then on the zone file matches the
                // local time set next.
                if (!timeZoneFileMissing)
                    WriteDeviceTimeZone(pcTimeZoneId);

                // The device receives PC local time, not UTC, which is consistent with the device
                // zone now being the PC zone.
                DateTime now = DateTime.Now;
                measController.setDateTime(now);
                MessageModel.AddLogMessage(LogLevel.Message, "Device clock synchronized.", mDevice, false);
            }
        }

        /// <summary>
        /// Synchronizes all connected devices in the box.
        /// </summary>
        public static void SyncAllConnectedDevices()
        {
            // Without a loaded box there are no devices to check.
            if (BoxElement.mBox == null)
                return;

            // Devices are checked one after another, and each one may show its own dialog.
            foreach (Device device in BoxElement.mBox.getBoxElementList<Device>())
            {
                DeviceClockSyncService svc = new DeviceClockSyncService(device);
                svc.CheckAndSyncDeviceTime();
            }
        }

        /// <summary>
        /// Reads the device time zone file from the device file system.
        /// </summary>
        public string ReadDeviceTimeZoneFromFile()
        {
            RemoteFileConfiguration.IRemoteFileService service = mDevice.RemoteFileService;
            if (service == null)
            {
                RcLogger.Warn(logger, mDevice.Name + ": RemoteFileService not available, cannot read device time file.");
                return null;
            }

            Result<RemoteFileConfiguration.IRemoteFileService.Connection, string> connectionResult = service.Connect();
            if (!connectionResult.IsSuccess)
            {
                RcLogger.Warn(logger, mDevice.Name + ": Failed to connect to RemoteFileService: " + connectionResult.ForceError());
                return null;
            }

            // The temp path is given a .txt extension. It is deleted in finally on every exit
            // path, including the early returns.
            string localFile = Path.ChangeExtension(ApplicationPaths.GetTemporaryFile(), "txt");
            try
            {
                // Disposing the connection at the end of the using block closes it before the temp
                // file is deleted.
                using (RemoteFileConfiguration.IRemoteFileService.Connection connection = connectionResult.Force())
                {
                    if (!connection.GetFile(DeviceTimeFileName, localFile))
                        return null;

                    // Trim strips whitespace such as a trailing newline, so an id saved with a
                    // line ending still matches.
                    string content = File.ReadAllText(localFile).Trim();
                    if (string.IsNullOrEmpty(content))
                        return null;
                    try
                    {
                        // The lookup only validates the id, and its result is discarded.
                        // Exceptions other than TimeZoneNotFoundException fall to the outer catch
                        // and also give null.
                        TimeZoneInfo.FindSystemTimeZoneById(content);
                        return content;
                    }
                    catch (TimeZoneNotFoundException)
                    {
                        RcLogger.Warn(logger, mDevice.Name + ": Stored timezone ID is not valid: '" + content + "'");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(logger, mDevice.Name + ": Error reading device time file", ex);
                return null;
            }
            finally
            {
                IOOperation.SaveFileDelete(localFile, 3);
            }
        }

        /// <summary>
        /// Writes the device time zone file to the device file system.
        /// </summary>
        public bool WriteDeviceTimeZone(string timeZoneId)
        {
            // Returns true only after a successful upload. Every failure path logs and returns
            // false.
            RemoteFileConfiguration.IRemoteFileService service = mDevice.RemoteFileService;
            if (service == null)
            {
                RcLogger.Warn(logger, mDevice.Name + ": RemoteFileService not available, cannot write device time file.");
                return false;
            }

            Result<RemoteFileConfiguration.IRemoteFileService.Connection, string> connectionResult = service.Connect();
            if (!connectionResult.IsSuccess)
            {
                RcLogger.Warn(logger, mDevice.Name + ": Failed to connect to RemoteFileService: " + connectionResult.ForceError());
                return false;
            }

            string localFile = Path.ChangeExtension(ApplicationPaths.GetTemporaryFile(), "txt");
            try
            {
                // The id is written as-is with no trailing newline, which is the form the reader
                // accepts after trimming.
                File.WriteAllText(localFile, timeZoneId);
                using (RemoteFileConfiguration.IRemoteFileService.Connection connection = connectionResult.Force())
                {
                    if (!connection.PutFile(localFile, DeviceTimeFileName, 0))
                    {
                        RcLogger.Error(logger, mDevice.Name + ": Failed to upload device time offset file.");
                        return false;
                    }

                    RcLogger.Info(logger, mDevice.Name + ": Device time zone file written: " + timeZoneId);
                    return true;
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(logger, mDevice.Name + ": Error writing device time file", ex);
                return false;
            }
            finally
            {
                IOOperation.SaveFileDelete(localFile, 3);
            }
        }
    }
}
