/*
 * Loads the report weeks of a challenge and exposes them to a page, together with the current
 * week, a busy flag and data flags. The constructor sets defaults and starts
 * GetChallengeReportWeek without awaiting it. On success the response data is converted into week
 * models. On the main thread each week gets its index and a prefixed web URL and is appended to
 * ChallengeListView. The week matching SelectedReportWeek, or else the first week, becomes
 * current. Both paths clear the busy flag and raise a change named after the class, then one with
 * an empty name. On failure an empty week is installed and the error message is shown in an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms; 

namespace RenvoVio.X.Challenge.UI.Main
{
    public class ViewReportPageViewModel : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes a local copy of the delegate, so a handler removed between the null check and
        /// the call cannot make the call fail.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public ObservableCollection<ChallengeReportWeekModel> ChallengeListView { get; private set; }
        public bool xmalIsBusy { get; private set; }

        /// <summary>
        /// Used only to show the error alert when the request fails.
        /// </summary>
        private Page page;
        private bool m_bLanding = false;
        public ChallengeReportWeekModel CurChallengeReportWeekModel { get; set; }

        public string HeaderName { get; set; }

        const string URL_GET_CHALLENGE_REPORTWEEK = "GetChallengeReportWeek";

        public string SelectedReportWeek { get; set; }
        public bool IsData { get; set; }
        public bool IsNoData { get; set; }


        public ViewReportPageViewModel(HttpContent httpContent, Page page, bool bLanding)
        {
            this.page = page;
            this.m_bLanding = bLanding;
             
            this.ChallengeListView = new ObservableCollection<ChallengeReportWeekModel>();
            IsData = false;
            IsNoData = true;

            HeaderName = AppResources.challenge_main_inchallengepage_20;
            OnPropertyChanged("");
            // Not awaited: the constructor returns while the request runs, with xmalIsBusy already
            // true, because it is set before the method's first await.
            GetChallengeReportWeek(httpContent);
        }

        /// <summary>
        /// 리포트 전 주차 리스트 가져온다. 
        /// </summary>
        /// <param name="httpContent"></param>
        /// <returns></returns>
        public async Task<int> GetChallengeReportWeek(HttpContent httpContent)
        {
            xmalIsBusy = true; 

            RenvoVio.X.Base.Network.Network Network = new RenvoVio.X.Base.Network.Network();

            String url = URL_GET_CHALLENGE_REPORTWEEK;
            ResponseCode response = await Network.HttpRequestAPI(url, httpContent, "challenge_v3", 10000.0);

            if (response.IsSuccess)
            {
                ChallengeReportWeekModel item;
                // Round-trips the loosely typed response data through JSON to turn it into a list
                // of week models.
                string strChallengeResultJson = JsonConvert.SerializeObject(response.Data);
                List<ChallengeReportWeekModel> ChallengeList = (List<ChallengeReportWeekModel>)JsonConvert.DeserializeObject(strChallengeResultJson, typeof(List<ChallengeReportWeekModel>));

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (response.IsSuccess)
                    { 
                        if (ChallengeList == null || ChallengeList.Count < 1)
                        {
                            IsData = false;
                            IsNoData = true;
                        }
                        else
                        {
                            IsData = true;
                            IsNoData = false;
                        }

                        bool bSelect = false;
                        // The null check in the loop condition skips the loop when the data did
                        // not deserialize into a list.
                        for (int i = 0; ChallengeList != null && i < ChallengeList.Count; i++)
                        {
                            item = ChallengeList[i];
                            item.Index = i;

                            if (!string.IsNullOrEmpty(item.ReportWebViewUrl))
                            {
                                // Turns the stored path into a full URL: a path "r/1" with country
                                // API base B becomes "B/r/1". Empty URLs are left empty.
                                item.ReportWebViewUrl = Settings.GeneralSettingsCountryAPI + "/" + item.ReportWebViewUrl;
                            }

                            // Items are appended without clearing, so a second call on the same
                            // instance would add the weeks again.
                            ChallengeListView.Add(item); 

                            // Matching is skipped when no week was preselected. If several weeks
                            // match, the last one wins because the loop keeps going.
                            if (!string.IsNullOrEmpty(SelectedReportWeek) && item.ReportWeek.Equals(SelectedReportWeek))
                            {
                                CurChallengeReportWeekModel = ChallengeList[i]; 
                                bSelect = true;
                            }
                        }

                        // Without a match, the first week becomes current.
                        if (ChallengeList != null && ChallengeList.Count > 0 && !bSelect)
                        {
                            CurChallengeReportWeekModel = ChallengeList[0];
                        }
                    } 

                    xmalIsBusy = false;
                    // The class-name notification lets the page run SetReportData; the empty-name
                    // one then refreshes every binding.
                    OnPropertyChanged(nameof(ViewReportPageViewModel));
                    OnPropertyChanged("");
                });
            }
            else
            {
                xmalIsBusy = false;
                IsData = false;
                IsNoData = true;

                // Installs an empty week instead of null. The page then shows an empty title and
                // ends with the picker disabled, because the web URL is empty.
                CurChallengeReportWeekModel = new ChallengeReportWeekModel()
                {
                    ReportWeek = "",
                    ReportWeekName = "",
                    ReportWeekIconUrl = "",
                    ReportWebViewUrl = "",
                };

                //URL을 로딩하지 못하는 Case..
                OnPropertyChanged(nameof(ViewReportPageViewModel));
                OnPropertyChanged("");
                // The alert is awaited only after the page has been notified, so the page is
                // already updated when the message appears.
                await this.page.DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
            } 

            // Returns 0 on both paths; callers learn the outcome through the properties and
            // notifications.
            return 0;
        } 
    }
}
