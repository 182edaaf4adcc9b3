#pragma warning disable 1591
// The resource ids of this library (Resources/layout/Main and CameraLayout, their view ids, and
// the strings), in the shape the Android build generates for a library: static int fields that
// the embedding host's Resource.UpdateIdValues overwrites with the app's final ids.

namespace RenvoVio.X.Main.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Id
		{
			public static int frameLayout1 = 2131165184;
			public static int switchCameraButton = 2131165185;
			public static int takePhotoButton = 2131165186;
			public static int textureView = 2131165187;
			public static int toggleFlashButton = 2131165188;
		}

		public partial class Layout
		{
			public static int CameraLayout = 2131296256;
			public static int Main = 2131296257;
		}

		public partial class String
		{
			public static int app_name = 2131361792;
			public static int hello = 2131361793;
		}
	}
}
#pragma warning restore 1591
