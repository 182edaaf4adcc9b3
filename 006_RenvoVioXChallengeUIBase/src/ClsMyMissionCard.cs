using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Class cls my mission card.
    /// </summary>
    public class ClsMyMissionCard : ClsMissionCard, INotifyPropertyChanged
    {
        /// <summary>
        /// The mission card.
        /// </summary>
        ClsMissionCard missionCard;

		/// <summary>
		/// Gets or sets the index of my mission card.
		/// </summary>
		/// <value>The index of my mission card.</value>
		public int MyMissionCardIndex { get; set; }

        /// <summary>
        /// Gets or sets the my mission card weeks.
        /// </summary>
        /// <value>The my mission card weeks.</value>
        public string MyMissionCardWeeks { get; set; }

        /// <summary>
        /// Gets or sets the my mission card times.
        /// </summary>
        /// <value>The my mission card times.</value>
        public string MyMissionCardTimes { get; set; }

        /// <summary>
        /// Gets or sets the mission card.
        /// </summary>
        /// <value>The mission card.</value>
        public ClsMissionCard MissionCard
        {
            // Setting a card copies every card and message field onto this instance. Setting null
            // leaves them unchanged.
            get { return missionCard; }
            set
            {
                missionCard = value;

                if (missionCard != null)
                {
                    MissionCardIndex = missionCard.MissionCardIndex;
                    MissionCardType = missionCard.MissionCardType;
                    MissionCardTitle = missionCard.MissionCardTitle;
                    IsRecommended = missionCard.IsRecommended;
                    RecommendReason = missionCard.RecommendReason;
                    Explain = missionCard.Explain;
                    IsOpenExplain = missionCard.IsOpenExplain;
                    Participant_Count = missionCard.Participant_Count;
                    BFM_Increment = missionCard.BFM_Increment;
                    Index = missionCard.Index;
                    // This assignment repeats the profile copy, and the following lines then
                    // overwrite it with the card's own values.
                    ChallengeProfile = missionCard.ChallengeProfile;
                    Type = missionCard.Type;
                    Title = missionCard.Title;
                    Message = missionCard.Message;
                    MEssageDateTime = missionCard.MEssageDateTime;
                    ProfileImage = missionCard.ProfileImage;
                    NickName = missionCard.NickName;
                    Gender = missionCard.Gender;
                    RankingCode1 = missionCard.RankingCode1;
                    RankingCode2 = missionCard.RankingCode2;
                    RankingCode3 = missionCard.RankingCode3;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMyMissionCard"/> class.
        /// </summary>
        public ClsMyMissionCard()
        {
        }
    }
}
