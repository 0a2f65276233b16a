#pragma warning disable 1591

namespace PricesCheck {
    
    
    public partial class Resource {
        
        public class Layout
        {
            // aapt resource value: 0x7f0b0000
            public const int abc_action_bar_title_item = 2131427328;
            
            // aapt resource value: 0x7f0b0001
            public const int abc_action_bar_up_container = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int abc_action_menu_item_layout = 2131427330;
            
            // aapt resource value: 0x7f0b0003
            public const int abc_action_menu_layout = 2131427331;
            
            // aapt resource value: 0x7f0b0004
            public const int abc_action_mode_bar = 2131427332;
            
            // aapt resource value: 0x7f0b0005
            public const int abc_action_mode_close_item_material = 2131427333;
            
            // aapt resource value: 0x7f0b0006
            public const int abc_activity_chooser_view = 2131427334;
            
            // aapt resource value: 0x7f0b0007
            public const int abc_activity_chooser_view_list_item = 2131427335;
            
            // aapt resource value: 0x7f0b0008
            public const int abc_alert_dialog_button_bar_material = 2131427336;
            
            // aapt resource value: 0x7f0b0009
            public const int abc_alert_dialog_material = 2131427337;
            
            // aapt resource value: 0x7f0b000a
            public const int abc_alert_dialog_title_material = 2131427338;
            
            // aapt resource value: 0x7f0b000b
            public const int abc_cascading_menu_item_layout = 2131427339;
            
            // aapt resource value: 0x7f0b000c
            public const int abc_dialog_title_material = 2131427340;
            
            // aapt resource value: 0x7f0b000d
            public const int abc_expanded_menu_layout = 2131427341;
            
            // aapt resource value: 0x7f0b000e
            public const int abc_list_menu_item_checkbox = 2131427342;
            
            // aapt resource value: 0x7f0b000f
            public const int abc_list_menu_item_icon = 2131427343;
            
            // aapt resource value: 0x7f0b0010
            public const int abc_list_menu_item_layout = 2131427344;
            
            // aapt resource value: 0x7f0b0011
            public const int abc_list_menu_item_radio = 2131427345;
            
            // aapt resource value: 0x7f0b0012
            public const int abc_popup_menu_header_item_layout = 2131427346;
            
            // aapt resource value: 0x7f0b0013
            public const int abc_popup_menu_item_layout = 2131427347;
            
            // aapt resource value: 0x7f0b0014
            public const int abc_screen_content_include = 2131427348;
            
            // aapt resource value: 0x7f0b0015
            public const int abc_screen_simple = 2131427349;
            
            // aapt resource value: 0x7f0b0016
            public const int abc_screen_simple_overlay_action_mode = 2131427350;
            
            // aapt resource value: 0x7f0b0017
            public const int abc_screen_toolbar = 2131427351;
            
            // aapt resource value: 0x7f0b0018
            public const int abc_search_dropdown_item_icons_2line = 2131427352;
            
            // aapt resource value: 0x7f0b0019
            public const int abc_search_view = 2131427353;
            
            // aapt resource value: 0x7f0b001a
            public const int abc_select_dialog_material = 2131427354;
            
            // aapt resource value: 0x7f0b001b
            public const int abc_tooltip = 2131427355;
            
            // aapt resource value: 0x7f0b001d
            public const int CustomEditText = 2131427357;
            
            // aapt resource value: 0x7f0b001e
            public const int CustomToast = 2131427358;
            
            // aapt resource value: 0x7f0b001c
            public const int custom_dialog = 2131427356;
            
            // aapt resource value: 0x7f0b001f
            public const int design_bottom_navigation_item = 2131427359;
            
            // aapt resource value: 0x7f0b0020
            public const int design_bottom_sheet_dialog = 2131427360;
            
            // aapt resource value: 0x7f0b0021
            public const int design_layout_snackbar = 2131427361;
            
            // aapt resource value: 0x7f0b0022
            public const int design_layout_snackbar_include = 2131427362;
            
            // aapt resource value: 0x7f0b0023
            public const int design_layout_tab_icon = 2131427363;
            
            // aapt resource value: 0x7f0b0024
            public const int design_layout_tab_text = 2131427364;
            
            // aapt resource value: 0x7f0b0025
            public const int design_menu_item_action_area = 2131427365;
            
            // aapt resource value: 0x7f0b0026
            public const int design_navigation_item = 2131427366;
            
            // aapt resource value: 0x7f0b0027
            public const int design_navigation_item_header = 2131427367;
            
