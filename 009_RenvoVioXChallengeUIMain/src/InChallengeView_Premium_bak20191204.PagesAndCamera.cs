/*
 * Decides, from the charged main API model, which mission lists, start and end panels, coupon row
 * and backdrop sheet the premium in-challenge dashboard shows, and sizes their images and labels
 * from the display width. SetChallengeStartEndView sets visibility and calls
 * SetBackDropVisibleViewSize, which stores the sheet height and always finishes by collapsing the
 * sheet through OpenBackDropView. Those three share m_fBackdropViewHeight,
 * m_dBACKDROPVIEW_DEFAULT_HEIGHT and m_bIsFixedBackDropBottom, so the default height must be
 * chosen before the sheet is sized. Mission detail pages are built on the main thread and handed
 * to the host through evtShowPage, while the camera part handles capture, permission prompts and
 * message-box answers for mission deletion or app settings. Most methods log exceptions through
 * ServerLog and raise EvtSetVisibleTabBlank with false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Interface;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using System.Net.Http;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Media;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak20191204 : ContentView

    {
        /// <summary>
        /// 챌린지 시작&종료일 등에 상황에 따른 메인 화면 처리~!! (20190123)
        /// </summary>
        private void SetChallengeStartEndView()
        {
            // Every later branch reads from the model, so nothing on screen changes until it is
            // loaded.
            if (m_clsChargedMainAPIModel == null) return;

            bool bIsMainDashImage = false;
            bool bIsStartView = false;
            bool bIsEndView = false;
            // A version of 4 or higher selects the newer panels (pnlStartViewNew and
            // pnlStartViewNewSub). Version 3 or lower keeps the older pnlStartView with
            // lblStartView2.
            if (m_clsChargedMainAPIModel.MainDashBoardImageVersion > 3)
            {
                bIsMainDashImage = true;
            }

            /// 0. 기존 화면
            if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
            {
                // With no dashboard image the mission lists are the main content. Each title grid
                // shows only when its list has items, but the list stacks below are made visible
                // either way.
                if (m_clsChargedMainAPIModel.Contents != null)
                {
                    if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null && m_clsChargedMainAPIModel.Contents.DailyMissionList.Count > 0)
                    {
                        GridDailyMissionTitle.IsVisible = true;
                    }
                    else
                    {
                        GridDailyMissionTitle.IsVisible = false;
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
                    GridDailyMissionTitle.IsVisible = false;
                    GridWeeklyMissionTitle.IsVisible = false;
                }

                StackLayoutDailyMissionList.IsVisible = true;
                StackLayoutWeeklyMissionList.IsVisible = true;
                StackLayoutAdditionInfoList.IsVisible = true;
                // The clone always copies the original's visibility, so keep the pair in step when
                // changing either one.
                StackLayoutAdditionInfoListClone.IsVisible = StackLayoutAdditionInfoList.IsVisible;
                pnlStartView.IsVisible = false;
            }
            else
            {   /// 1. Start/End View 준비
                // With a dashboard image, the daily and weekly sections are hidden. The newer
                // panels start hidden here and are reopened further down only for a start or end
                // period.
                GridDailyMissionTitle.IsVisible = false;
                StackLayoutDailyMissionList.IsVisible = false;
                GridWeeklyMissionTitle.IsVisible = false;
                StackLayoutWeeklyMissionList.IsVisible = false;
                StackLayoutAdditionInfoList.IsVisible = true;
                StackLayoutAdditionInfoListClone.IsVisible = StackLayoutAdditionInfoList.IsVisible;
                if (bIsMainDashImage == true)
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

            // This only turns the coupon row on. A model without a coupon URL leaves the row as
            // the layout already had it.
            if (m_clsChargedMainAPIModel.CouponInfo != null && !string.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl))
            {
                LineCouponInfo.IsVisible = true;
                GridCouponInfo.IsVisible = true;
               
            }

            // The collapsed backdrop height chosen here is read by SetBackDropVisibleViewSize and
            // OpenBackDropView, so it has to be set before the sheet is sized just below.
            if (m_clsChargedMainAPIModel.HasNewChallengeContent == true)
            {
                m_dBACKDROPVIEW_DEFAULT_HEIGHT = BACKDROPVIEW_NEWCONTENT_HEIGHT;
            }
            else
            {
                m_dBACKDROPVIEW_DEFAULT_HEIGHT = BACKDROPVIEW_TOPBUTTON_HEIGHT;
            }

            // The sheet is built only when there is addition info or marketing content. Otherwise
            // both the scrolling original and its floating clone are hidden.
            if ((m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0) || 
                (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0))
            {   /// 3. 백드롭뷰 처리
                SetBackDropVisibleViewSize();
            }
            else
            {
                gridBackDrop.IsVisible = false;
                gridBackDropClone.IsVisible = false;
            }

            /// 2. 각 시작/종료 여부 처리
            if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString) == false)
            {
                // DateTime.TryParse sets its out value to DateTime.MinValue on failure, so an
                // unparsable start date never counts as a start view. An unparsable today,
                // however, makes any valid start date count as future. Example: a start date one
                // day after today sets bIsStartView.
                DateTime dtTempStart = DateTime.Now;
                DateTime dtTempToday = DateTime.Now;
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out dtTempStart);
                DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtTempToday);
                if (dtTempStart.Date > dtTempToday.Date)
                {
                    bIsStartView = true;
                }
            }

            if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeEndDateString) == false)
            {
                DateTime dtTempEnd = DateTime.Now;
                DateTime dtTempToday = DateTime.Now;
                // Only the Date parts are compared, so the appended 23:59:59 has no effect. An end
                // date one day before today sets bIsEndView. An unparsable end date becomes
                // MinValue, which is before any parsed today.
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeEndDateString + " 23:59:59", out dtTempEnd);
                DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtTempToday);
                if (dtTempEnd.Date < dtTempToday.Date)
                {
                    bIsEndView = true;
                }
            }

            // In the newer layout the start view is checked before the end view. When neither
            // applies, both new panels are hidden and the method returns at once.
            if (bIsMainDashImage == true)
            {

                // The display width minus 32 is the width every image below is sized against. For
                // example, a 375-wide display gives 343.
                float fAppDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;

                double dStartViewImageViewWidth = fAppDisplayWidth;

                /// 시작일때 이미지 셋팅~!! 
                if (bIsStartView == true)
                {
                    /// MainDashBoardTextImage 이미지가 있으면 메시지까지 보여 주자~!
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardTextImage))
                    {
                        this.pnlStartViewNew.IsVisible = true;
                        dStartViewImageViewWidth = (double)fAppDisplayWidth;
                        imgvStartViewNew.WidthRequest = dStartViewImageViewWidth;
                        // The text image is drawn square, so a width of 343 also gives a height of
                        // 343.
                        imgvStartViewNew.HeightRequest = dStartViewImageViewWidth;
                        try
                        {
                            Uri imgURI;
                            // RelativeOrAbsolute accepts relative strings too. If TryCreate fails,
                            // the image keeps its previous source.
                            if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardTextImage, UriKind.RelativeOrAbsolute, out imgURI))
                            {
                                imgvStartViewNew.Source = imgURI;
                            }
                        }
                        catch (Exception) { }

                        if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString2))
                        {
                            this.gridStartDateNew.IsVisible = true;
                            // The date grid is as wide as the measured date text plus 64, and the
                            // side margins center it. Example: text measuring 136 gives a width of
                            // 200, so each margin is (343 - 200) / 2 = 71.5. The top margin is 343
                            // × 0.3207, about 110, which pushes the grid down over the square
                            // image. If the width is not positive, the margins stay at 80.
                            double dStartDateGridWidth = TextUtils.GetTextSize(m_clsChargedMainAPIModel.ChallengeStartDateString2
                            , 40000, BACKDROPVIEW_TOPBUTTON_HEIGHT) + 64;
                            double dStartDateGirdMargin = 80;
                            double dStartDateGridHeight = dStartViewImageViewWidth * (double)0.3206997215747833;
                            if (dStartDateGridWidth > 0)
                            {
                                dStartDateGirdMargin = (fAppDisplayWidth - dStartDateGridWidth) / 2;
                            }
                            gridStartDateNew.Margin = new Thickness(dStartDateGirdMargin, dStartDateGridHeight, dStartDateGirdMargin, 4);
                        }
                        else
                        {
                            this.gridStartDateNew.IsVisible = false;
                        }
                    }
                    /// MainDashBoardImage 이미지가 있으면 보여 주자~!
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                    {
                        // For the start view the sub image keeps the content width and is taller
                        // than it: 343 × 1.2245 is about 420.
                        dStartViewImageViewWidth = (double)fAppDisplayWidth * (double)1.2244898080825806;
                        this.GridStartViewNewSubTitle.IsVisible = true;
                        this.pnlStartViewNewSub.IsVisible = true;
                        imgvStartViewNewSub.WidthRequest = fAppDisplayWidth;
                        imgvStartViewNewSub.HeightRequest = dStartViewImageViewWidth;
                        try
                        {
                            Uri imgURI;
                            if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out imgURI))
                            {
                                imgvStartViewNewSub.Source = imgURI;
                            }
                        }
                        catch (Exception) { }

                    }
                }
                /// 종료일때 이미지 셋팅~!!
                else if (bIsEndView == true)
                {
                    // For the end view only the sub image is filled, at half the content width in
                    // height. A width of 343 gives 171.5.
                    dStartViewImageViewWidth = (double)fAppDisplayWidth * (double)0.5;
                    /// MainDashBoardImage 이미지가 있으면 보여 주자~!
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                    {
                        this.pnlStartViewNewSub.IsVisible = true;
                        imgvStartViewNewSub.WidthRequest = fAppDisplayWidth;
                        imgvStartViewNewSub.HeightRequest = dStartViewImageViewWidth;
                        try
                        {
                            Uri imgURI;
                            if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out imgURI))
                            {
                                imgvStartViewNewSub.Source = imgURI;
                            }
                        }
                        catch (Exception) { }
                    }

                }
                else
                {
                    // Neither a start nor an end period applies, so no new panel is shown. The
                    // return also skips the older label handling.
                    this.pnlStartViewNew.IsVisible = false;
                    this.pnlStartViewNewSub.IsVisible = false;
                    return;
                }
            }
            else
            {
                // The older layout draws the dashboard image at half the content width in height,
                // unless a text message below enlarges it.
                float fAppDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                double dStartViewImageViewWidth = fAppDisplayWidth * (double)0.5;

                #region Start/End View 준비
                /// 시작기간 일때 시작일 보여 주기~!!
                if (bIsStartView == true)
                {
                    // Only a start that has not yet begun shows the start-date strip. The end view
                    // has no separate element in this layout.
                    this.stackLayoutStartDateView.IsVisible = true;
                }
                else
                {
                    this.stackLayoutStartDateView.IsVisible = false;
                }

                imgvStartView.WidthRequest = fAppDisplayWidth;
                imgvStartView.HeightRequest = dStartViewImageViewWidth;
                try
                {
                    Uri imgURI;
                    if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out imgURI))
                    {
                        imgvStartView.Source = imgURI;
                    }
                }
                catch (Exception) { }

                #endregion Start/End View 준비

                // In this layout MainDashBoardTextImage is shown as label text, not loaded as an
                // image URL.
                if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardTextImage) == false)
                {
                    lblStartView2.IsVisible = true;

                    lblStartView2.Text = m_clsChargedMainAPIModel.MainDashBoardTextImage;


                    fAppDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                    // With a message, the image height becomes 230/300 of the width. A width of
                    // 343 gives about 263.
                    dStartViewImageViewWidth = fAppDisplayWidth * (double)230 / (double)300;

                    imgvStartView.WidthRequest = fAppDisplayWidth;
                    imgvStartView.HeightRequest = dStartViewImageViewWidth;

                    // The wrap estimate uses the full display width minus 64, not the 32-less
                    // content width used for the image.
                    float fDevice1Width = ClsInterfaceSettings.getInstance().DisplayWidth;
                    string strTemp = m_clsChargedMainAPIModel.MainDashBoardTextImage;
                    int nHeigh = 1;
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        string[] strTemments = strTemp.Split('\n');
                        if (strTemments != null && strTemments.Length > 0)
                        {
                            // The row count starts at the number of lines. Each line that
                            // wraps onto n rows then adds n - 1. For example, three lines where
                            // one wraps to 2 rows gives 3 + 1 = 4 rows.
                            nHeigh = strTemments.Length;

                            foreach (var strEach in strTemments)
                            {
                                if (!string.IsNullOrEmpty(strEach))
                                {
                                    // The number of rows is the measured text width at 18f divided
                                    // by the available width, truncated, plus one. Example: a
                                    // 375-wide display leaves 311, so a line measuring 500 gives
                                    // (int)(500 / 311) + 1 = 2 rows. A line measuring 200 gives 1
                                    // row.
                                    int n = (int)(TextUtils.GetTextSize(strEach, 40000, 18f) / (fDevice1Width - 64)) + 1;
                                    if (n < 1)
                                    {
                                        n = 1;
                                    }
                                    if (n > 1)
                                    {
                                        nHeigh += n - 1;
                                    }
                                }
                            }
                        }
                    }

                    lblStartView2.WidthRequest = fAppDisplayWidth;
                    // Each estimated row is given 17 units of height, so 4 rows give 68.
                    lblStartView2.HeightRequest = nHeigh * 17;
                    // Returning here keeps the label visible. Without a message the label is
                    // hidden below.
                    return;
                }

                lblStartView2.IsVisible = false;
            }
        }

        /// <summary>
        /// 백드롭뷰의 컨텐츠 뷰의 높이에 따른 길이 재 계산~!
        /// 20181212 캘린더 그리드 추가 관련 틀 변경~! = > 챌린지 컨텐츠 마켓팅 뷰 부분과 함께 백드롭뷰의 백그라운드로 묶여 있던 것을 따로 때오는 작업~!
        /// 그래서 챌린지 마켓팅 뷰 부분과 캘린더 부분은 별개로 움직일 수 있도록 처리해야 한다~!
        /// 마켓팅 뷰는 기존 백그라운드를 적용해 기본 3:2 비율에서 점점 위로 올라간다~! ㅋㅋ 마켓팅 뷰의 아래 900에서는 이동~!
        /// 캘린더의 경우는 Touch 시에 180Dp 만 올라 가도록 처리하는 것으로 한다~!! 
        /// ※ 조건 : 현재 마켓팅 뷰의 크기보다 확장시의 높이가 클 땐 별개로 움직이고 확장시의 높이보다 현재 마켓팅 뷰의 크기가 작을 땐 함께 움지인다~! 
        /// </summary>
        private void SetBackDropVisibleViewSize()
        {
            // The sheet height is built up step by step. It starts from the top button height,
            // adds one item height per addition-info entry, and then adds the marketing view
            // height when there is content.
            try
            {
                if (gridBackDrop != null && gridBackDropClone != null && m_clsChargedMainAPIModel != null)
                {
                    double dBlankPlusContentListsHeight = BACKDROPVIEW_TOPBUTTON_HEIGHT;

                    /// 1. 챌린지 추가 정보 영역
                    if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0)
                    {
                        dBlankPlusContentListsHeight += ADDITIONINFOVIEW_ITEM_HEIGHT * m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count;
                    }
                    /// 2. 챌린지 콘텐츠(마켓팅 뷰) 영역
                    if (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0)
                    {
                        // The marketing view is 4/5 of the content width, and its height is
                        // 0.43636 of that. Example: 343 gives 274.4 wide and about 119.7 high.
                        float dAppDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                        dAppDisplayWidth = dAppDisplayWidth * 4 / 5;
                        // m_dMarketingViewHeight is not reset when the content list is empty. The
                        // cap below then uses whatever value was stored last.
                        m_dMarketingViewHeight = dAppDisplayWidth * (double)0.43636363636363634;
                        dBlankPlusContentListsHeight += m_dMarketingViewHeight;

                        LayoutMarketingView.IsVisible = true;
                        LayoutMarketingViewClone.IsVisible = true;
                    }
                    else
                    {
                        LayoutMarketingView.IsVisible = false;
                        LayoutMarketingViewClone.IsVisible = false;
                    }

                    // The uncapped total is stored first. The floating branch may then lower it.
                    m_fBackdropViewHeight = dBlankPlusContentListsHeight;

                    // If the blank area above the sheet ends before the sheet would start from the
                    // bottom, the whole sheet fits. In that case the sheet is pinned: the
                    // scrolling original is hidden, and the clone is shown at full height with one
                    // row for its top button.
                    if ((gridBackDropTopBlank.Y + gridBackDropTopBlank.Height) < (ScrollMainView.Height - dBlankPlusContentListsHeight))
                    {
                        gridBackDrop.IsVisible = false;
                        Grid.SetRowSpan(btnBackDropTopClone, 1);
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_fBackdropViewHeight));
                        gridBackDropBackground.IsVisible = false;
                        gridBackDropBlank.HeightRequest = m_fBackdropViewHeight;
                        m_bIsFixedBackDropBottom = true;
                        gridBackDropClone.IsVisible = true;
                    }
                    else
                    {
                        gridBackDrop.IsVisible = true;
                        // A floating sheet can grow to at most the top button height plus the
                        // marketing height plus 286.
                        if (m_fBackdropViewHeight > (BACKDROPVIEW_TOPBUTTON_HEIGHT + m_dMarketingViewHeight + 286))
                        {
                            m_fBackdropViewHeight = (BACKDROPVIEW_TOPBUTTON_HEIGHT + m_dMarketingViewHeight + 286);
                        }

                        gridBackDropBlank.HeightRequest = m_dBACKDROPVIEW_DEFAULT_HEIGHT;
                        m_bIsFixedBackDropBottom = false;
                        if (ScrollMainView != null)
                        {
                            // The clone floats only until the user has scrolled far enough for the
                            // original sheet to come into view. After that the clone is hidden so
                            // the two do not overlap.
                            if (ScrollMainView.ScrollY > gridBackDrop.Y - ScrollMainView.Height + m_dBACKDROPVIEW_DEFAULT_HEIGHT)
                            {
                                gridBackDropClone.IsVisible = false;
                            }
                            else
                            {
                                if (gridBackDropClone.IsVisible == false)
                                {
                                    gridBackDropClone.IsVisible = true;
                                }
                            }
                        }
                    }
                    // Every time the sheet is sized it ends collapsed. OpenBackDropView(false)
                    // relies on the pinned flag and the heights set just above.
                    OpenBackDropView(false);
                }
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// 백드롭뷰 처리
        /// OpenBackDropView 함수 이동시켜 ace 작업중 SetBackDropViewTouch 함수에 줬던 것 떼와서 OpenBackDropView 함수에게 연결해 줍니다~!
        /// 그리고 SetBackDropViewTouch 함수는 없애 버리자~! IsBackDropBackground 변수를 안 씁니다. m_bIsOpenBackDrop 을 사용합니다~!!
        /// </summary>
        private void OpenBackDropView(bool bIsOpenBackDrop)
        {
            // Opening gives the clone the full sheet height, a down arrow and the dimmed
            // background. Closing has two cases. A pinned sheet keeps its full height with a bar
            // icon. A floating sheet shrinks to the default height, with an up arrow and a row
            // span of 2 for the top button.
            try
            {
                m_bIsOpenBackDrop = bIsOpenBackDrop;

                // This only brings m_strChallengeID in line with the current settings challenge
                // ID. The layout choice below does not depend on it.
                if (m_fBackdropViewHeight <= 0
                    || string.IsNullOrEmpty(m_strChallengeID)
                    || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID)
                    || !m_strChallengeID.Equals(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    m_strChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;
                }
                if (bIsOpenBackDrop)
                {
                    Grid.SetRowSpan(btnBackDropTopClone, 1);
                    imgBtnBackDropTopClone.Source = ImageResources.ImageResourceSource("btnContentsUITop_Arrow_Down.png");
                    AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_fBackdropViewHeight));
                    gridBackDropBackground.IsVisible = true;
                }
                else
                {
                    if (m_bIsFixedBackDropBottom)
                    {
                        Grid.SetRowSpan(btnBackDropTopClone, 1);
                        imgBtnBackDropTopClone.Source = ImageResources.ImageResourceSource("btnContentsUITop_Bar.png");
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_fBackdropViewHeight));
                    }
                    else
                    {
                        Grid.SetRowSpan(btnBackDropTopClone, 2);
                        imgBtnBackDropTopClone.Source = ImageResources.ImageResourceSource("btnContentsUITop_Arrow_Up.png");
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_dBACKDROPVIEW_DEFAULT_HEIGHT));
                    }
                    gridBackDropBackground.IsVisible = false;

                    // The scroll resets are posted to the main thread, so a later open always
                    // starts at the top of each list.
                    Device.BeginInvokeOnMainThread(() => {

                        scrollBackDropView?.ScrollToAsync(0, 0, false);
                        scrollMarketingView?.ScrollToAsync(0, 0, false);
                        scrollMarketingViewClone?.ScrollToAsync(0, 0, false);
                    });
                }
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// AlignMentClone 타임 라인쪽을 연다구~!
        /// </summary>
        /// <param name="strLinkUrl"></param>
        /// <param name="strLinkData"></param>
        private void goTimeLineLanding(string strLinkUrl, string strLinkData)
        {
            try
            {
                // The host receives the link URL and its data as a two-item string array, in that
                // order. A missing subscriber ends up in the catch block and is logged.
                this.evtTimeLineLanding(this, new string[] { strLinkUrl, strLinkData });
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #region 미션리스트 개별 미션 클릭시 처리 관련
        /// <summary>
        /// 미션리스트 상세보기 생성~! (인바디/미션 종류에 상관 없이 페이지 생성)
        /// </summary>
        private void DetailMissionListPageCreate()
        {
            try
            {
                // Loading is turned on before the page build is posted to the main thread.
                // GoMissionDetailListPage turns it off after the page is initialised.
                this.SetIsLoading(true);
                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(this, m_challengeLandingModel.strMissionID, m_challengeLandingModel);
                });

                
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// 미션 상세보기 페이지 띄우기
        /// </summary>
        /// <param name="strLinkData"></param>
        private void GoMissionDetailListPage(object sender, string strLinkData, ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // A new detail page is built for every tap, replacing the stored reference to any
                // earlier one.
                if (m_MissionDetailListPage != null)
                {
                    m_MissionDetailListPage = null;
                }

                // The page is built from m_SelectedChargedMissionCardContextData, so the card
                // selection must be stored before this is reached.
                m_MissionDetailListPage = new MissionDetailListPage(m_SelectedChargedMissionCardContextData, challengeLandingModel);
                m_MissionDetailListPage.EvtClose += View_EvtClose;
                m_MissionDetailListPage.EvtGoWelveTraData += M_MissionDetailListPage_EvtGoWelveTraData;

                // InitData runs, and loading is cleared, before the page reaches the host through
                // evtShowPage.
                m_MissionDetailListPage.InitData();  /// 전체 리프레쉬 (신규 구조화~!!)
                this.SetIsLoading(false);

                this.evtShowPage(sender, m_MissionDetailListPage);
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// 인증미션시 인바디 데이터 보여 주기~! '누적' 페이지 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_MissionDetailListPage_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            // Body-composition dates from a certification mission are forwarded to the timeline
            // under the "HEALTHREPORT" key.
            this.goTimeLineLanding("HEALTHREPORT", e.WelveTraDateTimes);
        }

        #endregion 미션리스트 개별 미션 클릭시 처리 관련

        /// <summary>
        /// 화면의 Loading 상태 변경
        /// </summary>
        /// <param name="bStatus"></param>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // The null-conditional call makes this a no-op when the host has not subscribed.
                evtIsLoading?.Invoke(this, bStatus);
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set before any cleanup, so a second or re-entrant call skips all of
                // it.
                disposedValue = true;
                try
                {
                    System.Console.WriteLine(@"WELVETRA Xamarin : Dispose -> InChallengeView_Premium()");
                    // Every scroll view is returned to the top before its reference is dropped.
                    scrollMarketingViewClone?.ScrollToAsync(0, 0, false);
                    scrollBackDropView?.ScrollToAsync(0, 0, false);
                    scrollMarketingView?.ScrollToAsync(0, 0, false);
                    scrollCalendarView?.ScrollToAsync(0, 0, false);
                    ScrollMainView?.ScrollToAsync(0, 0, false);

                    scrollMarketingViewClone = null;
                    scrollBackDropView = null;
                    scrollMarketingView = null;
                    scrollCalendarView = null;
                    ScrollMainView = null;

                    /// My Mission List Page
                    if (m_MyMissionPage != null)
                    {
                        // Only the three pages in this group are disposed. The camera, rule and
                        // web view pages below are just dereferenced.
                        m_MyMissionPage.Dispose();
                        m_MyMissionPage = null;
                    }

                    /// ChallengeWelveTraPage
                    if (m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.Dispose();
                        m_ChallengeWelveTraPage = null;
                    }

                    /// MissionDetailListPage
                    if (m_MissionDetailListPage != null)
                    {
                        m_MissionDetailListPage.Dispose();
                        m_MissionDetailListPage = null;
                    }

                    if (m_CameraMainPage != null)
                    {
                        m_CameraMainPage = null;
                    }

                    /// 공통 규정 페이지
                    if (m_MissionCertificateRulePage != null)
                    {
                        m_MissionCertificateRulePage = null;
                    }

                    /// 치료 할인 받기 페이지
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    System.Console.WriteLine(@"WELVETRA Xamarin : Dispose -> InChallengeView_Premium() end");
                }
                catch (Exception ex)
                {
                    this.EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }
        }

        /// <summary>
        /// This calls Dispose(true). The shown cleanup runs the same way whatever the flag's value.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion

    }   /// InChallengeView_Premium


    /// 카메라(체성분 불러오기 등 관련~!) 처리 관련
    public partial class InChallengeView_Premium_bak20191204
    {
        /// <summary>
        /// 촬영
        /// </summary>
        private async void SetCameraCapture()
        {
            // checkimage starts true and is set false just before the camera opens, and that value
            // is passed on to BindImageAsync.
            bool checkimage = true;
            MediaFile file = null;
            try
            {
                // Without camera support, the user gets an alert and no permission check happens.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                // Both album and camera permissions are required, since the photo is also saved to
                // the album. Missing either one shows the settings prompt and stops the capture.
                bool isOnAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                bool isOnCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                if (!isOnAlbum || !isOnCamera)
                {
                    await ShowPermissionPopup(isOnAlbum, isOnCamera);
                    return;
                }

                try
                {
                    checkimage = false;
                    // The photo is limited to 800 pixels on its longer side, saved to the album,
                    // and taken without metadata.
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        SaveToAlbum = true,
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        SaveMetaData = false,
                        MaxWidthHeight = 800
                    });

                    // Any exception from the capture is swallowed, leaving file null. The method
                    // then returns before loading state is touched again.
                    SetIsLoading(true);
                }
                catch (Exception)
                {
                }

                if (file == null)
                    return;

                // The photo bytes are read into memory and encoded as base64 before loading is
                // cleared.
                byte[] byteImag = await BindImageAsync(file, checkimage);

                string base64 = Convert.ToBase64String(byteImag);
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                SetIsLoading(false);
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Capture 된 데이터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_MissionCameraPage_EventCapturePhoto(object sender, byte[] e)
        {
            try
            {
                // The captured bytes are encoded first. On every platform except Android, the
                // current view is then closed through View_EvtClose.
                string base64Image = Convert.ToBase64String(e);

                #region 사진을 처리하면서 아래로 화면이 넘어가는 현상수정(ANDROID는 제외)
                if (Device.RuntimePlatform != "Android")
                {
                    this.View_EvtClose(null, null);
                }
                #endregion
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            // The buffer is sized to the stream length, and the whole stream is requested in one
            // ReadAsync call. The media file is disposed only after reading.
            var stream = file.GetStream();
            byte[] imageData = new byte[stream.Length];
            await stream.ReadAsync(imageData, 0, (int)stream.Length);

            file.Dispose();

            return imageData;
        }

        /// <summary>
        /// Image 사이즈 조정 (해상도 조정)
        /// </summary>
        /// <param name="strpath"></param>
        /// <param name="imageData"></param>
        /// <param name="checkimage"></param>
        private byte[] ResizeImage(string strpath, byte[] imageData, bool checkimage)
        {
            // The image is scaled to the pixel display width with its aspect ratio kept; arrSize
            // holds width then height. Example: a 1600 × 1200 image on a 1080-pixel display gives
            // a ratio of 0.675 and a height of 810.
            var arrSize = DependencyService.Get<IImageResize>().GetImageSize(strpath);
            float pWidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;
            float fRatio = pWidth / arrSize[0];
            float pHeight = arrSize[1] * fRatio;

            var resizeCheck = false;
            // resizeCheck simply mirrors checkimage for the platform resizer.
            if (checkimage == true)
            {
                resizeCheck = true;
            }

            return DependencyService.Get<IImageResize>().ResizeImage(imageData, pWidth, pHeight, resizeCheck);
        }

        #region Premission Alert
        /// <summary>
        /// Premission Alert
        /// </summary>
        /// <param name="bIsONAlbum"></param>
        /// <param name="bIsONCamera"></param>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {

            // The message depends on what is missing. Both missing uses common_string_18, only the
            // album common_string_16, and only the camera common_string_17. The chosen name fills
            // #PERMISSION_NAME# in both the title and the message.
            if (!(bIsONAlbum && bIsONCamera))
            {
                String permissionName = "";

                if (!bIsONAlbum && !bIsONCamera)
                {
                    permissionName = AppResources.common_string_18;
                }
                else if (!bIsONAlbum && bIsONCamera)
                {
                    permissionName = AppResources.common_string_16;
                }
                else
                {
                    permissionName = AppResources.common_string_17;
                }

                string title = AppResources.common_string_14.Replace("#PERMISSION_NAME#", permissionName);
                string msg = AppResources.common_string_15.Replace("#PERMISSION_NAME#", permissionName);

                string stBtn1 = AppResources.common_string_13;

                string stBtn2 = AppResources.common_string_1;
                // DisplayAlert returns true for the first button, and only that answer opens the
                // app settings.
                bool isMove = await page.DisplayAlert(title, msg, stBtn1, stBtn2);

                if (isMove)
                {
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }

            return;
        }
        #endregion

        #region MessageBoxResult
        /// <summary>
        /// 시스템 메시지 클릭시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="nButtonIndex"></param>
        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            try
            {
                // The check is for the exact type, so a subclass of ChargedMissionCard falls into
                // the settings branch.
                if (sender.GetType() == typeof(ChargedMissionCard))
                {
                    ChargedMissionCard linkdata = (ChargedMissionCard)sender;

                    #region 미션 삭제 동작
                    if (linkdata != null)
                    {
                        bool isOK = false;
                        // The confirm button index differs by platform: 1 on iOS, -1 elsewhere.
                        // Any other index leaves the mission untouched.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            if (nButtonIndex == 1)
                            {
                                isOK = true;
                            }
                        }
                        else
                        {
                            if (nButtonIndex == -1)
                            {
                                isOK = true;
                            }
                        }
                        if (isOK)
                        {
                            // The mission code comes from the card's RendingData JSON. The request
                            // body is a JSON object with ChallengeID, CUID, MissionCode and
                            // MissionDate.
                            MissionDetailLandingData dataTemp = (MissionDetailLandingData)JsonConvert.DeserializeObject(linkdata.RendingData, typeof(MissionDetailLandingData));

                            HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(new
                            {
                                ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                                CUID = ClsInterfaceSettings.getInstance().CUID,
                                MissionCode = dataTemp.MissionCode,
                                MissionDate = linkdata.MissionDate
                            }), Encoding.UTF8, "Application/json");



                            // Loading and the tab blank are switched on before the delete request
                            // is handed to SetChargedMissionDelete.
                            this.SetIsLoading(true);
                            this.EvtSetVisibleTabBlank?.Invoke(this, true);

                            this.SetChargedMissionDelete(httpContent);
                        }
                        else
                        {
                            return;
                        }
                    }
                    #endregion
                } else
                {
                    #region 카메라 설정 화면으로 가기
                    // Any other sender is treated as the camera-settings prompt. Index 0 on iOS,
                    // or -1 elsewhere, opens the app settings.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        if (nButtonIndex == 0)
                        {
                            DependencyService.Get<IMobilePermission>().OpenAppSettings();
                        }
                    }
                    else
                    {
                        if (nButtonIndex == -1)
                        {
                            DependencyService.Get<IMobilePermission>().OpenAppSettings();
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion
    }   /// 카메라(체성분 불러오기 등 관련~!) 처리 관련
}
