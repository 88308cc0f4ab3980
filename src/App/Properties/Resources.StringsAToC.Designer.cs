namespace App.Properties {
    public partial class Resources {
        public static string strAllSectionsLocked {
            get {
                return ResourceManager.GetString("strAllSectionsLocked", resourceCulture);
            }
        }
        
        public static string strAllSectionsUnlocked {
            get {
                return ResourceManager.GetString("strAllSectionsUnlocked", resourceCulture);
            }
        }
        
        public static string strAllSupportedFilesFilter {
            get {
                return ResourceManager.GetString("strAllSupportedFilesFilter", resourceCulture);
            }
        }
        
        public static string strAmbiguousPretriggerValues {
            get {
                return ResourceManager.GetString("strAmbiguousPretriggerValues", resourceCulture);
            }
        }
        
        public static string strAmbiguousRateRedFactorValues {
            get {
                return ResourceManager.GetString("strAmbiguousRateRedFactorValues", resourceCulture);
            }
        }
        
        public static string strAmbiguousSCs {
            get {
                return ResourceManager.GetString("strAmbiguousSCs", resourceCulture);
            }
        }
        
        public static string strAnd {
            get {
                return ResourceManager.GetString("strAnd", resourceCulture);
            }
        }
        
        public static string strAndSomeMore {
            get {
                return ResourceManager.GetString("strAndSomeMore", resourceCulture);
            }
        }
        
        public static string strAnErrorNeedsYourAttentionDescription {
            get {
                return ResourceManager.GetString("strAnErrorNeedsYourAttentionDescription", resourceCulture);
            }
        }
        
        public static string strApply {
            get {
                return ResourceManager.GetString("strApply", resourceCulture);
            }
        }
        
        public static string strAskUnknownECUContent {
            get {
                return ResourceManager.GetString("strAskUnknownECUContent", resourceCulture);
            }
        }
        
        public static string strAskUnknownECUMain {
            get {
                return ResourceManager.GetString("strAskUnknownECUMain", resourceCulture);
            }
        }
        
        public static string strAuthInfo {
            get {
                return ResourceManager.GetString("strAuthInfo", resourceCulture);
            }
        }
        
        public static string strAuthority {
            get {
                return ResourceManager.GetString("strAuthority", resourceCulture);
            }
        }
        
        public static string strAuthUnlockFeature {
            get {
                return ResourceManager.GetString("strAuthUnlockFeature", resourceCulture);
            }
        }
        
        public static string strAutoCreateMeasurementSheetsWarningContent {
            get {
                return ResourceManager.GetString("strAutoCreateMeasurementSheetsWarningContent", resourceCulture);
            }
        }
        
        public static string strAutoCreateMeasurementSheetsWarningTitle {
            get {
                return ResourceManager.GetString("strAutoCreateMeasurementSheetsWarningTitle", resourceCulture);
            }
        }
        
        public static string strAutoDataset {
            get {
                return ResourceManager.GetString("strAutoDataset", resourceCulture);
            }
        }
        
        public static string strAxisMonotonyMsg {
            get {
                return ResourceManager.GetString("strAxisMonotonyMsg", resourceCulture);
            }
        }
        
        public static string strBack {
            get {
                return ResourceManager.GetString("strBack", resourceCulture);
            }
        }
        
        public static string strBestLaptimeReset {
            get {
                return ResourceManager.GetString("strBestLaptimeReset", resourceCulture);
            }
        }
        
        public static string strBestLaptimeResetFailed {
            get {
                return ResourceManager.GetString("strBestLaptimeResetFailed", resourceCulture);
            }
        }
        
        public static string strBinaryDataFileCouldNotBeLoaded {
            get {
                return ResourceManager.GetString("strBinaryDataFileCouldNotBeLoaded", resourceCulture);
            }
        }
        
        public static string strBitmapDialogDesc {
            get {
                return ResourceManager.GetString("strBitmapDialogDesc", resourceCulture);
            }
        }
        
        public static string strBitmaskNotAllowed {
            get {
                return ResourceManager.GetString("strBitmaskNotAllowed", resourceCulture);
            }
        }
        
        public static string strBitValueDesc {
            get {
                return ResourceManager.GetString("strBitValueDesc", resourceCulture);
            }
        }
        
        public static string strBlockedByTele {
            get {
                return ResourceManager.GetString("strBlockedByTele", resourceCulture);
            }
        }
        
        public static string strBlockedByVMS {
            get {
                return ResourceManager.GetString("strBlockedByVMS", resourceCulture);
            }
        }
        
        public static string strBounds {
            get {
                return ResourceManager.GetString("strBounds", resourceCulture);
            }
        }
        
        public static string strBracketCountNotMatch {
            get {
                return ResourceManager.GetString("strBracketCountNotMatch", resourceCulture);
            }
        }
        
        public static string strBringForwardCmd {
            get {
                return ResourceManager.GetString("strBringForwardCmd", resourceCulture);
            }
        }
        
        public static string strBringToFrontCmd {
            get {
                return ResourceManager.GetString("strBringToFrontCmd", resourceCulture);
            }
        }
        
        public static string strBT60Description {
            get {
                return ResourceManager.GetString("strBT60Description", resourceCulture);
            }
        }
        
        public static string strBT60Name {
            get {
                return ResourceManager.GetString("strBT60Name", resourceCulture);
            }
        }
        
        public static string strBtnFinish {
            get {
                return ResourceManager.GetString("strBtnFinish", resourceCulture);
            }
        }
        
        public static string strBtnNext {
            get {
                return ResourceManager.GetString("strBtnNext", resourceCulture);
            }
        }
        
        public static string strBuiltInTbxElement {
            get {
                return ResourceManager.GetString("strBuiltInTbxElement", resourceCulture);
            }
        }
        
        public static string strButtonBringForward {
            get {
                return ResourceManager.GetString("strButtonBringForward", resourceCulture);
            }
        }
        
        public static string strButtonBringToFront {
            get {
                return ResourceManager.GetString("strButtonBringToFront", resourceCulture);
            }
        }
        
        public static string strButtonNewToolTip {
            get {
                return ResourceManager.GetString("strButtonNewToolTip", resourceCulture);
            }
        }
        
        public static string strButtonOpenToolTip {
            get {
                return ResourceManager.GetString("strButtonOpenToolTip", resourceCulture);
            }
        }
        
        public static string strButtonPinDelete {
            get {
                return ResourceManager.GetString("strButtonPinDelete", resourceCulture);
            }
        }
        
        public static string strButtonPins {
            get {
                return ResourceManager.GetString("strButtonPins", resourceCulture);
            }
        }
        
        public static string strButtonPrintToolTip {
            get {
                return ResourceManager.GetString("strButtonPrintToolTip", resourceCulture);
            }
        }
        
        public static string strButtonProtectionTooltip {
            get {
                return ResourceManager.GetString("strButtonProtectionTooltip", resourceCulture);
            }
        }
        
        public static string strButtonRename {
            get {
                return ResourceManager.GetString("strButtonRename", resourceCulture);
            }
        }
        
        public static string strButtonSaveAsToolTip {
            get {
                return ResourceManager.GetString("strButtonSaveAsToolTip", resourceCulture);
            }
        }
        
        public static string strButtonSaveToolTip {
            get {
                return ResourceManager.GetString("strButtonSaveToolTip", resourceCulture);
            }
        }
        
        public static string strButtonSendBackward {
            get {
                return ResourceManager.GetString("strButtonSendBackward", resourceCulture);
            }
        }
        
        public static string strButtonSendToBack {
            get {
                return ResourceManager.GetString("strButtonSendToBack", resourceCulture);
            }
        }
        
        public static string strButtonSetSystemLogger {
            get {
                return ResourceManager.GetString("strButtonSetSystemLogger", resourceCulture);
            }
        }
        
        public static string strButtonTimeMaster {
            get {
                return ResourceManager.GetString("strButtonTimeMaster", resourceCulture);
            }
        }
        
        public static string strButtonUnlock {
            get {
                return ResourceManager.GetString("strButtonUnlock", resourceCulture);
            }
        }
        
        public static string strButtonVisibilityVisible {
            get {
                return ResourceManager.GetString("strButtonVisibilityVisible", resourceCulture);
            }
        }
        
        public static string strButtonVisiblityDataInvisible {
            get {
                return ResourceManager.GetString("strButtonVisiblityDataInvisible", resourceCulture);
            }
        }
        
        public static string strButtonVisiblityObjectInvisible {
            get {
                return ResourceManager.GetString("strButtonVisiblityObjectInvisible", resourceCulture);
            }
        }
        
        public static string strBypassECUDescription {
            get {
                return ResourceManager.GetString("strBypassECUDescription", resourceCulture);
            }
        }
        
        public static string strBypassECUName {
            get {
                return ResourceManager.GetString("strBypassECUName", resourceCulture);
            }
        }
        
        public static string strC40GroupInfo {
            get {
                return ResourceManager.GetString("strC40GroupInfo", resourceCulture);
            }
        }
        
        public static string strC50Description {
            get {
                return ResourceManager.GetString("strC50Description", resourceCulture);
            }
        }
        
        public static string strC50Name {
            get {
                return ResourceManager.GetString("strC50Name", resourceCulture);
            }
        }
        
        public static string strC60Description {
            get {
                return ResourceManager.GetString("strC60Description", resourceCulture);
            }
        }
        
        public static string strC60Name {
            get {
                return ResourceManager.GetString("strC60Name", resourceCulture);
            }
        }
        
        public static string strC65Name {
            get {
                return ResourceManager.GetString("strC65Name", resourceCulture);
            }
        }
        
        public static string strC70Name {
            get {
                return ResourceManager.GetString("strC70Name", resourceCulture);
            }
        }
        
        public static string strC80Name {
            get {
                return ResourceManager.GetString("strC80Name", resourceCulture);
            }
        }
        
        public static string strCableBreakage {
            get {
                return ResourceManager.GetString("strCableBreakage", resourceCulture);
            }
        }
        
        public static string strCableBreakageFail {
            get {
                return ResourceManager.GetString("strCableBreakageFail", resourceCulture);
            }
        }
        
        public static string strCableBreakageOk {
            get {
                return ResourceManager.GetString("strCableBreakageOk", resourceCulture);
            }
        }
        
        public static string strCalibDataFailed2Load {
            get {
                return ResourceManager.GetString("strCalibDataFailed2Load", resourceCulture);
            }
        }
        
        public static string strCalibDataFailed2Write {
            get {
                return ResourceManager.GetString("strCalibDataFailed2Write", resourceCulture);
            }
        }
        
        public static string strCalibDataNotFound {
            get {
                return ResourceManager.GetString("strCalibDataNotFound", resourceCulture);
            }
        }
        
        public static string strCalibDataSavedSuccessfully {
            get {
                return ResourceManager.GetString("strCalibDataSavedSuccessfully", resourceCulture);
            }
        }
        
        public static string strCalibDataUndefined {
            get {
                return ResourceManager.GetString("strCalibDataUndefined", resourceCulture);
            }
        }
        
        public static string strCalibDataWritten {
            get {
                return ResourceManager.GetString("strCalibDataWritten", resourceCulture);
            }
        }
        
        public static string strCalibrationData {
            get {
                return ResourceManager.GetString("strCalibrationData", resourceCulture);
            }
        }
        
        public static string strCalibrationFailedMsg {
            get {
                return ResourceManager.GetString("strCalibrationFailedMsg", resourceCulture);
            }
        }
        
        public static string strCalibValuMeasName {
            get {
                return ResourceManager.GetString("strCalibValuMeasName", resourceCulture);
            }
        }
        
        public static string strCanBusCfg {
            get {
                return ResourceManager.GetString("strCanBusCfg", resourceCulture);
            }
        }
        
        public static string strCANBusDisabled {
            get {
                return ResourceManager.GetString("strCANBusDisabled", resourceCulture);
            }
        }
        
        public static string strCANBusLoadExceeded {
            get {
                return ResourceManager.GetString("strCANBusLoadExceeded", resourceCulture);
            }
        }
        
        public static string strCancel {
            get {
                return ResourceManager.GetString("strCancel", resourceCulture);
            }
        }
        
        public static string strCancelQuery {
            get {
                return ResourceManager.GetString("strCancelQuery", resourceCulture);
            }
        }
        
        public static string strCANDeviceState {
            get {
                return ResourceManager.GetString("strCANDeviceState", resourceCulture);
            }
        }
        
        public static string strCANIdDefined {
            get {
                return ResourceManager.GetString("strCANIdDefined", resourceCulture);
            }
        }
        
        public static string strCANIdInUse {
            get {
                return ResourceManager.GetString("strCANIdInUse", resourceCulture);
            }
        }
        
        public static string strCANIdOutOfRange {
            get {
                return ResourceManager.GetString("strCANIdOutOfRange", resourceCulture);
            }
        }
        
        public static string strCANIdReserved {
            get {
                return ResourceManager.GetString("strCANIdReserved", resourceCulture);
            }
        }
        
        public static string strCANIdUsedBy {
            get {
                return ResourceManager.GetString("strCANIdUsedBy", resourceCulture);
            }
        }
        
        public static string strCANInAddMeas {
            get {
                return ResourceManager.GetString("strCANInAddMeas", resourceCulture);
            }
        }
        
        public static string strCanInChannels {
            get {
                return ResourceManager.GetString("strCanInChannels", resourceCulture);
            }
        }
        
        public static string strCANInChannelsExceeded {
            get {
                return ResourceManager.GetString("strCANInChannelsExceeded", resourceCulture);
            }
        }
        
        public static string strCanInChg {
            get {
                return ResourceManager.GetString("strCanInChg", resourceCulture);
            }
        }
        
        public static string strCANInConfigLimitsExceededDesc {
            get {
                return ResourceManager.GetString("strCANInConfigLimitsExceededDesc", resourceCulture);
            }
        }
        
        public static string strCANInFDViolationMessage {
            get {
                return ResourceManager.GetString("strCANInFDViolationMessage", resourceCulture);
            }
        }
        
        public static string strCanInIdChg {
            get {
                return ResourceManager.GetString("strCanInIdChg", resourceCulture);
            }
        }
        
        public static string strCanInIds {
            get {
                return ResourceManager.GetString("strCanInIds", resourceCulture);
            }
        }
        
        public static string strCanInIdSigChg {
            get {
                return ResourceManager.GetString("strCanInIdSigChg", resourceCulture);
            }
        }
        
        public static string strCanInMessageDefaultName {
            get {
                return ResourceManager.GetString("strCanInMessageDefaultName", resourceCulture);
            }
        }
        
        public static string strCanInMessagesFilteredOut {
            get {
                return ResourceManager.GetString("strCanInMessagesFilteredOut", resourceCulture);
            }
        }
        
        public static string strCANInNewMessage {
            get {
                return ResourceManager.GetString("strCANInNewMessage", resourceCulture);
            }
        }
        
        public static string strCANInOverlap {
            get {
                return ResourceManager.GetString("strCANInOverlap", resourceCulture);
            }
        }
        
        public static string strCANInOverlapRow {
            get {
                return ResourceManager.GetString("strCANInOverlapRow", resourceCulture);
            }
        }
        
        public static string strCanInput {
            get {
                return ResourceManager.GetString("strCanInput", resourceCulture);
            }
        }
        
        public static string strCANInputsContainerName {
            get {
                return ResourceManager.GetString("strCANInputsContainerName", resourceCulture);
            }
        }
        
        public static string strCANMessagesSheetName {
            get {
                return ResourceManager.GetString("strCANMessagesSheetName", resourceCulture);
            }
        }
        
        public static string strCANMisConfigured {
            get {
                return ResourceManager.GetString("strCANMisConfigured", resourceCulture);
            }
        }
        
        public static string strCanMultiplexer {
            get {
                return ResourceManager.GetString("strCanMultiplexer", resourceCulture);
            }
        }
        
        public static string strCannotBeEmpty {
            get {
                return ResourceManager.GetString("strCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string strCannotParseDataCaption {
            get {
                return ResourceManager.GetString("strCannotParseDataCaption", resourceCulture);
            }
        }
        
        public static string strCannotParseDataText {
            get {
                return ResourceManager.GetString("strCannotParseDataText", resourceCulture);
            }
        }
        
        public static string strCannotPasteDueToLimit {
            get {
                return ResourceManager.GetString("strCannotPasteDueToLimit", resourceCulture);
            }
        }
        
        public static string strCanOutChannels {
            get {
                return ResourceManager.GetString("strCanOutChannels", resourceCulture);
            }
        }
        
        public static string strCanOutCheckFloats {
            get {
                return ResourceManager.GetString("strCanOutCheckFloats", resourceCulture);
            }
        }
        
        public static string strCanOutCheckMuxValueValidation {
            get {
                return ResourceManager.GetString("strCanOutCheckMuxValueValidation", resourceCulture);
            }
        }
        
        public static string strCANOutConfigLimitsExceededDesc {
            get {
                return ResourceManager.GetString("strCANOutConfigLimitsExceededDesc", resourceCulture);
            }
        }
        
        public static string strCANOutDataExceeded {
            get {
                return ResourceManager.GetString("strCANOutDataExceeded", resourceCulture);
            }
        }
        
        public static string strCANOutDuplicateCANIdMsg {
            get {
                return ResourceManager.GetString("strCANOutDuplicateCANIdMsg", resourceCulture);
            }
        }
        
        public static string strCANOutFDViolationMessage {
            get {
                return ResourceManager.GetString("strCANOutFDViolationMessage", resourceCulture);
            }
        }
        
        public static string strCanOutIds {
            get {
                return ResourceManager.GetString("strCanOutIds", resourceCulture);
            }
        }
        
        public static string strCANOutInvalidData {
            get {
                return ResourceManager.GetString("strCANOutInvalidData", resourceCulture);
            }
        }
        
        public static string strCANOutInvalidDataMsg {
            get {
                return ResourceManager.GetString("strCANOutInvalidDataMsg", resourceCulture);
            }
        }
        
        public static string strCanOutMessageDefaultName {
            get {
                return ResourceManager.GetString("strCanOutMessageDefaultName", resourceCulture);
            }
        }
        
        public static string strCanOutMessagesFilteredOut {
            get {
                return ResourceManager.GetString("strCanOutMessagesFilteredOut", resourceCulture);
            }
        }
        
        public static string strCANOutMsgChgGrid {
            get {
                return ResourceManager.GetString("strCANOutMsgChgGrid", resourceCulture);
            }
        }
        
        public static string strCANOutMsgEdited {
            get {
                return ResourceManager.GetString("strCANOutMsgEdited", resourceCulture);
            }
        }
        
        public static string strCANOutNewMessage {
            get {
                return ResourceManager.GetString("strCANOutNewMessage", resourceCulture);
            }
        }
        
        public static string strCANOutNotCompatible {
            get {
                return ResourceManager.GetString("strCANOutNotCompatible", resourceCulture);
            }
        }
        
        public static string strCANOutNotCompatibleDesc {
            get {
                return ResourceManager.GetString("strCANOutNotCompatibleDesc", resourceCulture);
            }
        }
        
        public static string strCANOutRelink {
            get {
                return ResourceManager.GetString("strCANOutRelink", resourceCulture);
            }
        }
        
        public static string strCANOutVersionNotSupported {
            get {
                return ResourceManager.GetString("strCANOutVersionNotSupported", resourceCulture);
            }
        }
        
        public static string strCanRoutingName {
            get {
                return ResourceManager.GetString("strCanRoutingName", resourceCulture);
            }
        }
        
        public static string strCantInsertChannelsMandatoryColumnMissing {
            get {
                return ResourceManager.GetString("strCantInsertChannelsMandatoryColumnMissing", resourceCulture);
            }
        }
        
        public static string strCASM3Description {
            get {
                return ResourceManager.GetString("strCASM3Description", resourceCulture);
            }
        }
        
        public static string strCASM3Name {
            get {
                return ResourceManager.GetString("strCASM3Name", resourceCulture);
            }
        }
        
        public static string strCatCharacteristics {
            get {
                return ResourceManager.GetString("strCatCharacteristics", resourceCulture);
            }
        }
        
        public static string strCatCharts {
            get {
                return ResourceManager.GetString("strCatCharts", resourceCulture);
            }
        }
        
        public static string strCatCommon {
            get {
                return ResourceManager.GetString("strCatCommon", resourceCulture);
            }
        }
        
        public static string strCatControls {
            get {
                return ResourceManager.GetString("strCatControls", resourceCulture);
            }
        }
        
        public static string strCatDiagnostics {
            get {
                return ResourceManager.GetString("strCatDiagnostics", resourceCulture);
            }
        }
        
        public static string strCatGauges {
            get {
                return ResourceManager.GetString("strCatGauges", resourceCulture);
            }
        }
        
        public static string strCatKnobs {
            get {
                return ResourceManager.GetString("strCatKnobs", resourceCulture);
            }
        }
        
        public static string strCatNumericIndicators {
            get {
                return ResourceManager.GetString("strCatNumericIndicators", resourceCulture);
            }
        }
        
        public static string strCaughtException {
            get {
                return ResourceManager.GetString("strCaughtException", resourceCulture);
            }
        }
        
        public static string strCCP {
            get {
                return ResourceManager.GetString("strCCP", resourceCulture);
            }
        }
        
        public static string strCCPMissingCmd {
            get {
                return ResourceManager.GetString("strCCPMissingCmd", resourceCulture);
            }
        }
        
        public static string strCfgCANAdapter {
            get {
                return ResourceManager.GetString("strCfgCANAdapter", resourceCulture);
            }
        }
        
        public static string strCfgMgmt {
            get {
                return ResourceManager.GetString("strCfgMgmt", resourceCulture);
            }
        }
        
        public static string strCfgPartitionChangeFailed {
            get {
                return ResourceManager.GetString("strCfgPartitionChangeFailed", resourceCulture);
            }
        }
        
        public static string strCG3Desc {
            get {
                return ResourceManager.GetString("strCG3Desc", resourceCulture);
            }
        }
        
        public static string strCG3Name {
            get {
                return ResourceManager.GetString("strCG3Name", resourceCulture);
            }
        }
        
        public static string strCG65Description {
            get {
                return ResourceManager.GetString("strCG65Description", resourceCulture);
            }
        }
        
        public static string strCG65Name {
            get {
                return ResourceManager.GetString("strCG65Name", resourceCulture);
            }
        }
        
        public static string strChangeA2LFile {
            get {
                return ResourceManager.GetString("strChangeA2LFile", resourceCulture);
            }
        }
        
        public static string strChangedActiveState {
            get {
                return ResourceManager.GetString("strChangedActiveState", resourceCulture);
            }
        }
        
        public static string strChangedBackgroundColorOfPage {
            get {
                return ResourceManager.GetString("strChangedBackgroundColorOfPage", resourceCulture);
            }
        }
        
        public static string strChangedCondition {
            get {
                return ResourceManager.GetString("strChangedCondition", resourceCulture);
            }
        }
        
        public static string strChangedElementFormatTo {
            get {
                return ResourceManager.GetString("strChangedElementFormatTo", resourceCulture);
            }
        }
        
        public static string strChangedElementProperty {
            get {
                return ResourceManager.GetString("strChangedElementProperty", resourceCulture);
            }
        }
        
        public static string strChangedElementPropertyTo {
            get {
                return ResourceManager.GetString("strChangedElementPropertyTo", resourceCulture);
            }
        }
        
        public static string strChangeDisplayElementTypeFromTo {
            get {
                return ResourceManager.GetString("strChangeDisplayElementTypeFromTo", resourceCulture);
            }
        }
        
        public static string strChangedMeasurementSheetLockedState {
            get {
                return ResourceManager.GetString("strChangedMeasurementSheetLockedState", resourceCulture);
            }
        }
        
        public static string strChangedProtectionState {
            get {
                return ResourceManager.GetString("strChangedProtectionState", resourceCulture);
            }
        }
        
        public static string strChangedRate {
            get {
                return ResourceManager.GetString("strChangedRate", resourceCulture);
            }
        }
        
        public static string strChangedSegmentConfig {
            get {
                return ResourceManager.GetString("strChangedSegmentConfig", resourceCulture);
            }
        }
        
        public static string strChangedVisibility {
            get {
                return ResourceManager.GetString("strChangedVisibility", resourceCulture);
            }
        }
        
        public static string strChangeECUA2LTtile {
            get {
                return ResourceManager.GetString("strChangeECUA2LTtile", resourceCulture);
            }
        }
        
        public static string strChangeLedPattern {
            get {
                return ResourceManager.GetString("strChangeLedPattern", resourceCulture);
            }
        }
        
        public static string strChangeMeasRateDesc {
            get {
                return ResourceManager.GetString("strChangeMeasRateDesc", resourceCulture);
            }
        }
        
        public static string strChangeMeasRateHdr {
            get {
                return ResourceManager.GetString("strChangeMeasRateHdr", resourceCulture);
            }
        }
        
        public static string strChangeMeasRateTitle {
            get {
                return ResourceManager.GetString("strChangeMeasRateTitle", resourceCulture);
            }
        }
        
        public static string strChangeOnImport {
            get {
                return ResourceManager.GetString("strChangeOnImport", resourceCulture);
            }
        }
        
        public static string strChangeOnImportDetail {
            get {
                return ResourceManager.GetString("strChangeOnImportDetail", resourceCulture);
            }
        }
        
        public static string strChangeProgramArchiveDev {
            get {
                return ResourceManager.GetString("strChangeProgramArchiveDev", resourceCulture);
            }
        }
        
        public static string strChangeProgramArchiveMenuItem {
            get {
                return ResourceManager.GetString("strChangeProgramArchiveMenuItem", resourceCulture);
            }
        }
        
        public static string strChangeTelemetryChannelReference {
            get {
                return ResourceManager.GetString("strChangeTelemetryChannelReference", resourceCulture);
            }
        }
        
        public static string strChangeTo {
            get {
                return ResourceManager.GetString("strChangeTo", resourceCulture);
            }
        }
        
        public static string strChangingA2lFile {
            get {
                return ResourceManager.GetString("strChangingA2lFile", resourceCulture);
            }
        }
        
        public static string strChangingProgramArchive {
            get {
                return ResourceManager.GetString("strChangingProgramArchive", resourceCulture);
            }
        }
        
        public static string strChangingToCharacteristicElement {
            get {
                return ResourceManager.GetString("strChangingToCharacteristicElement", resourceCulture);
            }
        }
        
        public static string strChannel {
            get {
                return ResourceManager.GetString("strChannel", resourceCulture);
            }
        }
        
        public static string strChannelCannotReplaced {
            get {
                return ResourceManager.GetString("strChannelCannotReplaced", resourceCulture);
            }
        }
        
        public static string strChannelCCPEditConfiguration {
            get {
                return ResourceManager.GetString("strChannelCCPEditConfiguration", resourceCulture);
            }
        }
        
        public static string strChannelError {
            get {
                return ResourceManager.GetString("strChannelError", resourceCulture);
            }
        }
        
        public static string strChannelInformation {
            get {
                return ResourceManager.GetString("strChannelInformation", resourceCulture);
            }
        }
        
        public static string strChannelNameEmpty {
            get {
                return ResourceManager.GetString("strChannelNameEmpty", resourceCulture);
            }
        }
        
        public static string strChannelNotAvailable {
            get {
                return ResourceManager.GetString("strChannelNotAvailable", resourceCulture);
            }
        }
        
        public static string strChannels {
            get {
                return ResourceManager.GetString("strChannels", resourceCulture);
            }
        }
        
        public static string strChannelsAndCharacteristicsSyncInProgress {
            get {
                return ResourceManager.GetString("strChannelsAndCharacteristicsSyncInProgress", resourceCulture);
            }
        }
        
        public static string strChannelsImportChannelsExceeded {
            get {
                return ResourceManager.GetString("strChannelsImportChannelsExceeded", resourceCulture);
            }
        }
        
        public static string strChannelsImportInstruction {
            get {
                return ResourceManager.GetString("strChannelsImportInstruction", resourceCulture);
            }
        }
        
        public static string strChannelsImportMessagesExceeded {
            get {
                return ResourceManager.GetString("strChannelsImportMessagesExceeded", resourceCulture);
            }
        }
        
        public static string strChannelsImportStatusMessage {
            get {
                return ResourceManager.GetString("strChannelsImportStatusMessage", resourceCulture);
            }
        }
        
        public static string strChannelsImportTitle {
            get {
                return ResourceManager.GetString("strChannelsImportTitle", resourceCulture);
            }
        }
        
        public static string strCharacteristicLabel {
            get {
                return ResourceManager.GetString("strCharacteristicLabel", resourceCulture);
            }
        }
        
        public static string strCharacteristicsContainerDeleteName {
            get {
                return ResourceManager.GetString("strCharacteristicsContainerDeleteName", resourceCulture);
            }
        }
        
        public static string strCharContainerDesc {
            get {
                return ResourceManager.GetString("strCharContainerDesc", resourceCulture);
            }
        }
        
        public static string strCharContainerName {
            get {
                return ResourceManager.GetString("strCharContainerName", resourceCulture);
            }
        }
        
        public static string strCharCurve {
            get {
                return ResourceManager.GetString("strCharCurve", resourceCulture);
            }
        }
        
        public static string strCharCurveDesc {
            get {
                return ResourceManager.GetString("strCharCurveDesc", resourceCulture);
            }
        }
        
        public static string strCharKnobDesc {
            get {
                return ResourceManager.GetString("strCharKnobDesc", resourceCulture);
            }
        }
        
        public static string strCharNotFound {
            get {
                return ResourceManager.GetString("strCharNotFound", resourceCulture);
            }
        }
        
        public static string strCharStringDesc {
            get {
                return ResourceManager.GetString("strCharStringDesc", resourceCulture);
            }
        }
        
        public static string strCharTypeNotSupported {
            get {
                return ResourceManager.GetString("strCharTypeNotSupported", resourceCulture);
            }
        }
        
        public static string strCharValueDesc {
            get {
                return ResourceManager.GetString("strCharValueDesc", resourceCulture);
            }
        }
        
        public static string strChecksumMoved {
            get {
                return ResourceManager.GetString("strChecksumMoved", resourceCulture);
            }
        }
        
        public static string strChgLEDCfg {
            get {
                return ResourceManager.GetString("strChgLEDCfg", resourceCulture);
            }
        }
        
        public static string strChgLSFmt {
            get {
                return ResourceManager.GetString("strChgLSFmt", resourceCulture);
            }
        }
        
        public static string strChgPageSwitch {
            get {
                return ResourceManager.GetString("strChgPageSwitch", resourceCulture);
            }
        }
        
        public static string strChgPretrigger {
            get {
                return ResourceManager.GetString("strChgPretrigger", resourceCulture);
            }
        }
        
        public static string strCircularGaugeDesc {
            get {
                return ResourceManager.GetString("strCircularGaugeDesc", resourceCulture);
            }
        }
        
        public static string strClearAllFaults {
            get {
                return ResourceManager.GetString("strClearAllFaults", resourceCulture);
            }
        }
        
        public static string strClearFaultMem {
            get {
                return ResourceManager.GetString("strClearFaultMem", resourceCulture);
            }
        }
        
        public static string strClearFaultMemoryFailed {
            get {
                return ResourceManager.GetString("strClearFaultMemoryFailed", resourceCulture);
            }
        }
        
        public static string strClearFaultMemorySuccessful {
            get {
                return ResourceManager.GetString("strClearFaultMemorySuccessful", resourceCulture);
            }
        }
        
        public static string strClick2Edit {
            get {
                return ResourceManager.GetString("strClick2Edit", resourceCulture);
            }
        }
        
        public static string strCloneApply {
            get {
                return ResourceManager.GetString("strCloneApply", resourceCulture);
            }
        }
        
        public static string strCloneApplyDesc {
            get {
                return ResourceManager.GetString("strCloneApplyDesc", resourceCulture);
            }
        }
        
        public static string strCloneApplyErrorCreatingDescription {
            get {
                return ResourceManager.GetString("strCloneApplyErrorCreatingDescription", resourceCulture);
            }
        }
        
        public static string strCloneApplyErrorCreatingFileTitle {
            get {
                return ResourceManager.GetString("strCloneApplyErrorCreatingFileTitle", resourceCulture);
            }
        }
        
        public static string strCloneApplyHdr {
            get {
                return ResourceManager.GetString("strCloneApplyHdr", resourceCulture);
            }
        }
        
        public static string strCloneEcu {
            get {
                return ResourceManager.GetString("strCloneEcu", resourceCulture);
            }
        }
        
        public static string strCloneExtract {
            get {
                return ResourceManager.GetString("strCloneExtract", resourceCulture);
            }
        }
        
        public static string strCloneExtractDesc {
            get {
                return ResourceManager.GetString("strCloneExtractDesc", resourceCulture);
            }
        }
        
        public static string strCloneExtractHdr {
            get {
                return ResourceManager.GetString("strCloneExtractHdr", resourceCulture);
            }
        }
        
        public static string strCloneFileFilter {
            get {
                return ResourceManager.GetString("strCloneFileFilter", resourceCulture);
            }
        }
        
        public static string strClose {
            get {
                return ResourceManager.GetString("strClose", resourceCulture);
            }
        }
    }
}
