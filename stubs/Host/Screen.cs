// Stands in for the phone's screen and touch: reads what the shown pages hold as lines of text,
// and finds what a finger would touch (buttons, tappable views, list rows, map pins, entries).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZXing.Net.Mobile.Forms;

namespace Host
{
    /// <summary>Something on screen that takes a tap.</summary>
    sealed class Target
    {
        public readonly List<string> Keys = new List<string>();   // its own name and text
        public readonly List<string> Inner = new List<string>();  // names and texts of what it holds
        public Action Do;
        public string Refusal;                                     // why a tap does nothing, or null
    }

    /// <summary>Something on screen that takes typing.</summary>
    sealed class Input
    {
        public readonly List<string> Keys = new List<string>();
        public Action<string> Set;
        public Action Submit;                                      // the keyboard's Enter key, or null
        public string Refusal;
    }

    /// <summary>One reading of the screen, on the UI thread: its lines, and what takes taps and typing, in screen order.</summary>
    sealed class ScreenReader
    {
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_elementFields = new ConcurrentDictionary<Type, FieldInfo[]>();

        readonly Phone _phone;
        readonly Dictionary<Element, string> _fieldNames = new Dictionary<Element, string>();
        readonly Stack<Target> _context = new Stack<Target>();

        public ScreenReader(Phone phone)
        {
            _phone = phone;
        }

        public string Title;
        public List<string> Lines = new List<string>();
        public readonly List<Target> Targets = new List<Target>();
        public readonly List<Input> Inputs = new List<Input>();
        public readonly List<List<Target>> RowLists = new List<List<Target>>();
        public readonly List<ZXingScannerView> Scanners = new List<ZXingScannerView>();
        public readonly HashSet<string> Untappable = new HashSet<string>();   // shown where nothing takes a tap

        public string Text => string.Join("\n", Lines);

        /// <summary>Reads the shown chain of pages (outermost first), the side menu when open, and the open alerts.</summary>
        public void Read(IReadOnlyList<Page> chain, IEnumerable<string> alerts)
        {
            Page shown = chain[chain.Count - 1];
            Title = Clean(shown.Title) ?? shown.GetType().Name;
            Lines.Add("== " + Title + " ==");
            foreach (Page page in chain)
            {
                CollectFieldNames(page);
                foreach (ToolbarItem item in page.ToolbarItems)
                {
                    string text = Clean(item.Text) ?? FileOf(item.IconImageSource);
                    if (text != null)
                    {
                        Lines.Add("(" + text + ")");
                        AddTarget(text, null, item.IsEnabled, ((IMenuItemController)item).Activate);
                    }
                }
            }
            FlyoutPage menu = chain.OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented && f.Flyout != null);
            if (menu != null)
            {
                List<Page> menuChain = Phone.Chain(menu.Flyout);
                menuChain.ForEach(CollectFieldNames);
                Lines.Add("[menu]");
                VisitPage(menuChain[menuChain.Count - 1]);
                Lines.Add("[page]");
            }
            VisitPage(shown);
            foreach (string alert in alerts)
            {
                Lines.Add("ALERT " + alert);
            }
        }

        void VisitPage(Page page)
        {
            if (page.IsVisible)
            {
                Enable(page);
                VisitChildren(page);
            }
        }

        void VisitChildren(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
            {
                Visit(child);
            }
        }

