namespace App.Properties {
    public partial class Resources {
        
        public static string strMS6ChgPstDesc {
            get {
                return ResourceManager.GetString("strMS6ChgPstDesc", resourceCulture);
            }
        }
        
        public static string strMS6CreatePstDesc {
            get {
                return ResourceManager.GetString("strMS6CreatePstDesc", resourceCulture);
            }
        }
        
        public static string strMS6Description {
            get {
                return ResourceManager.GetString("strMS6Description", resourceCulture);
            }
        }
        
        public static string strMS6LoggerName {
            get {
                return ResourceManager.GetString("strMS6LoggerName", resourceCulture);
            }
        }
        
        public static string strMS6Name {
            get {
                return ResourceManager.GetString("strMS6Name", resourceCulture);
            }
        }
        
        public static string strMS6WizardHeader {
            get {
                return ResourceManager.GetString("strMS6WizardHeader", resourceCulture);
            }
        }
        
        public static string strMS6WizInfo {
            get {
                return ResourceManager.GetString("strMS6WizInfo", resourceCulture);
            }
        }
        
        public static string strMS6WizPstInfo {
            get {
                return ResourceManager.GetString("strMS6WizPstInfo", resourceCulture);
            }
        }
        
        public static string strMS7Description {
            get {
                return ResourceManager.GetString("strMS7Description", resourceCulture);
            }
        }
        
        public static string strMS7LoggerName {
            get {
                return ResourceManager.GetString("strMS7LoggerName", resourceCulture);
            }
        }
        
        public static string strMS7Name {
            get {
                return ResourceManager.GetString("strMS7Name", resourceCulture);
            }
        }
        
        public static string strELRONEXBoxRequired {
            get {
                return ResourceManager.GetString("strELRONEXBoxRequired", resourceCulture);
            }
        }
        
        public static string strELRONEXGeneralError {
            get {
                return ResourceManager.GetString("strELRONEXGeneralError", resourceCulture);
            }
        }
        
        public static string strELRONEXShortCircuitError {
            get {
                return ResourceManager.GetString("strELRONEXShortCircuitError", resourceCulture);
            }
        }
        
        public static string strMsgOverwriteInstruction {
            get {
                return ResourceManager.GetString("strMsgOverwriteInstruction", resourceCulture);
            }
        }
        
        public static string strMsgOverwriteMain {
            get {
                return ResourceManager.GetString("strMsgOverwriteMain", resourceCulture);
            }
        }
        
        public static string strMSI60Name {
            get {
                return ResourceManager.GetString("strMSI60Name", resourceCulture);
            }
        }
        
        public static string strMSI60NoDescription {
            get {
                return ResourceManager.GetString("strMSI60NoDescription", resourceCulture);
            }
        }
        
        public static string strMstDevUnableToCreateDescription {
            get {
                return ResourceManager.GetString("strMstDevUnableToCreateDescription", resourceCulture);
            }
        }
        
        public static string strMstDevUnableToCreateTitle {
            get {
                return ResourceManager.GetString("strMstDevUnableToCreateTitle", resourceCulture);
            }
        }
        
        public static string strMultipleLimitViolationMessage {
            get {
                return ResourceManager.GetString("strMultipleLimitViolationMessage", resourceCulture);
            }
        }
        
        public static string strMultipleLimitViolationTitle {
            get {
                return ResourceManager.GetString("strMultipleLimitViolationTitle", resourceCulture);
            }
        }
        
        public static string strMultipleLimitViolationValueToSet {
            get {
                return ResourceManager.GetString("strMultipleLimitViolationValueToSet", resourceCulture);
            }
        }
        
        public static string strMultiplexerValue {
            get {
                return ResourceManager.GetString("strMultiplexerValue", resourceCulture);
            }
        }
        
        public static string strMultiPointAdjXAxisUnit {
            get {
                return ResourceManager.GetString("strMultiPointAdjXAxisUnit", resourceCulture);
            }
        }
        
        public static string strMultiRedo {
            get {
                return ResourceManager.GetString("strMultiRedo", resourceCulture);
            }
        }
        
        public static string strMultiSelect {
            get {
                return ResourceManager.GetString("strMultiSelect", resourceCulture);
            }
        }
        
        public static string strMultiUndo {
            get {
                return ResourceManager.GetString("strMultiUndo", resourceCulture);
            }
        }
        
