/*
 * Opens the challenge screen's sub-pages (mission library, mission diary, mission detail,
 * add-mission, challenge info and badge detail) and handles photos for the mission diary. Each
 * navigation method creates a new page, subscribes to its close and update events and hands it to
 * evtShowPage for the host to display. Most of them also switch the loading indicator off through
 * SetIsLoading first. Landing entry points store the landing model in the challengeLandingModel
 * field and start a task that waits 500 ms before marshalling page creation back to the main
 * thread. Photo handling checks permissions, takes or picks an image, reads it into bytes,
 * base64-encodes it and passes it to RequestSetMissionDiaryPhoto. Most methods catch their own
 * exceptions, raise EvtSetVisibleTabBlank with false and write the exception text to ServerLog.
 */
using RenvoVio.X.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Main;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_New : ContentView
    {
        /// <summary>
        /// 챌린지 홈 타임라인 미션 도서관 화면으로 이동
        /// </summary>
        internal void goMissionLibrary()
        {
            try
            {
                // 미션 도전 화면 초기화
                if (m_MissionLibraryPage != null)
                {
                    // Dropping the old reference means a later call never reuses a previous
                    // library page instance.
                    m_MissionLibraryPage = null;
                }

                // evtClose and evtAdd are the callbacks through which the library page reports
                // back to this view.
                m_MissionLibraryPage = new MissionLibraryPage_New();
                m_MissionLibraryPage.evtClose += M_MissionLibraryPage_evtClose;
                m_MissionLibraryPage.evtAdd += M_MissionLibraryPage_EvtAdd;
                
                SetIsLoading(false);
                // evtShowPage is invoked without a null check, so if no handler is attached the
                // call throws and the catch below handles it.
                evtShowPage.Invoke(this, m_MissionLibraryPage);
            }
            catch (Exception e)
            {
                // Each catch in this file that raises EvtSetVisibleTabBlank passes false and then
                // sends the full exception text to the server log.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }

        }

        /// <summary>
        /// 뱃지 디테일 뷰 바인딩
        /// </summary>
        /// <param name="m_listBadgeInfo"></param>
        private void ShowBadgeDetail(List<BadgeListModel> m_listBadgeInfo)
        {
            try
            {
                // An empty list shows nothing and leaves the loading state unchanged; a null list
                // throws and ends in the catch.
                if (m_listBadgeInfo.Count > 0)
                {
                    // A non-null reference in any of these five page fields makes the call return
                    // without opening the badge detail page.
                    if (m_MyMissionPage != null || m_MissionDetailPage != null || m_MissionDiaryPage != null || badgeDetailPage != null || m_MissionLibraryPage != null)
                    {
                        return;
                    }

                    badgeDetailPage = new BadgeDetailPage(m_listBadgeInfo, true);
                    badgeDetailPage.evtClose += BadgeDetailPage_evtClose;
                    
                    SetIsLoading(false);
                    evtShowPage.Invoke(this, badgeDetailPage);
                }
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// Copies the TimelineCard of the several-challenge timeline entry at m_nTimeGroupIndex
        /// onto the matching entry of the main timeline and redraws that row in pnllisTimeLine.
        /// Every exit path switches loading off and raises EvtSetVisibleTabBlank with false.
        /// </summary>
        private void SetSeveralChallengeTimelineList()
        {
            try
            {
                // With no main timeline data there is nothing to update, so the method ends the
                // loading state and returns.
                if (clsChallengeDashboardModel.TimelineData == null || clsChallengeDashboardModel.TimelineData.Count < 1)
                {
                    SetIsLoading(false);
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    return;
                }

                if (clsSeveralChallengeDashboardModel.TimelineData == null || clsSeveralChallengeDashboardModel.TimelineData.Count < 1)
                {
                    SetIsLoading(false);
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    return;
                }

                // Guards the TimelineData[m_nTimeGroupIndex] lookups below against an index at or
                // past the end of the grouped list; a negative index is not caught here and throws
                // into the catch.
                if (m_nTimeGroupIndex >= clsSeveralChallengeDashboardModel.TimelineData.Count)
                {
                    SetIsLoading(false);
                    EvtSetVisibleTabBlank?.Invoke(this, false);
                    return;
                }

                // An entry matches when its Time equals the grouped entry's Time and its Index
                // equals m_nTimeGroupIndex. For example, with m_nTimeGroupIndex 2 and a grouped
                // entry whose Time is "10:00", only main entries with Time "10:00" and Index 2
                // qualify. Where is lazy, so Count() and the foreach each run the filter.
                var duplicatedTimeLineData = clsChallengeDashboardModel.TimelineData.Where(c => c.Time.Equals(clsSeveralChallengeDashboardModel.TimelineData[m_nTimeGroupIndex].Time) && c.Index.Equals(m_nTimeGroupIndex));
                if (duplicatedTimeLineData != null && duplicatedTimeLineData.Count() > 0)
                {
                    // The break ends the loop after its first pass, so only the first matching
                    // entry is updated even when several match.
                    foreach (ChallengeDashboardV2_Timeline item in duplicatedTimeLineData)
                    {
                        // RowIndex serves both as the row number for the view and as the position
                        // in clsChallengeDashboardModel.TimelineData, so the entry that is redrawn
                        // is the one at that position in the list.
                        int nIndex = item.RowIndex;
                        item.TimelineCard = clsSeveralChallengeDashboardModel.TimelineData[m_nTimeGroupIndex].TimelineCard;
                        pnllisTimeLine.UpdateView(nIndex, clsChallengeDashboardModel.TimelineData[nIndex]);
                        break;
                    }
                }
                // Reached both when a match was updated and when none was found; either way
                // loading ends.
                SetIsLoading(false);
                EvtSetVisibleTabBlank?.Invoke(this, false);
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// 미션일지 화면으로 이동
        /// </summary> 
        private void goMissionDiaryPage(string strMissionLibraryID)
        {
            try
            {
                // 미션 도전 화면 초기화
                if (m_MissionDiaryPage != null)
                {
                    m_MissionDiaryPage = null;
                }

                // The ID is kept in m_strMissionLibraryID as well as passed to the page, so it
                // stays available in this view after navigation.
                m_strMissionLibraryID = strMissionLibraryID;

                // The page receives the date as text: a four-digit year, then a two-digit month
                // and a two-digit day, joined by hyphens.
                var strCurrentDay = dtCurrentDay.ToString("yyyy-MM-dd");

                m_MissionDiaryPage = new MissionDiaryPage(strCurrentDay, strMissionLibraryID);
                m_MissionDiaryPage.evtClose += View_EvtClose;
                m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;

                
                SetIsLoading(false);
                evtShowPage.Invoke(this, m_MissionDiaryPage);
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// 챌린지 정보 화면으로 이동
        /// </summary>
        private void goChallengeInfoPage(object sender, EventArgs e)
        {
            // The (sender, EventArgs) signature lets this method be attached directly as a UI
            // event handler.
            try
            {
                // 미션 도전 화면 초기화
                if (m_ChallengeInfoPage != null)
                {
                    m_ChallengeInfoPage = null;
                }

                m_ChallengeInfoPage = new ChallengeInfoPage();
                m_ChallengeInfoPage.evtClose += View_EvtClose;
                
                SetIsLoading(false);
                evtShowPage.Invoke(this, m_ChallengeInfoPage);
            }
            catch (Exception exception)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exception.ToString());
            }
        }
        /// <summary>
        /// 미션 수행하기 화면 이동
        /// </summary>
        private void goAddMyMissionPage(object sender, MissionLibraryModel clsMissionData)
        {
            try
            {
                // 미션 도전 화면 초기화
                if (m_AddMyMissionPage != null)
                {
                    m_AddMyMissionPage = null;
                }

                m_AddMyMissionPage = new AddMyMissionPage();
                // MissionData is set before InitData is called, so the page is initialised with
                // the chosen mission.
                m_AddMyMissionPage.MissionData = clsMissionData;
                m_AddMyMissionPage.evtClose += View_EvtClose;
                m_AddMyMissionPage.evtComplete += M_AddMyMissionPage_EvtComplete;
                m_AddMyMissionPage.InitData();
                // Unlike the other navigation methods, this one leaves the loading state unchanged
                // and passes the original sender, not this view, to evtShowPage.
                evtShowPage.Invoke(sender, m_AddMyMissionPage);
            }
            catch (Exception exception)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exception.ToString());
            }
        }

        /// <summary>
        /// 나의 미션으로 도전하기 버튼
        /// </summary>
        /// <param name="sender">sender 정보</param>
        /// <param name="e">event 정보</param>
        private void M_AddMyMissionPage_EvtComplete(object sender, EventArgs e)
        {
            // Closes the current sub-page through the shared close handler, then reloads the
            // dashboard so the newly added mission appears.
            View_EvtClose(null, null);

            GetDashboardData(false, "");
        }

        /// <summary>
        /// 미션 상세 화면으로 이동
        /// </summary>
        private void goMissionDetailPage(object sender, string strLinkData, RenvoVio.X.Challenge.UI.Base.ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_MissionDetailPage != null)
                {
                    m_MissionDetailPage = null;
                }

                // The detail page is opened for the day currently selected in this view
                // (dtCurrentDay).
                DateTime dtMissionDate = dtCurrentDay;

                m_MissionDetailPage = new MissionDetailPage_New(challengeLandingModel);
                m_MissionDetailPage.MissionDate = dtMissionDate;
                m_MissionDetailPage.IsNewLoad = false;
                m_MissionDetailPage.MissionLibraryID = strLinkData;
                m_MissionDetailPage.EvtClose += View_EvtClose;
                m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
                // InitData runs only after the date, load flag, library ID and both event handlers
                // are in place.
                m_MissionDetailPage.InitData();

                SetIsLoading(false);
                evtShowPage.Invoke(sender, m_MissionDetailPage);
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// Waits 500 ms on the calling thread, then builds and shows the my-mission page on the
        /// main thread. The catch covers only the wait and the queuing; an exception inside the
        /// queued lambda occurs later on the main thread and is not caught here.
        /// </summary>
        private void AddMissionPageCreate()
        {
            try
            {
                // Thread.Sleep blocks whichever thread runs this method, so running it on the UI
                // thread would freeze the UI for half a second.
                Thread.Sleep(500);
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    // 미션 도전 화면 초기화
                    if (m_MyMissionPage != null)
                    {
                        m_MyMissionPage = null;
                    }

                    // The page receives the landing model held in the field at the moment the
                    // lambda runs, not when this method was called.
                    m_MyMissionPage = new MyMissionPage(challengeLandingModel, 0);
                    m_MyMissionPage.evtClose += View_EvtClose;
                    m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate;
                    m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;

                    if (challengeLandingModel != null)
                    {
                        // evtIsActivity is subscribed only for landings from a mission library or
                        // a mission card; other landing codes, or a null model, leave it
                        // unsubscribed.
                        if (challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_MISSION_LIBRARY || challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_MISSION_CARD)
                        {
                            m_MyMissionPage.evtIsActivity += M_MyMissionPage_EvtIsActivity;
                        }
                    }

                    SetIsLoading(false);
                    // btnAddViewMission is passed as the sender to evtShowPage instead of this
                    // view.
                    evtShowPage.Invoke(btnAddViewMission, m_MyMissionPage);
                });
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// Waits 500 ms, then opens the mission detail page on the main thread, using the landing
        /// model's strMissionID as the library ID.
        /// </summary>
        private void DetailMissionPageCreate()
        {
            try
            {
                Thread.Sleep(500);
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    // challengeLandingModel is read when the lambda runs; if it is null by then,
                    // the exception occurs on the main thread outside this method's catch.
                    goMissionDetailPage(this, challengeLandingModel.strMissionID, challengeLandingModel);
                });
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// Entry point for a diary landing: it stores the model and returns at once, leaving the
        /// page to be built after the delay.
        /// </summary>
        public void MainView_MissionDiaryPage_Clicked(RenvoVio.X.Challenge.UI.Base.ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // The field must be set before Task.Run, because MissionDiaryPageCreate reads it
                // later. If a second call arrives within the 500 ms, it overwrites the field and
                // both queued runs use the newer model.
                this.challengeLandingModel = challengeLandingModel;
                
                // Task.Run returns immediately, so this catch sees only errors raised while
                // scheduling the task, not those from MissionDiaryPageCreate.
                Task.Run(MissionDiaryPageCreate);
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        private void MissionDiaryPageCreate()
        {
            try
            {
                Thread.Sleep(500);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The landing's strMissionID is used as the mission library ID for the diary
                    // page.
                    goMissionDiaryPage(challengeLandingModel.strMissionID);
                });
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// Works like the diary entry point above, but leads to GetMissionLibraryDetail instead of
        /// a page constructor.
        /// </summary>
        public void MainView_MissionLibraryDetailPage_Clicked(RenvoVio.X.Challenge.UI.Base.ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                this.challengeLandingModel = challengeLandingModel;

                Task.Run(MissionLibraryDetailPageCreate);
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        private void MissionLibraryDetailPageCreate()
        {
            try
            {
                Thread.Sleep(500);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The false argument is passed through unchanged; its effect depends on
                    // GetMissionLibraryDetail.
                    GetMissionLibraryDetail(challengeLandingModel.strMissionID, false);
                });
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }

        /// <summary>
        /// 지표 이미지 처리 체크
        /// </summary>
        /// <param name="value">지표</param>
        private void SetGradeImage(string value)
        {
            try
            {
                string path = PATH_IMAGE_RESOURCES;
                string img_value_path = "";

                // Sets the default state (image shown, score label hidden) first, so that only the
                // default branch of the switch needs to change visibility.
                lblWelveTraScore.IsVisible = false;
                sfGaugeValueGridImage.IsVisible = true;

                // Matching is exact and case-sensitive across the thirteen grade codes; any other
                // value, including null or "ap", falls to the default branch.
                switch (value)
                {
                    case "AP":
                        img_value_path = IMAGE_GRADE_ALPHABET_AP;
                        // The embedded resource name is PATH_IMAGE_RESOURCES, a dot, then the
                        // grade's file constant. It is loaded from the assembly that contains
                        // ImageFileExtension, so the image must be embedded in that assembly.
                        ImageSource ins_ap = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = ins_ap;
                        break;
                    case "A":
                        img_value_path = IMAGE_GRADE_ALPHABET_A;
                        ImageSource ins_a = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = ins_a;
                        break;
                    case "AM":
                        img_value_path = IMAGE_GRADE_ALPHABET_AM;
                        ImageSource ins_am = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = ins_am;
                        break;
                    case "BP":
                        img_value_path = IMAGE_GRADE_ALPHABET_BP;
                        ImageSource image_bp = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = image_bp;
                        break;
                    case "B":
                        img_value_path = IMAGE_GRADE_ALPHABET_B;
                        ImageSource img_b = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_b;
                        break;
                    case "BM":
                        img_value_path = IMAGE_GRADE_ALPHABET_BM;
                        ImageSource img_bm = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_bm;
                        break;
                    case "CP":
                        img_value_path = IMAGE_GRADE_ALPHABET_CP;
                        ImageSource img_cp = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_cp;
                        break;
                    case "C":
                        img_value_path = IMAGE_GRADE_ALPHABET_C;
                        ImageSource img_c = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_c;
                        break;
                    case "CM":
                        img_value_path = IMAGE_GRADE_ALPHABET_CM;
                        ImageSource img_cm = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_cm;
                        break;
                    case "DP":
                        img_value_path = IMAGE_GRADE_ALPHABET_DP;
                        ImageSource img_dp = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_dp;
                        break;
                    case "D":
                        img_value_path = IMAGE_GRADE_ALPHABET_D;
                        ImageSource img_d = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_d;
                        break;
                    case "DM":
                        img_value_path = IMAGE_GRADE_ALPHABET_DM;
                        ImageSource img_dm = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_dm;
                        break;
                    case "F":
                        img_value_path = IMAGE_GRADE_ALPHABET_F;
                        ImageSource img_f = ImageSource.FromResource(path + "." + img_value_path, typeof(ImageFileExtension).GetTypeInfo().Assembly);
                        sfGaugeValueGridImage.Source = img_f;
                        break;

                    default:
                        // For an unknown grade the label is shown and the image source is cleared,
                        // but the image view itself stays visible.
                        lblWelveTraScore.IsVisible = true;
                        sfGaugeValueGridImage.Source = "";
                        break;
                }
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }
        
        /// <summary>
        /// 타임라인 이동하기
        /// </summary>
        /// <param name="strLinkUrl">가이딩 URL</param>
        /// <param name="strLinkData">가이딩 데이터</param>
        private void goTimeLineLanding(string strLinkUrl, string strLinkData)
        {
            try
            {
                // The landing handler receives a two-element array: index 0 holds the URL and
                // index 1 holds the link data.
                evtTimeLineLanding.Invoke(this, new string[] { strLinkUrl, strLinkData });
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }


        /// <summary>
        /// 일지 추가 카메라 액션시트
        /// </summary>
        private void SetActionSheetCamera()
        {
            // 일지 추가 카메라 액션시트
            evtCameraActionSheet.Invoke(this, new string[] { AppResources.challenge_mission_diary_1, AppResources.common_string_2, AppResources.challenge_mission_diary_3, AppResources.challenge_mission_diary_2 });
        }

        /// <summary>
        /// async void, so callers cannot await it and any exception outside the try is not observed
        /// by them. nIndex 1 takes a photo and 2 picks one from the album; any other value leaves
        /// file null and ends at the null check below.
        /// </summary>
        async private void SetSelectImage(int nIndex)
        {
            // Set to false on the capture path and to true on the album path, then passed to
            // BindImageAsync.
            bool checkimage = true;
            MediaFile file = null;
            try
            {
                if (nIndex == 1)        // 촬영
                {
                    if (!CrossMedia.Current.IsCameraAvailable ||
                        !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        // Without a usable camera, a message box is raised and nothing is
                        // uploaded; loading has not been turned on yet at this point.
                        evtMessageBox.Invoke("No Camera", ":( No camera available.", new string[] { "OK" });
                        return;
                    }

                    //앨범 권한 체크
                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    bool bIsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();
                    // Capture needs both album and camera permission; if either is missing, the
                    // permission popup is shown and no photo is taken.
                    if (!(bIsONAlbum && bIsONCamera))
                    {
                        await ShowPermissionPopup(bIsONAlbum, bIsONCamera);
                        return;
                    }

                    try
                    {
                        checkimage = false;
                        // Any exception thrown by TakePhotoAsync is absorbed by the empty catch
                        // below, leaving file null so that the null check ends the flow.
                        file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            Directory = "WelveTra",
                            SaveToAlbum = true,
                            CompressionQuality = 100,
                            CustomPhotoSize = 50,
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                            MaxWidthHeight = 100,
                            DefaultCamera = CameraDevice.Rear
                        });
                        // The loading bar is turned on only after the camera returns, so a
                        // cancelled capture reaches the null return, which switches loading
                        // off again.
                        SetIsLoading(true);
                    }
                    catch (Exception e) // 카메라권한 거부
                    {

                    } 
                }
                else if (nIndex == 2)
                {
                    // On this path the failure is written only to the console; the user sees no
                    // message.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        Console.WriteLine("Photos Not Supported :( Permission not granted to photos.");
                        return;
                    }

                    //앨범 권한 체크
                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    if (!bIsONAlbum)
                    {
                        // true is passed for the camera so that the popup names only the album
                        // permission.
                        await ShowPermissionPopup(bIsONAlbum, true);
                        return;
                    }
                    
                    try
                    {
                        checkimage = true;
                        file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                        {
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium
                        });
                        // Loading turns on only after the picker returns; if the user cancels, the
                        // null check below switches it off again.
                        SetIsLoading(true);
                    }
                    catch (Exception exp)
                    {
                        // A failed pick is logged, and file stays null, so the null check below
                        // ends the flow.
                        ServerLog.ServerWriteLog("Exception", "", exp.ToString());
                    }
                }

                // file is null after a cancelled capture or pick, a swallowed error, or an nIndex
                // other than 1 or 2.
                if (file == null)
                {
                    SetIsLoading(false);
                    return;
                }

                //이미지로 전송
                string strBase64String = Convert.ToBase64String(await BindImageAsync(file, checkimage));

                // The image bytes are sent as a base64 string together with the literal "1".
                RequestSetMissionDiaryPhoto("1", strBase64String);
            }
            catch (Exception e)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }
        
        /// <summary>
        /// Handles raw bytes delivered by the camera page: it base64-encodes them and uploads them
        /// the same way as SetSelectImage does.
        /// </summary>
        private void M_MissionCameraPage_EventCapturePhoto(object sender, byte[] e)
        {
            try
            {
                string strBase64String = Convert.ToBase64String(e);

                //이미지로 전송
                RequestSetMissionDiaryPhoto("1", strBase64String);

                // Only on platforms other than Android is the current sub-page closed after the
                // upload is requested.
                if(Device.RuntimePlatform != Device.Android)
                {
                    View_EvtClose(null, null);
                }
            }
            catch (Exception exception)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exception.ToString());
            }
        }

        /// <summary>
        /// Reads the whole media stream into one array and then disposes the MediaFile. If reading
        /// throws, disposal is skipped and the exception reaches the caller's catch.
        /// </summary>
        async private Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            // The buffer is sized from stream.Length, so the stream must report its length, and a
            // size over int.MaxValue would not fit the cast below.
            Stream stream = file.GetStream();
            var byteImage = new byte[stream.Length];
            int iSize = await stream.ReadAsync(byteImage, 0, (int)stream.Length);
            file.Dispose();

            return byteImage;
        }

        /// <summary>
        /// Scales an image to the display width in pixels while keeping its aspect ratio, then
        /// delegates the actual resize to the platform IImageResize service.
        /// </summary>
        private byte[] ResizeImage(string strpath, byte[] imageData, bool checkimage)
        {
            // 로딩 사이 즈 구해오기
            float[] fImageSize = DependencyService.Get<IImageResize>().GetImageSize(strpath);

            // 비활성뷰 높이 너비
            float fImageWidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;
            float fImageHeight;

            // Example: a 1000×800 image on a display 1080 px wide gives a scale of 1.08 and a
            // height of 864. A reported width of 0 gives an infinite float scale rather than an
            // exception.
            var scaleImage = fImageWidth / (fImageSize[0]);
            var checkimg = false;

            fImageHeight = fImageSize[1] * scaleImage;

            if (checkimage)
            {
                checkimg = true;
            }

            fImageHeight = fImageSize[1] * scaleImage;

            // checkimg always ends up equal to checkimage and is forwarded as the service's last
            // argument.
            return DependencyService.Get<IImageResize>().ResizeImage(imageData, fImageWidth, fImageHeight, checkimg);
        }

        /// <summary>
        /// Builds the text for a missing-permission popup. Album only gives common_string_16,
        /// camera only gives common_string_17, and both gives common_string_18. The method contains
        /// no await, so the returned task is already complete.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (!(bIsONAlbum && bIsONCamera))
            {
                string strMessage = "";

                if (!bIsONAlbum)
                {
                    strMessage = AppResources.common_string_16;
                }

                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        strMessage = AppResources.common_string_18;
                    }
                    else strMessage = AppResources.common_string_17;
                }

                // The chosen permission name replaces #PERMISSION_NAME# in both the title template
                // and the body template.
                string strTitle = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strMessage);
                string strMessageBox = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strMessage);

                // Button order matters: MessageBox_Clicked maps the button index it receives back
                // to the action of opening the app settings.
                evtMessageBox2.Invoke(this, strTitle, strMessageBox, new string[] { AppResources.common_string_13, AppResources.common_string_1 });
            }
        }

        //권한 팝업창 체크( 사진 또는 앨범 권한 확인 팝업)
        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            // Platforms report the settings button differently: on iOS index 0 opens the app
            // settings, elsewhere index -1 does; any other index does nothing.
            if (Device.RuntimePlatform == Device.iOS)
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
        }

        // 로딩바 설정
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // evtIsLoading is invoked without a null check; with no subscriber the call
                // throws, and the catch marks the tab blank false and logs the error.
                evtIsLoading.Invoke(this, bStatus);
            }
            catch (Exception e)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }
        }
    }
}
