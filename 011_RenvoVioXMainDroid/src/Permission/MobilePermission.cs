/*
 * Android side of the shared permission check. Init registers an instance with the base UI
 * MobilePermission holder, through which shared code asks whether album or camera access is
 * granted. It can also send the user to this app's system settings page. The checks only read the
 * current grant state through the application context; nothing here asks the user for a
 * permission.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Permission;

namespace RenvoVio.X.Main.Droid.Permission
{
    public class MobilePermission : IMobilePermission
    {
        public MobilePermission()
        {
        }

        public static void Init()
        {
            // The fully qualified name reaches the base library's holder class, which shares this
            // class's name.
            RenvoVio.X.Base.UI.Permission.MobilePermission.Init(new MobilePermission());
        }

        #region 모바일 접근 권한

        /// <summary>
        /// 앨범 접근 권한 체크
        /// </summary>
        /// <returns></returns>
        public bool CheckPermissionAlbum()
        {
            var OK = true;

            if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted
                && ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                OK = false;

            return OK;
        }

        /// <summary>
        /// 카메라 접근 권한 체크
        /// </summary>
        /// <returns></returns>
        public bool CheckPermissionCamera()
        {
            var OK = true;

            // Any state other than Granted counts as missing, so the method returns false.
            if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                OK = false;

            return OK;
        }
        /// <summary>
        /// 접근 권한 거부시 App 설정 열기
        /// </summary>
        public void OpenAppSettings()
        {
            Intent intent = new Intent();
            intent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
            // The intent is started from the application context rather than an activity, which
            // Android allows only with the NewTask flag.
            intent.AddFlags(ActivityFlags.NewTask);
            var packageName = Android.App.Application.Context.PackageName;
            // Builds a package URI from this app's package name, so the settings screen opens this
            // app's detail page.
            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", packageName, null);
            intent.SetData(uri);
            Android.App.Application.Context.StartActivity(intent);

        }
        #endregion
    }
}
