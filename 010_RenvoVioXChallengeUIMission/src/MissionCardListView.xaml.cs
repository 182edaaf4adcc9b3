/*
 * Shows a list of mission cards. The caller sets MissionCardList and then calls InitData, which
 * binds the list and makes it visible; while the property is null, InitData does nothing. Dispose
 * releases the resources and the card list only once.
 */
using System;
using System.Collections.Generic;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI;
using System.Linq;


namespace RenvoVio.X.Challenge.UI.Mission
{	
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class MissionCardListView : ContentView, IDisposable
	{
		public List<ClsMissionCard> MissionCardList { get; set; }

		private bool disposedValue;

		public MissionCardListView()
		{
			InitializeComponent();
		}

		public void InitData()
		{
			if (MissionCardList != null)
			{
				listMissionCard.ItemsSource = MissionCardList;

				listMissionCard.IsVisible = true;
			}
            
		}

		public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			var item = e.Item as ClsMissionCard;
		}

		/// <summary>
		/// The disposedValue guard makes a second call a no-op, whatever the disposing argument is.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposedValue == false)
			{
				disposedValue = true;

				if (resourceDictionary != null) resourceDictionary.Clear();
				resourceDictionary = null;

				CommonUtils.RemoveSubview(StackLayoutMainView);

				// The list is cleared before it is released, so a caller that assigned its own
				// list instance sees that list emptied too.
				if (MissionCardList != null) MissionCardList.Clear();
				MissionCardList = null;
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
		}
	}
}
