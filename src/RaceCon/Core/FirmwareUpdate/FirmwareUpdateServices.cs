/*
 * Lets the user choose firmware files for a device in a device-specific flash dialog, then applies
 * the choice under a progress dialog. Run disconnects the device and asks the subclass's
 * ShowFlashDialog for a FlashDialogResult. It passes a non-empty result to
 * SetNewConfigFromFlashWithDialog, then calls the action that Disconnect returned. The applying
 * step is the ResultProcessor given to the base constructor: the KWP and MS25 services build it
 * from their own static methods, while the file-and-shell and XCP services take it from their
 * caller. A separate service shows only a not-implemented message.
 */
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.LicenseRoles;
using KWPFwFlash = RaceCon.DeviceLayer.FlashEcu.KWPFwFlash;

namespace RaceCon.Core.FirmwareUpdate;

internal abstract class DialogBasedFirmwareUpdateService : IFirmwareUpdateService
{
    /// <summary>
    /// Used for disconnecting and for the progress dialog's name, notifier and image; subclasses
    /// keep their own typed copy of the same device.
    /// </summary>
    private readonly Device Device;
    private readonly Action<FlashDialogResult> ResultProcessor;

    protected DialogBasedFirmwareUpdateService(Device Device, Action<FlashDialogResult> ResultProcessor)
    {
        this.Device = Device;
        this.ResultProcessor = ResultProcessor;
    }

    public void Run()
    {
        // Disconnect hands back an action that is invoked only at the end of Run, after the dialog
        // and any applying have finished.
        var disconnectFun = Device.Disconnect();
        var fileName = ShowFlashDialog();
        // An empty program file and description file means the dialog was cancelled or gave no
        // file, and then nothing is applied.
        if (!string.IsNullOrEmpty(fileName.PstFile) || !string.IsNullOrEmpty(fileName.A2lFile))
        {
            SetNewConfigFromFlashWithDialog(fileName);
        }

        disconnectFun();
    }

    private protected abstract FlashDialogResult ShowFlashDialog();

    /// <summary>
    /// The first delegate builds the progress dialog from the device's notifier, and the second
    /// does the work.
    /// </summary>
    public void SetNewConfigFromFlashWithDialog(FlashDialogResult res)
    {
        DialogUtils.RunWithDialog(() =>
            {
                var dlgText = string.Format(Resources.strSettingConfFromDeviceFlashing, Device.Name);
                var progressDialog = new GardeVik.Dialogs.ProgressDialog(
                    Device.ProgressNotifier,
                    dlgText,
                    string.Format(
                        Resources.strConfSettingFromDeviceFlashingInProgress,
                        Device.Name),
                    Resources.strSetNewConfiguration,
                    Device.getImageSmall3D());
                // Once the dialog appears, an update of 0 of 0 carrying the dialog text is pushed
                // through the notifier the dialog was given.
                progressDialog.Shown += (_, _) => Device.ProgressNotifier.NotifyOnProgressUpdate(0, 0, dlgText);
                return progressDialog;
            }, () =>
            {
                try
                {
                    ResultProcessor(res);
                }
                finally
                {
                    // The command stack is cleared whether the processor returns or throws, so no
                    // earlier command remains after the configuration may have been replaced.
                    CmdStack.clear();
                }
            }, TaskDialog.MainFormHandle,
            !Device.ProgressNotifier.HasObservers);
    }
}

internal sealed class FileAndShellUpdateService : DialogBasedFirmwareUpdateService
{
    private readonly Ecu Device;

    public FileAndShellUpdateService(Ecu Device, Action<FlashDialogResult> ResultProcessor) : base(Device,
        ResultProcessor)
    {
        this.Device = Device;
    }

    /// <summary>
    /// On OK only the program file and its two options are copied, and A2lFile stays empty, so
    /// Run's check depends on PstFile alone; on cancel the default result has no file names, and
    /// Run skips applying.
    /// </summary>
    private protected override FlashDialogResult ShowFlashDialog()
    {
        using var dialog = new FlashDlg(Device, false);
        FlashDialogResult result = default;
        if (System.Windows.Forms.DialogResult.OK ==
            dialog.ShowDialog(System.Windows.Forms.Application.OpenForms["MainView"]))
        {
            result.PstFile = dialog.PstFile;
            result.MergeCharacteristics = dialog.MergeCharacteristics;
            result.PreserveDataset = dialog.PreserveDataset;
        }

        return result;
    }
}

internal sealed class NotImplementedDialogUpdateService : IFirmwareUpdateService
{
    private readonly string TypeName;

    public NotImplementedDialogUpdateService(string TypeName)
    {
        this.TypeName = TypeName;
    }

    /// <summary>
    /// The device plays no part here: an information box is shown, titled with the type name given
    /// at construction.
    /// </summary>
    public void Run()
    {
        TaskDialog.MessageBox(TaskDialog.MainFormHandle, TypeName, Resources.strSynchronizeUpdateFirmware,
            "This functionality is not implemented for this device.", TaskDialogButtons.OK, SysIcons.Information, false);
    }
}

internal sealed class KWPFirmwareUpdateService : DialogBasedFirmwareUpdateService
{
    private readonly Ecu Device;
    private readonly KWPFwFlash.EcuType EcuType;

