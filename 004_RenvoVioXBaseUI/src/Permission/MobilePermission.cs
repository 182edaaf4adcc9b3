/*
 * Static front for the platform permission code. Init stores the implementation, and every other
 * call forwards to it, so calling any of them before Init throws a NullReferenceException.
 */
namespace RenvoVio.X.Base.UI.Permission
{
    public static class MobilePermission
    {
        static IMobilePermission implementation;

        public static void Init(IMobilePermission platformImplementation) =>
            implementation = platformImplementation;

        public static bool CheckPermissionCamera() =>
            implementation.CheckPermissionCamera();

        public static bool CheckPermissionAlbum() =>
            implementation.CheckPermissionAlbum();

        public static void OpenAppSettings() =>
            implementation.OpenAppSettings();
    }
}
