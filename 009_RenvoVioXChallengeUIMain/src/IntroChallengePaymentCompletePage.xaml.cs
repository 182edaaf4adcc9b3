/*
 * A modal page shown once a payment completes: it sizes and shows a completion image and, when
 * Next is tapped, fetches the challenge's first data and offers to enter the challenge. The fetch,
 * confirm and enter steps match the last step of the intro view model, but this page uses its own
 * message resources, hides an overlay instead of raising a loading event, and creates
 * EntryChallengePage with 1. The entry page's start event pops that modal and is passed on through
 * evtChallengeStart.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    


    public partial class IntroChallengePaymentCompletePage : ContentPage, IDisposable
    {
        public event EventHandler<bool> EvtNext;
        public event EventHandler<ChallengeInfoModel> evtChallengeStart;

        private const string URL_GET_CHALLENGE_FIRST_DATA = "GetChallengeFirstData";


        private ChallengeInfoModel m_challengeInfoModel;
        private AvailableChallenge m_availableChallenge;

        private EntryChallengePage m_EntryChallengePage;

        public IntroChallengePaymentCompletePage(ChallengeInfoModel challengeInfoModel, AvailableChallenge availableChallenge)
        {
            m_challengeInfoModel = challengeInfoModel;
            m_availableChallenge = availableChallenge;
            InitializeComponent();
        }

        /// <summary>
        /// The overlay is shown and hidden within the same synchronous pass, so it covers only this
        /// setup work.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            overlay.IsVisible = true;

            InitData();


            if (!String.IsNullOrEmpty(m_availableChallenge.ChargedCompletedImageUrl))
            {
                // The width is the display width minus 32, and the height keeps a 66:49 ratio; for
                // example, a display width of 360 gives 328 wide and about 441.8 high.
                var width = (ClsInterfaceSettings.getInstance().DisplayWidth) - 32;
                var heightMultiple = 66f / 49f;
                var height = heightMultiple * width;

                Uri photoSize;
				try
				{
                    // If the string cannot form a Uri, Source stays as it was, but HeightRequest
                    // below is still applied.
                    if (Uri.TryCreate((string)m_availableChallenge.ChargedCompletedImageUrl,
                                      UriKind.RelativeOrAbsolute,
                                      out photoSize
                                     ))
                        imgLinkImage.Source = photoSize;

                } catch
                {
				}

                imgLinkImage.HeightRequest = height;

            }

            overlay.IsVisible = false;

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

			// Schedules a single forced full collection one second after the page leaves;
			// returning false keeps the timer from repeating.
			Device.StartTimer(TimeSpan.FromSeconds(1), () => {
			    GC.Collect(GC.MaxGeneration);
			    return false;
			});
		}

        private void InitData()
        {
        }

		/// <summary>
		/// Hides the overlay once a web view reports that a navigation has finished.
		/// </summary>
		protected void OnNavigated(object sender, WebNavigatedEventArgs e)
		{
			overlay.IsVisible = false;

		}


        /// <summary>
        /// Closes this modal without awaiting the pop.
        /// </summary>
        private void btnClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
        }

        private void btnNextButton_Clicked(object sender, EventArgs e)
        {
            CheckChallengeFirstData();
        }

        /// <summary>
        /// Builds the same form as the view model's first-data request, taking UID from the shared
        /// settings.
        /// </summary>
        public void CheckChallengeFirstData()
        {

            FormUrlEncodedContent httpContent;

            var httpContentKeyArray = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("UID",             ClsInterfaceSettings.getInstance().UID),
                new KeyValuePair<string, string>("ApplyStartDate",  m_challengeInfoModel.ApplyStartDate),
                new KeyValuePair<string, string>("ApplyEndDate",    m_challengeInfoModel.ApplyEndDate),
                new KeyValuePair<string, string>("LanguageCode",    Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode",     Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType",         ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion",      ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion",       ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel",      ClsInterfaceSettings.getInstance().PhoneModel)
            };

            httpContent = new FormUrlEncodedContent(httpContentKeyArray);

            GetChallengeFirstData(httpContent);
        }

        /// <summary>
        /// The overlay is hidden on both paths before any dialog; on success the accept button
        /// opens the entry page, and "EmptyData" gets its own premium message.
        /// </summary>
        public async void GetChallengeFirstData(HttpContent httpContent)
        {

            RenvoVio.X.Base.Network.Network networks = new RenvoVio.X.Base.Network.Network();

            var strURL = URL_GET_CHALLENGE_FIRST_DATA;

            var result = await networks.HttpRequestAPI(strURL, httpContent, "challenge_v3", 10000);

            if (result.IsSuccess)
            {
				var DataJsonString = JsonConvert.SerializeObject(result.Data);

				var ChallengeGoalModel = (ChallengeGoalModel)JsonConvert.DeserializeObject(DataJsonString, typeof(ChallengeGoalModel));
                ChallengeGoalModel.ChallengeWeek = m_challengeInfoModel.ChallengeWeek;

				//2021-05-28 17:00 시간 연-월-일:시간:분
				string DateString = ChallengeGoalModel.Datetimes; //"20210528170000";
				// Requires the yyyyMMddHHmmss form, as in the view model; any other form makes
				// ParseExact throw.
				DateTime DATE = DateTime.ParseExact(DateString, "yyyyMMddHHmmss", null);
                string ConvertedDate = DATE.ToString("yy.MM.dd HH:mm");

				overlay.IsVisible = false;

                string resultString = AppResources.challenge_main_inchallenge_premium_16.Replace("#DATETIMES#", ConvertedDate);

                if (await this.DisplayAlert(AppResources.challenge_main_inchallenge_premium_15, resultString, AppResources.common_string_1, AppResources.common_string_2))
                {
                    GoEntryChallengePage(ChallengeGoalModel);
                }
            }
            else
            {
                overlay.IsVisible = false;

                if ("EmptyData".Equals(result.ErrorMsg))
                    await this.DisplayAlert(AppResources.challenge_main_inchallenge_premium_13, AppResources.challenge_main_inchallenge_premium_14, AppResources.common_string_1);
                else
                    await this.DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);

            }


        }


        private void GoEntryChallengePage(ChallengeGoalModel challengeGoalModel)
        {
            m_EntryChallengePage = new EntryChallengePage(1);
            m_EntryChallengePage.evtChallengeStart += EntryChallengePage_evtChallengeStart;

            m_EntryChallengePage.challengeInfoModel = m_challengeInfoModel;
            m_EntryChallengePage.challengeGoalModel = challengeGoalModel;
            Navigation.PushModalAsync(m_EntryChallengePage, false);
        }

        /// <summary>
        /// Unlike the view model, this awaits the Task.Run, but handlers of evtChallengeStart still
        /// run on a thread-pool thread, and one must be attached or the raise fails.
        /// </summary>
        private async void EntryChallengePage_evtChallengeStart(object sender, ChallengeInfoModel e)
        {
            await Navigation.PopModalAsync(false);

            await Task.Run(() =>
            {
                ChallengeStart(e);
            });
        }

        public void ChallengeStart(ChallengeInfoModel e)
        {
            evtChallengeStart(this, e);
        }
        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// UnapplyBindings detaches this page's bindings, and the flag stops a second call from
        /// doing it again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                UnapplyBindings();
                disposedValue = true;
            }
        }

        // 이 코드는 삭제 가능한 패턴을 올바르게 구현하기 위해 추가되었습니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion

    }
}
