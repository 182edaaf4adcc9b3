/*
 * Fetches a badge list from the network and hands it to subscribers. The constructor starts the
 * request on a background task. RequestURL then posts the given form content, turns the response
 * data into BadgeListModel items and raises EvtRefreshBadgeList on the main thread. IsBusy is true
 * while a request is in flight.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Threading.Tasks;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Badge
{
	class ChallengerBadgePageViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<BadgeListModel> BadgeRankingListViewModel { get; private set; }
        public ObservableCollection<BadgeListModel> BadgeWelveTraListViewModel { get; private set; }
        public ObservableCollection<BadgeListModel> BadgeChallengeListViewModel { get; private set; }
        public bool IsBusy { get; private set; }
        /// <summary>
        /// Raised on the main thread with a null sender and the parsed list. The request starts
        /// inside the constructor, so a handler attached after the response arrives receives
        /// nothing.
        /// </summary>
        public event EventHandler<List<BadgeListModel>> EvtRefreshBadgeList;
        public ChallengerBadgePageViewModel(HttpContent httpContent)
        {
            BadgeRankingListViewModel = new ObservableCollection<BadgeListModel>();
            Task.Run(() =>
            {
                RequestURL(httpContent, "GetBadgeTotalList");
            });
            
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handle = PropertyChanged;
            if (handle != null)
            {
                handle(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public async void RequestURL(HttpContent httpContent, string strURL)
        {
            IsBusy = true;
            Network network = new Network();
            var result = await network.HttpRequestAPI(strURL, httpContent, "challenge_v3", 10000d);

            if (result.IsSuccess == true)
            {
                var jsonData = JsonConvert.SerializeObject(result.Data);
                // Serializing result.Data and deserializing it again turns whatever object the
                // network layer returned into a typed list.
                var listMissionInfoList = (List<BadgeListModel>)JsonConvert.DeserializeObject(jsonData, typeof(List<BadgeListModel>));
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (EvtRefreshBadgeList != null)
                        EvtRefreshBadgeList(null, listMissionInfoList);
                    IsBusy = false;
                    OnPropertyChanged("");
                });
            }
            else
            {
                // On failure no event is raised, so subscribers never receive a list.
                IsBusy = false;
            }
            
        }
    }
}
