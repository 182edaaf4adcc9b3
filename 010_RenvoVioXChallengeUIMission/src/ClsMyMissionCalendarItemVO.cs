/*
 * Value object for a calendar cell holding an integer Type and two strings. The default
 * constructor sets 0 and empty strings, so no field starts null.
 */
using System;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class ClsMyMissionCalendarItemVO
    {
        public int Type { get; set; }
        public string DateTitle { get; set; }
        public string Datetime { get; set; }

        public ClsMyMissionCalendarItemVO()
        {
            Type = 0;
            DateTitle = "";
            Datetime = "";
        }

        public ClsMyMissionCalendarItemVO(int type, string dateTitle, string dateTime)
        {
            Type = type;
            DateTitle = dateTitle;
            Datetime = dateTime;
        }



    }
}
