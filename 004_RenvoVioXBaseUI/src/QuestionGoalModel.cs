/*
 * Holds one body-composition goal record, with the recent, goal and difference values as nullable
 * floats, and read-only text properties that format them for binding. Weight, muscle and fat
 * masses go through CommonUtils.ConvertKgToFloat with pattern "##0.#", followed by the unit from
 * the ClsInterfaceSettings singleton. Percentages use "##0.0" and a percent sign, and a missing
 * value shows as "-". None of the auto-properties raise PropertyChanged. Bindings to the text
 * properties refresh only when IsChangedGoal is set to true after the values are filled in.
 */
using System;
using System.ComponentModel;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// 목표 유형 
    /// </summary>
    public class QuestionGoalModel : INotifyPropertyChanged
    {
        private bool isChangedGoal = false;
        /// <summary>
        /// Setting true makes SMM_MAX and BFM_MAX non-negative and raises change notifications for
        /// their texts and for the eight recent and goal texts. That block runs on every true
        /// assignment, even when the flag was already true, while false only stores the flag. The
        /// Diff texts are not among the notified names.
        /// </summary>
        public bool IsChangedGoal
        {
            get
            {
                return isChangedGoal;
            }
            set
            {
                if (value != isChangedGoal)
                {
                    isChangedGoal = value;
                }
                if(isChangedGoal)
                {
                    if(SMM_MAX!=null)
                    {
                        // Math.Abs turns a negative limit positive, e.g. -2.5 becomes 2.5, before
                        // SMM_MAXText reads it.
                        SMM_MAX = Math.Abs((float)SMM_MAX);
                        OnPropertyChanged(nameof(SMM_MAXText));
                    }
                    if (BFM_MAX != null)
                    {
                        BFM_MAX = Math.Abs((float)BFM_MAX);
                        OnPropertyChanged(nameof(BFM_MAXText));
                    }


                    OnPropertyChanged(nameof(RecentWTText));
                    OnPropertyChanged(nameof(RecentSMMText));
                    OnPropertyChanged(nameof(RecentBFMText));
                    OnPropertyChanged(nameof(RecentPBFText));
                    OnPropertyChanged(nameof(GoalWTText));
                    OnPropertyChanged(nameof(GoalSMMText));
                    OnPropertyChanged(nameof(GoalBFMText));
                    OnPropertyChanged(nameof(GoalPBFText));

                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would fill in the caller's name, but every call in this class passes
        /// nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Upper limits read by the two MAX texts; IsChangedGoal replaces each non-null one with
        /// its absolute value.
        /// </summary>
        public float? SMM_MAX { get; set; }
        public float? BFM_MAX { get; set; }
        /// <summary>
        /// 측정 고유 번호
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 측정 날짜(KST)
        /// </summary>
        public string Datetimes { get; set; }

        /// <summary>
        /// 성별
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// 체형목표 
        /// 1: 비만(Obesity)
        /// 2: 저체중(Underweight)
        /// 3: 운동선수(Athlete)
        /// 4: 근육감소형 비만(Sarcopenic Obesity)
        /// 5: 근육형 근육(Muscular)
        /// 6: 근육형 비만(Muscular Obesity)
        /// 7: 표준(Standard)
        /// </summary>
        public string GoalCode { get; set; }

        /// <summary>
        /// 주차 갯수
        /// </summary>
        public string Week { get; set; }

        /// <summary>
        /// 목표체중 방식 변경에 따른 
        /// 변경된 몸무게 값 혹은 가산된 몸무게 값이 되겠다 (GoalCode에 따른 상태에 따라서)
        /// </summary>
        public float? GoalValue { get; set; }
        /// <summary>
        /// Latest measured values: WT, SMM and BFM are formatted as masses with a unit, and PBF as
        /// a percentage, by the matching text properties.
        /// </summary>
        public float? RecentWT { get; set; }
        public float? RecentSMM { get; set; }
        public float? RecentBFM { get; set; }
        public float? RecentPBF { get; set; }

        /// <summary>
        /// Target values shown by the Goal texts, with the same split between masses and percentage
        /// as the recent ones.
        /// </summary>
        public float? GoalWT { get; set; }
        public float? GoalSMM { get; set; }
        public float? GoalBFM { get; set; }
        public float? GoalPBF { get; set; }

        /// <summary>
        /// Differences shown by the Diff texts; DiffFFM has no matching text property in this
        /// class.
        /// </summary>
        public float? DiffWT { get; set; }
        public float? DiffSMM { get; set; }
        public float? DiffBFM { get; set; }
        public float? DiffPBF { get; set; }
        public float? DiffFFM { get; set; }

        /// <summary>
        ///  해당 목표 유형에 대한 설명 반환 
        /// </summary>
        public string LogCode { get; set; }

        #region ========================================= 
        public string SMM_MAXText
        {
            get
            {
                // A missing limit shows as the literal "3" with no unit, where the other texts
                // show "-".
                if (!SMM_MAX.HasValue)
                    return "3";

                // A new CommonUtils is created on every read, and the result carries no unit
                // suffix, unlike the Recent, Goal and Diff mass texts.
                return new CommonUtils().ConvertKgToFloat(SMM_MAX, "##0.#");
            }
        }
        public string BFM_MAXText
        {
            get
            {
                if (!BFM_MAX.HasValue)
                    return "3";

                return new CommonUtils().ConvertKgToFloat(BFM_MAX, "##0.#");
            }
        }
        public string RecentWTText
        {
            get
            {
                if (!RecentWT.HasValue)
                    return "-";
                // The unit is read from the settings singleton on each get, so a changed unit
                // appears once the property is read again.
                return $"{new CommonUtils().ConvertKgToFloat(RecentWT, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string RecentSMMText
        {
            get
            {
                if (!RecentSMM.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(RecentSMM, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string RecentBFMText
        {
            get
            {
                if (!RecentBFM.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(RecentBFM, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string RecentPBFText
        {
            get
            {
                if (!RecentPBF.HasValue)
                    return "-";
                // Percentages skip the mass conversion, and "##0.0" always keeps one decimal: e.g.
                // 23.46 gives "23.5%" and 5 gives "5.0%". The decimal separator comes from the
                // current culture.
                return $"{RecentPBF.Value.ToString("##0.0")}%";
            }
        }
        public string GoalWTText
        {
            get
            {
                if (!GoalWT.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(GoalWT, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string GoalSMMText
        {
            get
            {
                if (!GoalSMM.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(GoalSMM, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string GoalBFMText
        {
            get
            {
                if (!GoalBFM.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(GoalBFM, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string GoalPBFText
        {
            get
            {
                if (!GoalPBF.HasValue)
                    return "-";
                return $"{GoalPBF.Value.ToString("##0.0")}%";
            }
        }
        public string DiffWTText
        {
            get
            {
                if (!DiffWT.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(DiffWT, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string DiffSMMText
        {
            get
            {
                if (!DiffSMM.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(DiffSMM, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string DiffBFMText
        {
            get
            {
                if (!DiffBFM.HasValue)
                    return "-";
                return $"{new CommonUtils().ConvertKgToFloat(DiffBFM, "##0.#")}{ClsInterfaceSettings.getInstance().UnitKg}";
            }
        }
        public string DiffPBFText
        {
            get
            {
                if (!DiffPBF.HasValue)
                    return "-";
                return $"{DiffPBF.Value.ToString("##0.0")}%";
            }
        }
        #endregion
    }

}