        public static string strMuVBitLED {
            get {
                return ResourceManager.GetString("strMuVBitLED", resourceCulture);
            }
        }
        
        public static string strMuVButton {
            get {
                return ResourceManager.GetString("strMuVButton", resourceCulture);
            }
        }
        
        public static string strMuVCircularGauge {
            get {
                return ResourceManager.GetString("strMuVCircularGauge", resourceCulture);
            }
        }
        
        public static string strMuVContainer {
            get {
                return ResourceManager.GetString("strMuVContainer", resourceCulture);
            }
        }
        
        public static string strMuVHorzGauge {
            get {
                return ResourceManager.GetString("strMuVHorzGauge", resourceCulture);
            }
        }
        
        public static string strMuVImage {
            get {
                return ResourceManager.GetString("strMuVImage", resourceCulture);
            }
        }
        
        public static string strMuVKnob {
            get {
                return ResourceManager.GetString("strMuVKnob", resourceCulture);
            }
        }
        
        public static string strMuVMeasLabel {
            get {
                return ResourceManager.GetString("strMuVMeasLabel", resourceCulture);
            }
        }
        
        public static string strMuVMeasList {
            get {
                return ResourceManager.GetString("strMuVMeasList", resourceCulture);
            }
        }
        
        public static string strMuVNumGauge {
            get {
                return ResourceManager.GetString("strMuVNumGauge", resourceCulture);
            }
        }
        
        public static string strMuvOsci {
            get {
                return ResourceManager.GetString("strMuvOsci", resourceCulture);
            }
        }
        
        public static string strMuVSimpleText {
            get {
                return ResourceManager.GetString("strMuVSimpleText", resourceCulture);
            }
        }
        
        public static string strMuVString {
            get {
                return ResourceManager.GetString("strMuVString", resourceCulture);
            }
        }
        
        public static string strMuVTempGauge {
            get {
                return ResourceManager.GetString("strMuVTempGauge", resourceCulture);
            }
        }
        
        public static string strMuVValue {
            get {
                return ResourceManager.GetString("strMuVValue", resourceCulture);
            }
        }
        
        public static string strMuVVertGauge {
            get {
                return ResourceManager.GetString("strMuVVertGauge", resourceCulture);
            }
        }
        
        public static string strMuxLimits {
            get {
                return ResourceManager.GetString("strMuxLimits", resourceCulture);
            }
        }
        
        public static string strName {
            get {
                return ResourceManager.GetString("strName", resourceCulture);
            }
        }
        
        public static string strNameEmpty {
            get {
                return ResourceManager.GetString("strNameEmpty", resourceCulture);
            }
        }
        
        public static string strNameHash {
            get {
                return ResourceManager.GetString("strNameHash", resourceCulture);
            }
        }
        
        public static string strNameNoId {
            get {
                return ResourceManager.GetString("strNameNoId", resourceCulture);
            }
        }
        
        public static string strNameNotUnique {
            get {
                return ResourceManager.GetString("strNameNotUnique", resourceCulture);
            }
        }
        
        public static string strNameRes {
            get {
                return ResourceManager.GetString("strNameRes", resourceCulture);
            }
        }
        
        public static string strNCIgnorePermHint {
            get {
                return ResourceManager.GetString("strNCIgnorePermHint", resourceCulture);
            }
        }
        
        public static string strNCIgnoreTempHint {
            get {
                return ResourceManager.GetString("strNCIgnoreTempHint", resourceCulture);
            }
        }
        
        public static string strNewGroup {
            get {
                return ResourceManager.GetString("strNewGroup", resourceCulture);
            }
        }
        
        public static string strNewMacroName {
            get {
                return ResourceManager.GetString("strNewMacroName", resourceCulture);
            }
        }
        
        public static string strNewMeasFolderName {
            get {
                return ResourceManager.GetString("strNewMeasFolderName", resourceCulture);
            }
        }
        
        public static string strNewMeasSheetName {
            get {
                return ResourceManager.GetString("strNewMeasSheetName", resourceCulture);
            }
        }
        
        public static string strNewPLGroupAdjustmentGroupName {
            get {
                return ResourceManager.GetString("strNewPLGroupAdjustmentGroupName", resourceCulture);
            }
        }
        
