/*
 * A value type holding a title, text and link; assigning it copies all three.
 */
namespace RenvoVio.X.Challenge.UI.Base
{
    public struct GuideCard
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string WebLink { get; set; }
    }
}
