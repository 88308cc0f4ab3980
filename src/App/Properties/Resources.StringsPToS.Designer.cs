namespace App.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Preserve MS6 Sport devices.
        /// </summary>
        public static string strPreserveMS6 {
            get => ResourceManager.GetString("strPreserveMS6", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press ESCAPE to Cancel.
        /// </summary>
        public static string strPressEscToCancel {
            get => ResourceManager.GetString("strPressEscToCancel", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The pre-trigger time is higher than the maximum limit.
        ///The pre-trigger time is set to its maximum allowed time.
        ///Please note that the maximum pre-trigger time may vary depending on the measurement duration.
        /// </summary>
        public static string strPreTriggerMaxMissing {
            get => ResourceManager.GetString("strPreTriggerMaxMissing", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page should not be changed to a work page as it is used by the following display:
        ///{0}..
        /// </summary>
        public static string strPreventChangeToWpMsg {
            get => ResourceManager.GetString("strPreventChangeToWpMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting Firmware flash process....
        /// </summary>
        public static string strPrgFWStart {
            get => ResourceManager.GetString("strPrgFWStart", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for firmware flash process result....
        /// </summary>
        public static string strPrgFWWait {
            get => ResourceManager.GetString("strPrgFWWait", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ECUID.
        /// </summary>
        public static string strPrjErrId {
            get => ResourceManager.GetString("strPrjErrId", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ECUIDs should be unique in a project. Please review the device property.
        /// </summary>
        public static string strPrjErrIdNotUnique {
            get => ResourceManager.GetString("strPrjErrIdNotUnique", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path to A2L or HEX not found.
        /// </summary>
        public static string strProgramA2LHexNotFound {
            get => ResourceManager.GetString("strProgramA2LHexNotFound", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Application Archive.
        /// </summary>
        public static string strProgramArchiveChange {
            get => ResourceManager.GetString("strProgramArchiveChange", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing Application Archive....
        /// </summary>
        public static string strProgramArchiveChangingInProgress {
            get => ResourceManager.GetString("strProgramArchiveChangingInProgress", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Programming failed.
        /// </summary>
        public static string strProgramFailed {
            get => ResourceManager.GetString("strProgramFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path to initial file (if) not found.
        /// </summary>
        public static string strProgramIfNotFound {
            get => ResourceManager.GetString("strProgramIfNotFound", resourceCulture);
        }
        
        /// <summary>
        ///    Program progress (%).
        /// </summary>
        public static string strProgramInProgess {
            get => ResourceManager.GetString("strProgramInProgess", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path to segment (srec) files not found.
        /// </summary>
        public static string strProgramSegsNotFound {
            get => ResourceManager.GetString("strProgramSegsNotFound", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready to Program.
        /// </summary>
        public static string strProgramStatusReady {
            get => ResourceManager.GetString("strProgramStatusReady", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize MS 6CAN Measurement Channels.
        /// </summary>
        public static string strProgramStatusSyncChannels {
            get => ResourceManager.GetString("strProgramStatusSyncChannels", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronzing Measurement Channels....
        /// </summary>
        public static string strProgramStatusSyncChannelsInProgress {
            get => ResourceManager.GetString("strProgramStatusSyncChannelsInProgress", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Characteristics Sync....
        /// </summary>
        public static string strProgramStatusSyncCharacteristics {
            get => ResourceManager.GetString("strProgramStatusSyncCharacteristics", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronizing Calibration Constants....
        /// </summary>
        public static string strProgramStatusSyncCharacteristicsInProgress {
            get => ResourceManager.GetString("strProgramStatusSyncCharacteristicsInProgress", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to * Project changed, please save *.
        /// </summary>
        public static string strProjectChanged {
            get => ResourceManager.GetString("strProjectChanged", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set export dir before editing.
        /// </summary>
        public static string strProjectExportSaveErr {
            get => ResourceManager.GetString("strProjectExportSaveErr", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MpaProject.
        /// </summary>
        public static string strProjectExt {
            get => ResourceManager.GetString("strProjectExt", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Files (*.mpaprj;*.zip)|*.MpaPrj;*.zip.
        /// </summary>
        public static string strProjectFileFilter {
            get => ResourceManager.GetString("strProjectFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects.
        /// </summary>
        public static string strProjects {
            get => ResourceManager.GetString("strProjects", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License File Cannot be Opened...
        /// </summary>
        public static string strProjLicFileFail {
            get => ResourceManager.GetString("strProjLicFileFail", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string strProps {
            get => ResourceManager.GetString("strProps", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties and Parameters.
        /// </summary>
        public static string strPropsPar {
            get => ResourceManager.GetString("strPropsPar", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (no access).
        /// </summary>
        public static string strProtected {
            get => ResourceManager.GetString("strProtected", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        public static string strProviderDevices {
            get => ResourceManager.GetString("strProviderDevices", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displays.
        /// </summary>
        public static string strProviderDisplays {
            get => ResourceManager.GetString("strProviderDisplays", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement Elements.
        /// </summary>
        public static string strProviderMeasurementElements {
            get => ResourceManager.GetString("strProviderMeasurementElements", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement Sources.
        /// </summary>
        public static string strProviderMeasurementSources {
            get => ResourceManager.GetString("strProviderMeasurementSources", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Project files or MotoHawk Simulink AFS (*.psa2l*;*.mdf)|*.psa2l*;*.mdf.
        /// </summary>
        public static string strPSTA2lFileFilter {
            get => ResourceManager.GetString("strPSTA2lFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to Merge Projects.
        /// </summary>
        public static string strPSTFailedToMerge {
            get => ResourceManager.GetString("strPSTFailedToMerge", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Project files (*.psa2l*;*.mdf)|*.psa2l*;*.mdf.
        /// </summary>
        public static string strPSTFileFilter {
            get => ResourceManager.GetString("strPSTFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PST- Introduction.
        /// </summary>
        public static string strPstHeader {
            get => ResourceManager.GetString("strPstHeader", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If the system is installed under &quot;Program Files&quot;, selecting the same folder may require permission. The wizard will retry with permission if needed..
        /// </summary>
        public static string strPstLocationDesc {
            get => ResourceManager.GetString("strPstLocationDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 - Project Output Location.
        /// </summary>
        public static string strPstLocationHeader {
            get => ResourceManager.GetString("strPstLocationHeader", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Setup Tool.
        /// </summary>
        public static string strPSTPrompt {
            get => ResourceManager.GetString("strPSTPrompt", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Project Files with A2L Files (*.psa2l*;*.mdf)|*.psa2l*;*.mdf.
        /// </summary>
        public static string strPSTPSVA2LA2VFileFilter {
            get => ResourceManager.GetString("strPSTPSVA2LA2VFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Project files without A2L Files (*.psa2l*;*.mdf)|*.psa2l*;*.mdf.
        /// </summary>
        public static string strPSTPSVFileFilter {
            get => ResourceManager.GetString("strPSTPSVFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing MpaDisplayDefinition entry..
        /// </summary>
        public static string strPstValidationDisplayDefinitionMissing {
            get => ResourceManager.GetString("strPstValidationDisplayDefinitionMissing", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error when loading toolbox xml file..
        /// </summary>
        public static string strPstValidationErrorLoadingToolboxXml {
            get => ResourceManager.GetString("strPstValidationErrorLoadingToolboxXml", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing gapp file..
        /// </summary>
        public static string strPstValidationGappFileMissing {
            get => ResourceManager.GetString("strPstValidationGappFileMissing", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices specified in project requires emotas rolling toolbox.xml of version {0} or higher. The toolbox.xml file available in the project configuration is of version:{1}..
        /// </summary>
        public static string strPstValidationToolboxXmlVersionWrong {
            get => ResourceManager.GetString("strPstValidationToolboxXmlVersionWrong", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MotoTune file supports setup with CAN and USB target..
        /// </summary>
        public static string strPSU_F1Description {
            get => ResourceManager.GetString("strPSU_F1Description", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Mototune.
        /// </summary>
        public static string strPSUCsErr {
            get => ResourceManager.GetString("strPSUCsErr", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MotoTune file does not support setup for standalone device..
        /// </summary>
        public static string strPSUDescription {
            get => ResourceManager.GetString("strPSUDescription", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mototune file.
        /// </summary>
        public static string strPSUErr {
            get => ResourceManager.GetString("strPSUErr", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MotoTune File (*.mototune)|*.mototune.
        /// </summary>
        public static string strPSUF1Name {
            get => ResourceManager.GetString("strPSUF1Name", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MotoTune File Selection.
        /// </summary>
        public static string strPSUName {
            get => ResourceManager.GetString("strPSUName", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Project files without A2L (*.psa2l*;*.a2l*;*.mdf)|*.psa2l*;*.a2l*;*.mdf.
        /// </summary>
        public static string strPSVA2VFileFilter {
            get => ResourceManager.GetString("strPSVA2VFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device project view without A2L (*.psv*)|*.psv*.
        /// </summary>
        public static string strPSVFileFilter {
            get => ResourceManager.GetString("strPSVFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pull-up/down and beep values of MS6 will be migrated.
        /// </summary>
        public static string strPullupValueMigration {
            get => ResourceManager.GetString("strPullupValueMigration", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password must be non-empty..
        /// </summary>
        public static string strPWHintEmpty {
            get => ResourceManager.GetString("strPWHintEmpty", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password must only contain 0-9, A-Z and space..
        /// </summary>
        public static string strPWHintInvalid {
            get => ResourceManager.GetString("strPWHintInvalid", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A temporary password is used, and cannot be changed..
        /// </summary>
        public static string strPWHintModified {
            get => ResourceManager.GetString("strPWHintModified", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If left empty, the password will be cleared..
        /// </summary>
        public static string strPWHintNotEmpty {
            get => ResourceManager.GetString("strPWHintNotEmpty", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password must be printable..
        /// </summary>
        public static string strPWHintPrt {
            get => ResourceManager.GetString("strPWHintPrt", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only printable (0-9, A-Z or whitespace) is allowed in the password..
        /// </summary>
        public static string strPWIllegal {
            get => ResourceManager.GetString("strPWIllegal", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can not change a temporary password..
        /// </summary>
        public static string strPWModified {
            get => ResourceManager.GetString("strPWModified", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password Out of Bound.
        /// </summary>
        public static string strPWMOut {
            get => ResourceManager.GetString("strPWMOut", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password is out of bound..
        /// </summary>
        public static string strPWMOutDesc {
            get => ResourceManager.GetString("strPWMOutDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passwords do not match..
        /// </summary>
        public static string strPWNotMatch {
            get => ResourceManager.GetString("strPWNotMatch", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong password..
        /// </summary>
        public static string strPWWrong {
            get => ResourceManager.GetString("strPWWrong", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid product license found. If you would like to use license free features, please remove the QuickFileAgent Configuration xml in the Emotas Project.
        /// </summary>
        public static string strQFAgentErrorContent {
            get => ResourceManager.GetString("strQFAgentErrorContent", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Required.
        /// </summary>
        public static string strQFAgentErrorMain {
            get => ResourceManager.GetString("strQFAgentErrorMain", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QuickFileAgent_Configuration.xml.
        /// </summary>
        public static string strQFAgentFilename {
            get => ResourceManager.GetString("strQFAgentFilename", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following channels created manually cannot be mapped to the device after synchronizing the project to the device.
        ///Would you like to delete those channels from the project?.
        /// </summary>
        public static string strQueMsgDescManually {
            get => ResourceManager.GetString("strQueMsgDescManually", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Manual created Channels.
        /// </summary>
        public static string strQueMsgMainManually {
            get => ResourceManager.GetString("strQueMsgMainManually", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete?.
        /// </summary>
        public static string strQueryDelete {
            get => ResourceManager.GetString("strQueryDelete", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete this recording?.
        /// </summary>
        public static string strQueryDeleteDesc {
            get => ResourceManager.GetString("strQueryDeleteDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete this ECU?.
        /// </summary>
        public static string strQueryDeleteECUDesc {
            get => ResourceManager.GetString("strQueryDeleteECUDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete CAN Out mapping which is no longer activly used for any messages?.
        /// </summary>
        public static string strQueryDeleteEmptyCanOut {
            get => ResourceManager.GetString("strQueryDeleteEmptyCanOut", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete this message?.
        /// </summary>
        public static string strQueryDeleteMsg {
            get => ResourceManager.GetString("strQueryDeleteMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assign ECU?.
        /// </summary>
        public static string strQueryECUID {
            get => ResourceManager.GetString("strQueryECUID", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 or more CAN response messages have been removed from CAN OUT {0}: 
        ///{1}.
        /// </summary>
        public static string strQueryRemoveElements {
            get => ResourceManager.GetString("strQueryRemoveElements", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Removing Response Message.
        /// </summary>
        public static string strQueryRemoveElementsMain {
            get => ResourceManager.GetString("strQueryRemoveElementsMain", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Race mode configuration.
        /// </summary>
        public static string strRaceModeConfiguration {
            get => ResourceManager.GetString("strRaceModeConfiguration", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit the active track.
        /// </summary>
        public static string strRaceTrackActiveTT {
            get => ResourceManager.GetString("strRaceTrackActiveTT", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a new track.
        /// </summary>
        public static string strRaceTrackAddNew {
            get => ResourceManager.GetString("strRaceTrackAddNew", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Following changes can only have an effect after the device reset.
        /// </summary>
        public static string strRaceTrackChangedMsg {
            get => ResourceManager.GetString("strRaceTrackChangedMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is a Race Track located in your project folder. Do you want to remove the Race Track?.
        /// </summary>
        public static string strRaceTrackDeleteQuery {
            get => ResourceManager.GetString("strRaceTrackDeleteQuery", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string strRaceTrackEdit {
            get => ResourceManager.GetString("strRaceTrackEdit", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the GPS location of the selected track.
        /// </summary>
        public static string strRaceTrackSetGPSLocation {
            get => ResourceManager.GetString("strRaceTrackSetGPSLocation", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select track to edit.
        /// </summary>
        public static string strRaceTrackTT {
            get => ResourceManager.GetString("strRaceTrackTT", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some CAN messages were converted to alternative rates, select upload to write the changes to the device..
        /// </summary>
        public static string strRateConvertedToFallback {
            get => ResourceManager.GetString("strRateConvertedToFallback", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found limitations in the actual hardware rates, please modify sample rates.
        /// </summary>
        public static string strRateError {
            get => ResourceManager.GetString("strRateError", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limitations in the hardware result in the following CAN Input rates:.
        /// </summary>
        public static string strRateMsg {
            get => ResourceManager.GetString("strRateMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some CAN messages needed to be modified as the configured rates are not available.
        ///If needed review the new rates and adjust or confirm them.
        /// </summary>
        public static string strRateNotAvailableAnymore {
            get => ResourceManager.GetString("strRateNotAvailableAnymore", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attention: Due to limitations in the hardware , it is no longer possible to configure all rates as expected, especially the following Network Capture traffic rates:.
        /// </summary>
        public static string strRateRedFactor {
            get => ResourceManager.GetString("strRateRedFactor", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN Communication Rates.
        /// </summary>
        public static string strRatesChg {
            get => ResourceManager.GetString("strRatesChg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To lower the bus load of unused channels, the device automatically disables channels when the device is inactive. To activate the dactivated channels, generate activity (e.g. by pressing a button or using RaceMode) or clear the state with the &apos;Clear Channel Activation State&apos; action as described in the Application Note ProjectConfiguration..
        /// </summary>
        public static string strReactivationPageInfo {
            get => ResourceManager.GetString("strReactivationPageInfo", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device channels auto deactivation.
        /// </summary>
        public static string strReactivationPageTitle {
            get => ResourceManager.GetString("strReactivationPageTitle", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read file from ECU.
        /// </summary>
        public static string strReadFileFromECU {
            get => ResourceManager.GetString("strReadFileFromECU", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to read from the device. Reset device..
        /// </summary>
        public static string strReadFromDevFailed {
            get => ResourceManager.GetString("strReadFromDevFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ReadOnly.
        /// </summary>
        public static string strReadOnly {
            get => ResourceManager.GetString("strReadOnly", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to close the project?.
        /// </summary>
        public static string strReallyCloseProject {
            get => ResourceManager.GetString("strReallyCloseProject", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limit Number of Selected Measurement Channels.
        /// </summary>
        public static string strRecLimitChn {
            get => ResourceManager.GetString("strRecLimitChn", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Measurement Data Rate for Recording Logging (MS6 Pro 512 only).
        /// </summary>
        public static string strRecLimitChnRate {
            get => ResourceManager.GetString("strRecLimitChnRate", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not modify channels without enabled Override Source..
        /// </summary>
        public static string strRecLimitChnSRate {
            get => ResourceManager.GetString("strRecLimitChnSRate", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Recording Data Rate.
        /// </summary>
        public static string strRecLimitDataRate {
            get => ResourceManager.GetString("strRecLimitDataRate", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording Name.
        /// </summary>
        public static string strRecName {
            get => ResourceManager.GetString("strRecName", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recording name is not valid - please choose a different name.
        /// </summary>
        public static string strRecNameInvalid {
            get => ResourceManager.GetString("strRecNameInvalid", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oops, no data recorded. Start RaceMode or use the RaceLogger command before ECU poweroff to record data..
        /// </summary>
        public static string strRecNotLogged {
            get => ResourceManager.GetString("strRecNotLogged", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recording could not be started because the recordings folder could not be created.
        ///Erasing the device storage may solve the problem..
        /// </summary>
        public static string strRecordingDirNotCreated {
            get => ResourceManager.GetString("strRecordingDirNotCreated", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recording was not stopped correctly. Reset the device to save this recording..
        /// </summary>
        public static string strRecordingFailed {
            get => ResourceManager.GetString("strRecordingFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording started.
        /// </summary>
        public static string strRecordingStarted {
            get => ResourceManager.GetString("strRecordingStarted", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recording could not be started..
        /// </summary>
        public static string strRecordingStartFailed {
            get => ResourceManager.GetString("strRecordingStartFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accessing the storage of the device failed..
        /// </summary>
        public static string strRecordingStorageAccessFailed {
            get => ResourceManager.GetString("strRecordingStorageAccessFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording storage cleared in {0} seconds.
        /// </summary>
        public static string strRecordingStorageCleared {
            get => ResourceManager.GetString("strRecordingStorageCleared", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording stopped successfully.
        /// </summary>
        public static string strRecordingSuccessful {
            get => ResourceManager.GetString("strRecordingSuccessful", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current configuration requires a logging frequency of {0:N2}kHz, the maximum frequcency offered by the device is {1:N0}kHz.
        ///As a resultthe erformance of the Recording and Race Mode functionality might be impacted.
        /// </summary>
        public static string strRecRateMsg {
            get => ResourceManager.GetString("strRecRateMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redo.
        /// </summary>
        public static string strRedo {
            get => ResourceManager.GetString("strRedo", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Not Found.
        /// </summary>
        public static string strRefChannelNotFound {
            get => ResourceManager.GetString("strRefChannelNotFound", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Page.
        /// </summary>
        public static string strRefPage {
            get => ResourceManager.GetString("strRefPage", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WP.
        /// </summary>
        public static string strRefPageShort {
            get => ResourceManager.GetString("strRefPageShort", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string strRefresh {
            get => ResourceManager.GetString("strRefresh", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying of Referenced to Work Page is in progress..
        /// </summary>
        public static string strRefToWorkPageCopyingIsInProgress {
            get => ResourceManager.GetString("strRefToWorkPageCopyingIsInProgress", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove all cloud applications?.
        /// </summary>
        public static string strRemoveApps {
            get => ResourceManager.GetString("strRemoveApps", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removed one or more links to ambigous objects..
        /// </summary>
        public static string strRemovedAmbigousLinkMsg {
            get => ResourceManager.GetString("strRemovedAmbigousLinkMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Device Parts?.
        /// </summary>
        public static string strRemoveDevicePartsHeader {
            get => ResourceManager.GetString("strRemoveDevicePartsHeader", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removed created LED patterns to maintain correct ordering..
        /// </summary>
        public static string strRemovedLEDPatterns {
            get => ResourceManager.GetString("strRemovedLEDPatterns", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove the selected cloud applications?.
        /// </summary>
        public static string strRemoveSelectedApps {
            get => ResourceManager.GetString("strRemoveSelectedApps", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove the selected Component instances?.
        /// </summary>
        public static string strRemoveSelectedDevicePartsDesc {
            get => ResourceManager.GetString("strRemoveSelectedDevicePartsDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to
        ///The source channel was already removed from the project before (e.g. when synchronizing the project with the device or importing a new device project). .
        /// </summary>
        public static string strRemoveSourceCharMsg {
            get => ResourceManager.GetString("strRemoveSourceCharMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I am removing wrong channel. .
        /// </summary>
        public static string strRemovingWrongMeasChannel {
            get => ResourceManager.GetString("strRemovingWrongMeasChannel", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can edit the name of this dataset, please insert new name:.
        /// </summary>
        public static string strRenameDatasetContent {
            get => ResourceManager.GetString("strRenameDatasetContent", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Dataset.
        /// </summary>
        public static string strRenameDatasetTitle {
            get => ResourceManager.GetString("strRenameDatasetTitle", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN Out {0}, was linked to an invalid CAN Out in the previously active A2L. Message {1} referenced this CAN Out..
        /// </summary>
        public static string strRepairedCANOutChannelLinkMsg {
            get => ResourceManager.GetString("strRepairedCANOutChannelLinkMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to
        ///Caution: Removing the deleted channels in the referred parts. If deleted channel is a header of a dynamic axis inside LUT/XY/Table , It recovers with default dataset header..
        /// </summary>
        public static string strRepairedEventTriggerChannelReference {
            get => ResourceManager.GetString("strRepairedEventTriggerChannelReference", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace all Values.
        /// </summary>
        public static string strReplaceAllValues {
            get => ResourceManager.GetString("strReplaceAllValues", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace channel.
        /// </summary>
        public static string strReplaceChannel {
            get => ResourceManager.GetString("strReplaceChannel", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t replace display &apos;{0}&apos; on page &apos;{1}&apos; with the definition of on page &apos;{2}&apos; from your current selection..
        /// </summary>
        public static string strReplaceDisplayFail {
            get => ResourceManager.GetString("strReplaceDisplayFail", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;b&gt; Request Channel for Segment Timing&lt;/b&gt;.
        /// </summary>
        public static string strRequestPageInfo {
            get => ResourceManager.GetString("strRequestPageInfo", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Channel for Segment Time.
        /// </summary>
        public static string strRequestPageTitle {
            get => ResourceManager.GetString("strRequestPageTitle", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string strReset {
            get => ResourceManager.GetString("strReset", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to reset all measurement component suggestions to their default values?.
        /// </summary>
        public static string strResetAllSuggestionQuery {
            get => ResourceManager.GetString("strResetAllSuggestionQuery", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset suggestions for this project.
        ///This action is puses suggestion for dislplays, channel size and positions.
        ///(Only pages with sizes mergible into the disaply area are entirely covered by the suggestion and reset.).
        /// </summary>
        public static string strResetAllSuggestionTT {
            get => ResourceManager.GetString("strResetAllSuggestionTT", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset calibration successful. re-apply calibration from the device (see Commands).
        /// </summary>
        public static string strResetCalibrationMessage {
            get => ResourceManager.GetString("strResetCalibrationMessage", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset failed.
        /// </summary>
        public static string strResetFailed {
            get => ResourceManager.GetString("strResetFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Name.
        /// </summary>
        public static string strResetName {
            get => ResourceManager.GetString("strResetName", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset pin.
        /// </summary>
        public static string strResetPin {
            get => ResourceManager.GetString("strResetPin", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset PIN failed..
        /// </summary>
        public static string strResetPinFailed {
            get => ResourceManager.GetString("strResetPinFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string strResetRef {
            get => ResourceManager.GetString("strResetRef", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset suggestions for this selected page and children.
        ///This action is pauses suggestion for dislplays, channel size and positions.
        ///(Only pages with sizes mergible into the disaply area are entirely covered by the suggestion and reset.).
        /// </summary>
        public static string strResetSuggestionTT {
            get => ResourceManager.GetString("strResetSuggestionTT", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset the page&apos;s tab color to the default value.
        /// </summary>
        public static string strResetTabColor {
            get => ResourceManager.GetString("strResetTabColor", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resized measurement element{0}to default size.
        /// </summary>
        public static string strResizedDisplayElement {
            get => ResourceManager.GetString("strResizedDisplayElement", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resized {0} measurement elements to default size.
        /// </summary>
        public static string strResizedDisplayElements {
            get => ResourceManager.GetString("strResizedDisplayElements", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Resolution Adjustment.
        /// </summary>
        public static string strResolutionAdjustmentHeader {
            get => ResourceManager.GetString("strResolutionAdjustmentHeader", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} measurement elements exceeds boundaries of the display definitions, do you want to adjust positions and sizes?.
        /// </summary>
        public static string strResolutionAdjustmentMessage {
            get => ResourceManager.GetString("strResolutionAdjustmentMessage", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some resources are missing!.
        /// </summary>
        public static string strResourcesMissing {
            get => ResourceManager.GetString("strResourcesMissing", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RPM.
        /// </summary>
        public static string strRevolution {
            get => ResourceManager.GetString("strRevolution", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement channel that represents the engine revolution RPM.
        /// </summary>
        public static string strRevolutionDesc {
            get => ResourceManager.GetString("strRevolutionDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project {0} is locked. Use his pin to access..
        /// </summary>
        public static string strRpNotWriteableMsg {
            get => ResourceManager.GetString("strRpNotWriteableMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sampling Rate in events/sec.
        /// </summary>
        public static string strSamplingRate {
            get => ResourceManager.GetString("strSamplingRate", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as log file.
        /// </summary>
        public static string strSave2LogFile {
            get => ResourceManager.GetString("strSave2LogFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to log.
        /// </summary>
        public static string strSave2LogFileName {
            get => ResourceManager.GetString("strSave2LogFileName", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to save all projects before closing?.
        /// </summary>
        public static string strSaveBeforeClosing {
            get => ResourceManager.GetString("strSaveBeforeClosing", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to save all projects before closing the application?.
        /// </summary>
        public static string strSaveBeforeExit {
            get => ResourceManager.GetString("strSaveBeforeExit", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Following changes to your project were made:.
        /// </summary>
        public static string strSaveMigProjContent {
            get => ResourceManager.GetString("strSaveMigProjContent", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migration of Project Configuration.
        /// </summary>
        public static string strSaveMigProjMain {
            get => ResourceManager.GetString("strSaveMigProjMain", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Migrated Project.
        /// </summary>
        public static string strSaveMigProjTitle {
            get => ResourceManager.GetString("strSaveMigProjTitle", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save project as.
        /// </summary>
        public static string strSaveProjectAs {
            get => ResourceManager.GetString("strSaveProjectAs", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opened project was not saved before due to non existing {0} directory.
        /// </summary>
        public static string strSaveProjectErrNecessaryDirectoryMissing {
            get => ResourceManager.GetString("strSaveProjectErrNecessaryDirectoryMissing", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check unsaved project fail due to {0} error!.
        /// </summary>
        public static string strSaveProjectErrUnknownErroroccurred {
            get => ResourceManager.GetString("strSaveProjectErrUnknownErroroccurred", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to file.
        /// </summary>
        public static string strSaveToFile {
            get => ResourceManager.GetString("strSaveToFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save visibility state of all channel, virtual channels, headers and compositional elements (axis) in A2L file. Excludes compositional headers..
        /// </summary>
        public static string strSaveVisibilities {
            get => ResourceManager.GetString("strSaveVisibilities", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving {0}.
        /// </summary>
        public static string strSavingProject {
            get => ResourceManager.GetString("strSavingProject", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The SBM project does not match the MPA project. SBM Project can only be imported for fully matching MPA Projects. Are you sure you want to import this SBM project anyway?.
        /// </summary>
        public static string strSBMDiffers {
            get => ResourceManager.GetString("strSBMDiffers", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search result.
        /// </summary>
        public static string strSearchMatch {
            get => ResourceManager.GetString("strSearchMatch", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Match not Found.
        /// </summary>
        public static string strSearchNoMatch {
            get => ResourceManager.GetString("strSearchNoMatch", resourceCulture);
        }
        
        /// <summary>
        ///     There are remaining unlocked sections in the project.
        ///    To lock these sections, Please visit the Firmware tab and execute the command.
        ///   Please note that ordering the command allows the crypto section to be written into the device, ensuring its security..
        /// </summary>
        public static string strSectionsRemain {
            get => ResourceManager.GetString("strSectionsRemain", resourceCulture);
        }
        
        /// <summary>
        ///    This Project deals with unlocked firmware sections.
        ///    It serves to lock remaining unlocked sections.
        ///    It may be used as adequate starting point for project development (pstless approach).
        ///    Note: The project includes no  config and application.hex. For related configuration files visit the firmware configuration tab..
        /// </summary>
        public static string strSectionsUnlocked {
            get => ResourceManager.GetString("strSectionsUnlocked", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seed Files (*.seed)|*.seed.
        /// </summary>
        public static string strSeedFileFilter {
            get => ResourceManager.GetString("strSeedFileFilter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Segment Timing Success.
        /// </summary>
        public static string strSegmentAndBestLaptimesReset {
            get => ResourceManager.GetString("strSegmentAndBestLaptimesReset", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset of segment timing failed.
        /// </summary>
        public static string strSegmentAndBestLaptimesResetFailed {
            get => ResourceManager.GetString("strSegmentAndBestLaptimesResetFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration requires a device selection for segment timing..
        /// </summary>
        public static string strSegTimeModeMissingDevice {
            get => ResourceManager.GetString("strSegTimeModeMissingDevice", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration requires a GPS trigger selection for segment timing..
        /// </summary>
        public static string strSegTimeModeMissingGPSTrigger {
            get => ResourceManager.GetString("strSegTimeModeMissingGPSTrigger", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration requires a speed input selection for segment timing..
        /// </summary>
        public static string strSegTimeModeMissingSpeedInput {
            get => ResourceManager.GetString("strSegTimeModeMissingSpeedInput", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select A2L.
        /// </summary>
        public static string strSelectA2lFile {
            get => ResourceManager.GetString("strSelectA2lFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one or multiple channels to look content..
        /// </summary>
        public static string strSelectChannelContent {
            get => ResourceManager.GetString("strSelectChannelContent", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchy expanded.
        /// </summary>
        public static string strSelectChannelExpand {
            get => ResourceManager.GetString("strSelectChannelExpand", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *triggers on rising edge.
        /// </summary>
        public static string strSelectChannelFooter {
            get => ResourceManager.GetString("strSelectChannelFooter", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Channels for Event &quot;Page Down&quot;.
        /// </summary>
        public static string strSelectChannelForPageDown {
            get => ResourceManager.GetString("strSelectChannelForPageDown", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Channels for Event &quot;Page Maximize&quot;.
        /// </summary>
        public static string strSelectChannelForPageMax {
            get => ResourceManager.GetString("strSelectChannelForPageMax", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Channels for Event &quot;Page Up&quot;.
        /// </summary>
        public static string strSelectChannelForPageUp {
            get => ResourceManager.GetString("strSelectChannelForPageUp", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select&lt;b&gt; Multiple Channels&lt;/b&gt;.
        /// </summary>
        public static string strSelectChannelMain {
            get => ResourceManager.GetString("strSelectChannelMain", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Channel.
        /// </summary>
        public static string strSelectChn {
            get => ResourceManager.GetString("strSelectChn", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select CNF Files.
        /// </summary>
        public static string strSelectCNFFile {
            get => ResourceManager.GetString("strSelectCNFFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Columns.
        /// </summary>
        public static string strSelectColumns {
            get => ResourceManager.GetString("strSelectColumns", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Condition.
        /// </summary>
        public static string strSelectCondition {
            get => ResourceManager.GetString("strSelectCondition", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Data files.
        /// </summary>
        public static string strSelectDataFile {
            get => ResourceManager.GetString("strSelectDataFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select DLL File.
        /// </summary>
        public static string strSelectDLLFile {
            get => ResourceManager.GetString("strSelectDLLFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected path does not allow file read- or write-access. Please change to another location..
        /// </summary>
        public static string strSelectedPathNotAccessible {
            get => ResourceManager.GetString("strSelectedPathNotAccessible", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select File.
        /// </summary>
        public static string strSelectFile {
            get => ResourceManager.GetString("strSelectFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select file where to export measurement data..
        /// </summary>
        public static string strSelectFileToExportTo {
            get => ResourceManager.GetString("strSelectFileToExportTo", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select file where to import measurement data from..
        /// </summary>
        public static string strSelectFileToImportFrom {
            get => ResourceManager.GetString("strSelectFileToImportFrom", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Firmware Archive.
        /// </summary>
        public static string strSelectFirmwareArchive {
            get => ResourceManager.GetString("strSelectFirmwareArchive", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select License file.
        /// </summary>
        public static string strSelectLicFile {
            get => ResourceManager.GetString("strSelectLicFile", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select path to store log files in cloud processing.
        /// </summary>
        public static string strSelectPathForDcpFiles {
            get => ResourceManager.GetString("strSelectPathForDcpFiles", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle between import mode for new devices or merging of existing devices into the project; create device description files (psa2l) regarding the new device set-up..
        /// </summary>
        public static string strSelectPstDesc {
            get => ResourceManager.GetString("strSelectPstDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Seed.
        /// </summary>
        public static string strSelectSeed {
            get => ResourceManager.GetString("strSelectSeed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Backward.
        /// </summary>
        public static string strSendBackwardCmd {
            get => ResourceManager.GetString("strSendBackwardCmd", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thank you for this feedback. The config files to reproduce this error were saved to: .
        /// </summary>
        public static string strSendFeedbackMsg {
            get => ResourceManager.GetString("strSendFeedbackMsg", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send To Back.
        /// </summary>
        public static string strSendToBackCmd {
            get => ResourceManager.GetString("strSendToBackCmd", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset.
        /// </summary>
        public static string strSensOffset {
            get => ResourceManager.GetString("strSensOffset", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor offset is subtracted before gain is added. Configure the offset here in the unit defined above..
        /// </summary>
        public static string strSensOffsetDesc {
            get => ResourceManager.GetString("strSensOffsetDesc", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor calibration failed.
        /// </summary>
        public static string strSensorCalibrationFailed {
            get => ResourceManager.GetString("strSensorCalibrationFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit &apos;{0}&apos; is not supported for the measurement element type &apos;{1}&apos; ..
        /// </summary>
        public static string strSensorUnitNotRecognized {
            get => ResourceManager.GetString("strSensorUnitNotRecognized", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License returned is invalid (Sentinel look-up file was found).
        ///Please remove the Sentinel look-up file from the admin folder in &lt;C:\Windows\System32\mpalicensecloud\admin&gt;.
        /// </summary>
        public static string strSentinelFileFoundContent {
            get => ResourceManager.GetString("strSentinelFileFoundContent", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sentinel file found!.
        /// </summary>
        public static string strSentinelFileFoundMain {
            get => ResourceManager.GetString("strSentinelFileFoundMain", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sentinel.
        /// </summary>
        public static string strSentinelXmlTag {
            get => ResourceManager.GetString("strSentinelXmlTag", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set device date and time.
        /// </summary>
        public static string strSetDateAndTime {
            get => ResourceManager.GetString("strSetDateAndTime", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set date and time for device.
        /// </summary>
        public static string strSetDateTimeFor {
            get => ResourceManager.GetString("strSetDateTimeFor", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set device time failed.
        /// </summary>
        public static string strSetDeviceTimeFailed {
            get => ResourceManager.GetString("strSetDeviceTimeFailed", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set device time not completed. Communication to device possibly interrupted during change process..
        /// </summary>
        public static string strSetDeviceTimeNotCompleted {
            get => ResourceManager.GetString("strSetDeviceTimeNotCompleted", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not possible to set device time..
        /// </summary>
        public static string strSetDeviceTimeNotSupported {
            get => ResourceManager.GetString("strSetDeviceTimeNotSupported", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New IP configuration will be saved and written to device (EMT 506).
        ///Please note that the new IP is not applied until device reset..
        /// </summary>
        public static string strSetIpAddressContent {
            get => ResourceManager.GetString("strSetIpAddressContent", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set new IPv4 configuration for device.
        /// </summary>
        public static string strSetIpAddressHeader {
            get => ResourceManager.GetString("strSetIpAddressHeader", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Measurement Element Default Size .
        /// </summary>
        public static string strSetMeasurementElementDefaultSize {
            get => ResourceManager.GetString("strSetMeasurementElementDefaultSize", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New settings.
        /// </summary>
        public static string strSetNewConfiguration {
            get => ResourceManager.GetString("strSetNewConfiguration", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Pin.
        /// </summary>
        public static string strSetPin {
            get => ResourceManager.GetString("strSetPin", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PIN could not be set. Device is locked..
        /// </summary>
        public static string strSetPinFailedLocked {
            get => ResourceManager.GetString("strSetPinFailedLocked", resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set superpin.
        /// </summary>
        public static string strSetSuperPin {
            get => ResourceManager.GetString("strSetSuperPin", resourceCulture);
        }
    }
}
