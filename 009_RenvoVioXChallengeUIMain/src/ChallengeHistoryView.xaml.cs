/*
 * Displays a list of ChallengeListModel items and, on a tap, leaves only the tapped item flagged
 * IsSelected. Callers set ChallengeHistoryItems and then call InitData, which binds the list and
 * sizes its height to fit every row. Dispose clears and drops the item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;

using Xamarin.Forms.Internals;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeHistoryView : ContentView, IDisposable
    {
        public List<ChallengeListModel> ChallengeHistoryItems { get; set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public ChallengeHistoryView()
        {
            InitializeComponent();
        }

        public void InitData()
        {
            // A null list leaves the ListView's source and height unchanged.
            if (this.ChallengeHistoryItems != null)
            {

                this.listChallengeHistory.ItemsSource = this.ChallengeHistoryItems;
                // Height is the row count times RowHeight, so every row fits; for example, 4 items
                // at 60 gives 240.
                this.listChallengeHistory.HeightRequest = this.ChallengeHistoryItems.Count * this.listChallengeHistory.RowHeight;
            }
            
        }

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on anything that is not a ChallengeListModel are ignored.
            if (!(e.Item is ChallengeListModel data))
                return;

            // The clear-and-mark body repeats once per list item with the same result each pass;
            // with an empty list it never runs, so the tapped item is not marked.
            foreach(var cldata in this.ChallengeHistoryItems)
            {
                foreach(var item in this.ChallengeHistoryItems.Where(x => x.IsSelected))
                {
                    item.IsSelected = false;
                }
                data.IsSelected = true;
            }


        }


        #region [ IDisposable Support ]
        /// <summary>
        /// 중복 호출을 검색하는데 사용하는 변수입니다.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// 리소스와 컨트롤, 멤버 변수를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제하려면 true입니다. 관리되지 않는 리소스만 삭제하려면 false입니다.</param>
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

                //--컨트롤 초기화
                pnllistChallengeHistory.RemoveSubview();

                #region -- 맴버변수 객체 dispose --

                if(this.ChallengeHistoryItems != null)
                {
                    // This is the same list instance handed to ItemsSource in InitData, so
                    // clearing it empties that object too.
                    this.ChallengeHistoryItems.Clear();

                }
                this.ChallengeHistoryItems = null;

                #endregion
            }

        }

        // 해당 코드는 Dispose 패턴을 올바르게 구현할 수 있도록 추가되었습니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 코드를 작성하세요.
            Dispose(true);
        }
        #endregion
    }
}
