namespace App.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Resources {
        
        public static string strErrorConditionCombiMissingMain {
            get {
                return ResourceManager.GetString("strErrorConditionCombiMissingMain", resourceCulture);
            }
        }
        
        public static string strErrorConditionCombiMissingTitle {
            get {
                return ResourceManager.GetString("strErrorConditionCombiMissingTitle", resourceCulture);
            }
        }
        
        public static string strErrorConditionCombiNoConditionContent {
            get {
                return ResourceManager.GetString("strErrorConditionCombiNoConditionContent", resourceCulture);
            }
        }
        
        public static string strErrorConditionCombiNoConditionMain {
            get {
                return ResourceManager.GetString("strErrorConditionCombiNoConditionMain", resourceCulture);
            }
        }
        
        public static string strErrorConditionCombiNoConditionTitle {
            get {
                return ResourceManager.GetString("strErrorConditionCombiNoConditionTitle", resourceCulture);
            }
        }
        
        public static string strErrorConnectingToDevice {
            get {
                return ResourceManager.GetString("strErrorConnectingToDevice", resourceCulture);
            }
        }
        
        public static string strErrorCreateingCANRoutingConfig {
            get {
                return ResourceManager.GetString("strErrorCreateingCANRoutingConfig", resourceCulture);
            }
        }
        
        public static string strErrorCreatingSensorDescription {
            get {
                return ResourceManager.GetString("strErrorCreatingSensorDescription", resourceCulture);
            }
        }
        
        public static string strErrorCreatingSensorMessage {
            get {
                return ResourceManager.GetString("strErrorCreatingSensorMessage", resourceCulture);
            }
        }
        
        public static string strErrorDispCtrIdNull {
            get {
                return ResourceManager.GetString("strErrorDispCtrIdNull", resourceCulture);
            }
        }
        
        public static string strErrorDispMultiSelectTickEdit {
            get {
                return ResourceManager.GetString("strErrorDispMultiSelectTickEdit", resourceCulture);
            }
        }
        
        public static string strErrorDispUnableToReadTemplateType {
            get {
                return ResourceManager.GetString("strErrorDispUnableToReadTemplateType", resourceCulture);
            }
        }
        
        public static string strErrorDriverOpen {
            get {
                return ResourceManager.GetString("strErrorDriverOpen", resourceCulture);
            }
        }
        
        public static string strErrorEnterFloatingPointNumber {
            get {
                return ResourceManager.GetString("strErrorEnterFloatingPointNumber", resourceCulture);
            }
        }
        
        public static string strErrorExportDefaults {
            get {
                return ResourceManager.GetString("strErrorExportDefaults", resourceCulture);
            }
        }
        
        public static string strErrorExtract {
            get {
                return ResourceManager.GetString("strErrorExtract", resourceCulture);
            }
        }
        
        public static string strErrorExtractArchive {
            get {
                return ResourceManager.GetString("strErrorExtractArchive", resourceCulture);
            }
        }
        
        public static string strErrorExtractTitle {
            get {
                return ResourceManager.GetString("strErrorExtractTitle", resourceCulture);
            }
        }
        
        public static string strErrorExtractWithoutSpecificFile {
            get {
                return ResourceManager.GetString("strErrorExtractWithoutSpecificFile", resourceCulture);
            }
        }
        
        public static string strErrorLoadingDataset {
            get {
                return ResourceManager.GetString("strErrorLoadingDataset", resourceCulture);
            }
        }
        
        public static string strErrorMappingTargetPartitionValue {
            get {
                return ResourceManager.GetString("strErrorMappingTargetPartitionValue", resourceCulture);
            }
        }
        
        public static string strErrorMissingLink {
            get {
                return ResourceManager.GetString("strErrorMissingLink", resourceCulture);
            }
        }
        
        public static string strErrorOccurredWhileSavingDeviceMemory {
            get {
                return ResourceManager.GetString("strErrorOccurredWhileSavingDeviceMemory", resourceCulture);
            }
        }
        
        public static string strErrorOnPaste {
            get {
                return ResourceManager.GetString("strErrorOnPaste", resourceCulture);
            }
        }
        
        public static string strErrorOpenDarabWriterToUrl {
            get {
                return ResourceManager.GetString("strErrorOpenDarabWriterToUrl", resourceCulture);
            }
        }
        
