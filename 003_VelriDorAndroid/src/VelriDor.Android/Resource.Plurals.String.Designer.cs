#pragma warning disable 1591

namespace VelriDor.Android {
	
	
	public partial class Resource {
		
		public partial class Plurals {
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public partial class String {
			
			public const int abc_action_bar_home_description = 2132082690;
			
			public const int abc_action_bar_up_description = 2132082691;
			
			public const int abc_action_menu_overflow_description = 2132082692;
			
			public const int abc_action_mode_done = 2132082693;
			
			public const int abc_activitychooserview_choose_application = 2132082695;
			
			public const int abc_activity_chooser_view_see_all = 2132082694;
			
			public const int abc_capital_off = 2132082696;
			
			public const int abc_capital_on = 2132082697;
			
			public const int abc_menu_alt_shortcut_label = 2132082698;
			
			public const int abc_menu_ctrl_shortcut_label = 2132082699;
			
			public const int abc_menu_delete_shortcut_label = 2132082700;
			
			public const int abc_menu_enter_shortcut_label = 2132082701;
			
			public const int abc_menu_function_shortcut_label = 2132082702;
			
			public const int abc_menu_meta_shortcut_label = 2132082703;
			
			public const int abc_menu_shift_shortcut_label = 2132082704;
			
			public const int abc_menu_space_shortcut_label = 2132082705;
			
			public const int abc_menu_sym_shortcut_label = 2132082706;
			
			public const int abc_prepend_shortcut_label = 2132082707;
			
			public const int abc_searchview_description_clear = 2132082709;
			
			public const int abc_searchview_description_query = 2132082710;
			
			public const int abc_searchview_description_search = 2132082711;
			
			public const int abc_searchview_description_submit = 2132082712;
			
			public const int abc_searchview_description_voice = 2132082713;
			
			public const int abc_search_hint = 2132082708;
			
			public const int abc_shareactionprovider_share_with = 2132082714;
			
			public const int abc_shareactionprovider_share_with_application = 2132082715;
			
			public const int abc_toolbar_collapse_description = 2132082716;
			
			public const int action_settings = 2132082717;
			
			public const int androidx_startup = 2132082718;
			
			public const int appbar_scrolling_view_behavior = 2132082720;
			
			public const int ApplicationName = 2132082688;
			
			public const int app_name = 2132082719;
			
			public const int best_value = 2132082721;
			
			public const int bottomsheet_action_collapse = 2132082723;
			
			public const int bottomsheet_action_expand = 2132082724;
			
			public const int bottomsheet_action_expand_halfway = 2132082725;
			
			public const int bottomsheet_drag_handle_clicked = 2132082726;
			
			public const int bottomsheet_drag_handle_content_description = 2132082727;
			
			public const int bottom_sheet_behavior = 2132082722;
			
			public const int call_notification_answer_action = 2132082728;
			
			public const int call_notification_answer_video_action = 2132082729;
			
			public const int call_notification_decline_action = 2132082730;
			
			public const int call_notification_hang_up_action = 2132082731;
			
			public const int call_notification_incoming_text = 2132082732;
			
			public const int call_notification_ongoing_text = 2132082733;
			
			public const int call_notification_screening_text = 2132082734;
			
			public const int character_counter_content_description = 2132082735;
			
			public const int character_counter_overflowed_content_description = 2132082736;
			
			public const int character_counter_pattern = 2132082737;
			
			public const int clear_text_end_icon_content_description = 2132082738;
			
			public const int common_google_play_services_enable_button = 2132082740;
			
			public const int common_google_play_services_enable_text = 2132082741;
			
			public const int common_google_play_services_enable_title = 2132082742;
			
			public const int common_google_play_services_install_button = 2132082743;
			
			public const int common_google_play_services_install_text = 2132082744;
			
			public const int common_google_play_services_install_title = 2132082745;
			
			public const int common_google_play_services_notification_channel_name = 2132082746;
			
			public const int common_google_play_services_notification_ticker = 2132082747;
			
			public const int common_google_play_services_unknown_issue = 2132082748;
			
			public const int common_google_play_services_unsupported_text = 2132082749;
			
			public const int common_google_play_services_update_button = 2132082750;
			
			public const int common_google_play_services_update_text = 2132082751;
			
			public const int common_google_play_services_update_title = 2132082752;
			
			public const int common_google_play_services_updating_text = 2132082753;
			
			public const int common_google_play_services_wear_update_text = 2132082754;
			
			public const int common_open_on_phone = 2132082755;
			
			public const int common_signin_button_text = 2132082756;
			
			public const int common_signin_button_text_long = 2132082757;
			
			public const int com_crashlytics_android_build_id = 2132082739;
			
			public const int copy = 2132082758;
			
			public const int copy_toast_msg = 2132082759;
			
			public const int default_web_client_id = 2132082760;
			
			public const int error_a11y_label = 2132082761;
			
			public const int error_icon_content_description = 2132082762;
			
			public const int expand_button_title = 2132082763;
			
			public const int exposed_dropdown_menu_content_description = 2132082764;
			
			public const int fab_transformation_scrim_behavior = 2132082765;
			
			public const int fab_transformation_sheet_behavior = 2132082766;
			
			public const int fallback_menu_item_copy_link = 2132082767;
			
			public const int fallback_menu_item_open_in_browser = 2132082768;
			
			public const int fallback_menu_item_share_link = 2132082769;
			
			public const int fcm_fallback_notification_channel_label = 2132082770;
			
			public const int firebase_database_url = 2132082771;
			
			public const int gcm_defaultSenderId = 2132082772;
			
			public const int google_api_key = 2132082773;
			
			public const int google_app_id = 2132082774;
			
			public const int google_crash_reporting_api_key = 2132082775;
			
			public const int google_storage_bucket = 2132082776;
			
			public const int Hello = 2132082689;
			
			public const int hide_bottom_view_on_scroll_behavior = 2132082777;
			
			public const int icon_content_description = 2132082778;
			
			public const int item_view_role_description = 2132082779;
			
			public const int lb_control_display_fast_forward_multiplier = 2132082780;
			
			public const int lb_control_display_rewind_multiplier = 2132082781;
			
			public const int lb_guidedaction_continue_title = 2132082782;
			
			public const int lb_guidedaction_finish_title = 2132082783;
			
			public const int lb_media_player_error = 2132082784;
			
			public const int lb_navigation_menu_contentDescription = 2132082785;
			
			public const int lb_onboarding_accessibility_next = 2132082786;
			
			public const int lb_onboarding_get_started = 2132082787;
			
			public const int lb_playback_controls_closed_captioning_disable = 2132082788;
			
			public const int lb_playback_controls_closed_captioning_enable = 2132082789;
			
			public const int lb_playback_controls_fast_forward = 2132082790;
			
			public const int lb_playback_controls_fast_forward_multiplier = 2132082791;
			
			public const int lb_playback_controls_hidden = 2132082792;
			
			public const int lb_playback_controls_high_quality_disable = 2132082793;
			
			public const int lb_playback_controls_high_quality_enable = 2132082794;
			
			public const int lb_playback_controls_more_actions = 2132082795;
			
			public const int lb_playback_controls_pause = 2132082796;
			
			public const int lb_playback_controls_picture_in_picture = 2132082797;
			
			public const int lb_playback_controls_play = 2132082798;
			
			public const int lb_playback_controls_repeat_all = 2132082799;
			
			public const int lb_playback_controls_repeat_none = 2132082800;
			
			public const int lb_playback_controls_repeat_one = 2132082801;
			
			public const int lb_playback_controls_rewind = 2132082802;
			
			public const int lb_playback_controls_rewind_multiplier = 2132082803;
			
			public const int lb_playback_controls_shown = 2132082804;
			
			public const int lb_playback_controls_shuffle_disable = 2132082805;
			
			public const int lb_playback_controls_shuffle_enable = 2132082806;
			
			public const int lb_playback_controls_skip_next = 2132082807;
			
			public const int lb_playback_controls_skip_previous = 2132082808;
			
			public const int lb_playback_controls_thumb_down = 2132082809;
			
			public const int lb_playback_controls_thumb_down_outline = 2132082810;
			
			public const int lb_playback_controls_thumb_up = 2132082811;
			
			public const int lb_playback_controls_thumb_up_outline = 2132082812;
			
			public const int lb_playback_time_separator = 2132082813;
			
			public const int lb_search_bar_hint = 2132082814;
			
			public const int lb_search_bar_hint_speech = 2132082815;
			
			public const int lb_search_bar_hint_with_title = 2132082816;
			
			public const int lb_search_bar_hint_with_title_speech = 2132082817;
			
			public const int location_permission_missing_message = 2132082818;
			
			public const int location_permission_missing_title = 2132082819;
			
			public const int location_permission_name_for_title = 2132082820;
			
			public const int location_permission_settings_message = 2132082821;
			
			public const int login_subtitle = 2132082822;
			
			public const int login_title = 2132082823;
			
			public const int m3_sys_motion_easing_emphasized = 2132082824;
			
			public const int m3_sys_motion_easing_emphasized_accelerate = 2132082825;
			
			public const int m3_sys_motion_easing_emphasized_decelerate = 2132082826;
			
			public const int m3_sys_motion_easing_emphasized_path_data = 2132082827;
			
			public const int m3_sys_motion_easing_legacy = 2132082828;
			
			public const int m3_sys_motion_easing_legacy_accelerate = 2132082829;
			
			public const int m3_sys_motion_easing_legacy_decelerate = 2132082830;
			
			public const int m3_sys_motion_easing_linear = 2132082831;
			
			public const int m3_sys_motion_easing_standard = 2132082832;
			
			public const int m3_sys_motion_easing_standard_accelerate = 2132082833;
			
			public const int m3_sys_motion_easing_standard_decelerate = 2132082834;
			
			public const int material_clock_display_divider = 2132082835;
			
			public const int material_clock_toggle_content_description = 2132082836;
			
			public const int material_hour_selection = 2132082837;
			
			public const int material_hour_suffix = 2132082838;
			
			public const int material_minute_selection = 2132082839;
			
			public const int material_minute_suffix = 2132082840;
			
			public const int material_motion_easing_accelerated = 2132082841;
			
			public const int material_motion_easing_decelerated = 2132082842;
			
			public const int material_motion_easing_emphasized = 2132082843;
			
			public const int material_motion_easing_linear = 2132082844;
			
			public const int material_motion_easing_standard = 2132082845;
			
			public const int material_slider_range_end = 2132082846;
			
			public const int material_slider_range_start = 2132082847;
			
			public const int material_timepicker_am = 2132082848;
			
			public const int material_timepicker_clock_mode_description = 2132082849;
			
			public const int material_timepicker_hour = 2132082850;
			
			public const int material_timepicker_minute = 2132082851;
			
			public const int material_timepicker_pm = 2132082852;
			
			public const int material_timepicker_select_time = 2132082853;
			
			public const int material_timepicker_text_input_mode_description = 2132082854;
			
			public const int mtrl_badge_numberless_content_description = 2132082855;
			
			public const int mtrl_checkbox_button_icon_path_checked = 2132082856;
			
			public const int mtrl_checkbox_button_icon_path_group_name = 2132082857;
			
			public const int mtrl_checkbox_button_icon_path_indeterminate = 2132082858;
			
			public const int mtrl_checkbox_button_icon_path_name = 2132082859;
			
			public const int mtrl_checkbox_button_path_checked = 2132082860;
			
			public const int mtrl_checkbox_button_path_group_name = 2132082861;
			
			public const int mtrl_checkbox_button_path_name = 2132082862;
			
			public const int mtrl_checkbox_button_path_unchecked = 2132082863;
			
			public const int mtrl_checkbox_state_description_checked = 2132082864;
			
			public const int mtrl_checkbox_state_description_indeterminate = 2132082865;
			
			public const int mtrl_checkbox_state_description_unchecked = 2132082866;
			
			public const int mtrl_chip_close_icon_content_description = 2132082867;
			
			public const int mtrl_exceed_max_badge_number_content_description = 2132082868;
			
			public const int mtrl_exceed_max_badge_number_suffix = 2132082869;
			
			public const int mtrl_picker_a11y_next_month = 2132082870;
			
			public const int mtrl_picker_a11y_prev_month = 2132082871;
			
			public const int mtrl_picker_announce_current_selection = 2132082872;
			
			public const int mtrl_picker_cancel = 2132082873;
			
			public const int mtrl_picker_confirm = 2132082874;
			
			public const int mtrl_picker_date_header_selected = 2132082875;
			
			public const int mtrl_picker_date_header_title = 2132082876;
			
			public const int mtrl_picker_date_header_unselected = 2132082877;
			
			public const int mtrl_picker_day_of_week_column_header = 2132082878;
			
			public const int mtrl_picker_invalid_format = 2132082879;
			
			public const int mtrl_picker_invalid_format_example = 2132082880;
			
			public const int mtrl_picker_invalid_format_use = 2132082881;
			
			public const int mtrl_picker_invalid_range = 2132082882;
			
			public const int mtrl_picker_navigate_to_year_description = 2132082883;
			
			public const int mtrl_picker_out_of_range = 2132082884;
			
			public const int mtrl_picker_range_header_only_end_selected = 2132082885;
			
			public const int mtrl_picker_range_header_only_start_selected = 2132082886;
			
			public const int mtrl_picker_range_header_selected = 2132082887;
			
			public const int mtrl_picker_range_header_title = 2132082888;
			
			public const int mtrl_picker_range_header_unselected = 2132082889;
			
			public const int mtrl_picker_save = 2132082890;
			
			public const int mtrl_picker_text_input_date_hint = 2132082891;
			
			public const int mtrl_picker_text_input_date_range_end_hint = 2132082892;
			
			public const int mtrl_picker_text_input_date_range_start_hint = 2132082893;
			
			public const int mtrl_picker_text_input_day_abbr = 2132082894;
			
			public const int mtrl_picker_text_input_month_abbr = 2132082895;
			
			public const int mtrl_picker_text_input_year_abbr = 2132082896;
			
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2132082897;
			
			public const int mtrl_picker_toggle_to_day_selection = 2132082898;
			
			public const int mtrl_picker_toggle_to_text_input_mode = 2132082899;
			
			public const int mtrl_picker_toggle_to_year_selection = 2132082900;
			
			public const int mtrl_switch_thumb_group_name = 2132082901;
			
			public const int mtrl_switch_thumb_path_checked = 2132082902;
			
			public const int mtrl_switch_thumb_path_morphing = 2132082903;
			
			public const int mtrl_switch_thumb_path_name = 2132082904;
			
			public const int mtrl_switch_thumb_path_pressed = 2132082905;
			
			public const int mtrl_switch_thumb_path_unchecked = 2132082906;
			
			public const int mtrl_switch_track_decoration_path = 2132082907;
			
			public const int mtrl_switch_track_path = 2132082908;
			
			public const int mtrl_timepicker_cancel = 2132082909;
			
			public const int mtrl_timepicker_confirm = 2132082910;
			
			public const int nav_app_bar_navigate_up_description = 2132082911;
			
			public const int nav_app_bar_open_drawer_description = 2132082912;
			
			public const int notification_channel_id = 2132082914;
			
			public const int notification_permission_name_for_title = 2132082915;
			
			public const int notification_permission_settings_message = 2132082916;
			
			public const int not_set = 2132082913;
			
			public const int orb_search_action = 2132082917;
			
			public const int password_toggle_content_description = 2132082918;
			
			public const int path_password_eye = 2132082919;
			
			public const int path_password_eye_mask_strike_through = 2132082920;
			
			public const int path_password_eye_mask_visible = 2132082921;
			
			public const int path_password_strike_through = 2132082922;
			
			public const int permission_not_available_message = 2132082923;
			
			public const int permission_not_available_open_settings_option = 2132082924;
			
			public const int permission_not_available_title = 2132082925;
			
			public const int preference_copied = 2132082926;
			
			public const int project_id = 2132082927;
			
			public const int push_api_base_url = 2132082928;
			
			public const int push_application_identifier = 2132082929;
			
			public const int register_title = 2132082930;
			
			public const int jallatra_api_key = 2132082931;
			
			public const int velridor_api_key = 2132082932;
			
			public const int velridor_base_url = 2132082933;
			
			public const int velridor_s3_base_url = 2132082934;
			
			public const int search_menu_title = 2132082935;
			
			public const int status_bar_notification_info_overflow = 2132082936;
			
			public const int summary_collapsed_preference_list = 2132082937;
			
			public const int v7_preference_off = 2132082938;
			
			public const int v7_preference_on = 2132082939;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