            // aapt resource value: 0x7f0b0028
            public const int design_navigation_item_separator = 2131427368;
            
            // aapt resource value: 0x7f0b0029
            public const int design_navigation_item_subheader = 2131427369;
            
            // aapt resource value: 0x7f0b002a
            public const int design_navigation_menu = 2131427370;
            
            // aapt resource value: 0x7f0b002b
            public const int design_navigation_menu_item = 2131427371;
            
            // aapt resource value: 0x7f0b002c
            public const int design_text_input_password_icon = 2131427372;
            
            // aapt resource value: 0x7f0b002d
            public const int DocumentRecordDialog = 2131427373;
            
            // aapt resource value: 0x7f0b002e
            public const int EditPriceDocument = 2131427374;
            
            // aapt resource value: 0x7f0b002f
            public const int EditPsychologicalRecordDialog = 2131427375;
            
            // aapt resource value: 0x7f0b0030
            public const int EditRecDialog = 2131427376;
            
            // aapt resource value: 0x7f0b0031
            public const int EditReceptionGoods = 2131427377;
            
            // aapt resource value: 0x7f0b0032
            public const int EditReceptionGoodsDetailed = 2131427378;
            
            // aapt resource value: 0x7f0b0033
            public const int EditReceptionGoodsHeader = 2131427379;
            
            // aapt resource value: 0x7f0b0034
            public const int EditRevisionDocument = 2131427380;
            
            // aapt resource value: 0x7f0b0035
            public const int EditRevisionRecordDialog = 2131427381;
            
            // aapt resource value: 0x7f0b0036
            public const int expand_button = 2131427382;
            
            // aapt resource value: 0x7f0b0037
            public const int HostPreferenseDialog = 2131427383;
            
            // aapt resource value: 0x7f0b0038
            public const int image_frame = 2131427384;
            
            // aapt resource value: 0x7f0b0039
            public const int layout_psychological_documens = 2131427385;
            
            // aapt resource value: 0x7f0b003a
            public const int ListViewItem = 2131427386;
            
            // aapt resource value: 0x7f0b003b
            public const int ListViewItemRecs = 2131427387;
            
            // aapt resource value: 0x7f0b003c
            public const int ListViewItemWithDelete = 2131427388;
            
            // aapt resource value: 0x7f0b003d
            public const int loading = 2131427389;
            
            // aapt resource value: 0x7f0b003e
            public const int loadingimage = 2131427390;
            
            // aapt resource value: 0x7f0b003f
            public const int loadingprogress = 2131427391;
            
            // aapt resource value: 0x7f0b0040
            public const int LoginLayout = 2131427392;
            
            // aapt resource value: 0x7f0b0041
            public const int Main = 2131427393;
            
            // aapt resource value: 0x7f0b0042
            public const int mtrl_layout_snackbar = 2131427394;
            
            // aapt resource value: 0x7f0b0043
            public const int mtrl_layout_snackbar_include = 2131427395;
            
            // aapt resource value: 0x7f0b0044
            public const int nav_header = 2131427396;
            
            // aapt resource value: 0x7f0b0045
            public const int NomenSearchDialog = 2131427397;
            
            // aapt resource value: 0x7f0b0046
            public const int notification_action = 2131427398;
            
            // aapt resource value: 0x7f0b0047
            public const int notification_action_tombstone = 2131427399;
            
            // aapt resource value: 0x7f0b0048
            public const int notification_media_action = 2131427400;
            
            // aapt resource value: 0x7f0b0049
            public const int notification_media_cancel_action = 2131427401;
            
            // aapt resource value: 0x7f0b004a
            public const int notification_template_big_media = 2131427402;
            
            // aapt resource value: 0x7f0b004b
            public const int notification_template_big_media_custom = 2131427403;
            
            // aapt resource value: 0x7f0b004c
            public const int notification_template_big_media_narrow = 2131427404;
            
            // aapt resource value: 0x7f0b004d
            public const int notification_template_big_media_narrow_custom = 2131427405;
            
            // aapt resource value: 0x7f0b004e
            public const int notification_template_custom_big = 2131427406;
            
            // aapt resource value: 0x7f0b004f
            public const int notification_template_icon_group = 2131427407;
            
            // aapt resource value: 0x7f0b0050
            public const int notification_template_lines_media = 2131427408;
            
            // aapt resource value: 0x7f0b0051
            public const int notification_template_media = 2131427409;
            
            // aapt resource value: 0x7f0b0052
            public const int notification_template_media_custom = 2131427410;
            
