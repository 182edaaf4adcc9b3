/*
 * Sends a mission-completion request and reports the outcome through an event. The constructor
 * starts SetMissionComplete with the given content. That method posts the content to the
 * SetMissionComplete API and turns the response into a MissionCompleteModel. It then raises
 * EvtCheckRadioButton with the first mission detail, or with null when the request fails. IsBusy
 * is true while the request is outstanding.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using RenvoVio.X.Challenge.UI.Mission.Model;
using RenvoVio.X.Base.Network.Models;

namespace RenvoVio.X.Challenge.UI.Mission
{
    class SetMissionCompleteViewModel : INotifyPropertyChanged
    {

        public bool IsBusy { get; private set; }

        #region 이벤트 핸들러 (호출전용)

        /// <summary>
        /// Raised with a null sender. The argument is the first returned mission on success and
        /// null on a failed request. No event fires when the call succeeds but returns no missions.
        /// </summary>
        public event EventHandler<MissionDetailModel> EvtCheckRadioButton = null;

        #endregion

        /// <summary>
        /// 버튼 클릭 시, 호출
        /// </summary>
        /// <param name="httpContent">미션완료합계 API</param>
        public SetMissionCompleteViewModel(HttpContent httpContent)
        {
            // The request begins here without being awaited, so the constructor returns before the
            // response arrives. Handlers only see the result if they subscribe to
            // EvtCheckRadioButton before the request completes.
            SetMissionComplete(httpContent);
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// INotifyPropertyChanged implemenration
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName">property name</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public async Task<int> SetMissionComplete(HttpContent httpContent)
        {
            IsBusy = true;
           
            ResponseCode code = await new RenvoVio.X.Base.Network.Network().HttpRequestAPI("SetMissionComplete", httpContent, "challenge_v3", 10000);

            if (code.IsSuccess)
            {
                // code.Data is serialized back to JSON and read as MissionCompleteModel, which
                // turns whatever shape Data holds into the typed model.
                MissionCompleteModel objMissionMCompleteModel = (MissionCompleteModel)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(code.Data), typeof(MissionCompleteModel));

                if (objMissionMCompleteModel != null)
                {
                    if (objMissionMCompleteModel.Result != null)
                    {
                        if (objMissionMCompleteModel.Result.Count > 0)
                        {
                            System.Collections.Generic.List<MissionDetailModel> listresultMissionMCompleteModel = objMissionMCompleteModel.Result;

                            if (listresultMissionMCompleteModel != null)
                            {
                                if (listresultMissionMCompleteModel.Count > 0)
                                {
                                    MissionDetailModel objMissiondetailmodel = listresultMissionMCompleteModel[0];

                                    EvtCheckRadioButton?.Invoke(null, objMissiondetailmodel);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                EvtCheckRadioButton?.Invoke(null, null);
            }

            IsBusy = false;
            // Always returns 0, because the outcome is delivered only through the event.
            return 0;
        }
    }
}
