namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 랭킹화면에서 사용되는 필터링 카테고리
    /// </summary>
    public enum RankingFilterCategory
    {
        /// <summary>
        /// Ranking can be filtered by gender or by age.
        /// </summary>
        CategoryGENDER,
        CategoryAGE,
    }
}
