/*
 * Keeps the page and certificate model it is built with and raises PropertyChanged for a named
 * property on request.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class MissionWelveTraDetailCertificatePageViewModel: INotifyPropertyChanged
    {
        #region - Variable

        Page m_page;
        CertificateMissionWelveTra m_CertificateMissionWelveTraModel = null;
        #endregion

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing field, so subscribed
        /// handlers are left out of serialization.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local before the null check means a handler removed between
            // the check and the call cannot make the call fail.
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event EventHandler EvtCloseLoading;

        #region - Property    

        // 로딩바가 돌아갈 지 여부
        public bool IsBusy { get; private set; }

        #endregion

        /// <summary>
        /// The constructor only stores its two arguments; a failure would be logged and swallowed.
        /// </summary>
        public MissionWelveTraDetailCertificatePageViewModel(Page page, CertificateMissionWelveTra certificateMissionWelveTraModel)
        {
            try
            {
                m_page = page;
                m_CertificateMissionWelveTraModel = certificateMissionWelveTraModel;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
    }
}
