/*
 * Static front that forwards text-measuring calls to a platform ITextUtils registered through
 * Init. Calling either method before Init throws a NullReferenceException.
 */
namespace RenvoVio.X.Base.UI.Shared
{
    public static class TextUtils
    {
        static ITextUtils implementation;

        public static void Init(ITextUtils platformImplementation) =>
            implementation = platformImplementation;

        /// <summary>
        /// The defaults of 0 and null are passed through unchanged, so the platform implementation
        /// decides what a zero width, a zero size or no font name means.
        /// </summary>
        public static double GetTextSize(string text, double maxWidth = 0, double fontSize = 0, string fontName = null) =>
             implementation.GetTextSize(text, maxWidth, fontSize, fontName);

		public static double GetTextSizeHeight(string text, double dWidth = 0, double fontSize = 0, string fontName = null) =>
			 implementation.GetTextSizeHeight(text, dWidth, fontSize, fontName);
    }

    public interface ITextUtils
    {
        double GetTextSize(string text, double maxWidth, double fontSize, string fontName);
		double GetTextSizeHeight(string text, double dWidth, double fontSize, string fontName);
    }
}
