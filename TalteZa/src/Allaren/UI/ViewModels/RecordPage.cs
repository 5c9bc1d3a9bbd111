/*
 * Defines record pages: lazily supplied views shown on a record's form, bound to the owning
 * entity's RecordPageInfoVM. A page stores a ViewProvider that builds its view on request. Once
 * SetRecordPageInfo has linked a page info, View and Execute pass through to it.
 * RecordPageAttribute marks page properties with an order, a group and load-on-start settings.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.UI.Forms;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    public class RecordPageAttribute : UIBrowsableAttribute
    {
        public int Order { get; set; }
        public string Group { get; set; }
        public bool LoadOnStart { get; set; }
        public string LoadOnStartProperty { get; set; }
        /// <summary>
        /// CallerLineNumber defaults Order to the source line where the attribute is applied, so
        /// pages without an explicit order sort by where they are declared.
        /// </summary>
        public RecordPageAttribute([System.Runtime.CompilerServices.CallerLineNumber] int order = 0, string group = null) : base(false)
        {
            Order = order;
            Group = group;
        }
    }

    public abstract class RecordPage<T> : IRecordPage where T : class
    {


        public abstract T View { get; }
        protected internal System.Func<Task<T>> ViewProvider { get; protected set; }
        /// <summary>
        /// Adapts the typed provider to the untyped interface by awaiting it and returning the view
        /// as object.
        /// </summary>
        Func<Task<object>> IRecordPage.ViewProvider => async () => await ViewProvider();
        protected internal string PropertyName { get; protected set; }

        protected RecordPage()
        {

        }

        public abstract Task Execute(Func<T, Task> action);

        public abstract Task Execute(Action<T> action);





    }

    public partial class RecordPage<TOwnerEntity, T> : RecordPage<T>, IRecordPageWithOwnerEntity<TOwnerEntity>
    where TOwnerEntity : class, ILogicEntity, new()
    where T : class
    {
        private RecordPageInfoVM<TOwnerEntity> _pageInfo;

        /// <summary>
        /// Null until SetRecordPageInfo is called, or when the page info's view is not a T.
        /// </summary>
        override public T View => _pageInfo?.View as T;

        internal RecordPage(Func<T> viewProvider)
        {
            VendoGuard.ArgumentNotNull(viewProvider, nameof(viewProvider));

            // The synchronous provider runs only when ViewProvider is invoked, and its result is
            // wrapped in a completed task.
            this.ViewProvider = () => Task.FromResult(viewProvider());
        }
        internal RecordPage(Func<Task<T>> viewProvider)
        {
            VendoGuard.ArgumentNotNull(viewProvider, nameof(viewProvider));

            this.ViewProvider = viewProvider;
        }

        override public async Task Execute(Func<T, Task> action)
        {
            VendoGuard.ArgumentNotNull(action, nameof(action));

            // SetRecordPageInfo must have been called first; otherwise _pageInfo is null and this
            // throws. The view is cast to T, so a non-T view arrives as null.
            await _pageInfo.Execute(x => action(x as T));
        }

        override public async Task Execute(Action<T> action)
        {
            VendoGuard.ArgumentNotNull(action, nameof(action));

            // Adapts the synchronous action into the asynchronous form that the page info expects.
            await _pageInfo.Execute(x =>
            {
                action(x as T);
                return Task.CompletedTask;
            });
        }


    }
}
