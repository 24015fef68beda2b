#pragma warning disable 1591

namespace VelriDor.Android {
    
    
    public partial class Resource {
        
        
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        public partial class Transition {
            
            // aapt resource value: 0x7f180000
            public const int lb_browse_enter_transition = 2132279296;
            
            // aapt resource value: 0x7f180001
            public const int lb_browse_entrance_transition = 2132279297;
            
            // aapt resource value: 0x7f180002
            public const int lb_browse_headers_in = 2132279298;
            
            // aapt resource value: 0x7f180003
            public const int lb_browse_headers_out = 2132279299;
            
            // aapt resource value: 0x7f180004
            public const int lb_browse_return_transition = 2132279300;
            
            // aapt resource value: 0x7f180005
            public const int lb_details_enter_transition = 2132279301;
            
            // aapt resource value: 0x7f180006
            public const int lb_details_return_transition = 2132279302;
            
            // aapt resource value: 0x7f180007
            public const int lb_enter_transition = 2132279303;
            
            // aapt resource value: 0x7f180008
            public const int lb_guidedstep_activity_enter = 2132279304;
            
            // aapt resource value: 0x7f180009
            public const int lb_guidedstep_activity_enter_bottom = 2132279305;
            
            // aapt resource value: 0x7f18000a
            public const int lb_return_transition = 2132279306;
            
            // aapt resource value: 0x7f18000b
            public const int lb_shared_element_enter_transition = 2132279307;
            
            // aapt resource value: 0x7f18000c
            public const int lb_shared_element_return_transition = 2132279308;
            
            // aapt resource value: 0x7f18000d
            public const int lb_title_in = 2132279309;
            
            // aapt resource value: 0x7f18000e
            public const int lb_title_out = 2132279310;
            
            // aapt resource value: 0x7f18000f
            public const int lb_vertical_grid_enter_transition = 2132279311;
            
            // aapt resource value: 0x7f180010
            public const int lb_vertical_grid_entrance_transition = 2132279312;
            
            // aapt resource value: 0x7f180011
            public const int lb_vertical_grid_return_transition = 2132279313;
            
            static Transition() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Transition() {
            }
        }
        
        public partial class Xml {
            
            // aapt resource value: 0x7f190000
            public const int appsflyer_backup_rules = 2132344832;
            
            // aapt resource value: 0x7f190001
            public const int image_share_filepaths = 2132344833;
            
            // aapt resource value: 0x7f190002
            public const int microsoft_maui_essentials_fileprovider_file_paths = 2132344834;
            
            // aapt resource value: 0x7f190003
            public const int provider_paths = 2132344835;
            
            // aapt resource value: 0x7f190004
            public const int remote_config_defaults = 2132344836;
            
            // aapt resource value: 0x7f190005
            public const int xamarin_essentials_fileprovider_file_paths = 2132344837;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
