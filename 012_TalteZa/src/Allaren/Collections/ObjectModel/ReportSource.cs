using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// The items of a list: models loaded by <c>source</c> (given the search text; an asynchronous source runs off the
    /// calling thread) and shown through items made by <c>selector</c>. The models load on first use and again on <see cref="Refresh"/>.
    /// </summary>
    public class ReportSource<TModel, TItem> : IReportSource, IReadOnlyList<TItem>
    {
        private readonly Func<string, IEnumerable<TModel>> m_source;
        private readonly Func<TModel, TItem> m_selector;
        private List<TItem> m_items;

        public ReportSource(Func<string, IEnumerable<TModel>> source, Func<TModel, TItem> selector)
        {
            m_source = source ?? throw new ArgumentNullException(nameof(source));
            m_selector = selector ?? throw new ArgumentNullException(nameof(selector));
        }

        public ReportSource(Func<string, Task<IEnumerable<TModel>>> source, Func<TModel, TItem> selector)
            : this(FromAsync(source), selector)
        {
        }

        public ReportSource(Func<string, Task<IList<TModel>>> source, Func<TModel, TItem> selector)
            : this(FromAsync(source == null ? null : async x => (IEnumerable<TModel>)await source(x)), selector)
        {
        }

        public ReportSource(Func<string, Task<List<TModel>>> source, Func<TModel, TItem> selector)
            : this(FromAsync(source == null ? null : async x => (IEnumerable<TModel>)await source(x)), selector)
        {
        }

        /// <summary>A source that also takes the names of the properties the list shows (null: all).</summary>
        public ReportSource(Func<string, string[], Task<IList<TModel>>> source, Func<TModel, TItem> selector)
            : this(FromAsync(source == null ? null : async x => (IEnumerable<TModel>)await source(x, null)), selector)
        {
        }

        private static Func<string, IEnumerable<TModel>> FromAsync(Func<string, Task<IEnumerable<TModel>>> source)
        {
            if (source == null)
                return null;
            return x => Task.Run(() => source(x)).GetAwaiter().GetResult();
        }

        public string SearchText { get; set; }

        private List<TItem> Items => m_items ??= (m_source(SearchText) ?? Enumerable.Empty<TModel>()).Select(m_selector).ToList();

        public int Count => Items.Count;

        public TItem this[int index] => Items[index];

        public void Refresh() => m_items = null;

        public IEnumerator<TItem> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
