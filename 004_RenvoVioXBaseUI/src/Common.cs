namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// Names of the folder structures that AppInfoFactory reports: a byte[] image, an ImageSource
    /// image and a StreamImageSource image.
    /// </summary>
    public static class Common
    {
        public static string GetText_DefaultImageFile()
        {
            return "DefaultImageFile";
        }

        public static string GetText_OriginalImageFile()
        {
            return "OriginalImageFile";
        }

        public static string GetText_DefaultImageFileLine()
        {
            return "DefaultImageFileLine";
        }
    }
}
