/*
 * Handles taps on premium challenge mission cards and the flows they start: opening landing links,
 * the action sheet for already-checked missions, the camera pages, the certificate rule page and
 * the mission detail pages. Handlers read the tapped ChargedMissionCard from the button's
 * BindingContext and store it in m_SelectedChargedMissionCardContextData, which later steps read
 * back. Those steps are the camera completion handlers, the rule page, the image request and the
 * detail pages, so a card must be selected before any of them runs. Server calls go through
 * Network.HttpRequestAPI with UTF-8 JSON bodies built from the selected challenge ID and the CUID
 * in ClsInterfaceSettings; each response either hides the loading indicator and updates the card
 * or pushes a page. Most handlers catch exceptions, log them through ServerLog and raise
 * EvtSetVisibleTabBlank with false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using RenvoVio.X.Base.Constant;
using RenvoVio.X.Base.EventArgs;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak20191204 : ContentView
        {
            /// <summary>
            /// Posts the given body to URL_SET_BANNER_CLOSE under URL_GET_BANNER_PATH. Only a
            /// successful response hides the selected banner's content, while SetIsLoading(false)
            /// runs after the await whatever IsSuccess holds.
            /// </summary>
            public async void SetBannerViewClose(HttpContent httpContent)
            {
                Network net = new Network();
                string relativepath = URL_SET_BANNER_CLOSE;
                ResponseCode r = await net.HttpRequestAPI(relativepath, httpContent, URL_GET_BANNER_PATH);
                if (r.IsSuccess == true)
                {
                    m_SelectedBanner.IsVisibleContent = false;
                }
                SetIsLoading(false);
            }

            /// <summary>
            /// Completion of the banner layout only hides the loading indicator. The update is
            /// posted to the main thread, so it happens there whichever thread raises the event.
            /// </summary>
            private void StackLayoutBannerView_EvtComplete(object sender, EventArgs e)
            {
                try
                {
                    // The try covers only the posting of the lambda; an exception thrown later
                    // inside the lambda is not caught by this handler.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetIsLoading(false);
                    });
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }
           
            /// <summary>
            /// Same handling as the banner completion, for the mission list layout: loading is
            /// switched off on the main thread.
            /// </summary>
            private void StackLayoutMissionList_EvtComplete(object sender, EventArgs e)
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetIsLoading(false);
                    });
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

        /// <summary>
        /// Content button of a premium card. It does nothing more than show the offline message
        /// when the offline check is set. Otherwise the card's RendingCode chooses between an
        /// external link and an in-app landing, and a null or empty RendingCode leaves the tap with
        /// no effect.
        /// </summary>
        private void InChallengePremiumListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
            {
                try
                { 
                    if (GetCheckOfflineView())
                    {
                        EvtShowOfflineMessage(this, null);
                        return;
                    }

                    Button btn = (Button)sender;
                    Type tmpType = btn.BindingContext.GetType();
                    ChargedMissionCard item = (ChargedMissionCard)btn.BindingContext;

                    if (item == null)
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(item.RendingCode))
                    {
                        // A code is treated as a URL only when "http" starts it, at index 0; a
                        // code with "http" later in the string goes to the landing path instead.
                        if(item.RendingCode.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Any exception from building the Uri or opening it is swallowed
                                // here, because this lambda runs later, outside the outer try.
                                try
                                {
                                    Device.OpenUri(new Uri(item.RendingCode));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            // The card is stored as the selected one before the landing call,
                            // because the other methods in this view read
                            // m_SelectedChargedMissionCardContextData rather than taking the card
                            // as a parameter.
                            m_SelectedChargedMissionCardContextData = item;
                            goTimeLineLanding(item.RendingCode, item.RendingData);
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

        /// <summary>
        /// Right button of a premium card, with three outcomes. An unchecked card on a past day
        /// gets an alert and stops; a checked card gets an action sheet; an unchecked card on the
        /// current day or later opens the camera page.
        /// </summary>
        private async void InChallengePremiumListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
            {
                try
                {
                    if (GetCheckOfflineView())
                    {
                        EvtShowOfflineMessage(this, null);
                        return;
                    }

                    Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked()");

                    Button btn = (Button)sender;
                    Type tmpType = btn.BindingContext.GetType();
                    ChargedMissionCard item = (ChargedMissionCard)btn.BindingContext;

                    if (item == null)
                    {
                        return;
                    } 

                    Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 2");
                    // DateTime.Now is only the initial value: TryParse below always overwrites it.
                    DateTime dtSelectDay = DateTime.Now;

                    // The day is parsed from ToDayString with a midnight time appended. On failure
                    // TryParse sets dtSelectDay to DateTime.MinValue, which then compares as a day
                    // before dtToDay.
                    DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtSelectDay);

                    // Only the Date parts are compared, so times are ignored. For example, a
                    // selected day one day before dtToDay gives CompareTo < 0, and an unchecked
                    // card there cannot be certified.
                    if (item.IsChecked == false && dtSelectDay.Date.CompareTo(dtToDay.Date) < 0)
                    {
                        await page.DisplayAlert(
                            AppResources.challenge_main_inchallenge_premium_10,
                            AppResources.challenge_main_inchallenge_premium_11,
                            AppResources.common_string_1
                            );
                        return;
                    }

                    Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 3");

                    if (item.IsChecked == true)
                    {
                        Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 4(MissionCode:" + item.CertificateMissionCode + ")");

                        List<string> listButtons = new List<string>();
                        m_SelectedChargedMissionCardContextData = item;
                        // The three-option sheet (common_string_46, 44 and 45) is offered only
                        // when CertificateMissionCode is 1 and the selected day is dtToDay or
                        // later. Every other checked card gets only common_string_45. The branches
                        // below match on these same resource texts.
                        if (item.CertificateMissionCode == 1 &&
                            dtSelectDay.Date.CompareTo(dtToDay.Date) >= 0)
                        {
                            Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 5");

                            listButtons.Add(AppResources.common_string_46);
                            listButtons.Add(AppResources.common_string_44);
                            listButtons.Add(AppResources.common_string_45);
                        }
                        else
                        {
                            Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 6");

                            listButtons.Add(AppResources.common_string_45);

                        }
                        if (listButtons != null && listButtons.Count > 0)
                        {
                            Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 7");

                            if (page != null)
                            {
                                // The sheet runs on the main thread with common_string_2 as cancel
                                // and no destructive button. The returned text is compared with
                                // the option texts, so a cancel or a dismissal matches no branch
                                // and does nothing.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 7-2");

                                    var actionSheet = await page.DisplayActionSheet(
                                        AppResources.common_string_41,
                                        AppResources.common_string_2,
                                        null,
                                        listButtons.ToArray());

                                    Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 8");

                                    if (actionSheet == AppResources.common_string_46)
                                    {
                                        var ret = await page.DisplayAlert(
                                            AppResources.common_string_42,
                                            AppResources.common_string_47,
                                            AppResources.common_string_4,
                                            AppResources.common_string_2
                                            );
                                        // On confirmation, MissionCode is taken from the card's
                                        // RendingData JSON, and the body pairs it with the
                                        // challenge ID, the CUID and the card's MissionDate as
                                        // NoteCheckDate. The blank tab and loading are shown
                                        // before the body goes to SetChargedMissionDelete.
                                        if (ret == true)
                                        {
                                            MissionDetailLandingData mdl =
                                                (MissionDetailLandingData)JsonConvert.DeserializeObject(
                                                    item.RendingData,
                                                    typeof(MissionDetailLandingData));

                                            
                                            HttpContent cnt = new StringContent(
                                                JsonConvert.SerializeObject(
                                                    new
                                                    {
                                                        ChallengeIDX = m_nSelectedChallengeID,
                                                        CUID = ClsInterfaceSettings.getInstance().CUID,
                                                        MissionCode = mdl.MissionCode,
                                                        NoteCheckDate = item.MissionDate,
                                                    }),
                                                Encoding.UTF8,
                                                "Application/json");
                                            EvtSetVisibleTabBlank?.Invoke(this, true);
                                            SetIsLoading(true);
                                            SetChargedMissionDelete(cnt);
                                        }
                                    }
                                    else if (actionSheet == AppResources.common_string_43)
                                    {
                                        // 더보기
                                    }
                                    else if (actionSheet == AppResources.common_string_44)
                                    {
                                        // Any earlier edit page reference is dropped, so each
                                        // choice builds a fresh CameraViewPageEdit for the
                                        // selected card.
                                        if (m_CameraViewPageEdit != null)
                                        {
                                            m_CameraViewPageEdit = null;
                                        }

                                        DateTime dtCurTime = DateTime.Now;
                                        // The en-US culture and ToUpper fix the day name to forms
                                        // such as "TUE" whatever the device language. The time is
                                        // 24-hour, on a second line after the date.
                                        string curTimeString = dtCurTime.ToString("yyyy.MM.dd (ddd)\nHH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")).ToUpper();

                                        // The camera texts are first written to the shared
                                        // ClsInterfaceSettings instance and then copied into a new
                                        // CameraViewModel. The settings therefore keep the last
                                        // selected mission's values, and CameraMissionWidth comes
                                        // only from the settings, not from the card.
                                        ClsInterfaceSettings.getInstance().CameraMissionTitle = m_SelectedChargedMissionCardContextData.MissionTitle;
                                        ClsInterfaceSettings.getInstance().CameraMissionLinkTitle = AppResources.challenge_mission_detaillist_25;
                                        ClsInterfaceSettings.getInstance().CameraMissionComment = m_SelectedChargedMissionCardContextData.Comment;
                                        ClsInterfaceSettings.getInstance().CameraMissionQuestionToExpert = m_SelectedChargedMissionCardContextData.QuestionToExpert;
                                        ClsInterfaceSettings.getInstance().CameraMissionTime = curTimeString;
                                        ClsInterfaceSettings.getInstance().CameraMissionCurTime = dtCurTime;

                                        CameraViewModel cameraModel = new CameraViewModel();
                                        cameraModel.CameraMissionTitle = ClsInterfaceSettings.getInstance().CameraMissionTitle;
                                        cameraModel.CameraMissionLinkTitle = ClsInterfaceSettings.getInstance().CameraMissionLinkTitle;
                                        cameraModel.CameraMissionComment = ClsInterfaceSettings.getInstance().CameraMissionComment;
                                        cameraModel.CameraMissionQuestionToExpert = ClsInterfaceSettings.getInstance().CameraMissionQuestionToExpert;
                                        cameraModel.CameraMissionTime = ClsInterfaceSettings.getInstance().CameraMissionTime;
                                        cameraModel.CameraMissionCurTime = ClsInterfaceSettings.getInstance().CameraMissionCurTime;
                                        cameraModel.CameraMissionWidth = ClsInterfaceSettings.getInstance().CameraMissionWidth;
                                        cameraModel.IsUseComment = m_SelectedChargedMissionCardContextData.IsUseComment;
                                        cameraModel.IsUseQuestionToExpert = m_SelectedChargedMissionCardContextData.IsUseQuestionToExpert;

                                        // Fallback for an unset challenge ID: a value below 1 is
                                        // replaced by ClsInterfaceSettings.ChallengeID when that
                                        // parses as an int. For example, "57" gives 57, while a
                                        // non-numeric string leaves the field as it was. The same
                                        // fallback appears before the image request and the camera
                                        // page.
                                        if(m_nSelectedChallengeID < 1)
                                        {
                                           int tryValue = 0;
                                           if(int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out tryValue))
                                           {
                                                m_nSelectedChallengeID = tryValue;
                                           }
                                        }

                                        // The page's photo-complete and rule-page events are
                                        // subscribed before evtShowPage shows it, so those
                                        // handlers see the same selected card.
                                        m_CameraViewPageEdit = new CameraViewPageEdit(m_SelectedChargedMissionCardContextData, cameraModel, m_nSelectedChallengeID);
                                        m_CameraViewPageEdit.EventCompletePhoto += M_CameraViewPageEdit_EventCompletePhoto;
                                        m_CameraViewPageEdit.EventGoCertificateRulePage += M_CameraViewPageEdit_EventGoCertificateRulePage;
                                        evtShowPage(this, m_CameraViewPageEdit);
                                    }
                                    else if (actionSheet == AppResources.common_string_45)
                                    {
                                        // Viewing the mission depends on the category in the
                                        // card's RendingData. MissionWelveTraCertification first
                                        // fetches the mission image for m_nSelectedWeekNum with
                                        // loading shown, and any other category opens the generic
                                        // detail list for ChallengeMissionCheckIDX.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            // 미션 보기
                                            if (m_SelectedChargedMissionCardContextData != null)
                                            {
                                                MissionDetailLandingData mdl =
                                                 (MissionDetailLandingData)JsonConvert.DeserializeObject(
                                                     m_SelectedChargedMissionCardContextData.RendingData,
                                                     typeof(MissionDetailLandingData));

                                                // 인바디 촬영 미션 체크인지?
                                                if (mdl.MissionCategoryCode == ChargedMissionCategoryCode.MissionWelveTraCertification)
                                                {
                                                    SetIsLoading(true);
                                                    RequestGetMissionImage(m_nSelectedWeekNum);
                                                }
                                                else
                                                {
                                                    // 인바디 촬영 미션 체크가 아닐때는 기존 코드
                                                    GoMissionDetailListPage(m_SelectedChargedMissionCardContextData.ChallengeMissionCheckIDX, false);
                                                }
                                            }
                                        });
                                    }
                                });
                            }
                        }
                     
                    }
                    else
                    {
                        // An unchecked card that passed the day check is selected, and the camera
                        // page opens on the main thread.
                        m_SelectedChargedMissionCardContextData = item;
                        // 인증하기 버튼 클릭
                        Device.BeginInvokeOnMainThread(GoMissionCameraMainPage);
                    }
                }
                catch (Exception ex)
                {
                    // Loading is also cleared here, since the failure may come after a branch has
                    // already turned it on.
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    SetIsLoading(false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

        /// <summary>
        /// Rule page requested from the edit camera page; it always opens with type 1.
        /// </summary>
        private void M_CameraViewPageEdit_EventGoCertificateRulePage(object sender, EventArgs e)
        {
            try
            {
                GoMissionCertificateRulePage(1);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Needs m_SelectedChargedMissionCardContextData with RendingData holding
        /// MissionDetailLandingData JSON. Any previous rule page reference is replaced, and the new
        /// page's rule-flag and close events are wired before an unanimated modal push. The push is
        /// not awaited, so the method returns before the page is shown.
        /// </summary>
        private void GoMissionCertificateRulePage(int nType = 1)
        {
            if (m_MissionCertificateRulePage != null)
            {
                m_MissionCertificateRulePage = null;
            }

            MissionDetailLandingData mdl =
              (MissionDetailLandingData)JsonConvert.DeserializeObject(
                  m_SelectedChargedMissionCardContextData.RendingData,
                  typeof(MissionDetailLandingData));

            m_MissionCertificateRulePage = new MissionCertificateRulePage(nType, mdl);
            m_MissionCertificateRulePage.EvtChangeIsNotViewMissionCertificateRule += M_MissionCertificateRulePage_EvtChangeIsNotViewMissionCertificateRule;
            m_MissionCertificateRulePage.evtClose += View_EvtClose;
            this.Navigation.PushModalAsync(m_MissionCertificateRulePage, false);
        }

        /// <summary>
        /// Relays the rule page's setting change to this view's own subscribers, keeping the
        /// original sender and string value.
        /// </summary>
        private void M_MissionCertificateRulePage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

       

        /// <summary>
        /// Builds the body for the image request from the challenge ID, the CUID and the week
        /// number, then hands it to GetMissionImage. The caller turns loading on; this catch turns
        /// it off when building the body fails.
        /// </summary>
        private void RequestGetMissionImage(int nWeekNum)
            {
                try
                {
                HttpContent cnt;

                    if(m_nSelectedChallengeID < 1)
                    {
                        int tryValue = 0;
                        if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out tryValue))
                        {
                            m_nSelectedChallengeID = tryValue;
                        }
                    }

                    ClsInterfaceSettings st = ClsInterfaceSettings.getInstance();
                    cnt = new StringContent(
                        JsonConvert.SerializeObject(
                            new
                            {
                                ChallengeIDX = m_nSelectedChallengeID,
                                CUID = ClsInterfaceSettings.getInstance().CUID,
                                NoteWeekNum = nWeekNum,
                            }),
                        Encoding.UTF8,
                        "Application/json");

                    GetMissionImage(cnt);
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    SetIsLoading(false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

            /// <summary>
            /// Posts to URL_GET_CHARGED_MISSIONIMAGE_WELVETRA under URL_GET_CHARGEDCHALLEGE_PATH,
            /// and loading is hidden as soon as the response arrives, before any parsing. An
            /// unsuccessful response ends the flow with no page and no message.
            /// </summary>
            public async void GetMissionImage(HttpContent httpContent)
            {
                try
                {
                    Network net = new Network();
                    string relativepath = URL_GET_CHARGED_MISSIONIMAGE_WELVETRA;

                    ResponseCode r = await net.HttpRequestAPI(relativepath, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                    SetIsLoading(false);
                    if (r.IsSuccess == true)
                    {
                        // r.Data is serialized back to JSON and deserialized, which turns whatever
                        // object the response holds into a typed CertificateMissionWelveTra.
                        CertificateMissionWelveTra certificateMissionWelveTra = (CertificateMissionWelveTra)(JsonConvert.DeserializeObject(JsonConvert.SerializeObject(r.Data), typeof(CertificateMissionWelveTra)));

                        // The large feed image is square and two 16-unit margins narrower than the
                        // display. For example, a DisplayWidth of 360 gives 328 for both width and
                        // height.
                        float width = ClsInterfaceSettings.getInstance().DisplayWidth - 32;

                        if(certificateMissionWelveTra != null)
                            {
                            certificateMissionWelveTra.FeedWidthLarge = width;
                            certificateMissionWelveTra.FeedHeightLarge = width;
                            }

                        // A point value with a fraction gets a label and may get a new code. For
                        // example, 2.5 gives the text " (2.5" + common_string_23 + ")", and code 3
                        // becomes 33. A whole value such as 3 gets an empty text and keeps its
                        // code.
                        if (certificateMissionWelveTra.CertificateMissionPoint % 1 != 0)
                        {
                            certificateMissionWelveTra.CertificateMissionPointText = " (" + certificateMissionWelveTra.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_23 + ")";

                            if (certificateMissionWelveTra.CertificateMissionCode == 3)
                            {
                                certificateMissionWelveTra.CertificateMissionCode = 33;
                            }
                        }
                        else
                        {
                            certificateMissionWelveTra.CertificateMissionPointText = "";
                        }

                        // A mission that already has an image opens the generic detail list for
                        // the selected card. Otherwise the fetched model opens the WelveTra detail
                        // page.
                        if (certificateMissionWelveTra.HasImage == true)
                        {
                           GoMissionDetailListPage(m_SelectedChargedMissionCardContextData.ChallengeMissionCheckIDX, false);
                        }
                        else
                        {
                            GoMissionWelveTraDetailListPage(certificateMissionWelveTra);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    SetIsLoading(false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

        /// <summary>
        /// Pushes the WelveTra detail page for the fetched model, replacing any earlier instance.
        /// The selected card's RendingData is parsed first, so that the category code is available
        /// for the header title.
        /// </summary>
        private async void GoMissionWelveTraDetailListPage(CertificateMissionWelveTra certificateMissionWelveTra)
        {
            try
            {
                if (m_MissionWelveTraDetailCertificatePage != null)
                {
                    m_MissionWelveTraDetailCertificatePage = null;
                }

                MissionDetailLandingData mdl =
                  (MissionDetailLandingData)JsonConvert.DeserializeObject(
                      m_SelectedChargedMissionCardContextData.RendingData,
                      typeof(MissionDetailLandingData));


                m_MissionWelveTraDetailCertificatePage = new MissionWelveTraDetailCertificatePage(certificateMissionWelveTra);

                try
                {
                    // Header title fallback: the card's MissionCategoryFullName when it is set,
                    // else the converter's text for the category code, else the card's
                    // MissionName. The surrounding catch swallows failures here, so the page is
                    // still pushed, just without the title.
                    if (!String.IsNullOrEmpty( m_SelectedChargedMissionCardContextData.MissionCategoryFullName))
                        {
                        m_MissionWelveTraDetailCertificatePage.HeaderTitle = m_SelectedChargedMissionCardContextData.MissionCategoryFullName;
                    }
                    else
                    {
                        string name = (string)new MissionCardTypeTextConverter().Convert(mdl.MissionCategoryCode, typeof(string), null, CultureInfo.CurrentCulture);

                        if (String.IsNullOrEmpty(name))
                        {
                            name = m_SelectedChargedMissionCardContextData.MissionName;
                        }

                        m_MissionWelveTraDetailCertificatePage.HeaderTitle = name;
                    }
                }
                catch (Exception)
                {
                }

             // The unanimated push is awaited, so loading is switched off only after the page is
             // on the modal stack.
             await Navigation.PushModalAsync(m_MissionWelveTraDetailCertificatePage, false);
             SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the generic mission detail page for a feed index, replacing any earlier instance,
        /// with the header taken from the selected card. bMyFeed is passed both to the page and as
        /// the push animation flag; the calls in this file all pass false, so the push is
        /// unanimated.
        /// </summary>
        private async void GoMissionDetailListPage(int nFeedIndex, bool bMyFeed)
            {
            try
            {
                if (m_MissionDetailCertificatePage != null)
                {
                    m_MissionDetailCertificatePage = null;
                }

                // 화면 전환하기
                m_MissionDetailCertificatePage = new MissionDetailCertificatePage(m_challengeLandingModel, "", nFeedIndex, bMyFeed);
                m_MissionDetailCertificatePage.HeaderTitle = m_SelectedChargedMissionCardContextData.MissionCategoryFullName;
                await Navigation.PushModalAsync(m_MissionDetailCertificatePage, bMyFeed);
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Completion of the edit camera page. The popup is closed first through View_EvtClose with
        /// null arguments, and then the blank tab is shown. The selected card is marked checked and
        /// given the comment from the returned model.
        /// </summary>
        private void M_CameraViewPageEdit_EventCompletePhoto(object sender, CameraViewModel e)
            {
                try
                {
                    View_EvtClose(null, null); // 팝업 닫기 코드

                    EvtSetVisibleTabBlank?.Invoke(this, true);

                    if (m_SelectedChargedMissionCardContextData != null)
                    {
                        // 스냅숏 수정 페이지 대상
                        m_SelectedChargedMissionCardContextData.IsChecked = true;

                        // A CertificateMissionCode of 1 or less (0 or 1, for example) is promoted
                        // to MissionCertification, and its label is regenerated by the name
                        // converter. A higher code such as 3 keeps its current code and text.
                        if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                        {
                            CertificateMissionCategoryNameConverter cnv = new CertificateMissionCategoryNameConverter();
                            MissionCategoryColorConverter clrCnv = new MissionCategoryColorConverter();

                            m_SelectedChargedMissionCardContextData.CertificateMissionCode = (int)ChargedMissionCategoryCode.MissionCertification;

                            m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)cnv.Convert(
                                m_SelectedChargedMissionCardContextData.CertificateMissionCode,
                                typeof(string),
                                null,
                                CultureInfo.CurrentCulture);
                        }

                        m_SelectedChargedMissionCardContextData.Comment = e.Comment;
                    }

                    // The dashboard reload runs even when no card is selected, so the list is
                    // refreshed after every completed edit.
                    GetDashboardData(false);
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

        /// <summary>
        /// - 챌린지 기본 카메라 페이지 이동
        /// </summary>
        private async void GoMissionCameraMainPage()
            {
                try
                {
                    // Permission gate: album and camera access are both required. If either is
                    // missing, the popup receives both flags and the camera is not opened.
                    SetIsLoading(false);

                    bool isCheckPermissionAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    bool isCheckPermissionCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                    if (!isCheckPermissionAlbum || !isCheckPermissionCamera)
                    {
                        await ShowPermissionPopup(isCheckPermissionAlbum, isCheckPermissionCamera);
                        return;
                    }

                    // The challenge-wide watermark list replaces the card's own only when it has
                    // at least one entry; a null or empty list leaves the card's watermarks
                    // unchanged.
                    if (m_clsChargedMainAPIModel != null &&
                        m_clsChargedMainAPIModel.WaterMarkList != null &&
                        m_clsChargedMainAPIModel.WaterMarkList.Count > 0)
                    {
                        m_SelectedChargedMissionCardContextData.WaterMarkList = m_clsChargedMainAPIModel.WaterMarkList;
                    }


                    if(m_nSelectedChallengeID < 1)
                    {
                        int tryValue = 0;
                        if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out tryValue))
                        {
                            m_nSelectedChallengeID = tryValue;
                        }
                    }

                // On Android, no in-app camera page is built. The mission data is serialized into
                // a take-photo payload and sent through evtTimeLineLanding with
                // LANDING_CODE_CAMERA_TAKEPHOTO. When the card or its RendingData is null, nothing
                // is sent, and the method still returns here.
                if (Device.RuntimePlatform == Device.Android)
                {
                    DateTime dtCurTime = DateTime.Now;

                    if (m_SelectedChargedMissionCardContextData != null &&
                        m_SelectedChargedMissionCardContextData.RendingData != null)
                    {
                        MissionDetailLandingData mdl =
                            (MissionDetailLandingData)JsonConvert.DeserializeObject(
                                m_SelectedChargedMissionCardContextData.RendingData,
                                typeof(MissionDetailLandingData));

                        // MissionDate uses ToShortDateString, so its format follows the device's
                        // current culture, not a fixed pattern.
                        var takePhotoData = new
                        {
                            TakePhotoCode = TAKEPHOTO_CODE_MISSOIN,      // 어떤 미션의 카메라 이동했는지
                            MissionTitle = m_SelectedChargedMissionCardContextData.MissionTitle,
                            MissionCategoryCode = mdl.MissionCategoryCode,
                            MissionCode = mdl.MissionCode,
                            ChallengeIDX = m_nSelectedChallengeID,
                            CUID = ClsInterfaceSettings.getInstance().CUID,
                            MissionDate = dtCurTime.ToShortDateString(),
                            ChallengeMissionCertificateTitle = m_SelectedChargedMissionCardContextData.ChallengeMissionCertificateTitle,      // 앨범 미션 타이틀
                            ChallengeMissionCertificateCheckboxList = m_SelectedChargedMissionCardContextData.ChallengeMissionCertificateCheckboxList,    // 앨범 미션 리스트
                            CertificateMissionImageURL = mdl.CertificateMissionImageURL,
                            WaterMarkList = m_SelectedChargedMissionCardContextData.WaterMarkList,
                            IsUseComment = m_SelectedChargedMissionCardContextData.IsUseComment,
                            IsUseQuestionToExpert = m_SelectedChargedMissionCardContextData.IsUseQuestionToExpert
                        };

                        evtTimeLineLanding(this,
                            new string[] { LANDING_CODE_CAMERA_TAKEPHOTO,
                                JsonConvert.SerializeObject(takePhotoData)
                            });
                    }
                    return;
                }

                // On the other platforms a CameraMainPage is built for the selected card and
                // challenge ID. Its close, completion, rule-setting, take-photo and broadcast
                // events are wired before evtShowPage shows it.
                if (m_CameraMainPage != null)
                    {
                        m_CameraMainPage = null;
                    }

                    m_CameraMainPage = new CameraMainPage(m_SelectedChargedMissionCardContextData, m_nSelectedChallengeID);
                    m_CameraMainPage.EventClose += View_EvtClose;
                    m_CameraMainPage.EventCompletePhoto += M_CameraMainPage_EventCompletePhoto;
                    m_CameraMainPage.EvtChangeIsNotViewMissionCertificateRule += M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule;
                    m_CameraMainPage.EvtTakePhoto += M_CameraMainPage_EvtTakePhoto;
                    m_CameraMainPage.EvtBroadCastLanding += M_CameraMainPage_EvtBroadCastLanding;
                    evtShowPage(this, m_CameraMainPage);
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                }
            }

        /// <summary>
        /// Broadcast requests from the camera page are forwarded unchanged to evtTimeLineLanding,
        /// with this view as the sender.
        /// </summary>
        private void M_CameraMainPage_EvtBroadCastLanding(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding(this, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Take-photo requests from the camera page are forwarded the same way as broadcast
        /// requests, with the string array unchanged.
        /// </summary>
        private void M_CameraMainPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding(this, e);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        /// <summary>
        /// Relays the camera page's rule setting change to this view's subscribers, keeping the
        /// original sender.
        /// </summary>
        private void M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

        /// <summary>
        /// Completion of the main camera page. The popup is closed with null arguments, and the
        /// card is updated only when a card is selected and thumbnail bytes came back. This handler
        /// has no try of its own and does not raise the blank tab.
        /// </summary>
        private void M_CameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            View_EvtClose(null, null);

            if (m_SelectedChargedMissionCardContextData != null &&
                e.PhotoImageThumbData != null)
            {
                m_SelectedChargedMissionCardContextData.IsChecked = true;

                // Same promotion rule as the edit completion: a code of 1 or less becomes
                // MissionCertification, and its label is rebuilt through the converter.
                if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= 1)
                {
                    CertificateMissionCategoryNameConverter cnv = new CertificateMissionCategoryNameConverter();
                    MissionCategoryColorConverter clrCnv = new MissionCategoryColorConverter();

                    m_SelectedChargedMissionCardContextData.CertificateMissionCode = (int)ChargedMissionCategoryCode.MissionCertification;

                    m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)cnv.Convert(
                        m_SelectedChargedMissionCardContextData.CertificateMissionCode,
                        typeof(string),
                        null,
                        CultureInfo.CurrentCulture);
                }

                // The thumbnail is rebuilt from the returned bytes; the factory lambda creates a
                // new MemoryStream each time the image source asks for one.
                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new System.IO.MemoryStream(e.PhotoImageThumbData));
            }

            // The dashboard reload runs whether or not thumbnail data came back.
            GetDashboardData(false);
        }

        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, Mission.Model.MissionDetailModel missionDetailModel)
        {
        }
    }
}
