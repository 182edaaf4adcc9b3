/*
 * Shows an agreement web page (service terms, privacy, or sensitive-data consent) in a web view,
 * with a header title picked to match it. Each time the page appears it shows a loading overlay
 * and builds a fresh AgreeChallengePageViewModel. It copies the country and language settings, the
 * caller's challengeInfoModel and PageUrl into that view model, then binds it. The overlay is
 * hidden once the web view finishes navigating. The view model derives HeaderTitle,
 * HeaderTitleWidth and AgreePageURL inside property setters, so the order in which InitData
 * assigns them matters. Closing is left to subscribers of evtClose, and Dispose drops the bound
 * view model.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;

using System.Net.Http;
using Plugin.Connectivity;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgreeChallengePage : ContentPage, IDisposable
    {
        #region [ member variable ]
        
        /// <summary>
        /// 뷰모델
        /// </summary>
        private AgreeChallengePageViewModel agreeChallengePageViewModel = null;
        public AgreeChallengeMode AgreeChallengeMode { get; set; }
        /// <summary>
        /// Copied into the view model each time the page appears; it must be non-null, since the
        /// view model's PageURL setter calls Equals on it.
        /// </summary>
        public string PageUrl { get; set; }
        /// <summary>
        /// Must be set before the page appears, because the PageURL setter reads this model's three
        /// agreement URLs to pick the title, and a null model would throw there.
        /// </summary>
        public ChallengeInfoModel challengeInfoModel { get; set; }

        #endregion

        /// <summary>
        /// 생성자
        /// </summary>
        public AgreeChallengePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 화면 다시 불러옴.. 뷰모델 초기화
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            overlay.IsVisible = true;

            // Runs on every appearance, so returning to the page replaces the view model and
            // rebinds it with the current property values.
            InitData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // One-shot timer: the callback returns false, so a full collection of all generations
            // is forced once, about a second after the page leaves the screen.
            Device.StartTimer(TimeSpan.FromSeconds(1), () => {

                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }

        /// <summary>
        /// Data 초기화.. 뷰모델 생성 및 바인딩
        /// </summary>
        private void InitData()
        {
            agreeChallengePageViewModel = new AgreeChallengePageViewModel(this);
            agreeChallengePageViewModel.CountryCode = Settings.GeneralSettingsCountryCode;
            agreeChallengePageViewModel.LanguageCode = Settings.GeneralServerLanguage;
            // Must come before the PageURL assignment below, because the PageURL setter compares
            // the new URL with this model's URLs.
            agreeChallengePageViewModel.challengeInfoModel = this.challengeInfoModel;
            agreeChallengePageViewModel.PageURL = this.PageUrl;
            agreeChallengePageViewModel.OnPropertyChanged("");

            this.BindingContext = agreeChallengePageViewModel;


        }

        #region [ event ]

        /// <summary>
        /// 화면 닫기 이벤트
        /// </summary>
        public event EventHandler evtClose;

        /// <summary>
        /// 뒤로가기 버튼 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            //현재 페이지 닫기전 event 처리를위해 변경함.
            this.evtClose.Invoke(sender, e);
        }

        /// <summary>
        /// 웹뷰 로딩완료 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Hides the loading overlay that OnAppearing showed, so the overlay stays up until the
            // web view reports that navigation finished.
            overlay.IsVisible = false;
        }

        #endregion

        #region [ IDisposable Support ]
        /// <summary>
        /// 중복 호출을 검색하는데 사용하는 변수입니다.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// 리소스와 컨트롤, 멤버 변수를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제하려면 true입니다. 관리되지 않는 리소스만 삭제하려면 false입니다.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Set first so a repeated Dispose call skips all of the cleanup.
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                //--컨트롤 초기화
                gridMainView.RemoveSubview();

                #region -- 맴버변수 객체 dispose --

                // The page then has no view model until the next OnAppearing builds one.
                agreeChallengePageViewModel = null;
                #endregion
            }

        }

        // 해당 코드는 Dispose 패턴을 올바르게 구현할 수 있도록 추가되었습니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 코드를 작성하세요.
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// 뷰모델
    /// </summary>
    public class AgreeChallengePageViewModel : INotifyPropertyChanged
    {
        #region [ Local member  ]

        /// <summary>
        /// 화면 이동 모드
        /// </summary>
        private AgreeChallengeMode _agreeChallengeMode;

        /// <summary>
        /// 화면 URL
        /// </summary>
        private string _PageURL;

        public ChallengeInfoModel challengeInfoModel { get; set; }

        /// <summary>
        /// Held only so the setters can read its Width when computing HeaderTitleWidth.
        /// </summary>
        Page page;

        #endregion

        #region [ PropertyChanged ]

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #endregion

        #region [ public property ]

        /// <summary>
        /// 화면 이동 모드
        /// </summary>
        public AgreeChallengeMode AgreeChallengeMode
        {
            get{return this._agreeChallengeMode;}
            set
            {
                this._agreeChallengeMode = value;
                // Title width is the page width minus 80; for example, a page 360 wide gives 280.
                this.HeaderTitleWidth = this.page.Width - 80;
                var url = Settings.GeneralSettingsCountryAPI;

                // A mode outside these three branches leaves HeaderTitle and AgreePageURL as they
                // were.
                if (value == AgreeChallengeMode.AgreeService)
                {
                    HeaderTitle = AppResources.challenge_main_entrychallengepage_42;
                    this.AgreePageURL = url + "/html/app_#LANGUAGE#/service_challenge.html";
                    // The #LANGUAGE# placeholder is replaced with LanguageCode, which must already
                    // be set; with "en" the path after the country API base URL becomes
                    // /html/app_en/service_challenge.html.
                    this.AgreePageURL = this.AgreePageURL.Replace("#LANGUAGE#",this.LanguageCode);
                }
                else if (value == AgreeChallengeMode.AgreePrivacy)
                {
                    HeaderTitle = AppResources.challenge_main_entrychallengepage_5;
                    this.AgreePageURL = url + "/html/app_#LANGUAGE#/privacy_challenge.html";
                    this.AgreePageURL = this.AgreePageURL.Replace("#LANGUAGE#", this.LanguageCode);
                }
                else if (value == AgreeChallengeMode.AgreeSensitivey)
                {
                    HeaderTitle = AppResources.challenge_main_entrychallengepage_6;
                    // Same privacy page as the AgreePrivacy branch, followed by ?#mingam.
                    this.AgreePageURL = url + "/html/app_#LANGUAGE#/privacy_challenge.html?#mingam";
                    this.AgreePageURL = this.AgreePageURL.Replace("#LANGUAGE#", this.LanguageCode);
                }
            }
        }

        public string PageURL
        {
            get { return this._PageURL; }
            set
            {
                this._PageURL = value;
                this.HeaderTitleWidth = this.page.Width - 80;
                
                // Checked in order service, privacy, sensitive; if none matches, HeaderTitle keeps
                // its previous value, which is null on a fresh view model.
                if(value.Equals(this.challengeInfoModel.ServiceAgreeUrl))
                {
                    HeaderTitle = AppResources.challenge_main_entrychallengepage_42;
                }
                else if(value.Equals(this.challengeInfoModel.PrivacyAgreeUrl))
                {
                    HeaderTitle = AppResources.challenge_main_entrychallengepage_5;
                }
                else if(value.Equals(this.challengeInfoModel.SensitiveAgreeUrl))
                {
                    HeaderTitle = AppResources.challenge_main_entrychallengepage_6;
                }

                // Assigned whichever branch ran, so a URL with no matching title is still shown.
                this.AgreePageURL = value;
            }
        }

        public Double HeaderTitleWidth { get; private set; }

        /// <summary>
        /// 화면 URL
        /// </summary>
        public string AgreePageURL { get; private set; }

        /// <summary>
        /// 화면 타이틀
        /// </summary>
        public string HeaderTitle { get; private set; }
        
        /// <summary>
        /// Country 코드
        /// </summary>
        public string CountryCode { get; set; }
        
        /// <summary>
        /// Language 코드
        /// </summary>
        public string LanguageCode { get; set; }

        #endregion


        public AgreeChallengePageViewModel(Page page)
        {
            this.page = page;
            this.OnPropertyChanged("");
        }


    }
}
