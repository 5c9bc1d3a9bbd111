using System.Collections.Generic;

namespace Allaren.Modules.Documents.Data.Repositories
{
    /// <summary>
    /// The list of a document's positions in the form the Allaren half asks for it (<see cref="DocumentPositionsListArgs"/>).
    /// </summary>
    public static class DocumentPositionRepositoryExtensions
    {
        public static IList<DocumentPositionListItemModel> GetList(this IDocumentPositionRepository repository, DocumentPositionsListArgs args) =>
            repository.GetDocumentPositionList(args.DocumentId);
    }
}
