using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX;
using FenraNix.UI.Adapters;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// The items of a scheduler: the models of a period read by the source and turned into items by the selector.
    /// </summary>
    public class SchedulerDataSource<TModel, TItem> : SchedulerDataSource, ISchedulerDataSource
    {
        private readonly Func<DateTimeInterval, Task<IList<TModel>>> _source;
        private readonly Func<TModel, TItem> _selector;
        private DateTimeInterval? _interval;

        /// <summary>The items of the period loaded last.</summary>
        public IList<TItem> Items { get; private set; } = new List<TItem>();

        public SchedulerDataSource(Func<DateTimeInterval, Task<IList<TModel>>> source, Func<TModel, TItem> selector)
        {
            _source = source;
            _selector = selector;
        }

        public async Task<IEnumerable> LoadItemsAsync(DateTime start, DateTime end)
        {
            _interval = new DateTimeInterval(start, end);
            Items = (await _source(_interval.Value) ?? new List<TModel>()).Select(_selector).ToList();
            OnItemsLoaded();
            return Items;
        }

        public override void Reload()
        {
            if (!ReloadSuspended && _interval != null)
                _ = LoadItemsAsync(_interval.Value.Start, _interval.Value.End);
        }
    }
}
