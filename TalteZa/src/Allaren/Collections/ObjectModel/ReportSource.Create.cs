using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Modules.CRM.Clients.Data.Repositories;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// A list's items read by the repository of its arguments: the repository interface whose asynchronous GetList takes the
    /// arguments' type (the current unit's repository, <see cref="AllarenUnitOfWork"/>); each record read is made an item by the item's constructor.
    /// </summary>
    public static class ReportSource
    {
        public static ReportSource<object, TItem> Create<TItem>(Func<ListArgs> argsProvider)
        {
            return new ReportSource<object, TItem>(async _ =>
            {
                var args = argsProvider();
                var getList = typeof(ReportSource).Assembly.GetTypes()
                    .Where(x => x.IsInterface)
                    .Select(x => x.GetMethod("GetList", new[] { args.GetType() }))
                    .First(x => x != null && typeof(Task).IsAssignableFrom(x.ReturnType));
                var repository = typeof(AllarenUnitOfWork).GetMethod(nameof(AllarenUnitOfWork.GetRepository)).MakeGenericMethod(getList.DeclaringType).Invoke(AllarenUnitOfWork.Instance, null);
                var task = (Task)getList.Invoke(repository, new object[] { args });
                await task.ConfigureAwait(false);
                return (IList<object>)((IEnumerable)task.GetType().GetProperty(nameof(Task<object>.Result)).GetValue(task)).Cast<object>().ToList();
            }, x => (TItem)Activator.CreateInstance(typeof(TItem), x));
        }
    }
}
