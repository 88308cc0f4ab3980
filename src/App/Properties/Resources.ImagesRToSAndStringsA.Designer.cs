namespace App.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_ms40_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_ms40_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_ms50_up_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_ms50_up_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_ms51_up_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_ms51_up_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_ms52_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_ms52_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_ms56_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_ms56_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_msi60_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_msi60_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_device_unknown_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_unknown_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_missing_px32 {
            get {
                object obj = ResourceManager.GetObject("rcfl_missing_px32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_process {
            get {
                object obj = ResourceManager.GetObject("rcfl_process", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap rcfl_project_doc {
            get {
                object obj = ResourceManager.GetObject("rcfl_project_doc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ReadFileFrom {
            get {
                object obj = ResourceManager.GetObject("ReadFileFrom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Recording {
            get {
                object obj = ResourceManager.GetObject("Recording", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RecordingOptions {
            get {
                object obj = ResourceManager.GetObject("RecordingOptions", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap recordings_folder {
            get {
                object obj = ResourceManager.GetObject("recordings_folder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RecordOptionsHS {
            get {
                object obj = ResourceManager.GetObject("RecordOptionsHS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap red_folder {
            get {
                object obj = ResourceManager.GetObject("red_folder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap red_folder_16 {
            get {
                object obj = ResourceManager.GetObject("red_folder_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap redo {
            get {
                object obj = ResourceManager.GetObject("redo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap removeMenuItem {
            get {
                object obj = ResourceManager.GetObject("removeMenuItem", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RenameFolderHS {
            get {
                object obj = ResourceManager.GetObject("RenameFolderHS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RightArrow2HS {
            get {
                object obj = ResourceManager.GetObject("RightArrow2HS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RightBlue {
            get {
                object obj = ResourceManager.GetObject("RightBlue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Rotate {
            get {
                object obj = ResourceManager.GetObject("Rotate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Rotate180 {
            get {
                object obj = ResourceManager.GetObject("Rotate180", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Rotate90Left {
            get {
                object obj = ResourceManager.GetObject("Rotate90Left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Rotate90Right {
            get {
                object obj = ResourceManager.GetObject("Rotate90Right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RoundArrowDown {
            get {
                object obj = ResourceManager.GetObject("RoundArrowDown", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RoundArrowDownBlue {
            get {
                object obj = ResourceManager.GetObject("RoundArrowDownBlue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RoundArrowUp {
            get {
                object obj = ResourceManager.GetObject("RoundArrowUp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RoundArrowUpBlue {
            get {
                object obj = ResourceManager.GetObject("RoundArrowUpBlue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RP {
            get {
                object obj = ResourceManager.GetObject("RP", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RP2WP {
            get {
                object obj = ResourceManager.GetObject("RP2WP", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RPGreen {
            get {
                object obj = ResourceManager.GetObject("RPGreen", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RPOff {
            get {
                object obj = ResourceManager.GetObject("RPOff", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap RPRed {
            get {
                object obj = ResourceManager.GetObject("RPRed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Save {
            get {
                object obj = ResourceManager.GetObject("Save", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SaveProject {
            get {
                object obj = ResourceManager.GetObject("SaveProject", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SaveProject32 {
            get {
                object obj = ResourceManager.GetObject("SaveProject32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SaveProjectAs {
            get {
                object obj = ResourceManager.GetObject("SaveProjectAs", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SaveToFile {
            get {
                object obj = ResourceManager.GetObject("SaveToFile", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SaveWpRp {
            get {
                object obj = ResourceManager.GetObject("SaveWpRp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SelectAll_16 {
            get {
                object obj = ResourceManager.GetObject("SelectAll_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SendBackward {
            get {
                object obj = ResourceManager.GetObject("SendBackward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SendCfg {
            get {
                object obj = ResourceManager.GetObject("SendCfg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SendFeedback {
            get {
                object obj = ResourceManager.GetObject("SendFeedback", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SendToBack {
            get {
                object obj = ResourceManager.GetObject("SendToBack", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_analog_16 {
            get {
                object obj = ResourceManager.GetObject("sensor_analog_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_analog_48 {
            get {
                object obj = ResourceManager.GetObject("sensor_analog_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_ixdalin_16 {
            get {
                object obj = ResourceManager.GetObject("sensor_ixdalin_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_ixdalin_48 {
            get {
                object obj = ResourceManager.GetObject("sensor_ixdalin_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_digital_16 {
            get {
                object obj = ResourceManager.GetObject("sensor_digital_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_digital_48 {
            get {
                object obj = ResourceManager.GetObject("sensor_digital_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap sensor_digital_link_16 {
            get {
                object obj = ResourceManager.GetObject("sensor_digital_link_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SerialPort {
            get {
                object obj = ResourceManager.GetObject("SerialPort", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SetDate {
            get {
                object obj = ResourceManager.GetObject("SetDate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Settings {
            get {
                object obj = ResourceManager.GetObject("Settings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SheetAdd {
            get {
                object obj = ResourceManager.GetObject("SheetAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SheetDelete {
            get {
                object obj = ResourceManager.GetObject("SheetDelete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SheetLocked {
            get {
                object obj = ResourceManager.GetObject("SheetLocked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SheetRename {
            get {
                object obj = ResourceManager.GetObject("SheetRename", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ShowAll {
            get {
                object obj = ResourceManager.GetObject("ShowAll", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ShowGrid {
            get {
                object obj = ResourceManager.GetObject("ShowGrid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ShowGridlines {
            get {
                object obj = ResourceManager.GetObject("ShowGridlines", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Size {
            get {
                object obj = ResourceManager.GetObject("Size", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SizeSameHeight {
            get {
                object obj = ResourceManager.GetObject("SizeSameHeight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SizeSameSize {
            get {
                object obj = ResourceManager.GetObject("SizeSameSize", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SizeSameWidth {
            get {
                object obj = ResourceManager.GetObject("SizeSameWidth", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SnapToGrid {
            get {
                object obj = ResourceManager.GetObject("SnapToGrid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_error {
            get {
                object obj = ResourceManager.GetObject("so_device_error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_failsave {
            get {
                object obj = ResourceManager.GetObject("so_device_failsave", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_offline {
            get {
                object obj = ResourceManager.GetObject("so_device_offline", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_online {
            get {
                object obj = ResourceManager.GetObject("so_device_online", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_record {
            get {
                object obj = ResourceManager.GetObject("so_device_record", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_recordpause {
            get {
                object obj = ResourceManager.GetObject("so_device_recordpause", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_recordrunning {
            get {
                object obj = ResourceManager.GetObject("so_device_recordrunning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap so_device_transfering {
            get {
                object obj = ResourceManager.GetObject("so_device_transfering", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Space {
            get {
                object obj = ResourceManager.GetObject("Space", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceHDec {
            get {
                object obj = ResourceManager.GetObject("SpaceHDec", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceHEqual {
            get {
                object obj = ResourceManager.GetObject("SpaceHEqual", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceHInc {
            get {
                object obj = ResourceManager.GetObject("SpaceHInc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceHNoGap {
            get {
                object obj = ResourceManager.GetObject("SpaceHNoGap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceVDec {
            get {
                object obj = ResourceManager.GetObject("SpaceVDec", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceVEqual {
            get {
                object obj = ResourceManager.GetObject("SpaceVEqual", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceVInc {
            get {
                object obj = ResourceManager.GetObject("SpaceVInc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap SpaceVNoGap {
            get {
                object obj = ResourceManager.GetObject("SpaceVNoGap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Splash {
            get {
                object obj = ResourceManager.GetObject("Splash", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Statistics {
            get {
                object obj = ResourceManager.GetObject("Statistics", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap StatusGreen {
            get {
                object obj = ResourceManager.GetObject("StatusGreen", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap StatusGrey {
            get {
                object obj = ResourceManager.GetObject("StatusGrey", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap StatusMag {
            get {
                object obj = ResourceManager.GetObject("StatusMag", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap StatusRed {
            get {
                object obj = ResourceManager.GetObject("StatusRed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap StatusYellow {
            get {
                object obj = ResourceManager.GetObject("StatusYellow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string str3Dots {
            get {
                return ResourceManager.GetString("str3Dots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2LA2VFileFilter {
            get {
                return ResourceManager.GetString("strA2LA2VFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2lChangeSuccessful {
            get {
                return ResourceManager.GetString("strA2lChangeSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2lFileChange {
            get {
                return ResourceManager.GetString("strA2lFileChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2lFileChangingInProgress {
            get {
                return ResourceManager.GetString("strA2lFileChangingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2LFileFilter {
            get {
                return ResourceManager.GetString("strA2LFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2LFileForDeviceMissing {
            get {
                return ResourceManager.GetString("strA2LFileForDeviceMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strA2VFileFilter {
            get {
                return ResourceManager.GetString("strA2VFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAccessToDeviceDeniedMain {
            get {
                return ResourceManager.GetString("strAccessToDeviceDeniedMain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActCanceled {
            get {
                return ResourceManager.GetString("strActCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAction {
            get {
                return ResourceManager.GetString("strAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionChanged {
            get {
                return ResourceManager.GetString("strActionChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorDataInvalid {
            get {
                return ResourceManager.GetString("strActionErrorDataInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorFileExists {
            get {
                return ResourceManager.GetString("strActionErrorFileExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorParDefinition {
            get {
                return ResourceManager.GetString("strActionErrorParDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorParHeader {
            get {
                return ResourceManager.GetString("strActionErrorParHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorParImport {
            get {
                return ResourceManager.GetString("strActionErrorParImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorPattern {
            get {
                return ResourceManager.GetString("strActionErrorPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionErrorSaving {
            get {
                return ResourceManager.GetString("strActionErrorSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionExportParFileTitle {
            get {
                return ResourceManager.GetString("strActionExportParFileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionImportParFileDesc {
            get {
                return ResourceManager.GetString("strActionImportParFileDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionImportParFileToolTip {
            get {
                return ResourceManager.GetString("strActionImportParFileToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionSwitchPage {
            get {
                return ResourceManager.GetString("strActionSwitchPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionWRCFailedToChangeToWp {
            get {
                return ResourceManager.GetString("strActionWRCFailedToChangeToWp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionWRCFailedToWriteValue {
            get {
                return ResourceManager.GetString("strActionWRCFailedToWriteValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionWRCMissingOperator {
            get {
                return ResourceManager.GetString("strActionWRCMissingOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionWRCOpNotFound {
            get {
                return ResourceManager.GetString("strActionWRCOpNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionWRCTargetIsMissing {
            get {
                return ResourceManager.GetString("strActionWRCTargetIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActionWRCTargetIsReadOnly {
            get {
                return ResourceManager.GetString("strActionWRCTargetIsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivate {
            get {
                return ResourceManager.GetString("strActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivateDataset {
            get {
                return ResourceManager.GetString("strActivateDataset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivateDatasetContent {
            get {
                return ResourceManager.GetString("strActivateDatasetContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivateDatasetDesc {
            get {
                return ResourceManager.GetString("strActivateDatasetDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivateDatasetMain {
            get {
                return ResourceManager.GetString("strActivateDatasetMain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivateDatasetTitle {
            get {
                return ResourceManager.GetString("strActivateDatasetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivatingDataset {
            get {
                return ResourceManager.GetString("strActivatingDataset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivationPageInfo {
            get {
                return ResourceManager.GetString("strActivationPageInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivationPageTitle {
            get {
                return ResourceManager.GetString("strActivationPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActive {
            get {
                return ResourceManager.GetString("strActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActiveMuVDeviceChanged {
            get {
                return ResourceManager.GetString("strActiveMuVDeviceChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActivePageSet {
            get {
                return ResourceManager.GetString("strActivePageSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActiveSysLogger {
            get {
                return ResourceManager.GetString("strActiveSysLogger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strActSuccess {
            get {
                return ResourceManager.GetString("strActSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdaptionFactorToUnit {
            get {
                return ResourceManager.GetString("strAdaptionFactorToUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdaptivePage {
            get {
                return ResourceManager.GetString("strAdaptivePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdaptivePageDataInitialized {
            get {
                return ResourceManager.GetString("strAdaptivePageDataInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdaptivePageDataUploadCancelled {
            get {
                return ResourceManager.GetString("strAdaptivePageDataUploadCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdaptivePagesUploadText {
            get {
                return ResourceManager.GetString("strAdaptivePagesUploadText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddIxdalinSensorTitle {
            get {
                return ResourceManager.GetString("strAddIxdalinSensorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddCondition {
            get {
                return ResourceManager.GetString("strAddCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddConditionCombination {
            get {
                return ResourceManager.GetString("strAddConditionCombination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddCustomSensorTitle {
            get {
                return ResourceManager.GetString("strAddCustomSensorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddDisplayPage {
            get {
                return ResourceManager.GetString("strAddDisplayPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddedMeasurementElement {
            get {
                return ResourceManager.GetString("strAddedMeasurementElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddedNewAlarm {
            get {
                return ResourceManager.GetString("strAddedNewAlarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddedNewDisplayElements {
            get {
                return ResourceManager.GetString("strAddedNewDisplayElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddedNewElement {
            get {
                return ResourceManager.GetString("strAddedNewElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddEventInstructions {
            get {
                return ResourceManager.GetString("strAddEventInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddEventTitle {
            get {
                return ResourceManager.GetString("strAddEventTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddGAContainerOnMigration {
            get {
                return ResourceManager.GetString("strAddGAContainerOnMigration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddGroup {
            get {
                return ResourceManager.GetString("strAddGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddGroupAdjustmentSource {
            get {
                return ResourceManager.GetString("strAddGroupAdjustmentSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddLedPattern {
            get {
                return ResourceManager.GetString("strAddLedPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddMacro {
            get {
                return ResourceManager.GetString("strAddMacro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddMeasFolder {
            get {
                return ResourceManager.GetString("strAddMeasFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddMeasPage {
            get {
                return ResourceManager.GetString("strAddMeasPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddMenuItem {
            get {
                return ResourceManager.GetString("strAddMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddMenuPage {
            get {
                return ResourceManager.GetString("strAddMenuPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddMenuTriggerChannel {
            get {
                return ResourceManager.GetString("strAddMenuTriggerChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddNewDisplayElement {
            get {
                return ResourceManager.GetString("strAddNewDisplayElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddPageSwitch {
            get {
                return ResourceManager.GetString("strAddPageSwitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddSensorFailedDesc {
            get {
                return ResourceManager.GetString("strAddSensorFailedDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddSensorFailedMain {
            get {
                return ResourceManager.GetString("strAddSensorFailedMain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddShiftLightPattern {
            get {
                return ResourceManager.GetString("strAddShiftLightPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAddVariable {
            get {
                return ResourceManager.GetString("strAddVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustDisplayElementSizeOnImport {
            get {
                return ResourceManager.GetString("strAdjustDisplayElementSizeOnImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustmentChannel {
            get {
                return ResourceManager.GetString("strAdjustmentChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustmentChannelDesc {
            get {
                return ResourceManager.GetString("strAdjustmentChannelDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustmentsLost {
            get {
                return ResourceManager.GetString("strAdjustmentsLost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustStepsizeOfCharacteristicControl {
            get {
                return ResourceManager.GetString("strAdjustStepsizeOfCharacteristicControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustStepsizeOfMeasurementControl {
            get {
                return ResourceManager.GetString("strAdjustStepsizeOfMeasurementControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustStepsizeXAxisOfCharacteristicControl {
            get {
                return ResourceManager.GetString("strAdjustStepsizeXAxisOfCharacteristicControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAdjustStepsizeYAxisOfCharacteristicControl {
            get {
                return ResourceManager.GetString("strAdjustStepsizeYAxisOfCharacteristicControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAffChn {
            get {
                return ResourceManager.GetString("strAffChn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAlarmPageName {
            get {
                return ResourceManager.GetString("strAlarmPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAlarms {
            get {
                return ResourceManager.GetString("strAlarms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAlarmSame {
            get {
                return ResourceManager.GetString("strAlarmSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAlarmtext {
            get {
                return ResourceManager.GetString("strAlarmtext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAll {
            get {
                return ResourceManager.GetString("strAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAllPageHint {
            get {
                return ResourceManager.GetString("strAllPageHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge.
        /// </summary>
        public static string strAllPageName {
            get {
                return ResourceManager.GetString("strAllPageName", resourceCulture);
            }
        }
    }
}