            // aapt resource value: 0x7f0b0053
            public const int notification_template_part_chronometer = 2131427411;
            
            // aapt resource value: 0x7f0b0054
            public const int notification_template_part_time = 2131427412;
            
            // aapt resource value: 0x7f0b0055
            public const int PortPreferenseDialog = 2131427413;
            
            // aapt resource value: 0x7f0b0056
            public const int PrecheckEditLayout = 2131427414;
            
            // aapt resource value: 0x7f0b0057
            public const int PrecheckEditRecordLayout = 2131427415;
            
            // aapt resource value: 0x7f0b0058
            public const int PrecheckQRDialogLayout = 2131427416;
            
            // aapt resource value: 0x7f0b0059
            public const int PrecheckQRTypePopupLayout = 2131427417;
            
            // aapt resource value: 0x7f0b005a
            public const int PrecheckRecordRecord = 2131427418;
            
            // aapt resource value: 0x7f0b005b
            public const int preference = 2131427419;
            
            // aapt resource value: 0x7f0b005c
            public const int preference_category = 2131427420;
            
            // aapt resource value: 0x7f0b005d
            public const int preference_category_material = 2131427421;
            
            // aapt resource value: 0x7f0b005e
            public const int preference_dialog_edittext = 2131427422;
            
            // aapt resource value: 0x7f0b005f
            public const int preference_dropdown = 2131427423;
            
            // aapt resource value: 0x7f0b0060
            public const int preference_dropdown_material = 2131427424;
            
            // aapt resource value: 0x7f0b0061
            public const int preference_information = 2131427425;
            
            // aapt resource value: 0x7f0b0062
            public const int preference_information_material = 2131427426;
            
            // aapt resource value: 0x7f0b0063
            public const int preference_list_fragment = 2131427427;
            
            // aapt resource value: 0x7f0b0064
            public const int preference_material = 2131427428;
            
            // aapt resource value: 0x7f0b0065
            public const int preference_recyclerview = 2131427429;
            
            // aapt resource value: 0x7f0b0066
            public const int preference_widget_checkbox = 2131427430;
            
            // aapt resource value: 0x7f0b0067
            public const int preference_widget_seekbar = 2131427431;
            
            // aapt resource value: 0x7f0b0068
            public const int preference_widget_seekbar_material = 2131427432;
            
            // aapt resource value: 0x7f0b0069
            public const int preference_widget_switch = 2131427433;
            
            // aapt resource value: 0x7f0b006a
            public const int preference_widget_switch_compat = 2131427434;
            
            // aapt resource value: 0x7f0b006b
            public const int PriceReviewDocumensLayout = 2131427435;
            
            // aapt resource value: 0x7f0b006c
            public const int PsychologicalDetailed = 2131427436;
            
            // aapt resource value: 0x7f0b006d
            public const int PsychologicalDocumentRecord = 2131427437;
            
            // aapt resource value: 0x7f0b006e
            public const int PsychologicalHeader = 2131427438;
            
            // aapt resource value: 0x7f0b006f
            public const int PsychologicalSwipeLayout = 2131427439;
            
            // aapt resource value: 0x7f0b0070
            public const int ReceptionGoodsLayout = 2131427440;
            
            // aapt resource value: 0x7f0b0071
            public const int ReceptionGoodsRecord = 2131427441;
            
            // aapt resource value: 0x7f0b0072
            public const int RevisionsDocumensLayout = 2131427442;
            
            // aapt resource value: 0x7f0b0073
            public const int select_dialog_item_material = 2131427443;
            
            // aapt resource value: 0x7f0b0074
            public const int select_dialog_multichoice_material = 2131427444;
            
            // aapt resource value: 0x7f0b0075
            public const int select_dialog_singlechoice_material = 2131427445;
            
            // aapt resource value: 0x7f0b0076
            public const int settingsfragment = 2131427446;
            
            // aapt resource value: 0x7f0b0077
            public const int settingslayout = 2131427447;
            
            // aapt resource value: 0x7f0b0078
            public const int SpinnerItem = 2131427448;
            
            // aapt resource value: 0x7f0b0079
            public const int support_simple_spinner_dropdown_item = 2131427449;
            
            // aapt resource value: 0x7f0b007a
            public const int toolbar = 2131427450;
            
            // aapt resource value: 0x7f0b007b
            public const int Tutorial_Main = 2131427451;
            
            // aapt resource value: 0x7f0b007c
            public const int Tutorial_PriceDocuments = 2131427452;
            