        public static string strNewProject {
            get {
                return ResourceManager.GetString("strNewProject", resourceCulture);
            }
        }
        
        public static string strNewRecChn {
            get {
                return ResourceManager.GetString("strNewRecChn", resourceCulture);
            }
        }
        
        public static string strNewRecChnD {
            get {
                return ResourceManager.GetString("strNewRecChnD", resourceCulture);
            }
        }
        
        public static string strNewRecChnDC40 {
            get {
                return ResourceManager.GetString("strNewRecChnDC40", resourceCulture);
            }
        }
        
        public static string strNewRecChns {
            get {
                return ResourceManager.GetString("strNewRecChns", resourceCulture);
            }
        }
        
        public static string strNewRecording {
            get {
                return ResourceManager.GetString("strNewRecording", resourceCulture);
            }
        }
        
        public static string strNewTeleChn {
            get {
                return ResourceManager.GetString("strNewTeleChn", resourceCulture);
            }
        }
        
        public static string strNewTeleChnD {
            get {
                return ResourceManager.GetString("strNewTeleChnD", resourceCulture);
            }
        }
        
        public static string strNewTeleChns {
            get {
                return ResourceManager.GetString("strNewTeleChns", resourceCulture);
            }
        }
        
        public static string strNext {
            get {
                return ResourceManager.GetString("strNext", resourceCulture);
            }
        }
        
        public static string strNo {
            get {
                return ResourceManager.GetString("strNo", resourceCulture);
            }
        }
        
        public static string strNoApplicableDiscoverLocationIsAvailable {
            get {
                return ResourceManager.GetString("strNoApplicableDiscoverLocationIsAvailable", resourceCulture);
            }
        }
        
        public static string strNoBitDescription {
            get {
                return ResourceManager.GetString("strNoBitDescription", resourceCulture);
            }
        }
        
        public static string strNoCalibrationDataAvailable {
            get {
                return ResourceManager.GetString("strNoCalibrationDataAvailable", resourceCulture);
            }
        }
        
        public static string strNoChangesAreDone {
            get {
                return ResourceManager.GetString("strNoChangesAreDone", resourceCulture);
            }
        }
        
        public static string strNoChannelSourceConfigured {
            get {
                return ResourceManager.GetString("strNoChannelSourceConfigured", resourceCulture);
            }
        }
        
        public static string strNoChannelsParsedFromClipboard {
            get {
                return ResourceManager.GetString("strNoChannelsParsedFromClipboard", resourceCulture);
            }
        }
        
        public static string strNoDataLogger {
            get {
                return ResourceManager.GetString("strNoDataLogger", resourceCulture);
            }
        }
        
        public static string strNoDataLoggerContent {
            get {
                return ResourceManager.GetString("strNoDataLoggerContent", resourceCulture);
            }
        }
        
        public static string strNoDescription {
            get {
                return ResourceManager.GetString("strNoDescription", resourceCulture);
            }
        }
        
        public static string strNoDevDesc {
            get {
                return ResourceManager.GetString("strNoDevDesc", resourceCulture);
            }
        }
        
        public static string strNoErrorLocationInfo {
            get {
                return ResourceManager.GetString("strNoErrorLocationInfo", resourceCulture);
            }
        }
        
        public static string strNoErrorTypeInfo {
            get {
                return ResourceManager.GetString("strNoErrorTypeInfo", resourceCulture);
            }
        }
        
        public static string strNoFaultsAvail {
            get {
                return ResourceManager.GetString("strNoFaultsAvail", resourceCulture);
            }
        }
        
        public static string strNoFeatInfo {
            get {
                return ResourceManager.GetString("strNoFeatInfo", resourceCulture);
            }
        }
        
        public static string strNoFunctionFilter {
            get {
                return ResourceManager.GetString("strNoFunctionFilter", resourceCulture);
            }
        }
        
        public static string strNoInputSelected {
            get {
                return ResourceManager.GetString("strNoInputSelected", resourceCulture);
            }
        }
        
        public static string strNoLink {
            get {
                return ResourceManager.GetString("strNoLink", resourceCulture);
            }
        }
        
        public static string strNoLinkedChannelTitle {
            get {
                return ResourceManager.GetString("strNoLinkedChannelTitle", resourceCulture);
            }
        }
        
