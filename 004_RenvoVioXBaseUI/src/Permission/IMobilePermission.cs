/*
 * Platform hooks to check camera and album permission and to open the app settings.
 */
namespace RenvoVio.X.Base.UI.Permission
{
    public interface IMobilePermission
    {
        bool CheckPermissionCamera();
        bool CheckPermissionAlbum();
        void OpenAppSettings();
    }
}
