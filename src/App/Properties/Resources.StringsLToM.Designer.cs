namespace App.Properties {
    public partial class Resources {

        public static string strLicensePreventEncryptedFiles {
            get {
                return ResourceManager.GetString("strLicensePreventEncryptedFiles", resourceCulture);
            }
        }

        public static string strLicensePreventEncryptedHEXFiles {
            get {
                return ResourceManager.GetString("strLicensePreventEncryptedHEXFiles", resourceCulture);
            }
        }

        public static string strLicensePreventEncryptedPARFiles {
            get {
                return ResourceManager.GetString("strLicensePreventEncryptedPARFiles", resourceCulture);
            }
        }

        public static string strLicensePreventEncryptedS19Files {
            get {
                return ResourceManager.GetString("strLicensePreventEncryptedS19Files", resourceCulture);
            }
        }

        public static string strLicensePreventHEXFiles {
            get {
                return ResourceManager.GetString("strLicensePreventHEXFiles", resourceCulture);
            }
        }

        public static string strLicensePreventPARFiles {
            get {
                return ResourceManager.GetString("strLicensePreventPARFiles", resourceCulture);
            }
        }

        public static string strLicensePreventS19Files {
            get {
                return ResourceManager.GetString("strLicensePreventS19Files", resourceCulture);
            }
        }

        public static string strLicensePreventUnencryptedFiles {
            get {
                return ResourceManager.GetString("strLicensePreventUnencryptedFiles", resourceCulture);
            }
        }

        public static string strLicenseRoleCannotBeChangedDueToAllSame {
            get {
                return ResourceManager.GetString("strLicenseRoleCannotBeChangedDueToAllSame", resourceCulture);
            }
        }

        public static string strLicenseRoleCannotBeChangedDueToUnrecoverableView {
            get {
                return ResourceManager.GetString("strLicenseRoleCannotBeChangedDueToUnrecoverableView", resourceCulture);
            }
        }

        public static string strLicenseRoleChangeDescription {
            get {
                return ResourceManager.GetString("strLicenseRoleChangeDescription", resourceCulture);
            }
        }

        public static string strLicenseRolesTooltip {
            get {
                return ResourceManager.GetString("strLicenseRolesTooltip", resourceCulture);
            }
        }

        public static string strLicenseViolation {
            get {
                return ResourceManager.GetString("strLicenseViolation", resourceCulture);
            }
        }

        public static string strLicenseViolationDisplayPages {
            get {
                return ResourceManager.GetString("strLicenseViolationDisplayPages", resourceCulture);
            }
        }

        public static string strLicExists {
            get {
                return ResourceManager.GetString("strLicExists", resourceCulture);
            }
        }

        public static string strLicExistsDesc {
            get {
                return ResourceManager.GetString("strLicExistsDesc", resourceCulture);
            }
        }

        public static string strLicOptionInUse {
            get {
                return ResourceManager.GetString("strLicOptionInUse", resourceCulture);
            }
        }

        public static string strLicUse {
            get {
                return ResourceManager.GetString("strLicUse", resourceCulture);
            }
        }

        public static string strLimit {
            get {
                return ResourceManager.GetString("strLimit", resourceCulture);
            }
        }

        public static string strLinkChannel2DisplayElement {
            get {
                return ResourceManager.GetString("strLinkChannel2DisplayElement", resourceCulture);
            }
        }

        public static string strLinkChn2ME {
            get {
                return ResourceManager.GetString("strLinkChn2ME", resourceCulture);
            }
        }

        public static string strLoadFromFile {
            get {
                return ResourceManager.GetString("strLoadFromFile", resourceCulture);
            }
        }

        public static string strLoadFurtherDatasets {
            get {
                return ResourceManager.GetString("strLoadFurtherDatasets", resourceCulture);
            }
        }

        public static string strLoadProjectErrLicenseIssue {
            get {
                return ResourceManager.GetString("strLoadProjectErrLicenseIssue", resourceCulture);
            }
        }

        public static string strLoadProjectIncompatibleByVersion {
            get {
                return ResourceManager.GetString("strLoadProjectIncompatibleByVersion", resourceCulture);
            }
        }

        public static string strLoadVisibilities {
            get {
                return ResourceManager.GetString("strLoadVisibilities", resourceCulture);
            }
        }

        public static string strLocationChanged {
            get {
                return ResourceManager.GetString("strLocationChanged", resourceCulture);
            }
        }

        public static string strLogChangedRate {
            get {
                return ResourceManager.GetString("strLogChangedRate", resourceCulture);
            }
        }

        public static string strLogDisabled {
            get {
                return ResourceManager.GetString("strLogDisabled", resourceCulture);
            }
        }

        public static string strLoggerActive {
            get {
                return ResourceManager.GetString("strLoggerActive", resourceCulture);
            }
        }

        public static string strLoggerConfigTooManyConditionsTitle {
            get {
                return ResourceManager.GetString("strLoggerConfigTooManyConditionsTitle", resourceCulture);
            }
        }

        public static string strLoggerDisable {
            get {
                return ResourceManager.GetString("strLoggerDisable", resourceCulture);
            }
        }

        public static string strLoggerInactive {
            get {
                return ResourceManager.GetString("strLoggerInactive", resourceCulture);
            }
        }

        public static string strLoggerMigrationDesc {
            get {
                return ResourceManager.GetString("strLoggerMigrationDesc", resourceCulture);
            }
        }

        public static string strLoggerMigrationHeader {
            get {
                return ResourceManager.GetString("strLoggerMigrationHeader", resourceCulture);
            }
        }

        public static string strLoggerMigrationText {
            get {
                return ResourceManager.GetString("strLoggerMigrationText", resourceCulture);
            }
        }

        public static string strLoggingFilterOffRate {
            get {
                return ResourceManager.GetString("strLoggingFilterOffRate", resourceCulture);
            }
        }

        public static string strLoggingSettingTargetPartitionMissmatch {
            get {
                return ResourceManager.GetString("strLoggingSettingTargetPartitionMissmatch", resourceCulture);
            }
        }

        public static string strLogLimitsExeeded {
            get {
                return ResourceManager.GetString("strLogLimitsExeeded", resourceCulture);
            }
        }

        public static string strLostDAQFrames {
            get {
                return ResourceManager.GetString("strLostDAQFrames", resourceCulture);
            }
        }

        public static string strLostFrames {
            get {
                return ResourceManager.GetString("strLostFrames", resourceCulture);
            }
        }

        public static string strLostRESFrames {
            get {
                return ResourceManager.GetString("strLostRESFrames", resourceCulture);
            }
        }

        public static string strLowMemoryInfoLog {
            get {
                return ResourceManager.GetString("strLowMemoryInfoLog", resourceCulture);
            }
        }

        public static string strLpWizardEcu {
            get {
                return ResourceManager.GetString("strLpWizardEcu", resourceCulture);
            }
        }

        public static string strLpWizardEcuHeader {
            get {
                return ResourceManager.GetString("strLpWizardEcuHeader", resourceCulture);
            }
        }

        public static string strLpWizardLogger {
            get {
                return ResourceManager.GetString("strLpWizardLogger", resourceCulture);
            }
        }

        public static string strLpWizardLoggerHeader {
            get {
                return ResourceManager.GetString("strLpWizardLoggerHeader", resourceCulture);
            }
        }

        public static string strLpWizardSettings {
            get {
                return ResourceManager.GetString("strLpWizardSettings", resourceCulture);
            }
        }

        public static string strLpWizardSettingsHeader {
            get {
                return ResourceManager.GetString("strLpWizardSettingsHeader", resourceCulture);
            }
        }

        public static string strLT4Name {
            get {
                return ResourceManager.GetString("strLT4Name", resourceCulture);
            }
        }

        public static string strM60Description {
            get {
                return ResourceManager.GetString("strM60Description", resourceCulture);
            }
        }

        public static string strM60Name {
            get {
                return ResourceManager.GetString("strM60Name", resourceCulture);
            }
        }

        public static string strMACall {
            get {
                return ResourceManager.GetString("strMACall", resourceCulture);
            }
        }

        public static string strMACopyRp2Wp {
            get {
                return ResourceManager.GetString("strMACopyRp2Wp", resourceCulture);
            }
        }

        public static string strMACopyWp2Rp {
            get {
                return ResourceManager.GetString("strMACopyWp2Rp", resourceCulture);
            }
        }

        public static string strMacro {
            get {
                return ResourceManager.GetString("strMacro", resourceCulture);
            }
        }

        public static string strMacroActionLimitsMsg {
            get {
                return ResourceManager.GetString("strMacroActionLimitsMsg", resourceCulture);
            }
        }

        public static string strMacroActionMsg {
            get {
                return ResourceManager.GetString("strMacroActionMsg", resourceCulture);
            }
        }

        public static string strMacroActionSwitchToWpDescription {
            get {
                return ResourceManager.GetString("strMacroActionSwitchToWpDescription", resourceCulture);
            }
        }

        public static string strMacroActionSwitchToWpTitle {
            get {
                return ResourceManager.GetString("strMacroActionSwitchToWpTitle", resourceCulture);
            }
        }

        public static string strMacroActionTTEnterDecValue {
            get {
                return ResourceManager.GetString("strMacroActionTTEnterDecValue", resourceCulture);
            }
        }

        public static string strMacroActionTTEnterHexValue {
            get {
                return ResourceManager.GetString("strMacroActionTTEnterHexValue", resourceCulture);
            }
        }

        public static string strMacroActionTTEnterPhysValue {
            get {
                return ResourceManager.GetString("strMacroActionTTEnterPhysValue", resourceCulture);
            }
        }

        public static string strMacroActionTTSelectChar {
            get {
                return ResourceManager.GetString("strMacroActionTTSelectChar", resourceCulture);
            }
        }

        public static string strMacroActionTTSelectType {
            get {
                return ResourceManager.GetString("strMacroActionTTSelectType", resourceCulture);
            }
        }

        public static string strMacroAdded {
            get {
                return ResourceManager.GetString("strMacroAdded", resourceCulture);
            }
        }

        public static string strMacroButtonDesc {
            get {
                return ResourceManager.GetString("strMacroButtonDesc", resourceCulture);
            }
        }

        public static string strMacroCallNoLink {
            get {
                return ResourceManager.GetString("strMacroCallNoLink", resourceCulture);
            }
        }

        public static string strMacroCancelled {
            get {
                return ResourceManager.GetString("strMacroCancelled", resourceCulture);
            }
        }

        public static string strMacroChanged {
            get {
                return ResourceManager.GetString("strMacroChanged", resourceCulture);
            }
        }

        public static string strMacroExecFailed {
            get {
                return ResourceManager.GetString("strMacroExecFailed", resourceCulture);
            }
        }

        public static string strMacroFinished {
            get {
                return ResourceManager.GetString("strMacroFinished", resourceCulture);
            }
        }

        public static string strMacroIsRunning {
            get {
                return ResourceManager.GetString("strMacroIsRunning", resourceCulture);
            }
        }

        public static string strMacroIsRunningMsg {
            get {
                return ResourceManager.GetString("strMacroIsRunningMsg", resourceCulture);
            }
        }

        public static string strMacroRun {
            get {
                return ResourceManager.GetString("strMacroRun", resourceCulture);
            }
        }

        public static string strMacroRunning {
            get {
                return ResourceManager.GetString("strMacroRunning", resourceCulture);
            }
        }

        public static string strMacroValueWillViolateHardLimit {
            get {
                return ResourceManager.GetString("strMacroValueWillViolateHardLimit", resourceCulture);
            }
        }

        public static string strMADelayTime {
            get {
                return ResourceManager.GetString("strMADelayTime", resourceCulture);
            }
        }

        public static string strMAExportParFile {
            get {
                return ResourceManager.GetString("strMAExportParFile", resourceCulture);
            }
        }

        public static string strMAImportParFile {
            get {
                return ResourceManager.GetString("strMAImportParFile", resourceCulture);
            }
        }

        public static string strMakeSureCopyAllLoggerData {
            get {
                return ResourceManager.GetString("strMakeSureCopyAllLoggerData", resourceCulture);
            }
        }

        public static string strMakeSurePathAvailable {
            get {
                return ResourceManager.GetString("strMakeSurePathAvailable", resourceCulture);
            }
        }

        public static string strMAMessage {
            get {
                return ResourceManager.GetString("strMAMessage", resourceCulture);
            }
        }

        public static string strMAResetFuelCons {
            get {
                return ResourceManager.GetString("strMAResetFuelCons", resourceCulture);
            }
        }

        public static string strMAResetLapCtr {
            get {
                return ResourceManager.GetString("strMAResetLapCtr", resourceCulture);
            }
        }

        public static string strMAResetOutCtr {
            get {
                return ResourceManager.GetString("strMAResetOutCtr", resourceCulture);
            }
        }

        public static string strMAResetTotalFuelCons {
            get {
                return ResourceManager.GetString("strMAResetTotalFuelCons", resourceCulture);
            }
        }

        public static string strMASaveDataset {
            get {
                return ResourceManager.GetString("strMASaveDataset", resourceCulture);
            }
        }

        public static string strMASaveWP {
            get {
                return ResourceManager.GetString("strMASaveWP", resourceCulture);
            }
        }

        public static string strMASetBit {
            get {
                return ResourceManager.GetString("strMASetBit", resourceCulture);
            }
        }

        public static string strMASetDeviceTime {
            get {
                return ResourceManager.GetString("strMASetDeviceTime", resourceCulture);
            }
        }

        public static string strMasterAddInformation {
            get {
                return ResourceManager.GetString("strMasterAddInformation", resourceCulture);
            }
        }

        public static string strMasterConfigLimitsExceededDesc {
            get {
                return ResourceManager.GetString("strMasterConfigLimitsExceededDesc", resourceCulture);
            }
        }

        public static string strMasterDeviceGroupAddMasterDevice {
            get {
                return ResourceManager.GetString("strMasterDeviceGroupAddMasterDevice", resourceCulture);
            }
        }

        public static string strMasterDeviceGroupDescription {
            get {
                return ResourceManager.GetString("strMasterDeviceGroupDescription", resourceCulture);
            }
        }

        public static string strMasterDeviceGroupName {
            get {
                return ResourceManager.GetString("strMasterDeviceGroupName", resourceCulture);
            }
        }

        public static string strMasterDeviceLimitsExceeded {
            get {
                return ResourceManager.GetString("strMasterDeviceLimitsExceeded", resourceCulture);
            }
        }

        public static string strMasterLicense {
            get {
                return ResourceManager.GetString("strMasterLicense", resourceCulture);
            }
        }

        public static string strMASwitchAll2RP {
            get {
                return ResourceManager.GetString("strMASwitchAll2RP", resourceCulture);
            }
        }

        public static string strMASwitchAll2WP {
            get {
                return ResourceManager.GetString("strMASwitchAll2WP", resourceCulture);
            }
        }

        public static string strMASwitchDevice2RP {
            get {
                return ResourceManager.GetString("strMASwitchDevice2RP", resourceCulture);
            }
        }

        public static string strMASwitchDevice2WP {
            get {
                return ResourceManager.GetString("strMASwitchDevice2WP", resourceCulture);
            }
        }

        public static string strMathRasterError {
            get {
                return ResourceManager.GetString("strMathRasterError", resourceCulture);
            }
        }

        public static string strMAWaitUntil {
            get {
                return ResourceManager.GetString("strMAWaitUntil", resourceCulture);
            }
        }

        public static string strMAWriteCell {
            get {
                return ResourceManager.GetString("strMAWriteCell", resourceCulture);
            }
        }

        public static string strMaxCntMeasPage {
            get {
                return ResourceManager.GetString("strMaxCntMeasPage", resourceCulture);
            }
        }

        public static string strMaxCountDisplayPagesExceeded {
            get {
                return ResourceManager.GetString("strMaxCountDisplayPagesExceeded", resourceCulture);
            }
        }

        public static string strMaxSignalsReached {
            get {
                return ResourceManager.GetString("strMaxSignalsReached", resourceCulture);
            }
        }

        public static string strMBFail {
            get {
                return ResourceManager.GetString("strMBFail", resourceCulture);
            }
        }

        public static string strMBMDiffers {
            get {
                return ResourceManager.GetString("strMBMDiffers", resourceCulture);
            }
        }

        public static string strMCU4Description {
            get {
                return ResourceManager.GetString("strMCU4Description", resourceCulture);
            }
        }

        public static string strMCU4Name {
            get {
                return ResourceManager.GetString("strMCU4Name", resourceCulture);
            }
        }

        public static string strMeasChns {
            get {
                return ResourceManager.GetString("strMeasChns", resourceCulture);
            }
        }

        public static string strMeasLabelDesc {
            get {
                return ResourceManager.GetString("strMeasLabelDesc", resourceCulture);
            }
        }

        public static string strMeasRateFail {
            get {
                return ResourceManager.GetString("strMeasRateFail", resourceCulture);
            }
        }

        public static string strMeasRateReplaceChnnels {
            get {
                return ResourceManager.GetString("strMeasRateReplaceChnnels", resourceCulture);
            }
        }

        public static string strMeasRateSelectionExceedsResources {
            get {
                return ResourceManager.GetString("strMeasRateSelectionExceedsResources", resourceCulture);
            }
        }

        public static string strMeasSrcAdd {
            get {
                return ResourceManager.GetString("strMeasSrcAdd", resourceCulture);
            }
        }

        public static string strMeasSrcMissImp {
            get {
                return ResourceManager.GetString("strMeasSrcMissImp", resourceCulture);
            }
        }

        public static string strMeasSrcMissPrj {
            get {
                return ResourceManager.GetString("strMeasSrcMissPrj", resourceCulture);
            }
        }

        public static string strMeasSrcNotSupported {
            get {
                return ResourceManager.GetString("strMeasSrcNotSupported", resourceCulture);
            }
        }

        public static string strMeasSrcRemove {
            get {
                return ResourceManager.GetString("strMeasSrcRemove", resourceCulture);
            }
        }

        public static string strMeasSrcReplace {
            get {
                return ResourceManager.GetString("strMeasSrcReplace", resourceCulture);
            }
        }

        public static string strMeasToBack {
            get {
                return ResourceManager.GetString("strMeasToBack", resourceCulture);
            }
        }

        public static string strMeasToFront {
            get {
                return ResourceManager.GetString("strMeasToFront", resourceCulture);
            }
        }

        public static string strMeasurementElementChanged {
            get {
                return ResourceManager.GetString("strMeasurementElementChanged", resourceCulture);
            }
        }

        public static string strMeasurementListDesc {
            get {
                return ResourceManager.GetString("strMeasurementListDesc", resourceCulture);
            }
        }

        public static string strMeasurementListFull {
            get {
                return ResourceManager.GetString("strMeasurementListFull", resourceCulture);
            }
        }

        public static string strMeasurementSourcesOpenOnlineViewRootMenuName {
            get {
                return ResourceManager.GetString("strMeasurementSourcesOpenOnlineViewRootMenuName", resourceCulture);
            }
        }

        public static string strMediaNone {
            get {
                return ResourceManager.GetString("strMediaNone", resourceCulture);
            }
        }

        public static string strMenuABSFileError {
            get {
                return ResourceManager.GetString("strMenuABSFileError", resourceCulture);
            }
        }

        public static string strMenuABSMissingCANBus {
            get {
                return ResourceManager.GetString("strMenuABSMissingCANBus", resourceCulture);
            }
        }

        public static string strMenuABSName {
            get {
                return ResourceManager.GetString("strMenuABSName", resourceCulture);
            }
        }

        public static string strMenuABSSelectFile {
            get {
                return ResourceManager.GetString("strMenuABSSelectFile", resourceCulture);
            }
        }

        public static string strMenuChannel {
            get {
                return ResourceManager.GetString("strMenuChannel", resourceCulture);
            }
        }

        public static string strMenuCopy {
            get {
                return ResourceManager.GetString("strMenuCopy", resourceCulture);
            }
        }

        public static string strMenuCut {
            get {
                return ResourceManager.GetString("strMenuCut", resourceCulture);
            }
        }

        public static string strMenuDelete {
            get {
                return ResourceManager.GetString("strMenuDelete", resourceCulture);
            }
        }

        public static string strMenuExport {
            get {
                return ResourceManager.GetString("strMenuExport", resourceCulture);
            }
        }

        public static string strMenuImport {
            get {
                return ResourceManager.GetString("strMenuImport", resourceCulture);
            }
        }

        public static string strMenuMoveDown {
            get {
                return ResourceManager.GetString("strMenuMoveDown", resourceCulture);
            }
        }

        public static string strMenuMoveUp {
            get {
                return ResourceManager.GetString("strMenuMoveUp", resourceCulture);
            }
        }

        public static string strMenuPageName {
            get {
                return ResourceManager.GetString("strMenuPageName", resourceCulture);
            }
        }

        public static string strMenuPaste {
            get {
                return ResourceManager.GetString("strMenuPaste", resourceCulture);
            }
        }

        public static string strMenuProperties {
            get {
                return ResourceManager.GetString("strMenuProperties", resourceCulture);
            }
        }

        public static string strMenuSpecFncChg {
            get {
                return ResourceManager.GetString("strMenuSpecFncChg", resourceCulture);
            }
        }

        public static string strMerge {
            get {
                return ResourceManager.GetString("strMerge", resourceCulture);
            }
        }

        public static string strMergeCharMsg {
            get {
                return ResourceManager.GetString("strMergeCharMsg", resourceCulture);
            }
        }

        public static string strMergeCompare {
            get {
                return ResourceManager.GetString("strMergeCompare", resourceCulture);
            }
        }

        public static string strMergeMS6 {
            get {
                return ResourceManager.GetString("strMergeMS6", resourceCulture);
            }
        }

        public static string strMigrationAlarmConditionChanged {
            get {
                return ResourceManager.GetString("strMigrationAlarmConditionChanged", resourceCulture);
            }
        }

        public static string strMigrationCancelledMsg {
            get {
                return ResourceManager.GetString("strMigrationCancelledMsg", resourceCulture);
            }
        }

        public static string strMigrationMessage {
            get {
                return ResourceManager.GetString("strMigrationMessage", resourceCulture);
            }
        }

        public static string strMinGreaterThanMaxError {
            get {
                return ResourceManager.GetString("strMinGreaterThanMaxError", resourceCulture);
            }
        }

        public static string strMinVersionNotSupported {
            get {
                return ResourceManager.GetString("strMinVersionNotSupported", resourceCulture);
            }
        }

        public static string strMissCondition {
            get {
                return ResourceManager.GetString("strMissCondition", resourceCulture);
            }
        }

        public static string strMissingAttribute {
            get {
                return ResourceManager.GetString("strMissingAttribute", resourceCulture);
            }
        }

        public static string strMissingCharacteristic {
            get {
                return ResourceManager.GetString("strMissingCharacteristic", resourceCulture);
            }
        }

        public static string strMissingConfigDevice {
            get {
                return ResourceManager.GetString("strMissingConfigDevice", resourceCulture);
            }
        }

        public static string strMissingInput {
            get {
                return ResourceManager.GetString("strMissingInput", resourceCulture);
            }
        }

        public static string strMissingMasterDeviceConfig {
            get {
                return ResourceManager.GetString("strMissingMasterDeviceConfig", resourceCulture);
            }
        }

        public static string strMissingMasterDeviceConfiguration {
            get {
                return ResourceManager.GetString("strMissingMasterDeviceConfiguration", resourceCulture);
            }
        }

        public static string strMissingRevChannel {
            get {
                return ResourceManager.GetString("strMissingRevChannel", resourceCulture);
            }
        }

        public static string strMissingTrigger {
            get {
                return ResourceManager.GetString("strMissingTrigger", resourceCulture);
            }
        }

        public static string strMissPrjAcc {
            get {
                return ResourceManager.GetString("strMissPrjAcc", resourceCulture);
            }
        }

        public static string strMissPrjOpt {
            get {
                return ResourceManager.GetString("strMissPrjOpt", resourceCulture);
            }
        }

        public static string strMissWaitChn {
            get {
                return ResourceManager.GetString("strMissWaitChn", resourceCulture);
            }
        }

        public static string strMnuFnc {
            get {
                return ResourceManager.GetString("strMnuFnc", resourceCulture);
            }
        }

        public static string strMnuFncChg {
            get {
                return ResourceManager.GetString("strMnuFncChg", resourceCulture);
            }
        }

        public static string strMnuFncDefault {
            get {
                return ResourceManager.GetString("strMnuFncDefault", resourceCulture);
            }
        }

        public static string strMnuFncTrgChg {
            get {
                return ResourceManager.GetString("strMnuFncTrgChg", resourceCulture);
            }
        }

        public static string strMnuIdxChg {
            get {
                return ResourceManager.GetString("strMnuIdxChg", resourceCulture);
            }
        }

        public static string strMnuItemName {
            get {
                return ResourceManager.GetString("strMnuItemName", resourceCulture);
            }
        }

        public static string strMnuLbl {
            get {
                return ResourceManager.GetString("strMnuLbl", resourceCulture);
            }
        }

        public static string strMnuMeasRate {
            get {
                return ResourceManager.GetString("strMnuMeasRate", resourceCulture);
            }
        }

        public static string strMnuTrg {
            get {
                return ResourceManager.GetString("strMnuTrg", resourceCulture);
            }
        }

        public static string strModAxisContent {
            get {
                return ResourceManager.GetString("strModAxisContent", resourceCulture);
            }
        }

        public static string strModAxisHdr {
            get {
                return ResourceManager.GetString("strModAxisHdr", resourceCulture);
            }
        }

        public static string strModAxisMain {
            get {
                return ResourceManager.GetString("strModAxisMain", resourceCulture);
            }
        }

        public static string strModAxisMainDlg {
            get {
                return ResourceManager.GetString("strModAxisMainDlg", resourceCulture);
            }
        }

        public static string strModAxisTitle {
            get {
                return ResourceManager.GetString("strModAxisTitle", resourceCulture);
            }
        }

        public static string strModCOMAxis {
            get {
                return ResourceManager.GetString("strModCOMAxis", resourceCulture);
            }
        }

        public static string strModComAxisTitle {
            get {
                return ResourceManager.GetString("strModComAxisTitle", resourceCulture);
            }
        }

        public static string strModify {
            get {
                return ResourceManager.GetString("strModify", resourceCulture);
            }
        }

        public static string strModWholeAxis {
            get {
                return ResourceManager.GetString("strModWholeAxis", resourceCulture);
            }
        }

        public static string strMovedDisplayElement {
            get {
                return ResourceManager.GetString("strMovedDisplayElement", resourceCulture);
            }
        }

        public static string strMovedDisplayElements {
            get {
                return ResourceManager.GetString("strMovedDisplayElements", resourceCulture);
            }
        }

        public static string strMoveDisplayElementToPage {
            get {
                return ResourceManager.GetString("strMoveDisplayElementToPage", resourceCulture);
            }
        }

        public static string strMoveElements {
            get {
                return ResourceManager.GetString("strMoveElements", resourceCulture);
            }
        }

        public static string strMoveRecChns {
            get {
                return ResourceManager.GetString("strMoveRecChns", resourceCulture);
            }
        }

        public static string strMoveRecGroup {
            get {
                return ResourceManager.GetString("strMoveRecGroup", resourceCulture);
            }
        }

        public static string strMpAdjustment {
            get {
                return ResourceManager.GetString("strMpAdjustment", resourceCulture);
            }
        }

        public static string strMpAdjustmentDesc {
            get {
                return ResourceManager.GetString("strMpAdjustmentDesc", resourceCulture);
            }
        }

        public static string strMrCfgError {
            get {
                return ResourceManager.GetString("strMrCfgError", resourceCulture);
            }
        }

        public static string strMS15_2Description {
            get {
                return ResourceManager.GetString("strMS15_2Description", resourceCulture);
            }
        }

        public static string strMS151Name {
            get {
                return ResourceManager.GetString("strMS151Name", resourceCulture);
            }
        }

        public static string strMS152Name {
            get {
                return ResourceManager.GetString("strMS152Name", resourceCulture);
            }
        }

        public static string strMS15Description {
            get {
                return ResourceManager.GetString("strMS15Description", resourceCulture);
            }
        }

        public static string strMS15Name {
            get {
                return ResourceManager.GetString("strMS15Name", resourceCulture);
            }
        }

        public static string strMS15SportDescription {
            get {
                return ResourceManager.GetString("strMS15SportDescription", resourceCulture);
            }
        }

        public static string strMS15SportName {
            get {
                return ResourceManager.GetString("strMS15SportName", resourceCulture);
            }
        }

        public static string strMS24Description {
            get {
                return ResourceManager.GetString("strMS24Description", resourceCulture);
            }
        }

        public static string strMS24IPName {
            get {
                return ResourceManager.GetString("strMS24IPName", resourceCulture);
            }
        }

        public static string strMS24Name {
            get {
                return ResourceManager.GetString("strMS24Name", resourceCulture);
            }
        }

        public static string strMS25SportDescription {
            get {
                return ResourceManager.GetString("strMS25SportDescription", resourceCulture);
            }
        }

        public static string strMS25SportName {
            get {
                return ResourceManager.GetString("strMS25SportName", resourceCulture);
            }
        }

        public static string strMS3SportDescription {
            get {
                return ResourceManager.GetString("strMS3SportDescription", resourceCulture);
            }
        }

        public static string strMS3SportName {
            get {
                return ResourceManager.GetString("strMS3SportName", resourceCulture);
            }
        }

        public static string strMS46Description {
            get {
                return ResourceManager.GetString("strMS46Description", resourceCulture);
            }
        }

        public static string strMS46Name {
            get {
                return ResourceManager.GetString("strMS46Name", resourceCulture);
            }
        }

        public static string strMS4SportDescription {
            get {
                return ResourceManager.GetString("strMS4SportDescription", resourceCulture);
            }
        }

        public static string strMS4SportName {
            get {
                return ResourceManager.GetString("strMS4SportName", resourceCulture);
            }
        }

        public static string strMS50Description {
            get {
                return ResourceManager.GetString("strMS50Description", resourceCulture);
            }
        }

        public static string strMS50Name {
            get {
                return ResourceManager.GetString("strMS50Name", resourceCulture);
            }
        }

        public static string strMS51Description {
            get {
                return ResourceManager.GetString("strMS51Description", resourceCulture);
            }
        }

        public static string strMS51Name {
            get {
                return ResourceManager.GetString("strMS51Name", resourceCulture);
            }
        }

        public static string strMS52Description {
            get {
                return ResourceManager.GetString("strMS52Description", resourceCulture);
            }
        }

        public static string strMS52Name {
            get {
                return ResourceManager.GetString("strMS52Name", resourceCulture);
            }
        }

        public static string strMS55Description {
            get {
                return ResourceManager.GetString("strMS55Description", resourceCulture);
            }
        }

        public static string strMS55LoggerName {
            get {
                return ResourceManager.GetString("strMS55LoggerName", resourceCulture);
            }
        }

        public static string strMS55Name {
            get {
                return ResourceManager.GetString("strMS55Name", resourceCulture);
            }
        }

        public static string strMS55ResyncContent {
            get {
                return ResourceManager.GetString("strMS55ResyncContent", resourceCulture);
            }
        }

        public static string strMS55ResyncMainInst {
            get {
                return ResourceManager.GetString("strMS55ResyncMainInst", resourceCulture);
            }
        }

        public static string strMS55ResyncTitle {
            get {
                return ResourceManager.GetString("strMS55ResyncTitle", resourceCulture);
            }
        }

        public static string strMS56Description {
            get {
                return ResourceManager.GetString("strMS56Description", resourceCulture);
            }
        }

        public static string strMS56LoggerName {
            get {
                return ResourceManager.GetString("strMS56LoggerName", resourceCulture);
            }
        }

        public static string strMS56Name {
            get {
                return ResourceManager.GetString("strMS56Name", resourceCulture);
            }
        }

        public static string strMS58Description {
            get {
                return ResourceManager.GetString("strMS58Description", resourceCulture);
            }
        }

        public static string strMS58Name {
            get {
                return ResourceManager.GetString("strMS58Name", resourceCulture);
            }
        }
    }
}
