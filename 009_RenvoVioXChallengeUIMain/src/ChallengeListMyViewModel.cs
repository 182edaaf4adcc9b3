/*
 * Loads the user's challenges from the server and turns each into a ChallengeListModel for a bound
 * list, preselecting the one whose ID matches the stored challenge ID. The constructor starts
 * GetMyChallenge without awaiting it, so results arrive later through evtLoading and a blanket
 * PropertyChanged. The request runs off the UI thread, while list building and flag updates are
 * posted to the main thread. Setting SelectedItem, from the loader or from the view, keeps at most
 * one item flagged and hands a trimmed ChallengeInfoModel to EvtSelectChallengeID subscribers.
 */
using System;
using System.Threading.Tasks;
using RenvoVio.X.Base.UI;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class ChallengeListMyViewModel : INotifyPropertyChanged
    {
        #region Event ( Define )

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with an empty name throughout this class, which tells bindings to re-read every
        /// property; copying the handler to a local first keeps an unsubscribe between the check
        /// and the call from nulling it.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler evtLoaded;
        /// <summary>
        /// Raised with true when a request starts and with false when loading ends, fails, is
        /// skipped for non-challenge users, or throws before the main-thread work is posted.
        /// </summary>
        public event EventHandler<Boolean> evtLoading;
        #endregion

        #region Public Properties


        public ObservableCollection<ChallengeListModel> ChallengeListView { get; private set; }


        /// <summary>
        /// These setters raise no change notice themselves; the view sees new values only when the
        /// loader later raises PropertyChanged with an empty name.
        /// </summary>
        public bool xmalIsBusy { get; private set; }
        public bool IsNoData { get; private set; }

        private ChallengeListModel _selectedItem;
        public ChallengeListModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // A null value is ignored and the previous selection stays. Otherwise every item
                // is unflagged before the new one is flagged, so at most one shows as selected;
                // during loading, only items already added are cleared.
                try
                {
                    if (value == null)
                        return;

                    _selectedItem = value;

                    foreach (ChallengeListModel cl in ChallengeListView)
                    {
                        cl.IsSelected = false;
                    }
                    value.IsSelected = true;
                    this.m_strSelectedChallengeID = value.ChallengeInfo.ChallengeID;
                    this.m_strSelectedChallengeTitle = value.ChallengeInfo.ChallengeName;
                    // Subscribers get a new ChallengeInfoModel carrying only ID, name, type code
                    // and icon, with CUID filled from the challenge ID as well.
                    ChallengeInfoModel data = new ChallengeInfoModel()
                    {
                        CUID = value.ChallengeInfo.ChallengeID,
                        ChallengeID = value.ChallengeInfo.ChallengeID,
                        ChallengeName = value.ChallengeInfo.ChallengeName,
                        ChallengeTypeCode = value.ChallengeInfo.ChallengeTypeCode,
                        ChallengeIconImage = value.ChallengeInfo.ChallengeIconImage,
                    };
                    // Invoked with a null sender; an exception here is caught below and only
                    // logged, and the PropertyChanged call after it is then skipped.
                    EvtSelectChallengeID(null, data);
                    OnPropertyChanged("");
                }
                catch (Exception e)
                {
                    ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                }
            }
        }
        #endregion
        #region Event Handler( Event Function )

        public event EventHandler<ChallengeInfoModel> EvtSelectChallengeID;

        #endregion

        #region  Constructor ( Initialization Constructor )

        /// <summary>
        /// The handler is subscribed before loading starts, so it also fires for the selection made
        /// during the first load. Without a CUID in the shared settings the list stays empty and no
        /// request is sent.
        /// </summary>
        public ChallengeListMyViewModel(Xamarin.Forms.Page page, System.Net.Http.HttpContent httpContent, EventHandler<ChallengeInfoModel> EvtSelectChallengeID)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - ChallengeListMyViewModel() ");
                this.page = page;
                this.EvtSelectChallengeID += EvtSelectChallengeID;
                ChallengeListView = new ObservableCollection<ChallengeListModel>();
                if (string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID))
                    return;
                // The returned task is not awaited; the constructor returns while the request is
                // still pending.
                GetMyChallenge(httpContent);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion
        #region Private Methods ( 화면 )
        private const string URL_GET_MY_CHALLENGE = "GetMyChallenge";
        private Xamarin.Forms.Page page;
        private string m_strSelectedChallengeID;
        private string m_strSelectedChallengeTitle;
        /// <summary> 챌린지 리스트 불러오기
        /// </summary>	
        public async Task<int> GetMyChallenge(System.Net.Http.HttpContent httpContent)
        {
            // Always returns 0; callers learn the outcome from IsNoData, ChallengeListView and
            // evtLoading instead.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - GetMyChallenge() ");
                // Users not flagged as challenge users get the empty state at once, with no
                // network request.
                if (!RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser)
                {
                    IsNoData = true;
                    OnPropertyChanged("");
                    evtLoading?.Invoke(null, false);
                    return 0;
                }

                xmalIsBusy = true;
                evtLoading?.Invoke(null, true);
                Network network = new Network();
                String APIAdress = URL_GET_MY_CHALLENGE;
                var qpResult = await network.HttpRequestAPI(APIAdress, httpContent, "challenge_v3", 10000);
                if (qpResult.IsSuccess)
                {
                    System.Console.WriteLine("WELVETRA Xamarin - GetMyChallenge() IsSuccess");
                    // Serializing Data back to JSON and reading it again turns the loosely typed
                    // payload into a typed List<ChallengeInfoModel>.
                    string strBuffer = JsonConvert.SerializeObject(qpResult.Data);
                    var ChallengeList = (List<ChallengeInfoModel>)JsonConvert.DeserializeObject(strBuffer, typeof(List<ChallengeInfoModel>));
                    // The collection is bound to the UI, so it is filled on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (qpResult.IsSuccess)
                        {
                            string f_getState = AppResources.challenge_main_selectchallengepage_8 + " #VALUE#%";
                            string cancelState = AppResources.challenge_main_selectchallengepage_7 + " #VALUE#%";
                            var nDDay = 0;
                            // An item is preselected when its ID parses to the same integer as the
                            // stored ID, so an item ID "007" matches a stored "7".
                            string challengeID = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID;
                            int nChallengeID = 0;
                            if (!string.IsNullOrEmpty(challengeID))
                            {
                                int.TryParse(challengeID, out nChallengeID);
                            }
                            challengeID = "0";
                            for (int i = 0; i < ChallengeList.Count; i++)
                            {
                                int nListData = 0;
                                bool isParse = int.TryParse(ChallengeList[i].ChallengeID, out nListData);
                                bool isSelected;
                                if (string.IsNullOrEmpty(challengeID) && i == 0)
                                {
                                    isSelected = true;
                                }
                                else if (isParse && nChallengeID == nListData)
                                {
                                    isSelected = true;
                                }
                                else
                                {
                                    isSelected = false;
                                }
                                // A date that is missing or in any other format is shown as
                                // received.
                                DateTime startDate, endDate;
                                // Dates in yyyy-MM-dd are shortened to yy.MM.dd; a null format
                                // provider means the current culture is used for parsing.
                                var startDateString = DateTime.TryParseExact(ChallengeList[i].ChallengeStartDate, "yyyy-MM-dd", null, DateTimeStyles.None, out startDate) ? startDate.ToString("yy.MM.dd") : ChallengeList[i].ChallengeStartDate;
                                var endDateString = DateTime.TryParseExact(ChallengeList[i].ChallengeEndDate, "yyyy-MM-dd", null, DateTimeStyles.None, out endDate) ? endDate.ToString("yy.MM.dd") : ChallengeList[i].ChallengeEndDate;
                                // D_Day is read as a signed count: 3 gives "D-3", -2 gives "D+2",
                                // and 0 or an unparseable value gives "D-0", each after the
                                // resource prefix. TryParse resets nDDay to 0 on failure, so no
                                // value carries over from the previous item.
                                int.TryParse(ChallengeList[i].D_Day, out nDDay);
                                string D_Day;
                                if ( nDDay > 0 )
                                    D_Day = AppResources.challenge_main_selectchallengepage_6 + "D-" + Math.Abs(nDDay);
                                else if (nDDay < 0)
                                    D_Day = AppResources.challenge_main_selectchallengepage_6 + "D+" + Math.Abs(nDDay);
                                else
                                    D_Day = AppResources.challenge_main_selectchallengepage_6 + "D-0";

                                // The item counts as running when the server's IsEnd is false.
                                ChallengeListModel item = new ChallengeListModel(ChallengeList[i], ChallengeList[i].ChallengeName, startDateString + " ~ " + endDateString, ChallengeList[i].AchieveRate, ChallengeList[i].D_Day, !ChallengeList[i].IsEnd, isSelected);
                                // Running items show the D-day and the second template; a missing
                                // or "-" rate puts "-" in the placeholder and drops the "%",
                                // otherwise a rate of 85 yields the resource text followed by "
                                // 85%".
                                if (item.IsRunning)
                                {
                                    string achievement = "";
                                    if (string.IsNullOrEmpty(item.ChallengeAchievement) || (item.ChallengeAchievement == "-"))
                                    {
                                        achievement = cancelState.Replace("#VALUE#", "-").Replace("%", "");
                                    }
                                    else
                                    {
                                        achievement = item.ChallengeAchievement.ToString();
                                        achievement = cancelState.Replace("#VALUE#", item.ChallengeAchievement.ToString());
                                    }
                                    item.RunningText = AppResources.challenge_main_selectchallengepage_5;
                                    item.State = D_Day + " / " + achievement;
                                }
                                else
                                {
                                    // Finished items show item.ChallengePeorid instead of the
                                    // D-day and use the first template, with the same "-"
                                    // handling.
                                    string achievement = "";
                                    if (string.IsNullOrEmpty(item.ChallengeAchievement) || (item.ChallengeAchievement == "-"))
                                    {
                                        achievement = f_getState.Replace("#VALUE#", "-").Replace("%", "");
                                    }
                                    else
                                    {
                                        achievement = item.ChallengeAchievement.ToString();
                                        achievement = f_getState.Replace("#VALUE#", item.ChallengeAchievement.ToString());
                                    }
                                    item.RunningText = AppResources.challenge_main_selectchallengepage_6;
                                    item.State = item.ChallengePeorid + " / " + achievement;
                                }
                                // Items are appended and the collection is not cleared here, so
                                // each successful call adds to whatever the list already holds.
                                ChallengeListView.Add(item);
                                // Selecting inside the loop raises EvtSelectChallengeID for each
                                // matching item in turn; if several match, the last one ends up as
                                // SelectedItem.
                                if (isSelected)
                                {
                                    SelectedItem = item;
                                }
                            }
                        }
                        xmalIsBusy = false;
                        // IsNoData reflects the whole collection, not just this response.
                        if (ChallengeListView.Count > 0)
                        {
                            IsNoData = false;
                        }
                        else
                        {
                            IsNoData = true;

                        }

                        OnPropertyChanged("");
                        evtLoading?.Invoke(null, false);
                    });
                }
                else
                {
                    // A failed request shows the empty state and ends the loading indicator.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - GetMyChallenge() Fail");
                        xmalIsBusy = false;
                        evtLoading?.Invoke(null, false);
                        IsNoData = true;
                        OnPropertyChanged("");
                    });
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown before the main-thread posts land here; the posted
                // lambdas run later, outside this try.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                evtLoading?.Invoke(null, false);
            }
            return 0;
        }
        #endregion
    }
}
