/*
 * Shows one mission as a card: a colored category badge, the mission name, an achievement graph, a
 * streak count, and the days and times the mission repeats. SetMissionData must run first, because
 * it builds the week and time lists that the edit pages, the summary labels and both request
 * builders read. Tapping a setup control creates an edit page and hands it to the host through
 * evtShowPage. When that page saves, its list replaces the stored one and RequestSetMissionAlarm
 * posts the days and times through a new view model; success refreshes the labels and raises
 * evtUpdate, failure shows the returned text through evtMessageBox. RequestSetMissionStop posts a
 * stop request; success switches the card to its stopped layout and raises evtCompleteMissionStop
 * on the main thread.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;

using RenvoVio.X.Base.Resource.Resx;

using System.Net.Http;

using RenvoVio.X.Challenge.UI.Base;

using RenvoVio.X.Base.Interface;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;


namespace RenvoVio.X.Challenge.UI.Mission
{
	public partial class MyMissionReportCardView : ContentView, IDisposable
    {
        #region Local Variables
        private EditMyMissionWeekPage           m_EditMyMissionWeekPage         = null;
        private EditMyMissionTimesPage_New      m_EditMyMissionTimesPage        = null;
        /// <summary>
        /// Seven entries, WeekIndex 0 to 6 for SU to SA, built in SetMissionData and replaced whole
        /// when the week page saves.
        /// </summary>
        public List<ClsEditWeek>                m_EditWeeItems                  = null;
        /// <summary>
        /// One entry per comma-separated code in MissionTime, all checked at first; replaced whole
        /// when the times page saves.
        /// </summary>
        public List<ClsEditTime>                m_MyMissionTimes                = null;
        /// <summary>
        /// Sent as MissionLibraryID in both the alarm and the stop request.
        /// </summary>
        private string                          m_strMissionLibraryID           = null;
        
        /// <summary>
        /// Kept so SetTime_Clicked can pass its DefaultMissionTime to the times page.
        /// </summary>
        MissionReportMissionListModel           m_MissionReportMissionListModel = null;
        /// <summary>
        /// Each request creates a new view model; this field holds only the most recent one.
        /// </summary>
        MyMissionReportCardViewModel            myMissionReportCardViewModel    = null;
        /// <summary>
        /// The graph currently in gridAchieveGraph, so the next SetAchievementGraph call can remove
        /// and dispose it.
        /// </summary>
        private ClsAchieveGraph                 m_achieveGraph                  = null;

        #endregion

        #region Events
        /// <summary>
        /// evtMessageBox, evtShowPage and evtStopMission are invoked without a null check, so the
        /// host must subscribe to them before the matching actions can happen.
        /// </summary>
        public event EvtMessageBox                  evtMessageBox           = null;
        public event EventHandler<ContentPage>      evtShowPage             = null;
        public event EventHandler                   evtStopMission          = null;
        public event EventHandler<bool>             EvtIsLoading            = null;
        public event EventHandler                   evtClose                = null;
        public event EventHandler                   evtUpdate               = null;
        public event EventHandler                   evtCompleteMissionStop  = null;
        #endregion

        /// <summary>
        /// Set at the start of Dispose(bool) so later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        public MyMissionReportCardView()
        {
            InitializeComponent();
        }

        public void SetMissionData(MissionReportMissionListModel data)
        {
            // The library ID and the whole model are stored first, because later requests and the
            // times page read them.
            m_strMissionLibraryID = data.MissionLibraryID;
            m_MissionReportMissionListModel = data;

            string colorString = "#000000";
            string categoryText = AppResources.challenge_mission_mymission_today_5;
            // Maps the category code to a badge color and label; an unknown or missing code keeps
            // black and the _5 label, which are also the starting values.
            switch (data.MissionCategory) 
            {
                case "CHECK":
                    colorString = "#00BCD4";
                    categoryText = AppResources.challenge_mission_mymission_today_4;
                    break;
                case "NUTRITION":
                    colorString = "#8BC34A";
                    categoryText = AppResources.challenge_mission_mymission_today_1;
                    break;
                case "EXERCISE":
                    colorString = "#E91E63";
                    categoryText = AppResources.challenge_mission_mymission_today_2;
                    break;
                case "LIFE":
                    colorString = "#3F51B5";
                    categoryText = AppResources.challenge_mission_mymission_today_3;
                    break;

                default:
                    colorString = "#000000";
                    categoryText = AppResources.challenge_mission_mymission_today_5;
                    break;
            }

            layoutCategory.BorderColor = Color.FromHex(colorString);
            layoutCategory.BackgroundColor = Color.FromHex(colorString);
            lblCategoryName.Text        = categoryText;

            lblMissionName.Text         = data.MissionName;
            
            SetAchievementGraph(data);

            int challengeNumber = 0;
            // An empty or non-numeric MissionContinueCount leaves challengeNumber at 0.
            int.TryParse(data.MissionContinueCount, out challengeNumber);
            
            string resultText = AppResources.challenge_mission_mymission_42;
            // The text caps at 10: a count of 12 uses the _59 text with "10", a count of 3 uses
            // the _43 text with "3", and 0 keeps the _42 text.
            if (challengeNumber >= 10)
            {
                resultText = AppResources.challenge_mission_mymission_59.Replace("#COUNT#", "10");
            }
            else if (challengeNumber != 0)
            {
                resultText = AppResources.challenge_mission_mymission_43.Replace("#COUNT#", data.MissionContinueCount);
            }

            achievementCountView.ResultMent = resultText;

            achievementCountView.TotalCount = 10;
            // The count is passed uncapped, so a count of 12 is drawn against a total of 10.
            achievementCountView.AchievementCount = challengeNumber;
            
            // Any status other than "ING" switches to the stopped layout; there is no return here,
            // so the rest of the setup still runs.
            if (data.MissionStatus != "ING") 
            {
                SetMissionStop();
            }

            // When the user's challenge has ended, the setup and stop controls are hidden and the
            // method returns before the week and time lists are built, so they keep their previous
            // values, which are null on the first call.
            if(ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                layoutSetup.IsVisible   = false;
                gridStop.IsVisible      = false;
                return;
            }
            else
            {
                layoutSetup.IsVisible   = true;
                gridStop.IsVisible      = true;
            }

            // Essential missions hide only the stop control; setup stays visible.
            if (data.IsEssential)
                gridStop.IsVisible = false;

            #region - 요일 설정 -
            // A day is checked when its code appears anywhere in MissionWeek, so "MO,WE" checks
            // indices 1 and 3.
            m_EditWeeItems = new List<ClsEditWeek>() {
                new ClsEditWeek() { WeekIndex = 0, WeekTitle = AppResources.challenge_mission_mymission_33, WeekShortTitle = AppResources.challenge_mission_mymission_47, IsWeekChecked = data.MissionWeek.Contains("SU") },
                new ClsEditWeek() { WeekIndex = 1, WeekTitle = AppResources.challenge_mission_mymission_34, WeekShortTitle = AppResources.challenge_mission_mymission_48, IsWeekChecked = data.MissionWeek.Contains("MO") },
                new ClsEditWeek() { WeekIndex = 2, WeekTitle = AppResources.challenge_mission_mymission_35, WeekShortTitle = AppResources.challenge_mission_mymission_49, IsWeekChecked = data.MissionWeek.Contains("TU") },
                new ClsEditWeek() { WeekIndex = 3, WeekTitle = AppResources.challenge_mission_mymission_36, WeekShortTitle = AppResources.challenge_mission_mymission_50, IsWeekChecked = data.MissionWeek.Contains("WE") },
                new ClsEditWeek() { WeekIndex = 4, WeekTitle = AppResources.challenge_mission_mymission_37, WeekShortTitle = AppResources.challenge_mission_mymission_51, IsWeekChecked = data.MissionWeek.Contains("TH") },
                new ClsEditWeek() { WeekIndex = 5, WeekTitle = AppResources.challenge_mission_mymission_38, WeekShortTitle = AppResources.challenge_mission_mymission_52, IsWeekChecked = data.MissionWeek.Contains("FR") },
                new ClsEditWeek() { WeekIndex = 6, WeekTitle = AppResources.challenge_mission_mymission_39, WeekShortTitle = AppResources.challenge_mission_mymission_53, IsWeekChecked = data.MissionWeek.Contains("SA") }
            };

            setRepeatWeeks();
            #endregion

            #region - 시간 설정 -
            m_MyMissionTimes = new List<ClsEditTime>();

            // For example, "07:00,21:30" yields entries 0 and 1, both checked, with display names
            // from SetAlarmText.
            if (!string.IsNullOrEmpty(data.MissionTime)) 
            {
                string[] missionTimeArray = data.MissionTime.Split(',');
                for (int i = 0; i < missionTimeArray.Length; i++) 
                {
                    m_MyMissionTimes.Add(new ClsEditTime() {
                        TimeIndex = i,
                        TimeCode = missionTimeArray[i],
                        TimeName = SetAlarmText(missionTimeArray[i]),
                        IsTimeChecked = true
                    });
                }
            }

            SetAlarmTime();

            #endregion
        }

        /// <summary>
        /// A fixed date is prefixed so DateTime.Parse reads the code as a time of day. The en-US
        /// "tt h:mm" format gives English AM or PM, which is then swapped for the localized
        /// strings, so "21:30" becomes the PM string followed by "9:30". If parsing fails the code
        /// is returned unchanged.
        /// </summary>
        private string SetAlarmText(string strTime)
        {
            string strResult = strTime;

            try
            {
                strResult = DateTime.Parse("2018-01-01 " + strResult).ToString("tt h:mm",
                     System.Globalization.CultureInfo.CreateSpecificCulture("en-US"))
                     .Replace("AM", AppResources.common_string_6)
                     .Replace("PM", AppResources.common_string_7);
            }
            catch (Exception)
            {
            }

            return strResult;
        }

        private void SetAchievementGraph(MissionReportMissionListModel data)
        { 
            int graphWidth = 150;
            // 328 / 3.85 is about 85.19, and times 1.85 is about 157.6. That exceeds graphWidth,
            // so vFD is capped at 150 and truncation keeps it at 150.
            float vFD = (float)(328 / 3.85f) * 1.85f;
            vFD = vFD > graphWidth ? graphWidth : vFD;
            vFD = (int)vFD;

            float missionRate = 0;
            // MissionRate is parsed as a float and truncated, so "75.9" gives 75, and unparseable
            // text gives 0.
            float.TryParse(data.MissionRate, out missionRate);
            int intMissionRate = (int)missionRate;

            int intMissionTotal = 0;
            int intMissionComplete = 0;

            int.TryParse(data.MissionTotalCount, out intMissionTotal);
            int.TryParse(data.MissionCompleteCount, out intMissionComplete);
            
            // Levels by rate: above 80 gives 5, 61 to 80 gives 4, 41 to 60 gives 3, 21 to 40 gives
            // 2, and the rest give 1. A rate of 75 gives level 4.
            int level = 1;
            if (intMissionRate > 80)
                level = 5;
            else if (intMissionRate > 60)
                level = 4;
            else if (intMissionRate > 40)
                level = 3;
            else if (intMissionRate > 20)
                level = 2;

            // The old graph is removed and disposed, so repeated SetMissionData calls do not stack
            // graphs in the grid.
            if (m_achieveGraph != null)
            {
                this.gridAchieveGraph.Children.Remove(m_achieveGraph);
                m_achieveGraph.Dispose();
                m_achieveGraph = null;
            }

            // The sub-label is "complete / total", so counts of 3 and 10 give "3 / 10".
            // Unparseable counts show as 0.
            m_achieveGraph = new ClsAchieveGraph((float)(vFD), (float)(graphWidth), (float)intMissionRate, intMissionRate.ToString(), "%", 
                intMissionComplete.ToString() + " / " + intMissionTotal.ToString(), AppResources.challenge_mission_mymission_41, false, level);

            this.gridAchieveGraph.Children.Add(
                    m_achieveGraph);
            // The graph is placed in column 1 of gridAchieveGraph.
            Grid.SetColumn(m_achieveGraph, 1);

        }

        private void AddView_Clicked(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// This only raises evtStopMission and sends no request itself; RequestSetMissionStop is
        /// public for that.
        /// </summary>
        private void StopMission_Clicked(object sender, EventArgs e)
        {
            evtStopMission.Invoke(this, e);
        }
        
        /// <summary>
        /// A new week page is created on every tap, subscribed to its save event and given the
        /// current week list, then passed to the host to display.
        /// </summary>
        private void SetTimeRepeat_Clicked(object sender, EventArgs e)
        {
            if(m_EditMyMissionWeekPage != null)
            {
                m_EditMyMissionWeekPage = null;
            }
            m_EditMyMissionWeekPage = new EditMyMissionWeekPage();
            m_EditMyMissionWeekPage.evtSave += M_EditMyMissionWeekPage_EvtSave;
            m_EditMyMissionWeekPage.InitData(m_EditWeeItems);

            evtShowPage.Invoke(
                sender, (ContentPage)m_EditMyMissionWeekPage);
        }
        
        /// <summary>
        /// Reads DefaultMissionTime from the stored model, so SetMissionData must have run before
        /// this tap.
        /// </summary>
        private void SetTime_Clicked(object sender, EventArgs e)
        {
            if(m_EditMyMissionTimesPage != null)
            {
                m_EditMyMissionTimesPage = null;
            }

            m_EditMyMissionTimesPage = new EditMyMissionTimesPage_New();
            m_EditMyMissionTimesPage.evtSave += M_EditMyMissionTimesPage_EvtSave;
            m_EditMyMissionTimesPage.DefaultMissionTime = this.m_MissionReportMissionListModel.DefaultMissionTime;
            m_EditMyMissionTimesPage.InitData(m_MyMissionTimes);  

            evtShowPage.Invoke(sender, (ContentPage)m_EditMyMissionTimesPage);
        }

        /// <summary>
        /// Only shows a message box with a fixed text and a single button.
        /// </summary>
        private void WriteMissionStory_Clicked(object sender, EventArgs e)
        {
            evtMessageBox.Invoke("", "WriteMissionStory_Clicked", new string[] { AppResources.challenge_main_mainview_4 });
        }

        /// <summary>
        /// Switches the card to its stopped layout. layoutSetup and gridStop are left as they are;
        /// SetMissionData decides those separately.
        /// </summary>
        public void SetMissionStop()
        {
            pnlStopMission.IsVisible = true;
            gridSetupline.IsVisible = false;
            gridSetupSection.IsVisible = false;
            gridRepeatWeeks.IsVisible = false;
            gridRepeatTimes.IsVisible = false;
        }

        /// <summary>
        /// Joins the short titles of checked days with ", ", in list order. All seven checked shows
        /// the _30 text instead, and no checked days leaves the label unchanged.
        /// </summary>
        private void setRepeatWeeks()
        {
            string result = string.Empty;
            int dayExists = 0;

            if (m_EditWeeItems == null)
            {
                return;
            }

            for (int i = 0; i < m_EditWeeItems.Count; i++)
            {
                if (m_EditWeeItems[i].IsWeekChecked)
                {
                    if (dayExists > 0)
                    {
                        result += ", ";
                    }

                    result += m_EditWeeItems[i].WeekShortTitle;
                    dayExists++;
                }
            }

            if (result != null && result.Length > 0)
            {
                if (dayExists >= 7)
                {
                    this.lblRepeatWeeks.Text = AppResources.challenge_mission_mymission_30;
                    return;
                }

                this.lblRepeatWeeks.Text = result;
            }
        }
        
        /// <summary>
        /// Joins the display names of checked times with ", ". Unlike the week label, an empty
        /// result shows the _40 text.
        /// </summary>
        private void SetAlarmTime()
        {
            string result = string.Empty;
            int timeExists = 0;

            if (m_MyMissionTimes == null)
            {
                return;
            }

            for (int i = 0; i < m_MyMissionTimes.Count; i++)
            {
                if (m_MyMissionTimes[i].IsTimeChecked)
                {
                    if (timeExists > 0)
                    {
                        result += ", ";
                    }

                    result += m_MyMissionTimes[i].TimeName;
                    timeExists++;
                }
            }
            
            if (result != null && result.Length > 0)
            {
                this.lblRepeatTimes.Text = result;
            }
            else
            {
                this.lblRepeatTimes.Text = AppResources.challenge_mission_mymission_40;
            }
        }

        /// <summary>
        /// The week page is closed through evtClose before the request goes out; the labels refresh
        /// only when the request succeeds.
        /// </summary>
        private void M_EditMyMissionWeekPage_EvtSave(object sender, List<ClsEditWeek> e)
        {
            m_EditWeeItems = e;
            evtClose?.Invoke(sender, null);
            RequestSetMissionAlarm();
        }

        /// <summary>
        /// Unlike the week save, this handler raises no evtClose.
        /// </summary>
        private void M_EditMyMissionTimesPage_EvtSave(object sender, List<ClsEditTime> e)
        {
            m_MyMissionTimes = e;
            RequestSetMissionAlarm();
        }

        /// <summary>
        /// Raised with a null sender.
        /// </summary>
        private void SetIsLoading(bool isLoad)
        {
            EvtIsLoading?.Invoke(null, isLoad);
        }

        /// <summary>
        /// Posts the current days and times as form fields, together with the challenge, user and
        /// device values. The result handler is subscribed after the request call, so the result is
        /// handled only if the view model raises its event after that call returns.
        /// </summary>
        private void RequestSetMissionAlarm()
        {
            SetIsLoading(true);
            // Both strings come from the stored lists, so SetMissionData must have built them
            // first.
            string missionWeek = GetMissionWeekData();
            string missionTime = GetMissionTimeData();

            ClsVariableSettings clsVariableSettings = ClsInterfaceSettings.getInstance();
            
            if(myMissionReportCardViewModel != null)
            {
                myMissionReportCardViewModel = null;
            }

            myMissionReportCardViewModel = new MyMissionReportCardViewModel();            
            myMissionReportCardViewModel.RequestSetMissionAlarm(
                new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string,string>("ChallengeID"       , clsVariableSettings.ChallengeID),
                    new KeyValuePair<string,string>("CUID"              , clsVariableSettings.CUID),
                    new KeyValuePair<string,string>("MissionLibraryID"  , m_strMissionLibraryID),
                    new KeyValuePair<string,string>("MissionWeek"       , missionWeek),
                    new KeyValuePair<string,string>("MissionTime"       , missionTime),
                    new KeyValuePair<string,string>("LanguageCode"      , Settings.GeneralServerLanguage),
                    new KeyValuePair<string,string>("CountryCode"       , RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string,string>("AppType"           , ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string,string>("AppVersion"        , ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string,string>("OSVersion"         , ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string,string>("PhoneModel"        , ClsInterfaceSettings.getInstance().PhoneModel),
                })
            );
            myMissionReportCardViewModel.EvtSetMissionAlarmResult += MyMissionReportCardViewModel_EvtSetMissionAlarmResult;
        }
        
        /// <summary>
        /// Posts a stop request with the IDs and device values; no week or time fields are sent.
        /// The loading indicator stays on until the result handler turns it off.
        /// </summary>
        public void RequestSetMissionStop()
        {
            SetIsLoading(true);

            string missionWeek = GetMissionWeekData();
            string missionTime = GetMissionTimeData();

            if(myMissionReportCardViewModel != null)
            {
                myMissionReportCardViewModel = null;
            }

            myMissionReportCardViewModel = new MyMissionReportCardViewModel();            
            myMissionReportCardViewModel.RequestSetMissionStop(
                new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string,string>("ChallengeID"       , ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string,string>("CUID"              , ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string,string>("MissionLibraryID"  , m_strMissionLibraryID),
                    new KeyValuePair<string,string>("LanguageCode"      , Settings.GeneralServerLanguage),
                    new KeyValuePair<string,string>("CountryCode"       , RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string,string>("AppType"           , ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string,string>("AppVersion"        , ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string,string>("OSVersion"         , ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string,string>("PhoneModel"        , ClsInterfaceSettings.getInstance().PhoneModel),
                })
            );
            myMissionReportCardViewModel.EvtSetMissionStopResult += MyMissionReportCardViewModel_EvtSetMissionStopResult;
        }

        /// <summary>
        /// An empty result means success: the card switches to its stopped layout and
        /// evtCompleteMissionStop is raised on the main thread. A non-empty result is shown as a
        /// message with one button.
        /// </summary>
        private void MyMissionReportCardViewModel_EvtSetMissionStopResult(object sender, string result)
        {
            SetIsLoading(false);
            
            if (string.IsNullOrEmpty(result))
            {
                SetMissionStop();
                Device.BeginInvokeOnMainThread(() =>
                {
                    evtCompleteMissionStop?.Invoke(sender, null);
                });
            }
            else
            {
                evtMessageBox.Invoke("", result, new string[] { AppResources.common_string_1 });
            }
        }

        /// <summary>
        /// Comma-joins the TimeCode of each checked entry, for example "07:00,21:30". This is the
        /// same form SetMissionData splits.
        /// </summary>
        private string GetMissionTimeData()
        {
            string missionTime = string.Empty;

            for (int i = 0; i < m_MyMissionTimes.Count; i++)
            {
                if (m_MyMissionTimes[i].IsTimeChecked)
                {
                    if(!string.IsNullOrEmpty(missionTime))
                    {
                        missionTime += ",";
                    }

                    missionTime += m_MyMissionTimes[i].TimeCode;
                }
            }

            return missionTime;
        }

        /// <summary>
        /// Appends the code plus a comma for each checked day, according to WeekIndex, then trims
        /// the final comma. Sunday and Friday checked gives "SU,FR", and none checked gives an
        /// empty string. These are the codes SetMissionData searches for.
        /// </summary>
        private string GetMissionWeekData()
        {
            string missionWeek = string.Empty;

            for (int i = 0; i < m_EditWeeItems.Count; i++)
            {
                switch(m_EditWeeItems[i].WeekIndex)
                {
                    case 0:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "SU," : "";
                        break;
                    case 1:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "MO," : "";
                        break;
                    case 2:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "TU," : "";
                        break;
                    case 3:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "WE," : "";
                        break;
                    case 4:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "TH," : "";
                        break;
                    case 5:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "FR," : "";
                        break;
                    case 6:
                        missionWeek += m_EditWeeItems[i].IsWeekChecked ? "SA," : "";
                        break;
                }
            }

            if(missionWeek.Length > 0)
            {
                missionWeek = missionWeek.Substring(0, missionWeek.Length - 1);
            }

            return missionWeek;
        }

        /// <summary>
        /// On success the labels are rebuilt from the lists stored at save time, and evtUpdate is
        /// raised. On failure those lists already hold the new values, but the labels keep their
        /// old text.
        /// </summary>
        private void MyMissionReportCardViewModel_EvtSetMissionAlarmResult(object sender, string result)
        {
            SetIsLoading(false);
            
            if (string.IsNullOrEmpty(result))
            {
                setRepeatWeeks();
                SetAlarmTime();
                evtUpdate?.Invoke(this, null);
            }
            else
            {
                evtMessageBox.Invoke("", result, new string[] { AppResources.common_string_1 });
            }
        }

        /// <summary>
        /// Sets the flag first, then disposes the edit pages and the graph, clears
        /// resourceDictionary, removes subviews from pnlMissionCard, and clears and drops the lists
        /// and models.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if(m_EditMyMissionWeekPage != null) m_EditMyMissionWeekPage.Dispose();
                m_EditMyMissionWeekPage = null;

                if (m_EditMyMissionTimesPage != null) m_EditMyMissionTimesPage.Dispose();
                m_EditMyMissionTimesPage = null;
                
                if (resourceDictionary != null) resourceDictionary.Clear();
                resourceDictionary = null;


                if (m_achieveGraph != null) m_achieveGraph.Dispose();
                m_achieveGraph = null;

                CommonUtils.RemoveSubview(pnlMissionCard);

                if (m_EditWeeItems != null) m_EditWeeItems.Clear();
                m_EditWeeItems = null;
                
                if (m_MyMissionTimes != null) m_MyMissionTimes.Clear();
                m_MyMissionTimes = null;

                m_MissionReportMissionListModel = null;
                myMissionReportCardViewModel = null;

            }
        }


        /// <summary>
        /// Calls Dispose(true); later calls do nothing because of disposedValue.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

    }
}
