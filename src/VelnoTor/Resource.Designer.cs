#pragma warning disable 1591

namespace VelnoTor {
	
	
	/// <summary>
	///  Resource community class
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}

		public partial class Drawable {

			// aapt resource value: 0x7f020000
			public const int back_ico = 2130837504;

			// aapt resource value: 0x7f020001
			public const int Icon = 2130837505;

			// aapt resource value: 0x7f020002
			public const int open_ico = 2130837506;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f030000
			public const int ImageZoom_OpenImage_IB = 2131034112;
			
			// aapt resource value: 0x7f030002
			public const int NIZA_Back_IB = 2131034114;
			
			// aapt resource value: 0x7f030001
			public const int NIZA_Zoom_NIZF = 2131034113;
			
			// aapt resource value: 0x7f030003
			public const int NIZF_Container_RL = 2131034115;
			
			// aapt resource value: 0x7f030004
			public const int NIZF_Horizontal_SV = 2131034116;
			
			// aapt resource value: 0x7f030006
			public const int NIZF_Image_IV = 2131034118;
			
			// aapt resource value: 0x7f030005
			public const int NIZF_Vertical_SV = 2131034117;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f040000
			public const int Main = 2130903040;
			
			// aapt resource value: 0x7f040001
			public const int aldevan_image_zoom_activity = 2130903041;
			
			// aapt resource value: 0x7f040002
			public const int aldevan_image_zoom_fragment = 2130903042;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f050000
			public const int app_name = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
