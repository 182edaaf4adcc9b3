/*
 * Shows a list of ClsMissionMessage entries and keeps at most one of them marked IsSelected. A
 * caller assigns MissionStoryList and then calls InitData, which binds the list to
 * listMissionStory and makes it visible. Tapping an entry moves the selection mark to that entry,
 * and Dispose empties the resource dictionary, the layout and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfloc = RenvoVio.X.Base.Resource.Style.DefaultStyle;

using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Mission
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionStoryListView : ContentView, IDisposable
    {
        /// <summary>
        /// Must be assigned before InitData. Dispose clears this same list object, so the caller's
        /// reference to it is emptied too.
        /// </summary>
        public List<ClsMissionMessage> MissionStoryList { get; set; }

        public MissionStoryListView()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// When no list is assigned, ItemsSource is left unset and the list view keeps the
        /// visibility the XAML gives it.
        /// </summary>
        public void InitData()
        {
            if (MissionStoryList != null)
            {
                listMissionStory.ItemsSource = MissionStoryList;
                listMissionStory.IsVisible = true;
            }
        }

        private void listMissionStoryHeader_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A tapped item that is not a ClsMissionMessage, including a null item, is ignored.
        /// </summary>
        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ClsMissionMessage message = e.Item as ClsMissionMessage;

            if( message == null)
            {
                return;
            }
            else
            {
                // Each pass clears IsSelected on every selected entry and then marks the tapped
                // one, so after the loop only the tapped message is selected.
                foreach (var item in MissionStoryList)
                {
                    foreach (var subItem in MissionStoryList.Where(x => x.IsSelected))
                    {
                        subItem.IsSelected = false;
                    }

                    message.IsSelected = true;
                }

            }
        }

        #region 자원 반환 처리
        private bool disposedValue;

        /// <summary>
        /// 자원 반환 처리.
        /// </summary>
        /// <param name="disposing">Releases Managed Resources When Dispose Method.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set first, so later Dispose calls do nothing.
            if (disposedValue == false)
            {
                disposedValue = true;

                // Resource Dictionary Clear.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;
                
                // Layout에 자식 View가 남아 있을 수 있으므로 모두 제거하여 줍니다.
                StackLayoutMainView.RemoveSubview();
              

                if (MissionStoryList != null)
                {
                    MissionStoryList.Clear();
                }

                MissionStoryList = null;
            }
        }

        /// <summary>
        /// Disposes The Form And All Of Its Sub View.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
