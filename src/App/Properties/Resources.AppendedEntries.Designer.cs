namespace App.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static global::System.Drawing.Bitmap CopyHS {
            get {
                object obj = ResourceManager.GetObject("CopyHS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap OverlayDataInvisible_620x360 {
            get {
                object obj = ResourceManager.GetObject("OverlayDataInvisible_620x360", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap RaceCon_Logo_16 {
            get {
                object obj = ResourceManager.GetObject("RaceCon_Logo_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap action_remove_16xLG {
            get {
                object obj = ResourceManager.GetObject("action_remove_16xLG", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap addMenuItem {
            get {
                object obj = ResourceManager.GetObject("addMenuItem", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap addSubMenuItem {
            get {
                object obj = ResourceManager.GetObject("addSubMenuItem", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap add_can_channel {
            get {
                object obj = ResourceManager.GetObject("add_can_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap add_canout_channel {
            get {
                object obj = ResourceManager.GetObject("add_canout_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap add_canout_checksum {
            get {
                object obj = ResourceManager.GetObject("add_canout_checksum", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap add_canout_constant {
            get {
                object obj = ResourceManager.GetObject("add_canout_constant", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap add_canout_counter {
            get {
                object obj = ResourceManager.GetObject("add_canout_counter", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap add_condition_channel {
            get {
                object obj = ResourceManager.GetObject("add_condition_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap app32x32 {
            get {
                object obj = ResourceManager.GetObject("app32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap cancelX {
            get {
                object obj = ResourceManager.GetObject("cancelX", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap clock_b_32x32 {
            get {
                object obj = ResourceManager.GetObject("clock_b_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap clock_b_7x7 {
            get {
                object obj = ResourceManager.GetObject("clock_b_7x7", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap clock_r_7x7 {
            get {
                object obj = ResourceManager.GetObject("clock_r_7x7", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap delete_canout_channel {
            get {
                object obj = ResourceManager.GetObject("delete_canout_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap edit_can_channel {
            get {
                object obj = ResourceManager.GetObject("edit_can_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap imgEnableLogging16px {
            get {
                object obj = ResourceManager.GetObject("imgEnableLogging16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap messkanalChecksum {
            get {
                object obj = ResourceManager.GetObject("messkanalChecksum", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap messkanalConstant {
            get {
                object obj = ResourceManager.GetObject("messkanalConstant", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap messkanalCounter {
            get {
                object obj = ResourceManager.GetObject("messkanalCounter", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap pbx_32px {
            get {
                object obj = ResourceManager.GetObject("pbx_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_align_bottom {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_align_bottom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_align_left {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_align_left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_align_right {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_align_right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_align_top {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_align_top", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_center_horizontally {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_center_horizontally", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_center_vertically {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_center_vertically", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_horiz_even {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_horiz_even", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_horiz_minus {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_horiz_minus", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_horiz_plus {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_horiz_plus", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_horiz_zero {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_horiz_zero", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_vert_even {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_vert_even", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_vert_minus {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_vert_minus", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_vert_plus {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_vert_plus", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_dist_vert_zero {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_dist_vert_zero", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_same_size_both {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_same_size_both", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_same_size_horiz {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_same_size_horiz", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap racecon_toolbar_16x16_same_size_vert {
            get {
                object obj = ResourceManager.GetObject("racecon_toolbar_16x16_same_size_vert", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_close_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_close_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_closeproj_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_closeproj_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_new_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_new_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_open_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_open_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_print_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_print_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_save_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_save_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_save_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_save_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_appstart_saveas_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_appstart_saveas_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_arrange_180_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_arrange_180_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_arrange_90_left_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_arrange_90_left_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_arrange_90_right_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_arrange_90_right_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_arrange_show_grid_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_arrange_show_grid_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_arrange_snap2grid_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_arrange_snap2grid_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_calib_compare_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_calib_compare_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_calib_copyleft_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_calib_copyleft_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_calib_copyright_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_calib_copyright_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_calib_dataset_create_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_calib_dataset_create_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_calib_dataset_open_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_calib_dataset_open_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_calib_prog_change_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_calib_prog_change_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_copy2new_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_copy2new_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_measuring_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_measuring_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_measuring_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_measuring_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_measuring_rate16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_measuring_rate16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_measuring_rate32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_measuring_rate32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_measuring_stop_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_measuring_stop_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_move2ml_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_move2ml_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_rec_options_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_rec_options_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_recording_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_recording_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meas_recording_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meas_recording_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_measfold_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_measfold_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_measfold_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_measfold_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_measfold_open_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_measfold_open_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_measfold_open_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_measfold_open_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meassheet_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meassheet_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meassheet_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meassheet_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_calmeas_meassheet_rename_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_calmeas_meassheet_rename_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_device_all_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_all_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_device_all_download_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_all_download_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_device_all_upload_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_all_upload_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_device_download_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_download_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_device_upload_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_device_upload_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devpin_emergency_unlock_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devpin_emergency_unlock_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devpin_pin_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devpin_pin_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devpin_pin_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devpin_pin_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devpin_pin_modify_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devpin_pin_modify_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devpin_superpin_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devpin_superpin_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devpin_superpin_modify_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devpin_superpin_modify_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_chg_archive_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_chg_archive_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_readfile_save_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_readfile_save_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_set_date_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_set_date_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_set_syslogger_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_set_syslogger_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_set_syslogger_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_set_syslogger_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_wprp_save_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_wprp_save_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_wprp_save_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_wprp_save_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_devsync_writefile_save_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_devsync_writefile_save_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_2back_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_2back_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_2front_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_2front_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_change2_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_change2_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_copy2_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_copy2_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_move2_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_move2_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_showalarm_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_showalarm_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_arrange_showid_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_arrange_showid_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_default_size_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_default_size_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_pages_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_pages_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_pages_add_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_pages_add_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_pages_colour_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_pages_colour_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_pages_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_pages_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_display_pages_rename_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_display_pages_rename_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_allign_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_allign_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_arrange_allign_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_arrange_allign_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_arrange_sizing_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_arrange_sizing_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_arrange_spacing_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_arrange_spacing_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_backcolor_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_backcolor_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_bstyle_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_bstyle_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_condformat_lower_limit_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_condformat_lower_limit_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_condformat_upper_limit_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_condformat_upper_limit_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_displaytype_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_displaytype_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_forecolor_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_forecolor_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_fsize_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_fsize_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_settings_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_settings_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_format_settings_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_format_settings_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_general_redo_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_general_redo_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_general_undo_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_general_undo_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_channel_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_channel_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_channel_add_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_channel_add_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_channel_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_channel_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_channel_edit_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_channel_edit_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_condition_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_condition_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_condition_add_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_condition_add_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_condition_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_condition_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_condition_edit_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_condition_edit_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_group_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_group_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_group_add_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_group_add_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_group_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_group_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_group_rename_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_group_rename_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_add_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_add_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_add_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_add_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_datafile_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_datafile_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_datafile_m1_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_datafile_m1_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_datafile_m3_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_datafile_m3_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_delete_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_delete_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_logger_recording_rename_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_logger_recording_rename_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_meassheet_protection_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_meassheet_protection_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_missing_px16 {
            get {
                object obj = ResourceManager.GetObject("rcfl_missing_px16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_noecu_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_noecu_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_projsec_protection_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_projsec_protection_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_projsec_protection_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_projsec_protection_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_projsec_visibility_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_projsec_visibility_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_projsec_visibility_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_projsec_visibility_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_race_mode_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_race_mode_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_race_mode_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_race_mode_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_rp_green_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_rp_green_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_rp_off_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_rp_off_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_rp_red_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_rp_red_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_show_allpage_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_show_allpage_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_special_licence_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_special_licence_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_special_show_all_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_special_show_all_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_status_lanoffline_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_status_lanoffline_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_status_msaoffline_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_status_msaoffline_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_clone_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_clone_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_clone_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_clone_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_clone_apply_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_clone_apply_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_clone_extract_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_clone_extract_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_options_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_options_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_options_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_options_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_sensors_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_sensors_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_sensors_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_sensors_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_update_firmware_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_update_firmware_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_update_firmware_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_update_firmware_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_upload_syslog_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_upload_syslog_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_upload_syslog_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_upload_syslog_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_usbstick_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_usbstick_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_tools_extras_usbstick_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_tools_extras_usbstick_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_default_layout_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_default_layout_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_default_layout_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_default_layout_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hideall_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hideall_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hideall_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hideall_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hidecanlog_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hidecanlog_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hidedataview_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hidedataview_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hideinfolog_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hideinfolog_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hideprojtree_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hideprojtree_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hideproperties_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hideproperties_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hidesyslog_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hidesyslog_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_windows_windows_hidetoolbox_16px {
            get {
                object obj = ResourceManager.GetObject("rcfl_windows_windows_hidetoolbox_16px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_wp_green_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_wp_green_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_wp_off_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_wp_off_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap rcfl_wp_red_32px {
            get {
                object obj = ResourceManager.GetObject("rcfl_wp_red_32px", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap remove_can_channel {
            get {
                object obj = ResourceManager.GetObject("remove_can_channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap remove_row {
            get {
                object obj = ResourceManager.GetObject("remove_row", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap sensor_bosch_16 {
            get {
                object obj = ResourceManager.GetObject("sensor_bosch_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap sensor_bosch_48 {
            get {
                object obj = ResourceManager.GetObject("sensor_bosch_48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap stop_16 {
            get {
                object obj = ResourceManager.GetObject("stop_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string strA2LConfMissingEvtDesc {
            get {
                return ResourceManager.GetString("strA2LConfMissingEvtDesc", resourceCulture);
            }
        }
        
        public static string strA2LConfMissingEvtMsg {
            get {
                return ResourceManager.GetString("strA2LConfMissingEvtMsg", resourceCulture);
            }
        }
        
        public static string strA2LConfMissingIPDesc {
            get {
                return ResourceManager.GetString("strA2LConfMissingIPDesc", resourceCulture);
            }
        }
        
        public static string strA2LConfMissingIPMsg {
            get {
                return ResourceManager.GetString("strA2LConfMissingIPMsg", resourceCulture);
            }
        }
        
        public static string strA2LFormatErrorHeader {
            get {
                return ResourceManager.GetString("strA2LFormatErrorHeader", resourceCulture);
            }
        }
        
        public static string strA2LMissingAxisRef {
            get {
                return ResourceManager.GetString("strA2LMissingAxisRef", resourceCulture);
            }
        }
        
        public static string strAboutRacecon {
            get {
                return ResourceManager.GetString("strAboutRacecon", resourceCulture);
            }
        }
        
        public static string strAccessFlashApiDenied {
            get {
                return ResourceManager.GetString("strAccessFlashApiDenied", resourceCulture);
            }
        }
        
        public static string strActionExportParFileDefSelect {
            get {
                return ResourceManager.GetString("strActionExportParFileDefSelect", resourceCulture);
            }
        }
        
        public static string strActionExportParFileDefText {
            get {
                return ResourceManager.GetString("strActionExportParFileDefText", resourceCulture);
            }
        }
        
        public static string strActionSaveFileNamePatternDesc {
            get {
                return ResourceManager.GetString("strActionSaveFileNamePatternDesc", resourceCulture);
            }
        }
        
        public static string strActionSaveFileNamePreview {
            get {
                return ResourceManager.GetString("strActionSaveFileNamePreview", resourceCulture);
            }
        }
        
        public static string strActionSaveFileTypeDesc {
            get {
                return ResourceManager.GetString("strActionSaveFileTypeDesc", resourceCulture);
            }
        }
        
        public static string strActionSaveOverwriteContent {
            get {
                return ResourceManager.GetString("strActionSaveOverwriteContent", resourceCulture);
            }
        }
        
        public static string strActionSaveOverwriteMain {
            get {
                return ResourceManager.GetString("strActionSaveOverwriteMain", resourceCulture);
            }
        }
        
        public static string strActionSaveOverwriteTitle {
            get {
                return ResourceManager.GetString("strActionSaveOverwriteTitle", resourceCulture);
            }
        }
        
        public static string strActionSaveOverwriteToolTip {
            get {
                return ResourceManager.GetString("strActionSaveOverwriteToolTip", resourceCulture);
            }
        }
        
        public static string strActionSavePathDesc {
            get {
                return ResourceManager.GetString("strActionSavePathDesc", resourceCulture);
            }
        }
        
        public static string strActionSaveResetDesc {
            get {
                return ResourceManager.GetString("strActionSaveResetDesc", resourceCulture);
            }
        }
        
        public static string strActionSaveStartValueDesc {
            get {
                return ResourceManager.GetString("strActionSaveStartValueDesc", resourceCulture);
            }
        }
        
        public static string strActionSaveWPSelectDesc {
            get {
                return ResourceManager.GetString("strActionSaveWPSelectDesc", resourceCulture);
            }
        }
        
        public static string strActionSaveWPSelectPath {
            get {
                return ResourceManager.GetString("strActionSaveWPSelectPath", resourceCulture);
            }
        }
        
        public static string strAreYouSure {
            get {
                return ResourceManager.GetString("strAreYouSure", resourceCulture);
            }
        }
        
        public static string strAreYouSureYouWantToRemoveMultiplexer {
            get {
                return ResourceManager.GetString("strAreYouSureYouWantToRemoveMultiplexer", resourceCulture);
            }
        }
        
        public static string strBottom {
            get {
                return ResourceManager.GetString("strBottom", resourceCulture);
            }
        }
        
        public static string strButtonAdd {
            get {
                return ResourceManager.GetString("strButtonAdd", resourceCulture);
            }
        }
        
        public static string strButtonAlignment {
            get {
                return ResourceManager.GetString("strButtonAlignment", resourceCulture);
            }
        }
        
        public static string strButtonBackColor {
            get {
                return ResourceManager.GetString("strButtonBackColor", resourceCulture);
            }
        }
        
        public static string strButtonBackground {
            get {
                return ResourceManager.GetString("strButtonBackground", resourceCulture);
            }
        }
        
        public static string strButtonBorderstyle {
            get {
                return ResourceManager.GetString("strButtonBorderstyle", resourceCulture);
            }
        }
        
        public static string strButtonCANDevice {
            get {
                return ResourceManager.GetString("strButtonCANDevice", resourceCulture);
            }
        }
        
        public static string strButtonCANLog {
            get {
                return ResourceManager.GetString("strButtonCANLog", resourceCulture);
            }
        }
        
        public static string strButtonChangeA2L {
            get {
                return ResourceManager.GetString("strButtonChangeA2L", resourceCulture);
            }
        }
        
        public static string strButtonChangeArchive {
            get {
                return ResourceManager.GetString("strButtonChangeArchive", resourceCulture);
            }
        }
        
        public static string strButtonChangeTo {
            get {
                return ResourceManager.GetString("strButtonChangeTo", resourceCulture);
            }
        }
        
        public static string strButtonClone {
            get {
                return ResourceManager.GetString("strButtonClone", resourceCulture);
            }
        }
        
        public static string strButtonCloneApply {
            get {
                return ResourceManager.GetString("strButtonCloneApply", resourceCulture);
            }
        }
        
        public static string strButtonCloneExtract {
            get {
                return ResourceManager.GetString("strButtonCloneExtract", resourceCulture);
            }
        }
        
        public static string strButtonCloseProject {
            get {
                return ResourceManager.GetString("strButtonCloseProject", resourceCulture);
            }
        }
        
        public static string strButtonCloseProjectToolTip {
            get {
                return ResourceManager.GetString("strButtonCloseProjectToolTip", resourceCulture);
            }
        }
        
        public static string strButtonCopyTo {
            get {
                return ResourceManager.GetString("strButtonCopyTo", resourceCulture);
            }
        }
        
        public static string strButtonCreateDataset {
            get {
                return ResourceManager.GetString("strButtonCreateDataset", resourceCulture);
            }
        }
        
        public static string strButtonCreate_Edit_Sensors {
            get {
                return ResourceManager.GetString("strButtonCreate_Edit_Sensors", resourceCulture);
            }
        }
        
        public static string strButtonDataFile {
            get {
                return ResourceManager.GetString("strButtonDataFile", resourceCulture);
            }
        }
        
        public static string strButtonDataView {
            get {
                return ResourceManager.GetString("strButtonDataView", resourceCulture);
            }
        }
        
        public static string strButtonDefaultLayout {
            get {
                return ResourceManager.GetString("strButtonDefaultLayout", resourceCulture);
            }
        }
        
        public static string strButtonDelete {
            get {
                return ResourceManager.GetString("strButtonDelete", resourceCulture);
            }
        }
        
        public static string strButtonDevice {
            get {
                return ResourceManager.GetString("strButtonDevice", resourceCulture);
            }
        }
        
        public static string strButtonDiff {
            get {
                return ResourceManager.GetString("strButtonDiff", resourceCulture);
            }
        }
        
        public static string strButtonDisplaytype {
            get {
                return ResourceManager.GetString("strButtonDisplaytype", resourceCulture);
            }
        }
        
        public static string strButtonDownload {
            get {
                return ResourceManager.GetString("strButtonDownload", resourceCulture);
            }
        }
        
        public static string strButtonEdit {
            get {
                return ResourceManager.GetString("strButtonEdit", resourceCulture);
            }
        }
        
        public static string strButtonEmergencyUnlock {
            get {
                return ResourceManager.GetString("strButtonEmergencyUnlock", resourceCulture);
            }
        }
        
        public static string strButtonEnableLogging {
            get {
                return ResourceManager.GetString("strButtonEnableLogging", resourceCulture);
            }
        }
        
        public static string strButtonExit {
            get {
                return ResourceManager.GetString("strButtonExit", resourceCulture);
            }
        }
        
        public static string strButtonExitToolTip {
            get {
                return ResourceManager.GetString("strButtonExitToolTip", resourceCulture);
            }
        }
        
        public static string strButtonFontSize {
            get {
                return ResourceManager.GetString("strButtonFontSize", resourceCulture);
            }
        }
        
        public static string strButtonForeColor {
            get {
                return ResourceManager.GetString("strButtonForeColor", resourceCulture);
            }
        }
        
        public static string strButtonForeGround {
            get {
                return ResourceManager.GetString("strButtonForeGround", resourceCulture);
            }
        }
        
        public static string strButtonFormatUSBStick {
            get {
                return ResourceManager.GetString("strButtonFormatUSBStick", resourceCulture);
            }
        }
        
        public static string strButtonHideAll {
            get {
                return ResourceManager.GetString("strButtonHideAll", resourceCulture);
            }
        }
        
        public static string strButtonInfoLog {
            get {
                return ResourceManager.GetString("strButtonInfoLog", resourceCulture);
            }
        }
        
        public static string strButtonLicense {
            get {
                return ResourceManager.GetString("strButtonLicense", resourceCulture);
            }
        }
        
        public static string strButtonLimit {
            get {
                return ResourceManager.GetString("strButtonLimit", resourceCulture);
            }
        }
        
        public static string strButtonLinkedElement {
            get {
                return ResourceManager.GetString("strButtonLinkedElement", resourceCulture);
            }
        }
        
        public static string strButtonM01 {
            get {
                return ResourceManager.GetString("strButtonM01", resourceCulture);
            }
        }
        
        public static string strButtonM03 {
            get {
                return ResourceManager.GetString("strButtonM03", resourceCulture);
            }
        }
        
        public static string strButtonMS15 {
            get {
                return ResourceManager.GetString("strButtonMS15", resourceCulture);
            }
        }
        
        public static string strButtonMS24_5 {
            get {
                return ResourceManager.GetString("strButtonMS24_5", resourceCulture);
            }
        }
        
        public static string strButtonMS3_4 {
            get {
                return ResourceManager.GetString("strButtonMS3_4", resourceCulture);
            }
        }
        
        public static string strButtonMeasuring {
            get {
                return ResourceManager.GetString("strButtonMeasuring", resourceCulture);
            }
        }
        
        public static string strButtonMergeCompare {
            get {
                return ResourceManager.GetString("strButtonMergeCompare", resourceCulture);
            }
        }
        
        public static string strButtonMoveTo {
            get {
                return ResourceManager.GetString("strButtonMoveTo", resourceCulture);
            }
        }
        
        public static string strButtonNew {
            get {
                return ResourceManager.GetString("strButtonNew", resourceCulture);
            }
        }
        
        public static string strButtonOpen {
            get {
                return ResourceManager.GetString("strButtonOpen", resourceCulture);
            }
        }
        
        public static string strButtonOpenDataset {
            get {
                return ResourceManager.GetString("strButtonOpenDataset", resourceCulture);
            }
        }
        
        public static string strButtonOptions {
            get {
                return ResourceManager.GetString("strButtonOptions", resourceCulture);
            }
        }
        
        public static string strButtonOptionsToolTip {
            get {
                return ResourceManager.GetString("strButtonOptionsToolTip", resourceCulture);
            }
        }
        
        public static string strButtonPageSet {
            get {
                return ResourceManager.GetString("strButtonPageSet", resourceCulture);
            }
        }
        
        public static string strButtonPinModify {
            get {
                return ResourceManager.GetString("strButtonPinModify", resourceCulture);
            }
        }
        
        public static string strButtonPrint {
            get {
                return ResourceManager.GetString("strButtonPrint", resourceCulture);
            }
        }
        
        public static string strButtonProjectTree {
            get {
                return ResourceManager.GetString("strButtonProjectTree", resourceCulture);
            }
        }
        
        public static string strButtonProperties {
            get {
                return ResourceManager.GetString("strButtonProperties", resourceCulture);
            }
        }
        
        public static string strButtonProtection {
            get {
                return ResourceManager.GetString("strButtonProtection", resourceCulture);
            }
        }
        
        public static string strButtonRP {
            get {
                return ResourceManager.GetString("strButtonRP", resourceCulture);
            }
        }
        
        public static string strButtonRaceMode {
            get {
                return ResourceManager.GetString("strButtonRaceMode", resourceCulture);
            }
        }
        
        public static string strButtonReadFileFrom {
            get {
                return ResourceManager.GetString("strButtonReadFileFrom", resourceCulture);
            }
        }
        
        public static string strButtonRecording {
            get {
                return ResourceManager.GetString("strButtonRecording", resourceCulture);
            }
        }
        
        public static string strButtonSYSLog {
            get {
                return ResourceManager.GetString("strButtonSYSLog", resourceCulture);
            }
        }
        
        public static string strButtonSave {
            get {
                return ResourceManager.GetString("strButtonSave", resourceCulture);
            }
        }
        
        public static string strButtonSaveWPRP {
            get {
                return ResourceManager.GetString("strButtonSaveWPRP", resourceCulture);
            }
        }
        
        public static string strButtonSetDate {
            get {
                return ResourceManager.GetString("strButtonSetDate", resourceCulture);
            }
        }
        
        public static string strButtonShowAlarms {
            get {
                return ResourceManager.GetString("strButtonShowAlarms", resourceCulture);
            }
        }
        
        public static string strButtonShowAll {
            get {
                return ResourceManager.GetString("strButtonShowAll", resourceCulture);
            }
        }
        
        public static string strButtonShowGrid {
            get {
                return ResourceManager.GetString("strButtonShowGrid", resourceCulture);
            }
        }
        
        public static string strButtonShowIDs {
            get {
                return ResourceManager.GetString("strButtonShowIDs", resourceCulture);
            }
        }
        
        public static string strButtonSizing {
            get {
                return ResourceManager.GetString("strButtonSizing", resourceCulture);
            }
        }
        
        public static string strButtonSnapToGrid {
            get {
                return ResourceManager.GetString("strButtonSnapToGrid", resourceCulture);
            }
        }
        
        public static string strButtonSpacing {
            get {
                return ResourceManager.GetString("strButtonSpacing", resourceCulture);
            }
        }
        
        public static string strButtonSuperPinModi {
            get {
                return ResourceManager.GetString("strButtonSuperPinModi", resourceCulture);
            }
        }
        
        public static string strButtonText {
            get {
                return ResourceManager.GetString("strButtonText", resourceCulture);
            }
        }
        
        public static string strButtonToolBox {
            get {
                return ResourceManager.GetString("strButtonToolBox", resourceCulture);
            }
        }
        
        public static string strButtonTurn180 {
            get {
                return ResourceManager.GetString("strButtonTurn180", resourceCulture);
            }
        }
        
        public static string strButtonTurnLeft90 {
            get {
                return ResourceManager.GetString("strButtonTurnLeft90", resourceCulture);
            }
        }
        
        public static string strButtonTurnRight90 {
            get {
                return ResourceManager.GetString("strButtonTurnRight90", resourceCulture);
            }
        }
        
        public static string strButtonUpdateFirmware {
            get {
                return ResourceManager.GetString("strButtonUpdateFirmware", resourceCulture);
            }
        }
        
        public static string strButtonUpload {
            get {
                return ResourceManager.GetString("strButtonUpload", resourceCulture);
            }
        }
        
        public static string strButtonUploadSyslog {
            get {
                return ResourceManager.GetString("strButtonUploadSyslog", resourceCulture);
            }
        }
        
        public static string strButtonVisibility {
            get {
                return ResourceManager.GetString("strButtonVisibility", resourceCulture);
            }
        }
        
        public static string strButtonVisibilityTooltip {
            get {
                return ResourceManager.GetString("strButtonVisibilityTooltip", resourceCulture);
            }
        }
        
        public static string strButtonWP {
            get {
                return ResourceManager.GetString("strButtonWP", resourceCulture);
            }
        }
        
        public static string strButtonWorkspace {
            get {
                return ResourceManager.GetString("strButtonWorkspace", resourceCulture);
            }
        }
        
        public static string strButtonWriteFileTo {
            get {
                return ResourceManager.GetString("strButtonWriteFileTo", resourceCulture);
            }
        }
        
        public static string strCANInMsgAdded {
            get {
                return ResourceManager.GetString("strCANInMsgAdded", resourceCulture);
            }
        }
        
        public static string strCANOutChecksumMoved {
            get {
                return ResourceManager.GetString("strCANOutChecksumMoved", resourceCulture);
            }
        }
        
        public static string strCANOutChecksumMovedMain {
            get {
                return ResourceManager.GetString("strCANOutChecksumMovedMain", resourceCulture);
            }
        }
        
        public static string strCANOutDLCWarnDesc {
            get {
                return ResourceManager.GetString("strCANOutDLCWarnDesc", resourceCulture);
            }
        }
        
        public static string strCANOutDLCWarnMain {
            get {
                return ResourceManager.GetString("strCANOutDLCWarnMain", resourceCulture);
            }
        }
        
        public static string strCANOutLenghtShortened {
            get {
                return ResourceManager.GetString("strCANOutLenghtShortened", resourceCulture);
            }
        }
        
        public static string strCANOutMsgAdded {
            get {
                return ResourceManager.GetString("strCANOutMsgAdded", resourceCulture);
            }
        }
        
        public static string strCANOutNonConst {
            get {
                return ResourceManager.GetString("strCANOutNonConst", resourceCulture);
            }
        }
        
        public static string strCANOutNonConstLeft {
            get {
                return ResourceManager.GetString("strCANOutNonConstLeft", resourceCulture);
            }
        }
        
        public static string strCCPMasterAddInformation {
            get {
                return ResourceManager.GetString("strCCPMasterAddInformation", resourceCulture);
            }
        }
        
        public static string strCanInMessageEditDescription {
            get {
                return ResourceManager.GetString("strCanInMessageEditDescription", resourceCulture);
            }
        }
        
        public static string strCanInMessageEditTitle {
            get {
                return ResourceManager.GetString("strCanInMessageEditTitle", resourceCulture);
            }
        }
        
        public static string strCanOutMessageEditTitle {
            get {
                return ResourceManager.GetString("strCanOutMessageEditTitle", resourceCulture);
            }
        }
        
        public static string strCanOutMsgOverwriteEmptyInstruction {
            get {
                return ResourceManager.GetString("strCanOutMsgOverwriteEmptyInstruction", resourceCulture);
            }
        }
        
        public static string strCanOutMsgOverwriteEmptyMain {
            get {
                return ResourceManager.GetString("strCanOutMsgOverwriteEmptyMain", resourceCulture);
            }
        }
        
        public static string strCanOutMuxRemoveNotAllowedDesc {
            get {
                return ResourceManager.GetString("strCanOutMuxRemoveNotAllowedDesc", resourceCulture);
            }
        }
        
        public static string strCanOutMuxRemoveNotAllowedTitle {
            get {
                return ResourceManager.GetString("strCanOutMuxRemoveNotAllowedTitle", resourceCulture);
            }
        }
        
        public static string strChangeEffectsOtherChannelsInstruction {
            get {
                return ResourceManager.GetString("strChangeEffectsOtherChannelsInstruction", resourceCulture);
            }
        }
        
        public static string strChangeEffectsOtherChannelsMain {
            get {
                return ResourceManager.GetString("strChangeEffectsOtherChannelsMain", resourceCulture);
            }
        }
        
        public static string strCharCableBreakDetectionMacro {
            get {
                return ResourceManager.GetString("strCharCableBreakDetectionMacro", resourceCulture);
            }
        }
        
        public static string strCmsResetMeasurementName {
            get {
                return ResourceManager.GetString("strCmsResetMeasurementName", resourceCulture);
            }
        }
        
        public static string strConfigurationAndManagement {
            get {
                return ResourceManager.GetString("strConfigurationAndManagement", resourceCulture);
            }
        }
        
        public static string strConstantNameNotUnique {
            get {
                return ResourceManager.GetString("strConstantNameNotUnique", resourceCulture);
            }
        }
        
        public static string strConstantNameNotValid {
            get {
                return ResourceManager.GetString("strConstantNameNotValid", resourceCulture);
            }
        }
        
        public static string strConstantValueInvalid {
            get {
                return ResourceManager.GetString("strConstantValueInvalid", resourceCulture);
            }
        }
        
        public static string strCopyToNew {
            get {
                return ResourceManager.GetString("strCopyToNew", resourceCulture);
            }
        }
        
        public static string strCurrentProject {
            get {
                return ResourceManager.GetString("strCurrentProject", resourceCulture);
            }
        }
        
        public static string strDatXmlNamespace {
            get {
                return ResourceManager.GetString("strDatXmlNamespace", resourceCulture);
            }
        }
        
        public static string strDatXmlSchemaFile {
            get {
                return ResourceManager.GetString("strDatXmlSchemaFile", resourceCulture);
            }
        }
        
        public static string strDataFileSourceWrongExtMain {
            get {
                return ResourceManager.GetString("strDataFileSourceWrongExtMain", resourceCulture);
            }
        }
        
        public static string strDataFileWrongExtDesc {
            get {
                return ResourceManager.GetString("strDataFileWrongExtDesc", resourceCulture);
            }
        }
        
        public static string strDataOverlapsWithMultiplexerMainInstruction {
            get {
                return ResourceManager.GetString("strDataOverlapsWithMultiplexerMainInstruction", resourceCulture);
            }
        }
        
        public static string strDataOverlapsWithMultiplexerTitle {
            get {
                return ResourceManager.GetString("strDataOverlapsWithMultiplexerTitle", resourceCulture);
            }
        }
        
        public static string strDateTime {
            get {
                return ResourceManager.GetString("strDateTime", resourceCulture);
            }
        }
        
        public static string strDefaultSize {
            get {
                return ResourceManager.GetString("strDefaultSize", resourceCulture);
            }
        }
        
        public static string strDisplayElementBringToFrontSendToBackDisabledHint {
            get {
                return ResourceManager.GetString("strDisplayElementBringToFrontSendToBackDisabledHint", resourceCulture);
            }
        }
        
        public static string strDisplayMenuFunctionLabel {
            get {
                return ResourceManager.GetString("strDisplayMenuFunctionLabel", resourceCulture);
            }
        }
        
        public static string strDisplayMenuFunctionSpecialEvent {
            get {
                return ResourceManager.GetString("strDisplayMenuFunctionSpecialEvent", resourceCulture);
            }
        }
        
        public static string strDisplayMenuFunctionTriggerEvent {
            get {
                return ResourceManager.GetString("strDisplayMenuFunctionTriggerEvent", resourceCulture);
            }
        }
        
        public static string strDisplayMenuItemDefaultName {
            get {
                return ResourceManager.GetString("strDisplayMenuItemDefaultName", resourceCulture);
            }
        }
        
        public static string strDisplayMenuName {
            get {
                return ResourceManager.GetString("strDisplayMenuName", resourceCulture);
            }
        }
        
        public static string strDisplayMenuPageDefaultName {
            get {
                return ResourceManager.GetString("strDisplayMenuPageDefaultName", resourceCulture);
            }
        }
        
        public static string strDisplayMenuSheetName {
            get {
                return ResourceManager.GetString("strDisplayMenuSheetName", resourceCulture);
            }
        }
        
        public static string strDoubleFormat {
            get {
                return ResourceManager.GetString("strDoubleFormat", resourceCulture);
            }
        }
        
        public static string strDriveFullDesc {
            get {
                return ResourceManager.GetString("strDriveFullDesc", resourceCulture);
            }
        }
        
        public static string strDuration {
            get {
                return ResourceManager.GetString("strDuration", resourceCulture);
            }
        }
        
        public static string strECUFaultMemorySheet {
            get {
                return ResourceManager.GetString("strECUFaultMemorySheet", resourceCulture);
            }
        }
        
        public static string strEnsureMeasPageLimitNotExceeded {
            get {
                return ResourceManager.GetString("strEnsureMeasPageLimitNotExceeded", resourceCulture);
            }
        }
        
        public static string strErrorAddingElementsToMeasPageTitle {
            get {
                return ResourceManager.GetString("strErrorAddingElementsToMeasPageTitle", resourceCulture);
            }
        }
        
        public static string strErrorCopyingMandatoryFile {
            get {
                return ResourceManager.GetString("strErrorCopyingMandatoryFile", resourceCulture);
            }
        }
        
        public static string strErrorCreatingDirectoryOnDevice {
            get {
                return ResourceManager.GetString("strErrorCreatingDirectoryOnDevice", resourceCulture);
            }
        }
        
        public static string strErrorFtpAction {
            get {
                return ResourceManager.GetString("strErrorFtpAction", resourceCulture);
            }
        }
        
        public static string strErrorUpdatingFirmwareOfDevice {
            get {
                return ResourceManager.GetString("strErrorUpdatingFirmwareOfDevice", resourceCulture);
            }
        }
        
        public static string strErrorUpdatingFirmwareOfDeviceMsg {
            get {
                return ResourceManager.GetString("strErrorUpdatingFirmwareOfDeviceMsg", resourceCulture);
            }
        }
        
        public static string strExcelFailDesc {
            get {
                return ResourceManager.GetString("strExcelFailDesc", resourceCulture);
            }
        }
        
        public static string strExportDCMTitle {
            get {
                return ResourceManager.GetString("strExportDCMTitle", resourceCulture);
            }
        }
        
        public static string strExportPARTitle {
            get {
                return ResourceManager.GetString("strExportPARTitle", resourceCulture);
            }
        }
        
        public static string strFailedToExportDataSet {
            get {
                return ResourceManager.GetString("strFailedToExportDataSet", resourceCulture);
            }
        }
        
        public static string strFaultMemoryNotSupported {
            get {
                return ResourceManager.GetString("strFaultMemoryNotSupported", resourceCulture);
            }
        }
        
        public static string strFilePatternErrorDesc {
            get {
                return ResourceManager.GetString("strFilePatternErrorDesc", resourceCulture);
            }
        }
        
        public static string strFilePatternErrorMain {
            get {
                return ResourceManager.GetString("strFilePatternErrorMain", resourceCulture);
            }
        }
        
        public static string strFileWithArgument {
            get {
                return ResourceManager.GetString("strFileWithArgument", resourceCulture);
            }
        }
        
        public static string strFlashApiUsedByAnotherProcess {
            get {
                return ResourceManager.GetString("strFlashApiUsedByAnotherProcess", resourceCulture);
            }
        }
        
        public static string strFlashErrorBuildFileList {
            get {
                return ResourceManager.GetString("strFlashErrorBuildFileList", resourceCulture);
            }
        }
        
        public static string strFlashErrorBuildFileListDesc {
            get {
                return ResourceManager.GetString("strFlashErrorBuildFileListDesc", resourceCulture);
            }
        }
        
        public static string strFlashErrorCleanup {
            get {
                return ResourceManager.GetString("strFlashErrorCleanup", resourceCulture);
            }
        }
        
        public static string strFlashErrorCleanupDesc {
            get {
                return ResourceManager.GetString("strFlashErrorCleanupDesc", resourceCulture);
            }
        }
        
        public static string strFmtUSBBFSFmtValid {
            get {
                return ResourceManager.GetString("strFmtUSBBFSFmtValid", resourceCulture);
            }
        }
        
        public static string strFmtUSBExcpt {
            get {
                return ResourceManager.GetString("strFmtUSBExcpt", resourceCulture);
            }
        }
        
        public static string strFmtUSBInfoFailed {
            get {
                return ResourceManager.GetString("strFmtUSBInfoFailed", resourceCulture);
            }
        }
        
        public static string strFmtUSBInfoFormatting {
            get {
                return ResourceManager.GetString("strFmtUSBInfoFormatting", resourceCulture);
            }
        }
        
        public static string strFmtUSBInfoSuccessful {
            get {
                return ResourceManager.GetString("strFmtUSBInfoSuccessful", resourceCulture);
            }
        }
        
        public static string strFmtUSBReceivedErrorFromWriting {
            get {
                return ResourceManager.GetString("strFmtUSBReceivedErrorFromWriting", resourceCulture);
            }
        }
        
        public static string strFmtUSBStateFailed {
            get {
                return ResourceManager.GetString("strFmtUSBStateFailed", resourceCulture);
            }
        }
        
        public static string strFmtUSBStateFormatting {
            get {
                return ResourceManager.GetString("strFmtUSBStateFormatting", resourceCulture);
            }
        }
        
        public static string strFmtUSBStatePluggedIn {
            get {
                return ResourceManager.GetString("strFmtUSBStatePluggedIn", resourceCulture);
            }
        }
        
        public static string strFmtUSBStateSuccessful {
            get {
                return ResourceManager.GetString("strFmtUSBStateSuccessful", resourceCulture);
            }
        }
        
        public static string strFmtUSBStickContent {
            get {
                return ResourceManager.GetString("strFmtUSBStickContent", resourceCulture);
            }
        }
        
        public static string strFmtUSBStickMainInstr {
            get {
                return ResourceManager.GetString("strFmtUSBStickMainInstr", resourceCulture);
            }
        }
        
        public static string strFunctionLabelDefaultValue {
            get {
                return ResourceManager.GetString("strFunctionLabelDefaultValue", resourceCulture);
            }
        }
        
        public static string strGroupArrangementName {
            get {
                return ResourceManager.GetString("strGroupArrangementName", resourceCulture);
            }
        }
        
        public static string strGroupChannelName {
            get {
                return ResourceManager.GetString("strGroupChannelName", resourceCulture);
            }
        }
        
        public static string strGroupCommunicationName {
            get {
                return ResourceManager.GetString("strGroupCommunicationName", resourceCulture);
            }
        }
        
        public static string strGroupConFormatLowerName {
            get {
                return ResourceManager.GetString("strGroupConFormatLowerName", resourceCulture);
            }
        }
        
        public static string strGroupConFormatUpperName {
            get {
                return ResourceManager.GetString("strGroupConFormatUpperName", resourceCulture);
            }
        }
        
        public static string strGroupConditionsName {
            get {
                return ResourceManager.GetString("strGroupConditionsName", resourceCulture);
            }
        }
        
        public static string strGroupDataName {
            get {
                return ResourceManager.GetString("strGroupDataName", resourceCulture);
            }
        }
        
        public static string strGroupDevicePinName {
            get {
                return ResourceManager.GetString("strGroupDevicePinName", resourceCulture);
            }
        }
        
        public static string strGroupDeviceSyncName {
            get {
                return ResourceManager.GetString("strGroupDeviceSyncName", resourceCulture);
            }
        }
        
        public static string strGroupExtrasName {
            get {
                return ResourceManager.GetString("strGroupExtrasName", resourceCulture);
            }
        }
        
        public static string strGroupFormatName {
            get {
                return ResourceManager.GetString("strGroupFormatName", resourceCulture);
            }
        }
        
        public static string strGroupGroupName {
            get {
                return ResourceManager.GetString("strGroupGroupName", resourceCulture);
            }
        }
        
        public static string strGroupMeasFolderName {
            get {
                return ResourceManager.GetString("strGroupMeasFolderName", resourceCulture);
            }
        }
        
        public static string strGroupMeasSheetName {
            get {
                return ResourceManager.GetString("strGroupMeasSheetName", resourceCulture);
            }
        }
        
        public static string strGroupMeasuringName {
            get {
                return ResourceManager.GetString("strGroupMeasuringName", resourceCulture);
            }
        }
        
        public static string strGroupModeName {
            get {
                return ResourceManager.GetString("strGroupModeName", resourceCulture);
            }
        }
        
        public static string strGroupPagesName {
            get {
                return ResourceManager.GetString("strGroupPagesName", resourceCulture);
            }
        }
        
        public static string strGroupProjectSecurityName {
            get {
                return ResourceManager.GetString("strGroupProjectSecurityName", resourceCulture);
            }
        }
        
        public static string strGroupRecordingName {
            get {
                return ResourceManager.GetString("strGroupRecordingName", resourceCulture);
            }
        }
        
        public static string strGroupSettings {
            get {
                return ResourceManager.GetString("strGroupSettings", resourceCulture);
            }
        }
        
        public static string strGroupSpecialName {
            get {
                return ResourceManager.GetString("strGroupSpecialName", resourceCulture);
            }
        }
        
        public static string strGroupStatusName {
            get {
                return ResourceManager.GetString("strGroupStatusName", resourceCulture);
            }
        }
        
        public static string strGroupStyleName {
            get {
                return ResourceManager.GetString("strGroupStyleName", resourceCulture);
            }
        }
        
        public static string strGroupWindowName {
            get {
                return ResourceManager.GetString("strGroupWindowName", resourceCulture);
            }
        }
        
        public static string strHorizontalCenter {
            get {
                return ResourceManager.GetString("strHorizontalCenter", resourceCulture);
            }
        }
        
        public static string strHorizontalDecrease {
            get {
                return ResourceManager.GetString("strHorizontalDecrease", resourceCulture);
            }
        }
        
        public static string strHorizontalEqual {
            get {
                return ResourceManager.GetString("strHorizontalEqual", resourceCulture);
            }
        }
        
        public static string strHorizontalIncrease {
            get {
                return ResourceManager.GetString("strHorizontalIncrease", resourceCulture);
            }
        }
        
        public static string strHorizontalNoGap {
            get {
                return ResourceManager.GetString("strHorizontalNoGap", resourceCulture);
            }
        }
        
        public static string strImportFile {
            get {
                return ResourceManager.GetString("strImportFile", resourceCulture);
            }
        }
        
        public static string strLeft {
            get {
                return ResourceManager.GetString("strLeft", resourceCulture);
            }
        }
        
        public static string strLicenseInvalidFlashDesc {
            get {
                return ResourceManager.GetString("strLicenseInvalidFlashDesc", resourceCulture);
            }
        }
        
        public static string strLicenseInvalidFlashTitle {
            get {
                return ResourceManager.GetString("strLicenseInvalidFlashTitle", resourceCulture);
            }
        }
        
        public static string strLinkChannel2MeasurementElement {
            get {
                return ResourceManager.GetString("strLinkChannel2MeasurementElement", resourceCulture);
            }
        }
        
        public static string strLoadAnnotationFailed {
            get {
                return ResourceManager.GetString("strLoadAnnotationFailed", resourceCulture);
            }
        }
        
        public static string strLocation {
            get {
                return ResourceManager.GetString("strLocation", resourceCulture);
            }
        }
        
        public static string strLoggerTableNameColumn {
            get {
                return ResourceManager.GetString("strLoggerTableNameColumn", resourceCulture);
            }
        }
        
        public static string strLogging {
            get {
                return ResourceManager.GetString("strLogging", resourceCulture);
            }
        }
        
        public static string strLoggingTelemetryMode {
            get {
                return ResourceManager.GetString("strLoggingTelemetryMode", resourceCulture);
            }
        }
        
        public static string strMS6WizPstSelection {
            get {
                return ResourceManager.GetString("strMS6WizPstSelection", resourceCulture);
            }
        }
        
        public static string strMacroExecutionCancelledByUser {
            get {
                return ResourceManager.GetString("strMacroExecutionCancelledByUser", resourceCulture);
            }
        }
        
        public static string strMacroExecutionFinished {
            get {
                return ResourceManager.GetString("strMacroExecutionFinished", resourceCulture);
            }
        }
        
        public static string strMaximumCountElementsMeasPage {
            get {
                return ResourceManager.GetString("strMaximumCountElementsMeasPage", resourceCulture);
            }
        }
        
        public static string strMeasByAddress {
            get {
                return ResourceManager.GetString("strMeasByAddress", resourceCulture);
            }
        }
        
        public static string strMeasuredChannelsColumn {
            get {
                return ResourceManager.GetString("strMeasuredChannelsColumn", resourceCulture);
            }
        }
        
        public static string strMeasurementElementAlignmentChanged {
            get {
                return ResourceManager.GetString("strMeasurementElementAlignmentChanged", resourceCulture);
            }
        }
        
        public static string strMeasurementElementBringToFront {
            get {
                return ResourceManager.GetString("strMeasurementElementBringToFront", resourceCulture);
            }
        }
        
        public static string strMeasurementElementSendToBack {
            get {
                return ResourceManager.GetString("strMeasurementElementSendToBack", resourceCulture);
            }
        }
        
        public static string strMediaCCP {
            get {
                return ResourceManager.GetString("strMediaCCP", resourceCulture);
            }
        }
        
        public static string strMediaKWP {
            get {
                return ResourceManager.GetString("strMediaKWP", resourceCulture);
            }
        }
        
        public static string strMediaXCP {
            get {
                return ResourceManager.GetString("strMediaXCP", resourceCulture);
            }
        }
        
        public static string strMenuFunctionChanged {
            get {
                return ResourceManager.GetString("strMenuFunctionChanged", resourceCulture);
            }
        }
        
        public static string strMenuFunctionTriggerEventChanged {
            get {
                return ResourceManager.GetString("strMenuFunctionTriggerEventChanged", resourceCulture);
            }
        }
        
        public static string strMenuFunctionTriggerEventChangedExecute {
            get {
                return ResourceManager.GetString("strMenuFunctionTriggerEventChangedExecute", resourceCulture);
            }
        }
        
        public static string strMenuItemEditorDescription {
            get {
                return ResourceManager.GetString("strMenuItemEditorDescription", resourceCulture);
            }
        }
        
        public static string strMenuItemEditorDescriptionNoItem {
            get {
                return ResourceManager.GetString("strMenuItemEditorDescriptionNoItem", resourceCulture);
            }
        }
        
        public static string strMenuItemIndexChangedDescription {
            get {
                return ResourceManager.GetString("strMenuItemIndexChangedDescription", resourceCulture);
            }
        }
        
        public static string strMenuNormalizeCommandStack {
            get {
                return ResourceManager.GetString("strMenuNormalizeCommandStack", resourceCulture);
            }
        }
        
        public static string strMlMoveTo {
            get {
                return ResourceManager.GetString("strMlMoveTo", resourceCulture);
            }
        }
        
        public static string strMultiplexerIsOutOfRange {
            get {
                return ResourceManager.GetString("strMultiplexerIsOutOfRange", resourceCulture);
            }
        }
        
        public static string strMultiplexerOverlapDetectedMessage {
            get {
                return ResourceManager.GetString("strMultiplexerOverlapDetectedMessage", resourceCulture);
            }
        }
        
        public static string strMultiplexerOverlapDetectedTitle {
            get {
                return ResourceManager.GetString("strMultiplexerOverlapDetectedTitle", resourceCulture);
            }
        }
        
        public static string strMultiplexerValueUniquenessViolatedMessage {
            get {
                return ResourceManager.GetString("strMultiplexerValueUniquenessViolatedMessage", resourceCulture);
            }
        }
        
        public static string strMultiplexerValueUniquenessViolatedTitle {
            get {
                return ResourceManager.GetString("strMultiplexerValueUniquenessViolatedTitle", resourceCulture);
            }
        }
        
        public static string strNoEntry {
            get {
                return ResourceManager.GetString("strNoEntry", resourceCulture);
            }
        }
        
        public static string strNoFaultsAvailDevice {
            get {
                return ResourceManager.GetString("strNoFaultsAvailDevice", resourceCulture);
            }
        }
        
        public static string strNoFurtherInformationAvailable {
            get {
                return ResourceManager.GetString("strNoFurtherInformationAvailable", resourceCulture);
            }
        }
        
        public static string strNoMoreMemory {
            get {
                return ResourceManager.GetString("strNoMoreMemory", resourceCulture);
            }
        }
        
        public static string strOccurrences {
            get {
                return ResourceManager.GetString("strOccurrences", resourceCulture);
            }
        }
        
        public static string strOn {
            get {
                return ResourceManager.GetString("strOn", resourceCulture);
            }
        }
        
        public static string strOpenLogFolder {
            get {
                return ResourceManager.GetString("strOpenLogFolder", resourceCulture);
            }
        }
        
        public static string strOptAutoCreationOnDownloadDesc {
            get {
                return ResourceManager.GetString("strOptAutoCreationOnDownloadDesc", resourceCulture);
            }
        }
        
        public static string strOptCellsHeightDesc {
            get {
                return ResourceManager.GetString("strOptCellsHeightDesc", resourceCulture);
            }
        }
        
        public static string strOptCellsWidthDesc {
            get {
                return ResourceManager.GetString("strOptCellsWidthDesc", resourceCulture);
            }
        }
        
        public static string strOptColumnCountDesc {
            get {
                return ResourceManager.GetString("strOptColumnCountDesc", resourceCulture);
            }
        }
        
        public static string strOptDefaultMeasFolderNameDesc {
            get {
                return ResourceManager.GetString("strOptDefaultMeasFolderNameDesc", resourceCulture);
            }
        }
        
        public static string strOptIncludeFilteredChannelsDesc {
            get {
                return ResourceManager.GetString("strOptIncludeFilteredChannelsDesc", resourceCulture);
            }
        }
        
        public static string strOptReadonlyCharacteristicsDesc {
            get {
                return ResourceManager.GetString("strOptReadonlyCharacteristicsDesc", resourceCulture);
            }
        }
        
        public static string strPageCMFolderSheetsName {
            get {
                return ResourceManager.GetString("strPageCMFolderSheetsName", resourceCulture);
            }
        }
        
        public static string strPageCMName {
            get {
                return ResourceManager.GetString("strPageCMName", resourceCulture);
            }
        }
        
        public static string strPageDisplayName {
            get {
                return ResourceManager.GetString("strPageDisplayName", resourceCulture);
            }
        }
        
        public static string strPageFormat {
            get {
                return ResourceManager.GetString("strPageFormat", resourceCulture);
            }
        }
        
        public static string strPageLoggerName {
            get {
                return ResourceManager.GetString("strPageLoggerName", resourceCulture);
            }
        }
        
        public static string strPageStatusName {
            get {
                return ResourceManager.GetString("strPageStatusName", resourceCulture);
            }
        }
        
        public static string strPageSystemName {
            get {
                return ResourceManager.GetString("strPageSystemName", resourceCulture);
            }
        }
        
        public static string strPageToolsName {
            get {
                return ResourceManager.GetString("strPageToolsName", resourceCulture);
            }
        }
        
        public static string strPageWindowsName {
            get {
                return ResourceManager.GetString("strPageWindowsName", resourceCulture);
            }
        }
        
        public static string strPasteFromExcelSetDefaultMsg {
            get {
                return ResourceManager.GetString("strPasteFromExcelSetDefaultMsg", resourceCulture);
            }
        }
        
        public static string strPathWithArgument {
            get {
                return ResourceManager.GetString("strPathWithArgument", resourceCulture);
            }
        }
        
        public static string strPropertiesOfMeasurementElementsChanged {
            get {
                return ResourceManager.GetString("strPropertiesOfMeasurementElementsChanged", resourceCulture);
            }
        }
        
        public static string strQueryDeleteMultipleEmptyCanOut {
            get {
                return ResourceManager.GetString("strQueryDeleteMultipleEmptyCanOut", resourceCulture);
            }
        }
        
        public static string strRTTActivateDataset {
            get {
                return ResourceManager.GetString("strRTTActivateDataset", resourceCulture);
            }
        }
        
        public static string strRTTCopyRPtoWP {
            get {
                return ResourceManager.GetString("strRTTCopyRPtoWP", resourceCulture);
            }
        }
        
        public static string strRTTCopyWPtoRP {
            get {
                return ResourceManager.GetString("strRTTCopyWPtoRP", resourceCulture);
            }
        }
        
        public static string strRTTCreateDataset {
            get {
                return ResourceManager.GetString("strRTTCreateDataset", resourceCulture);
            }
        }
        
        public static string strRTTMergeCompare {
            get {
                return ResourceManager.GetString("strRTTMergeCompare", resourceCulture);
            }
        }
        
        public static string strResetProtection {
            get {
                return ResourceManager.GetString("strResetProtection", resourceCulture);
            }
        }
        
        public static string strRight {
            get {
                return ResourceManager.GetString("strRight", resourceCulture);
            }
        }
        
        public static string strRow0MultiplexerIsOutOfRange {
            get {
                return ResourceManager.GetString("strRow0MultiplexerIsOutOfRange", resourceCulture);
            }
        }
        
        public static string strSameHeight {
            get {
                return ResourceManager.GetString("strSameHeight", resourceCulture);
            }
        }
        
        public static string strSameSize {
            get {
                return ResourceManager.GetString("strSameSize", resourceCulture);
            }
        }
        
        public static string strSameWidth {
            get {
                return ResourceManager.GetString("strSameWidth", resourceCulture);
            }
        }
        
        public static string strSendFeedback {
            get {
                return ResourceManager.GetString("strSendFeedback", resourceCulture);
            }
        }
        
        public static string strSetProtection {
            get {
                return ResourceManager.GetString("strSetProtection", resourceCulture);
            }
        }
        
        public static string strSheetProtection {
            get {
                return ResourceManager.GetString("strSheetProtection", resourceCulture);
            }
        }
        
        public static string strSomeMultiplexersCouldNotBeRemovedBecauseTheirMessagesContainMultipleRows {
            get {
                return ResourceManager.GetString("strSomeMultiplexersCouldNotBeRemovedBecauseTheirMessagesContainMultipleRows", resourceCulture);
            }
        }
        
        public static string strTT4WithoutDesc {
            get {
                return ResourceManager.GetString("strTT4WithoutDesc", resourceCulture);
            }
        }
        
        public static string strTT5SingleFault {
            get {
                return ResourceManager.GetString("strTT5SingleFault", resourceCulture);
            }
        }
        
        public static string strTT6WithoutDesc {
            get {
                return ResourceManager.GetString("strTT6WithoutDesc", resourceCulture);
            }
        }
        
        public static string strTT7SingleFault {
            get {
                return ResourceManager.GetString("strTT7SingleFault", resourceCulture);
            }
        }
        
        public static string strTag {
            get {
                return ResourceManager.GetString("strTag", resourceCulture);
            }
        }
        
        public static string strTempDriveFullDesc {
            get {
                return ResourceManager.GetString("strTempDriveFullDesc", resourceCulture);
            }
        }
        
        public static string strTheRequestedActionMayFailDueToInsufficientDiskSpaceWouldYouLikeToProceedAnyway {
            get {
                return ResourceManager.GetString("strTheRequestedActionMayFailDueToInsufficientDiskSpaceWouldYouLikeToProceedAnyway", resourceCulture);
            }
        }
        
        public static string strTop {
            get {
                return ResourceManager.GetString("strTop", resourceCulture);
            }
        }
        
        public static string strType {
            get {
                return ResourceManager.GetString("strType", resourceCulture);
            }
        }
        
        public static string strUimMenuItemDecimalCountChanged {
            get {
                return ResourceManager.GetString("strUimMenuItemDecimalCountChanged", resourceCulture);
            }
        }
        
        public static string strUimMenuItemDisplayTypeChanged {
            get {
                return ResourceManager.GetString("strUimMenuItemDisplayTypeChanged", resourceCulture);
            }
        }
        
        public static string strUnknownCmdCode {
            get {
                return ResourceManager.GetString("strUnknownCmdCode", resourceCulture);
            }
        }
        
        public static string strUseLowerLimit {
            get {
                return ResourceManager.GetString("strUseLowerLimit", resourceCulture);
            }
        }
        
        public static string strUseUpperLimit {
            get {
                return ResourceManager.GetString("strUseUpperLimit", resourceCulture);
            }
        }
        
        public static string strVerticalCenter {
            get {
                return ResourceManager.GetString("strVerticalCenter", resourceCulture);
            }
        }
        
        public static string strVerticalDecrease {
            get {
                return ResourceManager.GetString("strVerticalDecrease", resourceCulture);
            }
        }
        
        public static string strVerticalEqual {
            get {
                return ResourceManager.GetString("strVerticalEqual", resourceCulture);
            }
        }
        
        public static string strVerticalIncrease {
            get {
                return ResourceManager.GetString("strVerticalIncrease", resourceCulture);
            }
        }
        
        public static string strVerticalNoGap {
            get {
                return ResourceManager.GetString("strVerticalNoGap", resourceCulture);
            }
        }
        
        public static string strWDServerDescriptionText {
            get {
                return ResourceManager.GetString("strWDServerDescriptionText", resourceCulture);
            }
        }
        
        public static string strWDServerErrorText {
            get {
                return ResourceManager.GetString("strWDServerErrorText", resourceCulture);
            }
        }
        
        public static string strWDServerInfoText {
            get {
                return ResourceManager.GetString("strWDServerInfoText", resourceCulture);
            }
        }
        
        public static string strWDServerMigrationHeaderText {
            get {
                return ResourceManager.GetString("strWDServerMigrationHeaderText", resourceCulture);
            }
        }
        
        public static string strXCPMasterSheetTitle {
            get {
                return ResourceManager.GetString("strXCPMasterSheetTitle", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap value_block_element {
            get {
                object obj = ResourceManager.GetObject("value_block_element", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap value_block_element_16x16 {
            get {
                object obj = ResourceManager.GetObject("value_block_element_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap vertical_bargraph_16 {
            get {
                object obj = ResourceManager.GetObject("vertical_bargraph_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string xcpMaserDeviceMeasurementActiveChanged {
            get {
                return ResourceManager.GetString("xcpMaserDeviceMeasurementActiveChanged", resourceCulture);
            }
        }
        
        public static string xcpMaserDeviceMeasurementConditionChannelChanged {
            get {
                return ResourceManager.GetString("xcpMaserDeviceMeasurementConditionChannelChanged", resourceCulture);
            }
        }
        
        public static string xcpMaserDeviceMeasurementStartDelayChanged {
            get {
                return ResourceManager.GetString("xcpMaserDeviceMeasurementStartDelayChanged", resourceCulture);
            }
        }
        
    }
}
