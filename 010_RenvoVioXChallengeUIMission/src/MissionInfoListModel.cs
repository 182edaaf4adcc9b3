using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource;
namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// A mission entry; only IsCompleted raises PropertyChanged, so changes to other properties
    /// after binding do not refresh the view.
    /// </summary>
    public class MissionInfoListModel: INotifyPropertyChanged
    {
        //id
        public string CUID { get; set; }
        //id
        public string ChallengeID { get; set; }
        //id
        public string MissionLibraryID { get; set; }
        public string MissionName { get; set; }
        public string MissionCategory { get; set; }
        public string MissionTime { get; set; }
        public bool IsExistDiary { get; set; }
        public string DiaryContents { get; set; }
        public string DiaryImage1 { get; set; }
        public string DiaryImage1_Thumbnail { get; set; }
        /// <summary>
        /// Private backing field for IsCompleted, declared as an auto-property.
        /// </summary>
        bool isCompleted { get; set; }
        public bool IsCompleted
        {
            get
            {
                return isCompleted;
            }
            set
            {
                // Setting the same value again raises no event, so re-marking a mission as
                // completed does not refresh bindings twice.
                if (value != this.isCompleted)
                {
                    this.isCompleted = value;
                    // CallerMemberName fills in "IsCompleted" as the property name.
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsNew { get; set; }
        public string PageNo { get; set; }

        public bool IsCheckable { get; set; }

        public string DateKind { get; set; }

        #region INotifyPropertyChanged Members  
        public event PropertyChangedEventHandler PropertyChanged;
        // This method is called by the Setter of any Property.    
        // The CallerMemberName attribute that is applied to the optional propertyName   
        // parameter causes the property name of the caller to be substituted as an argument.    
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
