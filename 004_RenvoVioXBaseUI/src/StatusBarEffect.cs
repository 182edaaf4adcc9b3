/*
 * A routing effect that resolves to the platform effect registered under the given id, plus static
 * status-bar settings. The background color and the text effect type are static, so every instance
 * and page share the last values set. The text type starts as DEFAULT.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class StatusBarEffect : RoutingEffect
    {
		public StatusBarEffect() : base("RenvoVio.Challenge.MyStatusBarEffect")
        {
		}

		public enum StatusBarTextEffectType
		{
			DEFAULT = 0,
            REVERSE = 1
		}
        private static Color BackgroundColor;
		private static StatusBarTextEffectType _TextEffectType;

		public static void SetBackgroundColor(Xamarin.Forms.Color color)
		{
			BackgroundColor = color;
		}

		public static Xamarin.Forms.Color GetBackgroundColor()
		{
			return BackgroundColor;
		}

		public static void SetTextEffectType(StatusBarTextEffectType type)
		{
			_TextEffectType = type;
		}
		public static StatusBarTextEffectType GetTextEffectType()
		{
			return _TextEffectType;
		}
    }

}
