/*
 * Holds the app's shared runtime state: display metrics, user and challenge identifiers, mission
 * flags, log metadata and page navigation. ClsInterfaceSettings.getInstance hands out one shared
 * instance of it. Most members are plain auto-properties, and the constructor gives many of them
 * empty or fixed defaults so they can be read without null checks. Three members carry logic.
 * IsMainLoading clears the timing list when it turns from false to true. CheckLastLocalTime
 * records named timestamps only while main loading is on, and returns the joined list once 20
 * seconds have passed or a caller forces it. The PhoneModel setter tags known iPhone identifiers
 * with a model name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenvoVio.X.Base.Interface
{
    public class XamarinVersionCheck
    {
        /// <summary>
        /// Fixed text returned by the XamarinVersion getter; as a const it is set at compile time.
        /// </summary>
        public const string XAMARIN_VERSION = "1.0.1.0(9)";
    }

    public class ClsVariableSettings
    {
        /// <summary>
        /// Seconds that must pass after the last recorded timestamp before CheckLastLocalTime
        /// returns the joined list; the test is strictly greater, so a gap of exactly 20 does not
        /// qualify.
        /// </summary>
        const int LOCAL_TIME_TIMER = 20;

        string xamarinVersion = String.Empty;

        /// <summary>
        /// Each entry is a two-element array holding a DateTime and then a name string; it stays
        /// null until a member that uses it creates it lazily.
        /// </summary>
        List<object[]> localTimeList;

        /// <summary>
        /// Members not set here keep C# defaults: ChallengePageName, the camera mission strings,
        /// TabInfo, UnitKg, UnitCm, ProfileImageUrl and PhoneModel start as null, and IsB2B,
        /// IsForceJoin, IsChallengeLastWeek and IsChallengeEnd start false.
        /// </summary>
        public ClsVariableSettings()
        {
            DisplayWidth = 0f;
            DisplayHeight = 0f;
            DisplayWidthPX = 0f;
            DisplayHeightPX = 0f;
            DisplayXdpi = 0f;
            StatusBarHeight = 0f;
            UID = "";
            CUID = "";
            ChallengeID = "";
            OnlineWelveTraChallengeID = "";
            ChallengeTitle = "";
            ChallengeStartDate = "";
            ChallengeEndDate = "";
            Gender = "";
            Age = 0f;
            // Starts true, while every other bool flag in this instance starts false.
            IsChallengeUser = true;
            MobileNumber = "";
            B2BCode = "";
            CountryCode = "82";
            Language = "ko";
            Unit = "kg";
            NickName = "";
            IsUseGuide = false;
            GuideNoMessage = "";
            PayResult = "";
            ChallengeTypeCode = CHALLENGE_TYPE.Normal;
            ExtPageTypeCode = EXTPAGE_TYPE.NONE;
            IsNotViewMissionCertificateRule_Meal = false;
            IsNotViewMissionCertificateRule_Exercise = false;
            IsNotViewMissionCertificateRule_WelveTra = false;
            IsNotViewMissionCertificateRule_EyeBody = false;
            IsChargedIntro = false;
            IsCharged = false;
            ChallengeIconImage = "";
            // Created here so pages can be pushed at once; the public setter can still replace the
            // whole stack.
            CurrentPageStack = new Stack<string>();
        }

        /* VARIABLES */
        public string ChallengePageName { get; set; }
        /// <summary>
        /// Display sizes start at 0 and stay 0 until something assigns them, so code dividing by
        /// them must expect zero.
        /// </summary>
        public float DisplayWidth { get; set; }  // dp
        public float DisplayHeight { get; set; }  // dp
        public float DisplayWidthPX { get; set; }  // PX
        public float DisplayHeightPX { get; set; }  // PX
        public float DisplayXdpi { get; set; }  // DPI
        public float StatusBarHeight { get; set; } // dp

        public string UID { get; set; }
        public string CUID { get; set; }
        public string ChallengeID { get; set; }
        public string OnlineWelveTraChallengeID { get; set; }
        public string ChallengeTitle { get; set; }
        public string ChallengeStartDate { get; set; }
        public string ChallengeEndDate { get; set; }
        public bool IsChallengeLastWeek { get; set; }
        public bool IsChallengeEnd { get; set; }
        /* 유저가 챌린지 종료 원할 경우(미션 인증 가능 기간도 종료됨) */
        public bool IsChallengeUserEnd { get; set; }
        public string Gender { get; set; }
        public float Age { get; set; }
        public bool IsChallengeUser { get; set; }

        public string MobileNumber { get; set; }
        public string B2BCode { get; set; }
        public string NickName { get; set; }
        public bool IsB2B { get; set; }
        public bool IsForceJoin { get; set; }
        public string CountryCode { get; set; }
        public string Language { get; set; }
        public string Unit { get; set; }
        public bool IsUseGuide { get; set; }
        public string GuideNoMessage { get; set; }
        public CHALLENGE_TYPE ChallengeTypeCode { get; set; }
        public EXTPAGE_TYPE ExtPageTypeCode { get; set; }
        public string ChallengeIconImage { get; set; }
        public string PayResult { get; set; }

        public string CameraMissionTitle { get; set; }
        public string CameraMissionLinkTitle { get; set; }
        public string CameraMissionComment { get; set; }
        public string CameraMissionQuestionToExpert { get; set; }
        public string CameraMissionTime { get; set; }
        public DateTime CameraMissionCurTime { get; set; }
        /// <summary>
        /// 21.06.30 장애인 시간표에서 시간대가 나눠서 보이는(01, 02, 04, 06 -> 7시~11시) 부분의 너비 적용(기존에는 Time_Width = 31, 변경 후 Time_Width = cameraMissionWidth)
        /// </summary>
        public double CameraMissionWidth { get; set; } 

        public string strTabInfo { get; set; }
        public string[] TabInfo { get; set; }

        public bool IsNotViewMissionCertificateRule_Meal { get; set; } // 21.07.30 이번 주 미션 > 식단 미션에서 식단 인증 규칙 닫기하면 그대로 닫혀 있어 게이트 추가
        public bool IsNotViewMissionCertificateRule_Exercise { get; set; } // 21.07.30 이번 주 미션 > 운동 미션에서 게이트 추가
        public bool IsNotViewMissionCertificateRule_WelveTra { get; set; } // 21.09.01 이번 주 미션 > 체성분 미션에서 게이트 추가
        public bool IsNotViewMissionCertificateRule_EyeBody { get; set; } // 21.09.01 이번 주 미션 > 눈바디 미션에서 게이트 추가

        public bool IsCharged { get; set; }
        public bool IsChargedIntro { get; set; }

        #region for Log Info
        /// <summary>
        /// {majorVersionNum}.{minorVersionNum}.{patchVersionNum}.{buildNum}
        /// </summary>
        public string XamarinVersion
        {
            // Reads the constant from XamarinVersionCheck, so the result does not depend on
            // anything assigned through the setter below.
            get
            {
                return XamarinVersionCheck.XAMARIN_VERSION;
            }
            set
            {
                xamarinVersion = value;
            }
        }
        public string AppVersion { get; set; }
        public string OSVersion { get; set; }
        public string AppType { get; set; }
        public bool IsUserDebugLog { get; set; }
        public string LocalTimeListString
        {
            // Joins entries as time=name pairs separated by '&', with times in yyyy-MM-dd
            // HH:mm:ss. Entries that are null, have fewer than two elements or hold the wrong
            // types are skipped. An empty list yields an empty string.
            get
            {
                if (localTimeList == null) { localTimeList = new List<object[]>(); }
                StringBuilder strTime = new StringBuilder();
                foreach (var item in localTimeList)
                {
                    if (item != null && item.Length >= 2)
                    {
                        // GetType compares exact runtime types, so only a boxed DateTime followed
                        // by a string passes.
                        if (item[0].GetType().Equals(typeof(DateTime)) && item[1].GetType().Equals(typeof(string)))
                        {
                            if (strTime.Length > 0)
                            {
                                strTime.Append('&');
                            }
                            // HH is the 24-hour clock, so morning and afternoon times stay
                            // distinct without an AM/PM marker.
                            strTime.Append(((DateTime)item[0]).ToString("yyyy-MM-dd HH:mm:ss"));
                            strTime.Append('=');
                            strTime.Append(item[1]);
                        }
                    }
                }
                return strTime.ToString();
            }
        }
        public int MainMissionListCount { get; set; } = 0;
        public bool IsEndForceLog { get; set; }
        #endregion
        #region for Main Loading
        bool isMainLoading;
        public bool IsMainLoading
        {
            get { return isMainLoading; }
            set
            {
                // Clears only on a false-to-true change: with isMainLoading false and value true,
                // !false == true holds and the list is emptied. Setting true again while already
                // true keeps the recorded times.
                if (!isMainLoading == value && value == true) { ClearLocalTimeList(); }
                isMainLoading = value;
            }
        }
        #endregion

        #region 로컬 타임 체크
        /// <summary>
        /// Empties the timing list, first creating it if no member has done so yet.
        /// </summary>
        public void ClearLocalTimeList()
        {
            if (localTimeList == null) { localTimeList = new List<object[]>(); }
            localTimeList.Clear();
        }
        /// <summary>
        /// Records strName with the current time while IsMainLoading is true. It returns the whole
        /// list string when the gap since the previous entry exceeds LOCAL_TIME_TIMER or bIsForce
        /// is set, and an empty string otherwise. For example, after an entry at 10:00:00, a call
        /// at 10:00:25 (25 &gt; 20) returns the list including the new entry, while a call at
        /// 10:00:15 only appends. The list is not cleared after it is returned, so later returns
        /// repeat earlier entries.
        /// </summary>
        public string CheckLastLocalTime(string strName, bool bIsForce = false)
        {
            string str = "";
            try
            {
                if (localTimeList == null) { localTimeList = new List<object[]>(); }
                // Outside main loading nothing is recorded and the empty string is returned.
                if (isMainLoading) // 메인 로딩 중 일 때만
                {
                    DateTime time = DateTime.Now.ToLocalTime();
                    // The entry is built before the checks so that both append paths add the same
                    // timestamp.
                    var pt = new object[] { time, strName };
                    // bIsForce is tested only inside this block, so on an empty list even a forced
                    // call just appends and returns empty.
                    if (localTimeList != null && localTimeList.Count > 0
                        && localTimeList[localTimeList.Count - 1] != null)
                    {
                        if (localTimeList[localTimeList.Count - 1][0].GetType().Equals(typeof(DateTime))
                            && localTimeList[localTimeList.Count - 1][1].GetType().Equals(typeof(string)))
                        {
                            // TotalSeconds is fractional, so a gap of 20.5 seconds already counts
                            // as past the limit.
                            if (time.Subtract((DateTime)localTimeList[localTimeList.Count - 1][0]).TotalSeconds > LOCAL_TIME_TIMER || bIsForce)
                            {
                                localTimeList.Add(pt);
                                str = LocalTimeListString;
                                return str;
                            }
                        }
                    }
                    // Reached for the first entry, for entries within the time limit, and when the
                    // previous entry fails the type test; the entry is stored but nothing is
                    // returned.
                    localTimeList.Add(pt);
                }
            }
            catch
            {

            }
            // Reached on the not-yet-due path and after a swallowed exception. Both return an
            // empty string, because str is set only just before the early return.
            return str;
        }
        #endregion

        #region Unit
        public string UnitKg { get; set; }
        public string UnitCm { get; set; }
        #endregion

        #region Current page name
        public string CurrentPage { get; set; }

        // 이전으로 strCurrentPage를 이동하기 위한 페이지 배열
        public Stack<string> CurrentPageStack { get; set; }
        #endregion

        public string ChallengeStoreUrl { get; set; }

        string phoneModel;
        /// <summary>
        /// 21.09.16 요청: 디바이스 모델 서버에 전송
        /// https://stackoverflow.com/a/38478443
        /// </summary>
        public string PhoneModel
        {
            get { return phoneModel; }
            // Null or empty input stores an empty string, not null. A known identifier gets a
            // space and a model name appended, so "iPhone7,2" becomes "iPhone7,2 iPhone 6". An
            // identifier not in the chain is stored unchanged.
            set
            {
                string strPhoneModel = string.Empty;
                if(!string.IsNullOrEmpty(value)) // 값이 없으면 빈 문자열로 둔다
                {
                    try
                    {
                        strPhoneModel = value;
                        // Matches are exact and case-sensitive, so identifiers absent from this
                        // chain fall through with no name added.
                        if ("iPhone1,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone";
                        }
                        else if ("iPhone1,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 3G";
                        }
                        else if ("iPhone2,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 3GS";
                        }
                        else if ("iPhone3,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 4 (GSM)";
                        }
                        else if ("iPhone3,3".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 4 (CDMA/Verizon/Sprint)";
                        }
                        else if ("iPhone4,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 4S";
                        }
                        else if ("iPhone5,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 5 (model A1428, AT&T/Canada)";
                        }
                        else if ("iPhone5,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 5 (model A1429, everything else)";
                        }
                        else if ("iPhone5,3".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 5c (model A1456, A1532 | GSM)";
                        }
                        else if ("iPhone5,4".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 5c (model A1507, A1516, A1526 (China), A1529 | Global)";
                        }
                        else if ("iPhone6,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 5s (model A1433, A1533 | GSM)";
                        }
                        else if ("iPhone6,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 5s (model A1457, A1518, A1528 (China), A1530 | Global)";
                        }
                        else if ("iPhone7,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 6 Plus";
                        }
                        else if ("iPhone7,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 6";
                        }
                        else if ("iPhone8,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 6S";
                        }
                        else if ("iPhone8,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 6S Plus";
                        }
                        else if ("iPhone8,4".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone SE";
                        }
                        else if ("iPhone9,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 7 (CDMA)";
                        }
                        else if ("iPhone9,3".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 7 (GSM)";
                        }
                        else if ("iPhone9,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 7 Plus (CDMA)";
                        }
                        else if ("iPhone9,4".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 7 Plus (GSM)";
                        }
                        else if ("iPhone10,1".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 8 (CDMA)";
                        }
                        else if ("iPhone10,4".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 8 (GSM)";
                        }
                        else if ("iPhone10,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 8 Plus (CDMA)";
                        }
                        else if ("iPhone10,5".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone 8 Plus (GSM)";
                        }
                        else if ("iPhone10,3".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone X (CDMA)";
                        }
                        else if ("iPhone10,6".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone X (GSM)";
                        }
                        else if ("iPhone11,2".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone XS";
                        }
                        else if ("iPhone11,4".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone XS Max";
                        }
                        else if ("iPhone11,6".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone XS Max China";
                        }
                        else if ("iPhone11,8".Equals(strPhoneModel))
                        {
                            strPhoneModel += " iPhone XR";
                        }
                    }
                    catch (Exception)
                    {
                        // Fallback text stored if anything in the comparisons throws.
                        strPhoneModel = "iPhone Model error";
                    }
                }
                phoneModel = strPhoneModel;
            }
        }

        /// <summary>
        /// “챌린지 이미지 > 프로필 이미지”
        /// 이 값이 null 일때는 기본 프로필 이미지를 보여준다.
        /// 이 값이 있을 때는 해당 url의 이미지를 보여준다.
        /// </summary>
        public string ProfileImageUrl { get; set; }
    }
}
