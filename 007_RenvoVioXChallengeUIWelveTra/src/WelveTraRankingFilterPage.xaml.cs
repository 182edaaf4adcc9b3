/*
 * Lets the user pick one gender filter and one age filter for a ranking, shown as radio-style
 * groups in a grouped list. The constructor stores the current choices and then builds the option
 * items, which are grouped by category into listRankingFilter. Each tap moves the check mark
 * within the tapped group and records that item's type as the pending choice. The back button
 * raises evtSave with the pending gender and age types, and Dispose clears the page's resources
 * and item list once.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    /// <summary>
    /// welvetra ranking filter page  
    /// </summary>
    public partial class WelveTraRankingFilterPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Raised with a two-element array: index 0 is the selected gender type and index 1 is the
        /// selected age type.
        /// </summary>
        public event EventHandler<string[]> evtSave;
        /// <summary>
        /// The incoming gender, age and own-age-range values are used only to decide which item
        /// starts checked and to label the own-range option.
        /// </summary>
        string m_strGenderType = "";
        string m_strAgeType = "";
        string m_strMyAgeRange = "";
        List<ClsRankingFilterData> m_items;
        /// <summary>
        /// The pending selection starts equal to the incoming values and changes only when an item
        /// is tapped.
        /// </summary>
        string m_strSelectedGenderType = "";
        string m_strSelectedAgeType = "";
        /// <summary>
        /// Replaced in InitData. Handle_ItemTapped relies on its group order: index 0 is gender and
        /// index 1 is age.
        /// </summary>
        ObservableCollection<ClsGrouping<string, ClsRankingFilterData>> RadioOptionsList = new ObservableCollection<ClsGrouping<string, ClsRankingFilterData>>();

        /// <summary>
        /// constructor
        /// </summary>
        public WelveTraRankingFilterPage(string genderType, string ageType, string myAgeRange)
        {

            m_strGenderType = genderType;
            m_strAgeType = ageType;
            m_strMyAgeRange = myAgeRange;

            // Starting the pending values equal to the incoming ones means backing out without
            // tapping sends the original filters back unchanged.
            m_strSelectedGenderType = genderType;
            m_strSelectedAgeType = ageType;

            // Must run before InitData, because InitData assigns ItemsSource on listRankingFilter,
            // which InitializeComponent creates.
            InitializeComponent();

            // 데이터 설정
            InitData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Schedules a single full garbage collection one second after the page disappears;
            // returning false stops the timer after that one run.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);

                return false;
            });
        }

        void InitData()
        {
            m_items = new List<ClsRankingFilterData>();

            var gender = ClsInterfaceSettings.getInstance().Gender;
            // Users under 18 get only the fixed age buckets. Older users also get a first age
            // option built from their own age range.
            if (ClsInterfaceSettings.getInstance().Age < 18)
            {
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_8, "0", "T", AppResources.challenge_main_challengeinbodyranking_10, "T" == m_strGenderType)); // 전체
                // The second gender option's type is the user's own gender. Its label is resource
                // _11 when the gender is "M" and _12 otherwise, and it starts checked when that
                // gender matches the incoming gender type.
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_8, "0", gender, gender == "M" ? AppResources.challenge_main_challengeinbodyranking_11 : AppResources.challenge_main_challengeinbodyranking_12, gender == m_strGenderType)); // 유저기준

                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "T", AppResources.challenge_main_challengeinbodyranking_10, "T" == m_strAgeType)); // 전체
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "10G", AppResources.challenge_main_challengeinbodyranking_14, "10G" == m_strAgeType)); // 10대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "20G", AppResources.challenge_main_challengeinbodyranking_15, "20G" == m_strAgeType)); // 20대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "30G", AppResources.challenge_main_challengeinbodyranking_16, "30G" == m_strAgeType)); // 30대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "40G", AppResources.challenge_main_challengeinbodyranking_17, "40G" == m_strAgeType)); // 40대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "50G", AppResources.challenge_main_challengeinbodyranking_18, "50G" == m_strAgeType)); // 50대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "60G", AppResources.challenge_main_challengeinbodyranking_19, "60G" == m_strAgeType)); // 60대
            }
            else
            {
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_8, "0", "T", AppResources.challenge_main_challengeinbodyranking_10, "T" == m_strGenderType)); // 전체
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_8, "0", gender, gender == "M" ? AppResources.challenge_main_challengeinbodyranking_11 : AppResources.challenge_main_challengeinbodyranking_12, gender == m_strGenderType)); // 유저기준

                // The option's type is myAgeRange itself. For a myAgeRange of "30_39", the label
                // is resource _20 followed by "(30~39", resource _21 and ")".
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", m_strMyAgeRange, AppResources.challenge_main_challengeinbodyranking_20 + "(" + m_strMyAgeRange.Replace("_", "~") + AppResources.challenge_main_challengeinbodyranking_21 + ")", m_strMyAgeRange == m_strAgeType));
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "T", AppResources.challenge_main_challengeinbodyranking_10, "T" == m_strAgeType)); // 전체
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "10G", AppResources.challenge_main_challengeinbodyranking_14, "10G" == m_strAgeType)); // 10대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "20G", AppResources.challenge_main_challengeinbodyranking_15, "20G" == m_strAgeType)); // 20대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "30G", AppResources.challenge_main_challengeinbodyranking_16, "30G" == m_strAgeType)); // 30대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "40G", AppResources.challenge_main_challengeinbodyranking_17, "40G" == m_strAgeType)); // 40대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "50G", AppResources.challenge_main_challengeinbodyranking_18, "50G" == m_strAgeType)); // 50대
                m_items.Add(new ClsRankingFilterData(AppResources.challenge_main_challengeinbodyranking_9, "1", "60G", AppResources.challenge_main_challengeinbodyranking_19, "60G" == m_strAgeType)); // 60대
            }
            
            // GroupBy keeps the order in which each key first appears. Because every gender item
            // is added before any age item, the gender group comes first and the age group second.
            var sample = m_items.GroupBy(item => item.Category).Select
                (
                    radioGroups => new ClsGrouping<string, ClsRankingFilterData>(radioGroups.Key.ToString(), radioGroups)
                );
            RadioOptionsList = new ObservableCollection<ClsGrouping<string, ClsRankingFilterData>>(sample);
            listRankingFilter.ItemsSource = RadioOptionsList;
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            // Sends the pending selection, not the values the page was opened with.
            string[] strSelectedType = { m_strSelectedGenderType, m_strSelectedAgeType };
            evtSave(sender, strSelectedType);
        }

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped object that is not a filter item is ignored.
            var item = e.Item as ClsRankingFilterData;
            if (item == null)
                return;

            for (int i = 0; i < RadioOptionsList.Count; i++)
            {
                // Only the group that contains the tapped item is changed, so the choice in the
                // other group is kept.
                if (RadioOptionsList[i].Contains(item))
                {
                    // 이전에 체크되어 있던 항목은 체크 해제
                    foreach (var itemRank in RadioOptionsList[i].Where(x => x.IsSelected == true))
                    {
                        itemRank.IsSelected = false;
                    }
                    item.IsSelected = true;

                    // The group's position decides which pending field the tapped type updates: 0
                    // updates gender and 1 updates age.
                    if (i == 0)
                    {
                        m_strSelectedGenderType = item.Type;
                    }
                    else if(i == 1)
                    {
                        m_strSelectedAgeType = item.Type;
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!disposedValue)
            {
                // The flag is set first, so cleanup runs only once even if a later step throws.
                disposedValue = true;
                if (resourceDictionary != null) resourceDictionary.Clear();
                resourceDictionary = null;
                CommonUtils.RemoveSubview(gridMainView, null);
                // The item list is cleared and released. RadioOptionsList is left as it is.
                if (m_items != null) m_items.Clear();
                m_items = null;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Forwards to Dispose(bool) with true. Cleanup happens only through this explicit call.
        /// </summary>
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. Dispose(bool disposing)에 위에 정리 코드를 입력합니다.
            Dispose(true);
        }
        #endregion
    }
}
