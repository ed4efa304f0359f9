// Stands in for the phone platform project: what the phone's screen shows, read from the visible page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Maps = Xamarin.Forms.Maps;

namespace MibeBex.Host
{
    /// <summary>One thing on the screen a user can see or act on, numbered in depth-first order.</summary>
    public class ScreenElement
    {
        public int Number { get; internal set; }

        /// <summary>"entry", "searchbar", "button", "label", "tap", "switch", "list", "row", "cell", "toolbar", "tab", "map", "pin".</summary>
        public string Kind { get; internal set; }

        public string Text { get; internal set; }

        /// <summary>The Element (a row's Cell, a tab's Page), ToolbarItem or Pin.</summary>
        public object Target { get; internal set; }

        /// <summary>The list (rows) or table (cells) it belongs to, and its index there.</summary>
        public View Owner { get; internal set; }

        public int Row { get; internal set; }

        public int Section { get; internal set; }

        public bool Nested { get; internal set; }

        /// <summary>The app's own images a row or an image button shows (they mark a state: chosen, favourite), or "".</summary>
        public string State { get; internal set; } = "";

        public override string ToString() => (Nested ? "    " : "") + "[" + Number + "] " + Kind + (Kind == "row" ? " " + Row + ":" : "") + " " + Text + State;
    }

    public static class Screen
    {
        static readonly ConditionalWeakTable<ListView, Dictionary<object, Cell>> cells = new ConditionalWeakTable<ListView, Dictionary<object, Cell>>();

        /// <summary>
        /// The cell of each item of the list, as a renderer would create it: from the ItemTemplate (or the
        /// selector's template) with the item as BindingContext and the list as Parent. Kept per item.
        /// </summary>
        public static List<Cell> Cells(ListView list)
        {
            return (list.ItemsSource ?? new object[0]).Cast<object>().Select(item => CellFor(list, item)).ToList();
        }

        public static Cell CellFor(ListView list, object item)
        {
            // A platform renderer builds cells only for the rows it shows. Here every item gets a
            // cell, kept while the list lives. Keys compare by reference, so two equal but
            // distinct items get separate cells, and a null item is keyed by the list itself, so
            // all null items of one list share one cell.
            var known = cells.GetValue(list, _ => new Dictionary<object, Cell>(ReferenceEqualityComparer.Instance));
            var key = item ?? list;
            if (known.TryGetValue(key, out var cell))
                return cell;
            var template = list.ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            cell = template == null ? new TextCell { Text = item?.ToString() } : (Cell)template.CreateContent();
            cell.BindingContext = item;
            cell.Parent = list;
            known[key] = cell;
            return cell;
        }

        /// <summary>The texts an element shows (labels, text cells, entries, buttons), depth-first.</summary>
        public static List<string> Texts(Element root)
        {
            var texts = new List<string>();
            void Walk(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                var text = e is Label l ? LabelText(l) : e is Button b ? b.Text : e is Entry en ? en.Text : e is SearchBar sb ? sb.Text
                    : e is TextCell t ? string.Join(" ", t.Text, t.Detail).Trim() : null;
                if (!string.IsNullOrEmpty(text))
                    texts.Add(text);
                foreach (var child in e.LogicalChildren)
                    Walk(child);
            }
            Walk(root);
            return texts;
        }

