/*
 * Opens the mission-related pages of the premium in-challenge view and reacts to what those pages
 * report back. The pages include the certificate rule page, the mission detail lists, the WelveTra
 * certificate detail page, the camera pages and the coupon web view. Several flows read the
 * selected charged or curriculum mission card and m_nSelectedChallengeID, and they write back into
 * the card and the page fields. On Android the camera flows do not open a CameraMainPage. Instead
 * they raise evtTimeLineLanding with a landing code and a JSON payload, and the result comes back
 * later through SetCapturedImage. Photo completions mark the card as checked, move a not-started
 * code to Ongoing and then call GetDashboardData.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Mission.Model;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        /// <summary>
        /// Opens the rule page with type 1. Because GoMissionCertificateRulePage has no try block
        /// of its own, its exceptions are caught here.
        /// </summary>
        private void M_CameraViewPageEdit_EventGoCertificateRulePage(object sender, EventArgs e)
        {
            try
            {
                GoMissionCertificateRulePage(1);
            }

            catch (Exception ex)
            {

                // Most handlers here share this failure path: raise EvtSetVisibleTabBlank with
                // false, then send the exception text to ServerLog under "appdebug".
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Builds a new rule page on every call and replaces the field that held the previous one.
        /// The landing data comes from the selected charged card, so a card must be selected before
        /// this runs. nType is passed to the page unchanged.
        /// </summary>
        private void GoMissionCertificateRulePage(int nType = 1)
        {
            if(m_MissionCertificateRulePage != null)
            {
                m_MissionCertificateRulePage = null;
            }


            // RendingData must hold JSON for MissionDetailLandingData. Malformed JSON throws here,
            // and the page is not created.
            MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)Newtonsoft.Json.JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));

            m_MissionCertificateRulePage = new MissionCertificateRulePage(nType, missionDetailLandingData);
             // The page's rule-visibility change is relayed outward, and its close is routed to
             // View_EvtClose like the other pages here.
             m_MissionCertificateRulePage.EvtChangeIsNotViewMissionCertificateRule += M_MissionCertificateRulePage_EvtChangeIsNotViewMissionCertificateRule;
             m_MissionCertificateRulePage.evtClose += View_EvtClose;
             // The push is not awaited and uses no animation, so this method returns before the
             // page is shown.
             Navigation.PushModalAsync(m_MissionCertificateRulePage, false);
        }

        /// <summary>
        /// Relays the rule page's string event with the original sender, not this view.
        /// </summary>
        private void M_MissionCertificateRulePage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }


        /// <summary>
        /// Builds the request body for one week's mission image and hands it to GetMissionImage. If
        /// m_nSelectedChallengeID is below 1, the ChallengeID setting is parsed as a fallback. For
        /// example, "42" stores 42, while text that does not parse leaves the field unchanged. The
        /// stored ID is reused by later calls.
        /// </summary>
        private void RequestGetMissionImage(int nWeekNum)
        {
            try
            { 
                
                if (m_nSelectedChallengeID < 1)
                {
                    int ID = 0;
                    if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out ID)){
                        m_nSelectedChallengeID = ID;
                    }
                }

                var strCUID = ClsInterfaceSettings.getInstance().CUID;

                var data = new
                {
                    ChallengeID = m_nSelectedChallengeID,
                    CUID = ClsInterfaceSettings.getInstance().CUID,
                    WeekNum = nWeekNum
                };

                // The anonymous type serializes to an object with the keys ChallengeID, CUID and
                // WeekNum, for example ChallengeID 42 with WeekNum 3.
                string objStr = JsonConvert.SerializeObject(data);

                HttpContent httpContent = new StringContent(objStr, Encoding.UTF8, "Application/json");

                // GetMissionImage is async void, so this call returns at its first await. Failures
                // after that point are caught inside GetMissionImage, not by this catch.
                GetMissionImage(httpContent);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Sends the body to the charged mission image endpoint and clears loading as soon as any
        /// response arrives. A response without IsSuccess ends here without further action. A
        /// successful one is turned into a CertificateMissionWelveTra, adjusted, and used to choose
        /// which page opens.
        /// </summary>
        public async void GetMissionImage(HttpContent httpContent)
        {
            try
            {
                // Both URL constants go to the shared Network helper, which returns a ResponseCode
                // that carries IsSuccess and Data.
                ResponseCode responseData = await new Network().HttpRequestAPI(URL_GET_CHARGED_MISSIONIMAGE_WELVETRA, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                SetIsLoading(false);
                if (responseData.IsSuccess)
                {
                    // Serializing Data and deserializing it again converts whatever object Data
                    // holds into CertificateMissionWelveTra by matching property names.
                    CertificateMissionWelveTra m_CertificateMissionWelveTra = (CertificateMissionWelveTra)Newtonsoft.Json.JsonConvert.DeserializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(responseData.Data), typeof(CertificateMissionWelveTra));
                    // Makes the large feed image square at the display width minus 32. For
                    // example, a width of 375 gives 343 for both the width and the height.
                    var floatImageSize = (ClsInterfaceSettings.getInstance().DisplayWidth - 32);

                    if (m_CertificateMissionWelveTra != null)
                    {
                        m_CertificateMissionWelveTra.FeedWidthLarge = floatImageSize;
                        m_CertificateMissionWelveTra.FeedHeightLarge = floatImageSize;
                    }

                    // The point is formatted with "0.#", which keeps at most one decimal. For
                    // example, 2.46 shows as "2.5", 3 shows as "3", and the result is wrapped as "
                    // (value" plus the resource text plus ")".
                    m_CertificateMissionWelveTra.CertificateMissionPointText = " ("  + m_CertificateMissionWelveTra.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_51 + ")";

                    // A fractional point value below 1 on an ImageWelvetra mission is shown as
                    // ImageWelvetraFail. For example, a point of 0.5 switches the code, while 1.5
                    // or 0 keep it.
                    if (m_CertificateMissionWelveTra.CertificateMissionPoint % 1 != 0 && m_CertificateMissionWelveTra.CertificateMissionPoint < 1 && m_CertificateMissionWelveTra.CertificateMissionCode == (int)MissionCardType.ImageWelvetra)
                    {
                        m_CertificateMissionWelveTra.CertificateMissionCode = (int)MissionCardType.ImageWelvetraFail;
                    }

                    // With HasImage the regular mission detail list opens at the selected card's
                    // check index; without it the WelveTra detail page opens with the response
                    // data just adjusted.
                    if(m_CertificateMissionWelveTra.HasImage)
                    {
                        // The selected card's ChallengeMissionCheckIDX becomes the feed index.
                        // Passing false for bMyFeed also means the page is pushed without
                        // animation.
                        GoMissionDetailListPage(m_SelectedChargedMissionCardContextData.ChallengeMissionCheckIDX, false);
                    }
                    else
                    {

                        GoMissionWelveTraDetailListPage(m_CertificateMissionWelveTra);
                    }
                }
            }
            catch (Exception ex) 
            { 
                EvtSetVisibleTabBlank?.Invoke(this, false);
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Opens the WelveTra certificate page for the adjusted response. The header title is
        /// chosen from three sources in order: the card's category full name, the converter text
        /// for the landing category code, and then the mission name. Loading is cleared only after
        /// the awaited push finishes.
        /// </summary>
        private async void GoMissionWelveTraDetailListPage(CertificateMissionWelveTra certificateMissionWelveTra)
        {
            try
            {
                if(m_MissionWelveTraDetailCertificatePage != null)
                {
                    m_MissionWelveTraDetailCertificatePage = null;
                }

                // The landing data is needed only for the converter fallback. A parse failure here
                // still reaches the outer catch, and the page is never built.
                MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)Newtonsoft.Json.JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));


                m_MissionWelveTraDetailCertificatePage = new MissionWelveTraDetailCertificatePage(certificateMissionWelveTra);

                try
                {
                    if (!String.IsNullOrEmpty(m_SelectedChargedMissionCardContextData.MissionCategoryFullName)) 
                        m_MissionWelveTraDetailCertificatePage.HeaderTitle = m_SelectedChargedMissionCardContextData.MissionCategoryFullName;
                    else
                    {
                        // The converter maps the landing category code to display text using the
                        // current culture. An empty result falls through to the mission name on
                        // the next line.
                        var headerTitle = (string)new MissionCardTypeTextConverter().Convert(missionDetailLandingData.MissionCategoryCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);

                        if(string.IsNullOrEmpty(headerTitle))
                            headerTitle = m_SelectedChargedMissionCardContextData.MissionName;

                        m_MissionWelveTraDetailCertificatePage.HeaderTitle = headerTitle ;
                    }
                }
                catch (Exception ex) { }

                // Awaiting the push means SetIsLoading(false) runs after the page is on the stack.
                await Navigation.PushModalAsync(m_MissionWelveTraDetailCertificatePage, false);

                SetIsLoading(false);
            }
            catch(Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the detail list for a curriculum card, with the mission type and feed index
        /// supplied by the caller. The header comes from the selected curriculum card rather than
        /// the charged one.
        /// </summary>
        private async void GoCurriculumDetailListPage(string strMissionType, int nFeedIndex, bool bMyFeed)
        {
            try
            {
                if (m_MissionDetailCertificatePage != null)
                {
                    m_MissionDetailCertificatePage = null;
                }

                m_MissionDetailCertificatePage = new MissionDetailCertificatePage(m_challengeLandingModel, strMissionType, nFeedIndex, bMyFeed);
                m_MissionDetailCertificatePage.HeaderTitle = m_SelectedCurriculumMissionCardContextData.MissionCategoryFullName;

                // The second argument of PushModalAsync is the animation flag, so bMyFeed also
                // decides whether the push animates.
                await Navigation.PushModalAsync(m_MissionDetailCertificatePage, bMyFeed);
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Same as GoCurriculumDetailListPage, except that the mission type and header come from
        /// the selected charged card.
        /// </summary>
        private async void GoMissionDetailListPage(int nFeedIndex, bool bMyFeed)
        {
            try
            {
                if (m_MissionDetailCertificatePage != null)
                {
                    m_MissionDetailCertificatePage = null;
                }


                m_MissionDetailCertificatePage = new MissionDetailCertificatePage(m_challengeLandingModel, m_SelectedChargedMissionCardContextData.MissionType, nFeedIndex, bMyFeed);
                m_MissionDetailCertificatePage.HeaderTitle = m_SelectedChargedMissionCardContextData.MissionCategoryFullName;

                await Navigation.PushModalAsync(m_MissionDetailCertificatePage, bMyFeed);
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }



        /// <summary>
        /// Handles a finished edit from the camera edit page. It first closes the current page and
        /// raises EvtSetVisibleTabBlank with true. It then updates the selected card in place and
        /// refreshes the dashboard.
        /// </summary>
        private void M_CameraViewPageEdit_EventCompletePhoto(object sender, CameraViewModel e)
        {
            try
            {

                View_EvtClose(null, null);

                EvtSetVisibleTabBlank?.Invoke(this, true);

                if (m_SelectedChargedMissionCardContextData != null)
                {
                    m_SelectedChargedMissionCardContextData.IsChecked = true;
                    // Any code at or below ChargedMissionCategoryCode.None becomes Ongoing. Codes
                    // above None keep their value and their text.
                    if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= (int)ChargedMissionCategoryCode.None)
                    {
                        CertificateMissionCategoryNameConverter certificateMissionCategoryNameConverter = new CertificateMissionCategoryNameConverter();
                        MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();
                        m_SelectedChargedMissionCardContextData.CertificateMissionCode = (int)ChargedMissionCategoryCode.Ongoing;
                        // The label is recomputed from the new code with the current culture so
                        // that the text matches the code.
                        m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)certificateMissionCategoryNameConverter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    // The comment from the edit page is copied onto the card so that the card
                    // shows it before the dashboard refresh.
                    m_SelectedChargedMissionCardContextData.Comment = e.Comment;
                }

                System.Console.WriteLine("WELVETRA Xamarin : M_CameraViewPageEdit_EventCompletePhoto()");
                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }


        }
        public async void DeletePhotoActionSheet_Clicked(int nIndex)
        {



        }


        /// <summary>
        /// Starts the camera flow for a curriculum card. Loading is cleared first, and both album
        /// and camera permission are required. strData may carry a ClsCameraCurriculumModel as JSON
        /// that overrides some card fields. On Android the request leaves as a landing event. On
        /// other platforms a CameraMainPage is built from a copy of the card.
        /// </summary>
        private async void GoCurriculumCameraMainPage(string strData)
        {
            try
            {

                SetIsLoading(false);
                bool bIsGetAlbomPermission = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                bool bIsGetCameraPermission = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();
                // Both permissions must be granted. For example, camera granted but album denied
                // passes (false, true) to the popup, and the method stops.
                if (!(bIsGetAlbomPermission && bIsGetCameraPermission))
                {
                    await ShowPermissionPopup(bIsGetAlbomPermission, bIsGetCameraPermission);
                    return;
                }

                ClsCameraCurriculumModel clsCameraCurriculumModel = null;
                if(!string.IsNullOrEmpty(strData))
                {
                    // A strData that fails to parse is ignored and leaves the model null, so the
                    // card's own values are used.
                    try
                    {
                        clsCameraCurriculumModel = (ClsCameraCurriculumModel)Newtonsoft.Json.JsonConvert.DeserializeObject(strData, typeof(ClsCameraCurriculumModel));
                    }
                    catch
                    {

                    }
                }

          
          

                // The server watermark list is copied only when it is non-empty, so an empty list
                // does not overwrite the card's list.
                if (m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.WaterMarkList != null && m_clsChargedMainAPIModel.WaterMarkList.Count > 0)
                {
                    m_SelectedCurriculumMissionCardContextData.WaterMarkList = m_clsChargedMainAPIModel.WaterMarkList;
                }

                if (m_nSelectedChallengeID < 1)
                {
                    int ID = 0;
                    if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out ID))
                    {
                        m_nSelectedChallengeID = ID;
                    }
                }






                if (Device.RuntimePlatform == Device.Android)
                {
                    // DateTime.Now is formatted with ToShortDateString, so the date text follows
                    // the current culture.
                    DateTime currentDate = DateTime.Now;
                    if (m_SelectedCurriculumMissionCardContextData != null && m_SelectedCurriculumMissionCardContextData.RendingData != null)
                    {

                        // Parsing RendingData here means malformed JSON throws into the outer
                        // catch before any landing event is raised.
                        MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)Newtonsoft.Json.JsonConvert.DeserializeObject(m_SelectedCurriculumMissionCardContextData.RendingData, typeof(MissionDetailLandingData));
                        var viewData = new
                        {
                            PageCode = TAKEPHOTO_CODE_MISSOIN,
                            MissionName = m_SelectedCurriculumMissionCardContextData.MissionTitle,
                            ChallengeID = m_nSelectedChallengeID,
                            CUID = ClsInterfaceSettings.getInstance().CUID,
                            DateTime = currentDate.ToShortDateString(),
                            CertificateMissionTitle = m_SelectedCurriculumMissionCardContextData.ChallengeMissionCertificateTitle,
                            CertificateMissionCheckboxList = m_SelectedCurriculumMissionCardContextData.ChallengeMissionCertificateCheckboxList,
                            WaterMarkList = m_SelectedCurriculumMissionCardContextData.WaterMarkList,
                            IsUseComment = m_SelectedCurriculumMissionCardContextData.IsUseComment,
                            IsUseQuestionToExpert = m_SelectedCurriculumMissionCardContextData.IsUseQuestionToExpert,
                        };

                        // The landing event carries a two-element array: the curriculum web-view
                        // landing code and the serialized viewData. The result later returns
                        // through SetCapturedImage.
                        evtTimeLineLanding(this, new string[] { LANDING_CODE_CURRICULUM_WEBVIEW, JsonConvert.SerializeObject(viewData) });
                    }

                    // On Android the method ends here in every case. If the card or its
                    // RendingData is null, nothing is raised at all.
                    return;
                    
                }


                if (m_CameraMainPage != null)
                {
                    m_CameraMainPage = null;
                }

                // The JSON round trip copies the curriculum card into a new ChargedMissionCard by
                // property name. The overrides below therefore change only the copy.
                var strMainData = Newtonsoft.Json.JsonConvert.SerializeObject(m_SelectedCurriculumMissionCardContextData);

                ChargedMissionCard chargedMissionCard = (ChargedMissionCard)Newtonsoft.Json.JsonConvert.DeserializeObject(strMainData, typeof(ChargedMissionCard));

                // A parsed strData replaces five card fields. It also replaces
                // m_nSelectedChallengeID, which stays changed for later calls.
                if(clsCameraCurriculumModel != null)
                {
                    chargedMissionCard.ChallengeID = clsCameraCurriculumModel.ChallengeID;
                    chargedMissionCard.CUID = clsCameraCurriculumModel.CUID;
                    chargedMissionCard.MissionType = clsCameraCurriculumModel.MissionType;
                    chargedMissionCard.MissionCode = clsCameraCurriculumModel.MissionCode;
                    chargedMissionCard.MissionDate = clsCameraCurriculumModel.MissionDate;

                    m_nSelectedChallengeID = clsCameraCurriculumModel.ChallengeID;
                }


                // Only the close, completion and broadcast events are wired. The rule and
                // take-photo events are not wired, unlike the mission camera flow.
                m_CameraMainPage = new CameraMainPage(chargedMissionCard, m_nSelectedChallengeID);
                m_CameraMainPage.EventClose += View_EvtClose;
                m_CameraMainPage.EventCompletePhoto += M_CurriculumCameraMainPage_EventCompletePhoto;
                m_CameraMainPage.EvtBroadCastLanding += M_CameraMainPage_EvtBroadCastLanding;
                evtShowPage(this, m_CameraMainPage);

            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false); 
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Completion for the curriculum camera. View_EvtClose runs once if a camera page exists
        /// and again if a web view page exists, then the dashboard is refreshed. The curriculum
        /// card itself is not changed here.
        /// </summary>
        private void M_CurriculumCameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            try
            {
                if (m_CameraMainPage != null)
                {
                    View_EvtClose(null, null);

                }

                if (m_CommonWebVewPage != null)
                {
                    View_EvtClose(null, null);

                }
                System.Console.WriteLine("WELVETRA Xamarin : M_CurriculumCameraMainPage_EventCompletePhoto()");
                GetDashboardData();
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Starts the camera flow for the selected charged card, with the same permission gate,
        /// watermark copy and challenge ID fallback as the curriculum flow. The Android payload
        /// adds three fields from the landing data. Other platforms get a CameraMainPage with more
        /// events wired.
        /// </summary>
        private async void GoMissionCameraMainPage()
        {
            try
            {
                SetIsLoading(false);
                bool bIsGetAlbomPermission = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                bool bIsGetCameraPermission = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();
                if (!(bIsGetAlbomPermission && bIsGetCameraPermission))
                {
                    await ShowPermissionPopup(bIsGetAlbomPermission, bIsGetCameraPermission);
                    return;
                }



              

                if (m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.WaterMarkList != null && m_clsChargedMainAPIModel.WaterMarkList.Count > 0)
                {
                    m_SelectedChargedMissionCardContextData.WaterMarkList = m_clsChargedMainAPIModel.WaterMarkList;
                }

                if (m_nSelectedChallengeID < 1)
                {
                    int ID = 0;
                    if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out ID))
                    {
                        m_nSelectedChallengeID = ID;
                    }
                }

                DateTime currentDate = DateTime.Now;
                if(Device.RuntimePlatform == Device.Android)
                {

                    if (m_SelectedChargedMissionCardContextData != null && m_SelectedChargedMissionCardContextData.RendingData != null)
                    {

                        // The landing data supplies MissionCategoryCode, MissionCode and
                        // CertificateMissionImageURL to the payload. Invalid JSON throws into the
                        // outer catch.
                        MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)Newtonsoft.Json.JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));
                        var viewData = new
                        {
                            PageCode = TAKEPHOTO_CODE_MISSOIN,
                            MissionName = m_SelectedChargedMissionCardContextData.MissionTitle,
                            MissionCategoryCode = missionDetailLandingData.MissionCategoryCode,
                            MissionCode = missionDetailLandingData.MissionCode,
                            ChallengeID = m_nSelectedChallengeID,
                            CUID = ClsInterfaceSettings.getInstance().CUID,
                            DateTime = currentDate.ToShortDateString(),
                            CertificateMissionTitle = m_SelectedChargedMissionCardContextData.ChallengeMissionCertificateTitle,
                            CertificateMissionCheckboxList = m_SelectedChargedMissionCardContextData.ChallengeMissionCertificateCheckboxList,
                            CertificateMissionImageURL = missionDetailLandingData.CertificateMissionImageURL,
                            WaterMarkList = m_SelectedChargedMissionCardContextData.WaterMarkList,
                            IsUseComment = m_SelectedChargedMissionCardContextData.IsUseComment,
                            IsUseQuestionToExpert = m_SelectedChargedMissionCardContextData.IsUseQuestionToExpert,
                        };

                        // Uses the take-photo landing code. SetCapturedImage recognizes the
                        // matching TAKEPHOTO_CODE_MISSOIN result when it comes back.
                        evtTimeLineLanding(this, new string[] { LANDING_CODE_CAMERA_TAKEPHOTO, JsonConvert.SerializeObject(viewData) });
                    }

                    return;
                }



                if (m_CameraMainPage != null)
                {
                    m_CameraMainPage = null;
                }

                // The selected card object itself is passed, not a copy as in the curriculum flow.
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Re-raises the camera page's landing request as this view's evtTimeLineLanding, with this
        /// view as the sender.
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Take-photo requests from the camera page leave by the same evtTimeLineLanding path as
        /// broadcasts.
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
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Relays the camera page's rule-visibility change with the original sender.
        /// </summary>
        private void M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

        /// <summary>
        /// Completion for the mission camera on non-Android platforms. The card is updated only
        /// when thumbnail bytes are present. Unlike the edit-page handler, this one has no try
        /// block and does not raise EvtSetVisibleTabBlank.
        /// </summary>
        private void M_CameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        {

            View_EvtClose(null, null);

            if (m_SelectedChargedMissionCardContextData != null && e.PhotoImageThumbData != null)
            {
                m_SelectedChargedMissionCardContextData.IsChecked = true;
                if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= (int)ChargedMissionCategoryCode.None)
                {
                    CertificateMissionCategoryNameConverter certificateMissionCategoryNameConverter = new CertificateMissionCategoryNameConverter();
                    MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();
                    m_SelectedChargedMissionCardContextData.CertificateMissionCode = (int)ChargedMissionCategoryCode.Ongoing;
                    m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)certificateMissionCategoryNameConverter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                }

                // FromStream takes a factory, which builds a new MemoryStream over the same bytes
                // each time it is called.
                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new System.IO.MemoryStream(e.PhotoImageThumbData));
            }

            System.Console.WriteLine("WELVETRA Xamarin : M_CameraMainPage_EventCompletePhoto()");
            GetDashboardData();
        }

        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, MissionDetailModel missionDetailModel)
        {


        }

        /// <summary>
        /// Receives a platform capture result. For TAKEPHOTO_CODE_MISSOIN it updates the selected
        /// charged card and refreshes the dashboard. Any other code is forwarded to the open child
        /// pages. A null strLandingData throws on Equals and is logged by the outer catch.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : SetCapturedImage()");
                if(strLandingData.Equals(TAKEPHOTO_CODE_MISSOIN))
                {
                    if (m_SelectedChargedMissionCardContextData != null && !string.IsNullOrEmpty(strPath))
                    {

                        m_SelectedChargedMissionCardContextData.IsChecked = true;
                        if (m_SelectedChargedMissionCardContextData.CertificateMissionCode <= (int)ChargedMissionCategoryCode.None)
                        {
                            CertificateMissionCategoryNameConverter certificateMissionCategoryNameConverter = new CertificateMissionCategoryNameConverter();
                            MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();
                            m_SelectedChargedMissionCardContextData.CertificateMissionCode = (int)ChargedMissionCategoryCode.Ongoing;
                            m_SelectedChargedMissionCardContextData.CertificateMissionText = (string)certificateMissionCategoryNameConverter.Convert(m_SelectedChargedMissionCardContextData.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                        }

                        try
                        {
                            // The whole file is read into a byte array sized to the file length.
                            // Any read failure is swallowed below, which leaves the earlier
                            // thumbnail in place.
                            var file = new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                            byte[] m_byteImage = new byte[file.Length];
                            file.Read(m_byteImage, 0, (int)file.Length);

                            file.Close();

                            if (m_byteImage != null)
                            {

                                m_SelectedChargedMissionCardContextData.MissionImageThumbNail = ImageSource.FromStream(() => new System.IO.MemoryStream(m_byteImage));
                                System.Console.WriteLine("WELVETRA Xamarin TAKEPHOTO_CODE_MISSOIN :" + m_SelectedChargedMissionCardContextData.MissionImageThumbNail);
                            }
                        }

                        catch (Exception ex)
                        {
                        }
                    }

                    // The refresh runs for the take-photo code even when the card is null or the
                    // path is empty.
                    GetDashboardData();
                }
                else
                {
                    // These checks do not exclude each other, so every open page among the three
                    // receives the same capture result.
                    if (m_CameraMainPage != null)
                    {
                        m_CameraMainPage.SetCapturedImage(strLandingData, strPath);
                    }


                    if (m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.SetCapturedImage(strLandingData, strPath);
                    }

                    if (m_MyMissionPage != null)
                    {
                        m_MyMissionPage.SetCapturedImage(strLandingData, strPath);
                    }
                }
            }
            catch(Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button's BindingContext must be a MissionInfoModel. Any other type throws
                // and goes to the catch.
                MissionInfoModel missionInfoModel = (MissionInfoModel)((Button)sender).BindingContext;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Opens the coupon web view. When the view is offline, it shows the offline message
        /// instead. It stops quietly when the main model, its CouponInfo or a usable URL is
        /// missing.
        /// </summary>
        private void TotalCoupon_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }

                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                    
                }

                if(m_clsChargedMainAPIModel.CouponInfo == null)
                {
                    return;
                }

                // IndexOf("http") == 0 requires the URL to start with "http", so "https" addresses
                // pass and anything else is ignored.
                if (!String.IsNullOrEmpty(m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl) && m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl.IndexOf("http") == 0)
                {
                    SetIsLoading(false);
                   
                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    // The page URL is the coupon URL plus a query string. That query carries the
                    // challenge ID, the display width, the server language code and the country
                    // code.
                    CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = AppResources.challenge_main_inchallenge_premium_23,
                        WebViewCallBackName = "CouponInfoCallBack",
                        PageURL = m_clsChargedMainAPIModel.CouponInfo.CouponWebViewUrl + "?ChallengeID="+ ClsInterfaceSettings.getInstance().ChallengeID+ "&width="+ ClsInterfaceSettings.getInstance().DisplayWidth+ "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode,
                    };

                    // InitData runs before the page is shown. Callbacks come back through
                    // M_CommonWebVewPage_EvtCallback under the callback name "CouponInfoCallBack".
                    m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                    m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;
                    m_CommonWebVewPage.EvtClose += View_EvtClose;
                    m_CommonWebVewPage.InitData();
                    // The clicked control, not this view, is passed as the sender to evtShowPage.
                    evtShowPage(sender, m_CommonWebVewPage);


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
