namespace App.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static global::System.Drawing.Bitmap CustomECU_16 {
            get {
                object obj = ResourceManager.GetObject("CustomECU_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CustomECU_48 {
            get {
                object obj = ResourceManager.GetObject("CustomECU_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap CustomECU_hdr {
            get {
                object obj = ResourceManager.GetObject("CustomECU_hdr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Cut {
            get {
                object obj = ResourceManager.GetObject("Cut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap database {
            get {
                object obj = ResourceManager.GetObject("database", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DatabaseCompare {
            get {
                object obj = ResourceManager.GetObject("DatabaseCompare", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DataSet {
            get {
                object obj = ResourceManager.GetObject("DataSet", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DatasetEditDesc {
            get {
                object obj = ResourceManager.GetObject("DatasetEditDesc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DatasetMan_16 {
            get {
                object obj = ResourceManager.GetObject("DatasetMan_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DatasetMan_48 {
            get {
                object obj = ResourceManager.GetObject("DatasetMan_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DataSetReadOnly {
            get {
                object obj = ResourceManager.GetObject("DataSetReadOnly", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DataView {
            get {
                object obj = ResourceManager.GetObject("DataView", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DateTime {
            get {
                object obj = ResourceManager.GetObject("DateTime", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_16x16 {
            get {
                object obj = ResourceManager.GetObject("ddu10_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_32x32 {
            get {
                object obj = ResourceManager.GetObject("ddu10_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_48x48 {
            get {
                object obj = ResourceManager.GetObject("ddu10_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_back {
            get {
                object obj = ResourceManager.GetObject("ddu10_back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_c {
            get {
                object obj = ResourceManager.GetObject("ddu10_c", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_f {
            get {
                object obj = ResourceManager.GetObject("ddu10_f", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_fl {
            get {
                object obj = ResourceManager.GetObject("ddu10_fl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_fr {
            get {
                object obj = ResourceManager.GetObject("ddu10_fr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_gb {
            get {
                object obj = ResourceManager.GetObject("ddu10_gb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_hdr {
            get {
                object obj = ResourceManager.GetObject("ddu10_hdr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_r {
            get {
                object obj = ResourceManager.GetObject("ddu10_r", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_rl {
            get {
                object obj = ResourceManager.GetObject("ddu10_rl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_rr {
            get {
                object obj = ResourceManager.GetObject("ddu10_rr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu10_up_32 {
            get {
                object obj = ResourceManager.GetObject("ddu10_up_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_16x16 {
            get {
                object obj = ResourceManager.GetObject("ddu11_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_32x32 {
            get {
                object obj = ResourceManager.GetObject("ddu11_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_48x48 {
            get {
                object obj = ResourceManager.GetObject("ddu11_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_back {
            get {
                object obj = ResourceManager.GetObject("ddu11_back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_c {
            get {
                object obj = ResourceManager.GetObject("ddu11_c", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_f {
            get {
                object obj = ResourceManager.GetObject("ddu11_f", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_fl {
            get {
                object obj = ResourceManager.GetObject("ddu11_fl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_fr {
            get {
                object obj = ResourceManager.GetObject("ddu11_fr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_gb {
            get {
                object obj = ResourceManager.GetObject("ddu11_gb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_hdr {
            get {
                object obj = ResourceManager.GetObject("ddu11_hdr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_r {
            get {
                object obj = ResourceManager.GetObject("ddu11_r", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_rl {
            get {
                object obj = ResourceManager.GetObject("ddu11_rl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_rr {
            get {
                object obj = ResourceManager.GetObject("ddu11_rr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu11_up_32 {
            get {
                object obj = ResourceManager.GetObject("ddu11_up_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu7_48 {
            get {
                object obj = ResourceManager.GetObject("ddu7_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu7_48x48 {
            get {
                object obj = ResourceManager.GetObject("ddu7_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu7_back {
            get {
                object obj = ResourceManager.GetObject("ddu7_back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu7_hdr {
            get {
                object obj = ResourceManager.GetObject("ddu7_hdr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu8_16 {
            get {
                object obj = ResourceManager.GetObject("ddu8_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu8_48 {
            get {
                object obj = ResourceManager.GetObject("ddu8_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu8_48x48 {
            get {
                object obj = ResourceManager.GetObject("ddu8_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu8_back {
            get {
                object obj = ResourceManager.GetObject("ddu8_back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu8_hdr {
            get {
                object obj = ResourceManager.GetObject("ddu8_hdr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_16 {
            get {
                object obj = ResourceManager.GetObject("ddu9_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_back {
            get {
                object obj = ResourceManager.GetObject("ddu9_back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_c {
            get {
                object obj = ResourceManager.GetObject("ddu9_c", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_f {
            get {
                object obj = ResourceManager.GetObject("ddu9_f", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_fl {
            get {
                object obj = ResourceManager.GetObject("ddu9_fl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_fr {
            get {
                object obj = ResourceManager.GetObject("ddu9_fr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_gb {
            get {
                object obj = ResourceManager.GetObject("ddu9_gb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_r {
            get {
                object obj = ResourceManager.GetObject("ddu9_r", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_rl {
            get {
                object obj = ResourceManager.GetObject("ddu9_rl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddu9_rr {
            get {
                object obj = ResourceManager.GetObject("ddu9_rr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddux_backward {
            get {
                object obj = ResourceManager.GetObject("ddux_backward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddux_forward {
            get {
                object obj = ResourceManager.GetObject("ddux_forward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddux_invisible {
            get {
                object obj = ResourceManager.GetObject("ddux_invisible", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddux_visibility_off {
            get {
                object obj = ResourceManager.GetObject("ddux_visibility_off", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ddux_visible {
            get {
                object obj = ResourceManager.GetObject("ddux_visible", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DefaultLayout {
            get {
                object obj = ResourceManager.GetObject("DefaultLayout", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DeselectAll_16 {
            get {
                object obj = ResourceManager.GetObject("DeselectAll_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap device_error {
            get {
                object obj = ResourceManager.GetObject("device_error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap device_failsave {
            get {
                object obj = ResourceManager.GetObject("device_failsave", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap device_nostate {
            get {
                object obj = ResourceManager.GetObject("device_nostate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap device_offline {
            get {
                object obj = ResourceManager.GetObject("device_offline", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap device_online {
            get {
                object obj = ResourceManager.GetObject("device_online", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap device_warning {
            get {
                object obj = ResourceManager.GetObject("device_warning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DeviceLocked16x16 {
            get {
                object obj = ResourceManager.GetObject("DeviceLocked16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DeviceUnlocked16x16 {
            get {
                object obj = ResourceManager.GetObject("DeviceUnlocked16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap digitdot {
            get {
                object obj = ResourceManager.GetObject("digitdot", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap display_switch_16px {
            get {
                object obj = ResourceManager.GetObject("display_switch_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap display_switch_48px {
            get {
                object obj = ResourceManager.GetObject("display_switch_48px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DisplayStyle {
            get {
                object obj = ResourceManager.GetObject("DisplayStyle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DisplayStyle32 {
            get {
                object obj = ResourceManager.GetObject("DisplayStyle32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DockCMLayout {
            get {
                return ResourceManager.GetString("DockCMLayout", resourceCulture);
            }
        }
        
        public static string DockDisplayLayout {
            get {
                return ResourceManager.GetString("DockDisplayLayout", resourceCulture);
            }
        }
        
        public static string DockLogLayout {
            get {
                return ResourceManager.GetString("DockLogLayout", resourceCulture);
            }
        }
        
        public static string DockSysLayout {
            get {
                return ResourceManager.GetString("DockSysLayout", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap DownloadDisplay {
            get {
                object obj = ResourceManager.GetObject("DownloadDisplay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DSPCopyTo {
            get {
                object obj = ResourceManager.GetObject("DSPCopyTo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DSPMoveTo {
            get {
                object obj = ResourceManager.GetObject("DSPMoveTo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageAdd {
            get {
                object obj = ResourceManager.GetObject("DspPageAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageBackground {
            get {
                object obj = ResourceManager.GetObject("DspPageBackground", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageDelete {
            get {
                object obj = ResourceManager.GetObject("DspPageDelete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageRename {
            get {
                object obj = ResourceManager.GetObject("DspPageRename", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageShowAlarms {
            get {
                object obj = ResourceManager.GetObject("DspPageShowAlarms", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageShowAll {
            get {
                object obj = ResourceManager.GetObject("DspPageShowAll", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageShowGrid {
            get {
                object obj = ResourceManager.GetObject("DspPageShowGrid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap DspPageShowIds {
            get {
                object obj = ResourceManager.GetObject("DspPageShowIds", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Edit {
            get {
                object obj = ResourceManager.GetObject("Edit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap edit_canout_channel {
            get {
                object obj = ResourceManager.GetObject("edit_canout_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap EditInformationHS {
            get {
                object obj = ResourceManager.GetObject("EditInformationHS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap em_lt4_16 {
            get {
                object obj = ResourceManager.GetObject("em_lt4_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap em_lt4_48 {
            get {
                object obj = ResourceManager.GetObject("em_lt4_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap em_lt4_48x48 {
            get {
                object obj = ResourceManager.GetObject("em_lt4_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap EmergencyUnlock {
            get {
                object obj = ResourceManager.GetObject("EmergencyUnlock", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap EmergencyUnlock16 {
            get {
                object obj = ResourceManager.GetObject("EmergencyUnlock16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap empty_16 {
            get {
                object obj = ResourceManager.GetObject("empty_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap errors {
            get {
                object obj = ResourceManager.GetObject("errors", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_16 {
            get {
                object obj = ResourceManager.GetObject("event_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_action_add {
            get {
                object obj = ResourceManager.GetObject("event_action_add", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_action_del {
            get {
                object obj = ResourceManager.GetObject("event_action_del", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_action_edit {
            get {
                object obj = ResourceManager.GetObject("event_action_edit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_channel {
            get {
                object obj = ResourceManager.GetObject("event_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_channel_linked {
            get {
                object obj = ResourceManager.GetObject("event_channel_linked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap event_container {
            get {
                object obj = ResourceManager.GetObject("event_container", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap exclamation {
            get {
                object obj = ResourceManager.GetObject("exclamation", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Exit {
            get {
                object obj = ResourceManager.GetObject("Exit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Expand {
            get {
                object obj = ResourceManager.GetObject("Expand", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Expand_16 {
            get {
                object obj = ResourceManager.GetObject("Expand_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ExpandAll_16 {
            get {
                object obj = ResourceManager.GetObject("ExpandAll_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Export {
            get {
                object obj = ResourceManager.GetObject("Export", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Export_32 {
            get {
                object obj = ResourceManager.GetObject("Export_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ExportFile {
            get {
                object obj = ResourceManager.GetObject("ExportFile", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap fail {
            get {
                object obj = ResourceManager.GetObject("fail", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FeatLocked {
            get {
                object obj = ResourceManager.GetObject("FeatLocked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FeatUnlocked {
            get {
                object obj = ResourceManager.GetObject("FeatUnlocked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap fehlerbit_element {
            get {
                object obj = ResourceManager.GetObject("fehlerbit_element", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap fehlerbit_element_16x16 {
            get {
                object obj = ResourceManager.GetObject("fehlerbit_element_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap filter_all {
            get {
                object obj = ResourceManager.GetObject("filter_all", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap fixme_16 {
            get {
                object obj = ResourceManager.GetObject("fixme_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap fixme_48 {
            get {
                object obj = ResourceManager.GetObject("fixme_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FmtBackground {
            get {
                object obj = ResourceManager.GetObject("FmtBackground", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FmtForeground {
            get {
                object obj = ResourceManager.GetObject("FmtForeground", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FolderAdd {
            get {
                object obj = ResourceManager.GetObject("FolderAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FolderDelete {
            get {
                object obj = ResourceManager.GetObject("FolderDelete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FolderRename {
            get {
                object obj = ResourceManager.GetObject("FolderRename", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FontSize {
            get {
                object obj = ResourceManager.GetObject("FontSize", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FormatUsbStick {
            get {
                object obj = ResourceManager.GetObject("FormatUsbStick", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FunctionHH {
            get {
                object obj = ResourceManager.GetObject("FunctionHH", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FunctionHS {
            get {
                object obj = ResourceManager.GetObject("FunctionHS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap gauge_16 {
            get {
                object obj = ResourceManager.GetObject("gauge_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GetCfg {
            get {
                object obj = ResourceManager.GetObject("GetCfg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap gpsP2C {
            get {
                object obj = ResourceManager.GetObject("gpsP2C", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GreenArrow {
            get {
                object obj = ResourceManager.GetObject("GreenArrow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Help {
            get {
                object obj = ResourceManager.GetObject("Help", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HelpOptions {
            get {
                object obj = ResourceManager.GetObject("HelpOptions", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HideAll {
            get {
                object obj = ResourceManager.GetObject("HideAll", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap horiz_bargraph_16 {
            get {
                object obj = ResourceManager.GetObject("horiz_bargraph_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap horizontal_bargraph_48 {
            get {
                object obj = ResourceManager.GetObject("horizontal_bargraph_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Icon hotplug {
            get {
                object obj = ResourceManager.GetObject("hotplug", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap idr_dll {
            get {
                object obj = ResourceManager.GetObject("idr_dll", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Import {
            get {
                object obj = ResourceManager.GetObject("Import", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Import_32 {
            get {
                object obj = ResourceManager.GetObject("Import_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ImportFile {
            get {
                object obj = ResourceManager.GetObject("ImportFile", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ImportWizardAmbiguity {
            get {
                object obj = ResourceManager.GetObject("ImportWizardAmbiguity", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ImportWizardAmbiguitySelected {
            get {
                object obj = ResourceManager.GetObject("ImportWizardAmbiguitySelected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ImportWizardLabelOk {
            get {
                object obj = ResourceManager.GetObject("ImportWizardLabelOk", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ImportWizardNoLabel {
            get {
                object obj = ResourceManager.GetObject("ImportWizardNoLabel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap info {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap input_channels {
            get {
                object obj = ResourceManager.GetObject("input_channels", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
