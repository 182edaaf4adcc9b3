using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Weekly content bundle for the main screen. Any list may be null when the data omits it.
    /// </summary>
    public class Contents
    {
        /// <summary>
        /// 주차 번호
        /// </summary>
        public int WeekNum { get; set; } = 0;
        /// <summary>
        /// 주차 타이틀
        /// </summary>
        public string WeekString { get; set; }

        /// <summary>
        /// 커리큘럼 미션
        /// </summary>
        public List<CurriculumMissionCategoryCard> CurriculumMissionCategoryCardList { get; set; }

        /// <summary>
        /// 행동기반 미션
        /// </summary>
        public List<CurriculumMissionCard> BehaviorMissionList { get; set; }
      
        /// <summary>
        /// 일일 미션
        /// </summary>
        public List<ChargedMissionCard> DailyMissionList { get; set; }
        
        /// <summary>
        /// 주말 미션
        /// </summary>
        public List<ChargedMissionCard> WeeklyMissionList { get; set; }

        public DietGuide DietGuide { get; set; }


    }

    /// <summary>
    /// Its parts can be null when there is no guide for the day.
    /// </summary>
    public class DietGuide
    {
        /// <summary>
        /// 식단 가이드 오늘의 메세지
        /// </summary>
        public TodayMessagge TodayMessagge { get; set; }

        /// <summary>
        /// 영양 섭취 가이드 카드 리스트
        /// </summary>
        public GuideCard Nutrition { get; set; }
        

        /// <summary>
        /// 운동 시작 가이드 카드 리스트
        /// </summary>
        public GuideCard Exercise { get; set; }
    }

    /// <summary>
    /// 상단 대시보드
    /// </summary>
    public class DashBoard
    {
        /// <summary>
        /// 전체 변화율 데이터
        /// </summary>
        public float? TotalChangeRatio { get; set; } = null;

        /// <summary>
        /// 전체 미션 갯수
        /// </summary>
        public float? TotalMissionCount { get; set; } = null;

        /// <summary>
        /// 챌린지 전체 변화율 String
        /// </summary>
        public string TotalChangeRatioString { get; set; }

        /// <summary>
        /// 챌린지 전체 미션 수행 수 String
        /// </summary>
        public string TotalMissionCountString { get; set; }

        /// <summary>
        /// 인바디 목표 유무
        /// </summary>
        public bool HasWelvetraGoal { get; set; } = false;

        /// <summary>
        /// 인바디 목표 요청 URL
        /// </summary>
        public string RequireGoalUrl { get; set; }
    }

    /// <summary>
    /// 캘린더
    /// </summary>
    public class Calendar : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The raised events cover the success-count text, selection, color types and result flag.
        /// The other properties are not announced.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 캘린더 날짜
        /// </summary>
        public DateTime Date { get; set; } = new DateTime();

        /// <summary>
        /// 캘린더 날짜 (yy-MM-dd)
        /// </summary>
        public string DateString { get; set; }

        /// <summary>
        /// 인증 횟수
        /// </summary>
        public float? MissionSuccessCount { get; set; } = null;

        /// <summary>
        /// 인증 횟수
        /// </summary>
        string missionSuccessCountString { get; set; }
        /// <summary>
        /// Visibility follows the text: a non-empty value shows the count, while null or empty
        /// hides it. Both changes are announced.
        /// </summary>
        public string MissionSuccessCountString
        {
            get => missionSuccessCountString;
            set
            {
                missionSuccessCountString = value;
                if (!string.IsNullOrEmpty(missionSuccessCountString))
                {
                    // Writes the field directly, so the IsViewMissionSuccessCount setter and its
                    // own event are skipped; the event is raised below instead.
                    isViewMissionSuccessCount = true;
                }
                else
                {
                    isViewMissionSuccessCount = false;
                }
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(MissionSuccessCountString)));
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsViewMissionSuccessCount)));
            }
        }

        bool isViewMissionSuccessCount = false;
        /// <summary>
        /// Can be set independently, so the next MissionSuccessCountString assignment overrides it.
        /// </summary>
        public bool IsViewMissionSuccessCount
        {
            get => isViewMissionSuccessCount;
            set
            {
                isViewMissionSuccessCount = value;

                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsViewMissionSuccessCount)));
            }
        }

        /// <summary>
        /// 선택 가능 날짜인지 여부
        /// </summary>
        public bool IsToday { get; set; } = false;

        /// <summary>
        /// Only a real change raises an event, so setting the same value again does not refresh the
        /// UI.
        /// </summary>
        bool isSelectDay = false;
        /// <summary>
        /// 캘린더 날짜 선택 여부
        /// </summary>
        public bool IsSelectDay
        {
            get => isSelectDay;
            set
            {
                if (isSelectDay != value)
                {
                    isSelectDay = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsSelectDay)));
                }
            }
        }

        /// <summary>
        /// 선택된 날짜의 Color Type
        /// 0 - Close
        /// 1 - Primary
        /// 2 - Disable
        /// 3 - Sunday Date
        /// 4 - Sunday Week
        /// 5 - Saturday Date
        /// 6 - Saturday Week
        /// 7 - Holiday Date
        /// 8 - Holiday Week
        /// </summary>
        int dayColorType = 0;
        public int DayColorType
        {
            get => dayColorType;
            set
            {
                if (dayColorType != value)
                {
                    dayColorType = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DayColorType)));
                }
            }
        }

        /// <summary>
        /// 선택된 날짜의 텍스트 타입
        /// 0 - Close
        /// 1 - Primary
        /// 2 - Primary(Theme)
        /// </summary>
        int daySelectedColorType = 0;
        public int DaySelectedColorType
        {
            get => daySelectedColorType;
            set
            {
                if (daySelectedColorType != value)
                {
                    daySelectedColorType = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DaySelectedColorType)));
                }
            }
        }

        /// <summary>
        /// Plain values, set once when the day cell is built; changes are not announced.
        /// </summary>
        public int Index { get; set; } = 0;
        public string WeekTitle { get; set; }
        public string DateDay { get; set; }

        /// <summary>
        /// (날짜 라인 구분) 
        /// 해당 장비의 16주 시작 요일에 표기
        /// </summary>
        public bool IsDayFlag { get; set; } = false;

        /// <summary>
        /// (날짜 라인 구분) 
        /// 첫날 이거나 IsDayFlag가 true인 경우 해당 날짜부터 활성화
        /// </summary>
        public bool IsDayActive { get; set; } = false;

        /// <summary>
        /// Only a real change raises an event.
        /// </summary>
        bool isCertificateResult = false;
        public bool IsCertificateResult
        {
            get => isCertificateResult;
            set
            {
                if (isCertificateResult != value)
                {
                    isCertificateResult = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsCertificateResult)));
                }
            }
        }
    }

    /// <summary>
    /// 광고 배너
    /// </summary>
    public class Banner : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Only IsVisibleContent raises PropertyChanged; the other fields are read when the banner
        /// is bound.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 배너 IDX
        /// </summary>
        public int BannerIDX { get; set; } = 0;

        /// <summary>
        /// 배너 타입 코드
        /// </summary>
        public int BannerTypeCode { get; set; } = 0;

        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public int ChallengeID { get; set; } = 0;

        /// <summary>
        /// 배너 텍스트
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 배너 이미지 URL
        /// </summary>
        public string BannerImageURL { get; set; }

        /// <summary>
        /// 배너 웹뷰 URL
        /// </summary>
        public string WebURL { get; set; }

        public string RendingCode { get; set; }

        public string RendingData { get; set; }


        /// <summary>
        /// 월 n회 무료 참여 권장 등 2~3줄 이상 텍스트를 접을 수 있는 버튼 표기 여부 (미입력시 false)
        /// </summary>
        public bool IsViewClose { get; set; } = false;

        /// <summary>
        /// X 버튼을 누를 경우 표출될 멘트 
        /// </summary>
        public string CloseText { get; set; }

        /// <summary>
        /// Starts as false, so the content is hidden until the value is set.
        /// </summary>
        bool isVisibleContent;
        /// <summary>
        /// 배너 컨텐츠 View 표기 여부
        /// </summary>
        public bool IsVisibleContent
        {
            get => isVisibleContent;
            set
            {
                if (isVisibleContent != value)
                {
                    isVisibleContent = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsVisibleContent)));
                }
            }
        }
    }
}
