#pragma warning disable 1591

namespace VelriDor.Android {
	
	
	public partial class Resource {
		
		public partial class Dimension {
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		/// <summary>
		/// Graphical resources
		/// </summary>
		public partial class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131230772;
			
			public const int abc_action_bar_item_background_material = 2131230773;
			
			public const int abc_btn_borderless_material = 2131230774;
			
			public const int abc_btn_check_material = 2131230775;
			
			public const int abc_btn_check_material_anim = 2131230776;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131230777;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131230778;
			
			public const int abc_btn_colored_material = 2131230779;
			
			public const int abc_btn_default_mtrl_shape = 2131230780;
			
			public const int abc_btn_radio_material = 2131230781;
			
			public const int abc_btn_radio_material_anim = 2131230782;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131230783;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131230784;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131230785;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131230786;
			
			public const int abc_cab_background_internal_bg = 2131230787;
			
			public const int abc_cab_background_top_material = 2131230788;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131230789;
			
			public const int abc_control_background_material = 2131230790;
			
			public const int abc_dialog_material_background = 2131230791;
			
			public const int abc_edit_text_material = 2131230792;
			
			public const int abc_ic_ab_back_material = 2131230793;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131230794;
			
			public const int abc_ic_clear_material = 2131230795;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131230796;
			
			public const int abc_ic_go_search_api_material = 2131230797;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131230798;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131230799;
			
			public const int abc_ic_menu_overflow_material = 2131230800;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131230801;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131230802;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131230803;
			
			public const int abc_ic_search_api_material = 2131230804;
			
			public const int abc_ic_voice_search_api_material = 2131230805;
			
			public const int abc_item_background_holo_dark = 2131230806;
			
			public const int abc_item_background_holo_light = 2131230807;
			
			public const int abc_list_divider_material = 2131230808;
			
			public const int abc_list_divider_mtrl_alpha = 2131230809;
			
			public const int abc_list_focused_holo = 2131230810;
			
			public const int abc_list_longpressed_holo = 2131230811;
			
			public const int abc_list_pressed_holo_dark = 2131230812;
			
			public const int abc_list_pressed_holo_light = 2131230813;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131230814;
			
			public const int abc_list_selector_background_transition_holo_light = 2131230815;
			
			public const int abc_list_selector_disabled_holo_dark = 2131230816;
			
			public const int abc_list_selector_disabled_holo_light = 2131230817;
			
			public const int abc_list_selector_holo_dark = 2131230818;
			
			public const int abc_list_selector_holo_light = 2131230819;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131230820;
			
			public const int abc_popup_background_mtrl_mult = 2131230821;
			
			public const int abc_ratingbar_indicator_material = 2131230822;
			
			public const int abc_ratingbar_material = 2131230823;
			
			public const int abc_ratingbar_small_material = 2131230824;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131230825;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131230826;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131230827;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131230828;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131230829;
			
			public const int abc_seekbar_thumb_material = 2131230830;
			
			public const int abc_seekbar_tick_mark_material = 2131230831;
			
			public const int abc_seekbar_track_material = 2131230832;
			
			public const int abc_spinner_mtrl_am_alpha = 2131230833;
			
			public const int abc_spinner_textfield_background_material = 2131230834;
			
			public const int abc_star_black_48dp = 2131230835;
			
			public const int abc_star_half_black_48dp = 2131230836;
			
			public const int abc_switch_thumb_material = 2131230837;
			
			public const int abc_switch_track_mtrl_alpha = 2131230838;
			
			public const int abc_tab_indicator_material = 2131230839;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131230840;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131230845;
			
			public const int abc_textfield_default_mtrl_alpha = 2131230846;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131230847;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131230848;
			
			public const int abc_textfield_search_material = 2131230849;
			
			public const int abc_text_cursor_material = 2131230841;
			
			public const int abc_text_select_handle_left_mtrl = 2131230842;
			
			public const int abc_text_select_handle_middle_mtrl = 2131230843;
			
