/*
 * Lets the user add a comment and certificate-checklist choices to a charged mission photo, then
 * submit them to the server. The constructor reads the mission card passed as context, picks a
 * comment icon from the card's landing data and copies the checklist and watermark state onto the
 * view model. It then binds the view model, loads the mission image asynchronously and builds the
 * checklist from the card's stored check string. The complete button uses
 * IsRequestMissionExecution to block duplicate taps, stores the editor text and calls
 * SetChargedMissionCommentAPI. That method posts the comment with the comma-joined checked IDs and
 * raises EventCompletePhoto on success. Checklist cell handlers write changed items back into the
 * card's list, and submission reads that list.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class CameraViewPageEdit_bak20191118 : ContentPage
    {
        /// <summary>
        /// Both names are passed to Network.HttpRequestAPI in SetChargedMissionCommentAPI: the
        /// comment name as the first argument and the path as the third.
        /// </summary>
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_GET_CHARGED_MISSION_COMMENT = "SetChargedMissionComment";


        private const float CONTENT_TOPVIEW_HEIGHT = 196;
        private const float CONTENT_BOTTOMVIEW_HEIGHT = 128;

        private double width;
        private double height;

        private double fCameraViewWidth = 0;
        private double fCameraViewHeight = 0;
        private double fImageViewWidth = 0;
        private double fImageViewHeight = 0;

        /// <summary>
        /// Set only when the constructor's context is exactly a ChargedMissionCard, because the
        /// GetType comparison rejects subclasses. Its checkbox list is the state that the cell
        /// handlers update and that submission reads.
        /// </summary>
        private ChargedMissionCard m_ChargedMissionCard = null;
        /// <summary>
        /// Serves as the binding context of Container and is the payload of EventCompletePhoto, so
        /// Comment and PhotoImage set here reach both the UI and the event subscriber.
        /// </summary>
        private CameraViewModel m_CameraViewModel;

        private const int BLOBIMAGE_SAVE_MAXCOUNT = 3;
        /// <summary>
        /// Holds the popup opened for a WebView checklist item; each new tap replaces it with a
        /// fresh page.
        /// </summary>
        private CommonWebVewPageNew m_CommonWebVewPage = null;

        private SkiaSharp.SKBitmap ShareBitmap;

        /// <summary>
        /// Raised only after the server reports success for the comment request, with the view
        /// model whose Comment holds the submitted text.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        /// <summary>
        /// Raised by the hyperlink handler with the hyperlink as sender and null event arguments.
        /// </summary>
        public event EventHandler EventGoCertificateRulePage;

        /// <summary>
        /// Carries a two-element array of RendingCode then RendingData, and only for gate-landing
        /// checklist items whose RendingCode is not empty.
        /// </summary>
        public event EventHandler<string[]> EvtBroadCastLanding;

        public CameraViewPageEdit_bak20191118(object context, CameraViewModel cameraViewModel)
        {
            try
            {
                // Clears the submit guard first, so a reused view model cannot leave the complete
                // button blocked.
                IsRequestMissionExecution = false;


                if (context.GetType() == typeof(ChargedMissionCard))
                {
                    m_ChargedMissionCard = (ChargedMissionCard)context;
                    // RendingData is JSON for MissionDetailLandingData. Any category other than
                    // Meal, Exercise or EyeBody falls through to the B2B icon.
                    MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                    if (missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Meal)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewMeal.png");
                    }
                    else if (missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Exercise)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewExercise.png");
                    }
                    else if (missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.EyeBody)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewEyeBody.png");
                    }
                    else
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewB2B.png");
                    }

                    // The checklist section shows only for a non-null, non-empty list; a null list
                    // and an empty list both hide it.
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null &&
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                    {
                        cameraViewModel.IsViewCheckList = true;
                    }
                    else
                    {
                        cameraViewModel.IsViewCheckList = false;
                    }

                    // The watermark list is copied only when it has entries; otherwise the view
                    // model keeps whatever the caller set.
                    if (m_ChargedMissionCard.WaterMarkList != null &&
                        m_ChargedMissionCard.WaterMarkList.Count > 0)
                    {
                        cameraViewModel.WaterMarkList = m_ChargedMissionCard.WaterMarkList;
                    }
                }

                // This is the same object the card-derived properties were just written to, so
                // those values are already present when binding happens.
                m_CameraViewModel = cameraViewModel;

                // Must run before any named control such as ImgCamera, editlResolution or overlay
                // is touched, since the XAML creates them here.
                InitializeComponent();

                float _imgCameraSize = ClsInterfaceSettings.getInstance().DisplayWidth;

                // Makes a square image that fills the display width less a 16-unit margin on each
                // side; for example, a width of 360 gives 328 by 328. Non-square images are
                // resized later, once the image loads.
                ImgCamera.WidthRequest = ImgCamera.HeightRequest = _imgCameraSize - (16 * 2);
                VisualStateManager.GoToState(ImgCamera, "Portrait");

                if (m_ChargedMissionCard != null && m_CameraViewModel != null)
                {
                    m_CameraViewModel.ChallengeMissionCertificateTitle = m_ChargedMissionCard.ChallengeMissionCertificateTitle;
                }



                // A saved comment shows the editor instead of the placeholder label and prefills
                // it, so the text survives until the user submits again.
                if (m_ChargedMissionCard != null && !string.IsNullOrEmpty(m_ChargedMissionCard.Comment))
                {
                    if (m_ChargedMissionCard.Comment.Length > 0)
                    {
                        txtlResolution.IsVisible = false;
                        editlResolution.IsVisible = true;
                    }

                    editlResolution.Text = m_ChargedMissionCard.Comment;


                }
                // The mission image is converted off the UI thread and applied to the view model
                // when it arrives, so the constructor does not wait for the download.
                Device.BeginInvokeOnMainThread(async () =>
                {
                // Typed as Object because the conversion result is cast to ImageSource only after
                // the null check below.
                Object photo = null;
                try
                {
                    if (m_ChargedMissionCard != null)
                        photo = await Task.Run(() => new CommonUtils().ConverturiImageSource((String)(m_ChargedMissionCard.MissionImageUrl)));
                }
                catch (Exception imgEx)
                {
                    // A failed download is logged and leaves photo null, so PhotoImage keeps its
                    // earlier value and the square size stays.
                    ServerLog.ServerWriteLog("Exception", "", imgEx.ToString(), "", "", "appdebug");
                }
                if (photo != null)
                {
                    m_CameraViewModel.PhotoImage = (Xamarin.Forms.ImageSource)photo;


                    #region 이미지 setHeight
                    try
                    {
                        // Looks for a locally cached copy of the mission image. Its file name is
                        // the last segment of the image URL, so "a/b/c.jpg" gives "c.jpg".
                        string strPath = DependencyService.Get<IPhotoLibrary>().GetPhotoLocalPath("WelveTraCache");
                        if (!System.String.IsNullOrEmpty(strPath))
                        {
                            string strFilename = "";
                            var _splitarr = m_ChargedMissionCard.MissionImageUrl.Split(new char[] { '/' });
                            if (_splitarr != null && _splitarr.Length > 0)
                            {

                                strFilename = _splitarr[_splitarr.Length - 1];
                            }

                            if (!System.String.IsNullOrEmpty(strFilename))
                            {
                                using (SkiaSharp.SKBitmap bitmap = SkiaSharp.SKBitmap.Decode(strPath + "/" + strFilename))
                                {
                                    if (bitmap != null)
                                    {

                                        System.Console.WriteLine("WELVETRA Xamarin : image sizs = " + bitmap.Width + " * " + bitmap.Height);
                                        // Only non-square images are resized: height = width ×
                                        // (bitmap height ÷ bitmap width) + 32. For example, a
                                        // 1000×750 image at a width of 328 gives 0.75 × 328 + 32 =
                                        // 278.
                                        if (bitmap.Width != bitmap.Height)
                                        {
                                            ImgCamera.Aspect = Aspect.AspectFill;
                                            ImgCamera.HeightRequest = (double)(((double)bitmap.Height / bitmap.Width) * ImgCamera.WidthRequest) + 32;

                                        }
                                    }


                                }
                            }
                        }
                    }
                    catch { }
                    #endregion
                }
                });


                // Bound only after the checklist flags are set, so the first layout already shows
                // them; PhotoImage is filled in when the image arrives.
                Container.BindingContext = m_CameraViewModel;

                // Runs after binding so the checklist cells get items whose IsCheck and
                // CheckIconImage are already set from CheckListString.
                SetCheckboxListView();

                var current = CrossConnectivity.Current.ConnectionTypes;

                // Hides the loading overlay once construction is done; the image may still arrive
                // later.
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                // SetIsLoading catches its own exceptions, so this call is harmless even if the
                // failure happened before InitializeComponent created overlay.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }


        /// <summary>
        /// Only forwards to the base layout; the wrapper makes layout exceptions get logged instead
        /// of escaping.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Pops the top modal page, so this handler assumes the page was shown with PushModalAsync.
        /// </summary>
        async void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// If parsing RendingData throws, the catch logs it and EventGoCertificateRulePage is not
        /// raised.
        /// </summary>
        private void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                if (m_ChargedMissionCard != null)
                {
                    MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                }

                if (EventGoCertificateRulePage != null)
                {
                    EventGoCertificateRulePage(sender, null);
                }


            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void editlResolution_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
        }

        private void txtlResolution_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the placeholder label for the editor, then focuses it, drops focus on the next
        /// main-thread pass and focuses again 10 ms later. The timer runs only once because it
        /// returns false. If Unfocus raises editlResolution_Unfocused while the text is empty, that
        /// handler shows the label again, so the timer body restores editor visibility before
        /// refocusing.
        /// </summary>
        private void txtlResolution_Clicked(object sender, EventArgs e)
        {
            try
            {
                txtlResolution.IsVisible = false;
                editlResolution.IsVisible = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    editlResolution.Focus();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        editlResolution.Unfocus();
                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            txtlResolution.IsVisible = false;
                            editlResolution.IsVisible = true;
                            editlResolution.Focus();
                            return false;
                        });

                    });

                });

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Empty editor text brings the placeholder label back; any text keeps the editor shown. A
        /// null Text throws, which is logged, and visibility stays as it was.
        /// </summary>
        private void editlResolution_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (editlResolution.Text.Length > 0)
                {
                    txtlResolution.IsVisible = false;
                    editlResolution.IsVisible = true;
                }
                else
                {
                    txtlResolution.IsVisible = true;
                    editlResolution.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                // On Android only, focus is requested again while the editor is already gaining
                // focus.
                if (Device.RuntimePlatform == "Android")
                    editlResolution.Focus();

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region 제출 버튼 처리
        /// <summary>
        /// The duplicate-submit guard. A tap sets it to true, and it goes back to false only on a
        /// server failure or an exception. After a successful submit it stays true, so later taps
        /// send nothing.
        /// </summary>
        public bool IsRequestMissionExecution { set; get; }

        private async void btnComplete_Clicked(object sender, EventArgs e)
        {
            try
            {

                if (!IsRequestMissionExecution)
                {
                    IsRequestMissionExecution = true;//중복 터치 방지

                    SetIsLoading(true);



                    string sResolution = editlResolution.Text;

                    // A null editor text is sent as an empty string, so the request's Comment is
                    // never null.
                    if (string.IsNullOrEmpty(sResolution))
                    {
                        sResolution = "";
                    }

                    m_CameraViewModel.Comment = sResolution;
                    // The request is queued on the main thread and the click handler returns at
                    // once. The overlay stays up until SetChargedMissionCommentAPI hides it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SetChargedMissionCommentAPI();
                    });
                }
            }
            catch (Exception ex)
            {
                IsRequestMissionExecution = false;
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }
        #endregion


        /// <summary>
        /// Shows or hides the full-page overlay; true blocks the page while a request runs.
        /// </summary>
        public void SetIsLoading(Boolean bStatus)
        {
            try
            {
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Divides by 1024 until the value is below 1024 and counts the steps to pick the unit. For
        /// example, 1536 gives "1.50 KB" and 5,242,880 gives "5.00 MB"; values below 1024 stay in
        /// B.
        /// </summary>
        private String FormatByteSize(double bytes)
        {
            string[] sizes = new string[] { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
            int order = 0;
            while (bytes >= 1024)
            {
                bytes /= 1024;
                order++;
            }

            return string.Format("{0:0.00} {1}", bytes, sizes[order]);
        }



        #region 증명사진 check list 데이터바인딩
        /// <summary>
        /// Builds the request from the card's checklist, the landing data's MissionCode and the
        /// view model's comment and mission time, then posts it. Success raises EventCompletePhoto;
        /// failure resets the guard so the user can retry. The overlay and busy flag are cleared on
        /// both paths.
        /// </summary>
        public async void SetChargedMissionCommentAPI()
        {
            try
            {
                m_CameraViewModel.IsBusyImage = true;
                string _CertificateIDX = "";

                #region 증명사진 check list 체크값 셋팅
                // Joins the IDs of checked items with commas and trims the trailing comma. Checked
                // IDs 3 and 7 give "3,7"; when nothing is checked, or the list is null or empty,
                // the value stays "".
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null &&
                    m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StringBuilder _tempCertificateIDX = new StringBuilder();
                    for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                    {
                        if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].IsCheck == true)
                        {
                            _tempCertificateIDX.Append(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX.ToString());
                            _tempCertificateIDX.Append(",");
                        }



                    }

                    _CertificateIDX = _tempCertificateIDX.ToString();

                    if (_CertificateIDX.Length > 0 && _CertificateIDX.LastIndexOf(',') == _CertificateIDX.Length - 1)
                    {
                        _CertificateIDX = _CertificateIDX.Remove(_CertificateIDX.Length - 1);
                    }

                }

                #endregion


                MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));


                HttpContent queryString;

                // ChargedDate uses ToShortDateString, so its format follows the current culture.
                queryString = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(
                                                                    new
                                                                    {
                                                                        ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                                                                        CUID = ClsInterfaceSettings.getInstance().CUID,
                                                                        MissionCode = missionDetailLandingData.MissionCode.ToString(),
                                                                        ChargedDate = m_CameraViewModel.CameraMissionCurTime.ToShortDateString(),
                                                                        Comment = m_CameraViewModel.Comment,
                                                                        CertificateIDX = _CertificateIDX

                                                                    }),
                                                                    Encoding.UTF8, "Application/json");

                ResponseCode responseCode;

                responseCode = await new Network().HttpRequestAPI(URL_GET_CHARGED_MISSION_COMMENT, queryString, URL_GET_CHARGEDCHALLEGE_PATH, 10000);




                // On success the guard stays set so the mission cannot be submitted twice; on
                // failure the error message is logged and the guard is cleared.
                if (responseCode.IsSuccess)
                {
                    m_CameraViewModel.IsBusyImage = false;

                    if (EventCompletePhoto != null)
                    {
                        EventCompletePhoto(this, m_CameraViewModel); //이벤트 호출
                    }
                }
                else
                {


                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        ServerLog.ServerWriteLog("Exception", "", "SetChargedMissionComment : " + responseCode.ErrorMsg, "", "", "appdebug");
                        m_CameraViewModel.IsBusyImage = false;
                    });
                    IsRequestMissionExecution = false;


                }

                // Runs after either branch, so the busy flag and overlay are cleared even when the
                // request failed.
                m_CameraViewModel.IsBusyImage = false;
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                IsRequestMissionExecution = false;
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Created once so ItemTemplate is set only on the first call. Each cell it creates
        /// subscribes to both the link and check handlers below.
        /// </summary>
        Func<Object> m_DataTemplateCheckboxList = null;
        /// <summary>
        /// Parses CheckListString such as "3,x,7" into [3, 7], skipping entries that are not
        /// integers. It marks each item checked if its IDX is in that list and sets the matching
        /// icon. A null card returns with no changes and a null list hides the section. An empty
        /// list leaves visibility untouched but still sets the template and ItemsSource.
        /// </summary>
        private void SetCheckboxListView()
        {
            try
            {

                if (m_ChargedMissionCard == null)
                    return;

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList == null)
                {
                    StackLayoutCertificateCheckboxList.IsVisible = false;
                    return;
                }

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StackLayoutCertificateCheckboxList.IsVisible = true;

                    List<int> lstCertificateCheckboxList = new List<int>();


                    if (!string.IsNullOrEmpty(m_ChargedMissionCard.CheckListString))
                    {
                        string[] arrCheckList = m_ChargedMissionCard.CheckListString.Split(',');
                        if (arrCheckList != null && arrCheckList.Length > 0)
                        {


                            foreach (string _strChallengeMissionCertificateCheckboxIDX in arrCheckList)
                            {
                                int _CertificateCheckboxList = 0;

                                if (int.TryParse(_strChallengeMissionCertificateCheckboxIDX, out _CertificateCheckboxList))
                                {
                                    lstCertificateCheckboxList.Add(_CertificateCheckboxList);
                                }
                            }
                        }
                    }
                    foreach (ChallengeMissionCertificateCheckbox challengeMissionCertificateCheckbox in m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList)
                    {
                        try
                        {
                            bool _bIsCheck = false;
                            if (lstCertificateCheckboxList != null && lstCertificateCheckboxList.Count > 0)
                            {
                                if (lstCertificateCheckboxList.Contains(challengeMissionCertificateCheckbox.ChallengeMissionCertificateCheckboxIDX))
                                {
                                    _bIsCheck = true;
                                }
                            }

                            challengeMissionCertificateCheckbox.IsCheck = _bIsCheck;

                            if (challengeMissionCertificateCheckbox.IsCheck == true)
                            {
                                challengeMissionCertificateCheckbox.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOn.png");
                            }
                            else
                            {
                                challengeMissionCertificateCheckbox.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOff.png");
                            }
                        }
                        catch { }
                    }
                }

                if (m_DataTemplateCheckboxList == null)
                {
                    m_DataTemplateCheckboxList = () =>
                    {

                        CertificateCheckboxListViewCell _item = new CertificateCheckboxListViewCell();

                        _item.EvtContentLink_Clicked += CertificateCheckboxListViewCell_EvtContentLink_Clicked;
                        _item.EvtCheckButton_Clicked += CertificateCheckboxListViewCell_EvtCheckButton_Clicked;

                        return _item;
                    };

                    StackLayoutCertificateCheckboxList.ItemTemplate = new DataTemplate(m_DataTemplateCheckboxList);
                }

                StackLayoutCertificateCheckboxList.IsAllData = true;
                StackLayoutCertificateCheckboxList.ItemsSource = m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList;


            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Acts on the item's ViewCode: gate landing raises EvtBroadCastLanding, WebView opens a
        /// modal web page and OutLink opens an external URL. Any other code does nothing here. In
        /// every case the item is then written back into the card's list.
        /// </summary>
        private void CertificateCheckboxListViewCell_EvtContentLink_Clicked(object sender, ChallengeMissionCertificateCheckbox e)
        {
            try
            {
                if (e == null)
                {
                    SetIsLoading(false);
                    return;
                }
                int _SelectedViewCode = e.ViewCode;

                switch (_SelectedViewCode)
                {
                    case (int)ChallengeMissionCertificateCheckboxViewCode.WelveTraGateLanding: //애플리케이션의 별도 화면분기로 이동

                        if (!string.IsNullOrEmpty(e.RendingCode))
                        {
                            if (EvtBroadCastLanding != null)
                            {
                                EvtBroadCastLanding(this, new String[] { e.RendingCode, e.RendingData }); //이벤트 호출

                            }
                        }

                        break;
                    case (int)ChallengeMissionCertificateCheckboxViewCode.WebView: //WEBVIEW 형태의 미션으로 표출


                        // Hides the overlay before the modal is pushed, and drops the previous
                        // popup reference so only the new page is held.
                        SetIsLoading(false);

                        if (m_CommonWebVewPage != null)
                        {
                            m_CommonWebVewPage = null;
                        }

                        #region Popup 열기
                        CommonWebVewModel _commonWebVewModel = new CommonWebVewModel()
                        {
                            HeaderTitle = e.ChallengeMissionCertificateCheckboxText,
                            WebViewCallBackName = "MissionCertificateCheckListCallBack",
                            PageURL = e.WebViewUrl +
                                        "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID +
                                        "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth +
                                        "&LanguageCode=" + Settings.GeneralServerLanguage +
                                        "&CountryCode=" + Settings.GeneralSettingsCountryCode



                        };


                        m_CommonWebVewPage = new CommonWebVewPageNew(_commonWebVewModel);
                        m_CommonWebVewPage.InitData();

                        // The push is not awaited, so the handler goes on to write back the item
                        // while the page is still opening.
                        Navigation.PushModalAsync(m_CommonWebVewPage, false);
                        #endregion

                        break;
                    case (int)ChallengeMissionCertificateCheckboxViewCode.OutLink: //OutLink 형태의 미션으로 표출


                        if (!string.IsNullOrEmpty(e.OutLinkURL))
                        {
                            // Only URLs that start with "http" are opened, which covers https.
                            // Other links are ignored, and a failure building or opening the Uri
                            // is swallowed.
                            if (e.OutLinkURL.IndexOf("http") == 0)
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(e.OutLinkURL));
                                }
                                catch { }
                            }
                        }


                        break;
                }



                #region 해당 증명사진 타입 체크후 List에 삽입
                // Replaces the first list entry with the same IDX with the passed item, so
                // SetChargedMissionCommentAPI sees its state; if no entry matches, the list is
                // unchanged.
                for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i] = e;
                        break;
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Copies the item from the cell into the card's list at the first position with the same
        /// IDX, which is the list SetChargedMissionCommentAPI reads for CertificateCheckboxIDX. A
        /// null item only hides the overlay.
        /// </summary>
        private void CertificateCheckboxListViewCell_EvtCheckButton_Clicked(object sender, ChallengeMissionCertificateCheckbox e)
        {
            try
            {
                if (e == null)
                {
                    SetIsLoading(false);
                    return;
                }

                for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i] = e;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

    }
}
