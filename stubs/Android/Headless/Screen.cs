// Stand-in for the phone's display and touch input: what the top activity's fragment (or, with no
// activity of the module open, the Forms view the host embeds) shows, as a text dump of the Forms
// element tree, plus the open dialogs (AlertDialog, DisplayAlert, DisplayActionSheet); and input:
// tap a named element or a text, type into an entry, pick in a picker's wheel, the back key, choose a dialog button.
// Every member runs on the UI thread and may be called from any thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AlertDialog = Android.App.AlertDialog;

namespace HeadlessAndroid
{
    public static class Screen
    {
        sealed class ShownDialog
        {
            public string Title, Message;
            public bool Cancelable = true;
            public Action Cancel;
            public object Source;
            public readonly List<(string Text, Action Choose)> Buttons = new List<(string, Action)>();

            public override string ToString()
            {
                var text = new StringBuilder("dialog");
                if (Title != null) text.Append(' ').Append(Quote(Title));
                if (Message != null) text.Append(' ').Append(Quote(Message));
                foreach (var button in Buttons)
                    text.Append(" [").Append(button.Text).Append(']');
                return text.ToString();
            }
        }

        static readonly List<ShownDialog> dialogs = new List<ShownDialog>();
        static readonly ConditionalWeakTable<View, Tuple<ItemsView, object>> itemViews = new ConditionalWeakTable<View, Tuple<ItemsView, object>>();
        static readonly ConditionalWeakTable<ItemsView, Dictionary<(int, object), View>> itemCaches = new ConditionalWeakTable<ItemsView, Dictionary<(int, object), View>>();
        static readonly object subscriber = new object();
        static VisualElement hostView;

        /// <summary>Raised with the one-line text of each dialog that opens.</summary>
        public static event Action<string> DialogShown;

        internal static void Attach()
        {
            UiThread.UnhandledException += AndroidEnvironment.RaiseUnhandled;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
            {
                var dialog = new ShownDialog { Title = args.Title, Message = args.Message, Cancel = () => args.SetResult(false) };
                if (args.Accept != null)
                    dialog.Buttons.Add((args.Accept, () => args.SetResult(true)));
                if (args.Cancel != null)
                    dialog.Buttons.Add((args.Cancel, () => args.SetResult(false)));
                Show(dialog);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                var dialog = new ShownDialog { Title = args.Title, Cancel = () => args.SetResult(args.Cancel) };
                if (args.Destruction != null)
                    dialog.Buttons.Add((args.Destruction, () => args.SetResult(args.Destruction)));
                foreach (var button in args.Buttons ?? Enumerable.Empty<string>())
                    dialog.Buttons.Add((button, () => args.SetResult(button)));
                if (args.Cancel != null)
                    dialog.Buttons.Add((args.Cancel, () => args.SetResult(args.Cancel)));
                Show(dialog);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) =>
            {
                var dialog = new ShownDialog { Title = args.Title, Message = args.Message, Cancel = () => args.SetResult(null) };
                // The accept button answers with the initial value, or an empty string, because
                // nothing can be typed into this prompt; the Android prompt instead returns
                // whatever its entry holds when accept is pressed.
                dialog.Buttons.Add((args.Accept, () => args.SetResult(args.InitialValue ?? "")));
                dialog.Buttons.Add((args.Cancel, () => args.SetResult(null)));
                Show(dialog);
            });
        }

        static void Show(ShownDialog dialog)
        {
            lock (dialogs) dialogs.Add(dialog);
            DialogShown?.Invoke(dialog.ToString());
        }

        internal static void ShowDialog(Android.App.Dialog dialog)
        {
            var shown = new ShownDialog { Source = dialog };
            if (dialog is AlertDialog alert)
            {
                shown.Title = alert.Title;
                shown.Message = alert.Message;
                shown.Cancelable = alert.Cancelable;
                foreach (var (text, which, handler) in alert.Buttons)
                    shown.Buttons.Add((text, () => handler?.Invoke(alert, new Android.Content.DialogClickEventArgs(which))));
            }
            Show(shown);
        }

        internal static void RemoveDialog(Android.App.Dialog dialog)
        {
            lock (dialogs) dialogs.RemoveAll(d => d.Source == dialog);
        }

        internal static void SetHostView(VisualElement element) => hostView = element;

        /// <summary>The Forms view the host embeds (from Platform.CreateRendererWithContext).</summary>
        public static VisualElement HostView => hostView;

