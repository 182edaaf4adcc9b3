/*
 * Lets a user edit a challenge profile: the nickname (cut to 10 characters), the map-sharing
 * switch, the job and the profile photo. Saving runs in two steps. The view model first saves the
 * profile fields, and only when it reports an empty result does the page upload the photo, and
 * only if the photo changed. An empty upload result then raises evtClose with true. On Android the
 * camera capture is handed off through EvtTakePhoto and comes back through SetCapturedImage; a
 * loading overlay stays visible while a request is running or the image is loading.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using ImageCircle.Forms.Plugin.Abstractions;
using SkiaSharp;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Permission;

namespace RenvoVio.X.Challenge.UI.Info
{
    public partial class EditProfilePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Raised with false from the back button and with true once the save sequence has finished
        /// without an error message.
        /// </summary>
        public event EventHandler<bool> evtClose;
        /// <summary>
        /// Raised only on Android, in place of an in-process capture; it carries the landing code
        /// followed by the profile take-photo code.
        /// </summary>
        public event EventHandler<string[]> EvtTakePhoto;

        private const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        private const string TAKEPHOTO_CODE_PROFILE = "TAKEPHOTO_PROFILE";


        public EditProfilePageViewModel editProfilePageViewModel { set; get; }
        /// <summary>
        /// The same instance the caller passed in, so field edits made on save are written straight
        /// into the caller's object.
        /// </summary>
        public ChallengeUserInfoModel challengeUserProfile { set; get; }
        string m_strJob;

        /// <summary>
        /// Raw bytes of the newly chosen photo, or null when the photo was removed or none was
        /// chosen; sent as Base64 when the photo is uploaded.
        /// </summary>
        byte[] m_byteProfileImage;
        /// <summary>
        /// Set when a photo is taken, picked, captured or removed, and never cleared here; it
        /// decides whether the save sequence uploads a photo or closes at once.
        /// </summary>
        bool m_bChangedProfileImage = false;

        SelectJobPage selectJobPage;

        /// <summary>
        /// True while a save or upload request is running; the overlay shows when this is true or
        /// the profile image is still loading.
        /// </summary>
        bool m_bRequestAPI = false;

        #region IDispose Support
        private bool disposedValue = false; // 중복 호출을 검색하려면 

        /// <summary>
        /// The disposedValue guard turns repeat calls into no-ops; cleanup runs whatever value
        /// disposing has.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (selectJobPage != null)
                    selectJobPage.Dispose();
                selectJobPage = null;

                if (resourceDictionary != null)
                    resourceDictionary.Clear();
                resourceDictionary = null;

                // Detaches the child views of the main grid and of the overlay.
                CommonUtils.RemoveSubview(gridMainView, null);

                CommonUtils.RemoveSubview(overlay, null);

                editProfilePageViewModel = null;
                challengeUserProfile = null;

                m_byteProfileImage = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
        #region Method
        public void FormClose()
        {
        }

        #endregion


        public EditProfilePage(ChallengeUserInfoModel challengeUserProfile)
        {
            InitializeComponent();

            this.challengeUserProfile = challengeUserProfile;

            // With caching off, the existing photo is fetched from its URL each time rather than
            // taken from the image cache.
            if (!string.IsNullOrEmpty(challengeUserProfile.PhotoFilePath))
            {
                imgProfile.Source = new UriImageSource
                {
                    Uri = new Uri(challengeUserProfile.PhotoFilePath),
                    CachingEnabled = false,
                    CacheValidity = new TimeSpan(0, 0, 0, 10),
                };
            }


            // The view model reports the field save, the end of a request and the photo upload
            // through the three events subscribed below.
            editProfilePageViewModel = new EditProfilePageViewModel(this);

            editProfilePageViewModel.EvtProfileSaveResult += EditProfilePageViewModel_EvtProfileSaveResult;
            editProfilePageViewModel.EvtRequestFinish += EditProfilePageViewModel_EvtRequestFinish;
            editProfilePageViewModel.EvtSetProfilePhotoResult += EditProfilePageViewModel_EvtSetProfilePhotoResult;

            BindingContext = editProfilePageViewModel;
            // The user-info grid binds to the profile model itself, while the rest of the page
            // binds to the view model.
            GridProfileUserInfo.BindingContext = this.challengeUserProfile;

            m_strJob = "";

            // The nickname and switch are filled on the main thread from the profile model.
            Device.BeginInvokeOnMainThread(() =>
            {
    
                txtlNickName.Text = this.challengeUserProfile.NickName;
                switchOpenStateWelveTraMap.IsToggled = this.challengeUserProfile.IsShareWelveTraMap;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Forces a full garbage collection each time the page leaves the screen.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Second step of saving: an empty result means the upload succeeded and the page closes
        /// with true; any other text is shown as the alert message.
        /// </summary>
        private void EditProfilePageViewModel_EvtSetProfilePhotoResult(object sender, string result)
        {
            SetIsLoading(false);

            if(string.IsNullOrEmpty(result) == true)
            {
                //닫기
                evtClose(null, true);
            }
            else
            {
                DisplayAlert("", result, AppResources.common_string_1);
            }
        }

        private void EditProfilePageViewModel_EvtRequestFinish(object sender, EventArgs e)
        {
            SetIsLoading(false);
        }

        /// <summary>
        /// First step of saving: non-empty text is an error that hides the overlay; an empty string
        /// moves on to the photo step with the overlay still showing.
        /// </summary>
        private void EditProfilePageViewModel_EvtProfileSaveResult(object sender, string e)
        {

            if (e.ToString() != "")
            {
                SetIsLoading(false);

                // This server result gets its own localized title and message; other errors are
                // shown as raw text.
                if (e.ToString() == "ExistsNickName")
                {
                    DisplayAlert(AppResources.challenge_main_entrychallengepage_25, AppResources.challenge_main_entrychallengepage_26, AppResources.common_string_1);
                }
                else
                {
                    DisplayAlert("", e.ToString(), AppResources.common_string_1);
                }

            }
            else
            {
                RequestSetProfilePhoto();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Gives the header title the width left between the two header buttons, e.g. 375 - 60
            // - 60 = 255.
            dfHeaderCenter.Width = pnlHeader.Bounds.Width - btnHeaderLeft.Bounds.Width - btnHeaderRight.Bounds.Width;
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            evtClose(sender, false);
        }

        void SaveButton_Clicked(object sender, EventArgs e)
        {
            SetIsLoading(true);
            RequestEditProfilePageViewModelSave();
        }

        /// <summary>
        /// After a removal the bytes are null, so the upload sends an empty string while the
        /// changed flag is still true.
        /// </summary>
        private void RequestSetProfilePhoto()
        {
            string strImageByte = string.Empty;
            if (m_byteProfileImage != null)
            {
                strImageByte = System.Convert.ToBase64String(m_byteProfileImage);
            }

            if(m_bChangedProfileImage == true)
            {
                editProfilePageViewModel.RequestSetProfilePhoto(challengeUserProfile.CUID, strImageByte);
            }
            else
            {
                SetIsLoading(false);

                //닫기
                evtClose(null, true);
            }
        }

        private void RequestEditProfilePageViewModelSave()
        {
            // Copies the UI values into the shared model before it is handed to the view model.
            challengeUserProfile.NickName = txtlNickName.Text;

            if (switchOpenStateWelveTraMap.IsToggled)
            {
                challengeUserProfile.IsShareWelveTraMap = true;
            }
            else
            {
                challengeUserProfile.IsShareWelveTraMap = false;
            }

            editProfilePageViewModel.EditProfilePageViewModelSave(challengeUserProfile);
        }

        void Handle_Focused(object sender, FocusEventArgs e)
        {
            // Scrolls to the bottom of the content, e.g. content height 1200 minus viewport 800
            // gives offset 400.
            scrollViewMain.ScrollToAsync(0, scrollViewMain.ContentSize.Height - scrollViewMain.Height, true);
        }

        async void EditPhoto_Clicked(System.Object sender, System.EventArgs e)
        {
            #region 어떻게 할 지 질문
            // The chosen text is compared with the same resource strings: cancel, then remove,
            // then camera, then album.
            string action = await DisplayActionSheet(AppResources.challenge_main_editprofile_9, AppResources.challenge_main_entrychallengepage_30, AppResources.challenge_main_editprofile_10, AppResources.challenge_main_editprofile_11, AppResources.challenge_main_editprofile_12);
            #endregion
            try
            {
                MediaFile file = null;
                if (action == AppResources.challenge_main_editprofile_10)
                {
                    // Removing shows the bundled default image and drops any bytes chosen earlier.
                    imgProfile.Source = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                    m_byteProfileImage = null;
                }
                else if (action == AppResources.challenge_main_editprofile_11)
                {
                    //카메라촬영
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera available.", "OK");
                        return;
                    }

                    // Camera capture needs both album and camera permission; if either is missing,
                    // the popup names what is lacking and the method returns.
                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                    bool bIsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                    if (bIsONAlbum == false || bIsONCamera == false)
                    {
                        await ShowPermissionPopup(bIsONAlbum, bIsONCamera);

                        return;
                    }

                    try
                    {

                        // On Android the method returns before the changed flag is set;
                        // SetCapturedImage sets it when the captured file path comes back.
                        if (Device.RuntimePlatform == "Android")
                        {
                            EvtTakePhoto?.Invoke(this, new string[] { LANDING_CODE_CAMERA_TAKEPHOTO, TAKEPHOTO_CODE_PROFILE });
                            return;
                        }
                        else
                        {
                            file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                Directory = "WelveTra",
                                SaveToAlbum = true,
                                CompressionQuality = 100,
                                CustomPhotoSize = 50,
                                PhotoSize = PhotoSize.Medium,
                                MaxWidthHeight = 100,
                                DefaultCamera = CameraDevice.Rear
                            });
                        }

                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("ERR", ex.ToString(), "OK");
                    }
                }
                else if (action == AppResources.challenge_main_editprofile_12)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        return;
                    }

                    bool bIsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();

                    if (bIsONAlbum == false)
                    {
                        // Passing true for the camera makes the popup name only the album
                        // permission.
                        await ShowPermissionPopup(bIsONAlbum, true);

                        return;
                    }

                    try
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                        {
                            PhotoSize = PhotoSize.Medium
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
                // The flag is set when a photo was taken, picked or removed, so a later save
                // uploads the current bytes, which may be empty after removing the photo.
                if (file != null || action == AppResources.challenge_main_editprofile_10)
                    m_bChangedProfileImage = true;

                // A null file covers cancel, remove, an error caught above, and a camera or album
                // that is not available.
                if (file == null)
                {
                    return;
                }

                SetIsLoading(true);

                Stream streamImage = file.GetStream();

                // The buffer is sized to the full stream length before the read.
                m_byteProfileImage = new byte[streamImage.Length];
                await streamImage.ReadAsync(m_byteProfileImage, 0, (int)streamImage.Length);

                file.Dispose();

                SetIsLoading(false);

                // The factory builds a new MemoryStream on each call, so the image can reload from
                // the same bytes.
                imgProfile.Source = ImageSource.FromStream(() => new MemoryStream(m_byteProfileImage));


            }
            catch (Exception ex)
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// A new job page is created on every tap and the previous reference is dropped; the
        /// profile is passed both by constructor and by property.
        /// </summary>
        void SelectJob_Clicked(object sender, EventArgs e)
        {
            if (selectJobPage != null)
            {
                selectJobPage = null;
            }
            selectJobPage = new SelectJobPage(challengeUserProfile);
            selectJobPage.challengeUserProfile = challengeUserProfile;
            selectJobPage.evtSave += SelectJobPage_EvtSave;
            Navigation.PushModalAsync(selectJobPage, false);
        }

        /// <summary>
        /// A null selection still closes the modal without changing the job; otherwise the Korean
        /// job name is kept locally and the job code goes into the profile.
        /// </summary>
        private void SelectJobPage_EvtSave(object sender, ClsRadioOption challengeJobModel)
        {
            if (challengeJobModel != null)
            {
                ChallengeJobModel challengeJob = (ChallengeJobModel)challengeJobModel.Object;

                m_strJob = challengeJob.JobNameKor;
                challengeUserProfile.JobCode = challengeJob.JobCode;
            }

            // Back to this page; the job is sent with the other fields on Save.
            Navigation.PopModalAsync(false);
        }


        void Handle_Toggled(object sender, ToggledEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                bool isToggled = switchOpenStateWelveTraMap.IsToggled;
            });
        }

        /// <summary>
        /// Cuts the nickname to 10 characters, e.g. "abcdefghijk" becomes "abcdefghij", which
        /// raises this handler again with length 10 and stops.
        /// </summary>
        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                if (e.NewTextValue.Length > 10)
                {
                    txtlNickName.Text = e.NewTextValue.Substring(0, 10);
                }
            }
        }

        /// <summary>
        /// Recomputes the overlay when the image's loading state changes, so a slow remote image
        /// also keeps it visible.
        /// </summary>
        void imgProfile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLoading")
            {
                overlay.IsVisible = this.m_bRequestAPI || imgProfile.IsLoading;
            }
        }

        void SetIsLoading(bool isLoading)
        {
            this.m_bRequestAPI = isLoading;
            overlay.IsVisible = this.m_bRequestAPI || imgProfile.IsLoading;
        }

        /// <summary>
        /// Android return path for the camera hand-off; an empty path is ignored and leaves the
        /// changed flag as it was.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if (string.IsNullOrEmpty(strPath) == true)
                {
                    return;
                }

                m_bChangedProfileImage = true;

                SetIsLoading(true);

                // Reads the whole captured file into the profile byte buffer before showing it.
                using (FileStream file = new FileStream(strPath, FileMode.Open, FileAccess.Read))
                {
                    m_byteProfileImage = new byte[file.Length];
                    file.Read(m_byteProfileImage, 0, (int)file.Length);

                    file.Close();
                }

                SetIsLoading(false);

                imgProfile.Source = ImageSource.FromStream(() => new MemoryStream(m_byteProfileImage));
            }
            catch(Exception ex)
            {
                SetIsLoading(false);
                // Read failures hide the overlay and are sent to the server log, not shown to the
                // user.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Decodes an image file and returns raw pixel bytes, not an encoded file; an undecodable
        /// file gives an empty array. A portrait image comes back as is, while landscape and square
        /// images are turned 90 degrees clockwise onto a bitmap with width and height swapped, e.g.
        /// 400x300 becomes 300x400.
        /// </summary>
        public byte[] RotateToByteArray(string strFilePath)
        {
            using (var original = SKBitmap.Decode(strFilePath))
            {
                if (original == null)
                {
                    return new byte[0];
                }

                if (original.Height > original.Width)
                {
                    return original.Bytes;
                }

                using (var rotated = new SKBitmap(original.Height, original.Width))
                {
                    if (rotated == null)
                    {
                        return new byte[0];
                    }

                    using (var surface = new SKCanvas(rotated))
                    {
                        // After the 90 degree turn a point (x, y) lands at (-y, x), so shifting by
                        // the new width moves it to (width - y, x), inside the canvas.
                        surface.Translate(rotated.Width, 0);
                        surface.RotateDegrees(90);
                        surface.DrawBitmap(original, 0, 0);
                    }

                    return rotated.Bytes;
                }
            }
        }

        /// <summary>
        /// Album missing alone uses string 16, camera missing alone uses 17, and both missing uses
        /// 18. The name fills the placeholder in the title and message, and choosing the accept
        /// button opens the app settings.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (bIsONAlbum == false || bIsONCamera == false)
            {
                string strPermissionName = "";

                if (bIsONAlbum == false)
                {
                    strPermissionName = AppResources.common_string_16;
                }

                if (bIsONCamera == false)
                {
                    if (bIsONAlbum == false)
                    {
                        strPermissionName = AppResources.common_string_18;
                    }
                    else
                    {
                        strPermissionName = AppResources.common_string_17;
                    }
                }

                string title = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strPermissionName);
                string messageStr = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strPermissionName);


                if (await DisplayAlert(title, messageStr, AppResources.common_string_13, AppResources.common_string_1) == true)
                {
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }
        }
    }
}
