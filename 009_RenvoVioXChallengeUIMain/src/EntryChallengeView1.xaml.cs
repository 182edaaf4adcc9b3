/*
 * Builds the terms-agreement step of a challenge entry. Each of up to three agreement rows is
 * shown only when the challenge model supplies its URL, and the number of rows shown becomes the
 * count a full agreement needs. Each checkbox change recounts the visible checked rows and turns
 * the all-agree image on or off to match, while the all-agree handler flips that state and pushes
 * it to every visible row. Detail buttons open a modal AgreeChallengePage for the matching URL;
 * when it closes, the page is disposed and the close is re-raised through evtClose.
 */
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// 2(약관동의) 서브화면
    /// </summary>
    public partial class EntryChallengeView1 : ContentView, IDisposable
    {
        /// <summary>
        /// 체크박스 선택 가능 갯수
        /// </summary>
        private int m_TOTAL_COUNT;

        /// <summary>
        /// 체크박스 전체동의 유무
        /// </summary>
        private bool m_bIsAllCheck;

        /// <summary>
        /// 약관동의페이지 페이지
        /// </summary>
        private AgreeChallengePage m_AgreeChallengePage;

        /// <summary>
        /// 챌린지 정보
        /// </summary>
        public ChallengeInfoModel challengeInfoModel;

        /// <summary>
        /// Raised when an opened agreement page closes, passing that page's sender and arguments
        /// through unchanged.
        /// </summary>
        public event EventHandler evtClose;

        public EntryChallengeView1(ChallengeInfoModel challengeInfoModel)
        {
            // 매개변수 따로 저장
            this.challengeInfoModel = challengeInfoModel;

            // Must run before the checks below, because they hide rows that are created from the
            // XAML.
            InitializeComponent();

            // 약관동의 선택 갯수 구하기
            int nCount = 0;

            if (!string.IsNullOrEmpty(this.challengeInfoModel.ServiceAgreeUrl))
            {
                nCount++;
            }
            else
            {
                this.GridAgreeTOS.IsVisible = false;
            }

            if (!string.IsNullOrEmpty(this.challengeInfoModel.PrivacyAgreeUrl))
            {
                nCount++;
            }
            else
            {
                this.GridAgreePrivacy.IsVisible = false;
            }

            if (!string.IsNullOrEmpty(this.challengeInfoModel.SensitiveAgreeUrl))
            {
                nCount++;
            }
            else
            {
                this.GridAgreeSensitive.IsVisible = false;
            }

            // Example: with only ServiceAgreeUrl and PrivacyAgreeUrl set, this is 2 and the
            // sensitive row is hidden, so both visible boxes must be checked for the all-agree
            // state; with no URLs it is 0.
            m_TOTAL_COUNT = nCount;

            m_bIsAllCheck = false;
        }

        /// <summary>
        /// 체크박스 전체 클릭
        /// </summary>
        void OnCheckBoxAllChanged(object sender, EventArgs args)
        {
            // The new state is the inverse of the stored flag, not of any single checkbox, so one
            // tap selects all visible rows and the next tap clears them.
            bool bStatus = GetAllCheckBoxStatus();

            ChangeAllCheckBox(!bStatus);

            // 해당 약관들도 체크모두체크
            if (this.GridAgreeTOS.IsVisible)
            {
                // Hidden rows are skipped so their boxes never change here.
                this.chkAgreeTOS.IsChecked = !bStatus;
            }

            if (this.GridAgreePrivacy.IsVisible)
            {
                this.chkAgreePrivacy.IsChecked = !bStatus;
            }

            if (this.GridAgreeSensitive.IsVisible)
            {
                this.chkAgreeSensitive.IsChecked = !bStatus;
            }
        }

        /// <summary>
        /// 체크박스 전체 체크여부 가져오기
        /// </summary>
        private bool GetAllCheckBoxStatus()
        {
            bool bResult = false;

            if (m_bIsAllCheck)
            {
                bResult = true;
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// 체크박스 전체 체크여부 설정
        /// </summary>
        private void ChangeAllCheckBox(bool bStatus)
        {
            // Keeps the visible image and the stored flag in step with each other.
            if (bStatus)
            {
                this.imgCheckBox.IsVisible = true;
                m_bIsAllCheck = true;
            }
            else
            {
                this.imgCheckBox.IsVisible = false;
                m_bIsAllCheck = false;
            }
        }

        /// <summary>
        /// 체크박스 상태 체크함수
        /// </summary>
        void OnCheckBoxChanged(object sender, bool isChecked)
        {
            ListCheckBox chkBox = (ListCheckBox)sender;
            // Counts only rows that are both visible and checked, so the result can be compared
            // with the total fixed in the constructor.
            int nCount = 0;

            if (this.GridAgreeTOS.IsVisible)
            {
                if (this.chkAgreeTOS.IsChecked)
                {
                    nCount++;
                }
            }

            if (this.GridAgreePrivacy.IsVisible)
            {
                if (this.chkAgreePrivacy.IsChecked)
                {
                    nCount++;
                }
            }

            if (this.GridAgreeSensitive.IsVisible)
            {
                if (this.chkAgreeSensitive.IsChecked)
                {
                    nCount++;
                }
            }

            // The count is taken first, and the all-agree update is then posted to the main thread
            // because it changes a visible element. Example: with a total of 2, TOS checked and
            // privacy unchecked gives 1, so the image is hidden.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (nCount == m_TOTAL_COUNT)
                {
                    ChangeAllCheckBox(true);
                }
                else
                {
                    ChangeAllCheckBox(false);
                }
            });
        }

        private void AgreePage_Clicked(object sender, System.EventArgs e)
        {
            object pButton = sender;

            // Each term has two buttons, the named one and its Blank twin, and both open the same
            // URL; any other sender does nothing.
            if (pButton.Equals(this.btnAgreeTOS) ||
                pButton.Equals(this.btnAgreeTOSBlank))
            {
                this.GoAgreeChallengePage(this.challengeInfoModel.ServiceAgreeUrl);
            }
            else if (pButton.Equals(this.btnAgreePrivacy) ||
                     pButton.Equals(this.btnAgreePrivacyBlank))
            {
                this.GoAgreeChallengePage(this.challengeInfoModel.PrivacyAgreeUrl);
            }
            else if (pButton.Equals(this.btnAgreeSensitivey) ||
                     pButton.Equals(this.btnAgreeSensitiveyBlank))
            {
                this.GoAgreeChallengePage(this.challengeInfoModel.SensitiveAgreeUrl);
            }
        }

        /// <summary>
        /// 모두 다 체크 했는지 체크함수
        /// </summary>
        public bool getAllChecked()
        {
            // Reflects the last all-agree tap or recount; a recount from a row change takes effect
            // only once the main thread runs the posted update.
            bool bStatus = GetAllCheckBoxStatus();

            if (bStatus)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 챌린지약관동의 페이지
        /// </summary>
        private void GoAgreeChallengePage(string strPageUrl)
        {
            if (this.m_AgreeChallengePage != null)
            {
                this.m_AgreeChallengePage = null;
            }

            this.m_AgreeChallengePage = new AgreeChallengePage();
            // Subscribed before the push, so the close handler is in place as soon as the page is
            // shown.
            this.m_AgreeChallengePage.evtClose += View_EvtClose;

            this.m_AgreeChallengePage.challengeInfoModel = challengeInfoModel;
            this.m_AgreeChallengePage.PageUrl = strPageUrl;
            // Opened modally without animation, and the returned task is not awaited.
            base.Navigation.PushModalAsync(this.m_AgreeChallengePage, false);
        }

        private void View_EvtClose(object sender, EventArgs e)
        {
            if (this.m_AgreeChallengePage != null)
                this.m_AgreeChallengePage.Dispose();

            // Forwards the close to this view's own subscribers, after the page is disposed and
            // before the reference is cleared.
            this.evtClose(sender, e);
            this.m_AgreeChallengePage = null;
        }

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출 검색

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Set before the cleanup, so any later Dispose call returns at once.
                disposedValue = true;

                if (m_AgreeChallengePage != null)
                {
                    m_AgreeChallengePage.Dispose();
                }
                m_AgreeChallengePage = null;

                if(resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                
                // Detaches the views under pnlAgreeView through the shared utility.
                CommonUtils.RemoveSubview(this.pnlAgreeView, null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
