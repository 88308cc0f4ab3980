/*
 * Part of the main window that opens tabbed editors for model elements and handles the project and
 * edit commands. Each CreateAndOpen method checks which kind of device owns the element, then asks
 * DocumentFactory for the matching document view and sheet in DocumentView. Some of these methods
 * first return without opening anything when the owning Platform requires a V21 archive. The
 * project commands (new, open, save, close, emergency recovery) work on the shared mModel and
 * mController. Replacing a model is wrapped by startNewModel and endNewModel, which set and then
 * clear mInModelChange and the command stack. The edit commands act on the first element of
 * SelectionController.SelectedElements and the active sheet.
 */
using System;
using ObmeTor.GuiLayer;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraBars;
using GardeVik.Dialogs.TaskDialog;
using RaceCon.Common;
using RaceCon.Licensing;
using GardeVik;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using System.IO;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using RaceCon.GuiLayer.DocView;
using RaceCon.GuiLayer.TabbedDocuments;
using DevExpress.XtraEditors;
using RaceCon.Model.Signals;
using static GardeVik.Extensions;


using GridView = DevExpress.XtraGrid.Views.Grid.GridView;
namespace RaceCon.GuiLayer
{
    internal sealed partial class MainView
        : ApplicationForm, IToolBoxObserver, IPropertyGrid, IExportAsSDF, IToolboxControlSwitch, IBoxElementObserver, ITaskDialogOwner, INotificationHandler
    {
        public void CreateAndOpenCanOverViewForCanIn(RaceCon.Model.Signals.ChannelContainer channelContainer, RaceCon.Model.BoxElement signal)
        {
            // The device decides which logger view hosts the CAN overview.
            RaceCon.Model.Devices.Device device = channelContainer.getDevice();
            // A sensor box only opens its view and returns here, so the channel edit below is
            // never reached for it.
            if (device is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSpecificSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, BaseSheet>(
                    mModel, channelContainer, DocumentView, null);
                return;
            }
            else if (device is RaceCon.Model.Devices.Platform)
            {
                // A Platform gets the logger view, but unlike the sensor box branch it falls
                // through to the channel edit below.
                DocumentFactory.CreateOrOpenSpecificSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, BaseSheet>(
                    mModel, channelContainer, DocumentView, null);
            }

            // For any device that is not a sensor box, a CAN signal also gets its edit dialog
            // through the same handler a click would use; any other signal type is skipped.
            ChannelCan channelCan = signal as ChannelCan;
            if (channelCan != null)
            {
                channelCan.OnEditChannelClick(null, EventArgs.Empty);
            }
        }


        public void CreateAndOpenLEDSourceEditor(RaceCon.Model.Signals.LEDSource ledSource)
        {
            // Only a Platform is checked here; an LED source whose device is not a Platform always
            // reaches the display view.
            Platform pl = ledSource.getDevice() as Platform;
            if (pl != null)
            {
                // The editor stays closed when the platform needs a V21 archive or has no LED
                // sheet configuration.
                if (pl.requiresV21Archive() || !pl.SupportsLedSheetConfiguration)
                {
                    return;
                }
            }
            // LED sources are edited in the shared display view, as are menus and display alarms
            // below.
            DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.DisplayView, BaseSheet>(mModel, ledSource, DocumentView, null, true);
        }

        public void CreateAndOpenMenuEditor(Model.Menu menu)
        {
            // No device check is made: a menu always opens in the display view.
            DocumentFactory.CreateOrOpenSheet<BaseViewController, DisplayView, BaseSheet>(mModel, menu, DocumentView, null, true);
        }

        public void CreateAndOpenMathSourceContainerSheet(MathSourceContainer mathSourceContainer, PinLessMeasurementSource mathSource = null)
        {
            // The V21 archive guard is only applied when the device is a Platform.
            RaceCon.Model.Devices.Platform pl = mathSourceContainer.getDevice() as RaceCon.Model.Devices.Platform;
            if (pl != null && pl.requiresV21Archive())
            {
                return;
            }
            // Only a sensor box gets its own view; every other device, including non-Platform
            // ones, lands in the logger view.
            if (mathSourceContainer.getDevice() is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, BaseSheet>(
                    mModel, mathSourceContainer, DocumentView, null, true);
            }
            else
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, BaseSheet>(
                    mModel, mathSourceContainer, DocumentView, null, true);
            }
            // Once the container sheet is open, the optional math source is selected, so the
            // caller can open the sheet on a specific entry.
            if (mathSource != null)
            {
                mathSource.selectedBoxElement(this, mathSource);
            }
        }

