/*
 * Lists the application and payment states of a challenge, each labelled for display in Korean
 * through a Description attribute.
 */
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    public enum PayResultType
    {
        /// <summary>
        /// TIMEOUT is pinned to 0, so it is the default value, and the later members count up from
        /// it to NONE at 7.
        /// </summary>
        [Description("신청기간 종료")]
        TIMEOUT = 0,
        [Description("무료 신청 가능")]
        APPLY,
        [Description("유료 신청 가능")]
        PAYMENTCOMPLETE,
        [Description("유료 결제 요청")]
        PAYMENTREQUEST,
        [Description("신청완료")]
        APPLYCOMPLETE,
        [Description("일반 챌린지")]
        CHALLENGEUSER,
        [Description("유료챌린지")]
        CHARGEDCHALLENGEUSER,
        [Description("NONE")]
        NONE,
    }
}
