using DisplayCtrl.GuiLayer.UserControls.Style;

namespace RaceCon.GuiLayer
{
  sealed partial class MainView
  {
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
      this.nbCtrl = new DevExpress.XtraNavBar.NavBarControl();
      this.nbDevices = new DevExpress.XtraNavBar.NavBarGroup();
      this.nbGrpDevices = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
      this.nbGrpDisplayElements = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
      this.nbGrpMeasurementElements = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
      this.nbGrpMeasurementSources = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
      this.nbDisplayElements = new DevExpress.XtraNavBar.NavBarGroup();
      this.nbMeasurementElements = new DevExpress.XtraNavBar.NavBarGroup();
      this.nbMeasurementSources = new DevExpress.XtraNavBar.NavBarGroup();
      this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
      this.dpProperties = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel3_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.dpProject = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.rbnMainApplicationMenuRight = new DevExpress.XtraBars.PopupControlContainer(this.components);
      this.mruPane = new RaceCon.GuiLayer.Ribbon.ApplicationPane();
      this.rbnMainApplicationMenuBottom = new DevExpress.XtraBars.PopupControlContainer(this.components);
      this.btnApplMenuOptions = new DevExpress.XtraEditors.SimpleButton();
      this.btnApplMenuExit = new DevExpress.XtraEditors.SimpleButton();
      this.panelContainer1 = new DevExpress.XtraBars.Docking.DockPanel();
      this.dpData = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.pnlDummy = new DevExpress.XtraBars.Docking.DockPanel();
      this.dpInfoLog = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel6_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.dpCANLog = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel5_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.dpXCPLog = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel8_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.dpSYSLog = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel7_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.dpToolbox = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel4_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.rbnMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
      this.applicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
      this.btnNewProject = new DevExpress.XtraBars.BarButtonItem();
      this.btnOpenProject = new DevExpress.XtraBars.BarButtonItem();
      this.btnSaveProject = new DevExpress.XtraBars.BarButtonItem();
      this.btnSaveProjectAs = new DevExpress.XtraBars.BarButtonItem();
      this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
      this.btnEmpty = new DevExpress.XtraBars.BarButtonItem();
      this.btnStatus = new DevExpress.XtraBars.BarCheckItem();
      this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
      this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
      this.btnCut = new DevExpress.XtraBars.BarButtonItem();
      this.btnRaceMode = new DevExpress.XtraBars.BarButtonItem();
      this.bsiUpdateFw = new DevExpress.XtraBars.BarSubItem();
      this.btnUpdateMS4 = new DevExpress.XtraBars.BarButtonItem();
      this.btnUpdateOthers = new DevExpress.XtraBars.BarButtonItem();
      this.btnUpdateMS15 = new DevExpress.XtraBars.BarButtonItem();
      this.btnUpdateCanDevice = new DevExpress.XtraBars.BarButtonItem();
      this.btnUpdateXCP = new DevExpress.XtraBars.BarButtonItem();
      this.btnUploadSyslog = new DevExpress.XtraBars.BarButtonItem();
      this.btnFormatUsbStick = new DevExpress.XtraBars.BarButtonItem();
      this.btnCreateEditSensor = new DevExpress.XtraBars.BarButtonItem();
      this.btnOptions = new DevExpress.XtraBars.BarButtonItem();
      this.bsiClone = new DevExpress.XtraBars.BarSubItem();
      this.btnCloneApply = new DevExpress.XtraBars.BarButtonItem();
      this.btnCloneExtract = new DevExpress.XtraBars.BarButtonItem();
      this.btnPbxManager = new DevExpress.XtraBars.BarButtonItem();
      this.btnHideAll = new DevExpress.XtraBars.BarCheckItem();
      this.btnDefaultLayout = new DevExpress.XtraBars.BarButtonItem();
      this.btnProjectTree = new DevExpress.XtraBars.BarCheckItem();
      this.btnDataView = new DevExpress.XtraBars.BarCheckItem();
      this.btnToolbox = new DevExpress.XtraBars.BarCheckItem();
      this.btnProperties = new DevExpress.XtraBars.BarCheckItem();
      this.btnCanLog = new DevExpress.XtraBars.BarCheckItem();
      this.btnXCPLog = new DevExpress.XtraBars.BarCheckItem();
      this.btnSysLog = new DevExpress.XtraBars.BarCheckItem();
      this.btnInfoLog = new DevExpress.XtraBars.BarCheckItem();
      this.bsiDummy = new DevExpress.XtraBars.BarStaticItem();
      this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
      this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
      this.bsiHelp = new DevExpress.XtraBars.BarSubItem();
      this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
      this.btnOpenLogFolder = new DevExpress.XtraBars.BarButtonItem();
      this.btnSendFeedback = new DevExpress.XtraBars.BarButtonItem();
      this.btnAbout = new DevExpress.XtraBars.BarButtonItem();
      this.bsiVisibility = new DevExpress.XtraBars.BarSubItem();
      this.btnVisible = new DevExpress.XtraBars.BarCheckItem();
      this.btnDataInvisible = new DevExpress.XtraBars.BarCheckItem();
      this.btnObjectInvisible = new DevExpress.XtraBars.BarCheckItem();
      this.btnProtected = new DevExpress.XtraBars.BarButtonItem();
      this.pmProtection = new DevExpress.XtraBars.PopupMenu(this.components);
      this.btnProtectionSet = new DevExpress.XtraBars.BarButtonItem();
      this.btnProtectionReset = new DevExpress.XtraBars.BarButtonItem();
      this.btnProtectionSetAll = new DevExpress.XtraBars.BarButtonItem();
      this.btnProtectionResetAll = new DevExpress.XtraBars.BarButtonItem();
      this.bsiLicenseRoles = new DevExpress.XtraBars.BarSubItem();
      this.bciSheetLocked = new DevExpress.XtraBars.BarCheckItem();
      this.bciOverridePsvRules = new DevExpress.XtraBars.BarCheckItem();
      this.bsiAppearance = new DevExpress.XtraBars.BarSubItem();
      this.btnRotate90Left = new DevExpress.XtraBars.BarButtonItem();
      this.btnRotate90Right = new DevExpress.XtraBars.BarButtonItem();
      this.btnRotate180 = new DevExpress.XtraBars.BarButtonItem();
      this.bciShowGrid = new DevExpress.XtraBars.BarCheckItem();
      this.bciSnapToGrid = new DevExpress.XtraBars.BarCheckItem();
      this.btnLicense = new DevExpress.XtraBars.BarButtonItem();
      this.btnShowAll = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogRecAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogRecRename = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogRecDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogGroupAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogGroupRename = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogGroupDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogChnAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogChnEdit = new DevExpress.XtraBars.BarButtonItem();
      this.btnLogChnDelete = new DevExpress.XtraBars.BarButtonItem();
      this.beiDspPageBackground = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.btnDspPageAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageRename = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageShowAlarms = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageShowIds = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageShowGrid = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageShowAll = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageSnapToGrid = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspFmtWizard = new DevExpress.XtraBars.BarButtonItem();
      this.bsiDspFmtFS = new DevExpress.XtraBars.BarSubItem();
      this.bciDspFmtFSTiny = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtFSSmall = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtFSNormal = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtFSLarge = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtFSXLarge = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtFSXXLarge = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtFSXXXLarge = new DevExpress.XtraBars.BarCheckItem();
      this.bsiDspFmtAlignment = new DevExpress.XtraBars.BarSubItem();
      this.bciDspFmtTopLeft = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtTopCenter = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtTopRight = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtMiddleLeft = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtMiddleCenter = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtMiddleRight = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtBottomLeft = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtBottomCenter = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtBottomRight = new DevExpress.XtraBars.BarCheckItem();
      this.bsiDspFmtBorderStyle = new DevExpress.XtraBars.BarSubItem();
      this.bciDspFmtNone = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtDoubleLine = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtHorzSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtVertSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.beiDspFmtForeground = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.beiDspFmtBackground = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.bsiDspFmtCopyTo = new DevExpress.XtraBars.BarSubItem();
      this.bsiDspFmtMoveTo = new DevExpress.XtraBars.BarSubItem();
      this.bsiDspFmtChangeTo = new DevExpress.XtraBars.BarSubItem();
      this.btnDspFmtChangeToNumeric = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspFmtChangeToLabel = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspFmtChangeToBargraph = new DevExpress.XtraBars.BarButtonItem();
      this.bsiDspFmtArrangement = new DevExpress.XtraBars.BarSubItem();
      this.btnDspBringToFront = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspBringForward = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspSendBackward = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspSendToBack = new DevExpress.XtraBars.BarButtonItem();
      this.beiDspDataLink = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
      this.beiDspDataText = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.btnDspFmtLwrUse = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspFmtLwrForecolor = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.btnDspFmtLwrBackcolor = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.btnDspFmtLwrBorderStyle = new DevExpress.XtraBars.BarSubItem();
      this.bciDspFmtLwrNone = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtLwrSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtLwrDoubleLine = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtLwrHSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.bciDspFmtLwrVSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.btnDspFmtLwrLimit = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.bsiPlaceholder2 = new DevExpress.XtraBars.BarStaticItem();
      this.btnDspFmtUprForecolor = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.btnDspFmtUprUse = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspFmtUprBackcolor = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemColorEdit7 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
      this.bsiPlaceholder1 = new DevExpress.XtraBars.BarStaticItem();
      this.btnDspFmtUprBorderStyle = new DevExpress.XtraBars.BarSubItem();
      this.btnDspFmtUprNone = new DevExpress.XtraBars.BarCheckItem();
      this.btnDspFmtUprSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.btnDspFmtUprDoubleLine = new DevExpress.XtraBars.BarCheckItem();
      this.btnDspFmtUprHSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.btnDspFmtUprVSingleLine = new DevExpress.XtraBars.BarCheckItem();
      this.btnDspFmtUprLimit = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.btnRecordingOptions = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMFolderAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMFolderRename = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMFolderDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSheetAdd = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSheetRename = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSheetDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMMeasuring = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMRecording = new DevExpress.XtraBars.BarButtonItem();
      this.pmRecordingOptions = new DevExpress.XtraBars.PopupMenu(this.components);
      this.btnCMRates = new DevExpress.XtraBars.BarButtonItem();
      this.bsiCMDataDevice = new DevExpress.XtraBars.BarSubItem();
      this.btnCMDataWP = new DevExpress.XtraBars.BarButtonItem();
      this.pmCMDataWP = new DevExpress.XtraBars.PopupMenu(this.components);
      this.toolTipItem13 = new DevExpress.Utils.ToolTipItem();
      this.btnCMLoadFromFile = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSaveToFile = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMImportFile = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMExportFile = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataWP2RP = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataDiffCount = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataRP2WP = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataRP = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataCreateDataset = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataOpenDataset = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDataMergeCompare = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMShowGrid = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMWizard = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMDefaultSize = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMMoveTo = new DevExpress.XtraBars.BarSubItem();
      this.btnCMCopyTo = new DevExpress.XtraBars.BarSubItem();
      this.btnCMCopyToGauge = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToKnob = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToValue = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToHBargraph = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToTemp = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToVBargraph = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToMeas = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToNumeric = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToBits = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMCopyToOsci = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgTo = new DevExpress.XtraBars.BarSubItem();
      this.btnCMChgToGauge = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToKnob = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToValue = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToHBargraph = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToTemp = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToVBargraph = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToMeas = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToNumeric = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToBits = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMChgToOsci = new DevExpress.XtraBars.BarButtonItem();
      this.bsiCMArrangement = new DevExpress.XtraBars.BarSubItem();
      this.btnCMBringToFront = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMBringForward = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSendBackward = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSendToBack = new DevExpress.XtraBars.BarButtonItem();
      this.bsiCMAlign = new DevExpress.XtraBars.BarSubItem();
      this.btnCMAlignLeft = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMAlignRight = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMAlignTop = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMAlignBottom = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMAlignHorzCenter = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMAlignVertCenter = new DevExpress.XtraBars.BarButtonItem();
      this.bsiCMSize = new DevExpress.XtraBars.BarSubItem();
      this.btnCMSizeSameHeight = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSizeSameWidth = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSizeSameSize = new DevExpress.XtraBars.BarButtonItem();
      this.bsiCMSpace = new DevExpress.XtraBars.BarSubItem();
      this.btnCMSpaceHEqual = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceHInc = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceHDec = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceHNoGap = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceVEqual = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceVInc = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceVDec = new DevExpress.XtraBars.BarButtonItem();
      this.btnCMSpaceVNoGap = new DevExpress.XtraBars.BarButtonItem();
      this.btnDspPageSet = new DevExpress.XtraBars.BarButtonItem();
      this.ccDspPageSet = new DevExpress.XtraBars.PopupControlContainer(this.components);
      this.ctrlDspPageSet = new StyleNavigation();
      this.beiProgressBar = new DevExpress.XtraBars.BarEditItem();
      this.progressBar = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
      this.bsiStatus = new DevExpress.XtraBars.BarStaticItem();
      this.bsiErrorNotification = new DevExpress.XtraBars.BarStaticItem();
      this.bsiFaultMemoryStatus = new DevExpress.XtraBars.BarSubItem();
      this.bsiSelectionContext = new DevExpress.XtraBars.BarStaticItem();
      this.bsiCANIndicator = new DevExpress.XtraBars.BarStaticItem();
      this.bsiLANIndicator = new DevExpress.XtraBars.BarStaticItem();
      this.pagTools = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.pagWindow = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgWindow = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpDspFmt = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgDspFmt = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspData = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspFmtLower = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspFmtUpper = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpCMFmt = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgCMSettings = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMArrangement = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.pagSystem = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgStatus = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgRaceMode = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgClipboard = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgSecurity = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgSpecial = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgAppearance = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.pagLog = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgLogStatus = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgLogRaceMode = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgLogClipboard = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgLogRec = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgLogGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgLogChn = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.pagDsp = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgDspRaceMode = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspStatus = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspClipboard = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspPage = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgDspPageSet = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.pagCM = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgCMStatus = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMRaceMode = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMClipboard = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMFolder = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMSheet = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMMeasuring = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rpgCMData = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.rsbStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
      this.DocumentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
      this.DocumentView = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.nbCtrl)).BeginInit();
      this.nbCtrl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
      this.dpProperties.SuspendLayout();
      this.dpProject.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rbnMainApplicationMenuRight)).BeginInit();
      this.rbnMainApplicationMenuRight.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mruPane)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbnMainApplicationMenuBottom)).BeginInit();
      this.rbnMainApplicationMenuBottom.SuspendLayout();
      this.panelContainer1.SuspendLayout();
      this.dpData.SuspendLayout();
      this.pnlDummy.SuspendLayout();
      this.dpInfoLog.SuspendLayout();
      this.dpCANLog.SuspendLayout();
      this.dpXCPLog.SuspendLayout();
      this.dpSYSLog.SuspendLayout();
      this.dpToolbox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rbnMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pmProtection)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pmRecordingOptions)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pmCMDataWP)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ccDspPageSet)).BeginInit();
      this.ccDspPageSet.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.progressBar)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DocumentManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DocumentView)).BeginInit();
      this.SuspendLayout();
      // 
      // nbCtrl
      // 
      this.nbCtrl.ActiveGroup = this.nbDevices;
      this.nbCtrl.Controls.Add(this.nbGrpDevices);
      this.nbCtrl.Controls.Add(this.nbGrpDisplayElements);
      this.nbCtrl.Controls.Add(this.nbGrpMeasurementElements);
      this.nbCtrl.Controls.Add(this.nbGrpMeasurementSources);
      this.nbCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.nbCtrl.Groups.Add(this.nbDevices);
      this.nbCtrl.Groups.Add(this.nbDisplayElements);
      this.nbCtrl.Groups.Add(this.nbMeasurementElements);
      this.nbCtrl.Groups.Add(this.nbMeasurementSources);
      this.nbCtrl.Location = new System.Drawing.Point(0, 0);
      this.nbCtrl.Name = "nbCtrl";
      this.nbCtrl.OptionsNavPane.ExpandedWidth = 191;
      this.nbCtrl.Size = new System.Drawing.Size(191, 618);
      this.nbCtrl.TabIndex = 1;
      this.nbCtrl.View = new DevExpress.XtraNavBar.ViewInfo.XP2ViewInfoRegistrator();
      // 
      // nbDevices
      // 
      this.nbDevices.Appearance.Options.UseTextOptions = true;
      this.nbDevices.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.nbDevices.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
      this.nbDevices.Caption = "&Devices";
      this.nbDevices.ControlContainer = this.nbGrpDevices;
      this.nbDevices.Expanded = true;
      this.nbDevices.GroupClientHeight = 80;
      this.nbDevices.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
      this.nbDevices.Name = "nbDevices";
      // 
      // nbGrpDevices
      // 
      this.nbGrpDevices.Name = "nbGrpDevices";
      this.nbGrpDevices.Size = new System.Drawing.Size(191, 537);
      this.nbGrpDevices.TabIndex = 0;
      // 
      // nbGrpDisplayElements
      // 
      this.nbGrpDisplayElements.Name = "nbGrpDisplayElements";
      this.nbGrpDisplayElements.Size = new System.Drawing.Size(141, 431);
      this.nbGrpDisplayElements.TabIndex = 1;
      // 
      // nbGrpMeasurementElements
      // 
      this.nbGrpMeasurementElements.Name = "nbGrpMeasurementElements";
      this.nbGrpMeasurementElements.Size = new System.Drawing.Size(135, 198);
      this.nbGrpMeasurementElements.TabIndex = 2;
      // 
      // nbGrpMeasurementSources
      // 
      this.nbGrpMeasurementSources.Name = "nbGrpMeasurementSources";
      this.nbGrpMeasurementSources.Size = new System.Drawing.Size(135, 198);
      this.nbGrpMeasurementSources.TabIndex = 3;
      // 
      // nbDisplayElements
      // 
      this.nbDisplayElements.Appearance.Options.UseTextOptions = true;
      this.nbDisplayElements.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.nbDisplayElements.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
      this.nbDisplayElements.Caption = "Display &Elements";
      this.nbDisplayElements.ControlContainer = this.nbGrpDisplayElements;
      this.nbDisplayElements.GroupClientHeight = 80;
      this.nbDisplayElements.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
      this.nbDisplayElements.Name = "nbDisplayElements";
      // 
      // nbMeasurementElements
      // 
      this.nbMeasurementElements.Appearance.Options.UseTextOptions = true;
      this.nbMeasurementElements.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.nbMeasurementElements.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
      this.nbMeasurementElements.Caption = "&Measurement Elements";
      this.nbMeasurementElements.ControlContainer = this.nbGrpMeasurementElements;
      this.nbMeasurementElements.GroupClientHeight = 80;
      this.nbMeasurementElements.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
      this.nbMeasurementElements.Name = "nbMeasurementElements";
      // 
      // nbMeasurementSources
      // 
      this.nbMeasurementSources.Appearance.Options.UseTextOptions = true;
      this.nbMeasurementSources.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.nbMeasurementSources.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
      this.nbMeasurementSources.Caption = "Measu&rement Sources";
      this.nbMeasurementSources.ControlContainer = this.nbGrpMeasurementSources;
      this.nbMeasurementSources.GroupClientHeight = 80;
      this.nbMeasurementSources.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
      this.nbMeasurementSources.Name = "nbMeasurementSources";
      // 
      // dockManager
      // 
      this.dockManager.DockingOptions.ShowCaptionImage = true;
      this.dockManager.DockingOptions.ShowMaximizeButton = false;
      this.dockManager.Form = this;
      this.dockManager.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dpProperties});
      this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.panelContainer1,
            this.dpProject,
            this.dpToolbox});
      this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "RaceCon.GuiLayer.Ribbon.RCRibbonControl"});
      // 
      // dpProperties
      // 
      this.dpProperties.Controls.Add(this.dockPanel3_Container);
      this.dpProperties.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
      this.dpProperties.ID = new System.Guid("a0997461-e5c7-4eef-8716-97b50d6a2b9b");
      this.dpProperties.Location = new System.Drawing.Point(0, 258);
      this.dpProperties.Name = "dpProperties";
      this.dpProperties.Options.AllowDockAsTabbedDocument = false;
      this.dpProperties.Options.ShowMaximizeButton = false;
      this.dpProperties.OriginalSize = new System.Drawing.Size(200, 280);
      this.dpProperties.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
      this.dpProperties.SavedIndex = 1;
      this.dpProperties.SavedParent = this.dpProject;
      this.dpProperties.Size = new System.Drawing.Size(200, 256);
      this.dpProperties.TabText = "Properties";
      this.dpProperties.Text = "Properties";
      this.dpProperties.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
      this.dpProperties.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel3_Container
      // 
      this.dockPanel3_Container.Location = new System.Drawing.Point(4, 23);
      this.dockPanel3_Container.Name = "dockPanel3_Container";
      this.dockPanel3_Container.Size = new System.Drawing.Size(192, 229);
      this.dockPanel3_Container.TabIndex = 0;
      // 
      // dpProject
      // 
      this.dpProject.Controls.Add(this.dockPanel2_Container);
      this.dpProject.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
      this.dpProject.ID = new System.Guid("39433c81-412c-4a87-9b28-8fb4304418e6");
      this.dpProject.Location = new System.Drawing.Point(0, 143);
      this.dpProject.Name = "dpProject";
      this.dpProject.Options.AllowDockAsTabbedDocument = false;
      this.dpProject.Options.ShowMaximizeButton = false;
      this.dpProject.OriginalSize = new System.Drawing.Size(200, 200);
      this.dpProject.Size = new System.Drawing.Size(200, 645);
      this.dpProject.TabText = "Project";
      this.dpProject.Text = "Project";
      this.dpProject.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel2_Container
      // 
      this.dockPanel2_Container.Controls.Add(this.rbnMainApplicationMenuRight);
      this.dockPanel2_Container.Controls.Add(this.rbnMainApplicationMenuBottom);
      this.dockPanel2_Container.Location = new System.Drawing.Point(4, 23);
      this.dockPanel2_Container.Name = "dockPanel2_Container";
      this.dockPanel2_Container.Size = new System.Drawing.Size(191, 618);
      this.dockPanel2_Container.TabIndex = 0;
      // 
      // rbnMainApplicationMenuRight
      // 
      this.rbnMainApplicationMenuRight.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
      this.rbnMainApplicationMenuRight.Appearance.Options.UseBackColor = true;
      this.rbnMainApplicationMenuRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.rbnMainApplicationMenuRight.Controls.Add(this.mruPane);
      this.rbnMainApplicationMenuRight.Location = new System.Drawing.Point(8, 3);
      this.rbnMainApplicationMenuRight.Name = "rbnMainApplicationMenuRight";
      this.rbnMainApplicationMenuRight.Size = new System.Drawing.Size(361, 50);
      this.rbnMainApplicationMenuRight.TabIndex = 6;
      this.rbnMainApplicationMenuRight.Visible = false;
      // 
      // mruPane
      // 
      this.mruPane.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mruPane.Appearance.Options.UseBackColor = true;
      this.mruPane.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.mruPane.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mruPane.Location = new System.Drawing.Point(0, 0);
      this.mruPane.Name = "mruPane";
      this.mruPane.Size = new System.Drawing.Size(361, 50);
      this.mruPane.TabIndex = 7;
      // 
      // rbnMainApplicationMenuBottom
      // 
      this.rbnMainApplicationMenuBottom.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.rbnMainApplicationMenuBottom.Appearance.Options.UseBackColor = true;
      this.rbnMainApplicationMenuBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.rbnMainApplicationMenuBottom.Controls.Add(this.btnApplMenuOptions);
      this.rbnMainApplicationMenuBottom.Controls.Add(this.btnApplMenuExit);
      this.rbnMainApplicationMenuBottom.Location = new System.Drawing.Point(8, 59);
      this.rbnMainApplicationMenuBottom.Name = "rbnMainApplicationMenuBottom";
      this.rbnMainApplicationMenuBottom.Size = new System.Drawing.Size(160, 24);
      this.rbnMainApplicationMenuBottom.TabIndex = 12;
      this.rbnMainApplicationMenuBottom.Visible = false;
      // 
      // btnApplMenuOptions
      // 
      this.btnApplMenuOptions.Dock = System.Windows.Forms.DockStyle.Left;
      this.btnApplMenuOptions.Location = new System.Drawing.Point(0, 0);
      this.btnApplMenuOptions.Name = "btnApplMenuOptions";
      this.btnApplMenuOptions.Size = new System.Drawing.Size(77, 24);
      this.btnApplMenuOptions.TabIndex = 3;
      this.btnApplMenuOptions.Text = "Options";
      this.btnApplMenuOptions.Click += new System.EventHandler(this.btnApplMenuOptions_Click);
      // 
      // btnApplMenuExit
      // 
      this.btnApplMenuExit.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnApplMenuExit.Location = new System.Drawing.Point(83, 0);
      this.btnApplMenuExit.Name = "btnApplMenuExit";
      this.btnApplMenuExit.Size = new System.Drawing.Size(77, 24);
      this.btnApplMenuExit.TabIndex = 2;
      this.btnApplMenuExit.Text = "Exit";
      this.btnApplMenuExit.Click += new System.EventHandler(this.btnApplMenuExit_Click);
      // 
      // panelContainer1
      // 
      this.panelContainer1.Controls.Add(this.dpData);
      this.panelContainer1.Controls.Add(this.pnlDummy);
      this.panelContainer1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
      this.panelContainer1.FloatVertical = true;
      this.panelContainer1.ID = new System.Guid("d1181902-5f12-49d5-9d5c-0f57ea219282");
      this.panelContainer1.Location = new System.Drawing.Point(0, 788);
      this.panelContainer1.Name = "panelContainer1";
      this.panelContainer1.OriginalSize = new System.Drawing.Size(507, 200);
      this.panelContainer1.Size = new System.Drawing.Size(1270, 200);
      this.panelContainer1.Text = "panelContainer1";
      // 
      // dpData
      // 
      this.dpData.Controls.Add(this.dockPanel1_Container);
      this.dpData.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
      this.dpData.FloatVertical = true;
      this.dpData.ID = new System.Guid("44294ce7-19ae-4f14-a0b2-0e93eac09726");
      this.dpData.Location = new System.Drawing.Point(0, 0);
      this.dpData.Name = "dpData";
      this.dpData.Options.AllowDockAsTabbedDocument = false;
      this.dpData.Options.ShowMaximizeButton = false;
      this.dpData.OriginalSize = new System.Drawing.Size(507, 200);
      this.dpData.Size = new System.Drawing.Size(635, 200);
      this.dpData.TabText = "Data";
      this.dpData.Text = "Data";
      this.dpData.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel1_Container
      // 
      this.dockPanel1_Container.Location = new System.Drawing.Point(4, 24);
      this.dockPanel1_Container.Name = "dockPanel1_Container";
      this.dockPanel1_Container.Size = new System.Drawing.Size(626, 172);
      this.dockPanel1_Container.TabIndex = 0;
      // 
      // pnlDummy
      // 
      this.pnlDummy.ActiveChild = this.dpInfoLog;
      this.pnlDummy.Controls.Add(this.dpInfoLog);
      this.pnlDummy.Controls.Add(this.dpCANLog);
      this.pnlDummy.Controls.Add(this.dpXCPLog);
      this.pnlDummy.Controls.Add(this.dpSYSLog);
      this.pnlDummy.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
      this.pnlDummy.FloatVertical = true;
      this.pnlDummy.ID = new System.Guid("23f55178-4637-428c-9363-791ff13ce3a5");
      this.pnlDummy.Location = new System.Drawing.Point(635, 0);
      this.pnlDummy.Name = "pnlDummy";
      this.pnlDummy.Options.AllowDockAsTabbedDocument = false;
      this.pnlDummy.Options.ShowMaximizeButton = false;
      this.pnlDummy.OriginalSize = new System.Drawing.Size(507, 200);
      this.pnlDummy.Size = new System.Drawing.Size(635, 200);
      this.pnlDummy.Tabbed = true;
      // 
      // dpInfoLog
      // 
      this.dpInfoLog.Controls.Add(this.dockPanel6_Container);
      this.dpInfoLog.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
      this.dpInfoLog.FloatVertical = true;
      this.dpInfoLog.ID = new System.Guid("7838da20-562b-4514-a624-ee5b122282ad");
      this.dpInfoLog.Location = new System.Drawing.Point(4, 24);
      this.dpInfoLog.Name = "dpInfoLog";
      this.dpInfoLog.Options.AllowDockAsTabbedDocument = false;
      this.dpInfoLog.Options.ShowMaximizeButton = false;
      this.dpInfoLog.OriginalSize = new System.Drawing.Size(499, 145);
      this.dpInfoLog.Size = new System.Drawing.Size(627, 145);
      this.dpInfoLog.TabText = "Info / Status";
      this.dpInfoLog.Text = "Info / Status";
      this.dpInfoLog.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel6_Container
      // 
      this.dockPanel6_Container.Location = new System.Drawing.Point(0, 0);
      this.dockPanel6_Container.Name = "dockPanel6_Container";
      this.dockPanel6_Container.Size = new System.Drawing.Size(627, 145);
      this.dockPanel6_Container.TabIndex = 0;
      // 
      // dpCANLog
      // 
      this.dpCANLog.Controls.Add(this.dockPanel5_Container);
      this.dpCANLog.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
      this.dpCANLog.FloatVertical = true;
      this.dpCANLog.ID = new System.Guid("41b47c25-0cd9-4ea9-b158-d441b61bf2a6");
      this.dpCANLog.Location = new System.Drawing.Point(4, 24);
      this.dpCANLog.Name = "dpCANLog";
      this.dpCANLog.Options.AllowDockAsTabbedDocument = false;
      this.dpCANLog.Options.ShowMaximizeButton = false;
      this.dpCANLog.OriginalSize = new System.Drawing.Size(499, 145);
      this.dpCANLog.Size = new System.Drawing.Size(627, 145);
      this.dpCANLog.TabText = "CAN Log - stopped";
      this.dpCANLog.Text = "CAN Log - stopped";
      this.dpCANLog.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel5_Container
      // 
      this.dockPanel5_Container.Location = new System.Drawing.Point(0, 0);
      this.dockPanel5_Container.Name = "dockPanel5_Container";
      this.dockPanel5_Container.Size = new System.Drawing.Size(627, 145);
      this.dockPanel5_Container.TabIndex = 0;
      // 
      // dpXCPLog
      // 
      this.dpXCPLog.Controls.Add(this.dockPanel8_Container);
      this.dpXCPLog.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
      this.dpXCPLog.FloatVertical = true;
      this.dpXCPLog.ID = new System.Guid("C5FBC121-8C6B-4AB8-9078-D31C62848B02");
      this.dpXCPLog.Location = new System.Drawing.Point(4, 24);
      this.dpXCPLog.Name = "dpXCPLog";
      this.dpXCPLog.Options.AllowDockAsTabbedDocument = false;
      this.dpXCPLog.Options.ShowMaximizeButton = false;
      this.dpXCPLog.OriginalSize = new System.Drawing.Size(499, 145);
      this.dpXCPLog.Size = new System.Drawing.Size(627, 145);
      this.dpXCPLog.TabText = "XCP Log - stopped";
      this.dpXCPLog.Text = "XCP Log - stopped";
      this.dpXCPLog.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel8_Container
      // 
      this.dockPanel8_Container.Location = new System.Drawing.Point(0, 0);
      this.dockPanel8_Container.Name = "dockPanel8_Container";
      this.dockPanel8_Container.Size = new System.Drawing.Size(627, 145);
      this.dockPanel8_Container.TabIndex = 0;
      // 
      // dpSYSLog
      // 
      this.dpSYSLog.Controls.Add(this.dockPanel7_Container);
      this.dpSYSLog.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
      this.dpSYSLog.FloatVertical = true;
      this.dpSYSLog.ID = new System.Guid("cdae81d4-bb49-4ce1-bfa7-71e233ef9229");
      this.dpSYSLog.Location = new System.Drawing.Point(4, 24);
      this.dpSYSLog.Name = "dpSYSLog";
      this.dpSYSLog.Options.AllowDockAsTabbedDocument = false;
      this.dpSYSLog.Options.ShowMaximizeButton = false;
      this.dpSYSLog.OriginalSize = new System.Drawing.Size(499, 145);
      this.dpSYSLog.Size = new System.Drawing.Size(627, 145);
      this.dpSYSLog.TabText = "SYS Log - Stopped";
      this.dpSYSLog.Text = "SYS Log - Stopped";
      this.dpSYSLog.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel7_Container
      // 
      this.dockPanel7_Container.Location = new System.Drawing.Point(0, 0);
      this.dockPanel7_Container.Name = "dockPanel7_Container";
      this.dockPanel7_Container.Size = new System.Drawing.Size(627, 145);
      this.dockPanel7_Container.TabIndex = 0;
      // 
      // dpToolbox
      // 
      this.dpToolbox.Controls.Add(this.dockPanel4_Container);
      this.dpToolbox.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
      this.dpToolbox.ID = new System.Guid("837d3747-8045-430a-bfe3-b2ec20634031");
      this.dpToolbox.Location = new System.Drawing.Point(1070, 143);
      this.dpToolbox.Name = "dpToolbox";
      this.dpToolbox.Options.AllowDockAsTabbedDocument = false;
      this.dpToolbox.Options.ShowMaximizeButton = false;
      this.dpToolbox.OriginalSize = new System.Drawing.Size(200, 200);
      this.dpToolbox.Size = new System.Drawing.Size(200, 645);
      this.dpToolbox.TabText = "Toolbox";
      this.dpToolbox.Text = "Toolbox";
      this.dpToolbox.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.DockPanelClosedPanel);
      // 
      // dockPanel4_Container
      // 
      this.dockPanel4_Container.Controls.Add(this.nbCtrl);
      this.dockPanel4_Container.Location = new System.Drawing.Point(5, 23);
      this.dockPanel4_Container.Name = "dockPanel4_Container";
      this.dockPanel4_Container.Size = new System.Drawing.Size(191, 618);
      this.dockPanel4_Container.TabIndex = 0;
      // 
      // rbnMain
      // 
      this.rbnMain.ApplicationButtonDropDownControl = this.applicationMenu;
      this.rbnMain.AutoSizeItems = true;
      this.rbnMain.ExpandCollapseItem.Id = 0;
      this.InitializeComponentPart2();
      this.InitializeComponentPart3();
      this.InitializeComponentPart4();
      this.InitializeComponentPart5();
    }
  }
}
