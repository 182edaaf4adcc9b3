/*
 * Holds the state for adding a mission (the mission model, the weekday and time selections and
 * their display strings) and submits it to the server. Assigning MissionLibrary forces the model's
 * full-description flags on while remembering the old values. For entries with a StoryCUID, it
 * also builds the seven weekday items from DefaultMissionWeek. Assigning EditWeeItems recomputes
 * the weekday summary and code, and assigning HttpPostContent checks IsTimeSet before starting
 * SetMissionCreate. Results go back to the page as PropertyChanged with "Complete_Clicked" or
 * "Complete_Fail", while evtLoadingClose hides the loading overlay on early exits.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Challenge.UI.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class AddMyMissionPageViewModel : INotifyPropertyChanged
    {
        private const string URL_Set_MISSION_MISSIONCREAT = "SetMissionCreate";

        Page page;
        DefaultStyle DefaultResource;
        /// <summary>
        /// Keep the model's flag values from before the setter forced them on, so that a successful
        /// save can put them back.
        /// </summary>
        private bool m_OriginIsFullMissionDescription = false;
        private bool m_OriginIsFullMissionStoryContents = false;
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the check and the call
        /// cannot leave it null. Besides real property names, it also carries "" for a full refresh
        /// and the pseudo names that report the save result.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event EventHandler evtLoadingClose;

        MissionLibraryModel _missionLibrary;
        public MissionLibraryModel MissionLibrary
        {
            get
            {
                return _missionLibrary;
            }
            set
            {
                // A null assignment is ignored, and the previous model stays in place.
                if (value == null)
                {
                    return;
                }

                _missionLibrary = value;

                m_OriginIsFullMissionDescription = _missionLibrary.IsFullMissionDescription;
                m_OriginIsFullMissionStoryContents = _missionLibrary.IsFullMissionStoryContents;

                // Both flags stay forced on while the page is shown. SetMissionCreate restores
                // them only after a successful save.
                _missionLibrary.IsFullMissionDescription = true;
                _missionLibrary.IsFullMissionStoryContents = true;

                if (_missionLibrary != null )
                {
                    // The weekday items and the repeat-time text colour are prepared only when
                    // StoryCUID is not null.
                    if (_missionLibrary.StoryCUID != null)
                    {
                        // When the page calls InitData, MyMissionTimes has not been filled yet, so
                        // the gray placeholder text is used first.
                        if (MyMissionTimes == null || MyMissionTimes.Count <1)
                        {
                            RepeatTimes = AppResources.challenge_mission_mymission_57;
                            RepeatTimesTextColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                        }
                        else
                        {
                            RepeatTimesTextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
                        }


                        // The weekday list is built only once. A later MissionLibrary assignment
                        // keeps the days the user already chose.
                        if (EditWeeItems == null)
                        {
                            // A null DefaultMissionWeek skips building the list. An empty one is
                            // replaced by today's two-letter code, so a Wednesday gives "WE".
                            if (_missionLibrary.DefaultMissionWeek != null)
                            {
                                if (string.IsNullOrEmpty(_missionLibrary.DefaultMissionWeek))
                                {
                                    _missionLibrary.DefaultMissionWeek = DateTime.Now.DayOfWeek.ToString().ToUpper().Substring(0, 2);
                                }

                                // A day is checked when DefaultMissionWeek contains its code, so
                                // "MO, FR" checks Monday and Friday. Assigning through the
                                // property also runs setRepeatWeeks and a refresh.
                                this.EditWeeItems = new List<ClsEditWeek>()
                                {
                                        new ClsEditWeek { WeekIndex =0, WeekCode="SU", WeekTitle = AppResources.challenge_mission_mymission_33, WeekShortTitle= AppResources.challenge_mission_mymission_47, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("SU")?true:false },
                                        new ClsEditWeek { WeekIndex =1, WeekCode="MO", WeekTitle = AppResources.challenge_mission_mymission_34, WeekShortTitle= AppResources.challenge_mission_mymission_48, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("MO")?true:false },
                                        new ClsEditWeek { WeekIndex =2, WeekCode="TU", WeekTitle = AppResources.challenge_mission_mymission_35, WeekShortTitle= AppResources.challenge_mission_mymission_49, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("TU")?true:false },
                                        new ClsEditWeek { WeekIndex =3, WeekCode="WE", WeekTitle = AppResources.challenge_mission_mymission_36, WeekShortTitle= AppResources.challenge_mission_mymission_50, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("WE")?true:false },
                                        new ClsEditWeek { WeekIndex =4, WeekCode="TH", WeekTitle = AppResources.challenge_mission_mymission_37, WeekShortTitle=AppResources.challenge_mission_mymission_51, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("TH")?true:false },
                                        new ClsEditWeek { WeekIndex =5, WeekCode="FR", WeekTitle = AppResources.challenge_mission_mymission_38, WeekShortTitle= AppResources.challenge_mission_mymission_52, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("FR")?true:false },
                                        new ClsEditWeek { WeekIndex =6, WeekCode="SA", WeekTitle = AppResources.challenge_mission_mymission_39, WeekShortTitle=AppResources.challenge_mission_mymission_53, IsWeekChecked =_missionLibrary.DefaultMissionWeek.Contains("SA")?true:false }
                                };
                            }
                        }

                        this.setRepeatWeeks();
                    }
                }

                // An empty property name tells bindings that every property changed. The page's
                // own handler ignores it.
                this.OnPropertyChanged("");
            }

        }

        public bool IsTimeSet { get; set; }
        public bool IsBusy { get; private set; }

        HttpContent _httpPostContent;
        public HttpContent HttpPostContent
        {
            get
            {
                return _httpPostContent;
            }
            set
            {
                // A null value stores nothing. It only asks the page to hide its loading overlay.
                if (value == null)
                {
                    if (evtLoadingClose != null)
                    {
                        evtLoadingClose.Invoke(null, null);
                    }
                    return;
                }

                // Without a set time, the setter reports failure, shows an alert and hides the
                // overlay, and the content is not stored.
                if (IsTimeSet == false)
                {
                    this.OnPropertyChanged("Complete_Fail");
                    page.DisplayAlert(AppResources.challenge_mission_mymission_12, AppResources.challenge_mission_mymission_13, AppResources.common_string_1);
                    if (evtLoadingClose != null)
                    {
                        evtLoadingClose.Invoke(null, null);
                    }
                    return;
                }

                _httpPostContent = value;
                
                // The task is not awaited, so the setter returns at the first await inside
                // SetMissionCreate and the outcome arrives later through PropertyChanged.
                this.SetMissionCreate(this.HttpPostContent);
            }
        }
        public string RepeatWeeks { get; set; }
        public string RepeatTimes { get; set; }
        public string RepeatWeeksCode { get; set; }
        public string RepeatTimesCode { get; set; }
        public Color RepeatTimesTextColor { get; set; }

        List<ClsEditWeek> _editWeeItems;
        public List<ClsEditWeek> EditWeeItems
        {
            get
            {
                return _editWeeItems;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _editWeeItems = value;

                setRepeatWeeks();
                
                this.OnPropertyChanged("");
            }
        }

        public List<ClsEditTime> MyMissionTimes { get; set; }
       
        public AddMyMissionPageViewModel(Page page, DefaultStyle defaultResource)
        {
            this.page = page;
            this.DefaultResource = defaultResource;

            // page and DefaultResource are assigned first because the MissionLibrary setter may
            // read colours from DefaultResource. The empty model keeps MissionLibrary non-null
            // before the page sets the real one.
            MissionLibrary = new MissionLibraryModel();
        }

        public async Task<int> SetMissionCreate(HttpContent httpContent)
        {
            this.IsBusy = true;

            var net = new Network();
            var strServerURL = URL_Set_MISSION_MISSIONCREAT;
            // Posts the form content to the SetMissionCreate endpoint through
            // Network.HttpRequestAPI and waits for a result that exposes IsSuccess and ErrorMsg.
            var retValue = await net.HttpRequestAPI(strServerURL, httpContent, "challenge_v3", 10000);

            if (retValue.IsSuccess)
            {
                // The success work runs on the main thread, because the page's handler changes UI
                // elements. The original flags are restored before "Complete_Clicked" is raised.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsBusy = false;
                    this._missionLibrary.IsFullMissionDescription = this.m_OriginIsFullMissionDescription;
                    this._missionLibrary.IsFullMissionStoryContents = this.m_OriginIsFullMissionStoryContents;

                    this.OnPropertyChanged("Complete_Clicked");

                });
            }
            else
            {
                // 저장 실패
                this.IsBusy = false;
                // On failure, the page is told first, so it hides its overlay, and then the
                // server's error message is shown in an alert.
                this.OnPropertyChanged("Complete_Fail");
                await page.DisplayAlert("", retValue.ErrorMsg, AppResources.common_string_1);
            }

            // Returns 0 whether or not the save succeeded, so callers learn the result only from
            // PropertyChanged.
            return 0;
        }

        /// <summary>
        /// Joins the checked days in list order, Sunday first. Short titles and codes are both
        /// separated by ", ", so Monday plus Friday gives the code "MO, FR". When all seven days
        /// are checked, RepeatWeeks becomes the single every-day string. When none are checked,
        /// RepeatWeeksCode becomes empty and RepeatWeeks keeps its old value.
        /// </summary>
        private void setRepeatWeeks()
        {
            if (EditWeeItems == null)
            {
                return;
            }

            string weekStr = string.Empty;
            string weekCode = string.Empty;
            int selectCount = 0;

            for (int i = 0; i < EditWeeItems.Count; i++)
            {
                if (EditWeeItems[i].IsWeekChecked)
                {
                    if (selectCount >0)
                    {
                        weekStr += ", ";
                        weekCode += ", ";
                    }
                    weekStr += EditWeeItems[i].WeekShortTitle;
                    weekCode += EditWeeItems[i].WeekCode;
                    selectCount++;
                }
            }

            this.RepeatWeeksCode = weekCode;

            if (weekStr != null && weekStr.Length > 0)
            {
                if (selectCount>=7)
                {
                    this.RepeatWeeks = AppResources.challenge_mission_mymission_30;
                }
                else
                {
                    this.RepeatWeeks = weekStr;
                }
            }
        }
    }
}
