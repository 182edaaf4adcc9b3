/*
 * Sizes and toggles the premium challenge view's backdrop panel, opens follow-on pages (mission
 * detail list, curriculum web view, sharing), takes camera photos, asks for permissions and
 * releases child pages on dispose. SetBackDropVisibleViewSize derives the backdrop height from the
 * loaded main API model and decides whether the panel is pinned at the bottom or scrolls with the
 * content. It then calls OpenBackDropView(false), and the two share m_fBackdropViewHeight and
 * m_bIsFixedBackDropBottom. Pages are built, wired to close and callback handlers, set up with
 * InitData and handed to the host through evtShowPage. Web view callbacks arrive as JSON and are
 * routed to the camera, a share sheet or evtTimeLineLanding. Most methods catch every exception,
 * log it through ServerLog and raise EvtSetVisibleTabBlank with false.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        /// <summary>
        /// Height is the top-button height, plus one item height per addition-info entry, plus the
        /// marketing banner height when there is content. For example, two addition items and no
        /// content give BACKDROPVIEW_TOPBUTTON_HEIGHT + 2 * ADDITIONINFOVIEW_ITEM_HEIGHT, and the
        /// banner stays hidden.
        /// </summary>
        private void SetBackDropVisibleViewSize()
        {
            try
            {
                // If either backdrop grid or the model is missing, nothing changes, and
                // OpenBackDropView is not called either.
                if (gridBackDrop != null && gridBackDropClone != null && m_clsChargedMainAPIModel != null)
                {
                    double fBackdropViewHeight = BACKDROPVIEW_TOPBUTTON_HEIGHT;

                    if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null && m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count > 0)
                    {
                        // Each addition-info entry adds a fixed-height row, so a null or empty
                        // list adds nothing.
                        fBackdropViewHeight += ADDITIONINFOVIEW_ITEM_HEIGHT * m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count;
                    }

                    if (m_clsChargedMainAPIModel.ChallengeContentList != null && m_clsChargedMainAPIModel.ChallengeContentList.Count > 0)
                    {
                        // The banner width is four fifths of the display width minus 32. For a
                        // display width of 392 this gives (392 - 32) * 4 / 5 = 288.
                        double dmarketingviewWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - 32f) * 4f / 5f;
                        // With the 288 width above, the banner height is about 125.67. It is kept
                        // in a field because the height cap in the scrolling branch adds it back.
                        m_dMarketingViewHeight = 0.43636363636363634 * dmarketingviewWidth;

                        fBackdropViewHeight += m_dMarketingViewHeight;

                        // The in-scroll layout and its clone are toggled together, so whichever
                        // copy is on screen shows the same banner state.
                        if (LayoutMarketingView != null)
                        {
                            LayoutMarketingView.IsVisible = true;
                        }

                        if (LayoutMarketingViewClone != null)
                        {
                            LayoutMarketingViewClone.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (LayoutMarketingView != null)
                        {
                            LayoutMarketingView.IsVisible = false;
                        }

                        if (LayoutMarketingViewClone != null)
                        {
                            LayoutMarketingViewClone.IsVisible = false;
                        }
                    }

                    // Stored before the branch below: the pinned case keeps it whole, and the
                    // scrolling case may shrink it.
                    this.m_fBackdropViewHeight = fBackdropViewHeight;

                    // Pins the backdrop when the top blank area ends above the space left after
                    // reserving the full backdrop. For example, with a viewport height of 700, a
                    // backdrop of 300 and a blank ending at 350, 350 < 400, so it is pinned. When
                    // the blank or the scroll view is missing, the scrolling branch is taken.
                    if (gridBackDropTopBlank != null && ScrollMainView != null
                        && gridBackDropTopBlank.Y + gridBackDropTopBlank.Height < (ScrollMainView.Height - fBackdropViewHeight))
                    {
                        //뷰 하단에 backdrop 표시
                        gridBackDrop.IsVisible = false;

                        Grid.SetRowSpan(btnBackDropTopClone, 1);
                        // Gives the pinned clone the full computed height, and the row span of 1
                        // puts the top button back in a single row.
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, this.m_fBackdropViewHeight));

                        if (gridBackDropBackground != null)
                        {
                            gridBackDropBackground.IsVisible = false;
                        }

                        if (gridBackDropBlank != null)
                        {
                            // The spacer at the bottom of the scroll content matches the pinned
                            // clone's height.
                            gridBackDropBlank.HeightRequest = this.m_fBackdropViewHeight;
                        }
                        // OpenBackDropView reads this flag to decide whether a closed backdrop
                        // keeps its full height or collapses.
                        this.m_bIsFixedBackDropBottom = true;
                        if (gridBackDropClone != null)
                        {
                            gridBackDropClone.IsVisible = true;
                        }
                    }
                    else
                    {
                        //backdrop 스크롤
                        gridBackDrop.IsVisible = true;

                        // In scrolling mode the addition-info part may add at most 286 on top of
                        // the button and banner. For example, if the items would add 400, only 286
                        // of it is kept.
                        if (this.m_fBackdropViewHeight > ((BACKDROPVIEW_TOPBUTTON_HEIGHT + m_dMarketingViewHeight) + 286d))
                        {
                            this.m_fBackdropViewHeight = ((BACKDROPVIEW_TOPBUTTON_HEIGHT + m_dMarketingViewHeight) + 286d);
                        }

                        if (gridBackDropBlank != null)
                        {
                            // When scrolling, the spacer holds only the collapsed default height,
                            // not the full panel.
                            gridBackDropBlank.HeightRequest = m_dBACKDROPVIEW_DEFAULT_HEIGHT;
                        }

                        this.m_bIsFixedBackDropBottom = false;

                        if (ScrollMainView != null)
                        {
                            // Hides the floating clone once the scroll position passes the point
                            // where the in-scroll backdrop comes into view. For example, with
                            // gridBackDrop.Y 1200, viewport 700 and a default height of 60, the
                            // threshold is 560, so ScrollY 600 hides the clone.
                            if (ScrollMainView.ScrollY > (gridBackDrop.Y - ScrollMainView.Height) + m_dBACKDROPVIEW_DEFAULT_HEIGHT)
                            {
                                if (gridBackDropClone != null)
                                {
                                    gridBackDropClone.IsVisible = false;
                                }
                            }
                            else
                            {
                                // Sets IsVisible only when the clone is hidden, so an already
                                // visible clone is left alone.
                                if (gridBackDropClone != null && !gridBackDropClone.IsVisible)
                                {
                                    gridBackDropClone.IsVisible = true;
                                }
                            }
                        }
                    }

                    //Backdrop 오픈여부에 따른 사이즈 조절
                    OpenBackDropView(false);
                }
            }
            catch (Exception ex)
            {
                // Reports false to the tab-blank listeners so that a failed layout pass does not
                // leave the tab blank showing.
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Open gives the clone the full height, hides the up arrow and shows the dimmed
        /// background. Closed and pinned keeps the full height. Closed and scrolling collapses the
        /// clone to the default height with the top button spanning two rows and the up arrow
        /// shown. Every close hides the background and resets the inner scroll views to the top.
        /// </summary>
        private void OpenBackDropView(bool bIsOpenBackDrop)
        {
            try
            {
                this.m_bIsOpenBackDrop = bIsOpenBackDrop;

                // Re-syncs m_strChallengeID with the global challenge ID when no height has been
                // computed yet or when the two IDs differ or are empty.
                if (this.m_fBackdropViewHeight <= 0 || string.IsNullOrEmpty(m_strChallengeID) || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID)
                    || !m_strChallengeID.Equals(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    m_strChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;
                }

                if (bIsOpenBackDrop)
                {
                    /** 백드랍 보임 **/
                    Grid.SetRowSpan(btnBackDropTopClone, 1);

                    imgBtnBackDropTopCloneUp.IsVisible = false;

                    // Same bounds as the pinned layout, so an opened backdrop always shows the
                    // whole computed height.
                    AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, this.m_fBackdropViewHeight));

                    gridBackDropBackground.IsVisible = true;
                }
                else
                {
                    /** 백드랍 보이지않음 **/
                    if (this.m_bIsFixedBackDropBottom)
                    {
                        /** 백드랍 스크롤이 나타남 **/
                        Grid.SetRowSpan(btnBackDropTopClone, 1);
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, this.m_fBackdropViewHeight));
                    }
                    else
                    {
                        // Collapsed state: the top button spans two rows and the clone shrinks to
                        // the default height, leaving only the handle with its up arrow.
                        Grid.SetRowSpan(btnBackDropTopClone, 2);
                        imgBtnBackDropTopCloneUp.IsVisible = true;
                        AbsoluteLayout.SetLayoutBounds(gridBackDropClone, new Rectangle(0, 1, 1, m_dBACKDROPVIEW_DEFAULT_HEIGHT));
                    }

                    // The dimmed background is only shown while the backdrop is open.
                    gridBackDropBackground.IsVisible = false;

                    // The scroll resets are posted to the main thread and not awaited, so they run
                    // after this method returns.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        scrollBackDropView?.ScrollToAsync(0.0d, 0.0d, false);
                        scrollMarketingView?.ScrollToAsync(0.0d, 0.0d, false);
                        scrollMarketingViewClone?.ScrollToAsync(0.0d, 0.0d, false);
                    });
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Acts only when the model requires an app update and never hides the update grid. The
        /// method has no try/catch, so an exception here reaches the caller.
        /// </summary>
        private void SetNotAppUpdateView()
        {
            if (m_clsChargedMainAPIModel.IsRequireAppUpdate)
            {
                gridNotAppUpdate.IsVisible = true;
                // Listeners are told about the required update as soon as the grid is shown,
                // before the image is set up.
                EvtAppUpdate?.Invoke(this, null);

                if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                {
                    // For a display width of 392 the image is 392 - 32 = 360 wide and about 0.6006
                    // * 360 ≈ 216.21 tall.
                    double dNotAppUpdateViewWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32f; // 16, 16
                    double dNotAppUpdateViewHeight = 0.600583076477050781 * dNotAppUpdateViewWidth;

                    imgvNotAppUpdateView.WidthRequest = dNotAppUpdateViewWidth;
                    imgvNotAppUpdateView.HeightRequest = dNotAppUpdateViewHeight;
                    
                    try
                    {
                        Uri uri;
                        // A string that does not parse as a URI leaves Source unchanged, but the
                        // image view is still made visible below.
                        if (Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out uri))
                        {
                            imgvNotAppUpdateView.Source = ImageSource.FromUri(uri);
                        }
                    }
                    catch { }

                    imgvNotAppUpdateView.IsVisible = true;
                }
                else
                {
                    imgvNotAppUpdateView.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Forwards a landing code and its data as a two-element array to the timeline-landing
        /// handler.
        /// </summary>
        private void goTimeLineLanding(string strLinkUrl, string strLinkData)
        {
            try
            {
                evtTimeLineLanding.Invoke(this, new string[] { strLinkUrl, strLinkData });
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Turns loading on, then posts page creation to the main thread. GoMissionDetailListPage
        /// turns loading off again after InitData.
        /// </summary>
        private void DetailMissionListPageCreate()
        {
            try
            {
                SetIsLoading(true);
                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(this, m_challengeLandingModel.strMissionID, m_challengeLandingModel);
                });
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Builds a fresh mission detail list page from the selected charged mission card data and
        /// the landing model, then hands it to the host.
        /// </summary>
        private void GoMissionDetailListPage(object sender, string strLinkData, ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // Only the reference is dropped here: the previous page is neither disposed nor
                // unsubscribed.
                if (this.m_MissionDetailListPage != null)
                {
                    this.m_MissionDetailListPage = null;
                }

                this.m_MissionDetailListPage = new MissionDetailListPage(this.m_SelectedChargedMissionCardContextData, challengeLandingModel);

                // Handlers are attached before InitData, so events raised during initialisation
                // are already handled.
                this.m_MissionDetailListPage.EvtClose += View_EvtClose;
                this.m_MissionDetailListPage.EvtGoWelveTraData += M_MissionDetailListPage_EvtGoWelveTraData;

                this.m_MissionDetailListPage.InitData();

                // Loading is cleared before the page is shown. If an exception occurs earlier,
                // loading is left on and only the catch below runs.
                SetIsLoading(false);

                evtShowPage.Invoke(sender, m_MissionDetailListPage);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionDetailListPage_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            // The detail page's WelveTra request becomes a timeline landing with the code
            // "HEALTHREPORT" and the date-times string as its data.
            goTimeLineLanding("HEALTHREPORT", e.WelveTraDateTimes);
        }

        /// <summary>
        /// On Android, selected curriculum data is serialised to JSON and sent out through
        /// evtTimeLineLanding under the curriculum web view code. On other platforms, a common web
        /// view page is built in-process and shown through evtShowPage.
        /// </summary>
        private void GoMissionCurriculumWebviewPage()
        {
            try
            {
                SetIsLoading(false);

                // The model's watermark list replaces the card's own only when the model has at
                // least one entry.
                if (m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.WaterMarkList != null && m_clsChargedMainAPIModel.WaterMarkList.Count > 0)
                {
                    m_SelectedCurriculumMissionCardContextData.WaterMarkList = m_clsChargedMainAPIModel.WaterMarkList;
                }

                // When no challenge is selected, it falls back to the global challenge ID. A
                // non-numeric ID leaves the value unchanged.
                if (this.m_nSelectedChallengeID < 1)
                {
                    int nChallengeID;
                    if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out nChallengeID))
                    {
                        this.m_nSelectedChallengeID = nChallengeID;
                    }
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    // ToShortDateString formats with the current culture, so the CurrentDate text
                    // differs by device locale.
                    DateTime dCurrentDayT = DateTime.Now;

                    if (m_SelectedCurriculumMissionCardContextData != null)
                    {
                        // The property names of this anonymous object become the JSON keys, so
                        // renaming one changes the payload the receiver reads.
                        var objTuple = new
                        {
                            MissionCategoryFullName = m_SelectedCurriculumMissionCardContextData.MissionCategoryFullName,
                            ImageWebViewUrl = m_SelectedCurriculumMissionCardContextData.ImageWebViewUrl,
                            ImageWebViewData = m_SelectedCurriculumMissionCardContextData.ImageWebViewData,
                            MissionTitle = m_SelectedCurriculumMissionCardContextData.MissionTitle,
                            ChallengeID = m_nSelectedChallengeID,
                            CUID = ClsInterfaceSettings.getInstance().CUID,
                            CurrentDate = dCurrentDayT.ToShortDateString(),
                            ChallengeMissionCertificateTitle = m_SelectedCurriculumMissionCardContextData.ChallengeMissionCertificateTitle,
                            ChallengeMissionCertificateCheckboxList = m_SelectedCurriculumMissionCardContextData.ChallengeMissionCertificateCheckboxList,
                            WaterMarkList = m_SelectedCurriculumMissionCardContextData.WaterMarkList,
                            IsUseComment = m_SelectedCurriculumMissionCardContextData.IsUseComment,
                            IsUseQuestionToExpert = m_SelectedCurriculumMissionCardContextData.IsUseQuestionToExpert
                        };

                        evtTimeLineLanding.Invoke(this, new string[] { LANDING_CODE_CURRICULUM_WEBVIEW, JsonConvert.SerializeObject(objTuple) });
                    }
                }
                else
                {
                    // Non-Android platforms need a non-empty web view URL. Without one, nothing is
                    // shown and loading has already been cleared.
                    if (m_SelectedCurriculumMissionCardContextData != null && !string.IsNullOrEmpty(m_SelectedCurriculumMissionCardContextData.ImageWebViewUrl))
                    {
                        if (this.m_CommonWebVewPage != null)
                        {
                            this.m_CommonWebVewPage = null;
                        }

                        CommonWebVewModel model = new CommonWebVewModel()
                        {
                            UseCommonWebViewCallBack = true,
                            HeaderTitle = "",
                            WebViewCallBackName = "",
                            PageURL = m_SelectedCurriculumMissionCardContextData.ImageWebViewUrl,
                            WebViewData = m_SelectedCurriculumMissionCardContextData.ImageWebViewData
                        };

                        // The page is wired before InitData, in the same order as the mission
                        // detail page, so callbacks raised during setup are handled.
                        this.m_CommonWebVewPage = new CommonWebVewPageNew(model);
                        this.m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;
                        this.m_CommonWebVewPage.EvtComplete += M_CommonWebVewPage_EvtComplete;
                        this.m_CommonWebVewPage.EvtClose += View_EvtClose;
                        this.m_CommonWebVewPage.InitData();

                        evtShowPage.Invoke(this, m_CommonWebVewPage);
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
        /// On completion the web view is closed through evtClose and its reference dropped, then
        /// GetDashboardData(false) reloads the dashboard.
        /// </summary>
        private void M_CommonWebVewPage_EvtComplete(object sender, bool e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : M_CommonWebVewPage_EvtComplete()");

                if (this.m_CommonWebVewPage != null)
                {
                    this.evtClose(sender, m_CommonWebVewPage);

                    this.m_CommonWebVewPage = null;
                }

                GetDashboardData(false);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Parses the callback JSON first as ChallengeLandingDataModel (RendingCode and
        /// RendingData). If that yields no code, it parses again as ChallengeLandingModel. The
        /// landing code then picks the camera page, an image share, a text share or a plain
        /// timeline landing.
        /// </summary>
        private void M_CommonWebVewPage_EvtCallback(object sender, string e)
        {
            try
            {
                // Callbacks that arrive after the page reference was cleared are ignored.
                if (this.m_CommonWebVewPage == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(e))
                {
                    return;
                }

                try
                {
                    // Newtonsoft leaves missing properties at their defaults. A payload in the
                    // ChallengeLandingModel shape therefore parses here with a null RendingCode
                    // and falls through to the else branch.
                    ChallengeLandingDataModel cLandingFormCustomData = (ChallengeLandingDataModel)JsonConvert.DeserializeObject(e, typeof(ChallengeLandingDataModel));

                    if (cLandingFormCustomData != null && !string.IsNullOrEmpty(cLandingFormCustomData.RendingCode))
                    {
                        ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
                        challengeLandingModel.strLandingCode = cLandingFormCustomData.RendingCode;
                        challengeLandingModel.strData = cLandingFormCustomData.RendingData;

                        if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strLandingCode))
                        {
                            if (challengeLandingModel.strLandingCode.Equals(LANDING_CODE_CURRICULUM_TAKEPHOTO))
                            {
                                // The camera page is opened on the main thread because the
                                // callback may arrive from elsewhere.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GoCurriculumCameraMainPage(challengeLandingModel.strData);
                                });
                            }
                            else if (challengeLandingModel.strLandingCode.Equals(LANDING_CODE_CURRICULUM_SHARING))
                            {
                                // The share service is fetched as a global instance. The image is
                                // drawn asynchronously on the main thread, then its bitmap bytes
                                // are shared with empty title and text.
                                IShare shareEvent = DependencyService.Get<IShare>(DependencyFetchTarget.GlobalInstance);
                                ClsSharingCurriculum cSharingCurriculum = new ClsSharingCurriculum();

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        await cSharingCurriculum.DrawSharingImage(challengeLandingModel.strData);
                                        byte[] result = cSharingCurriculum.CreateBitmap();
                                        shareEvent.Show("", "", result);
                                    }
                                    catch { }
                                });
                            }
                            else if (challengeLandingModel.strLandingCode.Equals(LANDING_CODE_SHARING_TEXT))
                            {
                                // Text sharing sends the code and data as two elements. Other
                                // codes send the raw JSON as one element, so receivers must handle
                                // both array lengths.
                                evtTimeLineLanding?.Invoke(sender, new string[] { challengeLandingModel.strLandingCode, challengeLandingModel.strData });
                            }
                            else
                            {
                                evtTimeLineLanding?.Invoke(sender, new string[] { e });
                            }
                        }
                    }
                    else
                    {
                        // Fallback parse of the same payload in the ChallengeLandingModel shape.
                        // Both parse steps sit inside the inner empty catch, so malformed JSON is
                        // ignored silently.
                        ChallengeLandingModel challengeLandingModel = (ChallengeLandingModel)JsonConvert.DeserializeObject(e, typeof(ChallengeLandingModel));

                        if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strLandingCode))
                        {
                            if (challengeLandingModel.strLandingCode.Equals(LANDING_CODE_CURRICULUM_TAKEPHOTO))
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GoCurriculumCameraMainPage(challengeLandingModel.strData);
                                });
                            }
                            else if (challengeLandingModel.strLandingCode.Equals(LANDING_CODE_CURRICULUM_SHARING))
                            {
                                IShare shareEvent = DependencyService.Get<IShare>(DependencyFetchTarget.GlobalInstance);
                                ClsSharingCurriculum cSharingCurriculum = new ClsSharingCurriculum();

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        await cSharingCurriculum.DrawSharingImage(challengeLandingModel.strData);
                                        byte[] result = cSharingCurriculum.CreateBitmap();
                                        shareEvent.Show("", "", result);
                                    }
                                    catch (Exception ex)
                                    {
                                        ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                                    }
                                });
                            }
                            else
                            {
                                // Unrecognised codes pass the whole original JSON through
                                // unchanged as a single-element array.
                                evtTimeLineLanding?.Invoke(sender, new string[] { e });
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Relays the loading state to evtIsLoading. With no subscriber, nothing happens.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                evtIsLoading?.Invoke(this, bStatus);
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// disposedValue is set before the cleanup runs, so later calls do nothing, even when this
        /// first attempt throws partway through.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                try
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Dispose -> InChallengeView_Premium()");

                    // Scroll resets are started without awaiting, and the fields are nulled right
                    // after.
                    scrollMarketingViewClone?.ScrollToAsync(0.0d, 0.0d, false);
                    scrollBackDropView?.ScrollToAsync(0.0d, 0.0d, false);
                    scrollMarketingView?.ScrollToAsync(0.0d, 0.0d, false);
                    scrollCalendarView?.ScrollToAsync(0.0d, 0.0d, false);
                    ScrollMainView?.ScrollToAsync(0.0d, 0.0d, false);

                    scrollMarketingViewClone = null;
                    scrollBackDropView = null;
                    scrollMarketingView = null;
                    scrollCalendarView = null;
                    ScrollMainView = null;

                    // Child pages that have Dispose are disposed. The camera, certificate rule and
                    // web view pages only have their references dropped.
                    if (this.m_MyMissionPage != null)
                    {
                        this.m_MyMissionPage.Dispose();
                        this.m_MyMissionPage = null;
                    }

                    if (this.m_ChallengeWelveTraPage != null)
                    {
                        this.m_ChallengeWelveTraPage.Dispose();
                        this.m_ChallengeWelveTraPage = null;
                    }

                    if (this.m_MissionDetailListPage != null)
                    {
                        this.m_MissionDetailListPage.Dispose();
                        this.m_MissionDetailListPage = null;
                    }

                    if (this.m_CameraMainPage != null)
                    {
                        m_CameraMainPage = null;
                    }

                    if (this.m_MissionCertificateRulePage != null)
                    {
                        this.m_MissionCertificateRulePage = null;
                    }

                    if (this.m_CommonWebVewPage != null)
                    {
                        this.m_CommonWebVewPage = null;
                    }

                    System.Console.WriteLine("WELVETRA Xamarin : Dispose -> InChallengeView_Premium() end");
                }
                catch (Exception ex)
                {
                    EvtSetVisibleTabBlank?.Invoke(this, false);

                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }
        }

        public void Dispose()
        {
            // Runs the guarded cleanup. Repeated calls do nothing.
            Dispose(true);
        }

        /// <summary>
        /// async void, so exceptions after an await cannot reach the caller and are caught here.
        /// Flow: check the camera, check both permissions, take a photo, read its bytes, and keep
        /// loading on while reading.
        /// </summary>
        private async void SetCameraCapture()
        {
            bool checkimage = true;
            MediaFile file = null;
            try
            {
                // Missing camera hardware or photo support ends the method after an alert shown on
                // the page field.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }
                // Both permissions are checked up front. If either one is missing, the permission
                // popup is shown instead of the camera.
                var AlbumUse = DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).CheckPermissionAlbum();
                var CameraUse = DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).CheckPermissionCamera();
                if (AlbumUse && CameraUse)
                {
                    try
                    {
                        checkimage = false;
                        // PhotoSize.MaxWidthHeight with MaxWidthHeight 800 limits the longer side
                        // to 800 pixels. The photo is also saved to the album, and metadata is
                        // dropped.
                        file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            SaveMetaData = false,
                            MaxWidthHeight = 800
                        });
                        // Loading turns on only when a photo came back. A cancelled capture
                        // returns null and exits below without touching loading.
                        if (file != null)
                            SetIsLoading(true);
                    }
                    catch (Exception)
                    {

                    }
                    if (file == null)
                        return;
                    else
                    {
                        // The finally block clears loading even when reading the file fails.
                        try
                        {
                            string imgBase64 = Convert.ToBase64String(await BindImageAsync(file, checkimage));
                        }
                        finally
                        {
                            SetIsLoading(false);
                        }
                    }
                }
                else
                {
                    await ShowPermissionPopup(AlbumUse, CameraUse);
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
        /// Converts the captured bytes to Base64. On platforms other than Android it then closes
        /// the current page through View_EvtClose with null arguments.
        /// </summary>
        private void M_MissionCameraPage_EventCapturePhoto(object sender, byte[] e)
        {
            try
            {
                string imgBase64 = Convert.ToBase64String(e);

                if (Device.RuntimePlatform != Device.Android)
                {
                    View_EvtClose(null, null);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Allocates a buffer from the stream's Length, fills it with one ReadAsync call and then
        /// disposes the media file.
        /// </summary>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            var stream = file.GetStream();
            byte[] byteImage = new byte[stream.Length];
            await stream.ReadAsync(byteImage, 0, (int)stream.Length);
            file.Dispose();

            return byteImage;
        }
        /// <summary>
        /// 원본,preview 이미지 리사이즈
        /// </summary>
        /// <param name="imageData">이미지파일</param>
        /// <param name="checkimage">원본,preview 이미지 구분</param>
        private byte[] ResizeImage(string strpath, byte[] imageData, bool checkimage)
        {
            // Fits the image to the display width in pixels while keeping its proportions. For
            // example, a 1600x1200 image on a 1080-pixel screen gives a ratio of 0.675 and a
            // height of 810. checkimage true requests aspect fill.
            byte[] imagemdpi;
            float[] size = DependencyService.Get<IImageResize>(DependencyFetchTarget.GlobalInstance).GetImageSize(strpath);

            float scrwidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;
            float scrheight;
            float widthRatio = scrwidth / size[0];
            bool isAspectFill = false;

            scrheight = size[1] * widthRatio;
            if (checkimage)
            {
                isAspectFill = true;
            }

            scrheight = size[1] * widthRatio;
            imagemdpi = DependencyService.Get<IImageResize>(DependencyFetchTarget.GlobalInstance).ResizeImage(imageData, scrwidth, scrheight, isAspectFill);

            return imagemdpi;
        }

        /// <summary>
        /// Album missing alone uses common_string_16, camera missing alone uses common_string_17,
        /// and both missing uses common_string_18. The chosen name replaces #PERMISSION_NAME# in
        /// the title and message. DisplayAlert returns true for the accept button, which opens the
        /// app settings.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum,bool bIsONCamera)
        {
            if (!(bIsONAlbum && bIsONCamera))
            {
                string PermissionName = "";
                if (!bIsONAlbum)
                    PermissionName = AppResources.common_string_16;
                if(!bIsONCamera)
                {
                    if (!bIsONAlbum)
                        PermissionName = AppResources.common_string_18;
                    else
                        PermissionName = AppResources.common_string_17;
                }

                var title = AppResources.common_string_14;
                var message = AppResources.common_string_15;
                title = AppResources.common_string_14.Replace("#PERMISSION_NAME#", PermissionName);
                message = AppResources.common_string_15.Replace("#PERMISSION_NAME#", PermissionName);
                bool check = await page.DisplayAlert(title, message, AppResources.common_string_13, AppResources.common_string_1);
                if (check)
                {
                    DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).OpenAppSettings();
                }
            }
        }

        /// <summary>
        /// Button indices differ by platform. On iOS, index 1 confirms a card deletion and index 0
        /// opens settings. Elsewhere, index -1 does both.
        /// </summary>
        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            try
            {
                // Exact type comparison, so subclasses of ChargedMissionCard take the settings
                // branch instead.
                if (sender.GetType() == typeof(ChargedMissionCard))
                {
                    ChargedMissionCard cChargedMissionCard = (ChargedMissionCard)sender;

                    if (cChargedMissionCard != null)
                    {
                        bool bValue = false;

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            if (nButtonIndex == 1)
                            {
                                bValue = true;
                            }
                        }
                        else
                        {
                            if (nButtonIndex == -1)
                            {
                                bValue = true;
                            }
                        }

                        if (bValue)
                        {
                            // 미인증 목록 삭제 API 호출.         
                            MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(cChargedMissionCard.RendingData, typeof(MissionDetailLandingData));

                            // The request body identifies the mission by challenge, user, mission
                            // code and the card's certification date.
                            var parameter = new
                            {
                                ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                                CUID = ClsInterfaceSettings.getInstance().CUID,
                                MissionCode = missionDetailLandingData.MissionCode,
                                CertificationDate = cChargedMissionCard.MissionDate,
                            };

                            HttpContent httpcontent = new StringContent(JsonConvert.SerializeObject(parameter), System.Text.Encoding.UTF8, "Application/json");

                            // Loading and the tab blank are switched on before the request and are
                            // not reset in this method.
                            SetIsLoading(true);
                            EvtSetVisibleTabBlank?.Invoke(this, true);

                            SetChargedMissionDelete(httpcontent);
                        }
                    }

                    // Card clicks return here, so they never reach the settings branch.
                    return;
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    if (nButtonIndex == 0)
                    {
                        // Setting
                        DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).OpenAppSettings();
                    }
                }
                else
                {
                    if (nButtonIndex == -1)
                    {
                        // Setting
                        DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).OpenAppSettings();
                    }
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
