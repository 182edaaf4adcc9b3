/*
 * Models the mission summary and weekly breakdown returned for a challenge, turning raw counts
 * into localized display strings. The three overall counts share one template: whichever of
 * MissionTotalCount, MissionSuccessCount and MissionRemainCount is set, MissionTotalCountText is
 * rebuilt from summaryview_7 using the current value of all three fields. Each category (meal,
 * exercise, WelveTra, EyeBody) pairs a total setter, which fills summaryview_8, with a success
 * setter, which formats a bare number. Only the count setters raise change events; the text
 * properties are plain and stay silent when assigned directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using Syncfusion.SfGauge.XForms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// API Response Json Model 정리
    /// 
    /// ChargedMissionChangedAPIModel
    /// -- TotalMissionDashBoard
    /// -- WeeklyMissionList
    /// 
    public class ChargedMissionChangedAPIModel
    {
        /// <summary>
        /// Weekly rows are plain values with no change notification, and their text fields are not
        /// derived from the numbers here.
        /// </summary>
        public TotalMissionDashBoard TotalMissionDashBoard { get; set; }
        public List<WeeklyMission> WeeklyMissionList { get; set; }
    }

    public class TotalMissionDashBoard : INotifyPropertyChanged
    {
        #region Interface
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public int MissionTotalDays { get; set; }
        /// <summary>
        /// Backing fields start at 0, so a text rebuilt before its sibling counts arrive shows 0 in
        /// their places until those are set.
        /// </summary>
        float missionTotalCount;

        public float MissionTotalCount
        {
            set {

                // Rebuilding from the template on every set keeps the text right whatever order
                // the three counts come in. With total 10, success 7.5 and remain 2.5 set in any
                // order, the last set replaces #TOTAL# with "10", #COUNT# with "7.5" and #DIFF#
                // with "2.5".
                missionTotalCount = value;
                try
                {
                    // If the resource string is null, the first Replace throws and the catch
                    // swallows it, leaving MissionTotalCountText null.
                    MissionTotalCountText = AppResources.challenge_Mission_summaryview_7;
                    // "0.#" keeps at most one decimal, drops a trailing zero and uses the current
                    // culture's decimal separator: 12 gives "12" and 2.46 gives "2.5".
                    MissionTotalCountText = MissionTotalCountText.Replace("#TOTAL#", missionTotalCount.ToString("0.#"));
                    MissionTotalCountText = MissionTotalCountText.Replace("#COUNT#", missionSuccessCount.ToString("0.#"));
                    MissionTotalCountText = MissionTotalCountText.Replace("#DIFF#", missionRemainCount.ToString("0.#"));
                }
                catch
                {
                   
                }
                // The event fires even when the rebuild failed, so a binding re-reads whatever
                // text is left, possibly null.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MissionTotalCountText"));
                }

            }
            get { return missionTotalCount; }
        }

        float missionSuccessCount;


        public float MissionSuccessCount
        {
            set {

                // Besides rebuilding the shared summary, this also refreshes
                // MissionSuccessCountText and announces both.
                missionSuccessCount = value;
                try
                {
                    MissionTotalCountText = AppResources.challenge_Mission_summaryview_7;
                    MissionTotalCountText = MissionTotalCountText.Replace("#TOTAL#", missionTotalCount.ToString("0.#"));
                    MissionTotalCountText = MissionTotalCountText.Replace("#COUNT#", missionSuccessCount.ToString("0.#"));
                    MissionTotalCountText = MissionTotalCountText.Replace("#DIFF#", missionRemainCount.ToString("0.#"));

                    MissionSuccessCountText = missionSuccessCount.ToString("0.#");
                }
                catch
                {
                    
                }
                // Two events are raised because one set changes two texts; MissionTotalCount and
                // MissionRemainCount raise only the summary one.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MissionSuccessCountText"));
                    PropertyChanged(this, new PropertyChangedEventArgs("MissionTotalCountText"));
                }
            }
            get
            {
                return missionSuccessCount;
            } }

        /// <summary>
        /// Assigned only by the MissionSuccessCount setter; writing it directly raises no event.
        /// </summary>
        public string MissionSuccessCountText
        {
            get;
            set;
        }

        float missionRemainCount;
        public float MissionRemainCount
        {
            set
            {

                // The remaining count is taken as given, not derived from total minus success, so
                // the three numbers are whatever the caller set.
                missionRemainCount = value;
                try
                {
                    MissionTotalCountText = AppResources.challenge_Mission_summaryview_7;
                    MissionTotalCountText = MissionTotalCountText.Replace("#TOTAL#", missionTotalCount.ToString("0.#"));
                    MissionTotalCountText = MissionTotalCountText.Replace("#COUNT#", missionSuccessCount.ToString("0.#"));
                    MissionTotalCountText = MissionTotalCountText.Replace("#DIFF#", missionRemainCount.ToString("0.#"));
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MissionTotalCountText"));
                }
            }
            get { return missionRemainCount; }
        }

        float mealTotalCount;
        /// <summary>
        /// The meal, exercise, WelveTra and EyeBody totals share summaryview_8, which has only a
        /// #COUNT# token.
        /// </summary>
        public float MealTotalCount
        {
            set
            {

                mealTotalCount = value;
                try
                {
                    // Each category total rebuilds its own text from the template, so a later set
                    // replaces the whole string rather than stacking replacements.
                    MealTotalCountText = AppResources.challenge_Mission_summaryview_8;
                    MealTotalCountText = MealTotalCountText.Replace("#COUNT#", mealTotalCount.ToString("0.#"));
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MealTotalCountText"));
                }

            }
            get { return mealTotalCount; }
        }

        float mealSuccessCount;
        public float MealSuccessCount
        {
            set
            {

                mealSuccessCount = value;
                try
                {
                    // A bare number with no template: 3 gives "3" and 0.5 gives "0.5".
                    MealSuccessCountText = mealSuccessCount.ToString("0.#");
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MealSuccessCountText"));
                }

            }
            get { return mealSuccessCount; }
        }

        public string MealSuccessCountText
        {
            get;
            set;
        }

        float exerciseTotalCount;
        public float ExerciseTotalCount
        {
            set
            {

                // Same pattern as MealTotalCount, notifying ExerciseTotalCountText only.
                exerciseTotalCount = value;
                try
                {
                    ExerciseTotalCountText = AppResources.challenge_Mission_summaryview_8;
                    ExerciseTotalCountText = ExerciseTotalCountText.Replace("#COUNT#", exerciseTotalCount.ToString("0.#"));
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ExerciseTotalCountText"));
                }
            }
            get { return exerciseTotalCount; }
        }


        float exerciseSuccessCount;
        public float ExerciseSuccessCount
        {
            set
            {

                exerciseSuccessCount = value;
                try
                {
                    ExerciseSuccessCountText = exerciseSuccessCount.ToString("0.#");
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ExerciseSuccessCountText"));
                }
            }
            get { return exerciseSuccessCount; }

        }

        public string ExerciseSuccessCountText
        {
            get;
            set;
        }
        float welveTraTotalCount;

        public float WelveTraTotalCount
        {
            set
            {

                welveTraTotalCount = value;
                try
                {
                    WelveTraTotalCountText = AppResources.challenge_Mission_summaryview_8;
                    WelveTraTotalCountText = WelveTraTotalCountText.Replace("#COUNT#", welveTraTotalCount.ToString("0.#"));
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("WelveTraTotalCountText"));
                }
            }
            get { return welveTraTotalCount; }
        }
        float welveTraSuccessCount;
        public float WelveTraSuccessCount
        {
            set
            {

                // WelveTra counts follow the meal and exercise pairs, each notifying just its own
                // text property.
                welveTraSuccessCount = value;
                try
                {
                    WelveTraSuccessCountText = welveTraSuccessCount.ToString("0.#");
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("WelveTraSuccessCountText"));
                }
            }
            get { return welveTraSuccessCount; }

        }
        public string WelveTraSuccessCountText {
            get;
            set;
        }

        float eyeBodyTotalCount;

        public float EyeBodyTotalCount
        {
            set
            {

                eyeBodyTotalCount = value;
                try
                {
                    EyeBodyTotalCountText = AppResources.challenge_Mission_summaryview_8;
                    EyeBodyTotalCountText = EyeBodyTotalCountText.Replace("#COUNT#", eyeBodyTotalCount.ToString("0.#"));
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("EyeBodyTotalCountText"));
                }

            }
            get { return eyeBodyTotalCount; }
        }
        float eyeBodySuccessCount;
        public float EyeBodySuccessCount
        {
            set
            {

                // Last of the four category pairs; EyeBodySuccessCountText is otherwise a plain
                // property.
                eyeBodySuccessCount = value;
                try
                {
                    EyeBodySuccessCountText = eyeBodySuccessCount.ToString("0.#");
                }
                catch
                {

                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("EyeBodySuccessCountText"));
                }
            }
            get { return eyeBodySuccessCount; }
        }
        public string EyeBodySuccessCountText { get; set; }
        /// <summary>
        /// Plain average with no derived text and no change event.
        /// </summary>
        public float AvgScuuessCount { get; set; }
        public string MissionComment { get; set; }
        public bool IsB2BChallenge { get; set; }
        /// <summary>
        /// These template texts are the binding targets. They change only through the count setters
        /// above, which also raise their events.
        /// </summary>
        public string MissionTotalCountText { get; set; }
        public string MealTotalCountText { get; set; }
        public string ExerciseTotalCountText { get; set; }
        public string WelveTraTotalCountText { get; set; }
        public string EyeBodyTotalCountText { get; set; }
        #endregion
    }

    public class WeeklyMission
    {
        public int WeekNum { get; set; }
        public string StartDateString { get; set; }
        public string EndDateString { get; set; }
        /// <summary>
        /// TotalCount, SuccessCount and AverageSuccessCount are floats, so fractional counts are
        /// possible; the matching Text fields are not computed from them here.
        /// </summary>
        public float TotalCount { get; set; }
        public float SuccessCount { get; set; } //NEW 미션 성공횟수
        public float AverageSuccessCount { get; set; } // 평균 달성
        public string WeekNumText { get; set; }
        public string SuccessCountText { get; set; }
        public string AverageSuccessCountText { get; set; }
    }
}
