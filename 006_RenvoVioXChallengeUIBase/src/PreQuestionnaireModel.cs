/*
 * Holds one pre-questionnaire item for data binding: its number, type, title, comment text and
 * colour, a comment-visibility flag and its sub-questions.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using RenvoVio.X.Base.UI;

using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class PreQuestionnaireModel : INotifyPropertyChanged
    {
        public string PreQuestionnaireLargeNumber { get; set; }
        public string PreQuestionnaireType { get; set; }
        public string PreQuestionnaireTitle { get; set; }
        public string PreQuestionnaireComment { get; set; }
        public Color PreQuestionCommentColor { get; set; }
        private bool isVisiblePreQuestionnaireComment;
        public bool IsVisiblePreQuestionnaireComment
        {
            // Raises PropertyChanged with an empty property name on every assignment, even when
            // the value is unchanged; the other properties are auto-properties and raise nothing
            // when set.
            set
            {
                if (value != isVisiblePreQuestionnaireComment)
                {
                    isVisiblePreQuestionnaireComment = value;
                }
                OnPropertyChanged("");
            }
            get
            {
                return isVisiblePreQuestionnaireComment;
            }
        }
        public ObservableCollection<QuestionModel> SubQuestions { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name only when no name is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
