using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
	/// <summary>
	/// Adds no members to Frame. The exact-type checks in CommonUtils treat it as a leaf, not as a
	/// Frame.
	/// </summary>
	public class DashedFrame : Frame
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="DashedFrame"/> class.
        /// </summary>
		public DashedFrame()
		{
		}
	}
}
