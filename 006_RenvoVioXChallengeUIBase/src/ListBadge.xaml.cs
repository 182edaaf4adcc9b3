/*
 * Displays a Syncfusion list of five embedded gallery images with random titles inside a
 * disposable content view, and defines the data models for challenge missions, the mission library
 * and the challenge dashboard responses. Most models are plain property bags, but several build
 * display text inside their setters and raise PropertyChanged for that derived property rather
 * than the one assigned. In the body-change model the setters chain: setting a numeric difference
 * writes its formatted text, which then rebuilds a combined "(recent/total)" string, so the
 * combined text is only complete after both related numbers have been set. TotalChangeRatio reads
 * TotalGrade, TotalChangeRatioText and ElapsedDay at the moment it is set, so those must be
 * assigned before it.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class ListBadge : ContentView,IDisposable
    {
        /// <summary>
        /// Width last handled by OnSizeAllocated; it starts at 0, so the first positive width
        /// always passes the change check.
        /// </summary>
        double pageWidth = 0;
        /// <summary>
        /// Set on the first Dispose call so that later calls skip all cleanup.
        /// </summary>
        bool disposedValue;

        /// <summary>
        /// The listView field is created by InitializeComponent, so the items source can only be
        /// assigned after that call.
        /// </summary>
        public ListBadge()
        {
            InitializeComponent();
            // Each construction builds a fresh collection, so every instance shows its own random
            // titles.
            listView.ItemsSource = GetGalleryInfo();
        }

        private void ListView_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds five items that pair embedded resources Image1.png through Image5.png with a
        /// random title. For example, on the third pass the resource name is
        /// "ListViewGridLayout.Images.Image3.png" and the title might be "IMG_2049.jpg".
        /// </summary>
        ObservableCollection<ClsListBadage> GetGalleryInfo()
        {
            ObservableCollection<ClsListBadage> gallery = new ObservableCollection<ClsListBadage>();
            // Random.Next excludes its upper bound, so the title numbers fall between 1242 and
            // 5382 inclusive.
            Random r = new Random();

            // The loop runs from 1 to 5, matching the one-based numbering of the resource file
            // names.
            for (int i = 1; i <= 5; i++)
            {
                var item = new ClsListBadage()
                {

                    Image = ImageSource.FromResource("ListViewGridLayout.Images.Image" + i + ".png"),

                    ImageTitle = "IMG_" + r.Next(1242, 5383) + ".jpg"
                };

                gallery.Add(item);
            }

            return gallery;
        }

       

        /// <summary>
        /// Handles each layout pass, but only does work when a positive width differs from the last
        /// recorded one.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Any exception here is caught and discarded, including one from reaching
            // Application.Current.MainPage while it is not yet set.
            try
            {
                base.OnSizeAllocated(width, height);

                // Zero or negative widths from early layout passes are skipped.
                if (width > 0 && pageWidth != width)
                {
                    // Number of items that fit across the main page; for example, a page width of
                    // 360 with an ItemSize of 120 gives a span of 3.
                    var span = (double)Application.Current.MainPage.Width / this.listView.ItemSize;
                }
            }
            catch (Exception e)
            {
            }
        }

        #region << Dispose >>

        /// <summary>
        /// Empties the view's resources and list children, then hands the main grid to
        /// CommonUtils.RemoveSubview. The disposing flag is not consulted, so both dispose paths do
        /// the same work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set before cleanup starts, so a repeated or nested Dispose call does
                // nothing.
                disposedValue = true;
                
                // The dictionary is emptied before the reference is dropped, so its entries are
                // released even if something else still holds the dictionary.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                // Removes the list's child views; the ItemsSource collection itself is left
                // unchanged.
                if (listView != null)
                {
                    listView.Children.Clear();
                }

                CommonUtils.RemoveSubview(this.gridMainView);

            }
        }
        
        /// <summary>
        /// Public entry point of IDisposable; it always runs the full cleanup path.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
        #endregion
    }

    /// <summary>
    /// Row model for one mission entry. Only IsCompleted raises change notifications, so changes to
    /// other properties do not reach a bound view on their own.
    /// </summary>
    public class MissionInfoModel : INotifyPropertyChanged
    {
        public string CUID { get; set; }

        public string ChallengeID { get; set; }

        public string MissionLibraryID { get; set; }

        public string MissionName { get; set; }

        public string MissionCategory { get; set; }

        public string MissionTime { get; set; }

        public bool IsExistDiary { get; set; }

        public string DiaryContents { get; set; }

        public string DiaryImage1 { get; set; }

        public string DiaryImage1_Thumbnail { get; set; }

        /// <summary>
        /// Backing value for IsCompleted; UseAlert also reads it directly.
        /// </summary>
        bool isCompleted { get; set; }

        /// <summary>
        /// Raises PropertyChanged named "IsCompleted" only when the value actually changes, so
        /// assigning the same value twice notifies once.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return isCompleted;
            }
            set
            {
                if (value != isCompleted)
                {
                    isCompleted = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        public bool IsNew { get; set; }

        public string PageNo { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsCheckableWelveTra { get; set; }

        public string DateKind { get; set; }
        bool useAlert;
        /// <summary>
        /// The getter is computed from state and does not return the stored field. It is true only
        /// for an unfinished mission that has a non-empty MissionTime; for example, IsCompleted
        /// false with MissionTime "08:00" gives true, and an empty MissionTime gives false.
        /// </summary>
        public bool UseAlert
        {
            get
            {
                if (!isCompleted && !string.IsNullOrEmpty(this.MissionTime))
                {
                    return true;
                }

                return false;
            }
            set
            {
                useAlert = value;
            }
        }

        public string GroupTime { get; set; }

        #region << INotifyPropertyChanged >>


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a call from the IsCompleted
        /// setter reports "IsCompleted".
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
    /// <summary>
    /// Mission library entry; assigning BadgeList also fills the three badge flags and image
    /// sources.
    /// </summary>
    public class MissionLibraryModel
    {
        public string ChallengeID { get; set; }

        public string MissionLibraryID { get; set; }

        public string MissionName { get; set; }

        public string RecommendationReason { get; set; }

        public string MissionCategory { get; set; }

        public string MissionDescription { get; set; }

        public bool IsRecommendation { get; set; }

        public string StoryCUID { get; set; }

        public string PhotoFilePath { get; set; }  

        public string NickName { get; set; }

        public string MissionStoryContents { get; set; }

        public bool IsMyMission { get; set; }

        public bool IsExistNext { get; set; }

        public bool IsFullMissionDescription { get; set; }

        public bool IsFullMissionStoryContents { get; set; }

        public bool IsNew { get; set; }

        public bool IsBadge1 { get; set; }

        public bool IsBadge2 { get; set; }

        public bool IsBadge3 { get; set; }

        public ImageSource ImageSourceBadge1 { get; set; }

        public ImageSource ImageSourceBadge2 { get; set; }

        public ImageSource ImageSourceBadge3 { get; set; }

        List<string> _badgeList = null;

        public string RankingBadge { get; set; }

        public string SMM_Badge { get; set; }

        public string BFM_Badge { get; set; }

        /// <summary>
        /// The setter converts up to three badge URL strings into cached image sources. Entries
        /// past the third are kept in the list but produce no image.
        /// </summary>
        public List<string> BadgeList
        {
            get
            {
                return _badgeList;

            }
            set
            {
                // A null assignment is ignored, so the previous list and badge images stay as they
                // were.
                if (value == null)
                    return;

                _badgeList = value;
                
                // Each slot is switched on only if the list is long enough. For example, a
                // two-entry list sets badges 1 and 2 and clears badge 3 to false and null.
                if (_badgeList.Count > 0)
                {
                    this.IsBadge1 = true;
                    // new Uri throws UriFormatException for a string that is not an absolute URI,
                    // and that exception leaves the setter part-way through. Cached images stay
                    // valid for ten days.
                    this.ImageSourceBadge1 = new UriImageSource { Uri = new Uri(_badgeList[0]), CachingEnabled = true, CacheValidity = new TimeSpan(10, 0, 0, 0) };
                }
                else
                {
                    this.IsBadge1 = false;
                    this.ImageSourceBadge1 = null;
                }

                if (_badgeList.Count > 1)
                {
                    this.IsBadge2 = true;
                    this.ImageSourceBadge2 = new UriImageSource { Uri = new Uri(_badgeList[1]), CachingEnabled = true, CacheValidity = new TimeSpan(10, 0, 0, 0) };
                }
                else
                {
                    this.IsBadge2 = false;
                    this.ImageSourceBadge2 = null;
                }

                if (_badgeList.Count > 2)
                {
                    this.IsBadge3 = true;
                    this.ImageSourceBadge3 = new UriImageSource { Uri = new Uri(_badgeList[2]), CachingEnabled = true, CacheValidity = new TimeSpan(10, 0, 0, 0) };
                }
                else
                {
                    this.IsBadge3 = false;
                    this.ImageSourceBadge3 = null;
                }
            }
        }

        public string LogCode { get; set; }

        public object ProfilePhotoFilePath { get; set; }

        public bool IsShowImage { get; set; }

        public bool IsShowDefaultImage { get; set; }

        public string DefaultMissionWeek { get; set; }

        public string DefaultMissionTime { get; set; }

    }

    /// <summary>
    /// Lightweight view object for a single row of the user's own mission list.
    /// </summary>
    public class MyMissionListVO
    {
        public string MissionName { get; set; }

        public string MissionType { get; set; }

        public bool MissionComplete { get; set; }

        public string MissionTime { get; set; }

        public bool IsNewStory { get; set; }
    }
    /// <summary>
    /// Top-level dashboard response for the challenge. It declares PropertyChanged, but none of its
    /// properties raise it.
    /// </summary>
    public class OnlineWelveTraChallengeMainAPIModel : INotifyPropertyChanged
    {
        #region << INotifyPropertyChanged >>

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        public string ChallengeStartDate { get; set; }

        public string ChallengeEndDate { get; set; }

        public string DDAY { get; set; }

        public bool HasWelvetraGoal { get; set; }

        public string ChallengeStatus { get; set; }

        public List<Advertising> AdvertisingList { get; set; }

        public OnlineWelveTraChallengeBodyContestInfo BodyContestInfo { get; set; }

        public OnlineWelveTraChallengeWelveTraChangeData WelveTraChangeData { get; set; }

        public OnlineWelveTraChallengeRankingInfo RankingInfo { get; set; }

        public bool IsVotePopup { get; set; }
    }

    /// <summary>
    /// Groups the user's ranking figures with the distribution graph data.
    /// </summary>
    public class OnlineWelveTraChallengeRankingInfo
    {
        public OnlineWelveTraChallengeRankingData RankingData { get; set; }

        public OnlineWelveTraChallengeGraphData GraphData { get; set; }
    }

    public class OnlineWelveTraChallengeRankingData
    {
        public string AchieveRate { get; set; }

        public string AchieveRateAVG { get; set; }

        public string Ranking { get; set; }

        public string ChallengeUserCount { get; set; }

        public bool IsFirstDay { get; set; }

    }

    public class OnlineWelveTraChallengeGraphData
    {
        public string Code { get; set; }

        public string MeanValue { get; set; }

        public string MyRankingIndex { get; set; }

        /// <summary>
        /// List of numeric values making up the ranking graph.
        /// </summary>
        public List<double> IntervalValue { get; set; }
    }
    /// <summary>
    /// Holds body-change figures and derives their display strings in the numeric setters. This
    /// class declares its own PropertyChanged event rather than implementing
    /// INotifyPropertyChanged, so binding engines see the event only if they look for it by name.
    /// </summary>
    public class OnlineWelveTraChallengeWelveTraChangeData
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string TotalGrade { get; set; }

        float totalChangeRatio = 0;
        /// <summary>
        /// The stored value can be forced to 0 when TotalGrade marks missing data, so reading it
        /// back may differ from what was assigned.
        /// </summary>
        public float TotalChangeRatio
        {
            get { return totalChangeRatio; }
            set
            {
                totalChangeRatio = value;
                try
                {
                    // An empty TotalGrade or one of the sentinels "-", "-999" or "999" switches to
                    // the no-data resource text and zeroes the ratio.
                    if (String.IsNullOrEmpty(TotalGrade) || TotalGrade.Equals("-") || TotalGrade.Equals("-999") || TotalGrade.Equals("999"))
                    {
                        totalChangeRatio = 0;
                        TotalChangeRatioText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_welvetra_summaryview_2;
                    }
                    else if (String.IsNullOrEmpty(TotalChangeRatioText))
                    {
                        // A template is loaded only when no text exists yet. Once the placeholders
                        // have been replaced, later assignments keep the already filled text and
                        // do not recompute it.
                        TotalChangeRatioText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_welvetra_summaryview_3;
                    }
                    // ElapsedDay must be set before TotalChangeRatio. For example, ElapsedDay 14
                    // turns "#DAY#" into "14".
                    TotalChangeRatioText = TotalChangeRatioText.Replace("#DAY#", ElapsedDay.ToString("0"));
                    // The "0" format rounds to a whole number, so a ratio of 12.6 appears as "13".
                    TotalChangeRatioText = TotalChangeRatioText.Replace("#RATIO#", totalChangeRatio.ToString("0"));

                }
                catch { }

                // Notification is raised even if the try block failed, because the catch swallows
                // the exception.
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TotalChangeRatioText"));
                }

            }
        }
        public int TotalColor { get; set; }

        public string TotalChangeRatioText { get; set; }

        public string Datetimes { get; set; }

        public string WT { get; set; }

        public string PBF { get; set; }

        public string PBF_Goal { get; set; }
        float diffBFM = 0;
        /// <summary>
        /// Formats the kilogram difference with a sign and the configured unit, then stores the
        /// result in DiffBFMText, which in turn rebuilds DiffBFMMent.
        /// </summary>
        public float DiffBFM { get { return diffBFM; } set { 
                diffBFM = value;
                string tempText = string.Empty;

                // Zero gets an explicit "+0.0" prefix and positive values get "+". Negative values
                // rely on the converted string for their sign.
                if (diffBFM == 0)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffBFM > 0)
                    tempText = "+" + (new CommonUtils().ConvertKgToFloat(diffBFM, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    tempText = (new CommonUtils().ConvertKgToFloat(diffBFM, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;

                // -999 marks a missing value and shows the same text as zero.
                if (diffBFM == -999)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;

                // Goes through the DiffBFMText setter, which raises "DiffBFMMent" before this
                // setter raises "DiffBFMText".
                DiffBFMText = tempText;

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffBFMText"));
                }
            } }

        string diffBFMText;
        /// <summary>
        /// A change rebuilds DiffBFMMent from both texts. For example, recent "A" with total "B"
        /// gives "(A/B)", and before the recent text is set, null concatenates as empty, giving
        /// "(/B)".
        /// </summary>
        public string DiffBFMText
        {
            get { return diffBFMText; }
            set
            {
                if (diffBFMText != value)
                {
                    diffBFMText = value;
                    DiffBFMMent = "(" + DiffBFM_RecentText + "/" + DiffBFMText + ")";
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffBFMMent"));
                    }
                }
            }
        }

        public string DiffBFMMent { get; set; }

        string diffBFM_RecentText;

        /// <summary>
        /// Mirror of DiffBFMText; either side changing rebuilds the same combined string, so the
        /// order of the two assignments does not affect the final result.
        /// </summary>
        public string DiffBFM_RecentText
        {
            get { return diffBFM_RecentText; }
            set
            {
                if (diffBFM_RecentText != value)
                {
                    diffBFM_RecentText = value;
                    DiffBFMMent = "(" + DiffBFM_RecentText + "/" + DiffBFMText + ")";
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffBFMMent"));
                    }
                }
            }
        }
        float diffBFM_Recent = 0;
        /// <summary>
        /// Same formatting rules as DiffBFM, but feeds DiffBFM_RecentText, the left half of
        /// DiffBFMMent.
        /// </summary>
        public float DiffBFM_Recent {
            get { return diffBFM_Recent; }
            set
            {
                diffBFM_Recent = value;
                string tempText = string.Empty;

                if (diffBFM_Recent == 0)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffBFM_Recent > 0)
                    tempText = "+" + (new CommonUtils().ConvertKgToFloat(diffBFM_Recent, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    tempText = (new CommonUtils().ConvertKgToFloat(diffBFM_Recent, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffBFM_Recent == -999)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;

                DiffBFM_RecentText = tempText;

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffBFM_RecentText"));
                }
            }
        }

        float bFM_ChangeRatio = 0;
        /// <summary>
        /// Turns the percentage into signed text, rounded to a whole number by "#0". For example,
        /// 3.4 gives "+3%", -2.6 gives "-3%", 0 gives "0%" and 0.3 gives "+0%".
        /// </summary>
        public float BFM_ChangeRatio {
            get { return bFM_ChangeRatio; }
            set
            {
                bFM_ChangeRatio = value;
                try
                {
                    string tempText = string.Empty;

                    if (bFM_ChangeRatio == 0)
                        tempText = "0%";
                    else if (bFM_ChangeRatio > 0)
                        tempText = "+" + bFM_ChangeRatio.ToString("#0") + "%";
                    else
                        tempText = bFM_ChangeRatio.ToString("#0") + "%";

                    // -999 marks missing data and is shown as a bare dash rather than "-999%".
                    if (bFM_ChangeRatio == -999)
                        tempText = "-";

                    BFM_ChangeRatioText = tempText;
                }
                catch { }

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("BFM_ChangeRatioText"));
                }
            }
        }

        public string BFM { get; set; }

        public string BFM_Goal { get; set; }

        public string BFM_ChangeRatioText { get; set; }
        float diffSMM = 0;
        /// <summary>
        /// Skeletal-muscle counterpart of DiffBFM; it writes DiffSMMText, which rebuilds
        /// DiffSMMMent.
        /// </summary>
        public float DiffSMM
        {
            get { return diffSMM; }
            set
            {
                diffSMM = value;
                string tempText = string.Empty;

                if (diffSMM == 0)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffSMM > 0)
                    tempText = "+" + (new CommonUtils().ConvertKgToFloat(diffSMM, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    tempText = (new CommonUtils().ConvertKgToFloat(diffSMM, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffSMM == -999)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;

                DiffSMMText = tempText;

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffSMMText"));
                }
            }
        }
        float diffSMM_Recent = 0;
        /// <summary>
        /// Fills DiffSMM_RecentText, the left half of the combined "(recent/total)" muscle text.
        /// </summary>
        public float DiffSMM_Recent
        {
            get { return diffSMM_Recent; }
            set
            {
                diffSMM_Recent = value;
                string tempText = string.Empty;

                if (diffSMM_Recent == 0)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffSMM_Recent > 0)
                    tempText = "+" + (new CommonUtils().ConvertKgToFloat(diffSMM_Recent, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    tempText = (new CommonUtils().ConvertKgToFloat(diffSMM_Recent, "##0.#")) + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffSMM_Recent == -999)
                    tempText = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;

                DiffSMM_RecentText = tempText;

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffSMM_RecentText"));
                }
            }
        }
        string diffSMM_RecentText;

        /// <summary>
        /// Only a changed value rebuilds DiffSMMMent and raises its notification.
        /// </summary>
        public string DiffSMM_RecentText { 
        get { return diffSMM_RecentText; }
        set
        {
            if (diffSMM_RecentText != value)
            {
                diffSMM_RecentText = value;
                DiffSMMMent = "(" + DiffSMM_RecentText + "/" + DiffSMMText + ")";
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffSMMMent"));
                }
            }
        }
        }

        public string DiffSMMMent { get; set; }

        string diffSMMText;

        /// <summary>
        /// Right half of DiffSMMMent; it is rebuilt with the same null-as-empty concatenation as
        /// the recent text.
        /// </summary>
        public string DiffSMMText { get { return diffSMMText; }
            set
            {
                if (diffSMMText != value)
                {
                    diffSMMText = value;
                    DiffSMMMent = "(" + DiffSMM_RecentText + "/" + DiffSMMText + ")";
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DiffSMMMent"));
                    }
                }
            } }

        float sMM_ChangeRatio = 0;
        /// <summary>
        /// Same rounding and sentinel rules as BFM_ChangeRatio, applied to the muscle ratio.
        /// </summary>
        public float SMM_ChangeRatio {
            get { return sMM_ChangeRatio; }
            set
            {
                sMM_ChangeRatio = value;
                try
                {
                    string tempText = string.Empty;

                    if (sMM_ChangeRatio == 0)
                        tempText = "0%";
                    else if (sMM_ChangeRatio > 0)
                        tempText = "+" + sMM_ChangeRatio.ToString("#0") + "%";
                    else
                        tempText = sMM_ChangeRatio.ToString("#0") + "%";

                    if (sMM_ChangeRatio == -999)
                        tempText = "-";

                    SMM_ChangeRatioText = tempText;
                }
                catch { }

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SMM_ChangeRatioText"));
                }
            }
        }

        public string SMM_ChangeRatioText { get; set; }

        public string SMM { get; set; }

        public string SMM_Goal { get; set; }

        /// <summary>
        /// Fills the "#DAY#" placeholder when TotalChangeRatio is set, so it has to be assigned
        /// first.
        /// </summary>
        public int ElapsedDay { get; set; }

        public string Speed { get; set; }



        public string GoalCode { get; set; }

        public bool IsEnd { get; set; }
    }

    /// <summary>
    /// Body contest status together with weekly image entries.
    /// </summary>
    public class OnlineWelveTraChallengeBodyContestInfo
    {
        public string CandidateStatus { get; set; }

        public List<BodyImage> BodyImageList { get; set; }
    }

    public class BodyImage
    {
        public string Week { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string ImageStatus { get; set; }

        public string ImageURL { get; set; }

        public bool IsImageOpen { get; set; }
    }

    /// <summary>
    /// Advertising banner entry with its image and several link or landing fields.
    /// </summary>
    public class Advertising
    {
        public string AdvertisingID { get; set; }

        public string Sort { get; set; }

        public string DDay { get; set; }

        public string ImageURL { get; set; }

        public string WebURL { get; set; }

        public int ViewCode { get; set; }

        public string WebViewTitle { get; set; }

        public string WebViewUrl { get; set; }

        public string OutLinkURL { get; set; }

        public string RendingCode { get; set; }

        public string RendingData { get; set; }
    }

    /// <summary>
    /// Overseas main dashboard response. Like the other API models it declares PropertyChanged but
    /// never raises it, so the UI refreshes only when the whole object is rebound.
    /// </summary>
    public class OverseasMainAPIModel : INotifyPropertyChanged
    {
        #region << INotifyPropertyChanged >>

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public int ChallengeID { get; set; }

        public int CUID { get; set; }

        public string ChallengeName { get; set; }

        public string NickName { get; set; }

        public string MainDashBoardImage { get; set; }

        /// <summary>
        /// true 이면 강제 업데이트
        /// </summary>
        public bool IsRequireAppUpdate { get; set; }

        /// <summary>
        /// 대시보드 컨텐츠
        /// </summary>
        public DashBoard DashBoard { get; set; }

        /// <summary>
        /// 배너 리스트
        /// </summary>
        public List<Banner> Banner { get; set; }

        /// <summary>
        /// 변화 대시보드 V2
        /// </summary>
        public WelveTraChangeDashBoardV2 WelveTraChangeMainDashBoard { get; set; }

        /// <summary>
        /// 변화 대시보드 V2 프로필 내 랭킹정보
        /// </summary>
        public WelveTraChangeMainRanking WelveTraChangeMainRanking { get; set; }


        /// <summary>
        /// 챌린지 부가 정보 
        /// </summary>
        public List<ChallengeAdditionInfo> ChallengeAdditionInfoList { get; set; }

        /// <summary>
        /// 새로운 챌린지 컨텐츠 유무
        /// </summary>
        public bool HasNewChallengeContent { get; set; }

        /// <summary>
        /// 자세한 내용
        /// </summary>
        public List<ChallengeContent> ChallengeContentList { get; set; }

        public String APIVersion { get; set; }
    }

    /// <summary>
    /// Ranking summary shown within the profile section of the dashboard.
    /// </summary>
    public class WelveTraChangeMainRanking : INotifyPropertyChanged
    {
        #region << INotifyPropertyChanged >>

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        public string Ranking { get; set; }

        public string ChallengeUserCount { get; set; }

        public bool IsFirstDay { get; set; }

        public ClsRankingStandardDataModel GraphData { get; set; }
    }

    /// <summary>
    /// Simple date and value pair; the constructor copies both strings into the settable
    /// properties.
    /// </summary>
    public class PaceData
    {
        public PaceData(string strDate, string strValue)
        {
            this.Date = strDate;
            this.Value = strValue;
        }

        public string Date { get; set; }

        public string Value { get; set; }
    }
}
