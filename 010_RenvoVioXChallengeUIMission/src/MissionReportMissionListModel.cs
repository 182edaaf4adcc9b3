/*
 * Holds one mission row of a mission report as plain settable properties. Counts, rate, schedule
 * and status are all kept as strings, and nothing here parses or validates them.
 */
namespace RenvoVio.X.Challenge.UI.Mission
{
	public class MissionReportMissionListModel
	{
		public string ChallengeID { get; set; }
		public string MissionLibraryID { get; set; }
		public string MissionName { get; set; }
		public string MissionCategory { get; set; }
		public string MissionWeek { get; set; } 
		public string MissionTime { get; set; } 
		public string MissionTotalCount { get; set; }
		public string MissionCompleteCount { get; set; }
		public string MissionRate { get; set; }
		public string MissionContinueCount { get; set; }
		public string MissionStatus { get; set; }
		public bool IsExistNext { get; set; }
		public bool IsEssential { get; set; }
		/// <summary>
		/// The default week and time sit beside MissionWeek and MissionTime, and this class does
		/// not link the two pairs.
		/// </summary>
		public string DefaultMissionWeek { get; set; }
		public string DefaultMissionTime { get; set; }
	}
}
