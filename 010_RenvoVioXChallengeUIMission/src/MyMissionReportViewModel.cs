/*
 * Fetches a mission report and its mission list from the "challenge_v3" API and hands the results
 * to the page through events. Each public Request method starts the matching async Get method
 * without awaiting it. That method sets IsBusy, posts the HTTP content and converts the response
 * data into model types. It then raises the success event or evtFail on the main thread, clears
 * IsBusy and raises PropertyChanged with an empty name. Mission list items pile up in
 * MissionReportMissionListView, which nothing here clears.
 */
using RenvoVio.X.Base.Network.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Mission;
using Syncfusion.SfPicker.XForms;
using RenvoVio.X.Challenge.UI.Badge;
using System.ComponentModel;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Mission
{
    class MyMissionReportViewModel : INotifyPropertyChanged
    {

        Page page;
        public event EventHandler<MissionReportModel> EvtGetMissionReportData;
        public event EventHandler<ObservableCollection<MissionReportMissionListModel>> EvtGetMissionReportMissionListData;
        public event EventHandler evtFail;
        public ObservableCollection<MissionReportMissionListModel> MissionReportMissionListView { get; private set; }
        public bool IsBusy { get; private set; }

        public MyMissionReportViewModel(Page page)
        {
            this.page = page;
            MissionReportMissionListView = new ObservableCollection<MissionReportMissionListModel>();
        }



        /// <summary>
        /// The returned task is discarded, so the caller learns of completion or failure only
        /// through the events.
        /// </summary>
        public void RequestGetMissionReport(HttpContent httpContent)
        {
            GetMissionReport(httpContent);
        }

        public void RequestGetMissionReport_MissionList(HttpContent httpContent)
        {
            GetMissionReport_MissionList(httpContent);
        }
        #region INotifyPropertyChanged
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public async Task<int> GetMissionReport(HttpContent httpContent)
        {
            IsBusy = true;

            Network Network_ = new Network();
            ResponseCode Response = await Network_.HttpRequestAPI("GetMissionReport", httpContent, "challenge_v3", 10000d);
            if (Response.IsSuccess)
            {
                // Serializing Response.Data back to JSON and deserializing it turns its untyped
                // content into a MissionReportModel.
                string json = JsonConvert.SerializeObject(Response.Data);
                MissionReportModel listMissionReportModel = (MissionReportModel)JsonConvert.DeserializeObject(json, typeof(MissionReportModel));

                // Event handlers and the IsBusy reset are posted to the UI thread, since code
                // after the await may run off it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The sender is null here, whereas evtFail passes this view model.
                    EvtGetMissionReportData?.Invoke(null, listMissionReportModel);
                    IsBusy = false;
                    // An empty property name tells bindings that every property, IsBusy included,
                    // may have changed.
                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    evtFail?.Invoke(this, null);
                    OnPropertyChanged("");
                    return;
                });
            }

            // The method always returns 0, possibly before the posted UI callback has run.
            return 0;
        }

        public async Task<int> GetMissionReport_MissionList(HttpContent httpContent)
        {
            IsBusy = true;

            Network Network_ = new Network();
            ResponseCode Response = await Network_.HttpRequestAPI("GetMissionReport_MissionList", httpContent, "challenge_v3", 10000d);
            if (Response.IsSuccess)
            {
                string json = JsonConvert.SerializeObject(Response.Data);
                List<MissionReportMissionListModel> listMissionReportModel = (List<MissionReportMissionListModel>)JsonConvert.DeserializeObject(json, typeof(List<MissionReportMissionListModel>));

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Items are appended, not replaced, so a second call adds its missions after
                    // those from the first.
                    foreach(var item in listMissionReportModel)
                    {
                        MissionReportMissionListView.Add(item);
                    }

                    // Handlers get the live shared collection, not a copy of this call's results.
                    EvtGetMissionReportMissionListData?.Invoke(null, MissionReportMissionListView);
                    IsBusy = false;
                    OnPropertyChanged("");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    evtFail?.Invoke(this, null);
                    OnPropertyChanged("");
                    return;
                });
            }

            return 0;
        }

    }
}
