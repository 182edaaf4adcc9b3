using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Base.Resource
{
    [ContentProperty("ImageResourceSource")]
    [Preserve(AllMembers = true)]
    public class ImageResources
    {
        private const string ImageResourcePath = "RenvoVio.X.Base.Resource.Images";

        /// <summary>
        /// Same naming rule as the markup extensions, for use from code: "icons.a.png" maps to
        /// "RenvoVio.X.Base.Resource.Images.icons.a.png".
        /// </summary>
        public static ImageSource ImageResourceSource(string Source)
        {
            return ImageSource.FromResource(ImageResourcePath + "." + Source, typeof(ImageResources).GetTypeInfo().Assembly);
        }
    }
}