    /// <summary>
    /// Returns false without touching the device when no A2L file was chosen; failures after that
    /// return false once resources have already been freed. The lambda passed to the base discards
    /// the bool.
    /// </summary>
    private static bool ResultProcessor(Ecu device, FlashDialogResult res)
    {
        if (string.IsNullOrEmpty(res.A2lFile))
        {
            return false;
        }

        device.freeResources();

        try
        {
            // Assigning the path may throw; the error is logged against the device, and the memory
            // steps below are skipped.
            device.A2LFile = res.A2lFile;
        }
        catch (Exception ex)
        {
            RcLogger.Error(device, "Failed to change A2L file.", ex);
            return false;
        }

        // A data file is loaded only when one was chosen and the device memory has at least one
        // entry; otherwise memory is rebuilt from the new A2L's memory segments.
        if (!string.IsNullOrEmpty(res.DataFile)
            && device.DeviceMemory.Count > 0)
        {
            var df = FileWriter.DataFileBase.openDataFile(res.DataFile);
            if (df is null)
            {
                MessageModel.AddLogMessage(LogLevel.Error,
                    string.Format(Resources.strFileWrongFormatFailedMsg, res.DataFile), device, false);
                return false;
            }

            // Fills the work, reference and calibration pages from the same file in one call, then
            // reports the device as changed.
            device.DeviceMemory.initializeFromData(device, df, DevicePage.WorkPage | DevicePage.RefPage | DevicePage.CalibPage, (byte)device.MsiType);
            device.changedBoxElementValue(device);
        }
        else
        {
            // The device's data file under the box's expanded files path is deleted before memory
            // is resynchronized.
            var fullDataFileName = device.GetFullDataFileName(((Box)BoxElement.mBox).ExpandedFilesPath);
            IOOperation.SaveFileDelete(fullDataFileName);
            device.DeviceMemory.synchronizeFromMemSegs(device.A2LDataProvider.MemorySegments, (byte)device.MsiType,
                device.IsPPM1());
        }
        return true;
    }

    public KWPFirmwareUpdateService(Ecu Device, KWPFwFlash.EcuType EcuType) : base(Device,
        res => ResultProcessor(Device, res))
    {
        this.Device = Device;
        this.EcuType = EcuType;
    }

    private protected override FlashDialogResult ShowFlashDialog()
    {
        // This dialog fills only the A2L and data file names, so Run's check passes on A2lFile.
        using var dialog = new KWPFlashDlg(Device, EcuType, Device.FileUsage);
        FlashDialogResult result = default;
        if (System.Windows.Forms.DialogResult.OK ==
            dialog.ShowDialog(System.Windows.Forms.Application.OpenForms["MainView"]))
        {
            result.A2lFile = dialog.A2lFile;
            result.DataFile = dialog.DataFile;
        }

        return result;
    }
}

internal sealed class MS25FirmwareUpdateService : DialogBasedFirmwareUpdateService
{
    private readonly EcuArchiveBased Device;

    private static bool ResultProcessor(EcuArchiveBased Device, FlashDialogResult res)
    {
        // When the dataset is to be kept, the last active dataset is saved with a null argument
        // before the archive is replaced.
        if (res.PreserveDataset)
        {
            Device.SaveLastActiveDataset(null);
        }

        // The bool from setProgramArchive is discarded by the lambda passed to the base.
        return Device.setProgramArchive(res.PstFile, string.Empty, res.MergeCharacteristics, false);
    }

    private protected override FlashDialogResult ShowFlashDialog()
    {
        // The dialog gets the controller's FileUsageWithOverride rather than the device's own file
        // usage.
        var pstvController = new PSTVRulesOverrideController(Device);
        using var dlg = new MS25FlashDlg(pstvController.FileUsageWithOverride, true, null);
        return dlg.ShowDialog(TaskDialog.MainFormHandle) != System.Windows.Forms.DialogResult.OK
            ? default
            : new FlashDialogResult
                { PstFile = dlg.PstFile, MergeCharacteristics = dlg.MergeCharacateristics, PreserveDataset = dlg.PreserveDataset };
    }

    public MS25FirmwareUpdateService(EcuArchiveBased Device) : base(Device, res => ResultProcessor(Device, res))
    {
        this.Device = Device;
    }
}

internal sealed class XCPFirmwareUpdateService : DialogBasedFirmwareUpdateService
{
    private readonly Ecu Device;

    public XCPFirmwareUpdateService(Ecu Device, Action<FlashDialogResult> ResultProcessor) : base(Device, ResultProcessor)
    {
        this.Device = Device;
    }

    private protected override FlashDialogResult ShowFlashDialog()
    {
        using var dialog = new XCPFlashDlg(Device);
        FlashDialogResult result = default;
        // Copies the same fields as the file-and-shell dialog, but the dialog is owned by
        // TaskDialog.MainFormHandle instead of the MainView form.
        if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog(TaskDialog.MainFormHandle))
        {
            result.PstFile = dialog.PstFile;
            result.MergeCharacteristics = dialog.MergeCharacteristics;
            result.PreserveDataset = dialog.PreserveDataset;
        }

        return result;
    }
}
