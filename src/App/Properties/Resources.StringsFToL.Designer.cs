namespace App.Properties {
    public partial class Resources {
        
        public static string strFuncDescriptionAtan {
            get {
                return ResourceManager.GetString("strFuncDescriptionAtan", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionBitmask {
            get {
                return ResourceManager.GetString("strFuncDescriptionBitmask", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionBrakeBalance {
            get {
                return ResourceManager.GetString("strFuncDescriptionBrakeBalance", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionCos {
            get {
                return ResourceManager.GetString("strFuncDescriptionCos", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionCounter {
            get {
                return ResourceManager.GetString("strFuncDescriptionCounter", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionDer {
            get {
                return ResourceManager.GetString("strFuncDescriptionDer", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionDt {
            get {
                return ResourceManager.GetString("strFuncDescriptionDt", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionEdge {
            get {
                return ResourceManager.GetString("strFuncDescriptionEdge", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionGrad {
            get {
                return ResourceManager.GetString("strFuncDescriptionGrad", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionIn {
            get {
                return ResourceManager.GetString("strFuncDescriptionIn", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionIntg {
            get {
                return ResourceManager.GetString("strFuncDescriptionIntg", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionLatch {
            get {
                return ResourceManager.GetString("strFuncDescriptionLatch", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionLog10 {
            get {
                return ResourceManager.GetString("strFuncDescriptionLog10", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionLowpass {
            get {
                return ResourceManager.GetString("strFuncDescriptionLowpass", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionMax {
            get {
                return ResourceManager.GetString("strFuncDescriptionMax", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionMin {
            get {
                return ResourceManager.GetString("strFuncDescriptionMin", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionOld {
            get {
                return ResourceManager.GetString("strFuncDescriptionOld", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionPow {
            get {
                return ResourceManager.GetString("strFuncDescriptionPow", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionSin {
            get {
                return ResourceManager.GetString("strFuncDescriptionSin", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionSqrt {
            get {
                return ResourceManager.GetString("strFuncDescriptionSqrt", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionTan {
            get {
                return ResourceManager.GetString("strFuncDescriptionTan", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionTimer {
            get {
                return ResourceManager.GetString("strFuncDescriptionTimer", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionToggle {
            get {
                return ResourceManager.GetString("strFuncDescriptionToggle", resourceCulture);
            }
        }
        
        public static string strGearLookup {
            get {
                return ResourceManager.GetString("strGearLookup", resourceCulture);
            }
        }
        
        public static string strGearLookupDesc {
            get {
                return ResourceManager.GetString("strGearLookupDesc", resourceCulture);
            }
        }
        
        public static string strGetCfg {
            get {
                return ResourceManager.GetString("strGetCfg", resourceCulture);
            }
        }
        
        public static string strGetCfgDesc {
            get {
                return ResourceManager.GetString("strGetCfgDesc", resourceCulture);
            }
        }
        
        public static string strGetCfgOlder {
            get {
                return ResourceManager.GetString("strGetCfgOlder", resourceCulture);
            }
        }
        
        public static string strGetCfgOlderDesc {
            get {
                return ResourceManager.GetString("strGetCfgOlderDesc", resourceCulture);
            }
        }
        
        public static string strGetCfgYellow {
            get {
                return ResourceManager.GetString("strGetCfgYellow", resourceCulture);
            }
        }
        
        public static string strGPSDesc {
            get {
                return ResourceManager.GetString("strGPSDesc", resourceCulture);
            }
        }
        
        public static string strGpsLaptriggerPin {
            get {
                return ResourceManager.GetString("strGpsLaptriggerPin", resourceCulture);
            }
        }
        
        public static string strGPSTrigger {
            get {
                return ResourceManager.GetString("strGPSTrigger", resourceCulture);
            }
        }
        
        public static string strGPSTriggerMissingInputLat {
            get {
                return ResourceManager.GetString("strGPSTriggerMissingInputLat", resourceCulture);
            }
        }
        
        public static string strGPSTriggerMissingInputLong {
            get {
                return ResourceManager.GetString("strGPSTriggerMissingInputLong", resourceCulture);
            }
        }
        
        public static string strGPSTriggerPositionMacro {
            get {
                return ResourceManager.GetString("strGPSTriggerPositionMacro", resourceCulture);
            }
        }
        
        public static string strGPSTriggerPositionMacroChn {
            get {
                return ResourceManager.GetString("strGPSTriggerPositionMacroChn", resourceCulture);
            }
        }
        
        public static string strGpsTriggerWizard {
            get {
                return ResourceManager.GetString("strGpsTriggerWizard", resourceCulture);
            }
        }
        
        public static string strGrid {
            get {
                return ResourceManager.GetString("strGrid", resourceCulture);
            }
        }
        
        public static string strGroup {
            get {
                return ResourceManager.GetString("strGroup", resourceCulture);
            }
        }
        
        public static string strGroupAdjustmentAddInformation {
            get {
                return ResourceManager.GetString("strGroupAdjustmentAddInformation", resourceCulture);
            }
        }
        
        public static string strGroupAdjustmentContainer {
            get {
                return ResourceManager.GetString("strGroupAdjustmentContainer", resourceCulture);
            }
        }
        
        public static string strGroupAdjustmentTitle {
            get {
                return ResourceManager.GetString("strGroupAdjustmentTitle", resourceCulture);
            }
        }
        
        public static string strGUIResourcesExhausted {
            get {
                return ResourceManager.GetString("strGUIResourcesExhausted", resourceCulture);
            }
        }
        
        public static string StrHardLimitViolation {
            get {
                return ResourceManager.GetString("StrHardLimitViolation", resourceCulture);
            }
        }
        
        public static string StrHardLimitViolationMessage {
            get {
                return ResourceManager.GetString("StrHardLimitViolationMessage", resourceCulture);
            }
        }
        
        public static string strHdrTriggerChannel {
            get {
                return ResourceManager.GetString("strHdrTriggerChannel", resourceCulture);
            }
        }
        
        public static string strHelp {
            get {
                return ResourceManager.GetString("strHelp", resourceCulture);
            }
        }
        
        public static string strHideDetails {
            get {
                return ResourceManager.GetString("strHideDetails", resourceCulture);
            }
        }
        
        public static string strHorzBarGraphDesc {
            get {
                return ResourceManager.GetString("strHorzBarGraphDesc", resourceCulture);
            }
        }
        
        public static string strHSLRateDesc {
            get {
                return ResourceManager.GetString("strHSLRateDesc", resourceCulture);
            }
        }
        
        public static string strHSLStats {
            get {
                return ResourceManager.GetString("strHSLStats", resourceCulture);
            }
        }
        
        public static string strHTMLCellTop18 {
            get {
                return ResourceManager.GetString("strHTMLCellTop18", resourceCulture);
            }
        }
        
        public static string strHTMLCloseTable {
            get {
                return ResourceManager.GetString("strHTMLCloseTable", resourceCulture);
            }
        }
        
        public static string strHTMLCloseTableRow {
            get {
                return ResourceManager.GetString("strHTMLCloseTableRow", resourceCulture);
            }
        }
        
        public static string strHTMLColorEntry {
            get {
                return ResourceManager.GetString("strHTMLColorEntry", resourceCulture);
            }
        }
        
        public static string strHTMLColorFormat {
            get {
                return ResourceManager.GetString("strHTMLColorFormat", resourceCulture);
            }
        }
        
        public static string strHTMLImageTable {
            get {
                return ResourceManager.GetString("strHTMLImageTable", resourceCulture);
            }
        }
        
        public static string strHTMLOpenTableRow {
            get {
                return ResourceManager.GetString("strHTMLOpenTableRow", resourceCulture);
            }
        }
        
        public static string strHtmlPrintBallotBox {
            get {
                return ResourceManager.GetString("strHtmlPrintBallotBox", resourceCulture);
            }
        }
        
        public static string strHtmlPrintBallotBoxWithCheck {
            get {
                return ResourceManager.GetString("strHtmlPrintBallotBoxWithCheck", resourceCulture);
            }
        }
        
        public static string strHtmlPrintDivisionEnd {
            get {
                return ResourceManager.GetString("strHtmlPrintDivisionEnd", resourceCulture);
            }
        }
        
        public static string strHtmlPrintDivisionStart {
            get {
                return ResourceManager.GetString("strHtmlPrintDivisionStart", resourceCulture);
            }
        }
        
        public static string strHtmlPrintParagraphEnd {
            get {
                return ResourceManager.GetString("strHtmlPrintParagraphEnd", resourceCulture);
            }
        }
        
        public static string strHtmlPrintParagraphStart {
            get {
                return ResourceManager.GetString("strHtmlPrintParagraphStart", resourceCulture);
            }
        }
        
        public static string strHTMLTableRowFormatted {
            get {
                return ResourceManager.GetString("strHTMLTableRowFormatted", resourceCulture);
            }
        }
        
        public static string strHTMLTableRowRightAlignFormatted {
            get {
                return ResourceManager.GetString("strHTMLTableRowRightAlignFormatted", resourceCulture);
            }
        }
        
        public static string strHTMLTableStart {
            get {
                return ResourceManager.GetString("strHTMLTableStart", resourceCulture);
            }
        }
        
        public static string strHysteresisSource {
            get {
                return ResourceManager.GetString("strHysteresisSource", resourceCulture);
            }
        }
        
        public static string strHysteresisSourceDesc {
            get {
                return ResourceManager.GetString("strHysteresisSourceDesc", resourceCulture);
            }
        }
        
        public static string strId {
            get {
                return ResourceManager.GetString("strId", resourceCulture);
            }
        }
        
        public static string strIgnoredHeaderColumnText {
            get {
                return ResourceManager.GetString("strIgnoredHeaderColumnText", resourceCulture);
            }
        }
        
        public static string strImageDesc {
            get {
                return ResourceManager.GetString("strImageDesc", resourceCulture);
            }
        }
        
        public static string strImageFileFilter {
            get {
                return ResourceManager.GetString("strImageFileFilter", resourceCulture);
            }
        }
        
        public static string strImport {
            get {
                return ResourceManager.GetString("strImport", resourceCulture);
            }
        }
        
        public static string strImport_from_csv_file {
            get {
                return ResourceManager.GetString("strImport_from_csv_file", resourceCulture);
            }
        }
        
        public static string strImportAlreadyImported {
            get {
                return ResourceManager.GetString("strImportAlreadyImported", resourceCulture);
            }
        }
        
        public static string strImportAmbigousDesc {
            get {
                return ResourceManager.GetString("strImportAmbigousDesc", resourceCulture);
            }
        }
        
        public static string strImportAxis {
            get {
                return ResourceManager.GetString("strImportAxis", resourceCulture);
            }
        }
        
        public static string strImportBullet {
            get {
                return ResourceManager.GetString("strImportBullet", resourceCulture);
            }
        }
        
        public static string strImportCanceled {
            get {
                return ResourceManager.GetString("strImportCanceled", resourceCulture);
            }
        }
        
        public static string strImportCharacteristics {
            get {
                return ResourceManager.GetString("strImportCharacteristics", resourceCulture);
            }
        }
        
        public static string strImportCharSkippedValue {
            get {
                return ResourceManager.GetString("strImportCharSkippedValue", resourceCulture);
            }
        }
        
        public static string strImportConfigurationFile {
            get {
                return ResourceManager.GetString("strImportConfigurationFile", resourceCulture);
            }
        }
        
        public static string strImportDesc {
            get {
                return ResourceManager.GetString("strImportDesc", resourceCulture);
            }
        }
        
        public static string strImportedSBCfg {
            get {
                return ResourceManager.GetString("strImportedSBCfg", resourceCulture);
            }
        }
        
        public static string strImportErr {
            get {
                return ResourceManager.GetString("strImportErr", resourceCulture);
            }
        }
        
        public static string strImportFileFilter {
            get {
                return ResourceManager.GetString("strImportFileFilter", resourceCulture);
            }
        }
        
        public static string strImportFromDbcCancelQuery {
            get {
                return ResourceManager.GetString("strImportFromDbcCancelQuery", resourceCulture);
            }
        }
        
        public static string strImportFromDbcFile {
            get {
                return ResourceManager.GetString("strImportFromDbcFile", resourceCulture);
            }
        }
        
        public static string strImportFromDbcProcess {
            get {
                return ResourceManager.GetString("strImportFromDbcProcess", resourceCulture);
            }
        }
        
        public static string strImportFromDbcProtectedMsg {
            get {
                return ResourceManager.GetString("strImportFromDbcProtectedMsg", resourceCulture);
            }
        }
        
        public static string strImportFromDbcTitle {
            get {
                return ResourceManager.GetString("strImportFromDbcTitle", resourceCulture);
            }
        }
        
        public static string strImportFromDbcUpdateQuery {
            get {
                return ResourceManager.GetString("strImportFromDbcUpdateQuery", resourceCulture);
            }
        }
        
        public static string strImportHandler {
            get {
                return ResourceManager.GetString("strImportHandler", resourceCulture);
            }
        }
        
        public static string strImportHandlerQuery {
            get {
                return ResourceManager.GetString("strImportHandlerQuery", resourceCulture);
            }
        }
        
        public static string strImportHandlerTitle {
            get {
                return ResourceManager.GetString("strImportHandlerTitle", resourceCulture);
            }
        }
        
        public static string strImportHoldAlt {
            get {
                return ResourceManager.GetString("strImportHoldAlt", resourceCulture);
            }
        }
        
        public static string strImportParameterFile {
            get {
                return ResourceManager.GetString("strImportParameterFile", resourceCulture);
            }
        }
        
        public static string strImportParameterFileInto {
            get {
                return ResourceManager.GetString("strImportParameterFileInto", resourceCulture);
            }
        }
        
        public static string strImportRecChnDesc {
            get {
                return ResourceManager.GetString("strImportRecChnDesc", resourceCulture);
            }
        }
        
        public static string strImportRecChnMain {
            get {
                return ResourceManager.GetString("strImportRecChnMain", resourceCulture);
            }
        }
        
        public static string strImportStatus {
            get {
                return ResourceManager.GetString("strImportStatus", resourceCulture);
            }
        }
        
        public static string strImportSumAmbigousLabels {
            get {
                return ResourceManager.GetString("strImportSumAmbigousLabels", resourceCulture);
            }
        }
        
        public static string strImportSumary {
            get {
                return ResourceManager.GetString("strImportSumary", resourceCulture);
            }
        }
        
        public static string strImportSumElements {
            get {
                return ResourceManager.GetString("strImportSumElements", resourceCulture);
            }
        }
        
        public static string strImportSumMissingLinks {
            get {
                return ResourceManager.GetString("strImportSumMissingLinks", resourceCulture);
            }
        }
        
        public static string strImportSumRestoredElements {
            get {
                return ResourceManager.GetString("strImportSumRestoredElements", resourceCulture);
            }
        }
        
        public static string strImportTitle {
            get {
                return ResourceManager.GetString("strImportTitle", resourceCulture);
            }
        }
        
        public static string strImportToCANOut {
            get {
                return ResourceManager.GetString("strImportToCANOut", resourceCulture);
            }
        }
        
        public static string strImportToCANOutFile {
            get {
                return ResourceManager.GetString("strImportToCANOutFile", resourceCulture);
            }
        }
        
        public static string strImportToCanOutTitle {
            get {
                return ResourceManager.GetString("strImportToCanOutTitle", resourceCulture);
            }
        }
        
        public static string strImportUploadFailed2Import {
            get {
                return ResourceManager.GetString("strImportUploadFailed2Import", resourceCulture);
            }
        }
        
        public static string strImportUploadMsgCmdButton {
            get {
                return ResourceManager.GetString("strImportUploadMsgCmdButton", resourceCulture);
            }
        }
        
        public static string strImportUploadMsgMain {
            get {
                return ResourceManager.GetString("strImportUploadMsgMain", resourceCulture);
            }
        }
        
        public static string strInactive {
            get {
                return ResourceManager.GetString("strInactive", resourceCulture);
            }
        }
        
        public static string strInactiveSysLogger {
            get {
                return ResourceManager.GetString("strInactiveSysLogger", resourceCulture);
            }
        }
        
        public static string strIncompatibleFileset {
            get {
                return ResourceManager.GetString("strIncompatibleFileset", resourceCulture);
            }
        }
        
        public static string strIncompatibleTypes {
            get {
                return ResourceManager.GetString("strIncompatibleTypes", resourceCulture);
            }
        }
        
        public static string strIncrementalSearch {
            get {
                return ResourceManager.GetString("strIncrementalSearch", resourceCulture);
            }
        }
        
        public static string strInfoCanOutMsgOverwritten {
            get {
                return ResourceManager.GetString("strInfoCanOutMsgOverwritten", resourceCulture);
            }
        }
        
        public static string strInfoLogGroup {
            get {
                return ResourceManager.GetString("strInfoLogGroup", resourceCulture);
            }
        }
        
        public static string strIniFileFilter {
            get {
                return ResourceManager.GetString("strIniFileFilter", resourceCulture);
            }
        }
        
        public static string strInitialisingImportMsg {
            get {
                return ResourceManager.GetString("strInitialisingImportMsg", resourceCulture);
            }
        }
        
        public static string strInitializing {
            get {
                return ResourceManager.GetString("strInitializing", resourceCulture);
            }
        }
        
        public static string strInitialValueOutOfRangeError {
            get {
                return ResourceManager.GetString("strInitialValueOutOfRangeError", resourceCulture);
            }
        }
        
        public static string strInputOutputValueInvalid {
            get {
                return ResourceManager.GetString("strInputOutputValueInvalid", resourceCulture);
            }
        }
        
        public static string strInputValueInvalid {
            get {
                return ResourceManager.GetString("strInputValueInvalid", resourceCulture);
            }
        }
        
        public static string strInvalidCIFFIle {
            get {
                return ResourceManager.GetString("strInvalidCIFFIle", resourceCulture);
            }
        }
        
        public static string strInvalidCIFFIleDesc {
            get {
                return ResourceManager.GetString("strInvalidCIFFIleDesc", resourceCulture);
            }
        }
        
        public static string strInvalidConditonCombinationFoundRepaired {
            get {
                return ResourceManager.GetString("strInvalidConditonCombinationFoundRepaired", resourceCulture);
            }
        }
        
        public static string strInvalidDataFile {
            get {
                return ResourceManager.GetString("strInvalidDataFile", resourceCulture);
            }
        }
        
        public static string strInvalidDBCFile {
            get {
                return ResourceManager.GetString("strInvalidDBCFile", resourceCulture);
            }
        }
        
        public static string strInvalidDBCFileDesc {
            get {
                return ResourceManager.GetString("strInvalidDBCFileDesc", resourceCulture);
            }
        }
        
        public static string strInvalidImportFile {
            get {
                return ResourceManager.GetString("strInvalidImportFile", resourceCulture);
            }
        }
        
        public static string strInvalidLicFile {
            get {
                return ResourceManager.GetString("strInvalidLicFile", resourceCulture);
            }
        }
        
        public static string strInvalidMeasRate {
            get {
                return ResourceManager.GetString("strInvalidMeasRate", resourceCulture);
            }
        }
        
        public static string strInvalidOptionSource {
            get {
                return ResourceManager.GetString("strInvalidOptionSource", resourceCulture);
            }
        }
        
        public static string strInvalidPagesDesc {
            get {
                return ResourceManager.GetString("strInvalidPagesDesc", resourceCulture);
            }
        }
        
        public static string strInvalidPagesMain {
            get {
                return ResourceManager.GetString("strInvalidPagesMain", resourceCulture);
            }
        }
        
        public static string strInvalidPST {
            get {
                return ResourceManager.GetString("strInvalidPST", resourceCulture);
            }
        }
        
        public static string strInvalidValue {
            get {
                return ResourceManager.GetString("strInvalidValue", resourceCulture);
            }
        }
        
        public static string strInvisible {
            get {
                return ResourceManager.GetString("strInvisible", resourceCulture);
            }
        }
        
        public static string strIPAddressConflict {
            get {
                return ResourceManager.GetString("strIPAddressConflict", resourceCulture);
            }
        }
        
        public static string strIPAddressInvalid {
            get {
                return ResourceManager.GetString("strIPAddressInvalid", resourceCulture);
            }
        }
        
        public static string strIpUsed {
            get {
                return ResourceManager.GetString("strIpUsed", resourceCulture);
            }
        }
        
        public static string strKwpA2LErr {
            get {
                return ResourceManager.GetString("strKwpA2LErr", resourceCulture);
            }
        }
        
        public static string strKwpChkErr {
            get {
                return ResourceManager.GetString("strKwpChkErr", resourceCulture);
            }
        }
        
        public static string strKwpChkResultErr {
            get {
                return ResourceManager.GetString("strKwpChkResultErr", resourceCulture);
            }
        }
        
        public static string strKwpCopyErr {
            get {
                return ResourceManager.GetString("strKwpCopyErr", resourceCulture);
            }
        }
        
        public static string strKWPFlashDiagTitle {
            get {
                return ResourceManager.GetString("strKWPFlashDiagTitle", resourceCulture);
            }
        }
        
        public static string strKWPFlashInfoText {
            get {
                return ResourceManager.GetString("strKWPFlashInfoText", resourceCulture);
            }
        }
        
        public static string strLapCounterResetFailed {
            get {
                return ResourceManager.GetString("strLapCounterResetFailed", resourceCulture);
            }
        }
        
        public static string strLapDistReset {
            get {
                return ResourceManager.GetString("strLapDistReset", resourceCulture);
            }
        }
        
        public static string strLapDistResetFailed {
            get {
                return ResourceManager.GetString("strLapDistResetFailed", resourceCulture);
            }
        }
        
        public static string strLapExecuteTriggerManually {
            get {
                return ResourceManager.GetString("strLapExecuteTriggerManually", resourceCulture);
            }
        }
        
        public static string strLapExecuteTriggerManuallyFailed {
            get {
                return ResourceManager.GetString("strLapExecuteTriggerManuallyFailed", resourceCulture);
            }
        }
        
        public static string strLapTrigger {
            get {
                return ResourceManager.GetString("strLapTrigger", resourceCulture);
            }
        }
        
        public static string strLapTriggerActivateInterTrigger {
            get {
                return ResourceManager.GetString("strLapTriggerActivateInterTrigger", resourceCulture);
            }
        }
        
        public static string strLapTriggerAddNew {
            get {
                return ResourceManager.GetString("strLapTriggerAddNew", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedCntDown {
            get {
                return ResourceManager.GetString("strLapTriggerChangedCntDown", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedDetTime {
            get {
                return ResourceManager.GetString("strLapTriggerChangedDetTime", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedDevice {
            get {
                return ResourceManager.GetString("strLapTriggerChangedDevice", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedGPSDetRange {
            get {
                return ResourceManager.GetString("strLapTriggerChangedGPSDetRange", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedGPSLat {
            get {
                return ResourceManager.GetString("strLapTriggerChangedGPSLat", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedGPSLong {
            get {
                return ResourceManager.GetString("strLapTriggerChangedGPSLong", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedInterDetTime {
            get {
                return ResourceManager.GetString("strLapTriggerChangedInterDetTime", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedInterLockTime {
            get {
                return ResourceManager.GetString("strLapTriggerChangedInterLockTime", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptime {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptime", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeBest {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeBest", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeLapCtr {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeLapCtr", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeMaxDist {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeMaxDist", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeMinDist {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeMinDist", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeMinSpeed {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeMinSpeed", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeOutCtr {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeOutCtr", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeThreshold {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeThreshold", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLaptimeTrackDist {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLaptimeTrackDist", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedLockTime {
            get {
                return ResourceManager.GetString("strLapTriggerChangedLockTime", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedReleaseThreshold {
            get {
                return ResourceManager.GetString("strLapTriggerChangedReleaseThreshold", resourceCulture);
            }
        }
        
        public static string strLapTriggerChangedSignalThreshold {
            get {
                return ResourceManager.GetString("strLapTriggerChangedSignalThreshold", resourceCulture);
            }
        }
        
        public static string strLaptriggerConfigCountOfLapSegmentsAndTimes {
            get {
                return ResourceManager.GetString("strLaptriggerConfigCountOfLapSegmentsAndTimes", resourceCulture);
            }
        }
        
        public static string strLaptriggerConfigLapSegmentDistanceFromMainTrigger {
            get {
                return ResourceManager.GetString("strLaptriggerConfigLapSegmentDistanceFromMainTrigger", resourceCulture);
            }
        }
        
        public static string strLaptriggerConfigLapSegmentLengthsAndTimes {
            get {
                return ResourceManager.GetString("strLaptriggerConfigLapSegmentLengthsAndTimes", resourceCulture);
            }
        }
        
        public static string strLaptriggerConfigSegmentDistance {
            get {
                return ResourceManager.GetString("strLaptriggerConfigSegmentDistance", resourceCulture);
            }
        }
        
        public static string strLaptriggerConfigSegmentLength {
            get {
                return ResourceManager.GetString("strLaptriggerConfigSegmentLength", resourceCulture);
            }
        }
        
        public static string strLaptriggerConfigSegmentTime {
            get {
                return ResourceManager.GetString("strLaptriggerConfigSegmentTime", resourceCulture);
            }
        }
        
        public static string strLapTriggerDesc {
            get {
                return ResourceManager.GetString("strLapTriggerDesc", resourceCulture);
            }
        }
        
        public static string strLaptriggerFixedTrackCSVImportError {
            get {
                return ResourceManager.GetString("strLaptriggerFixedTrackCSVImportError", resourceCulture);
            }
        }
        
        public static string strLapTriggerMissingDevice {
            get {
                return ResourceManager.GetString("strLapTriggerMissingDevice", resourceCulture);
            }
        }
        
        public static string strLapTriggerMissingSigSource {
            get {
                return ResourceManager.GetString("strLapTriggerMissingSigSource", resourceCulture);
            }
        }
        
        public static string strLapTriggerMissingSpeedSource {
            get {
                return ResourceManager.GetString("strLapTriggerMissingSpeedSource", resourceCulture);
            }
        }
        
        public static string strLapTriggerNotFound {
            get {
                return ResourceManager.GetString("strLapTriggerNotFound", resourceCulture);
            }
        }
        
        public static string strLaptriggerPin {
            get {
                return ResourceManager.GetString("strLaptriggerPin", resourceCulture);
            }
        }
        
        public static string strLaptriggerPinDisabled {
            get {
                return ResourceManager.GetString("strLaptriggerPinDisabled", resourceCulture);
            }
        }
        
        public static string strLapTriggerResetTo {
            get {
                return ResourceManager.GetString("strLapTriggerResetTo", resourceCulture);
            }
        }
        
        public static string strLaptriggerUserTrackCSVImportError {
            get {
                return ResourceManager.GetString("strLaptriggerUserTrackCSVImportError", resourceCulture);
            }
        }
        
        public static string strLaptriggerUserTrackCSVInvalidDataError {
            get {
                return ResourceManager.GetString("strLaptriggerUserTrackCSVInvalidDataError", resourceCulture);
            }
        }
        
        public static string strLastActiveDataset {
            get {
                return ResourceManager.GetString("strLastActiveDataset", resourceCulture);
            }
        }
        
        public static string strLCExists {
            get {
                return ResourceManager.GetString("strLCExists", resourceCulture);
            }
        }
        
        public static string strLCExistsDesc {
            get {
                return ResourceManager.GetString("strLCExistsDesc", resourceCulture);
            }
        }
        
        public static string strLCRemovedDuplicate {
            get {
                return ResourceManager.GetString("strLCRemovedDuplicate", resourceCulture);
            }
        }
        
        public static string strLCRemovedMultipleLinks {
            get {
                return ResourceManager.GetString("strLCRemovedMultipleLinks", resourceCulture);
            }
        }
        
        public static string strLEDPatternMissing {
            get {
                return ResourceManager.GetString("strLEDPatternMissing", resourceCulture);
            }
        }
        
        public static string strLedSourceDlgPriorityString {
            get {
                return ResourceManager.GetString("strLedSourceDlgPriorityString", resourceCulture);
            }
        }
        
        public static string strLengthInBit {
            get {
                return ResourceManager.GetString("strLengthInBit", resourceCulture);
            }
        }
        
        public static string strLicCondition {
            get {
                return ResourceManager.GetString("strLicCondition", resourceCulture);
            }
        }
        
        public static string strLicenseFileFilter {
            get {
                return ResourceManager.GetString("strLicenseFileFilter", resourceCulture);
            }
        }
        
        public static string strLicenseInfoText {
            get {
                return ResourceManager.GetString("strLicenseInfoText", resourceCulture);
            }
        }
        
        public static string strLicenseInvalid {
            get {
                return ResourceManager.GetString("strLicenseInvalid", resourceCulture);
            }
        }
        
        public static string strLicenseInvalidName {
            get {
                return ResourceManager.GetString("strLicenseInvalidName", resourceCulture);
            }
        }
        
        public static string strLicenseNotSupportsFileType {
            get {
                return ResourceManager.GetString("strLicenseNotSupportsFileType", resourceCulture);
            }
        }
        
        public static string strLicensePreventAESEncryptedDCMFiles {
            get {
                return ResourceManager.GetString("strLicensePreventAESEncryptedDCMFiles", resourceCulture);
            }
        }
        
        public static string strLicensePreventAESEncryptedPARFiles {
            get {
                return ResourceManager.GetString("strLicensePreventAESEncryptedPARFiles", resourceCulture);
            }
        }
        
        public static string strLicensePreventDCMFiles {
            get {
                return ResourceManager.GetString("strLicensePreventDCMFiles", resourceCulture);
            }
        }
        
        public static string strLicensePreventEncryptedDCMFiles {
            get {
                return ResourceManager.GetString("strLicensePreventEncryptedDCMFiles", resourceCulture);
            }
        }
    }
}
