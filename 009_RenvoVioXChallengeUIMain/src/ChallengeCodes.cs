namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// First tab of the page opened from a dashboard's main board (ChallengeWelveTraPage and
    /// MyMissionPage open tab 0 for a value of 0).
    /// </summary>
    public enum PageType
    {
        WelveTra_Goal_Result_Main = 0,
        Mission_Change_Main = 0,
    }

    /// <summary>
    /// ContentColorGubun of a mission card, read by CertificateMissionContentTitleColorTypeConverter
    /// (1 light grey, 2 grey, other dark).
    /// </summary>
    public enum ContentColorCode
    {
        Normal = 0,
        Completed = 1,
        Past = 2,
    }

    /// <summary>
    /// Calendar day states: DayColorType as CalendarDayColorType (1 other, 2 selected, 3 today) and
    /// DaySelectedColorType as CalenderDayBackgroundColorConverter reads it (1 today, 0 default,
    /// other white).
    /// </summary>
    public enum CalendarColorType
    {
        Default = 0,
        Normal = 1,
        Today = 1,
        Selected = 2,
        SelectedToday = 3,
        DefaultNoSelect = 4,
    }

    /// <summary>
    /// CertificateMissionCode values of a certified mission (3 complete, 33 confirm-complete).
    /// </summary>
    public enum ChargedCertificateMissionCode
    {
        Guide = 3,
        Custom_Guide = 33,
    }

    /// <summary>
    /// CertificateMissionCode of a mission photo that can be taken again on the same day.
    /// </summary>
    public enum ChargedMissionImageType
    {
        Daily = 3,
    }

    /// <summary>
    /// CertificateMissionCode of a WelveTra measurement card (3 complete, 4 failed).
    /// </summary>
    public enum MissionCardType
    {
        ImageWelvetra = 3,
        ImageWelvetraFail = 4,
    }
}
