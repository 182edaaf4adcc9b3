/*
 * Posts a mission diary entry to the "SetMissionDiary" API of the "challenge_v3" service and
 * reports the result through EvtUploadComplete. The constructor starts the request without
 * awaiting it. Success is signalled by an empty string, and failure by the server's error message.
 * IsBusy is true while the request is pending.
 */
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// 미션 일지 - 미션 일지 입력 ViewModel
    /// </summary>
    public class MissionDiarySetMissionDiaryViewModel : INotifyPropertyChanged
    {
        #region PropertyChanged 이벤트
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region 프로퍼티
        public bool IsBusy { get; private set; }
        #endregion

        #region 데이터 선언
        public event EventHandler<string> EvtUploadComplete;


        #endregion

        #region 생성자
        public MissionDiarySetMissionDiaryViewModel(HttpContent httpContent)
        {
            // Not awaited, so subscribers find out the outcome only through EvtUploadComplete.
            SetMissionDiary(httpContent);
        }
        #endregion

        #region SetMissionDiary : 미션 일지 입력
        public async Task<int> SetMissionDiary(HttpContent httpContent)
        {
            IsBusy = true;

            // API
            ResponseCode result = await new Network().HttpRequestAPI("SetMissionDiary", httpContent, "challenge_v3", 20000);

            if (result.IsSuccess)
            {
                // An empty string marks success. Receivers tell the two cases apart by whether the
                // argument is empty.
                EvtUploadComplete?.Invoke(null, "");
                IsBusy = false;
                this.OnPropertyChanged("");
            }
            else
            {
                // On failure, the same event carries result.ErrorMsg, and no PropertyChanged is
                // raised.
                EvtUploadComplete?.Invoke(null, result.ErrorMsg);
            }
            IsBusy = false;
            return 0;
        }
        #endregion
    }
}
