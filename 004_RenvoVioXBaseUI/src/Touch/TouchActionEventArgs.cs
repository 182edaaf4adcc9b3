/*
 * Event data for one touch report. The id, phase, location and contact flag are set only in the
 * constructor, and their private setters stop code outside the class from changing them.
 */
using System;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI.Touch
{
	public class TouchActionEventArgs : EventArgs
	{
		public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
		{
			Id = id;
			Type = type;
			Location = location;
			IsInContact = isInContact;
		}

		public long Id { private set; get; }

		public TouchActionType Type { private set; get; }

		public Point Location { private set; get; }

		public bool IsInContact { private set; get; }
	}
}
