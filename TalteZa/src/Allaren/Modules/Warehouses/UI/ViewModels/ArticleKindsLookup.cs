/*
 * Builds a fixed lookup of active article kinds as id/name pairs, optionally narrowed to the kinds
 * supported by one document kind, computing the list once and handing it to the base lookup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Allaren.UI.ViewModels;
using Allaren.Data;
using Allaren.Modules.Warehouses.Logic;
using Allaren.Modules.Documents.Data.Entities;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    public class ArticleKindsLookup : StaticVendoDictionaryLookup
    {
        public ArticleKindsLookup(EDocumentKind? documentKind) : base(LoadList(documentKind))
        {
        }

        private static IList<DisplayVM> LoadList(EDocumentKind? documentKind)
        {
            // A null documentKind skips the support check, so every active kind is listed.
            var articleKinds = VendoDictionaries.GetArticleKinds()
                               .Where(x => x.IsActive && (!documentKind.HasValue || x.GetIsSupportedForDocumentKind(documentKind.Value)))
                               .Select(x => new DisplayVM(x.Id, x.Name)).ToList();
            return new ReadOnlyCollection<DisplayVM>(articleKinds);
        }
    }
}
