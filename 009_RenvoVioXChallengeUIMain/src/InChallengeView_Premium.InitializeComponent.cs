/*
 * Builds the premium in-challenge view from its XAML markup and binds every named element to a
 * field, then handles a charged mission card choice by raising a two-button message box whose
 * trigger index and button order depend on the platform.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium
    {
        /// <summary>
        /// LoadFromXaml must come first, because each FindByName lookup searches the tree it
        /// builds.
        /// </summary>
        private void InitializeComponent()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(InChallengeView_Premium));
            resourceDictionary = this.FindByName<ResourceDictionary>("resourceDictionary");
            DefaultResource = this.FindByName<DefaultStyle>("DefaultResource");
            STYLE_GROUP_HEADER = this.FindByName<Style>("STYLE_GROUP_HEADER");
            ScrollMainView = this.FindByName<ScrollView>("ScrollMainView");
            scrollCalendarView = this.FindByName<ScrollView>("scrollCalendarView");
            StackLayoutCalendarView = this.FindByName<StackLayoutList_New>("StackLayoutCalendarView");
            GridNewCertificateResultDate = this.FindByName<Grid>("GridNewCertificateResultDate");
            StackLayoutBannerView = this.FindByName<StackLayoutList_New>("StackLayoutBannerView");
            pnlStartView = this.FindByName<Grid>("pnlStartView");
            btnLayoutStartDateViewBorder = this.FindByName<Button>("btnLayoutStartDateViewBorder");
            stackLayoutStartDateView = this.FindByName<StackLayout>("stackLayoutStartDateView");
            lblStartDate = this.FindByName<Label>("lblStartDate");
            imgvStartView = this.FindByName<Image>("imgvStartView");
            lblStartView2 = this.FindByName<Label>("lblStartView2");
            lblNickName = this.FindByName<Label>("lblNickName");
            pnlStartViewNew = this.FindByName<Grid>("pnlStartViewNew");
            imgvStartViewNew = this.FindByName<Image>("imgvStartViewNew");
            gridStartDateNew = this.FindByName<Grid>("gridStartDateNew");
            lblStartDateNew = this.FindByName<Label>("lblStartDateNew");
            GridStartViewNewSubTitle = this.FindByName<Grid>("GridStartViewNewSubTitle");
            lblStartViewNewSubTitle = this.FindByName<Label>("lblStartViewNewSubTitle");
            pnlStartViewNewSub = this.FindByName<Grid>("pnlStartViewNewSub");
            imgvStartViewNewSub = this.FindByName<Image>("imgvStartViewNewSub");
            StackLayoutCurriculumMissionCategoryCardList = this.FindByName<StackLayoutList_New>("StackLayoutCurriculumMissionCategoryCardList");
            GridDailyMissionTitle = this.FindByName<Grid>("GridDailyMissionTitle");
            lblDailyMissionTitle = this.FindByName<Label>("lblDailyMissionTitle");
            StackLayoutBehaviorMissionList = this.FindByName<StackLayoutList_New>("StackLayoutBehaviorMissionList");
            StackLayoutDailyMissionList = this.FindByName<StackLayoutList_New>("StackLayoutDailyMissionList");
            GridWeeklyMissionTitle = this.FindByName<Grid>("GridWeeklyMissionTitle");
            lblWeeklyMissionTitle = this.FindByName<Label>("lblWeeklyMissionTitle");
            lblWeeklyMissionSubTitle = this.FindByName<Label>("lblWeeklyMissionSubTitle");
            StackLayoutWeeklyMissionList = this.FindByName<StackLayoutList_New>("StackLayoutWeeklyMissionList");
            LineCouponInfo = this.FindByName<Label>("LineCouponInfo");
            GridStateBoardTitle = this.FindByName<Grid>("GridStateBoardTitle");
            lblStateBoardTitle = this.FindByName<Label>("lblStateBoardTitle");
            GridStateBoard = this.FindByName<Grid>("GridStateBoard");
            btnRounderStateBoard = this.FindByName<Button>("btnRounderStateBoard");
            StackLayoutGridStateBoard = this.FindByName<StackLayout>("StackLayoutGridStateBoard");
            GridTotalMissionChange = this.FindByName<Grid>("GridTotalMissionChange");
            lblTotalMissionChangeTitle = this.FindByName<Label>("lblTotalMissionChangeTitle");
            lblTotalMissionChange = this.FindByName<Label>("lblTotalMissionChange");
            btnTotalMissionChange = this.FindByName<Button>("btnTotalMissionChange");
            LineTotalMissionChange = this.FindByName<Label>("LineTotalMissionChange");
            GridTotalWelveTraChange = this.FindByName<Grid>("GridTotalWelveTraChange");
            lblTotalWelveTraChangeTitle = this.FindByName<Label>("lblTotalWelveTraChangeTitle");
            lblTotalWelveTraChange = this.FindByName<Label>("lblTotalWelveTraChange");
            btnTotalWelveTraChange = this.FindByName<Button>("btnTotalWelveTraChange");
            LineTotalWelveTraChange = this.FindByName<Label>("LineTotalWelveTraChange");
            GridCouponInfo = this.FindByName<Grid>("GridCouponInfo");
            lblCouponInfoTitle = this.FindByName<Label>("lblCouponInfoTitle");
            imgvCouponInfoNew = this.FindByName<Image>("imgvCouponInfoNew");
            btnTotalCoupon = this.FindByName<Button>("btnTotalCoupon");
            btnRounderStateBoardCover = this.FindByName<Button>("btnRounderStateBoardCover");
            gridBackDropTopBlank = this.FindByName<Grid>("gridBackDropTopBlank");
            gridBackDrop = this.FindByName<Grid>("gridBackDrop");
            LayoutMarketingView = this.FindByName<AbsoluteLayout>("LayoutMarketingView");
            scrollMarketingView = this.FindByName<ScrollView>("scrollMarketingView");
            StackLayoutMarketingList = this.FindByName<StackLayoutList_New>("StackLayoutMarketingList");
            gridAddMarketingView = this.FindByName<Grid>("gridAddMarketingView");
            LineBackDropTop = this.FindByName<Label>("LineBackDropTop");
            StackLayoutAdditionInfoList = this.FindByName<StackLayoutList_New>("StackLayoutAdditionInfoList");
            btnBackDropTop = this.FindByName<Button>("btnBackDropTop");
            gridBackDropBlank = this.FindByName<Grid>("gridBackDropBlank");
            gridBackDropBackground = this.FindByName<Grid>("gridBackDropBackground");
            btnBackDropBackground = this.FindByName<Button>("btnBackDropBackground");
            gridBackDropClone = this.FindByName<Grid>("gridBackDropClone");
            scrollBackDropView = this.FindByName<ScrollView>("scrollBackDropView");
            LayoutMarketingViewClone = this.FindByName<AbsoluteLayout>("LayoutMarketingViewClone");
            scrollMarketingViewClone = this.FindByName<ScrollView>("scrollMarketingViewClone");
            StackLayoutMarketingListClone = this.FindByName<StackLayoutList_New>("StackLayoutMarketingListClone");
            gridAddMarketingViewClone = this.FindByName<Grid>("gridAddMarketingViewClone");
            LineBackDropTopClone = this.FindByName<Label>("LineBackDropTopClone");
            StackLayoutAdditionInfoListClone = this.FindByName<StackLayoutList_New>("StackLayoutAdditionInfoListClone");
            imgBtnBackDropTopClone = this.FindByName<Image>("imgBtnBackDropTopClone");
            imgBtnBackDropTopCloneUp = this.FindByName<Image>("imgBtnBackDropTopCloneUp");
            btnBackDropTopClone = this.FindByName<Button>("btnBackDropTopClone");
            gridNotAppUpdate = this.FindByName<Grid>("gridNotAppUpdate");
            imgvNotAppUpdateView = this.FindByName<Image>("imgvNotAppUpdateView");
            lblNotAppUpdateMent = this.FindByName<Label>("lblNotAppUpdateMent");
            gridNetworkError = this.FindByName<Grid>("gridNetworkError");
            lblRefreshMent = this.FindByName<Label>("lblRefreshMent");
        }

        private async void GridChargedMissionCardExecute(object sender, int nIndex)
        {
            try
            {
                // On iOS only index 1 opens the box, with common_string_2 listed first; elsewhere
                // only index 0 does, with common_string_4 first.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    if (nIndex == 1)
                    {
                        evtMessageBox2.Invoke(m_SelectedChargedMissionCardContextData, AppResources.common_string_35, AppResources.challenge_main_inchallenge_premium_31, new string[] { AppResources.common_string_2, AppResources.common_string_4 });
                    }
                }
                else if (nIndex == 0)
                {
                    evtMessageBox2.Invoke(m_SelectedChargedMissionCardContextData, AppResources.common_string_35, AppResources.challenge_main_inchallenge_premium_31, new string[] { AppResources.common_string_4, AppResources.common_string_2 });
                }
            }
            catch (Exception ex)
            {
                // A failure hides the tab blank before the exception is logged.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
