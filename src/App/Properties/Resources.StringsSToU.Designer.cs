namespace App.Properties {
    public partial class Resources {
        
        public static string strSetSuperPinFailed {
            get {
                return ResourceManager.GetString("strSetSuperPinFailed", resourceCulture);
            }
        }
        
        public static string strSetSysLogger {
            get {
                return ResourceManager.GetString("strSetSysLogger", resourceCulture);
            }
        }
        
        public static string strSetSysLoggerTo {
            get {
                return ResourceManager.GetString("strSetSysLoggerTo", resourceCulture);
            }
        }
        
        public static string strSetTimeMasterTo {
            get {
                return ResourceManager.GetString("strSetTimeMasterTo", resourceCulture);
            }
        }
        
        public static string strSettingConfFromDeviceFlashing {
            get {
                return ResourceManager.GetString("strSettingConfFromDeviceFlashing", resourceCulture);
            }
        }
        
        public static string strSettingConvertDesc {
            get {
                return ResourceManager.GetString("strSettingConvertDesc", resourceCulture);
            }
        }
        
        public static string strSettings {
            get {
                return ResourceManager.GetString("strSettings", resourceCulture);
            }
        }
        
        public static string strSettingsSheetEnterNewIpAddress {
            get {
                return ResourceManager.GetString("strSettingsSheetEnterNewIpAddress", resourceCulture);
            }
        }
        
        public static string strSetValidDecimalValue {
            get {
                return ResourceManager.GetString("strSetValidDecimalValue", resourceCulture);
            }
        }
        
        public static string strSetValidDividerValue {
            get {
                return ResourceManager.GetString("strSetValidDividerValue", resourceCulture);
            }
        }
        
        public static string strSetValidHexValue {
            get {
                return ResourceManager.GetString("strSetValidHexValue", resourceCulture);
            }
        }
        
        public static string strSetValidPercentageValue {
            get {
                return ResourceManager.GetString("strSetValidPercentageValue", resourceCulture);
            }
        }
        
        public static string strSetValidPhysicalValue {
            get {
                return ResourceManager.GetString("strSetValidPhysicalValue", resourceCulture);
            }
        }
        
        public static string strSetValidVariableValue {
            get {
                return ResourceManager.GetString("strSetValidVariableValue", resourceCulture);
            }
        }
        
        public static string strSetWpAddressCalcContent {
            get {
                return ResourceManager.GetString("strSetWpAddressCalcContent", resourceCulture);
            }
        }
        
        public static string strSetWpAddressCalcHeader {
            get {
                return ResourceManager.GetString("strSetWpAddressCalcHeader", resourceCulture);
            }
        }
        
        public static string strSheetProtectionByPassedTooltip {
            get {
                return ResourceManager.GetString("strSheetProtectionByPassedTooltip", resourceCulture);
            }
        }
        
        public static string strSheetProtectionTooltip {
            get {
                return ResourceManager.GetString("strSheetProtectionTooltip", resourceCulture);
            }
        }
        
        public static string strShowAll {
            get {
                return ResourceManager.GetString("strShowAll", resourceCulture);
            }
        }
        
        public static string strShowAllPageElements {
            get {
                return ResourceManager.GetString("strShowAllPageElements", resourceCulture);
            }
        }
        
        public static string strShowCharacteristics {
            get {
                return ResourceManager.GetString("strShowCharacteristics", resourceCulture);
            }
        }
        
        public static string strShowDetails {
            get {
                return ResourceManager.GetString("strShowDetails", resourceCulture);
            }
        }
        
        public static string strShowDiscoveredDevices {
            get {
                return ResourceManager.GetString("strShowDiscoveredDevices", resourceCulture);
            }
        }
        
        public static string strShowHelpPanel {
            get {
                return ResourceManager.GetString("strShowHelpPanel", resourceCulture);
            }
        }
        
        public static string strShowLimits {
            get {
                return ResourceManager.GetString("strShowLimits", resourceCulture);
            }
        }
        
        public static string strShowRandomValues {
            get {
                return ResourceManager.GetString("strShowRandomValues", resourceCulture);
            }
        }
        
        public static string strSignalSourceSwitchMsg {
            get {
                return ResourceManager.GetString("strSignalSourceSwitchMsg", resourceCulture);
            }
        }
        
        public static string strSignalSourceSwitchQuery {
            get {
                return ResourceManager.GetString("strSignalSourceSwitchQuery", resourceCulture);
            }
        }
        
        public static string strSimDeviceDescription {
            get {
                return ResourceManager.GetString("strSimDeviceDescription", resourceCulture);
            }
        }
        
        public static string strSimDeviceName {
            get {
                return ResourceManager.GetString("strSimDeviceName", resourceCulture);
            }
        }
        
        public static string strSimpleTextDesc {
            get {
                return ResourceManager.GetString("strSimpleTextDesc", resourceCulture);
            }
        }
        
        public static string strSingleRedo {
            get {
                return ResourceManager.GetString("strSingleRedo", resourceCulture);
            }
        }
        
        public static string strSingleUndo {
            get {
                return ResourceManager.GetString("strSingleUndo", resourceCulture);
            }
        }
        
        public static string strSkippedLaptrigger {
            get {
                return ResourceManager.GetString("strSkippedLaptrigger", resourceCulture);
            }
        }
        
        public static string strSkippedMaster {
            get {
                return ResourceManager.GetString("strSkippedMaster", resourceCulture);
            }
        }
        
        public static string strSkippedMenuABS {
            get {
                return ResourceManager.GetString("strSkippedMenuABS", resourceCulture);
            }
        }
        
        public static string strSLUpBrowse {
            get {
                return ResourceManager.GetString("strSLUpBrowse", resourceCulture);
            }
        }
        
        public static string strSLUpCommErr {
            get {
                return ResourceManager.GetString("strSLUpCommErr", resourceCulture);
            }
        }
        
        public static string strSLUpConnErr {
            get {
                return ResourceManager.GetString("strSLUpConnErr", resourceCulture);
            }
        }
        
        public static string strSLUpConnErrSFTP {
            get {
                return ResourceManager.GetString("strSLUpConnErrSFTP", resourceCulture);
            }
        }
        
        public static string strSLUpDesc {
            get {
                return ResourceManager.GetString("strSLUpDesc", resourceCulture);
            }
        }
        
        public static string strSLUpDescSSH {
            get {
                return ResourceManager.GetString("strSLUpDescSSH", resourceCulture);
            }
        }
        
        public static string strSLUpErr {
            get {
                return ResourceManager.GetString("strSLUpErr", resourceCulture);
            }
        }
        
        public static string strSLUpErrFiles {
            get {
                return ResourceManager.GetString("strSLUpErrFiles", resourceCulture);
            }
        }
        
        public static string strSLUpSuccess {
            get {
                return ResourceManager.GetString("strSLUpSuccess", resourceCulture);
            }
        }
        
        public static string strSLUpZipped {
            get {
                return ResourceManager.GetString("strSLUpZipped", resourceCulture);
            }
        }
        
        public static string strSoftLimitViolation {
            get {
                return ResourceManager.GetString("strSoftLimitViolation", resourceCulture);
            }
        }
        
        public static string strSoftLimitViolationAxis {
            get {
                return ResourceManager.GetString("strSoftLimitViolationAxis", resourceCulture);
            }
        }
        
        public static string strSoftLimitViolationMessage {
            get {
                return ResourceManager.GetString("strSoftLimitViolationMessage", resourceCulture);
            }
        }
        
        public static string strSoftLimitViolationTitle {
            get {
                return ResourceManager.GetString("strSoftLimitViolationTitle", resourceCulture);
            }
        }

        public static string strSourceChanged {
            get {
                return ResourceManager.GetString("strSourceChanged", resourceCulture);
            }
        }
        
        public static string strSourceCntExceeded {
            get {
                return ResourceManager.GetString("strSourceCntExceeded", resourceCulture);
            }
        }
        
        public static string strSpecialChn {
            get {
                return ResourceManager.GetString("strSpecialChn", resourceCulture);
            }
        }
        
        public static string strSpecialChnRemoved {
            get {
                return ResourceManager.GetString("strSpecialChnRemoved", resourceCulture);
            }
        }
        
        public static string strSpecifyLoggerPSTTitle {
            get {
                return ResourceManager.GetString("strSpecifyLoggerPSTTitle", resourceCulture);
            }
        }
        
        public static string strSpeedCalc {
            get {
                return ResourceManager.GetString("strSpeedCalc", resourceCulture);
            }
        }
        
        public static string strSpeedCalcDesc {
            get {
                return ResourceManager.GetString("strSpeedCalcDesc", resourceCulture);
            }
        }
        
        public static string strSpeedChannelSwitchMsg {
            get {
                return ResourceManager.GetString("strSpeedChannelSwitchMsg", resourceCulture);
            }
        }
        
        public static string strSpeedChannelSwitchQuery {
            get {
                return ResourceManager.GetString("strSpeedChannelSwitchQuery", resourceCulture);
            }
        }
        
        public static string strSplashCopyrightWithoutYearAndCSymbol {
            get {
                return ResourceManager.GetString("strSplashCopyrightWithoutYearAndCSymbol", resourceCulture);
            }
        }
        
        public static string strSrcCloneFileMissing {
            get {
                return ResourceManager.GetString("strSrcCloneFileMissing", resourceCulture);
            }
        }
        
        public static string strSrcNotAvail {
            get {
                return ResourceManager.GetString("strSrcNotAvail", resourceCulture);
            }
        }
        
        public static string strStandard {
            get {
                return ResourceManager.GetString("strStandard", resourceCulture);
            }
        }
        
        public static string strStartBit {
            get {
                return ResourceManager.GetString("strStartBit", resourceCulture);
            }
        }
        
        public static string strStartedParsingFile {
            get {
                return ResourceManager.GetString("strStartedParsingFile", resourceCulture);
            }
        }
        
        public static string strStartLineMissingInParFile {
            get {
                return ResourceManager.GetString("strStartLineMissingInParFile", resourceCulture);
            }
        }
        
        public static string strStartMeasFailed {
            get {
                return ResourceManager.GetString("strStartMeasFailed", resourceCulture);
            }
        }
        
        public static string strStartTime {
            get {
                return ResourceManager.GetString("strStartTime", resourceCulture);
            }
        }
        
        public static string strStats {
            get {
                return ResourceManager.GetString("strStats", resourceCulture);
            }
        }
        
        public static string strStatusblockChanged {
            get {
                return ResourceManager.GetString("strStatusblockChanged", resourceCulture);
            }
        }
        
        public static string strStatusblockDeleted {
            get {
                return ResourceManager.GetString("strStatusblockDeleted", resourceCulture);
            }
        }
        
        public static string strStatusblockLabelNotFound {
            get {
                return ResourceManager.GetString("strStatusblockLabelNotFound", resourceCulture);
            }
        }
        
        public static string strStatusblockLabelTooBig {
            get {
                return ResourceManager.GetString("strStatusblockLabelTooBig", resourceCulture);
            }
        }
        
        public static string strStatusFailed {
            get {
                return ResourceManager.GetString("strStatusFailed", resourceCulture);
            }
        }
        
        public static string strSuccessCopyRP2WP {
            get {
                return ResourceManager.GetString("strSuccessCopyRP2WP", resourceCulture);
            }
        }
        
        public static string strSuccessCopyWP2RP {
            get {
                return ResourceManager.GetString("strSuccessCopyWP2RP", resourceCulture);
            }
        }
        
        public static string strSuccessfullyImportedFromDevice {
            get {
                return ResourceManager.GetString("strSuccessfullyImportedFromDevice", resourceCulture);
            }
        }
        
        public static string strSuperPin {
            get {
                return ResourceManager.GetString("strSuperPin", resourceCulture);
            }
        }
        
        public static string strSvCnt {
            get {
                return ResourceManager.GetString("strSvCnt", resourceCulture);
            }
        }
        
        public static string strSvOverwrite {
            get {
                return ResourceManager.GetString("strSvOverwrite", resourceCulture);
            }
        }
        
        public static string strSvOverwriteDesc {
            get {
                return ResourceManager.GetString("strSvOverwriteDesc", resourceCulture);
            }
        }
        
        public static string strSvOverwriteTitle {
            get {
                return ResourceManager.GetString("strSvOverwriteTitle", resourceCulture);
            }
        }
        
        public static string strSvPath {
            get {
                return ResourceManager.GetString("strSvPath", resourceCulture);
            }
        }
        
        public static string strSvPattern {
            get {
                return ResourceManager.GetString("strSvPattern", resourceCulture);
            }
        }
        
        public static string strSvPatternInfo {
            get {
                return ResourceManager.GetString("strSvPatternInfo", resourceCulture);
            }
        }
        
        public static string strSvPreview {
            get {
                return ResourceManager.GetString("strSvPreview", resourceCulture);
            }
        }
        
        public static string strSvSelect {
            get {
                return ResourceManager.GetString("strSvSelect", resourceCulture);
            }
        }
        
        public static string strSvSelectPath {
            get {
                return ResourceManager.GetString("strSvSelectPath", resourceCulture);
            }
        }
        
        public static string strSvType {
            get {
                return ResourceManager.GetString("strSvType", resourceCulture);
            }
        }
        
        public static string strSync {
            get {
                return ResourceManager.GetString("strSync", resourceCulture);
            }
        }
        
        public static string strSyncChannelsAndCharacteristics {
            get {
                return ResourceManager.GetString("strSyncChannelsAndCharacteristics", resourceCulture);
            }
        }
        
        public static string strSynchronize {
            get {
                return ResourceManager.GetString("strSynchronize", resourceCulture);
            }
        }
        
        public static string strSynchronizeCopyRP2WP {
            get {
                return ResourceManager.GetString("strSynchronizeCopyRP2WP", resourceCulture);
            }
        }
        
        public static string strSynchronizeCopyWP2RP {
            get {
                return ResourceManager.GetString("strSynchronizeCopyWP2RP", resourceCulture);
            }
        }
        
        public static string strSynchronizeSave {
            get {
                return ResourceManager.GetString("strSynchronizeSave", resourceCulture);
            }
        }
        
        public static string strSynchronizeUpdateFirmware {
            get {
                return ResourceManager.GetString("strSynchronizeUpdateFirmware", resourceCulture);
            }
        }
        
        public static string strSynchronizeWithECU {
            get {
                return ResourceManager.GetString("strSynchronizeWithECU", resourceCulture);
            }
        }
        
        public static string strSynchronizing {
            get {
                return ResourceManager.GetString("strSynchronizing", resourceCulture);
            }
        }
        
        public static string strSyslogWarningMessage {
            get {
                return ResourceManager.GetString("strSyslogWarningMessage", resourceCulture);
            }
        }
        
        public static string strSystemDatarateExceeded {
            get {
                return ResourceManager.GetString("strSystemDatarateExceeded", resourceCulture);
            }
        }
        
        public static string strSystemDatarateHSLExceeded {
            get {
                return ResourceManager.GetString("strSystemDatarateHSLExceeded", resourceCulture);
            }
        }
        
        public static string strSystemOverviewImage {
            get {
                return ResourceManager.GetString("strSystemOverviewImage", resourceCulture);
            }
        }
        
        public static string strSystemOverviewTabTitle {
            get {
                return ResourceManager.GetString("strSystemOverviewTabTitle", resourceCulture);
            }
        }
        
        public static string strSystemResumeReq {
            get {
                return ResourceManager.GetString("strSystemResumeReq", resourceCulture);
            }
        }
        
        public static string strSystemStandbyReq {
            get {
                return ResourceManager.GetString("strSystemStandbyReq", resourceCulture);
            }
        }
        
        public static string strTabBgColor {
            get {
                return ResourceManager.GetString("strTabBgColor", resourceCulture);
            }
        }
        
        public static string strTabColorChanged {
            get {
                return ResourceManager.GetString("strTabColorChanged", resourceCulture);
            }
        }
        
        public static string strTabFgColor {
            get {
                return ResourceManager.GetString("strTabFgColor", resourceCulture);
            }
        }
        
        public static string strTargetNotFound {
            get {
                return ResourceManager.GetString("strTargetNotFound", resourceCulture);
            }
        }
        
        public static string strTargetTime {
            get {
                return ResourceManager.GetString("strTargetTime", resourceCulture);
            }
        }
        
        public static string strTeleCfgCancelled {
            get {
                return ResourceManager.GetString("strTeleCfgCancelled", resourceCulture);
            }
        }
        
        public static string strTeleCloudStat {
            get {
                return ResourceManager.GetString("strTeleCloudStat", resourceCulture);
            }
        }
        
        public static string strTeleDelSpecial {
            get {
                return ResourceManager.GetString("strTeleDelSpecial", resourceCulture);
            }
        }
        
        public static string strTelemetryDescription {
            get {
                return ResourceManager.GetString("strTelemetryDescription", resourceCulture);
            }
        }
        
        public static string strTeleMode {
            get {
                return ResourceManager.GetString("strTeleMode", resourceCulture);
            }
        }
        
        public static string strTelePath {
            get {
                return ResourceManager.GetString("strTelePath", resourceCulture);
            }
        }
        
        public static string strTelePause {
            get {
                return ResourceManager.GetString("strTelePause", resourceCulture);
            }
        }
        
        public static string strTelePrjKey {
            get {
                return ResourceManager.GetString("strTelePrjKey", resourceCulture);
            }
        }
        
        public static string strTeleRateLimit {
            get {
                return ResourceManager.GetString("strTeleRateLimit", resourceCulture);
            }
        }
        
        public static string strTeleRefChn {
            get {
                return ResourceManager.GetString("strTeleRefChn", resourceCulture);
            }
        }
        
        public static string strTeleSelMode {
            get {
                return ResourceManager.GetString("strTeleSelMode", resourceCulture);
            }
        }
        
        public static string strTeleSep {
            get {
                return ResourceManager.GetString("strTeleSep", resourceCulture);
            }
        }
        
        public static string strTeleSwitchQry {
            get {
                return ResourceManager.GetString("strTeleSwitchQry", resourceCulture);
            }
        }
        
        public static string strTeleWizardHdr {
            get {
                return ResourceManager.GetString("strTeleWizardHdr", resourceCulture);
            }
        }
        
        public static string strTelnetConnectFailed {
            get {
                return ResourceManager.GetString("strTelnetConnectFailed", resourceCulture);
            }
        }
        
        public static string strTelnetError {
            get {
                return ResourceManager.GetString("strTelnetError", resourceCulture);
            }
        }
        
        public static string strTempDriveFailedMain {
            get {
                return ResourceManager.GetString("strTempDriveFailedMain", resourceCulture);
            }
        }
        
        public static string strTempDriveNotAvailDesc {
            get {
                return ResourceManager.GetString("strTempDriveNotAvailDesc", resourceCulture);
            }
        }
        
        public static string strTempDriveNotUsable {
            get {
                return ResourceManager.GetString("strTempDriveNotUsable", resourceCulture);
            }
        }
        
        public static string strTempFileDelFailed {
            get {
                return ResourceManager.GetString("strTempFileDelFailed", resourceCulture);
            }
        }
        
        public static string strTempGaugeDesc {
            get {
                return ResourceManager.GetString("strTempGaugeDesc", resourceCulture);
            }
        }
        
        public static string strTemporaryDriveIsLowOnDiskSpace {
            get {
                return ResourceManager.GetString("strTemporaryDriveIsLowOnDiskSpace", resourceCulture);
            }
        }
        
        public static string strTermParserErrorTemplate {
            get {
                return ResourceManager.GetString("strTermParserErrorTemplate", resourceCulture);
            }
        }
        
        public static string strTextDumpFilename {
            get {
                return ResourceManager.GetString("strTextDumpFilename", resourceCulture);
            }
        }
        
        public static string strThisChannelCannotBeInAnotherGroup {
            get {
                return ResourceManager.GetString("strThisChannelCannotBeInAnotherGroup", resourceCulture);
            }
        }
        
        public static string strTickParseCustomDataMandatorColumnNotMappedDescription {
            get {
                return ResourceManager.GetString("strTickParseCustomDataMandatorColumnNotMappedDescription", resourceCulture);
            }
        }
        
        public static string strTimer {
            get {
                return ResourceManager.GetString("strTimer", resourceCulture);
            }
        }
        
        public static string strTimerDesc {
            get {
                return ResourceManager.GetString("strTimerDesc", resourceCulture);
            }
        }
        
        public static string strTimerMissingInput {
            get {
                return ResourceManager.GetString("strTimerMissingInput", resourceCulture);
            }
        }
        
        public static string strTimerWizard {
            get {
                return ResourceManager.GetString("strTimerWizard", resourceCulture);
            }
        }
        
        public static string strTitleInvalidValue {
            get {
                return ResourceManager.GetString("strTitleInvalidValue", resourceCulture);
            }
        }
        
        public static string strTMDistanceTT {
            get {
                return ResourceManager.GetString("strTMDistanceTT", resourceCulture);
            }
        }
        
        public static string strTMGPSLatitudeTT {
            get {
                return ResourceManager.GetString("strTMGPSLatitudeTT", resourceCulture);
            }
        }
        
        public static string strTMGPSLongitudeTT {
            get {
                return ResourceManager.GetString("strTMGPSLongitudeTT", resourceCulture);
            }
        }
        
        public static string strTMLapFuelTT {
            get {
                return ResourceManager.GetString("strTMLapFuelTT", resourceCulture);
            }
        }
        
        public static string strTMLapNrTT {
            get {
                return ResourceManager.GetString("strTMLapNrTT", resourceCulture);
            }
        }
        
        public static string strTMPrevLapTimeTT {
            get {
                return ResourceManager.GetString("strTMPrevLapTimeTT", resourceCulture);
            }
        }
        
        public static string strToFewValues {
            get {
                return ResourceManager.GetString("strToFewValues", resourceCulture);
            }
        }
        
        public static string strToggleVisibilityCmd {
            get {
                return ResourceManager.GetString("strToggleVisibilityCmd", resourceCulture);
            }
        }
        
        public static string strToolboxXmlNoVersionNumber {
            get {
                return ResourceManager.GetString("strToolboxXmlNoVersionNumber", resourceCulture);
            }
        }
        
        public static string strTooLongDesc {
            get {
                return ResourceManager.GetString("strTooLongDesc", resourceCulture);
            }
        }
        
        public static string strTooLongTitle {
            get {
                return ResourceManager.GetString("strTooLongTitle", resourceCulture);
            }
        }
        
        public static string strToolTipAlignment {
            get {
                return ResourceManager.GetString("strToolTipAlignment", resourceCulture);
            }
        }
        
        public static string strToolTipAutoResetTime {
            get {
                return ResourceManager.GetString("strToolTipAutoResetTime", resourceCulture);
            }
        }
        
        public static string strToolTipBlinkMode {
            get {
                return ResourceManager.GetString("strToolTipBlinkMode", resourceCulture);
            }
        }
        
        public static string strToolTipBorderstyle {
            get {
                return ResourceManager.GetString("strToolTipBorderstyle", resourceCulture);
            }
        }
        
        public static string strToolTipBrowseImage {
            get {
                return ResourceManager.GetString("strToolTipBrowseImage", resourceCulture);
            }
        }
        
        public static string strToolTipColorKey {
            get {
                return ResourceManager.GetString("strToolTipColorKey", resourceCulture);
            }
        }
        
        public static string strToolTipColorMode {
            get {
                return ResourceManager.GetString("strToolTipColorMode", resourceCulture);
            }
        }
        
        public static string strToolTipComColor {
            get {
                return ResourceManager.GetString("strToolTipComColor", resourceCulture);
            }
        }
        
        public static string strToolTipConditionChannel {
            get {
                return ResourceManager.GetString("strToolTipConditionChannel", resourceCulture);
            }
        }
        
        public static string strToolTipDecimalPlaces {
            get {
                return ResourceManager.GetString("strToolTipDecimalPlaces", resourceCulture);
            }
        }
        
        public static string strToolTipDisplayType {
            get {
                return ResourceManager.GetString("strToolTipDisplayType", resourceCulture);
            }
        }
        
        public static string strToolTipFontSize {
            get {
                return ResourceManager.GetString("strToolTipFontSize", resourceCulture);
            }
        }
        
        public static string strToolTipInputChannel {
            get {
                return ResourceManager.GetString("strToolTipInputChannel", resourceCulture);
            }
        }
        
        public static string strToolTipLabelElementText {
            get {
                return ResourceManager.GetString("strToolTipLabelElementText", resourceCulture);
            }
        }
        
        public static string strToolTipLowerLimitHyst {
            get {
                return ResourceManager.GetString("strToolTipLowerLimitHyst", resourceCulture);
            }
        }
        
        public static string strToolTipLowerLimitLimit {
            get {
                return ResourceManager.GetString("strToolTipLowerLimitLimit", resourceCulture);
            }
        }
        
        public static string strToolTipMaxValue {
            get {
                return ResourceManager.GetString("strToolTipMaxValue", resourceCulture);
            }
        }
        
        public static string strToolTipMinDisplayTime {
            get {
                return ResourceManager.GetString("strToolTipMinDisplayTime", resourceCulture);
            }
        }
        
        public static string strToolTipMinValue {
            get {
                return ResourceManager.GetString("strToolTipMinValue", resourceCulture);
            }
        }
        
        public static string strToolTipOrientation {
            get {
                return ResourceManager.GetString("strToolTipOrientation", resourceCulture);
            }
        }
        
        public static string strToolTipRaceModeFolder {
            get {
                return ResourceManager.GetString("strToolTipRaceModeFolder", resourceCulture);
            }
        }
        
        public static string strToolTipRaceModeFolderAdditional {
            get {
                return ResourceManager.GetString("strToolTipRaceModeFolderAdditional", resourceCulture);
            }
        }
        
        public static string strToolTipRaceModeVisible {
            get {
                return ResourceManager.GetString("strToolTipRaceModeVisible", resourceCulture);
            }
        }
        
        public static string strToolTipResetMode {
            get {
                return ResourceManager.GetString("strToolTipResetMode", resourceCulture);
            }
        }
        
        public static string strToolTipRetriggerTime {
            get {
                return ResourceManager.GetString("strToolTipRetriggerTime", resourceCulture);
            }
        }
        
        public static string strToolTipShowTics {
            get {
                return ResourceManager.GetString("strToolTipShowTics", resourceCulture);
            }
        }
        
        public static string strToolTipTics {
            get {
                return ResourceManager.GetString("strToolTipTics", resourceCulture);
            }
        }
        
        public static string strToolTipTitle {
            get {
                return ResourceManager.GetString("strToolTipTitle", resourceCulture);
            }
        }
        
        public static string strToolTipTolerance {
            get {
                return ResourceManager.GetString("strToolTipTolerance", resourceCulture);
            }
        }
        
        public static string strToolTipUpperLimitHyst {
            get {
                return ResourceManager.GetString("strToolTipUpperLimitHyst", resourceCulture);
            }
        }
        
        public static string strToolTipUpperLimitLimit {
            get {
                return ResourceManager.GetString("strToolTipUpperLimitLimit", resourceCulture);
            }
        }
        
        public static string strToolTipUseTransparency {
            get {
                return ResourceManager.GetString("strToolTipUseTransparency", resourceCulture);
            }
        }
        
        public static string strToolTipValueText {
            get {
                return ResourceManager.GetString("strToolTipValueText", resourceCulture);
            }
        }
        
        public static string strTooManyBlocks {
            get {
                return ResourceManager.GetString("strTooManyBlocks", resourceCulture);
            }
        }
        
        public static string strTooManyBytes {
            get {
                return ResourceManager.GetString("strTooManyBytes", resourceCulture);
            }
        }
        
        public static string strTooManyCANInputs {
            get {
                return ResourceManager.GetString("strTooManyCANInputs", resourceCulture);
            }
        }
        
        public static string strTooManyConditions {
            get {
                return ResourceManager.GetString("strTooManyConditions", resourceCulture);
            }
        }
        
        public static string strTooManyDisplayPagesDefined {
            get {
                return ResourceManager.GetString("strTooManyDisplayPagesDefined", resourceCulture);
            }
        }
        
        public static string strTooManyInputChannels {
            get {
                return ResourceManager.GetString("strTooManyInputChannels", resourceCulture);
            }
        }
        
        public static string strTotal {
            get {
                return ResourceManager.GetString("strTotal", resourceCulture);
            }
        }
        
        public static string strTrue {
            get {
                return ResourceManager.GetString("strTrue", resourceCulture);
            }
        }
        
        public static string strTrueRate {
            get {
                return ResourceManager.GetString("strTrueRate", resourceCulture);
            }
        }
        
        public static string strTrueRateError {
            get {
                return ResourceManager.GetString("strTrueRateError", resourceCulture);
            }
        }
        
        public static string strTTAPI {
            get {
                return ResourceManager.GetString("strTTAPI", resourceCulture);
            }
        }
        
        public static string strTTBFSMaXFileCountDesc {
            get {
                return ResourceManager.GetString("strTTBFSMaXFileCountDesc", resourceCulture);
            }
        }
        
        public static string strTTCANIDsUsed {
            get {
                return ResourceManager.GetString("strTTCANIDsUsed", resourceCulture);
            }
        }
        
        public static string strTTCCPStatusPoll {
            get {
                return ResourceManager.GetString("strTTCCPStatusPoll", resourceCulture);
            }
        }
        
        public static string strTTChangePinDiagnosis {
            get {
                return ResourceManager.GetString("strTTChangePinDiagnosis", resourceCulture);
            }
        }
        
        public static string strTTClkSync {
            get {
                return ResourceManager.GetString("strTTClkSync", resourceCulture);
            }
        }
        
        public static string strTTFailsafeDetectionTimeout {
            get {
                return ResourceManager.GetString("strTTFailsafeDetectionTimeout", resourceCulture);
            }
        }
        
        public static string strTTForceECUUpload {
            get {
                return ResourceManager.GetString("strTTForceECUUpload", resourceCulture);
            }
        }
        
        public static string strTTMASetBit {
            get {
                return ResourceManager.GetString("strTTMASetBit", resourceCulture);
            }
        }
        
        public static string strTTMeasRate {
            get {
                return ResourceManager.GetString("strTTMeasRate", resourceCulture);
            }
        }
        
        public static string strTTMenuABSSelectFile {
            get {
                return ResourceManager.GetString("strTTMenuABSSelectFile", resourceCulture);
            }
        }
        
        public static string strTTMerge {
            get {
                return ResourceManager.GetString("strTTMerge", resourceCulture);
            }
        }
        
        public static string strTTPinDiagnosis {
            get {
                return ResourceManager.GetString("strTTPinDiagnosis", resourceCulture);
            }
        }
        
        public static string strTTPingTTLDesc {
            get {
                return ResourceManager.GetString("strTTPingTTLDesc", resourceCulture);
            }
        }
        
        public static string strTTPreserve {
            get {
                return ResourceManager.GetString("strTTPreserve", resourceCulture);
            }
        }
        
        public static string strTTPreserveDataset {
            get {
                return ResourceManager.GetString("strTTPreserveDataset", resourceCulture);
            }
        }
        
        public static string strTTPSUWrite {
            get {
                return ResourceManager.GetString("strTTPSUWrite", resourceCulture);
            }
        }
        
        public static string strTTRateRedFactor {
            get {
                return ResourceManager.GetString("strTTRateRedFactor", resourceCulture);
            }
        }
        
        public static string strTTTeleStatisticsRate {
            get {
                return ResourceManager.GetString("strTTTeleStatisticsRate", resourceCulture);
            }
        }
        
        public static string strTTTeleStatisticsRatePause {
            get {
                return ResourceManager.GetString("strTTTeleStatisticsRatePause", resourceCulture);
            }
        }
        
        public static string strTTTimerReset {
            get {
                return ResourceManager.GetString("strTTTimerReset", resourceCulture);
            }
        }
        
        public static string strTTTimerStart {
            get {
                return ResourceManager.GetString("strTTTimerStart", resourceCulture);
            }
        }
        
        public static string strTTTimerStop {
            get {
                return ResourceManager.GetString("strTTTimerStop", resourceCulture);
            }
        }
        
        public static string strTTUsedIn {
            get {
                return ResourceManager.GetString("strTTUsedIn", resourceCulture);
            }
        }
        
        public static string strTTUses {
            get {
                return ResourceManager.GetString("strTTUses", resourceCulture);
            }
        }
        
        public static string strTTWorkOffline {
            get {
                return ResourceManager.GetString("strTTWorkOffline", resourceCulture);
            }
        }
        
        public static string strTTXCPonUDPTimeout {
            get {
                return ResourceManager.GetString("strTTXCPonUDPTimeout", resourceCulture);
            }
        }
        
        public static string strTypeDoesntFit {
            get {
                return ResourceManager.GetString("strTypeDoesntFit", resourceCulture);
            }
        }
        
        public static string strTypeDoesntFitMsg {
            get {
                return ResourceManager.GetString("strTypeDoesntFitMsg", resourceCulture);
            }
        }
        
        public static string strUDPDiscoverConflict {
            get {
                return ResourceManager.GetString("strUDPDiscoverConflict", resourceCulture);
            }
        }
        
        public static string strUim {
            get {
                return ResourceManager.GetString("strUim", resourceCulture);
            }
        }
    }
}
