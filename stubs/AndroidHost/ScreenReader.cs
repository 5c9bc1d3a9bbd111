// Plays Android's part (the renderers): reads the current Xamarin.Forms page of the top activity, as the Android
// platform would draw it, into a Screen of text: title, toolbar items, menu, tabs, then each label, field, switch,
// button and list row, numbered. It knows Forms' own element types only, never the app's. Runs on the UI thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.App;
using Android.Hosting;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace AndroidHost;

internal sealed class ScreenReader
{
    /// <summary>
    /// Lists and collections stop at this many rows and then say "(more rows)"; the Android
    /// renderers scroll through all rows.
    /// </summary>
    private const int MaxRows = 100;

    // What a page's renderer sets when the page is on screen: alerts and other platform calls of the page wait for it.
    private static readonly System.Reflection.PropertyInfo s_isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled",
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

    private readonly PlatformDialogs _dialogs;
    private readonly AppManifest _manifest;
    // The item views a CollectionView's template made, by item, so that a row keeps its view between two readings.
    private readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _itemViews = new();
    // The pages on screen at the last reading (their renderers attached).
    private readonly HashSet<Page> _onScreen = new();

    public ScreenReader(PlatformDialogs dialogs, AppManifest manifest)
    {
        _dialogs = dialogs;
        _manifest = manifest;
    }

    // The page that the menu key opens or closes (the nearest flyout), as the last reading found it.
    public Action ToggleMenu { get; private set; }

    public Screen Read()
    {
        var screen = new Screen();
        ToggleMenu = null;
        var activity = Host.CurrentActivity;
        if (activity == null)
        {
            screen.Line(0, "(no activity: the app is closed; start opens it again)");
            return screen;
        }

        if (_dialogs.Show(screen))
            return screen;

        var root = Application.Current?.MainPage;
        if (activity is not Xamarin.Forms.Platform.Android.FormsAppCompatActivity || root == null)
        {
            ShowLayout(screen, activity);
            return screen;
        }

        Page top = PopupNavigation.Instance.PopupStack.LastOrDefault();
        top ??= root.Navigation.ModalStack.LastOrDefault() ?? root;
        ShowPage(screen, top, top != root);
        return screen;
    }

    private void ShowPage(Screen screen, Page top, bool isModal)
    {
        var chain = new List<Page>();
        var canGoBack = isModal;
        var tabRows = new List<(string Caption, List<ScreenItem> Items)>();
        for (var page = top; page != null;)
        {
            chain.Add(page);
            if (s_isPlatformEnabled?.GetValue(page) is false)
                s_isPlatformEnabled.SetValue(page, true);
            switch (page)
            {
                case NavigationPage navigation:
                    canGoBack |= navigation.Navigation.NavigationStack.Count > 1;
                    page = navigation.CurrentPage;
                    break;
                case TabbedPage tabbed:
                    tabRows.Add(("tabs", tabbed.Children.Select(child => new ScreenItem("tab", (child == tabbed.CurrentPage ? "*" : "") + child.Title)
                    {
                        Tap = () => tabbed.CurrentPage = child,
                    }).ToList()));
                    page = tabbed.CurrentPage;
                    break;
                case CarouselPage carousel:
                    page = carousel.CurrentPage;
                    break;
#pragma warning disable CS0618
                case MasterDetailPage masterDetail:
                    ToggleMenu = () => masterDetail.IsPresented = !masterDetail.IsPresented;
                    page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                    break;
#pragma warning restore CS0618
                case FlyoutPage flyout:
                    ToggleMenu = () => flyout.IsPresented = !flyout.IsPresented;
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    break;
                default:
                    page = null;
                    break;
            }
        }

        // A page's renderer sends Appearing when it is attached to the window and Disappearing when it is taken off
        // (a popup leaves the pages under it attached).
        foreach (var gone in _onScreen.Where(p => !chain.Contains(p) && top is not Rg.Plugins.Popup.Pages.PopupPage).ToList())
        {
            _onScreen.Remove(gone);
            gone.SendDisappearing();
        }
        foreach (var shown in chain.Where(_onScreen.Add))
            shown.SendAppearing();

        var leaf = chain[^1];
        var title = Enumerable.Reverse(chain).Select(p => p.Title).FirstOrDefault(t => !string.IsNullOrEmpty(t));
        screen.Line(0, $"== {title ?? leaf.GetType().Name} =={(canGoBack ? "  (back)" : "")}{(ToggleMenu != null ? "  (menu)" : "")}");

        // Disabled toolbar items are left out here; the Android toolbar still shows them, greyed
        // out.
        var toolbar = chain.SelectMany(p => p.ToolbarItems).Where(t => t.IsEnabled).ToList();
        var primary = toolbar.Where(t => t.Order != ToolbarItemOrder.Secondary).ToList();
        var secondary = toolbar.Where(t => t.Order == ToolbarItemOrder.Secondary).ToList();
        if (primary.Count > 0)
            screen.AddRow(0, "toolbar", primary.Select(MenuItem));
        if (secondary.Count > 0)
            screen.AddRow(0, "more", secondary.Select(MenuItem));
        foreach (var (caption, items) in tabRows)
            screen.AddRow(0, caption, items);

        if (leaf.IsBusy)
            screen.Line(0, "(busy)");
        foreach (var child in Children(leaf))
            Walk(screen, child, 0);
    }