        public void CreateAndOpenConditionSourceContainerSheet(ConditionSourceContainer conditionSourceContainer, ConditionSourceBase conditionSource = null)
        {
            // Same guard and routing as the math source container: V21 archive platforms get
            // nothing, sensor boxes their own view, everything else the logger view.
            RaceCon.Model.Devices.Platform pl = conditionSourceContainer.getDevice() as RaceCon.Model.Devices.Platform;
            if (pl != null && pl.requiresV21Archive())
            {
                return;
            }
            if (conditionSourceContainer.getDevice() is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, BaseSheet>(
                    mModel, conditionSourceContainer, DocumentView, null, true);
            }
            else
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, BaseSheet>(
                    mModel, conditionSourceContainer, DocumentView, null, true);
            }
            // The optional condition source is selected only after its container sheet exists.
            if (conditionSource != null)
            {
                conditionSource.selectedBoxElement(this, conditionSource);
            }
        }

        public void CreateAndOpenPinToChannelEditor(RaceCon.Model.Signals.Pin pinElement)
        {
            // With a null pin the device is null, so neither branch matches and nothing opens.
            RaceCon.Model.Devices.Device device = pinElement?.getDevice();
            // Only sensor boxes and Platforms have a pin-to-channel sheet; any other device leaves
            // this call without effect.
            if (device is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, PinToChannelSheet>(
                    mModel, pinElement, DocumentView, null, true);
            }
            else if (device is RaceCon.Model.Devices.Platform)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, PinToChannelSheet>(
                    mModel, pinElement, DocumentView, null, true);
            }
        }

        public void CreateAndOpenComputedChannelEditor(RaceCon.Model.Signals.MeasurementSourceBase measSource)
        {
            // Unlike the pin editor, there is no fallback to nothing here: every device that is
            // not a sensor box uses the logger view.
            RaceCon.Model.Devices.Device device = measSource.getDevice();
            if (device is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, ChannelToChannelSheet>(
                    mModel, measSource, DocumentView, null, true);
            }
            else
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, ChannelToChannelSheet>(
                    mModel, measSource, DocumentView, null, true);
            }
        }

        /// <summary>
        /// Display alarms always open in the display view unless the platform requires a V21
        /// archive.
        /// </summary>
        public void CreateAndOpenDisplayAlarmContainerSheet(Model.Devices.DisplayAlarmContainer displayAlarmContainer)
        {
            RaceCon.Model.Devices.Platform pl = displayAlarmContainer.getDevice() as RaceCon.Model.Devices.Platform;
            if (pl != null && pl.requiresV21Archive())
            {
                return;
            }
            DocumentFactory.CreateOrOpenSheet<BaseViewController, DisplayView, BaseSheet>(
                mModel, displayAlarmContainer, DocumentView, null, true);
        }

        public void CreateAndOpenGroupAdjustmentView(Model.Signals.GroupAdjustment groupAdjustment)
        {
            // The parent device is cast to Platform, so a device that is not a Platform turns into
            // null and is routed to the logger view by the else branch.
            RaceCon.Model.Devices.Platform device = groupAdjustment.getParent<RaceCon.Model.Devices.Device>() as RaceCon.Model.Devices.Platform;

            if (device is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, GroupAdjustmentCtrl>(
                    mModel, groupAdjustment, DocumentView, null, true);
            }
            else
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, GroupAdjustmentCtrl>(
                    mModel, groupAdjustment, DocumentView, null, true);
            }
        }

        /// <summary>
        /// This overload is chosen by the static type of the argument and always opens its own
        /// group adjustment view, with no device check.
        /// </summary>
        public void CreateAndOpenGroupAdjustmentView(PLGroupAdjustmentSource groupAdjustment)
        {
            DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PLGroupAdjustmentView, PLGroupAdjustmentSheet>(
                mModel, groupAdjustment, DocumentView, null, true);
        }

        public void CreateAndOpenPLGAChannelView(RaceCon.Model.Signals.PinChannelMsi channel)
        {
            // Only sensor boxes and PlatformLogger devices get this sheet; for any other device
            // the call does nothing.
            RaceCon.Model.Devices.Device device = channel.getDevice();
            if (device is RaceCon.Model.Devices.PlatformSensorBox)
            {
                // The measurement elements toolbox is passed to the factory here, where most other
                // editors pass null.
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, PLGAChannelViewSheet>(
                    mModel, channel, DocumentView, mTbxMeasurementElements, true);
            }
            else if (device is RaceCon.Model.Devices.PlatformLogger)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, PLGAChannelViewSheet>(
                    mModel, channel, DocumentView, mTbxMeasurementElements, true);
            }
        }

        public void CreateAndOpenEcuChannelView(RaceCon.Model.Signals.Channel channelECU)
        {
            // Routing has three tiers: sensor box, then PlatformLogger, then a generic device view
            // for any other device that is not null.
            Device device = channelECU.getDevice();
            if (device is RaceCon.Model.Devices.PlatformSensorBox)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformSensorBoxView, EcuChannelViewSheet>
                    (mModel, channelECU, DocumentView, mTbxMeasurementElements, true);
            }
            else if (device is RaceCon.Model.Devices.PlatformLogger)
            {
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.PlatformLoggerView, EcuChannelViewSheet>
                    (mModel, channelECU, DocumentView, mTbxMeasurementElements, true);
            }
            else if (device != null)
            {
                // A channel with no device opens nothing, because this last branch needs a device.
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.DeviceView, EcuChannelViewSheet>
                    (mModel, channelECU, DocumentView, mTbxMeasurementElements, true);
            }
        }

        public void CreateAndOpenLoggingChannel(RaceCon.Model.Devices.LoggingChannel loggingChannel)
        {
            // A null channel, or one that is not inside a LoggingContainer, opens nothing.
            LoggingContainer loggingContainer = loggingChannel?.getParent<RaceCon.Model.Devices.LoggingContainer>();
            if (loggingContainer != null)
            {
                // The data logger view is opened for the whole container, and the channel is
                // selected inside it afterwards.
                DocumentFactory.CreateOrOpenSheet<BaseViewController, TabbedDocuments.DataLoggerView, BaseSheet>(
                mModel, loggingContainer, DocumentView, mTbxMeasurementElements, true);

                loggingChannel.selectedBoxElement(this, loggingChannel);
            }
        }

        public void CreateAndOpenMasterDeviceView(RaceCon.Model.Devices.MasterDeviceBase device)
        {
            // The device itself is the document's subject; selecting it afterwards makes the new
            // view and the other observers show it as the current element.
            DocumentFactory.CreateOrOpenSpecificSheet<BaseViewController, TabbedDocuments.MasterDeviceView, BaseSheet>
                (mModel, device, DocumentView, null);

            device.selectedBoxElement(this, device);
        }


        public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
        {
            // The active sheet takes the keyboard drop first; the active document is only asked if
            // the sheet does not support it, and if neither does, the drop is ignored.
            if (DocumentsContainer.GetActiveSheet() is ISupportsKeyboardDrop sheetKeyboardDrop)
            {
                sheetKeyboardDrop.performKeyboardBasedDropOperationToView(sender, dropObject);
            }
            else if (DocumentsContainer.ActiveDocument is ISupportsKeyboardDrop documentKeyboardDrop)
            {
                documentKeyboardDrop.performKeyboardBasedDropOperationToView(sender, dropObject);
            }
        }

        #region --- Methods ---
        /// <summary>
        /// Starts a model replacement and must be paired with endNewModel. mInModelChange stays
        /// true until endNewModel runs.
        /// </summary>
        internal void startNewModel()
        {
            mInModelChange = true;
            // The controller's pending view, messages, undo stack, fault state items and ribbon
            // state are all reset, so nothing from the old model carries over.
            mController.NewView = null;
            MessageModel.clear();
            CmdStack.clear();
            DisposeFaultStateItems();
            RibbonManager.Reset();
            // The ribbon goes back to the system page for the fresh model.
            rbnMain.SelectedPage = pagSystem;
        }

        internal void endNewModel()
        {
            // Clearing the command stack again drops any commands recorded while the model was
            // changing, so they cannot be undone later.
            CmdStack.clear();
            mInModelChange = false;
            // When the new model has a vehicle, it is selected in the project view so the tree
            // opens on it; with no vehicle, the selection is left as it is.
            BoxElement project = BoxElement.mBox.getVehicle();
            if (project != null)
            {
                BoxElement.mBox.selectedBoxElement(mCtrlProjectView, project);
            }
        }

        /// <summary>
        /// Gets the title text appropriately if the model has been changed (adds a trailing star or not)
        /// </summary>
        /// <returns>new title text</returns>
        private string GetTitleText(bool modelChanged)
        {
            // A null Text is treated as empty so the suffix checks cannot throw.
            string title = (Text ?? "");

            // The indicator is only added or removed when the current text disagrees with the
            // flag, so repeated calls do not stack it. For example, "Car - App" with modelChanged
            // true gets the indicator appended once; a second call returns the same text
            // unchanged.
            if (modelChanged && !title.EndsWith(MODEL_CHANGED_INDICATOR))
            {
                return title + MODEL_CHANGED_INDICATOR;
            }
            else if (!modelChanged && title.EndsWith(MODEL_CHANGED_INDICATOR))
            {
                // The indicator's length is cut from the end to give back the plain title.
                return title.Substring(0, title.Length - MODEL_CHANGED_INDICATOR.Length);
            }

            return title;
        }

        private void InitializeToolboxItems()
        {
            try
            {
                // The deserializing flag is held for the whole toolbox setup, and the finally
                // block resets it even if a provider throws.
                BoxElement.setDeserializingState(true);

                // Each of the four toolboxes gets its provider and the view mode stored in the
                // user settings.
                mTbxDevices.init(new DeviceTBProvider(), true, RcSettings.Default.TBDeviceViewMode);
                mTbxDisplayElements.init(new DisplayElementTBProvider(), true, RcSettings.Default.TBDisplayElementsViewMode);
                mTbxMeasurementSources.init(new MeasurementSourceTBProvider(), true, RcSettings.Default.TBMeasurementSourcesViewMode);
                mTbxMeasurementElements.init(new MeasurementElementTBProvider(), true, RcSettings.Default.TBMeasurementElementsViewMode);

                // License-dependent changes to the device toolbox are applied while the
                // deserializing flag is still set.
                UpdateDeviceToolboxByNewLicense();
            }
            finally
            {
                BoxElement.setDeserializingState(false);
            }
        }
        #endregion

        #region --- Event handlers ---

        /// <summary>
        /// Timer callback. Align state image from synch states over time 
        /// </summary>
        private void Rotatory_Tick(object sender, EventArgs e)
        {
            // Without a vehicle in the model there is nothing to show, and the button keeps its
            // last state.
            Vehicle vehicle = BoxElement.mBox.getDirectBoxElement<Vehicle>();
            if (vehicle == null)
            {
                return;
            }

            // The list is rebuilt on every tick, so devices added or removed since the last tick
            // are picked up.
            List<Ecu> synchConnections = vehicle.getSynchronizeDevices().ToList();
            if (synchConnections.Count == 0)
            {
                // With no synchronized devices, the button shows the "none" caption and the first
                // state image.
                btnStatus.Caption = App.Properties.Resources.strNone;
                btnStatus.ImageOptions.LargeImage = mImagesStateLarge.Images[0];
                btnStatus.ImageOptions.DisabledLargeImage = mImagesStateLarge.Images[0];
            }
            else
            {
                // The index is wrapped here, before use, rather than after the increment, so a
                // list that shrank between ticks is handled too. With three ECUs the ticks show
                // indexes 0, 1, 2; the fourth tick finds 3 and shows index 0 again.
                if (mRotaryIndex >= synchConnections.Count)
                {
                    mRotaryIndex = 0;
                }

                Ecu ecu = synchConnections[mRotaryIndex];
                // The image list is indexed one below the ECU's state image index, so a state
                // index of 1 selects image 0.
                int state = ecu.getStateImageIndex() - 1;

                btnStatus.Caption = ecu.Name;
                btnStatus.ImageOptions.LargeImage = mImagesStateLarge.Images[state];
                btnStatus.ImageOptions.DisabledLargeImage = mImagesStateLarge.Images[state];

                // Each tick moves on to the next ECU, so the button cycles through all
                // synchronized devices one tick at a time.
                mRotaryIndex++;
            }
        }

        /// <summary>
        /// Returns true only when an emergency project file exists and was opened; otherwise the
        /// normal startup continues.
        /// </summary>
        private bool checkAndLoadEmergencyProject()
        {
            bool projectLoaded = false;
            string emergencyFile = ApplicationPaths.GetEmergencyProjectPath();
            if (File.Exists(emergencyFile))
            {
                // The stored setting decides what happens; Ask shows a dialog first, whose answer
                // replaces it for this start.
                AppStartQuestionOnEmergency appStartQu = (AppStartQuestionOnEmergency)RcSettings.Default.AppStartupActionEmergency;
                if (appStartQu == AppStartQuestionOnEmergency.Ask)
                {
                    // The splash screen is faded out first so it does not cover the dialog.
                    Splash.Fadeout();
                    int commandIndex;
                    switch ((commandIndex = TaskDialog.ShowCommandBox(this, Application.ProductName, App.Properties.Resources.strEPrjMain, App.Properties.Resources.strEPrjDesc,
                                 string.Empty, App.Properties.Resources.strOptFooter,
                                 App.Properties.Resources.strDontAsk, App.Properties.Resources.strEPrjOptions, true, SysIcons.Warning, SysIcons.None, true)))
                    {
                        case -1: // Dialog cancelled
                            return projectLoaded;
                        default:
                            // Command indexes start at 0, while the enum value used is one higher:
                            // the first command becomes the member with value 1.
                            appStartQu = (AppStartQuestionOnEmergency)commandIndex + 1;
                            // The verification checkbox of the dialog makes the choice permanent,
                            // so later starts skip the question.
                            if (TaskDialog.VerificationChecked)
                            {
                                RcSettings.Default.AppStartupActionEmergency = (int)appStartQu;
                            }
                            break;
                    }
                }

                switch (appStartQu)
                {
                    case AppStartQuestionOnEmergency.Load: // try to load the project
                        // The emergency file is opened without adding it to the MRU list.
                        if (openProject(emergencyFile, false))
                        {
                            projectLoaded = true;
                            // Loaded emergency content is marked dirty, so it has to be saved
                            // explicitly to a real project.
                            mModel.IsDirty = true;
                        }
                        break;
                    case AppStartQuestionOnEmergency.Discard: // delete emergency project
                        // Discard deletes the file, so the question does not come up on the next
                        // start; any other setting leaves the file for the next start.
                        IOOperation.SaveFileDelete(emergencyFile);
                        break;
                }
            }
            return projectLoaded;
        }
        #endregion

        #region * Project specific *
        private bool openProject(string fileName, bool add2MRU = true)
        {
            // The running macro engine is asked first; when it declines, the method returns true
            // without opening anything.
            if (!MacroExecutionEngine.Instance.QueryContinue(IsHandleCreated ? this : null))
            {
                return true;
            }

            string projName;
            while (true)
            {
                // The loop repeats the existence check until the file is found, the user gives up,
                // or a replacement file is chosen.
                projName = Path.GetFileNameWithoutExtension(fileName);
                if (File.Exists(fileName))
                {
                    break;
                }
                else
                {
                    // The splash screen is faded out so the missing-file dialog is visible at
                    // startup.
                    Splash.Fadeout();
                    switch (TaskDialog.ShowCommandBox(this, Application.ProductName, string.Format(App.Properties.Resources.strMissPrjAcc, projName),
                            "Path: " + fileName, string.Empty, string.Empty, string.Empty, string.Format(App.Properties.Resources.strMissPrjOpt, projName), true, SysIcons.Warning, SysIcons.None, true))
                    {
                        // Cancel and the first command both stop opening and change nothing.
                        case -1:
                        case 0:
                            return false;
                        case 1:
                            // This command also drops the missing path from the MRU list and
                            // rebuilds the ribbon menu.
                            RcSettings.Default.MRUFiles.Remove(fileName);
                            updateRibbonMRUMenu();
                            return false;
                        case 2:
                            // Retry goes back to the existence check, for example after a network
                            // drive has become available.
                            continue;
                        case 3:
                            // Browse starts from the missing path; CheckFileExists makes the
                            // dialog accept only an existing file, so the loop is left without
                            // another check.
                            OpenFileDialog ofdProject = ApplicationPaths.GetOpenFileDlg();
                            ofdProject.Title = App.Properties.Resources.strOpenProject;
                            ofdProject.Filter = App.Properties.Resources.strProjectFileFilter;
                            ofdProject.CheckFileExists = true;
                            ofdProject.FileName = fileName;

                            if (DialogResult.OK != ofdProject.ShowDialog(this))
                            {
                                return false;
                            }
                            fileName = ofdProject.FileName;
                            break;
                    }
                    // This break leaves the loop after the browse choice, and also for any command
                    // index not handled above.
                    break;
                }
            }

            // Only a successful open updates the MRU list and resets the ribbon; the controller's
            // result is passed back to the caller.
            bool opened = mController.open(fileName);
            if (opened)
            {
                if (add2MRU)
                {
                    updateMRUFiles(fileName);
                }
                this.RibbonManager.Reset();
            }
            return opened;
        }


        private void btnOpenProject_Click(object sender, EventArgs e)
        {
            // The dirty flag is kept so it can be restored if the user answers No and then cancels
            // the file dialog.
            bool wasDirty = mModel.IsDirty;
            if (mModel.IsDirty)
            {
                DialogResult result = TaskDialog.MessageBox(App.Properties.Resources.strProjectChanged,
                                                            App.Properties.Resources.strSaveBeforeClosing,
                                                            TaskDialogButtons.YesNoCancel,
                                                            SysIcons.Warning);

                switch (result)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        // The result of the save only decides whether the MRU list is updated; the
                        // file dialog follows either way.
                        if (mController.Save(false).IsSuccess)
                        {
                            updateMRUFiles(mController.OpenProjectFileName);
                        }
                        break;

                    case DialogResult.No:
                        // Clearing the flags means the discarded changes do not raise another
                        // prompt while the new project opens.
                        mModel.IsDirty = false;
                        mModel.IsConverted = false;
                        break;
                }
            }

            OpenFileDialog ofdProject = ApplicationPaths.GetOpenFileDlg();
            ofdProject.Title = App.Properties.Resources.strOpenProject;
            // The dialog starts in the folder where a project was last opened.
            ofdProject.InitialDirectory = ApplicationPaths.AppLastProjectPath;
            ofdProject.Filter = App.Properties.Resources.strProjectFileFilter;
            ofdProject.CheckFileExists = true;

            if (DialogResult.OK != ofdProject.ShowDialog(this))
            {
                // Cancelling the file dialog brings back the dirty state from before the prompt,
                // so the changes are still marked as unsaved.
                mModel.IsDirty = wasDirty;
                return;
            }
            openProject(ofdProject.FileName);
        }

        /// <summary>
        /// Returns false when the user cancels, or when saving fails outside race mode; in both
        /// cases the project stays open.
        /// </summary>
        internal bool ForceCloseProject(bool startRaceMode = false)
        {
            if (startRaceMode)
            {
                // Race mode is opened before the prompt, and with it the dialog offers only Yes
                // and No, so the project is always closed.
                openRaceMode();
            }

            // A clean project is closed without asking.
            if (!mModel.IsDirty)
            {
                closeProject();
                return true;
            }

            DialogResult result = TaskDialog.MessageBox(
                this, Application.ProductName, Resources.strProjectChanged, Resources.strSaveBeforeClosing,
                startRaceMode ? TaskDialogButtons.YesNo : TaskDialogButtons.YesNoCancel, SysIcons.Warning, false);

            if (DialogResult.Cancel == result)
            {
                return false;
            }

            // The close is logged only once the user has not cancelled.
            RcLogger.Info(this, "Closing project " + mController.OpenProjectFileName);
            switch (result)
            {
                case DialogResult.Yes:
                    // Unless race mode was requested, the project stays open when saving fails,
                    // so unsaved changes are kept on this path.
                    if (mController.Save(false).IsSuccess)
                    {
                        // A successful save adds the project file to the MRU list before the
                        // project is closed.
                        updateMRUFiles(mController.OpenProjectFileName);
                    }
                    else if (!startRaceMode)
                    {
                        return false;
                    }
                    break;
                case DialogResult.No:
                    // Both flags are cleared so the discarded changes are not reported again while
                    // closing.
                    mModel.IsDirty = mModel.IsConverted = false;
                    break;
            }
            closeProject();

            return true;
        }

        internal void UpdateTitle()
        {
            // A master license adds its label after the product name and version.
            string license = LicenseVerifier.LicenseProperties.IsMasterLicense ? " - " + App.Properties.Resources.strMasterLicense : string.Empty;
            string rcversion = Application.ProductName + " V" + Application.ProductVersion + license;

            string title = App.Properties.Resources.strNewProject;
            bool isReadOnly = false;
            // Without a file name, the title shows the new-project text and no read-only check is
            // made.
            if (!string.IsNullOrEmpty(mModel.OpenProjectFileName))
            {
                // The file's read-only attribute is checked each time the title is built, so a
                // change on disk shows up the next time the title is updated.
                isReadOnly = (File.GetAttributes(mModel.OpenProjectFileName) & FileAttributes.ReadOnly) > 0;
                title = Path.GetFileName(mModel.OpenProjectFileName);
            }

            // The title reads as the file name, an optional read-only marker, then the product
            // name, version and license label.
            Text = title + (isReadOnly ? "(" + App.Properties.Resources.strReadOnly + ")" : string.Empty) + " - " + rcversion;
        }

        public void closeProject()
        {
            try
            {
                // The model is cleared between startNewModel and endNewModel, and the finally
                // block always ends the change and updates the title, even if clearing throws.
                startNewModel();

                RcLogger.Info(this, "Closing project " + mModel.OpenProjectFileName + "...");
                // The model is cleared in place, so the same mModel object is kept for the next
                // project.
                mModel.clear(this);

                ((INotificationHandler)this).HandleNotification(null);
            }
            finally
            {
                UpdateTitle();
                endNewModel();
            }
        }

        private void btnSaveProjectAs_Click(object sender, EventArgs e)
        {
            // Save with true asks for a new location; the MRU list only gets the name once the
            // save succeeded.
            if (mController.Save(true).IsSuccess)
            {
                updateMRUFiles(mController.OpenProjectFileName);
            }
        }

        private void btnSaveProject_Click(object sender, EventArgs e)
        {
            // Called before the save so that any value still being edited in a focused numeric
            // control is taken into account.
            ForceFocusedNumericUpDownToFireValueChange(this);

            if (mController.Save(false).IsSuccess)
            {
                updateMRUFiles(mController.OpenProjectFileName);
            }
        }
        #endregion

        #region ** Selection Context **
        private void UpdateSelectionContextInStatusBar()
        {
            // The selected set is locked while its count and first element are read, so both come
            // from the same state.
            BoxElementSet selectedElements = SelectionController.SelectedElements;
            lock (selectedElements)
            {
                if (selectedElements.Count > 1)
                {
                    // For several elements, the status bar shows only how many are selected.
                    ShowSelectionContext(string.Format(Resources.strMultiSelect, selectedElements.Count));
                }
                else
                {
                    // With one element or none, the null-conditionals pass nulls when there is no
                    // first element.
                    BoxElement element = selectedElements.getFirstKey();
                    ShowSelectionContext(element?.GetContextPath(), element?.getImageSmall2D());
                }
            }
        }

        private void UpdateSelectionContext(bool visible)
        {
            // Refresh makes the status bar show the new visibility at once.
            bsiSelectionContext.Visibility = visible ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            bsiSelectionContext.Refresh();
        }
        #endregion ** Selection Context **

        #region Edit
        private void btnCopy_Click(object sender, EventArgs e)
        {
            // A copy inside a text box is left to the text box, so the model copy does not take
            // over normal text editing.
            if (isCopyCommandRaisedInTextBoxControl())
            {
                return;
            }

            Cursor oldCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;

                lock (SelectionController.SelectedElements)
                {
                    BoxElementSet selBoxElementSet = SelectionController.SelectedElements;
                    // An empty selection returns here; the finally block still restores the
                    // cursor, but the ribbon is not refreshed.
                    if (selBoxElementSet.Count == 0)
                        return;

                    // Only the first selected element runs the copy handler.
                    selBoxElementSet.getFirstKey().menuHandlerCopy(sender, e);

                    BaseTabSheet sheet = DocumentsContainer.GetActiveSheet();
                    if (sheet != null)
                    {
                        // The active sheet then adds its table content to the clipboard as well.
                        sheet.AddExcelContentToClipboard();
                    }
                }

                RefreshRibbon();
            }
            finally
            {
                Cursor = oldCursor;
            }
        }

        private void btnCut_Click(object sender, EventArgs e)
        {
            // As with copy, a cut inside a text box is left to the control.
            if (isCutCommandRaisedInTextBoxControl())
            {
                return;
            }

            Cursor oldCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;

                string sheetExcelClipboardContent = string.Empty;

                BaseTabSheet sheet = DocumentsContainer.GetActiveSheet();
                if (sheet != null)
                {
                    // The sheet's table text is read before the cut, while the selected elements
                    // are still present, and is handed to the cut handler.
                    sheetExcelClipboardContent = sheet.GetExcelContentForClipboard();
                }

                // The parent is read before the cut runs, so that selection can move to it
                // afterwards.
                BoxElement parent = SelectionController.SelectedElements.getFirstKey()?.Parent;

                ClipboardData.processMenuHandlerCut(sender, e, sheetExcelClipboardContent);

                if (parent != null)
                {
                    // Selecting the parent after the cut keeps the views on an element that still
                    // exists.
                    SelectionController.SelectedElements = new BoxElementSet(parent);
                }
            }
            finally
            {
                Cursor = oldCursor;
            }
        }

        private bool TryPasteCommand(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor;
            try
            {
                // Clipboard text goes to a focused text box or combo box first; model elements are
                // only pasted when no such control takes it.
                if (SafeClipboard.ContainsText())
                {
                    Control controlWithFocus = getPossibleTextBoxControlRecursiveWithoutSelection(DocumentsContainer?.GetActiveSheet());

                    if (controlWithFocus is TextBox tbox)
                    {
                        tbox.Paste();
                        return true;
                    }
                    else if (controlWithFocus is System.Windows.Forms.ComboBox cbox)
                    {
                        string text = cbox.Text;
                        // Combo boxes are spliced by hand: the selection is replaced with the
                        // clipboard text. With "abcdef", selection start 2 and length 2, and
                        // clipboard "XY", removing gives "abef" and inserting gives "abXYef".
                        text = text.Remove(cbox.SelectionStart, cbox.SelectionLength);
                        text = text.Insert(cbox.SelectionStart, SafeClipboard.GetText(TextDataFormat.Text));
                        cbox.Text = text;
                        return true;
                    }
                }

                // The wait cursor is only shown for a model paste, not for a text paste.
                Cursor = Cursors.WaitCursor;

                BoxElement element = SelectionController.SelectedElements.getFirstKey();
                var pasteResult = element?.GetClipboardPastePossibleAsImportReturnType();
                // When the selected element cannot take the clipboard as an import, its reason is
                // shown and the paste is tried on its parent.
                if (pasteResult?.IsSuccess == false)
                {
                    if (!string.IsNullOrWhiteSpace(pasteResult.Message))
                    {
                        TaskDialog.MessageBox(App.Properties.Resources.strErrClpPaste, pasteResult.Message, TaskDialogButtons.Close, SysIcons.Error);
                    }

                    element = element.Parent;
                    // A parent that reports no paste ends the command; a missing parent is caught
                    // by the null check below.
                    if (element?.IsClipboardPastePossible() == false)
                    {
                        return false;
                    }
                }

                //check for paste to a node (if it's protected show nothing...) 
                if (element == null || element.IsProtected(false))
                {
                    return false;
                }

                // The element is passed as the sender, so the paste handler works on the chosen
                // target, which may be the parent.
                element.menuHandlerPaste(element, EventArgs.Empty);
                return true;
            }
            catch
            {
                // Any exception during the paste is reported with a generic dialog and ends with
                // false.
                TaskDialog.MessageBox(App.Properties.Resources.strErrClpPaste, string.Empty, TaskDialogButtons.Close, SysIcons.Info);
            }
            finally
            {
                Cursor = oldCursor;
            }

            return false;
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // The button ignores the result; the return value is only for callers that need to
            // know whether the paste happened.
            TryPasteCommand(sender, e);
        }
        #endregion Edit

        #region File
        private void btnNewProject_Click(object sender, EventArgs e)
        {
            // A running macro can veto creating a new project.
            if (!MacroExecutionEngine.Instance.QueryContinue(this))
            {
                return;
            }

            if (mModel.IsDirty)
            {
                DialogResult result = TaskDialog.MessageBox(App.Properties.Resources.strProjectChanged,
                                                            App.Properties.Resources.strSaveBeforeClosing,
                                                            TaskDialogButtons.YesNoCancel, SysIcons.Warning);

                switch (result)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        // A failed save stops the new project, so unsaved changes are not thrown
                        // away.
                        if (mController.Save(false).IsSuccess)
                        {
                            updateMRUFiles(mController.OpenProjectFileName);
                        }
                        else
                        {
                            return;
                        }
                        break;
                }
            }
            // After No, or after a successful save, the controller creates the new project.
            mController.newProject();
        }

        #endregion File

        #region Print
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The form is repainted before the controller starts printing the project.
            Refresh();
            mController.printProject();
        }
        #endregion
    }
}
