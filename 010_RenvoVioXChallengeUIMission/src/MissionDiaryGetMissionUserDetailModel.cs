/*
 * Holds one user's mission diary entry: its text, two images with their thumbnails, and an
 * existence flag. The view model fills it by deserializing the GetMissionUserDetail response.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class MissionDiaryGetMissionUserDetailModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName makes the compiler supply the calling member's name, so a setter could
        /// call this with no argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string CUID { get; set; }
        public string ChallengeID { get; set; }
        public string MissionLibraryID { get; set; }
        public string DiaryContents { get; set; }
        public string DiaryImage1 { get; set; }
        public string DiaryImage1_Thumbnail { get; set; }
        public string DiaryImage2 { get; set; }
        public string DiaryImage2_Thumbnail { get; set; }
        public bool IsExistDiary { get; set; }
    }
}
