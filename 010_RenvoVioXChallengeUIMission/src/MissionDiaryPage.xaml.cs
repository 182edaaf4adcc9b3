/*
 * Lets the user write or edit a diary entry for one mission on one date, with text of up to 500
 * characters and photos held as byte arrays, and then saves it to the server. The constructor
 * queues RequestGetMissionUserDetail, whose view-model event fills the editor and photo from an
 * existing entry and turns on edit mode. DoneButton_Clicked starts a chain in which photo uploads
 * come first. Each upload's success handler stores the returned image URLs in m_missionDiaryData
 * and then either uploads the second photo or calls RequestSetMissionDiary, which posts the text
 * together with those URLs. SetIsLoading and the image's IsLoading state together drive the
 * overlay, and the page reports its result through evtClose and EvtUpdate.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Challenge.UI.Base;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionDiaryPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Asks the host to close the page. It is raised on back, when the mission keys are
        /// missing, after a successful save, and when Done has nothing to save. The sender and args
        /// may be null.
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// Raised with true only after the server confirms the diary save, just before evtClose.
        /// </summary>
        public event EventHandler<bool> EvtUpdate;

        /// <summary>
        /// The date and library ID identify the diary in every request. If either is empty, the
        /// page closes as soon as loading starts.
        /// </summary>
        private string m_strMissionDate;
        private string m_strMissionLibraryID;
        /// <summary>
        /// Holds the server's diary record. It is null until the load handler sets it, or until
        /// DoneButton_Clicked creates an empty one. Photo upload handlers write image URLs into it,
        /// and RequestSetMissionDiary reads them back.
        /// </summary>
        private MissionDiaryGetMissionUserDetailModel m_missionDiaryData = null;
        /// <summary>
        /// True when the server already has a diary. It lets Done with no text and no new photo
        /// send a save carrying empty contents.
        /// </summary>
        private bool m_bEditMode = false;
        private bool m_bDeleteMode = false;

        /// <summary>
        /// Resized photo bytes not yet uploaded. A non-null value means Done uploads that slot
        /// first, encoding the bytes as Base64 only at send time.
        /// </summary>
        private byte[] m_byteFood1;
        private byte[] m_byteFood2;

        /// <summary>
        /// Counts failed diary saves for the life of the page and is never reset. The first and
        /// second failures retry, and the third shows the error. After that, each further failure
        /// alerts at once.
        /// </summary>
        private int m_nUploadCount = 0;

        public static string DefaultImageId = "default_image";
        public static string ImageIdToSave = null;
        /// <summary>
        /// Set while a request or photo pick is in progress. It is combined with imgFood1.IsLoading
        /// to decide whether the overlay shows.
        /// </summary>
        private bool m_bRequestApi = false;
        public bool IsVisibleHelperView { get; set; }

        public MissionDiaryPage(string strMissionDate, string strMissionLibraryID)
        {
            InitializeComponent();

            // The overlay stays up until the load handler hides it, or indefinitely if the keys
            // are missing.
            SetIsLoading(true);

            m_strMissionDate = strMissionDate;
            m_strMissionLibraryID = strMissionLibraryID;

            pnlBaseHelperView.HelperTitle = AppResources.challenge_mission_missionlibrary_2;
            pnlBaseHelperView.HelperMent = AppResources.challenge_mission_diary_6;

            // The camera path can also deliver a photo through this message; the bytes are kept
            // in m_byteFood1 and the photo grid is shown, so DoneButton_Clicked uploads it.
            MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) => 
            {
                // Moves to the main thread before touching controls, because the message can be
                // sent from any thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Replaces any earlier photo in slot 1 without asking.
                    m_byteFood1 = args;
                    imgFood1.Source = ImageSource.FromStream(() => new MemoryStream(args)); //카메라로 가져온 사진 적용
                    gridFood1.IsVisible = true;
                    CheckAddPhotoVisible();
                });
            });


            // The helper panel is hidden only when the stored setting is exactly "1", the value
            // BaseHelper_evtClose writes.
            this.IsVisibleHelperView = (Settings.GeneralSettingsHiddenHelperMissionDiary.Equals("1")) ? false : true;

            pnlBaseHelperView.IsVisible = this.IsVisibleHelperView;

            // Queued rather than called, so the constructor returns first. A host that subscribes
            // to evtClose right after construction is then subscribed before the missing-key check
            // can raise it.
            Device.BeginInvokeOnMainThread(RequestGetMissionUserDetail);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // A one-shot timer, stopped by returning false, forces a full collection one second
            // after the page leaves the screen.
            Device.StartTimer(TimeSpan.FromSeconds(1), new System.Func<bool>(() =>
            {
                GC.Collect(GC.MaxGeneration);
                return false; // True = Repeat again, False = Stop the timer
            }));
        }

        private void RequestGetMissionUserDetail()
        {
            // With no date or ID, no request is made and the page closes at once.
            if (string.IsNullOrEmpty(m_strMissionDate) || string.IsNullOrEmpty(m_strMissionLibraryID))
            {
                this.evtClose(null, null);
                return;
            }

            ClsVariableSettings mClsVariableSettings = ClsInterfaceSettings.getInstance();
            // The form body carries user identity from the shared settings, the mission keys,
            // locale and device details.
            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", mClsVariableSettings.ChallengeID),
                new KeyValuePair<string, string>("CUID", mClsVariableSettings.CUID),
                new KeyValuePair<string, string>("MissionDate", m_strMissionDate),
                new KeyValuePair<string, string>("MissionLibraryID", m_strMissionLibraryID),

                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            // No reference to the view model is kept, so the loaded data reaches the page only
            // through this event handler.
            var GetMissionUserDetailViewModel = new MissionDiaryGetMissionUserDetailViewModel(content);
            GetMissionUserDetailViewModel.EvtGetMissionDiaryData += GetMissionUserDetailViewModel_EvtGetMissionDiaryDataAsync;

        }

        private async void GetMissionUserDetailViewModel_EvtGetMissionDiaryDataAsync(object sender, MissionDiaryGetMissionUserDetailModel missionDiaryData)
        {
                // A null result leaves the page in new-entry mode with an empty editor and no
                // photo.
                if (missionDiaryData != null)
                {
                    m_missionDiaryData = missionDiaryData;

                    // 미션 후기를 이미 작성해 둔 경우.
                    if (missionDiaryData.IsExistDiary)
                    {
                        m_bEditMode = true;

                        if (!string.IsNullOrEmpty(missionDiaryData.DiaryContents))
                        {
                            // 빈값 처리 : #EmptyData#
                            string strDiaryContents = missionDiaryData.DiaryContents;
                            // The marker means the server stored empty text. For example, contents
                            // "#EmptyData#" load as "", so the hint shows again.
                            if (strDiaryContents.Contains("#EmptyData#"))
                            {
                                strDiaryContents = "";
                            }
                            editor.Text = strDiaryContents;
                        }

                        // An existing photo is shown from its URL with a 100-day cache.
                        // m_byteFood1 stays null, so Done does not upload it again and re-sends
                        // the stored URL instead.
                        if (!string.IsNullOrEmpty(missionDiaryData.DiaryImage1))
                        {
                            gridFood1.IsVisible = true;
                            imgFood1.Source = new UriImageSource()
                            {
                                Uri = new Uri(missionDiaryData.DiaryImage1),
                                CachingEnabled = true,
                                CacheValidity = new TimeSpan(100, 0, 0, 0)
                            };
                        }
                    }
                }

                // Set here as well because the editor may not change, in which case TextChanged
                // does not fire.
                lblHint.IsVisible = string.IsNullOrEmpty(editor.Text);

                CheckAddPhotoVisible();

            // Hides the overlay one second after loading finishes, as a one-shot timer.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                SetIsLoading(false);
                return false; // True = Repeat again, False = Stop the timer
            });
        }

        /// <summary>
        /// data is the slot number, "1" or "2". It goes to the server and the view model, and comes
        /// back in the result's Data field so the handler knows which slot finished.
        /// </summary>
        private void RequestSetMissionDiaryPhoto(string data, string strFileBase64)
        {
            ClsVariableSettings mClsVariableSettings = ClsInterfaceSettings.getInstance();
            var content = new AppFormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", mClsVariableSettings.ChallengeID),
                new KeyValuePair<string, string>("CUID", mClsVariableSettings.CUID),
                new KeyValuePair<string, string>("MissionDate", m_strMissionDate),
                new KeyValuePair<string, string>("MissionLibraryID", m_strMissionLibraryID),

                new KeyValuePair<string, string>("Data", data),
                new KeyValuePair<string, string>("FileBase64", strFileBase64),

                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode)
            });

            // The view model gets both the slot and the body. Success and failure come back only
            // through the two events subscribed below.
            var SetMissionDiaryPhotoViewModel = new MissionDiarySetMissionDiaryPhotoViewModel(data, content);
            SetMissionDiaryPhotoViewModel.EvtSetMissionDiaryPhoto += SetMissionDiaryPhotoViewModel_EvtSetMissionDiaryPhoto;
            SetMissionDiaryPhotoViewModel.EvtFail += SetMissionDiaryPhotoViewModel_EvtFail;
        }

        /// <summary>
        /// A failed photo upload stops the chain and hides the overlay. The bytes are kept, so
        /// pressing Done again restarts from slot 1.
        /// </summary>
        private void SetMissionDiaryPhotoViewModel_EvtFail(object sender, EventArgs e)
        {
            SetIsLoading(false);
        }

        private void SetMissionDiaryPhotoViewModel_EvtSetMissionDiaryPhoto(object sender, MissionDiarySetMissionDiaryPhotoModel diaryImage)
        {
            // If both photos are set, uploads run slot 1, then slot 2, then the diary save. With
            // only slot 1 set, the save follows directly.
            if (diaryImage.Data == "1")
            {
                m_missionDiaryData.DiaryImage1 = diaryImage.DiaryImage;
                m_missionDiaryData.DiaryImage1_Thumbnail = diaryImage.DiaryImage_Thumbnail;

                // Slot 2 is uploaded only after slot 1 succeeds, so the two requests never
                // overlap.
                if (m_byteFood2 != null)
                {
                    string base64Food2 = Convert.ToBase64String(m_byteFood2);
                    RequestSetMissionDiaryPhoto("2", base64Food2);
                }
                else
                {
                    RequestSetMissionDiary(false);
                }
            }
            else if (diaryImage.Data == "2")
            {
                // Slot 2 always ends the photo chain, whether it started here or after slot 1.
                m_missionDiaryData.DiaryImage2 = diaryImage.DiaryImage;
                m_missionDiaryData.DiaryImage2_Thumbnail = diaryImage.DiaryImage_Thumbnail;

                RequestSetMissionDiary(false);
            }
        }

        /// <summary>
        /// Copies the editor text into the model, using an empty string for null, then posts it
        /// with all four image fields. The image fields may be null for a new entry or empty after
        /// a photo is deleted.
        /// </summary>
        private void RequestSetMissionDiary(bool bDeleteMode)
        {
            // The flag is recorded in m_bDeleteMode, and the body below is built the same way in
            // both modes.
            m_bDeleteMode = bDeleteMode;
            ClsVariableSettings mClsVariableSettings = ClsInterfaceSettings.getInstance();
            m_missionDiaryData.DiaryContents = this.editor.Text ?? string.Empty;

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", mClsVariableSettings.ChallengeID),
                new KeyValuePair<string, string>("CUID", mClsVariableSettings.CUID),
                new KeyValuePair<string, string>("MissionDate", m_strMissionDate),
                new KeyValuePair<string, string>("MissionLibraryID", m_strMissionLibraryID),

                new KeyValuePair<string, string>("DiaryContents", m_missionDiaryData.DiaryContents),
                new KeyValuePair<string, string>("DiaryImage1", m_missionDiaryData.DiaryImage1),
                new KeyValuePair<string, string>("DiaryImage2", m_missionDiaryData.DiaryImage2),
                new KeyValuePair<string, string>("DiaryImage1_Thumbnail", m_missionDiaryData.DiaryImage1_Thumbnail),
                new KeyValuePair<string, string>("DiaryImage2_Thumbnail", m_missionDiaryData.DiaryImage2_Thumbnail),

                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            var SetMissionDiaryViewModel = new MissionDiarySetMissionDiaryViewModel(content);
            SetMissionDiaryViewModel.EvtUploadComplete += SetMissionDiaryViewModel_EvtUploadCompleteAsync;
        }

        /// <summary>
        /// An empty or null string means success. Any other value is the server's error message,
        /// shown after the retries run out.
        /// </summary>
        private async void SetMissionDiaryViewModel_EvtUploadCompleteAsync(object sender, string strComplete)
        {
            SetIsLoading(false);

            //업로드 완료
            if (string.IsNullOrEmpty(strComplete))
            {
                // The host is told about the update before the page is closed.
                EvtUpdate(null, true);
                this.evtClose(this, null);
            }
            else
            {
                //실패시 재시도
                m_nUploadCount++;
                // With the count starting at 0, failures 1 and 2 resend the same content, and
                // failure 3 shows the alert.
                if (m_nUploadCount < 3)
                {
                    RequestSetMissionDiary(false);
                }
                else
                {
                    //실패횟수 확인
                    await DisplayAlert(AppResources.common_string_9, strComplete, AppResources.common_string_8);
                }
            }
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            this.evtClose(sender, e);
        }

        /// <summary>
        /// Picks the first action that applies: upload slot 1, upload slot 2, save the text, save
        /// an emptied existing diary, or just close. For example, an edited diary with the text
        /// cleared and no new photo sends RequestSetMissionDiary(true).
        /// </summary>
        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Gives the upload handlers a model to write into when the load returned nothing.
            if (m_missionDiaryData == null) m_missionDiaryData = new MissionDiaryGetMissionUserDetailModel();

            SetIsLoading(true);

            if (m_byteFood1 != null)
            {
                string base64Food1 = Convert.ToBase64String(m_byteFood1);
                RequestSetMissionDiaryPhoto("1", base64Food1);
            }
            else if (m_byteFood2 != null)
            {
                string base64Food2 = Convert.ToBase64String(m_byteFood2);
                RequestSetMissionDiaryPhoto("2", base64Food2);
            }
            else if (!string.IsNullOrEmpty(editor.Text))
            {
                RequestSetMissionDiary(false);
            }
            else if (m_bEditMode)
            {
                RequestSetMissionDiary(true);
            }
            else
            {
                SetIsLoading(false);
                this.evtClose(null, null);
            }
        }

        private void BaseHelper_evtClose(object sender, EventArgs e)
        {
            // Persisting "1" makes the constructor hide the panel the next time the page opens.
            Settings.GeneralSettingsHiddenHelperMissionDiary = "1";

            this.IsVisibleHelperView = false;
        }

        /// <summary>
        /// The user chooses between the album and the camera. Permissions are checked, the photo is
        /// picked or taken, then resized, stored and shown. checkimage is true for the album and
        /// false for the camera, and it reaches ResizeImage.
        /// </summary>
        private async void BtnAddImage_Clicked(object sender, EventArgs e)
        {
            bool checkimage = true;
            string action = await DisplayActionSheet(AppResources.challenge_mission_diary_1, AppResources.common_string_2, null, AppResources.challenge_mission_diary_3, AppResources.challenge_mission_diary_2);

            MediaFile file = null;

            try
            {
                if (action == AppResources.challenge_mission_diary_2)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        // Every return inside the try still runs the finally block, which
                        // schedules the overlay to hide.
                        Console.WriteLine("Photos Not Supported :( Permission not granted to photos.");
                        return;
                    }

                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    if (!bIsONAlbum)
                    {
                        // Passing true for the camera flag makes the popup name only the album
                        // permission.
                        await ShowPermissionPopup(bIsONAlbum, true);
                        return;
                    }

                    try
                    {
                        checkimage = true;
                        SetIsLoading(true);


                        // A cancelled pick gives a null file, which ends the handler at the null
                        // check below.
                        file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                        {
                            PhotoSize = PhotoSize.Medium,
                        });
                    }
                    catch (Exception exception)
                    {
                        // Exceptions from the picker are logged and leave file null, so nothing is
                        // shown.
                        ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
                    }
                }
                else if (action == AppResources.challenge_mission_diary_3)
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera available.", "OK");
                        return;
                    }

                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    bool bIsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();
                    // The camera path needs both permissions because the photo is also saved to
                    // the album.
                    if (!(bIsONAlbum && bIsONCamera))
                    {
                        await ShowPermissionPopup(bIsONAlbum, bIsONCamera);
                        return;
                    }

                    try
                    {
                        checkimage = false;
                        SetIsLoading(true);


                        file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            Directory = "WelveTra",
                            SaveToAlbum = true,
                            CompressionQuality = 100,
                            CustomPhotoSize = 50,
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                            MaxWidthHeight = 100,
                            DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                        });
                    }
                    catch (Exception exception)
                    {
                        ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
                    }
                }

                if (file == null)
                    return;

                // A new photo fills slot 1 only when it is empty. The add-photo tile is hidden
                // while slot 1 is visible, so this path normally has an empty slot.
                if (!gridFood1.IsVisible)
                {
                    m_byteFood1 = await BindImageAsync(file, checkimage);
                    imgFood1.Source = ImageSource.FromStream(()=> new MemoryStream(m_byteFood1));
                    gridFood1.IsVisible = true;
                }

                CheckAddPhotoVisible();
            }
            catch (Exception)
            {
                // Any failure while reading or resizing is dropped silently, and the finally block
                // still clears the overlay.
                return;
            }
            finally
            {
                // Hides the overlay one second later on every exit path, including early returns
                // and exceptions.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    SetIsLoading(false);
                    return false; // True = Repeat again, False = Stop the timer
                });
            }
        }

        private async void btnFoodDelete1_ClickedAsync(object sender, EventArgs e)
        {
            // The photo is cleared only when the user confirms.
            if (await DisplayAlert(AppResources.challenge_mission_diary_4, AppResources.challenge_mission_diary_5, AppResources.common_string_4, AppResources.common_string_2))
            {
                gridFood1.IsVisible = false;
                imgFood1.Source = null;
                // Clearing both the bytes and the stored URLs means the next save sends empty
                // image fields, which removes the photo on the server.
                m_byteFood1 = null;

                if (m_missionDiaryData != null)
                {
                    m_missionDiaryData.DiaryImage1 = string.Empty;
                    m_missionDiaryData.DiaryImage1_Thumbnail = string.Empty;
                }

                CheckAddPhotoVisible();
            }
        }

        private async Task btnFoodDelete2_ClickedAsync(object sender, EventArgs e)
        {
            await DisplayAlert(AppResources.challenge_mission_diary_4, AppResources.challenge_mission_diary_5, AppResources.common_string_4, AppResources.common_string_2);
        }

        /// <summary>
        /// 텍스트 입력시 이벤트 함수.
        /// </summary>
        /// <param name="sender">보낸 객체</param>
        /// <param name="e">텍스트 변경된 인자</param>
        private void editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            lblHint.IsVisible = string.IsNullOrEmpty(e.NewTextValue);

            // Cuts the text to 500 characters. Setting Text fires this handler again with exactly
            // 500, which stops the loop. For example, a 503-character paste keeps the first 500.
            if (e.NewTextValue.Length > 500)
            {
                editor.Text = e.NewTextValue.Substring(0, 500);
            }
        }

        /// <summary>
        /// 사진추가 표시.
        /// </summary>
        private void CheckAddPhotoVisible()
        {
            // The add-photo tile shows only while slot 1 is empty, so the button adds at most one
            // photo.
            if (gridFood1.IsVisible)
            {
                gridAddPhoto.IsVisible = false;
            }
            else
            {
                gridAddPhoto.IsVisible = true;
            }
        }

        /// <summary>
        /// 이미지 저장.
        /// </summary>
        /// <param name="file">선택한 미디어 파일</param>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            //스트림에 파일의 정보를 먼저 가지고옴
            Stream imageStream = file.GetStream();

            //스트림으로 이미지의 바이트 정보를 가지고 옴
            Byte[] byteImage = new Byte[imageStream.Length];
            // Reads the whole file in one ReadAsync call into a buffer sized to the stream length.
            await imageStream.ReadAsync(byteImage, 0, (int)imageStream.Length);
            //원하는 와이드 값으로 이미지의 높이를 구함
            byteImage = ResizeImage(file.Path, byteImage, checkimage);
            // The media file is released once its bytes have been read.
            file.Dispose();

            return byteImage;
        }

        /// <summary>
        /// Scales the image to the display width in pixels and keeps its aspect ratio. For example,
        /// with a 1080 px display and a 4000×3000 photo, the ratio is 0.27 and the new height is
        /// 810. checkimage, which is true for album photos, is passed on as percentlimit.
        /// </summary>
        private byte[] ResizeImage(string strpath, byte[] imageData, bool checkimage)
        {
            // Index 0 is the source width and index 1 the source height, as the ratio below uses
            // them.
            float[] imageSizes = DependencyService.Get<IImageResize>().GetImageSize(strpath);
            float dipWidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;

            float deviceWidth = dipWidth;

            float widthPercent = deviceWidth / imageSizes[0];
            bool percentlimit = false;
            float newHeight = imageSizes[1] * widthPercent;

            if (checkimage)
            {

                percentlimit = true;

            }

            // 원하는 너비값의 퍼센트를 높이에 곱하여 새로운 와이드 값 반환
            newHeight = imageSizes[1] * widthPercent;
            return DependencyService.Get<IImageResize>().ResizeImage(imageData, deviceWidth, newHeight, percentlimit);
        }

        /// <summary>
        /// The overlay shows while a request runs or while imgFood1 is still loading its picture.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            m_bRequestApi = bStatus;

            overlay.IsVisible = m_bRequestApi || imgFood1.IsLoading;
        }

        /// <summary>
        /// Recomputes the overlay when the remote image starts or finishes loading, so the overlay
        /// stays up until the picture appears.
        /// </summary>
        private void imgFood1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLoading")
            {
                overlay.IsVisible = m_bRequestApi || imgFood1.IsLoading;
            }
        }

        private void imgFood2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLoading")
            {
                overlay.IsVisible = m_bRequestApi || imgFood1.IsLoading;
            }
        }

        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies the editor's height to gridDiary each time the editor's height changes.
            if (e.PropertyName == "Height")
            {
                gridDiary.Height = editor.Height;
            }
        }


        #region IDisposable Support
        private bool disposedValue = false;
        /// <summary>
        /// disposedValue makes a second call do nothing. The body clears the resource dictionary,
        /// detaches the main view and overlay through CommonUtils, and drops the diary data,
        /// whatever the value of disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(this.gridMainView, null);
                CommonUtils.RemoveSubview(overlay, null);
                m_missionDiaryData = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);

        }

        /// <summary>
        /// Picks the permission name by what is missing: album only gives common_string_16, camera
        /// only gives common_string_17, and both gives common_string_18. It inserts that name into
        /// the message and button text, and offers to open the app settings.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (!(bIsONAlbum && bIsONCamera))
            {
                string strPermissionName = "";
                if (!bIsONAlbum)
                {
                    strPermissionName = AppResources.common_string_16;
                }
                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        strPermissionName = AppResources.common_string_18;
                    }
                    else
                    {
                        strPermissionName = AppResources.common_string_17;
                    }
                }

                string strMessage = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strPermissionName);
                string strAccept = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strPermissionName);

                // The first button choice opens the system settings, and the other choice just
                // closes the alert.
                if (await DisplayAlert(strMessage, strAccept, AppResources.common_string_13, AppResources.common_string_1))
                {
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }
        }
        #endregion
    }
}
