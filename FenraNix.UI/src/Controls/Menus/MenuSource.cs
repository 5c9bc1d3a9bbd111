/*
 * Holds a menu as a list of sections and reshapes menu item trees. Merge joins menus section by
 * section into new sections that share the original items. MergeGroupsByCaption folds groups with
 * the same caption together at every depth, building new groups. RebuildWithMinimumGroupLevel
 * wraps loose items in groups made by the caller until every item lies deep enough, and rewrites
 * the Items lists of the existing groups it passes through.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// A menu by sections; a window's menu controller merges the menus of its views.
    /// </summary>
    public class MenuSource
    {
        public IList<MenuSourceSection> Sections { get; }

        public MenuSource(IList<MenuSourceSection> sections)
        {
            Sections = sections ?? new List<MenuSourceSection>();
        }

        /// <summary>
        /// Merges menus: one section per command section, with the items of all menus in order.
        /// </summary>
        public static MenuSource Merge(IEnumerable<MenuSource> menus)
        {
            var sections = new List<MenuSourceSection>();
            // Null menus are skipped, and sections keep the order in which they first appear.
            foreach (var section in menus.Where(x => x != null).SelectMany(x => x.Sections))
            {
                // Sections match by equality of Section; e.g. two menus that each have a toolbar
                // section give one toolbar section holding the first menu's items, then the
                // second's.
                var target = sections.FirstOrDefault(x => x.Section == section.Section);
                if (target == null)
                    sections.Add(target = new MenuSourceSection(section.Section, new List<MenuSourceItem>()));

                foreach (var item in section.Items)
                    target.Items.Add(item);
            }
            return new MenuSource(sections);
        }

        /// <summary>
        /// Groups with the same caption become one group holding the items of all of them.
        /// </summary>
        public static IList<MenuSourceItem> MergeGroupsByCaption(IList<MenuSourceItem> items)
        {
            var result = new List<MenuSourceItem>(items.Count);
            var groups = new Dictionary<string, MenuSourceGroup>();
            foreach (var item in items)
            {
                // Groups without a caption are kept as they are and never merged.
                if (item is MenuSourceGroup group && group.Caption != null)
                {
                    if (groups.TryGetValue(group.Caption, out var merged))
                    {
                        foreach (var child in group.Items)
                            merged.Items.Add(child);
                        continue;
                    }

                    // The first group's items are copied, so the input group's list is not
                    // changed; the merged group takes icon, color, order and metadata from the
                    // first group with that caption, and later groups only add items.
                    merged = new MenuSourceGroup(group.Caption, new List<MenuSourceItem>(group.Items)) { Icon = group.Icon, Color = group.Color, Order = group.Order, Metadata = group.Metadata };
                    groups.Add(group.Caption, merged);
                    result.Add(merged);
                }
                else result.Add(item);
            }

            // Each merged group's items are merged in turn, so groups folded together also fold
            // their own subgroups; e.g. two "Edit" groups each holding a "Find" group give one
            // Edit with one Find.
            foreach (var group in groups.Values)
            {
                var mergedItems = MergeGroupsByCaption(group.Items);
                group.Items.Clear();
                foreach (var child in mergedItems)
                    group.Items.Add(child);
            }

            return result;
        }

        /// <summary>
        /// Puts items that stand above the given group level into groups made by createGroup, so that every item lies at least that deep.
        /// </summary>
        public static IList<MenuSourceItem> RebuildWithMinimumGroupLevel(IList<MenuSourceItem> items, int minimumLevel, Func<int, IList<MenuSourceItem>, MenuSourceGroup> createGroup)
        {
            // Levels count from 0 at the top list; a minimumLevel of 0 or less returns the items
            // unchanged.
            return Rebuild(items, 0);

            IList<MenuSourceItem> Rebuild(IList<MenuSourceItem> levelItems, int level)
            {
                // At a deep enough level the same list is returned, which the caller detects by
                // reference and leaves that group untouched.
                if (level >= minimumLevel)
                    return levelItems;

                var result = new List<MenuSourceItem>();
                List<MenuSourceItem> loose = null;
                foreach (var item in levelItems)
                {
                    if (item is MenuSourceGroup group)
                    {
                        var children = Rebuild(group.Items, level + 1);
                        // A group's Items are replaced in place only when the recursion built a
                        // new list for them.
                        if (!ReferenceEquals(children, group.Items))
                        {
                            group.Items.Clear();
                            foreach (var child in children)
                                group.Items.Add(child);
                        }
                        result.Add(group);
                    }
                    else (loose ??= new List<MenuSourceItem>()).Add(item);
                }

                // Loose items go into one new group placed after the existing groups and are
                // wrapped again until deep enough; e.g. minimumLevel 2 with a top-level button b
                // gives createGroup(0, [createGroup(1, [b])]).
                if (loose != null)
                    result.Add(createGroup(level, Rebuild(loose, level + 1)));

                return result;
            }
        }
    }
}
