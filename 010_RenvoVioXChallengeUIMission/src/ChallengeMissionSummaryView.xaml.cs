/*
 * Shows the mission summary for the current challenge. The constructor stores the hosting page and
 * creates a view model, whose construction starts the server request; it then subscribes to four
 * view-model events and makes the view model the BindingContext. When data arrives, one handler
 * draws a red line gauge of mission successes against totals and binds the scroll view to the
 * response. Another handler swaps the weekly list into pnllistSummaryFeed, and loading events are
 * passed on through EvtIsLoading. Every handler catches and logs exceptions to ServerLog instead
 * of throwing them.
 */
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;

using System;
using System.Collections.Generic;
using System.Net.Http;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class ChallengeMissionSummaryView : ContentView, IDisposable
    {
        const string URL_GET_WELVETRA_GOAL_RATIO = "GetWelveTraGoalRatio";
        const string URL_GOAL_DATA = "GetGoalData";

        /// <summary>
        /// Passed to the view model so it can show an alert on this page when the request fails.
        /// </summary>
        Page m_Page = null;

        ChallengeMissionSummaryViewModel m_ChallengeMissionSummaryViewModel;
        ChargedMissionChangedAPIModel m_ChargedMissionChangedAPIModel;

        #region IsLoading
        /// <summary>
        /// Raised with the view model's own loading flag, and with false whenever the view model
        /// closes loading.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        #endregion

        public ChallengeMissionSummaryView(Page page)
        {
            // Exceptions from building the view or starting the request are logged rather than
            // rethrown, so the constructor always returns.
            try
            {
                m_Page = page;
                InitializeComponent();

                InitData();
                RequestGetChargedWelveTraChange();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void InitData()
        {
        }

        private void ShareSNS_Clicked(object sender, EventArgs e)
        {
        }

        private void RequestGetChargedWelveTraChange()
        {
            try
            {
                ClsVariableSettings clsInterfaceSettings = ClsInterfaceSettings.getInstance();

                // Form fields are the challenge and user ids from the shared settings singleton
                // plus the language, country, app and device details. Building the view model with
                // this content starts the request at once.
                m_ChallengeMissionSummaryViewModel = new ChallengeMissionSummaryViewModel(m_Page, new System.Net.Http.FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("ChallengeID", clsInterfaceSettings.ChallengeID),
                    new KeyValuePair<string, string>("CUID", clsInterfaceSettings.CUID),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                }));

                // These four handlers turn view-model events into UI updates. BindingContext is
                // assigned last so the XAML bindings resolve against the view model.
                m_ChallengeMissionSummaryViewModel.EvtIsLoading += M_ChallengeWelveTraSummaryViewModel_EvtIsLoading;
                m_ChallengeMissionSummaryViewModel.EvtCloseLoading += M_ChallengeWelveTraSummaryViewModel_EvtCloseLoading;
                m_ChallengeMissionSummaryViewModel.EvtSetContextData += M_ChallengeWelveTraSummaryViewModel_EvtSetContextData;
                m_ChallengeMissionSummaryViewModel.EvtSetMissionFeed += M_ChallengeMissionSummaryViewModel_EvtSetMissionFeed;
                BindingContext = m_ChallengeMissionSummaryViewModel;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

        }

        private void M_ChallengeMissionSummaryViewModel_EvtSetMissionFeed(object sender, GridClickableView e)
        {
            try
            {
                // A null view is ignored and the previous feed stays. Otherwise the old content is
                // cleared, so only the newest list is shown.
                if (e != null)
                {
                    pnllistSummaryFeed.Children.Clear();
                    pnllistSummaryFeed.Children.Add(e);
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtSetContextData(object sender, ChargedMissionChangedAPIModel e)
        {
            try
            {
                // The response is stored even when it is null. In that case neither the gauge nor
                // the binding below changes.
                m_ChargedMissionChangedAPIModel = e;

                if (m_ChargedMissionChangedAPIModel != null)
                {
                    // The gauge is drawn only when dashboard totals exist. ScrollMainView is
                    // rebound whenever the model itself is non-null.
                    if (m_ChargedMissionChangedAPIModel.TotalMissionDashBoard != null)
                    {
                        // For example, a display width of 360 gives a gauge width of 328.
                        gridMyMissionGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 32;

                        ClsLineGauge gaugeView = new ClsLineGauge(m_ChargedMissionChangedAPIModel.TotalMissionDashBoard.MissionTotalCount , m_ChargedMissionChangedAPIModel.TotalMissionDashBoard.MissionSuccessCount ,
                            Color.FromHex("#FFFF7979"), (int)gridMyMissionGraph.WidthRequest, (int)gridMyMissionGraph.HeightRequest);

                        gridMyMissionGraph.Children.Clear();
                        gridMyMissionGraph.Children.Add(gaugeView);
                    }

                    ScrollMainView.BindingContext = m_ChargedMissionChangedAPIModel;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtIsLoading(object sender, bool e)
        {
            try
            {
                // The sender and the flag are passed through unchanged.
                EvtIsLoading?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengeWelveTraSummaryViewModel_EvtCloseLoading(object sender, EventArgs e)
        {
            try
            {
                // Closing is always reported to listeners as false, with a null sender.
                EvtIsLoading?.Invoke(null, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set first, so a repeated call skips the whole teardown.
                disposedValue = true;

                // Teardown order: clear and drop the resource dictionary, remove the subviews of
                // the main stack layout through CommonUtils, then release the scroll view
                // reference.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                CommonUtils.RemoveSubview(stacklayoutMainView, null);

                ScrollMainView = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
