/*
 * Turns raw body-composition numbers into display strings for a challenge dashboard, and also
 * defines a small text-and-URL holder for sharing. Each numeric setter stores its value, builds a
 * signed, unit-suffixed text, writes that text into a companion string property and then raises
 * PropertyChanged for that string. The BFM and SMM "Diff" and "_Recent" texts feed a combined
 * "(recent/diff)" Ment string, so setting either side rebuilds the Ment. TotalChangeRatio reads
 * TotalGrade and ElapsedDay while it runs, so those two must be assigned before it.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using System;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Change notifications are raised only for derived text properties such as BFMText or
    /// DiffSMMMent, never for the numeric inputs. Plain auto-properties such as TotalGrade,
    /// ElapsedDay, TotalColor and Speed raise nothing, so a bound view sees their new values only
    /// when some other notification triggers a refresh.
    /// </summary>
    public class WelveTraChangeDashBoardV2 : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 인바디 점수 등급 String
        /// </summary>
        public string TotalGrade { get; set; }

        /// <summary>
        /// 인바디 점수 등급 색상
        /// </summary>
        public int TotalColor { get; set; } = 0;

        /// <summary>
        /// 전체 변화율 GraphText
        /// </summary>
        private float totalChangeRatio;
        public float TotalChangeRatio
        {
            get => totalChangeRatio;
            // The result depends on state set earlier: TotalGrade picks the template and
            // ElapsedDay fills "#DAY#". Assigning either of them afterwards does not refresh
            // TotalChangeRatioText until this setter runs again.
            set
            {
                totalChangeRatio = value;
                try
                {
                    // An empty grade, "-", "-999" or "999" each select the summaryview_2 template.
                    // Only some other grade text uses summaryview_3.
                    if (string.IsNullOrEmpty(TotalGrade) || TotalGrade.Equals("-") || TotalGrade.Equals("-999") || TotalGrade.Equals("999"))
                    {
                        // The incoming value is discarded here, so the getter also returns 0
                        // afterwards, not just the displayed text.
                        totalChangeRatio = 0;
                        TotalChangeRatioText = AppResources.challenge_welvetra_summaryview_2;
                    }
                    else
                    {
                        // The template is loaded again on every assignment, so "#DAY#" and
                        // "#RATIO#" are always present to be filled with the current values.
                        TotalChangeRatioText = AppResources.challenge_welvetra_summaryview_3;
                    }
                    TotalChangeRatioText = TotalChangeRatioText.Replace("#DAY#", ElapsedDay.ToString("0"));
                    // The "0" format rounds to a whole number. For example, ElapsedDay 14 and a
                    // ratio of 3.6 fill "#DAY#" with "14" and "#RATIO#" with "4".
                    TotalChangeRatioText = TotalChangeRatioText.Replace("#RATIO#", totalChangeRatio.ToString("0"));
                }
                catch { }

                // Raised even when the try block failed, in which case TotalChangeRatioText may
                // still hold its earlier value.
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(TotalChangeRatioText)));
            }
        }

        public int ElapsedDay { get; set; } = 0;

        /// <summary>
        /// 전체 변화율 Text
        /// </summary>
        public string TotalChangeRatioText { get; set; }

        /// <summary>
        /// 목표 체중 Gauge
        /// </summary>
        private float diffBFM;
        public float DiffBFM
        {
            get => diffBFM;
            // Sign rule shared by every kg setter below: zero gives "+0.0" plus the unit, a
            // positive value gets an explicit "+" before the converted number, and a negative
            // value gets no added prefix. For example, 1.5 gives "+" followed by the converted 1.5
            // and UnitKg.
            set
            {
                diffBFM = value;
                string txt = string.Empty;

                if (diffBFM == 0)
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffBFM > 0)
                    txt = "+" + new CommonUtils().ConvertKgToFloat(diffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    txt = new CommonUtils().ConvertKgToFloat(diffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                // Checked after the sign branches so that -999, which would otherwise take the
                // negative branch, is shown as "+0.0" plus the unit instead.
                if (diffBFM == -999)
                {
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                // Going through the property rather than the field runs the DiffBFMText setter,
                // which rebuilds DiffBFMMent and raises its event before the DiffBFMText event
                // below.
                DiffBFMText = txt;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffBFMText)));
            }
        }

        /// <summary>
        /// 목표 체중 Text
        /// </summary>
        private string diffBFMText;
        public string DiffBFMText
        {
            get => diffBFMText;
            set
            {
                // The Ment is rebuilt and announced only when the text actually changes. Assigning
                // an equal text skips both steps, although the DiffBFM setter still raises
                // DiffBFMText.
                if (diffBFMText != value)
                {
                    diffBFMText = value;

                    // Recent text goes on the left and diff text on the right. A side that has not
                    // been set yet is null and concatenates as empty; with UnitKg "kg", setting
                    // only DiffBFM to 1.5 yields "(/+1.5kg)".
                    DiffBFMMent = "(" + DiffBFM_RecentText + "/" + DiffBFMText + ")";
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffBFMMent)));
                }
            }
        }

        /// <summary>
        /// 목표 체중 Gauge - 그래프
        /// </summary>
        private float bFM_Goal;
        public float BFM_Goal
        {
            get => bFM_Goal;
            set
            {
                // Same formatting as DiffBFM, but the result goes only to BFM_GoalText and feeds
                // no Ment.
                bFM_Goal = value;
                string txt = string.Empty;
                if (bFM_Goal == 0)
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (bFM_Goal > 0)
                    txt = "+" + new CommonUtils().ConvertKgToFloat(bFM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    txt = new CommonUtils().ConvertKgToFloat(bFM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (bFM_Goal == -999)
                {
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                // When the text changes, the BFM_GoalText setter raises its own event and the next
                // line raises it again, so subscribers can receive two notifications for one
                // assignment.
                BFM_GoalText = txt;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(BFM_GoalText)));
            }
        }

        /// <summary>
        /// 목표 체중 Gauge - 그래프 - Text
        /// </summary>
        private string bFM_GoalText;
        public string BFM_GoalText
        {
            get => bFM_GoalText;
            set
            {
                if (bFM_GoalText != value)
                {
                    bFM_GoalText = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(BFM_GoalText)));
                }
            }
        }

        /// <summary>
        /// 목표 체중 Gauge - 목표까지
        /// </summary>
        private float diffBFM_Recent;
        public float DiffBFM_Recent
        {
            get => diffBFM_Recent;
            set
            {
                // Supplies the left half of DiffBFMMent through DiffBFM_RecentText, using the same
                // sign and -999 rules as DiffBFM.
                diffBFM_Recent = value;
                string txt = string.Empty;
                if (diffBFM_Recent == 0)
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffBFM_Recent > 0)
                    txt = "+" + new CommonUtils().ConvertKgToFloat(diffBFM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    txt = new CommonUtils().ConvertKgToFloat(diffBFM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffBFM_Recent == -999)
                {
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                DiffBFM_RecentText = txt;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffBFM_RecentText)));
            }
        }

        /// <summary>
        /// 목표 체중 Gauge - 목표까지 - Text
        /// </summary>
        private string diffBFM_RecentText;
        public string DiffBFM_RecentText
        {
            get => diffBFM_RecentText;
            set
            {
                if (diffBFM_RecentText != value)
                {
                    diffBFM_RecentText = value;

                    // Identical to the rebuild in DiffBFMText, so the Ment stays consistent no
                    // matter which of the two texts is set last.
                    DiffBFMMent = "(" + DiffBFM_RecentText + "/" + DiffBFMText + ")";
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffBFMMent)));
                }
            }
        }

        /// <summary>
        /// 목표 체중 목표까지 Ment
        /// (00kg/+0.0kg))
        /// </summary>
        public string DiffBFMMent { get; set; }

        /// <summary>
        /// 목표 체중 Change - %
        /// </summary>
        private float bFM_ChangeRatio = 0;

        public float BFM_ChangeRatio
        {
            get => bFM_ChangeRatio;
            // Percent text with no unit. The "#0" format rounds to whole numbers, so 12.4 gives
            // "+12%", -3.6 gives "-4%" and 0 gives "0%".
            set
            {
                bFM_ChangeRatio = value;
                try
                {
                    string txt = string.Empty;
                    if (bFM_ChangeRatio == 0)
                    {
                        txt = "0%";
                    }
                    else if (bFM_ChangeRatio > 0)
                    {
                        txt = "+" + bFM_ChangeRatio.ToString("#0") + "%";
                    }
                    else
                    {
                        txt = bFM_ChangeRatio.ToString("#0") + "%";
                    }
                    // Overrides the "-999%" that the negative branch would have produced, showing
                    // a bare "-" instead.
                    if (bFM_ChangeRatio == -999)
                    {
                        txt = "-";
                    }
                    BFM_ChangeRatioText = txt;
                }
                catch { }

                // Raised after the try block, even if formatting threw and BFM_ChangeRatioText was
                // left unchanged.
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(BFM_ChangeRatioText)));
            }
        }
        public string BFM_ChangeRatioText { get; set; }

        /// <summary>
        /// BFM Text
        /// </summary>
        private float bFM;
        public float BFM
        {
            get => bFM;
            // Unlike DiffBFM, the formatting here runs inside a try block. An exception from the
            // unit settings or the converter leaves BFMText at its previous value and is
            // swallowed, and the event still fires.
            set
            {
                bFM = value;
                try
                {
                    string txt = string.Empty;
                    if (bFM == 0)
                        txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                    else if (bFM > 0)
                        txt = "+" + new CommonUtils().ConvertKgToFloat(bFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                    else
                        txt = new CommonUtils().ConvertKgToFloat(bFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;


                    if (bFM == -999)
                    {
                        txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                    }
                    BFMText = txt;
                }
                catch { }

                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(BFMText)));
            }
        }

        /// <summary>
        /// BFM Text
        /// </summary>
        public string BFMText { get; set; }

        /// <summary>
        /// 근육 증가 목표 체중 Gauge
        /// </summary>
        private float diffSMM;
        public float DiffSMM
        {
            get => diffSMM;
            // Same sign and -999 rules as DiffBFM. The text becomes the right half of DiffSMMMent
            // through the DiffSMMText setter.
            set
            {
                diffSMM = value;
                string txt = string.Empty;
                if (diffSMM == 0)
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffSMM > 0)
                    txt = "+" + new CommonUtils().ConvertKgToFloat(diffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    txt = new CommonUtils().ConvertKgToFloat(diffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffSMM == -999)
                {
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                DiffSMMText = txt;

                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffSMMText)));
            }
        }

        /// <summary>
        /// 근육 증가 목표 Change Text
        /// </summary>
        private string diffSMMText;
        public string DiffSMMText
        {
            get => diffSMMText;
            set
            {
                // The equality guard means DiffSMMMent is rebuilt only when this text really
                // changes.
                if (diffSMMText != value)
                {
                    diffSMMText = value;

                    // Recent text goes on the left and diff text on the right, matching the BFM
                    // pair. A side not yet set appears as empty.
                    DiffSMMMent = "(" + DiffSMM_RecentText + "/" + DiffSMMText + ")";
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffSMMMent)));
                }
            }
        }

        /// <summary>
        /// 근육 증가 목표 Gauge - 그래프
        /// </summary>
        private float sMM_Goal;
        public float SMM_Goal
        {
            get => sMM_Goal;
            // Same formatting as BFM_Goal. SMM_GoalText raises its own event on change and the
            // next notification repeats it.
            set
            {
                sMM_Goal = value;
                string txt = string.Empty;
                if (sMM_Goal == 0)
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (sMM_Goal > 0)
                    txt = "+" + new CommonUtils().ConvertKgToFloat(sMM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    txt = new CommonUtils().ConvertKgToFloat(sMM_Goal, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (sMM_Goal == -999)
                {
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                SMM_GoalText = txt;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SMM_GoalText)));
            }
        }

        /// <summary>
        /// 근육 증가 목표 Gauge - 그래프 - Text
        /// </summary>
        private string sMM_GoalText;
        public string SMM_GoalText
        {
            get => sMM_GoalText;
            set
            {
                if (sMM_GoalText != value)
                {
                    sMM_GoalText = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SMM_GoalText)));
                }
            }
        }

        /// <summary>
        /// 근육 증가 목표 Gauge - 목표까지
        /// </summary>
        private float diffSMM_Recent;
        public float DiffSMM_Recent
        {
            get => diffSMM_Recent;
            // Produces the left half of DiffSMMMent through DiffSMM_RecentText. A value of -999 is
            // shown as "+0.0" plus the unit.
            set
            {
                diffSMM_Recent = value;
                string txt = string.Empty;
                if (diffSMM_Recent == 0)
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                else if (diffSMM_Recent > 0)
                    txt = "+" + new CommonUtils().ConvertKgToFloat(diffSMM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                else
                    txt = new CommonUtils().ConvertKgToFloat(diffSMM_Recent, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                if (diffSMM_Recent == -999)
                {
                    txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                DiffSMM_RecentText = txt;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffSMM_RecentText)));
            }
        }

        /// <summary>
        /// 근육 증가 목표 Gauge - 목표까지 - Text
        /// </summary>
        private string diffSMM_RecentText;
        public string DiffSMM_RecentText
        {
            get => diffSMM_RecentText;
            set
            {
                if (diffSMM_RecentText != value)
                {
                    diffSMM_RecentText = value;

                    // Rebuilt from both SMM texts, so whichever of DiffSMM or DiffSMM_Recent is
                    // assigned last completes the pair.
                    DiffSMMMent = "(" + DiffSMM_RecentText + "/" + DiffSMMText + ")";
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DiffSMMMent)));
                }
            }
        }

        /// <summary>
        /// 근육 증가 목표 Gauge - 목표까지 - Text
        /// (00kg/+0.0kg)
        /// </summary>
        public string DiffSMMMent { get; set; }

        /// <summary>
        /// 근육 증가 목표 Change - %
        /// </summary>
        private float sMM_ChangeRatio = 0;
        public float SMM_ChangeRatio
        {
            get => sMM_ChangeRatio;
            // Same rounding and -999 handling as BFM_ChangeRatio. For example, 7.5 formats as
            // "+8%" and -999 as "-".
            set
            {
                sMM_ChangeRatio = value;
                try
                {
                    string txt = string.Empty;
                    if (sMM_ChangeRatio == 0)
                    {
                        txt = "0%";
                    }
                    else if (sMM_ChangeRatio > 0)
                    {
                        txt = "+" + sMM_ChangeRatio.ToString("#0") + "%";

                    }
                    else
                    {
                        txt = sMM_ChangeRatio.ToString("#0") + "%";

                    }

                    if (sMM_ChangeRatio == -999)
                    {
                        txt = "-";
                    }
                    SMM_ChangeRatioText = txt;
                }
                catch { }
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SMM_ChangeRatioText)));
            }
        }

        /// <summary>
        /// 근육 증가 목표 Change - %
        /// </summary>
        public string SMM_ChangeRatioText { get; set; }

        /// <summary>
        /// SMM
        /// </summary>
        private float sMM;
        public float SMM
        {
            get => sMM;
            // Wrapped in try like BFM, so a failure keeps the previous SMMText while the change
            // event is still raised.
            set
            {
                sMM = value;
                try
                {
                    string txt = string.Empty;

                    if (sMM == 0)
                        txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                    else if (sMM > 0)
                        txt = "+" + new CommonUtils().ConvertKgToFloat(sMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                    else
                        txt = new CommonUtils().ConvertKgToFloat(sMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;

                    if (sMM == -999)
                    {
                        txt = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                    }
                    SMMText = txt;
                }
                catch { }
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SMMText)));
            }
        }

        /// <summary>
        /// SMM
        /// </summary>
        public string SMMText { get; set; }
        public float Speed { get; set; } = 0;

        /// <summary>
        /// All numeric inputs start at 0 and every text property starts as null until its setter
        /// first runs; nothing is formatted on construction.
        /// </summary>
        public WelveTraChangeDashBoardV2() { }
    }

    /// <summary>
    /// Plain holder for a message and a URL. It raises no change notifications, so its values
    /// should be set before it is bound.
    /// </summary>
    public class SharingDataModel
    {
        public string Ment { get; set; }
        public string URL { get; set; }
    }
}