        public static string strErrorParsingCustomSensorFile {
            get {
                return ResourceManager.GetString("strErrorParsingCustomSensorFile", resourceCulture);
            }
        }
        
        public static string strErrorPstTitle {
            get {
                return ResourceManager.GetString("strErrorPstTitle", resourceCulture);
            }
        }
        
        public static string strErrorReadingIniFile {
            get {
                return ResourceManager.GetString("strErrorReadingIniFile", resourceCulture);
            }
        }
        
        public static string strErrorReadPst {
            get {
                return ResourceManager.GetString("strErrorReadPst", resourceCulture);
            }
        }
        
        public static string strErrorRefreshingList {
            get {
                return ResourceManager.GetString("strErrorRefreshingList", resourceCulture);
            }
        }
        
        public static string strErrorRefreshingListFunctionNotSupported {
            get {
                return ResourceManager.GetString("strErrorRefreshingListFunctionNotSupported", resourceCulture);
            }
        }
        
        public static string strErrorRefreshingListNoConnection {
            get {
                return ResourceManager.GetString("strErrorRefreshingListNoConnection", resourceCulture);
            }
        }
        
        public static string strErrorRefreshingMultiAppListFunctionNotSupported {
            get {
                return ResourceManager.GetString("strErrorRefreshingMultiAppListFunctionNotSupported", resourceCulture);
            }
        }
        
        public static string strErrorRefreshingMultiAppListOfDevice {
            get {
                return ResourceManager.GetString("strErrorRefreshingMultiAppListOfDevice", resourceCulture);
            }
        }
        
        public static string strErrorRemovingAppNoConnection {
            get {
                return ResourceManager.GetString("strErrorRemovingAppNoConnection", resourceCulture);
            }
        }
        
        public static string strErrorSavingCalibrationData {
            get {
                return ResourceManager.GetString("strErrorSavingCalibrationData", resourceCulture);
            }
        }
        
        public static string strErrorSavingDBCExportToFile {
            get {
                return ResourceManager.GetString("strErrorSavingDBCExportToFile", resourceCulture);
            }
        }
        
        public static string strErrorSavingSensorDatasheetDescription {
            get {
                return ResourceManager.GetString("strErrorSavingSensorDatasheetDescription", resourceCulture);
            }
        }
        
        public static string strErrorSavingSensorImageDescription {
            get {
                return ResourceManager.GetString("strErrorSavingSensorImageDescription", resourceCulture);
            }
        }
        
        public static string strErrorSavingSensorSdfDescription {
            get {
                return ResourceManager.GetString("strErrorSavingSensorSdfDescription", resourceCulture);
            }
        }
        
        public static string strErrorSettingProgramArchive {
            get {
                return ResourceManager.GetString("strErrorSettingProgramArchive", resourceCulture);
            }
        }
        
        public static string strErrorUpload {
            get {
                return ResourceManager.GetString("strErrorUpload", resourceCulture);
            }
        }
        
        public static string strErrorUploadTitle {
            get {
                return ResourceManager.GetString("strErrorUploadTitle", resourceCulture);
            }
        }
        
        public static string strErrorValueReadonlyMsg {
            get {
                return ResourceManager.GetString("strErrorValueReadonlyMsg", resourceCulture);
            }
        }
        
        public static string strErrorWhileCreatingGlobalSensorconfiguration {
            get {
                return ResourceManager.GetString("strErrorWhileCreatingGlobalSensorconfiguration", resourceCulture);
            }
        }
        
        public static string strErrorWritingSentinelFile {
            get {
                return ResourceManager.GetString("strErrorWritingSentinelFile", resourceCulture);
            }
        }
        
        public static string strErrorWritingUncheckedXmlFile {
            get {
                return ResourceManager.GetString("strErrorWritingUncheckedXmlFile", resourceCulture);
            }
        }
        
        public static string strErrorWritingXmlDatFile {
            get {
                return ResourceManager.GetString("strErrorWritingXmlDatFile", resourceCulture);
            }
        }
        
        public static string strErrorXValuesUnique {
            get {
                return ResourceManager.GetString("strErrorXValuesUnique", resourceCulture);
            }
        }
        
