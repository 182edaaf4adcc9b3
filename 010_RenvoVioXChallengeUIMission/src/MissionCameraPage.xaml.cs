/*
 * Page that only loads its XAML layout; it has no logic of its own.
 */
using RenvoVio.X.Base.Interface;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenvoVio.X.Challenge.UI.Mission
{	
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class MissionCameraPage : ContentPage
	{
		public MissionCameraPage()
		{
			InitializeComponent();
		}
    }
}
