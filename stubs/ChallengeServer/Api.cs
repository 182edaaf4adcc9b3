// Stand-in for the challenge backend's API methods: one handler per "<path>/<method>" that the app
// posts to, reading and writing the State; answers in the shapes of the app's models.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using static ChallengeServer.State;

namespace ChallengeServer
{
    /// <summary>
    /// Each handler reads a Req, works on the shared State and answers with a Res built by Ok or
    /// Fail. Handle is the single dispatch point, and handlers that throw (for example through U)
    /// let the exception leave Handle.
    /// </summary>
    public class Api
    {
        /// <summary>
        /// The shared State. Handle holds its lock around every handler call, so handlers read and
        /// change it without locks of their own.
        /// </summary>
        readonly State S;
        /// <summary>
        /// Keys are "&lt;path&gt;/&lt;method&gt;" and are compared ignoring case, so
        /// "challenge_v3/getmychallenge" finds the same handler as the mixed-case name. Registering
        /// a key twice keeps only the later handler.
        /// </summary>
        readonly Dictionary<string, Func<Req, Res>> H = new(StringComparer.OrdinalIgnoreCase);
        static Res Ok(object data = null) => new(true, "", data);
        static Res Fail(string msg, object data = null) => new(false, msg, data);
        /// <summary>
        /// NaN becomes "0.0", so a ratio that cannot be computed never reaches the app as "NaN".
        /// Every other value is formatted by Member.F.
        /// </summary>
        static string F(double v) => double.IsNaN(v) ? "0.0" : Member.F(v);
        /// <summary>
        /// Null, empty or non-numeric text gives 0, for example "12a" → 0. CUID ordering and
        /// numeric ids rely on this.
        /// </summary>
        static int Int(string s) => int.TryParse(s, out var i) ? i : 0;
        /// <summary>
        /// With base b and name "badge_B05_S", the result is b + "/art/badge_B05_S.png".
        /// </summary>
        static string Art(Req r, string name) => r.Base + "/art/" + name + ".png";
        /// <summary>
        /// A value starting with "http" is kept, one starting with "/" gets the base in front, and
        /// any other value is put under "/blob/". Null or empty gives "", so a missing photo
        /// becomes an empty string rather than a bare base URL.
        /// </summary>
        static string Url(Req r, string path) => string.IsNullOrEmpty(path) ? "" : path.StartsWith("http") ? path : path.StartsWith("/") ? r.Base + path : r.Base + "/blob/" + path;
        /// <summary>
        /// Only values above zero get a "+". Negative values carry the "-" from F, and zero or NaN
        /// stay unsigned (NaN → "0.0").
        /// </summary>
        static string Signed(double v) => (v > 0 ? "+" : "") + F(v);

        /// <summary>
        /// The constructor only fills H. The local helpers V3, Ch and On prefix the three API
        /// paths, so V3("X", f) registers "challenge_v3/X".
        /// </summary>
        public Api(State s)
        {
            S = s;
            void V3(string m, Func<Req, Res> f) => H["challenge_v3/" + m] = f;
            void Ch(string m, Func<Req, Res> f) => H["ChargedChallenge/" + m] = f;
            void On(string m, Func<Req, Res> f) => H["OnlineWelveTraChallenge/" + m] = f;
            // profile
            V3("GetChallengeUserInfo", GetChallengeUserInfo); V3("SetChallengeUserInfo", SetChallengeUserInfo); V3("SetProfilePhoto", SetProfilePhoto);
            // A job with an empty B2BCode is offered to everyone. A company job appears only when
            // the request carries that exact code.
            V3("GetChallengeJobList", r => Ok(S.Jobs.Where(j => j.B2BCode == "" || j.B2BCode == r.S("B2BCode")).Select(j => new { j.JobCode, j.JobNameKor, j.JobNameEng, j.JobNameChn, j.JobNameJpn })));
            V3("CheckNewBadge", CheckNewBadge);
            // Lists every badge of the catalogue, gained or not. BadgeModel tells them apart by
            // the Gain found in the user's own list, which is null when not gained.
            V3("GetBadgeTotalList", r => { var u = U(r); return Ok(S.Badges.Select(b => BadgeModel(r, b, u.Badges.FirstOrDefault(g => g.BadgeID == b.BadgeID)))); });
            // Unlike CheckNewBadge, this answer does not mark the badge as shown.
            V3("GetNewBadge", r => { var u = U(r); var b = S.Badges.FirstOrDefault(x => x.BadgeID == r.S("BadgeID")); return b == null ? Fail("No badge " + r["BadgeID"]) : Ok(BadgeModel(r, b, u.Badges.FirstOrDefault(g => g.BadgeID == b.BadgeID))); });
            // lists, apply, join
            V3("GetMyChallenge", r => Ok(MyChallenges(r, S.User(r["CUID"])?.UID).Select(x => Info(r, x.c, x.u))));
            V3("GetApplyChallenge", GetApplyChallenge); H["challenge_v4/GetMyChallengeV2"] = GetMyChallengeV2;
            V3("GetIsAvailableChallenge", GetIsAvailableChallenge); V3("CheckApplyChallenge", CheckApplyChallenge);
            // The asking person's own UID is excluded, so keeping one's nickname is not "taken".
            // Without a known CUID the uid is null and every user's nickname counts.
            V3("GetChallengeUserNickNameCheck", r => NickTaken(r.S("NickName"), S.User(r["CUID"])?.UID) ? Fail("ExistsNickName") : Ok());
            // The same join handler serves both the v3 and the online challenge path.
            V3("JoinChallenge", JoinChallenge); On("JoinChallenge", JoinChallenge);
            V3("GetChallengeFirstData", GetChallengeFirstData); V3("GetChallengeRecomendGoal", GetChallengeRecomendGoalV3);
            V3("GetExtChallengeInputCode", GetExtChallengeInputCode);
            // body composition
            V3("GetWelveTraMapData", GetWelveTraMapData); V3("GetWelveTraGoalRatio", GetWelveTraGoalRatio); V3("GetGoalData", GetGoalData);
            // Without CUID the user's interval in the graph stays 0. RankGraph only moves it when
            // a CUID matches.
            V3("GetAchieveRateRanking", GetAchieveRateRanking); V3("GetRankingStandardData", r => Ok(RankGraph(r.S("Code"), AchieveList(r.S("ChallengeID")), r["CUID"])));
            V3("GetChallengeReportWeek", GetChallengeReportWeek); V3("GetDashboardData", GetDashboardV2);
            // missions
            V3("SetMissionCreate", SetMissionCreate); V3("GetMissionUserList", GetMissionUserList); V3("GetMissionUserDetail", GetMissionUserDetail);
            V3("SetMissionDiary", SetMissionDiary); V3("SetMissionDiaryPhoto", SetMissionDiaryPhoto); V3("SetMissionComplete", SetMissionComplete);
            V3("SetMissionAlarm", SetMissionAlarm); V3("SetMissionStop", SetMissionStop); V3("GetMissionReport", GetMissionReport);
            V3("GetMissionReport_MissionList", GetMissionReportMissionList); V3("GetMissionLibrary", GetMissionLibrary); V3("GetMissionRanking", GetMissionRanking);
            V3("GetMissionLibraryInfo", r => { var u = S.User(r["CUID"]); var l = S.Lib(r["MissionLibraryID"]); return l == null ? Fail("No mission " + r["MissionLibraryID"]) : Ok(LibModel(r, l, u, false)); });
            // charged (premium) challenge
            Ch("GetMainData", GetChargedMainData); Ch("SetChargedMissionDelete", SetChargedMissionDelete);
            // These endpoints have no state of their own: they only write the posted fields to the
            // log and answer Ok.
            Ch("SetCommonLog", r => LogReq(r)); Ch("SetMarketingLog", r => LogReq(r)); H["banner/SetContentBannerClick"] = r => LogReq(r);
            Ch("GetChargedWelveTraChangeV2", GetChargedWelveTraChangeV2); Ch("GetChallengeRecomendGoal", GetChargedRecomendGoal);
            Ch("SetChallengeRecomendGoal", SetChargedRecomendGoal); Ch("GetChallengeRecomendGoalIntro", r => Ok(GoalIntro(r, U(r))));
            Ch("GetChargedMissionInfo", GetChargedMissionInfo); Ch("GetMissionImage", GetMissionImage); Ch("GetChargedMissionChanged", GetChargedMissionChanged);
            // The V2 call expects an image URL and the older one a Base64 image; the bool picks
            // how Execute reads the picture.
            Ch("SetChargedMissionExecutionV2", r => Execute(r, false)); Ch("SetChargedMissionExecution", r => Execute(r, true));
            Ch("SetChargedMissionComment", SetChargedMissionComment);
            // The key "<UID>|<BannerIDX>" is the one BannersOf checks. A closed banner therefore
            // stays hidden for that person in every later main-data answer, across all of their
            // challenge users.
            H["banner/SetBannerClose"] = r => { S.ClosedBanners.Add(r.S("UID", "ID") + "|" + r.S("BannerIDX")); return Ok(); };
            // overseas and online challenges
            H["WelveTraChallengeV1/GetMainData"] = GetOverseasMainData;
            On("GetOnlineWelveTraChallengeInfo", GetOnlineInfo);
            // An empty CandidateStatus means "APPLY". Any other value is stored upper-cased, for
            // example "vote" → "VOTE".
            On("SetBodyContestApply", r => { var u = U(r); u.CandidateStatus = r.S("CandidateStatus") == "" ? "APPLY" : r.S("CandidateStatus").ToUpperInvariant(); return Ok(); });
            // AD_ALL without an AdvertisingID is only logged. Otherwise an unknown id fails, and a
            // known ad has its Count raised before the request is logged.
            On("SetAdvertisingCount", r => { if (r.S("Type") == "AD_ALL" && r.S("AdvertisingID") == "") return LogReq(r); var a = S.Ads.FirstOrDefault(x => x.AdvertisingID == r.S("AdvertisingID")); if (a == null) return Fail("No advertising " + r["AdvertisingID"]); a.Count++; return LogReq(r); });
            On("SetBodyContestPhoto", SetBodyContestPhoto);
            // diet guide
            H["DietGuide/GetGuideSurvey"] = GetGuideSurvey; H["DietGuide/SetGuideSurvey"] = SetGuideSurvey; H["DietGuide/GetGuideGoal"] = GetGuideGoal;
            // log server
            H["LogServer/DebugWriteLogString"] = r => { var log = r.S("log"); var table = r.S("to_table"); Program.Log(table == "" ? "appdebug" : table, log); return Ok(); };
        }

        /// <summary>
        /// An unknown name is printed, logged under "unknown" and answered with a Fail rather than
        /// an exception.
        /// </summary>
        public Res Handle(Req r)
        {
            if (!H.TryGetValue(r.Name, out var f))
            {
                Console.WriteLine("unknown method " + r.Name);
                Program.Log("unknown", r.Name);
                return Fail("unknown method " + r.Name);
            }
            // The lock runs requests one at a time, so counters such as ViewCount or S.NextCert
            // and the list edits in handlers never interleave.
            lock (S) return f(r);
        }

        /// <summary>
        /// Writes the fields as "key=value" pairs joined by "&amp;" under the method name. For
        /// example, fields A=1 and B=x give "A=1&amp;B=x".
        /// </summary>
        Res LogReq(Req r) { Program.Log(r.Name, string.Join("&", r.F.Select(p => p.Key + "=" + p.Value))); return Ok(); }

        /// <summary>The challenge user named by CUID (aliases Cuid/cuid); throws a readable error when unknown.</summary>
        CUser U(Req r)
        {
            // The exception becomes the caller's error. Handlers that must work without a joined
            // user call S.User directly and check for null instead.
            var cuid = r["CUID"]; var u = S.User(cuid);
            if (u == null) throw new ArgumentException("unknown CUID '" + cuid + "'");
            return u;
        }
        /// <summary>
        /// The challenge id may come under any of the three keys that different app screens use.
        /// </summary>
        static string Cid(Req r) => r.S("ChallengeID", "ChallengeIDX", "CID");

        // ================= profile =================
        string JobName(string code, string lang)
        {
            // An unknown job code gives an empty name rather than a failure.
            var j = S.Jobs.FirstOrDefault(x => x.JobCode == code);
            if (j == null) return "";
            // Picks the language by prefix: "ko-KR" → Korean, "zh…" → Chinese, "ja…" → Japanese,
            // and anything else, including null or "", → English.
            lang = (lang ?? "").ToLowerInvariant();
            return lang.StartsWith("ko") ? j.JobNameKor : lang.StartsWith("zh") ? j.JobNameChn : lang.StartsWith("ja") ? j.JobNameJpn : j.JobNameEng;
        }
        /// <summary>
        /// Takes the user's last gained badge of the given type, in the order of the user's gain
        /// list, and returns its small ("_S") image URL, or "" when the user has none of that type.
        /// </summary>
        string BadgeUrl(Req r, CUser u, string type) { var g = u.Badges.Where(b => S.Badges.Any(x => x.BadgeID == b.BadgeID && x.BadgeType == type)).LastOrDefault(); return g == null ? "" : Art(r, "badge_" + g.BadgeID + "_S"); }

        /// <summary>
        /// Gender comes from the person's Member record, and "M" is used when the server has none.
        /// LogCode is the person's UID, not the CUID.
        /// </summary>
        object UserInfo(Req r, CUser u) => new
        {
            u.CUID, u.UID, u.NickName, u.JobCode, JobName = JobName(u.JobCode, r.Lang), u.IsShareWelveTraMap, PhotoFilePath = Url(r, u.Photo), u.B2BCode,
            ViewCount = u.ViewCount.ToString(), Gender = S.Member(u.UID)?.Gender ?? "M", RankingBadge = BadgeUrl(r, u, "RANKING"), SMM_Badge = BadgeUrl(r, u, "SMM"),
            BFM_Badge = BadgeUrl(r, u, "BFM"), IsNeedBadge = r.B("IsNeedBadge"), LogCode = u.UID, PhotoFileUploadDate = u.PhotoDate, u.Promise,
        };

        Res GetChallengeUserInfo(Req r)
        {
            // An empty CUID gives a blank profile instead of the exception U would throw for an
            // unknown user.
            if (string.IsNullOrEmpty(r["CUID"])) return Ok(new { CUID = "", NickName = "", Promise = "", JobCode = "" }); // not joined yet (entry page)
            var u = U(r);
            // Only a request with IsView set counts as a profile view.
            if (r.B("IsView")) u.ViewCount++;
            return Ok(UserInfo(r, u));
        }

