/*
 * Describes an achievement with name, icon, link and achieved flag, and derives a dark-theme icon
 * name from Icon.
 */
namespace ConferenceVision.Models
{
    public class Achievement
    {
        public string Name { get; set; }
        public string DarkIcon
        {
            get
            {
                // With a dark image, Icon gets a "Dark" suffix, e.g. "badge" becomes "badgeDark";
                // otherwise it is returned unchanged.
                if (HasDarkImage == false)
                {
                    return Icon;
                }
                return $"{Icon}Dark";
            }
        }
        public string Icon { get; set; }
        // 해당 업적 달성 유무
        public bool IsAchieved { get; set; } = false;
        public string Url { get; set; }
        public bool HasDarkImage { get; set; } = false;
    }
}
