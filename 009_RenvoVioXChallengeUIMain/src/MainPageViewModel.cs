/*
 * Holds display state for five tabs, indexed 0 to 4: each has an image, a label text and a use
 * flag, alongside a total tab count. The fields are independent, and nothing here keeps the count
 * in step with the flags.
 */
using System.ComponentModel;

using Xamarin.Forms;

using RenvoVio.X.Base.Resource;

using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;

using RenvoVio.X.Challenge.UI.Base;

using RenvoVio.X.Base.Network;
using Plugin.Connectivity;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Main
{
	public class MainPageViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public int TabTotalCount { get; set; }

		/// <summary>
		/// Typed as object, so any image value can be stored; the getter returns whatever was
		/// assigned.
		/// </summary>
		private object imageTab0;
		public object ImageTab0
		{
			get { return imageTab0; }
			set
			{
				imageTab0 = value;
			}
		}

		public string TextTab0 { get; set; }
		/// <summary>
		/// Tabs 1 to 4 repeat this image, text and flag pattern under matching index suffixes.
		/// </summary>
		public bool IsUse0 { get; set; }

		private object imageTab1;
		public object ImageTab1
		{
			get { return imageTab1; }
			set
			{
				imageTab1 = value;
			}
		}

		public string TextTab1 { get; set; }
		public bool IsUse1 { get; set; }

		private object imageTab2;
		public object ImageTab2
		{
			get { return imageTab2; }
			set
			{
				imageTab2 = value;
			}
		}

		public string TextTab2 { get; set; }
		public bool IsUse2 { get; set; }

		private object imageTab3;
		public object ImageTab3
		{
			get { return imageTab3; }
			set
			{
				imageTab3 = value;
			}
		}

		public string TextTab3 { get; set; }
		public bool IsUse3 { get; set; }

		private object imageTab4;
		public object ImageTab4
		{
			get { return imageTab4; }
			set
			{
				imageTab4 = value;
			}
		}

		public string TextTab4 { get; set; }
		/// <summary>
		/// Last of the five slots; a sixth tab needs another image, text and flag trio.
		/// </summary>
		public bool IsUse4 { get; set; }
	}
}
