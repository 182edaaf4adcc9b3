/*
 * Uploads a mission diary photo to the "SetMissionDiaryPhoto" API of the "challenge_v3" service
 * and reports the outcome through events instead of its return value. The constructor keeps a
 * caller-supplied string and starts the upload at once. On success, the response data becomes a
 * MissionDiarySetMissionDiaryPhotoModel. The kept string is copied into its Data property, and the
 * model is raised through EvtSetMissionDiaryPhoto. On failure, EvtFail is raised. IsBusy is true
 * while the request is pending.
 */
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// 미션 일지 - 미션 일지 사진 Model
    /// </summary>
    public class MissionDiarySetMissionDiaryPhotoModel
    {
        /// <summary>
        /// 미션인증 이미지
        /// </summary>
        public string DiaryImage { get; set; }
        /// <summary>
        /// 미션인증 이미지
        /// </summary>
        public string DiaryImage_Thumbnail { get; set; }
        /// <summary>
        /// Overwritten after deserialization with the string given to the view model's constructor,
        /// so the event receiver gets back the value it passed in.
        /// </summary>
        public string Data { get; set; }
    }

    /// <summary>
    /// 미션 일지 - 미션 일지 사진 ViewModel
    /// </summary>
    public class MissionDiarySetMissionDiaryPhotoViewModel : INotifyPropertyChanged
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
        public event EventHandler<MissionDiarySetMissionDiaryPhotoModel> EvtSetMissionDiaryPhoto;
        public event EventHandler EvtFail;
        private String m_strData;

        #endregion

        #region 생성자
        public MissionDiarySetMissionDiaryPhotoViewModel(string data, HttpContent httpContent)
        {
            // Kept only so it can be attached to the response model once the upload succeeds.
            m_strData = data;
            // The upload is not awaited. The constructor returns while the request is still
            // running, so the result reaches callers only through the two events.
            SetMissionDiaryPhoto(httpContent);
        }
        #endregion

        #region SetMissionDiaryPhoto : 미션 일지 사진 등록
        public async Task<int> SetMissionDiaryPhoto(HttpContent httpContent)
        {
            IsBusy = true;

            // API
            ResponseCode result = await new Network().HttpRequestAPI("SetMissionDiaryPhoto", httpContent, "challenge_v3", 20000);

            if (result.IsSuccess)
            {
                // Serializing result.Data and deserializing it again turns whatever object the
                // network layer returned into the typed model.
                MissionDiarySetMissionDiaryPhotoModel clsListData = (MissionDiarySetMissionDiaryPhotoModel)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(result.Data), typeof(MissionDiarySetMissionDiaryPhotoModel));

                if (result.IsSuccess)
                {
                    clsListData.Data = m_strData;
                    // The sender argument is null rather than this view model.
                    EvtSetMissionDiaryPhoto?.Invoke(null, clsListData);
                }
                IsBusy = false;
                // An empty property name tells bindings that every property, including IsBusy, may
                // have changed.
                this.OnPropertyChanged("");
            }
            else
            {
                EvtFail.Invoke(this, null);
            }
            IsBusy = false;
            // The return value is 0 whatever the outcome.
            return 0;
        }
        #endregion
    }
}
