/*
 * Fetches the user's mission-change summary for a challenge and turns it into UI pieces delivered
 * by events. The constructor starts an async request to GetChargedMissionChanged under
 * ChargedChallenge. On success, the response Data is converted into a
 * ChargedMissionChangedAPIModel through a JSON round trip and SetData runs. SetData fills each
 * weekly mission's display texts from localized templates and wraps the list in a
 * GridClickableView raised through EvtSetMissionFeed, then raises EvtSetContextData and
 * EvtCloseLoading. A failed response shows the server error in an alert and an exception is
 * logged; both paths close loading.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class ChallengeMissionSummaryViewModel : INotifyPropertyChanged
    {
        const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        const string URL_GET_CHARGED_MISSION_CHANGE = "GetChargedMissionChanged";

        /// <summary>
        /// Row height given to GridClickableView for each weekly feed item.
        /// </summary>
        const float FEED_MISSION_HEIGHT = 94;

        Page m_page;

        /// <summary>
        /// Set to true when the request begins.
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Holds the last successfully parsed response, which SetData reads.
        /// </summary>
        ChargedMissionChangedAPIModel ContextChargedMissionChangedAPIModel;

        #region PropertyChanged
        #region INotifyPropertyChanged Members
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// 상태 변경시 이벤트를 호출하는 함수
        /// </summary>
        /// <param name="propertyName"></param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region EvtCloseLoading
        public event EventHandler EvtCloseLoading;
        #endregion

        #region SetMissionWeek
        public event EventHandler<GridClickableView> EvtSetMissionFeed;
        #endregion

        #region SetData
        public event EventHandler<ChargedMissionChangedAPIModel> EvtSetContextData;
        #endregion

        #region IsLoading
        public event EventHandler<bool> EvtIsLoading;
        #endregion

        #region ctor
        public ChallengeMissionSummaryViewModel(Page page, System.Net.Http.HttpContent httpContent)
        {
            m_page = page;

            // Because the method is async void, the constructor returns before any response
            // arrives, and results reach the caller only through the events.
            GetChargedWelveTraChange(httpContent);
        }
        #endregion

        private void ClickedGridWeekItem(object item)
        {
        }

        #region RequestGetChargedWelveTraChange
        /// <summary>
        /// This is async void, so callers cannot await it. Every failure, including a null response
        /// that fails at IsSuccess, is logged and closes the loading indicator.
        /// </summary>
        async void GetChargedWelveTraChange(System.Net.Http.HttpContent httpContent)
        {
            ResponseCode respData;
            try
            {
                IsBusy = true;

                // The awaited result is cast to ResponseCode; any other type throws
                // InvalidCastException, which the catch below logs.
                respData = (ResponseCode)await new RenvoVio.X.Base.Network.Network().HttpRequestAPI(URL_GET_CHARGED_MISSION_CHANGE, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                ResponseCode resp = respData;

                if (resp.IsSuccess)
                {
                    // Whatever object Data holds is serialized and then deserialized into the
                    // concrete model. Properties whose names do not match are left at their
                    // defaults.
                    string stringData = JsonConvert.SerializeObject(resp.Data);
                    ContextChargedMissionChangedAPIModel = (ChargedMissionChangedAPIModel)JsonConvert.DeserializeObject(stringData, typeof(ChargedMissionChangedAPIModel));

                    // SetData runs on whichever thread resumes after the await, not inside the
                    // main-thread callback.
                    SetData();

                    Device.BeginInvokeOnMainThread(() =>
                    {

                    });


                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Loading is closed before the alert, which shows the server's ErrorMsg
                        // with the localized button text.
                        EvtCloseLoading?.Invoke(null, null);
                        m_page.DisplayAlert("", resp.ErrorMsg, AppResources.common_string_1);
                    });
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                Device.BeginInvokeOnMainThread(() => EvtCloseLoading?.Invoke(null, null));
            }
        }
        #endregion

      

        #region SetData

        public void SetData()
        {
            try
            {
                // A null model skips both data events but still closes loading below.
                if (ContextChargedMissionChangedAPIModel != null)
                {
                    if (ContextChargedMissionChangedAPIModel.WeeklyMissionList != null)
                    {
                        string WeekNumText = "";
                        string SuccessCountText = "";
                        string AverageSuccessCountText = "";

                        foreach (WeeklyMission weekData in ContextChargedMissionChangedAPIModel.WeeklyMissionList)
                        {
                            // Each placeholder is replaced in turn. For example, with WeekNum 3,
                            // #WEEK# becomes "3".
                            WeekNumText = AppResources.challenge_Mission_summaryview_9;
                            WeekNumText = WeekNumText.Replace("#WEEK#", weekData.WeekNum.ToString());
                            WeekNumText = WeekNumText.Replace("#START_DATE#", weekData.StartDateString);
                            WeekNumText = WeekNumText.Replace("#END_DATE#", weekData.EndDateString);

                            SuccessCountText = AppResources.challenge_Mission_summaryview_10;
                            // The "0.#" format drops a zero fraction and keeps one decimal, so 7.0
                            // gives "7" and 7.24 gives "7.2".
                            SuccessCountText = SuccessCountText.Replace("#COUNT#", weekData.SuccessCount.ToString("0.#"));
                            SuccessCountText = SuccessCountText.Replace("#TOTAL#", weekData.TotalCount.ToString("0.#"));

                            AverageSuccessCountText = AppResources.challenge_Mission_summaryview_11;
                            AverageSuccessCountText = AverageSuccessCountText.Replace("#AVERAGE#", weekData.AverageSuccessCount.ToString("0.#"));


                            // The texts are written back onto the same WeeklyMission objects, so
                            // the list items carry them when rows bind.
                            weekData.WeekNumText = WeekNumText;
                            weekData.SuccessCountText = SuccessCountText;
                            weekData.AverageSuccessCountText = AverageSuccessCountText;
                        }

                        // Rows are built as ChaegedWeeklyMissionListFeedItemView, whose item
                        // constructor casts each WeeklyMission, and each row is
                        // FEED_MISSION_HEIGHT tall.
                        GridClickableView MissionFeedList = new GridClickableView(typeof(ChaegedWeeklyMissionListFeedItemView), 1, FEED_MISSION_HEIGHT);
                        MissionFeedList.ItemsSource = ContextChargedMissionChangedAPIModel.WeeklyMissionList;
                        MissionFeedList.Command = new Command(ClickedGridWeekItem);
                        MissionFeedList.Margin = new Thickness (4, 4, 4, 4);

                        // The feed is raised before the context data, so the list is in place
                        // before the gauge and bindings update.
                        EvtSetMissionFeed?.Invoke(this, MissionFeedList);
                    }

                    // Context data is raised even when WeeklyMissionList is null.
                    EvtSetContextData?.Invoke(this, ContextChargedMissionChangedAPIModel);
                }

                EvtCloseLoading?.Invoke(this, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                // Loading is closed on the error path too, so the indicator is not left showing.
                EvtCloseLoading?.Invoke(this, null);
            }
        }
        #endregion

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the flag changes; a second call does nothing.
                disposedValue = true;

            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
