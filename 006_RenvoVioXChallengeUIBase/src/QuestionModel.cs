/*
 * Bindable models of the pre-questionnaire: a question with its answer items, and an answer item
 * with an optional stepper value. Both classes raise PropertyChanged from a SetProperty helper.
 * Its CallerMemberName argument fills in the calling property's name, so each wrapped setter
 * notifies under its own name. Plain auto-properties such as QuestionType, QuestionNumber,
 * QuestionItems, QuestionGoal and ItemValue raise nothing, so a binding sees only the value they
 * hold when it reads them.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using RenvoVio.X.Base.UI;

using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// One question of the pre-questionnaire: its title and comment, whether it can be answered,
    /// and the answer items it offers. QuestionType is "SINGLE", "MULTIPLE" or "PICKER".
    /// </summary>
    public class QuestionModel : INotifyPropertyChanged
    {
        private string questionTitle;
        private Color questionTitleColor;
        private string questionComment;
        private Color questionCommentColor;
        private bool isVisibleQuestionComment;
        /// <summary>
        /// A question starts enabled. The other flags start false and the strings start null.
        /// </summary>
        private bool isQuestionEnabled = true;

        public string QuestionType { get; set; }
        public string QuestionNumber { get; set; }
        public string QuestionTitle { get => questionTitle; set => SetProperty(ref questionTitle, value); }
        public Color QuestionTitleColor { get => questionTitleColor; set => SetProperty(ref questionTitleColor, value); }
        public string QuestionComment { get => questionComment; set => SetProperty(ref questionComment, value); }
        public Color QuestionCommentColor { get => questionCommentColor; set => SetProperty(ref questionCommentColor, value); }
        public bool IsVisibleQuestionComment { get => isVisibleQuestionComment; set => SetProperty(ref isVisibleQuestionComment, value); }
        public bool IsQuestionEnabled { get => isQuestionEnabled; set => SetProperty(ref isQuestionEnabled, value); }
        public ObservableCollection<QuestionItemModel> QuestionItems { get; set; }
        public QuestionGoalModel QuestionGoal { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // The value is stored and PropertyChanged is raised on every set, even when the new
            // value equals the old one.
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One answer of a question. GroupNumber and QuestionNumber name the question it belongs to,
    /// ItemValue is the answer sent to the server. A stepper item (ItemStepperType BFM or SMM)
    /// also carries a value from 0 to ItemExtMaxValue, shown as ItemExtValueText.
    /// </summary>
    public class QuestionItemModel : INotifyPropertyChanged
    {
        private bool isSelected;
        private string itemTitle;
        private Color itemTitleColor;
        private string itemExplain;
        private Color itemExplainColor;
        private float itemExtValue;

        public string GroupNumber { get; set; }
        public string QuestionNumber { get; set; }
        public string ItemValue { get; set; }
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
        public string ItemTitle { get => itemTitle; set => SetProperty(ref itemTitle, value); }
        public Color ItemTitleColor { get => itemTitleColor; set => SetProperty(ref itemTitleColor, value); }
        public string ItemExplain { get => itemExplain; set => SetProperty(ref itemExplain, value); }
        public Color ItemExplainColor { get => itemExplainColor; set => SetProperty(ref itemExplainColor, value); }
        public StepperType ItemStepperType { get; set; }
        public float ItemExtMaxValue { get; set; }

        public float ItemExtValue
        {
            get => itemExtValue;
            set
            {
                // ItemExtValueText is computed from the same field, so a second notification is
                // raised for it right after the one for ItemExtValue.
                SetProperty(ref itemExtValue, value);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemExtValueText)));
            }
        }

        /// <summary>
        /// This gives one decimal and at least one integer digit, in the current culture's
        /// separator: 12 gives "12.0", 3.14 gives "3.1" and 0.04 gives "0.0".
        /// </summary>
        public string ItemExtValueText => itemExtValue.ToString("#0.0");

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // As in QuestionModel.SetProperty, no equality check comes before the event.
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
