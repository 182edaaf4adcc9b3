using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Class cls mission card.
    /// </summary>
    public class ClsMissionCard : ClsMissionMessage, INotifyPropertyChanged
    {
        /// <summary>
        /// The mission message.
        /// </summary>
        ClsMissionMessage missionMessage;



		/// <summary>
		/// Gets or sets the index of the mission card.
		/// </summary>
		/// <value>The index of the mission card.</value>
		public int MissionCardIndex { get; set; }

        /// <summary>
        /// Gets or sets the type of the mission card.
        /// </summary>
        /// <value>The type of the mission card.</value>
        public string MissionCardType { get; set; }

        /// <summary>
        /// Gets or sets the mission card title.
        /// </summary>
        /// <value>The mission card title.</value>
        public string MissionCardTitle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is recommended.
		/// </summary>
		/// <value><c>true</c> if this instance is recommended; otherwise, <c>false</c>.</value>
		public bool IsRecommended { get; set; }

        /// <summary>
        /// Gets or sets the recommend reason.
        /// </summary>
        /// <value>The recommend reason.</value>
        public string RecommendReason { get; set; }

        /// <summary>
        /// Gets or sets the explain.
        /// </summary>
        /// <value>The explain.</value>
        public string Explain { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is open explain.
        /// </summary>
        /// <value><c>true</c> if this instance is open explain; otherwise, <c>false</c>.</value>
        public bool IsOpenExplain { get; set; }

        /// <summary>
        /// Gets or sets the participant count.
        /// </summary>
        /// <value>The participant count.</value>
        public string Participant_Count { get; set; }

        /// <summary>
        /// Gets or sets the BF m_ increment.
        /// </summary>
        /// <value>The BF m_ increment.</value>
        public string BFM_Increment { get; set; }

       

        /// <summary>
        /// Gets or sets the mission message.
        /// </summary>
        /// <value>The mission message.</value>
        public ClsMissionMessage MissionMessage
        {
            // Setting a message copies its fields onto this card. Setting null leaves the
            // previously copied values in place.
            get { return missionMessage; }
            set
            {
                missionMessage = value;

                if (missionMessage != null)
                {
                    Index = missionMessage.Index;
                    // Assigning ChallengeProfile copies the profile fields first. The lines below
                    // then overwrite them with the message's own copies, so the message's values
                    // win.
                    ChallengeProfile = missionMessage.ChallengeProfile;
                    Type = missionMessage.Type;
                    Title = missionMessage.Title;
                    Message = missionMessage.Message;
                    MEssageDateTime = missionMessage.MEssageDateTime;
                    ProfileImage = missionMessage.ProfileImage;
                    NickName = missionMessage.NickName;
                    Gender = missionMessage.Gender;
                    RankingCode1 = missionMessage.RankingCode1;
                    RankingCode2 = missionMessage.RankingCode2;
                    RankingCode3 = missionMessage.RankingCode3;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMissionCard"/> class.
        /// </summary>
        public ClsMissionCard()
        {
        }
    }
}
