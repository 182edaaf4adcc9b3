using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// A Label with a fixed line count. Lines -1 keeps the default layout; the platform renderer
    /// applies any other value.
    /// </summary>
    public class MultiLineLabel : Label
    {
        public int Lines { get; set; } = -1;

        public MultiLineLabel()
        {
        }
    }
}
