// Stand-in for Android.OS.Bundle and IParcelable of Mono.Android: a saved-state bundle (always empty here).
namespace Android.OS
{
    public interface IParcelable
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }
}