            // aapt resource value: 0x7f0b007d
            public const int Tutorial_PriceRecord = 2131427453;
            
            // aapt resource value: 0x7f0b007e
            public const int Tutorial_Settings = 2131427454;
            
            // aapt resource value: 0x7f0b007f
            public const int zxingscanneractivitylayout = 2131427455;
            
            // aapt resource value: 0x7f0b0080
            public const int zxingscannerfragmentlayout = 2131427456;
            
            // aapt resource value: 0x7f0b0081
            public const int activity_main = 2131427457;
            
            // aapt resource value: 0x7f0b0082
            public const int alert_nomen_count = 2131427458;
            
            // aapt resource value: 0x7f0b0083
            public const int alert_nomen_search = 2131427459;
            
            // aapt resource value: 0x7f0b0084
            public const int ASettings = 2131427460;
            
            // aapt resource value: 0x7f0b0085
            public const int custom_toast_view = 2131427461;
            
            // aapt resource value: 0x7f0b0086
            public const int dialog_add_quantity = 2131427462;
            
            // aapt resource value: 0x7f0b0087
            public const int dialogSearchNomen = 2131427463;
            
            // aapt resource value: 0x7f0b0088
            public const int DocumentPageLayout = 2131427464;
            
            // aapt resource value: 0x7f0b0089
            public const int edit_price_document = 2131427465;
            
            // aapt resource value: 0x7f0b008a
            public const int fr_detailed_documents = 2131427466;
            
            // aapt resource value: 0x7f0b008b
            public const int list_price_documents = 2131427467;
            
            // aapt resource value: 0x7f0b008c
            public const int list_price_documents_recs = 2131427468;
            
            // aapt resource value: 0x7f0b008d
            public const int lvt_precheck_item = 2131427469;
            
            // aapt resource value: 0x7f0b008e
            public const int orderTypePopup = 2131427470;
            
            // aapt resource value: 0x7f0b008f
            public const int Precheck = 2131427471;
            
            // aapt resource value: 0x7f0b0090
            public const int PrecheckRecord = 2131427472;
            
            // aapt resource value: 0x7f0b0091
            public const int PrecheckRecordInput = 2131427473;
            
            // aapt resource value: 0x7f0b0092
            public const int prechecks_activity = 2131427474;
            
            // aapt resource value: 0x7f0b0093
            public const int price_documents_activity = 2131427475;
            
            // aapt resource value: 0x7f0b0094
            public const int priceChekingCell = 2131427476;
            
            // aapt resource value: 0x7f0b0095
            public const int PriceListRecordDialog = 2131427477;
            
            // aapt resource value: 0x7f0b0096
            public const int ProductSearch = 2131427478;
            
            // aapt resource value: 0x7f0b0097
            public const int PsychologicalDetailedLayout = 2131427479;
            
            // aapt resource value: 0x7f0b0098
            public const int PsychologicalDocumens = 2131427480;
            
            // aapt resource value: 0x7f0b0099
            public const int PsychologicalDocumentRow = 2131427481;
            
            // aapt resource value: 0x7f0b009a
            public const int PsychologicalHeaderFragmnetLayout = 2131427482;
            
            // aapt resource value: 0x7f0b009b
            public const int PsychologicalRecordRow = 2131427483;
            
            // aapt resource value: 0x7f0b009c
            public const int ReceptionGoods = 2131427484;
            
            // aapt resource value: 0x7f0b009d
            public const int ReceptionGoodsListItem = 2131427485;
            
            // aapt resource value: 0x7f0b009e
            public const int ReceptionGoodsRecordsItem = 2131427486;
            
            // aapt resource value: 0x7f0b009f
            public const int RevisionDocumens = 2131427487;
            
            // aapt resource value: 0x7f0b00a0
            public const int revisionPlaceCell = 2131427488;
            
            // aapt resource value: 0x7f0b00a1
            public const int revisionRecordCell = 2131427489;
            
            // aapt resource value: 0x7f0b00a2
            public const int revisionRecordDialog = 2131427490;
            
            // aapt resource value: 0x7f0b00a3
            public const int revisionRecordLayout = 2131427491;
            
            // aapt resource value: 0x7f0b00a4
            public const int setting_port = 2131427492;
            
            // aapt resource value: 0x7f0b00a5
            public const int settings_host = 2131427493;
            
            // aapt resource value: 0x7f0b00a6
            public const int teste = 2131427494;
            
            // aapt resource value: 0x7f0b00a7
            public const int toast = 2131427495;
            
