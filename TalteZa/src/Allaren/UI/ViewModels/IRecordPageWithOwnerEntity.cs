namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A page of the window of a record of type <typeparamref name="TOwnerEntity"/>: it is told the page info that shows it.
    /// </summary>
    public interface IRecordPageWithOwnerEntity<TOwnerEntity> : IRecordPage
        where TOwnerEntity : class, ILogicEntity, new()
    {
        void SetRecordPageInfo(RecordPageInfoVM<TOwnerEntity> pageInfo);
    }
}
