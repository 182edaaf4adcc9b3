// Stand-in for the Xam.Plugin.Media package (Plugin.Media), which no registry here serves: the
// device's camera and photo gallery. The host plays the user: it sets CrossMedia.PhotoPath to an
// image file (the HostApp's `photo PATH` command), and taking or picking a photo then returns that
// file; with no path set, the user cancelled and the result is null. Only the members that parts
// 008-010 call; the options they pass are accepted and not applied (the file is returned as is).
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly IMedia current = new HostMedia();

        public static IMedia Current => current;

        // The image file that the next photo taken or picked returns; null or empty = cancelled.
        public static string PhotoPath { get; set; }
    }

    class HostMedia : IMedia
    {
        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Photo());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Photo());

        static MediaFile Photo()
        {
            string path = CrossMedia.PhotoPath;
            if (string.IsNullOrEmpty(path))
                return null;
            if (!File.Exists(path))
                throw new FileNotFoundException("The photo the host set does not exist.", path);
            return new MediaFile(Path.GetFullPath(path));
        }
    }
}
