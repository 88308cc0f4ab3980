namespace RaceCon.GuiLayer
{
    using System;
    using System.Windows.Forms;

    using App.Properties;

    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    using GardeVik;
    using GardeVik.Dialogs.TaskDialog;

    using RaceCon.Model;
    using RaceCon.Model.Signals;

    internal sealed partial class MainView : ApplicationForm, IToolBoxObserver, IPropertyGrid, IExportAsSDF, IToolboxControlSwitch, IBoxElementObserver, ITaskDialogOwner, INotificationHandler
    {

        /// <summary>
        /// Ribbon and control items initialization.
        /// </summary>
        private void InitializeComponentPart2()
        {
            //
            // rbnMain
            //
            this.rbnMain.Items.AddRange(new BarItem[]
                                            {
                                                this.rbnMain.ExpandCollapseItem,
                                                this.btnStatus,
                                                this.btnPaste,
                                                this.btnCopy,
                                                this.btnCut,
                                                this.btnRaceMode,
                                                this.bsiUpdateFw,
                                                this.btnUpdateMS4,
                                                this.btnUpdateOthers,
                                                this.btnUpdateMS15,
                                                this.btnUpdateCanDevice,
                                                this.btnUpdateXCP,
                                                this.btnUploadSyslog,
                                                this.btnFormatUsbStick,
                                                this.btnCreateEditSensor,
                                                this.btnOptions,
                                                this.bsiClone,
                                                this.btnCloneApply,
                                                this.btnCloneExtract,
                                                this.btnPbxManager,
                                                this.btnHideAll,
                                                this.btnDefaultLayout,
                                                this.btnProjectTree,
                                                this.btnDataView,
                                                this.btnToolbox,
                                                this.btnProperties,
                                                this.btnCanLog,
                                                this.btnXCPLog,
                                                this.btnSysLog,
                                                this.btnInfoLog,
                                                this.bsiDummy,
                                                this.btnNewProject,
                                                this.btnOpenProject,
                                                this.btnSaveProject,
                                                this.btnSaveProjectAs,
                                                this.btnPrint,
                                                this.btnEmpty,
                                                this.btnUndo,
                                                this.btnRedo,
                                                this.bsiHelp,
                                                this.btnHelp,
                                                this.btnOpenLogFolder,
                                                this.btnSendFeedback,
                                                this.btnAbout,
                                                this.bsiVisibility,
                                                this.btnVisible,
                                                this.btnDataInvisible,
                                                this.btnObjectInvisible,
                                                this.btnProtected,
                                                this.bsiLicenseRoles,
                                                this.bciSheetLocked,
                                                this.bciOverridePsvRules,
                                                this.bsiAppearance,
                                                this.btnRotate90Left,
                                                this.btnRotate90Right,
                                                this.btnRotate180,
                                                this.bciShowGrid,
                                                this.bciSnapToGrid,
                                                this.btnLicense,
                                                this.btnShowAll,
                                                this.btnProtectionSet,
                                                this.btnProtectionReset,
                                                this.btnProtectionSetAll,
                                                this.btnProtectionResetAll,
                                                this.btnLogRecAdd,
                                                this.btnLogRecRename,
                                                this.btnLogRecDelete,
                                                this.btnLogGroupAdd,
                                                this.btnLogGroupRename,
                                                this.btnLogGroupDelete,
                                                this.btnLogChnAdd,
                                                this.btnLogChnEdit,
                                                this.btnLogChnDelete,
                                                this.beiDspPageBackground,
                                                this.btnDspPageAdd,
                                                this.btnDspPageRename,
                                                this.btnDspPageDelete,
                                                this.btnDspPageShowAlarms,
                                                this.btnDspPageShowIds,
                                                this.btnDspPageShowGrid,
                                                this.btnDspPageShowAll,
                                                this.btnDspPageSnapToGrid,
                                                this.btnDspFmtWizard,
                                                this.bsiDspFmtFS,
                                                this.bciDspFmtFSTiny,
                                                this.bciDspFmtFSSmall,
                                                this.bciDspFmtFSNormal,
                                                this.bciDspFmtFSLarge,
                                                this.bciDspFmtFSXLarge,
                                                this.bciDspFmtFSXXLarge,
                                                this.bciDspFmtFSXXXLarge,
                                                this.bsiDspFmtAlignment,
                                                this.bciDspFmtTopLeft,
                                                this.bciDspFmtTopCenter,
                                                this.bciDspFmtTopRight,
                                                this.bciDspFmtMiddleLeft,
                                                this.bciDspFmtMiddleCenter,
                                                this.bciDspFmtMiddleRight,
                                                this.bciDspFmtBottomLeft,
                                                this.bciDspFmtBottomCenter,
                                                this.bciDspFmtBottomRight,
                                                this.bsiDspFmtBorderStyle,
                                                this.bciDspFmtNone,
                                                this.bciDspFmtSingleLine,
                                                this.bciDspFmtDoubleLine,
                                                this.bciDspFmtHorzSingleLine,
                                                this.bciDspFmtVertSingleLine,
                                                this.beiDspFmtForeground,
                                                this.beiDspFmtBackground,
                                                this.bsiDspFmtCopyTo,
                                                this.bsiDspFmtMoveTo,
                                                this.bsiDspFmtChangeTo,
                                                this.bsiDspFmtArrangement,
                                                this.btnDspBringToFront,
                                                this.btnDspBringForward,
                                                this.btnDspSendBackward,
                                                this.btnDspSendToBack,
                                                this.beiDspDataLink,
                                                this.beiDspDataText,
                                                this.btnDspFmtLwrUse,
                                                this.btnDspFmtLwrForecolor,
                                                this.btnDspFmtLwrBackcolor,
                                                this.btnDspFmtLwrBorderStyle,
                                                this.btnDspFmtLwrLimit,
                                                this.bsiPlaceholder2,
                                                this.bciDspFmtLwrNone,
                                                this.bciDspFmtLwrSingleLine,
                                                this.bciDspFmtLwrDoubleLine,
                                                this.bciDspFmtLwrHSingleLine,
                                                this.bciDspFmtLwrVSingleLine,
                                                this.btnDspFmtUprForecolor,
                                                this.btnDspFmtUprUse,
                                                this.btnDspFmtUprBackcolor,
                                                this.bsiPlaceholder1,
                                                this.btnDspFmtUprBorderStyle,
                                                this.btnDspFmtUprLimit,
                                                this.btnDspFmtUprNone,
                                                this.btnDspFmtUprSingleLine,
                                                this.btnDspFmtUprDoubleLine,
                                                this.btnDspFmtUprHSingleLine,
                                                this.btnDspFmtUprVSingleLine,
                                                this.btnRecordingOptions,
                                                this.btnCMFolderAdd,
                                                this.btnCMFolderRename,
                                                this.btnCMFolderDelete,
                                                this.btnCMSheetAdd,
                                                this.btnCMSheetRename,
                                                this.btnCMSheetDelete,
                                                this.btnCMMeasuring,
                                                this.btnCMRecording,
                                                this.btnCMRates,
                                                this.bsiCMDataDevice,
                                                this.btnCMDataWP,
                                                this.btnCMDataWP2RP,
                                                this.btnCMDataDiffCount,
                                                this.btnCMDataRP2WP,
                                                this.btnCMDataRP,
                                                this.btnCMDataCreateDataset,
                                                this.btnCMDataOpenDataset,
                                                this.btnCMDataMergeCompare,
                                                this.btnCMShowGrid,
                                                this.btnCMWizard,
                                                this.btnCMDefaultSize,
                                                this.btnCMMoveTo,
                                                this.btnCMCopyTo,
                                                this.btnCMChgTo,
                                                this.bsiCMArrangement,
                                                this.btnCMBringToFront,
                                                this.btnCMBringForward,
                                                this.btnCMSendBackward,
                                                this.btnCMSendToBack,
                                                this.bsiCMAlign,
                                                this.bsiCMSize,
                                                this.bsiCMSpace,
                                                this.btnCMLoadFromFile,
                                                this.btnCMSaveToFile,
                                                this.btnCMImportFile,
                                                this.btnCMExportFile,
                                                this.btnCMAlignLeft,
                                                this.btnCMAlignRight,
                                                this.btnCMAlignTop,
                                                this.btnCMAlignBottom,
                                                this.btnCMAlignHorzCenter,
                                                this.btnCMAlignVertCenter,
                                                this.btnCMSizeSameHeight,
                                                this.btnCMSizeSameWidth,
                                                this.btnCMSizeSameSize,
                                                this.btnCMSpaceHEqual,
                                                this.btnCMSpaceHInc,
                                                this.btnCMSpaceHDec,
                                                this.btnCMSpaceHNoGap,
                                                this.btnCMSpaceVEqual,
                                                this.btnCMSpaceVInc,
                                                this.btnCMSpaceVDec,
                                                this.btnCMSpaceVNoGap,
                                                this.btnDspFmtChangeToNumeric,
                                                this.btnDspFmtChangeToLabel,
                                                this.btnDspFmtChangeToBargraph,
                                                this.btnDspPageSet,
                                                this.btnCMChgToGauge,
                                                this.btnCMChgToKnob,
                                                this.btnCMChgToValue,
                                                this.btnCMChgToHBargraph,
                                                this.btnCMChgToVBargraph,
                                                this.btnCMChgToTemp,
                                                this.btnCMChgToMeas,
                                                this.btnCMChgToNumeric,
                                                this.btnCMChgToBits,
                                                this.btnCMChgToOsci,
                                                this.btnCMCopyToGauge,
                                                this.btnCMCopyToHBargraph,
                                                this.btnCMCopyToTemp,
                                                this.btnCMCopyToVBargraph,
                                                this.btnCMCopyToMeas,
                                                this.btnCMCopyToNumeric,
                                                this.btnCMCopyToBits,
                                                this.btnCMCopyToOsci,
                                                this.btnCMCopyToKnob,
                                                this.btnCMCopyToValue,
                                                this.beiProgressBar,
                                                this.bsiStatus,
                                                this.bsiErrorNotification,
                                                this.bsiFaultMemoryStatus,
                                                this.bsiSelectionContext,
                                                this.bsiCANIndicator,
                                                this.bsiLANIndicator
                                            });
            this.rbnMain.Location = new System.Drawing.Point(0, 0);
            this.rbnMain.MaxItemId = 252;
            this.rbnMain.Name = "rbnMain";
            this.rbnMain.PageHeaderItemLinks.Add(this.btnSendFeedback);
            this.rbnMain.PageHeaderItemLinks.Add(this.bsiHelp);
            this.rbnMain.Pages.AddRange(new RibbonPage[]
                                            {
                                                this.pagSystem,
                                                this.pagLog,
                                                this.pagDsp,
                                                this.pagCM,
                                                this.rpDspFmt,
                                                this.rpCMFmt,
                                                this.pagTools,
                                                this.pagWindow
                                            });
            this.rbnMain.QuickToolbarItemLinks.Add(this.btnSaveProject);
            this.rbnMain.QuickToolbarItemLinks.Add(this.btnUndo);
            this.rbnMain.QuickToolbarItemLinks.Add(this.btnRedo);
            this.rbnMain.RepositoryItems.AddRange(new RepositoryItem[]
                                                      {
                                                          this.repositoryItemColorEdit1,
                                                          this.repositoryItemColorEdit2,
                                                          this.repositoryItemColorEdit3,
                                                          this.repositoryItemPopupContainerEdit1,
                                                          this.repositoryItemTextEdit1,
                                                          this.repositoryItemColorEdit4,
                                                          this.repositoryItemColorEdit5,
                                                          this.repositoryItemSpinEdit1,
                                                          this.repositoryItemColorEdit6,
                                                          this.repositoryItemColorEdit7,
                                                          this.repositoryItemSpinEdit2,
                                                          this.progressBar
                                                      });
            this.rbnMain.RibbonStyle = RibbonControlStyle.Office2007;
            this.rbnMain.Size = new System.Drawing.Size(1270, 143);
            this.rbnMain.StatusBar = this.rsbStatusBar;
            this.rbnMain.ShowCustomizationMenu += this.ShowCustomizationMenu;
            this.rbnMain.SelectedPageChanging += this.rbnMain_SelectedPageChanging;
            this.rbnMain.SelectedPageChanged += this.rbnMain_SelectedPageChanged;

            //
            // btnEmpty
            //
            this.btnEmpty.Enabled = false;

            //
            // applicationMenu
            //
            this.applicationMenu.BottomPaneControlContainer = this.rbnMainApplicationMenuBottom;
            this.applicationMenu.ItemLinks.Add(this.btnNewProject);
            this.applicationMenu.ItemLinks.Add(this.btnOpenProject);
            this.applicationMenu.ItemLinks.Add(this.btnSaveProject);
            this.applicationMenu.ItemLinks.Add(this.btnSaveProjectAs);
            this.applicationMenu.ItemLinks.Add(this.btnPrint, true);
            this.applicationMenu.ItemLinks.Add(this.btnEmpty);
            this.applicationMenu.ItemLinks.Add(this.btnEmpty);
            this.applicationMenu.ItemLinks.Add(this.btnEmpty);
            this.applicationMenu.MenuDrawMode = MenuDrawMode.LargeImagesText;
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.Ribbon = this.rbnMain;
            this.applicationMenu.RightPaneControlContainer = this.rbnMainApplicationMenuRight;
            this.applicationMenu.ShowRightPane = true;

            //
            // btnNewProject
            //
            this.btnNewProject.Caption = "New project";
            this.btnNewProject.Id = 31;
            this.btnNewProject.ItemShortcut = new BarShortcut(Keys.Control | Keys.N);
            this.btnNewProject.Name = "btnNewProject";
            this.btnNewProject.RibbonStyle = RibbonItemStyles.Large;

            ToolTipTitleItem toolTipTitleItem16 = new ToolTipTitleItem();
            ToolTipItem toolTipItem17 = new ToolTipItem();
            SuperToolTip superToolTip12 = new SuperToolTip();
            toolTipTitleItem16.Text = "New project (Ctrl+N)";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = Resources.strButtonNewToolTip;
            superToolTip12.Items.Add(toolTipTitleItem16);
            superToolTip12.Items.Add(toolTipItem17);
            this.btnNewProject.SuperTip = superToolTip12;
            this.btnNewProject.ItemClick += this.btnNewProject_Click;

            //
            // btnOpenProject
            //
            this.btnOpenProject.Caption = "Open project...";
            this.btnOpenProject.Id = 32;
            this.btnOpenProject.ItemShortcut = new BarShortcut(Keys.Control | Keys.O);
            this.btnOpenProject.Name = "btnOpenProject";

            SuperToolTip superToolTip13 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem18 = new ToolTipTitleItem();
            ToolTipItem toolTipItem19 = new ToolTipItem();
            toolTipTitleItem18.Text = "Open project (Ctrl+O)";
            toolTipItem19.LeftIndent = 6;
            toolTipItem19.Text = Resources.strButtonOpenToolTip;
            superToolTip13.Items.Add(toolTipTitleItem18);
            superToolTip13.Items.Add(toolTipItem19);
            this.btnOpenProject.SuperTip = superToolTip13;
            this.btnOpenProject.ItemClick += this.btnOpenProject_Click;

            //
            // btnSaveProject
            //
            this.btnSaveProject.Caption = "Save";
            this.btnSaveProject.Id = 33;
            this.btnSaveProject.ItemShortcut = new BarShortcut(Keys.Control | Keys.S);
            this.btnSaveProject.Name = "btnSaveProject";

            ToolTipTitleItem toolTipTitleItem20 = new ToolTipTitleItem();
            ToolTipItem toolTipItem21 = new ToolTipItem();
            SuperToolTip superToolTip14 = new SuperToolTip();
            toolTipTitleItem20.Text = "Save (Ctrl+S)";
            toolTipItem21.LeftIndent = 6;
            toolTipItem21.Text = Resources.strButtonSaveToolTip;
            superToolTip14.Items.Add(toolTipTitleItem20);
            superToolTip14.Items.Add(toolTipItem21);
            this.btnSaveProject.SuperTip = superToolTip14;
            this.btnSaveProject.ItemClick += this.btnSaveProject_Click;

            //
            // btnSaveProjectAs
            //
            this.btnSaveProjectAs.Caption = "Save as...";
            this.btnSaveProjectAs.Id = 34;
            this.btnSaveProjectAs.Name = "btnSaveProjectAs";

            ToolTipTitleItem toolTipTitleItem22 = new ToolTipTitleItem();
            ToolTipItem toolTipItem23 = new ToolTipItem();
            SuperToolTip superToolTip15 = new SuperToolTip();
            toolTipTitleItem22.Text = "Save as";
            toolTipItem23.LeftIndent = 6;
            toolTipItem23.Text = Resources.strButtonSaveAsToolTip;
            superToolTip15.Items.Add(toolTipTitleItem22);
            superToolTip15.Items.Add(toolTipItem23);
            this.btnSaveProjectAs.SuperTip = superToolTip15;
            this.btnSaveProjectAs.ItemClick += this.btnSaveProjectAs_Click;

            //
            // btnPrint
            //
            this.btnPrint.Caption = "Print project...";
            this.btnPrint.Id = 35;
            this.btnPrint.ItemShortcut = new BarShortcut(Keys.Control | Keys.P);
            this.btnPrint.Name = "btnPrint";

            ToolTipTitleItem toolTipTitleItem24 = new ToolTipTitleItem();
            ToolTipItem toolTipItem25 = new ToolTipItem();
            SuperToolTip superToolTip16 = new SuperToolTip();
            toolTipTitleItem24.Text = "Print project (Ctrl+P)";
            toolTipItem25.LeftIndent = 6;
            toolTipItem25.Text = Resources.strButtonPrintToolTip;
            superToolTip16.Items.Add(toolTipTitleItem24);
            superToolTip16.Items.Add(toolTipItem25);
            this.btnPrint.SuperTip = superToolTip16;
            this.btnPrint.ItemClick += this.btnPrint_Click;

            //
            // btnStatus
            //
            this.btnStatus.Caption = "None";
            this.btnStatus.Id = 1;
            this.btnStatus.LargeWidth = 80;
            this.btnStatus.Name = "btnStatus";
            this.btnStatus.RibbonStyle = RibbonItemStyles.Large;

            SuperToolTip superToolTip10 = new SuperToolTip();
            ToolTipItem toolTipItem15 = new ToolTipItem();
            toolTipItem15.Text = Resources.strTTWorkOffline;
            superToolTip10.Items.Add(toolTipItem15);
            this.btnStatus.SuperTip = superToolTip10;
            this.btnStatus.ItemClick += this.btnStatus_Click;

            //
            // btnPaste
            //
            this.btnPaste.Caption = "Paste";
            this.btnPaste.Enabled = false;
            this.btnPaste.Id = 2;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.RibbonStyle = RibbonItemStyles.Large | RibbonItemStyles.SmallWithText;

            ToolTipTitleItem toolTipTitleItem26 = new ToolTipTitleItem();
            ToolTipItem toolTipItem27 = new ToolTipItem();
            SuperToolTip superToolTip17 = new SuperToolTip();
            toolTipTitleItem26.Text = "Paste (Ctrl+V)";
            toolTipItem27.LeftIndent = 6;
            toolTipItem27.Text = "Add content on the clipboard to your project.";
            superToolTip17.Items.Add(toolTipTitleItem26);
            superToolTip17.Items.Add(toolTipItem27);
            this.btnPaste.SuperTip = superToolTip17;
            this.btnPaste.ItemClick += this.btnPaste_Click;

            //
            // btnCopy
            //
            this.btnCopy.Caption = "Copy";
            this.btnCopy.Enabled = false;
            this.btnCopy.Id = 3;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.RibbonStyle = RibbonItemStyles.SmallWithText;

            ToolTipTitleItem toolTipTitleItem28 = new ToolTipTitleItem();
            ToolTipItem toolTipItem29 = new ToolTipItem();
            SuperToolTip superToolTip18 = new SuperToolTip();
            toolTipTitleItem28.Text = "Copy (Ctrl+C)";
            toolTipItem29.LeftIndent = 6;
            toolTipItem29.Text = "Put a copy of the selection to the clipboard.";
            superToolTip18.Items.Add(toolTipTitleItem28);
            superToolTip18.Items.Add(toolTipItem29);
            this.btnCopy.SuperTip = superToolTip18;
            this.btnCopy.ItemClick += this.btnCopy_Click;

            //
            // btnCut
            //
            this.btnCut.Caption = "Cut";
            this.btnCut.Enabled = false;
            this.btnCut.Id = 4;
            this.btnCut.Name = "btnCut";
            this.btnCut.RibbonStyle = RibbonItemStyles.SmallWithText;

            ToolTipTitleItem toolTipTitleItem32 = new ToolTipTitleItem();
            ToolTipItem toolTipItem33 = new ToolTipItem();
            SuperToolTip superToolTip19 = new SuperToolTip();
            toolTipTitleItem32.Text = "Cut (Ctrl+X)";
            toolTipItem33.LeftIndent = 6;
            toolTipItem33.Text = "Remove the selection an put it on the clipboard.";
            superToolTip19.Items.Add(toolTipTitleItem32);
            superToolTip19.Items.Add(toolTipItem33);
            this.btnCut.SuperTip = superToolTip19;
            this.btnCut.ItemClick += this.btnCut_Click;

            //
            // btnRaceMode
            //
            this.btnRaceMode.Caption = "Race Mode";
            this.btnRaceMode.Id = 5;
            this.btnRaceMode.ItemShortcut = new BarShortcut(Keys.F11);
            this.btnRaceMode.Name = "btnRaceMode";
            this.btnRaceMode.ItemClick += this.btnRaceMode_Click;

            //
            // bsiUpdateFw
            //
            this.bsiUpdateFw.Caption = "Update Firmware";
            this.bsiUpdateFw.Id = 6;
            this.bsiUpdateFw.LinksPersistInfo.AddRange(new[]
                                                           {
                                                               new LinkPersistInfo(this.btnUpdateMS4),
                                                               new LinkPersistInfo(this.btnUpdateOthers),
                                                               new LinkPersistInfo(this.btnUpdateMS15),
                                                               new LinkPersistInfo(this.btnUpdateCanDevice),
                                                               new LinkPersistInfo(this.btnUpdateXCP),
                                                           });
            this.bsiUpdateFw.RibbonStyle = RibbonItemStyles.Large;

            // 
            // btnUpdateMS4
            // 
            this.btnUpdateMS4.Caption = "MS3/MS4/LT4...";
            this.btnUpdateMS4.Id = 7;
            this.btnUpdateMS4.ItemClick += this.btnUpdateMS4_Click;

            // 
            // btnUpdateOthers
            // 
            this.btnUpdateOthers.Caption = "Update others...";
            this.btnUpdateOthers.Id = 8;
            this.btnUpdateOthers.ItemClick += this.btnUpdateOthers_Click;

            // 
            // btnUpdateMS15
            // 
            this.btnUpdateMS15.Caption = "MS15...";
            this.btnUpdateMS15.Id = 9;
            this.btnUpdateMS15.ItemClick += this.btnUpdateMS15_Click;

            // 
            // btnUpdateCanDevice
            // 
            this.btnUpdateCanDevice.Caption = "MS4.6/MS25 Sport...";
            this.btnUpdateCanDevice.Id = 10;
            this.btnUpdateCanDevice.ItemClick += this.btnUpdateCanDevice_Click;

            // 
            // btnUpdateXCP
            // 
            this.btnUpdateXCP.Caption = "XCP device...";
            this.btnUpdateXCP.Id = 11;
            this.btnUpdateXCP.ItemClick += this.btnUpdateXCP_Click;

            // 
            // btnUploadSyslog
            // 
            this.btnUploadSyslog.Caption = "Upload Syslog";
            this.btnUploadSyslog.Id = 12;
            this.btnUploadSyslog.RibbonStyle = RibbonItemStyles.Large;
            this.btnUploadSyslog.ItemClick += this.btnUploadSyslog_Click;

            // 
            // btnFormatUsbStick
            // 
            this.btnFormatUsbStick.Caption = "Format USB-Stick";
            this.btnFormatUsbStick.Id = 13;
            this.btnFormatUsbStick.RibbonStyle = RibbonItemStyles.Large;
            this.btnFormatUsbStick.ItemClick += this.btnFormatUsbStick_Click;

            // 
            // btnCreateEditSensor
            // 
            this.btnCreateEditSensor.Caption = "Create/Edit sensors";
            this.btnCreateEditSensor.Id = 14;
            this.btnCreateEditSensor.RibbonStyle = RibbonItemStyles.Large;
            this.btnCreateEditSensor.ItemClick += this.btnCreateEditSensor_Click;

            // 
            // btnOptions
            // 
            this.btnOptions.Caption = "Options";
            this.btnOptions.Id = 15;
            this.btnOptions.RibbonStyle = RibbonItemStyles.Large;
            this.btnOptions.ItemClick += this.btnOptions_Click;

            //
            // bsiClone
            //
            this.bsiClone.Caption = "Clone";
            this.bsiClone.Id = 16;
            this.bsiClone.LinksPersistInfo.AddRange(new[]
                                                        {
                                                            new LinkPersistInfo(this.btnCloneApply),
                                                            new LinkPersistInfo(this.btnCloneExtract),
                                                        });
            this.bsiClone.RibbonStyle = RibbonItemStyles.Large;

            // 
            // btnCloneApply
            // 
            this.btnCloneApply.Caption = "Apply";
            this.btnCloneApply.Id = 17;
            this.btnCloneApply.ItemClick += this.btnCloneApply_Click;

            // 
            // btnCloneExtract
            // 
            this.btnCloneExtract.Caption = "Extract";
            this.btnCloneExtract.Id = 18;
            this.btnCloneExtract.ItemClick += this.btnCloneExtract_Click;

            //
            // btnPbxManager
            //
            this.btnPbxManager.Caption = "Powerbox Manager";
            this.btnPbxManager.Id = 19;
            this.btnPbxManager.RibbonStyle = RibbonItemStyles.Large;
            this.btnPbxManager.ItemClick += this.btnPbxManager_Click;

            //
            // btnHideAll
            //
            this.btnHideAll.Caption = "Hide all";
            this.btnHideAll.Id = 20;
            this.btnHideAll.RibbonStyle = RibbonItemStyles.Large;
            this.btnHideAll.ItemClick += this.btnHideAll_Click;

            //
            // btnDefaultLayout
            //
            this.btnDefaultLayout.Caption = "Default Layout";
            this.btnDefaultLayout.Id = 21;
            this.btnDefaultLayout.RibbonStyle = RibbonItemStyles.Large;
            this.btnDefaultLayout.ItemClick += this.btnDefaultLayout_Click;

            //
            // btnProjectTree
            //
            this.btnProjectTree.Caption = "Project Tree";
            this.btnProjectTree.Id = 22;
            this.btnProjectTree.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnProjectTree.ItemClick += this.rbnWindow_Click;
            
            //
            // btnDataView
            //
            this.btnDataView.Caption = "Data View";
            this.btnDataView.Id = 23;
            this.btnDataView.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnDataView.ItemClick += this.rbnWindow_Click;

            //
            // btnToolbox
            //
            this.btnToolbox.Caption = "Toolbox";
            this.btnToolbox.Id = 24;
            this.btnToolbox.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnToolbox.ItemClick += this.rbnWindow_Click;

            //
            // btnProperties
            //
            this.btnProperties.Caption = "Properties";
            this.btnProperties.Id = 25;
            this.btnProperties.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnProperties.ItemClick += this.rbnWindow_Click;

            //
            // btnCanLog
            //
            this.btnCanLog.Caption = "CAN Log";
            this.btnCanLog.Id = 26;
            this.btnCanLog.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnCanLog.ItemClick += this.rbnWindow_Click;

            //
            // btnXCPLog
            //
            this.btnXCPLog.Caption = "XCP Log";
            this.btnXCPLog.Id = 251;
            this.btnXCPLog.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnXCPLog.ItemClick += this.rbnWindow_Click;

            //
            // btnSysLog
            //
            this.btnSysLog.Caption = "SYS Log";
            this.btnSysLog.Id = 27;
            this.btnSysLog.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnSysLog.ItemClick += this.rbnWindow_Click;

            //
            // btnInfoLog
            //
            this.btnInfoLog.Caption = "Info Log";
            this.btnInfoLog.Id = 28;
            this.btnInfoLog.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnInfoLog.ItemClick += this.rbnWindow_Click;

            //
            // bsiDummy
            //
            this.bsiDummy.Id = 29;
            this.bsiDummy.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.bsiDummy.TextAlignment = System.Drawing.StringAlignment.Near;

            //
            // btnUndo
            //
            this.btnUndo.ButtonStyle = BarButtonStyle.DropDown;
            this.btnUndo.Caption = "Undo";
            this.btnUndo.Enabled = false;
            this.btnUndo.Id = 37;
            this.btnUndo.ItemShortcut = new BarShortcut(Keys.Control | Keys.Z);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += this.btnUndo_Click;

            //
            // btnRedo
            //
            this.btnRedo.ButtonStyle = BarButtonStyle.DropDown;
            this.btnRedo.Caption = "Redo";
            this.btnRedo.Enabled = false;
            this.btnRedo.Id = 38;
            this.btnRedo.ItemShortcut = new BarShortcut(Keys.Control | Keys.Y);
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += this.btnRedo_Click;

            //
            // bsiHelp
            //
            this.bsiHelp.Caption = "Help";
            this.bsiHelp.Id = 39;
            this.bsiHelp.LinksPersistInfo.AddRange(new[]
                                                       {
                                                           new LinkPersistInfo(this.btnHelp),
                                                           new LinkPersistInfo(this.btnOpenLogFolder),
                                                           new LinkPersistInfo(this.btnAbout, true)
                                                       });
            this.bsiHelp.Name = "bsiHelp";

            //
            // btnHelp
            //
            this.btnHelp.Caption = "&Help...";
            this.btnHelp.Id = 40;
            this.btnHelp.ItemShortcut = new BarShortcut(Keys.F1);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.ItemClick += this.btnHelp_Click;

            //
            // btnOpenLogFolder
            //
            this.btnOpenLogFolder.Caption = "Open &log folder...";
            this.btnOpenLogFolder.Id = 41;
            this.btnOpenLogFolder.Name = "btnOpenLogFolder";
            this.btnOpenLogFolder.ItemClick += this.btnOpenLogFolder_Click;

            //
            // btnSendFeedback
            //
            this.btnSendFeedback.Caption = "Send feedback...";
            this.btnSendFeedback.Id = 42;
            this.btnSendFeedback.Name = "btnSendFeedback";
            this.btnSendFeedback.ItemClick += this.btnSendFeedback_Click;

            //
            // btnAbout
            //
            this.btnAbout.Caption = "About RaceCon...";
            this.btnAbout.Id = 43;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.ItemClick += this.btnAbout_Click;

            //
            // bsiVisibility
            //
            this.bsiVisibility.Caption = "Visible";
            this.bsiVisibility.Enabled = false;
            this.bsiVisibility.Id = 45;
            this.bsiVisibility.LinksPersistInfo.AddRange(new[]
                                                             {
                                                                 new LinkPersistInfo(this.btnVisible),
                                                                 new LinkPersistInfo(this.btnDataInvisible),
                                                                 new LinkPersistInfo(this.btnObjectInvisible)
                                                             });
            this.bsiVisibility.Name = "bsiVisibility";
            this.bsiVisibility.RibbonStyle = RibbonItemStyles.Large;

            SuperToolTip superToolTip34 = new SuperToolTip();
            ToolTipItem toolTipItem47 = new ToolTipItem();
            toolTipItem47.Text = "Change the visibility of the selected element.";
            superToolTip34.Items.Add(toolTipItem47);
            this.bsiVisibility.SuperTip = superToolTip34;

            //
            // btnVisible
            //
            this.btnVisible.BindableChecked = true;
            this.btnVisible.Caption = "Visible";
            this.btnVisible.Checked = true;
            this.btnVisible.Id = 46;
            this.btnVisible.Name = "btnVisible";
            this.btnVisible.ItemClick += this.btnVisibility_Click;

            //
            // btnDataInvisible
            //
            this.btnDataInvisible.Caption = "Data Invisible";
            this.btnDataInvisible.Id = 47;
            this.btnDataInvisible.Name = "btnDataInvisible";
            this.btnDataInvisible.ItemClick += this.btnVisibility_Click;

            //
            // btnObjectInvisible
            //
            this.btnObjectInvisible.Caption = "Object Invisible";
            this.btnObjectInvisible.Id = 48;
            this.btnObjectInvisible.Name = "btnObjectInvisible";
            this.btnObjectInvisible.ItemClick += this.btnVisibility_Click;

            //
            // btnProtected
            //
            this.btnProtected.ButtonStyle = BarButtonStyle.CheckDropDown;
            this.btnProtected.Caption = "Protected";
            this.btnProtected.DropDownControl = this.pmProtection;
            this.btnProtected.Enabled = false;
            this.btnProtected.Id = 49;
            this.btnProtected.Name = "btnProtected";
            this.btnProtected.RibbonStyle = RibbonItemStyles.Large;

            SuperToolTip superToolTip35 = new SuperToolTip();
            ToolTipItem toolTipItem48 = new ToolTipItem();
            toolTipItem48.Text = Resources.strButtonProtectionTooltip;
            superToolTip35.Items.Add(toolTipItem48);
            this.btnProtected.SuperTip = superToolTip35;
            this.btnProtected.ItemClick += this.btnProtected_Click;

            //
            // Protection Dropdown PopupMenuControl
            //
            this.pmProtection.ItemLinks.Add(this.btnProtectionSet);
            this.pmProtection.ItemLinks.Add(this.btnProtectionReset);
            this.pmProtection.ItemLinks.Add(this.btnProtectionSetAll).BeginGroup = true;
            this.pmProtection.ItemLinks.Add(this.btnProtectionResetAll);
            this.pmProtection.Name = "pmProtection";
            this.pmProtection.Ribbon = this.rbnMain;

            //
            // btnProtectionSet
            //
            this.btnProtectionSet.Id = 61;
            this.btnProtectionSet.Name = "btnProtectionSet";
            this.btnProtectionSet.ItemClick += this.btnProtectionSetReset_Click;

            //
            // btnProtectionReset
            //
            this.btnProtectionReset.Id = 62;
            this.btnProtectionReset.Name = "btnProtectionReset";
            this.btnProtectionReset.ItemClick += this.btnProtectionSetReset_Click;

            //
            // btnProtectionSetAll
            //
            this.btnProtectionSetAll.Id = 106;
            this.btnProtectionSetAll.Name = "btnProtectionSetAll";
            this.btnProtectionSetAll.ItemClick += this.btnProtectionSetResetAll_Click;

            //
            // btnProtectionResetAll
            //
            this.btnProtectionResetAll.Id = 107;
            this.btnProtectionResetAll.Name = "btnProtectionResetAll";
            this.btnProtectionResetAll.ItemClick += this.btnProtectionSetResetAll_Click;

            //
            // bsiLicenseRoles
            //
            this.bsiLicenseRoles.Caption = "License Roles";
            this.bsiLicenseRoles.Id = 45;
            this.bsiLicenseRoles.Name = "bsiLicenseRoles";
            this.bsiLicenseRoles.RibbonStyle = RibbonItemStyles.Large;

            SuperToolTip superToolTip36 = new SuperToolTip();
            ToolTipItem toolTipItem30 = new ToolTipItem();
            toolTipItem30.Text = Resources.strLicenseRolesTooltip;
            superToolTip36.Items.Add(toolTipItem30);
            this.bsiLicenseRoles.SuperTip = superToolTip36;

            //
            // bciSheetLocked
            //
            this.bciSheetLocked.Caption = "Sheet Locked";
            this.bciSheetLocked.Enabled = false;
            this.bciSheetLocked.Id = 50;
            this.bciSheetLocked.Name = "bciSheetLocked";
            this.bciSheetLocked.RibbonStyle = RibbonItemStyles.Large;

            SuperToolTip superToolTip37 = new SuperToolTip();
            this.toolTipItem13.Text = Resources.strSheetProtectionTooltip;
            superToolTip37.Items.Add(this.toolTipItem13);
            this.bciSheetLocked.SuperTip = superToolTip37;
            this.bciSheetLocked.CheckedChanged += this.bciSheetLocked_CheckedChanged;


            //
            // bciOverridePsvRules
            //
            this.bciOverridePsvRules.Caption = "Override PSV Rules";
            this.bciOverridePsvRules.Enabled = false;
            this.bciOverridePsvRules.Id = 51;
            this.bciOverridePsvRules.Name = "bciOverridePsvRules";
            this.bciOverridePsvRules.RibbonStyle = RibbonItemStyles.Large;

            SuperToolTip superToolTip38 = new SuperToolTip();
            ToolTipItem toolTipItem32 = new ToolTipItem();
            toolTipItem32.Text = Resources.strOverwritePsvRulesToolTip;
            superToolTip38.Items.Add(toolTipItem32);
            this.bciOverridePsvRules.SuperTip = superToolTip38;
            this.bciOverridePsvRules.CheckedChanged += this.bciOverridePsvRules_CheckedChanged;

            //
            // bsiAppearance
            //
            this.bsiAppearance.Caption = "Rotate";
            this.bsiAppearance.Enabled = false;
            this.bsiAppearance.Id = 52;
            this.bsiAppearance.LinksPersistInfo.AddRange(new[]
                                                             {
                                                                 new LinkPersistInfo(this.btnRotate90Left),
                                                                 new LinkPersistInfo(this.btnRotate90Right),
                                                                 new LinkPersistInfo(this.btnRotate180),
                                                             });
            this.bsiAppearance.Name = "bsiAppearance";
            this.bsiAppearance.RibbonStyle = RibbonItemStyles.SmallWithText;

            //
            // btnRotate90Left
            //
            this.btnRotate90Left.Caption = "90° Left";
            this.btnRotate90Left.Id = 53;
            this.btnRotate90Left.Name = "btnRotate90Left";
            this.btnRotate90Left.ItemClick += this.btnRotate_Click;

            //
            // btnRotate90Right
            //
            this.btnRotate90Right.Caption = "90° Right";
            this.btnRotate90Right.Id = 54;
            this.btnRotate90Right.Name = "btnRotate90Right";
            this.btnRotate90Right.ItemClick += this.btnRotate_Click;

            //
            // btnRotate180
            //
            this.btnRotate180.Caption = "180°";
            this.btnRotate180.Id = 55;
            this.btnRotate180.Name = "btnRotate180";
            this.btnRotate180.ItemClick += this.btnRotate_Click;

            //
            // bciShowGrid
            //
            this.bciShowGrid.Caption = "Show Grid";
            this.bciShowGrid.Id = 56;
            this.bciShowGrid.Name = "bciShowGrid";
            this.bciShowGrid.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.bciShowGrid.CheckedChanged += this.bciShowGrid_CheckedChanged;

            //
            // bciSnapToGrid
            //
            this.bciSnapToGrid.Caption = "Snap to Grid";
            this.bciSnapToGrid.Id = 57;
            this.bciSnapToGrid.Name = "bciSnapToGrid";
            this.bciSnapToGrid.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.bciSnapToGrid.CheckedChanged += this.bciSnapToGrid_CheckedChanged;

            //
            // btnLicense
            //
            this.btnLicense.Caption = "License";
            this.btnLicense.Id = 58;
            this.btnLicense.Name = "btnLicense";
            this.btnLicense.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnLicense.ItemClick += this.btnLicense_Click;

            //
            // btnShowAll
            //
            this.btnShowAll.Caption = "Show All";
            this.btnShowAll.Id = 59;
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.RibbonStyle = RibbonItemStyles.SmallWithText;
            this.btnShowAll.ItemClick += this.btnShowAll_Click;

            //
            // btnLogRecAdd
            //
            this.btnLogRecAdd.Caption = "Add";
            this.btnLogRecAdd.Id = 78;
            this.btnLogRecAdd.Name = "btnLogRecAdd";
            this.btnLogRecAdd.RibbonStyle = RibbonItemStyles.Large;
            this.btnLogRecAdd.ItemClick += this.btnLog_Click;

            //
            // btnLogRecRename
            //
            this.btnLogRecRename.Caption = "Rename";
            this.btnLogRecRename.Id = 79;
            this.btnLogRecRename.Name = "btnLogRecRename";
            this.btnLogRecRename.ItemClick += this.btnLog_Click;

            //
            // btnLogRecDelete
            //
            this.btnLogRecDelete.Caption = "Delete";
            this.btnLogRecDelete.Id = 80;
            this.btnLogRecDelete.Name = "btnLogRecDelete";
            this.btnLogRecDelete.ItemClick += this.btnLog_Click;

            //
            // btnLogGroupAdd
            //
            this.btnLogGroupAdd.Caption = "Add";
            this.btnLogGroupAdd.Id = 81;
            this.btnLogGroupAdd.Name = "btnLogGroupAdd";
            this.btnLogGroupAdd.RibbonStyle = RibbonItemStyles.Large;
            this.btnLogGroupAdd.ItemClick += this.btnLog_Click;

            //
            // btnLogGroupRename
            //
            this.btnLogGroupRename.Caption = "Rename";
            this.btnLogGroupRename.Id = 82;
            this.btnLogGroupRename.Name = "btnLogGroupRename";
            this.btnLogGroupRename.ItemClick += this.btnLog_Click;

            //
            // btnLogGroupDelete
            //
            this.btnLogGroupDelete.Caption = "Delete";
            this.btnLogGroupDelete.Id = 83;
            this.btnLogGroupDelete.Name = "btnLogGroupDelete";
            this.btnLogGroupDelete.ItemClick += this.btnLog_Click;

            //
            // btnLogChnAdd
            //
            this.btnLogChnAdd.Caption = "Add";
            this.btnLogChnAdd.Id = 84;
            this.btnLogChnAdd.Name = "btnLogChnAdd";
            this.btnLogChnAdd.RibbonStyle = RibbonItemStyles.Large;
            this.btnLogChnAdd.ItemClick += this.btnLog_Click;

            //
            // btnLogChnEdit
            //
            this.btnLogChnEdit.Caption = "Edit";
            this.btnLogChnEdit.Id = 85;
            this.btnLogChnEdit.Name = "btnLogChnEdit";
            this.btnLogChnEdit.ItemClick += this.btnLog_Click;

            //
            // btnLogChnDelete
            //
            this.btnLogChnDelete.Caption = "Delete";
            this.btnLogChnDelete.Id = 86;
            this.btnLogChnDelete.Name = "btnLogChnDelete";
            this.btnLogChnDelete.ItemClick += this.btnLog_Click;

            //
            // beiDspPageBackground
            //
            this.beiDspPageBackground.Caption = "Background";
            this.beiDspPageBackground.Edit = this.repositoryItemColorEdit1;
            this.beiDspPageBackground.Id = 87;
            this.beiDspPageBackground.Name = "beiDspPageBackground";
            this.beiDspPageBackground.EditValueChanged += this.beiDspPageBackground_EditValueChanged;

            //
            // repositoryItemColorEdit1
            //
            this.repositoryItemColorEdit1.AutoHeight = false;
            this.repositoryItemColorEdit1.Buttons.AddRange(new[]
                                                               {
                                                                   new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                                                               });
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            this.repositoryItemColorEdit1.ShowSystemColors = false;
            this.repositoryItemColorEdit1.ShowWebColors = false;

            //
            // btnDspPageAdd
            //
            this.btnDspPageAdd.Caption = "Add";
            this.btnDspPageAdd.Id = 88;
            this.btnDspPageAdd.Name = "btnDspPageAdd";
            this.btnDspPageAdd.RibbonStyle = RibbonItemStyles.Large;
            this.btnDspPageAdd.ItemClick += this.btnDspPageAdd_Click;

            //
            // btnDspPageRename
            //
            this.btnDspPageRename.Caption = "Rename";
            this.btnDspPageRename.Id = 89;
            this.btnDspPageRename.Name = "btnDspPageRename";
            this.btnDspPageRename.ItemClick += this.btnDspPageRename_Click;

            //
            // btnDspPageDelete
            //
            this.btnDspPageDelete.Caption = "Delete";
            this.btnDspPageDelete.Id = 90;
            this.btnDspPageDelete.Name = "btnDspPageDelete";
            this.btnDspPageDelete.ItemClick += this.btnDspPageDelete_Click;

            //
            // btnDspPageShowAlarms
            //
            this.btnDspPageShowAlarms.ButtonStyle = BarButtonStyle.Check;
            this.btnDspPageShowAlarms.Caption = "Show Alarms";
            this.btnDspPageShowAlarms.Id = 91;
            this.btnDspPageShowAlarms.Name = "btnDspPageShowAlarms";
            this.btnDspPageShowAlarms.ItemClick += this.btnDspPageShow_Click;

            //
            // btnDspPageShowIds
            //
            this.btnDspPageShowIds.ButtonStyle = BarButtonStyle.Check;
            this.btnDspPageShowIds.Caption = "Show IDs";
            this.btnDspPageShowIds.Id = 92;
            this.btnDspPageShowIds.Name = "btnDspPageShowIds";
            this.btnDspPageShowIds.ItemClick += this.btnDspPageShow_Click;

            //
            // btnDspPageShowGrid
            //
            this.btnDspPageShowGrid.ButtonStyle = BarButtonStyle.Check;
            this.btnDspPageShowGrid.Caption = "Show Grid";
            this.btnDspPageShowGrid.Id = 93;
            this.btnDspPageShowGrid.Name = "btnDspPageShowGrid";
            this.btnDspPageShowGrid.ItemClick += this.btnDspPageShow_Click;

            //
            // btnDspPageShowAll
            //
            this.btnDspPageShowAll.ButtonStyle = BarButtonStyle.Check;
            this.btnDspPageShowAll.Caption = "Show 'All Page' Elements";
            this.btnDspPageShowAll.Id = 94;
            this.btnDspPageShowAll.Name = "btnDspPageShowAll";
            this.btnDspPageShowAll.ItemClick += this.btnDspPageShow_Click;

            //
            // btnDspPageSnapToGrid
            //
            this.btnDspPageSnapToGrid.ButtonStyle = BarButtonStyle.Check;
            this.btnDspPageSnapToGrid.Caption = "Snap to Grid";
            this.btnDspPageSnapToGrid.Id = 95;
            this.btnDspPageSnapToGrid.Name = "btnDspPageSnapToGrid";
            this.btnDspPageSnapToGrid.ItemClick += this.btnDspPageShow_Click;

            //
            // btnDspFmtWizard
            //
            this.btnDspFmtWizard.Caption = "Wizard";
            this.btnDspFmtWizard.Id = 96;
            this.btnDspFmtWizard.Name = "btnDspFmtWizard";
            this.btnDspFmtWizard.RibbonStyle = RibbonItemStyles.Large;
            this.btnDspFmtWizard.ItemClick += this.btnDspFmtWizard_Click;

            //
            // bsiDspFmtFS
            //
            this.bsiDspFmtFS.Caption = "Font Size";
            this.bsiDspFmtFS.Id = 99;
            this.bsiDspFmtFS.LinksPersistInfo.AddRange(new[]
                                                           {
                                                               new LinkPersistInfo(this.bciDspFmtFSTiny),
                                                               new LinkPersistInfo(this.bciDspFmtFSSmall),
                                                               new LinkPersistInfo(this.bciDspFmtFSNormal),
                                                               new LinkPersistInfo(this.bciDspFmtFSLarge),
                                                               new LinkPersistInfo(this.bciDspFmtFSXLarge),
                                                               new LinkPersistInfo(this.bciDspFmtFSXXLarge),
                                                               new LinkPersistInfo(this.bciDspFmtFSXXXLarge)
                                                           });
            this.bsiDspFmtFS.Name = "bsiDspFmtFS";

            //
            // bciDspFmtFSTiny
            //
            this.bciDspFmtFSTiny.Caption = "Tiny";
            this.bciDspFmtFSTiny.Id = 100;
            this.bciDspFmtFSTiny.Name = "bciDspFmtFSTiny";
            this.bciDspFmtFSTiny.ItemClick += this.bciDspFmtFS_Changed;

            //
            // bciDspFmtFSSmall
            //
            this.bciDspFmtFSSmall.Caption = "Small";
            this.bciDspFmtFSSmall.Id = 101;
            this.bciDspFmtFSSmall.Name = "bciDspFmtFSSmall";
            this.bciDspFmtFSSmall.ItemClick += this.bciDspFmtFS_Changed;

            //
            // bciDspFmtFSNormal
            //
            this.bciDspFmtFSNormal.Caption = "Normal";
            this.bciDspFmtFSNormal.Id = 102;
            this.bciDspFmtFSNormal.Name = "bciDspFmtFSNormal";
            this.bciDspFmtFSNormal.ItemClick += this.bciDspFmtFS_Changed;
        }

    }
}
