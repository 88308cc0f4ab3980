using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using Common.Logging;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The main window's interface members and the ribbon and menu handlers that the designer
    /// pieces wire and no other piece defines.
    /// </summary>
    internal sealed partial class MainView
    {
        /// <summary>
        /// The box of the open project.
        /// </summary>
        private static Box mBox => (Box)BoxElement.mBox;

        /// <summary>
        /// The tabbed view that holds the open sheets and views.
        /// </summary>
        internal TabbedView DocumentsContainer => DocumentView;

        /// <summary>
        /// Brings the ribbon up to date with the current page and selection.
        /// </summary>
        private void RefreshRibbon()
        {
            RibbonManager.PageChanged(RibbonManager.CurrentPage);
        }

        #region IToolBoxObserver, IPropertyGrid, IToolboxControlSwitch, IExportAsSDF

        void IToolBoxObserver.addElement(BoxElement element)
        {
            // An element dropped in from the toolbox is opened like any element added by hand.
            mController.OpenBoxElement(element);
        }

        void IPropertyGrid.showPropertyGrid(Point position, object selectedObject)
        {
            // Without an object the docked property panel shows the selection.
            if (selectedObject == null)
            {
                dpProperties.Show();
                btnProperties.Checked = true;
                return;
            }

            var form = new Form
            {
                Text = selectedObject.ToString(),
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                StartPosition = FormStartPosition.Manual,
                Location = position,
                Size = dpProperties.Size,
                ShowInTaskbar = false
            };
            form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = selectedObject });
            form.Show(this);
        }

        void IToolboxControlSwitch.DisplayToolboxCategory(int indexToOpen)
        {
            dpToolbox.Show();
            btnToolbox.Checked = true;
            if (indexToOpen >= 0 && indexToOpen < nbCtrl.Groups.Count)
            {
                nbCtrl.ActiveGroup = nbCtrl.Groups[indexToOpen];
            }
        }

        bool IExportAsSDF.exportMeasurementSourceAsSDF(MeasurementSource source)
        {
            // The sensor is exported through the custom sensor wizard, started from the source.
            using (var dlg = new WizardCustomSensorDlg(new CustomSensorSource(source.TypeSet, source.Name, source.Description)))
            {
                return dlg.ShowDialog(this) == DialogResult.OK;
            }
        }

        #endregion

        #region IBoxElementObserver

        void IBoxElementObserver.Update(BoxElement[] elements, BoxElementAction action)
        {
            foreach (var element in elements)
            {
                ((IBoxElementObserver)this).Update(element, action);
            }
        }

        void IBoxElementObserver.Update(BoxElement element, BoxElementAction action)
        {
            // While a new model is loaded, the ribbon is refreshed once at its end.
            if (mInModelChange)
            {
                return;
            }
            UpdateTitle();
            isUpdateRibbonNeeded = true;
        }

        void IBoxElementObserver.Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            RibbonManager.Handle(boxElementSet);
            isUpdateSelectionContextNeeded = true;
        }

        /// <summary>
        /// Shows the selection's path and icon in the status bar.
        /// </summary>
        private void ShowSelectionContext(string text, Image image = null)
        {
            bsiSelectionContext.Caption = text ?? string.Empty;
            bsiSelectionContext.Glyph = image;
        }

        #endregion

        #region INotificationHandler

        public bool NotificationEnabled { get; set; } = !RcSettings.Default.NCIgnore;

        public int LogMessageId { get; private set; }

        public void HandleNotification(IEnumerable<LogMessage> errors)
        {
            var last = errors?.LastOrDefault();
            // Without errors, or with notifications switched off, the window returns to its
            // standard skin.
            if (last == null || !NotificationEnabled)
            {
                LogMessageId = 0;
                RibbonManager.SetSkinState(this);
                return;
            }
            LogMessageId = last.Id;
            RibbonManager.SetSkinState(this, last.Id);
        }

        /// <summary>
        /// Shows the logged message that the error notification points at.
        /// </summary>
        private static void ShowNotificationDetails(IWin32Window owner, int logMessageId)
        {
            LogMessage message;
            lock (MessageModel.Messages)
            {
                message = MessageModel.Messages.LastOrDefault(m => m.Id == logMessageId);
            }
            if (message == null)
            {
                return;
            }
            MessageBox.Show(owner, message.Message, message.LogLevel.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Application menu and help

        private void btnApplMenuOptions_Click(object sender, EventArgs e)
        {
            btnOptions_Click(sender, null);
        }

        private void btnApplMenuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnHelp_Click(object sender, ItemClickEventArgs e)
        {
            var help = Path.Combine(Application.StartupPath, Path.ChangeExtension(Path.GetFileName(Application.ExecutablePath), ".chm"));
            if (File.Exists(help))
            {
                Help.ShowHelp(this, help);
            }
            else
            {
                MessageBox.Show(this, help, btnHelp.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnAbout_Click(object sender, ItemClickEventArgs e)
        {
            MessageBox.Show(this, $"{Application.ProductName} {Application.ProductVersion}\n{Application.CompanyName}",
                btnAbout.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnLicense_Click(object sender, ItemClickEventArgs e)
        {
            // The options dialog opens on its licence page.
            RcSettings.Default.LastOption = "License Management";
            btnOptions_Click(sender, e);
        }

        private void btnCloneExtract_Click(object sender, ItemClickEventArgs e)
        {
            // The dialog lets the user pick the control unit when none is selected.
            Ecu.doCloneECU(RibbonManager.GetCurrentDevice() as Ecu, CloneAction.CLONE_EXTRACT);
        }

        private void btnCloneApply_Click(object sender, ItemClickEventArgs e)
        {
            Ecu.doCloneECU(RibbonManager.GetCurrentDevice() as Ecu, CloneAction.CLONE_APPLY);
        }

        private void btnPbxManager_Click(object sender, ItemClickEventArgs e)
        {
            NORREFEN.Data.PowerboxManagement.Ftp.FtpFileManagement.ShowFtpManager(this);
        }

        private void btnOpenLogFolder_Click(object sender, ItemClickEventArgs e)
        {
            var folder = Path.GetDirectoryName(LogConfiguration.LogFileName);
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                Process.Start(folder);
            }
        }

        private void btnSendFeedback_Click(object sender, ItemClickEventArgs e)
        {
            // A copy of the project, saved or not, goes with the feedback; its name makes the report a
            // feedback report, and Program packs it from the app data folder and deletes it afterwards.
            string extension = string.IsNullOrEmpty(mModel.OpenProjectFileName) ? ".rlp" : Path.GetExtension(mModel.OpenProjectFileName);
            string feedbackProject = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "Feedback" + extension);
            mModel.SaveProject(feedbackProject, false);
            Program.CreateAndSendFeedback(feedbackProject);
        }

        #endregion

        #region Edit and status

        private void btnUndo_Click(object sender, ItemClickEventArgs e)
        {
            CmdStack.undo();
        }

        private void btnRedo_Click(object sender, ItemClickEventArgs e)
        {
            CmdStack.redo();
        }

        private void btnStatus_Click(object sender, ItemClickEventArgs e)
        {
            // The status button switches between working offline and connecting the devices.
            mBox.WorkOffline = !mBox.WorkOffline;
            SetWorkOffline(mBox.WorkOffline);
            if (!mBox.WorkOffline) forceConnectingDevices(false);
        }

        private void SetWorkOffline(bool workOffline)
        {
            btnStatus.Down = workOffline;
        }

        private void btnRaceMode_Click(object sender, ItemClickEventArgs e)
        {
            openRaceMode();
        }

        private void btnShowAll_Click(object sender, ItemClickEventArgs e)
        {
            this.SuspendDrawing();
            foreach (DevExpress.XtraBars.Docking.DockPanel panel in dockManager.Panels)
            {
                panel.Show();
            }
            btnHideAll.Checked = false;
            mTemporaryDockingLayout = string.Empty;
            RefreshRibbon();
            this.ResumeDrawing(true);
        }

        private void bsiFaultMemoryStatus_Popup(object sender, EventArgs e)
        {
            // While the menu is open it is not rebuilt (see CreateFaultStateMenu).
            bsiFaultMemoryStatus.Tag = true;
        }

        private void bsiFaultMemoryStatus_CloseUp(object sender, EventArgs e)
        {
            bsiFaultMemoryStatus.Tag = false;
        }

        #endregion

        #region Security

        private void btnProtected_Click(object sender, ItemClickEventArgs e)
        {
            btnProtectionSetReset_Click(sender, new ItemClickEventArgs(btnProtected.Down ? btnProtectionSet : btnProtectionReset, e.Link));
        }

        private void bciSheetLocked_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (SelectionController.SelectedElements.getFirstKey() is MeasurementPage page && page.isDesignModeLocked() != bciSheetLocked.Checked)
            {
                CmdStack.add(new CmdValueChanged(page, nameof(MeasurementPage.IsDesignModeLocked), page.isDesignModeLocked(), bciSheetLocked.Checked), true);
            }
        }

        internal void bciOverridePsvRules_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            new PSTVRulesOverrideController().OverrideActive = bciOverridePsvRules.Checked;
            RefreshRibbon();
        }

        #endregion

        #region Grid

        private void bciShowGrid_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            RcSettings.Default.systemOverviewShowGrid = bciShowGrid.Checked;
        }

        private void bciSnapToGrid_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            RcSettings.Default.systemOverviewSnapToGrid = bciSnapToGrid.Checked;
        }

        private void btnCMShowGrid_Click(object sender, ItemClickEventArgs e)
        {
            RcSettings.Default.ShowGrid = !RcSettings.Default.ShowGrid;
        }

        #endregion

        #region Measurement folders and sheets

        /// <summary>
        /// The measurement folder of the active sheet, or the first one.
        /// </summary>
        private MeasurementFolder ActiveMeasurementFolder()
        {
            var sheet = DocumentsContainer.GetActiveSheet() as BaseSheet;
            return sheet?.BoxElement?.getParent<MeasurementFolder>() ?? sheet?.BoxElement as MeasurementFolder ??
                   mBox.getVehicle().getDirectBoxElement<MeasurementFolderContainer>()?.getDirectBoxElement<MeasurementFolder>();
        }

        private MeasurementPage ActiveMeasurementPage()
        {
            return (DocumentsContainer.GetActiveSheet() as BaseSheet)?.BoxElement as MeasurementPage ??
                   ActiveMeasurementFolder()?.getDirectBoxElement<MeasurementPage>();
        }

        private void btnCMFolderAdd_Click(object sender, ItemClickEventArgs e)
        {
            mBox.getVehicle().getDirectBoxElement<MeasurementFolderContainer>()?.onAddMeasFolder(this, EventArgs.Empty);
        }

        private void btnCMFolderDelete_Click(object sender, ItemClickEventArgs e)
        {
            ActiveMeasurementFolder()?.menuHandlerDelete(this, EventArgs.Empty);
        }

        private void btnCMFolderRename_Click(object sender, ItemClickEventArgs e)
        {
            RenameElement(ActiveMeasurementFolder());
        }

        private void btnCMSheetAdd_Click(object sender, ItemClickEventArgs e)
        {
            var folder = ActiveMeasurementFolder();
            if (folder != null)
            {
                CmdStack.add(new CmdAddNode(folder, new MeasurementPage(App.Properties.Resources.strNewMeasSheetName), btnCMSheetAdd.Caption), true);
            }
        }

        private void btnCMSheetDelete_Click(object sender, ItemClickEventArgs e)
        {
            ActiveMeasurementPage()?.menuHandlerDelete(this, EventArgs.Empty);
        }

        private void btnCMSheetRename_Click(object sender, ItemClickEventArgs e)
        {
            RenameElement(ActiveMeasurementPage());
        }

        /// <summary>
        /// Asks for a new name and changes it through the command stack, so it can be undone.
        /// </summary>
        private void RenameElement(BoxElement element)
        {
            if (element == null)
            {
                return;
            }
            using (var dlg = new Form { Text = element.Name, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(300, 62), MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                var nameBox = new TextBox { Text = element.Name, Left = 8, Top = 8, Width = 284 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 136, Top = 34 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 216, Top = 34 };
                dlg.Controls.AddRange(new Control[] { nameBox, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(nameBox.Text) && nameBox.Text != element.Name)
                {
                    CmdStack.add(new CmdValueChanged(element, nameof(BoxElement.Name), element.Name, nameBox.Text.Trim()), true);
                }
            }
        }

        private void btnCMMeasuring_Click(object sender, ItemClickEventArgs e)
        {
            // The button toggles measuring on the active measurement sheet.
            if (!(DocumentsContainer.GetActiveSheet() is MeasurementBaseSheet sheet))
            {
                return;
            }
            if (btnCMMeasuring.Down) btnCMMeasuring.Down = sheet.startMeasurement();
            else sheet.stopMeasurement();
        }

        // Recording, rates, element wizard and default size act on the active measurement sheet,
        // through that sheet's own handlers.
        private void btnCMRecording_Click(object sender, ItemClickEventArgs e)
        {
            (DocumentsContainer.GetActiveSheet() as NORREFENMeasurementSheet)?.btnCMMeasurementRecording_ItemClick(sender, e);
            RefreshRibbon();
        }

        private void btnCMRates_Click(object sender, ItemClickEventArgs e)
        {
            (DocumentsContainer.GetActiveSheet() as NORREFENMeasurementSheet)?.btnCMMeasurementRates_ItemClick(sender, e);
        }

        private void btnCMWizard_ItemClick(object sender, ItemClickEventArgs e)
        {
            (DocumentsContainer.GetActiveSheet() as NORREFENMeasurementSheet)?.btnCMFormatSettings_ItemClick(sender, e);
        }

        private void btnCMDefaultSize_ItemClick(object sender, ItemClickEventArgs e)
        {
            (DocumentsContainer.GetActiveSheet() as NORREFENMeasurementSheet)?.btnCMArrangementDefaultSize_ItemClick(sender, e);
        }

        private void btnRecordingOptions_Click(object sender, ItemClickEventArgs e)
        {
            RcSettings.Default.LastOption = "Recording";
            btnOptions_Click(sender, e);
        }

        #endregion

        #region Fault state, toolbox licence, page devices, recently used projects

        /// <summary>
        /// Removes the fault memory entries built by CreateFaultStateMenu and turns the indicator
        /// off.
        /// </summary>
        private void DisposeFaultStateItems()
        {
            foreach (var link in bsiFaultMemoryStatus.ItemLinks.Cast<BarItemLink>().ToList())
            {
                link.Item.Dispose();
            }
            bsiFaultMemoryStatus.ItemLinks.Clear();
            bsiFaultMemoryStatus.Enabled = false;
            bsiFaultMemoryStatus.Caption = App.Properties.Resources.strNone;
            bsiFaultMemoryStatus.Glyph = App.Properties.Resources.mil_off;
        }

        /// <summary>
        /// Shows the control units whose malfunction lamp is on in the fault memory status menu.
        /// </summary>
        private void UpdateFaultState()
        {
            if (bsiFaultMemoryStatus.Visibility == BarItemVisibility.Never || mBox == null)
            {
                return;
            }
            var ecus = mBox.getVehicle()?.getBoxElementList<Ecu>().Where(ecu => ecu.MILState == MILStateType.on || ecu.MILState == MILStateType.flash).ToList();
            if (ecus == null || ecus.Count == 0)
            {
                if (bsiFaultMemoryStatus.Enabled && !(bool)bsiFaultMemoryStatus.Tag) DisposeFaultStateItems();
                return;
            }
            CreateFaultStateMenu(ecus, string.Join(", ", ecus.Select(ecu => ecu.Name)));
        }

        /// <summary>
        /// Shows in the device toolbox only the devices that the licence allows.
        /// </summary>
        internal void UpdateDeviceToolboxByNewLicense()
        {
            mTbxDevices.init(new DeviceTBProvider(), true, RcSettings.Default.TBDeviceViewMode);
        }

        /// <summary>
        /// A page that needs devices offers to add one of the supported ones through the new
        /// device wizard; false when the user adds none.
        /// </summary>
        private bool addDevicesByUser(IEnumerable<BoxElements> supportedDevices)
        {
            var supported = supportedDevices.ToList();
            var devices = new DeviceTBProvider().ToolDataRoot.ToolDataCategories.SelectMany(category => category.ToolDataItems)
                .Where(item => item.Item is ToolBoxDevice device && supported.Contains(device.Type)).ToList();
            using (var wizard = new WizardNewDevice(devices))
            {
                return wizard.ShowDialog(this) == DialogResult.OK && wizard.SelectedDevice?.Item is ToolBoxDevice selected &&
                       mController.addDevice(mBox.getVehicle(), selected, Point.Empty);
            }
        }

        /// <summary>
        /// Puts the project file first in the recently used list (at most ten) and refreshes the
        /// menu.
        /// </summary>
        private void updateMRUFiles(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            var mru = RcSettings.Default.MRUFiles ?? new System.Collections.Specialized.StringCollection();
            mru.Remove(fileName);
            mru.Insert(0, fileName);
            while (mru.Count > 10)
            {
                mru.RemoveAt(mru.Count - 1);
            }
            RcSettings.Default.MRUFiles = mru;
            updateRibbonMRUMenu();
        }

        /// <summary>
        /// Lists the recently used projects in the application menu; a click opens one.
        /// </summary>
        private void updateRibbonMRUMenu()
        {
            mruPane.Controls.Clear();
            var mru = RcSettings.Default.MRUFiles;
            if (mru == null)
            {
                return;
            }
            for (int i = mru.Count - 1; i >= 0; --i)
            {
                string file = mru[i];
                var link = new LinkLabel { Text = $"{i + 1} {Path.GetFileName(file)}", Dock = DockStyle.Top, AutoSize = false, Height = 22, Tag = file };
                link.LinkClicked += (s, a) =>
                {
                    applicationMenu.HidePopup();
                    openProject((string)((Control)s).Tag, true);
                };
                new ToolTip().SetToolTip(link, file);
                mruPane.Controls.Add(link);
            }
        }

        private void ShowCustomizationMenu(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
        {
            // The ribbon layout is fixed; its customization menu is not offered.
            e.ShowCustomizationMenu = false;
        }

        #endregion

        #region Display pages and documents

        /// <summary>
        /// The display page of the active display sheet, or null.
        /// </summary>
        private DisplayPage ActiveDisplayPage() => (DocumentsContainer.GetActiveSheet() as BaseSheet)?.BoxElement as DisplayPage;

        private void btnDspFmtWizard_Click(object sender, ItemClickEventArgs e)
        {
            if (SelectionController.SelectedElements.getFirstKey() is RaceCon.Model.DisplayElements.XmlDisplayElementBase element &&
                DocumentsContainer.GetActiveSheet() is Control sheet)
            {
                DisplayCtrlSheetDDU8.OpenWizard(element, sheet.RectangleToScreen(sheet.ClientRectangle));
            }
        }

        /// <summary>
        /// The page set list shows the page sets of the active display page's DDU10 display.
        /// </summary>
        private void ccDspPageSet_Popup(object sender, EventArgs e)
        {
            var group = ActiveDisplayPage()?.getParent<GroupDisplayDDU10>();
            if (group != null)
            {
                ctrlDspPageSet.GroupDisplay = group;
                ctrlDspPageSet.UpdateOnPopup();
            }
        }

        private void btnDspPageAdd_Click(object sender, ItemClickEventArgs e)
        {
            var parent = ActiveDisplayPage()?.Parent;
            if (parent != null)
            {
                CmdStack.add(new CmdAddNode(parent, new DisplayPage(), btnDspPageAdd.Caption), true);
            }
        }

        private void btnDspPageDelete_Click(object sender, ItemClickEventArgs e)
        {
            ActiveDisplayPage()?.menuHandlerDelete(this, EventArgs.Empty);
        }

        private void btnDspPageRename_Click(object sender, ItemClickEventArgs e)
        {
            RenameElement(ActiveDisplayPage());
        }

        private void beiDspPageBackground_EditValueChanged(object sender, EventArgs e)
        {
            var page = ActiveDisplayPage();
            if (page != null && beiDspPageBackground.EditValue is Color color && color != page.XmlBackColorGUI)
            {
                CmdStack.add(new CmdValueChanged(page, nameof(DisplayPage.XmlBackColorGUI), page.XmlBackColorGUI, color), true);
            }
        }

        private void DocumentView_BeginFloating(object sender, DocumentCancelEventArgs e)
        {
            // As with switching tabs, a running macro may keep a document from being torn off.
            e.Cancel = !MacroExecutionEngine.Instance.QueryContinue(this);
        }

        private void DocumentViewEndDocking(object sender, DocumentEventArgs e)
        {
            // A document docked back as a tab takes the ribbon to its page again.
            (e.Document as BaseTabbedDocument)?.UpdateVisibility(true);
            RefreshRibbon();
        }

        private void DocumentViewPopupMenuShowing(object sender, DevExpress.XtraBars.Docking2010.Views.PopupMenuShowingEventArgs e)
        {
            // Only documents that offer a context menu of their own show the tab menu.
            e.Cancel = !(DocumentsContainer.ActiveDocument is BaseView view && view.HasContextMenu);
        }

        #endregion

        #region Display element data

        internal void beiDspDataText_EditValueChanged(object sender, EventArgs e)
        {
            var text = beiDspDataText.EditValue as string ?? string.Empty;
            switch (SelectionController.SelectedElements.getFirstKey())
            {
                case RaceCon.Model.DisplayElements.XmlDisplayLabelElement label when label.Name != text:
                    CmdStack.add(new CmdValueChanged(label, nameof(BoxElement.Name), label.Name, text), true);
                    break;
                case RaceCon.Model.DisplayElements.XmlDisplayAlphaNumericElement element when element.getFormatStringWithPlaceHolder() != text:
                    // The element's own printf spec takes the place of the placeholder again.
                    var spec = System.Text.RegularExpressions.Regex.Match(element.Format, @"(?<!%)%([0]?)([0-9]*)(\.?)([0-9]*)[sfc]{1}").Value;
                    CmdStack.add(new CmdValueChanged(element, nameof(element.Format), element.Format,
                        RaceCon.Model.DisplayElements.XmlDisplayAlphaNumericElement.getNewFormatString(text, spec)), true);
                    break;
            }
        }

        internal void beiDspDataLink_EditValueChanged(object sender, EventArgs e)
        {
            if (SelectionController.SelectedElements.getFirstKey() is SingleRefChannel element &&
                beiDspDataLink.EditValue is Channel channel && channel != element.LinkedChannel)
            {
                CmdStack.add(new CmdValueChanged(element, nameof(SingleRefChannel.LinkedChannel), element.LinkedChannel, channel), true);
            }
        }

        #endregion
    }
}
