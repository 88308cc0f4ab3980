//------------------------------------------------------------------------------
// The settings behind RaceCon.Common.RcSettings.Default: every value that the callers read or write,
// user-scoped, with plain defaults, each within the control that shows it on the option pages (LogDepth 0 is
// the Info level, the failsafe timeout starts at 10 s, the ping TTL stays under FlashTool's box maximum of 100).
//------------------------------------------------------------------------------

namespace Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("A2LPool")]
        public string A2LPoolDir {
            get {
                return ((string)(this["A2LPoolDir"]));
            }
            set {
                this["A2LPoolDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("A2LPool.txt")]
        public string A2LPoolNoticeFile {
            get {
                return ((string)(this["A2LPoolNoticeFile"]));
            }
            set {
                this["A2LPoolNoticeFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public uint ActionSaveParFileCount {
            get {
                return ((uint)(this["ActionSaveParFileCount"]));
            }
            set {
                this["ActionSaveParFileCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ActionSaveParFileFormat {
            get {
                return ((string)(this["ActionSaveParFileFormat"]));
            }
            set {
                this["ActionSaveParFileFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Parameters_#")]
        public string ActionSaveParFilePattern {
            get {
                return ((string)(this["ActionSaveParFilePattern"]));
            }
            set {
                this["ActionSaveParFilePattern"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public uint ActionSaveWpFileCount {
            get {
                return ((uint)(this["ActionSaveWpFileCount"]));
            }
            set {
                this["ActionSaveWpFileCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ActionSaveWpFileFormat {
            get {
                return ((string)(this["ActionSaveWpFileFormat"]));
            }
            set {
                this["ActionSaveWpFileFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WorkPage_#")]
        public string ActionSaveWpFilePattern {
            get {
                return ((string)(this["ActionSaveWpFilePattern"]));
            }
            set {
                this["ActionSaveWpFilePattern"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AppAllowMultipleInstances {
            get {
                return ((bool)(this["AppAllowMultipleInstances"]));
            }
            set {
                this["AppAllowMultipleInstances"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastActionSaveLoadParFilePath {
            get {
                return ((string)(this["AppLastActionSaveLoadParFilePath"]));
            }
            set {
                this["AppLastActionSaveLoadParFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastActionWpSavePath {
            get {
                return ((string)(this["AppLastActionWpSavePath"]));
            }
            set {
                this["AppLastActionWpSavePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastBackgroundImageFilePath {
            get {
                return ((string)(this["AppLastBackgroundImageFilePath"]));
            }
            set {
                this["AppLastBackgroundImageFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastConfigurationFilePath {
            get {
                return ((string)(this["AppLastConfigurationFilePath"]));
            }
            set {
                this["AppLastConfigurationFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastDbcFilePath {
            get {
                return ((string)(this["AppLastDbcFilePath"]));
            }
            set {
                this["AppLastDbcFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastExportFilePath {
            get {
                return ((string)(this["AppLastExportFilePath"]));
            }
            set {
                this["AppLastExportFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastExportImportPath {
            get {
                return ((string)(this["AppLastExportImportPath"]));
            }
            set {
                this["AppLastExportImportPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastExportLoggerTablePath {
            get {
                return ((string)(this["AppLastExportLoggerTablePath"]));
            }
            set {
                this["AppLastExportLoggerTablePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastJustageDataPath {
            get {
                return ((string)(this["AppLastJustageDataPath"]));
            }
            set {
                this["AppLastJustageDataPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastLicenseFilePath {
            get {
                return ((string)(this["AppLastLicenseFilePath"]));
            }
            set {
                this["AppLastLicenseFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastLogFilePath {
            get {
                return ((string)(this["AppLastLogFilePath"]));
            }
            set {
                this["AppLastLogFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastProjectPath {
            get {
                return ((string)(this["AppLastProjectPath"]));
            }
            set {
                this["AppLastProjectPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastRecordingPath {
            get {
                return ((string)(this["AppLastRecordingPath"]));
            }
            set {
                this["AppLastRecordingPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastStatusBlockIniFilePath {
            get {
                return ((string)(this["AppLastStatusBlockIniFilePath"]));
            }
            set {
                this["AppLastStatusBlockIniFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastSyslogPath {
            get {
                return ((string)(this["AppLastSyslogPath"]));
            }
            set {
                this["AppLastSyslogPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastVisibilitiesPath {
            get {
                return ((string)(this["AppLastVisibilitiesPath"]));
            }
            set {
                this["AppLastVisibilitiesPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppLastWDServerPath {
            get {
                return ((string)(this["AppLastWDServerPath"]));
            }
            set {
                this["AppLastWDServerPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AppShowChannelTooltipsAlways {
            get {
                return ((bool)(this["AppShowChannelTooltipsAlways"]));
            }
            set {
                this["AppShowChannelTooltipsAlways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024, 768")]
        public global::System.Drawing.Size AppStartSize {
            get {
                return ((global::System.Drawing.Size)(this["AppStartSize"]));
            }
            set {
                this["AppStartSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AppStartupAction {
            get {
                return ((int)(this["AppStartupAction"]));
            }
            set {
                this["AppStartupAction"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AppStartupActionEmergency {
            get {
                return ((int)(this["AppStartupActionEmergency"]));
            }
            set {
                this["AppStartupActionEmergency"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AskOverwriteMeasurements {
            get {
                return ((bool)(this["AskOverwriteMeasurements"]));
            }
            set {
                this["AskOverwriteMeasurements"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoStartMeasuring {
            get {
                return ((bool)(this["AutoStartMeasuring"]));
            }
            set {
                this["AutoStartMeasuring"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoUploadDeviceData {
            get {
                return ((bool)(this["AutoUploadDeviceData"]));
            }
            set {
                this["AutoUploadDeviceData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int CalibrationTimeout {
            get {
                return ((int)(this["CalibrationTimeout"]));
            }
            set {
                this["CalibrationTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500000")]
        public int CANBaudrate {
            get {
                return ((int)(this["CANBaudrate"]));
            }
            set {
                this["CANBaudrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CanLog.txt")]
        public string CANLog {
            get {
                return ((string)(this["CANLog"]));
            }
            set {
                this["CANLog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int CanLogAsciiWidth {
            get {
                return ((int)(this["CanLogAsciiWidth"]));
            }
            set {
                this["CanLogAsciiWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CANLogColumns {
            get {
                return ((string)(this["CANLogColumns"]));
            }
            set {
                this["CANLogColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int CanLogExWidth {
            get {
                return ((int)(this["CanLogExWidth"]));
            }
            set {
                this["CanLogExWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int CanLogIdWidth {
            get {
                return ((int)(this["CanLogIdWidth"]));
            }
            set {
                this["CanLogIdWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int CanLogKindWidth {
            get {
                return ((int)(this["CanLogKindWidth"]));
            }
            set {
                this["CanLogKindWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int CanLogRxTxWidth {
            get {
                return ((int)(this["CanLogRxTxWidth"]));
            }
            set {
                this["CanLogRxTxWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int CanLogSenderWidth {
            get {
                return ((int)(this["CanLogSenderWidth"]));
            }
            set {
                this["CanLogSenderWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int CanLogTimeWidth {
            get {
                return ((int)(this["CanLogTimeWidth"]));
            }
            set {
                this["CanLogTimeWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CANOutBitIndexInverted {
            get {
                return ((bool)(this["CANOutBitIndexInverted"]));
            }
            set {
                this["CANOutBitIndexInverted"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CanOutRateLimit")]
        public string CanOutRateLimitCharacteristic {
            get {
                return ((string)(this["CanOutRateLimitCharacteristic"]));
            }
            set {
                this["CanOutRateLimitCharacteristic"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CanOutStartDelay")]
        public string CanOutStartDelayCharacteristic {
            get {
                return ((string)(this["CanOutStartDelayCharacteristic"]));
            }
            set {
                this["CanOutStartDelayCharacteristic"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public uint CCPUpDownGranularity {
            get {
                return ((uint)(this["CCPUpDownGranularity"]));
            }
            set {
                this["CCPUpDownGranularity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int CheckMemoryTimeSec {
            get {
                return ((int)(this["CheckMemoryTimeSec"]));
            }
            set {
                this["CheckMemoryTimeSec"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ask")]
        public global::RaceCon.Common.ClockSyncMode ClockSyncMode {
            get {
                return ((global::RaceCon.Common.ClockSyncMode)(this["ClockSyncMode"]));
            }
            set {
                this["ClockSyncMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ConfigXmlVersion {
            get {
                return ((int)(this["ConfigXmlVersion"]));
            }
            set {
                this["ConfigXmlVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int ConnectionPollingTime {
            get {
                return ((int)(this["ConnectionPollingTime"]));
            }
            set {
                this["ConnectionPollingTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ConstantAdjustName {
            get {
                return ((bool)(this["ConstantAdjustName"]));
            }
            set {
                this["ConstantAdjustName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ControlsData {
            get {
                return ((string)(this["ControlsData"]));
            }
            set {
                this["ControlsData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CreateMemorydumpOnCrash {
            get {
                return ((bool)(this["CreateMemorydumpOnCrash"]));
            }
            set {
                this["CreateMemorydumpOnCrash"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int CtrlHeight {
            get {
                return ((int)(this["CtrlHeight"]));
            }
            set {
                this["CtrlHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int CtrlWidth {
            get {
                return ((int)(this["CtrlWidth"]));
            }
            set {
                this["CtrlWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CustomSensors")]
        public string CustomSensorDir {
            get {
                return ((string)(this["CustomSensorDir"]));
            }
            set {
                this["CustomSensorDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DataGridViewPrefferedSizeMode {
            get {
                return ((int)(this["DataGridViewPrefferedSizeMode"]));
            }
            set {
                this["DataGridViewPrefferedSizeMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double DataInfoSplitterHori {
            get {
                return ((double)(this["DataInfoSplitterHori"]));
            }
            set {
                this["DataInfoSplitterHori"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double DataInfoSplitterVert {
            get {
                return ((double)(this["DataInfoSplitterVert"]));
            }
            set {
                this["DataInfoSplitterVert"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DataPanelSearchMode {
            get {
                return ((int)(this["DataPanelSearchMode"]));
            }
            set {
                this["DataPanelSearchMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DataVersions")]
        public string DataVersionsDir {
            get {
                return ((string)(this["DataVersionsDir"]));
            }
            set {
                this["DataVersionsDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DataViewColumns {
            get {
                return ((string)(this["DataViewColumns"]));
            }
            set {
                this["DataViewColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int DataViewSearchFieldTimer {
            get {
                return ((int)(this["DataViewSearchFieldTimer"]));
            }
            set {
                this["DataViewSearchFieldTimer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DDUAlarmLayout {
            get {
                return ((string)(this["DDUAlarmLayout"]));
            }
            set {
                this["DDUAlarmLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DDULayout {
            get {
                return ((string)(this["DDULayout"]));
            }
            set {
                this["DDULayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultDcpFileLocation {
            get {
                return ((string)(this["DefaultDcpFileLocation"]));
            }
            set {
                this["DefaultDcpFileLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color DefaultDisplayBgColor {
            get {
                return ((global::System.Drawing.Color)(this["DefaultDisplayBgColor"]));
            }
            set {
                this["DefaultDisplayBgColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color DefaultDisplayFgColor {
            get {
                return ((global::System.Drawing.Color)(this["DefaultDisplayFgColor"]));
            }
            set {
                this["DefaultDisplayFgColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDescription.xml")]
        public string DeviceDescriptionFilename {
            get {
                return ((string)(this["DeviceDescriptionFilename"]));
            }
            set {
                this["DeviceDescriptionFilename"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DiagMonRangeMax {
            get {
                return ((int)(this["DiagMonRangeMax"]));
            }
            set {
                this["DiagMonRangeMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DiagMonRangeMin {
            get {
                return ((int)(this["DiagMonRangeMin"]));
            }
            set {
                this["DiagMonRangeMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string DiscoverProtAddress {
            get {
                return ((string)(this["DiscoverProtAddress"]));
            }
            set {
                this["DiscoverProtAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30000")]
        public int DiscoverProtPort {
            get {
                return ((int)(this["DiscoverProtPort"]));
            }
            set {
                this["DiscoverProtPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::RaceCon.Common.CANConfiguration[] CANCfg {
            get {
                return ((global::RaceCon.Common.CANConfiguration[])(this["CANCfg"]));
            }
            set {
                this["CANCfg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int DiscoverProtUpdateInterval {
            get {
                return ((int)(this["DiscoverProtUpdateInterval"]));
            }
            set {
                this["DiscoverProtUpdateInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8, 8")]
        public global::System.Drawing.Size DisplayGridSize {
            get {
                return ((global::System.Drawing.Size)(this["DisplayGridSize"]));
            }
            set {
                this["DisplayGridSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayShowGrid {
            get {
                return ((bool)(this["DisplayShowGrid"]));
            }
            set {
                this["DisplayShowGrid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockCMLayout {
            get {
                return ((string)(this["DockCMLayout"]));
            }
            set {
                this["DockCMLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockDisplayLayout {
            get {
                return ((string)(this["DockDisplayLayout"]));
            }
            set {
                this["DockDisplayLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingCMDefaultLayout {
            get {
                return ((string)(this["DockingCMDefaultLayout"]));
            }
            set {
                this["DockingCMDefaultLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingCMLayout {
            get {
                return ((string)(this["DockingCMLayout"]));
            }
            set {
                this["DockingCMLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingDisplayDefaultLayout {
            get {
                return ((string)(this["DockingDisplayDefaultLayout"]));
            }
            set {
                this["DockingDisplayDefaultLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingDisplayLayout {
            get {
                return ((string)(this["DockingDisplayLayout"]));
            }
            set {
                this["DockingDisplayLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingLoggerDefaultLayout {
            get {
                return ((string)(this["DockingLoggerDefaultLayout"]));
            }
            set {
                this["DockingLoggerDefaultLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingLoggerLayout {
            get {
                return ((string)(this["DockingLoggerLayout"]));
            }
            set {
                this["DockingLoggerLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingSystemDefaultLayout {
            get {
                return ((string)(this["DockingSystemDefaultLayout"]));
            }
            set {
                this["DockingSystemDefaultLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockingSystemLayout {
            get {
                return ((string)(this["DockingSystemLayout"]));
            }
            set {
                this["DockingSystemLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockLogLayout {
            get {
                return ((string)(this["DockLogLayout"]));
            }
            set {
                this["DockLogLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DockSysLayout {
            get {
                return ((string)(this["DockSysLayout"]));
            }
            set {
                this["DockSysLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Emergency.MpaPrj")]
        public string EmergencyProjectName {
            get {
                return ((string)(this["EmergencyProjectName"]));
            }
            set {
                this["EmergencyProjectName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableAPI {
            get {
                return ((bool)(this["EnableAPI"]));
            }
            set {
                this["EnableAPI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public decimal FailsafeDetectionTimeout {
            get {
                return ((decimal)(this["FailsafeDetectionTimeout"]));
            }
            set {
                this["FailsafeDetectionTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int FTTaskIdx {
            get {
                return ((int)(this["FTTaskIdx"]));
            }
            set {
                this["FTTaskIdx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int GridSize {
            get {
                return ((int)(this["GridSize"]));
            }
            set {
                this["GridSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int GuiUpdateRate {
            get {
                return ((int)(this["GuiUpdateRate"]));
            }
            set {
                this["GuiUpdateRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Images")]
        public string ImageDirectory {
            get {
                return ((string)(this["ImageDirectory"]));
            }
            set {
                this["ImageDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ImportSearchFilter {
            get {
                return ((int)(this["ImportSearchFilter"]));
            }
            set {
                this["ImportSearchFilter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InfoLogColumns {
            get {
                return ((string)(this["InfoLogColumns"]));
            }
            set {
                this["InfoLogColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int InfoLogSenderWidth {
            get {
                return ((int)(this["InfoLogSenderWidth"]));
            }
            set {
                this["InfoLogSenderWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int InfoLogTimeWidth {
            get {
                return ((int)(this["InfoLogTimeWidth"]));
            }
            set {
                this["InfoLogTimeWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int InfoLogTypeWidth {
            get {
                return ((int)(this["InfoLogTypeWidth"]));
            }
            set {
                this["InfoLogTypeWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnConditionSourceVisible {
            get {
                return ((bool)(this["IsRecordingColumnConditionSourceVisible"]));
            }
            set {
                this["IsRecordingColumnConditionSourceVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnConditionVisible {
            get {
                return ((bool)(this["IsRecordingColumnConditionVisible"]));
            }
            set {
                this["IsRecordingColumnConditionVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnDatatypeVisible {
            get {
                return ((bool)(this["IsRecordingColumnDatatypeVisible"]));
            }
            set {
                this["IsRecordingColumnDatatypeVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsRecordingColumnDefaultValueVisible {
            get {
                return ((bool)(this["IsRecordingColumnDefaultValueVisible"]));
            }
            set {
                this["IsRecordingColumnDefaultValueVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnDescriptionVisible {
            get {
                return ((bool)(this["IsRecordingColumnDescriptionVisible"]));
            }
            set {
                this["IsRecordingColumnDescriptionVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnGroupNameVisible {
            get {
                return ((bool)(this["IsRecordingColumnGroupNameVisible"]));
            }
            set {
                this["IsRecordingColumnGroupNameVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnLoggedVisible {
            get {
                return ((bool)(this["IsRecordingColumnLoggedVisible"]));
            }
            set {
                this["IsRecordingColumnLoggedVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnNameVisible {
            get {
                return ((bool)(this["IsRecordingColumnNameVisible"]));
            }
            set {
                this["IsRecordingColumnNameVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnPretriggerVisible {
            get {
                return ((bool)(this["IsRecordingColumnPretriggerVisible"]));
            }
            set {
                this["IsRecordingColumnPretriggerVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnRateTrueRateVisible {
            get {
                return ((bool)(this["IsRecordingColumnRateTrueRateVisible"]));
            }
            set {
                this["IsRecordingColumnRateTrueRateVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnSourceVisible {
            get {
                return ((bool)(this["IsRecordingColumnSourceVisible"]));
            }
            set {
                this["IsRecordingColumnSourceVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRecordingColumnTelemetryVisible {
            get {
                return ((bool)(this["IsRecordingColumnTelemetryVisible"]));
            }
            set {
                this["IsRecordingColumnTelemetryVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsRecordingColumnTimeoutVisible {
            get {
                return ((bool)(this["IsRecordingColumnTimeoutVisible"]));
            }
            set {
                this["IsRecordingColumnTimeoutVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVariableSheetDescriptionColumnVisible {
            get {
                return ((bool)(this["IsVariableSheetDescriptionColumnVisible"]));
            }
            set {
                this["IsVariableSheetDescriptionColumnVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVariableSheetInitialValueColumnVisible {
            get {
                return ((bool)(this["IsVariableSheetInitialValueColumnVisible"]));
            }
            set {
                this["IsVariableSheetInitialValueColumnVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVariableSheetMaximumColumnVisible {
            get {
                return ((bool)(this["IsVariableSheetMaximumColumnVisible"]));
            }
            set {
                this["IsVariableSheetMaximumColumnVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVariableSheetMinimumColumnVisible {
            get {
                return ((bool)(this["IsVariableSheetMinimumColumnVisible"]));
            }
            set {
                this["IsVariableSheetMinimumColumnVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVariableSheetNameColumnVisible {
            get {
                return ((bool)(this["IsVariableSheetNameColumnVisible"]));
            }
            set {
                this["IsVariableSheetNameColumnVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVariableSheetValueColumnVisible {
            get {
                return ((bool)(this["IsVariableSheetValueColumnVisible"]));
            }
            set {
                this["IsVariableSheetValueColumnVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LightSteelBlue")]
        public global::System.Drawing.Color IxdalinBlueBright {
            get {
                return ((global::System.Drawing.Color)(this["IxdalinBlueBright"]));
            }
            set {
                this["IxdalinBlueBright"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MidnightBlue")]
        public global::System.Drawing.Color IxdalinBlueDark {
            get {
                return ((global::System.Drawing.Color)(this["IxdalinBlueDark"]));
            }
            set {
                this["IxdalinBlueDark"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SteelBlue")]
        public global::System.Drawing.Color IxdalinBlueNormal {
            get {
                return ((global::System.Drawing.Color)(this["IxdalinBlueNormal"]));
            }
            set {
                this["IxdalinBlueNormal"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Gainsboro")]
        public global::System.Drawing.Color IxdalinGreyBright {
            get {
                return ((global::System.Drawing.Color)(this["IxdalinGreyBright"]));
            }
            set {
                this["IxdalinGreyBright"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RoyalBlue")]
        public global::System.Drawing.Color IxdalinHeaderBlue {
            get {
                return ((global::System.Drawing.Color)(this["IxdalinHeaderBlue"]));
            }
            set {
                this["IxdalinHeaderBlue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0")]
        public string IXDALINSubnetwork {
            get {
                return ((string)(this["IXDALINSubnetwork"]));
            }
            set {
                this["IXDALINSubnetwork"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepDeviceSettings {
            get {
                return ((bool)(this["KeepDeviceSettings"]));
            }
            set {
                this["KeepDeviceSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastCFDevice {
            get {
                return ((string)(this["LastCFDevice"]));
            }
            set {
                this["LastCFDevice"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastOption {
            get {
                return ((string)(this["LastOption"]));
            }
            set {
                this["LastOption"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastParameterFile {
            get {
                return ((string)(this["LastParameterFile"]));
            }
            set {
                this["LastParameterFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LastSelectedDcmFileIndex {
            get {
                return ((int)(this["LastSelectedDcmFileIndex"]));
            }
            set {
                this["LastSelectedDcmFileIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUsedRecordingUrl {
            get {
                return ((string)(this["LastUsedRecordingUrl"]));
            }
            set {
                this["LastUsedRecordingUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LicenseFile {
            get {
                return ((string)(this["LicenseFile"]));
            }
            set {
                this["LicenseFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::RaceCon.Common.LicenseNameMapper[] LicenseNameMap {
            get {
                return ((global::RaceCon.Common.LicenseNameMapper[])(this["LicenseNameMap"]));
            }
            set {
                this["LicenseNameMap"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LogDepth {
            get {
                return ((int)(this["LogDepth"]));
            }
            set {
                this["LogDepth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RaceCon")]
        public string LogFileName {
            get {
                return ((string)(this["LogFileName"]));
            }
            set {
                this["LogFileName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LoggerGroupsFlatView_M01 {
            get {
                return ((bool)(this["LoggerGroupsFlatView_M01"]));
            }
            set {
                this["LoggerGroupsFlatView_M01"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LoggerGroupsFlatView_M02 {
            get {
                return ((bool)(this["LoggerGroupsFlatView_M02"]));
            }
            set {
                this["LoggerGroupsFlatView_M02"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LoggerGroupsFlatView_M03 {
            get {
                return ((bool)(this["LoggerGroupsFlatView_M03"]));
            }
            set {
                this["LoggerGroupsFlatView_M03"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LogGroupView {
            get {
                return ((bool)(this["LogGroupView"]));
            }
            set {
                this["LogGroupView"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RCMathConstants.xml")]
        public string MathConstantsFilename {
            get {
                return ((string)(this["MathConstantsFilename"]));
            }
            set {
                this["MathConstantsFilename"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        public int MaxAllowedStyleItems {
            get {
                return ((int)(this["MaxAllowedStyleItems"]));
            }
            set {
                this["MaxAllowedStyleItems"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public uint MaxElemMap {
            get {
                return ((uint)(this["MaxElemMap"]));
            }
            set {
                this["MaxElemMap"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public uint MaxElemMeasurementList {
            get {
                return ((uint)(this["MaxElemMeasurementList"]));
            }
            set {
                this["MaxElemMeasurementList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public int MeasurementSheetControlsLimit {
            get {
                return ((int)(this["MeasurementSheetControlsLimit"]));
            }
            set {
                this["MeasurementSheetControlsLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("256")]
        public int MemoryLimitMBBeforeWarning {
            get {
                return ((int)(this["MemoryLimitMBBeforeWarning"]));
            }
            set {
                this["MemoryLimitMBBeforeWarning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int MinFreeSpaceForRecording {
            get {
                return ((int)(this["MinFreeSpaceForRecording"]));
            }
            set {
                this["MinFreeSpaceForRecording"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection MRUFiles {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["MRUFiles"]));
            }
            set {
                this["MRUFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NCIgnore {
            get {
                return ((bool)(this["NCIgnore"]));
            }
            set {
                this["NCIgnore"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NCIgnoreTemp {
            get {
                return ((bool)(this["NCIgnoreTemp"]));
            }
            set {
                this["NCIgnoreTemp"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LightGreen")]
        public global::System.Drawing.Color NORREFENColorOfAdded {
            get {
                return ((global::System.Drawing.Color)(this["NORREFENColorOfAdded"]));
            }
            set {
                this["NORREFENColorOfAdded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LightSalmon")]
        public global::System.Drawing.Color NORREFENColorOfDifferences {
            get {
                return ((global::System.Drawing.Color)(this["NORREFENColorOfDifferences"]));
            }
            set {
                this["NORREFENColorOfDifferences"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LightGray")]
        public global::System.Drawing.Color NORREFENColorOfMissing {
            get {
                return ((global::System.Drawing.Color)(this["NORREFENColorOfMissing"]));
            }
            set {
                this["NORREFENColorOfMissing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCompareFormat {
            get {
                return ((bool)(this["NORREFENCompareFormat"]));
            }
            set {
                this["NORREFENCompareFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCompareInputQuantity {
            get {
                return ((bool)(this["NORREFENCompareInputQuantity"]));
            }
            set {
                this["NORREFENCompareInputQuantity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCompareMatrixDim {
            get {
                return ((bool)(this["NORREFENCompareMatrixDim"]));
            }
            set {
                this["NORREFENCompareMatrixDim"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCompareNumber {
            get {
                return ((bool)(this["NORREFENCompareNumber"]));
            }
            set {
                this["NORREFENCompareNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCompareType {
            get {
                return ((bool)(this["NORREFENCompareType"]));
            }
            set {
                this["NORREFENCompareType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCompareUnit {
            get {
                return ((bool)(this["NORREFENCompareUnit"]));
            }
            set {
                this["NORREFENCompareUnit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte NORREFENCompareValueBase {
            get {
                return ((byte)(this["NORREFENCompareValueBase"]));
            }
            set {
                this["NORREFENCompareValueBase"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte NORREFENCopyOption {
            get {
                return ((byte)(this["NORREFENCopyOption"]));
            }
            set {
                this["NORREFENCopyOption"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENCopyWithAxes {
            get {
                return ((bool)(this["NORREFENCopyWithAxes"]));
            }
            set {
                this["NORREFENCopyWithAxes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int NORREFENCustomFormattedValueDecimalPlaces {
            get {
                return ((int)(this["NORREFENCustomFormattedValueDecimalPlaces"]));
            }
            set {
                this["NORREFENCustomFormattedValueDecimalPlaces"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnAddress {
            get {
                return ((bool)(this["NORREFENShowColumnAddress"]));
            }
            set {
                this["NORREFENShowColumnAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnConversion {
            get {
                return ((bool)(this["NORREFENShowColumnConversion"]));
            }
            set {
                this["NORREFENShowColumnConversion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnFormat {
            get {
                return ((bool)(this["NORREFENShowColumnFormat"]));
            }
            set {
                this["NORREFENShowColumnFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnLowerLimit {
            get {
                return ((bool)(this["NORREFENShowColumnLowerLimit"]));
            }
            set {
                this["NORREFENShowColumnLowerLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnMaxDiff {
            get {
                return ((bool)(this["NORREFENShowColumnMaxDiff"]));
            }
            set {
                this["NORREFENShowColumnMaxDiff"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnReadOnly {
            get {
                return ((bool)(this["NORREFENShowColumnReadOnly"]));
            }
            set {
                this["NORREFENShowColumnReadOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnType {
            get {
                return ((bool)(this["NORREFENShowColumnType"]));
            }
            set {
                this["NORREFENShowColumnType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnUnit {
            get {
                return ((bool)(this["NORREFENShowColumnUnit"]));
            }
            set {
                this["NORREFENShowColumnUnit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnUpperLimit {
            get {
                return ((bool)(this["NORREFENShowColumnUpperLimit"]));
            }
            set {
                this["NORREFENShowColumnUpperLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowColumnValue {
            get {
                return ((bool)(this["NORREFENShowColumnValue"]));
            }
            set {
                this["NORREFENShowColumnValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowDetails {
            get {
                return ((bool)(this["NORREFENShowDetails"]));
            }
            set {
                this["NORREFENShowDetails"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowFooter {
            get {
                return ((bool)(this["NORREFENShowFooter"]));
            }
            set {
                this["NORREFENShowFooter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowMonitor {
            get {
                return ((bool)(this["NORREFENShowMonitor"]));
            }
            set {
                this["NORREFENShowMonitor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowNavigation {
            get {
                return ((bool)(this["NORREFENShowNavigation"]));
            }
            set {
                this["NORREFENShowNavigation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowPathAsColumn {
            get {
                return ((bool)(this["NORREFENShowPathAsColumn"]));
            }
            set {
                this["NORREFENShowPathAsColumn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NORREFENShowToolBar {
            get {
                return ((bool)(this["NORREFENShowToolBar"]));
            }
            set {
                this["NORREFENShowToolBar"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8000")]
        public int NORREFENUserObjectsBeforeRelease {
            get {
                return ((int)(this["NORREFENUserObjectsBeforeRelease"]));
            }
            set {
                this["NORREFENUserObjectsBeforeRelease"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool? OverwriteMeasurements {
            get {
                return ((bool?)(this["OverwriteMeasurements"]));
            }
            set {
                this["OverwriteMeasurements"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ParameterFileFilterIndex {
            get {
                return ((int)(this["ParameterFileFilterIndex"]));
            }
            set {
                this["ParameterFileFilterIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64")]
        public short PingTTL {
            get {
                return ((short)(this["PingTTL"]));
            }
            set {
                this["PingTTL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PreserveDataOnChangeArchive {
            get {
                return ((bool)(this["PreserveDataOnChangeArchive"]));
            }
            set {
                this["PreserveDataOnChangeArchive"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PreserveDatasets {
            get {
                return ((bool)(this["PreserveDatasets"]));
            }
            set {
                this["PreserveDatasets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public uint PretriggerTrueRateSwitchMax {
            get {
                return ((uint)(this["PretriggerTrueRateSwitchMax"]));
            }
            set {
                this["PretriggerTrueRateSwitchMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PropertyGridFilterExtended {
            get {
                return ((bool)(this["PropertyGridFilterExtended"]));
            }
            set {
                this["PropertyGridFilterExtended"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PropertyGridShowDescription {
            get {
                return ((bool)(this["PropertyGridShowDescription"]));
            }
            set {
                this["PropertyGridShowDescription"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int ReadDevicePropertiesCycle {
            get {
                return ((int)(this["ReadDevicePropertiesCycle"]));
            }
            set {
                this["ReadDevicePropertiesCycle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentDcmFiles {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecentDcmFiles"]));
            }
            set {
                this["RecentDcmFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecordingComment {
            get {
                return ((string)(this["RecordingComment"]));
            }
            set {
                this["RecordingComment"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal RecordingCount {
            get {
                return ((decimal)(this["RecordingCount"]));
            }
            set {
                this["RecordingCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Recording_#")]
        public string RecordingFilePattern {
            get {
                return ((string)(this["RecordingFilePattern"]));
            }
            set {
                this["RecordingFilePattern"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RecordingFormat {
            get {
                return ((int)(this["RecordingFormat"]));
            }
            set {
                this["RecordingFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int RecordingSecondsToKeepBuffered {
            get {
                return ((int)(this["RecordingSecondsToKeepBuffered"]));
            }
            set {
                this["RecordingSecondsToKeepBuffered"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RibbonMinimized {
            get {
                return ((bool)(this["RibbonMinimized"]));
            }
            set {
                this["RibbonMinimized"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RibbonToolbarLocation {
            get {
                return ((int)(this["RibbonToolbarLocation"]));
            }
            set {
                this["RibbonToolbarLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte SamplingRateUnit {
            get {
                return ((byte)(this["SamplingRateUnit"]));
            }
            set {
                this["SamplingRateUnit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SelectedDcmFile {
            get {
                return ((string)(this["SelectedDcmFile"]));
            }
            set {
                this["SelectedDcmFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Sensors")]
        public string SensorDir {
            get {
                return ((string)(this["SensorDir"]));
            }
            set {
                this["SensorDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SetDateTimeAsUTC {
            get {
                return ((bool)(this["SetDateTimeAsUTC"]));
            }
            set {
                this["SetDateTimeAsUTC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("220, 25")]
        public global::System.Drawing.Size ShCANChannelCell {
            get {
                return ((global::System.Drawing.Size)(this["ShCANChannelCell"]));
            }
            set {
                this["ShCANChannelCell"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int ShCANChannelsColumnCount {
            get {
                return ((int)(this["ShCANChannelsColumnCount"]));
            }
            set {
                this["ShCANChannelsColumnCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int ShCANChannelsLabelWidth {
            get {
                return ((int)(this["ShCANChannelsLabelWidth"]));
            }
            set {
                this["ShCANChannelsLabelWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int ShCANChannelsUnitWidth {
            get {
                return ((int)(this["ShCANChannelsUnitWidth"]));
            }
            set {
                this["ShCANChannelsUnitWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShCreateMeasSheetsAutomatically {
            get {
                return ((bool)(this["ShCreateMeasSheetsAutomatically"]));
            }
            set {
                this["ShCreateMeasSheetsAutomatically"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShCreateReadonlyCharacteristics {
            get {
                return ((bool)(this["ShCreateReadonlyCharacteristics"]));
            }
            set {
                this["ShCreateReadonlyCharacteristics"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color SheetDefaultBackColor {
            get {
                return ((global::System.Drawing.Color)(this["SheetDefaultBackColor"]));
            }
            set {
                this["SheetDefaultBackColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShIncludeFilteredChannels {
            get {
                return ((bool)(this["ShIncludeFilteredChannels"]));
            }
            set {
                this["ShIncludeFilteredChannels"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAllPageElements {
            get {
                return ((bool)(this["ShowAllPageElements"]));
            }
            set {
                this["ShowAllPageElements"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowElementIDs {
            get {
                return ((bool)(this["ShowElementIDs"]));
            }
            set {
                this["ShowElementIDs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowGrid {
            get {
                return ((bool)(this["ShowGrid"]));
            }
            set {
                this["ShowGrid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowLimits {
            get {
                return ((bool)(this["ShowLimits"]));
            }
            set {
                this["ShowLimits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200, 25")]
        public global::System.Drawing.Size ShSensorCell {
            get {
                return ((global::System.Drawing.Size)(this["ShSensorCell"]));
            }
            set {
                this["ShSensorCell"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int ShSensorsColumnCount {
            get {
                return ((int)(this["ShSensorsColumnCount"]));
            }
            set {
                this["ShSensorsColumnCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int ShSensorsLabelWidth {
            get {
                return ((int)(this["ShSensorsLabelWidth"]));
            }
            set {
                this["ShSensorsLabelWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int ShSensorsUnitWidth {
            get {
                return ((int)(this["ShSensorsUnitWidth"]));
            }
            set {
                this["ShSensorsUnitWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Snap2Grid {
            get {
                return ((bool)(this["Snap2Grid"]));
            }
            set {
                this["Snap2Grid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool StatusDisplayFaults {
            get {
                return ((bool)(this["StatusDisplayFaults"]));
            }
            set {
                this["StatusDisplayFaults"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool StatusDisplaySelectionContext {
            get {
                return ((bool)(this["StatusDisplaySelectionContext"]));
            }
            set {
                this["StatusDisplaySelectionContext"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int StatusRetryCount {
            get {
                return ((int)(this["StatusRetryCount"]));
            }
            set {
                this["StatusRetryCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CfgMenuChannel")]
        public string strCfgMenuChannelName {
            get {
                return ((string)(this["strCfgMenuChannelName"]));
            }
            set {
                this["strCfgMenuChannelName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CfgMat_AdjIndex")]
        public string strCharCfgMat_AdjIndex {
            get {
                return ((string)(this["strCharCfgMat_AdjIndex"]));
            }
            set {
                this["strCharCfgMat_AdjIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AdjustDataNVCopy")]
        public string strDefCharAdjustDataNVCopy {
            get {
                return ((string)(this["strDefCharAdjustDataNVCopy"]));
            }
            set {
                this["strDefCharAdjustDataNVCopy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-")]
        public string strDefUnitDefault {
            get {
                return ((string)(this["strDefUnitDefault"]));
            }
            set {
                this["strDefUnitDefault"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Hz")]
        public string strDefUnitFrequency {
            get {
                return ((string)(this["strDefUnitFrequency"]));
            }
            set {
                this["strDefUnitFrequency"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Default")]
        public string strDefUnitGroupDefault {
            get {
                return ((string)(this["strDefUnitGroupDefault"]));
            }
            set {
                this["strDefUnitGroupDefault"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Frequency")]
        public string strDefUnitGroupFrequency {
            get {
                return ((string)(this["strDefUnitGroupFrequency"]));
            }
            set {
                this["strDefUnitGroupFrequency"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Raw value")]
        public string strDefUnitGroupRawValue {
            get {
                return ((string)(this["strDefUnitGroupRawValue"]));
            }
            set {
                this["strDefUnitGroupRawValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Revolution")]
        public string strDefUnitGroupRevolution {
            get {
                return ((string)(this["strDefUnitGroupRevolution"]));
            }
            set {
                this["strDefUnitGroupRevolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Velocity")]
        public string strDefUnitGroupVelocity {
            get {
                return ((string)(this["strDefUnitGroupVelocity"]));
            }
            set {
                this["strDefUnitGroupVelocity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mV")]
        public string strDefUnitmV {
            get {
                return ((string)(this["strDefUnitmV"]));
            }
            set {
                this["strDefUnitmV"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ohm")]
        public string strDefUnitOhm {
            get {
                return ((string)(this["strDefUnitOhm"]));
            }
            set {
                this["strDefUnitOhm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("rpm")]
        public string strDefUnitRevolution {
            get {
                return ((string)(this["strDefUnitRevolution"]));
            }
            set {
                this["strDefUnitRevolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("km/h")]
        public string strDefUnitVelocity {
            get {
                return ((string)(this["strDefUnitVelocity"]));
            }
            set {
                this["strDefUnitVelocity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Device Channels")]
        public string strDeviceChannelsFolderName {
            get {
                return ((string)(this["strDeviceChannelsFolderName"]));
            }
            set {
                this["strDeviceChannelsFolderName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDescriptions/")]
        public string strDeviceDescriptionPath {
            get {
                return ((string)(this["strDeviceDescriptionPath"]));
            }
            set {
                this["strDeviceDescriptionPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("VCU")]
        public string strDeviceVCUPath {
            get {
                return ((string)(this["strDeviceVCUPath"]));
            }
            set {
                this["strDeviceVCUPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceConfig.xml")]
        public string strExportedDeviceConfig {
            get {
                return ((string)(this["strExportedDeviceConfig"]));
            }
            set {
                this["strExportedDeviceConfig"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("New measurement sheet")]
        public string strNewMeasContainerName {
            get {
                return ((string)(this["strNewMeasContainerName"]));
            }
            set {
                this["strNewMeasContainerName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Recordings")]
        public string strRecordingsDir {
            get {
                return ((string)(this["strRecordingsDir"]));
            }
            set {
                this["strRecordingsDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("VCULogger")]
        public string strVCULoggerPath {
            get {
                return ((string)(this["strVCULoggerPath"]));
            }
            set {
                this["strVCULoggerPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SynchronizedTree {
            get {
                return ((bool)(this["SynchronizedTree"]));
            }
            set {
                this["SynchronizedTree"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SysLog.txt")]
        public string SYSLog {
            get {
                return ((string)(this["SYSLog"]));
            }
            set {
                this["SYSLog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SYSLogColumns {
            get {
                return ((string)(this["SYSLogColumns"]));
            }
            set {
                this["SYSLogColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int SysLogFacilityWidth {
            get {
                return ((int)(this["SysLogFacilityWidth"]));
            }
            set {
                this["SysLogFacilityWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string SysLogMultiCastIp {
            get {
                return ((string)(this["SysLogMultiCastIp"]));
            }
            set {
                this["SysLogMultiCastIp"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("514")]
        public int SysLogPort {
            get {
                return ((int)(this["SysLogPort"]));
            }
            set {
                this["SysLogPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int SysLogSenderWidth {
            get {
                return ((int)(this["SysLogSenderWidth"]));
            }
            set {
                this["SysLogSenderWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MMM d HH:mm:ss")]
        public string SysLogTimestampFormat {
            get {
                return ((string)(this["SysLogTimestampFormat"]));
            }
            set {
                this["SysLogTimestampFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int SysLogTimeWidth {
            get {
                return ((int)(this["SysLogTimeWidth"]));
            }
            set {
                this["SysLogTimeWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int SysLogTypeWidth {
            get {
                return ((int)(this["SysLogTypeWidth"]));
            }
            set {
                this["SysLogTypeWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("48, 48")]
        public global::System.Drawing.Size SystemOverviewIconSize {
            get {
                return ((global::System.Drawing.Size)(this["SystemOverviewIconSize"]));
            }
            set {
                this["SystemOverviewIconSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public int SystemOverviewIconTrans {
            get {
                return ((int)(this["SystemOverviewIconTrans"]));
            }
            set {
                this["SystemOverviewIconTrans"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SystemOverviewImages")]
        public string SystemOverviewImagesDir {
            get {
                return ((string)(this["SystemOverviewImagesDir"]));
            }
            set {
                this["SystemOverviewImagesDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool systemOverviewShowGrid {
            get {
                return ((bool)(this["systemOverviewShowGrid"]));
            }
            set {
                this["systemOverviewShowGrid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool systemOverviewSnapToGrid {
            get {
                return ((bool)(this["systemOverviewSnapToGrid"]));
            }
            set {
                this["systemOverviewSnapToGrid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LargeIcons")]
        public global::RaceCon.GuiLayer.ToolboxViewMode TBDeviceViewMode {
            get {
                return ((global::RaceCon.GuiLayer.ToolboxViewMode)(this["TBDeviceViewMode"]));
            }
            set {
                this["TBDeviceViewMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LargeIcons")]
        public global::RaceCon.GuiLayer.ToolboxViewMode TBDisplayElementsViewMode {
            get {
                return ((global::RaceCon.GuiLayer.ToolboxViewMode)(this["TBDisplayElementsViewMode"]));
            }
            set {
                this["TBDisplayElementsViewMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LargeIcons")]
        public global::RaceCon.GuiLayer.ToolboxViewMode TBMeasurementElementsViewMode {
            get {
                return ((global::RaceCon.GuiLayer.ToolboxViewMode)(this["TBMeasurementElementsViewMode"]));
            }
            set {
                this["TBMeasurementElementsViewMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LargeIcons")]
        public global::RaceCon.GuiLayer.ToolboxViewMode TBMeasurementSourcesViewMode {
            get {
                return ((global::RaceCon.GuiLayer.ToolboxViewMode)(this["TBMeasurementSourcesViewMode"]));
            }
            set {
                this["TBMeasurementSourcesViewMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TelemetryChannelNameConflictDefaultTask {
            get {
                return ((int)(this["TelemetryChannelNameConflictDefaultTask"]));
            }
            set {
                this["TelemetryChannelNameConflictDefaultTask"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("23")]
        public int TelnetPortNumber {
            get {
                return ((int)(this["TelnetPortNumber"]));
            }
            set {
                this["TelnetPortNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LastProject.txt")]
        public string UpdateLastProjectFile {
            get {
                return ((string)(this["UpdateLastProjectFile"]));
            }
            set {
                this["UpdateLastProjectFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpgradedFromPreviousVersion {
            get {
                return ((bool)(this["UpgradedFromPreviousVersion"]));
            }
            set {
                this["UpgradedFromPreviousVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UploadSyslogZip {
            get {
                return ((bool)(this["UploadSyslogZip"]));
            }
            set {
                this["UploadSyslogZip"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserInterfaceExpert {
            get {
                return ((bool)(this["UserInterfaceExpert"]));
            }
            set {
                this["UserInterfaceExpert"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseWdsServerStreamForRecording {
            get {
                return ((bool)(this["UseWdsServerStreamForRecording"]));
            }
            set {
                this["UseWdsServerStreamForRecording"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ValueTypeOnDisplay {
            get {
                return ((int)(this["ValueTypeOnDisplay"]));
            }
            set {
                this["ValueTypeOnDisplay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string XCPLogColumns {
            get {
                return ((string)(this["XCPLogColumns"]));
            }
            set {
                this["XCPLogColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string XCPLogDevice {
            get {
                return ((string)(this["XCPLogDevice"]));
            }
            set {
                this["XCPLogDevice"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool XCPLogFilterDAQ {
            get {
                return ((bool)(this["XCPLogFilterDAQ"]));
            }
            set {
                this["XCPLogFilterDAQ"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal XCPonUDPTimeoutOffset {
            get {
                return ((decimal)(this["XCPonUDPTimeoutOffset"]));
            }
            set {
                this["XCPonUDPTimeoutOffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int XCPTimeoutCopyWork2Ref {
            get {
                return ((int)(this["XCPTimeoutCopyWork2Ref"]));
            }
            set {
                this["XCPTimeoutCopyWork2Ref"] = value;
            }
        }
        
    }
}
