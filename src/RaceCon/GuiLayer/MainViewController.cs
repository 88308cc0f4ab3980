/*
 * Coordinates the main window with the project model: it opens, creates, saves and prints
 * projects, sends added or opened tree elements to the matching ribbon page and document, and
 * polls device connections in the background. The constructor registers the controller as a model
 * observer and starts a long-running loop that, every poll interval until Dispose signals the
 * cancel event, asks each configured device of the vehicle to connect, all devices in parallel.
 * Opening and creating a project run inside a ConnectionResetter scope that takes the box offline
 * first and restores online work at the end, so the poll loop skips connection attempts while the
 * model is cleared and rebuilt. All save paths end in the private Save(string), which clears the
 * dirty and converted flags on success; the public Save chooses between it and SaveAs and offers a
 * retry on failure.
 */
using System;
using ObmeTor.GuiLayer;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using RaceCon.Licensing;
using RaceCon.A2L;
using RaceCon.Api;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.LicenseRoles;
using RaceCon.Model.MeasurementElements;
using static RaceCon.Model.MeasurementElements.MeasurementCharsContainer;
using static RaceCon.Model.MeasurementElements.MeasurementZGChartElement;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Receives element notifications from the model and open/drop requests from the project view.
    /// Dispose must be called to end the background polling loop started by the constructor.
    /// </summary>
    internal sealed class MainViewController : ControllerBase, IMainViewController, IProjectViewObserver, IDisposable,
        IBoxElementObserver
    {
        private readonly MainView mView;

        /// <summary>
        /// Signalled only by Dispose. The polling loop's timed WaitOne on it serves both as the
        /// pause between rounds and as the exit test.
        /// </summary>
        private readonly ManualResetEvent mCancelEvent = new ManualResetEvent(false);

        public readonly ApiController ApiController;

        /// <summary>
        /// The API controller is created before the observer is registered and before polling
        /// starts, so both later steps run with it in place.
        /// </summary>
        public MainViewController(IBoxModel model, MainView view)
        {
            Model = model;
            mView = view;

            /// ensure that API controller is created in Main Thread.
            /// Inside it create gRPC server instance
            ApiController = new ApiController(mView);

            model.registerObserver(this);

            // LongRunning fits here because the loop blocks for the controller's whole lifetime.
            // The task is not stored, and the loop catches its own exceptions.
            Task.Factory.StartNew(() => ConnectionThreadMethod(), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Forwards each element, one by one, to the single-element Update, so a batch is routed
        /// exactly like single changes. An empty array does nothing.
        /// </summary>
        void IBoxElementObserver.Update(BoxElement[] elements, BoxElementAction action)
        {
            foreach (var e in elements)
            {
                ((IBoxElementObserver)this).Update(e, action);
            }
        }

        /// <summary>
        /// Selection changes need no reaction from this controller.
        /// </summary>
        void IBoxElementObserver.Select(object sender, BoxElementSet boxElementSet,
            SelectionChangeMode selectionChangeMode)
        {
        }

        /// <summary>
        /// Runs two independent steps. Added elements under a VehicleMeasurementSource are first
        /// opened, which may switch the ribbon page. Then, for Added or ValueChanged, the document
        /// to show is chosen from the page that is current at that moment.
        /// </summary>
        void IBoxElementObserver.Update(BoxElement element, BoxElementAction action)
        {
            if (action == BoxElementAction.Added)
            {
                if (element?.Parent is VehicleMeasurementSource)
                {
                    OpenBoxElement(element);
                }
            }

            if (action == BoxElementAction.Added || action == BoxElementAction.ValueChanged)
            {
                // Read after OpenBoxElement, so the value already reflects any page switch made
                // just above.
                var pageType = mView.RibbonManager.CurrentPage;

                // Example: while the Display page is showing, a Device that contains a
                // GroupDisplay changes, and the display document of that GroupDisplay is created
                // or brought up.
                if (
                    pageType == RibbonPageType.Display &&
                    (
                        (element is Device && element.getBoxElement<GroupDisplay>() != null) ||
                        element is GroupDisplay
                    )
                )
                {
                    mView.CreateOrOpenDisplayDocument(element.getBoxElement<GroupDisplay>());
                }
                else if (
                    pageType == RibbonPageType.Measurement &&
                    (
                        (element is Device && element.getBoxElement<GroupLogger>() != null) ||
                        element is GroupLogger
                    )
                )
                {
                    // The document is keyed by the enclosing PlatformLogger, not by the
                    // GroupLogger itself.
                    mView.CreateOrOpenDataLoggerDocument(element.getParent<PlatformLogger>());
                }
                else if (pageType == RibbonPageType.Measurement && element is TelemetryFM40)
                {
                    mView.CreateOrOpenTelemetryDocument(element);
                }
                else if (pageType == RibbonPageType.Online)
                {
                    if (element is MeasurementFolder measurementFolder)
                    {
                        mView.CreateOrOpenMeasurementDocument(measurementFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Setting the event ends the polling loop at its next wait. The loop is not joined, so a
        /// round already in progress finishes on its own.
        /// </summary>
        public void Dispose()
        {
            mCancelEvent.Set();
            ApiController.Dispose();
        }

        /// <summary>
        /// Rebuilds the role menu from scratch. Clearing the existing links first keeps repeated
        /// calls, from open and from new project, from stacking duplicate entries.
        /// </summary>
        public void InitLicenseRoles()
        {
            mView.bsiLicenseRoles.ItemLinks.Clear();
            BoxElement.ClearLicenseRolesController();

            var licenseRolesController = BoxElement.LicenseRolesController;
            var impersonatedRole = licenseRolesController.ImpersonatedRole;
            // When the impersonation UI is off, the menu is hidden and no items are added.
            if (licenseRolesController.ShowImpersonateRoleUI == false)
            {
                mView.bsiLicenseRoles.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else
            {
                mView.bsiLicenseRoles.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                foreach (var rucv in licenseRolesController.RolesUserCanImpersonate)
                {
                    // One check item per role the user may impersonate. Only the currently
                    // impersonated role is checked, and every item shares the same click handler.
                    var barCheckItem = new DevExpress.XtraBars.BarCheckItem
                    {
                        Caption = rucv,
                        Checked = (impersonatedRole == rucv)
                    };
                    barCheckItem.ItemClick += mView.btnLicenseRoles_Click;
                    mView.bsiLicenseRoles.ItemLinks.Add(barCheckItem);
                }

                mView.bsiLicenseRoles.Caption = impersonatedRole;
            }
        }

        /// <summary>
        /// Empty when there is no model or no file name yet, which is why callers test this value
        /// with IsNullOrEmpty.
        /// </summary>
        public string OpenProjectFileName => Model?.OpenProjectFileName ?? string.Empty;

        /// <summary>
        /// Returns true after a successful load, after Cancel at the save prompt, and after a
        /// license error. Returns false when saving first fails, and on migration, A2L or any other
        /// load failure.
        /// </summary>
        public bool open(string filename)
        {
            // Used by the catch blocks. It hides the splash screen, shows the error, and replaces
            // the partly loaded model with a fresh empty project.
            void HandleException(string main, string content)
            {
                Splash.Fadeout();
                TaskDialog.MessageBox(mView, Application.ProductName, main, content,
                    TaskDialogButtons.OK, SysIcons.Error, true, true);
                newProject();
            }

            // ReSharper disable once InconsistentNaming
            try
            {
                // Unsaved changes: Yes saves first, No drops the changes, Cancel leaves the
                // current project open.
                if (Model.IsDirty)
                {
                    var result = TaskDialog.MessageBox(App.Properties.Resources.strProjectChanged, App.Properties.Resources.strSaveBeforeClosing,
                        TaskDialogButtons.YesNoCancel, SysIcons.Question);

                    // Cancel pressed
                    if (result == DialogResult.Cancel)
                    {
                        return true;
                    }

                    if (result == DialogResult.Yes)
                    {
                        // A failed or canceled save stops the open and returns false.
                        if (!Save(false).IsSuccess)
                        {
                            return false;
                        }
                    }
                }

                // Restored to the default cursor only on the migration branch below.
                Cursor.Current = Cursors.WaitCursor;

                // Covers clearing and loading. The box goes offline here and is switched back
                // online when the scope is left, even if an exception is thrown.
                using (new ConnectionResetter())
                {
                    mView.startNewModel();
                    Model.clear(this);
                    //show empty notification in status bar
                    mView.HandleNotification(null);
                    // On failure, the notification is cleared again and the exception is rethrown
                    // to the outer catch blocks, which choose the message.
                    try
                    {
                        Model.openProject(filename, mView);
                        InitLicenseRoles();
                    }
                    catch
                    {
                        //show empty notification in status bar
                        mView.HandleNotification(null);
                        throw;
                    }

                    // BoxElement.mBox is read after openProject, so the observer registered is the
                    // box of the project just loaded.
                    AdministratorDevice.registerObserver((IAdminObserver)BoxElement.mBox);

                    // Only when the last recording path still equals the default Recordings folder
                    // under the unversioned app data path is it replaced by the project file name.
                    // Any other path is kept.
                    if (ApplicationPaths.AppLastRecordingPath ==
                        System.IO.Path.Combine(ApplicationPaths.UnversionedAppDataPath, "Recordings"))
                    {
                        ApplicationPaths.AppLastRecordingPath = filename;
                    }

                    mView.RibbonManager.ChangePage(RibbonPageType.Project, null);

                    var vehicle = Model.Box.getDirectBoxElement<Vehicle>();
                    if (vehicle != null)
                    {
                        mView.CreateOrOpenSystemOverViewDocument(vehicle);
                        vehicle.selectedBoxElement(this, vehicle);
                    }

                    mView.UpdateDeviceToolboxByNewLicense();
                    mView.UpdateTitle();

                    // Migration steps are skipped under unit tests and when the project has no
                    // vehicle.
                    if (!UnitTestDetector.IsRunningFromUnitTest && vehicle != null)
                    {
                        Cursor.Current = Cursors.Default;

                        if (vehicle.getDirectBoxElementList<Platform>().Any(x => x.requiresV21Archive()))
                        {
                            // Polling stays off while the platform logger migration runs. The
                            // finally block turns it back on.
                            DeviceController.setPolling(false);

                            vehicle.openPlatformLoggerMigration();
                        }

                        var telemetry = vehicle.getDirectBoxElement<TelemetryFM40>();
                        if (telemetry != null)
                        {
                            // Marking the model as converted makes the next Save ask whether to
                            // write to a new file.
                            if (telemetry.migrateWDServerFolder(vehicle) == true)
                                ((RaceCon.Model.Box)BoxElement.mBox).Model.IsConverted = true;
                        }
                    }

                    // A license limited to race mode closes the project straight after loading.
                    if (LicenseVerifier.LicenseProperties.RaceModeOnly)
                    {
                        mView.ForceCloseProject(true);
                    }

                    return true;
                }
            }
            catch (RcLicenseException e)
            {
                // License problems show their own message, fall back to a new project, and still
                // return true.
                var content = string.Format(App.Properties.Resources.strLoadProjectErrLicenseIssue, e.Message);
                HandleException(App.Properties.Resources.strUnableToLoadProject, content);
                return true;
            }
            catch (MigrationException)
            {
                // Migration failure shows a message and writes it to the log, then falls through
                // to return false.
                var content = "Migration of " + System.IO.Path.GetFileName(filename) + " to version " +
                              Application.ProductVersion + " was cancelled or failed.";
                HandleException("Migration to version V2.1 was cancelled!", content);
                MessageModel.AddLogMessage(LogLevel.Message, content);
            }
            catch (A2LException exc)
            {
                HandleException(App.Properties.Resources.strUnableToLoadProject, exc.Message);
            }
            catch (Exception e)
            {
                // Any other error is logged with the file name, while the user sees only the
                // generic corrupted-file message.
                RcLogger.Fatal(this, "Caught exception while opening project file " + filename + "!", e);

                HandleException(App.Properties.Resources.strUnableToLoadProject,
                    string.Format(App.Properties.Resources.strCorruptedtProjectFile, Application.ProductName));
            }
            finally
            {
                // Runs on every exit, including the early returns after the save prompt, so
                // polling is re-enabled and endNewModel is called each time.
                DeviceController.setPolling(true);
                mView.endNewModel(); // Project data is complete, start polling again
            }

            return false;
        }

        /// <summary>
        /// Chooses SaveAs when there is no file name, when forceSaveAs is set, when the file's
        /// folder no longer exists, or when the file is read-only. Otherwise it writes to the
        /// current file.
        /// </summary>
        public SaveState Save(bool forceSaveAs)
        {
            RcLogger.Info(this, "Save project " + OpenProjectFileName + "...");

            // Starts as an unknown-error failure, so a dialog result that matches no case below is
            // reported as a failure.
            SaveState saveState =
                SaveState.Failed(App.Properties.Resources.strSaveProjectErrUnknownErroroccurred);

            var invalidDirPath = false;
            if (!string.IsNullOrEmpty(OpenProjectFileName))
            {
                var dirPath = IOOperation.GetDirectoryName(OpenProjectFileName);

                // A deleted or moved project folder sends the save through the SaveAs dialog.
                invalidDirPath = !System.IO.Directory.Exists(dirPath);
            }

            // Make sure that the file we try to save to is not marked ReadOnly
            if (string.IsNullOrEmpty(OpenProjectFileName) || forceSaveAs || invalidDirPath)
            {
                saveState = SaveAs();
            }
            else
            {
                try
                {
                    // A file that does not exist yet is treated as Normal, so it is written in
                    // place.
                    var attributes = System.IO.File.Exists(OpenProjectFileName)
                        ? System.IO.File.GetAttributes(OpenProjectFileName)
                        : System.IO.FileAttributes.Normal;
                    if ((attributes & System.IO.FileAttributes.ReadOnly) > 0)
                    {
                        saveState = SaveAs();
                    }
                    else
                    {
                        // Converted projects ask first: Yes writes to a new file, No overwrites
                        // the current file, and Cancel returns Canceled.
                        if (Model.IsConverted)
                        {
                            DialogResult result =
                                TaskDialog.MessageBox(TaskDialog.MainFormHandle, App.Properties.Resources.strSaveMigProjTitle,
                                    string.Format(App.Properties.Resources.strSaveMigProjMain,
                                        System.IO.Path.GetFileName(OpenProjectFileName)),
                                    string.Format(App.Properties.Resources.strSaveMigProjContent, Application.ProductVersion,
                                        Application.ProductName),
                                    TaskDialogButtons.YesNoCancel, SysIcons.Question, false);
                            switch (result)
                            {
                                case DialogResult.Yes:
                                    saveState = SaveAs();
                                    break;
                                case DialogResult.No:
                                    saveState = Save(OpenProjectFileName);
                                    break;
                                case DialogResult.Cancel:
                                    // this is not an error, so... yeah this will not overwritte the success on aborting a save process
                                    saveState = SaveState.Canceled();
                                    break;
                            }
                        }
                        else
                        {
                            saveState = Save(OpenProjectFileName);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only exceptions from this block arrive here, such as those from reading file
                    // attributes; Save(string) catches its own errors.
                    RcLogger.Error(this,
                        "Error getting file attributes while storing the project of the file \"" +
                        OpenProjectFileName + "\".", e);
                    saveState = SaveState.Failed(e.Message);
                }
            }

            // Failures that carry a description are shown with a Retry option. A failure without a
            // description is returned silently.
            if (!saveState.IsSuccess && !string.IsNullOrEmpty(saveState.Description))
            {
                var result = TaskDialog.MessageBox(
                    string.Format(App.Properties.Resources.strFailedToSavePrjMain, System.IO.Path.GetFileName(OpenProjectFileName)),
                    saveState.Description ?? App.Properties.Resources.strSaveProjectErrUnknownErroroccurred,
                    TaskDialogButtons.CancelRetry, SysIcons.Warning);
                if (result == DialogResult.Retry)
                {
                    // A retry repeats the whole decision and returns its result directly, so
                    // RcSettings.Save runs inside that retry call.
                    return Save(forceSaveAs);
                }
            };
            // Application settings are saved whatever the outcome of the project save.
            RcSettings.Save();

            return saveState;
        }

        /// <summary>
        /// Collects every change into one command list and pushes it as a single undoable step, so
        /// undo reverts all of the related changes together.
        /// </summary>
        public void SetSystemLogger(Platform platform)
        {
            var vehicle = platform.getVehicle();
            var oldLogger = vehicle.SystemLogger as Platform;
            // Choosing the current system logger again does nothing.
            if (Equals(platform, oldLogger))
            {
                return;
            }

            var commands = new List<ICmd>();
            // Moving from a platform that supports time master to one that does not needs
            // confirmation. Cancel aborts before any command is queued.
            if (oldLogger?.SupportsTimeMaster == true && !platform.SupportsTimeMaster)
            {
                var result = TaskDialog.MessageBox(TaskDialog.TopmostFormHandle, Application.ProductName,
                    App.Properties.Resources.strSetSysLogger,
                    string.Format(App.Properties.Resources.strLoggerDisable, platform.Name),
                    TaskDialogButtons.OKCancel, SysIcons.Information, false);
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                // Disable logging on all other loggers
                foreach (PlatformLogger logger in vehicle.GetAvailableLoggerDevices(false, false))
                {
                    // Only loggers other than the new platform that currently log are queued, each
                    // with its old and new value.
                    if (!Equals(logger, platform) && logger.EnableLogging)
                    {
                        commands.Add(new CmdValueChanged(logger, "EnableLogging", logger.EnableLogging, false, null));
                    }
                }
            }

            // Also true when there is no old logger, because a null capability never equals the
            // new platform's true or false value.
            if (oldLogger?.SupportsTimeMaster != platform.SupportsTimeMaster)
            {
                var question = string.Format(App.Properties.Resources.strTeleSwitchQry, oldLogger?.Name, platform.Name);
                var telemetries = vehicle.getDirectBoxElementList<TelemetryFM40>();
                // The telemetry link is only offered when the vehicle has exactly one telemetry
                // device; with zero or several, nothing is changed.
                var telemetry = telemetries.Count == 1 ? telemetries.First() : null;
                if (telemetry != null)
                {
                    // Needs a real logger device that the telemetry does not already use, plus a
                    // Yes from the user.
                    if (platform is PlatformLogger platformLogger && platformLogger.IsRealLoggerDevice &&
                        telemetry.Logger != platform &&
                        TaskDialog.MessageBox(TaskDialog.TopmostFormHandle, Application.ProductName,
                            App.Properties.Resources.strSetSysLogger, question,
                            TaskDialogButtons.YesNo, SysIcons.Question, false) == DialogResult.Yes)
                    {
                        commands.Add(new CmdValueChanged(telemetry, "Logger", telemetry.Logger, platform, null));
                    }
                }
            }

            // The system logger change is added last, after any logging and telemetry changes
            // queued above.
            commands.Add(new CmdValueChanged(vehicle, "SystemLogger", oldLogger, platform, null));
            CmdStack.add(new CmdActionList(commands,
                string.Format(
                    platform.SupportsTimeMaster
                        ? App.Properties.Resources.strSetTimeMasterTo
                        : App.Properties.Resources.strSetSysLoggerTo, platform.Name)), true);
        }

        /// <summary>
        /// Prints the current project.
        /// </summary>
        public void printProject()
        {
            // A project without a vehicle has nothing to print.
            if (Model.Box.getDirectBoxElement<Vehicle>() == null)
            {
                return;
            }

            try
            {
                RcLogger.Info(this, "Print project " + OpenProjectFileName + "...");
                mView.UpdateProgramStatusText("Preparing Print Data...", LogLevel.Message);
                mView.SetupProgramStatusBar(100, 10);

                if (!System.IO.Directory.Exists(BoxElement.mPrintDirPath))
                {
                    System.IO.Directory.CreateDirectory(BoxElement.mPrintDirPath);
                }

                // The logo is written into the print folder on every call, before the selection
                // dialog opens.
                App.Properties.Resources.Logo.Save(System.IO.Path.Combine(BoxElement.mPrintDirPath, "Logo.jpg"),
                    ImageFormat.Jpeg);

                // If the dialog is canceled, the method returns early; the finally block still
                // resets the status text and the progress bar.
                using (var dlgPrint = new PrintSelectionDlg())
                {
                    if (dlgPrint.ShowDialog(mView) != DialogResult.OK)
                    {
                        return;
                    }

                    Model.PrintProject(BoxElement.mPrintDirPath, dlgPrint.DontPrint);
                }
            }
            finally
            {
                mView.ResetProgramStatusText(null, EventArgs.Empty);
                mView.SetupProgramStatusBar(0, 0);
            }
        }

        #region New Project
        /// <summary>
        /// Creates a new project.
        /// </summary>
        public void newProject()
        {
            // Same offline scope as open, so polling does not touch the model while it is
            // replaced.
            RcLogger.InfoFormat(this, "New project...");
            using (new ConnectionResetter())
            {
                // Unregister GUI objects
                mView.startNewModel();
                Model.clear(mView);

                // Create the new box and project objects...
                Model.newProject();

                // Register Project components ...
                AdministratorDevice.registerObserver((IAdminObserver)BoxElement.mBox);
                // The license roles and startup license are reset before the vehicle is built and
                // before InitLicenseRoles reads them.
                BoxElement.ClearLicenseRolesController();
                LicenseVerifier.LoadStartupLicense();

                Vehicle lVehicle = new Vehicle(App.Properties.Resources.strNewProject);
                Model.Box.AddBoxElement(new BoxElement[] { lVehicle }, false, -1);

                // Prevent the deserialization of the v1.x.x box into a v2.x.x box
                Model.Box.ChildElements.Add(new Box.DeserializerPreventer());

                if (lVehicle != null)
                {
                    mView.CreateOrOpenSystemOverViewDocument(lVehicle);
                    lVehicle.selectedBoxElement(mView, lVehicle);
                }

                // Both flags are cleared after setup, so adding the default vehicle does not leave
                // the new project marked as changed.
                Model.IsConverted = false;
                Model.IsDirty = false;

                InitLicenseRoles();

                mView.UpdateDeviceToolboxByNewLicense();
                mView.UpdateTitle();
                // Called inside the offline scope, before the box is switched back online.
                mView.endNewModel();
            }
        }
        #endregion New Project

        #region UI
        /// <summary>
        /// Determines how close to quit the application.
        /// Either directly or after saving the project.
        /// </summary>
        public void mainWindowClosing(CancelEventArgs e)
        {
            // Clean projects close without a prompt, and e is left unchanged.
            if (Model.IsDirty)
            {
                // A license limited to race mode offers no Cancel, so the user must save or
                // discard.
                var result = TaskDialog.MessageBox(App.Properties.Resources.strProjectChanged, App.Properties.Resources.strSaveBeforeExit,
                    LicenseVerifier.LicenseProperties.RaceModeOnly ? TaskDialogButtons.YesNo : TaskDialogButtons.YesNoCancel,
                    SysIcons.Question);
                switch (result)
                {
                    case DialogResult.Yes:
                        // Do not close application if the save was aborted.
                        var saveState = Save(false);
                        // A failed or canceled save keeps the window open.
                        e.Cancel = !saveState.IsSuccess;
                        break;
                    // Close the application without saving.
                    case DialogResult.No:
                        e.Cancel = false;
                        break;
                    // Cancel, or any other dialog result, keeps the window open.
                    default:
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Acts as a toggle. If the page is already current, the element's ribbon view is hidden.
        /// Otherwise the page is switched, and the element is shown only when the switch succeeds.
        /// </summary>
        public void Show(RibbonPageType page, BoxElement element)
        {
            void show(bool visible)
            {
                if (visible)
                {
                    if (mView.RibbonManager.ChangePage(page, null))
                    {
                        mView.RibbonManager.Show(element, visible);
                    }
                }
                else
                {
                    mView.RibbonManager.Show(element, visible);
                }
            }

            // A running macro can veto the page change.
            if (!MacroExecutionEngine.Instance.QueryContinue(mView, null))
            {
                return;
            }

            if (mView.RibbonManager.CurrentPage == page)
            {
                show(false);
            }
            else
            {
                show(true);
            }
        }

        #endregion UI
        #region ProjectViewObserver
        void IProjectViewObserver.open(BoxElement boxElement)
        {
            OpenBoxElement(boxElement);
        }

        /// called by Drop(object sender, BoxElementSet boxElements)
        void IProjectViewObserver.drop(object sender, BoxElementSet boxElements)
        {
            if (boxElements.Count > 0)
            {
                // The element set is wrapped in a copy drag operation so it goes through the same
                // drop handling as a mouse drop. An empty set is ignored.
                mView.performKeyboardBasedDropOperationToView(sender, new DragEventArgs(new DataObject(boxElements), 0, 0, 0,
                    DragDropEffects.Copy, DragDropEffects.None));
            }
        }

        /// called by Drop(object sender, NavBarDragDrop dropElement)
        void IProjectViewObserver.drop(object sender, DragEventArgs dropElement)
        {
            // A null drag argument is ignored.
            if (dropElement != null)
            {
                mView.performKeyboardBasedDropOperationToView(sender, dropElement);
            }
        }
        #endregion ProjectViewObserver
        #region properties
        #endregion properties
        #region private functions
        ///<summary>
        ///Invokes the save dialog in order to choose file location
        ///</summary>
        ///<returns>
        ///   the state of the save operation
        ///</returns>
        private SaveState SaveAs()
        {
            // Free space is checked before the dialog is shown, so the user is not asked for a
            // name that cannot be saved.
            if (!ApplicationPaths.IsTempDriveAvailable(null))
            {
                return SaveState.Failed("Not enough disk space available to store the project.");
            }
            // The current name of the project to save
            string fullname = OpenProjectFileName;

            SaveFileDialog dlgSave = ApplicationPaths.GetSaveFileDlg();
            dlgSave.Title = App.Properties.Resources.strSaveProjectAs;
            dlgSave.InitialDirectory = ApplicationPaths.AppLastProjectPath;
            dlgSave.Filter = App.Properties.Resources.strProjectFileFilter;
            dlgSave.DefaultExt = "rlp";

            // A project that has never been saved is offered the default new-project name.
            if (string.IsNullOrEmpty(fullname))
                dlgSave.FileName = App.Properties.Resources.strNewProject;
            else
                dlgSave.FileName = fullname;

            if (dlgSave.ShowDialog(mView) != DialogResult.OK)
                return SaveState.Canceled();

            if (string.IsNullOrEmpty(dlgSave.FileName))
            {
                return SaveState.Failed("An invalid or empty filename was set.");
            }

            var save = Save(dlgSave.FileName);
            if (save.IsSuccess)
            {
                // The title is refreshed only after a successful write.
                mView.UpdateTitle();
            }

            return save;
        }

        /// <summary>
        /// Saves a project to file
        /// </summary>
        /// <param name="fileName">The to be saved project's filename.</param>
        /// <returns>The state of the save operation.</returns>
        private SaveState Save(string fileName)
        {
            // The dirty and converted flags are cleared only when the model reports success.
            // Exceptions become a failed state carrying their message, and the cursor is restored
            // in every case.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var save = Model.SaveProject(fileName, true);
                if (save.IsSuccess)
                {
                    Model.IsDirty = false;
                    Model.IsConverted = false;
                }

                return save;
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "An exception occurred while saving the projet into the the file \"" +
                                     fileName + "\".", e);
                return SaveState.Failed(e.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion private functions
        #region Polling of connection status
        private void ConnectionThreadMethod()
        {
            // WaitOne returns false when the poll time runs out, which starts another round, and
            // true once Dispose sets the event, which ends the loop.
            while (!mCancelEvent.WaitOne(DeviceController.PollTime))
            {
                try
                {
                    // Offline work or a signalled DisableTryConnect skips the round; WaitOne(0)
                    // tests the signal without blocking. The continue also skips the status flag
                    // reset at the end of the loop.
                    if (((Box)Model.Box).WorkOffline || Ecu.DisableTryConnect.WaitOne(0))
                        continue;

                    // Only devices that have a device configuration are asked to connect.
                    var listEcuSeenByAdmin =
                        Model.Box.getDirectBoxElement<Vehicle>()?.getSynchronizeDevices()
                            .Where(x => x.GetDeviceConfiguration() != null);

                    // One timestamp is shared by every connection attempt in this round.
                    var now = Kernel32Imports.GetTickCount64();

                    if (listEcuSeenByAdmin != null && listEcuSeenByAdmin.Any())
                    {
                        // The status button flag is false while connection attempts run and is set
                        // back to true after the round.
                        mView.btnStatus.Tag = false;

                        // One task per device. WaitAll blocks until all have finished, so rounds
                        // never overlap. A failing task surfaces as an exception caught below.
                        var importList = new System.Collections.Generic.List<Task>(listEcuSeenByAdmin.Select(ecu =>
                        {
                            return Task.Factory.StartNew(() => { ecu.TryToConnect(now); });
                        }));

                        // Wait for all the tasks to complete before before enabling polling again
                        Task.WaitAll(importList.ToArray());
                    }
                }
                catch
                {
                    // if an exception occurs in the thread it has to be ignored
                }

                mView.btnStatus.Tag = true;
            }
        }
        #endregion Polling of connection status

        #region Selection Reset

        /// <summary>
        /// Switches to the ribbon page that fits the element's type and then selects it. Unmatched
        /// types are only selected.
        /// </summary>
        public void OpenBoxElement(BoxElement boxElement)
        {
            if (!MacroExecutionEngine.Instance.QueryContinue(mView, null))
            {
                return;
            }

            // LED sources under either display group type open a dialog instead, and return
            // without changing the selection.
            if (boxElement is LEDSource ledSource)
            {
                if (ledSource.getParent<GroupDisplayCASM3>() != null || ledSource.getParent<GroupDisplayDDU10>() != null)
                {
                    LEDSourceDialogController.ShowDialog(ledSource);
                    return;
                }
            }

            boxElement.BeforeCorrespondingDocumentOpen();

            // switch features and open documents appropriately
            if (
                boxElement is TelemetryFM40 ||
                boxElement is GroupLogger || boxElement is LoggingContainer || boxElement is LoggingGroup || boxElement is LoggingChannelBase
            )
            {
                // The type lists are tested in order, so an element matching several lists goes to
                // the first page that matches.
                Show(RibbonPageType.Measurement, boxElement);
            }
            else if (
                boxElement is GroupDisplay || boxElement is DisplayPageBase ||
                boxElement is RaceCon.Model.Menu || boxElement is DisplayStyle || 
                boxElement is XmlDisplayElementBase || boxElement is DDUXElement ||
                boxElement is DisplayAlarmArea || boxElement is DisplayAlarmContainer || boxElement is LEDSource
            )
            {
                Show(RibbonPageType.Display, boxElement);
            }
            else if (
                boxElement is GroupAdjustment || boxElement is PLGroupAdjustmentContainer || boxElement is PLGroupAdjustmentSource || 
                boxElement is LapTrigger || boxElement is SpeedCalculated || boxElement is FuelConsumption || boxElement is ChannelContainer ||
                boxElement is PlatformLogger || boxElement is MasterDeviceGroup || boxElement is MasterDeviceBase || boxElement is PlatformSensorBox ||
                boxElement is Device || boxElement is MacroAction || boxElement is Macro || boxElement is MacroContainer || boxElement is Event || 
                boxElement is EventContainer || boxElement is CanRouting || boxElement is Vehicle || boxElement is Pin || boxElement is CanOutChannel ||
                boxElement is CanBus || boxElement is CanOutChannelContainer || boxElement is UserChannel ||
                boxElement is ChannelMasterDevice || boxElement is ChannelECU || boxElement is ChannelECUUser || boxElement is ChannelCan ||
                boxElement is MathSourceContainer || boxElement is ConditionSourceContainer || 
                boxElement is MathSource || boxElement is ConditionalSourceFunction || boxElement is VariableContainer || boxElement is ChannelVariable ||
                boxElement is MeasurementSourceBase || boxElement is MeasurementFolderContainer
            )
            {
                Show(RibbonPageType.Project, boxElement);
            }
            else if (boxElement is MeasurementFolder || boxElement is MeasurementPage || boxElement is MeasurementElement)
            {
                Show(RibbonPageType.Online, boxElement);
            }
            else if (boxElement is ChartMeasurement || boxElement is CharInfo)
            {
                // Charts and char infos are shown and selected through their parent element.
                boxElement = boxElement.Parent;
                Show(RibbonPageType.Online, boxElement);
            }

            // Finally set selected BoxElement
            // Prevents endless recursion and weird situations, when focused document did not set displaymode before.
            BoxElement.mBox.selectedBoxElement(this, boxElement);
        }
        #endregion Selection Reset

        #region Guard for Polling
        /// <summary>
        /// Takes the box offline on construction and switches it back online on disposal only if it
        /// was online before, so a user's own offline choice is kept.
        /// </summary>
        private sealed class ConnectionResetter : IDisposable
        {
            private bool NeedsToGoOnline;

            public ConnectionResetter()
            {
                var box = ((RaceCon.Model.Box)BoxElement.mBox);

                // Recorded once, so disposal restores exactly the state found at construction.
                NeedsToGoOnline = !box.WorkOffline;
                if (NeedsToGoOnline)
                {
                    // there a lock in it. The Polling is only gone offline afterwards
                    box.SetWorkOffline(true, true);
                }
            }

            void IDisposable.Dispose()
            {
                if (NeedsToGoOnline)
                {
                    ((RaceCon.Model.Box)BoxElement.mBox).SetWorkOffline(false, true);
                }
            }
        }
        #endregion Guard for Polling
    }
}
