/*
 * Refreshes the challenge view's dashboard data in two handlers. ReloadChallengeDashboardData
 * sends the request content to the dashboard endpoint, turns the returned data into the
 * several-challenge model, and raises a property-changed notification on the main thread. When the
 * response is not a success, it shows the network error grid instead.
 * ChallengeDashBoardData_SetLocalTimeStamp, when given an empty string, finds the timeline entry
 * for the current time and group index, writes the diary thumbnail into its first LINK_IMAGE card
 * and redraws that row. A non-empty string only ends loading. Exceptions are logged to the server
 * after EvtSetVisibleTabBlank is raised with false.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_New : ContentView, IDisposable
    {
        async void ReloadChallengeDashboardData(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();


                string strUserBirth = URL_GET_DASHBOARD_DATA;
                ResponseCode res = await network.HttpRequestAPI(strUserBirth, httpContent, "challenge_v3", 10000);

                if (res.IsSuccess == true)
                {
                    // Serializing res.Data and deserializing the result as
                    // ChallengeDashboardV2Model produces a typed copy of the response payload.
                    var strBody = JsonConvert.SerializeObject(res.Data);
                    clsSeveralChallengeDashboardModel = (RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2Model)JsonConvert.DeserializeObject(strBody, typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2Model));

                    // The notification is raised on the main thread because, after the await, this
                    // code may resume on another thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("SetSeveralChallengeTimelineList");
                    });
                }
                else
                {
                    // This branch clears loading and shows the error grid; the catch path does not
                    // change either of them.
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;

                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

        }

        async void ChallengeDashBoardData_SetLocalTimeStamp(string complete)
        {
            try
            {
                if (string.IsNullOrEmpty(complete))
                {
                    if (this.clsChallengeDashboardModel.TimelineData != null && this.clsChallengeDashboardModel.TimelineData.Count >= 1)
                    {
                        // Both guards must pass: the group index must lie inside the timeline, and
                        // a thumbnail must exist because it is the value written into the card.
                        if (this.m_nTimeGroupIndex >= this.clsChallengeDashboardModel.TimelineData.Count) return;
                        if (this.m_missionDiaryData == null || this.m_missionDiaryData.DiaryImage1_Thumbnail == null) return;

                        var clsFindTimeStamp = clsChallengeDashboardModel.TimelineData.Where(c => c.Time.Equals(m_strCurTime) && c.Index.Equals(m_nTimeGroupIndex));
                        if (clsFindTimeStamp != null && clsFindTimeStamp.Count() > 0)
                        {
                            foreach (ChallengeDashboardV2_Timeline challengeDashboardV2_Timeline in clsFindTimeStamp)
                            {
                                // Only the first matching entry is handled, because both this
                                // break and the one that ends the loop body leave after one pass.
                                if (challengeDashboardV2_Timeline.TimelineCard == null) break;

                                // The row index is copied to a local so that the deferred
                                // main-thread callback redraws this entry's row.
                                int nIndex = challengeDashboardV2_Timeline.RowIndex;
                                var TimelineCard_LinkImages = challengeDashboardV2_Timeline.TimelineCard.Where(c => c.MsgType == "LINK_IMAGE");
                                if (TimelineCard_LinkImages != null && TimelineCard_LinkImages.Count() > 0)
                                {
                                    foreach (ChallengeDashboardV2_TimelineCard challengeDashboardV2_TimelineCard in TimelineCard_LinkImages)
                                    {
                                        // The break after scheduling means only the first
                                        // LINK_IMAGE card gets the thumbnail.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            // This callback runs after the method has moved on, so
                                            // the surrounding try does not cover it. MsgData is
                                            // parsed, its image URL is replaced, and it is written
                                            // back as JSON before UpdateView redraws row nIndex.
                                            var clsLinkImage = (ChallengeDashboardV2_TimelineCard_LinkImage)JsonConvert.DeserializeObject(challengeDashboardV2_TimelineCard.MsgData, typeof(ChallengeDashboardV2_TimelineCard_LinkImage));
                                            if (clsLinkImage != null)
                                            {
                                                clsLinkImage.MessageImageUrl = this.m_missionDiaryData.DiaryImage1_Thumbnail;

                                                string strBody = JsonConvert.SerializeObject(clsLinkImage);
                                                challengeDashboardV2_TimelineCard.MsgData = strBody;
                                            }

                                            this.pnllisTimeLine.UpdateView(nIndex, challengeDashboardV2_Timeline);
                                        });
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    SetIsLoading(false);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
