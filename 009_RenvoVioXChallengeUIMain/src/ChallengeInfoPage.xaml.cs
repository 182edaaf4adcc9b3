using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;

using System.Net.Http;
using Plugin.Connectivity;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeInfoPage : ContentPage, IDisposable
    {
        #region [ member variable ]
        
        /// <summary>
        /// 뷰모델
        /// </summary>
        private ChallengeInfoPageViewModel challengeInfoPageViewModel = null;

        public ChallengeInfoMode ChallengeInfoMode { get; set; }
        
        #endregion

        /// <summary>
        /// 생성자
        /// </summary>
        public ChallengeInfoPage()
        { 
            // The view model is created before InitializeComponent. Setting the mode builds the
            // URL from the current CUID and ChallengeID, read once at construction.
            this.challengeInfoPageViewModel = new ChallengeInfoPageViewModel(this);
            this.challengeInfoPageViewModel.CountryCode = Settings.GeneralSettingsCountryCode;
            this.challengeInfoPageViewModel.LanguageCode = Settings.GeneralServerLanguage;
            this.challengeInfoPageViewModel.ChallengeInfoMode = ChallengeInfoMode.Normal;
            
            InitializeComponent();
        }

        /// <summary>
        /// 화면 다시 불러옴.. 헤더 및 웹뷰 주소 설정
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The overlay stays up until OnNavigated; if the URL is not set, it stays visible.
            overlay.IsVisible = true;

            InitData();
            // The header width comes from the view model, which uses the display width minus 80.
            dfHeaderCenter.Width = this.challengeInfoPageViewModel.HeaderTitleWidth;
            // This fixed title is set directly, not through the view model's HeaderTitle.
            this.lblHeaderTitle.Text = AppResources.challenge_main_mainview_New_1; 

            try
            {
                Uri tmpUri;
                // If TryCreate fails, the web view source is left unchanged.
                if (Uri.TryCreate(this.challengeInfoPageViewModel.AgreePageURL, UriKind.RelativeOrAbsolute, out tmpUri))
                {
                    this.webview.Source = tmpUri;
                }
            }
            catch
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Returning false makes this run once, one second after the page disappears.
            Device.StartTimer(TimeSpan.FromSeconds(1), () => {

                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }

        /// <summary>
        /// Data 초기화
        /// </summary>
        private void InitData()
        {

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
            // Hides the loading overlay shown in OnAppearing.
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
            // Setting disposedValue first makes a second Dispose call a no-op.
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                //--컨트롤 초기화
                gridMainView.RemoveSubview();

                #region -- 맴버변수 객체 dispose --
                this.challengeInfoPageViewModel = null;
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
    public class ChallengeInfoPageViewModel : INotifyPropertyChanged
    {
        #region [ Local member  ]

        /// <summary>
        /// 화면 이동 모드
        /// </summary>
        private ChallengeInfoMode _challengeInfoMode;
        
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
        public ChallengeInfoMode ChallengeInfoMode
        {
            get{return this._challengeInfoMode;}
            set
            {
                this._challengeInfoMode = value;
                // This uses the display width rather than the page width, because the page has no
                // size yet at construction; for example, 360 gives 280.
                this.HeaderTitleWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 80;
                var url = Settings.GeneralSettingsCountryAPI;

                // Only Normal sets a URL and title; any other mode keeps the earlier values.
                if (value == ChallengeInfoMode.Normal)
                {
                    HeaderTitle = AppResources.challenge_main_mainview_New_1;
                    // The info page URL carries the current user CUID and the challenge ID as
                    // query parameters.
                    this.AgreePageURL = url + "/challenge_v3/ChallengeInfoView?CUID=" + ClsInterfaceSettings.getInstance().CUID + "&challengeID=" + ClsInterfaceSettings.getInstance().ChallengeID;
                }
            }
        }

        public double HeaderTitleWidth { get; private set; }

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


        public ChallengeInfoPageViewModel(Page page)
        {
            this.page = page;
            // An empty name refreshes all bindings.
            this.OnPropertyChanged("");
        }


    }
}
