// Stand-in for the challenge backend's data store: the in-memory state of the ChallengeServer
// (challenges, challenge users, missions, badges, jobs, body-composition records), seeded from
// seed.json, and the figures computed from it (rates, rankings, goal ratios).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ChallengeServer
{
    public class Job { public string JobCode, B2BCode = "", JobNameKor, JobNameEng, JobNameChn, JobNameJpn; }
    public class Badge { public string BadgeID, BadgeType, Code, BadgeNameEng, BadgeNameKor, GainMethod; }
    public class Lib { public string MissionLibraryID, ChallengeID = "", MissionCategory, MissionName, MissionDescription, RecommendationReason, DefaultMissionWeek, DefaultMissionTime; public bool IsRecommendation, IsEssential; }
    public class ChargedMission { public string MissionCode, MissionType, MissionName; public int Category; }
    public class BannerSeed { public int BannerIDX; public string ChallengeID, Text; public bool IsViewClose; }
    public class Ad { public string AdvertisingID, ChallengeID, Title; public int Count; }

    public class Chal
    {
        public string ChallengeID, ChallengeName, B2BCode = "";
        public int Type, ApplyStart, ApplyEnd, Start, End;
        public bool IsCharged, IsDoApplySurvey;
        [JsonIgnore] public DateTime AS, AE, S, E;
        public int Weeks => (int)Math.Ceiling(((E - S).TotalDays + 1) / 7);
        public int Days => (int)(E - S).TotalDays + 1;
    }

    public class Body
    {
        public int Day; public double WT, SMM, BFM;
        [JsonIgnore] public DateTime Time;
        public string Stamp => Time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

    public class Member
    {
        public string UID, Gender = "M"; public int Age = 30; public double Height = 170;
        public List<Body> Body = new();
        public List<Dictionary<string, string>> Survey = new();
        public Dictionary<string, object> GuideData;
        public double H2 => Height * Height / 10000;
        public double StdWT => (Gender == "F" ? 21 : 22) * H2;
        // Body values with the derived columns the app reads (percent of standard etc.).
        public Dictionary<string, object> Row(Body b, string dataType, string cuid, string cid, string nick) => new()
        {
            ["ChallengeID"] = cid, ["CUID"] = cuid, ["Datetimes"] = b.Stamp, ["WT"] = F(b.WT), ["FFM"] = F(b.WT - b.BFM), ["SMM"] = F(b.SMM),
            ["BFM"] = F(b.BFM), ["BMI"] = F(b.WT / H2), ["PBF"] = F(b.BFM / b.WT * 100), ["WED"] = "0.380", ["PWT"] = F(b.WT / StdWT * 100),
            ["PSMM"] = F(b.SMM / (StdWT * (Gender == "F" ? 0.36 : 0.45)) * 100), ["PFATNEW"] = F(b.BFM / (StdWT * (Gender == "F" ? 0.23 : 0.15)) * 100),
            ["CustomerName"] = nick, ["DataType"] = dataType,
        };
        public static string F(double v) => v.ToString("0.0", CultureInfo.InvariantCulture);
    }

    public class UMission { public string MissionLibraryID, MissionWeek = "", MissionTime = ""; public int? Stop; [JsonIgnore] public DateTime? StopDate; [JsonIgnore] public DateTime Added = DateTime.MinValue; }
    public class Diary { public string MissionLibraryID, Contents = "", Image1 = "", Image1T = "", Image2 = "", Image2T = ""; public int Day; [JsonIgnore] public DateTime Date; }
    public class Gain { public string BadgeID; public int Day; public bool Notified; [JsonIgnore] public DateTime Date; }
    public class Cert { public int Idx; public string MissionCode, Image = "", Thumb = "", Comment = "", Question = "", CheckBoxIDs = ""; public DateTime Date, Time; }

    public class CUser
    {
        public string CUID, UID, ChallengeID, NickName, JobCode = "", Promise = "", B2BCode = "", Photo = "", PhotoDate = "", CandidateStatus = "NONE";
        public bool IsShareWelveTraMap = true; public int ViewCount;
        public Dictionary<string, string> Goal;
        public List<UMission> Missions = new();
        public List<string> Done = new(), ChargedCerts = new();
        public List<Diary> Diaries = new();
        public List<Gain> Badges = new();
        [JsonIgnore] public HashSet<string> DoneSet = new();
        [JsonIgnore] public List<Cert> Certs = new();
        [JsonIgnore] public Dictionary<string, (string Img, string Thumb)> ContestPhotos = new();
        public string G(string k) => Goal != null && Goal.TryGetValue(k, out var v) ? v : null;
    }

    public class State
    {
        public List<Job> Jobs = new(); public List<Badge> Badges = new(); public List<Chal> Challenges = new();
        public List<Lib> Missions = new(); public List<ChargedMission> ChargedMissions = new();
        public List<BannerSeed> Banners = new(); public List<Ad> Ads = new();
        public List<Member> Members = new(); public List<CUser> ChallengeUsers = new();
        [JsonIgnore] public HashSet<string> ClosedBanners = new();
        [JsonIgnore] public int NextCert = 1;
        [JsonIgnore] public Dictionary<string, string> EnteredB2BCode = new(); // UID -> company code entered in the app
        public static DateTime Today => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
        public static CultureInfo CI = CultureInfo.InvariantCulture;

        public static State Load(string path)
        {
            var s = JsonSerializer.Deserialize<State>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
            DateTime d0 = Today; DateTime D(int o) => d0.AddDays(o);
            foreach (var c in s.Challenges) { c.AS = D(c.ApplyStart); c.AE = D(c.ApplyEnd); c.S = D(c.Start); c.E = D(c.End); }
            foreach (var m in s.Members) foreach (var b in m.Body) b.Time = D(b.Day).AddHours(8).AddMinutes(30);
            foreach (var u in s.ChallengeUsers)
            {
                foreach (var m in u.Missions) { m.StopDate = m.Stop.HasValue ? D(m.Stop.Value) : null; m.Added = s.Chal(u.ChallengeID).S; }
                foreach (var x in u.Done) { var p = x.Split(':'); u.DoneSet.Add(p[0] + "|" + Ymd(D(int.Parse(p[1])))); }
                foreach (var x in u.ChargedCerts) { var p = x.Split(':'); u.Certs.Add(new Cert { Idx = s.NextCert++, MissionCode = p[0], Date = D(int.Parse(p[1])), Time = D(int.Parse(p[1])).AddHours(9), Comment = "Done!", Image = "/art/cert_" + p[0] + ".png", Thumb = "/art/cert_" + p[0] + "_thumb.png" }); }
                foreach (var x in u.Diaries) x.Date = D(x.Day);
                foreach (var x in u.Badges) x.Date = D(x.Day);
            }
            return s;
        }

        public static string Ymd(DateTime d) => d.ToString("yyyy-MM-dd", CI);
        public Chal Chal(string id) => Challenges.FirstOrDefault(c => c.ChallengeID == id);
        public CUser User(string cuid) => ChallengeUsers.FirstOrDefault(u => u.CUID == cuid);
        public Member Member(string uid) => Members.FirstOrDefault(m => m.UID == uid);
        public Lib Lib(string id) => Missions.FirstOrDefault(m => m.MissionLibraryID == id);
        public IEnumerable<CUser> UsersOf(string cid) => ChallengeUsers.Where(u => u.ChallengeID == cid);

        // ---- body composition ----
        public List<Body> BodyOf(CUser u) => Member(u.UID)?.Body.OrderBy(b => b.Time).ToList() ?? new List<Body>();
        /// <summary>Start record: the last one on or before the challenge start, else the first after it.</summary>
        public Body StartBody(CUser u)
        {
            var c = Chal(u.ChallengeID); var b = BodyOf(u);
            return b.LastOrDefault(x => x.Time.Date <= c.S) ?? b.FirstOrDefault(x => x.Time.Date <= c.E);
        }
        public Body RecentBody(CUser u)
        {
            var c = Chal(u.ChallengeID); var last = c.E < Today ? c.E : Today;
            return BodyOf(u).LastOrDefault(x => x.Time.Date <= last);
        }
        public static double Num(string s, double def = double.NaN) => double.TryParse(s, NumberStyles.Float, CI, out var v) ? v : def;
        public bool HasGoal(CUser u) => !string.IsNullOrEmpty(u.G("GoalCode"));

        /// <summary>Goal achievement in percent per component; NaN where the goal does not use it.</summary>
        public (double Total, double Smm, double Bfm) Achieve(CUser u)
        {
            var s = StartBody(u); var r = RecentBody(u);
            if (s == null || r == null || !HasGoal(u)) return (0, double.NaN, double.NaN);
            string code = u.G("GoalCode") ?? "";
            double Ratio(double start, double now, double goal) => Math.Abs(goal - start) < 0.01 ? 100 : Math.Round(Math.Clamp((now - start) / (goal - start) * 100, -100, 200), 1);
            double smm = code.Contains("SMM") && !double.IsNaN(Num(u.G("SMM_Goal"))) ? Ratio(s.SMM, r.SMM, Num(u.G("SMM_Goal"))) : double.NaN;
            double bfm = code.Contains("BFM") && !double.IsNaN(Num(u.G("BFM_Goal"))) ? Ratio(s.BFM, r.BFM, Num(u.G("BFM_Goal"))) : double.NaN;
            var parts = new[] { smm, bfm }.Where(x => !double.IsNaN(x)).ToList();
            return (parts.Count == 0 ? 0 : Math.Round(parts.Average(), 1), smm, bfm);
        }
        public static string Grade(double r) => r >= 100 ? "A" : r >= 70 ? "B" : r >= 40 ? "C" : r >= 10 ? "D" : "E";
        public static int Color(double r) => r >= 100 ? 1 : r >= 70 ? 2 : r >= 40 ? 3 : r >= 10 ? 4 : 5;

        // ---- missions ----
        public static string WeekCode(DateTime d) => d.DayOfWeek.ToString().Substring(0, 2).ToUpperInvariant();
        public bool Scheduled(CUser u, UMission m, DateTime d)
        {
            var c = Chal(u.ChallengeID);
            return d >= c.S && d <= c.E && d >= m.Added.Date && (m.StopDate == null || d < m.StopDate) && m.MissionWeek.Contains(WeekCode(d));
        }
        public bool IsDone(CUser u, string mlid, DateTime d) => u.DoneSet.Contains(mlid + "|" + Ymd(d));
        public IEnumerable<DateTime> DaysSoFar(Chal c) { for (var d = c.S; d <= c.E && d <= Today; d = d.AddDays(1)) yield return d; }

        public (int Total, int Done, int Rate, int Continue) MissionStats(CUser u, UMission m)
        {
            var c = Chal(u.ChallengeID); var days = DaysSoFar(c).Where(d => Scheduled(u, m, d)).ToList();
            int done = days.Count(d => IsDone(u, m.MissionLibraryID, d)), cont = 0;
            for (int i = days.Count - 1; i >= 0; i--)
            {
                if (IsDone(u, m.MissionLibraryID, days[i])) cont++;
                else if (days[i] == Today) continue; else break;
            }
            return (days.Count, done, days.Count == 0 ? 0 : (int)Math.Round(100.0 * done / days.Count), cont);
        }
        public (int Total, int Done) AllMissionStats(CUser u)
        {
            int t = 0, d = 0;
            foreach (var m in u.Missions) { var s = MissionStats(u, m); t += s.Total; d += s.Done; }
            return (t, d);
        }
        public string MissionStatus(CUser u, UMission m) => Chal(u.ChallengeID).E < Today ? "END" : m.StopDate != null ? "STOP" : "ING";

        /// <summary>Awards a badge once; returns true when it was new.</summary>
        public bool Award(CUser u, string badgeId)
        {
            if (u.Badges.Any(b => b.BadgeID == badgeId) || !Badges.Any(b => b.BadgeID == badgeId)) return false;
            u.Badges.Add(new Gain { BadgeID = badgeId, Date = Today }); return true;
        }
    }
}