            // aapt resource value: 0x7f0b00a8
            public const int viewQRPopup = 2131427496;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public class Menu
        {
            // aapt resource value: 0x7f0c0000
            public const int ActionDocumenRecsMenu = 2131492864;
            
            // aapt resource value: 0x7f0c0001
            public const int ActionDocumensMenu = 2131492865;
            
            // aapt resource value: 0x7f0c0002
            public const int ActionRevisionsMenu = 2131492866;
            
            // aapt resource value: 0x7f0c0003
            public const int HelpMenu = 2131492867;
            
            // aapt resource value: 0x7f0c0004
            public const int menu_psychological_documents = 2131492868;
            
            // aapt resource value: 0x7f0c0005
            public const int nav_menu = 2131492869;
            
            // aapt resource value: 0x7f0c0006
            public const int PaydeskHelperContextMenu = 2131492870;
            
            // aapt resource value: 0x7f0c0007
            public const int PaydeskHelperMenu = 2131492871;
            
            // aapt resource value: 0x7f0c0008
            public const int action_menu = 2131492872;
            
            // aapt resource value: 0x7f0c0009
            public const int action_menu_prechecks = 2131492873;
            
            // aapt resource value: 0x7f0c000a
            public const int context_menu_edit = 2131492874;
            
            // aapt resource value: 0x7f0c000b
            public const int CPO_documents_menu = 2131492875;
            
            // aapt resource value: 0x7f0c000c
            public const int CRUDmenu = 2131492876;
            
            // aapt resource value: 0x7f0c000d
            public const int defaultmenu = 2131492877;
            
            // aapt resource value: 0x7f0c000e
            public const int DocumentPriceCollecting = 2131492878;
            
            // aapt resource value: 0x7f0c000f
            public const int Docutents_recs_menu = 2131492879;
            
            // aapt resource value: 0x7f0c0010
            public const int Help = 2131492880;
            
            // aapt resource value: 0x7f0c0011
            public const int main_menu = 2131492881;
            
            // aapt resource value: 0x7f0c0012
            public const int main_menu_prechecks_document = 2131492882;
            
            // aapt resource value: 0x7f0c0013
            public const int main_menu_price_documents = 2131492883;
            
            // aapt resource value: 0x7f0c0014
            public const int menu_with_help = 2131492884;
            
            // aapt resource value: 0x7f0c0015
            public const int precheck_action_menu = 2131492885;
            
            // aapt resource value: 0x7f0c0016
            public const int pricechecking_menu = 2131492886;
            
            // aapt resource value: 0x7f0c0017
            public const int RecyclerViewEvents = 2131492887;
            
            // aapt resource value: 0x7f0c0018
            public const int RevisionActionMenu = 2131492888;
            
            // aapt resource value: 0x7f0c0019
            public const int RevisionDocumentsAcivity = 2131492889;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public class String
        {
            // aapt resource value: 0x7f0d0000
            public const int abc_action_bar_home_description = 2131558400;
            
            // aapt resource value: 0x7f0d0001
            public const int abc_action_bar_up_description = 2131558401;
            
            // aapt resource value: 0x7f0d0002
            public const int abc_action_menu_overflow_description = 2131558402;
            
            // aapt resource value: 0x7f0d0003
            public const int abc_action_mode_done = 2131558403;
            
            // aapt resource value: 0x7f0d0004
            public const int abc_activity_chooser_view_see_all = 2131558404;
            
            // aapt resource value: 0x7f0d0005
            public const int abc_activitychooserview_choose_application = 2131558405;
            
            // aapt resource value: 0x7f0d0006
            public const int abc_capital_off = 2131558406;
            
            // aapt resource value: 0x7f0d0007
            public const int abc_capital_on = 2131558407;
            
            // aapt resource value: 0x7f0d0008
            public const int abc_menu_alt_shortcut_label = 2131558408;
            
            // aapt resource value: 0x7f0d0009
            public const int abc_menu_ctrl_shortcut_label = 2131558409;
            
            // aapt resource value: 0x7f0d000a
            public const int abc_menu_delete_shortcut_label = 2131558410;
            
            // aapt resource value: 0x7f0d000b
            public const int abc_menu_enter_shortcut_label = 2131558411;
            
            // aapt resource value: 0x7f0d000c
            public const int abc_menu_function_shortcut_label = 2131558412;
            
            // aapt resource value: 0x7f0d000d
            public const int abc_menu_meta_shortcut_label = 2131558413;
            
            // aapt resource value: 0x7f0d000e
            public const int abc_menu_shift_shortcut_label = 2131558414;
            
            // aapt resource value: 0x7f0d000f
            public const int abc_menu_space_shortcut_label = 2131558415;
            
            // aapt resource value: 0x7f0d0010
            public const int abc_menu_sym_shortcut_label = 2131558416;
            
            // aapt resource value: 0x7f0d0011
            public const int abc_prepend_shortcut_label = 2131558417;
            
            // aapt resource value: 0x7f0d0012
            public const int abc_search_hint = 2131558418;
            
            // aapt resource value: 0x7f0d0013
            public const int abc_searchview_description_clear = 2131558419;
            
            // aapt resource value: 0x7f0d0014
            public const int abc_searchview_description_query = 2131558420;
            
            // aapt resource value: 0x7f0d0015
            public const int abc_searchview_description_search = 2131558421;
            
            // aapt resource value: 0x7f0d0016
            public const int abc_searchview_description_submit = 2131558422;
            
            // aapt resource value: 0x7f0d0017
            public const int abc_searchview_description_voice = 2131558423;
            
            // aapt resource value: 0x7f0d0018
            public const int abc_shareactionprovider_share_with = 2131558424;
            
            // aapt resource value: 0x7f0d0019
            public const int abc_shareactionprovider_share_with_application = 2131558425;
            
            // aapt resource value: 0x7f0d001a
            public const int abc_toolbar_collapse_description = 2131558426;
            
            // aapt resource value: 0x7f0d001b
            public const int app_name = 2131558427;
            
            // aapt resource value: 0x7f0d001c
            public const int appbar_scrolling_view_behavior = 2131558428;
            
            // aapt resource value: 0x7f0d001d
            public const int bottom_sheet_behavior = 2131558429;
            
            // aapt resource value: 0x7f0d001e
            public const int cancel = 2131558430;
            
            // aapt resource value: 0x7f0d001f
            public const int character_counter_content_description = 2131558431;
            
            // aapt resource value: 0x7f0d0020
            public const int character_counter_pattern = 2131558432;
            
            // aapt resource value: 0x7f0d0021
            public const int copy = 2131558433;
            
            // aapt resource value: 0x7f0d0022
            public const int drawer_close = 2131558434;
            
            // aapt resource value: 0x7f0d0023
            public const int drawer_open = 2131558435;
            
            // aapt resource value: 0x7f0d0024
            public const int expand_button_title = 2131558436;
            
            // aapt resource value: 0x7f0d0025
            public const int fab_transformation_scrim_behavior = 2131558437;
            
            // aapt resource value: 0x7f0d0026
            public const int fab_transformation_sheet_behavior = 2131558438;
            
            // aapt resource value: 0x7f0d0027
            public const int hide_bottom_view_on_scroll_behavior = 2131558439;
            
            // aapt resource value: 0x7f0d0028
            public const int library_name = 2131558440;
            
            // aapt resource value: 0x7f0d0029
            public const int mtrl_chip_close_icon_content_description = 2131558441;
            
            // aapt resource value: 0x7f0d002a
            public const int not_set = 2131558442;
            
            // aapt resource value: 0x7f0d002b
            public const int password_toggle_content_description = 2131558443;
            
            // aapt resource value: 0x7f0d002c
            public const int path_password_eye = 2131558444;
            
            // aapt resource value: 0x7f0d002d
            public const int path_password_eye_mask_strike_through = 2131558445;
            
            // aapt resource value: 0x7f0d002e
            public const int path_password_eye_mask_visible = 2131558446;
            
            // aapt resource value: 0x7f0d002f
            public const int path_password_strike_through = 2131558447;
            
            // aapt resource value: 0x7f0d0030
            public const int preference_copied = 2131558448;
            
            // aapt resource value: 0x7f0d0031
            public const int save = 2131558449;
            
            // aapt resource value: 0x7f0d0032
            public const int search_menu_title = 2131558450;
            
            // aapt resource value: 0x7f0d0033
            public const int status_bar_notification_info_overflow = 2131558451;
            
            // aapt resource value: 0x7f0d0034
            public const int summary_collapsed_preference_list = 2131558452;
            
            // aapt resource value: 0x7f0d0035
            public const int v7_preference_off = 2131558453;
            
            // aapt resource value: 0x7f0d0036
            public const int v7_preference_on = 2131558454;
            
            // aapt resource value: 0x7f0d0037
            public const int menu_close = 2131558455;
            
            // aapt resource value: 0x7f0d0038
            public const int menu_open = 2131558456;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