        /// <summary>The page on top of the top activity's fragment, or null when the host's screen shows.</summary>
        public static Page CurrentPage => UiThread.Run(() => Displayed(TopPage()));

        /// <summary>The open dialogs, oldest first, one line each.</summary>
        public static IReadOnlyList<string> Dialogs { get { lock (dialogs) return dialogs.Select(d => d.ToString()).ToArray(); } }

        static Page TopPage()
        {
            var activity = Host.TopActivity;
            if (activity is Android.Support.V4.App.FragmentActivity fragmentActivity)
                foreach (var fragment in fragmentActivity.SupportFragmentManager.Shown)
                    if (fragment is Xamarin.Forms.Platform.Android.PageFragment page)
                        return HeadlessNavigation.Attach(page.Page).Top;
            return null;
        }

        // the page the user sees inside navigation, tabbed and flyout pages
        static Page Displayed(Page page)
        {
            while (true)
            {
                switch (page)
                {
                    case NavigationPage navigation when navigation.CurrentPage != null: page = navigation.CurrentPage; continue;
                    case TabbedPage tabbed when tabbed.CurrentPage != null: page = tabbed.CurrentPage; continue;
                    case CarouselPage carousel when carousel.CurrentPage != null: page = carousel.CurrentPage; continue;
                    case FlyoutPage flyout: page = flyout.IsPresented ? flyout.Flyout : flyout.Detail; continue;
                    default: return page;
                }
            }
        }

        static Element Root(out string header)
        {
            var activity = Host.TopActivity;
            var page = Displayed(TopPage());
            if (activity == null)
            {
                header = "screen: host" + (hostView != null ? " showing " + hostView.GetType().Name : "");
                return hostView;
            }
            header = "screen: " + activity.GetType().Name;
            if (page != null)
            {
                var navigation = page.Navigation.ModalStack;
                header += " > " + page.GetType().Name + (navigation.Count > 0 ? " (modal " + navigation.Count + ")" : "");
            }
            return page;
        }

        /// <summary>The screen as text: a header line, the element tree (two spaces a level), then the open dialogs.</summary>
        public static string Dump() => UiThread.Run(() =>
        {
            var root = Root(out var header);
            var text = new StringBuilder(header).Append('\n');
            if (root != null)
            {
                var names = Names(root);
                Walk(root, 0, (element, depth, hidden) =>
                {
                    text.Append(' ', depth * 2).Append(Describe(element, names, hidden)).Append('\n');
                    return !hidden;
                });
            }
            lock (dialogs)
                foreach (var dialog in dialogs)
                    text.Append(dialog).Append('\n');
            return text.ToString();
        });

        /// <summary>Taps the index-th visible element whose x:Name is the target, else whose text is
        /// the target, else whose type is named so, else whose text contains it: the nearest of it and its ancestors that takes a
        /// tap gets it (button, tap gesture, list row or item, switch, check box). Returns what was tapped.</summary>
        public static string Tap(string target, int index = 0)
        {
            var result = UiThread.Run(() =>
            {
                RefuseUnderDialog();
                var element = Find(target, index, e => true);
                for (Element current = element; current != null; current = current.Parent)
                {
                    if (current is VisualElement visual && !visual.IsEnabled)
                        throw new InvalidOperationException(Name(current) + " is disabled");
                    var done = TapOne(current, target);
                    if (done != null)
                        return done;
                }
                throw new InvalidOperationException("nothing takes a tap at " + Quote(target));
            });
            UiThread.WaitIdle(5000);
            return result;
        }

