#pragma warning disable 1591

namespace Ixrolia.Xamarin.Android {
	
	
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7F020000
			public static int textviewborder = 2130837504;
			
			// aapt resource value: 0x7F020001
			public static int textviewborder_disabled = 2130837505;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
