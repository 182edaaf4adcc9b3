/*
 * Shows one mission-library entry so the user can choose repeat weekdays and times and submit it
 * as their own mission. InitData must run after MissionData is assigned: it builds the view model,
 * seeds five time slots from the mission's default times and binds the page. The week and time
 * buttons open modal editor pages, and their save events write the chosen lists back into the view
 * model. The complete button packs the selections with account and device settings into form
 * content and hands it to the view model, which posts it and reports back through PropertyChanged
 * as "Complete_Clicked" or "Complete_Fail". evtClose and evtComplete pass the outcome on to the
 * host.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class AddMyMissionPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Must be set before InitData. Complete_Clicked reads MissionLibraryID from it, and a
        /// successful save sets its IsMyMission flag.
        /// </summary>
        public MissionLibraryModel MissionData { get; set; }
        AddMyMissionPageViewModel addMyMissionPageViewModel;
        /// <summary>
        /// Shows two buttons when two or more names are given and one button for exactly one name.
        /// It shows nothing when no names are given, and it ignores names past the second.
        /// </summary>
        private void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            if (strButtonName.Length >= 2)
            {
                base.DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            }
            else if (strButtonName.Length == 1)
            {
                base.DisplayAlert(strTitle, strMent, strButtonName[0]);
            }
        }
        public event EventHandler evtClose;
        public event EventHandler evtComplete;

        public AddMyMissionPage()
        {
            this.InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A one-shot timer forces a full garbage collection one second after the page leaves
            // the screen. Returning false stops the timer from firing again.
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(System.GC.MaxGeneration);
                return false;
            });
        }
        /// <summary>
        /// Both handlers are attached before MissionLibrary is assigned, so the setter's refresh
        /// notification already reaches this page. RepeatTimesCode is taken from
        /// DefaultMissionTime, a comma-separated list of time codes that SetDefaultRepeatTime
        /// expands into slots.
        /// </summary>
        public void InitData()
        {
            // The page's DefaultResource is passed in because the view model reads its text
            // colours from it.
            addMyMissionPageViewModel = new AddMyMissionPageViewModel(this, DefaultResource);
            addMyMissionPageViewModel.evtLoadingClose += AddMyMissionPageViewModel_evtLoadingClose;
            addMyMissionPageViewModel.PropertyChanged += AddMyMissionPageViewModel_PropertyChanged;
            addMyMissionPageViewModel.MissionLibrary = MissionData;
            addMyMissionPageViewModel.RepeatTimesCode = MissionData.DefaultMissionTime;

            SetDefaultRepeatTime();

            this.BindingContext = addMyMissionPageViewModel;
            // The card view binds straight to the mission model, whose full-description flags the
            // MissionLibrary setter has just forced on.
            pnlMissionCardView.BindingContext = addMyMissionPageViewModel.MissionLibrary;
        }
        private void AddMyMissionPageViewModel_evtLoadingClose(object sender, EventArgs e)
        {
            this.SetIsLoading(false);
        }

        /// <summary>
        /// Always leaves at least five slots. Each code in RepeatTimesCode becomes a checked slot,
        /// and empty places up to five are filled with unchecked copies of the first slot, or of
        /// the current time when there are no codes. For example, "07:00,21:30" gives checked slots
        /// 0 and 1 and unchecked slots 2–4 holding 07:00. RepeatTimesCode must not be null, because
        /// Trim is called on it.
        /// </summary>
        private void SetDefaultRepeatTime()
        {
            List<ClsEditTime> editTimeList = new List<ClsEditTime>();

            DateTime tmpDateTime = DateTime.Now;
            string tmpTimeName = string.Empty;
            if (!string.IsNullOrEmpty(addMyMissionPageViewModel.RepeatTimesCode.Trim()))
            {
                string[] timeCodes = addMyMissionPageViewModel.RepeatTimesCode.Split(',');
                string timeName = string.Empty;
                for (int i = 0; i < timeCodes.Length; i++)
                {
                    if (!string.IsNullOrEmpty(timeName))
                    {
                        timeName += ", ";
                    }
                    // Today's date is prefixed only so the code parses as a full DateTime. If
                    // parsing fails, tmpDateTime becomes DateTime.MinValue and the slot name reads
                    // as midnight.
                    DateTime.TryParse(tmpDateTime.ToString("yyyy-MM-dd") + " " + timeCodes[i], out tmpDateTime);
                    // en-US formatting makes "tt" produce "AM" or "PM", which are then swapped for
                    // the localized strings. The marker comes first, so 21:30 gives "PM 9:30"
                    // before the swap.
                    tmpTimeName = tmpDateTime.ToString("tt h:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")).Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);
                    timeName += tmpTimeName;
                    // TimeCode keeps the raw code text rather than the parsed value, so the code
                    // later sent to the server is unchanged.
                    editTimeList.Add(new ClsEditTime { TimeIndex = i, TimeCode = timeCodes[i], TimeName = tmpTimeName, IsTimeChecked = true });

                }
            }

            tmpDateTime = DateTime.Now;
            // A 24-hour code such as "14:05" pairs with a display name such as "PM 2:05".
            string currentTimeCode = tmpDateTime.ToString("HH:mm");
            string currentTimeName = tmpDateTime.ToString("tt h:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")).Replace("AM", AppResources.common_string_6).Replace("PM", AppResources.common_string_7);

            if (editTimeList.Count >0)
            {
                currentTimeCode = editTimeList[0].TimeCode;
                currentTimeName = editTimeList[0].TimeName;
            }

            for (int i = editTimeList.Count; i < 5; i++)
            {
                editTimeList.Add(new ClsEditTime { TimeIndex = i, TimeCode = currentTimeCode, TimeName = currentTimeName, IsTimeChecked = false });
            }

            // Guarantees that at least one slot is checked, even when every slot was filled from
            // the current time.
            editTimeList[0].IsTimeChecked = true;
            addMyMissionPageViewModel.MyMissionTimes = editTimeList;
            // The label shows only the first slot's name, even when several codes were parsed.
            lblRepeatTimes.Text = currentTimeName;

            // Marks the time as set, so the view model's HttpPostContent setter accepts the
            // default times without the editor being opened.
            addMyMissionPageViewModel.IsTimeSet = true;
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            this.evtClose(sender, e);
        }

        private void SetIsLoading(bool isLoading)
        {
            overlay.IsVisible = isLoading;
        }

        private void Complete_Clicked(object sender, EventArgs e)
        {
            // The overlay stays up until the view model raises evtLoadingClose or reports the save
            // result through PropertyChanged.
            this.SetIsLoading(true);

            // Both null and the literal "(null)" become an empty string, so the MissionTime field
            // is sent empty.
            if (addMyMissionPageViewModel.RepeatTimesCode == "(null)" || addMyMissionPageViewModel.RepeatTimesCode == null)
            {
                addMyMissionPageViewModel.RepeatTimesCode = "";
            }

            // MissionWeek carries RepeatWeeksCode, whose day codes are joined with ", ".
            // MissionTime carries time codes joined with ",".
            HttpContent content = new FormUrlEncodedContent(new[]
                                        {
                                            new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                                            new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                                            new KeyValuePair<string, string>("MissionLibraryID", this.MissionData.MissionLibraryID),
                                            new KeyValuePair<string, string>("MissionWeek", addMyMissionPageViewModel.RepeatWeeksCode),
                                            new KeyValuePair<string, string>("MissionTime", addMyMissionPageViewModel.RepeatTimesCode),
                                            new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                                            new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                                            new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                                            new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                                            new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                                            new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                                        });
            
            // Assigning this property runs the view model's setter. The setter checks IsTimeSet
            // and starts the POST, and the result returns through PropertyChanged.
            this.addMyMissionPageViewModel.HttpPostContent = content;
        }
        EditMyMissionWeekPage m_EditMyMissionWeekPage;
        EditMyMissionTimesPage_New m_EditMyMissionTimesPage;
        /// <summary>
        /// Any earlier editor reference is dropped without being disposed. A new editor is then
        /// built from the current weekday items and pushed modally without animation.
        /// </summary>
        private void SetTimeRepeat_Clicked(object sender, EventArgs e)
        {
            if (m_EditMyMissionWeekPage != null)
            {
                m_EditMyMissionWeekPage = null;
            }
            m_EditMyMissionWeekPage = new EditMyMissionWeekPage();
            m_EditMyMissionWeekPage.evtSave += M_EditMyMissionWeekPage_EvtSave;
            m_EditMyMissionWeekPage.InitData(addMyMissionPageViewModel.EditWeeItems);
            Navigation.PushModalAsync(m_EditMyMissionWeekPage, false);
        }

        /// <summary>
        /// Works like the week editor. The time editor also receives the mission's
        /// DefaultMissionTime along with the current slots.
        /// </summary>
        private void SetTime_Clicked(object sender, EventArgs e)
        {
            if (m_EditMyMissionTimesPage != null)
            {
                m_EditMyMissionTimesPage = null;
            }
            m_EditMyMissionTimesPage = new EditMyMissionTimesPage_New();
            m_EditMyMissionTimesPage.evtSave += M_EditMyMissionTimesPage_EvtSave;
            m_EditMyMissionTimesPage.DefaultMissionTime = this.addMyMissionPageViewModel.MissionLibrary.DefaultMissionTime;
            m_EditMyMissionTimesPage.InitData(addMyMissionPageViewModel.MyMissionTimes);
            Navigation.PushModalAsync(m_EditMyMissionTimesPage, false);
        }

        /// <summary>
        /// Assigning EditWeeItems makes the view model recompute RepeatWeeks and RepeatWeeksCode.
        /// Both editors are then disposed, the modal page is popped, and the references are
        /// cleared.
        /// </summary>
        private void M_EditMyMissionWeekPage_EvtSave(object sender, List<ClsEditWeek> e)
        {
            addMyMissionPageViewModel.EditWeeItems = e;

            if (m_EditMyMissionWeekPage != null)
            {
                m_EditMyMissionWeekPage.Dispose();
            }
            if (m_EditMyMissionTimesPage != null)
            {
                m_EditMyMissionTimesPage.Dispose();
            }
            Navigation.PopModalAsync(false);
            m_EditMyMissionWeekPage = null;
            m_EditMyMissionTimesPage = null;
        }

        private void M_EditMyMissionTimesPage_EvtSave(object sender, List<ClsEditTime> e)
        {
            addMyMissionPageViewModel.MyMissionTimes = e;
            
            lblRepeatTimes.TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"];
            string time = string.Empty;
            string code = string.Empty;
            int selectCount = 0;
            // Joins the checked slots in list order: names with ", " and codes with ",". For
            // example, slots holding 07:00 and 21:30 give the code "07:00,21:30", which is the
            // same format SetDefaultRepeatTime splits.
            for (int i = 0; i < addMyMissionPageViewModel.MyMissionTimes.Count; i++)
            {
                if (addMyMissionPageViewModel.MyMissionTimes[i].IsTimeChecked)
                {
                    if (selectCount >0)
                    {
                        time += ", ";
                        code += ",";
                    }
                    time += addMyMissionPageViewModel.MyMissionTimes[i].TimeName;
                    code += addMyMissionPageViewModel.MyMissionTimes[i].TimeCode;
                    selectCount++;
                }
            }
            // When no slot is checked, RepeatTimesCode is cleared, the label changes to the
            // placeholder text and the time is marked as not set.
            if (time != null && time.Length > 0)
            {
                lblRepeatTimes.Text = time;
                
                addMyMissionPageViewModel.RepeatTimesCode = code;
            }
            else
            {
                lblRepeatTimes.Text = AppResources.challenge_mission_mymission_40;
                addMyMissionPageViewModel.RepeatTimesCode = code;
            }

            // IsTimeSet controls whether the HttpPostContent setter lets the mission be submitted.
            addMyMissionPageViewModel.IsTimeSet = selectCount > 0;

            if (m_EditMyMissionWeekPage != null)
            {
                m_EditMyMissionWeekPage.Dispose();
            }
            if (m_EditMyMissionTimesPage != null)
            {
                m_EditMyMissionTimesPage.Dispose();
            }
            m_EditMyMissionWeekPage = null;
            m_EditMyMissionTimesPage = null;
        }
        /// <summary>
        /// Disposes any open editors, forwards the close to the host through evtClose, and then
        /// clears both references.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_EditMyMissionWeekPage != null)
            {
                m_EditMyMissionWeekPage.Dispose();
            }
            if (m_EditMyMissionTimesPage != null)
            {
                m_EditMyMissionTimesPage.Dispose();
            }
            this.evtClose(sender, e);
            m_EditMyMissionWeekPage = null;
            m_EditMyMissionTimesPage = null;
        }

        /// <summary>
        /// The view model reports the save result through pseudo property names. Success hides the
        /// overlay, marks the mission as the user's own and raises evtComplete. Failure only hides
        /// the overlay. Other names, including the empty refresh name, are ignored.
        /// </summary>
        private void AddMyMissionPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Complete_Clicked")
            {
                this.SetIsLoading(false);
                this.MissionData.IsMyMission = true;
                this.evtComplete(sender, e);
            }
            else if (e.PropertyName == "Complete_Fail")
            {
                this.SetIsLoading(false);
            }
        }
        
        #region IDisposable implementation

        bool disposedValue = false;
        /// <summary>
        /// disposedValue makes the body run only once. It disposes any open editors, clears the
        /// resource dictionary, detaches the main grid and the overlay through
        /// CommonUtils.RemoveSubview, and drops the view model and mission references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                this.disposedValue = true;

                #region USING{...}
                if (m_EditMyMissionWeekPage != null)
                {
                    m_EditMyMissionWeekPage.Dispose();
                }
                m_EditMyMissionWeekPage = null;
                if (m_EditMyMissionTimesPage != null)
                {
                    m_EditMyMissionTimesPage.Dispose();
                }
                m_EditMyMissionTimesPage = null;
                #endregion


                if (this.resourceDictionary != null)
                {
                    this.resourceDictionary.Clear();
                }
                this.resourceDictionary = null;
                
                CommonUtils.RemoveSubview(this.gridMainView, null);
                CommonUtils.RemoveSubview(this.overlay, null);

                this.addMyMissionPageViewModel = null;
                this.MissionData = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