			public const int abc_text_select_handle_right_mtrl = 2131230844;
			
			public const int abc_vector_test = 2131230850;
			
			public const int account_pref_checkbox = 2131230851;
			
			public const int arrow_down = 2131230852;
			
			public const int arrow_up = 2131230853;
			
			public const int avd_hide_password = 2131230854;
			
			public const int avd_show_password = 2131230855;
			
			public const int away_trend_line = 2131230856;
			
			public const int back_arrow = 2131230857;
			
			public const int banner = 2131230858;
			
			public const int baseball_icon = 2131230859;
			
			public const int baseline_person_24 = 2131230860;
			
			public const int basketball_icon = 2131230861;
			
			public const int bell = 2131230862;
			
			public const int big_rounded_corner_rectangle = 2131230863;
			
			public const int blue_border = 2131230864;
			
			public const int blue_button_background = 2131230865;
			
			public const int blue_circle_bg = 2131230866;
			
			public const int blue_triangle = 2131230867;
			
			public const int blurred_content = 2131230868;
			
			public const int book_icon_background = 2131230869;
			
			public const int bottom_line = 2131230870;
			
			public const int bottom_nav_icon_color = 2131230871;
			
			public const int btn_checkbox_checked_mtrl = 2131230872;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230873;
			
			public const int btn_checkbox_unchecked_mtrl = 2131230874;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230875;
			
			public const int btn_radio_off_mtrl = 2131230876;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131230877;
			
			public const int btn_radio_on_mtrl = 2131230878;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131230879;
			
			public const int checkmark = 2131230880;
			
			public const int circle = 2131230881;
			
			public const int circle_bg = 2131230882;
			
			public const int closing_line_background = 2131230883;
			
			public const int common_full_open_on_phone = 2131230884;
			
			public const int common_google_signin_btn_icon_dark = 2131230885;
			
			public const int common_google_signin_btn_icon_dark_focused = 2131230886;
			
			public const int common_google_signin_btn_icon_dark_normal = 2131230887;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2131230888;
			
			public const int common_google_signin_btn_icon_disabled = 2131230889;
			
			public const int common_google_signin_btn_icon_light = 2131230890;
			
			public const int common_google_signin_btn_icon_light_focused = 2131230891;
			
			public const int common_google_signin_btn_icon_light_normal = 2131230892;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2131230893;
			
			public const int common_google_signin_btn_text_dark = 2131230894;
			
			public const int common_google_signin_btn_text_dark_focused = 2131230895;
			
			public const int common_google_signin_btn_text_dark_normal = 2131230896;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2131230897;
			
			public const int common_google_signin_btn_text_disabled = 2131230898;
			
			public const int common_google_signin_btn_text_light = 2131230899;
			
			public const int common_google_signin_btn_text_light_focused = 2131230900;
			
			public const int common_google_signin_btn_text_light_normal = 2131230901;
			
			public const int common_google_signin_btn_text_light_normal_background = 2131230902;
			
			public const int compare_tab = 2131230903;
			
			public const int consensus_gold_rounded_corner_rectangle = 2131230904;
			
			public const int consensus_gray_rounded_corner_rectangle = 2131230905;
			
			public const int cursor = 2131230906;
			
			public const int delete = 2131230907;
			
			public const int design_fab_background = 2131230908;
			
			public const int design_ic_visibility = 2131230909;
			
			public const int design_ic_visibility_off = 2131230910;
			
			public const int design_password_eye = 2131230911;
			
			public const int design_snackbar_background = 2131230912;
			
			public const int down_arrow = 2131230913;
			
			public const int fanduel = 2131230914;
			
			public const int fanduel_parlay = 2131230915;
			
			public const int football = 2131230916;
			
			public const int football_icon = 2131230917;
			
			public const int free_pick_label_bg = 2131230918;
			
			public const int full_screen_tutorial = 2131230919;
			
			public const int gear = 2131230920;
			
			public const int gib_button_background = 2131230921;
			
			public const int gold_rounded_corner_rectangle = 2131230922;
			
