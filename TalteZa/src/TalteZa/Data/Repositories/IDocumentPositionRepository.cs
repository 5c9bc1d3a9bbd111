/*
 * Repository of document positions: list items and entities of one document, article info for an
 * article with an optional document id, and a position template for a document and article.
 */
using System.Collections.Generic;
using TalteZa.Models.Documents;
using TalteZa.Logic.Models;
using TalteZa.Entities;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium pozycji dokumentów.
    /// </summary>    
    public interface IDocumentPositionRepository : IRepository<DocumentPosition>
    {
        IList<DocumentPositionListItemModel> GetDocumentPositionList(int documentId);

        IEnumerable<DocumentPosition> GetByDocument(int documentId);

        DocumentPositionArticleInfo GetArticleInfo(int? documentId, int articleId);

        DocumentPosition GetTemplate(int documentId, int articleId);
    }
}