        public static string strErrParseChars {
            get {
                return ResourceManager.GetString("strErrParseChars", resourceCulture);
            }
        }
        
        public static string strErrPrj {
            get {
                return ResourceManager.GetString("strErrPrj", resourceCulture);
            }
        }
        
        public static string strErrPrjBT60 {
            get {
                return ResourceManager.GetString("strErrPrjBT60", resourceCulture);
            }
        }
        
        public static string strErrPrjCASM3 {
            get {
                return ResourceManager.GetString("strErrPrjCASM3", resourceCulture);
            }
        }
        
        public static string strErrPrjED350D {
            get {
                return ResourceManager.GetString("strErrPrjED350D", resourceCulture);
            }
        }
        
        public static string strErrPrjExists {
            get {
                return ResourceManager.GetString("strErrPrjExists", resourceCulture);
            }
        }
        
        public static string strErrPrjFuel {
            get {
                return ResourceManager.GetString("strErrPrjFuel", resourceCulture);
            }
        }
        
        public static string strErrPrjLT {
            get {
                return ResourceManager.GetString("strErrPrjLT", resourceCulture);
            }
        }
        
        public static string strErrPrjMissLogger {
            get {
                return ResourceManager.GetString("strErrPrjMissLogger", resourceCulture);
            }
        }
        
        public static string strErrPrjNoLogger {
            get {
                return ResourceManager.GetString("strErrPrjNoLogger", resourceCulture);
            }
        }
        
        public static string strErrPrjSamePID {
            get {
                return ResourceManager.GetString("strErrPrjSamePID", resourceCulture);
            }
        }
        
        public static string strErrPrjSpeed {
            get {
                return ResourceManager.GetString("strErrPrjSpeed", resourceCulture);
            }
        }
        
        public static string strErrPROFETFile {
            get {
                return ResourceManager.GetString("strErrPROFETFile", resourceCulture);
            }
        }
        
        public static string strErrPstLock {
            get {
                return ResourceManager.GetString("strErrPstLock", resourceCulture);
            }
        }
        
        public static string strErrRenderer {
            get {
                return ResourceManager.GetString("strErrRenderer", resourceCulture);
            }
        }
        
        public static string strErrTeleComType {
            get {
                return ResourceManager.GetString("strErrTeleComType", resourceCulture);
            }
        }
        
        public static string strErrTemplate {
            get {
                return ResourceManager.GetString("strErrTemplate", resourceCulture);
            }
        }
        
        public static string strErrUSBCAN {
            get {
                return ResourceManager.GetString("strErrUSBCAN", resourceCulture);
            }
        }
        
        public static string strErrUserSettings {
            get {
                return ResourceManager.GetString("strErrUserSettings", resourceCulture);
            }
        }
        
        public static string strErrUserSettingsUpgrade {
            get {
                return ResourceManager.GetString("strErrUserSettingsUpgrade", resourceCulture);
            }
        }
        
