/*
 * Payload that DrawSharingImage deserializes from JSON: a background ImageURL it requires and
 * optional Text drawn over it.
 */
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsSharingCurriculumModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get; set; }

        public string ImageURL { get; set; }

        public ClsSharingCurriculumModel()
        {

        }
    }
}
