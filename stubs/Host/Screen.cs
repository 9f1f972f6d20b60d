// Stands in for the phone's screen and touch: reads what the shown pages hold as lines of text,
// and finds what a finger would touch (buttons, tappable views, list rows, map pins, entries).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZXing.Net.Mobile.Forms;

namespace Host
{
    /// <summary>Something on screen that takes a tap.</summary>
    sealed class Target
    {
        public Element Element;
        public readonly List<string> Keys = new List<string>();   // its own name and text
        public readonly List<string> Inner = new List<string>();  // names and texts of what it holds
        public Action Do;
        public string Refusal;                                     // why a tap does nothing, or null
    }

    /// <summary>Something on screen that takes typing (an entry, editor, picker, date or number).</summary>
    sealed class Input
    {
        public readonly List<string> Keys = new List<string>();
        public Action<string> Set;
        public string Refusal;
    }

    /// <summary>
    /// One reading of the screen, on the UI thread: the lines, and the targets and inputs in the
    /// order they are shown.
    /// </summary>
    sealed class ScreenReader
    {
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_elementFields = new ConcurrentDictionary<Type, FieldInfo[]>();

        readonly Phone _phone;
        readonly Dictionary<Element, string> _fieldNames = new Dictionary<Element, string>();
        readonly Stack<Target> _context = new Stack<Target>();
        List<string> _lines = new List<string>();

        public ScreenReader(Phone phone)
        {
            _phone = phone;
        }

        public string Title { get; private set; }
        public List<string> Lines { get { return _lines; } }
        public readonly List<Target> Targets = new List<Target>();
        public readonly List<Input> Inputs = new List<Input>();
        public readonly List<List<Target>> RowLists = new List<List<Target>>();
        public readonly List<ZXingScannerView> Scanners = new List<ZXingScannerView>();
        /// <summary>Names and texts shown where nothing takes a tap.</summary>
        public readonly HashSet<string> Untappable = new HashSet<string>();

        public string Text
        {
            get { return string.Join("\n", _lines); }
        }

        public void Read(IReadOnlyList<Page> chain, IEnumerable<string> alerts)
        {
            foreach (Page page in chain)
            {
                CollectFieldNames(page);
            }
            Page shown = chain[chain.Count - 1];
            Title = Clean(shown.Title) ?? shown.GetType().Name;
            _lines.Add("== " + Title + " ==");
            foreach (Page page in chain)
            {
                foreach (ToolbarItem item in page.ToolbarItems)
                {
                    string text = Clean(item.Text) ?? FileOf(item.IconImageSource);
                    if (text == null)
                    {
                        continue;
                    }
                    _lines.Add("(" + text + ")");
                    var target = new Target { Element = item, Do = () => ((IMenuItemController)item).Activate() };
                    target.Keys.Add(text);
                    AddKey(target.Keys, NameOf(item));
                    if (!item.IsEnabled)
                    {
                        target.Refusal = "is disabled";
                    }
                    Targets.Add(target);
                }
            }
            FlyoutPage menu = chain.OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented && f.Flyout != null);
            if (menu != null)
            {
                IReadOnlyList<Page> menuChain = Phone.Chain(menu.Flyout);
                foreach (Page page in menuChain)
                {
                    CollectFieldNames(page);
                }
                _lines.Add("[menu]");
                VisitPage(menuChain[menuChain.Count - 1]);
                _lines.Add("[page]");
            }
            VisitPage(shown);
            foreach (string alert in alerts)
            {
                _lines.Add("ALERT " + alert);
            }
        }

        void VisitPage(Page page)
        {
            if (!page.IsVisible)
            {
                return;
            }
            Enable(page);
            foreach (Element child in ((IElementController)page).LogicalChildren.ToList())
            {
                Visit(child);
            }
        }

