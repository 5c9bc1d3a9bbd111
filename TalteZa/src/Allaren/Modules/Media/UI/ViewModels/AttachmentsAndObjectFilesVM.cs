using Allaren.Framework;

namespace Allaren.Modules.Media.UI.ViewModels
{
    /// <summary>
    /// The attachments and files page of a record's card (document, article, client): the list of the record's attachments and
    /// object files (<see cref="TalteZa.Modules.Media.AttachmentsAndObjectFilesVM"/>) for the record the card shows.
    /// </summary>
    public class AttachmentsAndObjectFilesVM<T> : TalteZa.Modules.Media.AttachmentsAndObjectFilesVM
        where T : class, ILogicEntity
    {
        public AttachmentsAndObjectFilesVM(IEntityViewModel<T> owner)
            : base(() => owner.Model.Id.GetValueOrDefault(), owner.Model.GetDataType())
        {
        }
    }
}
