/*
 * Creates record pages for one owner entity type on first use and caches each one in a field the
 * caller passes by ref. Each overload accepts a different way of building the view, and each
 * returns the existing page if one is already there.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    public class RecordPageFactory<TOwnerEntity> where TOwnerEntity : class, ILogicEntity, new()
    {
        /// <summary>
        /// If page is non-null it is returned unchanged; otherwise a new page is assigned to the
        /// caller's field and returned.
        /// </summary>
        public RecordPage<T> Create<T>(ref RecordPage<T> page, Func<T> viewProvider)
            where T : class
            => page ?? (page = new RecordPage<TOwnerEntity, T>(viewProvider));

        public RecordPage<T> Create<T>(ref RecordPage<T> page, Func<Task<T>> viewProvider)
            where T : class
            => page ?? (page = new RecordPage<TOwnerEntity, T>(viewProvider));

        /// <summary>
        /// Building the view is left to VendoAsyncClassFactory.Create with the initializer, which
        /// runs only when the page's ViewProvider is invoked.
        /// </summary>
        public RecordPage<T> Create<T>(ref RecordPage<T> page, Action<T> viewInitializer)
            where T : class, IInitializeAsync, new()
            => page ?? (page = new RecordPage<TOwnerEntity, T>(async () => await VendoAsyncClassFactory.Create(viewInitializer)));

        public RecordPage<T> Create<T>(ref RecordPage<T> page, Func<T, Task> viewInitializer)
            where T : class, IInitializeAsync, new()
            => page ?? (page = new RecordPage<TOwnerEntity, T>(async () => await VendoAsyncClassFactory.Create(viewInitializer)));
    }
}