        public static string strNoMatchingParameterFileFound {
            get {
                return ResourceManager.GetString("strNoMatchingParameterFileFound", resourceCulture);
            }
        }
        
        public static string strNoMeasElementsDefined {
            get {
                return ResourceManager.GetString("strNoMeasElementsDefined", resourceCulture);
            }
        }
        
        public static string strNoMeasuringMediaDefined {
            get {
                return ResourceManager.GetString("strNoMeasuringMediaDefined", resourceCulture);
            }
        }
        
        public static string strNoMoreMeasRateResources {
            get {
                return ResourceManager.GetString("strNoMoreMeasRateResources", resourceCulture);
            }
        }
        
        public static string strNone {
            get {
                return ResourceManager.GetString("strNone", resourceCulture);
            }
        }
        
        public static string strNoParent {
            get {
                return ResourceManager.GetString("strNoParent", resourceCulture);
            }
        }
        
        public static string strNoPreviewAvailable {
            get {
                return ResourceManager.GetString("strNoPreviewAvailable", resourceCulture);
            }
        }
        
        public static string strNoSAKSpecified {
            get {
                return ResourceManager.GetString("strNoSAKSpecified", resourceCulture);
            }
        }
        
        public static string strNotAllowed {
            get {
                return ResourceManager.GetString("strNotAllowed", resourceCulture);
            }
        }
        
        public static string strNoTeleChns {
            get {
                return ResourceManager.GetString("strNoTeleChns", resourceCulture);
            }
        }
        
        public static string strNotEnoughAvailableSpaceToCreateAllDisplayElements {
            get {
                return ResourceManager.GetString("strNotEnoughAvailableSpaceToCreateAllDisplayElements", resourceCulture);
            }
        }
        
        public static string strNothingToImportParameterFile {
            get {
                return ResourceManager.GetString("strNothingToImportParameterFile", resourceCulture);
            }
        }
        
        public static string strNoTitleName {
            get {
                return ResourceManager.GetString("strNoTitleName", resourceCulture);
            }
        }
        
        public static string strNotLinked {
            get {
                return ResourceManager.GetString("strNotLinked", resourceCulture);
            }
        }
        
        public static string strNoTrack {
            get {
                return ResourceManager.GetString("strNoTrack", resourceCulture);
            }
        }
        
        public static string strNotSet {
            get {
                return ResourceManager.GetString("strNotSet", resourceCulture);
            }
        }
        
        public static string strNotSupportedDevDescPart {
            get {
                return ResourceManager.GetString("strNotSupportedDevDescPart", resourceCulture);
            }
        }
        
        public static string strNotSupportLaptriggerDescription {
            get {
                return ResourceManager.GetString("strNotSupportLaptriggerDescription", resourceCulture);
            }
        }
        
        public static string strNotSupportLaptriggerTitle {
            get {
                return ResourceManager.GetString("strNotSupportLaptriggerTitle", resourceCulture);
            }
        }
        
        public static string strNoXcpConnectionEsablished {
            get {
                return ResourceManager.GetString("strNoXcpConnectionEsablished", resourceCulture);
            }
        }
        
        public static string strNumericGaugeDesc {
            get {
                return ResourceManager.GetString("strNumericGaugeDesc", resourceCulture);
            }
        }
        
        public static string strObjectInvisibleNotDisplay {
            get {
                return ResourceManager.GetString("strObjectInvisibleNotDisplay", resourceCulture);
            }
        }
        
        public static string strOff {
            get {
                return ResourceManager.GetString("strOff", resourceCulture);
            }
        }
        
        public static string strOffline {
            get {
                return ResourceManager.GetString("strOffline", resourceCulture);
            }
        }
        
        public static string strOk {
            get {
                return ResourceManager.GetString("strOk", resourceCulture);
            }
        }
        
        public static string strOnline {
            get {
                return ResourceManager.GetString("strOnline", resourceCulture);
            }
        }
        
        public static string strOpen {
            get {
                return ResourceManager.GetString("strOpen", resourceCulture);
            }
        }
        
        public static string strOpenFaultMem {
            get {
                return ResourceManager.GetString("strOpenFaultMem", resourceCulture);
            }
        }
        
        public static string strOpenImageFileFailedMain {
            get {
                return ResourceManager.GetString("strOpenImageFileFailedMain", resourceCulture);
            }
        }
        
