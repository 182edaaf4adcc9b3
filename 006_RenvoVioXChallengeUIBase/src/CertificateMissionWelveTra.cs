/*
 * Holds one submitted challenge mission entry and turns its raw body-composition numbers into
 * display strings for binding. Setting WeekNum, BodyChangeTotalRatio, DiffSMM, DiffBFM, WT or PBF
 * fills a localized template by replacing a token such as #COUNT# or #DIFF_SMM#. The result is
 * stored in a companion text property, and PropertyChanged is raised for that text property.
 * DiffSMM and DiffBFM both write into DiffText, and WT and PBF both write into ResultText, so each
 * pair builds one label between them. The remaining properties are plain auto-properties that
 * raise no change notification.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    // 챌린지 제출된 이미지 데이터
    public class CertificateMissionWelveTra : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only from the numeric setters below and only with the names of the derived text
        /// properties, never with the name of the numeric property that was set.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Property

        // 주차
        private int weekNum;
        public int WeekNum
        {
            get
            {
                return this.weekNum;
            }

            set
            {
                // The guard skips both the text rebuild and the notification when the value is
                // unchanged; since the field starts at 0, setting 0 on a new instance leaves
                // WeekNumText null and raises nothing.
                if (this.weekNum != value)
                {
                    this.weekNum = value;

                    // Only positive weeks get a label, e.g. 3 replaces #COUNT# in the resource
                    // string with "3"; zero or a negative week gives an empty string.
                    if (this.weekNum > 0)
                    {
                        this.WeekNumText = AppResources.challenge_mission_detaillist_20.Replace("#COUNT#", this.weekNum.ToString());
                    }
                    else
                    {
                        this.WeekNumText = "";
                    }

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WeekNumText"));
                }
            }
        }
        
        // 인바디 측정일자
        public string WelveTraDateTimes { get; set; }

        // 총 변화 비율
        private float bodyChangeTotalRatio;

        public float BodyChangeTotalRatio
        {
            get { return this.bodyChangeTotalRatio; }

            set
            {
                this.bodyChangeTotalRatio = value;
                // The resource template is loaded only while the text is still null or empty;
                // otherwise the replacement below is applied to whatever text is already stored.
                if (string.IsNullOrEmpty(BodyChangeTotalRatioText))
                {
                    this.BodyChangeTotalRatioText = AppResources.challenge_main_challengeachievement_4;
                }
                // The ratio is formatted with "##0.#", which keeps at most one decimal and drops a
                // trailing zero, e.g. 12.34 gives "12.3" and 5.0 gives "5".
                this.BodyChangeTotalRatioText = this.BodyChangeTotalRatioText.Replace("#PERCENT#", this.bodyChangeTotalRatio.ToString("##0.#"));

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BodyChangeTotalRatioText"));
            }
        }

        // 근육량 변화
        private float diffSMM;
        public float DiffSMM
        {
            get
            {
                return this.diffSMM;
            }

            set
            {
                this.diffSMM = value;
                // DiffText is shared with DiffBFM: whichever setter runs first loads the template,
                // and the other then replaces its own token in the partly filled text, so both
                // tokens must sit in the same resource string for the label to show both values.
                if (string.IsNullOrEmpty(DiffText))
                {
                    this.DiffText = AppResources.challenge_mission_detaillist_23;
                }

                string textValue = string.Empty;

                // Zero is written literally as "+0.0" plus the unit, positive values get an
                // explicit plus sign, and negative values get no added sign, so any minus sign
                // comes from the text ConvertKgToFloat returns.
                if (this.diffSMM == 0)
                {
                    textValue = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                else if (this.diffSMM > 0)
                {
                    textValue = "+" + new CommonUtils().ConvertKgToFloat(this.diffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                }
                else
                {
                    textValue = new CommonUtils().ConvertKgToFloat(this.diffSMM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                }
                this.DiffText = this.DiffText.Replace("#DIFF_SMM#", textValue);

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiffText"));
            }
        }

        // 체지방 변화
        private float diffBFM;
        public float DiffBFM
        {
            get
            {
                return this.diffBFM;
            }

            set
            {
                this.diffBFM = value;
                // Mirrors DiffSMM but fills the #DIFF_BFM# token of the same shared DiffText.
                if (string.IsNullOrEmpty(DiffText))
                {
                    this.DiffText = AppResources.challenge_mission_detaillist_23;
                }

                string textValue = string.Empty;

                // Same sign rule as DiffSMM: "+0.0" plus the unit for zero, a leading plus for
                // gains, no added sign for losses.
                if (this.diffBFM == 0)
                {
                    textValue = "+0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                else if (this.diffBFM > 0)
                {
                    textValue = "+" + new CommonUtils().ConvertKgToFloat(this.diffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                }
                else
                {
                    textValue = new CommonUtils().ConvertKgToFloat(this.diffBFM, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                }
                this.DiffText = this.DiffText.Replace("#DIFF_BFM#", textValue);

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiffText"));
            }
        }

        // 인증 미션 코드
        public int CertificateMissionCode { get; set; }

        // 인증 미션명
        public string CertificateMissionText { get; set; }

        // 인증 미션 실패 이유
        public string CertificateMissionFailReason { get; set; }

        // 인증 미션 실패 이유 상세
        public string CertificateMissionFailReasonDetail { get; set; }

        // 인증 미션 인증 날짜
        public string CertificateMissionDateTimeString { get; set; }

        // 인증 미션 상태
        public string CertificateMissionStatus { get; set; }

        // CUID
        public int CUID { get; set; }

        // 닉네임 (휴면/탈퇴 회원 '알수없음' 처리 )
        public string NickName { get; set; }

        // 인증 미션 랭크 배지 정보
        public string BadgeThumbNail { get; set; }  

        // 체중
        private float wT;
        public float WT
        {
            get
            {
                return this.wT;
            }

            set
            {
                this.wT = value;

                string textValue = string.Empty;

                // No plus sign is added here, because this is an absolute weight; zero becomes
                // "0.0" plus the unit and every other value goes through ConvertKgToFloat with the
                // "##0.#" format.
                if (this.wT == 0)
                {
                    textValue = "0.0" + ClsInterfaceSettings.getInstance().UnitKg;
                }
                else if (this.wT > 0)
                {
                    textValue = new CommonUtils().ConvertKgToFloat(this.wT, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                }
                else
                {
                    textValue = new CommonUtils().ConvertKgToFloat(this.wT, "##0.#") + ClsInterfaceSettings.getInstance().UnitKg;
                }

                this.WTText = textValue;

                // ResultText is shared with PBF, which fills #PBF# the same way, so the weight and
                // body fat percentage end up in one label whichever is set first.
                if (string.IsNullOrEmpty(ResultText))
                {
                    this.ResultText = AppResources.challenge_mission_detaillist_37;
                }
                this.ResultText = this.ResultText.Replace("#WT#", this.WTText);

                // Two notifications are raised because both the standalone weight text and the
                // combined result label changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WTText"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ResultText"));
            }
        }

        // 체중
        public string WTText { get; set; }

        // 이전 체중
        public float PWT { get; set; }

        // 근육량
        public float SMM { get; set; }

        // 이전 근육량
        public float PSMM { get; set; }

        // 체지방량
        public float BFM { get; set; }

        // 신 체지방량
        public float PFATNEW { get; set; }

        // BMI
        public float BMI { get; set; }

        // 체지방률
        private float pBF;
        public float PBF
        {
            get
            {
                return this.pBF;
            }

            set
            {
                this.pBF = value;

                string textValue = string.Empty;

                // The percentage uses the float's default string conversion rather than a fixed
                // format, e.g. 23.5 gives "23.5%"; only zero is forced to "0.0%".
                if (this.pBF == 0)
                {
                    textValue = "0.0%";
                }
                else if (this.pBF > 0)
                {
                    textValue = this.pBF + "%";
                }
                else
                {
                    textValue = this.pBF + "%";
                }

                this.PBFText = textValue;

                if (string.IsNullOrEmpty(ResultText))
                {
                    this.ResultText = AppResources.challenge_mission_detaillist_37;
                }
                this.ResultText = this.ResultText.Replace("#PBF#", this.PBFText);

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PBFText"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ResultText"));
            }
        }

        // 체지방률
        public string PBFText { get; set; }

        // 체중 근육량 체지방량 Text
        public string ResultText { get; set; }

        // 인증사진 Width
        public float FeedWidth { get; set; }

        // 인증사진 Height
        public float FeedHeight { get; set; }

        // 인증사진 Large Width
        public float FeedWidthLarge { get; set; }

        // 인증사진 Large Height
        public float FeedHeightLarge { get; set; }        
        
        // 주차 Text
        public string WeekNumText { get; set; }

        // 총 변화 비율 Text
        public string BodyChangeTotalRatioText { get; set; }

        // 체중 근육량 체지방량 변화 Label
        public string DiffText { get; set; }

        // 이미지 표시여부 [확인화면에서 임시등록한 이미지 포함]
        public bool HasImage { get; set; }

        // 코멘트
        public string Comment { get; set; }

        // 썸네일 경로
        public string CertificateMissionThumbNail
        {
            get;
            set;
        }

        // 목록화면 조회용 이미지
        public object CertificateMissionImageSource
        {
            get;
            set;
        }

        // 목록화면 check view 조회용 이미지
        public string CertificateMissionImage
        {
            get;
            set;
        }

        // 획득 뱃지 경험치
        public float CertificateMissionPoint
        {
            get;
            set;
        }

        // 획득 뱃지 경험치 Text
        public string CertificateMissionPointText
        {
            get;
            set;
        }

        #endregion
    }
}
