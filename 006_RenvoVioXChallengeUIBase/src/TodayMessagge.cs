/*
 * Holds one text value, with no logic or change notification.
 */
namespace RenvoVio.X.Challenge.UI.Base
{
    public class TodayMessagge
    {
        public string Content { get; set; }
    }
}
