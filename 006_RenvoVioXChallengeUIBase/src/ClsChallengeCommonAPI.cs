/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsChallengeCommonAPI
    {
        public ClsChallengeCommonAPI()
        {
        }
    }
}
