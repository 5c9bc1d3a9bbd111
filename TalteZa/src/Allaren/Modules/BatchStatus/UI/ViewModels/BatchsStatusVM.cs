/*
 * Lists batch status rows for one article, loaded through ReportSource with the context's
 * ArticleId. Enter opens the focused row's article and refreshes the list once that view's task
 * completes.
 */
using System.Collections;
using Allaren.Collections.ObjectModel;
using Allaren.Modules.BatchStatus.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.BatchStatus.UI.ViewModels
{
    public class BatchsStatusVM : ListVM<BatchStatusListContext, BatchStatusItemVM>
    {
        public BatchsStatusVM(BatchStatusListContext context) : base(context)
        {
            this.EnterAction = async () =>
            {
                // With no focused row there is no article to open, so Enter does nothing.
                if (this.FocusedItem == null)
                    return;
                await AllarenEntityUIManager.ShowAsync<Article>(this.FocusedItem.ArticleID);
                this.TryRefresh(true);
            };
        }

        protected override IList CreateItemsCore()
        {
            // The arguments are built inside a factory, so ArticleId is read from the context
            // whenever ReportSource calls it.
            return ReportSource.Create<BatchStatusItemVM>(() => new BatchStatusListArgs() { ArticleId = this.Context.ArticleId });
        }
    }
}
