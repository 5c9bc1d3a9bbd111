/*
 * Turns an untyped appointments source and an untyped resources source into SchedulerDataItem and
 * SchedulerDataResource objects, reading each member through the SchedulerControlMapping.
 * Resources are built once, in the constructor. Items are built by PrepareAsync and kept both as
 * the Items list and in a RangeTree keyed by Start and End, which GetItems queries. RefreshItems
 * drops that cache so the next PrepareAsync rebuilds it, and RefreshItem resyncs one cached item
 * from its source object. GetChanges and GetNewChanges express edits as values keyed by mapped
 * member names, to be written back to the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.Collections;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Controls;

namespace FenraNix.UI.Adapters
{
    public class SchedulerDataSourceAdapter
    {
        #region Fields

        /// <summary>
        /// Set by CreateItem's catch the first time an item lacks a DateTime Start or End. Because
        /// that WarningException is caught there, such items are skipped either way. The flag is
        /// never cleared, not even by RefreshItems.
        /// </summary>
        private bool _ignoreException;

        private readonly object _appointmentsDataSource;
        private readonly object _resourcesDataSource;
        /// <summary>
        /// True once PrepareItems has filled the cache. For a plain IEnumerable source it stops
        /// PrepareAsync from re-reading on every call until RefreshItems clears it.
        /// </summary>
        private bool _itemsPrepared;

        #endregion

        #region Properties

        private SchedulerControlMapping Mapping { get; }

        /// <summary>
        /// Starts empty and is replaced as a whole by PrepareItems or RefreshItems, never changed
        /// in place.
        /// </summary>
        public IList<SchedulerDataItem> Items { get; private set; } = Array.Empty<SchedulerDataItem>();
        /// <summary>
        /// Null only until the constructor's RefreshResources call assigns the list.
        /// </summary>
        public IList<SchedulerDataResource> Resources { get; private set; } = null;

        /// <summary>
        /// Interval index over the same items as Items; GetItems queries it.
        /// </summary>
        private RangeTree<DateTime, SchedulerDataItem> _items = CreateItemsRangeCollection();

        #endregion

        #region Constructors

        public SchedulerDataSourceAdapter(SchedulerControlMapping mapping, object appointmentsDataSource, object resourcesDataSource)
        {
            Mapping = mapping;
            _appointmentsDataSource = appointmentsDataSource;
            _resourcesDataSource = resourcesDataSource;

            // RefreshResources is private and called only here, so later changes to the resource
            // source are not picked up by this instance.
            RefreshResources();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the cache and _itemsPrepared, so Items stays empty until the next PrepareAsync
        /// reloads it.
        /// </summary>
        public void RefreshItems()
        {
            Items = Array.Empty<SchedulerDataItem>();
            _items = CreateItemsRangeCollection();
            _itemsPrepared = false;
        }

        /// <summary>
        /// Any IEnumerable source, even an empty one, is used as is, with null entries skipped. Any
        /// other value, including null, yields one resource with DefaultResourceId and an empty
        /// caption, which matches the id CreateItem gives items when there is no resource source.
        /// </summary>
        private void RefreshResources()
        {
            var resources = new List<SchedulerDataResource>();
            if (_resourcesDataSource is IEnumerable items)
            {
                foreach (var item in items)
                {
                    if (item == null)
                        continue;

                    resources.Add(CreateResource(item));
                }
            }
            else
            {
                resources.Add(new SchedulerDataResource(null, SchedulerDataResource.DefaultResourceId, string.Empty));
            }

            Resources = resources;
        }

        /// <summary>
        /// Compares the requested position with the item's cached values and records only the
        /// values that differ, keyed by mapped member names. For example, moving an item in time on
        /// the same resource gives Start and End entries but no resource id entry. The item itself
        /// is not modified.
        /// </summary>
        public DataChanges GetChanges(SchedulerDataItem item, object resourceId, DateTime start, DateTime end)
        {
            var result = new DataChanges();

            if (item.Start != start) result.Properties[Mapping.ItemStart.MemberName] = start;
            if (item.End != end) result.Properties[Mapping.ItemEnd.MemberName] = end;
            // object.Equals compares boxed ids by value and handles null, so a boxed 1 equals
            // another boxed 1 where == would compare references.
            if (!object.Equals(item.ResourceId, resourceId)) result.Properties[Mapping.ItemResourceId.MemberName] = resourceId;

            return result;
        }
        /// <summary>
        /// Start and End are always included. The resource id is added only when given, so a null
        /// resourceId leaves that member out.
        /// </summary>
        public DataChanges GetNewChanges(object resourceId, DateTime start, DateTime end)
        {
            var result = new DataChanges
            {
                Properties =
                {
                    [Mapping.ItemStart.MemberName] = start,
                    [Mapping.ItemEnd.MemberName] = end,
                }
            };
            if (resourceId != null)
                result.Properties[Mapping.ItemResourceId.MemberName] = resourceId;

            return result;
        }

        /// <summary>
        /// An ISchedulerDataSource is asked for the window on every call and the cache is replaced.
        /// A plain IEnumerable is read whole once and start and end are ignored until RefreshItems
        /// runs. Anything else leaves the cache as it is. The loader test comes first, so a source
        /// that is also IEnumerable is still loaded by window.
        /// </summary>
        public async Task PrepareAsync(DateTime start, DateTime end)
        {
            if (_appointmentsDataSource is ISchedulerDataSource dataSource)
            {
                var rawItems = await dataSource.LoadItemsAsync(start, end);
                PrepareItems(rawItems);
            }
            else if (!_itemsPrepared && _appointmentsDataSource is IEnumerable)
                PrepareItems((IEnumerable)_appointmentsDataSource);
        }
        /// <summary>
        /// Answers from the tree built by the last PrepareItems, so it sees only what the last
        /// PrepareAsync loaded.
        /// </summary>
        public IList<SchedulerDataItem> GetItems(DateTime start, DateTime end)
        {
            return _items[start, end];
        }
        /// <summary>
        /// Re-reads the source object behind task and updates the cached copy in place. It returns
        /// separate flags so a caller can tell a move in time or resource from a content change.
        /// With refreshInterval false, Start, End and ResourceId are left untouched.
        /// </summary>
        public (bool IntervalChanged, bool DataChanged) RefreshItem(SchedulerDataItem task, bool refreshInterval)
        {
            var item = task.Item;
            var intervalChanged = false;
            var dataChanged = false;

            if (refreshInterval)
            {
                // A mapped value that is not a DateTime is skipped and not counted as a change; in
                // CreateItem the same case drops the item.
                if (Mapping.ItemStart[item] is DateTime s && task.Start != s)
                {
                    task.Start = s;
                    intervalChanged = true;
                }
                if (Mapping.ItemEnd[item] is DateTime e && task.End != e)
                {
                    task.End = e;
                    intervalChanged = true;
                }

                // Unlike Start and End, the resource id is taken as is, so a null mapped value is
                // written onto the task and counts as a move.
                var rid = Mapping.ItemResourceId[item];
                if (!object.Equals(task.ResourceId, rid))
                {
                    task.ResourceId = rid;
                    intervalChanged = true;
                }
            }

            // Uses the same fallback to the source's ToString as CreateItem, so an unchanged
            // source yields equal text and reports no change.
            var subject = Mapping.ItemSubject.TryGetValue(item, out var dt)
                                    ? dt?.ToString()
                                    : item.ToString();
            if (task.Subject != subject)
            {
                task.Subject = subject;
                dataChanged = true;
            }

            var description = Mapping.ItemDescription[item]?.ToString();
            if (task.Description != description)
            {
                task.Description = description;
                dataChanged = true;
            }

            // Colour and percent are updated only when the mapping yields a value of the right
            // type. A null or other value keeps the old one instead of resetting to CreateItem's
            // defaults, UIColor.Default and 0.
            if (Mapping.ItemColor[item] is UIColor color && task.Color != color)
            {
                task.Color = color;
                dataChanged = true;
            }

            if (Mapping.ItemPercentComplete[item] is double percentComplete && task.PercentComplete != percentComplete)
            {
                task.PercentComplete = percentComplete;
                dataChanged = true;
            }

            return (intervalChanged, dataChanged);
        }

        /// <summary>
        /// Returns null to skip an item: when the mapped resource id is null, or when Start or End
        /// is not a DateTime. The id falls back to the source object when the mapped id is null.
        /// With a null resource source, every item gets DefaultResourceId, so it belongs to the
        /// single default resource.
        /// </summary>
        private SchedulerDataItem CreateItem(object item)
        {
            try
            {
                var id = Mapping.ItemId[item] ?? item;
                var rid = _resourcesDataSource != null ? Mapping.ItemResourceId[item] : SchedulerDataResource.DefaultResourceId;
                if (rid == null)
                    return null;
                var start = Mapping.ItemStart[item];
                if (!(start is DateTime startTime))
                {
                    // Once the first bad item has set _ignoreException, later bad items return
                    // here directly instead of going through the throw and catch.
                    if (_ignoreException)
                        return null;

                    throw new WarningException($"Scheduler task of type '{item.GetType().Name}' has no 'Start' member with type '{nameof(DateTime)}'");
                }
                var end = Mapping.ItemEnd[item];
                if (!(end is DateTime endTime))
                {
                    if (_ignoreException)
                        return null;

                    throw new WarningException($"Scheduler task of type '{item.GetType().Name}' has no 'End' member with type '{nameof(DateTime)}'");
                }

                return new SchedulerDataItem(item, id, rid, startTime, endTime)
                {
                    Subject = Mapping.ItemSubject.TryGetValue(item, out var subject)
                                    ? subject?.ToString()
                                    : item.ToString(),
                    Description = Mapping.ItemDescription[item]?.ToString(),
                    Color = Mapping.ItemColor[item] is UIColor color ? color : UIColor.Default,
                    PercentComplete = Mapping.ItemPercentComplete[item] is double percentComplete ? percentComplete : 0d
                };
            }
            catch (WarningException)
            {
                // Exceptions of other types are not caught here and pass through to the caller of
                // PrepareItems.
                _ignoreException = true;
                return null;
            }
        }
        /// <summary>
        /// The id falls back to the source object, and the caption falls back to ToString and then
        /// to an empty string, so Caption is never null.
        /// </summary>
        private SchedulerDataResource CreateResource(object item)
        {
            var id = Mapping.ResourceId[item] ?? item;
            var caption = Mapping.ResourceCaption[item]?.ToString() ?? item.ToString() ?? string.Empty;

            return new SchedulerDataResource(item, id, caption);
        }
        /// <summary>
        /// Each tree indexes items by their Start and End properties. Every reload makes a fresh
        /// tree.
        /// </summary>
        private static RangeTree<DateTime, SchedulerDataItem> CreateItemsRangeCollection()
        {
            return new RangeTree<DateTime, SchedulerDataItem>(x => x.Start, x => x.End);
        }

        /// <summary>
        /// Builds the new list and tree in locals and assigns them together at the end, so an
        /// exception mid-loop leaves the previous Items and _items in place. Null entries and items
        /// CreateItem rejects are left out of both.
        /// </summary>
        private void PrepareItems(IEnumerable rawItems)
        {
            var items = new List<SchedulerDataItem>();
            var itemsRange = CreateItemsRangeCollection();

            foreach (var item in rawItems)
            {
                if (item == null)
                    continue;

                var resourceItem = CreateItem(item);

                if (resourceItem != null)
                {
                    items.Add(resourceItem);
                    itemsRange.Add(resourceItem);
                }
            }

            Items = items;
            _items = itemsRange;
            _itemsPrepared = true;
        }


        #endregion
    }
}