        public static string strEventChannelCannotBeEmpty {
            get {
                return ResourceManager.GetString("strEventChannelCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string strEventContainerAddedEvent {
            get {
                return ResourceManager.GetString("strEventContainerAddedEvent", resourceCulture);
            }
        }
        
        public static string strEventContainerAddEvent {
            get {
                return ResourceManager.GetString("strEventContainerAddEvent", resourceCulture);
            }
        }
        
        public static string strEventContainerEditedEvent {
            get {
                return ResourceManager.GetString("strEventContainerEditedEvent", resourceCulture);
            }
        }
        
        public static string strEventContainerName {
            get {
                return ResourceManager.GetString("strEventContainerName", resourceCulture);
            }
        }
        
        public static string strEventCountExceeded {
            get {
                return ResourceManager.GetString("strEventCountExceeded", resourceCulture);
            }
        }
        
        public static string strExecuteCopyWPToRPDevice {
            get {
                return ResourceManager.GetString("strExecuteCopyWPToRPDevice", resourceCulture);
            }
        }
        
        public static string strExecuteGroupAdjustmentMacroFailed {
            get {
                return ResourceManager.GetString("strExecuteGroupAdjustmentMacroFailed", resourceCulture);
            }
        }
        
        public static string strExecuteGroupAdjustmentMacroSuccessful {
            get {
                return ResourceManager.GetString("strExecuteGroupAdjustmentMacroSuccessful", resourceCulture);
            }
        }
        
        public static string strExecuteMacro {
            get {
                return ResourceManager.GetString("strExecuteMacro", resourceCulture);
            }
        }
        
        public static string strExecutingImportMsg {
            get {
                return ResourceManager.GetString("strExecutingImportMsg", resourceCulture);
            }
        }
        
        public static string strExFastBlock {
            get {
                return ResourceManager.GetString("strExFastBlock", resourceCulture);
            }
        }
        
        public static string strExistingFaults {
            get {
                return ResourceManager.GetString("strExistingFaults", resourceCulture);
            }
        }
        
        public static string strExistInGroup {
            get {
                return ResourceManager.GetString("strExistInGroup", resourceCulture);
            }
        }
        
        public static string strExMacroDevNotReadyMsg {
            get {
                return ResourceManager.GetString("strExMacroDevNotReadyMsg", resourceCulture);
            }
        }
        
        public static string strExpand {
            get {
                return ResourceManager.GetString("strExpand", resourceCulture);
            }
        }
        
        public static string strExport_to_csv_file {
            get {
                return ResourceManager.GetString("strExport_to_csv_file", resourceCulture);
            }
        }
        
        public static string strExport2SDFFile {
            get {
                return ResourceManager.GetString("strExport2SDFFile", resourceCulture);
            }
        }
        
        public static string strExportCanInToDbcFile {
            get {
                return ResourceManager.GetString("strExportCanInToDbcFile", resourceCulture);
            }
        }
        
        public static string strExportCanOutToDbcFile {
            get {
                return ResourceManager.GetString("strExportCanOutToDbcFile", resourceCulture);
            }
        }
        
        public static string strExportCanToDbcFile {
            get {
                return ResourceManager.GetString("strExportCanToDbcFile", resourceCulture);
            }
        }
        
        public static string strExportConfigurationFile {
            get {
                return ResourceManager.GetString("strExportConfigurationFile", resourceCulture);
            }
        }
        
        public static string strExportDataFileFailed {
            get {
                return ResourceManager.GetString("strExportDataFileFailed", resourceCulture);
            }
        }
        
        public static string strExportDataFileFailedEx {
            get {
                return ResourceManager.GetString("strExportDataFileFailedEx", resourceCulture);
            }
        }
        
        public static string strExportDataFileSuccessful {
            get {
                return ResourceManager.GetString("strExportDataFileSuccessful", resourceCulture);
            }
        }
        
        public static string strExported {
            get {
                return ResourceManager.GetString("strExported", resourceCulture);
            }
        }
        
        public static string strExportFailed {
            get {
                return ResourceManager.GetString("strExportFailed", resourceCulture);
            }
        }
        
        public static string strExportFileFilter {
            get {
                return ResourceManager.GetString("strExportFileFilter", resourceCulture);
            }
        }
        
        public static string strExportHEXS19Title {
            get {
                return ResourceManager.GetString("strExportHEXS19Title", resourceCulture);
            }
        }
        
        public static string strExportingDeviceIntoFileMsg {
            get {
                return ResourceManager.GetString("strExportingDeviceIntoFileMsg", resourceCulture);
            }
        }
        
        public static string strExportMessagesFailed {
            get {
                return ResourceManager.GetString("strExportMessagesFailed", resourceCulture);
            }
        }
        
        public static string strExportParameterFile {
            get {
                return ResourceManager.GetString("strExportParameterFile", resourceCulture);
            }
        }
        
        public static string strExportParFileFrom {
            get {
                return ResourceManager.GetString("strExportParFileFrom", resourceCulture);
            }
        }
        
        public static string strExportPatchFileFilter {
            get {
                return ResourceManager.GetString("strExportPatchFileFilter", resourceCulture);
            }
        }
        
        public static string strExportSuccessful {
            get {
                return ResourceManager.GetString("strExportSuccessful", resourceCulture);
            }
        }
        
        public static string strExportToDbcFile {
            get {
                return ResourceManager.GetString("strExportToDbcFile", resourceCulture);
            }
        }
        
        public static string strExportToFileSuccessful {
            get {
                return ResourceManager.GetString("strExportToFileSuccessful", resourceCulture);
            }
        }
        
        public static string strExtended {
            get {
                return ResourceManager.GetString("strExtended", resourceCulture);
            }
        }
        
        public static string strExtractPstError {
            get {
                return ResourceManager.GetString("strExtractPstError", resourceCulture);
            }
        }
        
        public static string strFAChar {
            get {
                return ResourceManager.GetString("strFAChar", resourceCulture);
            }
        }
        
        public static string strFACharDesc {
            get {
                return ResourceManager.GetString("strFACharDesc", resourceCulture);
            }
        }
        
        public static string strFailed2CompareValue {
            get {
                return ResourceManager.GetString("strFailed2CompareValue", resourceCulture);
            }
        }
        
        public static string strFailed2CopyFile {
            get {
                return ResourceManager.GetString("strFailed2CopyFile", resourceCulture);
            }
        }
        
        public static string strFailed2CopyRP2WP {
            get {
                return ResourceManager.GetString("strFailed2CopyRP2WP", resourceCulture);
            }
        }
        
        public static string strFailed2CopyWP2RP {
            get {
                return ResourceManager.GetString("strFailed2CopyWP2RP", resourceCulture);
            }
        }
        
        public static string strFailed2ImportFromDevice {
            get {
                return ResourceManager.GetString("strFailed2ImportFromDevice", resourceCulture);
            }
        }
        
        public static string strFailed2OpenA2LFile {
            get {
                return ResourceManager.GetString("strFailed2OpenA2LFile", resourceCulture);
            }
        }
        
        public static string strFailed2OpenCNFFile {
            get {
                return ResourceManager.GetString("strFailed2OpenCNFFile", resourceCulture);
            }
        }
        
        public static string strFailed2OpenDataFile {
            get {
                return ResourceManager.GetString("strFailed2OpenDataFile", resourceCulture);
            }
        }
        
        public static string strFailed2OpenDLLFile {
            get {
                return ResourceManager.GetString("strFailed2OpenDLLFile", resourceCulture);
            }
        }
        
        public static string strFailed2OpenHelp {
            get {
                return ResourceManager.GetString("strFailed2OpenHelp", resourceCulture);
            }
        }
        
        public static string strFailed2OpenHelpDesc {
            get {
                return ResourceManager.GetString("strFailed2OpenHelpDesc", resourceCulture);
            }
        }
        
        public static string strFailed2OpenPSTArchive {
            get {
                return ResourceManager.GetString("strFailed2OpenPSTArchive", resourceCulture);
            }
        }
        
        public static string strFailed2ReadA2LFile {
            get {
                return ResourceManager.GetString("strFailed2ReadA2LFile", resourceCulture);
            }
        }
        
        public static string strFailed2ReadFile {
            get {
                return ResourceManager.GetString("strFailed2ReadFile", resourceCulture);
            }
        }
        
        public static string strFailed2WriteChars {
            get {
                return ResourceManager.GetString("strFailed2WriteChars", resourceCulture);
            }
        }
        
        public static string strFailedCopyFile {
            get {
                return ResourceManager.GetString("strFailedCopyFile", resourceCulture);
            }
        }
        
        public static string strFailedCopyFileToLocalStore {
            get {
                return ResourceManager.GetString("strFailedCopyFileToLocalStore", resourceCulture);
            }
        }
        
        public static string strFailedMemoryAccessMsg {
            get {
                return ResourceManager.GetString("strFailedMemoryAccessMsg", resourceCulture);
            }
        }
        
        public static string strFailedSeedkey {
            get {
                return ResourceManager.GetString("strFailedSeedkey", resourceCulture);
            }
        }
        
        public static string strFailedToAccessFTPFile {
            get {
                return ResourceManager.GetString("strFailedToAccessFTPFile", resourceCulture);
            }
        }
        
        public static string strFailedToBuildChannelScript {
            get {
                return ResourceManager.GetString("strFailedToBuildChannelScript", resourceCulture);
            }
        }
        
        public static string strFailedToBuildPinCFg {
            get {
                return ResourceManager.GetString("strFailedToBuildPinCFg", resourceCulture);
            }
        }
        
        public static string strFailedToBuildScript {
            get {
                return ResourceManager.GetString("strFailedToBuildScript", resourceCulture);
            }
        }
        
        public static string strFailedToCreateLoggerConfigMsg {
            get {
                return ResourceManager.GetString("strFailedToCreateLoggerConfigMsg", resourceCulture);
            }
        }
        
        public static string strFailedToCreateMasterConfig {
            get {
                return ResourceManager.GetString("strFailedToCreateMasterConfig", resourceCulture);
            }
        }
        
        public static string strFailedToCreateOrWriteFile {
            get {
                return ResourceManager.GetString("strFailedToCreateOrWriteFile", resourceCulture);
            }
        }
        
        public static string strFailedToDownloadCRCFile {
            get {
                return ResourceManager.GetString("strFailedToDownloadCRCFile", resourceCulture);
            }
        }
        
        public static string strFailedToHandleFile {
            get {
                return ResourceManager.GetString("strFailedToHandleFile", resourceCulture);
            }
        }
        
        public static string strFailedToPasteIntoControl {
            get {
                return ResourceManager.GetString("strFailedToPasteIntoControl", resourceCulture);
            }
        }
        
        public static string strFailedToReadDeviceInfo {
            get {
                return ResourceManager.GetString("strFailedToReadDeviceInfo", resourceCulture);
            }
        }
        
        public static string strFailedToReadNode {
            get {
                return ResourceManager.GetString("strFailedToReadNode", resourceCulture);
            }
        }
        
        public static string strFailedToSavePrjMain {
            get {
                return ResourceManager.GetString("strFailedToSavePrjMain", resourceCulture);
            }
        }
        
        public static string strFailedToSetCANBaudrate {
            get {
                return ResourceManager.GetString("strFailedToSetCANBaudrate", resourceCulture);
            }
        }
        
        public static string strFailedUnlock {
            get {
                return ResourceManager.GetString("strFailedUnlock", resourceCulture);
            }
        }
        
        public static string strFailedWritingCRCMsg {
            get {
                return ResourceManager.GetString("strFailedWritingCRCMsg", resourceCulture);
            }
        }
        
        public static string strFalse {
            get {
                return ResourceManager.GetString("strFalse", resourceCulture);
            }
        }
        
        public static string strFault {
            get {
                return ResourceManager.GetString("strFault", resourceCulture);
            }
        }
        
        public static string strFaultInfo {
            get {
                return ResourceManager.GetString("strFaultInfo", resourceCulture);
            }
        }
        
        public static string strFaultMemErr {
            get {
                return ResourceManager.GetString("strFaultMemErr", resourceCulture);
            }
        }
        
        public static string strFaultMemOff {
            get {
                return ResourceManager.GetString("strFaultMemOff", resourceCulture);
            }
        }
        
        public static string strFaultMemoryInfoXmlFile {
            get {
                return ResourceManager.GetString("strFaultMemoryInfoXmlFile", resourceCulture);
            }
        }
        
        public static string strFeatuesStatusFailed {
            get {
                return ResourceManager.GetString("strFeatuesStatusFailed", resourceCulture);
            }
        }
        
        public static string strFeatureUnlockFailed {
            get {
                return ResourceManager.GetString("strFeatureUnlockFailed", resourceCulture);
            }
        }
        
        public static string strFeedback {
            get {
                return ResourceManager.GetString("strFeedback", resourceCulture);
            }
        }
        
        public static string strFeedbackDesc {
            get {
                return ResourceManager.GetString("strFeedbackDesc", resourceCulture);
            }
        }
        
        public static string strFileDoesNotExist {
            get {
                return ResourceManager.GetString("strFileDoesNotExist", resourceCulture);
            }
        }
        
        public static string strFileError {
            get {
                return ResourceManager.GetString("strFileError", resourceCulture);
            }
        }
        
        public static string strFileExtChg {
            get {
                return ResourceManager.GetString("strFileExtChg", resourceCulture);
            }
        }
        
        public static string strFileExtChgDesc {
            get {
                return ResourceManager.GetString("strFileExtChgDesc", resourceCulture);
            }
        }
        
        public static string strFileNotAvailable {
            get {
                return ResourceManager.GetString("strFileNotAvailable", resourceCulture);
            }
        }
        
        public static string strFileWrongFormatFailedMsg {
            get {
                return ResourceManager.GetString("strFileWrongFormatFailedMsg", resourceCulture);
            }
        }
        
        public static string strFilterControlDefaults {
            get {
                return ResourceManager.GetString("strFilterControlDefaults", resourceCulture);
            }
        }
        
        public static string strFilteredChars {
            get {
                return ResourceManager.GetString("strFilteredChars", resourceCulture);
            }
        }
        
        public static string strFinish {
            get {
                return ResourceManager.GetString("strFinish", resourceCulture);
            }
        }
        
        public static string strFinishedParsingFile {
            get {
                return ResourceManager.GetString("strFinishedParsingFile", resourceCulture);
            }
        }
        
        public static string strFinishFail {
            get {
                return ResourceManager.GetString("strFinishFail", resourceCulture);
            }
        }
        
        public static string strFlashApiErr {
            get {
                return ResourceManager.GetString("strFlashApiErr", resourceCulture);
            }
        }
        
        public static string strFlashApiErrDesc {
            get {
                return ResourceManager.GetString("strFlashApiErrDesc", resourceCulture);
            }
        }
        
        public static string strFlashCancel {
            get {
                return ResourceManager.GetString("strFlashCancel", resourceCulture);
            }
        }
        
        public static string strFlashCompletion {
            get {
                return ResourceManager.GetString("strFlashCompletion", resourceCulture);
            }
        }
        
        public static string strFlashError {
            get {
                return ResourceManager.GetString("strFlashError", resourceCulture);
            }
        }
        
        public static string strFlashErrorConnecting {
            get {
                return ResourceManager.GetString("strFlashErrorConnecting", resourceCulture);
            }
        }
        
        public static string strFlashErrorConnectingDesc {
            get {
                return ResourceManager.GetString("strFlashErrorConnectingDesc", resourceCulture);
            }
        }
        
        public static string strFlashErrorNoSpace {
            get {
                return ResourceManager.GetString("strFlashErrorNoSpace", resourceCulture);
            }
        }
        
        public static string strFlashErrorNoSpaceDesc {
            get {
                return ResourceManager.GetString("strFlashErrorNoSpaceDesc", resourceCulture);
            }
        }
        
        public static string strFlashErrorNoSpaceDetails {
            get {
                return ResourceManager.GetString("strFlashErrorNoSpaceDetails", resourceCulture);
            }
        }
        
        public static string strFlashErrorTransfer {
            get {
                return ResourceManager.GetString("strFlashErrorTransfer", resourceCulture);
            }
        }
        
        public static string strFlashErrorTransferDesc {
            get {
                return ResourceManager.GetString("strFlashErrorTransferDesc", resourceCulture);
            }
        }
        
        public static string strFlashErrorUpdateing {
            get {
                return ResourceManager.GetString("strFlashErrorUpdateing", resourceCulture);
            }
        }
        
        public static string strFlashErrorUpdateingDesc {
            get {
                return ResourceManager.GetString("strFlashErrorUpdateingDesc", resourceCulture);
            }
        }
        
        public static string strFlashFwDesc {
            get {
                return ResourceManager.GetString("strFlashFwDesc", resourceCulture);
            }
        }
        
        public static string strFlashFwHdr {
            get {
                return ResourceManager.GetString("strFlashFwHdr", resourceCulture);
            }
        }
        
        public static string strFlashResetError {
            get {
                return ResourceManager.GetString("strFlashResetError", resourceCulture);
            }
        }
        
        public static string strFM40Description {
            get {
                return ResourceManager.GetString("strFM40Description", resourceCulture);
            }
        }
        
        public static string strFM40Name {
            get {
                return ResourceManager.GetString("strFM40Name", resourceCulture);
            }
        }
        
        public static string strFM40NextVersionIdUpdate {
            get {
                return ResourceManager.GetString("strFM40NextVersionIdUpdate", resourceCulture);
            }
        }
        
        public static string strFM40TooManyBytes {
            get {
                return ResourceManager.GetString("strFM40TooManyBytes", resourceCulture);
            }
        }
        
        public static string strFmtUSBBFS {
            get {
                return ResourceManager.GetString("strFmtUSBBFS", resourceCulture);
            }
        }
        
        public static string strFmtUSBErr {
            get {
                return ResourceManager.GetString("strFmtUSBErr", resourceCulture);
            }
        }
        
        public static string strFmtUSBFailed {
            get {
                return ResourceManager.GetString("strFmtUSBFailed", resourceCulture);
            }
        }
        
        public static string strFmtUSBFmtBtnText {
            get {
                return ResourceManager.GetString("strFmtUSBFmtBtnText", resourceCulture);
            }
        }
        
        public static string strFmtUSBInfo {
            get {
                return ResourceManager.GetString("strFmtUSBInfo", resourceCulture);
            }
        }
        
        public static string strFmtUSBMsg {
            get {
                return ResourceManager.GetString("strFmtUSBMsg", resourceCulture);
            }
        }
        
        public static string strFmtUSBPluggedIn {
            get {
                return ResourceManager.GetString("strFmtUSBPluggedIn", resourceCulture);
            }
        }
        
        public static string strFmtUSBSize {
            get {
                return ResourceManager.GetString("strFmtUSBSize", resourceCulture);
            }
        }
        
        public static string strFmtUSBStateOk {
            get {
                return ResourceManager.GetString("strFmtUSBStateOk", resourceCulture);
            }
        }
        
        public static string strFmtUSBStick {
            get {
                return ResourceManager.GetString("strFmtUSBStick", resourceCulture);
            }
        }
        
        public static string strFmtUSBStickDesc {
            get {
                return ResourceManager.GetString("strFmtUSBStickDesc", resourceCulture);
            }
        }
        
        public static string strFmtUSBWait {
            get {
                return ResourceManager.GetString("strFmtUSBWait", resourceCulture);
            }
        }
        
        public static string strFormatMeasPartitionContent {
            get {
                return ResourceManager.GetString("strFormatMeasPartitionContent", resourceCulture);
            }
        }
        
        public static string strFormatMeasPartitionMainInstruction {
            get {
                return ResourceManager.GetString("strFormatMeasPartitionMainInstruction", resourceCulture);
            }
        }
        
        public static string strFormatting {
            get {
                return ResourceManager.GetString("strFormatting", resourceCulture);
            }
        }
        
        public static string strFormulaError {
            get {
                return ResourceManager.GetString("strFormulaError", resourceCulture);
            }
        }
        
        public static string strFTPDownloadFailed {
            get {
                return ResourceManager.GetString("strFTPDownloadFailed", resourceCulture);
            }
        }
        
        public static string strFTPDownloadStarted {
            get {
                return ResourceManager.GetString("strFTPDownloadStarted", resourceCulture);
            }
        }
        
        public static string strFTPFlashInfoText {
            get {
                return ResourceManager.GetString("strFTPFlashInfoText", resourceCulture);
            }
        }
        
        public static string strFuelConsAddNew {
            get {
                return ResourceManager.GetString("strFuelConsAddNew", resourceCulture);
            }
        }
        
        public static string strFuelConsSelDev {
            get {
                return ResourceManager.GetString("strFuelConsSelDev", resourceCulture);
            }
        }
        
        public static string strFuelConsSelFuelChn {
            get {
                return ResourceManager.GetString("strFuelConsSelFuelChn", resourceCulture);
            }
        }
        
        public static string strFuelConsSelFuelSig {
            get {
                return ResourceManager.GetString("strFuelConsSelFuelSig", resourceCulture);
            }
        }
        
        public static string strFuelConsumption {
            get {
                return ResourceManager.GetString("strFuelConsumption", resourceCulture);
            }
        }
        
        public static string strFuelConsumptionDesc {
            get {
                return ResourceManager.GetString("strFuelConsumptionDesc", resourceCulture);
            }
        }
        
        public static string strFuelConsumptionNotFound {
            get {
                return ResourceManager.GetString("strFuelConsumptionNotFound", resourceCulture);
            }
        }
        
        public static string strFuelConsumptionResetFailed {
            get {
                return ResourceManager.GetString("strFuelConsumptionResetFailed", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionAbs {
            get {
                return ResourceManager.GetString("strFuncDescriptionAbs", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionAcos {
            get {
                return ResourceManager.GetString("strFuncDescriptionAcos", resourceCulture);
            }
        }
        
        public static string strFuncDescriptionAsin {
            get {
                return ResourceManager.GetString("strFuncDescriptionAsin", resourceCulture);
            }
        }
    }
}
