/*
 * Fills the premium in-challenge dashboard from the model held in m_clsChargedMainAPIModel: the
 * daily and weekly mission lists, the weekly title, the state board counters and coupon row, the
 * marketing and addition-info lists (each with a clone), and the start or end banner. Every method
 * reads only that shared model and writes straight to named controls, so the model must be
 * assigned before any of them is called. List setters build their cell factory once, keep it in a
 * field, and then only replace ItemsSource on later calls. Most methods catch any exception, raise
 * EvtSetVisibleTabBlank with false and send the exception text to ServerLog;
 * SetChallengeStartEndView has no such guard.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        /// <summary>
        /// 데일리 미션 목록 설정
        /// </summary>
        private void SetDailyMissionView()
        {
            try
            {
                // Each null check on the path to DailyMissionList returns early without clearing
                // ItemsSource, so a model with no list leaves whatever rows the previous call
                // bound still on screen.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents.DailyMissionList == null)
                {
                    return;
                }

                // The factory and its DataTemplate are created only on the first call that reaches
                // here; the cached field stops later calls from attaching a second template and a
                // second set of click handlers.
                if (m_DataTemplateDailyMission == null)
                {
                    // The lambda runs once for every cell the list builds, so each cell gets its
                    // own subscription to both the content and right button events, routed to the
                    // shared handlers of this view.
                    m_DataTemplateDailyMission = () =>
                    {
                        InChallengePremiumListViewCell xell = new InChallengePremiumListViewCell();

                        xell.evtContentButton_Clicked += new EventHandler(InChallengePremiumListViewCell_EvtContentButton_Clicked);
                        xell.evtRightButton_Clicked += new EventHandler(InChallengePremiumListViewCell_EvtRightButton_Clicked);

                        // CellBindingModels is overwritten by every cell the factory builds, so
                        // after a bind it holds the GetUrlImage result of the most recently
                        // created cell.
                        StackLayoutDailyMissionList.CellBindingModels = xell.GetUrlImage();

                        return xell;
                    };

                    StackLayoutDailyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateDailyMission);
                }

                // ItemsSource is set after the template, so the cells built for these items come
                // from the factory above and carry its handlers.
                StackLayoutDailyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.DailyMissionList;
            }
            catch (Exception ex)
            {
                // On any failure the tab-blank event is raised with false before the exception is
                // logged as an "appdebug" entry.
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 위클리 미션 목록 설정
        /// </summary>
        private void SetWeeklyMissionView()
        {
            try
            {
                // Same early-return chain as the daily list: without WeeklyMissionList neither the
                // title nor the rows change.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList == null)
                {
                    return;
                }

                // The resource text has its #COUNT# token replaced by WeekNum; with WeekNum 3 the
                // token becomes "3".
                lblWeeklyMissionTitle.Text = $"{AppResources.challenge_main_inchallenge_premium_4.Replace("#COUNT#", m_clsChargedMainAPIModel.Contents.WeekNum.ToString())}";

                // The title is measured at size 16 with a 10000 limit so the width is not capped
                // by wrapping; the subtitle is then pushed to start just after it. A title
                // measuring 120 gives a left margin of 149 on Android and 140 on other platforms.
                double dSize = TextUtils.GetTextSize(lblWeeklyMissionTitle.Text, 10000, 16, null);

                if (Device.RuntimePlatform == "Android")
                {
                    dSize = dSize + 29;
                }
                else
                {
                    dSize = dSize + 20;
                }

                lblWeeklyMissionSubTitle.Margin = new Thickness(dSize, 0, 0, 0);

                string strWeekString = m_clsChargedMainAPIModel.Contents.WeekString;

                // An empty WeekString leaves the subtitle with the text it already had, so a stale
                // " - ..." suffix from an earlier bind can remain.
                if (!string.IsNullOrEmpty(strWeekString))
                {
                    lblWeeklyMissionSubTitle.Text = $" - {strWeekString}";
                }

                // Uses the same build-once factory pattern as the daily list, wiring the same two
                // handlers to each weekly cell.
                if (m_DataTemplateWeeklyMission == null)
                {
                    m_DataTemplateWeeklyMission = () =>
                    {
                        InChallengePremiumListViewCell xell = new InChallengePremiumListViewCell();

                        xell.evtContentButton_Clicked += new EventHandler(InChallengePremiumListViewCell_EvtContentButton_Clicked);
                        xell.evtRightButton_Clicked += new EventHandler(InChallengePremiumListViewCell_EvtRightButton_Clicked);

                        StackLayoutWeeklyMissionList.CellBindingModels = xell.GetUrlImage();

                        return xell;
                    };

                    StackLayoutWeeklyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateWeeklyMission);
                }

                StackLayoutWeeklyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.WeeklyMissionList;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetDashboardData()
        {
            try
            {
                // Without a model nothing changes, so the three dashboard buttons and the cover
                // keep their current state.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // The start-date check runs only when the start string is present; otherwise the
                // buttons and cover keep their current state.
                if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString))
                {
                    DateTime dtStartDate = DateTime.Now;
                    DateTime dtNow = DateTime.Now;

                    // Midnight is appended so both strings parse as full date-times. If TryParse
                    // fails the out value becomes default(DateTime), not the DateTime.Now set
                    // above, so an unreadable start date never counts as future, while an
                    // unreadable ToDayString makes any readable start date count as future.
                    DateTime.TryParse($"{m_clsChargedMainAPIModel.ChallengeStartDateString} {"00:00:00"}", out dtStartDate);
                    DateTime.TryParse($"{m_clsChargedMainAPIModel.ToDayString} {"00:00:00"}", out dtNow);

                    // Only the date parts are compared. A start date after the model's today
                    // disables the change-ratio, mission and coupon buttons and shows the cover
                    // over the state board.
                    if (dtStartDate.Date > dtNow.Date)
                    {
                        btnTotalWelveTraChange.IsEnabled = false;
                        btnTotalMissionChange.IsEnabled = false;
                        btnTotalCoupon.IsEnabled = false;

                        btnRounderStateBoardCover.IsVisible = true;
                    }
                    else
                    {
                        // On or after the start date the three buttons are enabled again and the
                        // cover is hidden, undoing a previous pre-start state.
                        btnTotalWelveTraChange.IsEnabled = true;
                        btnTotalMissionChange.IsEnabled = true;
                        btnTotalCoupon.IsEnabled = true;

                        btnRounderStateBoardCover.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 스테이트 보드 뷰 설정
        /// </summary>
        private void SetStateBoardView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // nViewCount counts the rows shown in the state board; every row takes 48 units of
                // height further down.
                int nViewCount = 0; 

                if (m_clsChargedMainAPIModel.DashBoard != null)
                {
                    string strChangeRatio = string.Empty;
                    string strMissionChange = string.Empty;

                    // The ratio is formatted with no decimals and the mission count with at most
                    // one, each followed by a resource suffix; 12.6 gives "13" and 2.5 gives
                    // "2.5", while 3.0 gives "3".
                    strChangeRatio = $"{String.Format("{0:0}", m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio)}{AppResources.common_string_5}";
                    strMissionChange = $"{String.Format("{0:0.#}", m_clsChargedMainAPIModel.DashBoard.TotalMissionCount)}{AppResources.common_string_51}";

                    // A ratio equal to -999 shows a dash instead of the formatted number.
                    if (m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio == -999)
                    {
                        lblTotalWelveTraChange.Text = "-";
                    }
                    else
                    {
                        if ((int)m_clsChargedMainAPIModel.DashBoard.TotalChangeRatio == 0)
                        {
                            lblTotalWelveTraChange.Text = strChangeRatio;
                        }
                        else
                        {
                            lblTotalWelveTraChange.Text = strChangeRatio;
                        }
                    }

                    // A mission count of exactly zero shows a dash; any other value shows the
                    // formatted text.
                    if (m_clsChargedMainAPIModel.DashBoard.TotalMissionCount != 0)
                    {
                        lblTotalMissionChange.Text = strMissionChange;
                    }
                    else
                    {
                        lblTotalMissionChange.Text = "-";
                    }

                    // The dashboard always contributes two rows, the ratio row and the mission
                    // row, whatever their values.
                    nViewCount++;

                    nViewCount++;

                    GridTotalWelveTraChange.IsVisible = true;
                    GridTotalMissionChange.IsVisible = true;
                }

                // The coupon row counts toward the board only when a web view URL is present; with
                // a null CouponInfo the coupon line and grid keep their previous visibility.
                if (m_clsChargedMainAPIModel.CouponInfo != null)
                {
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl))
                    {
                        LineCouponInfo.IsVisible = true;
                        GridCouponInfo.IsVisible = true;

                        nViewCount++;

                        double dbWidth = 0;

                        // The "new" badge sits to the right of the coupon title: the title is
                        // measured at size 14 within 400 and 20 is added, so a title measuring 100
                        // gives a left margin of 120. With no title text the badge is hidden.
                        if (m_clsChargedMainAPIModel.CouponInfo.IsNotification)
                        {
                            if (!string.IsNullOrEmpty(lblCouponInfoTitle.Text))
                            {
                                dbWidth = TextUtils.GetTextSize(lblCouponInfoTitle.Text, 400, 14, null);

                                dbWidth = dbWidth + 20;

                                imgvCouponInfoNew.Margin = new Thickness(dbWidth, 0, 0, 0);

                                imgvCouponInfoNew.IsVisible = true;
                            }
                            else
                            {
                                imgvCouponInfoNew.IsVisible = false;
                            }
                        }
                        else
                        {
                            imgvCouponInfoNew.IsVisible = false;
                        }
                    }
                    else
                    {
                        LineCouponInfo.IsVisible = false;
                        GridCouponInfo.IsVisible = false;
                    }
                }

                // Board and rounded button heights follow the row count: dashboard plus coupon
                // gives 3 rows and a height of 144, dashboard alone gives 96.
                if (nViewCount > 0)
                {
                    GridStateBoard.IsVisible = true;
                    StackLayoutGridStateBoard.IsVisible = true;
                    btnRounderStateBoard.IsVisible = true;

                    GridStateBoard.HeightRequest = 48 * nViewCount;
                    btnRounderStateBoard.HeightRequest = 48 * nViewCount;

                    if (nViewCount > 1)
                    {
                        LineTotalMissionChange.IsVisible = true;
                    }
                    else
                    {
                        LineTotalMissionChange.IsVisible = true;
                    }

                    if (nViewCount > 2)
                    {
                        LineTotalWelveTraChange.IsVisible = true;
                    }
                    else
                    {
                        LineTotalWelveTraChange.IsVisible = true;
                    }
                }
                else
                {
                    // With no rows at all the board, its stack and its rounded button are all
                    // hidden.
                    GridStateBoard.IsVisible = false;
                    StackLayoutGridStateBoard.IsVisible = false;
                    btnRounderStateBoard.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 유의사항 뷰 설정
        /// </summary>
        private void SetCouponInfoView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.CouponInfo == null)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 마케팅 정보 목록 설정
        /// </summary>
        private void SetMarketingView()
        {
            try
            {
                // Without the model or ChallengeContentList the marketing lists keep their
                // previous contents.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.ChallengeContentList == null)
                {
                    return;
                }

                // One factory feeds two DataTemplates, so the main list and its clone build
                // identical cells wired to the same marketing click handler and sharing one
                // CellBindingModels value.
                if (m_DataTemplateMarketingInfo == null)
                {
                    m_DataTemplateMarketingInfo = () =>
                    {
                        InChallengeMarketingListViewCell xell = new InChallengeMarketingListViewCell();
                        xell.EvtMarketingInfoButton_Clicked += new EventHandler<ChallengeContent>(InChallengeMarketingListViewCell_EvtMarketingInfoButton_Clicked);
                        StackLayoutMarketingList.CellBindingModels = xell.GetUrlImage();
                        StackLayoutMarketingListClone.CellBindingModels = StackLayoutMarketingList.CellBindingModels;

                        return xell;
                    };

                    StackLayoutMarketingList.ItemTemplate = new DataTemplate(m_DataTemplateMarketingInfo);
                    StackLayoutMarketingListClone.ItemTemplate = new DataTemplate(m_DataTemplateMarketingInfo);
                }

                // Both lists are bound to the same ChallengeContentList. The clone copies spacing
                // and background from the main list, so the main list must be set first or the
                // clone would take the old values.
                StackLayoutMarketingList.ItemsSource = m_clsChargedMainAPIModel.ChallengeContentList;
                StackLayoutMarketingList.Spacing = 8;
                // The background comes from DefaultResource["COLOR_BACKGROUND_ACTIVE"]; the cast
                // throws if that entry is missing or not a Color, and the catch below then handles
                // it.
                StackLayoutMarketingList.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];

                StackLayoutMarketingListClone.ItemsSource = m_clsChargedMainAPIModel.ChallengeContentList;
                StackLayoutMarketingListClone.Spacing = StackLayoutMarketingList.Spacing;
                StackLayoutMarketingListClone.BackgroundColor = StackLayoutMarketingList.BackgroundColor;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 일정 목록 설정
        /// </summary>
        private void SetAdditionInfoView()
        {
            try
            {
                // Without the model or ChallengeAdditionInfoList both addition-info lists keep
                // what they had.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList == null)
                {
                    return;
                }

                // As with the marketing lists, a single factory serves both the list and its
                // clone, and each cell's click is routed to
                // InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked.
                if (m_DataTemplateAdditionInfo == null)
                {
                    m_DataTemplateAdditionInfo = () =>
                    {
                        InChallengeAdditionInfoListViewCell xell = new InChallengeAdditionInfoListViewCell();
                        xell.EvtAdditionInfoButton_Clicked += new EventHandler<ChallengeAdditionInfo>(InChallengeTimeListViewCell_EvtAdditionInfoButton_Clicked);
                        StackLayoutAdditionInfoList.CellBindingModels = xell.GetUrlImage();
                        StackLayoutAdditionInfoListClone.CellBindingModels = StackLayoutAdditionInfoList.CellBindingModels;

                        return xell;
                    };

                    StackLayoutAdditionInfoList.ItemTemplate = new DataTemplate(m_DataTemplateAdditionInfo);
                    StackLayoutAdditionInfoListClone.ItemTemplate = new DataTemplate(m_DataTemplateAdditionInfo);
                }

                // The clone receives the same list instance, so both views show identical rows.
                StackLayoutAdditionInfoList.ItemsSource = m_clsChargedMainAPIModel.ChallengeAdditionInfoList;
                StackLayoutAdditionInfoListClone.ItemsSource = m_clsChargedMainAPIModel.ChallengeAdditionInfoList;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 시작
        /// </summary>
        private void SetChallengeStartEndView()
        {
            // This method has no try/catch, so any exception raised while laying out the banner
            // reaches the caller instead of the tab-blank event.
            if (m_clsChargedMainAPIModel == null)
            {
                return;
            }

            bool bUseNewType = false;
            bool bStartView = false;
            bool bEndView = false;

            // An image version above 3 selects the newer banner made of pnlStartViewNew and
            // pnlStartViewNewSub; version 3 or lower uses pnlStartView. For example, version 4
            // picks the new layout.
            if (m_clsChargedMainAPIModel.MainDashBoardImageVersion > 3)
            {
                bUseNewType = true;
            }

            // The addition-info list and its clone are shown in both branches. An empty
            // MainDashBoardImage hides only the old panel; otherwise the old panel shows only for
            // the old type and all new panels are reset to hidden, to be reopened further down.
            if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
            {
                StackLayoutAdditionInfoList.IsVisible = true;
                StackLayoutAdditionInfoListClone.IsVisible = StackLayoutAdditionInfoList.IsVisible;
                pnlStartView.IsVisible = false;
            }
            else
            {
                StackLayoutAdditionInfoList.IsVisible = true;
                StackLayoutAdditionInfoListClone.IsVisible = StackLayoutAdditionInfoList.IsVisible;

                if (bUseNewType)
                {
                    pnlStartView.IsVisible = false;
                }
                else
                {
                    pnlStartView.IsVisible = true;
                }

                pnlStartViewNew.IsVisible = false;
                pnlStartViewNewSub.IsVisible = false;
                GridStartViewNewSubTitle.IsVisible = false;
            }

            // Section visibility follows list counts, so an empty list hides its section just like
            // a null one.
            if (m_clsChargedMainAPIModel.Contents != null)
            {
                if (m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList != null && m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList.Count > 0)
                {
                    StackLayoutCurriculumMissionCategoryCardList.IsVisible = true;
                }
                else
                {
                    StackLayoutCurriculumMissionCategoryCardList.IsVisible = false;
                }

                // The daily title is shown when either the daily list or the behavior list has
                // items; two empty lists hide it.
                if ((m_clsChargedMainAPIModel.Contents.DailyMissionList != null && m_clsChargedMainAPIModel.Contents.DailyMissionList.Count > 0) || (m_clsChargedMainAPIModel.Contents.BehaviorMissionList != null && m_clsChargedMainAPIModel.Contents.BehaviorMissionList.Count > 0))
                {
                    GridDailyMissionTitle.IsVisible = true;
                }
                else
                {
                    GridDailyMissionTitle.IsVisible = false;
                }

                if (m_clsChargedMainAPIModel.Contents.BehaviorMissionList != null && m_clsChargedMainAPIModel.Contents.BehaviorMissionList.Count > 0)
                {
                    StackLayoutBehaviorMissionList.IsVisible = true;
                }
                else
                {
                    StackLayoutBehaviorMissionList.IsVisible = false;
                }

                if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null && m_clsChargedMainAPIModel.Contents.DailyMissionList.Count > 0)
                {
                    StackLayoutDailyMissionList.IsVisible = true;
                }
                else
                {
                    StackLayoutDailyMissionList.IsVisible = false;
                }

                if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null && m_clsChargedMainAPIModel.Contents.WeeklyMissionList.Count > 0)
                {
                    GridWeeklyMissionTitle.IsVisible = true;
                }
                else
                {
                    GridWeeklyMissionTitle.IsVisible = false;
                }
            }
            else
            {
                StackLayoutCurriculumMissionCategoryCardList.IsVisible = false;

                GridDailyMissionTitle.IsVisible = false;
                GridWeeklyMissionTitle.IsVisible = false;
            }

            // The coupon line and grid are only switched on here and never off; hiding them is
            // left to SetStateBoardView.
            if (m_clsChargedMainAPIModel.CouponInfo != null && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl))
            {
                LineCouponInfo.IsVisible = true;
                GridCouponInfo.IsVisible = true;
            }

            // The backdrop default height is chosen from the two constants before
            // SetBackDropVisibleViewSize is called below.
            if (m_clsChargedMainAPIModel.HasNewChallengeContent)
            {
                m_dBACKDROPVIEW_DEFAULT_HEIGHT = BACKDROPVIEW_NEWCONTENT_HEIGHT;
            }
            else
            {
                m_dBACKDROPVIEW_DEFAULT_HEIGHT = BACKDROPVIEW_TOPBUTTON_HEIGHT;
            }

            // The backdrop is sized and shown when either the addition-info list or the content
            // list has items; with neither, the backdrop and its clone are hidden.
            if ((m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0) ||
                (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0))
            {
                SetBackDropVisibleViewSize();
            }
            else
            {
                gridBackDrop.IsVisible = false;
                gridBackDropClone.IsVisible = false;
            }

            // bStartView is true when the start date is after the model's today. The same TryParse
            // fallback applies: an unreadable ToDayString becomes default(DateTime), so any
            // readable start date counts as future.
            if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString))
            {
                DateTime dtStartDate = DateTime.Now;
                DateTime dtNow = DateTime.Now;

                DateTime.TryParse($"{m_clsChargedMainAPIModel.ChallengeStartDateString} {"00:00:00"}", out dtStartDate);
                DateTime.TryParse($"{m_clsChargedMainAPIModel.ToDayString} {"00:00:00"}", out dtNow);

                if (dtStartDate.Date > dtNow.Date)
                {
                    bStartView = true;
                }
            }

            // The 23:59:59 time is dropped by the Date comparison, so a challenge counts as ended
            // only from the day after its end date; ending today keeps bEndView false.
            if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeEndDateString))
            {
                DateTime dtEndDate = DateTime.Now;
                DateTime dtNow = DateTime.Now;

                DateTime.TryParse($"{m_clsChargedMainAPIModel.ChallengeEndDateString} {"23:59:59"}", out dtEndDate);
                DateTime.TryParse($"{m_clsChargedMainAPIModel.ToDayString} {"00:00:00"}", out dtNow);

                if (dtEndDate.Date < dtNow.Date)
                {
                    bEndView = true;
                }
            }

            // The panel background and the date border are reset on every call, because the
            // old-type branch below can change both.
            pnlStartView.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];
            btnLayoutStartDateViewBorder.IsVisible = true;

            if (bUseNewType)
            {
                // Banner images span the display width minus 32; both heights start as that width,
                // giving a square image.
                double dbWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;

                double dbImageHeight1 = dbWidth;
                double dbImageHeight2 = dbWidth;

                // Before the start date the new type shows the text image as a square of dbWidth
                // by dbWidth.
                if (bStartView)
                {
                    dbImageHeight2 = dbWidth;

                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardTextImage))
                    {
                        pnlStartViewNew.IsVisible = true;

                        imgvStartViewNew.WidthRequest = dbWidth;
                        imgvStartViewNew.HeightRequest = dbImageHeight2;

                        try
                        {
                            // A string that cannot be made into a Uri leaves the previous Source
                            // in place; the empty catch swallows any failure while assigning it.
                            if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardTextImage, UriKind.RelativeOrAbsolute, out var result))
                            {
                                imgvStartViewNew.Source = result;
                            }
                        }
                        catch
                        {
                        }
                        
                        if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString2))
                        {
                            gridStartDateNew.IsVisible = true;

                            // The start-date pill is the text width plus 64, centred by equal side
                            // margins: a 343 wide banner with text measuring 150 gives a 214 pill
                            // and 64.5 on each side. The 80 margin applies only if the width is
                            // not positive.
                            double dbStartDateGirdWidth = TextUtils.GetTextSize(m_clsChargedMainAPIModel.ChallengeStartDateString2, 40000, BACKDROPVIEW_TOPBUTTON_HEIGHT, null) + 64;
                            double dbStartDateGirdMargin = 80;

                            // The top offset is a fixed fraction of the square image height, so it
                            // scales with the display width.
                            double dbStartDateGirdMarginTop = 0.32069972157478333300621211993483 * dbImageHeight1;

                            if (dbStartDateGirdWidth > 0)
                            {
                                dbStartDateGirdMargin = (dbWidth - dbStartDateGirdWidth) / 2;
                            }

                            gridStartDateNew.Margin = new Thickness(dbStartDateGirdMargin, dbStartDateGirdMarginTop, dbStartDateGirdMargin, 4);
                        }
                        else
                        {
                            gridStartDateNew.IsVisible = false;
                        }
                    }

                    // Sub 이미지
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                    {
                        // The sub image uses a fixed ratio of the width; a width of 343 gives a
                        // height of about 420.
                        dbImageHeight2 = dbWidth * 1.2244898080825806;

                        GridStartViewNewSubTitle.IsVisible = true;
                        pnlStartViewNewSub.IsVisible = true;

                        imgvStartViewNewSub.WidthRequest = dbWidth;
                        imgvStartViewNewSub.HeightRequest = dbImageHeight2;

                        try
                        {
                            if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out var result))
                            {
                                imgvStartViewNewSub.Source = result;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // After the end date the new type shows only the main image, at half the width
                    // in height; 343 wide gives 171.5.
                    if (bEndView)
                    {
                        dbImageHeight1 = dbWidth / 2;

                        // 종료 이미지
                        if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                        {
                            pnlStartViewNewSub.IsVisible = true;

                            imgvStartViewNewSub.WidthRequest = dbWidth;
                            imgvStartViewNewSub.HeightRequest = dbImageHeight1;

                            try
                            {
                                if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out var result))
                                {
                                    imgvStartViewNewSub.Source = result;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // Between start and end the new type hides both new panels and returns
                        // early, skipping the rest of the method.
                        pnlStartViewNew.IsVisible = false;
                        pnlStartViewNewSub.IsVisible = false;

                        return;
                    }
                }
            }
            else
            {
                // The old type starts from a banner of width minus 32 and half that width in
                // height.
                double dbWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                double dbHeight = (dbWidth / 2);

                // Before the start the date stack is shown; when the nickname flag is set the
                // image, text label and new panel are hidden so only the date remains.
                if (bStartView)
                {
                    stackLayoutStartDateView.IsVisible = true;
                    
                    if(m_clsChargedMainAPIModel.IsUseFinishNickName)
                    {
                        imgvStartView.IsVisible = false;
                        lblStartView2.IsVisible = false;
                        pnlStartViewNew.IsVisible = false;
                    }
                }
                else
                {
                    // After the start with the nickname flag, the image is taller by a fixed
                    // ratio, the date border is hidden and the panel turns transparent; in every
                    // after-start case the date stack is hidden and the image shown.
                    if (m_clsChargedMainAPIModel.IsUseFinishNickName)
                    {
                        dbHeight = (dbWidth * 0.8921282887458801);
                        imgvStartView.IsVisible = true;
                        btnLayoutStartDateViewBorder.IsVisible = false;
                        pnlStartView.BackgroundColor = Color.Transparent;
                    }

                    stackLayoutStartDateView.IsVisible = false;
                    imgvStartView.IsVisible = true;
                }
                
                // These sizes are replaced below when a text image string is present.
                imgvStartView.WidthRequest = dbWidth;
                imgvStartView.HeightRequest = dbHeight;

                try
                {
                    // An empty or unparsable MainDashBoardImage fails TryCreate, so the old Source
                    // stays.
                    if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out var result))
                    {
                        imgvStartView.Source = result;
                    }
                }
                catch
                {

                }

                // In the old layout MainDashBoardTextImage is shown as label text, and the image
                // is resized to 230/300 of the width, so 343 wide becomes about 263 high.
                if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardTextImage))
                {
                    lblStartView2.IsVisible = true;
                    lblStartView2.Text = m_clsChargedMainAPIModel.MainDashBoardTextImage;

                    dbWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                    dbHeight = (dbWidth * 230 / 300);

                    imgvStartView.WidthRequest = dbWidth;
                    imgvStartView.HeightRequest = dbHeight;

                    double dbDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                    string strStartView2 = m_clsChargedMainAPIModel.MainDashBoardTextImage;

                    // nLimitLine estimates how many lines the label needs; it stays 1 if the text
                    // gives no parts.
                    int nLimitLine = 1;

                    if (!string.IsNullOrEmpty(strStartView2))
                    {
                        string[] strSplitLines = strStartView2.Split('\n');

                        if (strSplitLines != null && strSplitLines.Length > 0)
                        {
                            // The base count is the number of lines, so one line with no breaks
                            // starts at 1. Each part then adds one line for every extra row it
                            // wraps to at 18pt within the display width minus 64.
                            nLimitLine = strSplitLines.Length;

                            foreach (string splitString in strSplitLines)
                            {
                                if (!string.IsNullOrEmpty(splitString))
                                {
                                    // Each part is measured at size 18 and divided by the display
                                    // width minus 64. On a 375 display a part measuring 700 gives
                                    // 700 / 311 = 2.25, truncated to 2, plus 1 gives 3 rows,
                                    // adding 2 lines.
                                    int nLimitLine2 = (int)(TextUtils.GetTextSize(splitString, 40000, 18, null) / (dbDisplayWidth - 64)) + 1;

                                    if (nLimitLine2 < 1)
                                    {
                                        nLimitLine2 = 1;
                                    }

                                    if(nLimitLine2 > 1)
                                    {
                                        nLimitLine += (nLimitLine2 - 1);
                                    }
                                }
                            }
                        }
                    }

                    lblStartView2.WidthRequest = dbWidth;
                    // Each estimated line gets 17 units of height: two parts with one wrapping to
                    // 3 rows give 4 lines and a height of 68.
                    lblStartView2.HeightRequest = nLimitLine * 17;
                }
                else
                {
                    lblStartView2.IsVisible = false;
                }

                // The nickname shows only with the flag set, a non-empty nickname and a start date
                // that has already come.
                if (m_clsChargedMainAPIModel.IsUseFinishNickName && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.NickName) && !bStartView)
                {
                    lblNickName.IsVisible = true;

                    string strNickName = m_clsChargedMainAPIModel.NickName;

                    if(!string.IsNullOrEmpty(strNickName))
                    {
                        // Line breaks become spaces so the name fits the fixed single-line height
                        // of 22 set below.
                        strNickName = strNickName.Replace("\n", " ");
                    }
                    
                    lblNickName.Text = strNickName;

                    dbWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                    // The top margin scales with the width at 95/343, so a 343 wide banner places
                    // the name 95 down; the left, right and bottom margins are kept.
                    dbHeight = (dbWidth * 95 / 343);

                    lblNickName.Margin = new Thickness(lblNickName.Margin.Left, dbHeight, lblNickName.Margin.Right, lblNickName.Margin.Bottom);

                    lblNickName.WidthRequest = dbWidth - 32;
                    lblNickName.HeightRequest = 22;
                }
                else
                {
                    lblNickName.IsVisible = false;
                }
            }
        }
    }
}