        public static string strOpeningProject {
            get {
                return ResourceManager.GetString("strOpeningProject", resourceCulture);
            }
        }
        
        public static string strOpenProject {
            get {
                return ResourceManager.GetString("strOpenProject", resourceCulture);
            }
        }
        
        public static string strOpenSourceLicense {
            get {
                return ResourceManager.GetString("strOpenSourceLicense", resourceCulture);
            }
        }
        
        public static string strOpenSourceLinkLGPL {
            get {
                return ResourceManager.GetString("strOpenSourceLinkLGPL", resourceCulture);
            }
        }
        
        public static string strOpenSourceLinkMSPL {
            get {
                return ResourceManager.GetString("strOpenSourceLinkMSPL", resourceCulture);
            }
        }
        
        public static string strOperandTypesDiffer {
            get {
                return ResourceManager.GetString("strOperandTypesDiffer", resourceCulture);
            }
        }
        
        public static string strOptCellsHeight {
            get {
                return ResourceManager.GetString("strOptCellsHeight", resourceCulture);
            }
        }
        
        public static string strOptCellsWidth {
            get {
                return ResourceManager.GetString("strOptCellsWidth", resourceCulture);
            }
        }
        
        public static string strOptColCount {
            get {
                return ResourceManager.GetString("strOptColCount", resourceCulture);
            }
        }
        
        public static string strOptCreationOnDownload {
            get {
                return ResourceManager.GetString("strOptCreationOnDownload", resourceCulture);
            }
        }
        
        public static string strOptFooter {
            get {
                return ResourceManager.GetString("strOptFooter", resourceCulture);
            }
        }
        
        public static string strOptIncludeFiltered {
            get {
                return ResourceManager.GetString("strOptIncludeFiltered", resourceCulture);
            }
        }
        
        public static string strOptLabelWidthDesc {
            get {
                return ResourceManager.GetString("strOptLabelWidthDesc", resourceCulture);
            }
        }
        
        public static string strOptMeasFolderName {
            get {
                return ResourceManager.GetString("strOptMeasFolderName", resourceCulture);
            }
        }
        
        public static string strOptROCharacteristic {
            get {
                return ResourceManager.GetString("strOptROCharacteristic", resourceCulture);
            }
        }
        
        public static string strOptUnitWidthDesc {
            get {
                return ResourceManager.GetString("strOptUnitWidthDesc", resourceCulture);
            }
        }
        
        public static string strOsciDesc {
            get {
                return ResourceManager.GetString("strOsciDesc", resourceCulture);
            }
        }
        
        public static string strOutingCounterResetFailed {
            get {
                return ResourceManager.GetString("strOutingCounterResetFailed", resourceCulture);
            }
        }
        
        public static string strOutingCtrDesc {
            get {
                return ResourceManager.GetString("strOutingCtrDesc", resourceCulture);
            }
        }
        
        public static string strOutputValueInvalid {
            get {
                return ResourceManager.GetString("strOutputValueInvalid", resourceCulture);
            }
        }
        
        public static string strOverall {
            get {
                return ResourceManager.GetString("strOverall", resourceCulture);
            }
        }
        
        public static string strOverwriteDataContent {
            get {
                return ResourceManager.GetString("strOverwriteDataContent", resourceCulture);
            }
        }
        
        public static string strOverwriteDataContentSystemLoggerContent {
            get {
                return ResourceManager.GetString("strOverwriteDataContentSystemLoggerContent", resourceCulture);
            }
        }
        
        public static string strOverwriteDataMainInstruction {
            get {
                return ResourceManager.GetString("strOverwriteDataMainInstruction", resourceCulture);
            }
        }
        
        public static string strOverwriteDataSystemLoggerMainInstruction {
            get {
                return ResourceManager.GetString("strOverwriteDataSystemLoggerMainInstruction", resourceCulture);
            }
        }
        
        public static string strOverwritePsvRulesToolTip {
            get {
                return ResourceManager.GetString("strOverwritePsvRulesToolTip", resourceCulture);
            }
        }
        
        public static string strPage {
            get {
                return ResourceManager.GetString("strPage", resourceCulture);
            }
        }
        
        public static string strPageCopy {
            get {
                return ResourceManager.GetString("strPageCopy", resourceCulture);
            }
        }
        
