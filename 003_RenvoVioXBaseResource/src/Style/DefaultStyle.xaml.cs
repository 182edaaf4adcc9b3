/*
 * Code-behind for a XAML resource dictionary; the constructor loads its styles through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Base.Resource.Style
{
    public partial class DefaultStyle : ResourceDictionary
    {
        public DefaultStyle()
        {
            InitializeComponent();
        }
    }
}
