/*
 * Checks CheckAllowNickName at the rule's edges: lengths 1, 2 and 11, a space and a punctuation
 * mark. The view model gets null because only the check is called.
 */
using RenvoVio.X.Challenge.UI.Info;
using Xunit;

namespace RenvoVio.X.Tests.Part008
{
    public class ProfileRuleTests
    {
        // A nickname is 2-10 letters, digits, Korean, dots or underscores.
        [Theory]
        [InlineData("ab", true)]
        [InlineData("김철수_run.7", true)]
        [InlineData("a", false)]
        [InlineData("abcdefghijk", false)]
        [InlineData("ab cd", false)]
        [InlineData("ab!", false)]
        public void Nickname_rule_allows_length_2_to_10_of_the_allowed_characters(string name, bool allowed)
            => Assert.Equal(allowed, new EditProfilePageViewModel(null).CheckAllowNickName(name));
    }
}