    // An HTML page's text as a reader sees it: without its scripts, styles and tags, one line per block.
    private static string HtmlText(string html)
    {
        var text = System.Text.RegularExpressions.Regex.Replace(html ?? "", @"<(script|style)[^>]*>.*?</\1>", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        text = System.Text.RegularExpressions.Regex.Replace(text, @"</?(div|p|br)[^>]*>", " | ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", ""));
        text = System.Text.RegularExpressions.Regex.Replace(text, @"\s*(\|\s*)+", " | ").Trim(' ', '|');
        return text.Length == 0 ? $"{html?.Length ?? 0} characters of HTML" : text;
    }

    private static ScreenItem MenuItem(MenuItem item)
        => new ScreenItem("item", item.Text ?? FileName(item.IconImageSource)) { Tap = ((IMenuItemController)item).Activate };

    private void Walk(Screen screen, Element element, int depth)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            return;

        var taps = element is View view ? view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() : new List<TapGestureRecognizer>();
        // Every tap recognizer fires on a single tap, whatever its NumberOfTapsRequired; on
        // Android a recognizer that asks for two taps fires only on a double tap.
        Action tapGestures = taps.Count == 0 ? null : () => taps.ForEach(t => t.SendTapped((View)element));

        switch (element)
        {
            case SignaturePad.Forms.SignaturePadView pad:
                // a finger's stroke: `type N x,y x,y ...` (points in the pad's coordinates); its clear label stays tappable
                screen.Add(depth, new ScreenItem("signature", pad.IsBlank ? "(blank)" : $"{pad.Strokes.Count} stroke(s)")
                {
                    Type = value => pad.AddStroke(value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
                        .Select(p => new Point(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)))),
                });
                break;
            case Label label:
                var text = LabelText(label);
                if (!string.IsNullOrWhiteSpace(text) || tapGestures != null)
                    screen.Add(depth, new ScreenItem("label", text) { Tap = tapGestures });
                return;
            case Entry entry:
                screen.Add(depth, new ScreenItem("field", Field(entry.Placeholder, entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text))
                {
                    // Typing or a tap focuses the field and unfocuses it at once, so Focused and
                    // Unfocused both fire; on a device the field keeps the focus until something
                    // else takes it.
                    Type = value => TypeInto(entry, () => entry.Text = value, entry.SendCompleted),
                    // a touch focuses the field, as on the device (a lookup field opens its list on focus)
                    Tap = tapGestures ?? Enabled(entry, () => TypeInto(entry, () => { }, () => { })),
                });
                return;
            case Editor editor:
                screen.Add(depth, new ScreenItem("text", Field(editor.Placeholder, editor.Text))
                {
                    Type = value => TypeInto(editor, () => editor.Text = value, editor.SendCompleted),
                    Tap = tapGestures,
                });
                return;
            case SearchBar search:
                screen.Add(depth, new ScreenItem("search", Field(search.Placeholder, search.Text))
                {
                    Type = value => TypeInto(search, () => search.Text = value, search.OnSearchButtonPressed),
                    Tap = search.OnSearchButtonPressed,
                });
                return;
            // A disabled switch, check box, picker, date, time, slider or stepper still takes
            // input here; on Android a disabled control ignores touches.
            case Switch toggle:
                screen.Add(depth, new ScreenItem("switch", toggle.IsToggled ? "on" : "off") { Tap = () => toggle.IsToggled = !toggle.IsToggled });
                return;
            case CheckBox check:
                screen.Add(depth, new ScreenItem("check", check.IsChecked ? "[x]" : "[ ]") { Tap = () => check.IsChecked = !check.IsChecked });
                return;
            case Button button:
                screen.Add(depth, new ScreenItem("button", button.Text ?? Described(button, FileName(button.ImageSource))) { Tap = Enabled(button, () => Press(button)) });
                return;
            case ImageButton imageButton:
                screen.Add(depth, new ScreenItem("button", Described(imageButton, FileName(imageButton.Source))) { Tap = Enabled(imageButton, () => Press(imageButton)) });
                return;
            case Picker picker:
                var options = picker.Items.ToList();
                screen.Add(depth, new ScreenItem("picker", Field(picker.Title, picker.SelectedIndex >= 0 && picker.SelectedIndex < options.Count ? options[picker.SelectedIndex] : null)
                    + (options.Count > 0 ? "  options: " + string.Join(" | ", options.Take(12)) + (options.Count > 12 ? " | ..." : "") : ""))
                {
                    Options = options,
                    Select = value => picker.SelectedIndex = Choose(options, value),
                });
                return;
            case DatePicker date:
                screen.Add(depth, new ScreenItem("date", date.Date.ToString(date.Format ?? "d", CultureInfo.CurrentCulture))
                {
                    Type = value => date.Date = DateTime.Parse(value, CultureInfo.CurrentCulture),
                });
                return;
            case TimePicker time:
                screen.Add(depth, new ScreenItem("time", DateTime.Today.Add(time.Time).ToString(time.Format ?? "t", CultureInfo.CurrentCulture))
                {
                    Type = value => time.Time = TimeSpan.Parse(value, CultureInfo.CurrentCulture),
                });
                return;
            case Slider slider:
                screen.Add(depth, new ScreenItem("slider", slider.Value.ToString(CultureInfo.CurrentCulture))
                {
                    Type = value => slider.Value = double.Parse(value, CultureInfo.CurrentCulture),
                });
                return;
            case Stepper stepper:
                // A tap only steps up, capped at Maximum; the Android stepper also has a button
                // that steps down.
                screen.Add(depth, new ScreenItem("stepper", stepper.Value.ToString(CultureInfo.CurrentCulture))
                {
                    Type = value => stepper.Value = double.Parse(value, CultureInfo.CurrentCulture),
                    Tap = () => stepper.Value = Math.Min(stepper.Maximum, stepper.Value + stepper.Increment),
                });
                return;
            case ActivityIndicator indicator:
                if (indicator.IsRunning)
                    screen.Line(depth, "(busy)");
                return;
            case WebView web:
                // A link is listed only where the HTML writes it as <a href='...'> with single
                // quotes; its tap raises Navigating alone, and no page loads and no Navigated
                // follows, unlike on the Android renderer, which loads the page unless Navigating
                // cancels it.
                screen.Line(depth, "web: " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource html ? HtmlText(html.Html) : ""));
                // a page's links: a tap navigates the page there, as a finger on the link does
                foreach (System.Text.RegularExpressions.Match link in System.Text.RegularExpressions.Regex.Matches((web.Source as HtmlWebViewSource)?.Html ?? "", "<a href='([^']*)'"))
                    screen.Add(depth, new ScreenItem("link", link.Groups[1].Value) { Tap = () => ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, System.Net.WebUtility.HtmlDecode(link.Groups[1].Value))) });
                return;
            case Xamarin.Forms.Maps.Map map: // its pins, or the middle of the region it shows
                var region = map.VisibleRegion.Center;
                screen.Line(depth, "map: " + (map.Pins.Count == 0 ? string.Create(CultureInfo.InvariantCulture, $"{region.Latitude}, {region.Longitude}, no pins")
                    : string.Join("; ", map.Pins.Select(p => string.Create(CultureInfo.InvariantCulture, $"pin {p.Label} {p.Address} ({p.Position.Latitude}, {p.Position.Longitude})")))));
                return;
            case ListView list:
                ShowListView(screen, list, depth);
                return;
            case ItemsView items:
                ShowItemsView(screen, items, depth);
                return;
            case Image image:
                if (tapGestures != null)
                    screen.Add(depth, new ScreenItem("image", FileName(image.Source)) { Tap = tapGestures });
                return;
        }

        // A layout or content view: its children in order; one that reacts to a tap is one item with its texts.
        if (tapGestures != null)
        {
            screen.Add(depth, new ScreenItem("tile", string.Join(" | ", Texts(element))) { Tap = Enabled(element as VisualElement, tapGestures) });
            foreach (var child in Children(element))
                WalkControls(screen, child, depth + 1);
            return;
        }
        foreach (var child in Children(element))
            Walk(screen, child, depth);
    }

    // Inside a row or tile: its texts are on its own line already, so only the controls get a line.
    private void WalkControls(Screen screen, Element element, int depth)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            return;
        if (element is Label label && !(label.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
            return;
        if (element is Layout or ContentView or ScrollView && !((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().Any())
        {
            foreach (var child in Children(element))
                WalkControls(screen, child, depth);
            return;
        }
        Walk(screen, element, depth);
    }

    private void ShowListView(Screen screen, ListView list, int depth)
    {
        var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        // Only a string or View header is shown; HeaderTemplate and the Footer are not, though the
        // Android renderer draws them.
        if (list.Header is string header)
            screen.Line(depth, header);
        else if (list.Header is View headerView)
            Walk(screen, headerView, depth);
        var rows = 0;
        if (list.IsGroupingEnabled)
        {
            for (var g = 0; g < cells.Count && rows < MaxRows; g++)
            {
                var group = cells.GetGroup(g);
                screen.Line(depth, "-- " + (CellText(group.HeaderContent) ?? group.Name) + " --");
                for (var i = 0; i < group.Count && rows < MaxRows; i++, rows++)
                    ShowCell(screen, list, group[i], g, i, depth + 1);
            }
        }
        else
        {
            for (var i = 0; i < cells.Count && rows < MaxRows; i++, rows++)
                ShowCell(screen, list, cells[i], -1, i, depth + 1);
        }
        if (rows == 0)
            screen.Line(depth, "(empty list)");
        else if (rows >= MaxRows)
            screen.Line(depth, "(more rows)");
    }

    private void ShowCell(Screen screen, ListView list, Cell cell, int group, int index, int depth)
    {
        // Row taps ignore Cell.IsEnabled; the Android list adapter makes a disabled cell
        // unclickable.
        var row = screen.Add(depth, new ScreenItem("row", CellText(cell))
        {
            Tap = () =>
            {
                if (group < 0)
                    list.NotifyRowTapped(index, cell);
                else
                    list.NotifyRowTapped(group, index, cell);
                if (cell is SwitchCell switchCell)
                    switchCell.On = !switchCell.On;
                // The touch lands on the row's view too: its own tap gestures fire, and a list that takes touches itself (the
                // app's list renderer hands them to its IControlWithTouchGestures.OnTap) gets the tap on the row's view when
                // that view is one of the list's own swipe rows (GetTranslationElement gives its content); a row of the
                // list's item template (the menu's grid) takes its tap by its own gesture.
                if (cell is ViewCell { View: { } rowView })
                {
                    rowView.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(t => t.SendTapped(rowView));
                    var touch = list.GetType().GetInterfaces().FirstOrDefault(i => i.Name == "IControlWithTouchGestures");
                    if (touch?.GetMethod("GetTranslationElement")?.Invoke(list, new object[] { rowView }) != null)
                        touch.GetMethod("OnTap").Invoke(list, new object[] { rowView });
                }
            },
            Type = cell is EntryCell entryCell ? value => { entryCell.Text = value; entryCell.SendCompleted(); } : null,
            // a long touch on one of the list's own swipe rows goes to the list's OnLongTap (it starts choosing rows)
            Hold = cell is ViewCell { View: { } held } && list.GetType().GetInterfaces().FirstOrDefault(i => i.Name == "IControlWithTouchGestures") is { } gestures
                ? () => gestures.GetMethod("OnLongTap").Invoke(list, new object[] { held })
                : null,
        });
        // A swipe across a row of a list that takes touches itself: the list's pan gesture, drawn most of the row's width.
        var pan = list.GetType().GetInterfaces().FirstOrDefault(i => i.Name == "IControlWithTouchGestures");
        if (cell is ViewCell { View: { } swipedView } && pan?.GetMethod("GetTranslationElement")?.Invoke(list, new object[] { swipedView }) != null)
            row.Swipe = direction =>
            {
                var quota = direction.StartsWith("l", StringComparison.OrdinalIgnoreCase) ? -0.9 : 0.9;
                pan.GetMethod("OnPanX").Invoke(list, new object[] { swipedView, true, quota });
                pan.GetMethod("OnPanX").Invoke(list, new object[] { swipedView, false, quota });
            };
        if (cell.HasContextActions)
            screen.AddRow(depth + 1, "actions", cell.ContextActions.Select(MenuItem));
        if (cell is ViewCell viewCell && viewCell.View != null)
            WalkControls(screen, viewCell.View, depth + 1);
    }

    private void ShowItemsView(Screen screen, ItemsView items, int depth)
    {
        // A grouped view's source holds the groups, each a list of items with a caption of its own.
        var grouped = items is GroupableItemsView { IsGrouped: true };
        var source = (grouped
                ? items.ItemsSource?.Cast<object>().SelectMany(g => new[] { (Group: g, Item: (object)null) }.Concat(((g as IEnumerable) ?? Array.Empty<object>()).Cast<object>().Select(i => (Group: (object)null, Item: i))))
                : items.ItemsSource?.Cast<object>().Select(i => (Group: (object)null, Item: i)))
            ?.Take(MaxRows).ToList() ?? new List<(object Group, object Item)>();
        var views = _itemViews.GetOrCreateValue(items);
        foreach (var stale in views.Keys.Except(source.Select(x => x.Item)).ToList())
            views.Remove(stale);
        foreach (var (group, item) in source)
        {
            if (group != null)
            {
                // A group's caption here is its ToString(); the Android renderer draws the
                // GroupHeaderTemplate and GroupFooterTemplate for it instead.
                screen.Line(depth, "-- " + group + " --");
                continue;
            }
            if (!views.TryGetValue(item, out var view))
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                view.Parent = items;
                views[item] = view;
            }
            var selectable = items as SelectableItemsView;
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            var row = screen.Add(depth + 1, new ScreenItem(Equals(selectable?.SelectedItem, item) ? "row*" : "row", string.Join(" | ", Texts(view)))
            {
                Tap = () =>
                {
                    // In Multiple mode this still sets SelectedItem; the Android renderer adds the
                    // item to SelectedItems, or removes it if it is already there.
                    if (selectable != null && selectable.SelectionMode != SelectionMode.None)
                        selectable.SelectedItem = item;
                    taps.ForEach(t => t.SendTapped(view));
                },
            });
            WalkControls(screen, view, depth + 2);
        }
        // Only a string EmptyView is shown; a View or an EmptyViewTemplate, which the Android
        // renderer draws, gives "(empty list)" here.
        if (source.Count == 0)
            screen.Line(depth, items.EmptyView is string empty ? empty : "(empty list)");
    }

    // A screen that is no Forms page (a splash screen): its layout's views, from the app's layout file.
    private void ShowLayout(Screen screen, Activity activity)
    {
        var layout = LayoutName(activity);
        screen.Line(0, $"== {activity.GetType().Name} ==");
        var file = layout == null ? null : Path.Combine(_manifest.ResourcesDirectory, "layout", layout + ".xml");
        if (file == null || !File.Exists(file))
        {
            screen.Line(0, "(starting)");
            return;
        }
        XNamespace android = "http://schemas.android.com/apk/res/android";
        foreach (var view in XDocument.Load(file).Root!.DescendantsAndSelf())
        {
            var text = (string)view.Attribute(android + "text");
            screen.Line(1, view.Name.LocalName.Split('.').Last() + (text != null ? ": " + text : ""));
        }
    }

    // The layout's name, from the app's Resource.Layout ids (the designer file of the activity's assembly).
    private static string LayoutName(Activity activity)
    {
        if (activity.ContentViewLayoutId == 0)
            return null;
        return activity.GetType().Assembly.GetTypes()
            .Where(t => t.Name == "Layout" && t.DeclaringType?.Name == "Resource")
            .SelectMany(t => t.GetFields())
            .Where(f => f.IsLiteral && Equals(f.GetRawConstantValue(), activity.ContentViewLayoutId))
            .Select(f => f.Name)
            .FirstOrDefault();
    }

    private static IEnumerable<Element> Children(Element element) => ((IElementController)element).LogicalChildren;

    // The texts a row or tile shows: its labels' and cells' texts, and its fields' values.
    private static IEnumerable<string> Texts(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            yield break;
        var text = element switch
        {
            Label label => LabelText(label),
            Entry entry => entry.Text,
            Button => null,
            _ => null,
        };
        if (!string.IsNullOrWhiteSpace(text))
            yield return text.Trim();
        foreach (var child in Children(element))
        foreach (var childText in Texts(child))
            yield return childText;
    }

    private static string CellText(Cell cell) => cell switch
    {
        null => null,
        TextCell text => string.IsNullOrEmpty(text.Detail) ? text.Text : $"{text.Text} | {text.Detail}",
        SwitchCell toggle => $"{toggle.Text}: {(toggle.On ? "on" : "off")}",
        EntryCell entry => Field(entry.Label, entry.Text),
        ViewCell view when view.View != null => string.Join(" | ", Texts(view.View)),
        _ => cell.ToString(),
    };

    private static string LabelText(Label label) => label.FormattedText != null ? label.FormattedText.ToString() : label.Text;

    private static string Field(string caption, string value)
        => (string.IsNullOrEmpty(caption) ? "" : $"\"{caption}\" ") + (string.IsNullOrEmpty(value) ? "(empty)" : value);

    // An icon-only button: its accessible name (what a screen reader says), then its image.
    private static string Described(Element element, string image)
        => AutomationProperties.GetName(element) is { Length: > 0 } name ? $"{name} {image}".Trim() : image;

    private static string FileName(ImageSource source) => source switch
    {
        FileImageSource file => "(" + file.File + ")",
        null => "",
        _ => "(image)",
    };

    private static Action Enabled(VisualElement element, Action action)
        => () =>
        {
            if (element != null && !element.IsEnabled)
                throw new InvalidOperationException("it is disabled");
            action();
        };

    private static void Press(IButtonController button)
    {
        button.SendPressed();
        button.SendReleased();
        button.SendClicked();
    }

    // Typing: the field gets the focus, the text, the keyboard's Done, and loses the focus, as on a device.
    private static void TypeInto(VisualElement field, Action setText, Action done)
    {
        // The text changes in one step, so TextChanged fires once and the field's MaxLength is not
        // applied; on a device the text changes key by key and the renderer keeps it within
        // MaxLength.
        var controller = (IVisualElementController)field;
        controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        setText();
        done();
        controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
    }

    private static int Choose(IReadOnlyList<string> options, string value)
    {
        var index = options.ToList().FindIndex(o => string.Equals(o, value, StringComparison.CurrentCultureIgnoreCase));
        if (index < 0)
            index = options.ToList().FindIndex(o => o != null && o.StartsWith(value, StringComparison.CurrentCultureIgnoreCase));
        if (index < 0 && int.TryParse(value, out var number) && number >= 1 && number <= options.Count)
            index = number - 1;
        if (index < 0)
            throw new ArgumentException($"no option \"{value}\"");
        return index;
    }
}