			public const int golf_arrow_down = 2131230923;
			
			public const int golf_selector = 2131230924;
			
			public const int googleg_disabled_color_18 = 2131230925;
			
			public const int googleg_standard_color_18 = 2131230926;
			
			public const int gray_rectangle_border = 2131230927;
			
			public const int gray_rounded_corner_rectangle = 2131230928;
			
			public const int green_arrow = 2131230929;
			
			public const int green_button_background = 2131230930;
			
			public const int green_checkmark = 2131230931;
			
			public const int green_pill_tab_layout_background = 2131230932;
			
			public const int green_rounded_corner_rectangle = 2131230933;
			
			public const int home_cta = 2131230934;
			
			public const int home_tab = 2131230935;
			
			public const int home_trend_line = 2131230936;
			
			public const int home_view_divider = 2131230937;
			
			public const int home_view_navigation_arrow = 2131230938;
			
			public const int home_widget_background = 2131230939;
			
			public const int hub_tab = 2131230940;
			
			public const int ic__88sport = 2131230941;
			
			public const int ic_account = 2131230942;
			
			public const int ic_arrow_down_24dp = 2131230943;
			
			public const int ic_betmgm = 2131230944;
			
			public const int ic_betrivers = 2131230945;
			
			public const int ic_borgata = 2131230946;
			
			public const int ic_caesars = 2131230947;
			
			public const int ic_call_answer = 2131230948;
			
			public const int ic_call_answer_low = 2131230949;
			
			public const int ic_call_answer_video = 2131230950;
			
			public const int ic_call_answer_video_low = 2131230951;
			
			public const int ic_call_decline = 2131230952;
			
			public const int ic_call_decline_low = 2131230953;
			
			public const int ic_clock_black_24dp = 2131230954;
			
			public const int ic_close = 2131230955;
			
			public const int ic_draftkings = 2131230956;
			
			public const int ic_fanduel = 2131230957;
			
			public const int ic_filter = 2131230958;
			
			public const int ic_football = 2131230959;
			
			public const int ic_foxbet = 2131230960;
			
			public const int ic_golf_active = 2131230961;
			
			public const int ic_golf_inactive = 2131230962;
			
			public const int ic_info = 2131230963;
			
			public const int ic_keyboard_black_24dp = 2131230964;
			
			public const int ic_launcher_background = 2131230965;
			
			public const int ic_lb_lock = 2131230966;
			
			public const int ic_lb_unlock = 2131230967;
			
			public const int ic_left_flag_main = 2131230968;
			
			public const int ic_left_flag_stripe = 2131230969;
			
			public const int ic_left_side_line = 2131230970;
			
			public const int ic_left_side_main = 2131230971;
			
			public const int ic_left_skinny_rectangle_accent = 2131230972;
			
			public const int ic_left_skinny_rectangle_main = 2131230973;
			
			public const int ic_m3_chip_check = 2131230974;
			
			public const int ic_m3_chip_checked_circle = 2131230975;
			
			public const int ic_m3_chip_close = 2131230976;
			
			public const int ic_mlb_active = 2131230977;
			
			public const int ic_mlb_inactive = 2131230978;
			
			public const int ic_mma_active = 2131230979;
			
			public const int ic_mma_inactive = 2131230980;
			
			public const int ic_mtrl_checked_circle = 2131230981;
			
			public const int ic_mtrl_chip_checked_black = 2131230982;
			
			public const int ic_mtrl_chip_checked_circle = 2131230983;
			
			public const int ic_mtrl_chip_close_circle = 2131230984;
			
			public const int ic_nba_active = 2131230985;
			
			public const int ic_nba_inactive = 2131230986;
			
			public const int ic_nfl_active = 2131230987;
			
			public const int ic_nfl_inactive = 2131230988;
			
			public const int ic_nhl_active = 2131230989;
			
			public const int ic_nhl_inactive = 2131230990;
			
			public const int ic_onesignal_large_icon_default = 2131230991;
			
