using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Collections.ObjectModel;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// The items of a list: models loaded by <c>source</c> (given the search text; an asynchronous source runs off the
    /// calling thread) and shown through items made by <c>selector</c>, each model's once, in order, when the query has run.
    /// The items load on first use (<see cref="LazyList{T}"/>); <see cref="Refresh"/> loads them again.
    /// </summary>
    public class ReportSource<TModel, TItem> : LazyList<TItem>, IReportSource
    {
        private readonly Func<string, IEnumerable<TModel>> m_source;
        private readonly Func<TModel, TItem> m_selector;
        private TItem[] m_items;

        public ReportSource(Func<string, IEnumerable<TModel>> source, Func<TModel, TItem> selector)
            : this(source, selector, 100)
        {
        }

        public ReportSource(Func<string, IList<TModel>> source, Func<TModel, TItem> selector, int maxDataLimit = 100)
            : this(source == null ? null : (Func<string, IEnumerable<TModel>>)(x => source(x)), selector, maxDataLimit)
        {
        }

        public ReportSource(Func<string, Task<IEnumerable<TModel>>> source, Func<TModel, TItem> selector)
            : this(FromAsync(source), selector, 100)
        {
        }

        public ReportSource(Func<string, Task<IList<TModel>>> source, Func<TModel, TItem> selector, int loadWindowSize = 100)
            : this(FromAsync(source == null ? null : async x => (IEnumerable<TModel>)await source(x)), selector, loadWindowSize)
        {
        }

        /// <summary>A source whose records pass <paramref name="modelsFilter"/> (null: all) before the list shows them.</summary>
        public ReportSource(Func<string, Task<IList<TModel>>> source, Func<TModel, TItem> selector, int loadWindowSize, Func<IList<TModel>, IList<TModel>> modelsFilter)
            : this(source == null ? null : async x => modelsFilter == null ? await source(x) : modelsFilter(await source(x)), selector, loadWindowSize)
        {
        }

        public ReportSource(Func<string, Task<List<TModel>>> source, Func<TModel, TItem> selector)
            : this(FromAsync(source == null ? null : async x => (IEnumerable<TModel>)await source(x)), selector, 100)
        {
        }

        /// <summary>A source that also takes the names of the properties the list shows (null: all).</summary>
        public ReportSource(Func<string, string[], Task<IList<TModel>>> source, Func<TModel, TItem> selector, int loadWindowSize = 100)
            : this(FromAsync(source == null ? null : async x => (IEnumerable<TModel>)await source(x, null)), selector, loadWindowSize)
        {
        }

        private ReportSource(Func<string, IEnumerable<TModel>> source, Func<TModel, TItem> selector, int loadWindowSize)
            : base(loadWindowSize)
        {
            m_source = source ?? throw new ArgumentNullException(nameof(source));
            m_selector = selector ?? throw new ArgumentNullException(nameof(selector));
        }

        private static Func<string, IEnumerable<TModel>> FromAsync(Func<string, Task<IEnumerable<TModel>>> source)
        {
            if (source == null)
                return null;
            return x => Task.Run(() => source(x)).GetAwaiter().GetResult();
        }

        public string SearchText { get; set; }

        /// <summary>Raised when the items should be shown again (<see cref="RequestRefresh"/>).</summary>
        public event EventHandler RefreshRequested;

        protected override int LoadCore(ref TItem[] collection, int index, int count)
        {
            if (m_items == null)
                m_items = Load();

            collection = m_items;
            return Math.Max(0, Math.Min(count, m_items.Length - index));
        }

        /// <summary>Runs the query, then makes each record's item once, in the records' order.</summary>
        private TItem[] Load()
        {
            var models = (m_source(SearchText) ?? Enumerable.Empty<TModel>()).ToList();
            var items = new TItem[models.Count];
            for (var i = 0; i < items.Length; i++)
                items[i] = m_selector(models[i]);
            return items;
        }

        /// <summary>Loads the items again with the current search text.</summary>
        public void Refresh()
        {
            m_items = Load();
            _list = m_items;
        }

        /// <summary>Loads all the items (the models off the calling thread): again when <paramref name="refresh"/>, else only when not loaded yet.</summary>
        public Task LoadAllAsync(bool refresh) => m_items != null && !refresh ? Task.CompletedTask : Task.Run(Refresh);

        protected void RequestRefresh() => RefreshRequested?.Invoke(this, EventArgs.Empty);
    }
}
