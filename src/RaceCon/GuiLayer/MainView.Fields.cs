using System;
using RaceCon.GuiLayer.Ribbon;
using System.IO;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using DevExpress.XtraBars;
using DisplayCtrl.GuiLayer.UserControls.Style;
using ObmeTor.GuiLayer;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The main window's fields, constructor and Dispose: the controls the designer pieces
    /// (InitializeComponent, Part2-Part5) create, the views docked into their panels, and the
    /// controller that joins the window to the model.
    /// </summary>
    internal sealed partial class MainView
    {
        #region Designer fields

        /// <summary>
        /// The designer's component container. Dispose releases it together with the components it
        /// holds.
        /// </summary>
        internal System.ComponentModel.IContainer components;
        internal DevExpress.XtraNavBar.NavBarControl nbCtrl;
        internal DevExpress.XtraNavBar.NavBarGroup nbDevices;
        internal DevExpress.XtraNavBar.NavBarGroupControlContainer nbGrpDevices;
        internal DevExpress.XtraNavBar.NavBarGroupControlContainer nbGrpDisplayElements;
        internal DevExpress.XtraNavBar.NavBarGroupControlContainer nbGrpMeasurementElements;
        internal DevExpress.XtraNavBar.NavBarGroupControlContainer nbGrpMeasurementSources;
        internal DevExpress.XtraNavBar.NavBarGroup nbDisplayElements;
        internal DevExpress.XtraNavBar.NavBarGroup nbMeasurementElements;
        internal DevExpress.XtraNavBar.NavBarGroup nbMeasurementSources;
        internal DevExpress.XtraBars.Docking.DockManager dockManager;
        internal DevExpress.XtraBars.Docking.DockPanel dpProperties;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel3_Container;
        internal DevExpress.XtraBars.Docking.DockPanel dpProject;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
        internal DevExpress.XtraBars.PopupControlContainer rbnMainApplicationMenuRight;
        internal RaceCon.GuiLayer.Ribbon.ApplicationPane mruPane;
        internal DevExpress.XtraBars.PopupControlContainer rbnMainApplicationMenuBottom;
        internal DevExpress.XtraEditors.SimpleButton btnApplMenuOptions;
        internal DevExpress.XtraEditors.SimpleButton btnApplMenuExit;
        internal DevExpress.XtraBars.Docking.DockPanel panelContainer1;
        internal DevExpress.XtraBars.Docking.DockPanel dpData;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        internal DevExpress.XtraBars.Docking.DockPanel pnlDummy;
        internal DevExpress.XtraBars.Docking.DockPanel dpInfoLog;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel6_Container;
        internal DevExpress.XtraBars.Docking.DockPanel dpCANLog;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel5_Container;
        internal DevExpress.XtraBars.Docking.DockPanel dpXCPLog;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel8_Container;
        internal DevExpress.XtraBars.Docking.DockPanel dpSYSLog;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel7_Container;
        internal DevExpress.XtraBars.Docking.DockPanel dpToolbox;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel4_Container;
        internal DevExpress.XtraBars.Ribbon.RibbonControl rbnMain;
        internal DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu;
        internal DevExpress.XtraBars.BarButtonItem btnNewProject;
        internal DevExpress.XtraBars.BarButtonItem btnOpenProject;
        internal DevExpress.XtraBars.BarButtonItem btnSaveProject;
        internal DevExpress.XtraBars.BarButtonItem btnSaveProjectAs;
        internal DevExpress.XtraBars.BarButtonItem btnPrint;
        internal DevExpress.XtraBars.BarButtonItem btnEmpty;
        internal DevExpress.XtraBars.BarCheckItem btnStatus;
        internal DevExpress.XtraBars.BarButtonItem btnPaste;
        internal DevExpress.XtraBars.BarButtonItem btnCopy;
        internal DevExpress.XtraBars.BarButtonItem btnCut;
        internal DevExpress.XtraBars.BarButtonItem btnRaceMode;
        internal DevExpress.XtraBars.BarSubItem bsiUpdateFw;
        internal DevExpress.XtraBars.BarButtonItem btnUpdateMS4;
        internal DevExpress.XtraBars.BarButtonItem btnUpdateOthers;
        internal DevExpress.XtraBars.BarButtonItem btnUpdateMS15;
        internal DevExpress.XtraBars.BarButtonItem btnUpdateCanDevice;
        internal DevExpress.XtraBars.BarButtonItem btnUpdateXCP;
        internal DevExpress.XtraBars.BarButtonItem btnUploadSyslog;
        internal DevExpress.XtraBars.BarButtonItem btnFormatUsbStick;
        internal DevExpress.XtraBars.BarButtonItem btnCreateEditSensor;
        internal DevExpress.XtraBars.BarButtonItem btnOptions;
        internal DevExpress.XtraBars.BarSubItem bsiClone;
        internal DevExpress.XtraBars.BarButtonItem btnCloneApply;
        internal DevExpress.XtraBars.BarButtonItem btnCloneExtract;
        internal DevExpress.XtraBars.BarButtonItem btnPbxManager;
        internal DevExpress.XtraBars.BarCheckItem btnHideAll;
        internal DevExpress.XtraBars.BarButtonItem btnDefaultLayout;
        internal DevExpress.XtraBars.BarCheckItem btnProjectTree;
        internal DevExpress.XtraBars.BarCheckItem btnDataView;
        internal DevExpress.XtraBars.BarCheckItem btnToolbox;
        internal DevExpress.XtraBars.BarCheckItem btnProperties;
        internal DevExpress.XtraBars.BarCheckItem btnCanLog;
        internal DevExpress.XtraBars.BarCheckItem btnXCPLog;
        internal DevExpress.XtraBars.BarCheckItem btnSysLog;
        internal DevExpress.XtraBars.BarCheckItem btnInfoLog;
        internal DevExpress.XtraBars.BarStaticItem bsiDummy;
        internal DevExpress.XtraBars.BarButtonItem btnUndo;
        internal DevExpress.XtraBars.BarButtonItem btnRedo;
        internal DevExpress.XtraBars.BarSubItem bsiHelp;
        internal DevExpress.XtraBars.BarButtonItem btnHelp;
        internal DevExpress.XtraBars.BarButtonItem btnOpenLogFolder;
        internal DevExpress.XtraBars.BarButtonItem btnSendFeedback;
        internal DevExpress.XtraBars.BarButtonItem btnAbout;
        internal DevExpress.XtraBars.BarSubItem bsiVisibility;
        internal DevExpress.XtraBars.BarCheckItem btnVisible;
        internal DevExpress.XtraBars.BarCheckItem btnDataInvisible;
        internal DevExpress.XtraBars.BarCheckItem btnObjectInvisible;
        internal DevExpress.XtraBars.BarButtonItem btnProtected;
        internal DevExpress.XtraBars.PopupMenu pmProtection;
        internal DevExpress.XtraBars.BarButtonItem btnProtectionSet;
        internal DevExpress.XtraBars.BarButtonItem btnProtectionReset;
        internal DevExpress.XtraBars.BarButtonItem btnProtectionSetAll;
        internal DevExpress.XtraBars.BarButtonItem btnProtectionResetAll;
        internal DevExpress.XtraBars.BarSubItem bsiLicenseRoles;
        internal DevExpress.XtraBars.BarCheckItem bciSheetLocked;
        internal DevExpress.XtraBars.BarCheckItem bciOverridePsvRules;
        internal DevExpress.XtraBars.BarSubItem bsiAppearance;
        internal DevExpress.XtraBars.BarButtonItem btnRotate90Left;
        internal DevExpress.XtraBars.BarButtonItem btnRotate90Right;
        internal DevExpress.XtraBars.BarButtonItem btnRotate180;
        internal DevExpress.XtraBars.BarCheckItem bciShowGrid;
        internal DevExpress.XtraBars.BarCheckItem bciSnapToGrid;
        internal DevExpress.XtraBars.BarButtonItem btnLicense;
        internal DevExpress.XtraBars.BarButtonItem btnShowAll;
        internal DevExpress.XtraBars.BarButtonItem btnLogRecAdd;
        internal DevExpress.XtraBars.BarButtonItem btnLogRecRename;
        internal DevExpress.XtraBars.BarButtonItem btnLogRecDelete;
        internal DevExpress.XtraBars.BarButtonItem btnLogGroupAdd;
        internal DevExpress.XtraBars.BarButtonItem btnLogGroupRename;
        internal DevExpress.XtraBars.BarButtonItem btnLogGroupDelete;
        internal DevExpress.XtraBars.BarButtonItem btnLogChnAdd;
        internal DevExpress.XtraBars.BarButtonItem btnLogChnEdit;
        internal DevExpress.XtraBars.BarButtonItem btnLogChnDelete;
        internal DevExpress.XtraBars.BarEditItem beiDspPageBackground;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageAdd;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageRename;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageDelete;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageShowAlarms;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageShowIds;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageShowGrid;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageShowAll;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageSnapToGrid;
        internal DevExpress.XtraBars.BarButtonItem btnDspFmtWizard;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtFS;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSTiny;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSSmall;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSNormal;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSLarge;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSXLarge;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSXXLarge;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtFSXXXLarge;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtAlignment;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtTopLeft;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtTopCenter;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtTopRight;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtMiddleLeft;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtMiddleCenter;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtMiddleRight;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtBottomLeft;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtBottomCenter;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtBottomRight;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtBorderStyle;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtNone;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtSingleLine;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtDoubleLine;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtHorzSingleLine;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtVertSingleLine;
        internal DevExpress.XtraBars.BarEditItem beiDspFmtForeground;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit2;
        internal DevExpress.XtraBars.BarEditItem beiDspFmtBackground;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit3;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtCopyTo;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtMoveTo;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtChangeTo;
        internal DevExpress.XtraBars.BarButtonItem btnDspFmtChangeToNumeric;
        internal DevExpress.XtraBars.BarButtonItem btnDspFmtChangeToLabel;
        internal DevExpress.XtraBars.BarButtonItem btnDspFmtChangeToBargraph;
        internal DevExpress.XtraBars.BarSubItem bsiDspFmtArrangement;
        internal DevExpress.XtraBars.BarButtonItem btnDspBringToFront;
        internal DevExpress.XtraBars.BarButtonItem btnDspBringForward;
        internal DevExpress.XtraBars.BarButtonItem btnDspSendBackward;
        internal DevExpress.XtraBars.BarButtonItem btnDspSendToBack;
        internal DevExpress.XtraBars.BarEditItem beiDspDataLink;
        internal DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        internal DevExpress.XtraBars.BarEditItem beiDspDataText;
        internal DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        internal DevExpress.XtraBars.BarButtonItem btnDspFmtLwrUse;
        internal DevExpress.XtraBars.BarEditItem btnDspFmtLwrForecolor;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit4;
        internal DevExpress.XtraBars.BarEditItem btnDspFmtLwrBackcolor;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit5;
        internal DevExpress.XtraBars.BarSubItem btnDspFmtLwrBorderStyle;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtLwrNone;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtLwrSingleLine;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtLwrDoubleLine;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtLwrHSingleLine;
        internal DevExpress.XtraBars.BarCheckItem bciDspFmtLwrVSingleLine;
        internal DevExpress.XtraBars.BarEditItem btnDspFmtLwrLimit;
        internal DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        internal DevExpress.XtraBars.BarStaticItem bsiPlaceholder2;
        internal DevExpress.XtraBars.BarEditItem btnDspFmtUprForecolor;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit6;
        internal DevExpress.XtraBars.BarButtonItem btnDspFmtUprUse;
        internal DevExpress.XtraBars.BarEditItem btnDspFmtUprBackcolor;
        internal DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit7;
        internal DevExpress.XtraBars.BarStaticItem bsiPlaceholder1;
        internal DevExpress.XtraBars.BarSubItem btnDspFmtUprBorderStyle;
        internal DevExpress.XtraBars.BarCheckItem btnDspFmtUprNone;
        internal DevExpress.XtraBars.BarCheckItem btnDspFmtUprSingleLine;
        internal DevExpress.XtraBars.BarCheckItem btnDspFmtUprDoubleLine;
        internal DevExpress.XtraBars.BarCheckItem btnDspFmtUprHSingleLine;
        internal DevExpress.XtraBars.BarCheckItem btnDspFmtUprVSingleLine;
        internal DevExpress.XtraBars.BarEditItem btnDspFmtUprLimit;
        internal DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        internal DevExpress.XtraBars.BarButtonItem btnRecordingOptions;
        internal DevExpress.XtraBars.BarButtonItem btnCMFolderAdd;
        internal DevExpress.XtraBars.BarButtonItem btnCMFolderRename;
        internal DevExpress.XtraBars.BarButtonItem btnCMFolderDelete;
        internal DevExpress.XtraBars.BarButtonItem btnCMSheetAdd;
        internal DevExpress.XtraBars.BarButtonItem btnCMSheetRename;
        internal DevExpress.XtraBars.BarButtonItem btnCMSheetDelete;
        internal DevExpress.XtraBars.BarButtonItem btnCMMeasuring;
        internal DevExpress.XtraBars.BarButtonItem btnCMRecording;
        internal DevExpress.XtraBars.PopupMenu pmRecordingOptions;
        internal DevExpress.XtraBars.BarButtonItem btnCMRates;
        internal DevExpress.XtraBars.BarSubItem bsiCMDataDevice;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataWP;
        internal DevExpress.XtraBars.PopupMenu pmCMDataWP;
        internal DevExpress.Utils.ToolTipItem toolTipItem13;
        internal DevExpress.XtraBars.BarButtonItem btnCMLoadFromFile;
        internal DevExpress.XtraBars.BarButtonItem btnCMSaveToFile;
        internal DevExpress.XtraBars.BarButtonItem btnCMImportFile;
        internal DevExpress.XtraBars.BarButtonItem btnCMExportFile;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataWP2RP;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataDiffCount;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataRP2WP;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataRP;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataCreateDataset;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataOpenDataset;
        internal DevExpress.XtraBars.BarButtonItem btnCMDataMergeCompare;
        internal DevExpress.XtraBars.BarButtonItem btnCMShowGrid;
        internal DevExpress.XtraBars.BarButtonItem btnCMWizard;
        internal DevExpress.XtraBars.BarButtonItem btnCMDefaultSize;
        internal DevExpress.XtraBars.BarSubItem btnCMMoveTo;
        internal DevExpress.XtraBars.BarSubItem btnCMCopyTo;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToGauge;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToKnob;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToValue;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToHBargraph;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToTemp;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToVBargraph;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToMeas;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToNumeric;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToBits;
        internal DevExpress.XtraBars.BarButtonItem btnCMCopyToOsci;
        internal DevExpress.XtraBars.BarSubItem btnCMChgTo;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToGauge;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToKnob;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToValue;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToHBargraph;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToTemp;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToVBargraph;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToMeas;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToNumeric;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToBits;
        internal DevExpress.XtraBars.BarButtonItem btnCMChgToOsci;
        internal DevExpress.XtraBars.BarSubItem bsiCMArrangement;
        internal DevExpress.XtraBars.BarButtonItem btnCMBringToFront;
        internal DevExpress.XtraBars.BarButtonItem btnCMBringForward;
        internal DevExpress.XtraBars.BarButtonItem btnCMSendBackward;
        internal DevExpress.XtraBars.BarButtonItem btnCMSendToBack;
        internal DevExpress.XtraBars.BarSubItem bsiCMAlign;
        internal DevExpress.XtraBars.BarButtonItem btnCMAlignLeft;
        internal DevExpress.XtraBars.BarButtonItem btnCMAlignRight;
        internal DevExpress.XtraBars.BarButtonItem btnCMAlignTop;
        internal DevExpress.XtraBars.BarButtonItem btnCMAlignBottom;
        internal DevExpress.XtraBars.BarButtonItem btnCMAlignHorzCenter;
        internal DevExpress.XtraBars.BarButtonItem btnCMAlignVertCenter;
        internal DevExpress.XtraBars.BarSubItem bsiCMSize;
        internal DevExpress.XtraBars.BarButtonItem btnCMSizeSameHeight;
        internal DevExpress.XtraBars.BarButtonItem btnCMSizeSameWidth;
        internal DevExpress.XtraBars.BarButtonItem btnCMSizeSameSize;
        internal DevExpress.XtraBars.BarSubItem bsiCMSpace;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceHEqual;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceHInc;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceHDec;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceHNoGap;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceVEqual;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceVInc;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceVDec;
        internal DevExpress.XtraBars.BarButtonItem btnCMSpaceVNoGap;
        internal DevExpress.XtraBars.BarButtonItem btnDspPageSet;
        internal DevExpress.XtraBars.PopupControlContainer ccDspPageSet;
        internal StyleNavigation ctrlDspPageSet;
        internal DevExpress.XtraBars.BarEditItem beiProgressBar;
        internal DevExpress.XtraEditors.Repository.RepositoryItemProgressBar progressBar;
        internal DevExpress.XtraBars.BarStaticItem bsiStatus;
        internal DevExpress.XtraBars.BarStaticItem bsiErrorNotification;
        internal DevExpress.XtraBars.BarSubItem bsiFaultMemoryStatus;
        internal DevExpress.XtraBars.BarStaticItem bsiSelectionContext;

        /// <summary>Ends the window title while the project has unsaved changes.</summary>
        private const string MODEL_CHANGED_INDICATOR = "*";

        // Settings read by the idle loop and the status bar; their PropertyChanged cases keep them current.
        private int checkMemoryTimeSec = RcSettings.Default.CheckMemoryTimeSec;
        /// <summary>
        /// These values are copied from the settings when the window is constructed. Only
        /// Default_PropertyChanged updates them later.
        /// </summary>
        private bool statusDisplaySelectionContext = RcSettings.Default.StatusDisplaySelectionContext;
        private bool statusDisplayFaults = RcSettings.Default.StatusDisplayFaults;

        // Requests that the idle loop collapses into one status bar or ribbon update.
        private bool isUpdateSelectionContextNeeded;
        /// <summary>
        /// Set from event handlers and cleared by the idle loop. Several requests between two idle
        /// passes therefore cause a single update.
        /// </summary>
        private bool isUpdateRibbonNeeded;

        /// <summary>The toolbox visibility stored per ribbon page; every page starts visible.</summary>
        internal readonly System.Collections.Generic.Dictionary<RibbonPageType, DevExpress.XtraBars.Docking.DockVisibility> dpToolboxVisibility =
            System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Cast<RibbonPageType>(Enum.GetValues(typeof(RibbonPageType)))),
                page => page, page => DevExpress.XtraBars.Docking.DockVisibility.Visible);

        /// <summary>The ribbon page shown now.</summary>
        public RibbonPageType CurrentPageType => GetPageType(rbnMain.SelectedPage?.Name);
        internal DevExpress.XtraBars.BarStaticItem bsiCANIndicator;
        internal DevExpress.XtraBars.BarStaticItem bsiLANIndicator;
        internal DevExpress.XtraBars.Ribbon.RibbonPage pagTools;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgTools;
        internal DevExpress.XtraBars.Ribbon.RibbonPage pagWindow;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgWindow;
        internal DevExpress.XtraBars.Ribbon.RibbonPage rpDspFmt;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspFmt;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspData;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspFmtLower;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspFmtUpper;
        internal DevExpress.XtraBars.Ribbon.RibbonPage rpCMFmt;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMSettings;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMArrangement;
        internal DevExpress.XtraBars.Ribbon.RibbonPage pagSystem;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgStatus;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgRaceMode;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgClipboard;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSecurity;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSpecial;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgAppearance;
        internal DevExpress.XtraBars.Ribbon.RibbonPage pagLog;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLogStatus;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLogRaceMode;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLogClipboard;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLogRec;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLogGroup;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLogChn;
        internal DevExpress.XtraBars.Ribbon.RibbonPage pagDsp;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspRaceMode;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspStatus;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspClipboard;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspPage;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDspPageSet;
        internal DevExpress.XtraBars.Ribbon.RibbonPage pagCM;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMStatus;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMRaceMode;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMClipboard;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMFolder;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMSheet;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMMeasuring;
        internal DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCMData;
        internal DevExpress.XtraBars.Ribbon.RibbonStatusBar rsbStatusBar;
        internal DevExpress.XtraBars.Docking2010.DocumentManager DocumentManager;
        internal DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView DocumentView;

        #endregion

        #region Fields

        /// <summary>
        /// Kept so that Dispose can remove the two observers this window registered on the model.
        /// </summary>
        private readonly IBoxModel mModel;
        internal readonly MainViewController mController;
        private readonly ProjectViewCtrl mCtrlProjectView;
        private readonly DataViewCtrlEx mCtrlDataView;
        private readonly PropertyView mCtrlPropertyView;
        private readonly Toolbox mTbxDevices;
        private readonly Toolbox mTbxDisplayElements;
        private readonly Toolbox mTbxMeasurementElements;
        private readonly Toolbox mTbxMeasurementSources;
        /// <summary>
        /// Holds 32×32, 32-bit images, filled in the constructor in state order.
        /// </summary>
        private readonly ImageList mImagesStateLarge = new ImageList { ImageSize = new System.Drawing.Size(32, 32), ColorDepth = ColorDepth.Depth32Bit };
        private RaceModeForm mRaceModeForm;
        private string mLastNotHandledLogMessage;
        private string mTemporaryDockingLayout = string.Empty;
        private uint mIdleCounter;
        private int mRotaryIndex;
        private bool mContextOpened;
        private bool mCopyAvailable;
        private bool mCutAvailable;
        private bool mFirstRedoDropdown = true;
        private bool mFirstUndoDropdown = true;
        private bool mForceWPRPGUIUpdate;
        private bool mInModelChange;
        private bool mIsMemoryLimitMsgBoxOpen;

        #endregion

        /// <summary>
        /// The ribbon's page handlers; they follow the selection and the current page.
        /// </summary>
        internal RibbonManager RibbonManager { get; private set; }

        /// <summary>
        /// The window as Program starts it, over a new, empty project model.
        /// </summary>
        public MainView() : this(new BoxModel())
        {
        }

        /// <summary>
        /// Builds the window from the designer pieces, docks the project, data and property views,
        /// the toolboxes and the logs into their panels, and joins it to the model through
        /// MainViewController.
        /// </summary>
        public MainView(IBoxModel model)
        {
            mModel = model;
            // The designer pieces create every panel container and navbar group used below, so
            // they must run before any view is added to them. The model is stored first and is
            // ready by the time they run.
            InitializeComponent();

            // State images in the order of getStateImageIndex() - 1 (see the status button).
            mImagesStateLarge.Images.AddRange(new System.Drawing.Image[] {
                App.Properties.Resources.so_device_offline, App.Properties.Resources.so_device_error,
                App.Properties.Resources.so_device_transfering, App.Properties.Resources.so_device_online,
                App.Properties.Resources.so_device_failsave });

            // Each view fills its designer-created container. The containers exist only after
            // InitializeComponent.
            mCtrlProjectView = new ProjectViewCtrl { Dock = DockStyle.Fill };
            dockPanel2_Container.Controls.Add(mCtrlProjectView);
            mCtrlDataView = new DataViewCtrlEx { Dock = DockStyle.Fill };
            dockPanel1_Container.Controls.Add(mCtrlDataView);
            mCtrlPropertyView = new PropertyView { Dock = DockStyle.Fill };
            dockPanel3_Container.Controls.Add(mCtrlPropertyView);

            // One toolbox per navbar group, each docked to fill the group's container.
            mTbxDevices = new Toolbox { Dock = DockStyle.Fill };
            nbGrpDevices.Controls.Add(mTbxDevices);
            mTbxDisplayElements = new Toolbox { Dock = DockStyle.Fill };
            nbGrpDisplayElements.Controls.Add(mTbxDisplayElements);
            mTbxMeasurementElements = new Toolbox { Dock = DockStyle.Fill };
            nbGrpMeasurementElements.Controls.Add(mTbxMeasurementElements);
            mTbxMeasurementSources = new Toolbox { Dock = DockStyle.Fill };
            nbGrpMeasurementSources.Controls.Add(mTbxMeasurementSources);

            // The controller is created before everything that is handed mController (the data
            // view controller, the project view observer and the InfoLog), and after the views it
            // works with exist.
            mController = new MainViewController(model, this);
            // The data view controller is registered on the model and also receives mController.
            model.registerObserver(new DataViewController(mController, model, mCtrlDataView));
            // The instance is not stored in a field. This class keeps no reference to it.
            new ProjectViewController(model, mCtrlProjectView);
            // The project view reports to the main controller, so this registration needs
            // mController.
            mCtrlProjectView.registerObserver(mController);
            // A separate observer keeps the project view in step with box element changes in the
            // model.
            model.registerObserver(new ProjectViewCtrlBoxElementObserver(mCtrlProjectView));
            new PropertyViewController(model, mCtrlPropertyView);

            // InfoLog is the only log view that takes the controller. The other three are built
            // without arguments.
            dockPanel6_Container.Controls.Add(new InfoLog(mController) { Dock = DockStyle.Fill });
            dockPanel5_Container.Controls.Add(new CanLog { Dock = DockStyle.Fill });
            dockPanel8_Container.Controls.Add(new XCPLog { Dock = DockStyle.Fill });
            dockPanel7_Container.Controls.Add(new SysLog { Dock = DockStyle.Fill });

            // The ribbon manager gets the finished window, so it is created after all controls,
            // views and mController exist.
            RibbonManager = new RibbonManager(this);
            // The casts choose the registerObserver overload for each interface this window
            // implements. Dispose removes both with the same casts, so the pairs must be kept in
            // step.
            model.registerObserver((IBoxElementObserver)this);
            model.registerObserver((IToolBoxObserver)this);
            // MessageModel notifications start reaching this window from this point. Dispose
            // unregisters it.
            MessageModel.RegisterNotificationHandler(this);
            // These are static events. Their handlers keep this window reachable until Dispose
            // removes them, so every subscription added here needs a matching removal there.
            RcSettings.Default.PropertyChanged += Default_PropertyChanged;
            CANDevice.StatusChanged += CANDevice_StatusChanged;
            AdministratorDevice.NetworkStatusChanged += AdministratorDevice_NetworkStatusChanged;

            // This runs last, after the toolbox controls, the model observers and the ribbon
            // manager are in place.
            InitializeToolboxItems();
            // The MRU menu is built from the stored settings before the window is shown. OnShown
            // reads the same list.
            updateRibbonMRUMenu();
        }

        /// <summary>
        /// Once the window is shown, an emergency project left by a crash is offered first;
        /// otherwise the start action of the general options runs.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // This is set before the emergency check and the start action, so it is already true
            // while either one loads a project.
            IsInitialized = true;
            // An emergency project takes precedence. When one is loaded, the start action and the
            // MRU list are skipped entirely.
            if (checkAndLoadEmergencyProject())
            {
                return;
            }
            // The first MRU entry, or null when the list is null or empty. With a null list the
            // lifted comparison "null > 0" is false, so the index is never read.
            var last = RcSettings.Default.MRUFiles?.Count > 0 ? RcSettings.Default.MRUFiles[0] : null;
            // The setting is stored as an int. A value that matches no listed case, including one
            // outside the enum, falls to default and starts a new project.
            switch ((AppStartAction)RcSettings.Default.AppStartupAction)
            {
                case AppStartAction.LoadLastProject:
                case AppStartAction.LoadLastProjectAndStartRaceMode:
                    // This short-circuits, so openProject is only called for a non-empty path that
                    // exists. Every failure path, whether the entry is missing, the file is gone
                    // or the load fails, ends in a new project, so the window never stays without
                    // one.
                    if (string.IsNullOrEmpty(last) || !File.Exists(last) || !openProject(last, true))
                    {
                        // A new project is the fallback whenever the last project cannot be used.
                        mController.newProject();
                    }
                    else if ((AppStartAction)RcSettings.Default.AppStartupAction == AppStartAction.LoadLastProjectAndStartRaceMode)
                    {
                        openRaceMode();
                    }
                    break;
                default:
                    // Any other start action, and any unknown stored value, starts with a new
                    // project.
                    mController.newProject();
                    break;
            }
        }

        /// <summary>
        /// A changed project is offered for saving before the window closes; the controller
        /// cancels the closing when the user does.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The controller runs before base, so the Cancel flag it may set is already on e when
            // base raises FormClosing to the other subscribers.
            mController.mainWindowClosing(e);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // With disposing false, only the base class runs. Managed objects and event
            // subscriptions are left alone on that path.
            if (disposing)
            {
                // Static event subscriptions are removed before anything is disposed, so no device
                // or settings event can reach a half-disposed window.
                RcSettings.Default.PropertyChanged -= Default_PropertyChanged;
                CANDevice.StatusChanged -= CANDevice_StatusChanged;
                AdministratorDevice.NetworkStatusChanged -= AdministratorDevice_NetworkStatusChanged;
                MessageModel.UnregisterNotificationObserver(this);
                // The null checks cover a window whose constructor stopped before the model or
                // controller was set.
                mModel?.removeObserver((IBoxElementObserver)this);
                mModel?.removeObserver((IToolBoxObserver)this);
                mController?.Dispose();
                // This list is created by a field initializer and not added to components, so
                // components?.Dispose() does not release it. It needs its own call.
                mImagesStateLarge.Dispose();
                // components is null when the designer created no components that need disposing.
                components?.Dispose();
            }
            // Base disposal runs last, after the window has detached from the settings, the
            // devices, MessageModel and the model.
            base.Dispose(disposing);
        }
    }
}