        static string TapOne(Element element, string target)
        {
            switch (element)
            {
                case Button button:
                    // Only Clicked is raised here; a real touch on an Android button also raises
                    // Pressed and then Released around the click, so handlers of those two events
                    // never run under Tap.
                    button.SendClicked();
                    return "clicked " + Name(button);
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    return "clicked " + Name(imageButton);
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return "toggled " + Name(toggle);
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return "checked " + Name(check);
                case RadioButton radio:
                    radio.IsChecked = true;
                    return "checked " + Name(radio);
                case Cell cell when cell.Parent is ListView list:
                    var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    if (!list.IsGroupingEnabled)
                        list.NotifyRowTapped(templated.IndexOf(cell), cell);
                    else
                        for (int g = 0; g < templated.Count; g++)
                        {
                            int i = templated.GetGroup(g).IndexOf(cell);
                            if (i >= 0)
                                list.NotifyRowTapped(g, i, cell);
                        }
                    return "tapped row of " + Name(list);
            }
            if (element is Label label && label.FormattedText != null)
                foreach (var span in label.FormattedText.Spans)
                    if (span.Text != null && span.Text.Contains(target) && span.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    {
                        foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                            tap.SendTapped(label);
                        return "tapped " + Quote(span.Text);
                    }
            if (element is View view)
            {
                var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps.Count > 0)
                {
                    foreach (var tap in taps)
                        tap.SendTapped(view);
                    return "tapped " + Name(view);
                }
                if (itemViews.TryGetValue(view, out var owner) && owner.Item1 is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    if (selectable.SelectionMode == SelectionMode.Single)
                        selectable.SelectedItem = owner.Item2;
                    else if (!selectable.SelectedItems.Remove(owner.Item2))
                        selectable.SelectedItems.Add(owner.Item2);
                    return "selected item of " + Name(selectable);
                }
            }
            return null;
        }

        /// <summary>Types the text into the entry, editor or search bar whose x:Name, placeholder or
        /// text is the target: focus, the new text, Completed (the keyboard's done key), unfocus.</summary>
        public static string Type(string target, string text)
        {
            var result = UiThread.Run(() =>
            {
                RefuseUnderDialog();
                var element = Find(target, 0, IsInput);
                if (element is VisualElement visual && !visual.IsEnabled)
                    throw new InvalidOperationException(Name(element) + " is disabled");
                var controller = (IElementController)element;
                controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                // The whole text is set in one step, so TextChanged fires once with the final
                // value; typing on a real keyboard changes the text a character at a time, with
                // one TextChanged per keystroke.
                StringProperty(element, "Text").SetValue(element, text);
                if (element is Entry entry)
                    entry.SendCompleted();
                else if (element is SearchBar search)
                    ((ISearchBarController)search).OnSearchButtonPressed();
                controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                return "typed into " + Name(element);
            });
            UiThread.WaitIdle(5000);
            return result;
        }

        /// <summary>Picks the value in the column-th (from 0) wheel (a Picker) of the picker whose x:Name,
        /// text or type is the target, as a user's swipe would: the wheel's SelectedIndex moves to it.</summary>
        public static string Pick(string target, int column, string value)
        {
            var result = UiThread.Run(() =>
            {
                RefuseUnderDialog();
                var element = Find(target, 0, e => true);
                var wheels = new List<Picker>();
                Walk(element, 0, (e, depth, hidden) =>
                {
                    if (!hidden && e is Picker wheel) wheels.Add(wheel);
                    return !hidden;
                });
                if (column < 0 || column >= wheels.Count)
                    throw new InvalidOperationException(Name(element) + " has " + wheels.Count + " wheel(s), no column " + column);
                var picker = wheels[column];
                if (!picker.IsEnabled)
                    throw new InvalidOperationException(Name(picker) + " is disabled");
                int index = picker.Items.IndexOf(value);
                if (index < 0)
                    throw new InvalidOperationException("column " + column + " of " + Name(element) + " has no " + Quote(value));
                picker.SelectedIndex = index;
                return "picked " + Quote(value) + " in column " + column + " of " + Name(element);
            });
            UiThread.WaitIdle(5000);
            return result;
        }

        /// <summary>The visible elements of the screen, depth first.</summary>
        public static IReadOnlyList<Element> Elements() => UiThread.Run(() =>
        {
            var elements = new List<Element>();
            var root = Root(out _);
            if (root != null)
                Walk(root, 0, (element, depth, hidden) =>
                {
                    if (!hidden) elements.Add(element);
                    return !hidden;
                });
            return (IReadOnlyList<Element>)elements;
        });

        static bool IsInput(Element element) => element is InputView || element is SearchBar
            || !(element is Label) && !(element is Button) && StringProperty(element, "Text")?.CanWrite == true;

        /// <summary>The back key: cancels the top dialog if it may be cancelled, else goes to the top
        /// activity's OnBackPressed; with no activity of the module open it reaches the host.</summary>
        public static string Back()
        {
            var result = UiThread.Run(() =>
            {
                ShownDialog dialog;
                lock (dialogs) dialog = dialogs.LastOrDefault();
                if (dialog != null)
                {
                    if (!dialog.Cancelable)
                        return "the dialog cannot be cancelled";
                    Close(dialog);
                    dialog.Cancel?.Invoke();
                    return "cancelled " + dialog;
                }
                var activity = Host.TopActivity;
                if (activity == null)
                    return "back reached the host";
                activity.OnBackPressed();
                return "back to " + activity.GetType().Name;
            });
            UiThread.WaitIdle(5000);
            return result;
        }

