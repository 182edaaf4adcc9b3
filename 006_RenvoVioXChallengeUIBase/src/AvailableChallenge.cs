/*
 * Holds one challenge offered to the user. Setting Result as a status string also derives
 * ResultType through PayResultTypeConverter and notifies bindings of both.
 */
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class AvailableChallenge : INotifyPropertyChanged
    {
        #region Interface
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        string result;
        public string Result {
            set {
                // Equal strings return early, so setting the same value again raises no events.
                if (result != value) {
                    result = value;
                    try
                    {
                        // The match is exact and case-sensitive: "APPLY" gives APPLY, but "apply"
                        // or null gives NONE.
                        ResultType = PayResultTypeConverter.StringToPayResultType(result);
                    }
                    catch{}

                    if (PropertyChanged != null) {
                        PropertyChanged(this, new PropertyChangedEventArgs("Result"));
                        PropertyChanged(this, new PropertyChangedEventArgs("ResultType"));
                    }
                }
            }
            get {
                return result;
            }
        }
        /// <summary>
        /// Setting this directly raises no event; only the Result setter announces a change to it.
        /// </summary>
        public PayResultType ResultType { get; set; }
        public string ChargedWebApplyUrl { get; set; }
        public string ChargedCompletedImageUrl { get; set; }
        public int CUID { get; set; } 

        public bool IsCharged { get; set; } 
        public int ViewCode { get; set; }
        public string RendingCode { get; set; }
        public string RendingData { get; set; }
        public string WebViewUrl { get; set; }
        public string OutLinkURL { get; set; }
        #endregion
    }
}
