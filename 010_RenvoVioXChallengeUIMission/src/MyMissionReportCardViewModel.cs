/*
 * Sends mission alarm and mission stop requests to the challenge_v3 API and reports each outcome
 * back on the UI thread. RequestSetMissionAlarm and RequestSetMissionStop start the async calls
 * without awaiting them. Each call first sets IsBusy and raises PropertyChanged, then awaits
 * Network.HttpRequestAPI. After that it dispatches to the main thread, raises its result event and
 * clears IsBusy. The event argument is an empty string on success and the response's error message
 * on failure, so subscribers tell the two apart by that string.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
	internal class MyMissionReportCardViewModel : System.ComponentModel.INotifyPropertyChanged
	{
		public event EventHandler<string> EvtSetMissionAlarmResult;
		public event EventHandler<string> EvtSetMissionStopResult;

		public bool IsBusy { get; private set; }

		public MyMissionReportCardViewModel()
		{
		}

		public void RequestSetMissionAlarm(HttpContent httpContent)
		{
			SetMissionAlarm(httpContent);
		}

		public void RequestSetMissionStop(HttpContent httpContent)
		{
			SetMissionStop(httpContent);
		}

		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;

			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}


		public async Task<int> SetMissionAlarm(HttpContent httpContent)
		{
			IsBusy = true;
			OnPropertyChanged("IsBusy");

			ResponseCode responseCode = await new Network().HttpRequestAPI("SetMissionAlarm", httpContent, "challenge_v3", 10000d);

			if (responseCode.IsSuccess)
			{
				Device.BeginInvokeOnMainThread(() => {
					EvtSetMissionAlarmResult?.Invoke(null, "");

					IsBusy = false;

					// An empty property name means all properties changed, so bindings re-read
					// IsBusy along with everything else.
					OnPropertyChanged("");
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(() => {
					EvtSetMissionAlarmResult?.Invoke(null, responseCode.ErrorMsg);

					IsBusy = false;

					OnPropertyChanged("");
				});
			}

			// The method returns 0 whatever the outcome, and the task can complete before the
			// queued main-thread callback has run.
			return 0;
		}

		public async Task<int> SetMissionStop(HttpContent httpContent)
		{
			IsBusy = true;
			OnPropertyChanged("IsBusy");

			ResponseCode responseCode = await new Network().HttpRequestAPI("SetMissionStop", httpContent, "challenge_v3", 10000d);

			if (responseCode.IsSuccess)
			{
				Device.BeginInvokeOnMainThread(() => {
					EvtSetMissionStopResult?.Invoke(null, "");

					IsBusy = false;

					OnPropertyChanged("");
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(() => {
					EvtSetMissionStopResult?.Invoke(null, responseCode.ErrorMsg);

					IsBusy = false;

					OnPropertyChanged("");
				});
			}

			return 0;
		}
	}

}
