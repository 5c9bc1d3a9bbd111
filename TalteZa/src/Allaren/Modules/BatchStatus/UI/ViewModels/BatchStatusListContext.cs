namespace Allaren.Modules.BatchStatus.UI.ViewModels
{
    /// <summary>What the batch states list (<see cref="BatchsStatusVM"/>) is opened for: the article whose batches it shows.</summary>
    public class BatchStatusListContext
    {
        public int ArticleId { get; }

        public BatchStatusListContext(int articleId)
        {
            ArticleId = articleId;
        }
    }
}
