// Stand-in for the modal navigation of the Forms Android platform: the page a fragment shows is the
// root; PushModalAsync/PopModalAsync stack pages over it, and the page on top gets Appearing while
// the fragment is resumed. PushAsync without a NavigationPage is refused as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessAndroid
{
    sealed class HeadlessNavigation : INavigation
    {
        static readonly ConditionalWeakTable<Page, HeadlessNavigation> roots = new ConditionalWeakTable<Page, HeadlessNavigation>();

        readonly Page root;
        readonly List<Page> modals = new List<Page>();

        HeadlessNavigation(Page root)
        {
            this.root = root;
        }

        /// <summary>Whether the fragment that shows the root is resumed.</summary>
        public bool Shown { get; private set; }

        public static HeadlessNavigation Attach(Page root)
        {
            var navigation = roots.GetValue(root, r => new HeadlessNavigation(r));
            navigation.Connect(root);
            return navigation;
        }

        public static HeadlessNavigation Of(Page root) => roots.TryGetValue(root, out var navigation) ? navigation : null;

        // the page's Navigation (a NavigationProxy, possibly NavigationPage's own) ends in this one
        void Connect(Page page)
        {
            Enable(page);
            if (!(page.Navigation is NavigationProxy proxy))
                return;
            while (proxy.Inner is NavigationProxy inner)
                proxy = inner;
            if (proxy.Inner == null || proxy.Inner is HeadlessNavigation)
                proxy.Inner = this;
        }

        static readonly ConditionalWeakTable<Element, object> enabled = new ConditionalWeakTable<Element, object>();

        /// <summary>What a renderer does for each element it shows: the element and all it holds
        /// (also later) get the platform, so that they measure and a page's alerts are shown; a web view loads its Source.</summary>
        internal static void Enable(Element root)
        {
            if (enabled.TryGetValue(root, out _))
                return;
            enabled.Add(root, null);
            root.Platform = HeadlessPlatform.Instance;
            root.DescendantAdded += (sender, e) => EnableTree(e.Element);
            EnableTree(root);
        }

        internal static void EnableTree(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
                visual.EffectControlProvider = new EffectControlProvider(visual);
                if (visual is WebView web)
                    HeadlessWebView.Attach(web);
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                EnableTree(child);
        }

        /// <summary>Gives the element's platform effects their native container and control (a
        /// TextView for text elements) when Forms attaches them.</summary>
        sealed class EffectControlProvider : IEffectControlProvider
        {
            readonly VisualElement element;

            public EffectControlProvider(VisualElement element)
            {
                this.element = element;
            }

            public void RegisterEffect(Effect effect)
            {
                if (!(effect is PlatformEffect<global::Android.Views.ViewGroup, global::Android.Views.View> platformEffect))
                    return;
                var context = global::Android.App.Application.Context;
                var container = new global::Android.Views.ViewGroup(context);
                platformEffect.SetContainer(container);
                platformEffect.SetControl(element is Label || element is Button ? new global::Android.Widget.TextView(context)
                    : element is InputView || element is SearchBar ? new Xamarin.Forms.Platform.Android.FormsEditText(context)
                    : (global::Android.Views.View)container);
            }
        }

        sealed class HeadlessPlatform : IPlatform
        {
            public static readonly HeadlessPlatform Instance = new HeadlessPlatform();

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                Device.PlatformServices.GetNativeSize(view, widthConstraint, heightConstraint);
        }

        /// <summary>The page on top: the last modal, else the root.</summary>
        public Page Top => modals.Count > 0 ? modals[modals.Count - 1] : root;

        public static void ShowRoot(Page root, bool shown)
        {
            var navigation = Attach(root);
            if (navigation.Shown == shown)
                return;
            navigation.Shown = shown;
            if (shown)
                Appear(navigation.Top);
            else
                Disappear(navigation.Top);
        }

        static void Appear(Page page)
        {
            try
            {
                var size = Device.Info.ScaledScreenSize;
                page.Layout(new Rectangle(0, 0, size.Width, size.Height));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[screen] layout of " + page.GetType().Name + " failed: " + e.Message);
            }
            ((IPageController)page).SendAppearing();
        }

        static void Disappear(Page page) => ((IPageController)page).SendDisappearing();

        public IReadOnlyList<Page> ModalStack => modals.ToArray();

        public IReadOnlyList<Page> NavigationStack => new[] { root };

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        /// <summary>
        /// The animated flag is ignored. When the root is shown, the covered page's Disappearing
        /// and the new page's Appearing are sent at once, before the task completes. The Forms
        /// Android platform animates the modal in when animated is true.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated)
        {
            var covered = Top;
            modals.Add(page);
            Connect(page);
            if (Shown)
            {
                Disappear(covered);
                Appear(page);
            }
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        /// <summary>
        /// Ignores animated, as PushModalAsync does.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated)
        {
            if (modals.Count == 0)
                return Task.FromResult<Page>(null);
            var page = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            if (Shown)
            {
                Disappear(page);
                Appear(Top);
            }
            return Task.FromResult(page);
        }

        static InvalidOperationException NotSupported(string what) =>
            new InvalidOperationException(what + " is not supported globally on Android, please use a NavigationPage.");

        public Task PushAsync(Page page) => throw NotSupported("PushAsync");

        public Task PushAsync(Page page, bool animated) => throw NotSupported("PushAsync");

        public Task<Page> PopAsync() => throw NotSupported("PopAsync");

        public Task<Page> PopAsync(bool animated) => throw NotSupported("PopAsync");

        public Task PopToRootAsync() => throw NotSupported("PopToRootAsync");

        public Task PopToRootAsync(bool animated) => throw NotSupported("PopToRootAsync");

        public void InsertPageBefore(Page page, Page before) => throw NotSupported("InsertPageBefore");

        public void RemovePage(Page page) => throw NotSupported("RemovePage");
    }
}
