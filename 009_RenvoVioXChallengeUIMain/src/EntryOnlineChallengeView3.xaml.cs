/*
 * Code-behind for a Xamarin.Forms form where the user enters a nickname, a resolution text and a
 * profile photo for an online challenge. The constructor creates the view model and passes it two
 * callbacks that push the server's nickname and resolution into the controls. It then subscribes
 * to the view model's events, starts the user-info request and finally sets the view model as
 * binding context. Edits flow back the other way: text-change handlers write into the view model's
 * challengeUserInfoModel and raise the update event to the owner. The owner reads input through
 * the Check and GetInput methods and can call Dispose to release the view.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class EntryOnlineChallengeView3 : ContentView, IDisposable
    {
        /// <summary>
        /// Raised with the current user model whenever the nickname text changes. The constructor
        /// also attaches the same handler to the view model's event, so loaded data and resolution
        /// edits reach this listener too.
        /// </summary>
        public event EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo;
        /// <summary>
        /// Raised when the edit-photo button is clicked. Choosing the image is left to the
        /// subscriber, which can apply it through SetEditPhoto.
        /// </summary>
        public event EventHandler EvtEditPhoto;

        /// <summary>
        /// Focus and blur of the resolution editor are forwarded through these two events, but only
        /// on Android.
        /// </summary>
        public event EventHandler EvteditlResolution_Focused;
        public event EventHandler EvteditlResolution_Unfocused;

        ChallengeInfoModel challengeInfoModel;
        ChallengeGoalModel challengeGoalModel;
        EntryOnlineChallengeView3ViewModel entryChallengeView3ViewModel;

        #region UpdateChallengeUserInfo

        /// <summary>
        /// Callback handed to the view model, which calls it with the nickname loaded from the
        /// server.
        /// </summary>
        void EvtUpdateChallengeUserNickName(object sender, string e)
        {
            try
            {
                txtlNickName.Text = e;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Callback for the loaded resolution. It always sets the editor text, but it swaps the
        /// placeholder label txtlResolution for the editor only when the value is non-empty; an
        /// empty value leaves visibility unchanged.
        /// </summary>
        void EvtUpdateChallengeUserResolution(object sender, string e)
        {
            try
            {
                editlResolution.Text = e;

                if (!string.IsNullOrEmpty(e))
                {
                    txtlResolution.IsVisible = false;
                    editlResolution.IsVisible = true;
                }


            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion

        /// <summary>
        /// Order matters here. The fields and update handler are stored before InitializeComponent,
        /// and every view model event is subscribed before GetChallengeUserInfo, so listeners are
        /// in place when results arrive. Any exception is logged, which can leave the view partly
        /// built.
        /// </summary>
        public EntryOnlineChallengeView3(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo)
        {
            try
            {
                this.challengeInfoModel = challengeInfoModel;
                this.challengeGoalModel = challengeGoalModel;
                this.EvtUpdateChallengeUserInfo = EvtUpdateChallengeUserInfo;


                InitializeComponent();


                entryChallengeView3ViewModel = new EntryOnlineChallengeView3ViewModel(page, challengeInfoModel, challengeGoalModel, EvtUpdateChallengeUserNickName, EvtUpdateChallengeUserResolution);
                entryChallengeView3ViewModel.PropertyChanged += EntryChallengeView3ViewModel_PropertyChanged;
                // The parameter, not this class's own event, is attached here. The owner's handler
                // therefore also receives the view model's updates: loaded info, resolution edits,
                // or a null model when there is no CUID.
                entryChallengeView3ViewModel.EvtUpdateChallengeUserInfo += EvtUpdateChallengeUserInfo;
                entryChallengeView3ViewModel.EvtUpdateChallengeUserPhoto += EntryChallengeView3ViewModel_EvtUpdateChallengeUserPhoto;
                entryChallengeView3ViewModel.GetChallengeUserInfo();

                BindingContext = entryChallengeView3ViewModel;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// photoPath comes from the server model and must be an absolute URI, because new
        /// Uri(string) throws on a relative one. Unlike the other handlers, this one has no
        /// try/catch.
        /// </summary>
        void EntryChallengeView3ViewModel_EvtUpdateChallengeUserPhoto(object sender, string photoPath)
        {
            SetEditPhoto(ImageSource.FromUri(new Uri(photoPath)));
        }

        #region CheckValidation

        /// <summary>
        /// Returns true when the nickname field holds at least one character. Whitespace counts as
        /// a character, and a null Text is treated as empty.
        /// </summary>
        public bool CheckValidationNickName()
        {
            string strNickName = "";

            if (txtlNickName.Text != null)
            {
                strNickName = txtlNickName.Text.ToString();
            }

            if (strNickName.Length > 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region GetInput


        /// <summary>
        /// This is stricter than CheckValidationNickName. The length must be 2 to 10, then every
        /// character must be a digit, a Latin letter, a Hangul jamo or syllable, a period or an
        /// underscore. Underscores are first turned into periods, so they pass either way. Example:
        /// "ab_c" becomes "ab.c", has zero disallowed matches and returns true; "a b" has length 3,
        /// but the space matches, so it returns false.
        /// </summary>
        public bool CheckAllowNickName()
        {
            string strNickName = string.Empty;

            if (txtlNickName.Text != null)
            {
                strNickName = txtlNickName.Text.ToString();
            }

            if (strNickName.Length < 2 || strNickName.Length > 10)
            {
                return false;
            }

            // 언더바 -> 마침표
            strNickName = strNickName.Replace("_", ".");

            // 특수문자 체크
            int i = Regex.Matches(strNickName, @"[^0-9a-zA-Zㄱ-ㅎㅏ-ㅣ가-힣\._]").Count;

            if (i > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Caps the auto-complete value at 10 characters, the same upper bound CheckAllowNickName
        /// uses. A null e.Value throws and is logged.
        /// </summary>
        void NickName_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            try
            {
                if (e.Value.Length > 10)
                {
                    txtlNickName.Text = e.Value.Substring(0, 10);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Never returns null: a null or empty field yields string.Empty.
        /// </summary>
        public string GetInputNickName()
        {
            string strNickName = string.Empty;

            if (!string.IsNullOrEmpty(txtlNickName.Text))
            {
                strNickName = txtlNickName.Text.ToString();
            }
            return strNickName;
        }

        /// <summary>
        /// Returns the resolution editor's text, or string.Empty when that text is null or empty.
        /// </summary>
        public string GetInputPromise()
        {
            string strPromise = string.Empty;

            if (!string.IsNullOrEmpty(editlResolution.Text))
            {
                strPromise = editlResolution.Text.ToString();
            }
            return strPromise;
        }

        #endregion


        #region Entry Event
        /// <summary>
        /// Truncates input over 10 characters, then copies the field's current text into the view
        /// model's model and raises EvtUpdateChallengeUserInfo, so the owner sees every edit.
        /// Example: typing an 11th character cuts the text back to its first 10 before it is
        /// stored. Exceptions are logged rather than thrown.
        /// </summary>
        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null && e.NewTextValue.Length > 10)
                {
                    txtlNickName.Text = e.NewTextValue.Substring(0, 10);
                }

                entryChallengeView3ViewModel.challengeUserInfoModel.NickName = txtlNickName.Text;
                EvtUpdateChallengeUserInfo(sender, entryChallengeView3ViewModel.challengeUserInfoModel);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void EntryChallengeView3ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ChallengeJobList"))
            {
            }
        }

        void imgProfile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLoading")
            {

            }
        }

        /// <summary>
        /// Sets the profile image. It is called by the view model's photo event and can also be
        /// called by the owner after an edit.
        /// </summary>
        public void SetEditPhoto(ImageSource imageSource)
        {
            try
            {
                imgProfile.Source = imageSource;

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Forwards the click to EvtEditPhoto and logs any exception the subscriber throws.
        /// </summary>
        void EditPhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                EvtEditPhoto(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion

        /// <summary>
        /// Scrolls back to the top with animation. Because the method is async void, callers cannot
        /// await its completion.
        /// </summary>
        public async void MoveScrollTop()
        {
            await pnlScrollView.ScrollToAsync(0, 0, true);
        }


        /// <summary>
        /// Each text change pushes the editor text into the view model as the promise, with the job
        /// code and job name passed empty.
        /// </summary>
        void editlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                entryChallengeView3ViewModel.UpdateChallengeUserInfo("", "", editlResolution.Text);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

        }

        void txtlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Swaps the placeholder label for the editor, then runs focus, unfocus and a second focus,
        /// each queued on the main thread after the step before it. The last step runs 10 ms later
        /// through a timer that returns false, so it fires once, and it repeats the visibility swap
        /// before the final focus.
        /// </summary>
        void txtlResolution_Clicked(object sender, EventArgs e)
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
        /// On blur, the editor stays visible only if it has text; otherwise the placeholder label
        /// comes back. A null Text makes Length throw, and that exception is logged.
        /// </summary>
        void editlResolution_Unfocused(object sender, FocusEventArgs e)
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

                if (Device.RuntimePlatform == Device.Android)
                {   // ios Crash
                    EvteditlResolution_Unfocused(sender, e);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {   // ios Crash
                    EvteditlResolution_Focused(sender, e);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so the cleanup runs at most once.
        /// </summary>
        bool disposedValue = false;

        /// <summary>
        /// Clears and drops resourceDictionary, removes the scroll view's subviews through
        /// CommonUtils, and drops the model and view model references. The disposing flag is not
        /// consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null) resourceDictionary.Clear();
                resourceDictionary = null;

                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(pnlScrollView);

                challengeInfoModel = null;
                challengeGoalModel = null;
                entryChallengeView3ViewModel = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
