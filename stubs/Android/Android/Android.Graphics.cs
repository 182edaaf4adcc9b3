// Stand-in for Android.Graphics, Android.Graphics.Drawables and Android.Text of Mono.Android: Color,
// Paint/TextPaint (text measured with SkiaSharp), Rect, PorterDuff, Bitmap/BitmapFactory (decoded,
// scaled and encoded with SkiaSharp), Drawable.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color White => new Color(255, 255, 255, 255);

        public static Color Transparent => new Color(0, 0, 0, 0);

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public override string ToString() => "#" + ((uint)ToArgb()).ToString("X8");
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 0x1,
        UnderlineText = 0x8,
        StrikeThruText = 0x10,
    }

    public class Paint : Java.Lang.Object
    {
        static SKTypeface typeface;

        /// <summary>Text size in pixels.</summary>
        public float TextSize { get; set; } = 12;

        public PaintFlags Flags { get; set; }

        internal static SKTypeface Typeface
        {
            get
            {
                if (typeface != null)
                    return typeface;
                // the bundled Skia has no font manager: take a font file of this machine if there is one
                foreach (var dir in new[] { "/usr/share/fonts", "/usr/local/share/fonts" })
                    if (Directory.Exists(dir))
                        foreach (var file in Directory.EnumerateFiles(dir, "*.ttf", SearchOption.AllDirectories))
                            if ((typeface = SKTypeface.FromFile(file)) != null)
                                return typeface;
                return typeface = SKTypeface.Default;
            }
        }

        internal SKPaint ToSkia() => new SKPaint { TextSize = TextSize, Typeface = Typeface };

        /// <summary>Width of the text in pixels (an average glyph width where no font is at hand).</summary>
        internal float MeasureText(string text)
        {
            using var paint = ToSkia();
            float width = paint.MeasureText(text ?? "");
            return width > 0 || string.IsNullOrEmpty(text) ? width : text.Length * TextSize * 0.55f;
        }

        internal float LineHeight
        {
            get
            {
                using var paint = ToSkia();
                return paint.FontSpacing > 0 ? paint.FontSpacing : TextSize * 1.17f;
            }
        }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            var part = text.Substring(start, end - start);
            using var paint = ToSkia();
            var skBounds = new SKRect();
            paint.MeasureText(part, ref skBounds);
            // When Skia measures nothing, the bounds are guessed from the text size: top at -0.75
            // of it, bottom at 0.2 of it, and width from MeasureText, so size 40 gives Top -30 and
            // Bottom 8.
            if (skBounds.Width <= 0 && part.Length > 0)
                skBounds = new SKRect(0, -TextSize * 0.75f, MeasureText(part), TextSize * 0.2f);
            bounds.Left = (int)Math.Floor(skBounds.Left);
            bounds.Top = (int)Math.Floor(skBounds.Top);
            bounds.Right = (int)Math.Ceiling(skBounds.Right);
            bounds.Bottom = (int)Math.Ceiling(skBounds.Bottom);
        }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            readonly string name;

            Mode(string name)
            {
                this.name = name;
            }

            public static Mode SrcAtop { get; } = new Mode("SRC_ATOP");

            public override string ToString() => name;
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap Skia;

        internal Bitmap(SKBitmap skia)
        {
            Skia = skia;
        }

        public int Width => Skia.Width;

        public int Height => Skia.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.Skia.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None));

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using var image = SKImage.FromBitmap(Skia);
            using var data = image.Encode(format.Skia, quality);
            if (data == null)
                return false;
            data.SaveTo(stream);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Skia.Dispose();
            base.Dispose(disposing);
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat Skia;

            CompressFormat(SKEncodedImageFormat skia)
            {
                Skia = skia;
            }

            public static CompressFormat Png { get; } = new CompressFormat(SKEncodedImageFormat.Png);

            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        static Bitmap Wrap(SKBitmap skia) => skia == null ? null : new Bitmap(skia);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Wrap(SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length)));

        public static Bitmap DecodeStream(Stream stream) => Wrap(SKBitmap.Decode(stream));
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Color? ColorFilter { get; private set; }

        public PorterDuff.Mode ColorFilterMode { get; private set; }

        /// <summary>
        /// This only records the colour and mode; nothing draws here, so unlike Android the filter
        /// changes no pixels and matters only where code reads it back.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = color;
            ColorFilterMode = mode;
        }
    }

    /// <summary>A plain colour fill (what SetBackgroundColor gives a view).</summary>
    internal sealed class SolidDrawable : Drawable
    {
        public SolidDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}

namespace Android.Text
{
    public class TextPaint : Graphics.Paint
    {
    }
}
