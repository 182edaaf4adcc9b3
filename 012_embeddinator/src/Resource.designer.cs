#pragma warning disable 1591

namespace __embeddinator__ {
	
	
	/// <summary>Aapt-generated class</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		public Resource() {
		}
		
		private static int ReadFieldInt(global::System.IntPtr R, string fieldName) {
			global::System.IntPtr __fieldID = global::Android.Runtime.JNIEnv.GetStaticFieldID (R, fieldName, "I");
			return global::Android.Runtime.JNIEnv.GetStaticIntField (R, __fieldID);
		}
		
		private static int[] ReadFieldArray(global::System.IntPtr R, string fieldName) {
			global::System.IntPtr __fieldID = global::Android.Runtime.JNIEnv.GetStaticFieldID (R, fieldName, "[I");
			global::System.IntPtr __intPtr = global::Android.Runtime.JNIEnv.GetStaticObjectField (R, __fieldID);
			return global::Android.Runtime.JNIEnv.GetArray<int> (__intPtr);
		}
		
		public static void UpdateIdValues() {
			global::System.IntPtr R_drawable = global::Android.Runtime.JNIEnv.FindClass ("renvovio_x_main_droid.R$drawable");
			global::System.IntPtr R_id = global::Android.Runtime.JNIEnv.FindClass ("renvovio_x_main_droid.R$id");
			global::RenvoVio.X.Main.Droid.Resource.Id.frameLayout1 = ReadFieldInt (R_id, "frameLayout1");
			global::RenvoVio.X.Main.Droid.Resource.Id.switchCameraButton = ReadFieldInt (R_id, "switchCameraButton");
			global::RenvoVio.X.Main.Droid.Resource.Id.takePhotoButton = ReadFieldInt (R_id, "takePhotoButton");
			global::RenvoVio.X.Main.Droid.Resource.Id.textureView = ReadFieldInt (R_id, "textureView");
			global::RenvoVio.X.Main.Droid.Resource.Id.toggleFlashButton = ReadFieldInt (R_id, "toggleFlashButton");
			global::System.IntPtr R_layout = global::Android.Runtime.JNIEnv.FindClass ("renvovio_x_main_droid.R$layout");
			global::RenvoVio.X.Main.Droid.Resource.Layout.CameraLayout = ReadFieldInt (R_layout, "cameralayout");
			global::RenvoVio.X.Main.Droid.Resource.Layout.Main = ReadFieldInt (R_layout, "main");
			global::System.IntPtr R_mipmap = global::Android.Runtime.JNIEnv.FindClass ("renvovio_x_main_droid.R$mipmap");
			global::System.IntPtr R_string = global::Android.Runtime.JNIEnv.FindClass ("renvovio_x_main_droid.R$string");
			global::RenvoVio.X.Main.Droid.Resource.String.app_name = ReadFieldInt (R_string, "app_name");
			global::RenvoVio.X.Main.Droid.Resource.String.hello = ReadFieldInt (R_string, "hello");
		}
	}
}
#pragma warning restore 1591