        public static string strPageNumberChanged {
            get {
                return ResourceManager.GetString("strPageNumberChanged", resourceCulture);
            }
        }
        
        public static string strPageSetAddedNewPageSet {
            get {
                return ResourceManager.GetString("strPageSetAddedNewPageSet", resourceCulture);
            }
        }
        
        public static string strPageSetAddNewPageSetDescription {
            get {
                return ResourceManager.GetString("strPageSetAddNewPageSetDescription", resourceCulture);
            }
        }
        
        public static string strPageSetAddNewPageSetTitle {
            get {
                return ResourceManager.GetString("strPageSetAddNewPageSetTitle", resourceCulture);
            }
        }
        
        public static string strPageSetEditedPageSet {
            get {
                return ResourceManager.GetString("strPageSetEditedPageSet", resourceCulture);
            }
        }
        
        public static string strPageSetEditPageSetDescription {
            get {
                return ResourceManager.GetString("strPageSetEditPageSetDescription", resourceCulture);
            }
        }
        
        public static string strPageSetEditPageSetTitle {
            get {
                return ResourceManager.GetString("strPageSetEditPageSetTitle", resourceCulture);
            }
        }
        
        public static string strPageSetName {
            get {
                return ResourceManager.GetString("strPageSetName", resourceCulture);
            }
        }
        
        public static string strParameter {
            get {
                return ResourceManager.GetString("strParameter", resourceCulture);
            }
        }
        
        public static string strParameterFile {
            get {
                return ResourceManager.GetString("strParameterFile", resourceCulture);
            }
        }
        
        public static string strParameterFileNotFound {
            get {
                return ResourceManager.GetString("strParameterFileNotFound", resourceCulture);
            }
        }
        
        public static string strParDcmPlsFileFilter {
            get {
                return ResourceManager.GetString("strParDcmPlsFileFilter", resourceCulture);
            }
        }
        
        public static string strParFileDefinitionHeader {
            get {
                return ResourceManager.GetString("strParFileDefinitionHeader", resourceCulture);
            }
        }
        
        public static string strParFileDefinitionLoad {
            get {
                return ResourceManager.GetString("strParFileDefinitionLoad", resourceCulture);
            }
        }
        
        public static string strParFileDefSelect {
            get {
                return ResourceManager.GetString("strParFileDefSelect", resourceCulture);
            }
        }
        
        public static string strParFileDefText {
            get {
                return ResourceManager.GetString("strParFileDefText", resourceCulture);
            }
        }
        
        public static string strParFileImportContent {
            get {
                return ResourceManager.GetString("strParFileImportContent", resourceCulture);
            }
        }
        
        public static string strParFileImportMain {
            get {
                return ResourceManager.GetString("strParFileImportMain", resourceCulture);
            }
        }
        
        public static string strParMsgErrorHdrCaption {
            get {
                return ResourceManager.GetString("strParMsgErrorHdrCaption", resourceCulture);
            }
        }
        
        public static string strParMsgErrorHdrText {
            get {
                return ResourceManager.GetString("strParMsgErrorHdrText", resourceCulture);
            }
        }
        
        public static string strParserErrorInFile {
            get {
                return ResourceManager.GetString("strParserErrorInFile", resourceCulture);
            }
        }
        
        public static string strPartitionChangedMsg {
            get {
                return ResourceManager.GetString("strPartitionChangedMsg", resourceCulture);
            }
        }
        
        public static string strPartitionDlgTtitle {
            get {
                return ResourceManager.GetString("strPartitionDlgTtitle", resourceCulture);
            }
        }
        
        public static string strPastedChannelsFromExcel {
            get {
                return ResourceManager.GetString("strPastedChannelsFromExcel", resourceCulture);
            }
        }
        
        public static string strPasteDefMsg {
            get {
                return ResourceManager.GetString("strPasteDefMsg", resourceCulture);
            }
        }
        
        public static string strPasteElementsDesc {
            get {
                return ResourceManager.GetString("strPasteElementsDesc", resourceCulture);
            }
        }
        
        public static string strPasteFromExcelPretriggerAlreadySet {
            get {
                return ResourceManager.GetString("strPasteFromExcelPretriggerAlreadySet", resourceCulture);
            }
        }
        
