#pragma warning disable 1591

namespace FieldSheet.Droid {
	
	
	public partial class Resource {
		
		public partial class Drawable {
			
			// aapt resource value: 0x7F020000
			public const int ic_add = 2130837504;
			
			// aapt resource value: 0x7F020001
			public const int ic_directions_run = 2130837505;
			
			// aapt resource value: 0x7F020002
			public const int ic_gps_fixed = 2130837506;
			
			// aapt resource value: 0x7F020003
			public const int ic_layers = 2130837507;
			
			// aapt resource value: 0x7F020004
			public const int ic_menu = 2130837508;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7F030000
			public const int FabLayout = 2130903040;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
