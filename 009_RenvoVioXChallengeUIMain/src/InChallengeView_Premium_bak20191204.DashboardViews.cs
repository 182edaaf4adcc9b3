/*
 * Fills the dashboard part of a premium in-challenge view from the model held in
 * m_clsChargedMainAPIModel: weekly missions, a state board with totals and a coupon row, marketing
 * content and additional info. The list methods create each StackLayout's item template once. They
 * wire every generated cell's click events to this view's handlers and store that cell's
 * GetUrlImage result as the list's CellBindingModels. SetBindingAsync then walks the children of
 * each list that has such models and resolves their bound images one lookup at a time. Every
 * method catches its own exceptions, raises EvtSetVisibleTabBlank with false, and sends the
 * exception text to the server log.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak20191204 : ContentView
    {
        #region SetBinding
        /// <summary>
        /// SetBinding async.
        /// </summary>
        public void SetBindingAsync()
        {
            // Despite its name, this runs synchronously. Each image lookup below is started as a
            // task and waited on at once, so the method returns only after all lookups finish. A
            // lookup that throws surfaces here as an AggregateException from Wait and ends the
            // whole pass.
            try
            {
                // 미션
                if (this.StackLayoutDailyMissionList != null && this.StackLayoutDailyMissionList.CellBindingModels != null)
                {
                    // A list is skipped when it or its CellBindingModels is null.
                    // CellBindingModels is assigned inside the item template factories, so a list
                    // whose template has not built a cell yet is not visited. Every binding model
                    // is applied to every child, so 4 children and 2 models make 8 lookups.
                    for (int i = 0; i < this.StackLayoutDailyMissionList.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutDailyMissionList.CellBindingModels)
                        {
                            // The lambda captures the loop variable i. Wait blocks before the next
                            // iteration, so i still names the current child when the task body
                            // runs.
                            Task.Factory.StartNew(() =>
                            {
                                // The value returned by SetFindBindingImage is not used. The call
                                // gets the child, the model's view and binding path, and the
                                // child's BindingContext as the data to read from.
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutDailyMissionList.Children[i], cellBindingModel.vThisView, this.StackLayoutDailyMissionList.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
                // 주간 미션
                if (this.StackLayoutWeeklyMissionList != null && this.StackLayoutWeeklyMissionList.CellBindingModels != null)
                {
                    // Same child-by-model walk as the daily list, applied to the weekly mission
                    // cells produced by the template set up in SetWeeklyMissionView.
                    for (int i = 0; i < this.StackLayoutWeeklyMissionList.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutWeeklyMissionList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutWeeklyMissionList.Children[i], cellBindingModel.vThisView, this.StackLayoutWeeklyMissionList.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
                // 추가 정보
                if (this.StackLayoutAdditionInfoList != null && this.StackLayoutAdditionInfoList.CellBindingModels != null)
                {
                    // Additional-info cells. The clone list holds the same CellBindingModels
                    // object, because SetAdditionInfoView assigns both lists together.
                    for (int i = 0; i < this.StackLayoutAdditionInfoList.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutAdditionInfoList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutAdditionInfoList.Children[i], cellBindingModel.vThisView, this.StackLayoutAdditionInfoList.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
                // 추가 정보_Clone
                if (this.StackLayoutAdditionInfoListClone != null && this.StackLayoutAdditionInfoListClone.CellBindingModels != null)
                {
                    // The clone has its own children, so its images are resolved in a separate
                    // pass even though its binding models are the same object as the main list's.
                    for (int i = 0; i < this.StackLayoutAdditionInfoListClone.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutAdditionInfoListClone.CellBindingModels)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutAdditionInfoListClone.Children[i], cellBindingModel.vThisView, this.StackLayoutAdditionInfoListClone.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
                // 배너
                if (this.StackLayoutBannerView != null && this.StackLayoutBannerView.CellBindingModels != null)
                {
                    for (int i = 0; i < this.StackLayoutBannerView.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutBannerView.CellBindingModels)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutBannerView.Children[i], cellBindingModel.vThisView, this.StackLayoutBannerView.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
                // 마케팅
                if (this.StackLayoutMarketingList != null && this.StackLayoutMarketingList.CellBindingModels != null)
                {
                    // Marketing cells are resolved here and the clone follows. Both lists share
                    // one CellBindingModels object, set in SetMarketingView's factory.
                    for (int i = 0; i < this.StackLayoutMarketingList.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutMarketingList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutMarketingList.Children[i], cellBindingModel.vThisView, this.StackLayoutMarketingList.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
                // 마케팅_Clone
                if (this.StackLayoutMarketingListClone != null && this.StackLayoutMarketingListClone.CellBindingModels != null)
                {
                    for (int i = 0; i < this.StackLayoutMarketingListClone.Children.Count; i++)
                    {
                        foreach (RenvoVio.X.Base.UI.StackLayoutList_CellBindingModel cellBindingModel in this.StackLayoutMarketingListClone.CellBindingModels)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return new RenvoVio.X.Base.UI.CommonUtils().SetFindBindingImage(this.StackLayoutMarketingListClone.Children[i], cellBindingModel.vThisView, this.StackLayoutMarketingListClone.Children[i].BindingContext, cellBindingModel.bindingPath);
                            }).Wait();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Outer로 알림
                EvtSetVisibleTabBlank?.Invoke(this, false);
                // Any failure skips every list after the one that failed. The outer tab-blank
                // event is raised with false before the full exception text is logged under
                // appdebug.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion SetBinding
        /// <summary>
        /// 주간 미션 표시
        /// </summary>
        private void SetWeeklyMissionView()
        {
            try
            {
                // Three guards return silently when the model, its Contents or its
                // WeeklyMissionList is null. In those cases the weekly section is left as it was.
                if (this.m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (this.m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }
                if (this.m_clsChargedMainAPIModel.Contents.WeeklyMissionList == null)
                {
                    return;
                }
                // The resource string's #COUNT# token is replaced with WeekNum, so for week 3
                // every #COUNT# becomes 3.
                this.lblWeeklyMissionTitle.Text = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallenge_premium_4.Replace("#COUNT#", this.m_clsChargedMainAPIModel.Contents.WeekNum.ToString());
                // Measures the title text at size 16 with a 10000 width limit. The subtitle is
                // then shifted right by this width so it starts after the title.
                double dbWidth = RenvoVio.X.Base.UI.Shared.TextUtils.GetTextSize(this.lblWeeklyMissionTitle.Text, 10000,
                                                                                  16, null);
                // A fixed gap is added to the measured width: 29 on Android and 20 elsewhere. A
                // title measured at 100 gives a subtitle left margin of 129 or 120.
                if (Device.RuntimePlatform == Device.Android)
                {
                    dbWidth = dbWidth + 29;
                }
                else
                {
                    dbWidth = dbWidth + 20;
                }
                this.lblWeeklyMissionSubTitle.Margin = new Thickness(dbWidth, 0, 0, 0);
                string weekString = this.m_clsChargedMainAPIModel.Contents.WeekString;
                // If WeekString is null or empty, the subtitle text is not touched and keeps
                // whatever it showed before.
                if (!String.IsNullOrEmpty(weekString))
                {
                    this.lblWeeklyMissionSubTitle.Text = " - " + weekString;
                }
                // The template factory is built only on the first call. Later calls only replace
                // ItemsSource, so handlers are not wired through a second template.
                if (m_DataTemplateWeeklyMission == null)
                {
                    // The factory runs for each cell the list creates. It attaches the content and
                    // right button handlers, then overwrites the list's CellBindingModels with
                    // this cell's GetUrlImage result. The models from the last cell created are
                    // the ones SetBindingAsync applies.
                    m_DataTemplateWeeklyMission = (() =>
                    {
                        InChallengePremiumListViewCell cylerioWelveTraListViewCell = new InChallengePremiumListViewCell();
                        cylerioWelveTraListViewCell.evtContentButton_Clicked += this.InChallengePremiumListViewCell_EvtContentButton_Clicked;
                        cylerioWelveTraListViewCell.evtRightButton_Clicked += this.InChallengePremiumListViewCell_EvtRightButton_Clicked;
                        this.StackLayoutWeeklyMissionList.CellBindingModels = cylerioWelveTraListViewCell.GetUrlImage();
                        return cylerioWelveTraListViewCell;
                    });
                    this.StackLayoutWeeklyMissionList.ItemTemplate = new DataTemplate(this.m_DataTemplateWeeklyMission);
                }
                // ItemsSource is reassigned on every call, so repeated calls rebind the list to
                // the model's current weekly missions.
                this.StackLayoutWeeklyMissionList.ItemsSource = this.m_clsChargedMainAPIModel.Contents.WeeklyMissionList;
            }
            catch (Exception ex)
            {
                // Outer로 알림
                EvtSetVisibleTabBlank?.Invoke(this, false);
                // Exceptions from measuring, resources or cell creation end up here, so the
                // subtitle margin or list may be left partly updated.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 챌린지 상황판
        /// </summary>
        private void SetStateBoardView()
        {
            try
            {
                // Only a null model returns early. A null DashBoard or CouponInfo just skips that
                // section of the board.
                if (this.m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                // Counts the visible board rows. The dashboard totals add 2 and a coupon with a
                // URL adds 1, so the count ends between 0 and 3. It drives the board height and
                // visibility below.
                int intShowInfoCount = 0;
                if (this.m_clsChargedMainAPIModel.DashBoard != null)
                {
                    string strTotalWelveTraChange = string.Empty;
                    string strTotalMissionChange = string.Empty;

                    // The format {0:0} rounds the ratio to a whole number, so 12.6 becomes 13
                    // before the unit resource is appended. The format {0:0.#} keeps at most one
                    // decimal for the mission count, so 5 stays 5.
                    strTotalWelveTraChange = String.Format("{0:0}",this.m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio) + RenvoVio.X.Base.Resource.Resx.AppResources.common_string_5;
                    strTotalMissionChange = String.Format("{0:0.#}", this.m_clsChargedMainAPIModel.DashBoard.TotalMissionCount) + RenvoVio.X.Base.Resource.Resx.AppResources.common_string_23;

                    // A ratio equal to -999 shows a dash instead of the formatted value.
                    if (this.m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio == -999)
                    {
                        this.lblTotalWelveTraChange.Text = "-";
                    }
                    else
                    {
                        if ((int)this.m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio.Value != 0)
                        {
                            this.lblTotalWelveTraChange.Text = strTotalWelveTraChange;
                        }
                        else
                        {
                            this.lblTotalWelveTraChange.Text = strTotalWelveTraChange;
                        }                        
                    }
                    // A mission count of zero shows a dash. Any other count shows the formatted
                    // text with its unit.
                    if (this.m_clsChargedMainAPIModel.DashBoard.TotalMissionCount != 0)
                    {
                        this.lblTotalMissionChange.Text = strTotalMissionChange;
                    }
                    else
                    {
                        this.lblTotalMissionChange.Text = "-";
                    }
                    // Both total rows are counted and made visible whenever DashBoard is present,
                    // even when they display a dash.
                    intShowInfoCount = intShowInfoCount + 2;
                    // 보이기
                    this.GridTotalWelveTraChange.IsVisible = true;
                    this.GridTotalMissionChange.IsVisible = true;
                }
                // When CouponInfo is null, this block is skipped entirely. The coupon line and
                // grid keep their previous visibility and add nothing to the count.
                if (this.m_clsChargedMainAPIModel.CouponInfo != null)
                {
                    // The coupon row appears only when a web view URL exists. An empty URL hides
                    // the line and the grid and adds nothing to the row count.
                    if (!String.IsNullOrEmpty(this.m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl))
                    {
                        this.LineCouponInfo.IsVisible = true;
                        this.GridCouponInfo.IsVisible = true;
                        // 표시 항목수
                        intShowInfoCount++;
                        double dbWidth = 0;
                        // The New marker is shown only when IsNotification is set and the title
                        // label already has text. It is placed after the title: the title is
                        // measured at size 14 within 400, and 20 is added, so a 90-wide title
                        // gives a left margin of 110.
                        if (this.m_clsChargedMainAPIModel.CouponInfo.IsNotification &&
                            !String.IsNullOrEmpty(this.lblCouponInfoTitle.Text))
                        {
                            // 너비 설정
                            dbWidth = RenvoVio.X.Base.UI.Shared.TextUtils.GetTextSize(this.lblCouponInfoTitle.Text, 400, 14, null);
                            dbWidth = (dbWidth + 20); // 타이틀 여백
                            this.imgvCouponInfoNew.Margin = new Thickness(dbWidth, 0, 0, 0);
                            this.imgvCouponInfoNew.IsVisible = true;
                        }
                        else
                        {
                            this.imgvCouponInfoNew.IsVisible = false;
                        }
                    }
                    else
                    {
                        this.LineCouponInfo.IsVisible = false;
                        this.GridCouponInfo.IsVisible = false;
                    }
                }
                if (intShowInfoCount > 0)
                {
                    this.GridStateBoard.IsVisible = true;
                    this.StackLayoutGridStateBoard.IsVisible = true;
                    this.btnRounderStateBoard.IsVisible = true;

                    // Each row is 48 high. The dashboard plus a coupon gives 3 rows, so both the
                    // board and its rounded button get a height of 144.
                    this.GridStateBoard.HeightRequest = 48 * intShowInfoCount;
                    this.btnRounderStateBoard.HeightRequest = 48 * intShowInfoCount;
                    if (intShowInfoCount > 1)
                    {
                        this.LineTotalMissionChange.IsVisible = true;
                    }
                    else
                    {
                        this.LineTotalMissionChange.IsVisible = true;
                    }
                    if (intShowInfoCount > 2)
                    {
                        this.LineTotalWelveTraChange.IsVisible = true;
                    }
                    else
                    {
                        this.LineTotalWelveTraChange.IsVisible = true;
                    }
                }
                else
                {
                    // With no rows counted, the board, its container and the rounded button are
                    // all hidden.
                    this.GridStateBoard.IsVisible = false;
                    this.StackLayoutGridStateBoard.IsVisible = false;
                    this.btnRounderStateBoard.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Outer로 알림
                EvtSetVisibleTabBlank?.Invoke(this, false);
                // A failure part way through can leave some board rows updated and others
                // unchanged before the tab-blank event and the log entry.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 쿠폰 표시
        /// </summary>
        private void SetCouponInfoView()
        {
            try
            {
                // Both checks only return. The method changes no view state; the coupon row is
                // shown or hidden in SetStateBoardView.
                if (this.m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (this.m_clsChargedMainAPIModel.CouponInfo == null)
                {
                    // 미표시
                    return;
                }
            }
            catch (Exception ex)
            {
                // Outer로 알림
                EvtSetVisibleTabBlank?.Invoke(this, false);
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 마케팅정보 표시
        /// </summary>
        private void SetMarketingView()
        {
            try
            {
                if (this.m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                // A null ChallengeContentList returns before any binding, leaving both marketing
                // lists as they were.
                if (this.m_clsChargedMainAPIModel.ChallengeContentList == null)
                {
                    return;
                }
                // Created once, like the weekly template, so handlers and binding models are wired
                // only through this single factory.
                if (m_DataTemplateMarketingInfo == null)
                {
                    // One factory serves both the list and its clone. Each created cell attaches
                    // the marketing button handler and resets both lists' CellBindingModels to the
                    // same object from this cell's GetUrlImage.
                    m_DataTemplateMarketingInfo = (() =>
                    {
                        InChallengeMarketingListViewCell cylerioWelveTraListViewCell = new InChallengeMarketingListViewCell();
                        cylerioWelveTraListViewCell.EvtMarketingInfoButton_Clicked += this.InChallengeMarketingListViewCell_EvtMarketingInfoButton_Clicked;
                        this.StackLayoutMarketingList.CellBindingModels = cylerioWelveTraListViewCell.GetUrlImage();
                        this.StackLayoutMarketingListClone.CellBindingModels = this.StackLayoutMarketingList.CellBindingModels;
                        return cylerioWelveTraListViewCell;
                    });
                    // Two DataTemplate instances wrap the same factory, so cells in either list
                    // get the same handler and update the same shared models.
                    this.StackLayoutMarketingList.ItemTemplate = new DataTemplate(this.m_DataTemplateMarketingInfo);
                    this.StackLayoutMarketingListClone.ItemTemplate = new DataTemplate(this.m_DataTemplateMarketingInfo);
                }
                this.StackLayoutMarketingList.ItemsSource = this.m_clsChargedMainAPIModel.ChallengeContentList;
                this.StackLayoutMarketingList.Spacing = 8;
                // The background colour is read from DefaultResource by key and cast to Color. A
                // missing key or a value of another type throws, and the catch below handles it.
                this.StackLayoutMarketingList.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];
                // clone
                this.StackLayoutMarketingListClone.ItemsSource = this.m_clsChargedMainAPIModel.ChallengeContentList;
                this.StackLayoutMarketingListClone.Spacing = this.StackLayoutMarketingList.Spacing;
                this.StackLayoutMarketingListClone.BackgroundColor = this.StackLayoutMarketingList.BackgroundColor;
            }
            catch (Exception ex)
            {
                // Outer로 알림
                EvtSetVisibleTabBlank?.Invoke(this, false);
                // If the colour lookup fails, the clone has already received its items but not its
                // spacing or background.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 추가정보 표시
        /// </summary>
        private void SetAdditionInfoView()
        {
            try
            {
                if (this.m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                // A null ChallengeAdditionInfoList returns without touching either list, so
                // earlier contents stay bound.
                if (this.m_clsChargedMainAPIModel.ChallengeAdditionInfoList == null)
                {
                    return;
                }
                // As with marketing, the factory is created once and shared by both lists. The
                // clone's CellBindingModels points at the same object as the main list's.
                if (m_DataTemplateAdditionInfo == null)
                {
                    m_DataTemplateAdditionInfo = (() =>
                    {
                        InChallengeAdditionInfoListViewCell cylerioWelveTraListViewCell = new InChallengeAdditionInfoListViewCell();
                        cylerioWelveTraListViewCell.EvtAdditionInfoButton_Clicked += this.InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked;
                        this.StackLayoutAdditionInfoList.CellBindingModels = cylerioWelveTraListViewCell.GetUrlImage();
                        this.StackLayoutAdditionInfoListClone.CellBindingModels = this.StackLayoutAdditionInfoList.CellBindingModels;
                        return cylerioWelveTraListViewCell;
                    });
                    this.StackLayoutAdditionInfoList.ItemTemplate = new DataTemplate(this.m_DataTemplateAdditionInfo);
                    this.StackLayoutAdditionInfoListClone.ItemTemplate = new DataTemplate(this.m_DataTemplateAdditionInfo);
                }
                // Both lists are given the same ChallengeAdditionInfoList instance on every call,
                // so they always show the same items.
                this.StackLayoutAdditionInfoList.ItemsSource = this.m_clsChargedMainAPIModel.ChallengeAdditionInfoList;
                this.StackLayoutAdditionInfoListClone.ItemsSource = this.m_clsChargedMainAPIModel.ChallengeAdditionInfoList;
            }
            catch (Exception ex)
            {
                // Outer로 알림
                EvtSetVisibleTabBlank?.Invoke(this, false);
                // Same handling as the other methods: the outer view is told through
                // EvtSetVisibleTabBlank with false, then the exception text is logged.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