        public static string strPasteFromExcelPretriggerMaxViolated {
            get {
                return ResourceManager.GetString("strPasteFromExcelPretriggerMaxViolated", resourceCulture);
            }
        }
        
        public static string strPasteLogChns {
            get {
                return ResourceManager.GetString("strPasteLogChns", resourceCulture);
            }
        }
        
        public static string strPasteLogChnsHdr {
            get {
                return ResourceManager.GetString("strPasteLogChnsHdr", resourceCulture);
            }
        }
        
        public static string strPasteRecGroup {
            get {
                return ResourceManager.GetString("strPasteRecGroup", resourceCulture);
            }
        }
        
        public static string strPasteWarningDesc {
            get {
                return ResourceManager.GetString("strPasteWarningDesc", resourceCulture);
            }
        }
        
        public static string strPasteWarningMain {
            get {
                return ResourceManager.GetString("strPasteWarningMain", resourceCulture);
            }
        }
        
        public static string strPasteWarningTitle {
            get {
                return ResourceManager.GetString("strPasteWarningTitle", resourceCulture);
            }
        }
        
        public static string strPatchCheckboxTooltip {
            get {
                return ResourceManager.GetString("strPatchCheckboxTooltip", resourceCulture);
            }
        }
        
        public static string strPatReset {
            get {
                return ResourceManager.GetString("strPatReset", resourceCulture);
            }
        }
        
        public static string strPBX190 {
            get {
                return ResourceManager.GetString("strPBX190", resourceCulture);
            }
        }
        
        public static string strPBX190Name {
            get {
                return ResourceManager.GetString("strPBX190Name", resourceCulture);
            }
        }
        
        public static string strPBX90Name {
            get {
                return ResourceManager.GetString("strPBX90Name", resourceCulture);
            }
        }
        
        public static string strPBX90OEM {
            get {
                return ResourceManager.GetString("strPBX90OEM", resourceCulture);
            }
        }
        
        public static string strPbxDebugMsg {
            get {
                return ResourceManager.GetString("strPbxDebugMsg", resourceCulture);
            }
        }
        
        public static string strPbxDebugSolution {
            get {
                return ResourceManager.GetString("strPbxDebugSolution", resourceCulture);
            }
        }
        
        public static string strPbxManagerName {
            get {
                return ResourceManager.GetString("strPbxManagerName", resourceCulture);
            }
        }
        
        public static string strPBXSuite {
            get {
                return ResourceManager.GetString("strPBXSuite", resourceCulture);
            }
        }
        
        public static string strPBXSuitePST {
            get {
                return ResourceManager.GetString("strPBXSuitePST", resourceCulture);
            }
        }
        
        public static string strPDBDescription {
            get {
                return ResourceManager.GetString("strPDBDescription", resourceCulture);
            }
        }
        
        public static string strPDBName {
            get {
                return ResourceManager.GetString("strPDBName", resourceCulture);
            }
        }
        
        public static string strPeakEvent {
            get {
                return ResourceManager.GetString("strPeakEvent", resourceCulture);
            }
        }
        
        public static string strPeakInit {
            get {
                return ResourceManager.GetString("strPeakInit", resourceCulture);
            }
        }
        
        public static string strPeakInitFD {
            get {
                return ResourceManager.GetString("strPeakInitFD", resourceCulture);
            }
        }
        
        public static string strPeakSetVal {
            get {
                return ResourceManager.GetString("strPeakSetVal", resourceCulture);
            }
        }
        
        public static string strPercentDone {
            get {
                return ResourceManager.GetString("strPercentDone", resourceCulture);
            }
        }
        
        public static string strPictureElementName {
            get {
                return ResourceManager.GetString("strPictureElementName", resourceCulture);
            }
        }
        
        public static string strPidExists {
            get {
                return ResourceManager.GetString("strPidExists", resourceCulture);
            }
        }
        
        public static string strPinConfigProtected {
            get {
                return ResourceManager.GetString("strPinConfigProtected", resourceCulture);
            }
        }
        
        public static string strPinSettingsMayChangeByIxdalinSensor {
            get {
                return ResourceManager.GetString("strPinSettingsMayChangeByIxdalinSensor", resourceCulture);
            }
        }
        
        public static string strPinSettingsMayChangeByCustomSensor {
            get {
                return ResourceManager.GetString("strPinSettingsMayChangeByCustomSensor", resourceCulture);
            }
        }
        
