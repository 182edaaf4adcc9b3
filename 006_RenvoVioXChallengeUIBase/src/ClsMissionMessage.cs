using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Class cls mission message.
    /// </summary>
    public class ClsMissionMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// The challenge profile.
        /// </summary>
        private ClsChallengeProfile challengeProfile;

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public string Index { get; set; }

        /// <summary>
        /// Gets or sets the challenge profile.
        /// </summary>
        /// <value>The challenge profile.</value>
        public ClsChallengeProfile ChallengeProfile
        {
            // The constructor with parameters copies profile fields but does not store the
            // profile, so this getter stays null until it is set.
            get { return challengeProfile; }
            set
            {
                challengeProfile = value;

                // Setting a non-null profile copies its display fields. Setting null keeps the
                // earlier values.
                if (challengeProfile != null)
                {
                    ProfileImage = challengeProfile.ProfileImage as ImageSource;
                    NickName = challengeProfile.NickName;
                    Gender = challengeProfile.Gender;
                    RankingCode1 = challengeProfile.RankingCode1;
                    RankingCode2 = challengeProfile.RankingCode2;
                    RankingCode3 = challengeProfile.RankingCode3;
                }
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the m essage date time.
        /// </summary>
        /// <value>The m essage date time.</value>
        public string MEssageDateTime { get; set; }

        /// <summary>
        /// Gets or sets the profile image.
        /// </summary>
        /// <value>The profile image.</value>
        public ImageSource ProfileImage { get; set; }

        /// <summary>
        /// Gets or sets the name of the nick.
        /// </summary>
        /// <value>The name of the nick.</value>
        public string NickName { get; set; }

		/// <summary>
		/// Gets or sets the gender.
		/// </summary>
		/// <value>The gender.</value>
		public string Gender { get; set; }

        /// <summary>
        /// Gets or sets the ranking code1.
        /// </summary>
        /// <value>The ranking code1.</value>
        public ImageSource RankingCode1 { get; set; }

        /// <summary>
        /// Gets or sets the ranking code2.
        /// </summary>
        /// <value>The ranking code2.</value>
        public ImageSource RankingCode2 { get; set; }

        /// <summary>
        /// Gets or sets the ranking code3.
        /// </summary>
        /// <value>The ranking code3.</value>
        public ImageSource RankingCode3 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        private bool _isSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ClsMissionMessage"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMissionMessage"/> class.
        /// </summary>
        public ClsMissionMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMissionMessage"/> class.
        /// </summary>
        /// <param name="strIndex">String index.</param>
        /// <param name="challengeProfile">Challenge profile.</param>
        /// <param name="strType">String type.</param>
        /// <param name="strTitle">String title.</param>
        /// <param name="strMessage">String message.</param>
        /// <param name="strMEssageDateTime">String m essage date time.</param>
        /// <param name="isSelected">If set to <c>true</c> is selected.</param>
        public ClsMissionMessage(string strIndex, ClsChallengeProfile challengeProfile, string strType, string strTitle, string strMessage, string strMEssageDateTime, bool isSelected = false)
        {
            Index = strIndex;
            Type = strType;
			Title = strTitle;
			Message = strMessage;
			MEssageDateTime = strMEssageDateTime;

            // A null profile leaves the image, name, gender and ranking fields null.
            if (challengeProfile != null)
            {
                ProfileImage = challengeProfile.ProfileImage as ImageSource;
                NickName = challengeProfile.NickName;
                Gender = challengeProfile.Gender;
                RankingCode1 = challengeProfile.RankingCode1;
                RankingCode2 = challengeProfile.RankingCode2;
                RankingCode3 = challengeProfile.RankingCode3;
            }

            // No handler is attached yet, so this sets the state without an observable event.
            IsSelected = isSelected;
        }


        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
