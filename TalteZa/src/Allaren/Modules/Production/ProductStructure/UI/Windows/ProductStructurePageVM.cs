/*
 * Page view model that fills Items with an asynchronously built ProductStructuresVM and returns it
 * as the active list; GetActiveList yields null until InitializeAsync has run.
 */
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductStructure.UI.Windows
{
    public class ProductStructurePageVM : VendoPageVM, IInitializeAsync
    {
        [UILayout(9)]
        public ListVM Items { get; private set; }

        public override TalteZaPageType PageType => TalteZaPageType.ProductStructure;

        public override bool Available { get; } = false;

        public async System.Threading.Tasks.Task InitializeAsync()
        {
            this.Items = await VendoAsyncClassFactory.Create<ProductStructuresVM>();
        }

        public override ListVM GetActiveList() => this.Items;

    }
}
