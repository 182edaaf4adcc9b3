/*
 * Describes a mission report as plain data. MissionReportModel carries challenge dates, string
 * counts and rates, and a list of MissionDayListModel entries, each of which pairs a date string
 * with a day type string.
 */
using System.Collections.Generic;

namespace RenvoVio.X.Challenge.UI.Mission
{
	public class MissionReportModel
	{
		public string CUID { get; set; }
		public string ChallengeID { get; set; }
		public string ChallengeStartDate { get; set; }
		public string ChallengeEndDate { get; set; }
		public string MissionLibraryID { get; set; }
		public string Month { get; set; }
		public string ReportDate { get; set; }
		public string MissionTotalCount { get; set; }
		public string MissionCompleteCount { get; set; }
		public string MissionRate { get; set; }
		public string CompleteDayCount { get; set; }
		public string FailDayCount { get; set; }
		public string LogCode { get; set; }
		/// <summary>
		/// This list is not initialized here, so it stays null until it is assigned.
		/// </summary>
		public List<MissionDayListModel> MissionDayList { get; set; }
	}

	public class MissionDayListModel
	{
		public string MissionDate { get; set; }
		public string DayType { get; set; }
	}
}
