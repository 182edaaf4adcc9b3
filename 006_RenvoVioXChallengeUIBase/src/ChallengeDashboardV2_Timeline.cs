using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 챌린지 V2 대시보드 Timeline Model 입니다.
    /// </summary>
    public class ChallengeDashboardV2_Timeline
    {
        /// <summary>
        /// 오늘 부터 몇번째 일자인지에 대한 Index
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Row의 Order Index
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// 위 Line을 보여줄것인지 여부
        /// </summary>
        public bool IsVisibleTopLine { get; set; }
        /// <summary>
        /// 아래 Line을 보여줄것인지 여부
        /// </summary>
        public bool IsVisibleBottomLine { get; set; }
        /// <summary>
        /// 현재 Line인지 여부 
        /// </summary>
        public bool IsCurrentLine { get; set; }
        /// <summary>
        /// Flag의 (I, O 등) 인지에 대한 Text Code
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Timeline 의 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// 화면에서의 Text Time
        /// </summary>
        public string TimeText { get; set; }
        /// <summary>
        /// String Flag
        /// </summary>
        public string Flag { get; set; }
        /// <summary>
        /// Line의 Style
        /// </summary>
        public Style CurrentLineStyle { get; set; }
        /// <summary>
        /// Timeline의 Card List
        /// </summary>
        public List<ChallengeDashboardV2_TimelineCard> TimelineCard { get; set; }
        
        //------------------------------------------------------------------------------//
        /// <summary>
        /// 생성자
        /// </summary>
        public ChallengeDashboardV2_Timeline()
        {
            // The list is created here so callers can add cards without a null check; a
            // deserializer that sets TimelineCard to null replaces it.
            TimelineCard = new List<ChallengeDashboardV2_TimelineCard>();
        }
    }
    /// <summary>
    /// 챌린지 대시보드2 Timeline Card Model 입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard
    {
        /// <summary>
        /// TimelineCard Type
        /// </summary>
        public string MsgType { get; set; }
        /// <summary>
        /// String JSON Data
        /// </summary>
        public string MsgData { get; set; }
    }
    /// <summary>
    /// 챌린지 대시보드2 Timeline Flag Type
    /// </summary>
    public class ChallengeDashboardV2_TimelineFlagType
    {
        /// <summary>
        /// These values are matched as exact strings against Flag, so renaming one breaks the match
        /// with data already sent in that spelling, including "Recommand".
        /// </summary>
        public const string TodayMessage_FamousSaying = "TodayMessage_FamousSaying";
        public const string TodayMessage_HoneyTip = "TodayMessage_HoneyTip";
        public const string TodayMessage_Story = "TodayMessage_Story";
        public const string TodayMessage_MyPromise = "TodayMessage_MyPromise";
        public const string TodayMessage_ChallengeEndD2 = "TodayMessage_ChallengeEndD2";
        public const string TodayMessage_ChallengeEndD1 = "TodayMessage_ChallengeEndD1";
        public const string TodayMessage_ChallengeEndD0 = "TodayMessage_ChallengeEndD0";
        public const string TodayMessage_ChallengeEnd = "TodayMessage_ChallengeEnd";
        public const string Notification_Guide = "Notification_Guide";
        public const string Notification_Report = "Notification_Report";
        public const string Notification_ReportEnd = "Notification_ReportEnd";
        public const string Notification_Badge = "Notification_Badge";
        public const string Notification_WelveTraAbnormal = "Notification_WelveTraAbnormal";
        public const string Mission_WelveTraNoCheck = "Mission_WelveTraNoCheck";
        public const string Mission_WelveTraCheck = "Mission_WelveTraCheck";
        public const string Mission_NoCheck = "Mission_NoCheck";
        public const string Mission_NoCheckTime = "Mission_NoCheckTime";
        public const string Mission_Check = "Mission_Check";
        public const string Mission_Recommand = "Mission_Recommand";
    }

    /// <summary>
    /// Card Type
    /// </summary>
    public class ChallengeDashboardV2_TimelineCardType
    {
        /// <summary>
        /// MsgType on a card holds one of these values and selects which card data class MsgData is
        /// read into; the comparison is an exact, case-sensitive string match.
        /// </summary>
        public const string TEXT_BOX = "TEXT_BOX";
        public const string LINK_TEXT = "LINK_TEXT";
        public const string LINK_BOX = "LINK_BOX";
        public const string LINK_CHECKAUTO = "LINK_CHECKAUTO";
        public const string LINK_CHECKOFF = "LINK_CHECKOFF";
        public const string LINK_CHECKON = "LINK_CHECKON";
        public const string LINK_IMAGE = "LINK_IMAGE";
        public const string LINK_PROFILE = "LINK_PROFILE";
        public const string TEXT_BUTTON = "TEXT_BUTTON";
        public const string LINK_BUTTON = "LINK_BUTTON";
        public const string LINK_PLUS = "LINK_PLUS";
        public const string LINK_TEXTBUTTON = "LINK_TEXTBUTTON";
    }
    /// <summary>
    /// Timeline의 LINK_TEXT Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkText
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_BOX Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkBox
    {
        /// <summary>
        /// 카테고리
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_CHECKAUTO Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkCheckAuto: INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsCompleted; write through the property so bound views receive the
        /// change notice.
        /// </summary>
        private bool isCompleted;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 카테고리
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 체크여부 Get/Set
        /// </summary>
        public bool IsCompleted
        {
            // Only IsCompleted raises PropertyChanged; every other property is a plain
            // auto-property, so changing it after binding does not refresh the view.
            get => isCompleted;
            set
            {
                // Setting the same value again raises no event, so a view does not re-run its
                // check animation or handler for a no-op assignment.
                if(isCompleted != value)
                {
                    isCompleted = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
                }
            }
        }
        /// <summary>
        /// 리뉴얼 확인 여부
        /// </summary>
        public bool IsRecommend { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_CHECKON Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkCheckOn : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsCompleted; assigning it directly skips the change notice.
        /// </summary>
        private bool isCompleted;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 카테고리
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 연속 미션 횟수
        /// </summary>
        public string ContinueCount { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 체크여부 Get/Set
        /// </summary>
        public bool IsCompleted
        {
            // Only IsCompleted notifies; IsDisabled, IsRecommend and the other fields are read
            // once when bound.
            get => isCompleted;
            set
            {
                // Equal values are ignored so repeated server refreshes do not fire redundant
                // change events.
                if (isCompleted != value)
                {
                    isCompleted = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
                }

            }
        }
        /// <summary>
        /// 리뉴얼 확인 여부
        /// </summary>
        public bool IsRecommend { get; set; }
        /// <summary>
        /// 리뉴얼 미션 비활성화
        /// </summary>
        public bool IsDisabled { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Card Model
        /// </summary>
        public ChallengeDashboardV2_TimelineCard TimelineCard { get; set; }
    }
    /// <summary>
    /// Timeline의 TEXT_BOX Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_TextBox
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 TEXT_BUTTON Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_TextButton
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 버튼 상단 문구
        /// </summary>
        public string ButtonTopText { get; set; }
        /// <summary>
        /// 버튼 하단 문구
        /// </summary>
        public string ButtonBottomText { get; set; }
        /// <summary>
        /// 버튼상단링크
        /// </summary>
        public string ButtonTopLink { get; set; }
        /// <summary>
        /// 버튼상단링크데이터
        /// </summary>
        public string ButtonTopLinkData { get; set; }
        /// <summary>
        /// 버튼하단링크
        /// </summary>
        public string ButtonBottomLink { get; set; }
        /// <summary>
        /// 버튼하단링크 데이터
        /// </summary>
        public string ButtonBottomLinkData { get; set; }
        /// <summary>
        /// 리뉴얼 추천 닫기 버튼
        /// </summary>
        public string CloseRecommand { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// 닫기여부
        /// </summary>
        public bool IsClose { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Card Model
        /// </summary>
        public ChallengeDashboardV2_TimelineCard TimelineCard { get; set; }


    }
    /// <summary>
    /// Timeline의 LINK_BUTTON Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkButton
    {
        /// <summary>
        /// 카테고리
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 버튼 상단 문구
        /// </summary>
        public string ButtonTopText { get; set; }
        /// <summary>
        /// 버튼 하단 문구
        /// </summary>
        public string ButtonBottomText { get; set; }
        /// <summary>
        /// 버튼상단링크
        /// </summary>
        public string ButtonTopLink { get; set; }
        /// <summary>
        /// 버튼상단링크데이터
        /// </summary>
        public string ButtonTopLinkData { get; set; }
        /// <summary>
        /// 버튼하단링크
        /// </summary>
        public string ButtonBottomLink { get; set; }
        /// <summary>
        /// 버튼하단링크 데이터
        /// </summary>
        public string ButtonBottomLinkData { get; set; }
        /// <summary>
        /// 리뉴얼 추천 닫기 버튼
        /// </summary>
        public string CloseRecommand { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// 닫기여부
        /// </summary>
        public bool IsClose { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Card Model
        /// </summary>
        public ChallengeDashboardV2_TimelineCard TimelineCard { get; set; }


    }
    /// <summary>
    /// Timeline의 LINK_PROFILE Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkProfile
    {
        /// <summary>
        /// 프로필 이미지 Url
        /// </summary>
        public string ProfileImgUrl { get; set; }
        /// <summary>
        /// 닉네임
        /// </summary>
        public string ProfileNickName { get; set; }
        /// <summary>
        /// 프로필 배지
        /// </summary>
        public string ProfileBadge { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_IMAGE Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkImage
    {
        /// <summary>
        /// 프로필 이미지 Url
        /// </summary>
        public string ProfileImgUrl { get; set; }
        /// <summary>
        /// 닉네임
        /// </summary>
        public string ProfileNickName { get; set; }
        /// <summary>
        /// 프로필 배지
        /// </summary>
        public string ProfileBadge { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 메세지 이미지 Url
        /// </summary>
        public string MessageImageUrl { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// 빈값 데이터 여부
        /// </summary>
        public bool IsEmptyData { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_CHECKOFF Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkCheckOff: INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsCompleted; set it through the property to keep bound views in step.
        /// </summary>
        private bool isCompleted;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 카테고리
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 연속 미션 횟수
        /// </summary>
        public string ContinueCount { get; set; }
        /// <summary>
        /// TimelineCard
        /// </summary>
        public ChallengeDashboardV2_TimelineCard TimelineCard { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 체크여부 Get/Set
        /// </summary>
        public bool IsCompleted
        {
            // IsCompleted is the only notifying member; ContinueCount and Message changes after
            // binding are not shown.
            get => isCompleted;
            set
            {
                // No event is raised when the value is unchanged.
                if(isCompleted != value)
                {
                    isCompleted = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
                }
                    
            }
        }
        /// <summary>
        /// 리뉴얼 확인 여부
        /// </summary>
        public bool IsRecommend { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_PLUS Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkPlus
    {
        /// <summary>
        /// 카테고리
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 연속 미션 횟수
        /// </summary>
        public string ContinuousCount { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 링크Url
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// 링크 Param
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// 미션 수행했는지 여부
        /// </summary>
        public bool IsCompleted { get; set; }
        /// <summary>
        /// 인바디 필수 미션 여부
        /// </summary>
        public bool IsRecommend { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Timeline의 LINK_TEXTBUTTON Card Data입니다.
    /// </summary>
    public class ChallengeDashboardV2_TimelineCard_LinkTextButton
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// LinkUrl
        /// </summary>
        public string LinkUrl { get; set; }
        /// <summary>
        /// LinkDate
        /// </summary>
        public string LinkData { get; set; }
        /// <summary>
        /// ButtonLink
        /// </summary>
        public string ButtonLink { get; set; }
        /// <summary>
        /// ButtonLinkData
        /// </summary>
        public string ButtonLinkData { get; set; }
        /// <summary>
        /// 카드 시간
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Index
        /// </summary>
        public int Index { get; set; }
    }
}
