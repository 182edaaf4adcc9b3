namespace RenvoVio.X.Challenge.UI.Mission
{
    // Codes of the Mission part that the premium dashboard names and 010 does not declare.

    /// <summary>
    /// nType of MissionCertificateRulePage (1 = the mission certificate rule).
    /// </summary>
    public enum CertificateMissionDetailRuleType
    {
        Mission = 1,
    }

    /// <summary>
    /// Certification states of a mission card, as the CertificateMission*Converter family reads
    /// them (1 pending, 2 waiting, 3 completed).
    /// </summary>
    public enum CertificationMissionDescType
    {
        MISSION_STATUS_TRUE = 3,
    }
}
