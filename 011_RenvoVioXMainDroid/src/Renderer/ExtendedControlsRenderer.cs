/*
 * Android renderers for three Forms controls. The first is a label with a fixed line count; the
 * second is a view cell that swaps its background while selected. The third covers entries, whose
 * cursor and underline are colored to match the text. Each renderer lets the base Forms renderer
 * build the native view first and then adjusts it. The Entry renderer is exported for the Entry
 * type itself, so it replaces the default renderer for every entry in the app.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RenvoVio.X.Base.UI;
using AndroidBackgroundClasses = Android.Graphics.Drawables.Drawable;
using SliderColor = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(MultiLineLabel), typeof(RenvoVio.X.Main.Droid.Renderer.ExtendedMultiLineLabelRenderer))]
[assembly: ExportRenderer(typeof(ExtendedViewCell), typeof(RenvoVio.X.Main.Droid.Renderer.ExtendedViewCellRenderer))]
[assembly: ExportRenderer(typeof(Entry), typeof(RenvoVio.X.Main.Droid.Renderer.ExtendedEntryRenderer))]

namespace RenvoVio.X.Main.Droid.Renderer
{
    public class ExtendedMultiLineLabelRenderer : LabelRenderer
    {
        public ExtendedMultiLineLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            MultiLineLabel label = (MultiLineLabel)Element;
            if (label != null)
            {
                // A Lines value of -1 leaves the base renderer's line settings alone. Any other
                // value, for example 3, turns off single-line mode and fixes the view at three
                // lines.
                if (label.Lines != -1)
                {
                    Control.SetSingleLine(false);
                    Control.SetLines(label.Lines);
                }
            }
        }
    }

    public class ExtendedViewCellRenderer : ViewCellRenderer
    {
        /// <summary>
        /// These fields describe the native view most recently returned by GetCellCore, so they
        /// follow whichever cell this renderer instance produced last.
        /// </summary>
        Android.Views.View _cellCore;
        Android.Graphics.Drawables.Drawable _unselectedBackground;
        bool _selected;

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // The background is captured before any selection color is applied, so it can be
            // restored on deselection. The selection flag restarts at false for each view
            // produced.
            _cellCore = base.GetCellCore(item, convertView, parent, context);
            _selected = false;
            _unselectedBackground = _cellCore.Background;

            ExtendedViewCell extendedViewCell = (ExtendedViewCell)item;

            return _cellCore;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);

            if(e.PropertyName == "IsSelected")
            {
                // The flag flips on every IsSelected notification instead of reading the cell's
                // value. The first change paints SelectedBackgroundColor, the next restores the
                // saved background, and so on.
                _selected = !_selected;

                if(_selected)
                {
                    var view = sender as ExtendedViewCell;
                    _cellCore.SetBackgroundColor(view.SelectedBackgroundColor.ToAndroid());
                }
                else
                {
                    _cellCore.SetBackground(_unselectedBackground);
                }
            }
        }
    }

    public class ExtendedEntryRenderer : EntryRenderer
    {
        public ExtendedEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // The Android EntryRenderer only sets the cursor color through the cursorDrawable
            // for Android below SDK 23, so the cursor color disappears in Android API 23 and above.
            // This fix issue https://bugzilla.xamarin.com/show_bug.cgi?id=47273

            if (Control != null)
            {
                try
                {
                    // Get the id of the field in the native object that we want to grab access to.
                    var editTextClass = Android.Runtime.JNIEnv.FindClass(typeof(Android.Widget.TextView));
                    // "I" is the JNI type signature for an int field.
                    var cursorDrawableResFieldId = Android.Runtime.JNIEnv.GetFieldID(editTextClass, "mCursorDrawableRes", "I");

                    // Qualify that we're passing 0 just to set the internal cursorDrawableRes field to its default value.
                    Android.Runtime.JNIEnv.SetField(Control.Handle, cursorDrawableResFieldId, 0);
                }
                catch (Java.Lang.Throwable)
                {
                    // The field is not reachable on this Android version; keep the default cursor.
                }

                if (e.NewElement != null)
                {
                    var entry = e.NewElement;

                    // From Lollipop on, a tint list colors the background underline with the text
                    // color. Older versions apply a SrcAtop color filter to the background
                    // drawable, which recolors its visible pixels and keeps their shape.
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                    {
                        Control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(entry.TextColor.ToAndroid());
                    }
                    else
                    {
                        Control.Background.SetColorFilter(entry.TextColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                    }
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Repeats the same tinting whenever TextColor changes, so the underline keeps matching
            // the text after creation.
            if (e.PropertyName == "TextColor")
            {
                var entry = (Entry)sender;

                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    Control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(entry.TextColor.ToAndroid());
                }
                else
                {
                    Control.Background.SetColorFilter(entry.TextColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                }
            }
        }
    }
}