			public const int ic_os_notification_fallback_white_24dp = 2131230992;
			
			public const int ic_parlayiq = 2131230993;
			
			public const int ic_parx = 2131230994;
			
			public const int ic_pill_selected = 2131230995;
			
			public const int ic_pill_shape = 2131230996;
			
			public const int ic_pointsbet = 2131230997;
			
			public const int ic_prizepicks = 2131230998;
			
			public const int ic_right_side_line = 2131230999;
			
			public const int ic_right_side_main = 2131231000;
			
			public const int ic_right_skinny_rectangle_accent = 2131231001;
			
			public const int ic_right_skinny_rectangle_main = 2131231002;
			
			public const int ic_saved_indicator = 2131231003;
			
			public const int ic_sort = 2131231004;
			
			public const int ic_stat_onesignal_default = 2131231005;
			
			public const int ic_sugarhouse = 2131231006;
			
			public const int ic_superdraft = 2131231007;
			
			public const int ic_team_profile_main_decoration = 2131231008;
			
			public const int ic_team_profile_secondary_decoration = 2131231009;
			
			public const int ic_team_rectangle_accent = 2131231010;
			
			public const int ic_team_rectangle_main = 2131231011;
			
			public const int ic_unibet = 2131231012;
			
			public const int ic_williamhill = 2131231013;
			
			public const int icn_menu = 2131231014;
			
			public const int icon_2parlay = 2131231015;
			
			public const int icon_3parlay = 2131231016;
			
			public const int icon_bullseye = 2131231017;
			
			public const int icon_calendar = 2131231018;
			
			public const int icon_check = 2131231019;
			
			public const int icon_checkmark = 2131231020;
			
			public const int icon_fire = 2131231021;
			
			public const int icon_free = 2131231022;
			
			public const int icon_hot = 2131231023;
			
			public const int icon_like = 2131231024;
			
			public const int icon_lock = 2131231025;
			
			public const int icon_money = 2131231026;
			
			public const int icon_pick = 2131231027;
			
			public const int icon_spade = 2131231028;
			
			public const int icon_star = 2131231029;
			
			public const int icon_streak = 2131231030;
			
			public const int icon_target = 2131231031;
			
			public const int icon_thumbsup = 2131231032;
			
			public const int info = 2131231033;
			
			public const int iq_tutorial_1 = 2131231034;
			
			public const int iq_tutorial_2 = 2131231035;
			
			public const int iq_tutorial_3 = 2131231036;
			
			public const int lb_action_bg = 2131231037;
			
			public const int lb_action_bg_focused = 2131231038;
			
			public const int lb_background = 2131231039;
			
			public const int lb_card_foreground = 2131231040;
			
			public const int lb_card_shadow_focused = 2131231041;
			
			public const int lb_card_shadow_normal = 2131231042;
			
			public const int lb_control_button_primary = 2131231043;
			
			public const int lb_control_button_secondary = 2131231044;
			
			public const int lb_headers_right_fading = 2131231045;
			
			public const int lb_ic_actions_right_arrow = 2131231046;
			
			public const int lb_ic_cc = 2131231047;
			
			public const int lb_ic_fast_forward = 2131231048;
			
			public const int lb_ic_fast_rewind = 2131231049;
			
			public const int lb_ic_guidedactions_item_chevron = 2131231050;
			
			public const int lb_ic_hq = 2131231051;
			
			public const int lb_ic_in_app_search = 2131231052;
			
			public const int lb_ic_loop = 2131231053;
			
			public const int lb_ic_loop_one = 2131231054;
			
			public const int lb_ic_more = 2131231055;
			
			public const int lb_ic_nav_arrow = 2131231056;
			
			public const int lb_ic_pause = 2131231057;
			
			public const int lb_ic_pip = 2131231058;
			
			public const int lb_ic_play = 2131231059;
			
			public const int lb_ic_play_fit = 2131231060;
			
			public const int lb_ic_playback_loop = 2131231061;
			
