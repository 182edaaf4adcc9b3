/*
 * Shows an entry challenge page on request and relays that page's close and completion back to the
 * host through events. The first click on the entry button creates an EntryChallengePage with
 * argument 0, subscribes to its events and passes it to the host through evtShowPage. When the
 * page closes or completes, the handler disposes it, hands it to evtClose and clears
 * m_EntryChallengePage, so the next click builds a new page. On completion,
 * evtCompleteEntryChallenge is raised after that cleanup. Dispose releases any open page and the
 * view's resources only once.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class IntroChallengeView : ContentView, IDisposable
    {

        #region - Private member variables -

        /// <summary>
        /// Null while no entry page is open; set on first click, cleared after close, completion or
        /// disposal.
        /// </summary>
        private EntryChallengePage m_EntryChallengePage;
        /// <summary>
        /// Set on the first Dispose call so that later calls do nothing.
        /// </summary>
        bool disposedValue = false;
        #endregion

        #region - Public event type -

        public event EventHandler evtOtherChallengeView_Clicked;
        public event EventHandler evtCompleteEntryChallenge;
        public event EventHandler<ContentPage> evtShowPage;
        public event EventHandler<ContentPage> evtClose;
        public event EvtMessageBox evtMessageBox;

        /// <summary>
        /// Passes the title, message and button names on to any evtMessageBox subscribers.
        /// </summary>
        protected virtual void OnEvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            evtMessageBox?.Invoke(strTitle, strMent, strButtonName);
        }
        #endregion
        #region - Initialize  -
        public IntroChallengeView()
        {
            InitializeComponent();
        }
        #endregion

        #region - Create function -
        #endregion

        #region - Private function -

        private void OtherChallengeView_Clicked(object sender, EventArgs e)
        {
            evtOtherChallengeView_Clicked(sender, e);
        }

        private void EntryChallenge_Clicked(object sender, EventArgs e)
        {
            // A repeated click shows the existing page again, so the handlers are attached only
            // once per page.
            if (m_EntryChallengePage == null)
            {
                m_EntryChallengePage = new EntryChallengePage(0);
                m_EntryChallengePage.evtClose += EntryChallengePage_EvtClose;
                m_EntryChallengePage.evtCompleteEntryChallenge += M_EntryChallengePage_EvtCompleteEntryChallenge;
            }
            evtShowPage(sender, m_EntryChallengePage);
        }

        private void EntryChallengePage_EvtClose(object sender, EventArgs e)
        {
            if (m_EntryChallengePage != null)
            {
                m_EntryChallengePage.Dispose();
                // The host receives the page only after it has been disposed.
                evtClose(sender, m_EntryChallengePage);
                m_EntryChallengePage = null;
            }
        }
        private void M_EntryChallengePage_EvtCompleteEntryChallenge(object sender, EventArgs e)
        {
            if (m_EntryChallengePage != null)
            {
                m_EntryChallengePage.Dispose();
                evtClose(sender, m_EntryChallengePage);
                m_EntryChallengePage = null;
                // Raised last, once the page is closed and the field is cleared.
                evtCompleteEntryChallenge(sender, e);
            }
        }
        #endregion

        #region - Dispose function -

        protected virtual void Dispose(bool disposing)
        { 
            if (!disposedValue)
            {
                // Set before cleanup, so a call made during cleanup returns at once.
                disposedValue = true;
                if (m_EntryChallengePage != null)
                {
                    m_EntryChallengePage.Dispose();
                }
                m_EntryChallengePage = null;
                //============================
                if (resourceDictionary != null)
                {
                    // Empties the resource dictionary before the reference to it is dropped.
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                //============================
                CommonUtils.RemoveSubview(gridMainView, null);
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

    }
}