        /// <summary>Chooses a button (by its text, else by its 0-based index) of the top dialog.</summary>
        public static string Choose(string button)
        {
            var result = UiThread.Run(() =>
            {
                ShownDialog dialog;
                lock (dialogs) dialog = dialogs.LastOrDefault();
                if (dialog == null)
                    throw new InvalidOperationException("no dialog is open");
                int index = dialog.Buttons.FindIndex(b => b.Text == button);
                if (index < 0 && int.TryParse(button, out var n) && n >= 0 && n < dialog.Buttons.Count)
                    index = n;
                if (index < 0)
                    throw new InvalidOperationException("the dialog has no button " + Quote(button) + ": " + dialog);
                Close(dialog);
                dialog.Buttons[index].Choose();
                return "chose " + dialog.Buttons[index].Text;
            });
            UiThread.WaitIdle(5000);
            return result;
        }

        static void Close(ShownDialog dialog)
        {
            if (dialog.Source is Android.App.Dialog android)
                android.Dismiss();
            lock (dialogs) dialogs.Remove(dialog);
        }

        static void RefuseUnderDialog()
        {
            lock (dialogs)
                if (dialogs.Count > 0)
                    throw new InvalidOperationException("a dialog is open: " + dialogs[dialogs.Count - 1]);
        }

        static Element Find(string target, int index, Func<Element, bool> filter)
        {
            var root = Root(out _) ?? throw new InvalidOperationException("nothing of the module is on the screen");
            var names = Names(root);
            var byName = new List<Element>();
            var byText = new List<Element>();
            var containing = new List<Element>();
            var ofType = new List<Element>();
            Walk(root, 0, (element, depth, hidden) =>
            {
                if (hidden || !filter(element))
                    return !hidden;
                string text = TextOf(element);
                string placeholder = PlaceholderOf(element);
                if (NameOf(element, names) == target)
                    byName.Add(element);
                else if (text == target || placeholder == target)
                    byText.Add(element);
                else if (!string.IsNullOrEmpty(target) && (text?.Contains(target) == true || placeholder?.Contains(target) == true))
                    containing.Add(element);
                if (element.GetType().Name == target)
                    ofType.Add(element);
                return true;
            });
            // a type name (tap Button 2) counts before a text that only contains it ("NotiOnButton")
            var matches = byName.Count > 0 ? byName : byText.Count > 0 ? byText : ofType.Count > 0 ? ofType : containing;
            if (index >= matches.Count)
                throw new InvalidOperationException("no visible element " + Quote(target) + (index > 0 ? " #" + index : "") + " on the screen");
            return matches[index];
        }

        // depth first over what is on the screen; visit returns whether to go into the children
        static void Walk(Element element, int depth, Func<Element, int, bool, bool> visit)
        {
            if (element is VisualElement enabled ? !enabled.IsPlatformEnabled : element is Cell)
                HeadlessNavigation.EnableTree(element);
            bool hidden = element is VisualElement visual && !visual.IsVisible;
            if (!visit(element, depth, hidden))
                return;
            foreach (var child in Children(element))
                Walk(child, depth + 1, visit);
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ListView list:
                    var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    if (list.Header is Element header) yield return header;
                    if (!list.IsGroupingEnabled)
                        for (int i = 0; i < templated.Count; i++)
                            yield return templated[i];
                    else
                        for (int g = 0; g < templated.Count; g++)
                        {
                            var group = templated.GetGroup(g);
                            if (group.HeaderContent != null) yield return group.HeaderContent;
                            for (int i = 0; i < group.Count; i++)
                                yield return group[i];
                        }
                    if (list.Footer is Element footer) yield return footer;
                    yield break;
                case ItemsView items when items.ItemsSource != null && items.ItemTemplate != null:
                    foreach (var view in ItemViews(items))
                        yield return view;
                    yield break;
                case ViewCell cell:
                    if (cell.View != null) yield return cell.View;
                    yield break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (!(child is Span))
                    yield return child;
        }

