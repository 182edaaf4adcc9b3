using System;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// The numeric values are the codes exchanged with the API, so keep them as they are when
    /// renaming.
    /// </summary>
    public enum ChallengeAdditionInfoCode
    {
        [Description("Rending")]
        Rending = 1,
        [Description("WebView")]
        WebView = 2,
        [Description("OutLink")]
        OutLink = 3,
        [Description("WebView_ExternalBrowser")]
        WebView_ExternalBrowser = 4,
        [Description("WebView_In_App_Browsing")]
        WebView_In_App_Browsing = 5,
        [Description("CommonPage")]
        CommonPage = 6,
        [Description("Chall_TakePhoto")]
        Chall_TakePhoto = 7,
    }

    /// <summary>
    /// 마케팅인사이트 타입 - API 응답의 /data/response/chanllgeInfo/additionInfo/
    /// </summary>
    public enum ChallengeMarketingInfoCode
    {
        [Description("Rending")]
        Rending = 1,
        [Description("WebView")]
        WebView = 2,
        [Description("OutLink")]
        OutLink = 3,
        [Description("WebView_ExternalBrowser")]
        WebView_ExternalBrowser = 4,
        [Description("WebView_In_App_Browsing")]
        WebView_In_App_Browsing = 5,
        [Description("CommonPage")]
        CommonPage = 6,
        [Description("Chall_TakePhoto")]
        Chall_TakePhoto = 7,
    }

    public enum CameraOptions
    {
        Rear = 0,
        Front = 1
    }

    /// <summary>
    /// 유료 미션 타입별 code, SERVICE_TYPE_CODE
    /// </summary>
    public enum ChargedMissionCategoryCode
    {
        [Description("다이어트 식단")]
        Meal = 1,
        [Description("운동")]
        Exercise = 2,
        [Description("인바디")]
        WelveTra = 3,
        [Description("눈바디")]
        EyeBody = 4,
        /// <summary>
        /// None and Ongoing are also compared with a card's certification state code: at or below
        /// None nothing is pending, Ongoing (1) is the state that reads as registered/pending.
        /// </summary>
        None = 0,
        Ongoing = 1,
        PHOTOMISSION = 5,
        FILMMISSION = 6,
        WelveTraMeasurement = 7,
        WelveTraMeasurementCertificate = 8,
        Body = 9,
        Proof = 10,
        Care = 11,
        Photo = 12,
        Selfie = 13,
        Daily = 14,
        Habit = 15,
        body_check = 16,
    }

    /// <summary>
    /// 미션 인증 상태변경 Enum
    /// </summary>
    public enum MissionCertificateState
    {
        [Description("인증 요청 취소")]
        Cancel = 1,
        [Description("다른 미션으로 인증샷 이동")]
        ChangeMission = 2,
        [Description("코멘트 수정")]
        ModifyComment = 3,
        [Description("상세 보기")]
        DetailView = 4,
    }

    //enum just 2 type
    public enum HeaderButtonType
    {
        Back = 0,
        Close = 1,
    }

    /// <summary>
    /// ChallengeView 타입 enum
    /// </summary>
    public enum ChallengeViewCode
    {
        [Description("Rending")]
        Rending = 1,
        [Description("WebView")]
        WebView = 2,
        [Description("OutLink")]
        OutLink = 3,
        [Description("WebViewRecycle")]
        WebViewRecycle = 4,
        [Description("ParentWebView")]
        ParentWebView = 5,
        [Description("SharingText")]
        SharingText = 6,
        DEFAULT = 0,
        // 009's names for the codes above (the server sends the numbers): MOBILE_WEB is WebView,
        // RECHECK WebViewRecycle, OpenWebView WebView, OpenOutLink OutLink, OpenNewChallengeTabWebView ParentWebView.
        MOBILE_WEB = 2,
        RECHECK = 4,
        Image = 9,
        Video = 10,
        Scheme = 11,
        OpenWebView = 2,
        OpenOutLink = 3,
        OpenNewChallengeTabWebView = 5,
    }

    /// <summary>
    /// Certification state codes held in the int CertificateMissionCode of a mission: 3 is a
    /// completed WelveTra diary, 33 the same completed with less than one point (half success).
    /// </summary>
    public static class CertificateMissionCode
    {
        public const int WelveTraDiary = 3;
        public const int WelveTraDiaryLT1Point = 33;
    }
}