        Res SetChallengeUserInfo(Req r)
        {
            var u = U(r);
            var nick = r["NickName"];
            // The uniqueness check runs only when the nickname changes, so resending one's own
            // nickname never fails.
            if (!string.IsNullOrEmpty(nick) && nick != u.NickName && NickTaken(nick, u.UID)) return Fail("ExistsNickName");
            // An empty or missing NickName keeps the old one.
            if (!string.IsNullOrEmpty(nick)) u.NickName = nick;
            // JobCode, Promise and the share flag change whenever their key is present, even to
            // "".
            if (r["JobCode"] != null) u.JobCode = r["JobCode"];
            if (r["Promise"] != null) u.Promise = r["Promise"];
            if (r["IsShareWelveTraMap"] != null) u.IsShareWelveTraMap = r.B("IsShareWelveTraMap");
            return Ok();
        }

        Res SetProfilePhoto(Req r)
        {
            // an empty FileBase64 is the removed photo: it clears the photo
            var u = U(r); var path = r.S("FileBase64") == "" ? "" : Program.SaveImage(r["FileBase64"]);
            // The photo is only changed after a successful save, so a bad upload leaves the old
            // photo in place.
            if (path == null) return Fail("FileBase64 is not a Base64 image");
            // every user of the same person (UID) shows the same photo
            foreach (var x in S.ChallengeUsers.Where(x => x.UID == u.UID)) { x.Photo = path; x.PhotoDate = DateTime.Now.ToString("yyyyMMddHHmmss"); }
            // Badge B05 is only awarded for a new photo; clearing the photo awards nothing.
            if (path != "") S.Award(u, "B05");
            return Ok();
        }