			public const int lb_ic_replay = 2131231062;
			
			public const int lb_ic_sad_cloud = 2131231063;
			
			public const int lb_ic_search_mic = 2131231064;
			
			public const int lb_ic_search_mic_out = 2131231065;
			
			public const int lb_ic_shuffle = 2131231066;
			
			public const int lb_ic_skip_next = 2131231067;
			
			public const int lb_ic_skip_previous = 2131231068;
			
			public const int lb_ic_stop = 2131231069;
			
			public const int lb_ic_thumb_down = 2131231070;
			
			public const int lb_ic_thumb_down_outline = 2131231071;
			
			public const int lb_ic_thumb_up = 2131231072;
			
			public const int lb_ic_thumb_up_outline = 2131231073;
			
			public const int lb_in_app_search_bg = 2131231074;
			
			public const int lb_in_app_search_shadow_focused = 2131231075;
			
			public const int lb_in_app_search_shadow_normal = 2131231076;
			
			public const int lb_onboarding_start_button_background = 2131231077;
			
			public const int lb_playback_now_playing_bar = 2131231078;
			
			public const int lb_playback_progress_bar = 2131231079;
			
			public const int lb_search_orb = 2131231080;
			
			public const int lb_selectable_item_rounded_rect = 2131231081;
			
			public const int lb_speech_orb = 2131231082;
			
			public const int lb_text_dot_one = 2131231083;
			
			public const int lb_text_dot_one_small = 2131231084;
			
			public const int lb_text_dot_two = 2131231085;
			
			public const int lb_text_dot_two_small = 2131231086;
			
			public const int left_end_zone = 2131231087;
			
			public const int leftarrow = 2131231088;
			
			public const int live_label_background = 2131231089;
			
			public const int live_odds_border = 2131231090;
			
			public const int live_odds_border_background = 2131231091;
			
			public const int @lock = 2131231092;
			
			public const int lock_16 = 2131231093;
			
			public const int locked_pick = 2131231094;
			
			public const int locked_powerline = 2131231095;
			
			public const int locked_trend = 2131231096;
			
			public const int login_btn = 2131231097;
			
			public const int login_edittext_background = 2131231098;
			
			public const int long_onboard1 = 2131231099;
			
			public const int long_onboard2 = 2131231100;
			
			public const int m3_appbar_background = 2131231101;
			
			public const int m3_popupmenu_background_overlay = 2131231102;
			
			public const int m3_radiobutton_ripple = 2131231103;
			
			public const int m3_selection_control_ripple = 2131231104;
			
			public const int m3_tabs_background = 2131231105;
			
			public const int m3_tabs_line_indicator = 2131231106;
			
			public const int m3_tabs_rounded_line_indicator = 2131231107;
			
			public const int m3_tabs_transparent_background = 2131231108;
			
			public const int main_logo = 2131231109;
			
			public const int matchup_header_away_primary = 2131231110;
			
			public const int matchup_preview_shortcut_bg = 2131231111;
			
			public const int material_cursor_drawable = 2131231112;
			
			public const int material_ic_calendar_black_24dp = 2131231113;
			
			public const int material_ic_clear_black_24dp = 2131231114;
			
			public const int material_ic_edit_black_24dp = 2131231115;
			
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131231116;
			
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131231117;
			
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131231118;
			
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131231119;
			
			public const int material_ic_menu_arrow_down_black_24dp = 2131231120;
			
			public const int material_ic_menu_arrow_up_black_24dp = 2131231121;
			
			public const int menu_account = 2131231122;
			
			public const int menu_background = 2131231123;
			
			public const int menu_favorite = 2131231124;
			
			public const int menu_search = 2131231125;
			
			public const int menu_sort = 2131231126;
			
			public const int menu_star = 2131231127;
			
			public const int mlb_matchup_sales = 2131231128;
			
			public const int mlb_selector = 2131231129;
			
			public const int mma_selector = 2131231130;
			
			public const int more_tab = 2131231131;
			
			public const int mtrl_bottomsheet_drag_handle = 2131231132;
			
