/*
 * Entry subclass with no members or behavior beyond its own type.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class ExtendedEntry : Entry
    {

        public ExtendedEntry()
        {
        }
    }
}
