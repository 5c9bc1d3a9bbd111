using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The pages of a record: its properties marked with <see cref="RecordPageAttribute"/> (in their order), each shown as a tab
    /// (<see cref="RecordPageInfoVM{T}"/>: the page's display name, the page's "CanRead" property, its view - made when the pages are first
    /// asked for, for the pages that may be read then).
    /// </summary>
    public partial class RecordVM<T>
    {
        private IList<object> _pages;

        [UITabs("View", "Display"), UILabel(Show = false)]
        public IList<object> Pages => _pages ??= CreatePages();

        private IList<object> CreatePages()
        {
            var pages = new List<object>();
            foreach (var (property, attribute) in GetType().GetProperties()
                         .Select(x => (property: x, attribute: x.GetCustomAttribute<RecordPageAttribute>(true)))
                         .Where(x => x.attribute != null)
                         .OrderBy(x => x.attribute.Order))
            {
                var canRead = GetType().GetProperty(property.Name + "CanRead", typeof(bool));
                // a page given as a RecordPage<TView> makes its view by its own provider and reaches it through the page info
                var page = Activator.CreateInstance(typeof(RecordPageInfoVM<>).MakeGenericType(typeof(T)), property.Name,
                    (Func<Task<object>>)(async () => property.GetValue(this) is IRecordPage recordPage ? await recordPage.ViewProvider() : property.GetValue(this)),
                    canRead == null ? null : (Func<bool>)(() => (bool)canRead.GetValue(this)));
                property.GetValue(this)?.GetType().GetInterface(typeof(IRecordPageWithOwnerEntity<>).Name)?.GetMethod("SetRecordPageInfo").Invoke(property.GetValue(this), new[] { page });
                page.GetType().GetProperty(nameof(RecordPageInfoVM<TalteZa.Entities.Article>.Display)).SetValue(page, property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? property.Name);
                page.GetType().GetProperty(nameof(RecordPageInfoVM<TalteZa.Entities.Article>.LoadOnStart)).SetValue(page, attribute.LoadOnStart);
                page.GetType().GetProperty(nameof(RecordPageInfoVM<TalteZa.Entities.Article>.Owner)).SetValue(page, this);
                if (canRead == null || (bool)canRead.GetValue(this))
                    page.GetType().GetMethod(nameof(RecordPageInfoVM<TalteZa.Entities.Article>.InitializeAsync)).Invoke(page, null);
                pages.Add(page);
            }
            return pages;
        }
    }
}