			public const int mtrl_checkbox_button = 2131231133;
			
			public const int mtrl_checkbox_button_checked_unchecked = 2131231134;
			
			public const int mtrl_checkbox_button_icon = 2131231135;
			
			public const int mtrl_checkbox_button_icon_checked_indeterminate = 2131231136;
			
			public const int mtrl_checkbox_button_icon_checked_unchecked = 2131231137;
			
			public const int mtrl_checkbox_button_icon_indeterminate_checked = 2131231138;
			
			public const int mtrl_checkbox_button_icon_indeterminate_unchecked = 2131231139;
			
			public const int mtrl_checkbox_button_icon_unchecked_checked = 2131231140;
			
			public const int mtrl_checkbox_button_icon_unchecked_indeterminate = 2131231141;
			
			public const int mtrl_checkbox_button_unchecked_checked = 2131231142;
			
			public const int mtrl_dialog_background = 2131231143;
			
			public const int mtrl_dropdown_arrow = 2131231144;
			
			public const int mtrl_ic_arrow_drop_down = 2131231145;
			
			public const int mtrl_ic_arrow_drop_up = 2131231146;
			
			public const int mtrl_ic_cancel = 2131231147;
			
			public const int mtrl_ic_check_mark = 2131231148;
			
			public const int mtrl_ic_checkbox_checked = 2131231149;
			
			public const int mtrl_ic_checkbox_unchecked = 2131231150;
			
			public const int mtrl_ic_error = 2131231151;
			
			public const int mtrl_ic_indeterminate = 2131231152;
			
			public const int mtrl_navigation_bar_item_background = 2131231153;
			
			public const int mtrl_popupmenu_background = 2131231154;
			
			public const int mtrl_popupmenu_background_overlay = 2131231155;
			
			public const int mtrl_switch_thumb = 2131231156;
			
			public const int mtrl_switch_thumb_checked = 2131231157;
			
			public const int mtrl_switch_thumb_checked_pressed = 2131231158;
			
			public const int mtrl_switch_thumb_checked_unchecked = 2131231159;
			
			public const int mtrl_switch_thumb_pressed = 2131231160;
			
			public const int mtrl_switch_thumb_pressed_checked = 2131231161;
			
			public const int mtrl_switch_thumb_pressed_unchecked = 2131231162;
			
			public const int mtrl_switch_thumb_unchecked = 2131231163;
			
			public const int mtrl_switch_thumb_unchecked_checked = 2131231164;
			
			public const int mtrl_switch_thumb_unchecked_pressed = 2131231165;
			
			public const int mtrl_switch_track = 2131231166;
			
			public const int mtrl_switch_track_decoration = 2131231167;
			
			public const int mtrl_tabs_default_indicator = 2131231168;
			
			public const int nav_pill = 2131231169;
			
			public const int nav_pill_unselected = 2131231170;
			
			public const int nba_matchup_sales = 2131231172;
			
			public const int nba_selector = 2131231173;
			
			public const int navigation_empty_icon = 2131231171;
			
			public const int new_onboarding1 = 2131231174;
			
			public const int nfl_matchup_sales = 2131231175;
			
			public const int nfl_selector = 2131231176;
			
			public const int no_sims = 2131231177;
			
			public const int normal_home_bet_background = 2131231178;
			
			public const int notification_action_background = 2131231179;
			
			public const int notification_bg = 2131231180;
			
			public const int notification_bg_low = 2131231181;
			
			public const int notification_bg_low_normal = 2131231182;
			
			public const int notification_bg_low_pressed = 2131231183;
			
			public const int notification_bg_normal = 2131231184;
			
			public const int notification_bg_normal_pressed = 2131231185;
			
			public const int notification_dismiss_button = 2131231186;
			
			public const int notification_icon_background = 2131231187;
			
			public const int notification_info = 2131231188;
			
			public const int notification_oversize_large_icon_bg = 2131231189;
			
			public const int notification_request_background = 2131231190;
			