        void Visit(Element element)
        {
            if (element is Page || (element is VisualElement visual && !visual.IsVisible))
            {
                return;
            }
            Enable(element as VisualElement);
            string name = NameOf(element);
            Target own = null;
            var view = element as View;
            TapGestureRecognizer tap = view == null || element is Button || element is ImageButton ? null : view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                own = AddTarget(name, view.AutomationId, view.IsEnabled, () => tap.SendTapped(view));
                _context.Push(own);
            }
            else if (!(element is Button || element is ImageButton || element is Switch))
            {
                AddInner(name);
            }
            try
            {
                VisitOwn(element, name, own);
            }
            finally
            {
                if (own != null)
                {
                    _context.Pop();
                }
            }
        }

        void VisitOwn(Element element, string name, Target own)
        {
            switch (element)
            {
                case Label label:
                    string text = LabelText(label);
                    if (text != null)
                    {
                        Lines.Add(text);
                        if (own != null)
                        {
                            AddKey(own.Keys, text);
                        }
                        else
                        {
                            AddInner(text);
                        }
                    }
                    foreach (Span span in label.FormattedText?.Spans ?? Enumerable.Empty<Span>())
                    {
                        TapGestureRecognizer spanTap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                        if (spanTap != null && Clean(span.Text) != null)
                        {
                            AddTarget(Clean(span.Text), null, label.IsEnabled, () => spanTap.SendTapped(label));
                        }
                    }
                    return;
                case Button button:
                    string caption = Clean(button.Text) ?? name;
                    if (caption != null)
                    {
                        Lines.Add("(" + caption + ")");
                        AddKey(AddTarget(name, Clean(button.Text), button.IsEnabled, button.SendClicked).Keys, button.AutomationId);
                    }
                    else if (button.Parent is Grid grid)
                    {
                        // A bare button laid over labels in its grid cell: a finger on their text lands on it.
                        Target over = AddTarget(null, null, button.IsEnabled, button.SendClicked);
                        foreach (Label under in grid.Children.OfType<Label>().Where(l => l.IsVisible && Grid.GetRow(l) == Grid.GetRow(button) && Grid.GetColumn(l) == Grid.GetColumn(button)))
                        {
                            AddKey(over.Keys, LabelText(under));
                        }
                    }
                    return;
                case ImageButton imageButton:
                    string shown = name ?? FileOf(imageButton.Source);
                    if (shown != null)
                    {
                        Lines.Add("(" + shown + ")");
                        AddTarget(name, FileOf(imageButton.Source), imageButton.IsEnabled, imageButton.SendClicked);
                    }
                    return;
                case Entry entry:
                    // A password entry that holds text always shows exactly four dots here,
                    // whatever the text's length, where a phone's password field masks each
                    // character with its own dot.
                    string typed = entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "••••" : OneLine(entry.Text);
                    Lines.Add("[" + (name ?? Clean(entry.Placeholder) ?? "entry") + ": " + typed + "]");
                    AddInput(entry, name, entry.Placeholder, value => entry.Text = value, entry.IsReadOnly, entry.SendCompleted);
                    return;
                case Editor editor:
                    Lines.Add("[" + (name ?? Clean(editor.Placeholder) ?? "editor") + ": " + OneLine(editor.Text) + "]");
                    AddInput(editor, name, editor.Placeholder, value => editor.Text = value, editor.IsReadOnly, editor.SendCompleted);
                    return;
                case DatePicker date:
                    Lines.Add("[" + (name ?? "date") + ": " + date.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "]");
                    // The date is set from typed text in MM/dd/yyyy or M/d/yyyy form, not through
                    // the calendar dialog a phone's date picker opens, and other text throws a
                    // HostException.
                    AddInput(date, name, null, value => date.Date = ParseDate(value), false, null);
                    return;
                case Picker picker:
                    string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    Lines.Add("[" + (name ?? Clean(picker.Title) ?? "picker") + ": " + OneLine(selected) + "]");
                    // The item is chosen by its text, ignoring case, not from the list dialog a
                    // phone's picker opens, and text that matches no item throws a HostException.
                    AddInput(picker, name, picker.Title, value => picker.SelectedIndex = PickerIndex(picker, value), false, null);
                    return;
                case Slider slider:
                    Lines.Add("[" + (name ?? "slider") + ": " + slider.Value.ToString(CultureInfo.InvariantCulture) + "]");
                    AddInput(slider, name, null, value => slider.Value = double.Parse(value, CultureInfo.InvariantCulture), false, null);
                    return;
                case Switch toggle:
                    Lines.Add((name ?? "switch") + (toggle.IsToggled ? " on" : " off"));
                    AddTarget(name, toggle.AutomationId, toggle.IsEnabled, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case Image image:
                    string file = FileOf(image.Source);
                    if (own != null)
                    {
                        Lines.Add("(" + (name ?? file ?? "image") + ")");
                        AddKey(own.Keys, file);
                    }
                    else
                    {
                        AddInner(file);
                    }
                    return;
                case WebView web:
                    // The web view is read only as its source URL, or "html" for inline markup,
                    // and the page itself is never rendered or read, unlike a phone's web view,
                    // which shows it.
                    Lines.Add("WEB " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "html" : "none"));
                    _phone.WebViewShown(web);
                    return;
                case Map map:
                    VisitMap(map);
                    return;
                case ZXingScannerView scanner:
                    // No camera runs here: the view is only a line of text and an entry in
                    // Scanners, and a barcode reaches it only through the scan command.
                    Lines.Add(scanner.IsScanning && scanner.IsAnalyzing ? "CAMERA scanning" : "CAMERA off");
                    Scanners.Add(scanner);
                    return;
                case ListView list:
                    VisitListView(list);
                    return;
                case CarouselView carousel:
                    VisitCarousel(carousel);
                    return;
                case ItemsView items:
                    VisitCollection(items);
                    return;
            }
            VisitChildren(element);
        }

        // ---- lists ----

        void VisitListView(ListView list)
        {
            var controller = (IListViewController)list;
            if (controller.HeaderElement != null)
            {
                Visit(controller.HeaderElement);
            }
            var rows = new List<Target>();
            RowLists.Add(rows);
            ITemplatedItemsList<Cell> items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    ITemplatedItemsList<Cell> group = items.GetGroup(g);
                    if (group.HeaderContent != null)
                    {
                        Lines.Add("# " + string.Join(" | ", CellTexts(group.HeaderContent)));
                    }
                    for (int i = 0; i < group.Count; i++)
                    {
                        int groupIndex = g, inGroup = i;
                        Cell cell = group[i];
                        rows.Add(CellRow(cell, () => list.NotifyRowTapped(groupIndex, inGroup, cell)));
                    }
                }
            }
            else
            {
                // Every cell is read, however long the list is, whereas a phone shows only the
                // rows that fit on its screen until the list is scrolled.
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    Cell cell = items[i];
                    rows.Add(CellRow(cell, () => list.NotifyRowTapped(index, cell)));
                }
            }
            if (controller.FooterElement != null)
            {
                Visit(controller.FooterElement);
            }
        }

        Target CellRow(Cell cell, Action tap)
        {
            _phone.CellShown(cell);
            Target row = AddTarget(null, null, cell.IsEnabled, tap);
            _context.Push(row);
            try
            {
                AddRowLine(row, CellTexts(cell));
            }
            finally
            {
                _context.Pop();
            }
            return row;
        }

        /// <summary>A cell's texts: a TextCell's Text and Detail, a ViewCell's shown lines.</summary>
        List<string> CellTexts(Cell cell)
        {
            if (cell is ViewCell viewCell)
            {
                return viewCell.View == null ? new List<string>() : Collect(viewCell.View);
            }
            var text = cell as TextCell;
            return new[] { Clean(text?.Text), Clean(text?.Detail) }.Where(t => t != null).ToList();
        }

        void AddRowLine(Target row, List<string> parts)
        {
            string text = string.Join(" | ", parts);
            Lines.Add("- " + text);
            AddKey(row.Keys, text);
            parts.ForEach(part => AddKey(row.Inner, part));
        }

        /// <summary>A CollectionView: every item from its template, like list rows.</summary>
        void VisitCollection(ItemsView items)
        {
            var rows = new List<Target>();
            RowLists.Add(rows);
            List<object> all = Items(items.ItemsSource);
            ItemViewCache cache = _phone.ItemViews(items);
            // Every item gets a view from the template and is read, with no limit to what would
            // fit on a phone's screen.
            for (int i = 0; i < all.Count; i++)
            {
                object item = all[i];
                Target row = AddTarget(null, null, true, null);
                int firstInside = Targets.Count;
                _context.Push(row);
                try
                {
                    View view = cache.ViewFor(i, item, items.ItemTemplate, items);
                    AddRowLine(row, view == null ? new List<string> { Clean(item?.ToString()) ?? "" } : Collect(view));
                }
                finally
                {
                    _context.Pop();
                }
                if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    row.Do = () => Select(selectable, item);
                }
                else if (Targets.Count > firstInside)
                {
                    row.Do = Targets[firstInside].Do;      // a tap on the row lands on what it holds
                    row.Refusal = Targets[firstInside].Refusal;
                }
                else
                {
                    row.Refusal = "takes no taps (the list selects nothing and nothing in the row is tappable)";
                }
                rows.Add(row);
            }
            cache.Trim(all.Count, items);
        }

        static void Select(SelectableItemsView view, object item)
        {
            if (view.SelectionMode == SelectionMode.Single)
            {
                view.SelectedItem = item;
                return;
            }
            var selected = new List<object>(view.SelectedItems ?? new List<object>());
            if (!selected.Remove(item))
            {
                selected.Add(item);
            }
            view.SelectedItems = selected;
        }

        /// <summary>A CarouselView: only the item at its Position.</summary>
        void VisitCarousel(CarouselView carousel)
        {
            List<object> all = Items(carousel.ItemsSource);
            ItemViewCache cache = _phone.ItemViews(carousel);
            if (all.Count > 0)
            {
                object item = all[Math.Max(0, Math.Min(carousel.Position, all.Count - 1))];
                View view = cache.ViewFor(0, item, carousel.ItemTemplate, carousel);
                if (view != null)
                {
                    Visit(view);
                }
                else if (Clean(item?.ToString()) != null)
                {
                    Lines.Add(Clean(item.ToString()));
                }
            }
            cache.Trim(Math.Min(1, all.Count), carousel);
        }

        /// <summary>The lines a view shows, collected apart (its targets and inputs still count).</summary>
        List<string> Collect(View view)
        {
            List<string> saved = Lines;
            Lines = new List<string>();
            try
            {
                Visit(view);
                return Lines;
            }
            finally
            {
                Lines = saved;
            }
        }

        static List<object> Items(IEnumerable source)
        {
            return source == null ? new List<object>() : source.Cast<object>().ToList();
        }

        // ---- maps ----

        void VisitMap(Map map)
        {
            List<Pin> pins = map.Pins.ToList();
            Lines.Add("MAP " + pins.Count + " pins");
            foreach (Pin pin in pins)
            {
                Lines.Add("PIN " + PinText(pin));
                AddTarget(Clean(pin.Label), null, true, () => _phone.TapPin(pin));
            }
            if (_phone.OpenInfoWindow != null && pins.Contains(_phone.OpenInfoWindow))
            {
                Lines.Add("INFO " + PinText(_phone.OpenInfoWindow));
            }
        }

        static string PinText(Pin pin)
        {
            string address = Clean(pin.Address);
            return (Clean(pin.Label) ?? "") + (address == null ? "" : " — " + address);
        }

        // ---- pieces ----

        Target AddTarget(string key, string otherKey, bool enabled, Action action)
        {
            var target = new Target { Do = action, Refusal = enabled ? null : "is disabled" };
            AddKey(target.Keys, key);
            AddKey(target.Keys, otherKey);
            Targets.Add(target);
            return target;
        }

        void AddInput(View view, string name, string placeholder, Action<string> set, bool readOnly, Action submit)
        {
            var input = new Input { Set = set, Submit = submit };
            AddKey(input.Keys, name);
            AddKey(input.Keys, Clean(placeholder));
            AddKey(input.Keys, view.AutomationId);
            input.Refusal = !view.IsEnabled ? "is disabled" : readOnly ? "is read-only" : null;
            Inputs.Add(input);
        }

        /// <summary>A name or text inside the innermost tappable around it (a tap on it lands there).</summary>
        void AddInner(string text)
        {
            if (text == null)
            {
                return;
            }
            if (_context.Count > 0)
            {
                AddKey(_context.Peek().Inner, text);
            }
            else
            {
                Untappable.Add(text);
            }
        }

        static void AddKey(List<string> keys, string key)
        {
            if (!string.IsNullOrEmpty(key) && !keys.Contains(key))
            {
                keys.Add(key);
            }
        }

        /// <summary>What a renderer would do: Forms holds back alerts and layout for elements without a native view.</summary>
        static void Enable(VisualElement visual)
        {
            if (visual != null && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
            }
        }

        static string LabelText(Label label)
        {
            if (label.FormattedText != null && label.FormattedText.Spans.Count > 0)
            {
                return Clean(string.Concat(label.FormattedText.Spans.Select(s => s.Text)));
            }
            return Clean(label.Text);
        }

        /// <summary>The text on one line: line breaks become spaces, ends trimmed; null when empty.</summary>
        internal static string Clean(string text)
        {
            text = OneLine(text).Trim();
            return text.Length == 0 ? null : text;
        }

        static string OneLine(string text)
        {
            return (text ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        static string FileOf(ImageSource source)
        {
            return source is FileImageSource file ? Clean(file.File) : source is UriImageSource uri ? uri.Uri?.ToString() : null;
        }

        static DateTime ParseDate(string text)
        {
            if (DateTime.TryParseExact(text.Trim(), new[] { "MM/dd/yyyy", "M/d/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }
            throw new HostException("\"" + text + "\" is not a date MM/dd/yyyy.");
        }

        static int PickerIndex(Picker picker, string value)
        {
            int index = picker.Items.ToList().FindIndex(item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new HostException("The picker has no item \"" + value + "\"; it has: " + string.Join(", ", picker.Items));
            }
            return index;
        }

        /// <summary>An element's name: StyleId (XAML x:Name sets it), AutomationId, or the page field or property that holds it.</summary>
        string NameOf(Element element)
        {
            if (!string.IsNullOrEmpty(element.StyleId))
            {
                return element.StyleId;
            }
            if (!string.IsNullOrEmpty(element.AutomationId))
            {
                return element.AutomationId;
            }
            return _fieldNames.TryGetValue(element, out string name) ? name : null;
        }

        void CollectFieldNames(Page page)
        {
            FieldInfo[] fields = s_elementFields.GetOrAdd(page.GetType(), type =>
            {
                var found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Page); t = t.BaseType)
                {
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Element).IsAssignableFrom(f.FieldType)));
                }
                return found.ToArray();
            });
            foreach (FieldInfo field in fields)
            {
                if (field.GetValue(page) is Element element && !(element is Page) && !_fieldNames.ContainsKey(element))
                {
                    string name = field.Name;
                    if (name.StartsWith("<", StringComparison.Ordinal) && name.Contains('>'))
                    {
                        name = name.Substring(1, name.IndexOf('>') - 1);    // an auto-property's backing field
                    }
                    _fieldNames[element] = name.TrimStart('_');
                }
            }
        }
    }

    /// <summary>
    /// The views a CollectionView or CarouselView shows, made from its item template and kept, as its
    /// renderer keeps them, so that bindings stay live and a tap reaches the view that was read.
    /// </summary>
    sealed class ItemViewCache
    {
        readonly List<(object Item, DataTemplate Template, View View)> _slots = new List<(object, DataTemplate, View)>();

        /// <summary>The view for the item at that position, or null when the view has no item template.</summary>
        public View ViewFor(int position, object item, DataTemplate template, ItemsView owner)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, owner);
            }
            if (template == null)
            {
                return null;
            }
            while (_slots.Count <= position)
            {
                _slots.Add((null, null, null));
            }
            var slot = _slots[position];
            if (slot.View != null && Equals(slot.Item, item) && slot.Template == template)
            {
                return slot.View;
            }
            if (slot.View != null)
            {
                owner.RemoveLogicalChild(slot.View);
            }
            object content = template.CreateContent();
            View view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            owner.AddLogicalChild(view);
            _slots[position] = (item, template, view);
            return view;
        }

        /// <summary>Lets go of the views past the last position shown.</summary>
        public void Trim(int count, ItemsView owner)
        {
            for (int i = _slots.Count - 1; i >= count; i--)
            {
                if (_slots[i].View != null)
                {
                    owner.RemoveLogicalChild(_slots[i].View);
                }
                _slots.RemoveAt(i);
            }
        }
    }

    /// <summary>The Host's own complaint (nothing by that name on screen, a bad argument): not the app's fault.</summary>
    public sealed class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }

    /// <summary>The app threw: its exception (or exceptions) inside.</summary>
    public sealed class AppException : Exception
    {
        public AppException(IReadOnlyList<Exception> errors)
            : base(Describe(errors), errors.Count == 1 ? errors[0] : new AggregateException(errors))
        {
        }

        static string Describe(IReadOnlyList<Exception> errors)
        {
            Exception first = errors[0];
            while ((first is AggregateException || first is TargetInvocationException) && first.InnerException != null)
            {
                first = first.InnerException;
            }
            return "The app threw " + first.GetType().FullName + ": " + first.Message + (errors.Count > 1 ? " (and " + (errors.Count - 1) + " more)" : "");
        }
    }
}
