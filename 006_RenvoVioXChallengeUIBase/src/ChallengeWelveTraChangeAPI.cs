/*
 * Defines bindable view models for a challenge change screen. In WelveTraChangeDashBoard, setting
 * a float property formats it into a matching ...Text property, using the unit text from
 * ClsInterfaceSettings, and raises PropertyChanged; the BFM and SMM text setters then join the
 * recent and overall diffs into DiffBFMMent or DiffSMMMent. WelveTraRecomendGoalIntro fills
 * resource templates with day and week counts, and its RemainDay and ChallengeWeek setters each
 * read the other's current value, so the final day text can depend on which is set last.
 * WelveTraChangeDataV2 holds nullable measurements and builds display strings on each read,
 * showing "-" or an empty string when a value is null. The remaining two classes only carry data.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using System;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Dashboard view model. Each numeric setter writes one ...Text property and raises the
    /// notification for that text, not for the numeric property itself. In all nine numeric
    /// setters, -999 is shown as a zero value.
    /// </summary>
    public class WelveTraChangeDashBoard : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after the new text has been assigned, so a handler reading the text property sees
        /// the updated string.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        float totalChangeRatio;
        public float TotalChangeRatio
        {
            get
            {
                return totalChangeRatio;
            }
            set
            {
                // A value of -999 is overwritten with 0 in the backing field just below, so the
                // getter then returns 0 rather than -999.
                totalChangeRatio = value;

                // Any exception from loading the template, formatting or replacing is swallowed,
                // and the notification below is still raised.
                try
                {
                    if (totalChangeRatio == -999)
                    {
                        totalChangeRatio = 0;
                    }

                    // The resource template is loaded only while the text is null or empty; the
                    // #RATIO# replacement below works on whatever text is current.
                    if (string.IsNullOrEmpty(TotalChangeRatioText))
                    {
                        TotalChangeRatioText = AppResources.challenge_welvetra_summaryview_1;
                    }

                    string count = "";

                    if (totalChangeRatio == -999)
                    {
                        count = "0";
                    }
                    else
                    {
                        // Format "0" rounds to a whole number: 12.6 becomes "13", which then takes
                        // the place of #RATIO# in the text.
                        count = totalChangeRatio.ToString("0");
                    }
                    TotalChangeRatioText = TotalChangeRatioText.Replace("#RATIO#", count);
                }
                catch
                {

                }

                // Only TotalChangeRatioText is announced; that auto-property raises nothing when
                // assigned, so this is the only notice its binding gets.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(TotalChangeRatioText)));
                }
            }
        }


        float diffBFM;
        public float DiffBFM
        {
            get
            {
                return diffBFM;
            }
            set
            {
                diffBFM = value;
                string diffBFMString = string.Empty;
                // Zero gives "+0.0" plus the unit. A positive value gets an explicit "+" before
                // the CommonUtils conversion with pattern "##0.#". A negative value is passed as
                // is, so any sign comes from the conversion. The unit text is read from the
                // ClsInterfaceSettings singleton on every set.
                diffBFMString = diffBFM == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : diffBFM > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                // This check runs after the ternary, so the conversion is still called for -999
                // and its result is then replaced by the zero text; the backing field keeps -999.
                if (diffBFM == -999)
                {
                    diffBFMString = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }

                // Assigning DiffBFMText rebuilds DiffBFMMent and notifies for it when the text
                // changed; DiffBFMText itself is announced only by the lines that follow.
                DiffBFMText = diffBFMString;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffBFMText)));
                }
            }
        }

        float bFM_Goal;
        /// <summary>
        /// Same formatting as DiffBFM, including the "+" for positive values and the zero text for
        /// 0 and -999.
        /// </summary>
        public float BFM_Goal
        {
            get
            {
                return bFM_Goal;
            }
            set
            {
                bFM_Goal = value;

                string diffBFMString = string.Empty;
                diffBFMString = bFM_Goal == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : bFM_Goal > 0 ? "+" + new CommonUtils().ConvertKgToFloat(bFM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(bFM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (bFM_Goal == -999)
                {
                    diffBFMString = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }

                // BFM_GoalText's own setter already raises its notification when the text changes,
                // so a changed goal text is announced twice and an unchanged one once.
                BFM_GoalText = diffBFMString;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(BFM_GoalText)));
                }
            }
        }

        float diffBFM_Recent;
        public float DiffBFM_Recent
        {
            get
            {
                return diffBFM_Recent;
            }
            set
            {
                diffBFM_Recent = value;
                string diffBFMString = string.Empty;
                diffBFMString = diffBFM_Recent == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : diffBFM_Recent > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffBFM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffBFM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffBFM_Recent == -999)
                {
                    diffBFMString = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }

                // This text forms the first half of DiffBFMMent; assigning it recombines it with
                // DiffBFMText.
                DiffBFM_RecentText = diffBFMString;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffBFM_RecentText)));
                }
            }
        }

        float bFM_ChangeRatio;
        public float BFM_ChangeRatio
        {
            get
            {
                return bFM_ChangeRatio;
            }
            set
            {
                bFM_ChangeRatio = value;

                try
                {
                    string ratio = string.Empty;
                    // Format "#0" rounds to a whole percent: 4.6 gives "+5%" and -3.2 gives "-3%".
                    // Because only exact zero takes the "0%" branch, 0.3 gives "+0%".
                    ratio = bFM_ChangeRatio == 0 ? "0%" : bFM_ChangeRatio > 0 ? "+" + bFM_ChangeRatio.ToString("#0") + "%" : bFM_ChangeRatio.ToString("#0") + "%";

                    if (bFM_ChangeRatio == -999)
                    {
                        ratio = "0%";
                    }


                    // If formatting throws, only this assignment is skipped; the notification
                    // below is raised either way.
                    BFM_ChangeRatioText = ratio;
                }
                catch
                {

                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(BFM_ChangeRatioText)));

                }
            }
        }

        float diffSMM;
        /// <summary>
        /// Mirrors DiffBFM for the SMM value, feeding DiffSMMText and through it DiffSMMMent.
        /// </summary>
        public float DiffSMM
        {
            get
            {
                return diffSMM;
            }
            set
            {
                diffSMM = value;
                string diffSMMString = string.Empty;
                diffSMMString = diffSMM == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : diffSMM > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffSMM == -999)
                {
                    diffSMMString = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }

                DiffSMMText = diffSMMString;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffSMMText)));
                }
            }
        }



        float sMM_Goal;
        /// <summary>
        /// Mirrors BFM_Goal. SMM_GoalText also notifies for itself, so a changed text is announced
        /// twice.
        /// </summary>
        public float SMM_Goal
        {
            get
            {
                return sMM_Goal;
            }
            set
            {
                sMM_Goal = value;
                string diffSMMString = string.Empty;
                diffSMMString = sMM_Goal == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : sMM_Goal > 0 ? "+" + new CommonUtils().ConvertKgToFloat(sMM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(sMM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (sMM_Goal == -999)
                {
                    diffSMMString = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }

                SMM_GoalText = diffSMMString;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(SMM_GoalText)));
                }
            }
        }


        float diffSMM_Recent;
        /// <summary>
        /// Mirrors DiffBFM_Recent; its text becomes the first half of DiffSMMMent.
        /// </summary>
        public float DiffSMM_Recent
        {
            get
            {
                return diffSMM_Recent;
            }
            set
            {
                diffSMM_Recent = value;
                string diffSMMString = string.Empty;
                diffSMMString = diffSMM_Recent == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : diffSMM_Recent > 0 ? "+" + new CommonUtils().ConvertKgToFloat(diffSMM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffSMM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffSMM_Recent == -999)
                {
                    diffSMMString = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }

                DiffSMM_RecentText = diffSMMString;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffSMM_RecentText)));
                }
            }
        }

        float sMM_ChangeRatio;
        /// <summary>
        /// Same rounding and sign rules as BFM_ChangeRatio, with -999 also shown as "0%".
        /// </summary>
        public float SMM_ChangeRatio
        {
            get
            {
                return sMM_ChangeRatio;
            }
            set
            {
                sMM_ChangeRatio = value;

                try
                {
                    string ratio = string.Empty;
                    ratio = sMM_ChangeRatio == 0 ? "0%" : sMM_ChangeRatio > 0 ? "+" + sMM_ChangeRatio.ToString("#0") + "%" : sMM_ChangeRatio.ToString("#0") + "%";

                    if (sMM_ChangeRatio == -999)
                    {
                        ratio = "0%";
                    }


                    SMM_ChangeRatioText = ratio;
                }
                catch
                {

                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(SMM_ChangeRatioText)));

                }
            }
        }

        /// <summary>
        /// Plain auto-property: assigning it raises no event, so only the TotalChangeRatio setter
        /// announces it.
        /// </summary>
        public string TotalChangeRatioText { get; set; }

        string diffBFMText;
        public string DiffBFMText
        {
            get
            {
                return diffBFMText;
            }
            set
            {
                // Setting the same string again rebuilds nothing and raises nothing.
                if (diffBFMText != value)
                {
                    diffBFMText = value;


                    // Joins both BFM texts as "(recent/overall)": with DiffBFM_RecentText "+1.2U"
                    // and this text "-0.5U" the result is "(+1.2U/-0.5U)". A text that has not
                    // been set yet is null and concatenates as empty, for example "(/-0.5U)".
                    DiffBFMMent = "(" + DiffBFM_RecentText + "/" + DiffBFMText + ")";

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffBFMMent)));
                    }
                }


            }
        }

        string bFM_GoalText;

        public string BFM_GoalText
        {
            get
            {
                return bFM_GoalText;
            }
            set
            {
                // Only a changed value is stored and announced.
                if (bFM_GoalText != value)
                {
                    bFM_GoalText = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(BFM_GoalText)));
                    }
                }


            }
        }

        string diffBFM_RecentText;
        public string DiffBFM_RecentText
        {
            get
            {
                return diffBFM_RecentText;
            }
            set
            {
                if (diffBFM_RecentText != value)
                {
                    diffBFM_RecentText = value;

                    // Same composition as in DiffBFMText's setter, so DiffBFMMent stays current
                    // whichever of the two texts is set last.
                    DiffBFMMent = "(" + DiffBFM_RecentText + "/" + DiffBFMText + ")";
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffBFMMent)));
                    }
                }


            }
        }


        /// <summary>
        /// Written and announced only by BFM_ChangeRatio's setter.
        /// </summary>
        public string BFM_ChangeRatioText { get; set; }


        string diffSMMText;
        public string DiffSMMText
        {
            get
            {
                return diffSMMText;
            }
            set
            {
                if (diffSMMText != value)
                {
                    diffSMMText = value;

                    // Same "(recent/overall)" join as for BFM, built from the two SMM texts.
                    DiffSMMMent = "(" + DiffSMM_RecentText + "/" + DiffSMMText + ")";

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffSMMMent)));
                    }
                }


            }
        }

        string sMM_GoalText;
        public string SMM_GoalText
        {
            get
            {
                return sMM_GoalText;
            }
            set
            {
                if (sMM_GoalText != value)
                {
                    sMM_GoalText = value;


                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(SMM_GoalText)));
                    }
                }


            }
        }

        string diffSMM_RecentText;
        public string DiffSMM_RecentText
        {
            get
            {
                return diffSMM_RecentText;
            }
            set
            {
                if (diffSMM_RecentText != value)
                {
                    diffSMM_RecentText = value;

                    // Keeps DiffSMMMent current when the recent text is set after DiffSMMText.
                    DiffSMMMent = "(" + DiffSMM_RecentText + "/" + DiffSMMText + ")";

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(DiffSMMMent)));
                    }
                }


            }
        }

        /// <summary>
        /// Written and announced only by SMM_ChangeRatio's setter.
        /// </summary>
        public string SMM_ChangeRatioText { get; set; }

        /// <summary>
        /// Composed by the DiffBFMText and DiffBFM_RecentText setters, which raise its
        /// notification; a direct assignment raises none.
        /// </summary>
        public string DiffBFMMent { get; set; }

        /// <summary>
        /// Composed by the DiffSMMText and DiffSMM_RecentText setters, which raise its
        /// notification; a direct assignment raises none.
        /// </summary>
        public string DiffSMMMent { get; set; }

        /// <summary>
        /// Plain value with no notification; a binding sees a change only if it reads the property
        /// again.
        /// </summary>
        public int ElapsedDay { get; set; }
    }

    /// <summary>
    /// Plain data for one graph point: a date string, BFM and SMM values and a type label, with no
    /// formatting or notifications.
    /// </summary>
    public class WelveTraChangeGraphData
    {
        public string Date { get; set; }

        public float BFM { get; set; }

        public float SMM { get; set; }

        public string Type { get; set; }


    }


    /// <summary>
    /// Goal-intro view model. RemainDay and ChallengeWeek each rewrite RemainDayText using the
    /// other's current value, so for 1 to 14 remaining days the two can be set in either order. For
    /// zero or negative days, only RemainDay's setter applies the week count.
    /// </summary>
    public class WelveTraRecomendGoalIntro : INotifyPropertyChanged
    {
        int remainDay;
        public int RemainDay
        {
            get
            {
                return remainDay;
            }
            set
            {
                remainDay = value;

                try
                {
                    // The template is reloaded from resources on every set, so each set starts
                    // with #DAY# in place.
                    RemainDayText = AppResources.challenge_welvetra_notgoalview_1;
                    string count = "";
                    // At 14 days or fewer, including 0 and negatives, the bottom message is shown
                    // and the count is 7 × ChallengeWeek instead of the remaining days. RemainDay
                    // 10 with ChallengeWeek 4 gives 28, while RemainDay 30 gives 30.
                    if (remainDay <= 14)
                    {
                        IsViewBottomMent = true;

                        // ChallengeWeek is read as it is at this moment; if it has not been set
                        // yet it is 0 and the text shows 0.
                        count = ((7 * ChallengeWeek).ToString("0"));

                        RemainDayText = RemainDayText.Replace("#DAY#", count);


                    }
                    else
                    {
                        IsViewBottomMent = false;
                        count = (remainDay.ToString("0"));
                        RemainDayText = RemainDayText.Replace("#DAY#", count);
                    }


                }
                catch
                {

                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(RemainDayText)));
                    PropertyChanged(this, new PropertyChangedEventArgs("TotalChangeRatioText"));
                    // IsViewBottomMent is a plain auto-property, so this is the only notice its
                    // binding gets.
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsViewBottomMent)));
                }
            }
        }

        /// <summary>
        /// Set only by the RemainDay setter; a later ChallengeWeek change does not update it.
        /// </summary>
        public bool IsViewBottomMent { get; set; }

        public string RemainDayText { get; set; }

        int challengeWeek;
        public int ChallengeWeek
        {
            get
            {
                return challengeWeek;
            }
            set
            {
                challengeWeek = value;

                try
                {
                    // The template is loaded only while ChallengeWeekText is null or empty, and
                    // #WEEK# is replaced in the current text.
                    if (string.IsNullOrEmpty(ChallengeWeekText))
                    {
                        ChallengeWeekText = AppResources.challenge_welvetra_notgoalview_2;
                    }
                    string count = challengeWeek.ToString("0");

                    ChallengeWeekText = ChallengeWeekText.Replace("#WEEK#", count);


                    // This refresh needs 1 to 14 remaining days, a narrower range than the
                    // RemainDay setter's. With RemainDay 7 and a new week count of 3,
                    // RemainDayText becomes the template with 21.
                    if (remainDay > 0 && remainDay <= 14)
                    {
                        count = ((7 * ChallengeWeek).ToString("0"));
                        RemainDayText = AppResources.challenge_welvetra_notgoalview_1;
                        RemainDayText = RemainDayText.Replace("#DAY#", count);
                    }

                }
                catch
                {

                }

                if (PropertyChanged != null)
                {
                    // RemainDay is announced too, although its value does not change in this
                    // setter.
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(RemainDay)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(RemainDayText)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(ChallengeWeekText)));
                }
            }

        }
        public string ChallengeWeekText { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Plain identifiers, image URLs and a flag carried for the view; none of them raise
        /// notifications.
        /// </summary>
        public int ChallengeID { get; set; }

        public int CUID { get; set; }

        public string RequireGoalImageUrl { get; set; }

        public string RequireGoalAbnormalImageUrl { get; set; }

        public bool IsPossibleGoal { get; set; }


    }


    /// <summary>
    /// Container for one response: the dashboard, its explanation text, the detailed change data,
    /// and an abnormal-data flag with its title and explanation.
    /// </summary>
    public class ChargedWelveTraChangedAPIModelV2
    {
        public WelveTraChangeDashBoardV2 TotalWelveTraChangeDashBoard { get; set; }

        public string TotalWelveTraChangeExplain { get; set; }

        public WelveTraChangeDataV2 WelveTraChangeData { get; set; }

        public bool IsAbnormalData { get; set; }

        public string AbnormalDataTitle { get; set; }

        public string AbnormalDataExplain { get; set; }


    }

    /// <summary>
    /// Holds goal, recent and difference values for WT, SMM, BFM and PBF as nullable floats. Every
    /// ...Text and ...Diff getter below is computed from them on each read.
    /// </summary>
    public class WelveTraChangeDataV2 : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string GoalDateTimeString { get; set; }

        /// <summary>
        /// Null means no value: goal and recent texts then show "-", and difference texts show an
        /// empty string.
        /// </summary>
        public float? GoalWT { get; set; }

        public float? GoalSMM { get; set; }

        public float? GoalBFM { get; set; }

        public float? GoalPBF { get; set; }

        public string RecentDatetimeString { get; set; }

        public float? RecentWT { get; set; }

        public float? RecentSMM { get; set; }

        public float? RecentBFM { get; set; }

        public float? RecentPBF { get; set; }

        public float? DiffWT { get; set; }

        public float? DiffSMM { get; set; }

        public float? DiffBFM { get; set; }

        public float? DiffPBF { get; set; }

        public string GoalWTText
        {
            get
            {
                if (GoalWT == null)
                {
                    return "-";
                }
                // Kg values go through CommonUtils.ConvertKgToFloat with pattern "##0.#" and take
                // the unit from ClsInterfaceSettings, the same path the dashboard setters use.
                return new CommonUtils().ConvertKgToFloat(GoalWT, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
            }
        }

        public string GoalSMMText
        {
            get
            {
                if (GoalSMM == null)
                {
                    return "-";
                }
                return new CommonUtils().ConvertKgToFloat(GoalSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
            }
        }

        public string GoalBFMText
        {
            get
            {
                if (GoalBFM == null)
                {
                    return "-";
                }
                return new CommonUtils().ConvertKgToFloat(GoalBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
            }
        }

        public string GoalPBFText
        {
            get
            {
                if (GoalPBF == null)
                {
                    return "-";
                }
                // PBF is a percentage and is not converted. "##0.0" always keeps one decimal, so 8
                // gives "8.0%" and 23.4 gives "23.4%".
                return GoalPBF?.ToString("##0.0") + "%";
            }
        }

        public string RecentWTText
        {
            get
            {
                if (RecentWT == null)
                {
                    return "-";
                }
                return new CommonUtils().ConvertKgToFloat(RecentWT, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
            }
        }

        public string RecentSMMText
        {
            get
            {
                if (RecentSMM == null)
                {
                    return "-";
                }
                return new CommonUtils().ConvertKgToFloat(RecentSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
            }
        }

        public string RecentBFMText
        {
            get
            {
                if (RecentBFM == null)
                {
                    return "-";
                }
                return new CommonUtils().ConvertKgToFloat(RecentBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
            }
        }

        public string RecentPBFText
        {
            get
            {
                if (RecentPBF == null)
                {
                    return "-";
                }
                return RecentPBF?.ToString("##0.0") + "%";
            }
        }

        public string DiffWTText
        {
            get
            {
                if (DiffWT == null)
                {
                    return "";
                }
                // The difference is wrapped in parentheses, and no "+" is added for positive
                // values, unlike the dashboard setters.
                return "(" + new CommonUtils().ConvertKgToFloat(DiffWT, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg + ")";
            }
        }

        public string DiffSMMText
        {
            get
            {
                if (DiffSMM == null)
                {
                    return "";
                }
                return "(" + new CommonUtils().ConvertKgToFloat(DiffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg + ")";
            }
        }

        public string DiffBFMText
        {
            get
            {
                if (DiffBFM == null)
                {
                    return "";
                }
                return "(" + new CommonUtils().ConvertKgToFloat(DiffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg + ")";
            }
        }

        public string DiffPBFText
        {
            get
            {
                if (DiffPBF == null)
                {
                    return "";
                }
                // With DiffPBF -1.5 this gives "(-1.5%)"; a positive value gets no "+".
                return "(" + DiffPBF?.ToString("##0.0")  + "%)";
            }
        }

        public string RecentWTDiff
        {

            get
            {

                // With no recent value, the difference is hidden as well, giving "-" even when
                // DiffWT is set.
                if (RecentWT == null)
                {
                    return "-";
                }

                else
                {
                    // When the difference is null, the recent value is shown alone, for example
                    // "70U".
                    return RecentWTText + DiffWTText;
                }
            }
        }

        public string RecentSMMDiff
        {
            get
            {
                if (RecentSMM == null)
                {
                    return "-";
                }
                // Same rule as RecentWTDiff: "-" without a recent value, otherwise the recent text
                // followed directly by the parenthesised difference.
                return RecentSMMText + DiffSMMText;
            }
        }

        public string RecentBFMDiff
        {
            get
            {
                if (RecentBFM == null)
                {
                    return "-";
                }
                // Also falls back to "-" when RecentBFM is null, whatever DiffBFM holds.
                return RecentBFMText + DiffBFMText;
            }
        }

        public string RecentPBFDiff
        {
            get
            {
                if (RecentPBF == null)
                {
                    return "-";
                }
                // The two texts are joined without a space: RecentPBF 23.4 with DiffPBF -1.5 gives
                // "23.4%(-1.5%)".
                return RecentPBFText + DiffPBFText;

            }
        }
    }
}