			public const int notification_request_positive_button = 2131231191;
			
			public const int notification_template_icon_bg = 2131231192;
			
			public const int notification_template_icon_low_bg = 2131231193;
			
			public const int notification_tile_bg = 2131231194;
			
			public const int notify_panel_notification_icon_bg = 2131231195;
			
			public const int onboarding_free = 2131231196;
			
			public const int onboarding_green_button = 2131231197;
			
			public const int onboarding_paid = 2131231198;
			
			public const int onboarding_sales = 2131231199;
			
			public const int onboarding_search_bg = 2131231200;
			
			public const int onboarding_tab_1 = 2131231201;
			
			public const int onboarding_tab_2 = 2131231202;
			
			public const int onboarding_tab_3 = 2131231203;
			
			public const int onboarding_tab_background = 2131231204;
			
			public const int onboarding_tab_text_color = 2131231205;
			
			public const int orange_button_background = 2131231206;
			
			public const int parlay_bet_count_background = 2131231207;
			
			public const int parlay_buy_background = 2131231208;
			
			public const int parlay_expert_analysis_background = 2131231209;
			
			public const int parlay_game_tab_selected = 2131231210;
			
			public const int parlay_game_tab_selector = 2131231211;
			
			public const int parlay_game_tab_text = 2131231212;
			
			public const int parlay_game_tab_time_text = 2131231213;
			
			public const int parlay_game_tab_unselected = 2131231214;
			
			public const int parlay_iq_logo = 2131231215;
			
			public const int parlay_prop_background = 2131231216;
			
			public const int parlay_prop_background_selected = 2131231217;
			
			public const int parlay_prop_view_selector = 2131231218;
			
			public const int parlay_sort_label_selector = 2131231219;
			
			public const int parlay_sort_selected = 2131231220;
			
			public const int parlay_sort_selector = 2131231221;
			
			public const int parlay_sort_unselected = 2131231222;
			
			public const int pick_label_bg = 2131231223;
			
			public const int picks = 2131231224;
			
			public const int picks_tab_selector = 2131231225;
			
			public const int picks_upsell = 2131231226;
			
			public const int pill_tab_layout_background = 2131231227;
			
			public const int piq_sales_mlb = 2131231228;
			
			public const int piq_sales_nba = 2131231229;
			
			public const int piq_sales_nfl = 2131231230;
			
			public const int player_portrait_circle = 2131231231;
			
			public const int player_portrait_dark = 2131231232;
			
			public const int preference_list_divider_material = 2131231233;
			
			public const int premium_tab = 2131231234;
			
			public const int preview_buy_bg = 2131231235;
			
			public const int prop_odds_cell = 2131231241;
			
			public const int prop_progress_bg = 2131231242;
			
			public const int prop_progress_green = 2131231243;
			
			public const int prop_progress_light_green = 2131231244;
			
			public const int prop_progress_light_red = 2131231245;
			
			public const int prop_progress_red = 2131231246;
			
			public const int progress_view_corners = 2131231236;
			
			public const int promo_length_one_week = 2131231237;
			
			public const int promo_length_three_days = 2131231238;
			
			public const int promo_roadblock = 2131231239;
			
			public const int promo_roadblock_logo = 2131231240;
			
			public const int propcast_prop_progress_bg = 2131231247;
			
			public const int propcast_tab = 2131231248;
			
			public const int propcast_tab_selected = 2131231249;
			
			public const int propcast_tab_selector = 2131231250;
			
			public const int propcast_tab_unselected = 2131231251;
			
			public const int props_placeholder = 2131231252;
			
			public const int push_onboarding = 2131231253;
			
			public const int rectangle_rounded_corners = 2131231254;
			
			public const int rectangle_rounded_corners_green = 2131231255;
			
			public const int red_rounded_corner_rectangle = 2131231256;
			
			public const int right_end_zone = 2131231257;
			
			public const int rightarrow = 2131231258;
			
			public const int roadblock_background = 2131231259;
			
