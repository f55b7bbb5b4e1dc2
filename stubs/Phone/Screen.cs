// Stand-in for the phone's display and touch screen (the Android renderers of Xamarin.Forms): shows
// the visible page as text and finds what a user's tap or typing reaches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelriZa.Stubs.Phone
{
    /// <summary>One thing on the screen: what it shows, the words that find it, what a tap on it does.</summary>
    public class ScreenItem
    {
        public ScreenItem Parent;
        public object Target;
        public string Line;
        public int Depth;
        public bool Printed = true;
        public readonly List<string> Keys = new List<string>();
        public Action Tap;
        public bool Enabled = true;

        public IEnumerable<ScreenItem> SelfAndAncestors()
        {
            for (var item = this; item != null; item = item.Parent)
                yield return item;
        }
    }

    /// <summary>Walks the visible page (or popup) and lists its items in reading order.</summary>
    public class Screen
    {
        // Views the phone made from item templates, kept while their item stays.
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews =
            new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        readonly Dictionary<Element, string> names = new Dictionary<Element, string>();
        readonly List<ScreenItem> items = new List<ScreenItem>();

        public IReadOnlyList<ScreenItem> Items => items;

        public Screen(Page page)
        {
            AddPage(page, null, 0);
        }

        public string Render()
        {
            var text = new StringBuilder();
            foreach (var item in items.Where(i => i.Printed && !string.IsNullOrWhiteSpace(i.Line)))
            {
                var tappable = TapTarget(item) != null;
                text.Append(new string(' ', 2 * item.Depth)).Append(tappable ? "> " : "").AppendLine(item.Line);
            }
            return text.ToString();
        }

        /// <summary>Items whose words are the given text, then those whose words contain it.</summary>
        public IEnumerable<ScreenItem> Find(string text)
        {
            text = text.Trim();
            // What the page shows goes before a tab of the same name ("<name> tab" reaches the tab).
            var exact = items.Where(i => i.Keys.Any(k => string.Equals(k, text, StringComparison.OrdinalIgnoreCase))).OrderBy(i => !i.Printed);
            var partly = items.Where(i => i.Keys.Any(k => k.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
            return exact.Concat(partly).Distinct().ToList();
        }

        public IEnumerable<ScreenItem> Below(ScreenItem parent) =>
            items.Where(i => i != parent && i.SelfAndAncestors().Contains(parent));

        /// <summary>
        /// What a finger on the item touches: a view laid over it in the same grid cell (the topmost
        /// over the outermost of its containers), else the innermost of it and its containers that takes taps.
        /// </summary>
        public ScreenItem TapTarget(ScreenItem found)
        {
            if (found.Target is InputView && found.Tap == null)
                return null; // an entry takes the touch itself (for the keyboard)
            var chain = found.SelfAndAncestors().ToList();
            for (var i = chain.Count - 1; i >= 0; i--)
            {
                var cover = Cover(chain[i], chain.Take(i).ToList());
                if (cover != null)
                    return cover;
            }
            return chain.FirstOrDefault(c => c.Tap != null);
        }

        ScreenItem Cover(ScreenItem item, IList<ScreenItem> below)
        {
            if (!(item.Target is View view) || !(view.Parent is Grid grid))
                return null;
            bool Overlaps(int a, int aSpan, int b, int bSpan) => a < b + bSpan && b < a + aSpan;
            // Views kept to other sides of one cell don't lie over each other, nor one kept to an edge over one filling the cell,
            // but for what comes first in that one under one kept to the start edge (its content starts there).
            bool Apart(LayoutAlignment over, LayoutAlignment under, bool vertical) => over != LayoutAlignment.Fill && under != LayoutAlignment.Fill && over != under
                || (over == LayoutAlignment.Start && !First(item, below, vertical) || over == LayoutAlignment.End) && under == LayoutAlignment.Fill;
            return grid.Children.SkipWhile(k => k != view).Skip(1)
                .Where(k => k.IsVisible && !k.InputTransparent && !Apart(k.HorizontalOptions.Alignment, view.HorizontalOptions.Alignment, false)
                    && !Apart(k.VerticalOptions.Alignment, view.VerticalOptions.Alignment, true)
                    && Overlaps(Grid.GetRow(k), Grid.GetRowSpan(k), Grid.GetRow(view), Grid.GetRowSpan(view))
                    && Overlaps(Grid.GetColumn(k), Grid.GetColumnSpan(k), Grid.GetColumn(view), Grid.GetColumnSpan(view)))
                .Select(k => items.FirstOrDefault(i => i.Target == k && i.Tap != null))
                .LastOrDefault(i => i != null);
        }

        /// <summary>Whether what was touched (below the view) comes first in it on one axis at each level: a stack's first child, a grid's first row or column.</summary>
        static bool First(ScreenItem view, IList<ScreenItem> below, bool vertical) =>
            below.Count > 0 && below.Zip(below.Skip(1).Append(view), (child, parent) =>
                parent.Target is StackLayout stack && stack.Orientation == (vertical ? StackOrientation.Vertical : StackOrientation.Horizontal)
                    ? stack.Children.FirstOrDefault(c => c.IsVisible) == child.Target
                    : !(parent.Target is Grid) || !(child.Target is View cell) || (vertical ? Grid.GetRow(cell) : Grid.GetColumn(cell)) == 0).All(first => first);

        /// <summary>The entry an item names: itself, one inside it, or (for a label) the next one after it.</summary>
        public InputView InputFor(ScreenItem item)
        {
            if (item.Target is InputView input)
                return input;
            var below = Below(item).FirstOrDefault(b => b.Target is InputView);
            if (below != null)
                return (InputView)below.Target;
            if (item.Target is Label)
                return items.Skip(items.IndexOf(item) + 1).Select(i => i.Target).OfType<InputView>().FirstOrDefault();
            return null;
        }

        ScreenItem Add(ScreenItem parent, object target, string line, int depth, Action tap = null, params string[] keys)
        {
            if (line != null)
                line = Regex.Replace(line, "\\s*[\\r\\n]+\\s*", " ");
            var item = new ScreenItem { Parent = parent, Target = target, Line = line, Depth = depth, Tap = tap };
            item.Printed = parent == null || parent.Printed;
            foreach (var key in keys)
                if (!string.IsNullOrWhiteSpace(key))
                    item.Keys.Add(Regex.Replace(key.Trim(), "\\s*[\\r\\n]+\\s*", " "));
            items.Add(item);
            return item;
        }

        void AddPage(Page page, ScreenItem parent, int depth)
        {
            if (page == null)
                return;
            Learn(page);
            switch (page)
            {
                case NavigationPage navigation:
                    var current = navigation.CurrentPage;
                    var bar = current != null && NavigationPage.GetHasNavigationBar(current);
                    var nav = Add(parent, navigation, bar && navigation.StackDepth > 1 ? "[<- back]" : null, depth, null);
                    AddToolbar(navigation, nav, depth);
                    AddPage(current, nav, depth);
                    return;
                case TabbedPage tabbed:
                    var tabs = Add(parent, tabbed, "tabs: " + string.Join(" | ",
                        tabbed.Children.Select(c => c == tabbed.CurrentPage ? $"*{TabName(c)}*" : TabName(c))), depth);
                    foreach (var child in tabbed.Children)
                    {
                        var tab = Add(tabs, child, null, depth, () => tabbed.CurrentPage = child, TabName(child), TabName(child) + " tab");
                        tab.Printed = false;
                    }
                    AddPage(tabbed.CurrentPage, parent, depth);
                    return;
                case FlyoutPage flyout:
                    AddPage(flyout.IsPresented ? flyout.Flyout : flyout.Detail, parent, depth);
                    return;
            }
            var head = Add(parent, page, $"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title)} ==",
                depth, null, page.Title, page.GetType().Name);
            AddToolbar(page, head, depth);
            if (page is ContentPage content)
                AddView(content.Content, head, depth);
        }

        void AddToolbar(Page page, ScreenItem parent, int depth)
        {
            foreach (var tool in page.ToolbarItems)
                Add(parent, tool, $"[toolbar] {tool.Text}", depth, () => ((IMenuItemController)tool).Activate(),
                    tool.Text, tool.AutomationId, Name(tool)).Enabled = tool.IsEnabled;
        }

        void AddView(Element element, ScreenItem parent, int depth)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;
            Learn(element);
            var name = Name(element);
            ScreenItem item;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    // A label that is all a coloured container shows (as a calendar's marked day) shows between stars.
                    var onColour = !string.IsNullOrWhiteSpace(text) && parent?.Target is Layout back && back.BackgroundColor.A > 0 && label.BackgroundColor.A <= 0
                        && ((IElementController)back).LogicalChildren.OfType<VisualElement>().Count(c => c.IsVisible) == 1;
                    item = Add(parent, label, onColour ? $"*{text}*" : text, depth, Tapper(label), text, name, label.AutomationId);
                    if (label.FormattedText != null)
                        foreach (var span in label.FormattedText.Spans)
                        {
                            var gestures = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                            if (gestures.Count > 0)
                                Add(item, span, null, depth, () => gestures.ForEach(g => g.SendTapped(label)), span.Text).Printed = false;
                        }
                    break;
                case InputView input:
                    var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder;
                    var value = input.Text;
                    if (input is Entry entry && entry.IsPassword && !string.IsNullOrEmpty(value))
                        value = new string('*', value.Length);
                    var outer = parent?.SelfAndAncestors().Select(i => i.Target).OfType<View>()
                        .FirstOrDefault(v => v.GetType().Assembly != typeof(View).Assembly && Name(v) != null);
                    var shownName = Name(outer) ?? (string.IsNullOrEmpty(placeholder) ? null : placeholder) ?? name ?? input.AutomationId;
                    item = Add(parent, input, $"[entry{Prefix(shownName)}] {(!string.IsNullOrEmpty(value) ? value : string.IsNullOrEmpty(placeholder) ? "" : $"({placeholder})")}",
                        depth, Tapper(input), name, input.AutomationId, placeholder);
                    break;
                case Button button:
                    item = Add(parent, button, $"[button{(button.IsEnabled ? "" : ", disabled")}] {button.Text ?? name}", depth,
                        () => button.SendClicked(), button.Text, name, button.AutomationId);
                    break;
                case ImageButton imageButton:
                    var buttonImage = Source(imageButton.Source);
                    item = Add(parent, imageButton, $"[button{(imageButton.IsEnabled ? "" : ", disabled")}] {name ?? imageButton.AutomationId ?? buttonImage}",
                        depth, () => imageButton.SendClicked(), name, imageButton.AutomationId, buttonImage);
                    break;
                case Switch toggle:
                    item = Add(parent, toggle, $"[switch {(toggle.IsToggled ? "on" : "off")}]{Prefix(name ?? toggle.AutomationId)}", depth,
                        () => toggle.IsToggled = !toggle.IsToggled, name, toggle.AutomationId, "switch");
                    break;
                case CheckBox check:
                    item = Add(parent, check, $"[checkbox {(check.IsChecked ? "x" : " ")}]{Prefix(name ?? check.AutomationId)}", depth,
                        () => check.IsChecked = !check.IsChecked, name, check.AutomationId, "checkbox");
                    break;
                case WebView web:
                    item = Add(parent, web, $"[web] {WebAddress(web)}", depth, Tapper(web), name, web.AutomationId);
                    break;
                case ActivityIndicator busy:
                    item = Add(parent, busy, busy.IsRunning ? "[busy]" : null, depth, null, name);
                    break;
                case Image image:
                    var tap = Tapper(image);
                    var file = Source(image.Source);
                    var picture = Picture(image.Source as StreamImageSource);
                    // An image that is all a tappable container shows is an icon button.
                    var iconOf = parent?.Tap != null && parent.Target is Layout layout
                        && ((IElementController)layout).LogicalChildren.OfType<VisualElement>().Count(c => c.IsVisible) == 1;
                    item = Add(parent, image, tap != null || iconOf || picture != null ? $"[image] {picture ?? name ?? image.AutomationId ?? file}" : null, depth, tap,
                        name, image.AutomationId, file);
                    break;
                case ListView list:
                    item = Add(parent, list, null, depth, Tapper(list), name, list.AutomationId);
                    AddRows(list, item, depth);
                    return;
                case ItemsView itemsView:
                    item = Add(parent, itemsView, null, depth, Tapper(itemsView), name, itemsView.AutomationId);
                    AddItems(itemsView, item, depth);
                    return;
                default:
                    item = Add(parent, element, null, depth, Tapper(element as View), name, (element as VisualElement)?.AutomationId);
                    break;
            }
            item.Enabled = !(element is VisualElement v) || v.IsEnabled;
            foreach (var child in ((IElementController)element).LogicalChildren)
                AddView(child, item, depth);
            if (element is SwipeView swipe && swipe == Phone.Swiped && swipe.IsEnabled)
                foreach (var action in new[] { swipe.LeftItems, swipe.RightItems, swipe.TopItems, swipe.BottomItems }.SelectMany(side => side ?? Enumerable.Empty<ISwipeItem>()))
                {
                    var words = action is SwipeItem menu ? menu.Text
                        : string.Join(" ", Descendants((action as SwipeItemView)?.Content).OfType<Label>().Select(l => l.Text));
                    Add(item, action, $"[swipe] {words}", depth, () => { Phone.Swiped = null; action.OnInvoked(); }, words);
                }
        }

        void AddRows(ListView list, ScreenItem parent, int depth)
        {
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (var i = 0; i < rows.Count; i++)
                AddRow(list, parent, depth + 1, rows[i], i);
        }

        void AddRow(ListView list, ScreenItem parent, int depth, Cell cell, int index)
        {
            var row = Add(parent, cell, null, depth,
                () => list.NotifyRowTapped(index, cell), (cell as TextCell)?.Text, (cell as TextCell)?.Detail);
            if (cell is ViewCell viewCell)
                AddView(viewCell.View, row, depth);
            else if (cell is TextCell textCell)
                Add(row, textCell, textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " | " + textCell.Detail), depth);
            else if (cell is SwitchCell switchCell)
                Add(row, switchCell, $"[switch {(switchCell.On ? "on" : "off")}] {switchCell.Text}", depth,
                    () => switchCell.On = !switchCell.On, switchCell.Text);
            OneLine(row);
        }

        void AddItems(ItemsView itemsView, ScreenItem parent, int depth)
        {
            var source = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var template = itemsView.ItemTemplate;
            var cache = itemViews.GetOrCreateValue(itemsView);
            foreach (var gone in cache.Keys.Except(source).ToList())
                cache.Remove(gone);
            // Every item in ItemsSource gets a view here, made once and kept for its data item
            // until that item leaves the source. The Android CollectionView differs: it makes
            // views only for the rows in sight and reuses them for other items as the list
            // scrolls.
            foreach (var data in source)
            {
                if (!cache.TryGetValue(data, out var view))
                {
                    var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(data, itemsView) : template;
                    view = chosen?.CreateContent() as View ?? new Label { Text = data?.ToString() };
                    view.BindingContext = data;
                    view.Parent = itemsView;
                    cache[data] = view;
                }
                var selectable = itemsView as SelectableItemsView;
                Action select = null;
                if (selectable != null && selectable.SelectionMode == SelectionMode.Single)
                    select = () => selectable.SelectedItem = data;
                else if (selectable != null && selectable.SelectionMode == SelectionMode.Multiple)
                    select = () =>
                    {
                        if (!selectable.SelectedItems.Remove(data))
                            selectable.SelectedItems.Add(data);
                    };
                else if (itemsView is CarouselView carousel)
                    select = () => carousel.CurrentItem = data;
                var row = Add(parent, data, null, depth + 1, select);
                AddView(view, row, depth + 1);
                OneLine(row);
            }
        }

        /// <summary>A list row shows as one line: "- its texts | ...".</summary>
        void OneLine(ScreenItem row)
        {
            var below = Below(row).ToList();
            var texts = below.Where(i => !string.IsNullOrWhiteSpace(i.Line)).Select(i => i.Line.Trim()).ToList();
            row.Line = "- " + string.Join(" | ", texts);
            if (row.Target is SelectableItemsView)
                return;
            var selected = (row.Parent?.Target as SelectableItemsView)?.SelectedItem;
            if (selected != null && Equals(selected, row.Target))
                row.Line += " (selected)";
            foreach (var item in below)
                item.Printed = false;
        }

        static Action Tapper(View view)
        {
            var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps == null || taps.Count == 0)
                return null;
            return () => taps.ForEach(t => t.SendTapped(view));
        }

        /// <summary>Learns the x:Name fields of the app's pages and views.</summary>
        void Learn(Element element)
        {
            for (var type = element.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(element) is Element named
                        && named != element && !names.ContainsKey(named) && !field.Name.Contains("<"))
                        names[named] = field.Name;
        }

        static string TabName(Page page)
        {
            var shown = page is NavigationPage navigation ? navigation.RootPage : page;
            return !string.IsNullOrEmpty(page.Title) ? page.Title : !string.IsNullOrEmpty(shown?.Title) ? shown.Title : shown?.GetType().Name;
        }

        static IEnumerable<Element> Descendants(Element element) => element == null ? Enumerable.Empty<Element>()
            : new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        static string Prefix(string text) => string.IsNullOrEmpty(text) ? "" : " " + text;

        string Name(Element element) => element != null && names.TryGetValue(element, out var name) ? name : null;

        static string Source(ImageSource source) =>
            (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString();

        // A picture made from data (not a file) shows what it holds: its text, else its size.
        static string Picture(StreamImageSource source)
        {
            if (source?.Stream == null)
                return null;
            var bytes = new System.IO.MemoryStream();
            using (var stream = source.Stream(System.Threading.CancellationToken.None).Result)
                stream.CopyTo(bytes);
            var text = Encoding.UTF8.GetString(bytes.ToArray());
            return text.Any(c => char.IsControl(c) && c != '\n' && c != '\r') || text.Contains('\uFFFD')
                ? $"({bytes.Length} bytes)" : text.Trim().Replace("\r", "").Replace("\n", " | ");
        }

        public static string WebAddress(WebView web) =>
            Phone.WebAddresses.TryGetValue(web, out var address) ? address
            : web.Source is UrlWebViewSource url ? url.Url
            : web.Source is HtmlWebViewSource ? "(page)" : "(empty)";
    }
}