        void Visit(Element element)
        {
            if (element is Page)
            {
                return;
            }
            var visual = element as VisualElement;
            if (visual != null)
            {
                if (!visual.IsVisible)
                {
                    return;
                }
                Enable(visual);
            }
            string name = NameOf(element);
            Target own = GestureTarget(element, name);
            if (own != null)
            {
                Targets.Add(own);
                _context.Push(own);
            }
            else if (name != null && !(element is Button || element is ImageButton || element is Switch || element is CheckBox))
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
                    {
                        string text = LabelText(label);
                        if (text != null)
                        {
                            _lines.Add(text);
                            if (own != null)
                            {
                                AddKey(own.Keys, text);
                            }
                            else
                            {
                                AddInner(text);
                            }
                        }
                        SpanTargets(label);
                        return;
                    }
                case Button button:
                    {
                        string text = Clean(button.Text);
                        string shown = text ?? name;
                        if (shown == null)
                        {
                            return;
                        }
                        _lines.Add("(" + shown + ")");
                        var target = new Target { Element = button, Do = button.SendClicked };
                        AddKey(target.Keys, name);
                        AddKey(target.Keys, text);
                        AddKey(target.Keys, button.AutomationId);
                        if (!button.IsEnabled)
                        {
                            target.Refusal = "is disabled";
                        }
                        Targets.Add(target);
                        return;
                    }
                case ImageButton imageButton:
                    {
                        string file = FileOf(imageButton.Source);
                        string shown = name ?? file;
                        if (shown == null)
                        {
                            return;
                        }
                        _lines.Add("(" + shown + ")");
                        var target = new Target { Element = imageButton, Do = imageButton.SendClicked };
                        AddKey(target.Keys, name);
                        AddKey(target.Keys, file);
                        if (!imageButton.IsEnabled)
                        {
                            target.Refusal = "is disabled";
                        }
                        Targets.Add(target);
                        return;
                    }
                case Entry entry:
                    {
                        string key = name ?? Clean(entry.Placeholder) ?? "entry";
                        string text = entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "••••" : OneLine(entry.Text);
                        _lines.Add("[" + key + ": " + text + "]");
                        AddInput(entry, name, entry.Placeholder, value => entry.Text = value, entry.IsReadOnly);
                        return;
                    }
                case Editor editor:
                    {
                        string key = name ?? Clean(editor.Placeholder) ?? "editor";
                        _lines.Add("[" + key + ": " + OneLine(editor.Text) + "]");
                        AddInput(editor, name, editor.Placeholder, value => editor.Text = value, editor.IsReadOnly);
                        return;
                    }
                case SearchBar search:
                    {
                        string key = name ?? Clean(search.Placeholder) ?? "search";
                        _lines.Add("[" + key + ": " + OneLine(search.Text) + "]");
                        AddInput(search, name, search.Placeholder, value => search.Text = value, search.IsReadOnly);
                        return;
                    }
                case DatePicker datePicker:
                    {
                        string key = name ?? "date";
                        _lines.Add("[" + key + ": " + datePicker.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "]");
                        AddInput(datePicker, name, null, value => datePicker.Date = ParseDate(value), false);
                        return;
                    }
                case TimePicker timePicker:
                    {
                        string key = name ?? "time";
                        _lines.Add("[" + key + ": " + DateTime.Today.Add(timePicker.Time).ToString("HH:mm", CultureInfo.InvariantCulture) + "]");
                        AddInput(timePicker, name, null, value => timePicker.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture), false);
                        return;
                    }
                case Picker picker:
                    {
                        string key = name ?? Clean(picker.Title) ?? "picker";
                        string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                        _lines.Add("[" + key + ": " + OneLine(selected) + "]");
                        AddInput(picker, name, picker.Title, value =>
                        {
                            int index = picker.Items.IndexOf(value);
                            if (index < 0)
                            {
                                index = picker.Items.ToList().FindIndex(item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase));
                            }
                            if (index < 0)
                            {
                                throw new HostException("The picker " + key + " has no item \"" + value + "\"; it has: " + string.Join(", ", picker.Items));
                            }
                            picker.SelectedIndex = index;
                        }, false);
                        return;
                    }
                case Slider slider:
                    {
                        string key = name ?? "slider";
                        _lines.Add("[" + key + ": " + slider.Value.ToString(CultureInfo.InvariantCulture) + "]");
                        AddInput(slider, name, null, value => slider.Value = double.Parse(value, CultureInfo.InvariantCulture), false);
                        return;
                    }
                case Stepper stepper:
                    {
                        string key = name ?? "stepper";
                        _lines.Add("[" + key + ": " + stepper.Value.ToString(CultureInfo.InvariantCulture) + "]");
                        AddInput(stepper, name, null, value => stepper.Value = double.Parse(value, CultureInfo.InvariantCulture), false);
                        return;
                    }
                case Switch toggle:
                    AddToggle(toggle, name, toggle.IsToggled, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    AddToggle(check, name, check.IsChecked, () => check.IsChecked = !check.IsChecked);
                    return;
                case Image image:
                    {
                        string file = FileOf(image.Source);
                        if (own != null)
                        {
                            _lines.Add("(" + (name ?? file ?? "image") + ")");
                            AddKey(own.Keys, file);
                        }
                        else
                        {
                            AddInner(file);
                        }
                        return;
                    }
                case WebView web:
                    {
                        string source = web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "html" : "none";
                        _lines.Add("WEB " + source);
                        return;
                    }
                case Map map:
                    VisitMap(map);
                    return;
                case ZXingScannerView scanner:
                    _lines.Add(scanner.IsScanning && scanner.IsAnalyzing ? "CAMERA scanning" : "CAMERA off");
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
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
            {
                Visit(child);
            }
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
                    if (group == null)
                    {
                        continue;
                    }
                    if (group.HeaderContent != null)
                    {
                        string header = string.Join(" | ", CellTexts(group.HeaderContent, null));
                        _lines.Add("# " + header);
                    }
                    for (int i = 0; i < group.Count; i++)
                    {
                        int groupIndex = g, inGroup = i;
                        Cell cell = group[i];
                        rows.Add(Row(cell, () => list.NotifyRowTapped(groupIndex, inGroup, cell)));
                    }
                }
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    Cell cell = items[i];
                    rows.Add(Row(cell, () => list.NotifyRowTapped(index, cell)));
                }
            }
            if (controller.FooterElement != null)
            {
                Visit(controller.FooterElement);
            }
        }

        Target Row(Cell cell, Action tap)
        {
            var target = new Target { Element = cell, Do = tap };
            if (!cell.IsEnabled)
            {
                target.Refusal = "is disabled";
            }
            _phone.CellShown(cell);
            Targets.Add(target);
            _context.Push(target);
            try
            {
                string text = string.Join(" | ", CellTexts(cell, target));
                _lines.Add("- " + text);
                AddKey(target.Keys, text);
            }
            finally
            {
                _context.Pop();
            }
            return target;
        }

        /// <summary>A cell's texts: TextCell Text and Detail, a ViewCell's shown lines.</summary>
        List<string> CellTexts(Cell cell, Target row)
        {
            var parts = new List<string>();
            switch (cell)
            {
                case TextCell text:
                    AddPart(parts, text.Text);
                    AddPart(parts, text.Detail);
                    break;
                case SwitchCell toggle:
                    parts.Add((Clean(toggle.Text) ?? "switch") + (toggle.On ? " on" : " off"));
                    break;
                case EntryCell entry:
                    parts.Add("[" + (Clean(entry.Label) ?? Clean(entry.Placeholder) ?? "entry") + ": " + OneLine(entry.Text) + "]");
                    break;
                case ViewCell viewCell when viewCell.View != null:
                    List<string> saved = _lines;
                    _lines = parts;
                    try
                    {
                        Visit(viewCell.View);
                    }
                    finally
                    {
                        _lines = saved;
                    }
                    break;
            }
            if (row != null)
            {
                foreach (string part in parts)
                {
                    AddKey(row.Inner, part);
                }
            }
            return parts;
        }

        void VisitCollection(ItemsView items)
        {
            if (items is StructuredItemsView structured)
            {
                VisitHeaderOrFooter(structured.Header, structured.HeaderTemplate, items);
            }
            var rows = new List<Target>();
            RowLists.Add(rows);
            List<object> all = Items(items.ItemsSource);
            ItemViewCache cache = _phone.ItemViews(items);
            int position = 0;
            if (all.Count == 0)
            {
                VisitHeaderOrFooter(items.EmptyView, items.EmptyViewTemplate, items);
            }
            bool grouped = items is GroupableItemsView groupable && groupable.IsGrouped;
            foreach (object item in all)
            {
                if (grouped && item is IEnumerable group && !(item is string))
                {
                    View header = ((GroupableItemsView)items).GroupHeaderTemplate == null ? null
                        : cache.ViewFor(position++, group, ((GroupableItemsView)items).GroupHeaderTemplate, items);
                    _lines.Add("# " + (header == null ? Clean(group.ToString()) : string.Join(" | ", Collect(header))));
                    foreach (object inner in group)
                    {
                        rows.Add(CollectionRow(items, cache, position++, inner));
                    }
                }
                else
                {
                    rows.Add(CollectionRow(items, cache, position++, item));
                }
            }
            cache.Trim(position, items);
            if (items is StructuredItemsView structuredFooter)
            {
                VisitHeaderOrFooter(structuredFooter.Footer, structuredFooter.FooterTemplate, items);
            }
        }

        Target CollectionRow(ItemsView items, ItemViewCache cache, int position, object item)
        {
            var target = new Target { Element = items };
            int firstInner = Targets.Count;
            Targets.Add(target);
            _context.Push(target);
            try
            {
                View view = items.ItemTemplate == null ? null : cache.ViewFor(position, item, items.ItemTemplate, items);
                List<string> parts = view == null ? new List<string> { Clean(item?.ToString()) ?? "" } : Collect(view);
                string text = string.Join(" | ", parts);
                _lines.Add("- " + text);
                AddKey(target.Keys, text);
                foreach (string part in parts)
                {
                    AddKey(target.Inner, part);
                }
            }
            finally
            {
                _context.Pop();
            }
            var selectable = items as SelectableItemsView;
            List<Target> inside = Targets.Skip(firstInner + 1).ToList();
            if (selectable != null && selectable.SelectionMode != SelectionMode.None)
            {
                target.Do = () =>
                {
                    if (selectable.SelectionMode == SelectionMode.Multiple)
                    {
                        var selected = new List<object>(selectable.SelectedItems ?? new List<object>());
                        if (!selected.Remove(item))
                        {
                            selected.Add(item);
                        }
                        selectable.SelectedItems = selected;
                    }
                    else
                    {
                        selectable.SelectedItem = item;
                    }
                };
            }
            else if (inside.Count > 0)
            {
                target.Do = inside[0].Do;
                target.Refusal = inside[0].Refusal;
            }
            else
            {
                target.Do = () => { };
                target.Refusal = "does not take taps (nothing in it does, and the list selects nothing)";
            }
            return target;
        }

        void VisitCarousel(CarouselView carousel)
        {
            List<object> all = Items(carousel.ItemsSource);
            if (all.Count == 0)
            {
                VisitHeaderOrFooter(carousel.EmptyView, carousel.EmptyViewTemplate, carousel);
                return;
            }
            int position = Math.Max(0, Math.Min(carousel.Position, all.Count - 1));
            ItemViewCache cache = _phone.ItemViews(carousel);
            object item = all[position];
            if (carousel.ItemTemplate == null)
            {
                string text = Clean(item?.ToString());
                if (text != null)
                {
                    _lines.Add(text);
                }
            }
            else
            {
                Visit(cache.ViewFor(0, item, carousel.ItemTemplate, carousel));
            }
            cache.Trim(1, carousel);
        }

        void VisitHeaderOrFooter(object content, DataTemplate template, ItemsView items)
        {
            if (content == null && template == null)
            {
                return;
            }
            if (content is View view)
            {
                Visit(view);
            }
            else if (template != null)
            {
                ItemViewCache cache = _phone.ItemViews(items);
                object key = content ?? template;
                View created = cache.Extra(key, template, content, items);
                if (created != null)
                {
                    Visit(created);
                }
            }
            else
            {
                string text = Clean(content.ToString());
                if (text != null)
                {
                    _lines.Add(text);
                }
            }
        }

        /// <summary>The lines a view shows, collected apart (its targets still count).</summary>
        List<string> Collect(View view)
        {
            List<string> saved = _lines;
            _lines = new List<string>();
            try
            {
                Visit(view);
                return _lines;
            }
            finally
            {
                _lines = saved;
            }
        }

        static List<object> Items(IEnumerable source)
        {
            var all = new List<object>();
            if (source != null)
            {
                foreach (object item in source)
                {
                    all.Add(item);
                }
            }
            return all;
        }

        // ---- maps ----

        void VisitMap(Map map)
        {
            List<Pin> pins = map.Pins.ToList();
            _lines.Add("MAP " + pins.Count + " pins");
            foreach (Pin pin in pins)
            {
                string label = Clean(pin.Label) ?? "";
                string address = Clean(pin.Address);
                _lines.Add("PIN " + label + (address == null ? "" : " — " + address));
                var target = new Target { Element = pin, Do = () => _phone.TapPin(pin) };
                AddKey(target.Keys, label);
                Targets.Add(target);
            }
            Pin open = _phone.OpenInfoWindow;
            if (open != null && pins.Contains(open))
            {
                string address = Clean(open.Address);
                _lines.Add("INFO " + (Clean(open.Label) ?? "") + (address == null ? "" : " — " + address));
            }
        }

        // ---- pieces ----

        Target GestureTarget(Element element, string name)
        {
            var view = element as View;
            if (view == null || element is Button || element is ImageButton)
            {
                return null;
            }
            TapGestureRecognizer tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap == null)
            {
                return null;
            }
            var target = new Target { Element = view, Do = () => tap.SendTapped(view) };
            AddKey(target.Keys, name);
            AddKey(target.Keys, view.AutomationId);
            if (!view.IsEnabled)
            {
                target.Refusal = "is disabled";
            }
            return target;
        }

        void SpanTargets(Label label)
        {
            if (label.FormattedText == null)
            {
                return;
            }
            foreach (Span span in label.FormattedText.Spans)
            {
                TapGestureRecognizer tap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                string text = Clean(span.Text);
                if (tap == null || text == null)
                {
                    continue;
                }
                var target = new Target { Element = span, Do = () => tap.SendTapped(label) };
                target.Keys.Add(text);
                Targets.Add(target);
            }
        }

        void AddToggle(View view, string name, bool on, Action toggle)
        {
            string key = name ?? "switch";
            _lines.Add(key + (on ? " on" : " off"));
            var target = new Target { Element = view, Do = toggle };
            AddKey(target.Keys, name);
            AddKey(target.Keys, view.AutomationId);
            if (!view.IsEnabled)
            {
                target.Refusal = "is disabled";
            }
            Targets.Add(target);
        }

        void AddInput(View view, string name, string placeholder, Action<string> set, bool readOnly)
        {
            var input = new Input { Set = set };
            AddKey(input.Keys, name);
            AddKey(input.Keys, Clean(placeholder));
            AddKey(input.Keys, view.AutomationId);
            if (!view.IsEnabled)
            {
                input.Refusal = "is disabled";
            }
            else if (readOnly)
            {
                input.Refusal = "is read-only";
            }
            Inputs.Add(input);
        }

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

        static void AddPart(List<string> parts, string text)
        {
            string clean = Clean(text);
            if (clean != null)
            {
                parts.Add(clean);
            }
        }

        static void Enable(VisualElement visual)
        {
            if (!visual.IsPlatformEnabled)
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
            if (text == null)
            {
                return null;
            }
            text = OneLine(text).Trim();
            return text.Length == 0 ? null : text;
        }

        static string OneLine(string text)
        {
            return (text ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        static string FileOf(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return Clean(file.File);
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                default:
                    return null;
            }
        }

        static DateTime ParseDate(string text)
        {
            string[] formats = { "MM/dd/yyyy", "M/d/yyyy", "yyyy-MM-dd" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }
            throw new HostException("\"" + text + "\" is not a date MM/dd/yyyy.");
        }

        /// <summary>An element's name: StyleId (XAML x:Name sets it), AutomationId, or the page field that holds it.</summary>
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
                for (Type t = type; t != null && t != typeof(Page) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(Element).IsAssignableFrom(field.FieldType))
                        {
                            found.Add(field);
                        }
                    }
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
                        name = name.Substring(1, name.IndexOf('>') - 1); // an auto-property's backing field
                    }
                    _fieldNames[element] = name.TrimStart('_');
                }
            }
        }
    }

    /// <summary>
    /// The views a CollectionView or CarouselView shows for its items, made from its templates and
    /// kept (as its renderer keeps them) so that bindings stay live and taps reach the shown view.
    /// </summary>
    sealed class ItemViewCache
    {
        sealed class Slot
        {
            public object Item;
            public DataTemplate Template;
            public View View;
        }

        readonly List<Slot> _slots = new List<Slot>();
        readonly Dictionary<object, Slot> _extras = new Dictionary<object, Slot>();

        public View ViewFor(int position, object item, DataTemplate template, ItemsView owner)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, owner);
            }
            while (_slots.Count <= position)
            {
                _slots.Add(null);
            }
            Slot slot = _slots[position];
            if (slot != null && Equals(slot.Item, item) && slot.Template == template)
            {
                return slot.View;
            }
            if (slot != null)
            {
                owner.RemoveLogicalChild(slot.View);
            }
            View view = Create(template, item, owner);
            _slots[position] = new Slot { Item = item, Template = template, View = view };
            return view;
        }

        public View Extra(object key, DataTemplate template, object content, ItemsView owner)
        {
            if (_extras.TryGetValue(key, out Slot slot) && slot.Template == template)
            {
                return slot.View;
            }
            View view = Create(template, content, owner);
            _extras[key] = new Slot { Item = content, Template = template, View = view };
            return view;
        }

        /// <summary>Forgets the views past the last position shown.</summary>
        public void Trim(int count, ItemsView owner)
        {
            for (int i = _slots.Count - 1; i >= count; i--)
            {
                if (_slots[i] != null)
                {
                    owner.RemoveLogicalChild(_slots[i].View);
                }
                _slots.RemoveAt(i);
            }
        }

        static View Create(DataTemplate template, object item, ItemsView owner)
        {
            object content = template?.CreateContent();
            View view = content as View ?? (content as ViewCell)?.View;
            if (view == null)
            {
                return new Label { Text = item?.ToString() };
            }
            view.BindingContext = item;
            owner.AddLogicalChild(view);
            return view;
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
            while (first is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
            {
                first = aggregate.InnerException;
            }
            if (first is TargetInvocationException && first.InnerException != null)
            {
                first = first.InnerException;
            }
            string text = "The app threw " + first.GetType().FullName + ": " + first.Message;
            if (errors.Count > 1)
            {
                text += " (and " + (errors.Count - 1) + " more)";
            }
            return text;
        }
    }
}