        /// <summary>The elements of the visible page (the last of the chain), with tabs and toolbar items of its containers.</summary>
        public static List<ScreenElement> Elements(IReadOnlyList<Page> chain)
        {
            var list = new List<ScreenElement>();
            if (chain.Count == 0)
                return list;
            void Add(string kind, string text, object target, bool nested = false, View owner = null, int row = 0, int section = 0)
            {
                list.Add(new ScreenElement { Number = list.Count, Kind = kind, Text = text, Target = target, Nested = nested, Owner = owner, Row = row, Section = section });
                if (kind == "row" || kind == "tap" && text == target.GetType().Name)
                    list[list.Count - 1].State = Images((Element)target);
            }
            void Walk(Element e, bool nested)
            {
                if (e is VisualElement ve && !ve.IsVisible)
                    return;
                switch (e)
                {
                    case Entry entry:
                        Add("entry", Quote(entry.Placeholder) + " = " + Quote(entry.Text) + (entry.IsPassword ? " (password)" : ""), e, nested);
                        return;
                    case SearchBar bar:
                        Add("searchbar", Quote(bar.Placeholder) + " = " + Quote(bar.Text), e, nested);
                        return;
                    case Button button:
                        Add("button", Quote(button.Text) + (button.IsEnabled ? "" : " (disabled)"), e, nested);
                        return;
                    case Switch sw:
                        Add("switch", sw.IsToggled ? "on" : "off", e, nested);
                        return;
                    case Label label:
                        var text = LabelText(label);
                        if (HasTap(label))
                            Add("tap", Quote(text), e, nested);
                        else if (!nested && !string.IsNullOrEmpty(text))
                            Add("label", Quote(text), e, nested);
                        return;
                    case ListView lv:
                        var rows = Cells(lv);
                        Add("list", rows.Count + " rows" + (lv.IsRefreshing ? " (refreshing)" : ""), e, nested);
                        for (int r = 0; r < rows.Count; r++)
                        {
                            var menu = rows[r].ContextActions.Select((m, k) => k + " " + m.Text).ToList();
                            Add("row", string.Join(" | ", Texts(rows[r])) + (menu.Count > 0 ? "   menu: " + string.Join(", ", menu) : ""), rows[r], true, lv, r);
                            Walk(rows[r], true);
                        }
                        return;
                    case TableView table:
                        int s = 0;
                        foreach (var section in table.Root)
                        {
                            int r = 0;
                            foreach (var cell in section)
                            {
                                Add("cell", string.Join(" | ", Texts(cell)), cell, nested, table, r, s);
                                Walk(cell, true);
                                r++;
                            }
                            s++;
                        }
                        return;
                    case Maps.Map map:
                        // With no map renderer, VisibleRegion is never reported and stays null, so
                        // the center comes from the last MoveToRegion and is marked "(not shown
                        // yet)".
                        var region = map.VisibleRegion ?? map.LastMoveToRegion;
                        Add("map", region == null ? "" : region.Center.Latitude.ToString(CultureInfo.InvariantCulture) + "," + region.Center.Longitude.ToString(CultureInfo.InvariantCulture) + (map.VisibleRegion == null ? " (not shown yet)" : ""), e, nested);
                        foreach (var pin in map.Pins)
                            Add("pin", Quote(pin.Label) + " " + pin.Address, pin, true, map);
                        return;
                    case View view when HasTap(view):
                        var inside = Texts(view);
                        Add("tap", inside.Count > 0 ? Quote(string.Join(" | ", inside)) : view.GetType().Name, e, nested);
                        break;
                }
                foreach (var child in e.LogicalChildren)
                    Walk(child, nested);
            }
            var page = chain[chain.Count - 1];
            if (!(page is PopupPage))
            {
                foreach (var tabbed in chain.OfType<TabbedPage>())
                    foreach (var tab in tabbed.Children)
                        Add("tab", Quote(tab.Title) + " " + tab.GetType().Name + (tab == tabbed.CurrentPage ? " (selected)" : ""), tab);
                foreach (var p in chain)
                    foreach (var item in p.ToolbarItems)
                        Add("toolbar", Quote(item.Text ?? (item.IconImageSource as FileImageSource)?.File), item);
            }
            Walk(page, false);
            return list;
        }

        public static string Describe(IReadOnlyList<Page> chain, IEnumerable<ScreenElement> elements)
        {
            var text = new StringBuilder();
            text.AppendLine("page: " + PageName(chain));
            foreach (var e in elements)
                text.AppendLine(e.ToString());
            return text.ToString();
        }

        /// <summary>"TypeName Title" of the visible page; the title falls back to its containers'.</summary>
        public static string PageName(IReadOnlyList<Page> chain)
        {
            if (chain.Count == 0)
                return "(none)";
            var title = chain.Reverse().Select(p => p.Title).FirstOrDefault(t => !string.IsNullOrEmpty(t));
            return chain[chain.Count - 1].GetType().Name + " " + title;
        }

        /// <summary>" [a.png ...]": the embedded-resource images shown (visible, not scaled to 0) in the element.</summary>
        static string Images(Element root)
        {
            var names = new List<string>();
            void Walk(Element e)
            {
                if (e is VisualElement v && (!v.IsVisible || v.Scale == 0))
                    return;
                if (e is Image image && image.Source is FFImageLoading.Forms.EmbeddedResourceImageSource source)
                    names.Add(string.Join(".", source.Uri.OriginalString.Split('.').TakeLast(2)));
                foreach (var child in e.LogicalChildren)
                    Walk(child);
            }
            Walk(root);
            return names.Count == 0 ? "" : " [" + string.Join(" ", names) + "]";
        }

        public static string LabelText(Label label) => label.Text ?? label.FormattedText?.ToString();

        public static bool HasTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static string Quote(string text) => "\"" + text + "\"";
    }
}