			public const int roadblock_elements = 2131231260;
			
			public const int roadblock_register_elements = 2131231261;
			
			public const int roadblock_trial = 2131231262;
			
			public const int rounded_corner_rectangle = 2131231263;
			
			public const int rounded_corners = 2131231264;
			
			public const int sales_page = 2131231265;
			
			public const int sao_sales = 2131231266;
			
			public const int save_icon = 2131231267;
			
			public const int saved_games_bubble = 2131231268;
			
			public const int saved_icon = 2131231269;
			
			public const int scores_tab = 2131231270;
			
			public const int search_icon = 2131231271;
			
			public const int secondary_logo = 2131231272;
			
			public const int share_button_background = 2131231273;
			
			public const int single_game_picks_roadblock = 2131231274;
			
			public const int small_roadblock = 2131231275;
			
			public const int small_roadblock_trial = 2131231276;
			
			public const int sort = 2131231277;
			
			public const int splash_logo = 2131231278;
			
			public const int splash_screen = 2131231279;
			
			public const int splits_tab = 2131231280;
			
			public const int sport_book_preference_item_bg = 2131231281;
			
			public const int sport_book_preference_item_selected_bg = 2131231282;
			
			public const int sport_button_text = 2131231283;
			
			public const int sport_selected = 2131231284;
			
			public const int sport_selector = 2131231285;
			
			public const int sport_unselected = 2131231286;
			
			public const int star_icon = 2131231287;
			
			public const int star_icon_blue = 2131231288;
			
			public const int star_icon_full = 2131231289;
			
			public const int star_icon_white_full = 2131231290;
			
			public const int swipe_card_bubble = 2131231291;
			
			public const int tab_background_pill_selected = 2131231292;
			
			public const int tab_background_pill_unselected = 2131231293;
			
			public const int tab_pill_layout_selector = 2131231294;
			
			public const int tabs_1 = 2131231295;
			
			public const int tabs_2 = 2131231296;
			
			public const int tabs_3 = 2131231297;
			
			public const int tabs_4 = 2131231298;
			
			public const int tabs_contest = 2131231299;
			
			public const int tabs_games = 2131231300;
			
			public const int tabs_leaderboards = 2131231301;
			
			public const int tabs_mybets = 2131231302;
			
			public const int team_book_preference_item_bg = 2131231303;
			
			public const int team_circle_bg = 2131231304;
			
			public const int team_colors_circle = 2131231305;
			
			public const int team_preference_item_bg = 2131231306;
			
			public const int team_primary_color_circle = 2131231307;
			
			public const int team_secondary_color_circle = 2131231308;
			
			public const int team_selected_bg = 2131231309;
			
			public const int team_selected_bg_1 = 2131231310;
			
			public const int test_level_drawable = 2131231311;
			
			public const int tooltip_frame_dark = 2131231312;
			
			public const int tooltip_frame_light = 2131231313;
			
			public const int top_futures_background = 2131231314;
			
			public const int top_game_odds_background = 2131231315;
			
			public const int top_game_total_background = 2131231316;
			
			public const int top_odds_background = 2131231317;
			
			public const int transparent_border = 2131231318;
			
			public const int trend_blur1 = 2131231319;
			
			public const int trend_blur2 = 2131231320;
			
			public const int trend_line_seperator = 2131231321;
			
			public const int trial_roadblock_background = 2131231322;
			
			public const int trial_roadblock_elements = 2131231323;
			
			public const int tv_no_picks_selector = 2131231324;
			
			public const int tv_sport_selector = 2131231325;
			
			public const int user_circle = 2131231326;
			
			public const int white_border = 2131231327;
			
			public const int white_rounded_corner_rectangle = 2131231328;
			
			public const int williamhill = 2131231329;
			
			public const int win_check = 2131231330;
			
			public const int yellow_rounded_corner_background = 2131231331;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Font {
			
			public const int poppins = 2131296256;
			
			static Font() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Font() {
			}
		}
	}
}
#pragma warning restore 1591
