using Xamarin.Forms.Xaml;

// The XAML of these classes is not run through XamlG (their own InitializeComponent loads it),
// so the resource ids that LoadFromXaml looks up are declared here.
[assembly: XamlResourceId("RenvoVio.X.Challenge.UI.Main.src.InChallengeView_Premium.xaml", "src/InChallengeView_Premium.xaml", typeof(RenvoVio.X.Challenge.UI.Main.InChallengeView_Premium))]
[assembly: XamlResourceId("RenvoVio.X.Challenge.UI.Main.src.MissionDetailListMyFeedView.xaml", "src/MissionDetailListMyFeedView.xaml", typeof(RenvoVio.X.Challenge.UI.Main.MissionDetailListMyFeedView))]
[assembly: XamlResourceId("RenvoVio.X.Challenge.UI.Main.src.CertificateCheckboxListViewCell.xaml", "src/CertificateCheckboxListViewCell.xaml", typeof(RenvoVio.X.Challenge.UI.Main.CertificateCheckboxListViewCell))]
