/*
 * Keeps the main window's status bar, ribbon, docking panels and document tabs in step with device
 * and model state, and runs the application's periodic work from the idle loop. Device events
 * marshal indicator updates onto the UI thread with BeginInvoke. onIdle increments mIdleCounter on
 * each pass and uses it to pace periodic work. It also consumes flags that other code raises to
 * request deferred status bar and ribbon refreshes. Ribbon page changes can be cancelled by the
 * macro engine or when the target page has no devices. Flash dialogs run with every device's
 * resources released and recreate them afterwards.
 */
using System;
using ObmeTor.GuiLayer;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Layout;
using GardeVik.Dialogs.TaskDialog;
using RaceCon.Licensing;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using static RaceCon.DeviceLayer.FlashEcu.KWPFwFlash;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using App.Properties;
using ECCFile = RaceCon.Common.ECCFile;
using RaceCon.GuiLayer.Ribbon;
using static RaceCon.GuiLayer.CommandLayer;

namespace RaceCon.GuiLayer
{

    internal sealed partial class MainView
    {
        #region wavy devices enabled VS status

        /// <summary>
        /// Only the Opened and Registered states write a log line; any other state just refreshes
        /// the indicator.
        /// </summary>
        private void CANDevice_StatusChanged(object sender, EventArgs e)
        {
            // The sender must be a CANDevice; any other sender makes this cast throw
            // InvalidCastException.
            var devCan = (CANDevice) sender;
            switch (devCan.DeviceState)
            {
                case DeviceState.Opened:
                    MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strConnected, devCan));
                    break;
                case DeviceState.Registered:
                    MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strDisconnectedFrom, devCan));
                    break;

            }

            // The state is read again inside the delegate, so the glyph shows the device state
            // when the UI thread runs it, not when the event fired.
            BeginInvoke(new Action(() =>
            {
            	bsiCANIndicator.Glyph = devCan.DeviceState == DeviceState.Opened ?
                    App.Properties.Resources.MSAonline : App.Properties.Resources.MSAoffline;
                bsiCANIndicator.Hint = devCan.Description;
            }));
        }

        /// <summary>
        /// As with the CAN indicator, IsNetworkOnline is read when the posted delegate runs on the
        /// UI thread, so the handler can be raised from any thread.
        /// </summary>
        private void AdministratorDevice_NetworkStatusChanged(object sender, EventArgs e)
        {
            BeginInvoke(new Action(() =>
            {
                bsiLANIndicator.Glyph = AdministratorDevice.IsNetworkOnline ?
                    App.Properties.Resources.LANonline : App.Properties.Resources.LANoffline;
            }));
        }

        #endregion wavy devices enabled VS status

        #region IDLE - special handling

        /// <summary>
        /// Handles the Idle event of the Application control.
        /// </summary>
        internal void onIdle()
        {
            // Before the window exists or once disposal starts, the pass does nothing, so none of
            // the child views and controls below are touched in those states.
            if (!IsHandleCreated || Disposing || IsDisposed) return;

            // The counter paces the modulo checks further down: Rotatory_Tick runs on every 10th
            // pass, and the memory probe runs on every (checkMemoryTimeSec * 5)th pass.
            ++mIdleCounter;

            // Only the project view receives the counter, so it can pace its own work.
            if (!mCtrlProjectView.IsDisposed) mCtrlProjectView.onIdle(mIdleCounter);
            if (!mCtrlDataView.IsDisposed) mCtrlDataView.onIdle();
            if (!mCtrlPropertyView.IsDisposed) mCtrlPropertyView.OnIdle();


            if (mModel != null)
            {
                // this allows the measurement timer to step,
                // allows the models to do heartbeat tasks etc
                mModel.onIdle();
            }

            if (mModel != null && !SuppressTitleUpdates) Text = GetTitleText(mModel != null && mModel.IsDirty);

            // The property pattern checks DocumentView and its Documents collection for null in
            // one step.
            if (DocumentView?.Documents is { } documents)
            {
                // Documents being disposed are skipped. ToList takes a snapshot, so documents
                // opened or closed during a view's OnIdle cannot disturb the loop below.
                var baseViews = documents.Where(x => !x.IsDisposing && x is BaseView).Cast<BaseView>().ToList();
                foreach (var view in baseViews)
                {
                    view.OnIdle(mIdleCounter);
                }
            }

            // need to refresh the measurement mode periodic grid values
            if (mRaceModeForm != null && !mRaceModeForm.IsDisposed)
            {
                mRaceModeForm.onIdle();
            }

            // Only when not using the NetworkListener (Workflows), we have to do this
            if (mIdleCounter % 10 == 0 && !mBox.WorkOffline)
            {
                Rotatory_Tick(this, EventArgs.Empty);
            }

            UpdateFaultState();

            // Check if one of the device is able to cut or copy
            lock (SelectionController.SelectedElements)
            {
                bool isCopyAvailable = false;
                bool isCutAvailable = false;
                foreach (var box in SelectionController.SelectedElements.Keys)
                {
                    if (!isCutAvailable && box.canCut()) isCutAvailable = true;
                    if (!isCopyAvailable && box.canCopy()) isCopyAvailable = true;
                }

                mCutAvailable = isCutAvailable;
                mCopyAvailable = isCopyAvailable;
            }

            if (mForceWPRPGUIUpdate && mCtrlDataView != null)
            {
              mForceWPRPGUIUpdate = false;
            }

            // Check it every 5 seconds
            if (mIdleCounter % (checkMemoryTimeSec * 5) == 0 && !mIsMemoryLimitMsgBoxOpen)
            {
                CheckForInsufficientMemory();
            }

            // A raised flag is consumed on the next pass, so the temporary selection is reset
            // exactly once per raise.
            if (mContextOpened)
            {
                mContextOpened = false;
                SelectionController.resetTempSelection();
            }

            // Any number of requests raised between idle passes collapse into a single status bar
            // update.
            if (isUpdateSelectionContextNeeded)
            {
                isUpdateSelectionContextNeeded = false;
                UpdateSelectionContextInStatusBar();
            }

            // The flag is cleared even while race mode is open. In that case the ribbon refresh is
            // skipped rather than kept for a later pass.
            if (isUpdateRibbonNeeded)
            {
                isUpdateRibbonNeeded = false;
                if (mRaceModeForm == null)
                    RefreshRibbon();
            }

            mController.ApiController.OnIdle();
        }

        /// <summary>
        /// Checks every five seconds if the current memory used by this application is some megabytes above the allowed set memory.
        /// Displays message box to overtake an action like save, close or simple ok to prevent the software from shutting down.
        /// </summary>
        /// <remarks>The seconds to check and the limit will be changed by option dialog.</remarks>
        private void CheckForInsufficientMemory()
        {
            try
            {
                // MemoryFailPoint throws InsufficientMemoryException when the given number of
                // megabytes cannot be reserved. The object is disposed at once because it is only
                // used as a probe.
                using (new MemoryFailPoint(RcSettings.Default.MemoryLimitMBBeforeWarning)) { }
            }
            catch (InsufficientMemoryException)
            {
                // The flag is raised before the log entry and the dialog, so idle passes that run
                // while the dialog is open skip the probe.
                mIsMemoryLimitMsgBoxOpen = true;

                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strLowMemoryInfoLog,
                                                                           Application.ProductName));

                DialogResult answer =
                    TaskDialog.MessageBox(App.Properties.Resources.strDoYouWantToSave,
                                          string.Format(App.Properties.Resources.strYouAreRunningLowOnMemory,
                                                        Application.ProductName), TaskDialogButtons.YesNo,
                                          SysIcons.Error);
                // Yes saves through the controller. No only dismisses the warning.
                if (answer == DialogResult.Yes) mController.Save(false);
            }
            catch (NotImplementedException)
            {
                // Mono has no MemoryFailPoint: there is nothing to probe.
            }
            finally
            {
                // The flag is cleared on every path, including the path with no shortage, so the
                // next scheduled probe can run.
                mIsMemoryLimitMsgBoxOpen = false;
            }
        }

        #endregion

        /// <summary>
        /// A null device is passed straight through to the vehicle's ClearFaultMemory. The vehicle
        /// lookup itself is used without a null check.
        /// </summary>
        internal void ClearFaultMemory(Device device = null)
        {
            mBox.getDirectBoxElement<Vehicle>().ClearFaultMemory(device);
        }

        private void OnClearFaultMemory(object sender, ItemClickEventArgs e)
        {
            // A Tag that is not a Device becomes null, which takes the null path of
            // ClearFaultMemory.
            ClearFaultMemory(e.Item.Tag as Device);
        }

        /// <summary>
        /// The ribbon switches to the System page first, with the device passed along. The first
        /// matching type check picks the view class for the sheet. A device that matches none of
        /// the three types still causes the page switch but opens no sheet.
        /// </summary>
        internal void OpenFaultMemorySheet(Device device)
        {
            if (RibbonManager.CurrentPage != RibbonPageType.System)
                RibbonManager.ChangePage(RibbonPageType.System, device);

            if (device is PlatformSensorBox)
                DocumentFactory.CreateOrOpenSpecificSheet<BaseViewController,PlatformSensorBoxView,ECUFaultMemorySheet>(mModel, device, DocumentView);
            else if (device is PlatformLogger)
                DocumentFactory.CreateOrOpenSpecificSheet<BaseViewController,PlatformLoggerView,ECUFaultMemorySheet>(mModel, device, DocumentView);
            else if (device is Ecu)
                DocumentFactory.CreateOrOpenSpecificSheet<BaseViewController,DeviceView,ECUFaultMemorySheet>(mModel, device, DocumentView);
        }

        private void OnOpenFaultMemorySheet(object sender, ItemClickEventArgs e)
        {
            OpenFaultMemorySheet(e.Item.Tag as Device);
        }

        /// <summary>
        /// Each case copies one setting into its cached field or applies it right away. Property
        /// names are matched as literal strings, and names not listed are ignored.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CheckMemoryTimeSec":
                    checkMemoryTimeSec = RcSettings.Default.CheckMemoryTimeSec;
                    break;
                case "StatusDisplaySelectionContext":
                    statusDisplaySelectionContext = RcSettings.Default.StatusDisplaySelectionContext;
                    UpdateSelectionContext(statusDisplaySelectionContext);
                    break;

                case "StatusDisplayFaults":
                    statusDisplayFaults = RcSettings.Default.StatusDisplayFaults;
                    bsiFaultMemoryStatus.Visibility = statusDisplayFaults ? BarItemVisibility.Always : BarItemVisibility.Never;
                    break;
                case "UserInterfaceExpert":
                    // Turning expert mode off moves every device back to WorkPage. Turning it on
                    // leaves the pages as they are.
                    if (!RcSettings.Default.UserInterfaceExpert) mBox.forceDevicesToPage(DevicePage.WorkPage);
                    break;
                case "CANCfg":
                    CANDevice.ChangeConfig();
                    break;
                case "NCIgnore":
                    // Notifications are enabled exactly when NCIgnore is false.
                    NotificationEnabled = !RcSettings.Default.NCIgnore;
                    break;
            }
        }


        /// <summary>
        /// The splash fades, the macro engine may veto, and an active measurement sheet is captured
        /// only while the Measurement page is shown, in which case the ribbon is hidden. Race mode
        /// then runs modally, and afterwards the ribbon can be shown again for the sheet that race
        /// mode left active.
        /// </summary>
        private void openRaceMode()
        {

            Splash.Fadeout();

            if (!MacroExecutionEngine.Instance.QueryContinue(this))
            {
                return;
            }
            BoxElement selectedSheet = null;
            object sheet = DocumentsContainer.GetActiveSheet();
            if (sheet is MeasurementBaseSheet && RibbonManager.CurrentPage == RibbonPageType.Measurement)
            {
                selectedSheet = (sheet as MeasurementBaseSheet).BoxElement;
                RibbonManager.Hide();
               
            }


            RcLogger.InfoFormat(this, "Start Racemode...");
            // While the dialog is open, mRaceModeForm is set, so onIdle forwards idle work to it
            // and skips ribbon refreshes. ActiveSheet is read inside the using block, before the
            // form is disposed.
            using (var raceModeForm = mRaceModeForm = new RaceModeForm(this, mModel, selectedSheet, mLastNotHandledLogMessage))
            {
                raceModeForm.ShowDialog(this);
                selectedSheet = mRaceModeForm.ActiveSheet;
                SetWorkOffline(mBox.WorkOffline);
            }
            RcLogger.InfoFormat(this, "Closed Racemode...");
            mRaceModeForm = null;
            
            // Show is called only when the last active race mode sheet is a MeasurementPage.
            if (RibbonManager.CurrentPage == RibbonPageType.Measurement)
            {
                var activeMeasurement = selectedSheet as MeasurementPage;
                if (activeMeasurement != null) RibbonManager.Show(activeMeasurement);
            }
              
        }

        /// <summary>
        /// Every device's resources are released before the modal dialog opens. The finally block
        /// recreates them even if the dialog throws.
        /// </summary>
        private void showFlashDialog(Form dlg)
        {
            try
            {
                forceConnectingDevices(false);
                dlg.ShowDialog(this);
            }
            finally
            {
                forceConnectingDevices(true);
            }
        }

        /// <summary>
        /// Only devices that sit directly under vehicles that sit directly under the box are
        /// collected. The wait cursor is restored in finally whatever happens.
        /// </summary>
        private void forceConnectingDevices(bool reconnecting)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var vehicles = mModel.Box.getDirectBoxElementList<Vehicle>();
                var devices = new List<Device>();

                foreach (var vehicle in vehicles)
                {
                    var devicesInVehicle = vehicle.getDirectBoxElementList<Device>();
                    devices.AddRange(devicesInVehicle);
                }

                foreach (var device in devices)
                {
                    if (reconnecting) device.recreateResources();
                    else device.freeResources();
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Only a boxed int Tag opens the notification details; any other Tag is ignored.
        /// </summary>
        private void bsiErrorNotification_Click(object sender, ItemClickEventArgs e)
        {
            var tag = e.Item.Tag;
            if (tag is int) ShowNotificationDetails(this, (int)tag);
        }

        /// <summary>
        /// Unchecks the ribbon toggle that belongs to the panel the user closed, keeping button and
        /// panel in step. Panels not listed here are ignored.
        /// </summary>
        private void DockPanelClosedPanel(object sender, DockPanelEventArgs e)
        {
            if (e.Panel == dpToolbox)
                btnToolbox.Checked = false;
            else if (e.Panel == dpInfoLog)
                btnInfoLog.Checked = false;
            else if (e.Panel == dpSYSLog)
                btnSysLog.Checked = false;
            else if (e.Panel == dpCANLog)
                btnCanLog.Checked = false;
            else if (e.Panel == dpXCPLog)
                btnXCPLog.Checked = false;
            else if (e.Panel == dpProject)
                btnProjectTree.Checked = false;
            else if (e.Panel == dpProperties)
                btnProperties.Checked = false;
            else if (e.Panel == dpData)
                btnDataView.Checked = false;
        }

        #region document view events

        private void DocumentViewQueryControl(object sender, QueryControlEventArgs e)
        {
            // Documents that are not a BaseView, or whose control comes back null, get an empty
            // Control, so the document view is never handed null.
            e.Control = (e.Document as BaseView)?.InitializeAndGetBaseControl() ?? new Control();
        }

        private void DocumentViewShowingDockGuides(object sender, ShowingDockGuidesEventArgs e)
        {
            if (!e.Document.IsDockPanel)
            {
                // Dragging a regular document tab shows no dock guides; only dock panels get them.
                e.Configuration.DisableAllGuides();
            }
        }

        /// <summary>
        /// Activates the document under the cursor.
        /// </summary>
        private void MainView_DragOver(object sender, DragEventArgs e)
        {
            // DragEventArgs carries screen coordinates, so they are converted to client
            // coordinates before the hit test. Activation happens only when a different document
            // is under the cursor.
            var hitInfo = DocumentManager.CalcHitInfo(DocumentManager.ScreenToClient(new Point(e.X, e.Y)));
            if (hitInfo.Document != null && !Equals(DocumentsContainer.ActiveDocument, hitInfo.Document))
                DocumentsContainer.ActivateDocument(hitInfo.Document.Control);
        }

        private void DocumentView_DocumentDeactivated(object sender, DocumentEventArgs e)
        {
            (e.Document as BaseTabbedDocument)?.UpdateVisibility(false);
        }


        /// <summary>
        /// Outside the System page, activating a sheet also selects its box element in the model
        /// before the tab's visibility is updated.
        /// </summary>
        private void DocumentView_DocumentActivated(object sender, DocumentEventArgs e)
        {
            if (RibbonManager.CurrentPage != RibbonPageType.System)
            {
                var sheet = DocumentsContainer.GetActiveSheet() as BaseSheet;
                if(sheet != null)
                    mBox.selectedBoxElement(this, sheet.BoxElement);
            }

            (e.Document as BaseTabbedDocument)?.UpdateVisibility(true);
        }

        /// <summary>
        /// Clicking a tab is cancelled whenever the macro engine answers that work should not
        /// continue.
        /// </summary>
        private void DocumentViewTabMouseActivating(object sender, DocumentCancelEventArgs e)
        {
            e.Cancel = !MacroExecutionEngine.Instance.QueryContinue(this);
        }

        #endregion

        #region ribbon support


        /// <summary>
        /// Returns the matching ribbon page type for the given page name. -1 on unknown.
        /// </summary>
        private static RibbonPageType GetPageType(string pageName)
        {
            // Page control names that are not listed map to Unknown, which
            // rbnMain_SelectedPageChanged ignores.
            switch (pageName)
            {
                case "pagSystem":
                    return RibbonPageType.System;
                case "pagLog":
                    return RibbonPageType.Log;
                case "pagDsp":
                    return RibbonPageType.Dsp;
                case "pagCM":
                    return RibbonPageType.Measurement;
                default:
                    return RibbonPageType.Unknown;
            }
          
        }

        /// <summary>
        /// e.Page is the page being entered, while CurrentPageType is still the page being left.
        /// The toolbox visibility of the old page is saved unless the toolbox is hidden or the old
        /// page is System. Measurement and Dsp need macro approval and at least one device, or a
        /// device the user adds. Log needs only the device check. Unknown pages are never
        /// cancelled.
        /// </summary>
        private void rbnMain_SelectedPageChanging(object sender, RibbonPageChangingEventArgs e)
        {
            var currentPage = GetPageType(e.Page.Name);

            if (dpToolbox.Visibility != DockVisibility.Hidden && CurrentPageType != RibbonPageType.System)
                dpToolboxVisibility[CurrentPageType] = dpToolbox.Visibility;
   
            switch (currentPage)
            {
                case RibbonPageType.System:
                    dpToolbox.Visibility = dpToolboxVisibility[RibbonPageType.System];
                    if (!MacroExecutionEngine.Instance.QueryContinue(this))
                    {
                        e.Cancel = true;
                    }
                    break;

                case RibbonPageType.Measurement:
                case RibbonPageType.Dsp:

                    if (!MacroExecutionEngine.Instance.QueryContinue(this))
                    {
                        e.Cancel = true;
                    }
                    else if (!RibbonManager.GetDevices(currentPage).Any() && !addDevicesByUser(RibbonManager.GetSupportedDevices(currentPage)))
                    {
                        e.Cancel = true;
                    }
                    break;
                case RibbonPageType.Log:
                    if (!RibbonManager.GetDevices(currentPage, false).Any() && !addDevicesByUser(RibbonManager.GetSupportedDevices(currentPage)))
                    {
                        e.Cancel = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// The two handlers are added and removed as a pair. Enabling twice would make each handler
        /// run twice per page change, so calls should stay balanced.
        /// </summary>
        internal void SetPageChangedEvent(bool enable)
        {
            if (enable)
            {
                rbnMain.SelectedPageChanging += rbnMain_SelectedPageChanging;
                rbnMain.SelectedPageChanged += rbnMain_SelectedPageChanged;
            }
            else
            {
                rbnMain.SelectedPageChanged -= rbnMain_SelectedPageChanged;
                rbnMain.SelectedPageChanging -= rbnMain_SelectedPageChanging;
            }
        }

        /// <summary>
        /// Unknown pages return before drawing is suspended. Both updates run inside one
        /// suspend/resume, so the window repaints once.
        /// </summary>
        private void rbnMain_SelectedPageChanged(object sender, EventArgs e)
        {
            RibbonPageType pageType = GetPageType(rbnMain.SelectedPage.Name);

            if (pageType == RibbonPageType.Unknown)
                return;

            this.SuspendDrawing();
            {
                RibbonManager.PageChanged(pageType);
                mCtrlDataView.SetPageType(pageType);
            }
            this.ResumeDrawing(true);
        }


        #endregion

        #region Edit ribbon group events

        #region undo/redo


        /// <summary>
        /// The popup is closed first. One undo then runs per selected command; choosing the third
        /// entry gives CommandCount 3 and three undo calls. The cursor is reset in finally.
        /// </summary>
        private void ButtonUndo_CommandsExecute(object sender, CommandsExecuteEventArgs e)
        {
            try
            {
                btnUndo.DropDownControl.HidePopup();
                Cursor.Current = Cursors.WaitCursor;
                for (var i = 0; i < e.CommandCount; ++i)
                {
                    CmdStack.undo();
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ButtonRedo_CommandsExecute(object sender, CommandsExecuteEventArgs e)
        {
            try
            {
                btnRedo.DropDownControl.HidePopup();
                Cursor.Current = Cursors.WaitCursor;
                for (var i = 0; i < e.CommandCount; ++i)
                {
                    CmdStack.redo();
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// The list is rebuilt from the command stack on every popup, and the BeginInit/EndInit
        /// pair brackets the refill. On the first opening only, the popup is hidden and shown twice
        /// at the bottom-left of the button's first link; this needs the button to have at least
        /// one link.
        /// </summary>
        private void UndoCommandLayer_Popup(object sender, EventArgs e)
		{			
			var undoCommandLayer = btnUndo.DropDownControl as CommandLayer;

			if (undoCommandLayer != null)
			{
				undoCommandLayer.BeginInit();
				
				undoCommandLayer.Commands.Clear();

				foreach (var undoCommandPart in CmdStack.getUndoStringList())
					undoCommandLayer.Commands.Add(undoCommandPart);
				
				undoCommandLayer.EndInit();
				
				if (mFirstUndoDropdown) // first time, not always, no issue?!?!? (v14.1)
				{
					mFirstUndoDropdown = false;
					undoCommandLayer.HidePopup();
					var undoBounds = btnUndo.Links[0].ScreenBounds;
                    var undoPoint = new Point(undoBounds.X, undoBounds.Bottom);
                    undoCommandLayer.ShowPopup(undoPoint);
                    undoCommandLayer.HidePopup();
                    undoCommandLayer.ShowPopup(undoPoint);
				}
			}
		}
		
		/// <summary>
		/// Mirrors the undo popup, filled from the redo list, with its own first-opening flag.
		/// </summary>
		private void RedoCommandLayer_Popup(object sender, EventArgs e)
		{			
			var redoCommandLayer = btnRedo.DropDownControl as CommandLayer;
			
			if (redoCommandLayer != null)
			{
				redoCommandLayer.BeginInit();
				
				redoCommandLayer.Commands.Clear();

				foreach (var undoCommandPart in CmdStack.getRedoStringList())
					redoCommandLayer.Commands.Add(undoCommandPart);
				
				redoCommandLayer.EndInit();
				
				if (mFirstRedoDropdown) // first time, not always, no issue?!?!? (v14.1)
				{
					mFirstRedoDropdown = false;
					redoCommandLayer.HidePopup();
					var redoBounds = btnRedo.Links[0].ScreenBounds;
                    var redoPoint = new Point(redoBounds.X, redoBounds.Bottom);
                    redoCommandLayer.ShowPopup(redoPoint);
                    redoCommandLayer.HidePopup();
                    redoCommandLayer.ShowPopup(redoPoint);
				}
			}
		}
#endregion undo/redo
#endregion Edit ribbon group events

 #region Tools ribbon group events

        /// <summary>
        /// Checking the button saves the dock layout as a string and closes every panel. Closing
        /// runs from the last index to the first so lower indexes stay valid if closing removes
        /// panels. Unchecking restores the saved string and clears it.
        /// </summary>
        private void btnHideAll_Click(object sender, ItemClickEventArgs e)
        {
            this.SuspendDrawing();
            if (btnHideAll.Checked)
            {
                mTemporaryDockingLayout = dockManager.SerializeToString();

                // close from last to first
                for (var i = dockManager.Panels.Count - 1; i >= 0; --i)
                {
                    dockManager.Panels[i].Close();
                }
            }
            else
            {
                dockManager.DeserializeFromString(mTemporaryDockingLayout);
                mTemporaryDockingLayout = string.Empty;
            }
            RefreshRibbon();//always
            this.ResumeDrawing(true);
        }

        /// <summary>
        /// Clears both DDU layout settings, resets the ribbon layouts and discards any layout saved
        /// by Hide All, so that state is not restored later.
        /// </summary>
        private void btnDefaultLayout_Click(object sender, ItemClickEventArgs e)
        {
            this.SuspendDrawing();

            RcSettings.Default.DDULayout = RcSettings.Default.DDUAlarmLayout = null;
            this.RibbonManager.ResetLayouts();
            btnHideAll.Checked = false;
            mTemporaryDockingLayout = string.Empty;

            RefreshRibbon();
            this.ResumeDrawing(true);
        }

        /// <summary>
        /// Each firmware button follows the same pattern: log, build the dialog in a using block so
        /// it is disposed, and show it through showFlashDialog so device resources are released for
        /// the dialog's lifetime.
        /// </summary>
        private void btnUpdateMS4_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "UpdateFirmwareKWP");

            using (var dlg = new KWPFlashDlg(new FlashDevice(null), KWPFwFlash.EcuType.MS3_4, new PSTVRulesOverrideController().FileUsageWithOverride))
            {
                // lock all devices during flash process (e.g. PPEI)
                showFlashDialog(dlg);
            }
        }
        
        private void btnUpdateOthers_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "UpdateFirmwareFTP");
            using (var dlg = new FlashDlg(new FlashDevice(null), false))
            {
                // lock all devices during flash process (e.g. PPEI)
                showFlashDialog(dlg);
            }
        }

        private void btnUpdateMS15_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "UpdateFirmwareMS15");

            using (var dlg = new KWPFlashDlg(new FlashDevice(null), KWPFwFlash.EcuType.MS15, new PSTVRulesOverrideController().FileUsageWithOverride))
            {
                // lock all devices during flash process (e.g. PPEI)
                showFlashDialog(dlg);
            }
        }

        private void btnUpdateCanDevice_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "UpdateFirmwareCANDevice");

            using (var dlg = new MS25FlashDlg(new PSTVRulesOverrideController().FileUsageWithOverride, false))
            {
                // lock all devices during flash process (e.g. PPEI)
                showFlashDialog(dlg);
            }
        }

        private void btnUpdateXCP_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "UpdateFirmwareXCP");
            using (var dlg = new XCPFlashDlg(new FlashDevice(typeof(DevicePSU))))
            {
                // lock all devices during flash process (e.g. PPEI)
                showFlashDialog(dlg);
            }
        }

        private void btnUploadSyslog_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.InfoFormat(this, "Upload Syslog...");

            using (var dlg = new UploadSyslogDlg())
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// A missing vehicle or logger passes null to the dialog. An ApplicationException from
        /// creating or showing it is logged and swallowed; other exceptions propagate.
        /// </summary>
        private void btnFormatUsbStick_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "Format USB stick clicked...");

            try
            {
                var vehicle = mBox.getDirectBoxElement<Vehicle>();

                using (var dlg = new FormatUSBStickDlg(vehicle?.SystemLogger as PlatformLogger))
                {
                    dlg.ShowDialog(this);
                }
            }
            catch (ApplicationException ex)
            {
                RcLogger.Error(this, "Catched Exception", ex);
            }
        }

        private void btnCreateEditSensor_Click(object sender, ItemClickEventArgs e)
        {
            RcLogger.Info(this, "Create/Edit sensor clicked...");
            
            using (var wizDlg = new WizardCustomSensorDlg(new CustomSensorSource()))
            {
                wizDlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Work continues only after OK and when the ReloadProject bit is set in the returned
        /// flags. The project file name is captured before the project is closed. If closing is
        /// refused, nothing is reloaded, but the title is still refreshed in finally. A missing
        /// file or a failed open falls back to a new project.
        /// </summary>
        private void btnOptions_Click(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new OptionsDlg())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                if ((dlg.OptionRequirement & OptionRequirement.ReloadProject) == 0) return;

                try
                {
                    string openProjectFileName = mModel.OpenProjectFileName;
                    if (!ForceCloseProject())
                    {
                        return;
                    }
                    LicenseVerifier.LoadStartupLicense();
                    UpdateDeviceToolboxByNewLicense();

                    if (string.IsNullOrEmpty(openProjectFileName) || !File.Exists(openProjectFileName) || !openProject(openProjectFileName, true))
                    {
                        mController.newProject();
                    }
                }
                finally
                {
                    UpdateTitle();
                }
            }
        }
        #endregion Tools ribbon group events
    }
}
