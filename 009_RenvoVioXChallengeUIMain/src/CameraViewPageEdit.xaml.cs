/*
 * Shows an editing page for a charged-mission certificate photo. The constructor takes a
 * ChargedMissionCard and fills the shared CameraViewModel from it: category icon, checklist,
 * watermarks, saved comment and expert question. It then loads the mission image and sizes the
 * image view from a cached copy of it. SetCheckboxListView lays out the certificate checklist, and
 * the tap, button and cell handlers change the items' IsCheck flags in place, because the list
 * view shows the card's own list. btnComplete_Clicked copies the editor texts into the view model
 * and hands off to SetChargedMissionCommentAPI, which posts the comment, question and checked item
 * IDs and raises EventCompletePhoto on success. IsRequestMissionExecution stops a second submit
 * from starting while one is pending.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Plugin.Connectivity;
using SkiaSharp;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraViewPageEdit : ContentPage
    {
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_GET_CHARGED_MISSION_COMMENT = "SetChargedMissionComment";

        private const float CONTENT_TOPVIEW_HEIGHT = 196;
        private const float CONTENT_BOTTOMVIEW_HEIGHT = 128;
        private const int BLOBIMAGE_SAVE_MAXCOUNT = 3;

        private double width = 0;
        private double height = 0;

        private double fCameraViewWidth = 0;
        private double fCameraViewHeight = 0;

        private double fImageViewWidth = 0;
        private double fImageViewHeight = 0;

        /// <summary>
        /// Card being edited. It is set only when the constructor's context is a
        /// ChargedMissionCard, and the checklist, comment and submit code read it.
        /// </summary>
        private ChargedMissionCard m_ChargedMissionCard = null;
        /// <summary>
        /// View model bound to the page container and passed out with EventCompletePhoto.
        /// </summary>
        private CameraViewModel m_CameraViewModel;
        /// <summary>
        /// Most recent web page opened from a checklist link with ViewCode 2.
        /// </summary>
        private CommonWebVewPageNew m_CommonWebVewPage = null;

        private SKBitmap ShareBitmap = null;
        /// <summary>
        /// Challenge sent to the server and put in the checklist web page URL. It starts at -1, and
        /// the constructor falls back to the ChallengeID setting when the passed value is below 1.
        /// </summary>
        private int m_nSelectedChallengeID = -1;

        /// <summary>
        /// Raised by SetChargedMissionCommentAPI after a successful post, carrying the same view
        /// model whose Comment and QuestionToExpert were just sent.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        public event EventHandler EventGoCertificateRulePage;
        /// <summary>
        /// Raised for ViewCode 1 checklist links with a two-element array: the item's RendingCode,
        /// then its RendingData.
        /// </summary>
        public event EventHandler<string[]> EvtBroadCastLanding;

        /// <summary>
        /// Guards btnComplete_Clicked against a second submit. It is set true when a submit starts
        /// and reset only on a failed response or an exception, so after a success it stays true
        /// for this page.
        /// </summary>
        public bool IsRequestMissionExecution { get; set; }

        public CameraViewPageEdit(object context, CameraViewModel cameraViewModel, int nChallengeID)
        {
            try
            {
                m_nSelectedChallengeID = nChallengeID;
                IsRequestMissionExecution = false;

                // An ID of 0 or below means none was given. A setting that fails to parse leaves
                // -1 in place; for example, nChallengeID 0 with the setting "57" gives 57.
                if (m_nSelectedChallengeID < 1)
                {
                    int temp = 0;
                    if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out temp))
                    {
                        m_nSelectedChallengeID = temp;
                    }
                }
                
                // Compares the exact runtime type, so a subclass of ChargedMissionCard would not
                // take this branch and m_ChargedMissionCard would stay null.
                if (context.GetType() == typeof(ChargedMissionCard))
                {
                    m_ChargedMissionCard = (ChargedMissionCard)context;

                    // RendingData holds the mission landing data as JSON. Its category code picks
                    // the comment icon, and any code other than meal, exercise or care gets the
                    // last image.
                    MissionDetailLandingData landingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));

                    if (landingData.MissionCategoryCode == ChargedMissionCategoryCode.Meal)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewMeal.png");
                    }
                    else if (landingData.MissionCategoryCode == ChargedMissionCategoryCode.Exercise)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewExercise.png");
                    }
                    else if (landingData.MissionCategoryCode == ChargedMissionCategoryCode.Care)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewEyeBody.png");
                    }
                    else
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewB2B.png");
                    }

                    // The checklist header is shown only for a non-null list with at least one
                    // entry.
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                    {
                        cameraViewModel.IsViewCheckList = true;
                    }
                    else
                    {
                        cameraViewModel.IsViewCheckList = false;
                    }

                    // Watermarks are copied only when present, so an empty card list leaves
                    // whatever list the view model already had.
                    if (m_ChargedMissionCard.WaterMarkList != null && m_ChargedMissionCard.WaterMarkList.Count > 0)
                    {
                        cameraViewModel.WaterMarkList = m_ChargedMissionCard.WaterMarkList;
                    }
                }

                m_CameraViewModel = cameraViewModel;
                // Set before the view is built so the checklist starts open;
                // btnOpenCheckList_Clicked flips it from here.
                m_CameraViewModel.IsOpenCheckList = true;

                this.InitializeComponent();

                // The image view width is the display width less 32 units of side margin. On iOS
                // the view starts square, and the cached-image step below can replace that height.
                float displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                ImgCamera.WidthRequest = displayWidth - 32;
                if (Device.RuntimePlatform == "Android")
                {
                    ImgCamera.WidthRequest = displayWidth - 32;
                }
                else
                {
                    ImgCamera.HeightRequest = ImgCamera.WidthRequest;
                }

                VisualStateManager.GoToState(ImgCamera, "Portrait");

                if (m_ChargedMissionCard != null && m_CameraViewModel != null)
                {
                    m_CameraViewModel.ChallengeMissionCertificateTitle = m_ChargedMissionCard.ChallengeMissionCertificateTitle;
                }

                // A saved comment shows the editor in place of the tap label at once, so the
                // earlier text is visible and editable.
                if (!string.IsNullOrEmpty(m_ChargedMissionCard.Comment))
                {
                    if (m_ChargedMissionCard.Comment.Length > 0)
                    {
                        txtlResolution.IsVisible = false;
                        editlResolution.IsVisible = true;
                    }

                    editlResolution.Text = m_ChargedMissionCard.Comment;
                }

                // The same swap, applied to a saved question to the expert.
                if (!string.IsNullOrEmpty(m_ChargedMissionCard.QuestionToExpert))
                {
                    if (m_ChargedMissionCard.QuestionToExpert.Length > 0)
                    {
                        txtQuestion.IsVisible = false;
                        editQuestion.IsVisible = true;
                    }

                    editQuestion.Text = m_ChargedMissionCard.QuestionToExpert;
                }
                
                // ConverturiImageSource returns a Task, so StartNew yields a task of a task. Wait
                // covers only the outer task; the .Result.Result below then blocks until the inner
                // conversion ends, so the constructor waits for the image.
                Task<Task<object>> imageTask = Task.Factory.StartNew(() =>
                {
                    return new CommonUtils().ConverturiImageSource(m_ChargedMissionCard.MissionImageUrl);
                });
                imageTask.Wait();

                if (imageTask != null && imageTask.Result != null && imageTask.Result.Result != null)
                {
                    m_CameraViewModel.PhotoImage = (ImageSource)imageTask.Result.Result;

                    // Any failure while sizing from the cached file is ignored and leaves the
                    // height set above.
                    try
                    {
                        // Reads the local copy of the mission image, named by the last URL segment
                        // under the "WelveTraCache" photo path, only to learn its pixel size.
                        var photoLibrary = DependencyService.Get<IPhotoLibrary>();
                        string rootDBPath = photoLibrary.GetPhotoLocalPath("WelveTraCache");

                        if (!string.IsNullOrEmpty(rootDBPath))
                        {
                            string resoureName = "";
                            string[] arrUrl = m_ChargedMissionCard.MissionImageUrl.Split('/');
                            if (arrUrl != null && arrUrl.Length > 0)
                            {
                                resoureName = arrUrl[arrUrl.Length - 1];
                            }

                            if (!string.IsNullOrEmpty(resoureName))
                            {
                                // The decoded bitmap is read only for its width and height and is
                                // disposed at the end of the using block.
                                using (var file = SKBitmap.Decode(rootDBPath + "/" + resoureName))
                                {
                                    if (file != null)
                                    {
                                        Console.WriteLine("WELVETRA Xamarin : image sizs = " + file.Width + " * " + file.Height);
                                        // A non-square image is fitted whole, and the height
                                        // follows its ratio plus 72 units. For example, a 368-wide
                                        // view and a 1080x1350 file give 1.25 * 368 + 72 = 532.
                                        // Square images keep the earlier height.
                                        if (file.Width != file.Height)
                                        {
                                            ImgCamera.Aspect = Aspect.AspectFit;
                                            ImgCamera.HeightRequest = ((double)((double)file.Height / (double)file.Width) * ImgCamera.WidthRequest) + 32 + 40;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                // Binding happens only after the model is fully filled; then the checklist is laid
                // out and the loading overlay is hidden.
                Container.BindingContext = m_CameraViewModel;
                SetCheckboxListView();

                // * Device Connect Type 체크
                var connectionType = CrossConnectivity.Current.ConnectionTypes;

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                // Errors are logged to the server under the "appdebug" tag and the overlay is
                // hidden so the page does not stay covered. The handlers below follow the same
                // logging pattern.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Passes the new size on to the base page; a failure is logged and hides the overlay.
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

        private async void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                // Closes this page as a modal with animation, without submitting the edited text.
                await Navigation.PopModalAsync(true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        #region 코멘트 EditText

        void editlResolution_TextChanged(Object sender, TextChangedEventArgs e)
        {
        }

        void txtlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the tap label for the comment editor, then queues a focus, an unfocus and a
        /// one-shot 10 ms timer that focuses again. Each BeginInvokeOnMainThread is queued from
        /// inside the previous step, so the three steps run in this order.
        /// </summary>
        private void txtlResolution_Clicked(object sender, EventArgs e)
        {
            try
            {
                txtlResolution.IsVisible = false;
                editlResolution.IsVisible = true;

                Device.BeginInvokeOnMainThread(() => {
                   editlResolution.Focus();

                    Device.BeginInvokeOnMainThread(() => {
                        // When the editor had focus, this Unfocus raises
                        // editlResolution_Unfocused, which hides an empty editor and shows the
                        // label again. The timer step therefore redoes the swap before its final
                        // Focus.
                        editlResolution.Unfocus();

                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            txtlResolution.IsVisible = false;
                            editlResolution.IsVisible = true;

                            editlResolution.Focus();
                            // Returning false stops the timer after one run.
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
        /// The editor's text decides which control stays. Any non-empty text keeps the editor
        /// shown; null or empty text brings back the tap label.
        /// </summary>
        private void editlResolution_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (editlResolution != null &&
                    editlResolution.Text != null &&
                    editlResolution.Text.Length > 0)
                {
                    if (txtlResolution != null)
                    {
                        txtlResolution.IsVisible = false;
                    }

                    if (editlResolution != null)
                    {
                        editlResolution.IsVisible = true;
                    }
                }
                else
                {
                    if (txtlResolution != null)
                    {
                        txtlResolution.IsVisible = true;
                    }

                    if (editlResolution != null)
                    {
                        editlResolution.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// On Android, the Focused handler calls Focus again on the same editor.
        /// </summary>
        private void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "Android" && editlResolution != null)
                {
                    editlResolution.Focus();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 전문가 질문 EditText
        /// <summary>
        /// Same focus sequence as txtlResolution_Clicked, applied to the expert-question label and
        /// editor. The Unfocus step below triggers editQuestion_Unfocused in the same way.
        /// </summary>
        private void txtQuestion_Clicked(object sender, EventArgs e)
        {
            try
            {
                txtQuestion.IsVisible = false;
                editQuestion.IsVisible = true;

                Device.BeginInvokeOnMainThread(() => {
                    editQuestion.Focus();

                    Device.BeginInvokeOnMainThread(() => {
                        editQuestion.Unfocus();

                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            txtQuestion.IsVisible = false;
                            editQuestion.IsVisible = true;

                            editQuestion.Focus();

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
        /// Keeps the question editor when it has text and shows the tap label again when it is
        /// empty, mirroring editlResolution_Unfocused.
        /// </summary>
        private void editQuestion_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (editQuestion != null &&
                    editQuestion.Text != null &&
                    editQuestion.Text.Length > 0)
                {
                    if (txtlResolution != null)
                    {
                        txtQuestion.IsVisible = false;
                    }

                    if (editQuestion != null)
                    {
                        editQuestion.IsVisible = true;
                    }
                }
                else
                {
                    if (txtlResolution != null)
                    {
                        txtQuestion.IsVisible = true;
                    }

                    if (editQuestion != null)
                    {
                        editQuestion.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Same Android refocus as editlResolution_focused, for the question editor.
        /// </summary>
        private void editQuestion_focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "Android" && editQuestion != null)
                {
                    editQuestion.Focus();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 인증 정보
        /// <summary>
        /// Flips IsCheck on the tapped checklist item. Because ItemsSource is the card's own list,
        /// SetChargedMissionCommentAPI later reads these flags.
        /// </summary>
        private void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            var item = e.ItemData as ChallengeMissionCertificateCheckbox;
            if (item == null)
            {
                return;
            }

            item.IsCheck = !item.IsCheck;
        }

        /// <summary>
        /// Toggles the item bound to the tapped button. A sender that is not a Button, or that has
        /// no checkbox binding context, does nothing.
        /// </summary>
        private void btnCheckListCell_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button temp = sender as Button;
                if (temp == null || temp.BindingContext == null)
                {
                    return;
                }

                ChallengeMissionCertificateCheckbox cell = temp.BindingContext as ChallengeMissionCertificateCheckbox;
                if (cell == null)
                {
                    return;
                }

                cell.IsCheck = !cell.IsCheck;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Toggles the model's open flag and the list's visibility side by side. The close icon
        /// shows while the list is visible and the open icon while it is hidden.
        /// </summary>
        private void btnOpenCheckList_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (m_CameraViewModel == null)
                {
                    return;
                }

                m_CameraViewModel.IsOpenCheckList = !m_CameraViewModel.IsOpenCheckList;
                listViewCertificateCheck.IsVisible = !listViewCertificateCheck.IsVisible;

                if (listViewCertificateCheck.IsVisible)
                {
                    imgOpenCheckList.Source = ImageResources.ImageResourceSource("imglistclose.png");
                }
                else
                {
                    imgOpenCheckList.Source = ImageResources.ImageResourceSource("imglistopen.png");
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        /// <summary>
        /// Returns at once while a submit is pending, so repeated taps send only one request.
        /// </summary>
        private async void btnComplete_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (IsRequestMissionExecution)
                {
                    return;
                }

                IsRequestMissionExecution = true;

                SetIsLoading(true);

                Console.WriteLine("WELVETRA Xamarin - CameraViewPageEdit : btnComplete_Clicked()");

                // Null or empty editor text becomes an empty string, so the JSON body always
                // carries strings for both fields.
                string strEditlResolution = editlResolution.Text;
                string strEditQuestion = editQuestion.Text;

                if (string.IsNullOrEmpty(strEditlResolution))
                {
                    strEditlResolution = "";
                }

                if (string.IsNullOrEmpty(strEditQuestion))
                {
                    strEditQuestion = "";
                }

                m_CameraViewModel.Comment = strEditlResolution;
                m_CameraViewModel.QuestionToExpert = strEditQuestion;

                // SetChargedMissionCommentAPI is async void and not awaited, so this handler
                // returns once the call is queued. That method clears the overlay and the guard
                // itself.
                Device.BeginInvokeOnMainThread(async () => 
                {
                    SetChargedMissionCommentAPI();
                });
            }
            catch (Exception ex)
            {
                IsRequestMissionExecution = false;

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Shows or hides the full-page overlay that covers the page during loading and submits.
        /// </summary>
        public void SetIsLoading(bool bStatus)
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
        /// The do-while divides at least once, so the unit is never B. For example, 500 gives "0.49
        /// KB", and 3,145,728 becomes 3072 and then 3, giving "3.00 MB".
        /// </summary>
        private string FormatByteSize(double bytes)
        {
            String[] fileSizes = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

            int i = 0;
            do
            {
                bytes = bytes / 1024;
                i++;
            } while (bytes >= 1024);

            return String.Format("{0:0.00} {1}", bytes, fileSizes[i]);
        }

        /// <summary>
        /// 차지미션 코멘트
        /// </summary>
        public async void SetChargedMissionCommentAPI()
        {
            try
            {
                // IsBusyImage stays true for the whole request and is cleared on both the success
                // and failure paths.
                m_CameraViewModel.IsBusyImage = true;

                string STR_ChallengeMissionCertificateCheckboxIDXList = "";

                // Joins the IDs of checked items with commas, then drops the trailing comma. With
                // items 11 and 13 checked and 12 not, this builds "11,13," and then "11,13". No
                // checked item, or no list, sends an empty string.
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null &&
                    m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StringBuilder stringBuilder = new StringBuilder();

                    for (int item = 0; item < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; item++)
                    {
                        if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[item].IsCheck == true)
                        {
                            stringBuilder.Append(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[item].ChallengeMissionCertificateCheckboxIDX.ToString());
                            stringBuilder.Append(",");
                        }
                    }

                    STR_ChallengeMissionCertificateCheckboxIDXList = stringBuilder.ToString();
                    if (STR_ChallengeMissionCertificateCheckboxIDXList.Length > 0)
                    {
                        if (STR_ChallengeMissionCertificateCheckboxIDXList.LastIndexOf(',') == STR_ChallengeMissionCertificateCheckboxIDXList.Length - 1)
                        {
                            STR_ChallengeMissionCertificateCheckboxIDXList = STR_ChallengeMissionCertificateCheckboxIDXList.Remove(STR_ChallengeMissionCertificateCheckboxIDXList.Length - 1);
                        }
                    }
                }

                // Deserialized again here only to take the mission code for the request.
                MissionDetailLandingData landingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));

                // ImageDate uses ToShortDateString, so its format follows the current culture.
                var httpContent = new StringContent(JsonConvert.SerializeObject(new
                {
                    ChallengeIDX = m_nSelectedChallengeID.ToString(),
                    CUID = ClsInterfaceSettings.getInstance().CUID,
                    ChallengeMissionCode = landingData.MissionCode.ToString(),
                    ImageDate = m_CameraViewModel.CameraMissionCurTime.ToShortDateString(),
                    Comment = m_CameraViewModel.Comment,
                    QuestionToExpert = m_CameraViewModel.QuestionToExpert,
                    ChallengeMissionCertificateCheckboxIDXList = STR_ChallengeMissionCertificateCheckboxIDXList
                }), Encoding.UTF8, "Application/json");

                // Calls SetChargedMissionComment under the ChargedChallenge path, passing 10000 as
                // the last argument.
                ResponseCode responseCode = await new Network().HttpRequestAPI(URL_GET_CHARGED_MISSION_COMMENT,
                    httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                // On success the guard stays set, so this page cannot submit again.
                // EventCompletePhoto fires only after the success alert is dismissed, because
                // DisplayAlert is awaited.
                if (responseCode.IsSuccess)
                {
                    await DisplayAlert(AppResources.challenge_mission_detaillist_43, AppResources.challenge_mission_detaillist_44, AppResources.common_string_1);

                    m_CameraViewModel.IsBusyImage = false;

                    EventCompletePhoto?.Invoke(this, m_CameraViewModel);
                }
                else
                {
                    // A failure is logged with the server's error message and the alert is queued
                    // on the main thread. Meanwhile the guard is reset right away, so a retry is
                    // possible.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ServerLog.ServerWriteLog("Exception", "", "SetChargedMissionComment : " + responseCode.ErrorMsg, "", "", "appdebug");

                        m_CameraViewModel.IsBusyImage = false;

                        await DisplayAlert(AppResources.challenge_mission_detaillist_45, AppResources.challenge_mission_detaillist_46, AppResources.common_string_1);
                    });

                    IsRequestMissionExecution = false;
                }

                // Runs after both branches, so the busy flag and the overlay end cleared either
                // way.
                m_CameraViewModel.IsBusyImage = false;

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                // An exception also resets the guard and shows the same failure alert as a failed
                // response.
                IsRequestMissionExecution = false;

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                await DisplayAlert(AppResources.challenge_mission_detaillist_45, AppResources.challenge_mission_detaillist_46, AppResources.common_string_1);

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Lays out the certificate checklist. It pre-checks items whose IDs appear in
        /// CheckListString, sets their icons, and sizes the cells and the list from the tallest
        /// text.
        /// </summary>
        private void SetCheckboxListView()
        {
            try
            {
                if (m_ChargedMissionCard == null)
                {
                    return;
                }

                // A null list hides the view. An empty list skips the item pass but still gets a
                // size below.
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList == null)
                {
                    listViewCertificateCheck.IsVisible = false;
                    return;
                }

                double originalHeight = 0.0;
                
                float displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    listViewCertificateCheck.IsVisible = true;

                    List<int> ChallengeMissionCertificateCheckboxIDXList = new List<int>();
                    // CheckListString holds saved IDs separated by commas. Parts that are not
                    // integers are skipped, so "4,x,9" gives 4 and 9.
                    if (!string.IsNullOrEmpty(m_ChargedMissionCard.CheckListString))
                    {
                        string[] arrAccount = m_ChargedMissionCard.CheckListString.Split(',');
                        if (arrAccount != null && arrAccount.Length > 0)
                        {
                            foreach (string value in arrAccount)
                            {
                                int tempNum = 0;
                                if (int.TryParse(value, out tempNum))
                                {
                                    ChallengeMissionCertificateCheckboxIDXList.Add(tempNum);
                                }
                            }
                        }
                    }

                    // Text width for one cell: with two columns, each gets half of the display
                    // width less 40, minus 52; a single column gets the display width less 84.
                    // With width 400 that is (400 - 40) / 2 - 52 = 128, or 400 - 84 = 316.
                    double fTextWidth = 0;
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 1)
                    {
                        fTextWidth = ((displayWidth - 32 - 8) / 2) - 52;
                    }
                    else
                    {
                        fTextWidth = displayWidth - 32 - 52;
                    }

                    // Every item's IsCheck is reset from the saved ID list, which replaces any
                    // earlier toggle. The tallest text measured at size 14 sets the height for all
                    // cells.
                    foreach (var item in m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList)
                    {
                        // A failure on one item is ignored, and the loop goes on to the next item.
                        try
                        {
                            bool IsCheck = false;
                            if (ChallengeMissionCertificateCheckboxIDXList != null && ChallengeMissionCertificateCheckboxIDXList.Count > 0)
                            {
                                if (ChallengeMissionCertificateCheckboxIDXList.Contains(item.ChallengeMissionCertificateCheckboxIDX))
                                {
                                    IsCheck = true;
                                }
                            }

                            if (!string.IsNullOrEmpty(item.ChallengeMissionCertificateCheckboxText))
                            {
                                double oneLineHeight = TextUtils.GetTextSizeHeight(item.ChallengeMissionCertificateCheckboxText, fTextWidth, 14);
                                if (oneLineHeight > originalHeight)
                                {
                                    originalHeight = oneLineHeight;
                                }
                            }

                            item.IsCheck = IsCheck;
                            if (item.IsCheck)
                            {
                                item.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOn.png");
                            }
                            else
                            {
                                item.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOff.png");
                            }
                        }
                        catch
                        {

                        }
                    }
                }

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null)
                {
                    // More than one item uses a two-column grid, matching the text width chosen
                    // above.
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 1)
                    {
                        listViewCertificateCheckGridLayout.SpanCount = 2;
                    }
                    else
                    {
                        listViewCertificateCheckGridLayout.SpanCount = 1;
                    }

                    // Cells get the tallest text height plus 24. With no measured text the cell is
                    // 44, and originalHeight becomes 44 for the row math below.
                    if (originalHeight > 0)
                    {
                        listViewCertificateCheck.ItemSize = originalHeight + 24;
                    }
                    else
                    {
                        originalHeight = 44;
                        listViewCertificateCheck.ItemSize = originalHeight;
                    }

                    // Rows are Count / 2 rounded up, so an odd count such as 3 gets 2 rows of
                    // height, as the grid shows 2.
                    int nRowCount = (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count + 1) / 2;
                    // An empty list gives 0 rows, which is raised to 1 so the list still gets one
                    // row of height.
                    if (nRowCount < 1)
                    {
                        nRowCount = 1;
                    }

                    // List height is rows times (originalHeight + 24), plus 4 between rows and 16
                    // overall. For 3 items whose tallest text is 20: ItemSize is 44, there are 2
                    // rows, and 2 * 44 + 4 + 16 = 108.
                    listViewCertificateCheck.HeightRequest = (nRowCount * (originalHeight + 24)) + ((nRowCount - 1) * 4) + 16;
                    listViewCertificateCheck.ItemsSource = m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Acts on a link tapped inside a checklist cell according to its ViewCode, then writes the
        /// cell's item back into the card list by matching ID. A null item only hides the overlay.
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

                int nViewCode = e.ViewCode;

                /*
                * '1100300' 'AppMovePageViewCode
                * 1: Landing
                * 2: 인증방법안내
                * 3: URL 웹아웃
                */

                if (nViewCode == 1)
                {
                    // Code 1 forwards the landing code and data to listeners, but only when a
                    // landing code is present.
                    if (!string.IsNullOrEmpty(e.RendingCode))
                    {
                        EvtBroadCastLanding?.Invoke(this, new string[] { e.RendingCode, e.RendingData });
                    }
                }
                else if (nViewCode == 2)
                {
                    // Code 2 opens the item's web page modally, with the challenge ID, display
                    // width, language and country added as query parameters. Any earlier page
                    // reference is dropped, and PushModalAsync is not awaited.
                    SetIsLoading(false);

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage = null;
                    }

                    CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                    {
                        HeaderTitle = e.ChallengeMissionCertificateCheckboxText,
                        WebViewCallBackName = "MissionCertificateCheckListCallBack",
                        PageURL = e.WebViewUrl + "?ChallengeID=" + m_nSelectedChallengeID.ToString() + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth
                        + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode,
                    };

                    m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                    m_CommonWebVewPage.InitData();

                    Navigation.PushModalAsync(m_CommonWebVewPage, false);
                }
                else if (nViewCode == 3)
                {
                    // Code 3 opens the link externally only when it starts with "http", and any
                    // error from opening it is ignored. Other codes do nothing here.
                    if (!string.IsNullOrEmpty(e.OutLinkURL))
                    {
                        if (e.OutLinkURL.IndexOf("http") == 0)
                        {
                            try
                            {
                                Device.OpenUri(new System.Uri(e.OutLinkURL));
                            }
                            catch
                            {
                                
                            }
                        }
                    }
                }

                // Replaces the first list entry that has the same checkbox ID with the item from
                // the event, so the list holds the object the cell reported.
                for (int item = 0; item < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; item++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[item].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[item] = e;

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Writes the item from a cell's check button back into the card list by matching ID; a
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

                for (int item = 0; item < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; item++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[item].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[item] = e;

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
