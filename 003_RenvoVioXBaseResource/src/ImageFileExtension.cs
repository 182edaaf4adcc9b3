/*
 * XAML markup extensions that turn a Source file name into an ImageSource for an image embedded in
 * this library's assembly. The two classes behave the same way: each puts the fixed images
 * namespace in front of the name and loads the image through ImageSource.FromResource. Source is
 * the content property, so it can be given as the extension's bare argument.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Base.Resource
{
    [ContentProperty("Source")]
    [Preserve(AllMembers = true)]
    public class ImageFileExtension : IMarkupExtension
    {
        private const string ImageResourcePath = "RenvoVio.X.Base.Resource.Images";

        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Source returns null, so no image is assigned and no resource name is built.
            if (Source == null) return null;
            // Source "logo.png" loads embedded resource "RenvoVio.X.Base.Resource.Images.logo.png"
            // from this library's assembly, not the caller's.
            ImageSource imageSource = ImageSource.FromResource(ImageResourcePath + "." + Source, typeof(ImageFileExtension).GetTypeInfo().Assembly);
            return imageSource;
        }
    }

    [ContentProperty("Source")]
    [Preserve(AllMembers = true)]
    public class ImageResourceExtension : IMarkupExtension
    {
        private const string ImageResourcePath = "RenvoVio.X.Base.Resource.Images";

        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null) return null;
            ImageSource imageSource = ImageSource.FromResource(ImageResourcePath + "." + Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
            return imageSource;
        }
    }
}
