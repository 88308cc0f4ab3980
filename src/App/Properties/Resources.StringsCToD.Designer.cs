namespace App.Properties {
    public partial class Resources {
        
        public static string strCloseAndReset {
            get {
                return ResourceManager.GetString("strCloseAndReset", resourceCulture);
            }
        }
        
        public static string strCloseProjectQuestion {
            get {
                return ResourceManager.GetString("strCloseProjectQuestion", resourceCulture);
            }
        }
        
        public static string strCmdToDevFailed {
            get {
                return ResourceManager.GetString("strCmdToDevFailed", resourceCulture);
            }
        }
        
        public static string strCmsArrangement {
            get {
                return ResourceManager.GetString("strCmsArrangement", resourceCulture);
            }
        }
        
        public static string strCmsBargraphElmentName {
            get {
                return ResourceManager.GetString("strCmsBargraphElmentName", resourceCulture);
            }
        }
        
        public static string strCmsBringForward {
            get {
                return ResourceManager.GetString("strCmsBringForward", resourceCulture);
            }
        }
        
        public static string strCmsBringToFront {
            get {
                return ResourceManager.GetString("strCmsBringToFront", resourceCulture);
            }
        }
        
        public static string strCmsCopyTo {
            get {
                return ResourceManager.GetString("strCmsCopyTo", resourceCulture);
            }
        }
        
        public static string strCmsInvisible {
            get {
                return ResourceManager.GetString("strCmsInvisible", resourceCulture);
            }
        }
        
        public static string strCmsLabelElementName {
            get {
                return ResourceManager.GetString("strCmsLabelElementName", resourceCulture);
            }
        }
        
        public static string strCmsMoveTo {
            get {
                return ResourceManager.GetString("strCmsMoveTo", resourceCulture);
            }
        }
        
        public static string strCmsNumericElementName {
            get {
                return ResourceManager.GetString("strCmsNumericElementName", resourceCulture);
            }
        }
        
        public static string strCmsRemoveChannel {
            get {
                return ResourceManager.GetString("strCmsRemoveChannel", resourceCulture);
            }
        }
        
        public static string strCmsSendBackward {
            get {
                return ResourceManager.GetString("strCmsSendBackward", resourceCulture);
            }
        }
        
        public static string strCmsSendToBack {
            get {
                return ResourceManager.GetString("strCmsSendToBack", resourceCulture);
            }
        }
        
        public static string strCmsShowElementId {
            get {
                return ResourceManager.GetString("strCmsShowElementId", resourceCulture);
            }
        }
        
        public static string strCmsShowGrid {
            get {
                return ResourceManager.GetString("strCmsShowGrid", resourceCulture);
            }
        }
        
        public static string strCmsSnapToGrid {
            get {
                return ResourceManager.GetString("strCmsSnapToGrid", resourceCulture);
            }
        }
        
        public static string strCmsVisible {
            get {
                return ResourceManager.GetString("strCmsVisible", resourceCulture);
            }
        }
        
        public static string strCNFFileFilter {
            get {
                return ResourceManager.GetString("strCNFFileFilter", resourceCulture);
            }
        }
        
        public static string strCollapse {
            get {
                return ResourceManager.GetString("strCollapse", resourceCulture);
            }
        }
        
        public static string strColorBackground {
            get {
                return ResourceManager.GetString("strColorBackground", resourceCulture);
            }
        }
        
        public static string strColorBlack {
            get {
                return ResourceManager.GetString("strColorBlack", resourceCulture);
            }
        }
        
        public static string strColorBlue {
            get {
                return ResourceManager.GetString("strColorBlue", resourceCulture);
            }
        }
        
        public static string strColorBrown {
            get {
                return ResourceManager.GetString("strColorBrown", resourceCulture);
            }
        }
        
        public static string strColorCyan {
            get {
                return ResourceManager.GetString("strColorCyan", resourceCulture);
            }
        }
        
        public static string strColorDarkgrey {
            get {
                return ResourceManager.GetString("strColorDarkgrey", resourceCulture);
            }
        }
        
        public static string strColorForeground {
            get {
                return ResourceManager.GetString("strColorForeground", resourceCulture);
            }
        }
        
        public static string strColorGreen {
            get {
                return ResourceManager.GetString("strColorGreen", resourceCulture);
            }
        }
        
        public static string strColorLightblue {
            get {
                return ResourceManager.GetString("strColorLightblue", resourceCulture);
            }
        }
        
        public static string strColorLightcyan {
            get {
                return ResourceManager.GetString("strColorLightcyan", resourceCulture);
            }
        }
        
        public static string strColorLightgreen {
            get {
                return ResourceManager.GetString("strColorLightgreen", resourceCulture);
            }
        }
        
        public static string strColorLightgrey {
            get {
                return ResourceManager.GetString("strColorLightgrey", resourceCulture);
            }
        }
        
        public static string strColorLightmagenta {
            get {
                return ResourceManager.GetString("strColorLightmagenta", resourceCulture);
            }
        }
        
        public static string strColorLightred {
            get {
                return ResourceManager.GetString("strColorLightred", resourceCulture);
            }
        }
        
        public static string strColorMagenta {
            get {
                return ResourceManager.GetString("strColorMagenta", resourceCulture);
            }
        }
        
        public static string strColorRed {
            get {
                return ResourceManager.GetString("strColorRed", resourceCulture);
            }
        }
        
        public static string strColorWhite {
            get {
                return ResourceManager.GetString("strColorWhite", resourceCulture);
            }
        }
        
        public static string strColorYellow {
            get {
                return ResourceManager.GetString("strColorYellow", resourceCulture);
            }
        }
        
        public static string strColumnNotMapped {
            get {
                return ResourceManager.GetString("strColumnNotMapped", resourceCulture);
            }
        }
        
        public static string strColumnNotMappedInstr {
            get {
                return ResourceManager.GetString("strColumnNotMappedInstr", resourceCulture);
            }
        }
        
        public static string strComparerCallFailed {
            get {
                return ResourceManager.GetString("strComparerCallFailed", resourceCulture);
            }
        }
        
        public static string strConditionChannelName {
            get {
                return ResourceManager.GetString("strConditionChannelName", resourceCulture);
            }
        }
        
        public static string strConditionConstValidationWarning {
            get {
                return ResourceManager.GetString("strConditionConstValidationWarning", resourceCulture);
            }
        }
        
        public static string strConditionFunctionDesc {
            get {
                return ResourceManager.GetString("strConditionFunctionDesc", resourceCulture);
            }
        }
        
        public static string strConditionFunctionDescription {
            get {
                return ResourceManager.GetString("strConditionFunctionDescription", resourceCulture);
            }
        }
        
        public static string strConditionRateNotAvailableAnymore {
            get {
                return ResourceManager.GetString("strConditionRateNotAvailableAnymore", resourceCulture);
            }
        }
        
        public static string strConditionSourceBlinkDesc {
            get {
                return ResourceManager.GetString("strConditionSourceBlinkDesc", resourceCulture);
            }
        }
        
        public static string strConditionSourceDesc {
            get {
                return ResourceManager.GetString("strConditionSourceDesc", resourceCulture);
            }
        }
        
        public static string strConditionSourcePulseDesc {
            get {
                return ResourceManager.GetString("strConditionSourcePulseDesc", resourceCulture);
            }
        }
        
        public static string strConditionSourceToggleDesc {
            get {
                return ResourceManager.GetString("strConditionSourceToggleDesc", resourceCulture);
            }
        }
        
        public static string strCondRateLost {
            get {
                return ResourceManager.GetString("strCondRateLost", resourceCulture);
            }
        }
        
        public static string strConfigDeviceSwitchMsg {
            get {
                return ResourceManager.GetString("strConfigDeviceSwitchMsg", resourceCulture);
            }
        }
        
        public static string strConfigDeviceSwitchQuery {
            get {
                return ResourceManager.GetString("strConfigDeviceSwitchQuery", resourceCulture);
            }
        }
        
        public static string strConfigLabel {
            get {
                return ResourceManager.GetString("strConfigLabel", resourceCulture);
            }
        }
        
        public static string strConfigurationExportFailed {
            get {
                return ResourceManager.GetString("strConfigurationExportFailed", resourceCulture);
            }
        }
        
        public static string strConfigureChannels {
            get {
                return ResourceManager.GetString("strConfigureChannels", resourceCulture);
            }
        }
        
        public static string strConfiguredChannels {
            get {
                return ResourceManager.GetString("strConfiguredChannels", resourceCulture);
            }
        }
        
        public static string strConfSettingFromDeviceFlashingInProgress {
            get {
                return ResourceManager.GetString("strConfSettingFromDeviceFlashingInProgress", resourceCulture);
            }
        }
        
        public static string strConnect2FTPHostMsg {
            get {
                return ResourceManager.GetString("strConnect2FTPHostMsg", resourceCulture);
            }
        }
        
        public static string strConnected {
            get {
                return ResourceManager.GetString("strConnected", resourceCulture);
            }
        }
        
        public static string strConnectionDisabledMsg {
            get {
                return ResourceManager.GetString("strConnectionDisabledMsg", resourceCulture);
            }
        }
        
        public static string strConnectionEnabledMsg {
            get {
                return ResourceManager.GetString("strConnectionEnabledMsg", resourceCulture);
            }
        }
        
        public static string strConnectorConfigChanged {
            get {
                return ResourceManager.GetString("strConnectorConfigChanged", resourceCulture);
            }
        }
        
        public static string strConnectorConfigSheet {
            get {
                return ResourceManager.GetString("strConnectorConfigSheet", resourceCulture);
            }
        }
        
        public static string strConnectorInfo {
            get {
                return ResourceManager.GetString("strConnectorInfo", resourceCulture);
            }
        }
        
        public static string strConnectSuccessful {
            get {
                return ResourceManager.GetString("strConnectSuccessful", resourceCulture);
            }
        }
        
        public static string strConnErr {
            get {
                return ResourceManager.GetString("strConnErr", resourceCulture);
            }
        }
        
        public static string strConnErrDesc {
            get {
                return ResourceManager.GetString("strConnErrDesc", resourceCulture);
            }
        }
        
        public static string strConstantChanged {
            get {
                return ResourceManager.GetString("strConstantChanged", resourceCulture);
            }
        }
        
        public static string strConstantCreated {
            get {
                return ResourceManager.GetString("strConstantCreated", resourceCulture);
            }
        }
        
        public static string strConstantDeleted {
            get {
                return ResourceManager.GetString("strConstantDeleted", resourceCulture);
            }
        }
        
        public static string strConstantValueError {
            get {
                return ResourceManager.GetString("strConstantValueError", resourceCulture);
            }
        }
        
        public static string strConstImport {
            get {
                return ResourceManager.GetString("strConstImport", resourceCulture);
            }
        }
        
        public static string strConstSkip {
            get {
                return ResourceManager.GetString("strConstSkip", resourceCulture);
            }
        }
        
        public static string strContainerDesc {
            get {
                return ResourceManager.GetString("strContainerDesc", resourceCulture);
            }
        }
        
        public static string strContinue {
            get {
                return ResourceManager.GetString("strContinue", resourceCulture);
            }
        }
        
        public static string strControlShort {
            get {
                return ResourceManager.GetString("strControlShort", resourceCulture);
            }
        }
        
        public static string strConversionPasswordFailed {
            get {
                return ResourceManager.GetString("strConversionPasswordFailed", resourceCulture);
            }
        }
        
        public static string strConversionRaceTracks {
            get {
                return ResourceManager.GetString("strConversionRaceTracks", resourceCulture);
            }
        }
        
        public static string strCopyDisplayElementToPage {
            get {
                return ResourceManager.GetString("strCopyDisplayElementToPage", resourceCulture);
            }
        }
        
        public static string strCopyFileSuccessful {
            get {
                return ResourceManager.GetString("strCopyFileSuccessful", resourceCulture);
            }
        }
        
        public static string strCopyingRefToWorkPage {
            get {
                return ResourceManager.GetString("strCopyingRefToWorkPage", resourceCulture);
            }
        }
        
        public static string strCopyingWorkToRefPage {
            get {
                return ResourceManager.GetString("strCopyingWorkToRefPage", resourceCulture);
            }
        }
        
        public static string strCopyWP2RPQueryDesc {
            get {
                return ResourceManager.GetString("strCopyWP2RPQueryDesc", resourceCulture);
            }
        }
        
        public static string strCopyWP2RPTimeout {
            get {
                return ResourceManager.GetString("strCopyWP2RPTimeout", resourceCulture);
            }
        }
        
        public static string strCorruptedtProjectFile {
            get {
                return ResourceManager.GetString("strCorruptedtProjectFile", resourceCulture);
            }
        }
        
        public static string strCouldNotLoadCANSendCfgDataXml {
            get {
                return ResourceManager.GetString("strCouldNotLoadCANSendCfgDataXml", resourceCulture);
            }
        }
        
        public static string strCouldNotSaveLicenseRequest {
            get {
                return ResourceManager.GetString("strCouldNotSaveLicenseRequest", resourceCulture);
            }
        }
        
        public static string strCountExceededMax {
            get {
                return ResourceManager.GetString("strCountExceededMax", resourceCulture);
            }
        }
        
        public static string strCountMaxIsExceeded {
            get {
                return ResourceManager.GetString("strCountMaxIsExceeded", resourceCulture);
            }
        }
        
        public static string strCRActivated {
            get {
                return ResourceManager.GetString("strCRActivated", resourceCulture);
            }
        }
        
        public static string strCRChangedBus {
            get {
                return ResourceManager.GetString("strCRChangedBus", resourceCulture);
            }
        }
        
        public static string strCRChangedId {
            get {
                return ResourceManager.GetString("strCRChangedId", resourceCulture);
            }
        }
        
        public static string strCreateANewShiftLightConfiguration {
            get {
                return ResourceManager.GetString("strCreateANewShiftLightConfiguration", resourceCulture);
            }
        }
        
        public static string strCreateChannels {
            get {
                return ResourceManager.GetString("strCreateChannels", resourceCulture);
            }
        }
        
        public static string strCreateChar {
            get {
                return ResourceManager.GetString("strCreateChar", resourceCulture);
            }
        }
        
        public static string strCreateDataset {
            get {
                return ResourceManager.GetString("strCreateDataset", resourceCulture);
            }
        }
        
        public static string strCreateDatasetsNonAvailDesc {
            get {
                return ResourceManager.GetString("strCreateDatasetsNonAvailDesc", resourceCulture);
            }
        }
        
        public static string strCreateDatasetsNonAvailMain {
            get {
                return ResourceManager.GetString("strCreateDatasetsNonAvailMain", resourceCulture);
            }
        }
        
        public static string strCreatedSensorMeasFolderMessage {
            get {
                return ResourceManager.GetString("strCreatedSensorMeasFolderMessage", resourceCulture);
            }
        }
        
        public static string strCreateEditSensorDesc {
            get {
                return ResourceManager.GetString("strCreateEditSensorDesc", resourceCulture);
            }
        }
        
        public static string strCreateEditSensorTitle {
            get {
                return ResourceManager.GetString("strCreateEditSensorTitle", resourceCulture);
            }
        }
        
        public static string strCreateMasterDeviceFailed {
            get {
                return ResourceManager.GetString("strCreateMasterDeviceFailed", resourceCulture);
            }
        }
        
        public static string strCreateMeas {
            get {
                return ResourceManager.GetString("strCreateMeas", resourceCulture);
            }
        }
        
        public static string strCreateMeasViews {
            get {
                return ResourceManager.GetString("strCreateMeasViews", resourceCulture);
            }
        }
        
        public static string strCreateMenuChannelDesc {
            get {
                return ResourceManager.GetString("strCreateMenuChannelDesc", resourceCulture);
            }
        }
        
        public static string strCreateNewDevice {
            get {
                return ResourceManager.GetString("strCreateNewDevice", resourceCulture);
            }
        }
        
        public static string strCreateNewLEDPattern {
            get {
                return ResourceManager.GetString("strCreateNewLEDPattern", resourceCulture);
            }
        }
        
        public static string strCreatingConfiguration {
            get {
                return ResourceManager.GetString("strCreatingConfiguration", resourceCulture);
            }
        }
        
        public static string strCRInvalidBusIdx1 {
            get {
                return ResourceManager.GetString("strCRInvalidBusIdx1", resourceCulture);
            }
        }
        
        public static string strCRInvalidBusIdx2 {
            get {
                return ResourceManager.GetString("strCRInvalidBusIdx2", resourceCulture);
            }
        }
        
        public static string strCRInvalidId {
            get {
                return ResourceManager.GetString("strCRInvalidId", resourceCulture);
            }
        }
        
        public static string strCritChangeCmds {
            get {
                return ResourceManager.GetString("strCritChangeCmds", resourceCulture);
            }
        }
        
        public static string strCROutBusUsed {
            get {
                return ResourceManager.GetString("strCROutBusUsed", resourceCulture);
            }
        }
        
        public static string strCROutIdUsed {
            get {
                return ResourceManager.GetString("strCROutIdUsed", resourceCulture);
            }
        }
        
        public static string strCRText {
            get {
                return ResourceManager.GetString("strCRText", resourceCulture);
            }
        }
        
        public static string strCSV {
            get {
                return ResourceManager.GetString("strCSV", resourceCulture);
            }
        }
        
        public static string strCSVFileFilter {
            get {
                return ResourceManager.GetString("strCSVFileFilter", resourceCulture);
            }
        }
        
        public static string strCtoDtoDiffers {
            get {
                return ResourceManager.GetString("strCtoDtoDiffers", resourceCulture);
            }
        }
        
        public static string strCurrent {
            get {
                return ResourceManager.GetString("strCurrent", resourceCulture);
            }
        }
        
        public static string strCurrentMeasuringMedia {
            get {
                return ResourceManager.GetString("strCurrentMeasuringMedia", resourceCulture);
            }
        }
        
        public static string strCustomECUDescription {
            get {
                return ResourceManager.GetString("strCustomECUDescription", resourceCulture);
            }
        }
        
        public static string strCustomECUName {
            get {
                return ResourceManager.GetString("strCustomECUName", resourceCulture);
            }
        }
        
        public static string strCustomerDefinedTbxElement {
            get {
                return ResourceManager.GetString("strCustomerDefinedTbxElement", resourceCulture);
            }
        }
        
        public static string strDashAddNew {
            get {
                return ResourceManager.GetString("strDashAddNew", resourceCulture);
            }
        }
        
        public static string strDashEdit {
            get {
                return ResourceManager.GetString("strDashEdit", resourceCulture);
            }
        }
        
        public static string strDataDiffersOnECU {
            get {
                return ResourceManager.GetString("strDataDiffersOnECU", resourceCulture);
            }
        }
        
        public static string strDataDownload {
            get {
                return ResourceManager.GetString("strDataDownload", resourceCulture);
            }
        }
        
        public static string strDataDownloadCancelled {
            get {
                return ResourceManager.GetString("strDataDownloadCancelled", resourceCulture);
            }
        }
        
        public static string strDataDownloadDetailed {
            get {
                return ResourceManager.GetString("strDataDownloadDetailed", resourceCulture);
            }
        }
        
        public static string strDataDownloadFailed {
            get {
                return ResourceManager.GetString("strDataDownloadFailed", resourceCulture);
            }
        }
        
        public static string strDataDownloadFailedEx {
            get {
                return ResourceManager.GetString("strDataDownloadFailedEx", resourceCulture);
            }
        }
        
        public static string strDataDownloadSuccessful {
            get {
                return ResourceManager.GetString("strDataDownloadSuccessful", resourceCulture);
            }
        }
        
        public static string strDataDownloadSyncCancelled {
            get {
                return ResourceManager.GetString("strDataDownloadSyncCancelled", resourceCulture);
            }
        }
        
        public static string strDataDownloadSyncFailed {
            get {
                return ResourceManager.GetString("strDataDownloadSyncFailed", resourceCulture);
            }
        }
        
        public static string strDataDownloadText {
            get {
                return ResourceManager.GetString("strDataDownloadText", resourceCulture);
            }
        }
        
        public static string strDataExchange {
            get {
                return ResourceManager.GetString("strDataExchange", resourceCulture);
            }
        }
        
        public static string strDataExportExtensionValidation {
            get {
                return ResourceManager.GetString("strDataExportExtensionValidation", resourceCulture);
            }
        }
        
        public static string strDataFileFilter {
            get {
                return ResourceManager.GetString("strDataFileFilter", resourceCulture);
            }
        }
        
        public static string strDataFileImportSuccessfulMsg {
            get {
                return ResourceManager.GetString("strDataFileImportSuccessfulMsg", resourceCulture);
            }
        }
        
        public static string strDataInfoBlockedDetails {
            get {
                return ResourceManager.GetString("strDataInfoBlockedDetails", resourceCulture);
            }
        }
        
        public static string strDataInfoNoDetails {
            get {
                return ResourceManager.GetString("strDataInfoNoDetails", resourceCulture);
            }
        }
        
        public static string strDataInfoSource {
            get {
                return ResourceManager.GetString("strDataInfoSource", resourceCulture);
            }
        }
        
        public static string strDataInfoViewNoProvider {
            get {
                return ResourceManager.GetString("strDataInfoViewNoProvider", resourceCulture);
            }
        }
        
        public static string strDataInvisibleToolTip {
            get {
                return ResourceManager.GetString("strDataInvisibleToolTip", resourceCulture);
            }
        }
        
        public static string strDataRateKb {
            get {
                return ResourceManager.GetString("strDataRateKb", resourceCulture);
            }
        }
        
        public static string strDatasetActivate {
            get {
                return ResourceManager.GetString("strDatasetActivate", resourceCulture);
            }
        }
        
        public static string strDatasetActivatingInProgress {
            get {
                return ResourceManager.GetString("strDatasetActivatingInProgress", resourceCulture);
            }
        }
        
        public static string strDatasetActivationFailed {
            get {
                return ResourceManager.GetString("strDatasetActivationFailed", resourceCulture);
            }
        }
        
        public static string strDatasetCreateDesc {
            get {
                return ResourceManager.GetString("strDatasetCreateDesc", resourceCulture);
            }
        }
        
        public static string strDatasetCreateMain {
            get {
                return ResourceManager.GetString("strDatasetCreateMain", resourceCulture);
            }
        }
        
        public static string strDatasetCreateTitle {
            get {
                return ResourceManager.GetString("strDatasetCreateTitle", resourceCulture);
            }
        }
        
        public static string strDatasetCreationSuccessful {
            get {
                return ResourceManager.GetString("strDatasetCreationSuccessful", resourceCulture);
            }
        }
        
        public static string strDatasetMgr {
            get {
                return ResourceManager.GetString("strDatasetMgr", resourceCulture);
            }
        }
        
        public static string strDatasetToSaveNotFound {
            get {
                return ResourceManager.GetString("strDatasetToSaveNotFound", resourceCulture);
            }
        }
        
        public static string strDatasheetFilter {
            get {
                return ResourceManager.GetString("strDatasheetFilter", resourceCulture);
            }
        }
        
        public static string strDataSynchronizationCancelled {
            get {
                return ResourceManager.GetString("strDataSynchronizationCancelled", resourceCulture);
            }
        }
        
        public static string strDataUpload {
            get {
                return ResourceManager.GetString("strDataUpload", resourceCulture);
            }
        }
        
        public static string strDataUploadCancelled {
            get {
                return ResourceManager.GetString("strDataUploadCancelled", resourceCulture);
            }
        }
        
        public static string strDataUploadDetailed {
            get {
                return ResourceManager.GetString("strDataUploadDetailed", resourceCulture);
            }
        }
        
        public static string strDataUploadFailed {
            get {
                return ResourceManager.GetString("strDataUploadFailed", resourceCulture);
            }
        }
        
        public static string strDataUploadSyncCancelled {
            get {
                return ResourceManager.GetString("strDataUploadSyncCancelled", resourceCulture);
            }
        }
        
        public static string strDataUploadSyncFailed {
            get {
                return ResourceManager.GetString("strDataUploadSyncFailed", resourceCulture);
            }
        }
        
        public static string strDataUploadText {
            get {
                return ResourceManager.GetString("strDataUploadText", resourceCulture);
            }
        }
        
        public static string strDATFailed {
            get {
                return ResourceManager.GetString("strDATFailed", resourceCulture);
            }
        }
        
        public static string strDatFileAssigned {
            get {
                return ResourceManager.GetString("strDatFileAssigned", resourceCulture);
            }
        }
        
        public static string strDATFileFailed {
            get {
                return ResourceManager.GetString("strDATFileFailed", resourceCulture);
            }
        }
        
        public static string strDBC_BADEF {
            get {
                return ResourceManager.GetString("strDBC_BADEF", resourceCulture);
            }
        }
        
        public static string strDBCExportTofile {
            get {
                return ResourceManager.GetString("strDBCExportTofile", resourceCulture);
            }
        }
        
        public static string strDBCExportTofileFinished {
            get {
                return ResourceManager.GetString("strDBCExportTofileFinished", resourceCulture);
            }
        }
        
        public static string strDBCFailed2Parse {
            get {
                return ResourceManager.GetString("strDBCFailed2Parse", resourceCulture);
            }
        }
        
        public static string strDBCFailed2ParseChannel {
            get {
                return ResourceManager.GetString("strDBCFailed2ParseChannel", resourceCulture);
            }
        }
        
        public static string strDBCFailed2ParseChannelFormat {
            get {
                return ResourceManager.GetString("strDBCFailed2ParseChannelFormat", resourceCulture);
            }
        }
        
        public static string strDbcFileFilter {
            get {
                return ResourceManager.GetString("strDbcFileFilter", resourceCulture);
            }
        }
        
        public static string strDBCFileNoContent {
            get {
                return ResourceManager.GetString("strDBCFileNoContent", resourceCulture);
            }
        }
        
        public static string strDBCHeader {
            get {
                return ResourceManager.GetString("strDBCHeader", resourceCulture);
            }
        }
        
        public static string strDBCIgnoreMeasurementMessage {
            get {
                return ResourceManager.GetString("strDBCIgnoreMeasurementMessage", resourceCulture);
            }
        }
        
        public static string strDBCImportDesc {
            get {
                return ResourceManager.GetString("strDBCImportDesc", resourceCulture);
            }
        }
        
        public static string strDBCImported {
            get {
                return ResourceManager.GetString("strDBCImported", resourceCulture);
            }
        }
        
        public static string strDBCImportHdr {
            get {
                return ResourceManager.GetString("strDBCImportHdr", resourceCulture);
            }
        }
        
        public static string strDBCImportMissingSignals {
            get {
                return ResourceManager.GetString("strDBCImportMissingSignals", resourceCulture);
            }
        }
        
        public static string strDBCImportMissingSignalsQuery {
            get {
                return ResourceManager.GetString("strDBCImportMissingSignalsQuery", resourceCulture);
            }
        }
        
        public static string strDBCImportNonUniqueIDs {
            get {
                return ResourceManager.GetString("strDBCImportNonUniqueIDs", resourceCulture);
            }
        }
        
        public static string strDBCImportSelect {
            get {
                return ResourceManager.GetString("strDBCImportSelect", resourceCulture);
            }
        }
        
        public static string strDBCImportSelectMissing {
            get {
                return ResourceManager.GetString("strDBCImportSelectMissing", resourceCulture);
            }
        }
        
        public static string strDCMCalibDataDesc {
            get {
                return ResourceManager.GetString("strDCMCalibDataDesc", resourceCulture);
            }
        }
        
        public static string strDCPCompatMissing {
            get {
                return ResourceManager.GetString("strDCPCompatMissing", resourceCulture);
            }
        }
        
        public static string strDCPFailed {
            get {
                return ResourceManager.GetString("strDCPFailed", resourceCulture);
            }
        }
        
        public static string strDDU10Description {
            get {
                return ResourceManager.GetString("strDDU10Description", resourceCulture);
            }
        }
        
        public static string strDDU10Name {
            get {
                return ResourceManager.GetString("strDDU10Name", resourceCulture);
            }
        }
        
        public static string strDDU11Description {
            get {
                return ResourceManager.GetString("strDDU11Description", resourceCulture);
            }
        }
        
        public static string strDDU11Name {
            get {
                return ResourceManager.GetString("strDDU11Name", resourceCulture);
            }
        }
        
        public static string strDDU7Description {
            get {
                return ResourceManager.GetString("strDDU7Description", resourceCulture);
            }
        }
        
        public static string strDDU7Name {
            get {
                return ResourceManager.GetString("strDDU7Name", resourceCulture);
            }
        }
        
        public static string strDDU8Description {
            get {
                return ResourceManager.GetString("strDDU8Description", resourceCulture);
            }
        }
        
        public static string strDDU8Name {
            get {
                return ResourceManager.GetString("strDDU8Name", resourceCulture);
            }
        }
        
        public static string strDDU9Description {
            get {
                return ResourceManager.GetString("strDDU9Description", resourceCulture);
            }
        }
        
        public static string strDDU9Name {
            get {
                return ResourceManager.GetString("strDDU9Name", resourceCulture);
            }
        }
        
        public static string strDDUS2Plus {
            get {
                return ResourceManager.GetString("strDDUS2Plus", resourceCulture);
            }
        }
        
        public static string strDDUS2PlusDescription {
            get {
                return ResourceManager.GetString("strDDUS2PlusDescription", resourceCulture);
            }
        }
        
        public static string strDDUS2PlusName {
            get {
                return ResourceManager.GetString("strDDUS2PlusName", resourceCulture);
            }
        }
        
        public static string strDDUXFileOpenButtonText {
            get {
                return ResourceManager.GetString("strDDUXFileOpenButtonText", resourceCulture);
            }
        }
        
        public static string strDeactivate {
            get {
                return ResourceManager.GetString("strDeactivate", resourceCulture);
            }
        }
        
        public static string strDefault {
            get {
                return ResourceManager.GetString("strDefault", resourceCulture);
            }
        }
        
        public static string strDefaultFileFilter {
            get {
                return ResourceManager.GetString("strDefaultFileFilter", resourceCulture);
            }
        }
        
        public static string strDefMeasChars {
            get {
                return ResourceManager.GetString("strDefMeasChars", resourceCulture);
            }
        }
        
        public static string strDeleteDatasetContent {
            get {
                return ResourceManager.GetString("strDeleteDatasetContent", resourceCulture);
            }
        }
        
        public static string strDeleteDatasetMultiMain {
            get {
                return ResourceManager.GetString("strDeleteDatasetMultiMain", resourceCulture);
            }
        }
        
        public static string strDeleteDatasetSingleMain {
            get {
                return ResourceManager.GetString("strDeleteDatasetSingleMain", resourceCulture);
            }
        }
        
        public static string strDeleteDatasetTitle {
            get {
                return ResourceManager.GetString("strDeleteDatasetTitle", resourceCulture);
            }
        }
        
        public static string strDeleteDeviceVehicleSourceContent {
            get {
                return ResourceManager.GetString("strDeleteDeviceVehicleSourceContent", resourceCulture);
            }
        }
        
        public static string strDeleteDeviceVehicleSourceMain {
            get {
                return ResourceManager.GetString("strDeleteDeviceVehicleSourceMain", resourceCulture);
            }
        }
        
        public static string strDeletedMsg {
            get {
                return ResourceManager.GetString("strDeletedMsg", resourceCulture);
            }
        }
        
        public static string strDeleteLedSourcesContent {
            get {
                return ResourceManager.GetString("strDeleteLedSourcesContent", resourceCulture);
            }
        }
        
        public static string strDeleteLedSourcesTitle {
            get {
                return ResourceManager.GetString("strDeleteLedSourcesTitle", resourceCulture);
            }
        }
        
        public static string strDeleteMux {
            get {
                return ResourceManager.GetString("strDeleteMux", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingData {
            get {
                return ResourceManager.GetString("strDeleteRecordingData", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingDataFailed {
            get {
                return ResourceManager.GetString("strDeleteRecordingDataFailed", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingDataFailedToChangeDir {
            get {
                return ResourceManager.GetString("strDeleteRecordingDataFailedToChangeDir", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingDataPartEmpty {
            get {
                return ResourceManager.GetString("strDeleteRecordingDataPartEmpty", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingDataQueryDesc {
            get {
                return ResourceManager.GetString("strDeleteRecordingDataQueryDesc", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingDataQueryMain {
            get {
                return ResourceManager.GetString("strDeleteRecordingDataQueryMain", resourceCulture);
            }
        }
        
        public static string strDeleteRecordingDataSuccess {
            get {
                return ResourceManager.GetString("strDeleteRecordingDataSuccess", resourceCulture);
            }
        }
        
        public static string strDeleteTelemetryChannelContent {
            get {
                return ResourceManager.GetString("strDeleteTelemetryChannelContent", resourceCulture);
            }
        }
        
        public static string strDeleteTelemetryChannelMain {
            get {
                return ResourceManager.GetString("strDeleteTelemetryChannelMain", resourceCulture);
            }
        }
    }
}