        public static string strPinSettingsMayChangFooter {
            get {
                return ResourceManager.GetString("strPinSettingsMayChangFooter", resourceCulture);
            }
        }
        
        public static string strPlatformMaxCountOfMeasurementSourcesExceeded {
            get {
                return ResourceManager.GetString("strPlatformMaxCountOfMeasurementSourcesExceeded", resourceCulture);
            }
        }
        
        public static string strPlatformMaxCountOfMeasurementSourcesExceededByOne {
            get {
                return ResourceManager.GetString("strPlatformMaxCountOfMeasurementSourcesExceededByOne", resourceCulture);
            }
        }
        
        public static string strPlatformMeasurementSource {
            get {
                return ResourceManager.GetString("strPlatformMeasurementSource", resourceCulture);
            }
        }
        
        public static string strPLDataSetUnsupportedTitle {
            get {
                return ResourceManager.GetString("strPLDataSetUnsupportedTitle", resourceCulture);
            }
        }
        
        public static string strPLDataSetUnsupportedMain {
            get {
                return ResourceManager.GetString("strPLDataSetUnsupportedMain", resourceCulture);
            }
        }
        
        public static string strPleaseEnterConditionName {
            get {
                return ResourceManager.GetString("strPleaseEnterConditionName", resourceCulture);
            }
        }
        
        public static string strPleaseEnterFormula {
            get {
                return ResourceManager.GetString("strPleaseEnterFormula", resourceCulture);
            }
        }
        
        public static string strPleaseEnterMathSourceName {
            get {
                return ResourceManager.GetString("strPleaseEnterMathSourceName", resourceCulture);
            }
        }
        
        public static string strPleaseEnterReset {
            get {
                return ResourceManager.GetString("strPleaseEnterReset", resourceCulture);
            }
        }
        
        public static string strPleaseEnterValidReset {
            get {
                return ResourceManager.GetString("strPleaseEnterValidReset", resourceCulture);
            }
        }
        
        public static string strPleaseSelectProgramArchive {
            get {
                return ResourceManager.GetString("strPleaseSelectProgramArchive", resourceCulture);
            }
        }
        
        public static string strPleaseSelectRequiredFile {
            get {
                return ResourceManager.GetString("strPleaseSelectRequiredFile", resourceCulture);
            }
        }
        
        public static string strPlsSelectInputChannel {
            get {
                return ResourceManager.GetString("strPlsSelectInputChannel", resourceCulture);
            }
        }
        
        public static string strPollingInfo {
            get {
                return ResourceManager.GetString("strPollingInfo", resourceCulture);
            }
        }
        
        public static string strPowerSupply {
            get {
                return ResourceManager.GetString("strPowerSupply", resourceCulture);
            }
        }
        
        public static string strPowerSupplyDesc {
            get {
                return ResourceManager.GetString("strPowerSupplyDesc", resourceCulture);
            }
        }
        
        public static string strPPPErrDecrypt {
            get {
                return ResourceManager.GetString("strPPPErrDecrypt", resourceCulture);
            }
        }
        
        public static string strPPPErrImpl {
            get {
                return ResourceManager.GetString("strPPPErrImpl", resourceCulture);
            }
        }
        
        public static string strPPPErrInst {
            get {
                return ResourceManager.GetString("strPPPErrInst", resourceCulture);
            }
        }
        
        public static string strPPPErrSupport {
            get {
                return ResourceManager.GetString("strPPPErrSupport", resourceCulture);
            }
        }
        
        public static string strPPPInvalid {
            get {
                return ResourceManager.GetString("strPPPInvalid", resourceCulture);
            }
        }
        
        public static string strPPPLoadErr {
            get {
                return ResourceManager.GetString("strPPPLoadErr", resourceCulture);
            }
        }
        
        public static string strPrediectedLapSegmentConfigContainsZeroValues {
            get {
                return ResourceManager.GetString("strPrediectedLapSegmentConfigContainsZeroValues", resourceCulture);
            }
        }
        
        public static string strPreparingDownload {
            get {
                return ResourceManager.GetString("strPreparingDownload", resourceCulture);
            }
        }
        
        public static string strPreserveLocalDataset {
            get {
                return ResourceManager.GetString("strPreserveLocalDataset", resourceCulture);
            }
        }
    }
}
