// Stand-in for Xamarin.Forms.Platform.Android (the Forms Android platform, XF 4.x support-library
// shape): ExportRenderer, Platform.CreateRendererWithContext (wraps a Forms element in a native view
// that the host shows), the renderer and effect base classes with the overrides 011 uses,
// ToAndroid(), and CreateSupportFragment, whose fragment shows its page on the headless screen.
using System;
using System.ComponentModel;
using HeadlessAndroid;
using AContext = global::Android.Content.Context;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;
using AColor = global::Android.Graphics.Color;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        AView View { get; }

        VisualElementTracker Tracker { get; }

        void SetElement(VisualElement element);
    }

    public class Platform
    {
        /// <summary>A native view for the element; the host puts it on its own screen, where the
        /// headless screen shows the element (Screen.HostView).</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, AContext context)
        {
            HeadlessNavigation.Enable(element);
            // Every element gets the plain DefaultRenderer here, with no lookup of renderers
            // exported for its type. The Forms platform asks the registrar for the renderer of the
            // element's type first, and falls back to a default one only when none is registered.
            var renderer = new DefaultRenderer(context);
            renderer.SetElement(element);
            Screen.SetHostView(element);
            return renderer;
        }

        sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
        {
            public DefaultRenderer(AContext context) : base(context)
            {
            }
        }
    }

    /// <summary>Keeps the native view's box at the element's bounds (in pixels).</summary>
    public class VisualElementTracker
    {
        readonly IVisualElementRenderer renderer;

        public VisualElementTracker(IVisualElementRenderer renderer)
        {
            this.renderer = renderer;
        }

        public void UpdateLayout()
        {
            var element = renderer.Element;
            if (element == null)
                return;
            var bounds = element.Bounds;
            double d = HeadlessDeviceInfo.Density;
            renderer.View.Layout((int)(bounds.X * d), (int)(bounds.Y * d), (int)((bounds.X + bounds.Width) * d), (int)((bounds.Y + bounds.Height) * d));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        VisualElementTracker tracker;

        protected VisualElementRenderer(AContext context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public VisualElementTracker Tracker => tracker ??= new VisualElementTracker(this);

        public void SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(AContext context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => null;

        protected void SetNativeControl(TNativeView control) => Control = control;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            // The native control is made automatically once an element arrives. In Forms each
            // renderer calls CreateNativeControl and SetNativeControl itself. There,
            // SetNativeControl also adds the control as the renderer's child view, which this stub
            // does not.
            if (Control == null && e.NewElement != null)
                SetNativeControl(CreateNativeControl());
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(AContext context) : base(context)
        {
        }

        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.SetText(e.NewElement.Text, global::Android.Widget.TextView.BufferType.Normal);
                Control.TextSize = (float)e.NewElement.FontSize;
            }
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(AContext context) : base(context)
        {
        }
    }

    public abstract class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl> where TControl : global::Android.Views.View
    {
        protected EntryRendererBase(AContext context) : base(context)
        {
        }
    }

    public class EntryRenderer : EntryRendererBase<FormsEditText>
    {
        public EntryRenderer(AContext context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.SetText(e.NewElement.Text, global::Android.Widget.TextView.BufferType.Editable);
        }
    }

    public class CellRenderer
    {
        /// <summary>The native row view of a cell; later cell property changes reach OnCellPropertyChanged.</summary>
        public AView GetCell(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            var view = GetCellCore(item, convertView, parent, context);
            item.PropertyChanged += OnCellPropertyChanged;
            return view;
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context) =>
            convertView ?? new AViewGroup(context);

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => self.IsDefault
            ? new AColor(0, 0, 0, 255)
            : new AColor((int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B), (int)(255 * self.A));
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }

    public static class PageExtensions
    {
        /// <summary>A fragment that shows the page on the headless screen while it is resumed
        /// (the page gets Appearing) and sends Disappearing when it pauses.</summary>
        public static global::Android.Support.V4.App.Fragment CreateSupportFragment(this ContentPage view, AContext context) => new PageFragment(view);
    }

    sealed class PageFragment : global::Android.Support.V4.App.Fragment
    {
        public PageFragment(Page page)
        {
            Page = page;
            HeadlessNavigation.Attach(page);
        }

        public Page Page { get; }

        internal override void OnFragmentResumed() => HeadlessNavigation.ShowRoot(Page, true);

        internal override void OnFragmentPaused() => HeadlessNavigation.ShowRoot(Page, false);
    }
}
