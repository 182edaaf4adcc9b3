using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.Mission
{
	/// <summary>
	/// Feed item view : IC-002
    /// 2020.06.13 - UI/UX로직은 건강관리자랑하기 게시물영역. 
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MissionDetailListFeedItemView : Grid, IDisposable
	{
		/// <summary>
		/// Constructor of a feed item view
		/// </summary>
		public MissionDetailListFeedItemView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor of a feed item view
		/// </summary>
		public MissionDetailListFeedItemView(object item)
		{
			InitializeComponent();
			// The item object becomes the binding source for the whole XAML layout.
			BindingContext = item;
		}

		bool disposedValue = false;

		/// <summary>
		/// Disposing
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
				// Guarded by the flag, so the subviews of gridMainView are removed once even if
				// Dispose is called again.
				CommonUtils.RemoveSubview(gridMainView, null);
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
	}
}
