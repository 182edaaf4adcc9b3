/*
 * Finds a descendant view's vertical position by group code, tears down the dashboard's sub-pages,
 * and loads dashboard data from the network into the UI. GetHeightPanel searches the view tree
 * depth-first; the search result and a found flag are shared across recursive calls through ref
 * parameters. RequestDashboardData stores the response in clsChallengeDashboardModel and then runs
 * on the main thread the same setter sequence that ApplyDashboardData runs for an already loaded
 * model. Exceptions are logged through ServerLog after EvtSetVisibleTabBlank is raised with false.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Reflection;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_New : ContentView, IDisposable
    {
        
        /// <summary>
        /// Recurses through container children and stops at the first leaf whose GroupCode equals
        /// strGroupCoed, copying that leaf's ThisY into dheight. If nothing matches, dheight comes
        /// back unchanged. Containers are matched by exact type, so a subclass of Grid or
        /// StackLayout is not descended into and is treated as a leaf instead. Example: a Grid
        /// holding a StackLayout whose child has GroupCode "A" and ThisY 120 ends with dheight 120
        /// and bIsTrue true.
        /// </summary>
        private double GetHeightPanel(object vThisView, string strGroupCoed, ref double dheight, ref bool bIsTrue)
        {
            try
            {
                if (vThisView == null)
                    return dheight;
                else if (vThisView.GetType() == typeof(Grid))
                {
                    foreach (var item in ((Grid)vThisView).Children)
                    {
                        // This is checked before each child so that, once a deeper call sets
                        // bIsTrue, the remaining siblings are skipped at every level on the way
                        // back up.
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(StackLayout))
                {
                    foreach (var item in ((StackLayout)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(AbsoluteLayout))
                {
                    foreach (var item in ((AbsoluteLayout)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(RelativeLayout))
                {
                    foreach (var item in ((RelativeLayout)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(ScrollView))
                {
                    foreach (View item in ((ScrollView)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(Frame))
                {
                    foreach (View item in ((Frame)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(ContentView))
                {
                    foreach (View item in ((ContentView)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else if (vThisView.GetType() == typeof(StackLayoutList))
                {
                    foreach (var item in ((StackLayoutList)vThisView).Children)
                    {
                        if (bIsTrue == true)
                            break;

                        GetHeightPanel(item, strGroupCoed, ref dheight, ref bIsTrue);
                    }
                }
                else
                {

                    // This branch handles leaves and any unlisted type. It needs both a ThisY and
                    // a GroupCode property, read by reflection; without either one, dheight is
                    // returned untouched.
                    Type type = vThisView.GetType();
                    if (type != null)
                    {
                        PropertyInfo vPropertyHeight = type.GetProperty("ThisY");
                        if (vPropertyHeight != null)
                        {
                            PropertyInfo vPropertyGroupCode = type.GetProperty("GroupCode");
                            if (vPropertyGroupCode != null)
                            {
                                string strValue = (string)vPropertyGroupCode?.GetValue(vThisView);

                                // string.Equals is an ordinal, case-sensitive comparison.
                                if (strValue.Equals(strGroupCoed))
                                {
                                    bIsTrue = true;
                                    // Unboxing only succeeds if ThisY holds a double; any other
                                    // type throws and ends in the catch block.
                                    dheight = (double)vPropertyHeight?.GetValue(vThisView);
                                    return dheight;
                                }
                            }

                            return dheight;
                        }

                        return dheight;
                    }
                }
                return dheight;

            }
            catch (Exception ex)
            {
                // On any exception the height found so far is still returned, so callers get a
                // value instead of an error.
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                return dheight;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set before the teardown, so a second call does nothing, even when
                // the first call failed partway.
                disposedValue = true;

                // Each sub-page is disposed and then its reference is dropped, so this view no
                // longer holds the pages after disposal.
                try
                {
                    if (m_MissionDiaryPage != null)
                        m_MissionDiaryPage.Dispose();

                    m_MissionDiaryPage = null;

                    if (m_MyMissionPage != null)
                        m_MyMissionPage.Dispose();

                    m_MyMissionPage = null;

                    if (m_MissionDetailPage != null)
                        m_MissionDetailPage.Dispose();

                    m_MissionDetailPage = null;

                    // badgeDetailPage is disposed only if it implements IDisposable; the cast
                    // through object allows the check whatever its declared type is.
                    if (badgeDetailPage != null)
                    {
                        ((object)badgeDetailPage as IDisposable)?.Dispose();
                        badgeDetailPage = null;
                    }

                    if (resourceDictionary != null)
                        resourceDictionary.Clear();
                    resourceDictionary = null;

                    clsChallengeDashboardModel = null;
                }
                catch (Exception ex)
                {
                    this.EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }
        }
        /// <summary>
        /// This forwards to the protected overload, which derived classes can override to extend
        /// the teardown.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The method is async void, so a caller cannot await it or catch its exceptions; every
        /// failure is therefore handled inside. The request goes to URL_GET_DASHBOARD_DATA with
        /// "challenge_v3" and 10000d passed to HttpRequestAPI.
        /// </summary>
        private async void RequestDashboardData(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
                string strUrl = URL_GET_DASHBOARD_DATA;
                ResponseCode response = await network.HttpRequestAPI(strUrl, httpContent, "challenge_v3", 10000d);

                if (response.IsSuccess)
                {
                    // response.Data is serialized back to JSON and then deserialized, which turns
                    // the untyped payload into a ChallengeDashboardV2Model.
                    string strJson = JsonConvert.SerializeObject(response.Data);
                    clsChallengeDashboardModel = (ChallengeDashboardV2Model)JsonConvert.DeserializeObject(strJson, typeof(ChallengeDashboardV2Model));
                    clsChallengeDashboardModel.PopNotiChange();

                    // UI changes are posted to the main thread. They run after the model field is
                    // assigned, so every setter below reads the new model.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Order matters here: settings are applied first, then the guide flags are
                        // copied into the shared ClsInterfaceSettings instance before the data
                        // setters run.
                        SetSettings();

                        ClsInterfaceSettings.getInstance().IsUseGuide = clsChallengeDashboardModel.IsUseGuide;
                        ClsInterfaceSettings.getInstance().GuideNoMessage = clsChallengeDashboardModel.GuideNoMessage;

                        SetWelveTraData();

                        SetMissionData();

                        SetNotiHelperView();

                        SetTimeLineDateTime();

                        // The change notification for "SetChallengeTimelineList" is raised only
                        // after the timeline date and time have been set.
                        OnPropertyChanged("SetChallengeTimelineList");

                        if (clsChallengeDashboardModel != null)
                            gridNetworkError.IsVisible = false;
                    });
                }
                else
                {
                    // On a failed response, loading is switched off and the network error grid is
                    // shown; the model keeps its previous value.
                    SetIsLoading(false);
                    gridNetworkError.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Runs the same sequence as the success path of RequestDashboardData, using the model
        /// already stored. It must run on the UI thread, and clsChallengeDashboardModel must be
        /// non-null, because it is dereferenced before the null check near the end.
        /// </summary>
        private void ApplyDashboardData()
        {
            SetSettings();

            ClsInterfaceSettings.getInstance().IsUseGuide = clsChallengeDashboardModel.IsUseGuide;
            ClsInterfaceSettings.getInstance().GuideNoMessage = clsChallengeDashboardModel.GuideNoMessage;

            SetWelveTraData();

            SetMissionData();

            SetNotiHelperView();

            SetTimeLineDateTime();

            OnPropertyChanged("SetChallengeTimelineList");

            if (clsChallengeDashboardModel != null)
                gridNetworkError.IsVisible = false;
        }

        private void RefreshSeveralTimelineList()
        {
            // This only raises a property-change notification named
            // "SetSeveralChallengeTimelineList"; any listener subscribed to that name does the
            // refresh.
            OnPropertyChanged("SetSeveralChallengeTimelineList");
        }

        /// <summary>
        /// Predicate for a timeline item: it is true only when the item's Time equals m_strCurTime
        /// and its Index equals m_nTimeGroupIndex. For example, with m_nTimeGroupIndex 2, an item
        /// with a matching Time but Index 3 gives false.
        /// </summary>
        bool nIsChallengeTimelinemGroupIdex(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_Timeline c) //NOSONAR
        {
            if (c.Time.Equals(m_strCurTime))
                return c.Index.Equals(m_nTimeGroupIndex);

            return false;
        }
    }
}