        // CollectionView/CarouselView realize their items in the renderer: here, from the template,
        // one view per position and item, kept while the item stays at that position
        static IEnumerable<Element> ItemViews(ItemsView items)
        {
            // Every item in ItemsSource gets a view, not only those that would fit on the screen,
            // because there is no scrolling or recycling. A list of 500 items therefore yields 500
            // views, all of which Tap, Find and Dump can reach.
            var cache = itemCaches.GetOrCreateValue(items);
            var shown = new List<Element>();
            var keep = new HashSet<(int, object)>();
            int index = 0;
            foreach (var item in items.ItemsSource)
            {
                var key = (index++, item);
                keep.Add(key);
                if (!cache.TryGetValue(key, out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    view = template.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    items.AddLogicalChild(view);
                    cache[key] = view;
                    itemViews.Add(view, Tuple.Create(items, item));
                }
                shown.Add(view);
            }
            foreach (var stale in cache.Keys.Where(k => !keep.Contains(k)).ToList())
            {
                items.RemoveLogicalChild(cache[stale]);
                cache.Remove(stale);
            }
            return shown;
        }

        // x:Name: the element's StyleId, else the name of a field of its page/view class that holds it
        static Dictionary<Element, string> Names(Element root)
        {
            var names = new Dictionary<Element, string>();
            Walk(root, 0, (element, depth, hidden) =>
            {
                for (var type = element.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(element) is Element named && !names.ContainsKey(named))
                            names[named] = field.Name;
                return !hidden;
            });
            return names;
        }

        static string NameOf(Element element, Dictionary<Element, string> names) =>
            !string.IsNullOrEmpty(element.StyleId) ? element.StyleId : names.TryGetValue(element, out var name) ? name : null;

        static string Name(Element element) => element.GetType().Name + (string.IsNullOrEmpty(element.StyleId) ? "" : " #" + element.StyleId);

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                case TextCell cell:
                    return cell.Text;
                case Span _:
                    return null;
            }
            return StringProperty(element, "Text")?.GetValue(element) as string;
        }

        static string PlaceholderOf(Element element) => StringProperty(element, "Placeholder")?.GetValue(element) as string;

        // a string property of controls of any library (the most derived one where 'new' hides another)
        static PropertyInfo StringProperty(Element element, string name)
        {
            for (var type = element.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.PropertyType == typeof(string) && property.GetIndexParameters().Length == 0)
                    return property;
            }
            return null;
        }

        static string SourceOf(Element element)
        {
            var property = element.GetType().GetProperty("Source");
            if (property == null || element is ListView)
                return null;
            object source;
            try { source = property.GetValue(element); }
            catch { return null; }
            switch (source)
            {
                case null: return null;
                case FileImageSource file: return "file:" + file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case StreamImageSource _: return "stream";
                case FontImageSource font: return "font:" + font.Glyph;
                case UrlWebViewSource url: return url.Url;
                case HtmlWebViewSource _: return "html";
                default: return source.ToString();
            }
        }

        static string Describe(Element element, Dictionary<Element, string> names, bool hidden)
        {
            var text = new StringBuilder(element.GetType().Name);
            var name = NameOf(element, names);
            if (name != null) text.Append(" #").Append(name);
            var value = TextOf(element);
            if (value != null) text.Append(' ').Append(Quote(value));
            var placeholder = PlaceholderOf(element);
            if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(placeholder)) text.Append(" placeholder=").Append(Quote(placeholder));
            if (element is TextCell cell && cell.Detail != null) text.Append(" detail=").Append(Quote(cell.Detail));
            var source = SourceOf(element);
            if (source != null) text.Append(" source=").Append(source);
            switch (element)
            {
                case Switch toggle: text.Append(toggle.IsToggled ? " on" : " off"); break;
                case CheckBox check: text.Append(check.IsChecked ? " checked" : " unchecked"); break;
                case Picker picker when picker.SelectedIndex >= 0: text.Append(" selected=").Append(Quote(picker.Items.ElementAtOrDefault(picker.SelectedIndex) ?? picker.SelectedItem?.ToString())); break;
                case ListView list: text.Append(" items=").Append(((ITemplatedItemsView<Cell>)list).TemplatedItems.Count); break;
            }
            if (element is VisualElement visual && !visual.IsEnabled) text.Append(" (disabled)");
            if (hidden) text.Append(" (hidden)");
            return text.ToString();
        }

        static string Quote(string value) => "\"" + (value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";
    }
}