        /// <summary>
        /// Names are trimmed and compared ignoring case, so " Runner" and "runner" collide. Users
        /// of the same UID never block each other.
        /// </summary>
        bool NickTaken(string nick, string uid) => S.ChallengeUsers.Any(x => x.UID != uid && string.Equals(x.NickName?.Trim(), nick?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// GainCount is "1" or "0": a badge counts at most once. The five image names differ only
        /// in their suffix (L, M, S, GL, GM).
        /// </summary>
        object BadgeModel(Req r, Badge b, Gain g) => new
        {
            b.BadgeID, b.BadgeType, b.BadgeNameEng, b.BadgeNameKor, BadgeImageNamge_L = Art(r, "badge_" + b.BadgeID + "_L"), BadgeImageNamge_M = Art(r, "badge_" + b.BadgeID + "_M"),
            BadgeImageNamge_S = Art(r, "badge_" + b.BadgeID + "_S"), BadgeImageNamge_GL = Art(r, "badge_" + b.BadgeID + "_GL"), BadgeImageNamge_GM = Art(r, "badge_" + b.BadgeID + "_GM"),
            GainView = g == null ? "N" : "Y", b.GainMethod, GainDate = g == null ? "" : Ymd(g.Date), GainCount = g == null ? "0" : "1",
        };

        /// <summary>Badges gained and not yet shown on the screen named by Code (all screens when empty); they are marked shown.</summary>
        Res CheckNewBadge(Req r)
        {
            var u = U(r); var code = r.S("Code");
            // Each pending gain is paired with its catalogue badge. A gained id missing from
            // S.Badges makes First throw.
            var list = u.Badges.Where(g => !g.Notified).Select(g => (g, b: S.Badges.First(b => b.BadgeID == g.BadgeID)))
                .Where(x => code == "" || string.Equals(x.b.Code, code, StringComparison.OrdinalIgnoreCase)).ToList();
            // Only the badges returned are marked. A pending badge of another screen's Code stays
            // pending for that screen's call, and repeating the same call returns nothing.
            foreach (var x in list) x.g.Notified = true;
            return Ok(list.Select(x => BadgeModel(r, x.b, x.g)));
        }

        // ================= challenge lists, apply, join =================
        static string DDay(Chal c) => Today < c.S ? (c.S - Today).Days.ToString() : Today <= c.E ? (c.E - Today).Days.ToString() : "END";
        /// <summary>
        /// An empty language falls back to "en". For example, Lang "ko" gives Base +
        /// "/html/app_ko/privacy_challenge.html".
        /// </summary>
        static string Agree(Req r, string file) => r.Base + "/html/app_" + (r.Lang == "" ? "en" : r.Lang) + "/" + file;

        /// <summary>
        /// A null uid gives an empty sequence. The person's challenges come newest start date
        /// first.
        /// </summary>
        IEnumerable<(Chal c, CUser u)> MyChallenges(Req r, string uid) =>
            S.ChallengeUsers.Where(u => uid != null && u.UID == uid).Select(u => (c: S.Chal(u.ChallengeID), u)).OrderByDescending(x => x.c.S);

        /// <summary>
        /// Without a challenge user, AchieveRate is "0" and CUID is "", which is how the apply list
        /// shows challenges not yet joined.
        /// </summary>
        object Info(Req r, Chal c, CUser u) => new
        {
            c.ChallengeID, c.ChallengeName, ApplyStartDate = Ymd(c.AS), ApplyEndDate = Ymd(c.AE), ChallengeStartDate = Ymd(c.S), ChallengeEndDate = Ymd(c.E),
            ChallengeWeek = c.Weeks.ToString(), AchieveRate = u == null ? "0" : F(S.Achieve(u).Total), D_Day = DDay(c), c.B2BCode, IsEnd = c.E < Today,
            ChallengeIconImage = Art(r, "challenge_" + c.ChallengeID), PrivacyAgreeUrl = Agree(r, "privacy_challenge.html"), ServiceAgreeUrl = Agree(r, "service_challenge.html"),
            SensitiveAgreeUrl = Agree(r, "privacy_challenge.html?#mingam"), c.IsDoApplySurvey, c.IsCharged, ChallengeTypeCode = c.Type, CUID = u?.CUID ?? "",
        };

        /// <summary>Challenges open for application today; B2B ones only for a user who entered their code (or already joined).</summary>
        IEnumerable<Chal> Open(string uid, string b2b = null) => S.Challenges.Where(c => c.AS <= Today && Today <= c.AE
            && (c.B2BCode == "" || c.B2BCode == b2b || uid != null && S.EnteredB2BCode.GetValueOrDefault(uid) == c.B2BCode || S.ChallengeUsers.Any(u => u.UID == uid && u.B2BCode == c.B2BCode)));
        /// <summary>
        /// Returns the person's challenge user in that challenge, or null when they have not joined
        /// it.
        /// </summary>
        CUser Joined(string uid, string cid) => S.ChallengeUsers.FirstOrDefault(u => u.UID == uid && u.ChallengeID == cid);

        /// <summary>A valid company code is remembered for the user, so its challenges appear in the apply lists.</summary>
        Res GetExtChallengeInputCode(Req r)
        {
            // The code is trimmed here; an empty one fails with an empty message.
            var code = r.S("B2BCode").Trim();
            if (code == "") return Fail("");
            // The match ignores case, but the catalogue's spelling is what gets stored, so the
            // exact comparison in Open still finds the company's challenges.
            var c = S.Challenges.FirstOrDefault(x => x.B2BCode != "" && string.Equals(x.B2BCode, code, StringComparison.OrdinalIgnoreCase));
            if (c == null) return Fail("Invalid code");
            // Stored under the person's UID, one code each: entering a second valid code replaces
            // the first.
            S.EnteredB2BCode[r.S("UID")] = c.B2BCode;
            return Ok();
        }

        Res GetApplyChallenge(Req r)
        {
            // An explicit UID wins. Otherwise the person is found through the CUID, and with
            // neither, Open shows only challenges without a company code.
            var uid = r["UID"] ?? S.User(r["CUID"])?.UID;
            return Ok(Open(uid, r["B2BCode"]).Select(c => Info(r, c, Joined(uid, c.ChallengeID))));
        }

        Res GetMyChallengeV2(Req r)
        {
            var uid = r["UID"] ?? S.User(r["CUID"])?.UID;
            string Utc(DateTime d) => d.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
            // D_Day counts days left to the application end. The UTC end fields use the last
            // second of the end day, that is the end date plus one day minus one second, converted
            // from local time. A joined challenge gets ViewCode 1 with CHALL_MAIN data, and one
            // not joined gets 5.
            var apply = Open(uid, r["B2BCode"]).Select(c => new
            {
                D_Day = (c.AE - Today).Days, ApplyStartDate = Ymd(c.AS), ApplyEndDate = Ymd(c.AE), ChallengeStartDate = Ymd(c.S), ChallengeEndDate = Ymd(c.E),
                c.ChallengeID, c.ChallengeName, c.B2BCode, B2BAuthCode = "", ApplyStartDateUTC = Utc(c.AS), ApplyEndDateUTC = Utc(c.AE.AddDays(1).AddSeconds(-1)),
                UTC_Offset = TimeZoneInfo.Local.GetUtcOffset(Today).TotalHours.ToString(), ChallengeStartDateUTC = Utc(c.S), ChallengeEndDateUTC = Utc(c.E.AddDays(1).AddSeconds(-1)),
                ChallengeWeek = c.Weeks.ToString(), IsEnd = false, IsCustomAgree = "False", c.IsDoApplySurvey, ChallengeIconImage = Art(r, "challenge_" + c.ChallengeID),
                ADStartDate = Ymd(c.AS), IsAdminLevel = false, IsApply = Joined(uid, c.ChallengeID) != null, ChallengeBannerURL = Art(r, "banner_" + c.ChallengeID),
                ViewCode = Joined(uid, c.ChallengeID) != null ? 1 : 5, RendingCode = Joined(uid, c.ChallengeID) != null ? "CHALL_MAIN" : "", RendingData = Joined(uid, c.ChallengeID) is CUser ju ? JsonSerializer.Serialize(new { c.ChallengeID, ju.CUID, ChallengeTypeCode = c.Type }) : c.ChallengeID, // 5: apply page in MainPage's web area
                WebViewUrl = r.Base + "/challenge_v3/ChallengeApplyView?ChallengeID=" + c.ChallengeID, WebViewData = JsonSerializer.Serialize(new { c.ChallengeName }), OutLinkURL = "",
                ChallengePeorid = Ymd(c.S) + " ~ " + Ymd(c.E),
            });
            // Lists the person's own challenges, ended ones included, newest start first.
            // AchieveRateString adds "%" to the formatted total.
            var mine = MyChallenges(r, uid).Select(x => new
            {
                x.c.ChallengeID, x.c.ChallengeName, ApplyStartDate = Ymd(x.c.AS), ApplyEndDate = Ymd(x.c.AE), ChallengeStartDate = Ymd(x.c.S), ChallengeEndDate = Ymd(x.c.E),
                ChallengeWeek = x.c.Weeks.ToString(), AchieveRateString = F(S.Achieve(x.u).Total) + "%", D_Day = DDay(x.c), x.c.B2BCode, IsEnd = x.c.E < Today,
                ChallengeIconImage = Art(r, "challenge_" + x.c.ChallengeID), x.c.IsDoApplySurvey, x.c.IsCharged, ChallengeTypeCode = x.c.Type, ChallengePeorid = Ymd(x.c.S) + " ~ " + Ymd(x.c.E),
            });
            return Ok(new { ApplicableChallengeList = apply, MyChallengeInfoList = mine });
        }

        Res GetIsAvailableChallenge(Req r)
        {
            // UID is read as given here. There is no CUID fallback as in the apply lists.
            var uid = r.S("UID"); var c = S.Chal(Cid(r));
            if (c == null) return Fail("No challenge " + Cid(r));
            var u = Joined(uid, c.ChallengeID);
            // A joined user gets 6 for a charged challenge and 5 otherwise. A user who has not
            // joined gets 0 outside the application window, and inside it 3 for a charged
            // challenge or 1 otherwise.
            int type = u != null ? (c.IsCharged ? 6 : 5) : (Today < c.AS || Today > c.AE) ? 0 : c.IsCharged ? 3 : 1; // PayResultType
            return Ok(new
            {
                ResultType = type, ChargedWebApplyUrl = c.IsCharged ? r.Base + "/challenge_v3/ChallengeApplyView?ChallengeID=" + c.ChallengeID + "&UID=" + uid : "",
                ChargedCompletedImageUrl = c.IsCharged ? Art(r, "charged_complete_" + c.ChallengeID) : "", CUID = u == null ? 0 : Int(u.CUID), c.IsCharged, ViewCode = 1,
                RendingCode = u != null ? "CHALL_MAIN" : "", RendingData = u != null ? JsonSerializer.Serialize(new { c.ChallengeID, u.CUID, ChallengeTypeCode = c.Type }) : c.ChallengeID, // CHALL_MAIN reads a ChallengeInfoModel; no code: the app opens its intro page
                WebViewUrl = r.Base + "/challenge_v3/ChallengeInfoView?challengeID=" + c.ChallengeID, OutLinkURL = "",
            });
        }

        Res CheckApplyChallenge(Req r)
        {
            var c = S.Chal(Cid(r));
            if (c == null) return Fail("No challenge " + Cid(r));
            // Today must lie inside the application window, both ends included.
            if (Today < c.AS || Today > c.AE) return Fail("Timeout");
            var u = S.User(r["CUID"]);
            // Only the CUID sent is checked. A person who joined the challenge under another CUID
            // still passes.
            if (u != null && u.ChallengeID == c.ChallengeID) return Fail("Already joined");
            return Ok();
        }

        Res JoinChallenge(Req r)
        {
            // Both parts arrive as JSON objects. A part that is missing or not an object leaves G
            // returning null for each of its keys.
            var info = r.Node("ChallengeUserInfo") as JsonObject; var goal = r.Node("ChallengeGoal") as JsonObject;
            // G looks a key up ignoring case. String values come back as they are, and numbers or
            // booleans come back as their JSON text (72.5 → "72.5", true → "true"). A null object,
            // a missing key or a nested node gives null.
            string G(JsonObject o, string k) { var n = o?.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value; return n is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null; }
            // The challenge id comes from the goal, and the plain form field is used when the goal
            // has none.
            var uid = G(info, "UID"); var cid = G(goal, "ChallengeID") ?? r["ChallengeID"]; var c = S.Chal(cid);
            if (string.IsNullOrEmpty(uid)) return Fail("ChallengeUserInfo.UID is missing");
            if (c == null) return Fail("No challenge " + cid);
            // Joining is only possible inside the application window, as in CheckApplyChallenge.
            if (Today < c.AS || Today > c.AE) return Fail("Timeout");
            var nick = G(info, "NickName") ?? "";
            // A missing nickname becomes "" before this check. An empty name only collides with
            // another person's empty or blank nickname.
            if (NickTaken(nick, uid)) return Fail("ExistsNickName");
            // Rejoining the same challenge reuses the existing challenge user, so its missions,
            // diaries and CUID survive.
            var u = Joined(uid, cid);
            if (u == null)
            {
                // The new CUID is the highest numeric CUID plus one, starting at 5001 when none
                // exist, and non-numeric CUIDs count as 0. For example, existing "5003" and "5010"
                // give "5011".
                u = new CUser { CUID = (S.ChallengeUsers.Select(x => Int(x.CUID)).DefaultIfEmpty(5000).Max() + 1).ToString(), UID = uid, ChallengeID = cid };
                S.ChallengeUsers.Add(u);
                // A person unknown to the server is created from the goal, with Gender "M", Age 0
                // and Height 170 when those fields are missing or unreadable.
                if (S.Member(uid) == null) S.Members.Add(new Member { UID = uid, Gender = G(goal, "Gender") ?? "M", Age = Int(G(goal, "Age")), Height = Num(G(goal, "Height"), 170) });
                // a person the server has no measurement of brings the one the goal was computed from
                var mem = S.Member(uid);
                // The measurement is added only while the person has none and WT, SMM and BFM all
                // parse. Its time comes from Datetimes in yyyyMMddHHmmss form, or is now.
                if (mem.Body.Count == 0 && !double.IsNaN(Num(G(goal, "WT"))) && !double.IsNaN(Num(G(goal, "SMM"))) && !double.IsNaN(Num(G(goal, "BFM"))))
                    mem.Body.Add(new Body { WT = Num(G(goal, "WT")), SMM = Num(G(goal, "SMM")), BFM = Num(G(goal, "BFM")),
                        Time = DateTime.TryParseExact(G(goal, "Datetimes"), "yyyyMMddHHmmss", CI, 0, out var t) ? t : DateTime.Now });
            }
            // These fields are overwritten on every join, including a rejoin. B2BCode falls back
            // to the challenge's own code.
            u.NickName = nick; u.JobCode = G(info, "JobCode") ?? ""; u.Promise = G(info, "Promise") ?? ""; u.B2BCode = G(info, "B2BCode") ?? c.B2BCode;
            // The share flag changes only when sent, and only a case-insensitive "true" sets it.
            if (G(info, "IsShareWelveTraMap") != null) u.IsShareWelveTraMap = string.Equals(G(info, "IsShareWelveTraMap"), "true", StringComparison.OrdinalIgnoreCase);
            var code = G(goal, "GoalCode");
            // Without a GoalCode the earlier goal is kept. With one, the goal is replaced by just
            // the listed keys that carry a non-empty value.
            if (!string.IsNullOrEmpty(code))
                u.Goal = new[] { "GoalCode", "WT_Goal", "SMM_Goal", "BFM_Goal", "PBF_Goal" }.Where(k => !string.IsNullOrEmpty(G(goal, k))).ToDictionary(k => k, k => G(goal, k));
            // A SurveyHistory array replaces the person's whole survey.
            if (r.Node("SurveyHistory") is JsonArray sh) S.Member(uid).Survey = Survey(sh);
            // missions marked essential are given to every new challenger
            foreach (var l in S.Missions.Where(l => l.IsEssential && (l.ChallengeID == "" || l.ChallengeID == cid) && !u.Missions.Any(m => m.MissionLibraryID == l.MissionLibraryID)))
                u.Missions.Add(new UMission { MissionLibraryID = l.MissionLibraryID, MissionWeek = l.DefaultMissionWeek, MissionTime = l.DefaultMissionTime, Added = Today });
            // The answer's data is the CUID text, whether new or reused.
            return Ok(u.CUID);
        }

        /// <summary>
        /// Non-object elements are skipped. Within each object, strings stay as they are, other
        /// values become their JSON text, and a null value becomes "".
        /// </summary>
        static List<Dictionary<string, string>> Survey(JsonArray a) => a.OfType<JsonObject>().Select(o => o.ToDictionary(p => p.Key, p => p.Value is JsonValue v && v.TryGetValue<string>(out var s) ? s : p.Value?.ToJsonString() ?? "")).ToList();

        /// <summary>ChallengeGoalModel of a body record with recommended goals for the goal code.</summary>
        Dictionary<string, object> GoalModel(Member m, Body b, Chal c, string cuid, string code, double weeks)
        {
            // Starts from Member.Row of the measurement and drops two keys the goal model does not
            // carry.
            var d = m.Row(b, "", cuid, c?.ChallengeID ?? "", "");
            d.Remove("DataType"); d.Remove("CustomerName");
            // For code "SMM_BFM", 8 weeks and BFM 20: dS = min(0.15·8, 3) = 1.2 and dB =
            // −min(0.5·8, 20·0.3) = −4. A code naming neither part leaves both 0, so the goals
            // equal the measurement.
            double dS = code.Contains("SMM") ? Math.Min(0.15 * weeks, 3) : 0, dB = code.Contains("BFM") ? -Math.Min(0.5 * weeks, b.BFM * 0.3) : 0;
            // The weight goal moves by both changes. With WT 70, SMM 30 and BFM 20 that gives
            // 67.2, 31.2 and 16.
            double wt = b.WT + dS + dB, smm = b.SMM + dS, bfm = b.BFM + dB;
            // The goal body goes through Member.Row too, so BMI, PBF and the percentage keys of
            // the goal are derived the same way as the measured ones.
            var g = m.Row(new Body { WT = wt, SMM = smm, BFM = bfm, Time = b.Time }, "", "", "", "");
            foreach (var k in new[] { "WT", "SMM", "BFM", "BMI", "PBF", "PWT", "PSMM", "PFATNEW" }) d[k + "_Goal"] = g[k];
            // UID_DATETIMES is the UID plus "_" plus the measurement stamp.
            // GetChallengeRecomendGoalV3 splits it at the first '_' to recover the UID.
            d["UID_DATETIMES"] = m.UID + "_" + b.Stamp; d["ChallengeStartDate"] = c == null ? "" : Ymd(c.S); d["ChallengeEndDate"] = c == null ? "" : Ymd(c.E);
            d["GoalCode"] = code; d["ChallengeWeek"] = ((int)weeks).ToString(); d["Gender"] = m.Gender; d["Age"] = m.Age.ToString(); d["Height"] = F(m.Height);
            // DiffPBF compares fat percentages. With the example above, 16/67.2 = 23.81% against
            // 20/70 = 28.57%, which gives −4.76. DiffFFM reuses the muscle change.
            d["DiffWT"] = F(wt - b.WT); d["DiffSMM"] = F(dS); d["DiffBFM"] = F(dB); d["DiffPBF"] = F(bfm / wt * 100 - b.BFM / b.WT * 100); d["DiffFFM"] = F(dS);
            // A zero change leaves its part out of the sentence. An empty code gives no sentence
            // at all.
            d["LogCode"] = m.UID; d["RecommendMent"] = code == "" ? "" : "Aim for " + (dS != 0 ? Signed(dS) + " kg muscle " : "") + (dB != 0 ? Signed(dB) + " kg fat " : "") + "in " + (int)weeks + " weeks";
            // These are derived from the measurement alone. WT 70 and BFM 20 give VFA 84, VFALevel
            // 6 and BMR 370 + 21.6·50 = 1450.
            d["VFA"] = F(b.BFM * 4.2); d["VFALevel"] = ((int)(b.BFM / 3)).ToString(); d["CustomerID"] = m.UID; d["Equip"] = "570"; d["BMR"] = F(370 + 21.6 * (b.WT - b.BFM));
            return d;
        }

        Res GetChallengeFirstData(Req r)
        {
            var m = S.Member(r.S("UID"));
            // An unreadable date stays default(DateTime); a missing start then puts no lower limit
            // on the search below.
            DateTime.TryParse(r.S("ApplyStartDate"), out var from); DateTime.TryParse(r.S("ApplyEndDate"), out var to);
            // Without an end date the search runs up to today.
            if (to == default) to = Today;
            // the latest measurement up to the end of the apply window, taken no earlier than 30 days before it opens
            var b = m?.Body.Where(x => x.Time.Date <= to && (from == default || x.Time.Date >= from.AddDays(-30))).OrderBy(x => x.Time).LastOrDefault();
            // The app reads "EmptyData" as no usable measurement.
            if (b == null) return Fail("EmptyData");
            // The challenge is found by an apply window whose days match exactly. Without a match,
            // GoalModel gets no challenge, 8 weeks and empty dates.
            var c = S.Challenges.FirstOrDefault(x => Ymd(x.AS) == Ymd(from) && Ymd(x.AE) == Ymd(to));
            // The empty goal code gives a model with goals equal to the measurement and no
            // recommendation sentence.
            return Ok(GoalModel(m, b, c, "", "", c?.Weeks ?? 8));
        }

        Res GetChallengeRecomendGoalV3(Req r)
        {
            // The person comes from UID, CustomerID or LogCode, else from the part of
            // UID_DATETIMES before its first '_'.
            var c = S.Chal(Cid(r)); var uid = r["UID", "CustomerID", "LogCode"] ?? r.S("UID_DATETIMES").Split('_')[0];
            // When no person is found by that id, the CUID's person is tried.
            var m = S.Member(uid) ?? S.Member(S.User(r["CUID"])?.UID);
            Body b = null;
            // A measurement in the request is used only when WT, SMM and BFM all parse.
            if (!double.IsNaN(Num(r["WT"])) && !double.IsNaN(Num(r["SMM"])) && !double.IsNaN(Num(r["BFM"])))
            {
                b = new Body { WT = Num(r["WT"]), SMM = Num(r["SMM"]), BFM = Num(r["BFM"]), Time = DateTime.TryParseExact(r.S("Datetimes"), "yyyyMMddHHmmss", CI, 0, out var t) ? t : DateTime.Now };
                // An unknown person gets a temporary Member for the computation. It is not added
                // to the State.
                m ??= new Member { UID = uid, Gender = r.S("Gender") == "F" ? "F" : "M", Height = Num(r["Height"], 170), Age = Int(r["Age"]) };
            }
            // Without a usable measurement in the request, the person's latest stored one is used.
            b ??= m?.Body.OrderBy(x => x.Time).LastOrDefault();
            if (b == null) return Fail("EmptyData");
            // An empty GoalCode means "SMM_BFM". Weeks come from the challenge, or from
            // ChallengeWeek with a minimum of 1.
            var d = GoalModel(m, b, c, r.S("CUID"), r.S("GoalCode") == "" ? "SMM_BFM" : r.S("GoalCode"), c?.Weeks ?? Math.Max(1, Int(r["ChallengeWeek"])));
            // When r.J is set, request fields the model does not produce are echoed back
            // unchanged. Keys the model already has are never overwritten.
            foreach (var k in r.F.Keys.Where(k => !d.ContainsKey(k) && r.J != null)) d[k] = r.F[k];
            return Ok(d);
        }

        // ================= body composition =================
        Res GetWelveTraMapData(Req r)
        {
            // An unknown CUID is answered with a Fail here, not the exception U would throw.
            var u = S.User(r["CUID"]); if (u == null) return Fail("unknown CUID " + r["CUID"]);
            var c = S.Chal(u.ChallengeID); var m = S.Member(u.UID); var start = S.StartBody(u);
            // Without a start measurement the map is an empty array.
            if (start == null) return Ok(new object[0]);
            var list = new List<object>();
            // Rows run up to the challenge end. Those before the start measurement are marked
            // "aBEFORE" and the rest "bCHALLENGE".
            foreach (var b in S.BodyOf(u).Where(b => b.Time.Date <= c.E))
                list.Add(m.Row(b, b.Time < start.Time ? "aBEFORE" : "bCHALLENGE", u.CUID, c.ChallengeID, u.NickName));
            if (S.HasGoal(u))
            {
                var r0 = S.RecentBody(u);
                // A missing goal value falls back to the recent measurement.
                double smm = Num(u.G("SMM_Goal"), r0.SMM), bfm = Num(u.G("BFM_Goal"), r0.BFM);
                // The goal row is dated 23:00 on the last challenge day. Without a WT goal, the
                // weight moves by both changes: recent WT 70, SMM 30 and BFM 20 with goals SMM 31
                // and BFM 17 give WT 68.
                list.Add(m.Row(new Body { WT = Num(u.G("WT_Goal"), r0.WT + (smm - r0.SMM) + (bfm - r0.BFM)), SMM = smm, BFM = bfm, Time = c.E.AddHours(23) }, "cGOAL", u.CUID, c.ChallengeID, u.NickName));
                // the row after the goal: the goal's change from the start (the app reads it as the promised change)
                var g = (Dictionary<string, object>)list[^1]; var s0 = m.Row(start, "", u.CUID, c.ChallengeID, u.NickName);
                // Row values are text, so they are parsed with the invariant culture before
                // subtracting. Goal BFM "17.0" and start "21.0" give −4.
                list.Add(new[] { "WT", "SMM", "BFM", "PBF" }.ToDictionary(k => k, k => (object)F(double.Parse((string)g[k], System.Globalization.CultureInfo.InvariantCulture) - double.Parse((string)s0[k], System.Globalization.CultureInfo.InvariantCulture))));
            }
            return Ok(list);
        }

        Res GetWelveTraGoalRatio(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var a = S.Achieve(u);
            // Counts the day of the challenge with the start day as 1, kept within 0 to Days.
            // Before the start (−1 + 1) it is 0, and after the end it is Days.
            int elapsed = Math.Clamp((Today - c.S).Days + 1, 0, c.Days);
            // A part with no goal (NaN) gets no message.
            string Msg(string what, double v) => double.IsNaN(v) ? "" : what + " goal " + F(v) + "% reached";
            return Ok(new
            {
                BFM_ChangeRatio = F(a.Bfm), BFM_Color = (double.IsNaN(a.Bfm) ? 5 : Color(a.Bfm)).ToString(), BFM_Period = elapsed.ToString(),
                SMM_ChangeRatio = F(a.Smm), SMM_Color = (double.IsNaN(a.Smm) ? 5 : Color(a.Smm)).ToString(), SMM_Period = elapsed.ToString(),
                TotalChangeRatio = F(a.Total), TotalColor = Color(a.Total).ToString(), TotalGrade = Grade(a.Total), TotalPeriod = c.Days.ToString(),
                PeriodRatio = F(100.0 * elapsed / c.Days), GradeMessage1 = "Grade " + Grade(a.Total), GradeMessage2 = F(a.Total) + "% of the goal", GradeMessage3 = "Day " + elapsed + " of " + c.Days,
                SMM_Message1 = Msg("Muscle", a.Smm), SMM_Message2 = "", BFM_Message1 = Msg("Fat", a.Bfm), BFM_Message2 = "",
                ExplainTotal = "Average achievement of the goals", ExplainSMM = "Skeletal muscle mass change toward the goal", ExplainBFM = "Body fat mass change toward the goal",
                ElapsedDay = elapsed.ToString(), ChallengeStartDate = c.S.ToString("yyyyMMddHHmmss"), D_Day = DDay(c),
            });
        }

        Res GetGoalData(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var s = S.StartBody(u); var rec = S.RecentBody(u);
            object P(DateTime d, double bfm, double smm, string t) => new { Date = Ymd(d), BFM = F(bfm), SMM = F(smm), Type = t };
            // History covers the measurements from the start one to the challenge end. Without a
            // start measurement it is empty.
            var hist = S.BodyOf(u).Where(b => s != null && b.Time >= s.Time && b.Time.Date <= c.E).Select(b => P(b.Time.Date, b.BFM, b.SMM, "HISTORY")).ToList();
            var goal = new List<object>(); var pred = new List<object>();
            if (s != null && S.HasGoal(u))
            {
                // A missing goal value becomes −999 in the goal line.
                double gs = Num(u.G("SMM_Goal"), -999), gb = Num(u.G("BFM_Goal"), -999);
                goal.Add(P(c.S, s.BFM, s.SMM, "GOAL")); goal.Add(P(c.E, gb, gs, "GOAL"));
                // The days of the trend are at least 1, so a recent measurement on the start day
                // does not divide by zero.
                double days = Math.Max(1, (rec.Time.Date - s.Time.Date).TotalDays), left = (c.E - rec.Time.Date).TotalDays;
                pred.Add(P(rec.Time.Date, rec.BFM, rec.SMM, "PREDICTION"));
                // The prediction extends the start-to-recent trend in a straight line to the end.
                // BFM 20 falling to 18 in 10 days, with 20 days left, gives 18 + (−2/10)·20 = 14.
                pred.Add(P(c.E, rec.BFM + (rec.BFM - s.BFM) / days * left, rec.SMM + (rec.SMM - s.SMM) / days * left, "PREDICTION"));
            }
            return Ok(new { HistoryData = hist, GoalData = goal, PredictionData = pred, ExplainSMM = "Muscle: history, goal line and prediction", ExplainBFM = "Fat: history, goal line and prediction" });
        }

        /// <summary>
        /// Highest achievement comes first, and ties go to the lower numeric CUID.
        /// </summary>
        List<(CUser u, double v)> AchieveList(string cid) => S.UsersOf(cid).Select(u => (u, v: S.Achieve(u).Total)).OrderByDescending(x => x.v).ThenBy(x => Int(x.u.CUID)).ToList();

        /// <summary>Distribution of the values over ten equal intervals (share of users in percent), and the interval of the given user.</summary>
        static object RankGraph(string code, List<(CUser u, double v)> list, string cuid)
        {
            var iv = new double[10]; int mine = 0;
            if (list.Count > 0)
            {
                // The width w is a tenth of the range, at least 0.0001, so when all values are
                // equal everyone falls into interval 0.
                double lo = list.Min(x => x.v), hi = list.Max(x => x.v), w = Math.Max((hi - lo) / 10, 0.0001);
                // The top value would reach index 10 and is kept in interval 9. Values 0, 50 and
                // 100 give w 10 and intervals 0, 5 and 9, each holding 33.3%.
                foreach (var x in list) { int i = Math.Min(9, (int)((x.v - lo) / w)); iv[i] += 100.0 / list.Count; if (x.u.CUID == cuid) mine = i; }
            }
            // An empty list gives a mean of 0 and ten zero intervals. MyRankingIndex stays "0"
            // when the CUID is not in the list.
            return new { Code = code, MeanValue = F(list.Count == 0 ? 0 : list.Average(x => x.v)), MyRankingIndex = mine.ToString(), IntervalValue = iv.Select(x => Math.Round(x, 1)) };
        }

        Res GetAchieveRateRanking(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var list = AchieveList(c.ChallengeID);
            // The rank counts from 1 and follows AchieveList's order.
            int rank = list.FindIndex(x => x.u.CUID == u.CUID) + 1;
            return Ok(new
            {
                RankingData = new
                {
                    AchieveRate = F(list[rank - 1].v), AchieveRateAVG = F(list.Average(x => x.v)), Ranking = rank.ToString(), ChallengeUserCount = list.Count.ToString(), IsFirstDay = Today <= c.S,
                    RankingList = list.Select((x, i) => new
                    {
                        ChallengeID = c.ChallengeID, Ranking = (i + 1).ToString(), x.u.CUID, ProfileImage = Url(r, x.u.Photo), x.u.NickName, AchieveRate = F(x.v),
                        AchieveRateDay = Ymd(S.RecentBody(x.u)?.Time ?? c.S), IsMyRanking = x.u.CUID == u.CUID, RankingBadge = BadgeUrl(r, x.u, "RANKING"),
                        SMM_Badge = BadgeUrl(r, x.u, "SMM"), BFM_Badge = BadgeUrl(r, x.u, "BFM"), LogCode = x.u.UID,
                    }),
                },
                GraphData = RankGraph(r.S("Code") == "" ? c.ChallengeID + "_Goal_T_T" : r.S("Code"), list, u.CUID),
            });
        }

        /// <summary>
        /// The week reports use the user's measurements across the whole challenge.
        /// </summary>
        Res GetChallengeReportWeek(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var body = S.BodyOf(u);
            // The number of weeks shown so far is capped at the challenge's Weeks. Ten days after
            // the start of an 8-week challenge gives min(10, 55)/7 + 1 = 2, and 3 days before the
            // start gives −3/7 + 1 = 1 because integer division truncates toward zero.
            int weeks = Math.Min(c.Weeks, (Math.Min((Today - c.S).Days, c.Days - 1)) / 7 + 1);
            var list = new List<object>();
            for (int w = 1; w <= weeks; w++)
            {
                // Each week spans seven days from the challenge start.
                DateTime ws = c.S.AddDays(7 * (w - 1)), we = ws.AddDays(6);
                // The baseline is the last measurement before the week, or the first measurement
                // at all. The end is the last measurement up to the week's end.
                var b0 = body.LastOrDefault(b => b.Time.Date < ws) ?? body.FirstOrDefault(); var b1 = body.LastOrDefault(b => b.Time.Date <= we);
                // Muscle gained minus fat gained: SMM +0.5 and BFM −1 give 1.5. Without
                // measurements the change is 0.
                double ratio = b0 == null || b1 == null ? 0 : (b1.SMM - b0.SMM) - (b1.BFM - b0.BFM);
                list.Add(new
                {
                    Index = w - 1, ReportWeek = w.ToString(), ReportWeekName = "Week " + w, ReportWeekIconUrl = Art(r, "report_week_" + w),
                    ReportWebViewUrl = "challenge_v3/ChallengeReportView?CUID=" + u.CUID + "&ChallengeID=" + c.ChallengeID + "&ReportWeek=" + w,
                    ChangeRatio = F(ratio), ChangeRatioMent = ratio >= 0 ? "Body balance improved by " + F(ratio) + " kg" : "Body balance fell by " + F(-ratio) + " kg", IsSelected = w == weeks,
                });
            }
            // Badge B06 is awarded once two or more weekly reports can be shown.
            if (weeks >= 2) S.Award(u, "B06");
            return Ok(list);
        }

        /// <summary>The normal challenge's dashboard (ChallengeDashboardV2Model): body and mission figures and the timeline of
        /// the day toDay, one group a mission time ("HH:mm"; a mission without a time at "00:00").</summary>
        Res GetDashboardV2(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var day = ParseDay(r["toDay"]); var a = S.Achieve(u); var body = S.BodyOf(u);
            // The requested day is kept within the challenge period. An unreadable or missing
            // toDay means today (see ParseDay).
            if (day < c.S) day = c.S; if (day > c.E) day = c.E;
            // prev is the measurement before the recent one, or the recent one itself, so a single
            // measurement gives a recent change of 0.
            var s0 = S.StartBody(u); var rec = S.RecentBody(u); var prev = rec == null ? null : body.LastOrDefault(b => b.Time < rec.Time) ?? rec;
            // Without a recent or comparison measurement, a difference shows as "-".
            string Diff(Func<Body, double> v, Body from) => rec == null || from == null ? "-" : F(v(rec) - v(from));
            // Mission ranking orders by missions done, and ties go to the lower numeric CUID.
            var wr = AchieveList(c.ChallengeID); var mr = S.UsersOf(c.ChallengeID).Select(x => (u: x, st: S.AllMissionStats(x))).OrderByDescending(x => x.st.Done).ThenBy(x => Int(x.u.CUID)).ToList();
            var all = S.AllMissionStats(u); var sched = u.Missions.Where(m => S.Scheduled(u, m, day)).ToList();
            // Each comma-separated time is its own slot, so "07:00,19:00" gives two timeline
            // entries and an empty time gives "00:00". Slots sort by the time text, then the
            // mission id.
            var slots = sched.SelectMany(m => m.MissionTime.Split(',').Select(t => (m, t: t.Trim() == "" ? "00:00" : t.Trim()))).OrderBy(x => x.t).ThenBy(x => x.m.MissionLibraryID).ToList();
            var timeline = slots.Select((x, i) =>
            {
                bool done = S.IsDone(u, x.m.MissionLibraryID, day); var l = S.Lib(x.m.MissionLibraryID);
                // The card is JSON text inside the answer. It is disabled for days Checkable
                // refuses, and Index matches the slot's position in the timeline.
                var card = JsonSerializer.Serialize(new { Category = l?.MissionCategory ?? "", ContinueCount = S.MissionStats(u, x.m).Continue.ToString(), Message = l?.MissionName ?? x.m.MissionLibraryID,
                    IsCompleted = done, IsRecommend = false, IsDisabled = !Checkable(u, day), LinkUrl = "CHALL_MS_CARD", LinkData = x.m.MissionLibraryID, Time = x.t, Index = i });
                return new { Index = i, Code = x.m.MissionLibraryID, Time = x.t, Flag = done ? "Mission_Check" : "Mission_NoCheck", TimelineCard = new[] { new { MsgType = done ? "LINK_CHECKON" : "LINK_CHECKOFF", MsgData = card } } };
            }).ToList();
            return Ok(new
            {
                u.CUID, u.NickName, c.ChallengeID, c.ChallengeName, ChallengeIconImage = Art(r, "challenge_" + c.ChallengeID), OpenChatUrl = "", ChallengeStartDate = Ymd(c.S), ChallengeEndDate = Ymd(c.E),
                IsUseGuide = false, GuideNoMessage = "No guide for this challenge yet", TotalGrade = Grade(a.Total), TotalColor = Color(a.Total).ToString(), TotalChangeRatio = F(a.Total),
                ElapsedDay = Math.Clamp((Today - c.S).Days + 1, 0, c.Days).ToString(), DiffSMM_Start = Diff(b => b.SMM, s0), DiffSMM_Recent = Diff(b => b.SMM, prev), DiffBFM_Start = Diff(b => b.BFM, s0),
                DiffBFM_Recent = Diff(b => b.BFM, prev), WelveTraRanking = (wr.FindIndex(x => x.u.CUID == u.CUID) + 1).ToString(), WelveTraRankingTotalCount = wr.Count.ToString(),
                MissionComplete = all.Done.ToString(), MissionTotal = all.Total.ToString(), MissionCompleteRate = (all.Total == 0 ? 0 : (int)Math.Round(100.0 * all.Done / all.Total)).ToString(),
                MissionRanking = (mr.FindIndex(x => x.u.CUID == u.CUID) + 1).ToString(), MissionRankingTotalCount = mr.Count.ToString(),
                MissionToday = sched.Count(m => S.IsDone(u, m.MissionLibraryID, day)).ToString(), MissionTodayTotal = sched.Count.ToString(),
                ChallengeDDay = (c.E - Today).Days.ToString(), TodayDate = Ymd(Today), TimelineData = timeline, PopupListInfo = new object[0],
            });
        }

        // ================= missions =================
        UMission UM(CUser u, string mlid) => u.Missions.FirstOrDefault(m => m.MissionLibraryID == mlid);
        /// <summary>
        /// The date part of the key's value, parsed with CI, or today when it cannot be parsed.
        /// </summary>
        static DateTime Day(Req r, string key) => DateTime.TryParse(r.S(key), CI, System.Globalization.DateTimeStyles.None, out var d) ? d.Date : Today;
        static string DateKind(DateTime d) => d < Today ? "PAST" : d == Today ? "TODAY" : "FUTURE";
        /// <summary>
        /// A mission day can be checked only inside the challenge and only today or yesterday. Two
        /// days ago, or tomorrow, gives false.
        /// </summary>
        bool Checkable(CUser u, DateTime d) { var c = S.Chal(u.ChallengeID); return d >= c.S && d <= c.E && d <= Today && d >= Today.AddDays(-1); }
        /// <summary>
        /// Finds the user's diary of that mission on that exact day, or null.
        /// </summary>
        Diary DiaryOf(CUser u, string mlid, DateTime d) => u.Diaries.FirstOrDefault(x => x.MissionLibraryID == mlid && x.Date == d);

        /// <summary>MissionDetailModel (a superset of MissionDiaryGetMissionUserDetailModel and MissionInfoModel) of one mission on one day.</summary>
        Dictionary<string, object> Detail(Req r, CUser u, string mlid, DateTime d)
        {
            var l = S.Lib(mlid); var m = UM(u, mlid); var di = DiaryOf(u, mlid, d); var c = S.Chal(u.ChallengeID);
            // The statistics tuple holds total, done, rate and streak, in the order the Item keys
            // below read them. A mission the user has not added gives zeros.
            var st = m == null ? (0, 0, 0, 0) : S.MissionStats(u, m);
            // The story comes from the first other user of the same challenge, in State order, who
            // has a non-empty diary for this mission. MissionStoryContents shows that user's last
            // such diary.
            var story = S.ChallengeUsers.FirstOrDefault(x => x.ChallengeID == u.ChallengeID && x.CUID != u.CUID && x.Diaries.Any(y => y.MissionLibraryID == mlid && y.Contents != ""));
            return new Dictionary<string, object>
            {
                ["CUID"] = u.CUID, ["ChallengeID"] = u.ChallengeID, ["MissionLibraryID"] = mlid, ["MissionName"] = l?.MissionName ?? "", ["MissionDescription"] = l?.MissionDescription ?? "",
                ["MissionCategory"] = l?.MissionCategory ?? "", ["MissionDate"] = Ymd(d), ["MissionWeek"] = m?.MissionWeek ?? l?.DefaultMissionWeek ?? "",
                ["MissionTime"] = m?.MissionTime ?? "", ["DefaultMissionTime"] = l?.DefaultMissionTime ?? "", ["DefaultMissionWeek"] = l?.DefaultMissionWeek ?? "",
                ["DiaryContents"] = di?.Contents ?? "", ["DiaryImage1"] = Url(r, di?.Image1), ["DiaryImage1_Thumbnail"] = Url(r, di?.Image1T),
                ["DiaryImage2"] = Url(r, di?.Image2), ["DiaryImage2_Thumbnail"] = Url(r, di?.Image2T), ["IsExistDiary"] = di != null,
                ["IsCompleted"] = S.IsDone(u, mlid, d), ["StoryCUID"] = story?.CUID ?? "", ["ProfileImage"] = Url(r, story?.Photo), ["NickName"] = story?.NickName ?? "",
                ["MissionStoryContents"] = story?.Diaries.Last(y => y.MissionLibraryID == mlid && y.Contents != "").Contents ?? "", ["IsNew"] = m != null && m.Added.Date == Today,
                ["MissionTotalCount"] = st.Item1.ToString(), ["MissionCompleteCount"] = st.Item2.ToString(), ["MissionRate"] = st.Item3.ToString(), ["MissionContinueCount"] = st.Item4.ToString(),
                ["IsAddMission"] = m != null, ["IsCheckable"] = m != null && Checkable(u, d), ["IsCheckableWelveTra"] = false, ["IsExistNext"] = d < c.E,
                ["MissionStatus"] = m == null ? "NONE" : S.MissionStatus(u, m), ["DateKind"] = DateKind(d), ["LogCode"] = u.UID, ["UseAlert"] = m != null && m.MissionTime != "",
                ["GroupTime"] = (m?.MissionTime ?? "").Split(',')[0], ["PageNo"] = "1",
                ["RankingBadge"] = story == null ? "" : BadgeUrl(r, story, "RANKING"), ["SMM_Badge"] = story == null ? "" : BadgeUrl(r, story, "SMM"), ["BFM_Badge"] = story == null ? "" : BadgeUrl(r, story, "BFM"),
                ["RankingBadge_My"] = BadgeUrl(r, u, "RANKING"), ["SMM_Badge_My"] = BadgeUrl(r, u, "SMM"), ["BFM_Badge_My"] = BadgeUrl(r, u, "BFM"),
                ["ProfileImage_My"] = Url(r, u.Photo), ["NickName_My"] = u.NickName,
            };
        }

        Res SetMissionCreate(Req r)
        {
            // Only missions of the library can be added.
            var u = U(r); var mlid = r.S("MissionLibraryID"); var l = S.Lib(mlid);
            if (l == null) return Fail("No mission " + mlid);
            var m = UM(u, mlid);
            // A mission already added is updated in place, and its Added date stays the first one.
            if (m == null) u.Missions.Add(m = new UMission { MissionLibraryID = mlid, Added = Today });
            // Week and time come from the request or else the library defaults. Clearing StopDate
            // makes a stopped mission scheduled again.
            m.MissionWeek = r["MissionWeek"] ?? l.DefaultMissionWeek; m.MissionTime = r["MissionTime"] ?? l.DefaultMissionTime; m.StopDate = null;
            return Ok();
        }

        Res GetMissionUserList(Req r)
        {
            var u = U(r); var d = Day(r, "MissionDate");
            // Lists the missions scheduled on the requested day, ordered by the MissionTime text.
            var list = u.Missions.Where(m => S.Scheduled(u, m, d)).OrderBy(m => m.MissionTime).Select(m => Detail(r, u, m.MissionLibraryID, d)).ToList();
            return Ok(list);
        }

        Res GetMissionUserDetail(Req r)
        {
            var u = U(r); var mlid = r.S("MissionLibraryID");
            // A mission is shown even when the user has not added it. Detail then reports
            // IsAddMission false and zero counts.
            if (S.Lib(mlid) == null) return Fail("No mission " + mlid);
            return Ok(new[] { Detail(r, u, mlid, Day(r, "MissionDate")) });
        }

        Res SetMissionDiary(Req r)
        {
            var u = U(r); var mlid = r.S("MissionLibraryID"); var d = Day(r, "MissionDate");
            // "NOSAVE" becomes null, which keeps the stored image. A full URL under the base is
            // cut back to its path, so Url can rebuild it later.
            string Img(string k) { var v = r.S(k); return v == "NOSAVE" ? null : v.StartsWith(r.Base) ? v[r.Base.Length..] : v; }
            var di = DiaryOf(u, mlid, d);
            string text = r.S("DiaryContents"), i1 = Img("DiaryImage1"), i2 = Img("DiaryImage2");
            // Empty text with no images deletes the day's diary. A "NOSAVE" first image prevents
            // that, because it keeps the stored image.
            if (text == "" && string.IsNullOrEmpty(i1) && string.IsNullOrEmpty(i2) && r["DiaryImage1"] != "NOSAVE") { if (di != null) u.Diaries.Remove(di); return Ok(); }
            if (di == null) u.Diaries.Add(di = new Diary { MissionLibraryID = mlid, Date = d });
            // The text is replaced even when empty, while a null image leaves the stored one.
            di.Contents = text;
            // A missing thumbnail falls back to the image itself.
            if (i1 != null) { di.Image1 = i1; di.Image1T = Img("DiaryImage1_Thumbnail") ?? i1; }
            if (i2 != null) { di.Image2 = i2; di.Image2T = Img("DiaryImage2_Thumbnail") ?? i2; }
            return Ok();
        }

        Res SetMissionDiaryPhoto(Req r)
        {
            // U is called only so an unknown CUID fails before the image is saved.
            U(r); var path = Program.SaveImage(r["FileBase64"]);
            if (path == null) return Fail("FileBase64 is not a Base64 image");
            // Image and thumbnail share one stored file. Data is passed back as sent.
            return Ok(new { DiaryImage = Url(r, path), DiaryImage_Thumbnail = Url(r, path), Data = r.S("Data") });
        }

        Res SetMissionComplete(Req r)
        {
            var u = U(r); var mlid = r.S("MissionLibraryID"); var d = Day(r, "MissionDate"); var m = UM(u, mlid);
            if (m == null) return Fail("Mission " + mlid + " is not one of the user's missions");
            // The day must pass Checkable: inside the challenge, and today or yesterday.
            if (!Checkable(u, d)) return Fail("The mission of " + Ymd(d) + " can no longer be checked");
            // Completion is kept as a set of "<mission id>|<day>" keys, so checking twice stays a
            // single entry.
            var key = mlid + "|" + Ymd(d);
            // IsCompleted false removes the key, unchecking the mission.
            if (r.B("IsCompleted")) u.DoneSet.Add(key); else u.DoneSet.Remove(key);
            // Badge B02 is checked after every change, unchecking included, once the mission's
            // streak reaches 3.
            if (S.MissionStats(u, m).Continue >= 3) S.Award(u, "B02");
            return Ok(new { Result = new[] { Detail(r, u, mlid, d) } });
        }

        Res SetMissionAlarm(Req r)
        {
            var u = U(r); var m = UM(u, r.S("MissionLibraryID"));
            if (m == null) return Fail("Mission " + r["MissionLibraryID"] + " is not one of the user's missions");
            // Only fields that are sent change. A missing MissionWeek or MissionTime keeps its
            // value.
            if (r["MissionWeek"] != null) m.MissionWeek = r["MissionWeek"];
            if (r["MissionTime"] != null) m.MissionTime = r["MissionTime"];
            return Ok();
        }

        Res SetMissionStop(Req r)
        {
            var u = U(r); var m = UM(u, r.S("MissionLibraryID"));
            if (m == null) return Fail("Mission " + r["MissionLibraryID"] + " is not one of the user's missions");
            // The mission and its history stay in the user's list, so SetMissionCreate can start
            // it again.
            m.StopDate = Today; // from today on the mission is no longer scheduled
            return Ok();
        }

        Res GetMissionReport(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var d = Day(r, "ReportDate");
            var first = new DateTime(d.Year, d.Month, 1); var days = new List<object>();
            // Produces one entry for each day of the ReportDate's month.
            for (var x = first; x.Month == first.Month; x = x.AddDays(1))
            {
                var sched = u.Missions.Where(m => S.Scheduled(u, m, x)).ToList();
                // A day outside the challenge is "X" and a future day "NOTYET". A day with nothing
                // scheduled is "NONE", a day with all scheduled missions done is "DONE", and any
                // other day is "FAIL".
                string t = x < c.S || x > c.E ? "X" : x > Today ? "NOTYET" : sched.Count == 0 ? "NONE" : sched.All(m => S.IsDone(u, m.MissionLibraryID, x)) ? "DONE" : "FAIL";
                days.Add(new { MissionDate = Ymd(x), DayType = t });
            }
            // The challenge days so far on which at least one mission was scheduled.
            var all = S.AllMissionStats(u); var challengeDays = S.DaysSoFar(c).Where(x => u.Missions.Any(m => S.Scheduled(u, m, x))).ToList();
            // Counts the days on which every scheduled mission was done.
            int doneDays = challengeDays.Count(x => u.Missions.Where(m => S.Scheduled(u, m, x)).All(m => S.IsDone(u, m.MissionLibraryID, x)));
            return Ok(new
            {
                u.CUID, u.ChallengeID, ChallengeStartDate = Ymd(c.S), ChallengeEndDate = Ymd(c.E), MissionLibraryID = r.S("MissionLibraryID"), Month = d.ToString("yyyy-MM"),
                ReportDate = Ymd(d), MissionTotalCount = all.Total.ToString(), MissionCompleteCount = all.Done.ToString(),
                MissionRate = (all.Total == 0 ? 0 : (int)Math.Round(100.0 * all.Done / all.Total)).ToString(), CompleteDayCount = doneDays.ToString(),
                FailDayCount = challengeDays.Count(x => x < Today) - challengeDays.Count(x => x < Today && u.Missions.Where(m => S.Scheduled(u, m, x)).All(m => S.IsDone(u, m.MissionLibraryID, x))) + "",
                LogCode = u.UID, MissionDayList = days,
            });
        }

        Res GetMissionReportMissionList(Req r)
        {
            // Pages hold 10 entries, and a missing or bad PageNo means page 1.
            var u = U(r); int page = Math.Max(1, Int(r["PageNo"])); const int size = 10;
            // Running ("ING") missions come first, then the rest, each by library id.
            var all = u.Missions.Select(m => (m, l: S.Lib(m.MissionLibraryID), st: S.MissionStats(u, m))).OrderBy(x => S.MissionStatus(u, x.m) == "ING" ? 0 : 1).ThenBy(x => x.m.MissionLibraryID).ToList();
            var part = r.B("IsPageAll") ? all : all.Skip((page - 1) * size).Take(size).ToList();
            // 23 missions on page 2 show entries 11 to 20, and IsExistNext is true since 23 > 20.
            // With IsPageAll everything is returned and IsExistNext is false.
            bool next = !r.B("IsPageAll") && all.Count > page * size;
            return Ok(part.Select(x => new
            {
                u.ChallengeID, x.m.MissionLibraryID, x.l?.MissionName, x.l?.MissionCategory, x.m.MissionWeek, x.m.MissionTime, MissionTotalCount = x.st.Total.ToString(),
                MissionCompleteCount = x.st.Done.ToString(), MissionRate = x.st.Rate.ToString(), MissionContinueCount = x.st.Continue.ToString(), MissionStatus = S.MissionStatus(u, x.m),
                IsExistNext = next, IsEssential = x.l?.IsEssential ?? false, x.l?.DefaultMissionWeek, x.l?.DefaultMissionTime,
            }));
        }

        object LibModel(Req r, Lib l, CUser u, bool next)
        {
            // Without a user there is no story. Otherwise the story is the first other user of the
            // same challenge with a non-empty diary for the mission.
            var story = S.ChallengeUsers.FirstOrDefault(x => u != null && x.ChallengeID == u.ChallengeID && x.CUID != u.CUID && x.Diaries.Any(y => y.MissionLibraryID == l.MissionLibraryID && y.Contents != ""));
            return new
            {
                ChallengeID = u?.ChallengeID ?? l.ChallengeID, l.MissionLibraryID, l.MissionName, l.RecommendationReason, l.MissionCategory, l.MissionDescription, l.IsRecommendation,
                StoryCUID = story?.CUID ?? "", PhotoFilePath = Url(r, story?.Photo), NickName = story?.NickName ?? "",
                MissionStoryContents = story?.Diaries.Last(y => y.MissionLibraryID == l.MissionLibraryID && y.Contents != "").Contents ?? "",
                IsMyMission = u != null && UM(u, l.MissionLibraryID) is UMission m && S.MissionStatus(u, m) == "ING", IsExistNext = next, IsNew = false,
                RankingBadge = story == null ? "" : BadgeUrl(r, story, "RANKING"), SMM_Badge = story == null ? "" : BadgeUrl(r, story, "SMM"), BFM_Badge = story == null ? "" : BadgeUrl(r, story, "BFM"),
                LogCode = u?.UID ?? "", l.DefaultMissionWeek, l.DefaultMissionTime,
            };
        }

        Res GetMissionLibrary(Req r)
        {
            // Pages hold 5 entries. Without a known CUID, the challenge comes from the request's
            // challenge id.
            var u = S.User(r["CUID"]); var cid = u?.ChallengeID ?? Cid(r); var cat = r.S("MissionCategory"); int page = Math.Max(1, Int(r["PageNo"])); const int size = 5;
            // Library missions for every challenge ("") and for this one, filtered by category
            // ignoring case, recommended ones first.
            var all = S.Missions.Where(l => (l.ChallengeID == "" || l.ChallengeID == cid) && (cat == "" || string.Equals(l.MissionCategory, cat, StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(l => l.IsRecommendation).ThenBy(l => l.MissionLibraryID).ToList();
            // 12 missions: page 2 has a next page (12 > 10) and page 3 does not.
            bool next = all.Count > page * size;
            return Ok(all.Skip((page - 1) * size).Take(size).Select(l => LibModel(r, l, u, next)));
        }

        Res GetMissionRanking(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID);
            // The order is the dashboard's mission ranking: most done first, ties to the lower
            // numeric CUID.
            var list = S.UsersOf(c.ChallengeID).Select(x => (u: x, st: S.AllMissionStats(x))).OrderByDescending(x => x.st.Done).ThenBy(x => Int(x.u.CUID)).ToList();
            int rank = list.FindIndex(x => x.u.CUID == u.CUID) + 1;
            // The rate is rounded to a whole percent, with 0 when nothing was scheduled. 7 of 9
            // gives 78.
            string Rate((int Total, int Done) s) => (s.Total == 0 ? 0 : (int)Math.Round(100.0 * s.Done / s.Total)).ToString();
            return Ok(new
            {
                RankingData = new
                {
                    MissionComplete = list[rank - 1].st.Done.ToString(), MissionCompleteAVG = F(list.Average(x => x.st.Done)), Ranking = rank.ToString(),
                    ChallengeUserCount = list.Count.ToString(), IsFirstDay = Today <= c.S,
                    RankingList = list.Select((x, i) => new
                    {
                        c.ChallengeID, Ranking = (i + 1).ToString(), x.u.CUID, ProfileImage = Url(r, x.u.Photo), x.u.NickName, TotalMissionComplete = x.st.Done.ToString(),
                        TotalMissionRate = Rate(x.st), IsMyRanking = (x.u.CUID == u.CUID).ToString(), RankingBadge = BadgeUrl(r, x.u, "RANKING"), SMM_Badge = BadgeUrl(r, x.u, "SMM"),
                        BFM_Badge = BadgeUrl(r, x.u, "BFM"), LogCode = x.u.UID,
                    }),
                },
                GraphData = RankGraph(r.S("Code") == "" ? c.ChallengeID + "_MISSION" : r.S("Code"), list.Select(x => (x.u, (double)x.st.Done)).ToList(), u.CUID),
            });
        }

        // ================= charged (premium) challenge =================
        static readonly string[] Categories = { "", "Meal", "Exercise", "WelveTra", "EyeBody" };
        /// <summary>
        /// The start of the challenge week containing the day. 10 days after the start gives the
        /// start plus 7, and a day before the start gives the start itself.
        /// </summary>
        static DateTime WeekStart(Chal c, DateTime d) => c.S.AddDays(Math.Max(0, (d - c.S).Days) / 7 * 7);
        /// <summary>The certificate of a mission on a day (daily) or in the week of the day (weekly).</summary>
        Cert CertOf(CUser u, ChargedMission cm, DateTime d)
        {
            var c = S.Chal(u.ChallengeID);
            // A weekly mission's certificate is any one in the same challenge week, and a daily
            // one must have the exact date. With several, the last added wins.
            return cm.MissionType == "Weekly" ? u.Certs.LastOrDefault(x => x.MissionCode == cm.MissionCode && WeekStart(c, x.Date) == WeekStart(c, d))
                : u.Certs.LastOrDefault(x => x.MissionCode == cm.MissionCode && x.Date == d);
        }

        object Card(Req r, CUser u, ChargedMission cm, DateTime d)
        {
            // The card is built around this certificate, which may be null; every field then reads
            // as not certified.
            var x = CertOf(u, cm, d);
            return new
            {
                cm.MissionType, cm.MissionCode, ChallengeID = Int(u.ChallengeID), CUID = Int(u.CUID), CardType = cm.MissionType, CertificateMissionCode = x == null ? 0 : 3,
                CertificateMissionText = x == null ? (d < Today ? "Missed" : "Not yet") : "Certified", MissionTitle = cm.MissionName, cm.MissionName, RendingCode = "CHALL_MS_CARD",
                RendingData = JsonSerializer.Serialize(new { MissionCode = Int(cm.MissionCode), MissionCategoryCode = cm.Category, CertificateMissionImageURL = Art(r, "certificate_" + cm.Category) }),
                ImageRendingCode = "", ImageRendingData = "", CustomWatermark = "", WaterMarkList = new object[0], MissionImageThumbNailUrl = Url(r, x?.Thumb), MissionImageUrl = Url(r, x?.Image),
                IsChecked = x != null, IsMissionImage = false, IsPast = d < Today, MissionIconImage = Art(r, "mission_" + cm.Category),
                CertificateMissionPoint = x == null ? 0f : 1f, CertificateMissionPointText = x == null ? "0" : "1", CertificateMissionFailReason = "",
                CertificateMissionDate = x == null ? "" : Ymd(x.Date), MissionDate = Ymd(d), MissionIconImageURL = Art(r, "mission_" + cm.Category), MissionCategoryFullName = Categories[cm.Category],
                ChallengeMissionCertificateTitle = "Check list", ChallengeMissionCertificateCheckboxList = new[] { new { ChallengeMissionCertificateCheckboxIDX = 1, ChallengeMissionCertificateCheckboxText = "Followed the guide", MissionCategoryCode = cm.Category, ViewCode = 0 } },
                IsUseComment = true, IsUseQuestionToExpert = true, Comment = x?.Comment ?? "", QuestionToExpert = x?.Question ?? "", CheckListString = x?.CheckBoxIDs ?? "",
                ChallengeMissionCheckIDX = x?.Idx ?? 0, MissionImageDateTime = x?.Time ?? d, MissionImageDateTimeString = (x?.Time ?? d).ToString("yyyy-MM-dd HH:mm:ss"),
            };
        }

        static DateTime ParseDay(string s)
        {
            // An empty value means today.
            if (string.IsNullOrEmpty(s)) return Today;
            // "" is the invariant culture, so month-first text is read that way before the other
            // cultures are tried, and the first culture that parses wins.
            foreach (var cul in new[] { "", "en-US", "ko-KR", "en-GB", "de-DE" })
                if (DateTime.TryParse(s, System.Globalization.CultureInfo.GetCultureInfo(cul), System.Globalization.DateTimeStyles.None, out var d)) return d.Date;
            // Compact forms such as yyyyMMdd are read last. Anything still unreadable means today.
            return DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyyMMddHHmmss" }, CI, 0, out var e) ? e.Date : Today;
        }

        /// <summary>
        /// TotalMissionCount counts all of the user's certificates, every mission and day.
        /// </summary>
        object Dash(Req r, CUser u) => new
        {
            TotalChangeRatio = (float)S.Achieve(u).Total, TotalMissionCount = (float)u.Certs.Count, TotalChangeRatioString = F(S.Achieve(u).Total) + "%", TotalMissionCountString = u.Certs.Count.ToString(),
            HasWelvetraGoal = S.HasGoal(u), RequireGoalUrl = r.Base + "/ChargedChallenge/GetChallengeRecomendGoalIntro",
        };
        /// <summary>
        /// The challenge's banners, minus those the person closed through SetBannerClose.
        /// </summary>
        IEnumerable<object> BannersOf(Req r, CUser u) => S.Banners.Where(b => b.ChallengeID == u.ChallengeID && !S.ClosedBanners.Contains(u.UID + "|" + b.BannerIDX)).Select(b => new
        {
            b.BannerIDX, BannerTypeCode = 1, ChallengeID = Int(b.ChallengeID), b.Text, BannerImageURL = Art(r, "banner_" + b.BannerIDX), WebURL = r.Base + "/ChargedChallenge/ContentView?BannerIDX=" + b.BannerIDX,
            RendingCode = "", RendingData = "", b.IsViewClose, CloseText = "Close", IsVisibleContent = true,
        });

        Res GetChargedMainData(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var day = ParseDay(r["toDay"]);
            // The selected day is kept within the challenge period.
            if (day < c.S) day = c.S; if (day > c.E) day = c.E;
            var cal = new List<object>();
            // The calendar holds one entry for each challenge day. Counts show only up to today,
            // and IsSelectDay marks the clamped day.
            for (var d = c.S; d <= c.E; d = d.AddDays(1))
            {
                int n = u.Certs.Count(x => x.Date == d);
                cal.Add(new { Date = d, DateString = Ymd(d), MissionSuccessCount = (float)n, MissionSuccessCountString = n.ToString(), IsViewMissionSuccessCount = d <= Today, IsToday = d == Today, IsSelectDay = d == day, IsDayActive = d <= Today, IsCertificateResult = n > 0 });
            }
            // The week number of the selected day: the start day and the six after it are week 1,
            // and day index 7 is week 2.
            int week = (day - c.S).Days / 7 + 1;
            return Ok(new
            {
                ChallengeID = Int(c.ChallengeID), CUID = Int(u.CUID), c.ChallengeName, u.NickName, IsB2B = c.B2BCode != "", ChallengeStartDateString = Ymd(c.S), ChallengeStartDateString2 = c.S.ToString("yyyy.MM.dd"),
                ChallengeEndDateString = Ymd(c.E), OpenChatUrl = "", QnAUrl = r.Base + "/ChargedChallenge/QnAView?CUID=" + u.CUID, IsUseGuide = false, GuideNoMessage = "No guide for this challenge yet", DashBoard = Dash(r, u),
                Calendar = cal, Banner = BannersOf(r, u),
                Contents = new
                {
                    WeekNum = week, WeekString = "Week " + week, CurriculumMissionCategoryCardList = new object[0], BehaviorMissionList = new object[0],
                    DailyMissionList = S.ChargedMissions.Where(m => m.MissionType == "Daily").Select(m => Card(r, u, m, day)),
                    WeeklyMissionList = S.ChargedMissions.Where(m => m.MissionType == "Weekly").Select(m => Card(r, u, m, day)), DietGuide = (object)null,
                },
                ToDayString = Ymd(day), MainDashBoardImageVersion = 1, MainDashBoardImage = Art(r, "dashboard_" + c.ChallengeID), MainDashBoardTextImage = Art(r, "dashboard_text_" + c.ChallengeID),
                MainDashBoardButton = 0, IsRequireAppUpdate = false, CustomWatermark = "", WaterMarkList = new object[0],
                CouponInfo = new { CouponWebViewUrl = r.Base + "/ChargedChallenge/CouponView?CUID=" + u.CUID, CouponPriceText = "", CouponPrice = 0.0, IsNotification = false },
                ChallengeAdditionInfoList = new object[0], HasNewChallengeContent = false, ChallengeContentList = new object[0], APIVersion = "2",
                CertificateResultDateString = Ymd(Today.AddDays(-1)), DayNum = (day - c.S).Days + 1, IsToDay = day == Today, IsUseFinishNickName = false, MissionExecuteLimitTime = 24,
            });
        }

        static string CodeOf(Req r) => r.S("MissionCode", "ChallengeMissionCode", "Mission_IDX");
        /// <summary>
        /// The certificate day may come under any of these keys and is read by ParseDay, so a
        /// missing one means today.
        /// </summary>
        static DateTime CertDay(Req r) => ParseDay(r["MissionDate", "MissionDay", "CertificationDate", "NoteCheckDate", "Reg_Date", "ImageDate", "ChargedDate", "CameraMissionCurTime", "Date"]);

        Res SetChargedMissionDelete(Req r)
        {
            var u = U(r); var cm = S.ChargedMissions.FirstOrDefault(m => m.MissionCode == CodeOf(r));
            if (cm == null) return Fail("No mission " + CodeOf(r));
            // Deletes the certificate of that day, or of that week for a weekly mission.
            var x = CertOf(u, cm, CertDay(r));
            if (x == null) return Fail("수행된 미션정보가 없습니다.");
            u.Certs.Remove(x); return Ok();
        }

        Res Execute(Req r, bool base64)
        {
            var u = U(r); var cm = S.ChargedMissions.FirstOrDefault(m => m.MissionCode == CodeOf(r));
            if (cm == null) return Fail("수행된 미션정보가 없습니다.");
            string img;
            // The Base64 variant stores the posted image and fails when none of the keys gives a
            // storable one. The URL variant takes the first image URL it finds.
            if (base64) { img = Program.SaveImage(r["Upload_File", "ImageData", "FileBase64", "PhotoImageData", "Base64", "ImageBase64"]); if (img == null) return Fail("첨부된 파일이 없습니다."); }
            else { img = r.S("PhotoImageURL", "Reg_Content", "ImageURL", "ImgUrl"); if (img == "") return Fail("원본파일이 없습니다."); }
            var d = CertDay(r); var x = CertOf(u, cm, d);
            // Only the first execution of a day or week creates a certificate and takes the next
            // S.NextCert index. A repeat replaces the image and texts of the same certificate.
            if (x == null) u.Certs.Add(x = new Cert { Idx = S.NextCert++, MissionCode = cm.MissionCode, Date = d });
            // The kind is set to Unspecified, so System.Text.Json writes the time without an
            // offset.
            x.Image = img; x.Thumb = img; x.Time = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
            // Comment and question are replaced even when empty.
            x.Comment = r.S("Comment", "Reg_Comment"); x.Question = r.S("QuestionToExpert");
            x.CheckBoxIDs = r.S("CertificateCheckBoxIDs", "CheckBoxIDs", "Challenge_Mission_Certificate_CheckboxIDXs", "ChallengeMissionCertificateCheckboxIDXList");
            return Ok();
        }

        Res SetChargedMissionComment(Req r)
        {
            var u = U(r); var cm = S.ChargedMissions.FirstOrDefault(m => m.MissionCode == CodeOf(r));
            // An explicit CertificateIDX wins over the mission-and-day lookup.
            var x = r["CertificateIDX"] != null ? u.Certs.FirstOrDefault(c => c.Idx == Int(r["CertificateIDX"])) : cm == null ? null : CertOf(u, cm, CertDay(r));
            if (x == null) return Fail("수행된 미션정보가 없습니다.");
            x.Comment = r.S("Comment"); x.Question = r.S("QuestionToExpert");
            // The check list is stored without its brackets, so "[1,2]" becomes "1,2".
            if (r["ChallengeMissionCertificateCheckboxIDXList"] != null) x.CheckBoxIDs = r.S("ChallengeMissionCertificateCheckboxIDXList").Trim('[', ']');
            return Ok();
        }

        /// <summary>WelveTraChangeDashBoardV2 of a user: start, recent and goal values with their texts.</summary>
        object DashV2(CUser u)
        {
            // The recent measurement falls back to the start one, and with no measurements all
            // body values below are 0.
            var a = S.Achieve(u); var s = S.StartBody(u); var rec = S.RecentBody(u) ?? s; var c = S.Chal(u.ChallengeID);
            // Missing goal values fall back to the start values.
            double sb = s?.BFM ?? 0, ss = s?.SMM ?? 0, rb = rec?.BFM ?? 0, rs = rec?.SMM ?? 0, gb = Num(u.G("BFM_Goal"), sb), gs = Num(u.G("SMM_Goal"), ss);
            // prev is the measurement before the recent one, or the recent one itself, so recent
            // differences are then 0.
            var prev = S.BodyOf(u).LastOrDefault(b => rec != null && b.Time < rec.Time) ?? rec;
            return new
            {
                TotalGrade = Grade(a.Total), TotalColor = Color(a.Total), TotalChangeRatio = (float)a.Total, ElapsedDay = Math.Clamp((Today - c.S).Days + 1, 0, c.Days), TotalChangeRatioText = F(a.Total) + "%",
                DiffBFM = (float)(rb - sb), DiffBFMText = Signed(rb - sb) + "kg", BFM_Goal = (float)gb, BFM_GoalText = F(gb) + "kg", DiffBFM_Recent = (float)(rb - (prev?.BFM ?? rb)),
                DiffBFM_RecentText = Signed(rb - (prev?.BFM ?? rb)) + "kg", DiffBFMMent = rb <= sb ? "Body fat is going down" : "Body fat went up", BFM_ChangeRatio = (float)(double.IsNaN(a.Bfm) ? 0 : a.Bfm),
                BFM_ChangeRatioText = F(a.Bfm) + "%", BFM = (float)rb, BFMText = F(rb) + "kg",
                DiffSMM = (float)(rs - ss), DiffSMMText = Signed(rs - ss) + "kg", SMM_Goal = (float)gs, SMM_GoalText = F(gs) + "kg", DiffSMM_Recent = (float)(rs - (prev?.SMM ?? rs)),
                DiffSMM_RecentText = Signed(rs - (prev?.SMM ?? rs)) + "kg", DiffSMMMent = rs >= ss ? "Muscle is going up" : "Muscle went down", SMM_ChangeRatio = (float)(double.IsNaN(a.Smm) ? 0 : a.Smm),
                SMM_ChangeRatioText = F(a.Smm) + "%", SMM = (float)rs, SMMText = F(rs) + "kg", Speed = (float)(a.Total / Math.Max(1, (Today - c.S).Days + 1) * c.Days / 100),
            };
        }

        object GoalIntro(Req r, CUser u)
        {
            // Days left never go below 0.
            var c = S.Chal(u.ChallengeID); int remain = Math.Max(0, (c.E - Today).Days);
            return new
            {
                RemainDay = remain, IsViewBottomMent = true, RemainDayText = remain + " days left", ChallengeWeek = c.Weeks, ChallengeWeekText = c.Weeks + " weeks",
                ChallengeID = Int(c.ChallengeID), CUID = Int(u.CUID), RequireGoalImageUrl = Art(r, "require_goal"), RequireGoalAbnormalImageUrl = Art(r, "require_goal_abnormal"),
                IsPossibleGoal = S.RecentBody(u) != null && remain > 0,
            };
        }

        Res GetChargedWelveTraChangeV2(Req r)
        {
            var u = U(r);
            // The dashboard is sent with the failure so the app can open the goal page from
            // RequireGoalUrl.
            if (!S.HasGoal(u)) return Fail("Empty:Goal", Dash(r, u)); // the app reads the dashboard (RequireGoalUrl) from it
            var s = S.StartBody(u); var rec = S.RecentBody(u); var prev = S.BodyOf(u).LastOrDefault(b => rec != null && b.Time < rec.Time) ?? rec;
            // A goal value that is not set becomes NaN here, and then null (N) or "-" (T) in the
            // answer.
            double gw = Num(u.G("WT_Goal"), double.NaN), gs = Num(u.G("SMM_Goal")), gb = Num(u.G("BFM_Goal"));
            float? N(double v) => double.IsNaN(v) ? null : (float)v;
            string T(double v) => double.IsNaN(v) ? "-" : F(v);
            return Ok(new
            {
                TotalWelveTraChangeDashBoard = DashV2(u), TotalWelveTraChangeExplain = "Change since the start of the challenge",
                WelveTraChangeData = new
                {
                    GoalDateTimeString = Ymd(S.Chal(u.ChallengeID).E), GoalWT = N(gw), GoalSMM = N(gs), GoalBFM = N(gb), GoalPBF = N(Num(u.G("PBF_Goal"))),
                    RecentDatetimeString = rec == null ? "" : rec.Time.ToString("yyyy-MM-dd HH:mm"), RecentWT = N(rec?.WT ?? double.NaN), RecentSMM = N(rec?.SMM ?? double.NaN),
                    RecentBFM = N(rec?.BFM ?? double.NaN), RecentPBF = N(rec == null ? double.NaN : rec.BFM / rec.WT * 100),
                    DiffWT = N(rec == null ? double.NaN : rec.WT - s.WT), DiffSMM = N(rec == null ? double.NaN : rec.SMM - s.SMM), DiffBFM = N(rec == null ? double.NaN : rec.BFM - s.BFM),
                    DiffPBF = N(rec == null ? double.NaN : rec.BFM / rec.WT * 100 - s.BFM / s.WT * 100),
                    GoalWTText = T(gw), GoalSMMText = T(gs), GoalBFMText = T(gb), GoalPBFText = T(Num(u.G("PBF_Goal"))),
                    RecentWTText = T(rec?.WT ?? double.NaN), RecentSMMText = T(rec?.SMM ?? double.NaN), RecentBFMText = T(rec?.BFM ?? double.NaN), RecentPBFText = T(rec == null ? double.NaN : rec.BFM / rec.WT * 100),
                    DiffWTText = rec == null ? "-" : Signed(rec.WT - s.WT), DiffSMMText = rec == null ? "-" : Signed(rec.SMM - s.SMM), DiffBFMText = rec == null ? "-" : Signed(rec.BFM - s.BFM),
                    DiffPBFText = rec == null ? "-" : Signed(rec.BFM / rec.WT * 100 - s.BFM / s.WT * 100),
                    RecentWTDiff = rec == null ? "" : Signed(rec.WT - prev.WT), RecentSMMDiff = rec == null ? "" : Signed(rec.SMM - prev.SMM), RecentBFMDiff = rec == null ? "" : Signed(rec.BFM - prev.BFM),
                    RecentPBFDiff = rec == null ? "" : Signed(rec.BFM / rec.WT * 100 - prev.BFM / prev.WT * 100),
                },
                IsAbnormalData = false, AbnormalDataTitle = "", AbnormalDataExplain = "",
            });
        }

        Res GetChargedRecomendGoal(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); var b = S.RecentBody(u); var m = S.Member(u.UID);
            // The goal is computed from the latest measurement, so a user without one gets
            // "EmptyData".
            if (b == null) return Fail("EmptyData");
            // the app asks by number (0 = recommended, 1 BFM, 2 SMM, 3 both) and switches on the names
            var code = r.S("GoalCode") switch { "1" => "BFM", "2" => "SMM", "3" => "SMM_BFM", "" or "0" => u.G("GoalCode") ?? "SMM_BFM", var x => x };
            // The weeks left, rounded up and at least 1: 10 days give 2 and 0 days give 1.
            int weeks = Math.Max(1, (int)Math.Ceiling((c.E - Today).TotalDays / 7));
            var d = GoalModel(m, b, c, u.CUID, code, weeks);
            // The sentence is replaced by RecommendComment below. ChallengeWeek is overwritten as
            // a number.
            d.Remove("RecommendMent");
            d["ChallengeWeek"] = weeks; d["RecommendComment"] = "Recommended for the " + weeks + " weeks left";
            d["DateTimeString"] = b.Time.ToString("yyyy-MM-dd HH:mm"); d["Day"] = (c.E - Today).Days; d["StartDate"] = Today; d["EndDate"] = c.E;
            d["StartDateString"] = Ymd(Today); d["EndDateString"] = Ymd(c.E); d["Country"] = r.S("CountryCode"); d["GoalMessageType"] = "0";
            d["UseGoal_BFM"] = true; d["UseGoal_SMM"] = true; d["UseGoal_SMM_BFM"] = true;
            return Ok(d);
        }

        Res SetChargedRecomendGoal(Req r)
        {
            var u = U(r); var code = r.S("GoalCode");
            if (code == "") return Fail("GoalCode is missing");
            // The whole goal is replaced, so values not sent in this call disappear.
            u.Goal = new Dictionary<string, string> { ["GoalCode"] = code };
            foreach (var k in new[] { "WT_Goal", "SMM_Goal", "BFM_Goal", "PBF_Goal" }) if (!string.IsNullOrEmpty(r[k])) u.Goal[k] = r[k];
            // Goal values the code does not name are dropped. Code "BFM" discards a sent SMM_Goal.
            if (!code.Contains("SMM")) u.Goal.Remove("SMM_Goal");
            if (!code.Contains("BFM")) u.Goal.Remove("BFM_Goal");
            return Ok();
        }

        object FeedItem(Req r, CUser x, Cert c) => new
        {
            CertificateMissionCode = c.Idx, CertificateMissionText = S.ChargedMissions.FirstOrDefault(m => m.MissionCode == c.MissionCode)?.MissionName ?? c.MissionCode,
            CertificateMissionFailReason = "", CertificateMissionFailReasonDetail = "", CertificateMissionThumbNail = Url(r, c.Thumb), CertificateMissionImage = Url(r, c.Image),
            CertificateMissionDateTimeString = c.Time.ToString("yyyy-MM-dd HH:mm"), CUID = Int(x.CUID), x.NickName, BadgeThumbNail = BadgeUrl(r, x, "RANKING"),
            ProfileImageString = Url(r, x.Photo), FeedWidth = 360f, FeedHeight = 360f, FeedWidthLarge = 720f, FeedHeightLarge = 720f, c.Comment, CertificateMissionPoint = 1f, CertificateMissionPointText = "1",
        };

        Res GetChargedMissionInfo(Req r)
        {
            var u = U(r); var c = S.Chal(u.ChallengeID); int cat = Int(r["MissionCategoryCode"]);
            // Category 0 means all charged missions.
            var codes = S.ChargedMissions.Where(m => cat == 0 || m.Category == cat).ToList();
            var mine = u.Certs.Where(x => codes.Any(m => m.MissionCode == x.MissionCode)).OrderByDescending(x => x.Time).ToList();
            // The possible count so far: a weekly mission counts started weeks, so 10 days give 2,
            // and a daily mission counts days.
            int days = S.DaysSoFar(c).Count(), total = codes.Sum(m => m.MissionType == "Weekly" ? (days + 6) / 7 : days);
            // Each user's certificates of these missions, the asking user included. An empty
            // challenge gives an average of 0.
            var others = S.UsersOf(c.ChallengeID).Select(x => x.Certs.Count(y => codes.Any(m => m.MissionCode == y.MissionCode))).ToList();
            double avg = others.Count == 0 ? 0 : others.Average();
            // Category 3 fills MissionFeedWelveTra with body-composition entries. Any other
            // category fills MissionFeed.
            return Ok(new
            {
                ChallengeID = Int(c.ChallengeID), CUID = Int(u.CUID), IsMyFeed = true, CertificateType = cat,
                CertificateDashBoard = new
                {
                    TotalCount = (float)total, SuccessCount = (float)mine.Count, SuccessRatio = (float)(total == 0 ? 0 : 100.0 * mine.Count / total), AverageCount = (float)avg,
                    AverageRatio = (float)(total == 0 ? 0 : 100.0 * avg / total), SuccessCountText = mine.Count + "/" + total, AverageText = F(avg),
                },
                CertificateInfo = new { Method = new { Period = "Daily", MaxCount = "1", Time = "00:00~24:00", OpenString = "Certify with a photo", MissionCategoryCode = Math.Max(1, cat) }, Caution = "One photo a day", LinkUrl = r.Base + "/chargedchallenge/GetChargedMissionFeed?CUID=" + u.CUID },
                MissionFeed = cat == 3 ? new List<object>() : mine.Select(x => FeedItem(r, u, x)).ToList(),
                MissionFeedWelveTra = cat != 3 ? new List<object>() : mine.Select(x => WelveTraCert(r, u, x)).ToList(),
                MissionCategoryText = cat == 0 ? "All" : Categories[Math.Min(cat, 4)], MissionCategoryTextTitle = (cat == 0 ? "All" : Categories[Math.Min(cat, 4)]) + " missions",
                CertificateMissionImageURL = Art(r, "certificate_" + cat),
            });
        }

        object WelveTraCert(Req r, CUser u, Cert x)
        {
            // The entry uses the last measurement on or before the certificate day, else the start
            // measurement. Without either, the body values read 0.
            var c = S.Chal(u.ChallengeID); var b = S.BodyOf(u).LastOrDefault(y => y.Time.Date <= x.Date) ?? S.StartBody(u); var s = S.StartBody(u); var m = S.Member(u.UID);
            // The certificate's challenge week: days 0 to 6 after the start are week 1.
            int week = (x.Date - c.S).Days / 7 + 1;
            return new
            {
                WeekNum = week, WelveTraDateTimes = b?.Stamp ?? "", BodyChangeTotalRatio = (float)S.Achieve(u).Total, DiffSMM = (float)((b?.SMM ?? 0) - (s?.SMM ?? 0)), DiffBFM = (float)((b?.BFM ?? 0) - (s?.BFM ?? 0)),
                CertificateMissionCode = 3, CertificateMissionText = "Weekly body composition", CertificateMissionFailReason = "", CertificateMissionFailReasonDetail = "",
                CertificateMissionDateTimeString = x.Time.ToString("yyyy-MM-dd HH:mm"), CertificateMissionStatus = "DONE", CUID = Int(u.CUID), u.NickName, BadgeThumbNail = BadgeUrl(r, u, "RANKING"),
                WT = (float)(b?.WT ?? 0), WTText = F(b?.WT ?? 0), PWT = (float)(b == null ? 0 : b.WT / m.StdWT * 100), SMM = (float)(b?.SMM ?? 0), PSMM = 100f, BFM = (float)(b?.BFM ?? 0), PFATNEW = 100f,
                BMI = (float)(b == null ? 0 : b.WT / m.H2), PBF = (float)(b == null ? 0 : b.BFM / b.WT * 100), PBFText = F(b == null ? 0 : b.BFM / b.WT * 100), ResultText = "Week " + week,
                FeedWidth = 360f, FeedHeight = 360f, FeedWidthLarge = 720f, FeedHeightLarge = 720f, WeekNumText = "Week " + week, BodyChangeTotalRatioText = F(S.Achieve(u).Total) + "%",
                DiffText = "", HasImage = x.Image != "", x.Comment, CertificateMissionThumbNail = Url(r, x.Thumb), CertificateMissionImage = Url(r, x.Image), CertificateMissionPoint = 1f, CertificateMissionPointText = "1",
            };
        }

        Res GetMissionImage(Req r)
        {
            var u = U(r); int idx = Int(r["Feed_idx"]);
            // Only certificates of the user's own challenge can be opened. Feed_idx is matched
            // against the certificate index.
            var owner = S.UsersOf(u.ChallengeID).FirstOrDefault(x => x.Certs.Any(c => c.Idx == idx));
            if (owner == null) return Fail("No certificate " + idx);
            return Ok(FeedItem(r, owner, owner.Certs.First(c => c.Idx == idx)));
        }

        Res GetChargedMissionChanged(Req r)
        {
            // Weeks so far are rounded up, so 10 days give 2 weekly entries.
            var u = U(r); var c = S.Chal(u.ChallengeID); int days = S.DaysSoFar(c).Count(), weeks = (days + 6) / 7;
            // Per category over the whole challenge, a weekly mission counts Weeks and a daily one
            // Days.
            float Tot(int cat) => S.ChargedMissions.Where(m => m.Category == cat).Sum(m => m.MissionType == "Weekly" ? c.Weeks : c.Days);
            float Suc(CUser x, int cat) => x.Certs.Count(y => S.ChargedMissions.Any(m => m.MissionCode == y.MissionCode && m.Category == cat));
            // The total covers categories 1 to 4. Success counts all of the user's certificates.
            float total = Enumerable.Range(1, 4).Sum(Tot), success = u.Certs.Count;
            // The average is taken over every user of the challenge.
            double avg = S.UsersOf(c.ChallengeID).Average(x => x.Certs.Count);
            var weekly = Enumerable.Range(1, weeks).Select(w =>
            {
                DateTime ws = c.S.AddDays(7 * (w - 1)), we = ws.AddDays(6);
                // Each week a weekly mission counts once and a daily one seven times. Successes
                // are certificates dated inside the week.
                float tot = S.ChargedMissions.Sum(m => m.MissionType == "Weekly" ? 1 : 7), suc = u.Certs.Count(x => x.Date >= ws && x.Date <= we);
                double av = S.UsersOf(c.ChallengeID).Average(x => x.Certs.Count(y => y.Date >= ws && y.Date <= we));
                return new { WeekNum = w, StartDateString = Ymd(ws), EndDateString = Ymd(we), TotalCount = tot, SuccessCount = suc, AverageSuccessCount = (float)av, WeekNumText = "Week " + w, SuccessCountText = suc + "/" + tot, AverageSuccessCountText = F(av) };
            });
            return Ok(new
            {
                TotalMissionDashBoard = new
                {
                    MissionTotalDays = c.Days, MissionTotalCount = total, MissionSuccessCount = success, MissionSuccessCountText = success.ToString(), MissionRemainCount = total - success,
                    MealTotalCount = Tot(1), MealSuccessCount = Suc(u, 1), MealSuccessCountText = Suc(u, 1).ToString(), ExerciseTotalCount = Tot(2), ExerciseSuccessCount = Suc(u, 2), ExerciseSuccessCountText = Suc(u, 2).ToString(),
                    WelveTraTotalCount = Tot(3), WelveTraSuccessCount = Suc(u, 3), WelveTraSuccessCountText = Suc(u, 3).ToString(), EyeBodyTotalCount = Tot(4), EyeBodySuccessCount = Suc(u, 4), EyeBodySuccessCountText = Suc(u, 4).ToString(),
                    AvgScuuessCount = (float)avg, MissionComment = success >= avg ? "Above the challenge average" : "Below the challenge average", IsB2BChallenge = c.B2BCode != "",
                    MissionTotalCountText = total.ToString(), MealTotalCountText = Tot(1).ToString(), ExerciseTotalCountText = Tot(2).ToString(), WelveTraTotalCountText = Tot(3).ToString(), EyeBodyTotalCountText = Tot(4).ToString(),
                },
                WeeklyMissionList = weekly,
            });
        }

        // ================= overseas and online challenges =================
        object MainRanking(CUser u)
        {
            // The same ranking and graph as GetAchieveRateRanking, with the default graph code.
            var c = S.Chal(u.ChallengeID); var list = AchieveList(c.ChallengeID);
            return new { Ranking = (list.FindIndex(x => x.u.CUID == u.CUID) + 1).ToString(), ChallengeUserCount = list.Count.ToString(), IsFirstDay = Today <= c.S, GraphData = RankGraph(c.ChallengeID + "_Goal_T_T", list, u.CUID) };
        }

        Res GetOverseasMainData(Req r)
        {
            // A user of another challenge type is answered from the same State. Missing parts,
            // such as banners, come back empty.
            var u = U(r); var c = S.Chal(u.ChallengeID);
            return Ok(new
            {
                ChallengeID = Int(c.ChallengeID), CUID = Int(u.CUID), c.ChallengeName, u.NickName, MainDashBoardImage = Art(r, "dashboard_" + c.ChallengeID), IsRequireAppUpdate = false,
                DashBoard = Dash(r, u), Banner = BannersOf(r, u), WelveTraChangeMainDashBoard = DashV2(u), WelveTraChangeMainRanking = MainRanking(u),
                ChallengeAdditionInfoList = new object[0], HasNewChallengeContent = false, ChallengeContentList = new object[0], APIVersion = "1",
            });
        }

        Res GetOnlineInfo(Req r)
        {
            // a user not yet in the challenge (no CUID): the challenge's parts as for a user with no goal, photo or ranking entry,
            // ChallengeStatus JOIN and the challenge's D-day (its ads'), which the app shows its join layout for while it is above 0
            var u = r.S("CUID") == "" ? new CUser { ChallengeID = Cid(r) } : U(r); var c = S.Chal(u.ChallengeID); var rec = S.RecentBody(u); var a = S.Achieve(u); var d = (dynamic)DashV2(u); var list = AchieveList(c.ChallengeID);
            var photos = Enumerable.Range(1, 8).Select(w => // the app shows eight week slots and reads them by index
            {
                DateTime ws = c.S.AddDays(7 * (w - 1)); u.ContestPhotos.TryGetValue(w.ToString(), out var p);
                // The tuple is default when the week has no photo, so its Img is null. A photo
                // gives "REGIST". Without one, the week is "NOTYET" before its start, "NONE" after
                // its end and "OPEN" during it.
                return new { Week = w.ToString(), StartDate = Ymd(ws), EndDate = Ymd(ws.AddDays(6)), ImageStatus = p.Img != null ? "REGIST" : ws > Today ? "NOTYET" : ws.AddDays(6) < Today ? "NONE" : "OPEN", ImageURL = Url(r, p.Img), IsImageOpen = ws <= Today && Today <= ws.AddDays(6) };
            });
            // For a joined user, DDAY counts days until the start and turns negative once it has
            // begun. ChallengeStatus follows today's place in the period.
            return Ok(new
            {
                ChallengeStartDate = Ymd(c.S), ChallengeEndDate = Ymd(c.E), DDAY = u.CUID == null ? DDay(c) : (c.S - Today).Days.ToString(), HasWelvetraGoal = S.HasGoal(u), ChallengeStatus = u.CUID == null ? "JOIN" : Today < c.S ? "READY" : Today > c.E ? "END" : "START",
                AdvertisingList = S.Ads.Where(x => x.ChallengeID == c.ChallengeID).Select((x, i) => new
                {
                    x.AdvertisingID, Sort = (i + 1).ToString(), DDay = DDay(c), ImageURL = Art(r, "ad_" + x.AdvertisingID), WebURL = r.Base + "/OnlineWelveTraChallenge/AdView?AdvertisingID=" + x.AdvertisingID,
                    ViewCode = 2, WebViewTitle = x.Title, WebViewUrl = r.Base + "/OnlineWelveTraChallenge/AdView?AdvertisingID=" + x.AdvertisingID, OutLinkURL = "", RendingCode = "", RendingData = "",
                }),
                BodyContestInfo = new { u.CandidateStatus, BodyImageList = photos },
                WelveTraChangeData = new
                {
                    d.TotalGrade, d.TotalChangeRatio, d.TotalColor, d.TotalChangeRatioText, Datetimes = rec?.Stamp ?? "", WT = F(rec?.WT ?? 0), PBF = F(rec == null ? 0 : rec.BFM / rec.WT * 100),
                    PBF_Goal = u.G("PBF_Goal") ?? "", d.DiffBFM, d.DiffBFMText, d.DiffBFMMent, d.DiffBFM_RecentText, d.DiffBFM_Recent, d.BFM_ChangeRatio, BFM = F(rec?.BFM ?? 0), BFM_Goal = u.G("BFM_Goal") ?? "",
                    d.BFM_ChangeRatioText, d.DiffSMM, d.DiffSMM_Recent, d.DiffSMM_RecentText, d.DiffSMMMent, d.DiffSMMText, d.SMM_ChangeRatio, d.SMM_ChangeRatioText, SMM = F(rec?.SMM ?? 0),
                    SMM_Goal = u.G("SMM_Goal") ?? "", d.ElapsedDay, Speed = F((double)d.Speed), GoalCode = u.G("GoalCode") ?? "", IsEnd = c.E < Today,
                },
                RankingInfo = new
                {
                    RankingData = new { AchieveRate = F(a.Total), AchieveRateAVG = F(list.Average(x => x.v)), Ranking = (list.FindIndex(x => x.u.CUID == u.CUID) + 1).ToString(), ChallengeUserCount = list.Count.ToString(), IsFirstDay = Today <= c.S },
                    GraphData = RankGraph(c.ChallengeID + "_Goal_T_T", list, u.CUID),
                },
                IsVotePopup = c.E < Today && Today <= c.E.AddDays(7), // the vote runs in the week after the contest
            });
        }

        Res SetBodyContestPhoto(Req r)
        {
            // the app sends the challenge user's CUID under the key UID here
            var u = S.User(r.S("CUID", "UID")); if (u == null) return Fail("unknown CUID " + r["UID"]);
            var c = S.Chal(u.ChallengeID); int week = Int(r["Week"]);
            // Upload fails for a user whose candidate status is "NONE", for a week below 1, for a
            // week not yet begun, or after the challenge end. For example, week 3 opens 14 days
            // after the start.
            if (u.CandidateStatus == "NONE" || week < 1 || c.S.AddDays(7 * (week - 1)) > Today || Today > c.E) return Fail("NOREGIST");
            string img = r.S("ImgUrl"); if (img == "") return Fail("ImgUrl is missing");
            // A week holds one photo, replaced on upload, and the thumbnail falls back to the
            // image.
            u.ContestPhotos[week.ToString()] = (img, r.S("ThumbUrl") == "" ? img : r.S("ThumbUrl"));
            return Ok();
        }

        // ================= diet guide =================
        Dictionary<string, object> GuideGoal(Member m, string code, int week, double value)
        {
            // The goal is based on the person's latest measurement. Without one, the result is
            // null.
            var b = m.Body.OrderBy(x => x.Time).LastOrDefault();
            if (b == null) return null;
            // An empty code means "BFM".
            code = code == "" ? "BFM" : code;
            // The caps grow with the weeks: 4 weeks give at most +1.0 kg muscle and 4.0 kg fat
            // loss.
            double smmMax = 0.25 * week, bfmMax = 1.0 * week, v = value;
            bool changed = false;
            // Any code containing "SMM" caps a muscle gain, and IsChangedGoal reports it.
            if (code.Contains("SMM") && v > smmMax) { v = smmMax; changed = true; }
            // Only the exact code "BFM" caps fat loss, and a fat gain is not capped.
            if (code == "BFM" && -v > bfmMax) { v = -bfmMax; changed = true; }
            // With WT 70, SMM 30, BFM 20, code "BFM" and value −2, the goal BFM is 18 and WT 68.
            // PBF goes from 28.571 to 26.471, so DiffPBF rounds to −2.1.
            double gs = b.SMM + (code.Contains("SMM") ? v : 0), gb = b.BFM + (code == "BFM" ? v : 0), gw = b.WT + (gs - b.SMM) + (gb - b.BFM), gp = gb / gw * 100, rp = b.BFM / b.WT * 100;
            var d = new Dictionary<string, object>
            {
                ["IsChangedGoal"] = changed, ["SMM_MAX"] = smmMax, ["BFM_MAX"] = bfmMax, ["UID"] = m.UID, ["Datetimes"] = b.Stamp, ["Gender"] = m.Gender, ["GoalCode"] = code, ["Week"] = week.ToString(),
                ["GoalValue"] = Math.Round(v, 1), ["RecentWT"] = b.WT, ["RecentSMM"] = b.SMM, ["RecentBFM"] = b.BFM, ["RecentPBF"] = Math.Round(rp, 1), ["GoalWT"] = Math.Round(gw, 1), ["GoalSMM"] = Math.Round(gs, 1),
                ["GoalBFM"] = Math.Round(gb, 1), ["GoalPBF"] = Math.Round(gp, 1), ["DiffWT"] = Math.Round(gw - b.WT, 1), ["DiffSMM"] = Math.Round(gs - b.SMM, 1), ["DiffBFM"] = Math.Round(gb - b.BFM, 1),
                ["DiffPBF"] = Math.Round(gp - rp, 1), ["DiffFFM"] = Math.Round(gs - b.SMM, 1), ["LogCode"] = m.UID,
            };
            // Recent, goal, diff and *_MAX values each get a "Text" twin, and diffs are signed.
            // ToList copies the keys first because the loop adds entries to the same dictionary.
            foreach (var k in d.Keys.Where(k => k.StartsWith("Recent") || k.StartsWith("Goal") && k != "GoalCode" && k != "GoalValue" || k.StartsWith("Diff") || k.EndsWith("_MAX")).ToList())
                d[k + "Text"] = k.StartsWith("Diff") ? Signed(Convert.ToDouble(d[k])) : F(Convert.ToDouble(d[k]));
            return d;
        }

        Res GetGuideSurvey(Req r)
        {
            var m = S.Member(r.S("UID", "LogCode")); if (m == null) return Fail("unknown UID " + r["UID"]);
            object goal = m.GuideData;
            // Without a stored guide goal, a default of 2 kg fat loss in 4 weeks is computed when
            // the person has a measurement. Otherwise GoalData is null.
            if (goal == null && m.Body.Count > 0) goal = GuideGoal(m, "BFM", 4, -2);
            return Ok(new { SurveyHistory = m.Survey, GoalData = goal });
        }

        Res SetGuideSurvey(Req r)
        {
            var data = r.Node("Data") as JsonObject;
            // The UID inside Data wins over the form field.
            var uid = data?["UID"]?.ToString() ?? r["UID"]; var m = S.Member(uid);
            if (m == null) return Fail("unknown UID " + uid);
            // A top-level SurveyHistory wins over one nested in Data.
            if (r.Node("SurveyHistory") is JsonArray sh) m.Survey = Survey(sh);
            else if (data?["SurveyHistory"] is JsonArray sh2) m.Survey = Survey(sh2);
            if (data != null)
            {
                string G(string k) => data[k]?.ToString() ?? "";
                // An SMM code asks for the goal minus the recent SMM. Otherwise DiffBFM is used,
                // or the goal minus the recent BFM when DiffBFM is missing. Missing numbers count
                // as 0.
                m.GuideData = GuideGoal(m, G("GoalCode"), Math.Max(1, Int(G("Week"))), G("GoalCode").Contains("SMM") ? Num(G("GoalSMM"), 0) - Num(G("RecentSMM"), 0) : Num(G("DiffBFM"), Num(G("GoalBFM"), 0) - Num(G("RecentBFM"), 0)));
            }
            return Ok();
        }

        Res GetGuideGoal(Req r)
        {
            var m = S.Member(r.S("UID", "LogCode")); if (m == null) return Fail("unknown UID " + r["UID"]);
            // Unlike GetGuideSurvey, nothing stored is used here: the goal is computed from the
            // request alone.
            var d = GuideGoal(m, r.S("GoalCode"), Math.Max(1, Int(r["Week"])), Num(r["GoalValue"], 0));
            return d == null ? Fail("EmptyData") : Ok(d);
        }
    }
}
