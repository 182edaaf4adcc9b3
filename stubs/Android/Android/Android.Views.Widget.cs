// Stand-in for Android.Views and Android.Widget of Mono.Android: View (layout box, background,
// measure), ViewGroup, Window (flags and status bar of the activity), the flag enums, TextView
// (text measured with the Paint stand-in) and EditText.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 0x1,
        HideNavigation = 0x2,
        Fullscreen = 0x4,
        LightStatusBar = 0x2000,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x4000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public int Width => Right - Left;
        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public Drawable Background { get; private set; }

        public Content.Res.ColorStateList BackgroundTintList { get; set; }

        public void Layout(int l, int t, int r, int b)
        {
            Left = l; Top = t; Right = r; Bottom = b;
        }

        public void SetBackgroundColor(Color color) => Background = new SolidDrawable(color);

        public void SetBackground(Drawable background) => Background = background;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// For every mode the size is taken straight from the spec, so an Unspecified spec gives 0.
        /// Android's default onMeasure uses the view's suggested minimum size for Unspecified.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public class MeasureSpec : Java.Lang.Object
        {
            const int ModeMask = unchecked((int)0xC0000000);

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Android.App.Activity activity)
        {
            DecorView = new ViewGroup(activity);
        }

        public View DecorView { get; }

        public WindowManagerFlags Flags { get; private set; }

        public Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        readonly global::Android.Text.TextPaint paint = new global::Android.Text.TextPaint();
        string text = "";
        int width = -1;
        int lines = -1;

        public TextView(Context context) : base(context)
        {
            TextSize = 14;
        }

        public global::Android.Text.TextPaint Paint => paint;

        /// <summary>In scaled pixels (sp); the paint gets pixels.</summary>
        public float TextSize
        {
            // The getter converts back to sp here. In Mono.Android the TextSize getter returns the
            // size in pixels, while only the setter takes sp.
            get => paint.TextSize / global::Android.Content.Res.Resources.System.DisplayMetrics.ScaledDensity;
            set => paint.TextSize = value * global::Android.Content.Res.Resources.System.DisplayMetrics.ScaledDensity;
        }

        public PaintFlags PaintFlags
        {
            get => paint.Flags;
            set => paint.Flags = value;
        }

        public string Text => text;

        public bool SingleLine { get; private set; }

        public void SetText(string value, BufferType type) => text = value ?? "";

        public void SetWidth(int pixels) => width = pixels;

        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;

        public void SetLines(int count) => lines = count;

        /// <summary>Wraps the text at word boundaries within the width (SetWidth, else an exact or
        /// at-most spec) and measures lines x line height.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int available = width >= 0 ? width
                : MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? int.MaxValue : MeasureSpec.GetSize(widthMeasureSpec);
            int count = 0;
            float widest = 0;
            foreach (var paragraph in text.Split('\n'))
            {
                float line = 0;
                count++;
                foreach (var word in paragraph.Split(' '))
                {
                    float w = paint.MeasureText(line == 0 ? word : " " + word);
                    if (line > 0 && line + w > available && !SingleLine)
                    {
                        count++;
                        line = paint.MeasureText(word);
                    }
                    else
                        line += w;
                    widest = Math.Max(widest, line);
                }
            }
            if (SingleLine)
                count = 1;
            if (lines > 0)
                count = lines;
            // A width from SetWidth wins even over an Exactly spec, and the height spec is never
            // read. Android's TextView takes the spec size whenever the mode is Exactly, for width
            // and height alike.
            int measuredWidth = width >= 0 ? width : (int)Math.Ceiling(Math.Min(widest, available));
            SetMeasuredDimension(measuredWidth, (int)Math.Ceiling(count * paint.LineHeight));
        }

        public sealed class BufferType : Java.Lang.Object
        {
            BufferType()
            {
            }

            public static BufferType Normal { get; } = new BufferType();

            public static BufferType Spannable { get; } = new BufferType();

            public static BufferType Editable { get; } = new BufferType();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}
